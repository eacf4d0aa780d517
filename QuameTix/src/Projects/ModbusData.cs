namespace QuameTix.Projects
{
    /// <summary>
    /// Data length, in bits, of a Modbus master register as ExternalMbm.CreateMBMObject takes it.
    /// </summary>
    internal enum ModbusData
    {
        WORD = 16
    }

    /// <summary>
    /// Register length, in bits, of a Modbus slave signal as InternalMbs.CreateMBSObject takes it.
    /// </summary>
    internal enum MBregLenBits
    {
        WORD = 16
    }

    /// <summary>
    /// Format code of a new Modbus master register: an unsigned 16-bit holding register (4x), byte
    /// order ABCD, the first format of the list.
    /// </summary>
    internal enum ModbusFormat
    {
        _4X = 0,
        U_INT16_ABCD = 0
    }
}
