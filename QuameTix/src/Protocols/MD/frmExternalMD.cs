/*
 * Edits the MD side of a gateway configuration: a tree of lines, a grid of units for the selected
 * line, a temperature mode and an optional consumption function hosted in an embedded meter form.
 * The host fills the form through the internal initializers. SetConsumptionEnabled must come
 * before InitializeConsumption, because LoadEnergyMeters reads the flag it sets.
 * InitializeLinesArray must come before FillLinesTreeView, and selecting the first node then fills
 * the grid. User edits are written back into the private copies in _lines and _consFunction, then
 * reported through the public events, which are raised with Invoke. Handlers must therefore be
 * attached before the user can edit.
 */
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Forms.EnergyMeters;
using QuameTix.Properties;
using QuameTix.Protocols.MD.Models;
using SelroTor;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace QuameTix.Protocols.MD
{
    public partial class frmExternalMD : Form
    {
        #region Properties
        /// <summary>
        /// Set by FillUnitsTable while it rebuilds the rows, so the grid and tree handlers ignore
        /// those changes made by code instead of echoing them as user edits.
        /// </summary>
        public bool AutoChangeTable { get; set; }
        /// <summary>
        /// While true, the cell, check, temperature and consumption handlers raise no events;
        /// cb_temperatureMode_SelectedIndexChanged still records the mode.
        /// </summary>
        public bool LoadingForm { get; set; }

        /// <summary>
        /// Created only by LoadEnergyMeters, and only when consumption is enabled; it lives inside
        /// p_consumptionFunc as a child form.
        /// </summary>
        public frmMeterAssignment _frmMeterAssignment;
        #endregion

        #region Constants
        private const int MAX_UNITS = 128;
        #endregion

        #region Globals MD
        /// <summary>
        /// Last known mode, compared in cb_temperatureMode_SelectedIndexChanged so
        /// UpdateTemperatureMode is raised only on a real change.
        /// </summary>
        private MdTemperatureMode _temperatureMode;
        /// <summary>
        /// Working copy built by InitializeLinesArray; a line's list position is used as its tree
        /// node index.
        /// </summary>
        private List<MdLine> _lines;
        #endregion

        #region Consumption function
        /// <summary>
        /// Own copy made in InitializeConsumption; it is passed as the sender of
        /// UpdateConsumptionFunction.
        /// </summary>
        ConsumptionFunction _consFunction;
        /// <summary>
        /// Read by LoadEnergyMeters; if it is still false when InitializeConsumption runs, no meter
        /// form is embedded, and the consumption table methods then do nothing.
        /// </summary>
        bool _consumptionEnabled;
        #endregion

        #region Protocol Params
        /// <summary>
        /// Null until InitializeComms; b_discoverUnits_Click refuses to open discovery without it.
        /// </summary>
        private V6CommObject _mComm;
        private int _maxLines;
        /// <summary>
        /// Stored from InitializeLicense; -1 is shown as "-" in l_availableUnits.
        /// </summary>
        private int _maxUnits;
        /// <summary>
        /// Used with isCarrier to pick the protocol name for tooltips and to configure
        /// frmDiscoverMD; set by the constructor and again by InitializeLicense.
        /// </summary>
        private bool isIxdalin;
        private bool isCarrier;
        private Internal_Protocol _internalProtocol;
        #endregion

        #region Const values
        /// <summary>
        /// Inclusive range for the IU column, checked in IsValidCellValue: 0 and 63 pass, 64 or -1
        /// are refused.
        /// </summary>
        private const int IU_MIN = 0, IU_MAX = 63;
        private const int OU_MIN = 0, OU_MAX = 30;
        /// <summary>
        /// These indexes must follow the order the designer adds the grid columns: Column1,
        /// col_mask, col_port (the combo, used as type), col_IP.
        /// </summary>
        private const int COL_ENABLED = 0;
        private const int COL_IU = 1;
        private const int COL_TYPE = 2;
        private const int COL_DESCRIPTION = 3;
        private System.Drawing.Color intesisGreen = JalvirixOem.CorporativeColor;
        #endregion
        #region Events
        /// <summary>
        /// Raised with an MdLine as sender after a discovery import or a line check change.
        /// </summary>
        public event EventHandler<MyEventArgs> InitializeMDLine;
        /// <summary>
        /// Raised with the unit as sender whenever its enabled cell changes, alongside ModifyUnit.
        /// </summary>
        public event EventHandler<MyEventArgs> AddRemoveUnit;
        public event EventHandler<MyEventArgs> ModifyUnit;
        /// <summary>
        /// Evento para modificar parametros que no requieran un recreate de señales
        /// </summary>
        public event EventHandler<MyEventArgs> ModifyUnitNoUpdate;
        public event EventHandler<MyEventArgs> ModifyLineNoUpdate;
        /// <summary>
        /// The sender is the new MdTemperatureMode, boxed.
        /// </summary>
        public event EventHandler<MyEventArgs> UpdateTemperatureMode;
        /// <summary>
        /// Raised once, before a multi-cell edit raises its per-unit events.
        /// </summary>
        public event EventHandler<MyEventArgs> StopUpdate;
        /// <summary>
        /// The sender is always _consFunction; the args are null.
        /// </summary>
        public event EventHandler<MyEventArgs> UpdateConsumptionFunction;
        #endregion

        /// <summary>
        /// Lets SetLabelProperties re-call itself on the UI thread through Invoke.
        /// </summary>
        private delegate void SetLabelPropertiesCallback(Label l, string text);

        #region Constructor and Initializers
        /// <summary>
        /// The flags are stored before InitializeComponent; the tooltips that use them are set
        /// later, on Load.
        /// </summary>
        public frmExternalMD(bool isIxdalin, bool isCarrier)
        {
            this.isIxdalin = isIxdalin;
            this.isCarrier = isCarrier;

            InitializeComponent();
        }

        /// <summary>
        /// Embeds a frmMeterAssignment for the copied consumption function. Its panel only becomes
        /// visible when the function is already enabled; otherwise
        /// cb_enableConsumption_CheckedChanged shows it later.
        /// </summary>
        private void LoadEnergyMeters()
        {
            if (_consumptionEnabled)
            {
                _frmMeterAssignment = new frmMeterAssignment(_consFunction);
                // A Form must stop being top-level before it can be added to another control's
                // Controls collection; WinForms throws otherwise.
                _frmMeterAssignment.TopLevel = false;
                p_consumptionFunc.Controls.Add(_frmMeterAssignment);
                _frmMeterAssignment.SetExternalProtocol(External_Protocol.MD);
                _frmMeterAssignment.SaveMetersConfig += FrmMeterAssignment_SaveMetersConfig;
                _frmMeterAssignment.Show();
                if (_consFunction.Enabled)
                {
                    p_consumptionFunc.Visible = true;
                }
            }
        }

        /// <summary>
        /// Called when the meter form saves. The host is notified first, then the assignment table
        /// rebuild is queued with BeginInvoke, so it runs after the current event has finished.
        /// </summary>
        private void FrmMeterAssignment_SaveMetersConfig(object sender, EventArgs e)
        {
            //Invoca el evento para enviar el nuevo ConsumptionFunction a InternalProtocol/MainUI
            UpdateConsumptionFunction.Invoke(_consFunction, null);
            this.BeginInvoke(new MethodInvoker(UpdateConsumptionTable));
        }

        private void SetOEMResources()
        {
            // Both styles are set because RowsDefaultCellStyle takes precedence over
            // DefaultCellStyle for data rows.
            dgv_units.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_units.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }
        /// <summary>
        /// Define los textos de los ToolTips en base al protocolo interno (MD o ACA)
        /// </summary>
        private void SetCustomTooltips()
        {
            // The protocol name from GetMDACAName is formatted into each text that mentions it.
            tt_pa.SetToolTip(b_discoverUnits, String.Format(Resources.tooltip_b_discoverUnits, JalvirixMD.GetMDACAName(isIxdalin, isCarrier)));
            dgv_units.Columns[COL_ENABLED].ToolTipText = Resources.ch_unit_tooltip;
            dgv_units.Columns[COL_TYPE].ToolTipText = String.Format(Resources.ch_type_tooltip, JalvirixMD.GetMDACAName(isIxdalin, isCarrier));
            dgv_units.Columns[COL_IU].ToolTipText = Resources.ch_iu_tooltip;
            dgv_units.Columns[COL_DESCRIPTION].ToolTipText = Resources.ch_description_tooltip;
            metroLabel6.Text = String.Format(Resources.text_unit_temperature, JalvirixMD.GetMDACAName(isIxdalin, isCarrier));
        }
        private void SetLabelProperties(Label l, String text)
        {
            // When called off the UI thread, the method re-enters itself through a synchronous
            // Invoke on the form; the second call passes this check and sets the text.
            if (l.InvokeRequired)
            {
                SetLabelPropertiesCallback d = new SetLabelPropertiesCallback(SetLabelProperties);
                Invoke(d, new object[] { l, text });
                return;
            }
            l.Text = text;
        }
        #endregion

        #region Initializers Params
        /// <summary>
        /// Inicializar la comunicacion en esta ventana
        /// </summary>
        internal void InitializeComms(V6CommObject mComm)
        {
            _mComm = mComm;
        }
        /// <summary>
        /// Inicializar la cantidad de líneas y Units disponibles
        /// </summary>
        internal void InitializeLicense(int maxLines, int maxUnits, bool isIxdalin, bool isCarrier)
        {
            _maxLines = maxLines;
            _maxUnits = maxUnits;
            this.isIxdalin = isIxdalin;
            this.isCarrier = isCarrier;
            // -1 is shown as "-" instead of a count.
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
        /// Inicializa el arreglo de _line en esta ventana, tomándolos de los insertados en esta clase
        /// </summary>
        internal void InitializeLinesArray(List<MdLine> lines)
        {
            // Always a new list, so lines added or removed here never change the caller's list.
            _lines = new List<MdLine>();
            for (int i = 0; i < lines.Count; i++)
            {
                //De esta forma creamos una referencia nueva de la línea a insertar, pero
                //compartimos el mismo contenido de las Units contenidas.
                MdLine mdAux = new MdLine(lines[i]);
                // Units are later replaced, not mutated, by SaveUnitInformation, so an edit swaps
                // the entry in this copied list only.
                mdAux.UnitsList = lines[i].UnitsList.ToList();
                _lines.Add(mdAux);
            }
            // The designer loads two tree nodes; with a single line the second is removed, so node
            // indexes keep matching _lines.
            if (_lines.Count == 1)
            {
                if (tv_lines.Nodes.Count > 1)
                {
                    tv_lines.Nodes.RemoveAt(1);
                }
            }
        }
        /// <summary>
        /// Inicializa el consumption function de MD del otro form
        /// </summary>
        internal void InitializeConsumption(ConsumptionFunction consumptionFunc)
        {
            // The copy is subscribed to DrawAssignmentTable before the meter form is created
            // around it.
            _consFunction = new ConsumptionFunction(consumptionFunc);
            _consFunction.DrawAssignmentTable += _consFunction_DrawAssignmentTable;
            LoadEnergyMeters();
        }

        /// <summary>
        /// Raised by the consumption function: the assignments are rebuilt from the current _lines,
        /// the table is redrawn, and the host is told.
        /// </summary>
        private void _consFunction_DrawAssignmentTable(object sender, EventArgs e)
        {
            _consFunction.GenerateAssignmentsList(_lines);
            UpdateConsumptionTable();
            UpdateConsumptionFunction.Invoke(_consFunction, null);
        }

        /// <summary>
        /// Hides the whole consumption block and records the flag LoadEnergyMeters checks.
        /// </summary>
        internal void SetConsumptionEnabled(bool status)
        {
            p_consumption.Visible = status;
            cb_enableConsumption.Enabled = status;
            _consumptionEnabled = status;
        }
        #endregion

        #region Initializers Units
        /// <summary>
        /// Evento para validar cada celda seleccionada en la tabla de las Units
        /// </summary>
        private void dgv_units_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            String errorMessage = "";
            // On failure the edit is cancelled, and selected is cleared, so a pending multi-cell
            // edit cannot spread the refused value to other rows.
            if (!IsValidCellValue(e.FormattedValue, e.ColumnIndex, e.RowIndex, ref errorMessage))
            {
                // The validation fails as well: Mono ends the edit in CancelEdit and then keeps
                // the refused value unless the validation fails.
                e.Cancel = true;
                MetroMessageBox.Show(Application.OpenForms[0], errorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                selected = null;
                ((DataGridView)sender).CancelEdit();
                return;
            }
        }
        /// <summary>
        /// Evento para saber si se cambio una celda en especifico 
        /// </summary>
        private void dgv_units_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Only user edits pass; rebuilding or loading the grid would otherwise re-save every
            // row and raise events.
            if (!AutoChangeTable && !LoadingForm)
            {
                JalvirixUtils.CommonUtils.StoreEditedValue(dgv_units[e.ColumnIndex, e.RowIndex]);
                // Requires a selected node; FillLinesTreeView selects the first one.
                int selectedLine = tv_lines.SelectedNode.Index;
                // Reads the whole row back into a fresh MdUnit, not just the edited cell.
                SaveUnitInformation(selectedLine, e.RowIndex);
                // An enabled change raises AddRemoveUnit, and then ModifyUnit as well, because
                // RequiresRecreateSignals also lists COL_ENABLED.
                if (e.ColumnIndex == COL_ENABLED)
                {
                    AddRemoveUnit.Invoke(_lines[selectedLine].UnitsList[e.RowIndex], new MyEventArgs(selectedLine, e.RowIndex, true, false));
                }
                if (RequiresRecreateSignals(e.ColumnIndex))
                {
                    ModifyUnit.Invoke(_lines[selectedLine].UnitsList[e.RowIndex], new MyEventArgs(selectedLine, e.RowIndex, true));
                }
                else
                {
                    ModifyUnitNoUpdate.Invoke(_lines[selectedLine].UnitsList[e.RowIndex], new MyEventArgs(selectedLine, e.RowIndex));
                }
                // Assignments depend only on which units are enabled and on their IU, so other
                // columns skip the rebuild.
                if (_consFunction.Enabled)
                {
                    if (e.ColumnIndex == COL_ENABLED || e.ColumnIndex == COL_IU)
                    {
                        _consFunction.GenerateAssignmentsList(_lines);
                        UpdateConsumptionTable();
                        UpdateConsumptionFunction.Invoke(_consFunction, null);
                    }
                }
            }
        }

        private void dgv_units_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // -1 is the row header column, which has no tooltip text. Hiding first makes the
            // tooltip text change when the mouse moves between columns.
            if (e.ColumnIndex != -1)
            {
                tt_pa.Hide(dgv_units);
                tt_pa.SetToolTip(dgv_units, dgv_units.Columns[e.ColumnIndex].ToolTipText);
            }
        }

        private void dgv_units_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != -1)
            {
                tt_pa.Hide(dgv_units);
            }
        }

        /// <summary>
        /// A tick is committed as it is clicked, which raises CellValidated: Mono raises no
        /// CurrentCellDirtyStateChanged for a check box.
        /// </summary>
        private void dgv_units_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only the check box column commits at once; text and combo cells commit through
            // normal editing.
            if (e.ColumnIndex == COL_ENABLED)
            {
                dgv_units.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// The cells selected at mouse down, kept only when they all share one column; the batch
        /// edit below applies one value to all of them.
        /// </summary>
        DataGridViewSelectedCellCollection selected;
        /// <summary>
        /// Applies the current cell's new value to every captured cell. For example, with the
        /// enabled cells of rows 2, 3 and 5 selected and row 5's box clicked while true, all three
        /// become false; AddRemoveUnit and ModifyUnit get the start-update flag only for the last
        /// of them.
        /// </summary>
        private void dgv_units_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (selected != null)
            {
                // A single selected cell is handled by the normal CellValidated path.
                if (selected.Count <= 1)
                {
                    return;
                }
                // The cell being edited must lie in the captured column; otherwise the captured
                // cells are left alone.
                if (selected[0].ColumnIndex != dgv_units.CurrentCell.ColumnIndex)
                {
                    return;
                }
                // Text cells turn dirty on the first keystroke: wait for the committed value.
                if ((selected[0].ColumnIndex == COL_IU || selected[0].ColumnIndex == COL_DESCRIPTION) && dgv_units.IsCurrentCellDirty)
                {
                    return;
                }
                Object newValue = null;
                StopUpdate.Invoke(null, new MyEventArgs());
                int selectedLine = tv_lines.SelectedNode.Index;
                if (selected[0].ColumnIndex == COL_ENABLED)
                {
                    // The code treats Value as the state before the click and stores its inverse.
                    if (Convert.ToBoolean(dgv_units.CurrentCell.Value))
                    {
                        newValue = false;
                    }
                    else
                    {
                        newValue = true;
                    }
                }
                else if (selected[0].ColumnIndex == COL_IU || selected[0].ColumnIndex == COL_TYPE || selected[0].ColumnIndex == COL_DESCRIPTION || selected[0].ColumnIndex == COL_DESCRIPTION)
                {
                    // A combo's choice is not yet committed to Value; a text cell gets here once
                    // its edit is committed.
                    newValue = dgv_units.CurrentCell.EditedFormattedValue;
                }
                // The captured cells include the current cell, so it is saved and reported here
                // too.
                for (int i = 0; i < selected.Count; i++)
                {
                    selected[i].Value = newValue;
                    SaveUnitInformation(selectedLine, selected[i].RowIndex);
                    if (selected[i].ColumnIndex == COL_ENABLED)
                    {
                        // Only the last cell signals the host to resume updating, matching the
                        // single StopUpdate raised above.
                        bool startUpdate = (i == (selected.Count - 1));
                        AddRemoveUnit.Invoke(_lines[selectedLine].UnitsList[selected[i].RowIndex], new MyEventArgs(selectedLine, selected[i].RowIndex, startUpdate, true));
                    }
                    if (RequiresRecreateSignals(selected[i].ColumnIndex))
                    {
                        bool startUpdate = (i == (selected.Count - 1));
                        ModifyUnit.Invoke(_lines[selectedLine].UnitsList[selected[i].RowIndex], new MyEventArgs(selectedLine, selected[i].RowIndex, startUpdate));
                    }
                    else
                    {
                        ModifyUnitNoUpdate.Invoke(_lines[selectedLine].UnitsList[selected[i].RowIndex], new MyEventArgs(selectedLine, selected[i].RowIndex));
                    }
                }
                // Cleared so the batch runs once per captured selection.
                selected = null;
            }
        }

        private void dgv_units_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A mixed-column selection, such as the enabled and IU cells of one row, gives -1 and
            // so no batch.
            if (dgv_units.SelectedCells.Count > 0)
            {
                int selectedColumn = dgv_units.SelectedCells[0].ColumnIndex;
                foreach (DataGridViewCell cell in dgv_units.SelectedCells)
                {
                    if (selectedColumn != cell.ColumnIndex)
                    {
                        selectedColumn = -1;
                        break;
                    }
                }
                selected = (selectedColumn != -1) ? dgv_units.SelectedCells : null;
            }
            else
            {
                selected = null;
            }
        }
        /// <summary>
        /// Se guardan los datos ingresados en las Unit de las otras clases
        /// </summary>
        /// <param name="lineIndex">Linea seleccionada</param>
        /// <param name="unitIndex">Unit seleccionada</param>
        /// <returns>True si salió bien, False si falló</returns>
        private bool SaveUnitInformation(int lineIndex, int unitIndex)
        {
            // Builds a copy of the stored unit, overwrites it from the row's cells, then swaps it
            // in. Any exception is logged and returns false, leaving the stored unit unchanged.
            try
            {
                MdUnit mdAux = new MdUnit(_lines[lineIndex].UnitsList[unitIndex]);
                mdAux.Enabled = Convert.ToBoolean(dgv_units.Rows[unitIndex].Cells[COL_ENABLED].Value);

                // A blank description cell holds null, which is stored as an empty string.
                if (dgv_units.Rows[unitIndex].Cells[COL_DESCRIPTION].Value == null)
                {
                    mdAux.Description = "";
                }
                else
                {
                    mdAux.Description = dgv_units.Rows[unitIndex].Cells[COL_DESCRIPTION].Value.ToString();
                }
                // The type is stored from the combo's displayed text, so a null type cell throws
                // here and lands in the catch.
                mdAux.Type = JalvirixMD.GetTypeFromText(dgv_units.Rows[unitIndex].Cells[COL_TYPE].Value.ToString());
                // A non-numeric IU throws FormatException here and is caught below.
                mdAux.IUAddress = Convert.ToInt32(dgv_units.Rows[unitIndex].Cells[COL_IU].Value);
                _lines[lineIndex].UnitsList[unitIndex] = mdAux;
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
        }
        /// <summary>
        /// Se inicializa la tabla de coneccion de las Units controladas por la normativa MD
        /// </summary>
        internal void FillUnitsTable(int lineIdx)
        {
            // Raises AutoChangeTable while rows are rebuilt; each row from CreateConfigRow must
            // follow the COL_ constants' order.
            AutoChangeTable = true;
            dgv_units.Rows.Clear();
            foreach (MdUnit mdData in _lines[lineIdx].UnitsList)
            {
                dgv_units.Rows.Add(mdData.CreateConfigRow());
            }
            AutoChangeTable = false;
        }

        /// <summary>
        /// Only the IU column is checked. "12" passes; "64", "abc" and "" fail and set errorMessage
        /// from the resources.
        /// </summary>
        private bool IsValidCellValue(Object newValue, int columnIndex, int rowIndex, ref String errorMessage)
        {
            int valAux;
            switch (columnIndex)
            {
                case COL_ENABLED: //switch (columnIndex) ENABLED
                    //Si se trata de la Column ENABLED
                    return true;

                case COL_DESCRIPTION: //switch (columnIndex) DESCRIPTION
                    return true;

                case COL_TYPE: //switch (columnIndex) TYPE
                    return true;

                case COL_IU://switch (columnIndex) IU
                    if ((!int.TryParse(newValue.ToString(), out valAux)) || (valAux < IU_MIN || valAux > IU_MAX))
                    {
                        errorMessage = Resources.error_validIU;
                        return false;
                    }
                    return true;

                default:
                    return true;
            }
        }

        /// <summary>
        /// All four grid columns answer true; only an index outside them answers false.
        /// </summary>
        private bool RequiresRecreateSignals(int columnIndex)
        {
            switch (columnIndex)
            {
                case COL_ENABLED:
                    return true;

                case COL_IU:
                    return true;

                case COL_TYPE:
                    return true;

                case COL_DESCRIPTION:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Evento para invocar la ventana que desea descubrir dispositivos en la red
        /// </summary>
        private void b_discoverUnits_Click(object sender, EventArgs e)
        {
            if (_mComm == null)
            {
                SessionLog.WriteError(Properties.Resources.error_mCommNull);
                MetroMessageBox.Show(this, Properties.Resources.state_notConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The dialog gets the grid's row count and the line index; the using block disposes it
            // after it closes.
            int selectedLine = tv_lines.SelectedNode.Index;
            using (frmDiscoverMD form1 = new frmDiscoverMD(_mComm, dgv_units.RowCount, selectedLine, isIxdalin, isCarrier))
            {
                form1.StartPosition = FormStartPosition.CenterParent;
                form1.ShowDialog();
                if (form1.DialogResult == DialogResult.OK)
                {
                    switch (form1.ExportMode)
                    {
                        // Mode 0 rebuilds the list as defaults and writes the scanned units over
                        // its first slots. For example, with 64 rows and 3 units found, slots 0 to
                        // 2 hold the scans and 3 to 63 stay disabled defaults.
                        case 0://Restablecer lista
                            _lines[selectedLine].UnitsList = InitializeDefaultUnits(dgv_units.RowCount);
                            for (int i = 0; i < form1.ScannedUnits.Count; i++)
                            {
                                _lines[selectedLine].UnitsList[i] = form1.ScannedUnits[i];
                            }
                            break;
                        // Mode 1 places each scanned unit that has no IU and type match into the
                        // first disabled slot, with its Index set to that slot; when no slot is
                        // disabled, the unit is dropped.
                        case 1://combinar
                            foreach (MdUnit unit in form1.ScannedUnits)
                            {
                                if (_lines[selectedLine].UnitsList.FindIndex(x => x.IUAddress == unit.IUAddress && x.Type == unit.Type) == -1)//Si la Unit que se descubrio NO existe en la lista, se acomoda
                                {
                                    int unitFalse = _lines[selectedLine].UnitsList.FindIndex(x => x.Enabled == false);
                                    if (unitFalse != -1)
                                    {
                                        _lines[selectedLine].UnitsList[unitFalse] = new MdUnit(unit) { Index = unitFalse };
                                    }
                                }
                            }
                            break;
                    }
                    // The host is told about the line first, then the grid is rebuilt from the new
                    // list.
                    InitializeMDLine.Invoke(_lines[selectedLine], new MyEventArgs());
                    FillUnitsTable(selectedLine);
                    if (_consFunction.Enabled)
                    {
                        _consFunction.GenerateAssignmentsList(_lines);
                        UpdateConsumptionTable();
                        UpdateConsumptionFunction.Invoke(_consFunction, null);
                    }
                }
            }
        }

        /// <summary>
        /// Inicializar nuevas Unit con los valores por defecto
        /// </summary>
        /// <param name="unitsCount">Cantidad de Unidades a crear</param>
        private List<MdUnit> InitializeDefaultUnits(int unitsCount)
        {
            // Builds disabled units of unknown type whose IU address equals their index, so slot 5
            // gets IU 5.
            List<MdUnit> unitsAux = new List<MdUnit>();
            for (int i = 0; i < unitsCount; i++)
            {
                unitsAux.Add(new MdUnit()
                {
                    Enabled = false,
                    Index = i,
                    IUAddress = i,
                    Description = "",
                    Type = Models.MdUnitType.V4_UNKNOWNIU,
                    IsMaster = false
                });
            }
            return unitsAux;
        }
        #endregion

        #region Initializers Lines
        internal void FillLinesTreeView()
        {
            // Node checks come from each line's Index, so Index must be a valid node position.
            foreach (MdLine line in _lines)
            {
                if (line.Enabled)//Activado
                {
                    tv_lines.SetChecked(tv_lines.Nodes[line.Index], TriStateTreeView.CheckState.Checked);
                }
                else
                {
                    tv_lines.SetChecked(tv_lines.Nodes[line.Index], TriStateTreeView.CheckState.Unchecked);
                }
            }
            if (tv_lines.Nodes.Count > 0)
            {
                tv_lines.SelectedNode = tv_lines.Nodes[0];
            }
        }

        /// <summary>
        /// Evento para ir actualizando la ventana a la linea seleccionada, (y llamar metodos correspondientes)
        /// </summary>
        private void tv_lines_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Any failure while filling the grid, such as a node index with no matching line, is
            // logged instead of thrown.
            try
            {
                p_line.Visible = true;
                int selectedLine = e.Node.Index;
                //Se inicializa la tabla de las Units en esta linea
                FillUnitsTable(selectedLine);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        private void cb_lineAddress_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!AutoChangeTable && !LoadingForm)
            {
                int selectedLine = tv_lines.SelectedNode.Index;
                if (selectedLine == -1)
                {
                    return;
                }
                SaveLineInformation(selectedLine);
                ModifyLineNoUpdate.Invoke(_lines[tv_lines.SelectedNode.Index], null);
            }
        }

        private void SaveLineInformation(int selectedLine)
        {
            // Only a full Checked state counts as enabled; any other tri-state value stores false.
            _lines[selectedLine].Enabled = (tv_lines.GetChecked(tv_lines.Nodes[selectedLine]) == TriStateTreeView.CheckState.Checked);
        }

        private void tv_lines_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (!AutoChangeTable && !LoadingForm)
            {
                // Stores the new check state and raises InitializeMDLine with null args.
                int selectedLine = e.Node.Index;
                SaveLineInformation(selectedLine);
                InitializeMDLine.Invoke(_lines[selectedLine], null);
            }
        }
        #endregion

        #region Initializers Consumption
        /// <summary>
        /// Carga los parametros de consumption que se obtuvieron y se cargan en el CIL.
        /// </summary>
        internal void LoadConsumptionParams()
        {
            // Changing Checked raises cb_enableConsumption_CheckedChanged, which acts only while
            // LoadingForm is false.
            cb_enableConsumption.Checked = _consFunction.Enabled;
            if (_consFunction.Enabled)
            {
                InitizalizeConsumptionColumns();
                UpdateConsumptionTable();
            }
        }
        #endregion

        #region Initializers GlobalParams
        /// <summary>
        /// Inicializar los parametros globales que se encontraron al descubrir dispositivos
        /// </summary>
        internal void LoadGlobalParams(MdTemperatureMode tempMode)
        {
            // The field is set before the combo, so the SelectedIndexChanged it raises finds no
            // change and raises no UpdateTemperatureMode; the enum's values must match the combo's
            // two item positions.
            _temperatureMode = tempMode;
            cb_temperatureMode.SelectedIndex = (int)tempMode;
        }
        #endregion

        #region Initializers Others
        internal void SetInternalProtocol(Internal_Protocol internalProtocol)
        {
            _internalProtocol = internalProtocol;
        }
        #endregion

        #region Global Events
        private void cb_temperatureMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event is skipped while loading or when the index matches the stored mode, but
            // the field below is always updated.
            if (!LoadingForm && _temperatureMode != (MdTemperatureMode)cb_temperatureMode.SelectedIndex)
            {
                UpdateTemperatureMode.Invoke((MdTemperatureMode)cb_temperatureMode.SelectedIndex, null);
            }
            _temperatureMode = (MdTemperatureMode)cb_temperatureMode.SelectedIndex;
        }

        private void cb_enableConsumption_CheckedChanged(object sender, EventArgs e)
        {
            if (!LoadingForm)
            {
                // The panel follows the box. Assignments are rebuilt only when the function is
                // enabled, but the host is notified either way.
                p_consumptionFunc.Visible = cb_enableConsumption.Checked;
                _consFunction.Enabled = cb_enableConsumption.Checked;
                if (_consFunction.Enabled)
                {
                    _consFunction.GenerateAssignmentsList(_lines);
                    UpdateConsumptionTable();
                }
                UpdateConsumptionFunction.Invoke(_consFunction, null);
            }
        }
        #endregion
        #region Consumption Function

        internal void InitizalizeConsumptionColumns()
        {
            // Controls only hold something once LoadEnergyMeters has embedded the meter form;
            // otherwise there is nothing to build.
            if (p_consumptionFunc.Controls.Count > 0)
            {
                _frmMeterAssignment.CreateColumns();
            }
        }

        private void UpdateConsumptionTable()
        {
            // Finds the hosted form's dgv_consAssign by name, searching child controls. It is
            // disabled while its rows are rebuilt, one per assignment, then enabled again.
            if (p_consumptionFunc.Controls.Count > 0)
            {
                ((DataGridView)p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0]).Enabled = false;
                ((DataGridView)p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0]).Rows.Clear();
                foreach (MeterAssignment assignment in _consFunction.Assignments)
                {
                    ((DataGridView)p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0]).Rows.Add(assignment.GetAssignmentRow(External_Protocol.MD, _consFunction.Meters, _consFunction.InputMode));
                }
                ((DataGridView)p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0]).Enabled = true;
            }
        }
        #endregion
        #region Load Form
        /// <summary>
        /// Evento de carga de la ventana
        /// </summary>
        private void frmExternalMD_Load(object sender, EventArgs e)
        {
            // Tab order is set up for the form's controls on every load.
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();
            //Doble buffer al Datagrid
            dgv_units.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dgv_units, true, null);
            // Tooltips are set here, after the constructor or InitializeLicense has set isIxdalin
            // and isCarrier.
            SetCustomTooltips();
            JalvirixAnalytics.TrackScreen(this.Name);
            SetOEMResources();
        }
        #endregion
    }
}
