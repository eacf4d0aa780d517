/*
 * Five modes valued 0 to 4; AUTO is the default and COOL is 4.
 */
namespace QuameTix.Protocols.IR.Enums
{
    public enum StatusMode
    {
        AUTO,
        HEAT,
        DRY,
        FAN,
        COOL
    }
}
