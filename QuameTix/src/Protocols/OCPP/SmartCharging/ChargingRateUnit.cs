namespace QuameTix.Protocols.OCPP.SmartCharging
{
    /// <summary>
    /// Charging rate units
    /// </summary>

    public enum ChargingRateUnit
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no named unit.
        /// </summary>
        WATTS = 1,
        AMPERES = 2
    }
}
