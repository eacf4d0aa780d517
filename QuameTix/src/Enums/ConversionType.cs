/*
 * Six conversion kinds valued 0 to 5 in declaration order; FILTER is the default.
 */
namespace QuameTix.Enums
{
    public enum ConversionType
    {
        FILTER,
        SCALE,
        ARITH,
        LOGICAL,
        LUT_REMAP,
        MAPPING
    }
}
