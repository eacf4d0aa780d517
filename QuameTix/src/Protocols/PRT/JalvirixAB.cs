/*
 * Turns AbDataType values into display text and turns some of that text back into values.
 * ConvertDataTypeToString gives a "number: description" label for each listed type, and "-" for
 * anything else. GetIndexFromTypeString reverses only four of those labels: UINT16, FLOAT, BIT1
 * and BOOL. GetBytesLengthStringFromType gives length text for the same four types. The label
 * strings in the first and last switch must stay identical character for character, or the round
 * trip from value to label to value breaks for those four types.
 */
using System;

namespace QuameTix.Protocols.PRT
{
    /// <summary>
    /// PRT-BAC commands list class.
    /// </summary>
    internal static class JalvirixAb
    {
        /// <summary>
        /// Returns the data class description.
        /// </summary>
        /// <param name="dataType">The data type from which to get the description.</param>
        /// <returns></returns>
        internal static string ConvertDataTypeToString(AbDataType dataType)
        {
            // Every label starts with a number and a colon, and that prefix is part of the text
            // that GetIndexFromTypeString matches exactly. Editing any of the four labels it
            // recognizes makes that lookup return null.
            switch (dataType)
            {
                case AbDataType.ABP_BOOL:
                    return "0: Boolean";

                case AbDataType.ABP_SINT8:
                    return "1: Signed 8 bit integer";

                case AbDataType.ABP_SINT16:
                    return "2: Signed 16 bit integer";

                case AbDataType.ABP_SINT32:
                    return "3: Signed 32 bit integer";

                case AbDataType.ABP_UINT8:
                    return "4: Unsigned 8 bit integer";

                case AbDataType.ABP_UINT16:
                    return "5: Unsigned 16 bit integer";

                case AbDataType.ABP_UINT32:
                    return "6: Unsigned 32 bit integer";

                case AbDataType.ABP_CHAR:
                    return "7: Character";

                case AbDataType.ABP_ENUM:
                    return "8: Enumeration";

                case AbDataType.ABP_BITS8:
                    return "9: 8 bit bitfield (ABCC40)";

                case AbDataType.ABP_BITS16:
                    return "10: 16 bit bitfield (ABCC40)";

                case AbDataType.ABP_BITS32:
                    return "11: 32 bit bitfield (ABCC40)";

                case AbDataType.ABP_OCTET:
                    return "12: 8 bit data (ABCC40)";

                case AbDataType.ABP_SINT64:
                    return "16: Signed 64 bit integer";

                case AbDataType.ABP_UINT64:
                    return "17: Unsigned 64 bit integer";

                case AbDataType.ABP_FLOAT:
                    return "18: Floating point/real number";

                // PAD0 through PAD16 share the same description text, so only the number before
                // the colon tells their labels apart.
                case AbDataType.ABP_PAD0:
                    return "32: Padding bitfield (ABCC40)";

                case AbDataType.ABP_PAD1:
                    return "33: Padding bitfield (ABCC40)";

                case AbDataType.ABP_PAD2:
                    return "34: Padding bitfield (ABCC40)";

                case AbDataType.ABP_PAD3:
                    return "35: Padding bitfield (ABCC40)";

                case AbDataType.ABP_PAD4:
                    return "36: Padding bitfield (ABCC40)";

                case AbDataType.ABP_PAD5:
                    return "37: Padding bitfield (ABCC40)";

                case AbDataType.ABP_PAD6:
                    return "38: Padding bitfield (ABCC40)";

                case AbDataType.ABP_PAD7:
                    return "39: Padding bitfield (ABCC40)";

                case AbDataType.ABP_PAD8:
                    return "40: Padding bitfield (ABCC40)";

                case AbDataType.ABP_PAD9:
                    return "41: Padding bitfield (ABCC40)";

                case AbDataType.ABP_PAD10:
                    return "42: Padding bitfield (ABCC40)";

                case AbDataType.ABP_PAD11:
                    return "43: Padding bitfield (ABCC40)";

                case AbDataType.ABP_PAD12:
                    return "44: Padding bitfield (ABCC40)";

                case AbDataType.ABP_PAD13:
                    return "45: Padding bitfield (ABCC40)";

                case AbDataType.ABP_PAD14:
                    return "46: Padding bitfield (ABCC40)";

                case AbDataType.ABP_PAD15:
                    return "47: Padding bitfield (ABCC40)";

                case AbDataType.ABP_PAD16:
                    return "48: Padding bitfield (ABCC40)";

                // BOOL1 and BIT1 share the description "1 bit boolean" and differ only by prefix,
                // 64 versus 65. The reverse lookup knows only the "65:" label, so the BOOL1 label
                // maps back to null.
                case AbDataType.ABP_BOOL1:
                    return "64: 1 bit boolean";

                case AbDataType.ABP_BIT1:
                    return "65: 1 bit boolean";

                case AbDataType.ABP_BIT2:
                    return "66: 2 bit bitfield";

                case AbDataType.ABP_BIT3:
                    return "67: 3 bit bitfield";

                case AbDataType.ABP_BIT4:
                    return "68: 4 bit bitfield";

                case AbDataType.ABP_BIT5:
                    return "69: 5 bit bitfield";

                case AbDataType.ABP_BIT6:
                    return "70: 6 bit bitfield";

                case AbDataType.ABP_BIT7:
                    return "71: 7 bit bitfield";

                // Any value without a case here gets "-". Passing "-" to GetIndexFromTypeString
                // gives null.
                default:
                    return "-";
            }
        }

        /// <summary>
        /// Get length of data to send based on type.
        /// </summary>
        /// <param name="dataType">The data type from the command to send.</param>
        /// <returns>Data length for the AB command.</returns>
        internal static string GetBytesLengthStringFromType(AbDataType dataType)
        {
            // The result is display text, not a number. UINT16 gives "2", FLOAT gives "4" and the
            // two bit types give "1 bit", so callers cannot parse every result as an integer.
            switch (dataType)
            {

                case AbDataType.ABP_UINT16:
                    return "2";
          
                // BIT1 and BOOL both report "1 bit" rather than a byte count, even though the
                // caller's column is labelled in bytes.
                case AbDataType.ABP_BIT1:
                    return "1 bit";

                case AbDataType.ABP_BOOL:
                    return "1 bit";
          
                case AbDataType.ABP_FLOAT:
                    return "4";
          
                // Every other type falls here, for example ABP_SINT32 or ABP_UINT8. These four
                // cases are the only ones with text other than "0".
                default:
                    return "0";
            }
        }

        /// <summary>
        /// The input must equal a full label exactly, including the number prefix and case. For
        /// example, "18: Floating point/real number" gives ABP_FLOAT, but "Floating point/real
        /// number" alone gives null.
        /// </summary>
        internal static AbDataType? GetIndexFromTypeString(string value)
        {
            // A null string matches no case and goes to the default, so null input returns null
            // rather than throwing.
            switch (value)
            {
                case "5: Unsigned 16 bit integer":
                    return AbDataType.ABP_UINT16;
                case "18: Floating point/real number":
                    return AbDataType.ABP_FLOAT;
                case "65: 1 bit boolean":
                    return AbDataType.ABP_BIT1;
                case "0: Boolean":
                    return AbDataType.ABP_BOOL;

                // Any label from the other types, such as "1: Signed 8 bit integer", ends here and
                // returns null.
                default:
                    return null;
            }
        }
    }
}
