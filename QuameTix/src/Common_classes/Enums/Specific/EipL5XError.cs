namespace QuameTix.Common_classes.Enums.Specific
{
    /// <summary>
    /// Result of writing the EtherNet/IP .l5x file.
    /// </summary>
    public enum EipL5XError
    {
        NO_ERROR,
        ERROR_INVALID_FILE,
        ERROR_UNKNOWN
    }
}
