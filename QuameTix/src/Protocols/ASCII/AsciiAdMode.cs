/*
 * Two modes: ANALOG is 0 and the default, DIGITAL is 1.
 */
namespace QuameTix.Protocols.ASCII
{
    public enum AsciiAdMode
    {
        ANALOG,
        DIGITAL
    }
}
