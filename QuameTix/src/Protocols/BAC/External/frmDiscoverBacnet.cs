/*
 * Lets the user pick BACnet devices found on the network, explore each one's objects and turn the
 * results into device and object lists for the caller. On Load the form subscribes to BacComm
 * events, saves and disables internal traffic, and starts listening and scanning. ScannedDevice
 * events append to _scannedDevices and to dgv_bacDevices together, so row i of the grid and
 * element i of the list describe the same device, and much of the code depends on that. A
 * discovery (PerformDiscover) fills a device's object list through DiscoveredObject;
 * DiscoverFinished then starts a worker thread that asks each object's name. Worker threads reach
 * the grids only through the Invoke-based helpers, and the mutexes keep name requests from
 * overlapping. Save validates the selection for the chosen import mode, builds DiscoveredDevices
 * and DiscoveredObjects or edits UserDevices in place, then unhooks events and restores traffic
 * before closing.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using SelroTor;
using MetroFramework;
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace QuameTix.Protocols.BAC.External
{
    /// <summary>
    /// Modal MetroForm that shows a device grid (left) and an object grid for the selected device
    /// (right), plus scan, discover-all, advanced-config and save/cancel controls.
    /// </summary>
    public class frmDiscoverBacnet : MetroFramework.Forms.MetroForm
    {
        #region Constants

        /// <summary>
        /// Index of the Enabled checkbox column in dgv_bacObjects; CreateBACObjectRow adds that
        /// cell first so it lands here.
        /// </summary>
        private const int COL_OBJ_CHECK = 0;
        /// <summary>
        /// Column indices in dgv_bacDevices, which follow the order of the AddRange call in
        /// InitializeComponent: 5 is the assignment combo column, 6 the discover button column and
        /// 7 the object count column.
        /// </summary>
        private const int COL_DEV_ASSIGN = 5;
        private const int COL_DEV_DISCOVER = 6;
        private const int COL_DEV_OBJCOUNT = 7;
        /// <summary>
        /// Device limit checked by CheckValidConfiguration: in REPLACE mode against the checked
        /// devices, in ADD mode against user devices plus checked devices.
        /// </summary>
        private const int MAX_DEVICES = 256;
        /// <summary>
        /// Limit on the total count of supported, enabled objects across all checked devices,
        /// checked before REPLACE or ADD imports.
        /// </summary>
        private const int MAX_OBJECTS = 5000;

        #endregion

        #region Attributes

        /// <summary>
        /// Set by ApplyModeRestriction; when true, StartListening skips the media query and leaves
        /// the explorer mode unchanged.
        /// </summary>
        private bool _isRouter;
        /// <summary>
        /// Settings passed to every StartScan call; the advanced dialog can replace it, and
        /// StartListening overwrites its Mode with the medium reported by BacComm.
        /// </summary>
        private BacNetExplorerConfig _explorerConfig;
        private BacnetDiscoverImportMode _importMode;
        private BacComm _bacComm;
        /// <summary>
        /// Devices seen by the scan, kept in the same order as the rows of dgv_bacDevices; each
        /// entry also holds the objects found for that device.
        /// </summary>
        private List<BACnetScannedDevice> _scannedDevices;
        /// <summary>
        /// Rebuilt on each save attempt in ADD or REPLACE mode with the devices created from
        /// checked scanned devices.
        /// </summary>
        private List<BACnetDevice> _devices;
        /// <summary>
        /// The caller's list, kept by reference; ASSIGN mode writes discovered addresses straight
        /// into its elements.
        /// </summary>
        private List<BACnetDevice> _userDevices;
        /// <summary>
        /// Rebuilt on each save attempt with the enabled, supported objects of the imported
        /// devices.
        /// </summary>
        private List<BACNetClientObject> _bacObjects;
        /// <summary>
        /// Row and list index of the device whose discovery is running; PerformDiscover sets it and
        /// DiscoverFinished reads it.
        /// </summary>
        private int _currentSelectedIndex;
        /// <summary>
        /// True after an ADD or REPLACE save and false after an ASSIGN save.
        /// </summary>
        private bool _needInitializeSignals;
        /// <summary>
        /// Stops the object-name loop in UpdateDeviceObjectsNames and keeps name results out of the
        /// object grid; the loop clears it again when it ends.
        /// </summary>
        private bool _forceStop;
        /// <summary>
        /// Set by the Stop click on the discover-all button; PerformMassiveDiscover checks it
        /// before each device.
        /// </summary>
        private bool _forceMassiveStop;
        /// <summary>
        /// True for a single-device discovery, so object names are written into dgv_bacObjects as
        /// they arrive; discover-all passes false.
        /// </summary>
        private bool _needUpdateTable;
        private bool _isListening;
        private bool _isFirstTableRow;
        /// <summary>
        /// True while AddItemInListbox adds a row, so the SelectionChanged that the add can raise
        /// clears the selection instead of loading a device.
        /// </summary>
        private bool _isAutomaticRowUpdate;
        private bool _updatingObjects;
        /// <summary>
        /// Traffic state returned by DisableInternalTraffic on Load and handed back to
        /// EnableInternalTraffic on save or cancel.
        /// </summary>
        private bool _commsEnabled;
        private int _debugLevel;
        /// <summary>
        /// Object-grid cells captured on mouse down for a bulk checkbox toggle;
        /// CurrentCellDirtyStateChanged uses them once and then clears the field.
        /// </summary>
        private DataGridViewSelectedCellCollection selected;
        /// <summary>
        /// Device-grid cells captured on mouse down when all of them are in column 0, used the same
        /// way for a bulk enable toggle.
        /// </summary>
        private DataGridViewSelectedCellCollection selectedDevs;
        /// <summary>
        /// Set to false by DiscoverFinished and back to true when the name pass ends;
        /// PerformMassiveDiscover waits on it so only one device is handled at a time.
        /// </summary>
        private bool _canDiscoverNext = true;
        /// <summary>
        /// Held during device-name requests and for the whole object-name pass, so the two never
        /// run at the same time.
        /// </summary>
        private readonly Mutex _mutex = new Mutex();
        /// <summary>
        /// Held for each single object-name request and the write back into the object list.
        /// </summary>
        private readonly Mutex _mutexObj = new Mutex();
        /// <summary>
        /// Serialises ScannedDevice so that the duplicate check and the add of a device happen as
        /// one step.
        /// </summary>
        private readonly Mutex _mutexReceive = new Mutex();

        #endregion

        #region Components

        protected internal System.ComponentModel.IContainer components;

        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        protected internal DataGridViewButtonColumn dataGridViewButtonColumn1;
        protected internal DataGridViewButtonColumn dataGridViewButtonColumn2;
        protected internal DataGridViewButtonColumn dataGridViewButtonColumn3;
        protected internal DataGridViewButtonColumn dataGridViewButtonColumn4;
        protected internal MetroFramework.Components.MetroToolTip tt_discoverBACnet;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
        private JalvirixLabel label11;
        protected internal Panel panel3;
        private JalvirixButton b_scan;
        protected internal Panel panel4;
        private JalvirixLabel l_channelTitle;
        protected internal Panel panel6;
        private TransparentPanel p_discover;
        private JalvirixLabel metroLabel1;
        protected internal Panel p_deviceInfo;
        private JalvirixLabel l_foundBaudrates;
        public DataGridView dgv_bacObjects;
        private JalvirixLabel metroLabel3;
        private JalvirixLabel l_scanInfo;
        private JalvirixLabel l_percentScan;
        private MetroProgressBar pb_scan;
        private JalvirixLabel metroLabel4;
        private JalvirixLabel metroLabel7;
        private JalvirixButton b_discoverAll;
        public DataGridView dgv_bacDevices;
        private JalvirixButton b_advConfig;
        private JalvirixLabel l_exploreStatus;
        private JalvirixLabel l_exploreMode;
        protected internal FlowLayoutPanel flowLayoutPanel1;
        private JalvirixLabel metroLabel5;
        private SplitContainer splitContainer1;
        private Panel panel1;
        private DataGridViewCheckBoxColumn Column2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewCheckAndTextColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewComboBoxColumn Column7;
        private DataGridViewDisableButtonColumn Column8;
        private DataGridViewTextBoxColumn Column9;
        private JalvirixRadioButton rb_saveAdd;
        private JalvirixRadioButton rb_saveReplace;
        private JalvirixRadioButton rb_saveAssign;
        private Panel p_explorerMode;

        #endregion

        #region Delegates

        /// <summary>
        /// Each delegate matches one helper below; a helper called off the UI thread wraps itself
        /// in its delegate and re-runs through Invoke.
        /// </summary>
        private delegate void AddItemInListboxCallback(DataGridView dgv, DataGridViewRow row);
        private delegate void AddRowInDataGridViewCallback(DataGridView dgv, DataGridViewRow dgvRow);
        private delegate void ClearDataGridViewRowsCallback(DataGridView dgv);
        private delegate void ClearListBoxCallback(CheckedListBox clb);
        private delegate void ClearRowsInDatagridviewCallback(DataGridView dgv);
        private delegate void SetControlPropertiesCallback(Control ctrl, bool enabled, bool visible);
        private delegate void SetProgressBarModeCallback(MetroProgressBar pb, int max, ProgressBarStyle style);
        private delegate void SetProgressBarValueCallback(MetroProgressBar pb, int value);
        private delegate void SetTextInLabelCallback(Control ctrl, string text);
        private delegate void UpdateCellWithValueCallback(DataGridView dgv, int rowIndex, int cellIndex, string value);

        #endregion

        #region Properties

        /// <summary>
        /// True when the caller must create signals from DiscoveredObjects (ADD and REPLACE saves),
        /// false after an ASSIGN save.
        /// </summary>
        public bool NeedInitializeSignals { get { return _needInitializeSignals; } }
        /// <summary>
        /// Rea the result of the discover.
        /// Needs update the configuration with this information
        /// </summary>
        public List<BACnetDevice> DiscoveredDevices { get { return _devices; } }
        /// <summary>
        /// The same list the constructor received; after an ASSIGN save its assigned elements carry
        /// the discovered addresses.
        /// </summary>
        public List<BACnetDevice> UserDevices { get { return _userDevices; } }
        /// <summary>
        /// Get the general list of discovered objects
        /// Needs update the signals with this information
        /// </summary>
        public List<BACNetClientObject> DiscoveredObjects { get { return _bacObjects; } }
        /// <summary>
        /// Mode chosen with the radio buttons and used by the last save.
        /// </summary>
        public BacnetDiscoverImportMode ImportMode { get { return _importMode; } }
        #endregion

        #region Thread Safe controls

        /// <summary>
        /// Update progress bar thread-safely
        /// </summary>
        /// <param name="pb">Progress bar</param>
        /// <param name="value">New value</param>
        private void SetProgressBarValue(MetroProgressBar pb, Int32 value)
        {
            // Any failure while updating is logged and ignored so a worker thread is not
            // interrupted.
            try
            {
                // Invoke runs the call on the form's thread and blocks the worker until it is
                // done.
                if (pb.InvokeRequired)
                {
                    SetProgressBarValueCallback d = new SetProgressBarValueCallback(SetProgressBarValue);
                    Invoke(d, new object[] { pb, value });
                }
                else
                {
                    // Switches the status label to the scanning text on every update, since the
                    // label may show the discovery start text.
                    l_scanInfo.Text = Resources.text_scanning;
                    pb.Value = value;
                    // Percent uses integer division; value 3 with a Maximum of 12 gives 300 / 12 =
                    // 25 %.
                    l_percentScan.Text = ((value * 100) / pb_scan.Maximum).ToString() + " %";
                }
            }
            catch (Exception exc)
            {
                SessionLog.WriteError(exc);
                SessionLog.WriteError("Unable to update progress bar in", 0);
            }
        }
        /// <summary>
        /// Update progress bar mode thread-safely
        /// </summary>
        /// <param name="pb">Progress bar</param>
        /// <param name="max">New maximum</param>
        /// <param name="style">New style</param>
        private void SetProgressBarMode(MetroProgressBar pb, int max, ProgressBarStyle style)
        {
            // A null bar is ignored; the values are then applied to pb_scan, with Value reset to 0
            // so a new run starts empty.
            if (pb != null)
            {
                if (pb.InvokeRequired)
                {
                    SetProgressBarModeCallback d = new SetProgressBarModeCallback(SetProgressBarMode);
                    Invoke(d, new object[] { pb, max, style });
                }
                else
                {
                    pb_scan.ProgressBarStyle = style;
                    pb_scan.Maximum = max;
                    pb_scan.Value = 0;
                }
            }
        }
        /// <summary>
        /// Add item in checklistbox thread-safely
        /// </summary>
        /// <param name="dgv">ListBox</param>
        /// <param name="row">Item to add</param>
        public void AddItemInListbox(DataGridView dgv, DataGridViewRow row)
        {
            // The thread check uses dgv_bacDevices, so the helper also needs that grid to exist
            // before it adds anything.
            if (dgv != null && row != null && dgv_bacDevices != null)
            {
                if (dgv_bacDevices.InvokeRequired)
                {
                    AddItemInListboxCallback d = new AddItemInListboxCallback(AddItemInListbox);
                    Invoke(d, new object[] { dgv, row });
                }
                else
                {
                    // The flag is raised only around Rows.Add so that SelectionChanged can tell a
                    // programmatic add from a user click.
                    _isFirstTableRow = (dgv.Rows.Count == 0);
                    _isAutomaticRowUpdate = true;
                    // A grid with no columns yet cannot accept the row, so the row is dropped.
                    if (dgv.ColumnCount > 0)
                    {
                        dgv.Rows.Add(row);
                    }
                    _isAutomaticRowUpdate = false;
                    // The first device row makes discover-all usable.
                    SetControlProperties(b_discoverAll, true, true);
                }
            }
        }
        /// <summary>
        /// Update text in label thread-safely
        /// </summary>
        /// <param name="ctrl">Control</param>
        /// <param name="text">New text</param>
        private void SetTextInLabel(Control ctrl, String text)
        {
            if (ctrl.InvokeRequired)
            {
                SetTextInLabelCallback d = new SetTextInLabelCallback(SetTextInLabel);
                Invoke(d, new object[] { ctrl, text });
            }
            else
            {
                ctrl.Text = text;
            }
        }
        /// <summary>
        /// Clear the given checklistbox thread-safely
        /// </summary>
        /// <param name="dgv">Checklistbox to clear</param>
        public void ClearDataGridViewRows(DataGridView dgv)
        {
            if (dgv != null)
            {
                if (dgv.InvokeRequired)
                {
                    ClearDataGridViewRowsCallback d = new ClearDataGridViewRowsCallback(ClearDataGridViewRows);
                    Invoke(d, new object[] { dgv });
                }
                else
                {
                    // Clearing is skipped when the grid is already empty.
                    if (dgv.Rows != null && dgv.Rows.Count > 0)
                    {
                        dgv.Rows.Clear();
                    }
                }
            }
        }
        /// <summary>
        /// Set the enabled and visible state of the given control thread-safely
        /// </summary>
        /// <param name="ctrl">Control to modify</param>
        /// <param name="enabled">Enable or disable</param>
        /// <param name="visible">Show or hide</param>
        private void SetControlProperties(Control ctrl, bool enabled, bool visible)
        {
            if (ctrl != null)
            {
                if (ctrl.InvokeRequired)
                {
                    // When the control has been disposed, for example after the form closed, the
                    // call is dropped instead of invoked.
                    if (!ctrl.IsDisposed)
                    {
                        SetControlPropertiesCallback d = new SetControlPropertiesCallback(SetControlProperties);
                        Invoke(d, new object[] { ctrl, enabled, visible });
                    }
                }
                else
                {
                    ctrl.Enabled = enabled;
                    ctrl.Visible = visible;
                }
            }
        }
        /// <summary>
        /// Add row into a given datagridview safely
        /// </summary>
        /// <param name="dgv">Datagridview to add the row</param>
        /// <param name="dgvRow">Row to add thread safely</param>
        public void AddRowInDataGridView(DataGridView dgv, DataGridViewRow dgvRow)
        {
            if (dgv != null && dgvRow != null)
            {
                if (dgv.InvokeRequired)
                {
                    AddRowInDataGridViewCallback d = new AddRowInDataGridViewCallback(AddRowInDataGridView);
                    Invoke(d, new object[] { dgv, dgvRow });
                }
                else
                {
                    if (dgv.ColumnCount > 0)
                    {
                        dgv.Rows.Add(dgvRow);
                    }
                }
            }
        }
        /// <summary>
        /// Remove all the rows into a given datagridview safely
        /// </summary>
        /// <param name="dgv">Datagridview to remove all the rows</param>
        public void ClearRowsInDatagridview(DataGridView dgv)
        {
            if (dgv != null)
            {
                if (dgv.InvokeRequired)
                {
                    ClearRowsInDatagridviewCallback d = new ClearRowsInDatagridviewCallback(ClearRowsInDatagridview);
                    Invoke(d, new object[] { dgv });
                }
                else
                {
                    if (dgv.Rows != null && dgv.Rows.Count > 0)
                    {
                        dgv.Rows.Clear();
                    }
                }
            }
        }
        /// <summary>
        /// Clear all items in the listbox and the datagridview threadsafely
        /// </summary>
        /// <param name="clb">Listbox to empty</param>
        public void ClearListBox(CheckedListBox clb)
        {
            if (clb != null)
            {
                if (clb.InvokeRequired)
                {
                    ClearListBoxCallback d = new ClearListBoxCallback(ClearListBox);
                    Invoke(d, new object[] { clb });
                }
                else
                {
                    // Empties the given list box and also the device grid, so the two are cleared
                    // together.
                    if (clb.Items != null && clb.Items.Count > 0)
                    {
                        clb.Items.Clear();
                    }
                    if (dgv_bacDevices != null && dgv_bacDevices.Rows != null && dgv_bacDevices.Rows.Count > 0)
                    {
                        dgv_bacDevices.Rows.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Writes a string into one cell from any thread; used for the object count column and for
        /// object names.
        /// </summary>
        public void UpdateCellWithValue(DataGridView dgv, int rowIndex, int cellIndex, string value)
        {
            if (dgv != null)
            {
                if (dgv.InvokeRequired)
                {
                    if (!dgv.IsDisposed)
                    {
                        UpdateCellWithValueCallback d = new UpdateCellWithValueCallback(UpdateCellWithValue);
                        Invoke(d, new object[] { dgv, rowIndex, cellIndex, value });
                    }
                }
                else
                {
                    // A row or cell index past the end of the grid is ignored, so a late update
                    // after the table was cleared does nothing.
                    if (dgv.Rows != null && dgv.Rows.Count > rowIndex && dgv.Rows[rowIndex].Cells != null && cellIndex < dgv.Rows[rowIndex].Cells.Count)
                    {
                        dgv.Rows[rowIndex].Cells[cellIndex].Value = value;
                    }
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mComm"></param>
        public frmDiscoverBacnet(V6CommObject mComm, Internal_Protocol intProt, List<BACnetDevice> userDevices, string prefix)
        {
            // Set owner
            Owner = Program.GetMainForm();
            // Create lists
            _scannedDevices = new List<BACnetScannedDevice>();
            // Lists start empty; the scanned list fills as ScannedDevice events arrive after Load.
            _devices = new List<BACnetDevice>();
            _userDevices = userDevices;
            _bacObjects = new List<BACNetClientObject>();
            // Starts from the default explorer settings; the advanced dialog and the media query
            // can change them later.
            _explorerConfig = JalvirixBACnet.InitDefaultExplorerConfig();
            // The BacComm wrapper carries the communication object and prefix, and gets the
            // internal protocol before any comms start in Load.
            _bacComm = new BacComm(mComm, prefix);
            _bacComm.SetInternalProtocol(intProt);
            // Init components
            InitializeComponent();

            // Screen tracking and OEM colours run after InitializeComponent because they need Name
            // and the grids.
            JalvirixAnalytics.TrackScreen(Name);
            SetOEMResources();
            // With this prefix the form only explores and cannot import.
            if (prefix == "0BR")
            {
                // Router restrictions
                ApplyModeRestriction();
            }
        }

        /// <summary>
        /// Hides the import radios, save button and explorer-mode panel, turns Cancel into Close,
        /// and sets _isRouter so the media query is skipped.
        /// </summary>
        private void ApplyModeRestriction()
        {
            _isRouter = true;
            rb_saveAdd.Visible = false;
            rb_saveAssign.Visible = false;
            rb_saveReplace.Visible = false;
            b_save.Visible = false;
            b_cancel.Text = Properties.Resources.text_close;
            p_explorerMode.Visible = false;
        }

        /// <summary>
        /// Selection colour of both grids follows the OEM corporate colour.
        /// </summary>
        private void SetOEMResources()
        {
            dgv_bacDevices.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_bacDevices.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_bacObjects.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_bacObjects.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        #endregion

        #region Private functions

        /// <summary>
        /// With true the current traffic state is saved into the two fields and traffic is
        /// disabled; with false the saved state is restored, so the true call must come first.
        /// </summary>
        private void EnableDisableComms(bool disableTraffic)
        {
            if (disableTraffic)
            {
                _commsEnabled = false;
                _debugLevel = 0;
                _bacComm.DisableInternalTraffic(
                                out _commsEnabled,
                                out _debugLevel
                                );

                return;
            }

            _bacComm.EnableInternalTraffic(_commsEnabled, _debugLevel);
        }

        #region Custom Tooltips

        /// <summary>
        /// Tooltips are set at Load time from resources; the replace and add radios get their own
        /// texts.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_discoverBACnet.SetToolTip(b_advConfig, QuameTix.Properties.Resources.tooltip_bacdisc_b_scan);
            tt_discoverBACnet.SetToolTip(b_scan, QuameTix.Properties.Resources.tooltip_bacdisc_b_scan);
            tt_discoverBACnet.SetToolTip(b_discoverAll, QuameTix.Properties.Resources.tooltip_bacdisc_b_discoverAll);
            tt_discoverBACnet.SetToolTip(b_save, QuameTix.Properties.Resources.tooltip_b_save);
            tt_discoverBACnet.SetToolTip(b_cancel, QuameTix.Properties.Resources.tooltip_b_cancel);
            tt_discoverBACnet.SetToolTip(rb_saveReplace, QuameTix.Properties.Resources.tooltip_bacdisc_rb_saveReplace);
            tt_discoverBACnet.SetToolTip(rb_saveAdd, QuameTix.Properties.Resources.tooltip_bacdisc_rb_saveAdd);
        }

        #endregion

        #region Functions

        /// <summary>
        /// Comms are initialised before the handlers are attached; a scan failure and a discovery
        /// failure both go to DiscoverFailed.
        /// </summary>
        private void CreateHandlers()
        {
            _bacComm.InitializeComms();
            _bacComm.ScannedDevice += new EventHandler(ScannedDevice);
            _bacComm.DiscoverFinished += new EventHandler(DiscoverFinished);
            _bacComm.DiscoverFailed += new EventHandler(DiscoverFailed);
            _bacComm.ScanFailed += new EventHandler(DiscoverFailed);
            _bacComm.DiscoveredObject += new EventHandler<MyEventArgs>(DiscoveredObject);
        }

        /// <summary>
        /// Comms stop before handlers are detached; removing a new delegate works because delegates
        /// with the same target and method compare equal.
        /// </summary>
        private void DeleteHandlers()
        {
            _bacComm.StopComms();
            _bacComm.ScannedDevice -= new EventHandler(ScannedDevice);
            _bacComm.DiscoverFinished -= new EventHandler(DiscoverFinished);
            _bacComm.DiscoverFailed -= new EventHandler(DiscoverFailed);
            _bacComm.ScanFailed -= new EventHandler(DiscoverFailed);
            _bacComm.DiscoveredObject -= new EventHandler<MyEventArgs>(DiscoveredObject);
        }

        #endregion

        #region Handlers

        /// <summary>
        /// The sender is the device BacComm found; a copy is stored so later changes by BacComm do
        /// not alter the list.
        /// </summary>
        private void ScannedDevice(object sender, EventArgs e)
        {
            _mutexReceive.WaitOne();
            try
            {
                BACnetScannedDevice dev = new BACnetScannedDevice((BACnetScannedDevice)sender);
                // A device already in the list is not added again, which keeps list and grid the
                // same length and order.
                if (!JalvirixBACnet.IsDeviceContained(_scannedDevices, dev))
                {
                    _scannedDevices.Add(dev);
                    // The row is built with the user devices, which the assignment column can
                    // offer as choices.
                    AddItemInListbox(dgv_bacDevices, dev.GetScannedRow(_userDevices));
                }
            }
            catch (Exception exception)
            {
                // Errors are logged and the mutex is still released in finally.
                SessionLog.WriteError(exception);
            }
            finally
            {
                _mutexReceive.ReleaseMutex();
            }
        }

        /// <summary>
        /// Runs on the thread started by DiscoverFinished and asks the name of every object of one
        /// device, then restores the controls.
        /// </summary>
        private void UpdateDeviceObjectsNames(int selectedIndex)
        {
            _mutex.WaitOne();
            try
            {
                _updatingObjects = true;
                // Progress maximum is the object count; with 12 objects the loop reports 0 to 11.
                SetProgressBarMode(pb_scan, _scannedDevices[selectedIndex].Objects.Count, ProgressBarStyle.Continuous);
                Application.DoEvents();
                // The device address is set back on BacComm for the pass; DiscoverFinished cleared
                // these two fields.
                _bacComm.DiscoveringMAC = _scannedDevices[selectedIndex].MacAddress;
                _bacComm.DiscoveringNetNumber = _scannedDevices[selectedIndex].NetNumber;
                // A stop request ends the loop early and the objects not reached keep their old
                // names.
                for (int i = 0; i < _scannedDevices[selectedIndex].Objects.Count && !_forceStop; i++)
                {
                    SetProgressBarValue(pb_scan, i);
                    UpdateDeviceObjectName(selectedIndex, i);
                }
                SetControlProperties(dgv_bacDevices, true, true);
                SetTextInLabel(b_discoverAll, Resources.text_discoverDevices);
                // Clears the stop request and lets discover-all move to the next device.
                _forceStop = false;
                _canDiscoverNext = true;
                ArrangeControls(false);
            }
            finally
            {
                _mutex.ReleaseMutex();
                _updatingObjects = false;
            }
        }

        /// <summary>
        /// Event for one object found during a discovery; Args[0] holds the device instance,
        /// matched together with the MAC and network number of the discovery in progress.
        /// </summary>
        private void DiscoveredObject(object sender, MyEventArgs e)
        {
            BACNetClientObject obj = new BACNetClientObject((BACNetClientObject)sender);
            int devIndex = (int)e.Args[0];
            string mac = _bacComm.DiscoveringMAC;
            int netNumber = _bacComm.DiscoveringNetNumber;
            int index = _scannedDevices.FindIndex(x => x.DevInstance == devIndex && x.MacAddress == mac && x.NetNumber == netNumber);
            // An object whose device cannot be found in the list is dropped.
            if (index != -1)
            {
                _scannedDevices[index].Objects.Add(obj);

                // The row is shown only when this device is the one selected row; until the name
                // pass runs, column 1 shows its position, so the third object reads "3".
                if (dgv_bacDevices.SelectedRows.Count == 1 && index == dgv_bacDevices.SelectedRows[0].Index)
                {
                    AddRowInDataGridView(dgv_bacObjects, CreateBACObjectRow(obj, _scannedDevices[index].Objects.Count.ToString()));
                }
            }
        }

        /// <summary>
        /// A scan or a discovery the gateway refused (its ERR line is the sender).
        /// </summary>
        private void DiscoverFailed(object sender, EventArgs e)
        {
            // Invoke shows the message on the form's thread and the raising thread waits until the
            // user closes it.
            Invoke(new Action(() => MetroMessageBox.Show(this, Properties.Resources.message_fj_scanInitFail, "", MessageBoxButtons.OK, MessageBoxIcon.Information)));
        }

        /// <summary>
        /// Update discover button thread-safely and update the device information thread-safely
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void DiscoverFinished(object sender, EventArgs e)
        {
            // Blocks discover-all until the name pass clears this again, and clears the address so
            // objects arriving now no longer match.
            _canDiscoverNext = false;
            _bacComm.DiscoveringMAC = "";
            _bacComm.DiscoveringNetNumber = 0;
            // The name pass runs on its own thread so the event returns at once; it reads
            // _currentSelectedIndex, so that index must stay set until then.
            Thread dName = new Thread(() => { UpdateDeviceObjectsNames(_currentSelectedIndex); });
            dName.Start();
            // The count column gets the number of objects found by this discovery.
            UpdateCellWithValue(dgv_bacDevices, _currentSelectedIndex, COL_DEV_OBJCOUNT, _scannedDevices[_currentSelectedIndex].Objects.Count.ToString());
        }

        #endregion

        #region Discover Functions

        /// <summary>
        /// Perform discover procedure
        /// </summary>
        /// <param name="selectedIndex">Selected device index</param>
        private void PerformDiscover(int selectedIndex, bool needUpdateTable)
        {
            // The wait cursor and DoEvents show progress before the discovery start.
            Cursor.Current = Cursors.WaitCursor;
            Application.DoEvents();
            // Needs update table?
            _needUpdateTable = needUpdateTable;
            // Marquee style is shown while objects arrive; the name pass later switches to a
            // continuous bar.
            SetProgressBarMode(pb_scan, 100, ProgressBarStyle.Marquee);
            // Check if the selected device has not been removed from the list of scanned devices
            if (selectedIndex < _scannedDevices.Count)
            {
                // Earlier results are cleared so a second discovery of the same device does not
                // double its objects.
                _scannedDevices[selectedIndex].Objects.Clear();
                ClearDataGridViewRows(dgv_bacObjects);
                // The device grid is disabled so the selection stays on this device, which
                // DiscoveredObject uses to decide whether to show rows.
                SetControlProperties(dgv_bacDevices, false, true);
                SetTextInLabel(b_discoverAll, Resources.text_stopDiscoverDev);
                SetControlProperties(b_cancel, false, true);
                // Save is disabled but keeps its visibility, which stays hidden in router mode.
                SetControlProperties(b_save, false, b_save.Visible);
                SetTextInLabel(l_percentScan, "0 %");
                SetTextInLabel(l_scanInfo, Resources.text_initiDiscover + " " + _scannedDevices[selectedIndex].DevInstance.ToString());
                ArrangeControls(true);
                // _currentSelectedIndex is set right after the start request; DiscoverFinished
                // uses it to find the device.
                _bacComm.StartDiscoverDevice(_scannedDevices[selectedIndex].DevInstance, _scannedDevices[selectedIndex].MacAddress, _scannedDevices[selectedIndex].NetNumber);
                _currentSelectedIndex = selectedIndex;
            }
            else
            {
                MetroMessageBox.Show(this, Resources.invalid_Device, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// With true only the scan button is locked and the progress items shown; with false scan
        /// and cancel return, the progress items hide, and save is enabled only if objects are
        /// listed.
        /// </summary>
        private void ArrangeControls(bool scan)
        {
            if (scan)
            {
                SetControlProperties(b_scan, false, true);
                SetControlProperties(l_scanInfo, true, true);
                SetControlProperties(pb_scan, true, true);
                SetControlProperties(l_percentScan, true, true);
            }
            else
            {
                if (dgv_bacObjects.Rows.Count > 0) SetControlProperties(b_save, true, b_save.Visible);
                SetControlProperties(b_cancel, true, true);
                SetControlProperties(b_scan, true, true);
                SetControlProperties(pb_scan, false, false);
                SetControlProperties(l_percentScan, false, false);
                SetControlProperties(l_scanInfo, true, false);
                SetControlProperties(pb_scan, true, false);
                SetControlProperties(l_percentScan, true, false);
            }
        }

        #endregion

        #region Save and cancel events

        /// <summary>
        /// Save and close
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event arguments</param>
        private void b_save_Click(object sender, EventArgs e)
        {
            // Validation runs before anything is built; on either failure a message is shown and
            // the form stays open.
            string error;
            if (!CheckValidConfiguration(out error))
            {
                MetroMessageBox.Show(this, error, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (!CreateDevicesObjectsCollection())
            {
                MetroMessageBox.Show(this, Resources.error_createDeviceObject, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Handlers are detached before traffic is restored and scanning stops, so events
            // raised while stopping no longer reach this form.
            DeleteHandlers();
            EnableDisableComms(false);
            if (_isListening) StopListening();
            StopDiscover();
            Thread.Sleep(200);
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Returns false with a resource message when the grid state breaks the rules of the
        /// selected import mode.
        /// </summary>
        private bool CheckValidConfiguration(out string errorMessage)
        {
            errorMessage = "";
            if (_importMode == BacnetDiscoverImportMode.ASSIGN)
            {
                // In ASSIGN mode every scanned device is checked, ticked or not: an index past the
                // end of the user list is refused.
                if (_scannedDevices.Any(x => x.AssignIndex >= _userDevices.Count))
                {
                    errorMessage = Resources.message_discoverInvalidAssign;
                    return false;
                }
                // Two devices assigned to one user device are refused; values 2, -1, 2 form a
                // group of two for 2, Skip(1) leaves one entry, so Any is true.
                if (_scannedDevices.Where(x => x.AssignIndex != -1).GroupBy(s => s.AssignIndex).SelectMany(grp => grp.Skip(1)).Any())
                {
                    errorMessage = Resources.message_discoverInvalidAssign;
                    return false;
                }
            }
            else
            {
                // A device counts as checked when column 0 of its row is true; the row is found by
                // the device's list index, which relies on grid and list sharing order.
                List<BACnetScannedDevice> devChecked = _scannedDevices.Where(x => (bool)(dgv_bacDevices[0, _scannedDevices.IndexOf(x)].Value)).ToList();
                int totalObjectsFound = 0;
                foreach (BACnetScannedDevice dev in devChecked)
                {
                    // Only enabled objects whose type BACnet client mode supports count toward
                    // MAX_OBJECTS.
                    totalObjectsFound += dev.Objects.Where(x => JalvirixBACnet.TypeSupportedBACnetClient(x.Type) && x.Enabled).ToList().Count;
                }
                if (totalObjectsFound > MAX_OBJECTS)
                {
                    errorMessage = String.Format(Resources.limitDiscover_objects, MAX_OBJECTS); ;
                    return false;
                }
                switch (_importMode)
                {
                    case BacnetDiscoverImportMode.REPLACE:
                        // REPLACE counts only the checked devices, as they replace the user's
                        // devices.
                        if (devChecked.Count > MAX_DEVICES)
                        {
                            errorMessage = String.Format(Resources.limitDiscover_devices, MAX_DEVICES);
                            return false;
                        }
                        break;
                    case BacnetDiscoverImportMode.ADD:
                        // ADD counts user devices too; 250 user devices plus 7 checked gives 257,
                        // over the 256 limit.
                        if (_userDevices.Count + devChecked.Count > MAX_DEVICES)
                        {
                            errorMessage = String.Format(Resources.limitDiscover_devices, MAX_DEVICES);
                            return false;
                        }
                        break;
                    default:
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// New lists are created on every call, so a failed or repeated save does not leave results
        /// from an earlier attempt.
        /// </summary>
        private bool CreateDevicesObjectsCollection()
        {
            _devices = new List<BACnetDevice>();
            _bacObjects = new List<BACNetClientObject>();
            if (_importMode == BacnetDiscoverImportMode.ASSIGN)
            {
                _needInitializeSignals = false;
                return AssignSelectedDevices();
            }
            else
            {
                // Only checked devices with no assignment become new devices.
                _needInitializeSignals = true;
                int userDevicesCount = _userDevices.Count;
                foreach (BACnetScannedDevice dev in _scannedDevices)
                {
                    if ((bool)dgv_bacDevices[0, _scannedDevices.IndexOf(dev)].Value && dev.AssignIndex == -1)
                    {
                        // In ADD mode new indices follow the user devices: with 4 user devices the
                        // first new device gets index 4; in REPLACE it gets 0.
                        if (_importMode == BacnetDiscoverImportMode.ADD) _devices.Add(CreateDeviceFromScanned(dev, _devices.Count + userDevicesCount, _importMode));
                        else _devices.Add(CreateDeviceFromScanned(dev, _devices.Count, _importMode));
                        foreach (BACNetClientObject obj in dev.Objects)
                        {
                            // Unsupported or disabled objects are skipped, matching the count made
                            // by CheckValidConfiguration.
                            if (!JalvirixBACnet.TypeSupportedBACnetClient(obj.Type)) continue;
                            if (!obj.Enabled) continue;
                            {
                                // The object is tied to the device just added, shifted by the user
                                // device count in ADD mode in the same way as the device index.
                                obj.DeviceIndex = _devices.Count - 1;
                                if (_importMode == BacnetDiscoverImportMode.ADD) obj.DeviceIndex += userDevicesCount;
                                _bacObjects.Add(obj);
                            }
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Handles only checked devices that have an assignment; the first failed assignment stops
        /// the loop and fails the save.
        /// </summary>
        private bool AssignSelectedDevices()
        {
            foreach (BACnetScannedDevice dev in _scannedDevices)
            {
                if ((bool)(dgv_bacDevices[0, _scannedDevices.IndexOf(dev)].Value) && dev.AssignIndex != -1)
                {
                    if (!PerformDeviceAssignment(dev)) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Copies the discovered address data into the user device at AssignIndex, which
        /// CheckValidConfiguration has already kept in range; the MSTP and IP getters receive that
        /// device's current value.
        /// </summary>
        private bool PerformDeviceAssignment(BACnetScannedDevice exploredDevice)
        {
            BACnetDevice existingDevice = _userDevices[exploredDevice.AssignIndex];
            existingDevice.RecipientInstance = exploredDevice.DevInstance;
            existingDevice.RecipientAddressMSTP = exploredDevice.GetMSTPAddress(existingDevice.RecipientAddressMSTP);
            existingDevice.RecipientAddressIP = exploredDevice.GetIPAddress(existingDevice.RecipientAddressIP);
            existingDevice.RecipientAddressPort = exploredDevice.GetPort();
            existingDevice.RecipientNetworkNumber = exploredDevice.NetNumber;
            return true;
        }

        /// <summary>
        /// Builds a new device from the default device, naming it, setting its recipient type and
        /// decoding its address from the scanned MAC.
        /// </summary>
        private BACnetDevice CreateDeviceFromScanned(BACnetScannedDevice scanDev, int index, BacnetDiscoverImportMode importMode)
        {
            BACnetDevice dev = new BACnetDevice(JalvirixBACnet.CreateDefaultDevice(null));
            // ADD mode picks a name not used by the user devices; REPLACE keeps the scanned name.
            if (importMode == BacnetDiscoverImportMode.ADD) dev.Name = JalvirixBACnet.GetFirstFreeScannedDeviceName(scanDev.Name, _userDevices);
            else dev.Name = scanDev.Name;
            dev.RecipientInstance = scanDev.DevInstance;
            dev.RecipientNetworkNumber = scanDev.NetNumber;
            dev.Index = index;
            // IP and any mode other than MSTP give a DEVICE recipient; MSTP gives ADDRESS_MSTP.
            switch (scanDev.ExplorerMode)
            {
                case BacnetExplorerMode.IP:
                    dev.RecipientType = BacRecipientType.DEVICE;
                    break;
                case BacnetExplorerMode.MSTP:
                    dev.RecipientType = BacRecipientType.ADDRESS_MSTP;
                    break;
                default:
                    dev.RecipientType = BacRecipientType.DEVICE;
                    break;
            }
            byte[] addressArray = JalvirixUtils.TypeUtils.StringToByteArray(scanDev.MacAddress);
            // A one-byte address is an MSTP address; six bytes are four IPv4 bytes plus a port;
            // any other length leaves the default address.
            if (addressArray.Length == 1)
            {
                dev.RecipientAddressMSTP = Convert.ToInt32(addressArray[0]);
            }
            else if (addressArray.Length == 6)
            {
                dev.RecipientAddressIP = addressArray[0].ToString() + "." + addressArray[1].ToString() + "." + addressArray[2].ToString() + "." + addressArray[3].ToString();
                // The two port bytes are swapped before BitConverter reads them, so on a
                // little-endian machine bytes 0x12, 0x34 give port 0x1234 = 4660.
                byte[] portArray = { addressArray[5], addressArray[4] };
                dev.RecipientAddressPort = BitConverter.ToUInt16(portArray, 0);
            }
            return dev;
        }

        /// <summary>
        /// Cancel (close)
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event arguments</param>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            // The stop request is raised first so a running name pass ends; DoEvents then lets
            // pending invokes run before handlers are detached and traffic is restored.
            _forceStop = true;
            StopDiscover();
            if (_isListening)
                StopListening();
            _bacComm.InitializeFlags();
            Application.DoEvents();
            DeleteHandlers();
            DialogResult = DialogResult.Cancel;
            EnableDisableComms(false);
            Close();
        }

        #endregion

        #region Device table function

        /// <summary>
        /// Cell order matches the object grid columns: enabled checkbox (COL_OBJ_CHECK), name or
        /// position text, instance, and type text.
        /// </summary>
        private DataGridViewRow CreateBACObjectRow(BACNetClientObject bacObject, string description)
        {
            DataGridViewRow dgRow = new DataGridViewRow();
            dgRow.Cells.Add(new DataGridViewCheckBoxCell() { Value = bacObject.Enabled });
            dgRow.Cells.Add(new DataGridViewTextBoxCell() { Value = description });
            dgRow.Cells.Add(new DataGridViewTextBoxCell() { Value = bacObject.BacInstance });
            dgRow.Cells.Add(new DataGridViewTextBoxCell() { Value = JalvirixBACnet.GetStringFromBacType(bacObject.Type) });
            return dgRow;
        }

        /// <summary>
        /// Load the devices in the datagridview
        /// </summary>
        private void LoadScannedDevices()
        {
            // Both grids are emptied, then each scanned device gets a row holding only its enabled
            // check and "name (instance)" text.
            ClearRowsInDatagridview(dgv_bacObjects);
            ClearRowsInDatagridview(dgv_bacDevices);
            foreach (BACnetScannedDevice dev in _scannedDevices)
            {
                DataGridViewRow row = new DataGridViewRow();
                row.Cells.Add(new DataGridViewCheckAndTextCell() { Value = dev.Enabled, Text = dev.Name + " (" + dev.DevInstance.ToString() + ")" });
                AddItemInListbox(dgv_bacDevices, row);
                SetControlProperties(b_discoverAll, true, true);
            }
        }

        /// <summary>
        /// Invoke runs the cell update on the form's thread so the name pass and discover-all can
        /// call it.
        /// </summary>
        private void UpdateScannedDevice(BACnetScannedDevice dev, int devIndex)
        {
            Invoke(new Action(() =>
            {
                var chkCell = (DataGridViewCheckAndTextCell)dgv_bacDevices.Rows[devIndex].Cells[0];
                chkCell.Value = dev.Enabled;
                chkCell.Text = dev.Name + " (" + dev.DevInstance.ToString() + ")";
                Application.DoEvents();
            }));
        }

        #endregion

        #region Device discover

        /// <summary>
        /// Discover all the objects into all the scanned devices
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event arguments</param>
        private void b_discoverAll_Click(object sender, EventArgs e)
        {
            // The mode is taken from the button text, so the toggle only works while the stop text
            // from resources contains "Stop".
            bool flag = b_discoverAll.Text.Contains("Stop");
            if (flag)
            {
                _forceMassiveStop = true;
                StopDiscover();
            }
            else
            {
                _forceMassiveStop = false;
                _forceStop = false;
                // Discover-all runs on a worker thread so the form stays responsive while devices
                // are handled one after another.
                Thread thread = new Thread(new ThreadStart(PerformMassiveDiscover));
                thread.Start();
            }
        }

        /// <summary>
        /// Discovers every checked device in grid order, waiting for each discovery and its name
        /// pass before starting the next.
        /// </summary>
        private void PerformMassiveDiscover()
        {
            SetTextInLabel(b_discoverAll, Resources.text_stopDiscover);
            for (int i = 0; i < dgv_bacDevices.Rows.Count; i++)
            {
                if ((bool)(dgv_bacDevices[0, i].Value))
                {
                    // Polls every 10 ms until BacComm has no request pending and the last name
                    // pass has set _canDiscoverNext again.
                    while (_bacComm.IsWaitingInfo() || !_canDiscoverNext)
                    {
                        Thread.Sleep(10);
                    }
                    // The stop request is checked only after the wait, so the device in progress
                    // finishes first.
                    if (_forceMassiveStop)
                    {
                        break;
                    }
                    // A device without a name gets it before its objects are discovered.
                    if (_scannedDevices[i].Name == "")
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        UpdateDeviceName(_scannedDevices[i], i);
                        Cursor.Current = Cursors.Default;
                    }
                    // false keeps object names out of the object grid while many devices are
                    // handled.
                    PerformDiscover(i, false);
                }
            }
            // Waits, as before each device, for the last discovery and its name pass to end
            // before StopDiscover sets _forceStop.
            while (_bacComm.IsWaitingInfo() || !_canDiscoverNext)
            {
                Thread.Sleep(10);
            }
            StopDiscover();
        }

        /// <summary>
        /// Raises the stop request, tells BacComm to stop, and returns the grid, buttons and
        /// progress bar to their idle state.
        /// </summary>
        private void StopDiscover()
        {
            _forceStop = true;
            _bacComm.StopDiscover();
            SetControlProperties(pb_scan, true, false);
            SetProgressBarMode(pb_scan, 100, ProgressBarStyle.Continuous);
            SetControlProperties(dgv_bacDevices, true, true);
            SetControlProperties(b_cancel, true, true);
            SetControlProperties(b_save, true, b_save.Visible);
            SetTextInLabel(b_discoverAll, Resources.text_discoverDevices);
            ArrangeControls(false);
        }

        #endregion

        #region Updates

        /// <summary>
        /// Asks the device object's OBJECT_NAME and stores the decoded name; it shares _mutex with
        /// the name pass.
        /// </summary>
        private void UpdateDeviceName(BACnetScannedDevice dev, int devIndex)
        {
            _mutex.WaitOne();
            try
            {
                string devName;
                if (_bacComm.AskProperty(dev.DevInstance, dev.MacAddress, dev.NetNumber, JalvirixBACnet.GetObjectID(BacnetType.DEV, dev.DevInstance), BacProperty.OBJECT_NAME, out devName))
                {
                    string devOldName = dev.Name;
                    // The reply string is turned into bytes by StringToByteArray and read as
                    // UTF-8.
                    dev.Name = Encoding.UTF8.GetString(JalvirixUtils.TypeUtils.StringToByteArray(devName));
                    _scannedDevices[devIndex] = dev;
                    // The grid row is touched only when the name changed; a failed request leaves
                    // the name as it was.
                    if (devOldName != dev.Name)
                    {
                        UpdateScannedDevice(dev, devIndex);
                    }
                }
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Asks one object's name, stores a changed copy in the device's list, and writes it to
        /// column 1 when allowed.
        /// </summary>
        private void UpdateDeviceObjectName(int devIndex, int objectIndex)
        {
            _mutexObj.WaitOne();
            try
            {
                BACNetClientObject bacnetObject = new BACNetClientObject(_scannedDevices[devIndex].Objects[objectIndex]);
                string description;
                if (_bacComm.AskProperty(_scannedDevices[devIndex].DevInstance, _scannedDevices[devIndex].MacAddress, _scannedDevices[devIndex].NetNumber, bacnetObject.ObjectId, BacProperty.OBJECT_NAME, out description))
                {
                    bacnetObject.Description = Encoding.UTF8.GetString(JalvirixUtils.TypeUtils.StringToByteArray(description));
                    // The copy replaces the list entry, so later checkbox changes apply to the
                    // object that has the new name.
                    _scannedDevices[devIndex].Objects[objectIndex] = bacnetObject;
                    // Only a single-device discovery that was not stopped updates the grid, whose
                    // row index equals the object index.
                    if (_needUpdateTable && !_forceStop)
                    {
                        UpdateCellWithValue(dgv_bacObjects, objectIndex, 1, bacnetObject.Description);
                    }
                }
            }
            finally
            {
                _mutexObj.ReleaseMutex();
            }
        }

        #endregion

        #region Table

        /// <summary>
        /// An index of -1 or past the end of the list does nothing.
        /// </summary>
        private void LoadDeviceInformation(int selectedIndex)
        {
            if (selectedIndex != -1 && _scannedDevices.Count > selectedIndex)
            {
                LoadDeviceObjects(_scannedDevices[selectedIndex].Objects);
            }
        }

        /// <summary>
        /// Rebuilds the object grid from a device's objects in list order, so row index and object
        /// index stay equal; errors are logged.
        /// </summary>
        private void LoadDeviceObjects(List<BACNetClientObject> objects)
        {
            dgv_bacObjects.Rows.Clear();
            try
            {
                foreach (BACNetClientObject obj in objects)
                {
                    AddRowInDataGridView(dgv_bacObjects, CreateBACObjectRow(obj, obj.Description));
                }
            }
            catch (Exception E)
            {
                SessionLog.WriteError("LoadDeviceObjects", E);
            }
        }

        /// <summary>
        /// Keeps the selection for a bulk toggle only when the first selected cell lies in the
        /// check column; otherwise selected is null.
        /// </summary>
        private void dgv_bacObjects_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dgv_bacObjects.SelectedCells.Count > 0)
            {
                int columnIndex = dgv_bacObjects.SelectedCells[0].ColumnIndex;
                foreach (DataGridViewCell cell in dgv_bacObjects.SelectedCells)
                {
                    if (columnIndex != COL_OBJ_CHECK)
                    {
                        columnIndex = -1;
                        break;
                    }
                }
                selected = (columnIndex != -1) ? dgv_bacObjects.SelectedCells : null;
            }
            else selected = null;
        }


        /// <summary>
        /// When several check cells were captured, the value opposite to the current cell's is
        /// written to all of them and saved to the objects; with three cells and the current one
        /// true, all three become false.
        /// </summary>
        private void dgv_bacObjects_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (selected != null)
            {
                // A single cell is left to CellValidated, which saves it when editing ends.
                if (selected.Count <= 1) return;
                Object newValue = null;
                if (selected[0].ColumnIndex == COL_OBJ_CHECK) // CheckCell
                {
                    if (Convert.ToBoolean(dgv_bacObjects.CurrentCell.Value)) newValue = false;
                    else newValue = true;
                }
                for (int i = 0; i < selected.Count; i++)
                {
                    selected[i].Value = newValue;
                    if (selected[i].ColumnIndex == COL_OBJ_CHECK) // CheckCell
                    {
                        SaveObjectInformation(dgv_bacDevices.SelectedRows[0].Index, selected[i].RowIndex, (bool)newValue);
                    }
                }
                // The capture is cleared so only the first dirty change of this click applies the
                // bulk value.
                selected = null;
            }
        }

        private void dgv_bacObjects_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Saves a single checkbox edit to the object; without a selected device row the lookup
            // throws and the error is logged.
            if (e.ColumnIndex == COL_OBJ_CHECK)  // CheckCell
            {
                try
                {
                    SaveObjectInformation(dgv_bacDevices.SelectedRows[0].Index, e.RowIndex, (bool)dgv_bacObjects[e.ColumnIndex, e.RowIndex].Value);
                }
                catch (Exception d)
                {
                    SessionLog.WriteError(d);
                }
            }
        }

        /// <summary>
        /// Enable or disable the selected object
        /// </summary>
        /// <param name="devIndex">Parent device</param>
        /// <param name="objectIndex">Index of the object to modify</param>
        /// <param name="enabled">Enable or disable</param>
        private void SaveObjectInformation(int devIndex, int objectIndex, bool enabled)
        {
            _scannedDevices[devIndex].Objects[objectIndex].Enabled = enabled;
        }

        private void dgv_bacDevices_SelectionChanged(object sender, EventArgs e)
        {
            // A selection caused by a programmatic add is cleared instead of loading a device.
            if (_isAutomaticRowUpdate)
            {
                dgv_bacDevices.ClearSelection();
            }
            else
            {
                // One row shows that device's objects, fetching its name first if it has none;
                // several rows hide the object grid; no rows changes nothing.
                if (dgv_bacDevices.SelectedRows.Count == 1)        //Prevent two objects at the same time
                {
                    dgv_bacObjects.Visible = true;
                    int scannedDeviceIndex = dgv_bacDevices.SelectedRows[0].Index;
                    if (_scannedDevices[scannedDeviceIndex].Name == "")
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        UpdateDeviceName(_scannedDevices[scannedDeviceIndex], scannedDeviceIndex);
                        Cursor.Current = Cursors.Default;
                    }
                    LoadDeviceInformation(scannedDeviceIndex);
                }
                else
                {
                    if (dgv_bacDevices.SelectedRows.Count > 1)
                    {
                        dgv_bacObjects.Visible = false;
                    }
                }
            }
            // The flag is cleared here too, so one programmatic add suppresses at most one load.
            _isAutomaticRowUpdate = false;
        }


        /// <summary>
        /// Keeps the selection for a bulk enable toggle only when every selected cell is in column
        /// 0.
        /// </summary>
        private void dgv_bacDevices_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dgv_bacDevices.SelectedCells.Count > 0)
            {
                foreach (DataGridViewCell cell in dgv_bacDevices.SelectedCells)
                {
                    if (cell.ColumnIndex != 0)
                    {
                        selectedDevs = null;
                        return;
                    }
                }
                selectedDevs = dgv_bacDevices.SelectedCells;
            }
            else selectedDevs = null;
        }


        /// <summary>
        /// One cell saves the current value for the selected row; several cells all get the value
        /// opposite to the current cell's.
        /// </summary>
        private void dgv_bacDevices_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (selectedDevs != null)
            {
                if (selectedDevs.Count < 1) return;
                if (selectedDevs.Count == 1)
                {
                    SaveDeviceEnabled(dgv_bacDevices.SelectedRows[0].Index, Convert.ToBoolean(dgv_bacDevices.CurrentCell.Value));
                }
                else
                {
                    bool newValue = false;
                    if (selectedDevs[0].ColumnIndex == 0) // CheckCell
                    {
                        if (Convert.ToBoolean(dgv_bacDevices.CurrentCell.Value)) newValue = false;
                        else newValue = true;
                    }
                    for (int i = 0; i < selectedDevs.Count; i++)
                    {
                        selectedDevs[i].Value = newValue;
                        SaveDeviceEnabled(selectedDevs[i].RowIndex, newValue);
                    }
                }
                selectedDevs = null;
            }
        }

        /// <summary>
        /// Saves to the scanned device's Enabled field; the save checks read the grid's column 0
        /// value instead.
        /// </summary>
        private void SaveDeviceEnabled(int index, bool value)
        {
            _scannedDevices[index].Enabled = value;
        }

        #endregion

        #endregion

        #region Advanced configuration

        /// <summary>
        /// The dialog works on the current settings; on OK they are kept and a new scan starts with
        /// them.
        /// </summary>
        private void b_advConfig_Click(object sender, EventArgs e)
        {
            using (frmAdvDiscoverBACnet frmAdvDiscoverBACnet = new frmAdvDiscoverBACnet(_explorerConfig, false))
            {
                frmAdvDiscoverBACnet.StartPosition = FormStartPosition.CenterParent;
                frmAdvDiscoverBACnet.ShowDialog();
                if (frmAdvDiscoverBACnet.DialogResult == DialogResult.OK)
                {
                    _explorerConfig = frmAdvDiscoverBACnet.ExplorerConfig;
                    _bacComm.StartScan(_explorerConfig);
                }
            }
        }

        #endregion

        #region Discover mode

        /// <summary>
        /// All three radios go to one update; CheckedChanged fires for the radio turned off as well
        /// as the one turned on, and the result is the same.
        /// </summary>
        private void rb_saveAdd_CheckedChanged(object sender, EventArgs e)
        {
            UpdateImportModeFlags();
        }

        private void rb_saveReplace_CheckedChanged(object sender, EventArgs e)
        {
            UpdateImportModeFlags();
        }

        private void rb_saveAssign_CheckedChanged(object sender, EventArgs e)
        {
            UpdateImportModeFlags();
        }

        /// <summary>
        /// Mode follows whichever radio is checked and stays unchanged if none is; ASSIGN shows the
        /// assignment column and hides the discover and count columns.
        /// </summary>
        private void UpdateImportModeFlags()
        {
            if (rb_saveAdd.Checked) _importMode = BacnetDiscoverImportMode.ADD;
            else if (rb_saveReplace.Checked) _importMode = BacnetDiscoverImportMode.REPLACE;
            else if (rb_saveAssign.Checked)
            {
                _importMode = BacnetDiscoverImportMode.ASSIGN;
            }
            dgv_bacDevices.Columns[COL_DEV_ASSIGN].Visible = rb_saveAssign.Checked;
            dgv_bacDevices.Columns[COL_DEV_DISCOVER].Visible = !rb_saveAssign.Checked;
            dgv_bacDevices.Columns[COL_DEV_OBJCOUNT].Visible = !rb_saveAssign.Checked;
        }

    #endregion

    #region Listening

    /// <summary>
    /// Handlers are attached before rows are loaded and traffic is disabled, then listening starts
    /// only when BacComm reports a connection; otherwise save is disabled.
    /// </summary>
    private void frmDiscoverBacnet_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrderMgr = new TabOrderManager(this);
            tabOrderMgr.SetTabOrder();
            SetCustomTooltips();
            CreateHandlers();
            LoadScannedDevices();
            EnableDisableComms(true);
            if (_bacComm.GetConnection)
            {
                StartListening();
            }
            else b_save.Enabled = false;
        }

        /// <summary>
        /// Outside router mode the medium reported by BacComm becomes the explorer mode and is
        /// shown; then listening and the scan start.
        /// </summary>
        private void StartListening()
        {
            if (_bacComm.GetConnection)
            {
                if (!_isRouter)
                {
                    _bacComm.AskMedia(out BacnetExplorerMode media);
                    _explorerConfig.Mode = media;
                    SetTextInLabel(l_exploreMode, JalvirixBACnet.GetExplorerModeString(_explorerConfig.Mode));
                }
                _bacComm.StartListening();
                SetTextInLabel(b_scan, Resources.text_stop);
                SetTextInLabel(l_exploreStatus, Resources.text_exploring);
                _isListening = true;
                _bacComm.StartScan(_explorerConfig);
                SetTextInLabel(b_scan, Resources.text_stop);
                SetTextInLabel(l_exploreStatus, Resources.text_exploring);
                _isListening = true;
            }
            else MetroMessageBox.Show(this, Properties.Resources.warning_startExploreNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Listening stops first, then the scan is stopped if BacComm still reports one running.
        /// </summary>
        private void StopListening()
        {
            _bacComm.StopListening();
            _isListening = false;
            SetTextInLabel(b_scan, Resources.text_startExplore);
            SetTextInLabel(l_exploreStatus, "");
            if (_bacComm.IsScanning()) _bacComm.StopScan();
        }

        /// <summary>
        /// The button toggles between listening and stopped based on _isListening.
        /// </summary>
        private void b_scan_Click(object sender, EventArgs e)
        {
            if (_isListening) StopListening();
            else StartListening();
        }

        /// <summary>
        /// Only an enabled button cell in the discover column starts a discovery, and it uses the
        /// selected row's index.
        /// </summary>
        private void dgv_bacDevices_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Do discover
            if (DeviceUtils.IsANonHeaderLinkCell(e) && dgv_bacDevices[e.ColumnIndex, e.RowIndex] is DataGridViewButtonCell)
            {
                if (e.RowIndex >= 0 && e.ColumnIndex == COL_DEV_DISCOVER)
                {
                    if (((DataGridViewDisableButtonCell)dgv_bacDevices[COL_DEV_DISCOVER, e.RowIndex]).Enabled)
                    {
                        PerformDiscover(dgv_bacDevices.SelectedRows[0].Index, true);
                    }
                }
            }
        }

        /// <summary>
        /// Choosing an assignment maps the combo text to a user device index; the discover button
        /// is then replaced by a read-only "-" cell, and clearing the choice brings back an enabled
        /// button.
        /// </summary>
        private void dgv_bacDevices_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (DeviceUtils.IsANonHeaderLinkCell(e) && dgv_bacDevices[e.ColumnIndex, e.RowIndex] is DataGridViewComboBoxCell)
            {
                if (e.RowIndex >= 0 && e.ColumnIndex == COL_DEV_ASSIGN)
                {
                    // Set assign index
                    _scannedDevices[e.RowIndex].SetAssignIndexFromCell((string)dgv_bacDevices[COL_DEV_ASSIGN, e.RowIndex].Value, _userDevices);
                    // Update cell value
                    if (_scannedDevices[e.RowIndex].AssignIndex != -1)
                    {
                        DataGridViewCell cell = new DataGridViewTextBoxCell();
                        cell.Value = "-";
                        dgv_bacDevices[COL_DEV_DISCOVER, e.RowIndex] = cell;
                        cell.ReadOnly = true;
                    }
                    else
                    {
                        DataGridViewDisableButtonCell cell = new DataGridViewDisableButtonCell();
                        cell.Value = Resources.text_discover;
                        cell.Enabled = true;
                        dgv_bacDevices[COL_DEV_DISCOVER, e.RowIndex] = cell;
                    }
                }
            }
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds both grids, panels and buttons and wires all handlers; the device grid's column
        /// order defines the COL_DEV constants, and rb_saveReplace is checked before its
        /// CheckedChanged handler is attached, so that change does not run UpdateImportModeFlags.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDiscoverBacnet));
            DataGridViewCellStyle devicesHeaderStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle devicesRowHeaderStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle deviceCheckColumnStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle objectsHeaderStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle objectsRowHeaderStyle = new DataGridViewCellStyle();
            splitContainer1 = new SplitContainer();
            panel1 = new Panel();
            metroLabel1 = new JalvirixLabel();
            dgv_bacDevices = new DataGridView();
            dataGridViewTextBoxColumn6 = new DataGridViewCheckAndTextColumn();
            Column3 = new DataGridViewTextBoxColumn();
            Column4 = new DataGridViewTextBoxColumn();
            Column5 = new DataGridViewTextBoxColumn();
            Column6 = new DataGridViewTextBoxColumn();
            Column7 = new DataGridViewComboBoxColumn();
            Column8 = new DataGridViewDisableButtonColumn();
            Column9 = new DataGridViewTextBoxColumn();
            p_deviceInfo = new Panel();
            l_scanInfo = new JalvirixLabel();
            metroLabel5 = new JalvirixLabel();
            l_percentScan = new JalvirixLabel();
            dgv_bacObjects = new DataGridView();
            Column2 = new DataGridViewCheckBoxColumn();
            dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            Column1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            pb_scan = new MetroProgressBar();
            tt_discoverBACnet = new MetroFramework.Components.MetroToolTip();
            p_discover = new TransparentPanel();
            p_explorerMode = new Panel();
            metroLabel4 = new JalvirixLabel();
            l_exploreMode = new JalvirixLabel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            b_cancel = new JalvirixButton();
            b_save = new JalvirixButton();
            rb_saveAssign = new JalvirixRadioButton();
            rb_saveAdd = new JalvirixRadioButton();
            rb_saveReplace = new JalvirixRadioButton();
            b_advConfig = new JalvirixButton();
            l_exploreStatus = new JalvirixLabel();
            l_foundBaudrates = new JalvirixLabel();
            b_discoverAll = new JalvirixButton();
            metroLabel7 = new JalvirixLabel();
            metroLabel3 = new JalvirixLabel();
            panel6 = new Panel();
            l_channelTitle = new JalvirixLabel();
            panel4 = new Panel();
            b_scan = new JalvirixButton();
            panel3 = new Panel();
            label11 = new JalvirixLabel();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            dataGridViewButtonColumn1 = new DataGridViewButtonColumn();
            dataGridViewButtonColumn2 = new DataGridViewButtonColumn();
            dataGridViewButtonColumn3 = new DataGridViewButtonColumn();
            dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            dataGridViewButtonColumn4 = new DataGridViewButtonColumn();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgv_bacDevices).BeginInit();
            p_deviceInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgv_bacObjects).BeginInit();
            p_discover.SuspendLayout();
            p_explorerMode.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(splitContainer1, "splitContainer1");
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Panel1.Controls.Add(panel1);
            splitContainer1.Panel2.Controls.Add(p_deviceInfo);
            // 
            // panel1
            // 
            panel1.Controls.Add(metroLabel1);
            panel1.Controls.Add(dgv_bacDevices);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // metroLabel1
            // 
            resources.ApplyResources(metroLabel1, "metroLabel1");
            metroLabel1.ForeColor = Color.Black;
            metroLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            metroLabel1.Name = "metroLabel1";
            // 
            // dgv_bacDevices
            // 
            dgv_bacDevices.AllowUserToAddRows = false;
            dgv_bacDevices.AllowUserToDeleteRows = false;
            dgv_bacDevices.AllowUserToResizeColumns = false;
            dgv_bacDevices.AllowUserToResizeRows = false;
            resources.ApplyResources(dgv_bacDevices, "dgv_bacDevices");
            dgv_bacDevices.BackgroundColor = Color.White;
            dgv_bacDevices.BorderStyle = BorderStyle.Fixed3D;
            dgv_bacDevices.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            devicesHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            devicesHeaderStyle.BackColor = SystemColors.Control;
            devicesHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25F);
            devicesHeaderStyle.ForeColor = SystemColors.WindowText;
            devicesHeaderStyle.SelectionBackColor = SystemColors.Control;
            devicesHeaderStyle.SelectionForeColor = Color.Black;
            devicesHeaderStyle.WrapMode = DataGridViewTriState.True;
            dgv_bacDevices.ColumnHeadersDefaultCellStyle = devicesHeaderStyle;
            dgv_bacDevices.Columns.AddRange(new DataGridViewColumn[] {
            dataGridViewTextBoxColumn6,
            Column3,
            Column4,
            Column5,
            Column6,
            Column7,
            Column8,
            Column9});
            dgv_bacDevices.EditMode = DataGridViewEditMode.EditOnEnter;
            dgv_bacDevices.EnableHeadersVisualStyles = false;
            dgv_bacDevices.GridColor = SystemColors.ControlLight;
            dgv_bacDevices.Name = "dgv_bacDevices";
            dgv_bacDevices.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            devicesRowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            devicesRowHeaderStyle.BackColor = Color.White;
            devicesRowHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25F);
            devicesRowHeaderStyle.ForeColor = SystemColors.WindowText;
            devicesRowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            devicesRowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            devicesRowHeaderStyle.WrapMode = DataGridViewTriState.True;
            dgv_bacDevices.RowHeadersDefaultCellStyle = devicesRowHeaderStyle;
            dgv_bacDevices.RowHeadersVisible = false;
            dgv_bacDevices.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            dgv_bacDevices.RowTemplate.Height = 25;
            dgv_bacDevices.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv_bacDevices.CellContentClick += new DataGridViewCellEventHandler(dgv_bacDevices_CellContentClick);
            dgv_bacDevices.CellMouseDown += new DataGridViewCellMouseEventHandler(dgv_bacDevices_CellMouseDown);
            dgv_bacDevices.CellValidated += new DataGridViewCellEventHandler(dgv_bacDevices_CellValidated);
            dgv_bacDevices.CurrentCellDirtyStateChanged += new EventHandler(dgv_bacDevices_CurrentCellDirtyStateChanged);
            dgv_bacDevices.SelectionChanged += new EventHandler(dgv_bacDevices_SelectionChanged);
            // 
            // dataGridViewTextBoxColumn6
            // 
            dataGridViewTextBoxColumn6.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            deviceCheckColumnStyle.NullValue = false;
            deviceCheckColumnStyle.Padding = new Padding(1, 0, 0, 0);
            deviceCheckColumnStyle.WrapMode = DataGridViewTriState.True;
            dataGridViewTextBoxColumn6.DefaultCellStyle = deviceCheckColumnStyle;
            resources.ApplyResources(dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            dataGridViewTextBoxColumn6.Resizable = DataGridViewTriState.True;
            dataGridViewTextBoxColumn6.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // Column3
            // 
            resources.ApplyResources(Column3, "Column3");
            Column3.Name = "Column3";
            Column3.ReadOnly = true;
            // 
            // Column4
            // 
            resources.ApplyResources(Column4, "Column4");
            Column4.Name = "Column4";
            Column4.ReadOnly = true;
            // 
            // Column5
            // 
            resources.ApplyResources(Column5, "Column5");
            Column5.Name = "Column5";
            Column5.ReadOnly = true;
            // 
            // Column6
            // 
            resources.ApplyResources(Column6, "Column6");
            Column6.Name = "Column6";
            Column6.ReadOnly = true;
            // 
            // Column7
            // 
            resources.ApplyResources(Column7, "Column7");
            Column7.Name = "Column7";
            // 
            // Column8
            // 
            resources.ApplyResources(Column8, "Column8");
            Column8.Name = "Column8";
            Column8.Resizable = DataGridViewTriState.True;
            // 
            // Column9
            // 
            resources.ApplyResources(Column9, "Column9");
            Column9.Name = "Column9";
            Column9.ReadOnly = true;
            // 
            // p_deviceInfo
            // 
            p_deviceInfo.Controls.Add(l_scanInfo);
            p_deviceInfo.Controls.Add(metroLabel5);
            p_deviceInfo.Controls.Add(l_percentScan);
            p_deviceInfo.Controls.Add(dgv_bacObjects);
            p_deviceInfo.Controls.Add(pb_scan);
            resources.ApplyResources(p_deviceInfo, "p_deviceInfo");
            p_deviceInfo.Name = "p_deviceInfo";
            // 
            // l_scanInfo
            // 
            resources.ApplyResources(l_scanInfo, "l_scanInfo");
            l_scanInfo.ForeColor = Color.Black;
            l_scanInfo.JalvirixStyle = JalvirixLabelStyle.Small;
            l_scanInfo.Name = "l_scanInfo";
            // 
            // metroLabel5
            // 
            resources.ApplyResources(metroLabel5, "metroLabel5");
            metroLabel5.ForeColor = Color.Black;
            metroLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            metroLabel5.Name = "metroLabel5";
            // 
            // l_percentScan
            // 
            resources.ApplyResources(l_percentScan, "l_percentScan");
            l_percentScan.ForeColor = Color.Black;
            l_percentScan.JalvirixStyle = JalvirixLabelStyle.Small;
            l_percentScan.Name = "l_percentScan";
            // 
            // dgv_bacObjects
            // 
            dgv_bacObjects.AllowUserToAddRows = false;
            dgv_bacObjects.AllowUserToDeleteRows = false;
            dgv_bacObjects.AllowUserToResizeRows = false;
            resources.ApplyResources(dgv_bacObjects, "dgv_bacObjects");
            dgv_bacObjects.BackgroundColor = Color.White;
            dgv_bacObjects.BorderStyle = BorderStyle.Fixed3D;
            dgv_bacObjects.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            objectsHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            objectsHeaderStyle.BackColor = SystemColors.Control;
            objectsHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25F);
            objectsHeaderStyle.ForeColor = SystemColors.WindowText;
            objectsHeaderStyle.SelectionBackColor = SystemColors.Control;
            objectsHeaderStyle.SelectionForeColor = Color.Black;
            objectsHeaderStyle.WrapMode = DataGridViewTriState.True;
            dgv_bacObjects.ColumnHeadersDefaultCellStyle = objectsHeaderStyle;
            dgv_bacObjects.Columns.AddRange(new DataGridViewColumn[] {
            Column2,
            dataGridViewTextBoxColumn4,
            Column1,
            dataGridViewTextBoxColumn3});
            dgv_bacObjects.EditMode = DataGridViewEditMode.EditOnEnter;
            dgv_bacObjects.EnableHeadersVisualStyles = false;
            dgv_bacObjects.GridColor = SystemColors.ControlLight;
            dgv_bacObjects.Name = "dgv_bacObjects";
            dgv_bacObjects.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            objectsRowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            objectsRowHeaderStyle.BackColor = Color.White;
            objectsRowHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25F);
            objectsRowHeaderStyle.ForeColor = SystemColors.WindowText;
            objectsRowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            objectsRowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            objectsRowHeaderStyle.WrapMode = DataGridViewTriState.True;
            dgv_bacObjects.RowHeadersDefaultCellStyle = objectsRowHeaderStyle;
            dgv_bacObjects.RowHeadersVisible = false;
            dgv_bacObjects.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            dgv_bacObjects.RowTemplate.Height = 25;
            dgv_bacObjects.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgv_bacObjects.CellMouseDown += new DataGridViewCellMouseEventHandler(dgv_bacObjects_CellMouseDown);
            dgv_bacObjects.CellValidated += new DataGridViewCellEventHandler(dgv_bacObjects_CellValidated);
            dgv_bacObjects.CurrentCellDirtyStateChanged += new EventHandler(dgv_bacObjects_CurrentCellDirtyStateChanged);
            // 
            // Column2
            // 
            resources.ApplyResources(Column2, "Column2");
            Column2.Name = "Column2";
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewTextBoxColumn4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // Column1
            // 
            resources.ApplyResources(Column1, "Column1");
            Column1.Name = "Column1";
            Column1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewTextBoxColumn3.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // pb_scan
            // 
            resources.ApplyResources(pb_scan, "pb_scan");
            pb_scan.Name = "pb_scan";
            // 
            // tt_discoverBACnet
            // 
            tt_discoverBACnet.Style = MetroColorStyle.Teal;
            tt_discoverBACnet.StyleManager = null;
            tt_discoverBACnet.Theme = MetroThemeStyle.Light;
            // 
            // p_discover
            // 
            resources.ApplyResources(p_discover, "p_discover");
            p_discover.Controls.Add(p_explorerMode);
            p_discover.Controls.Add(splitContainer1);
            p_discover.Controls.Add(flowLayoutPanel1);
            p_discover.Controls.Add(b_advConfig);
            p_discover.Controls.Add(l_exploreStatus);
            p_discover.Controls.Add(l_foundBaudrates);
            p_discover.Controls.Add(b_discoverAll);
            p_discover.Controls.Add(metroLabel7);
            p_discover.Controls.Add(metroLabel3);
            p_discover.Controls.Add(panel6);
            p_discover.Controls.Add(l_channelTitle);
            p_discover.Controls.Add(panel4);
            p_discover.Controls.Add(b_scan);
            p_discover.Controls.Add(panel3);
            p_discover.Controls.Add(label11);
            p_discover.Name = "p_discover";
            // 
            // p_explorerMode
            // 
            p_explorerMode.Controls.Add(metroLabel4);
            p_explorerMode.Controls.Add(l_exploreMode);
            resources.ApplyResources(p_explorerMode, "p_explorerMode");
            p_explorerMode.Name = "p_explorerMode";
            // 
            // metroLabel4
            // 
            resources.ApplyResources(metroLabel4, "metroLabel4");
            metroLabel4.ForeColor = Color.Black;
            metroLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            metroLabel4.Name = "metroLabel4";
            // 
            // l_exploreMode
            // 
            resources.ApplyResources(l_exploreMode, "l_exploreMode");
            l_exploreMode.ForeColor = Color.Black;
            l_exploreMode.JalvirixStyle = JalvirixLabelStyle.Small;
            l_exploreMode.Name = "l_exploreMode";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(b_cancel);
            flowLayoutPanel1.Controls.Add(b_save);
            flowLayoutPanel1.Controls.Add(rb_saveAssign);
            flowLayoutPanel1.Controls.Add(rb_saveAdd);
            flowLayoutPanel1.Controls.Add(rb_saveReplace);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // b_cancel
            // 
            resources.ApplyResources(b_cancel, "b_cancel");
            b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_cancel.Name = "b_cancel";
            b_cancel.Click += new EventHandler(b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(b_save, "b_save");
            b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_save.Name = "b_save";
            b_save.Click += new EventHandler(b_save_Click);
            // 
            // rb_saveAssign
            // 
            resources.ApplyResources(rb_saveAssign, "rb_saveAssign");
            rb_saveAssign.ForeColor = Color.Black;
            rb_saveAssign.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_saveAssign.Name = "rb_saveAssign";
            rb_saveAssign.CheckedChanged += new EventHandler(rb_saveAssign_CheckedChanged);
            // 
            // rb_saveAdd
            // 
            resources.ApplyResources(rb_saveAdd, "rb_saveAdd");
            rb_saveAdd.ForeColor = Color.Black;
            rb_saveAdd.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_saveAdd.Name = "rb_saveAdd";
            rb_saveAdd.CheckedChanged += new EventHandler(rb_saveAdd_CheckedChanged);
            // 
            // rb_saveReplace
            // 
            resources.ApplyResources(rb_saveReplace, "rb_saveReplace");
            rb_saveReplace.Checked = true;
            rb_saveReplace.ForeColor = Color.Black;
            rb_saveReplace.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            rb_saveReplace.Name = "rb_saveReplace";
            rb_saveReplace.TabStop = true;
            rb_saveReplace.CheckedChanged += new EventHandler(rb_saveReplace_CheckedChanged);
            // 
            // b_advConfig
            // 
            resources.ApplyResources(b_advConfig, "b_advConfig");
            b_advConfig.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_advConfig.Name = "b_advConfig";
            b_advConfig.Click += new EventHandler(b_advConfig_Click);
            // 
            // l_exploreStatus
            // 
            resources.ApplyResources(l_exploreStatus, "l_exploreStatus");
            l_exploreStatus.ForeColor = Color.Black;
            l_exploreStatus.JalvirixStyle = JalvirixLabelStyle.Small;
            l_exploreStatus.Name = "l_exploreStatus";
            // 
            // l_foundBaudrates
            // 
            resources.ApplyResources(l_foundBaudrates, "l_foundBaudrates");
            l_foundBaudrates.ForeColor = Color.Black;
            l_foundBaudrates.JalvirixStyle = JalvirixLabelStyle.Small;
            l_foundBaudrates.Name = "l_foundBaudrates";
            // 
            // b_discoverAll
            // 
            resources.ApplyResources(b_discoverAll, "b_discoverAll");
            b_discoverAll.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_discoverAll.Name = "b_discoverAll";
            b_discoverAll.Click += new EventHandler(b_discoverAll_Click);
            // 
            // metroLabel7
            // 
            resources.ApplyResources(metroLabel7, "metroLabel7");
            metroLabel7.ForeColor = Color.Black;
            metroLabel7.JalvirixStyle = JalvirixLabelStyle.Small;
            metroLabel7.Name = "metroLabel7";
            // 
            // metroLabel3
            // 
            resources.ApplyResources(metroLabel3, "metroLabel3");
            metroLabel3.ForeColor = Color.Black;
            metroLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            metroLabel3.Name = "metroLabel3";
            // 
            // panel6
            // 
            resources.ApplyResources(panel6, "panel6");
            panel6.BackColor = Color.LightGray;
            panel6.Name = "panel6";
            // 
            // l_channelTitle
            // 
            resources.ApplyResources(l_channelTitle, "l_channelTitle");
            l_channelTitle.ForeColor = Color.DimGray;
            l_channelTitle.JalvirixStyle = JalvirixLabelStyle.Title;
            l_channelTitle.Name = "l_channelTitle";
            // 
            // panel4
            // 
            resources.ApplyResources(panel4, "panel4");
            panel4.BackColor = Color.LightGray;
            panel4.Name = "panel4";
            // 
            // b_scan
            // 
            resources.ApplyResources(b_scan, "b_scan");
            b_scan.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_scan.Name = "b_scan";
            b_scan.Click += new EventHandler(b_scan_Click);
            // 
            // panel3
            // 
            resources.ApplyResources(panel3, "panel3");
            panel3.BackColor = Color.LightGray;
            panel3.Name = "panel3";
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.ForeColor = Color.DimGray;
            label11.JalvirixStyle = JalvirixLabelStyle.Title;
            label11.Name = "label11";
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            dataGridViewTextBoxColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            resources.ApplyResources(dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.ReadOnly = true;
            dataGridViewTextBoxColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewButtonColumn1
            // 
            dataGridViewButtonColumn1.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            dataGridViewButtonColumn1.Resizable = DataGridViewTriState.True;
            // 
            // dataGridViewButtonColumn2
            // 
            dataGridViewButtonColumn2.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(dataGridViewButtonColumn2, "dataGridViewButtonColumn2");
            dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
            // 
            // dataGridViewButtonColumn3
            // 
            dataGridViewButtonColumn3.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(dataGridViewButtonColumn3, "dataGridViewButtonColumn3");
            dataGridViewButtonColumn3.Name = "dataGridViewButtonColumn3";
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewTextBoxColumn5.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            dataGridViewTextBoxColumn5.ReadOnly = true;
            dataGridViewTextBoxColumn5.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewButtonColumn4
            // 
            dataGridViewButtonColumn4.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(dataGridViewButtonColumn4, "dataGridViewButtonColumn4");
            dataGridViewButtonColumn4.Name = "dataGridViewButtonColumn4";
            // 
            // frmDiscoverBacnet
            // 
            AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            Controls.Add(p_discover);
            KeyPreview = true;
            MinimizeBox = false;
            Name = "frmDiscoverBacnet";
            ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            Load += new EventHandler(frmDiscoverBacnet_Load);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dgv_bacDevices).EndInit();
            p_deviceInfo.ResumeLayout(false);
            p_deviceInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dgv_bacObjects).EndInit();
            p_discover.ResumeLayout(false);
            p_discover.PerformLayout();
            p_explorerMode.ResumeLayout(false);
            p_explorerMode.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
