/*
 * Values match the standard Modbus function codes, e.g. WRITE_MULT_REGS is 0x10, or 16;
 * NO_FUNCTION is -1, outside them.
 */
namespace QuameTix.Protocols.MB
{
    public enum ModbusFunction
    {
        READ_COILS = 0x01,
        READ_DISC_INPUTS = 0x02,
        READ_HOLD_REGS = 0x03,
        READ_INPUT_REGS = 0x04,
        WRITE_SINGLE_COIL = 0x05,
        WRITE_SINGLE_REG = 0x06,
        WRITE_MULT_COILS = 0x0F,
        WRITE_MULT_REGS = 0x10,
        NO_FUNCTION = -1
    }
}
