/*
 * Three LED states valued 0 to 2 in order; OFF is the default.
 */
namespace QuameTix.Protocols.IR.Enums
{
    public enum RcfExternalLed
    {
        OFF,
        ON,
        BLINK
    }
}
