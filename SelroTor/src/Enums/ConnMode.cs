/*
 * Chooses whether the connection runs over USB or over IP.
 */
namespace SelroTor.Enums
{
    /// <summary>
    /// Connection modes
    /// </summary>
    public enum ConnMode
    {
        USB = 0,
        IP = 1
    }
}
