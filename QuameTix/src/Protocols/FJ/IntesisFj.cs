/*
 * Builds and reads the identifiers and display text for air conditioning signals: indoor units,
 * outdoor units, system-wide signals and electric meters. ConstructFJExternalID packs a unit's
 * indoor flag, air unit ID and signal index into one integer. CreateSignalVieweLineNoPrefix writes
 * that integer as eight hex digits, followed by "=" and a value. The other static helpers convert
 * between unit indices and display strings, pair control and status signals, and give
 * allowed-value text and node numbers for each signal index. DefaultAirUnit holds a default
 * parameter list and looks up, compares and updates parameters by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuameTix.Protocols.FJ
{
    /// <summary>
    /// Static helpers that keep no state of their own; the result of each depends only on its
    /// arguments. CreateSignalVieweLineNoPrefix can show a message box, and it and the air unit
    /// description and type lookups write to SessionLog on failure.
    /// </summary>
    public static class IntesisFj
    {
        #region Signal index definitions

        /// <summary>
        /// Numbering starts again at zero in each signal group, so the same number names a system,
        /// an outdoor and an indoor signal. Callers must know which kind of object a number belongs
        /// to, as GetSignalAllowedValues does through its iuIndex and ouIndex arguments.
        /// </summary>
        public const int SIGNAL_ALL_ES_SETTING = 0x00;
        public const int SIGNAL_ALL_ES_CONTROL = 0x01;
        public const int SIGNAL_ALL_ERROR_STATUS = 0x02;
        public const int SIGNAL_ALL_ERRORCODE_STATUS = 0x03;
        public const int SIGNAL_ALL_BATCH_ONOFF = 0x04;
        public const int SIGNAL_ALL_BATCH_MODE = 0x05;
        public const int SIGNAL_ALL_BATCH_FANSPEED = 0x06;
        public const int SIGNAL_ALL_BATCH_SETPOINT = 0x07;
        public const int SIGNAL_ALL_BATCH_RC_DISABLE = 0x08;

        /// <summary>
        /// Outdoor unit indices. GetStatusSignalFromControl has no mapping for these, so it returns
        /// -1 for every outdoor signal.
        /// </summary>
        public const int SIGNAL_OU_C_CAPACITYSAVE = 0x00;
        public const int SIGNAL_OU_S_CAPACITYSAVE = 0x01;
        public const int SIGNAL_OU_C_FORCEDOFF = 0x02;
        public const int SIGNAL_OU_S_FORCEDOFF = 0x03;
        public const int SIGNAL_OU_C_LOWNOISE = 0x04;
        public const int SIGNAL_OU_S_LOWNOISE = 0x05;
        public const int SIGNAL_OU_S_ERROR = 0x06;
        public const int SIGNAL_OU_S_ERRORCODE = 0x07;

        /// <summary>
        /// Indoor unit indices. ConstructFJExternalID adds the index to the air unit ID shifted
        /// left by 6 bits, so indices must stay below 64 or they run into the unit field. Control
        /// and status pairs are mapped case by case in GetStatusSignalFromControl and
        /// GetControlSignalFromStatus, not by arithmetic.
        /// </summary>
        public const int SIGNAL_IU_S_EXIST = 0x00;
        public const int SIGNAL_IU_C_ONOFF = 0x01;
        public const int SIGNAL_IU_S_ONOFF = 0x02;
        public const int SIGNAL_IU_C_OPMODE = 0x03;
        public const int SIGNAL_IU_S_OPMODE = 0x04;
        public const int SIGNAL_IU_C_FANSPEED = 0x05;
        public const int SIGNAL_IU_S_FANSPEED = 0x06;
        public const int SIGNAL_IU_C_AIRFLOWVT = 0x07;
        public const int SIGNAL_IU_S_AIRFLOWVT = 0x08;
        public const int SIGNAL_IU_C_AIRFLOWHT = 0x09;
        public const int SIGNAL_IU_S_AIRFLOWHT = 0x0A;
        public const int SIGNAL_IU_C_SETTEMP = 0x0B;
        public const int SIGNAL_IU_S_SETTEMP = 0x0C;
        public const int SIGNAL_IU_S_SPACETEMP = 0x0D;
        public const int SIGNAL_IU_C_RCPROHIBITION = 0x0E;
        public const int SIGNAL_IU_S_RCPROHIBITION = 0x0F;
        public const int SIGNAL_IU_C_THERMOSTATOFF = 0x10;
        public const int SIGNAL_IU_S_THERMOSTATOFF = 0x11;
        public const int SIGNAL_IU_C_RESETFILTER = 0x12;
        public const int SIGNAL_IU_S_FILTERSIGN = 0x13;
        public const int SIGNAL_IU_S_EMERGENCY = 0x14;
        public const int SIGNAL_IU_S_ERROR = 0x15;
        public const int SIGNAL_IU_S_ERRORSTATUS = 0x16;
        public const int SIGNAL_IU_C_TEMPLIMVALID = 0x17;
        public const int SIGNAL_IU_S_TEMPLIMVALID = 0x18;
        public const int SIGNAL_IU_C_AUTOTEMPLOWLIM = 0x19;
        public const int SIGNAL_IU_S_AUTOTEMPLOWLIM = 0x1A;
        public const int SIGNAL_IU_C_AUTOTEMPHIGHLIM = 0x1B;
        public const int SIGNAL_IU_S_AUTOTEMPHIGHLIM = 0x1C;
        public const int SIGNAL_IU_C_COOLTEMPLOWLIM = 0x1D;
        public const int SIGNAL_IU_S_COOLTEMPLOWLIM = 0x1E;
        public const int SIGNAL_IU_C_COOLTEMPHIGHIM = 0x1F;
        public const int SIGNAL_IU_S_COOLTEMPHIGHIM = 0x20;
        public const int SIGNAL_IU_C_HEATTEMPLOWLIM = 0x21;
        public const int SIGNAL_IU_S_HEATTEMPLOWLIM = 0x22;
        public const int SIGNAL_IU_C_HEATTEMPHIGHIM = 0x23;
        public const int SIGNAL_IU_S_HEATTEMPHIGHIM = 0x24;
        public const int SIGNAL_IU_C_ONOFF_COOL = 0x25;
        public const int SIGNAL_IU_C_ONOFF_HEAT = 0x26;
        public const int SIGNAL_IU_C_KNX_AMBTEMP = 0x27;
        public const int SIGNAL_IU_RCD_ALL = 0x28;
        public const int SIGNAL_IU_RCD_ONOFF = 0x29;
        public const int SIGNAL_IU_RCD_MODE = 0x2A;
        public const int SIGNAL_IU_RCD_SETPOINT = 0x2B;
        public const int SIGNAL_IU_S_MANAGED_MODE = 0x2C;

        /// <summary>
        /// Consumption indices carry on from the indoor numbering, and GetSignalNodeNumber handles
        /// them only in its indoor branch.
        /// </summary>
        public const int SIGNAL_CONSUM_TOTAL_HEAT = 0x2D;
        public const int SIGNAL_CONSUM_TODAY_HEAT = 0x2E;
        public const int SIGNAL_CONSUM_YESTERDAY_HEAT = 0x2F;
        public const int SIGNAL_CONSUM_TOTAL_COOL = 0x30;
        public const int SIGNAL_CONSUM_TODAY_COOL = 0x31;
        public const int SIGNAL_CONSUM_YESTERDAY_COOL = 0x32;
        public const int SIGNAL_CONSUM_TOTAL = 0x33;
        public const int SIGNAL_CONSUM_TODAY = 0x34;
        public const int SIGNAL_CONSUM_YESTERDAY = 0x35;

        /// <summary>
        /// Meter signal indices, passed as signalIndex to the two-argument ConstructFJExternalID.
        /// </summary>
        public const int SIGNAL_ENERGY_CONS_INPUT_INC = 0x00;
        public const int SIGNAL_ENERGY_CONS_INPUT_ABS = 0x01;

        #endregion

        #region Name definitions

        /// <summary>
        /// Prefixes of unit display names. GetAirUnitIndexFromString skips a prefix by its length
        /// to reach the number that follows, so changing this text changes how names are parsed.
        /// </summary>
        public const string NAME_OU = "Outdoor Unit ";
        public const string NAME_IU = "Indoor Unit ";
        public const string NAME_UNIT = "Unit ";

        #endregion

        #region Signal line creation

        /// <summary>
        /// Returns "&lt;8 hex digit ID&gt;=&lt;value&gt;" for the signal of fjObject. The return is
        /// an empty string when valueString is not a number or when anything throws, so a caller
        /// cannot tell those two failures apart.
        /// </summary>
        public static string CreateSignalVieweLineNoPrefix(FJObject fjObject, string valueString, bool forceStatusSignal = false)
        {
            try
            {
                string updateValueString = "";
                float floatValue = 0;

                // Example: an indoor object with AirUnitID 3 and SignalIndex 0x0B (a control
                // signal), with forceStatusSignal true, is given status index 0x0C and ID 0x80CC.
                string ExternalID = ConstructFJExternalID(fjObject, forceStatusSignal).ToString("X");
                // ToString("X") drops leading zeros, so padding fixes the width at eight digits;
                // 0x80CC becomes "000080CC".
                ExternalID = ExternalID.PadLeft(8, '0');

                // Checks that the value is valid
                if (!float.TryParse(valueString, out floatValue))
                {
                    // Uses the first open form as the owner of the dialog. If no form is open, the
                    // index throws and the catch below logs the error instead.
                    MetroFramework.MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], Properties.Resources.message_fj_invalidValue, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return "";
                }

                // float.ToString() follows the current culture, which may use a comma as the
                // decimal separator. The replace turns "21,5" into "21.5", so the line reads
                // "000080CC=21.5".
                updateValueString = ExternalID + "=" + floatValue.ToString().Replace(",",".");
                
                return updateValueString;
            }
            catch (Exception ex)
            {
                // Exceptions from a null fjObject or from the form lookup end here as well, and
                // the result is the same empty string as for an invalid value.
                SessionLog.WriteError("CreateSignalVieweLineNoPrefix error while creating updatevalueline. Error: " + ex.Message);
                return "";
            }
        }

        #endregion

        #region HEX construction and helpers

        /// <summary>
        /// Returns the ExternalID field for a normal, non-virtual signal.
        /// </summary>
        /// <param name="relatedFJObject">The object related to this signal</param>
        /// <param name="forceStatusSignal">Set this to true to force a Status signal of the selected Control signal</param>
        public static int ConstructFJExternalID(FJObject relatedFJObject, bool forceStatusSignal = false)
        {
            int ret = 0;
            if (!relatedFJObject.IsVirtual)
            {
                // SIGNAL_IU_S_RCPROHIBITION is 15, so the shift puts indoor signals at bit 0x8000
                // and leaves that bit clear for outdoor signals.
                int signalType = ((relatedFJObject.IsIndoorSignal) ? 1 : 0) << IntesisFj.SIGNAL_IU_S_RCPROHIBITION;
                // The air unit ID sits from bit 6 upward. The signal index is not masked, so the
                // fields stay apart only while the index is below 64.
                int airUnitID = relatedFJObject.AirUnitID << 6;
                int signalIndex = 0;

                // GetStatusSignalFromControl returns -1 for outdoor signals and for indoor signals
                // that have no status partner. The check below then falls back to the original
                // index.
                if (forceStatusSignal)
                    signalIndex = GetStatusSignalFromControl(relatedFJObject.SignalIndex, relatedFJObject.IsIndoorSignal);
                else
                    signalIndex = relatedFJObject.SignalIndex;

                // If there's no Status signal for the selected Control signal, use the Control signal anyway
                if (signalIndex == -1)
                    signalIndex = relatedFJObject.SignalIndex;

                // Because the fields do not overlap, adding them works like OR. Indoor, unit 3,
                // index 0x0C: 32768 + 192 + 12 = 32972 = 0x80CC.
                ret = signalType + airUnitID + signalIndex;
            }
            else
            {
                // Virtual signals ignore the unit and the indoor flag. 65472 is 0xFFC0, and
                // masking with 63 keeps six bits, so results run from 0xFFC0 to 0xFFFF;
                // SignalIndex 5 gives 0xFFC5.
                ret = 65472 + (relatedFJObject.SignalIndex & 63);
            }
            return ret;
        }

        /// <summary>
        /// Returns the ExternalID field for an electric metering signal
        /// </summary>
        /// <param name="signalIndex">Signal to get</param>
        /// <param name="meterIndex">Index of the meter</param>
        public static int ConstructFJExternalID(int signalIndex, int meterIndex)
        {
            // Meter IDs start at 0x4000, with the meter index from bit 6 upward. Meter 2 with
            // SIGNAL_ENERGY_CONS_INPUT_ABS (1) gives 16384 + 128 + 1 = 16513 = 0x4081.
            return 16384 + (meterIndex << 6) + signalIndex;
        }

        /// <summary>
        /// True only when airUnitID is within range of allUnits and the unit at that position has
        /// Enabled set.
        /// </summary>
        public static bool EnabledAirUnit(int airUnitID, List<FjAirUnit> allUnits)
        {
            // Both 255 and -1 stand for no unit assigned and count as disabled.
            if (airUnitID == 255 || airUnitID == -1)
            {
                return false;
            }
            else
            {
                // The bound check stops an ID past the end of the list from throwing; such an ID
                // returns false.
                if (airUnitID < allUnits.Count)
                {
                    if (allUnits[airUnitID].Enabled)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the related string version of the index of the selected air unit. If the index is -1, return "-"
        /// </summary>
        internal static string GetStringFromAirUnitIndex(int airUnitID, List<FjAirUnit> _airUnits)
        {
            // Builds "<index>_<Description>", for example "3_" plus the description of unit 3. It
            // returns "-" for -1 and for an index at or past the end of the list.
            if (airUnitID == -1)
                return "-";

            if (airUnitID < _airUnits.Count)
                return airUnitID + "_" + _airUnits[airUnitID].Description;
            else
                return "-";
        }

        /// <summary>
        /// Parses a unit display name back into a list index and returns -1 for "-". A name with
        /// the "Unit " prefix gives its number unchanged. Indoor and outdoor prefixed names are
        /// one-based and are turned into zero-based indices, with outdoor units placed from 64
        /// upward.
        /// </summary>
        internal static int GetAirUnitIndexFromString(string value, bool isIndoor)
        {
            short airUnitID = -1;
            if (value != "-")
            {
                int startOffset;
                // "Unit 5" gives 5. With a suffix, as in "Unit 5 - Hall", the number is read up to
                // " -", which also gives 5. No offset or decrement applies in this branch.
                if (value.StartsWith(IntesisFj.NAME_UNIT))
                {
                    startOffset = NAME_UNIT.Length;

                    if (!value.Contains("-"))
                        airUnitID = Convert.ToInt16(value.Substring(startOffset));
                    else
                        airUnitID = Convert.ToInt16(value.Substring(startOffset, value.IndexOf(" -") - startOffset));
                }
                else
                {
                    // Which prefix length is skipped depends only on isIndoor; the text of the
                    // prefix is not checked here.
                    if (isIndoor)
                        startOffset = IntesisFj.NAME_IU.Length;
                    else
                        startOffset = IntesisFj.NAME_OU.Length;

                    if (!value.Contains("-"))
                        airUnitID = Convert.ToInt16(value.Substring(startOffset));
                    else
                        airUnitID = Convert.ToInt16(value.Substring(startOffset, value.IndexOf(" -") - startOffset));

                    // "Outdoor Unit 1" gives 1, plus 64 makes 65, and the decrement below makes
                    // 64. "Indoor Unit 3" gives 3, then 2.
                    if (!isIndoor)
                        airUnitID += 64;

                    airUnitID--;
                }
            }

            // The short result widens to int, so -1 passes through unchanged for "-".
            return airUnitID;
        }

        /// <summary>
        /// Only "IU" counts as indoor. "OU", "-" and any other text give false.
        /// </summary>
        internal static bool GetIsIndoorSignalFromString(string unitType)
        {
            switch (unitType)
            {
                case "IU":
                    return true;

                case "OU":
                    return false;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns the allowed-value text for a signal, or null when the index is not listed. An
        /// indoor index other than -1 takes precedence. Otherwise an outdoor index other than -1
        /// selects the outdoor table. When both are -1, the index is read as a system-wide signal.
        /// </summary>
        internal static string GetSignalAllowedValues(int signalIndex, int iuIndex, int ouIndex)
        {
            //Indoor Unit
            if (iuIndex != -1)
            {
                switch (signalIndex)
                {
                    case IntesisFj.SIGNAL_IU_S_EXIST:
                        return ("0-Not Exist, 1-Exist");

                    case IntesisFj.SIGNAL_IU_C_ONOFF:
                        return "0-OFF, 1-ON";

                    case IntesisFj.SIGNAL_IU_S_ONOFF:
                        return "0-OFF, 1-ON";

                    case IntesisFj.SIGNAL_IU_C_OPMODE:
                        return "0-Cool, 1-Heat, 2-Fan, 3-Dry, 4-Auto";

                    case IntesisFj.SIGNAL_IU_S_OPMODE:
                        return "0-Cool, 1-Heat, 2-Fan, 3-Dry, 4-Auto";

                    case IntesisFj.SIGNAL_IU_C_FANSPEED:
                        return "0-Low, 1-High, 2-Med, 3-Auto, 4-Quiet, 5-Med_Low, 6-Med_High";

                    case IntesisFj.SIGNAL_IU_S_FANSPEED:
                        return "0-Low, 1-High, 2-Med, 3-Auto, 4-Quiet, 5-Med_Low, 6-Med_High";

                    case IntesisFj.SIGNAL_IU_C_AIRFLOWVT:
                        return "0-Pos1, 1-Pos2, 2-Pos3, 3-Pos4, 4-Swing";

                    case IntesisFj.SIGNAL_IU_S_AIRFLOWVT:
                        return "0-Pos1, 1-Pos2, 2-Pos3, 3-Pos4, 4-Swing";

                    case IntesisFj.SIGNAL_IU_C_AIRFLOWHT:
                        return "0-Pos1, 1-Pos2, 2-Pos3, 3-Pos4, 4-Pos5, 5-Swing";

                    case IntesisFj.SIGNAL_IU_S_AIRFLOWHT:
                        return "0-Pos1, 1-Pos2, 2-Pos3, 3-Pos4, 4-Pos5, 5-Swing";

                    case IntesisFj.SIGNAL_IU_C_SETTEMP:
                        return "0.0 ~ 63.5(°C) – 30.0 ~ 148(°F)";

                    case IntesisFj.SIGNAL_IU_S_SETTEMP:
                        return "0.0 ~ 63.5(°C) – 30.0 ~ 148(°F)";

                    case IntesisFj.SIGNAL_IU_S_SPACETEMP:
                        return "0.0 ~ 63.5(°C) – 30.0 ~ 148(°F)";

                    case IntesisFj.SIGNAL_IU_C_RCPROHIBITION:
                        return "0 to 64 (check manual)";

                    case IntesisFj.SIGNAL_IU_S_RCPROHIBITION:
                        return "0 to 64 (check manual)";

                    case IntesisFj.SIGNAL_IU_C_THERMOSTATOFF:
                        return "0-Reset, 1-Set";

                    case IntesisFj.SIGNAL_IU_S_THERMOSTATOFF:
                        return "0-Reset, 1-Set";

                    case IntesisFj.SIGNAL_IU_C_RESETFILTER:
                        return "0-Reset, 1-Not Reset";

                    case IntesisFj.SIGNAL_IU_S_FILTERSIGN:
                        return "0-No sign, 1-Sign";

                    case IntesisFj.SIGNAL_IU_S_EMERGENCY:
                        return "0-Normal, 1-Stop";

                    case IntesisFj.SIGNAL_IU_S_ERROR:
                        return "0-Normal, 1-Fault";

                    case IntesisFj.SIGNAL_IU_S_ERRORSTATUS:
                        return "1 to 255 (check manual)";

                    case IntesisFj.SIGNAL_IU_C_TEMPLIMVALID:
                        return "0-Invalid, 1-Valid";

                    case IntesisFj.SIGNAL_IU_S_TEMPLIMVALID:
                        return "0-Invalid, 1-Valid";

                    case IntesisFj.SIGNAL_IU_C_AUTOTEMPLOWLIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";

                    case IntesisFj.SIGNAL_IU_S_AUTOTEMPLOWLIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";

                    case IntesisFj.SIGNAL_IU_C_AUTOTEMPHIGHLIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";

                    case IntesisFj.SIGNAL_IU_S_AUTOTEMPHIGHLIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";

                    case IntesisFj.SIGNAL_IU_C_COOLTEMPLOWLIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";

                    case IntesisFj.SIGNAL_IU_S_COOLTEMPLOWLIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";

                    case IntesisFj.SIGNAL_IU_C_COOLTEMPHIGHIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";

                    case IntesisFj.SIGNAL_IU_S_COOLTEMPHIGHIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";

                    case IntesisFj.SIGNAL_IU_C_HEATTEMPLOWLIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";

                    case IntesisFj.SIGNAL_IU_S_HEATTEMPLOWLIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";

                    case IntesisFj.SIGNAL_IU_C_HEATTEMPHIGHIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";

                    case IntesisFj.SIGNAL_IU_S_HEATTEMPHIGHIM:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";

                    case IntesisFj.SIGNAL_IU_C_ONOFF_COOL:
                        return "0-OFF, 1-ON & COOL";

                    case IntesisFj.SIGNAL_IU_C_ONOFF_HEAT:
                        return "0-OFF, 1-ON & HEAT";

                    case IntesisFj.SIGNAL_IU_C_KNX_AMBTEMP:
                        return "0.0 ~ 63.0(°C) – 30.0 ~ 147(°F)";

                    case IntesisFj.SIGNAL_IU_RCD_ALL:
                        return "0-Not Disabled, 1-Disabled";

                    case IntesisFj.SIGNAL_IU_RCD_ONOFF:
                        return "0-Not Disabled, 1-Disabled";

                    case IntesisFj.SIGNAL_IU_RCD_MODE:
                        return "0-Not Disabled, 1-Disabled";

                    case IntesisFj.SIGNAL_IU_RCD_SETPOINT:
                        return "0-Not Disabled, 1-Disabled";

                    case IntesisFj.SIGNAL_IU_S_MANAGED_MODE:
                        return "0-None, 1-Master, 2-Slave, 3-External";

                    default:
                        return null;
                }
            }
            //Outdoor Unit
            else if (ouIndex != -1)
            {
                switch (signalIndex)
                {
                    case IntesisFj.SIGNAL_OU_C_CAPACITYSAVE:
                        return "0-Not Set, 1-100%, 2-90%, 3-80%, 4-70%, 5-60%, 6-50%, 7-40%";

                    case IntesisFj.SIGNAL_OU_S_CAPACITYSAVE:
                        return "0-Not Set, 1-100%, 2-90%, 3-80%, 4-70%, 5-60%, 6-50%, 7-40%";

                    case IntesisFj.SIGNAL_OU_C_FORCEDOFF:
                        return "0-Reset, 1-Set";

                    case IntesisFj.SIGNAL_OU_S_FORCEDOFF:
                        return "0-Reset, 1-Set";

                    case IntesisFj.SIGNAL_OU_C_LOWNOISE:
                        return "0-Stop, 1-Lev1_Quiet, 2-Lev1_Ability, 3-Lev2_Quiet, 4-Lev2_Ability, 5-Lev3_Quiet, 6-Lev3_Ability";

                    case IntesisFj.SIGNAL_OU_S_LOWNOISE:
                        return "0 to 15 (check manual)";

                    case IntesisFj.SIGNAL_OU_S_ERROR:
                        return "0-Normal, 1-Fault";

                    case IntesisFj.SIGNAL_OU_S_ERRORCODE:
                        return "0-No Error, X-Error (1..255)";

                    default:
                        return null;
                }
            }
            else
            {
                // These case labels are the values of SIGNAL_ALL_ES_SETTING through
                // SIGNAL_ALL_BATCH_RC_DISABLE, written as literals.
                switch (signalIndex)
                {
                    //System - Energy Saving ON/OFF Setting
                    case 0x00:
                        return "0-Not Used, 1-Energy Saving";
                    //System - Energy Saving Control
                    case 0x01:
                        return "0-Not Used, 1-Energy Saving";
                    //System - Error Status (1)
                    case 0x02:
                        return "0-Normal, 1-Abnormal";
                    //System - Error Status (2)
                    case 0x03:
                        return "0-No Error, 1-Hardware Comm Error, 2-No Config Error";
                    //System - Batch ON/OFF Settings
                    case 0x04:
                        return "0-OFF, 1-ON";
                    //System - Batch Mode Setting
                    case 0x05:
                        return "0-Cool, 1-Heat, 2-Fan, 3-Dry, 4-Auto";
                    //System - Batch Fan Speed Settings
                    case 0x06:
                        return "0-Low, 1-High, 2-Med, 3-Auto, 4-Quiet, 5-Med_Low, 6-Med_High";
                    //System - Batch Temperature Settings
                    case 0x07:
                        return "0.0 ~ 63.5(°C) – 30.0 ~ 148(°F)";
                    //System - Batch Remote Control Display Settings
                    case 0x08:
                        return "0 to 64 (check manual)";
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Maps a signal index to a node number and returns -1 for signals not listed. A control
        /// signal and its status share one node; SETTEMP control and status both give 9.
        /// </summary>
        internal static int GetSignalNodeNumber(int signalIndex, bool isIndoor)
        {
            if (isIndoor)
            {
                switch (signalIndex)
                {
                    // Indoor signals not listed here, such as SIGNAL_IU_C_RESETFILTER,
                    // SIGNAL_IU_C_ONOFF_COOL and SIGNAL_IU_C_KNX_AMBTEMP, fall to the default and
                    // give -1.
                    case SIGNAL_IU_S_EXIST: return 3;
                    case SIGNAL_IU_C_ONOFF:
                    case SIGNAL_IU_S_ONOFF: return 4;
                    case SIGNAL_IU_C_OPMODE:
                    case SIGNAL_IU_S_OPMODE: return 5;
                    case SIGNAL_IU_C_FANSPEED:
                    case SIGNAL_IU_S_FANSPEED: return 6;
                    case SIGNAL_IU_C_AIRFLOWVT:
                    case SIGNAL_IU_S_AIRFLOWVT: return 7;
                    case SIGNAL_IU_C_AIRFLOWHT:
                    case SIGNAL_IU_S_AIRFLOWHT: return 8;
                    case SIGNAL_IU_C_SETTEMP:
                    case SIGNAL_IU_S_SETTEMP: return 9;
                    case SIGNAL_IU_S_SPACETEMP: return 10;
                    case SIGNAL_IU_C_RCPROHIBITION:
                    case SIGNAL_IU_S_RCPROHIBITION: return 11;
                    case SIGNAL_IU_C_THERMOSTATOFF:
                    case SIGNAL_IU_S_THERMOSTATOFF: return 12;
                    case SIGNAL_IU_S_FILTERSIGN: return 13;
                    case SIGNAL_IU_S_EMERGENCY: return 14;
                    case SIGNAL_IU_S_ERROR: return 15;
                    case SIGNAL_IU_S_ERRORSTATUS: return 16;
                    case SIGNAL_IU_C_TEMPLIMVALID:
                    case SIGNAL_IU_S_TEMPLIMVALID: return 17;
                    case SIGNAL_IU_C_AUTOTEMPLOWLIM:
                    case SIGNAL_IU_S_AUTOTEMPLOWLIM: return 18;
                    case SIGNAL_IU_C_AUTOTEMPHIGHLIM:
                    case SIGNAL_IU_S_AUTOTEMPHIGHLIM: return 19;
                    case SIGNAL_IU_C_COOLTEMPLOWLIM:
                    case SIGNAL_IU_S_COOLTEMPLOWLIM: return 20;
                    case SIGNAL_IU_C_COOLTEMPHIGHIM:
                    case SIGNAL_IU_S_COOLTEMPHIGHIM: return 21;
                    case SIGNAL_IU_C_HEATTEMPLOWLIM:
                    case SIGNAL_IU_S_HEATTEMPLOWLIM: return 22;
                    case SIGNAL_IU_C_HEATTEMPHIGHIM:
                    case SIGNAL_IU_S_HEATTEMPHIGHIM: return 23;
                    case SIGNAL_IU_RCD_ALL: return 53;
                    case SIGNAL_IU_RCD_ONOFF: return 54;
                    case SIGNAL_IU_RCD_MODE: return 55;
                    case SIGNAL_IU_RCD_SETPOINT: return 56;
                    case SIGNAL_IU_S_MANAGED_MODE: return 57;
                    case SIGNAL_CONSUM_TOTAL_HEAT: return 58;
                    case SIGNAL_CONSUM_TODAY_HEAT: return 59;
                    case SIGNAL_CONSUM_YESTERDAY_HEAT: return 61;
                    case SIGNAL_CONSUM_TOTAL_COOL: return 62;
                    case SIGNAL_CONSUM_TODAY_COOL: return 63;
                    case SIGNAL_CONSUM_YESTERDAY_COOL: return 64;
                    case SIGNAL_CONSUM_TOTAL: return 65;
                    case SIGNAL_CONSUM_TODAY: return 66;
                    case SIGNAL_CONSUM_YESTERDAY: return 67;
                    default: return -1;
                }
            }
            else
            {
                switch (signalIndex)
                {
                    // Only outdoor status indices are listed, so every outdoor control index gives
                    // -1.
                    case SIGNAL_OU_S_CAPACITYSAVE: return 3;
                    case SIGNAL_OU_S_FORCEDOFF: return 4;
                    case SIGNAL_OU_S_LOWNOISE: return 5;
                    case SIGNAL_OU_S_ERROR: return 6;
                    case SIGNAL_OU_S_ERRORCODE: return 7;
                    default: return -1;
                }
            }
        }

        /// <summary>
        /// Returns "-" for -1. Any index outside the list throws inside the try and is logged, and
        /// the result is also "-". The return type is object, so callers get a string boxed as
        /// object.
        /// </summary>
        internal static object GetAirUnitDescription(int airUnitID, List<FjAirUnit> _airUnits)
        {
            try
            {
                if (airUnitID == -1)
                    return "-";

                return _airUnits[airUnitID].Description;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return "-";
            }
        }

        /// <summary>
        /// Returns "IU", "OU" or "-", which are exactly the strings CheckUnitTypeString accepts. An
        /// index outside the list is logged and gives "-".
        /// </summary>
        internal static object GetAirUnitTypeString(int airUnitID, List<FjAirUnit> _airUnits)
        {
            try
            {
                if (airUnitID == -1)
                    return "-";

                if (_airUnits[airUnitID].IsIndoor == true)
                    return "IU";
                else
                    return "OU";
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return "-";
            }
        }

        /// <summary>
        /// The reverse of the indoor branch of GetStatusSignalFromControl. It has no indoor flag,
        /// so every input is read as an indoor index, and an index with no pair gives -1.
        /// </summary>
        internal static int GetControlSignalFromStatus(int statusSignal)
        {
            switch (statusSignal)
            {
                case IntesisFj.SIGNAL_IU_S_ONOFF:
                    return IntesisFj.SIGNAL_IU_C_ONOFF;
                case IntesisFj.SIGNAL_IU_S_OPMODE:
                    return IntesisFj.SIGNAL_IU_C_OPMODE;
                case IntesisFj.SIGNAL_IU_S_FANSPEED:
                    return IntesisFj.SIGNAL_IU_C_FANSPEED;
                case IntesisFj.SIGNAL_IU_S_AIRFLOWVT:
                    return IntesisFj.SIGNAL_IU_C_AIRFLOWVT;
                case IntesisFj.SIGNAL_IU_S_AIRFLOWHT:
                    return IntesisFj.SIGNAL_IU_C_AIRFLOWHT;
                case IntesisFj.SIGNAL_IU_S_SETTEMP:
                    return IntesisFj.SIGNAL_IU_C_SETTEMP;
                case IntesisFj.SIGNAL_IU_S_RCPROHIBITION:
                    return IntesisFj.SIGNAL_IU_C_RCPROHIBITION;
                case IntesisFj.SIGNAL_IU_S_THERMOSTATOFF:
                    return IntesisFj.SIGNAL_IU_C_THERMOSTATOFF;
                case IntesisFj.SIGNAL_IU_S_TEMPLIMVALID:
                    return IntesisFj.SIGNAL_IU_C_TEMPLIMVALID;
                case IntesisFj.SIGNAL_IU_S_AUTOTEMPLOWLIM:
                    return IntesisFj.SIGNAL_IU_C_AUTOTEMPLOWLIM;
                case IntesisFj.SIGNAL_IU_S_AUTOTEMPHIGHLIM:
                    return IntesisFj.SIGNAL_IU_C_AUTOTEMPHIGHLIM;
                case IntesisFj.SIGNAL_IU_S_COOLTEMPLOWLIM:
                    return IntesisFj.SIGNAL_IU_C_COOLTEMPLOWLIM;
                case IntesisFj.SIGNAL_IU_S_COOLTEMPHIGHIM:
                    return IntesisFj.SIGNAL_IU_C_COOLTEMPHIGHIM;
                case IntesisFj.SIGNAL_IU_S_HEATTEMPLOWLIM:
                    return IntesisFj.SIGNAL_IU_C_HEATTEMPLOWLIM;
                case IntesisFj.SIGNAL_IU_S_HEATTEMPHIGHIM:
                    return IntesisFj.SIGNAL_IU_C_HEATTEMPHIGHIM;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Gives the status partner of an indoor control signal, or -1. ConstructFJExternalID
        /// relies on that -1 to fall back to the control index.
        /// </summary>
        internal static int GetStatusSignalFromControl(int controlSignal, bool isIndoor)
        {
            if (isIndoor)
            {
                switch (controlSignal)
                {
                    case IntesisFj.SIGNAL_IU_C_ONOFF:
                        return IntesisFj.SIGNAL_IU_S_ONOFF;
                    case IntesisFj.SIGNAL_IU_C_OPMODE:
                        return IntesisFj.SIGNAL_IU_S_OPMODE;
                    case IntesisFj.SIGNAL_IU_C_FANSPEED:
                        return IntesisFj.SIGNAL_IU_S_FANSPEED;
                    case IntesisFj.SIGNAL_IU_C_AIRFLOWVT:
                        return IntesisFj.SIGNAL_IU_S_AIRFLOWVT;
                    case IntesisFj.SIGNAL_IU_C_AIRFLOWHT:
                        return IntesisFj.SIGNAL_IU_S_AIRFLOWHT;
                    case IntesisFj.SIGNAL_IU_C_SETTEMP:
                        return IntesisFj.SIGNAL_IU_S_SETTEMP;
                    case IntesisFj.SIGNAL_IU_C_RCPROHIBITION:
                        return IntesisFj.SIGNAL_IU_S_RCPROHIBITION;
                    case IntesisFj.SIGNAL_IU_C_THERMOSTATOFF:
                        return IntesisFj.SIGNAL_IU_S_THERMOSTATOFF;
                    case IntesisFj.SIGNAL_IU_C_TEMPLIMVALID:
                        return IntesisFj.SIGNAL_IU_S_TEMPLIMVALID;
                    case IntesisFj.SIGNAL_IU_C_AUTOTEMPLOWLIM:
                        return IntesisFj.SIGNAL_IU_S_AUTOTEMPLOWLIM;
                    case IntesisFj.SIGNAL_IU_C_AUTOTEMPHIGHLIM:
                        return IntesisFj.SIGNAL_IU_S_AUTOTEMPHIGHLIM;
                    case IntesisFj.SIGNAL_IU_C_COOLTEMPLOWLIM:
                        return IntesisFj.SIGNAL_IU_S_COOLTEMPLOWLIM;
                    case IntesisFj.SIGNAL_IU_C_COOLTEMPHIGHIM:
                        return IntesisFj.SIGNAL_IU_S_COOLTEMPHIGHIM;
                    case IntesisFj.SIGNAL_IU_C_HEATTEMPLOWLIM:
                        return IntesisFj.SIGNAL_IU_S_HEATTEMPLOWLIM;
                    case IntesisFj.SIGNAL_IU_C_HEATTEMPHIGHIM:
                        return IntesisFj.SIGNAL_IU_S_HEATTEMPHIGHIM;
                    default:
                        return -1;
                }
            }
            else
            {
                // Outdoor signals always give -1, so forcing a status signal has no effect on
                // outdoor IDs.
                return -1;
            }
        }

        /// <summary>
        /// Detects if a MED fan speed is available on the selected unit
        /// </summary>
        internal static bool MedFlagEnabled(FjAirUnit unit)
        {
            // Both HAS_FS_MEDLO and HAS_FS_MEDHI must be present with value 1. Either one alone,
            // or a missing entry, gives false.
            if (unit.ExtraParameters.Exists(x => (x.ParamName == "HAS_FS_MEDLO" && x.Value == 1)))
                if (unit.ExtraParameters.Exists(x => (x.ParamName == "HAS_FS_MEDHI" && x.Value == 1)))
                    return true;

            return false;
        }

        /// <summary>
        /// Accepts the three strings produced by GetAirUnitTypeString. The comparison is exact and
        /// case-sensitive.
        /// </summary>
        internal static bool CheckUnitTypeString(string value)
        {
            if (value == "IU" || value == "OU" || value == "-")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Compares six fields only. ExtraParameters is not compared, so units that differ only in
        /// parameters count as equal.
        /// </summary>
        internal static bool FJUnitsEqual(FjAirUnit unit1, FjAirUnit unit2)
        {
            if (unit1.Enabled != unit2.Enabled)
                return false;

            if (unit1.Description != unit2.Description)
                return false;

            if (unit1.Index != unit2.Index)
                return false;

            if (unit1.UnitID != unit2.UnitID)
                return false;

            if (unit1.RefrigID != unit2.RefrigID)
                return false;

            if (unit1.IsIndoor != unit2.IsIndoor)
                return false;

            return true;
        }
        #endregion
    }

    /// <summary>
    /// Holds the default parameter set for air units. It compares and updates unit parameter lists
    /// by parameter name.
    /// </summary>
    public class DefaultAirUnit
    {
        /// <summary>
        /// Must be set before any method that reads it is called. GetDefaultParamValue,
        /// LoadDefaultParams and IsNonDefaultParam all iterate it.
        /// </summary>
        public List<FJAirUnitParam> DefaultParamArray { get; set; }

        /// <summary>
        /// Returns the value of the first entry with a matching name, or -1 when none matches. A
        /// stored value of -1 therefore looks the same as a missing name.
        /// </summary>
        public int GetDefaultParamValue(string paramName)
        {
            foreach (FJAirUnitParam param in DefaultParamArray)
                if (param.ParamName == paramName)
                    return param.Value;

            return -1;
        }

        /// <summary>
        /// Same lookup as GetDefaultParamValue but over the list the caller passes in, with the
        /// same -1 result when no name matches.
        /// </summary>
        public int GetParamValue(List<FJAirUnitParam> array, string paramName)
        {
            foreach (FJAirUnitParam param in array)
                if (param.ParamName == paramName)
                    return param.Value;

            return -1;
        }

        /// <summary>
        /// ToList builds a new list, so adding or removing entries in the result does not change
        /// DefaultParamArray.
        /// </summary>
        public List<FJAirUnitParam> LoadDefaultParams()
        {
            return DefaultParamArray.ToList();
        }

        /// <summary>
        /// Sets the value on every entry whose name matches, working in place on the list passed
        /// in, and returns that same list. If no name matches, the list is returned unchanged.
        /// </summary>
        internal List<FJAirUnitParam> UpdateParamsArray(List<FJAirUnitParam> unitParamsArray, string paramName, int paramValue)
        {
            for(int i = 0; i < unitParamsArray.Count; i++)
            {
                if (unitParamsArray[i].ParamName == paramName)
                {
                    // Reading the element, changing it and writing it back keeps the change even
                    // if FJAirUnitParam is a value type. For a value type, changing the copy alone
                    // would not reach the list.
                    FJAirUnitParam editParam = unitParamsArray[i];
                    editParam.Value = paramValue;
                    unitParamsArray[i] = editParam;
                }
            }

            return unitParamsArray;
        }

        /// <summary>
        /// Returns false when any default entry has this name and this value. It returns true
        /// otherwise, including when the name is not among the defaults at all.
        /// </summary>
        internal bool IsNonDefaultParam(string paramName, int value)
        {
            foreach (FJAirUnitParam param in DefaultParamArray)
                if (param.ParamName == paramName)
                    if (param.Value == value)
                        return false;

            return true;
        }
    }
}
