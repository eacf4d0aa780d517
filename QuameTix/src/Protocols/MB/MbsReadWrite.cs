/*
 * READ is 0 and the default; TRIGGER 1, READWRITE 2, NOT_DEFINED -1.
 */
namespace QuameTix.Protocols.MB
{
    public enum MbsReadWrite
    {
        READ,
        TRIGGER,
        READWRITE,
        NOT_DEFINED = -1
    }
}
