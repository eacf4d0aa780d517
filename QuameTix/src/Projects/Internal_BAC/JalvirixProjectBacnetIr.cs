/*
 * Pairs a BACnet server object list (mInternal) with an IR air-conditioner object list
 * (mExternal), so that list position i on both sides describes one row of the signal grid.
 * Gateways parsed from the project XML are shared by reference with both sides. Each gateway owns
 * a block of 33 signals whose ConfigIDs are consecutive and identical on both sides. Rebuilding
 * (RecreateSignals, a temperature-scale change or gateway initialization) clears both lists,
 * regenerates every gateway's block in order, re-sorts by ConfigID and copies the user's editable
 * BACnet fields back from snapshots. Grid columns split at mInternal.ColumnsCount: lower columns
 * go to the BACnet side and higher ones to the IR side, and value lines are routed by column or
 * line prefix the same way. Several host events are invoked without a null check, so the host must
 * subscribe before signals are rebuilt or values parsed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal_Array;
using QuameTix.Properties;
using System.Xml;
using System.Linq;
using SelroTor;
using QuameTix.Common_classes;
using QuameTix.Common_classes.Enums;
using QuameTix.Protocols;
using QuameTix.Protocols.IR;
using QuameTix.Protocols.IR.Enums;
using System.Drawing;
using QuameTix.Protocols.IR.Models;

namespace QuameTix.Projects.Internal_BAC
{
    public class JalvirixProjectBacnetIr: IntesisProject
    {
        #region Constant True/False signalIndex
        /// <summary>
        /// Each value is the position of a signal inside one gateway's block. It selects the
        /// signal's name, description, instance number and row colour in the switch methods below.
        /// The block size is the last value plus one, so a new signal needs a new trailing value
        /// and matching cases in every switch and creation call.
        /// </summary>
        private const int SIG_BAC_IR_ONOFF_S = 0;
        private const int SIG_BAC_IR_ONOFF_C = 1;
        private const int SIG_BAC_IR_MODE_S = 2;
        private const int SIG_BAC_IR_MODE_C = 3;
        private const int SIG_BAC_IR_SETPOINT_S = 4;
        private const int SIG_BAC_IR_SETPOINT_C = 5;
        private const int SIG_BAC_IR_FANSPEED_S = 6;
        private const int SIG_BAC_IR_FANSPEED_C = 7;
        private const int SIG_BAC_IR_VANEPOS_UD_S = 8;
        private const int SIG_BAC_IR_VANEPOS_UD_C = 9;
        private const int SIG_BAC_IR_VANEPOS_LR_S = 10;
        private const int SIG_BAC_IR_VANEPOS_LR_C = 11;
        private const int SIG_BAC_IR_AMBTEMP_S = 12;
        private const int SIG_BAC_IR_ONTIMECOUNTER = 13;
        private const int SIG_BAC_IR_LOCK_REMOTE = 14;
        private const int SIG_BAC_IR_HUMIDTY = 15;
        private const int SIG_BAC_IR_PARROT = 16;
        private const int SIG_BAC_IR_STARTUP_RESET = 17;
        private const int SIG_BAC_IR_STARTUP_ONOFF = 18;
        private const int SIG_BAC_IR_STARTUP_USERMODE = 19;
        private const int SIG_BAC_IR_STARTUP_SETPOINT = 20;
        private const int SIG_BAC_IR_STARTUP_FANSP = 21;
        private const int SIG_BAC_IR_STARTUP_VANESUD = 22;
        private const int SIG_BAC_IR_STARTUP_VANESLR = 23;
        private const int SIG_BAC_IR_SERIAL = 24;
        private const int SIG_BAC_IR_RGBCRITERIA = 25;
        private const int SIG_BAC_IR_RGBINTESITY = 26;
        private const int SIG_BAC_IR_REMOTEID = 27;
        private const int SIG_BAC_IR_REMOTE_FW_VERSION = 28;
        private const int SIG_BAC_IR_REMOTE_CRC = 29;
        private const int SIG_BAC_IR_ERRORCODE = 30;
        private const int SIG_BAC_IR_ERRORCODEM = 31;
        private const int SIG_BAC_IR_ERRORACTIVE = 32;
        #endregion
        /// <summary>
        /// Stored by InitializeExternalComms and later handed to the IR form options. It stays null
        /// if LoadExternalConfigOptions runs before InitializeExternalComms.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// mInternal.BacObjects[i] and mExternal.IrObjects[i] must always describe the same grid
        /// row. For that reason every insert, delete and sort in this class is applied to both
        /// lists together.
        /// </summary>
        public InternalBacArray mInternal { get; set; }

        public ExternalIR mExternal { get; set; }
        /// <summary>
        /// Raised with an empty string as sender when the BACnet side reports a register change and
        /// after every gateway rebuild. It is invoked without a null check.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;

        /// <summary>
        /// Receives the CellModificationModel from the BACnet side as sender, so a single cell can
        /// be refreshed.
        /// </summary>
        public override event EventHandler UpdateThisSignalGridView;

        /// <summary>
        /// Forwarded from either protocol form when the user selects a gateway in its tree view. It
        /// is invoked without a null check.
        /// </summary>
        public event EventHandler SelectedGatewayChangedProtocol;

        /// <summary>
        /// Raised only when a form reports a gateway modification with sender true, and only after
        /// the signal grid has been refreshed.
        /// </summary>
        public event EventHandler InitializeGatewaysTable;
        /// <summary>
        /// ParseChangeOfValue raises this with a fresh ConnectedGwEventArgs and expects a
        /// subscriber to fill ConnectedGateway. That value is then passed to whichever side parses
        /// the line.
        /// </summary>
        public event EventHandler<ConnectedGwEventArgs> GetConnectedGatewayIndex;

        /// <summary>
        /// Raised after rebuilds, temperature changes and gateway modifications. Some callers use
        /// the null-conditional form and others invoke it directly.
        /// </summary>
        public override event EventHandler UpdateNeedSave;

        public override event EventHandler AutoEnumColMainHandler;
        
        public override AppId ApplicationID
        {
            get
            {
                return AppId.IS_IR_MNB;
            }
        }

        /// <summary>
        /// ParseGateways hands this same list reference to both sides. BacObjects' GatewayIndex and
        /// IrObjects' GatewayId are positions in this list, so reordering or removing gateways
        /// changes which signals belong to which gateway.
        /// </summary>
        public List<IsIrGateway> Gateways { get; set; }

        /// <summary>
        /// Null until ParseNodesTreeView runs. CreateTreeViewNode iterates it without a check.
        /// </summary>
        public List<NodeTreeView> Nodes { get; set; }
        /// <summary>
        /// Firmware receive, hardware test and password prompt are all switched off for this
        /// project.
        /// </summary>
        public override bool RecieveFWAvailable => false;

        public override bool HWTestAvailable => false;

        public override bool PasswordNeeded => false;

        /// <summary>
        /// Creates both sides with the same initializeForm flag. The BACnet side's two grid events
        /// are routed to the host through UpdateSignals and UpdateThisSignal. The gateway list
        /// starts empty, and the signal lists are only filled later by the gateway initialization
        /// path.
        /// </summary>
        public JalvirixProjectBacnetIr(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalBacArray(initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals; //Al leer el numero de registros, despues actualizamos la tabla de las signals
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mExternal = new ExternalIR(initializeForm);
            Gateways = new List<IsIrGateway>();
            OemCodes.Add(0);

        }

        /// <summary>
        /// Rebuilds the list from every child Gateway element in document order, so a gateway's
        /// list position, which signals use as their gateway index, follows the XML order. With a
        /// null node the list is left empty. The two sides then keep whatever list they referenced
        /// before, because the return comes before the hand-over.
        /// </summary>
        public override void ParseGateways(XmlNode node, Version version)
        {
            Gateways = new List<IsIrGateway>();
            if (node == null) return;
            foreach (XmlNode single_node in node.SelectNodes("Gateway"))
            {
                Gateways.Add(new IsIrGateway(single_node, version));
            }
            mInternal.Gateways = Gateways;
            mExternal.Gateways = Gateways;
        }

        /// <summary>
        /// A null node leaves Nodes as an empty list; otherwise entries keep XML order.
        /// </summary>
        public override void ParseNodesTreeView(XmlNode node)
        {
            Nodes = new List<NodeTreeView>();
            if (node == null) return;
            foreach (XmlNode single_node in node.SelectNodes("Node"))
            {
                Nodes.Add(new NodeTreeView(single_node));
            }
        }

        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// The IR side is told whether a form named frmMain is open. It gets true in that case and
        /// false otherwise, including when no forms are open at all.
        /// </summary>
        public override void ParseExternalProtocol(XmlNode node)
        {
            var openForms = Application.OpenForms.Cast<Form>().ToArray();

            var formList = openForms.Cast<Form>().ToList();

            if (Application.OpenForms.Count > 0)
            {
                if (formList.Any(x => x.Name == "frmMain"))
                {
                    mExternal.ParseProtocolXML(node, true);
                    return;
                }
            }
            mExternal.ParseProtocolXML(node, false);
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Nothing is prepared before or after XBL generation for this project. Both hooks report
        /// success with an empty message.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// XBL parameters are accepted without being read.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        /// <summary>
        /// Any string that parses as an integer sets the BACnet object limit to -1 whatever the
        /// number; for example "50" gives -1. A non-numeric string such as "abc" leaves the limit
        /// unchanged.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int limitL;
            if (int.TryParse(appLicense, out limitL))
            {
                mInternal.MaxObjects = -1;
            }
        }

        public override int GetMaxLicense()
        {
            return -1; //No limits
        }

        /// <summary>
        /// Counts the BACnet objects whose Active flag is set; an empty list gives 0.
        /// </summary>
        public override int GetActiveSignals()
        {
            int cnt = 0;
            foreach (var obj in mInternal.BacObjects)
            {
                if (obj.Active)
                    cnt++;
            }
            return cnt;
        }

        /// <summary>
        /// Reports the BACnet side's limit, which is -1 once any numeric license string has been
        /// applied.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Bridges the BACnet side's register-update event to the host grid event.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("",e); //Sender is actualization sender
        }

        /// <summary>
        /// The sender is hard-cast, so the BACnet side must raise this with a
        /// CellModificationModel; any other type throws InvalidCastException here.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            
            var model = (CellModificationModel)sender;

            UpdateThisSignalGridView(model, e);
        }

        /// <summary>
        /// Both lists are copied with ToList before rebuilding, because the rebuild clears the live
        /// lists. The copies keep the old objects so RestoreUserConfig can match them against the
        /// regenerated ones. The IR side's own gateway list is passed in and reassigned to it,
        /// while the rebuild itself iterates this class's Gateways.
        /// </summary>
        private void InitializeAndRestore()
        {
            var userBACObjects = mInternal.BacObjects.ToList();
            var userIrObjects = mExternal.IrObjects.ToList();

            InitializeSignals(mExternal.Gateways, new EventArgs());
            RestoreUserConfig(userBACObjects, userIrObjects);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e); //Sender type "string" has the invoker
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e); //Sender is actualization sender
        }

        /// <summary>
        /// Every cell is made read-only regardless of indexChanged and rowIndex, and the same row
        /// instance is returned. PopulateSignalsGridView calls this on each row it builds.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged,
                                                            int rowIndex = -1)
        {

            foreach (DataGridViewCell cell in dataGridViewRow.Cells)
            {
                cell.ReadOnly = true;
            }

            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one grid row per BACnet object while holding UpdateSignalsMutex. The BACnet side
        /// fills its columns first, using the owning gateway's device instance and MAC address; the
        /// IR side then appends its columns for the same position i. The mutex is released on both
        /// the success and the exception path. On failure, rows is null, the error is logged and
        /// false is returned.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            UpdateSignalsMutex.WaitOne();
            var rowList = new List<DataGridViewRow>();

            try
            {
                for (var i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    var row = new DataGridViewRow();
                    // GatewayIndex is used directly as a list position. An object whose gateway
                    // index is -1 or past the end of the list throws here, and the whole
                    // population fails through the catch below.
                    var gw = Gateways[mInternal.BacObjects[i].GatewayIndex];
                    mInternal.PopulateRow(ref row, i, gw.BacConfig.DevInstance, gw.BacConfig.MacAddress);
                    mExternal.PopulateRow(ref row, i);
                    
                    // Colours are taken once per row. GetRowBackColor already returns the general
                    // or virtual colour for those rows, so the branches below differ only for
                    // ordinary rows.
                    var backColor = GetRowBackColor(i);
                    var foreColor = GetRowForeColor(i);
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        
                        // Precedence for each cell: the general colour, then the virtual colour,
                        // then the signal-group colour only when column 1 converts to true;
                        // otherwise the cell keeps its default back colour. The fore colour is set
                        // in every case.
                        if (mInternal.BacObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.BacObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }

                        else if (Convert.ToBoolean(row.Cells[1].Value))
                        {
                            cell.Style.BackColor = backColor;
                        }
                        cell.Style.ForeColor = foreColor;
                    }
   
                    rowList.Add(row);

                    // Applied after the row is added, with the loop index i passed as the object
                    // position. CheckThisRowSpecific then makes every cell read-only.
                    ApplyRowVisualization(row, i);
                    CheckThisRowSpecific(row, -1, -1);
                }
            }
            catch (Exception e)
            {
                // The message is the resource prefix plus the exception text, and it is logged
                // together with the exception.
                errorMessage = (Resources.message_errorDataGrid + e.Message);
                SessionLog.WriteError(errorMessage, e);
                rows = null;
                UpdateSignalsMutex.ReleaseMutex();
                return false;
            }
            rows = rowList;
            errorMessage = "";
            UpdateSignalsMutex.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Back colour order: general rows first, then virtual rows, then a colour chosen by the
        /// spec index of the IR object at the same position.
        /// </summary>
        public override Color GetRowBackColor(int objectIndex)
        {
            if (IsGeneralRow(objectIndex))
                return JalvirixColors.BACK_CELL_GENERAL;
            if (IsVirtualRow(objectIndex))
                return JalvirixColors.BACK_CELL_VIRTUAL;
            return GetColorBySignal(mExternal.IrObjects[objectIndex].SignalSpecIndex);
        }

        /// <summary>
        /// Sorts the 33 spec indices into three colour groups. Positions 0 to 16 and any unknown
        /// value share base colour -1, the startup settings 17 to 23 use base colour 6, and
        /// positions 24 to 32 use base colour 7. For example, ParrotMode (16) is in the first group
        /// and SerialNumber (24) is in the last.
        /// </summary>
        private Color GetColorBySignal(int signalIndex)
        {
            switch (signalIndex)
            {
                case SIG_BAC_IR_ONOFF_S:
                case SIG_BAC_IR_ONOFF_C:
                case SIG_BAC_IR_MODE_S:
                case SIG_BAC_IR_MODE_C:
                case SIG_BAC_IR_SETPOINT_S:
                case SIG_BAC_IR_SETPOINT_C:
                case SIG_BAC_IR_FANSPEED_S:
                case SIG_BAC_IR_FANSPEED_C:
                case SIG_BAC_IR_VANEPOS_UD_S:
                case SIG_BAC_IR_VANEPOS_UD_C:
                case SIG_BAC_IR_VANEPOS_LR_S:
                case SIG_BAC_IR_VANEPOS_LR_C:
                case SIG_BAC_IR_AMBTEMP_S:
                case SIG_BAC_IR_ONTIMECOUNTER:
                case SIG_BAC_IR_LOCK_REMOTE:
                case SIG_BAC_IR_HUMIDTY:
                case SIG_BAC_IR_PARROT:
                    return JalvirixColors.GetBaseColor(-1);
                case SIG_BAC_IR_STARTUP_RESET:
                case SIG_BAC_IR_STARTUP_ONOFF:
                case SIG_BAC_IR_STARTUP_USERMODE:
                case SIG_BAC_IR_STARTUP_SETPOINT:
                case SIG_BAC_IR_STARTUP_FANSP:
                case SIG_BAC_IR_STARTUP_VANESUD:
                case SIG_BAC_IR_STARTUP_VANESLR:
                    return JalvirixColors.GetBaseColor(6);
                case SIG_BAC_IR_SERIAL:
                case SIG_BAC_IR_RGBCRITERIA:
                case SIG_BAC_IR_RGBINTESITY:
                case SIG_BAC_IR_REMOTEID:
                case SIG_BAC_IR_REMOTE_FW_VERSION:
                case SIG_BAC_IR_REMOTE_CRC:
                case SIG_BAC_IR_ERRORCODE:
                case SIG_BAC_IR_ERRORCODEM:
                case SIG_BAC_IR_ERRORACTIVE:
                    return JalvirixColors.GetBaseColor(7);
                default:
                    return JalvirixColors.GetBaseColor(-1);
            }
        }

        /// <summary>
        /// Cell 0 holds the 1-based row number, so "5" maps to object position 4. The first
        /// GetInternalCols().Count cells are copied into a fresh row for the BACnet side, and the
        /// next GetExternalCols().Count cells into another row for the IR side. The incoming row
        /// therefore needs at least both counts of cells, and both sides save at the same position.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            var internalRow = new DataGridViewRow();
            var objectIndex = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                var oldCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                // Each clone has the old cell's value assigned explicitly, so the saved row
                // carries the value without relying on Clone for it.
                oldCell.Value = oldDataRow.Cells[i].Value;
                internalRow.Cells.Add(oldCell);
            }
            mInternal.SaveThisRow(internalRow, objectIndex);

            internalRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count); i++)
            {
                var oldCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                oldCell.Value = oldDataRow.Cells[i].Value;
                internalRow.Cells.Add(oldCell);
            }
            mExternal.SaveThisRow(internalRow, objectIndex);
        }

        /// <summary>
        /// Removes the same list position from both sides so the pairs stay aligned, then each side
        /// renumbers its ConfigIDs. InitializeGateway passes a ConfigID here, so ConfigID and list
        /// position have to coincide for the right objects to be removed.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.BacObjects.RemoveAt(index);
            mExternal.IrObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Objects marked fixed cannot be removed from the grid.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.BacObjects[index].IsFixed) return false;
            return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.BacObjects[index].IsVirtual) return true;
            return false;
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.BacObjects[index].IsGeneral) return true;
            return false;
        }

        /// <summary>
        /// Rows whose IR device is disabled get the disabled fore colour; all other rows are black.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.IrObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }

            return Color.Black;
        }

        /// <summary>
        /// BACnet checks run first, and a failure there reports INTERNAL. Only after they pass are
        /// the IR parameters checked, and a failure there reports GENERAL. A warning produced by
        /// the BACnet check stays in the out parameters even if the IR check then fails.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            if (!mInternal.CheckBacNetParams(out errorMessage, out showWarning, out warningMessage))
            {
                error = ErrorCheckProject.INTERNAL;
                return false;
            }
            if (!mExternal.CheckIsIrParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            error = ErrorCheckProject.NO_ERROR;
            return true;
        }

        /// <summary>
        /// Hides the auto BACnet name checkbox and the auto-enumerate instance button. Names and
        /// instances of generated objects come from GetBacNameFromIndex and
        /// GetBacInstanceFromIndex.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            return stuControl;
        }

        /// <summary>
        /// Swaps the row numbers of two rows, both in column 0 and in column
        /// mInternal.ColumnsCount, the first IR column. For a moved row showing 3 and a previous
        /// row showing 2, the moved row ends with 2 in both cells and the previous row with "3" in
        /// both. The original number is read with Convert.ToInt32, so column 0 must hold an
        /// integer.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int objIndexOriginal = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = objIndexOriginal.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = objIndexOriginal.ToString();
        }

        /// <summary>
        /// The form must be a frmInternalBacArray. Its gateway modification and selection callbacks
        /// are routed to ProtocolChangeCallback and ProtocolTreeViewSelectedCallback.
        /// </summary>
        public override Form LoadInternalForm()
        {
            var internalForm = (frmInternalBacArray)GetInternalForm();
            internalForm.GatewayModifiedCallback += ProtocolChangeCallback;
            internalForm.GatewaySelectedCallback += ProtocolTreeViewSelectedCallback;
            return internalForm;
        }

        /// <summary>
        /// Any gateway modification marks the project as needing save. The sender is a boxed bool,
        /// and only true also refreshes the signal grid and raises InitializeGatewaysTable. A
        /// non-null sender of another type throws on the cast.
        /// </summary>
        void ProtocolChangeCallback(object sender, EventArgs e)
        {
            UpdateNeedSave?.Invoke(null, new EventArgs());
            if (sender != null && (bool)sender)
            {
                UpdateSignals(null, new EventArgs());
                InitializeGatewaysTable?.Invoke(null, new EventArgs());
            }
        }

        /// <summary>
        /// The IR form hands over its brand list as sender; a null sender leaves the current brands
        /// in place.
        /// </summary>
        void UpdateBrandsCallback(object sender, EventArgs e)
        {
            //Update, no need to change code
            if (sender != null)
            {
                mExternal.Brands = (List<IrBrand>)sender;
            }
        }

        /// <summary>
        /// Invoked directly, so SelectedGatewayChangedProtocol needs a subscriber whenever a form
        /// selection occurs.
        /// </summary>
        void ProtocolTreeViewSelectedCallback(object sender, EventArgs e)
        {
            SelectedGatewayChangedProtocol(sender, e);
        }
        /// <summary>
        /// Besides the two gateway callbacks, the IR form reports brand list updates and
        /// temperature changes. Temperature changes rebuild every signal through
        /// UpdateTemperatureCallback.
        /// </summary>
        public override Form LoadExternalForm()
        {
            var externalForm = (frmExternalIr)GetExternalForm();
            externalForm.GatewayModifiedCallback += ProtocolChangeCallback;
            externalForm.GatewaySelectedCallback += ProtocolTreeViewSelectedCallback;
            externalForm.UpdateTemperatureCallback += UpdateTemperatureCallback;
            externalForm.UpdateBrandsCallback += UpdateBrandsCallback;
            return externalForm;
        }

        /// <summary>
        /// The BACnet side receives the current Gateways and Nodes references just before its form
        /// options load, so it sees lists replaced by later parsing.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalBacArray ProtocolForm = (frmInternalBacArray)_form;
            mInternal.Gateways = Gateways;
            mInternal.Nodes = Nodes;
            mInternal.LoadFormOptions(ProtocolForm);
        }

        /// <summary>
        /// The IR side gets the same hand-over, plus the stored comm object and the BACNET working
        /// mode.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalIr ProtocolForm = (frmExternalIr)_form;
            mExternal.Gateways = Gateways;
            mExternal.Nodes = Nodes;
            mExternal.LoadFormOptions(ProtocolForm, _mComm, IsIrGwWorkingMode.BACNET);
        }

        /// <summary>
        /// The comm object is kept for LoadExternalConfigOptions and also passed to the form
        /// together with the discovered device.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            var assignedForm = (frmExternalIr)frmExternal;
            _mComm = commObject;
            assignedForm.InitializeComms(_mComm, device);
        }

        public override void UpdateBrands(Control frmExternal, string appName)
        {
            ((frmExternalIr)frmExternal).UpdateBrands(appName);
        }

        /// <summary>
        /// Strips up to two trailing line-break characters and asks the host which gateway is
        /// connected. Lines starting with "0" then go to the BACnet parser and all others to the IR
        /// parser; only the BACnet parser receives optParam. Any exception is logged with the line
        /// and sets id and value to -1, including one from a missing GetConnectedGatewayIndex
        /// subscriber. stringValue is never written.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id,
                                                    ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {

            try
            {
                // Each check removes one character, so "abc\r\n" becomes "abc\r" and then "abc". A
                // third trailing break would remain.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0,
                             line.Length - 1);

                if (line.EndsWith("\n") || line.EndsWith("\r"))
                    line = line.Substring(0,
                             line.Length - 1);

                var eventData = new ConnectedGwEventArgs();
                GetConnectedGatewayIndex(this, eventData);

                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, eventData.ConnectedGateway, ref value, ref id,
                        ref optParam);
                }
                else{
                    mExternal.ParseExternalChangeOfValue(line, eventData.ConnectedGateway, ref value, ref id);
                }
            }
            catch (Exception err)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", err);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Column 1 builds a BACnet write line carrying the priority, 16 by default; every other
        /// column builds an IR write line without a priority. Errors are logged and give an empty
        /// string, which callers must treat as no line.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId,
            string priority = "16")
        {
            var line = "";
            try
            {
                if (columnIndex == 1)
                {
                    //Columna 1 interna
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else
                {
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return line;
            }
            catch (Exception err)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + err.Message);
                return "";
            }
        }

        /// <summary>
        /// Uses the same routing as CreateUpdateValueLine: column 1 asks the BACnet side and any
        /// other column asks the IR side. An exception yields an empty string.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string askString;
                if (columnIndex == 1)
                {
                    askString = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    askString = mExternal.CreateExternalAskValueLine(objConfigID);
                }

                return askString;
            }
            catch (Exception err)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + err.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns the BACnet read line at [0] and the IR read line at [1]. If either side throws,
        /// both entries come back empty, even when the BACnet line had already been built.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                string[] askStrings = new string[2];
                askStrings[0] = mInternal.CreateInternalAskValueLine(objConfigID);
                askStrings[1] = mExternal.CreateExternalAskValueLine(objConfigID);
                return askStrings;
            }
            catch (Exception err)
            {
                string[] askStrings = new string[2] {"", ""};

                SessionLog.WriteError("Unable to CreateAskValueLine: " + err.Message);
                return askStrings;
            }
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// The sender must be a List&lt;IsIrGateway&gt;; it is passed straight on to
        /// InitializeGateways.
        /// </summary>
        void InitializeSignals(object sender, EventArgs e)
        {
                InitializeGateways(sender, e);
        }

        /// <summary>
        /// The list given as sender becomes the IR side's gateway list. The rebuild that follows
        /// iterates this class's Gateways, so the two should refer to the same list.
        /// </summary>
        void InitializeGateways(object sender, EventArgs e)
        {
            mExternal.Gateways = (List<IsIrGateway>) sender;
            InitializeGateways();
        }

        /// <summary>
        /// Makes room for one gateway's block and fills it. The BACnet side picks the first
        /// ConfigID, and both sides shift their existing IDs with identical arguments so the pairs
        /// stay matched. The block is then created starting at that ID, and both lists are sorted
        /// by ConfigID so that list position follows ID again. The position-based lookups elsewhere
        /// in this class rely on that ordering.
        /// </summary>
        public void CreateGatewaySignals(int gatewayIndex) 
        {

            int idToInsert = mInternal.GetIdToInsert(gatewayIndex);
            // GetSignalsToAdd returns 33, the number of objects CreateSignalsWithParams adds. Any
            // change to either count has to be checked against the other, because the increment
            // below shifts existing IDs by this value.
            int signalsToAdd = GetSignalsToAdd();
            mInternal.IncrementIdxConfig(idToInsert-1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert-1, signalsToAdd);
            CreateSignalsWithParams(gatewayIndex, idToInsert);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.IrObjects = mExternal.IrObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// A temperature-scale change alters the units argument and the ºC/ºF descriptions of the
        /// temperature signals. Every signal is therefore regenerated, user settings are restored
        /// and the project is marked as needing save.
        /// </summary>
        private void UpdateTemperatureCallback(object sender, EventArgs e)
        {
            InitializeAndRestore();
            UpdateNeedSave("", e);
        }

        #region New Signals

        /// <summary>
        /// ConfigIDs start at configID, or at each side's own list count when it is -1, and rise by
        /// one per signal. The IR block restarts from the same start value, so each IR object gets
        /// the ConfigID of the BACnet object with the same spec index; with configID 33, both
        /// blocks use IDs 33 to 65. Both sides create their objects in the same signal order.
        /// </summary>
        private void  CreateSignalsWithParams(int gwIdx, int configID = -1) {
            int objectIndex;
            if (configID == -1)
                objectIndex = mInternal.BacObjects.Count;
            else
                objectIndex = configID;

            // The units argument for temperature signals is 62 for a Celsius gateway and 64
            // otherwise. A gwIdx of -1 or one past the end of the gateway list keeps 62.
            int tempScale = 62;
            if (gwIdx != -1 && Gateways.Count>gwIdx)
            {
                tempScale = (Gateways[gwIdx].RcfConfig.TempScale == IrAcTempScale.Cº) ? 62 : 64;
            }
            #region Internal Creation

            //OnOff_status
            CreateIrBacObject(gwIdx, SIG_BAC_IR_ONOFF_S, objectIndex++, BacnetType.BI, -1, true, false, false);

            //OnOff_command
            CreateIrBacObject(gwIdx, SIG_BAC_IR_ONOFF_C, objectIndex++, BacnetType.BO, -1, true, false, false);

            //Mode_status
            CreateIrBacObject(gwIdx, SIG_BAC_IR_MODE_S, objectIndex++, BacnetType.MI, -1, true, false, false);

            //Mode_command
            CreateIrBacObject(gwIdx, SIG_BAC_IR_MODE_C, objectIndex++, BacnetType.MO, -1, true, false, false);

            //SetPoint_status
            CreateIrBacObject(gwIdx, SIG_BAC_IR_SETPOINT_S, objectIndex++, BacnetType.AI, tempScale, true, false, false);

            //SetPoint_command
            CreateIrBacObject(gwIdx, SIG_BAC_IR_SETPOINT_C, objectIndex++, BacnetType.AO, tempScale, true, false, false);

            //FanSpeed_status
            CreateIrBacObject(gwIdx, SIG_BAC_IR_FANSPEED_S, objectIndex++, BacnetType.MI, -1, true, false, false);

            //FanSpeed_command
            CreateIrBacObject(gwIdx, SIG_BAC_IR_FANSPEED_C, objectIndex++, BacnetType.MO, -1, true, false, false);

            //AiroritaryUD_status
            CreateIrBacObject(gwIdx, SIG_BAC_IR_VANEPOS_UD_S, objectIndex++, BacnetType.MI, -1, true, false, false);

            //AirDirection_command
            CreateIrBacObject(gwIdx, SIG_BAC_IR_VANEPOS_UD_C, objectIndex++, BacnetType.MO, -1, true, false, false);

            //AiroritaryLR_status
            CreateIrBacObject(gwIdx, SIG_BAC_IR_VANEPOS_LR_S, objectIndex++, BacnetType.MI, -1, true, false, false);

            //AirDirectionLR_command
            CreateIrBacObject(gwIdx, SIG_BAC_IR_VANEPOS_LR_C, objectIndex++, BacnetType.MO, -1, true, false, false);

            //AmbTemp
            CreateIrBacObject(gwIdx, SIG_BAC_IR_AMBTEMP_S, objectIndex++, BacnetType.AI, tempScale, true, false, false);

            //OnTimeCounter
            CreateIrBacObject(gwIdx, SIG_BAC_IR_ONTIMECOUNTER, objectIndex++, BacnetType.AV, 71, true, false, false);

            //LockRemoteControl
            CreateIrBacObject(gwIdx, SIG_BAC_IR_LOCK_REMOTE, objectIndex++, BacnetType.BV, -1, true, false, false);

            //HumiditySensor
            CreateIrBacObject(gwIdx, SIG_BAC_IR_HUMIDTY, objectIndex++, BacnetType.AI, 98, true, false, false);

            //ParrotMode
            CreateIrBacObject(gwIdx, SIG_BAC_IR_PARROT, objectIndex++, BacnetType.BV, -1, true, false, false);

            //ResetBehaviour
            CreateIrBacObject(gwIdx, SIG_BAC_IR_STARTUP_RESET, objectIndex++, BacnetType.MV, -1, true, false, false);
            //OnOff startup
            CreateIrBacObject(gwIdx, SIG_BAC_IR_STARTUP_ONOFF, objectIndex++, BacnetType.BV, -1, true, false, false);
            //UserMode Startup
            CreateIrBacObject(gwIdx, SIG_BAC_IR_STARTUP_USERMODE, objectIndex++, BacnetType.MV, -1, true, false, false);
            //SetPoint Startup
            CreateIrBacObject(gwIdx, SIG_BAC_IR_STARTUP_SETPOINT, objectIndex++, BacnetType.AV, -1, true, false, false);
            //Fan Speed Startup
            CreateIrBacObject(gwIdx, SIG_BAC_IR_STARTUP_FANSP, objectIndex++, BacnetType.MV, -1, true, false, false);
            //Air Up Down Startup
            CreateIrBacObject(gwIdx, SIG_BAC_IR_STARTUP_VANESUD, objectIndex++, BacnetType.MV, -1, true, false, false);
            //Air LeftRight Startup
            CreateIrBacObject(gwIdx, SIG_BAC_IR_STARTUP_VANESLR, objectIndex++, BacnetType.MV, -1, true, false, false);
            //Serial
            CreateIrBacObject(gwIdx, SIG_BAC_IR_SERIAL, objectIndex++, BacnetType.AI, -1, true, false, false);
            //RGBCriteria
            CreateIrBacObject(gwIdx, SIG_BAC_IR_RGBCRITERIA, objectIndex++, BacnetType.MV, -1, true, false, false);
            //RGBIntensity
            CreateIrBacObject(gwIdx, SIG_BAC_IR_RGBINTESITY, objectIndex++, BacnetType.MV, -1, true, false, false);
            //RemoteID
            CreateIrBacObject(gwIdx, SIG_BAC_IR_REMOTEID, objectIndex++, BacnetType.AI, -1, true, false, false);
            //RemoteVersion
            CreateIrBacObject(gwIdx, SIG_BAC_IR_REMOTE_FW_VERSION, objectIndex++, BacnetType.AI, -1, true, false, false);
            //RemoteCRC
            CreateIrBacObject(gwIdx, SIG_BAC_IR_REMOTE_CRC, objectIndex++, BacnetType.AI, -1, true, false, false);
            //ErrorCode
            CreateIrBacObject(gwIdx, SIG_BAC_IR_ERRORCODE, objectIndex++, BacnetType.AI, -1, true, false, false);
            //ErrorCodeM
            CreateIrBacObject(gwIdx, SIG_BAC_IR_ERRORCODEM, objectIndex++, BacnetType.MI, -1, true, false, false);
            //ErrorActive
            CreateIrBacObject(gwIdx, SIG_BAC_IR_ERRORACTIVE, objectIndex++, BacnetType.BI, -1, true, false, false);

            #endregion

            #region External Creation

            // Restarting from the same start value pairs each IR ConfigID with the BACnet one
            // created for the same signal.
            if (configID == -1)
                objectIndex = mExternal.IrObjects.Count;
            else
                objectIndex = configID;

            // Arguments are evaluated left to right, so the first receives objectIndex before the
            // increment and the second the same value; objectIndex advances afterwards. With
            // objectIndex 33, both arguments are 33 and the next call uses 34.
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, true, 1, SIG_BAC_IR_ONOFF_S, -1, false);                       //OnOff status
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 1, SIG_BAC_IR_ONOFF_C, -1, false);                      //OnOff command
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, true, 4, SIG_BAC_IR_MODE_S, -1, false);                        //Mode status
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 4, SIG_BAC_IR_MODE_C, -1, false);                       //Mode command
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, true, 11, SIG_BAC_IR_SETPOINT_S, -1, false);                   //Set Point status
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 11, SIG_BAC_IR_SETPOINT_C, -1, false);                  //Set Point command
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, true, 5, SIG_BAC_IR_FANSPEED_S, -1, false);                    //Fan Speed status
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 5, SIG_BAC_IR_FANSPEED_C, -1, false);                   //Fan Speed command
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, true, 8, SIG_BAC_IR_VANEPOS_UD_S, -1, false);                  //AirDirection status
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 8, SIG_BAC_IR_VANEPOS_UD_C, -1, false);                 //AirDirection command
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, true, 9, SIG_BAC_IR_VANEPOS_LR_S, -1, false);                  //AirDirectionLR status
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 9, SIG_BAC_IR_VANEPOS_LR_C, -1, false);                 //AirDirectionLR command
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, true, 233, SIG_BAC_IR_AMBTEMP_S, -1, false);                   //Ambient Temp
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, true, 29, SIG_BAC_IR_ONTIMECOUNTER, -1, false);                //OnTimeCounter
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 400, SIG_BAC_IR_LOCK_REMOTE, -1, false);                //LockRemoteControl
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, true, 308, SIG_BAC_IR_HUMIDTY, -1, false);                     //HumiditySensor
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 407, SIG_BAC_IR_PARROT, -1, false);                     //ParrotMode
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 414, SIG_BAC_IR_STARTUP_RESET, -1, false);              //ResetBehaviour
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 415, SIG_BAC_IR_STARTUP_ONOFF, -1, false);              //OnOffStartup
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 416, SIG_BAC_IR_STARTUP_USERMODE, -1, false);           //UserModeStartup
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 418, SIG_BAC_IR_STARTUP_SETPOINT, -1, false);           //SetPointStartup
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 417, SIG_BAC_IR_STARTUP_FANSP, -1, false);              //FanSpeedStartup
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 419, SIG_BAC_IR_STARTUP_VANESUD, -1, false);            //AirUpDownStartup
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 420, SIG_BAC_IR_STARTUP_VANESLR, -1, false);            //AirLeftRightStartup
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 410, SIG_BAC_IR_SERIAL, -1, false);                     //Serial
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 408, SIG_BAC_IR_RGBCRITERIA, -1, false);                //RGBCriteria
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 409, SIG_BAC_IR_RGBINTESITY, -1, false);                //RGBIntensity
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, true, 305, SIG_BAC_IR_REMOTEID, -1, false);                    //RemoteID
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, true, 304, SIG_BAC_IR_REMOTE_FW_VERSION, -1, false);           //RemoteVersion
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, true, 306, SIG_BAC_IR_REMOTE_CRC, -1, false);                  //RemoteCRC
            // ErrorCode and ErrorCodeM pass the same value, 243, in this position but have
            // different spec indices. RestoreUserConfig matches on both, so it still tells them
            // apart.
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, true, 243, SIG_BAC_IR_ERRORCODE, -1, false);                   //ErrorCode
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, false, 243, SIG_BAC_IR_ERRORCODEM, -1, false);                 //ErrorCodeM
            mExternal.CreateIrObject(objectIndex, objectIndex++, gwIdx, false, true, true, 242, SIG_BAC_IR_ERRORACTIVE, -1, false);                 //ErrorActive

            #endregion
        }

        /// <summary>
        /// The gateway's temperature scale affects only the description text, and it is Celsius
        /// when gatewayIndex is -1 or out of range. Name, instance and description are all looked
        /// up from the spec index, and cfgId is passed in two argument positions.
        /// </summary>
        private void CreateIrBacObject(int gatewayIndex, int idxSignal, int cfgId, BacnetType type, int unitsIdx, bool isFixed, bool isVirtual, bool isGeneral, int conversionID=-1, bool conversionInverted=false)
        {
            var tempScale=IrAcTempScale.Cº;
            if (gatewayIndex != -1 && Gateways.Count > gatewayIndex)
            {
                tempScale = Gateways[gatewayIndex].RcfConfig.TempScale;
            }
            mInternal.CreateBacNetObject(
                GetBacNameFromIndex(idxSignal), type, true, unitsIdx, -1, -1, -1, cfgId, cfgId, gatewayIndex, 
                false, true, GetBacInstanceFromIndex(idxSignal), -1, false, GetBacDescriptionFromIndex(idxSignal,tempScale), 
                conversionID,conversionInverted);
        }

        /// <summary>
        /// Default name per spec index; an unknown index yields an empty name. RestoreUserConfig
        /// may later replace it with the user's saved name.
        /// </summary>
        private string GetBacNameFromIndex(int signalSpecIndex) {

            switch (signalSpecIndex) {
                case SIG_BAC_IR_ONOFF_S: return "OnOff_status";
                case SIG_BAC_IR_ONOFF_C: return "OnOff_command";
                case SIG_BAC_IR_MODE_S: return "Mode_status";
                case SIG_BAC_IR_MODE_C: return "Mode_command";
                case SIG_BAC_IR_SETPOINT_S: return "SetPoint_status";
                case SIG_BAC_IR_SETPOINT_C: return "SetPoint_command";
                case SIG_BAC_IR_FANSPEED_S: return "FanSpeed_status";
                case SIG_BAC_IR_FANSPEED_C: return "FanSpeed_command";
                case SIG_BAC_IR_VANEPOS_UD_S: return "AirDirectionUD_status";
                case SIG_BAC_IR_VANEPOS_UD_C: return "AirDirectionUD_command";
                case SIG_BAC_IR_VANEPOS_LR_S: return "AirDirectionLR_status";
                case SIG_BAC_IR_VANEPOS_LR_C: return "AirDirectionLR_command";
                case SIG_BAC_IR_AMBTEMP_S: return "RoomTemperature_status";
                case SIG_BAC_IR_ERRORCODE: return "ErrorCode";
                case SIG_BAC_IR_ERRORCODEM: return "ErrorCodeM";
                case SIG_BAC_IR_ERRORACTIVE: return "ErrorActive";
                case SIG_BAC_IR_ONTIMECOUNTER: return "OnTimeCounter";
                case SIG_BAC_IR_LOCK_REMOTE: return "LockRemoteControl";
                case SIG_BAC_IR_SERIAL: return "SerialNumber";
                case SIG_BAC_IR_HUMIDTY: return "HumiditySensor_status";
                case SIG_BAC_IR_PARROT: return "ParrotMode";
                case SIG_BAC_IR_RGBCRITERIA: return "RGB_Led_Behaviour";
                case SIG_BAC_IR_RGBINTESITY: return "RGB_Led_Intensity";
                case SIG_BAC_IR_REMOTEID: return "IR_Remote_ID";
                case SIG_BAC_IR_REMOTE_FW_VERSION: return "IR_Remote_FW_VERSION";
                case SIG_BAC_IR_REMOTE_CRC: return "IR_Remote_FW_CRC"; 
                case SIG_BAC_IR_STARTUP_RESET: return "ResetBehaviour";
                case SIG_BAC_IR_STARTUP_ONOFF: return "OnOff_startup";
                case SIG_BAC_IR_STARTUP_USERMODE: return "UserMode_startup";
                case SIG_BAC_IR_STARTUP_SETPOINT: return "SetPoint_startup";
                case SIG_BAC_IR_STARTUP_FANSP: return "FanSp_startup";
                case SIG_BAC_IR_STARTUP_VANESUD: return "VanesUD_startup";
                case SIG_BAC_IR_STARTUP_VANESLR: return "VanesLR_startup";
                default: return "";
            }
        }

        /// <summary>
        /// Description text per spec index, also used as the BACnet diagnostic tooltip. Only the
        /// set-point and room-temperature signals depend on tempScale, giving ºC for Celsius and ºF
        /// otherwise. Every index from 0 to 32 has a case; other values give an empty string.
        /// </summary>
        private string GetBacDescriptionFromIndex(int signalSpecIndex, IrAcTempScale tempScale) {

            switch (signalSpecIndex) {
                case SIG_BAC_IR_ONOFF_S:
                case SIG_BAC_IR_ONOFF_C:
                        return "0-Off, 1-On";
                case SIG_BAC_IR_MODE_S:
                case SIG_BAC_IR_MODE_C:
                case SIG_BAC_IR_STARTUP_USERMODE:
           
                        return "1-Heat, 2-Cool, 3-Fan, 4-Dry, 5-Auto";
                case SIG_BAC_IR_SETPOINT_S:
                case SIG_BAC_IR_SETPOINT_C:
                case SIG_BAC_IR_STARTUP_SETPOINT:
                    return (tempScale==IrAcTempScale.Cº) ? "ºC" : "ºF";
                case SIG_BAC_IR_FANSPEED_S:
                case SIG_BAC_IR_FANSPEED_C:
                case SIG_BAC_IR_STARTUP_FANSP:
                    return "1-Auto, 2-FanSpeed 1, 3-FanSpeed 2, 4-FanSpeed 3, 5-FanSpeed 4, 6-FanSpeed 5, 7-FanSpeed 6, 8-FanSpeed 7, 9-FanSpeed 8, 10-FanSpeed 9";
                case SIG_BAC_IR_VANEPOS_UD_S:
                case SIG_BAC_IR_VANEPOS_UD_C:
                case SIG_BAC_IR_VANEPOS_LR_S:
                case SIG_BAC_IR_VANEPOS_LR_C:
                case SIG_BAC_IR_STARTUP_VANESUD:
                case SIG_BAC_IR_STARTUP_VANESLR:
                return "1-Auto/Stop, 2-Pos1, 3-Pos2, 4-Pos3, 5-Pos4, 6-Pos5, 7-Pos6, 8-Pos7, 9-Swing";
                case SIG_BAC_IR_AMBTEMP_S: return tempScale == IrAcTempScale.Cº ? "ºC" : "ºF";
                case SIG_BAC_IR_ERRORCODE: return "0-No Error, -4-Initializing, -15-Internal Error, -16- RCF Wrong CRC";
                case SIG_BAC_IR_ERRORCODEM: return "1-NoError, 2-Initializing, 3-InternalError, 4-Wrong RCF, 5-Unknown";
                case SIG_BAC_IR_ERRORACTIVE: return "0-NoError, 1-Error";
                case SIG_BAC_IR_ONTIMECOUNTER: return "Number of hours when AC is ON";
                case SIG_BAC_IR_LOCK_REMOTE: return "0-Unlocked, 1-Locked";
                case SIG_BAC_IR_SERIAL: return "Serial Number of the device";
                case SIG_BAC_IR_HUMIDTY: return "Relative Humidty 0-100%";
                case SIG_BAC_IR_PARROT: return "0-Inactive, 1-Active";
                case SIG_BAC_IR_RGBCRITERIA: return "1-Always Off, 2-Always On, 3-Report Changes";
                case SIG_BAC_IR_RGBINTESITY: return "1-Level 1, 2-Level 2, 3-Level 3, 4-Level 4, 5-Level 5,";
                case SIG_BAC_IR_REMOTEID: return "IR Remote ID";
                case SIG_BAC_IR_REMOTE_FW_VERSION: return "IR Remote Version";
                case SIG_BAC_IR_REMOTE_CRC: return "IR Remote CRC";
                case SIG_BAC_IR_STARTUP_RESET: return "1-Don't send to AC; 2-Send to AC";
                case SIG_BAC_IR_STARTUP_ONOFF: return "0-OFF; 1-ON";
                default: return "";
            }
        }

        /// <summary>
        /// Instance number per spec index. Some entries return another constant's value:
        /// SerialNumber returns SIG_BAC_IR_VANEPOS_LR_C, which is 11, and RemoteID returns 14.
        /// Combined with the object types chosen in CreateSignalsWithParams, no two signals of the
        /// same type share a number here; for example, AI uses 0, 1, 2, 11, 13, 14, 15 and 16. A
        /// new signal would need a number not yet used within its type to keep that.
        /// </summary>
        private int GetBacInstanceFromIndex(int signalSpecIndex) {

            switch (signalSpecIndex) {
                case SIG_BAC_IR_ONOFF_S: return 0;
                case SIG_BAC_IR_ONOFF_C: return 0;
                case SIG_BAC_IR_MODE_S: return 0;
                case SIG_BAC_IR_MODE_C: return 0;
                case SIG_BAC_IR_SETPOINT_S: return 0;
                case SIG_BAC_IR_SETPOINT_C: return 0;
                case SIG_BAC_IR_FANSPEED_S: return 1;
                case SIG_BAC_IR_FANSPEED_C: return 1;
                case SIG_BAC_IR_VANEPOS_UD_S: return 2;
                case SIG_BAC_IR_VANEPOS_UD_C: return 2;
                case SIG_BAC_IR_VANEPOS_LR_S: return 3;
                case SIG_BAC_IR_VANEPOS_LR_C: return 3;
                case SIG_BAC_IR_AMBTEMP_S: return 1;
                case SIG_BAC_IR_ERRORCODE: return 2;
                case SIG_BAC_IR_ERRORCODEM: return 4;
                case SIG_BAC_IR_ERRORACTIVE: return 1;
                case SIG_BAC_IR_ONTIMECOUNTER: return 0;
                case SIG_BAC_IR_LOCK_REMOTE: return 2;
                case SIG_BAC_IR_SERIAL: return SIG_BAC_IR_VANEPOS_LR_C;
                case SIG_BAC_IR_HUMIDTY: return SIG_BAC_IR_ONTIMECOUNTER;
                case SIG_BAC_IR_PARROT: return 3;
                case SIG_BAC_IR_RGBCRITERIA: return 2;
                case SIG_BAC_IR_RGBINTESITY: return 3;
                case SIG_BAC_IR_REMOTEID: return SIG_BAC_IR_LOCK_REMOTE;
                case SIG_BAC_IR_REMOTE_FW_VERSION: return SIG_BAC_IR_HUMIDTY;
                case SIG_BAC_IR_REMOTE_CRC: return SIG_BAC_IR_PARROT;
                case SIG_BAC_IR_STARTUP_RESET: return 4;
                case SIG_BAC_IR_STARTUP_ONOFF: return 4;
                case SIG_BAC_IR_STARTUP_USERMODE: return 5;
                case SIG_BAC_IR_STARTUP_SETPOINT: return 6;
                case SIG_BAC_IR_STARTUP_FANSP: return 6;
                case SIG_BAC_IR_STARTUP_VANESUD: return 7;
                case SIG_BAC_IR_STARTUP_VANESLR: return 8;
                default: return -1;
            }
        }

        private int GetSignalsToAdd() {

            return SIG_BAC_IR_ERRORACTIVE + 1; //Starting at 0, so last index plus one
        }

        /// <summary>
        /// Returns one past the highest IR ConfigID among gateways with a lower index, or 0 when
        /// there are none. With gateways 0 and 1 owning IDs 0 to 32 and 33 to 65, gateway 2 gets
        /// 66.
        /// </summary>
        private int CalculteIdToInsert(int gatewayIndex) {
            var objs = mExternal.IrObjects.Where(x => x.GatewayId < gatewayIndex).ToList();
            if(objs.Count==0) return 0;
            return objs.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        /// <summary>
        /// Both sides append their visible column numbers to the same list. The IR side's numbers
        /// are offset by the BACnet column count, so all of them are grid column indices.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            var cols = new List<int>();
            var offset = 0;
            mInternal.GetVisibleColumns(cols, offset);
            offset = offset + mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(cols, offset);
            return cols;
        }

        /// <summary>
        /// ConversionsEnabled returns false here, so no conversion columns are added and the list
        /// is empty.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            var cols = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
                cols.AddRange(JalvirixConversion.GetColumnHeaders());
            return cols;
        }

        /// <summary>
        /// Columns below mInternal.ColumnsCount use the BACnet rule, and columns within the IR
        /// range use the IR rule with the full grid index. Any column past both ranges allows
        /// multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            var allowMultichange = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                allowMultichange=mInternal.CheckColumnMultiselect(columnIndex);
            }
            if (columnIndex >= mInternal.ColumnsCount)
            {
                if(columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                    allowMultichange=mExternal.CheckColumnMultiselect(columnIndex);
            }
            return allowMultichange;
        }


        /// <summary>
        /// The IR device state alone decides whether an object counts as enabled.
        /// </summary>
        public override bool IsEnabledObject(int objectId){
            if (mExternal.IsEnabledDevice(mExternal.IrObjects[objectId]))
            {
                return true;
            }
            return false; 
        }

        /// <summary>
        /// Only the BACnet side validates the change; the IR side is not consulted here.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {

            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex, false, false))
                return false;

            return true;
        }

        /// <summary>
        /// Rows are fixed to the generated signals, and import and conversions are switched off
        /// below.
        /// </summary>
        public override bool IsFixedRows()
        {
            return true;
        }

        public override bool ImportAvailable()
        {
            return false;
        }

        public override bool ConversionsEnabled()
        {
            return false;
        }

        public override Protocols.InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        /// <summary>
        /// The IR tooltip uses the object's SignalIndex, while the BACnet tooltip below uses the
        /// spec index of the IR object at the same position.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            return JalvirixIr.GetSignalAllowedValues(mExternal.IrObjects[objIndex].SignalIndex);
        }

        /// <summary>
        /// The temperature scale comes from the BACnet object's gateway, falling back to Celsius if
        /// the index is -1 or out of range. The description is taken for the IR object at the same
        /// position, which relies on the two lists being aligned.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            IrAcTempScale tempScale = IrAcTempScale.Cº;
            if (mInternal.BacObjects[objIndex].GatewayIndex != -1 && Gateways.Count > mInternal.BacObjects[objIndex].GatewayIndex)
            {
                tempScale = Gateways[mInternal.BacObjects[objIndex].GatewayIndex].RcfConfig.TempScale;
            }
            return GetBacDescriptionFromIndex(mExternal.IrObjects[objIndex].SignalSpecIndex, tempScale);
        }

        #endregion

        /// <summary>
        /// Signals are rebuilt for every project version.
        /// </summary>
        public override bool NeedRecreateSignals(Version projVersion)
        {
            return true;
        }

        /// <summary>
        /// Clears conversion operations, filters and state texts, snapshots both lists, rebuilds
        /// all gateways from Gateways and restores user fields. The snapshots must be taken before
        /// InitializeGateways clears the live lists.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();
            InitializeStateTexts();
            var userBACObjects = mInternal.BacObjects.ToList();
            var userModbusObjects = mExternal.IrObjects.ToList();
            InitializeGateways(Gateways, new EventArgs());
            RestoreUserConfig(userBACObjects, userModbusObjects);
        }

        /// <summary>
        /// Both state-text collections of the BACnet side are emptied before regeneration.
        /// </summary>
        private void InitializeStateTexts() {
            mInternal.MultiStateValues.Clear();
            mInternal.BinaryStateValues.Clear();
        }

        /// <summary>
        /// For each saved pair j, finds the regenerated IR object with the same gateway, spec index
        /// and signal index. It then copies Active, Name, RelinquishDefault, Cov and NcConfig onto
        /// the BACnet object at that position. The saved lists must be position-aligned pairs, with
        /// the IR snapshot at least as long as the BACnet one. Saved signals with no match, for
        /// example from a removed gateway, are dropped; with duplicate matches, the first wins.
        /// </summary>
        private void RestoreUserConfig(List<BACNetSrvObject> userBACObjects, List<IrObject> userIrObjects)
        {

            //Cogemos los registros iguales de la versión anterior del software
            for (var j = 0; j < userBACObjects.Count; j++)
            {
                var idx = mExternal.IrObjects.FindIndex(x => 
                    x.GatewayId == userIrObjects[j].GatewayId
                    && x.SignalSpecIndex == userIrObjects[j].SignalSpecIndex
                    && x.SignalIndex == userIrObjects[j].SignalIndex
                );

                if (idx != -1)
                {
                    var obj = mInternal.BacObjects[idx];
                    obj.Active = userBACObjects[j].Active;
                    obj.Name = userBACObjects[j].Name;
                    obj.RelinquishDefault = userBACObjects[j].RelinquishDefault;
                    obj.Cov = userBACObjects[j].Cov;
                    obj.NcConfig = userBACObjects[j].NcConfig; //hack to restore DefaultNcValue && BACNodes
                    mInternal.BacObjects[idx] = obj;
                }
            }
        }

        /// <summary>
        /// Empties the base class's operations and filters lists.
        /// </summary>
        public void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();
        }

        /// <summary>
        /// Marks a border where the gateway changes. It returns false when objIndex equals the IR
        /// count, and true when objIndex and lastIndex belong to different gateways, for example
        /// position 33 of gateway 1 after position 32 of gateway 0. Any exception, such as an
        /// out-of-range index, is logged and gives false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.IrObjects.Count)
                {
                    return false;
                }
                if (mExternal.IrObjects[objIndex].GatewayId != mExternal.IrObjects[lastIndex].GatewayId)
                {
                    return true;
                }
                return false;
            }
            catch (Exception err)
            {
                SessionLog.WriteError(err);
                return false;
            }
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// BACnet columns are validated by the BACnet side with the grid index. IR columns are
        /// shifted to the IR side's own numbering, so with 10 BACnet columns grid column 12 becomes
        /// IR column 2. Columns past both ranges are accepted, and the row information returned by
        /// either check is discarded.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation infoRow;
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage,
                    out infoRow);
            }
            if (colIndex >= mInternal.ColumnsCount)
            {
                if (colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                    return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue,
                        out errorMessage, out infoRow);
            }
            return true;
        }

        internal override bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref string message)
        {
            return false;
        }

        /// <summary>
        /// With HideDisabledRows set, a row is shown only if its IR device is enabled and its
        /// BACnet object is active. objCfgId is used as a list position in both lists.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows) {
                row.Visible = (mExternal.IsEnabledDevice(mExternal.IrObjects[objCfgId])
                && mInternal.BacObjects[objCfgId].Active);
            } else {
                row.Visible = true;
            }
        }
        public override void UpdateConversionIndexes()
        {
            
        }

        internal override bool MultiGateway()
        {
            return true;
        }
        /// <summary>
        /// Gateways are written in list order, and ParseGateways reads them back in document order,
        /// so the positions used as gateway indexes survive a save and reload.
        /// </summary>
        internal override XmlNode CreateGatewaysNode(XmlDocument xDoc)
        {
            var gwNode = xDoc.CreateElement("Gateways");
            foreach (var gw in Gateways)
            {
                gwNode.AppendChild(gw.ToXml(xDoc));
            }
            return gwNode;
        }
        /// <summary>
        /// Nodes must have been created by ParseNodesTreeView, because it is iterated here without
        /// a null check.
        /// </summary>
        internal override XmlNode CreateTreeViewNode(XmlDocument xDoc)
        {
            var treeNode = xDoc.CreateElement("Nodes");
            foreach (var gw in Nodes)
            {
                treeNode.AppendChild(gw.ToXml(xDoc));
            }
            return treeNode;
        }

        internal override void InitializeInternalGatewaysArray(Control control)
        {
            ((frmInternalBacArray)control).UpdateGatewaysControl();
        }

        internal override void UpdateInternalSelectedGateway(Control control, string selectedTag)
        {
            ((frmInternalBacArray)control).UpdateSelectedGatewayControl(selectedTag);
        }

        internal override void InitializeExternalGatewaysArray(Control control)
        {
            ((frmExternalIr)control).UpdateGatewaysControl();
        }
        internal override void UpdateExternalSelectedGateway(Control control, string selectedTag)
        {
            ((frmExternalIr)control).UpdateSelectedGatewayControl(selectedTag);
        }

        /// <summary>
        /// Clears both signal lists and regenerates every gateway's block in list order. It then
        /// raises the grid refresh and need-save events directly, so both need subscribers.
        /// </summary>
        internal override void InitializeGateways()
        {
            mInternal.BacObjects.Clear();
            mExternal.IrObjects.Clear();
       
            foreach(var gw in Gateways)
            {
                InitializeGateway(gw);
            }
            UpdateSignalsGridView("", new EventArgs());
            UpdateNeedSave("", new EventArgs());
        }
        /// <summary>
        /// Holding UpdateSignalsMutex, removes this gateway's existing objects in descending
        /// ConfigID order. Higher positions go first, so lower positions still waiting to be
        /// removed do not move. A fresh block is then created at the gateway's position from
        /// Gateways.IndexOf. On the InitializeGateways path the lists were just cleared, so the
        /// delete loop finds nothing.
        /// </summary>
        private void InitializeGateway(IsIrGateway gw)
        {
            UpdateSignalsMutex.WaitOne();
            foreach(var obj in mInternal.BacObjects.Where(x => x.GatewayIndex == Gateways.IndexOf(gw)).ToList().OrderByDescending(x=>x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
            CreateGatewaySignals(Gateways.IndexOf(gw));
            UpdateSignalsMutex.ReleaseMutex();
        }

       
        public override bool CheckIntegrityXBL(List<XblElement> xblInfo)
        {
            
            return true; //No revisamos existencia de bloques especificos
        }


        /// <summary>
        /// Sets the BACnet password of every gateway in the BACnet side's list to the same fixed
        /// literal.
        /// </summary>
        public override void SetValidPasswordsTest()
        {
            foreach(var gw in mInternal.Gateways)
            {
                gw.BacConfig.Password = "admin";
            }
        }

        /// <summary>
        /// No gateway image, model selector, gateway information, licenses or order codes are shown
        /// for this project.
        /// </summary>
        public override bool HasGatewayImage => false;
        public override bool HasModelSelector => false;
        public override bool HasGatewayInformation => false;
        public override bool HasSupportedLicenses => false;
        public override bool HasSupportedOrderCodes => false;
    }
}
