namespace QuameTix.Common_classes.Enums
{
    /// <summary>
    /// Steps of sending a project to a gateway, in the order they happen.
    /// </summary>
    public enum SendStatusEnum
    {
        INIT,
        CHECK_CONN_START,
        CHECK_CONN_END,
        CHECK_PROJECT_START,
        CHECK_PROJECT_END,
        GENERATE_FILE_START,
        GENERATE_FILE_END,
        SENDING_START
    }
}
