namespace QuameTix
{
    /// <summary>
    /// Read/write direction of a signal as seen by the conversions, whatever its protocol.
    /// </summary>
    public enum ConvReadWrite
    {
        READ,
        WRITE,
        READWRITE
    }
}
