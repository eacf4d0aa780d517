/*
 * Explicit numbers with gaps; UNKNOWN is -1, yet default(BacnetType) is 0, which is AI.
 */
namespace QuameTix.Protocols.BAC
{
    public enum BacnetType
    {
        AI = 0,
        AO = 1,
        AV = 2,
        BI = 3,
        BO = 4,
        BV = 5,
        CAL = 6,
        DEV = 8,
        LOOP = 12,
        MI = 13,
        MO = 14,
        NC = 15,
        SCH = 17,
        MV = 19,
        TL_S = 20,
        ACCUM = 23,
        TL_M = 27,
        UNKNOWN = -1
    }
}
