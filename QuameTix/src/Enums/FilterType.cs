/*
 * Three filter kinds valued 0 to 2 in order; COMPARISON is the default.
 */
namespace QuameTix.Enums
{
    public enum FilterType
    {
        COMPARISON,
        NO_LIMIT,
        LIMIT
    }
}
