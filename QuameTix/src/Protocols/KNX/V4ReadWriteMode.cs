namespace QuameTix.Protocols
{
    /// <summary>
    /// Access of a signal read from a legacy (V4) signals file, used to choose the Modbus read
    /// and write functions.
    /// </summary>
    public enum V4ReadWriteMode
    {
        READ,
        WRITE,
        READWRITE
    }
}
