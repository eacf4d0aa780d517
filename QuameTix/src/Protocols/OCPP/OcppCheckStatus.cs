namespace QuameTix.Protocols.OCPP
{
    /// <summary>
    /// OCPP frame check statuses
    /// </summary>
    public enum OcppCheckStatus
    {
        /// <summary>
        /// SUCCESS is implicitly 0, so a default-initialised status reads as success.
        /// </summary>
        SUCCESS,
        FAIL_ERRORCODE,
        FAIL_UNABLEPARSE
    }
}
