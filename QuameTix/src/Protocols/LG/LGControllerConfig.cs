namespace QuameTix.Protocols.LG
{
    /// <summary>
    /// NO_UNITS is 0 and is the default. ENCRYPTED is only found in files saved by older
    /// versions; loading turns it into SLAVE.
    /// </summary>
    public enum LGControllerConfig
    {
        NO_UNITS,
        SLAVE,
        ENCRYPTED
    }
}
