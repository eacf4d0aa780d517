/*
 * Three import modes valued 0 to 2 in order; REPLACE is the default.
 */
namespace QuameTix.Protocols.BAC.External
{
    public enum BacnetDiscoverImportMode
    {
        REPLACE,
        ADD,
        ASSIGN
    }
}
