/*
 * Result codes from opening a COM port, with NO_ERROR as 0.
 */
namespace SelroTor.Enums
{
    /// <summary>
    /// Error codes for COM port
    /// </summary>
    public enum COMPortError
    {
        NO_ERROR = 0,
        USED = 1,
        NOT_EXIST = 2,
        UNKNOWN = 3
    }
}
