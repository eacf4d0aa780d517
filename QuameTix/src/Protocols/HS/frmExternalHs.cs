/*
 * Edits an HS/HI link: a table of indoor and outdoor units, the CSNET TCP settings, the working
 * mode, the temperature mode and an optional energy-meter assignment. Each edit becomes an event
 * for the host. Row i of dgv_units mirrors _units[i]: FillUnitsTable writes the rows from the
 * list, and each user edit is read back through SaveUnitInformation before any event is raised.
 * AutoChangeTable and LoadingForm mute the handlers while code sets values. SetConsumptionEnabled
 * must run before InitializeConsumption, and the unit list must be loaded before consumption is
 * switched on, because assignments are generated from it.
 */
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Forms;
using QuameTix.Forms.EnergyMeters;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using SelroTor;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace QuameTix.Protocols.HS
{
    /// <summary>
    /// Settings page for the HS/HI air-conditioning link, hosted inside another form (no border).
    /// It keeps its own copies of the unit list and the consumption function, and reports every
    /// change through events, so the host owns what is persisted.
    /// </summary>
    public class frmExternalHs : Form
    {
        /// <summary>
        /// Assigned only in LoadEnergyMeters, when consumption is licensed, and null otherwise.
        /// Other methods check whether p_consumptionFunc has children rather than testing this
        /// field.
        /// </summary>
        public frmMeterAssignment _frmMeterAssignment;

        #region VARIABLES

        /// <summary>
        /// The last mode the combo handler stored. It is compared with the new index so that
        /// UpdateTemperatureMode fires only on a real change. It starts at the enum's zero value.
        /// </summary>
        private HsTemperatureMode temperatureMode;

        /// <summary>
        /// Null until InitializeUnitsArray runs. Every handler indexes it with a grid row index, so
        /// its length and order must match the rows that FillUnitsTable wrote.
        /// </summary>
        private List<HsUnit> _units;

        private HsConfigMode _workingMode;
        private HiCsnetConfig _csnetConfig;
        /// <summary>
        /// Null until InitializeComms runs. The scan button refuses to open the discovery dialog
        /// while it is null.
        /// </summary>
        private V6CommObject _mComm;
        private ConsumptionFunction _consFunction;
        /// <summary>
        /// The license flag from SetConsumptionEnabled. It is separate from _consFunction.Enabled,
        /// which follows the user's checkbox.
        /// </summary>
        private bool _consumptionEnabled = false;

        private int maxUnits = 0;

        /// <summary>
        /// Set only around the refill in FillUnitsTable in this class. It is public, so the host
        /// can also mute CellValidated while it writes cells.
        /// </summary>
        public bool AutoChangeTable { get; set; }
        /// <summary>
        /// Nothing in this class sets it; the host raises it while loading values. While it is set,
        /// WorkingModeChanged does nothing and the temperature combo does not fire
        /// UpdateTemperatureMode.
        /// </summary>
        public bool LoadingForm { get; set; }
        /// <summary>
        /// Selects the Hitachi or Hisense rules: the numbering base for validation, the row format,
        /// the error texts, the assignment row format and the temperature label.
        /// </summary>
        private bool isHitachi = false;

        // Internal protocol info
        private Internal_Protocol _internalProtocol;

        /// <summary>
        /// The IU and OU limits apply after the brand offset is removed, so each range has 64
        /// addresses. The CSNET limits are inclusive and have no offset.
        /// </summary>
        private const int IU_MIN = 0, IU_MAX = 63, OU_MIN = 0, OU_MAX = 63, CSNET_MIN = 0, CSNET_MAX = 1024;
        /// <summary>
        /// These indices must match the order of the columns added in InitializeComponent: id,
        /// type, OU, IU, CSNET, description, PSC6RAD.
        /// </summary>
        private const int COL_ENABLED = 0, COL_TYPE = 1, COL_OU = 2, COL_IU = 3, COL_CSNET = 4, COL_DESCRIPTION = 5, COL_PSC6RAD = 6;

        /// <summary>
        /// Non-null only when the cells selected at mouse-down all share one column. It is cleared
        /// after a batch edit runs and when a cell fails validation.
        /// </summary>
        private DataGridViewSelectedCellCollection selected;
        #endregion

        #region EVENTS

        /// <summary>
        /// Runs after the constructor, so the grid columns from InitializeComponent already exist
        /// when the tooltips and styles are applied.
        /// </summary>
        private void frmExternalHS_Load(object sender, EventArgs e)
        {
            // Tab order
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();

            JalvirixAnalytics.TrackScreen(this.Name);
            // Double buffering to reduce flickering
            dgv_units.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dgv_units, true, null);
            SetCustomTooltips();
            SetOEMResources();
            // The label depends on isHitachi, so it reflects the brand known when the form loads.
            // A later InitializeLicense call with another brand does not refresh it.
            SetCustomLabels();
        }

        /// <summary>
        /// isHitachi is stored before InitializeComponent. Brand-dependent text is applied in the
        /// Load handler, not here.
        /// </summary>
        public frmExternalHs(bool isHitachi)
        {
            this.isHitachi = isHitachi;
            InitializeComponent();
        }

        /// <summary>
        /// The meter form is embedded only when consumption is licensed. Every check of
        /// p_consumptionFunc.Controls.Count elsewhere depends on that.
        /// </summary>
        private void LoadEnergyMeters()
        {
            if (_consumptionEnabled)
            {
                _frmMeterAssignment = new frmMeterAssignment(_consFunction);
                // A Form must stop being top-level before it can be added to another control's
                // Controls collection.
                _frmMeterAssignment.TopLevel = false;
                p_consumptionFunc.Controls.Add(_frmMeterAssignment);
                _frmMeterAssignment.SetExternalProtocol(isHitachi ? External_Protocol.HITACHI : External_Protocol.HISENSE);
                // Saves made in the meter form are passed on to the host through
                // FrmMeterAssignment_SaveMetersConfig.
                _frmMeterAssignment.SaveMetersConfig += FrmMeterAssignment_SaveMetersConfig;
                _frmMeterAssignment.Show();
                // The panel is shown only when the function is already on; otherwise the enable
                // checkbox opens it later.
                if (_consFunction.Enabled)
                {
                    p_consumptionFunc.Visible = true;
                }
            }
        }

        /// <summary>
        /// Setting Checked raises the checkbox handler, which already notifies the host and
        /// regenerates assignments, before the columns are created here.
        /// </summary>
        internal void LoadConsumptionParams()
        {
            // Assigning a value equal to the current one raises no CheckedChanged. In that case no
            // regeneration happens here, and only the column and table calls below run.
            cb_enableConsumption.Checked = _consFunction.Enabled;
            if (_consFunction.Enabled)
            {
                // The columns must exist before UpdateConsumptionTable adds rows to the assignment
                // grid.
                InitizalizeConsumptionColumns();
                UpdateConsumptionTable();
            }
        }

        private void FrmMeterAssignment_SaveMetersConfig(object sender, EventArgs e)
        {
            // Sends this form's copy of the consumption function to the host. The event arguments
            // are null, as in every UpdateConsumptionFunction call here.
            UpdateConsumptionFunction(_consFunction, null);
        }

        private void SetOEMResources()
        {
            // Both the row default style and the grid default style get the corporate colour, so
            // selected rows use it whichever style wins.
            dgv_units.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_units.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }
        private void SetCustomTooltips()
        {
            tt_hi.SetToolTip(b_discoverUnits, string.Format(QuameTix.Properties.Resources.hs_b_scanTooltip, JalvirixHs.GetHSHIName(isHitachi)));
            tt_hi.SetToolTip(cb_workingMode, Resources.tt_cb_workingMode);
            tt_hi.SetToolTip(tb_tcpIP, Resources.tt_tb_tcpIP);
            tt_hi.SetToolTip(nb_tcpPort, Resources.tt_nb_tcpPort);
            tt_hi.SetToolTip(nb_slaveNum, Resources.tt_nb_slaveNum);
            tt_hi.SetToolTip(nb_tcpTimeInterFrame, QuameTix.Protocols.MB.External.Resources.tt_mbm_nb_tcpTimeInterFrame);
            tt_hi.SetToolTip(nb_tcpRetryTimeout, QuameTix.Protocols.MB.External.Resources.tt_mbm_nb_tcpRetryTimeout);
            tt_hi.SetToolTip(nb_tcpConnTimeout, QuameTix.Protocols.MB.External.Resources.tt_mbm_nb_tcpConnTimeout);
            tt_hi.SetToolTip(nb_tcpRxTimeout, QuameTix.Protocols.MB.External.Resources.tt_mbm_nb_tcpRxTimeout);
            tt_hi.SetToolTip(nb_tcpTimeInterFrameSlave, QuameTix.Protocols.MB.External.Resources.tt_mbm_nb_tcpTimeInterFrameSlave);
            tt_hi.SetToolTip(b_discoverUnits, string.Format(QuameTix.Properties.Resources.hs_b_scanTooltip, JalvirixHs.GetHSHIName(isHitachi)));
            
            // The COL_ indices pick the columns, so these tooltips depend on the column order set
            // in InitializeComponent.
            dgv_units.Columns[COL_ENABLED].ToolTipText = QuameTix.Properties.Resources.sm_unitTooltip;
            dgv_units.Columns[COL_TYPE].ToolTipText = QuameTix.Properties.Resources.sm_typeTooltip;
            dgv_units.Columns[COL_IU].ToolTipText = QuameTix.Properties.Resources.sm_IUTooltip;
            dgv_units.Columns[COL_OU].ToolTipText = QuameTix.Properties.Resources.sm_OUTooltip;
            dgv_units.Columns[COL_DESCRIPTION].ToolTipText = QuameTix.Properties.Resources.sm_descriptionTooltip;
            dgv_units.Columns[COL_PSC6RAD].ToolTipText = Resources.tt_col_psc6rad;
        }

        private void SetCustomLabels()
        {
            lbl_temperature.Text = isHitachi ? Resources.temperature_Hitachi : Resources.temperature_Hisense;
        }

        /// <summary>
        /// Matches the signature of SetLabelProperties, so the method can pass itself to Invoke.
        /// </summary>
        private delegate void SetLabelPropertiesCallback(Label l, string text);
        /// <summary>
        /// Marshals the write to the UI thread, because license data may arrive from another
        /// thread.
        /// </summary>
        private void SetLabelProperties(Label l, string text)
        {
            if (l.InvokeRequired)
            {
                SetLabelPropertiesCallback d = new SetLabelPropertiesCallback(SetLabelProperties);
                // Invoke runs synchronously on the thread that owns the form. The re-entered call
                // sees InvokeRequired false and writes the text.
                Invoke(d, new object[] { l, text });
            }
            else
            {
                l.Text = text;
            }
        }

        /// <summary>
        /// Stores the connection that the scan dialog receives. It may be null, which the scan
        /// button handles.
        /// </summary>
        internal void InitializeComms(V6CommObject mComm)
        {
            _mComm = mComm;
        }

        /// <summary>
        /// Also overwrites isHitachi. A different brand changes the later validation and row
        /// formatting, but not the tooltips and label already set at load.
        /// </summary>
        internal void InitializeLicense(int maxUnits, bool isHitachi)
        {
            this.maxUnits = maxUnits;
            this.isHitachi = isHitachi;
            // -1 is shown as "-" instead of a unit count.
            if (maxUnits == -1)
            {
                // -1 is the only value shown as "-"; every other value, including 0, is shown as a
                // number.
                SetLabelProperties(l_availableUnits, "-");
            }
            else
            {
                SetLabelProperties(l_availableUnits, maxUnits.ToString());
            }
        }

        /// <summary>
        /// Only the form's list is replaced; the grid is not touched. FillUnitsTable must follow
        /// for the rows to show the new units.
        /// </summary>
        internal void InitializeUnitsArray(List<HsUnit> units)
        {
            // Deep copy the list to avoid undesired updates
            _units = new List<HsUnit>();
            foreach (HsUnit unit in units)
            {
                _units.Add(new HsUnit(unit));
            }
        }

        /// <summary>
        /// Setting the controls from code raises their change handlers. SelectedIndex raises
        /// WorkingModeChanged, which sends WorkingModeUpdate back to the host unless LoadingForm is
        /// set.
        /// </summary>
        internal void InitializeCsnetConfig(HsConfigMode workingMode, HiCsnetConfig csnetConfig)
        {
            _workingMode = workingMode;
            _csnetConfig = csnetConfig;
            // Any reload starts with the advanced TCP panel closed.
            cb_tcpAdvanced.Checked = false;    // Only advanced true when someone loses a configuration
            p_tcpAdvanced.Visible = false;   // Same as checked above

            // The enum value is used as the combo index, so the two items must stay in
            // HsConfigMode order.
            cb_workingMode.SelectedIndex = (int)workingMode;
            // Assigning text or values from code does not raise Validating or Validated, which
            // only follow a focus change. So CsnetUpdate is not sent back while loading.
            tb_tcpIP.Text = csnetConfig.IpAddress;
            nb_tcpPort.Value = csnetConfig.TcpPort;
            nb_slaveNum.Value = csnetConfig.Slave;

            nb_tcpTimeInterFrame.Value = csnetConfig.TimeInterFrame;
            nb_tcpRetryTimeout.Value = csnetConfig.RetryTimeout;
            nb_tcpConnTimeout.Value = csnetConfig.ConnTimeout;
            nb_tcpRxTimeout.Value = csnetConfig.RxTimeout;
            nb_tcpTimeInterFrameSlave.Value = csnetConfig.TimeSlaveChange;
        }

        /// <summary>
        /// LoadEnergyMeters reads _consumptionEnabled, so SetConsumptionEnabled must already have
        /// run for the meter form to be embedded.
        /// </summary>
        internal void InitializeConsumption(ConsumptionFunction consumptionFunc)
        {
            // Works on a copy; the host sees changes only through UpdateConsumptionFunction.
            _consFunction = new ConsumptionFunction(consumptionFunc);
            LoadEnergyMeters();
        }

        private void dgv_units_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            string errorMessage = "";
            // errorMessage is filled only when the check fails. It is passed by reference so the
            // message matches the brand and column that failed.
            if (!IsValidCellValue(e.FormattedValue, e.ColumnIndex, e.RowIndex, ref errorMessage))
            {
                // The entered chars are invalid
                // The validation fails as well: Mono ends the edit in CancelEdit and then keeps
                // the refused value unless the validation fails.
                e.Cancel = true;
                // The owner is the application's first open form, not this embedded page.
                MetroMessageBox.Show(Application.OpenForms[0], errorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Dropping the capture stops a refused value from being copied to the other
                // selected cells.
                selected = null;
                ((DataGridView)sender).CancelEdit();
                return;
            }
        }

        /// <summary>
        /// Skipped while AutoChangeTable is set, so rows written by FillUnitsTable are not reported
        /// back as user edits.
        /// </summary>
        private void dgv_units_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Each grid event is raised without a null check, so the host must attach handlers to
            // AddRemoveUnit, ModifyUnit and ModifyUnitNoUpdate before the user edits.
            if (!AutoChangeTable)
            {
                // The edited cell goes to CommonUtils.StoreEditedValue before the row is read back
                // into the unit.
                CommonUtils.StoreEditedValue(dgv_units[e.ColumnIndex, e.RowIndex]);
                //change the value in the editable units
                SaveUnitInformation(e.RowIndex);
                // Launch the corresponding event depending on the cell that was changed
                if (e.ColumnIndex == COL_ENABLED)
                {
                    // The enabled checkbox also adds or removes the unit, on top of the modify
                    // event below.
                    AddRemoveUnit(_units[e.RowIndex], new MyEventArgs(e.RowIndex, true, false));
                }

                // Columns that change a signal raise ModifyUnit; the others raise
                // ModifyUnitNoUpdate, so the host can skip rebuilding signals.
                if (RequiresRecreateSignals(e.ColumnIndex))
                {
                    // Did we modified something that changed a signal, or was harmless modification?
                    ModifyUnit(_units[e.RowIndex], new MyEventArgs(e.RowIndex, true));
                }
                else
                {
                    // Only PSC6RAD, or an unknown column index, takes this branch. For example,
                    // ticking PSC6RAD in row 2 sends ModifyUnitNoUpdate with the unit at index 2.
                    ModifyUnitNoUpdate(_units[e.RowIndex], new MyEventArgs(e.RowIndex));
                }

                // Meter assignments depend only on which units exist and on their outdoor and
                // indoor numbers. Editing other columns leaves the assignment table as it is.
                if (_consFunction.Enabled)
                {
                    // Regenerate first, then redraw the table, then notify, so the host receives
                    // the updated assignments.
                    if (e.ColumnIndex == COL_ENABLED || e.ColumnIndex == COL_IU || e.ColumnIndex == COL_OU)
                    {
                        _consFunction.GenerateAssignmentsList(_units);
                        UpdateConsumptionTable();
                        UpdateConsumptionFunction(_consFunction, null);
                    }
                }
            }
        }
     
        /// <summary>
        /// The grid's own cell tooltips are off in the designer, so one tooltip on the whole grid
        /// swaps its text per column. It is hidden first so the previous column's text does not
        /// stay shown.
        /// </summary>
        private void dgv_units_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Index -1 is the row header; only real columns have a tooltip.
            if (e.ColumnIndex != -1)
            {
                tt_hi.Hide(dgv_units);
                tt_hi.SetToolTip(dgv_units, dgv_units.Columns[e.ColumnIndex].ToolTipText);
            }
        }

        private void dgv_units_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != -1)
            {
                tt_hi.Hide(dgv_units);
            }
        }
        
        /// <summary>
        /// A tick is committed as it is clicked, which raises CellValidated: Mono raises no
        /// CurrentCellDirtyStateChanged for a check box.
        /// </summary>
        private void dgv_units_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only these two columns act as check boxes; every other column commits through normal
            // text editing.
            if (e.ColumnIndex == COL_ENABLED || e.ColumnIndex == COL_PSC6RAD)
            {
                dgv_units.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Applies one edit to every cell captured in `selected` at mouse-down, but only when the
        /// edited cell is in the same column as that capture. Checkbox columns get the inverse of
        /// the current cell's value, and the other columns get the text once it is committed.
        /// </summary>
        private void dgv_units_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Trace with rows 1, 3 and 5 selected in COL_ENABLED and row 1 unticked: the new value
            // is true, all three cells are set and read back, and lastCell is true only for the
            // third entry of the collection. That entry need not be the last row.
            if ((selected != null))
            {
                if (selected.Count > 1)
                {
                    //Multiple selected cells
                    if (selected[0].ColumnIndex == dgv_units.CurrentCell.ColumnIndex)
                    {
                        //Only if all are in the same column
                        // Text cells turn dirty on the first keystroke: wait for the committed value.
                        if (selected[0].ColumnIndex != COL_ENABLED && selected[0].ColumnIndex != COL_PSC6RAD && dgv_units.IsCurrentCellDirty)
                            return;
                        object newValue = null;
                        //Stop updates
                        StopUpdate(null, new MyEventArgs());
                        if (selected[0].ColumnIndex == COL_ENABLED || selected[0].ColumnIndex == COL_PSC6RAD)
                        {
                            //Checkbox column - get inverted value
                            if (Convert.ToBoolean(dgv_units.CurrentCell.Value))
                            {
                                newValue = false;
                            }
                            else
                            {
                                newValue = true;
                            }
                        }
                        else if (selected[0].ColumnIndex == COL_IU || selected[0].ColumnIndex == COL_OU || selected[0].ColumnIndex == COL_CSNET || selected[0].ColumnIndex == COL_TYPE || selected[0].ColumnIndex == COL_DESCRIPTION)
                        {
                            //Get current value
                            newValue = dgv_units.CurrentCell.Value;
                        }

                        for (int i = 0; i < selected.Count; i++)
                        {
                            //Change all values
                            selected[i].Value = newValue;
                            // The current cell is one of the selected cells, so it is set and read
                            // back like the others.
                            SaveUnitInformation(selected[i].RowIndex);
                            //Fire unchecking events where needed
                            if (selected[i].ColumnIndex == COL_ENABLED)
                            {
                                // Only the last cell of the batch passes true, where a single edit
                                // always passes true. This lets the host do the heavy work once
                                // per batch instead of once per row.
                                bool lastCell = (i == selected.Count - 1);
                                AddRemoveUnit(_units[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, lastCell, true));
                            }

                            if (RequiresRecreateSignals(selected[i].ColumnIndex))
                            {
                                bool lastCell = (i == selected.Count - 1);
                                ModifyUnit(_units[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, lastCell));
                            }
                            else
                            {
                                ModifyUnitNoUpdate(_units[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex));
                            }
                        }
                        // Clearing the capture makes the batch run once; further dirty-state
                        // changes on the same edit fall through until the next mouse-down.
                        selected = null;
                    }
                }
            }
        }

        /// <summary>
        /// Captures the selection before the edit begins. It is kept only if all selected cells
        /// share one column; a mixed selection clears it.
        /// </summary>
        private void dgv_units_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // With a single selected cell, the capture holds one cell. The dirty-state handler
            // needs more than one, so a single edit is reported only through CellValidated.
            if (dgv_units.SelectedCells.Count > 0)
            {
                //Multiple cells selected
                int previousCol = dgv_units.SelectedCells[0].ColumnIndex;
                foreach (DataGridViewCell cell in dgv_units.SelectedCells)
                {
                    //Check all to belong in the same column
                    if (previousCol != cell.ColumnIndex)
                    {
                        // -1 marks a mixed selection; it can never be a real column index here.
                        previousCol = -1;
                        break;
                    }
                }
                selected = (previousCol != -1) ? dgv_units.SelectedCells : null;
            }
            else
            {
                //Otherwise one cell selected
                selected = null;
            }
        }

        #endregion

        #region TABLE BUILDING METHODS
        /// <summary>
        /// Returns false instead of throwing when a row cannot be read back into its unit; callers
        /// go on with the unit unchanged.
        /// </summary>
        private bool SaveUnitInformation(int unitIndex)
        {
            try
            {
                // The row index must be valid for both the grid and _units. This holds only while
                // the rows were written from the list in the same order.
                _units[unitIndex].UpdateInfoFromRow(dgv_units.Rows[unitIndex], isHitachi);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The grid does not allow users to add rows, so after the refill the row count equals the
        /// unit count. The scan code relies on this when it sizes its default list.
        /// </summary>
        internal void FillUnitsTable()
        {
            // Set for the whole refill so CellValidated ignores the rows being added, and cleared
            // afterwards so user edits are reported again.
            AutoChangeTable = true;
            dgv_units.Rows.Clear();

            foreach (HsUnit unit in _units)
            {
                // GetMyRow must return the cells in column order, id first and PSC6RAD last, to
                // match the COL_ indices.
                dgv_units.Rows.Add(unit.GetMyRow(isHitachi));
            }

            AutoChangeTable = false;
        }

        /// <summary>
        /// FormattedValue is what the user typed. It is parsed as text, so non-numeric input fails
        /// TryParse and is refused for the IU, OU and CSNET columns. The other columns always pass.
        /// </summary>
        private bool IsValidCellValue(object newValue, int columnIndex, int rowIndex, ref string errorMessage)
        {
            int value = 0;
            int start;
            switch (columnIndex)
            {
                case COL_ENABLED:
                    //Checkbox, always true
                    return true;
                case COL_DESCRIPTION:
                    return true; //No validation needed.
                case COL_TYPE:
                    return true; //Type is always valid since comes from combobox
                case COL_IU:
                    start = (isHitachi) ? 0 : 1;
                    // Hisense numbers units from 1 and Hitachi from 0, so the start is subtracted
                    // before the range check: Hitachi accepts 0..63, Hisense 1..64. For example,
                    // Hisense 64 becomes 63 and passes, while Hisense 0 becomes -1 and fails.
                    if (!int.TryParse(newValue.ToString(), out value) || value - start < IU_MIN || value - start > IU_MAX)
                    {
                        if (isHitachi)
                            errorMessage = Resources.error_validIUHitachi;
                        else
                            errorMessage = Resources.error_validIUHisense;
                        return false;
                    }
                    return true;
                case COL_OU:
                    start = (isHitachi) ? 0 : 1;
                    // Same offset rule as the indoor unit: Hitachi 0..63, Hisense 1..64.
                    if (!int.TryParse(newValue.ToString(), out value) || value - start < OU_MIN || value - start > OU_MAX)
                    {
                        if (isHitachi)
                            errorMessage = Resources.error_validOUHitachi;
                        else
                            errorMessage = Resources.error_validOUHisense;
                        return false;
                    }
                    return true;
                case COL_CSNET:
                    // The CSNET value has no offset, so it must be 0..1024 inclusive.
                    if (!int.TryParse(newValue.ToString(), out value) || value < CSNET_MIN || value > CSNET_MAX)
                    {
                        errorMessage = Resources.error_validCsnet;
                        return false;
                    }
                    return true;
                case COL_PSC6RAD:
                    return true;
            }

            return true; //Nothing found
        }

        /// <summary>
        /// Every column except PSC6RAD needs signals recreated.
        /// </summary>
        private bool RequiresRecreateSignals(int columnIndex)
        {
            switch (columnIndex)
            {
                case COL_ENABLED:
                    return true;//Checkbox
                case COL_DESCRIPTION:
                    return true;//Description
                case COL_IU:
                    return true;//IU
                case COL_OU:
                    return true;//OU
                case COL_CSNET:
                    return true;//CSNET
                case COL_TYPE:
                    return true;//Type
                case COL_PSC6RAD:
                    return false;//PSC6RAD
            }
            // An index outside the seven columns counts as a change that needs no signal rebuild.
            return false;
        }

        #endregion

        /// <summary>
        /// The dialog gets the connection, the current row count and the brand. Its results are
        /// read after ShowDialog returns, and the using block disposes it afterwards.
        /// </summary>
        private void b_discoverUnits_Click(object sender, EventArgs e)
        {
            // Scanning needs a live connection object; without one the user is warned and nothing
            // changes.
            if (_mComm == null)
            {
                // Not connected: log the error and warn the user
                SessionLog.WriteError(QuameTix.Properties.Resources.error_mCommNull);
                MetroMessageBox.Show(this, QuameTix.Properties.Resources.state_notConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            using (var fd = new frmDiscoverHs(_mComm, dgv_units.RowCount, isHitachi))
            {
                fd.StartPosition = FormStartPosition.CenterParent;
                fd.ShowDialog();

                if (fd.saveChanges)
                {
                    // Only modes 0 and 1 change the list. Any other value leaves _units as it was,
                    // but the host is still notified and the grid is refilled.
                    int exportMode = fd.ExportMode;
                    switch (exportMode)
                    {
                        case 0:
                            // Full replace: the list is rebuilt as disabled defaults, one per
                            // current grid row, and then the first scanned units overwrite them by
                            // position. The list length stays equal to the grid row count.
                            _units = InitializeDefaultUnits(dgv_units.RowCount);
                            // Complete list of units received is expected between 0 and [max units in the list]
                            for (int i = 0; i < fd.ScannedUnits.Count; i++)
                            {
                                _units[i] = fd.ScannedUnits[i];
                            }
                            break;
                        case 1:
                            // Merge mode: a scanned unit whose indoor unit, outdoor unit and type
                            // already appear in the list is skipped. The others take the first
                            // disabled slot. When no slot is free, the unit is dropped without a
                            // message.
                            foreach (HsUnit unit in fd.ScannedUnits)
                            {
                                // For example, an enabled slot with IU 5, OU 1 and the same type
                                // as a scanned unit blocks that unit. A scanned unit with IU 6
                                // fills the first disabled slot. If the placed copy is itself
                                // disabled, that slot still counts as free for the next scanned
                                // unit.
                                if (_units.FindIndex(x => x.IndoorUnit == unit.IndoorUnit && x.OutdoorUnit == unit.OutdoorUnit && x.Type == unit.Type) == -1)
                                {
                                    //We will simulate the addition of the scanned units into free spaces of current units list
                                    int index = _units.FindIndex(x => x.Enabled == false);
                                    if (index != -1)
                                    {
                                        HsUnit u = new HsUnit(unit);
                                        // The copy takes the slot's position as its index, so
                                        // Index stays equal to its position in the list.
                                        u.Index = index;
                                        _units[index] = u;
                                    }
                                }
                            }
                            break;
                    }                    
                    // The host is told about the new list before the grid is refilled from it.
                    InitializeUnits(_units, new EventArgs());
                    FillUnitsTable();

                    // Assignments are rebuilt from the list after the grid has been refilled, in
                    // the same order as after a single edit.
                    if (_consFunction.Enabled)
                    {
                        _consFunction.GenerateAssignmentsList(_units);
                        UpdateConsumptionTable();
                        UpdateConsumptionFunction(_consFunction, null);
                    }
                }
            }
        }

        /// <summary>
        /// Default slot: disabled, indoor unit equal to the slot index, outdoor unit 0, undefined
        /// type. For example, a count of 3 gives indoor units 0, 1, 2.
        /// </summary>
        private List<HsUnit> InitializeDefaultUnits(int unitsCount)
        {
            List<HsUnit> defaultUnits = new List<HsUnit>();
            for (int index = 0; index < unitsCount; index++)
            {
                HsUnit u = new HsUnit();
                u.Enabled = false;
                // Index, IU and position are equal in each default slot, which matches the Index
                // rule kept by merge mode.
                u.Index = index;
                u.IndoorUnit = index;
                u.OutdoorUnit = 0;
                u.Description = "";
                u.Type = HsUnitType.NOT_DEF;

                defaultUnits.Add(u);
            }
            return defaultUnits;
        }

        #region GLOBAL PARAMS

        /// <summary>
        /// Sender conventions: InitializeUnits sends the unit list, the three unit events send the
        /// HsUnit at the row, CsnetUpdate sends the config, and UpdateTemperatureMode sends the new
        /// mode with null arguments.
        /// </summary>
        public event EventHandler InitializeUnits;
        public event EventHandler<MyEventArgs> AddRemoveUnit;
        public event EventHandler<MyEventArgs> ModifyUnit;
        public event EventHandler<MyEventArgs> CsnetUpdate;
        public event EventHandler<MyEventArgs> ModifyUnitNoUpdate;

        public event EventHandler<MyEventArgs> UpdateTemperatureMode;

        /// <summary>
        /// If LoadingForm is set, this only updates temperatureMode. For example, loading mode 1
        /// stores 1, and a later user choice of 1 raises nothing. Choosing the index that is
        /// already selected raises no change event at all.
        /// </summary>
        internal void LoadGlobalParams(HsTemperatureMode tempMode)
        {
            // The enum value is used as the combo index, so the item order must match
            // HsTemperatureMode.
            cb_temperatureMode.SelectedIndex = (int)tempMode;
        }

        private void cb_temperatureMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event fires only for a real change made outside form loading. The stored mode is
            // updated in every case, so a value set while loading does not fire later.
            if (!LoadingForm && (temperatureMode != (HsTemperatureMode)cb_temperatureMode.SelectedIndex))
                UpdateTemperatureMode((HsTemperatureMode)cb_temperatureMode.SelectedIndex, null);
            temperatureMode = (HsTemperatureMode)cb_temperatureMode.SelectedIndex;
        }

        /// <summary>
        /// The host is notified after assignments are regenerated. Turning the function off keeps
        /// the current assignment table as it is.
        /// </summary>
        private void cb_enableConsumption_CheckedChanged(object sender, EventArgs e)
        {
            // Turning the function off still notifies the host, now with Enabled false, so the
            // host learns that the function is off.
            p_consumptionFunc.Visible = cb_enableConsumption.Checked;
            _consFunction.Enabled = cb_enableConsumption.Checked;
            if (_consFunction.Enabled)
            {
                _consFunction.GenerateAssignmentsList(_units);
                UpdateConsumptionTable();
            }
            UpdateConsumptionFunction(_consFunction, null);
        }

        internal void InitizalizeConsumptionColumns()
        {
            // An empty panel means no meter form was embedded (consumption not licensed), so there
            // is nothing to set up.
            if (p_consumptionFunc.Controls.Count > 0)
            {
                // Columns are created inside the embedded meter form, which UpdateConsumptionTable
                // fills afterwards.
                _frmMeterAssignment.CreateColumns();
            }
        }

        /// <summary>
        /// The grid is disabled while rows are rebuilt, then enabled again. Rows use the Hitachi or
        /// Hisense format according to isHitachi.
        /// </summary>
        private void UpdateConsumptionTable()
        {
            // The assignment grid is found by name, searching the embedded meter form's children,
            // and the first match is used. Each assignment row is built from the function's meters
            // and input mode.
            if (p_consumptionFunc.Controls.Count > 0)
            {
                (p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0] as DataGridView).Enabled = false;
                (p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0] as DataGridView).Rows.Clear();
                foreach (MeterAssignment assignment in _consFunction.Assignments)
                {
                    if (isHitachi)
                        (p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0] as DataGridView).Rows.Add(assignment.GetAssignmentRow(External_Protocol.HITACHI, _consFunction.Meters, _consFunction.InputMode));
                    else
                        (p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0] as DataGridView).Rows.Add(assignment.GetAssignmentRow(External_Protocol.HISENSE, _consFunction.Meters, _consFunction.InputMode));
                }
                (p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0] as DataGridView).Enabled = true;
            }
        }

        internal void SetTemperatureModeVisible(bool visible)
        {
            // Shows or hides the whole temperature section, combo and labels together.
            p_globalParams.Visible = visible;
        }

        internal void SetConsumptionEnabled(bool status)
        {
            // Hides the consumption section and disables its checkbox when not licensed. The
            // stored flag only takes effect at the next InitializeConsumption.
            p_consumption.Visible = status;
            cb_enableConsumption.Enabled = status;
            _consumptionEnabled = status;
        }

        #endregion


        #region WORKING MODE (Combo)
        public event EventHandler<MyEventArgs> WorkingModeUpdate;
        public event EventHandler<MyEventArgs> StopUpdate;
        public event EventHandler<MyEventArgs> UpdateConsumptionFunction;

        /// <summary>
        /// CSNET shows the TCP settings and the CSNET column; HLINK shows scanning, the PSC6RAD
        /// column and the consumption panels. Consumption is never shown in CSNET mode.
        /// </summary>
        private void SetWorkingModeVisualization()
        {
            // Tcp Setings
            p_csnetConfig.Visible = (_workingMode == HsConfigMode.CSNET);

            // Scan A Config
            p_scan.Visible = _workingMode == HsConfigMode.HLINK;

            // Unchecking raises cb_tcpAdvanced_CheckedChanged, which hides the advanced TCP panel
            // together with the box.
            if (_workingMode != HsConfigMode.CSNET)
            {
                // Advanced in false by default when dont needed
                cb_tcpAdvanced.Checked = false;
            }

            // CSNET column
            col_unitCsnet.Visible = _workingMode == HsConfigMode.CSNET;

            // In HLINK the meter panel is made visible whatever the enable checkbox currently
            // holds.
            col_unitPsc6rad.Visible = _workingMode == HsConfigMode.HLINK;
            p_consumption.Visible = _workingMode == HsConfigMode.HLINK;
            p_consumptionFunc.Visible = _workingMode == HsConfigMode.HLINK;
        }

        internal void SetInternalProtocol(Internal_Protocol internalProtocol)
        {
            // Only stored here; no other member of this class reads it.
            _internalProtocol = internalProtocol;
        }

        private void cb_tcpAdvanced_CheckedChanged(object sender, EventArgs e)
        {
            // The advanced panel's visibility always follows the checkbox, including changes made
            // from code.
            p_tcpAdvanced.Visible = cb_tcpAdvanced.Checked;
        }

        private void SaveCsnetConfig()
        {
            // Every field is copied from its control, each decimal value cast to the config's
            // field type. The config is filled from the controls, never the other way round.
            _csnetConfig.IpAddress = tb_tcpIP.Text;
            _csnetConfig.TcpPort = (ushort)nb_tcpPort.Value;
            _csnetConfig.Slave = (ushort)nb_slaveNum.Value;
            _csnetConfig.TimeInterFrame = (int)nb_tcpTimeInterFrame.Value;
            _csnetConfig.RetryTimeout = (int)nb_tcpRetryTimeout.Value;
            _csnetConfig.ConnTimeout = (int)nb_tcpConnTimeout.Value;
            _csnetConfig.RxTimeout = (int)nb_tcpRxTimeout.Value;
            _csnetConfig.TimeSlaveChange = (int)nb_tcpTimeInterFrameSlave.Value;
        }

        /// <summary>
        /// Every TCP field shares this handler, so the whole config is copied from the controls and
        /// sent on any single change.
        /// </summary>
        private void CsnetParamValidated(object sender, EventArgs e)
        {
            // The config is filled before the event so the host reads the values that were just
            // entered.
            SaveCsnetConfig();
            if (CsnetUpdate != null)
                CsnetUpdate(_csnetConfig, new MyEventArgs());
        }

        private void WorkingModeChanged(object sender, EventArgs e)
        {
            if (!LoadingForm)
            {
                // Ignored while LoadingForm is set, so programmatic selection during setup does
                // not raise WorkingModeUpdate.
                _workingMode = (HsConfigMode)cb_workingMode.SelectedIndex;
                // The panels are updated before the host is told, so the layout already matches
                // when WorkingModeUpdate arrives.
                SetWorkingModeVisualization();
                if (WorkingModeUpdate != null)
                    WorkingModeUpdate(_workingMode, new MyEventArgs());
            }
        }

        /// <summary>
        /// With mode selection disabled, the scan panel stays visible and both mode-specific
        /// columns are hidden, whatever mode is passed.
        /// </summary>
        internal void SetWorkingModeEnabled(bool enabled, HsConfigMode workingMode = HsConfigMode.HLINK)
        {
            // For example, enabled false hides the mode and CSNET panels, shows the scan panel and
            // hides both mode-specific columns. Neither _workingMode nor the consumption panels
            // change here.
            p_modeConfig.Visible = enabled;
            p_csnetConfig.Visible = enabled ? workingMode == HsConfigMode.CSNET : false;
            p_scan.Visible = enabled ? workingMode == HsConfigMode.HLINK : true;
            col_unitCsnet.Visible = enabled ? workingMode == HsConfigMode.CSNET : false;
            col_unitPsc6rad.Visible = enabled ? workingMode == HsConfigMode.HLINK : false;
        }

        /// <summary>
        /// Cancelling keeps focus in the box, so Validated, and with it the CSNET update, runs only
        /// for an accepted address.
        /// </summary>
        private void tb_tcpIP_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The sender is cast to the project's text box type and its text is checked as an IP
            // address.
            if (!CommonUtils.ValidateIp((sender as JalvirixTextBox).Text))
            {
                MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
        }

        #endregion

        private void dgv_units_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Attaching any handler stops the grid from showing its own error dialog, so a bad
            // cell value is only logged.
            SessionLog.WriteError($"HS/HI table error: ", e.Exception);
        }

        #region DESIGNER

        /// <summary>
        /// Holds designer components such as the tooltip. Dispose releases it.
        /// </summary>
        protected internal System.ComponentModel.IContainer components;
        protected internal Panel panel2;
        protected internal JalvirixLabel label3;
        protected internal Panel panel1;
        protected internal JalvirixLabel label1;
        public NumericBoxEx nb_delayInterframe;
        public NumericBoxEx nb_ansTout;
        protected internal JalvirixLabel label6;
        protected internal JalvirixLabel label5;
        protected internal JalvirixButton b_discoverUnits;
        protected internal JalvirixLabel label2;
        /// <summary>
        /// Public, so other classes can reach the unit grid directly.
        /// </summary>
        public DataGridView dgv_units;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewCheckAndTextColumn dataGridViewCheckAndTextColumn1;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        protected internal Panel panel3;
        protected internal MetroFramework.Components.MetroToolTip tt_hi;
        protected internal JalvirixLabel label4;
        protected internal JalvirixLabel l_availableUnits;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private Panel p_globalParams;
        /// <summary>
        /// The temperature combo is public, and its item order must stay aligned with
        /// HsTemperatureMode.
        /// </summary>
        public ComboBoxEx cb_temperatureMode;
        private Panel panel4;
        private JalvirixLabel lbl_temperature;
        private JalvirixLabel metroLabel5;
        private NumericBoxEx nb_slaveNum;
        private JalvirixLabel label18;
        private JalvirixCheckBox cb_tcpAdvanced;
        protected internal Panel p_tcpAdvanced;
        private JalvirixLabel label29;
        private NumericBoxEx nb_tcpRxTimeout;
        private JalvirixLabel label30;
        private NumericBoxEx nb_tcpConnTimeout;
        private NumericBoxEx nb_tcpTimeInterFrame;
        private NumericBoxEx nb_tcpRetryTimeout;
        private JalvirixLabel label28;
        private JalvirixLabel label22;
        private JalvirixLabel l_tcpRxTimeout;
        private JalvirixLabel label19;
        private JalvirixLabel label26;
        private NumericBoxEx nb_tcpTimeInterFrameSlave;
        private JalvirixLabel label27;
        private JalvirixLabel label25;
        private JalvirixLabel label24;
        private NumericBoxEx nb_tcpPort;
        private JalvirixLabel label23;
        private JalvirixLabel label20;
        private Panel p_csnetConfig;
        protected internal JalvirixLabel intesisLabel1;
        private Panel panel5;
        /// <summary>
        /// The working-mode combo is public, and its two items must stay aligned with HsConfigMode.
        /// </summary>
        public ComboBoxEx cb_workingMode;
        private JalvirixLabel metroLabel9;
        private Panel p_modeConfig;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private JalvirixTextBox tb_tcpIP;
        private Panel p_scan;
        protected internal Panel panel6;
        private FlowLayoutPanel flowLayoutPanel1;
        protected internal JalvirixLabel intesisLabel2;
        protected internal Panel panel7;
        /// <summary>
        /// Added to the grid in the order id, type, OU, IU, CSNET, description, PSC6RAD. Reordering
        /// them breaks every COL_ index.
        /// </summary>
        private DataGridViewTextBoxColumn col_unitId;
        private DataGridViewTextBoxColumn col_unitType;
        private DataGridViewTextBoxColumn col_unitOu;
        private DataGridViewTextBoxColumn col_unitIu;
        private DataGridViewTextBoxColumn col_unitCsnet;
        private DataGridViewTextBoxColumn col_desc;
        private DataGridViewTextBoxColumn col_unitPsc6rad;
        private Panel p_consumption;
        private JalvirixCheckBox cb_enableConsumption;
        private Panel panel8;
        private JalvirixLabel metroLabel7;
        /// <summary>
        /// Holds the embedded meter form only when consumption is licensed. The checks on its child
        /// count rely on this.
        /// </summary>
        private Panel p_consumptionFunc;

        /// <summary>
        /// The base call disposes the child controls, including an embedded meter form.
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
        /// Builds the layout from the form's resources and wires every handler used above: grid
        /// events, both combo changes, the checkbox changes, the IP validation and each TCP box's
        /// Validated. The column and combo item orders set here define the COL_ indices and the
        /// enum-to-index mappings.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExternalHs));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            this.panel2 = new Panel();
            this.panel1 = new Panel();
            this.dgv_units = new DataGridView();
            this.col_unitId = new DataGridViewTextBoxColumn();
            this.col_unitType = new DataGridViewTextBoxColumn();
            this.col_unitOu = new DataGridViewTextBoxColumn();
            this.col_unitIu = new DataGridViewTextBoxColumn();
            this.col_unitCsnet = new DataGridViewTextBoxColumn();
            this.col_desc = new DataGridViewTextBoxColumn();
            this.col_unitPsc6rad = new DataGridViewTextBoxColumn();
            this.panel3 = new Panel();
            this.nb_delayInterframe = new NumericBoxEx();
            this.nb_ansTout = new NumericBoxEx();
            this.label6 = new JalvirixLabel();
            this.label5 = new JalvirixLabel();
            this.label3 = new JalvirixLabel();
            this.tt_hi = new MetroFramework.Components.MetroToolTip();
            this.p_tcpAdvanced = new Panel();
            this.label29 = new JalvirixLabel();
            this.nb_tcpRxTimeout = new NumericBoxEx();
            this.label30 = new JalvirixLabel();
            this.nb_tcpConnTimeout = new NumericBoxEx();
            this.nb_tcpTimeInterFrame = new NumericBoxEx();
            this.nb_tcpRetryTimeout = new NumericBoxEx();
            this.label22 = new JalvirixLabel();
            this.label28 = new JalvirixLabel();
            this.l_tcpRxTimeout = new JalvirixLabel();
            this.nb_tcpTimeInterFrameSlave = new NumericBoxEx();
            this.label27 = new JalvirixLabel();
            this.label25 = new JalvirixLabel();
            this.label26 = new JalvirixLabel();
            this.label19 = new JalvirixLabel();
            this.label24 = new JalvirixLabel();
            this.p_modeConfig = new Panel();
            this.cb_workingMode = new ComboBoxEx();
            this.intesisLabel1 = new JalvirixLabel();
            this.metroLabel9 = new JalvirixLabel();
            this.panel4 = new Panel();
            this.p_csnetConfig = new Panel();
            this.nb_slaveNum = new NumericBoxEx();
            this.label20 = new JalvirixLabel();
            this.tb_tcpIP = new JalvirixTextBox();
            this.label18 = new JalvirixLabel();
            this.cb_tcpAdvanced = new JalvirixCheckBox();
            this.label23 = new JalvirixLabel();
            this.nb_tcpPort = new NumericBoxEx();
            this.panel5 = new Panel();
            this.l_availableUnits = new JalvirixLabel();
            this.label4 = new JalvirixLabel();
            this.label1 = new JalvirixLabel();
            this.p_scan = new Panel();
            this.intesisLabel2 = new JalvirixLabel();
            this.panel7 = new Panel();
            this.b_discoverUnits = new JalvirixButton();
            this.label2 = new JalvirixLabel();
            this.p_globalParams = new Panel();
            this.panel6 = new Panel();
            this.cb_temperatureMode = new ComboBoxEx();
            this.lbl_temperature = new JalvirixLabel();
            this.metroLabel5 = new JalvirixLabel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.p_consumption = new Panel();
            this.cb_enableConsumption = new JalvirixCheckBox();
            this.panel8 = new Panel();
            this.metroLabel7 = new JalvirixLabel();
            this.p_consumptionFunc = new Panel();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new DataGridViewTextBoxColumn();
            this.dataGridViewCheckAndTextColumn1 = new DataGridViewCheckAndTextColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_units)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_delayInterframe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ansTout)).BeginInit();
            this.p_tcpAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpRxTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpConnTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpTimeInterFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpRetryTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpTimeInterFrameSlave)).BeginInit();
            this.p_modeConfig.SuspendLayout();
            this.p_csnetConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_slaveNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpPort)).BeginInit();
            this.panel5.SuspendLayout();
            this.p_scan.SuspendLayout();
            this.p_globalParams.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.p_consumption.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.LightGray;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // dgv_units
            // 
            this.dgv_units.AllowUserToAddRows = false;
            this.dgv_units.AllowUserToDeleteRows = false;
            this.dgv_units.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgv_units, "dgv_units");
            this.dgv_units.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_units.BackgroundColor = Color.White;
            this.dgv_units.BorderStyle = BorderStyle.Fixed3D;
            this.dgv_units.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_units.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = Color.Black;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dgv_units.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_units.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_units.Columns.AddRange(new DataGridViewColumn[] {
            this.col_unitId,
            this.col_unitType,
            this.col_unitOu,
            this.col_unitIu,
            this.col_unitCsnet,
            this.col_desc,
            this.col_unitPsc6rad});
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Segoe UI", 8F);
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(50, 100, 200);
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.dgv_units.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_units.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dgv_units.EnableHeadersVisualStyles = false;
            this.dgv_units.GridColor = SystemColors.ControlLight;
            this.dgv_units.Name = "dgv_units";
            this.dgv_units.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.White;
            dataGridViewCellStyle3.Font = new Font("Segoe UI", 8.25F);
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = Color.Black;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.dgv_units.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_units.RowHeadersVisible = false;
            this.dgv_units.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dgv_units.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgv_units.RowTemplate.Height = 25;
            this.dgv_units.ShowCellToolTips = false;
            this.dgv_units.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dgv_units_CellMouseDown);
            this.dgv_units.CellMouseEnter += new DataGridViewCellEventHandler(this.dgv_units_CellMouseEnter);
            this.dgv_units.CellMouseLeave += new DataGridViewCellEventHandler(this.dgv_units_CellMouseLeave);
            this.dgv_units.CellContentClick += new DataGridViewCellEventHandler(this.dgv_units_CellContentClick);
            this.dgv_units.CellValidated += new DataGridViewCellEventHandler(this.dgv_units_CellValidated);
            this.dgv_units.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgv_units_CellValidating);
            this.dgv_units.CurrentCellDirtyStateChanged += new EventHandler(this.dgv_units_CurrentCellDirtyStateChanged);
            this.dgv_units.DataError += new DataGridViewDataErrorEventHandler(this.dgv_units_DataError);
            // 
            // col_unitId
            // 
            this.col_unitId.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_unitId, "col_unitId");
            this.col_unitId.Name = "col_unitId";
            this.col_unitId.Resizable = DataGridViewTriState.False;
            this.col_unitId.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // col_unitType
            // 
            this.col_unitType.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_unitType, "col_unitType");
            this.col_unitType.Name = "col_unitType";
            this.col_unitType.ReadOnly = true;
            this.col_unitType.Resizable = DataGridViewTriState.False;
            this.col_unitType.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // col_unitOu
            // 
            this.col_unitOu.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_unitOu, "col_unitOu");
            this.col_unitOu.Name = "col_unitOu";
            this.col_unitOu.Resizable = DataGridViewTriState.False;
            this.col_unitOu.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // col_unitIu
            // 
            this.col_unitIu.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_unitIu, "col_unitIu");
            this.col_unitIu.Name = "col_unitIu";
            this.col_unitIu.Resizable = DataGridViewTriState.False;
            this.col_unitIu.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // col_unitCsnet
            // 
            resources.ApplyResources(this.col_unitCsnet, "col_unitCsnet");
            this.col_unitCsnet.Name = "col_unitCsnet";
            // 
            // col_desc
            // 
            this.col_desc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.col_desc, "col_desc");
            this.col_desc.Name = "col_desc";
            this.col_desc.Resizable = DataGridViewTriState.False;
            this.col_desc.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // col_unitPsc6rad
            // 
            this.col_unitPsc6rad.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_unitPsc6rad, "col_unitPsc6rad");
            this.col_unitPsc6rad.Name = "col_unitPsc6rad";
            this.col_unitPsc6rad.Resizable = DataGridViewTriState.False;
            this.col_unitPsc6rad.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.nb_delayInterframe);
            this.panel3.Controls.Add(this.nb_ansTout);
            this.panel3.Controls.Add(this.label6);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Controls.Add(this.panel2);
            this.panel3.Controls.Add(this.label3);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // nb_delayInterframe
            // 
            resources.ApplyResources(this.nb_delayInterframe, "nb_delayInterframe");
            this.nb_delayInterframe.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_delayInterframe.Maximum = new decimal(new int[] { 2500, 0, 0, 0 });
            this.nb_delayInterframe.Name = "nb_delayInterframe";
            this.nb_delayInterframe.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // nb_ansTout
            // 
            resources.ApplyResources(this.nb_ansTout, "nb_ansTout");
            this.nb_ansTout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_ansTout.Maximum = new decimal(new int[] { 2500, 0, 0, 0 });
            this.nb_ansTout.Name = "nb_ansTout";
            this.nb_ansTout.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = Color.DimGray;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label3.Name = "label3";
            // 
            // tt_hi
            // 
            this.tt_hi.Style = MetroColorStyle.Teal;
            this.tt_hi.StyleManager = null;
            this.tt_hi.Theme = MetroThemeStyle.Light;
            // 
            // p_tcpAdvanced
            // 
            this.p_tcpAdvanced.Controls.Add(this.label29);
            this.p_tcpAdvanced.Controls.Add(this.nb_tcpRxTimeout);
            this.p_tcpAdvanced.Controls.Add(this.label30);
            this.p_tcpAdvanced.Controls.Add(this.nb_tcpConnTimeout);
            this.p_tcpAdvanced.Controls.Add(this.nb_tcpTimeInterFrame);
            this.p_tcpAdvanced.Controls.Add(this.nb_tcpRetryTimeout);
            this.p_tcpAdvanced.Controls.Add(this.label22);
            this.p_tcpAdvanced.Controls.Add(this.label28);
            this.p_tcpAdvanced.Controls.Add(this.l_tcpRxTimeout);
            this.p_tcpAdvanced.Controls.Add(this.nb_tcpTimeInterFrameSlave);
            this.p_tcpAdvanced.Controls.Add(this.label27);
            this.p_tcpAdvanced.Controls.Add(this.label25);
            this.p_tcpAdvanced.Controls.Add(this.label26);
            this.p_tcpAdvanced.Controls.Add(this.label19);
            this.p_tcpAdvanced.Controls.Add(this.label24);
            resources.ApplyResources(this.p_tcpAdvanced, "p_tcpAdvanced");
            this.p_tcpAdvanced.Name = "p_tcpAdvanced";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.ForeColor = Color.Black;
            this.label29.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label29.Name = "label29";
            // 
            // nb_tcpRxTimeout
            // 
            resources.ApplyResources(this.nb_tcpRxTimeout, "nb_tcpRxTimeout");
            this.nb_tcpRxTimeout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_tcpRxTimeout.Maximum = new decimal(new int[] { 30000, 0, 0, 0 });
            this.nb_tcpRxTimeout.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nb_tcpRxTimeout.Name = "nb_tcpRxTimeout";
            this.nb_tcpRxTimeout.Value = new decimal(new int[] { 5000, 0, 0, 0 });
            this.nb_tcpRxTimeout.Validated += new EventHandler(this.CsnetParamValidated);
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.ForeColor = Color.Black;
            this.label30.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label30.Name = "label30";
            // 
            // nb_tcpConnTimeout
            // 
            resources.ApplyResources(this.nb_tcpConnTimeout, "nb_tcpConnTimeout");
            this.nb_tcpConnTimeout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_tcpConnTimeout.Maximum = new decimal(new int[] { 30000, 0, 0, 0 });
            this.nb_tcpConnTimeout.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nb_tcpConnTimeout.Name = "nb_tcpConnTimeout";
            this.nb_tcpConnTimeout.Value = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nb_tcpConnTimeout.Validated += new EventHandler(this.CsnetParamValidated);
            // 
            // nb_tcpTimeInterFrame
            // 
            resources.ApplyResources(this.nb_tcpTimeInterFrame, "nb_tcpTimeInterFrame");
            this.nb_tcpTimeInterFrame.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_tcpTimeInterFrame.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nb_tcpTimeInterFrame.Name = "nb_tcpTimeInterFrame";
            this.nb_tcpTimeInterFrame.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.nb_tcpTimeInterFrame.Validated += new EventHandler(this.CsnetParamValidated);
            // 
            // nb_tcpRetryTimeout
            // 
            resources.ApplyResources(this.nb_tcpRetryTimeout, "nb_tcpRetryTimeout");
            this.nb_tcpRetryTimeout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_tcpRetryTimeout.Maximum = new decimal(new int[] { 30000, 0, 0, 0 });
            this.nb_tcpRetryTimeout.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nb_tcpRetryTimeout.Name = "nb_tcpRetryTimeout";
            this.nb_tcpRetryTimeout.Value = new decimal(new int[] { 5000, 0, 0, 0 });
            this.nb_tcpRetryTimeout.Validated += new EventHandler(this.CsnetParamValidated);
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.ForeColor = Color.Black;
            this.label22.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label22.Name = "label22";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.ForeColor = Color.Black;
            this.label28.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label28.Name = "label28";
            // 
            // l_tcpRxTimeout
            // 
            resources.ApplyResources(this.l_tcpRxTimeout, "l_tcpRxTimeout");
            this.l_tcpRxTimeout.ForeColor = Color.Black;
            this.l_tcpRxTimeout.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_tcpRxTimeout.Name = "l_tcpRxTimeout";
            // 
            // nb_tcpTimeInterFrameSlave
            // 
            resources.ApplyResources(this.nb_tcpTimeInterFrameSlave, "nb_tcpTimeInterFrameSlave");
            this.nb_tcpTimeInterFrameSlave.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_tcpTimeInterFrameSlave.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nb_tcpTimeInterFrameSlave.Name = "nb_tcpTimeInterFrameSlave";
            this.nb_tcpTimeInterFrameSlave.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.nb_tcpTimeInterFrameSlave.Validated += new EventHandler(this.CsnetParamValidated);
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.ForeColor = Color.Black;
            this.label27.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label27.Name = "label27";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.ForeColor = Color.Black;
            this.label25.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label25.Name = "label25";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.ForeColor = Color.Black;
            this.label26.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label26.Name = "label26";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.ForeColor = Color.Black;
            this.label19.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label19.Name = "label19";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.ForeColor = Color.Black;
            this.label24.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label24.Name = "label24";
            // 
            // p_modeConfig
            // 
            this.p_modeConfig.Controls.Add(this.cb_workingMode);
            this.p_modeConfig.Controls.Add(this.intesisLabel1);
            this.p_modeConfig.Controls.Add(this.metroLabel9);
            this.p_modeConfig.Controls.Add(this.panel4);
            resources.ApplyResources(this.p_modeConfig, "p_modeConfig");
            this.p_modeConfig.Name = "p_modeConfig";
            // 
            // cb_workingMode
            // 
            this.cb_workingMode.BackColor = Color.White;
            this.cb_workingMode.DrawMode = DrawMode.OwnerDrawFixed;
            this.cb_workingMode.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_workingMode, "cb_workingMode");
            this.cb_workingMode.FormattingEnabled = true;
            this.cb_workingMode.GreyedBackColor = false;
            this.cb_workingMode.Items.AddRange(new object[] {
            resources.GetString("cb_workingMode.Items"),
            resources.GetString("cb_workingMode.Items1")});
            this.cb_workingMode.Name = "cb_workingMode";
            this.cb_workingMode.SelectedIndexChanged += new EventHandler(this.WorkingModeChanged);
            // 
            // intesisLabel1
            // 
            resources.ApplyResources(this.intesisLabel1, "intesisLabel1");
            this.intesisLabel1.ForeColor = Color.DimGray;
            this.intesisLabel1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.intesisLabel1.Name = "intesisLabel1";
            // 
            // metroLabel9
            // 
            resources.ApplyResources(this.metroLabel9, "metroLabel9");
            this.metroLabel9.ForeColor = Color.Black;
            this.metroLabel9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel9.Name = "metroLabel9";
            // 
            // panel4
            // 
            this.panel4.BackColor = Color.LightGray;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // p_csnetConfig
            // 
            this.p_csnetConfig.Controls.Add(this.nb_slaveNum);
            this.p_csnetConfig.Controls.Add(this.label20);
            this.p_csnetConfig.Controls.Add(this.tb_tcpIP);
            this.p_csnetConfig.Controls.Add(this.label18);
            this.p_csnetConfig.Controls.Add(this.cb_tcpAdvanced);
            this.p_csnetConfig.Controls.Add(this.label23);
            this.p_csnetConfig.Controls.Add(this.nb_tcpPort);
            resources.ApplyResources(this.p_csnetConfig, "p_csnetConfig");
            this.p_csnetConfig.Name = "p_csnetConfig";
            // 
            // nb_slaveNum
            // 
            resources.ApplyResources(this.nb_slaveNum, "nb_slaveNum");
            this.nb_slaveNum.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_slaveNum.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nb_slaveNum.Name = "nb_slaveNum";
            this.nb_slaveNum.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_slaveNum.Validated += new EventHandler(this.CsnetParamValidated);
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.ForeColor = Color.Black;
            this.label20.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label20.Name = "label20";
            // 
            // tb_tcpIP
            // 
            resources.ApplyResources(this.tb_tcpIP, "tb_tcpIP");
            this.tb_tcpIP.ForeColor = Color.FromArgb(0, 0, 0);
            this.tb_tcpIP.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_tcpIP.Name = "tb_tcpIP";
            this.tb_tcpIP.Validating += new System.ComponentModel.CancelEventHandler(this.tb_tcpIP_Validating);
            this.tb_tcpIP.Validated += new EventHandler(this.CsnetParamValidated);
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.ForeColor = Color.Black;
            this.label18.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label18.Name = "label18";
            // 
            // cb_tcpAdvanced
            // 
            resources.ApplyResources(this.cb_tcpAdvanced, "cb_tcpAdvanced");
            this.cb_tcpAdvanced.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_tcpAdvanced.Name = "cb_tcpAdvanced";
            this.cb_tcpAdvanced.CheckedChanged += new EventHandler(this.cb_tcpAdvanced_CheckedChanged);
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.ForeColor = Color.Black;
            this.label23.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label23.Name = "label23";
            // 
            // nb_tcpPort
            // 
            resources.ApplyResources(this.nb_tcpPort, "nb_tcpPort");
            this.nb_tcpPort.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_tcpPort.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nb_tcpPort.Name = "nb_tcpPort";
            this.nb_tcpPort.Validated += new EventHandler(this.CsnetParamValidated);
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.l_availableUnits);
            this.panel5.Controls.Add(this.label4);
            this.panel5.Controls.Add(this.dgv_units);
            this.panel5.Controls.Add(this.label1);
            this.panel5.Controls.Add(this.panel1);
            this.panel5.Name = "panel5";
            // 
            // l_availableUnits
            // 
            resources.ApplyResources(this.l_availableUnits, "l_availableUnits");
            this.l_availableUnits.ForeColor = Color.Black;
            this.l_availableUnits.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_availableUnits.Name = "l_availableUnits";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = Color.Black;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = Color.DimGray;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            // 
            // p_scan
            // 
            this.p_scan.Controls.Add(this.intesisLabel2);
            this.p_scan.Controls.Add(this.panel7);
            this.p_scan.Controls.Add(this.b_discoverUnits);
            this.p_scan.Controls.Add(this.label2);
            resources.ApplyResources(this.p_scan, "p_scan");
            this.p_scan.Name = "p_scan";
            // 
            // intesisLabel2
            // 
            resources.ApplyResources(this.intesisLabel2, "intesisLabel2");
            this.intesisLabel2.ForeColor = Color.DimGray;
            this.intesisLabel2.JalvirixStyle = JalvirixLabelStyle.Title;
            this.intesisLabel2.Name = "intesisLabel2";
            // 
            // panel7
            // 
            this.panel7.BackColor = Color.LightGray;
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // b_discoverUnits
            // 
            this.b_discoverUnits.BackColor = Color.FromArgb(224, 236, 224);
            this.b_discoverUnits.ForeColor = Color.DimGray;
            this.b_discoverUnits.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_discoverUnits, "b_discoverUnits");
            this.b_discoverUnits.Name = "b_discoverUnits";
            this.b_discoverUnits.UseVisualStyleBackColor = false;
            this.b_discoverUnits.Click += new EventHandler(this.b_discoverUnits_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            // 
            // p_globalParams
            // 
            this.p_globalParams.Controls.Add(this.panel6);
            this.p_globalParams.Controls.Add(this.cb_temperatureMode);
            this.p_globalParams.Controls.Add(this.lbl_temperature);
            this.p_globalParams.Controls.Add(this.metroLabel5);
            resources.ApplyResources(this.p_globalParams, "p_globalParams");
            this.p_globalParams.Name = "p_globalParams";
            // 
            // panel6
            // 
            this.panel6.BackColor = Color.LightGray;
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // cb_temperatureMode
            // 
            this.cb_temperatureMode.BackColor = Color.White;
            this.cb_temperatureMode.DrawMode = DrawMode.OwnerDrawFixed;
            this.cb_temperatureMode.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_temperatureMode, "cb_temperatureMode");
            this.cb_temperatureMode.FormattingEnabled = true;
            this.cb_temperatureMode.GreyedBackColor = false;
            this.cb_temperatureMode.Items.AddRange(new object[] {
            resources.GetString("cb_temperatureMode.Items"),
            resources.GetString("cb_temperatureMode.Items1")});
            this.cb_temperatureMode.Name = "cb_temperatureMode";
            this.cb_temperatureMode.SelectedIndexChanged += new EventHandler(this.cb_temperatureMode_SelectedIndexChanged);
            // 
            // lbl_temperature
            // 
            resources.ApplyResources(this.lbl_temperature, "lbl_temperature");
            this.lbl_temperature.ForeColor = Color.Black;
            this.lbl_temperature.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lbl_temperature.Name = "lbl_temperature";
            // 
            // metroLabel5
            // 
            resources.ApplyResources(this.metroLabel5, "metroLabel5");
            this.metroLabel5.ForeColor = Color.DimGray;
            this.metroLabel5.JalvirixStyle = JalvirixLabelStyle.Title;
            this.metroLabel5.Name = "metroLabel5";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.p_modeConfig);
            this.flowLayoutPanel1.Controls.Add(this.p_csnetConfig);
            this.flowLayoutPanel1.Controls.Add(this.p_tcpAdvanced);
            this.flowLayoutPanel1.Controls.Add(this.p_scan);
            this.flowLayoutPanel1.Controls.Add(this.panel5);
            this.flowLayoutPanel1.Controls.Add(this.p_globalParams);
            this.flowLayoutPanel1.Controls.Add(this.panel3);
            this.flowLayoutPanel1.Controls.Add(this.p_consumption);
            this.flowLayoutPanel1.Controls.Add(this.p_consumptionFunc);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // p_consumption
            // 
            this.p_consumption.Controls.Add(this.cb_enableConsumption);
            this.p_consumption.Controls.Add(this.panel8);
            this.p_consumption.Controls.Add(this.metroLabel7);
            resources.ApplyResources(this.p_consumption, "p_consumption");
            this.p_consumption.Name = "p_consumption";
            // 
            // cb_enableConsumption
            // 
            resources.ApplyResources(this.cb_enableConsumption, "cb_enableConsumption");
            this.cb_enableConsumption.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_enableConsumption.Name = "cb_enableConsumption";
            this.cb_enableConsumption.CheckedChanged += new EventHandler(this.cb_enableConsumption_CheckedChanged);
            // 
            // panel8
            // 
            this.panel8.BackColor = Color.LightGray;
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // metroLabel7
            // 
            resources.ApplyResources(this.metroLabel7, "metroLabel7");
            this.metroLabel7.ForeColor = Color.DimGray;
            this.metroLabel7.JalvirixStyle = JalvirixLabelStyle.Title;
            this.metroLabel7.Name = "metroLabel7";
            // 
            // p_consumptionFunc
            // 
            resources.ApplyResources(this.p_consumptionFunc, "p_consumptionFunc");
            this.p_consumptionFunc.Name = "p_consumptionFunc";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Resizable = DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Resizable = DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Resizable = DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn3.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Resizable = DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn4.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.Resizable = DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn5.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.Resizable = DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn6.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewCheckAndTextColumn1
            // 
            this.dataGridViewCheckAndTextColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewCheckAndTextColumn1, "dataGridViewCheckAndTextColumn1");
            this.dataGridViewCheckAndTextColumn1.Name = "dataGridViewCheckAndTextColumn1";
            this.dataGridViewCheckAndTextColumn1.Resizable = DataGridViewTriState.True;
            // 
            // frmExternalHs
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.White;
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmExternalHs";
            this.Load += new EventHandler(this.frmExternalHS_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_units)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_delayInterframe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ansTout)).EndInit();
            this.p_tcpAdvanced.ResumeLayout(false);
            this.p_tcpAdvanced.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpRxTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpConnTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpTimeInterFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpRetryTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpTimeInterFrameSlave)).EndInit();
            this.p_modeConfig.ResumeLayout(false);
            this.p_modeConfig.PerformLayout();
            this.p_csnetConfig.ResumeLayout(false);
            this.p_csnetConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_slaveNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpPort)).EndInit();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.p_scan.ResumeLayout(false);
            this.p_scan.PerformLayout();
            this.p_globalParams.ResumeLayout(false);
            this.p_globalParams.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.p_consumption.ResumeLayout(false);
            this.p_consumption.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
