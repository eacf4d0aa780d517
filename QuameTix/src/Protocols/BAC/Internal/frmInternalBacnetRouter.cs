/*
 * Holds the router settings form: device identity, an IP side with its broadcast table grid, an
 * MS/TP side and a password. Each edited control ends in control_Leave, which raises UpdateInfo
 * with that control as sender, so the owner can read the new value from the public controls. Local
 * logic is limited to a few steps: checking the device instance, showing or hiding the grid by
 * network role, copying the UDP port into the first grid row, and opening the discovery and
 * password dialogs. Scanning needs InitializeComms to be called first.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using QuameTix.Protocols.BAC.External;
using MetroFramework;
using QuameTix.Protocols.BAC;
using MetroFramework.Controls;
using SelroTor;
using QuameTix.Forms.Security;
using QuameTix.Common_classes.Functionallity.Security;

namespace QuameTix.Protocols.BAC.Internal
{
    public partial class frmInternalBacnetRouter : Form
    {
        /// <summary>
        /// Set only by InitializeComms; while it is null, b_scanDevices_Click logs an error and
        /// shows a message instead of scanning.
        /// </summary>
        V6CommObject _mComm = null;

        /// <summary>
        /// Invoked directly in control_Leave with no null check, so the owner must subscribe before
        /// any control can validate.
        /// </summary>
        public event EventHandler UpdateInfo;
        /// <summary>
        /// Invoked directly by b_objInfo_Click, so it needs a subscriber just like UpdateInfo.
        /// </summary>
        public event EventHandler ShowObjectsInfo;

        private void frmInternalBacnetRouter_Load(object sender, EventArgs e)
        {
            //Tab order in the Main Form
            TabOrderManager tabOrderMngr = new TabOrderManager(this);
            // Runs in Load, after InitializeComponent has added every control, so the tab order
            // covers all of them.
            tabOrderMngr.SetTabOrder();

            SetOEMResources();
            SetCustomToolTips();

            // DoubleBuffered is set to true so the scroll of the grid is fluid
            dgv_bdt.GetType().GetProperty("DoubleBuffered",
            BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dgv_bdt, true, null);

        }
        #region Constructor

        public frmInternalBacnetRouter()
        {
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        #endregion Constructor

        #region OEM Resources

        /// <summary>
        /// Replaces the designer's fixed selection color on both the rows style and the default
        /// style with the OEM color, so selected rows use one color.
        /// </summary>
        private void SetOEMResources()
        {
            dgv_bdt.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_bdt.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }
        #endregion OEM Resources

        #region Tooltip
        /// <summary>
        /// Runs after InitializeComponent, so these resource texts replace the tooltips the
        /// designer set for the same controls.
        /// </summary>
        private void SetCustomToolTips()
        {
            tt_internal.SetToolTip(tb_deviceName, Properties.Resources.tooltip_tb_deviceName);
            tt_internal.SetToolTip(tb_devInstance, Properties.Resources.tooltip_tb_devInstance);
            tt_internal.SetToolTip(tb_pwd, Properties.Resources.tooltip_tb_pwd);
            tt_internal.SetToolTip(nb_udpPort, Properties.Resources.tooltip_tb_udpPort);
            tt_internal.SetToolTip(cb_networkRole, Properties.Resources.tooltip_cb_networkRole);
            tt_internal.SetToolTip(nb_maxMasters, Properties.Resources.tooltip_tb_maxMasters);
            tt_internal.SetToolTip(nb_maxFrames, Properties.Resources.tooltip_tb_maxInfoFrames);
            tt_internal.SetToolTip(cb_baudrate, Properties.Resources.tooltip_cb_baudrate);
            tt_internal.SetToolTip(nb_macAddress, Properties.Resources.tooltip_tb_mac);
            tt_internal.SetToolTip(nb_mstpNetNumber, Properties.Resources.tooltip_bacrouter_nb_netnumber);
            tt_internal.ShowAlways = true;
        }
        #endregion Tooltip

        #region Form handling

        internal void InitializeComms(V6CommObject mComm)
        {
            _mComm = mComm;
        }

        private void control_Leave(object sender, EventArgs e)
        {
            this.UpdateInfo.Invoke(sender, e);
        }

        #endregion Form handling

        #region Events

        /// <summary>
        /// Cancelling keeps focus in the box and skips its Validated handler, so UpdateInfo is not
        /// raised for a rejected value.
        /// </summary>
        private void tb_devInstance_Validating(object sender, CancelEventArgs e)
        {
            int tb_devInstanceValue;
            JalvirixTextBox _tb_devInstance = (JalvirixTextBox)sender;

            //Basic validations: empty or not null
            if (!int.TryParse(_tb_devInstance.Text, out tb_devInstanceValue))
            {
                MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_validNumber, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
                return;
            }

            // The valid range is 0 to 4194302 inclusive; for example, 4194303 or -1 is rejected.
            if (tb_devInstanceValue < 0 || tb_devInstanceValue > 4194302)
            {
                MetroMessageBox.Show(this, Properties.Resources.message_rangeBacInstance, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
                return;
            }

        }

        private void cb_networkRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 hides the grid and index 1 shows it; any other index, such as -1 with
            // nothing selected, leaves visibility unchanged.
            if (cb_networkRole.SelectedIndex == 0)
            {
                dgv_bdt.Visible = false;
            }
            else if (cb_networkRole.SelectedIndex == 1)
            {
                dgv_bdt.Visible = true;
            }
        }

        private void nb_udpPort_Validated(object sender, EventArgs e)
        {
            control_Leave(sender, e);
            // Users cannot add rows to the grid, so it may be empty; the count check avoids an
            // index error before the port is written to column 2 (col_port) of row 0.
            if (dgv_bdt.Rows.Count > 0)
            {
                dgv_bdt.Rows[0].Cells[2].Value = nb_udpPort.Value;
            }
        }

        private void b_objInfo_Click(object sender, EventArgs e)
        {
            ShowObjectsInfo.Invoke(sender, e);
        }

        private void frmInternalBacnet_MouseClick(object sender, MouseEventArgs e)
        {
            // Taking focus on a background click makes the focused control lose focus, which runs
            // its validation and update.
            this.Focus();
        }

        private void b_scanDevices_Click(object sender, EventArgs e)
        {
            if (_mComm == null)
            {
                SessionLog.WriteError(Properties.Resources.error_mCommNull, 0);
                MetroMessageBox.Show(this, Properties.Resources.state_notConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The using block disposes the modal discovery dialog once it closes.
            using (var x = new QuameTix.Protocols.BAC.External.frmDiscoverBacnet(_mComm, Internal_Protocol.MBS, null, "0BR"))
            {
                x.StartPosition = FormStartPosition.CenterParent;
                x.ShowDialog();
            }
        }

        public void b_changePwd_Click(object sender, EventArgs e)
        {
            frmProtectProject f = new frmProtectProject("", FormMode.PWD_BACNET, null, false);

            f.StartPosition = FormStartPosition.CenterParent;

            // The new password is applied only on OK; cancelling leaves tb_pwd and the owner
            // untouched.
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                tb_pwd.Password = f.Password;
                // Passing tb_pwd as sender reports the change as if the password box itself had
                // validated.
                control_Leave(tb_pwd, new EventArgs());
            }
        }
        #endregion Events
    }
}
