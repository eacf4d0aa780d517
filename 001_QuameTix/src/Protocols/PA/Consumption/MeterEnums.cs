namespace QuameTix.Protocols.PA.Consumption
{
    /// <summary>
    /// These numbers are stored in the saved XML, so existing values must not change.
    /// </summary>
    public enum MeterByteOrder
    {
        BIG_ENDIAN = 0,
        LITTLE_ENDIAN = 1,
        WORD_INV_BE = 2,
        WORD_INV_LE = 3
    }

    public enum MeterDataLenth
    {
        DATA_16 = 0,
        DATA_32 = 1,
        DATA_64 = 2
    }

    public enum MeterFormat
    {
        UNSIGNED = 0,
        SIGNED_C2 = 1,
        SIGNED_C1 = 2,
        FLOAT = 3
    }

    public enum MeterReadFunction
    {
        READ_HOLDING = 0,
        READ_INPUT = 1
    }

    public enum MeterUnits
    {
        WH = 0,
        KWH = 1
    }
}
