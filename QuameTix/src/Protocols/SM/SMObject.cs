/*
 * Holds one row of the SM signal table: the unit or outdoor unit a signal belongs to, its signal
 * and spec indexes, and its conversion lists. Objects are created from a grid row or copied from
 * another object. GenerateRow writes the first four cells back to a grid and takes unit names and
 * indoor and outdoor numbers from the SMUnit list. A -1 marks a missing unit, outdoor unit, spec
 * or signal. Unlike the HS table, the numbers are shown exactly as stored, with no one-based
 * offset.
 */
namespace QuameTix.Protocols.SM {
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    /// <summary>
    /// Signal object generated from the user table.
    /// </summary>
    public class SMObject {

        /// <summary>
        /// Unit Identifier.
        /// </summary>
        public int UnitID {
            // -1 means no unit. Any other value is a position in the SMUnit list given to
            // GenerateRow and must be in range for it.
            get; set;
        }

        /// <summary>
        /// Outdoor unit.
        /// </summary>
        public int OUid {
            // When read from a grid row, this is set only if the row names no unit, so unit rows
            // always carry -1 here.
            get; set;
        }

        /// <summary>
        /// External address.
        /// </summary>
        public int ExternalID {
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
        /// Computed ID when the table is generated (as combination of operators).
        /// </summary>
        public int ConversionID {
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
        /// Copy constructor
        /// </summary>
        /// <param name="baseObject"></param>
        public SMObject (SMObject baseObject) {
            UseLinkTable = baseObject.UseLinkTable;
            UnitID = baseObject.UnitID;
            SignalSpecIndex = baseObject.SignalSpecIndex;
            SignalIndex = baseObject.SignalIndex;
            OUid = baseObject.OUid;
            // ToList gives the copy its own operation and filter lists, so changes on either
            // object stay separate.
            OperationIDs = baseObject.OperationIDs.ToList();
            IsVirtual = baseObject.IsVirtual;
            IsStatus = baseObject.IsStatus;
            IsIndoorSignal = baseObject.IsIndoorSignal;
            IsFixed = baseObject.IsFixed;
            FilterIDs = baseObject.FilterIDs.ToList();
            ExternalID = baseObject.ExternalID;
            ConversionID = baseObject.ConversionID;
            ConfigID = baseObject.ConfigID;
        }

        /// <summary>
        /// Only the lists are created. UnitID, OUid and the signal indexes start at 0 rather than
        /// -1.
        /// </summary>
        public SMObject () {
            FilterIDs = new List<ConversionId>();
            OperationIDs = new List<ConversionId>();
        }

        /// <summary>
        /// Class constructor for one row of the DataGridView
        /// </summary>
        /// <param name="row">DataGridView style row</param>
        public SMObject (DataGridViewRow row) : this() {
            // The constructor chains to the parameterless one so that both ID lists exist. Column
            // 0 is one-based, hence the -1; for example, "3" gives ConfigID 2.
            ConfigID = System.Convert.ToInt32((string)row.Cells[0].Value) - 1;
            UnitID = JalvirixSM.GetIndexFromGroupName((string)row.Cells[1].Value);
            // For a unit row, GenerateRow fills this column from the unit's own OutdoorUnit, so it
            // is read as an override only when no unit is named. A "-" or a named unit gives -1.
            if ((string)row.Cells[3].Value != "-" && UnitID == -1) {
                OUid = System.Convert.ToInt32((string)row.Cells[3].Value);
            } else {
                OUid = -1;
            }
            // A "-" marks a missing spec or signal index and maps to -1. Any other text must parse
            // as an integer.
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
        /// Generates a DataGridView row
        /// </summary>
        /// <param name="row">DataGridView row to be filled</param>
        /// <param name="_unitList">Unit List to generate de information</param>
        internal void GenerateRow (DataGridViewRow row, List<SMUnit> _unitList) {
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            // The header keeps the zero-based ConfigID, while the visible cell shows it plus one,
            // which the row constructor subtracts again.
            row.HeaderCell.Value = ConfigID.ToString();
            cell.Value = (ConfigID + 1).ToString();
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
            cell = new DataGridViewTextBoxCell();
            // Cells go in a fixed order: 0 ID, 1 unit name, 2 indoor, 3 outdoor. These match the
            // columns the row constructor reads.
            if (UnitID == -1) {
                cell.Value = "-";
            } else if (!string.IsNullOrEmpty(_unitList[UnitID].Description)) {
                cell.Value = "Unit " + (UnitID + 1).ToString() + " - " + _unitList[UnitID].Description;
            } else {
                cell.Value = "Unit " + (UnitID + 1).ToString();
            }
            row.Cells.Add(cell);
            cell.ReadOnly = true;
            cell = new DataGridViewTextBoxCell();
            if (UnitID == -1 || _unitList[UnitID].IndoorUnit == -1) {
                cell.Value = "-";
            } else {
                // The stored value is shown with no one-based offset, so the indoor unit at index
                // 0 shows as 0.
                cell.Value = _unitList[UnitID].IndoorUnit.ToString();
            }
            row.Cells.Add(cell);
            cell.ReadOnly = true;
            cell = new DataGridViewTextBoxCell();
            // An OUid override takes precedence over the unit's OutdoorUnit. A missing unit or an
            // OutdoorUnit of -1 shows "-".
            if (OUid != -1) {
                cell.Value = OUid.ToString();
            } else if (UnitID == -1 || _unitList[UnitID].OutdoorUnit == -1) {
                cell.Value = "-";
            } else {
                cell.Value = _unitList[UnitID].OutdoorUnit.ToString();
            }
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }
    }
}
