/*
 * Two blocks of four: each AIRLOUVER member equals its VANEPOS counterpart plus 4, e.g.
 * VANEPOS_STOP 1 and AIRLOUVER_STOP 5.
 */
namespace QuameTix.Protocols.KNX
{
    public enum KnxVanePositionTextMode
    {
        VANEPOS_AUTO = 0,
        VANEPOS_STOP = 1,
        VANEPOS_AUTOSWING = 2,
        VANEPOS_STOPSWING = 3,

        AIRLOUVER_AUTO = 4,
        AIRLOUVER_STOP = 5,
        AIRLOUVER_AUTOSWING = 6,
        AIRLOUVER_STOPSWING = 7
    }
}
