/*
 * Two name sizes: CHAR_32 is 0 and the default, CHAR_64 is 1.
 */
namespace QuameTix.Protocols.BAC
{
    public enum BacnetNameSizeMode
    {
        CHAR_32,
        CHAR_64
    }
}
