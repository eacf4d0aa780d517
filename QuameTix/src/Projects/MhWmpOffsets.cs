namespace QuameTix.Projects
{
    /// <summary>
    /// Signal specification indexes of an MH indoor unit in the WMP-MH project (its SIG_WMP_MH_IU_
    /// constants), as the external MH objects carry them.
    /// </summary>
    internal enum IU_OFFSET
    {
        ON_OFF = 0,
        MODE = 1,
        FAN = 2,
        VANE = 3,
        SETPOINT_TEMP = 4,
        ROOM_TEMP = 5,
        ERROR = 6,
        IU_ERROR = 7
    }

    /// <summary>
    /// Signal specification index of an MH outdoor unit in the WMP-MH project
    /// (SIG_WMP_MH_OU_COMM_ERROR).
    /// </summary>
    internal enum OU_OFFSET
    {
        ERROR = 8
    }
}
