/*
 * Outcome codes for a connection attempt; OK is 0 and the rest are failures.
 */
namespace SelroTor.Enums
{
    public enum ConnectionError
    {
        OK = 0,
        NO_RESPONSE = 1,
        UNKNOWN = 2,
        UNAUTOHORIZED = 3
    }
}
