/*
 * Enums for selecting KNX datapoint types and for the text modes of vanes and air louvers.
 */
using QuameTix.Protocols.KNX.External;

namespace QuameTix.Protocols.KNX
{
    public enum DPTSpecificSelection {
        COMMON,
        INCLUDE_23_10_11_232
    };

    /// <summary>
    /// Values 0 to 3 are vane modes and 4 to 7 are louver modes, and each louver mode is its
    /// matching vane mode plus 4.
    /// </summary>
    public enum KNXVanePositionTextMode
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
