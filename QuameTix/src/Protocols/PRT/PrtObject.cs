using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.PRT
{
    /// <summary>
    /// This class represents the Dynamic Variable in PRT. Retains all data needed
    /// for a variable, and offers a few functions as well. It's the quivalnet of AbMapping project
    /// but for PRT.
    /// It can generate presetation and individual xml files, and also parsing the information from 
    /// EDS and config xml files.
    /// </summary>
    public class PrtObject
    {
        #region Properties

        /// <summary>
        /// External index of the dynamic variable (used for Ab project. PRT sets it to same as ConfigID).
        /// </summary>
        public short ExternalID { get; set; }

        /// <summary>
        /// The (configuration) index of the dynamic variable.
        /// </summary>
        public short ConfigID { get; set; }

        /// <summary>
        /// List of the operations used on the variable.
        /// </summary>
        public List<ConversionId> OperationIDs { get; set; }

        /// <summary>
        /// List of the filters used on the variable. 
        /// </summary>
        public List<ConversionId> FilterIDs { get; set; }

        // [DEPRECATED] Use LT conversion IDs
        /// <summary>
        /// Conversion ID
        /// </summary>
        public short ConversionID { get; set; }

        /// <summary>
        /// Should the output of the Header manage LTs (based on its IDs and opration direction) or just be regular signals
        /// </summary>
        public bool UseLinkTables { get; set; }

        /// <summary>
        /// Is the variable enabled (active)?
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// [DEPRECATED] Use LT ADIs
        /// </summary>
        public short AdiId { get; set; }

        /// <summary>
        /// Data-type used by this variable (E.g. Bool, int16, Float32)
        /// </summary>
        public AbDataType DataType { get; set; }

        /// <summary>
        /// The variables Direction (E.g. input or output).
        /// </summary>
        public PrtDirection Direction { get; set; }

        /// <summary>
        /// Is this variable used for cyclic or acyclic communication?
        /// </summary>
        public bool IsCyclic { get; set; }

        /// <summary>
        /// The offset index in bytes for this variable.
        /// </summary>
        public int InputByteOffset { get; set; }

        /// <summary>
        /// The offset index in bits for this variable.
        /// </summary>
        public int InputBitOffset  { get; set; }

        /// <summary>
        /// The offset index in bytes for this variable.
        /// </summary>
        public int OutputByteOffset { get; set; }

        /// <summary>
        /// The offset index in bits for this variable.
        /// </summary>
        public int OutputBitOffset { get; set; }

        /// <summary>
        /// (Human readable) name of the member.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Does this object use Minimum value (limits the user to input value)
        /// </summary>
        public bool UseMinValue { get; set; }

        /// <summary>
        /// Does this object use Maximum value (limits the user to input value)
        /// </summary>
        public bool UseMaxValue { get; set; }

        /// <summary>
        /// Does this object use Default value (default input at start).
        /// </summary>
        public bool UseDefValue { get; set; }

        /// <summary>
        /// The default value of the member.
        /// </summary>
        public float DefValue { get; set; }

        /// <summary>
        /// The Minumum allowed value for this member.
        /// </summary>
        public float MinValue { get; set; }

        /// <summary>
        /// The Maximum allowed value for this member.
        /// </summary>
        public float MaxValue { get; set; }

        /// <summary>
        /// Indicator that this should not be saved into Sensei.
        /// </summary>
        public bool IsVirtual { get; set; }

        /// <summary>
        /// Indicator saying this an object that is (only) setup, and is not meant as data. E.g Stats Settings.
        /// </summary>
        public bool IsGeneral { get; set; }

        /// <summary>
        /// Indicator that this is an fixed entry (Not editable)
        /// </summary>
        public bool IsFixed { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Copy constructor. The conversion lists are duplicated with ToList, so changing a copy's
        /// lists leaves the base's lists alone, though the list items themselves are shared. Null
        /// lists on the base throw. AdiId is not copied and stays 0.
        /// </summary>
        public PrtObject(PrtObject baseObject)
        {
            this.ConfigID = baseObject.ConfigID;
            this.ConversionID = baseObject.ConversionID;
            this.DataType = baseObject.DataType;
            this.DefValue = baseObject.DefValue;
            this.Direction = baseObject.Direction;
            this.ExternalID = baseObject.ExternalID;
            this.FilterIDs = baseObject.FilterIDs.ToList();
            this.InputBitOffset = baseObject.InputBitOffset;
            this.InputByteOffset = baseObject.InputByteOffset;
            this.IsCyclic = baseObject.IsCyclic;
            this.Enabled = baseObject.Enabled;
            this.IsFixed = baseObject.IsFixed;
            this.IsGeneral = baseObject.IsGeneral;
            this.IsVirtual = baseObject.IsVirtual;
            this.MaxValue = baseObject.MaxValue;
            this.MinValue = baseObject.MinValue;
            this.Name = baseObject.Name;
            this.OperationIDs = baseObject.OperationIDs.ToList();
            this.OutputBitOffset = baseObject.OutputBitOffset;
            this.OutputByteOffset = baseObject.OutputByteOffset;
            this.UseDefValue = baseObject.UseDefValue;
            this.UseLinkTables = baseObject.UseLinkTables;
            this.UseMaxValue = baseObject.UseMaxValue;
            this.UseMinValue = baseObject.UseMinValue;
        }

        /// <summary>
        /// Constructor for a standard AB Member.
        /// </summary>
        public PrtObject()
        {
            // After this constructor the two lists are never null.
            this.OperationIDs = new List<ConversionId>(); // Use IdxOperations for EXP rather than legacy single value
            this.FilterIDs = new List<ConversionId>();
        }

        /// <summary>
        /// Xml Node constructor for a variable.
        /// </summary>
        /// <param name="objectNode">An xml node representing an EIP object.</param>
        public PrtObject(XmlNode objectNode)
        {
            this.ConfigID = Convert.ToInt16(objectNode.SelectSingleNode("IdxConfig").InnerText);
            this.ExternalID = Convert.ToInt16(objectNode.SelectSingleNode("IdxExternal").InnerText);
            this.UseLinkTables = false;

            // Conversions
            this.FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
            this.OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
            this.ConversionID = -1; // Use NEW IDs List

            this.DataType = (AbDataType)(Convert.ToInt32(objectNode.SelectSingleNode("DataType").InnerText));
            this.Direction = (PrtDirection)(Convert.ToInt16(objectNode.SelectSingleNode("Direction").InnerText));
            this.IsCyclic = Convert.ToBoolean(objectNode.SelectSingleNode("Cyclic").InnerText);
            this.MinValue = Convert.ToSingle(objectNode.SelectSingleNode("MinValue").InnerText);
            this.MaxValue = Convert.ToSingle(objectNode.SelectSingleNode("MaxValue").InnerText);
            this.DefValue = Convert.ToSingle(objectNode.SelectSingleNode("Default").InnerText);

            this.OutputByteOffset = -1;
            this.OutputBitOffset = -1;
            this.InputByteOffset = -1;
            this.InputBitOffset = -1;

            // Is Virtual?
            var virtualNode = objectNode.SelectSingleNode("Virtual");
            if (virtualNode != null)
            {
                // When Virtual is present, Status and Fixed must exist, while General is optional.
                this.IsVirtual = Convert.ToBoolean(virtualNode.Attributes["Status"].Value);

                this.IsFixed = Convert.ToBoolean(virtualNode.Attributes["Fixed"].Value);

                if (virtualNode.Attributes["General"] != null)
                {
                    this.IsGeneral = Convert.ToBoolean(virtualNode.Attributes["General"].Value);
                }
            }
            else
            {
                this.IsVirtual = false;
                this.IsFixed = false;
            }
        }
        #endregion

        #region Public and Internal functions
        /// <summary>
        /// Writes the layout the XML constructor reads back. Conversion lists become
        /// "index,inverted" pairs joined by ";", e.g. "3,0;7,1", or an empty string for an empty
        /// list. Floats use the current culture on both write and read. Enabled and the offsets are
        /// not written.
        /// </summary>
        internal XmlNode ToXML(XmlDocument xDoc)
        {
            XmlElement returnNode = xDoc.CreateElement("PRTObject");
            returnNode.SetAttribute("ID", this.ConfigID.ToString());
            XmlElement attribute = xDoc.CreateElement("IdxConfig");
            attribute.InnerText = ConfigID.ToString();
            returnNode.AppendChild(attribute);
            attribute = xDoc.CreateElement("IdxExternal");
            attribute.InnerText = ExternalID.ToString();
            returnNode.AppendChild(attribute);
            attribute = xDoc.CreateElement("IdxOperations");
            string opString = "";
            for (int i = 0; i < OperationIDs.Count; i++)
            {
                opString += OperationIDs[i].ConversionIndex.ToString();
                if (OperationIDs[i].IsInverted)
                    opString += ",1";
                else
                    opString += ",0";
                if (i != OperationIDs.Count - 1)
                    opString += ";";
            }
            attribute.InnerText = opString;
            returnNode.AppendChild(attribute);
            attribute = xDoc.CreateElement("IdxFilters");
            opString = "";
            for (int i = 0; i < FilterIDs.Count; i++)
            {
                opString += FilterIDs[i].ConversionIndex.ToString();
                if (FilterIDs[i].IsInverted)
                    opString += ",1";
                else
                    opString += ",0";
                if (i != FilterIDs.Count - 1)
                    opString += ";";
            }
            attribute.InnerText = opString;
            returnNode.AppendChild(attribute);

            XmlElement attribute2 = xDoc.CreateElement("DataType");
            attribute2.InnerText = ((int)this.DataType).ToString();
            returnNode.AppendChild(attribute2);

            attribute2 = xDoc.CreateElement("Direction");
            attribute2.InnerText = ((int)this.Direction).ToString();
            returnNode.AppendChild(attribute2);

            attribute2 = xDoc.CreateElement("MinValue");
            attribute2.InnerText = this.MinValue.ToString();
            returnNode.AppendChild(attribute2);

            attribute2 = xDoc.CreateElement("MaxValue");
            attribute2.InnerText = this.MaxValue.ToString();
            returnNode.AppendChild(attribute2);

            attribute2 = xDoc.CreateElement("Default");
            attribute2.InnerText = this.DefValue.ToString();
            returnNode.AppendChild(attribute2);

            attribute2 = xDoc.CreateElement("Cyclic");
            attribute2.InnerText = this.IsCyclic.ToString();
            returnNode.AppendChild(attribute2);

            attribute2 = xDoc.CreateElement("Virtual");
            attribute2.SetAttribute("Status", this.IsVirtual.ToString());
            attribute2.SetAttribute("Fixed", this.IsFixed.ToString());
            attribute2.SetAttribute("General", this.IsGeneral.ToString());
            returnNode.AppendChild(attribute2);

            return returnNode;
        }

        /// <summary>
        /// This function takes a pre-created datagridview row and customizes its cells to show data.
        /// </summary>
        /// <param name="row">A predefined DataGridViewRow.</param>
        internal void GenerateRow(DataGridViewRow row)
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            row.HeaderCell.Value = ConfigID.ToString();
            // The visible number is one-based, while the row header keeps the zero-based ConfigID.
            cell.Value = (ConfigID + 1).ToString();
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cell);
            cell.ReadOnly = true;

            DataGridViewComboBoxCell cellCombo = new DataGridViewComboBoxCell();
            cellCombo = JalvirixPrt.AddPRTTypesToCombo(cellCombo);

            cellCombo.DropDownWidth = 250;
            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            // The value must equal one of the combo items exactly for the grid to display it.
            cellCombo.Value = JalvirixAb.ConvertDataTypeToString(this.DataType);
            row.Cells.Add(cellCombo);
            cellCombo.ReadOnly = true;

            cellCombo = new DataGridViewComboBoxCell();
            cellCombo = JalvirixPrt.AddPRTDirectionToCombo(cellCombo);

            cellCombo.DropDownWidth = 100;
            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cellCombo.Value = JalvirixPrt.ConvertDirectionToString(this.Direction);
            row.Cells.Add(cellCombo);
            cellCombo.ReadOnly = true;

            cell = new DataGridViewCheckBoxCell();
            cell.Value = this.IsCyclic;
            cell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            row.Cells.Add(cell);
            // Of these cells, only the cyclic checkbox is editable.
            cell.ReadOnly = false;

            cell = new DataGridViewTextBoxCell();
            cell.Value = JalvirixPrt.GetStringFromValue(InputByteOffset);
            row.Cells.Add(cell);
            cell.ReadOnly = true;

            cell = new DataGridViewTextBoxCell();
            cell.Value = JalvirixPrt.GetStringFromValue(InputBitOffset);
            row.Cells.Add(cell);
            cell.ReadOnly = true;

            cell = new DataGridViewTextBoxCell();
            cell.Value = JalvirixPrt.GetStringFromValue(OutputByteOffset);
            row.Cells.Add(cell);
            cell.ReadOnly = true;

            cell = new DataGridViewTextBoxCell();
            cell.Value = JalvirixPrt.GetStringFromValue(OutputBitOffset);
            row.Cells.Add(cell);
            cell.ReadOnly = true;

        }

        /// <summary>
        /// UINT16 is 2, the bool types are 1, and FLOAT and any unlisted type are 4. In 32-bit
        /// alignment a UINT16 still takes 4 bytes of layout, but this returns 2.
        /// </summary>
        internal int GetBytesSize()
        {
            //According to given datatype, returns the needed byte size for this object
            int size = 4;
            switch (this.DataType)
            {
                case AbDataType.ABP_UINT16:
                    size = 2;
                    break;

                case AbDataType.ABP_BOOL:
                case AbDataType.ABP_BIT1:
                    size = 1;
                    break;

                case AbDataType.ABP_FLOAT:
                    size = 4;
                    break;
            }
            return size;
        }
        #endregion
    }
}
