/*
 * Keeps two parallel object lists in step as controller and group signals are added or removed:
 * Modbus objects in mInternal.MbsObjects and ME objects in mExternal.MeObjects. Adding a group
 * first counts its signals with GetSignalsToAdd. It then shifts existing ConfigIDs in both lists
 * by that count from the insertion point, creates the group's signals there and re-sorts both
 * lists by ConfigID. Removing a group first shifts the Modbus slave indices of later objects, then
 * deletes the group's objects from the highest ConfigID down. Controller-level objects are created
 * as matching Modbus and ME sets, and GetSlaveIndex turns a controller or group into a position in
 * mInternal.MbSlavesArray.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.ME;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsMe_RT : IntesisProject
    {
        #region Signals

        #region MAIN METHODS

        /// <summary>
        /// enabledIndex is one-based: 0 means no group is selected and nothing happens, and any
        /// other value n addresses g50.Groups[n - 1]. The signal count is read from the controller
        /// stored at selectedController in mExternal.G50List, while the signals themselves are
        /// built from g50's group.
        /// </summary>
        public void CreateGroupSignals(MeController g50, int selectedController, int enabledIndex)
        {
            if (enabledIndex != 0)
            {
                int groupIndex = enabledIndex - 1;
                if (g50.Groups[groupIndex].Type == MEGroupType.SYS_COMPONENT)
                {
                    // System-component groups get no signals, and returning here leaves every
                    // existing ConfigID unshifted.
                    return;
                }
                // signalID is the ConfigID the group's first signal is created at. Both
                // IncrementIdxConfig calls below receive the same position (signalID - 1) and the
                // same count, so the Modbus and ME lists are shifted alike.
                int signalID = CalculteIdToInsert(selectedController, groupIndex);
                int signalsToAdd = GetSignalsToAdd(mExternal.G50List[selectedController], groupIndex);
                //SHOULD INCREMENT IDXS IN BOTH MBS AND EXTERNAL OBJECTS
                mInternal.IncrementIdxConfig(signalID - 1, signalsToAdd);
                mExternal.IncrementIdxConfig(signalID - 1, signalsToAdd);
                // The controller's index, model and compatibility are passed along because, as
                // GetSignalsToAdd shows, the set of group signals depends on the model and
                // compatibility as well as the group itself.
                CreateSignalsWithParams(g50.Index, g50.Model, g50.Compatibility, g50.Groups[groupIndex], signalID);
                // The re-sort places the new objects, numbered from signalID upward, among the
                // existing ones in ascending ConfigID order in both lists.
                mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MeObjects = mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Returns how many signals the group at selectedGroup takes, which CreateGroupSignals uses
        /// as the shift applied to later ConfigIDs. Every rule here therefore has to match the
        /// signals built for that type, model, compatibility, fan speed, flags and address mode.
        /// Traced example: an IC group on AE_200 in NEW_MODEL compatibility, address mode other
        /// than V4_COMP, FanSpeed 3, DualSetPoint and Urc set and consumption off counts 36. An LC
        /// group on a model other than AE_200 or EB_50GU in the same mode counts 14.
        /// </summary>
        internal int GetSignalsToAdd(MeController meG50, int selectedGroup)
        {
            int numSignals = 0;
            MEGroupType groupType = meG50.Groups[selectedGroup].Type;
            bool urc = meG50.Groups[selectedGroup].Urc;
            bool dualSetPoint = meG50.Groups[selectedGroup].DualSetPoint;
            int fanSpeed = meG50.Groups[selectedGroup].FanSpeed;
            // ON_OFF;
            numSignals += 1;
            // One type-specific signal follows ON_OFF: IC and FU, LC, and BU/WH/CEH each add one
            // here, and any other type adds none.
            if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
            {
                // VAME;
                numSignals += 1;
            }
            else if (groupType == MEGroupType.LC)
            {
                // MODE_AE200PL;
                numSignals += 1;
            }
            else if (groupType == MEGroupType.BU || groupType == MEGroupType.WH || groupType == MEGroupType.CEH)
            {
                // FANSPEED;
                numSignals += 1;
            }
            // Outside V4_COMP the fan signal depends on FanSpeed: IC, FU and LC add one only for
            // values 2, 3 or 4, so a group with FanSpeed 1 or 5 adds nothing. In V4_COMP those
            // three types always add one.
            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                if (fanSpeed >= 2 && fanSpeed <= 4)
                {
                    if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
                    {
                        // VAME_FAN;
                        numSignals += 1;
                    }
                    else if (groupType == MEGroupType.LC)
                    {
                        // FAN_SPEED_AE200PL
                        numSignals += 1;
                    }
                }
            }
            else
            {
                if (groupType == MEGroupType.IC || groupType == MEGroupType.LC || groupType == MEGroupType.FU)
                {
                    // FAN_SPEED_;
                    numSignals += 1;
                }
            }

            // Both address-mode branches add SLATS for IC alone, so this step contributes the same
            // count in either mode.
            if (mInternal.AddressMode != MbsAddressMode.V4_COMP)
            {
                if (groupType == MEGroupType.IC)
                {
                    // SLATS
                    numSignals += 1;
                }
            }
            else
            {
                if (groupType == MEGroupType.IC)
                {
                    // SLATS
                    numSignals += 1;
                }
            }
            // IC and FU add SET_POINT. BU, WH and CEH fall to the second test and add TEMPERATURE,
            // while an IC group is already taken by the first test and is counted once.
            if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
            {
                // SET_POINT;
                numSignals += 1;
            }
            else if (groupType == MEGroupType.IC || groupType == MEGroupType.BU || groupType == MEGroupType.WH || groupType == MEGroupType.CEH)
            {
                // TEMPERATURE;
                numSignals += 1;
            }
            // Every type except LC adds ROOM_TEMP, and only IC adds OUTSIDE_TEMP after it.
            if (groupType != MEGroupType.LC)
            {
                // ROOM_TEMP;
                numSignals += 1;
            }
            if (groupType == MEGroupType.IC)
            {
                // OUTSIDE_TEMP;
                numSignals += 1;
            }
            // ERROR;
            numSignals += 1;
            // MODE;
            numSignals += 1;
            //FUNCTION_MODE;
            numSignals += 1;
            // HORIZONTAL_VANE_POSITION;
            numSignals += 1;
            // VERTICAL_VANE_POSITION;
            numSignals += 1;
            // ERROR_CODE;
            numSignals += 1;
            // REMOTE_CONTROL;
            numSignals += 1;
            // This unlabeled step adds one signal for every group, which makes the fixed block
            // from ERROR through here eight signals.
            numSignals += 1;
            // HAS_URC_OR_TOUCH follows the same LC exclusion as ROOM_TEMP, while ERROR_STATE below
            // is added for IC, LC and FU.
            if (groupType != MEGroupType.LC)
            {
                // HAS_URC_OR_TOUCH;
                numSignals += 1;
            }
            if (groupType == MEGroupType.IC || groupType == MEGroupType.LC || groupType == MEGroupType.FU)
            {
                // ERROR_STATE;
                numSignals += 1;
            }
            // Lock and swing signals need both an AE_200 or EB_50GU controller and NEW_MODEL
            // compatibility. IC adds LOCK, FU and LC add LOCK_AE200PL through the second test, and
            // IC and FU also add SWING.
            if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
            {

                if (meG50.Compatibility == CompatibilityMode.NEW_MODEL)
                {
                    if (groupType == MEGroupType.IC)
                    {
                        // LOCK;
                        numSignals += 1;
                    }
                    else if (groupType == MEGroupType.FU || groupType == MEGroupType.IC || groupType == MEGroupType.LC)
                    {
                        // LOCK_AE200PL;
                        numSignals += 1;
                    }


                    if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
                    {
                        // SWING;
                        numSignals += 1;
                    }
                }
            }
            // IC and FU add six signals here, the last one unlabeled, plus VANES_LOCK on AE_200 or
            // EB_50GU: seven on those models and six on any other.
            if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    // VANES_LOCK;
                    numSignals += 1;
                }

                // COMPATIBILITY;
                numSignals += 1;

                // HORIZONTAL_VANE_POSITION_H ;
                numSignals += 1;

                // VERTICAL_VANE_POSITION_H ;
                numSignals += 1;

                // PM25;
                numSignals += 1;

                // HUMIDITY;
                numSignals += 1;

                numSignals += 1;
            }
            // With DualSetPoint on an AE_200 or EB_50GU, the cool, auto, dry, fan and ventilation
            // set points are counted in one block per type group. For IC and FU, cool and auto
            // also need NEW_MODEL while dry, fan and ventilation do not, giving 5 or 3. BU, WH and
            // CEH get all 5 with no compatibility check.
            if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (meG50.Compatibility == CompatibilityMode.NEW_MODEL)
                    {
                        if (dualSetPoint)
                        {
                            // COOL_SET_POINT;
                            numSignals += 1;
                        }

                    }
                }
            }
            if (groupType == MEGroupType.BU || groupType == MEGroupType.WH || groupType == MEGroupType.CEH)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (dualSetPoint)
                    {
                        // COOL_SET_POINT;
                        numSignals += 1;
                    }
                }
            }
            if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {

                    if (meG50.Compatibility == CompatibilityMode.NEW_MODEL)
                    {
                        if (dualSetPoint)
                        {
                            // AUTO_SET_POINT;
                            numSignals += 1;
                        }
                    }
                }
            }
            if (groupType == MEGroupType.BU || groupType == MEGroupType.WH || groupType == MEGroupType.CEH)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (dualSetPoint)
                    {
                        // AUTO_SET_POINT;
                        numSignals += 1;
                    }
                }
            }
            if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (dualSetPoint)
                    {
                        // DRY_SET_POINT;
                        numSignals += 1;
                    }
                }
            }
            if (groupType == MEGroupType.BU || groupType == MEGroupType.WH || groupType == MEGroupType.CEH)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (dualSetPoint)
                    {
                        // DRY_SET_POINT;
                        numSignals += 1;
                    }
                }
            }
            if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (dualSetPoint)
                    {
                        // FAN_SET_POINT;
                        numSignals += 1;
                    }
                }
            }
            if (groupType == MEGroupType.BU || groupType == MEGroupType.WH || groupType == MEGroupType.CEH)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (dualSetPoint)
                    {
                        // FAN_SET_POINT;
                        numSignals += 1;
                    }
                }
            }
            if (groupType == MEGroupType.IC || groupType == MEGroupType.FU)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (dualSetPoint)
                    {
                        // VENTILATION_SET_POINT;
                        numSignals += 1;
                    }
                }
            }
            if (groupType == MEGroupType.BU || groupType == MEGroupType.WH || groupType == MEGroupType.CEH)
            {
                if (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)
                {
                    if (dualSetPoint)
                    {
                        // VENTILATION_SET_POINT;
                        numSignals += 1;
                    }
                }
            }
            // A set Urc flag adds INTERFACE, SCHEDULER and BATTERY, three in all, only for IC or
            // FU groups on AE_200 or EB_50GU.
            if (((groupType == MEGroupType.IC || groupType == MEGroupType.FU) && (meG50.Model == ControllerModel.AE_200 || meG50.Model == ControllerModel.EB_50GU)) && urc)
            {
                // INTERFACE
                numSignals += 1;

                // SCHEDULER
                numSignals += 1;

                // BATTERY
                numSignals += 1;
            }
            // FILTER_CLEAN is tied to CEH groups on AE_200 alone; an EB_50GU controller does not
            // add it.
            if (meG50.Model == ControllerModel.AE_200 && groupType == MEGroupType.CEH)
            {
                // FILTER_CLEAN;
                numSignals += 1;
            }
            // IC, LC and FU add two signals here, AIR_FLOW and FILTER_SIGN.
            if (groupType == MEGroupType.IC || groupType == MEGroupType.LC || groupType == MEGroupType.FU)
            {
                // AIR_FLOW;
                numSignals += 1;
                //FILTER_SIGN
                numSignals += 1;
            }
            // Consumption is a project-wide setting, so every group gets the same extra count: 3
            // signals in the general mode and 6 in any other mode.
            if (mExternal.ConsumptionFunc.Enabled)
            {
                if (mExternal.ConsumptionFunc.SignalMode == Common_classes.Models.Consumption.MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    numSignals += 3;
                }
                else
                {
                    numSignals += 6;
                }
            }
            // Example with consumption enabled: the LC group that counts 14 without it becomes 17
            // in general consumption mode and 20 in the other mode.
            return numSignals;
        }

        /// <summary>
        /// Removes every ME object whose GroupID and G50ID match the group. enabledIndex is
        /// one-based as in CreateGroupSignals, so 0 does nothing. A group with no matching objects
        /// leaves both the slave indices and the lists unchanged.
        /// </summary>
        private void DeleteGroupSignals(MeController g50, int enabledIndex)
        {
            if (enabledIndex != 0)
            {
                int groupIndex = enabledIndex - 1;
                List<MeObject> configObjects = mExternal.MeObjects.Where(x => x.GroupID == groupIndex && x.G50ID == g50.Index).ToList();
                // Sorting highest ConfigID first makes First() the group's highest ConfigID and
                // sets the order in which DeleteObject is called.
                configObjects = configObjects.OrderByDescending(x => x.ConfigID).ToList();

                // ONLY IF MULTIPLE SLAVES
                if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
                {
                    if (configObjects.Count > 0)
                    {
                        // Every Modbus object with a ConfigID above the group's highest one moves
                        // down one slave slot. For example, if the group ends at ConfigID 75,
                        // objects from 76 up drop their SlaveIndex by one. This runs before the
                        // deletions, while the ConfigIDs still mark which objects come after the
                        // group.
                        int initialConfigId = configObjects.First().ConfigID;
                        // Decrement, so objects associated to the next slave address take the new and correct slave value
                        mInternal.MbsObjects.Where(x => x.ConfigID > initialConfigId).ToList().ForEach(x => { x.SlaveIndex--; });
                    }
                }

                // Delete every object related to config and group ID of the group being deleted
                foreach (MeObject meObject in configObjects)
                {
                    // DeleteObject is called once per ConfigID, receiving the group's IDs from the
                    // highest down.
                    DeleteObject(meObject.ConfigID);
                }
            }
        }

        /// <summary>
        /// Creates one controller's 30 Modbus objects and 30 ME objects, one of each for every
        /// number 0 through 29. Both lists use the same order (0 to 18, 28, 29, then 19 to 27), so
        /// the nth object of each list carries the same number. configID -1 appends after the
        /// current list contents, and any other value starts both lists at configID.
        /// </summary>
        private void CreateThisControllerSignals(MeController g50, int configID = -1)
        {
            int idxconfig;
            if (configID == -1)
            {
                // Appending uses the list size as the first ID: with 120 Modbus objects already
                // present, idxconfig runs from 120 to 149.
                idxconfig = mInternal.MbsObjects.Count;
            }
            else
            {
                idxconfig = configID;
            }


            // Outside MULTIPLE slave mode every object gets slave index -1. In MULTIPLE mode the
            // controller-level slot from GetSlaveIndex with no group is used, which is 0 for the
            // controller at index 0.
            int slaveAddress = -1;
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                // GET CORRECT INDEX
                slaveAddress = GetSlaveIndex(g50.Index, null);
            }

            // Each call passes idxconfig and then increments it, so consecutive objects get
            // consecutive ConfigIDs. The last call below passes idxconfig without incrementing
            // because the value is reset before the ME objects are created.
            CreateMEMBSObject(g50.Index, -1, 0, idxconfig++, 0x10, 0, 0xFF, 0, true, true, slaveAddress, -1);
            CreateMEMBSObject(g50.Index, -1, 1, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, -1);
            CreateMEMBSObject(g50.Index, -1, 2, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 3);
            CreateMEMBSObject(g50.Index, -1, 3, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 2);
            CreateMEMBSObject(g50.Index, -1, 4, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 2);
            CreateMEMBSObject(g50.Index, -1, 5, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 3);
            CreateMEMBSObject(g50.Index, -1, 6, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 4);
            CreateMEMBSObject(g50.Index, -1, 7, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 5);
            CreateMEMBSObject(g50.Index, -1, 8, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 6);
            CreateMEMBSObject(g50.Index, -1, 9, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 9);
            CreateMEMBSObject(g50.Index, -1, 10, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 2);//Error
            CreateMEMBSObject(g50.Index, -1, 11, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 3);
            CreateMEMBSObject(g50.Index, -1, 12, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 4);
            CreateMEMBSObject(g50.Index, -1, 13, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 2);
            CreateMEMBSObject(g50.Index, -1, 14, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 3);
            CreateMEMBSObject(g50.Index, -1, 15, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 5);
            CreateMEMBSObject(g50.Index, -1, 16, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 4);
            CreateMEMBSObject(g50.Index, -1, 17, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 6);
            CreateMEMBSObject(g50.Index, -1, 18, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 3);//UNITSPECIFIC
            CreateMEMBSObject(g50.Index, -1, 28, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 5);//Filter clean
            CreateMEMBSObject(g50.Index, -1, 29, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 4);
            CreateMEMBSObject(g50.Index, -1, 19, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 6);
            CreateMEMBSObject(g50.Index, -1, 20, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 2);
            CreateMEMBSObject(g50.Index, -1, 21, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 3);
            CreateMEMBSObject(g50.Index, -1, 22, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 4);
            CreateMEMBSObject(g50.Index, -1, 23, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 5);
            CreateMEMBSObject(g50.Index, -1, 24, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 6);
            CreateMEMBSObject(g50.Index, -1, 25, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 7);
            CreateMEMBSObject(g50.Index, -1, 26, idxconfig++, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 8);

            // The last Modbus object, number 27, takes -1 as its final int argument when V4_COMP
            // is combined with an enabled x1 temperature setpoint. In every other case it takes 0
            // together with an extra true argument.
            if (mInternal.AddressMode == MbsAddressMode.V4_COMP && mInternal.TempSetpointEnabled && mInternal.TempSetpoint == MbsTempSetpoint.x1)
            {
                CreateMEMBSObject(g50.Index, -1, 27, idxconfig, 0x10, 0, 0xFF, 1, true, true, slaveAddress, -1);
            }
            else
            {
                CreateMEMBSObject(g50.Index, -1, 27, idxconfig, 0x10, 0, 0xFF, 1, true, true, slaveAddress, 0, true);
            }

            if (configID == -1)
            {
                // ME IDs are recomputed from the ME list's own size, so when appending, the Modbus
                // and ME objects receive the same IDs only if both lists held the same number of
                // objects.
                idxconfig = mExternal.MeObjects.Count;
            }
            else
            {
                idxconfig = configID;
            }

            // Arguments are evaluated left to right, so idxconfig++ yields the current value and
            // the second argument sees the incremented one: starting at 120, this call gets 120
            // and 121 and the next gets 121 and 122. The second-to-last argument carries the
            // numbers 0 to 29 in the same order as the Modbus calls.
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, true, 9, 0, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, 11, 1, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, 0, 2, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, 0, 3, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_ROOMHUMIDTY, 4, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_ROOMHUMIDTY, 5, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_ROOMHUMIDTY, 6, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_ROOMHUMIDTY, 7, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_ROOMHUMIDTY, 8, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_ROOMHUMIDTY, 9, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_BRIGHTNESS, 10, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_BRIGHTNESS, 11, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_BRIGHTNESS, 12, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_OUTDOORTEMP, 13, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_OUTDOORTEMP, 14, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_OUTDOORTEMP, 15, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_OUTDOORTEMP, 16, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_OUTDOORTEMP, 17, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_FILTERSIGN, 18, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_FILTERSIGN, 28, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_FILTERSIGN, 29, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, SIG_MBS_ME_FILTERSIGN, 19, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, 3, 20, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, 3, 21, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, 3, 22, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, 3, 23, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, 3, 24, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, 3, 25, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, 3, 26, -1);
            mExternal.CreateMEObject(idxconfig++, idxconfig, -1, g50.Index, true, true, false, 4, 27, -1);
        }
        /// <summary>
        /// Works out a Modbus slave address for a group, or for a controller's own objects when
        /// group is null. It then returns the position of the slave with that address in
        /// mInternal.MbSlavesArray. Groups take consecutive addresses by their position among
        /// enabled groups. When the controller at index 0 has enabled groups, each controller's
        /// error-code slot sits one address above its last group. Each other controller's own slot
        /// sits one address below its first group.
        /// </summary>
        private int GetSlaveIndex(int g50Index, MeGroup group = null, bool isErrorCode = false)
        {
            int slaveAddress = 0;
            if (group != null)
            {
                if (g50Index == 0)
                {
                    // BASE G50 INCLUDE ADDITIONAL SLAVES
                    slaveAddress = mExternal.G50List[g50Index].Groups.Where(x => x.Enabled).ToList().FindIndex(x => x.Idx == group.Idx);
                    // For the controller at index 0, a group's address is its position among
                    // enabled groups plus one, before SlaveNumber is added. A group not found
                    // among the enabled ones gives FindIndex -1, so the sum is 0.
                    slaveAddress++;
                }
                else
                {
                    // Get if m50 has changes enabled
                    var changesEnabledCount = mExternal.G50List[0].Groups.Where(x => x.Enabled).ToList().Count();
                    // ONLY IF NOT FIRST G50
                    if (changesEnabledCount != 0)
                    {
                        // IF MULTIPLE +2 SIGNAL FOR VG50
                        slaveAddress = mExternal.G50List[g50Index].Groups.Where(x => x.Enabled).ToList().FindIndex(x => x.Idx == group.Idx);
                        // Other controllers start after the base controller's range: position + 2
                        // + the base's enabled group count, plus one more when the base controller
                        // has AddErrorSignals. Example: a base with 4 enabled groups and
                        // AddErrorSignals set, SlaveNumber 1 and the third enabled group (position
                        // 2) give 2 + 2 + 4 + 1 + 1 = 10.
                        slaveAddress += 2;
                        slaveAddress += changesEnabledCount;

                        // CHECK IF VG50 MODE INCLUDES ERRORS
                        if (mExternal.G50List[0].AddErrorSignals)
                        {
                            slaveAddress++;
                        }
                    }
                    else
                    {
                        slaveAddress = mExternal.G50List[g50Index].Groups.Where(x => x.Enabled).ToList().FindIndex(x => x.Idx == group.Idx);
                        // With no enabled groups on the base controller, the other controllers
                        // number their groups the same way the base one does, position plus one.
                        slaveAddress++;
                    }
                }
                // ADD SLAVE NUMBER (includes VRF system)
                slaveAddress += mInternal.SlaveNumber;

                // FindIndex returns -1 when no slave in MbSlavesArray has the computed address.
                return mInternal.MbSlavesArray.FindIndex(x => x.Address == slaveAddress);
            }
            else
            {
                // numChangesG50Base is the enabled group count of the controller at index 0 and
                // sizes the range that every other controller-level slot is placed after.
                int numChangesG50Base = mExternal.G50List[0].Groups.Where(x => x.Enabled).ToList().Count();
                if (g50Index == 0 && !isErrorCode)
                {
                    // The base controller's own objects use the first element of MbSlavesArray
                    // directly, without an address lookup.
                    return 0;
                }
                else if (g50Index == 0 && isErrorCode)
                {
                    // The base controller's error-code slot is 1 + SlaveNumber + its enabled group
                    // count, one above its last group's address.
                    slaveAddress++;
                    slaveAddress += mInternal.SlaveNumber;
                    slaveAddress += numChangesG50Base;
                }
                // OTHER G50s
                else if (numChangesG50Base != 0)
                {
                    // Example: with SlaveNumber 1, a base with 4 enabled groups and no
                    // AddErrorSignals, and this controller having 3 enabled groups, the controller
                    // slot is 1 + 1 + 4 = 6. Its error-code slot is 6 + 3 + 1 = 10, one above its
                    // last group at 9.
                    int numChanges = mExternal.G50List[g50Index].Groups.Where(x => x.Enabled).ToList().Count();
                    slaveAddress++;
                    slaveAddress += mInternal.SlaveNumber;
                    slaveAddress += numChangesG50Base;

                    // IF ERROR SIGNAL INCREMENT ALSO ADDRESS
                    if (isErrorCode)
                    {
                        slaveAddress += numChanges;
                        slaveAddress++;
                    }

                    // CHECK IF VG50 MODE INCLUDES ERRORS
                    if (mExternal.G50List[0].AddErrorSignals)
                    {
                        slaveAddress++;
                    }
                }
                else
                {

                    // When the base controller has no enabled groups, other controllers get
                    // element 0 for both their own objects and their error-code objects.
                    return 0;
                }

                return mInternal.MbSlavesArray.FindIndex(x => x.Address == slaveAddress);
            }
        }
        #endregion

        #endregion
    }
}
