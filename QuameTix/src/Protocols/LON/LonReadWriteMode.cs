/*
 * Three modes valued 0 to 2 in order; READ is the default.
 */
namespace QuameTix.Protocols.LON
{
    public enum LonReadWriteMode
    {
        READ,
        WRITE,
        READWRITE
    }
}
