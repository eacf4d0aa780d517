/*
 * Sends a multi-gateway IR project to a connected gateway. The grid lists one row per gateway.
 * Clicking a row's transfer button runs a staged check (connection and firmware version, then
 * project, then serial ownership), builds the configuration bytes and hands them to commObject.
 * The form serves either a Modbus or a BACnet project; the constructor picks the mode once from
 * the project's exact type, and each later branch reads workingMode to choose projectMbs or
 * projectBac. Progress and completion arrive as commObject events, possibly off the UI thread, so
 * UI changes go through the marshalling helpers at the end. On success the device serial moves to
 * the chosen gateway and the owner saves and disconnects through the callback events.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Common_classes;
using SelroTor;
using QuameTix.Protocols.IR.Models;
using System.IO;
using System.Collections.Generic;
using QuameTix.Common_classes.Enums;
using SelroTor.Enums;
using QuameTix.Forms.MultiGateway;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using System.Drawing;
using QuameTix.Projects;
using QuameTix.Projects.Internal_BAC;

namespace QuameTix.Forms
{
    public partial class frmSendMulti : Form
    {
        #region Variables
        //Project variables
        private JalvirixProjectMBSIR projectMbs;
        /// <summary>
        /// Set only in BACnet mode; projectMbs is set only in Modbus mode, so code must read the
        /// one that matches workingMode.
        /// </summary>
        private JalvirixProjectBacnetIr projectBac;
        /// <summary>
        /// Shares the list held by the project, so serial changes made here are seen by the project
        /// and kept when it is saved.
        /// </summary>
        private List<IsIrGateway> gateways;
        private List<NodeTreeView> nodes;
        /// <summary>
        /// Chosen by exact type comparison in the constructor, so a subclass of either project type
        /// matches neither test and leaves this field at its default value.
        /// </summary>
        private IsIrGwWorkingMode workingMode;
        //Communications
        private V6CommObject commObject;
        /// <summary>
        /// The device the checks and serial matching run against; InitializeConnectedDevice can
        /// replace it after construction.
        /// </summary>
        private DiscoveredDevice connectedDevice;
        private JalvirixServer server;

        /// <summary>
        /// Row index of the gateway whose button was last clicked; CompleteSentOK writes the device
        /// serial to gateways at this index, which works because grid rows are built in the same
        /// order as gateways.
        /// </summary>
        private int selectedGateway = 0;
        #endregion

        #region Events
        /// <summary>
        /// Raised by the form for its owner; SaveProjectCallback and DisconnectCallback are invoked
        /// without a null check, so the owner must subscribe to them before a transfer starts.
        /// </summary>
        public event EventHandler SendStringCallback;
        public event EventHandler SendCompleteCallback;
        public event EventHandler ReceiveCompleteCallback;
        public event EventHandler CheckProjectUpdatedCallback;
        public event EventHandler EnableDisableToolboxCallback;
        public event EventHandler ForceStopRefreshCallback;
        public event EventHandler SaveProjectCallback;
        public event EventHandler DisconnectCallback;
        public event EventHandler InitDiagnosticCallback;
        #endregion

        /// <summary>
        /// Binds the form to the project's gateway and node lists, subscribes to project and comm
        /// events, builds the controls and fills the grid.
        /// </summary>
        public frmSendMulti(IntesisProject mproject, V6CommObject mComm, DiscoveredDevice connDev, JalvirixServer mServer)
        {
            // GetType() equality is exact, so only these two concrete types are recognised.
            if(mproject.GetType() == typeof(JalvirixProjectMBSIR))
            {
                workingMode = IsIrGwWorkingMode.MODBUS;
            }
            else if (mproject.GetType() == typeof(JalvirixProjectBacnetIr))
            {
                workingMode = IsIrGwWorkingMode.BACNET;
            }

            // Any project not detected as Modbus takes the else branch and is cast to the BACnet
            // type.
            if (workingMode == IsIrGwWorkingMode.MODBUS)
            {
                projectMbs = (JalvirixProjectMBSIR)mproject;
                gateways = projectMbs.Gateways;
                nodes = projectMbs.Nodes;
                // Removing before adding keeps this instance subscribed once, even if the
                // constructor path runs again on the same project; handlers of other form
                // instances are not touched.
                projectMbs.InitializeGatewaysTable -= InitializeGatewaysArray;
                projectMbs.InitializeGatewaysTable += InitializeGatewaysArray;
                projectMbs.GetConnectedGatewayIndex -= GetConnectedGatewayIndex;
                projectMbs.GetConnectedGatewayIndex += GetConnectedGatewayIndex;
            }
            else
            {
                projectBac = (JalvirixProjectBacnetIr)mproject;
                gateways = projectBac.Gateways;
                nodes = projectBac.Nodes;
                projectBac.InitializeGatewaysTable -= InitializeGatewaysArray;
                projectBac.InitializeGatewaysTable += InitializeGatewaysArray;
                projectBac.GetConnectedGatewayIndex -= GetConnectedGatewayIndex;
                projectBac.GetConnectedGatewayIndex += GetConnectedGatewayIndex;
            }
            

            // These must be assigned before InitializeGatewaysTable runs below, because it reads
            // commObject.Connected and GetConnectedGatewayIndex reads connectedDevice.
            commObject = mComm;
            connectedDevice = connDev;
            server = mServer;

            // Controls must exist before InitializeComms subscribes handlers that touch them and
            // before the grid is filled.
            InitializeComponent();

            InitializeComms();
            SetCustomToolTips();

            // DoubleBuffered is protected on DataGridView, so it is set through reflection; this
            // lets the grid repaint without flicker when its rows are cleared and rebuilt.
            dgv_sendReceive.GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(dgv_sendReceive, true, null);

            // Uses the OEM colour for selected rows in place of the designer's Highlight colour.
            dgv_sendReceive.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_sendReceive.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;

            InitializeGatewaysTable();

            JalvirixAnalytics.TrackScreen(Name);
        }

        #region Conections and Callbacks
        /// <summary>
        /// Unsubscribes before subscribing so that each handler is attached once, even when
        /// commObject outlives earlier forms that subscribed.
        /// </summary>
        private void InitializeComms()
        {
            commObject.ConnectionStablished -= CommStablishedConnection;
            commObject.IncrementSendData -= UpdateTransferPorgressBar;
            commObject.IncrementReceiveData -= UpdateReceptionProgressBar;

            commObject.ConnectionStablished += CommStablishedConnection;
            commObject.IncrementSendData += UpdateTransferPorgressBar;
            commObject.IncrementReceiveData += UpdateReceptionProgressBar;
        }

        /// <summary>
        /// A new connection changes commObject.Connected, which each row's buttons depend on, so
        /// the grid is rebuilt.
        /// </summary>
        private void CommStablishedConnection(object sender, EventArgs e)
        {
            InitializeGatewaysTable();
        }

        /// <summary>
        /// Replaces the field with a new MetroToolTip; later SetToolTip calls on the field go to
        /// this instance.
        /// </summary>
        private void SetCustomToolTips()
        {
            tt_sendReceive = new MetroFramework.Components.MetroToolTip();
        }
        #endregion

        #region Gateway Table
        /// <summary>
        /// Clears the grid and adds one row per gateway, in list order, so that row index equals
        /// gateway index; each row is built by the gateway from the connection state, nodes and
        /// brand list.
        /// </summary>
        public void InitializeGatewaysTable()
        {
            ClearRows();
            foreach (IsIrGateway gateway in gateways)
            {
                if(workingMode == IsIrGwWorkingMode.MODBUS)
                {
                    AddRow(gateway.GetSendReceiveRow(commObject.Connected, nodes,  projectMbs.mExternal.Brands));
                }
                else
                {
                    AddRow(gateway.GetSendReceiveRow(commObject.Connected, nodes, projectBac.mExternal.Brands));
                }                
            }
            
            // Column 5 is Column7 in the designer order; only BACnet mode relabels it as device
            // instance.
            if (workingMode == IsIrGwWorkingMode.BACNET)
            {
                dgv_sendReceive.Columns[5].HeaderText = MultiGateway.Resources.col_deviceInstance;
            }
        }

        private void InitializeGatewaysArray(object sender, EventArgs e)
        {
            InitializeGatewaysTable();
        }

        /// <summary>
        /// Answers the project's query for which gateway matches the connected device: the first
        /// gateway whose serial equals the device serial, else -1. With serials ["A", "", "B"] and
        /// device serial "B" the result is 2.
        /// </summary>
        private void GetConnectedGatewayIndex(object sender, ConnectedGwEventArgs e)
        {
            e.ConnectedGateway = -1;

            if (gateways.Any(x => x.Serial == connectedDevice.SerialNumber))
            {
                e.ConnectedGateway = gateways.FindIndex(x => x.Serial == connectedDevice.SerialNumber);
            }

            // Fallback for an unassigned single-gateway project: one gateway with an empty serial
            // and no match gives 0, so the lone configuration is treated as the connected one.
            if ((e.ConnectedGateway == -1) && (gateways.Count == 1) && String.IsNullOrEmpty(gateways[0].Serial))
            {
                e.ConnectedGateway = 0;
            }
        }

        /// <summary>
        /// Handles the two button columns by index: 8 is Column2 (transfer) and 9 is Column1 (save,
        /// hidden until toggled with Ctrl+Alt+D). RowIndex must be non-negative because header
        /// clicks report -1.
        /// </summary>
        private void dgv_sendReceive_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            if (dgv.Columns[e.ColumnIndex] is DataGridViewButtonColumn && e.RowIndex >= 0)
            {
                switch (e.ColumnIndex)
                {
                    case 8: //Transfer column
                        {
                            // The column type is checked first, but the cell is checked too, so a
                            // row that holds another cell type in this column ignores the click.
                            if (dgv.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewButtonCell)
                            {
                                // Recorded before the send so that CompleteSentOK knows which
                                // gateway to give the serial to.
                                selectedGateway = e.RowIndex;
                                SendGatewayConfig(e.RowIndex);
                                return;
                            }

                        }
                        break;
                    case 9: //Save column
                        {
                            if (dgv.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewButtonCell)
                            {
                                selectedGateway = e.RowIndex;
                                SaveGatewayConfig(e.RowIndex);
                            }
                        }
                        break;
                }
            }
        }

        #endregion

        #region Gateway config methods
        /// <summary>
        /// Runs the transfer as ordered stages, and each stage shows its progress in p_status. Any
        /// failure hides the panel and returns before the next stage, so nothing is sent unless the
        /// connection, project and serial checks all pass.
        /// </summary>
        private void SendGatewayConfig(int gwIndex)
        {
            
            //Generate file to send GW_XBL_CBJ

            if (gwIndex != -1)
            {
                // INIT shows the panel and hides all its children, and the stages then reveal
                // their own label and check mark in turn.
                UpdateSendReceiveStatus(SendStatusEnum.INIT);
                UpdateSendReceiveStatus(SendStatusEnum.CHECK_CONN_START);

                //Check connected Device
                string errorMessage;
                bool fwUpdateRequired;
                bool showMessage;
                // showMessage is false when CheckConnectedDevice already asked the user, so the
                // error is not shown twice.
                if (!CheckConnectedDevice(out errorMessage, out fwUpdateRequired, out showMessage))
                {
                    if(showMessage == true)
                    {
                        MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], errorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }                    
                    p_status.Visible = false;

                    // An older device firmware sets this flag; the firmware dialog runs and the
                    // owner is then asked to disconnect, since UpdateFirmware has closed the
                    // connection.
                    if (fwUpdateRequired)
                    {
                        UpdateFirmware();
                        DisconnectCallback?.Invoke(null, new EventArgs());
                    }                    
                    return;
                }
                UpdateSendReceiveStatus(SendStatusEnum.CHECK_CONN_END);
                UpdateSendReceiveStatus(SendStatusEnum.CHECK_PROJECT_START);

                //Check Project
                bool showWarning;
                string warningMessage;
                // The project check can pass and still return a warning; the user then chooses
                // with OK/Cancel whether to go on.
                if (!CheckProject(out errorMessage, out showWarning, out warningMessage))
                {
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], errorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    p_status.Visible = false;
                    return;
                }

                if (showWarning)
                {
                    if (MetroFramework.MetroMessageBox.Show(TopLevelControl, warningMessage + MultiGateway.Resources.message_continue, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) != DialogResult.OK)
                    {
                        p_status.Visible = false;
                        return;
                    }
                }

                //Check the GW Serial is not associated with another configuration
                if (!CheckGatewaysSerial(gwIndex, out showWarning, out warningMessage))
                {
                    if (showWarning)
                    {
                        if (MetroFramework.MetroMessageBox.Show(TopLevelControl, warningMessage + MultiGateway.Resources.message_continue, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) != DialogResult.OK)
                        {
                            p_status.Visible = false;
                            return;
                        }
                    }
                }

                UpdateSendReceiveStatus(SendStatusEnum.CHECK_PROJECT_END);
                UpdateSendReceiveStatus(SendStatusEnum.GENERATE_FILE_START);

                List<IrBrand> iBrands;
                if (workingMode == IsIrGwWorkingMode.MODBUS)
                {
                    iBrands = projectMbs.mExternal.Brands;
                }
                else
                {
                    iBrands = projectBac.mExternal.Brands;
                }

                //Generate file and send by protocol
                byte[] stream;
                // Two application names take the CBOR builder, which also needs the brand list;
                // every other name, including a null or empty one, takes GetFileToSend.
                if (!String.IsNullOrEmpty(connectedDevice.AppName))
                {
                    if (connectedDevice.AppName == "IS_IR_485_1_E" || connectedDevice.AppName == "IN485UNI001I100")
                    {
                        stream = gateways[gwIndex].GetFileToSendCBOR(out errorMessage, connectedDevice.AppName, iBrands);
                    }
                    else
                    {
                        stream = gateways[gwIndex].GetFileToSend(out errorMessage, connectedDevice.AppName);
                    }
                }
                else
                {
                    stream = gateways[gwIndex].GetFileToSend(out errorMessage, connectedDevice.AppName);
                }              

                // A null stream means generation failed, and errorMessage from the builder is
                // shown.
                if (stream != null)
                {
                    UpdateSendReceiveStatus(SendStatusEnum.GENERATE_FILE_END);
                    UpdateSendReceiveStatus(SendStatusEnum.SENDING_START);
                    SendConfigFile(stream);
                }
                else
                {
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], errorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    p_status.Visible = false;
                }

            }
            else
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], MultiGateway.Resources.message_gwNotExist, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                p_status.Visible = false;
            }
        }

        /// <summary>
        /// Delegates to the active project's CheckProject with index -1 and false. The
        /// ErrorCheckProject form returned by the call is not used here.
        /// </summary>
        private bool CheckProject(out string errorMessage, out bool showWarning, out string warningMessage)
        {
            ErrorCheckProject form;

            int index = -1;
            if (workingMode == IsIrGwWorkingMode.BACNET)
            {
                return projectBac.CheckProject(ref index, false, out form, out errorMessage, out showWarning, out warningMessage);
            }
            else
            {
                return projectMbs.CheckProject(ref index, false, out form, out errorMessage, out showWarning, out warningMessage);
            }            
        }

        /// <summary>
        /// Returns false, with a warning, if any gateway other than gwIndex carries the connected
        /// serial. Example: serials ["S1", "S2"] with device "S2" warns for gwIndex 0 and passes
        /// for gwIndex 1.
        /// </summary>
        private bool CheckGatewaysSerial(int gwIndex, out bool showWarning, out string warningMessage)
        {
            showWarning = false;
            warningMessage = "";
            if (gateways.Any(x => (x.Serial == connectedDevice.SerialNumber) && (gateways.IndexOf(x) != gwIndex)))
            {
                warningMessage = MultiGateway.Resources.message_configAlreadyAssociated;
                showWarning = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Looks up a local firmware file for the device's application name, through the active
        /// project's OTA server. If the file exists it runs the firmware transfer as a modal dialog
        /// and then disconnects, whether or not the transfer succeeded.
        /// </summary>
        private void UpdateFirmware()
        {
            RcfManager rcfManager;
            if (workingMode == IsIrGwWorkingMode.BACNET)
            {
                rcfManager = new RcfManager(projectBac.mExternal.OtaServer);
            }
            else
            {
                rcfManager = new RcfManager(projectMbs.mExternal.OtaServer);
            }

            if (rcfManager.GetFwFilePath(connectedDevice.AppName) != null)
            {                
                if (File.Exists(rcfManager.GetFwFilePath(connectedDevice.AppName)))
                {
                    // The firmware form is disposed by the using block once the dialog closes.
                    using (frmFirmware transferForm = new frmFirmware(commObject, connectedDevice, rcfManager.GetFwFilePath(connectedDevice.AppName), false, false, null, null))
                    {
                        transferForm.StartPosition = FormStartPosition.CenterParent;
                        transferForm.ShowDialog(this);

                        if (transferForm.DialogResult == DialogResult.OK)
                        {
                            MetroFramework.MetroMessageBox.Show(this, Properties.Resources.transfer_complete, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }

                        commObject.Disconnect();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the send may go on. With no device, no connection or an unknown device
        /// version it fails with a not-connected message. Otherwise it compares the device version
        /// with the local firmware version for that application: equal passes, and a difference
        /// asks for an update. If no local version is available it fails with the no-internet
        /// message.
        /// </summary>
        private bool CheckConnectedDevice(out string errorMessage, out bool fwUpdateRequired, out bool showMessage)
        {
            fwUpdateRequired = false;
            showMessage = true;

            if (connectedDevice == null || !commObject.Connected || connectedDevice.AppVersion == null)
            {
                errorMessage = MultiGateway.Resources.message_gwNotConnected;
                return false;
            }
            RcfManager rcfManager;
            if (workingMode == IsIrGwWorkingMode.BACNET)
            {
                rcfManager = new RcfManager(projectBac.mExternal.OtaServer);
            }
            else
            {
                rcfManager = new RcfManager(projectMbs.mExternal.OtaServer);
            }

            if (rcfManager.GetLocalFwVersion(out Version localGatewayVersion, connectedDevice.AppName))
            {
                // Version throws on a string it cannot parse. Versions compare by component, so
                // "1.2" is not equal to "1.2.0" and counts as lower.
                var gwVersion = new Version(connectedDevice.AppVersion);

                if (gwVersion == localGatewayVersion)
                {
                    errorMessage = "";
                    return true;
                }

                // Device older than local firmware. The two CBOR applications ask Yes/No: No
                // proceeds without an update, and Yes requests it. Other applications return the
                // message, and the caller shows it and runs the update.
                if (gwVersion < localGatewayVersion)
                {
                    errorMessage = MultiGateway.Resources.message_apiVersionHigher;

                    if (connectedDevice.AppName == "IS_IR_485_1_E" || connectedDevice.AppName == "IN485UNI001I100")
                    {
                        showMessage = false;

                        var result = MetroFramework.MetroMessageBox.Show(this, MultiGateway.Resources.message_apiVersionHigherUpdate, "", MessageBoxButtons.YesNo);

                        if (result.Equals(DialogResult.No))
                        {
                            errorMessage = "";
                            fwUpdateRequired = false;
                            return true;
                        }
                    }

                    fwUpdateRequired = true;
                    return false;
                }
                else
                {
                    // Device newer than local firmware. No update is requested. For the two CBOR
                    // applications, No proceeds and Yes aborts silently, because showMessage is
                    // false and the error is then not shown. Other applications abort with the
                    // message.
                    errorMessage = MultiGateway.Resources.message_apiVersionLower;

                    if (connectedDevice.AppName == "IS_IR_485_1_E" || connectedDevice.AppName == "IN485UNI001I100")
                    {
                        showMessage = false;

                        var result = MetroFramework.MetroMessageBox.Show(this, MultiGateway.Resources.message_apiVersionLowerUpdate, "", MessageBoxButtons.YesNo);

                        if (result.Equals(DialogResult.No))
                        {
                            errorMessage = "";
                            fwUpdateRequired = false;
                            return true;
                        }
                    }

                    return false;
                }
            }
            else
            {
                errorMessage = MultiGateway.Resources.message_noInternet;
                fwUpdateRequired = false;
                return false;
            }
        }

        /// <summary>
        /// Writes the gateway's CBOR configuration to a file chosen by the user. The brand list is
        /// passed only for the two CBOR applications and is null otherwise. Nothing is sent to the
        /// device.
        /// </summary>
        private void SaveGatewayConfig(int gwIndex)
        {
            List<IrBrand> brands = null;

            if (connectedDevice.AppName == "IS_IR_485_1_E" || connectedDevice.AppName == "IN485UNI001I100")
            {
                if (workingMode == IsIrGwWorkingMode.MODBUS)
                {
                    brands = projectMbs.mExternal.Brands;
                }
                else
                {
                    brands = projectBac.mExternal.Brands;
                }               
            }

            // The user picks the path before the stream is checked, so an empty stream is reported
            // only after a file name is chosen.
            if (gateways[gwIndex].GetCborFile(out var stream, connectedDevice.AppName, brands))
            {
                string path = "";

                string saveDialog = FileUtils.SaveFileDialog("", FileUtils.EDialogFilter.AllFiles, "Save file", true, "config_file");

                if (!string.IsNullOrEmpty(saveDialog))
                {
                    path = saveDialog;
                }
                else
                {
                    // Cancelling the dialog gives an empty string, and then nothing is written.
                    return;
                }

                if (stream == null || stream.Length == 0)
                {
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_unableGenerateXBL, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    p_status.Visible = false;
                    return;
                }

                File.WriteAllBytes(path, stream);
            }
        }
        #endregion

        #region Send responses
        /// <summary>
        /// Saves the project, sets the byte total and starts the asynchronous send; completion
        /// arrives through CompleteSentOK or CompleteSentNOK.
        /// </summary>
        private void SendConfigFile(byte[] stream)
        {
            SaveProject();

            // Must be set before SENDING_START, which uses it as the progress maximum and in the
            // byte label.
            TotalBytesSend = stream.Length;

            UpdateSendReceiveStatus(SendStatusEnum.GENERATE_FILE_END);
            UpdateSendReceiveStatus(SendStatusEnum.SENDING_START);

            // The keep-alive is stopped before the transfer begins.
            commObject.StopKeepAlive();

            // Removing first keeps one subscription per handler across repeated sends from the
            // same form.
            commObject.CompleteSentOK -= CompleteSentOK;
            commObject.CompleteSentNOK -= CompleteSentNOK;

            commObject.CompleteSentOK += CompleteSentOK;
            commObject.CompleteSentNOK += CompleteSentNOK;
            // The boolean passed to SendIsIrFile is true only for the two CBOR applications.
            if(connectedDevice.AppName == "IS_IR_485_1_E" || connectedDevice.AppName == "IN485UNI001I100")
            {
                commObject.SendIsIrFile(stream, true);
            }
            else
            {
                commObject.SendIsIrFile(stream, false);
            }            

            InitDiagnosticCallback?.Invoke(null, new EventArgs());
        }

        /// <summary>
        /// May run off the UI thread; the message box and the save run through Invoke, and the rest
        /// uses self-marshalling helpers.
        /// </summary>
        void CompleteSentOK(object sender, EventArgs e)
        {
            SetControlVisible(p_status, false);

            Invoke(new Action(() =>
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_transfer, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk))
            );

            DisconnectCallback.Invoke(null, new EventArgs());

            //Delete serial in use
            foreach (var x in gateways.Where(x => x.Serial == connectedDevice.SerialNumber))
            {
                x.Serial = "";
            }

            //New serial in use
            gateways[selectedGateway].Serial = connectedDevice.SerialNumber;

            Invoke(new Action(() =>
            {
                SaveProject();
            }));

            // Rebuilds the rows so that they show the new serial assignment.
            InitializeGatewaysTable();            
        }

        /// <summary>
        /// The sender carries a boxed DataSentError that is mapped to a message; any other value
        /// shows the unknown error. After the message the panel is hidden, the grid rebuilt and the
        /// owner asked to disconnect.
        /// </summary>
        void CompleteSentNOK(object sender, EventArgs e)
        {
            string messageError;

            switch ((DataSentError)sender)
            {
                case DataSentError.NOT_CONNECTED:
                    messageError = Resources.error_notConnected;
                    break;
                case DataSentError.READY_NOT_RECEIVED:
                    messageError = Resources.error_noReady;
                    break;
                case DataSentError.ERROR_TRANSFER:
                    messageError = Resources.error_transfer;
                    break;
                case DataSentError.OK_NOT_RECEIVED:
                    messageError = Resources.error_noOk;
                    break;
                default:
                    messageError = Resources.error_unknown;
                    break;
            }

            Invoke(new Action(() =>
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_errorTransfer + messageError, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }));

            SetControlVisible(p_status, false);

            InitializeGatewaysTable();

            DisconnectCallback.Invoke(null, new EventArgs());
        }
        #endregion        

        #region Functions
        private void SaveProject()
        {
            SaveProjectCallback.Invoke(null, new EventArgs());
        }

        /// <summary>
        /// Moves the status panel through its stages: each START shows its label in bold, and each
        /// END returns it to regular and shows a check mark. Update() repaints at once, because the
        /// checks run on the UI thread and would otherwise hold back painting until they finish.
        /// </summary>
        private void UpdateSendReceiveStatus(SendStatusEnum status)
        {
            switch (status)
            {
                case SendStatusEnum.INIT:
                    p_status.Visible = true;

                    foreach (Control c in p_status.Controls)
                    {
                        c.Visible = false;
                    }
                    break;
                case SendStatusEnum.CHECK_CONN_START:
                    l_checkConnected.Visible = true;
                    l_checkConnected.Font = new Font(l_checkConnected.Font, FontStyle.Bold);
                    l_checkConnected.Update();
                    break;

                case SendStatusEnum.CHECK_CONN_END:
                    l_checkConnected.Font = new Font(l_checkConnected.Font, FontStyle.Regular);
                    l_checkConnected.Update();

                    pb_checkConnected.BackgroundImage = IntesisImages.ConvertImageByOem(Properties.Resources.check_JALVIRIX, true);
                    pb_checkConnected.Visible = true;
                    pb_checkConnected.Update();
                    break;

                case SendStatusEnum.CHECK_PROJECT_START:
                    l_checkProject.Visible = true;
                    l_checkProject.Font = new Font(l_checkProject.Font, FontStyle.Bold);
                    l_checkProject.Update();
                    break;

                case SendStatusEnum.CHECK_PROJECT_END:
                    l_checkProject.Font = new Font(l_checkProject.Font, FontStyle.Regular);
                    l_checkProject.Update();

                    pb_checkProject.BackgroundImage = IntesisImages.ConvertImageByOem(Properties.Resources.check_JALVIRIX, true);
                    pb_checkProject.Visible = true;
                    pb_checkProject.Update();

                    // Resets the bar from any marquee style left by a previous transfer before the
                    // new progress begins.
                    pb_transferXBL.ProgressBarStyle = ProgressBarStyle.Continuous;
                    pb_transferXBL.Value = 0;
                    break;

                case SendStatusEnum.GENERATE_FILE_START:
                    l_checkGeneration.Visible = true;
                    l_checkGeneration.Font = new Font(l_checkGeneration.Font, FontStyle.Bold);
                    l_checkGeneration.Update();
                    l_bytesSent.Text = Resources.text_creatingConfigFile;
                    break;

                case SendStatusEnum.GENERATE_FILE_END:
                    l_checkGeneration.Font = new Font(l_checkGeneration.Font, FontStyle.Regular);
                    l_checkGeneration.Update();

                    pb_checkGeneration.Visible = true;
                    pb_checkGeneration.BackgroundImage = IntesisImages.ConvertImageByOem(Properties.Resources.check_JALVIRIX, true);
                    pb_checkGeneration.Update();
                    break;

                case SendStatusEnum.SENDING_START:
                    l_checkSending.Visible = true;
                    pb_checkGeneration.BackgroundImage = IntesisImages.ConvertImageByOem(Properties.Resources.check_JALVIRIX, true);
                    pb_transferXBL.Visible = true;
                    l_checkSending.Font = new Font(l_checkGeneration.Font, FontStyle.Bold);
                    l_checkSending.Update();

                    // Rebuilds the rows as disconnected so that their buttons reflect no
                    // connection while the transfer runs.
                    DisableButtonsDgv();

                    pb_transferXBL.Value = 0;
                    // Each send event adds one 1024-byte step: with 5000 bytes the bar reaches its
                    // maximum after about five events.
                    pb_transferXBL.Maximum = TotalBytesSend;
                    pb_transferXBL.Step = 1024;

                    l_transfering.Text = Properties.Resources.transfer_process;
                    l_transfering.Visible = true;
                    l_bytesSent.Visible = true;
                    l_bytesSent.Text = Properties.Resources.transfer_bytesSent + " 0 / " + TotalBytesSend.ToString();
                    break;

                default:                    
                    break;
            }
        }

        /// <summary>
        /// Same rebuild as InitializeGatewaysTable, but each row is built with the connection flag
        /// false.
        /// </summary>
        private void DisableButtonsDgv()
        {
            ClearRows();
            foreach (IsIrGateway gateway in gateways)
            {
                if (workingMode == IsIrGwWorkingMode.MODBUS)
                {
                    AddRow(gateway.GetSendReceiveRow(false, nodes, projectMbs.mExternal.Brands));
                }
                else
                {
                    AddRow(gateway.GetSendReceiveRow(false, nodes, projectBac.mExternal.Brands));
                }
            }
        }
        #endregion

        #region ProgBarLoad
        private delegate void StartMarqueeProgressBarCallback();
        /// <summary>
        /// Switches the bar to marquee while the device checks the file, since no byte count is
        /// reported then; it re-invokes itself on the UI thread if needed.
        /// </summary>
        public void StartMarqueeProgressBar()
        {
            if (pb_transferXBL.InvokeRequired)
            {
                StartMarqueeProgressBarCallback d = new StartMarqueeProgressBarCallback(StartMarqueeProgressBar);
                Invoke(d, new object[] { });
            }
            else
            {
                pb_transferXBL.Value = 20;
                pb_transferXBL.ProgressBarStyle = ProgressBarStyle.Marquee;
                pb_transferXBL.MarqueeAnimationSpeed = 30;
                pb_transferXBL.Enabled = true;
                pb_transferXBL.Update();
            }
        }

        private delegate void IncrementProgressBarCallback(MetroFramework.Controls.MetroProgressBar pb);
        /// <summary>
        /// Adds one Step (set to 1024 at SENDING_START) to the bar on the UI thread; the byte count
        /// in the event is shown by the label, not used for the bar position.
        /// </summary>
        public void IncrementProgressBar(MetroFramework.Controls.MetroProgressBar pb)
        {
            if (pb.InvokeRequired)
            {
                IncrementProgressBarCallback d = new IncrementProgressBarCallback(IncrementProgressBar);
                Invoke(d, new object[] { pb });
            }
            else
            {

                pb.Increment(pb.Step);
                pb.Update();
            }
        }

        /// <summary>
        /// The sender carries "received;total" bytes of a reception, as for the single gateway
        /// (frmSendSingle): the bar takes the total as its maximum and moves one step per event,
        /// and the label shows the count.
        /// </summary>
        private void UpdateReceptionProgressBar(object s, EventArgs e)
        {
            string[] parts = s.ToString().Split(';');
            int bytesReceived = Convert.ToInt32(parts[0]);
            int bytesTotal = Convert.ToInt32(parts[1]);
            // Clamped so that the label never shows more bytes than the total.
            if (bytesReceived > bytesTotal)
            {
                bytesReceived = bytesTotal;
            }

            // Adjusts the maximum only when the total differs, marshalling the change to the bar's
            // thread. Example: "3072;8192" sets the maximum to 8192 and the label to 3072 / 8192.
            if (bytesTotal != pb_transferXBL.Maximum)
            {
                Action setMaximum = () => pb_transferXBL.Maximum = bytesTotal;
                if (pb_transferXBL.InvokeRequired)
                {
                    pb_transferXBL.Invoke(setMaximum);
                }
                else
                {
                    setMaximum();
                }
            }

            IncrementProgressBar(pb_transferXBL);

            SetTextInLabel(l_bytesSent, Properties.Resources.text_lb_bytesSent + bytesReceived.ToString() + " / " + bytesTotal.ToString(), l_bytesSent.Font, l_bytesSent.ForeColor);

            if (bytesReceived == bytesTotal)
            {
                SetTextInLabel(l_transfering, Properties.Resources.text_lb_transfering, l_transfering.Font, l_transfering.ForeColor);
            }
        }

        /// <summary>
        /// The sender is the running count of bytes sent, clamped to TotalBytesSend. Reaching the
        /// total marks the transfer complete.
        /// </summary>
        private void UpdateTransferPorgressBar(object s, EventArgs e)
        {
            int val = Convert.ToInt32(s);
            if (val > TotalBytesSend)
            {
                val = TotalBytesSend;
            }


            IncrementProgressBar(pb_transferXBL);

            SetTextInLabel(l_bytesSent, Properties.Resources.transfer_bytesSent + " " + val.ToString() + " / " + TotalBytesSend.ToString(), l_bytesSent.Font, l_bytesSent.ForeColor);

            if (val == TotalBytesSend)
            {
                SetTextInLabel(l_transfering, Properties.Resources.transfer_complete, l_transfering.Font, l_transfering.ForeColor);

                // If commObject still reports sending after the last byte, the device is still
                // processing, so the label and marquee show a checking state and the byte count is
                // hidden.
                if (commObject.IsSendingData)
                {
                    SetTextInLabel(l_transfering, Resources.message_checkingConfigFile, l_transfering.Font, l_transfering.ForeColor);
                    StartMarqueeProgressBar();
                    SetControlVisible(l_bytesSent, false);

                    // Pumps pending messages so that the label and marquee change paint before
                    // this handler returns.
                    Application.DoEvents();
                }
            }
        }

        public int TotalBytesSend { get; set; }
        public int TotalBytesRecieve { get; set; }
        #endregion

        #region KeyActions
        /// <summary>
        /// KeyPreview is enabled on the form, so this sees keys before the grid does. Ctrl+Alt+D
        /// toggles the visibility of the save column.
        /// </summary>
        private void frmSendMulti_KeyDown(object sender, KeyEventArgs e)
        {
            //This code displays additional buttons in the Table.
            if (e.Control && e.Alt && e.KeyCode == Keys.D)
            {
                dgv_sendReceive.Columns[9].Visible = !dgv_sendReceive.Columns[9].Visible; //SAVE FILE
            }
        }

        private void dgv_sendReceive_KeyDown(object sender, KeyEventArgs e)
        {

        }
        #endregion

        #region UpdateConnDevice
        /// <summary>
        /// Replaces the device used by the version checks and serial matching, for example after a
        /// reconnect; the grid is not rebuilt here.
        /// </summary>
        internal void InitializeConnectedDevice(DiscoveredDevice connectedDevice)
        {
            this.connectedDevice = connectedDevice;
        }
        #endregion

        #region Thread safe methods
        private delegate void SetControlVisibleCallback(Control ctrl, bool visible);
        /// <summary>
        /// Each helper below re-invokes itself synchronously through the form's Invoke when called
        /// off the control's thread, and otherwise acts directly. This is what lets comm event
        /// handlers touch controls.
        /// </summary>
        public void SetControlVisible(Control ctrl, bool visible)
        {
            if (ctrl.InvokeRequired)
            {
                SetControlVisibleCallback d = new SetControlVisibleCallback(SetControlVisible);
                Invoke(d, new object[] { ctrl, visible });
            }
            else
            {
                ctrl.Visible = visible;
            }
        }

        private delegate void SetTextInLabelCallback(Control l, string text, Font f, Color c);
        /// <summary>
        /// Font is set before text, and Update() repaints the label at once.
        /// </summary>
        private void SetTextInLabel(Control ctrl, string text, Font f, Color c)
        {
            if (ctrl.InvokeRequired)
            {
                SetTextInLabelCallback d = new SetTextInLabelCallback(SetTextInLabel);
                Invoke(d, new object[] { ctrl, text, f, c });
            }
            else
            {
                ctrl.Font = f;
                ctrl.Text = text;
                ctrl.Update();
            }
        }

        private delegate void AddRowCallback(DataGridViewRow row);
        /// <summary>
        /// Used by both grid rebuilds; rows must be added in gateway order to keep row index equal
        /// to gateway index.
        /// </summary>
        public void AddRow(DataGridViewRow row)
        {
            if (dgv_sendReceive.InvokeRequired)
            {
                AddRowCallback d = new AddRowCallback(AddRow);
                Invoke(d, new object[] { row });
            }
            else
            {
                dgv_sendReceive.Rows.Add(row);
            }
        }

        private delegate void ClearRowsCallback();
        public void ClearRows()
        {
            if (dgv_sendReceive.InvokeRequired)
            {
                ClearRowsCallback d = new ClearRowsCallback(ClearRows);
                Invoke(d, new object[] { });
            }
            else
            {
                dgv_sendReceive.Rows.Clear();
            }
        }

        #endregion
    }
}
