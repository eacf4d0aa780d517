/*
 * Explicit values 0 to 6 in declaration order; ANY_CHANGE, being 0, is the default.
 */
namespace QuameTix.Protocols.I4B.Widget
{
    public enum I4BWidgetTriggerMode
    {
        ANY_CHANGE = 0,
        PRODUCER_CHANGE = 1,
        TRG_VALUE = 2,
        TRG_TIME = 3,
        TRG_VALUE_TIME = 4,
        TRG_DOMAIN = 5,
        TRG_TIME_VALID = 6
    }
}
