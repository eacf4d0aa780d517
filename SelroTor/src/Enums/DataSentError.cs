/*
 * Outcome codes for sending data; success, NO_ERROR, is the last value, 4, so 0 does not mean
 * success.
 */
namespace SelroTor.Enums
{
    /// <summary>
    /// Error codes associated to the sending of data
    /// </summary>
    public enum DataSentError
    {
        NOT_CONNECTED = 0,
        READY_NOT_RECEIVED = 1,
        ERROR_TRANSFER = 2,
        OK_NOT_RECEIVED = 3,
        NO_ERROR = 4
    }
}
