/*
 * Three modes valued 0 to 2 in order; FIXED is the default.
 */
namespace QuameTix.Protocols.MB
{
    public enum MbsAddressMode
    {
        FIXED,
        CUSTOM,
        V4_COMP
    }
}
