using System;
using System.Collections.Generic;
using System.Linq;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Enums;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.SM;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Protocols.KNX;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxSm_RT : IntesisProject
    {
        /// <summary>
        /// Method to initialize the conversions and remapping tables
        /// </summary>
        public void InitializeConversions()
        {
            //Operations and remappings
            mOperations.Clear();
            mFilters.Clear();

            //Operations
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            // Indices 1 and 3–9 pass 4 as the second argument where most entries pass 0, and 10
            // and SIG_KNX_SM_IU_C_MODE_HEAT pass 1, so keep that argument with its row when
            // reordering entries.
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 3, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 4, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 5, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 6, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.LUT_REMAP, 7, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(8, ConversionType.LUT_REMAP, 8, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(9, ConversionType.LUT_REMAP, 9, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(10, ConversionType.LUT_REMAP, 10, 1, 0, 0));
            // From here the conversion index is a SIG_KNX_SM_IU_* constant rather than a literal,
            // so each row's index and the index of its remapping must still match.
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_SM_IU_C_MODEON_COOL, ConversionType.LUT_REMAP, 11, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_SM_IU_C_MODE_AUTO, ConversionType.LUT_REMAP, 12, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_SM_IU_S_MODE_AUTO, ConversionType.LUT_REMAP, 13, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_SM_IU_C_MODE_HEAT, ConversionType.LUT_REMAP, 14, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_SM_IU_S_MODE_HEAT, ConversionType.LUT_REMAP, 15, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_SM_IU_C_MODE_COOL, ConversionType.LUT_REMAP, 16, 0, 0, 0));
            // The last two entries are ARITH rather than LUT_REMAP, with 3 and -3 as the third
            // argument, so they have no remapping table of their own.
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_SM_IU_S_MODE_COOL, ConversionType.ARITH, 3, 1, 0, 0)); 
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_KNX_SM_IU_C_MODE_FAN, ConversionType.ARITH, -3, 1, 0, 0)); 
            
            //Remappings
            mRemappings.Clear();
            // The second argument is the number of receive/send pairs and must equal the length of
            // both arrays, for example 5 for this table of five pairs.
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0, 0,
                new float[] { 0, 1, 3, 9, 14 }, //Values to receive
                new float[] { 0, 1, 4, 3, 2 })); //Values to send
            // The pairs swap 0 and 1, so a received 1 is sent as 0 and a received 0 is sent as 1.
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 2, 0, 0,
                new float[] { 1, 0 }, //Values to receive
                new float[] { 0, 1 })); //Values to send
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 2, 0, 0,
                new float[] { 0, 1 }, //Values to receive
                new float[] { 4, 1 })); //Values to send
            // Tables 3 to 9 hold a single pair that sends a different value when 1 is received,
            // and the sent values run 0, 1, 4, 3, 2, 5, 6.
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 1, 0, 0,
                new float[] { 1 }, //Values to receive
                new float[] { 0 })); //Values to send
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 1, 0, 0,
                new float[] { 1 }, //Values to receive
                new float[] { 1 })); //Values to send
            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 1, 0, 0,
                new float[] { 1 }, //Values to receive
                new float[] { 4 })); //Values to send
            mRemappings.Add(JalvirixConversion.CreateRemapping(6, 1, 0, 0,
                new float[] { 1 }, //Values to receive
                new float[] { 3 })); //Values to send
            mRemappings.Add(JalvirixConversion.CreateRemapping(7, 1, 0, 0,
                new float[] { 1 }, //Values to receive
                new float[] { 2 })); //Values to send
            mRemappings.Add(JalvirixConversion.CreateRemapping(8, 1, 0, 0,
                new float[] { 1 }, //Values to receive
                new float[] { 5 })); //Values to send
            mRemappings.Add(JalvirixConversion.CreateRemapping(9, 1, 0, 0,
                new float[] { 1 }, //Values to receive
                new float[] { 6 })); //Values to send
            // The receive values rise, 48, 82 and 100, and are read as upper limits, so a received
            // 60 falls in the second band and is sent as 2.
            mRemappings.Add(JalvirixConversion.CreateRemapping(10, 3, 0, 0,
                new float[] { 48, 82, 100 }, //Values to receive (50%*3-1 to 80%*3-2)
                new float[] { 1, 2, 3 })); //Values to send (1-2-3)
            // This table cuts 0..100 into thirds at 33 and 67, so a received 50 is sent as 2.
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_SM_IU_C_MODEON_COOL, 3, 0, 0,
                new float[] { 33, 67, 100 }, //Values to receive (1/3*3-1 to 2/3*3-2)
                new float[] { 1, 2, 3 })); //Values to send (1-2-3)
            // This table subtracts one from each value, so received values 1 to 4 are sent as 0 to
            // 3.
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_SM_IU_C_MODE_AUTO, 4, 0, 0,
                new float[] { 1, 2, 3, 4 },                 //Values to receive
                new float[] { 0, 1, 2, 3 }));                 //Values to send
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_SM_IU_S_MODE_AUTO, 3, 0, 0,
                new float[] { 1, 2, 3 },                 //Values to receive
                new float[] { 0, 1, 2 }));                 //Values to send
            // These bands match table 10 except for the first limit, 49 rather than 48, and they
            // send 0 to 2 instead of 1 to 3.
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_SM_IU_C_MODE_HEAT, 3, 0, 0,
                new float[] { 49, 82, 100 }, //Values to receive (50%*3-1 to 80%*3-2)
                new float[] { 0, 1, 2 })); //Values to send (0, 1, 2)
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_SM_IU_S_MODE_HEAT, 3, 0, 0,
                new float[] { 33, 67, 100 }, //Values to receive (1/3*3-1 to 2/3*3-2)
                new float[] { 0, 1, 2 })); //Values to send (0, 1, 2)
            // The pairs swap 0 and 4 and leave 1, 2, 3, 5 and 6 as they are, and this table must
            // keep all seven values.
            mRemappings.Add(JalvirixConversion.CreateRemapping(SIG_KNX_SM_IU_C_MODE_COOL, 7, 0, 0,
                new float[] { 0, 1, 2, 3, 4, 5, 6 }, //Values to receive
                new float[] { 4, 1, 2, 3, 0, 5, 6 })); //Values to send
        }
                
        /// <summary>
        /// Method to get DPT string
        /// </summary>
        /// <param name="iuIndex">IU index to set in the description</param>
        /// <param name="ouIndex">OU index to set in the description</param>
        /// <param name="signalSpecIndex">Signal Spec index</param>
        private string GetDPTString(int iuIndex, int ouIndex, int signalSpecIndex)
        {
            // The temperature label depends on the current TemperatureMode, so a change of unit
            // must rebuild the signals to update the labels.
            string strTemp;

            if (mExternal.TemperatureMode == SMTemperatureMode.CELSIUS) strTemp = "9.001: temperature (ºC)";
            else strTemp = "9.027: temperature (ºF)";

            // A unit index of -1 marks a signal that belongs to no unit. The single & here
            // evaluates both comparisons, which gives the same result as && for plain bools.
            if (iuIndex == -1 & ouIndex == -1)   //General
            {
                // Entries 3 to 5 are 8-bit unsigned values, and indices 10 and above fall to the
                // default, so general signals past index 9 are labelled switch.
                switch (signalSpecIndex)
                {
                    case 0:  return "1.005: alarm";
                    case 1:  return "1.001: switch";
                    case 2:  return "20.105: HVAC ContrMode";
                    case 3:  return "5.x: (8-bit, Unsigned Value)";
                    case 4:  return "5.x: (8-bit, Unsigned Value)";
                    case 5:  return "5.x: (8-bit, Unsigned Value)";
                    case 6:  return "1.001: switch";
                    case 7:  return "1.001: switch";
                    case 8:  return strTemp;
                    case 9:  return "1.001: switch";
                    // The default sits before case 10 in the listing, but a switch matches by
                    // value and not by position, so 10 still returns its own case.
                    default: return "1.001: switch";
                    case 10: return "1.001: switch";
                }
            }
            else if (ouIndex != -1)    //OU
            {
                // Every outdoor-unit signal is an alarm, whatever signalSpecIndex is passed.
                return "1.005: alarm";
            }
            else //IU/AHU/ERV/EHS/HE/HT/Chiller
            {
                // The order of signalSpecIndex values must follow the order in which unit signals
                // are created, because a signal added or moved in one place shifts the label of
                // every signal after it.
                switch (signalSpecIndex)
                {
                    case 0:  return "1.001: switch";
                    case 1:  return "1.001: switch";
                    case 2:  return "20.105: HVAC ContrMode";
                    case 3:  return "20.105: HVAC ContrMode";
                    case 4:  return "5.x: (8-bit, Unsigned Value)";
                    case 5:  return "5.x: (8-bit, Unsigned Value)";
                    case 6:  return "5.x: (8-bit, Unsigned Value)";
                    case 7:  return "5.x: (8-bit, Unsigned Value)";
                    case 8:  return "1.100: cooling/heating";
                    case 9:  return "1.100: cooling/heating";
                    case 10: return "5.001: percentage (0..100%)";
                    case 11: return "5.001: percentage (0..100%)";
                    case 12: return "1.001: switch";
                    case 13: return "1.001: switch";
                    case 14: return "1.001: switch";
                    case 15: return "1.001: switch";
                    case 16: return "1.001: switch";
                    case 17: return "1.001: switch";
                    case 18: return "1.001: switch";
                    case 19: return "1.001: switch";
                    case 20: return "1.001: switch";
                    case 21: return "1.001: switch";
                    case 22: return "1.001: switch";
                    case 23: return "1.001: switch";
                    case 24: return "1.001: switch";
                    case 25: return "1.001: switch";
                    case 26: return "5.010: counter pulses (0..255)";
                    case 27: return "5.010: counter pulses (0..255)";
                    case 28: return "5.001: percentage (0..100%)";
                    case 29: return "5.001: percentage (0..100%)";
                    case 30: return "1.001: switch";
                    case 31: return "1.001: switch";
                    case 32: return "1.001: switch";
                    case 33: return "1.001: switch";
                    case 34: return "1.001: switch";
                    case 35: return "1.001: switch";
                    case 36: return "1.001: switch";
                    case 37: return "1.001: switch";
                    case 38: return "1.001: switch";
                    case 39: return "1.001: switch";
                    // Entries 40 to 52 and 77 to 94 use strTemp, so they switch between Celsius
                    // and Fahrenheit with TemperatureMode.
                    case 40: return strTemp;
                    case 41: return strTemp;
                    case 42: return strTemp;
                    case 43: return strTemp;
                    case 44: return strTemp;
                    case 45: return strTemp;
                    case 46: return strTemp;
                    case 47: return strTemp;
                    case 48: return strTemp;
                    case 49: return strTemp;
                    case 50: return strTemp;
                    case 51: return strTemp;
                    case 52: return strTemp;
                    case 53: return "8.x: (2-byte, Signed Value)";
                    case 54: return "8.x: (2-byte, Signed Value)";
                    case 55: return "8.x: (2-byte, Signed Value)";
                    case 56: return "1.005: alarm";
                    case 57: return "1.015: reset";
                    case 58: return "5.x: (8-bit, Unsigned Value)";
                    case 59: return "1.002: boolean";
                    case 60: return "1.002: boolean";
                    case 61: return "1.001: switch";
                    case 62: return "5.x: (8-bit, Unsigned Value)";
                    case 63: return "1.001: switch";
                    case 64: return "1.001: switch";
                    case 65: return "5.x: (8-bit, Unsigned Value)";
                    case 66: return "5.x: (8-bit, Unsigned Value)";
                    case 67: return "5.x: (8-bit, Unsigned Value)";
                    case 68: return "5.x: (8-bit, Unsigned Value)";
                    case 69: return "1.001: switch";
                    case 70: return "1.001: switch";
                    case 71: return "1.001: switch";
                    case 72: return "1.001: switch";
                    case 73: return "1.001: switch";
                    case 74: return "1.001: switch";
                    case 75: return "1.001: switch";
                    case 76: return "1.001: switch";
                    case 77: return strTemp;
                    case 78: return strTemp;
                    case 79: return strTemp;
                    case 80: return strTemp;
                    case 81: return strTemp;
                    case 82: return strTemp;
                    case 83: return strTemp;
                    case 84: return strTemp;
                    case 85: return strTemp;
                    case 86: return strTemp;
                    case 87: return strTemp;
                    case 88: return strTemp;
                    case 89: return strTemp;
                    case 90: return strTemp;
                    case 91: return strTemp;
                    case 92: return strTemp;
                    case 93: return strTemp;
                    case 94: return strTemp;
                    case 95: return "1.001: switch";
                    case 96: return "1.001: switch";
                    case 97: return "5.x: (8-bit, Unsigned Value)";
                    case 98: return "5.x: (8-bit, Unsigned Value)";
                    case 99: return "1.001: switch";
                    case 100: return "1.001: switch";
                    case 101: return "1.001: switch";
                    case 102: return "1.001: switch";
                    case 103: return "1.001: switch";
                    case 104: return "1.001: switch";
                    case 105: return "1.001: switch";
                    case 106: return "1.001: switch";
                    case 107: return "5.x: (8-bit, Unsigned Value)";
                    case 108: return "5.x: (8-bit, Unsigned Value)";
                    case 109: return "5.001: percentage (0..100%)";
                    case 110: return "5.001: percentage (0..100%)";
                    case 111: return "1.001: switch";
                    case 112: return "1.001: switch";
                    case 113: return "1.001: switch";
                    case 114: return "1.001: switch";
                    case 115: return "1.001: switch";
                    case 116: return "1.001: switch";
                    case 117: return "1.001: switch";
                    case 118: return "1.001: switch";
                    case 119: return "1.001: switch";
                    case 120: return "1.001: switch";
                    case 121: return "5.x: (8-bit, Unsigned Value)";
                    case 122: return "5.x: (8-bit, Unsigned Value)";
                    // Entries 123 to 131 are energy signals, and their label follows the meter
                    // unit, with Wh for any unit other than KWH.
                    case 123:
                    case 124:
                    case 125:
                    case 126:
                    case 127:
                    case 128:
                    case 129:
                    case 130:
                    case 131: if (mExternal.ConsumptionFunc.Units == MeterUnits.KWH) return "13.013: active energy (kWh)";
                              else return "13.010: active energy (Wh)";
                    // An index with no entry here gets an empty label and no exception.
                    default:  return "";
                }
            }
        }

        #region Old code

        /// <summary>
        /// Method to get the number of signals to add depending on the unit type and the settings
        /// </summary>
        /// <param name="unit">Unit</param>
        /// <param name="opMode">OpMode settings</param>
        /// <param name="fanSpeed">FanSpeed settings</param>
        /// <param name="knxTempSensor">IU Temperature sensor settings</param>
        private int GetSignalsToAdd(SMUnit unit, OperatingMode opMode, FanSpeed fanSpeed, TempSensor knxTempSensor)
        {
            // The result must match the number of signals that CreateUnitSignals produces for the
            // same unit and settings, so any change here must be made there too.
            int rtn = 0;

            //Control and Status ON/OFF
            if (unit.Type != SmUnitType.ERV) //ERV disabled
            {
                // An ERV gets none of the signals in this block, including the mode, setpoint and
                // chiller signals.
                rtn = rtn + 2;

                //Mode, Cool Setpont, Cool Limit
                if (unit.Type != SmUnitType.HT) //HT disabled
                {
                    rtn = rtn + 2;

                    //Heat Setpoint, Heat Limit
                    if ((opMode.Dpt1100Enabled))
                    {
                        rtn = rtn + 2;
                    }
                }

                //Setpoint, Max, Min (8 bit DPTs)
                if ((opMode.Dpt5001Enabled) && (unit.Type != SmUnitType.HT))
                {
                    rtn = rtn + 2;
                }

                //Cool Setpoint Display, Heat Setpoint Display
                if ((opMode.BitControlEnabled) && (opMode.BitStatusEnabled))
                {
                    // Besides IU this branch also covers EHS, AHU and ERV_PLUS. An ERV_PLUS passes
                    // the outer check because only plain ERV is left out there.
                    if ((unit.Type == SmUnitType.IU) || (unit.Type == SmUnitType.EHS) || (unit.Type == SmUnitType.AHU)  || (unit.Type == SmUnitType.ERV_PLUS)) //IU only
                    {
                        rtn = rtn + 2;
                    }
                    if (unit.Type != SmUnitType.HT) //HT disabled
                    {
                        rtn = rtn + 4;
                    }
                    if ((unit.Type == SmUnitType.IU) || (unit.Type == SmUnitType.AHU)) //IU only
                    {
                        rtn = rtn + 4;
                    }
                }
                else if (opMode.BitControlEnabled)
                {
                    if ((unit.Type == SmUnitType.IU) || (unit.Type == SmUnitType.EHS) || (unit.Type == SmUnitType.AHU)  || (unit.Type == SmUnitType.ERV_PLUS)) //IU only
                    {
                        rtn = rtn + 1;
                    }
                    if (unit.Type != SmUnitType.HT) //HT disabled
                    {
                        rtn = rtn + 2;
                    }
                    if ((unit.Type == SmUnitType.IU) || (unit.Type == SmUnitType.AHU)) //IU only
                    {
                        rtn = rtn + 2;
                    }
                }
                else if (opMode.BitStatusEnabled)
                {
                    if ((unit.Type == SmUnitType.IU) || (unit.Type == SmUnitType.EHS) || (unit.Type == SmUnitType.AHU)  || (unit.Type == SmUnitType.ERV_PLUS)) //IU only
                    {
                        rtn = rtn + 1;
                    }
                    if (unit.Type != SmUnitType.HT) //HT disabled
                    {
                        rtn = rtn + 2;
                    }
                    if ((unit.Type == SmUnitType.IU) || (unit.Type == SmUnitType.AHU)) //IU only
                    {
                        rtn = rtn + 2;
                    }
                }

                //Chiller: Cooling Mode, Cool Setpont, Cool Limit, Heat Limit
                if (unit.Type == SmUnitType.CHILLER) //only Chiller
                {
                    rtn = rtn + 4;
                }
            }

            //Fan Speed Control y Status IU ONLY
            if (unit.Type == SmUnitType.IU)
            {
                // This adds 4 for every IU, and the fan block below adds its own count on top, so
                // both belong in the total.
                rtn = rtn + 4;
            }

            //Fan Speed Control and Stataus
            if (unit.Type == SmUnitType.IU) //IU only
            {
                // DPT_VALUE1 and DPT_VALUE2 each add 2, and only one of them can match a single
                // DptValue.
                if (fanSpeed.DptValue == DptFanSpeed.DPT_VALUE1) //5.001
                {
                    rtn = rtn + 2;
                }
                if (fanSpeed.DptValue == DptFanSpeed.DPT_SCALING) //5.005
                {
                    rtn = rtn + 2;
                }

                if ((fanSpeed.BitControlEnabled) && (fanSpeed.BitStatusEnabled))    //both
                {
                    rtn = rtn + 6;
                }
                else if (fanSpeed.BitControlEnabled)
                {
                    rtn = rtn + 3;
                }
                else if (fanSpeed.BitStatusEnabled)
                {
                    rtn = rtn + 3;
                }

                if (fanSpeed.AutoEnabled)
                {
                    rtn = rtn + 2;
                }
            }

            //Vanes ON/OFF IU only
            if (unit.Type == SmUnitType.IU)
            {
                rtn = rtn + 2;
            }

            //Vanes pos and swing bits IU only
            if (unit.Type == SmUnitType.IU)
            {
                rtn = rtn + 2;
            }

            //Temperature Sensor IU/AHU/EHS
            if (((unit.Type == SmUnitType.IU) || (unit.Type == SmUnitType.AHU)) || (((unit.Type == SmUnitType.EHS) && (unit.TempSensor == SmTempSensor.ENABLED))))
            {
                rtn = rtn + 3;

                // The KNX temperature sensor setting adds one more signal, and only for units that
                // already passed the check above.
                if (knxTempSensor.Enabled)
                {
                    rtn = rtn + 1;
                }
            }

            //Filter Alarm IU only
            if (unit.Type == SmUnitType.IU)
            {
                rtn = rtn + 2;
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                rtn = rtn + 2;
            }

            //Filter Alarm Reset IU only
            if (unit.Type == SmUnitType.IU)
            {
                rtn = rtn + 2;
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                rtn = rtn + 2;
            }

            //Humidity, IU&AHU only
            if ((unit.Type == SmUnitType.IU) || (unit.Type == SmUnitType.AHU))
            {
                rtn++;
            }

            //Error code
            rtn++;

            //OA Temp, Chiller only
            if (unit.Type == SmUnitType.CHILLER)
            {
                rtn++;
                rtn++;
            }

            //Heat Pump Mode Control & Status IU/AHU/ERVs only
            if ((unit.Type == SmUnitType.IU) || (unit.Type == SmUnitType.AHU) || (unit.Type == SmUnitType.ERV) || (unit.Type == SmUnitType.ERV_PLUS))
            {
                rtn++;
            }

            //Tempering Mode & Status Control IU/ERVs only
            if ((unit.Type == SmUnitType.IU) || (unit.Type == SmUnitType.ERV) || (unit.Type == SmUnitType.ERV_PLUS))
            {
                rtn++;
            }

            //Free Cooling & Energy Recovery Icons, Ventilation Active Status, Filter Change Alarm
            rtn++;
            rtn++;
            rtn++;
            if (unit.Type == SmUnitType.IU)
            {
                rtn++;
            }

            //Heat Source Order & Dynamic Demand Control
            rtn++;

            //Energy Recover Modes Control & Status EHS/HE/HT only
            if ((unit.Type == SmUnitType.HE) || (unit.Type == SmUnitType.HT) || (unit.Type == SmUnitType.EHS))
            {
                rtn++;
                rtn++;
            }

            //Electric Heater Mode only EHS and HE/HT
            if ((unit.Type == SmUnitType.HE) || (unit.Type == SmUnitType.HT))
            {
                rtn++;
                rtn++;
            }

            //IU Energy Recover Mode Control and Status EHS only
            if (unit.Type == SmUnitType.EHS)
            {
                rtn++;
                rtn++;
            }

            //Heat Source Control & Staus EHS/HE/HT only
            if ((unit.Type == SmUnitType.HE) || (unit.Type == SmUnitType.HT) || (unit.Type == SmUnitType.EHS))
            {
                rtn++;
                rtn++;
                rtn++;
                rtn++;
                rtn++;
                rtn++;
            }

            //EHS Cold Aid cntrol and status
            if (unit.Type == SmUnitType.EHS)
            {
                rtn++;
                rtn++;
            }

            //Booling/Heat/CHilled indicators
            if (unit.Type == SmUnitType.HE)
            {
                rtn++;
                rtn++;
            }
            else if (unit.Type == SmUnitType.HT)
            {
                rtn++;
                rtn++;
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                rtn++;
                rtn++;
            }

            //Input signals
            if ((unit.Type == SmUnitType.HE) || (unit.Type == SmUnitType.HT) || (unit.Type == SmUnitType.EHS))
            {
                rtn++;
                rtn++;
                rtn++;
            }

            // Here HE, HT and EHS add 2 each and CHILLER adds 3, and these counts come on top of
            // the 3 input signals added just above.
            if (unit.Type == SmUnitType.HE)
            {
                rtn++;
                rtn++;
            }
            else if (unit.Type == SmUnitType.HT)
            {
                rtn++;
                rtn++;
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                rtn++;
                rtn++;
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                rtn++;
                rtn++;
                rtn++;
            }


            //Cool energy strorage signal
            if ((unit.Type == SmUnitType.ERV) || (unit.Type == SmUnitType.ERV_PLUS))
            {
                // ERV and ERV_PLUS add the numeric value of SIG_KNX_SM_IU_C_MODE_COOLSTORAGE as a
                // count of signals, so a change to that constant also changes this total.
                rtn = rtn + SIG_KNX_SM_IU_C_MODE_COOLSTORAGE;
            }

            //Power
            if ((mExternal.ConsumptionFunc.Enabled) && (unit.Type != SmUnitType.CHILLER))
            {
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    rtn = rtn + 3;
                }
                else
                {
                    rtn = rtn + 6;
                }
            }

            return rtn;
        }

        /// <summary>
        /// Method to Calculte an Id to insert
        /// </summary>
        /// <param name="selectedUnit">Selected unit</param>
        /// <returns>ConfigID of the desired place</returns>
        private int CalculteIdToInsert(int selectedUnit)
        {
            // Objects are grouped by UnitID in ascending order, so a new unit's objects go right
            // after the highest ConfigID among the units with a lower ID.
            var previousObjects = mExternal.SmObjects.Where(x => x.UnitID < selectedUnit).ToList();

            // If no unit has a lower ID, the objects go at the start, with ConfigID 0.
            if (previousObjects.Count == 0)
            {
                return 0;
            }
            else
            {
                // The object is copied from the one with the highest ConfigID, and only its
                // ConfigID is read.
                var unitOrderedByConfigId = new SMObject(previousObjects.OrderByDescending(x => x.ConfigID).First());
                return unitOrderedByConfigId.ConfigID + 1;
            }
        }

        #region Refresh Methods

        /// <summary>
        /// Method to Update the OpMode, saving the signals
        /// </summary>
        /// <param name="sender">OpMode Parameter</param>
        /// <param name="e">Eventargs</param>
        private void UpdateOpMode(object sender, EventArgs e)
        {
            //Update the new fields
            mInternal.OperatingModeConfig = (OperatingMode)sender;

            //Copy the current signals and the current units ids
            List<KnxComObject> knxsmobjects = mInternal.KnxObjects.ToList<KnxComObject>();
            // Both lists are copied before InitializeUnitsConfig clears the originals, so that
            // RestoreUserConfig still has the old signals and unit IDs to work from.
            List<SMObject> smobjectssmproject = mExternal.SmObjects.ToList<SMObject>();

            //Regenerate the signals
            InitializeUnitsConfig();

            //Move all the user added references
            RestoreUserConfig(knxsmobjects, smobjectssmproject);
        }

        /// <summary>
        /// Method to Update the FanSpeed, saving the signals
        /// </summary>
        /// <param name="sender">FanSpeed Parameter</param>
        /// <param name="e">Eventargs</param>
        private void UpdateFanSpeed(object sender, EventArgs e)
        {
            //Update the new fields
            mInternal.FanSpeedConfig = (FanSpeed)sender;

            //Copy the current signals and the current units ids
            List<KnxComObject> knxsmobjects = mInternal.KnxObjects.ToList<KnxComObject>();
            List<SMObject> smobjectssmproject = mExternal.SmObjects.ToList<SMObject>();

            //Regenerate the signals
            InitializeUnitsConfig();

            //Move all the user added references
            RestoreUserConfig(knxsmobjects, smobjectssmproject);
        }

        /// <summary>
        /// Method to Update the VanePos, saving the signals
        /// </summary>
        /// <param name="sender">VanePos Parameter</param>
        /// <param name="e">Eventargs</param>
        private void UpdateVanePos(object sender, EventArgs e)
        {
            //Update the new fields
            mInternal.VanePositionConfig = (VanePosition)sender;

            //Copy the current signals and the current units ids
            List<KnxComObject> knxsmobjects = mInternal.KnxObjects.ToList<KnxComObject>();
            List<SMObject> smobjectssmproject = mExternal.SmObjects.ToList<SMObject>();

            //Regenerate the signals
            InitializeUnitsConfig();

            //Move all the user added references
            RestoreUserConfig(knxsmobjects, smobjectssmproject);
        }

        /// <summary>
        /// Method to Update the TempSensor, saving the signals
        /// </summary>
        /// <param name="sender">TempSensor Parameter</param>
        /// <param name="e">Eventargs</param>
        private void UpdateTempSensor(object sender, EventArgs e)
        {
            //Update the new fields
            mInternal.TempSensorConfig = (TempSensor)sender;

            //Copy the current signals and the current units ids
            List<KnxComObject> knxsmobjects = mInternal.KnxObjects.ToList<KnxComObject>();
            List<SMObject> smobjectssmproject = mExternal.SmObjects.ToList<SMObject>();

            //Regenerate the signals
            InitializeUnitsConfig();

            //Move all the user added references
            RestoreUserConfig(knxsmobjects, smobjectssmproject);
        }

        /// <summary>
        /// Method to Update the temperaturemode, saving the signals
        /// </summary>
        /// <param name="sender">Temperaturemode Parameter</param>
        /// <param name="e">Eventargs</param>
        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            //Update the new fields
            mExternal.TemperatureMode = (SMTemperatureMode)sender;

            //3.1 Copy the current signals and the current units ids
            List<KnxComObject> knxsmobjects = mInternal.KnxObjects.ToList<KnxComObject>();
            // The snapshot has to be taken after TemperatureMode is set, because the rebuild reads
            // the new mode for the labels, and before the rebuild clears the lists.
            List<SMObject> smobjectssmproject = mExternal.SmObjects.ToList<SMObject>();

            //3.2 Regenerate the signals
            InitializeUnitsConfig();

            //3.3 Move all the user added references
            RestoreUserConfig(knxsmobjects, smobjectssmproject);

            // This handler marks the project as needing a save once the user settings are back,
            // while the settings handlers above rely on the call inside InitializeUnitsConfig.
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Method to Update the Consumption function, saving the signals
        /// </summary>
        /// <param name="sender">ConsumptionFunction</param>
        /// <param name="e">Eventargs</param>
        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            //Update the new fields
            ConsumptionFunction consfunc = (ConsumptionFunction)sender;

            // This compares only Enabled, SignalMode and Units, so a change to any other field of
            // the consumption function is stored without rebuilding the signals.
            bool sameConfig = (mExternal.ConsumptionFunc.Enabled == consfunc.Enabled) &&
                              (mExternal.ConsumptionFunc.SignalMode == consfunc.SignalMode) &&
                              (mExternal.ConsumptionFunc.Units == consfunc.Units);

            // A copy is stored rather than the sender itself, and it must come after the
            // comparison, which reads the old values.
            mExternal.ConsumptionFunc = new ConsumptionFunction((ConsumptionFunction)sender);

            if (!sameConfig)
            {
                // The signal count depends on Enabled and SignalMode, and the energy labels depend
                // on Units, so a change to any of the three needs a rebuild.
                InitializeAndRestore();
            }

            UpdateNeedSave(string.Empty, e);
        }
        
        /// <summary>
        /// Method to initialize the units config
        /// </summary>
        private void InitializeUnitsConfig()
        {
            // Both lists are cleared and rebuilt, so any user settings are lost unless the caller
            // saved a copy first, as the Update handlers do.
            mInternal.KnxObjects.Clear();
            mExternal.SmObjects.Clear();

            //Broadcast signals
            CreateBroadcastSignals(0);

            //Init OU signals
            InitializeOUSignals();

            //Create Unit's signals
            for (int i = 0; i < mExternal.UnitList.Count; i++)
            {
                // Disabled units get no signals at all.
                if (mExternal.UnitList[i].Enabled)
                {
                    CreateUnitSignals(mExternal.UnitList[i]);
                }
            }

            // The grid and the save flag are refreshed here, after all the lists have been
            // rebuilt.
            UpdateSignalsGridView(string.Empty, new EventArgs());
            UpdateNeedSave(string.Empty, new EventArgs());
        }
        #endregion
        
        #endregion
    }
}
