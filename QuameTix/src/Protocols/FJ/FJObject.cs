using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.FJ
{
    /// <summary>
    /// One VRF signal: a system, outdoor-unit or indoor-unit signal of an air unit, with its
    /// configuration and external IDs and the conversions applied to it.
    /// </summary>
    public class FJObject
    {
        /// <summary>
        /// Configuration index. Kept equal to ExternalID.
        /// </summary>
        public int ConfigID { get; set; }
        public short ExternalID { get; set; }
        /// <summary>
        /// Index of the air unit in the unit list; -1 for a system signal.
        /// </summary>
        public int AirUnitID { get; set; }
        public bool IsIndoorSignal { get; set; }
        public bool IsVirtual { get; set; }
        public bool IsFixed { get; set; }
        public bool IsStatus { get; set; }
        /// <summary>
        /// Signal index inside its group (see the SIGNAL_* constants of IntesisFj).
        /// </summary>
        public int SignalIndex { get; set; }
        public int SignalSpecIndex { get; set; }
        public bool UseLinkTable { get; set; }
        public List<ConversionId> FilterIDs { get; set; }
        public List<ConversionId> OperationIDs { get; set; }
        /// <summary>
        /// Computed when the conversion table is built; 255 means none.
        /// </summary>
        public int ConversionID { get; set; }

        public FJObject()
        {
            FilterIDs = new List<ConversionId>();
            OperationIDs = new List<ConversionId>();
            ConversionID = 255;
        }

        /// <summary>
        /// Copy constructor. The conversion lists are copied.
        /// </summary>
        public FJObject(FJObject baseObject)
        {
            ConfigID = baseObject.ConfigID;
            ExternalID = baseObject.ExternalID;
            AirUnitID = baseObject.AirUnitID;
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
        /// Reads the unit and signal of an imported row laid out as the external columns of
        /// ExternalFj: index, unit description, refrigerant, unit ID, unit type, spec index and
        /// signal index. A "-" stands for -1.
        /// </summary>
        public FJObject(DataGridViewRow row)
            : this()
        {
            IsIndoorSignal = IntesisFj.GetIsIndoorSignalFromString((string)row.Cells[4].Value);
            AirUnitID = IntesisFj.GetAirUnitIndexFromString(row.Cells[1].Value.ToString(), IsIndoorSignal);
            SignalSpecIndex = ParseIndex(row.Cells[5].Value);
            SignalIndex = ParseIndex(row.Cells[6].Value);
        }

        /// <summary>
        /// Reads a "Signal" element as written by ExternalFj.CreateObjectNode.
        /// </summary>
        public FJObject(XmlNode objectNode)
        {
            ConfigID = Convert.ToInt16(objectNode.SelectSingleNode("idxConfig").InnerText);
            ExternalID = Convert.ToInt16(objectNode.SelectSingleNode("idxExternal").InnerText);
            FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
            OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
            ConversionID = 255;

            AirUnitID = Convert.ToInt32(objectNode.SelectSingleNode("UnitIndex").InnerText);
            IsIndoorSignal = Convert.ToBoolean(objectNode.SelectSingleNode("IsIndoor").InnerText);
            IsStatus = Convert.ToBoolean(objectNode.SelectSingleNode("IsStatus").InnerText);
            SignalIndex = Convert.ToInt32(objectNode.SelectSingleNode("SignalIndex").InnerText);
            SignalSpecIndex = Convert.ToInt32(objectNode.SelectSingleNode("SignalSpecIndex").InnerText);

            XmlNode virtualNode = objectNode.SelectSingleNode("Virtual");
            if (virtualNode != null)
            {
                IsVirtual = Convert.ToBoolean(virtualNode.Attributes["Status"].Value);
                IsFixed = Convert.ToBoolean(virtualNode.Attributes["Fixed"].Value);
            }
        }

        /// <summary>
        /// Adds one cell per external column of ExternalFj: the one-based index, then the unit
        /// description, refrigerant system, unit ID and unit type ("-" when there is no unit).
        /// </summary>
        internal void GenerateRow(DataGridViewRow row, List<FjAirUnit> units)
        {
            bool hasUnit = AirUnitID >= 0 && AirUnitID < units.Count;

            row.HeaderCell.Value = ConfigID.ToString();
            AddCell(row, (ConfigID + 1).ToString()).Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            AddCell(row, IntesisFj.GetAirUnitDescription(AirUnitID, units));
            AddCell(row, hasUnit ? units[AirUnitID].RefrigID.ToString() : "-");
            AddCell(row, hasUnit ? units[AirUnitID].UnitID.ToString() : "-");
            AddCell(row, IntesisFj.GetAirUnitTypeString(AirUnitID, units));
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
