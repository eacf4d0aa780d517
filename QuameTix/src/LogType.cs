namespace QuameTix
{
    /// <summary>
    /// Which diagnostic log file a line goes to.
    /// </summary>
    public enum LogType
    {
        CONSOLE,
        INTERNAL,
        EXTERNAL
    }
}
