/*
 * READ is 0 and the default; WRITE is 1 and READ_WRITE is 2.
 */
namespace QuameTix.Protocols.ASCII
{
    public enum AsciiReadWrite
    {
        READ,
        WRITE,
        READ_WRITE
    }
}
