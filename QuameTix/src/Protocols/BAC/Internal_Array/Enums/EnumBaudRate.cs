/*
 * AUTO is 0; the six rates follow as 1 to 6 in rising order, e.g. BR_19200 is 2.
 */
namespace QuameTix.Protocols.BAC.Internal_Array.Enums
{
    public enum EnumBaudRate
    {
        AUTO = 0x00,
        BR_9600 = 0x01,
        BR_19200 = 0x02,
        BR_38400 = 0x03,
        BR_57600 = 0x04,
        BR_76800 = 0x05,
        BR_115200 = 0x06,
    }
}
