namespace QuameTix
{
    /// <summary>
    /// Access mode of the tool; IDLE is the normal mode.
    /// </summary>
    public enum AppMode
    {
        IDLE,
        SUPPORT,
        ADMIN
    }
}
