namespace QuameTix.Protocols.I4B
{
    /// <summary>
    /// NOT_DEFINED is 3, not 0, so an unset field reads as READ.
    /// </summary>
    public enum I4BObjectRWMode
    {
        READ,
        WRITE,
        READWRITE,
        NOT_DEFINED
    }
}
