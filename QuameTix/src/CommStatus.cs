namespace QuameTix
{
    /// <summary>
    /// State of the connection with a gateway that frmMain arranges its connection controls for.
    /// </summary>
    public enum CommStatus
    {
        NotConnected,
        Waiting,
        Connected
    }
}
