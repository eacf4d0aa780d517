/*
 * A Windows Forms dialog for commissioning DALI lines: it keeps its own copies of the caller's
 * ports, plus one list each of scanned control gear, scanned instances and scanned input short
 * addresses for every port, and shows them in three grids. Scan results reach the form through
 * handlers such as ScannedECG, ScanECGFinished, ScanInstancesFinished and ScanFailed, and these
 * may run off the UI thread, so grid and label changes go through helpers that Invoke or
 * BeginInvoke onto the form's thread. On load the form fills the tables, selects the first port
 * and suspends the gateway's internal traffic, keeping the previous traffic settings in fields so
 * EnableDisableComms(false) can restore them. When the view is not ECG-only, a finished ECG scan
 * starts an instance scan on the same port.
 */
using QuameTix.Protocols.DALI.External.Comissioning;
using QuameTix.Protocols.DALI.Inputs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmDiscoverDali : MetroFramework.Forms.MetroForm
    {
        #region Constants
        /// <summary>
        /// Column indexes into dgv_ecgList; they are plain positions, so they must match the column
        /// order set up by InitializeComponent.
        /// </summary>
        private const int COL_ECG_ADDRESS = 1;
        private const int COL_ECG_GET = 4;
        private const int COL_ECG_SET = 5;
        private const int COL_ECG_WINK = 6;
        private const int COL_ECG_STATUS = 7;

        /// <summary>
        /// Column indexes into the instance grid, with the same positional dependence on the
        /// designer's column order.
        /// </summary>
        private const int COL_INST_IDIDX = 1;
        private const int COL_INST_INSTIDX = 2;
        private const int COL_INST_GET = 6;
        private const int COL_INST_SET = 7;
        private const int COL_INST_IDENTIFY = 8;
        private const int COL_INST_CALIBRATION = 9;
        private const int COL_INST_STATUS = 10;

        /// <summary>
        /// Column indexes into dgv_scanList; COL_SCAN_RESET is the checkbox column that
        /// NewRtFeaturesVisualization shows or hides.
        /// </summary>
        private const int COL_SCAN_SA = 0;
        private const int COL_SCAN_RA = 1;
        private const int COL_SCAN_TYPE = 3;
        private const int COL_SCAN_RESET = 5;
        private const int COL_SCAN_WINK = 6;

        /// <summary>
        /// Timeouts named in milliseconds, e.g. 15000 is fifteen seconds for a configuration read
        /// or a wink.
        /// </summary>
        private const int TOUT_MS_GETCFG = 15000;
        private const int TOUT_MS_GETTYPE = 5000;
        private const int TOUT_MS_CHGADDR = 10000;
        private const int TOUT_MS_WINK = 15000;
        private const int TOUT_MS_RESET = 5000;

        /// <summary>
        /// 64 matches the DALI short address range 0 to 63 for control gear.
        /// </summary>
        private const int MAX_ECG_UNITS = 64;
        private const int MAX_INPUT_DEVICE_UNITS = 256;
        private const int MAX_INPUT_PER_SENSOR = 10;
        #endregion

        #region Variables
        public bool NeedInitializeSignals
        {
            get
            {
                return _needInitializeSignals;
            }
        }

        /// <summary>
        /// Returns the list built in the constructor from new DaliPort objects, not the list the
        /// caller passed in.
        /// </summary>
        public List<DaliPort> PortList { get => _portList; }

        private DaliComm _daliComm;
        /// <summary>
        /// Each outer list holds one inner list per entry of _portList, in the same order, so
        /// _selectedPort indexes all three and the port list alike.
        /// </summary>
        private List<List<DaliScannedECG>> _scannedECGs;
        private List<List<DaliScannedInstance>> _scannedInstances;
        private List<List<DaliInputScanSA>> _scannedInputSA;
        private List<DaliPort> _portList;
        private DaliScannedECG _oldChgECG;

        private DaliScannedInstance _oldChgInstance;

        private int _newSA;

        /// <summary>
        /// Index into _portList and into the three scan collections; it starts at 0, which is the
        /// port the form selects on load.
        /// </summary>
        private int _selectedPort;

        private bool _needInitializeSignals;
        private bool _isSetAddress;
        private bool _isSetGetConfig;
        private bool _isSetSAInst;
        private bool _isGetInst;

        // Variables to disable communications
        private bool _commsEnabled;
        /// <summary>
        /// Together with _commsEnabled, this holds the traffic settings returned by
        /// DisableInternalTraffic, so they can be handed back to EnableInternalTraffic.
        /// </summary>
        private int _debugLevel;
        private VisualitzationMode _visualizationMode;
        private bool revertAddressWink = false;
        private bool isConnected;

        private bool _enabled301_302;
        private bool _enableRtFeatures;

        private bool automaticChecking;
        #endregion

        #region Controls
        protected internal System.ComponentModel.IContainer components;
        private TransparentPanel p_discover;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        protected internal DataGridViewButtonColumn dataGridViewButtonColumn1;
        protected internal DataGridViewButtonColumn dataGridViewButtonColumn2;
        protected internal DataGridViewButtonColumn dataGridViewButtonColumn3;
        protected internal DataGridViewButtonColumn dataGridViewButtonColumn4;
        protected internal MetroFramework.Components.MetroToolTip tt_discoverDALI;
        protected internal Panel panel6;
        public ComboBoxEx cb_channelSelector;
        protected internal Panel p_top;
        private JalvirixButton b_addrAll;
        public DataGridView dgv_scanList;
        private JalvirixButton b_deleteAddrAll;
        public DataGridView dgv_inputDevList;
        private TableLayoutPanel tlp_discoverDALI;
        private Panel p_ecgAssigned;
        public DataGridView dgv_ecgList;
        private Panel p_instanceAssigned;
        protected internal Panel panel4;
        private Panel p_scanECG;
        private SplitContainer sc_split;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel p_channelSelect;
        private Panel p_scanMode;
        private JalvirixRadioButton rb_scanECG;
        private JalvirixRadioButton rb_scanBoth;
        private JalvirixRadioButton rb_scanInstances;
        protected internal Panel panel3;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixButton b_linkECG;
        private JalvirixButton b_unlinkECG;
        private JalvirixLabel l_configuredScan;
        private JalvirixLabel l_configuredECG;
        private JalvirixButton b_scan;
        private JalvirixButton b_sendECGConfig;
        private JalvirixButton b_getECGConfig;
        private JalvirixButton b_ECGStatus;
        private JalvirixButton b_linkMultiECG;
        private JalvirixLabel l_countECG;
        private JalvirixCheckBox cb_hideLinkECGs;
        private JalvirixLabel l_countScanned;
        private JalvirixLabel l_channelTitle;
        private JalvirixLabel label66;
        private JalvirixLabel l_countInstances;
        private JalvirixLabel l_configuredInst;
        private JalvirixButton b_linkMultiInstance;
        private JalvirixButton b_unlinkInstance;
        private JalvirixButton b_linkInstance;
        private JalvirixButton b_addDEBUGDevices;
        private JalvirixButton b_sendInstanceConfig;
        private JalvirixButton b_getInstanceConfig;
        private JalvirixButton b_InstanceStatus;
        private JalvirixLabel metroLabel1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private DataGridViewTextBoxColumn Column8;
        private DataGridViewTextBoxColumn Column9;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private DataGridViewTextBoxColumn Column10;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private DataGridViewButtonColumn dataGridViewButtonColumn5;
        private DataGridViewButtonColumn dataGridViewButtonColumn6;
        private DataGridViewButtonColumn dataGridViewButtonColumn7;
        private DataGridViewButtonColumn Column11;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private JalvirixLabel lbl_pending;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private DataGridViewTextBoxColumn AdditionalTypesEcg;
        private DataGridViewButtonColumn Column4;
        private DataGridViewButtonColumn Column5;
        private DataGridViewButtonColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn Column7;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private DataGridViewTextBoxColumn AdditionalTypesScan;
        private DataGridViewCheckBoxColumn IDToReset;
        private DataGridViewButtonColumn Column3;
        private JalvirixCheckBox cb_selectionAllReset;
        private JalvirixButton b_resetID;
        private Panel p_winkIdentify;
        private JalvirixRadioButton rb_identify;
        private JalvirixRadioButton rb_wink;
        private JalvirixLabel jalvirixLabel1;
        #endregion

        #region Delegates

        /// <summary>
        /// Called from a worker thread, it sends itself to the UI thread with a blocking Invoke and
        /// sets the text there; on the UI thread it sets the text directly.
        /// </summary>
        private void SetTextInLabel(Control ctrl, string text)
        {
            if (ctrl.InvokeRequired)
            {
                SetTextInLabelCallback d = new SetTextInLabelCallback(SetTextInLabel);
                this.Invoke(d, new object[] { ctrl, text });
            }
            else
            {
                ctrl.Text = text;
            }
        }

        /// <summary>
        /// Clears every row, marshalling a call from another thread onto the UI thread
        /// synchronously, as SetTextInLabel does.
        /// </summary>
        public void ClearDataGridViewRows(DataGridView dgv)
        {
            if (dgv.InvokeRequired)
            {
                ClearDataGridViewRowsCallback d = new ClearDataGridViewRowsCallback(ClearDataGridViewRows);
                this.Invoke(d, new object[] { dgv });
            }
            else
            {
                dgv.Rows.Clear();
            }
        }

        /// <summary>
        /// Sets both Enabled and Visible at once, using a blocking Invoke when it is called off the
        /// UI thread.
        /// </summary>
        private void SetControlProperties(Control ctrl, bool enabled, bool visible)
        {
            if (ctrl.InvokeRequired)
            {
                SetControlPropertiesCallback d = new SetControlPropertiesCallback(SetControlProperties);
                this.Invoke(d, new object[] { ctrl, enabled, visible });
            }
            else
            {
                ctrl.Enabled = enabled;
                ctrl.Visible = visible;
            }
        }

        /// <summary>
        /// Enables or disables a control and leaves its visibility as it is.
        /// </summary>
        private void SetControlProperties(Control ctrl, bool enabled)
        {
            if (ctrl.InvokeRequired)
            {
                this.Invoke((Action)(() => ctrl.Enabled = enabled));
            }
            else
            {
                ctrl.Enabled = enabled;
            }
        }

        /// <summary>
        /// Changes only the ReadOnly flag of column 0; the other columns keep their own setting.
        /// </summary>
        private void SetColumnProperties(DataGridView dgv, bool readOnly)
        {
            if (dgv.InvokeRequired)
            {
                SetColumnPropertiesCallback d = new SetColumnPropertiesCallback(SetColumnProperties);
                this.Invoke(d, new object[] { dgv, readOnly });
            }
            else
            {
                dgv.Columns[0].ReadOnly = readOnly;
            }
        }

        /// <summary>
        /// Always queues the add with BeginInvoke, even on the UI thread, so the row shows up later
        /// and the caller does not wait for it; a grid with no columns yet gets no row.
        /// </summary>
        public void AddRowInDataGridView(DataGridView dgv, DataGridViewRow dgvRow)
        {
            this.BeginInvoke((MethodInvoker)delegate ()
            {
                if (dgv.ColumnCount > 0)
                {
                    dgv.Rows.Add(dgvRow);
                }
            });
        }

        /// <summary>
        /// The null check runs inside the queued delegate, so a null row is simply ignored when the
        /// delegate executes.
        /// </summary>
        public void SelectRowInDataGridView(DataGridViewRow dgvRow)
        {
            this.BeginInvoke((MethodInvoker)delegate ()
            {
                if (dgvRow != null)
                {
                    dgvRow.Selected = true;
                }
            });
        }

        /// <summary>
        /// Queued like AddRowInDataGridView, so rows added by adds queued before this call are
        /// deselected too.
        /// </summary>
        public void DiselectAllRows(DataGridView dgv)
        {
            this.BeginInvoke((MethodInvoker)delegate ()
            {
                if (dgv != null)
                {
                    foreach (DataGridViewRow row in dgv.Rows)
                    {
                        row.Selected = false;
                    }
                }
            });
        }

        /// <summary>
        /// Same behaviour as ClearDataGridViewRows: a synchronous clear on the UI thread.
        /// </summary>
        public void ClearRowsInDatagridview(DataGridView dgv)
        {
            if (dgv.InvokeRequired)
            {
                ClearRowsInDatagridviewCallback d = new ClearRowsInDatagridviewCallback(ClearRowsInDatagridview);
                this.Invoke(d, new object[] { dgv });
            }
            else
            {
                dgv.Rows.Clear();
            }
        }

        /// <summary>
        /// Writes into a cell synchronously; rowIndex and cellIndex must be valid positions in the
        /// grid when the write runs.
        /// </summary>
        public void UpdateCellWithValue(DataGridView dgv, int rowIndex, int cellIndex, string value)
        {
            if (dgv.InvokeRequired)
            {
                UpdateCellWithValueCallback d = new UpdateCellWithValueCallback(UpdateCellWithValue);
                this.Invoke(d, new object[] { dgv, rowIndex, cellIndex, value });
            }
            else
            {
                dgv.Rows[rowIndex].Cells[cellIndex].Value = value;
            }
        }

        /// <summary>
        /// The removal is queued, so rowIndex is resolved only when the delegate runs; adds or
        /// removes queued before it shift which row it hits.
        /// </summary>
        public void RemoveThisRowIndex(DataGridView dgv, int rowIndex)
        {
            this.BeginInvoke((MethodInvoker)delegate ()
            {
                dgv.Rows.RemoveAt(rowIndex);
            });
        }

        /// <summary>
        /// Unlike AddRowInDataGridView this runs synchronously, and it also skips grids that have
        /// no columns.
        /// </summary>
        public void InsertRowInDataGridView(DataGridView dgv, DataGridViewRow dgvRow, int position)
        {
            if (dgv.InvokeRequired)
            {
                InsertRowInDataGridViewCallback d = new InsertRowInDataGridViewCallback(InsertRowInDataGridView);
                this.Invoke(d, new object[] { dgv, dgvRow, position });
            }
            else
            {
                if (dgv.ColumnCount > 0)
                {
                    dgv.Rows.Insert(position, dgvRow);
                }
            }
        }

        #endregion

        /// <summary>
        /// Sets the owner and all state before InitializeComponent, copying each port into a new
        /// DaliPort and creating one empty scan list per port in each of the three collections so
        /// that their indexes line up with _portList.
        /// </summary>
        public frmDiscoverDali(DaliComm daliComm, List<DaliPort> allPorts, bool connected, bool enabled301_302, bool enableRtFeatures)
        {
            this.Owner = Program.GetMainForm();
            _visualizationMode = VisualitzationMode.BOTH;

            this.isConnected = connected;

            _enabled301_302 = enabled301_302;
            _enableRtFeatures = enableRtFeatures;

            _portList = new List<DaliPort>();
            foreach (DaliPort port in allPorts)
            {
                DaliPort newPort = new DaliPort(port);
                _portList.Add(newPort);
            }
            _daliComm = daliComm;
            _scannedECGs = new List<List<DaliScannedECG>>();
            _scannedInstances = new List<List<DaliScannedInstance>>();
            _scannedInputSA = new List<List<DaliInputScanSA>>();
            for (int i = 0; i < _portList.Count; i++)
            {
                List<DaliScannedECG> tempScannedECGs = new List<DaliScannedECG>();
                _scannedECGs.Add(tempScannedECGs);

                List<DaliScannedInstance> tempScannedInstance = new List<DaliScannedInstance>();
                _scannedInstances.Add(tempScannedInstance);

                List<DaliInputScanSA> tempScannedInputSA = new List<DaliInputScanSA>();
                _scannedInputSA.Add(tempScannedInputSA);
            }

            InitializeComponent();

            JalvirixAnalytics.TrackScreen(this.Name);
        }

        

        /// <summary>
        /// Load sets the tab order, fits the layout to the number of ports and to the RT features,
        /// fills the three tables and then suspends the gateway's internal traffic while the dialog
        /// is open.
        /// </summary>
        private void frmDiscoverDALI_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            // With a single port the channel selector is hidden and the title names that port's
            // type instead.
            if (_portList.Count < 2)
            {
                p_channelSelect.Visible = false;
                l_channelTitle.Text = string.Format(Comissioning.Resources.text_channelCommissioning, JalvirixDali.GetPortTypeString((DaliPortType)_portList[0].ChannelID).ToString());
            }

            // Wink or identify controls are set up first, and the wink view is then changed only
            // when RT features are enabled.
            NewRtFeaturesVisualization();
            if (_enableRtFeatures)
            {
                ChangeWinkVisualization(false);
            }

            SetCustomTooltips();
            SetOEMResources();
            CreateHandlers();
            l_configuredECG.Text = Resources.discover_l_statusECG;
            l_configuredInst.Text = Resources.discover_l_statusInstances;
            l_configuredScan.Text = Resources.discover_l_statusScan;

            SetVisibleLabelPending();

            // Fills the tables before cb_channelSelector gets its index, so the first fill uses
            // _selectedPort, which is still 0.
            LoadECGListInTable(-1);
            LoadInputDeviceListInTable();
            LoadScannedDevicesInTable(_selectedPort, -1);

            cb_channelSelector.SelectedIndex = 0;
            // The communication object is pointed at the type string of the first port, matching
            // selector index 0.
            _daliComm.PortString = JalvirixDali.GetPortTypeString((DaliPortType)_portList[0].ChannelID);

            EnableDisableComms(true); //Disable all internal communications from the box

            // Columns 3 of the ECG grid and 4 of the scan grid are visible only with RT features.
            dgv_ecgList.Columns[3].Visible = _enableRtFeatures;
            dgv_scanList.Columns[4].Visible = _enableRtFeatures;
        }

        private void NewRtFeaturesVisualization()
        {
            // The wink or identify panel, the reset checkbox column, the reset button and the
            // select-all reset box are all tied to the same RT flag.
            p_winkIdentify.Visible = _enableRtFeatures;
            // The reset checkbox column exists only with RT features.
            dgv_scanList.Columns[COL_SCAN_RESET].Visible = _enableRtFeatures;
            b_resetID.Visible = _enableRtFeatures;
            cb_selectionAllReset.Visible = _enableRtFeatures;
        }

        private void SetVisibleLabelPending()
        {
            // Pending changes exist if any instance of any input device on any port is
            // ModifiedToSend; only when none is does it go on to check every ECG of every port.
            bool changesPending = _portList.Any(x => x.InputDeviceList.Any(y => y.Instances.Any(z => z.ModifiedToSend)));
            if (changesPending)
                changesPending = true;
            else
                changesPending = _portList.Any(x => x.EcgList.Any(y => y.ModifiedToSend));
            // For example, one ECG marked ModifiedToSend on the second port with no modified
            // instances anywhere still shows the label.
            lbl_pending.Visible = changesPending;
        }


        private void SetOEMResources()
        {
            // Both the rows-default and the default cell style get the colour, so selected rows
            // show the corporate colour whichever style applies.
            dgv_ecgList.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_ecgList.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;

            dgv_inputDevList.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_inputDevList.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;

            dgv_scanList.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_scanList.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }


        /// <summary>
        /// With true, the current traffic settings are read into _commsEnabled and _debugLevel
        /// through the out parameters before traffic is turned off; with false, those saved values
        /// are sent back. Calling false with no earlier true sends the field values false and 0
        /// instead.
        /// </summary>
        private void EnableDisableComms(bool disableTraffic)
        {
            if (disableTraffic)
            {
                _commsEnabled = false;
                _debugLevel = 0;
                _daliComm.DisableInternalTraffic(out _commsEnabled, out _debugLevel);
            }
            else
            {
                _daliComm.EnableInternalTraffic(_commsEnabled, _debugLevel);
            }
        }

        private void SetCustomTooltips()
        {
            // The three scan-mode radio buttons share one tooltip text.
            tt_discoverDALI.SetToolTip(this.rb_scanECG, Resources.tt_disc_rb_visualization);
            tt_discoverDALI.SetToolTip(this.rb_scanInstances, Resources.tt_disc_rb_visualization);
            tt_discoverDALI.SetToolTip(this.rb_scanBoth, Resources.tt_disc_rb_visualization);

            tt_discoverDALI.SetToolTip(this.b_ECGStatus, Properties.Resources.tooltip_dl_b_ECGStatus);
            tt_discoverDALI.SetToolTip(this.b_getECGConfig, Properties.Resources.tooltip_dl_b_getECGConfig);
            tt_discoverDALI.SetToolTip(this.b_sendECGConfig, Properties.Resources.tooltip_dl_b_sendECGConfig);

            tt_discoverDALI.SetToolTip(this.b_InstanceStatus, Resources.tt_disc_b_InstanceStatus);
            tt_discoverDALI.SetToolTip(this.b_getInstanceConfig, Resources.tt_disc_b_getInstanceConfig);
            tt_discoverDALI.SetToolTip(this.b_sendInstanceConfig, Resources.tt_disc_b_sendInstanceConfig);

            tt_discoverDALI.SetToolTip(this.b_linkECG, Properties.Resources.tooltip_dl_b_link);
            tt_discoverDALI.SetToolTip(this.b_unlinkECG, Properties.Resources.tooltip_dl_b_unlink);
            tt_discoverDALI.SetToolTip(this.b_linkMultiECG, Properties.Resources.tooltip_dl_b_linkMulti);

            tt_discoverDALI.SetToolTip(this.b_linkInstance, Resources.tt_disc_b_linkInstance);
            tt_discoverDALI.SetToolTip(this.b_unlinkInstance, Resources.tt_disc_b_unlinkInstance);
            tt_discoverDALI.SetToolTip(this.b_linkMultiInstance, Resources.tt_disc_b_linkMultiInstance);

            tt_discoverDALI.SetToolTip(this.b_scan, Properties.Resources.tooltip_dl_b_scan);
            tt_discoverDALI.SetToolTip(this.cb_hideLinkECGs, Properties.Resources.tooltip_dl_cb_hideLinkECGs);

            tt_discoverDALI.SetToolTip(this.b_save, Properties.Resources.tooltip_b_save);
            tt_discoverDALI.SetToolTip(this.b_cancel, Properties.Resources.tooltip_b_cancel);

            tt_discoverDALI.SetToolTip(this.b_resetID, Resources.tt_b_resetID);
            tt_discoverDALI.SetToolTip(this.cb_selectionAllReset, Resources.tt_cb_selectionAllReset);
            tt_discoverDALI.SetToolTip(this.rb_wink, Resources.tt_rb_wink);
            tt_discoverDALI.SetToolTip(this.rb_identify, Resources.tt_rb_identify);
        }

        /// <summary>
        /// Ends the ECG phase of a scan: unless the view is ECG-only, it starts an instance scan on
        /// the same port and leaves the controls disabled until ScanInstancesFinished runs; if that
        /// scan cannot start, it shows a message and turns the scan controls back on.
        /// </summary>
        private void ScanECGFinished(object sender, EventArgs e)
        {
            if (_visualizationMode != VisualitzationMode.ECG)
            {
                //It was checking for instances after the scanning devices is completed
                if (!_daliComm.StartScanInstance((DaliPortType)_portList[_selectedPort].ChannelID))
                {
                    MetroFramework.MetroMessageBox.Show(this, Resources.msg_cms_unableStartSCAN, "",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                    EnableAllForScanning(true, true, true);
                }
            }
            else
            {
                // In ECG-only mode the scan is over here, so controls, status text and counts are
                // restored at once.
                EnableAllForScanning(true, true, true);
                SetTextInLabel(this.l_configuredScan, Resources.discover_l_statusScan);
                SetTextInLabel(this.l_countScanned, GetScannedCountString(_scannedECGs[_selectedPort], _scannedInstances[_selectedPort]));
            }
        }

        /// <summary>
        /// Last step of a chained scan: it turns scanning controls back on, resets the status
        /// label, refreshes the ECG and instance counts for the current port, and clears
        /// _isGetInst.
        /// </summary>
        private void ScanInstancesFinished(object sender, EventArgs e)
        {

            EnableAllForScanning(true, true, true);
            SetTextInLabel(this.l_configuredScan, Resources.discover_l_statusScan);
            SetTextInLabel(this.l_countScanned, GetScannedCountString(_scannedECGs[_selectedPort], _scannedInstances[_selectedPort]));
            _isGetInst = false;
        }

        /// <summary>
        /// The gateway refused a scan command: the window leaves its scanning state as when a scan
        /// cannot start.
        /// </summary>
        private void ScanFailed(object sender, EventArgs e)
        {
            // Only the ECGs scanned on the current port are dropped; instances already scanned for
            // it remain in _scannedInstances.
            _scannedECGs[_selectedPort] = new List<DaliScannedECG>();
            LoadScannedDevicesInTable(_selectedPort, -1);
            EnableAllForScanning(true, true, true);
            SetTextInLabel(this.l_configuredScan, Resources.discover_l_statusScan);
            SetTextInLabel(this.l_countScanned, GetScannedCountString(_scannedECGs[_selectedPort], _scannedInstances[_selectedPort]));
            // The message box is shown through Invoke, so it appears on the UI thread and this
            // handler blocks until the box is closed.
            this.Invoke(new Action(delegate ()
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.msg_cms_unableStartSCAN, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }));
        }

        private void ScannedECG(object sender, EventArgs e)
        {
            // The sender is the scanned ECG itself; the handler works on a new DaliScannedECG
            // built from it and stores that in the current port's list.
            DaliScannedECG eventScannedECG = new DaliScannedECG((DaliScannedECG)sender);
            // The row index is taken from the row count at this moment; rows still waiting in the
            // AddRowInDataGridView queue are not counted yet.
            eventScannedECG.RowIndex = this.dgv_scanList.RowCount;

            _scannedECGs[_selectedPort].Add(eventScannedECG);

            DataGridViewRow dgvr;
            // Without RT features the reset checkbox is always visible; with them, it is visible
            // only while wink mode is selected.
            bool checkBoxResetVisibility = true;
            if(_enableRtFeatures)
                checkBoxResetVisibility = rb_wink.Checked;

            // Three cases: an address not configured on this port, or -1, gives the unlinked row
            // (first argument false); a configured address whose type matches gives a linked row;
            // a configured address with a different type gives a linked row with the fourth
            // argument true. For example, scanned address 5 of type A against configured address 5
            // of type B uses (true, ..., true).
            if (!_portList[_selectedPort].EcgList.Any(x => x.ShortAddress == eventScannedECG.ShortAddress)
                || eventScannedECG.ShortAddress == -1)
            {
                // The third argument is false only when the view shows instances alone.
                dgvr = eventScannedECG.GetScanDiscoverRow(false, cb_hideLinkECGs.Checked,
                                                               !(_visualizationMode == VisualitzationMode.INSTANCES),
                                                               false, checkBoxResetVisibility);
            }
            else
            {
                if (_portList[_selectedPort].EcgList.Find(x => x.ShortAddress == eventScannedECG.ShortAddress).Type != eventScannedECG.Type)
                {
                    dgvr = eventScannedECG.GetScanDiscoverRow(true, cb_hideLinkECGs.Checked,
                                                              !(_visualizationMode == VisualitzationMode.INSTANCES),
                                                              true, checkBoxResetVisibility);
                }
                else
                {
                    dgvr = eventScannedECG.GetScanDiscoverRow(true, cb_hideLinkECGs.Checked,
                                                              !(_visualizationMode == VisualitzationMode.INSTANCES),
                                                              false, checkBoxResetVisibility);
                }
            }
            // The row is queued and not added at once, while the count label is updated
            // synchronously from _scannedECGs, which already holds the new ECG.
            AddRowInDataGridView(this.dgv_scanList, dgvr);
            SetTextInLabel(this.l_countScanned, GetScannedCountString(_scannedECGs[_selectedPort], _scannedInstances[_selectedPort]));

            // Processes pending window messages of the calling thread before the next scan event
            // comes in.
            Application.DoEvents();
        }
    }
}
