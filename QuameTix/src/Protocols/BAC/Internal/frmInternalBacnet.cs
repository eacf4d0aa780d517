/*
 * Builds the BACnet server settings page and keeps its controls consistent while the user edits
 * them. Validating handlers run first and cancel on bad input. Only a field that passes reaches
 * control_Leave, which raises UpdateInfo, while buttons raise their own events for the owner's
 * dialogs. Which panels show depends on three inputs read together: the IP or MS/TP radio buttons,
 * the network-role combo and the advanced check box. The Set* methods and Enabled* flags add
 * optional sections on top of these. IsLoadingParams and InstanceMode are shared with the owner
 * and have to be kept in step with the controls it fills.
 */
using MetroFramework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelroTor;
using System.Linq;
using System.Text;
using MetroFramework.Forms;
using MetroFramework.Components;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Forms.Security;
using QuameTix.Forms.Controls.PsswdStrengthIndicator;
using QuameTix.Common_classes.Functionallity.Security;
using QuameTix.JalvirixUtils;

namespace QuameTix.Protocols.BAC.Internal
{
    /// <summary>
    /// Hosted settings page for the gateway's BACnet server. It keeps no model of its own: every
    /// edit is reported to the owner through the events below, and the owner reads the public
    /// controls directly.
    /// </summary>
    public class frmInternalBacnet : Form
    {
        #region Variables

        private SelroTor.V6CommObject _mComm = null;

        #endregion Variables

        #region Events

        /// <summary>
        /// Every event below is invoked without a null check, so the owner must attach a handler to
        /// each one before the matching control can be used. UpdateInfo passes the changed control
        /// as its sender.
        /// </summary>
        public event EventHandler UpdateInfo;
        public event EventHandler ManageNotificationClass;
        public event EventHandler ManageMultistateValues;
        public event EventHandler ManageBinaryValues;
        public event EventHandler ManageCalendars;
        public event EventHandler ManageSchedulers;
        public event EventHandler ManageTrendLogs;
        public event EventHandler ShowObjectsInfo;
        public event EventHandler UpdateTempSensor;
        public event EventHandler InstanceModeChanged;
        public event EventHandler ManageBacDescription;
        public event EventHandler ManageMstpTimeouts;

        #endregion Events

        #region Properties

        #region Controls
        
        /// <summary>
        /// Set through SetMstpTiemouts. The other Enabled* flags default to true and are read only
        /// when the advanced panels are toggled.
        /// </summary>
        public bool EnabledMstpTimeouts { get; set; }
        public bool EnabledNc { get; set; } = true;
        public bool EnabledStateManager { get; set; } = true;
        public bool EnabledCalendars { get; set; } = true;
        public bool EnabledSchedules { get; set; } = true;
        public bool EnabledTrendLogs { get; set; } = true;
        /// <summary>
        /// Starts at 0, so until the owner stores the loaded index here, a declined change in
        /// cb_isntanceMode puts the combo back on its first item.
        /// </summary>
        public int InstanceMode { get; set; }
        /// <summary>
        /// While true, radio-button changes do not notify the owner, and the instance-mode prompt
        /// is suppressed.
        /// </summary>
        public bool IsLoadingParams { get; set; } = false;

        #endregion Controls

        #endregion Properties

        #region Form Events

        /// <summary>
        /// Tab order is set up here, after InitializeComponent has added all controls, so that it
        /// covers every field on the page.
        /// </summary>
        private void frmInternalBacnet_Load(object sender, EventArgs e)
        {
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();

            JalvirixAnalytics.TrackScreen(this.Name);

            SetCustomToolTips();

            // DoubleBuffered is protected on DataGridView, so it is set through reflection to
            // reduce flicker when the grid repaints.
            this.dgv_bdt.GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(this.dgv_bdt, true, null);
            // Runs after the designer styles have been applied, so the OEM colour replaces the
            // designer's selection colour.
            SetOEMResources();
        }

        public frmInternalBacnet()
        {
            // Only builds the controls. Tooltips, tab order, grid buffering and OEM colours are
            // applied later, on Load.
            InitializeComponent();
        }

        private void SetOEMResources()
        {
            // Both styles get the OEM colour because RowsDefaultCellStyle is applied over
            // DefaultCellStyle, and the designer's DefaultCellStyle carries a selection colour of
            // its own.
            dgv_bdt.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_bdt.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        private void SetCustomToolTips()
        {
            tt_internal.SetToolTip(this.tb_deviceName, Properties.Resources.tooltip_tb_deviceName);
            tt_internal.SetToolTip(this.nb_devInstance, Properties.Resources.tooltip_tb_devInstance);
            tt_internal.SetToolTip(this.tb_pwd, Properties.Resources.tooltip_tb_pwd);
            tt_internal.SetToolTip(this.rb_IP, Properties.Resources.tooltip_rb_IP);
            tt_internal.SetToolTip(this.rb_MSTP, Properties.Resources.tooltip_rb_IP);
            tt_internal.SetToolTip(this.tb_udpPort, Properties.Resources.tooltip_tb_udpPort);
            tt_internal.SetToolTip(this.cb_networkRole, Properties.Resources.tooltip_cb_networkRole);
            tt_internal.SetToolTip(this.tb_bbmdIP, Properties.Resources.tooltip_tb_bbmdIP);
            tt_internal.SetToolTip(this.nb_registrationTTL, Properties.Resources.tb_registrationTTL);
            tt_internal.SetToolTip(this.nb_maxMasters, Properties.Resources.tooltip_tb_maxMasters);
            tt_internal.SetToolTip(this.nb_maxFrames, Properties.Resources.tooltip_tb_maxInfoFrames);
            tt_internal.SetToolTip(this.cb_baudrate, Properties.Resources.tooltip_cb_baudrate);
            tt_internal.SetToolTip(this.nb_macAddress,  Properties.Resources.tooltip_tb_mac);
            tt_internal.SetToolTip(this.b_mstpTimeouts,  Resources.tt_b_mstpTimeouts );
            tt_internal.SetToolTip(this.b_notifClass, Properties.Resources.tooltip_b_notifClass);
            tt_internal.SetToolTip(this.b_binaryState, Properties.Resources.tooltip_b_binaryValues);
            tt_internal.SetToolTip(this.b_multiState, Properties.Resources.tooltip_b_multistateValues);
            tt_internal.SetToolTip(this.b_calendars, Properties.Resources.tooltip_b_calendars);
            tt_internal.SetToolTip(this.b_schedulers, Properties.Resources.tooltip_b_schedulers);
            tt_internal.SetToolTip(this.b_trendLogs, Properties.Resources.tooltip_b_trendLogs);
            // ShowAlways lets the tips appear even when this hosted page is not the active window.
            tt_internal.ShowAlways = true;
        }

        #endregion Form Events

        #region General Methods

        /// <summary>
        /// Stores the communication object for this page. It stays null until the owner calls this.
        /// </summary>
        internal void InitializeComms(SelroTor.V6CommObject mComm)
        {
            _mComm = mComm;
        }

        /// <summary>
        /// Shared Validated handler for most fields, so the owner learns of a change only once the
        /// control has passed validation and lost focus.
        /// </summary>
        private void control_Leave(object sender, EventArgs e)
        {
            // The original sender is passed on so the owner can tell which control changed.
            // cb_noPassword is wired here through CheckedChanged, so it reports every toggle at
            // once without waiting for validation.
            UpdateInfo(sender, e);
        }

        private void b_notifClass_Click(object sender, EventArgs e)
        {
            // Forwards the click unchanged, and this page opens no dialog of its own here.
            ManageNotificationClass(sender, e);
        }

        private void b_calendars_Click(object sender, EventArgs e)
        {
            ManageCalendars(sender, e);
        }

        /// <summary>
        /// Cancelling keeps focus on the field until the IP is valid, so the Validated handler
        /// never reports an invalid BBMD address.
        /// </summary>
        private void tb_bbmdIP_Validating(object sender, CancelEventArgs e)
        {
            // Only tb_bbmdIP is wired to this handler, so the cast holds.
            JalvirixTextBox control = (JalvirixTextBox)sender;
            if (!CommonUtils.ValidateIp(control.Text))
            {
                // TopLevelControl is the outer window, so the message is owned by that window
                // rather than by this borderless hosted page.
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Rewrites the box text on every change. Non-numeric text, values above 65535, or the
        /// reserved value 23 are replaced with 47808, which is also the designer's start value. Any
        /// other parsed value is written back unchanged, so an accepted change here leads to one
        /// more ValueChanged.
        /// </summary>
        private void tb_udpPort_ValueChanged(object sender, EventArgs e)
        {
            int port;
            // isvalid is set to true when the value is rejected, and that selects the 47808
            // fallback below.
            bool isvalid = false;

            // Only tb_udpPort is wired to this handler, so the cast holds.
            NumericBoxEx control = (NumericBoxEx)sender;

            // A failed parse covers any non-numeric text. The two Convert calls below run only
            // after a successful parse, so they cannot throw.
            if (!int.TryParse(control.Text, out port))
            {
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_portNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                isvalid = true;

            }
            else if (Convert.ToInt32(control.Text) > 65535)
            {
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_portNOKMax, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                isvalid = true;
            }

            else if (Convert.ToInt32(control.Text) == 23)
            {
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_portReserved, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                isvalid = true;
            }

            if (isvalid)
            {
                // For example, "abc", "70000" and "23" all end here and the box shows 47808.
                // "1234" skips this step and is written back as "1234".
                port = 47808;
            }
            control.Text = port.ToString();
        }

        /// <summary>
        /// Rejects text that does not parse as an int and holds focus in the control.
        /// </summary>
        private void IntegerValidation(object sender, CancelEventArgs e)
        {
            JalvirixTextBox control = (JalvirixTextBox)sender;
            int value;
            if (!int.TryParse(control.Text, out value))
            {
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_validNumber, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Keeps the instance within 0..4194302, the same upper bound as the box's Maximum.
        /// Cancelling keeps focus in the box, so Validated and UpdateInfo do not run for an
        /// out-of-range value.
        /// </summary>
        private void tb_devInstance_Validating(object sender, CancelEventArgs e)
        {
            // Only nb_devInstance is wired here, so the cast to NumericBoxEx holds.
            NumericBoxEx control = (NumericBoxEx)sender;
            int controlValue = Convert.ToInt32(control.Value);
            // For example, 4194303 shows the range message and keeps focus, while 4194302 passes
            // on to Validated.
            if (controlValue < 0 || controlValue > 4194302)
            {
                // Unlike the other field messages, this one is owned by the page itself and not by
                // TopLevelControl.
                MetroMessageBox.Show(this, Properties.Resources.message_rangeBacInstance, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Role index 0 shows neither the foreign-device options nor the BDT. Index 1 shows the
        /// BBMD IP and TTL panel, and any other index shows the BDT grid. The order follows the
        /// three resource items in cb_networkRole.
        /// </summary>
        private void cb_networkRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1, when nothing is selected, fails both tests and falls to the last
            // branch, which shows the BDT grid.
            if (cb_networkRole.SelectedIndex == 0)
            {
                // cb_networkRole sits inside p_IP, so the user can change the role only while the
                // IP panel is visible.
                p_foreignDev.Visible = false;
                dgv_bdt.Visible = false;
            }
            else if (cb_networkRole.SelectedIndex == 1)
            {
                p_foreignDev.Visible = true;
                dgv_bdt.Visible = false;
            }
            else
            {
                p_foreignDev.Visible = false;
                dgv_bdt.Visible = true;
            }
        }

        private void b_binaryState_Click(object sender, EventArgs e)
        {
            // The binary and multistate buttons share EnabledStateManager for their visibility,
            // but each raises its own event.
            ManageBinaryValues(sender, e);
        }

        private void b_multiState_Click(object sender, EventArgs e)
        {
            ManageMultistateValues(sender, e);
        }

        /// <summary>
        /// The MS/TP branch hides the foreign-device panel and the BDT grid. Switching back to IP
        /// therefore runs the role handler again so that whichever of the two the current role
        /// needs is shown again. While parameters are being loaded, the owner is not notified.
        /// </summary>
        private void rb_IP_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_IP.Checked)
            {
                p_IP.Visible = true;
                p_MSTP.Visible = false;
                // The timeouts panel belongs to MS/TP only, so it is hidden here whatever
                // EnabledMstpTimeouts says.
                p_mstpTimeout.Visible = false;
                // The radio button is passed on as sender. The role handler ignores its arguments
                // and reads cb_networkRole directly.
                cb_networkRole_SelectedIndexChanged(sender, e);
            }
            // This handler also runs when a switch to MS/TP unchecks rb_IP, and
            // rb_MSTP_CheckedChanged raises nothing. So this is the only place where a transport
            // change in either direction reaches the owner.
            if (!IsLoadingParams)
            {
                UpdateInfo(sender, e);
            }
        }

        /// <summary>
        /// Puts the MS/TP panel where the IP panel sits so that both share one slot. The timeouts
        /// panel only comes back when SetMstpTiemouts has enabled it earlier.
        /// </summary>
        private void rb_MSTP_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_MSTP.Checked)
            {
                this.p_MSTP.Visible = true;
                this.p_IP.Visible = false;
                this.dgv_bdt.Visible = false;
                this.p_MSTP.Location = this.p_IP.Location;
                if (EnabledMstpTimeouts)
                {
                    this.p_mstpTimeout.Visible = true;
                }
                p_foreignDev.Visible = false;
                dgv_bdt.Visible = false;
            }
        }

        private void b_schedulers_Click(object sender, EventArgs e)
        {
            ManageSchedulers(sender, e);
        }

        private void b_trendLogs_Click(object sender, EventArgs e)
        {
            ManageTrendLogs(sender, e);
        }

        public void b_bacDescription_Click(object sender, EventArgs e)
        {
            // Public, unlike the other button handlers, so it can also be called from outside the
            // page.
            ManageBacDescription(sender, e);
        }

        /// <summary>
        /// Heights 300 and 20 give the extra-parameters area its expanded and collapsed sizes.
        /// Which advanced sections appear inside it depends on the Enabled* flags.
        /// </summary>
        private void cb_advancedConfig_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_advancedConfig.Checked)
            {
                // Runs before p_advanced is shown, so each section already has its final
                // visibility when the panel appears.
                SetAdvancedPanels(true);
                p_advanced.Visible = true;
                p_extraParameters.Height = 300;
            }
            else
            {
                SetAdvancedPanels(false);
                // p_advanced sits directly in flowLayoutPanel2, outside p_extraParameters, so
                // hiding it lets the flow layout close the gap it leaves.
                p_advanced.Visible = false;
                p_extraParameters.Height = 20;
            }
        }


        /// <summary>
        /// Each advanced section is shown or hidden from the matching Enabled* flag. Binary and
        /// multistate share EnabledStateManager.
        /// </summary>
        private void SetAdvancedPanels(bool v)
        { // These values are established by commodity. If we got with a requirement to manage one of the next values from BACnet, we need to call an event like ManageBacDescription.
            // These settings show only while p_advanced is visible. A collapse hides every section
            // through the parent, whatever the flags say.
            p_advancedNC.Visible = EnabledNc;
            p_advancedBinary.Visible = EnabledStateManager;
            p_advancedMulti.Visible = EnabledStateManager;
            p_advancedCalendars.Visible = EnabledCalendars;
            p_advancedSchedules.Visible = EnabledSchedules;
            // p_bacDescription is the one section of p_advanced not set here, and only
            // SetBacNetDescription changes it.
            p_advancedTrendLogs.Visible = EnabledTrendLogs;
        }

        /// <summary>
        /// After the owner is told about the new port, the first BDT row's third cell (col_port) is
        /// given the same port. This keeps the gateway's own entry in step with the UDP port.
        /// Nothing happens when the table has no rows.
        /// </summary>
        private void tb_udpPort_Validated(object sender, EventArgs e)
        {
            // UpdateInfo runs before row 0 is changed, so a handler that reads dgv_bdt at this
            // moment still sees the old port in that row.
            UpdateInfo(sender, e);
            if (this.dgv_bdt.Rows.Count > 0)
            {
                // The cell receives the box text as a string. For example, after 47809 is typed,
                // the first row's port shows "47809".
                dgv_bdt.Rows[0].Cells[2].Value = tb_udpPort.Text;
            }
        }

        private void b_objInfo_Click(object sender, EventArgs e)
        {
            ShowObjectsInfo(sender, e);
        }

        /// <summary>
        /// Clicking the page background takes focus, which ends editing in the current field and so
        /// triggers its validation.
        /// </summary>
        private void frmInternalBacnet_MouseClick(object sender, MouseEventArgs e)
        {
            // If the current field's Validating cancels, the focus change is refused and the user
            // stays in that field.
            this.Focus();
        }

        /// <summary>
        /// Asks for confirmation before the instance mode changes. IsLoadingParams is set during
        /// the prompt so that putting SelectedIndex back on "No" re-enters this handler and leaves
        /// at once instead of asking again. InstanceMode always ends up holding the index that was
        /// last accepted, which is what a later "No" reverts to.
        /// </summary>
        private void cb_isntanceMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // If the index changes while IsLoadingParams is already true, for example when set
            // from code during loading, no prompt appears and InstanceMode is left as it was.
            // InstanceMode then has to be set alongside the combo.
            if (!IsLoadingParams)
            {
                IsLoadingParams = true;
                if (MetroMessageBox.Show(this, Resources.warning_instanceModeChanged, "",
                       MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    // Trace: InstanceMode is 0, the user picks 1 and answers No. This line sets 0
                    // again, the nested call returns at once, and InstanceMode stays 0.
                    cb_isntanceMode.SelectedIndex = InstanceMode;
                }
                else
                {
                    // The sender passed here is the new selected index, not the combo box, so
                    // handlers must read it as an int.
                    InstanceModeChanged(cb_isntanceMode.SelectedIndex, e);
                }
                InstanceMode = cb_isntanceMode.SelectedIndex;
                // Reset only after InstanceModeChanged has returned, so any index change that a
                // handler makes during that call also skips the prompt.
                IsLoadingParams= false;
            }
        }

        internal void SetInstanceModeEnabled(bool enabled)
        {
            // Only visibility changes here. The combo keeps its index, and InstanceMode its value,
            // while the panel is hidden.
            this.p_instanceMode.Visible = enabled;
        }

        internal void SetTemperatureSensorEnabled(bool enabled)
        {
            this.p_tempAmbient.Visible = enabled;
        }

        /// <summary>
        /// Wired to both CheckedChanged and Validated, so one toggle may notify the owner twice.
        /// The sender is a new TempSensor carrying only the checkbox state, not the control.
        /// </summary>
        private void TempSensor_Validated(object sender, EventArgs e)
        {
            TempSensor sensor = new TempSensor();
            sensor.Enabled = cb_tempSensorEnabled.Checked;
            // Not guarded by IsLoadingParams, so setting cb_tempSensorEnabled.Checked from code
            // also raises UpdateTempSensor.
            UpdateTempSensor(sender: sensor, e: new EventArgs());
        }

        internal void SetBacNetDescription(bool visible)
        {
            // Only visibility changes here. As a child of p_advanced, the panel is seen only while
            // the advanced section is expanded.
            this.p_bacDescription.Visible = visible;
        }

        /// <summary>
        /// Also keeps the flag, so that a later switch to MS/TP knows whether to show the timeouts
        /// panel again.
        /// </summary>
        internal void SetMstpTiemouts(bool enable)
        {
            p_mstpTimeout.Visible = enable;
            EnabledMstpTimeouts = enable;
        }

        /// <summary>
        /// The password box is read-only, so this dialog is the only way to set it. On OK the new
        /// value goes through control_Leave, so the owner is told about it the same way as about
        /// any other field.
        /// </summary>
        public void b_changePwd_Click(object sender, EventArgs e)
        {
            // The dialog starts with an empty value, and its Password is read only after it
            // returns OK.
            var pwdForm = new frmProtectProject("", FormMode.PWD_BACNET);
            pwdForm.StartPosition = FormStartPosition.CenterParent;
            if (pwdForm.ShowDialog(this) == DialogResult.OK)
            {
                tb_pwd.Password = pwdForm.Password;
                // tb_pwd is passed as sender, the same sender that its own Validated handler would
                // give.
                control_Leave(tb_pwd, new EventArgs());
            }
        }

        private void b_mstpTimeouts_Click(object sender, EventArgs e)
        {
            ManageMstpTimeouts(sender, e);
        }

        #endregion General Methods

        #region Designer

        protected internal System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Standard designer disposal; it releases the tooltip and other components registered in
        /// the container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Most sizes, positions, texts and combo items come from the form's resource file through
        /// ApplyResources. That file also sets the item order in cb_networkRole and
        /// cb_isntanceMode, which the handlers test by index.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInternalBacnet));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.p_IP = new System.Windows.Forms.Panel();
            this.cb_networkRole = new ComboBoxEx();
            this.label16 = new JalvirixLabel();
            this.tb_udpPort = new NumericBoxEx();
            this.label4 = new JalvirixLabel();
            this.dgv_bdt = new System.Windows.Forms.DataGridView();
            this.col_enabled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.col_IP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_port = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_mask = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_desc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_MSTP = new System.Windows.Forms.Panel();
            this.nb_macAddress = new NumericBoxEx();
            this.nb_maxFrames = new NumericBoxEx();
            this.nb_maxMasters = new NumericBoxEx();
            this.cb_baudrate = new ComboBoxEx();
            this.label10 = new JalvirixLabel();
            this.label13 = new JalvirixLabel();
            this.label11 = new JalvirixLabel();
            this.label12 = new JalvirixLabel();
            this.b_mstpTimeouts = new JalvirixButton();
            this.intesisLabel4 = new JalvirixLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.tt_internal = new MetroFramework.Components.MetroToolTip();
            this.p_foreignDev = new System.Windows.Forms.Panel();
            this.nb_registrationTTL = new NumericBoxEx();
            this.l_bbmdIP = new JalvirixLabel();
            this.tb_bbmdIP = new JalvirixTextBox();
            this.l_registrationTTL = new JalvirixLabel();
            this.p_instanceMode = new System.Windows.Forms.Panel();
            this.cb_isntanceMode = new ComboBoxEx();
            this.metroLabel2 = new JalvirixLabel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.nb_devInstance = new NumericBoxEx();
            this.tb_pwd = new PasswordTextBox();
            this.cb_noPassword = new JalvirixCheckBox();
            this.b_changePwd = new JalvirixButton();
            this.label31 = new JalvirixLabel();
            this.b_objInfo = new JalvirixButton();
            this.label21 = new JalvirixLabel();
            this.label2 = new JalvirixLabel();
            this.label7 = new JalvirixLabel();
            this.label6 = new JalvirixLabel();
            this.tb_deviceName = new JalvirixTextBox();
            this.panel13 = new System.Windows.Forms.Panel();
            this.label14 = new JalvirixLabel();
            this.rb_MSTP = new JalvirixRadioButton();
            this.rb_IP = new JalvirixRadioButton();
            this.label9 = new JalvirixLabel();
            this.p_mstpTimeout = new System.Windows.Forms.Panel();
            this.p_tempAmbient = new System.Windows.Forms.Panel();
            this.cb_tempSensorEnabled = new JalvirixCheckBox();
            this.lbl_tempAmbient = new JalvirixLabel();
            this.panel14 = new System.Windows.Forms.Panel();
            this.intesisLabel1 = new JalvirixLabel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.p_extraParameters = new TransparentPanel();
            this.cb_advancedConfig = new JalvirixCheckBox();
            this.p_advanced = new System.Windows.Forms.FlowLayoutPanel();
            this.p_advancedNC = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.b_notifClass = new JalvirixButton();
            this.label8 = new JalvirixLabel();
            this.label3 = new JalvirixLabel();
            this.p_advancedBinary = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label15 = new JalvirixLabel();
            this.label17 = new JalvirixLabel();
            this.b_binaryState = new JalvirixButton();
            this.p_advancedMulti = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label1 = new JalvirixLabel();
            this.label5 = new JalvirixLabel();
            this.b_multiState = new JalvirixButton();
            this.p_advancedCalendars = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label22 = new JalvirixLabel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.label23 = new JalvirixLabel();
            this.label24 = new JalvirixLabel();
            this.label20 = new JalvirixLabel();
            this.b_calendars = new JalvirixButton();
            this.p_advancedSchedules = new System.Windows.Forms.Panel();
            this.b_schedulers = new JalvirixButton();
            this.panel9 = new System.Windows.Forms.Panel();
            this.label26 = new JalvirixLabel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.label27 = new JalvirixLabel();
            this.label25 = new JalvirixLabel();
            this.label28 = new JalvirixLabel();
            this.p_advancedTrendLogs = new System.Windows.Forms.Panel();
            this.b_trendLogs = new JalvirixButton();
            this.panel11 = new System.Windows.Forms.Panel();
            this.label18 = new JalvirixLabel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.label19 = new JalvirixLabel();
            this.label29 = new JalvirixLabel();
            this.label30 = new JalvirixLabel();
            this.p_bacDescription = new System.Windows.Forms.Panel();
            this.panel16 = new System.Windows.Forms.Panel();
            this.b_bacDescription = new JalvirixButton();
            this.intesisLabel2 = new JalvirixLabel();
            this.intesisLabel3 = new JalvirixLabel();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_IP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tb_udpPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_bdt)).BeginInit();
            this.p_MSTP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_macAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_maxFrames)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_maxMasters)).BeginInit();
            this.p_foreignDev.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_registrationTTL)).BeginInit();
            this.p_instanceMode.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devInstance)).BeginInit();
            this.panel13.SuspendLayout();
            this.p_mstpTimeout.SuspendLayout();
            this.p_tempAmbient.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.p_extraParameters.SuspendLayout();
            this.p_advanced.SuspendLayout();
            this.p_advancedNC.SuspendLayout();
            this.p_advancedBinary.SuspendLayout();
            this.p_advancedMulti.SuspendLayout();
            this.p_advancedCalendars.SuspendLayout();
            this.panel7.SuspendLayout();
            this.p_advancedSchedules.SuspendLayout();
            this.panel9.SuspendLayout();
            this.p_advancedTrendLogs.SuspendLayout();
            this.panel11.SuspendLayout();
            this.p_bacDescription.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_IP
            // 
            this.p_IP.Controls.Add(this.cb_networkRole);
            this.p_IP.Controls.Add(this.label16);
            this.p_IP.Controls.Add(this.tb_udpPort);
            this.p_IP.Controls.Add(this.label4);
            resources.ApplyResources(this.p_IP, "p_IP");
            this.p_IP.Name = "p_IP";
            // 
            // cb_networkRole
            // 
            this.cb_networkRole.BackColor = System.Drawing.Color.White;
            this.cb_networkRole.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_networkRole.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_networkRole, "cb_networkRole");
            this.cb_networkRole.FormattingEnabled = true;
            this.cb_networkRole.GreyedBackColor = false;
            this.cb_networkRole.Items.AddRange(new object[] {
            resources.GetString("cb_networkRole.Items"),
            resources.GetString("cb_networkRole.Items1"),
            resources.GetString("cb_networkRole.Items2")});
            this.cb_networkRole.Name = "cb_networkRole";
            this.cb_networkRole.SelectedIndexChanged += new System.EventHandler(this.cb_networkRole_SelectedIndexChanged);
            this.cb_networkRole.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.ForeColor = System.Drawing.Color.Black;
            this.label16.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label16.Name = "label16";
            // 
            // tb_udpPort
            // 
            resources.ApplyResources(this.tb_udpPort, "tb_udpPort");
            this.tb_udpPort.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.tb_udpPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.tb_udpPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.tb_udpPort.Name = "tb_udpPort";
            this.tb_udpPort.Value = new decimal(new int[] { 47808, 0, 0, 0 });
            this.tb_udpPort.ValueChanged += new System.EventHandler(this.tb_udpPort_ValueChanged);
            this.tb_udpPort.Validated += new System.EventHandler(this.tb_udpPort_Validated);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            // 
            // dgv_bdt
            // 
            this.dgv_bdt.AllowUserToAddRows = false;
            this.dgv_bdt.AllowUserToDeleteRows = false;
            this.dgv_bdt.AllowUserToResizeRows = false;
            this.dgv_bdt.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_bdt.BackgroundColor = System.Drawing.Color.White;
            this.dgv_bdt.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_bdt.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_bdt.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_bdt.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dgv_bdt, "dgv_bdt");
            this.dgv_bdt.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_bdt.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_enabled,
            this.col_IP,
            this.col_port,
            this.col_mask,
            this.col_desc});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 8F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(200)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_bdt.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_bdt.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_bdt.EnableHeadersVisualStyles = false;
            this.dgv_bdt.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_bdt.Name = "dgv_bdt";
            this.dgv_bdt.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_bdt.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_bdt.RowHeadersVisible = false;
            this.dgv_bdt.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_bdt.RowTemplate.Height = 25;
            this.dgv_bdt.Validated += new System.EventHandler(this.control_Leave);
            // 
            // col_enabled
            // 
            this.col_enabled.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_enabled, "col_enabled");
            this.col_enabled.Name = "col_enabled";
            // 
            // col_IP
            // 
            this.col_IP.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_IP, "col_IP");
            this.col_IP.Name = "col_IP";
            // 
            // col_port
            // 
            this.col_port.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_port, "col_port");
            this.col_port.Name = "col_port";
            // 
            // col_mask
            // 
            this.col_mask.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_mask, "col_mask");
            this.col_mask.Name = "col_mask";
            // 
            // col_desc
            // 
            this.col_desc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_desc, "col_desc");
            this.col_desc.Name = "col_desc";
            // 
            // p_MSTP
            // 
            this.p_MSTP.Controls.Add(this.nb_macAddress);
            this.p_MSTP.Controls.Add(this.nb_maxFrames);
            this.p_MSTP.Controls.Add(this.nb_maxMasters);
            this.p_MSTP.Controls.Add(this.cb_baudrate);
            this.p_MSTP.Controls.Add(this.label10);
            this.p_MSTP.Controls.Add(this.label13);
            this.p_MSTP.Controls.Add(this.label11);
            this.p_MSTP.Controls.Add(this.label12);
            resources.ApplyResources(this.p_MSTP, "p_MSTP");
            this.p_MSTP.Name = "p_MSTP";
            // 
            // nb_macAddress
            // 
            resources.ApplyResources(this.nb_macAddress, "nb_macAddress");
            this.nb_macAddress.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_macAddress.Maximum = new decimal(new int[] { 127, 0, 0, 0 });
            this.nb_macAddress.Name = "nb_macAddress";
            this.nb_macAddress.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.nb_macAddress.Validated += new System.EventHandler(this.control_Leave);
            // 
            // nb_maxFrames
            // 
            resources.ApplyResources(this.nb_maxFrames, "nb_maxFrames");
            this.nb_maxFrames.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_maxFrames.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_maxFrames.Name = "nb_maxFrames";
            this.nb_maxFrames.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.nb_maxFrames.Validated += new System.EventHandler(this.control_Leave);
            // 
            // nb_maxMasters
            // 
            resources.ApplyResources(this.nb_maxMasters, "nb_maxMasters");
            this.nb_maxMasters.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_maxMasters.Maximum = new decimal(new int[] { 127, 0, 0, 0 });
            this.nb_maxMasters.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_maxMasters.Name = "nb_maxMasters";
            this.nb_maxMasters.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.nb_maxMasters.Validated += new System.EventHandler(this.control_Leave);
            // 
            // cb_baudrate
            // 
            resources.ApplyResources(this.cb_baudrate, "cb_baudrate");
            this.cb_baudrate.ForeColor = System.Drawing.Color.Black;
            this.cb_baudrate.FormattingEnabled = true;
            this.cb_baudrate.Items.AddRange(new object[] {
            resources.GetString("cb_baudrate.Items"),
            resources.GetString("cb_baudrate.Items1"),
            resources.GetString("cb_baudrate.Items2"),
            resources.GetString("cb_baudrate.Items3"),
            resources.GetString("cb_baudrate.Items4"),
            resources.GetString("cb_baudrate.Items5"),
            resources.GetString("cb_baudrate.Items6")});
            this.cb_baudrate.Name = "cb_baudrate";
            this.cb_baudrate.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label12.Name = "label12";
            // 
            // b_mstpTimeouts
            // 
            this.b_mstpTimeouts.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_mstpTimeouts, "b_mstpTimeouts");
            this.b_mstpTimeouts.Name = "b_mstpTimeouts";
            this.b_mstpTimeouts.UseVisualStyleBackColor = true;
            this.b_mstpTimeouts.Click += new System.EventHandler(this.b_mstpTimeouts_Click);
            // 
            // intesisLabel4
            // 
            resources.ApplyResources(this.intesisLabel4, "intesisLabel4");
            this.intesisLabel4.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel4.Name = "intesisLabel4";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // tt_internal
            // 
            this.tt_internal.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_internal.StyleManager = null;
            this.tt_internal.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // p_foreignDev
            // 
            this.p_foreignDev.Controls.Add(this.nb_registrationTTL);
            this.p_foreignDev.Controls.Add(this.l_bbmdIP);
            this.p_foreignDev.Controls.Add(this.tb_bbmdIP);
            this.p_foreignDev.Controls.Add(this.l_registrationTTL);
            resources.ApplyResources(this.p_foreignDev, "p_foreignDev");
            this.p_foreignDev.Name = "p_foreignDev";
            // 
            // nb_registrationTTL
            // 
            this.nb_registrationTTL.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.nb_registrationTTL, "nb_registrationTTL");
            this.nb_registrationTTL.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_registrationTTL.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
            this.nb_registrationTTL.Name = "nb_registrationTTL";
            this.nb_registrationTTL.Validated += new System.EventHandler(this.control_Leave);
            // 
            // l_bbmdIP
            // 
            resources.ApplyResources(this.l_bbmdIP, "l_bbmdIP");
            this.l_bbmdIP.ForeColor = System.Drawing.Color.Black;
            this.l_bbmdIP.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_bbmdIP.Name = "l_bbmdIP";
            // 
            // tb_bbmdIP
            // 
            resources.ApplyResources(this.tb_bbmdIP, "tb_bbmdIP");
            this.tb_bbmdIP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_bbmdIP.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_bbmdIP.Name = "tb_bbmdIP";
            this.tb_bbmdIP.Validating += new System.ComponentModel.CancelEventHandler(this.tb_bbmdIP_Validating);
            this.tb_bbmdIP.Validated += new System.EventHandler(this.control_Leave);
            // 
            // l_registrationTTL
            // 
            resources.ApplyResources(this.l_registrationTTL, "l_registrationTTL");
            this.l_registrationTTL.ForeColor = System.Drawing.Color.Black;
            this.l_registrationTTL.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_registrationTTL.Name = "l_registrationTTL";
            // 
            // p_instanceMode
            // 
            this.p_instanceMode.Controls.Add(this.cb_isntanceMode);
            this.p_instanceMode.Controls.Add(this.metroLabel2);
            resources.ApplyResources(this.p_instanceMode, "p_instanceMode");
            this.p_instanceMode.Name = "p_instanceMode";
            // 
            // cb_isntanceMode
            // 
            this.cb_isntanceMode.BackColor = System.Drawing.Color.White;
            this.cb_isntanceMode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_isntanceMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_isntanceMode, "cb_isntanceMode");
            this.cb_isntanceMode.FormattingEnabled = true;
            this.cb_isntanceMode.GreyedBackColor = false;
            this.cb_isntanceMode.Items.AddRange(new object[] {
            resources.GetString("cb_isntanceMode.Items"),
            resources.GetString("cb_isntanceMode.Items1")});
            this.cb_isntanceMode.Name = "cb_isntanceMode";
            this.cb_isntanceMode.SelectedIndexChanged += new System.EventHandler(this.cb_isntanceMode_SelectedIndexChanged);
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = System.Drawing.Color.Black;
            this.metroLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel2.Name = "metroLabel2";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.panel1);
            this.flowLayoutPanel2.Controls.Add(this.p_instanceMode);
            this.flowLayoutPanel2.Controls.Add(this.panel13);
            this.flowLayoutPanel2.Controls.Add(this.p_IP);
            this.flowLayoutPanel2.Controls.Add(this.p_foreignDev);
            this.flowLayoutPanel2.Controls.Add(this.p_MSTP);
            this.flowLayoutPanel2.Controls.Add(this.p_mstpTimeout);
            this.flowLayoutPanel2.Controls.Add(this.dgv_bdt);
            this.flowLayoutPanel2.Controls.Add(this.p_tempAmbient);
            this.flowLayoutPanel2.Controls.Add(this.flowLayoutPanel1);
            this.flowLayoutPanel2.Controls.Add(this.p_advanced);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.nb_devInstance);
            this.panel1.Controls.Add(this.tb_pwd);
            this.panel1.Controls.Add(this.cb_noPassword);
            this.panel1.Controls.Add(this.b_changePwd);
            this.panel1.Controls.Add(this.label31);
            this.panel1.Controls.Add(this.b_objInfo);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.label21);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.tb_deviceName);
            this.panel1.Name = "panel1";
            // 
            // nb_devInstance
            // 
            resources.ApplyResources(this.nb_devInstance, "nb_devInstance");
            this.nb_devInstance.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_devInstance.Maximum = new decimal(new int[] { 4194302, 0, 0, 0 });
            this.nb_devInstance.Name = "nb_devInstance";
            this.nb_devInstance.Validating += new System.ComponentModel.CancelEventHandler(this.tb_devInstance_Validating);
            this.nb_devInstance.Validated += new System.EventHandler(this.control_Leave);
            // 
            // tb_pwd
            // 
            this.tb_pwd.FontDescription = null;
            this.tb_pwd.HideIndicator = true;
            resources.ApplyResources(this.tb_pwd, "tb_pwd");
            this.tb_pwd.MaxLength = 16;
            this.tb_pwd.Name = "tb_pwd";
            this.tb_pwd.Password = "";
            this.tb_pwd.ReadOnly = true;
            this.tb_pwd.State = PasswordStrength.Blank;
            this.tb_pwd.Validated += new System.EventHandler(this.control_Leave);
            // 
            // cb_noPassword
            // 
            resources.ApplyResources(this.cb_noPassword, "cb_noPassword");
            this.cb_noPassword.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_noPassword.Name = "cb_noPassword";
            this.cb_noPassword.UseVisualStyleBackColor = true;
            this.cb_noPassword.CheckedChanged += new System.EventHandler(this.control_Leave);
            // 
            // b_changePwd
            // 
            resources.ApplyResources(this.b_changePwd, "b_changePwd");
            this.b_changePwd.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_changePwd.Name = "b_changePwd";
            this.b_changePwd.Click += new System.EventHandler(this.b_changePwd_Click);
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.ForeColor = System.Drawing.Color.Black;
            this.label31.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label31.Name = "label31";
            // 
            // b_objInfo
            // 
            this.b_objInfo.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_objInfo, "b_objInfo");
            this.b_objInfo.Name = "b_objInfo";
            this.b_objInfo.Click += new System.EventHandler(this.b_objInfo_Click);
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.ForeColor = System.Drawing.Color.DimGray;
            this.label21.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label21.Name = "label21";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // tb_deviceName
            // 
            resources.ApplyResources(this.tb_deviceName, "tb_deviceName");
            this.tb_deviceName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_deviceName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_deviceName.Name = "tb_deviceName";
            this.tb_deviceName.Validated += new System.EventHandler(this.control_Leave);
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.panel4);
            this.panel13.Controls.Add(this.label14);
            this.panel13.Controls.Add(this.rb_MSTP);
            this.panel13.Controls.Add(this.rb_IP);
            this.panel13.Controls.Add(this.label9);
            resources.ApplyResources(this.panel13, "panel13");
            this.panel13.Name = "panel13";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.ForeColor = System.Drawing.Color.DimGray;
            this.label14.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label14.Name = "label14";
            // 
            // rb_MSTP
            // 
            resources.ApplyResources(this.rb_MSTP, "rb_MSTP");
            this.rb_MSTP.ForeColor = System.Drawing.Color.Black;
            this.rb_MSTP.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_MSTP.Name = "rb_MSTP";
            this.rb_MSTP.CheckedChanged += new System.EventHandler(this.rb_MSTP_CheckedChanged);
            // 
            // rb_IP
            // 
            resources.ApplyResources(this.rb_IP, "rb_IP");
            this.rb_IP.ForeColor = System.Drawing.Color.Black;
            this.rb_IP.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_IP.Name = "rb_IP";
            this.rb_IP.CheckedChanged += new System.EventHandler(this.rb_IP_CheckedChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            // 
            // p_mstpTimeout
            // 
            this.p_mstpTimeout.Controls.Add(this.b_mstpTimeouts);
            this.p_mstpTimeout.Controls.Add(this.intesisLabel4);
            resources.ApplyResources(this.p_mstpTimeout, "p_mstpTimeout");
            this.p_mstpTimeout.Name = "p_mstpTimeout";
            // 
            // p_tempAmbient
            // 
            this.p_tempAmbient.Controls.Add(this.cb_tempSensorEnabled);
            this.p_tempAmbient.Controls.Add(this.lbl_tempAmbient);
            this.p_tempAmbient.Controls.Add(this.panel14);
            this.p_tempAmbient.Controls.Add(this.intesisLabel1);
            resources.ApplyResources(this.p_tempAmbient, "p_tempAmbient");
            this.p_tempAmbient.Name = "p_tempAmbient";
            // 
            // cb_tempSensorEnabled
            // 
            resources.ApplyResources(this.cb_tempSensorEnabled, "cb_tempSensorEnabled");
            this.cb_tempSensorEnabled.Checked = true;
            this.cb_tempSensorEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_tempSensorEnabled.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_tempSensorEnabled.Name = "cb_tempSensorEnabled";
            this.cb_tempSensorEnabled.CheckedChanged += new System.EventHandler(this.TempSensor_Validated);
            this.cb_tempSensorEnabled.Validated += new System.EventHandler(this.TempSensor_Validated);
            // 
            // lbl_tempAmbient
            // 
            resources.ApplyResources(this.lbl_tempAmbient, "lbl_tempAmbient");
            this.lbl_tempAmbient.ForeColor = System.Drawing.Color.Black;
            this.lbl_tempAmbient.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lbl_tempAmbient.Name = "lbl_tempAmbient";
            // 
            // panel14
            // 
            this.panel14.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel14, "panel14");
            this.panel14.Name = "panel14";
            // 
            // intesisLabel1
            // 
            resources.ApplyResources(this.intesisLabel1, "intesisLabel1");
            this.intesisLabel1.ForeColor = System.Drawing.Color.DimGray;
            this.intesisLabel1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.intesisLabel1.Name = "intesisLabel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.p_extraParameters);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // p_extraParameters
            // 
            resources.ApplyResources(this.p_extraParameters, "p_extraParameters");
            this.p_extraParameters.Controls.Add(this.cb_advancedConfig);
            this.p_extraParameters.Name = "p_extraParameters";
            // 
            // cb_advancedConfig
            // 
            resources.ApplyResources(this.cb_advancedConfig, "cb_advancedConfig");
            this.cb_advancedConfig.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_advancedConfig.Name = "cb_advancedConfig";
            this.cb_advancedConfig.CheckedChanged += new System.EventHandler(this.cb_advancedConfig_CheckedChanged);
            // 
            // p_advanced
            // 
            resources.ApplyResources(this.p_advanced, "p_advanced");
            this.p_advanced.Controls.Add(this.p_advancedNC);
            this.p_advanced.Controls.Add(this.p_advancedBinary);
            this.p_advanced.Controls.Add(this.p_advancedMulti);
            this.p_advanced.Controls.Add(this.p_advancedCalendars);
            this.p_advanced.Controls.Add(this.p_advancedSchedules);
            this.p_advanced.Controls.Add(this.p_advancedTrendLogs);
            this.p_advanced.Controls.Add(this.p_bacDescription);
            this.p_advanced.Name = "p_advanced";
            // 
            // p_advancedNC
            // 
            this.p_advancedNC.Controls.Add(this.panel3);
            this.p_advancedNC.Controls.Add(this.b_notifClass);
            this.p_advancedNC.Controls.Add(this.label8);
            this.p_advancedNC.Controls.Add(this.label3);
            resources.ApplyResources(this.p_advancedNC, "p_advancedNC");
            this.p_advancedNC.Name = "p_advancedNC";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // b_notifClass
            // 
            this.b_notifClass.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_notifClass, "b_notifClass");
            this.b_notifClass.Name = "b_notifClass";
            this.b_notifClass.Click += new System.EventHandler(this.b_notifClass_Click);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label3.Name = "label3";
            // 
            // p_advancedBinary
            // 
            this.p_advancedBinary.Controls.Add(this.panel5);
            this.p_advancedBinary.Controls.Add(this.label15);
            this.p_advancedBinary.Controls.Add(this.label17);
            this.p_advancedBinary.Controls.Add(this.b_binaryState);
            resources.ApplyResources(this.p_advancedBinary, "p_advancedBinary");
            this.p_advancedBinary.Name = "p_advancedBinary";
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label15.Name = "label15";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.ForeColor = System.Drawing.Color.DimGray;
            this.label17.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label17.Name = "label17";
            // 
            // b_binaryState
            // 
            this.b_binaryState.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_binaryState, "b_binaryState");
            this.b_binaryState.Name = "b_binaryState";
            this.b_binaryState.Click += new System.EventHandler(this.b_binaryState_Click);
            // 
            // p_advancedMulti
            // 
            this.p_advancedMulti.Controls.Add(this.panel6);
            this.p_advancedMulti.Controls.Add(this.label1);
            this.p_advancedMulti.Controls.Add(this.label5);
            this.p_advancedMulti.Controls.Add(this.b_multiState);
            resources.ApplyResources(this.p_advancedMulti, "p_advancedMulti");
            this.p_advancedMulti.Name = "p_advancedMulti";
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.DimGray;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label5.Name = "label5";
            // 
            // b_multiState
            // 
            this.b_multiState.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_multiState, "b_multiState");
            this.b_multiState.Name = "b_multiState";
            this.b_multiState.Click += new System.EventHandler(this.b_multiState_Click);
            // 
            // p_advancedCalendars
            // 
            this.p_advancedCalendars.Controls.Add(this.panel7);
            this.p_advancedCalendars.Controls.Add(this.label24);
            this.p_advancedCalendars.Controls.Add(this.label20);
            this.p_advancedCalendars.Controls.Add(this.b_calendars);
            resources.ApplyResources(this.p_advancedCalendars, "p_advancedCalendars");
            this.p_advancedCalendars.Name = "p_advancedCalendars";
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.LightGray;
            this.panel7.Controls.Add(this.label22);
            this.panel7.Controls.Add(this.panel8);
            this.panel7.Controls.Add(this.label23);
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.ForeColor = System.Drawing.Color.Black;
            this.label22.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label22.Name = "label22";
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.ForeColor = System.Drawing.Color.Black;
            this.label23.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label23.Name = "label23";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.ForeColor = System.Drawing.Color.Black;
            this.label24.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label24.Name = "label24";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.ForeColor = System.Drawing.Color.DimGray;
            this.label20.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label20.Name = "label20";
            // 
            // b_calendars
            // 
            this.b_calendars.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_calendars, "b_calendars");
            this.b_calendars.Name = "b_calendars";
            this.b_calendars.Click += new System.EventHandler(this.b_calendars_Click);
            // 
            // p_advancedSchedules
            // 
            this.p_advancedSchedules.Controls.Add(this.b_schedulers);
            this.p_advancedSchedules.Controls.Add(this.panel9);
            this.p_advancedSchedules.Controls.Add(this.label25);
            this.p_advancedSchedules.Controls.Add(this.label28);
            resources.ApplyResources(this.p_advancedSchedules, "p_advancedSchedules");
            this.p_advancedSchedules.Name = "p_advancedSchedules";
            // 
            // b_schedulers
            // 
            this.b_schedulers.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_schedulers, "b_schedulers");
            this.b_schedulers.Name = "b_schedulers";
            this.b_schedulers.Click += new System.EventHandler(this.b_schedulers_Click);
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.Color.LightGray;
            this.panel9.Controls.Add(this.label26);
            this.panel9.Controls.Add(this.panel10);
            this.panel9.Controls.Add(this.label27);
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Name = "panel9";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.ForeColor = System.Drawing.Color.Black;
            this.label26.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label26.Name = "label26";
            // 
            // panel10
            // 
            this.panel10.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.Name = "panel10";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.ForeColor = System.Drawing.Color.Black;
            this.label27.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label27.Name = "label27";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.ForeColor = System.Drawing.Color.DimGray;
            this.label25.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label25.Name = "label25";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.ForeColor = System.Drawing.Color.Black;
            this.label28.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label28.Name = "label28";
            // 
            // p_advancedTrendLogs
            // 
            this.p_advancedTrendLogs.Controls.Add(this.b_trendLogs);
            this.p_advancedTrendLogs.Controls.Add(this.panel11);
            this.p_advancedTrendLogs.Controls.Add(this.label29);
            this.p_advancedTrendLogs.Controls.Add(this.label30);
            resources.ApplyResources(this.p_advancedTrendLogs, "p_advancedTrendLogs");
            this.p_advancedTrendLogs.Name = "p_advancedTrendLogs";
            // 
            // b_trendLogs
            // 
            this.b_trendLogs.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_trendLogs, "b_trendLogs");
            this.b_trendLogs.Name = "b_trendLogs";
            this.b_trendLogs.Click += new System.EventHandler(this.b_trendLogs_Click);
            // 
            // panel11
            // 
            this.panel11.BackColor = System.Drawing.Color.LightGray;
            this.panel11.Controls.Add(this.label18);
            this.panel11.Controls.Add(this.panel12);
            this.panel11.Controls.Add(this.label19);
            resources.ApplyResources(this.panel11, "panel11");
            this.panel11.Name = "panel11";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.ForeColor = System.Drawing.Color.Black;
            this.label18.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label18.Name = "label18";
            // 
            // panel12
            // 
            this.panel12.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel12, "panel12");
            this.panel12.Name = "panel12";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.ForeColor = System.Drawing.Color.Black;
            this.label19.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label19.Name = "label19";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.ForeColor = System.Drawing.Color.DimGray;
            this.label29.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label29.Name = "label29";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.ForeColor = System.Drawing.Color.Black;
            this.label30.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label30.Name = "label30";
            // 
            // p_bacDescription
            // 
            this.p_bacDescription.Controls.Add(this.panel16);
            this.p_bacDescription.Controls.Add(this.b_bacDescription);
            this.p_bacDescription.Controls.Add(this.intesisLabel2);
            this.p_bacDescription.Controls.Add(this.intesisLabel3);
            resources.ApplyResources(this.p_bacDescription, "p_bacDescription");
            this.p_bacDescription.Name = "p_bacDescription";
            // 
            // panel16
            // 
            this.panel16.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel16, "panel16");
            this.panel16.Name = "panel16";
            // 
            // b_bacDescription
            // 
            resources.ApplyResources(this.b_bacDescription, "b_bacDescription");
            this.b_bacDescription.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_bacDescription.Name = "b_bacDescription";
            this.b_bacDescription.Click += new System.EventHandler(this.b_bacDescription_Click);
            // 
            // intesisLabel2
            // 
            resources.ApplyResources(this.intesisLabel2, "intesisLabel2");
            this.intesisLabel2.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel2.Name = "intesisLabel2";
            // 
            // intesisLabel3
            // 
            resources.ApplyResources(this.intesisLabel3, "intesisLabel3");
            this.intesisLabel3.ForeColor = System.Drawing.Color.DimGray;
            this.intesisLabel3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.intesisLabel3.Name = "intesisLabel3";
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // frmInternalBacnet
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flowLayoutPanel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmInternalBacnet";
            this.Load += new System.EventHandler(this.frmInternalBacnet_Load);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.frmInternalBacnet_MouseClick);
            this.p_IP.ResumeLayout(false);
            this.p_IP.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tb_udpPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_bdt)).EndInit();
            this.p_MSTP.ResumeLayout(false);
            this.p_MSTP.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_macAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_maxFrames)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_maxMasters)).EndInit();
            this.p_foreignDev.ResumeLayout(false);
            this.p_foreignDev.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_registrationTTL)).EndInit();
            this.p_instanceMode.ResumeLayout(false);
            this.p_instanceMode.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devInstance)).EndInit();
            this.panel13.ResumeLayout(false);
            this.panel13.PerformLayout();
            this.p_mstpTimeout.ResumeLayout(false);
            this.p_mstpTimeout.PerformLayout();
            this.p_tempAmbient.ResumeLayout(false);
            this.p_tempAmbient.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.p_extraParameters.ResumeLayout(false);
            this.p_extraParameters.PerformLayout();
            this.p_advanced.ResumeLayout(false);
            this.p_advancedNC.ResumeLayout(false);
            this.p_advancedNC.PerformLayout();
            this.p_advancedBinary.ResumeLayout(false);
            this.p_advancedBinary.PerformLayout();
            this.p_advancedMulti.ResumeLayout(false);
            this.p_advancedMulti.PerformLayout();
            this.p_advancedCalendars.ResumeLayout(false);
            this.p_advancedCalendars.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.p_advancedSchedules.ResumeLayout(false);
            this.p_advancedSchedules.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.p_advancedTrendLogs.ResumeLayout(false);
            this.p_advancedTrendLogs.PerformLayout();
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.p_bacDescription.ResumeLayout(false);
            this.p_bacDescription.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Shown for IP and hidden for MS/TP. It holds the role combo and the UDP port box.
        /// </summary>
        public System.Windows.Forms.Panel p_IP;
        /// <summary>
        /// Holds the MAC address, max masters, max info frames and baud rate, and is shown only
        /// while MS/TP is checked.
        /// </summary>
        public System.Windows.Forms.Panel p_MSTP;
        public MetroFramework.Components.MetroToolTip tt_internal;
        /// <summary>
        /// Gets seven items from resources. It has no change handler, so the owner hears of a new
        /// rate only on Validated.
        /// </summary>
        public ComboBoxEx cb_baudrate;
        public ComboBoxEx cb_networkRole;
        /// <summary>
        /// Public so the owner can fill and read the BDT. The columns run col_enabled, col_IP,
        /// col_port, col_mask, col_desc, and tb_udpPort_Validated writes by index into this order.
        /// </summary>
        public System.Windows.Forms.DataGridView dgv_bdt;
        public System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.Panel panel4;
        public System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        public System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        public System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        public System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        public System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        /// <summary>
        /// Visible only for role index 1 while IP is selected.
        /// </summary>
        public System.Windows.Forms.Panel p_foreignDev;
        /// <summary>
        /// The designer range is 1 to 65535, starting at 47808, and its ValueChanged handler
        /// rewrites the text on every change.
        /// </summary>
        public NumericBoxEx tb_udpPort;
        /// <summary>
        /// Changes made by the user are confirmed by a prompt and mirrored in InstanceMode.
        /// </summary>
        public ComboBoxEx cb_isntanceMode;
        /// <summary>
        /// Private, so the owner shows or hides it only through SetInstanceModeEnabled.
        /// </summary>
        private System.Windows.Forms.Panel p_instanceMode;
        /// <summary>
        /// The designer range is 1 to 127, starting at 2.
        /// </summary>
        public NumericBoxEx nb_maxMasters;
        public NumericBoxEx nb_maxFrames;
        /// <summary>
        /// Maximum 127, starting at 2, with no minimum set in the designer.
        /// </summary>
        public NumericBoxEx nb_macAddress;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel13;
        private JalvirixLabel label21;
        private JalvirixLabel label14;
        private JalvirixButton b_objInfo;
        private JalvirixLabel l_registrationTTL;
        private JalvirixLabel label6;
        private JalvirixLabel label7;
        private JalvirixLabel label10;
        private JalvirixLabel label11;
        private JalvirixLabel label12;
        private JalvirixLabel label13;
        private JalvirixLabel label2;
        private JalvirixLabel label4;
        private JalvirixLabel l_bbmdIP;
        private JalvirixLabel label9;
        private JalvirixLabel label16;
        private JalvirixLabel label31;
        public System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        public TransparentPanel p_extraParameters;
        /// <summary>
        /// Holds the seven advanced sections, and its own visibility follows cb_advancedConfig.
        /// </summary>
        public System.Windows.Forms.FlowLayoutPanel p_advanced;
        public System.Windows.Forms.Panel p_advancedNC;
        public System.Windows.Forms.Panel panel3;
        private JalvirixButton b_notifClass;
        private JalvirixLabel label8;
        private JalvirixLabel label3;
        public System.Windows.Forms.Panel p_advancedBinary;
        public System.Windows.Forms.Panel panel5;
        private JalvirixLabel label15;
        private JalvirixLabel label17;
        private JalvirixButton b_binaryState;
        public System.Windows.Forms.Panel p_advancedMulti;
        public System.Windows.Forms.Panel panel6;
        private JalvirixLabel label1;
        private JalvirixLabel label5;
        private JalvirixButton b_multiState;
        public System.Windows.Forms.Panel p_advancedCalendars;
        public System.Windows.Forms.Panel panel7;
        private JalvirixLabel label22;
        public System.Windows.Forms.Panel panel8;
        private JalvirixLabel label23;
        private JalvirixLabel label24;
        private JalvirixLabel label20;
        private JalvirixButton b_calendars;
        public System.Windows.Forms.Panel p_advancedSchedules;
        private JalvirixButton b_schedulers;
        public System.Windows.Forms.Panel panel9;
        private JalvirixLabel label26;
        public System.Windows.Forms.Panel panel10;
        private JalvirixLabel label27;
        private JalvirixLabel label25;
        private JalvirixLabel label28;
        public System.Windows.Forms.Panel p_advancedTrendLogs;
        private JalvirixButton b_trendLogs;
        public System.Windows.Forms.Panel panel11;
        private JalvirixLabel label18;
        public System.Windows.Forms.Panel panel12;
        private JalvirixLabel label19;
        private JalvirixLabel label29;
        private JalvirixLabel label30;
        private JalvirixLabel metroLabel2;
        private JalvirixCheckBox cb_advancedConfig;
        public JalvirixTextBox tb_bbmdIP;
        public JalvirixTextBox tb_deviceName;
        public JalvirixRadioButton rb_IP;
        public JalvirixRadioButton rb_MSTP;
        /// <summary>
        /// Private, so it is shown or hidden only through SetTemperatureSensorEnabled.
        /// </summary>
        private System.Windows.Forms.Panel p_tempAmbient;
        /// <summary>
        /// Starts checked, and both CheckedChanged and Validated send UpdateTempSensor.
        /// </summary>
        public JalvirixCheckBox cb_tempSensorEnabled;
        private JalvirixLabel lbl_tempAmbient;
        protected internal System.Windows.Forms.Panel panel14;
        private JalvirixLabel intesisLabel1;
        public System.Windows.Forms.Panel p_bacDescription;
        public System.Windows.Forms.Panel panel16;
        private JalvirixButton b_bacDescription;
        private JalvirixLabel intesisLabel2;
        private JalvirixLabel intesisLabel3;
        /// <summary>
        /// Read-only with MaxLength 16, and only b_changePwd_Click puts a value in it.
        /// </summary>
        public PasswordTextBox tb_pwd;
        private JalvirixButton b_changePwd;
        public JalvirixCheckBox cb_noPassword;
        private System.Windows.Forms.DataGridViewCheckBoxColumn col_enabled;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_IP;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_port;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_mask;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_desc;
        private JalvirixButton b_mstpTimeouts;
        private JalvirixLabel intesisLabel4;
        /// <summary>
        /// Shown for MS/TP only when EnabledMstpTimeouts is true, and rb_IP always hides it.
        /// </summary>
        public System.Windows.Forms.Panel p_mstpTimeout;
        /// <summary>
        /// The designer maximum is 4194302, and tb_devInstance_Validating adds the check against 0.
        /// </summary>
        public NumericBoxEx nb_devInstance;
        /// <summary>
        /// The designer maximum is 32767 and there is no Validating handler, so only the box limits
        /// apply before UpdateInfo.
        /// </summary>
        public NumericBoxEx nb_registrationTTL;

        #endregion Designer
    }
}
