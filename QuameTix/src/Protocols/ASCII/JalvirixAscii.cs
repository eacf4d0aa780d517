using System;
using System.Globalization;
using System.Windows.Forms;
using QuameTix.Protocols.BAC;

namespace QuameTix.Protocols.ASCII
{
    /// <summary>
    /// Texts and conversions of the ASCII server signals. Combo items carry their enum value
    /// before the colon ("2: Read/Write"), which GetIndexFromString reads back.
    /// </summary>
    public static class JalvirixAscii
    {
        private const string READ_STRING = "0: Read";
        private const string WRITE_STRING = "1: Write";
        private const string READ_WRITE_STRING = "2: Read/Write";

        private const string ANALOG_STRING = "0: Analog";
        private const string DIGITAL_STRING = "1: Digital";

        /// <summary>
        /// Width of the number in an automatic ASCII string: index 7 gives "D0007".
        /// </summary>
        private const int AUTO_STRING_DIGITS = 4;

        /// <summary>
        /// Returns the number before the colon of a combo item, for example 2 for "2: Read/Write".
        /// "-" and text that does not start with a number give -1.
        /// </summary>
        public static int GetIndexFromString(string s)
        {
            try
            {
                if (s == "-")
                {
                    return -1;
                }
                return Convert.ToInt32(s.Split(':')[0]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to GetIndexFromString: " + ex.Message, 0);
                return -1;
            }
        }

        public static string GetRWStringFromIndex(AsciiReadWrite rwMode)
        {
            switch (rwMode)
            {
                case AsciiReadWrite.READ:
                    return READ_STRING;
                case AsciiReadWrite.WRITE:
                    return WRITE_STRING;
                case AsciiReadWrite.READ_WRITE:
                    return READ_WRITE_STRING;
                default:
                    return "-";
            }
        }

        public static string ConvertADToString(AsciiAdMode adMode)
        {
            switch (adMode)
            {
                case AsciiAdMode.ANALOG:
                    return ANALOG_STRING;
                case AsciiAdMode.DIGITAL:
                    return DIGITAL_STRING;
                default:
                    return "-";
            }
        }

        /// <summary>
        /// Items follow the enum order, so an item's position is its value.
        /// </summary>
        internal static DataGridViewComboBoxCell PopulateRWComboBox(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add(READ_STRING);
            cellCombo.Items.Add(WRITE_STRING);
            cellCombo.Items.Add(READ_WRITE_STRING);
            return cellCombo;
        }

        internal static DataGridViewComboBoxCell PopulateADComboBox(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add(ANALOG_STRING);
            cellCombo.Items.Add(DIGITAL_STRING);
            return cellCombo;
        }

        /// <summary>
        /// The ASCII string an object gets when automatic strings are on: "D" and its 0-based
        /// index in four digits, the same form the imports use.
        /// </summary>
        public static string GetAutoASCIIString(int index)
        {
            return "D" + index.ToString().PadLeft(AUTO_STRING_DIGITS, '0');
        }

        /// <summary>
        /// Access of a legacy (V4) signal. The field holds either the access letters ("R", "W",
        /// "RW") or its number before a '-' ("2-Read/Write"). Anything else is read-only.
        /// </summary>
        internal static AsciiReadWrite GetV4ReadWrite(string field)
        {
            string value = field.Split('-')[0].Trim().ToUpper();
            int number;
            if (int.TryParse(value, out number))
            {
                switch (number)
                {
                    case 1:
                        return AsciiReadWrite.WRITE;
                    case 2:
                        return AsciiReadWrite.READ_WRITE;
                    default:
                        return AsciiReadWrite.READ;
                }
            }
            if (value.Contains("R") && value.Contains("W"))
            {
                return AsciiReadWrite.READ_WRITE;
            }
            if (value.Contains("W"))
            {
                return AsciiReadWrite.WRITE;
            }
            return AsciiReadWrite.READ;
        }

        /// <summary>
        /// Analog/digital mode of a legacy (V4) signal: "D", "Digital" or 1 is digital, anything
        /// else analog.
        /// </summary>
        internal static AsciiAdMode GetV4AnalogDigital(string field)
        {
            string value = field.Split('-')[0].Trim().ToUpper();
            if (value == "1" || value.StartsWith("D"))
            {
                return AsciiAdMode.DIGITAL;
            }
            return AsciiAdMode.ANALOG;
        }

        /// <summary>
        /// Access of an ASCII signal mapped to a discovered BACnet object: outputs are written,
        /// inputs are read and values both.
        /// </summary>
        internal static AsciiReadWrite GetRWModeFromBACnetClient(BacnetType type)
        {
            if (JalvirixBACnet.TypeIsOutput(type))
            {
                return AsciiReadWrite.WRITE;
            }
            if (JalvirixBACnet.TypeIsInput(type))
            {
                return AsciiReadWrite.READ;
            }
            return AsciiReadWrite.READ_WRITE;
        }

        /// <summary>
        /// Builds "IIIIIIII=value": the position in the enabled list as eight hex digits, then
        /// the value. A digital signal takes a boolean (sent as 0 or 1) and an analog one a
        /// number. Invalid input gives "".
        /// </summary>
        public static string CreateSignalViewerLineNoPrefix(AsciiObject asciiObject, int index, string valueString)
        {
            if (asciiObject == null || index < 0 || string.IsNullOrEmpty(valueString))
            {
                return "";
            }

            string id = index.ToString("X").PadLeft(8, '0');
            if (asciiObject.AdMode == AsciiAdMode.DIGITAL)
            {
                bool value;
                if (!QuameTix.JalvirixUtils.TypeUtils.CheckBoolean(valueString, out value))
                {
                    return "";
                }
                return id + "=" + Convert.ToInt32(value).ToString();
            }

            double number;
            if (!double.TryParse(valueString.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return "";
            }
            return id + "=" + number.ToString(CultureInfo.InvariantCulture);
        }
    }
}
