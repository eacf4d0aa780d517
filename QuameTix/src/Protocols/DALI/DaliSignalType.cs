/*
 * Seven signal types valued 0 to 6 in order; ECG is the default.
 */
namespace QuameTix.Protocols.DALI
{
    public enum DaliSignalType {
        ECG, GROUP, BDCAST, ERROR, BININPUTS, INSTANCE, AREA
    }
}
