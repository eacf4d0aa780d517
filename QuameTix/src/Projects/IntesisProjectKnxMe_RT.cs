/*
 * Works out how many signals one ME group would add to the KNX–ME project for a given group type
 * and configuration, and creates or deletes the signal entries of one controller. GetSignalsToAdd
 * only counts and changes nothing. Besides its arguments, it reads the consumption settings held
 * in mExternal. CreateThisControllerSignals adds two matching entry lists, KNX entries through
 * CreateKNXMEObject and ME entries through mExternal.CreateMEObject, and both lists share the same
 * 0–14 position numbers. DeleteGroupSignals removes every ME entry whose controller index and
 * group index match the one it is given.
 */
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.ME;
using MetroFramework;
using System;
using System.Linq;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxMe_RT : IntesisProject
    {

        #region CHECK MAXIMUM SIGNALS LIMIT

        /// <summary>
        /// Adds up the counts from separate blocks, each keyed on group.Type and one option object,
        /// and never returns early. Every call adds at least the 2 base signals, 4 filter signals
        /// and 5 controller signals, so 11. The result can change between calls with the same
        /// arguments, because the consumption block near the end reads mExternal rather than a
        /// parameter.
        /// </summary>
        internal int GetSignalsToAdd(int g50Index, ControllerModel controllerModel, CompatibilityMode compatibility, MeGroup group, OperatingMode opMode, FanSpeed fanSpeed, TempSensor tempSensor, VanePosition vanePos)
        {
            int mSignalsToAdd = 0;

            // These two are counted for every group type, including types that none of the
            // branches below name.
            mSignalsToAdd += 1; // CONTROL SIGNALS FOR G50 ID
            mSignalsToAdd += 1; // STATUS SIGNALS FOR G50 ID


            // For IC and FU with no operating-mode flags set, this block adds 4: 1 for on/off
            // status, 1 for run/stop and 2 for the setpoints. Dpt1100Enabled and Dpt5001Enabled
            // each add 2 more, independently of each other.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                mSignalsToAdd += 1; // STATUS SIGNALS FOR ON/OFF & ONLY ON/OFF

                mSignalsToAdd += 1; // RUN/STOP CONTORL & STATUS
                if (opMode.Dpt1100Enabled)
                {
                    mSignalsToAdd += 1; // ON/OFF
                    mSignalsToAdd += 1;
                }
                if (opMode.Dpt5001Enabled)
                {
                    mSignalsToAdd += 1; // ON/OFF
                    mSignalsToAdd += 1;
                }


                // The bit flags form an if/else chain, so the branches never add together. Both
                // flags set gives 10, because dehumidify counts 2. Either flag alone gives 5.
                // Example: Dpt1100 on, both bit flags on, setback on with AE_200 gives 2 + 2 + 10
                // + 2 + 4 = 20 from this block.
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    mSignalsToAdd += 1; // AUTO
                    mSignalsToAdd += 1; // HEAT
                    mSignalsToAdd += 1; // COOL
                    mSignalsToAdd += 2; // DEHUM
                    mSignalsToAdd += 1; // FAN
                    mSignalsToAdd += 1; // START/STOP
                    mSignalsToAdd += 1; // ECO
                    mSignalsToAdd += 1; // LIMITED
                    mSignalsToAdd += 1; // SWING
                }
                else if (opMode.BitControlEnabled)
                {
                    mSignalsToAdd += 1; // AUTO
                    mSignalsToAdd += 1; // HEAT
                    mSignalsToAdd += 1; // COOL
                    mSignalsToAdd += 1; // FAN
                    mSignalsToAdd += 1; // START/STOP
                }
                else if (opMode.BitStatusEnabled)
                {
                    mSignalsToAdd += 1; // AUTO
                    mSignalsToAdd += 1; // HEAT
                    mSignalsToAdd += 1; // COOL
                    mSignalsToAdd += 1; // FAN
                    mSignalsToAdd += 1; // START/STOP
                }

                mSignalsToAdd += 2; // COOL & HEAT SETPOINT

                // Setback counts only for these two controller models. This adds 4 here, and the
                // block further down with the same condition adds 2 more, so 6 in all for IC/FU.
                if (opMode.EnableSetback && (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU))
                {
                    mSignalsToAdd += 2; // IC SETBACK 
                    mSignalsToAdd += 2; // COOLING-HEATING SBACK
                }
            }
            else if(group.Type == MEGroupType.LC)
            {
                mSignalsToAdd += 1; // STATUS SIGNALS FOR ON/OFF & ONLY ON/OFF

                mSignalsToAdd += 1; // RUN/STOP CONTORL & STATUS

                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    mSignalsToAdd += 1; // AUTO
                    mSignalsToAdd += 1; // HEAT
                    mSignalsToAdd += 1; // COOL
                    mSignalsToAdd += 1; // DEHUM
                    mSignalsToAdd += 1; // FAN
                    mSignalsToAdd += 1; // START/STOP
                    // ECO && LIMITED && SWING not supported
                }
                else if (opMode.BitControlEnabled)
                {
                    mSignalsToAdd += 1; // HEAT
                    mSignalsToAdd += 1; // COOL
                    mSignalsToAdd += 1; // START/STOP
                    // ECO && LIMITED && SWING not supported
                }
                else if (opMode.BitStatusEnabled)
                {
                    mSignalsToAdd += 1; // HEAT
                    mSignalsToAdd += 1; // COOL
                    mSignalsToAdd += 1; // START/STOP
                    // ECO && LIMITED && SWING not supported
                }
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                mSignalsToAdd += 1; // STATUS SIGNALS FOR ON/OFF & ONLY ON/OFF

                mSignalsToAdd += 1; // RUN/STOP CONTORL & STATUS
                if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
                {
                    mSignalsToAdd += 1; // AUTO
                    mSignalsToAdd += 1; // HEAT
                    mSignalsToAdd += 1; // COOL
                    mSignalsToAdd += 2; // DEHUM
                    mSignalsToAdd += 1; // FAN
                    mSignalsToAdd += 1; // START/STOP
                    mSignalsToAdd += 1; // ECO
                    mSignalsToAdd += 1; // LIMITED
                    mSignalsToAdd += 1; // SWING
                }
                else if (opMode.BitControlEnabled)
                {
                    mSignalsToAdd += 1; // AUTO
                    mSignalsToAdd += 1; // HEAT
                    mSignalsToAdd += 1; // COOL
                    mSignalsToAdd += 1; // FAN
                    mSignalsToAdd += 1; // START/STOP
                }
                else if (opMode.BitStatusEnabled)
                {
                    mSignalsToAdd += 1; // AUTO
                    mSignalsToAdd += 1; // HEAT
                    mSignalsToAdd += 1; // COOL
                    mSignalsToAdd += 1; // FAN
                    mSignalsToAdd += 1; // START/STOP
                }
            }

            // Fan speed applies only to IC, LC and FU. group.FanSpeed is compared as a count: 0 or
            // 1 adds nothing in most of the checks below.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                // DPT_VALUE1 and DPT_SCALING count the same way. Each adds 2 only when FanSpeed is
                // 2, 3 or 4, and any other value, including 5 or more, adds nothing here.
                if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
                {
                    if (group.FanSpeed == 4)
                    {
                        mSignalsToAdd += 2; // 4 FAN SPEED
                    }
                    else if (group.FanSpeed == 3)
                    {
                        mSignalsToAdd += 2; // 3 FAN SPEED
                    }
                    else if (group.FanSpeed == 2)
                    {
                        mSignalsToAdd += 2; // 2 FAN SPEED
                    }
                }
                else if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
                {
                    if (group.FanSpeed == 4)
                    {
                        mSignalsToAdd += 2; // 4 FAN SPEED
                    }
                    else if (group.FanSpeed == 3)
                    {
                        mSignalsToAdd += 2; // 3 FAN SPEED
                    }
                    else if (group.FanSpeed == 2)
                    {
                        mSignalsToAdd += 2; // 2 FAN SPEED
                    }
                }

                // The thresholds add up. With both bit flags, FanSpeed 2 gives 4, 3 gives 6, and 4
                // or more gives 8. With either flag alone, 2 gives 2, 3 gives 3, and 4 or more
                // gives 4.
                if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
                {
                    if (group.FanSpeed > 1)
                    {
                        mSignalsToAdd += 2; // AUTO & ECONOMY
                        mSignalsToAdd += 1; // ON/OFF
                        mSignalsToAdd += 1; // LOW
                    }
                    if (group.FanSpeed > 2)
                    {
                        mSignalsToAdd += 2; // MEDIUM
                    }
                    if (group.FanSpeed > 3)
                    {
                        mSignalsToAdd += 2; // HIGH CASSETTE
                    }
                }
                else if (fanSpeed.BitControlEnabled)
                {
                    if (group.FanSpeed > 1)
                    {
                        mSignalsToAdd += 2; // AUTO & ECONOMY
                    }
                    if (group.FanSpeed > 2)
                    {
                        mSignalsToAdd += 1; // MEDIUM
                    }
                    if (group.FanSpeed > 3)
                    {
                        mSignalsToAdd += 1; // HIGH
                    }
                }
                else if (fanSpeed.BitStatusEnabled)
                {
                    if (group.FanSpeed > 1)
                    {
                        mSignalsToAdd += 2; // AUTO & ECONOMY
                    }
                    if (group.FanSpeed > 2)
                    {
                        mSignalsToAdd += 1; // MEDIUM
                    }
                    if (group.FanSpeed > 3)
                    {
                        mSignalsToAdd += 1; // HIGH
                    }
                }

                // Auto fan needs a nonzero FanSpeed. Example: FanSpeed 3, DPT_SCALING, both bit
                // flags and auto give 2 + 6 + 2 = 10.
                if (fanSpeed.AutoEnabled && group.FanSpeed != 0)
                {
                    mSignalsToAdd += 2; // AUTO MODE
                }

            }

            // Vane position counts only for IC. AutoEnabled is tested twice in this block, each
            // time adding 2, so an enabled auto adds 4 in all.
            if (group.Type == MEGroupType.IC)
            {
                if (vanePos.DptValue == DptVanePosition.DPT_VALUE1)
                {
                    mSignalsToAdd += 2; // DIRECTION
                }
                else if (vanePos.DptValue == DptVanePosition.DPT_SCALING)
                {
                    mSignalsToAdd += 2; // DIRECTION
                }

                if (vanePos.AutoEnabled)
                {
                    mSignalsToAdd += 2; // AUTO
                }

                // Both bit flags add 10, control only adds 5, and status only adds 5. Example:
                // DPT_VALUE1, auto on and both bits on give 2 + 4 + 10 = 16.
                if (vanePos.BitControlEnabled && vanePos.BitStatusEnabled)
                {
                    mSignalsToAdd += 4; // STOP CONTROL & STATUS
                    mSignalsToAdd += 4; // SWING
                    mSignalsToAdd += 1; // SINGLE 
                    mSignalsToAdd += 1; // SWING BIT STATUS
                }
                else if (vanePos.BitControlEnabled)
                {
                    mSignalsToAdd += 2; // STOP CONTROL & STATUS
                    mSignalsToAdd += 2; // SWING
                    mSignalsToAdd += 1; // SINGLE
                }
                else if (vanePos.BitStatusEnabled)
                {
                    mSignalsToAdd += 2; // STOP CONTROL & STATUS
                    mSignalsToAdd += 2; // SWING
                    mSignalsToAdd += 1; // SWING BIT STATUS
                }
                if (vanePos.AutoEnabled)
                {
                    mSignalsToAdd += 2; // AUTO MODE
                }
            }
            // IC/FU and BU/WH/CEH each add 2 here. LC and any unnamed type add nothing.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                mSignalsToAdd += 2; // COOL & HEAT DEMAND
            }
            else if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                mSignalsToAdd += 2; // HEAT DEMAND
            }


            // Every type except LC gets this, including types that no branch names.
            if (group.Type != MEGroupType.LC)
            {
                mSignalsToAdd += 1; // TARGET HUMIDITY
            }
            // tempSensor only affects IC and FU. For the other types its Enabled flag is never
            // read.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (tempSensor.Enabled)
                {
                    mSignalsToAdd += 1; // TEMP ROOM & DEW
                }
            }
            if (group.Type == MEGroupType.IC)
            {
                mSignalsToAdd += 2; // FAN SPEED GROUPED & ITS STATUS
            }

            // The filter counts build up: 4 for every type, 2 more unless LC, and 2 more for
            // IC/FU. That gives IC/FU 8, BU/WH/CEH 6 and LC 4.
            mSignalsToAdd += 1; // FILTER RESET
            mSignalsToAdd += 1; // FILTER RESET
            mSignalsToAdd += 1; // FILTER RESET
            mSignalsToAdd += 1; // FILTER RESET
            if (group.Type != MEGroupType.LC)
            {
                mSignalsToAdd += 1; // FILTER RESET
                mSignalsToAdd += 1; // FILTER RESET
            }
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                mSignalsToAdd += 1; // FILTER RESET
                mSignalsToAdd += 1; // FILTER RESET
            }

            // These five are added regardless of type or options.
            mSignalsToAdd += 1; // CONTROLLER STATUS
            mSignalsToAdd += 1; // ALARM FROM CONTROLLER
            mSignalsToAdd += 1; // EFFECTIVE DEMAND
            mSignalsToAdd += 1; // SETTINGS RESET
            mSignalsToAdd += 1; // INT BOX OVER LOAD

            // Same condition as the setback check in the IC/FU block, so these 2 add to the 4
            // counted there.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (opMode.EnableSetback)
                {
                    if (controllerModel == ControllerModel.AE_200 || controllerModel == ControllerModel.EB_50GU)
                    {
                        mSignalsToAdd += 2; // COOLING-HEATING SBACK
                    }
                }
            }

            // The dual-setpoint blocks need both DualSetPoint and NEW_MODEL, or they add nothing.
            // IC/FU get 2 + 2 + 2 = 6 from them, plus 4 more when EnableSetback is on. BU/WH/CEH
            // get 10 without any setback check.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    mSignalsToAdd += 2; // SCOOL HEAT COMMON
                }
            }

            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    mSignalsToAdd += 2; // SCOOL HEAT COMMON
                }
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    mSignalsToAdd += 2; // COOL SET POINT
                }
            }
            
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    mSignalsToAdd += 2; // COOL SET POINT
                }
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    mSignalsToAdd += 2; // HEAT SET POINT
                }
            }
            
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    mSignalsToAdd += 2; // HEAT SET POINT
                }
            }
            
            // Only these IC/FU setback pairs also require opMode.EnableSetback. The BU/WH/CEH
            // pairs below do not test it.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL && opMode.EnableSetback)
                {
                    mSignalsToAdd += 2; // COOL SETBACK
                }
            }
            
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    mSignalsToAdd += 2; // COOL SETBACK
                }
            }

            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.FU)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL && opMode.EnableSetback)
                {
                    mSignalsToAdd += 2; // HEAT SETBACK
                }
            }
            
            if (group.Type == MEGroupType.BU || group.Type == MEGroupType.WH || group.Type == MEGroupType.CEH)
            {
                if (group.DualSetPoint && compatibility == CompatibilityMode.NEW_MODEL)
                {
                    mSignalsToAdd += 2; // HEAT SETBACK
                }
            }


            // Added only for CEH groups on an AE_200 controller.
            if (group.Type == MEGroupType.CEH)
            {
                if (controllerModel == ControllerModel.AE_200)
                {
                    mSignalsToAdd += 1; // TARGET INSTANTENOUS TEMPERATURE
                }
            }

            // Error memory clear counts for the three types that have fan speed, IC, LC and FU,
            // and not for BU/WH/CEH.
            if (group.Type == MEGroupType.IC || group.Type == MEGroupType.LC || group.Type == MEGroupType.FU)
            {
                mSignalsToAdd += 2; // ERROR MEMORY CLEAR
            }

            // Depends on the shared consumption settings rather than on any parameter. It adds 3
            // or 6 once per call, so each group counted adds its own share.
            if (mExternal.ConsumptionFunc.Enabled)
            {
                if (mExternal.ConsumptionFunc.SignalMode == Common_classes.Models.Consumption.MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    // The general mode gives 3 points (yesterday, today, total); the heat/cool
                    // mode gives those for each, 6.
                    mSignalsToAdd += 3; // 1 EXT SIGNAL CONTROL, INT SIGNAL FOR CONTROL and SIGNAL 100 VALUE FOR STATUS SIM 
                }
                else
                {
                    mSignalsToAdd += 6; // 2 EXT SIGNAL CONTROL, 2 INT SIGNAL FOR CONTROL and SIGNAL 100 & 1 VALUE FOR STATUS SIM
                }
            }

            // The total is a plain int sum of small constants, so overflow is not a concern at
            // these sizes.
            return mSignalsToAdd;
        }

        #endregion

        #region G50 specific methods

        /// <summary>
        /// An enabledIndex of 0 deletes nothing. Any other value selects group enabledIndex − 1, so
        /// 3 removes the entries with GroupID 2 on this controller.
        /// </summary>
        private void DeleteGroupSignals(MeController g50, int enabledIndex)
        {
            if (enabledIndex != 0)
            {
                int groupIndex = enabledIndex - 1;
                // The filtered objects are copied into a list before any deletion, so removing
                // entries does not disturb the sequence being walked. They are deleted from the
                // highest ConfigID down, so if DeleteObject renumbers entries above the one it
                // removes, the ones still waiting have lower IDs and are not shifted.
                foreach (var meObject in mExternal.MeObjects.Where(meObj => meObj.G50ID == g50.Index && meObj.GroupID == groupIndex).ToList().OrderByDescending(meObj => meObj.ConfigID).ToList())
                {
                    DeleteObject(meObject.ConfigID);
                }
            }
        }

        /// <summary>
        /// Utility function to create signals for single G50
        /// </summary>
        /// <param name="g50">G50 object</param>
        /// <param name="opModeConfig">Operating mode configuration</param>
        /// <param name="configID">Configid to start from</param>
        private void CreateThisControllerSignals(MeController g50, OperatingMode opModeConfig, int configID = -1)
        {
            // skipCount is the running index for new entries. The default −1 appends after the
            // current KNX list. Any other configID starts the numbering there.
            int skipCount;
            if (configID == -1)
            {
                skipCount = mInternal.KnxObjects.Count;
            }
            else
            {
                skipCount = configID;
            }

            
            // Each call passes skipCount++, which hands over the current value and then moves to
            // the next one. The third argument is the position number 0–14 that the ME list below
            // repeats. Only this IB_ID entry passes true as the fifth argument.
            CreateKNXMEObject(-1, g50.Index, 0, skipCount++, true, true, 0, true, false, -1, false); // IB_ID
            CreateKNXMEObject(-1, g50.Index, 1, skipCount++, false, true, 0, true, false, -1, false); // IB_STATUS
            CreateKNXMEObject(-1, g50.Index, 2, skipCount++, false, true, 0, true, false, -1, false); // IB_CONTROL

            // At most one of positions 3, 4 or 5 is created, chosen by OpmodeDpt. If OpmodeDpt is
            // none of the three, no entry is made, giving 12 KNX entries instead of 13. Example:
            // appending to 50 KNX objects with DPT_20105 fills indices 50–62.
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                CreateKNXMEObject(-1, g50.Index, 3, skipCount++, false, true, 0, true, false, 0, false); // ONOFF
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                CreateKNXMEObject(-1, g50.Index, 4, skipCount++, false, true, 0, true, false, SIG_KNX_ME_S_SBACK_COOLMODE_IC, false); // OPMODE
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                CreateKNXMEObject(-1, g50.Index, 5, skipCount++, false, true, 0, true, false, SIG_KNX_ME_S_AUTOMODE_LS, false); // OPMODE
            }
            CreateKNXMEObject(-1, g50.Index, 6, skipCount++, false, true, 0, true, false, -1, false); // BIT OPMODE CYCLIC
            CreateKNXMEObject(-1, g50.Index, 7, skipCount++, false, true, 0, true, false, -1, false);

            CreateKNXMEObject(-1, g50.Index, 8, skipCount++, false, true, 0, true, false, 1, false); // SET POINT
            CreateKNXMEObject(-1, g50.Index, 9, skipCount++, false, true, 0, true, false, 1, false); // TEMP ROOM

            CreateKNXMEObject(-1, g50.Index, 10, skipCount++, false, true, 0, true, false, 3, false); // FAN SPEED
            CreateKNXMEObject(-1, g50.Index, 11, skipCount++, false, true, 0, true, false, 2, false); // VANE POSITION

            CreateKNXMEObject(-1, g50.Index, 12, skipCount++, false, true, 0, true, false, 3, false); // FILTER CLEAN STATUS

            CreateKNXMEObject(-1, g50.Index, 13, skipCount++, false, true, 0, true, false, 4, false); // TARGET HUMIDITY

            // The last call does not increment, so skipCount ends on the index of the final entry.
            // It is overwritten just below anyway.
            CreateKNXMEObject(-1, g50.Index, 14, skipCount, false, true, 0, true, false, -1, false); // SET POINT AUTO

            // The ME list restarts its own counter. Appending uses the ME list's length. An
            // explicit configID gives both lists the same starting number.
            if (configID == -1)
            {
                skipCount = mExternal.MeObjects.Count;
            }
            else
            {
                skipCount = configID;
            }

            // C# evaluates arguments left to right, so the first two arguments both get the
            // current value before the increment. With 20 existing ME objects, AC ID gets (20, 20)
            // and G50 DOMAIN gets (21, 21).
            mExternal.CreateMEObject(skipCount, skipCount++, -1, g50.Index, true, true, true, 9, 0, -1, false); // AC ID

            mExternal.CreateMEObject(skipCount, skipCount++, -1, g50.Index, true, true, false, 11, 1, -1, false); // G50 DOMAIN

            mExternal.CreateMEObject(skipCount, skipCount++, -1, g50.Index, true, true, false, 0, 2, -1, false); // G50 STATUS CONTROL
            // The position chosen here (3, 4 or 5) follows the same OpmodeDpt choice as the KNX
            // list, so the two lists keep matching position numbers. Again, no entry is made when
            // no DPT matches.
            if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                mExternal.CreateMEObject(skipCount, skipCount++, -1, g50.Index, true, true, false, SIG_KNX_ME_S_HEATMODE_ATW, 3, -1, false); // G50 CONTROL MODE
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                mExternal.CreateMEObject(skipCount, skipCount++, -1, g50.Index, true, true, false, SIG_KNX_ME_S_HEATMODE_ATW, 4, -1, false); // G50 CONTROL MODE
            }
            else if (opModeConfig.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                mExternal.CreateMEObject(skipCount, skipCount++, -1, g50.Index, true, true, false, SIG_KNX_ME_S_HEATMODE_ATW, 5, -1, false); // G50 CONTROL MODE
            }
            mExternal.CreateMEObject(skipCount, skipCount++, -1, g50.Index, true, true, false, SIG_KNX_ME_C_COOLMODE_ATW, 6, -1, false); // G50 CONTROL MODE COOL
            mExternal.CreateMEObject(skipCount, skipCount++, -1, g50.Index, true, true, false, SIG_KNX_ME_S_COOLMODE_ATW, 7, -1, false); // G50 CONTROL MODE COOL

            mExternal.CreateMEObject(skipCount, skipCount++, -1, g50.Index, true, true, false, SIG_KNX_ME_C_ECOMODE_ATW, 8, -1, false); // G50 CONTROL MODE ECO
            mExternal.CreateMEObject(skipCount, skipCount++, -1, g50.Index, true, true, false, SIG_KNX_ME_S_ECOMODE_ATW, 9, -1, false); // G50 CONTROL MODE ECO

            mExternal.CreateMEObject(skipCount, skipCount++, -1, g50.Index, true, true, false, SIG_KNX_ME_C_ECOMODE_ATW, 10, -1, false); // G50 CONTROL MODE LIMIT
            mExternal.CreateMEObject(skipCount, skipCount++, -1, g50.Index, true, true, false, 3, 11, -1, false); 

            mExternal.CreateMEObject(skipCount, skipCount++, -1, g50.Index, true, true, false, 3, 12, -1, false); // G50 SP SPEED

            mExternal.CreateMEObject(skipCount, skipCount++, -1, g50.Index, true, true, false, 3, 13, -1, false); // G50 AIRFLOW

            // The final entry takes the current value without incrementing. In the 20-object
            // example with a matching DPT, G50 FILTER gets (32, 32), making 13 ME entries.
            mExternal.CreateMEObject(skipCount, skipCount, -1, g50.Index, true, true, false, 4, 14, -1, false); // G50 FILTER
        }

        #endregion
    }
}
