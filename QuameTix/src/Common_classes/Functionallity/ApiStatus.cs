namespace QuameTix.Common_classes.Functionallity
{
    /// <summary>
    /// Step of GwManager's firmware and image catalogue update, in the order it goes through
    /// them, and the two ways it stops early.
    /// </summary>
    public enum ApiStatus
    {
        NOT_AVAILABLE,
        UPDATING_FW_JSON,
        GETTING_FIRMWARE_INFO,
        DOWNLOADING_FW,
        DOWNLOADING_IMAGES,
        FINISHED,
        NO_INTERNET_CONNECTION,
        BBDD_NOT_CREATED
    }
}
