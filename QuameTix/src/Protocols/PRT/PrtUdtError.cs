namespace QuameTix.Protocols.PRT
{
    /// <summary>
    /// Generator UDT errors
    /// </summary>
    public enum PrtUdtError
    {
        /// <summary>
        /// NO_ERROR is 3, so a default-initialised result is ERROR_GENERATE_UDT.
        /// </summary>
        ERROR_GENERATE_UDT,
        ERROR_INVALID_FILE,
        ERROR_UNKNOWN,
        NO_ERROR
    }
}
