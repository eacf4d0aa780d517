/*
 * Shows an air-conditioner parameter set as check boxes, one for each key in the Mode, FanSpeed,
 * Airflow, UDVanes and LRVanes collections, and builds a new set from those boxes when the user
 * saves. The constructor that takes parameters fills the boxes from them. Save stores a fresh
 * object in NewParameters and sets DialogResult to OK, so a caller should read NewParameters only
 * after that result. Cancel closes the form and leaves NewParameters as it was.
 */
using System;
using System.Windows.Forms;
using QuameTix.Protocols.IR.Enums;
using QuameTix.Protocols.IR.Models;

namespace QuameTix.Protocols.IR
{
    public partial class frmAcParameters : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Stays null until save is clicked, and each save replaces it with a new object.
        /// </summary>
        public RcfAcParameters NewParameters { get; set; }

        /// <summary>
        /// Leaves every box in its designer state and records no screen view.
        /// </summary>
        public frmAcParameters()
        {
            InitializeComponent();
        }

        public frmAcParameters(RcfAcParameters parameters)
        {
            // Must run before PopulateControls, which writes to the controls created here.
            InitializeComponent();
            PopulateControls(parameters);
            JalvirixAnalytics.TrackScreen(Name);
        }

        /// <summary>
        /// Reads each value through an indexer, so parameters must not be null and must hold every
        /// key read below.
        /// </summary>
        private void PopulateControls(RcfAcParameters parameters)
        {
            ch_modeCool.Checked = parameters.Mode[IrAcMode.COOL];
            ch_modeHeat.Checked = parameters.Mode[IrAcMode.HEAT];
            ch_modeAuto.Checked = parameters.Mode[IrAcMode.AUTO];
            ch_modeDry.Checked = parameters.Mode[IrAcMode.DRY];
            ch_modeFan.Checked = parameters.Mode[IrAcMode.FAN];
            
            ch_fanAuto.Checked = parameters.FanSpeed[IrAcFanSpeeds.AUTO];
            ch_fanAvailable.Checked = parameters.FanSpeed[IrAcFanSpeeds.AVAILABLE_POSITIONS];
           
            ch_airUD.Checked = parameters.Airflow[IrAcAirflow.UP_DOWN_VANES];
            ch_airLR.Checked = parameters.Airflow[IrAcAirflow.LEFT_RIGHT_VANES];
            
            ch_udAuto.Checked = parameters.UDVanes[IrAcUDVanes.AUTO];
            ch_udSwing.Checked = parameters.UDVanes[IrAcUDVanes.SWING];
            ch_udWide.Checked = parameters.UDVanes[IrAcUDVanes.WIDE];
            ch_udAvailable.Checked = parameters.UDVanes[IrAcUDVanes.AVAILABLE_POSITIONS];
            
            ch_lrAuto.Checked = parameters.LRVanes[IrAcLRVanes.AUTO];
            ch_lrSwing.Checked = parameters.LRVanes[IrAcLRVanes.SWING];
            ch_lrAvailable.Checked = parameters.LRVanes[IrAcLRVanes.AVAILABLE_POSITIONS];
        }

        /// <summary>
        /// Calling Close after setting Cancel ends a modal ShowDialog with that result.
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            // Each key added here matches one read in PopulateControls, so a saved set can be
            // loaded back into the form.
            NewParameters = new RcfAcParameters();

            NewParameters.Mode.Add(IrAcMode.COOL, ch_modeCool.Checked);
            NewParameters.Mode.Add(IrAcMode.HEAT, ch_modeHeat.Checked);
            NewParameters.Mode.Add(IrAcMode.AUTO, ch_modeAuto.Checked);
            NewParameters.Mode.Add(IrAcMode.DRY, ch_modeDry.Checked);
            NewParameters.Mode.Add(IrAcMode.FAN, ch_modeFan.Checked);
            
            NewParameters.FanSpeed.Add(IrAcFanSpeeds.AUTO, ch_fanAuto.Checked);
            NewParameters.FanSpeed.Add(IrAcFanSpeeds.AVAILABLE_POSITIONS, ch_fanAvailable.Checked);
            
            NewParameters.Airflow.Add(IrAcAirflow.UP_DOWN_VANES, ch_airUD.Checked);
            NewParameters.Airflow.Add(IrAcAirflow.LEFT_RIGHT_VANES, ch_airLR.Checked);
            
            NewParameters.UDVanes.Add(IrAcUDVanes.AUTO, ch_udAuto.Checked);
            NewParameters.UDVanes.Add(IrAcUDVanes.SWING, ch_udSwing.Checked);
            NewParameters.UDVanes.Add(IrAcUDVanes.WIDE, ch_udWide.Checked);
            NewParameters.UDVanes.Add(IrAcUDVanes.AVAILABLE_POSITIONS, ch_udAvailable.Checked);
            
            NewParameters.LRVanes.Add(IrAcLRVanes.AUTO, ch_lrAuto.Checked);
            NewParameters.LRVanes.Add(IrAcLRVanes.SWING, ch_lrSwing.Checked);
            NewParameters.LRVanes.Add(IrAcLRVanes.AVAILABLE_POSITIONS, ch_lrAvailable.Checked);

            // On a form shown with ShowDialog, setting DialogResult closes the form, so no Close
            // call is needed here.
            DialogResult = DialogResult.OK;
        }
    }
}
