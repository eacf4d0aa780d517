/*
 * Holds the signal index tables for indoor units, outdoor units and group signals that apply to
 * all units, plus the helpers that turn a signal into an external ID, a checked viewer line or a
 * text of allowed values. ConstructMHExternalID packs the unit position and the signal index into
 * one number. CreateSignalViewerLineNoPrefix prints that number as eight hex digits and appends
 * the value only when it passes the range check for that signal. Which branch these helpers take
 * depends on whether the sorted indoor and outdoor indices are -1, so the same signal index means
 * different signals in each branch. ParseScannedUnit checks a colon-separated scan line with
 * ValidateScanStringLine and adds a new indoor or outdoor unit to the caller's lists unless one
 * with the same address is already there.
 */
using System;
using System.Linq;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.KNX;

namespace QuameTix.Protocols.MH
{
    public static class JalvirixMH
    {
        /// <summary>
        /// Selects between the Celsius and Fahrenheit ranges in CreateSignalViewerLineNoPrefix and
        /// the unit texts in GetSignalAllowedValues.
        /// </summary>
        public enum MHITemperatureMode
        {
            CELSIUS,
            FAHRENHEITs
        }

        public enum MHITemperatureResolution
        {
            ZERO_POINT_5_DEGREES_C,
            ONE_DEGREES_C
        }

        /// <summary>
        /// The indoor control signals whose status signal sits at the next index. With read
        /// distinction, a value polled for one of them belongs to its status signal.
        /// </summary>
        public enum Variables
        {
            /// <summary>
            /// Casting a member to int gives the index of that control signal, e.g. (int)FAN_SPEED
            /// is 7 and its status signal is 8.
            /// </summary>
            RUN_MODE = SIGNAL_IU_ONOFF_C,
            ROOM_TEMP = SIGNAL_IU_MODE_C,
            TARGET_TEMP_COOL_HEAT = SIGNAL_IU_SETPOINT_C,
            FAN_SPEED = SIGNAL_IU_FANSPEED_C,
            FAN_STATUS_EHS = SIGNAL_IU_LOCK_C,
            VANE_INDIVIDUAL = SIGNAL_IU_VANE_POSITION_C
        }

        /// <summary>
        /// Group signal indices, used when both unit indices are -1; the values overlap the outdoor
        /// and indoor tables, so only the unit indices tell the three tables apart.
        /// </summary>
        public const int SIGNAL_ALL_STATUS = 0;
        public const int SIGNAL_ALL_ONOFF = 1;
        public const int SIGNAL_ALL_MODE = 2;
        public const int SIGNAL_ALL_SETPOINT = 3;
        public const int SIGNAL_ALL_FANSPEED = 4;
        public const int SIGNAL_ALL_LOCK = 5;

        /// <summary>
        /// Outdoor signal indices 0 to 18; ConstructMHExternalID adds them into a 128-wide slot per
        /// unit, so an index of 128 or more would land in the next unit's slot.
        /// </summary>
        public const int SIGNAL_OU_COMPRESSSOR_1_FREQ = 0;
        public const int SIGNAL_OU_COMPRESSSOR_2_FREQ = 1;
        public const int SIGNAL_OU_HEAT_EXCHANGE_LOW_1_TEMP = 2;
        public const int SIGNAL_OU_HEAT_EXCHANGE_LOW_2_TEMP = 3;
        public const int SIGNAL_OU_HEAT_EXCHANGE_LOW_3_TEMP = 4;
        public const int SIGNAL_OU_HEAT_EXCHANGE_LOW_4_TEMP = 5;
        public const int SIGNAL_OU_HEAT_EXCHANGE_HIGH_1_TEMP = 6;
        public const int SIGNAL_OU_HEAT_EXCHANGE_HIGH_2_TEMP = 7;
        public const int SIGNAL_OU_HEAT_EXCHANGE_HIGH_3_TEMP = 8;
        public const int SIGNAL_OU_HEAT_EXCHANGE_HIGH_4_TEMP = 9;
        public const int SIGNAL_OU_TEMP = 10;
        public const int SIGNAL_OU_DISCHARGE_PIPE_TEMP_1 = 11;
        public const int SIGNAL_OU_DISCHARGE_PIPE_TEMP_2 = 12;
        public const int SIGNAL_OU_CRACNKCASE_1_TEMP = 13;
        public const int SIGNAL_OU_CRACNKCASE_2_TEMP = 14;
        public const int SIGNAL_OU_COMPRESSOR_1_CURRENT = 15;
        public const int SIGNAL_OU_COMPRESSOR_2_CURRENT = 16;
        public const int SIGNAL_OU_HIGH_PRESSURE = 17;
        public const int SIGNAL_OU_LOW_PRESSURE = 18;

        /// <summary>
        /// Control (_C) and status (_S) signals come in pairs, with the status index one higher;
        /// GetExternalSignalControlIndex relies on this when it subtracts one.
        /// </summary>
        public const int SIGNAL_IU_STATUS = 0;
        public const int SIGNAL_IU_ONOFF_C = 1;
        public const int SIGNAL_IU_ONOFF_S = 2;
        public const int SIGNAL_IU_MODE_C = 3;
        public const int SIGNAL_IU_MODE_S = 4;
        public const int SIGNAL_IU_SETPOINT_C = 5;
        public const int SIGNAL_IU_SETPOINT_S = 6;
        public const int SIGNAL_IU_FANSPEED_C = 7;
        public const int SIGNAL_IU_FANSPEED_S = 8;
        public const int SIGNAL_IU_LOCK_C = 9;
        public const int SIGNAL_IU_LOCK_S = 10;
        public const int SIGNAL_IU_VANE_POSITION_C = 11;
        public const int SIGNAL_IU_VANE_POSITION_S = 12;
        public const int SIGNAL_IU_ROOM_TEMP = 13;
        public const int SIGNAL_IU_FILTER_SIGN_STATUS = 14;
        public const int SIGNAL_IU_ERROR_CODE = 15;
        public const int SIGNAL_IU_COMPRESSOR_STATUS = 16;
        public const int SIGNAL_IU_FILTER_SIGN_RESET = 17;
        public const int SIGNAL_IU_RC_ERROR_RESET = 18;
        public const int SIGNAL_IU_EXP_VALVE_STATUS = 19;
        public const int SIGNAL_IU_DECISION_FREQ_STATUS = 20;
        public const int SIGNAL_IU_DEMAND_FREQ_STATUS = 21;
        public const int SIGNAL_IU_HEAT_EXCHANGE_LOW_1_TEMP = 22;
        public const int SIGNAL_IU_HEAT_EXCHANGE_LOW_2_TEMP = 23;
        public const int SIGNAL_IU_HEAT_EXCHANGE_LOW_3_TEMP = 24;
        public const int SIGNAL_IU_THERMO_ONOFF = 25;
        public const int SIGNAL_IU_REFERENCE_TEMP = 26;

        /// <summary>
        /// Consumption indices continue the indoor numbering at 27 to 35; neither
        /// CreateSignalViewerLineNoPrefix nor GetSignalAllowedValues has a case for them, so the
        /// line is empty and the allowed-values text is null.
        /// </summary>
        public const int SIGNAL_CONSUM_TOTAL_HEAT = 27;
        public const int SIGNAL_CONSUM_TODAY_HEAT = 28;
        public const int SIGNAL_CONSUM_YESTERDAY_HEAT = 29;
        public const int SIGNAL_CONSUM_TOTAL_COOL = 30;
        public const int SIGNAL_CONSUM_TODAY_COOL = 31;
        public const int SIGNAL_CONSUM_YESTERDAY_COOL = 32;
        public const int SIGNAL_CONSUM_TOTAL = 33;
        public const int SIGNAL_CONSUM_TODAY = 34;
        public const int SIGNAL_CONSUM_YESTERDAY = 35;

        public const int SIGNAL_ENERGY_CONS_INPUT = 0;
        public const int SIGNAL_ENERGY_CONS_INPUT_ABS = 1;

        /// <summary>
        /// Its length (5) is what GetIndexFromGroupName skips to reach the unit number in names
        /// such as "Unit 3".
        /// </summary>
        public const string NAME_UNIT = "Unit ";

        /// <summary>
        /// Index of a signal that belongs to no indoor unit, no outdoor unit or no port.
        /// </summary>
        public const int NO_IU = -1;
        public const int NO_OU = -1;
        public const int NO_PORT = -1;

        #region SignalViewer helpers
        /// <summary>
        /// Returns the ID as eight upper-case hex digits, then "=", then the value formatted again
        /// from the parsed number. It returns an empty string when the signal has no case, when the
        /// text fails the range check or when anything throws. For sorted indoor unit 2,
        /// SIGNAL_IU_SETPOINT_S (6) with needControl true and "22" in Celsius, the ID is 2 &lt;&lt;
        /// 7 + 5 = 261, so the line is "00000105=22".
        /// </summary>
        public static string CreateSignalViewerLineNoPrefix(MhObject mhObject, string valueString, int sortedIUIndex, int sortedOUIndex,
            MHITemperatureMode temperatureMode, bool needControl)
        {
            try
            {
                string lineString = "";
                float value = 0;
                int intValue = 0;
                string idString;
                int idValue;

                // With needControl, a status signal takes the ID of its control partner; see
                // GetExternalSignalControlIndex.
                idValue = ConstructMHExternalID(mhObject, sortedIUIndex, sortedOUIndex, needControl);
                idString = idValue.ToString("X");
                idString = idString.PadLeft(8, '0');

                // Both indices -1 means a group signal, checked against the SIGNAL_ALL_ table.
                if (sortedIUIndex == -1 && sortedOUIndex == -1)
                {
                    switch (mhObject.SignalIndex)
                    {
                        case SIGNAL_ALL_STATUS:
                        case SIGNAL_ALL_ONOFF:
                        case SIGNAL_ALL_LOCK:
                            {
                                if (TypeUtils.CheckInteger(valueString, out intValue, 0, 1))
                                {
                                    lineString = idString + "=" + intValue.ToString();
                                }
                                break;
                            }
                        case SIGNAL_ALL_MODE:
                            {
                                if (TypeUtils.CheckInteger(valueString, out intValue, 0, 4))
                                {
                                    lineString = idString + "=" + intValue.ToString();
                                }

                                break;
                            }
                        case SIGNAL_ALL_SETPOINT:
                            {
                                // The setpoint bounds depend on the mode: 16 and 30 in Celsius, 60
                                // and 86 in Fahrenheit; a mode outside these two cases leaves the
                                // line empty.
                                switch (temperatureMode)
                                {
                                    case MHITemperatureMode.CELSIUS:
                                        {
                                            if (TypeUtils.CheckFloat(valueString, out value, 16f, 30f))
                                            {
                                                lineString = idString + "=" + value.ToString();
                                            }

                                            break;
                                        }
                                    case MHITemperatureMode.FAHRENHEITs:
                                        {
                                            if (TypeUtils.CheckFloat(valueString, out value, 60f, 86f))
                                            {
                                                lineString = idString + "=" + value.ToString();
                                            }

                                            break;
                                        }
                                }

                                break;
                            }
                        case SIGNAL_ALL_FANSPEED:
                            {
                                if (TypeUtils.CheckInteger(valueString, out intValue, 0, 3))
                                {
                                    lineString = idString + "=" + intValue.ToString();
                                }

                                break;
                            }
                    }
                }
                else if (sortedOUIndex != -1)
                    switch (mhObject.SignalIndex)
                    {
                        // Reached whenever an outdoor index is given; frequencies are checked as
                        // integers between 0 and 255, and all other outdoor values as floats
                        // between 0 and 65535.
                        case SIGNAL_OU_COMPRESSSOR_1_FREQ:
                        case SIGNAL_OU_COMPRESSSOR_2_FREQ:
                            if (TypeUtils.CheckInteger(valueString, out intValue, 0, 255))
                            {
                                lineString = idString + "=" + intValue.ToString();
                            }
                            break;
                        case SIGNAL_OU_HEAT_EXCHANGE_LOW_1_TEMP:
                        case SIGNAL_OU_HEAT_EXCHANGE_LOW_2_TEMP:
                        case SIGNAL_OU_HEAT_EXCHANGE_LOW_3_TEMP:
                        case SIGNAL_OU_HEAT_EXCHANGE_LOW_4_TEMP:
                        case SIGNAL_OU_HEAT_EXCHANGE_HIGH_1_TEMP:
                        case SIGNAL_OU_HEAT_EXCHANGE_HIGH_2_TEMP:
                        case SIGNAL_OU_HEAT_EXCHANGE_HIGH_3_TEMP:
                        case SIGNAL_OU_HEAT_EXCHANGE_HIGH_4_TEMP:
                        case SIGNAL_OU_TEMP:
                        case SIGNAL_OU_DISCHARGE_PIPE_TEMP_1:
                        case SIGNAL_OU_DISCHARGE_PIPE_TEMP_2:
                        case SIGNAL_OU_CRACNKCASE_1_TEMP:
                        case SIGNAL_OU_CRACNKCASE_2_TEMP:
                        case SIGNAL_OU_COMPRESSOR_1_CURRENT:
                        case SIGNAL_OU_COMPRESSOR_2_CURRENT:
                        case SIGNAL_OU_HIGH_PRESSURE:
                        case SIGNAL_OU_LOW_PRESSURE:
                            if (TypeUtils.CheckFloat(valueString, out value, 0f, 65535f))
                            {
                                lineString = idString + "=" + value.ToString();
                            }
                            break;

                    }
                else
                    switch (mhObject.SignalIndex)
                    {
                        // Reached only when the outdoor index is -1 and the indoor index is not.
                        case SIGNAL_IU_STATUS:
                        case SIGNAL_IU_ONOFF_C:
                        case SIGNAL_IU_ONOFF_S:
                        case SIGNAL_IU_LOCK_C:
                        case SIGNAL_IU_LOCK_S:
                        case SIGNAL_IU_FILTER_SIGN_STATUS:
                        case SIGNAL_IU_COMPRESSOR_STATUS:
                        case SIGNAL_IU_THERMO_ONOFF:
                            if (TypeUtils.CheckInteger(valueString, out intValue, 0, 1))
                            {
                                lineString = idString + "=" + intValue.ToString();
                            }
                            break;
                        case SIGNAL_IU_MODE_C:
                        case SIGNAL_IU_MODE_S:
                        case SIGNAL_IU_VANE_POSITION_C:
                        case SIGNAL_IU_VANE_POSITION_S:
                            if (TypeUtils.CheckInteger(valueString, out intValue, 0, 4))
                            {
                                lineString = idString + "=" + intValue.ToString();
                            }
                            break;
                        case SIGNAL_IU_SETPOINT_C:
                        case SIGNAL_IU_SETPOINT_S:
                            switch (temperatureMode)
                            {
                                case MHITemperatureMode.CELSIUS:
                                    if (TypeUtils.CheckFloat(valueString, out value, 16f, 30f))
                                    {
                                        lineString = idString + "=" + value.ToString();
                                    }
                                    break;
                                case MHITemperatureMode.FAHRENHEITs:
                                    if (TypeUtils.CheckFloat(valueString, out value, 60f, 86f))
                                    {
                                        lineString = idString + "=" + value.ToString();
                                    }
                                    break;
                            }
                            break;
                        case SIGNAL_IU_FANSPEED_C:
                        case SIGNAL_IU_FANSPEED_S:
                            if (TypeUtils.CheckInteger(valueString, out intValue, 0, 3))
                            {
                                lineString = idString + "=" + intValue.ToString();
                            }
                            break;
                        // Room temperature has a lower low bound than the setpoint: 0 in Celsius,
                        // 32 in Fahrenheit.
                        case SIGNAL_IU_ROOM_TEMP:
                            switch (temperatureMode)
                            {
                                case MHITemperatureMode.CELSIUS:
                                    if (TypeUtils.CheckFloat(valueString, out value, 0f, 30f))
                                    {
                                        lineString = idString + "=" + value.ToString();
                                    }
                                    break;
                                case MHITemperatureMode.FAHRENHEITs:
                                    if (TypeUtils.CheckFloat(valueString, out value, 32f, 86f))
                                    {
                                        lineString = idString + "=" + value.ToString();
                                    }
                                    break;
                            }
                            break;
                        case SIGNAL_IU_ERROR_CODE:
                        case SIGNAL_IU_DECISION_FREQ_STATUS:
                        case SIGNAL_IU_DEMAND_FREQ_STATUS:
                            if (TypeUtils.CheckInteger(valueString, out intValue, 0, 255))
                            {
                                lineString = idString + "=" + intValue.ToString();
                            }
                            break;
                        case SIGNAL_IU_EXP_VALVE_STATUS:
                            if (TypeUtils.CheckInteger(valueString, out intValue, 0, 999))
                            {
                                lineString = idString + "=" + intValue.ToString();
                            }
                            break;
                        // Both bounds are 1, so the reset commands pass only the value 1.
                        case SIGNAL_IU_FILTER_SIGN_RESET:
                        case SIGNAL_IU_RC_ERROR_RESET:
                            if (TypeUtils.CheckInteger(valueString, out intValue, 1, 1))
                            {
                                lineString = idString + "=" + intValue.ToString();
                            }
                            break;
                        case SIGNAL_IU_HEAT_EXCHANGE_LOW_1_TEMP:
                        case SIGNAL_IU_HEAT_EXCHANGE_LOW_2_TEMP:
                        case SIGNAL_IU_HEAT_EXCHANGE_LOW_3_TEMP:
                            if (TypeUtils.CheckFloat(valueString, out value, 0f, 65535f))
                            {
                                lineString = idString + "=" + value.ToString();
                            }
                            break;
                        // The Fahrenheit bounds are the Celsius ones converted: 0 gives 32 and 127
                        // × 1.8 + 32 = 260.6.
                        case SIGNAL_IU_REFERENCE_TEMP:
                            switch (temperatureMode)
                            {
                                case MHITemperatureMode.CELSIUS:
                                    if (TypeUtils.CheckFloat(valueString, out value, 0f, 127f))
                                    {
                                        lineString = idString + "=" + value.ToString();
                                    }
                                    break;
                                case MHITemperatureMode.FAHRENHEITs:
                                    if (TypeUtils.CheckFloat(valueString, out value, 32f, 260.6f))
                                    {
                                        lineString = idString + "=" + value.ToString();
                                    }
                                    break;
                            }
                            break;
                    }
                return lineString;
            }
            catch
            {
                // Any exception, such as from a null mhObject whose SignalIndex is read while
                // building the ID, gives an empty line, the same as a rejected value.
                return "";
            }
        }
        #endregion

        #region SignalGeneratorFuncions
        /// <summary>
        /// Turns a group name written by MhObject.GenerateRow back into a 0-based unit index: it
        /// takes the text after the "Unit " prefix, up to " -" when a description follows, and
        /// subtracts one. "Unit 3 - Hall" and "Unit 3" both give 2, and "-" gives -1. Text that is
        /// not a number there makes Convert.ToInt16 throw.
        /// </summary>
        public static short GetIndexFromGroupName(string value)
        {
            short returnValue = -1;
            var unitNameLength = NAME_UNIT.Length;

            if (value != "-")
                returnValue = !value.Contains("-")
                    ? (short)(Convert.ToInt16(value.Substring(unitNameLength)) - 1)
                    : (short)(Convert.ToInt16(value.Substring(unitNameLength, value.IndexOf(" -") - unitNameLength)) - 1);

            return returnValue;
        }

        /// <summary>
        /// Only the legacy 5.x HVAC mode datapoint has a legend; every other datapoint type gets an
        /// empty string.
        /// </summary>
        internal static object GetDPTDescription(BaseDptHvac dpt)
        {
            return dpt == BaseDptHvac.DPT_5X_LEG_ME ? "Legacy 5.x - (0-Cool, 1-Heat, 2-Fan, 3-Dry, 4-Auto)" : "";
        }
        #endregion

        #region Units
        /// <summary>
        /// Returns false and logs the line when it fails validation. Otherwise it returns true,
        /// even when the unit is dropped as a duplicate because the list for its side already holds
        /// a unit with the same address, so scanning the same line twice adds it once.
        /// </summary>
        public static bool ParseScannedUnit(string line, System.Collections.Generic.List<MhUnit> _scannedIuUnits, System.Collections.Generic.List<MhUnit> _scannedOuUnits)
        {
            bool isIndoor;

            if (!ValidateScanStringLine(line, out isIndoor))
            {
                SessionLog.WriteError(string.Format(Properties.Resources.error_parseScannedIUUnit, line), 0);
                return false;
            }

            // Field 3 (0-based) holds the unit address that ValidateScanStringLine has already
            // checked.
            var values = line.Split(':');

            // Index and the "Indoor Unit n" or "Outdoor Unit n" name come from the list count
            // before adding, so the first indoor unit gets Index 0 and "Indoor Unit 1"; the
            // address for the other side is set to -1.
            MhUnit newUnit = new MhUnit
            {
                Index = isIndoor ? _scannedIuUnits.Count : _scannedOuUnits.Count,
                IsIndoor = isIndoor,
                OutdoorUnitAddress = !isIndoor ? Convert.ToInt32(TypeUtils.ParseParameter(values[3])) : -1,
                IndoorUnitAddress = isIndoor ? Convert.ToInt32(TypeUtils.ParseParameter(values[3])) : -1,
                Description = isIndoor ? "Indoor Unit " + (_scannedIuUnits.Count + 1) : "Outdoor Unit " + (_scannedOuUnits.Count + 1),
                Enabled = true,
                MeterIndex = -1
            };

            if (isIndoor)
            {
                if (!_scannedIuUnits.Exists(x => x.IndoorUnitAddress == newUnit.IndoorUnitAddress))
                {
                    _scannedIuUnits.Add(newUnit);
                }
            }
            else
            {
                if (!_scannedOuUnits.Exists(x => x.OutdoorUnitAddress == newUnit.OutdoorUnitAddress))
                {
                    _scannedOuUnits.Add(newUnit);
                }
            }

            return true;
        }

        /// <summary>
        /// A line is indoor when "IU" appears anywhere in it. An indoor line needs at least five
        /// colon-separated fields and an address from 0 to 0x80 (128); any other line needs at
        /// least four fields and an address from 0 to SIGNAL_CONSUM_YESTERDAY (35). Empty, short,
        /// non-numeric or out-of-range lines give false, as does any exception, which is logged.
        /// </summary>
        private static bool ValidateScanStringLine(string line, out bool isIndoor)
        {
            // Set before the checks so the out value is defined on every return; an empty line
            // leaves it true.
            isIndoor = true;

            try
            {
                if (string.IsNullOrEmpty(line))
                {
                    return false;
                }

                int auxInt, minElements, maxAddr;

                var values = line.Split(':');

                if (line.Contains("IU"))
                {
                    minElements = 5;
                    maxAddr = 0x80;
                    isIndoor = true;
                }
                else
                {
                    minElements = 4;
                    maxAddr = SIGNAL_CONSUM_YESTERDAY;
                    isIndoor = false;
                }

                if (values.Count() < minElements)
                {
                    return false;
                }

                // ParseScannedUnit converts the same TypeUtils.ParseParameter(values[3]) text
                // again, so this check is what keeps its Convert.ToInt32 from failing.
                if (!int.TryParse(TypeUtils.ParseParameter(values[3]), out auxInt))
                {
                    return false;
                }

                if (auxInt < 0 || auxInt > maxAddr)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }

            return true;
        }
        #endregion

        #region SignalViewerHelpers
        /// <summary>
        /// Returns the legend or unit text for a signal. Unlike CreateSignalViewerLineNoPrefix,
        /// this method tests the indoor index first, so a signal with both indices set is read
        /// against the indoor table here. Unknown signals give null.
        /// </summary>
        internal static string GetSignalAllowedValues(int signalIndex, int ouIndex, int iuIndex, MHITemperatureMode tempMode)
        {
            if (iuIndex != -1)
            {
                switch (signalIndex)
                {
                    case SIGNAL_IU_STATUS:
                        return "0-No error, 1-Error";
                    case SIGNAL_IU_ONOFF_S:
                    case SIGNAL_IU_THERMO_ONOFF:
                    case SIGNAL_IU_ONOFF_C:
                        return "0-Off, 1-On";
                    case SIGNAL_IU_MODE_S:
                    case SIGNAL_IU_MODE_C:
                        return "0-Cool, 1-Heat, 2-Fan, 3-Auto, 4-Dry";
                    case SIGNAL_IU_SETPOINT_C:
                    case SIGNAL_IU_SETPOINT_S:
                        switch (tempMode)
                        {
                            case MHITemperatureMode.CELSIUS:
                                return "16..30ºC";
                            case MHITemperatureMode.FAHRENHEITs:
                                return "60..86ºF";
                        }
                        break;
                    case SIGNAL_IU_FANSPEED_S:
                    case SIGNAL_IU_FANSPEED_C:
                        return "0-Low, 1-Medium, 2-High, 3-Powerful";
                    case SIGNAL_IU_LOCK_C:
                    case SIGNAL_IU_LOCK_S:
                        return "0-Unlock, 1-Lock";
                    case SIGNAL_IU_VANE_POSITION_C:
                    case SIGNAL_IU_VANE_POSITION_S:
                        return "0-Swing, 1-Pos1, 2-Pos2, 3-Pos3, 4-Pos4";
                    case SIGNAL_IU_ROOM_TEMP:
                        switch (tempMode)
                        {
                            case MHITemperatureMode.CELSIUS:
                                return "0..30ºC";
                            case MHITemperatureMode.FAHRENHEITs:
                                return "32..86ºF";
                        }
                        break;
                    case SIGNAL_IU_FILTER_SIGN_STATUS:
                    case SIGNAL_IU_COMPRESSOR_STATUS:
                        return "0-Off, 1-On";
                    case SIGNAL_IU_ERROR_CODE:
                        return "0-No Error, X-Error(1..99)";// 1..99

                    case SIGNAL_IU_FILTER_SIGN_RESET:
                    case SIGNAL_IU_RC_ERROR_RESET:
                        return "1-Reset";
                    case SIGNAL_IU_EXP_VALVE_STATUS:
                        return "000..999";
                    case SIGNAL_IU_DECISION_FREQ_STATUS:
                    case SIGNAL_IU_DEMAND_FREQ_STATUS:
                        return "0..255Hz";
                    case SIGNAL_IU_HEAT_EXCHANGE_LOW_1_TEMP:
                    case SIGNAL_IU_HEAT_EXCHANGE_LOW_2_TEMP:
                    case SIGNAL_IU_HEAT_EXCHANGE_LOW_3_TEMP:
                        switch (tempMode)
                        {
                            case MHITemperatureMode.CELSIUS:
                                return "ºC";
                            case MHITemperatureMode.FAHRENHEITs:
                                return "ºF";
                        }
                        break;
                    case SIGNAL_IU_REFERENCE_TEMP:
                        switch (tempMode)
                        {
                            case MHITemperatureMode.CELSIUS:
                                return "0..127ºC";
                            case MHITemperatureMode.FAHRENHEITs:
                                return "32..260,6ºF";
                        }
                        break;
                    default:
                        return null;
                }
            }
            else if (ouIndex != -1)
            {
                switch (signalIndex)
                {
                    case SIGNAL_OU_COMPRESSSOR_1_FREQ:
                        return "Hz";
                    case SIGNAL_OU_COMPRESSSOR_2_FREQ:
                        return "Hz";
                    case SIGNAL_OU_HEAT_EXCHANGE_LOW_1_TEMP:
                    case SIGNAL_OU_HEAT_EXCHANGE_LOW_2_TEMP:
                    case SIGNAL_OU_HEAT_EXCHANGE_LOW_3_TEMP:
                    case SIGNAL_OU_HEAT_EXCHANGE_LOW_4_TEMP:
                    case SIGNAL_OU_HEAT_EXCHANGE_HIGH_1_TEMP:
                    case SIGNAL_OU_HEAT_EXCHANGE_HIGH_2_TEMP:
                    case SIGNAL_OU_HEAT_EXCHANGE_HIGH_3_TEMP:
                    case SIGNAL_OU_HEAT_EXCHANGE_HIGH_4_TEMP:
                    case SIGNAL_OU_TEMP:
                    case SIGNAL_OU_DISCHARGE_PIPE_TEMP_1:
                    case SIGNAL_OU_DISCHARGE_PIPE_TEMP_2:
                    case SIGNAL_OU_CRACNKCASE_1_TEMP:
                    case SIGNAL_OU_CRACNKCASE_2_TEMP:
                        switch (tempMode)
                        {
                            case MHITemperatureMode.CELSIUS:
                                return "ºC";
                            case MHITemperatureMode.FAHRENHEITs:
                                return "ºF";
                        }
                        break;
                    case SIGNAL_OU_COMPRESSOR_1_CURRENT:
                        return "A";
                    case SIGNAL_OU_COMPRESSOR_2_CURRENT:
                        return "A";
                    case SIGNAL_OU_HIGH_PRESSURE:
                        return "MPa";
                    case SIGNAL_OU_LOW_PRESSURE:
                        return "MPa";
                    default:
                        return null;
                }
            }
            else
            {
                // Both indices -1: the group signals.
                switch (signalIndex)
                {
                    case SIGNAL_ALL_STATUS:
                        return "0-No Error, 1-Failure";
                    case SIGNAL_ALL_ONOFF:
                        return "0-Off, 1-On";
                    case SIGNAL_ALL_MODE:
                        return "0-Cool, 1-Heat, 2-Fan, 3-Auto, 4-Dry";
                    case SIGNAL_ALL_SETPOINT:
                        switch (tempMode)
                        {
                            case MHITemperatureMode.CELSIUS:
                                return "16..30ºC";
                            case MHITemperatureMode.FAHRENHEITs:
                                return "60..86ºF";
                        }
                        break;
                    case SIGNAL_ALL_FANSPEED:
                        return "0-Low, 1-Medium, 2-High, 3-Powerful";
                    case SIGNAL_ALL_LOCK:
                        return "1-Lock, 0-Unlock";
                    default:
                        return null;
                }
            }
            // Reached only when a temperature switch matched neither mode, which gives an empty
            // string rather than null.
            return "";
        }

        /// <summary>
        /// Node numbers are 1-based: signal index 0 is node 1.
        /// </summary>
        internal static int GetSignalNodeNumber(int signalIndex)
        {
            return signalIndex + 1;
        }

        /// <summary>
        /// Compares Enabled, Description, Index, both addresses and IsIndoor; MeterIndex is not
        /// compared, so units that differ only there count as equal. Both arguments must be
        /// non-null.
        /// </summary>
        internal static bool MHUnitsEqual(MhUnit unit1, MhUnit unit2)
        {
            if (unit1.Enabled != unit2.Enabled)
            {
                return false;
            }

            if (unit1.Description != unit2.Description)
            {
                return false;
            }

            if (unit1.Index != unit2.Index)
            {
                return false;
            }

            if (unit1.IndoorUnitAddress != unit2.IndoorUnitAddress)
            {
                return false;
            }

            if (unit1.OutdoorUnitAddress != unit2.OutdoorUnitAddress)
            {
                return false;
            }

            if (unit1.IsIndoor != unit2.IsIndoor)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Position in the enabled list of the unit whose MhUnit.Index equals the object's IUIndex;
        /// List.FindIndex gives -1 when that unit is not in the list.
        /// </summary>
        internal static int GetRelativeIUIndex(MhObject relatedHSObject, System.Collections.Generic.List<MhUnit> _enabledIUUnits)
        {
            return _enabledIUUnits.FindIndex(x => x.Index == relatedHSObject.IUIndex);
        }

        internal static int GetRelativeOUIndex(MhObject relatedHSObject, System.Collections.Generic.List<MhUnit> _enabledOUUnits)
        {
            return _enabledOUUnits.FindIndex(x => x.Index == relatedHSObject.OUIndex);
        }

        /// <summary>
        /// Group signals set 0x8000 and add the signal index. Outdoor signals set 0x4000 and add
        /// the sorted outdoor index times 128. Indoor signals add the sorted indoor index times 128
        /// and set no flag bit. The indoor branch is taken whenever an indoor index is given.
        /// Outdoor unit 1 with SIGNAL_OU_TEMP (10) gives 0x4000 + 128 + 10 = 16522 (0x408A).
        /// </summary>
        public static int ConstructMHExternalID(MhObject relatedMHObject, int sortedIUIndex = -1, int sortedOUIndex = -1, bool isControl = false)
        {
            var idxExternal = 0;
            if (sortedIUIndex == -1 && sortedOUIndex == -1)
            {
                idxExternal = unchecked(0x8000);
                idxExternal += relatedMHObject.SignalIndex;
            }
            else if (sortedIUIndex == -1 && sortedOUIndex != -1)
            {
                idxExternal = unchecked(0x8000 >> 1);
                idxExternal += sortedOUIndex << 7;
                idxExternal += relatedMHObject.SignalIndex;
            }
            else
            {
                idxExternal += sortedIUIndex << 7;
                if (isControl)
                {
                    // idxExternal already holds the unit offset; the helper adds only the signal
                    // part.
                    idxExternal = GetExternalSignalControlIndex(relatedMHObject, idxExternal);
                }
                else
                {
                    idxExternal += relatedMHObject.SignalIndex;
                }
            }

            return idxExternal;
        }

        /// <summary>
        /// Meter IDs set both 0x8000 and 0x4000 and give each meter a 64-wide slot: meter 1 with
        /// signal 1 gives 49152 + 64 + 1 = 49217 (0xC041).
        /// </summary>
        public static int ConstructMhExternalID(int signalIndex, int meterIndex)
        {
            return unchecked(0x8000 + 0x4000) + (meterIndex << 6) + signalIndex;
        }

        /// <summary>
        /// Each indoor status signal (_S) adds the index of its control partner, one lower, e.g.
        /// SIGNAL_IU_FANSPEED_S (8) adds 7, so it gets the same ID as SIGNAL_IU_FANSPEED_C. All
        /// other signals add their own index.
        /// </summary>
        private static int GetExternalSignalControlIndex(MhObject relatedMHObject, int idxExternal)
        {
            switch (relatedMHObject.SignalIndex)
            {
                case SIGNAL_IU_FANSPEED_S:
                case SIGNAL_IU_SETPOINT_S:
                case SIGNAL_IU_ONOFF_S:
                case SIGNAL_IU_VANE_POSITION_S:
                case SIGNAL_IU_MODE_S:
                case SIGNAL_IU_LOCK_S:
                    idxExternal += relatedMHObject.SignalIndex - 1;
                    break;
                default:
                    idxExternal += relatedMHObject.SignalIndex;
                    break;
            }

            return idxExternal;
        }

        /// <summary>
        /// Display name of this protocol; GetMHPrefix gives its short prefix.
        /// </summary>
        internal static object GetMHName()
        {
            return "Mitsubishi Heavy Industries";
        }

        internal static object GetMHPrefix()
        {
            return "MH";
        }
        #endregion
    }
}
