/*
 * Two states: OFF is 0 and the default, ON is 1.
 */
namespace QuameTix.Protocols.IR.Enums
{
    public enum StatusOnOff
    {
        OFF,
        ON
    }
}
