/*
 * Converts KNX group addresses ("main/middle/sub" or "main/sub"), physical addresses
 * ("area.line.device") and datapoint type codes between their text and 16-bit numeric forms. It
 * also validates such text as it arrives from grid cells. A datapoint code keeps its main number
 * in the high byte and its sub number in the low byte, with 0xFF standing for the generic ".x"
 * entry; the conversion, grouping and type-mapping methods all read or build codes that way. The
 * remaining members fill WinForms combo cells with datapoint entries, keep U/T/Ri/W/R flag cells
 * consistent, pack communication objects into a binary XblNode, format signal viewer lines and map
 * units and BACnet object types to default datapoints. The static dptSpecificSelection setting
 * decides whether 10.x, 11.x, 23.x and 232.x appear in combos and descriptions and pass
 * IsEnabledDPT, and it affects only combos filled after it is set.
 */
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.KNX.External;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace QuameTix.Protocols.KNX
{
    public static class JalvirixKnx
    {

        /// <summary>
        /// Priority labels in the form "digit: name". GetPriorityFromString accepts only these four
        /// exact texts and returns the digit before the colon.
        /// </summary>
        private const string SYSTEM_PRIORITY_STRING = "0: System";
        private const string NORMAL_PRIORITY_STRING = "1: Normal";
        private const string URGENT_PRIORITY_STRING = "2: Urgent";
        private const string LOW_PRIORITY_STRING = "3: Low";

        /// <summary>
        /// Upper bound for plain numeric addresses and for the 0..65535 range reported in the
        /// signal viewer error message.
        /// </summary>
        private const int MAX_USHORT = 0xFFFF;

        /// <summary>
        /// Shared, process-wide setting read by the combo builders, IsEnabledDPT and the
        /// description lookup. Changing it does not alter items already added to a cell.
        /// </summary>
        public static DptSpecificSelection dptSpecificSelection { get; set; }
        /// <summary>
        /// Parses a group address into its 16-bit value and reports success. It accepts a plain
        /// decimal number, two-level "main/sub" or three-level "main/middle/sub". On any failure
        /// the out value is 0 and the result is false, and a thrown exception is logged rather than
        /// passed on.
        /// </summary>
        public static bool ConvertStringToKNXAddress(string s, out ushort address)
        {
            try
            {
                // Null or empty text fails at once, before any parsing.
                if (string.IsNullOrEmpty(s))
                {
                    address = 0;
                    return false;
                }

                address = 0;
                char p;
                UInt16 max = 0;
                // A dot marks physical address notation, which group addresses never use, so it is
                // rejected even if the rest would parse.
                if (s.Contains("."))
                {
                    return false;
                }
                else if (s.Contains("/"))
                {
                    p = '/';
                }
                else
                {
                    // Plain decimal form. Parsing into UInt16 already caps the value at 65535, so
                    // only 0 remains to reject.
                    if (UInt16.TryParse(s, out max))
                    {
                        if (max > MAX_USHORT || max == 0)
                        {
                            return false;
                        }

                        address = max;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                // The separator count decides the format: two parts give "main/sub", three give
                // "main/middle/sub", any other count fails.
                string[] values = s.Split(p);
                if (values.Count() == 2)
                {
                    // Both TryParse calls serve only as a numeric check; the out value is
                    // overwritten and not used afterwards.
                    if (!UInt16.TryParse(values[0], out max) || !UInt16.TryParse(values[1], out max))
                    {
                        return false;
                    }

                    // The main group has 5 bits (0..31) and the sub group 11 bits (0..2047), so
                    // the largest two-level value is 31*2048 + 2047 = 65535.
                    if ((Convert.ToInt32(values[0]) > 31) || (Convert.ToInt32(values[1]) > 2047))
                    {
                        return false;
                    }

                    // Appending eleven zeros to the binary text of the main group shifts it left
                    // by 11 bits. For "3/100" this gives 3*2048 + 100 = 6244.
                    string zone = Convert.ToString(Convert.ToInt32(values[0]), 2);
                    zone = zone + "00000000000";
                    address = (ushort)(Convert.ToInt32(zone, 2) + Convert.ToInt32(values[1]));


                    // "0/0" produces 0, which is treated as invalid, like the plain number 0.
                    return address > 0;
                }
                else if (values.Count() == 3)
                {
                    // Each of the three parts must be numeric before the ranges are checked.
                    if (!UInt16.TryParse(values[0], out max) || !UInt16.TryParse(values[1], out max) || !UInt16.TryParse(values[2], out max))
                    {
                        return false;
                    }

                    // Five bits for main (0..31), three for middle (0..7) and eight for sub
                    // (0..255), so "31/7/255" reaches exactly 65535.
                    if ((Convert.ToInt32(values[0]) > 31) || (Convert.ToInt32(values[1]) > 7) || (Convert.ToInt32(values[2]) > 255))
                    {
                        return false;
                    }

                    // Main is shifted by 11 bits and middle by 8 through appended binary zeros.
                    // For "1/2/3": 2048 + 512 + 3 = 2563.
                    string zone = Convert.ToString(Convert.ToInt32(values[0]), 2);
                    string line = Convert.ToString(Convert.ToInt32(values[1]), 2);
                    zone = zone + "00000000000";
                    line = line + "00000000";
                    int zoneD = Convert.ToInt32(zone, 2), lineD = Convert.ToInt32(line, 2), sectionD = Convert.ToInt32(values[2]);
                    address = (ushort)(zoneD + lineD + sectionD);

                    return address > 0;
                }
                else
                {
                    // One part can only arrive here when the text contains "/" with nothing to
                    // split, so a part count other than two or three is rejected.
                    return false;
                }
            }
            catch (Exception e)
            {
                // Convert.ToInt32 or the string handling can still throw, for example on overflow.
                // The error is logged and the method reports failure with address 0.
                SessionLog.WriteError("Unable to ConvertStringToKNXAddress: " + e.Message);
                address = 0;
                return false;
            }
        }

        /// <summary>
        /// Formats a group address value as text, reversing ConvertStringToKNXAddress. Level 1
        /// gives the decimal number, level 2 gives "main/sub", and level 3 or any other level gives
        /// "main/middle/sub". Values outside 1..65535 give an empty string.
        /// </summary>
        public static string ConvertKNXAddressToString(int address, int level, bool extended = false)
        {
            int zone, line, section;
            UInt16 bcheck = 0;

            // Negative values and values above 65535 fail the UInt16 parse, and 0 is rejected
            // explicitly; each of these gives "".
            if (!UInt16.TryParse(address.ToString(), out bcheck) || (address == 0))
            {
                return "";
            }

            // Unless extended is true, values above 0x7FFF are refused, which limits the main
            // group to 0..15. For example, 32768 (16/0/0) gives "".
            if (!extended && bcheck > 0x7FFF)
            {
                return "";
            }
            switch (level)
            {
                // Level 1 prints the raw decimal value, for example "2563".
                case 1: return address.ToString();
                case 2:
                    // Two-level split: the top 5 bits are the main group and the low 11 bits are
                    // the sub group. 6244 gives 3 and 100, so "3/100".
                    zone = address / 2048;
                    line = address - (zone * 2048);
                    return zone.ToString() + "/" + line.ToString();
                case 3:
                    // Three-level split: the main group is /2048, the middle is the remaining 11
                    // bits /256, and the sub is what is left. 2563 gives "1/2/3".
                    zone = address / 2048;
                    line = (address - (zone * 2048)) / 256;
                    section = address - (zone * 2048) - line * 256;
                    return zone.ToString() + "/" + line.ToString() + "/" + section.ToString();
                // Unknown levels fall back to the same three-level format as level 3.
                default:
                    zone = address / 2048;
                    line = (address - (zone * 2048)) / 256;
                    section = address - (zone * 2048) - line * 256;
                    return zone.ToString() + "/" + line.ToString() + "/" + section.ToString();
            }
        }
        /// <summary>
        /// Turns a separator-delimited list of group addresses into GroupAddress entries. Entries
        /// that fail to parse are dropped without an error, and null or empty input gives an empty
        /// list.
        /// </summary>
        public static List<GroupAddress> ExtractGroupAddress(string groupAddress, char separator = ',')
        {
            List<GroupAddress> toReturn = new List<GroupAddress>();
            if (string.IsNullOrEmpty(groupAddress))
            {
                return toReturn;
            }

            // The string is split on the given separator, comma by default, which matches the
            // output of GetListeningGAString.
            string[] groups = groupAddress.Split(separator);
            foreach (string group in groups)
            {
                GroupAddress toAdd = new GroupAddress();
                UInt16 value;
                // Each entry is trimmed before parsing, so "1/2/3, 1/2/4" yields two addresses.
                if (ConvertStringToKNXAddress(group.Trim(), out value))
                {
                    toAdd.Address = value;
                    // AddressString keeps the trimmed text as typed, not a normalized form. "2563"
                    // and "1/2/3" both give Address 2563 but keep their own text.
                    toAdd.AddressString = group.Trim();
                    if (toAdd.Address != 0)
                    {
                        toReturn.Add(toAdd);
                    }
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Formats a physical address as "area.line.device" using 4 bits for the area, 4 for the
        /// line and 8 for the device. 0 or values outside the UInt16 range give "".
        /// </summary>
        public static string ConvertKNXPhysicalAddressToString(int physicalAddress)
        {
            string area, line, section;
            UInt16 bcheck = 0;

            if (!UInt16.TryParse(physicalAddress.ToString(), out bcheck) || (physicalAddress == 0))
            {
                return "";
            }

            // Area is the value divided by 4096 and line is the remainder divided by 256. For
            // 4353: area 1, line (4353 - 4096) / 256 = 1.
            int area_i = physicalAddress / 4096;
            int line_i = (physicalAddress - (area_i * 4096)) / 256;


            area = area_i.ToString();
            line = line_i.ToString();
            string area_s, line_s;
            // Appending 12 and 8 binary zeros rebuilds area*4096 and line*256, so the device is
            // what remains. For 4353: 4353 - 4096 - 256 = 1, giving "1.1.1".
            area_s = Convert.ToString(area_i, 2) + "000000000000";
            line_s = Convert.ToString(line_i, 2) + "00000000";
            int area_ii, line_ii, section_ii;
            area_ii = Convert.ToInt32(area_s, 2);
            line_ii = Convert.ToInt32(line_s, 2);
            section = Convert.ToString(physicalAddress - area_ii - line_ii);


            return area + "." + line + "." + section;
        }

        /// <summary>
        /// Parses a physical address from "area.line.device" or a plain number and returns its
        /// integer value, or -1 on any failure. All range checks are left to
        /// IsValidKNXPhysicalAddress.
        /// </summary>
        public static int ConvertStringToPhysicalKNXAddress(string s)
        {
            try
            {
                // "" and "0" are rejected before validation. Null is not caught here but fails
                // inside IsValidKNXPhysicalAddress, so it also gives -1.
                if (s == "" || s == "0")
                {
                    return -1;
                }
                char p = '.';
                string errorMsg = "";
                // Validation must run first, because the dotted branch below indexes three parts
                // and assumes each part is in range.
                if (!IsValidKNXPhysicalAddress(s, out errorMsg))
                {
                    return -1;
                }
                if (s.Contains(p))
                {
                    // After validation a dotted string always has exactly three numeric parts.
                    string[] values = s.Split(p);
                    string area_s, line_s;

                    area_s = Convert.ToString(Convert.ToInt32(values[0]), 2);
                    line_s = Convert.ToString(Convert.ToInt32(values[1]), 2);
                    area_s = area_s + "000000000000";
                    line_s = line_s + "00000000";
                    int area_i, line_i, section;
                    area_i = Convert.ToInt32(area_s, 2);
                    line_i = Convert.ToInt32(line_s, 2);
                    section = Convert.ToInt32(values[2]);
                    // Area is shifted by 12 bits and line by 8. For "1.1.1": 4096 + 256 + 1 =
                    // 4353; "15.15.255" gives 65535.
                    return area_i + line_i + section;
                }
                else
                {
                    // A plain number is returned as it stands, so values from 32768 to 65535 stay
                    // positive, as validation accepted them.
                    return Convert.ToInt32(s);
                }
            }
            catch (Exception e)
            {
                // Any conversion exception is logged, and the caller receives -1 just as for
                // invalid input.
                SessionLog.WriteError("Unable to ConvertStringToPhysicalKNXAddress: " + e.Message);
                return -1;
            }
        }


        /// <summary>
        /// Checks a flag cell's text: it passes when it equals the expected letter or is blank
        /// after trimming. Grid cells mark a cleared flag with two spaces, which trim to "" and so
        /// pass.
        /// </summary>
        public static bool IsValidFlag(string input, string expectedValue)
        {
            if (input != null)
            {
                input = input.Trim();
            }
            // A null input stays null and matches only when expectedValue is also null.
            if (input == expectedValue || input == "")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the numeric priority for one of the four priority labels, or -1 for any other
        /// text. The check is exact and case-sensitive.
        /// </summary>
        public static int GetPriorityFromString(string v)
        {
            if (v == SYSTEM_PRIORITY_STRING || v == NORMAL_PRIORITY_STRING || v == URGENT_PRIORITY_STRING || v == LOW_PRIORITY_STRING)
            {
                // The digit before the colon is the priority, so "2: Urgent" gives 2.
                // ConvertKNXFlagsToByte treats -1 as "no valid priority".
                return Convert.ToInt32(v.Substring(0, v.IndexOf(":")));
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Validates a comma-separated list of group addresses and passes only if every entry
        /// converts. Null or empty input counts as valid (no addresses).
        /// </summary>
        public static bool ValidKNXAddresses(string input)
        {
            try
            {
                if (input == "" || input == null)
                {
                    return true;
                }
                // Empty entries fail, so a trailing comma in "1/2/3," makes the whole list
                // invalid.
                string[] values = input.Split(',');
                ushort a;
                foreach (string addr in values)
                {
                    if (!ConvertStringToKNXAddress(addr, out a))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to check if ValidKNXAddresses: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Validates physical address text, accepting either a plain number from 1 to 65535 or
        /// "area.line.device". On failure errorMessage is set to the shared resource message; on
        /// success it is "".
        /// </summary>
        public static bool IsValidKNXPhysicalAddress(string input, out string errorMessage)
        {
            try
            {
                if (input == null)
                {
                    errorMessage = Properties.Resources.message_validKNX;
                    return false;
                }
                string[] physicalValues = input.Split('.');
                // No dot means plain numeric form. Empty input lands here too and fails the parse.
                if (physicalValues.Length == 1)
                {
                    int value;
                    if (!int.TryParse(physicalValues[0], out value))
                    {
                        errorMessage = Properties.Resources.message_validKNX;
                        return false;
                    }
                    // The plain form must fit in 16 bits and be positive, matching what
                    // ConvertStringToPhysicalKNXAddress returns unchanged.
                    if ((value > MAX_USHORT) || (value <= 0))
                    {
                        errorMessage = Properties.Resources.message_validKNX;
                        return false;
                    }
                }
                else
                {
                    if (physicalValues.Length == 3)
                    {
                        // Convert.ToInt32 throws on non-numeric parts such as "1.a.3". The
                        // exception is logged and the input reported invalid.
                        int pvalue0 = Convert.ToInt32(physicalValues[0]);
                        int pvalue1 = Convert.ToInt32(physicalValues[1]);
                        int pvalue2 = Convert.ToInt32(physicalValues[2]);

                        if (pvalue0 < 0 || pvalue1 < 0 || pvalue2 < 0)
                        {
                            errorMessage = Properties.Resources.message_validKNX;
                            return false;
                        }

                        // Area and line have 4 bits (0..15) and the device has 8 (0..255). "0.0.0"
                        // is rejected because its sum is 0, while "0.0.1" is allowed.
                        if ((pvalue0 > 15) || (pvalue1 > 15) || (pvalue2 > 255) || (pvalue0 + pvalue1 + pvalue2) == 0)
                        {
                            errorMessage = Properties.Resources.message_validKNX;
                            return false;
                        }
                    }
                    else
                    {
                        // Any part count other than one or three is invalid.
                        errorMessage = Properties.Resources.message_validKNX;
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to check if IsValidKNXPhysicalAddress: " + e.Message);
                errorMessage = Properties.Resources.message_validKNX;
                return false;
            }
            // Only inputs that passed every check reach this point, which clears the message.
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Picks the text shown for a flag: v when enabled, otherwise nok.
        /// </summary>
        public static string ReturnFlag(bool enabled, string v, string nok)
        {
            if (enabled)
            {
                return v;
            }
            return nok;
        }

        /// <summary>
        /// Maps a datapoint's main number to the one-byte type code stored in the second byte of a
        /// communication object's configuration. Returns -1 for main numbers with no listed code.
        /// </summary>
        private static int GetTypeFromDPT(DptObject dptValue)
        {

            // The main number comes from the text form of the datapoint. A null datapoint or a
            // code whose text is empty yields 0, which falls to the default -1.
            switch (GetDPTIndexFromDPTValue(dptValue))
            {
                case 1: return 0; //el dpt 1 corresponde con type 0
                case 2: return 1; //el dpt 2 corresponde con type 1
                case 3: return 3; //el dpt 3 corresponde con type 3
                case 4:  //el dpt 4 corresponde con type 7
                case 5:  //el dpt 5 corresponde con type 7
                case 6: return 7; //el dpt 6 corresponde con type 7
                case 7: //el dpt 7 corresponde con type 8
                case 8: //el dpt 8 corresponde con type 8
                case 9: return 8; //el dpt 9 corresponde con type 8
                case 10: //el dpt 10 corresponde con type 9
                case 11: return 9; //el dpt 11 corresponde con type 9
                case 12: //el dpt 12 corresponde con type 10
                case 13: //el dpt 13 corresponde con type 10
                case 14: //el dpt 14 corresponde con type 10
                case 15: return 10; //el dpt 15 corresponde con type 10
                case 16: return 14; //el dpt 16 corresponde con type 14
                case 17: //el dpt 17 corresponde con type 7
                case 18: return 7; //el dpt 18 corresponde con type 7
                case 19: return 12; //el dpt 19 corresponde con type 12
                case 20: return 7; //el dpt 20 corresponde con type 7
                case 21: return 7; //el dpt 21 corresponde con type 7
                case 23: return 1; //el dpt 23 corresponde con type 1
                case 26: return 7; //el dpt 26 corresponde con type 7
                case 27: return 8; //el dpt 27 corresponde con type 8
                case 29: return 12; //el dpt 29 corresponde con type 12
                case 232: return 9; //el dpt 232 corresponde con type 9
                default: return -1; //No existe tipo asociado al dpt
            }
        }

        /// <summary>
        /// Builds the binary communication-object node: a 2-byte object count followed by two
        /// configuration bytes per object. The whole result is null if any object cannot be
        /// encoded, so no partial node is produced.
        /// </summary>
        public static XblNode CreateComObjectsNode(List<KnxComObject> enabledKnxObjects)
        {
            // Size is 2 + 2 * count; for three objects the buffer is 8 bytes. An empty list gives
            // a 2-byte buffer holding count 0.
            byte[] data = new byte[2 + (enabledKnxObjects.Count * 2)];

            // The count is passed through XBLParser.ReverseBytes before being turned into bytes,
            // setting the byte order expected by the node format.
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)enabledKnxObjects.Count)), 0, data, 0, 2);
            for (int i = 0; i < enabledKnxObjects.Count; i++)
            {
                // Object i occupies bytes 2 + 2i and 3 + 2i, in list order, so the order of
                // enabledKnxObjects is the order in the node.
                byte[] objectConfig = ConvertKNXFlagsToByte(enabledKnxObjects[i]);
                if (objectConfig != null)
                {
                    Buffer.BlockCopy(objectConfig, 0, data, 2 + (i * 2), 2);
                }
                else
                {
                    // A null object, a negative priority or an unmapped datapoint in any one
                    // object aborts the whole node.
                    return null;
                }
            }
            // The node is built with tag 0xb and the buffer length as its size.
            return new XblNode(0xb, (uint)data.Length, data, false);
        }

        /// <summary>
        /// Encodes one communication object into two bytes. The first byte holds flags and
        /// priority, the second the datapoint type code from GetTypeFromDPT. Returns null for a
        /// null object, negative priority or unmapped datapoint.
        /// </summary>
        public static byte[] ConvertKNXFlagsToByte(KnxComObject KNXObject)
        {
            byte[] resultArray = new byte[2];

            // Priority -1 is what GetPriorityFromString returns for an unknown label, so such an
            // object cannot be encoded.
            if (KNXObject == null || KNXObject.Priority < 0)
            {
                return null;
            }

            // Flag bits from high to low: U 0x80, T 0x40, Ri 0x20, W 0x10, R 0x08, Enabled 0x04.
            byte flag = 0x80;
            if (KNXObject.U)
            {
                resultArray[0] |= flag;
            }

            flag = 0x40;
            if (KNXObject.T)
            {
                resultArray[0] |= flag;
            }

            flag = 0x20;
            if (KNXObject.Ri)
            {
                resultArray[0] |= flag;
            }

            flag = 0x10;
            if (KNXObject.W)
            {
                resultArray[0] |= flag;
            }

            flag = 0x08;
            if (KNXObject.R)
            {
                resultArray[0] |= flag;
            }

            flag = 0x04;
            if (KNXObject.Enabled)
            {
                resultArray[0] |= flag;
            }

            // The priority's first byte is ORed into the low bits. It fills only bits 0 and 1 when
            // it stays within 0..3. Example: U, W and Enabled with priority 1 give 0x80 | 0x10 |
            // 0x04 | 0x01 = 0x95.
            resultArray[0] |= BitConverter.GetBytes(KNXObject.Priority)[0];


            // Datapoint 9.x maps to type 8, so the second byte becomes 0x08. An unmapped main
            // number discards the half-built array.
            int dptType = GetTypeFromDPT(KNXObject.Dpt);
            if (dptType >= 0)
            {
                resultArray[1] = BitConverter.GetBytes(dptType)[0];
            }
            else
            {
                resultArray = null;
            }
            return resultArray;
        }

        /// <summary>
        /// Returns the datapoint's main number, such as 9 for code 0x0901, by formatting the code
        /// as text and reading the digits before the first dot. Null or unformattable codes give 0.
        /// </summary>
        public static int GetDPTIndexFromDPTValue(DptObject value)
        {
            string dptValue = ConvertDPTValueToString(value); ;
            if (dptValue == "")
            {
                return 0;
            }
            // Every non-empty result of ConvertDPTValueToString contains a dot, so IndexOf never
            // returns -1 here.
            dptValue = dptValue.Substring(0, dptValue.IndexOf("."));
            return Convert.ToInt32(dptValue);
        }

        /// <summary>
        /// Formats a datapoint code as combo text "main.sub: description", with the sub number
        /// padded to three digits or written "x" for the generic entry. Returns "" for null, for
        /// main number 0, and for sub number 0 except under main 14.
        /// </summary>
        public static string ConvertDPTValueToString(DptObject dptObject)
        {
            if (dptObject == null)
            {
                return "";
            }
            // The high byte of the 16-bit code is the main number, for example 0x0901 / 256 = 9.
            int value1 = dptObject.Value / 256;
            if (value1 == 0)
            {
                return "";
            }
            string value1s = value1.ToString();
            // Rebuilding main*256 from binary text and subtracting it leaves the low byte: 0x0901
            // - 0x0900 = 1.
            int tocompare = Convert.ToInt32(Convert.ToString(value1, 2) + "00000000", 2);
            int value2 = dptObject.Value - tocompare;
            // A low byte of 0xFF marks the generic entry: 0x09FF gives "9.x: (2-byte, Float
            // Value)".
            if (value2 == 0xFF)
            {
                return value1s + ".x: " + GetDPTDescriptionFromValueString(value1s + ".x");
            }
            else
            {
                // Sub number 0 is only valid for main number 14, so 0x0E00 gives "14.000:
                // acceleration (m/s2)" while 0x0900 gives "".
                if (value2 == 0)
                {
                    if (value1s != "14") // 14 es el unico dpt que puede tener el valor toal en 14.000
                    {
                        return "";
                    }
                }
                // Padding to three digits matches the lookup keys, so 1 becomes "001". A pair
                // missing from the lookup still gives text, with nothing after the colon, because
                // concatenating null adds nothing.
                string value2s = Convert.ToString(value2).PadLeft(3, '0');
                return value1s + "." + value2s + ": " + GetDPTDescriptionFromValueString(value1s + "." + value2s);
            }

        }

        /// <summary>
        /// Fills a combo cell with every datapoint entry in ascending main-number order and returns
        /// the same cell. Entries 10.x, 11.x, 23.x and 232.x are added only under
        /// INCLUDE_23_10_11_232. Items are appended, so a cell that already has items keeps them.
        /// </summary>
        public static DataGridViewComboBoxCell AddAllDPTItemsToCombo(DataGridViewComboBoxCell cellCombo)
        {
            AddAllDPTItemsToCombo1x(cellCombo);
            AddAllDPTItemsToCombo2x(cellCombo);
            AddAllDPTItemsToCombo3x(cellCombo);
            AddAllDPTItemsToCombo4x(cellCombo);
            AddAllDPTItemsToCombo5x(cellCombo);
            AddAllDPTItemsToCombo6x(cellCombo);
            AddAllDPTItemsToCombo7x(cellCombo);
            AddAllDPTItemsToCombo8x(cellCombo);
            AddAllDPTItemsToCombo9x(cellCombo);

            // The optional groups are checked one by one, so each stays in its place in the
            // numeric order of the list.
            if (dptSpecificSelection == DptSpecificSelection.INCLUDE_23_10_11_232)
            {
                AddAllDPTItemsToCombo10x(cellCombo);
            }
            if (dptSpecificSelection == DptSpecificSelection.INCLUDE_23_10_11_232)
            {
                AddAllDPTItemsToCombo11x(cellCombo);
            }

            // Groups 12, 13, 14 and 20 are always listed, whatever the selection setting.
            AddAllDPTItemsToCombo12x(cellCombo);
            AddAllDPTItemsToCombo13x(cellCombo);
            AddAllDPTItemsToCombo14x(cellCombo);
            AddAllDPTItemsToCombo20x(cellCombo);

            if (dptSpecificSelection == DptSpecificSelection.INCLUDE_23_10_11_232)
            {
                AddAllDPTItemsToCombo23x(cellCombo);
            }

            if (dptSpecificSelection == DptSpecificSelection.INCLUDE_23_10_11_232)
            {
                AddAllDPTItemsToCombo232x(cellCombo);
            }

            return cellCombo;
        }

        /// <summary>
        /// Each entry must match the "main.sub: description" text that ConvertDPTValueToString
        /// rebuilds from GetDPTDescriptionFromValueString. Otherwise a value read back from a code
        /// will not equal any item in the list.
        /// </summary>
        private static void AddAllDPTItemsToCombo232x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("232.x: (3-Byte color RGB)");
        }

        private static void AddAllDPTItemsToCombo23x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("23.x: (2-bit Set)");
        }

        private static void AddAllDPTItemsToCombo20x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("20.x: (1-byte)");
            cellCombo.Items.Add("20.102: HVAC mode");
            cellCombo.Items.Add("20.105: HVAC ContrMode");
        }

        /// <summary>
        /// The float group starts at 14.000, the one datapoint whose zero sub number is accepted by
        /// IsValidDPT and ConvertDPTValueToString.
        /// </summary>
        private static void AddAllDPTItemsToCombo14x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("14.x: (4-byte, Float Value)");
            cellCombo.Items.Add("14.000: acceleration (m/s2)");
            cellCombo.Items.Add("14.001: angular acceleration (rad/s2)");
            cellCombo.Items.Add("14.002: activation energy (J/mol)");
            cellCombo.Items.Add("14.003: radioactive activity (J/mol)");
            cellCombo.Items.Add("14.004: amount of substance (mol)");
            cellCombo.Items.Add("14.005: amplitude");
            cellCombo.Items.Add("14.006: angle (radiant)");
            cellCombo.Items.Add("14.007: angle (degree)");
            cellCombo.Items.Add("14.008: angular momentum (Js)");
            cellCombo.Items.Add("14.009: angular velocity (rad/s)");
            cellCombo.Items.Add("14.010: area (m*m)");
            cellCombo.Items.Add("14.011: capacitance (F)");
            cellCombo.Items.Add("14.012: flux density (C/m2)");
            cellCombo.Items.Add("14.013: charge density (C/m3)");
            cellCombo.Items.Add("14.014: compressibility (m2/N)");
            cellCombo.Items.Add("14.015: conductance (S)");
            cellCombo.Items.Add("14.016: conductivity (S/m)");
            cellCombo.Items.Add("14.017: density (kg/m3)");
            cellCombo.Items.Add("14.018: electric charge (C)");
            cellCombo.Items.Add("14.019: electric current (A)");
            cellCombo.Items.Add("14.020: electric current density (A/m2)");
            cellCombo.Items.Add("14.021: electric dipole moment (Cm)");
            cellCombo.Items.Add("14.022: electric displacement (C/m2)");
            cellCombo.Items.Add("14.023: electric field strength (V/m)");
            cellCombo.Items.Add("14.024: electric flux (C)");
            cellCombo.Items.Add("14.025: electric flux density (C/m2)");
            cellCombo.Items.Add("14.026: electric polarization (C/m2)");
            cellCombo.Items.Add("14.027: electric potential (V)");
            cellCombo.Items.Add("14.028: electric potential difference (V)");
            cellCombo.Items.Add("14.029: electromagnetic moment (Am2)");
            cellCombo.Items.Add("14.030: electromotive force (V)");
            cellCombo.Items.Add("14.031: energy (J)");
            cellCombo.Items.Add("14.032: force (N)");
            cellCombo.Items.Add("14.033: frequency (Hz)");
            cellCombo.Items.Add("14.034: angular frequency (rad/s)");
            cellCombo.Items.Add("14.035: heat capacity (J/K)");
            cellCombo.Items.Add("14.036: heat flow rate (W)");
            cellCombo.Items.Add("14.037: heat quantity");
            cellCombo.Items.Add("14.038: impedance");
            cellCombo.Items.Add("14.039: length (m)");
            cellCombo.Items.Add("14.040: light quantity (J)");
            cellCombo.Items.Add("14.041: luminance (cd/m2)");
            cellCombo.Items.Add("14.042: luminous flux (lm)");
            cellCombo.Items.Add("14.043: luminous intesity (cd)");
            cellCombo.Items.Add("14.044: magnetic field strength (A/m)");
            cellCombo.Items.Add("14.045: magnetic flux (Wb)");
            cellCombo.Items.Add("14.046: magnetic flux density (T)");
            cellCombo.Items.Add("14.047: magnetic moment (Am2)");
            cellCombo.Items.Add("14.048: magnetic polarization (T)");
            cellCombo.Items.Add("14.049: magnetization (A/m)");
            cellCombo.Items.Add("14.050: magnetomotive force (A)");
            cellCombo.Items.Add("14.051: mass (kg)");
            cellCombo.Items.Add("14.052: mass flux (kg/s)");
            cellCombo.Items.Add("14.053: momentum (N/s)");
            cellCombo.Items.Add("14.054: phase angle (rad)");
            cellCombo.Items.Add("14.055: phase angle (º)");
            cellCombo.Items.Add("14.056: power (W)");
            cellCombo.Items.Add("14.057: power factor (cos)");
            cellCombo.Items.Add("14.058: pressure (Pa)");
            cellCombo.Items.Add("14.059: reactance (ohms)");
            cellCombo.Items.Add("14.060: resistance (ohms)");
            cellCombo.Items.Add("14.061: resistivity (ohms·m)");
            cellCombo.Items.Add("14.062: self inductance (H)");
            cellCombo.Items.Add("14.063: solid angle (H)");
            cellCombo.Items.Add("14.064: sound intensity (W/m2)");
            cellCombo.Items.Add("14.065: speed (m/s)");
            cellCombo.Items.Add("14.066: stress (Pa)");
            cellCombo.Items.Add("14.067: surface tension (N/m)");
            cellCombo.Items.Add("14.068: temperature (ºC)");
            cellCombo.Items.Add("14.069: temperature absolute (ºC)");
            cellCombo.Items.Add("14.070: temperature difference (ºK)");
            cellCombo.Items.Add("14.071: thermal capacity (J/K)");
            cellCombo.Items.Add("14.072: thermal conductivity (W/mK)");
            cellCombo.Items.Add("14.073: thermoelectric power (V/K)");
            cellCombo.Items.Add("14.074: time (s)");
            cellCombo.Items.Add("14.075: torque (Nm)");
            cellCombo.Items.Add("14.076: volume (m3)");
            cellCombo.Items.Add("14.077: volume flux (m3/s)");
            cellCombo.Items.Add("14.078: weight (N)");
            cellCombo.Items.Add("14.079: work (J)");
        }

        private static void AddAllDPTItemsToCombo13x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("13.x: (4-byte, Signed Value)");
            cellCombo.Items.Add("13.001: counter pulses (signed)");
            cellCombo.Items.Add("13.002: flow rate (m3/h)");
            cellCombo.Items.Add("13.010: active energy (Wh)");
            cellCombo.Items.Add("13.011: apparent energy (VAh)");
            cellCombo.Items.Add("13.012: reactive energy (VARh)");
            cellCombo.Items.Add("13.013: active energy (kWh)");
            cellCombo.Items.Add("13.014: apparent energy (kVAh)");
            cellCombo.Items.Add("13.015: reactive energy (kvARh)");
            cellCombo.Items.Add("13.100: time lag (s)");
        }

        private static void AddAllDPTItemsToCombo12x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("12.x: (4-byte, Unsigned Value)");
            cellCombo.Items.Add("12.001: counter pulses (unsigned)");
        }

        private static void AddAllDPTItemsToCombo11x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("11.x: (Date)");
        }

        private static void AddAllDPTItemsToCombo10x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("10.x: (Time)");
        }

        private static void AddAllDPTItemsToCombo8x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("8.x: (2-byte, Signed Value)");
            cellCombo.Items.Add("8.001: pulses difference");
            cellCombo.Items.Add("8.002: time lag (ms)");
            cellCombo.Items.Add("8.005: time lag (s)");
            cellCombo.Items.Add("8.006: time lag (min)");
            cellCombo.Items.Add("8.007: time lag (h)");
            cellCombo.Items.Add("8.010: percentage difference (%)");
            cellCombo.Items.Add("8.011: rotation angle (º)");
        }

        private static void AddAllDPTItemsToCombo9x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("9.x: (2-byte, Float Value)");
            cellCombo.Items.Add("9.001: temperature (ºC)");
            cellCombo.Items.Add("9.002: temperature difference (ºK)");
            cellCombo.Items.Add("9.003: kelvin/hour (ºK/h)");
            cellCombo.Items.Add("9.004: lux (Lux)");
            cellCombo.Items.Add("9.005: speed (m/s)");
            cellCombo.Items.Add("9.006: pressure (Pa)");
            cellCombo.Items.Add("9.007: percentage (%)");
            cellCombo.Items.Add("9.008: parts/million (ppm)");
            cellCombo.Items.Add("9.010: time (s)");
            cellCombo.Items.Add("9.011: time (ms)");
            cellCombo.Items.Add("9.020: voltage (mV)");
            cellCombo.Items.Add("9.021: current (mA)");
            cellCombo.Items.Add("9.022: power density (W/m2)");
            cellCombo.Items.Add("9.023: kelvin/percent (K/%)");
            cellCombo.Items.Add("9.024: power (kW)");
            cellCombo.Items.Add("9.025: volumne flow (l/h)");
            cellCombo.Items.Add("9.026: rain amount (l/m2)");
            cellCombo.Items.Add("9.027: temperature (ºF)");
            cellCombo.Items.Add("9.028: wind speed (km/h)");
        }

        private static void AddAllDPTItemsToCombo7x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("7.x: (2-byte, Unsigned Value)");
            cellCombo.Items.Add("7.001: pulses");
            cellCombo.Items.Add("7.002: time (10 ms)");
            cellCombo.Items.Add("7.005: time (s)");
            cellCombo.Items.Add("7.006: time (min)");
            cellCombo.Items.Add("7.007: time (h)");
            cellCombo.Items.Add("7.011: length (mm)");
            cellCombo.Items.Add("7.012: current (mA)");
            cellCombo.Items.Add("7.013: brightness (lux)");
        }

        private static void AddAllDPTItemsToCombo6x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("6.x: (8-bit, Signed Value)");
            cellCombo.Items.Add("6.001: percentage (-128..127%)");
            cellCombo.Items.Add("6.010: counter pulses (-128..127)");
        }

        private static void AddAllDPTItemsToCombo5x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("5.x: (8-bit, Unsigned Value)");
            cellCombo.Items.Add("5.001: percentage (0..100%)");
            cellCombo.Items.Add("5.003: angle (degrees)");
            cellCombo.Items.Add("5.004: percentage (0..255%)");
            cellCombo.Items.Add("5.006: tariff (0..255)");
            cellCombo.Items.Add("5.010: counter pulses (0..255)");
        }

        private static void AddAllDPTItemsToCombo4x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("4.x: (8-bit, Character)");
            cellCombo.Items.Add("4.001: character (ASCII)");
            cellCombo.Items.Add("4.002: character (ISO 8859-1)");
        }

        private static void AddAllDPTItemsToCombo3x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("3.x: (4-bit, 3-bit controlled)");
        }

        private static void AddAllDPTItemsToCombo2x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("2.x: (2-bit, 1-bit controlled)");
        }

        /// <summary>
        /// The generic "1.x" entry comes first in each group, so it is the first item of its group
        /// when the list is shown.
        /// </summary>
        private static void AddAllDPTItemsToCombo1x(DataGridViewComboBoxCell cellCombo)
        {
            cellCombo.Items.Add("1.x: (1-bit)");
            cellCombo.Items.Add("1.001: switch");
            cellCombo.Items.Add("1.002: boolean");
            cellCombo.Items.Add("1.003: enable");
            cellCombo.Items.Add("1.004: ramp");
            cellCombo.Items.Add("1.005: alarm");
            cellCombo.Items.Add("1.006: binary value");
            cellCombo.Items.Add("1.007: step");
            cellCombo.Items.Add("1.008: up/down");
            cellCombo.Items.Add("1.009: open/close");
            cellCombo.Items.Add("1.010: start/stop");
            cellCombo.Items.Add("1.011: state");
            cellCombo.Items.Add("1.012: invert");
            cellCombo.Items.Add("1.013: dim send style");
            cellCombo.Items.Add("1.014: input source");
            cellCombo.Items.Add("1.015: reset");
            cellCombo.Items.Add("1.018: ocuppancy");
            cellCombo.Items.Add("1.019: window/door");
            cellCombo.Items.Add("1.021: logical function");
            cellCombo.Items.Add("1.022: scene");
            cellCombo.Items.Add("1.100: cooling/heating");
        }

        /// <summary>
        /// Maps an object size label to its default generic datapoint, such as "2 Bytes" to "7.x".
        /// The result has no description part, and any unknown label, including differently written
        /// ones, gives null.
        /// </summary>
        internal static string getDefaulDPTFromObjectSize(string objectSize)
        {
            string toRet;
            switch (objectSize)
            {
                case "1 Bit":
                    toRet = "1.x";
                    break;
                case "2 Bit":
                    toRet = "2.x";
                    break;
                case "4 Bit":
                    toRet = "3.x";
                    break;
                case "1 Byte":
                    toRet = "5.x";
                    break;
                case "2 Bytes":
                    toRet = "7.x";
                    break;
                case "4 Bytes":
                    toRet = "12.x";
                    break;
                case "3 Bytes":
                    toRet = "232.x";
                    break;
                default:
                    toRet = null;
                    break;
            }
            return toRet;
        }

        /// <summary>
        /// Tells whether a datapoint text may be used under the current selection. Only in
        /// EXCLUDE_23_10_11_232 mode are 23.x, 10.x, 11.x and 232.x refused; every other text, and
        /// every text in other modes, passes.
        /// </summary>
        internal static bool IsEnabledDPT(string dptValue)
        {
            if (dptSpecificSelection == DptSpecificSelection.EXCLUDE_23_10_11_232)
            {
                // "232." is tested on its own because "232.x" does not start with "23.": the third
                // character is '2', not '.'. In exclude mode a null dptValue throws here.
                if (dptValue.StartsWith("23.") || dptValue.StartsWith("10.") || dptValue.StartsWith("11.") || dptValue.StartsWith("232."))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds only the datapoint groups that fit an EIS type label and selects its default item.
        /// The label must match exactly. Unknown labels add nothing and leave the cell value
        /// unchanged.
        /// </summary>
        public static DataGridViewComboBoxCell AddSpecificDPTItemsToCombo(DataGridViewComboBoxCell cellCombo, string EIStype)
        {
            switch (EIStype)
            {
                case "EIS 1 'Switching' (1 Bit)":
                    AddAllDPTItemsToCombo1x(cellCombo);
                    cellCombo.Value = "1.x: (1-bit)";
                    break;
                case "EIS 8 'Scaling - control' (2 Bit)":
                    // In modes other than INCLUDE_23_10_11_232 the 2-bit scaling type gets no
                    // entries and no default value.
                    if (dptSpecificSelection == DptSpecificSelection.INCLUDE_23_10_11_232)
                    {
                        AddAllDPTItemsToCombo23x(cellCombo);
                        cellCombo.Value = "23.x: (2-bit Set)";
                    }
                    break;
                case "EIS 2 'Dimming - control' (4 Bit)":
                    AddAllDPTItemsToCombo3x(cellCombo);
                    cellCombo.Value = "3.x: (4-bit, 3-bit controlled)";
                    break;
                case "Uncertain (1 Byte)":
                    AddAllDPTItemsToCombo5x(cellCombo);
                    AddAllDPTItemsToCombo6x(cellCombo);
                    cellCombo.Value = "5.x: (8-bit, Unsigned Value)";
                    break;
                case "Uncertain (2 Byte)":
                    AddAllDPTItemsToCombo7x(cellCombo);
                    AddAllDPTItemsToCombo8x(cellCombo);
                    AddAllDPTItemsToCombo9x(cellCombo);
                    cellCombo.Value = "7.x: (2-byte, Unsigned Value)";
                    break;
                case "Uncertain (4 Byte)":
                    AddAllDPTItemsToCombo12x(cellCombo);
                    AddAllDPTItemsToCombo13x(cellCombo);
                    AddAllDPTItemsToCombo14x(cellCombo);
                    cellCombo.Value = "12.x: (4-byte, Unsigned Value)";
                    break;
                case "Uncertain (3 Byte)":
                    // The 3-byte type lists 232.x, 10.x and 11.x but selects the time entry as
                    // default; outside include mode it, too, adds nothing.
                    if (dptSpecificSelection == DptSpecificSelection.INCLUDE_23_10_11_232)
                    {
                        AddAllDPTItemsToCombo232x(cellCombo);
                        AddAllDPTItemsToCombo10x(cellCombo);
                        AddAllDPTItemsToCombo11x(cellCombo);
                        cellCombo.Value = "10.x: (Time)";
                    }
                    break;
            }

            return cellCombo;
        }

        /// <summary>
        /// Keeps the U, Ri and R flag cells of one grid row consistent after the cell at
        /// indexChanged was edited. A set flag holds its letter and a cleared one holds two spaces.
        /// The U and R branches read Value.ToString(), so those cells must not hold null.
        /// </summary>
        internal static void UpdateFlagsValue(DataGridViewRow dataGridViewRow, int col_u, int col_t, int col_ri, int col_w, int col_r, int indexChanged, ConvReadWrite? rwMode = null)
        {
            // Si se desmarca U se desmarca Ri.
            if (indexChanged == col_u)
            {
                // Only clearing U cascades; setting U leaves Ri as it was.
                if (dataGridViewRow.Cells[col_u].Value.ToString() == "  ")
                {
                    dataGridViewRow.Cells[col_ri].Value = "  ";
                }
            }
            // Si se marca Ri se desmarca R y se marca U, salvo en modo de sólo lectura.
            else if (indexChanged == col_ri)
            {
                // This runs whenever the Ri column changed, whether Ri was just set or cleared. A
                // null rwMode is not READ, so it follows the same path as WRITE or READWRITE.
                if (rwMode != ConvReadWrite.READ)
                {
                    dataGridViewRow.Cells[col_r].Value = "  ";
                    dataGridViewRow.Cells[col_u].Value = "U";
                }
            }
            // Si se marca R se desmarca Ri.
            else if (indexChanged == col_r)
            {
                if (dataGridViewRow.Cells[col_r].Value.ToString() == "R")
                {
                    dataGridViewRow.Cells[col_ri].Value = "  ";
                }
            }
        }

        /// <summary>
        /// Rewrites a row's flag cells to fit a read/write mode. Without forceOverrideFlags it only
        /// clears the flags the mode does not allow; with it, it also sets the flags the mode
        /// needs.
        /// </summary>
        public static void UpdateFlagsValueFromRWObject(DataGridViewRow dataGridViewRow, ConvReadWrite rwMode, int col_r, int col_t, int col_w, int col_u, int col_ri, bool forceOverrideFlags = false)
        {
            switch (rwMode)
            {
                // Write mode clears R and T and leaves Ri untouched.
                case ConvReadWrite.WRITE:
                    dataGridViewRow.Cells[col_r].Value = "  ";
                    dataGridViewRow.Cells[col_t].Value = "  ";
                    if (forceOverrideFlags)
                    {
                        dataGridViewRow.Cells[col_w].Value = "W";
                        dataGridViewRow.Cells[col_u].Value = "U";
                    }
                    break;
                // Read mode clears W, U and Ri, since Ri is cleared whenever U is cleared in
                // UpdateFlagsValue.
                case ConvReadWrite.READ:
                    dataGridViewRow.Cells[col_w].Value = "  ";
                    dataGridViewRow.Cells[col_u].Value = "  ";
                    dataGridViewRow.Cells[col_ri].Value = "  ";
                    if (forceOverrideFlags)
                    {
                        dataGridViewRow.Cells[col_r].Value = "R";
                        dataGridViewRow.Cells[col_t].Value = "T";
                    }
                    break;
                // Read-write mode changes nothing unless forced; then it sets W, U, R and T but
                // not Ri.
                case ConvReadWrite.READWRITE:
                    if (forceOverrideFlags)
                    {
                        dataGridViewRow.Cells[col_w].Value = "W";
                        dataGridViewRow.Cells[col_u].Value = "U";
                        dataGridViewRow.Cells[col_r].Value = "R";
                        dataGridViewRow.Cells[col_t].Value = "T";
                    }
                    break;
            }
        }

        /// <summary>
        /// Encodes the five flags as a string of '0'/'1' in the order U, T, Ri, W, R. U and W set
        /// gives "10010". Enabled and priority are not part of this string.
        /// </summary>
        internal static string GetFlagsStringFromObject(KnxComObject knxComObject)
        {
            char[] toPass = new char[] { '0', '0', '0', '0', '0' };
            if (knxComObject.U == true)
            {
                toPass[0] = '1';
            }
            if (knxComObject.T == true)
            {
                toPass[1] = '1';
            }
            if (knxComObject.Ri == true)
            {
                toPass[2] = '1';
            }
            if (knxComObject.W == true)
            {
                toPass[3] = '1';
            }
            if (knxComObject.R == true)
            {
                toPass[4] = '1';
            }
            return new string(toPass);
        }

        /// <summary>
        /// Decodes the string from GetFlagsStringFromObject. It needs at least five characters, and
        /// any character other than '1' reads as false.
        /// </summary>
        internal static void GetFlagsFromString(string flagsString, out bool u, out bool t, out bool ri, out bool w, out bool r)
        {
            u = flagsString[0] == '1' ? true : false;
            t = flagsString[1] == '1' ? true : false;
            ri = flagsString[2] == '1' ? true : false;
            w = flagsString[3] == '1' ? true : false;
            r = flagsString[4] == '1' ? true : false;
        }

        /// <summary>
        /// Joins the address texts with commas in list order, giving text that ExtractGroupAddress
        /// with its default separator parses back. An empty list gives "".
        /// </summary>
        internal static string GetListeningGAString(List<GroupAddress> listeningAddresses)
        {
            string toPass = "";
            foreach (GroupAddress a in listeningAddresses)
            {
                toPass += a.AddressString + ",";
            }
            // Each entry adds a trailing comma, so the last character is removed once at least one
            // entry exists.
            if (toPass != "")
            {
                toPass = toPass.Remove(toPass.Length - 1);
            }

            return toPass;
        }

        /// <summary>
        /// Looks up the description for a datapoint key such as "9.001" or "9.x", without the ":
        /// description" suffix. Unknown keys give null, as do 10.x, 11.x, 23.x and 232.x unless
        /// INCLUDE_23_10_11_232 is selected.
        /// </summary>
        public static string GetDPTDescriptionFromValueString(string v)
        {
            string dptValue = null;
            switch (v)
            {
                case "1.x": dptValue = "(1-bit)"; break;
                case "1.001": dptValue = "switch"; break;
                case "1.002": dptValue = "boolean"; break;
                case "1.003": dptValue = "enable"; break;
                case "1.004": dptValue = "ramp"; break;
                case "1.005": dptValue = "alarm"; break;
                case "1.006": dptValue = "binary value"; break;
                case "1.007": dptValue = "step"; break;
                case "1.008": dptValue = "up/down"; break;
                case "1.009": dptValue = "open/close"; break;
                case "1.010": dptValue = "start/stop"; break;
                case "1.011": dptValue = "state"; break;
                case "1.012": dptValue = "invert"; break;
                case "1.013": dptValue = "dim send style"; break;
                case "1.014": dptValue = "input source"; break;
                case "1.015": dptValue = "reset"; break;
                case "1.018": dptValue = "ocuppancy"; break;
                case "1.019": dptValue = "window/door"; break;
                case "1.021": dptValue = "logical function"; break;
                case "1.022": dptValue = "scene"; break;
                case "1.100": dptValue = "cooling/heating"; break;
                case "2.x": dptValue = "(2-bit, 1-bit controlled)"; break;
                case "3.x": dptValue = "(4-bit, 3-bit controlled)"; break;
                case "4.x": dptValue = "(8-bit, Character)"; break;
                case "4.001": dptValue = "character (ASCII)"; break;
                case "4.002": dptValue = "character (ISO 8859-1)"; break;
                case "5.x": dptValue = "(8-bit, Unsigned Value)"; break;
                case "5.001": dptValue = "percentage (0..100%)"; break;
                case "5.003": dptValue = "angle (degrees)"; break;
                case "5.004": dptValue = "percentage (0..255%)"; break;
                case "5.006": dptValue = "tariff (0..255)"; break;
                case "5.010": dptValue = "counter pulses (0..255)"; break;
                case "6.x": dptValue = "(8-bit, Signed Value)"; break;
                case "6.001": dptValue = "percentage (-128..127%)"; break;
                case "6.010": dptValue = "counter pulses (-128..127)"; break;
                case "7.x": dptValue = "(2-byte, Unsigned Value)"; break;
                case "7.001": dptValue = "pulses"; break;
                case "7.002": dptValue = "time (10 ms)"; break;
                case "7.005": dptValue = "time (s)"; break;
                case "7.006": dptValue = "time (min)"; break;
                case "7.007": dptValue = "time (h)"; break;
                case "7.011": dptValue = "length (mm)"; break;
                case "7.012": dptValue = "current (mA)"; break;
                case "7.013": dptValue = "brightness (lux)"; break;
                case "8.x": dptValue = "(2-byte, Signed Value)"; break;
                case "8.001": dptValue = "pulses difference"; break;
                case "8.002": dptValue = "time lag (ms)"; break;
                case "8.005": dptValue = "time lag (s)"; break;
                case "8.006": dptValue = "time lag (min)"; break;
                case "8.007": dptValue = "time lag (h)"; break;
                case "8.010": dptValue = "percentage difference (%)"; break;
                case "8.011": dptValue = "rotation angle (º)"; break;
                case "9.x": dptValue = "(2-byte, Float Value)"; break;
                case "9.001": dptValue = "temperature (ºC)"; break;
                case "9.002": dptValue = "temperature difference (ºK)"; break;
                case "9.003": dptValue = "kelvin/hour (ºK/h)"; break;
                case "9.004": dptValue = "lux (Lux)"; break;
                case "9.005": dptValue = "speed (m/s)"; break;
                case "9.006": dptValue = "pressure (Pa)"; break;
                case "9.007": dptValue = "percentage (%)"; break;
                case "9.008": dptValue = "parts/million (ppm)"; break;
                case "9.010": dptValue = "time (s)"; break;
                case "9.011": dptValue = "time (ms)"; break;
                case "9.020": dptValue = "voltage (mV)"; break;
                case "9.021": dptValue = "current (mA)"; break;
                case "9.022": dptValue = "power density (W/m2)"; break;
                case "9.023": dptValue = "kelvin/percent (K/%)"; break;
                case "9.024": dptValue = "power (kW)"; break;
                case "9.025": dptValue = "volumne flow (l/h)"; break;
                case "9.026": dptValue = "rain amount (l/m2)"; break;
                case "9.027": dptValue = "temperature (ºF)"; break;
                case "9.028": dptValue = "wind speed (km/h)"; break;
                // The early break leaves dptValue null, so with the group excluded these keys
                // behave like unknown ones.
                case "10.x": if (dptSpecificSelection != DptSpecificSelection.INCLUDE_23_10_11_232){break;} dptValue = "(Time)"; break;
                case "11.x": if (dptSpecificSelection != DptSpecificSelection.INCLUDE_23_10_11_232) { break; } dptValue = "(Date)"; break;
                case "12.x": dptValue = "(4-byte, Unsigned Value)"; break;
                case "12.001": dptValue = "counter pulses (unsigned)"; break;
                case "13.x": dptValue = "(4-byte, Signed Value)"; break;
                case "13.001": dptValue = "counter pulses (signed)"; break;
                case "13.002": dptValue = "flow rate (m3/h)"; break;
                case "13.010": dptValue = "active energy (Wh)"; break;
                case "13.011": dptValue = "apparent energy (VAh)"; break;
                case "13.012": dptValue = "reactive energy (VARh)"; break;
                case "13.013": dptValue = "active energy (kWh)"; break;
                case "13.014": dptValue = "apparent energy (kVAh)"; break;
                case "13.015": dptValue = "reactive energy (kvARh)"; break;
                case "13.100": dptValue = "time lag (s)"; break;
                case "14.x": dptValue = "(4-byte, Float Value)"; break;
                case "14.000": dptValue = "acceleration (m/s2)"; break;
                case "14.001": dptValue = "angular acceleration (rad/s2)"; break;
                case "14.002": dptValue = "activation energy (J/mol)"; break;
                case "14.003": dptValue = "radioactive activity (J/mol)"; break;
                case "14.004": dptValue = "amount of substance (mol)"; break;
                case "14.005": dptValue = "amplitude"; break;
                case "14.006": dptValue = "angle (radiant)"; break;
                case "14.007": dptValue = "angle (degree)"; break;
                case "14.008": dptValue = "angular momentum (Js)"; break;
                case "14.009": dptValue = "angular velocity (rad/s)"; break;
                case "14.010": dptValue = "area (m*m)"; break;
                case "14.011": dptValue = "capacitance (F)"; break;
                case "14.012": dptValue = "flux density (C/m2)"; break;
                case "14.013": dptValue = "charge density (C/m3)"; break;
                case "14.014": dptValue = "compressibility (m2/N)"; break;
                case "14.015": dptValue = "conductance (S)"; break;
                case "14.016": dptValue = "conductivity (S/m)"; break;
                case "14.017": dptValue = "density (kg/m3)"; break;
                case "14.018": dptValue = "electric charge (C)"; break;
                case "14.019": dptValue = "electric current (A)"; break;
                case "14.020": dptValue = "electric current density (A/m2)"; break;
                case "14.021": dptValue = "electric dipole moment (Cm)"; break;
                case "14.022": dptValue = "electric displacement (C/m2)"; break;
                case "14.023": dptValue = "electric field strength (V/m)"; break;
                case "14.024": dptValue = "electric flux (C)"; break;
                case "14.025": dptValue = "electric flux density (C/m2)"; break;
                case "14.026": dptValue = "electric polarization (C/m2)"; break;
                case "14.027": dptValue = "electric potential (V)"; break;
                case "14.028": dptValue = "electric potential difference (V)"; break;
                case "14.029": dptValue = "electromagnetic moment (Am2)"; break;
                case "14.030": dptValue = "electromotive force (V)"; break;
                case "14.031": dptValue = "energy (J)"; break;
                case "14.032": dptValue = "force (N)"; break;
                case "14.033": dptValue = "frequency (Hz)"; break;
                case "14.034": dptValue = "angular frequency (rad/s)"; break;
                case "14.035": dptValue = "heat capacity (J/K)"; break;
                case "14.036": dptValue = "heat flow rate (W)"; break;
                case "14.037": dptValue = "heat quantity"; break;
                case "14.038": dptValue = "impedance"; break;
                case "14.039": dptValue = "length (m)"; break;
                case "14.040": dptValue = "light quantity (J)"; break;
                case "14.041": dptValue = "luminance (cd/m2)"; break;
                case "14.042": dptValue = "luminous flux (lm)"; break;
                case "14.043": dptValue = "luminous intesity (cd)"; break;
                case "14.044": dptValue = "magnetic field strength (A/m)"; break;
                case "14.045": dptValue = "magnetic flux (Wb)"; break;
                case "14.046": dptValue = "magnetic flux density (T)"; break;
                case "14.047": dptValue = "magnetic moment (Am2)"; break;
                case "14.048": dptValue = "magnetic polarization (T)"; break;
                case "14.049": dptValue = "magnetization (A/m)"; break;
                case "14.050": dptValue = "magnetomotive force (A)"; break;
                case "14.051": dptValue = "mass (kg)"; break;
                case "14.052": dptValue = "mass flux (kg/s)"; break;
                case "14.053": dptValue = "momentum (N/s)"; break;
                case "14.054": dptValue = "phase angle (rad)"; break;
                case "14.055": dptValue = "phase angle (º)"; break;
                case "14.056": dptValue = "power (W)"; break;
                case "14.057": dptValue = "power factor (cos)"; break;
                case "14.058": dptValue = "pressure (Pa)"; break;
                case "14.059": dptValue = "reactance (ohms)"; break;
                case "14.060": dptValue = "resistance (ohms)"; break;
                case "14.061": dptValue = "resistivity (ohms·m)"; break;
                case "14.062": dptValue = "self inductance (H)"; break;
                case "14.063": dptValue = "solid angle (H)"; break;
                case "14.064": dptValue = "sound intensity (W/m2)"; break;
                case "14.065": dptValue = "speed (m/s)"; break;
                case "14.066": dptValue = "stress (Pa)"; break;
                case "14.067": dptValue = "surface tension (N/m)"; break;
                case "14.068": dptValue = "temperature (ºC)"; break;
                case "14.069": dptValue = "temperature absolute (ºC)"; break;
                case "14.070": dptValue = "temperature difference (ºK)"; break;
                case "14.071": dptValue = "thermal capacity (J/K)"; break;
                case "14.072": dptValue = "thermal conductivity (W/mK)"; break;
                case "14.073": dptValue = "thermoelectric power (V/K)"; break;
                case "14.074": dptValue = "time (s)"; break;
                case "14.075": dptValue = "torque (Nm)"; break;
                case "14.076": dptValue = "volume (m3)"; break;
                case "14.077": dptValue = "volume flux (m3/s)"; break;
                case "14.078": dptValue = "weight (N)"; break;
                case "14.079": dptValue = "work (J)"; break;
                case "20.x": dptValue = "(1-byte)"; break;
                case "20.102": dptValue = "HVAC mode"; break;
                case "20.105": dptValue = "HVAC ContrMode"; break;
                case "23.x": if (dptSpecificSelection != DptSpecificSelection.INCLUDE_23_10_11_232) { break; } dptValue = "(2-bit Set)"; break;
                case "232.x": if (dptSpecificSelection != DptSpecificSelection.INCLUDE_23_10_11_232) { break; } dptValue = "(3-Byte color RGB)"; break;
                // Callers that concatenate the result get an empty tail for null, while
                // GetDPTDescriptionFromValue passes the null through.
                default: dptValue = null; break;
            }
            return dptValue;
        }

        /// <summary>
        /// Gives the generic-group description for any datapoint text by keeping the part before
        /// the first dot, so "9.001: temperature (ºC)" gives "(2-byte, Float Value)". A null
        /// argument throws.
        /// </summary>
        public static string GetDefaultDPTDesciption(string v)
        {
            return GetDPTDescriptionFromValueString(v.Split('.')[0] + ".x");
        }

        /// <summary>
        /// Combines the two lookups. A code that formats to "" also falls to the default case and
        /// gives null.
        /// </summary>
        public static string GetDPTDescriptionFromValue(int dptValue)
        {
            return GetDPTDescriptionFromValueString(GetDPTValueStringFromValue(dptValue));
        }

        /// <summary>
        /// Formats a code as its bare key, "main.sub" or "main.x", without a description. Main
        /// number 0 and sub number 0 give "".
        /// </summary>
        public static string GetDPTValueStringFromValue(int dptValue)
        {
            int value1 = dptValue / 256;
            if (value1 == 0)
            {
                return "";
            }
            string value1s = value1.ToString();
            int tocompare = Convert.ToInt32(Convert.ToString(value1, 2) + "00000000", 2);
            int value2 = dptValue - tocompare;
            if (value2 == 0xFF)
            {
                return value1s + ".x";
            }
            else
            {
                // Here sub number 0 gives "" even under main 14, so 0x0E00 formats to "" with this
                // method but to "14.000: ..." with ConvertDPTValueToString.
                if (value2 == 0)
                {
                    return "";
                }
            }
            string value2s = Convert.ToString(value2).PadLeft(3, '0');
            return value1s + "." + value2s;
        }

        /// <summary>
        /// Parses datapoint text such as "9.001: temperature (ºC)" or "9.x" into a code with the
        /// main number in the high byte. Invalid text returns the object as freshly constructed,
        /// with no value assigned.
        /// </summary>
        public static DptObject ConvertStringToDPTValue(string v)
        {
            DptObject toRet = new DptObject();
            // IsValidDPT guarantees a positive main number and a second part that is numeric or
            // exactly "x", so the indexing below has two parts to read.
            if(!IsValidDPT(v))
            {
                return toRet;
            }
            else
            {
                v = v.TrimStart(' ');
                UInt16 value;
                // Only the text before the first colon is used; the description is ignored, so any
                // description text converts the same way.
                string[] values = v.Split(':')[0].Split('.');

                if(values[1] == "x")
                {
                    // The generic entry stores 0xFF in the low byte: "9.x" gives 9*256 + 255 =
                    // 2559 (0x09FF).
                    value = (UInt16)(Convert.ToInt32(Convert.ToString(Convert.ToInt32(values[0]), 2) + "00000000", 2) + 0xFF);
                    toRet.Value = value;
                    return toRet;
                }
                else
                {
                    // The sub number is added to the main number shifted by eight bits, so "9.001"
                    // gives 2305 (0x0901) and "14.000" gives 3584.
                    value = (UInt16)(Convert.ToInt32(Convert.ToString(Convert.ToInt32(values[0]), 2) + "00000000", 2) + Convert.ToInt32(values[1]));
                    toRet.Value = value;
                    return toRet;
                }
            }
        }

        /// <summary>
        /// Checks that text has the form "main.sub" or "main.x", optionally followed by ":
        /// description". It does not check that the pair appears in the description lookup.
        /// </summary>
        public static bool IsValidDPT(string v)
        {
            // Comprobar que tiene caracteres
            if (string.IsNullOrEmpty(v))
            {
                return false;
            }
            try
            {
                // Separar el valor numerico del texto asociado si lo hubiera
                string[] valorTexto = v.Split(':');

                // Separar el valor numerico en valor 1 y 2
                string[] valores = valorTexto[0].TrimStart(' ').Split('.');

                // Comprobar que los valores son numericos
                uint value1, value2;
                // The main number must be a positive unsigned integer, so "0.001" and "-1.001"
                // fail.
                if (!uint.TryParse(valores[0], out value1) || value1 == 0)
                {
                    return false;
                }

                // Text without a dot makes valores[1] throw IndexOutOfRangeException, which the
                // catch below turns into false.
                if (uint.TryParse(valores[1], out value2))
                {
                    // el valor 2.000 no es válido.
                    if (value2 == 0 && value1 != 14)
                    {
                        return false;
                    }

                    return true;
                }

                // A non-numeric second part passes only as lowercase "x"; "9.X" and "9.xx" fail.
                return valores[1] == "x" ? true : false;
            }
            catch (Exception e)
            {
                // Exceptions are logged and reported as invalid, so malformed text never reaches
                // the conversion code.
                SessionLog.WriteError("Unable to check if IsValidDPT: " + e.Message);
                return false;
            }

        }

        /// <summary>
        /// Maps an EIS value to the full combo text of its default datapoint, in the same
        /// "main.sub: description" form the combos list. Values without a listed case fall back to
        /// "1.x: (1-bit)".
        /// </summary>
        public static string GetDPTDefaultFromEIS(V4EisValue eisValue)
        {
            switch (eisValue)
            {
                case V4EisValue.SWITCH_1BIT: return "1.x: (1-bit)";
                case V4EisValue.DIMMING_4BIT: return "3.x: (4-bit, 3-bit controlled)";
                case V4EisValue.TIME_4BYTE: return "12.x: (4-byte, Unsigned Value)";
                case V4EisValue.DATE_4BYTE: return "12.x: (4-byte, Unsigned Value)";
                case V4EisValue.FLOAT_2BYTE: return "9.x: (2-byte, Float Value)";
                case V4EisValue.SCALING_8BIT: return "5.001: percentage (0..100%)";   
                case V4EisValue.DRIVE_1BIT: return "1.x: (1-bit)";
                case V4EisValue.PRIOR_2BIT: return "2.x: (2-bit, 1-bit controlled)";
                case V4EisValue.FLOATIEEE_4BYTE: return "14.x: (4-byte, Float Value)";
                case V4EisValue.COUNT_2BYTE: return "7.x: (2-byte, Unsigned Value)";
                case V4EisValue.COUNT_4BYTE: return "12.x: (4-byte, Unsigned Value)";
                case V4EisValue.ACCESS_4BYTE: return "12.x: (4-byte, Unsigned Value)";
                case V4EisValue.ASCIICHAR_1BYTE: return "5.x: (8-bit, Unsigned Value)"; 
                case V4EisValue.COUNTER_1BYTE: return "5.x: (8-bit, Unsigned Value)";
                case V4EisValue.STRING_14BYTE: return "1.x: (1-bit)";
                default: return "1.x: (1-bit)";
            }
        }

        /// <summary>
        /// Builds a signal viewer line "RRRRAAAA=value". RRRR is rowIndex + 1 and AAAA the sending
        /// group address, both as uppercase hexadecimal padded to four digits. The value is checked
        /// against the range of the datapoint's group. On failure it returns "" with errorMessage
        /// set, except for missing input or an unsupported group, which give "" with an empty
        /// message.
        /// </summary>
        public static string CreateSignalViewerLineNoPrefix(KnxComObject knxObject, int rowIndex, string valueString, out string errorMessage)
        {
            try
            {
                string response = "";
                float floatvalue = 0;
                errorMessage = "";
                // Missing value text, object, sending address or datapoint gives "" with no error
                // message.
                if (valueString == null || valueString == "" || knxObject == null || knxObject.SendingGA == null || knxObject.Dpt == null)
                {
                    return "";
                }

                // Row numbers are one-based: rowIndex 9 becomes "000A". PadLeft does not truncate,
                // so indexes past 0xFFFF give more than four digits.
                string rowIndexString = (rowIndex + 1).ToString("X");
                rowIndexString = rowIndexString.PadLeft(4, '0');

                // Group address 2563 (1/2/3) becomes "0A03", so row 9 with a true 1-bit value
                // gives "000A0A03=1".
                string addressString = knxObject.SendingGA.Address.ToString("X");
                addressString = addressString.PadLeft(4, '0');

                DptGroup? group = GetDPTGroup(knxObject.Dpt.Value);

                // Main numbers GetDPTGroup does not list, such as 10, 11, 23 or 232, end here with
                // "" and no error message.
                if (group == null)
                {
                    return "";
                }
                else
                {
                    switch (group.Value)
                    {
                        case DptGroup.X1:
                            {
                                bool value;
                                if (!QuameTix.JalvirixUtils.TypeUtils.CheckBoolean(valueString, out value))
                                {
                                    errorMessage = QuameTix.Properties.Resources.message_knx_invalidBinary;
                                    return "";
                                }
                                // The boolean is written as 0 or 1, not as "True" or "False".
                                response = rowIndexString + addressString + "=" + Convert.ToInt32(value).ToString();
                                break;
                            }
                        case DptGroup.X2:
                            {
                                UInt16 value;
                                if (!QuameTix.JalvirixUtils.TypeUtils.CheckUInt16(valueString, out value, 0, 3))
                                {
                                    errorMessage = string.Format(QuameTix.Properties.Resources.message_knx_invalidPositiveScale, "0", "3");
                                    return "";
                                }
                                response = rowIndexString + addressString + "=" + value.ToString();
                                break;
                            }
                        case DptGroup.X3:
                            {
                                UInt16 value;
                                if (!QuameTix.JalvirixUtils.TypeUtils.CheckUInt16(valueString, out value, 0, 15))
                                {
                                    errorMessage = string.Format(QuameTix.Properties.Resources.message_knx_invalidPositiveScale, "0", "15");
                                    return "";
                                }
                                response = rowIndexString + addressString + "=" + value.ToString();
                                break;
                            }
                        case DptGroup.X4:
                            {
                                UInt16 value;
                                if(!QuameTix.JalvirixUtils.TypeUtils.CheckUInt16(valueString, out value, 0, 255))
                                {
                                    errorMessage = string.Format(QuameTix.Properties.Resources.message_knx_invalidPositiveScale, "0", "255");
                                    return "";
                                }
                                response = rowIndexString + addressString + "=" + value.ToString();
                                break;
                            }
                        case DptGroup.X5:
                            {
                                UInt16 value;
                                if (!QuameTix.JalvirixUtils.TypeUtils.CheckUInt16(valueString, out value, 0, 255))
                                {
                                    errorMessage = string.Format(QuameTix.Properties.Resources.message_knx_invalidPositiveScale, "0", "255");
                                    return "";
                                }
                                response = rowIndexString + addressString + "=" + value.ToString();
                                break;
                            }
                        case DptGroup.X6:
                            {
                                int value;
                                // The signed 1-byte group accepts -127..127.
                                if (!QuameTix.JalvirixUtils.TypeUtils.CheckInteger(valueString, out value, -127, 127))
                                {
                                    errorMessage = string.Format(QuameTix.Properties.Resources.message_knx_invalidPositiveScale, "-127", "127");
                                    return "";
                                }
                                response = rowIndexString + addressString + "=" + value.ToString();
                                break;
                            }
                        case DptGroup.X7:
                            {
                                UInt16 value;
                                if (!QuameTix.JalvirixUtils.TypeUtils.CheckUInt16(valueString, out value, 0, 65535))
                                {
                                    errorMessage = string.Format(QuameTix.Properties.Resources.message_knx_invalidPositiveScale, "0", MAX_USHORT.ToString());
                                    return "";
                                }
                                response = rowIndexString + addressString + "=" + value.ToString();
                                break;
                            }
                        case DptGroup.X8:
                            {
                                // The signed 2-byte group accepts -32767..32767, symmetric around
                                // zero.
                                int MAX = Int16.MaxValue;
                                int value;
                                if (!QuameTix.JalvirixUtils.TypeUtils.CheckInteger(valueString, out value, -MAX,MAX))
                                {
                                    errorMessage = string.Format(QuameTix.Properties.Resources.message_knx_invalidPositiveScale, (-MAX).ToString(), MAX.ToString());
                                    return "";
                                }
                                response = rowIndexString + addressString + "=" + value.ToString();
                                break;
                            }
                        case DptGroup.X9:
                            {
                                if(!QuameTix.JalvirixUtils.TypeUtils.CheckFloat32(valueString, out floatvalue, float.MinValue, float.MaxValue))
                                {
                                    errorMessage = QuameTix.Properties.Resources.message_knx_invalidFloat;
                                    return "";
                                }
                                // float.ToString() uses the current culture, so the decimal
                                // separator in the line follows the machine's locale.
                                response = rowIndexString + addressString + "=" + floatvalue.ToString();
                                break;
                            }
                        case DptGroup.X12:
                            {
                                UInt32 value;
                                if (!QuameTix.JalvirixUtils.TypeUtils.CheckUInt32(valueString, out value, 0, UInt32.MaxValue))
                                {
                                    errorMessage = QuameTix.Properties.Resources.message_knx_invalidInteger;
                                    return "";
                                }
                                response = rowIndexString + addressString + "=" + value.ToString();
                                break;
                            }
                        case DptGroup.X13:
                            {
                                int value;
                                if (!QuameTix.JalvirixUtils.TypeUtils.CheckSignedC2_32(valueString, out value, Int32.MinValue, Int32.MaxValue))
                                {
                                    errorMessage = QuameTix.Properties.Resources.message_knx_invalidInteger;
                                    return "";
                                }
                                response = rowIndexString + addressString + "=" + value.ToString();
                                break;
                            }
                        case DptGroup.X14:
                            {
                                if(!QuameTix.JalvirixUtils.TypeUtils.CheckFloat32(valueString, out floatvalue, float.MinValue, float.MaxValue))
                                {
                                    errorMessage = QuameTix.Properties.Resources.message_knx_invalidFloat;
                                    return "";
                                }
                                response = rowIndexString + addressString + "=" + floatvalue.ToString();
                                break;
                            }
                        case DptGroup.X20:
                            {
                                UInt16 value;
                                if (!QuameTix.JalvirixUtils.TypeUtils.CheckUInt16(valueString, out value, 0, 255))
                                {
                                    errorMessage = string.Format(QuameTix.Properties.Resources.message_knx_invalidPositiveScale, "0", "255");
                                    return "";
                                }
                                response = rowIndexString + addressString + "=" + value.ToString();
                                break;
                            }

                        default:
                            return "";
                    }
                }


                return response;
            }
            catch 
            {
                // Any exception, for example from a check helper, gives "" with the generic
                // update-value error message.
                errorMessage = QuameTix.Properties.Resources.error_updateValueLine;
                return "";
            }
        }

        /// <summary>
        /// Returns the value-check group for a datapoint code from its high byte. Main numbers
        /// without a case give null.
        /// </summary>
        public static DptGroup? GetDPTGroup(UInt16 value)
        {
            // Masking and shifting keep only the main number: 0x0901 gives 9, so DptGroup.X9.
            switch ((value & 0xFF00) >> 8)
            {
                case 1:
                    return DptGroup.X1; 
                case 2:
                    return DptGroup.X2; 
                case 3:
                    return DptGroup.X3; 
                case 4:
                    return DptGroup.X4; 
                case 5:
                    return DptGroup.X5; 
                case 6:
                    return DptGroup.X6; 
                case 7:
                    return DptGroup.X7; 
                case 8:
                    return DptGroup.X8; 
                case 9:
                    return DptGroup.X9; 
                case 12:
                    return DptGroup.X12; 
                case 13:
                    return DptGroup.X13; 
                case 14:
                    return DptGroup.X14; 
                case 20:
                    return DptGroup.X20; 
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps a unit label to the datapoint entry used for it, with two scaling parameters.
        /// param1conversion is a power-of-ten exponent (for example, kJ gives 3) and
        /// param2conversion is a multiplier. The defaults 0 and 1 mean no scaling. Unknown or
        /// unitless labels give 9.x.
        /// </summary>
        internal static string GetUnitsFromRegister(string units, out float param1conversion, out float param2conversion)
        {
            param1conversion = 0;
            param2conversion = 1;

            // Labels are matched exactly and case-sensitively, so "c" falls to the default 9.x
            // entry, unlike "C".
            switch (units)
            {
                case "DATE":
                case "DATE TIME":
                case "NLLCU":
                case "BAUDS":
                case "BITTIMES":
                case "TBL_OnTime":
                case "h m s":
                case "D M Y":
                case "Units HCA":
                case "without units":
                case "t":
                case "years":
                case "months":
                case " ":
                    return "9.x: (2-byte, Float Value)";
                case "A":
                    return "14.019: electric current (A)";
                case "V":
                    return "14.027: electric potential (V)";
                case "J":
                    return "14.031: energy (J)";
                case "kJ":
                    param1conversion = 3;
                    return "14.031: energy (J)";
                case "MJ":
                    param1conversion = 6;
                    return "14.031: energy (J)";
                case "GJ":
                    param1conversion = 9;
                    return "14.031: energy (J)";
                case "Wh":
                    return "13.010: active energy (Wh)";
                case "kWh":
                    return "13.013: active energy (kWh)";
                case "MWh":
                    param1conversion = 3;
                    return "13.013: active energy (kWh)";
                case "kg":
                    return "14.051: mass (kg)";
                // Read together, the pair stands for 0.2777778 * 10^-3, about 1/3600, the step
                // from per hour to per second.
                case "kg/h":
                    param1conversion = -3;
                    param2conversion = 0.2777778F;
                    return "14.052: mass flux (kg/s)";
                case "W":
                    return "14.056: power (W)";
                case "kW":
                    return "9.024: power (kW)";
                case "MW":
                    param1conversion = 3;
                    return "9.024: power (kW)";
                case "BAR":
                    param1conversion = 5; //Se utiliza directamente el exponente en este caso
                    return "9.006: pressure (Pa)";
                case "C":
                    return "9.001: temperature (ºC)";
                case "K":
                    return "9.002: temperature difference (ºK)";
                case "F":
                    return "9.027: temperature (ºF)";
                // Days map to the hours entry with multiplier 24 and no power of ten.
                case "d":
                    param2conversion = 24;
                    return "7.007: time (h)";
                case "h":
                    return "7.007: time (h)";
                case "min":
                    return "7.006: time (min)";
                case "s":
                    return "7.005: time (s)";
                // 28.31685 * 10^-3 m3, about 0.0283 m3, is one cubic foot.
                case "FEET3":
                    param1conversion = -3;
                    param2conversion = 28.31685F;
                    return "14.076: volume (m3)";
                case "m3":
                    return "14.076: volume (m3)";
                case "ml":
                    param1conversion = -3;
                    return "14.051: mass (kg)"; // No hay DPT para volume
                case "l":
                    return "14.051: mass (kg)"; // No hay DPT para volume
                case "American GALOON":
                    param2conversion = 3.7854118F;
                    return "14.051: mass (kg)"; // No hay DPT para volume
                case "m3/s":
                    return "14.077: volume flux (m3/s)";
                // 16.666666 * 10^-3 is about 1/60, taking per-minute to per-second.
                case "m3/min":
                    param1conversion = -3;
                    param2conversion = 16.666666F;
                    return "14.077: volume flux (m3/s)";
                case "m3/h":
                    return "13.002: flow rate (m3/h)";
                case "ml/h":
                    param1conversion = -3;
                    return "9.025: volumne flow (l/h)";
                case "l/h":
                    return "9.025: volumne flow (l/h)";
                // 0.2271247 * 10^3 = 227.1247 litres per hour is one US gallon per minute
                // (3.7854118 * 60).
                case "American GALOON/min":
                    param1conversion = 3;
                    param2conversion = 0.2271247F;
                    return "9.025: volumne flow (l/h)";
                case "American GALOON/h":
                    param2conversion = 3.7854118F;
                    return "9.025: volumne flow (l/h)";
                // Joules per hour become watts through 0.277778 * 10^-3, about 1/3600.
                case "J/h":
                    param1conversion = -3;
                    param2conversion = 0.277778F;
                    return "14.056: power (W)";
                // The kJ/h, MJ/h and GJ/h cases use only multipliers (0.277778, 277.778, 277778)
                // that grow by 1000 per prefix step, with no exponent.
                case "kJ/h":
                    param2conversion = 0.277778F;
                    return "14.056: power (W)";
                case "MJ/h":
                    param2conversion = 277.778F;
                    return "14.056: power (W)";
                case "GJ/h":
                    param2conversion = 277778.0F;
                    return "14.056: power (W)";
                default:
                    return "9.x: (2-byte, Float Value)";
            }
        }

        /// <summary>
        /// Changes every filter (isFilter true) or operation (false) reference to conversion
        /// oldIndex into newIndex across the objects. Objects whose ConfigID is already in
        /// changedObjects are skipped, and every object changed here is added to it.
        /// </summary>
        internal static void UpdateConversionIdxObjects(int oldIndex, int newIndex, List<KnxComObject> tempKNXObjects, List<int> changedObjects, bool isFilter)
        {
            for (int i = 0; i < tempKNXObjects.Count; i++)
            {
                // The skip means an object is retargeted at most once across a series of calls
                // that share changedObjects. When indexes 1 and 2 are swapped in two calls, an
                // object moved from 1 to 2 is not moved back to 1.
                if (!changedObjects.Contains(tempKNXObjects[i].ConfigID))
                {
                    if (isFilter)
                    {
                        for (int k = 0; k < tempKNXObjects[i].FilterIDs.Count; k++)
                        {
                            if (tempKNXObjects[i].FilterIDs[k].ConversionIndex == oldIndex)
                            {
                                // The entry is copied, changed and stored back into the list,
                                // which keeps the change even if ConversionId is a value type.
                                ConversionId newValue = tempKNXObjects[i].FilterIDs[k];
                                newValue.ConversionIndex = (short)newIndex;
                                tempKNXObjects[i].FilterIDs[k] = newValue;

                                // The ConfigID is added for each matching entry, so an object with
                                // several matches appears more than once; the skip test is made
                                // once per object, before its entries are scanned.
                                changedObjects.Add(tempKNXObjects[i].ConfigID);
                            }
                        }
                    }
                    else
                    {
                        for (int k = 0; k < tempKNXObjects[i].OperationIDs.Count; k++)
                        {
                            if (tempKNXObjects[i].OperationIDs[k].ConversionIndex == oldIndex)
                            {
                                ConversionId newValue = tempKNXObjects[i].OperationIDs[k];
                                newValue.ConversionIndex = (short)newIndex;
                                tempKNXObjects[i].OperationIDs[k] = newValue;
                                changedObjects.Add(tempKNXObjects[i].ConfigID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Derives a default KNX flag from a BACnet object type. U and W are set for output and
        /// value types, T and R for input and value types, and Ri is always false. Flag names are
        /// matched case-sensitively; unknown names give false.
        /// </summary>
        internal static bool GetFlagFromBACnetClient(string flag, BacnetType typeIndex)
        {
            switch(flag)
            {
                case "U":
                    if(JalvirixBACnet.TypeIsOutput(typeIndex) || JalvirixBACnet.TypeIsValue(typeIndex))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "T":
                    if (JalvirixBACnet.TypeIsInput(typeIndex) || JalvirixBACnet.TypeIsValue(typeIndex))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "Ri":
                    return false;
                case "W":
                    if (JalvirixBACnet.TypeIsOutput(typeIndex) || JalvirixBACnet.TypeIsValue(typeIndex))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "R":
                    if (JalvirixBACnet.TypeIsInput(typeIndex) || JalvirixBACnet.TypeIsValue(typeIndex))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                default: return false;
            }
        }

        /// <summary>
        /// Chooses a default datapoint by BACnet type: analog types get 9.x, binary types 1.x, and
        /// loop, multistate and accumulator types 5.x. Any other type falls back to 1.x.
        /// </summary>
        internal static string GetDPTStringFromBACType(BacnetType typeIndex)
        {
            string value;
            switch(typeIndex)
            {
                case BacnetType.AI:
                    value = "9.x: (2-byte, Float Value)";
                    break;
                case BacnetType.AO:
                    value = "9.x: (2-byte, Float Value)";
                    break;
                case BacnetType.AV:
                    value = "9.x: (2-byte, Float Value)";
                    break;
                case BacnetType.BI:
                    value = "1.x: (1-bit)";
                    break;
                case BacnetType.BO:
                    value = "1.x: (1-bit)";
                    break;
                case BacnetType.BV:
                    value = "1.x: (1-bit)";
                    break;
                case BacnetType.LOOP:
                    value = "5.x: (8-bit, Unsigned Value)";
                    break;
                case BacnetType.MI:
                    value = "5.x: (8-bit, Unsigned Value)";
                    break;
                case BacnetType.MO:
                    value = "5.x: (8-bit, Unsigned Value)";
                    break;
                case BacnetType.MV:
                    value = "5.x: (8-bit, Unsigned Value)";
                    break;
                case BacnetType.ACCUM:
                    value = "5.x: (8-bit, Unsigned Value)";
                    break;
                default:
                    value = "1.x: (1-bit)";
                    break;
            }
            return value + ":" + GetDPTDescriptionFromValueString(value);
        }

        /// <summary>
        /// Derives a read/write mode from the flags: W with R or T gives READWRITE, R or T alone
        /// gives READ, and W alone gives WRITE. No flags at all also gives READWRITE.
        /// </summary>
        internal static V4ReadWriteMode GetV4ReadWriteMode(bool R, bool W, bool T, bool U)
        {
            if( W && (R || T))
            {
                return V4ReadWriteMode.READWRITE;
            }
            if(R || T)
            {
                return V4ReadWriteMode.READ;
            }
            if(W )
            {
                return V4ReadWriteMode.WRITE;
            }
            return V4ReadWriteMode.READWRITE;
        }

        /// <summary>
        /// Proposes the next group address as one above the highest sending address in the list. A
        /// null or empty list gives 1, and every object must have a non-null SendingGA.
        /// </summary>
        public static UInt16 GetNextGA(List<KnxComObject> _knxObjects)
        {
            UInt16 maxGA = 0;
            if (_knxObjects == null)
            {
                return (UInt16)(maxGA + 1);
            }
            else
            {
                foreach(KnxComObject o in _knxObjects)
                {
                    if(o.SendingGA.Address >= maxGA)
                    {
                        maxGA = o.SendingGA.Address;
                    }
                }
                // The cast wraps on overflow: a highest address of 65535 gives (UInt16)65536 = 0.
                return (UInt16)(maxGA + 1);
            }
        }

        /// <summary>
        /// Picks a BACnet type for datapoint text: text starting with "1" gives BV, and any other
        /// text or null gives AV.
        /// </summary>
        public static BacnetType GetBACTypeFromKNXEIS(string dpt)
        {
            if (dpt == null)
            {
                return BacnetType.AV;
            }
            else
            {

                if (dpt.ToString().StartsWith("1"))
                {
                    return BacnetType.BV;
                }
                else
                {
                    return BacnetType.AV;
                }
            }
        }

        /// <summary>
        /// Validates a comma-separated group address list like ValidKNXAddresses, except that null
        /// is invalid here and "0" on its own counts as valid.
        /// </summary>
        public static bool CheckKNXAddresses(string value)
        {
            if(value == null)
            {
                return false;
            }

            if(value == "" || value == "0")
            {
                return true;
            }

            foreach(string v in value.Split(','))
            {
                UInt16 b = 0;
                if(!ConvertStringToKNXAddress(v, out b))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
