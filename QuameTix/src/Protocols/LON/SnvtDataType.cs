/*
 * Members run 0 to 7; NOT_DEFINED is 10, so 8 and 9 have no name.
 */
namespace QuameTix.Protocols.LON
{
    public enum SnvtDataType
    {
        BIT8_SIG,
        BIT8_UNSIG,
        BIT16_SIG,
        BIT16_UNSIG,
        BIT32_SIG,
        BIT32_UNSIG,
        BIT32_FLOAT,
        BITFIELDS,
        NOT_DEFINED = 10
    }
}
