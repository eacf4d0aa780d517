/*
 * Explicit values 1 to 15 in declaration order; none is 0, so default(V4EisValue), which is 0,
 * matches no member.
 */
namespace QuameTix.Protocols.KNX
{
    public enum V4EisValue
    {
        SWITCH_1BIT = 1,
        DIMMING_4BIT = 2,
        TIME_4BYTE = 3,
        DATE_4BYTE = 4,
        FLOAT_2BYTE = 5,
        SCALING_8BIT = 6,
        DRIVE_1BIT = 7,
        PRIOR_2BIT = 8,
        FLOATIEEE_4BYTE = 9,
        COUNT_2BYTE = 10,
        COUNT_4BYTE = 11,
        ACCESS_4BYTE = 12,
        ASCIICHAR_1BYTE = 13,
        COUNTER_1BYTE = 14,
        STRING_14BYTE = 15
    }
}
