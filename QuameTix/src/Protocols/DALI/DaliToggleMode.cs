/*
 * Two toggle modes: ONOFF is 0 and the default, COMMANDS is 1.
 */
namespace QuameTix.Protocols.DALI
{
    public enum DaliToggleMode
    {
        ONOFF,
        COMMANDS
    }
}
