namespace QuameTix.Protocols.OCPP.SmartCharging
{
    /// <summary>
    /// Charging profile kind
    /// </summary>
    public enum ProfileKind
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no named kind.
        /// </summary>
        ABSOLUTE = 1,
        RECURRING = 2,
        RELATIVE = 3
    }
}
