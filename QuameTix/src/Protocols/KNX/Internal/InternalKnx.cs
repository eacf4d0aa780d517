/*
 * Keeps the KNX side of a project as a list of KnxComObject entries, each with a DPT, flags, a
 * sending group address, listening addresses and conversion references, edited in a twelve-column
 * grid and saved to XML. Objects come from XML, from tab-separated V4 signal files, from paired
 * BACnet and Modbus objects, or from grid rows. EnabledKnxObjects must be assigned before
 * conversions, license checks, XBL export or signal-viewer lines are used. Export rebuilds
 * GroupAddresses before Associations, because association indexes point into the sorted address
 * list. ConfigID and ExternalID follow list position and are renumbered whenever objects move.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.KNX.External;
using QuameTix.Protocols.MB;
using MetroFramework;


namespace QuameTix.Protocols.KNX.Internal
{
    /// <summary>
    /// Supplies the KNX tab to the InternalProtocol framework: the form, grid columns, tab name,
    /// prefix, row checks and XBL node come from the overrides, while the internal methods serve
    /// import, export, license checks and the signal viewer.
    /// </summary>
    public class InternalKnx : InternalProtocol
    {
        #region Properties

        /// <summary>
        /// Cell positions of the KNX columns in a row. GetInternalCols returns the columns in
        /// exactly this order, so SaveThisRow, CheckThisRow and CheckAllowedValue can index cells
        /// by these numbers. The two V4 parsers also reuse _COL_R and _COL_PRIORITY as plain field
        /// numbers 10 and 11.
        /// </summary>
        public const int _COL_CONFIGID = 0;
        public const int _COL_ENABLED = 1;
        public const int _COL_DESCRIPTION = 2;
        public const int _COL_DPT = 3;
        public const int _COL_SENDING = 4;
        public const int _COL_LISTENING = 5;
        public const int _COL_U = 6;
        public const int _COL_T = 7;
        public const int _COL_RI = 8;
        public const int _COL_W = 9;
        public const int _COL_R = 10;
        public const int _COL_PRIORITY = 11;
        public const int MAX_STRING_LENGTH = 500;
        /// <summary>
        /// Set in the constructor only when initializeForm is true; GetMyForm overwrites it with a
        /// new form on every call.
        /// </summary>
        private frmInternalKNX _myForm;

        //Data Grid Best Columns
        private DataGridViewColumn ch_configId;
        private DataGridViewColumn ch_active;
        private DataGridViewTextBoxColumn ch_Description;
        private DataGridViewColumn ch_DPT;
        private DataGridViewColumn ch_group;
        private DataGridViewColumn ch_addressGroup;
        private DataGridViewColumn ch_r;
        private DataGridViewColumn ch_w;
        private DataGridViewColumn ch_t;
        private DataGridViewDisableButtonColumn ch_u;
        private DataGridViewColumn ch_ri;
        private DataGridViewColumn ch_priority;

        /// <summary>
        /// CheckThisExcelRow rejects any row whose cell count differs from this value and then
        /// validates this many cells, so it has to stay equal to the twelve columns GetInternalCols
        /// returns.
        /// </summary>
        public int ColumnsCount { get; set; } = 12;

        //Properties of KNX protocol
        private readonly string _myTabName = "KNX";
        private readonly string _myPrefix = "KX";

        /// <summary>
        /// -1 means no limit. UpdateProjectLicense derives the other two limits from it: MaxObjects
        /// 50 gives MaxGAddress 50 and MaxAssociations 100, while -1 leaves both at -1.
        /// </summary>
        public int MaxObjects { get; set; } = -1;

        public int MaxGAddress { get; set; } = -1;
        public int MaxAssociations { get; set; } = -1;

        /// <summary>
        /// Every object in grid order; ReorderIdxConfigs, IncrementIdxConfig and MoveRowByOne keep
        /// ConfigID and ExternalID in step with list position.
        /// </summary>
        public List<KnxComObject> KnxObjects { get; set; }
        /// <summary>
        /// The subset used for conversions, license checks, XBL export and signal-viewer lines.
        /// None of these methods assign it, so it must be set before they run; signal-viewer
        /// indexes into it are 1-based.
        /// </summary>
        public List<KnxComObject> EnabledKnxObjects { get; set; }
        public List<KnxComObject> KnxObjectsForRestore { get; set; }
        /// <summary>
        /// Rebuilt from EnabledKnxObjects by MountGroupAddressesObject, unique by address and
        /// sorted ascending; association address indexes are 1-based positions in this list.
        /// </summary>
        public List<GroupAddress> GroupAddresses { get; set; }
        /// <summary>
        /// Rebuilt by MountAssociationsObject; each entry pairs a 1-based position in
        /// GroupAddresses with a 1-based position in EnabledKnxObjects.
        /// </summary>
        public List<Association> Associations { get; set; }

        //XBL Params
        public short ManufacturerID { get; set; } = 0x77;
        public byte[] OrderInfo { get; set; } = new byte[10];
        public byte[] ApplicationVersion { get; set; } = new byte[5];
        public byte[] InterfaceVersion { get; set; } = new byte[5];
        /// <summary>
        /// Read from the IndAddress element and written to the XBL as two big-endian bytes after a
        /// cast to ushort.
        /// </summary>
        public int PhysicalAddress { get; set; }
        /// <summary>
        /// Key1, Key2 and Key3 each give the first four UTF-8 bytes of the 12-byte keys block; a
        /// null key or one shorter than four bytes makes the copy throw, which
        /// CreateInternalXBLNode catches and reports as a failed node.
        /// </summary>
        public string Key1 { get; set; }
        /// <summary>
        /// When false, CheckProjectObjects rejects sending addresses above 32767; the value is also
        /// passed when CreateKNXObject formats a generated sending address.
        /// </summary>
        public bool UseExtendedAddresses { get; set; }
        public string Key2 { get; set; }
        public string Key3 { get; set; }

        #region InternalProtocol params
        /// <summary>
        /// Instance views of the column constants for callers that work through a protocol
        /// instance; the switch in CheckAllowedValue uses the const fields because case labels must
        /// be constants.
        /// </summary>
        public int COL_CONFIGID => _COL_CONFIGID;
        public int COL_ENABLED => _COL_ENABLED;
        public int COL_DESCRIPTION => _COL_DESCRIPTION;
        public int COL_DPT => _COL_DPT;
        public int COL_SENDING => _COL_SENDING;
        public int COL_LISTENING => _COL_LISTENING;
        public int COL_U => _COL_U;
        public int COL_T => _COL_T;
        public int COL_RI => _COL_RI;
        public int COL_W => _COL_W;
        public int COL_R => _COL_R;
        public int COL_PRIORITY => _COL_PRIORITY;
        #endregion

        #region Event Overrides
        #region Events
        /// <summary>
        /// Handed to KnxComObject.GenerateRow by PopulateRow for every row it fills.
        /// </summary>
        public event EventHandler AutoEnumKNXGroupAddress;
        /// <summary>
        /// Raised by AutoEnumGroupAddresses once per renumbered cell, with a CellModificationModel
        /// as the sender; it is invoked directly, so a handler must be attached before that method
        /// runs.
        /// </summary>
        public event EventHandler UpdateObjectInDataGridView;
        /// <summary>
        /// Raised by ParseProtocolXML with the DefaultGA XmlNode as the sender, only when that
        /// element exists; a handler must be attached before such a file is parsed.
        /// </summary>
        public event EventHandler ParseDefaultGANode;
        #endregion
        #endregion
        #endregion

        #region Constructors
        //Constructors
        public InternalKnx(bool initializeForm = true, DptSpecificSelection dptSelection = DptSpecificSelection.COMMON)
        {
            // With initializeForm false no form is built, so the instance can parse and export
            // without UI; GetMyForm still creates a form on request.
            if (initializeForm) _myForm = new frmInternalKNX();
            // EnabledKnxObjects, GroupAddresses and KnxObjectsForRestore stay null here;
            // GroupAddresses is filled later by MountGroupAddressesObject.
            KnxObjects = new List<KnxComObject>();
            Associations = new List<Association>();
            // This selection is stored on JalvirixKnx, not on this instance, so it applies to
            // every later DPT conversion.
            JalvirixKnx.dptSpecificSelection = dptSelection;
            // Columns are built even without a form, so GetInternalCols always has column objects
            // to return.
            InitializeDataColumns();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// A new form replaces _myForm on each call, including one created by the constructor.
        /// </summary>
        public override Form GetMyForm()
        {
            _myForm = new frmInternalKNX();
            return _myForm;
        }

        /// <summary>
        /// Returns the column objects built by InitializeDataColumns, in _COL_ order, so a column's
        /// position in this list equals its constant.
        /// </summary>
        public override List<DataGridViewColumn> GetInternalCols()
        {
            return new List<DataGridViewColumn>
            {
                ch_configId,
                ch_active,
                ch_Description,
                ch_DPT,
                ch_group,
                ch_addressGroup,
                ch_u,
                ch_t,
                ch_ri,
                ch_w,
                ch_r,
                ch_priority
            };
        }

        /// <summary>
        /// Builds the twelve columns. The cell templates are shared: one text cell serves the
        /// index, description, sending and listening columns, one button cell all five flag
        /// columns, and one combo box cell both DPT and priority.
        /// </summary>
        public void InitializeDataColumns()
        {
            DataGridViewCell cell0 = new DataGridViewTextBoxCell();
            DataGridViewButtonCell buttonCell = new DataGridViewButtonCell();
            DataGridViewCell comboBoxCell = new DataGridViewComboBoxCell();
            DataGridViewCell checkBoxCell = new DataGridViewCheckBoxCell();


            ch_configId = new DataGridViewColumn();
            ch_configId.Name = Properties.Resources.knx_index;
            ch_configId.ReadOnly = true;
            ch_configId.Width = 25;
            // The index column holds uint values; SortByNumber marks it as the only column that
            // sorts numerically.
            ch_configId.ValueType = typeof(uint);
            ch_configId.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_configId.Visible = true;
            ch_configId.CellTemplate = cell0;
            ch_configId.ToolTipText = Properties.Resources.knx_indexTooltip;

            ch_active = new DataGridViewCheckBoxColumn();
            ch_active.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_active.Name = Properties.Resources.bacnet_active;
            ch_active.ReadOnly = false;
            ch_active.Width = 50;
            ch_active.CellTemplate = checkBoxCell;
            ch_active.ToolTipText = Properties.Resources.bacnet_activeTooltip;

            ch_Description = new DataGridViewTextBoxColumn();
            ch_Description.Name = Properties.Resources.knx_description;
            ch_Description.Width = 100;
            // Descriptions typed into the grid are limited to MAX_STRING_LENGTH characters.
            ch_Description.MaxInputLength = MAX_STRING_LENGTH;
            ch_Description.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_Description.CellTemplate = cell0;
            ch_Description.ToolTipText = Properties.Resources.knx_descriptionTooltip;

            ch_DPT = new DataGridViewColumn();
            ch_DPT.Name = Properties.Resources.knx_dpt;
            ch_DPT.Width = 200;
            ch_DPT.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_DPT.CellTemplate = comboBoxCell;
            ch_DPT.ReadOnly = false;
            ch_DPT.ToolTipText = Properties.Resources.knx_dptTooltip;

            ch_group = new DataGridViewColumn();
            ch_group.Name = Properties.Resources.knx_sending;
            ch_group.Width = 100;
            ch_group.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_group.CellTemplate = cell0;
            ch_group.ToolTipText = Properties.Resources.knx_sendingTooltip;

            ch_addressGroup = new DataGridViewColumn();
            ch_addressGroup.Name = Properties.Resources.knx_listening;
            ch_addressGroup.Width = 130;
            ch_addressGroup.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_addressGroup.CellTemplate = cell0;
            ch_addressGroup.ToolTipText = Properties.Resources.knx_listeningTooltip;

            // U uses DataGridViewDisableButtonColumn while T, Ri, W and R use plain button
            // columns; all five are read-only and hold either the flag letter or two spaces (see
            // GetNextFlagValue).
            ch_u = new DataGridViewDisableButtonColumn();
            ch_u.Name = Properties.Resources.knx_U;
            ch_u.Width = 25;
            ch_u.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_u.CellTemplate = buttonCell;
            ch_u.ReadOnly = true;
            ch_u.ToolTipText = Properties.Resources.knx_UTooltip;

            ch_t = new DataGridViewButtonColumn();
            ch_t.Name = Properties.Resources.knx_T;
            ch_t.Width = 25;
            ch_t.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_t.CellTemplate = buttonCell;
            ch_t.ReadOnly = true;
            ch_t.ToolTipText = Properties.Resources.knx_TTooltip;

            ch_ri = new DataGridViewButtonColumn();
            ch_ri.Name = Properties.Resources.knx_Ri;
            ch_ri.Width = 25;
            ch_ri.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_ri.CellTemplate = buttonCell;
            ch_ri.ReadOnly = true;
            ch_ri.ToolTipText = Properties.Resources.knx_RiTooltip;

            ch_w = new DataGridViewButtonColumn();
            ch_w.Name = Properties.Resources.knx_W;
            ch_w.Width = 25;
            ch_w.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_w.CellTemplate = buttonCell;
            ch_w.ReadOnly = true;
            ch_w.ToolTipText = Properties.Resources.knx_WTooltip;

            ch_r = new DataGridViewButtonColumn();
            ch_r.Name = Properties.Resources.knx_R;
            ch_r.Width = 25;
            ch_r.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_r.CellTemplate = buttonCell;
            ch_r.ReadOnly = true;
            ch_r.ToolTipText = Properties.Resources.knx_RTooltip;

            ch_priority = new DataGridViewColumn();
            ch_priority.Name = Properties.Resources.knx_priority;
            ch_priority.Width = 70;
            ch_priority.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_priority.CellTemplate = comboBoxCell;
            ch_priority.ReadOnly = false;
            // Priority stays in every row so SaveThisRow and CheckAllowedValue can read it, but it
            // is hidden and GetVisibleColumns leaves it out too.
            ch_priority.Visible = false;
            ch_priority.ToolTipText = Properties.Resources.knx_priorityTooltip;
        }
        #region Parsing Methods

        /// <summary>
        /// Gives each enabled object a ConversionID: objects with at least one filter or operation
        /// get the index returned by JalvirixConversion.CreateConversionList, which works against
        /// mFilters, mOperations and activeConversions; the rest keep 255. CreateKNXConfigNode
        /// later writes this value as one byte.
        /// </summary>
        internal void CreateConversionsTable(List<Conversion> mFilters,
            List<Conversion> mOperations,
            List<Conversion> activeConversions)
        {
            // Loops by index because each entry is replaced; setting a list element during a
            // foreach over the same list would make the enumerator throw.
            for (var i = 0; i < EnabledKnxObjects.Count; i++)
            {
                var idx = 255;
                if (EnabledKnxObjects[i].FilterIDs.Count > 0 || EnabledKnxObjects[i].OperationIDs.Count > 0)
                    idx = JalvirixConversion
                        .CreateConversionList(EnabledKnxObjects[i].FilterIDs,
                            EnabledKnxObjects[i].OperationIDs,
                            mFilters,
                            mOperations,
                            activeConversions);
                // The change goes on a new KnxComObject built from the old one, so the old
                // instance keeps its own ConversionID.
                var copyObj = new KnxComObject(EnabledKnxObjects[i]);
                copyObj.ConversionID = (short) idx;
                EnabledKnxObjects[i] = copyObj;
            }
        }
		#region V4 Parser
		/// <summary>
		/// Only the "Modbus" external name is parsed; any other name leaves the objects unchanged
		/// and returns true with error OK.
		/// </summary>
		internal bool ParseKNXObjectsFromV4(string signalsFile, string externalName, out ProjectErrorV4 error)
		{
			error = ProjectErrorV4.OK;
			switch (externalName)
			{
				case "Modbus":
					return ParseObjectsFromModbusRTUProject(signalsFile, out error);
			}
			return true;
		}
		/// <summary>
		/// Reads a tab-separated signals file and appends one object per line, with IDs equal to
		/// the current object count. Any exception, such as a short line or a non-numeric EIS
		/// field, is logged and returns false with PARSE_INT_SIGNALS; objects added from earlier
		/// lines stay in KnxObjects.
		/// </summary>
		private bool ParseObjectsFromModbusRTUProject(string signalsFile, out ProjectErrorV4 error)
		{
			error = ProjectErrorV4.OK;

			try
			{
				var lines = File.ReadAllLines(signalsFile, Encoding.Default);
				// The first four lines are not read; every later line needs at least 15
				// tab-separated fields or the indexing below throws.
				for (int i = 4; i < lines.Length; i++)
				{
					var confLine = lines[i];
					string[] confFields = confLine.Split('\t');

					var description = confFields[6];
					// Only the part before the first '-' is parsed, e.g. "12-text" gives 12, which
					// is cast to V4EisValue for GetDPTDefaultFromEIS; a non-numeric part throws
					// and ends the parse.
					var analysis = Convert.ToInt32(confFields[7].Split('-')[0]);
					var sendingString = confFields[8];
					var listeningStrings = confFields[9];
					// _COL_R and _COL_PRIORITY serve here as field numbers 10 and 11, so R is read
					// from field 10 and W from field 11. Each flag is true when its field contains
					// the letter anywhere.
					var r = confFields[_COL_R].Contains("R") ? true : false;
					var w = confFields[_COL_PRIORITY].Contains("W") ? true : false;
					var t = confFields[12].Contains("T") ? true : false;
					var u = confFields[13].Contains("U") ? true : false;
					// Enabled when field 14 contains "1" anywhere, so "10" also counts as enabled.
					var enabled = confFields[14].Contains("1") ? true : false;

					var dpt = JalvirixKnx.GetDPTDefaultFromEIS((V4EisValue)analysis);

					// Rows whose field 2 begins with "0" become fixed, virtual objects with the
					// DPT string "1.005: alarm" instead of the EIS default. Both kinds get
					// priority 3, UpdateGA 0, Ri off, and field 8 as sending and field 9 as
					// listening addresses.
					if (confFields[2].StartsWith("0"))
						CreateKNXObject(KnxObjects.Count, KnxObjects.Count, "1.005: alarm", description, u, t, false, w, r, enabled, 3, 0, sendingString, listeningStrings, true, true);
					else
						CreateKNXObject(KnxObjects.Count, KnxObjects.Count, dpt, description, u, t, false, w, r, enabled, 3, 0, sendingString, listeningStrings, false, false);
				}
			}
			catch (Exception e)
			{
				error = ProjectErrorV4.PARSE_INT_SIGNALS;
				SessionLog.WriteError("Exception while parsing int signals", e);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Same row format as the RTU parser shifted one field right, with five lines skipped and
		/// fields 1 to 3 holding port number, slave index and row marker. A row is added only when
		/// its port falls inside the TCP node list and its slave field parses; rows whose field 3
		/// starts with "0" are dropped, not turned into alarm objects. Exceptions are not caught,
		/// so they reach the caller with earlier objects already added.
		/// </summary>
		public void ParseObjectsFromModbusTCPProject(string signalsFile, List<Protocols.MB.MbmTcpNode> tcpNodes = null, List<Protocols.MB.MbmRtuNode> rtuNodes = null)
		{
			// Null lists count as empty; with both empty, any row with a non-negative port number
			// is skipped by the port test below.
			tcpNodes = tcpNodes ?? new List<Protocols.MB.MbmTcpNode>();
			rtuNodes = rtuNodes ?? new List<Protocols.MB.MbmRtuNode>();
			var lines = File.ReadAllLines(signalsFile, Encoding.Default);
			for (int i = 5; i < lines.Length; i++)
			{
				var confLine = lines[i];
				string[] confFields = confLine.Split('\t');
				bool toBeContinued = false;

				var description = confFields[7];
				var analysis = Convert.ToInt32(confFields[8].Split('-')[0]);
				var sendingString = confFields[9];
				// Fields shift by one from the RTU layout: listening addresses come from field 10
				// (via _COL_R) and R from field 11 (via _COL_PRIORITY).
				var listeningStrings = confFields[_COL_R];
				var r = confFields[_COL_PRIORITY].Contains("R") ? true : false;
				var w = confFields[12].Contains("W") ? true : false;
				var t = confFields[13].Contains("T") ? true : false;
				var u = confFields[14].Contains("U") ? true : false;
				var enabled = confFields[15].Contains("1") ? true : false;

				var dpt = JalvirixKnx.GetDPTDefaultFromEIS((V4EisValue)analysis);

				var portsNum = Convert.ToInt32(confFields[1]);
				// Example: with 2 RTU nodes and 3 TCP nodes, port 5 gives 5 - 2 = 3, not below 3,
				// so the row is skipped; port 4 gives 2 and passes this test.
				if (portsNum - rtuNodes.Count >= tcpNodes.Count)
				{
					toBeContinued = true;
				}

				var slaveIndex = -1;
				// The slave field must be an integer and port - 1 must index tcpNodes; with 3 TCP
				// nodes, port 4 fails here (3 is not below 3) even though it passed the test
				// above.
				if (Int32.TryParse(confFields[2], out slaveIndex) && portsNum - 1 < tcpNodes.Count)
				{
					tcpNodes[portsNum - 1].ContainedDevices.FindIndex(x => x.SlaveIndex == slaveIndex);
				}
				else
				{
					toBeContinued = true;
				}


				if (!confFields[3].StartsWith("0") && !toBeContinued) { CreateKNXObject(KnxObjects.Count, KnxObjects.Count, dpt, description, u, t, false, w, r, enabled, 3, 0, sendingString, listeningStrings, false, false); }
			}
		}
		#endregion

		/// <summary>
		/// Checks a pasted or imported row before it is turned into an object. On a cell-count
		/// mismatch it returns ERROR with errorColumn 0; otherwise the first failing cell sets
		/// errorColumn to its index and returns that cell's error, and success sets errorColumn to
		/// -1.
		/// </summary>
		internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage, out int errorColumn)
        {
            errorMessage = "";
            errorColumn = 0;
            //Check if cells count is different than 12 return error
            if (tempRow.Cells.Count != ColumnsCount)
            {
                errorColumn = 0;//config ID
                return RowValidation.ERROR;
            }

            for (int i = 0; i < ColumnsCount; i++)
            {
                errorColumn = i;
                // Each value reaches CheckAllowedValue as its ToString text, so the enabled column
                // is checked as a string such as "True"; a null cell value throws here.
                string value = tempRow.Cells[i].Value.ToString();

                if (!CheckAllowedValue(i, -1, value, out errorMessage, out var error))
                    return error;
            }

            errorColumn = -1;
            return RowValidation.OK;
        }

        /// <summary>
        /// Both derived limits are reset to -1 first, so a MaxObjects of -1 also clears limits set
        /// earlier.
        /// </summary>
        internal void UpdateProjectLicense()
        {
            MaxGAddress = -1;
            MaxAssociations = -1;
            if (MaxObjects != -1)
            {
                MaxGAddress = MaxObjects;
                MaxAssociations = MaxObjects * 2;

            }
        }

        /// <summary>
        /// Appends a new object at the end of KnxObjects. Indexes are stored as short, so values
        /// above 32767 wrap. The defaults are those of a new grid row (U and W, enabled, low
        /// priority, next free sending address).
        /// </summary>
        public void CreateKNXObject(int idxConfig, int idxExternal, string dptString, string description, bool U = true, bool T = false,
            bool Ri = false, bool W = true, bool R = false, bool enabled = true, int priority = 3, int updateGA = 0, string sendingAddress = null, string listeningAddress = "", bool isFixed = false, bool isVirtual = false, bool isGeneral = false, string allowedValues = "", int conversionID = -1, bool conversionInverted = false)
        {
            var temp = new KnxComObject();
            temp.Description = description;
            temp.AllowedValues = allowedValues;
            temp.ConfigID = (short)idxConfig;
            temp.ExternalID = (short)idxExternal;
            // The DPT comes from its display string through ConvertStringToDPTValue, the same
            // conversion applied to grid DPT cells.
            temp.Dpt = JalvirixKnx.ConvertStringToDPTValue(dptString);
            temp.U = U;
            temp.T = T;
            temp.Ri = Ri;
            temp.W = W;
            temp.R = R;
            temp.Enabled = enabled;
            temp.Priority = priority;
            temp.UpdateGA = (short)updateGA;
            temp.ListeningGAList = new List<GroupAddress>();

            var sendingGA = new GroupAddress();
            // A sending address that parses is kept as typed. A null, empty or invalid one is
            // replaced by GetNextGA over the current KnxObjects, formatted with three levels; it
            // is computed before this object is added to the list.
            var index = JalvirixKnx.ConvertStringToKNXAddress(sendingAddress, out ushort address);
            if (index)
            {
                sendingGA.Address = address;
                sendingGA.AddressString = sendingAddress;
            }
            else
            {
                sendingGA.Address = JalvirixKnx.GetNextGA(KnxObjects);
                sendingGA.AddressString = JalvirixKnx.ConvertKNXAddressToString(sendingGA.Address, 3, UseExtendedAddresses);
            }

            temp.SendingGA = sendingGA;
            temp.ListeningGAList = new List<GroupAddress>();
            // Listening addresses are split on commas; an empty string leaves the list empty.
            if (listeningAddress != "")
                temp.ListeningGAList = JalvirixKnx.ExtractGroupAddress(listeningAddress, ',');

            temp.FilterIDs = new List<ConversionId>();
            temp.OperationIDs = new List<ConversionId>();
            // 255 means no conversion-table entry until CreateConversionsTable assigns one.
            temp.ConversionID = 255;

            // A conversion passed by index becomes a single operation, never a filter; -1 adds
            // none.
            if (conversionID != -1)
            {
                var conversion = new ConversionId();
                conversion.ConversionIndex = (short)conversionID;
                conversion.IsInverted = conversionInverted;
                temp.OperationIDs.Add(conversion);
            }

            temp.IsFixed = isFixed;
            temp.IsVirtual = isVirtual;
            temp.IsGeneral = isGeneral;
            KnxObjects.Add(temp);
        }

        /// <summary>
        /// IndAddress and a Keys element with attributes Key1 to Key3 are required, and a missing
        /// one throws NullReferenceException. UseExtendedAddresses is optional and defaults to
        /// false.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node)
        {
            PhysicalAddress = Convert.ToInt32(node.SelectSingleNode("IndAddress").InnerText);
            Key1 = node.SelectSingleNode("Keys").Attributes["Key1"].Value;
            Key2 = node.SelectSingleNode("Keys").Attributes["Key2"].Value;
            Key3 = node.SelectSingleNode("Keys").Attributes["Key3"].Value;
            if (node.SelectSingleNode("UseExtendedAddresses") != null)
                UseExtendedAddresses = Convert.ToBoolean(node.SelectSingleNode("UseExtendedAddresses").InnerText);
            else
                UseExtendedAddresses = false;
            // Objects are appended without clearing KnxObjects, so parsing a second node adds to
            // the objects already there.
            var objects = node.SelectNodes("KNXObject");
            ParseKNXObjects(objects);
            var defaultGANode = node.SelectSingleNode("DefaultGA");
            if (defaultGANode != null)
                ParseDefaultGANode(defaultGANode, new EventArgs());
        }

        /// <summary>
        /// Appends IndAddress, Keys and UseExtendedAddresses under the given node, using the names
        /// ParseProtocolXML reads, then one element per object, and returns the same node; no
        /// DefaultGA element is written here.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement newElement;
            //Mandatory fields: Physical Address and KNX Keys
            newElement = xDoc.CreateElement("IndAddress");
            newElement.InnerText = PhysicalAddress.ToString();
            node.AppendChild(newElement);

            newElement = xDoc.CreateElement("Keys");
            newElement.SetAttribute("Key1", Key1);
            newElement.SetAttribute("Key2", Key2);
            newElement.SetAttribute("Key3", Key3);

            node.AppendChild(newElement);

            newElement = xDoc.CreateElement("UseExtendedAddresses");
            newElement.InnerText = UseExtendedAddresses.ToString();
            node.AppendChild(newElement);

            // Objects are serialised in list order by KnxComObject.ToXML, not by CreateObjectNode.
            foreach (var o in KnxObjects)
                node.AppendChild(o.ToXML(xDoc));
            return node;
        }

        /// <summary>
        /// Each KNXObject node goes through the KnxComObject(XmlNode) constructor and is appended
        /// in document order.
        /// </summary>
        internal void ParseKNXObjects(XmlNodeList _objects)
        {
            foreach (XmlNode node in _objects)
            {
                KnxObjects.Add(new KnxComObject(node));
            }
        }

        /// <summary>
        /// Builds one KNX object per BACnet object, pairing bacObjects[i] with mBMObjects[i]:
        /// Enabled and Description come from BACnet, while DPT and flags are chosen from the Modbus
        /// read function, write function and format. Objects get no IDs or addresses here and are
        /// appended to KnxObjects.
        /// </summary>
        public bool CreateDefaultKNXObjects(List<BACNetSrvObject> bacObjects, List<MbmObject> mBMObjects)
        {
            try
            {
                for (var i = 0; i < bacObjects.Count; i++)
                {
                    //Copy the settings from the BACNET obj
                    KnxComObject knxObjTemp = new KnxComObject()
                    {
                        Enabled = bacObjects[i].Active,
                    };
                    knxObjTemp.Description = bacObjects[i].Name;

                    // Registers both read and written: all of U, T, W and R are set.
                    if ((mBMObjects[i].ReadFunc == ModbusFunction.READ_HOLD_REGS || mBMObjects[i].ReadFunc == ModbusFunction.READ_INPUT_REGS) &&
                        (mBMObjects[i].WriteFunc == ModbusFunction.WRITE_SINGLE_REG || mBMObjects[i].WriteFunc == ModbusFunction.WRITE_MULT_REGS))
                    {
                        // Register formats map to DPTs: UNSIGNED to 7.x, SIGNED_C1 and SIGNED_C2
                        // to 8.x, FLOAT to 9.x and a one-bit BITFIELDS to 1.x; any other format
                        // keeps the new object's default Dpt. The same mapping repeats in the
                        // read-only and write-only register branches.
                        if (mBMObjects[i].Format == MbmObjectType.UNSIGNED)
                        {
                            knxObjTemp.Dpt = JalvirixKnx.ConvertStringToDPTValue("7.x: (2-byte, Unsigned Value)");
                        }
                        else if (mBMObjects[i].Format == MbmObjectType.SIGNED_C1 || mBMObjects[i].Format == MbmObjectType.SIGNED_C2)
                        {
                            knxObjTemp.Dpt = JalvirixKnx.ConvertStringToDPTValue("8.x: (2-byte, Signed Value)");
                        }
                        else if (mBMObjects[i].Format == MbmObjectType.FLOAT)
                        {
                            knxObjTemp.Dpt = JalvirixKnx.ConvertStringToDPTValue("9.x: (2-byte, Float Value)");
                        }
                        else if (mBMObjects[i].Format == MbmObjectType.BITFIELDS && mBMObjects[i].NumOfBits == 1)
                        {
                            knxObjTemp.Dpt = JalvirixKnx.ConvertStringToDPTValue("1.x: (1-bit)");

                        }
                        knxObjTemp.U = true;
                        knxObjTemp.T = true;
                        knxObjTemp.W = true;
                        knxObjTemp.R = true;
                    }
                    else if (mBMObjects[i].WriteFunc == ModbusFunction.NO_FUNCTION &&
                             (mBMObjects[i].ReadFunc == ModbusFunction.READ_COILS || mBMObjects[i].ReadFunc == ModbusFunction.READ_DISC_INPUTS))
                    {
                        knxObjTemp.Dpt = JalvirixKnx.ConvertStringToDPTValue("1.x: (1-bit)");
                        knxObjTemp.T = true;
                        knxObjTemp.R = true;
                    }
                    else if (mBMObjects[i].WriteFunc == ModbusFunction.NO_FUNCTION &&
                             (mBMObjects[i].ReadFunc == ModbusFunction.READ_HOLD_REGS || mBMObjects[i].ReadFunc == ModbusFunction.READ_INPUT_REGS))
                    {
                        if (mBMObjects[i].Format == MbmObjectType.UNSIGNED)
                        {
                            knxObjTemp.Dpt = JalvirixKnx.ConvertStringToDPTValue("7.x: (2-byte, Unsigned Value)");
                        }
                        else if (mBMObjects[i].Format == MbmObjectType.SIGNED_C1 || mBMObjects[i].Format == MbmObjectType.SIGNED_C2)
                        {
                            knxObjTemp.Dpt = JalvirixKnx.ConvertStringToDPTValue("8.x: (2-byte, Signed Value)");
                        }
                        else if (mBMObjects[i].Format == MbmObjectType.FLOAT)
                        {
                            knxObjTemp.Dpt = JalvirixKnx.ConvertStringToDPTValue("9.x: (2-byte, Float Value)");
                        }
                        else if (mBMObjects[i].Format == MbmObjectType.BITFIELDS && mBMObjects[i].NumOfBits == 1)
                        {
                            knxObjTemp.Dpt = JalvirixKnx.ConvertStringToDPTValue("1.x: (1-bit)");
                        }
                        knxObjTemp.T = true;
                        knxObjTemp.R = true;
                    }
                    else if (mBMObjects[i].ReadFunc == ModbusFunction.NO_FUNCTION &&
                             (mBMObjects[i].WriteFunc == ModbusFunction.WRITE_SINGLE_COIL || mBMObjects[i].WriteFunc == ModbusFunction.WRITE_MULT_COILS))
                    {
                        knxObjTemp.Dpt = JalvirixKnx.ConvertStringToDPTValue("1.x: (1-bit)");
                        knxObjTemp.U = true;
                        knxObjTemp.W = true;
                    }
                    else if (mBMObjects[i].ReadFunc == ModbusFunction.NO_FUNCTION &&
                             (mBMObjects[i].WriteFunc == ModbusFunction.WRITE_SINGLE_REG || mBMObjects[i].WriteFunc == ModbusFunction.WRITE_MULT_REGS))
                    {
                        if (mBMObjects[i].Format == MbmObjectType.UNSIGNED)
                        {
                            knxObjTemp.Dpt = JalvirixKnx.ConvertStringToDPTValue("7.x: (2-byte, Unsigned Value)");
                        }
                        else if (mBMObjects[i].Format == MbmObjectType.SIGNED_C1 || mBMObjects[i].Format == MbmObjectType.SIGNED_C2)
                        {
                            knxObjTemp.Dpt = JalvirixKnx.ConvertStringToDPTValue("8.x: (2-byte, Signed Value)");
                        }
                        else if (mBMObjects[i].Format == MbmObjectType.FLOAT)
                        {
                            knxObjTemp.Dpt = JalvirixKnx.ConvertStringToDPTValue("9.x: (2-byte, Float Value)");
                        }
                        else if (mBMObjects[i].Format == MbmObjectType.BITFIELDS && mBMObjects[i].NumOfBits == 1)
                        {
                            knxObjTemp.Dpt = JalvirixKnx.ConvertStringToDPTValue("1.x: (1-bit)");
                        }
                        knxObjTemp.U = true;
                        knxObjTemp.W = true;
                    }
                    else if ((mBMObjects[i].ReadFunc == ModbusFunction.READ_COILS || mBMObjects[i].ReadFunc == ModbusFunction.READ_DISC_INPUTS) &&
                             (mBMObjects[i].WriteFunc == ModbusFunction.WRITE_SINGLE_COIL || mBMObjects[i].WriteFunc == ModbusFunction.WRITE_MULT_COILS))
                    {
                        knxObjTemp.Dpt = JalvirixKnx.ConvertStringToDPTValue("1.x: (1-bit)");
                        knxObjTemp.U = true;
                        knxObjTemp.W = true;
                        knxObjTemp.R = true;
                    }
                    KnxObjects.Add(knxObjTemp);
                }
            }
            catch
            {
                // Any exception, such as mBMObjects being shorter than bacObjects, returns false
                // with the objects built so far left in KnxObjects.
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds the KNXObject element for KnxObjects[i] by hand; the ID attribute and IdxConfig
        /// both come from ConfigID, and booleans are written with bool.ToString as "True" or
        /// "False".
        /// </summary>
        internal XmlElement CreateObjectNode(int i, XmlDocument xDoc)
        {
            //<KNXObject ID="0">
            var knxProtocolNode = xDoc.CreateElement("KNXObject");
            knxProtocolNode.SetAttribute("ID", KnxObjects[i].ConfigID.ToString());

            //<Description>ON/OFF</Description>
            var childNode = xDoc.CreateElement("Description");
            childNode.InnerText = KnxObjects[i].Description;
            knxProtocolNode.AppendChild(childNode);

            //<Active>True</Active>
            childNode = xDoc.CreateElement("Active");
            childNode.InnerText = KnxObjects[i].Enabled.ToString();
            knxProtocolNode.AppendChild(childNode);

            //<DPT Value="402"/ >
            childNode = xDoc.CreateElement("DPT");
            // The DPT is stored by its numeric Value, not by its display string.
            childNode.SetAttribute("Value", KnxObjects[i].Dpt.Value.ToString());
            knxProtocolNode.AppendChild(childNode);

            //    <SendingAddress Value = "1" String="0/0/1" />
            childNode = xDoc.CreateElement("SendingAddress");
            childNode.SetAttribute("Value", KnxObjects[i].SendingGA.Address.ToString());
            childNode.SetAttribute("String", KnxObjects[i].SendingGA.AddressString);
            knxProtocolNode.AppendChild(childNode);

            //    <ListeningAddresses>
            childNode = xDoc.CreateElement("ListeningAddresses");
            foreach (var element in KnxObjects[i].ListeningGAList)
            {
                //    <Address Value = "3" String="0/0/3" />
                var subListenNode = xDoc.CreateElement("Address");
                subListenNode.SetAttribute("Value", element.Address.ToString());
                subListenNode.SetAttribute("String", element.AddressString);
                childNode.AppendChild(subListenNode);
            }
            knxProtocolNode.AppendChild(childNode);

            var subValuesNode = xDoc.CreateElement("Flags");
            subValuesNode.SetAttribute("U", KnxObjects[i].U.ToString());
            subValuesNode.SetAttribute("T", KnxObjects[i].T.ToString());
            subValuesNode.SetAttribute("Ri", KnxObjects[i].Ri.ToString());
            subValuesNode.SetAttribute("W", KnxObjects[i].W.ToString());
            subValuesNode.SetAttribute("R", KnxObjects[i].R.ToString());
            knxProtocolNode.AppendChild(subValuesNode);

            childNode = xDoc.CreateElement("Priority");
            childNode.InnerText = KnxObjects[i].Priority.ToString();
            knxProtocolNode.AppendChild(childNode);

            //    <UpdateGA>0</UpdateGA>
            childNode = xDoc.CreateElement("UpdateGA");
            childNode.InnerText = KnxObjects[i].UpdateGA.ToString();
            knxProtocolNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("IdxExternal");
            childNode.InnerText = KnxObjects[i].ExternalID.ToString();
            knxProtocolNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("IdxConfig");
            childNode.InnerText = KnxObjects[i].ConfigID.ToString();
            knxProtocolNode.AppendChild(childNode);
            childNode = xDoc.CreateElement("IdxOperations");
            var operations = "";

            // Operations, and below filters, are written as "index,inverted" pairs joined by ';':
            // operation 3 not inverted and operation 7 inverted give "3,0;7,1", and an empty list
            // writes an empty element.
            for (int j = 0; j < KnxObjects[i].OperationIDs.Count; j++)
            {
                operations += (KnxObjects[i].OperationIDs[j].ConversionIndex).ToString();
                if (KnxObjects[i].OperationIDs[j].IsInverted)
                    operations += ",1";
                else
                    operations += ",0";
                if (j != KnxObjects[i].OperationIDs.Count - 1)
                    operations += ";";
            }
            childNode.InnerText = operations;
            knxProtocolNode.AppendChild(childNode);
            childNode = xDoc.CreateElement("IdxFilters");
            var filters = "";

            for (int j = 0; j < KnxObjects[i].FilterIDs.Count; j++)
            {
                filters += (KnxObjects[i].FilterIDs[j].ConversionIndex).ToString();
                if (KnxObjects[i].FilterIDs[j].IsInverted)
                    filters += ",1";
                else
                    filters += ",0";
                if (j != KnxObjects[i].FilterIDs.Count - 1)
                    filters += ";";
            }
            childNode.InnerText = filters;
            knxProtocolNode.AppendChild(childNode);

            subValuesNode = xDoc.CreateElement("Virtual");
            subValuesNode.SetAttribute("Status", KnxObjects[i].IsVirtual.ToString());
            subValuesNode.SetAttribute("Fixed", KnxObjects[i].IsFixed.ToString());
            subValuesNode.SetAttribute("General", KnxObjects[i].IsGeneral.ToString());
            knxProtocolNode.AppendChild(subValuesNode);

            return knxProtocolNode;
        }

        /// <summary>
        /// Compares enabled objects, associations and group addresses with their limits in that
        /// order and reports the first one exceeded with a fixed English message; EnabledKnxObjects
        /// and GroupAddresses must already be set.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            if (EnabledKnxObjects.Count > MaxObjects)
            {
                messageError = "Maximum number of KNX objects exceeded";
                return false;
            }
            if (Associations.Count > MaxAssociations)
            {
                messageError = "Maximum number of KNX associations exceeded";
                return false;
            }
            if (GroupAddresses.Count > MaxGAddress)
            {
                messageError = "Maximum number of KNX GA exceeded";
                return false;
            }
            messageError = "";
            return true;
        }
        #endregion

        /// <summary>
        /// Rebuilds KnxObjects[indexChanged] from its grid row. ExternalID, UpdateGA, conversions
        /// and the fixed, virtual and general state are carried over from the old object.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int indexChanged)
        {
            var newObject = new KnxComObject(this.KnxObjects[indexChanged]);

            //Refreshing common for all the columns
            newObject.ConfigID = (short)(Convert.ToInt32(tempDataRow.Cells[COL_CONFIGID].Value.ToString()) - 1);
            // Convert.ToBoolean returns false for a null cell.
            newObject.Enabled = Convert.ToBoolean(tempDataRow.Cells[COL_ENABLED].Value);

            if (tempDataRow.Cells[COL_DESCRIPTION].Value == null)
                newObject.Description = "";
            else
                newObject.Description = tempDataRow.Cells[COL_DESCRIPTION].Value.ToString();

            newObject.Dpt = JalvirixKnx.ConvertStringToDPTValue(tempDataRow.Cells[COL_DPT].Value.ToString());

            var modifyingColumn = "";
            if (tempDataRow.Cells[COL_SENDING].Value != null) { modifyingColumn = tempDataRow.Cells[COL_SENDING].Value.ToString(); }
            ushort newAddress;
            // The parse result is ignored: the typed text is stored as AddressString whether or
            // not it parses, and Address gets whatever ConvertStringToKNXAddress outputs;
            // CheckThisRow is where unparsable text marks the row incorrect.
            JalvirixKnx.ConvertStringToKNXAddress(modifyingColumn, out newAddress);
            newObject.SendingGA.Address = newAddress;
            newObject.SendingGA.AddressString = modifyingColumn;

            modifyingColumn = "";
            if (tempDataRow.Cells[COL_LISTENING].Value != null) { modifyingColumn = tempDataRow.Cells[COL_LISTENING].Value.ToString(); }
            newObject.ListeningGAList = JalvirixKnx.ExtractGroupAddress(modifyingColumn, ',');

            // A flag is set only when the cell text equals its letter exactly; two spaces or null
            // clear it, and a non-string value makes the cast throw.
            newObject.U = (string)tempDataRow.Cells[COL_U].Value == "U";
            newObject.T = (string)tempDataRow.Cells[COL_T].Value == "T";
            newObject.Ri = (string)tempDataRow.Cells[COL_RI].Value == "Ri";
            newObject.W = (string)tempDataRow.Cells[COL_W].Value == "W";
            newObject.R = (string)tempDataRow.Cells[COL_R].Value == "R";
            // The priority cell must hold a value, since ToString is called on it directly.
            newObject.Priority = JalvirixKnx.GetPriorityFromString(tempDataRow.Cells[COL_PRIORITY].Value.ToString());

            KnxObjects[indexChanged] = newObject;
        }

        /// <summary>
        /// Sets ConfigID and ExternalID to each object's 0-based list position; after removing the
        /// object at index 2 of five, the objects formerly numbered 3 and 4 become 2 and 3.
        /// </summary>
        internal void ReorderIdxConfigs()
        {
            for (var i = 0; i < KnxObjects.Count; i++)
            {
                KnxComObject tempObject = new KnxComObject(KnxObjects[i]);
                tempObject.ConfigID = (short)i;
                tempObject.ExternalID = (short)i;
                KnxObjects[i] = tempObject;
            }
        }

        /// <summary>
        /// Builds the KNX container node under tag 0x4 with seven children in this order: physical
        /// address (0x06), keys (0x07), interface data, group addresses, communication objects from
        /// EnabledKnxObjects, associations and per-object configuration. Any exception is logged
        /// and yields false, a null node and a resource message.
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            messageError = "";
            try
            {
                // Reversing the bytes before BitConverter gives big-endian order on a
                // little-endian machine: 4353 (0x1101) is written as 0x11 then 0x01.
                XblNode physicalAddrNode = new XblNode(0x06, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)PhysicalAddress)), false);

                // Three 4-byte slots: only the first four UTF-8 bytes of each key are copied, so
                // longer keys are cut at four bytes.
                byte[] keys = new byte[12];

                Buffer.BlockCopy(Encoding.UTF8.GetBytes(Key1), 0, keys, 0, 4);
                Buffer.BlockCopy(Encoding.UTF8.GetBytes(Key2), 0, keys, 4, 4);
                Buffer.BlockCopy(Encoding.UTF8.GetBytes(Key3), 0, keys, 8, 4);
                XblNode keysNode = new XblNode(0x07, (uint)keys.Length, keys, false);

                XblNode interfaceNode = CreateInterfaceObjectsNode();

                // The group-address node must be built before the associations node, because
                // building it rebuilds GroupAddresses and CreateAssociation looks addresses up in
                // that list.
                XblNode gaNode = CreateGroupAddressesNode();

                XblNode kxComNode = JalvirixKnx.CreateComObjectsNode(EnabledKnxObjects);

                XblNode associationsNode = CreateKNXAssocsNode();

                XblNode configsNode = CreateKNXConfigNode();

                // The container is created with zero length; UpdateNodeLenghtAndData fills in
                // length and data only after all children are added.
                internalNode = new XblNode(0x4, 0x0, null, true);
                internalNode.Items.Add(physicalAddrNode);
                internalNode.Items.Add(keysNode);
                internalNode.Items.Add(interfaceNode);
                internalNode.Items.Add(gaNode);
                internalNode.Items.Add(kxComNode);
                internalNode.Items.Add(associationsNode);
                internalNode.Items.Add(configsNode);
                XBLParser.UpdateNodeLenghtAndData(ref internalNode);
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                internalNode = null;
                messageError = (Properties.Resources.error_createExternalXBLNode);
                return false;
            }
        }
        /// <summary>
        /// Drops filter and operation references whose index is past the end of the given lists,
        /// e.g. with three filters, filter indexes 3 and above are removed and 0 to 2 kept.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (var i = 0; i < KnxObjects.Count; i++)
            {
                var tempObject = new KnxComObject(KnxObjects[i]);
                // Walks backwards so that RemoveAt shifts only entries already checked.
                for (int j = tempObject.FilterIDs.Count; j > 0; j--)
                {
                    if (tempObject.FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
                        tempObject.FilterIDs.RemoveAt(j - 1);
                }

                for (int j = tempObject.OperationIDs.Count; j > 0; j--)
                {
                    if (tempObject.OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
                        tempObject.OperationIDs.RemoveAt(j - 1);
                }

                KnxObjects[i] = tempObject;
            }
        }
        /// <summary>
        /// Swaps the object at index with its neighbour, shifting both objects' IDs by one so they
        /// still match list position. Moving down needs index + 1 &lt; Count and moving up needs
        /// index &gt;= 1, otherwise the list indexer throws. The objects are changed in place
        /// rather than copied.
        /// </summary>
        internal void MoveRowByOne(int index, SignalsMove move)
        {
            if (move == SignalsMove.MOVE_DOWN)
            {
                KnxObjects[index].ConfigID++;
                KnxObjects[index].ExternalID++;
                KnxObjects[index + 1].ConfigID--;
                KnxObjects[index + 1].ExternalID--;
                TypeUtils.SwapListItems(KnxObjects, index, index + 1);
            }
            else
            {
                KnxObjects[index].ConfigID--;
                KnxObjects[index].ExternalID--;
                KnxObjects[index - 1].ConfigID++;
                KnxObjects[index - 1].ExternalID++;
                TypeUtils.SwapListItems(KnxObjects, index, index - 1);
            }
        }
        /// <summary>
        /// Builds one array entry per enabled object with four elements: 0x01 DPT value and 0x02
        /// UpdateGA as two big-endian bytes each, 0x03 external ID bytes, and 0x04 a single
        /// conversion byte.
        /// </summary>
        XblNode CreateKNXConfigNode()
        {
            XblNode configsNode = new XblNode(0x0C, 0, null, true);
            XblArray configsArrayt = new XblArray(1, 0, null, true, EnabledKnxObjects.Count);
            for (var i = 0; i < EnabledKnxObjects.Count; i++)
            {
                configsArrayt.Items[i] = new List<XblElement>();

                byte[] dpt_t = new byte[2];
                System.Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes(EnabledKnxObjects[i].Dpt.Value)), 0, dpt_t, 0, 2);
                XblNode dpt = new XblNode(0x01, (uint)dpt_t.Length, dpt_t, false);
                configsArrayt.Items[i].Add(dpt);

                byte[] ga_t = new byte[2];
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)EnabledKnxObjects[i].UpdateGA)), 0, ga_t, 0, 2);
                XblNode ga = new XblNode(0x02, (uint)ga_t.Length, ga_t, false);
                configsArrayt.Items[i].Add(ga);

                // The node length is taken from the array GetExternalIdBytes returns rather than
                // being fixed.
                byte[] idx_t = JalvirixBinaryOps.GetExternalIdBytes(EnabledKnxObjects[i].ExternalID, EnabledKnxObjects[i].UseLinkTables);
                XblNode idx = new XblNode(0x03, (uint)idx_t.Length, idx_t, false);
                configsArrayt.Items[i].Add(idx);

                var t = new byte[1];
                // Only the first byte of the short is written, which on a little-endian machine is
                // the low byte: 255 stays 0xFF, while 300 would become 0x2C.
                t[0] = BitConverter.GetBytes(EnabledKnxObjects[i].ConversionID)[0];
                XblNode c_idx = new XblNode(0x04, 1, t, false);
                configsArrayt.Items[i].Add(c_idx);
                // Each entry's length and data are updated once its four elements are in place.
                XBLParser.UpdateArrayLenghtAndData(ref configsArrayt, i);
            }

            configsNode.Items.Add(configsArrayt);
            XBLParser.UpdateNodeLenghtAndData(ref configsNode);
            return configsNode;
        }

        /// <summary>
        /// True when at least one object in the full KnxObjects list is enabled; a null list gives
        /// false.
        /// </summary>
        internal bool CheckMinimumObjectEnabled()
        {
            if (KnxObjects is object)
            {
                if (KnxObjects.Exists(x => x.Enabled)) { return true; }
            }
            return false;
        }
        internal bool CheckKNXParams()
        {
            return true;
        }

        /// <summary>
        /// Layout: a 2-byte count, then 4 bytes per association holding address index and object
        /// index, both big-endian; three associations give 2 + 3 * 4 = 14 bytes.
        /// </summary>
        private XblNode CreateKNXAssocsNode()
        {
            // Rebuilt first so the node matches the current EnabledKnxObjects; this needs
            // GroupAddresses to have been mounted already.
            MountAssociationsObject();
            //We need to add 0x02 bytes which are the numbers of associations to the count.
            var size = 2 + Associations.Count * 4;

            byte[] aArray = new byte[size];

            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)Associations.Count)), 0, aArray, 0, 2);

            for (var i = 0; i < Associations.Count; i++)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)Associations[i].AddressIndex)), 0, aArray, 2 + i * 4, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)Associations[i].GroupObjectIndex)), 0, aArray, 4 + i * 4, 2);
            }
            return new XblNode(0x0a, (uint)aArray.Length, aArray, false);
        }
        /// <summary>
        /// Adds an association for each enabled object's sending address and for each of its
        /// listening addresses, keyed by the object's position in EnabledKnxObjects; repeated pairs
        /// are kept once.
        /// </summary>
        public void MountAssociationsObject()
        {
            Associations = new List<Association>();
            for (var i = 0; i < EnabledKnxObjects.Count; i++)
            {
                CreateAssociation((short)i, EnabledKnxObjects[i].SendingGA.Address);

                foreach (var element in EnabledKnxObjects[i].ListeningGAList)
                {
                    CreateAssociation((short)i, element.Address);
                }
            }
        }

        /// <summary>
        /// Both indexes are stored 1-based: object 0 whose address is third in GroupAddresses gives
        /// AddressIndex 3 and GroupObjectIndex 1. An address missing from GroupAddresses gives -1
        /// from FindIndex, so AddressIndex 0.
        /// </summary>
        private void CreateAssociation(short configID, ushort address)
        {
            short addressIndex = 0;
            addressIndex = (short)GroupAddresses.FindIndex(x => x.Address == address);

            Association asc = new Association();
            asc.AddressIndex = (short)(addressIndex + 1);
            asc.GroupObjectIndex = (short)(configID + 1);

            if (!Associations.Exists(x => x.AddressIndex == asc.AddressIndex && x.GroupObjectIndex == asc.GroupObjectIndex))
            {
                Associations.Add(asc);
            }
        }

        /// <summary>
        /// Layout: a 2-byte count followed by each address as two big-endian bytes, so addresses 1
        /// and 3 give 00 02 00 01 00 03.
        /// </summary>
        private XblNode CreateGroupAddressesNode()
        {
            MountGroupAddressesObject();
            var size = 2 + GroupAddresses.Count * 2;
            byte[] gArray = new byte[size];
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)GroupAddresses.Count)), 0, gArray, 0, 2);
            for (var i = 0; i < GroupAddresses.Count; i++)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes(GroupAddresses[i].Address)), 0, gArray, 2 + i * 2, 2);
            }
            return new XblNode(0x09, (uint)gArray.Length, gArray, false);
        }

        /// <summary>
        /// Collects sending and listening addresses of all enabled objects, keeping the first
        /// GroupAddress seen for each numeric address, then sorts ascending; the position in this
        /// list is what associations refer to.
        /// </summary>
        public void MountGroupAddressesObject()
        {
            List<GroupAddress> GAs = new List<GroupAddress>();
            foreach (var knxObject in EnabledKnxObjects)
            {
                if (!GAs.Exists(x => x.Address == knxObject.SendingGA.Address))
                    GAs.Add(knxObject.SendingGA);

                foreach (var ga in knxObject.ListeningGAList)
                {
                    if (!GAs.Exists(x => x.Address == ga.Address))
                        GAs.Add(ga);
                }
            }
            GroupAddresses = GAs.OrderBy(o => o.Address).ToList();
        }

        /// <summary>
        /// Wraps manufacturer ID (two big-endian bytes), order info, application version and
        /// interface version as children 0x01 to 0x04 of node 0x08.
        /// </summary>
        XblNode CreateInterfaceObjectsNode()
        {
            //All common interface params are specified
            XblNode interfaceParams = new XblNode(0x08, 0, null, true);
            XblNode manufNode = new XblNode(0x01, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)ManufacturerID)), false);
            XblNode orderInfoNode = new XblNode(0x02, 10, OrderInfo, false);
            XblNode appVersionNode = new XblNode(0x03, 5, ApplicationVersion, false);
            XblNode interfaceVersionNode = new XblNode(0x04, 5, InterfaceVersion, false);

            interfaceParams.Items.Add(manufNode);
            interfaceParams.Items.Add(orderInfoNode);
            interfaceParams.Items.Add(appVersionNode);
            interfaceParams.Items.Add(interfaceVersionNode);

            XBLParser.UpdateNodeLenghtAndData(ref interfaceParams);
            return interfaceParams;
        }
        /// <summary>
        /// The row is filled by the object's GenerateRow; the ref parameter is not reassigned.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int i)
        {
            KnxObjects[i].GenerateRow(row, AutoEnumKNXGroupAddress);
        }
        #region License Checker
        /// <summary>
        /// Rebuilds GroupAddresses and then Associations, in that order because associations look
        /// up address positions, and checks each count and the enabled-object count against its
        /// limit, skipping any limit of -1. The first one exceeded returns false with the resource
        /// text followed by the limit.
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {

            MountGroupAddressesObject();

            if (MaxGAddress != -1 && GroupAddresses.Count > MaxGAddress)
            {
                errorMessage = Properties.Resources.error_maxGA + MaxGAddress.ToString();
                return false;
            }

            MountAssociationsObject();

            if (MaxAssociations != -1 && Associations.Count > MaxAssociations)
            {
                errorMessage = Properties.Resources.error_maxAssociations + MaxAssociations.ToString();
                return false;
            }

            if (MaxObjects != -1 && EnabledKnxObjects.Count > MaxObjects)
            {
                errorMessage = Properties.Resources.error_maxObjects + MaxObjects.ToString();
                return false;
            }

            errorMessage = "";
            return true;
        }
        #endregion




        #region ACTIONS


        /// <summary>
        /// Returns "0" when the object passes, otherwise the resource message of the first failed
        /// check, setting firstError to the object's ConfigID. Checks, in order: at least one flag;
        /// listening addresses need W or U; sending address not 0; addresses above 32767 only with
        /// UseExtendedAddresses, so 32768 fails without them.
        /// </summary>
        internal string CheckProjectObjects(KnxComObject checkObject, ref int firstError)
        {
            if ((!checkObject.U && !checkObject.T && !checkObject.W && !checkObject.R && !checkObject.Ri))
            {
                firstError = checkObject.ConfigID;
                return (Resources.error_knxFlag);
            }
            if (checkObject.ListeningGAList.Count > 0 && (!checkObject.W && !checkObject.U))
            {
                firstError = checkObject.ConfigID;
                return (Resources.error_UWflagListeningAddr);
            }
            // Address is unsigned, so this test only catches 0.
            if (checkObject.SendingGA.Address <= 0)
            {
                firstError = checkObject.ConfigID;
                return (Resources.error_sendingAddr);
            }
            if (checkObject.SendingGA.Address > 32767 && !this.UseExtendedAddresses)
            {
                firstError = checkObject.ConfigID;
                return (Resources.error_sendingAddr);
            }
            return ("0");
        }

        /// <summary>
        /// Gives the selected sending cells consecutive addresses from startIndex in steps of
        /// increment, top row first; start 10, step 2 over three cells gives 10, 12 and 14. Returns
        /// false without changes if any selected cell is outside the sending column.
        /// </summary>
        internal bool AutoEnumGroupAddresses(int startIndex, int increment, int level, DataGridViewSelectedCellCollection cellCollection, int colOffset)
        {
            var cells = new List<DataGridViewCell>();
            foreach (DataGridViewCell x in cellCollection)
            {
                if (x.ColumnIndex != COL_SENDING)
                    return false;
                cells.Add(x);
            }
            // Sorting by row makes addresses ascend down the grid whatever order the cells were
            // selected in.
            cells = cells.OrderBy(x => x.RowIndex).ToList();


            var actualGA = startIndex;

            for (var i = 0; i < cells.Count; i++)
            {
                // The object is found through the row's 1-based index cell rather than RowIndex,
                // so the mapping holds when the grid is sorted.
                var an = Convert.ToInt32(cells[i].OwningRow.Cells[0].Value) - 1;
                KnxComObject temp = new KnxComObject(KnxObjects[an]);
                GroupAddress tempGA = new GroupAddress();
                // The cast wraps values above 65535, and the string is formatted at the given
                // level without extended addresses.
                tempGA.Address = (ushort)actualGA;
                tempGA.AddressString = JalvirixKnx.ConvertKNXAddressToString(actualGA, level, false);
                temp.SendingGA = tempGA;
                KnxObjects[an] = temp;
                UpdateObjectInDataGridView(new CellModificationModel
                {
                    ColIndex = COL_SENDING,
                    NewValue = temp.SendingGA.AddressString,
                    ObjIndex = -1,
                    RowIndex = cells[i].RowIndex
                }, new EventArgs());
                actualGA = actualGA + increment;
            }
            return true;
        }
        #endregion

        public override string GetTabName()
        {
            return _myTabName;
        }

        public override string GetPrefix()
        {
            return _myPrefix;
        }

        /// <summary>
        /// Only ever sets isCorrect to false, so the caller must pass true for a clean check. An
        /// empty sending address is accepted; listening text must pass CheckKNXAddresses. Flag
        /// cells are refreshed by UpdateFlagsValue and then made read-only.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            dataGridViewRow.Cells[COL_CONFIGID].ReadOnly = true;
            dataGridViewRow.Cells[COL_ENABLED].ReadOnly = false;

            #region Sending Address
            var modifyingColumn = "";
            if (dataGridViewRow.Cells[COL_SENDING].Value != null) { modifyingColumn = (string)dataGridViewRow.Cells[COL_SENDING].Value; }

            ushort tempUshort = 0;
            if (!string.IsNullOrEmpty(modifyingColumn) && !JalvirixKnx.ConvertStringToKNXAddress(modifyingColumn, out tempUshort))
            {
                isCorrect = false;
            }
            #endregion

            #region Listening Addresses

            modifyingColumn = "";
            if (dataGridViewRow.Cells[COL_LISTENING].Value != null) { modifyingColumn = (string)dataGridViewRow.Cells[COL_LISTENING].Value; }
            if (!JalvirixKnx.CheckKNXAddresses(modifyingColumn)) { isCorrect = false; }

            #endregion

            #region U - Ri - W - R - T Flags

            JalvirixKnx.UpdateFlagsValue(dataGridViewRow, COL_U, COL_T, COL_RI, COL_W, COL_R, indexChanged);

            dataGridViewRow.Cells[COL_R].ReadOnly = true;
            dataGridViewRow.Cells[COL_W].ReadOnly = true;
            dataGridViewRow.Cells[COL_RI].ReadOnly = true;
            dataGridViewRow.Cells[COL_T].ReadOnly = true;
            dataGridViewRow.Cells[COL_U].ReadOnly = true;
            #endregion
            return dataGridViewRow;
        }

        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }


        /// <summary>
        /// Adds increment to the IDs of every object after offset, setting ExternalID equal to the
        /// new ConfigID. With IDs 0 to 4, offset 2 and increment 1, objects 3 and 4 become 4 and 5;
        /// a negative increment closes a gap instead.
        /// </summary>
        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            for (var i = offset + 1; i < KnxObjects.Count; i++)
            {
                var tempIdx = KnxObjects[i].ConfigID + increment;
                KnxComObject temp = new KnxComObject(KnxObjects[i]);
                temp.ConfigID = (short)tempIdx;
                temp.ExternalID = (short)tempIdx;
                KnxObjects[i] = temp;
            }
        }

        /// <summary>
        /// Builds a new object from a row whose KNX cells start at offsetColumn, giving both IDs
        /// the value offsetCfgId and UpdateGA 0. The DPT, priority and second-to-last cells must
        /// hold values, since ToString is called on them directly.
        /// </summary>
        internal KnxComObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0, bool isError = false)
        {

            var temp = new KnxComObject();
            //Refreshing Common for all the columns
            var modifyingColumn = "";
            //description
            if (row.Cells[COL_DESCRIPTION + offsetColumn].Value == null) { temp.Description = modifyingColumn; }
            else { temp.Description = row.Cells[COL_DESCRIPTION + offsetColumn].Value.ToString(); }
            temp.ConfigID = (short)offsetCfgId;
            temp.ExternalID = (short)offsetCfgId;
            temp.Dpt = JalvirixKnx.ConvertStringToDPTValue(row.Cells[COL_DPT + offsetColumn].Value.ToString());
            modifyingColumn = "";
            if (row.Cells[COL_SENDING + offsetColumn].Value != null) { modifyingColumn = row.Cells[COL_SENDING + offsetColumn].Value.ToString(); }
            ushort newAddress;
            JalvirixKnx.ConvertStringToKNXAddress(modifyingColumn, out newAddress);

            temp.SendingGA.Address = newAddress;
            temp.SendingGA.AddressString = modifyingColumn ?? "";
            modifyingColumn = "";
            if (row.Cells[COL_LISTENING + offsetColumn].Value != null) { modifyingColumn = row.Cells[COL_LISTENING + offsetColumn].Value.ToString(); }
            temp.ListeningGAList = JalvirixKnx.ExtractGroupAddress(modifyingColumn, ',');

            temp.U = (string)row.Cells[COL_U + offsetColumn].Value == "U";
            temp.T = (string)row.Cells[COL_T + offsetColumn].Value == "T";
            temp.Ri = (string)row.Cells[COL_RI + offsetColumn].Value == "Ri";
            temp.W = (string)row.Cells[COL_W + offsetColumn].Value == "W";
            temp.R = (string)row.Cells[COL_R + offsetColumn].Value == "R";
            temp.Enabled = Convert.ToBoolean(row.Cells[COL_ENABLED + offsetColumn].Value);
            temp.UpdateGA = 0;
            temp.Priority = JalvirixKnx.GetPriorityFromString(row.Cells[COL_PRIORITY + offsetColumn].Value.ToString());
            // Filters and operations are both read from the second-to-last cell of the row, with
            // the second argument true for filters and false for operations.
            temp.FilterIDs = JalvirixConversion.ConvertStringToConversion(true, true, row.Cells[row.Cells.Count - 2].Value.ToString());
            temp.OperationIDs = JalvirixConversion.ConvertStringToConversion(true, false, row.Cells[row.Cells.Count - 2].Value.ToString());

            // Rows taken with isError set become fixed and virtual; otherwise both are cleared.
            if (isError)
            {
                temp.IsFixed = true;
                temp.IsVirtual = true;
            }
            else
            {
                temp.IsFixed = false;
                temp.IsVirtual = false;
            }

            return temp;
        }

        /// <summary>
        /// Write is enabled exactly when the object's W flag is set.
        /// </summary>
        public override bool GetWriteEnabled(int index)
        {
            if (!KnxObjects[index].W)
                return false;
            return true;
        }

        /// <summary>
        /// Toggles a flag cell: any value other than two spaces, including a letter or null,
        /// becomes two spaces, and two spaces become the column's letter. "U" in COL_U gives "  ";
        /// "  " in COL_W gives "W"; "  " in a non-flag column stays "  ".
        /// </summary>
        internal string GetNextFlagValue(string actualValue, int flagIndex)
        {
            if (actualValue != "  ")
            {
                return "  ";
            }

            if (flagIndex == COL_U)
            {
                return "U";
            }

            if (flagIndex == COL_R)
            {
                return "R";
            }

            if (flagIndex == COL_RI)
            {
                return "Ri";
            }

            if (flagIndex == COL_W)
            {
                return "W";
            }

            if (flagIndex == COL_T)
            {
                return "T";
            }
            return "  ";
        }

        /// <summary>
        /// Adds ten columns, shifted by offset; enabled and priority are left out, and R is added
        /// before W.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(_COL_CONFIGID + offset);
            visibleCols.Add(_COL_DESCRIPTION + offset);
            visibleCols.Add(_COL_DPT + offset);
            visibleCols.Add(_COL_SENDING + offset);
            visibleCols.Add(_COL_LISTENING + offset);
            visibleCols.Add(_COL_U + offset);
            visibleCols.Add(_COL_T + offset);
            visibleCols.Add(_COL_RI + offset);
            visibleCols.Add(_COL_R + offset);
            visibleCols.Add(_COL_W + offset);
        }

        /// <summary>
        /// A DPT cell is editable only for non-virtual objects; rowIndex is used directly as the
        /// KnxObjects index, and every other column is allowed.
        /// </summary>
        internal bool CheckThisValue(int firstRowIndex,int rowIndex, int columnIndex)
        {
            if (columnIndex == _COL_DPT)
                return KnxObjects[rowIndex].IsVirtual != true;
            return true;
        }

        /// <summary>
        /// Only the index column sorts by number.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            if (index == COL_CONFIGID)
                return true;
            return false;
        }

        /// <summary>
        /// Validates one cell value by column; index and description accept anything, and unknown
        /// columns fail. The message stays the generic invalid-value text except for the sending
        /// and listening columns. Values of string columns are cast to string, so a non-string
        /// value throws.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            // Enabled values may be strings or booleans; CheckThisExcelRow passes strings.
            var types = new List<Type> { typeof(string), typeof(bool) };
            errorMessage = QuameTix.Properties.Resources.error_invalidValue;
            switch (columnIndex)
            {
                case _COL_CONFIGID:
                    break;
                case _COL_ENABLED:
                    if (!TypeUtils.CheckBoolean(value, out _, types))
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_DESCRIPTION:
                    break;
                case _COL_DPT:
                    if (!JalvirixKnx.IsValidDPT((string)value))
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_SENDING:
                    // An empty sending address passes; text must parse with
                    // ConvertStringToKNXAddress.
                    if (!String.IsNullOrEmpty((string)value) && !JalvirixKnx.ConvertStringToKNXAddress((string)value, out _))
                    {
                        errorMessage = Properties.Resources.col_error_KNXSending;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_LISTENING:
                    if (!JalvirixKnx.ValidKNXAddresses((string)value))
                    {
                        errorMessage = Properties.Resources.col_error_KNXListening;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_U:
                    if (!JalvirixKnx.IsValidFlag((string)value, "U"))
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_T:
                    if (!JalvirixKnx.IsValidFlag((string)value, "T"))
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_RI:
                    if (!JalvirixKnx.IsValidFlag((string)value, "Ri"))
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_W:
                    if (!JalvirixKnx.IsValidFlag((string)value, "W"))
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_R:
                    if (!JalvirixKnx.IsValidFlag((string)value, "R"))
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_PRIORITY:
                    // GetPriorityFromString returns -1 for text it does not recognise.
                    if (JalvirixKnx.GetPriorityFromString((string)value) == -1)
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                default:
                    error = RowValidation.ERROR_FORMAT;
                    return false;
            }
            error = RowValidation.OK;
            return true;
        }

        /// <summary>
        /// Parses a signal-viewer line: after the ':' in the part before '=', four hex digits give
        /// a 1-based index into EnabledKnxObjects, e.g. "000A" gives 10 and selects entry 9, whose
        /// ConfigID is returned in id. The value is the text before the first ';' after '='; "f" or
        /// an empty value gives 255, anything else goes through
        /// TypeUtils.ParseDoubleFromValueString.
        /// </summary>
        internal void ParseInternalChangeOfValue(string line, ref double value, ref int id)
        {
            var subStrings = line.Split('=');
            var indexTemp = int.Parse(subStrings[0].Split(':')[1].Substring(0, 4), System.Globalization.NumberStyles.HexNumber);
            id = EnabledKnxObjects[indexTemp - 1].ConfigID;
            if (subStrings[1].Split(';')[0] == "f" || subStrings[1] == "")
            {
                value = 255;
                return;
            }
            var valueString = subStrings[1].Split(';')[0];
            value = TypeUtils.ParseDoubleFromValueString(valueString);
        }

        /// <summary>
        /// Builds a value-update line for the enabled object with the given ConfigID. Any message
        /// from CreateSignalViewerLineNoPrefix is shown over the first open form, so at least one
        /// form must be open; an empty result returns "" and otherwise the "0KX:" prefix is added.
        /// </summary>
        internal string CreateInternalUpdateValueLine(string value, int objConfigID, int rowIndex)
        {
            string message;
            var source = JalvirixKnx.CreateSignalViewerLineNoPrefix(EnabledKnxObjects.Find(x => x.ConfigID == objConfigID), rowIndex, value, out message);
            if (message != "")
            {
                MetroMessageBox.Show(Application.OpenForms[0], message, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            if (source == "")
            {
                return "";
            }
            return "0KX:" + source;
        }

        /// <summary>
        /// Builds a read request as "0KX:" + 1-based enabled index in four hex digits + sending
        /// address in four hex digits + "?"; the second enabled object with address 2049 gives
        /// "0KX:00020801?". An unknown ConfigID returns "".
        /// </summary>
        internal string CreateInternalAskValueLine(int objConfigID)
        {
            var realIndex = EnabledKnxObjects.FindIndex(x => x.ConfigID == objConfigID);
            if (realIndex == -1)
            {
                return "";
            }
            var actualConfigIndex = (realIndex + 1).ToString("X");
            actualConfigIndex = actualConfigIndex.PadLeft(4, '0');
            var gaNoSpaces = EnabledKnxObjects.Find(x => x.ConfigID == objConfigID).SendingGA.Address.ToString("X");
            gaNoSpaces = gaNoSpaces.PadLeft(4, '0');

            return "0KX:" + actualConfigIndex + gaNoSpaces + "?";
        }

        /// <summary>
        /// The node passes only if children with tags 0x07, 0x09, 0x0A, 0x0B and 0x0C exist and the
        /// 0x0C node passes CheckKNXCOConfsInfoFromXBL.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode xblProtocolNode)
        {
            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 0x07)) { return false; }
            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 0x09)) { return false; }
            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 0x0A)) { return false; }
            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 0x0B)) { return false; }
            if (!JalvirixXBL.CheckElementsByTag(xblProtocolNode.Items, 0x0C) || !CheckKNXCOConfsInfoFromXBL(JalvirixXBL.FindNodeByTag(xblProtocolNode.Items, 0x0C))) { return false; }
            return true;
        }

        /// <summary>
        /// The first child must be an XblArray, or the cast throws; an empty array fails, and every
        /// entry must contain tag 0x01, the DPT element CreateKNXConfigNode writes first.
        /// </summary>
        private bool CheckKNXCOConfsInfoFromXBL(XblNode xblNode)
        {
            XblArray physicalArray = (XblArray)xblNode.Items[0];
            //Because the array count number is the external byte, if any array do not end, all the array is false.
            //It is not verified at array lenght, so for reading purposes it is good
            if (!physicalArray.Items.Any()) { return false; }
            for (var i = 0; i < physicalArray.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(physicalArray, i, 0x01)) { return false; }
            }
            return true;
        }

        /// <summary>
        /// Multi-selection conversion editing is refused for virtual objects and for objects whose
        /// ConversionObject RwMode differs from that of the first selected object.
        /// </summary>
        internal bool CheckConversionMultiAllowed(int firstObjectIndex, int objectIndex)
        {
            if (KnxObjects[objectIndex].IsVirtual)
                return false;
            var firstConversion = new ConversionObject(KnxObjects[firstObjectIndex]);
            var thisConversion = new ConversionObject(KnxObjects[objectIndex]);
            if (firstConversion.RwMode != thisConversion.RwMode)
                return false;
            return true;
        }
        #endregion
    }
}
