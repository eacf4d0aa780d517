using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.FJ
{
    /// <summary>
    /// An indoor or outdoor unit of the VRF system, identified by its refrigerant system and unit
    /// number, with the parameters the gateway needs for it.
    /// </summary>
    public class FjAirUnit
    {
        // Cell positions of a unit row in the indoor and outdoor unit tables of frmExternalFj.
        private const int COL_ENABLED = 0;
        private const int COL_REFRIGERANT = 1;
        private const int COL_UNIT_ADDRESS = 2;
        private const int COL_DESCRIPTION = 4;

        /// <summary>
        /// Position of the unit in its list.
        /// </summary>
        public int Index { get; set; }
        public bool Enabled { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Refrigerant system the unit belongs to.
        /// </summary>
        public int RefrigID { get; set; }
        /// <summary>
        /// Unit number inside its refrigerant system.
        /// </summary>
        public int UnitID { get; set; }
        public bool IsIndoor { get; set; }
        /// <summary>
        /// True for the master outdoor unit of the refrigerant system.
        /// </summary>
        public bool IsMaster { get; set; }
        /// <summary>
        /// Unit number of the master of this unit's refrigerant system.
        /// </summary>
        public int MasterID { get; set; }
        /// <summary>
        /// True when the unit was created by hand rather than found in a scan.
        /// </summary>
        public bool IsManual { get; set; }
        /// <summary>
        /// Energy meter that measures this unit, -1 for none.
        /// </summary>
        public int MeterIndex { get; set; }
        public List<FJAirUnitParam> ExtraParameters { get; set; }

        public FjAirUnit()
        {
            Description = "";
            MeterIndex = -1;
            ExtraParameters = new List<FJAirUnitParam>();
        }

        /// <summary>
        /// Copy constructor. The parameter list is copied, so the copy can change its parameters
        /// without touching the source.
        /// </summary>
        public FjAirUnit(FjAirUnit baseObject)
        {
            Index = baseObject.Index;
            Enabled = baseObject.Enabled;
            Description = baseObject.Description;
            RefrigID = baseObject.RefrigID;
            UnitID = baseObject.UnitID;
            IsIndoor = baseObject.IsIndoor;
            IsMaster = baseObject.IsMaster;
            MasterID = baseObject.MasterID;
            IsManual = baseObject.IsManual;
            MeterIndex = baseObject.MeterIndex;
            ExtraParameters = baseObject.ExtraParameters == null ? new List<FJAirUnitParam>() : baseObject.ExtraParameters.ToList();
        }

        /// <summary>
        /// Takes everything from the other unit except its position, so the unit keeps its place
        /// in the list while showing the other unit's data.
        /// </summary>
        internal void ReplaceInfo(FjAirUnit other)
        {
            Enabled = other.Enabled;
            Description = other.Description;
            RefrigID = other.RefrigID;
            UnitID = other.UnitID;
            IsIndoor = other.IsIndoor;
            IsMaster = other.IsMaster;
            MasterID = other.MasterID;
            IsManual = other.IsManual;
            MeterIndex = other.MeterIndex;
            ExtraParameters = other.ExtraParameters == null ? new List<FJAirUnitParam>() : other.ExtraParameters.ToList();
        }

        /// <summary>
        /// Row of the unit tables: enabled flag with the unit label, refrigerant system, unit
        /// address, the button that opens the unit parameters, and the description. UpdateInfoFromRow
        /// reads the row back from the same positions.
        /// </summary>
        internal DataGridViewRow GetMyRow(bool isIndoor = false)
        {
            DataGridViewRow myRow = new DataGridViewRow();
            // The label is one-based: Index 0 shows as "Unit 1".
            myRow.Cells.Add(new DataGridViewCheckAndTextCell() { Value = Enabled, Text = IntesisFj.NAME_UNIT + (Index + 1) });
            myRow.Cells.Add(new DataGridViewTextBoxCell() { Value = RefrigID.ToString() });
            myRow.Cells.Add(new DataGridViewTextBoxCell() { Value = UnitID.ToString() });
            myRow.Cells.Add(new DataGridViewButtonCell());
            myRow.Cells.Add(new DataGridViewTextBoxCell() { Value = Description });
            return myRow;
        }

        /// <summary>
        /// Copies the edits of a unit table row back into this unit. A non-numeric refrigerant or
        /// address cell makes Convert throw.
        /// </summary>
        internal void UpdateInfoFromRow(DataGridViewRow row)
        {
            Enabled = Convert.ToBoolean(row.Cells[COL_ENABLED].Value);
            RefrigID = Convert.ToInt32(row.Cells[COL_REFRIGERANT].Value);
            UnitID = Convert.ToInt32(row.Cells[COL_UNIT_ADDRESS].Value);
            Description = row.Cells[COL_DESCRIPTION].Value == null ? "" : row.Cells[COL_DESCRIPTION].Value.ToString();
        }
    }
}
