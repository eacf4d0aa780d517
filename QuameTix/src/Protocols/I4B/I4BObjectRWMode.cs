namespace QuameTix.Protocols.I4B
{
    /// <summary>
    /// NOT_DEFINED is 3, not 0, so an unset field reads as READ. STATUS and the two CONTROL
    /// kinds come after it so the stored values of the first four stay as they were.
    /// </summary>
    public enum I4BObjectRWMode
    {
        READ,
        WRITE,
        READWRITE,
        NOT_DEFINED,
        STATUS,
        CONTROL_3WIRE,
        CONTROL_2WIRE
    }
}
