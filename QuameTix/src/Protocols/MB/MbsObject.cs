/*
 * Models one Modbus signal's settings and moves them between three forms: XML (the XmlNode
 * constructor reads the elements ToXml writes), a list of tagged binary nodes built by
 * GenerateXblItem, and a DataGridView row built by either GenerateRow overload. The parameterless
 * constructor gives an empty object with -1 markers, and the copy constructor gives a duplicate
 * with its own operation and filter lists. A Bit, StringLength or SlaveIndex marker of -1, or a
 * ConversionID of 255, drops the matching optional binary node. Building a row can change the
 * object itself, because Format and StringLength may be reset before they are shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using QuameTix.Common;
using QuameTix.Protocols.MB.Internal;

namespace QuameTix.Protocols.MB
{
    public class MbsObject
    {
        /// <summary>
        /// Used as the input limit of the description and bit cells in both GenerateRow overloads.
        /// </summary>
        private const int MAX_STRING_LENGTH = 128;
        /// <summary>
        /// Passed as MaxValue to the auto-enumeration handler when an address button is clicked;
        /// start 0, step 1.
        /// </summary>
        private const int MAX_ADDRESS_VALUE = 20000;

        public string Description { get; set; }
        public int ExternalID { get; set; }
        public int ConfigID { get; set; }
        public bool UseLinkTables { get; set; }
        public bool IsEnabled { get; set; }
        public int DataLength { get; set; }
        public MbmObjectType Format { get; set; }
        public int Address { get; set; }
        public int Bit { get; set; }
        public MbsReadWrite ReadWrite { get; set; }
        public int StringLength { get; set; }
        public int SlaveIndex { get; set; }

        /// <summary>
        /// ToXml writes this list as "index,flag;index,flag". The copy constructor gives each copy
        /// a new list, so adding to or removing from one object's list leaves the other's list as
        /// it was.
        /// </summary>
        public List<ConversionId> OperationIDs { get;  set; }
        public List<ConversionId> FilterIDs { get;  set; }
        public int ConversionID { get; set; }
        public bool IsVirtual { get; set; }
        public bool IsFixed { get; set; }
        public bool IsGeneral { get; set; }
        public int GatewayIndex { get; set; }

        /// <summary>
        /// Read/write codes as the signal tables pass them: read only and read/write.
        /// </summary>
        public enum enumRW
        {
            /// <summary>
            /// The values come straight from MbsReadWrite, so a cast between the two enums keeps
            /// the number.
            /// </summary>
            RO = MbsReadWrite.READ,
            RW = MbsReadWrite.READWRITE
        }

        /// <summary>
        /// Bit value of a signal that is not a single bit of its register.
        /// </summary>
        public enum enumBitNA
        {
            /// <summary>
            /// GenerateXblItem tests for this same -1 and writes no bit node when it finds it.
            /// </summary>
            NA = -1
        }

        /// <summary>
        /// Copies every property, UseLinkTables and GatewayIndex included. FilterIDs and
        /// OperationIDs go through ToList, so a null list in baseObject throws
        /// ArgumentNullException.
        /// </summary>
        public MbsObject(MbsObject baseObject)
        {
            this.Address = baseObject.Address;
            this.Bit = baseObject.Bit;
            this.ConfigID = baseObject.ConfigID;
            this.ConversionID = baseObject.ConversionID;
            this.DataLength = baseObject.DataLength;
            this.Description = baseObject.Description;
            this.ExternalID = baseObject.ExternalID;
            this.FilterIDs = baseObject.FilterIDs.ToList();
            this.Format = baseObject.Format;
            this.IsEnabled = baseObject.IsEnabled;
            this.IsFixed = baseObject.IsFixed;
            this.IsGeneral = baseObject.IsGeneral;
            this.IsVirtual = baseObject.IsVirtual;
            this.OperationIDs = baseObject.OperationIDs.ToList();
            this.ReadWrite = baseObject.ReadWrite;
            this.UseLinkTables = baseObject.UseLinkTables;
            this.StringLength = baseObject.StringLength;
            this.GatewayIndex = baseObject.GatewayIndex;
            this.SlaveIndex = baseObject.SlaveIndex;
        }

        /// <summary>
        /// StringLength, GatewayIndex and SlaveIndex start at the -1 "unset" marker. Bit starts at
        /// 0, not -1, and ConversionID starts at 0, not 255, so GenerateXblItem writes both of
        /// their nodes for a new object unless they are set. Description stays null.
        /// </summary>
        public MbsObject()
        {
            this.OperationIDs = new List<ConversionId>();
            this.FilterIDs = new List<ConversionId>();
            this.StringLength = -1;
            this.GatewayIndex = -1;
            this.SlaveIndex = -1;
        }

        // Reconstruct Signal from XML
        public MbsObject(XmlNode objectNode)
        {
            // Each required element must be present: SelectSingleNode returns null for a missing
            // one, and reading InnerText then throws. Int16 parsing also throws OverflowException
            // above 32767. Address is the only value read as Int32.
            this.ConfigID = Convert.ToInt16(objectNode.SelectSingleNode("idxConfig").InnerText);
            this.ExternalID = Convert.ToInt16(objectNode.SelectSingleNode("idxExternal").InnerText);
            this.IsEnabled = Convert.ToBoolean(objectNode.SelectSingleNode("isEnabled").InnerText);
            // Filter and operation strings use the "index,flag;index,flag" format that ToXml
            // writes.
            this.FilterIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxFilters").InnerText);
            this.OperationIDs = JalvirixConversion.ParseConversionIDs(objectNode.SelectSingleNode("IdxOperations").InnerText);
            // ConversionID is not stored in the XML. 255 is the marker that makes GenerateXblItem
            // leave out node 8.
            this.ConversionID = 255;
            this.Description = objectNode.SelectSingleNode("Description").InnerText;
            this.DataLength = Convert.ToInt16(objectNode.SelectSingleNode("LenBits").InnerText);
            // The stored number is the one ToXml writes as (int)Format, and it is turned back into
            // the enum through the format lookup.
            this.Format = IntesisMb.GetFormatFromIndex(Convert.ToInt16(objectNode.SelectSingleNode("Format").InnerText));
            this.Bit = Convert.ToInt16(objectNode.SelectSingleNode("Bit").InnerText);
            this.Address = Convert.ToInt32(objectNode.SelectSingleNode("Address").InnerText);
            this.ReadWrite = (MbsReadWrite)Convert.ToInt16(objectNode.SelectSingleNode("ReadWrite").InnerText);
            // These three elements are optional and fall back to -1. Files without them still
            // load, and GenerateXblItem then leaves out the string-length and slave nodes.
            this.StringLength = XmlUtils.GetInnerTextWithDefault(objectNode, "StringLength", -1);
            this.SlaveIndex = XmlUtils.GetInnerTextWithDefault(objectNode, "SlaveIndex", -1);
            this.GatewayIndex = XmlUtils.GetInnerTextWithDefault(objectNode, "GatewayIndex", -1);

            // The Virtual element is optional. When it is present, Status and Fixed are required
            // attributes. General may be missing, and IsGeneral then keeps its default of false.
            XmlNode virtualNode = objectNode.SelectSingleNode("Virtual");

            if (virtualNode != null)
            {
                this.IsVirtual = Convert.ToBoolean(virtualNode.Attributes["Status"].Value);
                this.IsFixed = Convert.ToBoolean(virtualNode.Attributes["Fixed"].Value);
                if (virtualNode.Attributes["General"] != null)
                    this.IsGeneral = Convert.ToBoolean(virtualNode.Attributes["General"].Value);
            }
            else
            {
                this.IsVirtual = false;
                this.IsFixed = false;
            }

            // Ensure format is correct for 1 bit datalengths (10.4)
            if (DataLength == 1)
            {
                // A 1-bit length is read back as a 16-bit unsigned value. After loading,
                // DataLength is never 1, so the row's format cell is not locked by the DataLength
                // == 1 rule.
                DataLength = 16;
                Format = MbmObjectType.UNSIGNED;
            }
        }

        /// <summary>
        /// Builds a Signal element whose child names match what the XmlNode constructor reads, plus
        /// an ID attribute that holds ConfigID. ConversionID and UseLinkTables are not written.
        /// </summary>
        public XmlNode ToXml(XmlDocument xDoc)
        {
            XmlElement xSignal = xDoc.CreateElement("Signal");
            xSignal.SetAttribute("ID", this.ConfigID.ToString());

            XmlElement xIsEnabled = xDoc.CreateElement("isEnabled");
            xIsEnabled.InnerText = this.IsEnabled.ToString();
            xSignal.AppendChild(xIsEnabled);

            XmlElement xExternalId = xDoc.CreateElement("idxConfig");
            xExternalId.InnerText = this.ConfigID.ToString();
            xSignal.AppendChild(xExternalId);

            xExternalId = xDoc.CreateElement("idxExternal");
            xExternalId.InnerText = this.ExternalID.ToString();
            xSignal.AppendChild(xExternalId);

            xExternalId = xDoc.CreateElement("IdxOperations");
            StringBuilder operations = new StringBuilder();
            // Example: two entries, index 3 inverted and index 7 not, give "3,1;7,0". The
            // separator goes only between entries, and an empty list gives empty text.
            for (int i = 0; i < this.OperationIDs.Count; i++)
            {
                operations.Append(OperationIDs[i].ConversionIndex.ToString());
                operations.Append(OperationIDs[i].IsInverted ? ",1" : ",0");
                if (i != this.OperationIDs.Count - 1)
                    operations.Append(";");
            }
            xExternalId.InnerText = operations.ToString();
            xSignal.AppendChild(xExternalId);

            xExternalId = xDoc.CreateElement("IdxFilters");
            StringBuilder filters = new StringBuilder();
            for (int i = 0; i < this.FilterIDs.Count; i++)
            {
                filters.Append(FilterIDs[i].ConversionIndex.ToString());
                filters.Append(FilterIDs[i].IsInverted ? ",1" : ",0");
                if (i != this.FilterIDs.Count - 1)
                    filters.Append(";");
            }
            xExternalId.InnerText = filters.ToString();
            xSignal.AppendChild(xExternalId);

            XmlElement xDescription = xDoc.CreateElement("Description");
            xDescription.InnerText = this.Description;
            xSignal.AppendChild(xDescription);

            XmlElement xLenBits = xDoc.CreateElement("LenBits");
            xLenBits.InnerText = this.DataLength.ToString();
            xSignal.AppendChild(xLenBits);

            XmlElement xFormat = xDoc.CreateElement("Format");
            xFormat.InnerText = ((int)this.Format).ToString();
            xSignal.AppendChild(xFormat);

            XmlElement xBit = xDoc.CreateElement("Bit");
            xBit.InnerText = this.Bit.ToString();
            xSignal.AppendChild(xBit);

            XmlElement xAddress = xDoc.CreateElement("Address");
            xAddress.InnerText = this.Address.ToString();
            xSignal.AppendChild(xAddress);

            XmlElement xReadWrite = xDoc.CreateElement("ReadWrite");
            xReadWrite.InnerText = ((int)this.ReadWrite).ToString();
            xSignal.AppendChild(xReadWrite);

            XmlElement xStringLength = xDoc.CreateElement("StringLength");
            xStringLength.InnerText = this.StringLength.ToString();
            xSignal.AppendChild(xStringLength);

            XmlElement xSlaveIndex = xDoc.CreateElement("SlaveIndex");
            xSlaveIndex.InnerText = this.SlaveIndex.ToString();
            xSignal.AppendChild(xSlaveIndex);

            XmlElement xGatewayIndex = xDoc.CreateElement("GatewayIndex");
            xGatewayIndex.InnerText = this.GatewayIndex.ToString();
            xSignal.AppendChild(xGatewayIndex);

            // Virtual is always written with all three attributes, so reloading always sets
            // IsGeneral from the file.
            XmlElement xVirtual = xDoc.CreateElement("Virtual");
            xVirtual.SetAttribute("Status", this.IsVirtual.ToString());
            xVirtual.SetAttribute("Fixed", this.IsFixed.ToString());
            xVirtual.SetAttribute("General", this.IsGeneral.ToString());
            xSignal.AppendChild(xVirtual);

            return xSignal;
        }

        /// <summary>
        /// Builds the binary form as a list of tag, length and value nodes. DataLength, Format,
        /// address, read/write, external ID and ConfigID are always added, in that order. Bit,
        /// ConversionID, StringLength and SlaveIndex are added only when set. Description,
        /// IsEnabled and GatewayIndex never appear.
        /// </summary>
        internal List<XblElement> GenerateXblItem(ModbusBase registerBase = ModbusBase.BASE_0)
        {
            List<XblElement> xbl = new List<XblElement>();

            // This is always present, no filters
            byte[] bytes = new byte[1];
            // Only the first byte of the value is kept, which is the low byte on a little-endian
            // host. DataLength 16 gives 0x10, and a value above 255 loses its high bits.
            Buffer.BlockCopy(BitConverter.GetBytes((uint)this.DataLength), 0, bytes, 0, 1);
            XblNode node1 = new XblNode(1, (uint)bytes.Length, bytes);
            xbl.Add(node1);

            bytes = new byte[1];
            Buffer.BlockCopy(BitConverter.GetBytes((uint)this.Format), 0, bytes, 0, 1);
            XblNode node2 = new XblNode(2, (uint)bytes.Length, bytes);
            xbl.Add(node2);

            // -1 is the enumBitNA.NA value, so a signal that is not a single bit gets no bit node.
            if (this.Bit != -1)
            {
                bytes = new byte[1];
                Buffer.BlockCopy(BitConverter.GetBytes((uint)this.Bit), 0, bytes, 0, 1);
                XblNode node3 = new XblNode(3, (uint)bytes.Length, bytes);
                xbl.Add(node3);
            }

            bytes = new byte[2];
            // In base-1 mode the written address is one lower than the stored one, which is left
            // as it is; the mask to UInt16 keeps only the low 16 bits.
            int address = this.Address;
            if (registerBase == ModbusBase.BASE_1)
                address -= 1;
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)address)), 0, bytes, 0, 2);

            // The two-byte value is shortened when its leading byte is zero. For example, bytes
            // {0x00, 0x63} become {0x63}, and the node length becomes 1.
            if (bytes[0] == 0x00)
            {
                bytes[0] = bytes[1];
                Array.Resize(ref bytes, 1);
            }

            XblNode node4 = new XblNode((uint)MbsParamTags.REG_ADDRESS, (uint)bytes.Length, bytes);
            xbl.Add(node4);

            bytes = new byte[1];
            // The written byte is the enum's number plus one, so an enum value of 0 goes out as 1.
            Buffer.BlockCopy(BitConverter.GetBytes((uint)this.ReadWrite + 1), 0, bytes, 0, 1);
            XblNode node5 = new XblNode((uint)MbsParamTags.KNX_RW, (uint)bytes.Length, bytes);
            xbl.Add(node5);

            // Length and layout of the external ID come from JalvirixBinaryOps and depend on
            // UseLinkTables.
            bytes = JalvirixBinaryOps.GetExternalIdBytes(this.ExternalID, this.UseLinkTables);
            
            XblNode node6 = new XblNode(6, (uint)bytes.Length, bytes);
            xbl.Add(node6);

            bytes = new byte[2];
            // ConfigID goes through the same two-byte order and leading-zero shortening as the
            // address.
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt16)this.ConfigID)), 0, bytes, 0, 2);
            if (bytes[0] == 0x00)
            {
                bytes[0] = bytes[1];
                Array.Resize(ref bytes, 1);
            }
            XblNode node7 = new XblNode((uint)MbsParamTags.KNX_ENABLED, (uint)bytes.Length, bytes);
            xbl.Add(node7);

            if (this.ConversionID != 255)
            {
                bytes = new byte[1];
                // Only the first byte of the Int32 is kept.
                bytes[0] = BitConverter.GetBytes(ConversionID)[0];
                XblNode node8 = new XblNode(8, 1, bytes);
                xbl.Add(node8);
            }

            // String Length, optional
            if (Format == MbmObjectType.STRING && StringLength > 0)
            {
                // Added only for the STRING format with a length above zero, so both the -1 marker
                // and 0 leave it out.
                bytes = new byte[1];
                Buffer.BlockCopy(BitConverter.GetBytes((uint)this.StringLength), 0, bytes, 0, 1);
                XblNode node9 = new XblNode(9, (uint)bytes.Length, bytes);
                xbl.Add(node9);

            }
            
            // RTU Index, optional at creation, but required later in the lifecycle.
            if (this.SlaveIndex != -1)
            {
                // Added only once a slave index has been assigned.
                bytes = new byte[1];
                Buffer.BlockCopy(BitConverter.GetBytes((uint)this.SlaveIndex), 0, bytes, 0, 1);
                XblNode node11 = new XblNode(11, (uint)bytes.Length, bytes);
                xbl.Add(node11);
            }

            return xbl;
        }

        /// <summary>
        /// True when the length is locked, either because the format fixes it (BITFIELDS, STRING)
        /// or because the signal is marked fixed.
        /// </summary>
        internal bool IsFixedDataLength()
        {
            if (Format == MbmObjectType.BITFIELDS || Format == MbmObjectType.STRING || IsFixed)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The -1 marker is shown as "-" rather than as a number.
        /// </summary>
        internal object GetDataLengthComboValue()
        {
            if (DataLength == -1)
                return "-";
            else
                return DataLength.ToString();
        }

        /// <summary>
        /// When string format is unavailable, this resets StringLength to -1 on the object itself,
        /// not just in the display. A later ToXml or GenerateXblItem then treats the length as
        /// unset.
        /// </summary>
        internal object GetStringLengthComboValue(bool stringFormatAvailable)
        {
            if (!stringFormatAvailable)
                StringLength = -1;

            if (StringLength == -1)
                return "-";
            else
                return StringLength.ToString();
        }

        // StringLength is a user-selectable value
        internal DataGridViewComboBoxCell PopulateStringLengthCombo(DataGridViewComboBoxCell cellCombo)
        {
            // The items here are the only choices offered; "-" stands for the -1 marker that
            // GetStringLengthComboValue returns.
            cellCombo.Items.Add("-");
            cellCombo.Items.Add("20");
            cellCombo.Items.Add("26");
            return cellCombo;
        }

        /// <summary>
        /// Cells are added in a fixed order: index, enabled, description, length, format, address
        /// button, bit, read/write and string length. The grid's columns must be in the same order.
        /// Format and StringLength may be rewritten on the object while the row is built.
        /// </summary>
        internal void GenerateRow(ref DataGridViewRow row, EventHandler AutoEnumRegistersHandler, bool stringFormatAvailable = false)
        {
            DataGridViewCell cellText = new DataGridViewTextBoxCell();
            DataGridViewOptionsButtonCell cellButton = new DataGridViewOptionsButtonCell();

            // The header shows the zero-based ConfigID, and the first cell shows it one-based; for
            // example, ConfigID 0 gives header "0" and cell "1".
            row.HeaderCell.Value = this.ConfigID.ToString();
            cellText.Value = (this.ConfigID + 1).ToString();
            cellText.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellText);
            (cellText as DataGridViewTextBoxCell).ReadOnly = true;

            DataGridViewCheckBoxCell cellCheck = new DataGridViewCheckBoxCell();
            cellCheck.Value = this.IsEnabled;
            cellCheck.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            row.Cells.Add(cellCheck);

            DataGridViewTextBoxCell cellText2 = new DataGridViewTextBoxCell();
            // Description must not be null here, because calling ToString on null throws.
            cellText2.Value = this.Description.ToString();
            cellText2.MaxInputLength = MAX_STRING_LENGTH;
            row.Cells.Add(cellText2);
            cellText2.ReadOnly = IsFixed;

            DataGridViewComboBoxCell cellCombo = new DataGridViewComboBoxCell();
            cellCombo.DropDownWidth = 50;
            cellCombo = IntesisMb.PopulateDataLengthComboBox(cellCombo, true, false);
            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cellCombo.Value = this.DataLength.ToString();
            row.Cells.Add(cellCombo);
            // Length is locked for BITFIELDS and for fixed signals.
            cellCombo.ReadOnly = Format == MbmObjectType.BITFIELDS || IsFixed;

            cellCombo = new DataGridViewComboBoxCell();
            cellCombo.DropDownWidth = 50;
            cellCombo = IntesisMb.PopulateFormatComboBox(cellCombo, true, IsFixed, stringFormatAvailable);
            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            // This changes the object itself: a STRING signal becomes NO_FORMAT when string format
            // is unavailable. It must run before the format value is looked up on the next line.
            if (Format == MbmObjectType.STRING && !stringFormatAvailable)
                Format = MbmObjectType.NO_FORMAT;
            cellCombo.Value = IntesisMb.GetFormatStringFromIndex(this.Format);
            row.Cells.Add(cellCombo);
            // Length 1 locks the format cell, but objects loaded from XML never have length 1.
            cellCombo.ReadOnly = DataLength == 1 || IsFixed;

            // The lambda captures the cellButton variable, which from here on refers to this new
            // cell. Setting its Tag before calling the handler tells the handler which row's
            // address button was clicked.
            cellButton = new DataGridViewOptionsButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    // Flag this one as specific
                    cellButton.Tag = true;
                    AutoEnumRegistersHandler(new AutoEnumStruct() { Increment = 1, StartIndex = 0, MaxValue = MAX_ADDRESS_VALUE }, e);
                }
            };
            // The address is shown as stored, whatever the register base.
            cellButton.Value = this.Address.ToString();
            cellButton.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellButton);

            cellText = new DataGridViewTextBoxCell();
            cellText.Value = this.Bit.ToString();
            (cellText as DataGridViewTextBoxCell).MaxInputLength = MAX_STRING_LENGTH;
            cellText.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellText);
            (cellText as DataGridViewTextBoxCell).ReadOnly = IsFixed || this.Format != MbmObjectType.BITFIELDS;
            // The real bit number is replaced by "-" unless the format is BITFIELDS, which is also
            // the only case where the cell is editable.
            if (Format != MbmObjectType.BITFIELDS)
                cellText.Value = "-";

            cellCombo = new DataGridViewComboBoxCell();
            cellCombo.DropDownWidth = 50;
            cellCombo = IntesisMb.PopulateReadWriteComboBoxMBS(cellCombo);
            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cellCombo.Value = IntesisMb.GetRWFromIndexMBS(this.ReadWrite);
            row.Cells.Add(cellCombo);
            if (IsFixed)
                cellCombo.ReadOnly = true;

            cellCombo = new DataGridViewComboBoxCell();
            cellCombo.DropDownWidth = 50;
            cellCombo = PopulateStringLengthCombo(cellCombo);
            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            // Must come after the format check above: this call can clear StringLength when string
            // format is unavailable.
            cellCombo.Value = GetStringLengthComboValue(stringFormatAvailable);
            row.Cells.Add(cellCombo);
            if (Format != MbmObjectType.STRING || IsFixed)
                cellCombo.ReadOnly = true;
        }

        /// <summary>
        /// Same layout, plus a read-only slave-number cell after the description and no
        /// string-length cell. String format is never offered here, and unlike the other overload,
        /// a STRING format is left unchanged.
        /// </summary>
        internal void GenerateRow(ref DataGridViewRow row, EventHandler AutoEnumRegistersHandler, int slaveNumber)
        {
            DataGridViewCell cellText = new DataGridViewTextBoxCell();
            DataGridViewOptionsButtonCell cellButton = new DataGridViewOptionsButtonCell();

            row.HeaderCell.Value = this.ConfigID.ToString();
            cellText.Value = (this.ConfigID + 1).ToString();
            cellText.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellText);
            (cellText as DataGridViewTextBoxCell).ReadOnly = true;

            DataGridViewCheckBoxCell cellCheck = new DataGridViewCheckBoxCell();
            cellCheck.Value = this.IsEnabled;
            cellCheck.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            row.Cells.Add(cellCheck);

            DataGridViewTextBoxCell cellText2 = new DataGridViewTextBoxCell();
            cellText2.Value = this.Description.ToString();
            cellText2.MaxInputLength = MAX_STRING_LENGTH;
            row.Cells.Add(cellText2);
            cellText2.ReadOnly = IsFixed;

            cellText = new DataGridViewTextBoxCell();
            cellText.Value = slaveNumber.ToString();
            row.Cells.Add(cellText);
            (cellText as DataGridViewTextBoxCell).ReadOnly = true;

            DataGridViewComboBoxCell cellCombo = new DataGridViewComboBoxCell();
            cellCombo.DropDownWidth = 50;
            cellCombo = IntesisMb.PopulateDataLengthComboBox(cellCombo, true, false);
            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cellCombo.Value = this.DataLength.ToString();
            row.Cells.Add(cellCombo);
            cellCombo.ReadOnly = Format == MbmObjectType.BITFIELDS || IsFixed;

            cellCombo = new DataGridViewComboBoxCell();
            cellCombo.DropDownWidth = 50;
            cellCombo = IntesisMb.PopulateFormatComboBox(cellCombo, true, IsFixed, false);
            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cellCombo.Value = IntesisMb.GetFormatStringFromIndex(this.Format);
            row.Cells.Add(cellCombo);
            cellCombo.ReadOnly = DataLength == 1 || IsFixed;

            cellButton = new DataGridViewOptionsButtonCell()
            {
                ButtonClickHandler = (o, e) =>
                {
                    // Flag this one as specific
                    cellButton.Tag = true;
                    AutoEnumRegistersHandler(new AutoEnumStruct() { Increment = 1, StartIndex = 0, MaxValue = MAX_ADDRESS_VALUE }, e);
                }
            };
            cellButton.Value = this.Address.ToString();
            cellButton.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellButton);

            cellText = new DataGridViewTextBoxCell();
            cellText.Value = this.Bit.ToString();
            (cellText as DataGridViewTextBoxCell).MaxInputLength = MAX_STRING_LENGTH;
            cellText.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellText);
            (cellText as DataGridViewTextBoxCell).ReadOnly = IsFixed || this.Format != MbmObjectType.BITFIELDS;
            if (Format != MbmObjectType.BITFIELDS)
                cellText.Value = "-";

            cellCombo = new DataGridViewComboBoxCell();
            cellCombo.DropDownWidth = 50;
            cellCombo = IntesisMb.PopulateReadWriteComboBoxMBS(cellCombo);
            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cellCombo.Value = IntesisMb.GetRWFromIndexMBS(this.ReadWrite);
            row.Cells.Add(cellCombo);
            if (IsFixed)
                cellCombo.ReadOnly = true;
        }

        /// <summary>
        /// READ maps to ConvReadWrite.WRITE and TRIGGER to ConvReadWrite.READ. Every other value,
        /// READWRITE included, gives READWRITE.
        /// </summary>
        internal ConvReadWrite GetRwMode()
        {
            switch (this.ReadWrite)
            {
                case MbsReadWrite.READ:
                    return ConvReadWrite.WRITE;

                case MbsReadWrite.TRIGGER:
                    return ConvReadWrite.READ;

                default:
                    return ConvReadWrite.READWRITE;
            }
        }
    }
}
