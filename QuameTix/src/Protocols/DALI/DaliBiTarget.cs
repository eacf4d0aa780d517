/*
 * Three targets valued 0 to 2 in order; BDCAST is the default.
 */
namespace QuameTix.Protocols.DALI
{
    public enum DaliBiTarget
    {
        BDCAST,
        GROUP,
        ECG
    }
}
