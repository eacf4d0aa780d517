namespace QuameTix.Protocols.DALI.External
{
    /// <summary>
    /// Tag numbers of the DALI external XBL tree. Tags are unique only among siblings, so the same
    /// number appears at several levels:
    /// Protocol > Ports(0x01) > PortArray(0x01) > port entries ChannelID(0x01) to
    /// TimeBetweenPollCycles(0x0E), in the order CreatePortsNode writes them.
    /// Ecgs(0x03) > EcgArray(0x01) > EcgType or EcgDeviceType(0x01), ShortAddress(0x02),
    /// ExternalIDs(0x03), Conversions(0x04), EcgDimmingCurve(0x05), EcgColourType(0x06).
    /// InputsArray(0x04) > InputArray(0x01) > Config(0x01), BinInputExternalIDs(0x02),
    /// BinInputConversions(0x03).
    /// Instances(0x09) > Instance(0x01) > DALIShortAddr(0x01), InputDeviceType(0x02),
    /// InstanceNumber(0x03), Resolution(0x06), as DaliInstance.ToXBLItemList writes them.
    /// DimmingCurveGroup(0x0C) holds one tag per group from 1 and DimmingCurve after them.
    /// Areas(0x0D) > AreaArray(0x01) > the tags of DaliArea.ToXBLItemList.
    /// </summary>
    public enum IOTags
    {
        Protocol = 0x05,

        Ports = 0x01,
        PortArray = 0x01,

        ChannelID = 0x01,
        InitialUpdate = 0x02,
        Ecgs = 0x03,
        InputsArray = 0x04,
        BusPower = 0x05,
        FailsafeLevel = 0x06,
        FailSignalMode = 0x07,
        TimeInterFrame = 0x08,
        Instances = 0x09,
        EnableInstEvents = 0x0A,
        EnableInstPoll = 0x0B,
        DimmingCurveGroup = 0x0C,
        Areas = 0x0D,
        TimeBetweenPollCycles = 0x0E,

        EcgArray = 0x01,
        EcgType = 0x01,
        EcgDeviceType = 0x01,
        ShortAddress = 0x02,
        ExternalIDs = 0x03,
        Conversions = 0x04,
        EcgDimmingCurve = 0x05,
        EcgColourType = 0x06,

        InputArray = 0x01,
        Config = 0x01,
        BinInputExternalIDs = 0x02,
        BinInputConversions = 0x03,

        Instance = 0x01,
        DALIShortAddr = 0x01,
        InputDeviceType = 0x02,
        InstanceNumber = 0x03,
        Resolution = 0x06,
        /// <summary>
        /// Only enabled instances are written, each with its instance number, so an instance
        /// counts as enabled when its number tag is present.
        /// </summary>
        InstEnabled = InstanceNumber,

        AreaArray = 0x01,

        /// <summary>
        /// Port-wide curve, written after the group curves, which take the tags from 1 on. 0x11
        /// keeps it clear of the tags of the 16 groups.
        /// </summary>
        DimmingCurve = 0x11
    }
}
