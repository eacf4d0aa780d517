/*
 * Holds explicit numeric data type codes in fixed ranges: scalar types 0 to 12, 64-bit integers
 * and float 16 to 18, padding 32 to 48, one-bit types 64 to 71.
 */
namespace QuameTix.Protocols.PRT
{
    /// <summary>
    /// Evvedex data types
    /// </summary>
    public enum AbDataType
    {
        ABP_BOOL = 0,
        ABP_SINT8 = 1,
        ABP_SINT16 = 2,
        ABP_SINT32 = 3,
        ABP_UINT8 = 4,
        ABP_UINT16 = 5,
        ABP_UINT32 = 6,
        ABP_CHAR = 7,
        ABP_ENUM = 8,
        ABP_BITS8 = 9,
        ABP_BITS16 = 10,
        ABP_BITS32 = 11,
        ABP_OCTET = 12,
        /// <summary>
        /// Codes 13 to 15 are left unused.
        /// </summary>
        ABP_SINT64 = 16,
        ABP_UINT64 = 17,
        ABP_FLOAT = 18,
        /// <summary>
        /// PADn is 32 plus n, so PAD16 is 48.
        /// </summary>
        ABP_PAD0 = 32,
        ABP_PAD1 = 33,
        ABP_PAD2 = 34,
        ABP_PAD3 = 35,
        ABP_PAD4 = 36,
        ABP_PAD5 = 37,
        ABP_PAD6 = 38,
        ABP_PAD7 = 39,
        ABP_PAD8 = 40,
        ABP_PAD9 = 41,
        ABP_PAD10 = 42,
        ABP_PAD11 = 43,
        ABP_PAD12 = 44,
        ABP_PAD13 = 45,
        ABP_PAD14 = 46,
        ABP_PAD15 = 47,
        ABP_PAD16 = 48,
        ABP_BOOL1 = 64,
        /// <summary>
        /// BITn is 64 plus n; ToString on 65 may give either BIT1 or BIT.
        /// </summary>
        ABP_BIT1 = 65,
        ABP_BIT2 = 66,
        ABP_BIT3 = 67,
        ABP_BIT4 = 68,
        ABP_BIT5 = 69,
        ABP_BIT6 = 70,
        ABP_BIT7 = 71,
        /// <summary>
        /// The one-bit type of the EtherNet/IP signals, the same code as ABP_BIT1.
        /// </summary>
        ABP_BIT = ABP_BIT1
    }
}
