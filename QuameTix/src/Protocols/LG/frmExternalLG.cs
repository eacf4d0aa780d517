/*
 * Shows the indoor units of an LG gateway in an editable grid, together with the global protocol
 * settings, and reports every change through events rather than talking to the device itself. The
 * host fills the form through the internal Initialize and Load methods. It must call
 * InitializeUnitsArray before FillUnitsTable and before any cell is edited, because the grid
 * handlers index _units by row. Grid edits are copied back into the matching LGIUUnit and then
 * raised as unit events, while the configuration controls raise ModifyConfiguration when they are
 * validated. The discovery dialog can replace or merge the unit list, after which the grid is
 * rebuilt from it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MetroFramework;
using System.Windows.Forms;
using QuameTix.Properties;
using SelroTor;
using System.ComponentModel;

namespace QuameTix.Protocols.LG
{
    public class frmExternalLG : Form
    {
        private const int MAX_UNITS = 64;

        /// <summary>
        /// Raised after a discovery with the whole _units list as sender and a plain EventArgs.
        /// </summary>
        public event EventHandler InitializeUnits;
        /// <summary>
        /// Unit events pass the edited LGIUUnit as sender and its row index in MyEventArgs. The
        /// second argument is true for a single-cell edit and, in a multi-cell edit, only for the
        /// last cell. The third argument is false from single-cell edits and true from multi-cell
        /// edits.
        /// </summary>
        public event EventHandler<MyEventArgs> AddRemoveUnit;
        public event EventHandler<MyEventArgs> ModifyUnit;
        public event EventHandler<MyEventArgs> ModifyUnitNoUpdate;
        /// <summary>
        /// Raised once, with a null sender, before a multi-cell edit is applied.
        /// </summary>
        public event EventHandler<MyEventArgs> StopUpdate;
        /// <summary>
        /// The sender is the newly chosen LgTemperatureMode value and the args are null.
        /// </summary>
        public event EventHandler<MyEventArgs> UpdateTemperatureMode;
        /// <summary>
        /// The sender is the current _slaveConfig value and the args are null.
        /// </summary>
        public event EventHandler<MyEventArgs> UpdateConfigurationSlave;
        /// <summary>
        /// Carries the slave configuration, both timeouts and the PDI flag.
        /// </summary>
        public event EventHandler<MyEventArgs> ModifyConfiguration;

        /// <summary>
        /// Lets SetLabelProperties marshal itself back onto the form's thread.
        /// </summary>
        private delegate void SetLabelPropertiesCallback(Label l, String text);

        /// <summary> Specifies the temperature units of the device. </summary>
        private LgTemperatureMode _temperatureMode;

        /// <summary> Timeout in ms for the reception of a command. </summary>
        private int _timeoutPolling;

        /// <summary> Delay in ms between the commands sent in continuous query mode. </summary>
        private int _timeoutInterframe;

        /// <summary>
        /// Last PDI state reported through ModifyConfiguration.
        /// </summary>
        private bool pdiEnabled;

        /// <summary>
        /// Mirrors the cb_SlavesConfig index and is handed to the discovery dialog.
        /// </summary>
        private LGControllerConfig _slaveConfig; 

        /// <summary>
        /// Holds one entry per grid row in the same order, so row i of dgv_units is _units[i].
        /// </summary>
        private List<LGIUUnit> _units;

        /// <summary>
        /// Stays null until InitializeComms, and discovery refuses to start while it is null.
        /// </summary>
        private V6CommObject _mComm;
        /// <summary>
        /// A value of -1 is shown as "-" in l_availableUnits.
        /// </summary>
        private int _maxUnits;

        /*---------------------------------------------------------------------------------*/
        /* TABLE DEFINITION: COLUMNS                                                       */
        /*---------------------------------------------------------------------------------*/
        private const int COL_ENABLED = 0;
        private const int COL_IU = 1;
        private const int COL_TYPE = 2;
        /// <summary>
        /// These indices address the four columns in the order InitializeComponent adds them
        /// (Column1, col_mask, Column2, col_IP), so reordering the designer columns changes which
        /// column each constant hits.
        /// </summary>
        private const int COL_DESCRIPTION = 3;
        /*---------------------------------------------------------------------------------*/



        public bool AutoChangeTable { get; set; }
        Color jalvirixGreen = JalvirixOem.CorporativeColor;

        #region [ Constructors ]

        public frmExternalLG()
        {
            InitializeComponent();
        }
        #endregion

        #region [ EventHandlers ]

        /// <summary>
        /// Runs after InitializeComponent, so anything set here overrides the designer values.
        /// </summary>
        private void frmExternalLG_Load(object sender, EventArgs e)
        {
            var tabManager = new TabOrderManager(this);
            tabManager.SetTabOrder();      
            JalvirixAnalytics.TrackScreen(this.Name);
            // DoubleBuffered is a protected Control property, so reflection with NonPublic is used
            // to turn it on for the grid and cut redraw flicker.
            dgv_units.GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(dgv_units, true, null);
            SetCustomTooltips();

            // Replaces the designer's selection colour with the corporate colour.
            SetOEMResources();
        }

        #endregion

        #region [ Methods ]
        private void SetOEMResources()
        {
            // Both the row default style and the grid default style are set, so the colour applies
            // whichever style a cell inherits from.
            dgv_units.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_units.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;

        }
        /// <summary>
        /// Overwrites the tooltips the designer loaded from resources with texts from Resources.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_lg.SetToolTip(this.b_discoverUnits, Resources.tt_b_discover);
            tt_lg.SetToolTip(this.cb_SlavesConfig, Resources.tt_cb_slaveDevice);
            tt_lg.SetToolTip(this.cb_pdiFeature, Resources.tt_cb_pdiFeature);
            tt_lg.SetToolTip(this.nb_ansTout, Resources.tt_nb_timePolling);
            tt_lg.SetToolTip(this.nb_delayInterframe, Resources.tt_nb_timeInterframe);
            tt_lg.SetToolTip(this.cb_temperatureMode, Resources.tt_cb_temperatureUnits);

            // Column tooltip texts are read back by dgv_units_CellMouseEnter, since the grid's own
            // cell tooltips are switched off.
            this.dgv_units.Columns[COL_ENABLED].ToolTipText = Resources.tt_col_unit;
            this.dgv_units.Columns[COL_TYPE].ToolTipText = Resources.tt_col_type;
            this.dgv_units.Columns[COL_IU].ToolTipText = Resources.tt_col_IU;
            this.dgv_units.Columns[COL_DESCRIPTION].ToolTipText = Resources.tt_col_description;
        }

        /// <summary>
        /// When called from another thread, re-invokes itself synchronously through the form's
        /// Invoke, and only the UI thread assigns the text.
        /// </summary>
        private void SetLabelProperties (Label l, String text) 
        {
            if (l.InvokeRequired)
            {
                SetLabelPropertiesCallback d = new SetLabelPropertiesCallback(SetLabelProperties);
                Invoke(d, new object[] { l, text });
            }
            else 
            {
                l.Text = text;
            }
                
        }

        /// <summary>
        /// This method is called to initialize the communications and the GUI elements with the
        /// corresponding environment.
        /// </summary>
        /// <param name="mComm">V6CommObject object that represents the connection with the device.</param>
        internal void InitializeComms(V6CommObject mComm)
        {
            _mComm = mComm;
        }

        internal void InitializeLicense(int maxUnits)
        {
            _maxUnits = maxUnits;

            // A value of -1 shows "-"; any other value is shown as its number.
            if (maxUnits == -1)
                SetLabelProperties(l_availableUnits, "-");
            else
                SetLabelProperties(l_availableUnits, maxUnits.ToString());
        }

        /// <summary>
        /// This method is called to initialize all the IU unit structures of the LGIUUnit class.
        /// </summary>
        /// <param name="units">List of units that defines the current configuration of the IU's.</param>
        internal void InitializeUnitsArray(List<LGIUUnit> units)
        {
            // Builds a new list, so later adds or replacements do not touch the caller's list, and
            // each element is built with the LGIUUnit(unit) constructor.
            _units = new List<LGIUUnit>();
            foreach (var unit in units)
            {
                _units.Add(new LGIUUnit(unit));
            }
        }

        /// <summary>
        /// This method is triggered when a cell is being edited and needs users input to be
        /// validated.
        /// </summary>
        private void dgv_units_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // IsValidCellValue fills msg through ref. Setting e.Cancel keeps the cell in edit
            // until the value passes.
            string msg = "";

            // Validate the user input
            if (!_units[e.RowIndex].IsValidCellValue(e.FormattedValue, e.ColumnIndex, ref msg))
            {
                // The message box is owned by the first open form, not by this one.
                MetroMessageBox.Show(Application.OpenForms[0], msg, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// This method is triggered when a cell is successfully edited and validated.
        /// </summary>
        private void dgv_units_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // if not auto change, this event is produced by the user
            if (!AutoChangeTable)
            {
                // The row is written into its unit before any event is raised, so handlers see the
                // new values. For the enabled column, AddRemoveUnit is raised before ModifyUnit.
                JalvirixUtils.CommonUtils.StoreEditedValue(dgv_units[e.ColumnIndex, e.RowIndex]);
                // save the change in the unit table
                SaveUnitInformation(e.RowIndex);

                // check which column was validated to emmit the correspondig event
                if (e.ColumnIndex == COL_ENABLED)
                    AddRemoveUnit(_units[e.RowIndex], new MyEventArgs(e.RowIndex, true, false));

                // RequiresRecreateSignals returns true for all four grid columns, so
                // ModifyUnitNoUpdate is reached only for any other column index.
                if (RequiresRecreateSignals(e.ColumnIndex))
                    ModifyUnit(_units[e.RowIndex], new MyEventArgs(e.RowIndex, true));
                else
                    ModifyUnitNoUpdate(_units[e.RowIndex], new MyEventArgs(e.RowIndex));
            }

        }

        /// <summary>
        /// This method is triggered when the mouse enters in a cell. It resets the tooltip and
        /// set a new one for every row and column based.
        /// </summary>
        private void dgv_units_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Column index -1 is the row header area, which is ignored.
            if (e.ColumnIndex != -1)
            {
                // Hiding first makes the tooltip refresh with the new column's text.
                this.tt_lg.Hide(this.dgv_units);
                this.tt_lg.SetToolTip(this.dgv_units, this.dgv_units.Columns[e.ColumnIndex].ToolTipText);
            }
        }

        /// <summary>
        /// This method is triggered when the mouse exits the cell . It resets the tooltip.
        /// </summary>
        private void dgv_units_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != -1)
                this.tt_lg.Hide(this.dgv_units);
                 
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
        /// This method is triggered when the content of a cell is changed in real time by the user.
        /// It controls to change the rest of cells selected to the same value.
        /// </summary>
        private void dgv_units_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // selected is captured on mouse down and is null when the selection spans several
            // columns.
            if (selected != null)
            {
                // IU text is upper-cased as it changes, even when only one cell is selected.
                if(selected[0].ColumnIndex == COL_IU )
                    dgv_units.CurrentCell.Value = dgv_units.CurrentCell.EditedFormattedValue.ToString().ToUpper();

                if (selected.Count > 1)
                {
                    // Text cells turn dirty on the first keystroke: wait for the committed value.
                    if ((selected[0].ColumnIndex == COL_IU || selected[0].ColumnIndex == COL_DESCRIPTION) && dgv_units.IsCurrentCellDirty)
                        return;
                    // For the enabled column the new state is the negation of the cell's current
                    // Value; for example, a cell holding true gives false to every selected cell.
                    object newValue = null;
                    StopUpdate(null, new MyEventArgs());
                    if (selected[0].ColumnIndex == COL_ENABLED)
                    {
                        if (Convert.ToBoolean(dgv_units.CurrentCell.Value))
                            newValue = false;
                        else
                            newValue = true;
                    }
                    else if (selected[0].ColumnIndex == COL_IU)
                        newValue = dgv_units.CurrentCell.EditedFormattedValue;
                    else if (selected[0].ColumnIndex == COL_TYPE || selected[0].ColumnIndex == COL_DESCRIPTION)
                        newValue = dgv_units.CurrentCell.EditedFormattedValue;

                    // Applies the same value to each captured cell, saves its row and raises the
                    // unit events for it.
                    for (int i = 0; i < selected.Count; i++)
                    {
                        selected[i].Value = newValue;
                        SaveUnitInformation(selected[i].RowIndex);

                        // check which column was validated to emmit the correspondig event
                        if (selected[i].ColumnIndex == COL_ENABLED)
                        {
                            bool isLastElement = (i == (selected.Count - 1));
                            AddRemoveUnit(_units[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, isLastElement, true));
                        }

                        if (RequiresRecreateSignals(selected[i].ColumnIndex))
                        {
                            bool isLastElement = (i == (selected.Count - 1)); // to avoid an unnecessary double reengage.
                            ModifyUnit(_units[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, isLastElement));
                        }
                        else
                            ModifyUnitNoUpdate(_units[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex));
                    }

                    // Clearing the capture means the batch runs once per mouse-down, and later
                    // dirty changes act on the current cell only.
                    selected = null;
                }
            }
        }

        /// <summary>
        /// Captured selection used for multi-cell edits; null disables them.
        /// </summary>
        private DataGridViewSelectedCellCollection selected;
        /// <summary>
        /// The selection is captured only when every selected cell lies in one column. With mixed
        /// columns, x becomes -1 and the capture is cleared.
        /// </summary>
        private void dgv_units_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dgv_units.SelectedCells.Count > 0)
            {
                int x = dgv_units.SelectedCells[0].ColumnIndex;
                foreach (DataGridViewCell c in dgv_units.SelectedCells)
                {
                    if (x != c.ColumnIndex)
                    {
                        x = -1;
                        break;
                    }
                }
                selected = (x != -1) ? dgv_units.SelectedCells : null;
            }
            else
                selected = null;

        }

        /// <summary>
        /// This method updates the data structure of the IU connection information whit a new
        /// change performed by the user.
        /// </summary>
        /// <param name="unitIndex">Index of the table (row) that parametres will be saved.</param>
        private bool SaveUnitInformation(int unitIndex)
        {
            // Any exception from UpdateUnitInfoFromRow, such as a row index past the end of
            // _units, is swallowed and returned as false.
            try
            {
                // retrieves the user input
                _units[unitIndex].UpdateUnitInfoFromRow(dgv_units.Rows[unitIndex]);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// This method loads the information contained in Units array and inserts it into the
        /// table/grid.
        /// </summary>
        internal void FillUnitsTable()
        {
            // AutoChangeTable stays true while rows are rebuilt, so CellValidated treats these
            // changes as programmatic and raises no events. Rows are added in list order, which
            // keeps row i matched to _units[i].
            AutoChangeTable = true;
            dgv_units.Rows.Clear();

            // retrieves the user input
            foreach (var unit in _units)
            {
                dgv_units.Rows.Add(unit.GetRow());
            }

            AutoChangeTable = false;
        }


        /// <summary>
        /// Decides whether an edited column needs ModifyUnit (true) or ModifyUnitNoUpdate (false).
        /// All four COL_ constants return true.
        /// </summary>
        private bool RequiresRecreateSignals(int columnIndex)
        {
            switch(columnIndex)
            {
                case COL_ENABLED:    // Enabled    
                    return true;
                case COL_DESCRIPTION:    // Description
                    return true;
                case COL_IU:    // IU
                    return true;
                case COL_TYPE:    // Type
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// This method is triggered when the user pressens the button "Discover IU's".
        /// Opens a dialog to find LG IU's automaticaly.
        /// </summary>
        private void b_discoverUnits_Click(object sender, EventArgs e)
        {
            // Without a connection, the error is logged and the user is warned instead of opening
            // the dialog.
            if (_mComm == null)
            {
                SessionLog.WriteError(Properties.Resources.error_mCommNull, 0);
                MetroMessageBox.Show(this, Properties.Resources.state_notConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The dialog receives the connection, the current row count, the polling timeout from
            // nb_ansTout and the slave configuration.
            using (frmDiscoverLG discoverDlg = new frmDiscoverLG(_mComm, dgv_units.RowCount, (int)nb_ansTout.Value, _slaveConfig))
            {
                discoverDlg.StartPosition = FormStartPosition.CenterParent;
                discoverDlg.ShowDialog();

                // Nothing changes unless the dialog reports saveChanges.
                if (discoverDlg.saveChanges == true)
                {
                    int exportMode = discoverDlg.ExportMode;
                    switch (exportMode)
                    {
                        case 0: //ADD							
                            // ADD resets every row to a default unit and then places the scanned
                            // units at the front in scan order. For example, with 16 rows and 3
                            // found, rows 0 to 2 hold scanned units and rows 3 to 15 hold
                            // defaults.
                            _units = InitializeDefaultUnits(dgv_units.RowCount);
                            // check the units that has been found to integrate them in the table
                            for (int i = 0; i < discoverDlg.ScannedUnits.Count; i++)
                            {
                                _units[i] = discoverDlg.ScannedUnits[i];
                            }
                            break;
                        case 1: //OVERWRITE

                            // OVERWRITE matches on IndoorUnit and Type. A match is enabled.
                            // Otherwise a copy goes into the first disabled slot with Index set to
                            // that slot. When no slot is disabled, the scanned unit is dropped.
                            foreach (LGIUUnit unit in discoverDlg.ScannedUnits)
                            {
                                int foundIndex = _units.FindIndex(x => x.IndoorUnit == unit.IndoorUnit && x.Type == unit.Type);
                                if (foundIndex == -1)
                                {
                                    int freeIndex = _units.FindIndex(x => x.Enabled == false);
                                    if (freeIndex != -1)
                                        _units[freeIndex] = new LGIUUnit(unit) { Index = freeIndex };
                                }
                                else _units[foundIndex].Enabled = true;
                            }

                            break;
                    }
                    // The host receives the new list before the grid is rebuilt from it.
                    InitializeUnits(_units, new EventArgs());
                    FillUnitsTable();
                }
            }
        }



        /// <summary>
        /// Returns unitsCount units built with LGIUUnit(i) for i from 0. A count of 0 gives an
        /// empty list.
        /// </summary>
        private List<LGIUUnit> InitializeDefaultUnits(int unitsCount)
        {
            List<LGIUUnit> defaultUnits = new List<LGIUUnit>();
            int i;
            for (i = 0; i < unitsCount; i++)
            {
                defaultUnits.Add(new LGIUUnit(i));
            }
            return defaultUnits;
        }
        /// <summary>
        /// This method is triggered when user chages the value of cb_temperatureMode combo box.
        /// </summary>
        private void cb_temperatureMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event is raised only when the index differs from the stored mode, and the stored
            // mode is then updated either way.
            if ((int)this._temperatureMode != cb_temperatureMode.SelectedIndex)
                UpdateTemperatureMode((LgTemperatureMode)cb_temperatureMode.SelectedIndex, null);
            this._temperatureMode = (LgTemperatureMode)cb_temperatureMode.SelectedIndex;
        }

        /// <summary>
        /// This method updates the configuration parameters shown in the controls. It is called to initialize the values.
        /// </summary>
        internal void LoadGlobalParams(LgTemperatureMode tempMode, int timeoutInterframe, int timeoutPolling, LGControllerConfig slavesConfig, bool pdiEnabled)
        {
            // Setting SelectedIndex here fires cb_temperatureMode_SelectedIndexChanged, which
            // raises UpdateTemperatureMode when the loaded mode differs from the stored one.
            this.cb_temperatureMode.SelectedIndex = (int)tempMode;
            this.cb_pdiFeature.Checked = pdiEnabled;
            this.cb_SlavesConfig.SelectedIndex = (int)slavesConfig;
            this.nb_delayInterframe.Value = timeoutInterframe;
            this.nb_ansTout.Value = timeoutPolling;
            // The stored values are set after the controls, so ValidateConfigParams later compares
            // the controls against exactly what was loaded.
            this._slaveConfig = slavesConfig;
            this._timeoutInterframe = timeoutInterframe;
            this._timeoutPolling = timeoutPolling;
            this.pdiEnabled = pdiEnabled;

        }

        /// <summary>
        /// This method is called to select the LG model of the gateway, it shows or hide the
        /// combobox of Temperature Units.
        /// </summary>
        /// <param name="showTempoModePanel">Boolean value that indicates if the panel is shown or hidden.</param>
        internal void ShowTempMode(Boolean showTempoModePanel)
        {
            // Hiding the panel forces the stored mode to Celsius without raising
            // UpdateTemperatureMode.
            this.p_tempMode.Visible = showTempoModePanel;

            if (!showTempoModePanel)
                _temperatureMode = LgTemperatureMode.CELSIUS;

        }

        /// <summary>
        /// This method shows or hides the advanced options. It is called when the protocol module
        /// is inicialized.
        /// </summary>
        /// <param name="showAdvancedOptions">Boolean that indicates if the panel will be shown.</param>
        internal void ShowAdvancedOptions(Boolean showAdvancedOptions)
        {
            // panel3 holds the two timeout boxes.
            this.panel3.Visible = showAdvancedOptions;
        }

        /// <summary>
        /// This method updates the slave configuration, the timeouts and the PDI feature when they are changed.
        /// </summary>
        private void ValidateConfigParams(object sender, EventArgs e)
        {
            // Shared Validated handler of both numeric boxes and both combo boxes. When a watched
            // value differs, all four values are stored and ModifyConfiguration is raised once.
            if (cb_SlavesConfig.SelectedIndex != (int)this._slaveConfig || nb_delayInterframe.Value != this._timeoutInterframe || nb_ansTout.Value != this._timeoutPolling || cb_pdiFeature.Enabled != this.pdiEnabled)
            {
                // The index cast relies on the combo items following the LGControllerConfig order,
                // as the cast in LoadGlobalParams does.
                this._slaveConfig = (LGControllerConfig)cb_SlavesConfig.SelectedIndex;
                this._timeoutInterframe = (int)nb_delayInterframe.Value;
                this._timeoutPolling = (int)nb_ansTout.Value;
                this.pdiEnabled = cb_pdiFeature.Checked;
                ModifyConfiguration(sender, new MyEventArgs(this._slaveConfig, this._timeoutInterframe, this._timeoutPolling, this.pdiEnabled));
            }
        }

        /// <summary>
        /// Raises ModifyConfiguration and then UpdateConfigurationSlave every time the check box is
        /// validated, whether or not its state changed.
        /// </summary>
        private void cb_pdiFeature_Validated(object sender, EventArgs e)
        {
            pdiEnabled = cb_pdiFeature.Checked;
            ModifyConfiguration(sender, new MyEventArgs(this._slaveConfig, this._timeoutInterframe, this._timeoutPolling, this.pdiEnabled));
            UpdateConfigurationSlave(_slaveConfig, null);
        }


        #endregion



        /// <summary>
        /// Releases the designer component container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Visual Designer Code 

        protected internal System.ComponentModel.IContainer components;
        protected internal System.Windows.Forms.Panel panel2;
        protected internal System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Both numeric boxes are capped at 2500 and run ValidateConfigParams when validated.
        /// </summary>
        public NumericBoxEx nb_delayInterframe;
        public NumericBoxEx nb_ansTout;
        public System.Windows.Forms.DataGridView dgv_units;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        DataGridViewCheckAndTextColumn dataGridViewCheckAndTextColumn1;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        protected internal System.Windows.Forms.Panel panel3;
        protected internal MetroFramework.Components.MetroToolTip tt_lg;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private JalvirixLabel label3;
        private JalvirixLabel label1;
        private JalvirixLabel label6;
        private JalvirixLabel label5;
        private JalvirixLabel label2;
        private JalvirixLabel label4;
        private JalvirixLabel l_availableUnits;
        /// <summary>
        /// Two items loaded from resources, and the selected index is cast to LGControllerConfig.
        /// </summary>
        public ComboBoxEx cb_SlavesConfig;
        private JalvirixLabel metroLabel1;
        /// <summary>
        /// Two items loaded from resources, and the selected index is cast to LgTemperatureMode.
        /// </summary>
        public ComboBoxEx cb_temperatureMode;
        private JalvirixLabel metroLabel6;
        private Panel panel4;
        private JalvirixLabel metroLabel5;
        private Panel panel5;
        /// <summary>
        /// Shown or hidden by ShowTempMode.
        /// </summary>
        private Panel p_tempMode;
        /// <summary>
        /// Column1, col_mask, Column2 and col_IP are the grid columns, in the order the COL_
        /// constants address them.
        /// </summary>
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn col_mask;
        private DataGridViewComboBoxColumn Column2;
        private DataGridViewTextBoxColumn col_IP;
        private Panel p_pdi;
        private JalvirixButton b_discoverUnits;
        private JalvirixCheckBox cb_pdiFeature;
        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
        private Panel p_conf;
        /// <summary>
        /// Builds three areas: p_conf with the grid, the discover button and the unit count, panel5
        /// with the slave, temperature and PDI settings, and panel3 with the timeouts. Texts and
        /// layout come from resources. The grid allows no user-added or deleted rows, enters edit
        /// on selection and hides row headers. Every handler used above is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmExternalLG));
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label3 = new JalvirixLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new JalvirixLabel();
            this.label6 = new JalvirixLabel();
            this.label5 = new JalvirixLabel();
            this.b_discoverUnits = new JalvirixButton();
            this.label2 = new JalvirixLabel();
            this.dgv_units = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_mask = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.col_IP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel3 = new System.Windows.Forms.Panel();
            this.nb_delayInterframe = new NumericBoxEx();
            this.nb_ansTout = new NumericBoxEx();
            this.metroLabel1 = new JalvirixLabel();
            this.metroLabel6 = new JalvirixLabel();
            this.tt_lg = new MetroFramework.Components.MetroToolTip();
            this.label4 = new JalvirixLabel();
            this.l_availableUnits = new JalvirixLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.metroLabel5 = new JalvirixLabel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.p_pdi = new System.Windows.Forms.Panel();
            this.cb_pdiFeature = new JalvirixCheckBox();
            this.p_tempMode = new System.Windows.Forms.Panel();
            this.cb_temperatureMode = new ComboBoxEx();
            this.cb_SlavesConfig = new ComboBoxEx();
            this.p_conf = new System.Windows.Forms.Panel();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckAndTextColumn1 = new DataGridViewCheckAndTextColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_units)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_delayInterframe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ansTout)).BeginInit();
            this.panel5.SuspendLayout();
            this.p_pdi.SuspendLayout();
            this.p_tempMode.SuspendLayout();
            this.p_conf.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            this.panel2.Name = "panel2";
            this.tt_lg.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label3.Name = "label3";
            this.tt_lg.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Name = "panel1";
            this.tt_lg.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            this.tt_lg.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            this.tt_lg.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            this.tt_lg.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // b_discoverUnits
            // 
            resources.ApplyResources(this.b_discoverUnits, "b_discoverUnits");
            this.b_discoverUnits.BackColor = Color.FromArgb(224,236,224);
            this.b_discoverUnits.ForeColor = System.Drawing.Color.DimGray;
            this.b_discoverUnits.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_discoverUnits.Name = "b_discoverUnits";
            this.tt_lg.SetToolTip(this.b_discoverUnits, resources.GetString("b_discoverUnits.ToolTip"));
            this.b_discoverUnits.UseVisualStyleBackColor = false;
            this.b_discoverUnits.Click += new System.EventHandler(this.b_discoverUnits_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            this.tt_lg.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // dgv_units
            // 
            resources.ApplyResources(this.dgv_units, "dgv_units");
            this.dgv_units.AllowUserToAddRows = false;
            this.dgv_units.AllowUserToDeleteRows = false;
            this.dgv_units.AllowUserToResizeRows = false;
            this.dgv_units.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_units.BackgroundColor = System.Drawing.Color.White;
            this.dgv_units.BorderStyle = BorderStyle.None;
            this.dgv_units.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_units.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = SystemColors.Control;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.True;
            this.dgv_units.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dgv_units.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_units.Columns.AddRange(new DataGridViewColumn[] {
            this.Column1,
            this.col_mask,
            this.Column2,
            this.col_IP});
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Segoe UI", 8F);
            dataGridViewCellStyle6.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = Color.FromArgb(50, 100, 200);
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.False;
            this.dgv_units.DefaultCellStyle = dataGridViewCellStyle6;
            this.dgv_units.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dgv_units.EnableHeadersVisualStyles = false;
            this.dgv_units.GridColor = SystemColors.ControlLight;
            this.dgv_units.Name = "dgv_units";
            this.dgv_units.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle7.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = SystemColors.Control;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle7.WrapMode = DataGridViewTriState.True;
            this.dgv_units.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.dgv_units.RowHeadersVisible = false;
            this.dgv_units.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgv_units.RowsDefaultCellStyle = dataGridViewCellStyle8;
            this.dgv_units.RowTemplate.Height = 25;
            this.dgv_units.ShowCellToolTips = false;
            this.tt_lg.SetToolTip(this.dgv_units, resources.GetString("dgv_units.ToolTip"));
            this.dgv_units.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dgv_units_CellMouseDown);
            this.dgv_units.CellMouseEnter += new DataGridViewCellEventHandler(this.dgv_units_CellMouseEnter);
            this.dgv_units.CellMouseLeave += new DataGridViewCellEventHandler(this.dgv_units_CellMouseLeave);
            this.dgv_units.CellContentClick += new DataGridViewCellEventHandler(this.dgv_units_CellContentClick);
            this.dgv_units.CellValidated += new DataGridViewCellEventHandler(this.dgv_units_CellValidated);
            this.dgv_units.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgv_units_CellValidating);
            this.dgv_units.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgv_units_CurrentCellDirtyStateChanged);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.Resizable = DataGridViewTriState.False;
            this.Column1.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // col_mask
            // 
            this.col_mask.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_mask, "col_mask");
            this.col_mask.Name = "col_mask";
            this.col_mask.Resizable = DataGridViewTriState.False;
            this.col_mask.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.Resizable = DataGridViewTriState.False;
            // 
            // col_IP
            // 
            this.col_IP.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_IP, "col_IP");
            this.col_IP.Name = "col_IP";
            this.col_IP.Resizable = DataGridViewTriState.False;
            this.col_IP.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.nb_delayInterframe);
            this.panel3.Controls.Add(this.nb_ansTout);
            this.panel3.Controls.Add(this.label6);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Controls.Add(this.panel2);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Name = "panel3";
            this.tt_lg.SetToolTip(this.panel3, resources.GetString("panel3.ToolTip"));
            // 
            // nb_delayInterframe
            // 
            resources.ApplyResources(this.nb_delayInterframe, "nb_delayInterframe");
            this.nb_delayInterframe.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_delayInterframe.Maximum = new decimal(new int[] {
            2500,
            0,
            0,
            0});
            this.nb_delayInterframe.Name = "nb_delayInterframe";
            this.tt_lg.SetToolTip(this.nb_delayInterframe, resources.GetString("nb_delayInterframe.ToolTip"));
            this.nb_delayInterframe.Validated += new System.EventHandler(this.ValidateConfigParams);
            // 
            // nb_ansTout
            // 
            resources.ApplyResources(this.nb_ansTout, "nb_ansTout");
            this.nb_ansTout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_ansTout.Maximum = new decimal(new int[] {
            2500,
            0,
            0,
            0});
            this.nb_ansTout.Name = "nb_ansTout";
            this.tt_lg.SetToolTip(this.nb_ansTout, resources.GetString("nb_ansTout.ToolTip"));
            this.nb_ansTout.Validated += new System.EventHandler(this.ValidateConfigParams);
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.Black;
            this.metroLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel1.Name = "metroLabel1";
            this.tt_lg.SetToolTip(this.metroLabel1, resources.GetString("metroLabel1.ToolTip"));
            // 
            // metroLabel6
            // 
            resources.ApplyResources(this.metroLabel6, "metroLabel6");
            this.metroLabel6.ForeColor = System.Drawing.Color.Black;
            this.metroLabel6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel6.Name = "metroLabel6";
            this.tt_lg.SetToolTip(this.metroLabel6, resources.GetString("metroLabel6.ToolTip"));
            // 
            // tt_lg
            // 
            this.tt_lg.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_lg.StyleManager = null;
            this.tt_lg.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            this.tt_lg.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // l_availableUnits
            // 
            resources.ApplyResources(this.l_availableUnits, "l_availableUnits");
            this.l_availableUnits.ForeColor = System.Drawing.Color.Black;
            this.l_availableUnits.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_availableUnits.Name = "l_availableUnits";
            this.tt_lg.SetToolTip(this.l_availableUnits, resources.GetString("l_availableUnits.ToolTip"));
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            this.panel4.Name = "panel4";
            this.tt_lg.SetToolTip(this.panel4, resources.GetString("panel4.ToolTip"));
            // 
            // metroLabel5
            // 
            resources.ApplyResources(this.metroLabel5, "metroLabel5");
            this.metroLabel5.ForeColor = System.Drawing.Color.DimGray;
            this.metroLabel5.JalvirixStyle = JalvirixLabelStyle.Title;
            this.metroLabel5.Name = "metroLabel5";
            this.tt_lg.SetToolTip(this.metroLabel5, resources.GetString("metroLabel5.ToolTip"));
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.p_pdi);
            this.panel5.Controls.Add(this.p_tempMode);
            this.panel5.Controls.Add(this.metroLabel5);
            this.panel5.Controls.Add(this.cb_SlavesConfig);
            this.panel5.Controls.Add(this.panel4);
            this.panel5.Controls.Add(this.metroLabel1);
            this.panel5.Name = "panel5";
            this.tt_lg.SetToolTip(this.panel5, resources.GetString("panel5.ToolTip"));
            // 
            // p_pdi
            // 
            resources.ApplyResources(this.p_pdi, "p_pdi");
            this.p_pdi.Controls.Add(this.cb_pdiFeature);
            this.p_pdi.Name = "p_pdi";
            this.tt_lg.SetToolTip(this.p_pdi, resources.GetString("p_pdi.ToolTip"));
            // 
            // cb_pdiFeature
            // 
            resources.ApplyResources(this.cb_pdiFeature, "cb_pdiFeature");
            this.cb_pdiFeature.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_pdiFeature.Name = "cb_pdiFeature";
            this.tt_lg.SetToolTip(this.cb_pdiFeature, resources.GetString("cb_pdiFeature.ToolTip"));
            this.cb_pdiFeature.Validated += new System.EventHandler(this.cb_pdiFeature_Validated);
            // 
            // p_tempMode
            // 
            resources.ApplyResources(this.p_tempMode, "p_tempMode");
            this.p_tempMode.Controls.Add(this.metroLabel6);
            this.p_tempMode.Controls.Add(this.cb_temperatureMode);
            this.p_tempMode.Name = "p_tempMode";
            this.tt_lg.SetToolTip(this.p_tempMode, resources.GetString("p_tempMode.ToolTip"));
            // 
            // cb_temperatureMode
            // 
            resources.ApplyResources(this.cb_temperatureMode, "cb_temperatureMode");
            this.cb_temperatureMode.BackColor = System.Drawing.Color.White;
            this.cb_temperatureMode.DrawMode = DrawMode.OwnerDrawFixed;
            this.cb_temperatureMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_temperatureMode.FormattingEnabled = true;
            this.cb_temperatureMode.GreyedBackColor = false;
            this.cb_temperatureMode.Items.AddRange(new object[] {
            resources.GetString("cb_temperatureMode.Items"),
            resources.GetString("cb_temperatureMode.Items1")});
            this.cb_temperatureMode.Name = "cb_temperatureMode";
            this.tt_lg.SetToolTip(this.cb_temperatureMode, resources.GetString("cb_temperatureMode.ToolTip"));
            this.cb_temperatureMode.SelectedIndexChanged += new System.EventHandler(this.cb_temperatureMode_SelectedIndexChanged);
            this.cb_temperatureMode.Validated += new System.EventHandler(this.ValidateConfigParams);
            // 
            // cb_SlavesConfig
            // 
            resources.ApplyResources(this.cb_SlavesConfig, "cb_SlavesConfig");
            this.cb_SlavesConfig.BackColor = System.Drawing.Color.White;
            this.cb_SlavesConfig.DrawMode = DrawMode.OwnerDrawFixed;
            this.cb_SlavesConfig.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_SlavesConfig.FormattingEnabled = true;
            this.cb_SlavesConfig.GreyedBackColor = false;
            this.cb_SlavesConfig.Items.AddRange(new object[] {
            resources.GetString("cb_SlavesConfig.Items"),
            resources.GetString("cb_SlavesConfig.Items1")});
            this.cb_SlavesConfig.Name = "cb_SlavesConfig";
            this.tt_lg.SetToolTip(this.cb_SlavesConfig, resources.GetString("cb_SlavesConfig.ToolTip"));
            this.cb_SlavesConfig.Validated += new System.EventHandler(this.ValidateConfigParams);
            // 
            // p_conf
            // 
            resources.ApplyResources(this.p_conf, "p_conf");
            this.p_conf.Controls.Add(this.label1);
            this.p_conf.Controls.Add(this.panel1);
            this.p_conf.Controls.Add(this.l_availableUnits);
            this.p_conf.Controls.Add(this.label2);
            this.p_conf.Controls.Add(this.label4);
            this.p_conf.Controls.Add(this.b_discoverUnits);
            this.p_conf.Controls.Add(this.dgv_units);
            this.p_conf.Name = "p_conf";
            this.tt_lg.SetToolTip(this.p_conf, resources.GetString("p_conf.ToolTip"));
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
            this.dataGridViewTextBoxColumn2.Resizable = DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewComboBoxColumn1
            // 
            this.dataGridViewComboBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewComboBoxColumn1, "dataGridViewComboBoxColumn1");
            this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
            this.dataGridViewComboBoxColumn1.Resizable = DataGridViewTriState.False;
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
            // dataGridViewCheckAndTextColumn1
            // 
            this.dataGridViewCheckAndTextColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewCheckAndTextColumn1, "dataGridViewCheckAndTextColumn1");
            this.dataGridViewCheckAndTextColumn1.Name = "dataGridViewCheckAndTextColumn1";
            this.dataGridViewCheckAndTextColumn1.Resizable = DataGridViewTriState.True;
            // 
            // frmExternalLG
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.p_conf);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmExternalLG";
            this.tt_lg.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load +=new System.EventHandler(this.frmExternalLG_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_units)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_delayInterframe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ansTout)).EndInit();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.p_pdi.ResumeLayout(false);
            this.p_pdi.PerformLayout();
            this.p_tempMode.ResumeLayout(false);
            this.p_tempMode.PerformLayout();
            this.p_conf.ResumeLayout(false);
            this.p_conf.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion    

    }
}
