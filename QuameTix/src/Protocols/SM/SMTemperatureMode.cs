namespace QuameTix.Protocols.SM
{
    /// <summary>
    /// SM temperature modes
    /// </summary>
    public enum SMTemperatureMode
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
