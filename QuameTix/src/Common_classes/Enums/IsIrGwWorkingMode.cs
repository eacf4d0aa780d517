namespace QuameTix.Common_classes.Enums
{
    /// <summary>
    /// Protocol the IR gateways of a multi-gateway project work with.
    /// </summary>
    public enum IsIrGwWorkingMode
    {
        MODBUS,
        BACNET
    }
}
