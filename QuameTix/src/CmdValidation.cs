namespace QuameTix
{
    /// <summary>
    /// Result of CmdUtils.ValidateArguments, in the order it checks; the values match the first
    /// XblResult values.
    /// </summary>
    public enum CmdValidation
    {
        OK = 0,
        NUM_ARGUMENTS = 1,
        INVALID_ARGUMENTS = 2,
        FILE_NOT_EXISTS = 3,
        COMPID_INVALID = 4
    }
}
