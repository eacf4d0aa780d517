/*
 * Keeps the list of Modbus slave signal objects (MbsObjects) for one protocol tab and moves them
 * between a nine-column DataGridView, project XML, XBL checks and a text-based live value channel.
 * InitializeDataColumns builds the column objects once, and GetInternalCols returns them in the
 * order given by the _COL_ constants. PopulateRow turns objects into rows, while SaveThisRow and
 * ExtractObjectInfoFromRow turn rows back into objects. Edits build a new MbsObject from the
 * stored one, change fields and put it back at the same list index. Several methods treat a row's
 * displayed id minus one as the list index, so ReorderIdxConfigs and IncrementIdxConfig keep
 * ConfigID aligned with list positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Common_classes;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols.MB.Internal_Array;
using MetroFramework;

namespace QuameTix.Protocols.MB.Internal
{
    /// <summary>
    /// Protocol handler for the Modbus slave tab: it overrides the InternalProtocol grid and form
    /// hooks and also exposes internal helpers for validation, import and live values.
    /// </summary>
    public class InternalMbsArray : InternalProtocol
    {
        #region COL DEFINITIONS
        /// <summary>
        /// Grid column indices. They match the order of the list returned by GetInternalCols, so
        /// changing a value here means reordering that list as well. Callers with extra leading
        /// columns add an offset to these indices.
        /// </summary>
        public const int _COL_CONFIGID = 0;
        public const int _COL_ENABLED = 1;
        public const int _COL_DESCRIPTION = 2;
        public const int _COL_SLAVENUMBER = 3;
        public const int _COL_LENBITS = 4;
        public const int _COL_FORMAT = 5;
        public const int _COL_ADDRESS = 6;
        public const int _COL_BIT = 7;
        public const int _COL_RW = 8;
        #endregion
        /// <summary>
        /// Inclusive upper bound checked by CheckThisRow when the address column is edited.
        /// </summary>
        private const int MAX_ADDRESS_VALUE = 20000;
        #region Attributes

        /// <summary>
        /// Returned as-is by GetTabName.
        /// </summary>
        private readonly string _myTabName = "Modbus Slave";
        /// <summary>
        /// Returned as-is by GetPrefix.
        /// </summary>
        private readonly string _myPrefix = "MS";
        /// <summary>
        /// Created by the constructor only when initializeForm is true, and replaced by a new
        /// instance on every GetMyForm call.
        /// </summary>
        private frmInternalMBSArray _myForm;

        #endregion Attributes

        #region Private attributes for Form management

        /// <summary>
        /// Column objects are built once by InitializeDataColumns. Every GetInternalCols call hands
        /// out these same instances in a new list.
        /// </summary>
        private DataGridViewColumn ch_configId;
        private DataGridViewColumn ch_active;
        private DataGridViewColumn ch_description;

        private DataGridViewColumn ch_slaveNumber;
        private DataGridViewColumn ch_lenbits;
        private DataGridViewColumn ch_format;
        private DataGridViewColumn ch_address;
        private DataGridViewColumn ch_bit;
        private DataGridViewColumn ch_rw;
        #endregion

        #region Public vars
        /// <summary>
        /// CheckMBSParams reads these to detect repeated slave numbers, and LoadFormOptions passes
        /// them to the form.
        /// </summary>
        public List<IsIrGateway> Gateways { get; set; }
        public List<NodeTreeView> Nodes { get; set; }
        public int COL_CONFIGID { get { return _COL_CONFIGID; } }
        public int COL_ENABLED { get { return _COL_ENABLED; } }
        public int COL_DESCRIPTION { get { return _COL_DESCRIPTION; } }
        public int COL_LENBITS { get { return _COL_LENBITS; } }
        public int COL_FORMAT { get { return _COL_FORMAT; } }
        public int COL_ADDRESS { get { return _COL_ADDRESS; } }
        public int COL_BIT { get { return _COL_BIT; } }
        public int COL_RW { get { return _COL_RW; } }
        #endregion
		/// <summary>
		/// Matches the nine column definitions returned by GetInternalCols.
		/// </summary>
		public int ColumnsCount { get; set; } = 9;
        /// <summary>
        /// A value of -1 disables the limit in CheckLicense. Any other value is the largest allowed
        /// count of enabled objects.
        /// </summary>
        public int MaxObjects { get; set; }
        /// <summary>
        /// Raised by AutoEnumRegisters once per renumbered cell, with a CellModificationModel as
        /// sender. It is called directly, so a subscriber must be attached before that method runs.
        /// </summary>
        public event EventHandler UpdateObjectInDataGridView;
        /// <summary>
        /// Handed to each MbsObject while its row is generated in PopulateRow.
        /// </summary>
        public event EventHandler AutoEnumRegistersHandler;

        /// <summary>
        /// Main object store. Its list index is the position that ConfigID is kept equal to.
        /// </summary>
        public List<MbsObject> MbsObjects { get; set; }
        /// <summary>
        /// Read by CheckLicense. The constructor does not create it, so it must be assigned before
        /// the license check runs.
        /// </summary>
        public List<MbsObject> EnabledMbsObjects { get; set; }
        public List<MbsObject> MbsObjectsForRestore { get; set; }
        public List<IsIrGateway> DevicesList { get; set; }

        #region PUBLIC METHODS INTERFACE
        /// <summary>
        /// Starts with empty object, gateway and node lists and builds the column definitions. The
        /// form is created only when initializeForm is true.
        /// </summary>
        public InternalMbsArray(bool defaultParams = false, bool initializeForm = true)
        {
            if (initializeForm)
            {
                _myForm = new frmInternalMBSArray();
            }

            MbsObjects = new List<MbsObject>();
            Gateways = new List<IsIrGateway>();
            Nodes = new List<NodeTreeView>();
            InitializeDataColumns();
        }

        /// <summary>
        /// Creates a new form on each call and sets it up to be hosted as a child control: it is
        /// not top-level, it scrolls, and it fills its container. The previous _myForm reference is
        /// replaced.
        /// </summary>
        public override Form GetMyForm()
        {
            _myForm = new frmInternalMBSArray();
            _myForm.TopLevel = false;
            _myForm.AutoScroll = true;
            _myForm.Dock = DockStyle.Fill;
            return _myForm;
        }

        /// <summary>
        /// The list is new on each call, but the columns in it are the shared instances created by
        /// InitializeDataColumns.
        /// </summary>
        public override List<DataGridViewColumn> GetInternalCols()
        {
            return new List<DataGridViewColumn>()
            {
                ch_configId,
                ch_active,
                ch_description,
                ch_slaveNumber,
                ch_lenbits,
                ch_format,
                ch_address,
                ch_bit,
                ch_rw
            };
        }

        /// <summary>
        /// Swaps the address column for a new "(0-based)" address column. Starting from the nine
        /// columns, removing address at index 6 leaves eight, and inserting at 5 places the new
        /// column before format. The result is configId, active, description, slaveNumber, lenbits,
        /// address(0-based), format, bit, rw, so its positions no longer match the _COL_ constants.
        /// </summary>
        public List<DataGridViewColumn> GetExtraCols()
        {

            List<DataGridViewColumn> collist = GetInternalCols();
            DataGridViewColumn col;
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            col = new DataGridViewColumn();
            col.Name = Properties.Resources.mbm_address + " (0-based)";
            col.Width = 105;
            col.SortMode = DataGridViewColumnSortMode.Automatic;
            col.Visible = true;
            col.CellTemplate = cell;
            col.ToolTipText = Properties.Resources.mbm_addressTooltip;

            collist.Remove(ch_address);
            collist.Insert(5, col);

            return collist;
        }
        /// <summary>
        /// All text columns share one DataGridViewTextBoxCell template, and the active column uses
        /// a checkbox cell. Only the config id column is read-only and typed as uint.
        /// </summary>
        public void InitializeDataColumns()
        {

            DataGridViewCell cell = new DataGridViewTextBoxCell();
            DataGridViewCell cell2 = new DataGridViewCheckBoxCell();
            ch_configId = new DataGridViewColumn();
            ch_configId.Name = Properties.Resources.mbs_index;
            ch_configId.ReadOnly = true;
            ch_configId.Width = 25;
            ch_configId.ValueType = typeof(uint);
            ch_configId.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_configId.Visible = true;
            ch_configId.CellTemplate = cell;
            ch_configId.ToolTipText = Properties.Resources.mbs_indexTooltip;

            ch_active = new DataGridViewCheckBoxColumn();
            ch_active.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_active.Name = Properties.Resources.bacnet_active;
            ch_active.ReadOnly = false;
            ch_active.Width = 50;
            ch_active.CellTemplate = cell2;
            ch_active.ToolTipText = Properties.Resources.bacnet_activeTooltip;

            ch_description = new DataGridViewColumn();
            ch_description.Name = Properties.Resources.mbs_description;
            ch_description.Width = 250;
            ch_description.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_description.Visible = true;
            ch_description.CellTemplate = cell;
            ch_description.ToolTipText = Properties.Resources.mbs_descriptionTooltip;

            ch_slaveNumber = new DataGridViewColumn();
            ch_slaveNumber.Name = Internal_Array.Resources.ch_slaveNumber;
            ch_slaveNumber.Width = 65;
            ch_slaveNumber.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_slaveNumber.Visible = true;
            ch_slaveNumber.CellTemplate = cell;
            ch_slaveNumber.ToolTipText = Internal_Array.Resources.ch_slaveNumber;

            ch_lenbits = new DataGridViewColumn();
            ch_lenbits.Name = Properties.Resources.mbm_lenBits;
            ch_lenbits.Width = 55;
            ch_lenbits.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_lenbits.Visible = true;
            ch_lenbits.CellTemplate = cell;
            ch_lenbits.ToolTipText = Properties.Resources.mbm_lenBitsTooltip;

            ch_format = new DataGridViewColumn();
            ch_format.Name = Properties.Resources.mbm_format;
            ch_format.Width = 100;
            ch_format.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_format.Visible = true;
            ch_format.CellTemplate = cell;
            ch_format.ToolTipText = Properties.Resources.mbm_formatTooltip;

            ch_address = new DataGridViewColumn();
            ch_address.Name = Properties.Resources.mbm_address;
            ch_address.Width = 65;
            ch_address.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_address.Visible = true;
            ch_address.CellTemplate = cell;
            ch_address.ToolTipText = Properties.Resources.mbm_addressTooltip;

            ch_bit = new DataGridViewColumn();
            ch_bit.Name = Properties.Resources.mbm_bit;
            ch_bit.Width = 35;
            ch_bit.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_bit.Visible = true;
            ch_bit.CellTemplate = cell;
            ch_bit.ToolTipText = Properties.Resources.mbm_bitTooltip;

            ch_rw = new DataGridViewColumn();
            ch_rw.Name = Properties.Resources.mbs_rw;
            ch_rw.Width = 100;
            ch_rw.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_rw.Visible = true;
            ch_rw.CellTemplate = cell;
            ch_rw.ToolTipText = Properties.Resources.mbs_rwTooltip;
        }
        #endregion PUBLIC METHODS INTERFACE
        /// <summary>
        /// Produces no XBL node: it reports success and returns a null node with an empty message.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            internalNode = null;
            messageError = "";
            return true;
        }

        /// <summary>
        /// Forwards to the full overload with a string length of -1, the same "no length" value
        /// that CheckProjectObjects rejects for STRING objects.
        /// </summary>
        public void CreateMBSObject(int idxConfig, int idxExternal, int gatewayId, string description, bool enabled,
            int dataLength, int format, int address, int bit, int readWrite, bool isFixed, bool isVirtual,bool isGeneral,
            int conversionID = -1, bool conversionInverted = false)
        {
            CreateMBSObject(idxConfig, idxExternal, gatewayId, description, enabled, dataLength, format, address, bit, readWrite, -1, isFixed, isVirtual, isGeneral,
                conversionID, conversionInverted);
        }

        /// <summary>
        /// Builds one object from raw values and appends it to MbsObjects. Casting the ids to short
        /// wraps values outside the short range, so 40000 becomes -25536. The format and read/write
        /// ints are cast straight to their enums without range checks.
        /// </summary>
        public void CreateMBSObject(int idxConfig, int idxExternal, int gwId, string description, bool enabled,
            int dataLength, int format, int address, int bit, int readWrite, int stringLenght, bool isFixed, bool isVirtual, bool isGeneral,
            int conversionID = -1, bool conversionInverted = false)
        {
            MbsObject newObj = new MbsObject();
            newObj.Description = description;
            newObj.GatewayIndex = gwId;
            newObj.ConfigID = (short) idxConfig;
            newObj.ExternalID = (short) idxExternal;
            newObj.IsEnabled = enabled;
            newObj.DataLength = dataLength;
            newObj.Format = (MbmObjectType) format;
            newObj.Address = address;
            newObj.Bit = bit;
            newObj.ReadWrite = (MbsReadWrite) readWrite;
            newObj.StringLength = stringLenght;
            newObj.OperationIDs = new List<ConversionId>();
            newObj.FilterIDs = new List<ConversionId>();
            // A conversionID of -1 means no operation, so OperationIDs stays empty. Any other
            // value adds exactly one entry that carries the inversion flag.
            if (conversionID != -1)
            {
                ConversionId idOp = new ConversionId();
                idOp.ConversionIndex = (short) conversionID;
                idOp.IsInverted = conversionInverted;
                newObj.OperationIDs.Add(idOp);
            }

            //Conversion processing
            newObj.ConversionID = 255; //No conversion by default
            //End Conversion processing

            newObj.IsFixed = isFixed;
            newObj.IsVirtual = isVirtual;
            newObj.IsGeneral = isGeneral;
            MbsObjects.Add(newObj);
        }

        /// <summary>
        /// If the node has no "Signals" child, SelectSingleNode returns null and ParseMBSObjectsXML
        /// returns without change.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node)
        {
            XmlNode signalNode = node.SelectSingleNode("Signals");
            ParseMBSObjectsXML(signalNode);
        }
        /// <summary>
        /// Parse the MBS signal node to a new MbsObject.
        /// </summary>
        /// <param name="auxNode">The MBS signal node.</param>
        internal void ParseMBSObjectsXML(XmlNode auxNode)
        {
            if (auxNode == null)
            {
                return;
            }

            // Each "Signal" element becomes one object. They are appended to whatever MbsObjects
            // already holds, and nothing is cleared first.
            foreach (XmlNode node in auxNode.SelectNodes("Signal"))
            {
                MbsObjects.Add(new MbsObject(node));
            }
        }

        /// <summary>
        /// Counterpart of ParseProtocolXML. It writes one "Signals" element with one child per
        /// object in list order and appends it to the given node, which is also returned.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement signalsNode = xDoc.CreateElement("Signals");
            foreach (MbsObject mbsObj in MbsObjects)
            {
                signalsNode.AppendChild(mbsObj.ToXml(xDoc));
            }

            node.AppendChild(signalsNode);
            return node;
        }

        /// <summary>
        /// Passes when the count of enabled objects equals MaxObjects. With MaxObjects 100, 101
        /// enabled objects fail and the message gets the limit appended.
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            if (MaxObjects != -1 && EnabledMbsObjects.Count > MaxObjects)
            {
                errorMessage = Properties.Resources.error_maxObjects + MaxObjects;
                return false;
            }
            else
            {
                errorMessage = "";
                return true;
            }
        }

        /// <summary>
        /// Rebuilds the object at indexChanged from the row's cell text. The config column shows a
        /// 1-based number, so "5" becomes ConfigID 4. Fields not read from the row, such as gateway
        /// and conversions, carry over from the stored object. StringLength is reset to -1.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int indexChanged)
        {
            MbsObject m = new MbsObject(MbsObjects[indexChanged]);
            m.ConfigID = (short) (Convert.ToInt32(tempDataRow.Cells[COL_CONFIGID].Value.ToString()) - 1);
            m.ExternalID = m.ConfigID;
            m.IsEnabled = Convert.ToBoolean(tempDataRow.Cells[COL_ENABLED].Value.ToString());
            m.Description = tempDataRow.Cells[COL_DESCRIPTION].Value.ToString();
            m.DataLength = IntesisMb.GetIndexFromString(tempDataRow.Cells[COL_LENBITS].Value.ToString());
            m.Format = (MbmObjectType) IntesisMb.GetIndexFromString(tempDataRow.Cells[COL_FORMAT].Value.ToString());
            m.ReadWrite = (MbsReadWrite) IntesisMb.GetIndexFromString(tempDataRow.Cells[COL_RW].Value.ToString());
            m.StringLength = -1;
            // A bit cell showing "-" (set by CheckThisRow for non-bit formats) is stored as -1.
            if (tempDataRow.Cells[COL_BIT].Value.ToString() == "-")
            {
                m.Bit = -1;
            }
            else
            {
                m.Bit = (short) Convert.ToInt32(tempDataRow.Cells[COL_BIT].Value);
            }
            m.Address = (short) Convert.ToInt32(tempDataRow.Cells[COL_ADDRESS].Value);
            MbsObjects[indexChanged] = m;
        }

        /// <summary>
        /// True only when the list exists and at least one object is enabled. A null or empty list
        /// gives false.
        /// </summary>
        internal bool CheckMinimumObjectEnabled()
        {
            if (MbsObjects != null)
            {
                if (MbsObjects.Exists(x => x.IsEnabled))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Always returns true, so repeated slave numbers produce only a warning. Gateways with
        /// slave numbers 1, 1 and 2 give 2 distinct values against 3 gateways, which sets the
        /// warning.
        /// </summary>
        internal bool CheckMBSParams(out bool showWarning, out string warningMessage)
        {
            warningMessage = null;
            showWarning = false;
            if (Gateways.Select(x => x.MbsConfig.SlaveNumber).Distinct().Count() != Gateways.Count)
            {
                showWarning = true;
                warningMessage = Internal_Array.Resources.warning_repeatedSlaveAddr;
            }
            return true;
        }
        #region FORM METHODS INTERFACE

        /// <summary>
        /// i is the MbsObjects list index. The object fills the given row itself.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int i, int slaveNumber)
        {
            MbsObjects[i].GenerateRow(ref row, AutoEnumRegistersHandler, slaveNumber);
        }

        #endregion FORM METHODS INTERFACE
        /// <summary>
        /// tempRow is the same instance as dataGridViewRow, so every change lands in the passed
        /// row, which is then returned. isCorrect is only ever set to false, so the caller must
        /// start it as true. The address comment below covers the range check.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            DataGridViewRow tempRow = dataGridViewRow;
            tempRow.Cells[COL_CONFIGID].ReadOnly = true;
            tempRow.Cells[COL_ENABLED].ReadOnly = false;


            if (indexChanged == COL_BIT)
            {
                // The bit must be a digits-only string, so null, empty, "-" or "1a" all mark the
                // row incorrect.
                if (dataGridViewRow.Cells[COL_BIT].Value == null || !Regex.IsMatch(dataGridViewRow.Cells[COL_BIT].Value.ToString(), "^\\d+$"))
                {
                    isCorrect = false;
                }

            }

            // The address pattern and range checks run only when the address column changed.
            // Valid addresses are digit-only strings up to
            // MAX_ADDRESS_VALUE, so 20000 passes and 20001 fails.
            if ((indexChanged == COL_ADDRESS) && (dataGridViewRow.Cells[COL_ADDRESS].Value==null || !Regex.IsMatch(dataGridViewRow.Cells[COL_ADDRESS].Value.ToString(), "^\\d+$") || Convert.ToInt32(dataGridViewRow.Cells[COL_ADDRESS].Value.ToString()) > MAX_ADDRESS_VALUE))
            {
                isCorrect = false;
            }

            // A length of "1" locks both format and bit to "-". The format check that follows then
            // sees "-" and keeps bit at "-" as well.
            if (dataGridViewRow.Cells[COL_LENBITS].Value.ToString() == "1")
            {
                tempRow.Cells[COL_FORMAT].ReadOnly = true;
                tempRow.Cells[COL_FORMAT].Value = "-";
                tempRow.Cells[COL_BIT].ReadOnly = true;
                tempRow.Cells[COL_BIT].Value = "-";
            }
            else
            {
                tempRow.Cells[COL_FORMAT].ReadOnly = false;
            }


            // Format text starting with "4" forces a 16-bit length and makes the bit editable,
            // replacing "-" with "0". For any other format the bit is locked to "-".
            if (dataGridViewRow.Cells[COL_FORMAT].Value.ToString().StartsWith("4"))
            {
                tempRow.Cells[COL_LENBITS].ReadOnly = true;
                tempRow.Cells[COL_LENBITS].Value = "16";
                tempRow.Cells[COL_BIT].ReadOnly = false;
                if (tempRow.Cells[COL_BIT].Value.ToString() == "-")
                {
                    tempRow.Cells[COL_BIT].Value = "0";
                }
            }
            else
            {
                tempRow.Cells[COL_BIT].ReadOnly = true;
                tempRow.Cells[COL_BIT].Value = "-";
            }

            return dataGridViewRow;
        }

        #region Logic restoring from GridView

        /// <summary>
        /// Renumbers every object so that ConfigID and ExternalID equal the list index.
        /// SaveThisRow, AutoEnumRegisters and GetIdToInsert rely on ids lining up with positions.
        /// </summary>
        internal void ReorderIdxConfigs()
        {

            for (int i = 0; i < MbsObjects.Count; i++)
            {
                MbsObject newObj = new MbsObject(MbsObjects[i]);
                newObj.ConfigID = (short)i;
                newObj.ExternalID = (short)i;
                MbsObjects[i] = newObj;
            }
        }

        #endregion Logic restoring from GridView
        /// <summary>
        /// Same header text as the address column that GetExtraCols builds.
        /// </summary>
        internal object[] GetNameColumnByBase()
        {
            return new object[] { Properties.Resources.mbm_address + " (0-based)" };
        }

        /// <summary>
        /// Returns "0" when no problem is found. Otherwise it returns the first error message and
        /// sets firstError to a ConfigID: the object itself for format or string errors, or the
        /// clashing object for overlaps. Objects are checked in list order, and the first failure
        /// stops the scan.
        /// </summary>
        internal string CheckProjectObjects(List<MbsObject> activeMBSElements, ref int firstError)
        {
            foreach (MbsObject obj in activeMBSElements)
            {
                if (obj.Format == MbmObjectType.NO_FORMAT)
                {
                    firstError = obj.ConfigID;
                    return Resources.error_selectValidFormat;
                }

                if (obj.Format == MbmObjectType.STRING && obj.StringLength == -1)
                {
                    firstError = obj.ConfigID;
                    return Resources.error_selectValidString;
                }

                int auxObjAddress = obj.Address;
                int auxObjLen = obj.DataLength;
                int auxObjObjStringLength = obj.StringLength;
                MbmObjectType auxObjFormat = obj.Format;
                int auxObjBitIndex = obj.Bit;

                // Branches are chosen in order. A STRING with DataLength 16 or 32 is handled here,
                // not by the string branch. A 16-bit object clashes with any other object at the
                // same address whose length is not 32.
                if ((auxObjLen == 16) && (auxObjFormat != MbmObjectType.BITFIELDS))
                {
                    var res = activeMBSElements.FindIndex(x => x.DataLength != 32 && auxObjFormat != MbmObjectType.BITFIELDS && (auxObjAddress == x.Address && x.ConfigID != obj.ConfigID));
                    if (res != -1)
                    {
                        firstError = activeMBSElements[res].ConfigID;
                        return Resources.error_addrRepeated;
                    }
                }
                else if ((auxObjLen == 32) && (auxObjFormat != MbmObjectType.BITFIELDS))
                {
                    // A 32-bit value takes two registers. At address 10 it clashes with any other
                    // object at 10 or 11, whatever that object's length.
                    var res = activeMBSElements.FindIndex(x => ((auxObjAddress == x.Address) || (auxObjAddress + 1 == x.Address)) && x.ConfigID != obj.ConfigID);
                    if (res != -1)
                    {
                        firstError = activeMBSElements[res].ConfigID;
                        return Resources.error_addrRepeated;
                    }
                }
                else if (auxObjFormat == MbmObjectType.BITFIELDS)
                {
                    // Bit fields clash only when another bit-field object uses the same address
                    // and the same bit index.
                    var res = activeMBSElements.FindIndex(x => auxObjFormat == x.Format && auxObjAddress == x.Address && auxObjBitIndex == x.Bit && x.ConfigID != obj.ConfigID);
                    if (res != -1)
                    {
                        firstError = activeMBSElements[res].ConfigID;
                        return Resources.error_bitRepeated;
                    }
                }
                else if (auxObjFormat == MbmObjectType.STRING)
                {
                    // A string covers StringLength/2 registers. Address 100 with length 10
                    // reserves 100 to 104, and any other object starting in that range is
                    // reported.
                    int addressn = auxObjAddress + (auxObjObjStringLength / 2);
                    int elementWithRepeatedAddr = activeMBSElements.FindIndex(x => (x.ConfigID != obj.ConfigID && (x.Address >= auxObjAddress && x.Address < addressn)));
                    if (elementWithRepeatedAddr != -1)
                    {
                        firstError = activeMBSElements[elementWithRepeatedAddr].ConfigID;
                        return Resources.error_addrUsed;
                    }
                }
            }
            return "0";

        }

        public override string GetTabName()
        {
            return _myTabName;
        }

        public override string GetPrefix()
        {
            return _myPrefix;
        }

        /// <summary>
        /// Every column allows multi-select.
        /// </summary>
        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Adds increment to the ids of every object after position offset. The object at offset is
        /// unchanged. With offset 2 and ids equal to positions, ids 3 and 4 become 4 and 5, which
        /// leaves id 3 free for an insert.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            for (int i = offset + 1; i < MbsObjects.Count; i++)
            {
                int newIdCfg = MbsObjects[i].ConfigID + increment;
                MbsObject newObj = new MbsObject(MbsObjects[i]);
                newObj.ConfigID = (short)newIdCfg;
                newObj.ExternalID = (short)newIdCfg;
                MbsObjects[i] = newObj;
            }
        }

        /// <summary>
        /// Builds a new object from a row without touching MbsObjects. offsetColumn shifts every
        /// column read for rows with extra leading cells. ConfigID comes from offsetCfgId, not from
        /// the row, and GatewayIndex is not assigned here.
        /// </summary>
        internal MbsObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn=0,int offsetCfgId =0,bool isError = false, bool isGeneral = false )
        {
            MbsObject auxObj = new MbsObject();
            auxObj.ConfigID = (short)offsetCfgId;
            auxObj.ExternalID = auxObj.ConfigID;
            auxObj.IsEnabled = Convert.ToBoolean(row.Cells[COL_ENABLED + offsetColumn].Value);
            auxObj.ReadWrite = (MbsReadWrite)IntesisMb.GetIndexFromString(row.Cells[COL_RW + offsetColumn].Value.ToString());
            auxObj.StringLength = -1;
            // Only when the description starts with a NUL character are all NULs removed, and the
            // cleaned text is written back into the row, so "\0Temp" becomes "Temp".
            if (row.Cells[COL_DESCRIPTION + offsetColumn].Value.ToString().StartsWith("\0"))
            {
                row.Cells[COL_DESCRIPTION + offsetColumn].Value = 
                    row.Cells[COL_DESCRIPTION + offsetColumn].Value.ToString().Replace("\0", "");
            }
            auxObj.Description = row.Cells[COL_DESCRIPTION + offsetColumn].Value.ToString();
            auxObj.DataLength = IntesisMb.GetIndexFromString(row.Cells[COL_LENBITS + offsetColumn].Value.ToString());
            auxObj.Format = (MbmObjectType)IntesisMb.GetIndexFromString(row.Cells[COL_FORMAT + offsetColumn].Value.ToString());
            
            
            if (row.Cells[COL_BIT + offsetColumn].Value.ToString() == "-")
            {
                auxObj.Bit = -1;
            }
            else
            {
                auxObj.Bit = (short)Convert.ToInt32(row.Cells[COL_BIT + offsetColumn].Value);
            }

            auxObj.Address = (short)Convert.ToInt32(row.Cells[COL_ADDRESS + offsetColumn].Value);
            // Filters and operations are both parsed from the second-to-last cell and differ only
            // in the second flag passed to the parser.
            auxObj.FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, row.Cells[row.Cells.Count - 2].Value.ToString());
            auxObj.OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, row.Cells[row.Cells.Count - 2].Value.ToString());
            
            // Rows flagged as errors become fixed and virtual objects. Other rows get neither
            // flag.
            if (isError)
            {
                auxObj.IsFixed = true;
                auxObj.IsVirtual = true;
            }
            else
            {
                auxObj.IsFixed = false;
                auxObj.IsVirtual = false;
            }

            auxObj.IsGeneral = isGeneral;
            return auxObj;

        }

        /// <summary>
        /// Writable only for TRIGGER and READWRITE objects.
        /// </summary>
        public override bool GetWriteEnabled(int index)
        {
            if (MbsObjects[index].ReadWrite == MbsReadWrite.TRIGGER | MbsObjects[index].ReadWrite == MbsReadWrite.READWRITE)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Gives the next free id after the highest ConfigID among objects in gateways with a lower
        /// index. If gateways 0 and 1 hold ids up to 7, gatewayIndex 2 gives 8. With no
        /// lower-gateway objects the result is 0.
        /// </summary>
        internal int GetIdToInsert(int gatewayIndex)
        {
            List<MbsObject> list = MbsObjects.Where(x=>x.GatewayIndex<gatewayIndex).ToList();
            if (list.Count>0)
            {
                return list.OrderByDescending(x=>x.ConfigID).First().ConfigID+1;
            }
            else
            {
                return 0;
            }
            
        }
        /// <summary>
        /// Appends five column indices shifted by offset. The list is not cleared first.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols,int offset)
        {
            visibleCols.Add(COL_CONFIGID + offset);
            visibleCols.Add(COL_DESCRIPTION + offset);
            visibleCols.Add(COL_FORMAT + offset);
            visibleCols.Add(COL_ADDRESS + offset);
            visibleCols.Add(COL_RW + offset);
        }

        /// <summary>
        /// Address and enabled cells are always editable. For virtual objects every other
        /// non-negative column is blocked. A negative column index is allowed.
        /// </summary>
        internal bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex)
        {
            if (columnIndex==COL_ADDRESS || columnIndex ==COL_ENABLED )
            {
                return true;
            }
            if (columnIndex >= 0 && MbsObjects[rowIndex].IsVirtual)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every selected cell must be in the address column. Otherwise it returns false before
        /// anything changes. Cells are sorted top to bottom, so start 100 with increment 2 over
        /// three cells gives 100, 102 and 104.
        /// </summary>
        internal bool AutoEnumRegisters(int startIndex, int increment, DataGridViewSelectedCellCollection cellCollection, int colOffset)
        {
            List<DataGridViewCell> vecCells = new List<DataGridViewCell>();
            foreach (DataGridViewCell cell in cellCollection)
            {
                if (cell.ColumnIndex != COL_ADDRESS + colOffset)
                {
                    return false;
                }
                vecCells.Add(cell);
            }
            vecCells = vecCells.OrderBy(x => x.RowIndex).ToList();

            int actNumber = startIndex;
            for (int i = 0; i < vecCells.Count; i++)
            {
                // The first cell shows the 1-based id, so subtracting one gives the list index.
                // This holds only while ids match positions.
                int idx = Convert.ToInt32(vecCells[i].OwningRow.Cells[0].Value) - 1;
                MbsObject newObj = new MbsObject(MbsObjects[idx]);
                newObj.Address = actNumber;
                MbsObjects[idx] = newObj;
                CellModificationModel mod = new CellModificationModel()
                {
                    ColIndex = COL_ADDRESS + colOffset,
                    NewValue = newObj.Address.ToString(),
                    ObjIndex = -1,
                    RowIndex = vecCells[i].RowIndex
                };
                // ObjIndex -1 and the visible row index tell the subscriber to update the grid
                // cell directly.
                UpdateObjectInDataGridView(mod, new EventArgs());
                actNumber += increment;
            }
            return true;
        }

        /// <summary>
        /// The cast requires the form produced by GetMyForm. Nodes and gateways are loaded before
        /// the gateway control is refreshed.
        /// </summary>
        public override void LoadFormOptions(Form internalForm)
        {
            frmInternalMBSArray auxForm = (frmInternalMBSArray)internalForm;
            auxForm.InitializeNodes(Nodes);
            auxForm.InitializeGateways(Gateways);
            auxForm.UpdateGatewaysControl();
        }

        /// <summary>
        /// Bit, format, address and read/write are the only columns shown in the summary.
        /// </summary>
        internal bool VisibleSummaryCol(int index)
        {
            if (index == COL_BIT)
            {
                return true;
            }
            if (index == COL_FORMAT)
            {
                return true;
            }
            if (index == COL_ADDRESS)
            {
                return true;
            }
            if (index == COL_RW)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Only the config id column is sorted numerically.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            return index == COL_CONFIGID;
        }

        /// <summary>
        /// Accepts any value with no error.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex,int rowIndex,  object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = "";
            error = RowValidation.OK;
            return true;
        }


        #region FORM and LIVE_VARS INTERFACE
        /// <summary>
        /// Expects text like "X:0A=12;rest". The hex part after ':' is the register address (0A
        /// gives 10), and the text before ';' is the value. The id is the index of the object with
        /// that address on the given gateway, or -1 if none matches. A gwIndex of -1 returns early,
        /// setting only stringValue to null.
        /// </summary>
        internal void ParseInternalChangeOfValue(string line, int gwIndex, ref double value, ref int id, ref string stringValue)
        {
            string[] strings = line.Split('=');
            stringValue = null;
            if (gwIndex==-1)
            {
                return;
            }
            int objectID = int.Parse(strings[0].Split(':')[1], System.Globalization.NumberStyles.HexNumber);
            id = MbsObjects.FindIndex(x => x.Address == objectID && x.GatewayIndex == gwIndex);
            // STRING objects decode the value as hex text into stringValue. Otherwise "f" or an
            // empty value maps to 255.0, and anything else is parsed as a number. When no object
            // matches, the numeric path is still taken.
            if (id != -1 && MbsObjects[id].Format == MbmObjectType.STRING)
            {
                stringValue = TypeUtils.ConvertHexStringToString(strings[1].Split(';')[0]);
            }
            else if (strings[1].Split(';')[0] == "f" || strings[1] == "")
            {
                value = 255.0;
            }
            else
            {
                string valString = strings[1].Split(';')[0];
                value = TypeUtils.ParseDoubleFromValueString(valString);
            }
        }

        /// <summary>
        /// objConfigID must match an object, because the index found is used directly. When the
        /// line cannot be built, any error is shown over the first open form and an empty string is
        /// returned.
        /// </summary>
        internal string CreateInternalUpdateValueLine(string value, int objConfigID)
        {
            string line;
            string error;

            int idx = MbsObjects.FindIndex(x => x.ConfigID == objConfigID);

            if (!IntesisMb.CreateMBSSignalViewerLineNoPrefix(MbsObjects[idx], MbsObjects[idx].Address, value, out line, out error, true))
            {
                if (!string.IsNullOrEmpty(error))
                {
                   MetroMessageBox.Show(Application.OpenForms[0], error, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return "";
            }

            // Successful lines get the "0MS:" prefix. An empty line still gives an empty result.
            if (!string.IsNullOrEmpty(line))
            {
                return "0MS:" + line;
            }
            return "";
        }

        /// <summary>
        /// Builds a query line from the object's address as 8 uppercase hex digits, so address 300
        /// becomes "0MS:0000012C?". objConfigID must match an object, because Find's result is used
        /// directly.
        /// </summary>
        internal String CreateInternalAskValueLine(int objConfigID)
        {
            string idxStr = MbsObjects.Find(x => x.ConfigID == objConfigID).Address.ToString("X");
            idxStr = idxStr.PadLeft(8, '0');
            return "0MS:" + idxStr + "?";
        }

  
        #endregion FORM and LIVE_VARS INTERFACE

        /// <summary>
        /// Requires general information and at least one of the RTU and TCP sections. Each section
        /// that is present must pass its own check, and a non-empty signals section is also
        /// required.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode xblProtocolNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, XblNodeTags.GENERAL_INFORMATION))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, XblNodeTags.RTU) &&
                !JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, XblNodeTags.TCP))
            {
                return false;
            }

            if (JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, XblNodeTags.RTU))
            {
                if (!CheckRtuInfoFromXBL(JalvirixXBL.FindNodeByTag(xblProtocolNode.Items, XblNodeTags.RTU)))
                {
                    return false;
                }
            }

            if (JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, XblNodeTags.TCP))
            {
                if (!CheckTcpInfoFromXBL(JalvirixXBL.FindNodeByTag(xblProtocolNode.Items, XblNodeTags.TCP)))
                {
                    return false;
                }
            }

            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, XblNodeTags.SIGNALS))
            {
                return false;
            }
            if (!CheckSignalsInfoFromXBL(JalvirixXBL.FindNodeByTag(xblProtocolNode.Items, XblNodeTags.SIGNALS)))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// The first item of the signals node must be an array. An empty array fails, and every
        /// entry needs format, address and read/write tags.
        /// </summary>
        private bool CheckSignalsInfoFromXBL(XblNode objectsNode)
        {
            XblArray objectNode = (XblArray)objectsNode.Items[0];
            if (!objectNode.Items.Any())
            {
                return false;
            }
            for (int i = 0; i < objectNode.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(objectNode, i, XblArrayTags.FORMAT))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(objectNode, i, XblArrayTags.ADDRESS))
                {
                    return false;
                }
                if (!JalvirixXBL.CheckArrayByTag(objectNode, i, XblArrayTags.RW))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Fails unless COM number, baud rate, data size, parity, stop bits and slave address are
        /// all present.
        /// </summary>
        private bool CheckRtuInfoFromXBL(XblNode rtuNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, XblNodeTags.COM_NUMBER))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, XblNodeTags.BAUD_RATE))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, XblNodeTags.DATA_SIZE))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, XblNodeTags.PARITY))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, XblNodeTags.STOP_BITS))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(rtuNode.Items, XblNodeTags.SLAVE_ADDRESS))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fails unless both IP and port tags are present.
        /// </summary>
        private bool CheckTcpInfoFromXBL(XblNode tcpNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(tcpNode.Items, XblNodeTags.IP))
            {
                return false;
            }
            if (!JalvirixXBL.CheckElementsByTag(tcpNode.Items, XblNodeTags.PORT))
            {
                return false;
            }
            return true;
        }



        /// <summary>
        /// Appends one object read through ExtractObjectInfoFromRow with the given column offset
        /// and id. It is neither fixed, virtual nor general.
        /// </summary>
        internal void ImportObjectFromExcelRow(DataGridViewRow excelRow, int columnOffset, int configId)
        {
            MbsObject auxObj = ExtractObjectInfoFromRow(excelRow, columnOffset, configId);
            MbsObjects.Add(auxObj);
        }

        /// <summary>
        /// A virtual target object cannot share a conversion. Otherwise both objects must have the
        /// same read/write mode as derived by ConversionObject.
        /// </summary>
        internal bool CheckConversionMultiAllowed(int firstObjectIndex, int objectIndex)
        {
            if (MbsObjects[objectIndex].IsVirtual)
            {
                return false;
            }
            ConversionObject auxObj = new ConversionObject(MbsObjects[firstObjectIndex]);
            ConversionObject auxObj1 = new ConversionObject(MbsObjects[objectIndex]);
            if (auxObj.RwMode != auxObj1.RwMode)
            {
                return false;
            }
            return true;
        }
    }
}
