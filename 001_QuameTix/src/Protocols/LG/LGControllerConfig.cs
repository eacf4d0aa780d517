namespace QuameTix.Protocols.LG
{
    /// <summary>
    /// NO_UNITS is 0 and is the default.
    /// </summary>
    public enum LGControllerConfig
    {
        NO_UNITS,
        SLAVE
    }
}
