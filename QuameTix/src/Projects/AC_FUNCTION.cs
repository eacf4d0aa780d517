namespace QuameTix.Projects
{
    /// <summary>
    /// Function numbers of the HS air conditioner signals the WMP-HS project reads, as its non-RT
    /// sibling passes them to ExternalHs.CreateHIObject.
    /// </summary>
    internal enum AC_FUNCTION
    {
        AC_ON_OFF = 0,
        AC_MODE = 1,
        AC_SETPOINT = 2,
        AC_FAN_SPEED = 3,
        AC_VANE_UD = 4,
        AC_INLET_TEMP = 5,
        AC_OU_COMM_ERROR = 7,
        AC_ERROR_CODE = 10,
        AC_IU_RUN_STATE = 13
    }
}
