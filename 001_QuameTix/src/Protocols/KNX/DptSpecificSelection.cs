namespace QuameTix.Protocols.KNX
{
    /// <summary>
    /// COMMON is 0 and is the default.
    /// </summary>
    public enum DptSpecificSelection
    {
        COMMON,
        INCLUDE_23_10_11_232
    }
}
