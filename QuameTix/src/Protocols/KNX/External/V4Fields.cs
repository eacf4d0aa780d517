namespace QuameTix.Protocols.KNX.External
{
    /// <summary>
    /// Column positions of a legacy (V4) tab-separated signals file whose KNX side is the
    /// external protocol (BACnet or Modbus server inside). The KNX columns come first, in the
    /// same order as in the files read by InternalKnx (EIS, sending, listening, R, W, T, U); the
    /// internal protocol's columns follow from 10 on, and column 13 holds the active flag that
    /// InternalBacNet reads too.
    /// </summary>
    public enum V4Fields
    {
        IdxExternal = 0,
        EnableDisable = 1,
        EIS = 3,
        SendingAddress = 4,
        ListeningAddresses = 5,
        R = 6,
        W = 7,
        T = 8,
        U = 9,
        Conversion = 13
    }

    /// <summary>
    /// Column positions of a legacy (V4) signals file of a KNX-ASCII project: the ASCII columns
    /// (enabled, index, access, mode, spontaneous, description) as InternalAscii reads them,
    /// then the KNX ones in the order InternalKnx reads them, with the active flag at 14.
    /// </summary>
    public enum V4Fields_ASCII
    {
        Enabled = 1,
        EIS = 7,
        SendingAddress = 8,
        ListeningAddresses = 9,
        R = 10,
        W = 11,
        T = 12,
        U = 13,
        Conversion = 14
    }
}
