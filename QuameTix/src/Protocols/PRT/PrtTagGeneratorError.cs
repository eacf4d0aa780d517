namespace QuameTix.Protocols.PRT
{
    /// <summary>
    /// Error generator tag names for ControlLogix
    /// </summary>
    public enum PrtTagGeneratorError
    {
        /// <summary>
        /// NO_ERROR is 3, so a default-initialised result is ERROR_GENERATE_XLS.
        /// </summary>
        ERROR_GENERATE_XLS,
        ERROR_INVALID_FILE,
        ERROR_UNKNOWN,
        NO_ERROR
    }
}
