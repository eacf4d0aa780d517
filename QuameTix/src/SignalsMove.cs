namespace QuameTix
{
    /// <summary>
    /// Direction in which selected signal rows are moved.
    /// </summary>
    public enum SignalsMove
    {
        MOVE_UP,
        MOVE_DOWN
    }
}
