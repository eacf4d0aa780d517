/*
 * Four read types valued 0 to 3 in order; POLLING is the default.
 */
namespace QuameTix.Protocols.BAC
{
    public enum BacDeviceReadType
    {
        POLLING,
        COV,
        CONV_UNCONF,
        POLL_MULTIPLE
    }
}
