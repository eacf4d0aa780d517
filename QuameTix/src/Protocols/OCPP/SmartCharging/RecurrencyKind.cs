namespace QuameTix.Protocols.OCPP.SmartCharging
{
    /// <summary>
    /// Profile recurrency
    /// </summary>
    public enum RecurrencyKind
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no named recurrence.
        /// </summary>
        DAILY = 1,
        WEEKLY = 2,
    }
}
