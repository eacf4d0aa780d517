using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.OCPP
{
    /// <summary>
    /// Class to represent a OCPP signal.
    /// </summary>
    public class OcppObject
    {
        /// <summary>
        /// Gets or sets the charger index.
        /// </summary>
        public short ChargerIndex { get; set; }

        /// <summary>
        /// Gets or sets the connector index.
        /// </summary>
        public short ConnectorIndex { get; set; }

        /// <summary>
        /// Gets or sets the type of the ocpp object.
        /// </summary>
        public OcppObjectType Type { get; set; }

        /// <summary>
        /// Gets or sets the external identifier.
        /// </summary>
        public short ExternalID { get; set; }

        /// <summary>
        /// Gets or sets the configuration identifier.
        /// </summary>
        public int ConfigID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use LinkTable or not.
        /// </summary>
        public bool UseLinkTable { get; set; }

        /// <summary>
        /// Gets or sets Operatio IDs to apply to the signal.
        /// </summary>
        public List<ConversionId> OperationIDs { get; set; }

        /// <summary>
        /// Gets or sets Filter IDs to apply to the signal.
        /// </summary>
        public List<ConversionId> FilterIDs { get; set; }

        /// <summary>
        /// Gets or sets the conversion identifier.
        /// </summary>
        public int ConversionID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the signal is a virtual one.
        /// </summary>
        public bool IsVirtual { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the signal is a fixed one.
        /// Duplicated OCPP signals exist (same jobID/external ID) if they are status and also used to send commands to the unit: a new one 
        /// is created in the signal dictionary, if there is no other one for that specific job id.
        /// This property is used to generate the plugin configuration tree because fixed signals are added to the plugin configuration,
        /// but are not used in the TPG tool.
        /// </summary>
        public bool IsFixed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the signal is status or not.
        /// </summary>
        public bool IsStatus { get; set; }

        /// <summary>
        /// Gets or sets the index of the ocpp objects list. Calculated after loading the file.
        /// </summary>
        public int SignalIndex { get; set; }

        /// <summary>
        /// Gets or sets the index of the ocpp objects signal within the definition file. Calculated after loading the file.
        /// </summary>
        public int SignalSpecIndex { get; set; }

        /// <summary>
        /// Gets or sets the register description.
        /// </summary>
        public string RegisterDesc { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OcppObject"/> class.
        /// </summary>
        public OcppObject()
        {
            // Both lists start empty rather than null, so ToXML and the copy constructor can
            // enumerate them.
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OcppObject"/> class by copying its base class.
        /// </summary>
        /// <param name="baseObject">Base object to copy.</param>
        public OcppObject(OcppObject baseObject)
        {
            ChargerIndex = baseObject.ChargerIndex;
            ConnectorIndex = baseObject.ConnectorIndex;
            ExternalID = baseObject.ExternalID;
            ConfigID = baseObject.ConfigID;
            UseLinkTable = baseObject.UseLinkTable;
            // The conversion lists are copied into new lists, unlike OcppCharger's
            // ProtocolVersions; the ConversionId items themselves are shared.
            OperationIDs = baseObject.OperationIDs.ToList();
            FilterIDs = baseObject.FilterIDs.ToList();
            ConversionID = baseObject.ConversionID;
            IsVirtual = baseObject.IsVirtual;
            IsFixed = baseObject.IsFixed;
            IsStatus = baseObject.IsStatus;
            SignalIndex = baseObject.SignalIndex;
            SignalSpecIndex = baseObject.SignalSpecIndex;
            Type = baseObject.Type;
            RegisterDesc = baseObject.RegisterDesc;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OcppObject"/> class by parsing an XML file node.
        /// </summary>
        /// <param name="objectNode">XML file node.</param>
        public OcppObject(XmlNode objectNode)
        {
            // ConfigID and ExternalID are read as Int16, so values outside the short range throw
            // even though ConfigID is an int.
            ConfigID = Convert.ToInt16(objectNode.SelectSingleNode("idxConfig").InnerText);
            ExternalID = Convert.ToInt16(objectNode.SelectSingleNode("idxExternal").InnerText);
            FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
            OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
            // The conversion ID is not stored in the XML; it is always reset to 255 (0xff), which
            // GetConversionsXBLNode treats as "no conversion".
            ConversionID = 255;
            ChargerIndex = Convert.ToInt16(objectNode.SelectSingleNode("ChargerIndex").InnerText);
            ConnectorIndex = Convert.ToInt16(objectNode.SelectSingleNode("ConnectorIndex").InnerText);
            Type = (OcppObjectType)Convert.ToInt16(objectNode.SelectSingleNode("Type").InnerText);
            IsStatus = Convert.ToBoolean(objectNode.SelectSingleNode("IsStatus").InnerText);
            SignalIndex = Convert.ToInt32(objectNode.SelectSingleNode("SignalIndex").InnerText);
            SignalSpecIndex = Convert.ToInt32(objectNode.SelectSingleNode("SignalSpecIndex").InnerText);
            RegisterDesc = objectNode.SelectSingleNode("RegisterDesc").InnerText;

            #pragma warning disable SA1119 // Statement must not use unnecessary parenthesis
            // Files without a Virtual element are accepted and treated as neither virtual nor
            // fixed.
            XmlNode node = objectNode.SelectSingleNode("Virtual");
            #pragma warning restore SA1119 // Statement must not use unnecessary parenthesis
            if (node != null)
            {
                // The XML attribute "Status" holds IsVirtual, not IsStatus; ToXML writes it under
                // the same name.
                IsVirtual = Convert.ToBoolean(node.Attributes["Status"].Value);
                IsFixed = Convert.ToBoolean(node.Attributes["Fixed"].Value);
            }
            else
            {
                IsVirtual = false;
                IsFixed = false;
            }
        }

        /// <summary>
        /// Prepare unit object to be stored into a XML file.
        /// </summary>
        /// <param name="xDoc">An XML document instance.</param>
        /// <returns>The unit XmlNode.</returns>
        internal XmlNode ToXML(XmlDocument xDoc)
        {
            XmlElement xmlObject = xDoc.CreateElement("Signal");
            // The ID attribute is written but the XmlNode constructor does not read it; it reads
            // idxConfig.
            xmlObject.SetAttribute("ID", ConfigID.ToString());

            XmlElement xmlAux = xDoc.CreateElement("idxConfig");
            xmlAux.InnerText = ConfigID.ToString();
            xmlObject.AppendChild(xmlAux);

            xmlAux = xDoc.CreateElement("idxExternal");
            xmlAux.InnerText = ExternalID.ToString();
            xmlObject.AppendChild(xmlAux);

            string conversionIds;
            xmlAux = xDoc.CreateElement("IdxOperations");
            conversionIds = string.Empty;
            for (int i = 0; i < OperationIDs.Count; i++)
            {
                // Each entry is written as "index,inverted" with a 1 or 0 flag, and entries are
                // joined with ';'. For example, 3 inverted and 5 not inverted gives "3,1;5,0". An
                // empty list gives an empty string.
                conversionIds += OperationIDs[i].ConversionIndex;
                if (OperationIDs[i].IsInverted)
                {
                    conversionIds += ",1";
                }
                else
                {
                    conversionIds += ",0";
                }

                if (i != OperationIDs.Count - 1)
                {
                    conversionIds += ";";
                }
            }

            xmlAux.InnerText = conversionIds;
            xmlObject.AppendChild(xmlAux);

            xmlAux = xDoc.CreateElement("IdxFilters");
            conversionIds = string.Empty;
            for (int i = 0; i < FilterIDs.Count; i++)
            {
                conversionIds += FilterIDs[i].ConversionIndex;
                if (FilterIDs[i].IsInverted)
                {
                    conversionIds += ",1";
                }
                else
                {
                    conversionIds += ",0";
                }

                if (i != FilterIDs.Count - 1)
                {
                    conversionIds += ";";
                }
            }

            xmlAux.InnerText = conversionIds;
            xmlObject.AppendChild(xmlAux);

            // The element names must match those read by the XmlNode constructor; ConversionID is
            // not written.
            xmlObject = XmlUtils.CreateInnerTextElement(xmlObject, "ChargerIndex", ChargerIndex.ToString(), xDoc);
            xmlObject = XmlUtils.CreateInnerTextElement(xmlObject, "ConnectorIndex", ConnectorIndex.ToString(), xDoc);
            xmlObject = XmlUtils.CreateInnerTextElement(xmlObject, "Type", ((int)Type).ToString(), xDoc);
            xmlObject = XmlUtils.CreateInnerTextElement(xmlObject, "IsStatus", IsStatus.ToString(), xDoc);
            xmlObject = XmlUtils.CreateInnerTextElement(xmlObject, "SignalIndex", SignalIndex.ToString(), xDoc);
            xmlObject = XmlUtils.CreateInnerTextElement(xmlObject, "SignalSpecIndex", SignalSpecIndex.ToString(), xDoc);
            xmlObject = XmlUtils.CreateInnerTextElement(xmlObject, "RegisterDesc", RegisterDesc, xDoc);

            xmlAux = xDoc.CreateElement("Virtual");
            xmlAux.SetAttribute("Status", IsVirtual.ToString());
            xmlAux.SetAttribute("Fixed", IsFixed.ToString());
            xmlObject.AppendChild(xmlAux);

            return xmlObject;
        }

        /// <summary>
        /// Prepare unit object row to be shown on datagridview.
        /// </summary>
        /// <param name="row">DataGridViewRow to be populated.</param>
        /// <param name="charger">Charger reference of this instance.</param>
        internal void PopulateRow(DataGridViewRow row, OcppCharger charger)
        {
            PopulateCellConfigID(row);
            // A null charger shows the generic "Charger N" label instead of a description.
            if (charger != null)
            {
                PopulateCellChargerName(row, charger.Description);
            }
            else
            {
                PopulateCellChargerName(row, null);
            }

            PopulateCellConnector(row);
        }

        /// <summary>
        /// Populates a cell containing the charger name.
        /// </summary>
        /// <param name="row">Datagridview row to be populated.</param>
        /// <param name="unitDescription">Description of the charger owning this signal.</param>
        private void PopulateCellChargerName(DataGridViewRow row, string unitDescription)
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell();

            // ChargerIndex -1 marks a signal not bound to any charger and shows "-"; otherwise the
            // label is one-based.
            if (this.ChargerIndex == -1)
            {
                cell.Value = "-";
            }
            else if (!string.IsNullOrEmpty(unitDescription))
            {
                cell.Value = "Charger " + (this.ChargerIndex + 1) + " - " + unitDescription;
            }
            else
            {
                cell.Value = "Charger " + (this.ChargerIndex + 1);
            }

            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        /// <summary>
        /// Populates a cell containing the signal configuration identifier.
        /// </summary>
        /// <param name="row">Datagridview row to be populated.</param>
        private void PopulateCellConfigID(DataGridViewRow row)
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            // The header keeps the zero-based ConfigID while the visible cell shows it one-based.
            row.HeaderCell.Value = ConfigID.ToString();
            cell.Value = (ConfigID + 1).ToString();
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        /// <summary>
        /// Populates a cell containing the signal connector index.
        /// </summary>
        /// <param name="row">Datagridview row to be populated.</param>
        private void PopulateCellConnector(DataGridViewRow row)
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell();

            // The connector is also hidden when there is no charger; connector 0 is shown as "0".
            if (this.ConnectorIndex == -1  || this.ChargerIndex == -1)
            {
                cell.Value = "-";
            }
            else
            {
                cell.Value = this.ConnectorIndex.ToString();
            }

            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }        

        /// <summary>
        /// Checks if this signal is a commanding signal.
        /// </summary>
        /// <returns>True if this signal is commanding, else otherwise.</returns>
        internal bool IsWriteable()
        {
            // Writeability is taken directly from IsStatus.
            return IsStatus;
        }
    }
}
