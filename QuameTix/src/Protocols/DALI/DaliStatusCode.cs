/*
 * Six status codes valued 0 to 5 in order; OK, being 0, is the default.
 */
namespace QuameTix.Protocols.DALI
{
    public enum DaliStatusCode
    {
        OK,
        ALL_FAIL,
        BALLAST_FAIL,
        LAMP_FAIL,
        NOT_AVAILABLE,
        UNKNOWN
    }
}
