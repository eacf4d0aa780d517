/*
 * Builds, rebuilds and deletes the paired KNX objects (mInternal.KnxObjects) and ME objects
 * (mExternal.MeObjects) that stand for each ME controller and its groups. A temperature-sensor
 * change snapshots both lists, clears them under UpdateSignalsMutex and rebuilds them. The rebuild
 * adds a controller-level block for every controller with at least one enabled group, then a block
 * for each enabled group. Before each insertion, IncrementIdxConfig is called on both sides with
 * the slot just below the insertion point and the number of signals about to be added, and
 * afterwards both lists are re-sorted by ConfigID. GetSignalsToAdd predicts a group's block size
 * from the same settings CreateSignalsWithParams receives, and the delete paths remove objects
 * highest ConfigID first.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.ME;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxMe : IntesisProject
    {
        /// <summary>
        /// Runs when the temperature sensor settings change: the sender must be a TempSensor, or
        /// the cast throws before anything is touched. The group signal set depends on
        /// TempSensorConfig, so both lists are rebuilt and the user's earlier configuration is then
        /// restored from a snapshot.
        /// </summary>
        private void UpdateTempSensor(object sender, System.EventArgs e)
        {
            //we need to recreate the objects, copy the old one, restore if they are in range, clear the old ones, re-create with new types, re-set the values
            mInternal.TempSensorConfig = (TempSensor)sender;

            // ToList copies each list into a new List, so the snapshots survive the Clear calls
            // inside InitializeControllersConfig. The element objects are the same references, not
            // copies.
            List<KnxComObject> saveKnxComObjs = mInternal.KnxObjects.ToList();
            List<MeObject> saveMeObjs = mExternal.MeObjects.ToList();

            // The rebuild reads the new TempSensorConfig through GetSignalsToAdd and
            // CreateSignalsWithParams; for IC and FU groups an enabled sensor adds one signal per
            // group.
            InitializeControllersConfig();

            // Must come after the rebuild, because it is handed the lists as they were before the
            // rebuild while the live lists now hold the new layout.
            RestoreUserConfig(saveKnxComObjs, saveMeObjs);
        }

        private void InitializeControllersConfig()
        {
            // The mutex is held from the Clear calls until every controller and group block is
            // rebuilt. It is released before the grid refresh and need-save notifications run.
            UpdateSignalsMutex.WaitOne();
            mInternal.KnxObjects.Clear();
            mExternal.MeObjects.Clear();

            foreach (MeController g50 in mExternal.G50List)
            {
                // A controller whose groups are all disabled, or which has no groups, gets no
                // controller block and no group blocks.
                bool anyEnabled = false;
                foreach (MeGroup group in g50.Groups)
                {
                    if (group.Enabled)
                        anyEnabled = true;
                }

                if (anyEnabled)
                {
                    // The controller block is appended after everything built so far: the first
                    // controller starts at 0, and a second one starts at the ME count left by the
                    // first controller and its groups.
                    int configIDOffset = mExternal.MeObjects.Count;
                    CreateControllerSignals(g50, configIDOffset);

                    // j + 1 is passed because CreateGroupSignals takes a one-based index in which
                    // 0 means no group. g50.Index is passed as the selected controller.
                    for (int j = 0; j < g50.Groups.Count; j++)
                    {
                        if (g50.Groups[j].Enabled)
                            CreateGroupSignals(g50, g50.Index, j + 1);
                    }
                }

            }

            UpdateSignalsMutex.ReleaseMutex();

            // Both refreshes are raised with an empty string as sender and empty event args.
            UpdateSignalsGridView("", new System.EventArgs());
            UpdateNeedSave("", new System.EventArgs());
        }

        /// <summary>
        /// Removes a controller's whole signal set, but only when none of its groups is still
        /// enabled. An empty group list counts as all disabled.
        /// </summary>
        private void DeleteControllerSignals(MeController g50)
        {
            bool allDisabled = true;
            foreach (MeGroup group in g50.Groups)
            {
                if (group.Enabled)
                    allDisabled = false;
            }

            if (allDisabled)
            {
                DeleteThisControllerSignals(g50);
            }
        }

        /// <summary>
        /// Adds the controller-level block at configIDOffset, but only when no ME object yet
        /// carries this controller's G50ID. Otherwise nothing changes and the offset is returned as
        /// given.
        /// </summary>
        public int CreateControllerSignals(MeController g50, int configIDOffset)
        {
            //only if controller contains no signals we create the main signals
            if (mExternal.MeObjects.Where(x => x.G50ID == g50.Index).ToList().Count == 0)
            {
                // CreateThisControllerSignals makes 13 objects per side when OpmodeDpt is
                // DPT_20105, DPT_5X or DPT_5X_LEG_ME, and 12 otherwise.
                int signalsToAdd = 13;
                // Called on both sides with the slot just below the insertion point and the count
                // about to be inserted, so the KNX and ME lists are shifted alike.
                mInternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
                mExternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);

                CreateThisControllerSignals(g50, mInternal.OperatingModeConfig, configIDOffset);

                // Re-sorting keeps list order equal to ConfigID order after the new objects were
                // added.
                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MeObjects = mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();

                // Returns the offset plus 10 whenever the block was created.
                return configIDOffset + 10;
            }
            return configIDOffset;
        }

        /// <summary>
        /// Deletes every ME-side object tagged with this controller's G50ID, group signals
        /// included, through DeleteObject.
        /// </summary>
        private void DeleteThisControllerSignals(MeController g50)
        {
            // Sorting by descending ConfigID means each ID still queued is lower than every ID
            // already deleted.
            var me_G50 = mExternal.MeObjects.Where(x => x.G50ID == g50.Index).ToList().OrderByDescending(x => x.ConfigID).ToList();

            foreach (MeObject obj in me_G50)
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// enabledIndex is one-based: 1 selects Groups[0], and 0 does nothing. The group block goes
        /// in at the ID from CalculteIdToInsert, after shifting both sides by the predicted count.
        /// </summary>
        public void CreateGroupSignals(MeController g50, int selectedController, int enabledIndex)
        {
            if (enabledIndex != 0)
            {
                int groupIndex = enabledIndex - 1;
                // System-component groups get no signals at all.
                if (g50.Groups[groupIndex].Type == MEGroupType.SYS_COMPONENT)
                    return;

                int GUConfigID = CalculteIdToInsert(selectedController, groupIndex);

                // GetSignalsToAdd gets the same controller, group and config arguments as
                // CreateSignalsWithParams below, so the shift is sized from the same inputs as the
                // insertion.
                int signalsToAdd = GetSignalsToAdd(g50.Index, g50.Model, g50.Compatibility, g50.Groups[groupIndex], mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.TempSensorConfig, mInternal.VanePositionConfig);
                mInternal.IncrementIdxConfig(GUConfigID - 1, signalsToAdd);
                mExternal.IncrementIdxConfig(GUConfigID - 1, signalsToAdd);

                CreateSignalsWithParams(g50.Index, g50.Model, g50.Compatibility, g50.Groups[groupIndex], mInternal.OperatingModeConfig, mInternal.FanSpeedConfig, mInternal.TempSensorConfig, mInternal.VanePositionConfig, GUConfigID);

                mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MeObjects = mExternal.MeObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }

        /// <summary>
        /// Adds up, section by section, how many signals a group of the given type and config
        /// settings needs. Many sections add 2 (control and status) and others add 1. The result
        /// only counts and changes no state.
        /// </summary>
        internal int GetSignalsToAdd(int g50Index, ControllerModel controllerModel, CompatibilityMode compatibility, MeGroup group, OperatingMode opMode, FanSpeed fanSpeed, TempSensor tempSensor, VanePosition vanePos)
        {
            // Every group type starts with 2 for the two zone signals.
            int returning_sigToAdd = 0;

            //for the zone signals (bit2 / state2) & (bit3 / state3)
            returning_sigToAdd += 2;

            // IC and FU groups start with 2 mode signals. DPT 1.100 and DPT 5.001 each add 2, and
            // ECO always adds 2.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                //mode
                returning_sigToAdd += 2;

                if (opMode.Dpt1100Enabled)
                    returning_sigToAdd += 2;

                if (opMode.Dpt5001Enabled)
                    returning_sigToAdd += 2;

                // With both bit control and bit status on, the bit mode signals add 10. With only
                // one of them on, they add 5 (2 + 2 + 1).
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    returning_sigToAdd += 2;        // control
                    returning_sigToAdd += 2;        // status
                    returning_sigToAdd += 2;        // HEAT COOL
                    returning_sigToAdd += 2;        // status
                    returning_sigToAdd += 2;        // AUTO
                }
                else if (opMode.BitControlEnabled)
                {
                    returning_sigToAdd += 2;        // control
                    returning_sigToAdd += 2;        // HEAT COOL
                    returning_sigToAdd++;           // AUTO
                }
                else if (opMode.BitStatusEnabled)
                {
                    returning_sigToAdd += 2;        // status
                    returning_sigToAdd += 2;        // HEAT COOL
                    returning_sigToAdd++;           // AUTO
                }

                //ECO
                returning_sigToAdd += 2;

                // Setback adds 4 here only when enabled and the controller is an AE_200 or
                // EB_50GU. Two more are added further down under the same condition.
                if (opMode.EnableSetback && (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU))
                {
                    returning_sigToAdd++;           // SETBACK STATE
                    returning_sigToAdd++;           // SETBACK ENABLED
                    returning_sigToAdd += 2;        // SETBACK CONTROL
                }
            }
            else if (group.Type == MEGroupType.LC)
            {
                //mode
                returning_sigToAdd += 2;

                // LC groups: 2 mode signals, then 6 with both bit flags on, or 3 with only one.
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    returning_sigToAdd += 2;        // control
                    returning_sigToAdd += 2;        // status
                    returning_sigToAdd++;           // control
                    returning_sigToAdd++;           // status
                }
                else if (opMode.BitControlEnabled)
                {
                    returning_sigToAdd += 2;        // control
                    returning_sigToAdd++;           // HEAT = COOL
                }
                else if (opMode.BitStatusEnabled)
                {
                    returning_sigToAdd += 2;        // status
                    returning_sigToAdd++;           // HEAT = COOL
                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                //mode
                returning_sigToAdd += 2;

                // BU, WH and CEH groups: 2 mode signals, then 10 with both bit flags on, or 5 with
                // only one.
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    returning_sigToAdd += 2;        // control
                    returning_sigToAdd += 2;        // status
                    returning_sigToAdd += 2;        // HEAT COOL
                    returning_sigToAdd += 2;        // status
                    returning_sigToAdd += 2;        // HEAT COOL
                }
                else if (opMode.BitControlEnabled)
                {
                    returning_sigToAdd += 2;        // control
                    returning_sigToAdd += 2;        // HEAT COOL
                    returning_sigToAdd++;           // HEAT COOL
                }
                else if (opMode.BitStatusEnabled)
                {
                    returning_sigToAdd += 2;        // status
                    returning_sigToAdd += 2;        // HEAT COOL
                    returning_sigToAdd++;           // HEAT COOL
                }
            }

            // Fan signals exist only for IC, LC and FU groups. group.FanSpeed is the number of
            // speeds, and 0 or 1 adds nothing in the value branches.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                //fan
                if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
                {
                    // The DPT_VALUE1 and DPT_SCALING branches count the same way: 2 when FanSpeed
                    // is 2, 3 or 4, and nothing for any other value.
                    if (group.FanSpeed == 4)
                        returning_sigToAdd += 2;

                    if (group.FanSpeed == 3)
                        returning_sigToAdd += 2;

                    if (group.FanSpeed == 2)
                        returning_sigToAdd += 2;
                }
                else if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
                {
                    if (group.FanSpeed == 4)
                        returning_sigToAdd += 2;

                    if (group.FanSpeed == 3)
                        returning_sigToAdd += 2;

                    if (group.FanSpeed == 2)
                        returning_sigToAdd += 2;
                }

                // With both bit flags on, 4 speeds give 4 + 2 + 2 = 8 and 2 speeds give 4. A
                // single flag gives 2, 3 or 4 signals for 2, 3 or 4 speeds.
                if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
                {
                    if (group.FanSpeed > 1)    //100%
                    {
                        returning_sigToAdd += 2;        // control
                        returning_sigToAdd += 2;        // status
                    }
                    if (group.FanSpeed > 2)
                    {
                        returning_sigToAdd += 2; // control and status
                    }
                    if (group.FanSpeed > 3)
                    {
                        returning_sigToAdd += 2; // control and status
                    }

                }
                else if (fanSpeed.BitControlEnabled)
                {
                    if (group.FanSpeed > 1)
                    {
                        returning_sigToAdd += 2; // control and status
                    }
                    if (group.FanSpeed > 2)
                    {
                        returning_sigToAdd++; // control and status
                    }
                    if (group.FanSpeed > 3)
                    {
                        returning_sigToAdd++; // control and status
                    }
                }
                else if (fanSpeed.BitStatusEnabled)
                {
                    if (group.FanSpeed > 1)
                    {
                        returning_sigToAdd += 2; // control and status
                    }
                    if (group.FanSpeed > 2)
                    {
                        returning_sigToAdd++; // control and status
                    }
                    if (group.FanSpeed > 3)
                    {
                        returning_sigToAdd++; // control and status
                    }
                }

                // Fan auto adds 2 only when the group has a fan speed, that is, FanSpeed is not 0.
                if (fanSpeed.AutoEnabled && group.FanSpeed != 0)
                {
                    returning_sigToAdd += 2;                      // auto
                }
            }

            // vane position
            if (group.Type == MEGroupType.IC)
            {
                // Vane signals exist only for IC groups. DPT_VALUE1 and DPT_SCALING each add 2,
                // and any other DptValue adds none.
                if (vanePos.DptValue == DptVanePosition.DPT_VALUE1)
                {
                    //only dpt101
                    returning_sigToAdd += 2;
                }
                else if (vanePos.DptValue == DptVanePosition.DPT_SCALING)
                {
                    //only dpt104
                    returning_sigToAdd += 2;
                }

                // AutoEnabled is tested here and again after the bit block, so vane auto adds 4 in
                // total.
                if (vanePos.AutoEnabled)
                {
                    returning_sigToAdd += 2;
                }

                // Both vane bit flags add 10, and one flag alone adds 5.
                if (vanePos.BitControlEnabled && vanePos.BitStatusEnabled)
                {
                    returning_sigToAdd += 2;
                    returning_sigToAdd += 2;
                    returning_sigToAdd += 2;
                    returning_sigToAdd += 2;
                    returning_sigToAdd += 2;
                }
                else if (vanePos.BitControlEnabled)
                {
                    returning_sigToAdd += 2;
                    returning_sigToAdd += 2;
                    returning_sigToAdd++;
                }
                else if (vanePos.BitStatusEnabled)
                {
                    returning_sigToAdd += 2;
                    returning_sigToAdd += 2;
                    returning_sigToAdd++;
                }

                if (vanePos.AutoEnabled)
                {
                    returning_sigToAdd += 2;
                }
            }

            // current Temperature
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // Current temperature adds 2 for every type except LC.
                returning_sigToAdd += 2;
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                returning_sigToAdd += 2;
            }

            // One more signal for every non-LC type, SYS_COMPONENT included, although
            // CreateGroupSignals returns before asking for that type.
            if (group.Type != MEGroupType.LC)
            {
                returning_sigToAdd++;
            }

            // temp sensor set point
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // The temperature-sensor setpoint signal counts only for IC and FU groups with the
                // sensor enabled. This is why UpdateTempSensor has to rebuild the lists.
                if (tempSensor.Enabled)
                {
                    returning_sigToAdd++;
                }
            }

            // temperature limits
            if (group.Type == MEGroupType.IC)
            {
                // IC groups add 2 temperature-limit signals.
                returning_sigToAdd++;
                returning_sigToAdd++;
            }

            // error and alarm
            returning_sigToAdd++;
            // Error and alarm add 4 for every group type.
            returning_sigToAdd++;
            returning_sigToAdd++;
            returning_sigToAdd++;

            // filter
            if (group.Type != MEGroupType.LC)
            {
                // Filter adds 2 for every type except LC.
                returning_sigToAdd++; // control and status
                returning_sigToAdd++;
            }

            // MODAL SETPOINT
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // IC and FU add 2 modal setpoint signals.
                returning_sigToAdd++;
                returning_sigToAdd++;
            }

            // These five signals are counted for every group type.
            returning_sigToAdd++; // with air vertical
            returning_sigToAdd++; // with two setpoints
            returning_sigToAdd++; //E200 MODE
            returning_sigToAdd++; //E200 FAN
            returning_sigToAdd++; //E200 Vane

            // The second part of the model-gated setback: 2 more for IC and FU, for a total of 6
            // on AE_200 or EB_50GU.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (opMode.EnableSetback)
                {
                    if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                    {
                        returning_sigToAdd++;        // SETBACK COOL
                        returning_sigToAdd++;        // SETBACK HEAT
                    }
                }
            }

            //de aqui a abajo es lo mismo para ecoSystem qu para FCU
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                // Dual setpoints count only with CompatibilityMode.NEW_MODEL. For IC and FU these
                // blocks add 2 + 2 + 2 = 6, plus 4 when setback is also enabled, and the setback
                // ones ignore the controller model.
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    returning_sigToAdd++;        // COOL SETPOINT
                    returning_sigToAdd++;        // HEAT SETPOINT
                }
            }

            // For BU, WH and CEH, dual setpoints on NEW_MODEL add 2 in each of five blocks, 10 in
            // total.
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    returning_sigToAdd++;        // COOL SETPOINT
                    returning_sigToAdd++;        // HEAT SETPOINT
                }
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    returning_sigToAdd++;        // COOL SETPOINT OUTDOOR
                    returning_sigToAdd++;        // HEAT SETPOINT OUTDOOR
                }
            }

            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    returning_sigToAdd++;        // COOL SETPOINT OUTDOOR
                    returning_sigToAdd++;        // HEAT SETPOINT OUTDOOR
                }
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    returning_sigToAdd++; //ECO SETPOINT COOL
                    returning_sigToAdd++; //ECO SETPOINT HEAT
                }
            }

            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    returning_sigToAdd++;        //ECO SETPOINT COOL
                    returning_sigToAdd++;        //ECO SETPOINT HEAT 
                }
            }

            // This setback pair and the one at the ECO RCU block below both require dual setpoint,
            // NEW_MODEL and EnableSetback.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL && opMode.EnableSetback)
                {
                    returning_sigToAdd++;        // SETBACK COOL
                    returning_sigToAdd++;        // SETBACK HEAT
                }
            }

            // The BU, WH and CEH ECO RCU blocks here and below each add 2 with no setback
            // condition.
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    returning_sigToAdd++;        //ECO RCU COOL
                    returning_sigToAdd++;        //ECO RCU HEAT 
                }
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL && opMode.EnableSetback)
                {
                    returning_sigToAdd++;        //ECO RCU COOL
                    returning_sigToAdd++;        //ECO RCU HEAT
                }
            }

            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    returning_sigToAdd++;        //ECO RCU COOL
                    returning_sigToAdd++;        //ECO RCU HEAT 
                }
            }

            // CEH on an AE_200 adds a single CEH type signal.
            if (group.Type == MEGroupType.CEH && controllerModel == ControllerModel.AE_200)
            {
                returning_sigToAdd += 1;            //CEH TYPE
            }
            // IC, LC and FU add 2 more.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                returning_sigToAdd++; //Escales operacion 
                returning_sigToAdd++; //Escales estado 
            }

            // Example: an IC group with every option off, no dual setpoint and no sensor gives 2 +
            // 2 + 2 + 2 + 1 + 2 + 4 + 2 + 2 + 5 + 2 = 26. An LC group under the same settings
            // gives 2 + 2 + 4 + 5 + 2 = 15.
            return returning_sigToAdd;
        }

        /// <summary>
        /// Removes one group's ME objects through DeleteObject. enabledIndex is one-based as in
        /// CreateGroupSignals, and 0 does nothing.
        /// </summary>
        private void DeleteGroupSignals(MeController g50, int enabledIndex)
        {
            if (enabledIndex != 0)
            {
                int groupIndex = enabledIndex - 1;

                // GroupID is compared with the zero-based index. Deleting in descending ConfigID
                // order keeps each queued ID below every one already removed.
                var me_groups = mExternal.MeObjects.Where(x => (x.G50ID == g50.Index) && (x.GroupID == groupIndex)).ToList().OrderByDescending(x => x.ConfigID).ToList();

                foreach (MeObject obj in me_groups)
                {
                    DeleteObject(obj.ConfigID);
                }

            }
        }

        /// <summary>
        /// Creates the controller-level KNX and ME objects. Without configID they are appended at
        /// the current end of each list. With configID, both sides start at that ID, so matching
        /// KNX and ME objects share a ConfigID.
        /// </summary>
        private void CreateThisControllerSignals(MeController g50, OperatingMode opModeConfig, int configID = -1)
        {
            int i;

            if (configID == -1)
                i = mInternal.KnxObjects.Count;
            else
                i = configID;

            // Only this first KNX object is created with the first flag set to true. The third
            // argument runs 0 to 14, and two of the values 3, 4 and 5 are always skipped.
            CreateKNXMEObject(-1, g50.Index, 0, i++, true, true, 0, true, false, -1, false);
            CreateKNXMEObject(-1, g50.Index, 1, i++, false, true, 0, true, false, -1, false);
            CreateKNXMEObject(-1, g50.Index, 2, i++, false, true, 0, true, false, -1, false);
            // Exactly one of the values 3, 4 or 5 is created, chosen by OpmodeDpt. If OpmodeDpt is
            // none of the three, none is created and the block has 12 objects instead of 13.
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
                CreateKNXMEObject(-1, g50.Index, 3, i++, false, true, 0, true, false, 0, false);
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
                CreateKNXMEObject(-1, g50.Index, 4, i++, false, true, 0, true, false, SIG_KNX_ME_S_SBACK_COOLMODE_IC, false);
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                CreateKNXMEObject(-1, g50.Index, 5, i++, false, true, 0, true, false, SIG_KNX_ME_S_AUTOMODE_LS, false);

            CreateKNXMEObject(-1, g50.Index, 6, i++, false, true, 0, true, false, -1, false);
            CreateKNXMEObject(-1, g50.Index, 7, i++, false, true, 0, true, false, -1, false);
            CreateKNXMEObject(-1, g50.Index, 8, i++, false, true, 0, true, false, 1, false);
            CreateKNXMEObject(-1, g50.Index, 9, i++, false, true, 0, true, false, 1, false);
            CreateKNXMEObject(-1, g50.Index, 10, i++, false, true, 0, true, false, 3, false);
            CreateKNXMEObject(-1, g50.Index, 11, i++, false, true, 0, true, false, 2, false);
            CreateKNXMEObject(-1, g50.Index, 12, i++, false, true, 0, true, false, 3, false);
            CreateKNXMEObject(-1, g50.Index, 13, i++, false, true, 0, true, false, 4, false);
            // The final call passes i without incrementing, because nothing follows it.
            CreateKNXMEObject(-1, g50.Index, 14, i, false, true, 0, true, false, -1, false);

            // The ME side restarts from configID, or from its own list count when configID is -1,
            // so it does not continue from the KNX counter.
            if (configID == -1)
                i = mExternal.MeObjects.Count;
            else
                i = configID;

            // C# evaluates arguments left to right, so i and i++ both pass the same value. For
            // example, with i = 5 both ConfigID arguments are 5 and i then becomes 6.
            mExternal.CreateMEObject(i, i++, -1, g50.Index, true, true, true, 9, 0, -1, false);
            mExternal.CreateMEObject(i, i++, -1, g50.Index, true, true, false, 11, 1, -1, false);    // For R11
            mExternal.CreateMEObject(i, i++, -1, g50.Index, true, true, false, 0, 2, -1, false);     // For R11

            // The same OpmodeDpt choice as on the KNX side, so both sides get 12 or 13 objects.
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
                mExternal.CreateMEObject(i, i++, -1, g50.Index, true, true, false, SIG_KNX_ME_S_HEATMODE_ATW, 3, -1, false);
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
                mExternal.CreateMEObject(i, i++, -1, g50.Index, true, true, false, SIG_KNX_ME_S_HEATMODE_ATW, 4, -1, false);
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                mExternal.CreateMEObject(i, i++, -1, g50.Index, true, true, false, SIG_KNX_ME_S_HEATMODE_ATW, 5, -1, false);

            mExternal.CreateMEObject(i, i++, -1, g50.Index, true, true, false, SIG_KNX_ME_C_COOLMODE_ATW, 6, -1, false);
            mExternal.CreateMEObject(i, i++, -1, g50.Index, true, true, false, SIG_KNX_ME_S_COOLMODE_ATW, 7, -1, false);
            mExternal.CreateMEObject(i, i++, -1, g50.Index, true, true, false, SIG_KNX_ME_C_ECOMODE_ATW, 8, -1, false);
            mExternal.CreateMEObject(i, i++, -1, g50.Index, true, true, false, SIG_KNX_ME_S_ECOMODE_ATW, 9, -1, false);
            mExternal.CreateMEObject(i, i++, -1, g50.Index, true, true, false, SIG_KNX_ME_C_ECOMODE_ATW, 10, -1, false);
            mExternal.CreateMEObject(i, i++, -1, g50.Index, true, true, false, 3, 11, -1, false);                     // For R11
            mExternal.CreateMEObject(i, i++, -1, g50.Index, true, true, false, 3, 12, -1, false);                     // For R11
            mExternal.CreateMEObject(i, i++, -1, g50.Index, true, true, false, 3, 13, -1, false);                     // For R11
            // The last ME object also passes i twice without incrementing, ending at configID + 12
            // when 13 objects were made.
            mExternal.CreateMEObject(i, i, -1, g50.Index, true, true, false, 4, 14, -1, false);                       // For R11

        }


    }

}
