/*
 * Outcome codes for an attempt to enter admin mode, with 0 for success.
 */
namespace SelroTor.Enums
{
    public enum AdminModeResult
    {
        OK = 0,
        NOT_CONNECTED = 1,
        NO_RESPONSE = 2,
        INVALID_PWD = 3
    }
}
