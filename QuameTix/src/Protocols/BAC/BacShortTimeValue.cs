namespace QuameTix.Protocols.BAC
{
    /// <summary>
    /// One 7-byte time value slot as read from the gateway: Type 0 starts a value at the given
    /// time, Type 1 marks where the value before it ends.
    /// </summary>
    public class BacShortTimeValue
    {
        public int Type { get; set; }
        public byte StartHour { get; set; }
        public byte StartMinute { get; set; }
        public float Value { get; set; }
    }
}
