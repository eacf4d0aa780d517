/*
 * Two ports: PLINK is 0 and the default, MD is 1.
 */
namespace QuameTix.Protocols.AHU
{
    public enum PAAHUPort
    {
        PLINK,
        MD
    }
}
