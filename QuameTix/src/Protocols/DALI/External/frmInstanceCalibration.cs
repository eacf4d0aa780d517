/*
 * Lets the user edit a light sensor instance's calibration in a dialog. On load, the calibration's
 * rows fill the grid and the same calibration draws the chart. Update writes the grid back into
 * the calibration and redraws; Save writes it back and closes with OK. With a DaliComm, the form
 * subscribes to its InputValueFinish on load and unsubscribes on close. Read raw sends a request,
 * and the reply arrives through that event. _isLimited is fixed at construction and passed to
 * every calibration call, so the shown rows and the stored ones use the same resolution.
 */
using QuameTix.Protocols.DALI.Inputs;
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace QuameTix.Protocols.DALI.External
{
    /// <summary>
    /// Calibration of a light sensor instance: pairs of measured lux and raw sensor value, and the
    /// regression line they give. Opened with a DaliComm, the raw value of the selected row can be
    /// read from the sensor; opened without, the calibration is only shown. Instance holds the
    /// result when the dialog closes with OK.
    /// </summary>
    public class frmInstanceCalibration : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// These indexes follow the order in which InitializeComponent adds the Lux and Raw
        /// columns. Reordering the columns means changing these too.
        /// </summary>
        private const int COL_LUX = 0;
        private const int COL_RAW = 1;

        private readonly DaliComm _daliComm;
        private readonly int _shortAddress;

        /// <summary>
        /// With events and polling together the gateway works with a limited resolution, as in
        /// DaliInstance.ToXBLItemList, so raw values are shown at that resolution.
        /// </summary>
        private readonly bool _isLimited;

        public DaliInstance Instance { get; private set; }

        protected internal System.ComponentModel.IContainer components;
        private DataGridView dgv_measures;
        private Chart ch_calibration;
        private Panel p_buttons;
        private JalvirixButton b_readRaw;
        private JalvirixButton b_update;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
        private JalvirixLabel l_resolution;

        /// <summary>
        /// Online calibration: the raw values can be read from the sensor at shortAddress.
        /// </summary>
        public frmInstanceCalibration(DaliComm daliComm, DaliInstance instance, int shortAddress, bool instanceEvents, bool instancePoll)
            : this(instance, instanceEvents, instancePoll)
        {
            // The chained constructor runs first, so these lines replace its -1 address and show
            // the Read raw button it created hidden.
            _daliComm = daliComm;
            _shortAddress = shortAddress;
            b_readRaw.Visible = true;
        }

        public frmInstanceCalibration(DaliInstance instance, bool instanceEvents, bool instancePoll)
        {
            Instance = instance;
            // -1 marks the offline dialog, which has no sensor to ask.
            _shortAddress = -1;
            // Limited only when both are set: events true and poll false gives full resolution.
            _isLimited = instanceEvents && instancePoll;

            // Must run before the online constructor body, which touches b_readRaw.
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        private void frmInstanceCalibration_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            l_resolution.Text = "Resolution: " + JalvirixDali.GetStringFromResolution(GetReportedResolution());
            foreach (DataGridViewRow row in Instance.LightConfig.Calibration.GetCalibrationRows(DaliInstanceCalibration.MAX_LIMITED_RESOLUTION, Instance.Resolution, _isLimited))
            {
                dgv_measures.Rows.Add(row);
            }
            Instance.LightConfig.Calibration.FillCalibrationChart(ch_calibration, Instance.Resolution, _isLimited);

            if (_daliComm != null)
            {
                // Paired with the removal in FormClosed. Without it, the DaliComm would keep
                // calling this form after it has closed.
                _daliComm.InputValueFinish += InputValueReceived;
            }
        }

        private void frmInstanceCalibration_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_daliComm != null)
            {
                _daliComm.InputValueFinish -= InputValueReceived;
            }
        }

        private int GetReportedResolution()
        {
            // Caps the resolution at MAX_LIMITED_RESOLUTION only in limited mode. A lower instance
            // resolution passes through unchanged.
            if (_isLimited && Instance.Resolution > DaliInstanceCalibration.MAX_LIMITED_RESOLUTION)
                return DaliInstanceCalibration.MAX_LIMITED_RESOLUTION;
            return Instance.Resolution;
        }

        /// <summary>
        /// Asks the sensor for its raw value; the reply fills the raw cell of the selected row.
        /// </summary>
        private void b_readRaw_Click(object sender, EventArgs e)
        {
            if (dgv_measures.CurrentRow == null)
                return;
            // The null check comes first, so an offline form never calls GetInputValue. A false
            // return is reported as a gateway that is not connected.
            if (_daliComm == null || !_daliComm.GetInputValue(_shortAddress, Instance.InstanceNumber, GetReportedResolution()))
            {
                MetroFramework.MetroMessageBox.Show(this, Comissioning.Resources.msg_gwNotConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void InputValueReceived(object sender, EventArgs e)
        {
            // The raw value comes in as the event's sender, boxed as an int. A sender of any other
            // type throws here.
            int value = (int)sender;
            // Runs the update on the form's UI thread. The value goes to whichever row is current
            // when the delegate runs, not when the request was sent.
            BeginInvoke(() =>
            {
                if (dgv_measures.CurrentRow != null)
                {
                    dgv_measures.CurrentRow.Cells[COL_RAW].Value = value.ToString();
                }
            });
        }

        private bool StoreMeasures()
        {
            // Commits a cell still being edited, so the value just typed is included.
            dgv_measures.EndEdit();
            // On failure the calibration is not reported as stored, and the callers leave the
            // chart and the dialog as they are.
            if (!Instance.LightConfig.Calibration.SetCalibrationParamsFromRows(dgv_measures.Rows, Instance.Resolution, _isLimited))
            {
                MetroFramework.MetroMessageBox.Show(this, Comissioning.Resources.message_error, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        private void b_update_Click(object sender, EventArgs e)
        {
            if (StoreMeasures())
            {
                Instance.LightConfig.Calibration.FillCalibrationChart(ch_calibration, Instance.Resolution, _isLimited);
            }
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            // On failure the dialog stays open so the rows can be corrected.
            if (!StoreMeasures())
                return;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking follows reverse add order: p_buttons takes the bottom first, then the grid takes
        /// the left, and the chart fills what remains. Changing the Controls.Add order changes the
        /// layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dgv_measures = new DataGridView();
            this.ch_calibration = new Chart();
            this.p_buttons = new Panel();
            this.b_readRaw = new JalvirixButton();
            this.b_update = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.l_resolution = new JalvirixLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_measures)).BeginInit();
            this.p_buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_measures
            // 
            this.dgv_measures.Name = "dgv_measures";
            this.dgv_measures.Dock = DockStyle.Left;
            this.dgv_measures.Width = 220;
            this.dgv_measures.AllowUserToAddRows = false;
            this.dgv_measures.AllowUserToDeleteRows = false;
            this.dgv_measures.RowHeadersVisible = false;
            this.dgv_measures.Columns.Add(new DataGridViewTextBoxColumn { Name = "ch_lux", HeaderText = "Lux", Width = 100 });
            this.dgv_measures.Columns.Add(new DataGridViewTextBoxColumn { Name = "ch_raw", HeaderText = "Raw", Width = 100 });
            // 
            // ch_calibration
            // 
            this.ch_calibration.Name = "ch_calibration";
            this.ch_calibration.Dock = DockStyle.Fill;
            try
            {
                this.ch_calibration.ChartAreas.Add(new ChartArea("ca_calibration"));
            }
            catch (NotImplementedException)
            {
                // Mono's chart control has no chart areas; the measures grid still works without
                // the chart, and FillCalibrationChart reports the failure to draw.
            }
            // 
            // l_resolution
            // 
            this.l_resolution.Name = "l_resolution";
            this.l_resolution.AutoSize = true;
            // 
            // b_readRaw
            // 
            this.b_readRaw.Name = "b_readRaw";
            this.b_readRaw.Text = "Read raw";
            this.b_readRaw.Left = 150;
            this.b_readRaw.Visible = false;
            this.b_readRaw.Click += new EventHandler(this.b_readRaw_Click);
            // 
            // b_update
            // 
            this.b_update.Name = "b_update";
            this.b_update.Text = "Update";
            this.b_update.Left = 250;
            this.b_update.Click += new EventHandler(this.b_update_Click);
            // 
            // b_save
            // 
            this.b_save.Name = "b_save";
            this.b_save.Text = "Save";
            this.b_save.Left = 350;
            this.b_save.Click += new EventHandler(this.b_save_Click);
            // 
            // b_cancel
            // 
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Text = "Cancel";
            this.b_cancel.Left = 450;
            this.b_cancel.Click += new EventHandler(this.b_cancel_Click);
            // 
            // p_buttons
            // 
            this.p_buttons.Name = "p_buttons";
            this.p_buttons.Dock = DockStyle.Bottom;
            this.p_buttons.Height = 40;
            this.p_buttons.Controls.Add(this.l_resolution);
            this.p_buttons.Controls.Add(this.b_readRaw);
            this.p_buttons.Controls.Add(this.b_update);
            this.p_buttons.Controls.Add(this.b_save);
            this.p_buttons.Controls.Add(this.b_cancel);
            // 
            // frmInstanceCalibration
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.ch_calibration);
            this.Controls.Add(this.dgv_measures);
            this.Controls.Add(this.p_buttons);
            this.Name = "frmInstanceCalibration";
            this.Text = "Calibration";
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.frmInstanceCalibration_Load);
            this.FormClosed += new FormClosedEventHandler(this.frmInstanceCalibration_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_measures)).EndInit();
            this.p_buttons.ResumeLayout(false);
            this.p_buttons.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
