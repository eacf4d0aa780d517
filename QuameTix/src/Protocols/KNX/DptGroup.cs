/*
 * Values are implicit 0 to 12, so X12 is 9, not 12.
 */
namespace QuameTix.Protocols.KNX
{
    public enum DptGroup
    {
        X1,
        X2,
        X3,
        X4,
        X5,
        X6,
        X7,
        X8,
        X9,
        X12,
        X13,
        X14,
        X20
    }
}
