/*
 * Edits a list of SM units in a grid and reports every change to its owner through events instead
 * of saving anything itself. The owner hands in comms, the license count, the unit list and the
 * consumption function through the internal methods, then calls FillUnitsTable and the
 * Load...Params methods while LoadingForm and AutoChangeTable hold back events. A grid edit is
 * range-checked in CellValidating, copied back into units by SaveUnitInformation in CellValidated,
 * and reported as AddRemoveUnit, ModifyUnit or ModifyUnitNoUpdate; a single-column multi-cell
 * selection taken at mouse-down lets CurrentCellDirtyStateChanged copy one edit to every selected
 * row. When the consumption function is enabled, enable, IU and OU changes regenerate its meter
 * assignments and refill the embedded meter-assignment form's grid.
 */
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Forms.EnergyMeters;
using SelroTor;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.SM
{
    public partial class frmExternalSM : Form
    {
        #region variables

        // Variables
        public frmMeterAssignment _frmMeterAssignment;
        /// <summary>
        /// Count of slots built by InitializeDefaultUnits; the overwrite path of discovery starts
        /// from a list of exactly this many disabled units.
        /// </summary>
        private const int MAX_UNITS = 64;

        /// <summary>
        /// Last mode seen by the combo box handler, compared with the new selection so
        /// UpdateTemperatureMode is raised only on a real change.
        /// </summary>
        private SMTemperatureMode temperatureMode;
        /// <summary>
        /// Working list of units; after FillUnitsTable, grid row i shows units[i], since one row is
        /// added per element in list order and users cannot add or delete rows.
        /// </summary>
        private List<SMUnit> units;

        /// <summary>
        /// Built by InitializeConsumption from the owner's function; edited here and passed back as
        /// the sender of UpdateConsumptionFunction.
        /// </summary>
        private ConsumptionFunction _consFunction;
        /// <summary>
        /// Set by SetConsumptionEnabled and read by LoadEnergyMeters, so SetConsumptionEnabled has
        /// to run before InitializeConsumption for the meter form to be embedded.
        /// </summary>
        private bool _consumptionEnabled;

        // SelroTor V6 communications object
        private V6CommObject mComm;
        private Internal_Protocol _internalProtocol;

        // Constants
        private const int IU_MIN = 0;
        /// <summary>
        /// Inclusive bounds used by IsValidCellValue: IU accepts 0 to 63 and OU 0 to 15, so "64" in
        /// the IU column or "-1" in the OU column is refused.
        /// </summary>
        private const int IU_MAX = 63;
        private const int OU_MIN = 0;
        private const int OU_MAX = 15;

        /// <summary>
        /// Lets SetLabelProperties re-invoke itself on the UI thread.
        /// </summary>
        private delegate void SetLabelPropertiesCallback(Label l, string text);

        // Columns
        private const int COL_ENABLED = 0;
        /// <summary>
        /// These indexes must match the order in which CreateSMUnitRow adds cells: enable, type,
        /// IU, OU, temperature sensor, description.
        /// </summary>
        private const int COL_TYPE = 1;
        private const int COL_IU = 2;
        private const int COL_OU = 3;
        private const int COL_TEMP = 4;
        private const int COL_DESCRIPTION = 5;

        /// <summary>
        /// Cells selected at mouse-down when they all share one column, otherwise null; used once
        /// for a bulk edit and cleared afterwards or when validation fails.
        /// </summary>
        DataGridViewSelectedCellCollection selected;

        #endregion variables

        #region properties

        /// <summary>
        /// True while FillUnitsTable rebuilds the grid; CellValidated then neither stores edited
        /// values nor saves units or raises events.
        /// </summary>
        public bool AutoChangeTable { get; set; }

        /// <summary>
        /// While true, CellValidated and the temperature, cb_enableDsp and consumption handlers
        /// raise no owner events; the temperature handler still records the mode.
        /// </summary>
        public bool LoadingForm { get; set; }

        #endregion properties

        #region events

        /// <summary>
        /// Raised after discovery with the whole units list as sender and empty arguments.
        /// </summary>
        public event EventHandler InitializeUnits;

        /// <summary>
        /// Sender is the changed unit; MyEventArgs gets the row, a show flag that is true for
        /// single edits and only for the last cell of a bulk edit, and a last flag that is false
        /// for single edits and true in the bulk path.
        /// </summary>
        public event EventHandler<MyEventArgs> AddRemoveUnit;

        /// <summary>
        /// Raised for columns where RequiresRecreateSignals is true, with the same show-flag rule
        /// as AddRemoveUnit.
        /// </summary>
        public event EventHandler<MyEventArgs> ModifyUnit;

        /// <summary>
        /// Raised for columns where RequiresRecreateSignals is false, carrying only the row index.
        /// </summary>
        public event EventHandler<MyEventArgs> ModifyUnitNoUpdate;

        /// <summary>
        /// Sender is the new SMTemperatureMode taken from the combo index; arguments are null.
        /// </summary>
        public event EventHandler<MyEventArgs> UpdateTemperatureMode;

        /// <summary>
        /// Sender is the boxed checked state of cb_enableDsp.
        /// </summary>
        public event EventHandler<MyEventArgs> UpdateEnableDualSetpoint;

        /// <summary>
        /// Sender is _consFunction after it has been changed here.
        /// </summary>
        public event EventHandler<MyEventArgs> UpdateConsumptionFunction;

        #endregion events

        /// <summary>
        /// Runs when the form loads: sets tab order, turns on grid double buffering, sets tooltips,
        /// reports the screen name to the analytics helper and applies the OEM selection color.
        /// </summary>
        private void frmExternalSM_Load(object sender, EventArgs e)
        {
            TabOrderManager tma_sm = new TabOrderManager(this);
            tma_sm.SetTabOrder();

            // DoubleBuffered is a non-public instance property of DataGridView, so it is set
            // through reflection to cut flicker while rows are redrawn.
            dgv_units.GetType().GetProperty("DoubleBuffered",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(dgv_units, true, null);

            SetCustomTooltips();
            JalvirixAnalytics.TrackScreen(Name);

            SetOEMResources();
        }

        public frmExternalSM()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Embeds a frmMeterAssignment built from _consFunction inside p_consumptionFunc, so
        /// InitializeConsumption must have set that field first; TopLevel has to be false before a
        /// Form can be added to another control's Controls collection. The panel is shown only if
        /// the function is already enabled; otherwise cb_enableConsumption shows it later.
        /// </summary>
        private void LoadEnergyMeters()
        {
            if (_consumptionEnabled)
            {
                _frmMeterAssignment = new frmMeterAssignment(_consFunction);
                _frmMeterAssignment.TopLevel = false;
                p_consumptionFunc.Controls.Add(_frmMeterAssignment);
                _frmMeterAssignment.SetExternalProtocol(External_Protocol.SM);
                _frmMeterAssignment.SaveMetersConfig += FrmMeterAssignment_SaveMetersConfig;
                _frmMeterAssignment.Show();
                if (_consFunction.Enabled)
                {
                    p_consumptionFunc.Visible = true;
                }
            }
        }

        /// <summary>
        /// Forwards the meter form's save to the owner with _consFunction as sender.
        /// </summary>
        private void FrmMeterAssignment_SaveMetersConfig(object sender, EventArgs e)
        {
            UpdateConsumptionFunction.Invoke(_consFunction, null);
        }

        /// <summary>
        /// RowsDefaultCellStyle takes precedence over DefaultCellStyle for row cells, so both get
        /// the OEM color in place of the designer's selection colors.
        /// </summary>
        private void SetOEMResources()
        {
            dgv_units.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_units.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        /// <summary>
        /// Column tooltips are stored on the columns and shown by CellMouseEnter through tt_sm,
        /// because the grid's own cell tooltips are turned off in the designer.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_sm.SetToolTip(b_discoverUnits, Properties.Resources.sm_b_scanTooltip);
            tt_sm.SetToolTip(cb_enableDsp, Resources.sm_cb_enableDspTooltip);
            dgv_units.Columns[COL_ENABLED].ToolTipText = Properties.Resources.sm_unitTooltip;
            dgv_units.Columns[COL_TYPE].ToolTipText = Properties.Resources.sm_typeTooltip;
            dgv_units.Columns[COL_IU].ToolTipText = Properties.Resources.sm_IUTooltip;
            dgv_units.Columns[COL_OU].ToolTipText = Properties.Resources.sm_OUTooltip;
            dgv_units.Columns[COL_DESCRIPTION].ToolTipText = Properties.Resources.sm_descriptionTooltip;
            dgv_units.Columns[COL_TEMP].ToolTipText = Properties.Resources.sm_optionalTempSensor;
        }
        /// <summary>
        /// Sets a label's text from any thread: off the UI thread it calls itself again through the
        /// form's synchronous Invoke, which then takes the else branch.
        /// </summary>
        private void SetLabelProperties(Label l, string text)
        {
            if (l.InvokeRequired)
            {
                SetLabelPropertiesCallback d = new SetLabelPropertiesCallback(this.SetLabelProperties);
                this.Invoke(d, new object[] { l, text });
            }
            else
            {
                l.Text = text;
            }
            
        }

        #region external methods
        /// <summary>
        /// Stores the comms object; the discover button refuses to open the scan dialog while it is
        /// null.
        /// </summary>
        internal void InitializeComms(V6CommObject mComm)
        {
            this.mComm = mComm;
        }

        /// <summary>
        /// A value of -1 shows "-" as the available unit count; any other value is shown as its
        /// number, e.g. 32 shows "32".
        /// </summary>
        internal void InitializeLicense(int maxUnits)
        {
            if (maxUnits == -1)
            {
                SetLabelProperties(l_availableUnits, "-");
            }
            else
            {
                SetLabelProperties(l_availableUnits, maxUnits.ToString());
            }
        }

        /// <summary>
        /// ToList builds a new list, so replacing entries during edits does not touch the caller's
        /// list.
        /// </summary>
        internal void InitializeUnitsArray(List<SMUnit> units)
        {
            this.units = units.ToList();
        }

        /// <summary>
        /// Builds a new ConsumptionFunction from the argument so edits stay local until
        /// UpdateConsumptionFunction, then embeds the meter form.
        /// </summary>
        internal void InitializeConsumption(ConsumptionFunction consumptionFunc)
        {
            _consFunction = new ConsumptionFunction(consumptionFunc);
            LoadEnergyMeters();
        }

        /// <summary>
        /// Shows or hides the consumption section and stores the flag that LoadEnergyMeters checks.
        /// </summary>
        internal void SetConsumptionEnabled(bool status)
        {
            p_consumption.Visible = status;
            cb_enableConsumption.Enabled = status;
            _consumptionEnabled = status;
        }

        #endregion external methods

        #region dataGridview

        /// <summary>
        /// Only IU and OU values can fail; a failure cancels validation, shows the message, drops
        /// any pending bulk selection and reverts the cell's edit.
        /// </summary>
        private void dgv_units_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            string errorMessage = "";
            if(!IsValidCellValue(e.FormattedValue, e.ColumnIndex, ref errorMessage))
            {
                // The validation fails as well: Mono ends the edit in CancelEdit and then keeps
                // the refused value unless the validation fails.
                e.Cancel = true;
                // The message box owner is the application's first open form rather than this
                // form.
                MetroMessageBox.Show(Application.OpenForms[0], errorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Clearing the bulk selection stops CurrentCellDirtyStateChanged from copying a
                // refused value to other rows.
                selected = null;
                ((DataGridView)sender).CancelEdit();
                return;
            }
        }

        /// <summary>
        /// Runs after each validated cell in this order: store the edited value, adjust the
        /// temperature cell for a type change, then save the row and notify the owner.
        /// </summary>
        private void dgv_units_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (!AutoChangeTable)
            {
                JalvirixUtils.CommonUtils.StoreEditedValue(dgv_units[e.ColumnIndex, e.RowIndex]);
            }
            //Process types
            if (e.ColumnIndex == COL_TYPE)
            {
                // Any type other than EHS locks the temperature cell, sets it to the NA text and
                // greys it; choosing EHS unlocks it and replaces NA with DISABLED so the sensor
                // starts from a selectable value.
                if (SM.JalvirixSM.GetTypeFromText(dgv_units.Rows[e.RowIndex].Cells[COL_TYPE].Value.ToString()) != SmUnitType.EHS)
                {
                    dgv_units.Rows[e.RowIndex].Cells[COL_TEMP].ReadOnly = true;
                    dgv_units.Rows[e.RowIndex].Cells[COL_TEMP].Value = JalvirixSM.GetTempSensorTextFromIndex(SmTempSensor.NA);
                    dgv_units.Rows[e.RowIndex].Cells[COL_TEMP].Style.BackColor = SystemColors.Control;
                }
                else
                {
                    dgv_units.Rows[e.RowIndex].Cells[COL_TEMP].ReadOnly = false;
                    dgv_units.Rows[e.RowIndex].Cells[COL_TEMP].Style.BackColor = SystemColors.Window;
                    if (dgv_units.Rows[e.RowIndex].Cells[COL_TEMP].Value.ToString() == JalvirixSM.GetTempSensorTextFromIndex(SmTempSensor.NA))
                    {
                        dgv_units.Rows[e.RowIndex].Cells[COL_TEMP].Value = JalvirixSM.GetTempSensorTextFromIndex(SmTempSensor.DISABLED);
                    }
                }

            }

            if (!AutoChangeTable)
            {
                if (!LoadingForm)
                {
                    // The row is saved before events fire so handlers find the new values in
                    // units[e.RowIndex].
                    SaveUnitInformation(e.RowIndex);
                    // Checkbox
                    if (e.ColumnIndex == COL_ENABLED)
                    {
                        AddRemoveUnit(units[e.RowIndex], new MyEventArgs(e.RowIndex, true, false));
                    }
                    // Non-enable checkbox
                    else
                    {
                        if (RequiresRecreateSignals(e.ColumnIndex))
                        {
                            ModifyUnit(units[e.RowIndex], new MyEventArgs(e.RowIndex, true));
                        }
                        else
                        {
                            ModifyUnitNoUpdate(units[e.RowIndex], new MyEventArgs(e.RowIndex));
                        }
                    }

                    // Only enable, IU and OU edits change meter assignments; the list is
                    // regenerated from all units, the embedded grid refilled, and the owner told.
                    if (_consFunction.Enabled)
                    {
                        if (e.ColumnIndex == COL_ENABLED || e.ColumnIndex == COL_IU || e.ColumnIndex == COL_OU)
                        {
                            _consFunction.GenerateAssignmentsList(units);
                            UpdateConsumptionTable();
                            UpdateConsumptionFunction(_consFunction, null);
                        }
                    }
                }
            }
        }

        private void dgv_units_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Column -1 is the row header; the old tip is hidden first so the new column text
            // replaces it.
            if (e.ColumnIndex != -1)
            {
                tt_sm.Hide(dgv_units);
                tt_sm.SetToolTip(dgv_units, dgv_units.Columns[e.ColumnIndex].ToolTipText);
            }
        }

        private void dgv_units_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != -1)
            {
                tt_sm.Hide(dgv_units);
            }
        }

        /// <summary>
        /// A tick is committed as it is clicked, which raises CellValidated: Mono raises no
        /// CurrentCellDirtyStateChanged for a check box.
        /// </summary>
        private void dgv_units_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == COL_ENABLED)
            {
                dgv_units.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Copies one edit to every cell of the single-column selection taken at mouse-down, and
        /// returns without acting when that selection has one cell or the edited cell lies in
        /// another column. For the enable column the value written is the inverse of the current
        /// cell's stored Value. Example: enable cells of rows 2, 3 and 5 selected, row 3 stored
        /// false, so true is written to all three, each row is saved and AddRemoveUnit is raised
        /// three times, with show true only for row 5.
        /// </summary>
        private void dgv_units_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (selected != null)
            {
                if (selected.Count <= 1)
                    return;

                if (selected[0].ColumnIndex != dgv_units.CurrentCell.ColumnIndex)
                    return;

                object newValue = null;

                if (selected[0].ColumnIndex == COL_ENABLED)
                {
                    if (Convert.ToBoolean(dgv_units.CurrentCell.Value))
                    {
                        newValue = false;
                    }
                    else
                    {
                        newValue = true;
                    }
                }
                else if (selected[0].ColumnIndex == COL_TYPE)
                {
                    // A combo's EditedFormattedValue holds the chosen text before it is committed
                    // to Value.
                    newValue = dgv_units.CurrentCell.EditedFormattedValue;
                }
                else if (selected[0].ColumnIndex == COL_IU || selected[0].ColumnIndex == COL_OU || selected[0].ColumnIndex == COL_DESCRIPTION)
                {
                    // Text cells turn dirty on the first keystroke, so the block waits until the
                    // validated value has been committed to the cell.
                    if (dgv_units.IsCurrentCellDirty)
                        return;
                    newValue = dgv_units.CurrentCell.Value;
                }
                else if (selected[0].ColumnIndex == COL_TEMP)
                {
                    newValue = dgv_units.CurrentCell.EditedFormattedValue;
                }

                for (int i = 0; i < selected.Count; i++)
                {
                    /*  If it's temperature, only change it for EHS (temp change is disabled for the rest of units), otherwise don't filter by type.
                     *  This is necessary in the case that we apply temperature to units, and one of them is EHS, this way we will apply is for all
                     *  of them in the same way than the cell treatment: if it's temperature and the unit is EHS, save it. Otherwise, save it.*/
                    SmUnitType type = units[selected[i].RowIndex].Type;
                    if (selected[i].ColumnIndex != COL_TEMP || type == SmUnitType.EHS)
                    {
                        // Writing Value from code raises no CellValidated, so each row is saved
                        // and reported here instead.
                        selected[i].Value = newValue;
                        SaveUnitInformation(selected[i].RowIndex);
                        if (selected[i].ColumnIndex == COL_ENABLED)
                        {
                            // Only the last event of the batch carries show as true.
                            bool show = i == selected.Count - 1;
                            AddRemoveUnit(units[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, show, true));
                        }
                        else
                        {
                            if (RequiresRecreateSignals(selected[i].ColumnIndex))
                            {
                                bool show = i == selected.Count - 1;
                                ModifyUnit(units[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, show));
                            }
                            else
                            {
                                ModifyUnitNoUpdate(units[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex));
                            }
                        }
                    }
                }
                // Clearing makes the batch apply once; a new mouse-down is needed for the next
                // bulk edit.
                selected = null;
            }
        }

        /// <summary>
        /// Keeps the grid's selected cells only when all lie in one column; a mix of columns or an
        /// empty selection sets selected to null. Example: IU cells of rows 1 and 4 are kept, while
        /// IU and OU of row 1 give null.
        /// </summary>
        private void dgv_units_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dgv_units.SelectedCells.Count > 0)
            {
                int currentCell = dgv_units.SelectedCells[0].ColumnIndex;

                foreach (DataGridViewCell cell in dgv_units.SelectedCells)
                {
                    if(currentCell != cell.ColumnIndex)
                    {
                        currentCell = -1;
                        break;
                    }
                }

                selected = (currentCell != -1) ? dgv_units.SelectedCells : null;
            }
            else
            {
                selected = null;
            }
        }

        #endregion dataGridview

        /// <summary>
        /// Builds a new SMUnit from the current entry, overwrites enable, description, type, IU, OU
        /// and sensor from the row's cells, then replaces units[unitIndex]. A null description
        /// becomes "", and a type other than EHS always stores the NA sensor. Any exception, such
        /// as a null type cell or a non-numeric IU text, leaves the list unchanged and returns
        /// false.
        /// </summary>
        private bool SaveUnitInformation(int unitIndex)
        {
            try
            {
                SMUnit unit = new SMUnit(units[unitIndex]);
                unit.Enabled = Convert.ToBoolean(dgv_units.Rows[unitIndex].Cells[COL_ENABLED].Value);
                unit.Description = dgv_units.Rows[unitIndex].Cells[COL_DESCRIPTION].Value == null ? "" : dgv_units.Rows[unitIndex].Cells[COL_DESCRIPTION].Value.ToString();
                unit.Type = SM.JalvirixSM.GetTypeFromText(dgv_units.Rows[unitIndex].Cells[COL_TYPE].Value.ToString());
                unit.IndoorUnit = Convert.ToInt32(dgv_units.Rows[unitIndex].Cells[COL_IU].Value);
                unit.OutdoorUnit = Convert.ToInt32(dgv_units.Rows[unitIndex].Cells[COL_OU].Value);

                if (unit.Type == SmUnitType.EHS)
                {
                    unit.TempSensor = SM.JalvirixSM.GetTempSensorFromText(dgv_units.Rows[unitIndex].Cells[COL_TEMP].Value.ToString());
                }
                else
                {
                    unit.TempSensor = SmTempSensor.NA;
                }

                units[unitIndex] = unit;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds all rows from units with AutoChangeTable set, so any CellValidated raised
        /// during the rebuild neither stores values nor reports changes.
        /// </summary>
        internal void FillUnitsTable()
        {
            AutoChangeTable = true;
            dgv_units.Rows.Clear();
            foreach (SMUnit unit in units)
            {
                dgv_units.Rows.Add(CreateSMUnitRow(unit));
            }
            AutoChangeTable = false;

        }

        /// <summary>
        /// Cells are added in the order of the COL_ constants. The check cell shows "Unit n" with n
        /// = Index + 1, e.g. Index 0 gives "Unit 1"; the temperature combo is read-only and grey
        /// for types other than EHS, as CellValidated does on a type change.
        /// </summary>
        private DataGridViewRow CreateSMUnitRow(SMUnit sMUnit)
        {
            DataGridViewRow row = new DataGridViewRow();
            DataGridViewTextBoxCell textCell;

            DataGridViewCheckAndTextCell checkCell = new DataGridViewCheckAndTextCell();
            checkCell.Value = sMUnit.Enabled;
            checkCell.Text = "Unit " + (sMUnit.Index + 1).ToString();

            row.Cells.Add(checkCell);

            DataGridViewComboBoxCell typeCell = new DataGridViewComboBoxCell();
            typeCell.FlatStyle = FlatStyle.Flat;
            // The populate helper returns the cell to use, so its result is reassigned.
            typeCell = SM.JalvirixSM.PopulateTypesComboBox(typeCell);
            typeCell.Value = SM.JalvirixSM.GetTypeTextFromIndex(sMUnit.Type);

            row.Cells.Add(typeCell);

            textCell = new DataGridViewTextBoxCell();
            textCell.Value = sMUnit.IndoorUnit.ToString();

            row.Cells.Add(textCell);

            textCell = new DataGridViewTextBoxCell();
            textCell.Value = sMUnit.OutdoorUnit.ToString();

            row.Cells.Add(textCell);

            typeCell = new DataGridViewComboBoxCell();
            typeCell.FlatStyle = FlatStyle.Flat;
            typeCell = SM.JalvirixSM.PopulateTempSensorComboBox(typeCell);
            typeCell.Value = SM.JalvirixSM.GetTempSensorTextFromIndex(sMUnit.TempSensor);

            row.Cells.Add(typeCell);
            typeCell.ReadOnly = !(sMUnit.Type == SmUnitType.EHS);

            if (sMUnit.Type != SmUnitType.EHS)
            {
                typeCell.Style.BackColor = SystemColors.Control;
            }
            else
            {
                typeCell.Style.BackColor = SystemColors.Window;
            }

            textCell = new DataGridViewTextBoxCell();
            textCell.Value = sMUnit.Description.ToString();

            row.Cells.Add(textCell);

            return row;

        }

        /// <summary>
        /// Only IU and OU are checked: the text must parse as an int within the inclusive range.
        /// For OU, "15" passes while "16" and "x" fail with error_validOU; every other column
        /// returns true.
        /// </summary>
        private bool IsValidCellValue(object newValue, int columnIndex, ref string errorMessage)
        {
            int intValue = 0;
            switch (columnIndex)
            {
                case COL_ENABLED:
                    return true;
                case COL_DESCRIPTION:
                    return true;
                case COL_TYPE:
                    return true;
                case COL_IU:
                    if (!int.TryParse(newValue.ToString(), out intValue) || intValue < IU_MIN || intValue > IU_MAX)
                    {
                        errorMessage = Resources.error_validIU;
                        return false;
                    }
                    return true;
                case COL_OU:
                    if (!int.TryParse(newValue.ToString(), out intValue) || intValue < OU_MIN || intValue > OU_MAX)
                    {
                        errorMessage = Resources.error_validOU;
                        return false;
                    }
                    return true;
                case COL_TEMP:
                    return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Each of the six named columns returns true, so ModifyUnit is raised for any of them and
        /// ModifyUnitNoUpdate only for other indexes.
        /// </summary>
        private bool RequiresRecreateSignals(int columnIndex)
        {
            switch (columnIndex)
            {
                case COL_ENABLED:
                    return true;
                case COL_IU:
                    return true;
                case COL_OU:
                    return true;
                case COL_TYPE:
                    return true;
                case COL_TEMP:
                    return true;
                case COL_DESCRIPTION:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Without comms it logs and warns. Otherwise a modal scan dialog runs, and if it reports
        /// changes, mode 0 replaces the list with default units and mode 1 merges scanned units
        /// into disabled slots. Both end by notifying the owner, rebuilding the grid and refreshing
        /// consumption.
        /// </summary>
        private void b_discoverUnits_Click(object sender, EventArgs e)
        {
            if (mComm == null)
            {
                SessionLog.WriteError(Properties.Resources.error_mCommNull);
                MetroMessageBox.Show(this, QuameTix.Properties.Resources.state_notConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                using (frmDiscoverSM f = new frmDiscoverSM(mComm))
                {
                    f.StartPosition = FormStartPosition.CenterParent;
                    f.ShowDialog();

                    if(f.NeedSaveChanges)
                    {
                        int mode = f.ExportMode;
                        switch(mode)
                        {
                            //Overwrite
                            case 0:
                                units = InitializeDefaultUnits();
                                for (int i = 0; i < f.ScannedUnits.Count; i++)
                                {
                                    // Scanned unit i is stored in slot i unchanged, its own Index
                                    // included, unlike mode 1 which sets Index to the slot.
                                    units[i] = f.ScannedUnits[i];
                                }
                                break;
                            //Empty slots
                            case 1:
                                foreach (SMUnit unit in f.ScannedUnits)
                                {
                                    //Check that it isn't previously assigned
                                    if (units.FindIndex(x => x.IndoorUnit == unit.IndoorUnit && x.OutdoorUnit == unit.OutdoorUnit && x.Type == unit.Type) == -1)
                                    {
                                        //Only look for unused units
                                        int emptyUnit = units.FindIndex(x => !x.Enabled);
                                        // A scanned unit with the same IU, OU and type as an
                                        // existing one is skipped; the rest go to the first
                                        // disabled slot, and when no disabled slot is left they
                                        // are dropped. Example: slots 0 and 1 enabled, slot 2
                                        // disabled, so a new unit is copied to slot 2 with Index
                                        // 2.
                                        if (emptyUnit != -1)
                                        {
                                            SMUnit tempUnit = new SMUnit(unit);
                                            tempUnit.Index = emptyUnit;
                                            units[emptyUnit] = tempUnit;
                                        }
                                    }
                                }
                                break;
                        }

                        InitializeUnits(units, new EventArgs());
                        FillUnitsTable();
                        if (_consFunction.Enabled)
                        {
                            _consFunction.GenerateAssignmentsList(units);
                            UpdateConsumptionTable();
                            UpdateConsumptionFunction(_consFunction, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns MAX_UNITS disabled units with Index 0 to 63, IU and OU 0, an empty description
        /// and type IU.
        /// </summary>
        private List<SMUnit> InitializeDefaultUnits()
        {
            List<SMUnit> defaultUnits = new List<SMUnit>();

            for (int i = 0; i < MAX_UNITS; i++)
            {
                SMUnit unit = new SMUnit();
                unit.Enabled = false;
                unit.Index = i;
                unit.IndoorUnit = 0;
                unit.OutdoorUnit = 0;
                unit.Description = "";
                unit.Type = SmUnitType.IU;

                defaultUnits.Add(unit);
            }
            return defaultUnits;
        }

        /// <summary>
        /// Raises the event only when not loading and the mode differs; the field is updated in
        /// every case, so a mode set while loading becomes the baseline.
        /// </summary>
        private void cb_temperatureMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!LoadingForm && temperatureMode != (SMTemperatureMode)cb_temperatureMode.SelectedIndex)
            {
                if (UpdateTemperatureMode != null)
                {
                    UpdateTemperatureMode((SMTemperatureMode)cb_temperatureMode.SelectedIndex, null);
                }
            }
            temperatureMode = (SMTemperatureMode)cb_temperatureMode.SelectedIndex;
        }

        /// <summary>
        /// If Checked changes here, CheckedChanged runs; with LoadingForm false it would regenerate
        /// assignments and report to the owner.
        /// </summary>
        internal void LoadConsumptionParams()
        {
            cb_enableConsumption.Checked = _consFunction.Enabled;

            if (_consFunction.Enabled)
            {
                InitizalizeConsumptionColumns();
                UpdateConsumptionTable();
            }
        }

        /// <summary>
        /// Setting SelectedIndex runs the combo handler when the index changes, which records
        /// temperatureMode; the enum value is used directly as the item index.
        /// </summary>
        internal void LoadGlobalParams(SMTemperatureMode tempMode, bool enableDSP)
        {
            cb_temperatureMode.SelectedIndex = (int)tempMode;
            cb_enableDsp.Checked = enableDSP;
        }

        internal void SetLabelInformationWMP(bool enabled)
        {
            lb_wmpTypes.Visible = enabled;
        }

        internal void EnableGlobalParams(bool enable)
        {
            p_globalParams.Visible = enable;
        }

        internal void EnableDualSetpoint(bool enable)
        {
            cb_enableDsp.Visible = enable;
        }

        internal void SetInternalProtocol(Internal_Protocol internalProtocol)
        {
            _internalProtocol = internalProtocol;
        }

        #region consProtocol

        private void cb_enableDsp_CheckedChanged(object sender, EventArgs e)
        {
            if (!LoadingForm)
            {
                if (UpdateEnableDualSetpoint != null)
                {
                    UpdateEnableDualSetpoint(cb_enableDsp.Checked, null);
                }
            }
        }

        /// <summary>
        /// Shows or hides the meter panel, stores the flag, regenerates assignments from the
        /// current units only when enabling, and reports the function in both cases.
        /// </summary>
        private void cb_enableConsumption_CheckedChanged(object sender, EventArgs e)
        {
            if (!LoadingForm)
            {
                p_consumptionFunc.Visible = cb_enableConsumption.Checked;
                _consFunction.Enabled = cb_enableConsumption.Checked;
                if (_consFunction.Enabled)
                {
                    _consFunction.GenerateAssignmentsList(units);
                    UpdateConsumptionTable();
                }
                UpdateConsumptionFunction(_consFunction, null);
            }
        }

        /// <summary>
        /// Acts only when LoadEnergyMeters has embedded the meter form, which is then the panel's
        /// child.
        /// </summary>
        internal void InitizalizeConsumptionColumns()
        {
            if (p_consumptionFunc.Controls.Count > 0)
            {
                _frmMeterAssignment.CreateColumns();
            }
        }

        /// <summary>
        /// Refills the meter form's grid, found by the name "dgv_consAssign" anywhere under the
        /// panel, with one row per assignment; the grid is disabled during the refill and enabled
        /// after. Nothing happens when no meter form was embedded.
        /// </summary>
        private void UpdateConsumptionTable()
        {
            if (p_consumptionFunc.Controls.Count > 0)
            {
                ((p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0]) as DataGridView).Enabled = false;
                ((p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0]) as DataGridView).Rows.Clear();
                foreach (MeterAssignment meterAssignment in _consFunction.Assignments)
                {
                    ((p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0]) as DataGridView).Rows.Add(
                        meterAssignment.GetAssignmentRow(External_Protocol.SM, _consFunction.Meters, _consFunction.InputMode));
                }
                ((p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0]) as DataGridView).Enabled = true;
            }
        }

        #endregion consProtocol
    }
}
