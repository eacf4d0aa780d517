namespace QuameTix
{
    /// <summary>
    /// Unit of the delay chosen in frmRemindLater; RemindLaterAt counts in it.
    /// </summary>
    public enum RemindLaterFormat
    {
        Minutes,
        Hours,
        Days
    }
}
