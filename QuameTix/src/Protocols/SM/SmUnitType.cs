namespace QuameTix.Protocols.SM
{
    /// <summary>
    /// Unit Types
    /// </summary>
    public enum SmUnitType
    {
        /// <summary>
        /// Invalid
        /// </summary>
        NOT_DEF,
        /// <summary>
        /// Indoor Unit
        /// </summary>
        IU,
        /// <summary>
        /// Values follow declaration order from NOT_DEF = 0: IU is 1, HE is 2, HT is 3, and OU ends
        /// at 9. Inserting a member renumbers everything after it.
        /// </summary>
        HE,
        HT,
        /// <summary>
        /// Air Handling Unit
        /// </summary>
        AHU,
        /// <summary>
        /// Energy Recovery Ventilation Unit
        /// </summary>
        ERV,
        /// <summary>
        /// Energy Recovery Ventilation Unit PLUS
        /// </summary>
        ERV_PLUS,
        /// <summary>
        /// By position, EHS is 7.
        /// </summary>
        EHS,
        /// <summary>
        /// Chiller
        /// </summary>
        CHILLER,
        /// <summary>
        /// Outdoor Unit
        /// </summary>
        OU
    }
}
