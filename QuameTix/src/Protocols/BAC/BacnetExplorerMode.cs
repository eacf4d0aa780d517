/*
 * IP is 0 and the default; MSTP is 1 and UNKNOWN is 2.
 */
namespace QuameTix.Protocols.BAC
{
    public enum BacnetExplorerMode
    {
        IP,
        MSTP,
        UNKNOWN
    }
}
