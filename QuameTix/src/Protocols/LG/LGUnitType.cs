namespace QuameTix.Protocols.LG
{
    /// <summary>
    /// The file is named LGGatewayConfigMode but the type is LGUnitType. Unknown and NONE are
    /// the names some callers read for UNKNOWN.
    /// </summary>
    public enum LGUnitType
    {
        UNKNOWN,
        AC,
        VENT,
        DX,
        AWHP,
        Unknown = UNKNOWN,
        NONE = UNKNOWN
    }
}
