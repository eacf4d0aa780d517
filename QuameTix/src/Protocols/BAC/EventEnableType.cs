namespace QuameTix.Protocols.BAC
{
    /// <summary>
    /// Values 0 to 7 act as three bits: 1, 2 and 4; for example OFFNORMAL_FAULT is 3 and ALL is 7.
    /// </summary>
    public enum EventEnableType
    {
        NONE = 0x00,
        OFFNORMAL = 0x01,
        FAULT = 0x02,
        NORMAL = 0x04,
        OFFNORMAL_FAULT = 0x03,
        OFFNORMAL_NORMAL = 0x05,
        FAULT_NORMAL = 0x06,
        ALL = 0x07,
    }
}
