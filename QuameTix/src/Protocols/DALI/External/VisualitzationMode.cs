/*
 * Three modes valued 0 to 2; ECG is the default and BOTH is 2.
 */
namespace QuameTix.Protocols.DALI.External
{
    public enum VisualitzationMode
    {
        ECG,
        INSTANCES,
        BOTH
    }
}
