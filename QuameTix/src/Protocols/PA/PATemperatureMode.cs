namespace QuameTix.Protocols.PA
{
    /// <summary>
    /// PA temperature modes
    /// </summary>
    public enum PATemperatureMode
    {
        /// <summary>
        /// Celsius degrees (C)
        /// </summary>
        CELSIUS,
        /// <summary>
        /// Fahrenheit degrees (F)
        /// </summary>
        FAHRENHEIT
    }
}
