/*
 * Four settings valued 0 to 3 in order; AUTO is the default.
 */
namespace QuameTix.Protocols.IR.Enums
{
    public enum IrAcUDVanes
    {
        AUTO,
        SWING,
        WIDE,
        AVAILABLE_POSITIONS
    }
}
