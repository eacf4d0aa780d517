/*
 * Three instance modes valued 0 to 2 in order; FIXED is the default.
 */
namespace QuameTix.Protocols.BAC
{
    public enum BacInstanceMode
    {
        FIXED,
        CUSTOM,
        V4_COMP
    }
}
