namespace QuameTix.Protocols.HS
{
    /// <summary>
    /// HLINK is 0 and is the default.
    /// </summary>
    public enum HsConfigMode
    {
        HLINK,
        CSNET
    }
}
