/*
 * Static M-Bus helpers that hold no state of their own: they turn codes, baud rates, reset
 * subcodes and medium numbers into labels, list indices or byte arrays, and mostly back again.
 * Timeout and baud-rate lists travel as semicolon-separated text, which GenerateTimeoutsString
 * writes and ParseTimeouts or ParseBaudrates read back. DataGridView combo cells are filled with
 * unit and magnitude descriptions, and user-typed values are checked and formatted as "ID=value;"
 * strings. Scanned meter lines are parsed into the caller's meter list, and a line that repeats a
 * known meter merges its baud rate into that meter's entry instead of adding a new one.
 */
using QuameTix.JalvirixUtils;
using MetroFramework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuameTix.Protocols.MBUS
{
    /// <summary>
    /// Class with some method and objects helpers.
    /// </summary>
    public static class JalvirixMbus
    {
        /// <summary>
        /// Gets description of given code.
        /// </summary>
        /// <param name="code"></param>
        /// <returns>string with code name.</returns>
        public static string GetCodeDescription(MbusCode code)
        {
            // Each label starts with the same number that GetMBUSCodeFromV4 maps to that code, so
            // the number in the label equals its V4 code.
            switch (code)
            {
                case MbusCode.COMM_ERR:
                    return "0: Comm Error";
                case MbusCode.FORCE_BUS_READ:
                    return "1: Force bus reading";
                case MbusCode.CONT_POLLING:
                    return "2: Continuous Polling";
                case MbusCode.BUS_ACTIVITY:
                    return "3: Bus Activity";
                case MbusCode.DEV_FORCE_READ:
                    return "4: Force Device reading";
                case MbusCode.DEV_STATUS:
                    return "5: M-BUS Status";
                case MbusCode.MEASURE:
                    return "6: Measure";
                // Any code not listed gets the MEASURE label, so a caller can't tell an unknown
                // code from MEASURE by this text.
                default:
                    return "6: Measure";
            }
        }

        /// <summary>
        /// Gets timeout for given baudrate.
        /// </summary>
        internal static int GetDefaultTimeout(int baudrate)
        {
            // The six rates listed here are the same six that GetBaudrateIndex maps to indices 0
            // to 5.
            switch (baudrate)
            {
                case 300:
                    return 10500;
                case 600:
                    return 5500;
                case 1200:
                    return 3000;
                case 2400:
                    return 1500;
                case 4800:
                    return 1000;
                case 9600:
                    return 500;
                // An unlisted rate such as 19200 returns 0 rather than a default timeout, so
                // callers must treat 0 as "no default".
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Gets default timeouts.
        /// </summary>
        internal static List<int> GetDefaultTimeouts()
        {
            // The order follows GetBaudrateIndex, so for each of the six rates, element
            // GetBaudrateIndex(b) of this list equals GetDefaultTimeout(b); for example element 2
            // is the 1200 baud value, 3000.
            return new List<int> { GetDefaultTimeout(300), GetDefaultTimeout(600), GetDefaultTimeout(1200), GetDefaultTimeout(2400), GetDefaultTimeout(4800), GetDefaultTimeout(9600) };
        }

        /// <summary>
        /// Parses custom timeouts.
        /// </summary>
        internal static List<int> ParseTimeouts(string toutsString)
        {
            List<int> auxTimeouts = new List<int>();
            // An empty input or a trailing semicolon yields an empty piece, and Convert.ToInt32 on
            // "" throws FormatException, which escapes to the caller because nothing here catches
            // it.
            foreach (string timeout in toutsString.Split(';'))
            {
                // Non-numeric text or a number outside the int range also throws here, before any
                // clamping.
                int auxValue = Convert.ToInt32(timeout);
                // Timeout between 500ms and 30000ms.
                if (auxValue < 500)
                {
                    // Out-of-range values are clamped, not rejected: "100;40000;1500" becomes
                    // [500, 30000, 1500], so the result always has one entry per piece.
                    auxTimeouts.Add(500);
                }
                else if (auxValue > 30000)
                {
                    auxTimeouts.Add(30000);
                }
                else
                {
                    auxTimeouts.Add(auxValue);
                }
            }
            return auxTimeouts;
        }
        /// <summary>
        /// Parses custom baudrates.
        /// </summary>
        internal static List<int> ParseBaudrates(string baudratesString)
        {
            List<int> auxBaudrates = new List<int>();
            // Unlike ParseTimeouts, nothing is clamped or checked against the six supported rates,
            // so "300;19200" gives [300, 19200]; an unsupported rate later maps to index -1 and
            // timeout 0.
            foreach (string baudrate in baudratesString.Split(';'))
            {
                int auxValue = Convert.ToInt32(baudrate);
                auxBaudrates.Add(auxValue);
            }
            return auxBaudrates;
        }
        /// <summary>
        /// Generates String of semi-colunmn separated numers (ej. 150;150;100;100;);
        /// </summary>
        internal static string GenerateTimeoutsString(List<int> touts)
        {
            // Output is the inverse of the split in ParseTimeouts: [150, 100] gives "150;100" with
            // no trailing separator, and an empty list gives "", which ParseTimeouts would reject.
            string toutList = "";
            for (int i = 0; i < touts.Count; i++)
            {
                toutList += touts[i].ToString();
                // The separator is written only between items, so the string never ends with ";".
                if (i < touts.Count - 1)
                {
                    toutList += ";";
                }
            }
            return toutList;
        }

        /// <summary>
        /// Sets Magnitudes enum as options in given combo box cell.
        /// </summary>
        /// <param name="cellCombo">Cell to set options on.</param>
        /// <returns>The same cell but with Magnitudes enum as options.</returns>
        public static DataGridViewComboBoxCell AddDescriptionsFromMagnitude(DataGridViewComboBoxCell cellCombo)
        {
            // Items are appended to whatever the cell already holds; nothing is cleared, so
            // calling this twice on one cell lists every description twice.
            foreach (string units in EnumsUtils.GetDescriptions<MbusMagnitud>())
            {
                cellCombo.Items.Add(units);
            }
            return cellCombo;
        }


        /// <summary>
        /// Sets Units enum as options in given combo box cell.
        /// </summary>
        /// <param name="cellCombo">Cell to set options on.</param>
        /// <param name="magnitud">Magnitude to check which units should be show as options.</param>
        /// <returns>The same cell but with Units enum as options.</returns>
        public static DataGridViewComboBoxCell AddDescriptionsFromUnitsByMagnitude(DataGridViewComboBoxCell cellCombo, MbusMagnitud magnitud)
        {

            // Set default units enums
            switch (magnitud)
            {
                // NOT_SET offers every unit description rather than a subset, and it skips the
                // NOT_SET insert at the end.
                case MbusMagnitud.NOT_SET:
                    foreach (string units in EnumsUtils.GetDescriptions<MbusUnits>())
                    {
                        cellCombo.Items.Add(units);
                    }
                    break;
                case MbusMagnitud.ON_TIME:
                case MbusMagnitud.OPER_TIME:
                case MbusMagnitud.AVRG_DURATION:
                case MbusMagnitud.ACT_DURATION:
                case MbusMagnitud.STORAGE_INTERVA:
                case MbusMagnitud.SINCE_LAST_READOUT:
                case MbusMagnitud.DURATION_TARIFF:
                case MbusMagnitud.PERIOD_TARIFF:
                    // The time units below are added in ascending order, and the two magnitudes
                    // checked next also get months and years after them.
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.S));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.MIN));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.H));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.D));
                    // VIII-A
                    if (magnitud == MbusMagnitud.STORAGE_INTERVA || magnitud == MbusMagnitud.PERIOD_TARIFF)
                    {
                        cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.MONTHS));
                        cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.YEARS));
                    }
                    break;
                // These two magnitudes start at hours instead of seconds and always include months
                // and years.
                case MbusMagnitud.DURATION_SINCE_LAST_CUMULATION:
                case MbusMagnitud.OPERATING_TIME_BATTERY:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.H));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.D));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.MONTHS));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.YEARS));
                    break;
                case MbusMagnitud.FLOW_TEMP:
                case MbusMagnitud.RETURN_TEMP:
                case MbusMagnitud.EXT_TEMP:
                case MbusMagnitud.COLD_WARM_TEMP_LIMIT:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.C));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.F));
                    break;
                case MbusMagnitud.TEMP_DIFF:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.K));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.F));
                    break;
                case MbusMagnitud.ENERGY:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.WH));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.KWH));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.MWH));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.J));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.KJ));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.MJ));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.GJ));
                    break;
                case MbusMagnitud.VOLUME:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.ML));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.L));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.M3));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.FEET3));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.AMERICAN_GALOON));
                    break;
                case MbusMagnitud.MASS:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.KG));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.T));
                    break;
                case MbusMagnitud.POWER:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.W));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.KW));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.MW));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.J_H));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.KJ_H));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.MJ_H));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.GJ_H));
                    break;
                case MbusMagnitud.VOLUME_FLOW:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.ML_H));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.L_H));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.M3_H));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.AMERICAN_GALOON_MIN));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.AMERICAN_GALOON_H));
                    break;
                case MbusMagnitud.VOLUME_FLOW_EXT:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.M3_S));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.M3_MIN));
                    break;
                case MbusMagnitud.MASS_FLOW:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.KG_H));
                    break;
                case MbusMagnitud.PRESSURE:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.BAR));
                    break;
                case MbusMagnitud.TIME_POINT:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.DATE));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.H_M_S));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.D_M_Y));
                    break;
                case MbusMagnitud.CUMUL_COUNT_MAX_POWER:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.W));
                    break;
                case MbusMagnitud.CURRENCY_UNITS_CREDIT:
                case MbusMagnitud.CURRENCY_UNITS_DEBIT:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.NLLCU));
                    break;
                case MbusMagnitud.START_TARIFF:
                case MbusMagnitud.BATTERY_CHANGE:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.DATE_TIME));
                    break;
                case MbusMagnitud.ELECTRICAL_UNITS:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.V));
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.A));
                    break;
                case MbusMagnitud.TEMPERATURE:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.C));
                    break;
                case MbusMagnitud.UNITS_HCA:
                    cellCombo.Items.Add(EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.UNITS_HCA));
                    // A magnitude not listed in this switch adds nothing here, so its cell ends up
                    // offering only the NOT_SET entry inserted below.
                    break;
            }
            // Add NOT_SET at start
            if (magnitud != MbusMagnitud.NOT_SET)
            {
                // Inserting at index 0 after the case has filled the cell puts the NOT_SET
                // description first, ahead of the magnitude's units.
                cellCombo.Items.Insert(0, EnumsUtils.GetDescriptionFromEnumValue(MbusUnits.NOT_SET));
            }
            return cellCombo;
        }


        /// <summary>
        /// Gets the external index value for given code and device index.
        /// </summary>
        /// <param name="code"></param>
        /// <param name="deviceIndex"></param>
        /// <returns>external index calculated</returns>
        public static int GetExternalIdx(MbusCode code, int deviceIndex)
        {
            int extIndex;
            // System codes use bit 15 alone, and device codes set bits 15 and 14 with the device
            // index shifted left by 6, leaving the low 6 bits for the code offset 0 to 2.
            switch (code)
            {
                case MbusCode.COMM_ERR:
                    // System
                    if (deviceIndex == -1)
                    {
                        // With no device (-1) the communication error gets the bare system base, 1
                        // << 15 = 32768.
                        extIndex = (1 << 15);
                    }
                    else
                    {
                        // For device 2 this gives 49152 + 128 = 49280; indices 0 to 255 stay below
                        // bit 14, so their values don't mix with the base bits.
                        extIndex = (3 << 14) + (deviceIndex << 6);
                    }
                    break;
                case MbusCode.FORCE_BUS_READ:
                    extIndex = (1 << 15) + (1); // Force bus reading
                    break;
                case MbusCode.CONT_POLLING:
                    extIndex = (1 << 15) + (2); // Continuous polling
                    break;
                case MbusCode.BUS_ACTIVITY:
                    extIndex = (1 << 15) + (3); // Bus Activity
                    break;
                case MbusCode.DEV_FORCE_READ:
                    // Same device layout with offset 1: device 2 gives 49152 + 128 + 1 = 49281.
                    extIndex = (3 << 14) + (deviceIndex << 6) + (1); // Force device reading
                    break;
                case MbusCode.DEV_STATUS:
                    // Offset 2 for device status: device 2 gives 49282.
                    extIndex = (3 << 14) + (deviceIndex << 6) + (2); // Mbus status
                    break;
                default:
                    // MEASURE and any other code have no external index, and -1 marks that for
                    // callers.
                    extIndex = -1;
                    break;
            }
            return extIndex;
        }

        /// <summary>
        /// Creates the "XX=Y;" Signal Viewer string according to the capture type and its value.
        /// </summary>
        /// <param name="mbusObject"></param>
        /// <param name="regID"></param>
        /// <param name="valueString"></param>
        /// <returns>string like XX=Y;</returns>
        public static string CreateSignalViewerLineNoPrefix(MbusObject mbusObject, string regID, string valueString)
        {
            try
            {
                // XX=y;
                string lineString = "";
                // Every branch that fails validation shows a message box and returns "", and a
                // code not listed returns the initial "" with no message, so an empty result can
                // mean either case.
                switch (mbusObject.Code)
                {
                    #region System

                    // Communication error
                    case MbusCode.COMM_ERR:
                        // Get integer and check if it is bewteen 0 and 1 (false and true)
                        if (!int.TryParse(valueString, out int valueAuxOne) || (valueAuxOne != 0 && valueAuxOne != 1))
                        {
                            // The message is owned by the first open form, so at least one form
                            // must be open; if none is, the index throws and the catch below
                            // returns "".
                            MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_mbus_invalidBool, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return "";
                        }
                        lineString = regID + "=" + valueAuxOne.ToString() + ";";
                        break;
                    // Force bus reading
                    case MbusCode.FORCE_BUS_READ:
                        // Get integer and check if it is bewteen 0 and 1 (false and true)
                        if (!int.TryParse(valueString, out int valueAuxTwo) || (valueAuxTwo != 0 && valueAuxTwo != 1))
                        {
                            MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_mbus_invalidBool, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return "";
                        }
                        lineString = regID + "=" + valueAuxTwo.ToString() + ";";
                        break;
                    // Continuous polling
                    case MbusCode.CONT_POLLING:
                        // Get integer and check if it is bewteen 0 and 1 (false and true)
                        if (!int.TryParse(valueString, out int valueAuxThree) || (valueAuxThree != 0 && valueAuxThree != 1))
                        {
                            MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_mbus_invalidBool, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return "";
                        }
                        lineString = regID + "=" + valueAuxThree.ToString() + ";";
                        break;
                    // Bus Activity
                    case MbusCode.BUS_ACTIVITY:
                        // Get integer and check if it is bewteen 0 and 1 (false and true)
                        if (!int.TryParse(valueString, out int valueAuxFour) || (valueAuxFour != 0 && valueAuxFour != 1))
                        {
                            MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_mbus_invalidBool, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return "";
                        }
                        lineString = regID + "=" + valueAuxFour.ToString() + ";";
                        break;
                    // Force device reading
                    case MbusCode.DEV_FORCE_READ:
                        // Get integer and check if it is bewteen 0 and 1 (false and true)
                        if (!int.TryParse(valueString, out int valueAuxFive) || (valueAuxFive != 0 && valueAuxFive != 1))
                        {
                            MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_mbus_invalidBool, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return "";
                        }
                        lineString = regID + "=" + valueAuxFive.ToString() + ";";
                        break;
                    // Mbus status
                    case MbusCode.DEV_STATUS:
                        // Get integer and check if it is bewteen 0 and 255
                        if (!int.TryParse(valueString, out int valueAuxSix) || (valueAuxSix < 0 || 255 < valueAuxSix))
                        {
                            MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_mbus_invalidInteger, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return "";
                        }
                        lineString = regID + "=" + valueAuxSix.ToString() + ";";
                        break;
                    #endregion
                    // Measure
                    case MbusCode.MEASURE:
                        float valueAuxOne_one = 0;
                        // The float is parsed and printed back with the current culture, so the
                        // output is normalized rather than echoed: "2.50" becomes "R5=2.5;".
                        if (!float.TryParse(valueString, out valueAuxOne_one))
                        {
                            MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_mbus_invalidFloat, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return "";
                        }
                        lineString = regID + "=" + valueAuxOne_one.ToString() + ";";
                        break;
                }
                return lineString;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Gets the register string for given mbusObject.
        /// </summary>
        /// <param name="mbusObject"></param>
        /// <returns>"-" if is an fixed object or register number.</returns>
        internal static string GetRegisterString(MbusObject mbusObject)
        {
            // Non-fixed registers are shown 1-based, so Register 0 displays as "1"; fixed objects
            // show "-" whatever their Register holds.
            return mbusObject.IsFixed ? "-" : (mbusObject.Register + 1).ToString();
        }

        /// <summary>
        /// Checks if meter already event (same Medium, Version, Man and Identifier).
        /// </summary>
        /// <returns>index in list if repeated or -1.</returns>
        public static int RepeatedMeter(List<MbusScannedMeter> _scannedMeters, MbusScannedMeter meter)
        {
            int index = -1;

            // A null list or meter counts as "not repeated" and returns -1 without scanning.
            if (_scannedMeters == null || meter == null)
            {
                return index;
            }

            // The index == -1 condition stops the loop at the first match, so with duplicates
            // already in the list the lowest matching index is returned.
            for (int i = 0; i < _scannedMeters.Count && index == -1; i++)
            {
                // Only these four fields decide identity; Address, Name and baud rates are
                // ignored, so the same meter found at another address or rate still counts as
                // repeated.
                if (_scannedMeters[i].Medium == meter.Medium &&
                    _scannedMeters[i].Version == meter.Version &&
                    _scannedMeters[i].Man == meter.Man &&
                    _scannedMeters[i].Identifier == meter.Identifier)
                {
                    index = i;
                }
            }

            return index;
        }

        /// <summary>
        /// Gets the baud rate index corresponding to a specified baudrate.
        /// </summary>
        internal static int GetBaudrateIndex(int baudrate)
        {
            // Inverse of GetBaudrateFromIndex for the six listed rates; any other rate returns -1.
            switch (baudrate)
            {
                case 300:
                    return 0;
                case 600:
                    return 1;
                case 1200:
                    return 2;
                case 2400:
                    return 3;
                case 4800:
                    return 4;
                case 9600:
                    return 5;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Gets the baudrate corresponding to a specified baudrate index.
        /// </summary>
        internal static int GetBaudrateFromIndex(int index)
        {
            // Indices 0 to 5 map back to the rates in GetBaudrateIndex, but any other index,
            // including -1, falls back to 9600, so the two methods only round-trip within 0 to 5.
            switch (index)
            {
                case 0:
                    return 300;
                case 1:
                    return 600;
                case 2:
                    return 1200;
                case 3:
                    return 2400;
                case 4:
                    return 4800;
                case 5:
                    return 9600;
                default:
                    return 9600;
            }
        }

        /// <summary>
        /// Gets the array of bytes corresponding to Reset subcode or MBUS default reseting.
        /// </summary>
        internal static byte[] GetResetSubCodeBytes(bool enableResetSubcode, int resetSubCode)
        {
            // The result always holds exactly two bytes.
            byte[] resetSubcodeBytes;
            // MBUS Media Reset Subcode (Accidental polling stop prevention)
            if (!enableResetSubcode)
            {
                // Set default MBUS equipment reseting subcode
                resetSubcodeBytes = new byte[2] { 0xFF, 0xFF };
            }
            else
            {
                // The cast keeps only the low 16 bits, so 70000 becomes 4464; BitConverter uses
                // machine byte order, and on a little-endian machine the reverse puts the high
                // byte first: 16 becomes {0x10, 0x00} and then {0x00, 0x10}.
                resetSubcodeBytes = BitConverter.GetBytes((ushort)resetSubCode);
                Array.Reverse(resetSubcodeBytes);
            }

            return resetSubcodeBytes;
        }

        /// <summary>
        /// Gets the MBUSCode enum value form a V4 MBUS code.
        /// </summary>
        /// <param name="v4MBUSCode">V4 code</param>
        /// <returns>MBUSCode enum value</returns>
        internal static MbusCode GetMBUSCodeFromV4(int v4MBUSCode)
        {
            // Numbers 0 to 6 map to the codes in the order their GetCodeDescription labels show;
            // anything else, such as 7 or -1, becomes MEASURE.
            switch (v4MBUSCode)
            {
                case 0:
                    return MbusCode.COMM_ERR;
                case 1:
                    return MbusCode.FORCE_BUS_READ;
                case 2:
                    return MbusCode.CONT_POLLING;
                case 3:
                    return MbusCode.BUS_ACTIVITY;
                case 4:
                    return MbusCode.DEV_FORCE_READ;
                case 5:
                    return MbusCode.DEV_STATUS;
                case 6:
                    return MbusCode.MEASURE;
                default:
                    return MbusCode.MEASURE;
            }
        }

        /// <summary>
        /// Updates the conversion idx from the given index and changes in the objects lists.
        /// </summary>
        /// <param name="oldIndex">conversion index.</param>
        /// <param name="newIndex">new index to assign in conversions.</param>
        /// <param name="tempMbusObjects">List of MbusObjects to change.</param>
        /// <param name="changedObjects">List of ConfigIDs changed.</param>
        /// <param name="isFilter">If its a Filter.</param>
        internal static void UpdateConversionIdxObjects(int oldIndex, int newIndex, List<MbusObject> tempMbusObjects, List<int> changedObjects, bool isFilter)
        {
            // changedObjects is read and extended by the caller across calls, so it acts as a
            // "done" set: swapping 1 and 2 as (1,2) then (2,1) first turns every 1 into 2 and
            // records those objects, and the second call then skips them so only objects that held
            // 2 at the start become 1.
            for (int i = 0; i < tempMbusObjects.Count; i++)
            {
                // The skip applies to the whole object, so an object recorded in an earlier call
                // keeps all its entries, even ones that match oldIndex now.
                if (!changedObjects.Contains(tempMbusObjects[i].ConfigID))
                {
                    if (isFilter)
                    {
                        // The loop continues after a match, so every matching entry in one object
                        // is renumbered, and the ConfigID may be added to changedObjects more than
                        // once.
                        for (int k = 0; k < tempMbusObjects[i].FilterIDs.Count; k++)
                        {
                            if (tempMbusObjects[i].FilterIDs[k].ConversionIndex == oldIndex)
                            {
                                // The entry is copied into a local, changed and stored back; if
                                // ConversionId is a value type, changing the local alone would
                                // leave the list entry as it was.
                                ConversionId auxCid = tempMbusObjects[i].FilterIDs[k];
                                // The cast to short wraps values outside its range instead of
                                // failing, so newIndex is expected to fit in a short.
                                auxCid.ConversionIndex = (short)newIndex;
                                // Update number
                                tempMbusObjects[i].FilterIDs[k] = auxCid;
                                changedObjects.Add(tempMbusObjects[i].ConfigID);
                            }
                        }
                    }
                    else
                    {
                        for (int k = 0; k < tempMbusObjects[i].OperationIDs.Count; k++)
                        {
                            // Same renumbering as the filter branch, applied to operation
                            // conversions instead of filter conversions.
                            if (tempMbusObjects[i].OperationIDs[k].ConversionIndex == oldIndex)
                            {
                                ConversionId auxCid = tempMbusObjects[i].OperationIDs[k];
                                auxCid.ConversionIndex = (short)newIndex;
                                // Update number
                                tempMbusObjects[i].OperationIDs[k] = auxCid;
                                changedObjects.Add(tempMbusObjects[i].ConfigID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses a string and gets a MbusScannedMeter.
        /// </summary>
        /// <param name="line">string with the meter inform.</param>
        /// <param name="meter">MbusScannedMeter where the information would we stored.</param>
        /// <param name="addMeter">true if the meter is new or false if it's an already added.</param>
        /// <returns>true if parsing has been successful.</returns>
        public static bool ParseScannedMeter(string line, out MbusScannedMeter meter, List<int> _selectedBaudrates, List<MbusScannedMeter> _scannedMeters, int currentBaudrateIndex, out bool addMeter)
        {
            try
            {
                meter = new MbusScannedMeter();
                // Only fields 4 to 8 are read, so the line must split into at least nine parts; a
                // shorter line throws IndexOutOfRangeException, which the catch turns into a false
                // result.
                string[] lines = line.Split(':');
                // Parse values obtained
                meter.Address = Convert.ToInt32(TypeUtils.ParseParameter(lines[4]));
                meter.Identifier = TypeUtils.ParseParameter(lines[5]);
                // Some meters wrongly activate engineers mode, pass this telegram and put '0' as Identifier
                if (!TypeUtils.OnlyHexInString(meter.Identifier, 8))
                {
                    meter.Identifier = "0";
                }
                meter.Man = TypeUtils.ParseParameter(lines[6]);
                meter.Version = Convert.ToInt32(TypeUtils.ParseParameter(lines[7]), 16);
                // The trailing newline is trimmed from the last field before the hex conversion,
                // which would otherwise throw a FormatException.
                meter.Medium = Convert.ToInt32(TypeUtils.ParseParameter(lines[8].Trim('\n')), 16);
                // The name uses the count before any add, so the first meter is "Meter 0"; a
                // repeated meter keeps its existing name because only the merged copy is stored.
                meter.Name = "Meter " + _scannedMeters.Count.ToString();
                meter.Enabled = true;
                meter.Baudrates = new List<int>();
                // The list was just created, so this always adds the one baud rate currently being
                // scanned; a bad currentBaudrateIndex throws here and is caught below.
                if (!meter.Baudrates.Contains(_selectedBaudrates[currentBaudrateIndex]))
                {
                    meter.Baudrates.Add(_selectedBaudrates[currentBaudrateIndex]);
                }
                // Look for already added meter
                if (RepeatedMeter(_scannedMeters, meter) != -1)
                {
                    int meterIndexAdded = RepeatedMeter(_scannedMeters, meter);
                    // The stored meter is copied, given the new baud rate if it lacks it, and
                    // written back at the same index, so the caller's list holds one entry per
                    // meter with every rate it answered on.
                    MbusScannedMeter found = new MbusScannedMeter(_scannedMeters[meterIndexAdded]);
                    // Add baudrate to list
                    if (!found.Baudrates.Contains(meter.Baudrates[0]))
                    {
                        found.Baudrates.Add(meter.Baudrates[0]);
                    }
                    // Update meter in meter list
                    _scannedMeters[meterIndexAdded] = found;
                    // In this branch the out meter is the freshly parsed one with a single baud
                    // rate, not the merged entry from the list.
                    addMeter = false;
                }
                else
                {
                    // The list is only changed after every field has parsed, so a failing line
                    // leaves _scannedMeters untouched.
                    _scannedMeters.Add(meter);
                    addMeter = true;
                }
                return true;
            }
            catch (Exception e)
            {
                // Any failure, such as a bad number, a short line or a null list, is logged and
                // reported as false with meter null and addMeter false.
                SessionLog.WriteError(e);
                addMeter = false;
                meter = null;
                return false;
            }
        }

        /// <summary>
        /// Gets the index for given reset subcode.
        /// </summary>
        internal static int GetIndexByResetSubCode(int resetSubCode)
        {
            // Thirteen subcodes map to indices 0 to 12; they step by 16 but 112 is absent, so 128
            // maps to 7.
            switch (resetSubCode)
            {
                case 0:
                    return 0;
                case 16:
                    return 1;
                case 32:
                    return 2;
                case 48:
                    return 3;
                case 64:
                    return 4;
                case 80:
                    return 5;
                case 96:
                    return 6;
                case 128:
                    return 7;
                case 144:
                    return 8;
                case 160:
                    return 9;
                case 176:
                    return 10;
                case 192:
                    return 11;
                case 208:
                    return 12;
                // Default
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Gets the reset subscode for given index.
        /// </summary>
        internal static int GetResetSubcodeByIndex(int index)
        {
            // Exact inverse of GetIndexByResetSubCode for indices 0 to 12;
            // GetResetSubcodeByIndex(7) gives 128.
            switch (index)
            {
                case 0:
                    return 0;
                case 1:
                    return 16;
                case 2:
                    return 32;
                case 3:
                    return 48;
                case 4:
                    return 64;
                case 5:
                    return 80;
                case 6:
                    return 96;
                case 7:
                    return 128;
                case 8:
                    return 144;
                case 9:
                    return 160;
                case 10:
                    return 176;
                case 11:
                    return 192;
                case 12:
                    return 208;
                // Default
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Gets the Meter medium description.
        /// </summary>
        /// <param name="medium">Medium of a Device.</param>
        /// <returns>string with the description value.</returns>
        internal static string GetMeterDescription(int medium)
        {
            // Single-digit labels carry two spaces after the colon and two-digit ones a single
            // space, which keeps the text after the colon aligned.
            switch (medium)
            {
                case 0:
                    return "0:  Other";
                case 1:
                    return "1:  Oil";
                case 2:
                    return "2:  Electricity";
                case 3:
                    return "3:  Gas";
                case 4:
                    return "4:  Heat";
                case 5:
                    return "5:  Steam";
                case 6:
                    return "6:  Hot Water";
                case 7:
                    return "7:  Water";
                case 8:
                    return "8:  H.C.A";
                case 9:
                    return "9:  Reserved";
                case 10:
                    return "10: Gas Mode 2";
                case 11:
                    return "11: Heat Mode 2";
                case 12:
                    return "12: Hot Water Mode 2";
                case 13:
                    return "13: Water Mode 2";
                case 14:
                    return "14: H.C.A Mode 2";
                case 15:
                    return "15: Reserved";
                default:
                    // Mediums above 15 or below 0 return the bare number with no label, for
                    // example 20 becomes "20".
                    return medium.ToString();
            }
        }
    }
}
