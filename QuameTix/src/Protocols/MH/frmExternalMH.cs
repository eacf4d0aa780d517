/*
 * Lets a user configure an MH link: two grids of indoor and outdoor units, a panel of global
 * communication parameters, and an optional consumption section that hosts an embedded
 * meter-assignment form. The owner fills the form through its internal methods:
 * InitializeUnitsArray before FillUnitsTable, LoadGlobalParams before any control can call
 * SaveGlobalParams, and SetConsumptionEnabled and InitializeUnitsArray before
 * InitializeConsumption. A grid edit flows from validation to CellValidated, then to
 * SaveUnitInformation, which copies the row back into its MhUnit, and then out to the owner
 * through the public events. Several cells selected in one column are remembered on mouse down and
 * all given the same value when the current cell's dirty state changes. The unit lists, the
 * selection and the shared global config are the state these handlers pass between them.
 */
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Forms.EnergyMeters;
using QuameTix.Properties;
using QuameTix.Protocols.MH.Models;
using QuameTix.Protocols.MHI.Models;
using QuameTix.JalvirixUtils;
using SelroTor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using static QuameTix.Protocols.MH.JalvirixMH;

namespace QuameTix.Protocols.MH
{
    public partial class frmExternalMH : Form
    {
        #region Fields
        /// <summary>
        /// Working copies of the indoor units. List index i always matches grid row i, because
        /// FillUnitsTable adds rows in list order and every handler uses the row index to index the
        /// list.
        /// </summary>
        private List<MhUnit> _indoorUnits;
        /// <summary>
        /// Outdoor counterpart of _indoorUnits, with the same rule that list index equals row index
        /// in dgv_outdoorUnits.
        /// </summary>
        private List<MhUnit> _outdoorUnits;
        /// <summary>
        /// Set by InitializeComms. While it is null, b_discoverUnits_Click logs an error and
        /// refuses to open the discovery dialog.
        /// </summary>
        private V6CommObject _mComm;
        /// <summary>
        /// Licence limits from InitializeLicense. They only shape the text of l_availableUnits;
        /// nothing here enforces them on the grids.
        /// </summary>
        private int maxIU;
        private int maxOU;
        /// <summary>
        /// Holds the same object that was passed to LoadGlobalParams, not a copy. SaveGlobalParams
        /// and cb_ou_monitoring_CheckedChanged write into it directly, so the caller's object
        /// changes as well.
        /// </summary>
        private MhiGlobalConfig _globalConfig;
        private Internal_Protocol _internalProtocol;
        /// <summary>
        /// Exists only after LoadEnergyMeters has run with consumption enabled. Callers check
        /// p_consumptionFunc.Controls.Count before they touch it.
        /// </summary>
        public frmMeterAssignment _frmMeterAssignment;
        /// <summary>
        /// A copy made in InitializeConsumption. This form handles its DrawAssignmentTable event
        /// and sends the whole object to the owner through UpdateConsumptionFunction.
        /// </summary>
        private ConsumptionFunction _consFunction;
        /// <summary>
        /// Set by SetConsumptionEnabled. LoadEnergyMeters reads it, so it must be set before
        /// InitializeConsumption for the meter form to be embedded.
        /// </summary>
        private bool _consumptionEnabled;
        /// <summary>
        /// Only passed on to the discovery dialog. Whether the radio buttons are visible is
        /// controlled separately.
        /// </summary>
        private bool _superlinkEnabled;
        /// <summary>
        /// A single-column multi-selection captured on mouse down. The dirty-state handlers consume
        /// it and clear it, and a failed validation also clears it so that a refused value is never
        /// copied across rows.
        /// </summary>
        private DataGridViewSelectedCellCollection selected;

        /// <summary>
        /// Lets SetLabelProperties call itself again on the UI thread through Control.Invoke.
        /// </summary>
        private delegate void SetLabelPropertiesCallback(Label l, string text);

        #endregion

        #region Constants
        ////Table constants
        private const int IU_MIN = 0;
        /// <summary>
        /// Indoor addresses accepted by IsValidCellValue run from 0 to 127 inclusive, so "127"
        /// passes and "128" is refused.
        /// </summary>
        private const int IU_MAX = 127;
        private const int OU_MIN = 0;
        /// <summary>
        /// Outdoor addresses run from 0 to 35 inclusive. For example, "36" raises the error_validOU
        /// message.
        /// </summary>
        private const int OU_MAX = 35;
        /// <summary>
        /// Both grids share these column indices, which must follow the column order set in
        /// InitializeComponent: the check box first, then the address, then the description.
        /// </summary>
        private const int COL_ENABLED = 0;
        private const int COL_UNIT_ADDRESS = 1;
        private const int COL_DESCRIPTION = 2;
#endregion

#region Custom Event
        /// <summary>
        /// Notifications to the owner. The sender carries the unit, unit list, config or flag
        /// involved, and the MyEventArgs carries the row index and an indoor (true) or outdoor
        /// (false) flag.
        /// </summary>
        public event EventHandler<MyEventArgs> InitializeUnits;
        public event EventHandler<MyEventArgs> AddRemoveUnit;
        public event EventHandler<MyEventArgs> ModifyUnit;
        public event EventHandler<MyEventArgs> ModifyUnitNoUpdate;
        public event EventHandler<MyEventArgs> UpdateGlobalParamConfig;
        public event EventHandler<MyEventArgs> UpdateConsumptionFunction;
        public event EventHandler<MyEventArgs> AddRemoveAllOU;
        public event EventHandler<MyEventArgs> StopUpdate;
#endregion

        #region Properties
        /// <summary>
        /// True while FillUnitsTable rebuilds the grids. The CellValidated handlers then skip
        /// saving and raising events, so a reload does not look like user edits.
        /// </summary>
        public bool AutoChangeTable { get; set; }
        /// <summary>
        /// While true, SaveGlobalParams ignores control changes, so a caller can set it while
        /// values are being loaded to avoid echoing them back as edits.
        /// </summary>
        public bool LoadingForm { get; set; }
        #endregion

        #region Events

        private void frmExternalMH_Load(object sender, EventArgs e)
        {

            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();
            JalvirixAnalytics.TrackScreen(this.Name);

            // DoubleBuffered is a protected property of Control, so it is reached through
            // reflection with BindingFlags.NonPublic. Enabling it cuts flicker when many rows are
            // repainted.
            this.dgv_outdoorUnits.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this.dgv_outdoorUnits, true, null);
            this.dgv_indoorUnits.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this.dgv_indoorUnits, true, null);

            // SetCustomTooltips indexes columns by the COL_ constants, so it relies on the three
            // columns InitializeComponent has already added.
            SetCustomTooltips();
            // Runs after InitializeComponent, so the OEM colour replaces the selection colour that
            // the designer set on both grids.
            SetOEMResources();
        }

        public frmExternalMH()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods

        /// <summary>
        /// A Form can only be placed in another control's Controls collection when TopLevel is
        /// false, so the meter form is embedded as a child of p_consumptionFunc. Nothing happens
        /// unless SetConsumptionEnabled(true) was called first.
        /// </summary>
        void LoadEnergyMeters()
        {          
            if (_consumptionEnabled)
            {
                _frmMeterAssignment = new frmMeterAssignment(_consFunction);
                _frmMeterAssignment.TopLevel = false;
                p_consumptionFunc.Controls.Add(_frmMeterAssignment);
                _frmMeterAssignment.SetExternalProtocol(External_Protocol.MH);
                // When the meter form saves, this form forwards its own _consFunction to the owner
                // through FrmMeterAssignment_SaveMetersConfig.
                _frmMeterAssignment.SaveMetersConfig += FrmMeterAssignment_SaveMetersConfig;  
                _frmMeterAssignment.Show();   
            }           
        }

        /// <summary>
        /// Setting Checked raises cb_enableConsumption_CheckedChanged only when the value actually
        /// changes. That handler can already regenerate assignments and notify the owner before the
        /// columns below are built.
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

        private void FrmMeterAssignment_SaveMetersConfig(object sender, EventArgs e)
        {
            // Sends the whole consumption function as the sender with null arguments, the same
            // shape that every other UpdateConsumptionFunction call here uses.
            UpdateConsumptionFunction(_consFunction, null);
        }

        private void SetOEMResources()
        {
            // OEM - APPLY THE CUSTOM RESOURCE
            this.dgv_outdoorUnits.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            this.dgv_outdoorUnits.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            this.dgv_indoorUnits.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            this.dgv_indoorUnits.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        private void SetCustomTooltips()
        {
            tt_mh.SetToolTip(nb_timeout, Resources.tooltip_nb_timeout);
            tt_mh.SetToolTip(nb_delay, Resources.tooltip_nb_delay);
            tt_mh.SetToolTip(nb_cadence, Resources.tooltip_nb_cadence);
            tt_mh.SetToolTip(cb_temperatureUnits, Resources.tooltip_cb_temperatureUnits);
            tt_mh.SetToolTip(cb_ou_monitoring, Resources.tooltip_cb_ou_monitoring);
            tt_mh.SetToolTip(cb_temperatureResolution, Resources.tooltip_cb_temperatureResolution);
            tt_mh.SetToolTip(b_discoverUnits, Resources.tooltip_b_discoverUnits);

            dgv_outdoorUnits.Columns[COL_ENABLED].ToolTipText = Properties.Resources.sm_unitTooltip;
            dgv_outdoorUnits.Columns[COL_UNIT_ADDRESS].ToolTipText = Properties.Resources.sm_IUTooltip;
            dgv_outdoorUnits.Columns[COL_DESCRIPTION].ToolTipText = Properties.Resources.sm_descriptionTooltip;

            dgv_indoorUnits.Columns[COL_ENABLED].ToolTipText = Properties.Resources.sm_unitTooltip;
            dgv_indoorUnits.Columns[COL_UNIT_ADDRESS].ToolTipText = Properties.Resources.sm_OUTooltip;
            dgv_indoorUnits.Columns[COL_DESCRIPTION].ToolTipText = Properties.Resources.sm_descriptionTooltip;
        }

        /// <summary>
        /// Setting text from a worker thread would touch the control off its owning thread. When
        /// InvokeRequired is true, the method queues itself on the UI thread and Invoke blocks
        /// until it has run; on that second pass InvokeRequired is false and the text is set.
        /// </summary>
        private void SetLabelProperties(Label l, string text)
        {
            //if the control calling this function belongs a Thread other than the Main UI Thread calling this function from where this control was created, 
            //call the function Invoke again, this time as a Delegate;
            if (l.InvokeRequired)
            {
                SetLabelPropertiesCallback d = new SetLabelPropertiesCallback(SetLabelProperties);
                Invoke(d, new object[] { l, text });
            }
            else
                l.Text = text;
        }

        internal void InitializeComms(V6CommObject mComm)
        {
            _mComm = mComm;
        }

        /// <summary>
        /// Picks one of three label texts. When both limits are -1 the label shows "-". When maxIU
        /// is 128 it uses a special wording. Otherwise, for example maxIU 64 and maxOU 8, it shows
        /// "64 &lt;IU text&gt; / 8 &lt;OU text&gt;".
        /// </summary>
        internal void InitializeLicense(int maxIU, int maxOU)
        {
            this.maxIU = maxIU;
            this.maxOU = maxOU;
            if (this.maxIU == -1 && this.maxOU == -1)
                SetLabelProperties(l_availableUnits, "-");
            else if (this.maxIU == 128)
                SetLabelProperties(l_availableUnits, this.maxIU.ToString() + " " + Resources.text_IU + " or 80 " + Resources.text_IU + " / " + this.maxOU.ToString() + " " + Resources.text_OU);
            else
                SetLabelProperties(l_availableUnits, this.maxIU.ToString() + " " + Resources.text_IU + " / " + this.maxOU.ToString() + " " + Resources.text_OU);
        }

        /// <summary>
        /// Builds new MhUnit instances with the copy constructor. Edits in the grids therefore
        /// change these objects, not the caller's list entries, until they are handed back through
        /// the events.
        /// </summary>
        internal void InitializeUnitsArray(List<MhUnit> iuUnits, List<MhUnit> ouUnits)
        {
            this._indoorUnits = new List<MhUnit>();
            this._outdoorUnits = new List<MhUnit>();

            foreach (MhUnit iu in iuUnits)
            {
                _indoorUnits.Add(new MhUnit(iu));
            }
            foreach (MhUnit ou in ouUnits)
            {
                _outdoorUnits.Add(new MhUnit(ou));
            }
        }

        /// <summary>
        /// Must come after InitializeUnitsArray, because DrawAssignmentTable, handled below, builds
        /// assignments from _indoorUnits.
        /// </summary>
        internal void InitializeConsumption(ConsumptionFunction consumptionFunc)
        {
            _consFunction = new ConsumptionFunction(consumptionFunc);
            _consFunction.DrawAssignmentTable += _consFunction_DrawAssignmentTable;

            LoadEnergyMeters();

        }

        /// <summary>
        /// Raised by the consumption function itself. Assignments are rebuilt from the current
        /// indoor units, redrawn, and then sent to the owner.
        /// </summary>
        private void _consFunction_DrawAssignmentTable(object sender, EventArgs e)
        {
            _consFunction.GenerateAssignmentsList(_indoorUnits);
            UpdateConsumptionTable();
            UpdateConsumptionFunction(_consFunction, null);

        }

        internal void EnableMonitoringOU(bool enable)
        {
            this.p_monitoringOU.Visible = enable;
        }
        /// <summary>
        /// Hides the whole consumption panel and disables its check box when status is false. The
        /// stored flag decides whether LoadEnergyMeters embeds the meter form.
        /// </summary>
        internal void SetConsumptionEnabled(bool status)
        {
            p_consumption.Visible = status;
            cb_enableConsumption.Enabled = status;
            _consumptionEnabled = status;

        }

        /// <summary>
        /// The two flags are independent: enable is only passed to the discovery dialog, while
        /// visible shows or hides the SUPERLINK radio buttons.
        /// </summary>
        internal void SetSuperLinkEnabled(bool enable, bool visible)
        {
            _superlinkEnabled = enable;
            p_superlink.Visible = visible;
        }

        private void dgv_outdoorUnits_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            string errorMessage = "";
            // Passing false selects the outdoor address range of 0 to 35.
            if (!IsValidCellValue(e.FormattedValue, e.ColumnIndex, e.RowIndex, ref errorMessage, false))
            {
                // The validation fails as well: Mono ends the edit in CancelEdit and then keeps
                // the refused value unless the validation fails.
                e.Cancel = true;
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], errorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Clearing the selection stops the dirty-state handler from copying the refused
                // value into the other selected cells.
                selected = null;
                ((DataGridView)sender).CancelEdit();
            }
        }

        private void dgv_indoorUnits_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            string errorMessage = "";
            // Passing true selects the indoor address range of 0 to 127.
            if (!IsValidCellValue(e.FormattedValue, e.ColumnIndex, e.RowIndex, ref errorMessage, true))
            {
                // The validation fails as well: Mono ends the edit in CancelEdit and then keeps
                // the refused value unless the validation fails.
                e.Cancel = true;
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], errorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                selected = null;
                ((DataGridView)sender).CancelEdit();
            }
        }

        /// <summary>
        /// A user edit is saved into its MhUnit first, so the events below carry updated data.
        /// RequiresRecreateSignals returns true for all three grid columns, so a cell edit raises
        /// ModifyUnit and ModifyUnitNoUpdate is reached only for some other column index.
        /// </summary>
        private void dgv_outdoorUnits_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (!AutoChangeTable)
            {
                CommonUtils.StoreEditedValue(dgv_outdoorUnits[e.ColumnIndex, e.RowIndex]);
                SaveUnitInformation(e.RowIndex, false);

                if (e.ColumnIndex == COL_ENABLED)
                    AddRemoveUnit(_outdoorUnits[e.RowIndex], new MyEventArgs(e.RowIndex, false, true, false));

                if (RequiresRecreateSignals(e.ColumnIndex))
                    ModifyUnit(_outdoorUnits[e.RowIndex], new MyEventArgs(e.RowIndex, false, true));
                else
                    ModifyUnitNoUpdate(_outdoorUnits[e.RowIndex], new MyEventArgs(e.RowIndex, false));
            }
        }

        private void dgv_indoorUnits_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (!AutoChangeTable)
            {
                CommonUtils.StoreEditedValue(dgv_indoorUnits[e.ColumnIndex, e.RowIndex]);
                SaveUnitInformation(e.RowIndex, true);

                if (e.ColumnIndex == COL_ENABLED)
                    AddRemoveUnit(_indoorUnits[e.RowIndex], new MyEventArgs(e.RowIndex, true, true, false));

                if (RequiresRecreateSignals(e.ColumnIndex))
                    ModifyUnit(_indoorUnits[e.RowIndex], new MyEventArgs(e.RowIndex, true, true));
                else
                    ModifyUnitNoUpdate(_indoorUnits[e.RowIndex], new MyEventArgs(e.RowIndex, true));

                // Only the Enabled and address columns change which indoor units take part in
                // consumption assignments, so a description edit does not trigger regeneration.
                // Outdoor edits never regenerate them.
                if (_consFunction.Enabled)
                {
                    if (e.ColumnIndex == COL_ENABLED ||
                        e.ColumnIndex == COL_UNIT_ADDRESS)
                    {
                        _consFunction.GenerateAssignmentsList(_indoorUnits);
                        UpdateConsumptionTable();
                        UpdateConsumptionFunction(_consFunction, null);
                    }
                }
            }

        }


        private void dgv_outdoorUnits_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void dgv_indoorUnits_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
        }


        private void dgv_outdoorUnits_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
        }


        private void dgv_indoorUnits_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
        }

       
        #endregion

        //OUTDOORS==============

        /// <summary>
        /// A tick is committed as it is clicked, which raises CellValidated: Mono raises no
        /// CurrentCellDirtyStateChanged for a check box.
        /// </summary>
        private void dgv_outdoorUnits_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == COL_ENABLED)
            {
                dgv_outdoorUnits.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dgv_outdoorUnits_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            #region Detect Multiselected cell
            // Works only when the mouse-down handler captured a selection of more than one cell,
            // all in the current cell's column. Any other dirty change falls through so the normal
            // CellValidated path handles it.
            if (selected != null)
            {
                // if it's the same row, it's not a multiselect
                if (selected.Count <= 1)
                    return;
                if (selected[0].ColumnIndex != this.dgv_outdoorUnits.CurrentCell.ColumnIndex)
                    return;
                // Text cells are copied once the edit is committed and validated.
                if (selected[0].ColumnIndex != COL_ENABLED && this.dgv_outdoorUnits.IsCurrentCellDirty)
                    return;

                object newValue = null;
                // Raised once before the loop, so the owner hears about the batch before the
                // per-row events that follow.
                StopUpdate(null, new MyEventArgs());
                // For the check box column the new value is the opposite of the current cell's
                // Value. For example, a Value of true gives false to every selected cell.
                if (selected[0].ColumnIndex == COL_ENABLED)
                {
                    // Preserve the boolean values
                    if (Convert.ToBoolean(this.dgv_outdoorUnits.CurrentCell.Value))
                        newValue = false;
                    else
                        newValue = true;
                }
                else if (selected[0].ColumnIndex == COL_UNIT_ADDRESS || selected[0].ColumnIndex == COL_DESCRIPTION)
                {
                    newValue = this.dgv_outdoorUnits.CurrentCell.Value;
                }

                // Each cell is assigned, saved into its unit and reported. isLast is true only for
                // the final cell, so three cells give false, false, true.
                for (int i = 0; i < selected.Count; i++)
                {
                    // Assign the value
                    selected[i].Value = newValue;
                    // Save the information
                    SaveUnitInformation(selected[i].RowIndex, false);
                    // If you have selected the processing cell = true instead of false
                    if (selected[i].ColumnIndex == COL_ENABLED)
                    {
                        bool isLast = i == (selected.Count - 1);
                        AddRemoveUnit(this._outdoorUnits[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, false, isLast, true));
                    }
                    // Delete and re-create the signals
                    if (RequiresRecreateSignals(selected[i].ColumnIndex))
                    {
                        bool isLast = i == (selected.Count - 1);
                        ModifyUnit(this._outdoorUnits[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, false, isLast));
                    }
                    else
                        ModifyUnitNoUpdate(this._outdoorUnits[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, false));
                }
                // Cleared so that a later dirty change on the same cells does not replay the
                // batch.
                selected = null;
            }
            #endregion
        }

        //INDOORS

        /// <summary>
        /// A tick is committed as it is clicked, which raises CellValidated: Mono raises no
        /// CurrentCellDirtyStateChanged for a check box.
        /// </summary>
        private void dgv_indoorUnits_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == COL_ENABLED)
            {
                dgv_indoorUnits.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Mirrors the outdoor handler with indoor lists and the indoor flag. Unlike
        /// dgv_indoorUnits_CellValidated, this path does not regenerate consumption assignments.
        /// </summary>
        private void dgv_indoorUnits_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            #region Detect Multiselected cell
            if (selected != null)
            {
                // if it's the same row, it's not a multiselect
                if (selected.Count <= 1)
                    return;
                if (selected[0].ColumnIndex != this.dgv_indoorUnits.CurrentCell.ColumnIndex)
                    return;
                if (selected[0].ColumnIndex != COL_ENABLED && this.dgv_indoorUnits.IsCurrentCellDirty)
                    return;

                object newValue = null;
                StopUpdate(null, new MyEventArgs());
                if (selected[0].ColumnIndex == COL_ENABLED)
                {
                    // Preserve the boolean values
                    if (Convert.ToBoolean(this.dgv_indoorUnits.CurrentCell.Value))
                        newValue = false;
                    else
                        newValue = true;
                }
                else if (selected[0].ColumnIndex == COL_UNIT_ADDRESS || selected[0].ColumnIndex == COL_DESCRIPTION)
                {
                    newValue = this.dgv_indoorUnits.CurrentCell.Value;
                }

                for (int i = 0; i < selected.Count; i++)
                {
                    // Assign the value
                    selected[i].Value = newValue;
                    // Save the information
                    SaveUnitInformation(selected[i].RowIndex, true);
                    // If you have selected the processing cell = true instead of false
                    if (selected[i].ColumnIndex == COL_ENABLED)
                    {
                        bool isLast = i == (selected.Count - 1);
                        AddRemoveUnit(this._indoorUnits[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, true, isLast, true));
                        
                    }
                    // Delete and re-create the signals
                    if (RequiresRecreateSignals(selected[i].ColumnIndex))
                    {
                        bool isLast = i == (selected.Count - 1);
                        ModifyUnit(this._indoorUnits[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, true, isLast));
                    }
                    else
                        ModifyUnitNoUpdate(this._indoorUnits[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, true));
                }
                selected = null;
            }
            #endregion
        }


        /// <summary>
        /// The selection is remembered only when every selected cell is in one column. A
        /// mixed-column or empty selection clears it.
        /// </summary>
        private void dgv_outdoorUnits_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // For example, cells (column 0, row 2) and (column 0, row 5) keep col at 0 and are
            // remembered. Adding (column 2, row 5) sets col to -1 and clears selected.
            if (this.dgv_outdoorUnits.SelectedCells.Count > 0)
            {
                int col = this.dgv_outdoorUnits.SelectedCells[0].ColumnIndex;
                foreach (DataGridViewCell cell in this.dgv_outdoorUnits.SelectedCells)
                {
                    if (col != cell.ColumnIndex)
                    {
                        col = -1;
                        break;
                    }
                }
                selected = (col != -1) ? this.dgv_outdoorUnits.SelectedCells : null;
            }
            else
                selected = null;
        }

        private void dgv_indoorUnits_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (this.dgv_indoorUnits.SelectedCells.Count > 0)
            {
                int col = this.dgv_indoorUnits.SelectedCells[0].ColumnIndex;
                foreach (DataGridViewCell cell in this.dgv_indoorUnits.SelectedCells)
                {
                    if (col != cell.ColumnIndex)
                    {
                        col = -1;
                        break;
                    }
                }
                selected = (col != -1) ? this.dgv_indoorUnits.SelectedCells : null;
            }
            else
                selected = null;
        }

        /// <summary>
        /// Copies the grid row at unitIndex into the unit at the same list index. Any exception,
        /// such as an index past the end of the list, makes it return false instead of propagating.
        /// </summary>
        private bool SaveUnitInformation( int unitIndex, bool isIndoor)
        {
            try
            {
                if (isIndoor)
                {
                    _indoorUnits[unitIndex].UpdateInfoFromRow(dgv_indoorUnits.Rows[unitIndex], isIndoor);
                }
                else
                {
                    _outdoorUnits[unitIndex].UpdateInfoFromRow(dgv_outdoorUnits.Rows[unitIndex], isIndoor);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds both grids from the lists in order, so grid row i shows list entry i.
        /// AutoChangeTable stays true for the whole rebuild so that the validated handlers ignore
        /// the added rows.
        /// </summary>
        internal void FillUnitsTable()
        {
            AutoChangeTable = true;

            this.dgv_outdoorUnits.Rows.Clear();
            foreach (MhUnit u in _outdoorUnits)
            {
                this.dgv_outdoorUnits.Rows.Add(u.GetMyRow(u, false));
            }

            this.dgv_indoorUnits.Rows.Clear();
            foreach (MhUnit u in _indoorUnits)
            {
                this.dgv_indoorUnits.Rows.Add(u.GetMyRow(u, true));
            }

            AutoChangeTable = false;
        }

        /// <summary>
        /// Only the address column is checked. For example, "abc" fails int.TryParse and "36" on
        /// the outdoor grid exceeds OU_MAX, and both set the matching error message and return
        /// false. The check box and description columns always pass.
        /// </summary>
        private bool IsValidCellValue(object newValue, int columnIndex, int rowIndex, ref string errorMessage, bool isIndoor)
        {
            int intValue = 0;

            switch (columnIndex)
            {
                case COL_ENABLED:
                    #region Checkbox value detected
                    return true;
                #endregion
                case COL_DESCRIPTION:
                    #region Name value detected
                    return true;
                #endregion
                case COL_UNIT_ADDRESS:
                    #region Unit Address value detected
                    int max;
                    int min;

                    if (isIndoor)
                    {
                        max = IU_MAX;
                        min = IU_MIN;
                    }
                    else
                    {
                        max = OU_MAX;
                        min = OU_MIN;
                    }

                    if (!int.TryParse(newValue.ToString(), out intValue) || (intValue - 0) < (min) || (intValue - 0) > (max))
                    {
                        if (isIndoor)
                            errorMessage = Resources.error_validIU;
                        else
                            errorMessage = Resources.error_validOU;
                        return false;
                    }
                    return true;
                #endregion
                default:
                    return true;
            }
        }

        /// <summary>
        /// Every column the grids define returns true here. Only an index outside the three
        /// constants yields false.
        /// </summary>
        private bool RequiresRecreateSignals(int columnIndex)
        {
            //Detect change and create/delete signals
            switch (columnIndex)
            {
                case COL_ENABLED:
                    #region Checkbox value detected
                    return true;
                #endregion
                case COL_DESCRIPTION:
                    #region Name value detected
                    return true;
                #endregion
                case COL_UNIT_ADDRESS:
                    #region Unit Address value detected
                    return true;
                #endregion
                default:
                    return false;
            }
        }


        /// <summary>
        /// Shared handler for every global-parameter control. It rewrites all fields of
        /// _globalConfig from the controls each time, so _globalConfig must already have been set
        /// by LoadGlobalParams. Switching radio buttons raises CheckedChanged on both buttons, so
        /// this runs twice for one switch.
        /// </summary>
        private void SaveGlobalParams(object sender, EventArgs e)
        {
            if (!LoadingForm)
            {
                _globalConfig.CommProtocol = rb_superlink1.Checked ? MhiCommunicationProtocol.SUPERLINK1 : MhiCommunicationProtocol.SUPERLINK2;

                // When the selected protocol is not the enum's zero value, unticking the two check
                // boxes raises their own handlers, which notify the owner through AddRemoveAllOU
                // and UpdateConsumptionFunction before the panels are hidden. Going back only
                // shows the panels again; it does not re-tick the boxes.
                if (_globalConfig.CommProtocol != 0)
                {
                    cb_ou_monitoring.Checked = false;
                    cb_enableConsumption.Checked = false;


                    p_monitoringOU.Visible = false;
                    p_consumption.Visible = false;

                }
                else
                {

                    p_monitoringOU.Visible = true;
                    p_consumption.Visible = true;
                }

                _globalConfig.TimeoutResponse = (int)nb_timeout.Value;
                _globalConfig.MonitoringCadence = (int)nb_cadence.Value;
                _globalConfig.DelayInterframe = (int)nb_delay.Value;
                // The combo item order must match the enum numbering, since SelectedIndex is cast
                // directly. With no selection the index is -1, and that value is stored as is.
                _globalConfig.MhTemperatureUnits = (MHITemperatureMode)cb_temperatureUnits.SelectedIndex;
                _globalConfig.MHITemperatureResolution = (MHITemperatureResolution)cb_temperatureResolution.SelectedIndex;
                // Read after the possible untick above, so it records the state that has just been
                // forced.
                _globalConfig.MonitoringOU = cb_ou_monitoring.Checked;

                UpdateGlobalParamConfig(_globalConfig, new MyEventArgs(true));
            }
        }

        private void b_discoverUnits_Click(object sender, EventArgs e)
        {
            if (this._mComm == null)
            {
                SessionLog.WriteError(Properties.Resources.error_mCommNull, 0);
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.state_notConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The dialog receives the current row counts as the sizes of the unit tables. Its
            // results are applied only when it reports saveChanges.
            using (frmDiscoverMH frmDiscoverMH = new frmDiscoverMH(this._mComm, dgv_indoorUnits.RowCount, dgv_outdoorUnits.RowCount, _globalConfig, _superlinkEnabled))
            {
                frmDiscoverMH.StartPosition = FormStartPosition.CenterParent;
                frmDiscoverMH.ShowDialog();

                if (frmDiscoverMH.saveChanges)
                {
                    switch (frmDiscoverMH.ExportMode)
                    {
                        // Both lists are rebuilt as disabled defaults sized to the grids, and then
                        // the first slots are overwritten with scanned units in scan order. With
                        // 128 rows and 3 scanned indoor units, slots 0 to 2 hold scanned units and
                        // slots 3 to 127 stay default.
                        case 0: //NEW
                            #region NEW
                            _indoorUnits = InitializeDefaultUnits(dgv_indoorUnits.RowCount, true);
                            _outdoorUnits = InitializeDefaultUnits(dgv_outdoorUnits.RowCount, false);
                            for (int i = 0; i < frmDiscoverMH.ScannedIuUnits.Count; i++)
                            {
                                _indoorUnits[i] = frmDiscoverMH.ScannedIuUnits[i];
                            }
                            for (int i = 0; i < frmDiscoverMH.ScannedOuUnits.Count; i++)
                            {
                                _outdoorUnits[i] = frmDiscoverMH.ScannedOuUnits[i];
                            }

                            break;
                        #endregion
                        // A scanned unit matches an existing one when the indoor address, outdoor
                        // address and IsIndoor flag all agree; only Enabled is copied onto a
                        // match. An unmatched unit takes the first disabled slot, with Index set
                        // to that slot, and is dropped when no slot is free.
                        case 1: //MERGE
                            #region MERGE
                            foreach (MhUnit unit in frmDiscoverMH.ScannedIuUnits)
                            {
                                //Find existing unit
                                int existingIndex = _indoorUnits.FindIndex(x => x.IndoorUnitAddress == unit.IndoorUnitAddress && x.OutdoorUnitAddress == unit.OutdoorUnitAddress && x.IsIndoor == unit.IsIndoor);

                                //Unit doesnt exist
                                if (existingIndex == -1)
                                {
                                    // Get the first unused unit
                                    int searchIndex = _indoorUnits.FindIndex(x => x.Enabled == false);
                                    // If there's one unused
                                    if (searchIndex != -1)
                                    {
                                        MhUnit mhUnit = new MhUnit(unit);
                                        mhUnit.Index = searchIndex;
                                        _indoorUnits[searchIndex] = mhUnit;
                                    }
                                    // If no unused unit is found, skip it
                                }
                                // If it already exists, we must update it
                                else
                                {
                                    _indoorUnits[existingIndex].Enabled = unit.Enabled;
                                }
                            }

                            // Same matching for outdoor units, except that an existing outdoor
                            // match is left unchanged.
                            foreach (MhUnit unit in frmDiscoverMH.ScannedOuUnits)
                            {
                                //Find existing unit
                                int existingIndex = _outdoorUnits.FindIndex(x => x.IndoorUnitAddress == unit.IndoorUnitAddress && x.OutdoorUnitAddress == unit.OutdoorUnitAddress && x.IsIndoor == unit.IsIndoor);

                                //Unit doesnt exist
                                if (existingIndex == -1)
                                {
                                    // Get the first unused unit
                                    int searchIndex = _outdoorUnits.FindIndex(x => x.Enabled == false);
                                    // If there's one unused
                                    if (searchIndex != -1)
                                    {
                                        MhUnit mhUnit = new MhUnit(unit);
                                        mhUnit.Index = searchIndex;
                                        _outdoorUnits[searchIndex] = mhUnit;
                                    }
                                    // If no unused unit is found, skip it
                                }
                            }
                            #endregion
                            break;
                    }

                    // The owner receives the full lists, with true marking the indoor list, before
                    // the grids are redrawn from them.
                    InitializeUnits(_indoorUnits, new MyEventArgs(true));
                    InitializeUnits(_outdoorUnits, new MyEventArgs(false));

                    FillUnitsTable();

                    // Assignments depend on which indoor units are enabled and on their addresses,
                    // so they are rebuilt after any discovery that changed the lists.
                    if (_consFunction.Enabled)
                    {
                        _consFunction.GenerateAssignmentsList(_indoorUnits);
                        UpdateConsumptionTable();
                        UpdateConsumptionFunction(_consFunction, null);
                    }
           
                }
            }
        }

        /// <summary>
        /// Row 4 of an indoor table, for example, becomes a disabled unit with indoor address 4,
        /// outdoor address -1, description "Indoor Unit 5" and MeterIndex -1.
        /// </summary>
        private List<MhUnit> InitializeDefaultUnits(int unitsCount, bool isIndoor)
        {
            List<MhUnit> units = new List<MhUnit>();

            for (int row = 0; row < unitsCount; row++)
            {
                MhUnit unit = new MhUnit();
                unit.Enabled = false;
                unit.Index = row;
                unit.IndoorUnitAddress = isIndoor ? row : -1;
                unit.OutdoorUnitAddress = isIndoor ? -1 : row;
                unit.Description = isIndoor ? "Indoor Unit " + (row + 1).ToString() : "Outdoor Unit " + (row + 1).ToString();
                unit.MeterIndex = -1;
                units.Add(unit);
            }

            return units;
        }

        /// <summary>
        /// Setting each control raises SaveGlobalParams unless LoadingForm is true. Setting
        /// cb_ou_monitoring.Checked also raises its own handler, which writes the config and calls
        /// AddRemoveAllOU whatever LoadingForm is, but only if the value changes.
        /// </summary>
        internal void LoadGlobalParams(MhiGlobalConfig _globalParams)
        {
            _globalConfig = _globalParams;

            this.cb_temperatureUnits.SelectedIndex = (int)_globalConfig.MhTemperatureUnits;
            this.cb_temperatureResolution.SelectedIndex = (int)_globalConfig.MHITemperatureResolution;
            this.nb_timeout.Value = _globalConfig.TimeoutResponse;
            this.nb_delay.Value = _globalConfig.DelayInterframe;
            this.nb_cadence.Value = _globalConfig.MonitoringCadence;
            this.cb_ou_monitoring.Checked = _globalConfig.MonitoringOU;
            // Both radio buttons sit in p_superlink, so checking one unchecks the other. Both
            // lines are still set explicitly to match the stored protocol.
            this.rb_superlink1.Checked = _globalConfig.CommProtocol == MhiCommunicationProtocol.SUPERLINK1;
            this.rb_superlink2.Checked = _globalConfig.CommProtocol == MhiCommunicationProtocol.SUPERLINK2;
        }

        private void tb_tcpIP_Validating(object sender, CancelEventArgs e)
        {
            if (!CommonUtils.ValidateIp(((JalvirixTextBox)sender).Text))
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Because this event has a handler, the grid shows no default error dialog; the exception
        /// is only logged.
        /// </summary>
        private void dgv_outdoorUnits_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            SessionLog.WriteError("MH Outdoor Unit table error: ", e.Exception);
        }

        private void dgv_indoorUnits_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            SessionLog.WriteError("MH Indoor Unit table error: ", e.Exception);
        }

        /// <summary>
        /// Writes straight into the shared config and notifies the owner, without the LoadingForm
        /// guard that SaveGlobalParams uses.
        /// </summary>
        private void cb_ou_monitoring_CheckedChanged(object sender, EventArgs e)
        {
            this.p_outdoorUnits.Visible = this.cb_ou_monitoring.Checked;
            this._globalConfig.MonitoringOU = cb_ou_monitoring.Checked;
            AddRemoveAllOU(_globalConfig.MonitoringOU, null);
        }

        internal void SetInternalProtocol(Internal_Protocol internalProtocol)
        {
            _internalProtocol = internalProtocol;
        }

        /// <summary>
        /// The owner is notified in both directions, but assignments are regenerated only when
        /// consumption is switched on.
        /// </summary>
        private void cb_enableConsumption_CheckedChanged(object sender, EventArgs e)
        {
            p_consumptionFunc.Visible = cb_enableConsumption.Checked;
            _consFunction.Enabled = cb_enableConsumption.Checked;

            if (_consFunction.Enabled)
            {
            _consFunction.GenerateAssignmentsList(_indoorUnits);
            UpdateConsumptionTable();
            }

            UpdateConsumptionFunction(_consFunction, null);
        }



        /// <summary>
        /// Only acts once a meter form has been embedded, which LoadEnergyMeters does when
        /// consumption is licensed.
        /// </summary>
        internal void InitizalizeConsumptionColumns()
        {
            if (p_consumptionFunc.Controls.Count > 0)
            {
                _frmMeterAssignment.CreateColumns();
            }
        }

        /// <summary>
        /// Finds the assignment grid by the name "dgv_consAssign", searching all nested controls of
        /// the embedded form, and takes the first match. The grid is disabled while it is cleared
        /// and refilled with one row per assignment, then enabled again.
        /// </summary>
        private void UpdateConsumptionTable()
        {
            if (p_consumptionFunc.Controls.Count > 0)
            {
                (p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0] as DataGridView).Enabled = false;
                (p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0] as DataGridView).Rows.Clear();

                for (int i = 0; i < _consFunction.Assignments.Count; i++)
                {
                    (p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0] as DataGridView).Rows.Add(_consFunction.Assignments[i].GetAssignmentRow(External_Protocol.MH, _consFunction.Meters, _consFunction.InputMode));
                }
                (p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0] as DataGridView).Enabled = true;
            }
        }
    }
}
