namespace QuameTix.Common_classes.Models
{
    /// <summary>
    /// Category of a diagnostic line; it sets the frame of a MessageItem and the colour and font of
    /// the line.
    /// </summary>
    public enum MessageCategory
    {
        MSG_DEBUG,
        MSG_INFO,
        MSG_ERROR,
        MSG_RX,
        MSG_TX,
        DIRECTION
    }
}
