/*
 * Two media types: MSTP is 0 and the default, IP is 1.
 */
namespace QuameTix.Protocols.BAC
{
    public enum MediaType
    {
        MSTP,
        IP
    }
}
