/*
 * Links a Modbus slave register map to IR-controlled air-conditioning gateways. For each entry in
 * Gateways it builds a fixed block of 34 signals: one MbsObject in mInternal and one IrObject in
 * mExternal per signal, with both lists read by the same position. The grid, validation and comms
 * methods split each table row at mInternal.ColumnsCount, sending the left cells to the Modbus
 * side and the right cells to the IR side. InitializeGateways rebuilds the whole signal set when
 * signals are recreated or temperature settings change, and RestoreUserConfig then copies the
 * previous enabled flags back. Events raised here let the host refresh the grid and mark the
 * project as needing save.
 */
using QuameTix.Common;
using QuameTix.Common_classes;
using QuameTix.Common_classes.Enums;
using QuameTix.Protocols.IR;
using QuameTix.Protocols.IR.Enums;
using QuameTix.Protocols.IR.Models;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.MB.Internal_Array;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Projects
{
    public class JalvirixProjectMBSIR : IntesisProject
    {
        /// <summary>
        /// Comm object stored by InitializeExternalComms and handed to mExternal.LoadFormOptions in
        /// LoadExternalConfigOptions; it stays null until InitializeExternalComms has run.
        /// </summary>
        private SelroTor.V6CommObject _mComm;

        #region MainVariables
        /// <summary>
        /// Modbus-side objects. MbsObjects is paired by position with mExternal.IrObjects:
        /// DeleteObject, PopulateSignalsGridView, RestoreUserConfig and ApplyRowVisualization all
        /// read index i from both lists, so any insertion, removal or reordering must touch both
        /// lists at the same position.
        /// </summary>
        public InternalMbsArray mInternal { get; set; }
        /// <summary>
        /// IR-side objects. IrObjects[i] describes the same signal as mInternal.MbsObjects[i] and
        /// carries the SignalSpecIndex that selects the row colour and the internal tooltip text.
        /// </summary>
        public ExternalIR mExternal { get; set; }

        #endregion

        #region UpdateEvents
        /// <summary>
        /// These events are invoked directly, with no null check, in UpdateSignals,
        /// UpdateThisSignal, AutoEnumRegistersHandler, UpdateTemperatureCallback and
        /// InitializeGateways. The host must subscribe before those paths run, or a
        /// NullReferenceException is thrown. Only ProtocolChangeCallback uses ?.Invoke.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public event EventHandler SelectedGatewayChangedProtocol;
        public event EventHandler InitializeGatewaysTable;

        /// <summary>
        /// Raised by ParseChangeOfValue before every parse so that a subscriber can fill
        /// ConnectedGateway on the supplied args. The parsers receive whatever gateway value the
        /// subscriber wrote.
        /// </summary>
        public event EventHandler<ConnectedGwEventArgs> GetConnectedGatewayIndex;


        #endregion

        #region Properties
        public override AppId ApplicationID => AppId.IS_IR_MNB;

        /// <summary>
        /// One list instance shared with mInternal.Gateways and mExternal.Gateways by ParseGateways
        /// and the Load*ConfigOptions methods. Positions in this list are the gateway indexes
        /// stored on each MbsObject and IrObject.
        /// </summary>
        public List<IsIrGateway> Gateways { get; set; }
        public List<NodeTreeView> Nodes { get; set; }

        /// <summary>
        /// This project reports no firmware reception, no hardware test and no password; all three
        /// flags are constant false.
        /// </summary>
        public override bool RecieveFWAvailable
        {
            get { return false; }
        }

        public override bool HWTestAvailable
        {
            get { return false; }
        }

        public override bool PasswordNeeded
        {
            get { return false; }
        }

        #endregion

        #region Jalvirix signal constants definition
        /// <summary>
        /// Signal indices 0..33 for one gateway's block. They drive GetColorBySignal,
        /// GetAddressFromSignal, GetSignalName and GetAllowedValues. GetSignalsToAdd assumes
        /// SIG_MBS_IR_ERRORCODE is the highest value. A new signal therefore needs a higher value,
        /// a case in each of those switches, and one create call per side in
        /// CreateSignalsWithParams.
        /// </summary>
        private const int SIG_MBS_IR_ONOFF = 0;
        private const int SIG_MBS_IR_MODE = 1;
        private const int SIG_MBS_IR_FANSPEED = 2;
        private const int SIG_MBS_IR_VANEPOS_UD = 3;
        private const int SIG_MBS_IR_SETPOINT = 4;
        private const int SIG_MBS_IR_AMBTEMP_S = 5;
        private const int SIG_MBS_IR_CONTROL_DIS = 6;
        private const int SIG_MBS_IR_REMOTE_DIS = 7;
        private const int SIG_MBS_IR_OPTIME = 8;
        private const int SIG_MBS_IR_VANEPOS_LR = 9;
        private const int SIG_MBS_IR_VANEPULSE_UD = 10;
        private const int SIG_MBS_IR_VANEPULSE_LR = 11;
        private const int SIG_MBS_IR_HUMIDTY = 12;
        private const int SIG_MBS_IR_FANSPEED_COUNT = 13;
        private const int SIG_MBS_IR_SETPOINT_MAX = 14;
        private const int SIG_MBS_IR_SETPOINT_MIN = 15;
        private const int SIG_MBS_IR_PARROTMODE = 16;
        private const int SIG_MBS_IR_STARTUP_RSTOP = 17;
        private const int SIG_MBS_IR_STARTUP_ONOFF = 18;
        private const int SIG_MBS_IR_STARTUP_OPMODE = 19;
        private const int SIG_MBS_IR_STARTUP_FANSPEED = 20;
        private const int SIG_MBS_IR_STARTUP_SETPOINT = 21;
        private const int SIG_MBS_IR_STARTUP_VANE_UD = 22;
        private const int SIG_MBS_IR_STARTUP_VANE_LR = 23;
        private const int SIG_MBS_IR_BAUDRATE = 24;
        private const int SIG_MBS_IR_MBS_ADDRESS = 25;
        private const int SIG_MBS_IR_DEV_DEFINITION = 26;
        private const int SIG_MBS_IR_SWVERSION = 27;
        private const int SIG_MBS_IR_BLCK_SENDINGS = 28;
        private const int SIG_MBS_IR_RESET = 29;
        private const int SIG_MBS_IR_RGBCRITERIA = 30;
        private const int SIG_MBS_IR_RGBINTESITY = 31;
        private const int SIG_MBS_IR_ALARMSTATUS = 32;
        private const int SIG_MBS_IR_ERRORCODE = 33;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates both protocol halves and subscribes to three events of the internal side, so
        /// that its grid refresh, single-cell update and auto-enumeration requests reach this
        /// project's events. Gateways starts as an empty list; Nodes is left unassigned here.
        /// </summary>
        public JalvirixProjectMBSIR(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalMbsArray(false, initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            mExternal = new ExternalIR(initializeForm);
            Gateways = new List<IsIrGateway>();

            OemCodes.Add(0);
        }
        #endregion

        #region Inherited Methods

        #region Parsers
        /// <summary>
        /// Replaces Gateways with one IsIrGateway per "Gateway" child in document order, so a
        /// gateway's index is its position in the XML. When node is null the new list stays empty,
        /// and the early return skips handing it to mInternal and mExternal, which keep their
        /// previous list.
        /// </summary>
        public override void ParseGateways(XmlNode node, Version version)
        {
            Gateways = new List<IsIrGateway>();
            if (node == null) return;
            foreach (XmlNode childnode in node.SelectNodes("Gateway"))
            {
                Gateways.Add(new IsIrGateway(childnode, version));
            }
            // The same list instance is assigned to both sides, so later changes to it are seen by
            // the project and both protocol halves.
            mInternal.Gateways = Gateways;
            mExternal.Gateways = Gateways;
        }

        /// <summary>
        /// Builds Nodes from the "Node" children. A null node yields an empty list rather than
        /// null, so CreateTreeViewNode can still iterate it.
        /// </summary>
        public override void ParseNodesTreeView(XmlNode node)
        {
            Nodes = new List<NodeTreeView>();
            if (node == null) return;
            foreach (XmlNode childnode in node.SelectNodes("Node"))
            {
                Nodes.Add(new NodeTreeView(childnode));
            }
        }

        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// The flag passed to mExternal.ParseProtocolXML is true only when an open form is named
        /// "frmMain". With no open forms, the Count check short-circuits and false is passed.
        /// </summary>
        public override void ParseExternalProtocol(XmlNode node)
        {
            if (Application.OpenForms.Count > 0 && Application.OpenForms.Cast<Form>().ToArray().Cast<Form>().ToList().Any(x => x.Name == "frmMain"))
            {
                mExternal.ParseProtocolXML(node, true);
            }
            else
                mExternal.ParseProtocolXML(node, false);
        }

        #endregion

        #region XMLConversions

        /// <summary>
        /// Both XML conversions delegate to their protocol half. The ref parameter is never
        /// reassigned here; only the element returned by the protocol object is used.
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }
        #endregion

        /// <summary>
        /// Reports no low-level limitation for any connected device and leaves message unchanged.
        /// </summary>
        internal override bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref string message)
        {
            return false;
        }

        #region XBL Related Stuff

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }
        /// <summary>
        /// The -1 is forwarded unchanged to mExternal.CreateExternalXBLNode.
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// No preparation or clean-up steps exist around XBL generation; both hooks succeed with an
        /// empty message.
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
        /// Reports success without reading xblInfo, so XBL data changes no project parameter.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }
        #endregion

        #region LicensesMethods
        /// <summary>
        /// Only whether appLicense parses as an integer matters. On success MaxObjects is set to
        /// -1, matching GetMaxLicense, and the parsed number itself is not kept. On a parse failure
        /// MaxObjects keeps its current value.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int license;
            if (int.TryParse(appLicense, out license))
                mInternal.MaxObjects = -1;
        }

        public override int GetMaxLicense()
        {
            return -1;
        }
        /// <summary>
        /// Counts enabled MbsObjects only; an empty list gives 0.
        /// </summary>
        public override int GetActiveSignals()
        {
            int result = 0;
            foreach (MbsObject obj in mInternal.MbsObjects)
            {
                if (obj.IsEnabled)
                    result++;
            }
            return result;
        }
        /// <summary>
        /// Returns -1 once UpdateProjectLicense has accepted a numeric licence string.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        #endregion

        #region EventsMethods
        /// <summary>
        /// Forwards the internal grid-refresh request with string.Empty in place of the internal
        /// sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView(string.Empty, e);
        }

        /// <summary>
        /// The internal side sends the changed cell as a CellModificationModel in sender; any other
        /// sender type throws InvalidCastException here.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel model = (CellModificationModel)sender;
            UpdateThisSignalGridView(model, e);
        }

        /// <summary>
        /// Snapshots both object lists with ToList before rebuilding, because InitializeGateways
        /// clears the live lists. The snapshots keep the old objects, so RestoreUserConfig can copy
        /// their enabled flags onto the regenerated signals. The rebuild receives
        /// mExternal.Gateways as its list.
        /// </summary>
        private void InitializeAndRestore()
        {
            var userMbsObjects = mInternal.MbsObjects.ToList();
            var userIrObjects = mExternal.IrObjects.ToList();
            InitializeSignals(mExternal.Gateways, new EventArgs());
            RestoreUserConfig(userMbsObjects, userIrObjects);
        }
        /// <summary>
        /// Relays the internal side's auto-enumeration request with its original sender and args.
        /// </summary>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave(string.Empty, e);
        }

        #endregion

        #region PropertiesMethods

        /// <summary>
        /// Makes every cell of the row read-only, whatever column changed; indexChanged and
        /// rowIndex are not read. IsFixedRows reports true for this project, and
        /// PopulateSignalsGridView calls this as its last step per row.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            foreach (DataGridViewCell cell in dataGridViewRow.Cells)
            {
                cell.ReadOnly = true;
            }

            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one grid row per object position in three steps: internal cells first, external
        /// cells second, then colours, visibility and read-only state. Each object's GatewayIndex
        /// must be a valid position in Gateways. Any exception, including an out-of-range gateway
        /// index, is logged. The method then returns false with rows set to null and an
        /// errorMessage made of the resource text plus the exception message.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            var auxRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    DataGridViewRow dataRow = new DataGridViewRow();

                    // The object's GatewayIndex selects its gateway, and that gateway's
                    // MbsConfig.SlaveNumber goes into the row.
                    mInternal.PopulateRow(ref dataRow, i, Gateways[mInternal.MbsObjects[i].GatewayIndex].MbsConfig.SlaveNumber);

                    mExternal.PopulateRow(ref dataRow, i);

                    Color color = GetRowBackColor(i);
                    Color foreColor = GetRowForeColor(i);

                    // Back-colour precedence is general rows first, then virtual rows, then the
                    // signal colour. The signal colour applies only when the second cell converts
                    // to true; otherwise the cell keeps its default back colour. The fore colour
                    // is set in every case.
                    foreach (DataGridViewCell cell in dataRow.Cells)
                    {
                        if (mInternal.MbsObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.MbsObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(dataRow.Cells[1].Value))
                            cell.Style.BackColor = color;
                        cell.Style.ForeColor = foreColor;
                    }
                    auxRows.Add(dataRow);
                    // ApplyRowVisualization receives i, the list position, as its objCfgId.
                    ApplyRowVisualization(dataRow, i);

                    // Runs after colouring, so every cell of the row ends read-only.
                    CheckThisRowSpecific(dataRow, -1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = QuameTix.Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }
            rows = auxRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// The general and virtual checks take priority. Otherwise the colour comes from the
        /// SignalSpecIndex of the IR object at the same position.
        /// </summary>
        public override Color GetRowBackColor(int objectIndex)
        {
            if (IsGeneralRow(objectIndex)) return JalvirixColors.BACK_CELL_GENERAL;
            if (IsVirtualRow(objectIndex)) return JalvirixColors.BACK_CELL_VIRTUAL;
            return GetColorBySignal(mExternal.IrObjects[objectIndex].SignalSpecIndex);
        }

        /// <summary>
        /// Uses three colour groups. Indices 0..16 and unknown indices use base colour -1, the
        /// startup signals 17..23 use 6, and indices 24..33 use 7. For example, SIG_MBS_IR_BAUDRATE
        /// (24) gives GetBaseColor(7, false).
        /// </summary>
        private Color GetColorBySignal(int signalIndex)
        {
            switch (signalIndex)
            {
                case SIG_MBS_IR_ONOFF:
                case SIG_MBS_IR_MODE:
                case SIG_MBS_IR_FANSPEED:
                case SIG_MBS_IR_VANEPOS_UD:
                case SIG_MBS_IR_SETPOINT:
                case SIG_MBS_IR_AMBTEMP_S:
                case SIG_MBS_IR_CONTROL_DIS:
                case SIG_MBS_IR_REMOTE_DIS:
                case SIG_MBS_IR_OPTIME:
                case SIG_MBS_IR_VANEPOS_LR:
                case SIG_MBS_IR_VANEPULSE_UD:
                case SIG_MBS_IR_VANEPULSE_LR:
                case SIG_MBS_IR_HUMIDTY:
                case SIG_MBS_IR_FANSPEED_COUNT:
                case SIG_MBS_IR_SETPOINT_MAX:
                case SIG_MBS_IR_SETPOINT_MIN:
                case SIG_MBS_IR_PARROTMODE:
                    return JalvirixColors.GetBaseColor(-1, false);
                case SIG_MBS_IR_STARTUP_RSTOP:
                case SIG_MBS_IR_STARTUP_ONOFF:
                case SIG_MBS_IR_STARTUP_OPMODE:
                case SIG_MBS_IR_STARTUP_FANSPEED:
                case SIG_MBS_IR_STARTUP_SETPOINT:
                case SIG_MBS_IR_STARTUP_VANE_UD:
                case SIG_MBS_IR_STARTUP_VANE_LR:
                    return JalvirixColors.GetBaseColor(6, false);
                case SIG_MBS_IR_BAUDRATE:
                case SIG_MBS_IR_MBS_ADDRESS:
                case SIG_MBS_IR_DEV_DEFINITION:
                case SIG_MBS_IR_SWVERSION:
                case SIG_MBS_IR_BLCK_SENDINGS:
                case SIG_MBS_IR_RESET:
                case SIG_MBS_IR_RGBCRITERIA:
                case SIG_MBS_IR_RGBINTESITY:
                case SIG_MBS_IR_ALARMSTATUS:
                case SIG_MBS_IR_ERRORCODE:
                    return JalvirixColors.GetBaseColor(7, false);
                default:
                    return JalvirixColors.GetBaseColor(-1, false);
            }
        }

        /// <summary>
        /// Splits an edited grid row back into its two halves. Cell 0 holds a 1-based ID, so a cell
        /// value of 5 gives mbsConfigID 4. The first GetInternalCols().Count cells go to
        /// mInternal.SaveThisRow and the next GetExternalCols().Count cells to
        /// mExternal.SaveThisRow, both under the same ID. rowIndex is not read.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow dataRowAux = new DataGridViewRow();
            int mbsConfigID = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // A cell already owned by a row cannot be added to another row, hence the clone.
                // Clone does not carry the cell's Value, so the value is copied explicitly.
                DataGridViewCell cloneCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cloneCell.Value = oldDataRow.Cells[i].Value;
                dataRowAux.Cells.Add(cloneCell);
            }

            mInternal.SaveThisRow(dataRowAux, mbsConfigID);

            dataRowAux = new DataGridViewRow();

            // External cells start right after the internal ones. For example, with 8 internal and
            // 6 external columns this loop copies cells 8..13.
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell cloneCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cloneCell.Value = oldDataRow.Cells[i].Value;
                dataRowAux.Cells.Add(cloneCell);
            }

            mExternal.SaveThisRow(dataRowAux, mbsConfigID);
        }

        /// <summary>
        /// Removes the same position from both lists so they stay paired, then both sides renumber
        /// their config IDs. InitializeGateway passes ConfigID as the position, which relies on
        /// ConfigID matching list order.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.IrObjects.RemoveAt(index);

            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Objects flagged IsFixed cannot be removed, and every object created by
        /// CreateSignalsWithParams passes isFixed true.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.MbsObjects[index].IsFixed)
                return false;
            else
                return true;
        }

        /// <summary>
        /// IsVirtualRow and IsGeneralRow both read the flag of the MbsObject at the given list
        /// position.
        /// </summary>
        public override bool IsVirtualRow(int index)
        {
            if (mInternal.MbsObjects[index].IsVirtual)
                return true;
            else
                return false;
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.MbsObjects[index].IsGeneral)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns black text when mExternal reports the signal's IR device as enabled, and the
        /// disabled colour otherwise.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (mExternal.IsEnabledDevice(mExternal.IrObjects[objectIndex]))
            {
                return Color.Black;
            }
            return JalvirixColors.FORE_CELL_DISABLED;
        }

        /// <summary>
        /// Runs three checks in order and stops at the first failure: at least one enabled Modbus
        /// object (NO_SIGNALS), then valid Modbus parameters (GENERAL with the shared parameter
        /// error text), then IR parameters (GENERAL with mExternal's message). Any warning set by
        /// CheckMBSParams is kept even when the IR check later passes. firstError and isDHCP are
        /// not read.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            if (!mInternal.CheckMBSParams(out showWarning, out warningMessage))
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = QuameTix.Protocols.MB.Internal.Resources.error_params;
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

        private string CheckObjects(ref int firstError)
        {
            var enabledInternalObjects = mInternal.MbsObjects.Where(x => x.IsEnabled).ToList();

            string testError = mInternal.CheckProjectObjects(enabledInternalObjects, ref firstError);
            if (testError != "0")
                return testError;

            return "0";
        }

        /// <summary>
        /// Licence checking always succeeds with an empty message.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            errorMessage = "";
            return true;
        }
        #endregion

        #region handlersMethods
        /// <summary>
        /// Hides cb_autoBacName and b_autoEnumBacInstance, routes the control's AutoEnumRegister
        /// requests to this project, and returns the same control.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += AutoEnumRegister;

            return stuControl;
        }

        /// <summary>
        /// sender must be an AutoEnumStruct and e.Args[0] must be the selected cell collection;
        /// either cast throws otherwise. mInternal.AutoEnumRegisters receives StartIndex,
        /// Increment, the cells and 0. The save-needed event is raised only when that call reports
        /// success.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            AutoEnumStruct autoEnumProperties = (AutoEnumStruct)sender;
            var selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            if (!mInternal.AutoEnumRegisters(autoEnumProperties.StartIndex, autoEnumProperties.Increment, selectedCells, 0))
                return;
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Swaps the config IDs of a moved row and its previous row. Each ID is written to cell 0
        /// and to cell mInternal.ColumnsCount, the first external cell, so both halves agree. For
        /// example, moving row 7 above row 6 leaves the moved row showing 6 and the previous row
        /// "7". Cell 0 must hold an integer for Convert.ToInt32.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int configMbsID = Convert.ToInt32(dataGridViewRow.Cells[0].Value);

            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = configMbsID.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = configMbsID.ToString();
        }

        /// <summary>
        /// The form comes from the base GetInternalForm and must be a frmInternalMBSArray. Its
        /// gateway-edit and gateway-selection callbacks are wired to this project.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalMBSArray frmIntArr = (frmInternalMBSArray)GetInternalForm();
            frmIntArr.GatewayModifiedCallback += ProtocolChangeCallback;
            frmIntArr.GatewaySelectedCallback += ProtocolTreeViewSelectedCallback;

            return frmIntArr;
        }

        /// <summary>
        /// Any gateway edit marks the project as needing save. When the form passes a boxed true as
        /// sender, the grid is rebuilt and the gateway table reinitialised. A non-null sender of
        /// another type throws InvalidCastException.
        /// </summary>
        private void ProtocolChangeCallback(object sender, EventArgs e)
        {
            UpdateNeedSave?.Invoke(null, new EventArgs());

            if (sender != null && (bool)sender)
            {
                UpdateSignals(null, new EventArgs());
                InitializeGatewaysTable?.Invoke(null, new EventArgs());
            }
        }

        /// <summary>
        /// Replaces mExternal.Brands with the list supplied by the external form; a null sender
        /// leaves the current brands in place.
        /// </summary>
        private void UpdateBrandsCallback(object sender, EventArgs e)
        {
            if (sender != null)
            {
                mExternal.Brands = (List<IrBrand>)sender;
            }
        }
        /// <summary>
        /// Relays the form's gateway selection unchanged.
        /// </summary>
        private void ProtocolTreeViewSelectedCallback(object sender, EventArgs e)
        {
            SelectedGatewayChangedProtocol(sender, e);
        }

        /// <summary>
        /// Besides the gateway callbacks, the external form reports temperature-setting changes,
        /// which trigger a full rebuild, and brand-list updates.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalIr frmIr = (frmExternalIr)GetExternalForm();
            frmIr.GatewayModifiedCallback += ProtocolChangeCallback;
            frmIr.GatewaySelectedCallback += ProtocolTreeViewSelectedCallback;
            frmIr.UpdateTemperatureCallback += UpdateTemperatureCallback;
            frmIr.UpdateBrandsCallback += UpdateBrandsCallback;

            return frmIr;
        }

        /// <summary>
        /// Gateways and Nodes are handed over before LoadFormOptions, so the form is filled from
        /// the same list instances the project keeps.
        /// </summary>
        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalMBSArray frmInternalArr = (frmInternalMBSArray)_form;
            mInternal.Gateways = Gateways;
            mInternal.Nodes = Nodes;

            mInternal.LoadFormOptions(frmInternalArr);
        }

        /// <summary>
        /// Does the same hand-over for the IR side. _mComm is whatever InitializeExternalComms last
        /// stored, and the gateway working mode is fixed to MODBUS.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalIr frmExternalArr = (frmExternalIr)_form;
            mExternal.Gateways = Gateways;
            mExternal.Nodes = Nodes;

            mExternal.LoadFormOptions(frmExternalArr, _mComm, IsIrGwWorkingMode.MODBUS);
        }

        /// <summary>
        /// Keeps the comm object for later LoadExternalConfigOptions calls and lets the form set up
        /// its comms with the discovered device. frmExternal must be a frmExternalIr.
        /// </summary>
        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice discDevice)
        {
            frmExternalIr frmExternalArr = (frmExternalIr)frmExternal;
            _mComm = commObject;
            frmExternalArr.InitializeComms(_mComm, discDevice);
        }

        /// <summary>
        /// Delegates the brand refresh to the external form, which must be a frmExternalIr.
        /// </summary>
        public override void UpdateBrands(Control frmExternal, string appName)
        {
            ((frmExternalIr)frmExternal).UpdateBrands(appName);
        }

        #endregion

        #region comms

        /// <summary>
        /// Trims at most two trailing line-break characters, so "...\r\n" loses both; line must not
        /// be null, because trimming runs before the try. Lines starting with "0" go to the Modbus
        /// parser and all others to the IR parser, both using the gateway from the
        /// GetConnectedGatewayIndex subscriber. Any exception is logged and reported as id = -1 and
        /// value = -1. optParam is left unchanged, and only the Modbus parser receives stringValue.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            if (line.EndsWith("\n") || line.EndsWith("\r"))
                line = line.Substring(0, line.Length - 1);
            if (line.EndsWith("\n") || line.EndsWith("\r"))
                line = line.Substring(0, line.Length - 1);

            try
            {
                ConnectedGwEventArgs connGw = new ConnectedGwEventArgs();
                GetConnectedGatewayIndex(this, connGw);
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, connGw.ConnectedGateway, ref value, ref id, ref stringValue);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, connGw.ConnectedGateway, ref value, ref id);
                }
            }
            catch (Exception exc)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", exc);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Column index 1 builds the Modbus-side write command; any other column builds the IR-side
        /// one, both keyed by cfgId. rowIndex and priority play no part. For example, columnIndex 1
        /// with cfgId 3 calls mInternal.CreateInternalUpdateValueLine(value, 3). An exception is
        /// logged and yields an empty string.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string command = "";
            try
            {
                if (columnIndex == 1)
                {
                    command = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    command = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return command;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }

        }


        /// <summary>
        /// Uses the same column split as CreateUpdateValueLine to build read requests; an exception
        /// is logged and yields "".
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string command;
                if (columnIndex == 1)
                {
                    command = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    command = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return command;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }

        }
        /// <summary>
        /// Returns the internal request first and the external one second. If either side throws,
        /// both entries become empty strings.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                string[] commands = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return commands;
            }
        }
        /// <summary>
        /// CheckWriteEnabledInternal and CheckWriteEnabledExternal delegate to their side by object
        /// position.
        /// </summary>
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        #endregion

        #region SpecificJalvirixIR_MNB_methods
        /// <summary>
        /// Only forwards to InitializeGateways; sender must be a List&lt;IsIrGateway&gt;.
        /// </summary>
        private void InitializeSignals(object sender, EventArgs e)
        {
            InitializeGateways(sender, e);
        }

        /// <summary>
        /// Only mExternal.Gateways is replaced by the given list; mInternal and the project's
        /// Gateways keep theirs. The rebuild that follows iterates the project's own Gateways.
        /// </summary>
        private void InitializeGateways(object sender, EventArgs e)
        {
            mExternal.Gateways = (List<IsIrGateway>)sender;

            InitializeGateways();

        }

        /// <summary>
        /// Signal names and allowed-value text depend on each gateway's temperature scale and
        /// register setting. A change therefore rebuilds every signal, reapplies the previous
        /// enabled flags and marks the project as needing save.
        /// </summary>
        private void UpdateTemperatureCallback(object sender, EventArgs e)
        {
            InitializeAndRestore();
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Inserts one 34-signal block for a gateway. Both sides get the same IncrementIdxConfig
        /// call with firstId - 1 and the block size. The new objects are created from firstId
        /// onwards. Both lists are then sorted by ConfigID, so list position again follows ConfigID
        /// on both sides. For example, if GetIdToInsert returns 34, the new block takes IDs 34..67.
        /// </summary>
        public void CreateGatewaySignals(int gatewayIndex)
        {
            int firstId = mInternal.GetIdToInsert(gatewayIndex);
            int signalsToAdd = GetSignalsToAdd();
            mInternal.IncrementIdxConfig(firstId - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(firstId - 1, signalsToAdd);
            CreateSignalsWithParams(gatewayIndex, firstId);

            // OrderBy produces new lists that replace the old ones. References taken earlier to
            // MbsObjects or IrObjects no longer see later changes.
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.IrObjects = mExternal.IrObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates the 34 Modbus objects, then the 34 IR objects, in the same signal order, so each
        /// pair gets matching IDs. With configID -1 each side starts at its own current count;
        /// otherwise both start at configID. The offset is reset between the two runs because the
        /// first run's post-increments move it past the block. For example, configID 0 gives IDs
        /// 0..33 on both sides.
        /// </summary>
        private void CreateSignalsWithParams(int gwIdx, int configID = -1)
        {
            int idxConfigOffset;
            if (configID == -1)
                idxConfigOffset = mInternal.MbsObjects.Count;
            else
                idxConfigOffset = configID;

            // Every Modbus object is fixed, neither virtual nor general, and takes 16 (the value
            // of SIG_MBS_IR_PARROTMODE) as lenBits, format 0 and bit -1. Only the readWrite
            // argument differs between signals.
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_ONOFF, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_MODE, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_FANSPEED, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_VANEPOS_UD, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_SETPOINT, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_AMBTEMP_S, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 0, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_CONTROL_DIS, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_REMOTE_DIS, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_OPTIME, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_VANEPOS_LR, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_VANEPULSE_UD, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 1, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_VANEPULSE_LR, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 1, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_HUMIDTY, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 0, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_FANSPEED_COUNT, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 0, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_SETPOINT_MAX, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 0, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_SETPOINT_MIN, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 0, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_PARROTMODE, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_STARTUP_RSTOP, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_STARTUP_ONOFF, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_STARTUP_OPMODE, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_STARTUP_FANSPEED, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_STARTUP_SETPOINT, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_STARTUP_VANE_UD, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_STARTUP_VANE_LR, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_BAUDRATE, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 0, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_MBS_ADDRESS, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 0, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_DEV_DEFINITION, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 0, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_SWVERSION, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 0, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_BLCK_SENDINGS, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_RESET, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_RGBCRITERIA, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_RGBINTESITY, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 2, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_ALARMSTATUS, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 0, true, false, false);
            CreateIrMbsObject(gwIdx, SIG_MBS_IR_ERRORCODE, idxConfigOffset++, SIG_MBS_IR_PARROTMODE, 0, -1, 0, true, false, false);

            if (configID == -1)
                idxConfigOffset = mExternal.IrObjects.Count;
            else
                idxConfigOffset = configID;

            // idxConfigOffset is passed twice. C# evaluates arguments left to right, so the first
            // argument reads the value before the post-increment in the second. For example, with
            // idxConfigOffset 34 both arguments are 34, and the variable is 35 afterwards.
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, true, 1, SIG_MBS_IR_ONOFF, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, true, 4, SIG_MBS_IR_MODE, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, true, 5, SIG_MBS_IR_FANSPEED, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, true, 8, SIG_MBS_IR_VANEPOS_UD, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, true, 11, SIG_MBS_IR_SETPOINT, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, true, 233, SIG_MBS_IR_AMBTEMP_S, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 400, SIG_MBS_IR_CONTROL_DIS, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 400, SIG_MBS_IR_REMOTE_DIS, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, true, 29, SIG_MBS_IR_OPTIME, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 9, SIG_MBS_IR_VANEPOS_LR, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 400, SIG_MBS_IR_VANEPULSE_UD, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 400, SIG_MBS_IR_VANEPULSE_LR, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, true, 308, SIG_MBS_IR_HUMIDTY, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 411, SIG_MBS_IR_FANSPEED_COUNT, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 412, SIG_MBS_IR_SETPOINT_MAX, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 413, SIG_MBS_IR_SETPOINT_MIN, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 407, SIG_MBS_IR_PARROTMODE, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 414, SIG_MBS_IR_STARTUP_RSTOP, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 415, SIG_MBS_IR_STARTUP_ONOFF, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 416, SIG_MBS_IR_STARTUP_OPMODE, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 417, SIG_MBS_IR_STARTUP_FANSPEED, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 418, SIG_MBS_IR_STARTUP_SETPOINT, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 419, SIG_MBS_IR_STARTUP_VANE_UD, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 420, SIG_MBS_IR_STARTUP_VANE_LR, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 401, SIG_MBS_IR_BAUDRATE, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 402, SIG_MBS_IR_MBS_ADDRESS, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 403, SIG_MBS_IR_DEV_DEFINITION, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 404, SIG_MBS_IR_SWVERSION, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 405, SIG_MBS_IR_BLCK_SENDINGS, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 406, SIG_MBS_IR_RESET, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 408, SIG_MBS_IR_RGBCRITERIA, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, false, 409, SIG_MBS_IR_RGBINTESITY, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, true, 242, SIG_MBS_IR_ALARMSTATUS, -1, false);
            mExternal.CreateIrObject(idxConfigOffset, idxConfigOffset++, gwIdx, false, true, true, 243, SIG_MBS_IR_ERRORCODE, -1, false);

        }

        /// <summary>
        /// Uses the gateway's temperature scale and register setting when gatewayIndex is a valid
        /// position in Gateways, and Cº and X1 otherwise. The object's name is the signal name
        /// followed by its allowed values in brackets, e.g. "On/Off (0-OFF; 1-ON)". Both ID
        /// arguments get idxConfigOffset, and the address comes from GetAddressFromSignal.
        /// </summary>
        private void CreateIrMbsObject(int gatewayIndex, int idxSignal, int idxConfigOffset, int lenBits, int format, int bit, int readWrite, bool isFixed, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            IrAcTempScale tempScale = IrAcTempScale.Cº;
            IrAcTempRegister tempRegisters = IrAcTempRegister.X1;
            if (gatewayIndex != -1 && Gateways.Count > gatewayIndex)
            {
                tempScale = Gateways[gatewayIndex].RcfConfig.TempScale;
                tempRegisters = Gateways[gatewayIndex].RcfConfig.TempRegisters;
            }
            mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset, gatewayIndex, GetSignalName(idxSignal, tempScale, tempRegisters) + " (" + GetAllowedValues(idxSignal, tempScale) + ")", true, lenBits, format, GetAddressFromSignal(idxSignal), bit, readWrite, isFixed, isVirtual, isGeneral, conversionID, conversionInverted);
        }

        /// <summary>
        /// Maps a signal constant to the register number given to CreateMBSObject; unknown indices
        /// give -1. The numbers do not follow signal order: the startup signals sit at 1100..1106
        /// (SIG_MBS_IR_STARTUP_SETPOINT, 21, maps to 1104), and 6 is not used.
        /// </summary>
        private int GetAddressFromSignal(int signalSpecIndex)
        {
            switch (signalSpecIndex)
            {
                case SIG_MBS_IR_ONOFF:
                    return 0;
                case SIG_MBS_IR_MODE:
                    return 1;
                case SIG_MBS_IR_FANSPEED:
                    return 2;
                case SIG_MBS_IR_VANEPOS_UD:
                    return 3;
                case SIG_MBS_IR_SETPOINT:
                    return 4;
                case SIG_MBS_IR_AMBTEMP_S:
                    return 5;
                case SIG_MBS_IR_CONTROL_DIS:
                    return 7;
                case SIG_MBS_IR_REMOTE_DIS:
                    return 8;
                case SIG_MBS_IR_OPTIME:
                    return 9;
                case SIG_MBS_IR_ALARMSTATUS:
                    return 10;
                case SIG_MBS_IR_ERRORCODE:
                    return 11;
                case SIG_MBS_IR_VANEPOS_LR:
                    return 26;
                case SIG_MBS_IR_VANEPULSE_UD:
                    return 27;
                case SIG_MBS_IR_VANEPULSE_LR:
                    return 34;
                case SIG_MBS_IR_HUMIDTY:
                    return 70;
                case SIG_MBS_IR_DEV_DEFINITION:
                    return 49;
                case SIG_MBS_IR_SWVERSION:
                    return 50;
                case SIG_MBS_IR_STARTUP_SETPOINT:
                    return 1104;
                case SIG_MBS_IR_BAUDRATE:
                    return 14;
                case SIG_MBS_IR_MBS_ADDRESS:
                    return 15;
                case SIG_MBS_IR_STARTUP_FANSPEED:
                    return 1103;
                case SIG_MBS_IR_STARTUP_OPMODE:
                    return 1102;
                case SIG_MBS_IR_STARTUP_ONOFF:
                    return 1101;
                case SIG_MBS_IR_STARTUP_RSTOP:
                    return 1100;
                case SIG_MBS_IR_SETPOINT_MAX:
                    return 24;
                case SIG_MBS_IR_SETPOINT_MIN:
                    return 25;
                case SIG_MBS_IR_RGBCRITERIA:
                    return 202;
                case SIG_MBS_IR_RGBINTESITY:
                    return 206;
                case SIG_MBS_IR_BLCK_SENDINGS:
                    return 97;
                case SIG_MBS_IR_RESET:
                    return 99;
                case SIG_MBS_IR_PARROTMODE:
                    return 200;
                case SIG_MBS_IR_FANSPEED_COUNT:
                    return 21;
                case SIG_MBS_IR_STARTUP_VANE_UD:
                    return 1105;
                case SIG_MBS_IR_STARTUP_VANE_LR:
                    return 1106;
                default:
                    return -1;
            }
        }
        /// <summary>
        /// Gives the block size per gateway: the constants run 0..33, so 34. This must equal the
        /// number of create calls per side in CreateSignalsWithParams.
        /// </summary>
        private int GetSignalsToAdd()
        {
            return SIG_MBS_IR_ERRORCODE + 1;
        }

        private int CalculteIdToInsert(int gatewayIndex)
        {
            var auxIrObjects = mExternal.IrObjects.Where(x => x.GatewayId < gatewayIndex).ToList();
            if (auxIrObjects.Count == 0)
                return 0;

            var lastIrObject = auxIrObjects.OrderByDescending(x => x.ConfigID).ToList().First();

            return lastIrObject.ConfigID + 1;
        }

        /// <summary>
        /// Internal visible columns are collected from offset 0. mExternal receives
        /// mInternal.ColumnsCount as its offset, because its columns follow the internal ones in
        /// the combined grid.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleColumns = new List<int>();
            int offSetCols = 0;
            mInternal.GetVisibleColumns(visibleColumns, offSetCols);
            offSetCols += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleColumns, offSetCols);

            return visibleColumns;
        }

        /// <summary>
        /// ConversionsEnabled returns false for this project, so the returned list stays empty.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> specificColumnsHeader = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                specificColumnsHeader.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return specificColumnsHeader;
        }

        /// <summary>
        /// Columns below mInternal.ColumnsCount ask the internal side. The next block asks the
        /// external side with the grid index unshifted. Columns beyond both counts allow
        /// multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)

        {
            bool allowMultichange = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                allowMultichange = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                allowMultichange = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return allowMultichange;
        }

        /// <summary>
        /// Enablement is decided by the IR device of the object at the same position.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.IrObjects[objectId]))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Only the internal side's check is consulted; value is not read.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
                return false;
            return true;
        }

        /// <summary>
        /// Rows are fixed, import is unavailable and conversions are disabled for this project.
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

        #endregion

        /// <summary>
        /// Exposes mInternal through the base protocol type.
        /// </summary>
        public override QuameTix.Protocols.InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        /// <summary>
        /// External tooltip text comes from JalvirixIr using the object's SignalIndex, while the
        /// internal tooltip uses SignalSpecIndex.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            return JalvirixIr.GetSignalAllowedValues(mExternal.IrObjects[objIndex].SignalIndex);
        }

        /// <summary>
        /// Uses the temperature scale of the object's gateway when GatewayId is a valid position in
        /// Gateways, and Cº otherwise, so temperature signals show the matching unit.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            IrAcTempScale tempScale = IrAcTempScale.Cº;
            if (mExternal.IrObjects[objIndex].GatewayId != -1 && Gateways.Count > mExternal.IrObjects[objIndex].GatewayId)
            {
                tempScale = Gateways[mExternal.IrObjects[objIndex].GatewayId].RcfConfig.TempScale;

            }
            return GetAllowedValues(mExternal.IrObjects[objIndex].SignalSpecIndex, tempScale);
        }

        /// <summary>
        /// Builds the value-range text used in signal names and internal tooltips. A scale whose
        /// enum value is 0 is labelled ºC and any other value ºF. Only ambient temperature changes
        /// its numeric range with the scale.
        /// </summary>
        private string GetAllowedValues(int signalSpecIndex, IrAcTempScale tempScale)
        {
            string temp_scale = (tempScale == 0) ? "ºC" : "ºF";

            // Unknown indices return an empty string.
            switch (signalSpecIndex)
            {
                case SIG_MBS_IR_ONOFF:
                    return "0-OFF; 1-ON";
                case SIG_MBS_IR_MODE:
                    return "0-AUTO; 1-HEAT; 2-DRY; 3-FAN; 4-COOL";
                case SIG_MBS_IR_FANSPEED:
                    return "0-AUTO; 1-SP1 … 5-SP5 => 10-FAN STOP";
                case SIG_MBS_IR_VANEPOS_UD:
                    return "0-AUTO; 1-POS1 … 9-POS9; 10-SWING";
                case SIG_MBS_IR_SETPOINT:
                    return temp_scale;
                case SIG_MBS_IR_AMBTEMP_S:
                    if (tempScale == 0)
                        return "-35..92,5 ºC";
                    else
                        return "-31..198,5 ºF";
                case SIG_MBS_IR_CONTROL_DIS:
                    return "0-CTRL OBJ ENABLED; 1-CTRL OBJ DISABLED";
                case SIG_MBS_IR_REMOTE_DIS:
                    return "0-REMOTE ENABLED; 1-REMOTE DISABLED";
                case SIG_MBS_IR_OPTIME:
                    return "Number of operating hours";
                case SIG_MBS_IR_ALARMSTATUS:
                    return "0-No Error present; 1-Error present";
                case SIG_MBS_IR_ERRORCODE:
                    return "0-No Error; Other-Check manufacturer Manual";
                case SIG_MBS_IR_VANEPOS_LR:
                    return "0-AUTO; 1-POS1 … 9-POS9; 10-SWING";
                case SIG_MBS_IR_VANEPULSE_UD:
                    return "1-Pulse";
                case SIG_MBS_IR_VANEPULSE_LR:
                    return "1-Pulse";
                case SIG_MBS_IR_HUMIDTY:
                    return "0-100%";
                case SIG_MBS_IR_BAUDRATE:
                    return "2400, 4800, 9600, 19200 bps";
                case SIG_MBS_IR_MBS_ADDRESS:
                    return "1..63";
                case SIG_MBS_IR_DEV_DEFINITION:
                    return "Device ID";
                case SIG_MBS_IR_SWVERSION:
                    return "Software version";
                case SIG_MBS_IR_BLCK_SENDINGS:
                    return "0-NotBlock, 1-Block";
                case SIG_MBS_IR_RESET:
                    return "1-RESET";
                case SIG_MBS_IR_PARROTMODE:
                    return "0-Disabled; 1-Enabled";
                case SIG_MBS_IR_RGBCRITERIA:
                    return "0-LED ALWAYS OFF; 1-LED ALWAYS ON; 2-LED REPORT CHANGES";
                case SIG_MBS_IR_RGBINTESITY:
                    return "0..5 (Default:4)";
                case SIG_MBS_IR_FANSPEED_COUNT:
                    return "Max. Number of AC fan speeds";
                case SIG_MBS_IR_SETPOINT_MAX:
                    return temp_scale;
                case SIG_MBS_IR_SETPOINT_MIN:
                    return temp_scale;
                case SIG_MBS_IR_STARTUP_RSTOP:
                    return "0-Do not send default settings to AC after reset; 1-Send default settings to AC after reset";
                case SIG_MBS_IR_STARTUP_ONOFF:
                    return "0-OFF; 1-ON";
                case SIG_MBS_IR_STARTUP_OPMODE:
                    return "0-AUTO; 1-HEAT; 2-DRY; 3-FAN; 4-COOL";
                case SIG_MBS_IR_STARTUP_FANSPEED:
                    return "0-AUTO; 1-SP1 … 5-SP5 => 10-FAN STOP";
                case SIG_MBS_IR_STARTUP_SETPOINT:
                    return temp_scale;
                case SIG_MBS_IR_STARTUP_VANE_UD:
                    return "0-AUTO; 1-POS1 … 9-POS9; 10-SWING";
                case SIG_MBS_IR_STARTUP_VANE_LR:
                    return "0-AUTO; 1-POS1 … 9-POS9; 10-SWING";
                default:
                    return "";

            }
        }

        /// <summary>
        /// X1 yields "(x1)" and any other register setting "(x10)". The suffix is appended only to
        /// the setpoint, ambient temperature and startup setpoint names. For example,
        /// SIG_MBS_IR_SETPOINT with X1 gives "Temperature Setpoint (x1)". Unknown indices give "".
        /// </summary>
        private string GetSignalName(int signalSpecIndex, IrAcTempScale tempScale, IrAcTempRegister tempRegister)
        {
            string temp_reg = (tempRegister == IrAcTempRegister.X1) ? "(x1)" : "(x10)";

            switch (signalSpecIndex)
            {
                case SIG_MBS_IR_ONOFF:
                    return "On/Off";
                case SIG_MBS_IR_MODE:
                    return "Operation Mode";
                case SIG_MBS_IR_FANSPEED:
                    return "Fan Speed";
                case SIG_MBS_IR_VANEPOS_UD:
                    return "Vane U/D Position";
                case SIG_MBS_IR_SETPOINT:
                    return "Temperature Setpoint " + temp_reg;
                case SIG_MBS_IR_AMBTEMP_S:
                    return "Ambient Temperature " + temp_reg;
                case SIG_MBS_IR_CONTROL_DIS:
                    return "Control objects disablement";
                case SIG_MBS_IR_REMOTE_DIS:
                    return "Remote control disablement";
                case SIG_MBS_IR_OPTIME:
                    return "Operation time";
                case SIG_MBS_IR_ALARMSTATUS:
                    return "Alarm status";
                case SIG_MBS_IR_ERRORCODE:
                    return "Error code (device errors)";
                case SIG_MBS_IR_VANEPOS_LR:
                    return "Vane L/R Position";
                case SIG_MBS_IR_VANEPULSE_UD:
                    return "U/D Vane pulse";
                case SIG_MBS_IR_VANEPULSE_LR:
                    return "L/R Vane pulse";
                case SIG_MBS_IR_HUMIDTY:
                    return "Relative humidity";
                case SIG_MBS_IR_BAUDRATE:
                    return "Baudrate";
                case SIG_MBS_IR_MBS_ADDRESS:
                    return "Modbus Slave address";
                case SIG_MBS_IR_DEV_DEFINITION:
                    return "Device definition";
                case SIG_MBS_IR_SWVERSION:
                    return "Software version";
                case SIG_MBS_IR_BLCK_SENDINGS:
                    return "Block periodic sendings";
                case SIG_MBS_IR_RESET:
                    return "Reset device";
                case SIG_MBS_IR_PARROTMODE:
                    return "Parrot Mode";
                case SIG_MBS_IR_RGBCRITERIA:
                    return "RGB led criteria";
                case SIG_MBS_IR_RGBINTESITY:
                    return "RGB Led intensity";
                case SIG_MBS_IR_FANSPEED_COUNT:
                    return "Max num of fanspeeds";
                case SIG_MBS_IR_SETPOINT_MAX:
                    return "Actual AC max setpoint";
                case SIG_MBS_IR_SETPOINT_MIN:
                    return "Actual AC min setpoint";
                case SIG_MBS_IR_STARTUP_RSTOP:
                    return "Reset operation at startup";
                case SIG_MBS_IR_STARTUP_ONOFF:
                    return "On/Off at startup";
                case SIG_MBS_IR_STARTUP_OPMODE:
                    return "Operation Mode at startup";
                case SIG_MBS_IR_STARTUP_FANSPEED:
                    return "Fan Speed at startup";
                case SIG_MBS_IR_STARTUP_SETPOINT:
                    return "Setpoint Temperature at startup " + temp_reg;
                case SIG_MBS_IR_STARTUP_VANE_UD:
                    return "Vane U/D Position at startup";
                case SIG_MBS_IR_STARTUP_VANE_LR:
                    return "Vane L/R Position at startup";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Signals are rebuilt whatever the project version.
        /// </summary>
        public override bool NeedRecreateSignals(Version projVersion)
        {
            return true;
        }

        /// <summary>
        /// Clears conversion operations and filters, snapshots both lists, rebuilds every gateway's
        /// block from Gateways and copies back the enabled flags; projVersion is not read. The
        /// snapshot must come first because InitializeGateways clears the live lists.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();
            var userMbsObjects = mInternal.MbsObjects.ToList();
            var userIrObjects = mExternal.IrObjects.ToList();

            InitializeGateways(Gateways, new EventArgs());
            RestoreUserConfig(userMbsObjects, userIrObjects);
        }


        /// <summary>
        /// Pairs userMbsObjects[i] with userIrObjects[i], so both snapshots must come from the same
        /// aligned state, and the IR list must be at least as long. The regenerated signal matching
        /// gateway, SignalSpecIndex and SignalIndex gets a new MbsObject built from itself, taking
        /// only IsEnabled from the old object. Old signals with no match are dropped.
        /// </summary>
        private void RestoreUserConfig(List<MbsObject> userMbsObjects, List<IrObject> userIrObjects)
        {
            for (int i = 0; i < userMbsObjects.Count; i++)
            {
                int index = mExternal.IrObjects.FindIndex(x => x.GatewayId == userIrObjects[i].GatewayId && x.SignalSpecIndex == userIrObjects[i].SignalSpecIndex && x.SignalIndex == userIrObjects[i].SignalIndex);
                if (index != -1)
                {
                    MbsObject auxMbsObject = new MbsObject(mInternal.MbsObjects[index]);
                    auxMbsObject.IsEnabled = userMbsObjects[i].IsEnabled;
                    mInternal.MbsObjects[index] = auxMbsObject;
                }
            }
        }

        /// <summary>
        /// Empties the base class's mOperations and mFilters collections.
        /// </summary>
        public void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();
        }

        /// <summary>
        /// Returns true when the object at objIndex belongs to a different gateway than the one at
        /// lastIndex, marking a gateway boundary. objIndex equal to the list count returns false.
        /// Any other out-of-range index is logged and also gives false.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {

                if (objIndex == mExternal.IrObjects.Count) return false;

                if (mExternal.IrObjects[objIndex].GatewayId != mExternal.IrObjects[lastIndex].GatewayId)
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// CheckInternalRow and CheckExternalRow delegate to the matching protocol half.
        /// </summary>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Routes validation by grid column. Internal columns pass unchanged; external ones are
        /// shifted left by mInternal.ColumnsCount, so with 8 internal columns grid column 10
        /// becomes external column 2. Columns beyond both counts are accepted. The RowValidation
        /// result is not used.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation validation;
            if (colIndex < mInternal.ColumnsCount)
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out validation);
            if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out validation);

            return true;
        }

        #endregion


        #region Multi-Gateway Methods

        /// <summary>
        /// Gateway image, model selector, gateway information, licence and order-code features are
        /// all off for this project.
        /// </summary>
        public override bool HasGatewayImage => false;
        public override bool HasModelSelector => false;
        public override bool HasGatewayInformation => false;

        public override bool HasSupportedLicenses => false;

        public override bool HasSupportedOrderCodes => false;

        /// <summary>
        /// objCfgId is used as a list position. With HideDisabledRows set, a row is shown only when
        /// both its IR device and its MbsObject are enabled; otherwise every row is shown.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.IrObjects[objCfgId]) && mInternal.MbsObjects[objCfgId].IsEnabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        /// <summary>
        /// There are no conversion indexes to update, so this does nothing.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
        }


        /// <summary>
        /// Reports this project as multi-gateway.
        /// </summary>
        internal override bool MultiGateway()
        {
            return true;
        }
        /// <summary>
        /// Writes each gateway under a "Gateways" element in list order. Order matters because
        /// gateway indexes stored on objects are positions in Gateways.
        /// </summary>
        internal override XmlNode CreateGatewaysNode(XmlDocument xDoc)
        {
            XmlNode xmlGateways = xDoc.CreateElement("Gateways");
            foreach (IsIrGateway gw in Gateways)
            {
                xmlGateways.AppendChild(gw.ToXml(xDoc));
            }
            return xmlGateways;
        }

        /// <summary>
        /// Nodes must already be assigned, for example by ParseNodesTreeView, before this runs.
        /// </summary>
        internal override XmlNode CreateTreeViewNode(XmlDocument xDoc)
        {
            XmlNode xmlNodes = xDoc.CreateElement("Nodes");

            foreach (NodeTreeView ntv in Nodes)
            {
                xmlNodes.AppendChild(ntv.ToXml(xDoc));
            }
            return xmlNodes;
        }

        #region UpdateGatweaysMethods
        /// <summary>
        /// This and the next three methods cast control to the internal or external form type and
        /// ask it to refresh its gateway list or selection. A control of another type throws
        /// InvalidCastException.
        /// </summary>
        internal override void InitializeInternalGatewaysArray(Control control)
        {
            frmInternalMBSArray frm = (frmInternalMBSArray)control;
            frm.UpdateGatewaysControl();
        }

        internal override void UpdateInternalSelectedGateway(Control control, string selectedTag)
        {
            frmInternalMBSArray frm = (frmInternalMBSArray)control;
            frm.UpdateSelectedGatewayControl(selectedTag);

        }

        internal override void InitializeExternalGatewaysArray(Control control)
        {
            frmExternalIr frm = (frmExternalIr)control;
            frm.UpdateGatewaysControl();
        }

        internal override void UpdateExternalSelectedGateway(Control control, string selectedTag)
        {
            frmExternalIr frm = (frmExternalIr)control;
            frm.UpdateSelectedGatewayControl(selectedTag);
        }
        #endregion

        /// <summary>
        /// Performs a full rebuild. Both object lists are emptied, each gateway in Gateways gets a
        /// fresh block in list order, and then the grid-refresh and save-needed events fire.
        /// </summary>
        internal override void InitializeGateways()
        {
            mInternal.MbsObjects.Clear();
            mExternal.IrObjects.Clear();
            foreach (IsIrGateway gw in Gateways)
            {
                InitializeGateway(gw);
            }

            UpdateSignalsGridView(string.Empty, EventArgs.Empty);
            UpdateNeedSave(string.Empty, EventArgs.Empty);
        }

        /// <summary>
        /// Deletes any objects already tagged with this gateway's index, highest ConfigID first so
        /// that lower positions stay valid while DeleteObject removes by ConfigID, then inserts a
        /// new block. When called from InitializeGateways the lists were just cleared, so only
        /// blocks built earlier in the same loop exist. They match here only if Gateways holds the
        /// same gateway twice, because IndexOf returns the first match.
        /// </summary>
        private void InitializeGateway(IsIrGateway gw)
        {
            foreach (MbsObject mbsObject in mInternal.MbsObjects.Where(x => x.GatewayIndex == Gateways.IndexOf(gw)).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(mbsObject.ConfigID);
            }

            CreateGatewaySignals(Gateways.IndexOf(gw));

        }

        /// <summary>
        /// XBL integrity is not checked for this project; the method always reports success.
        /// </summary>
        public override bool CheckIntegrityXBL(List<XblElement> xblInfo)
        {
            return true;
        }
        #endregion
    }
}
