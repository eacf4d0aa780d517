/*
 * AUTO is 0 and the default; FAN1 to FAN6 are 1 to 6.
 */
namespace QuameTix.Protocols.IR.Enums
{
    public enum StatusFanspeed
    {
        AUTO,
        FAN1,
        FAN2,
        FAN3,
        FAN4,
        FAN5,
        FAN6
    }
}
