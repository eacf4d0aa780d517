namespace QuameTix.Common_classes.Enums.Errors
{
    /// <summary>
    /// Result of checking a firmware file before it is sent.
    /// </summary>
    public enum FwValidationError
    {
        NO_ERROR,
        SIZE_ERROR,
        CRC_ERROR,
        UNKNOWN
    }
}
