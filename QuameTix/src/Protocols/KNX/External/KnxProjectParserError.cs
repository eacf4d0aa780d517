/*
 * Five results valued 0 to 4 in order; OK, being 0, is the default.
 */
namespace QuameTix.Protocols.KNX.External
{
    public enum KnxProjectParserError
    {
        OK,
        INVALID,
        FILE_NOT_FOUND,
        VERSION,
        UNCOMPRESS_FILE
    }
}
