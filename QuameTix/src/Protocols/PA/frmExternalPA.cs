/*
 * Edits a PA gateway setup held as the form's own copies of lines, units, occupancy and
 * consumption settings, and reports each change to the owner through events instead of writing
 * back. The owner first hands in lines, comms, license limits, occupancy and consumption data
 * through the Initialize and Set methods, then calls the Fill and Load methods to push that state
 * into the controls. While controls are filled from code, LoadingForm or AutoChangeTable is raised
 * so the change handlers ignore the events this causes. User edits in the line tree, unit table,
 * occupancy fields and consumption panel update the copies and raise the matching event with new
 * objects. Where units or lines change, the consumption assignments are rebuilt as well.
 */
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Forms.EnergyMeters;
using QuameTix.Protocols.PA.Models;
using SelroTor;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.PA
{
    /// <summary>
    /// External configuration screen of the PA gateways: the temperature mode, the two RS-485
    /// lines with their indoor units (filled by hand or from a bus scan), the occupancy function
    /// and the consumption function. The form works on copies and tells the project about every
    /// change through its events.
    /// </summary>
    public class frmExternalPA : Form
    {
        #region variables

        /// <summary>
        /// Hosted meter assignment form; LoadEnergyMeters creates it only when the consumption
        /// function is allowed, and it stays null otherwise.
        /// </summary>
        public frmMeterAssignment _frmMeterAssignment;

        /// <summary>
        /// Inclusive bounds for the indoor and outdoor addresses typed into the unit table, checked
        /// in dgv_units_CellValidating.
        /// </summary>
        private const int IU_MIN = 0;
        private const int IU_MAX = 63;
        private const int OU_MIN = 0;
        private const int OU_MAX = 31;

        // Columns of the unit table
        private const int COL_ENABLED = 0;
        /// <summary>
        /// These positions must match the column order in InitializeComponent and the cell order
        /// built in GetUnitRow, because the handlers read cells by these numbers.
        /// </summary>
        private const int COL_IU = 1;
        private const int COL_OU = 2;
        private const int COL_TYPE = 3;
        private const int COL_DESCRIPTION = 4;

        /// <summary>
        /// Lines owned by this form; every handler reads and writes these, and only new objects
        /// built from them are sent outward.
        /// </summary>
        private List<PALine> _lines = new List<PALine>();
        /// <summary>
        /// Position in _lines, not a line Index; reset to 0 when new lines arrive and clamped when
        /// the tree is filled.
        /// </summary>
        private int _selectedLine;
        private PAOccupancyConfig _occConfig = new PAOccupancyConfig();
        private ConsumptionFunction _consFunction;
        private bool _consumptionEnabled;
        /// <summary>
        /// Null until InitializeComms runs; b_scan_Click refuses to scan without it.
        /// </summary>
        private V6CommObject _mComm;
        private Internal_Protocol _internalProtocol;
        /// <summary>
        /// -1 means no license limit; otherwise these are the most lines enabled at once and the
        /// most enabled units on one line.
        /// </summary>
        private int _maxLines = -1;
        private int _maxUnits = -1;

        #endregion variables

        #region properties

        /// <summary>
        /// True while the unit table is filled from code, so its events are not taken as edits.
        /// </summary>
        public bool AutoChangeTable { get; set; }

        /// <summary>
        /// True while the controls are filled from the project, so their events are not taken as
        /// edits.
        /// </summary>
        public bool LoadingForm { get; set; }

        #endregion properties

        #region events

        /// <summary>
        /// Sender: the PAUnit; args: line index, unit index, show signals, update signals.
        /// </summary>
        public event EventHandler<MyEventArgs> AddRemoveUnit;
        /// <summary>
        /// Sender: the PAUnit; args: line index, unit index, show signals.
        /// </summary>
        public event EventHandler<MyEventArgs> ModifyUnit;
        /// <summary>
        /// Sender: the PAUnit; args: line index, unit index. The signals do not change.
        /// </summary>
        public event EventHandler<MyEventArgs> ModifyUnitNoUpdate;
        /// <summary>
        /// Sender: the PALine whose signals are rebuilt.
        /// </summary>
        public event EventHandler InitializePALine;
        /// <summary>
        /// Sender: the PALine whose settings changed without touching its signals.
        /// </summary>
        public event EventHandler ModifyLineNoUpdate;
        /// <summary>
        /// Sender: the new PAOccupancyConfig.
        /// </summary>
        public event EventHandler UpdateOccupancyConfig;
        /// <summary>
        /// Sender: the ConsumptionFunction.
        /// </summary>
        public event EventHandler UpdateConsumptionFunction;
        /// <summary>
        /// Sender: the new PATemperatureMode.
        /// </summary>
        public event EventHandler UpdateTemperatureMode;
        /// <summary>
        /// Raised before a bulk change, so the signal grid stops updating.
        /// </summary>
        public event EventHandler StopUpdate;

        #endregion events

        public frmExternalPA()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the form first loads: sets the tab order, tooltips and corporate selection
        /// colour, then records the screen under the form's Name.
        /// </summary>
        private void frmExternalPA_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrder = new TabOrderManager(this);
            tabOrder.SetTabOrder();

            SetCustomTooltips();
            SetOEMResources();
            JalvirixAnalytics.TrackScreen(Name);
        }

        private void SetCustomTooltips()
        {
            tt_pa.SetToolTip(cb_temperatureMode, Resources.tooltip_cb_temperatureMode);
            tt_pa.SetToolTip(cb_lineAddress, Resources.tooltip_cb_lineAddress);
            tt_pa.SetToolTip(cb_enableOccupancy, Resources.tooltip_cb_enableOccupancy);
            tt_pa.SetToolTip(cb_contCheck, Resources.tooltip_cb_contCheck);
            tt_pa.SetToolTip(cb_standby, Resources.tooltip_cb_standby);
            tt_pa.SetToolTip(cb_forceStartup, Resources.tooltip_cb_forceStartup);
            tt_pa.SetToolTip(nb_ocs, Resources.tooltip_nb_ocs);
            tt_pa.SetToolTip(nb_ohs, Resources.tooltip_nb_ohs);
            tt_pa.SetToolTip(nb_ucs, Resources.tooltip_nb_ucs);
            tt_pa.SetToolTip(nb_uhs, Resources.tooltip_nb_uhs);
        }

        private void SetOEMResources()
        {
            dgv_units.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_units.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        #region initialization

        /// <summary>
        /// Keeps its own PALine objects built from the given ones and selects the first line;
        /// FillLinesTreeView must run afterwards to show them.
        /// </summary>
        internal void InitializeLinesArray(List<PALine> lines)
        {
            _lines = lines.Select(x => new PALine(x)).ToList();
            _selectedLine = 0;
        }

        internal void InitializeComms(V6CommObject mComm)
        {
            _mComm = mComm;
        }

        /// <summary>
        /// A value of -1 for either argument turns that limit off; tv_lines_AfterCheck and
        /// dgv_units_CellValueChanged apply the limits.
        /// </summary>
        internal void InitializeLicense(int maxLines, int maxUnits)
        {
            _maxLines = maxLines;
            _maxUnits = maxUnits;
        }

        internal void InitializeOccConfig(PAOccupancyConfig occConfig)
        {
            _occConfig = new PAOccupancyConfig(occConfig);
        }

        /// <summary>
        /// Works on a copy of the consumption function; changes reach the project only through
        /// UpdateConsumptionFunction.
        /// </summary>
        internal void InitializeConsumption(ConsumptionFunction consumptionFunc)
        {
            _consFunction = new ConsumptionFunction(consumptionFunc);
            // Subscribing here lets the function ask the form to rebuild its assignments from the
            // current lines.
            _consFunction.DrawAssignmentTable += ConsFunction_DrawAssignmentTable;
            // LoadEnergyMeters returns at once unless _consumptionEnabled is already true, so
            // SetConsumptionEnabled has to be called before this method or no meter form is
            // hosted.
            LoadEnergyMeters();
        }

        internal void SetInternalProtocol(Internal_Protocol internalProtocol)
        {
            _internalProtocol = internalProtocol;
        }

        /// <summary>
        /// Shows the consumption panel; status tells whether the function can be switched on.
        /// </summary>
        internal void SetConsumptionEnabled(bool status, bool visible = true)
        {
            // Stored for LoadEnergyMeters; visibility and status are separate, so the panel can
            // show while its switch stays greyed out.
            _consumptionEnabled = status;
            p_consumption.Visible = visible;
            cb_enableConsumption.Enabled = status;
        }

        internal void SetOccupancyEnabled(bool status)
        {
            p_occupancy.Visible = status;
        }

        internal void SetGlobalParamsEnabled(bool status)
        {
            p_globalParams.Visible = status;
        }

        #endregion initialization

        #region load

        internal void FillLinesTreeView()
        {
            // The previous value is restored rather than set to false, so a caller that had
            // already raised the flag keeps it raised.
            bool previousAuto = AutoChangeTable;
            AutoChangeTable = true;
            tv_lines.Nodes.Clear();
            foreach (PALine line in _lines)
            {
                // Tag holds the line's Index, which the tree handlers use as a position in _lines,
                // so each line's Index must equal its place in the list.
                TreeNode node = new TreeNode(string.Format(Resources.l_lineTitle, line.Index + 1)) { Tag = line.Index, Checked = line.Enabled };
                tv_lines.Nodes.Add(node);
            }
            AutoChangeTable = previousAuto;

            if (_lines.Count > 0)
            {
                // Clamps the stored selection into range before selecting that node and loading
                // its line; with 3 lines and _selectedLine 5 the result is 2.
                _selectedLine = Math.Min(Math.Max(_selectedLine, 0), _lines.Count - 1);
                tv_lines.SelectedNode = tv_lines.Nodes[_selectedLine];
                LoadLine(_selectedLine);
            }
        }

        internal void LoadOccupancyParams()
        {
            bool previousLoading = LoadingForm;
            LoadingForm = true;
            cb_enableOccupancy.Checked = _occConfig.Enabled;
            // Values outside the setpoint boxes' range are pulled to the nearest bound rather than
            // assigned as they are.
            nb_ocs.Value = ClampSetpoint(_occConfig.Occ_coolSetpoint);
            nb_ohs.Value = ClampSetpoint(_occConfig.Occ_heatSetpoint);
            nb_ucs.Value = ClampSetpoint(_occConfig.Unocc_coolSetpoint);
            nb_uhs.Value = ClampSetpoint(_occConfig.Unocc_heatSetpoint);
            cb_contCheck.Checked = _occConfig.ContCheck;
            cb_standby.Checked = _occConfig.StandbyUnoc;
            cb_forceStartup.Checked = _occConfig.ForceStartup;
            // The parameter panel is editable only while the function is enabled;
            // Occupancy_Changed keeps the same rule.
            p_occupancyParams.Enabled = _occConfig.Enabled;
            LoadingForm = previousLoading;
        }

        private decimal ClampSetpoint(float value)
        {
            // All four setpoint boxes come from CreateSetpointBox with one range, so nb_ocs's
            // bounds serve for each; 100 becomes 92 and -40 becomes -35.
            decimal setpoint = (decimal)value;
            if (setpoint < nb_ocs.Minimum) return nb_ocs.Minimum;
            if (setpoint > nb_ocs.Maximum) return nb_ocs.Maximum;
            return setpoint;
        }

        internal void LoadGlobalParams(PATemperatureMode temperatureMode)
        {
            bool previousLoading = LoadingForm;
            LoadingForm = true;
            // The enum value is used as the combo position, so PATemperatureMode values must
            // follow the item order Celsius, Fahrenheit.
            cb_temperatureMode.SelectedIndex = (int)temperatureMode;
            LoadingForm = previousLoading;
        }

        internal void LoadConsumptionParams()
        {
            // Nothing to show until InitializeConsumption has supplied a function.
            if (_consFunction == null)
            {
                return;
            }
            bool previousLoading = LoadingForm;
            LoadingForm = true;
            cb_enableConsumption.Checked = _consFunction.Enabled;
            p_consumptionFunc.Visible = _consFunction.Enabled;
            LoadingForm = previousLoading;

            // Assignment columns and rows are built only for an enabled function; a disabled one
            // leaves the hidden panel as it is.
            if (_consFunction.Enabled)
            {
                InitializeConsumptionColumns();
                UpdateConsumptionTable();
            }
        }

        /// <summary>
        /// The RTU variant has no second line: its units are switched off and the table shows it.
        /// </summary>
        internal void DisableRtuPortB()
        {
            // Acts only on a second line; with fewer lines nothing changes.
            if (_lines.Count < 2)
            {
                return;
            }
            // Only the form's own unit objects are switched off; no event is raised here, so the
            // owner is not told of this change.
            foreach (PAUnit unit in _lines[1].UnitsList)
            {
                unit.Enabled = false;
            }
            // The table is redrawn only when it is showing that line; otherwise the change appears
            // when the line is next loaded.
            if (_selectedLine == 1)
            {
                FillUnitsTable();
            }
        }

        private void LoadLine(int lineIdx)
        {
            // Out-of-range positions are ignored and the current line stays shown.
            if (lineIdx < 0 || lineIdx >= _lines.Count)
            {
                return;
            }
            _selectedLine = lineIdx;
            PALine line = _lines[lineIdx];

            bool previousLoading = LoadingForm;
            LoadingForm = true;
            l_line.Text = string.Format(Resources.l_lineTitle, line.Index + 1);
            // GatewayLine 1 selects the second address entry; every other value shows the first.
            cb_lineAddress.SelectedIndex = (line.GatewayLine == 1) ? 1 : 0;
            LoadingForm = previousLoading;

            // A disabled line keeps its table visible but not editable.
            p_line.Enabled = line.Enabled;
            FillUnitsTable();
        }

        private void FillUnitsTable()
        {
            bool previousAuto = AutoChangeTable;
            AutoChangeTable = true;
            // One row per unit is rebuilt, and with user row adding and deleting turned off a
            // row's index stays equal to its unit's position, which dgv_units_CellValueChanged
            // relies on.
            dgv_units.Rows.Clear();
            if (_selectedLine >= 0 && _selectedLine < _lines.Count)
            {
                foreach (PAUnit unit in _lines[_selectedLine].UnitsList)
                {
                    dgv_units.Rows.Add(GetUnitRow(unit));
                }
            }
            AutoChangeTable = previousAuto;
        }

        private static DataGridViewRow GetUnitRow(PAUnit unit)
        {
            DataGridViewRow row = new DataGridViewRow();
            // The enabled cell also carries the 1-based unit label, so Index 0 shows as Unit 1.
            row.Cells.Add(new DataGridViewCheckAndTextCell() { Value = unit.Enabled, Text = "Unit " + (unit.Index + 1) });
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = unit.IndoorUnit.ToString() });
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = unit.OutdoorUnit.ToString() });
            DataGridViewComboBoxCell typeCell = new DataGridViewComboBoxCell() { FlatStyle = FlatStyle.Flat };
            // Every type is offered in each row's combo, and the value is stored as text that
            // JalvirixPA.GetTypeFromText turns back into a type when the row is read.
            foreach (PAUnitType type in Enum.GetValues(typeof(PAUnitType)))
            {
                typeCell.Items.Add(JalvirixPA.GetTypeTextFromIndex(type));
            }
            typeCell.Value = JalvirixPA.GetTypeTextFromIndex(unit.Type);
            row.Cells.Add(typeCell);
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = unit.Description ?? "" });
            return row;
        }

        #endregion load

        #region consumption

        private void LoadEnergyMeters()
        {
            // Without permission for the function no meter form is hosted, and the consumption
            // methods that need one return early or skip their work.
            if (!_consumptionEnabled)
            {
                return;
            }
            // Any earlier meter form is removed first, so the panel hosts only one.
            p_consumptionFunc.Controls.Clear();
            _frmMeterAssignment = new frmMeterAssignment(_consFunction);
            // TopLevel must be false before a form can be added as a child control.
            _frmMeterAssignment.TopLevel = false;
            p_consumptionFunc.Controls.Add(_frmMeterAssignment);
            _frmMeterAssignment.SetExternalProtocol(External_Protocol.PA);
            _frmMeterAssignment.SaveMetersConfig += FrmMeterAssignment_SaveMetersConfig;
            _frmMeterAssignment.Show();
        }

        private void FrmMeterAssignment_SaveMetersConfig(object sender, EventArgs e)
        {
            // The meters changed, so the table is redrawn and the whole function is sent to the
            // owner.
            UpdateConsumptionTable();
            UpdateConsumptionFunction?.Invoke(_consFunction, EventArgs.Empty);
        }

        private void ConsFunction_DrawAssignmentTable(object sender, EventArgs e)
        {
            // Raised by the function itself; the assignments are regenerated from this form's
            // lines before the table and the owner are updated.
            _consFunction.GenerateAssignmentsList(_lines);
            UpdateConsumptionTable();
            UpdateConsumptionFunction?.Invoke(_consFunction, EventArgs.Empty);
        }

        private void InitializeConsumptionColumns()
        {
            // _frmMeterAssignment exists only while a meter form is hosted, which is what a
            // non-empty panel means here.
            if (p_consumptionFunc.Controls.Count > 0)
            {
                _frmMeterAssignment.CreateColumns();
            }
        }

        private void UpdateConsumptionTable()
        {
            if (p_consumptionFunc.Controls.Count == 0)
            {
                return;
            }
            // The assignment grid is looked up by name through the hosted form's child controls;
            // the first match is taken unchecked, so that grid must exist.
            DataGridView table = p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0] as DataGridView;
            // The grid is disabled while its rows are cleared and refilled, each row built for the
            // PA protocol from the function's meters and input mode.
            table.Enabled = false;
            table.Rows.Clear();
            foreach (MeterAssignment assignment in _consFunction.Assignments)
            {
                table.Rows.Add(assignment.GetAssignmentRow(External_Protocol.PA, _consFunction.Meters, _consFunction.InputMode));
            }
            table.Enabled = true;
        }

        /// <summary>
        /// The assignments follow the enabled outdoor units of the enabled lines, so they are
        /// rebuilt after every unit or line change.
        /// </summary>
        private void RefreshConsumption()
        {
            // Nothing is rebuilt or sent while the function is missing or switched off.
            if (_consFunction == null || !_consFunction.Enabled)
            {
                return;
            }
            _consFunction.GenerateAssignmentsList(_lines);
            UpdateConsumptionTable();
            UpdateConsumptionFunction?.Invoke(_consFunction, EventArgs.Empty);
        }

        private void cb_enableConsumption_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadingForm || _consFunction == null)
            {
                return;
            }
            p_consumptionFunc.Visible = cb_enableConsumption.Checked;
            _consFunction.Enabled = cb_enableConsumption.Checked;
            // Switching on regenerates the assignments from the current lines; switching off only
            // hides the panel, and in both cases the owner receives the function.
            if (_consFunction.Enabled)
            {
                InitializeConsumptionColumns();
                _consFunction.GenerateAssignmentsList(_lines);
                UpdateConsumptionTable();
            }
            UpdateConsumptionFunction?.Invoke(_consFunction, EventArgs.Empty);
        }

        #endregion consumption

        #region global params and occupancy

        private void cb_temperatureMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A negative index means no selection and is not sent.
            if (LoadingForm || cb_temperatureMode.SelectedIndex < 0)
            {
                return;
            }
            UpdateTemperatureMode?.Invoke((PATemperatureMode)cb_temperatureMode.SelectedIndex, EventArgs.Empty);
        }

        private void Occupancy_Changed(object sender, EventArgs e)
        {
            if (LoadingForm)
            {
                return;
            }
            // Every field is reread from its control whichever control fired, so this one handler
            // serves all eight controls.
            _occConfig.Enabled = cb_enableOccupancy.Checked;
            _occConfig.Occ_coolSetpoint = (float)nb_ocs.Value;
            _occConfig.Occ_heatSetpoint = (float)nb_ohs.Value;
            _occConfig.Unocc_coolSetpoint = (float)nb_ucs.Value;
            _occConfig.Unocc_heatSetpoint = (float)nb_uhs.Value;
            _occConfig.ContCheck = cb_contCheck.Checked;
            _occConfig.StandbyUnoc = cb_standby.Checked;
            _occConfig.ForceStartup = cb_forceStartup.Checked;
            p_occupancyParams.Enabled = _occConfig.Enabled;

            // A new PAOccupancyConfig built from _occConfig is sent rather than the field itself.
            UpdateOccupancyConfig?.Invoke(new PAOccupancyConfig(_occConfig), EventArgs.Empty);
        }

        #endregion global params and occupancy

        #region lines

        private void tv_lines_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null)
            {
                // Tag holds the line Index set in FillLinesTreeView.
                LoadLine((int)e.Node.Tag);
            }
        }

        /// <summary>
        /// Switching a line on or off rebuilds its signals.
        /// </summary>
        private void tv_lines_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (AutoChangeTable || LoadingForm || e.Node == null)
            {
                return;
            }
            int lineIdx = (int)e.Node.Tag;
            // The line being ticked is not yet counted as enabled, so with _maxLines 2 and two
            // lines already enabled, a third tick is refused.
            if (e.Node.Checked && _maxLines != -1 && _lines.Count(x => x.Enabled) >= _maxLines)
            {
                MetroMessageBox.Show(this, string.Format(Resources.license_maxLines, _maxLines), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Unticking the node raises AfterCheck again; raising AutoChangeTable makes that
                // second call return at once.
                AutoChangeTable = true;
                e.Node.Checked = false;
                AutoChangeTable = false;
                return;
            }
            // StopUpdate comes first so the owner can pause its signal grid before the line's
            // signals are rebuilt.
            StopUpdate?.Invoke(this, EventArgs.Empty);
            _lines[lineIdx].Enabled = e.Node.Checked;
            if (lineIdx == _selectedLine)
            {
                p_line.Enabled = e.Node.Checked;
            }
            // The owner rebuilds this line's signals from a new PALine built from the stored one.
            InitializePALine?.Invoke(new PALine(_lines[lineIdx]), EventArgs.Empty);
            RefreshConsumption();
        }

        private void cb_lineAddress_SelectedIndexChanged(object sender, EventArgs e)
        {
            // _selectedLine can be past the end when no lines were supplied; such events, and the
            // empty selection of -1, are ignored.
            if (LoadingForm || _selectedLine >= _lines.Count || cb_lineAddress.SelectedIndex < 0)
            {
                return;
            }
            // The combo position is stored as the gateway line, the reverse of the mapping in
            // LoadLine; signals are not rebuilt for this change.
            _lines[_selectedLine].GatewayLine = cb_lineAddress.SelectedIndex;
            ModifyLineNoUpdate?.Invoke(new PALine(_lines[_selectedLine]), EventArgs.Empty);
        }

        #endregion lines

        #region units

        private void dgv_units_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (AutoChangeTable || e.RowIndex < 0)
            {
                return;
            }
            // Only the indoor and outdoor columns are range-checked; enabled, type and description
            // cells pass unchecked.
            int min, max;
            switch (e.ColumnIndex)
            {
                case COL_IU: min = IU_MIN; max = IU_MAX; break;
                case COL_OU: min = OU_MIN; max = OU_MAX; break;
                default: return;
            }
            // Text that is not a whole number or lies outside the column's bounds is refused, for
            // example 64 in the indoor column or 32 in the outdoor column.
            if (!int.TryParse(Convert.ToString(e.FormattedValue), out int value) || value < min || value > max)
            {
                string message = e.ColumnIndex == COL_IU ? QuameTix.Properties.Resources.error_rangeIU : QuameTix.Properties.Resources.error_rangeOU;
                // The validation fails as well: Mono ends the edit in CancelEdit and then keeps
                // the refused value unless the validation fails.
                e.Cancel = true;
                MetroMessageBox.Show(this, message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // CancelEdit puts back the value the cell had before editing began.
                dgv_units.CancelEdit();
            }
        }

        private void dgv_units_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Check boxes and combos are committed at once so CellValueChanged sees them.
            if (dgv_units.IsCurrentCellDirty && (dgv_units.CurrentCell is DataGridViewCheckBoxCell || dgv_units.CurrentCell is DataGridViewComboBoxCell))
            {
                dgv_units.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// A tick is committed as it is clicked: Mono raises no CurrentCellDirtyStateChanged for a
        /// check box, so CellValueChanged saw the tick only when the user left the cell.
        /// </summary>
        private void dgv_units_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == COL_ENABLED)
            {
                dgv_units.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Reads the edited row back into the unit and tells the project: switching a unit on or
        /// off adds or removes its signals, an address or type change rebuilds them, and a
        /// description change only updates the unit.
        /// </summary>
        private void dgv_units_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Edits made from code, header rows and a missing selected line are ignored.
            if (AutoChangeTable || e.RowIndex < 0 || _selectedLine >= _lines.Count)
            {
                return;
            }
            PALine line = _lines[_selectedLine];
            // A row past the end of the unit list has no unit to update.
            if (e.RowIndex >= line.UnitsList.Count)
            {
                return;
            }

            DataGridViewRow row = dgv_units.Rows[e.RowIndex];
            // Edits go into a new PAUnit built from the stored one, so the stored unit stays
            // untouched if the edit makes no difference.
            PAUnit unit = new PAUnit(line.UnitsList[e.RowIndex]);

            // Applies only when a unit goes from off to on: with _maxUnits 8 and eight units
            // already enabled on this line, the ninth tick is refused and the cell is reset under
            // AutoChangeTable so the reset is not taken as an edit.
            if (e.ColumnIndex == COL_ENABLED && Convert.ToBoolean(row.Cells[COL_ENABLED].Value) && !unit.Enabled
                && _maxUnits != -1 && line.UnitsList.Count(x => x.Enabled) >= _maxUnits)
            {
                MetroMessageBox.Show(this, string.Format(Resources.license_maxUnits, _maxUnits), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                AutoChangeTable = true;
                row.Cells[COL_ENABLED].Value = false;
                AutoChangeTable = false;
                return;
            }

            unit.Enabled = Convert.ToBoolean(row.Cells[COL_ENABLED].Value);
            // Address text that does not parse leaves the previous address in place; range checks
            // already ran in CellValidating.
            if (int.TryParse(Convert.ToString(row.Cells[COL_IU].Value), out int iu)) unit.IndoorUnit = iu;
            if (int.TryParse(Convert.ToString(row.Cells[COL_OU].Value), out int ou)) unit.OutdoorUnit = ou;
            unit.Type = JalvirixPA.GetTypeFromText(Convert.ToString(row.Cells[COL_TYPE].Value));
            unit.Description = Convert.ToString(row.Cells[COL_DESCRIPTION].Value) ?? "";

            // Stops when the row reads back the same as the stored unit, such as a committed value
            // equal to the old one, so no event is raised for it.
            if (JalvirixPA.PAUnitsEqual(unit, line.UnitsList[e.RowIndex]))
            {
                return;
            }
            // The edited copy replaces the stored unit before any event is raised.
            line.UnitsList[e.RowIndex] = unit;

            // Only enable, address and type changes can alter the outdoor units that the
            // consumption assignments follow, so only those refresh them; a description change
            // does not.
            switch (e.ColumnIndex)
            {
                case COL_ENABLED:
                    AddRemoveUnit?.Invoke(new PAUnit(unit), new MyEventArgs(line.Index, e.RowIndex, true, true));
                    RefreshConsumption();
                    break;
                case COL_IU:
                case COL_OU:
                case COL_TYPE:
                    ModifyUnit?.Invoke(new PAUnit(unit), new MyEventArgs(line.Index, e.RowIndex, true));
                    RefreshConsumption();
                    break;
                default:
                    ModifyUnitNoUpdate?.Invoke(new PAUnit(unit), new MyEventArgs(line.Index, e.RowIndex));
                    break;
            }
        }

        private void dgv_units_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling this event keeps the grid from showing its own error dialog; the error is
            // logged instead.
            SessionLog.WriteError("PA unit table error: ", e.Exception);
        }

        /// <summary>
        /// Scans the selected line and places the units found: replacing the whole list, or only
        /// filling free slots with units not yet in the list.
        /// </summary>
        private void b_scan_Click(object sender, EventArgs e)
        {
            // Without a connection object the scan cannot run, so the user is warned and the error
            // is logged.
            if (_mComm == null)
            {
                SessionLog.WriteError(QuameTix.Properties.Resources.error_mCommNull);
                MetroMessageBox.Show(this, QuameTix.Properties.Resources.state_notConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (_selectedLine >= _lines.Count)
            {
                return;
            }

            PALine line = _lines[_selectedLine];
            // The scan form receives the licensed unit count, or the line's slot count when there
            // is no limit, along with the line Index and its 1-based name.
            using (frmDiscoverPA f = new frmDiscoverPA(_mComm, _maxUnits == -1 ? line.UnitsList.Count : _maxUnits, line.Index, string.Format(Resources.discover_l_lineName, line.Index + 1)))
            {
                f.StartPosition = FormStartPosition.CenterParent;
                f.ShowDialog();
                // saveChanges false means the scan was closed without accepting, and nothing
                // changes.
                if (!f.saveChanges)
                {
                    return;
                }

                StopUpdate?.Invoke(this, EventArgs.Empty);
                // ExportMode 0 overwrites every slot: slot i takes the i-th scanned unit, or new
                // PAUnit(i) when fewer were found, and scanned units beyond the slot count are
                // dropped; with 4 slots and 2 found, slots 2 and 3 become new PAUnit(2) and new
                // PAUnit(3).
                if (f.ExportMode == 0)
                {
                    for (int i = 0; i < line.UnitsList.Count; i++)
                    {
                        PAUnit placed = i < f.ScannedUnits.Count ? new PAUnit(f.ScannedUnits[i]) : new PAUnit(i);
                        placed.Index = i;
                        line.UnitsList[i] = placed;
                    }
                }
                else
                {
                    foreach (PAUnit scanned in f.ScannedUnits)
                    {
                        // Other modes keep existing units: a scanned unit is skipped when an
                        // enabled unit already has the same indoor and outdoor addresses, and
                        // otherwise takes the first slot whose unit is not enabled.
                        if (line.UnitsList.Any(x => x.Enabled && x.IndoorUnit == scanned.IndoorUnit && x.OutdoorUnit == scanned.OutdoorUnit))
                        {
                            continue;
                        }
                        int freeSlot = line.UnitsList.FindIndex(x => !x.Enabled);
                        // With no free slot left, the remaining scanned units are dropped.
                        if (freeSlot == -1)
                        {
                            break;
                        }
                        PAUnit placed = new PAUnit(scanned) { Index = freeSlot };
                        line.UnitsList[freeSlot] = placed;
                    }
                }

                // The line's signals are rebuilt once, after all slots are placed, and then the
                // table and consumption assignments follow.
                InitializePALine?.Invoke(new PALine(line), EventArgs.Empty);
                FillUnitsTable();
                RefreshConsumption();
            }
        }

        #endregion units

        #region << Designer >>

        private System.ComponentModel.IContainer components = null;
        private MetroFramework.Components.MetroToolTip tt_pa;
        private Panel p_globalParams;
        private JalvirixLabel l_temperatureMode;
        private ComboBoxEx cb_temperatureMode;
        private Panel p_lines;
        private TreeView tv_lines;
        private Panel p_line;
        private JalvirixLabel l_line;
        private JalvirixLabel l_lineAddress;
        private ComboBoxEx cb_lineAddress;
        private JalvirixButton b_scan;
        private DataGridView dgv_units;
        private Panel p_occupancy;
        private JalvirixCheckBox cb_enableOccupancy;
        private Panel p_occupancyParams;
        private JalvirixLabel l_ocs;
        private NumericBoxEx nb_ocs;
        private JalvirixLabel l_ohs;
        private NumericBoxEx nb_ohs;
        private JalvirixLabel l_ucs;
        private NumericBoxEx nb_ucs;
        private JalvirixLabel l_uhs;
        private NumericBoxEx nb_uhs;
        private JalvirixCheckBox cb_contCheck;
        private JalvirixCheckBox cb_standby;
        private JalvirixCheckBox cb_forceStartup;
        private Panel p_consumption;
        private JalvirixCheckBox cb_enableConsumption;
        private Panel p_consumptionFunc;

        /// <summary>
        /// Releases the designer's component container before the base form's resources.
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
        /// Every setpoint box shares this range of -35 to 92 in steps of 0.5 with one decimal;
        /// ClampSetpoint reads these bounds back from nb_ocs.
        /// </summary>
        private static NumericBoxEx CreateSetpointBox(string name, int x, int y)
        {
            return new NumericBoxEx
            {
                Name = name,
                DecimalPlaces = 1,
                Increment = 0.5m,
                Minimum = -35,
                Maximum = 92,
                Location = new Point(x, y),
                Size = new Size(70, 22)
            };
        }

        /// <summary>
        /// The order of the Controls.Add calls matters for docking: WinForms lays out docked
        /// children from the last added to the first, so p_lines, added first with DockStyle.Fill,
        /// takes the space left by the top and bottom panels, and inside p_lines, p_line fills
        /// beside tv_lines the same way.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tt_pa = new MetroFramework.Components.MetroToolTip();
            this.p_globalParams = new Panel();
            this.l_temperatureMode = new JalvirixLabel();
            this.cb_temperatureMode = new ComboBoxEx();
            this.p_lines = new Panel();
            this.tv_lines = new TreeView();
            this.p_line = new Panel();
            this.l_line = new JalvirixLabel();
            this.l_lineAddress = new JalvirixLabel();
            this.cb_lineAddress = new ComboBoxEx();
            this.b_scan = new JalvirixButton();
            this.dgv_units = new DataGridView();
            this.p_occupancy = new Panel();
            this.cb_enableOccupancy = new JalvirixCheckBox();
            this.p_occupancyParams = new Panel();
            this.l_ocs = new JalvirixLabel();
            this.nb_ocs = CreateSetpointBox("nb_ocs", 150, 3);
            this.l_ohs = new JalvirixLabel();
            this.nb_ohs = CreateSetpointBox("nb_ohs", 150, 29);
            this.l_ucs = new JalvirixLabel();
            this.nb_ucs = CreateSetpointBox("nb_ucs", 390, 3);
            this.l_uhs = new JalvirixLabel();
            this.nb_uhs = CreateSetpointBox("nb_uhs", 390, 29);
            this.cb_contCheck = new JalvirixCheckBox();
            this.cb_standby = new JalvirixCheckBox();
            this.cb_forceStartup = new JalvirixCheckBox();
            this.p_consumption = new Panel();
            this.cb_enableConsumption = new JalvirixCheckBox();
            this.p_consumptionFunc = new Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_units)).BeginInit();
            this.SuspendLayout();
            // 
            // p_globalParams
            // 
            this.p_globalParams.Controls.Add(this.l_temperatureMode);
            this.p_globalParams.Controls.Add(this.cb_temperatureMode);
            this.p_globalParams.Dock = DockStyle.Top;
            this.p_globalParams.Height = 32;
            this.p_globalParams.Name = "p_globalParams";
            this.l_temperatureMode.Location = new Point(3, 7);
            this.l_temperatureMode.Name = "l_temperatureMode";
            this.l_temperatureMode.Size = new Size(130, 20);
            this.l_temperatureMode.Text = "Temperature units";
            this.cb_temperatureMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_temperatureMode.Items.AddRange(new object[] { "Celsius", "Fahrenheit" });
            this.cb_temperatureMode.Location = new Point(140, 4);
            this.cb_temperatureMode.Name = "cb_temperatureMode";
            this.cb_temperatureMode.Size = new Size(120, 21);
            this.cb_temperatureMode.SelectedIndexChanged += new EventHandler(this.cb_temperatureMode_SelectedIndexChanged);
            // 
            // p_lines
            // 
            this.p_lines.Controls.Add(this.p_line);
            this.p_lines.Controls.Add(this.tv_lines);
            this.p_lines.Dock = DockStyle.Fill;
            this.p_lines.Name = "p_lines";
            this.tv_lines.CheckBoxes = true;
            this.tv_lines.Dock = DockStyle.Left;
            this.tv_lines.HideSelection = false;
            this.tv_lines.Name = "tv_lines";
            this.tv_lines.Width = 130;
            this.tv_lines.AfterSelect += new TreeViewEventHandler(this.tv_lines_AfterSelect);
            this.tv_lines.AfterCheck += new TreeViewEventHandler(this.tv_lines_AfterCheck);
            // 
            // p_line
            // 
            this.p_line.Controls.Add(this.dgv_units);
            this.p_line.Controls.Add(this.l_line);
            this.p_line.Controls.Add(this.l_lineAddress);
            this.p_line.Controls.Add(this.cb_lineAddress);
            this.p_line.Controls.Add(this.b_scan);
            this.p_line.Dock = DockStyle.Fill;
            this.p_line.Name = "p_line";
            this.l_line.Location = new Point(6, 6);
            this.l_line.Name = "l_line";
            this.l_line.Size = new Size(100, 20);
            this.l_lineAddress.Location = new Point(120, 6);
            this.l_lineAddress.Name = "l_lineAddress";
            this.l_lineAddress.Size = new Size(110, 20);
            this.l_lineAddress.Text = "Gateway address";
            this.cb_lineAddress.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_lineAddress.Items.AddRange(new object[] { "1-5C", "1-5D" });
            this.cb_lineAddress.Location = new Point(235, 3);
            this.cb_lineAddress.Name = "cb_lineAddress";
            this.cb_lineAddress.Size = new Size(80, 21);
            this.cb_lineAddress.SelectedIndexChanged += new EventHandler(this.cb_lineAddress_SelectedIndexChanged);
            this.b_scan.Location = new Point(330, 2);
            this.b_scan.Name = "b_scan";
            this.b_scan.Size = new Size(100, 24);
            this.b_scan.Text = "Scan line...";
            this.b_scan.Click += new EventHandler(this.b_scan_Click);
            // 
            // dgv_units
            // 
            this.dgv_units.AllowUserToAddRows = false;
            this.dgv_units.AllowUserToDeleteRows = false;
            this.dgv_units.AllowUserToResizeRows = false;
            this.dgv_units.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgv_units.BackgroundColor = Color.White;
            this.dgv_units.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewCheckAndTextColumn { Name = "col_enabled", HeaderText = "Unit", Width = 110 },
                new DataGridViewTextBoxColumn { Name = "col_indoor", HeaderText = "Indoor unit", Width = 80 },
                new DataGridViewTextBoxColumn { Name = "col_outdoor", HeaderText = "Outdoor unit", Width = 80 },
                new DataGridViewComboBoxColumn { Name = "col_type", HeaderText = "Type", Width = 100, FlatStyle = FlatStyle.Flat },
                new DataGridViewTextBoxColumn { Name = "col_description", HeaderText = "Description", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }});
            this.dgv_units.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dgv_units.Location = new Point(3, 32);
            this.dgv_units.Name = "dgv_units";
            this.dgv_units.RowHeadersVisible = false;
            this.dgv_units.Size = new Size(560, 210);
            this.dgv_units.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgv_units_CellValidating);
            this.dgv_units.CellValueChanged += new DataGridViewCellEventHandler(this.dgv_units_CellValueChanged);
            this.dgv_units.CellContentClick += new DataGridViewCellEventHandler(this.dgv_units_CellContentClick);
            this.dgv_units.CurrentCellDirtyStateChanged += new EventHandler(this.dgv_units_CurrentCellDirtyStateChanged);
            this.dgv_units.DataError += new DataGridViewDataErrorEventHandler(this.dgv_units_DataError);
            // 
            // p_occupancy
            // 
            this.p_occupancy.Controls.Add(this.p_occupancyParams);
            this.p_occupancy.Controls.Add(this.cb_enableOccupancy);
            this.p_occupancy.Dock = DockStyle.Bottom;
            this.p_occupancy.Height = 110;
            this.p_occupancy.Name = "p_occupancy";
            this.cb_enableOccupancy.Location = new Point(3, 3);
            this.cb_enableOccupancy.Name = "cb_enableOccupancy";
            this.cb_enableOccupancy.Size = new Size(200, 24);
            this.cb_enableOccupancy.Text = "Occupancy function";
            this.cb_enableOccupancy.CheckedChanged += new EventHandler(this.Occupancy_Changed);
            this.p_occupancyParams.Controls.AddRange(new Control[] { this.l_ocs, this.nb_ocs, this.l_ohs, this.nb_ohs, this.l_ucs, this.nb_ucs, this.l_uhs, this.nb_uhs, this.cb_contCheck, this.cb_standby, this.cb_forceStartup });
            this.p_occupancyParams.Location = new Point(3, 28);
            this.p_occupancyParams.Name = "p_occupancyParams";
            this.p_occupancyParams.Size = new Size(640, 80);
            this.l_ocs.Location = new Point(3, 6);
            this.l_ocs.Name = "l_ocs";
            this.l_ocs.Size = new Size(140, 20);
            this.l_ocs.Text = "Occupied cool setpoint";
            this.l_ohs.Location = new Point(3, 32);
            this.l_ohs.Name = "l_ohs";
            this.l_ohs.Size = new Size(140, 20);
            this.l_ohs.Text = "Occupied heat setpoint";
            this.l_ucs.Location = new Point(230, 6);
            this.l_ucs.Name = "l_ucs";
            this.l_ucs.Size = new Size(155, 20);
            this.l_ucs.Text = "Unoccupied cool setpoint";
            this.l_uhs.Location = new Point(230, 32);
            this.l_uhs.Name = "l_uhs";
            this.l_uhs.Size = new Size(155, 20);
            this.l_uhs.Text = "Unoccupied heat setpoint";
            this.nb_ocs.ValueChanged += new EventHandler(this.Occupancy_Changed);
            this.nb_ohs.ValueChanged += new EventHandler(this.Occupancy_Changed);
            this.nb_ucs.ValueChanged += new EventHandler(this.Occupancy_Changed);
            this.nb_uhs.ValueChanged += new EventHandler(this.Occupancy_Changed);
            this.cb_contCheck.Location = new Point(3, 56);
            this.cb_contCheck.Name = "cb_contCheck";
            this.cb_contCheck.Size = new Size(150, 22);
            this.cb_contCheck.Text = "Continuous check";
            this.cb_contCheck.CheckedChanged += new EventHandler(this.Occupancy_Changed);
            this.cb_standby.Location = new Point(160, 56);
            this.cb_standby.Name = "cb_standby";
            this.cb_standby.Size = new Size(180, 22);
            this.cb_standby.Text = "Standby when unoccupied";
            this.cb_standby.CheckedChanged += new EventHandler(this.Occupancy_Changed);
            this.cb_forceStartup.Location = new Point(350, 56);
            this.cb_forceStartup.Name = "cb_forceStartup";
            this.cb_forceStartup.Size = new Size(150, 22);
            this.cb_forceStartup.Text = "Forced startup";
            this.cb_forceStartup.CheckedChanged += new EventHandler(this.Occupancy_Changed);
            // 
            // p_consumption
            // 
            this.p_consumption.Controls.Add(this.p_consumptionFunc);
            this.p_consumption.Controls.Add(this.cb_enableConsumption);
            this.p_consumption.Dock = DockStyle.Bottom;
            this.p_consumption.Height = 200;
            this.p_consumption.Name = "p_consumption";
            this.p_consumption.Visible = false;
            this.cb_enableConsumption.Dock = DockStyle.Top;
            this.cb_enableConsumption.Name = "cb_enableConsumption";
            this.cb_enableConsumption.Text = "Consumption function";
            this.cb_enableConsumption.CheckedChanged += new EventHandler(this.cb_enableConsumption_CheckedChanged);
            this.p_consumptionFunc.Dock = DockStyle.Fill;
            this.p_consumptionFunc.Name = "p_consumptionFunc";
            this.p_consumptionFunc.Visible = false;
            // 
            // frmExternalPA
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.ClientSize = new Size(700, 600);
            this.Controls.Add(this.p_lines);
            this.Controls.Add(this.p_occupancy);
            this.Controls.Add(this.p_consumption);
            this.Controls.Add(this.p_globalParams);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmExternalPA";
            this.Load += new EventHandler(this.frmExternalPA_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_units)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
