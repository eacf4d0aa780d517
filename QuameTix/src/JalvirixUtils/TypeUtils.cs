using QuameTix.Protocols.HS;
using QuameTix.Protocols.MH;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace QuameTix.JalvirixUtils
{
    /// <summary>
    /// Useful type operations and checks
    /// </summary>
    public static class TypeUtils
    {
        /// <summary>
        /// Check if string is a valid boolean value or boolean value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="resBool"></param>
        /// <param name="validTypes"></param>
        /// <returns></returns>
        public static bool CheckBoolean(object value, out bool resBool, List<Type> validTypes)
        {
            // Only the first matching entry in validTypes is acted on. A string that fails to
            // parse moves on to the next entry, so a duplicate string entry only repeats the
            // parse. A null value throws on GetType before any type is compared.
            foreach (Type validType in validTypes)
            {
                if (value.GetType() == validType)
                {
                    if (value.GetType() == typeof(string))
                    {
                        if (bool.TryParse((string)value, out resBool))
                        {
                            return true;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (value.GetType() == typeof(bool))
                    {
                        resBool = (bool)value;
                        return true;
                    }
                }
            }
            // The assignment sets resBool to false and also returns false. Any type outside
            // validTypes, or any unparsable string, ends here.
            return resBool = false;
        }

        /// <summary>
        /// Accepts "1" and "0" as well as the forms bool.TryParse takes ("true", "False", with
        /// surrounding spaces). Any other digit, such as "2", fails.
        /// </summary>
        public static bool CheckBoolean(string value, out bool resBool)
        {
            // Maps only exact "1" and "0" to their bool words. " 1" is left for bool.TryParse,
            // which rejects it.
            if (value == "1")
            {
                value = "True";
            }
            else if (value == "0")
            {
                value = "False";
            }

            return bool.TryParse(value, out resBool);
        }

        /// <summary>
        /// Check if a string is larger than a certain number of bytesize
        /// </summary>
        /// <returns>true if the string has only a correct number of bytes</returns>
        public static bool CheckByteLength(string text, int maxLengthText)
        {
            // Counts UTF-8 bytes, not chars. "ñ" is 1 char but 2 bytes, so with a limit of 1 it
            // fails.
            if (Encoding.UTF8.GetBytes(text).Length > maxLengthText)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks if a string is a valid hex representation of a byte array (only has HEX digits and an even number of them)
        /// </summary>
        /// <param name="text"></param>
        /// <returns> true only if string has even number of HEX digits</returns>
        public static bool IsValidHexByteArray(string text)
        {
            // The length check comes before the regex. An empty string has an even length but
            // fails the regex's "+", so it is rejected. "ABC" matches the pattern but fails on odd
            // length.
            if (text.Length % 2 == 0 && Regex.IsMatch(text, @"\A\b[0-9a-fA-F]+\b\Z"))
                return true;

            return false;
        }

        /// <summary>
        /// Check if a string is a valid integer (small, bigger, with minus) or a dash (to support 'suggestions')
        /// </summary>
        /// <returns>false if the string values contains something invalid</returns>
        public static bool CheckIntegerFormat(string value)
        {
            // A lone dash stands for a left-empty or suggested cell and always passes.
            if (value.Equals("-"))
            {
                return true;
            }

            // Only rejects empty text or text holding whitespace. Letters and symbols pass this
            // format check, so a numeric parse still has to follow.
            if (!System.Text.RegularExpressions.Regex.IsMatch(value, @"^\S+$"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check if a string is a valid float or a dash (to support 'suggestions')
        /// </summary>
        /// <returns>false if the string values contains something invalid</returns>
        public static bool CheckFloatFormat(string value)
        {
            if (value.Equals("-"))
            {
                return true;
            }

            // Allows digits, commas and dots only, in any count or order. "1,2.3" passes here. A
            // leading minus is rejected, so negative floats never pass this check.
            return Regex.IsMatch(value, @"^(\d|,|\.)+$");
        }

        /// <summary>
        /// Check a float is within bounds. Check bounds every time if possible
        /// </summary>
        public static bool CheckFloat(string value, out float valueFloat, float minAllowed = 0, float maxAllowed = 65535)
        {
            // float.TryParse uses the current culture, so "1,5" and "1.5" can be read differently
            // on different machines. A failed parse also fails the range check.
            if (!float.TryParse(value, out valueFloat) || valueFloat < minAllowed || valueFloat > maxAllowed)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Check a float is within bounds. Check bounds every time if possible
        /// </summary>
        public static bool CheckFloatAndDash(string value, out float valueFloat, float minAllowed = float.MinValue, float maxAllowed = float.MaxValue)
        {
            // The dash yields 0 with success. Callers must tell the dash from a real 0 by the
            // input text, not by valueFloat.
            if (value.Equals("-"))
            {
                valueFloat = 0;
                return true;
            }

            return TypeUtils.CheckFloat(value, out valueFloat, minAllowed, maxAllowed);
        }

        /// <summary>
        /// Check a value contains a valid integer in the list of valid values
        /// </summary>
        public static bool CheckIntegerInList(string cellValue, List<int> validValues)
        {
            if (cellValue == "-")
            {
                return true;
            }

            int valueInt = 0;

            // Parses across the whole int range, so only membership in validValues limits the
            // value. An empty validValues list always gives false.
            if (TypeUtils.CheckInteger(cellValue, out valueInt, Int32.MinValue, Int32.MaxValue) == false)
            {
                return false;
            }

            return validValues.Exists(delegate (int a) { return a == valueInt; });
        }

        /// <summary>
        /// Converts to Byte the sum of each position multiplied by weight two, iterating from most significant position
        /// </summary>
        /// <param name="bitValuesString">String of bit values (0's and 1's) in 'A + B<<1 + C<<2 + D<<3 ... ' order</param>
        /// <param name="length">Number of bits in the string</param>
        /// <returns>Result in byte type</returns>
        internal static byte ConvertBinaryStringToByte(string[] bitValuesString, int length = 8)
        {
            // The length argument is not passed on or used. The bit count is simply the total
            // length of the joined strings.
            return ConvertBinaryStringToByte(string.Concat(bitValuesString));
        }

        /// <summary>
        /// Converts to Byte the sum of each position multiplied by weight two, iterating from most significant position
        /// </summary>
        /// <param name="bitValuesString">String of bit values (0's and 1's) in 'A + B<<1 + C<<2 + D<<3 ... ' order</param>
        /// <param name="length">Number of bits in the string</param>
        /// <returns>Result in byte type</returns>
        internal static byte ConvertBinaryStringToByte(string bitValuesString, int length = 8)
        {
            try
            {
                // Reverses the chars so the first char is bit 0. For example, "10000000" becomes
                // "00000001", which is 1.
                char[] charArray = bitValuesString.ToCharArray();
                Array.Reverse(charArray);

                // Convert.ToInt32 with base 2 accepts up to 32 digits, and the cast to byte keeps
                // only the low 8 bits. Characters other than 0 and 1 throw, and that is logged as
                // 0.
                return (byte)Convert.ToInt32(new string(charArray), 2);
            }
            catch (Exception error)
            {
                SessionLog.WriteError(error);
                // A 0 result cannot be told apart from a real all-zero input.
                return 0;
            }
        }

        /// <summary>
        /// Check a int is within a range. Check bounds every time if possible, store the integer
        /// </summary>
        public static bool CheckIntegerAndDash(string value, out int valueInt, int minAllowed = 0, int maxAllowed = 65535)
        {
            if (value.Equals("-"))
            {
                // The dash maps to 0 even when 0 lies outside [minAllowed, maxAllowed].
                valueInt = 0;
                return true;
            }

            return TypeUtils.CheckInteger(value, out valueInt, minAllowed, maxAllowed);
        }

        /// <summary>
        /// Check a uint is within a range. Check bounds every time if possible, store the integer
        /// </summary>
        public static bool CheckUIntAndDash(string value, out uint valueUInt, uint minAllowed = 0, uint maxAllowed = 65535)
        {
            if (value.Equals("-"))
            {
                valueUInt = 0;
                return true;
            }

            return TypeUtils.CheckUInt32(value, out valueUInt, minAllowed, maxAllowed);
        }

        /// <summary>
        /// Check a Hex is within a range. Check bounds every time if possible, store the integer
        /// </summary>
        public static bool CheckHexAndDash(string value, out uint valueUInt, uint minAllowed = 0, uint maxAllowed = 65535)
        {
            if (value.Equals("-"))
            {
                valueUInt = 0;
                return true;
            }

            // The parsed value must lie within minAllowed and maxAllowed. Parsing uses the current
            // culture, and a "0x" prefix is rejected by HexNumber.
            return UInt32.TryParse(value, NumberStyles.HexNumber, null, out valueUInt) && valueUInt >= minAllowed && valueUInt <= maxAllowed;
        }

        /// <summary>
        /// Check a integer is within range. Check bounds every time if possible!
        /// </summary>
        public static bool CheckInteger(string value, out int valueInt, int minAllowed = 0, int maxAllowed = 65535)
        {
            // The defaults limit the value to 0..65535. Negative input needs an explicit
            // minAllowed.
            if (!int.TryParse(value, out valueInt) || valueInt < minAllowed || valueInt > maxAllowed)
            {
                return false;
            }

            return true;
        }

        public static bool CheckIntegerRange(int value, int minAllowed, int maxAllowed)
        {
            return (value >= minAllowed && value <= maxAllowed);
        }

        /*****************************UINT, INT HELPERS***********************************/

        /// <summary>
        /// Check an UInt16 value is within the boundaries [0-65535]
        /// </summary>
        public static bool CheckUInt16(string stringValue, out UInt16 val, ulong minLimit = 0, ulong maxLimit = 65535)
        {
            // minLimit is a ulong, so "< 0" is never true. Only a maxLimit above 65535 is rejected
            // here.
            if (minLimit < 0 || maxLimit > 65535)
            {
                val = 0;
                return false;
            }

            if (UInt16.TryParse(stringValue, out val))
            {
                // The bounds are inclusive. Text outside 0..65535 already fails in
                // UInt16.TryParse.
                if (val >= minLimit && val <= maxLimit)
                {
                    return true;
                }
                return false;
            }

            return false;
        }

        /// <summary>
        /// Check an UInt32 value is within the boundaries [0-4294967295]
        /// </summary>
        public static bool CheckUInt32(string stringValue, out UInt32 val, ulong minLimit = 0, ulong maxLimit = 4294967295)
        {
            // Only a maxLimit above the UInt32 range can trip this. The unsigned minLimit can
            // never be below 0.
            if (minLimit < 0 || maxLimit > 4294967295)
            {
                val = 0;
                return false;
            }

            if (UInt32.TryParse(stringValue, out val))
            {
                if (val >= minLimit && val <= maxLimit)
                {
                    return true;
                }
                return false;
            }

            return false;
        }

        public static bool CheckUInt64(string stringValue, out UInt64 val, ulong minLimit = 0, ulong maxLimit = UInt64.MaxValue)
        {
            // Neither condition can hold for ulong arguments, so this branch never runs.
            if (minLimit < 0 || maxLimit > UInt64.MaxValue)
            {
                val = 0;
                return false;
            }

            if (UInt64.TryParse(stringValue, out val))
            {
                if (val >= minLimit && val <= maxLimit)
                {
                    return true;
                }
                return false;
            }

            return false;
        }

        /// <summary>
        /// 281474976710655 is 2^48 - 1, the largest 48-bit unsigned value.
        /// </summary>
        public static bool CheckUInt48(string stringValue, out UInt64 val, ulong userMinLimit = 0, ulong userMaxLimit = 281474976710655)
        {
            ulong min = 0;
            ulong max = 281474976710655;

            // The caller's limits must lie inside the 48-bit range. Parsing and the range test are
            // then done as a 64-bit value.
            if (userMinLimit < min || userMaxLimit > max)
            {
                val = 0;
                return false;
            }

            return CheckUInt64(stringValue, out val, userMinLimit, userMaxLimit);
        }

        /*****************************SIGNED C2 HELPERS***********************************/

        /// <summary>
        /// Check a SignedC2_16 value is within the boundaries [-32768-32767]
        /// </summary>
        public static bool CheckSignedC2_16(string stringValue, out Int16 val, long minLimit = -32768, long maxLimit = 32767)
        {
            // Rejects caller limits outside the Int16 range. Int16.TryParse already rejects text
            // outside it.
            if (minLimit < -32768 || maxLimit > 32767)
            {
                val = 0;
                return false;
            }

            if (Int16.TryParse(stringValue, out val))
            {

                if (val >= minLimit && val <= maxLimit)
                {
                    return true;
                }
                return false;
            }

            return false;
        }

        /// <summary>
        /// Check a SignedC2_32 value is within the boundaries [-2147483648-2147483647]
        /// </summary>
        public static bool CheckSignedC2_32(string stringValue, out Int32 val, long minLimit = -2147483648, long maxLimit = 2147483647)
        {
            if (minLimit < -2147483648 || maxLimit > 2147483647)
            {
                val = 0;
                return false;
            }

            if (Int32.TryParse(stringValue, out val))
            {
                if (val >= minLimit && val <= maxLimit)
                {
                    return true;
                }
                return false;
            }

            return false;
        }

        /// <summary>
        /// Check a SignedC2_64 value is within the boundaries 
        /// </summary>
        public static bool CheckSignedC2_64(string stringValue, out Int64 val, long minLimit = -9223372036854775808, long maxLimit = 9223372036854775807)
        {
            // A long can never be outside Int64 limits, so this guard never fires.
            if (minLimit < Int64.MinValue || maxLimit > Int64.MaxValue)
            {
                val = 0;
                return false;
            }

            if (Int64.TryParse(stringValue, out val))
            {
                if (val >= minLimit && val <= maxLimit)
                {
                    return true;
                }
                return false;
            }

            return false;
        }

        /// <summary>
        /// ±140737488355328 is ±2^47, the two's-complement range of a 48-bit signed value, with a
        /// maximum of 2^47 - 1.
        /// </summary>
        public static bool CheckSignedC2_48(string stringValue, out long val, long userMinLimit = -140737488355328, long userMaxLimit = 140737488355327)
        {
            long min = -140737488355328;
            long max = 140737488355327;

            if (userMinLimit < min || userMaxLimit > max)
            {
                val = 0;
                return false;
            }

            return CheckSignedC2_64(stringValue, out val, userMinLimit, userMaxLimit);
        }

        /*****************************SIGNED C1 HELPERS***********************************/

        /// <summary>
        /// Check a Signed16 value is within the boundaries [-32767-32767]
        /// </summary>
        public static bool CheckSignedC1_16(string stringValue, out Int16 val, long userMinLimit = -32767, long userMaxLimit = 32767)
        {
            // In ones' complement the most negative value is one above two's complement: -32767
            // instead of -32768. The parse is then done as C2 with the narrower limits.
            long min = -32767;
            long max = 32767;

            if (userMinLimit < min || userMaxLimit > max)
            {
                val = 0;
                return false;
            }

            return CheckSignedC2_16(stringValue, out val, userMinLimit, userMaxLimit);
        }

        /// <summary>
        /// Check a SignedC1_32 value is within the boundaries [-2147483647-2147483647]
        /// </summary>
        public static bool CheckSignedC1_32(string stringValue, out Int32 val, long userMinLimit = -2147483647, long userMaxLimit = 2147483647)
        {
            long min = -2147483647;
            long max = 2147483647;

            if (userMinLimit < min || userMaxLimit > max)
            {
                val = 0;
                return false;
            }

            return CheckSignedC2_32(stringValue, out val, userMinLimit, userMaxLimit);
        }

        /// <summary>
        /// Parses the string representation of who decimal versions as an integer and returns a version number XX.XX.XX.XX
        /// </summary>
        /// <param name="input">String which contains an integer</param>
        /// <param name="version">Returned version</param>
        /// <returns></returns>
        internal static bool ConvertNumericStringToVersion(string input, out Version version)
        {
            try
            {
                version = null;
                // Reads the whole number as an Int32, then splits it into 4 bytes, most
                // significant first. For example, 16909060 (0x01020304) becomes 1.2.3.4.
                byte[] bytesVersion = BitConverter.GetBytes(Convert.ToInt32(input));
                string sVersion = null;
                // BitConverter gives little-endian bytes on common hardware. The reverse puts the
                // high byte first so it becomes the major part.
                Array.Reverse(bytesVersion);

                foreach (byte b in bytesVersion)
                    sVersion += b + ".";

                // There are always 4 bytes, so sVersion is never empty here. Non-numeric input
                // throws at Convert.ToInt32 and ends in the catch.
                if (!string.IsNullOrEmpty(sVersion))
                {
                    sVersion = sVersion.Remove(sVersion.Length - 1);
                    version = new Version(sVersion);
                    return true;
                }

                return false;
            }
            catch (Exception error)
            {
                version = null;
                SessionLog.WriteError(error);
                return false;
            }
        }

        /// <summary>
        /// Check a SignedC1_64 value is within the boundaries [long.MinValue + 1 - long.MaxValue]
        /// </summary>
        public static bool CheckSignedC1_64(string stringValue, out Int64 val, long userMinLimit = -9223372036854775807, long userMaxLimit = 9223372036854775807)
        {
            // One above long.MinValue, because ones' complement has no -2^63.
            long min = long.MinValue + 1;
            long max = long.MaxValue;

            if (userMinLimit < min || userMaxLimit > max)
            {
                val = 0;
                return false;
            }

            return CheckSignedC2_64(stringValue, out val, userMinLimit, userMaxLimit);
        }

        /// <summary>
        /// Check a SignedC1_48 value is within the boundaries [-140737488355327,140737488355327]
        /// </summary>
        public static bool CheckSignedC1_48(string stringValue, out Int64 val, long userMinLimit = -140737488355327, long userMaxLimit = 140737488355327)
        {
            long min = -140737488355327;
            long max = 140737488355327;

            if (userMinLimit < min || userMaxLimit > max)
            {
                val = 0;
                return false;
            }

            return CheckSignedC2_64(stringValue, out val, userMinLimit, userMaxLimit);
        }

        /*****************************FLOAT HELPERS***********************************/

        /// <summary>
        /// Check a float16 value is within the boundaries 
        /// </summary>
        public static bool CheckFloat16(string stringValue, out float val, float userMinLimit = -671088.6F, float userMaxLimit = 670670.94F)
        {

            // These bounds are used as the limits of the 16-bit float format. The value is then
            // parsed and checked as a 32-bit float.
            float min = -671088.6F;
            float max = 670670.94F;
            if (userMinLimit < min || userMaxLimit > max)
            {
                val = 0;
                return false;
            }

            return CheckFloat32(stringValue, out val, userMinLimit, userMaxLimit);
        }

        /// <summary>
        /// Check a float32 value is within the boundaries 
        /// </summary>
        public static bool CheckFloat32(string stringValue, out float val, float minLimit = Single.MinValue, float maxLimit = Single.MaxValue)
        {
            if (minLimit < Single.MinValue || maxLimit > Single.MaxValue)
            {
                val = 0;
                return false;
            }

            // Uses the current culture. NaN text parses, but it fails both comparisons and is
            // rejected.
            if (Single.TryParse(stringValue, out val))
            {
                if (val >= minLimit && val <= maxLimit)
                {
                    return true;
                }
                return false;
            }

            return false;
        }

        /// <summary>
        /// Check a float64 value is within the boundaries 
        /// </summary>
        public static bool CheckDouble(string stringValue, out double val, double minLimit = Double.MinValue, double maxLimit = Double.MaxValue)
        {
            if (minLimit < Double.MinValue || maxLimit > Double.MaxValue)
            {
                val = 0;
                return false;
            }

            if (Double.TryParse(stringValue, out val))
            {
                if (val >= minLimit && val <= maxLimit)
                {
                    return true;
                }
                return false;
            }

            return false;
        }

        /*****************************BIT FIELD HELPERS***********************************/

        public static bool CheckBitfield(string value, int lenBits, out uint val)
        {
            val = 0;

            // Zero bits is rejected. A negative lenBits gives a fractional max that casts to 0, so
            // only "0" passes.
            if (lenBits == 0)
            {
                return false;
            }

            // The max is 2^lenBits - 1. For 8 bits that allows 0..255. The max is capped at
            // uint.MaxValue so the cast to uint keeps it.
            double maxValue = Math.Min(Math.Pow(2, lenBits) - 1, uint.MaxValue);

            return CheckUInt32(value, out val, 0, (uint)maxValue);
        }

        /*****************************STRINGs HELPERS***********************************/

        internal static string ConvertStringToHexString(string valueString)
        {
            string chainAux = "";
            byte[] chainBytes = Encoding.UTF8.GetBytes(valueString);
            for (int i = 0; i < chainBytes.Length; i++)
            {
                // "X2" pads with a zero, so every byte gives two digits. For example, 0x0A
                // becomes "0A", and the result can be split back into pairs.
                chainAux += chainBytes[i].ToString("X2");
            }
            return chainAux;
        }

        internal static string ConvertHexStringToString(string hexString)
        {
            // Square brackets around the hex are removed before decoding.
            hexString = hexString.Replace("[", "").Replace("]", "");
            byte[] rawBytes = StringToByteArray(hexString);
            return Encoding.UTF8.GetString(rawBytes);
        }

        /// <summary>
        /// Check a string is valid hexadecimal
        /// </summary>
        public static bool OnlyHexInString(string s, int maxChars = -1)
        {
            if (maxChars != -1 && s.Length > maxChars)
            {
                return false;
            }
            else
            {
                // \b with \A and \Z requires a non-empty run of hex digits only. maxChars of -1
                // means no length limit.
                return Regex.IsMatch(s, @"\A\b[0-9a-fA-F]+\b\Z");
            }
        }

        /// <summary>
        /// Check if a string is only ASCII values (no special chars)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsASCII(string value)
        {
            // Equal counts mean every char encoded to one UTF-8 byte, which is true only for
            // U+0000 to U+007F, so control chars pass. A lone surrogate encodes to 3 bytes and is
            // rejected.
            return Encoding.UTF8.GetByteCount(value) == value.Length;
        }

        /// <summary>
        /// Check an endpoint is valid
        /// </summary>
        public static bool IsValidEndPoint(string endPoint)
        {
            // Splitting on ':' means IPv6 text always fails the count of 2, so only IPv4 "ip:port"
            // is accepted.
            string[] ep = endPoint.Split(':');

            if (ep.Length != 2)
            {
                return false;
            }

            IPAddress ip;
            // IPAddress.TryParse also accepts short forms such as "1" or "1.2", so loose IPv4 text
            // passes.
            if (!System.Net.IPAddress.TryParse(ep[0], out ip))
            {
                return false;
            }

            int port;
            if (!int.TryParse(ep[1], NumberStyles.None, NumberFormatInfo.CurrentInfo, out port) || port > 65535)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the param as defined in each protocol specification
        /// </summary>
        /// <param name="param">Param to be parsed</param>
        /// <returns>Parse param if everything went well or a '?' value in case of failure</returns>
        public static string ParseParameter(string param)
        {
            if (string.IsNullOrEmpty(param))
            {
                SessionLog.WriteWarning("unable to parse param: " + param, ActionTypes.Communication);
                return "?";
            }
            string parsedParam = "";
            if (param.Contains("[") && param.Contains("]") && param.IndexOf("]") > param.IndexOf("["))
            {
                int start = param.IndexOf('[') + 1;
                // end is a length, not an index. It runs from after the first '[' to one char
                // before the string's end, so it assumes ']' is the last char. For "a[xy]" this
                // gives start 2, length 2, "xy".
                int end = (param.Length - start) - 1;
                parsedParam = param.Substring(start, end);
            }
            else
            {
                SessionLog.WriteWarning("unable to parse param: " + param, ActionTypes.Communication);
                return "?";
            }

            // Rejects parsed content holding chars outside printable ASCII (space to '~').
            if (!StringIsASCII(parsedParam))
            {
                SessionLog.WriteWarning("unable to parse param: " + param, ActionTypes.Communication);
                return "?";
            }

            return parsedParam;
        }

        /// <summary>
        /// Retrieves a string if its length is smaller or equal to maxbyteLenght, removing char by char until meet condition
        /// </summary>
        /// <param name="text">Content to be analyzed</param>
        /// <param name="maxByteLenght">Maximum number of valid bytes</param>
        /// <returns></returns>
        public static string GetStringWithTruncate(string text, int maxByteLenght)
        {
            // -1 means no limit. The loop removes one UTF-16 char per pass and re-encodes every
            // time, so a surrogate pair can be split in the middle.
            if (maxByteLenght != -1)
            {
                while (System.Text.Encoding.UTF8.GetBytes(text).Length > maxByteLenght)
                {
                    text = text.Substring(0, text.Length - 1);
                }
            }

            return text;
        }

        public static bool TextBiggerThanMaximum(string text, int maxByteLenght)
        {
            return Encoding.UTF8.GetBytes(text).Length > maxByteLenght;
        }

        /// <summary>
        /// Returns the string truncated to max size
        /// </summary>
        public static string TruncateString(string text, int maxSize = -1)
        {
            if (maxSize == -1)
            {
                return text;
            }

            // Counts chars, not bytes, unlike the byte-length helpers around it.
            if (text.Length > maxSize)
            {
                return text.Substring(0, maxSize);
            }

            return text;
        }

        /// <summary>
        /// Converts a raw string value to a double, with some special values ("inf", '-inf') parsing
        /// </summary>
        public static double ParseDoubleFromValueString(string s)
        {
            if (s == "inf")
            {
                return double.PositiveInfinity;
            }
            else if (s == "-inf")
            {
                return double.NegativeInfinity;
            }
            else
            {
                float aux = -1;
                // A comma is taken as the decimal mark only when no dot is present. "1,234.5" is
                // kept, which then fails the invariant parse.
                if (s.Contains(",") && !s.Contains("."))
                {
                    s = s.Replace(",", ".");
                }
                if (!float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out aux))
                {
                    // A parse failure returns -1, which cannot be told apart from a real input of
                    // -1. The result is parsed as a float and widened to double, so precision is
                    // float-level.
                    aux = -1;
                }
                return aux;
            }
        }

        /// <summary>
        /// Converts a hex string into a list of bytes
        /// </summary>
        public static byte[] StringToByteArray(string hexString)
        {
            try
            {
                // Takes every even index as the start of a byte pair. An odd-length string throws
                // on its last pair, and the catch gives a one-zero-byte array rather than an empty
                // one.
                return Enumerable.Range(0, hexString.Length)
                 .Where(x => x % 2 == 0)
                 .Select(x => Convert.ToByte(hexString.Substring(x, 2), 16))
                 .ToArray();
            }
            catch (Exception aux)
            {
                SessionLog.WriteError(aux);
                return new byte[1];
            }
        }

        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Checks if a string length is equal or bigger than a certain bytesize length
        /// Different string characteristics have associated different byte length
        /// </summary>
        /// <returns>true if string length is within bytesize</returns>
        internal static bool CheckStringLength(string valueString, int maxByteLenght = 255)
        {
            return Encoding.UTF8.GetBytes(valueString).Length <= maxByteLenght;
        }

        /// <summary>
        /// Convert a MAC string to corresponding bytes
        /// </summary>
        public static byte[] MACStringToByteArray(string stringAddress)
        {
            // The "ip:port" form goes first, so a 6-byte result there means 4 IPv4 bytes plus the
            // port, high byte first. Any other text is read as hex, with ':' separators removed.
            if (IsValidEndPoint(stringAddress))
            {
                byte[] retVal = new byte[6];
                string[] parts = stringAddress.Split(':');

                Buffer.BlockCopy(IPAddress.Parse(parts[0]).GetAddressBytes(), 0, retVal, 0, 4);
                // Convert.ToUInt16 throws for a port above 65535. IsValidEndPoint rejects such a
                // port before this point.
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes(Convert.ToUInt16(parts[1]))), 0, retVal, 4, 2);

                return retVal;
            }
            else if (stringAddress.Contains(":"))
            {
                stringAddress = stringAddress.Replace(":", "");
            }

            try
            {

                // Parse errors are ignored, and the result is an empty array. This is unlike
                // StringToByteArray, which returns a one-byte array.
                return Enumerable.Range(0, stringAddress.Length)
               .Where(x => x % 2 == 0)
               .Select(x => Convert.ToByte(stringAddress.Substring(x, 2), 16))
               .ToArray();
            }
            catch
            {
            }

            return new byte[0];
        }

        /// <summary>
        /// Check if a password only contains valid and an valid length
        /// </summary>
        public static bool CheckPasswordIntegrity(string pwd)
        {
            // A null pwd is not equal to "" and reaches IsASCII.
            if (pwd == "")
            {
                return false;
            }

            if (!TypeUtils.IsASCII(pwd))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Convert a IP + PORT separated values in string to bytes
        /// </summary>
        public static byte[] IpPortToByteArray(string recipientAddressIP, int recipientAddressPort)
        {
            byte[] retVal = new byte[6];
            IPAddress targetTemp;
            if (!IPAddress.TryParse(recipientAddressIP, out targetTemp))
            {
                targetTemp = IPAddress.None;
            }

            Buffer.BlockCopy(targetTemp.GetAddressBytes(), 0, retVal, 0, 4);
            // Puts the port high byte first after the address. A port outside 0..65535 throws in
            // Convert.ToUInt16.
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes(Convert.ToUInt16(recipientAddressPort))), 0, retVal, 4, 2);

            return retVal;
        }

        public static bool GetBitFromInt(int integer, int bitNumber)
        {
            // For negative input, the base-2 text is the full 32-bit two's-complement form, so bit
            // 31 reads as set. Bits past the highest set bit give false.
            string binString = Convert.ToString(integer, 2);

            char[] charArray = binString.ToCharArray();
            Array.Reverse(charArray);

            string reverse = new string(charArray);

            if (bitNumber > reverse.Length - 1)
            {
                return false;
            }
            else
            {
                return (reverse[bitNumber] == '1');
            }
        }

        public static bool StringIsASCII(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return true;
            }

            bool isAscii = true;

            foreach (char c in s)
            {
                // Printable ASCII only, from space (0x20) to '~' (0x7E). Null or empty text counts
                // as ASCII.
                if (c < ' ' || c > '~')
                {
                    isAscii = false;
                    break;
                }
            }

            return isAscii;
        }

        internal static bool ConvertStringToIPPort(string text, out string ipString, out int port, int defaultPort = 23)
        {
            try
            {
                // With no colon the default port is used, 23 unless given. A bad port throws in
                // Convert.ToInt32 and ends in the catch, while a bad IP only returns false, with
                // port already set.
                if (!text.Contains(":"))
                {
                    ipString = text;
                    port = defaultPort;
                }
                else
                {
                    ipString = text.Split(':')[0];
                    port = Convert.ToInt32(text.Split(':')[1]);
                }

                if (!IPAddress.TryParse(ipString, out IPAddress ipAddress))
                {
                    return false;
                }

                return true;
            }
            catch (Exception aux)
            {
                ipString = "";
                port = defaultPort;
                SessionLog.WriteError(aux);
                return false;
            }
        }

        /// <summary>
        /// defaultPort is not used. The port is always written as given.
        /// </summary>
        internal static string ConvertIPPortToString(string ipAddress, int port, int defaultPort = 23)
        {
            return ipAddress + ":" + port.ToString();
        }

        internal static string ConvertIPPortToString(string ipAddress, string port, int defaultPort = 23)
        {
            return ipAddress + ":" + port;
        }

        internal static int AddStringToListWithIndex(string s, List<string> stringList)
        {
            // Returns the existing index for a duplicate, otherwise appends and returns the new
            // last index, so the list never gets a repeated entry.
            int index = stringList.IndexOf(s);
            if (index == -1)
            {
                stringList.Add(s);
                index = stringList.Count - 1;
            }
            return index;
        }

        public static bool ConvertHexStringToIPPort(string hexString, out string ipString, out ushort port)
        {
            ipString = "-";
            port = 0;

            // Twelve hex digits make 6 bytes: 8 digits for the IPv4 address, then 4 for the port,
            // high byte first.
            if (hexString.Length == 12 && IsValidHexByteArray(hexString))
            {
                ipString = hexString.Substring(0, 8);
                port = Convert.ToUInt16(hexString.Substring(8, 4), 16);
                ipString = ParseHexIPAddress(ipString).ToString();
                return true;
            }
            else
            {
                return false;
            }
        }

        private static IPAddress ParseHexIPAddress(string szIPAddress)
        {
            // The hex text holds the address high byte first. IPAddress(long) expects network
            // order held in memory, so on little-endian machines the bytes are reversed first. For
            // example, "C0A80001" gives 192.168.0.1.
            uint address = uint.Parse(szIPAddress, NumberStyles.AllowHexSpecifier);

            IPAddress ipa = null;
            if (BitConverter.IsLittleEndian)
            {
                ipa = new IPAddress(BitConverter.ToUInt32(BitConverter.GetBytes(address).Reverse().ToArray(), 0));
            }
            else
            {
                ipa = new IPAddress(address);
            }

            return ipa;
        }

        /// <summary>
        /// Swaps in place and returns the same list. Out-of-range indexes throw before anything is
        /// changed.
        /// </summary>
        public static IList<T> SwapListItems<T>(IList<T> list, int indexA, int indexB)
        {
            T tmp = list[indexA];
            list[indexA] = list[indexB];
            list[indexB] = tmp;
            return list;
        }

        /// <summary>
        /// Converts a guid to a byte array suitable for reading on mitsubishi / fujitsu
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        internal static byte[] ConvertGuidToByteArray(Guid guid)
        {
            byte[] guidConvertedBytes = new byte[16];
            byte[] guidBytes = guid.ToByteArray();

            // Guid.ToByteArray stores the first three fields little-endian. Bytes 8 to 15 are
            // already in order, and the swaps below make the first three fields big-endian, giving
            // the byte order of the GUID's text form.
            for (int i = 8; i < 16; i++)
            {
                guidConvertedBytes[i] = guidBytes[i];
            }

            guidConvertedBytes[3] = guidBytes[0];
            guidConvertedBytes[2] = guidBytes[1];
            guidConvertedBytes[1] = guidBytes[2];
            guidConvertedBytes[0] = guidBytes[3];

            guidConvertedBytes[5] = guidBytes[4];
            guidConvertedBytes[4] = guidBytes[5];

            guidConvertedBytes[6] = guidBytes[7];
            guidConvertedBytes[7] = guidBytes[6];

            return guidConvertedBytes;
        }

        internal static string GetTemperatureCodeString(HsTemperatureMode tempMode)
        {
            switch (tempMode)
            {
                case HsTemperatureMode.CELSIUS:
                    return "ºC";

                case HsTemperatureMode.FAHRENHEIT:
                    return "ºF";

                default:
                    // Any other mode gives null, not an empty string, so callers must handle null.
                    return null;
            }
        }

        internal static string GetTemperatureCodeString(JalvirixMH.MHITemperatureMode tempMode)
        {
            switch (tempMode)
            {
                case JalvirixMH.MHITemperatureMode.CELSIUS:
                    return "ºC";

                case JalvirixMH.MHITemperatureMode.FAHRENHEITs:
                    return "ºF";

                default:
                    return null;
            }
        }
    }
}
