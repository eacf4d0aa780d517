/*
 * PAAHUObject holds one signal's settings: its object type, signal indices, status and control
 * flags, conversion and filter lists, and virtual flags. It can be built empty, copied from
 * another object, read from a grid row, or loaded from an XML "Signal" element. ToXml writes the
 * element names the XML constructor reads. GenerateRow appends read-only cells for config ID, IU,
 * OU and port, showing the numbers 1-based. ConversionID, UseLinkTable and IsIndoorSignal are not
 * written to XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using static QuameTix.Protocols.AHU.JalvirixPAAHU;

namespace QuameTix.Protocols.AHU
{
    public class PAAHUObject
    {

        public PAAHUObjectType Type { get; set; }

        /// <summary>
        /// Loaded from and saved to XML as stored; JalvirixPAAHU.ConstructPAAHUExternalID builds
        /// its ID from Type, IsStatus and SignalIndex and does not read this property.
        /// </summary>
        public int ExternalID { get; set; }

        public int ConfigID { get; set; }

        public bool UseLinkTable { get; set; }

        public List<ConversionId> OperationIDs { get; set; }

        public List<ConversionId> FilterIDs { get; set; }

        public int ConversionID { get; set; }

        public bool IsVirtual { get; set; }

        public bool IsFixed { get; set; }

        /// <summary>
        /// Decides bit 12 of the ID built by ConstructPAAHUExternalID: a status object gets 0 there
        /// unless the write is forced.
        /// </summary>
        public bool IsStatus { get; set; }

        /// <summary>
        /// When the XML has no IsControl element, the XML constructor sets this to !IsStatus.
        /// </summary>
        public bool IsControl { get; set; }

        public bool IsIndoorSignal { get; set; }

        /// <summary>
        /// Set to -1 when the grid cell holds "-"; ToXml writes -1 back unchanged.
        /// </summary>
        public int SignalIndex { get; set; }

        public int SignalSpecIndex { get; set; }

        /// <summary>
        /// Copies every property. OperationIDs and FilterIDs get new lists via ToList, so adding or
        /// removing entries on the copy leaves the source's lists as they were. ToList throws if
        /// either source list is null.
        /// </summary>
        public PAAHUObject(PAAHUObject baseObject)
        {
            ExternalID = baseObject.ExternalID;
            ConfigID = baseObject.ConfigID;
            UseLinkTable = baseObject.UseLinkTable;
            OperationIDs = baseObject.OperationIDs.ToList();
            FilterIDs = baseObject.FilterIDs.ToList();
            ConversionID = baseObject.ConversionID;
            IsVirtual = baseObject.IsVirtual;
            IsFixed = baseObject.IsFixed;
            IsStatus = baseObject.IsStatus;
            IsControl = baseObject.IsControl;
            IsIndoorSignal = baseObject.IsIndoorSignal;
            SignalIndex = baseObject.SignalIndex;
            SignalSpecIndex = baseObject.SignalSpecIndex;
            Type = baseObject.Type;
        }

        /// <summary>
        /// The lists start empty so that ToXml and the copy constructor can enumerate them. Every
        /// other property keeps its default: ConversionID 0, indices 0, flags false.
        /// </summary>
        public PAAHUObject()
        {
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();
        }

        /// <summary>
        /// Creates a PAAHU object from a DataGridView row
        /// </summary>
        /// <param name="row">The DataGridView row from where to create teh object</param>
        public PAAHUObject(DataGridViewRow row)
        {
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();

            // Only ConfigID, SignalSpecIndex and SignalIndex are read, from cells 0, 1 and 2. Each
            // cell must hold a string or the cast throws.
            ConfigID = Convert.ToInt32((string)row.Cells[0].Value);
            // "-" marks an absent index and becomes -1.
            if ((string)row.Cells[1].Value == "-")
            {
                SignalSpecIndex = -1;
            }
            else
            {
                SignalSpecIndex = Convert.ToInt32((string)row.Cells[1].Value);
            }
            if ((string)row.Cells[2].Value == "-")
            {
                SignalIndex = -1;
            }
            else
            {
                SignalIndex = Convert.ToInt32((string)row.Cells[2].Value);
            }
        }

        /// <summary>
        /// Populates the DataGridView row with all the data from the PAAHU Object and selected unit
        /// </summary>
        /// <param name="row">The DataGridView row to populate</param>
        /// <param name="unit">The PAAHU unit to include in order to get the data from</param>
        internal void GenerateRow(DataGridViewRow row, PAAHUUnit unit)
        {

            // Cells are appended in call order, so the columns are config ID, IU, OU, port;
            // reordering these calls moves values into other columns.
            PopulateCellConfigID(row);
            PopulateCellIU(row, unit);
            PopulateCellOU(row, unit);
            PopulateCellPort(row, unit);
        }

        /// <summary>
        /// Pupulate port cell
        /// </summary>
        /// <param name="row">The DataGridView row</param>
        /// <param name="unit">The PAAHU unit</param>
        private void PopulateCellPort(DataGridViewRow row, PAAHUUnit unit)
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell
            {
                Value = unit.Port.ToString()
            };
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        /// <summary>
        /// Populate OU cell
        /// </summary>
        /// <param name="row">The DataGridView row</param>
        /// <param name="unit">The PAAHU unit</param>
        private void PopulateCellOU(DataGridViewRow row, PAAHUUnit unit)
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell
            {
                Value = (unit.OutdoorUnit + 1).ToString()
            };
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        /// <summary>
        /// IU cell
        /// </summary>
        /// <param name="row">The DataGridView row</param>
        /// <param name="unit">The PAAHU unit</param>
        private void PopulateCellIU(DataGridViewRow row, PAAHUUnit unit)
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell
            {
                Value = (unit.IndoorUnit + 1).ToString()
            };
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        /// <summary>
        /// Populates Config ID cell
        /// </summary>
        /// <param name="row">The datagridview row</param>
        private void PopulateCellConfigID(DataGridViewRow row)
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell();

            // The row header shows the zero-based ConfigID while the cell shows it plus one, e.g.
            // header "0" and cell "1".
            row.HeaderCell.Value = ConfigID.ToString();

            cell.Value = (ConfigID + 1).ToString();

            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        public PAAHUObject(XmlNode objectNode)
        {
            // ConfigID and ExternalID go through Convert.ToInt16, so their text must fit -32768 to
            // 32767 or the conversion throws. A missing required child element throws when its
            // InnerText is read.
            ConfigID = Convert.ToInt16(objectNode.SelectSingleNode("idxConfig").InnerText);
            ExternalID = Convert.ToInt16(objectNode.SelectSingleNode("idxExternal").InnerText);
            FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
            OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
            // ConversionID is not stored in the XML and is set to 255 on every load.
            ConversionID = 255;
            IsStatus = Convert.ToBoolean(objectNode.SelectSingleNode("IsStatus").InnerText);
            Type = (PAAHUObjectType)Convert.ToInt16(objectNode.SelectSingleNode("Type").InnerText);
            // IsControl is optional: when its element is absent, the object counts as control
            // exactly when it is not a status signal.
            if (objectNode.SelectSingleNode("IsControl") != null)
            {
                IsControl = Convert.ToBoolean(objectNode.SelectSingleNode("IsControl").InnerText);
            }
            else
            {
                IsControl = !IsStatus;
            }
            SignalIndex = Convert.ToInt32(objectNode.SelectSingleNode("SignalIndex").InnerText);
            SignalSpecIndex = Convert.ToInt32(objectNode.SelectSingleNode("SignalSpecIndex").InnerText);

            // The Virtual element is optional, but when present it must carry both Status and
            // Fixed attributes.
            XmlNode virtualStatus = objectNode.SelectSingleNode("Virtual");
            if (virtualStatus != null)
            {
                IsVirtual = Convert.ToBoolean(virtualStatus.Attributes["Status"].Value);
                IsFixed = Convert.ToBoolean(virtualStatus.Attributes["Fixed"].Value);
            }
            else
            {
                IsVirtual = false;
                IsFixed = false;
            }
        }

        internal XmlElement ToXml(XmlDocument xDoc)
        {
            XmlElement paObjectInfoNode = xDoc.CreateElement("Signal");
            // The ID attribute and idxConfig both hold ConfigID; the XML constructor reads only
            // idxConfig.
            paObjectInfoNode.SetAttribute("ID", ConfigID.ToString());

            XmlElement tmpNode;

            tmpNode = xDoc.CreateElement("idxConfig");
            tmpNode.InnerText = ConfigID.ToString();
            paObjectInfoNode.AppendChild(tmpNode);

            tmpNode = xDoc.CreateElement("idxExternal");
            tmpNode.InnerText = ExternalID.ToString();
            paObjectInfoNode.AppendChild(tmpNode);

            tmpNode = xDoc.CreateElement("IdxOperations");
            string txt = "";
            // Each entry is written as "index,flag", with flag 1 when inverted, joined by
            // semicolons with none after the last. Entries 3 (inverted) and 7 give "3,1;7,0"; an
            // empty list gives an empty element.
            for (int i = 0; i < OperationIDs.Count; ++i)
            {
                txt += OperationIDs[i].ConversionIndex.ToString();
                if (OperationIDs[i].IsInverted)
                    txt += ",1";
                else
                    txt += ",0";
                if (i != OperationIDs.Count - 1)
                    txt += ";";
            }
            tmpNode.InnerText = txt;
            paObjectInfoNode.AppendChild(tmpNode);

            tmpNode = xDoc.CreateElement("IdxFilters");
            txt = "";
            for (int i = 0; i < FilterIDs.Count; ++i)
            {
                txt += FilterIDs[i].ConversionIndex.ToString();
                if (FilterIDs[i].IsInverted)
                    txt += ",1";
                else
                    txt += ",0";
                if (i != FilterIDs.Count - 1)
                    txt += ";";
            }
            tmpNode.InnerText = txt;
            paObjectInfoNode.AppendChild(tmpNode);

            // The element returned by each call is assigned back to paObjectInfoNode. Booleans are
            // written as "True" or "False", which Convert.ToBoolean reads back in the XML
            // constructor.
            paObjectInfoNode = XmlUtils.CreateInnerTextElement(paObjectInfoNode,"IsStatus", IsStatus.ToString(), xDoc);
            paObjectInfoNode = XmlUtils.CreateInnerTextElement(paObjectInfoNode, "IsControl", IsControl.ToString(), xDoc);
            paObjectInfoNode = XmlUtils.CreateInnerTextElement(paObjectInfoNode, "SignalIndex", SignalIndex.ToString(), xDoc);
            paObjectInfoNode = XmlUtils.CreateInnerTextElement(paObjectInfoNode, "SignalSpecIndex", SignalSpecIndex.ToString(), xDoc);
            // Type is stored as its integer value, matching the cast the XML constructor applies
            // when reading it.
            paObjectInfoNode = XmlUtils.CreateInnerTextElement(paObjectInfoNode, "Type", ((int)Type).ToString(), xDoc);

            // Virtual is written every time, so a saved object loads with its own IsVirtual and
            // IsFixed values rather than the false defaults.
            tmpNode = xDoc.CreateElement("Virtual");
            tmpNode.SetAttribute("Status", IsVirtual.ToString());
            tmpNode.SetAttribute("Fixed", IsFixed.ToString());

            paObjectInfoNode.AppendChild(tmpNode);

            return paObjectInfoNode;
        }




    }
}
