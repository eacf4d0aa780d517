using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.ASCII
{
    /// <summary>
    /// One ASCII server signal: the string a client uses to read or write it, its access, whether
    /// it is digital or analog and whether its changes are sent spontaneously. It is stored as a
    /// "Signal" element (InternalAscii.CreateObjectNode) and fills one row of the grid.
    /// </summary>
    public class AsciiObject
    {
        /// <summary>
        /// Input limit for the description cell.
        /// </summary>
        private const int MAX_STRING_LENGTH = 128;

        /// <summary>
        /// Input limit for the ASCII string cell, as checked by InternalAscii.
        /// </summary>
        private const int MAX_ASCII_STRING = 32;

        public string Description { get; set; }
        public int ConfigID { get; set; }
        public short ExternalID { get; set; }
        public bool Enabled { get; set; }
        public string AsciiString { get; set; }
        public AsciiReadWrite RwMode { get; set; }
        public AsciiAdMode AdMode { get; set; }
        public bool SponsEnabled { get; set; }
        public bool UseLinkTable { get; set; }
        public List<ConversionId> OperationIDs { get; set; }
        public List<ConversionId> FilterIDs { get; set; }
        public short ConversionID { get; set; }
        public bool IsVirtual { get; set; }
        public bool IsFixed { get; set; }
        public bool IsGeneral { get; set; }

        public AsciiObject()
        {
            Description = "";
            AsciiString = "";
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();
            ConversionID = 255;
        }

        /// <summary>
        /// Copy constructor. The conversion lists are copied, so editing them on the copy leaves
        /// the source untouched.
        /// </summary>
        public AsciiObject(AsciiObject baseObject)
        {
            Description = baseObject.Description;
            ConfigID = baseObject.ConfigID;
            ExternalID = baseObject.ExternalID;
            Enabled = baseObject.Enabled;
            AsciiString = baseObject.AsciiString;
            RwMode = baseObject.RwMode;
            AdMode = baseObject.AdMode;
            SponsEnabled = baseObject.SponsEnabled;
            UseLinkTable = baseObject.UseLinkTable;
            OperationIDs = baseObject.OperationIDs.ToList();
            FilterIDs = baseObject.FilterIDs.ToList();
            ConversionID = baseObject.ConversionID;
            IsVirtual = baseObject.IsVirtual;
            IsFixed = baseObject.IsFixed;
            IsGeneral = baseObject.IsGeneral;
        }

        /// <summary>
        /// Reads a Signal element as InternalAscii.CreateObjectNode writes it. Every element but
        /// Virtual is required and a missing one throws; without Virtual the signal is neither
        /// virtual, fixed nor general. ConversionID is not stored and starts at 255 (none).
        /// </summary>
        public AsciiObject(XmlNode objectNode)
        {
            Enabled = Convert.ToBoolean(objectNode.SelectSingleNode("isEnabled").InnerText);
            ConfigID = Convert.ToInt16(objectNode.SelectSingleNode("idxConfig").InnerText);
            ExternalID = Convert.ToInt16(objectNode.SelectSingleNode("idxExternal").InnerText);
            OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
            FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
            ConversionID = 255;
            Description = objectNode.SelectSingleNode("Description").InnerText;
            AsciiString = objectNode.SelectSingleNode("ASCIIString").InnerText;
            RwMode = (AsciiReadWrite)Convert.ToInt32(objectNode.SelectSingleNode("ReadWrite").InnerText);
            AdMode = (AsciiAdMode)Convert.ToInt32(objectNode.SelectSingleNode("ADMode").InnerText);
            SponsEnabled = Convert.ToBoolean(objectNode.SelectSingleNode("SponsEnabled").InnerText);

            XmlNode virtualNode = objectNode.SelectSingleNode("Virtual");
            if (virtualNode != null)
            {
                IsVirtual = Convert.ToBoolean(virtualNode.Attributes["Status"].Value);
                IsFixed = Convert.ToBoolean(virtualNode.Attributes["Fixed"].Value);
                if (virtualNode.Attributes["General"] != null)
                {
                    IsGeneral = Convert.ToBoolean(virtualNode.Attributes["General"].Value);
                }
            }
        }

        /// <summary>
        /// Cells in column order: #, active, description, ASCII string (with the auto-enumeration
        /// button), R/W, spontaneous, A/D. Fixed signals lock every cell but the active one.
        /// </summary>
        internal void GenerateRow(ref DataGridViewRow row, EventHandler autoEnumASCIIString)
        {
            row.HeaderCell.Value = ConfigID.ToString();

            DataGridViewCell cell = new DataGridViewTextBoxCell();
            cell.Value = (ConfigID + 1).ToString();
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = true;

            DataGridViewCheckBoxCell cellEnabled = new DataGridViewCheckBoxCell();
            cellEnabled.Value = Enabled;
            cellEnabled.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            row.Cells.Add(cellEnabled);

            DataGridViewTextBoxCell cellDescription = new DataGridViewTextBoxCell();
            cellDescription.Value = Description;
            cellDescription.MaxInputLength = MAX_STRING_LENGTH;
            row.Cells.Add(cellDescription);
            cellDescription.ReadOnly = IsFixed;

            DataGridViewOptionsButtonCell cellAsciiString = new DataGridViewOptionsButtonCell();
            cellAsciiString = new DataGridViewOptionsButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    cellAsciiString.Tag = true;
                    autoEnumASCIIString(new AsciiAutoEnumStruct() { StartIndex = 0, Increment = 1 }, e);
                }
            };
            cellAsciiString.Value = AsciiString;
            row.Cells.Add(cellAsciiString);
            cellAsciiString.ReadOnly = IsFixed;

            DataGridViewComboBoxCell cellReadWrite = new DataGridViewComboBoxCell();
            cellReadWrite = JalvirixAscii.PopulateRWComboBox(cellReadWrite);
            cellReadWrite.FlatStyle = FlatStyle.Flat;
            cellReadWrite.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cellReadWrite.Value = JalvirixAscii.GetRWStringFromIndex(RwMode);
            row.Cells.Add(cellReadWrite);
            cellReadWrite.ReadOnly = IsFixed;

            DataGridViewCheckBoxCell cellSpons = new DataGridViewCheckBoxCell();
            cellSpons.Value = SponsEnabled;
            cellSpons.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            row.Cells.Add(cellSpons);
            cellSpons.ReadOnly = IsFixed;

            DataGridViewComboBoxCell cellAd = new DataGridViewComboBoxCell();
            cellAd = JalvirixAscii.PopulateADComboBox(cellAd);
            cellAd.FlatStyle = FlatStyle.Flat;
            cellAd.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cellAd.Value = JalvirixAscii.ConvertADToString(AdMode);
            row.Cells.Add(cellAd);
            cellAd.ReadOnly = IsFixed;
        }
    }
}
