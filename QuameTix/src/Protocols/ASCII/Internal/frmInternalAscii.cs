/*
 * Edits settings for an ASCII protocol link on a borderless form whose controls are built in the
 * designer part. Each edit is passed on through UpdateInfo when a control validates or a radio
 * button changes, and the owner reads the public controls itself. The media selector decides which
 * of the serial and TCP panels is shown, and the custom-strings checkbox turns the read and write
 * command boxes on or off. Command text is checked before it is accepted: a failed check keeps
 * focus in the box, and no update is raised for it.
 */
using QuameTix.Protocols.ASCII.Internal;
using MetroFramework;
using System;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.ASCII.Internal
{
    public partial class frmInternalAscii : Form
    {
        /// <summary>
        /// Raised after each validated control and each radio toggle, with the changed control as
        /// sender.
        /// </summary>
        public event EventHandler UpdateInfo;

        public event EventHandler ViewSummary;

        public bool EnabledByteOrder { get; set; } = true;

        public bool EnabledUpdateMode { get; set; } = true;

        /// <summary>
        /// Load runs after the constructor, so the tooltips set here replace the designer's
        /// resource tooltips for the same controls.
        /// </summary>
        private void frmInternalASCII_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            JalvirixAnalytics.TrackScreen(Name);

            SetCustomTooltips();
        }

        public frmInternalAscii()
        {
            InitializeComponent();
        }

        #region UI CONFIGURATION

        /// <summary>
        /// A forcedType of -1 leaves the media choice to the user. Any other value selects that
        /// index and locks the selector; the panel-toggling handler runs only if this actually
        /// changes the index.
        /// </summary>
        internal void ApplyExtraOptions(int forcedType, int formatExtra)
        {
            if (forcedType != -1)
            {
                cb_media.SelectedIndex = forcedType;
                cb_media.Enabled = false;
            }
        }

        #endregion UI CONFIGURATION

        #region CUSTOM METHODS

        private void SetCustomTooltips()
        {
            tt_internalMBS.SetToolTip(cb_media,                   QuameTix.Properties.Resources.tooltip_ascii_cb_media);
            tt_internalMBS.SetToolTip(rb_updateAlways,            QuameTix.Properties.Resources.tooltip_ascii_rb_updateAlways);
            tt_internalMBS.SetToolTip(rb_updateCOV,               QuameTix.Properties.Resources.tooltip_ascii_rb_updateAlways);
            tt_internalMBS.SetToolTip(cb_ansRequired,             QuameTix.Properties.Resources.tooltip_ascii_cb_ansRequired);
            tt_internalMBS.SetToolTip(tb_readCmd,                 QuameTix.Properties.Resources.tooltip_ascii_tb_readCmd);
            tt_internalMBS.SetToolTip(tb_writeCmd,                QuameTix.Properties.Resources.tooltip_ascii_tb_writeCmd);
            tt_internalMBS.SetToolTip(cb_conType,                 QuameTix.Properties.Resources.tooltip_ascii_cb_conType);
            tt_internalMBS.SetToolTip(cb_baudrate,                QuameTix.Properties.Resources.tooltip_ascii_cb_baudrate);
            tt_internalMBS.SetToolTip(cb_dataType,                QuameTix.Properties.Resources.tooltip_ascii_cb_dataType);
            tt_internalMBS.SetToolTip(nb_tcpPort,                 QuameTix.Properties.Resources.tooltip_ascii_nb_tcpPort);
            tt_internalMBS.SetToolTip(nb_keepAlive,               QuameTix.Properties.Resources.tooltip_ascii_nb_keepAlive);
        }

        #endregion CUSTOM METHODS

        #region UI EVENTS


        private void control_Leave(object sender, EventArgs e)
        {
            UpdateInfo(sender, e);
        }

        #endregion UI EVENTS

        //--SHOW/HIDDEN MEDIA TYPES-------------------------------------------
        private void cb_media_SelectedIndexChanged(object sender, EventArgs e)
        {
            //--TYPE: RTU-------------------------------
            if (cb_media.SelectedIndex == 0)
            {
                // Index 0 shows only the serial panel.
                p_RTUConfig.Visible = true;
                p_TCPConfig.Visible = false;
            }

            //--TYPE: TCP-------------------------------
            else if (cb_media.SelectedIndex == 1)
            {
                p_RTUConfig.Visible = false;
                p_TCPConfig.Visible = true;
            }
            //--TYPE: RTU/TCP Gateway-------------------
            else
            {
                // Any other index, such as 2, shows both panels.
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

        private void cb_useCustomStrings_CheckedChanged(object sender, EventArgs e)
        {
            // Only Enabled changes here, so unchecking greys out the command boxes but keeps their
            // text.
            p_customStrings.Enabled = cb_useCustomStrings.Checked;
        }

        private void NotNumericValidation(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Control control = (Control)sender;

            // Empty text is rejected first. Otherwise a digit anywhere fails the check, so "READ1"
            // is refused and "READ" passes.
            if (control.Text == "")
            {
                // The message box is owned by the first open form of the application, not by this
                // form.
                MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.warning_blankString, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Cancelling keeps focus in the box and skips its Validated event, so
                // control_Leave never reports the rejected text.
                e.Cancel = true;
            }
            else if (control.Text.Any(x => char.IsDigit(x)))
            {
                MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.warning_numericString, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }
    }
}
