/*
 * Holds one I4B widget's settings and moves them between three forms: XML for saving a project,
 * DataGridView columns and rows for editing, and a list of tagged XBL nodes for the device. Common
 * settings sit on the widget, while type-specific data lives in three config objects: analog,
 * enumeration and binary. Grid editing runs as a cycle: the UI builds columns, then rows,
 * validates each edited cell with the matching Validate method, and stores it with the matching
 * Save method. The Read/Write combo helpers and GetRWModeFromString share the three string
 * constants, so filling a combo and parsing its choice stay in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.I4B.Widget;

namespace QuameTix.Protocols.I4B
{
    public class I4BWidget
    {
        /// <summary>
        /// These combo texts are written into cells by PopulateWidgetRWCombo and
        /// GetWidgetRWComboValue, and parsed back by GetRWModeFromString, so changing one changes
        /// both directions.
        /// </summary>
        public const string READ_COMBOBOX_STRING = "Read";
        public const string WRITE_COMBOBOX_STRING = "Write";
        public const string READWRITE_COMBOBOX_STRING = "Read/Write";


        private int _triggerTime = 0;


        /// <summary>
        /// Builds a new widget with empty configs and a fresh Guid; the other properties keep their
        /// language defaults until set.
        /// </summary>
        public I4BWidget()
        {
            AnalogConfig = new AnalogConfig();
            EnumConfig = new EnumerationConfig();
            BinaryConfig = new BinaryConfig();

            UniqueId = Guid.NewGuid();
        }

        /// <summary>
        /// Loads a widget from a saved I4BWidget element; the index comes from the caller rather
        /// than the element's Index attribute.
        /// </summary>
        public I4BWidget(XmlNode node, int index)
        {
            Index = index;
            // Enabled, Name, Type and RWMode must be present, since their attribute values are
            // read directly; the three attributes below fall back to defaults when absent.
            Enabled = Convert.ToBoolean(node.Attributes["Enabled"].Value);
            Name = node.Attributes["Name"].Value.ToString();
            Type = (I4BWidgetType)Convert.ToInt32(node.Attributes["Type"].Value.ToString());
            RWMode = (I4BWidgetRWMode)Convert.ToInt32(node.Attributes["RWMode"].Value.ToString());
            TriggerMode = (I4BWidgetTriggerMode)Convert.ToInt32(XmlUtils.GetAttributeWithDefault(node, "TriggerMode", "6"));
            Category = (I4BWidgetCategory)Convert.ToInt32(XmlUtils.GetAttributeWithDefault(node, "Category", "0"));
            // An element without a Guid attribute gets a newly generated identity on each load.
            UniqueId = new Guid(XmlUtils.GetAttributeWithDefault(node, "Guid", Guid.NewGuid().ToString()));

            // The enumeration config is read from the child named NumericConfig; the binary config
            // also receives RWMode, which it uses when parsing its bits.
            EnumConfig = new EnumerationConfig(node.SelectSingleNode("NumericConfig"));
            AnalogConfig = new AnalogConfig(node.SelectSingleNode("AnalogConfig"));
            BinaryConfig = new BinaryConfig(node.SelectSingleNode("BinaryConfig"), RWMode);

        }

        /// <summary>
        /// Copies a widget and builds new config objects from the base's configs; UniqueId is kept,
        /// so the copy carries the same identity as its source.
        /// </summary>
        public I4BWidget(I4BWidget baseObject)
        {
            Index = baseObject.Index;
            Enabled = baseObject.Enabled;
            Name = baseObject.Name;
            Type = baseObject.Type;
            RWMode = baseObject.RWMode;
            TriggerMode = baseObject.TriggerMode;
            Category = baseObject.Category;

            AnalogConfig = new AnalogConfig(baseObject.AnalogConfig);
            BinaryConfig = new BinaryConfig(baseObject.BinaryConfig);
            EnumConfig = new EnumerationConfig(baseObject.EnumConfig);
            UniqueId = baseObject.UniqueId;
            ExternalID = baseObject.ExternalID;
            UseLinkTable = baseObject.UseLinkTable;
            ConversionID = baseObject.ConversionID;
        }

        public int Index { get; set; }

        /// <summary>
        /// A value of -1 means no external id; ToXBLItemList then leaves the external id node out.
        /// </summary>
        public int ExternalID { get; set; }

        public bool UseLinkTable { get; set; }

        /// <summary>
        /// A value of -1 means no conversion; ToXBLItemList then leaves the conversion node out.
        /// </summary>
        public int ConversionID { get; set; }


        public I4BWidgetType Type { get; set; }

        public I4BWidgetRWMode RWMode { get; set; }

        public I4BWidgetTriggerMode TriggerMode { get; set; }

        public I4BWidgetCategory Category { get; set; }

        public bool Enabled { get; set; }

        public string Name { get; set; }

        public Guid UniqueId { get; set; }

        internal AnalogConfig AnalogConfig { get; set; }

        internal EnumerationConfig EnumConfig { get; set; }

        internal BinaryConfig BinaryConfig { get; set; }

        internal Int32 DevIndex { get; set; }


        /// <summary>
        /// Builds the binary grid's columns: one text column, then bit columns shaped by RWMode,
        /// then the Init Value and Disable W check box columns. With NumOfBits 4 and READ_AND_WRITE
        /// that gives 1 + 4 + 4 + 2 = 11 columns; an empty item list gives only the 3 fixed
        /// columns.
        /// </summary>
        internal List<DataGridViewColumn> GetBinaryTableColumns()
        {
            var columns = new List<DataGridViewColumn>();

            DataGridViewCell textCell = new DataGridViewTextBoxCell();
            DataGridViewCell checkCell = new DataGridViewCheckBoxCell();

            columns.Add(new DataGridViewColumn() { Name = "Text", Width = 120, ReadOnly = false, SortMode = DataGridViewColumnSortMode.NotSortable, AutoSizeMode = DataGridViewAutoSizeColumnMode.None, Visible = true, CellTemplate = textCell, ToolTipText = "Text" });

            if (BinaryConfig.BinaryItemList.Any())
            {
                // READ_AND_WRITE gets two columns per bit, all read columns first and then all
                // write columns, the same order GetBinaryTableRows fills its cells in.
                if (RWMode == I4BWidgetRWMode.READ_AND_WRITE)
                {
                    for (Int32 i = 0; i < BinaryConfig.NumOfBits; i++)
                    {
                        columns.Add(new DataGridViewColumn() { Name = "B" + i.ToString() + " R", Width = 50, ReadOnly = false, SortMode = DataGridViewColumnSortMode.NotSortable, AutoSizeMode = DataGridViewAutoSizeColumnMode.None, Visible = true, CellTemplate = textCell, ToolTipText = "Bit" + i.ToString() + " R" });
                    }

                    // The loop index runs from NumOfBits up to twice that, so subtracting
                    // NumOfBits labels the write columns from 0 again: with 4 bits, i = 4..7
                    // becomes "B0 W".."B3 W".
                    for (Int32 i = BinaryConfig.NumOfBits; i < (BinaryConfig.NumOfBits * 2); i++)
                    {
                        columns.Add(new DataGridViewColumn() { Name = "B" + (i - (BinaryConfig.NumOfBits)).ToString() + " W", Width = 50, ReadOnly = false, SortMode = DataGridViewColumnSortMode.NotSortable, AutoSizeMode = DataGridViewAutoSizeColumnMode.None, Visible = true, CellTemplate = textCell, ToolTipText = "Bit" + (i - (BinaryConfig.NumOfBits)).ToString() + " W" });
                    }

                }
                else
                {
                    // For READ the names become "B R 0", "B R 1" and so on; any other mode, such
                    // as READWRITE, keeps the plain "B 0" form.
                    string headerText = "B";
                    switch (RWMode)
                    {
                        case I4BWidgetRWMode.READ:
                            headerText += " R";
                            break;
                        case I4BWidgetRWMode.WRITE:
                            headerText += " W";
                            break;
                    }

                    for (Int32 i = 0; i < BinaryConfig.NumOfBits; i++)
                    {
                        columns.Add(new DataGridViewColumn() { Name = headerText + " " + i.ToString(), Width = 50, ReadOnly = false, SortMode = DataGridViewColumnSortMode.NotSortable, AutoSizeMode = DataGridViewAutoSizeColumnMode.None, Visible = true, CellTemplate = textCell, ToolTipText = headerText + " " + i.ToString() });
                    }
                }
            }

            columns.Add(new DataGridViewCheckBoxColumn() { Name = "Init Value", Width = 80, ReadOnly = false, SortMode = DataGridViewColumnSortMode.NotSortable, AutoSizeMode = DataGridViewAutoSizeColumnMode.None, Visible = true, CellTemplate = checkCell, ToolTipText = "Default" });
            columns.Add(new DataGridViewCheckBoxColumn() { Name = "Disable W", Width = 80, ReadOnly = false, SortMode = DataGridViewColumnSortMode.NotSortable, AutoSizeMode = DataGridViewAutoSizeColumnMode.None, Visible = true, CellTemplate = checkCell, ToolTipText = "Disable W" });

            return columns;
        }

        /// <summary>
        /// Builds one row per binary item, then a closing no-signal row. columnsCount should be the
        /// count from GetBinaryTableColumns, so the closing row gets exactly one "-" cell for each
        /// column after the text.
        /// </summary>
        internal List<DataGridViewRow> GetBinaryTableRows(Int32 columnsCount)
        {
            var rows = new List<DataGridViewRow>();

            if (BinaryConfig.BinaryItemList.Any())
            {
                foreach (var item in BinaryConfig.BinaryItemList)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    row.Cells.Add(new DataGridViewTextBoxCell()
                    {
                        Value = item.Text,
                        MaxInputLength = 32
                    });

                    // Each case adds cells in the same order as the columns: READ and WRITE add
                    // NumOfBits cells, READ_AND_WRITE adds read bits then write bits, and any
                    // other mode falls to default and shows read bits.
                    switch (RWMode)
                    {
                        case I4BWidgetRWMode.READ:
                            {
                                for (Int32 i = 0; i < BinaryConfig.NumOfBits; i++)
                                {
                                    row.Cells.Add(new DataGridViewTextBoxCell() { Value = item.ReadBitValues[i] });
                                }
                                break;
                            }
                        case I4BWidgetRWMode.WRITE:
                            {
                                for (Int32 i = 0; i < BinaryConfig.NumOfBits; i++)
                                {
                                    row.Cells.Add(new DataGridViewTextBoxCell() { Value = item.WriteBitValues[i] });
                                }
                                break;
                            }
                        default:
                            {
                                for (Int32 i = 0; i < BinaryConfig.NumOfBits; i++)
                                {
                                    row.Cells.Add(new DataGridViewTextBoxCell() { Value = item.ReadBitValues[i] });
                                }
                                break;
                            }
                        case I4BWidgetRWMode.READ_AND_WRITE:
                            {
                                for (Int32 i = 0; i < BinaryConfig.NumOfBits; i++)
                                {
                                    // Only this case turns the bit values into strings before
                                    // placing them in the cells.
                                    row.Cells.Add(new DataGridViewTextBoxCell() { Value = item.ReadBitValues[i].ToString() });
                                }

                                for (Int32 i = 0; i < BinaryConfig.NumOfBits; i++)
                                {
                                    row.Cells.Add(new DataGridViewTextBoxCell() { Value = item.WriteBitValues[i].ToString() });
                                }
                                break;
                            }
                    }

                    // These two cells line up with the Init Value and Disable W check box columns;
                    // the row then has 1 + bit cells + 2 cells, matching the column count.
                    row.Cells.Add(new DataGridViewCheckBoxCell() { Value = item.IsDefaultItem });
                    row.Cells.Add(new DataGridViewCheckBoxCell() { Value = item.ReadOnly });

                    rows.Add(row);
                }
            }

            // The closing row shows the no-signal text; only its text cell stays editable, because
            // the loop below marks every other cell read-only.
            DataGridViewRow defaultRow = new DataGridViewRow();

            defaultRow.Cells.Add(new DataGridViewTextBoxCell()
            {
                Value = BinaryConfig.NoSignalText,
                MaxInputLength = 32
            });

            for (Int32 i = 1; i < columnsCount; i++)
            {
                defaultRow.Cells.Add(new DataGridViewTextBoxCell() { Value = "-" });
            }

            rows.Add(defaultRow);

            for (Int32 i = 1; i < defaultRow.Cells.Count; i++)
            {
                defaultRow.Cells[i].ReadOnly = true;
            }

            return rows;
        }

        /// <summary>
        /// Builds the enumeration grid: one row per item with text, value, default flag and
        /// read-only flag, then a no-signal row of the same width.
        /// </summary>
        internal List<DataGridViewRow> GetNumericTableRows()
        {
            var rows = new List<DataGridViewRow>();

            if (EnumConfig.EnumItemList.Any())
            {
                foreach (var item in EnumConfig.EnumItemList)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    row.Cells.Add(new DataGridViewTextBoxCell()
                    {
                        Value = item.Text,
                        MaxInputLength = 32
                    });

                    row.Cells.Add(new DataGridViewTextBoxCell() { Value = item.Value });

                    row.Cells.Add(new DataGridViewCheckBoxCell() { Value = item.IsDefaultItem });
                    row.Cells.Add(new DataGridViewCheckBoxCell() { Value = item.ReadOnly });

                    rows.Add(row);
                }
            }

            DataGridViewRow defaultRow = new DataGridViewRow();

            defaultRow.Cells.Add(new DataGridViewTextBoxCell()
            {
                Value = EnumConfig.NoSignalText,
                MaxInputLength = 32
            });

            // Three "-" cells pad the no-signal row to the four cells of an item row; they are
            // then made read-only, leaving only its text editable.
            defaultRow.Cells.Add(new DataGridViewTextBoxCell() { Value = "-" });
            defaultRow.Cells.Add(new DataGridViewTextBoxCell() { Value = "-" });
            defaultRow.Cells.Add(new DataGridViewTextBoxCell() { Value = "-" });

            rows.Add(defaultRow);

            for (Int32 i = 1; i < defaultRow.Cells.Count; i++)
            {
                defaultRow.Cells[i].ReadOnly = true;
            }

            return rows;
        }

        /// <summary>
        /// Stores an edited enumeration cell through EnumConfig. When the config reports
        /// needRefresh, the default flag is cleared on every other item, so at most the edited row
        /// stays marked as default.
        /// </summary>
        internal void SaveEnumeratedItem(DataGridViewCellEventArgs e, object value, out Boolean needRefresh)
        {
            Int32 rowIndex = e.RowIndex;
            EnumConfig.UpdateItemInfo(rowIndex, e.ColumnIndex, value, out needRefresh);
            if (needRefresh)
            {
                for (Int32 i = 0; i < EnumConfig.EnumItemList.Count; i++)
                {
                    if (i != rowIndex)
                    {
                        EnumItem item = EnumConfig.EnumItemList[i];
                        item.IsDefaultItem = false;
                        // The item is written back to the list, which is what makes the change
                        // stick if the item type is a value type.
                        EnumConfig.EnumItemList[i] = item;
                    }
                }
            }
        }
        /// <summary>
        /// Only the VALUE column is checked: it must parse as a UInt32 from 0 to UInt32.MaxValue.
        /// The row check skips the no-signal row, which sits just past the last item; value must be
        /// non-null, since ToString is called on it.
        /// </summary>
        internal Boolean ValidateEnumeratedItem(DataGridViewCellValidatingEventArgs e, object value)
        {
            Int32 columnIndex = e.ColumnIndex;
            var validInput = true;
            var input = value.ToString();

            switch (columnIndex)
            {
                case (Int32)EnumeratedColumns.VALUE:
                    if (e.RowIndex < EnumConfig.EnumItemList.Count && !TypeUtils.CheckUInt32(input, out _, 0, UInt32.MaxValue))
                    {
                        validInput = false;
                    }
                    break;
                case (Int32)EnumeratedColumns.TEXT:
                case (Int32)EnumeratedColumns.DEFAULT:
                case (Int32)EnumeratedColumns.DISABLE_W:
                    break;
            }
            return validInput;
        }


        /// <summary>
        /// Writes the widget as an I4BWidget element with the attributes the XML constructor reads
        /// back, plus one child element from each config.
        /// </summary>
        internal XmlNode ToXMLNode(XmlDocument xDoc)
        {
            XmlElement configElem = xDoc.CreateElement("I4BWidget");
            configElem.SetAttribute("Index", Index.ToString());
            configElem.SetAttribute("Enabled", Enabled.ToString());
            configElem.SetAttribute("Name", Name.ToString());
            configElem.SetAttribute("Type", ((Int32)Type).ToString());
            configElem.SetAttribute("RWMode", ((Int32)RWMode).ToString());
            configElem.SetAttribute("TriggerMode", ((Int32)TriggerMode).ToString());
            configElem.SetAttribute("Category", ((Int32)Category).ToString());
            configElem.SetAttribute("Guid", UniqueId.ToString());
            configElem.AppendChild(AnalogConfig.ToXMLNode(xDoc));
            configElem.AppendChild(BinaryConfig.ToXMLNode(xDoc));
            configElem.AppendChild(EnumConfig.ToXMLNode(xDoc));

            return configElem;
        }

        /// <summary>
        /// Only bit cells are checked, meaning columns after the text column and before the last
        /// two check box columns; item rows must hold 0 or 1. With 11 columns, indices above TEXT
        /// and below 9 are checked, and the no-signal row is skipped.
        /// </summary>
        internal Boolean ValidateBinaryItem(DataGridViewCellValidatingEventArgs e, object value, Int32 columnsCount)
        {
            Int32 columnIndex = e.ColumnIndex;
            var validInput = true;
            var input = value.ToString();

            if (columnIndex > (Int32)BinaryColumns.TEXT && columnIndex < columnsCount - 2 && e.RowIndex < BinaryConfig.BinaryItemList.Count &&
                !TypeUtils.CheckUInt16(input, out _, 0, 1))
            {
                validInput = false;
            }

            return validInput;
        }

        /// <summary>
        /// Works like SaveEnumeratedItem for the binary config; RWMode is passed along so the
        /// config can tell read bits from write bits, and a refresh clears the default flag on all
        /// other rows.
        /// </summary>
        internal void SaveBinaryItem(DataGridViewCellEventArgs e, object value, out bool needRefresh)
        {
            Int32 rowIndex = e.RowIndex;
            BinaryConfig.UpdateItemInfo(rowIndex, e.ColumnIndex, value, out needRefresh, RWMode);
            if (needRefresh)
            {
                for (Int32 i = 0; i < BinaryConfig.BinaryItemList.Count; i++)
                {
                    if (i != rowIndex)
                    {
                        var item = BinaryConfig.BinaryItemList[i];
                        item.IsDefaultItem = false;
                        BinaryConfig.BinaryItemList[i] = item;
                    }
                }
            }

        }

        /// <summary>
        /// Picks the type-specific XBL node from the matching config; a type outside the three
        /// cases yields null, and ToXBLItemList then leaves the node out.
        /// </summary>
        internal XblNode CreateSpecificWidgetXBLNode()
        {
            switch (Type)
            {
                case I4BWidgetType.BINARY:
                    return BinaryConfig.GetSpecificConfigStruct(RWMode);
                case I4BWidgetType.ANALOG:
                    return AnalogConfig.GetSpecificConfigStruct();
                case I4BWidgetType.ENUMERATION:
                    return EnumConfig.GetSpecificConfigStruct(RWMode);
            }
            return null;
        }

        /// <summary>
        /// Only binary widgets get bit choices; for other types the combo is left as it is.
        /// </summary>
        internal void PopulateWidgetBitCombo(DataGridViewComboBoxCell cellCombo)
        {
            switch (Type)
            {
                case I4BWidgetType.BINARY:
                    PopulateWidgetBitComboBinary(cellCombo);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// READ_AND_WRITE offers Read and Write as separate choices, so each linked object can take
        /// one direction; the other listed modes offer a single fixed entry, and any other mode
        /// adds nothing.
        /// </summary>
        internal void PopulateWidgetRWCombo(DataGridViewComboBoxCell cellCombo)
        {
            switch (RWMode)
            {
                default:
                    return;
                case I4BWidgetRWMode.READ:
                    cellCombo.Items.Add(READ_COMBOBOX_STRING);
                    break;
                case I4BWidgetRWMode.WRITE:
                    cellCombo.Items.Add(WRITE_COMBOBOX_STRING);
                    break;
                case I4BWidgetRWMode.READWRITE:
                    cellCombo.Items.Add(READWRITE_COMBOBOX_STRING);
                    break;
                case I4BWidgetRWMode.READ_AND_WRITE:
                    cellCombo.Items.Add(READ_COMBOBOX_STRING);
                    cellCombo.Items.Add(WRITE_COMBOBOX_STRING);
                    break;
            }
        }

        /// <summary>
        /// Turns an object's own RW mode into its combo text; NOT_DEFINED and any other value show
        /// "-".
        /// </summary>
        internal string GetWidgetRWComboValue(I4BObjectRWMode rwMode)
        {
            switch (rwMode)
            {
                case I4BObjectRWMode.READ:
                    return READ_COMBOBOX_STRING;
                case I4BObjectRWMode.WRITE:
                    return WRITE_COMBOBOX_STRING;
                case I4BObjectRWMode.READWRITE:
                    return READWRITE_COMBOBOX_STRING;
                case I4BObjectRWMode.NOT_DEFINED:
                    return "-";
            }
            return "-";
        }

        /// <summary>
        /// Shows the widget's own mode; READ_AND_WRITE shows "-", since there the direction is
        /// chosen per object through the combo.
        /// </summary>
        internal string GetWidgetRWComboValue()
        {
            switch (RWMode)
            {
                case I4BWidgetRWMode.READ:
                    return READ_COMBOBOX_STRING;
                case I4BWidgetRWMode.WRITE:
                    return WRITE_COMBOBOX_STRING;
                case I4BWidgetRWMode.READWRITE:
                    return READWRITE_COMBOBOX_STRING;
                case I4BWidgetRWMode.READ_AND_WRITE:
                    return "-";
            }
            return "-";
        }

        /// <summary>
        /// An index of -1 means no bit and shows "-"; otherwise 3 gives "B3", the same text
        /// PopulateWidgetBitComboBinary puts in the list.
        /// </summary>
        internal string GetWidgetBitComboValue(int bitIndex)
        {
            if (bitIndex == -1)
            {
                return "-";
            }
            return "B" + bitIndex;
        }

        /// <summary>
        /// The RW cell can be edited only for READ_AND_WRITE, the one mode where
        /// PopulateWidgetRWCombo offers more than one choice.
        /// </summary>
        internal Boolean RWCellReadOnly()
        {
            switch (RWMode)
            {
                case I4BWidgetRWMode.READ:
                case I4BWidgetRWMode.WRITE:
                case I4BWidgetRWMode.READWRITE:
                    return true;
                case I4BWidgetRWMode.READ_AND_WRITE:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Bit cells can be edited only for a binary widget with at least one item; every other
        /// case stays read-only.
        /// </summary>
        internal Boolean BitCellReadOnly()
        {
            Boolean readOnly = true;
            switch (Type)
            {
                case I4BWidgetType.BINARY:
                    if (BinaryConfig.BinaryItemList.Count > 0)
                    {
                        readOnly = false;
                    } else
                    {
                        readOnly = true;
                    }
                    break;
                default:
                    readOnly = true;
                    break;
            }
            return readOnly;
        }

        /// <summary>
        /// Reverses the combo text mapping; an unknown string is logged as an error and treated as
        /// NOT_DEFINED.
        /// </summary>
        internal I4BObjectRWMode GetRWModeFromString(String rwString)
        {
            switch (rwString)
            {
                case READ_COMBOBOX_STRING:
                    return I4BObjectRWMode.READ;
                case WRITE_COMBOBOX_STRING:
                    return I4BObjectRWMode.WRITE;
                case READWRITE_COMBOBOX_STRING:
                    return I4BObjectRWMode.READWRITE;
                case "-":
                    return I4BObjectRWMode.NOT_DEFINED;
            }
            SessionLog.WriteError("Invalid value", 0);
            return I4BObjectRWMode.NOT_DEFINED;
        }

        /// <summary>
        /// Encodes the widget as an ordered list of tagged XBL nodes: name, type, RW mode, optional
        /// external id, item index, optional conversion id, type-specific config, trigger config
        /// and Guid. itemIndex is the position the caller gives, not the Index property.
        /// </summary>
        internal List<XblElement> ToXBLItemList(int itemIndex)
        {
            var itemXBLStructList = new List<XblElement>();

            #region NAME

            // The name is turned into a byte array by XBLParser with 0xff and a limit of 255
            // passed in; the node length is taken from the array it returns.
            byte[] nameBytes = XBLParser.ConvertStringToByteArrayNull(Name, 0xff, 255);
            var itemNameNode = new XblNode((uint)XBLParser.widgetConfigParameter.nameStr, (uint)nameBytes.Length, nameBytes);
            itemXBLStructList.Add(itemNameNode);
            #endregion

            #region TYPE

            var type = new byte[1];
            // Only the first byte of the Int32 is kept, which is the lowest byte on little-endian
            // hardware, so the type travels as a single byte.
            type[0] = BitConverter.GetBytes((Int32)Type)[0];
            var itemTypeNode = new XblNode((uint)XBLParser.widgetConfigParameter.typeStr, 1, type);
            itemXBLStructList.Add(itemTypeNode);
            #endregion

            #region READ/WRITE

            var rWMode = new byte[1];
            rWMode[0] = BitConverter.GetBytes((Int32)RWMode)[0];
            var itemRWNode = new XblNode((uint)XBLParser.widgetConfigParameter.rwModeStr, 1, rWMode);
            itemXBLStructList.Add(itemRWNode);
            #endregion

            if (ExternalID != -1)
            {
                // The external id bytes also depend on UseLinkTable, and their length is taken
                // from the array returned.
                byte[] itemDataIndexBytes = JalvirixBinaryOps.GetExternalIdBytes(ExternalID, UseLinkTable);
                var itemIdIndexNode = new XblNode((uint)XBLParser.widgetConfigParameter.extIdStr, (uint)itemDataIndexBytes.Length, itemDataIndexBytes);
                itemXBLStructList.Add(itemIdIndexNode);
            }

            #region ITEM INDEX

            var itemIndexBytes = new byte[2];
            // ReverseBytes swaps the two bytes, so on little-endian hardware the high byte comes
            // first. A zero high byte is then dropped: index 5 gives 00 05 and becomes the single
            // byte 05, index 300 (0x012C) stays 01 2C, and index 0 becomes one zero byte.
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)itemIndex)), 0, itemIndexBytes, 0, 2);
            if (itemIndexBytes[0] == 0)
            {
                itemIndexBytes[0] = itemIndexBytes[1];
                Array.Resize(ref itemIndexBytes, 1);
            }
            var itemIndexNode = new XblNode((uint)XBLParser.widgetConfigParameter.onlineIndexStr, (uint)itemIndexBytes.Length, itemIndexBytes);
            itemXBLStructList.Add(itemIndexNode);
            #endregion

            if (ConversionID != -1)
            {
                var convIdBytes = new byte[1];
                // Like the type, only the lowest byte of ConversionID is sent.
                convIdBytes[0] = BitConverter.GetBytes(ConversionID)[0];
                var convIdNode = new XblNode((uint)XBLParser.widgetConfigParameter.convIdStr, 1, convIdBytes);
                itemXBLStructList.Add(convIdNode);
            }

            #region SPECIFIC CONFIG NODE

            var specificNode = CreateSpecificWidgetXBLNode();
            if (specificNode != null)
            {
                itemXBLStructList.Add(specificNode);
            }

            #endregion SPECIFIC CONFIG NODE

            #region TRIGGER CONFIG

            // The trigger node is built on every call; whether it is added depends on the check
            // below.
            var tiggerNode = CreateTriggerConfigXBLNode();
            if (specificNode != null)
            {
                itemXBLStructList.Add(tiggerNode);
            }

            #endregion TRIGGER CONFIG


            // The Guid node is always added last, whatever the type or optional fields.
            byte[] guidBytes = TypeUtils.ConvertGuidToByteArray(UniqueId);
            
            var itemGuidNode = new XblNode((uint)XBLParser.widgetConfigParameter.guidStr, (uint)guidBytes.Length, guidBytes);
            itemXBLStructList.Add(itemGuidNode);

            return itemXBLStructList;
        }

        /// <summary>
        /// Adds one entry per bit, "B0" up to "B" followed by NumOfBits - 1, matching what
        /// GetWidgetBitComboValue displays.
        /// </summary>
        private void PopulateWidgetBitComboBinary(DataGridViewComboBoxCell cellCombo)
        {
            for (int i = 0; i < BinaryConfig.NumOfBits; i++)
            {
                cellCombo.Items.Add("B" + i.ToString());
            }
        }

        /// <summary>
        /// Packs a 9-byte trigger block: byte 0 is the trigger mode cut to one byte, bytes 1 to 4
        /// hold the trigger time with its bytes reversed, and bytes 5 to 8 are zero. With the
        /// default time of 1 on little-endian hardware, bytes 1 to 4 read 00 00 00 01.
        /// </summary>
        private XblNode CreateTriggerConfigXBLNode()
        {
            // The time is stored in the field before encoding, so the field holds the last value
            // sent.
            _triggerTime = GetDefaultTriggerTime();

            var trigger = new byte[9];
            Buffer.BlockCopy(new byte[] { (byte)(UInt16)TriggerMode }, 0, trigger, 0, 1);
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt32)_triggerTime)), 0, trigger, 1, 4);
            // BitConverter gives four bytes for the Int32 zero, which fill the last four bytes of
            // the block.
            Buffer.BlockCopy(BitConverter.GetBytes(0), 0, trigger, 5, 4);
            return new XblNode((uint)XBLParser.widgetConfigParameter.Trigger, (uint)trigger.Length, trigger);
        }

        /// <summary>
        /// Returns the fixed trigger time used by CreateTriggerConfigXBLNode, which is 1.
        /// </summary>
        private Int32 GetDefaultTriggerTime()
        {
            var triggerTime = 1;


            return triggerTime;
        }

    }
}
