/*
 * Edits a list of air units in one of two layouts: a tree grouped by refrigerant system, with a
 * detail panel and add, delete and discover buttons, or two grids of indoor and outdoor units. The
 * parent form first hands over units, defaults, the comms object, license limits and the
 * consumption function through the internal Initialize methods, then calls DrawUnitsTreeView or
 * FillUnitsTable. In the grid layout the list is padded to 64 indoor slots followed by 12 outdoor
 * slots, so outdoor grid row r is list position r + 64. Every edit writes into the shared
 * _airUnits list and raises events such as ModifyUnit, AddRemoveUnit or EnableUnit for the parent.
 * While consumption is enabled, unit changes also rebuild the meter assignments, refill the
 * embedded table and raise UpdateConsumptionFunction. The AutoCheckNode and AutoChangeTable flags
 * silence the handlers while the code fills the tree or the grids itself.
 */
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Forms.EnergyMeters;

using QuameTix.JalvirixUtils;
using SelroTor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace QuameTix.Protocols.FJ
{
    public partial class frmExternalFj : Form
    {
        #region Attributes

        #region Constants

        /// <summary>
        /// Each root node's text is this prefix followed by the RefrigID, so RefrigID 2 gives "Ref.
        /// System 2". DrawUnitInTreeView, GetRefrigerantNodeIdx and GetRefNodeIndex all find roots
        /// by comparing this full text.
        /// </summary>
        private const string REF_NODE_NAME = "Ref. System ";
        /// <summary>
        /// Upper bound on the list size, checked only when a unit is added by hand in the tree
        /// layout.
        /// </summary>
        private const int MAX_UNITS = 128;
        /// <summary>
        /// Number of indoor slots the grid layout pads to. It is also the offset from an outdoor
        /// grid row to its list position, so outdoor row 2 is _airUnits[66]. The unit ID text box
        /// accepts 0 to 63, one less than this value.
        /// </summary>
        private const int MAX_INDOORUNITS = 64;
        /// <summary>
        /// Number of outdoor slots the grid layout pads to. CreateDefaultAirUnitsList gives four
        /// unit IDs to each refrigerant system, so twelve slots fill refrigerant systems 0, 1 and
        /// 2.
        /// </summary>
        private const int MAX_OUTDOORUNITS = 12;
        /// <summary>
        /// IU_MIN bounds the unit ID text box. IU_MAX is the upper bound for an indoor unit address
        /// typed in the grid, which is checked by IsValidCellValue.
        /// </summary>
        private const int IU_MIN = 0;
        private const int IU_MAX = 100;
        /// <summary>
        /// Outdoor unit IDs run from 0 to 3 in both the text box and the grid.
        /// </summary>
        private const int OU_MIN = 0;
        private const int OU_MAX = 3;
        /// <summary>
        /// Refrigerant system numbers run from 0 to 99 in both the text box and the grid.
        /// </summary>
        private const int REF_MIN = 0;
        private const int REF_MAX = 99;

        #endregion Constants

        #region Private


        /// <summary>
        /// Column positions shared by both grids and fixed by the designer's column order. Position
        /// 3 is the "View" button column. IsValidCellValue, RequiresRecreateSignals and the
        /// dirty-state handlers switch on these numbers, so reordering the designer columns means
        /// changing them too.
        /// </summary>
        private const int COL_ENABLED = 0;
        private const int COL_REFRIGERANT = 1;
        private const int COL_UNIT_ADDRESS = 2;
        private const int COL_DESCRIPTION = 4;


        /// <summary>
        /// Created only when consumption is licensed, and then hosted inside p_consumptionFunc.
        /// UpdateConsumptionTable reaches its assignments grid by control name.
        /// </summary>
        public frmMeterAssignment _frmMeterAssignment;
        /// <summary>
        /// Shared unit list read and written by every handler. Tree node Tags, grid rows and the
        /// l_devID label all address it by position. RemoveDeviceFromList and CheckUniqueId expect
        /// each unit's Index to equal its position in the list.
        /// </summary>
        private System.Collections.Generic.List<FjAirUnit> _airUnits;
        /// <summary>
        /// Defaults handed to the create and discover dialogs. SetAirUnitDefaultParams loads a
        /// fresh ExtraParameters set from it for each generated unit.
        /// </summary>
        private DefaultAirUnit defAirUnit;
        /// <summary>
        /// Copy owned by this form. Edits stay here until UpdateConsumptionFunction passes the
        /// object to the parent.
        /// </summary>
        private QuameTix.Common_classes.Models.Consumption.ConsumptionFunction _consFunction;
        /// <summary>
        /// License switch set by SetConsumptionEnabled. LoadEnergyMeters checks it, so it has to be
        /// set before InitializeConsumption runs.
        /// </summary>
        private System.Boolean _consumptionEnabled;
        /// <summary>
        /// While true, tb_unitDescription_Validated writes nothing back.
        /// </summary>
        private System.Boolean statusCreating;
        /// <summary>
        /// Set while a unit node moves between refrigerant roots. Removing the node changes the
        /// selection, and this flag makes LoadUnitInformation skip reloading the detail panel
        /// meanwhile.
        /// </summary>
        private System.Boolean isRemoving;
        private System.Drawing.Color jalvirixGreen = JalvirixOem.CorporativeColor;
        /// <summary>
        /// Null until InitializeComms runs. Both discover buttons show a "not connected" warning
        /// and stop while it is null.
        /// </summary>
        private SelroTor.V6CommObject _mComm;

        /// <summary>
        /// Maximum number of indoor units allowed by license
        /// </summary>
        private System.Int32 maxIU;

        /// <summary>
        /// Maximun number of outdoor units allowed by license
        /// </summary>
        private System.Int32 maxOU;

        /// <summary>
        /// Counter for the number of nodes check/unchecked at once on the Tree View
        /// </summary>
        private int updateNodeCounter;

        /// <summary>
        /// Cells captured on mouse down, kept only when they all lie in one column. The dirty-state
        /// handlers copy one value to all of them, then reset this to null. A refused cell value
        /// also resets it to null.
        /// </summary>
        private System.Windows.Forms.DataGridViewSelectedCellCollection selected;

        #endregion Private

        #endregion Attributes

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the after check node event should be triggered. If false => event is triggered
        /// </summary>
        /// <value>
        ///   <c>true</c> if [automatic check node]; otherwise, <c>false</c>.
        /// </value>
        public System.Boolean AutoCheckNode { get; set; }

        /// <summary>
        /// True while FillUnitsTable or a discovery fills the grids. The CellValidated handlers
        /// then skip writing rows back and raising events.
        /// </summary>
        public System.Boolean AutoChangeTable { get; set; }

        /// <summary>
        /// While true, cb_enableConsumption_CheckedChanged ignores changes, so setting Checked from
        /// LoadConsumptionParams does not rebuild the assignments or notify the parent.
        /// </summary>
        public System.Boolean LoadingForm { get; set; }

        #endregion Properties

        #region Events

        /// <summary>
        /// Notifications the parent handles. StopUpdate is raised before check and batch edits. The
        /// refresh flag in MyEventArgs is set for the last cell of a batch edit only.
        /// </summary>
        public event EventHandler UpdateInfo;
        public event EventHandler AddUnit;
        public event EventHandler RemoveUnit;
        public event EventHandler<MyEventArgs> EnableUnit;
        public event EventHandler<MyEventArgs> StopUpdate;
        public event EventHandler<MyEventArgs> ModifyUnitLegacy;
        public event EventHandler<MyEventArgs> ModifyUnit;
        public event EventHandler<MyEventArgs> AddRemoveUnit;
        public event EventHandler<MyEventArgs> ModifyUnitNoUpdate;
        public event EventHandler<MyEventArgs> InitializeUnits;
        public event EventHandler InitializeUnitsLegacy;
        public event EventHandler<MyEventArgs> RecreateSignals;
        public event EventHandler<MyEventArgs> UpdateConsumptionFunction;


        #endregion Events

        #region Constructor

        /// <summary>
        /// Builds only the controls. Units, comms, license limits and consumption arrive afterwards
        /// through the internal Initialize methods.
        /// </summary>
        public frmExternalFj()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads one instance of <see cref="frmMeterAssignment"/> Form
        /// </summary>
        private void LoadEnergyMeters()
        {
            // Without the license no meter form is created and p_consumptionFunc stays empty. The
            // Controls.Count checks in InitizalizeConsumptionColumns and UpdateConsumptionTable
            // then skip their work.
            if (_consumptionEnabled)
            {
                _frmMeterAssignment = new QuameTix.Forms.EnergyMeters.frmMeterAssignment(_consFunction);
                // A Form has to be non-top-level before it can be added to another control's
                // Controls collection.
                _frmMeterAssignment.TopLevel = false;
                p_consumptionFunc.Controls.Add(_frmMeterAssignment);

                // Tells the hosted form which protocol its assignment rows describe.
                _frmMeterAssignment.SetExternalProtocol(External_Protocol.FUJITSU);
                // When the child saves its meters, this form notifies the parent and refreshes the
                // table.
                _frmMeterAssignment.SaveMetersConfig += new EventHandler(FrmMeterAssignment_SaveMetersConfig);

                _frmMeterAssignment.Show();

                    // The panel is shown at once only if the function is already enabled.
                    // Otherwise the checkbox handler shows it later.
                    if (_consFunction.Enabled)
                    {
                        p_consumptionFunc.Visible = true;
                    }

            }
            }

        /// <summary>
        /// Brings the checkbox in line with the function and, when enabled, builds the table
        /// columns and then the rows. _consFunction must already be set by InitializeConsumption.
        /// </summary>
        internal void LoadConsumptionParams()
        {
            // Setting Checked raises CheckedChanged. The handler ignores it only while LoadingForm
            // is true.
            cb_enableConsumption.Checked = _consFunction.Enabled;

            if (_consFunction.Enabled)
            {
                InitizalizeConsumptionColumns();
                UpdateConsumptionTable();
            }
        }


        /// <summary>
        /// Raised when the meter assignment configuration is saved, notifies the change and refreshes the assignments table
        /// </summary>
        private void FrmMeterAssignment_SaveMetersConfig(object sender, EventArgs e)
        {

            // The function object goes to the parent as the sender, with null arguments, the same
            // way as at every other call site.
            UpdateConsumptionFunction.Invoke(_consFunction, null);
            
            // Queues the refill on the UI thread, so it runs after the child's save handler has
            // returned.
            BeginInvoke(new MethodInvoker(UpdateConsumptionTable));
        }

        #endregion

        #region Public or internal functions

        /// <summary>
        /// Tooltip texts come from the resource strings. Both type radio buttons share one text.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_external.SetToolTip(this.nb_sourceNumber, Properties.Resources.tooltip_cb_sourceNumber);
            tt_external.SetToolTip(this.cb_tempMode, Properties.Resources.tooltip_cb_tempMode);
            tt_external.SetToolTip(this.b_addUnit, Properties.Resources.tooltip_b_addUnit);
            tt_external.SetToolTip(this.b_discoverUnits, Properties.Resources.tooltip_b_discoverUnits);
            tt_external.SetToolTip(this.b_discoverUnitsRtAir, Properties.Resources.tooltip_b_discoverUnits);
            tt_external.SetToolTip(this.tb_unitDescription, Properties.Resources.tooltip_tb_unitDescription);
            tt_external.SetToolTip(this.rb_typeIndoor, Properties.Resources.tooltip_rb_typeIndoor);
            tt_external.SetToolTip(this.rb_typeOutdoor, Properties.Resources.tooltip_rb_typeIndoor);
            tt_external.SetToolTip(this.tb_refID, Properties.Resources.tooltip_tb_refID);
            tt_external.SetToolTip(this.tb_unitID, Properties.Resources.tooltip_tb_unitID);
            tt_external.SetToolTip(this.b_applyDelete, Properties.Resources.tooltip_b_applyDelete);
        }

        /// <summary>
        /// Initializes the units from the legacy code.
        /// </summary>
        /// <param name="_units">The _units.</param>
        /// <param name="_defAirUnit">The _def air unit.</param>
        internal void InitializeUnitsArrayLegacy(List<FjAirUnit> _units, DefaultAirUnit _defAirUnit)
        {
            // Legacy layout: hides the grid panel and keeps the tree. Indexes are renumbered 0 to
            // n-1 in input order and written onto the incoming objects. The list then holds new
            // FjAirUnit objects built from them.
            p_rtAirUnits.Visible = false;
            
            _airUnits = new List<FjAirUnit>();

            

            foreach (FjAirUnit unit in _units)
            {
                unit.Index = _airUnits.Count;
                _airUnits.Add(new FjAirUnit(unit));
            }

            defAirUnit = _defAirUnit;
        }

    

        /// <summary>
        /// Initializes the units comming from the configuration file
        /// </summary>
        /// <param name="_units">The units array.</param>
        /// <param name="_defAirUnit">The default air unit.</param>
        internal List<FjAirUnit> InitializeUnitsArray(List<FjAirUnit> _units, DefaultAirUnit _defAirUnit)
        {
            // Grid layout: hides the tree panel.
            p_utyUnits.Visible = false;    


            _airUnits = new List<FjAirUnit>();
           
            
            foreach (FjAirUnit unit in _units)
            {
                unit.Index = _airUnits.Count;
                _airUnits.Add(new FjAirUnit(unit));
            }

            // The defaults are set first: the units made below take their parameters from them.
            defAirUnit = _defAirUnit;

            // Padding runs if either type is short of its fixed count, and it adds only the
            // missing units of each type. With 10 indoor and 12 outdoor units, 54 indoor units are
            // added and no outdoor ones. The caller should keep the returned padded list.
            if (_airUnits.Where(x=>x.IsIndoor).Count() < MAX_INDOORUNITS ||_airUnits.Where(x=>!x.IsIndoor).Count() < MAX_OUTDOORUNITS)
                CreateDefaultAirUnitsList();

            return _airUnits;
        }

        /// <summary>
        /// Initializes the new air unit signals.
        /// </summary>
        /// <param name="oldList">The old list.</param>
        /// <param name="newList">The new list.</param>
        public void InitializeSignalsNewAirUnit(List<FjAirUnit> oldList, List<FjAirUnit> newList)
        {
            // The old list goes as the sender and the new list travels inside the event arguments.
            RecreateSignals.Invoke(oldList, new MyEventArgs(newList));
        }

        /// <summary>
        /// Fills up to 64 indoor and 12 outdoor units, then puts all indoors before all outdoors
        /// and renumbers Index to match each position. The grid handlers depend on this layout for
        /// their row offsets.
        /// </summary>
        private void CreateDefaultAirUnitsList()
        {
            //Leave order as indoors-outdoors
            int refID = 0;
            // The loop counter serves as Index, UnitID and name number, and every added indoor
            // unit goes to refrigerant system 0. With 62 indoors already present, it adds "Indoor
            // Unit 63" and "Indoor Unit 64" with UnitIDs 62 and 63.
            for (int i = _airUnits.Where(x => x.IsIndoor).Count(); i < MAX_INDOORUNITS; i++)
            {
                FjAirUnit newUnit = new FjAirUnit
                {
                    Index = i,
                    UnitID = i,
                    Description = "Indoor Unit " + (i + 1).ToString(),
                    RefrigID = refID,
                    IsIndoor = true
                };
                SetAirUnitDefaultParams(newUnit);
                _airUnits.Add(newUnit);
            }            

            // Four outdoor unit IDs share one refrigerant system, so the first added unit
            // continues in system (existing count / 4). With 5 existing outdoors, it starts at
            // system 1 with UnitID 5 % 4 = 1.
            refID = _airUnits.Where(x => !x.IsIndoor).Count() / 4;
                      
            for (int i = _airUnits.Where(x => !x.IsIndoor).Count(); i < MAX_OUTDOORUNITS; i++)
            {
                FjAirUnit newUnit = new FjAirUnit
                {
                    Index = i,
                    UnitID = i % 4,
                    Description = "Outdoor Unit " + (i + 1).ToString(),
                    RefrigID = refID,
                    IsIndoor = false
                };
                // After unit ID 3 the next unit moves to the next system. Starting from none,
                // units 0 to 3 get system 0, units 4 to 7 get system 1 and units 8 to 11 get
                // system 2.
                if (newUnit.UnitID == 3)
                {
                    refID++;
                }
                SetAirUnitDefaultParams(newUnit);
                _airUnits.Add(newUnit);
            }

            //Put Indoor first and re enumerate
            List<FjAirUnit> _indoors = _airUnits.Where(unit => unit.IsIndoor).ToList();
            // Indoors are numbered 0 to 63 and outdoors from 64 upward (64 to 75 when full), so
            // each Index matches the position after the concatenation below.
            for (int i = 0; i < _indoors.Count; i++)
            {
                _indoors[i].Index = i;
            }

            List<FjAirUnit> _outdoors = _airUnits.Where(unit => !unit.IsIndoor).ToList();
            for (int i = 0; i < _outdoors.Count; i++)
            {
                _outdoors[i].Index = i + _indoors.Count;
            }
            // Concat builds a new list that replaces _airUnits, indoors first.
            _airUnits = _indoors.Concat(_outdoors).ToList();
        }

        /// <summary>
        /// Initializes the communications from the parent form.
        /// </summary>
        /// <param name="mComm">The object created in the parent form with JalvirixBox connections.</param>
        internal void InitializeComms(V6CommObject mComm)
        {
            // Stored for the discover dialogs, which receive it when opened.
            _mComm = mComm;
        }

        /// <summary>
        /// Initializes the license info.
        /// </summary>
        internal void InitializeLicense(int _maxIU, int _maxOU)
        {
            // These limits are used only when opening the discover dialog.
            maxIU = _maxIU;
            maxOU = _maxOU;
        }

        /// <summary>
        /// Initialize the consumption configuration
        /// </summary>
        /// <param name="consumptionFunc">Consumption function.</param>
        internal void InitializeConsumption(QuameTix.Common_classes.Models.Consumption.ConsumptionFunction consumptionFunc)
        {
            // A copy, so that edits made here reach the parent only through
            // UpdateConsumptionFunction.
            _consFunction = new ConsumptionFunction(consumptionFunc);


            // When the function asks for its table to be drawn, the assignments are rebuilt from
            // the current units, the table is refilled and the parent is notified.
            _consFunction.DrawAssignmentTable += _consFunction_DrawAssignmentTable;            
                        
            // Must come after the copy above, because the meter form is built from _consFunction.
            LoadEnergyMeters();            
        }

        private void _consFunction_DrawAssignmentTable(object sender, EventArgs e)
        {
            // The same regenerate, refill and notify sequence that follows unit changes elsewhere
            // in the form.
            _consFunction.GenerateAssignmentsList(_airUnits);
            UpdateConsumptionTable();
            UpdateConsumptionFunction.Invoke(_consFunction, null);
        }

        /// <summary>
        /// Only the launcher can activate the consumption
        /// </summary>
        internal void SetConsumptionEnabled(bool status)
        {
            // Hides the whole consumption section and disables its checkbox when not licensed.
            p_consumption.Visible = status;
            cb_enableConsumption.Enabled = status;

            _consumptionEnabled = status;
        }

        #endregion Public or internal functions

        #region TreeView

        private void tv_airUnits_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // The tree is set to owner draw, but this hands each node back to the default drawing.
            e.DrawDefault = true;
        }

        private void tv_airUnits_Validating(object sender, CancelEventArgs e)
        {
            // When the tree loses focus, the selected node is painted with the highlight colours
            // explicitly.
            if (tv_airUnits != null && tv_airUnits.SelectedNode != null)
            {
                tv_airUnits.SelectedNode.BackColor = SystemColors.Highlight;
                tv_airUnits.SelectedNode.ForeColor = System.Drawing.Color.White;
            }
        }

        private void tv_airUnits_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Root nodes stand for refrigerant systems and have no Parent. Selecting one hides the
            // detail panel, while selecting a unit node fills it.
            if (tv_airUnits.SelectedNode != null)
            {
                TreeNode selectedNode = tv_airUnits.SelectedNode;

                if (selectedNode.Parent != null)
                {
                    LoadUnitInformation(selectedNode);
                }
                else
                {
                    p_airUnit.Visible = false;
                }
            }
        }

        private void tv_airUnits_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Any exception from the check handling is logged and not rethrown.
            try
            {
                CheckNode(e.Node);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Raises StopUpdate, copies the tri-state check of a unit node into its Enabled flag and
        /// raises EnableUnit, then refreshes consumption. While AutoCheckNode is true, nothing
        /// after StopUpdate has any effect.
        /// </summary>
        private void CheckNode(TreeNode selectedNode)
        {

            // Local copy of the delegate, invoked in both unit branches.
            EventHandler<MyEventArgs> tmpEnable = EnableUnit;
            StopUpdate.Invoke(null, new MyEventArgs());
            
            // Both unit-node branches make the same change. The second one also counts the check
            // in updateNodeCounter, and a check on a root node resets the counter to 0.
            if (CommonUtils.TriStateTreeViewNodeClicked(tv_airUnits, selectedNode) && selectedNode.Parent != null && !AutoCheckNode)
            {
                FjAirUnit currentUnit = GetUnitFromTreeNode(selectedNode);
                // Enabled becomes true only for Checked. An Indeterminate or Unchecked node gives
                // false.
                currentUnit.Enabled = tv_airUnits.GetChecked(selectedNode) == TriStateTreeView.CheckState.Checked;
                tmpEnable(currentUnit, new MyEventArgs(currentUnit.Index, true));
            }
            else if (selectedNode.Parent != null && !AutoCheckNode)
            {
                updateNodeCounter++;

                FjAirUnit currentUnit = GetUnitFromTreeNode(selectedNode);
                currentUnit.Enabled = tv_airUnits.GetChecked(selectedNode) == TriStateTreeView.CheckState.Checked;
                tmpEnable(currentUnit, new MyEventArgs(currentUnit.Index, true));
            }
            else if (selectedNode.Parent == null && !AutoCheckNode)
            {
                updateNodeCounter = 0;
            }

            // Unit enablement changes the assignment rows, so they are rebuilt while consumption
            // is on.
            if (_consFunction.Enabled && !AutoCheckNode)
            {
                _consFunction.GenerateAssignmentsList(_airUnits);
                UpdateConsumptionTable();
                UpdateConsumptionFunction.Invoke(_consFunction, null);
            }

        }

        /// <summary>
        /// Cancelling keeps focus in the box until it holds an integer from 0 to 99. A failed parse
        /// leaves newValue at 0, which passes the range test, so "abc" shows only the number
        /// message. "120" passes the parse and shows only the range message.
        /// </summary>
        private void tb_refID_Validating(object sender, CancelEventArgs e)
        {
            Int32 newValue;

            if (!Int32.TryParse(((JalvirixTextBox)sender).Text, out newValue))
            {
                MetroFramework.MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_validNumber, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
            if (newValue < REF_MIN || newValue > REF_MAX)
            {
                MetroFramework.MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_fjRefValidRange, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The range depends on the selected type: indoor accepts 0 to 63 and outdoor accepts 0 to
        /// 3. With outdoor selected, "5" is refused with the outdoor range message.
        /// </summary>
        private void tb_unitID_Validating(object sender, CancelEventArgs e)
        {
            Int32 newValue;

            if (!Int32.TryParse(((JalvirixTextBox)sender).Text, out newValue))
            {
                MetroFramework.MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_validNumber, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
            if (rb_typeIndoor.Checked)
            {
                if (newValue < IU_MIN || newValue > (MAX_INDOORUNITS - 1))
                {
                    MetroFramework.MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_fjunitValidRangeIU, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    e.Cancel = true;
                }
            }
            if (rb_typeOutdoor.Checked)
            {
                if (newValue < OU_MIN || newValue > OU_MAX)
                {
                    MetroFramework.MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_fjunitValidRangeOU, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Runs after the description box is left, and only when its text differs from the stored
        /// description. It then saves all four detail fields into the unit, so new refrigerant and
        /// unit IDs are written through this path. It raises ModifyUnitLegacy and either moves or
        /// renames the unit's node.
        /// </summary>
        private void tb_unitDescription_Validated(object sender, EventArgs e)
        {
            if (!statusCreating)
            {
                if (tv_airUnits.SelectedNode != null && tv_airUnits.SelectedNode.Parent != null)
                {
                    // A unit node's Tag holds its position in _airUnits.
                    int index = (int)tv_airUnits.SelectedNode.Tag;

                    if (tb_unitDescription.Text != _airUnits[index].Description)
                    {
                        int oldRefSystem = _airUnits[index].RefrigID;
                        SaveThisDevice(index);//Solo edita la colección de dispositivos
                        ModifyUnitLegacy(_airUnits[index], new MyEventArgs(index, true));
                        if (oldRefSystem != _airUnits[index].RefrigID)
                        {
                            TreeNode movedNode = tv_airUnits.SelectedNode;
                            TreeNode oldParent = movedNode.Parent;
                            // Moving the node: the old root is removed if it is left empty, and
                            // the node is redrawn under the root for its new refrigerant system,
                            // which is created if missing.
                            isRemoving = true;
                            movedNode.Remove();
                            if (oldParent.Nodes.Count == 0)
                            {
                                oldParent.Remove();
                            }
                            // Suppresses the EnableUnit and consumption work that SetChecked
                            // inside DrawUnitInTreeView would otherwise trigger.
                            this.AutoCheckNode = true;
                            DrawUnitInTreeView(_airUnits[index]);
                            this.AutoCheckNode = false;
                            isRemoving = false;
                            int newRefIndex = GetRefNodeIndex(_airUnits[index].RefrigID);
                            // Selects the moved node under its new root, which reloads the detail
                            // panel.
                            tv_airUnits.SelectedNode = tv_airUnits.Nodes[newRefIndex].Nodes[GetUnitTreeNodeIdx(newRefIndex, index)];
                        }
                        else
                        {
                            // The refrigerant is unchanged, so the node stays under the same root
                            // and only its text and check are refreshed.
                            UpdateUnitTreeView(index, oldRefSystem);//Método para actualizar la vista del árbol de unidades de aire acondicionado
                        }
                    }
                }
            }
        }


        #endregion TreeView

        #region Events

        #region Form-related

        /// <summary>
        /// Handles the Load event of the frmExternalFJ control.
        /// </summary>
        private void frmExternalFJ_Load(object sender, EventArgs e)
        {
            // Sets the tab order across the form's controls.
            TabOrderManager tabOrderMgr = new TabOrderManager(this);
            tabOrderMgr.SetTabOrder();
            // DoubleBuffered is a non-public property of DataGridView, so it is set through
            // reflection on both grids.
            dgv_outdoorUnits.GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(dgv_outdoorUnits, true, null);
            dgv_indoorUnits.GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(dgv_indoorUnits, true, null);
            this.SetCustomTooltips();            
            this.SetOEMResources();
            // Records the screen by form name.
            JalvirixAnalytics.TrackScreen(this.Name);

            // The detail panel sits exactly where the placeholder panel sits, so switching their
            // visibility swaps them in place.
            p_airUnit.Location = p_airUnitEmpty.Location;
            
        }

        private void SetOEMResources()
        {
            // Replaces the designer's selection colour in both grids with the corporate colour.
            this.dgv_outdoorUnits.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            this.dgv_outdoorUnits.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;

            this.dgv_indoorUnits.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            this.dgv_indoorUnits.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        #endregion Formrelated

        #region Tree View

        private void b_addUnit_Click(object sender, EventArgs e)
        {
            // Adding stops at 128 units in total and shows a warning beyond that.
            if (_airUnits.Count < MAX_UNITS)
            {
                using (frmCreateFjUnit frmCreateUnit = new frmCreateFjUnit(_airUnits, defAirUnit))
                {
                    frmCreateUnit.StartPosition = FormStartPosition.CenterParent;
                    frmCreateUnit.ShowDialog();

                    // UnitIndex -1 means the dialog produced no unit. Otherwise the new unit is
                    // appended with Index equal to the list count, drawn into the tree and
                    // announced through AddUnit.
                    if (frmCreateUnit.UnitIndex != -1)
                    {
                        FjAirUnit newUnit = frmCreateUnit.NewUnit;
                        newUnit.Index = _airUnits.Count;
                        _airUnits.Add(newUnit);
                        DrawUnitInTreeView(newUnit);
                        AddUnit(newUnit, new EventArgs());
                    }
                }
            }
            else
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.error_maxNumUnits, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


        private void cb_enableConsumption_CheckedChanged(object sender, EventArgs e)
        {
            // Ignored while the form is loading, so restoring saved state does not count as a user
            // change.
            if (!LoadingForm)
            {

                p_consumptionFunc.Visible = cb_enableConsumption.Checked;

                _consFunction.Enabled = cb_enableConsumption.Checked;

                // Assignments are rebuilt only when turning consumption on.
                if (_consFunction.Enabled)
                {
                    _consFunction.GenerateAssignmentsList(_airUnits);
                    UpdateConsumptionTable();
                }

                // The parent is notified in both directions, including when consumption is
                // switched off.
                UpdateConsumptionFunction.Invoke(_consFunction, null);
            }
        }

        /// <summary>
        /// Builds the meter table columns through the hosted form, and only if that form exists.
        /// </summary>
        internal void InitizalizeConsumptionColumns()
        {
            

            if (p_consumptionFunc.Controls.Count > 0)
            {
                _frmMeterAssignment.CreateColumns();
                
            }
        }

        private void UpdateConsumptionTable()
        {
            if (p_consumptionFunc.Controls.Count > 0)
            {
                // The assignments grid is found by the name "dgv_consAssign" anywhere inside the
                // hosted form, and the first match is taken.
                DataGridView tableAssignments = p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0] as DataGridView;
                // The grid stays disabled while its rows are cleared and refilled.
                tableAssignments.Enabled = false;

                tableAssignments.Rows.Clear();
                foreach (QuameTix.Common_classes.Models.Consumption.MeterAssignment assignment in _consFunction.Assignments)
                {
                    // Each row is built from the meters, the input mode and the current unit list.
                    tableAssignments.Rows.Add(assignment.GetAssignmentRow(External_Protocol.FUJITSU,
                                                                       _consFunction.Meters,
                                                                       _consFunction.InputMode,
                                                                       _airUnits));
                }

                tableAssignments.Enabled = true;
            }
        }

        /// <summary>
        /// Handles the Click event of the b_applyDelete control.
        /// </summary>
        private void b_applyDelete_Click(object sender, EventArgs e)
        {
            // Answering No, or closing the box, leaves the unit in place.
            DialogResult res = MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_deleteFJAirUnit, "",
                                                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (res == DialogResult.No || res == DialogResult.Cancel)
            {
                return;
            }
            if (tv_airUnits.SelectedNode != null && tv_airUnits.SelectedNode.Parent != null)
            {
                // The selected unit node's Tag gives the list position to delete.
                int unitIndex = (int)tv_airUnits.SelectedNode.Tag;
                DeleteUnit(unitIndex);
            }
        }

        /// <summary>
        /// Sets the air unit default parameters.
        /// </summary>
        /// <param name="newAirUnit">New air unit.</param>
        private void SetAirUnitDefaultParams(FjAirUnit newAirUnit)
        {
            // Each generated unit gets its own fresh set of default parameters.
            newAirUnit.ExtraParameters = defAirUnit.LoadDefaultParams();
        }


        #endregion Tree View

        #region TreeView

        /// <summary>
        /// Order matters. The tree node is removed first, while the unit's RefrigID and Index still
        /// locate it. Then the list entry is removed and later units are renumbered, and RemoveUnit
        /// is raised with the removed position as the sender.
        /// </summary>
        private void DeleteUnit(int unitIndex)
        {
            DeleteUnitInTreeView(_airUnits[unitIndex], unitIndex);
            RemoveDeviceFromList(_airUnits[unitIndex]);
            RemoveUnit(unitIndex, new EventArgs());

            if (_consFunction.Enabled)
            {
                _consFunction.GenerateAssignmentsList(_airUnits);
                UpdateConsumptionTable();
                UpdateConsumptionFunction.Invoke(_consFunction, null);
            }
        }

        /// <summary>
        /// Removes by Index, as if Index were the list position, then shifts every higher Index
        /// down by one. Removing Index 3 from six units renumbers the old 4 and 5 as 3 and 4.
        /// </summary>
        private void RemoveDeviceFromList(FjAirUnit unit)
        {
            _airUnits.RemoveAt(unit.Index);
            for (int i = 0; i < _airUnits.Count; i++)
            {
                if (_airUnits[i].Index > unit.Index)
                {
                    FjAirUnit auxUnit = _airUnits[i];
                    auxUnit.Index--;
                    _airUnits[i] = auxUnit;
                }
            }
        }

        /// <summary>
        /// Copies the selected unit into the detail panel, unless a node is currently being moved.
        /// </summary>
        private void LoadUnitInformation(TreeNode selectedNode)
        {

            if (!isRemoving)
            {
                p_airUnit.Visible = true;
                p_airUnitEmpty.Visible = false;
                int index = (int)selectedNode.Tag;
                this.tb_unitDescription.Text = _airUnits[index].Description;//Actualiza la descripción
                if (_airUnits[index].IsIndoor)//Actualiza el tipo
                {
                    this.rb_typeIndoor.Checked = true;
                }
                else
                {
                    this.rb_typeOutdoor.Checked = true;
                }
                this.tb_refID.Text = _airUnits[index].RefrigID.ToString();//Actualiza la Referencia del Sistema
                this.tb_unitID.Text = _airUnits[index].UnitID.ToString();//Actualiza el ID de la unidad
                // The label keeps the list position. b_unitAdvanced_Click parses it back to find
                // the unit.
                this.l_devID.Text = index.ToString();
            }
        }

        /// <summary>
        /// Convert.ToInt32 throws on text that is not a number, so this relies on the refrigerant
        /// and unit ID boxes having passed their Validating handlers.
        /// </summary>
        private void SaveThisDevice(int index)
        {
            FjAirUnit auxUnit = _airUnits[index];
            auxUnit.Description = this.tb_unitDescription.Text;
            auxUnit.RefrigID = Convert.ToInt32(this.tb_refID.Text);
            auxUnit.UnitID = Convert.ToInt32(this.tb_unitID.Text);
            if (this.rb_typeIndoor.Checked)
            {
                auxUnit.IsIndoor = true;
            }
            else
            {
                auxUnit.IsIndoor = false;
            }
            _airUnits[index] = auxUnit;
        }

        /// <summary>
        /// Clears and redraws the whole tree in list order. Root nodes appear in the order their
        /// refrigerant systems first occur.
        /// </summary>
        internal void DrawUnitsTreeView(int index = -1)
        {
            tv_airUnits.Nodes.Clear();
            for (int i = 0; i < _airUnits.Count; i++)
            {
                DrawUnitInTreeView(_airUnits[i]);
            }
        }

        /// <summary>
        /// Refills both grids with AutoChangeTable raised. Row r of each grid is the r-th unit of
        /// that type, which lines up with list positions only while indoors fill the first 64
        /// slots.
        /// </summary>
        internal void FillUnitsTable()
        {
            AutoChangeTable = true;
            dgv_outdoorUnits.Rows.Clear();
            foreach (FjAirUnit unit in _airUnits.Where(x=>!x.IsIndoor))
            {
                dgv_outdoorUnits.Rows.Add(unit.GetMyRow());
            }

            dgv_indoorUnits.Rows.Clear();
            foreach (FjAirUnit unit in _airUnits.Where(x=>x.IsIndoor))
            {
                dgv_indoorUnits.Rows.Add(unit.GetMyRow(true));
            }

            AutoChangeTable = false;
        }

        #endregion TreeView

        /// <summary>
        /// Reuses the root whose text matches the unit's refrigerant system, or appends a new one.
        /// It then adds the unit node and turns the plain Checked flag from GetUnitTreeNode into
        /// the tri-state check.
        /// </summary>
        internal void DrawUnitInTreeView(FjAirUnit newUnit)
        {
            bool refIdFound = false;
            TreeNode refrigNode = new TreeNode();
            foreach (TreeNode node in tv_airUnits.Nodes)
            {
                if (node.Text == (REF_NODE_NAME + newUnit.RefrigID.ToString()))
                {
                    refrigNode = node;
                    refIdFound = true;
                    break;
                }
            }
            if (!refIdFound)
            {
                refrigNode = new TreeNode();
                refrigNode.Text = REF_NODE_NAME + newUnit.RefrigID.ToString();
                tv_airUnits.Nodes.Add(refrigNode);
            }

            TreeNode unitNode = GetUnitTreeNode(newUnit);
            refrigNode.Nodes.Add(unitNode);

            if (unitNode.Checked)
            {
                tv_airUnits.SetChecked(unitNode, TriStateTreeView.CheckState.Checked);
            }
            else
            {
                tv_airUnits.SetChecked(unitNode, TriStateTreeView.CheckState.Unchecked);
            }
        }

        /// <summary>
        /// Removes the unit's node and drops its root if that root becomes empty. It then
        /// decrements every Tag above the removed one, so Tags keep matching list positions after
        /// RemoveDeviceFromList.
        /// </summary>
        private void DeleteUnitInTreeView(FjAirUnit unit, int indexUnit)
        {
            int refIndex = GetRefrigerantNodeIdx(unit);
            int unitNodeIndex = GetUnitTreeNodeIdx(refIndex, unit.Index);
            int unitTag = (int)tv_airUnits.Nodes[refIndex].Nodes[unitNodeIndex].Tag;
            tv_airUnits.Nodes[refIndex].Nodes.RemoveAt(unitNodeIndex);

            if (tv_airUnits.Nodes[refIndex].Nodes.Count == 0)
            {
                tv_airUnits.Nodes.RemoveAt(refIndex);
            }
            foreach (var refrigeran in tv_airUnits.Nodes)
            {
                foreach (TreeNode unidad in ((TreeNode)refrigeran).Nodes)
                {
                    if ((int)unidad.Tag > unitTag)
                    {
                        unidad.Tag = ((int)unidad.Tag - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the root's position among the tree's roots, or -1 if no root has this text.
        /// </summary>
        private int GetRefrigerantNodeIdx(FjAirUnit unit)
        {
            foreach (var nodeRef in tv_airUnits.Nodes)
            {
                if (((TreeNode)nodeRef).Text == REF_NODE_NAME + unit.RefrigID)
                {
                    return ((TreeNode)nodeRef).Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds a node whose text is "IU_" or "OU_" plus the description, with " *" for manual
        /// units, so a manual outdoor unit "Roof" shows as "OU_Roof *". The Tag holds the Index and
        /// Checked holds Enabled.
        /// </summary>
        internal TreeNode GetUnitTreeNode(FjAirUnit unit)
        {
            TreeNode newNode = new TreeNode();
            if (unit.IsIndoor)
            {
                newNode.Text = "IU_" + unit.Description;
            }
            else
            {
                newNode.Text = "OU_" + unit.Description;
            }
            if (unit.IsManual)
            {
                newNode.Text += " *";
            }
            newNode.Tag = unit.Index;
            newNode.Checked = unit.Enabled;
            return newNode;
        }

        /// <summary>
        /// refrId is a root position, not a RefrigID. Returns the child position whose Tag equals
        /// unitIndex, or -1.
        /// </summary>
        internal int GetUnitTreeNodeIdx(int refrId, int unitIndex)
        {
            foreach (var nodeUnit in tv_airUnits.Nodes[refrId].Nodes)
            {
                if ((int)((TreeNode)nodeUnit).Tag == unitIndex)
                {
                    return ((TreeNode)nodeUnit).Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Finds the unit by its Index field. A Tag that is not an int makes the cast throw, and
        /// null is returned.
        /// </summary>
        private FjAirUnit GetUnitFromTreeNode(TreeNode node)
        {
            try
            {
                var thisIndex = (int)node.Tag;
                return _airUnits.Find(x => x.Index == thisIndex);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Renames the unit's node in place under the root of refSystem.
        /// </summary>
        private void UpdateUnitTreeView(int selectedID, int refSystem)
        {
            int refIndex = GetRefNodeIndex(refSystem);

            foreach (var node in tv_airUnits.Nodes[refIndex].Nodes)
            {
                if (selectedID == (int)((TreeNode)node).Tag)
                {
                    if (_airUnits[selectedID].IsIndoor)
                    {
                        ((TreeNode)node).Text = "IU_" + _airUnits[selectedID].Description;
                    }
                    else
                    {
                        ((TreeNode)node).Text = "OU_" + _airUnits[selectedID].Description;
                    }
                    if (_airUnits[selectedID].IsManual)
                    {
                        ((TreeNode)node).Text += " *";
                    }
                    // The == binds before the !=, so this reads (node is Checked) != unit.Enabled.
                    // Checked is written only when the two disagree.
                    if (tv_airUnits.GetChecked(((TreeNode)node)) == TriStateTreeView.CheckState.Checked != _airUnits[selectedID].Enabled)
                        ((TreeNode)node).Checked = _airUnits[selectedID].Enabled;
                }
            }
        }

        /// <summary>
        /// Same lookup as GetRefrigerantNodeIdx, keyed by a refrigerant number instead of a unit.
        /// Returns -1 when no root matches.
        /// </summary>
        private int GetRefNodeIndex(int refSystem)
        {
            foreach (var node in tv_airUnits.Nodes)
            {
                if (((TreeNode)node).Text == REF_NODE_NAME + refSystem)
                {
                    return ((TreeNode)node).Index;
                }
            }
            return -1;
        }

        #region Unit Discoverey

        /// <summary>
        /// Grid-layout discovery. The dialog gets the comms object, the defaults, the license
        /// limits and the chosen source number. On OK, the discovered units are written into the
        /// fixed slots, the parent is told and the grids are refilled.
        /// </summary>
        private void b_discoverUnitsRtAir_Click(object sender, EventArgs e)
        {
            if (_mComm == null)
            {
                SessionLog.WriteError(Properties.Resources.error_mCommNull, 0);
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.state_notConnected, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            using (frmDiscoverFj frmDisc = new frmDiscoverFj(_mComm, defAirUnit, maxIU, maxOU, nb_sourceNumber.Value))
            {


                frmDisc.StartPosition = FormStartPosition.CenterParent;
                frmDisc.ShowDialog();
                if (frmDisc.DialogResult == DialogResult.OK)
                {
                    // Raised so that filling the grids does not echo back. FillUnitsTable lowers
                    // it again at the end.
                    AutoChangeTable = true;

                    List<FjAirUnit> indoorsList = frmDisc.AirUnits.Where(x => x.IsIndoor).ToList();
                    List<FjAirUnit> outdoorsList = frmDisc.AirUnits.Where(x => !x.IsIndoor).ToList();
                    switch (frmDisc.ExportMode)
                    {
                        case 0://Clean and add new
                            {
                                // Mode 0 first disables every slot, then overwrites the leading
                                // slots of each type. With 3 indoor and 2 outdoor units found,
                                // slots 0 to 2 and 64 to 65 are replaced and all other slots stay
                                // disabled.
                                for (int i = 0; i < _airUnits.Count; i++)
                                {
                                    _airUnits[i].Enabled = false;
                                }


                                for (int i = 0; i < indoorsList.Count; i++)
                                {
                                    _airUnits[i].ReplaceInfo(indoorsList[i]);
                                }

                                for (int i = 0; i < outdoorsList.Count; i++)
                                {
                                    // Outdoor slots start after the 64 indoor slots.
                                    _airUnits[i + MAX_INDOORUNITS].ReplaceInfo(outdoorsList[i]);
                                }
                                
                                InitializeUnits(_airUnits, null);
                                FillUnitsTable();
                                break;
                            }
                        case 1://Override
                            {

                                foreach (FjAirUnit unit in frmDisc.AirUnits)
                                {
                                    // Units match on refrigerant system, unit ID and type
                                    // together. A matching slot keeps its place and takes the
                                    // discovered data through ReplaceInfo.
                                    int index = _airUnits.FindIndex(x => x.RefrigID == unit.RefrigID && x.UnitID == unit.UnitID && x.IsIndoor == unit.IsIndoor);
                                    if (index == -1)
                                    {
                                        // A discovered unit with no match takes the first disabled
                                        // slot of the same type, keeping that slot's Index. If no
                                        // such slot is disabled, the unit is dropped without notice.
                                        int localIndex = _airUnits.FindIndex(x => !x.Enabled && x.IsIndoor == unit.IsIndoor);

                                        if (localIndex != -1)
                                        {
                                            FjAirUnit unitToReplace = new FjAirUnit(unit);
                                            unitToReplace.Index = localIndex;
                                            _airUnits[localIndex] = unitToReplace;
                                        }
                                    }
                                    else
                                    {
                                        _airUnits[index].ReplaceInfo(unit);
                                    }
                                }
                                InitializeUnits(_airUnits, null);

                                FillUnitsTable();
                                break;
                            }
                    }

                    // Discovery changes the unit set, so assignments are rebuilt while consumption
                    // is on.
                    if (_consFunction.Enabled)
                    {
                        _consFunction.GenerateAssignmentsList(_airUnits);
                        UpdateConsumptionTable();
                        UpdateConsumptionFunction.Invoke(_consFunction, null);
                    }

                }
            }
        }

        /// <summary>
        /// Tree-layout discovery. Mode 0 replaces the whole list with the dialog's list. Mode 1
        /// replaces units that match on refrigerant, unit ID and type, keeping their Index, and
        /// appends unmatched units at the end.
        /// </summary>
        private void b_discoverUnits_Click(object sender, EventArgs e)
        {
            if (_mComm == null)
            {
                SessionLog.WriteError(Properties.Resources.error_mCommNull, 0);
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.state_notConnected, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            using (frmDiscoverFj frmDisc = new frmDiscoverFj(_mComm, defAirUnit, maxIU, maxOU, nb_sourceNumber.Value))
            {
                frmDisc.StartPosition = FormStartPosition.CenterParent;
                frmDisc.ShowDialog();
                if (frmDisc.DialogResult == DialogResult.OK)
                {
                    // Held while the tree is redrawn, so the SetChecked calls do not raise
                    // EnableUnit or rebuild consumption.
                    this.AutoCheckNode = true;
                    switch (frmDisc.ExportMode)
                    {
                        case 0://Clean and add new
                            {
                                _airUnits = frmDisc.AirUnits;
                                // Raised with the updated list as the sender.
                                InitializeUnitsLegacy(_airUnits, new EventArgs());
                                this.DrawUnitsTreeView();
                                break;
                            }
                        case 1://Override
                            {

                                foreach (FjAirUnit unit in frmDisc.AirUnits)
                                {
                                    int index = _airUnits.FindIndex(x => x.RefrigID == unit.RefrigID && x.UnitID == unit.UnitID && x.IsIndoor == unit.IsIndoor);
                                    if (index == -1)
                                    {
                                        unit.Index = _airUnits.Count;
                                        _airUnits.Add(unit);
                                    }
                                    else
                                    {
                                        unit.Index = _airUnits[index].Index;
                                        _airUnits[index] = unit;
                                    }
                                }

                                InitializeUnitsLegacy(_airUnits, new EventArgs());
                                this.DrawUnitsTreeView();
                                break;
                            }
                    }
                    this.AutoCheckNode = false;
                    // Every root is created together with a unit, so a non-empty list guarantees
                    // Nodes[0].Nodes[0] exists. Selecting it loads the detail panel through
                    // AfterSelect.
                    if (_airUnits.Count > 0)
                    {
                        p_airUnitEmpty.Visible = false;
                        this.tv_airUnits.ExpandAll();
                        this.tv_airUnits.SelectedNode = this.tv_airUnits.Nodes[0].Nodes[0];
                    }
                }
            }
        }

        #endregion Unit Discovery

        #region Controls validation

        private void control_Leave(object sender, EventArgs e)
        {
            // Wired to Validated on the source number and temperature mode controls, and forwards
            // the changed control to the parent.
            UpdateInfo(sender, e);
        }

        #endregion Controls validation

        private void b_unitAdvanced_Click(object sender, EventArgs e)
        {
            // Position stored by LoadUnitInformation.
            int unitIndex = Convert.ToInt32(this.l_devID.Text);
            using (frmAdvancedUnit frmAdvancedUnit = new frmAdvancedUnit(_airUnits[unitIndex]))
            {
                frmAdvancedUnit.StartPosition = FormStartPosition.CenterParent;
                frmAdvancedUnit.ShowDialog();
            }
        }

        internal void EnableTemperatureMode(bool enable)
        {
            p_tempMode.Visible = enable;
        }


        /// <summary>
        /// Shows tooltip when the mouse pass over Indoor Unit controls
        /// </summary>
        private void dgv_indoorUnits_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Column index -1 is the row header. The hovered column's tooltip text is set on the
            // whole grid, and the old tip is hidden first so the new text shows.
            if (e.ColumnIndex != -1)
            {
                tt_external.Hide(this.dgv_indoorUnits);

                tt_external.SetToolTip(this.dgv_indoorUnits, this.dgv_indoorUnits.Columns[e.ColumnIndex].ToolTipText);
            }
        }

        /// <summary>
        /// Hides tooltip when the mouse is no longer over Indoor Unit controls
        /// </summary>
        private void dgv_indoorUnits_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != -1)
                tt_external.Hide(this.dgv_indoorUnits);
        }

        /// <summary>
        /// Shows tooltip when the mouse pass over Outdoor Unit controls
        /// </summary>
        private void dgv_outdoorUnits_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != -1)
            {
                tt_external.Hide(this.dgv_outdoorUnits);

                tt_external.SetToolTip(this.dgv_outdoorUnits, this.dgv_outdoorUnits.Columns[e.ColumnIndex].ToolTipText);
            }
        }

        /// <summary>
        /// Hides tooltip when the mouse is no longer over Outdoor Unit controls
        /// </summary>
        private void dgv_outdoorUnits_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != -1)
                tt_external.Hide(this.dgv_outdoorUnits);
        }

        /// <summary>
        /// Captures the selection as it stands when the mouse goes down. It is kept only if every
        /// cell shares one column: rows 2, 5 and 7 of column 0 are kept, while a mixed selection
        /// gives null.
        /// </summary>
        private void dgv_outdoorUnits_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dgv_outdoorUnits.SelectedCells.Count > 0)
            {
                int firstSelectedColumn = dgv_outdoorUnits.SelectedCells[0].ColumnIndex;
                foreach (DataGridViewCell cell in dgv_outdoorUnits.SelectedCells)
                {
                    if (firstSelectedColumn != cell.ColumnIndex)
                    {
                        firstSelectedColumn = -1;
                        break;
                    }
                }


                this.selected = (firstSelectedColumn != -1) ? dgv_outdoorUnits.SelectedCells : null;

            }
            else
            {
                this.selected = null;
            }
        }

        private void dgv_indoorUnits_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dgv_indoorUnits.SelectedCells.Count > 0)
            {
                int firstSelectedColumn = dgv_indoorUnits.SelectedCells[0].ColumnIndex;
                foreach (DataGridViewCell cell in dgv_indoorUnits.SelectedCells)
                {
                    if (firstSelectedColumn != cell.ColumnIndex)
                    {
                        firstSelectedColumn = -1;
                        break;
                    }
                }


                this.selected = (firstSelectedColumn != -1) ? dgv_indoorUnits.SelectedCells : null;

            }
            else
            {
                this.selected = null;
            }
        }

        /// <summary>
        /// Batch edit: when several cells in one column were captured and the current cell is in
        /// that column, the same value goes to each of them. Check-box columns act on the first
        /// dirty change, and text columns wait until the value is committed.
        /// </summary>
        private void dgv_indoorUnits_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (this.selected != null)
            {
                if (this.selected.Count > 1)
                {
                    if (this.selected[0].ColumnIndex == this.dgv_indoorUnits.CurrentCell.ColumnIndex)
                    {
                        // Text cells turn dirty on the first keystroke: wait for the committed value.
                        if (selected[0].ColumnIndex != COL_ENABLED && dgv_indoorUnits.IsCurrentCellDirty)
                            return;
                        object newValue = null;
                        StopUpdate.Invoke(null, new MyEventArgs());
                        if (selected[0].ColumnIndex == COL_ENABLED)
                        {
                            // For the check box, the current cell's Value is taken as the state
                            // before the click, and its opposite is applied.
                            if (Convert.ToBoolean(dgv_indoorUnits.CurrentCell.Value))
                            {
                                newValue = false;
                            }
                            else
                            {
                                newValue = true;
                            }
                        }
                        else
                        {
                            if (this.selected[0].ColumnIndex == COL_UNIT_ADDRESS || this.selected[0].ColumnIndex == COL_REFRIGERANT ||this.selected[0].ColumnIndex==COL_DESCRIPTION)
                            {
                                newValue = dgv_indoorUnits.CurrentCell.Value;

                            }
                        }

                        // Only address and refrigerant values are checked. The loop stops at the
                        // first refused cell, cells before it keep the new value, and the message
                        // appears after the loop.
                        bool valid = true;
                        string message = "";

                        for (int i = 0; i < this.selected.Count; i++)
                        {
                            if (this.selected[0].ColumnIndex == COL_UNIT_ADDRESS || this.selected[0].ColumnIndex == COL_REFRIGERANT)
                            {
                                if (!IsValidCellValue(newValue, this.selected[i].ColumnIndex, this.selected[i].RowIndex, ref message, true))
                                {
                                    valid = false;
                                    break;
                                }
                            }

                            // Writes the value, copies the row into its unit and notifies the
                            // parent. The refresh flag is true only for the last cell, so the
                            // parent refreshes once per batch.
                            this.selected[i].Value = newValue;
                            SaveUnitInformation(this.selected[i].RowIndex, true);
                            if (selected[i].ColumnIndex == COL_ENABLED)
                            {
                                bool refreshScreen = i == selected.Count - 1;
                                AddRemoveUnit(this._airUnits[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, true, refreshScreen, true));
                            }
                            if (RequiresRecreateSignals(selected[i].ColumnIndex))
                            {
                                bool refreshScreen = i == selected.Count - 1;
                                ModifyUnit(this._airUnits[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, true, refreshScreen));
                            }
                            else
                            {
                                ModifyUnitNoUpdate(this._airUnits[selected[i].RowIndex], new MyEventArgs(selected[i].RowIndex, true));
                            }
                        }

                        if (!valid)
                        {

                            MetroFramework.MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], message, "",
                                                      MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }

                        // Cleared so the next dirty change starts a new capture rather than
                        // repeating this batch.
                        this.selected = null;
                    }
                }
            }
        }

        /// <summary>
        /// Same batch edit as the indoor grid, but unit positions are offset by 64, so outdoor row
        /// 1 is _airUnits[65].
        /// </summary>
        private void dgv_outdoorUnits_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (this.selected != null)
            {
                if (this.selected.Count > 1)
                {
                    if (this.selected[0].ColumnIndex == this.dgv_outdoorUnits.CurrentCell.ColumnIndex)
                    {
                        // Text cells turn dirty on the first keystroke: wait for the committed value.
                        if (selected[0].ColumnIndex != COL_ENABLED && dgv_outdoorUnits.IsCurrentCellDirty)
                            return;
                        object newValue = null;
                        StopUpdate.Invoke(null, new MyEventArgs());
                        if( selected[0].ColumnIndex == COL_ENABLED)
                        {
                            if (Convert.ToBoolean(dgv_outdoorUnits.CurrentCell.Value))
                            {
                                newValue = false;
                            }
                            else
                            {
                                newValue = true;
                            }
                        }
                        else
                        {
                            if (this.selected[0].ColumnIndex == COL_UNIT_ADDRESS || this.selected[0].ColumnIndex == COL_REFRIGERANT || this.selected[0].ColumnIndex == COL_DESCRIPTION)
                            {
                                newValue = dgv_outdoorUnits.CurrentCell.Value;

                            }
                        }

                        bool valid = true;
                        string message = "";
                        for (int i = 0; i < this.selected.Count; i++)
                        {
                            if (this.selected[0].ColumnIndex == COL_UNIT_ADDRESS || this.selected[0].ColumnIndex == COL_REFRIGERANT)
                            {
                                if (!IsValidCellValue(newValue, this.selected[i].ColumnIndex, this.selected[i].RowIndex, ref message, false))
                                {
                                    valid = false;
                                    break;
                                }
                            }
                            this.selected[i].Value = newValue;
                            SaveUnitInformation(this.selected[i].RowIndex, false);
                            if (selected[i].ColumnIndex == COL_ENABLED)
                            {
                                bool refreshScreen = i == selected.Count - 1;
                                AddRemoveUnit(this._airUnits[selected[i].RowIndex + MAX_INDOORUNITS], new MyEventArgs(selected[i].RowIndex + MAX_INDOORUNITS, false, refreshScreen, true));
                                
                            }
                            if (RequiresRecreateSignals(selected[i].ColumnIndex))
                            {
                                bool refreshScreen = i == selected.Count - 1;
                                ModifyUnit(this._airUnits[selected[i].RowIndex + MAX_INDOORUNITS], new MyEventArgs(selected[i].RowIndex + MAX_INDOORUNITS, false, refreshScreen));
                            }
                            else
                            {
                                ModifyUnitNoUpdate(this._airUnits[selected[i].RowIndex + MAX_INDOORUNITS], new MyEventArgs(selected[i].RowIndex + MAX_INDOORUNITS, false));
                            }
                        }
                        if (!valid)
                        {
                            MetroFramework.MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], message, "",
                                                      MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }

                        this.selected = null;
                    }
                }
            }
        }

        /// <summary>
        /// Grid data errors are only logged. With a handler attached, the grid shows no default
        /// error dialog.
        /// </summary>
        private void dgv_outdoorUnits_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            SessionLog.WriteError("FJ Outdoor Unit table error: ", e.Exception);
        }

        private void dgv_indoorUnits_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            SessionLog.WriteError("FJ Indoor Unit table error: ", e.Exception);
        }

        /// <summary>
        /// Single-cell commit. The edited value is stored, the row is copied into unit (row + 64),
        /// and AddRemoveUnit is raised for the enabled column, then ModifyUnit or
        /// ModifyUnitNoUpdate depending on the column.
        /// </summary>
        private void dgv_outdoorUnits_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (!AutoChangeTable)
            {
                CommonUtils.StoreEditedValue(dgv_outdoorUnits[e.ColumnIndex, e.RowIndex]);
                SaveUnitInformation(e.RowIndex, false);
                if (e.ColumnIndex == COL_ENABLED)
                {
                    AddRemoveUnit(this._airUnits[e.RowIndex + MAX_INDOORUNITS], new MyEventArgs(e.RowIndex + MAX_INDOORUNITS, false, true, false));
                }
                if (RequiresRecreateSignals(e.ColumnIndex))
                {
                    ModifyUnit(this._airUnits[e.RowIndex + MAX_INDOORUNITS], new MyEventArgs(e.RowIndex + MAX_INDOORUNITS, false, true));
                }
                else
                {
                    ModifyUnitNoUpdate(this._airUnits[e.RowIndex + MAX_INDOORUNITS], new MyEventArgs(e.RowIndex + MAX_INDOORUNITS, false));
                }
            }
        }

        /// <summary>
        /// Same as the outdoor handler without the offset. Here, changes to the enabled, address or
        /// refrigerant columns also rebuild the consumption assignments.
        /// </summary>
        private void dgv_indoorUnits_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (!AutoChangeTable)
            {
                CommonUtils.StoreEditedValue(dgv_indoorUnits[e.ColumnIndex, e.RowIndex]);
                SaveUnitInformation(e.RowIndex, true);
                if (e.ColumnIndex == COL_ENABLED)
                {
                    AddRemoveUnit(this._airUnits[e.RowIndex], new MyEventArgs(e.RowIndex, true, true, false));
                }
                if (RequiresRecreateSignals(e.ColumnIndex))
                {
                    ModifyUnit(this._airUnits[e.RowIndex], new MyEventArgs(e.RowIndex, true, true));
                }
                else
                {
                    ModifyUnitNoUpdate(this._airUnits[e.RowIndex], new MyEventArgs(e.RowIndex, true));
                }

                if (_consFunction.Enabled)
                {
                    if (e.ColumnIndex == COL_ENABLED || e.ColumnIndex == COL_UNIT_ADDRESS || e.ColumnIndex == COL_REFRIGERANT)
                    {
                        _consFunction.GenerateAssignmentsList(_airUnits);
                        UpdateConsumptionTable();
                        UpdateConsumptionFunction.Invoke(_consFunction, null);
                    }
                }

            }
        }

        /// <summary>
        /// Handles the CellValidating event of the dgv_outdoorUnits control. To control unit address and refrigeration system range
        /// </summary>
        private void dgv_outdoorUnits_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Refuses an outdoor address outside 0 to 3, a refrigerant outside 0 to 99, or a
            // refrigerant and address pair already used by another outdoor unit.
            string errorMessage = "";
            if (!IsValidCellValue(e.FormattedValue, e.ColumnIndex, e.RowIndex, ref errorMessage, false))
            {
                // The validation fails as well: Mono ends the edit in CancelEdit and then keeps
                // the refused value unless the validation fails.
                e.Cancel = true;
                MetroFramework.MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], errorMessage, "",
                                                  MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Drops any captured multi-cell selection, so the refused value is not copied to
                // other rows by the dirty-state handler.
                this.selected = null;
                ((DataGridView)sender).CancelEdit();
                return;
            }

        }

        /// <summary>
        /// Handles the CellValidating event of the dgv_indoorUnits control. To control Unit Address, Refrigeration System and unique ID.
        /// </summary>
        private void dgv_indoorUnits_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Same checks as the outdoor grid, with indoor addresses from 0 to IU_MAX.
            string errorMessage = "";
            if (!IsValidCellValue(e.FormattedValue, e.ColumnIndex, e.RowIndex, ref errorMessage, true))
            {
                // The validation fails as well: Mono ends the edit in CancelEdit and then keeps
                // the refused value unless the validation fails.
                e.Cancel = true;
                MetroFramework.MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], errorMessage, "",
                                                  MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Drops the captured selection for the same reason as in the outdoor handler.
                this.selected = null;
                ((DataGridView)sender).CancelEdit();
                return;
            }
        }

        /// <summary>
        /// Copies a grid row back into its unit, with outdoor rows offset by 64. Returns false
        /// instead of throwing when the copy fails.
        /// </summary>
        private bool SaveUnitInformation(int unitIndex, bool isIndoor)
        {
            try
            {
                if (isIndoor)
                {
                    _airUnits[unitIndex].UpdateInfoFromRow(dgv_indoorUnits.Rows[unitIndex]);
                }
                else
                {
                    _airUnits[unitIndex + MAX_INDOORUNITS].UpdateInfoFromRow(dgv_outdoorUnits.Rows[unitIndex]);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Checks only the address and refrigerant columns, and every other column passes. A value
        /// that is not an integer, or that falls outside the range, is refused: outdoor address "4"
        /// gives error_rangeOU. clientOffsetProperty is 0, so values are compared as typed.
        /// </summary>
        private bool IsValidCellValue(object newValue, int columnIndex, int rowIndex, ref string errorMessage, bool isIndoor)
        {
            int newValueNumber;

            int clientOffsetProperty = 0;
            switch (columnIndex)
            {
                case COL_UNIT_ADDRESS:
                    {
                        int minValidValue, maxValidValue;
                        if (isIndoor)
                        {
                            minValidValue = 0;
                            maxValidValue = IU_MAX;
                        }
                        else
                        {
                            minValidValue = 0;
                            maxValidValue = OU_MAX;
                        }
                        if (!int.TryParse(newValue.ToString(), out newValueNumber) || ((newValueNumber - clientOffsetProperty) < minValidValue) || ((newValueNumber - clientOffsetProperty) > maxValidValue))
                        {
                            if (isIndoor)
                            {
                                errorMessage = Properties.Resources.error_rangeIU;
                            }
                            else
                            {
                                errorMessage = Properties.Resources.error_rangeOU;
                            }
                            return false;
                        }
                        // CheckUniqueId returns true for a duplicate, and a duplicate makes the
                        // value invalid.
                        if (CheckUniqueId(newValueNumber, columnIndex, rowIndex, ref errorMessage, isIndoor))
                            return false;
                        return true;
                    }
                case COL_REFRIGERANT:
                    {
                        if (!int.TryParse(newValue.ToString(), out newValueNumber) || ((newValueNumber - clientOffsetProperty) < REF_MIN) || ((newValueNumber - clientOffsetProperty) > REF_MAX))
                        {
                            errorMessage = Properties.Resources.error_rangeRefId;
                            return false;
                        }
                        if (CheckUniqueId(newValueNumber, columnIndex, rowIndex, ref errorMessage, isIndoor))
                            return false;
                        return true;
                    }
                default:
                    {
                        return true;
                    }
            }


        }

        /// <summary>
        /// The pair of refrigerant system and unit address must be unique among units of the same
        /// type, other than the unit being edited. Indoor row 5 with RefrigID 1 cannot take address
        /// 3 if another indoor unit already has RefrigID 1 and UnitID 3. The edited unit is
        /// excluded by comparing Index with its list position.
        /// </summary>
        private bool CheckUniqueId(int newValue, int columnIndex, int rowIndex, ref string errorMessage, bool isIndoor)
        {
            FjAirUnit actualUnit;
            int realIndex = rowIndex;
            if (isIndoor)
            {
                actualUnit = _airUnits[rowIndex];
            }
            else
            {
                realIndex += MAX_INDOORUNITS;
                actualUnit = _airUnits[realIndex];
            }
            bool repeatedID = false;

            if (columnIndex == COL_UNIT_ADDRESS)
            {
                repeatedID =(from unit in _airUnits
                             where unit.UnitID == newValue && unit.RefrigID == actualUnit.RefrigID && unit.IsIndoor == isIndoor && unit.Index != realIndex
                             select unit).ToList<FjAirUnit>().Count > 0;
              
            }
            else
            {
                repeatedID = (from unit in _airUnits
                             where unit.RefrigID == newValue && unit.UnitID == actualUnit.UnitID && unit.IsIndoor == isIndoor && unit.Index != realIndex
                             select unit).ToList<FjAirUnit>().Count > 0;
                
            }

            if (repeatedID)
            {
                errorMessage = Properties.Resources.error_uniqueId;
            }
            return repeatedID;
        }

        /// <summary>
        /// Changes to the enabled, description, address and refrigerant columns call for
        /// ModifyUnit. Any other column, such as the button column, uses ModifyUnitNoUpdate.
        /// </summary>
        private bool RequiresRecreateSignals(int columnIndex)
        {
            switch (columnIndex)
            {
                case COL_ENABLED:
                    {
                        return true;
                    }
                case COL_DESCRIPTION:
                    {
                        return true;
                    }
                case COL_UNIT_ADDRESS:
                    {
                        return true;
                    }
                case COL_REFRIGERANT:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }


        #endregion DataGridView

        private void dgv_indoorUnits_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A tick is committed as it is clicked, which raises CellValidated: Mono raises no
            // CurrentCellDirtyStateChanged for a check box.
            if (e.ColumnIndex == COL_ENABLED)
            {
                dgv_indoorUnits.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            // A click on the "View" button column opens the advanced dialog for that row's unit.
            // RowIndex -1 is the header and is skipped.
            if (dgv_indoorUnits.Columns[e.ColumnIndex] is DataGridViewButtonColumn && e.RowIndex >= 0)
            {
                using (frmAdvancedUnit frmAdvancedUnit = new frmAdvancedUnit(_airUnits[e.RowIndex]))
                {
                    frmAdvancedUnit.StartPosition = FormStartPosition.CenterParent;
                    frmAdvancedUnit.ShowDialog();
                }
            }
        }

        private void dgv_outdoorUnits_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A tick is committed as it is clicked, which raises CellValidated: Mono raises no
            // CurrentCellDirtyStateChanged for a check box.
            if (e.ColumnIndex == COL_ENABLED)
            {
                dgv_outdoorUnits.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            // Same as the indoor grid, with the row offset by 64 to reach the outdoor unit.
            if (dgv_outdoorUnits.Columns[e.ColumnIndex] is DataGridViewButtonColumn && e.RowIndex >= 0)
            {
                using (frmAdvancedUnit frmAdvancedUnit = new frmAdvancedUnit(_airUnits[e.RowIndex + MAX_INDOORUNITS]))
                {
                    frmAdvancedUnit.StartPosition = FormStartPosition.CenterParent;
                    frmAdvancedUnit.ShowDialog();
                }
            }
        }
    }
}
