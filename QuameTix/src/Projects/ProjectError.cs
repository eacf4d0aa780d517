namespace QuameTix.Projects
{
    /// <summary>
    /// Result of loading a project file. OK is 0.
    /// </summary>
    public enum ProjectError
    {
        OK,
        INVALID_PROJECT,
        NOT_RELEASE,
        OEM_REJECT,
        VERSION
    }
}
