namespace QuameTix
{
    /// <summary>
    /// Internal side of a project. The code keeps it by name only: XBLGenerator prints
    /// ToString() and IntesisProtocols maps the names shown in project files ("BACnet Server" ...)
    /// to members, so the member names are the contract and the values are not stored.
    /// </summary>
    public enum Internal_Protocol
    {
        MBS,
        BACNET,
        KNX,
        KNX_HVAC,
        ASCII,
        BACNETROUTER,
        STCLOUD,
        WMP,
        BAC_ARRAY,
        MBS_ARRAY,
        NOT_DEFINED
    }
}
