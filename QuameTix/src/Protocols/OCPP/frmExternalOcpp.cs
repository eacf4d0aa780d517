/*
 * Edits the OCPP setup of one or more chargers: a single-charger panel when there is one charger,
 * and a grid plus working-mode panel when there are several, along with TCP, heartbeat,
 * meter-value and smart-charging settings. The form keeps its own copies of the chargers and
 * charging profiles and does not store anything itself; each accepted edit is reported to the
 * owner by raising one of its events with a MyEventArgs payload. The owner fills it through
 * InitializeComms, InitializeLicense, InitializeChargersArray and InitializeGlobalParams while
 * LoadingForm is still true. Most setting handlers raise nothing until the owner clears
 * LoadingForm. The grid handlers, the identifier and connector handlers, and the scan do not check
 * LoadingForm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using SelroTor;
using QuameTix.Protocols.OCPP.SmartCharging;
using QuameTix.JalvirixUtils;

namespace QuameTix.Protocols.OCPP
{
    public partial class frmExternalOcpp : Form
    {
        #region Variables

        /// <summary>
        /// Working copy of the chargers. FillChargersInTable adds rows in list order, so a grid
        /// RowIndex is also the index into this list, and the grid handlers rely on that.
        /// </summary>
        private List<OcppCharger> _chargers;
        /// <summary>
        /// Copy of the charging profiles handed to frmChargingProfile; replaced by the dialog's
        /// list when the dialog returns OK.
        /// </summary>
        private List<SmartCharging.ChargingProfile> _profiles;

        /// <summary>
        /// Connection used by the scan and the connection check; set by InitializeComms. The scan
        /// shows a warning and stops if it is still null.
        /// </summary>
        private V6CommObject _mComm;
        /// <summary>
        /// Licence limit passed to frmDiscoverOcpp when scanning.
        /// </summary>
        private int _maxChargers;
        private int _maxConnectors;
        /// <summary>
        /// Shared by b_checkConnection_Click and DataReceived: the click sets the flag, and
        /// DataReceived clears it and stores the matching reply line, which ends the click's wait
        /// loop.
        /// </summary>
        private bool isCheckingConn = false;
        private string checkConnectionResponse = "";
        /// <summary>
        /// Milliseconds. The wait loop sleeps 100 ms per pass, so it runs at most 45000 / 100 = 450
        /// passes, about 45 s plus the time spent in DoEvents.
        /// </summary>
        private const int TIMEOUT_CHECK = 45000;
        /// <summary>
        /// Cells captured at mouse-down, but only when all of them sit in one column; otherwise
        /// null. dgv_units_CurrentCellDirtyStateChanged consumes it and resets it.
        /// </summary>
        private DataGridViewSelectedCellCollection selected;

        #endregion Variables

        #region Events

        /// <summary>
        /// Raised with the whole _chargers list as sender after a scan, a working-mode switch or a
        /// smart-charging toggle.
        /// </summary>
        public event EventHandler IntializeAllChargers;

        /// <summary>
        /// Raised with the changed charger as sender for connector-count edits and for grid columns
        /// where OcppCharger.RequiresRecreateSignals returns true.
        /// </summary>
        public event EventHandler<MyEventArgs> ModifyCharger;

        /// <summary>
        /// Raised when the Enabled column (index 0) of a grid row changes.
        /// </summary>
        public event EventHandler<MyEventArgs> AddRemoveCharger;

        /// <summary>
        /// Carries the TCP port and keep-alive values together, whichever of the two boxes was
        /// edited.
        /// </summary>
        public event EventHandler<MyEventArgs> UpdateTCPConfiguration;

        /// <summary>
        /// Sender is the selected OCPPWorkingMode from the radio buttons, or null from
        /// control_Validated; the args carry the IP text and the port value.
        /// </summary>
        public event EventHandler<MyEventArgs> UpdateWorkingMode;

        public event EventHandler<MyEventArgs> UpdateHeartbeatInterval;

        public event EventHandler<MyEventArgs> UpdateMeterValueSampleInterval;

        public event EventHandler<MyEventArgs> UpdateEnabledMeterValueSampleConfiguration;

        public event EventHandler<MyEventArgs> UpdateMeterValuesData;

        /// <summary>
        /// Raised for identifier edits and for grid columns that do not need
        /// RequiresRecreateSignals.
        /// </summary>
        public event EventHandler<MyEventArgs> ModifyChargerNoUpdate;

        /// <summary>
        /// Raised once, with a null sender, before a multi-cell batch edit starts sending per-row
        /// events.
        /// </summary>
        public event EventHandler<MyEventArgs> StopUpdate;

        public event EventHandler<MyEventArgs> UpdateEnableSmartCharging;

        public event EventHandler<MyEventArgs> UpdateChargingProfiles;

        #endregion Events

        #region Properties

        /// <summary>
        /// While true, dgv_units_CellValidated ignores validations. It is set around the table
        /// rebuild after a scan, so rows written by code are not pushed back as user edits.
        /// </summary>
        public bool AutoChangeTable { get; set; }

        /// <summary>
        /// It indicates that the form is loading and no need to apply the changes
        /// </summary>
        public bool LoadingForm { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Runs the tab-order setup, the grid double-buffering, the tooltips and then the OEM
        /// colours once the form loads.
        /// </summary>
        private void frmExternalOcpp_Load(object sender, EventArgs e)
        {
            // Necessary workaround for automatic TabOrder of WinForms is crashing, causing blank forms
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();

            // Trick to reduce flickering on rebuilding table
            dgv_chargers.GetType().GetProperty("DoubleBuffered",
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance).SetValue(dgv_chargers, true, null);

            SetCustomToolTips();
            // Runs after InitializeComponent has applied the designer styles, so the corporate
            // colour replaces the designer's selection colours.
            SetOEMResources();
        }

        /// <summary>
        /// Sets the default OEM resources permitting different appearance
        /// </summary>
        private void SetOEMResources()
        {
            // RowsDefaultCellStyle takes precedence over DefaultCellStyle for data rows, so both
            // are set to get the same selection colour everywhere.
            dgv_chargers.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_chargers.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        public frmExternalOcpp()
        {
            InitializeComponent();
            // Loading until the project fills it (LoadFormOptions): Mono focuses the first control
            // when the form is shown, which checks a working-mode radio button before the
            // chargers are given.
            LoadingForm = true;
            // Uses this.Name, which InitializeComponent sets to "frmExternalOcpp", so it must come
            // after that call.
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        /// <summary>
        /// The grid is left out here because its tooltip is swapped per column on mouse enter.
        /// </summary>
        private void SetCustomToolTips()
        {
            // Tooltips configuration OCPP Page Right
            tt_ocpp.SetToolTip(tb_chargeId, Resources.tooltip_tb_chargerId);
            tt_ocpp.SetToolTip(nb_connectors, Resources.tooltip_tb_numConnectors);

            tt_ocpp.SetToolTip(b_scan, Resources.tooltip_b_scan);

            // Tooltips configuration OCPP Page Left
            tt_ocpp.SetToolTip(nb_port, Resources.tooltip_nb_tcpPort);
            tt_ocpp.SetToolTip(nb_keepAlive, Resources.tooltip_nb_keepAlive);

            tt_ocpp.SetToolTip(rb_bmsCentralSystem, Resources.tooltip_rb_bmsCentralSystem);
            tt_ocpp.SetToolTip(rb_extCentralSystem, Resources.tooltip_rb_extCentralSystem);
            tt_ocpp.SetToolTip(tb_ip, Resources.tooltip_tb_ip);
            tt_ocpp.SetToolTip(nb_portCS, Resources.tooltip_nb_portCS);

            tt_ocpp.SetToolTip(nb_heartBeat, Resources.tooltip_nb_heartBeat);

            tt_ocpp.SetToolTip(cb_enableSmartCharging, Resources.tooltip_cb_enableSmartCharging);
            tt_ocpp.SetToolTip(b_confSmartCharg, Resources.tooltip_b_confSmartCharg);

            // Shows the tooltips even when this form is not the active window.
            tt_ocpp.ShowAlways = true;
        }

        /// <summary>
        /// Initialises the SelroTors object with up-to-date client configuration
        /// </summary>
        /// <param name="mComm">SelroTors object</param>
        internal void InitializeComms(V6CommObject mComm)
        {
            this._mComm = mComm;
        }

        /// <summary>
        /// Only stores the limits; the charger limit reaches frmDiscoverOcpp when scanning.
        /// </summary>
        internal void InitializeLicense(int maxChargers, int maxConnectors)
        {
            this._maxChargers = maxChargers;
            this._maxConnectors = maxConnectors;
        }

        /// <summary>
        /// Requires a non-empty list, because the first entry fills the single-charger fields. Each
        /// charger is rebuilt through the OcppCharger copy constructor. Setting Text and Value from
        /// code does not raise Validated, so no events are raised here.
        /// </summary>
        internal void InitializeChargersArray(List<OcppCharger> chargers)
        {
            _chargers = new List<OcppCharger>();
            foreach (OcppCharger oc in chargers)
            {
                _chargers.Add(new OcppCharger(oc));
            }

            SetVisiblePanels();

            // Set Information One Charger, now there is always 1 position.
            tb_chargeId.Text = _chargers[0].Identifier;
            nb_connectors.Value = _chargers[0].Connectors;

            // The grid is filled even with one charger, when it stays hidden, so rows and list
            // indexes always match.
            FillChargersInTable();
        }

        /// <summary>
        /// Same rebuild-by-constructor pattern as the chargers; this must be called before
        /// b_confSmartCharg_Click passes _profiles to the dialog.
        /// </summary>
        internal void InitializeChargingProfiles(List<SmartCharging.ChargingProfile> profiles)
        {
            _profiles = new List<SmartCharging.ChargingProfile>();
            foreach (SmartCharging.ChargingProfile cp in profiles)
            {
                _profiles.Add(new SmartCharging.ChargingProfile(cp));
            }
        }

        /// <summary>
        /// Example: a Count of 1 shows only the single-charger panel; a Count of 20 hides it and
        /// shows the grid and the working-mode choice.
        /// </summary>
        private void SetVisiblePanels()
        {
            //If we have one charge, the workingmode and the table are not visible
            p_singleChargerConfig.Visible = (_chargers.Count == 1);

            p_multiChargerConfig.Visible = (_chargers.Count > 1);
            p_workingMode.Visible = (_chargers.Count > 1);
        }

        /// <summary>
        /// Setting Checked and SelectedIndex here fires their change handlers, so this must run
        /// while LoadingForm is true or the owner gets events for its own values. The
        /// SelectedIndexChanged handler is not guarded and still toggles the sample panel.
        /// </summary>
        internal void InitializeGlobalParams(int tcpPort, int keepAlive, OCPPWorkingMode workingMode, string ipCS,
            ushort portCS, ushort heartbeatInterval, bool enableSmartCharging, string meterValueData,
            ushort meterValueSampleData, bool enabledMeterValueConfiguration)
        {
            nb_port.Value = tcpPort;
            nb_keepAlive.Value = keepAlive;

            nb_heartBeat.Value = heartbeatInterval;

            // Any mode other than BMS selects the external central system.
            switch (workingMode)
            {
                case OCPPWorkingMode.BMS:
                    rb_bmsCentralSystem.Checked = true;
                    break;
                default:
                    rb_extCentralSystem.Checked = true;
                    break;
            }

            // Set here directly because rb_extCentralSystem_CheckedChanged skips this while
            // loading.
            p_ExtCentralSystem.Enabled = rb_extCentralSystem.Checked;
            tb_ip.Text = ipCS;
            nb_portCS.Value = portCS;

            cb_enableSmartCharging.Checked = enableSmartCharging;
            // true maps to index 0 and false to index 1;
            // ValidateEnabledMeterValueSampleConfiguration sends the index back in the same
            // encoding.
            cb_meterValueConfiguration.SelectedIndex = enabledMeterValueConfiguration ? 0 : 1;

            tb_meterValueData.Text = meterValueData;
            nb_meterValueSampleInterval.Value = meterValueSampleData;

            // Set directly for the same reason: cb_enableSmartCharging_CheckedChanged does nothing
            // while loading.
            b_confSmartCharg.Enabled = enableSmartCharging;
        }

        /// <summary>
        /// Replaces slot 0 with an edited copy and raises ModifyChargerNoUpdate with row 0, without
        /// checking LoadingForm.
        /// </summary>
        private void ValidationIdentifier(object sender, EventArgs e)
        {
            OcppCharger charger = new OcppCharger(_chargers[0]);
            charger.Identifier = tb_chargeId.Text;
            _chargers[0] = charger;
            ModifyChargerNoUpdate(charger, new MyEventArgs(0, true));
        }

        /// <summary>
        /// The designer limits the value to 1–9, so the cast to ushort always fits. A connector
        /// change raises ModifyCharger rather than the no-update event.
        /// </summary>
        private void ValidationConnectors(object sender, EventArgs e)
        {
            OcppCharger charger = new OcppCharger(_chargers[0]);
            charger.Connectors = (ushort)nb_connectors.Value;
            _chargers[0] = charger;
            ModifyCharger(charger, new MyEventArgs(0, true));
        }

        /// <summary>
        /// Shared by nb_port (1–65535) and nb_keepAlive (0–1440); both current values are sent
        /// whichever box changed.
        /// </summary>
        private void ValidateTCPConfiguration(object sender, EventArgs e)
        {
            if (!LoadingForm)
                UpdateTCPConfiguration(sender, new MyEventArgs((int)nb_port.Value, (int)nb_keepAlive.Value));
        }

        /// <summary>
        /// nb_heartBeat accepts 0–1000, so the int cast is exact.
        /// </summary>
        private void ValidateHeartBeatInterval(object sender, EventArgs e)
        {
            if (!LoadingForm)
                UpdateHeartbeatInterval(sender, new MyEventArgs((int)nb_heartBeat.Value));
        }

        /// <summary>
        /// nb_meterValueSampleInterval accepts 0–3600, with a designer default of 60.
        /// </summary>
        private void ValidateMeterValueSampleInterval(object sender, EventArgs e)
        {
            if (!LoadingForm)
                UpdateMeterValueSampleInterval(sender, new MyEventArgs((int)nb_meterValueSampleInterval.Value));
        }

        private void ValidateEnabledMeterValueSampleConfiguration(object sender, EventArgs e)
        {
            if (!LoadingForm)
            {
                // Index 0 means enabled and index 1 disabled, matching InitializeGlobalParams.
                UpdateEnabledMeterValueSampleConfiguration(sender, new MyEventArgs(cb_meterValueConfiguration.SelectedIndex));
            }
        }

        /// <summary>
        /// Gives the form focus on a background click, so the control that had focus loses it and
        /// can run its Validating and Validated handlers.
        /// </summary>
        private void frmExternalOcpp_MouseClick(object sender, MouseEventArgs e)
        {
            this.Focus();
        }

        private void b_scanChargers_Click(object sender, EventArgs e)
        {
            if (_mComm == null)
            {
                SessionLog.WriteError(Properties.Resources.error_mCommNull, 0);
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.state_notConnected
                    , "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Counts only enabled chargers, so disabled placeholder slots do not count toward the
            // scanner's limit.
            int existingChargers = _chargers.Where(x => x.Enabled).ToList<OcppCharger>().Count;

            using (frmDiscoverOcpp scanner = new frmDiscoverOcpp(_mComm, _maxChargers
                    , (ushort)nb_connectors.Value, existingChargers, _chargers.Count > 1))
            {
                scanner.StartPosition = FormStartPosition.CenterParent;
                scanner.ShowDialog();
                // Nothing changes unless the scanner reports saveChanges.
                if (scanner.saveChanges)
                {
                    switch (scanner.ExportMode)
                    {
                        // Replace mode. If any discovered charger is enabled, the list is reset to
                        // 20 disabled slots and each enabled discovered charger is copied to the
                        // same index. For example, DiscoveredChargers[2] enabled ends up in
                        // _chargers[2]. If none is enabled, the list is left untouched.
                        case 0:
                            if (scanner.DiscoveredChargers.Any(x => x.Enabled))
                            {
                                //If new Init of chargers is needed, something has to change in the table
                                _chargers.Clear();
                                _chargers = InitializeDefaultChargers(20);
                            }

                            for (int i = 0; i < scanner.DiscoveredChargers.Count; i++)
                            {
                                if (scanner.DiscoveredChargers[i].Enabled)
                                {
                                    OcppCharger charger = new OcppCharger(scanner.DiscoveredChargers[i]);
                                    _chargers[i] = charger;
                                }
                            }
                            break;
                        // Merge mode: chargers are matched by Identifier. A new one takes the
                        // first disabled slot and gets that slot's Index; when no slot is free it
                        // is dropped. A known one only takes the scanned connector count, and only
                        // if ExistsInDevice.
                        case 1:
                            foreach (OcppCharger charger in scanner.DiscoveredChargers)
                            {
                                int indexExists = _chargers.FindIndex(x => x.Identifier == charger.Identifier);
                                if (indexExists == -1)
                                {
                                    int index = _chargers.FindIndex(x => x.Enabled == false);
                                    if (index != -1)
                                    {
                                        OcppCharger newCharger = new OcppCharger(charger);
                                        newCharger.Index = index;
                                        _chargers[index] = newCharger;
                                    }
                                }
                                else
                                {
                                    if (charger.ExistsInDevice)
                                    {
                                        _chargers[indexExists].Connectors = charger.Connectors;
                                    }
                                }
                            }
                            break;
                    }
                    // Rebuilding the grid can fire CellValidated; the flag makes those calls
                    // ignored so they do not raise per-row events.
                    AutoChangeTable = true;
                    FillChargersInTable();
                    AutoChangeTable = false;

                    // After any saved scan, the owner receives the complete list once.
                    IntializeAllChargers(_chargers, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Clears and re-adds every row, one per charger in list order, which keeps RowIndex equal
        /// to the list index.
        /// </summary>
        private void FillChargersInTable()
        {
            dgv_chargers.Rows.Clear();
            foreach (OcppCharger charger in _chargers)
            {
                dgv_chargers.Rows.Add(charger.GetConfigurationRow());
            }
        }

        /// <summary>
        /// Example with 20: Index 0–19, Identifier "1" to "20", all disabled, one connector, empty
        /// description.
        /// </summary>
        private List<OcppCharger> InitializeDefaultChargers(int chargersCount)
        {
            var chargers = new List<OcppCharger>();

            for (int i = 0; i < chargersCount; i++)
            {
                string description = "";

                OcppCharger charger = new OcppCharger();
                charger.Enabled = false;
                charger.Index = i;
                charger.Connectors = 1;
                charger.Identifier = (i + 1).ToString();
                charger.Description = description;
                chargers.Add(charger);
            }
            return chargers;
        }

        /// <summary>
        /// Keeps the selection only when every selected cell shares one column. Cells in column 0
        /// of rows 2, 3 and 5 are kept; one cell in column 0 and one in column 1 give null.
        /// </summary>
        private void dgv_units_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dgv_chargers.SelectedCells.Count > 0)
            {
                int columnIndex = dgv_chargers.SelectedCells[0].ColumnIndex;
                foreach (DataGridViewCell selectedCell in dgv_chargers.SelectedCells)
                {
                    if (columnIndex != selectedCell.ColumnIndex)
                    {
                        columnIndex = -1;
                        break;
                    }
                }

                this.selected = (columnIndex != -1) ? dgv_chargers.SelectedCells : null;
            }
            else
            {
                this.selected = null;
            }
        }

        //I need the two events because CellMouseEnter is not firing when cell is read only
        private void dgv_units_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Index -1 is the row header. Hiding first keeps the previous column's tooltip from
            // staying on screen.
            if (e.ColumnIndex != -1)
            {
                tt_ocpp.Hide(dgv_chargers);
                tt_ocpp.SetToolTip(dgv_chargers, dgv_chargers.Columns[e.ColumnIndex].ToolTipText);
            }
        }

        private void dgv_units_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != -1)
            {
                tt_ocpp.Hide(dgv_chargers);
            }
        }

        /// <summary>
        /// Stores the edited value, then reloads the whole charger from its row. Enabled edits
        /// raise AddRemoveCharger with its third argument false, unlike the batch path, and the
        /// column then decides between ModifyCharger and ModifyChargerNoUpdate.
        /// </summary>
        private void dgv_units_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // We don't want to handle changes during process
            if (!AutoChangeTable)
            {
                CommonUtils.StoreEditedValue(dgv_chargers[e.ColumnIndex, e.RowIndex]);
                _chargers[e.RowIndex].UpdateUnitFromRow(dgv_chargers.Rows[e.RowIndex]);
                if (e.ColumnIndex == 0)
                {
                    //Is the last one in case of multiple updates
                    this.AddRemoveCharger(_chargers[e.RowIndex], new MyEventArgs(e.RowIndex, true, false));
                }

                if (OcppCharger.RequiresRecreateSignals(e.ColumnIndex))
                {
                    this.ModifyCharger(_chargers[e.RowIndex], new MyEventArgs(e.RowIndex, true));
                }
                else
                {
                    this.ModifyChargerNoUpdate(_chargers[e.RowIndex], new MyEventArgs(e.RowIndex));
                }
            }
        }

        /// <summary>
        /// Cancelling keeps the user in the cell until the value passes
        /// OcppCharger.IsValidCellValue; the message is shown over the first open form.
        /// </summary>
        private void dgv_units_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            string message = "";
            if (!OcppCharger.IsValidCellValue(e.FormattedValue, e.ColumnIndex, e.RowIndex, ref message))
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], message, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
        }

        private void dgv_units_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            //Only one case
            //Value has been changed in one cell, and there are multiple selection
            if (selected != null)
            {
                // A single cell goes through the normal dgv_units_CellValidated path instead.
                if (selected.Count <= 1)
                {
                    return;
                }

                object value = null;
                this.StopUpdate(null, new MyEventArgs());
                // In the checkbox column the current cell's Value still holds the state before the
                // click, so the value to write is its negation; a checked cell sets all selected
                // cells to false.
                if (selected[0].ColumnIndex == 0) //Enabled need to be change manually
                {
                    if (Convert.ToBoolean(dgv_chargers.CurrentCell.Value))
                    {
                        value = false;
                    }
                    else
                    {
                        value = true;
                    }
                }
                else
                {
                    value = dgv_chargers.CurrentCell.EditedFormattedValue;
                }

                // Each row gets the same value and its own events. isLastOne is true only for the
                // final cell, for example i = 2 of three.
                for (int i = 0; i < selected.Count; i++)
                {
                    selected[i].Value = value;

                    _chargers[selected[i].RowIndex].UpdateUnitFromRow(dgv_chargers.Rows[selected[i].RowIndex]);
                    if (selected[i].ColumnIndex == 0)
                    {
                        bool isLastOne = (i == (selected.Count - 1)); //Is the last one in case of multiple updates
                        this.AddRemoveCharger(_chargers[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, isLastOne, true));
                    }

                    if (OcppCharger.RequiresRecreateSignals(selected[i].ColumnIndex))
                    {
                        bool isLastOne = (i == (selected.Count - 1)); //Is the last one in case of multiple updates
                        this.ModifyCharger(_chargers[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, isLastOne));
                    }
                    else
                    {
                        this.ModifyChargerNoUpdate(_chargers[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex));
                    }
                }
                // Cleared so a later dirty change does not apply the batch again.
                this.selected = null;
            }
        }

        /// <summary>
        /// Both radio buttons fire CheckedChanged on a switch, but only the one becoming checked
        /// raises events, so each switch sends one UpdateWorkingMode. The IP/port panel follows
        /// this button in both directions.
        /// </summary>
        private void rb_extCentralSystem_CheckedChanged(object sender, EventArgs e)
        {
            if (!LoadingForm)
            {
                p_ExtCentralSystem.Enabled = rb_extCentralSystem.Checked;

                if (rb_extCentralSystem.Checked)
                {
                    UpdateWorkingMode(OCPPWorkingMode.EXTERNAL, new MyEventArgs(tb_ip.Text, nb_portCS.Value));
                    IntializeAllChargers(_chargers, new EventArgs());
                }
            }
        }

        private void rb_bmsCentralSystem_CheckedChanged(object sender, EventArgs e)
        {
            if (!LoadingForm)
            {
                if (rb_bmsCentralSystem.Checked)
                {
                    UpdateWorkingMode(OCPPWorkingMode.BMS, new MyEventArgs(tb_ip.Text, nb_portCS.Value));
                    IntializeAllChargers(_chargers, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Sends a check command for the typed host and port, then blocks the UI thread while
        /// pumping messages until DataReceived delivers the reply or the timeout runs out. The
        /// reply, or the empty string on timeout, is parsed into a message.
        /// </summary>
        private void b_checkConnection_Click(object sender, EventArgs e)
        {
            if (_mComm.Connected)
            {
                if (string.IsNullOrEmpty(tb_ip.Text))
                {
                    MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_ipNOK
                    , "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                string msg = GetCheckConnection();

                // Reset before subscribing and sending, so a reply arriving immediately is not
                // lost or overwritten.
                isCheckingConn = true;
                checkConnectionResponse = "";
                this._mComm.NewCommMessage += DataReceived;
                this._mComm.SendString(msg, true);

                int cont = 0;
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();
                while (isCheckingConn && cont < TIMEOUT_CHECK / 100)
                {
                    cont++;
                    Thread.Sleep(100);
                    Application.DoEvents();
                }
                Cursor.Current = Cursors.Default;

                string ret = "";
                string errorCode;
                // Any status other than SUCCESS or FAIL_ERRORCODE is shown as no response.
                switch (JalvirixOCPP.ParseCheckConnResponse(checkConnectionResponse, out errorCode))
                {
                    case OcppCheckStatus.SUCCESS:
                        ret = Resources.checkConnection_success;
                        break;
                    case OcppCheckStatus.FAIL_ERRORCODE:
                        ret = string.Format(Resources.checkConnection_error, errorCode);
                        break;
                    default:
                        ret = Resources.checkConnection_noResponse;
                        break;
                }

                MetroFramework.MetroMessageBox.Show(this, ret, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Resources.warning_startCheckConnection, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The sender's text can hold several CRLF-separated lines. Only a line with the
        /// check-connection prefix, while a check is pending, is kept; after the first match the
        /// flag is cleared and later lines are ignored.
        /// </summary>
        private void DataReceived(object s, EventArgs e)
        {
            // Sometimes, more than one line has arrived. We'll need to split it.
            var lines = Regex.Split(s.ToString(), "\r\n");

            //For each line that arrived to this class                
            foreach (string line in lines)
            {
                try
                {
                    if (isCheckingConn && line.StartsWith("1OC:CMD:CHECKCONNECTION"))
                    {
                        isCheckingConn = false;
                        checkConnectionResponse = line;
                    }
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError(ex);
                }
            }
        }

        /// <summary>
        /// Example: host "cs-host" and port 9000 give
        /// "1OC:CMD:CHECKCONNECTION,IP[cs-host],PORT[9000]".
        /// </summary>
        private string GetCheckConnection()
        {
            return string.Format("1OC:CMD:CHECKCONNECTION,IP[{0}],PORT[{1}]"
                        , tb_ip.Text
                        , nb_portCS.Value.ToString()
                        );
        }

        /// <summary>
        /// Shared by tb_ip and nb_portCS; passes null as sender, unlike the radio handlers, which
        /// pass the selected mode.
        /// </summary>
        private void control_Validated(object sender, EventArgs e)
        {
            if (!LoadingForm)
                UpdateWorkingMode(null, new MyEventArgs(tb_ip.Text, nb_portCS.Value));
        }

        /// <summary>
        /// Cancelling keeps focus in the box and stops Validated, so control_Validated only sees
        /// hosts that CommonUtils.ValidateHost accepts.
        /// </summary>
        private void tb_IP_Validating(object sender, CancelEventArgs e)
        {
            if (!CommonUtils.ValidateHost(((JalvirixTextBox)sender).Text))
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.message_valueNOK
                    , "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Enables the profile button to match the checkbox, reports the new state, then sends the
        /// full charger list.
        /// </summary>
        private void cb_enableSmartCharging_CheckedChanged(object sender, EventArgs e)
        {
            if (!LoadingForm)
            {
                b_confSmartCharg.Enabled = cb_enableSmartCharging.Checked;
                UpdateEnableSmartCharging(sender, new MyEventArgs(cb_enableSmartCharging.Checked));
                IntializeAllChargers(_chargers, new EventArgs());
            }
        }

        /// <summary>
        /// On OK, the dialog's profile list replaces _profiles and is sent to the owner; any other
        /// result leaves the profiles unchanged.
        /// </summary>
        private void b_confSmartCharg_Click(object sender, EventArgs e)
        {
            using (frmChargingProfile chargingPrifileDlg = new frmChargingProfile(this._mComm, this._profiles))
            {
                chargingPrifileDlg.StartPosition = FormStartPosition.CenterParent;
                chargingPrifileDlg.ShowDialog();

                if (chargingPrifileDlg.DialogResult == DialogResult.OK)
                {
                    _profiles = chargingPrifileDlg.Profiles;
                    UpdateChargingProfiles(sender, new MyEventArgs(_profiles));
                }
            }
        }

        /// <summary>
        /// Edits the text of tb_meterValueData in a dialog; the text box and the owner are updated
        /// only when the dialog returns OK.
        /// </summary>
        private void b_meterValueData_Click(object sender, EventArgs e)
        {
            using (frmMeteringData meteringDataDlg = new frmMeteringData(tb_meterValueData.Text))
            {
                meteringDataDlg.StartPosition = FormStartPosition.CenterParent;
                meteringDataDlg.ShowDialog();

                if (meteringDataDlg.DialogResult == DialogResult.OK)
                {
                    tb_meterValueData.Text = meteringDataDlg.MeteringDataValues;
                    UpdateMeterValuesData(sender, new MyEventArgs(meteringDataDlg.MeteringDataValues));
                }
            }
        }

        /// <summary>
        /// Not guarded by LoadingForm, so the panel also follows the value set in
        /// InitializeGlobalParams: index 0 shows it and index 1 hides it.
        /// </summary>
        private void cb_meterValueConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            p_MeterValueSampleCondiguration.Visible = cb_meterValueConfiguration.SelectedIndex == 0;
        }
        #endregion Methods
    }
}
