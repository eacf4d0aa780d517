/*
 * Four direction kinds valued 0 to 3 in order; INT_TO_EXT is the default.
 */
namespace QuameTix.Enums
{
    public enum DirectionType
    {
        INT_TO_EXT,
        EXT_TO_INT,
        BIDIRECTIONAL,
        BIDIRECTIONAL_INV
    }
}
