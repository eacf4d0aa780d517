/*
 * Two modes: SINGLE is 0 and the default, MULTIPLE is 1.
 */
namespace QuameTix.Protocols.MB
{
    public enum SlaveAddressMode
    {
        SINGLE,
        MULTIPLE
    }
}
