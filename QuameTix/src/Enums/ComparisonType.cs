/*
 * Six comparison kinds valued 0 to 5 in declaration order; EQUAL is the default.
 */
namespace QuameTix.Enums
{
    public enum ComparisonType
    {
        EQUAL,
        DIFFERENT,
        LESS_THAN,
        GREATER,
        INRANGE,
        OUTRANGE,
    }
}
