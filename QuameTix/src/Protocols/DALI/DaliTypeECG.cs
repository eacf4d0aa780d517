/*
 * Eight ECG types valued 0 to 7; FLUORESCENT is the default and UNKNOWN is 4.
 */
namespace QuameTix.Protocols.DALI
{
    public enum DaliTypeEcg
    {
        FLUORESCENT,
        EMERGENCY,
        LED,
        OTHER,
        UNKNOWN,
        COLOUR,
        ENERGY_REPORT,
        DIAGNOSTIC
    }
}
