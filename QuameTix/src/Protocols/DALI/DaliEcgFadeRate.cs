/*
 * Fourteen rates valued 0 to 13; the number right after FR is the value, e.g. FR5_44_7 is 5.
 */
namespace QuameTix.Protocols.DALI
{
    public enum DaliEcgFadeRate
    {
        FR0_358,
        FR1_179,
        FR2_127,
        FR3_89_4,
        FR4_63_3,
        FR5_44_7,
        FR6_31_6,
        FR7_22_4,
        FR8_15_8,
        FR9_11_2,
        FR10_7_9,
        FR11_5_6,
        FR12_4,
        FR13_2_8
    }
}
