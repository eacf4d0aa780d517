namespace QuameTix
{
    /// <summary>
    /// Result of command-line XBL generation; Program sets it as the process exit code, so OK must
    /// be 0. The first values follow CmdValidation (NUM_ARGUMENTS 1 ... COMPID_INVALID 4), then the
    /// project load errors in the order XblGenerator checks them.
    /// </summary>
    public enum XblResult
    {
        OK = 0,
        NUM_ARGUMENTS = 1,
        INVALID_ARGUMENTS = 2,
        FILE_NOT_EXISTS = 3,
        COMPID_INVALID = 4,
        PASSWORD = 5,
        INVALID_PROJECT = 6,
        NOT_RELEASED = 7,
        OEM_REJECTED = 8,
        VERSION = 9,
        GENERATION_XBL_FAILED = 10
    }
}
