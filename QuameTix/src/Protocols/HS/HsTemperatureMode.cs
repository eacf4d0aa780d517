/*
 * Two scales: CELSIUS is 0 and the default, FAHRENHEIT is 1.
 */
namespace QuameTix.Protocols.HS
{
    public enum HsTemperatureMode
    {
        CELSIUS,
        FAHRENHEIT
    }
}
