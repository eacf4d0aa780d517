/*
 * Five modes valued 0 to 4 in order; COOL is the default.
 */
namespace QuameTix.Protocols.IR.Enums
{
    public enum IrAcMode
    {
        COOL,
        HEAT,
        AUTO,
        DRY,
        FAN
    }
}
