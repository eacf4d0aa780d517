namespace QuameTix.Enums
{
    /// <summary>
    /// WMP signal numbers of an SM indoor unit, as the WMP-SM project gives them to its internal
    /// objects.
    /// </summary>
    public enum SM_SIGNAL_MODEL_IU
    {
        SM_ONOFF = 0,
        SM_MODE = 1,
        SM_FANSP = 2,
        SM_VANEUD = 3,
        SM_SETPOINT = 5,
        SM_ROOM_TEMP = 6,
        SM_ERRORCODE = 7
    }

    /// <summary>
    /// WMP signal number of an SM outdoor unit (its error code).
    /// </summary>
    public enum SM_SIGNAL_MODEL_OU
    {
        SM_OCODE = 9
    }

    /// <summary>
    /// Conversions of the WMP-SM project that turn the SM operating mode of each unit type into
    /// the WMP mode (operations 2, 3 and 4 of its conversion list).
    /// </summary>
    public enum SIMR_MODE
    {
        WMPIU_MODE = 2,
        WMPHE_MODE = 3,
        WMPEHS_ERV_MODE = 4
    }

    /// <summary>
    /// Conversion of the WMP-SM project that inverts a signal (operation 1 of its list).
    /// </summary>
    public enum SIMR_SIGN
    {
        SIMR_SINV = 1
    }
}
