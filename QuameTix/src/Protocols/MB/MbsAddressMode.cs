namespace QuameTix.Protocols.MB
{
    /// <summary>
    /// The file is named ModbusAddressMode but the type is MbsAddressMode.
    /// </summary>
    public enum MbsAddressMode
    {
        FIXED,
        CUSTOM,
        V4_COMP
    }
}
