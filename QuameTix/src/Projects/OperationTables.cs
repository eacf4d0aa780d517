namespace QuameTix.Projects
{
    /// <summary>
    /// Protocol index of a link table item of the BACnet-Modbus master project: 0 links to the
    /// Modbus master (primary external) objects, 1 to the BACnet side and 2 to the writable
    /// auxiliary (extra Modbus slave) side, as its RT twin writes them.
    /// </summary>
    internal enum OperationTables
    {
        EXTERNAL_PRI = 0,
        INTERNAL = 1,
        EXTERNAL_AUX_WRITABLE = 2
    }
}
