/*
 * Explicitly int-backed; NONE is 0 and the default, SET is 1 and CANCEL is 2.
 */
namespace QuameTix.Protocols.DALI.External
{
    public enum CheckingDimming : int
    {
        NONE,
        SET,
        CANCEL
    }
}
