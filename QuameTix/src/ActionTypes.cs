namespace QuameTix
{
    /// <summary>
    /// Entity an action is about; SessionLog.WriteAction logs it by name.
    /// </summary>
    public enum ActionTypes
    {
        Application,
        Project,
        Template,
        Communication,
        Configuration,
        Firmware,
        Zip
    }
}
