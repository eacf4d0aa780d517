/*
 * UP_DOWN_VANES is 0 and the default; LEFT_RIGHT_VANES is 1.
 */
namespace QuameTix.Protocols.IR.Enums
{
    public enum IrAcAirflow
    {
        UP_DOWN_VANES,
        LEFT_RIGHT_VANES
    }
}
