namespace QuameTix.Projects
{
    /// <summary>
    /// FormatExtra of the extra Modbus slave of a BACnet project: FLOAT gives each signal two
    /// registers. BIT_OFFSET is the step from a signal's read item to its write item in the link
    /// table.
    /// </summary>
    internal enum MBS_Format
    {
        FLOAT = 1,
        BIT_OFFSET = 1
    }

    /// <summary>
    /// Mode passed to frmInternalMBS.ApplyExtraOptions when the Modbus slave is the extra protocol
    /// of a BACnet project.
    /// </summary>
    internal enum MBS_Mode
    {
        NORMAL = 1
    }
}
