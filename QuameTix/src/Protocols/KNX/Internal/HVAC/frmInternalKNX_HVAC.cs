/*
 * Holds the code behind a borderless settings form for a KNX HVAC node. The designer wires the
 * address box, checkboxes and combo boxes to the handlers here. Each handler reads the current
 * control values into a new settings object and raises one of five public events with that object
 * as sender. While autocheckNode is true, the operating mode, temperature sensor, fan speed and
 * vane handlers raise nothing. The host can also hide the vane panel or the fan auto option, and
 * retitle the vane captions.
 */
using System;
using System.Windows.Forms;
using MetroFramework;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Properties;

namespace QuameTix.Protocols.KNX.Internal.HVAC
{
    using System;
    using System.Windows.Forms;

    public partial class frmInternalKNX_HVAC : Form
    {
        /// <summary>
        /// When true, the four settings handlers return without raising events; setting Checked in
        /// code fires CheckedChanged, so the host sets this while it loads values into the
        /// controls.
        /// </summary>
        public bool autocheckNode;
        /// <summary>
        /// Stores the last value passed to SetVanesPosition, which also sets the vane panel's
        /// visibility.
        /// </summary>
        public bool enabled_vanePosition;

        #region Events

        /// <summary>
        /// Raised by UpdateFormInfo with the original control as sender, after the physical address
        /// box or the external addresses checkbox passes validation.
        /// </summary>
        public event EventHandler UpdateInfo;

        /// <summary>
        /// Unlike UpdateInfo, this event and the three below pass the newly built settings object
        /// as sender, so subscribers cast sender to read the values.
        /// </summary>
        public event EventHandler UpdateOpMode;

        public event EventHandler UpdateTempSensor;

        public event EventHandler UpdateFanSpeed;

        public event EventHandler UpdateVanePos;

        #endregion

        #region FORM EVENTS

        /// <summary>
        /// Runs once the designer has created and parented every control, so the tab order and
        /// tooltips can reach all of them.
        /// </summary>
        private void frmInternalKNX_HVAC_Load(object sender, EventArgs e)
        {
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();
            // Analytics
            JalvirixAnalytics.TrackScreen(Name);
            // Custom tooltips
            SetCustomTooltips();
        }

        #endregion

        #region Public function

        public frmInternalKNX_HVAC()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Enables or disables Vanes position panel
        /// </summary>
        /// <param name="enabled">True: Vanes position panel will be shown
        /// False: Vanes position panel will be hidden</param>
        public void SetVanesPosition(bool enabled)
        {
            enabled_vanePosition = enabled;
            // The designer parented all nine vane controls to p_vanesPosition, so hiding this one
            // panel hides the whole vane section.
            p_vanesPosition.Visible = enabled_vanePosition;
        }

        /// <summary>
        /// Enables or disables Fan Speed Auto Enabled
        /// </summary>
        /// <param name="enabled">True: Fan Speed Auto Enabled will be shown
        /// False: Fan Speed Auto Enabled will be hidden</param>
        public void SetFanSpeedAutoEnabled(bool enabled)
        {
            // label17 is the caption beside this checkbox; both are hidden together so that no
            // caption is left without its control.
            cb_fanSpeedAutoEnabled.Visible = enabled;
            label17.Visible = enabled;
        }

        /// <summary>
        /// Picks the text of the auto checkbox caption (label16) from the mode. For the air louver
        /// modes it also replaces the title, DPT and bit captions.
        /// </summary>
        public void SetVanesPositionText(KnxVanePositionTextMode textMode)
        {
            switch (textMode)
            {
                case KnxVanePositionTextMode.VANEPOS_AUTO:
                    label16.Text = QuameTix.Protocols.KNX.Internal_HVAC.Resources.l_vanePosAuto;
                    break;
                case KnxVanePositionTextMode.VANEPOS_STOP:
                    label16.Text = QuameTix.Protocols.KNX.Internal_HVAC.Resources.l_vanePosStop;
                    break;
                case KnxVanePositionTextMode.VANEPOS_AUTOSWING:
                    label16.Text = QuameTix.Protocols.KNX.Internal_HVAC.Resources.l_vanePosAutoSwing;
                    break;
                case KnxVanePositionTextMode.VANEPOS_STOPSWING:
                    label16.Text = QuameTix.Protocols.KNX.Internal_HVAC.Resources.l_vanePosStopSwing;
                    break;
                case KnxVanePositionTextMode.AIRLOUVER_AUTO:
                    label16.Text = QuameTix.Protocols.KNX.Internal_HVAC.Resources.l_airLouverAuto;
                    break;
                case KnxVanePositionTextMode.AIRLOUVER_STOP:
                    label16.Text = QuameTix.Protocols.KNX.Internal_HVAC.Resources.l_airLouverStop;
                    break;
                case KnxVanePositionTextMode.AIRLOUVER_AUTOSWING:
                    label16.Text = QuameTix.Protocols.KNX.Internal_HVAC.Resources.l_airLouverAutoSwing;
                    break;
                case KnxVanePositionTextMode.AIRLOUVER_STOPSWING:
                    label16.Text = QuameTix.Protocols.KNX.Internal_HVAC.Resources.l_airLouverStopSwing;
                    break;
                // A mode that is not listed leaves label16 as it was.
                default:
                    break;
            }
            // This range test depends on the four AIRLOUVER values being contiguous in the enum.
            // For example, AIRLOUVER_STOP falls inside the range, so all four captions change,
            // while any VANEPOS value changes label16 only.
            if ((textMode >= KnxVanePositionTextMode.AIRLOUVER_AUTO) && (textMode <= KnxVanePositionTextMode.AIRLOUVER_STOPSWING))
            {
                label14.Text = QuameTix.Protocols.KNX.Internal_HVAC.Resources.l_airLouverTitle;
                label13.Text = QuameTix.Protocols.KNX.Internal_HVAC.Resources.l_airLouverDPT;
                label15.Text = QuameTix.Protocols.KNX.Internal_HVAC.Resources.l_airLouverBits;
            }
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Gives every editable control one tooltip, with its text taken from the application
        /// resources.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_external.SetToolTip(tb_physicalAddress, QuameTix.Properties.Resources.tooltip_knxhvac_tb_physicalAddress);
            tt_external.SetToolTip(cb_useExtAddresses, QuameTix.Properties.Resources.tooltip_knxhvac_cb_useExtAddresses);
            tt_external.SetToolTip(cb_opModeBaseDPT, QuameTix.Properties.Resources.tooltip_knxhvac_cb_opModeBaseDPT);
            tt_external.SetToolTip(cb_opModeDPT1001, QuameTix.Properties.Resources.tooltip_knxhvac_cb_opModeDPT1001);
            tt_external.SetToolTip(cb_opModeDPT5001, QuameTix.Properties.Resources.tooltip_knxhvac_cb_opModeDPT5001);
            tt_external.SetToolTip(cb_opModeSetback, QuameTix.Properties.Resources.tooltip_knxhvac_cb_opModeSetback);
            tt_external.SetToolTip(cb_opModeBitControl, QuameTix.Properties.Resources.tooltip_knxhvac_cb_opModeBitControl);
            tt_external.SetToolTip(cb_opModeBitStatus, QuameTix.Properties.Resources.tooltip_knxhvac_cb_opModeBitStatus);
            tt_external.SetToolTip(cb_tempSensorEnabled, QuameTix.Properties.Resources.tooltip_knxhvac_cb_tempSensorEnabled);
            tt_external.SetToolTip(cb_fanSpeedAutoEnabled, QuameTix.Properties.Resources.tooltip_knxhvac_cb_fanSpeedAutoEnabled);
            tt_external.SetToolTip(cb_fanSpeedDPT, QuameTix.Properties.Resources.tooltip_knxhvac_cb_fanSpeedDPT);
            tt_external.SetToolTip(cb_fanSpeedBitControl, QuameTix.Properties.Resources.tooltip_knxhvac_cb_fanSpeedBitControl);
            tt_external.SetToolTip(cb_fanSpeedBitStatus, QuameTix.Properties.Resources.tooltip_knxhvac_cb_fanSpeedBitStatus);
            tt_external.SetToolTip(cb_vanePosAutoEnabled, QuameTix.Properties.Resources.tooltip_knxhvac_cb_vanePosAutoEnabled);
            tt_external.SetToolTip(cb_vanePositionDPT, QuameTix.Properties.Resources.tooltip_knxhvac_cb_vanePositionDPT);
            tt_external.SetToolTip(cb_vanePositionBitControl, QuameTix.Properties.Resources.tooltip_knxhvac_cb_vanePositionBitControl);
            tt_external.SetToolTip(cb_vanePositionBitStatus, QuameTix.Properties.Resources.tooltip_knxhvac_cb_vanePositionBitStatus);
        }

        private void UpdateFormInfo(object sender, EventArgs e)
        {
            this.UpdateInfo(sender, e);
        }

        /// <summary>
        /// Setting Cancel keeps focus in the box and stops the Validated event, so UpdateInfo is
        /// never raised for an address that failed the check. The message shown is the text
        /// returned through the out parameter, and the first open form owns the message box.
        /// </summary>
        private void tb_physicalAddress_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string a;
            if (!JalvirixKnx.IsValidKNXPhysicalAddress(((JalvirixTextBox)sender).Text, out a))
            {
                MetroMessageBox.Show(Application.OpenForms[0], a, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Any change to a single operating mode control rebuilds the whole OperatingMode from all
        /// six controls, so subscribers always receive the complete state, not just the change.
        /// </summary>
        private void OpMode_Validated(Object sender, EventArgs e)
        {
            if (!this.autocheckNode)
            {
                OperatingMode om = new OperatingMode();
                // Relies on the combo items being in the same order as the enum values: item 0
                // maps to enum value 0, item 1 to value 1.
                om.OpmodeDpt = (BaseDptHvac)cb_opModeBaseDPT.SelectedIndex;
                om.Dpt5001Enabled = cb_opModeDPT5001.Checked;
                om.Dpt1100Enabled = cb_opModeDPT1001.Checked;
                om.BitControlEnabled = cb_opModeBitControl.Checked;
                om.BitStatusEnabled = cb_opModeBitStatus.Checked;
                om.EnableSetback = cb_opModeSetback.Checked;
                // The settings object is passed as sender, and a new empty EventArgs is passed as
                // e.
                this.UpdateOpMode(om, new EventArgs());
            }
        }

        /// <summary>
        /// This handler is attached to both CheckedChanged and Validated on the checkbox, so a
        /// single click can raise UpdateTempSensor twice with the same state.
        /// </summary>
        private void TempSensor_Validated(Object sender, EventArgs e)
        {
            if (!this.autocheckNode)
            {
                QuameTix.Common_classes.Functionallity.Specific.TempSensor ts = new QuameTix.Common_classes.Functionallity.Specific.TempSensor();
                ts.Enabled = cb_tempSensorEnabled.Checked;
                this.UpdateTempSensor(ts, new EventArgs());
            }
        }

        /// <summary>
        /// Runs on changes to any of the three fan checkboxes, and when the fan DPT combo is
        /// validated.
        /// </summary>
        private void FanSpeed_Validated(Object sender, EventArgs e)
        {
            if (!this.autocheckNode)
            {
                FanSpeed fs = new FanSpeed();
                fs.AutoEnabled = cb_fanSpeedAutoEnabled.Checked;
                fs.BitControlEnabled = cb_fanSpeedBitControl.Checked;
                fs.BitStatusEnabled = cb_fanSpeedBitStatus.Checked;
                // Maps the combo's SelectedIndex to the DptFanSpeed value by position, as with the
                // operating mode DPT.
                fs.DptValue = (DptFanSpeed)cb_fanSpeedDPT.SelectedIndex;
                this.UpdateFanSpeed(fs, new EventArgs());
            }
        }

        /// <summary>
        /// Builds the full vane state from all four vane controls on every change; these controls
        /// live in p_vanesPosition, so they can still raise events while that panel is hidden.
        /// </summary>
        private void VanePos_Validated(Object sender, EventArgs e)
        {
            if (!this.autocheckNode)
            {
                VanePosition vanePos = new VanePosition();
                vanePos.AutoEnabled = cb_vanePosAutoEnabled.Checked;
                vanePos.BitControlEnabled = cb_vanePositionBitControl.Checked;
                vanePos.BitStatusEnabled = cb_vanePositionBitStatus.Checked;
                // Maps the combo's SelectedIndex to the DptVanePosition value by position, in item
                // order.
                vanePos.DptValue = (DptVanePosition)cb_vanePositionDPT.SelectedIndex;
                this.UpdateVanePos(vanePos, new EventArgs());
            }
        }

        #endregion
    }
}
