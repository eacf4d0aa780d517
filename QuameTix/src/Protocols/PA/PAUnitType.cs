namespace QuameTix.Protocols.PA
{
    /// <summary>
    /// PA unit types
    /// </summary>
    public enum PAUnitType
    {
        /// <summary>
        /// NOT_DEF is implicitly 0, so it is the default for an unset type.
        /// </summary>
        NOT_DEF,
        TBD,
        GHP,
        PAC,
        VRF
    }
}
