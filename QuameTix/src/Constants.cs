namespace QuameTix
{
    /// <summary>
    /// Named values the event handlers use for argument positions and empty senders.
    /// </summary>
    public static class Constants
    {
        public const int INT_ZERO = 0;
        public const int INT_ONE = 1;
        public const string STRING_EMPTY = "";
    }
}
