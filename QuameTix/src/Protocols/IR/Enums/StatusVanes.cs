/*
 * AUTO is 0 and the default; POS1 to POS7 are 1 to 7; SWING is 8.
 */
namespace QuameTix.Protocols.IR.Enums
{
    public enum StatusVanes
    {
        AUTO,
        POS1,
        POS2,
        POS3,
        POS4,
        POS5,
        POS6,
        POS7,
        SWING
    }
}
