namespace QuameTix.Projects
{
    /// <summary>
    /// Tags and lengths of the IBOX LED configuration node: a container (tag 19) with one byte for
    /// the echo LED (tag 1) and one for the RX/TX LEDs (tag 2).
    /// </summary>
    internal enum XBLLedPortProperties
    {
        CONTAINER_ID = 19,
        CONTAINER_TYPE = 0,
        ECHO_ENABLE_NODE = 1,
        ECHO_ENABLE_TYPE = 1,
        RXTX_ENABLE_NODE = 2,
        RXTX_ENABLE_TYPE = 1
    }

    /// <summary>
    /// Byte written for each LED of the IBOX LED configuration node: off, on, showing traffic, or
    /// echoing the other port (255).
    /// </summary>
    internal enum LedPortBehaviour : byte
    {
        STATIC_DISABLE = 0,
        STATIC_ENABLE = 1,
        RXTX_ENABLE = 1,
        ECHO_ENABLE = 255
    }
}
