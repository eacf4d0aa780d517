namespace QuameTix.Projects
{
    /// <summary>
    /// Parity codes of the extra Modbus slave's serial line, as its Parity property stores them
    /// (8N1, 8O1 and 8E1 presets write 0, 1 and 2).
    /// </summary>
    internal enum ModbusParitySelection
    {
        NONE = 0,
        ODD = 1,
        EVEN = 2
    }
}
