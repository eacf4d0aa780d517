/*
 * Two scales: PERCENTAGE is 0 and the default, ABSOLUTE_VALUE is 1.
 */
namespace QuameTix.Protocols.DALI.Inputs
{
    public enum DaliBmsSignalAbs
    {
        PERCENTAGE,
        ABSOLUTE_VALUE
    }
}
