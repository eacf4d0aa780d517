/*
 * Shows editable TCP and serial (RTU) settings in two panels; when any input control is validated,
 * control_Leave raises UpdateInfo so the owner can read the public controls. The constructor
 * builds the controls and then swaps in tooltip texts from resources, while Load sets the tab
 * order and records the screen visit. A TCP port of 23 is refused and set back to 47808.
 */
using MetroFramework;
using System;
using System.Windows.Forms;

namespace QuameTix.Protocols.MB.Router
{
    public partial class frmExternalMBSRouter : Form
    {
        /// <summary>
        /// Flag to check if we are changing combos selected indexes programatically
        /// </summary>
        public bool isLoadingParams = false;
        public event EventHandler UpdateInfo;

        private void frmExternalMBSRouter_Load(object sender, EventArgs e)
        {
            // Set the tabs correctly
            var tom = new TabOrderManager(this);
            tom.SetTabOrder();

            //Track new visit to this form
            JalvirixAnalytics.TrackScreen(Name);
        }

        public frmExternalMBSRouter()
        {
            // Must run first, since the tooltip calls below need the controls it creates.
            InitializeComponent();

            // Set custom tooltips to this form
            SetCustomTooltips();
        }

        private void SetCustomTooltips()
        {
            // These replace the designer's tooltip texts for these six controls only.
            tt_internalMBS.SetToolTip(cb_baudrate, Resources.tt_cb_baudrate);
            tt_internalMBS.SetToolTip(cb_dataType, Resources.tt_cb_dataType);
            tt_internalMBS.SetToolTip(nb_timeInterFrame, Resources.tt_nb_timeInterframe);
            tt_internalMBS.SetToolTip(nb_devTimeout, Resources.tt_nb_devTimeout);
            tt_internalMBS.SetToolTip(nb_tcpPort, Resources.tt_nb_tcpPort);
            tt_internalMBS.SetToolTip(nb_keepAlive, Resources.tt_nb_keepAlive);
        }

        private void control_Leave(object sender, EventArgs e)
        {
            UpdateInfo(sender, e);
        }

        private void nb_tcpPort_ValueChanged(object sender, EventArgs e)
        {
            bool reserved = false;

            // Typing 23 shows the message, then the value becomes 47808; that assignment raises
            // ValueChanged again, which passes because 47808 is not 23.
            if (nb_tcpPort.Value == 23)
            {
                MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_portReserved, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                reserved = true;
            }

            if (reserved)
            {
                nb_tcpPort.Value = 47808;
            }
        }
    }
}
