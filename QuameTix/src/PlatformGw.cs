namespace QuameTix
{
    /// <summary>
    /// Gateway platform. The project file stores it as a number ("Platform" attribute, written by
    /// IntesisProject and read back by ProjectParser, which falls back to KTS for an undefined value).
    /// NONE means "take it from the file". KTS_RT is the name ProjectParser.GetProject reads for the
    /// RT platform that the _RT projects write as RT, so it is the same value.
    /// </summary>
    public enum PlatformGw
    {
        NONE = 0,
        KTS = 1,
        RT = 2,
        RT_AIR = 3,
        KTS_RT = RT
    }
}
