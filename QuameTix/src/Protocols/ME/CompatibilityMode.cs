namespace QuameTix.Protocols.ME
{
    /// <summary>
    /// ME communication modes
    /// </summary>
    public enum CompatibilityMode
    {
        /// <summary>
        /// NEW_MODEL is implicitly 0, so it is the default value of an unset field.
        /// </summary>
        NEW_MODEL,
        OLD_MODEL
    }
}
