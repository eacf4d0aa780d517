/*
 * AUTO is 0 and the default; AVAILABLE_POSITIONS is 1.
 */
namespace QuameTix.Protocols.IR.Enums
{
    public enum IrAcFanSpeeds
    {
        AUTO,
        AVAILABLE_POSITIONS
    }
}
