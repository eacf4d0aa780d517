/*
 * Every member has an explicit number and none is 0, so default(BacProperty) matches no name.
 */
namespace QuameTix.Protocols.BAC
{
    public enum BacProperty
    {
        ACIVE_TEXT = 4,
        APP_SOFT_VERSION = 12,
        DESCRIPTION = 28,
        INACTIVE_TEXT = 46,
        OBJECT_NAME = 77,
        PRESENT_VALUE = 85,
        STATE_TEXT = 110,
        UNITS = 117,
        RELINQUISH_DEFAULT = 104
    }
}
