namespace QuameTix.Enums
{
    /// <summary>
    /// Scope of an HVAC signal: the whole installation, one indoor unit or one outdoor unit.
    /// </summary>
    public enum HvacSignalType
    {
        GLOBAL,
        IU,
        OU
    }
}
