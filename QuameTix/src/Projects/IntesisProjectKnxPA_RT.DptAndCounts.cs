/*
 * Adds the KNX-to-PA project's signal support: datapoint labels, signal counting, grid column
 * routing, form loading and license naming. GetDPTString labels each signal from whether it is
 * global, outdoor-unit or indoor-unit, plus its index. GetSignalsToAdd and GetSignalsToAddGlobal
 * count the signals one configuration produces. Each configuration event handler stores the new
 * settings, snapshots the KNX and PA object lists, rebuilds the signals, then restores user edits
 * from the snapshot. mInternal (KNX) and mExternal (PA) share one grid, internal columns first and
 * external after. Their object lists are read with the same row index.
 */
using QuameTix.Protocols;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.PA;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using QuameTix.Common_classes.Functionallity.Specific;
using MetroFramework.Controls;
using QuameTix.Common_classes.Models.Consumption;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxPA_RT : IntesisProject
    {
        /// <summary>
        /// Returns the KNX datapoint label for one signal. The pair iuIndex/ouIndex picks the
        /// table: both -1 selects the global table, any ouIndex other than -1 selects the outdoor
        /// table even if iuIndex is set, and everything else uses the indoor table. Example:
        /// GetDPTString(-1, -1, 9) with Fahrenheit selected returns "9.027: temperature (ºF)".
        /// </summary>
        private string GetDPTString(int iuIndex, int ouIndex, int signalSpecIndex)
        {
            // Temperature label shared by every temperature signal in all three tables, so
            // switching the project between Celsius and Fahrenheit relabels them together.
            string tUnit;
            if (mExternal.TemperatureMode == PATemperatureMode.CELSIUS) tUnit = "9.001: temperature (ºC)";
            else tUnit = "9.027: temperature (ºF)";

            // Global signals
            if (iuIndex == -1 && ouIndex == -1)
            {
                // Index 7 has no case here, so it falls to the default and is labelled as a
                // switch, the same as any index outside 0 to 9.
                switch (signalSpecIndex)
                {
                    case 0:
                        return "1.001: switch";
                    case 1:
                        return "20.105: HVAC ContrMode";
                    case 2:
                        return "5.x: (8-bit, Unsigned Value)";
                    case 3:
                        return "5.x: (8-bit, Unsigned Value)";
                    case 4:
                        return "5.x: (8-bit, Unsigned Value)";
                    case 5:
                        return "1.001: switch";
                    case 6:
                        return "5.x: (8-bit, Unsigned Value)";
                    case 8:
                        return "1.001: switch";
                    case 9:
                        return tUnit;
                    default:
                        return "1.001: switch";
                }
            }
            // OU signals
            else if (ouIndex != -1)
            {
                // Indexes 1 and 7 share the 0..255% percentage label. Indexes not listed, for
                // example 8, fall back to the switch label.
                switch (signalSpecIndex)
                {
                    case 0:
                        return "1.005: alarm";
                    case 1:
                        return "5.004: percentage (0..255%)";
                    case 7:
                        return "5.004: percentage (0..255%)";
                    case 2:
                        return "14.058: pressure (Pa)";
                    case 3:
                        return "14.058: pressure (Pa)";
                    case 4:
                        return "7.007: time (h)";
                    case 5:
                        return "7.007: time (h)";
                    case 6:
                        return "7.007: time (h)";
                    default:
                        return "1.001: switch";
                }
            }
            // IU signals
            else
            {
                // Unlike the global and outdoor tables, an indoor index with no case returns an
                // empty string rather than a switch label. That applies to 42, 43 and anything
                // above 90.
                switch (signalSpecIndex)
                {
                    case 0:
                        return "1.001: switch";
                    case 1:
                        return "1.001: switch";
                    case 2:
                        return "20.105: HVAC ContrMode";
                    case 3:
                        return "20.105: HVAC ContrMode";
                    case 4:
                        return "5.x: (8-bit, Unsigned Value)";
                    case 5:
                        return "5.x: (8-bit, Unsigned Value)";
                    case 6:
                        return "5.x: (8-bit, Unsigned Value)";
                    case 7:
                        return "5.x: (8-bit, Unsigned Value)";
                    case 8:
                        return "1.100: cooling/heating";
                    case 9:
                        return "1.100: cooling/heating";
                    case 10:
                        return "5.001: percentage (0..100%)";
                    case 11:
                        return "5.001: percentage (0..100%)";
                    case 12:
                        return "1.001: switch";
                    case 13:
                        return "1.001: switch";
                    case 14:
                        return "1.001: switch";
                    case 15:
                        return "1.001: switch";
                    case 16:
                        return "1.001: switch";
                    case 17:
                        return "1.001: switch";
                    case 18:
                        return "1.001: switch";
                    case 19:
                        return "1.001: switch";
                    case 20:
                        return "1.001: switch";
                    case 21:
                        return "1.001: switch";
                    case 22:
                        return "1.001: switch";
                    case 23:
                        return "1.001: switch";
                    case 24:
                        return "5.x: (8-bit, Unsigned Value)";
                    case 25:
                        return "5.x: (8-bit, Unsigned Value)";
                    case 26:
                        return "5.001: percentage (0..100%)";
                    case 27:
                        return "5.001: percentage (0..100%)";
                    case 28:
                        return "1.001: switch";
                    case 29:
                        return "1.001: switch";
                    case 30:
                        return "1.001: switch";
                    case 31:
                        return "1.001: switch";
                    case 32:
                        return "1.001: switch";
                    case 33:
                        return "1.001: switch";
                    case 34:
                        return "1.001: switch";
                    case 35:
                        return "1.001: switch";
                    case 36:
                        return "1.001: switch";
                    case 37:
                        return "1.001: switch";
                    case 38:
                        return "5.x: (8-bit, Unsigned Value)";
                    case 39:
                        return "5.x: (8-bit, Unsigned Value)";
                    case 40:
                        return "5.001: percentage (0..100%)";
                    case 41:
                        return "5.001: percentage (0..100%)";
                    case 44:
                        return "1.001: switch";
                    case 45:
                        return "1.001: switch";
                    case 46:
                        return "1.001: switch";
                    case 47:
                        return "1.001: switch";
                    case 48:
                        return "1.001: switch";
                    case 49:
                        return "1.001: switch";
                    case 50:
                        return "1.001: switch";
                    case 51:
                        return "1.001: switch";
                    case 52:
                        return "1.001: switch";
                    case 53:
                        return "1.001: switch";
                    case 54:
                        return "1.001: switch";
                    case 55:
                        return "1.001: switch";
                    case 56:
                        return "1.001: switch";
                    case 57:
                        return "1.001: switch";
                    case 58:
                        return tUnit;
                    case 59:
                        return tUnit;
                    case 60:
                        return tUnit;
                    case 61:
                        return tUnit;
                    case 62:
                        return "1.001: switch";
                    case 63:
                        return "1.001: switch";
                    case 64:
                        return tUnit;
                    case 65:
                        return tUnit;
                    case 66:
                        return tUnit;
                    case 67:
                        return tUnit;
                    case 68:
                        return tUnit;
                    case 69:
                        return tUnit;
                    case 70:
                        return "1.005: alarm";
                    case 71:
                        return "8.x: (2-byte, Signed Value)";
                    case 72:
                        return "1.005: alarm";
                    case 73:
                        return "1.015: reset";
                    case 74:
                        return "1.001: switch";
                    case 75:
                        return "1.002: boolean";
                    case 76:
                        return "1.002: boolean";
                    case 77:
                        return "1.002: boolean";
                    case 78:
                        return "1.002: boolean";
                    case 79:
                        return "1.002: boolean";
                    case 80:
                        return "1.002: boolean";
                    case 81:
                        return "5.x: (8-bit, Unsigned Value)";
                    case 82:
                    case 83:
                    case 84:
                    case 85:
                    case 86:
                    case 87:
                    case 88:
                    case 89:
                    case 90:
                        // All nine energy indexes 82 to 90 take their label from the project's
                        // meter units at call time: KWH gives the kWh datapoint and any other unit
                        // gives the Wh one.
                        var units = mExternal.ConsumptionFunction.Units;
                        if (units == MeterUnits.KWH)
                        {
                            return "13.013: active energy (kWh)";
                        }
                        else
                        {
                            return "13.010: active energy (Wh)";
                        }

                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Counts how many signals one indoor unit adds under the given configuration by summing
        /// fixed and optional blocks. The unit type, the four configuration objects and the
        /// project's consumption settings decide which optional blocks count.
        /// </summary>
        private int GetSignalsToAdd(PAUnit unit, OperatingMode opMode, FanSpeed fanSpeed, VanePosition vanePosition, TempSensor knxTempSensor)
        {
            // With nothing optional counted, the total is 2 on/off, 3 temperature, 2 common and 13
            // outdoor signals, 20 in all. Dropping the PAC condition adds 5 more, for 25.
            int addedSignals = 0;

            // Mandatory
            addedSignals++; //SIGOUT_IU_ONOFF
            addedSignals++; //SIGIN_IU_ONOFF

            //OpMode
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
            {
                addedSignals++; //SIGOUT_OPMODE
                addedSignals++; //SIGIN_OPMODE
            }
            else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
            {
                addedSignals++; //SIGOUT_OPMODE_5X
                addedSignals++; //SIGIN_OPMODE_5X
            }
            else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
            {
                addedSignals++; //SIGOUT_OPMODE_5X_LEG_ME
                addedSignals++; //SIGIN_OPMODE_5X_LEG_ME
            }

            if (opMode.Dpt1100Enabled)
            {
                addedSignals++; //SIGOUT_COOLHEAT
                addedSignals++; //SIGIN_COOLHEAT
            }

            if (opMode.Dpt5001Enabled)
            {
                addedSignals++; //SIGOUT_FANSPEED
                addedSignals++; //SIGIN_FANSPEED
            }

            // The three bit-signal branches are exclusive: control and status together add 12,
            // control alone 5, status alone 7, and neither adds nothing.
            if (opMode.BitControlEnabled && opMode.BitStatusEnabled)
            {
                addedSignals++; //SIGOUT_FANSPEED_BIT_COOL_SPEED1
                addedSignals++; //SIGOUT_FANSPEED_BIT_COOL_SPEED2
                addedSignals++; //SIGOUT_FANSPEED_BIT_COOL_SPEED3
                addedSignals++; //SIGOUT_FANSPEED_BIT_COOL_SPEED4
                addedSignals++; //SIGOUT_FANSPEED_BIT_DRY_SPEED1
                addedSignals++; //SIGOUT_FANSPEED_BIT_DRY_SPEED2
                addedSignals++; //SIGOUT_FANSPEED_BIT_DRY_SPEED3
                addedSignals++; //SIGOUT_FANSPEED_BIT_DRY_SPEED4
                addedSignals++; //SIGOUT_FANSPEED_BIT_HEAT_SPEED1
                addedSignals++; //SIGOUT_FANSPEED_BIT_HEAT_SPEED2
                addedSignals++; //SIGOUT_FANSPEED_BIT_HEAT_SPEED3
                addedSignals++; //SIGOUT_FANSPEED_BIT_HEAT_SPEED4
            }
            else if (opMode.BitControlEnabled)
            {
                addedSignals++; //SIGOUT_FANSPEED_BIT_COOL_SPEED1
                addedSignals++; //SIGOUT_FANSPEED_BIT_COOL_SPEED2
                addedSignals++; //SIGOUT_FANSPEED_BIT_DRY_SPEED1
                addedSignals++; //SIGOUT_FANSPEED_BIT_DRY_SPEED2
                addedSignals++; //SIGOUT_FANSPEED_BIT_HEAT_SPEED1
            }
            else if (opMode.BitStatusEnabled)
            {
                addedSignals++; //SIGIN_FANSPEED_BIT_COOL_SPEED1
                addedSignals++; //SIGIN_FANSPEED_BIT_COOL_SPEED2
                addedSignals++; //SIGIN_FANSPEED_BIT_DRY_SPEED1
                addedSignals++; //SIGIN_FANSPEED_BIT_DRY_SPEED2
                addedSignals++; //SIGIN_FANSPEED_BIT_HEAT_SPEED1
                addedSignals++; //SIGIN_FANSPEED_BIT_HEAT_SPEED2
                addedSignals++; //SIGIN_FANSPEED_BIT_HEAT_SPEED3
            }

            // FanSpeed
            if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1)
            {
                addedSignals++; //SIGOUT_FANSPEED_MAXKNX
                addedSignals++; //SIGIN_FANSPEED_MAXKNX
            }
            else if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING)
            {
                addedSignals++; //SIGOUT_FANSPEED_STEPS10x_COOL_TOP
                addedSignals++; //SIGIN_FANSPEED_STEPS10x_COOL_TOP
            }

            // Same exclusive pattern for fan speed: both bit options add 8, control alone 3,
            // status alone 5.
            if (fanSpeed.BitControlEnabled && fanSpeed.BitStatusEnabled)
            {
                addedSignals++; //SIGOUT_FANSPEED_BIT_COOL_SPEED1
                addedSignals++; //SIGOUT_FANSPEED_BIT_COOL_SPEED2
                addedSignals++; //SIGOUT_FANSPEED_BIT_COOL_SPEED3
                addedSignals++; //SIGOUT_FANSPEED_BIT_COOL_SPEED4
                addedSignals++; //SIGOUT_FANSPEED_BIT_DRY_SPEED1
                addedSignals++; //SIGOUT_FANSPEED_BIT_DRY_SPEED2
                addedSignals++; //SIGOUT_FANSPEED_BIT_HEAT_SPEED1
                addedSignals++; //SIGOUT_FANSPEED_BIT_HEAT_SPEED2
            }
            else if (fanSpeed.BitControlEnabled)
            {
                addedSignals++; //SIGOUT_FANSPEED_BIT_COOL_SPEED1
                addedSignals++; //SIGOUT_FANSPEED_BIT_COOL_SPEED2
                addedSignals++; //SIGOUT_FANSPEED_BIT_HEAT_SPEED1
            }
            else if (fanSpeed.BitStatusEnabled)
            {
                addedSignals++; //SIGIN_FANSPEED_BIT_COOL_SPEED1
                addedSignals++; //SIGIN_FANSPEED_BIT_COOL_SPEED2
                addedSignals++; //SIGIN_FANSPEED_BIT_DRY_SPEED1
                addedSignals++; //SIGIN_FANSPEED_BIT_HEAT_SPEED1
                addedSignals++; //SIGIN_FANSPEED_BIT_HEAT_SPEED2
            }

            if (fanSpeed.AutoEnabled)
            {
                addedSignals++; //SIGOUT_AUTO_FANSPEED_BIT_COOL_ENABLE
                addedSignals++; //SIGIN_AUTO_FANSPEED_BIT_COOL_ENABLE
            }

            //VanePos


            if (vanePosition.DptValue == DptVanePosition.DPT_VALUE1)
            {
                addedSignals++; //SIGOUT_VANEPOS_MAXKNX
                addedSignals++; //SIGIN_VANEPOS_MAXKNX
            }
            else if (vanePosition.DptValue == DptVanePosition.DPT_SCALING)
            {
                addedSignals++; //SIGOUT_VANEPOS_STEPS10x_COOL_TOP
                addedSignals++; //SIGIN_VANEPOS_STEPS10x_COOL_TOP
            }

            // Vane bits: control and status together add 10, control alone 5, status alone 5.
            if (vanePosition.BitControlEnabled && vanePosition.BitStatusEnabled)
            {
                addedSignals++; //SIGOUT_VANEPOS_BIT_VERTICALPOS1
                addedSignals++; //SIGOUT_VANEPOS_BIT_VERTICALPOS2
                addedSignals++; //SIGOUT_VANEPOS_BIT_VERTICALPOS3
                addedSignals++; //SIGOUT_VANEPOS_BIT_VERTICALPOS4
                addedSignals++; //SIGOUT_VANEPOS_BIT_VERTICALPOS5
                addedSignals++; //SIGOUT_VANEPOS_BIT_HORIZPOS1
                addedSignals++; //SIGOUT_VANEPOS_BIT_HORIZPOS2
                addedSignals++; //SIGOUT_VANEPOS_BIT_HORIZPOS3
                addedSignals++; //SIGOUT_VANEPOS_BIT_HORIZPOS4
                addedSignals++; //SIGOUT_VANEPOS_BIT_HORIZPOS5
            }
            else if (vanePosition.BitControlEnabled)
            {
                addedSignals++; //SIGOUT_VANEPOS_BIT_VERTICALPOS1
                addedSignals++; //SIGOUT_VANEPOS_BIT_VERTICALPOS2
                addedSignals++; //SIGOUT_VANEPOS_BIT_VERTICALPOS3
                addedSignals++; //SIGOUT_VANEPOS_BIT_HORIZPOS1
                addedSignals++; //SIGOUT_VANEPOS_BIT_HORIZPOS2
            }
            else if (vanePosition.BitStatusEnabled)
            {
                addedSignals++; //SIGIN_VANEPOS_BIT_VERTICALPOS1
                addedSignals++; //SIGIN_VANEPOS_BIT_VERTICALPOS2
                addedSignals++; //SIGIN_VANEPOS_BIT_VERTICALPOS3
                addedSignals++; //SIGIN_VANEPOS_BIT_HORIZPOS1
                addedSignals++; //SIGIN_VANEPOS_BIT_HORIZPOS2
            }

            // An automatic vane setting adds four signals in one block.
            if (vanePosition.AutoEnabled)
            {
                addedSignals++;
                addedSignals++;
                addedSignals++;
                addedSignals++;
            }

            // Temperature
            addedSignals++; //SIGIN_IU_AIRTEMP
            addedSignals++; //SIGIN_IU_PIPETEMP
            addedSignals++; //SIGIN_IU_PIPETEMP_IN
            // The KNX temperature sensor adds one extra signal on top of the three always-counted
            // temperature inputs.
            if (knxTempSensor.Enabled)
            {
                addedSignals++; //SIGOUT_IU_AIRTEMP
            }

            // Common signals
            addedSignals++; //SIGOUT_TEMPERATURE_MODE
            addedSignals++; //SIGOUT_IU_ALARM

            // PAC signals
            if (unit.Type != PAUnitType.PAC)
            {
                // These five filter and LED signals are counted for every unit type except PAC.
                addedSignals++; //SIGIN_IU_FILTER_ALARM
                addedSignals++; //SIGIN_IU_FILTER_CLEAR
                addedSignals++; //SIGOUT_IU_FILTER_ENABLE
                addedSignals++; //SIGOUT_IU_FILTER_CLEAR
                addedSignals++; //SIGOUT_IU_WIFI_LED
            }

            // OU signals
            addedSignals++; //SIGIN_OU_ALARM
            addedSignals++; //SIGIN_OU_CAP
            addedSignals++; //SIGIN_OU_CAP_ONOFF
            addedSignals++; //SIGIN_OU_FAN1_PRESS
            addedSignals++; //SIGIN_OU_FAN2_PRESS
            addedSignals++; //SIGIN_OU_FAN1_SPEED
            addedSignals++; //SIGIN_OU_FAN2_SPEED
            addedSignals++; //SIGIN_OU_FAN3_SPEED
            // Five more outdoor signals are always counted after the eight listed above, which
            // makes the fixed outdoor block 13.
            addedSignals++;
            addedSignals++;
            addedSignals++;
            addedSignals++;
            addedSignals++;

            // Consumption signals
            if (mExternal.ConsumptionFunction.Enabled)
            {
                // Consumption is read from the project's external settings, not from a parameter,
                // so every unit gets the same addition: 3 in general-consumption mode, 6 in any
                // other mode, and 0 when the function is off.
                if (mExternal.ConsumptionFunction.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    addedSignals += 3;
                }
                else
                {
                    addedSignals += 6;
                }
            }
            // Example: a non-PAC unit with opMode DPT_20105, no other options and general
            // consumption enabled gives 25 + 2 + 3 = 30.
            return addedSignals;
        }

        /// <summary>
        /// Counts the global signals for one configuration. Four are always present: on/off, fan
        /// speed, vane position and temperature mode. Operating mode adds one when its DPT is one
        /// of the three known values, and each automatic option adds one, so the result ranges from
        /// 4 to 7.
        /// </summary>
        private int GetSignalsToAddGlobal(OperatingMode opMode, FanSpeed fanSpeed, VanePosition vanePosition)
        {
            int addedSignals = 0;

            // Mandatory
            addedSignals++; //SIGOUT_GLOBAL_ONOFF

            //OpMode
            if (opMode.OpmodeDpt == BaseDptHvac.DPT_20105)
                addedSignals++; //SIGOUT_GLOBAL_OPMODE
            else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X)
                addedSignals++; //SIGOUT_GLOBAL_OPMODE_5X
            else if (opMode.OpmodeDpt == BaseDptHvac.DPT_5X_LEG_ME)
                addedSignals++; //SIGOUT_GLOBAL_OPMODE_5X

            // FanSpeed
            addedSignals++; //SIGOUT_GLOBAL_FANSPEED
            // The automatic fan-speed setting only adds its enable signal here. The base global
            // fan-speed signal is counted regardless of DPT choice.
            if (fanSpeed.AutoEnabled) addedSignals++; //SIGOUT_GLOBAL_AUTO_FANSPEED_ENABLE

            //VanePos
            addedSignals++; //SIGOUT_GLOBAL_VANEPOS
            if (vanePosition.AutoEnabled) addedSignals++; //SIGOUT_GLOBAL_AUTO_VANEPOS_ENABLE

            // Common signals
            addedSignals++; //SIGOUT_GLOBAL_TEMPERATURE_MODE

            // Example: DPT_5X operating mode with automatic fan speed and no automatic vane gives
            // 4 + 1 + 1 = 6.
            return addedSignals;
        }

        #region Event Handlers
        /// <summary>
        /// Raised with the edited OperatingMode as sender. The new settings must be stored before
        /// rebuilding, because the rebuild reads them from mInternal.
        /// </summary>
        private void UpdateOpMode(object sender, EventArgs e)
        {
            mInternal.OperatingModeConfig = (OperatingMode)sender;
            // ToList takes separate lists of the current KNX and PA objects. This keeps the
            // pre-change rows available after the live lists are regenerated by the rebuild.
            var beforeKnxObjs = mInternal.KnxObjects.ToList();
            var beforePaObjs = mExternal.PaObjects.ToList();
            // Rebuild first and restore second. Reversing the order would apply the old user
            // values and then overwrite them with regenerated defaults.
            InitializeUnitsConfig();
            RestoreUserConfig(beforeKnxObjs, beforePaObjs);
        }

        private void UpdateFanSpeed(object sender, EventArgs e)
        {
            // Same store, snapshot, rebuild and restore sequence as UpdateOpMode, for the
            // fan-speed settings.
            mInternal.FanSpeedConfig = (FanSpeed)sender;
            var beforeKnxObjs = mInternal.KnxObjects.ToList();
            var beforePaObjs = mExternal.PaObjects.ToList();
            InitializeUnitsConfig();
            RestoreUserConfig(beforeKnxObjs, beforePaObjs);
        }

        private void UpdateVanePos(object sender, EventArgs e)
        {
            // Same sequence for the vane-position settings.
            mInternal.VanePositionConfig = ((VanePosition)sender);
            var beforeKnxObjs = mInternal.KnxObjects.ToList();
            var beforePaObjs = mExternal.PaObjects.ToList();
            InitializeUnitsConfig();
            RestoreUserConfig(beforeKnxObjs, beforePaObjs);
        }

        private void UpdateTempSensor(object sender, EventArgs e)
        {
            // Same sequence for the KNX temperature-sensor setting, which changes whether the
            // extra air-temperature signal exists.
            mInternal.TempSensorConfig = ((TempSensor)sender);
            var beforeKnxObjs = mInternal.KnxObjects.ToList();
            var beforePaObjs = mExternal.PaObjects.ToList();
            InitializeUnitsConfig();
            RestoreUserConfig(beforeKnxObjs, beforePaObjs);
        }
        #endregion


        /// <summary>
        /// Regenerates every signal from the current configuration. Passing null to RecreateSignals
        /// is the path all four configuration handlers use.
        /// </summary>
        private void InitializeUnitsConfig()
        {
            //Create internal signals based on configuration
            RecreateSignals(null);
        }

        /// <summary>
        /// Creates one outdoor-unit signal block per distinct outdoor unit on the given line.
        /// Disabled indoor units are ignored, so a line with no enabled unit creates nothing.
        /// </summary>
        private void InitializeOUSignals(int lineIdx)
        {
            // Distinct collapses repeated outdoor-unit values by the type's default equality.
            // Several indoor units sharing one outdoor unit therefore yield a single block.
            var distOUs = mExternal.LinesList[lineIdx].UnitsList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();

            for (int ouIndex = 0; ouIndex < distOUs.Count; ouIndex++)
            {
                // Outdoor blocks are placed by their position in the distinct list, with -1 as the
                // indoor index. This mirrors the iuIndex -1 and ouIndex set combination that
                // GetDPTString treats as outdoor.
                int idToInsert = mExternal.GetIdToInsert(-1, ouIndex, lineIdx);

                CreateOUSignals(lineIdx, distOUs[ouIndex], idToInsert);
            }
        }

        /// <summary>
        /// Collects visible column indexes from both sides into one list for the combined grid.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleCols = new List<int>();
            int offset = 0;
            mInternal.GetVisibleColumns(visibleCols, offset);
            // External columns start right after the internal ones. With 10 internal columns, the
            // first external column is reported as 10.
            offset = offset + mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleCols, offset);

            return visibleCols;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            var specificColumns = new List<DataGridViewColumn>();
            // ConversionsEnabled returns false in this class, so the list comes back empty and no
            // conversion headers are added.
            if (ConversionsEnabled())
            {
                specificColumns.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return specificColumns;
        }

        #region Form Interaction

        /// <summary>
        /// Copies the stored internal KNX configuration into the HVAC settings form controls.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {
            var frmInternal = (frmInternalKNX_HVAC)_form;
            // The flag is raised while the controls are filled and lowered at the end. Every
            // assignment between the two lines happens with it set.
            frmInternal.autocheckNode = true;
            frmInternal.tb_physicalAddress.Text = JalvirixKnx.ConvertKNXPhysicalAddressToString(mInternal.PhysicalAddress);
            frmInternal.cb_useExtAddresses.Checked = mInternal.UseExtendedAddresses;

            // The setback option and its label are hidden. The setback checkbox still receives the
            // stored value below.
            frmInternal.cb_opModeSetback.Visible = false;
            frmInternal.label20.Visible = false;

            // The extra DPT description is appended before SelectedIndex is set from the enum
            // value. The combo items must line up with BaseDptHvac's numeric order for the right
            // entry to be selected.
            frmInternal.cb_opModeBaseDPT.Items.Add(JalvirixPA.GetDPTDescription(BaseDptHvac.DPT_5X_LEG_ME));
            frmInternal.cb_opModeBaseDPT.SelectedIndex = (int)mInternal.OperatingModeConfig.OpmodeDpt;
            frmInternal.cb_opModeDPT1001.Checked = mInternal.OperatingModeConfig.Dpt1100Enabled;
            frmInternal.cb_opModeDPT5001.Checked = mInternal.OperatingModeConfig.Dpt5001Enabled;
            frmInternal.cb_opModeSetback.Checked = mInternal.OperatingModeConfig.EnableSetback;
            frmInternal.cb_opModeBitControl.Checked = mInternal.OperatingModeConfig.BitControlEnabled;
            frmInternal.cb_opModeBitStatus.Checked = mInternal.OperatingModeConfig.BitStatusEnabled;

            frmInternal.cb_tempSensorEnabled.Checked = mInternal.TempSensorConfig.Enabled;

            // The fan-speed and vane-position combos are selected by casting the stored enum to
            // int, so their item order must match those enums as well.
            frmInternal.cb_fanSpeedDPT.SelectedIndex = (int)mInternal.FanSpeedConfig.DptValue;
            frmInternal.cb_fanSpeedAutoEnabled.Checked = mInternal.FanSpeedConfig.AutoEnabled;
            frmInternal.cb_fanSpeedBitControl.Checked = mInternal.FanSpeedConfig.BitControlEnabled;
            frmInternal.cb_fanSpeedBitStatus.Checked = mInternal.FanSpeedConfig.BitStatusEnabled;

            frmInternal.cb_vanePositionDPT.SelectedIndex = (int)mInternal.VanePositionConfig.DptValue;
            frmInternal.cb_vanePosAutoEnabled.Checked = mInternal.VanePositionConfig.AutoEnabled;
            frmInternal.cb_vanePositionBitControl.Checked = mInternal.VanePositionConfig.BitControlEnabled;
            frmInternal.cb_vanePositionBitStatus.Checked = mInternal.VanePositionConfig.BitStatusEnabled;

            frmInternal.autocheckNode = false;
        }

        /// <summary>
        /// Delegates filling the PA form to the external protocol, passing the current
        /// communication object.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            var frmExternal = (frmExternalPA)_form;
            mExternal.LoadFormOptions(frmExternal, _mComm);
        }

        /// <summary>
        /// Returns the next flag value for a clicked button cell. Only internal columns hold flag
        /// buttons.
        /// </summary>
        public override string GetButtonValue(object value, int columnIndex)
        {
            // Two spaces is the result for any column at or beyond the internal column count.
            string tmpValue = "  ";
            string exist = (string)value;
            if (columnIndex < mInternal.ColumnsCount)
            {
                tmpValue = mInternal.GetNextFlagValue(exist, columnIndex);
            }
            // No button to update in external

            return tmpValue;
        }

        #endregion
    
        #region Project Interaction

        /// <summary>
        /// The communication object is stored before the form uses it. The form then gets the line
        /// and unit limits from the external settings for its license display.
        /// </summary>
        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            var frmExternalPa = (frmExternalPA)frmExternal;

            _mComm = commObject;
            frmExternalPa.InitializeComms(_mComm);
            frmExternalPa.InitializeLicense(mExternal.MaxLines, mExternal.MaxUnits);
        }

        /// <summary>
        /// Write permission for a row comes from the KNX side's own object list.
        /// </summary>
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// Write permission for a row comes from the PA side's own object list.
        /// </summary>
        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        #endregion
    
        #region Events

        /// <summary>
        /// Adapts the shared signals tab to this project: BACnet-only controls are hidden and KNX
        /// auto-enumeration is wired to AutoEnumKNX. The same control instance is returned.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            //Hide BACnet signals specific functions
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;

            //Add KNX signals specific functions
            stuControl.AutoEnumKNX += AutoEnumKNX;

            return stuControl;
        }

        /// <summary>
        /// Handles KNX group-address auto-enumeration for the selected grid cells. The sender
        /// carries the start address, increment and level, and the first event argument carries the
        /// selection.
        /// </summary>
        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            var kaes = (KnxAutoEnumStruct)sender;
            // The selection arrives as the first element of e.Args and is cast directly, so
            // callers must put a DataGridViewSelectedCellCollection there.
            var selCells = (DataGridViewSelectedCellCollection)e.Args[0];

            //Adjust limits and check values in the internal project
            if (!mInternal.AutoEnumGroupAddresses(kaes.StartAddress, kaes.Increment, kaes.Level, selCells, mInternal.ColumnsCount))
                return;
            // The internal protocol checks limits and assigns the addresses first. When it reports
            // failure, nothing is stored and the project is not marked as needing a save.
            foreach (DataGridViewCell selCell in selCells)
            {
                // Cell 0 of each row holds a 1-based object number, so subtracting one gives the
                // object index. Several selected cells in one row store the same index again.
                StoreUserAddress(Convert.ToInt32((selCell.OwningRow.Cells[0].Value))-1);
            }
            // Reached only after a successful enumeration, so the save flag reflects an actual
            // change.
            UpdateNeedSave(sender, e);
        }

        #endregion

        #region Signal Configuration

        /// <summary>
        /// Decides whether a column accepts an edit across several selected rows. Internal columns
        /// are checked first, then columns within the external range.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allowMulti = true;

            if (columnIndex < mInternal.ColumnsCount)
            {
                allowMulti = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                allowMulti = mExternal.CheckColumnMultiselect(columnIndex);
            }

            // Any column past both ranges allows multi-change by default.
            return allowMulti;
        }

        /// <summary>
        /// Every object counts as enabled for this project, whatever its id.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            return true;
        }

        /// <summary>
        /// Only the internal protocol's check is consulted; a false from it rejects the value, and
        /// anything it accepts passes.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            //Check internal
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
                return false;

            return true;
        }

        /// <summary>
        /// Rows are fixed by the configuration and are not added or removed by the user.
        /// </summary>
        public override bool IsFixedRows()
        {
            return true;
        }

        /// <summary>
        /// Flags are editable rather than fixed.
        /// </summary>
        public override bool IsFixedFlags()
        {
            return false;
        }

        public override bool ImportAvailable()
        {
            return true;
        }

        /// <summary>
        /// Conversions are off for this project, which also disables GetSpecificColumnHeaders'
        /// conversion columns.
        /// </summary>
        public override bool ConversionsEnabled()
        {
            return false;
        }

        #endregion

        #region Device interaction

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        /// <summary>
        /// Builds the PA tooltip from the stored signal index, outdoor and unit ids, the project's
        /// temperature mode and the RT_AIR platform.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            var objCfg = mExternal.PaObjects[objIndex];
            return JalvirixPA.GetSignalAllowedValues(objCfg.SignalIndex, objCfg.OuID, objCfg.UnitID, mExternal.TemperatureMode, PlatformGw.RT_AIR);
        }

        /// <summary>
        /// The internal tooltip is also read from the PA object at the same index, relying on both
        /// sides' lists being aligned row for row. A new PAObject is built from that entry before
        /// the lookup.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // GetAllowedValues receives unit id, outdoor id and signal-specific index, the same
            // three values GetDPTString uses to pick its table.
            var objCfg = new PAObject(mExternal.PaObjects[objIndex]);
            return GetAllowedValues(objCfg.UnitID, objCfg.OuID, objCfg.SignalSpecIndex);
        }
        #endregion

        /// <summary>
        /// Reports whether a border separates the row at objIndex from the row at lastIndex. A
        /// border is drawn where the indoor or outdoor unit changes.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // An index equal to the list count, one past the last row, gets no border and
                // avoids indexing beyond the list.
                if (objIndex == mExternal.PaObjects.Count)
                    return false;

                // Example: if row 4 belongs to unit 1 and row 5 to unit 2, the ids differ and a
                // border is drawn between them.
                if ((mExternal.PaObjects[objIndex].UnitID != mExternal.PaObjects[lastIndex].UnitID)
                 || (mExternal.PaObjects[objIndex].OuID != mExternal.PaObjects[lastIndex].OuID))
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any failure, such as an index out of range, is logged and treated as no border.
                SessionLog.WriteError(ex);
                return false;
            }
        }

        //Check values after cell update
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            // Row checks after an edit are delegated to the internal protocol, which may adjust
            // the row and report validity through isCorrect.
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            // Same delegation for the external side.
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        //Check values before updating cell
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            // errorMessage is cleared first so a column outside both ranges still returns an empty
            // message.
            errorMessage = "";
            RowValidation rowValidationToReturn;

            //Internal
            if (colIndex < mInternal.ColumnsCount)
            {
                // Internal columns are passed with their grid index unchanged.
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rowValidationToReturn);
            }
            //External
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                // External columns are shifted to the external protocol's own numbering. With 10
                // internal columns, grid column 12 becomes external column 2.
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rowValidationToReturn);
            }

            // Columns beyond both ranges are accepted without checks.
            return true;
        }

        /// <summary>
        /// Controls row visibility from the hide-disabled option. The same id indexes both the PA
        /// and KNX object lists.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                // A row stays visible only when its PA device is enabled and its KNX object is
                // enabled; either one being disabled hides it.
                row.Visible = mExternal.IsEnabledDevice(mExternal.PaObjects[objCfgId]) && mInternal.KnxObjects[objCfgId].Enabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        #region Excel

        /// <summary>
        /// Adds two project-specific values per exported signal: the signal-specific index, then
        /// the internal index.
        /// </summary>
        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            // This order must match the two headers from AddSpecificExcelColumnValues, or the
            // exported values land under the wrong column.
            values = new List<string>
            {
                mExternal.PaObjects[signalIndex].SignalSpecIndex.ToString(),
                mExternal.PaObjects[signalIndex].SignalIndex.ToString()
            };
            return true;
        }

        /// <summary>
        /// Header names for the two extra Excel columns, in the same order as the values added per
        /// signal.
        /// </summary>
        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            values = new List<string>
            {
                "Sig Specific Index",
                "Sig Internal Index"
            };
            return true;
        }

        /// <summary>
        /// Consumption reset is offered only when the consumption function is enabled and
        /// restarting consumption is allowed.
        /// </summary>
        internal override bool GetEnabledResetConsumptions()
        {
            return (mExternal.ConsumptionFunction.Enabled && mExternal.ConsumptionFunction.EnableRestartConsumption);
        }

        #endregion

        #region Project attributes
        /// <summary>
        /// The project reports a gateway image, model selector, gateway information, supported
        /// licenses and order codes.
        /// </summary>
        public override bool HasGatewayImage
        {
            get { return true; }
        }

        public override bool HasModelSelector
        {
            get { return true; }
        }

        public override bool HasGatewayInformation
        {
            get { return true; }
        }

        public override bool HasSupportedLicenses
        {
            get { return true; }
        }

        public override bool HasSupportedOrderCodes
        {
            get { return true; }
        }

        public override string GetImagePath
        {
            get
            {
                // No image path is given, even though HasGatewayImage reports true.
                return null;
            }
        }

        public override string[] GetInformationGateway
        {
            get
            {
                // Single information line shown for the gateway.
                return new string[] { "*Some extra features are only available for S700 products"};
            }
        }

        /// <summary>
        /// Licenses come from the external protocol for the RT_AIR platform, for single and dual
        /// templates alike.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        /// <summary>
        /// Fixed list of eight order codes, returned the same way for both template kinds.
        /// </summary>
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[]{"IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000", "IN770PANXXSO000", "IN770PAN00SO000", "IN770PAN00MO000", "IN771AIR00LO000", "IN771PAN00LO000"};
        }

        /// <summary>
        /// Turns a numeric license code into its size name. Anything else is returned unchanged.
        /// </summary>
        internal static string GetLicenseString(string appLicense)
        {
            // int.TryParse allows surrounding whitespace, so " 2 " gives "Medium". Codes outside 1
            // to 4, such as "7", fall through the switch.
            if (int.TryParse(appLicense, out var selLicense))
            {
                switch (selLicense)
                {
                    case 1:
                        return "Small";
                    case 2:
                        return "Medium";
                    case 3:
                        return "Large";
                    case 4:
                        return "XXS";
                }
            }
            // Non-numeric input like "abc" and unmapped numbers are returned exactly as passed.
            return appLicense;
        }

        #endregion

        /// <summary>
        /// Pairs a group address string with the indoor unit, outdoor unit, line and signal indexes
        /// it is tied to.
        /// </summary>
        private struct GroupAddressPA
        {
            public string groupAddress;
            public int IU;
            public int OU;
            public int lineIdx;
            public int signalIdx;
        }
    }
}
