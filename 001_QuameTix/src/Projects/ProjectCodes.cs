namespace QuameTix.Projects
{
    /// <summary>
    /// State-text index a BACnet binary object takes when it has no state texts of its own (255),
    /// as InternalBacNet.CreateBacNetObject receives it.
    /// </summary>
    internal static class LUTFormats
    {
        public const int BITMASK = 255;
    }

    /// <summary>
    /// Position of an engineering unit in the BACnet units list (95 is percent), as
    /// InternalBacNet.CreateBacNetObject receives it.
    /// </summary>
    internal enum BacnetEngUnitsPos
    {
        UNITS_PERCENT = 95
    }

    /// <summary>
    /// Line ends a gateway message may carry.
    /// </summary>
    internal static class ProtocolCharacters
    {
        public const string CR = "\r";
        public const string LF = "\n";
    }

    /// <summary>
    /// Level passed to DrabeTix.WriteError for a value line that could not be built (0, as the
    /// other project types pass it).
    /// </summary>
    internal enum LogPriority
    {
        Normal = 0
    }

    /// <summary>
    /// Message kinds passed to DrabeTix.WriteError.
    /// </summary>
    internal static class LogError
    {
        internal enum MsgType
        {
            CONS_PROTOCOL = 0
        }
    }

    /// <summary>
    /// Operations of the KNX-FJ project applied to its general (all units) signals. Operations 0
    /// to 10 of its list belong to the general signals of the same number.
    /// </summary>
    internal enum ConversionStateID
    {
        State2String = 5,
        State5String = 6,
        StateAutoMHLStore = 7,
        StateOkNok = 10
    }

    /// <summary>
    /// Positions of the operations of the WMP-FJ project in its operations list: the sign change,
    /// then one look-up-table operation per remapping.
    /// </summary>
    internal enum MapConversionsOperationsUnits
    {
        OPERATION_UNITARY_MINUS = 0,
        OPERATION_MAP_01 = 1,
        OPERATION_MAP_02 = 2,
        OPERATION_MAP_03 = 3,
        OPERATION_MAP_04 = 4,
        OPERATION_MAP_05 = 5,
        OPERATION_MAP_06 = 6
    }

    /// <summary>
    /// Positions of the remapping tables of the WMP-FJ project in its remappings list.
    /// </summary>
    internal enum MapConversionsRemappingUnits
    {
        REMAP_01 = 0,
        REMAP_02 = 1,
        REMAP_03 = 2,
        REMAP_04 = 3,
        REMAP_05 = 4,
        REMAP_06 = 5
    }

    /// <summary>
    /// PCB id a gateway reports for the board whose BACnet/IP side has no advanced functions (80),
    /// as the BACnet-DALI projects compare it.
    /// </summary>
    internal enum PcbId
    {
        IPHCI = 80
    }

    /// <summary>
    /// How a KNX import replaces the signals of a project, in the order of the import dialog (the
    /// other KNX project types compare 0, 1 and 2).
    /// </summary>
    internal enum ImportMode
    {
        ADD_DISABLE_MODE = 0,
        REMOVE_ALL_MODE = 1,
        REPLACE_BY_ADDRESS_MODE = 2
    }
}
