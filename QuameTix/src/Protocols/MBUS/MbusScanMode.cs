/*
 * PRIMARY is 1 but SECONDARY is 0, so SECONDARY is the default.
 */
namespace QuameTix.Protocols.MBUS
{
    public enum MbusScanMode
    {
        PRIMARY = 1,
        SECONDARY = 0,
        TEST = 2
    }
}
