/*
 * Packs signal and unit indexes of SM units into numeric external IDs and supplies the text a
 * signal viewer and configuration grids show for them. CreateSignalViewerLineNoPrefix checks a
 * value against the range for its signal and temperature mode, then pairs it with the hex form of
 * the ID that ConstructSMExternalID builds. GetSignalAllowedValues gives the matching help text
 * and picks its indoor, outdoor or all-units table by the same precedence the ID builder uses: an
 * indoor index first, then an outdoor one, otherwise all units. The remaining helpers convert unit
 * types and temperature-sensor states to and from grid strings, find a unit's position in an
 * enabled-unit list, and read a unit number back out of a group name. The class keeps no state, so
 * its static members work only on their arguments and constants.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.KNX;
using System;
using System.Windows.Forms;

namespace QuameTix.Protocols.SM
{
    static class JalvirixSM
    {
        /// <summary>
        /// Indoor-unit signal indexes, 0 to 48. The index also fills the low six bits of an
        /// external ID, so it must stay below 64. Signals 29 to 31 and 40 to 48 have no case in
        /// CreateSignalViewerLineNoPrefix, and 40 to 48 have none in GetSignalAllowedValues either.
        /// </summary>
        public const int SIGNAL_ONOFF = 0;
        public const int SIGNAL_OPMODE = 1;
        public const int SIGNAL_SETTEMP = 2;
        public const int SIGNAL_FANSPEED = 3;
        public const int SIGNAL_AIRDIRECTION = 4;
        public const int SIGNAL_ROOMTEMP = 5;
        public const int SIGNAL_DISCH_SETPOINT_COOL = 6;
        public const int SIGNAL_DISCH_SETPOINT_HEAT = 7;
        public const int SIGNAL_DISCH_CURRTEMP = 8;
        public const int SIGNAL_UNIT_ERRORCODE = 9;
        public const int SIGNAL_ERROR_SLAVE_CHILLER = 10;
        public const int SIGNAL_CHILLER_UNIT_INERROR = 11;
        public const int SIGNAL_FILTERALARM = 12;
        public const int SIGNAL_FILTERALARM_RESET = 13;
        public const int SIGNAL_COMMSTATUS = 14;
        public const int SIGNAL_RC_RESTRICTION = 15;
        public const int SIGNAL_BUZZERSOUND = 16;
        public const int SIGNAL_UNIT_TYPE = 17;
        public const int SIGNAL_HOTWATER_ONOFF = 18;
        public const int SIGNAL_HOTWATER_OPMODE = 19;
        public const int SIGNAL_HOTWATER_SETTEMP = 20;
        public const int SIGNAL_HOTWATER_CURRTEMP = 21;
        public const int SIGNAL_WATERIN_TEMP = 22;
        public const int SIGNAL_WATEROUT_TEMP = 23;
        public const int SIGNAL_WATEROUT_SETTEMP = 24;
        public const int SIGNAL_WATEROUT_AVGTEMP = 25;
        public const int SIGNAL_VENT_ONOFF = 26;
        public const int SIGNAL_VENT_MODE = 27;
        public const int SIGNAL_VENT_FANSPEED = 28;
        public const int SIGNAL_HEAT_MODEON = 29;
        public const int SIGNAL_COOL_MODEON = 30;
        public const int SIGNAL_REF_TEMP = 31;
        public const int SIGNAL_AIR_CLEAN = 32;
        public const int SIGNAL_WINDFREE = 33;
        public const int SIGNAL_360CST_AF_DIR = 34;
        public const int SIGNAL_DUALSETPOINT_ACTIVE = 35;
        public const int SIGNAL_DUALSETPOINT_HEAT_TEMP = 36;
        public const int SIGNAL_DUALSETPOINT_COOL_TEMP = 37;
        public const int SIGNAL_QUIET = 38;
        public const int SIGNAL_DISCH_TEMP_ONOFF = 39;
        public const int SIGNAL_CONSUMPTION_TOTAL_HEAT = 40;
        public const int SIGNAL_CONSUMPTION_TODAY_HEAT = 41;
        public const int SIGNAL_CONSUMPTION_YEST_HEAT = 42;
        public const int SIGNAL_CONSUMPTION_TOTAL_COOL = 43;
        public const int SIGNAL_CONSUMPTION_TODAY_COOL = 44;
        public const int SIGNAL_CONSUMPTION_YEST_COOL = 45;
        public const int SIGNAL_CONSUMPTION_TOTAL = 46;
        public const int SIGNAL_CONSUMPTION_TODAY = 47;
        public const int SIGNAL_CONSUMPTION_YEST = 48;

        /// <summary>
        /// Outdoor-unit signal indexes restart at 0, so they overlap the indoor numbers. Only the
        /// outdoor branch of ConstructSMExternalID and GetSignalAllowedValues tells them apart.
        /// </summary>
        public const int SIGNAL_OU_COMMERROR = 0;
        public const int SIGNAL_OU_MASTER_MODE = 1;
        public const int SIGNAL_OU_ENERGYINPUT = 2;

        /// <summary>
        /// All-units signals also restart at 0. ConstructSMExternalID places them at 32768 plus the
        /// index, so SIGNAL_ALL_SETTEMP (5) becomes 32773, hex 8005.
        /// </summary>
        public const int SIGNAL_ALL_OU_ADDRERROR = 0;
        public const int SIGNAL_ALL_ONOFF = 1;
        public const int SIGNAL_ALL_OPMODE = 2;
        public const int SIGNAL_ALL_FANSPEED = 3;
        public const int SIGNAL_ALL_AIRDIRECTION = 4;
        public const int SIGNAL_ALL_SETTEMP = 5;
        public const int SIGNAL_ALL_VENT_ONOFF = 6;
        public const int SIGNAL_ALL_HOTWATER_ONOFF = 7;

        /// <summary>
        /// Energy input indexes restart at 0 as well, so a value alone does not say which group it
        /// belongs to.
        /// </summary>
        public const int SIGNAL_ENERGY_CONS_INPUT_INC = 0; //Meter input 
        public const int SIGNAL_ENERGY_CONS_INPUT_ABS = 1;

        /// <summary>
        /// Group-name prefix. GetIndexFromGroupName only uses its length, five characters, to skip
        /// ahead to the unit number.
        /// </summary>
        public const string NAME_UNIT = "Unit ";

        /// <summary>
        /// Builds one viewer line of the form XXXXXXXX=value: the external ID in eight upper-case
        /// hex digits, then the number produced by the range check, not the raw input text. The ID
        /// comes from ConstructSMExternalID with isReadWrite left false. A value outside its
        /// signal's range, a signal index without a case, or any exception yields an empty string.
        /// </summary>
        public static string CreateSignalViewerLineNoPrefix(SMObject smObject, string value, int sortedIUIndex, int sortedOUIndex, SMTemperatureMode temperatureMode)
        {
            try
            {
                // Starts empty so that every path that does not accept the value returns an empty
                // line.
                string stringToReturn = "";
                float floatValueFromSignal = 0;
                int intValueFromSignal = 0;
                string strExtID;
                int intExtID;

                // Passing -1 for both unit indexes selects the all-units layout, and -1 for only
                // the indoor index selects the outdoor layout.
                intExtID = ConstructSMExternalID(smObject, sortedIUIndex, sortedOUIndex);

                // ToString("X") drops leading zeros, so padding to eight characters keeps every ID
                // the same width. For example, 16578 becomes 40C2, then 000040C2.
                strExtID = intExtID.ToString("X"); //Hexa value
                strExtID = strExtID.PadLeft(8, '0');
                // Each case runs the TypeUtils check with that signal's bounds. float.ToString
                // uses the current culture, so a decimal separator in the output can be a comma.
                switch (smObject.SignalIndex)
                {
                    // This case and the other two-state signals below accept only 0 or 1.
                    case SIGNAL_ONOFF:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 1))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString(); ;
                        }
                        break;
                    case SIGNAL_OPMODE:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 24))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString(); ;
                        }
                        break;
                    case SIGNAL_SETTEMP:
                        // The Fahrenheit bounds are the Celsius ones converted: 16 ºC is 60.8 ºF
                        // and 30 ºC is 86 ºF. The 16 to 30 span covers both the cooling and
                        // heating limits listed in GetSignalAllowedValues.
                        if (temperatureMode == SMTemperatureMode.CELSIUS)
                        {
                            if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 16, 30))
                            {
                                stringToReturn = strExtID + "=" + floatValueFromSignal.ToString();
                            }
                        }
                        else
                        {
                            if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 60.8F, 86F))
                            {
                                stringToReturn = strExtID + "=" + floatValueFromSignal.ToString(); ;
                            }
                        }
                        break;
                    case SIGNAL_FANSPEED:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 3))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString(); ;
                        }
                        break;
                    case SIGNAL_AIRDIRECTION:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 1))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString();
                        }
                        break;
                    case SIGNAL_ROOMTEMP:
                        // -41 ºC converts to -41.8 ºF and 100 ºC converts to 212 ºF.
                        if (temperatureMode == SMTemperatureMode.CELSIUS)
                        {
                            if (TypeUtils.CheckFloat(value, out floatValueFromSignal, -41, 100))
                            {
                                stringToReturn = strExtID + "=" + floatValueFromSignal.ToString(); ;
                            }
                        }
                        else
                        {
                            if (TypeUtils.CheckFloat(value, out floatValueFromSignal, -41.8F, 212F))
                            {
                                stringToReturn = strExtID + "=" + floatValueFromSignal.ToString();
                            }
                        }
                        break;
                    // These bounds, 8 to 25 ºC (46.4 to 77 ºF), equal the AHU range in
                    // GetSignalAllowedValues. The narrower IU range is not checked separately.
                    case SIGNAL_DISCH_SETPOINT_COOL:
                        if (temperatureMode == SMTemperatureMode.CELSIUS)
                        {
                            if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 8, 25))
                            {
                                stringToReturn = strExtID + "=" + floatValueFromSignal.ToString(); ;
                            }
                        }
                        else
                        {
                            if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 46.4F, 77F))
                            {
                                stringToReturn = strExtID + "=" + floatValueFromSignal.ToString(); ;
                            }
                        }
                        break;
                    // 18 to 43 ºC (64.4 to 109.4 ºF) is the AHU span, which also contains the IU
                    // span of 30 to 43 ºC.
                    case SIGNAL_DISCH_SETPOINT_HEAT:
                        if (temperatureMode == SMTemperatureMode.CELSIUS)
                        {
                            if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 18, 43))
                            {
                                stringToReturn = strExtID + "=" + floatValueFromSignal.ToString(); ;
                            }
                        }
                        else
                        {
                            if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 64.4F, 109.4F))
                            {
                                stringToReturn = strExtID + "=" + floatValueFromSignal.ToString(); ;
                            }
                        }
                        break;
                    // The measured discharge temperature uses 0 to 100 whichever temperature mode
                    // is set.
                    case SIGNAL_DISCH_CURRTEMP:
                        if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 0, 100))
                        {
                            stringToReturn = strExtID + "=" + floatValueFromSignal.ToString(); ;
                        }
                        break;
                    // 0 means no error; any integer up to 999 passes this check.
                    case SIGNAL_UNIT_ERRORCODE:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 999))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString();
                        }
                        break;
                    case SIGNAL_ERROR_SLAVE_CHILLER:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 999))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString();
                        }
                        break;
                    // Accepts up to 999999, much wider than the per-unit error codes.
                    case SIGNAL_CHILLER_UNIT_INERROR:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 999999))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString();
                        }
                        break;
                    case SIGNAL_FILTERALARM:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 1))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString();
                        }
                        break;
                    case SIGNAL_FILTERALARM_RESET:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 1))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString();
                        }
                        break;
                    // The communication status accepts any integer from 0 to 1000.
                    case SIGNAL_COMMSTATUS:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 1000))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString();
                        }
                        break;
                    case SIGNAL_RC_RESTRICTION:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 1))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString(); ;
                        }
                        break;
                    case SIGNAL_BUZZERSOUND:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 1))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString(); ;
                        }
                        break;
                    // Accepts 0 to 8, matching the nine unit types listed in
                    // GetSignalAllowedValues, including 0 for not defined.
                    case SIGNAL_UNIT_TYPE:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 8))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString(); ;
                        }
                        break;
                    case SIGNAL_HOTWATER_ONOFF:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 1))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString(); ;
                        }
                        break;
                    case SIGNAL_HOTWATER_OPMODE:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 3))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString(); ;
                        }
                        break;
                    // 30 ºC is 86 ºF and 75 ºC is 167 ºF, the HE limits from
                    // GetSignalAllowedValues.
                    case SIGNAL_HOTWATER_SETTEMP:
                        if (temperatureMode == SMTemperatureMode.CELSIUS)
                        {
                            if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 30, 75))
                            {
                                stringToReturn = strExtID + "=" + floatValueFromSignal.ToString(); ;
                            }
                        }
                        else
                        {
                            if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 86, 167F))
                            {
                                stringToReturn = strExtID + "=" + floatValueFromSignal.ToString();
                            }
                        }
                        break;
                    // The measured water temperatures here and below use a fixed 1 to 100 or 0 to
                    // 100 range, with no separate Fahrenheit bounds.
                    case SIGNAL_HOTWATER_CURRTEMP:
                        if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 1, 100))
                        {
                            stringToReturn = strExtID + "=" + floatValueFromSignal.ToString(); ;
                        }
                        break;
                    case SIGNAL_WATERIN_TEMP:
                        if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 1, 100))
                        {
                            stringToReturn = strExtID + "=" + floatValueFromSignal.ToString();
                        }
                        break;
                    case SIGNAL_WATEROUT_TEMP:
                        if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 1, 100))
                        {
                            stringToReturn = strExtID + "=" + floatValueFromSignal.ToString(); ;
                        }
                        break;
                    // -10 ºC is 14 ºF and 80 ºC is 176 ºF. This spans the lowest chiller cooling
                    // limit and the highest HT limit in GetSignalAllowedValues.
                    case SIGNAL_WATEROUT_SETTEMP:
                        if (temperatureMode == SMTemperatureMode.CELSIUS)
                        {
                            if (TypeUtils.CheckFloat(value, out floatValueFromSignal, -10, 80))
                            {
                                stringToReturn = strExtID + "=" + floatValueFromSignal.ToString(); ;
                            }
                        }
                        else
                        {
                            if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 14, 176))
                            {
                                stringToReturn = strExtID + "=" + floatValueFromSignal.ToString(); ;
                            }
                        }
                        break;
                    case SIGNAL_WATEROUT_AVGTEMP:
                        if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 0, 100))
                        {
                            stringToReturn = strExtID + "=" + floatValueFromSignal.ToString();
                        }
                        break;
                    case SIGNAL_VENT_ONOFF:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 1))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString();
                        }
                        break;
                    case SIGNAL_VENT_MODE:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 3))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString();
                        }
                        break;
                    case SIGNAL_VENT_FANSPEED:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 2))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString();
                        }
                        break;
                    // Takes the four flap positions 0 to 3.
                    case SIGNAL_360CST_AF_DIR: //360Cst Auto Flap AD
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 3))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString();
                        }
                        break;
                    case SIGNAL_AIR_CLEAN:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 1))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString();
                        }
                        break;
                    case SIGNAL_WINDFREE:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 1))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString();
                        }
                        break;
                    case SIGNAL_DUALSETPOINT_ACTIVE:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 1))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString();
                        }
                        break;
                    // Same bounds as SIGNAL_SETTEMP: 16 to 30 ºC, or 60.8 to 86 ºF.
                    case SIGNAL_DUALSETPOINT_HEAT_TEMP:
                        if (temperatureMode == SMTemperatureMode.CELSIUS)
                        {
                            if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 16, 30))
                            {
                                stringToReturn = strExtID + "=" + floatValueFromSignal.ToString();
                            }
                        }
                        else
                        {
                            if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 60.8F, 86F))
                            {
                                stringToReturn = strExtID + "=" + floatValueFromSignal.ToString(); ;
                            }
                        }
                        break;
                    // 18 ºC is 64.4 ºF and 30 ºC is 86 ºF.
                    case SIGNAL_DUALSETPOINT_COOL_TEMP:
                        if (temperatureMode == SMTemperatureMode.CELSIUS)
                        {
                            if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 18, 30))
                            {
                                stringToReturn = strExtID + "=" + floatValueFromSignal.ToString(); ;
                            }
                        }
                        else
                        {
                            if (TypeUtils.CheckFloat(value, out floatValueFromSignal, 64.4F, 86F))
                            {
                                stringToReturn = strExtID + "=" + floatValueFromSignal.ToString(); ;
                            }
                        }
                        break;
                    case SIGNAL_QUIET:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 1))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString();
                        }
                        break;
                    case SIGNAL_DISCH_TEMP_ONOFF:
                        if (TypeUtils.CheckInteger(value, out intValueFromSignal, 0, 1))
                        {
                            stringToReturn = strExtID + "=" + intValueFromSignal.ToString();
                        }
                        break;
                    // Indexes without a case fall through with the empty string. These include 29
                    // to 31 and the consumption signals.
                    default:
                        break;
                }
                return stringToReturn;
            }
            catch
            {
                // Any exception, such as a null smObject failing on SignalIndex, gives the same
                // empty result as a rejected value.
                return "";
            }
        }

        /// <summary>
        /// Packs unit and signal indexes into one integer, choosing the layout by which unit
        /// indexes are -1 (the defaults). The signal index always takes the low six bits and a unit
        /// index starts at bit 6. The all-units and outdoor layouts set a fixed high bit, while bit
        /// 14 of the indoor layout depends on IsStatus and isReadWrite.
        /// </summary>
        public static int ConstructSMExternalID(SMObject relatedSMObject, int sortedIUIndex = -1, int sortedOUIndex = -1, bool isReadWrite = false)
        {
            //External ID format
            // 16 -> 1 => Free or not. 1 free, 0 used by IU or OU
            // 15 -> 1 => IU or OU *
            // 14 -> 11 => 10 units + 1 after (entre el 0-1023)
            // 12 -> 1 => Choose SMObject or desc.
            // 11 (a la dcha) -> 10 => SMObject [64]
            int externalID;

            // Both indexes are -1, so the ID is bit 15 (32768) plus the signal index. For example,
            // signal 1 gives 32769, hex 8001.
            if (sortedIUIndex == -1 && sortedOUIndex == -1)
            {
                //Free (1) and IU (0)
                externalID = 32768;
                externalID += relatedSMObject.SignalIndex;

            } //SM All Units 
            else if (sortedIUIndex == -1 && sortedOUIndex != -1)
            {
                //OU without IU (0)
                externalID = 8192;
                // The outdoor index starts at bit 6 above bit 13 (8192). For example, OU 2 with
                // signal 1 gives 8192 + 128 + 1 = 8321, hex 2081. Outdoor indexes below 128 keep
                // clear of bit 13.
                externalID += sortedOUIndex << 6;
                externalID += relatedSMObject.SignalIndex;

            }
            else //SM IU Signals
            {
                //No status (OU/IU) free (0) and IU (0)
                if (isReadWrite == false)
                {
                    // Shifts by SIGNAL_COMMSTATUS, whose value 14 puts the flag on bit 14 (16384).
                    // In this mode the bit is set for objects whose IsStatus is false.
                    externalID = (Convert.ToInt32(!relatedSMObject.IsStatus) << SIGNAL_COMMSTATUS); 
                } else
                {
                    // With isReadWrite the meaning flips and the bit is set for status objects
                    // instead. The same object therefore gets IDs exactly 16384 apart in the two
                    // modes.
                    externalID = (Convert.ToInt32(relatedSMObject.IsStatus) << SIGNAL_COMMSTATUS);
                }
                // Indoor indexes 0 to 255 stay below bit 14. For example, IU 3 with signal 2, a
                // non-status object and isReadWrite false gives 16384 + 192 + 2 = 16578.
                externalID += sortedIUIndex << 6;
                externalID += relatedSMObject.SignalIndex;

            }
            return externalID; //returns the external ID.
        }

        /// <summary>
        /// Meter layout: bit 12 (4096), then the meter index from bit 6, then the signal index in
        /// the low bits. Meter indexes below 64 keep clear of bit 12.
        /// </summary>
        public static int ConstructSMExternalID(int signalIndex, int meterIndex)
        {
            //External ID format
            // 16 -> 1 => Free or not. 1 free, 0 used by IU or OU
            // 15 -> 1 => IU or OU *
            // 14 -> 11 => 10 units + 1 after (entre el 0-1023)
            // 12 -> 1 => Choose SMObject or desc.
            // 11 (a la dcha) -> 10 => SMObject [64]

            //No status (OU/IU) free (0) and IU (0)
            int externalID;
            // For example, meter 1 with signal 1 gives 4096 + 64 + 1 = 4161, hex 1041.
            externalID = 4096 + (meterIndex << 6);
            externalID += signalIndex;
            return externalID; //returns the external ID.
        }

        /// <summary>
        /// Returns help text for a signal's permitted values. It uses the indoor table when iuIndex
        /// is set, otherwise the outdoor table when ouIndex is set, otherwise the all-units table.
        /// An index with no case in its table returns null. A temperature signal whose tempMode
        /// matches neither CELSIUS nor FAHRENHEIT breaks out to the final empty string, so the two
        /// outcomes differ.
        /// </summary>
        internal static string GetSignalAllowedValues(int signalIndex, int ouIndex, int iuIndex, SMTemperatureMode tempMode)
        {
            if (iuIndex != -1)
            {
                switch (signalIndex)
                {
                    case SIGNAL_ONOFF:
                        return "0-Off,1-On";
                    case SIGNAL_OPMODE:
                        return "0-Auto or Auto Law, 1-Heating, 2-Dry, 3-Fan, 4-Cooling, 5-Cool Storage, 6-Heat Storage";
                    case SIGNAL_SETTEMP:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                // Ranges in these strings use a comma as the decimal separator, as
                                // in 64,4 ºF. The same strings are returned for SIGNAL_ALL_SETTEMP
                                // in the all-units table.
                                return "Cool (18…30 ºC), Heat (16…30 ºC)";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "Cool (64,4…86 ºF), Heat (60,8…86 ºF)";
                        }
                        break;
                    case SIGNAL_FANSPEED:
                        return "0-Auto, 1-Low, 2-Mid, 3-High";
                    case SIGNAL_AIRDIRECTION:
                        return "0-Swing Off, 1-Swing On";
                    case SIGNAL_WINDFREE:
                        return "0-Disable, 1-Enable";
                    case SIGNAL_AIR_CLEAN:
                        return "0-Disable, 1-Enable";
                    case SIGNAL_360CST_AF_DIR:
                        return "0-Spot, 1-Mid, 2-Wide, 3-Swing";
                    case SIGNAL_ROOMTEMP:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "-41…100 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "-41,8…212 ºF";
                        }
                        break;
                    case SIGNAL_DISCH_SETPOINT_COOL:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "IU (8…18 ºC), AHU (8…25 ºC)";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "IU (46,4…64,4 ºF), AHU (46,4…77 ºF)";
                        }
                        break;
                    case SIGNAL_DISCH_SETPOINT_HEAT:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "IU (30…43 ºC), AHU (18…43 ºC)";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "IU (86…109,4 ºF), AHU (64,4…109,4 ºF)";
                        }
                        break;
                    case SIGNAL_UNIT_ERRORCODE:
                        return "0-No Error,X-Error (100..999)";
                    case SIGNAL_ERROR_SLAVE_CHILLER:
                        return "0-No Error, X-Error (100..999)";
                    case SIGNAL_CHILLER_UNIT_INERROR:
                        return "bX: 1-Error in Unit X";
                    case SIGNAL_FILTERALARM:
                        return "0-Normal, 1-Alarm";
                    case SIGNAL_FILTERALARM_RESET:
                        return "0-No reset, 1-Reset";
                    case SIGNAL_COMMSTATUS:
                        return "b0-Exist, b1-Ready, b2-Data updated, b3-Type OK";
                    case SIGNAL_RC_RESTRICTION:
                        return "0-No restriction, 1-Restriction";
                    case SIGNAL_BUZZERSOUND:
                        return "0-Buzzer On, 1-Buzzer Off";
                    case SIGNAL_UNIT_TYPE:
                        return "0-Not Defined, 1-IU, 2-HE, 3-HT, 4-AHU, 5-ERV, 6-ERV+, 7-EHS, 8-CHILLER";
                    case SIGNAL_HOTWATER_ONOFF:
                        return "0-Off, 1-On";
                    case SIGNAL_HOTWATER_OPMODE: //hot water modes are different from operation modes
                        return "HE/HT(0-Eco, 1-Standby, 2-Power); EHS(0-Eco, 1-Standby, 2-Power, 3-Force)";
                    case SIGNAL_HOTWATER_SETTEMP:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "HE(30…75 ºC); HT(35…75 ºC); EHS(30…70 ºC)";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "HE(86…167 ºF); HT(95…167 ºF); EHS(86…158 ºF)";
                        }
                        break;
                    // Measured temperatures share one case that returns only the unit symbol for
                    // the current mode.
                    case SIGNAL_WATEROUT_TEMP:
                    case SIGNAL_HOTWATER_CURRTEMP:
                    case SIGNAL_WATERIN_TEMP:
                    case SIGNAL_WATEROUT_AVGTEMP:
                    case SIGNAL_DISCH_CURRTEMP:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "ºF";
                        }
                        break;
                    case SIGNAL_WATEROUT_SETTEMP:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "HE/EHS-Cool(5…25 ºC), CHILLER-Cool(-10…25 ºC), HE-Heat(15…50 ºC) EHS-Heat(15…55 ºC), HT(25…80 ºC), CHILLER(25…55 ºC)";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "HE/EHS-Cool(41…77 ºF), CHILLER-Cool(14…77 ºF), HE-Heat(59…122 ºF) EHS-Heat(59…131 ºF), HT(77…176 ºF), CHILLER(77…131 ºF)";
                        }
                        break;
                    case SIGNAL_VENT_ONOFF:
                        return "0-Off, 1-On";
                    case SIGNAL_VENT_MODE:
                        return "0-Bypass, 1-HeatEx, 2-Sleep, 3-Auto";
                    case SIGNAL_VENT_FANSPEED:
                        return "0-Low, 1-High, 2-Turbo";
                    case SIGNAL_HEAT_MODEON:
                        return "0%-Off, 1%-100%-On+Heat";
                    case SIGNAL_COOL_MODEON:
                        return "0%-Off, 1%-100%-On+Cool";
                    // 0 ºC is 32 ºF and 99 ºC is 210,2 ºF. This signal has no case in the
                    // viewer-line builder.
                    case SIGNAL_REF_TEMP:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "0..99 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "32..210,2 ºF";
                        }
                        break;
                    case SIGNAL_DUALSETPOINT_ACTIVE:
                        return "0-Dualsetpoint not active, 1-Dualsetpoint active";
                    case SIGNAL_DUALSETPOINT_HEAT_TEMP:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "16..30 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "60,8..86 ºF";
                        }
                        break;
                    case SIGNAL_DUALSETPOINT_COOL_TEMP:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "18..30 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "64,4..86 ºF";
                        }
                        break;
                    case SIGNAL_QUIET:
                        return "0-Off, 1-On";
                    case SIGNAL_DISCH_TEMP_ONOFF:
                        return "0-Off, 1-On";
                    // Unlisted indoor indexes, including the consumption signals 40 to 48, return
                    // null.
                    default:
                        return null;
                }
            }
            else if (ouIndex != -1)
            {
                // Outdoor table: SIGNAL_OU_ENERGYINPUT (2) has no case here, so it returns null.
                switch (signalIndex)
                {
                    case SIGNAL_OU_COMMERROR:
                        return "0-No Error, 1-Error";
                    case SIGNAL_OU_MASTER_MODE:
                        return "IU:XX";
                    default:
                        return null;
                }
            }
            else
            {
                // All-units table, reached only when both indexes are -1. Its numbering overlaps
                // the indoor one: 1 here is SIGNAL_ALL_ONOFF, but indoor 1 is SIGNAL_OPMODE.
                switch (signalIndex)
                {
                    case SIGNAL_ALL_OU_ADDRERROR:
                        return "0-OU Addressing OK, 1-Manual Addressing in OU requiered";
                    case SIGNAL_ALL_ONOFF:
                        return "0-Off, 1-On";
                    case SIGNAL_ALL_OPMODE:
                        return "0-Auto or Auto Law, 1-Heating, 2-Dry, 3-Fan, 4-Cooling, 5-Cool Storage, 6-Heat Storage";
                    case SIGNAL_ALL_FANSPEED:
                        return "0-Auto, 1-Low, 2-Mid, 3-High";
                    case SIGNAL_ALL_AIRDIRECTION:
                        return "0-Swing Off, 1-Swing On";
                    case SIGNAL_ALL_SETTEMP:
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "Cool (18…30 ºC), Heat (16…30 ºC)";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "Cool (64,4…86 ºF), Heat (60,8…86 ºF)";
                        }
                        break;
                    case SIGNAL_ALL_VENT_ONOFF:
                        return "0-Off, 1-On";
                    case SIGNAL_ALL_HOTWATER_ONOFF:
                        return "0-Off, 1-On";
                    default:
                        return null;
                }
            }
            // Reached only when a temperature case breaks out because tempMode was neither CELSIUS
            // nor FAHRENHEIT.
            return "";
        }


        /// <summary>
        /// Appends the eight type labels in a fixed order, IU first and CHILLER last, to the cell
        /// passed in, then returns that same cell. OU is not offered, and calling it twice on one
        /// cell appends the labels again.
        /// </summary>
        public static DataGridViewComboBoxCell PopulateTypesComboBox(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add(GetTypeTextFromIndex(SmUnitType.IU));
            cellCombo.Items.Add(GetTypeTextFromIndex(SmUnitType.HE));
            cellCombo.Items.Add(GetTypeTextFromIndex(SmUnitType.HT));
            cellCombo.Items.Add(GetTypeTextFromIndex(SmUnitType.EHS));
            cellCombo.Items.Add(GetTypeTextFromIndex(SmUnitType.AHU));
            cellCombo.Items.Add(GetTypeTextFromIndex(SmUnitType.ERV));
            cellCombo.Items.Add(GetTypeTextFromIndex(SmUnitType.ERV_PLUS));
            cellCombo.Items.Add(GetTypeTextFromIndex(SmUnitType.CHILLER));
            return cellCombo;
        }

        /// <summary>
        /// OU and any value not listed give an empty label.
        /// </summary>
        public static string GetTypeTextFromIndex(SmUnitType type)
        {
            switch (type)
            {
                case SmUnitType.IU:
                    return "IU";
                case SmUnitType.HE:
                    return "HE";
                case SmUnitType.HT:
                    return "HT";
                case SmUnitType.EHS:
                    return "EHS";
                case SmUnitType.AHU:
                    return "AHU";
                case SmUnitType.ERV:
                    return "ERV";
                case SmUnitType.ERV_PLUS:
                    return "ERV+";
                case SmUnitType.CHILLER:
                    return "CHILLER";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Accepts more spellings than GetTypeTextFromIndex produces: IU_FCU, ERV_PLUS and OU as
        /// well. The label IU has no case of its own. Like unknown or null text, it falls to the
        /// default, which is also IU.
        /// </summary>
        public static SmUnitType GetTypeFromText(string text)
        {
            //backwards compatible, for loading old configurations
            switch (text)
            {
                case "IU_FCU":
                    return  SmUnitType.IU;
                case "HE":
                    return SmUnitType.HE;
                case "HT":
                    return SmUnitType.HT;
                case "EHS":
                    return SmUnitType.EHS;
                case "AHU":
                    return SmUnitType.AHU;
                case "ERV":
                    return SmUnitType.ERV;
                case "ERV+":
                    return SmUnitType.ERV_PLUS;
                case "ERV_PLUS":
                    return SmUnitType.ERV_PLUS;
                case "CHILLER":
                    return SmUnitType.CHILLER;
                case "OU":
                    return SmUnitType.OU;
                default:
                    return  SmUnitType.IU;
            }
        }

        /// <summary>
        /// The reverse of GetTempSensorTextFromIndex. Unknown text maps to NA, the same as "-".
        /// </summary>
        internal static SmTempSensor GetTempSensorFromText(string text)
        {
            switch (text)
            {
                case "-":
                    return SmTempSensor.NA;
                case "Enabled":
                    return SmTempSensor.ENABLED;
                case "Disabled":
                    return SmTempSensor.DISABLED;
                default:
                    return SmTempSensor.NA;
            }
        }

        /// <summary>
        /// Appends "-", "Disabled" and "Enabled" in that order to the given cell and returns it.
        /// </summary>
        public static DataGridViewComboBoxCell PopulateTempSensorComboBox(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add(GetTempSensorTextFromIndex(SmTempSensor.NA));
            cellCombo.Items.Add(GetTempSensorTextFromIndex(SmTempSensor.DISABLED));
            cellCombo.Items.Add(GetTempSensorTextFromIndex(SmTempSensor.ENABLED));
            return cellCombo;
        }

        /// <summary>
        /// Any value outside the three listed maps to "-", which GetTempSensorFromText reads back
        /// as NA.
        /// </summary>
        internal static string GetTempSensorTextFromIndex(SmTempSensor tempSensorValue)
        {
            switch (tempSensorValue)
            {
                case SmTempSensor.NA:
                    return "-";
                case SmTempSensor.DISABLED:
                    return "Disabled";
                case SmTempSensor.ENABLED:
                    return "Enabled";
                default:
                    return "-";
            }
        }

        /// <summary>
        /// Node numbers are one-based: signal index 0 gives node 1 and 48 gives 49.
        /// </summary>
        internal static int GetSignalNodeNumber(int signalIndex)
        {
            return signalIndex + 1;
        }

        /// <summary>
        /// Compares seven properties in turn and returns false at the first one that differs.
        /// Properties not listed here never affect the result, and a null unit throws.
        /// </summary>
        internal static bool SMUnitsEqual(SMUnit unit1, SMUnit unit2)
        {
            if (unit1.Enabled != unit2.Enabled)
                return false;
            if (unit1.Description != unit2.Description)
                return false;
            if (unit1.Index != unit2.Index)
                return false;
            if (unit1.IndoorUnit != unit2.IndoorUnit)
                return false;
            if (unit1.OutdoorUnit != unit2.OutdoorUnit)
                return false;
            if (unit1.Type != unit2.Type)
                return false;
            if (unit1.TempSensor != unit2.TempSensor)
                return false;
            return true;
        }
        /// <summary>
        /// Position of the object's unit in the enabled list, matching Index against UnitID.
        /// List.FindIndex returns -1 when there is no match.
        /// </summary>
        internal static int GetRelativeIUIndex(SMObject relatedSMObject, System.Collections.Generic.List<SMUnit> _enabledUnits)
        {
            return _enabledUnits.FindIndex(x => x.Index == relatedSMObject.UnitID);
        }

        /// <summary>
        /// Like GetRelativeIUIndex, but chillers are skipped and do not use up a position. For
        /// example, enabled units IU (Index 4), CHILLER (5) and HE (7) with UnitID 7 give 1 instead
        /// of 2. A UnitID that belongs to a chiller never matches, so the result is -1.
        /// </summary>
        internal static int GetRelativeIUIndexNotChiller(SMObject relatedSMObject, System.Collections.Generic.List<SMUnit> _enabledUnits)
        {
            int i = 0;
            foreach (SMUnit unit in _enabledUnits)
            {
                if (unit.Type != SmUnitType.CHILLER)
                {
                    if (unit.Index == relatedSMObject.UnitID)
                        return i;
                    i++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Position among enabled outdoor units whose Address equals the object's OUid, or -1 if
        /// none does.
        /// </summary>
        internal static int GetRelativeOUIndex(SMObject relatedSMObject, System.Collections.Generic.List<SM_OUUnit> _enabledOUUnits)
        {
            return _enabledOUUnits.FindIndex(x => x.Address == relatedSMObject.OUid);
        }

        /// <summary>
        /// Only the legacy 5.x DPT has a description. Every other value returns an empty string,
        /// typed as object.
        /// </summary>
        internal static object GetDPTDescription(BaseDptHvac dpt)
        {
            if (dpt == BaseDptHvac.DPT_5X_LEG_ME)
                return "Legacy 5.x - (0-Cool, 1-Heat, 2-Dry, 3-Fan, 4-Auto, 5-Cool Storage, 6-Heat Storage)";
            else
                return "";
        }

        /// <summary>
        /// Turns a group name of the form "Unit N" or "Unit N - text" into the zero-based index N -
        /// 1. Exactly "-" gives -1. The first five characters are skipped without checking that
        /// they are the prefix, and a null value throws at Contains.
        /// </summary>
        public static Int16 GetIndexFromGroupName(string value)
        {
            Int16 ret= -1;
            int pos = NAME_UNIT.Length; 
            if (value != "-")
            {
                if (!value.Contains("-"))
                {
                    // For example, "Unit 3" gives 2. Non-numeric text makes Convert.ToInt16 throw
                    // FormatException.
                    ret = (Int16)((Convert.ToInt16(value.Substring(pos))) - 1);
                }
                else
                {
                    // The number ends at the first " -". In "Unit 12 - Kitchen" that is position
                    // 7, so Substring(5, 2) gives 12 and the result is 11. A hyphen without a
                    // space before it makes the length negative, and Substring throws
                    // ArgumentOutOfRangeException.
                    ret = (Int16)((Convert.ToInt16(value.Substring(pos, value.IndexOf(" -") - pos))) - 1);
                }
            }
            return ret;
        }
    }
}
