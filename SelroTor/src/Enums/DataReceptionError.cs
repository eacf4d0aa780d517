/*
 * Outcome codes for receiving data; here success, NO_ERROR, is the last value, 5, not 0.
 */
namespace SelroTor.Enums
{
    /// <summary>
    /// Error codes associated to the reception of data
    /// </summary>
    public enum DataReceptionError
    {
        NOT_CONNECTED = 0,
        READY_NOT_RECEIVED = 1,
        INVALID_PROJECT = 2,
        INVALID_DATA = 3,
        OK_NOT_RECEIVED = 4,
        NO_ERROR = 5
    }
}
