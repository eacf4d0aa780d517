namespace QuameTix.Protocols.LG
{
    /// <summary>
    /// The file is named LGGatewayConfigMode but the type is LGUnitType.
    /// </summary>
    public enum LGUnitType
    {
        UNKNOWN,
        AC,
        VENT,
        DX,
        AWHP
    }
}
