using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MetroFramework;

namespace QuameTix.Protocols.MBUS.External
{
    /// <summary>
    /// Form to config the advanced parameters used during the discover MBUS process.
    /// </summary>
    public partial class frmAdvDiscoverMbus : MetroForm
    {
        /// <summary>
        /// Timeouts <see cref="System.Collections.Generic.List{T}"/> that stores the different timeouts used for each baudrate
        /// </summary>
        public List<int> timeouts;

        /// <summary>
        /// DeepScan value
        /// </summary>
        public bool DeepScan
        {
            get { return _deepScan; }
            set { _deepScan = value; }
        }

        /// <summary>
        /// ResetSubcode value
        /// </summary>
        public bool ResetSubcode
        {
            get { return _resetSubcode; }
            set { _resetSubcode = value; }
        }
        /// <summary>
        /// TimeInterFrame value
        /// </summary>
        public int TimeInterFrame
        {
            get { return _timeInterFrame; }
            set { _timeInterFrame = value; }
        }
        /// <summary>
        /// Time InterFrame value
        /// </summary>
        private int _timeInterFrame;
        /// <summary>
        /// Need to save value
        /// </summary>
        public bool needSave;

        private bool _deepScan;

        /// <summary>
        /// Allow to send a reset when the device is frameError
        /// </summary>
        public bool SndNke { get; set; }

        /// <summary>
        /// Allow to send a reset before the request
        /// </summary>
        public bool AppRes { get; set; }

        /// <summary>
        /// SubCode sended in the reset command
        /// </summary>
        public int ResetSubCodeValue { get; set; }

        private bool _resetSubcode;

        /// <summary>
        /// Form start <see cref="System.Windows.Forms.Form.Load"/> event
        /// </summary>
        /// <param name="sender"> The <see cref="System.Object"/> sender sender object. </param>
        /// <param name="e"> The <see cref="System.EventArgs"/> e event parameters. </param>
        private void frmAdvDiscoverMBUS_Load(object sender, EventArgs e)
        {
            var tabs = new TabOrderManager(this);
            tabs.SetTabOrder();
            SetCustomTooltips();
        }

        /// <summary>
        /// Dialog contructor
        /// </summary>
        /// <param name="scanConfig">Config objet</param>
        public frmAdvDiscoverMbus(MBUSConfigScan scanConfig, bool showAllParams, bool isSecondary)
        {
            // The owner is set before InitializeComponent so the dialog is tied to the main window
            // from the start.
            Owner = Program.GetMainForm();
            // This is the same list instance as the config's, not a copy. Closing without saving
            // leaves it untouched, because SaveChanges replaces the field rather than editing the
            // list.
            timeouts = scanConfig.Timeouts;
            _timeInterFrame = scanConfig.TimeInterframe;
            _deepScan = scanConfig.DeepScan;
            _resetSubcode = scanConfig.ResetSubcode;
            SndNke = scanConfig.SndNke;
            AppRes = scanConfig.AppRes;
            ResetSubCodeValue = scanConfig.ResetSubcodeValue;

            // The fields are filled before InitializeComponent, and the controls are written only
            // afterwards by LoadTimeouts. Reversing this order would touch controls that do not
            // exist yet.
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
            LoadTimeouts(timeouts);
            // ShowControls must run after LoadTimeouts, because it reads ResetSubcode to enable
            // the subcode selector.
            ShowControls(showAllParams, isSecondary);
        }

        private void ShowControls(bool showAllParams, bool isSecondary)
        {
            p_sndNke.Visible = showAllParams;
            p_appResSubCode.Visible = showAllParams;
            cb_deepScan.Enabled = isSecondary;
            // The selector is also toggled in cb_resetSubcode_CheckedChanged. This line sets the
            // start state from the loaded value, whether or not that event fired during loading.
            cb_appResetSubcode.Enabled = ResetSubcode;
            if (!isSecondary) {
                // Appends the extra text once per dialog instance. A new dialog starts again from
                // the designer text.
                cb_deepScan.Text += " " + Resources.text_deepScanSecondary;
            }
        }

        private void SetCustomTooltips()
        {
            tt_MBUSTimeouts.SetToolTip(nb_300Tout, Properties.Resources.tooltip_mbus_nb_300Tout);
            tt_MBUSTimeouts.SetToolTip(nb_600Tout, Properties.Resources.tooltip_mbus_nb_600Tout);
            tt_MBUSTimeouts.SetToolTip(nb_1200Tout, Properties.Resources.tooltip_mbus_nb_1200Tout);
            tt_MBUSTimeouts.SetToolTip(nb_2400Tout, Properties.Resources.tooltip_mbus_nb_2400Tout);
            tt_MBUSTimeouts.SetToolTip(nb_4800Tout, Properties.Resources.tooltip_mbus_nb_4800Tout);
            tt_MBUSTimeouts.SetToolTip(nb_9600Tout, Properties.Resources.tooltip_mbus_nb_9600Tout);
            tt_MBUSTimeouts.SetToolTip(nb_timeInterframe, Properties.Resources.tooltip_mbus_nb_timeInterframe);
            tt_MBUSTimeouts.SetToolTip(cb_deepScan, Properties.Resources.tooltip_mbus_cb_deepScan);
            tt_MBUSTimeouts.SetToolTip(cb_resetSubcode, Resources.tooltip_cb_resetSubcode);
            tt_MBUSTimeouts.SetToolTip(cb_appRes, Resources.tooltip_cb_appRes);
            tt_MBUSTimeouts.SetToolTip(cb_sndNke, Resources.tooltip_cb_sndNke);
            tt_MBUSTimeouts.SetToolTip(cb_appResetSubcode, Resources.tooltip_mbus_cb_appResetSubcode);
            tt_MBUSTimeouts.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_MBUSTimeouts.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
        }

        /// <summary>
        /// Load values to the form and store in private <see cref="List{T}"></see>
        /// </summary>
        /// <param name="touts">Timeouts array</param>
        private void LoadTimeouts(List<int> touts)
        {
            nb_timeInterframe.Value = _timeInterFrame;
            cb_deepScan.Checked = _deepScan;
            cb_resetSubcode.Checked = _resetSubcode;
            cb_appRes.Checked = AppRes;
            cb_sndNke.Checked = SndNke;
            
            // The combo holds an index, not the subcode itself. JalvirixMbus converts between the
            // two, here and again in SaveChanges.
            cb_appResetSubcode.SelectedIndex = JalvirixMbus.GetIndexByResetSubCode(ResetSubCodeValue);

            // The order is fixed: index 0 is 300 baud, then 600, 1200, 2400, 4800 and 9600. If the
            // list is shorter than six, all six boxes keep their designer default of 500 and an
            // error is logged. Entries past the sixth are ignored.
            if (touts.Count >= 6)
            {
                // Each box accepts 500 to 30000. A value outside that range is handled by
                // NumericBoxEx, not here.
                nb_300Tout.Value = touts[0];
                nb_600Tout.Value = touts[1];
                nb_1200Tout.Value = touts[2];
                nb_2400Tout.Value = touts[3];
                nb_4800Tout.Value = touts[4];
                nb_9600Tout.Value = touts[5];
            }
            else
            {
                SessionLog.WriteError("Unable to load values. Timeouts array is too short.");
            }
        }

        /// <summary>
        /// Save form values in private <see cref="List{T}"></see>
        /// </summary>
        private void SaveChanges()
        {
            //Timeouts array
            timeouts = new List<int>();
            // Always builds a new six-entry list in the same baud order that LoadTimeouts reads.
            // Callers should read timeouts only after needSave is true.
            timeouts.Add((int)nb_300Tout.Value);
            timeouts.Add((int)nb_600Tout.Value);
            timeouts.Add((int)nb_1200Tout.Value);
            timeouts.Add((int)nb_2400Tout.Value);
            timeouts.Add((int)nb_4800Tout.Value);
            timeouts.Add((int)nb_9600Tout.Value);

            //Time InterFrame
            _timeInterFrame = (int)nb_timeInterframe.Value;

            _deepScan = cb_deepScan.Checked;

            _resetSubcode = cb_resetSubcode.Checked;
            SndNke = cb_sndNke.Checked;
            AppRes = cb_appRes.Checked;

            ResetSubCodeValue = JalvirixMbus.GetResetSubcodeByIndex(cb_appResetSubcode.SelectedIndex);
        }

        /// <summary>
        /// Click over button
        /// <param name="sender"> The <see cref="System.Object"/> sender sender object. </param>
        /// <param name="e"> The <see cref="System.EventArgs"/> e event parameters. </param>
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            // needSave is set before Close, so the caller can check it once the dialog has closed.
            needSave = true;
            SaveChanges();
            this.Close();
        }

        /// <summary>
        /// Click over button
        /// <param name="sender"> The <see cref="System.Object"/> sender sender object. </param>
        /// <param name="e"> The <see cref="System.EventArgs"/> e event parameters. </param>
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            // Nothing is copied back from the controls, so the properties keep the values they had
            // when the dialog opened.
            needSave = false;
            this.Close();
        }

        /// <summary>
        /// Enables the reset subcode selector only while the reset subcode option is checked
        /// </summary>
        /// <param name="sender"> The <see cref="System.Object"/> sender sender object. </param>
        /// <param name="e"> The <see cref="System.EventArgs"/> e event parameters. </param>
        private void cb_resetSubcode_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_resetSubcode.Checked)
            {
                cb_appResetSubcode.Enabled = true;
            }
            else
            {
                cb_appResetSubcode.Enabled = false;
            }
        }
    }
}
