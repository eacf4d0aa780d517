/*
 * Two settings: X1 is 0 and the default, X10 is 1.
 */
namespace QuameTix.Protocols.IR.Enums
{
    public enum IrAcHumitySensor
    {
        X1,
        X10
    }
}
