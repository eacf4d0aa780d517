/*
 * Keeps one ConsumptionFunction and writes every control change straight into it, then raises
 * SaveMetersConfig with that function as the sender. The constructor fills the settings controls
 * under the _loading guard. The hosting form then calls SetExternalProtocol to build the columns
 * and fills the rows, with row i standing for Assignments[i]. Meter changes go through a modal
 * dialog and are taken over only on OK. Combo edits in the grid are committed at once and parsed
 * back into the assignment of their row.
 */
using QuameTix.Common_classes.Models.Consumption;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix.Forms.EnergyMeters
{
    /// <summary>
    /// Consumption panel of the air conditioning external forms. It is embedded in their
    /// consumption panel (TopLevel false) and edits the consumption function it is given: where the
    /// meters are read (Modbus or binary inputs), which consumption signals the units get, the
    /// energy units, the meters themselves (through frmEnergyMeterConf) and the assignment of
    /// meters to units in the grid dgv_consAssign, whose rows the hosting form fills from
    /// MeterAssignment.GetAssignmentRow. Every change raises SaveMetersConfig so the hosting form
    /// hands the function on.
    /// </summary>
    public class frmMeterAssignment : Form
    {
        /// <summary>
        /// Changed in place; the hosting form sees the changes through the same object that the
        /// event hands over.
        /// </summary>
        private readonly ConsumptionFunction _consFunction;
        /// <summary>
        /// Until SetExternalProtocol is called, CreateColumns builds the generic layout: outdoor
        /// unit, indoor units, meter, attribute and description.
        /// </summary>
        private External_Protocol _externalProtocol = External_Protocol.NOT_DEFINED;
        /// <summary>
        /// Setting SelectedIndex or Checked in LoadParams fires the change handlers; this flag
        /// stops them from writing back and raising SaveMetersConfig while the form is still being
        /// built.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Raised after any change of the consumption settings, meters or assignments.
        /// </summary>
        public event EventHandler SaveMetersConfig;

        public frmMeterAssignment(ConsumptionFunction consFunction)
        {
            _consFunction = consFunction;
            InitializeComponent();
            // Runs after InitializeComponent because the handlers that check _loading are wired
            // there.
            LoadParams();
        }

        /// <summary>
        /// Sets the protocol whose assignment rows the grid shows; CreateColumns builds the
        /// matching columns.
        /// </summary>
        public void SetExternalProtocol(External_Protocol externalProtocol)
        {
            _externalProtocol = externalProtocol;
            CreateColumns();
        }

        /// <summary>
        /// Builds the columns of dgv_consAssign so that they match, one for one, the cells of
        /// MeterAssignment.GetAssignmentRow for the protocol and the current input mode.
        /// </summary>
        public void CreateColumns()
        {
            // Rows are cleared along with the columns, so the hosting form must refill them after
            // every call.
            dgv_consAssign.Rows.Clear();
            dgv_consAssign.Columns.Clear();

            // For these protocols the units column is a text-button cell instead of read-only
            // text.
            bool selectorProtocol = _externalProtocol == External_Protocol.ME || _externalProtocol == External_Protocol.MH ||
                _externalProtocol == External_Protocol.MD || _externalProtocol == External_Protocol.FUJITSU;

            // Column sets: FUJITSU gives refrigerant system, indoor units (button); PA gives line
            // (text), outdoor unit, indoor units; ME gives line (combo), groups (button); MH and
            // MD give indoor units (button). Meter, attribute and description always follow.
            if (_externalProtocol == External_Protocol.FUJITSU)
            {
                dgv_consAssign.Columns.Add(CreateComboColumn("col_refSystem", "Refrigerant system"));
            }
            else
            {
                if (_externalProtocol == External_Protocol.PA)
                {
                    dgv_consAssign.Columns.Add(CreateTextColumn("col_line", "Line", true));
                }
                else if (_externalProtocol == External_Protocol.ME)
                {
                    dgv_consAssign.Columns.Add(CreateComboColumn("col_line", "Line"));
                }

                if (!selectorProtocol)
                {
                    dgv_consAssign.Columns.Add(CreateTextColumn("col_outdoorUnit", "Outdoor unit", true));
                }
            }

            if (selectorProtocol)
            {
                dgv_consAssign.Columns.Add(new DataGridViewTextButtonColumn { Name = "col_units", HeaderText = _externalProtocol == External_Protocol.ME ? "Groups" : "Indoor units" });
            }
            else
            {
                dgv_consAssign.Columns.Add(CreateTextColumn("col_units", "Indoor units", true));
            }

            dgv_consAssign.Columns.Add(CreateComboColumn("col_meter", "Meter"));
            // The header depends on the input mode at build time;
            // cb_inputMode_SelectedIndexChanged keeps it current afterwards.
            dgv_consAssign.Columns.Add(CreateTextColumn("col_meterAttribute", _consFunction.InputMode == MeterInputMode.BINARY_INPUTS ? "Binary input" : "IP address", true));
            DataGridViewColumn descriptionColumn = CreateTextColumn("col_meterDescription", "Description", true);
            descriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgv_consAssign.Columns.Add(descriptionColumn);
        }

        private static DataGridViewColumn CreateTextColumn(string name, string header, bool readOnly)
        {
            // Sorting is turned off because CellValueChanged and RefreshMeterCells take the row
            // index as the index into Assignments.
            return new DataGridViewTextBoxColumn { Name = name, HeaderText = header, ReadOnly = readOnly, SortMode = DataGridViewColumnSortMode.NotSortable };
        }

        private static DataGridViewColumn CreateComboColumn(string name, string header)
        {
            return new DataGridViewComboBoxColumn { Name = name, HeaderText = header, FlatStyle = FlatStyle.Flat, SortMode = DataGridViewColumnSortMode.NotSortable };
        }

        private void LoadParams()
        {
            _loading = true;
            // Index 1 means binary inputs and anything else means Modbus; the same index order is
            // read back in the change handlers.
            cb_inputMode.SelectedIndex = _consFunction.InputMode == MeterInputMode.BINARY_INPUTS ? 1 : 0;
            cb_signalMode.SelectedIndex = _consFunction.SignalMode == MeterSignalMode.COOL_HEAT_MODES ? 1 : 0;
            cb_units.SelectedIndex = _consFunction.Units == MeterUnits.KWH ? 1 : 0;
            cb_restartConsumption.Checked = _consFunction.EnableRestartConsumption;
            _loading = false;
        }

        private void RaiseSaveMetersConfig()
        {
            // The sender is the consumption function, not this form.
            SaveMetersConfig?.Invoke(_consFunction, EventArgs.Empty);
        }

        private void cb_inputMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_loading) return;
            _consFunction.InputMode = cb_inputMode.SelectedIndex == 1 ? MeterInputMode.BINARY_INPUTS : MeterInputMode.MODBUS;
            // The meter attribute column shows the IP address or the binary input, so the header
            // follows the mode; the hosting form redraws the rows.
            if (dgv_consAssign.Columns.Contains("col_meterAttribute"))
            {
                dgv_consAssign.Columns["col_meterAttribute"].HeaderText = _consFunction.InputMode == MeterInputMode.BINARY_INPUTS ? "Binary input" : "IP address";
            }
            RaiseSaveMetersConfig();
        }

        private void cb_signalMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_loading) return;
            _consFunction.SignalMode = cb_signalMode.SelectedIndex == 1 ? MeterSignalMode.COOL_HEAT_MODES : MeterSignalMode.GENERAL_CONSUMPTION;
            RaiseSaveMetersConfig();
        }

        private void cb_units_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_loading) return;
            _consFunction.Units = cb_units.SelectedIndex == 1 ? MeterUnits.KWH : MeterUnits.WH;
            RaiseSaveMetersConfig();
        }

        private void cb_restartConsumption_CheckedChanged(object sender, EventArgs e)
        {
            if (_loading) return;
            _consFunction.EnableRestartConsumption = cb_restartConsumption.Checked;
            RaiseSaveMetersConfig();
        }

        /// <summary>
        /// Opens the meter configuration on copies of the meters and the advanced settings; they
        /// are taken over only when the dialog is saved.
        /// </summary>
        private void b_metersConfig_Click(object sender, EventArgs e)
        {
            var meters = _consFunction.Meters.ConvertAll(x => new EnergyMeter(x));
            var advancedConfig = new ConsumptionAdvanced(_consFunction.AdvancedConfig);
            using (var form = new frmEnergyMeterConf(_consFunction.InputMode, meters, advancedConfig))
            {
                form.StartPosition = FormStartPosition.CenterParent;
                // On Cancel nothing is taken over and no event is raised.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    _consFunction.Meters = form.Meters;
                    _consFunction.AdvancedConfig = form.AdvancedConfig;
                    // All rows are refreshed, since any meter's address or description may have
                    // changed.
                    RefreshMeterCells();
                    RaiseSaveMetersConfig();
                }
            }
        }

        /// <summary>
        /// Writes back into the assignment the combo value the user picked: the meter, the line or
        /// the refrigerant system.
        /// </summary>
        private void dgv_consAssign_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // This skips header events (-1), rows beyond the assignment list, and every change
            // made while the grid is disabled.
            if (e.RowIndex < 0 || e.RowIndex >= _consFunction.Assignments.Count || !dgv_consAssign.Enabled)
            {
                return;
            }

            MeterAssignment assignment = _consFunction.Assignments[e.RowIndex];
            DataGridViewCell cell = dgv_consAssign.Rows[e.RowIndex].Cells[e.ColumnIndex];
            // A null cell reads as "-", the text used for no choice.
            string text = cell.Value == null ? "-" : cell.Value.ToString();

            switch (dgv_consAssign.Columns[e.ColumnIndex].Name)
            {
                case "col_meter":
                    assignment.SetMeterIndexFromString(text);
                    // Only this row's attribute and description cells follow the new meter.
                    RefreshMeterCells(e.RowIndex);
                    break;
                case "col_line":
                    // ME shows the zero-based line one-based.
                    assignment.SetLineIndexFromString(text, 1);
                    break;
                case "col_refSystem":
                    DataGridViewComboBoxCell combo = cell as DataGridViewComboBoxCell;
                    // The position is taken in the cell's own item list; "-" or text not in the
                    // list gives -1.
                    int position = (combo == null || text == "-") ? -1 : combo.Items.IndexOf(text);
                    assignment.SetRefIndexFromString(position);
                    break;
                default:
                    // Other columns are read-only or button cells, so they raise no event.
                    return;
            }

            RaiseSaveMetersConfig();
        }

        private void dgv_consAssign_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A combo change is committed at once so CellValueChanged sees it.
            if (dgv_consAssign.IsCurrentCellDirty && dgv_consAssign.CurrentCell is DataGridViewComboBoxCell)
            {
                // Without this commit a combo's value would reach CellValueChanged only when the
                // user leaves the cell.
                dgv_consAssign.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dgv_consAssign_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling DataError keeps the grid from showing its own error dialog; the error is
            // only logged.
            SessionLog.WriteError("Meter assignment table error: ", e.Exception);
        }

        /// <summary>
        /// Refreshes the meter attribute and description cells of one row (or all rows) after the
        /// meter or the meter list changed.
        /// </summary>
        private void RefreshMeterCells(int rowIndex = -1)
        {
            // There are no columns before CreateColumns has run, so there is nothing to refresh.
            if (!dgv_consAssign.Columns.Contains("col_meterDescription"))
            {
                return;
            }

            // Bounded by both counts, because the grid may hold fewer or more rows than there are
            // assignments.
            for (int i = 0; i < dgv_consAssign.Rows.Count && i < _consFunction.Assignments.Count; i++)
            {
                if (rowIndex != -1 && i != rowIndex)
                {
                    continue;
                }

                MeterAssignment assignment = _consFunction.Assignments[i];
                // A meter index past the end of the list leaves the row's cells with their old
                // text.
                if (assignment.MeterIndex >= _consFunction.Meters.Count)
                {
                    continue;
                }
                DataGridViewRow row = dgv_consAssign.Rows[i];
                row.Cells["col_meterAttribute"].Value = _consFunction.InputMode == MeterInputMode.BINARY_INPUTS
                    ? assignment.GetMeterBICellText()
                    : assignment.GetMeterIpCellText(_consFunction.Meters);
                row.Cells["col_meterDescription"].Value = assignment.GetMeterDescriptionCellText(_consFunction.Meters);
            }
        }

        #region << Designer >>

        private System.ComponentModel.IContainer components = null;
        private Panel p_settings;
        private JalvirixLabel l_inputMode;
        private ComboBoxEx cb_inputMode;
        private JalvirixLabel l_signalMode;
        private ComboBoxEx cb_signalMode;
        private JalvirixLabel l_units;
        private ComboBoxEx cb_units;
        private JalvirixCheckBox cb_restartConsumption;
        private JalvirixButton b_metersConfig;
        /// <summary>
        /// Internal so that the hosting form can add the rows.
        /// </summary>
        internal DataGridView dgv_consAssign;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is added before the settings panel, so docking places the panel at the top and
        /// the grid fills what remains. EditOnEnter opens a cell's editor as soon as the cell is
        /// entered.
        /// </summary>
        private void InitializeComponent()
        {
            this.p_settings = new Panel();
            this.l_inputMode = new JalvirixLabel();
            this.cb_inputMode = new ComboBoxEx();
            this.l_signalMode = new JalvirixLabel();
            this.cb_signalMode = new ComboBoxEx();
            this.l_units = new JalvirixLabel();
            this.cb_units = new ComboBoxEx();
            this.cb_restartConsumption = new JalvirixCheckBox();
            this.b_metersConfig = new JalvirixButton();
            this.dgv_consAssign = new DataGridView();
            this.p_settings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_consAssign)).BeginInit();
            this.SuspendLayout();
            // 
            // p_settings
            // 
            this.p_settings.Controls.Add(this.l_inputMode);
            this.p_settings.Controls.Add(this.cb_inputMode);
            this.p_settings.Controls.Add(this.l_signalMode);
            this.p_settings.Controls.Add(this.cb_signalMode);
            this.p_settings.Controls.Add(this.l_units);
            this.p_settings.Controls.Add(this.cb_units);
            this.p_settings.Controls.Add(this.cb_restartConsumption);
            this.p_settings.Controls.Add(this.b_metersConfig);
            this.p_settings.Dock = DockStyle.Top;
            this.p_settings.Height = 64;
            this.p_settings.Name = "p_settings";
            // 
            // l_inputMode
            // 
            this.l_inputMode.Location = new Point(3, 6);
            this.l_inputMode.Name = "l_inputMode";
            this.l_inputMode.Size = new Size(90, 20);
            this.l_inputMode.Text = "Meters read by";
            // 
            // cb_inputMode
            // 
            this.cb_inputMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_inputMode.Items.AddRange(new object[] { "Modbus TCP", "Binary inputs" });
            this.cb_inputMode.Location = new Point(96, 3);
            this.cb_inputMode.Name = "cb_inputMode";
            this.cb_inputMode.Size = new Size(120, 21);
            this.cb_inputMode.SelectedIndexChanged += new EventHandler(this.cb_inputMode_SelectedIndexChanged);
            // 
            // l_signalMode
            // 
            this.l_signalMode.Location = new Point(226, 6);
            this.l_signalMode.Name = "l_signalMode";
            this.l_signalMode.Size = new Size(60, 20);
            this.l_signalMode.Text = "Signals";
            // 
            // cb_signalMode
            // 
            this.cb_signalMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_signalMode.Items.AddRange(new object[] { "General consumption", "Cooling and heating" });
            this.cb_signalMode.Location = new Point(290, 3);
            this.cb_signalMode.Name = "cb_signalMode";
            this.cb_signalMode.Size = new Size(150, 21);
            this.cb_signalMode.SelectedIndexChanged += new EventHandler(this.cb_signalMode_SelectedIndexChanged);
            // 
            // l_units
            // 
            this.l_units.Location = new Point(450, 6);
            this.l_units.Name = "l_units";
            this.l_units.Size = new Size(40, 20);
            this.l_units.Text = "Units";
            // 
            // cb_units
            // 
            this.cb_units.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_units.Items.AddRange(new object[] { "Wh", "kWh" });
            this.cb_units.Location = new Point(494, 3);
            this.cb_units.Name = "cb_units";
            this.cb_units.Size = new Size(70, 21);
            this.cb_units.SelectedIndexChanged += new EventHandler(this.cb_units_SelectedIndexChanged);
            // 
            // cb_restartConsumption
            // 
            this.cb_restartConsumption.Location = new Point(3, 34);
            this.cb_restartConsumption.Name = "cb_restartConsumption";
            this.cb_restartConsumption.Size = new Size(213, 24);
            this.cb_restartConsumption.Text = "Allow restarting the consumption";
            this.cb_restartConsumption.CheckedChanged += new EventHandler(this.cb_restartConsumption_CheckedChanged);
            // 
            // b_metersConfig
            // 
            this.b_metersConfig.Location = new Point(226, 32);
            this.b_metersConfig.Name = "b_metersConfig";
            this.b_metersConfig.Size = new Size(150, 26);
            this.b_metersConfig.Text = "Energy meters...";
            this.b_metersConfig.Click += new EventHandler(this.b_metersConfig_Click);
            // 
            // dgv_consAssign
            // 
            this.dgv_consAssign.AllowUserToAddRows = false;
            this.dgv_consAssign.AllowUserToDeleteRows = false;
            this.dgv_consAssign.AllowUserToResizeRows = false;
            this.dgv_consAssign.BackgroundColor = Color.White;
            this.dgv_consAssign.Dock = DockStyle.Fill;
            this.dgv_consAssign.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dgv_consAssign.Name = "dgv_consAssign";
            this.dgv_consAssign.RowHeadersVisible = false;
            this.dgv_consAssign.CellValueChanged += new DataGridViewCellEventHandler(this.dgv_consAssign_CellValueChanged);
            this.dgv_consAssign.CurrentCellDirtyStateChanged += new EventHandler(this.dgv_consAssign_CurrentCellDirtyStateChanged);
            this.dgv_consAssign.DataError += new DataGridViewDataErrorEventHandler(this.dgv_consAssign_DataError);
            // 
            // frmMeterAssignment
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.ClientSize = new Size(640, 260);
            this.Controls.Add(this.dgv_consAssign);
            this.Controls.Add(this.p_settings);
            this.Dock = DockStyle.Fill;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmMeterAssignment";
            this.p_settings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_consAssign)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
