namespace QuameTix.Protocols.BAC
{
    /// <summary>
    /// Value type of a schedule, in the order of the schedule type drop-down: analog values are
    /// written as REAL, binary and multistate values as integers.
    /// </summary>
    public enum DataType
    {
        REAL = 0,
        BINARY = 1,
        MULTISTATE = 2
    }
}
