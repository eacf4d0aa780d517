/*
 * UNSIGNED is 0 and the default; STRING is 5 and NO_FORMAT is -1.
 */
namespace QuameTix.Protocols.MB
{
    public enum MbmObjectType
    {
        UNSIGNED,
        SIGNED_C2,
        SIGNED_C1,
        FLOAT,
        BITFIELDS,
        STRING,
        NO_FORMAT = -1
    }
}
