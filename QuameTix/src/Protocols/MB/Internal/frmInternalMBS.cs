/*
 * Configuration form whose panels the host shows, hides or locks through the internal Set…
 * methods, and which reports user edits back through its events instead of storing settings
 * itself. Most edits go through control_Leave to UpdateInfo. The address-mode, set-point, summary
 * and temperature-sensor controls raise their own events, and slave-count changes raise
 * SlaveNumberChangedCallback. isLoadingParams and _addressMode are shared state that let the
 * address-mode handler undo a refused change without prompting again. UpdateInfo, ViewSummary,
 * AddressModeChanged, TempSetpointChanged and UpdateTempSensor are raised without a null check in
 * most handlers, so the host needs to subscribe to them before the user can touch the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using QuameTix.Common_classes.Functionallity.Specific;
using MetroFramework;

namespace QuameTix.Protocols.MB.Internal
{
    public partial class frmInternalMBS : Form
    {
        /// <summary>
        /// Read only when the address mode changes: the set-point panel appears only if this is
        /// true and index 2 is chosen.
        /// </summary>
        public bool TempSetpointEnabled { get; set; }
        /// <summary>
        /// These four flags are read once, in the constructor, so changing them later alters
        /// nothing; the Set… methods change panel visibility directly.
        /// </summary>
        public bool enabled_addressMode = false;
        public bool enabled_ByteOrder = true;
        public bool enabled_updateMode = true;
        public bool enabled_commLossTout = false;
        public event System.EventHandler UpdateInfo;
        public event System.EventHandler ViewSummary;
        public event System.EventHandler AddressModeChanged;
        public event System.EventHandler TempSetpointChanged;
        public event System.EventHandler UpdateTempSensor;
        /// <summary>
        /// The sender is the boxed slave number. The flag is false from the numeric box and true
        /// from the single/multiple radio buttons.
        /// </summary>
        public event EventHandler <MyEventArgs> SlaveNumberChangedCallback;

        private void frmInternalMBS_Load(object sender, EventArgs e)
        {
            var tabMan1 = new TabOrderManager(this);
            tabMan1.SetTabOrder();

            JalvirixAnalytics.TrackScreen(Name);
        }

        public frmInternalMBS()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the controls must exist, and it overwrites
            // tooltips that InitializeComponent loaded from resources.
            SetCustomTooltips();
            SetOEMResources();

            // With the defaults, byte order and update mode are shown, while address mode and
            // comm-loss timeout are hidden.
            p_byteOrder.Visible = enabled_ByteOrder;
            p_notification.Visible = enabled_updateMode;
            p_addressMode.Visible = enabled_addressMode;
            p_commLossTout.Visible = enabled_commLossTout;
        }

        private void SetOEMResources()
        {
            // Both styles are set because the rows style takes precedence over the default style
            // for row cells.
            dgv_slaves.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_slaves.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        #region SETS OF THE FORM CONTROLS 
        internal void SetByteOrderEnabled(bool enabled)
        {
            p_byteOrder.Visible = enabled;
        }
        internal void SetUpdateModeEnabled(bool enabled)
        {
            p_notification.Visible = enabled;
        }

        /// <summary>
        /// Passing enableLegacyMode false drops the third list item. After that only two items
        /// remain, so a second such call would throw ArgumentOutOfRangeException.
        /// </summary>
        internal void SetAddressModeEnabled(bool enabled, bool enableLegacyMode = true)
        {
            p_addressMode.Visible = enabled;
            if (!enableLegacyMode)
            {
                cb_addressMode.Items.RemoveAt(2);
            }
        }

        /// <summary>
        /// Only stores the flag; the set-point panel is updated at the next accepted address-mode
        /// change.
        /// </summary>
        internal void SetTempSetpointEnabled(bool enabled)
        {
            TempSetpointEnabled = enabled;
        }

        internal void SetCommLossEnabled(bool enabled)
        {
            p_commLossTout.Visible = enabled;
        }

        internal void SetRegisterBaseEnabled(bool enabled)
        {
            p_registerBase.Visible = enabled;
        }

        internal void SetConnectionTypeEnabled(bool enabled)
        {
            cb_conType.Enabled = enabled;
        }

        internal void SetSlaveAddressModeEnabled(bool enabled)
        {
            p_slaveAddressingMode.Visible = enabled;
        }

        /// <summary>
        /// A forcedType of -1 leaves the medium alone. Otherwise the index is selected, which runs
        /// cb_media_SelectedIndexChanged to swap panels, and enabled true locks the combo.
        /// </summary>
        internal void SetOnlyRtuModeEnabled(int forcedType, bool enabled)
        {
            if (forcedType != -1)
            {
                cb_media.SelectedIndex = forcedType;
                cb_media.Enabled = !enabled;
            }
        }
        /// <summary>
        /// Unlike SetOnlyRtuModeEnabled, a forced medium is always locked. formatExtra must be -1,
        /// 0 or 1 because cb_analogFormat holds two items.
        /// </summary>
        internal void ApplyExtraOptions(int forcedType, int formatExtra)
        {
            if (forcedType != -1)
            {
                cb_media.SelectedIndex = forcedType;
                cb_media.Enabled = false;
            }
            p_mbsSummary.Visible = true;
            cb_analogFormat.SelectedIndex = formatExtra;
        }

        internal void SetTemperatureSensorEnabled(bool enabled)
        {
            p_tempAmbient.Visible = enabled;
        }
        #endregion
        #region *** CUSTOM TOOLTIPS ***
        private void SetCustomTooltips()
        {
            tt_internalMBS.SetToolTip(cb_byteOrder, Properties.Resources.tooltip_mbs_cb_byteOrder);
            tt_internalMBS.SetToolTip(cb_media, Properties.Resources.tooltip_mbs_cb_media);
            tt_internalMBS.SetToolTip(rb_updateAlways, Properties.Resources.tooltip_mbs_rb_updateAlways);
            tt_internalMBS.SetToolTip(rb_updateCOV, Properties.Resources.tooltip_mbs_rb_updateAlways);
            tt_internalMBS.SetToolTip(nb_commLossTout, Properties.Resources.tooltip_nb_commLossTout);
            tt_internalMBS.SetToolTip(cb_baseRegister, Properties.Resources.tooltip_mbm_cb_regBase);
            tt_internalMBS.SetToolTip(cb_tempSetPoint, Properties.Resources.tooltip_mbm_cb_tempSetPoint);
            tt_internalMBS.SetToolTip(cb_conType, Properties.Resources.tooltip_mbs_cb_conType);
            tt_internalMBS.SetToolTip(cb_baudrate, Properties.Resources.tooltip_mbs_cb_baudrate);
            tt_internalMBS.SetToolTip(cb_dataType, Properties.Resources.tooltip_mbs_cb_dataType);
            tt_internalMBS.SetToolTip(nb_slaveNumber, Properties.Resources.tooltip_mbs_nb_slaveNumber);
            tt_internalMBS.SetToolTip(nb_tcpPort, Properties.Resources.tooltip_mbs_nb_tcpPort);
            tt_internalMBS.SetToolTip(nb_keepAlive, Properties.Resources.tooltip_mbs_nb_keepAlive);
        }
        #endregion
        #region TEXT BOXES AND COMBO BOXES EVENTS
        /// <summary>
        /// Forwards the edited control as sender. It is wired to Validated on most inputs, and to
        /// SelectedIndexChanged on cb_baseRegister.
        /// </summary>
        private void control_Leave(object sender, EventArgs e)
        {
            UpdateInfo(sender, e);
        }
        #endregion

        private void cb_addressMode_Validated(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Last accepted address-mode index, restored when the user refuses a change.
        /// </summary>
        public int _addressMode;
        /// <summary>
        /// Guard against re-entry. While it is true, address-mode and set-point changes raise no
        /// events, so the host can set it while filling controls.
        /// </summary>
        public bool isLoadingParams = false;

        private void cb_addressMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isLoadingParams == false)
            {
                // Set before the dialog so that restoring the old index below re-enters this
                // handler and returns at once. For example, from 0 to 2 and "No": the index is set
                // back to 0, and _addressMode stays 0.
                isLoadingParams = true;
                if (MetroMessageBox.Show(this, Properties.Resources.warning_addressModeChanged, String.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    cb_addressMode.SelectedIndex = _addressMode;
                }
                else
                {
                    if (cb_addressMode.SelectedIndex == 2 && TempSetpointEnabled)
                    {
                        p_tempSP.Visible = true;
                    }
                    else
                    {
                        p_tempSP.Visible = false;
                    }
                    // The sender is the boxed new index, not the combo box.
                    AddressModeChanged(cb_addressMode.SelectedIndex, e);
                }
                _addressMode = cb_addressMode.SelectedIndex;
                isLoadingParams = false;
            }
        }
        private void cb_tempSetPoint_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isLoadingParams == false)
            {
                // The sender is the boxed selected index.
                TempSetpointChanged(cb_tempSetPoint.SelectedIndex, e);
            }
        }
        private void cb_addressMode_Validating(object sender, CancelEventArgs e)
        {
              
        }

        private void cb_media_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 0 shows only the RTU panel, 1 only the TCP panel, and any other index, including -1,
            // shows both.
            if (cb_media.SelectedIndex == 0) //RTU
            {
                p_RTUConfig.Visible = true;
                p_TCPConfig.Visible = false;
            }
            else if (cb_media.SelectedIndex == 1) //TCP
            {
                p_RTUConfig.Visible = false;
                p_TCPConfig.Visible = true;
            }
            else //BOTH
            {
                p_RTUConfig.Visible = true;
                p_TCPConfig.Visible = true;
            }
        }

        private void rb_updateAlways_CheckedChanged(object sender, EventArgs e)
        {
            UpdateInfo(sender, e);
        }
        private void rb_updateCOV_CheckedChanged(object sender, EventArgs e)
        {
            UpdateInfo(sender, e);
        }

        private void b_summary_Click(object sender, EventArgs e)
        {
            ViewSummary(sender, e);
        }

        private void cb_dataType_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void nb_tcpPort_ValueChanged(object sender, EventArgs e)
        {
            int number;
            bool error = false;

            NumericBoxEx inputNumeric = (NumericBoxEx)sender;
            // Input that does not parse, is above 65535, or equals 23 shows a message and resets
            // the port to 47808. A valid value is written back in normalized form, so "0080"
            // becomes "80".
            if (!Int32.TryParse(inputNumeric.Text, out number))
            {
                MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_portNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                error = true;
            }
            else if (Convert.ToInt32(inputNumeric.Text) > 65535)
            {
                MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_portNOKMax, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                error = true;
            }
            else if (Convert.ToInt32(inputNumeric.Text) == 23) //Port 23 reserved
            {
                MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_portReserved, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                error = true;
            }
            if (error)
            {
                number = 47808; //Default port value if there is some error in the port selection
            }
            inputNumeric.Text = number.ToString();
        }
        private void TempSensor_Validated(object sender, EventArgs e)
        {
            // A new TempSensor carrying only Enabled is sent as the sender. It fires on both
            // CheckedChanged and Validated, so one click can raise the event twice.
            TempSensor x = new TempSensor();
            x.Enabled = cb_tempSensorEnabled.Checked;
            UpdateTempSensor.Invoke(x, new EventArgs());
        }

        public void InitializeGatewaysTable(System.Collections.Generic.List<MBSlave> slaves)
        {
            // Empty list gives an empty grid. Row numbers come from IndexOf, so a slave listed
            // twice gets the index of its first occurrence both times.
            dgv_slaves.Rows.Clear();
            foreach (var slave in slaves)
            {
                dgv_slaves.Rows.Add(slave.GetSlaveRow(slaves.IndexOf(slave)));
            }

        }

        private void nb_slaveNumber_ValueChanged(object sender, EventArgs e)
        {
            // Raised on every value change, including programmatic ones, and before UpdateInfo.
            SlaveNumberChangedCallback?.Invoke((int)nb_slaveNumber.Value, new MyEventArgs(false));
            UpdateInfo?.Invoke(sender, e);
        }

        private void rb_singleSlave_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both radio buttons when the selection moves; this test makes
            // only the newly checked one act. Single mode relabels the number as the slave number
            // and hides the grid.
            if (rb_singleSlave.Checked)
            {
                l_slaveNumber.Text = Properties.Resources.l_slaveNumber;
                p_mbsArraySummary.Visible = false;
                UpdateInfo?.Invoke(sender, e);

                SlaveNumberChangedCallback?.Invoke((int)nb_slaveNumber.Value, new MyEventArgs(true));
            }
        }

        private void rb_multipleSlave_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_multipleSlave.Checked)
            {
                // Multiple mode relabels the same number box as a starting address and shows the
                // slaves grid.
                l_slaveNumber.Text = Properties.Resources.l_startingAddress;
                p_mbsArraySummary.Visible = true;
                UpdateInfo?.Invoke(sender, e);

                SlaveNumberChangedCallback?.Invoke((int)nb_slaveNumber.Value, new MyEventArgs(true));

            }
        }
    }
}
