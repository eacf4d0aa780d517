namespace QuameTix
{
    /// <summary>
    /// Why a communication was closed; None leaves it out of the log line.
    /// </summary>
    public enum CloseCommType
    {
        None,
        Manual,
        Reset,
        Error
    }
}
