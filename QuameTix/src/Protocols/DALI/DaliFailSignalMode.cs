/*
 * Explicit values: COMM_BALLAST is 0 and the default, COMM is 1.
 */
namespace QuameTix.Protocols.DALI
{
    public enum DaliFailSignalMode {
        COMM_BALLAST = 0,
        COMM = 1
    }
}
