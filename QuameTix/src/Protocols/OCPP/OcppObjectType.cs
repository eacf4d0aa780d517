namespace QuameTix.Protocols.OCPP
{
    /// <summary>
    /// OCPP object types
    /// </summary>
    public enum OcppObjectType
    {
        /// <summary>
        /// NUMERIC is implicitly 0 and is the default for an unset value.
        /// </summary>
        NUMERIC,
        STRING
    }
}
