/*
 * Edits a project's gateway settings in a borderless form. LoadConfig shows or hides each section
 * from project and license checks, then fills the controls from the project while
 * isLoadingIboxConfig is set. After loading, user edits reach ControlTextChanged or a Validated
 * handler, which calls SaveConfigParams to copy the controls back into the project and then raises
 * ChangeMadeCallback. Validating handlers reject bad addresses before that copy happens. Buttons
 * for sub-settings only raise events, and the owner decides what to open. The constructor needs
 * the project, and LoadConfig must run before the controls hold its values.
 */
using QuameTix.Common_classes.Functionallity.Security;
using QuameTix.Forms.Security;
using QuameTix.JalvirixUtils;
using QuameTix.Projects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Properties;
using QuameTix.Forms.Controls.PsswdStrengthIndicator;

namespace QuameTix
{
    public partial class frmGateway : Form
    {
        /// <summary>
        /// Raised with a null sender when the project reports that the IP address or DHCP choice
        /// differs from what it had.
        /// </summary>
        public event EventHandler IpChangedCallback;
        /// <summary>
        /// Invoked without a null check in most handlers, so the owner must subscribe before any
        /// edit or a NullReferenceException follows. The sender is null except after a conversions
        /// change, where it is true.
        /// </summary>
        public event EventHandler ChangeMadeCallback;
        /// <summary>
        /// These and the next five events are raised by their buttons with a null sender; the form
        /// itself opens nothing for them.
        /// </summary>
        public event EventHandler UsbHostConfigCallback;
        public event EventHandler TimeConfigCallback;
        public event EventHandler SecurityConfigCallback;
        public event EventHandler InternalExtraCallback;
        public event EventHandler InternalSummaryCallback;
        public event EventHandler WiringDiagramCallback;
        /// <summary>
        /// Read and written by every handler; the form keeps no separate copy of the settings.
        /// </summary>
        private IntesisProject project;

        /// <summary>
        /// Required because isn't needed to call the SaveConfigParams() on loading custom panels
        /// </summary>
        private bool isLoadingIboxConfig;

        public frmGateway(IntesisProject mproject)
        {
            // Must run before SetCustomToolTips, because the tooltip calls need the controls to
            // exist.
            InitializeComponent();
            SetCustomToolTips();
            project = mproject;
            JalvirixAnalytics.TrackScreen(Name);
        }

        /// <summary>
        /// Sets tooltip texts from the resources at run time; any tooltip for the same control is
        /// replaced.
        /// </summary>
        private void SetCustomToolTips()
        {
            tt_common.SetToolTip(tb_configName, Resources.tooltip_tb_configDescription);
            tt_common.SetToolTip(tb_password, Resources.tooltip_tb_configPwd);
            tt_common.SetToolTip(tb_configGateway, Resources.tooltip_tb_configGateway);
            tt_common.SetToolTip(tb_configDns, Resources.tooltip_tb_configDns);
            tt_common.SetToolTip(tb_configDns2, Resources.tooltip_tb_configDns2);
            tt_common.SetToolTip(tb_configNetMask, Resources.tooltip_tb_configNetMask);
            tt_common.SetToolTip(tb_configIP, Resources.tooltip_tb_configIP);
            tt_common.SetToolTip(cb_configDHCP, Resources.tooltip_cb_configDHCP);
            tt_common.SetToolTip(tb_projectDescription, Resources.tooltip_tb_projectDescription);
            tt_common.SetToolTip(b_configConversions, Resources.tooltip_b_configConversions);
            tt_common.SetToolTip(cb_setTimeDownLoad, Resources.tooltip_cb_timeSync);
        }

        internal bool LoadConfig()
        {
            // Set first so that ControlTextChanged, fired by each Text or Checked assignment
            // below, skips SaveConfigParams while only part of the controls are filled.
            isLoadingIboxConfig = true;
            p_conversions.Visible = project.ConversionsEnabled();
            p_dns.Visible = project.DnsEnabled();
            // The extra protocol section needs both the project setting and the OEM flag.
            p_internalExtra.Visible = project.ExtraProtocolEnabled() && JalvirixOem.ExtraProtocoAvailable;
            p_usbHost.Visible = JalvirixLicense.USBHostAvailable(project.ApplicationID, project.Platform);
            p_timeConfig.Visible = JalvirixLicense.TimeZoneAvailable(project.ApplicationID);
            p_setTime.Visible = JalvirixLicense.TimeSetAvailable(project.ApplicationID) && project.TimeSetEnabled();
            p_security.Visible = project.SecurityEnabled();
            p_connection.Visible = project.ConnectionEnabled();

            // Detached so that setting Checked below does not write ConfigDHCP or raise
            // IpChangedCallback and ChangeMadeCallback during loading.
            cb_configDHCP.CheckedChanged -= new System.EventHandler(this.cb_configDHCP_CheckedChanged);

            // Defaults are written into the project itself, so loading a project with an empty
            // address changes that project.
            if (String.IsNullOrEmpty(project.ConfigIP))
            {
                project.ConfigIP = "192.168.100.246";
            }
            if (String.IsNullOrEmpty(project.ConfigNetMask))
            {
                project.ConfigNetMask = "255.255.255.0";
            }
            tb_configName.Text = project.ConfigName;
            tb_configIP.Text = project.ConfigIP;
            tb_configNetMask.Text = project.ConfigNetMask;
            tb_configGateway.Text = project.ConfigGateway;
            tb_configDns.Text = project.ConfigDns;
            tb_configDns2.Text = project.ConfigDns2;
            cb_configDHCP.Checked = Convert.ToBoolean(project.ConfigDHCP);
            tb_password.Password = project.ConfigPwd;
            // With DHCP on, the address, mask, gateway and both DNS fields are disabled, matching
            // cb_configDHCP_CheckedChanged.
            tb_configIP.Enabled = !cb_configDHCP.Checked;
            tb_configNetMask.Enabled = !cb_configDHCP.Checked;
            tb_configGateway.Enabled = !cb_configDHCP.Checked;
            tb_configDns.Enabled = !cb_configDHCP.Checked;
            tb_configDns2.Enabled = !cb_configDHCP.Checked;

            cb_configDHCP.CheckedChanged += new System.EventHandler(this.cb_configDHCP_CheckedChanged);

            tb_projectDescription.Text = project.HeaderDescription;
            tb_configVersion.Text = project.HeaderVersion.ToString();
            tb_configCompatibility.Text = project.HeaderCompVersion.ToString();
            tb_configTimeStamp.Text = project.HeaderTimestamp;
            cb_configEndianness.Checked = project.HeaderEndianess;
            // The license combo holds four resource items, so this index must be -1 to 3 or
            // ComboBox throws ArgumentOutOfRangeException.
            cb_configLicense.SelectedIndex = project.HeaderLicenseMode;
            tb_compatibilityID.Text = project.HeaderCompatibilityID;
            cb_timeZone.GreyedBackColor = true;

            // Removing before adding keeps this handler attached once, however many times
            // LoadConfig runs. The designer's ControlTextChanged subscription stays attached but
            // is held back by the loading flag.
            cb_timeEnabled.CheckedChanged -= new System.EventHandler(cb_timeEnabled_CheckedChanged);

            // The combo must be filled before SelectedIndex is set, because the index refers to
            // its items.
            project.TimeConfig.PopulateTimeZoneCombo(cb_timeZone);
            cb_timeEnabled.Checked = project.TimeConfig.Enabled;
            tb_timeNtp.Text = project.TimeConfig.NtpAddress;
            cb_timeZone.SelectedIndex = (int)project.TimeConfig.TimeZoneIndex;
            // The designer limits this box to 1 through 65535.
            nb_timeNtpInternal.Value = project.TimeConfig.NtpUpdateTime;

            tb_timeNtp.Enabled = cb_timeEnabled.Checked;
            cb_timeZone.Enabled = cb_timeEnabled.Checked;
            nb_timeNtpInternal.Enabled = cb_timeEnabled.Checked;

            cb_timeEnabled.CheckedChanged += new System.EventHandler(cb_timeEnabled_CheckedChanged);

            cb_setTimeDownLoad.Checked = project.TimeConfig.TimeSetEnabled;

            p_wiringDiagram.Visible=project.WiringDiagramAllowed();

            // Cleared only at the end, and the method always returns true.
            isLoadingIboxConfig = false;
            return true;
        }

        #region Event definition

        /// <summary>
        /// Change of state of CheckBox DHCP
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_configDHCP_CheckedChanged(object sender, EventArgs e)
        {
            tb_configIP.Enabled = !cb_configDHCP.Checked;
            tb_configNetMask.Enabled = !cb_configDHCP.Checked;
            tb_configGateway.Enabled = !cb_configDHCP.Checked;
            tb_configDns.Enabled = !cb_configDHCP.Checked;
            tb_configDns2.Enabled = !cb_configDHCP.Checked;

            // Written here directly, since SaveConfigParams runs only from other handlers.
            project.ConfigDHCP = cb_configDHCP.Checked;

            // Passes the current text and DHCP state so the project can compare them with what it
            // holds.
            if (project.ChangedIPDetected(tb_configIP.Text, cb_configDHCP.Checked))
            {
                IpChangedCallback?.Invoke(null, new EventArgs());
            }
            ChangeMadeCallback.Invoke(null, null);
        }

        /// <summary>
        /// Save the values of the controls in the project
        /// </summary>
        private void SaveConfigParams()
        {
            // Copies every editable setting except ConfigIP, which only tb_configIP_Validated and
            // the LoadConfig defaults write.
            project.ConfigName = tb_configName.Text;
            // The description goes to both ProjectDescription and HeaderDescription.
            project.ProjectDescription = tb_projectDescription.Text;
            project.ConfigDHCP = cb_configDHCP.Checked;
            project.ConfigNetMask = tb_configNetMask.Text;
            project.ConfigGateway = tb_configGateway.Text;
            project.ConfigDns = tb_configDns.Text;
            project.ConfigDns2 = tb_configDns2.Text;
            project.ConfigPwd = tb_password.Password;

            project.TimeConfig.Enabled = cb_timeEnabled.Checked;
            // An empty selection of -1 cast to uint becomes 4294967295.
            project.TimeConfig.TimeZoneIndex = (uint)cb_timeZone.SelectedIndex;
            project.TimeConfig.NtpUpdateTime = (uint)nb_timeNtpInternal.Value;
            project.TimeConfig.NtpAddress = tb_timeNtp.Text;
            project.TimeConfig.TimeSetEnabled = cb_setTimeDownLoad.Checked;

            // Version parsing needs at least major.minor: "1.2" parses, but "1" or an empty box
            // throws ArgumentException and stops the save here.
            project.HeaderVersion = new Version(tb_configVersion.Text);
            project.HeaderDescription = tb_projectDescription.Text;
            project.HeaderCompVersion = new Version(tb_configCompatibility.Text);
            project.HeaderTimestamp = tb_configTimeStamp.Text;
            project.HeaderEndianess = cb_configEndianness.Checked;
            project.HeaderLicenseMode = cb_configLicense.SelectedIndex;
        }

        /// <summary>
        /// CallBack when a controle of type Text been changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ControlTextChanged(object sender, EventArgs e)
        {
            // Edits made by LoadConfig itself are neither saved nor reported.
            if (!isLoadingIboxConfig)
            {
                SaveConfigParams();
                ChangeMadeCallback.Invoke(null, null);
            }
        }

        private void tb_configIP_Validated(object sender, EventArgs e)
        {
            // Runs only after tb_configIP_Validating accepted the text, so the project never takes
            // an address that ValidateIp rejected.
            project.ConfigIP = tb_configIP.Text;
            if (project.ChangedIPDetected(tb_configIP.Text, cb_configDHCP.Checked))
            {
                IpChangedCallback?.Invoke(null, new EventArgs());
            }
            ChangeMadeCallback.Invoke(null, null);
        }

        /// <summary>
        /// The text is checked by byte length rather than character count, so multibyte characters
        /// use the 32-byte limit faster. Cancelling keeps focus in the box.
        /// </summary>
        private void tb_configName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //byte length of dsc can't be greater to 32 bytes length
            if (!TypeUtils.CheckByteLength(tb_configName.Text, 32))
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.message_invalidTextLength, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The mask reaches the project through SaveConfigParams only after Validating accepted it.
        /// </summary>
        private void tb_configNetMask_Validated(object sender, EventArgs e)
        {
            SaveConfigParams();
            ChangeMadeCallback.Invoke(null, null);
        }

        private void tb_configGateway_Validated(object sender, EventArgs e)
        {
            SaveConfigParams();
            ChangeMadeCallback.Invoke(null, null);
        }

        /// <summary>
        /// Only enables or disables the time controls. Saving comes from ControlTextChanged, which
        /// the designer also attaches to this checkbox.
        /// </summary>
        private void cb_timeEnabled_CheckedChanged(object sender, EventArgs e)
        {
            tb_timeNtp.Enabled = cb_timeEnabled.Checked;
            cb_timeZone.Enabled = cb_timeEnabled.Checked;
            nb_timeNtpInternal.Enabled = cb_timeEnabled.Checked;
        }

        private void tb_configIP_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {

            // The sender is cast, so this handler only works on a JalvirixTextBox.
            JalvirixTextBox t = (JalvirixTextBox)sender;
            if (!CommonUtils.ValidateIp(t.Text))
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        private void tb_timeNtp_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            JalvirixTextBox t = (JalvirixTextBox)sender;

            if (!CommonUtils.ValidateHost(t.Text))
            {
                // The message text comes from the OCPP protocol resources, not from the form's own
                // resources.
                MetroFramework.MetroMessageBox.Show(this, Protocols.OCPP.Resources.message_valueNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        private void tb_configNetMask_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            JalvirixTextBox t = (JalvirixTextBox)sender;
            if (!CommonUtils.ValidateIp(t.Text))
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        private void tb_configGateway_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            JalvirixTextBox t = (JalvirixTextBox)sender;
            if ((t.Text != "") && (t.Text != "0.0.0.0") && (!CommonUtils.ValidateIp(t.Text)))
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        private void tb_configDns_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            JalvirixTextBox t = (JalvirixTextBox)sender;
            if ((t.Text != "") && (t.Text != "0.0.0.0") && (!CommonUtils.ValidateIp(t.Text)))
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The DNS boxes have no TextChanged subscription, so their values are saved only here,
        /// when they lose focus.
        /// </summary>
        private void tb_configDns_Validated(object sender, EventArgs e)
        {
            SaveConfigParams();
            ChangeMadeCallback.Invoke(null, null);
        }

        private void tb_configDns2_Validated(object sender, EventArgs e)
        {
            SaveConfigParams();
            ChangeMadeCallback.Invoke(null, null);
        }
        private void cb_setTimeDownLoad_CheckedChanged(object sender, EventArgs e)
        {
            SaveConfigParams();
            ChangeMadeCallback.Invoke(null, null);
        }
        #endregion

        internal void UpdateTimeZoneControl()
        {
            // Lets the owner push a time zone index set elsewhere back into the combo without
            // reloading the whole form.
            cb_timeZone.SelectedIndex = (int)project.TimeConfig.TimeZoneIndex;
        }

        private void b_configConversions_Click(object sender, EventArgs e)
        {
            /*Local working objects*/
            List<Conversion> filters = project.mFilters.ToList();
            List<Conversion> operations = project.mOperations.ToList();
            // Copies taken before the dialog opens. SequenceEqual later compares them element by
            // element, using Conversion's Equals, against the lists handed to the dialog.
            List<Conversion> originalFilters = new List<Conversion>(project.mFilters.ToList());
            List<Conversion> originalOperations = new List<Conversion>(project.mOperations.ToList());
            using (frmConversions formconv = new frmConversions(filters, operations))
            {
                formconv.StartPosition = FormStartPosition.CenterParent;
                formconv.ShowDialog();
                if (formconv.DialogResult == DialogResult.OK)
                {
                    /*Updates inner lists in project*/
                    project.mFilters = formconv.Filters;
                    project.mOperations = formconv.Operations;

                    /*Updates conversions indexes*/
                    project.UpdateConversionIndexes();

                    /*Check if data has changed*/
                    if (!(originalFilters.SequenceEqual(filters) && originalOperations.SequenceEqual(operations)))
                    {
                        // This is the only call that passes true as the sender.
                        ChangeMadeCallback.Invoke(true, null);
                    }
                }
            }
        }

        private void b_usbSettings_Click(object sender, EventArgs e)
        {
            UsbHostConfigCallback?.Invoke(null, new EventArgs());
        }

        private void b_setTime_Click(object sender, EventArgs e)
        {
            TimeConfigCallback?.Invoke(null, new EventArgs());
        }

        private void b_securitySettings_Click(object sender, EventArgs e)
        {
            SecurityConfigCallback?.Invoke(null, new EventArgs());
        }

        private void b_internalExtra_Click(object sender, EventArgs e)
        {
            InternalExtraCallback?.Invoke(null, new EventArgs());
        }

        private void b_internalExtraSummary_Click(object sender, EventArgs e)
        {
            InternalSummaryCallback?.Invoke(null, new EventArgs());
        }
        private void b_viewDiagram_Click(object sender, EventArgs e)
        {
            WiringDiagramCallback?.Invoke(null, new EventArgs());
        }

        /// <summary>
        /// Hides only the summary button and its label, so the rest of the extra protocol section
        /// keeps the visibility set by LoadConfig.
        /// </summary>
        internal void SetInternalExtraVisible(bool visible)
        {
            b_internalExtraSummary.Visible = visible;
            label36.Visible = visible;
        }

        public void b_changePwd_Click(object sender, EventArgs e)
        {
            // Opens the password dialog in connection-password mode for the current configuration
            // name.
            frmProtectProject prot = new frmProtectProject(project.ConfigName, FormMode.PWD_CONNECTION, null, false);
            prot.StartPosition = FormStartPosition.CenterParent;
            if (prot.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                tb_password.Password = prot.Password;
                // Validated fires only when focus leaves the box, and the box is read-only, so the
                // handler is called directly to save and report the new password.
                tb_password_Validated(null, new EventArgs());
            }
        }
        private void tb_password_Validated(object sender, EventArgs e)
        {
            // Passes through ControlTextChanged, so a password set while loading is not saved.
            ControlTextChanged(null,null);
        }        
    }
}
