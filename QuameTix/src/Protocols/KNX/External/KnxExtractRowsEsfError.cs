/*
 * Three results: OK is 0 and the default, FILE_NOT_FOUND is 2.
 */
namespace QuameTix.Protocols.KNX.External
{
    public enum KnxExtractRowsEsfError
    {
        OK,
        LINE_FAIL,
        FILE_NOT_FOUND
    }
}
