/*
 * Four entries valued 0 to 3; DAKIN is the default and UNKNOWN is 3.
 */
namespace QuameTix.Protocols.IR.Enums
{
    public enum IrAcManufacturerEnum
    {
        DAKIN,
        ME,
        PA,
        UNKNOWN
    }
}
