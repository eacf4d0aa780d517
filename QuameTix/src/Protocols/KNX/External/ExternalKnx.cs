/*
 * Keeps the KNX side of a gateway configuration as a list of KnxComObject entries and moves it
 * between the editing grid, imported sources (knxproj projects, tab-separated signal files, ESF
 * and Excel rows), the project XML and a binary XBL node. Grid edits are checked by
 * CheckAllowedValue and CheckThisRow, then SaveThisRow copies the row back into KnxObjects.
 * ConfigID and ExternalID are kept in step with list position by ReorderIdxConfigs, MoveRowByOne
 * and IncrementIdxConfig. EnabledKnxObjects, which this class reads but never creates, drives
 * export. CreateExternalXBLNode derives a sorted, de-duplicated GroupAddresses table and one-based
 * Associations from it, and CheckLicense builds the same two tables only to count them against the
 * license limits.
 */
using ClosedXML.Excel;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols.BAC;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.KNX.External
{
    using Resources = QuameTix.Properties.Resources;

    /// <summary>
    /// The overrides supply what the ExternalProtocol base asks for: grid columns, row checks, tab
    /// name, prefix, write permission and the XBL node. The other members serve import, export and
    /// the signal viewer.
    /// </summary>
    public class ExternalKnx : ExternalProtocol
    {
        #region EVENTS
        /// <summary>
        /// This class only passes the handler on to GenerateRowExternal in PopulateRow and never
        /// raises it itself, so any subscriber is reached through the grid row.
        /// </summary>
        public event EventHandler AutoEnumKNXGroupAddress;

        /// <summary>
        /// Invoked directly, with no null check, for every non-virtual cell that
        /// AutoEnumGroupAddresses renumbers. The sender is a CellModificationModel that carries the
        /// row, the column and the new address text.
        /// </summary>
        public event EventHandler UpdateObjectInDataGridView;

        /// <summary>
        /// Raised only through UpdateReceptionProgressBar, which skips it when nobody subscribes.
        /// The sender is a progress string, either from the knxproj parser or the "current;total;0"
        /// text built in ExtractRowsFromKnxProj.
        /// </summary>
        public event EventHandler IncrementImportData;

        /// <summary>
        /// Raised with a resource message as the sender before each import phase, so a listener can
        /// reset its bar and show the phase text. A null check makes it optional.
        /// </summary>
        public event EventHandler ResetProgressBarAndSetText;
        #endregion

        #region COLUMNS ID
        /// <summary>
        /// Positions of the grid columns, used by every cell lookup in this class. They must stay
        /// constants because CheckAllowedValue uses them as case labels. Callers that place other
        /// columns in front add an offset to them instead.
        /// </summary>
        private const int _COL_INDEX = 0;
        private const int _COL_DPT = 1;
        private const int _COL_SENDING = 2;
        private const int _COL_LISTENING = 3;
        private const int _COL_U = 4;
        private const int _COL_T = 5;
        private const int _COL_RI = 6;
        private const int _COL_W = 7;
        private const int _COL_R = 8;
        private const int _COL_PRIORITY = 9;
        /// <summary>
        /// Index 10 is one past the ten columns that GetExternalCols returns and ColumnsCount
        /// counts. CheckAllowedValue has no case for it, so a value checked against this column
        /// ends in the default format error.
        /// </summary>
        private const int _COL_CONVERSION = 10;
        #endregion

        #region PROJECT ATTRIBUTES
        /// <summary>
        /// Null means that no project-wide read/write mode is set. The value is handed to
        /// UpdateFlagsValue unchanged on every CheckThisRow.
        /// </summary>
        private ConvReadWrite? _RW_PROJECT = null;
        /// <summary>
        /// The full object list in grid order. SaveThisRow, PopulateRow and
        /// CreateExternalAskValueLine index it by position, so position and ConfigID are expected
        /// to agree.
        /// </summary>
        public List<KnxComObject> KnxObjects { get; set; }

        /// <summary>
        /// The constructor leaves this null, so CheckLicense, CreateConversionsTable,
        /// CheckObjectsAfterXblActions and CreateExternalXBLNode all need it assigned first.
        /// CheckLicense empties it on success.
        /// </summary>
        public List<KnxComObject> EnabledKnxObjects { get; set; }

        public List<KnxComObject> KnxObjectsForRestore { get; set; }

        /// <summary>
        /// Rebuilt from EnabledKnxObjects by MountGroupAddressesObject each time it is needed,
        /// rather than edited. Its order decides every AddressIndex in Associations.
        /// </summary>
        public List<GroupAddress> GroupAddresses { get; set; }

        /// <summary>
        /// Rebuilt by MountAssociationsObject. Each entry pairs a one-based position in
        /// GroupAddresses with a one-based position in EnabledKnxObjects.
        /// </summary>
        public List<Association> Associations { get; set; }

        /// <summary>
        /// Held as an int, but CreateExternalXBLNode casts it to ushort. For example, 65537 would
        /// be written as 1.
        /// </summary>
        public int PhysicalAddress { get; set; }

        /// <summary>
        /// Only the first four UTF-8 bytes of each key reach the XBL node, and
        /// UpdateKNXParametersFromXBL reads each key back as exactly four bytes.
        /// </summary>
        public string Key1 { get; set; }

        /// <summary>
        /// Lets sending and listening addresses above 32767 pass CheckProjectObjects. It also sets
        /// the text form of the fallback sending address in CreateKNXObject, and it is stored in
        /// the project XML.
        /// </summary>
        public bool UseExtendedAddresses { get; set; }

        public string Key2 { get; set; }

        public string Key3 { get; set; }
        #endregion

        private readonly string _myTabName = "KNX";

        private readonly string _myPrefix = "KX";

        #region LIMITS BY LICENSE ATTRIBUTES
        /// <summary>
        /// Each license limit starts at -1. CheckLicense reads -1 as no limit, while
        /// CheckObjectsAfterXblActions compares against the raw value.
        /// </summary>
        public int MaxObjects { get; set; } = -1;
        public int MaxGAddress { get; set; } = -1;

        public int MaxAssociations { get; set; } = -1;
        #endregion

        /// <summary>
        /// Replaced by a new form on every GetMyForm call, so a form built earlier by the
        /// constructor or by a previous call is no longer referenced here.
        /// </summary>
        private frmExternalKnx _myForm;

        public const int MAX_STRING_LENGTH = 128;

        /// <summary>
        /// Read-only views of the private constants, so other classes can address the same columns.
        /// The switch in CheckAllowedValue must still use the constants themselves.
        /// </summary>
        public int COL_INDEX { get { return _COL_INDEX; } }
        public int COL_DPT { get { return _COL_DPT; } }
        public int COL_SENDING { get { return _COL_SENDING; } }
        public int COL_LISTENING { get { return _COL_LISTENING; } }
        public int COL_U { get { return _COL_U; } }
        public int COL_T { get { return _COL_T; } }
        public int COL_RI { get { return _COL_RI; } }
        public int COL_W { get { return _COL_W; } }
        public int COL_R { get { return _COL_R; } }
        public int COL_PRIORITY { get { return _COL_PRIORITY; } }
        public int COL_CONVERSION { get { return _COL_CONVERSION; } }

        /// <summary>
        /// Plain wrapper over the field. SetRwProject writes through it as well.
        /// </summary>
        public ConvReadWrite? RW_PROJECT { 
            get { return _RW_PROJECT; }
            set { _RW_PROJECT = value; }
        }
        /// <summary>
        /// CheckThisExcelRow rejects any import row whose cell count differs from this value. The
        /// default of 10 matches the ten columns built by InitializeDataColumns.
        /// </summary>
        public int ColumnsCount { get; set; } = 10;

        public short ManufacturerID { get; set; } = 0x77;

        /// <summary>
        /// The sizes 10, 5 and 5 match the fixed lengths that CreateInterfaceObjectsNode declares
        /// and the fixed copies in UpdateKNXParametersFromXBL, so replacement arrays should keep
        /// these sizes.
        /// </summary>
        public byte[] OrderInfo { get; set; } = new byte[10];

        public byte[] ApplicationVersion { get; set; } = new byte[5];

        public byte[] InterfaceVersion { get; set; } = new byte[5];

        /// <summary>
        /// When initializeForm is false, the form stays null until GetMyForm is called. The DPT
        /// selection is stored in a static, so it applies to every instance.
        /// </summary>
        public ExternalKnx(bool initializeForm = true, DptSpecificSelection dptSelection = DptSpecificSelection.COMMON)
        {
            if (initializeForm)
            {
                _myForm = new frmExternalKnx();
            }
            KnxObjects = new List<KnxComObject>();
            Associations = new List<Association>();
            JalvirixKnx.dptSpecificSelection = dptSelection;
            // Columns are built even when no form is created, because GetExternalCols returns
            // these same column objects whatever the form state.
            InitializeDataColumns();
        }

        public override Form GetMyForm()
        {
            // Each call creates a new form and drops the previous reference, including one made by
            // the constructor.
            _myForm = new frmExternalKnx();
            return _myForm;
        }

        public override List<DataGridViewColumn> GetExternalCols()
        {
            // The list order is index, DPT, sending, listening, U, T, Ri, W, R, priority, so each
            // column's position here equals its COL_ constant. The same column instances are
            // returned on every call.
            return new List<DataGridViewColumn>{
                    ch_number,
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


        #region INIT KNX COLUMNS
        /// <summary>
        /// Created by InitializeDataColumns. ch_group is the sending column and ch_addressGroup the
        /// listening column, as their header resources show.
        /// </summary>
        private DataGridViewColumn ch_number;

        private DataGridViewColumn ch_DPT;

        private DataGridViewColumn ch_group;

        private DataGridViewColumn ch_addressGroup;

        private DataGridViewColumn ch_r;

        private DataGridViewColumn ch_w;

        private DataGridViewColumn ch_t;

        /// <summary>
        /// The only column field declared with the DataGridViewDisableButtonColumn type. The other
        /// four flag columns are declared as base DataGridViewColumn but built as button columns.
        /// </summary>
        private DataGridViewDisableButtonColumn ch_u;

        private DataGridViewColumn ch_ri;

        private DataGridViewColumn ch_priority;


        /// <summary>
        /// Three cell-template instances are shared: every text column uses the same textbox cell,
        /// all five flag columns use one button cell, and DPT and priority use one combo cell. Each
        /// call builds new columns and replaces the earlier fields.
        /// </summary>
        public void InitializeDataColumns()
        {
            DataGridViewCell cl_TextBox;
            DataGridViewCell cl_B;
            DataGridViewCell cl_CB;
            cl_TextBox = new DataGridViewTextBoxCell();
            cl_B = new DataGridViewButtonCell();
            cl_CB = new DataGridViewComboBoxCell();

            ch_number = new DataGridViewColumn();
            ch_number.Name = Resources.knx_index;
            ch_number.ReadOnly = true;
            ch_number.Width = 25;
            ch_number.ValueType = typeof(uint);
            ch_number.SortMode = DataGridViewColumnSortMode.Automatic;
            // Hidden but still read: AutoEnumGroupAddresses and SaveThisRow take the object
            // position from this column's value minus one.
            ch_number.Visible = false;
            ch_number.CellTemplate = cl_TextBox;
            ch_number.ToolTipText = Resources.knx_indexTooltip;

            ch_DPT = new DataGridViewColumn();
            ch_DPT.Name = Resources.knx_dpt;
            ch_DPT.Width = 200;
            ch_DPT.SortMode = DataGridViewColumnSortMode.Automatic;
            // The DPT column edits through a combo box, but CheckAllowedValue still checks the
            // chosen text with IsValidDPT, so typed or imported text gets the same check.
            ch_DPT.CellTemplate = cl_CB;
            ch_DPT.ReadOnly = false;
            ch_DPT.ToolTipText = Resources.knx_dptTooltip;

            ch_group = new DataGridViewColumn();
            ch_group.Name = Resources.knx_sending;
            ch_group.Width = 100;
            ch_group.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_group.CellTemplate = cl_TextBox;
            ch_group.ToolTipText = Resources.knx_sendingTooltip;

            ch_addressGroup = new DataGridViewColumn();
            ch_addressGroup.Name = Resources.knx_listening;
            ch_addressGroup.Width = 130;
            ch_addressGroup.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_addressGroup.CellTemplate = cl_TextBox;
            ch_addressGroup.ToolTipText = Resources.knx_listeningTooltip;

            ch_u = new DataGridViewDisableButtonColumn();
            ch_u.Name = Resources.knx_U;
            ch_u.Width = 25;
            ch_u.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_u.CellTemplate = cl_B;
            // Flag columns are read-only. Their values change only through GetNextFlagValue and
            // UpdateFlagsValue, and CheckThisRow sets the cells read-only again after every check.
            ch_u.ReadOnly = true;
            ch_u.ToolTipText = Resources.knx_UTooltip;

            ch_t = new DataGridViewButtonColumn();
            ch_t.Name = Resources.knx_T;
            ch_t.Width = 25;
            ch_t.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_t.CellTemplate = cl_B;
            ch_t.ReadOnly = true;
            ch_t.ToolTipText = Resources.knx_TTooltip;

            ch_ri = new DataGridViewButtonColumn();
            ch_ri.Name = Resources.knx_Ri;
            ch_ri.Width = 25;
            ch_ri.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_ri.CellTemplate = cl_B;
            ch_ri.ReadOnly = true;
            ch_ri.ToolTipText = Resources.knx_RiTooltip;

            ch_w = new DataGridViewButtonColumn();
            ch_w.Name = Resources.knx_W;
            ch_w.Width = 25;
            ch_w.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_w.CellTemplate = cl_B;
            ch_w.ReadOnly = true;
            ch_w.ToolTipText = Resources.knx_WTooltip;

            ch_r = new DataGridViewButtonColumn();
            ch_r.Name = Resources.knx_R;
            ch_r.Width = 25;
            ch_r.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_r.CellTemplate = cl_B;
            ch_r.ReadOnly = true;
            ch_r.ToolTipText = Resources.knx_RTooltip;

            ch_priority = new DataGridViewColumn();
            ch_priority.Name = Resources.knx_priority;
            ch_priority.Width = 70;
            ch_priority.SortMode = DataGridViewColumnSortMode.Automatic;
            ch_priority.CellTemplate = cl_CB;
            ch_priority.ReadOnly = false;
            // Priority stays hidden, yet SaveThisRow and ExtractObjectInfoFromRow call ToString on
            // its value, so every row needs a non-null priority cell.
            ch_priority.Visible = false;
            ch_priority.ToolTipText = Resources.knx_priorityTooltip;
        }
        #endregion


        /// <summary>
        /// Applies the same per-column rules as grid editing to an imported row and reports the
        /// first failing column through errorColumn. On a cell-count mismatch, errorMessage stays
        /// empty and errorColumn is 0. On success, errorColumn is -1.
        /// </summary>
        internal RowValidation CheckThisExcelRow(DataGridViewRow tempRow, out string errorMessage, out int errorColumn)
        {
            errorMessage = "";
            errorColumn = 0;
            // A row with a different number of cells is rejected before any cell is read.
            if (tempRow.Cells.Count != ColumnsCount)
            {
                errorColumn = 0;
                return RowValidation.ERROR;
            }

            for (int j = 0; j < ColumnsCount; j++)
            {
                errorColumn = j;
                // Every cell must hold a non-null value, because ToString is called on it
                // directly. Passing the text form means the string casts inside CheckAllowedValue
                // always succeed.
                string selectedCell = tempRow.Cells[j].Value.ToString();
                // Row index -1 tells CheckAllowedValue that it is validating an import row, not a
                // grid row.
                if (!CheckAllowedValue(j, -1, selectedCell, out errorMessage, out RowValidation check))
                {
                    return check;
                }
            }

            errorColumn = -1;
            return RowValidation.OK;
        }

        #region LOAD KNX PROJECT
        /// <summary>
        /// Shows the password dialog modally and disposes it. The password is replaced only on OK,
        /// so on cancel the caller keeps the value it passed in and gets false.
        /// </summary>
        private bool GetKNXProjPassword(ref string password)
        {
            using (frmSetPwd frm = new frmSetPwd())
            {
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.TopLevel = true;
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.OK)
                {
                    password = frm.Pwd;
                    return true;
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Gives each enabled object the index of a conversion built from its filters and
        /// operations, or byte.MaxValue (255) when it has neither. 255 is the same no-conversion
        /// value that CreateKNXObject assigns, and CreateKNXConfigNode writes it as one byte.
        /// </summary>
        internal void CreateConversionsTable(
                List<Conversion> mFilters,
                List<Conversion> mOperations,
                List<Conversion> activeConversions)
        {
            for (int l = 0; l < EnabledKnxObjects.Count; l++)
            {
                int convId = byte.MaxValue;
                if ((EnabledKnxObjects[l].FilterIDs.Count > 0) || (EnabledKnxObjects[l].OperationIDs.Count > 0))
                {
                    // The list position returned by CreateConversionList becomes the object's
                    // ConversionID. activeConversions is passed in so that every object of this
                    // call works against the same list.
                    convId = JalvirixConversion.CreateConversionList(EnabledKnxObjects[l].FilterIDs, EnabledKnxObjects[l].OperationIDs, mFilters, mOperations, activeConversions);
                }
                KnxComObject aux = new KnxComObject(EnabledKnxObjects[l]);
                // The int is narrowed to short. Both 255 and any index the conversion list returns
                // within short range survive unchanged.
                aux.ConversionID = (short)convId;
                EnabledKnxObjects[l] = aux;
            }
        }

        #region EXTRACT OBJECTS FROM KNXPROJ
        /// <summary>
        /// Turns a .knxproj file into preview rows, one for each communication object the parser
        /// yields, and drops objects whose row could not be built. The steps run as open, optional
        /// decryption, load, address-level read, object population and row building. Every failure
        /// returns false with rows set to a new empty list, so a caller never receives part of a
        /// list.
        /// </summary>
        public bool ExtractRowsFromKnxProj(string filename, string internalName, ref List<DataGridViewRow> rows, string pwd = null, bool showPwdForm = true)
        {
            rows = new List<DataGridViewRow>();
            try
            {
                if (ResetProgressBarAndSetText != null)
                {
                    ResetProgressBarAndSetText(Resources.message_readingDataKNXPRJ, new EventArgs());
                }
                #region DECRYPT .KNXPROJ
                KnxProjectParser knxProjParser = new KnxProjectParser();
                // The parser's own progress events are forwarded to IncrementImportData through
                // the same handler that the object loop below uses.
                knxProjParser.IncrementImportData += UpdateReceptionProgressBar;
                KnxProjectParserError error;
                if (!knxProjParser.InitializeKNXProject(filename, out error))
                {
                    return false;
                }
                // If showPwdForm is false, an encrypted project is never decompressed, even when a
                // password is supplied.
                if (knxProjParser.NeedPassword && showPwdForm)
                {
                    bool unCompress = false;
                    if (pwd != null)
                    {
                        if (!knxProjParser.UnCompressFile(pwd, out error))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        bool getPwd = true;
                        // The dialog is shown again after each wrong password until decompression
                        // succeeds or the user cancels. On cancel, pwd keeps its last value, and
                        // loading still goes ahead.
                        while (!unCompress && getPwd)
                        {
                            getPwd = GetKNXProjPassword(ref pwd);
                            unCompress = knxProjParser.UnCompressFile(pwd, out error);
                        }
                    }
                }
                #endregion
                if (!knxProjParser.LoadKNXProject())
                {
                    SessionLog.WriteError("Unable to Load KNX Project");
                    rows = new List<DataGridViewRow>();
                    return false;
                }
                // The level count read from the project is passed to both address extractions of
                // every row, so address text follows the project's own level setting.
                int addressLevel = knxProjParser.ExtractGALevel();
                knxProjParser.PopulateKNXObjects();
                List<KnxProjComObject> comObjects = knxProjParser.comObjects;
                List<KnxProjGroupAddress> gAddresses = knxProjParser.GAddresses;
                if (ResetProgressBarAndSetText != null)
                {
                    ResetProgressBarAndSetText(Resources.message_generatingKNXObj, new EventArgs());
                }
                int objCount = 0;
                foreach (KnxProjComObject obj in comObjects)
                {
                    // The progress payload is "current;total;0".
                    UpdateReceptionProgressBar($"{++objCount};{comObjects.Count};{0}", new EventArgs());
                    // A null row means the object was skipped or failed. objCount has already
                    // advanced, so the progress still reaches the total.
                    DataGridViewRow row = CreateKNXPROJextractionRow(knxProjParser, obj, gAddresses, internalName, addressLevel);
                    if (row != null)
                    {
                        rows.Add(row);
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to Import KNXProj: " + ex.Message);
                rows = new List<DataGridViewRow>();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds one preview row in this order: import tick box, three names for the sending
        /// address, object description, sending address, DPT text, listening addresses, an optional
        /// per-protocol column, then the five flag texts. With the optional column, sending sits at
        /// 5, DPT at 6, listening at 7 and flags at 9 to 13, which is the non-ESF layout (offset 1)
        /// read by ExtractObjectInfoFromESFRow. Any exception is logged and gives null.
        /// </summary>
        private DataGridViewRow CreateKNXPROJextractionRow(KnxProjectParser knxProjParser, KnxProjComObject obj, List<KnxProjGroupAddress> gAddresses, string internalName, int addressLevel)
        {
            DataGridViewRow row = new DataGridViewRow();
            try
            {
                #region CREEM LA NOVA FILA
                DataGridViewCheckBoxCell cbTmp = new DataGridViewCheckBoxCell();
                cbTmp.Value = true;
                cbTmp.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                row.Cells.Add(cbTmp);
                // The tick box stays editable so the user can untick an object; the greying step
                // below locks it only for rows without a usable DPT.
                cbTmp.ReadOnly = false;

                DataGridViewTextBoxCell tmp = new DataGridViewTextBoxCell();
                tmp.Value = knxProjParser.ExtractGPNameOfThisAddress(gAddresses, obj.SendingName);
                row.Cells.Add(tmp);
                tmp.ReadOnly = true;

                tmp = new DataGridViewTextBoxCell();
                tmp.Value = knxProjParser.ExtractGSNameOfThisAddress(gAddresses, obj.SendingName);
                row.Cells.Add(tmp);
                tmp.ReadOnly = true;

                tmp = new DataGridViewTextBoxCell();
                tmp.Value = knxProjParser.ExtractGANameOfThisAddress(gAddresses, obj.SendingName);
                row.Cells.Add(tmp);
                tmp.ReadOnly = true;

                tmp = new DataGridViewTextBoxCell();
                tmp.Value = obj.Description;
                row.Cells.Add(tmp);
                tmp.ReadOnly = true;

                tmp = new DataGridViewTextBoxCell();
                // Cells 1 to 3 hold names looked up for the sending address, while this cell holds
                // the address itself, formatted with the project's level count.
                tmp.Value = knxProjParser.ExtractGAValueOfThisAddress(gAddresses, obj.SendingName, addressLevel);
                row.Cells.Add(tmp);
                tmp.ReadOnly = true;

                DataGridViewTextBoxCell tmpDPT = new DataGridViewTextBoxCell();
                // A named DataType takes priority. The object size is used only when the object
                // has no DataType.
                if (!string.IsNullOrEmpty(obj.DataType))
                {
                    // A null result here is not filtered as it is in the size branch. It reaches
                    // the greying test below, whose ToString call throws, and the catch then turns
                    // the whole row into null.
                    tmpDPT.Value = knxProjParser.GetValueFromKNXProjDPTType(obj.DataType, obj.SendingName, gAddresses);
                }
                else
                {
                    tmpDPT.Value = knxProjParser.GetValueFromKNXProjObjSize(obj.ObjectSize, obj.SendingName, gAddresses);
                    // Objects whose size cannot be mapped to a DPT are left out of the import
                    // rather than shown greyed out.
                    if (tmpDPT.Value == null)//Not supported data size by MAPS
                    {
                        SessionLog.WriteWarning(string.Format("Object size '{0}' is not supported by MAPS.", obj.ObjectSize), ActionTypes.Application);
                        return null;
                    }
                }
                row.Cells.Add(tmpDPT);
                tmpDPT.ReadOnly = true;

                tmp = new DataGridViewTextBoxCell();
                tmp.Value = knxProjParser.ExtractSendingAddresses(gAddresses, obj.ListeningName, addressLevel);
                row.Cells.Add(tmp);
                tmp.ReadOnly = true;

                // "BS" adds a BACnet type column taken from the DPT in cell 6, and "MS" or "AS"
                // add an empty column. Any other name adds nothing, so the flag columns shift left
                // by one.
                if (internalName == "BS")
                {
                    DataGridViewComboBoxCell valueCell = new DataGridViewComboBoxCell();
                    valueCell = JalvirixBACnet.PopulateTypesComboBox(valueCell);
                    // row.Cells[6] is the DPT cell added above. Its text is mapped through the
                    // EIS-to-BACnet lookup and parsed into the combo value, so the combo must
                    // already hold the BACnet type items from PopulateTypesComboBox.
                    valueCell.Value = JalvirixBACnet.ParseBacTypeString(JalvirixKnx.GetBACTypeFromKNXEIS(row.Cells[6].Value.ToString()));
                    row.Cells.Add(valueCell);
                    valueCell.FlatStyle = FlatStyle.Flat;
                }
                else if(internalName == "MS" || internalName == "AS")
                {
                    tmp = new DataGridViewTextBoxCell();
                    tmp.Value = "";
                    row.Cells.Add(tmp);
                    tmp.ReadOnly = true;
                }

                tmp = new DataGridViewTextBoxCell();
                // Flag cells are text produced by ReturnFlag from the object's booleans, not
                // checkboxes. ExtractObjectInfoFromESFRow later compares them against "U", "T",
                // "Ri", "W" and "R".
                tmp.Value = JalvirixKnx.ReturnFlag(obj.U, "U", " ");
                row.Cells.Add(tmp);
                tmp.ReadOnly = true;

                tmp = new DataGridViewTextBoxCell();
                tmp.Value = JalvirixKnx.ReturnFlag(obj.T, "T", " ");
                row.Cells.Add(tmp);
                tmp.ReadOnly = true;

                tmp = new DataGridViewTextBoxCell();
                tmp.Value = JalvirixKnx.ReturnFlag(obj.Ri, "Ri", " ");
                row.Cells.Add(tmp);
                tmp.ReadOnly = true;

                tmp = new DataGridViewTextBoxCell();
                tmp.Value = JalvirixKnx.ReturnFlag(obj.W, "W", " ");
                row.Cells.Add(tmp);
                tmp.ReadOnly = true;

                tmp = new DataGridViewTextBoxCell();
                tmp.Value = JalvirixKnx.ReturnFlag(obj.R, "R", " ");
                row.Cells.Add(tmp);
                tmp.ReadOnly = true;

                // Rows with no DPT, or a DPT text ending in ": ", are unticked and locked, so they
                // cannot be imported.
                if (string.IsNullOrEmpty(tmpDPT.Value.ToString()) || tmpDPT.Value.ToString().EndsWith(": "))
                {
                    row.DefaultCellStyle.ForeColor = Color.DarkGray;
                    row.DefaultCellStyle.BackColor = Color.LightGray;
                    cbTmp.Value = false;
                    row.ReadOnly = true;
                    cbTmp.ReadOnly = true;
                }
                #endregion
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                row = null;
            }
            return row;
        }
        #endregion

        #region EXTRACT OBJECTS FROM SIGNALS FILES 
        internal void ParseKNXObjectsFromBACV4(string signalsFile)
        {
            // The whole file is read at once. The first four lines are treated as headers, and
            // every later line must have all the fields that V4Fields indexes, or the indexing
            // throws.
            string[] lines = System.IO.File.ReadAllLines(signalsFile);

            // Remove first lines with definition arrangement
            for (int i = 4; i < lines.Length; i++)
            {

                // Only lines whose enable field begins with "1" become objects. Other lines are
                // skipped without any check.
                string[] items = lines[i].Split('\t');

                if (items[(int)V4Fields.EnableDisable].StartsWith("1"))
                {
                    // Get all the standard values
                    int idxExternal = Convert.ToInt32(items[(int)V4Fields.IdxExternal]) - 2;
                    // Only the number before the first '-' of the EIS field is used. Unlike the
                    // MBS reader, a non-numeric value throws here and ends the whole import.
                    string dptString = JalvirixKnx.GetDPTDefaultFromEIS((V4EisValue)Convert.ToInt32(items[(int)V4Fields.EIS].Split('-')[0]));
                    bool enabled = items[(int)V4Fields.Conversion].Contains("1");
                    bool r = items[(int)V4Fields.R].Contains("R");
                    bool w = items[(int)V4Fields.W].Contains("W");
                    bool t = items[(int)V4Fields.T].Contains("T");
                    bool u = items[(int)V4Fields.U].Contains("U");
                    string sendingAddress = items[(int)V4Fields.SendingAddress];
                    string listeningAddress = items[(int)V4Fields.ListeningAddresses];

                    // Every object from this file gets Ri off, priority 3 and UpdateGA 0, whatever
                    // the file holds for them.
                    CreateKNXObject(idxExternal, idxExternal, dptString, "", u, t, false, w, r, enabled, 3, 0, 0, sendingAddress, listeningAddress);
                }
            }
        }

        /// <summary>
        /// Checks the enabled objects, then the associations, then the group addresses against
        /// their limits, and reports only the first one exceeded. Associations and GroupAddresses
        /// must already be built, for example by CreateExternalXBLNode.
        /// </summary>
        internal bool CheckObjectsAfterXblActions(out string messageError)
        {
            // A limit left at -1 makes every count exceed it, so this check fails unless the
            // limits have been set.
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

        /// <summary>
        /// Same header skip and field rules as the BAC reader, but uses the V4Fields_ASCII layout.
        /// </summary>
        internal void ParseKNXObjectsFromASCIIV4(string signalsFile)
        {
            string[] lines = System.IO.File.ReadAllLines(signalsFile);

            // Remove first lines with definition arrangement
            for (int i = 4; i < lines.Length; i++)
            {
                // Each line is split on tabs. A line with fewer fields than the V4Fields_ASCII
                // indexes need throws IndexOutOfRangeException.
                string[] items = lines[i].Split('\t');

                if (items[(int)V4Fields_ASCII.Enabled].StartsWith("1"))
                {
                    // Get all the standard values
                    string dptString = JalvirixKnx.GetDPTDefaultFromEIS((V4EisValue)Convert.ToInt32(items[(int)V4Fields_ASCII.EIS].Split('-')[0]));
                    bool enabled = items[(int)V4Fields_ASCII.Conversion].Contains("1");
                    bool r = items[(int)V4Fields_ASCII.R].Contains("R");
                    bool w = items[(int)V4Fields_ASCII.W].Contains("W");
                    bool t = items[(int)V4Fields_ASCII.T].Contains("T");
                    bool u = items[(int)V4Fields_ASCII.U].Contains("U");
                    string sendingAddress = items[(int)V4Fields_ASCII.SendingAddress];
                    string listeningAddress = items[(int)V4Fields_ASCII.ListeningAddresses];

                    // ASCII files have no IdxExternal field, so the next list position is used as
                    // both ids.
                    CreateKNXObject(KnxObjects.Count, KnxObjects.Count, dptString, "", u, t, false, w, r, enabled, 3, 0, 0, sendingAddress, listeningAddress);
                }
            }
        }

        /// <summary>
        /// Same layout as the BAC reader, except that the conversion column position depends on the
        /// field count and the EIS field is parsed leniently.
        /// </summary>
        internal void ParseKNXObjectsFromMBSV4(string signalsFile)
        {
            string[] lines = System.IO.File.ReadAllLines(signalsFile);

            // Remove first lines with definition arrangement
            for (int i = 4; i < lines.Length; i++)
            {
                string[] items = lines[i].Split('\t');

                if (items[(int)V4Fields.EnableDisable].StartsWith("1"))
                {
                    // Get all the standard values
                    int idxExternal = Convert.ToInt32(items[(int)V4Fields.IdxExternal]) - 2;
                    bool r = items[(int)V4Fields.R].Contains("R");
                    bool w = items[(int)V4Fields.W].Contains("W");
                    bool t = items[(int)V4Fields.T].Contains("T");
                    bool u = items[(int)V4Fields.U].Contains("U");
                    bool enabled;
                    // Older files have one fewer column, and their conversion flag sits at index
                    // 13 instead of 14.
                    if (items.Length > 14)
                    {
                        enabled = items[14].Contains("1");
                    }
                    else
                    {//V4.3.0
                        enabled = items[13].Contains("1");
                    }
                    string sendingAddress = items[(int)V4Fields.SendingAddress];
                    string listeningAddress = items[(int)V4Fields.ListeningAddresses];

                    int idEIS;
                    string[] eIS = items[(int)V4Fields.EIS].Split('-');
                    // A missing or non-numeric EIS field defaults to EIS 1 instead of failing the
                    // import.
                    if (eIS.Length == 0)
                    {
                        idEIS = 1;
                    }
                    else if (!int.TryParse(eIS[0].Trim(), out idEIS))
                    {//V4.2.0
                        idEIS = 1;
                    } 
                    // For example, an EIS field of "3-..." gives 3, and a field whose first part
                    // is not a number gives 1.
                    string dptString = JalvirixKnx.GetDPTDefaultFromEIS((V4EisValue)idEIS);

                    CreateKNXObject(idxExternal, idxExternal, dptString, "", u, t, false, w, r, enabled, 3, 0, 0, sendingAddress, listeningAddress);
                }
            }
        }

        /// <summary>
        /// Reads back the elements that GetXMLProtocol writes. IndAddress and the Keys element with
        /// its three attributes must exist or the read throws. Every KNXObject child is appended to
        /// KnxObjects, which is not cleared first.
        /// </summary>
        internal void ParseProtocolXML(XmlNode node)
        {
            PhysicalAddress = Convert.ToInt32(node.SelectSingleNode("IndAddress").InnerText);

            Key1 = node.SelectSingleNode("Keys").Attributes["Key1"].Value;
            Key2 = node.SelectSingleNode("Keys").Attributes["Key2"].Value;
            Key3 = node.SelectSingleNode("Keys").Attributes["Key3"].Value;

            if (node.SelectSingleNode("UseExtendedAddresses") != null)
            {
                UseExtendedAddresses = Convert.ToBoolean(node.SelectSingleNode("UseExtendedAddresses").InnerText);
            }
            else
            {
                UseExtendedAddresses = false;
            }
            XmlNodeList _objects = node.SelectNodes("KNXObject");

            // Objects are added after the settings are read, so entries already in KnxObjects stay
            // in front of the parsed ones.
            ParseKNXObjects(_objects);
        }

        /// <summary>
        /// Writes the elements that ParseProtocolXML reads, in the same order, appends them to the
        /// given node and returns that node. Objects are serialized by KnxComObject.ToXML, not by
        /// CreateObjectNode.
        /// </summary>
        internal XmlElement GetXMLProtocol(XmlElement node, XmlDocument xDoc)
        {
            XmlElement _node = xDoc.CreateElement("IndAddress");
            _node.InnerText = PhysicalAddress.ToString();
            node.AppendChild(_node);

            _node = xDoc.CreateElement("Keys");
            _node.SetAttribute("Key1", Key1);
            _node.SetAttribute("Key2", Key2);
            _node.SetAttribute("Key3", Key3);
            node.AppendChild(_node);

            XmlElement useExtendedAddresses = xDoc.CreateElement("UseExtendedAddresses");
            useExtendedAddresses.InnerText = UseExtendedAddresses.ToString();
            node.AppendChild(useExtendedAddresses);

            foreach (KnxComObject _obj in KnxObjects)
            {
                node.AppendChild(_obj.ToXML(xDoc));
            }
            return node;
        }

        /// <summary>
        /// Each node is parsed by the KnxComObject XML constructor and appended, so loading twice
        /// without clearing doubles the list.
        /// </summary>
        internal void ParseKNXObjects(XmlNodeList _objects)
        {
            foreach (XmlNode objectNode in _objects)
            {
                KnxObjects.Add(new KnxComObject(objectNode));
            }
        }

        /// <summary>
        /// Serializes the object at position i. Dpt and SendingGA must be non-null, and
        /// ListeningGAList, OperationIDs and FilterIDs must be lists, or the calls on them throw.
        /// </summary>
        internal XmlElement CreateObjectNode(int i, XmlDocument xDoc)
        {
            #region XML STRUCTURE
            XmlElement objNode = xDoc.CreateElement("KNXObject");
            // The ID attribute and the IdxConfig element below both hold ConfigID.
            objNode.SetAttribute("ID", KnxObjects[i].ConfigID.ToString());

            XmlElement child = xDoc.CreateElement("DPT");
            child.SetAttribute("Value", KnxObjects[i].Dpt.Value.ToString());
            objNode.AppendChild(child);

            child = xDoc.CreateElement("SendingAddress");
            child.SetAttribute("Value", KnxObjects[i].SendingGA.Address.ToString());
            child.SetAttribute("String", KnxObjects[i].SendingGA.AddressString);
            objNode.AppendChild(child);

            child = xDoc.CreateElement("ListeningAddresses");
            foreach (GroupAddress ga in KnxObjects[i].ListeningGAList)
            {
                XmlElement grandchild = xDoc.CreateElement("Address");
                grandchild.SetAttribute("Value", ga.Address.ToString());
                grandchild.SetAttribute("String", ga.AddressString);
                child.AppendChild(grandchild);
            }
            objNode.AppendChild(child);

            child = xDoc.CreateElement("Flags");
            child.SetAttribute("U", KnxObjects[i].U.ToString());
            child.SetAttribute("T", KnxObjects[i].T.ToString());
            child.SetAttribute("Ri", KnxObjects[i].Ri.ToString());
            child.SetAttribute("W", KnxObjects[i].W.ToString());
            child.SetAttribute("R", KnxObjects[i].R.ToString());
            // The object's Enabled value is written under the attribute name Ce.
            child.SetAttribute("Ce", KnxObjects[i].Enabled.ToString());
            objNode.AppendChild(child);

            child = xDoc.CreateElement("Priority");
            child.InnerText = KnxObjects[i].Priority.ToString();
            objNode.AppendChild(child);

            child = xDoc.CreateElement("UpdateGA");
            child.InnerText = KnxObjects[i].UpdateGA.ToString();
            objNode.AppendChild(child);

            child = xDoc.CreateElement("IdxExternal");
            child.InnerText = KnxObjects[i].ExternalID.ToString();
            objNode.AppendChild(child);

            child = xDoc.CreateElement("IdxConfig");
            child.InnerText = KnxObjects[i].ConfigID.ToString();
            objNode.AppendChild(child);

            child = xDoc.CreateElement("IdxOperations");
            string opRow = "";
            for (int j = 0; j < KnxObjects[i].OperationIDs.Count; j++)
            {
                // Each entry is "index,inverted" and entries are joined by ';'. For example,
                // operation 3 inverted followed by operation 5 gives "3,1;5,0", and an empty list
                // gives an empty element.
                opRow += KnxObjects[i].OperationIDs[j].ConversionIndex.ToString();
                if (KnxObjects[i].OperationIDs[j].IsInverted)
                {
                    opRow += ",1";
                }
                else
                {
                    opRow += ",0";
                }
                if (j != KnxObjects[i].OperationIDs.Count - 1)
                {
                    opRow += ";";
                }
            }
            child.InnerText = opRow;
            objNode.AppendChild(child);

            child = xDoc.CreateElement("IdxFilters");
            string flRow = "";
            for (int j = 0; j < KnxObjects[i].FilterIDs.Count; j++)
            {
                flRow += KnxObjects[i].FilterIDs[j].ConversionIndex.ToString();
                if (KnxObjects[i].FilterIDs[j].IsInverted)
                {
                    flRow += ",1";
                }
                else
                {
                    flRow += ",0";
                }
                if (j != KnxObjects[i].FilterIDs.Count - 1)
                {
                    flRow += ";";
                }
            }
            child.InnerText = flRow;
            objNode.AppendChild(child);

            child = xDoc.CreateElement("Virtual");
            child.SetAttribute("Status", KnxObjects[i].IsVirtual.ToString());
            child.SetAttribute("Fixed", KnxObjects[i].IsFixed.ToString());
            child.SetAttribute("General", KnxObjects[i].IsGeneral.ToString());
            objNode.AppendChild(child);
            #endregion
            return objNode;
        }

        /// <summary>
        /// The defaults are those of a new grid row: a 1-bit switch that updates and is written
        /// (U and W), enabled, low priority.
        /// </summary>
        public void CreateKNXObject(int idxConfig, int idxExternal, string dptString = "1.001: switch", string description = "", bool U = true, bool T = false, bool Ri = false, bool W = true, bool R = false, bool enabled = true, int priority = 3, int type = 0, int updateGA = 0, string sendingAddress = null, string listeningAddress = "")
        {
            KnxComObject _obj = new KnxComObject();
            _obj.ConfigID = (short)idxConfig;
            _obj.ExternalID = (short)idxExternal;
            _obj.Dpt = JalvirixKnx.ConvertStringToDPTValue(dptString);
            _obj.U = U;
            _obj.T = T;
            _obj.Ri = Ri;
            _obj.W = W;
            _obj.R = R;
            // Enabled is always set to true, whatever the enabled argument says.
            _obj.Enabled = true;
            _obj.Priority = priority;
            _obj.UpdateGA = (short)updateGA;
            _obj.OperationIDs = new List<ConversionId>();

            _obj.ListeningGAList = new List<GroupAddress>();
            GroupAddress sendingAdd = new GroupAddress();
            // The initial 1 is always overwritten by the out parameter of the conversion below.
            ushort sendingECValue = 1;
            // If the sending text does not parse as a group address, the next free address from
            // GetNextGA is used. Its text is always built at three levels.
            if (JalvirixKnx.ConvertStringToKNXAddress(sendingAddress, out sendingECValue))
            {
                sendingAdd.Address = sendingECValue;
                sendingAdd.AddressString = sendingAddress;
            }
            else
            {
                // GetNextGA receives the list before the new object is appended, so the new object
                // is not yet part of what it examines.
                sendingAdd.Address = JalvirixKnx.GetNextGA(KnxObjects);
                sendingAdd.AddressString = JalvirixKnx.ConvertKNXAddressToString(sendingAdd.Address, 3, UseExtendedAddresses);
            }
            _obj.SendingGA = sendingAdd;
            _obj.ListeningGAList = new List<GroupAddress>();
            // Only an empty string means there are no listening addresses. A null listeningAddress
            // is passed on to ExtractGroupAddress.
            if (listeningAddress != "")
            {
                _obj.ListeningGAList = JalvirixKnx.ExtractGroupAddress(listeningAddress);
            }

            _obj.FilterIDs = new List<ConversionId>();
            _obj.ConversionID = 255;
            _obj.FilterIDs = new List<ConversionId>();
            _obj.OperationIDs = new List<ConversionId>();
            _obj.ConversionID = 255;
            // The object is appended at the end. Its ConfigID is whatever the caller passed and is
            // not checked against its position.
            KnxObjects.Add(_obj);
        }

        internal void ReorderIdxConfigs()
        {
            // Both ids are reset to the list position, so the ids match the list order again after
            // inserts or deletions.
            for (int i = 0; i < KnxObjects.Count; i++)
            {
                KnxComObject _obj = new KnxComObject(KnxObjects[i]);
                _obj.ConfigID = (short)i;
                _obj.ExternalID = (short)i;
                KnxObjects[i] = _obj;
            }
        }

        /// <summary>
        /// Unlike ReorderIdxConfigs, this changes the existing instances rather than copies. For
        /// example, moving index 2 down gives entry 2 ids 3 and entry 3 ids 2, and the swap then
        /// leaves position 2 with ids 2 and position 3 with ids 3.
        /// </summary>
        internal void MoveRowByOne(int index, SignalsMove move)
        {
            if (move == SignalsMove.MOVE_DOWN)
            {
                // Swapping with a neighbour exchanges both ids by one and then swaps the list
                // entries, so each entry's ids still match its position. The caller must make sure
                // index+1 or index-1 exists.
                KnxObjects[index].ConfigID += 1;
                KnxObjects[index].ExternalID += 1;
                KnxObjects[index + 1].ConfigID -= 1;
                KnxObjects[index + 1].ExternalID -= 1;

                TypeUtils.SwapListItems(KnxObjects, index, index + 1);
            }
            else
            {
                KnxObjects[index].ConfigID -= 1;
                KnxObjects[index].ExternalID -= 1;
                KnxObjects[index - 1].ConfigID += 1;
                KnxObjects[index - 1].ExternalID += 1;

                TypeUtils.SwapListItems(KnxObjects, index, index - 1);
            }

        }

        /// <summary>
        /// Valid indexes run from 0 to Count - 1. For example, with three filters, a reference to
        /// index 3 is removed while index 2 is kept, even if index 2 now names a different
        /// conversion.
        /// </summary>
        internal void UpdateConversionIndexes(List<Conversion> mFilters, List<Conversion> mOperations)
        {
            for (int i = 0; i < KnxObjects.Count; i++)
            {
                KnxComObject _obj = new KnxComObject(KnxObjects[i]);
                // The loop runs backwards so that RemoveAt does not shift entries that have not
                // been checked yet. Any conversion index beyond the current conversion list is
                // dropped.
                for (int j = _obj.FilterIDs.Count; j > 0; j--)
                {
                    if (_obj.FilterIDs[j - 1].ConversionIndex > mFilters.Count - 1)
                    {
                        _obj.FilterIDs.RemoveAt(j - 1);
                    }
                }
                for (int j = _obj.OperationIDs.Count; j > 0; j--)
                {
                    if (_obj.OperationIDs[j - 1].ConversionIndex > mOperations.Count - 1)
                    {
                        _obj.OperationIDs.RemoveAt(j - 1);
                    }
                }
                KnxObjects[i] = _obj;

            }
        }

        /// <summary>
        /// Fills the given row from the object at position i and hands over the
        /// AutoEnumKNXGroupAddress handler, so the row's cells can raise that event.
        /// </summary>
        internal void PopulateRow(ref DataGridViewRow row, int i)
        {
            KnxObjects[i].GenerateRowExternal(row, AutoEnumKNXGroupAddress);
        }

        /// <summary>
        /// Gives the selected sending cells consecutive addresses, updates KnxObjects through
        /// copies, and pushes each new text to the grid. colOffset shifts the sending column when
        /// other columns come first. level is passed only to the text conversion, so it changes the
        /// display text but not the stored number.
        /// </summary>
        internal bool AutoEnumGroupAddresses(int startIndex, int increment, int level, DataGridViewSelectedCellCollection cellCollection, int colOffset)
        {
            List<DataGridViewCell> _cells = new List<DataGridViewCell>();
            foreach (DataGridViewCell cell in cellCollection)
            {
                // Enumeration is refused as soon as one selected cell is outside the sending
                // column, and nothing is changed in that case.
                if (cell.ColumnIndex != (COL_SENDING + colOffset))
                {
                    return false;
                }
                _cells.Add(cell);
            }
            // Cells are numbered top to bottom by row, whatever order they were selected in. For
            // example, start 1 with increment 2 over three rows gives 1, 3 and 5.
            _cells = _cells.OrderBy(x => x.RowIndex).ToList();
            int actualValue = startIndex;
            for (int i = 0; i < _cells.Count; i++)
            {
                // The hidden index column holds ConfigID + 1, so subtracting 1 gives the position
                // in KnxObjects.
                int idxTmp = Convert.ToInt32(_cells[i].OwningRow.Cells[_COL_INDEX].Value) - 1;
                KnxComObject _obj = new KnxComObject(KnxObjects[idxTmp]);
                // Virtual objects are skipped and do not use up a value, so the next real object
                // receives the address that would have gone to the virtual one.
                if (!_obj.IsVirtual)
                {
                    GroupAddress gAdd = new GroupAddress();
                    // The int is cast to ushort, which in the default unchecked context wraps. For
                    // example, a start of 65535 with increment 1 gives the second object address
                    // 0.
                    gAdd.Address = (ushort)actualValue;
                    // The address text is always built without extended addressing, whatever
                    // UseExtendedAddresses is set to.
                    gAdd.AddressString = JalvirixKnx.ConvertKNXAddressToString(actualValue, level, false);
                    _obj.SendingGA = gAdd;
                    KnxObjects[idxTmp] = _obj;

                    // No null check is made, so enumeration needs a subscriber. ObjIndex is sent
                    // as -1 and the row is identified by RowIndex.
                    UpdateObjectInDataGridView(new CellModificationModel
                    {
                        ColIndex = (COL_SENDING + colOffset),
                        NewValue = _obj.SendingGA.AddressString,
                        ObjIndex = -1,
                        RowIndex = _cells[i].RowIndex
                    }, new EventArgs());
                    actualValue = actualValue + increment;
                }


            }

            return true;
        }


        /// <summary>
        /// Counts what the enabled objects would produce, using the same builders as
        /// CreateExternalXBLNode, so the counts match the tables that would be written. Group
        /// addresses are checked first and associations second.
        /// </summary>
        internal bool CheckLicense(out string errorMessage)
        {
            // The group-address and association lists are built only to be counted, and they are
            // cleared before a successful return. An early failure leaves them filled.
            MountGroupAddressesObject();

            // -1 means no license limit. CheckObjectsAfterXblActions has no such exemption and
            // compares counts against the limits directly.
            if (MaxGAddress != -1 && GroupAddresses.Count > MaxGAddress)
            {
                errorMessage = Resources.error_maxGA + MaxGAddress;
                return false;
            }

            // Associations are built only after the group-address check, because CreateAssociation
            // looks each address up in the GroupAddresses list built above.
            MountAssociationsObject();
            if (MaxAssociations != -1 && Associations.Count > MaxAssociations)
            {
                errorMessage = Resources.error_maxAssociations + MaxAssociations;
                return false;
            }

            // EnabledKnxObjects is cleared as well. Callers have to refill it before
            // CreateExternalXBLNode or any count check.
            EnabledKnxObjects.Clear();
            GroupAddresses.Clear();
            Associations.Clear();
            errorMessage = "";
            return true;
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
        /// Checks the sending and listening texts and normalizes the flags. isCorrect is only ever
        /// set to false, so the caller must start it at true. The row is changed in place and also
        /// returned.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            string sSelected = "";
            // The cell value is cast to string, so a non-string value throws InvalidCastException
            // instead of marking the row incorrect.
            if (dataGridViewRow.Cells[COL_SENDING].Value != null)
            {
                sSelected = (string)dataGridViewRow.Cells[COL_SENDING].Value;
            }

            ushort value;
            if (!string.IsNullOrEmpty(sSelected))
            {
                if (!JalvirixKnx.ConvertStringToKNXAddress(sSelected, out value))
                {
                    isCorrect = false;
                }
            }

            sSelected = "";
            if (dataGridViewRow.Cells[COL_LISTENING].Value != null)
            {
                sSelected = (string)dataGridViewRow.Cells[COL_LISTENING].Value;
            }

            // The listening text is checked even when it is empty. CheckKNXAddresses decides
            // whether an empty list is acceptable.
            if (!JalvirixKnx.CheckKNXAddresses(sSelected))
            {
                isCorrect = false;
            }

            #region ACCESS
            // UpdateFlagsValue sets the flags from the column that changed and from the project
            // read/write mode.
            JalvirixKnx.UpdateFlagsValue(dataGridViewRow, COL_U, COL_T, COL_RI, COL_W, COL_R, indexChanged, RW_PROJECT);
            #endregion

            // Flag cells stay read-only after each check, so they change only through flag updates
            // and never by typing into them.
            dataGridViewRow.Cells[COL_R].ReadOnly = true;
            dataGridViewRow.Cells[COL_W].ReadOnly = true;
            dataGridViewRow.Cells[COL_RI].ReadOnly = true;
            dataGridViewRow.Cells[COL_T].ReadOnly = true;
            dataGridViewRow.Cells[COL_U].ReadOnly = true;
            return dataGridViewRow;
        }

        /// <summary>
        /// Writes a grid row back over the object at rowIndex by replacing the entry with a
        /// modified copy. ConfigID comes from the row's index cell, not from rowIndex. Fields the
        /// row does not carry, such as description and conversions, come from the copy.
        /// </summary>
        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
            KnxComObject _obj = new KnxComObject(KnxObjects[rowIndex]);
            // The index cell is one-based, so subtracting 1 gives ConfigID.
            _obj.ConfigID = (short)(Convert.ToInt32(tempDataRow.Cells[COL_INDEX].Value.ToString()) - 1);
            _obj.Dpt = JalvirixKnx.ConvertStringToDPTValue(tempDataRow.Cells[COL_DPT].Value.ToString());

            string sSelected = "";
            if (tempDataRow.Cells[COL_SENDING].Value != null)
            {
                sSelected = tempDataRow.Cells[COL_SENDING].Value.ToString();
            }
            ushort value;
            // If the sending address fails to parse, whatever value the conversion leaves is
            // stored, while the raw text is kept as AddressString.
            JalvirixKnx.ConvertStringToKNXAddress(sSelected, out value);
            _obj.SendingGA.Address = value;
            _obj.SendingGA.AddressString = sSelected;

            sSelected = "";
            if (tempDataRow.Cells[COL_LISTENING].Value != null)
            {
                sSelected = tempDataRow.Cells[COL_LISTENING].Value.ToString();
            }
            _obj.ListeningGAList = JalvirixKnx.ExtractGroupAddress(sSelected);

            // A flag is set only when its cell holds exactly its letters. The blank "  " that
            // GetNextFlagValue produces, or any other text, clears it.
            _obj.U = (string)tempDataRow.Cells[COL_U].Value == "U";
            _obj.T = (string)tempDataRow.Cells[COL_T].Value == "T";
            _obj.Ri = (string)tempDataRow.Cells[COL_RI].Value == "Ri";
            _obj.W = (string)tempDataRow.Cells[COL_W].Value == "W";
            _obj.R = (string)tempDataRow.Cells[COL_R].Value == "R";

            // Saving a row always leaves the object enabled.
            _obj.Enabled = true;

            _obj.Priority = JalvirixKnx.GetPriorityFromString(tempDataRow.Cells[COL_PRIORITY].Value.ToString());

            KnxObjects[rowIndex] = _obj;
        }

        /// <summary>
        /// Checks one object for export in a fixed order and stops at the first problem: flags,
        /// then the listening rule, then the sending range, then each listening address. For
        /// example, an object with only R set and one listening address fails at the listening
        /// rule.
        /// </summary>
        internal string CheckProjectObjects(KnxComObject kNXComObject, ref int firstError)
        {

            if (!kNXComObject.U && !kNXComObject.T && !kNXComObject.W && !kNXComObject.R && !kNXComObject.Ri)
            {
                firstError = kNXComObject.ConfigID;
                return Protocols.KNX.Resources.error_knxFlag;
            }
            // Listening addresses only make sense when the object can be written from the bus, so
            // they require W or U.
            if (kNXComObject.ListeningGAList.Count > 0 && (!kNXComObject.W && !kNXComObject.U))
            {
                firstError = kNXComObject.ConfigID;
                return Protocols.KNX.Resources.error_UWflagListeningAddr;
            }
            // The sending address must be nonzero. Above 32767 it is accepted only when extended
            // addresses are enabled.
            if (kNXComObject.SendingGA.Address <= 0)
            {
                firstError = kNXComObject.ConfigID;
                return Protocols.KNX.Resources.error_sendingAddr;
            }
            // 32767 is the largest 15-bit value. For example, 0x8000 (32768) passes only when
            // UseExtendedAddresses is on.
            if (kNXComObject.SendingGA.Address > 32767 && !UseExtendedAddresses)
            {
                firstError = kNXComObject.ConfigID;
                return Protocols.KNX.Resources.error_sendingAddr;
            }
            foreach (GroupAddress tmpGA in kNXComObject.ListeningGAList)
            {
                if (tmpGA.Address == 0)
                {
                    firstError = kNXComObject.ConfigID;
                    return Protocols.KNX.Resources.error_listeningAddr;
                }
                if (tmpGA.Address > 32767 && !UseExtendedAddresses)
                {
                    firstError = kNXComObject.ConfigID;
                    return Protocols.KNX.Resources.error_listeningAddr;
                }
            }

            // "0" is the success value. Any other return is a resource error message, and
            // firstError receives the failing ConfigID.
            return "0";
        }

        /// <summary>
        /// An object counts as writable when it has W or U, the same pair that CheckProjectObjects
        /// requires before it accepts listening addresses.
        /// </summary>
        public override bool GetWriteEnabled(int index)
        {
            if (!KnxObjects[index].W && !KnxObjects[index].U)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only sending addresses are compared, so an object that only listens on the address is
        /// not returned. Every match is reported by its ConfigID, in list order.
        /// </summary>
        internal List<int> CheckIfGAExist(string GAAddress)
        {
            List<int> idxConfigs = new List<int>();
            ushort GAValue = 0;
            JalvirixKnx.ConvertStringToKNXAddress(GAAddress, out GAValue);
            foreach (KnxComObject knxObj in KnxObjects)
            {
                if (knxObj.SendingGA.Address == GAValue)
                {
                    idxConfigs.Add(knxObj.ConfigID);
                }
            }
            return idxConfigs;
        }

        /// <summary>
        /// Appends a new object read from an import row with cfgID as both ids, priority 3 and
        /// UpdateGA 0. It returns false only when reading the row throws, for example on a null DPT
        /// cell or a non-string flag cell.
        /// </summary>
        internal bool ExtractObjectInfoFromESFRow(DataGridViewRow row, int cfgID, bool isESF)
        {
            try
            {
                int offset = 0;
                if (!isESF)
                {
                    offset = 1;
                }

                // Non-ESF rows carry one extra leading column, so every cell index is shifted
                // right by one.
                string dptString = row.Cells[5 + offset].Value.ToString();
                // Flag cells are compared against their exact letters, so a blank or any other
                // text leaves the flag off.
                bool u = (string)row.Cells[8 + offset].Value == "U";
                bool t = (string)row.Cells[9 + offset].Value == "T";
                bool ri = (string)row.Cells[10 + offset].Value == "Ri";
                bool W = (string)row.Cells[11 + offset].Value == "W";
                bool r = (string)row.Cells[12 + offset].Value == "R";

                string sendingAddress = "";
                if (row.Cells[4 + offset].Value != null)
                {
                    sendingAddress = row.Cells[4 + offset].Value.ToString();
                }
                string listeningAddress = "";
                if (row.Cells[6 + offset].Value != null)
                {
                    listeningAddress = row.Cells[6 + offset].Value.ToString();
                }

                CreateKNXObject(cfgID, cfgID, dptString, "", u, t, ri, W, r, true, 3, 0, 0, sendingAddress, listeningAddress);
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Overwrites the object at objectID from an import row with the same cell layout as
        /// ExtractObjectInfoFromESFRow. Ids, priority and conversions come from the copy. The
        /// description is always replaced, and it becomes empty when no name part is selected.
        /// </summary>
        internal void ReplaceObjectFromESFRow(DataGridViewRow row,
                                                bool descGP,
                                                bool descGS, 
                                                bool descGA, 
                                                bool descObjName, 
                                                string separator, 
                                                int objectID, 
                                                bool isESF)
        {
            KnxComObject _obj = new KnxComObject(KnxObjects[objectID]);
            int offset = 0;
            if (!isESF)
            {
                offset = 1;
            }
            // maxSize -1 requests a description that is not truncated.
            _obj.Description = ExtractDescriptionFromESF(row, descGP, descGS, descGA, descObjName, separator, -1);
            _obj.Dpt = JalvirixKnx.ConvertStringToDPTValue(row.Cells[5 + offset].Value.ToString());

            string sendingAddress = "";
            if (row.Cells[4 + offset].Value != null)
            {
                sendingAddress = row.Cells[4 + offset].Value.ToString();
            }
            ushort value;
            JalvirixKnx.ConvertStringToKNXAddress(sendingAddress, out value);
            _obj.SendingGA.Address = value;
            _obj.SendingGA.AddressString = sendingAddress;

            string listeningAddress = "";
            if (row.Cells[6 + offset].Value != null)
            {
                listeningAddress = row.Cells[6 + offset].Value.ToString();
            }
            _obj.ListeningGAList = JalvirixKnx.ExtractGroupAddress(listeningAddress);

            _obj.U = (string)row.Cells[8 + offset].Value == "U";
            _obj.T = (string)row.Cells[9 + offset].Value == "T";
            _obj.Ri = (string)row.Cells[10 + offset].Value == "Ri";
            _obj.W = (string)row.Cells[11 + offset].Value == "W";
            _obj.R = (string)row.Cells[12 + offset].Value == "R";

            KnxObjects[objectID] = _obj;
        }

        /// <summary>
        /// The name parts come from cells 1 to 4 with no offset, unlike the other ESF readers. For
        /// example, with descGP and descGA set and separator " - ", cells "Floor1" and "Light" give
        /// "Floor1 - Light". A selected part whose cell is null throws.
        /// </summary>
        public string ExtractDescriptionFromESF(DataGridViewRow row, bool descGP, bool descGS, bool descGA, bool descObjName, string separator, int maxSize = -1)
        {
            string description = "";
            if (descGP)
            {
                // Parts are joined with the separator only between non-empty parts, so the first
                // part selected has no leading separator.
                description = row.Cells[1].Value.ToString();
            }
            if (descGS)
            {
                if (description != "")
                {
                    description += separator + row.Cells[2].Value.ToString();
                }
                else
                {
                    description += row.Cells[2].Value.ToString();
                }
            }
            if (descGA)
            {
                if (description != "")
                {
                    description += separator + row.Cells[3].Value.ToString();
                }
                else
                {
                    description += row.Cells[3].Value.ToString();
                }
            }
            if (descObjName)
            {
                if (description != "")
                {
                    description += separator + row.Cells[4].Value.ToString();
                }
                else
                {
                    description += row.Cells[4].Value.ToString();
                }
            }
            // maxSize -1 is passed through unchanged. The callers shown use it to request an
            // untruncated description.
            return TypeUtils.GetStringWithTruncate(description, maxSize);
        }

        internal void IncrementIdxConfig(int offset, int increment = 1)
        {
            // Only objects after the offset move. For example, with offset 2 and increment 1,
            // entries from index 3 onward get ConfigID and ExternalID increased by 1, which leaves
            // room for an insert.
            for (int i = offset + 1; i < KnxObjects.Count; i++)
            {
                int newtmpID = KnxObjects[i].ConfigID + increment;
                KnxComObject _obj = new KnxComObject(KnxObjects[i]);
                _obj.ConfigID = (short)newtmpID;
                _obj.ExternalID = newtmpID;
                KnxObjects[i] = _obj;
            }
        }
        /// <summary>
        /// value must not be null, because Trim is called on it.
        /// </summary>
        private bool flagValueIsEmpty(string value)
        {
            return string.IsNullOrEmpty(value.Trim());
        }

        /// <summary>
        /// Text made only of whitespace counts as empty, so a single space or two spaces both turn
        /// into the column's letter.
        /// </summary>
        internal string GetNextFlagValue(string actualValue, int flagIndex)
        {
            if (flagValueIsEmpty(actualValue))
            {
                if (flagIndex == COL_U)
                {
                    return "U";
                }
                else if (flagIndex == COL_R)
                {
                    return "R";
                }
                else if (flagIndex == COL_RI)
                {
                    return "Ri";
                }
                else if (flagIndex == COL_W)
                {
                    return "W";
                }
                else if (flagIndex == COL_T)
                {
                    return "T";
                }
            }
            // Any non-empty flag, or an unknown column, becomes two spaces. Clicking a flag
            // therefore switches it between set and blank.
            return "  ";
        }

        /// <summary>
        /// Builds a new object, without adding it to any list, from a row whose column constants
        /// are shifted by offsetColumn. Both ids come from offsetCfgId rather than the row's index
        /// cell. The conversions are read from the second-to-last cell, so the row must end with
        /// that cell and one more after it.
        /// </summary>
        internal KnxComObject ExtractObjectInfoFromRow(DataGridViewRow row, int offsetColumn = 0, int offsetCfgId = 0)
        {
            KnxComObject finalObj = new KnxComObject();
            finalObj.ConfigID = (short)offsetCfgId;
            finalObj.ExternalID = finalObj.ConfigID;
            // DPT and priority cells must be non-null, because ToString is called on them
            // directly. Sending and listening cells may be null and are then read as empty.
            finalObj.Dpt = JalvirixKnx.ConvertStringToDPTValue(row.Cells[COL_DPT + offsetColumn].Value.ToString());
            string sSelected = "";
            if (row.Cells[COL_SENDING + offsetColumn].Value != null)
            {
                sSelected = row.Cells[COL_SENDING + offsetColumn].Value.ToString();
            }

            ushort value;
            JalvirixKnx.ConvertStringToKNXAddress(sSelected, out value);
            finalObj.SendingGA.Address = value;
            finalObj.SendingGA.AddressString = sSelected;

            sSelected = "";
            if (row.Cells[COL_LISTENING + offsetColumn].Value != null)
            {
                sSelected = row.Cells[COL_LISTENING + offsetColumn].Value.ToString();
            }
            finalObj.ListeningGAList = JalvirixKnx.ExtractGroupAddress(sSelected);

            finalObj.U = (string)row.Cells[COL_U + offsetColumn].Value == "U";
            finalObj.T = (string)row.Cells[COL_T + offsetColumn].Value == "T";
            finalObj.Ri = (string)row.Cells[COL_RI + offsetColumn].Value == "Ri";
            // Each enabled object is copied and the copy replaces the list entry, so the only
            // change made to the existing instance is the conversion id.
            finalObj.W = (string)row.Cells[COL_W + offsetColumn].Value == "W";
            finalObj.R = (string)row.Cells[COL_R + offsetColumn].Value == "R";

            finalObj.Enabled = true;

            finalObj.UpdateGA = 0;

            finalObj.Priority = JalvirixKnx.GetPriorityFromString(row.Cells[COL_PRIORITY + offsetColumn].Value.ToString());

            // Filters and operations are both parsed from the same second-to-last cell. The two
            // boolean arguments choose which kind is extracted.
            finalObj.FilterIDs = JalvirixConversion.ConvertStringToConversion(false, true, row.Cells[row.Cells.Count - 2].Value.ToString());
            finalObj.OperationIDs = JalvirixConversion.ConvertStringToConversion(false, false, row.Cells[row.Cells.Count - 2].Value.ToString());

            return finalObj;
        }

        /// <summary>
        /// Reads a node laid out like the one CreateExternalXBLNode writes, by item position rather
        /// than by tag: item 0 is the address, item 1 the keys, and item 2 the interface node with
        /// manufacturer, order info, application version and interface version. Group addresses,
        /// objects and associations are not read here.
        /// </summary>
        internal void UpdateKNXParametersFromXBL(XblNode knxXBL)
        {
            // BitConverter reads these two bytes in host order and they are then reversed, because
            // CreateExternalXBLNode reverses the bytes before writing.
            PhysicalAddress = XBLParser.ReverseBytes(BitConverter.ToUInt16(knxXBL.Items[0].rawContent, 0));
            // The three keys sit back to back as three four-byte UTF-8 slices of the same item, at
            // offsets 0, 4 and 8. CreateExternalXBLNode writes them in the same layout.
            Key1 = System.Text.Encoding.UTF8.GetString(knxXBL.Items[1].rawContent, 0, 4);
            Key2 = System.Text.Encoding.UTF8.GetString(knxXBL.Items[1].rawContent, 4, 4);
            Key3 = System.Text.Encoding.UTF8.GetString(knxXBL.Items[1].rawContent, 8, 4);

            // Item 2 is cast to XblNode, so a node whose third item is not an XblNode throws here.
            XblNode knxExtendedInfo = (XblNode)knxXBL.Items[2];
            // The manufacturer bytes are reversed in place before being read. This changes the XBL
            // node's buffer as well as the value taken from it.
            Array.Reverse(knxExtendedInfo.Items[0].rawContent);
            // The in-place reversal combined with BitConverter recovers the value that
            // CreateInterfaceObjectsNode wrote through ReverseBytes, whatever the host byte order.
            ManufacturerID = BitConverter.ToInt16(knxExtendedInfo.Items[0].rawContent, 0);
            OrderInfo = new byte[10];
            // The fixed copy lengths of 10, 5 and 5 throw if an item holds fewer bytes. The arrays
            // are new, so the XBL buffers are not shared with these properties.
            Buffer.BlockCopy(knxExtendedInfo.Items[1].rawContent, 0, OrderInfo, 0, 10);
            ApplicationVersion = new byte[5];
            Buffer.BlockCopy(knxExtendedInfo.Items[2].rawContent, 0, ApplicationVersion, 0, 5);
            InterfaceVersion = new byte[5];
            Buffer.BlockCopy(knxExtendedInfo.Items[3].rawContent, 0, InterfaceVersion, 0, 5);
        }

        internal void UpdateXMLNodeFromXBL(XmlNode xmlNode, XblNode xBLNode)
        {
        }

        /// <summary>
        /// Appends the eight visible columns shifted by offset, in the order DPT, sending,
        /// listening, U, T, Ri, R, W. Index and priority are left out, matching their Visible =
        /// false.
        /// </summary>
        internal void GetVisibleColumns(List<int> visibleCols, int offset)
        {
            visibleCols.Add(COL_DPT + offset);
            visibleCols.Add(COL_SENDING + offset);
            visibleCols.Add(COL_LISTENING + offset);
            visibleCols.Add(COL_U + offset);
            visibleCols.Add(COL_T + offset);
            visibleCols.Add(COL_RI + offset);
            visibleCols.Add(COL_R + offset);
            visibleCols.Add(COL_W + offset);
        }

        /// <summary>
        /// Adds a sheet named "KNX" with a bold "DPT" header in A1 and every DPT choice below it
        /// from row 2. The combo cell only carries the items that AddAllDPTItemsToCombo fills in.
        /// </summary>
        internal IXLWorksheet GetExcelSheet(XLWorkbook wb)
        {
            IXLWorksheet finalSheet = wb.Worksheets.Add("KNX");
            finalSheet.Cell(1, 1).Value = "DPT";
            finalSheet.Cell(1, 1).Style.Font.Bold = true;
            finalSheet .Cell(1, 1).WorksheetColumn().Width = 100;
            DataGridViewComboBoxCell valueCell = new DataGridViewComboBoxCell();
            valueCell = JalvirixKnx.AddAllDPTItemsToCombo(valueCell);
            for (int l = 0; l < valueCell.Items.Count; l++)
            {
                finalSheet.Cell(l + 2, 1).Value = valueCell.Items[l];
            }
            return finalSheet;
        }

        #endregion

        #region EXTERNAL XBL
        /// <summary>
        /// Builds the KNX section of the binary configuration under tag 4. EnabledKnxObjects must
        /// be filled first. The GroupAddresses and Associations rebuilt here stay in place
        /// afterwards, so CheckObjectsAfterXblActions can count them. Any exception gives false, a
        /// null node and a resource message.
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            messageError = "";
            try
            {
                // The physical address is cast to ushort and byte-reversed, giving two bytes in
                // the reverse of BitConverter's host order.
                XblNode physicalAddress = new XblNode(6, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)PhysicalAddress)));
                byte[] keys = new byte[12];
                // Each key takes exactly the first four UTF-8 bytes. BlockCopy throws if a key
                // encodes to fewer than four bytes, and the exception is caught below and reported
                // as a node-creation error.
                Buffer.BlockCopy(System.Text.Encoding.UTF8.GetBytes(Key1), 0, keys, 0, 4);
                Buffer.BlockCopy(System.Text.Encoding.UTF8.GetBytes(Key2), 0, keys, 4, 4);
                Buffer.BlockCopy(System.Text.Encoding.UTF8.GetBytes(Key3), 0, keys, 8, 4);
                // Tag 7 carries the 12 key bytes, and UpdateKNXParametersFromXBL reads them back
                // as item 1.
                XblNode knxKeys = new XblNode(7, (uint)keys.Length, keys);

                // The order of these calls matters. The group-address node fills GroupAddresses,
                // and the associations node looks its indexes up in that list. If the
                // group-address call were moved after the associations call, it would index
                // against the previous list or a null one.
                XblNode knxInterface = CreateInterfaceObjectsNode();
                XblNode knxGroupAddresses = CreateGroupAddressesNode();
                XblNode knxConfig = JalvirixKnx.CreateComObjectsNode(EnabledKnxObjects);
                XblNode knxAssociations = CreateKNXAssocsNode();
                XblNode knxInfo = CreateKNXConfigNode();
                
              
                // The seven child nodes are added in a fixed order with tags 6, 7, 8, 9, 11?, 10
                // and 12. UpdateNodeLenghtAndData then recomputes the parent length from all of
                // them, so it has to run after the last Add.
                externalNode = new XblNode(4, 0, null, true);
                // The position of each Add is what UpdateKNXParametersFromXBL relies on: address
                // first, keys second and the interface node third.
                externalNode.Items.Add(physicalAddress);
                externalNode.Items.Add(knxKeys);
                externalNode.Items.Add(knxInterface);
                externalNode.Items.Add(knxGroupAddresses);
                externalNode.Items.Add(knxConfig);
                externalNode.Items.Add(knxAssociations);
                externalNode.Items.Add(knxInfo);
                XBLParser.UpdateNodeLenghtAndData(ref externalNode);
                return true;
            }
            catch(Exception ex)
            {
                SessionLog.WriteError(ex);
                externalNode = null;
                messageError = Resources.error_createExternalXBLNode;
                return false;
            }
        }

        internal bool CheckColumnMultiselect(int columnIndex)
        {
            return true;
        }

        /// <summary>
        /// Tag 12 holds one array element per enabled object in list order. Each element has the
        /// DPT (tag 1, two bytes), UpdateGA (tag 2, two bytes), external id (tag 3) and conversion
        /// id (tag 4, one byte). Element i belongs to the associations whose GroupObjectIndex is i
        /// + 1.
        /// </summary>
        private XblNode CreateKNXConfigNode()
        {
            // 0xC is tag 12, the configuration node that CheckIntegrityXBL looks for and checks
            // element by element.
            XblNode KNXConfigInfo = new XblNode(0xC, 0, null, true);

            XblArray arrayConfigInfo = new XblArray(1, 0, null, true, EnabledKnxObjects.Count);

            for (int i = 0; i < EnabledKnxObjects.Count; i++)
            {
                arrayConfigInfo.Items[i] = new List<XblElement>();

                byte[] datos = new byte[2];
                // On a little-endian host, DPT 9.001 (0x0901) passes through ReverseBytes and
                // GetBytes and is stored as 0x09 then 0x01.
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes(EnabledKnxObjects[i].Dpt.Value)), 0, datos, 0, 2);
                XblNode XmlDpt = new XblNode(0x1, (uint)datos.Length, datos);
                arrayConfigInfo.Items[i].Add(XmlDpt);

                datos = new byte[2];
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)EnabledKnxObjects[i].UpdateGA)), 0, datos, 0, 2);
                XblNode XmlUpdGA = new XblNode(0x2, (uint)datos.Length, datos);
                arrayConfigInfo.Items[i].Add(XmlUpdGA);

                // The external id bytes also depend on UseLinkTables, and the node length is taken
                // from the returned array rather than fixed.
                datos = JalvirixBinaryOps.GetExternalIdBytes(EnabledKnxObjects[i].ExternalID, EnabledKnxObjects[i].UseLinkTables);
                XblNode XmlExtId = new XblNode(0x3, (uint)datos.Length, datos);
                arrayConfigInfo.Items[i].Add(XmlExtId);

                datos = new byte[1];
                // Only the low byte of the short ConversionID is written. Values from 0 to 255
                // survive, including 255, which means no conversion.
                datos[0] = BitConverter.GetBytes(EnabledKnxObjects[i].ConversionID)[0];
                XblNode XmlConvId = new XblNode(0x4, (uint)datos.Length, datos);//UInt8
                arrayConfigInfo.Items[i].Add(XmlConvId);

                // Each element's length is updated right after its four items are added, before
                // the next element is started.
                XBLParser.UpdateArrayLenghtAndData(ref arrayConfigInfo, i);
            }

            KNXConfigInfo.Items.Add(arrayConfigInfo);
            XBLParser.UpdateNodeLenghtAndData(ref KNXConfigInfo);
            return KNXConfigInfo;
        }

        /// <summary>
        /// Applies a change from one of two settings controls, chosen by control name, and ignores
        /// all others. hasChanged is only ever raised, never cleared, so the caller decides when to
        /// reset it.
        /// </summary>
        internal void UpdateInfoExternal(object sender, EventArgs e, ref bool hasChanged)
        {
            Control aux = (Control)sender;
            switch (aux.Name)
            {
                case "tb_physicalAddress":
                    // The change flag is raised only when the parsed value differs, and the new
                    // value is stored either way.
                    int newValue = JalvirixKnx.ConvertStringToPhysicalKNXAddress(aux.Text);
                    if (PhysicalAddress != newValue)
                    {
                        hasChanged = true;
                    }
                    PhysicalAddress = newValue;
                    break;
                case "cb_useExtAddresses":
                    CheckBox aux2 = (CheckBox)aux;
                    if (UseExtendedAddresses != aux2.Checked)
                    {
                        hasChanged = true;
                    }
                    UseExtendedAddresses = aux2.Checked;
                    break;
                default:
                    break;
            }
        }

        private XblNode CreateKNXAssocsNode()
        {
            #region MOUNT ASSOCIATIONS OBJECT
            // This rebuilds Associations from EnabledKnxObjects and the current GroupAddresses.
            // CreateGroupAddressesNode must run before this, and the call order in
            // CreateExternalXBLNode keeps that true.
            MountAssociationsObject();
            #endregion

            // The layout is a two-byte count followed by four bytes per association: two for the
            // address index and two for the object index. For example, 3 associations take 2 + 3*4
            // = 14 bytes.
            byte[] datos = new byte[2 + Associations.Count * 4];
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)Associations.Count)), 0, datos, 0, 2);
            for (int i = 0; i < Associations.Count; i++)
            {
                // Association i occupies bytes 2 + i*4 to 5 + i*4. For example, for i = 1 the
                // address index goes at byte 6 and the object index at byte 8.
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)Associations[i].AddressIndex)), 0, datos, 2 + i * 4, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)Associations[i].GroupObjectIndex)), 0, datos, 4 + i * 4, 2);
            }
            // Tag 10 is the associations tag that CheckIntegrityXBL requires.
            return new XblNode(10, (uint)datos.Length, datos);
        }

        /// <summary>
        /// Each enabled object gives one association for its sending address and one per listening
        /// address. The object index passed on is its position in EnabledKnxObjects, not its
        /// ConfigID.
        /// </summary>
        private void MountAssociationsObject()
        {
            Associations = new List<Association>();
            for (int i = 0; i < EnabledKnxObjects.Count; i++)
            {
                CreateAssociation((short)i, EnabledKnxObjects[i].SendingGA.Address);

                foreach (GroupAddress ga in EnabledKnxObjects[i].ListeningGAList)
                {
                    CreateAssociation((short)i, ga.Address);
                }
            }
        }

        private void CreateAssociation(short configID, ushort address)
        {
            short addressIndex = 0;
            // FindIndex returns -1 when the address is not in GroupAddresses, which gives an
            // AddressIndex of 0 after the +1 below. MountGroupAddressesObject must run first so
            // that every sending and listening address is found.
            addressIndex = (short)GroupAddresses.FindIndex(x => x.Address == address);
            Association asc = new Association();
            // Both indexes stored here are one-based. The first group address and the first
            // enabled object are written as 1, not 0.
            asc.AddressIndex = (short)(addressIndex + 1);
            asc.GroupObjectIndex = (short)(configID + 1);
            // An object that lists the same address as both sending and listening, or lists it
            // twice, still yields only one association.
            if (!Associations.Exists(x => x.AddressIndex == asc.AddressIndex && x.GroupObjectIndex == asc.GroupObjectIndex))
            {
                Associations.Add(asc);
            }
        }

        /// <summary>
        /// Tag 8 groups the manufacturer (tag 1, two bytes), order info (tag 2, 10 bytes),
        /// application version (tag 3, 5 bytes) and interface version (tag 4, 5 bytes). The lengths
        /// are declared as fixed values, so the arrays must keep those sizes.
        /// </summary>
        private XblNode CreateInterfaceObjectsNode()
        {
            XblNode knxInterface = new XblNode(8, 0, null, true);
            XblNode manufacturer = new XblNode(1, 2, BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)ManufacturerID)));
            XblNode orderInfo = new XblNode(2, 10, OrderInfo);
            XblNode appVersion = new XblNode(3, 5, ApplicationVersion);
            XblNode interfaceVersion = new XblNode(4, 5, InterfaceVersion);
            knxInterface.Items.Add(manufacturer);
            knxInterface.Items.Add(orderInfo);
            knxInterface.Items.Add(appVersion);
            knxInterface.Items.Add(interfaceVersion);
            XBLParser.UpdateNodeLenghtAndData(ref knxInterface);
            return knxInterface;
        }

        /// <summary>
        /// An address used by several objects, or as both sending and listening, is kept once. The
        /// GroupAddress instance kept is the first one met in EnabledKnxObjects order.
        /// </summary>
        private void MountGroupAddressesObject()
        {
            List<GroupAddress> gAdds = new List<GroupAddress>();
            foreach (KnxComObject knxObject in EnabledKnxObjects)
            {
                if (!gAdds.Exists(x => x.Address == knxObject.SendingGA.Address))
                {
                    gAdds.Add(knxObject.SendingGA);
                }
                foreach (GroupAddress ga in knxObject.ListeningGAList)
                {
                    if (!gAdds.Exists(x => x.Address == ga.Address))
                    {
                        gAdds.Add(ga);
                    }
                }
            }
            // Sorting by numeric address fixes each group address's position in the table, and
            // that position plus one becomes the AddressIndex stored in every association.
            // Reordering or filtering this list after associations are built would make them point
            // at the wrong address.
            GroupAddresses = gAdds.OrderBy(o => o.Address).ToList();
        }

        private XblNode CreateGroupAddressesNode()
        {
            #region MOUNT GROUP ADDRESSES OBJECT
            MountGroupAddressesObject();

            #endregion
            // The layout is a two-byte count followed by two bytes per address, each written
            // through ReverseBytes. For example, 5 addresses take 2 + 5*2 = 12 bytes.
            byte[] datos = new byte[2 + GroupAddresses.Count * 2];
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)GroupAddresses.Count)), 0, datos, 0, 2);
            for (int i = 0; i < GroupAddresses.Count; i++)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes(GroupAddresses[i].Address)), 0, datos, 2 + i * 2, 2);
            }
            // Tag 9 is the group-address tag that CheckIntegrityXBL requires.
            return new XblNode(9, (uint)datos.Length, datos);
        }

        #endregion

        /// <summary>
        /// The same eight columns as GetVisibleColumns, but without an offset. Index, priority and
        /// any other index report false.
        /// </summary>
        internal bool VisibleSummaryCol(int index)
        {
            if (index == COL_DPT)
            {
                return true;
            }
            else if (index == COL_SENDING)
            {
                return true;
            }
            else if (index == COL_LISTENING)
            {
                return true;
            }
            else if (index == COL_R)
            {
                return true;
            }
            else if (index == COL_RI)
            {
                return true;
            }
            else if (index == COL_T)
            {
                return true;
            }
            else if (index == COL_U)
            {
                return true;
            }
            else if (index == COL_W)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the index column sorts numerically, matching its uint ValueType.
        /// </summary>
        public override bool SortByNumber(int index)
        {
            if (index == COL_INDEX)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks one cell value by column. errorMessage starts as the generic invalid-value text
        /// and is replaced only for the address columns, so it also holds that text on success and
        /// is meaningful only after a false return. value is cast to string, so a non-string value
        /// throws.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = Resources.error_invalidValue;
            ushort tmp;
            switch (columnIndex)
            {
                // The index column is accepted without any check.
                case _COL_INDEX:
                    break;
                case _COL_DPT:
                    if (!JalvirixKnx.IsValidDPT((string)value))
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_SENDING:
                    // An empty sending address is allowed here, and CheckProjectObjects enforces
                    // it later. Listening addresses go through ValidKNXAddresses with no such
                    // exemption.
                    if (!string.IsNullOrEmpty((string)value) && !JalvirixKnx.ConvertStringToKNXAddress((string)value, out tmp))
                    {
                        errorMessage = Protocols.KNX.Resources.col_error_KNXSending;
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                case _COL_LISTENING:
                    if (!JalvirixKnx.ValidKNXAddresses((string)value))
                    {
                        errorMessage = Protocols.KNX.Resources.col_error_KNXListening;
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
                    if (JalvirixKnx.GetPriorityFromString((string)value) == -1)
                    {
                        error = RowValidation.ERROR_FORMAT;
                        return false;
                    }
                    break;
                // Column 10 and any higher index end here as format errors.
                default:
                    error = RowValidation.ERROR_FORMAT;
                    return false;
            }
            error = RowValidation.OK;
            return true;
        }

        public override void SetRwProject(ConvReadWrite? rwProj)
        {
            RW_PROJECT = rwProj;
        }

        /// <summary>
        /// Returns false when the object at objectIndex is virtual, and otherwise compares the
        /// RwMode of ConversionObject wrappers built for the two objects.
        /// </summary>
        internal bool CheckConversionMultiAllowed(int firstObjectIndex, int objectIndex)
        {
            if (KnxObjects[objectIndex].IsVirtual)
            {
                return false;
            }
            else
            {
                ConversionObject knxObject = new ConversionObject(KnxObjects[firstObjectIndex]);
                ConversionObject knxObject2 = new ConversionObject(KnxObjects[objectIndex]);

                // Several objects can share a conversion only if none of them is virtual and they
                // all have the same read/write mode as the first.
                if (knxObject.RwMode != knxObject2.RwMode)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The line must contain '=' and a ':' before it, with at least four hex characters after
        /// the ':', or the indexing or parse throws.
        /// </summary>
        internal void ParseExternalChangeOfValue(string line, ref double value, ref int id)
        {
            string[] lines = line.Split('=');
            // The object id is the first four hex characters after the first ':' in the part
            // before '='. For example, "1KX:000B…=12.5" gives 11, and id becomes 10.
            int objectID = Int32.Parse(lines[0].Split(':')[1].Substring(0, 4), System.Globalization.NumberStyles.HexNumber);
            id = objectID - 1; //Internal Signal viewer Idx = Idx - 1
            // Both "f" and an empty value are reported as 0xFF (255) rather than parsed as a
            // number.
            if (lines[1].Split(';')[0] == "f" || lines[1] == "")
            {
                value = 0xFF;
            }
            else
            {
                // Only the text before the first ';' is parsed as the value.
                string[] values = lines[1].Split(';');
                string stringValue = values[0];
                value = TypeUtils.ParseDoubleFromValueString(stringValue);
            }
        }

        internal string CreateExternalUpdateValueLine(int id, int rowIndex, string valueString)
        {
            // The message box is parented to the first open form, so at least one form must be
            // open when a message is returned.
            string toReturn = JalvirixKnx.CreateSignalViewerLineNoPrefix(KnxObjects[id], rowIndex, valueString, out string msgKNXObj);
            if (msgKNXObj != "")
            {
                // Any message from building the line is shown to the user before returning, even
                // when the line is built successfully.
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], msgKNXObj, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            if (toReturn == "")
            {
                return "";
            }
            else
            {
                return "1KX:" + toReturn;
            }

        }

        internal string CreateExternalAskValueLine(int objConfigID)
        {
            // The id sent to the device is the object's one-based position in EnabledKnxObjects,
            // not its ConfigID. An object that is not enabled gets an empty line.
            int index = EnabledKnxObjects.FindIndex(x => x.ConfigID == objConfigID);
            if (index == -1)
            {
                return "";
            }
            // Both parts are four-digit uppercase hex. For example, index 9 and address 0x0A03
            // give "1KX:000A0A03?".
            string id = (index + 1).ToString("X");
            id = id.PadLeft(4, '0');
            // KnxObjects is indexed by ConfigID here. This assumes ConfigID equals the position in
            // KnxObjects, which ReorderIdxConfigs maintains.
            string id2 = KnxObjects[objConfigID].SendingGA.Address.ToString("X");
            id2 = id2.PadLeft(4, '0');
            return "1KX:" + id + id2 + "?";
        }

        private void UpdateReceptionProgressBar(object s, EventArgs e)
        {
            if (IncrementImportData != null)
            {
                IncrementImportData(s, e);
            }
        }

        /// <summary>
        /// Requires the tagged children 6, 9, 10, 11 and 12, then checks that the tag 12 array is
        /// non-empty and that each of its elements has a DPT. It stops at the first missing part.
        /// </summary>
        public override bool CheckIntegrityXBL(XblNode protocolXblNode)
        {
            //Tag 6 physical address
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 6))
            {
                return false;
            }
            //Tag 9 GA
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 9))
            {
                return false;
            }
            //Tag 10 Assocs
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 10))
            {
                return false;
            }
            //Tag 11 ObjectsInterface
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 11))
            {
                return false;
            }
            //Tag 12 Configuration
            if (!JalvirixXBL.CheckElementsByTag(protocolXblNode.Items, 12, null, -1))
            {
                return false;
            }
            XblNode _infoNode = JalvirixXBL.FindNodeByTag(protocolXblNode.Items, 12);
            if (!CheckObjectsInfoFromXBL(_infoNode))
            {
                return false;
            }
            return true;
        }

        private bool CheckObjectsInfoFromXBL(XblNode objectsNode)
        {
            // The configuration node must contain a non-empty array, and every element must
            // contain tag 1, the DPT.
            XblArray _objects = (XblArray)objectsNode.Items[0];
            if (_objects.Items.Any() == false)
            {
                return false;
            }
            for (int i = 0; i < _objects.Items.Count(); i++)
            {
                if (!JalvirixXBL.CheckArrayByTag(_objects, i, 1))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// configId becomes both ids and the object is appended, so passing the next list position
        /// keeps the ids matching the list.
        /// </summary>
        internal void ImportObjectFromExcelRow(DataGridViewRow excelRow, int columnOffset, int configId)
        {
            KnxComObject obj = ExtractObjectInfoFromRow(excelRow, columnOffset, configId);
            KnxObjects.Add(obj);
        }
    }
}
