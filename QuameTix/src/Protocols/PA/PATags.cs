namespace QuameTix.Protocols.PA
{
    /// <summary>
    /// Top-level tag of the external node in the binary configuration of the PA gateway.
    /// </summary>
    public enum ApplicationDataTags
    {
        EXTERNAL_CONFIG = 20
    }

    /// <summary>
    /// Children of the external node, in the order they are written. idLine tags each entry of
    /// the line array inside Lines.
    /// </summary>
    public enum ExtPATags
    {
        Lines = 1,
        OccCfg = 2,
        TemperatureMode = 3,
        idLine = 1
    }

    /// <summary>
    /// Children of the occupancy node, in the order they are written.
    /// </summary>
    public enum ExtOccCfgTags
    {
        OccCoolSetp = 1,
        OccHeatSetp = 2,
        UnOccCoolSetp = 3,
        UnOccHeatSetp = 4,
        ContCheck = 5,
        StandbyUnoc = 6,
        ForceStartup = 7,
        ExtIDs = 8,
        Conversions = 9
    }

    /// <summary>
    /// Children of one line entry, in the order they are written.
    /// </summary>
    public enum ExtLineTags
    {
        GWAddress = 1,
        OUUnits = 2,
        IUUnits = 3
    }

    /// <summary>
    /// Children of one outdoor unit entry. Tag 4 holds the meter index (see ExternalPA).
    /// </summary>
    public enum ExtLineOUCfgTags
    {
        Address = 1,
        OUExternalIDs = 2,
        OUCfgConversions = 3
    }

    /// <summary>
    /// Tags of the indoor unit list of a line: IUUnitsCfgCol tags each entry of the unit array,
    /// and the external IDs and conversions of a unit follow its ExtIUUnitCfgTags fields.
    /// </summary>
    public enum ExtLineIUCfgTags
    {
        IUUnitsCfgCol = 1,
        UnitExtIDs = 5,
        UnitConversion = 6
    }

    /// <summary>
    /// Fields of one indoor unit entry, in the order they are written.
    /// </summary>
    public enum ExtIUUnitCfgTags
    {
        type = 1,
        outdoor = 2,
        indoor = 3,
        reservedByte = 4
    }
}
