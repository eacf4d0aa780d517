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
    /// Level passed to SessionLog.WriteError for a value line that could not be built (0, as the
    /// other project types pass it).
    /// </summary>
    internal enum LogPriority
    {
        Normal = 0
    }

    /// <summary>
    /// Message kinds passed to SessionLog.WriteError.
    /// </summary>
    internal static class LogError
    {
        internal enum MsgType
        {
            CONS_PROTOCOL = 0
        }
    }

    /// <summary>
    /// Operations of the KNX-FJ project (positions 0 to 10 of its operations list, each a look-up
    /// through the remapping of the same number) that its general and outdoor signals name. The
    /// values follow the tables: 1 maps the HVAC modes of DPT 20.105 (0, 1, 3, 9, 14), 7 the five
    /// one-byte modes (0 to 4) - the same two operations the per-unit mode objects take - 2 the
    /// five fan speeds with auto, 4 turns 0/1 into 0/64, and 6 is the second copy of the
    /// capacity-save table whose first copy (5) the outdoor capacity-save control uses; the
    /// outdoor status reads it back inverted.
    /// </summary>
    internal enum ConversionStateID
    {
        State2String = 1,
        StateAutoMHLStore = 2,
        StateOkNok = 4,
        FJError_R = 6,
        State5String = 7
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
