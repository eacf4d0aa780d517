/*
 * NA is 0, so an unset field reads NA, not DISABLED.
 */
namespace QuameTix.Protocols.SM
{
    public enum SmTempSensor
    {
        NA,
        DISABLED,
        ENABLED
    }
}
