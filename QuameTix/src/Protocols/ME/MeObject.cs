using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.ME
{
    /// <summary>
    /// One signal of a centralized controller: a controller, group or indoor/outdoor unit signal,
    /// with its configuration and external IDs and the conversions applied to it.
    /// </summary>
    public class MeObject
    {
        private const string CONTROLLER_TEXT = "Controller ";
        private const string INDOOR_TEXT = "Indoor Unit ";
        private const string OUTDOOR_TEXT = "Outdoor Unit ";
        // Outdoor unit indexes start at 50 (see JalvirixMe.ConstructMEExternalID).
        private const int OUTDOOR_OFFSET = 0x32;

        public int ConfigID { get; set; }
        public short ExternalID { get; set; }
        /// <summary>
        /// Zero-based group index; -1 for a controller or unit signal.
        /// </summary>
        public int GroupID { get; set; }
        /// <summary>
        /// Index of the controller the signal belongs to.
        /// </summary>
        public int G50ID { get; set; }
        /// <summary>
        /// Zero-based unit index (outdoor units from 50); -1 for a group or controller signal.
        /// </summary>
        public int UnitID { get; set; }
        public bool IsIndoorSignal { get; set; }
        public bool IsVirtual { get; set; }
        public bool IsFixed { get; set; }
        public bool IsStatus { get; set; }
        public int SignalIndex { get; set; }
        public int SignalSpecIndex { get; set; }
        public bool UseLinkTable { get; set; }
        public List<ConversionId> FilterIDs { get; set; }
        public List<ConversionId> OperationIDs { get; set; }
        /// <summary>
        /// Computed when the conversion table is built; 255 means none.
        /// </summary>
        public int ConversionID { get; set; }

        public MeObject()
        {
            GroupID = -1;
            UnitID = -1;
            IsIndoorSignal = true;
            FilterIDs = new List<ConversionId>();
            OperationIDs = new List<ConversionId>();
            ConversionID = 255;
        }

        /// <summary>
        /// Copy constructor. The conversion lists are copied.
        /// </summary>
        public MeObject(MeObject baseObject)
        {
            ConfigID = baseObject.ConfigID;
            ExternalID = baseObject.ExternalID;
            GroupID = baseObject.GroupID;
            G50ID = baseObject.G50ID;
            UnitID = baseObject.UnitID;
            IsIndoorSignal = baseObject.IsIndoorSignal;
            IsVirtual = baseObject.IsVirtual;
            IsFixed = baseObject.IsFixed;
            IsStatus = baseObject.IsStatus;
            SignalIndex = baseObject.SignalIndex;
            SignalSpecIndex = baseObject.SignalSpecIndex;
            UseLinkTable = baseObject.UseLinkTable;
            FilterIDs = baseObject.FilterIDs.ToList();
            OperationIDs = baseObject.OperationIDs.ToList();
            ConversionID = baseObject.ConversionID;
        }

        /// <summary>
        /// Reads the group or unit, controller and signal of an imported row laid out as the
        /// external columns of ExternalME: index, group, controller, spec index and signal index.
        /// </summary>
        public MeObject(DataGridViewRow row)
            : this()
        {
            string groupText = row.Cells[1].Value.ToString();
            GroupID = JalvirixMe.GetGroupIdFromGroupName(groupText);
            UnitID = JalvirixMe.GetUnidIdxFromUnitName(groupText);
            IsIndoorSignal = JalvirixMe.GetIndoorFlagFromUnitName(groupText);
            G50ID = JalvirixMe.GetIndexFromControllerName(row.Cells[2].Value.ToString());
            SignalSpecIndex = ParseIndex(row.Cells[3].Value);
            SignalIndex = ParseIndex(row.Cells[4].Value);
        }

        /// <summary>
        /// Adds one cell per external column of ExternalME: the one-based index, the group or unit
        /// name and the controller name, as the JalvirixMe name parsers read them back.
        /// </summary>
        internal void GenerateRow(DataGridViewRow row, List<MeController> controllers)
        {
            row.HeaderCell.Value = ConfigID.ToString();
            AddCell(row, (ConfigID + 1).ToString()).Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            AddCell(row, GetGroupName(controllers));
            AddCell(row, G50ID == -1 ? "-" : CONTROLLER_TEXT + (G50ID + 1));
        }

        private string GetGroupName(List<MeController> controllers)
        {
            if (UnitID != -1)
            {
                if (UnitID >= OUTDOOR_OFFSET)
                    return OUTDOOR_TEXT + (UnitID - OUTDOOR_OFFSET + 1);
                return INDOOR_TEXT + (UnitID + 1);
            }

            if (GroupID == -1)
                return "-";

            string name = "G" + (GroupID + 1);
            if (G50ID >= 0 && G50ID < controllers.Count)
            {
                MeGroup group = controllers[G50ID].Groups.Find(x => x.Idx == GroupID);
                if (group != null && !string.IsNullOrEmpty(group.Description))
                    name += " - " + group.Description;
            }
            return name;
        }

        private static DataGridViewCell AddCell(DataGridViewRow row, object value)
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            cell.Value = value;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
            return cell;
        }

        private static int ParseIndex(object value)
        {
            string text = value == null ? "-" : value.ToString();
            return text == "-" ? -1 : Convert.ToInt32(text);
        }
    }
}
