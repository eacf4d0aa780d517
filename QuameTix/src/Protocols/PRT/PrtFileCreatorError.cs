namespace QuameTix.Protocols.PRT
{
    /// <summary>
    /// File creator errors
    /// </summary>
    public enum PrtFileCreatorError
    {
        /// <summary>
        /// OK is last (3), so a default-initialised result is ERROR_INVALIDFILE.
        /// </summary>
        ERROR_INVALIDFILE,
        ERROR_DENY,
        ERROR_UNKNOWN,
        OK
    }
}
