namespace QuameTix
{
    /// <summary>
    /// Action written to the log by SessionLog.WriteAction (by name). getBlockTitle tests Fail,
    /// UnhandledFail and Warning with HasFlag, so these three take values whose bits no other member
    /// holds: with 0 to 10 in this order each matches only itself.
    /// </summary>
    public enum ActionKinds
    {
        Undefined = 0,
        Open = 1,
        Close = 2,
        Send = 3,
        Receive = 4,
        Received = 5,
        Export = 6,
        Update = 7,
        Warning = 8,
        Fail = 9,
        UnhandledFail = 10
    }
}
