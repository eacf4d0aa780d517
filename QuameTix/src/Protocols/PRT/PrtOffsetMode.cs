namespace QuameTix.Protocols.PRT
{
    /// <summary>
    /// Data offset modes
    /// </summary>
    public enum PrtOffsetMode
    {
        /// <summary>
        /// NOT_ALIGNMENT is 0, so the default means no alignment.
        /// </summary>
        NOT_ALIGNMENT,
        ALIGNMENT_16,
        ALIGNMENT_32
    }
}
