/*
 * Two push kinds: INPUT_VALUE is 0 and the default, EVENT_BITFIELDS is 1.
 */
namespace QuameTix.Protocols.DALI.Inputs
{
    public enum DaliBmsSignalPush
    {
        INPUT_VALUE,
        EVENT_BITFIELDS
    }
}
