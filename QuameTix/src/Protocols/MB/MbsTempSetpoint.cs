/*
 * Two scales: x1 is 0 and the default, x10 is 1.
 */
namespace QuameTix.Protocols.MB
{
    public enum MbsTempSetpoint
    {
        x1, x10
    }
}
