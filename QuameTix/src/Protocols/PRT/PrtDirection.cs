namespace QuameTix.Protocols.PRT
{
    /// <summary>
    /// Communication direction
    /// </summary>
    public enum PrtDirection
    {
        /// <summary>
        /// INPUT is implicitly 0 and is the default direction.
        /// </summary>
        INPUT,
        OUTPUT
    }
}
