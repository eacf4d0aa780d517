/*
 * Two modes: NEURONID is 0 and the default, SUBNET is 1.
 */
namespace QuameTix.Protocols.LON
{
    public enum LonAddressing
    {
        NEURONID,
        SUBNET
    }
}
