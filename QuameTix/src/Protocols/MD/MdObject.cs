using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using QuameTix.Protocols.MD.Models;

namespace QuameTix.Protocols.MD
{

    #region MD Objects

    /// <summary>
    /// Represents a Multi Det signal
    /// </summary>
    public class MdObject
    {
        #region Properties
        /// <summary>
        /// Gets or sets the unit index.
        /// </summary>
        /// <value>
        /// The unit index.
        /// </value>
        public int UnitIndex { get; set; }
        /// <summary>
        /// Gets or sets the line index.
        /// </summary>
        /// <value>
        /// The line index.
        /// </value>
        public int LineIndex { get; set; }
        /// <summary>
        /// Gets or sets the external identifier.
        /// </summary>
        /// <value>
        /// The external identifier. 
        /// </value>
        public short ExternalID { get; set; }
        /// <summary>
        /// Gets or sets the configuration identifier.
        /// </summary>
        /// <value>
        /// The configuration identifier.
        /// </value>
        public int ConfigID { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether sensor link externals are enabled. 
        /// </summary>
        /// <value>
        ///   <c>true</c> if sensor link externals are enabled; otherwise, <c>false</c>.
        /// </value>
        public bool UseLinkTable { get; set; }
        /// <summary>
        /// Gets or sets the operation ids.
        /// </summary>
        /// <value>
        /// The operation ids.
        /// </value>
        public List<ConversionId> OperationIDs {get;set; }
        /// <summary>
        /// Gets or sets the filter ids.
        /// </summary>
        /// <value>
        /// The filter ids.
        /// </value>
        public List<ConversionId> FilterIDs { get; set; }
        /// <summary>
        /// Gets or sets the conversion identifier. If not defined or not available: 255.
        /// </summary>
        /// <value>
        /// The conversion identifier.
        /// </value>
        public int ConversionID { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is virtual.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is virtual; otherwise, <c>false</c>.
        /// </value>
        public bool IsVirtual { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is fixed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is fixed; otherwise, <c>false</c>.
        /// </value>
        public bool IsFixed { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is status.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is status; otherwise, <c>false</c>.
        /// </value>
        public bool IsStatus { get; set; }
        public bool IsIndoorSignal { get; set; }
        public int SignalIndex { get; set; }
        public int SignalSpecIndex { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="MdObject"/> class.
        /// </summary>
        /// <param name="baseObject">The base object.</param>
        public MdObject(MdObject baseObject)
        {
            this.UnitIndex = baseObject.UnitIndex;
            this.LineIndex = baseObject.LineIndex;
            this.ExternalID = baseObject.ExternalID;
            this.ConfigID = baseObject.ConfigID;
            this.UseLinkTable = baseObject.UseLinkTable;
            // The lists are new but share their ConversionId items with baseObject, and
            // baseObject's lists must not be null.
            this.OperationIDs = baseObject.OperationIDs.ToList<ConversionId>();
            this.FilterIDs = baseObject.FilterIDs.ToList<ConversionId>();
            this.ConversionID = baseObject.ConversionID;
            this.IsVirtual = baseObject.IsVirtual;
            this.IsFixed = baseObject.IsFixed;
            this.IsStatus = baseObject.IsStatus;
            this.IsIndoorSignal = baseObject.IsIndoorSignal;
            this.SignalIndex = baseObject.SignalIndex;
            this.SignalSpecIndex = baseObject.SignalSpecIndex;
        }
        public MdObject()
        {
            FilterIDs = new List<ConversionId>();
            OperationIDs = new List<ConversionId>();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MdObject"/> class.
        /// </summary>
        /// <param name="objectNode">The object node.</param>
        public MdObject(XmlNode objectNode)
        {
            // The idxConfig, idxExternal, UnitIndex and LineIndex elements are required, and a
            // missing one throws. Values must fit in Int16 even though most properties are int.
            this.ConfigID = Convert.ToInt16(objectNode.SelectSingleNode("idxConfig").InnerText);
            this.ExternalID = Convert.ToInt16(objectNode.SelectSingleNode("idxExternal").InnerText);
            this.FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
            this.OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
            // ConversionID is not stored in XML, so every signal loaded from a file starts with
            // 255, meaning no conversion.
            this.ConversionID = 255;
            this.UnitIndex = Convert.ToInt16(objectNode.SelectSingleNode("UnitIndex").InnerText);
            this.LineIndex = Convert.ToInt16(objectNode.SelectSingleNode("LineIndex").InnerText);
            this.IsStatus = Convert.ToBoolean(objectNode.SelectSingleNode("IsStatus").InnerText);
            this.SignalIndex = Convert.ToInt32(objectNode.SelectSingleNode("SignalIndex").InnerText);
            this.SignalSpecIndex = Convert.ToInt32(objectNode.SelectSingleNode("SignalSpecIndex").InnerText);
            // Files without a Virtual element load as non-virtual and not fixed. When the element
            // is present, both attributes are required.
            XmlNode virtualNode = objectNode.SelectSingleNode("Virtual");
            if (virtualNode != null)
            {
                // UseLinkTable and IsIndoorSignal are not read here, so after loading they are
                // always false.
                this.IsVirtual = Convert.ToBoolean(virtualNode.Attributes["Status"].Value);
                this.IsFixed = Convert.ToBoolean(virtualNode.Attributes["Fixed"].Value);
            }
            else
            {
                this.IsVirtual = false;
                this.IsFixed = false;
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// To the XML.
        /// </summary>
        /// <param name="xDoc">The x document.</param>
        /// <returns></returns>
        internal XmlNode ToXML(XmlDocument xDoc)
        {
            // The Signal element's ID attribute duplicates idxConfig, and the loader reads only
            // the child element.
            XmlElement returnNode = xDoc.CreateElement("Signal");
            returnNode.SetAttribute("ID", ConfigID.ToString());
            XmlElement sNode = xDoc.CreateElement("idxConfig");
            sNode.InnerText = ConfigID.ToString();
            returnNode.AppendChild(sNode);
            sNode = xDoc.CreateElement("idxExternal");
            sNode.InnerText = ExternalID.ToString();
            returnNode.AppendChild(sNode);
            sNode = xDoc.CreateElement("IdxOperations");
            // The entries have the form "index,inverted" and are separated by ";". For example,
            // two operations, 3 non-inverted and 7 inverted, give "3,0;7,1". An empty list writes
            // an empty string.
            string sVal = "";
            for (int i = 0; i < OperationIDs.Count; i++)
            {
                sVal += OperationIDs[i].ConversionIndex;
                if (OperationIDs[i].IsInverted)
                {
                    sVal += ",1";
                }
                else
                {
                    sVal += ",0";
                }
                if (i != OperationIDs.Count - 1)
                {
                    sVal += ";";
                }
            }
            sNode.InnerText = sVal;
            returnNode.AppendChild(sNode);
            sNode = xDoc.CreateElement("IdxFilters");
            sVal = "";
            for (int i = 0; i < FilterIDs.Count; i++)
            {
                sVal += FilterIDs[i].ConversionIndex;
                if (FilterIDs[i].IsInverted)
                {
                    sVal += ",1";
                }
                else
                {
                    sVal += ",0";
                }
                if (i != FilterIDs.Count - 1)
                {
                    sVal += ";";
                }
            }
            sNode.InnerText = sVal;
            returnNode.AppendChild(sNode);
            returnNode = XmlUtils.CreateInnerTextElement(returnNode, "UnitIndex", UnitIndex.ToString(), xDoc);
            returnNode = XmlUtils.CreateInnerTextElement(returnNode, "LineIndex", LineIndex.ToString(), xDoc);
            returnNode = XmlUtils.CreateInnerTextElement(returnNode, "IsStatus", IsStatus.ToString(), xDoc);
            returnNode = XmlUtils.CreateInnerTextElement(returnNode, "SignalIndex", SignalIndex.ToString(), xDoc);
            returnNode = XmlUtils.CreateInnerTextElement(returnNode, "SignalSpecIndex", SignalSpecIndex.ToString(), xDoc);

            // The Virtual element is always written, so files produced here always go through the
            // attribute branch on load.
            sNode = xDoc.CreateElement("Virtual");
            sNode.SetAttribute("Status", IsVirtual.ToString());
            sNode.SetAttribute("Fixed", IsFixed.ToString());
            returnNode.AppendChild(sNode);

            return returnNode;
        }

        /// <summary>
        /// Generates the row.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="unit">The unit.</param>
        internal void GenerateRow(DataGridViewRow row, MdUnit unit)
        {
            // Cells are added in the order config ID, unit name, unit type, IU address, line, and
            // this must match the grid's column order.
            PopulateCellConfigID(row);
            if (unit != null)
            {
                PopulateCellUnitName(row, unit.Description);
            }
            else
            {
                PopulateCellUnitName(row, null);
            }
            PopulateCellUnitType(row, unit);
            PopulateCellIU(row, unit);
            PopulateCellLine(row);
        }


        /// <summary>
        /// Populates the cell unit type.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="unit">The unit.</param>
        private void PopulateCellUnitType(DataGridViewRow row, MdUnit unit)
        {

            DataGridViewCell cellUnitType = new DataGridViewTextBoxCell();
            // -1 in UnitIndex or IUAddress means no unit or no address, and it is shown as "-".
            if (this.UnitIndex == -1 || unit == null || unit.IUAddress == -1)
            {
                cellUnitType.Value = "-";

            }
            else
            {
                cellUnitType.Value = JalvirixMD.GetTypeTextFromIndex(unit.Type);
            }
            row.Cells.Add(cellUnitType);
            cellUnitType.ReadOnly = true;

        }
        /// <summary>
        /// Populates the cell line.
        /// </summary>
        /// <param name="row">The row.</param>
        private void PopulateCellLine(DataGridViewRow row)
        {
            DataGridViewCell cellLine = new DataGridViewTextBoxCell();
            if (this.LineIndex == -1)
            {
                cellLine.Value = "-";
            }
            else
            {
                // Line and unit numbers are shown starting at one. For example, LineIndex 0
                // appears as "Line 1".
                cellLine.Value = "Line " + (this.LineIndex + 1).ToString();
            }
            row.Cells.Add(cellLine);
            cellLine.ReadOnly = true;
        }
        /// <summary>
        /// Populates the cell uu.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="unit">The unit.</param>
        private void PopulateCellIU(DataGridViewRow row, MdUnit unit)
        {
            DataGridViewCell cellIU = new DataGridViewTextBoxCell();
            if (this.UnitIndex == -1 || unit == null || unit.IUAddress == -1)
            {
                cellIU.Value = "-";
            }
            else
            {
                cellIU.Value = unit.IUAddress.ToString();
            }
            row.Cells.Add(cellIU);
            cellIU.ReadOnly = true;
        }
        /// <summary>
        /// Populates the cell unit name.
        /// </summary>
        /// <param name="row">The row.</param>
        private void PopulateCellUnitName(DataGridViewRow row, string unitDescription)
        {
            DataGridViewCell cellUnitName = new DataGridViewTextBoxCell();
            if (this.UnitIndex == -1)
            {
                cellUnitName.Value = "-";
            }
            else if (!string.IsNullOrEmpty(unitDescription))
            {
                cellUnitName.Value = "Unit " + (this.UnitIndex + 1).ToString() + " - " + unitDescription;
            }
            else
            {
                cellUnitName.Value = "Unit " + (this.UnitIndex + 1).ToString();
            }
            row.Cells.Add(cellUnitName);
            cellUnitName.ReadOnly = true;
        }

        /// <summary>
        /// Populates the cell configuration identifier.
        /// </summary>
        /// <param name="row">The row.</param>
        private void PopulateCellConfigID(DataGridViewRow row)
        {
            DataGridViewCell cellId = new DataGridViewTextBoxCell();
            // The header holds the raw zero-based ConfigID, while the visible cell shows ConfigID
            // + 1.
            row.HeaderCell.Value = this.ConfigID.ToString();
            cellId.Value = (this.ConfigID + 1).ToString();
            cellId.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellId);
            cellId.ReadOnly = true;
        }

        /// <summary>
        /// Only status signals count as writeable.
        /// </summary>
        internal bool IsWriteable()
        {
            return this.IsStatus;
        }

        #endregion

    }

    /// <summary>
    /// Represents a multi det line. 
    /// </summary>
    public class MdLine
    {
        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MdLine"/> is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public bool Enabled { get; set; }
        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index { get; set; }
        /// <summary>
        /// Gets or sets the baudrate.
        /// </summary>
        /// <value>
        /// The baudrate.
        /// </value>
        public int Baudrate { get; set; }
        /// <summary>
        /// Gets or sets the data bits.
        /// </summary>
        /// <value>
        /// The data bits.
        /// </value>
        public int DataBits { get; set; }
        /// <summary>
        /// Gets or sets the parity.
        /// </summary>
        /// <value>
        /// The parity.
        /// </value>
        public int Parity { get; set; }
        /// <summary>
        /// Gets or sets the units list.
        /// </summary>
        /// <value>
        /// The units list.
        /// </value>
        public List<MdUnit> UnitsList { get; set; }
        /// <summary>
        /// Gets or sets the enabled unit list.
        /// </summary>
        /// <value>
        /// The enabled unit list.
        /// </value>
        public List<MdUnit> EnabledUnitList { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="MdLine"/> class.
        /// </summary>
        /// <param name="baseObject">The base object.</param>
        public MdLine(MdLine baseObject)
        {
            this.Enabled = baseObject.Enabled;
            this.Index = baseObject.Index;
            this.Baudrate = baseObject.Baudrate;
            this.DataBits = baseObject.DataBits;
            this.Parity = baseObject.Parity;
            // This makes new lists that hold the same MdUnit objects, so editing a unit through
            // the copy also changes the original.
            this.UnitsList = baseObject.UnitsList.ToList<MdUnit>();
            this.EnabledUnitList = baseObject.EnabledUnitList.ToList<MdUnit>();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MdLine"/> class.
        /// </summary>
        /// <param name="lineNode">The line node.</param>
        public MdLine(XmlNode lineNode, bool forceCreationAllUnits = false)
        {
            this.Index = Convert.ToInt32(lineNode.Attributes["Index"].Value);
            this.Enabled = Convert.ToBoolean(lineNode.Attributes["Enabled"].Value);
            this.Baudrate = Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(lineNode, "Baudrate", "9600"));
            this.DataBits = Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(lineNode, "DataBits", "8"));
            // When the Parity element is absent, 8 is used as the default, the same value as
            // DataBits.
            this.Parity = Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(lineNode, "Parity", "8"));
            ParseUnitsFromXML(lineNode.SelectSingleNode("UnitsList"));
            // forceCreationAllUnits pads the line up to 64 units, each new unit taking its list
            // position as its index. Lines that already have 64 or more units are left unchanged.
            if (forceCreationAllUnits == true && this.UnitsList.Count < 64) 
            {
                AddDefaultUnits();
            }
            // This stays empty until MountUnitsArray runs; the XML file does not store it.
            EnabledUnitList = new List<MdUnit>();
        }

        /// <summary>
        /// Adds the default units.
        /// </summary>
        private void AddDefaultUnits()
        {
            // This starts at the current count. If the saved units were not numbered 0..n-1, the
            // new units can repeat an existing Index.
            for (int i = this.UnitsList.Count; i < 64; i++)
            {
                this.UnitsList.Add(new MdUnit(i));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MdLine"/> class.
        /// </summary>
        public MdLine()
        {   
            UnitsList = new List<MdUnit>();
        }

        #endregion
        #region Functions


        /// <summary>
        /// Parses the units from XML.
        /// </summary>
        /// <param name="unitsXML">The units XML.</param>
        private void ParseUnitsFromXML(XmlNode unitsXML)
        {
            this.UnitsList = new List<MdUnit>();
            if (unitsXML != null)
            {
                foreach (XmlNode unitNode in unitsXML) 
                {
                    this.UnitsList.Add(new MdUnit(unitNode));
                }
            }
        }
        /// <summary>
        /// Tos the XML.
        /// </summary>
        /// <param name="xDoc">The x document.</param>
        /// <returns></returns>
        internal XmlNode ToXML(XmlDocument xDoc)
        {
            XmlElement returnNode = xDoc.CreateElement("Line");
            returnNode.SetAttribute("Index", this.Index.ToString());
            returnNode.SetAttribute("Enabled", this.Enabled.ToString());

            returnNode = XmlUtils.CreateInnerTextElement(returnNode, "Baudrate", this.Baudrate.ToString(), xDoc);
            returnNode = XmlUtils.CreateInnerTextElement(returnNode, "DataBits", this.DataBits.ToString(), xDoc);
            returnNode = XmlUtils.CreateInnerTextElement(returnNode, "Parity", this.Parity.ToString(), xDoc);

            XmlElement eUnits = xDoc.CreateElement("UnitsList");
            foreach (MdUnit u in this.UnitsList)
            {
                eUnits.AppendChild(u.ToXML(xDoc));
            }
            returnNode.AppendChild(eUnits);

            return returnNode;
        }

        internal List<XblElement> ToXBLNodeItem(List<MdObject> enabledObjects, Boolean consumptionEnabled)
        {
            List<XblElement> returnNode = new List<XblElement>();
            
            XblNode unitsNode = CreateIUnitsXBLNode(enabledObjects, consumptionEnabled);
            if (unitsNode != null)
            {
                returnNode.Add(unitsNode);
            }
            return returnNode;

        }

        private XblNode CreateIUnitsXBLNode(List<MdObject> enabledObjects, Boolean consumptionEnabled)
        {
            // The line node always contains the units array, even when it is empty. Because of
            // this, CreateIUnitsXBLNode never returns null, and ToXBLNodeItem always yields one
            // element.
            XblNode returnNode = new XblNode(2, 0, null, true);

            // The array size comes from EnabledUnitList, so MountUnitsArray must run first. If it
            // does not, the list built by the XML constructor is empty and no units are sent.
            XblArray unitsArray = new XblArray(1, 0, null, true, this.EnabledUnitList.Count);

            for (int i = 0; i < EnabledUnitList.Count; i++)
            {
                unitsArray.Items[i] = EnabledUnitList[i].ToXBLNodeItem(this.Index, enabledObjects, consumptionEnabled);
                // The array's length and data are updated after each item is filled, so the final
                // state reflects every unit.
                XBLParser.UpdateArrayLenghtAndData(ref unitsArray, i);
            }
            returnNode.Items.Add(unitsArray);

            return returnNode;
        }
        /// <summary>
        /// This rebuilds the enabled subset from scratch, so units disabled since the last call are
        /// removed, and the order follows UnitsList.
        /// </summary>
        internal void MountUnitsArray()
        {
            EnabledUnitList = new List<MdUnit>();
            foreach (MdUnit unit in (from x in UnitsList where (x.Enabled == true) select x))
            {
                EnabledUnitList.Add(unit);
            }
        }
        #endregion
    }
    /// <summary>
    /// Represents a Multi Det unit.
    /// </summary>
    public class MdUnit
    {
        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MdUnit"/> is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public bool Enabled { get; set; }
        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index { get; set; }
        /// <summary>
        /// Gets or sets the iu address.
        /// </summary>
        /// <value>
        /// The iu address.
        /// </value>
        public int IUAddress { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is master.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is master; otherwise, <c>false</c>.
        /// </value>
        public bool IsMaster { get; set; }
        /// <summary>
        /// Gets or sets the cc address.
        /// </summary>
        /// <value>
        /// The cc address.
        /// </value>
        public string CcAddress { get; set; }
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public MdUnitType Type { get; set; }
        /// <summary>
        /// -1 means no meter is assigned, and ToXBLNodeItem then leaves out the meter tag.
        /// MeterIndex is neither saved nor loaded in XML.
        /// </summary>
        public int MeterIndex { get; set; } = -1;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="MdUnit"/> class.
        /// </summary>
        /// <param name="baseObject">The base object.</param>
        public MdUnit(MdUnit baseObject)
        {
            this.Enabled = baseObject.Enabled;
            this.Index = baseObject.Index;
            this.IUAddress = baseObject.IUAddress;
            this.Description = baseObject.Description;
            this.IsMaster = baseObject.IsMaster;
            this.CcAddress = baseObject.CcAddress;
            this.Type = baseObject.Type;
            this.MeterIndex = baseObject.MeterIndex;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MdUnit"/> class.
        /// </summary>
        public MdUnit()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MdUnit"/> class.
        /// </summary>
        /// <param name="index">The index.</param>
        public MdUnit(int index)
        {
            this.Index = index;
            // The default address equals the list position, and the description is one-based. For
            // example, index 5 gets address 5 and the description "Indoor Unit 6".
            this.IUAddress = index;
            this.Description = "Indoor Unit " + (index + 1).ToString();
            this.CcAddress = "";
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MdUnit"/> class.
        /// </summary>
        /// <param name="unitNode">The unit node.</param>
        public MdUnit(XmlNode unitNode)
        {
            this.Index = Convert.ToInt32(unitNode.Attributes["Index"].Value);
            this.Enabled = Convert.ToBoolean(unitNode.Attributes["Enabled"].Value);
            this.Description = unitNode.Attributes["Description"].Value;
            this.Type = (MdUnitType)Convert.ToInt32(unitNode.Attributes["Type"].Value);
            this.IUAddress = Convert.ToInt32(unitNode.Attributes["IndoorUnit"].Value);
            this.IsMaster = Convert.ToBoolean(unitNode.Attributes["IsMaster"].Value);
            // CCAddress is optional for older files, but all the other attributes are required and
            // throw if they are missing.
            this.CcAddress = XmlUtils.GetAttributeWithDefault(unitNode, "CCAddress", string.Empty);
        }
        #endregion
        #region Functions
        /// <summary>
        /// Tos the XML.
        /// </summary>
        /// <param name="xDoc">The x document.</param>
        /// <returns></returns>
        internal XmlNode ToXML(XmlDocument xDoc)
        {
            XmlElement returnNode = xDoc.CreateElement("Unit");
            returnNode.SetAttribute("Index", this.Index.ToString());
            returnNode.SetAttribute("Enabled", this.Enabled.ToString());
            // Description must not be null here; only the XML and index constructors set it.
            returnNode.SetAttribute("Description", this.Description.ToString());
            returnNode.SetAttribute("Type", ((int)this.Type).ToString());
            returnNode.SetAttribute("IndoorUnit", this.IUAddress.ToString());
            returnNode.SetAttribute("IsMaster", this.IsMaster.ToString());
            if (string.IsNullOrEmpty(CcAddress))
            {
                returnNode.SetAttribute("CCAddress", string.Empty);
            }
            else
            {
                returnNode.SetAttribute("CCAddress", this.CcAddress.ToString());
            }
            return returnNode;
        }

        /// <summary>
        /// Creates the configuration row.
        /// </summary>
        /// <returns></returns>
        internal DataGridViewRow CreateConfigRow()
        {
            // The column order is enabled/name, IU address, type combo, description. The combo
            // value is the type text, not the enum value, so it has to match an item added by
            // PopulateTypesComboBox.
            DataGridViewRow newRow = new DataGridViewRow()
            {
                Cells =
            {
                new DataGridViewCheckAndTextCell() { Value = this.Enabled, Text = "Unit " + (Index + 1).ToString() },
                new DataGridViewTextBoxCell() { Value = this.IUAddress.ToString() }
                }
            };

            DataGridViewComboBoxCell comboboxUnit = new DataGridViewComboBoxCell();
            comboboxUnit.FlatStyle = FlatStyle.Flat;
            comboboxUnit = JalvirixMD.PopulateTypesComboBox(comboboxUnit);



            comboboxUnit.Value = JalvirixMD.GetTypeTextFromIndex(this.Type);
            newRow.Cells.Add(comboboxUnit);

            newRow.Cells.Add(new DataGridViewTextBoxCell() { Value = this.Description.ToString() });
            return newRow;
        }
        /// <summary>
        /// To the XBL node item.
        /// </summary>
        /// <param name="lineIndex">Index of the line.</param>
        /// <param name="enabledObjects">The enabled objects.</param>
        /// <returns></returns>
        internal List<XblElement> ToXBLNodeItem(int lineIndex, List<MdObject> enabledObjects, Boolean consumptionEnabled)
        {
            // The order of children is unit type (tag 1), address (tag 3), external IDs (tag 4),
            // conversions (tag 5), then the optional meter index (tag 6). Tags 4, 5 and 6 may be
            // absent.
            List<XblElement> returnList = new List<XblElement>();
            byte[] bUnitType = new byte[1];
            // Only the low byte of the type value is kept, so the type code must fit in one byte.
            bUnitType[0] = BitConverter.GetBytes((int)JalvirixMD.GetTypeByUnitType(this.Type))[0];
            XblNode returnNode = new XblNode(1, 1, bUnitType, false);
            byte[] idxBytes = JalvirixMD.ConvertIUIndexToRaw(this.IUAddress);
            returnList.Add(returnNode);
            XblNode idxNode = new XblNode(3, 1, idxBytes, false);
            returnList.Add(idxNode);
            XblNode externalNode = GetExternalIDsXBLNode(lineIndex, enabledObjects);
            if (externalNode != null)
            {
                returnList.Add(externalNode);
            }
            XblNode conversionsNode = GetConversionsXBLNode(lineIndex, enabledObjects);
            if (conversionsNode != null)
            {
                returnList.Add(conversionsNode);
            }
            // The meter index is sent only when consumption is enabled and a meter has been
            // assigned; -1 means no meter.
            if (consumptionEnabled && this.MeterIndex != -1)
            {
                byte[] bmeterIndex = new byte[1];
                // Only the low byte is written, so meter indexes above 255 wrap around. For
                // example, 256 becomes 0.
                bmeterIndex[0]= BitConverter.GetBytes(this.MeterIndex)[0];
                XblNode meterIndex = new XblNode(6, 1, bmeterIndex, false);
                returnList.Add(meterIndex);
            }
            return returnList;
        }

        private XblNode GetConversionsXBLNode(int lineIndex, List<MdObject> enabledObjects)
        {
            // Only status signals of this line and this unit feed the conversions node, and the
            // same filter is used for the external IDs node, so both nodes list the same signals.
            List<MdObject> elementsForNode = (from x in enabledObjects
                                              where (x.LineIndex == lineIndex && x.UnitIndex == this.Index && x.IsStatus == true)
                                              select x).ToList<MdObject>();
            // Sorting by SignalIndex makes the output order independent of the order of
            // enabledObjects; when two signals share a node number, the one with the lower
            // SignalIndex is the one that gets written.
            elementsForNode = elementsForNode.OrderBy(x => x.SignalIndex).ToList();
            XblNode returnNode = new XblNode(5, 0, null, true);
            for (int i = 0; i < elementsForNode.Count; i++)
            {
                // 255 means no conversion is defined for the signal, so it gets no child. A unit
                // whose status signals all have 255 returns null and the conversions node is left
                // out.
                if (elementsForNode[i].ConversionID != 255) 
                {
                    byte[] bConversion = new byte[1];
                    // Only the low byte of ConversionID is written. GetBytes is little-endian on
                    // Windows, so a value of 300 is sent as 44.
                    bConversion[0] = BitConverter.GetBytes(elementsForNode[i].ConversionID)[0];
                    int signalNodeNumber = JalvirixMD.GetSignalNodeNumber(elementsForNode[i].SignalIndex, true);
                    Boolean exists = false;
                    // Duplicate check. If a child with the same signal node number already exists,
                    // the later signal is dropped instead of emitting a second tag with that
                    // number.
                    foreach (XblElement node in returnNode.Items)
                    {
                        if (((XblNode)node).tagId == signalNodeNumber)
                        {
                            exists = true;
                            break;
                        }
                    }
                    if (!exists)
                    {
                        XblNode conversionNode = new XblNode((uint)signalNodeNumber, (uint)bConversion.Length, bConversion, false);
                        returnNode.Items.Add(conversionNode);
                    }
                    // This recomputes the container's length and data after each child is added,
                    // so the node stays consistent even if the loop exits early.
                    XBLParser.UpdateNodeLenghtAndData(ref returnNode);
                }
            }
            if (returnNode.Items.Count == 0)
            {
                return null;
            }
            return returnNode;
        }

        /// <summary>
        /// Gets the external i ds XBL node.
        /// </summary>
        /// <param name="lineIndex">Index of the line.</param>
        /// <param name="enabledObjects">The enabled objects.</param>
        /// <returns></returns>
        private XblNode GetExternalIDsXBLNode(int lineIndex, List<MdObject> enabledObjects)
        {
            // This uses the same filter as GetConversionsXBLNode. Signals that are not status
            // signals never get an external ID entry here.
            List<MdObject> elementsForNode = (from x in enabledObjects 
                                              where (x.LineIndex == lineIndex && x.UnitIndex == this.Index && x.IsStatus == true) 
                                                select x).ToList<MdObject>();

            elementsForNode = elementsForNode.OrderBy(x => x.SignalIndex).ToList();
            // Without status signals for this unit there is no external IDs node, and the caller
            // skips null.
            if (elementsForNode.Count == 0)
            {
                return null;
            }
            XblNode returnNode = new XblNode(4, 0, null, true);
            for (int i = 0; i < elementsForNode.Count; i++)
            {
                // UseLinkTable is passed along with the ID because it changes the bytes produced
                // for the external ID.
                byte[] eidBytes = JalvirixBinaryOps.GetExternalIdBytes(elementsForNode[i].ExternalID,elementsForNode[i].UseLinkTable);
                int signalNodeNumber = JalvirixMD.GetSignalNodeNumber(elementsForNode[i].SignalIndex, true);
                Boolean exists = false;
                // Duplicate node numbers keep the first signal in SignalIndex order. The others
                // are ignored without any message.
                foreach (XblElement node in returnNode.Items)
                {
                    if (((XblNode)node).tagId == signalNodeNumber)
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                {
                    XblNode externalIDNode = new XblNode((uint)signalNodeNumber, (uint)eidBytes.Length, eidBytes, false);
                    returnNode.Items.Add(externalIDNode);
                }
                XBLParser.UpdateNodeLenghtAndData(ref returnNode);
               
            }
            if (returnNode.Items.Count == 0)
            {
                return null;
            }
            return returnNode;
        }

        /// <summary>
        /// Gets the discover row.
        /// </summary>
        /// <returns></returns>
        internal DataGridViewRow GetDiscoverRow()
        {
            return new DataGridViewRow()
            {
                Cells =
                {
                    new DataGridViewCheckBoxCell()  { Value = this.Enabled },
                    new DataGridViewTextBoxCell()   { Value = this.IUAddress.ToString().PadLeft(2, '0')},
                    new DataGridViewTextBoxCell() { Value = JalvirixMD.GetTypeTextFromIndex(this.Type) }
                }
            };
        }
        #endregion
    }

    #endregion

}
