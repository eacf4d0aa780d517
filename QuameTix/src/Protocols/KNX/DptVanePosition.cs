/*
 * Two options: DPT_SCALING is 0 and the default, DPT_VALUE1 is 1.
 */
namespace QuameTix.Protocols.KNX
{
    public enum DptVanePosition
    {
        DPT_SCALING,
        DPT_VALUE1
    }
}
