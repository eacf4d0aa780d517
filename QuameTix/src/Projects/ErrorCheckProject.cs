namespace QuameTix.Projects
{
    /// <summary>
    /// Part of a project that failed CheckProject.
    /// </summary>
    public enum ErrorCheckProject
    {
        NO_ERROR,
        GENERAL,
        INTERNAL,
        EXTERNAL,
        SIGNAL,
        NO_SIGNALS,
        LICENSE
    }
}
