/*
 * Fourteen times valued 0 to 13; the number right after FT is the value, e.g. FT8_16 is 8.
 */
namespace QuameTix.Protocols.DALI
{
    public enum DaliEcgFadeTime
    {
        FT0_0_7,
        FT1_1_4,
        FT2_2,
        FT3_2_8,
        FT4_4,
        FT5_5_7,
        FT6_8,
        FT7_11_3,
        FT8_16,
        FT9_22_6,
        FT10_32,
        FT11_45_3,
        FT12_64,
        FT13_90_5
    }
}
