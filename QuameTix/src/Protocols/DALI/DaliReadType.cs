/*
 * Four read types valued 0 to 3 in order; NONE is the default.
 */
namespace QuameTix.Protocols.DALI
{
    public enum DaliReadType
    {
        NONE, TRIGGER, POLL, TRIGGER_POLL
    }
}
