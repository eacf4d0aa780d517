/*
 * Two bases: BASE_0 is 0 and the default, BASE_1 is 1.
 */
namespace QuameTix.Protocols.MB
{
    public enum ModbusBase
    {
        BASE_0, BASE_1
    }
}
