/*
 * Two scales: Cº is 0 and the default, Fº is 1.
 */
namespace QuameTix.Protocols.IR.Enums
{
    public enum IrAcTempScale
    {
        Cº,
        Fº
    }
}
