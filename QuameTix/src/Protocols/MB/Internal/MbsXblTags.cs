namespace QuameTix.Protocols.MB.Internal
{
    /// <summary>
    /// Record tag of an internal protocol's block in the binary configuration. The internal blocks
    /// are numbered from 2 in the order of Internal_Protocol (BACnet writes 3, KNX 4).
    /// </summary>
    public enum ProtocolTags
    {
        RECORD_MBS_PARAMS = 2
    }

    /// <summary>
    /// Children of the Modbus slave block, numbered in the order CreateInternalXBLNode writes them.
    /// </summary>
    public enum MbsConfigTags
    {
        MEDIA = 1,
        BYTE_ORDER = 2,
        UPDATE_COV = 3,
        COMM_LAST = 4,
        RTU_CONFIG = 5,
        TCP_CONFIG = 6,
        SIGNALS = 7,
        MBSLAVES = 8
    }

    /// <summary>
    /// Serial line settings of the Modbus slave, in the order they are written.
    /// </summary>
    public enum RtuConfigTags
    {
        BAUDRATE = 1,
        DATABITS = 2,
        PARITY = 3,
        STOPBITS = 4,
        SLAVENO = 5,
        RS232_CONNECTION_TYPE = 6
    }

    /// <summary>
    /// TCP settings of the Modbus slave, in the order they are written.
    /// </summary>
    public enum TcpConfigTags
    {
        PORT = 1,
        KEEP_ALIVE_TOUT = 2
    }

    /// <summary>
    /// PARAM is the tag of the signals array; the others are the item tags MbsObject.GenerateXblItem
    /// writes for every signal: 4 the register address, 5 the read/write code and 7 the index of
    /// the enabled signal.
    /// </summary>
    public enum MbsParamTags
    {
        PARAM = 1,
        REG_ADDRESS = 4,
        KNX_RW = 5,
        KNX_ENABLED = 7
    }

    /// <summary>
    /// Tag of the slaves array inside the MBSLAVES node.
    /// </summary>
    public enum MBSlaveTags
    {
        MBSLAVE = 1
    }

    /// <summary>
    /// Values of Media, the index of the media combo: RTU, TCP, then both.
    /// </summary>
    public enum MbsMedia
    {
        RTU = 0,
        TCP = 1
    }
}
