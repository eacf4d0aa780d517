/*
 * Two conversions: STANDARD is 0 and the default, FUJITSU is 1.
 */
namespace QuameTix.Protocols.IR.Enums
{
    public enum IrAcConversionF
    {
        STANDARD,
        FUJITSU
    }
}
