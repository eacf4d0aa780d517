/*
 * STANDARD is 0 and the default, FUJITSU is 1; INCREMENT is set to 69.
 */
namespace QuameTix.Protocols.IR.Enums.Uuid
{
    public enum UuidTemperatureEnum
    {
        CONVERSION_TYPE_STANDARD,
        CONVERSION_TYPE_FUJITSU,
        CONVERSION_TYPE_INCREMENT = 69
    }
}
