/*
 * Models one row of the CSNet signal table: which unit or outdoor unit a signal belongs to, which
 * signal it is, and how its value is converted. An object is built from a saved XML element or
 * from a grid row, shown in a grid through GenerateRow, and translated into a Modbus object by
 * GetEquivalentMbmObject. The translation takes the register address, the read and write
 * functions, the data format and the bit position from SignalIndex, IsStatus, UnitID and Ouid
 * only. A -1 marks anything that has no mapping. The caller supplies csnetIndex to the address
 * calculation, and each csnetIndex value selects its own block of 32 registers.
 */
namespace QuameTix.Protocols.HS {
    using QuameTix.Protocols.MB;
    using QuameTix.Protocols.SM;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Class created to fulfill the "CSNet Table" or equivalent in the protocol
    /// </summary>
    public class HsObject {
        /// <summary>
        /// Underlaying Unit ID
        /// </summary>
        public int UnitID {
            // -1 means the signal belongs to no unit. Any other value indexes the units list given
            // to GenerateRow and must be in range for it.
            get; set;
        }

        /// <summary>
        /// Outdoor unit.
        /// </summary>
        public int Ouid {
            // -1 means there is no outdoor override. When set, it replaces the unit's OutdoorUnit
            // in GenerateRow, and when UnitID is -1 it selects the outdoor-only address table.
            get; set;
        }

        /// <summary>
        /// External address.
        /// </summary>
        public short ExternalID {
            get; set;
        }

        /// <summary>
        /// Configuration Index. Each row has it"s config ID
        /// </summary>
        public int ConfigID {
            get; set;
        }

        /// <summary>
        /// Indicates whether or not this site uses conversion link tables.
        /// </summary>
        public bool UseLinkTable {
            get; set;
        }

        /// <summary>
        /// List with operation codes.
        /// </summary>
        public List<ConversionId> OperationIDs {
            get; set;
        }

        /// <summary>
        /// List of filter codes.
        /// </summary>
        public List<ConversionId> FilterIDs {
            get; set;
        }

        /// <summary>
        /// Computed ID when the table is generated (as combination of operators). Default is 255
        /// </summary>
        public int ConversionID {
            // The XML constructor sets 255 here. The parameterless and grid-row constructors leave
            // it at 0.
            get; set;
        }

        /// <summary>
        /// If the signal is virtual
        /// </summary>
        public bool IsVirtual {
            get; set;
        }

        /// <summary>
        /// Fixed operation for virtuals
        /// </summary>
        public bool IsFixed {
            get; set;
        }

        /// <summary>
        /// If the signal is readable or not from the Unit.
        /// </summary>
        public bool IsStatus {
            get; set;
        }

        /// <summary>
        /// If the signal corresponds to the Indoor (or to the outdoor).
        /// </summary>
        public bool IsIndoorSignal {
            get; set;
        }

        /// <summary>
        /// Signal index of the Unit it belongs to.
        /// </summary>
        public int SignalIndex {
            get; set;
        }

        /// <summary>
        /// Signal Spec Index
        /// </summary>
        public int SignalSpecIndex {
            get; set;
        }

        /// <summary>
        /// Only the two lists are created. Every int, including UnitID, Ouid and SignalIndex, stays
        /// 0 rather than the -1 used elsewhere for "none".
        /// </summary>
        public HsObject () {
            // Initialization
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();
        }

        /// <summary>
        /// Class constructor for one row of the DataGridView
        /// </summary>
        /// <param name="row">DataGridView style row</param>
        public HsObject (DataGridViewRow row) {
            // Initialization
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();

            // Values
            ConfigID = System.Convert.ToInt32((string)row.Cells[0].Value) - 1;
            UnitID = JalvirixHs.GetIndexFromGroupName((string)row.Cells[1].Value);
            // Columns 2 and 3 are not read here. A "-" in column 4 or 5 means there is no spec or
            // signal index and maps to -1; any other text must parse as an integer.
            if ((string)row.Cells[4].Value == "-") {
                SignalSpecIndex = -1;
            } else {
                SignalSpecIndex = System.Convert.ToInt32((string)row.Cells[4].Value);
            }
            if ((string)row.Cells[5].Value == "-") {
                SignalIndex = -1;
            } else {
                SignalIndex = System.Convert.ToInt32((string)row.Cells[5].Value);
            }
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="baseObject"></param>
        public HsObject (HsObject baseObject) {
            UnitID = baseObject.UnitID;
            Ouid = baseObject.Ouid;
            ExternalID = baseObject.ExternalID;
            ConfigID = baseObject.ConfigID;
            UseLinkTable = baseObject.UseLinkTable;
            // ToList gives the copy its own lists, so adding or removing IDs on one object does
            // not change the other.
            OperationIDs = baseObject.OperationIDs.ToList();
            FilterIDs = baseObject.FilterIDs.ToList();
            ConversionID = baseObject.ConversionID;
            IsVirtual = baseObject.IsVirtual;
            IsFixed = baseObject.IsFixed;
            IsStatus = baseObject.IsStatus;
            IsIndoorSignal = baseObject.IsIndoorSignal;
            SignalIndex = baseObject.SignalIndex;
            SignalSpecIndex = baseObject.SignalSpecIndex;
        }

        /// <summary>
        /// XML constructor. For each object generates the equivalence table.
        /// </summary>
        /// <param name="objectNode"></param>
        public HsObject (XmlNode objectNode) {
            // Config ID
            ConfigID = System.Convert.ToInt16(objectNode.SelectSingleNode("idxConfig").InnerText);
            // External ID
            ExternalID = System.Convert.ToInt16(objectNode.SelectSingleNode("idxExternal").InnerText);
            // Filters
            FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
            // Operations
            OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
            // Every child element except Virtual is required. A missing one makes SelectSingleNode
            // return null, and the InnerText access then throws. ConversionID is not stored in the
            // element and always starts at 255.
            ConversionID = 255;
            // Unit index linked
            UnitID = System.Convert.ToInt16(objectNode.SelectSingleNode("UnitIndex").InnerText);
            // UnitIndex and OUIndex are parsed as 16-bit values. A -1 in either means no unit or
            // no outdoor override, which drives both GenerateRow and the address table choice.
            Ouid = System.Convert.ToInt16(objectNode.SelectSingleNode("OUIndex").InnerText);

            // UseLinkTable and IsIndoorSignal are not read from the element and stay false.
            IsStatus = System.Convert.ToBoolean(objectNode.SelectSingleNode("IsStatus").InnerText);

            // Signal index & Specification index
            SignalIndex = System.Convert.ToInt32(objectNode.SelectSingleNode("SignalIndex").InnerText);
            SignalSpecIndex = System.Convert.ToInt32(objectNode.SelectSingleNode("SignalSpecIndex").InnerText);

            // Virtual signal attributes
            XmlNode virtualNode = objectNode.SelectSingleNode("Virtual");
            // Virtual is optional. When it is present, both its Status and Fixed attributes must
            // exist. When it is absent, the signal is neither virtual nor fixed.
            if (virtualNode != null) {
                IsVirtual = System.Convert.ToBoolean(virtualNode.Attributes["Status"].Value);
                IsFixed = System.Convert.ToBoolean(virtualNode.Attributes["Fixed"].Value);
            } else {
                IsVirtual = false;
                IsFixed = false;
            }
        }

        /// <summary>
        /// Generates a DataGridView row
        /// </summary>
        /// <param name="row"></param>
        /// <param name="unitsList"></param>
        internal void GenerateRow (DataGridViewRow row, List<HsUnit> unitsList, bool isHitachi) {
            // ID (config ID)
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            // The header keeps the zero-based ConfigID, while the visible cell shows it one-based.
            // The grid-row constructor undoes this by subtracting 1 from column 0.
            row.HeaderCell.Value = ConfigID.ToString();
            cell.Value = (ConfigID + 1).ToString();
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = true;

            // Unit name
            cell = new DataGridViewTextBoxCell();
            // Cells are appended in a fixed order: 0 ID, 1 unit name, 2 indoor, 3 outdoor. The
            // grid-row constructor depends on columns 0 and 1 staying in place.
            if (UnitID == -1) {
                cell.Value = "-";
            } else if (!string.IsNullOrEmpty(unitsList[UnitID].Description)) {
                // For example, UnitID 2 with Description "Lobby" shows "Unit 3 - Lobby". The
                // grid-row constructor passes this text to JalvirixHs.GetIndexFromGroupName.
                cell.Value = "Unit " + (UnitID + 1).ToString() + " - " + unitsList[UnitID].Description;
            } else {
                cell.Value = "Unit " + (UnitID + 1).ToString();
            }
            row.Cells.Add(cell);
            cell.ReadOnly = true;

            // Addressing offset (none for Hitachi)
            int offset = 1;
            // Indoor and outdoor numbers are shown one-based unless isHitachi is true, in which
            // case the stored value is shown as is. For example, IndoorUnit 4 shows 5, or 4 when
            // isHitachi is true.
            if(isHitachi) {
                offset = 0;
            }

            // Indoor
            cell = new DataGridViewTextBoxCell();
            if (UnitID == -1 || unitsList[UnitID].IndoorUnit == -1) {
                cell.Value = "-";
            } else {
                cell.Value = (unitsList[UnitID].IndoorUnit + offset).ToString();
            }
            row.Cells.Add(cell);
            cell.ReadOnly = true;

            // Outdoor unit / override
            cell = new DataGridViewTextBoxCell();
            // An Ouid override takes precedence, then the unit's OutdoorUnit. Only when both are
            // missing does the cell show "-".
            if (Ouid != -1) {
                cell.Value = (Ouid + offset).ToString();
            } else if (UnitID != -1) {
                cell.Value = (unitsList[UnitID].OutdoorUnit + offset).ToString();
            } else {
                cell.Value = "-";
            }
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        /// <summary>
        /// Given this HS objects, returns the equivalent conversion translation into MODBUS
        /// </summary>
        /// <returns>The MODBUS protocol object</returns>
        internal MbmObject GetEquivalentMbmObject (int csnetIndex) {

            // Port and DeviceIndex are fixed at 0, and every object is a 16-bit value in
            // high-then-low byte order. Only the address, functions, bit fields and format change
            // with the signal. Address can come back as -1 for signals that have no register in
            // the chosen table.
            return new MbmObject {
                Port = 0,
                DeviceIndex = 0, // None
                ConfigID = ConfigID,
                ExternalID = ExternalID,
                ConversionID = ConversionID,
                Base = ModbusBase.BASE_0,
                Address = GetMbmObjectAddress(csnetIndex),
                NumOfBits = GetMbmObjectNumOfBits(),
                Bit = GetMbmObjectBit(),
                DataLength = 16,
                ReadFunc = GetMbmObjectReadFunc(),
                WriteFunc = GetMbmObjectWriteFunc(),
                Format = GetMbmObjectFormat(),
                ByteOrder = 0, // Always Hi - Lo
                UseLinkTables = UseLinkTable
            };
        }

        /// <summary>
        /// SignalIndex 5 to 9 map to SIGNED_C2, and 14 to 17 map to BITFIELDS whatever IsStatus
        /// holds. Every other index, including -1, is UNSIGNED.
        /// </summary>
        private MbmObjectType GetMbmObjectFormat () {
            switch (SignalIndex) {
                // Signed values
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    return MbmObjectType.SIGNED_C2;

                // Bits for digital
                case 14:
                case 15:
                case 16:
                case 17:
                    return MbmObjectType.BITFIELDS;
            }

            // Rest
            return MbmObjectType.UNSIGNED;
        }

        /// <summary>
        /// Status signals are never written and non-status signals are never read, so this method
        /// and GetMbmObjectReadFunc are mirror images and must change together.
        /// </summary>
        private ModbusFunction GetMbmObjectWriteFunc () {
            if (IsStatus == true) {
                return ModbusFunction.NO_FUNCTION;
            } else {
                return ModbusFunction.WRITE_SINGLE_REG;
            }
        }

        private ModbusFunction GetMbmObjectReadFunc () {
            if (IsStatus == true) {
                return ModbusFunction.READ_HOLD_REGS;
            } else {
                return ModbusFunction.NO_FUNCTION;
            }
        }

        /// <summary>
        /// Only non-status signals 14 to 17 are one bit wide; everything else returns -1.
        /// GetMbmObjectBit must list the same cases so that a width of 1 always comes with a bit
        /// position.
        /// </summary>
        private int GetMbmObjectNumOfBits () {
            if (IsStatus == true) {
                return -1;
            }
            switch (SignalIndex) {
                case 14:
                case 15:
                case 16:
                case 17:
                    return 1;
            }
            return -1;
        }

        /// <summary>
        /// Signals 14 to 17 are bits 0 to 3 of one register, since all four share address 8 in the
        /// write table of GetMbmObjectAddress. Status signals and all other indexes get -1.
        /// </summary>
        private int GetMbmObjectBit() {
            if (IsStatus == true) {
                return -1;
            }             
            switch (SignalIndex) {
                case 14:
                    return 0;
                case 15:
                    return 1;
                case 16:
                    return 2;
                case 17:
                    return 3;
            }
            return -1;
        }

        /// <summary>
        /// Chooses one of three tables. The first applies when neither a unit nor an outdoor unit
        /// is set, the second when only the outdoor override is set, and the third when a unit is
        /// set; the third splits into a status table and a write table. An unmapped SignalIndex
        /// returns -1 at once and skips the block offset.
        /// </summary>
        internal int GetMbmObjectAddress(int csnetIndex) {
            int address;
            if (Ouid == -1 && UnitID == -1) {
                switch (SignalIndex) {
                    case 0: address = 3; break;
                    case 1: address = 4; break;
                    case 2: address = 5; break;
                    case 3: address = 7; break;
                    case 4: address = 6; break;
                    default: return -1;
                }
            } else if (Ouid != -1 && UnitID == -1) {
                if (SignalIndex == 4) {
                    address = 30;
                } else {
                    return -1;
                }
            } else {
                // Reached whenever UnitID is set, whatever Ouid holds.
                if (IsStatus == true) {
                    switch (SignalIndex) {
                        case 0: address = 9; break;
                        case 1: address = 10; break;
                        case 2: address = 12; break;
                        case 3: address = 11; break;
                        case 4: address = 13; break;
                        case 5: address = 31; break;
                        case 6: address = 15; break;
                        case 7: address = 16; break;
                        case 8: address = 17; break;
                        case 9: address = 18; break;
                        case 10: address = 19; break;
                        case 13: address = 0; break;
                        case 19: address = 2; break;
                        case 20: address = 1; break;
                        case 23: address = 20; break;
                        case 24: address = 21; break;
                        case 25: address = 22; break;
                        case 26: address = 25; break;
                        default: return -1;
                    }
                } else {
                    switch (SignalIndex) {
                        case 0: address = 3; break;
                        case 1: address = 4; break;
                        case 2: address = 6; break;
                        case 3: address = 5; break;
                        case 4: address = 7; break;
                        case 14: address = 8; break;
                        case 15: address = 8; break;
                        case 16: address = 8; break;
                        case 17: address = 8; break;
                        default: return -1;
                    }
                }
            }
        //Offset : 20000 + (csnetIndex * 32) + address
        return 20000 + csnetIndex * 32 + address;
        }
    }
}
