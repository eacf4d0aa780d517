/*
 * Edits a list of ME controllers and their groups through a tri-state tree and two detail panels,
 * and can host an embedded meter-assignment form that feeds a consumption table. The host passes
 * state in through the internal Initialize and Set methods, and the form keeps its own list in
 * _controllers, whose positions must match the tree's node indices. Each edit handler copies the
 * selected item, applies the control values, compares the result with the stored one and replaces
 * it only if something differs. Changes are reported through the public events, with the edited
 * object as sender and its indices in MyEventArgs. Consumption assignments are rebuilt from
 * _controllers when groups are enabled, when groups are scanned or when the function is switched
 * on, then redrawn in the hosted grid and reported through UpdateConsumptionFunction.
 */
using QuameTix.Forms.EnergyMeters;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.ME;
using SelroTor;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using static QuameTix.Properties.Resources;

namespace QuameTix.Protocols.ME
{
    public class frmExternalMe : Form
    {
        #region Events
        /// <summary>
        /// Raised from control_leave when one of the three numeric boxes (poll period, answer
        /// timeout, connection timeout) has been validated; sender and arguments are passed through
        /// unchanged.
        /// </summary>
        public event EventHandler UpdateInfo;
        /// <summary>
        /// Raised after SaveThisGroup has stored a changed group; the sender is the new MeGroup and
        /// MyEventArgs carries the controller and group indices.
        /// </summary>
        public event EventHandler ModifyGroupUpdate;
        /// <summary>
        /// Raised after a model, compatibility or error-signal change has been stored, and after a
        /// scan replaced a controller; the sender is the controller and MyEventArgs holds its
        /// index.
        /// </summary>
        public event EventHandler ModifyController;
        /// <summary>
        /// Raised from tv_g50_AfterCheck with the controller as sender; the third MyEventArgs
        /// argument is true only on the event that should trigger a follow-up update, and false for
        /// intermediate children of a cascaded check.
        /// </summary>
        public event EventHandler EnableGroup;
        /// <summary>
        /// Same payload as ModifyController, but raised for description, type and IP edits, which
        /// go through NoUpdate_Validated.
        /// </summary>
        public event EventHandler ModifyControllerNoUpdate;
        /// <summary>
        /// Raised with empty MyEventArgs at the start of every check event on the tree, before the
        /// tri-state helper runs and before the AutoCheckNode test.
        /// </summary>
        public event EventHandler<MyEventArgs> StopUpdate;
        /// <summary>
        /// Raised with the form's ConsumptionFunction copy as sender and null arguments whenever
        /// that copy or its assignment list has changed.
        /// </summary>
        public event EventHandler<MyEventArgs> UpdateConsumptionFunction;
        #endregion

        #region Private Variables
        /// <summary>
        /// While true, tv_g50_AfterCheck leaves _controllers and the events untouched; the form
        /// sets it around its own node rebuilds and renames so that code-driven check changes are
        /// not taken for user edits.
        /// </summary>
        public bool AutoCheckNode { get; set; }

        /// <summary>
        /// Remembered so that group panels restore the URC panel to this value after a
        /// SYS_COMPONENT group has hidden it; SetURCVisible changes both this and the panel.
        /// </summary>
        public bool EnabledURC { get; set; } = true;
        #endregion
        #region Jalvirix Vars
        private System.Drawing.Color intesisGreen = JalvirixOem.CorporativeColor;

        /// <summary>
        /// Null until LoadEnergyMeters creates it; it is hosted as a child control of
        /// p_consumptionFunc, which is why the table helpers test that panel's control count before
        /// touching it.
        /// </summary>
        public QuameTix.Forms.EnergyMeters.frmMeterAssignment _frmMeterAssignment = null;
        /// <summary>
        /// Working list owned by the form, built by InitializeUnitsArray; index i is the controller
        /// shown as top-level node i, and each controller's Groups index matches the child node
        /// index.
        /// </summary>
        private List<MeController> _controllers;
        /// <summary>
        /// Communication object handed to the discovery dialog; b_scanGroups_Click refuses to scan
        /// while it is null.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// License limit set by InitializeLicense and passed to the discovery dialog as the group
        /// maximum.
        /// </summary>
        int _maxGroups;
        int _maxControllers;

        Internal_Protocol _internalProtocol;
        #endregion

        /// <summary>
        /// Form-owned copy of the consumption function made in InitializeConsumption; its Enabled
        /// flag gates every assignment rebuild in this class.
        /// </summary>
        private QuameTix.Common_classes.Models.Consumption.ConsumptionFunction _consFunction;

        /// <summary>
        /// Set only by SetConsumptionEnabled; decides whether LoadEnergyMeters creates the
        /// meter-assignment form at all.
        /// </summary>
        private bool _consumptionEnabled;

        #region Jalvirix Methods
        /// <summary>
        /// Load handler: sets tab order, applies the tooltips, records the screen under the form's
        /// Name, and applies the stored URC visibility to the panel.
        /// </summary>
        private void frmExternalME_Load(object sender, EventArgs e)
        {
            //New TabOrderManager
            TabOrderManager tom = new TabOrderManager(this);
            // Tab order is computed from the controls as InitializeComponent laid them out, so it
            // must run after the designer code.
            tom.SetTabOrder();

            SetCustomTooltips();

            JalvirixAnalytics.TrackScreen(this.Name);
            // p_urc visibility is taken from EnabledURC here, so a SetURCVisible call made before
            // loading still takes effect.
            p_urc.Visible = EnabledURC;
        }

        public frmExternalMe()
        {
            // Creates every control and wires the handlers; the Initialize methods must be called
            // afterwards, before the user can edit anything.
            InitializeComponent();
        }

        /// <summary>
        /// This method could be outside because other panels like WMP could use same consumption meters configuration panel for analyzing the controllers on which meter is assigned
        /// </summary>
        internal void LoadConsumptionParams()
        {
            // Setting Checked raises cb_enableConsumption_CheckedChanged when the value changes,
            // which already rebuilds the assignments and raises UpdateConsumptionFunction.
            cb_enableConsumption.Checked = _consFunction.Enabled;
            if (_consFunction.Enabled)
            {
                // Columns are created before rows are added, since UpdateConsumptionTable only
                // adds rows to the existing grid.
                InitizalizeConsumptionColumns();
                UpdateConsumptionTable();
            }
        }

        /// <summary>
        /// Embeds the meter-assignment form as a child control instead of a separate window;
        /// TopLevel must be false before it can be added to p_consumptionFunc.
        /// </summary>
        private void LoadEnergyMeters()
        {
            // When consumption is not enabled at this moment nothing is created, so
            // SetConsumptionEnabled(true) has to come before InitializeConsumption.
            if (_consumptionEnabled)
            {
                _frmMeterAssignment = new frmMeterAssignment(_consFunction);
                _frmMeterAssignment.TopLevel = false;
                p_consumptionFunc.Controls.Add(_frmMeterAssignment);
                // Tells the meter form which protocol it is serving, the same External_Protocol.ME
                // value used when table rows are built.
                _frmMeterAssignment.SetExternalProtocol(External_Protocol.ME);
                _frmMeterAssignment.SaveMetersConfig += new EventHandler(FrmMeterAssignment_SaveMetersConfig);
                _frmMeterAssignment.Show();

                //if the consumption is enabled display the consumption panel
                if (_consFunction.Enabled)
                {
                    // The panel is only shown here when the function is already enabled; otherwise
                    // it stays hidden until the checkbox turns it on.
                    p_consumptionFunc.Visible = true;
                }
            }
        }

        /// <summary>
        /// Runs when the meter form saves its configuration: the shared ConsumptionFunction is
        /// reported first, then the table refresh is queued with BeginInvoke so it runs after the
        /// meter form's save handler has returned instead of inside it.
        /// </summary>
        private void FrmMeterAssignment_SaveMetersConfig(object sender, EventArgs e)
        {
            UpdateConsumptionFunction(_consFunction, null);
            this.BeginInvoke((MethodInvoker)UpdateConsumptionTable);
        }

        /// <summary>
        /// Attaches localized tooltip texts from the resources to the controller, group and timing
        /// controls through the MetroToolTip component.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_me.SetToolTip(tb_ip, Properties.Resources.tooltip_me_tb_ip);
            tt_me.SetToolTip(tb_gp50Description, Properties.Resources.tooltip_me_tb_gp50Description);
            tt_me.SetToolTip(cb_g50Type, Properties.Resources.tooltip_me_cb_g50Type);
            tt_me.SetToolTip(cb_g50Model, Properties.Resources.tooltip_me_cb_g50Model);
            tt_me.SetToolTip(cb_g50Compatibility, Properties.Resources.tooltip_me_cb_g50Compatibility);
            tt_me.SetToolTip(cb_g50Setpoint, Properties.Resources.tooltip_me_cb_g50Setpoint);
            tt_me.SetToolTip(cb_g50URC, Properties.Resources.tooltip_me_cb_g50URC);
            tt_me.SetToolTip(b_scanGroups, Properties.Resources.tooltip_me_b_scanGroups);
            tt_me.SetToolTip(tb_groupDescription, Properties.Resources.tooltip_me_tb_groupDescription);
            tt_me.SetToolTip(cb_groupType, Properties.Resources.tooltip_me_cb_groupType);
            tt_me.SetToolTip(cb_groupFanSpeed, Properties.Resources.tooltip_me_cb_groupFanSpeed);
            tt_me.SetToolTip(nb_pollPeriod, Properties.Resources.tooltip_me_nb_pollPeriod);
            tt_me.SetToolTip(nb_ansTout, Properties.Resources.tooltip_me_nb_ansTout);
            tt_me.SetToolTip(nb_conTout, Properties.Resources.tooltip_me_nb_conTout);
        }

        /// <summary>
        /// Method to initialize the SelroTor library object.
        /// </summary>
        /// <param name="mComm">SelroTor object.</param>
        internal void InitializeComms(V6CommObject mComm)
        {
            // Stored as given; b_scanGroups_Click checks this for null before it opens the scan
            // dialog.
            _mComm = mComm;
        }

        /// <summary>
        /// Method to initialize the license.
        /// </summary>
        /// <param name="maxControllers">Max controllers.</param>
        /// <param name="maxGroups">Max groups.</param>
        internal void InitializeLicense(int maxControllers, int maxGroups)
        {
            // Only the group limit is passed on by this class, to the discovery dialog.
            _maxControllers = maxControllers;
            _maxGroups = maxGroups;
        }

        /// <summary>
        /// Method to initialize an array of ME controllers.
        /// </summary>
        /// <param name="g50Controllers">Array of ME controllers.</param>
        internal void InitializeUnitsArray(List<MeController> g50Controllers)
        {
            // A new list is built so that replacing entries here does not change the caller's list
            // object; each entry is built through MeController's copy constructor.
            _controllers = new List<MeController>();

            foreach (MeController meController in g50Controllers)
            {
                _controllers.Add(new MeController(meController));
            }
        }

        /// <summary>
        /// Setting Consumption
        /// </summary>
        /// <param name="consumptionFunc"></param>
        internal void InitializeConsumption(Common_classes.Models.Consumption.ConsumptionFunction consumptionFunc)
        {
            // The function is copied through its copy constructor and the form works on that copy;
            // the host learns of changes only through UpdateConsumptionFunction.
            _consFunction = new Common_classes.Models.Consumption.ConsumptionFunction(consumptionFunc);
            // The function can ask the form to redraw; the handler rebuilds the assignments from
            // the current controllers first.
            _consFunction.DrawAssignmentTable += _consFunction_DrawAssignmentTable;

            // Must run after _consFunction is set, because LoadEnergyMeters passes it to the meter
            // form.
            LoadEnergyMeters();
        }

        /// <summary>
        /// Handles a redraw request from the consumption function: assignments are regenerated from
        /// _controllers, the grid is refilled, then the updated function is reported.
        /// </summary>
        private void _consFunction_DrawAssignmentTable(object sender, EventArgs e)
        {
            _consFunction.GenerateAssignmentsList(_controllers);
            UpdateConsumptionTable();
            UpdateConsumptionFunction(_consFunction, null);
        }

        /// <summary>
        /// Shows or hides the whole consumption section and stores the flag that LoadEnergyMeters
        /// reads.
        /// </summary>
        internal void SetConsumptionEnabled(bool status)
        {
            p_consumption.Visible = status;
            cb_enableConsumption.Enabled = status;
            _consumptionEnabled = status;
        }

        /// <summary>
        /// The tree is set to OwnerDrawAll in the designer; DrawDefault hands every node back to
        /// the system drawing.
        /// </summary>
        private void tv_g50_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// Method to update the controller or group information when we select another node from the tree
        /// view control.
        /// </summary>
        /// <param name="sender">TreeView control.</param>
        /// <param name="e">TreeView event.</param>
        private void tv_g50_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // SelectedNodes comes from TriStateTreeView; with more than one node selected
                // neither detail panel applies, so both are hidden.
                if (tv_g50.SelectedNodes.Count > 1)
                {
                    p_controller.Visible = false;
                    p_group.Visible = false;
                }
                else
                {
                    TreeNode selectedNode = tv_g50.SelectedNode;
                    // Top-level nodes are controllers and child nodes are groups; node indices are
                    // used directly as indices into _controllers and Groups.
                    if (selectedNode.Parent == null) // Controller Node
                    {
                        LoadControllerInformation(selectedNode);
                    }
                    else // Group Node
                    {
                        LoadGroupInformation(selectedNode);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions while loading the panels are logged and not rethrown, so a bad
                // selection leaves the panels as they were.
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Method to save the new information of a controller or a group when we check or uncheck a node
        /// </summary>
        /// <param name="sender">TreeView control.</param>
        /// <param name="e">TreeView event.</param>
        private void tv_g50_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Handles every check change in the tree. The handler is read into a local before use,
            // StopUpdate is raised, and the tri-state helper updates the related nodes; its return
            // value and the space-bar state are read before anything else can change them.
            var _enableGroup = EnableGroup;
            StopUpdate(null, new MyEventArgs());
            bool all_node_checked = CommonUtils.TriStateTreeViewNodeClicked(tv_g50, e.Node);
            bool spacePressed = tv_g50.SpaceBarPressed;
            if (!AutoCheckNode)
            {
                bool autoDeviceScan = false;
                // A controller node carries no Enabled flag of its own; its event resets the
                // counter that tracks cascaded child events and stops here.
                if (e.Node.Parent == null)
                {
                    updateNodeCounter = 0;
                    return;

                }
                int selectedController = e.Node.Parent.Index;
                int selectedGroup = e.Node.Index;
                autoDeviceScan = false;
                // The group's Enabled flag follows the tree's tri-state value; only Checked counts
                // as enabled.
                _controllers[selectedController].Groups[selectedGroup].Enabled = tv_g50.GetChecked(e.Node) == TriStateTreeView.CheckState.Checked ? true : false;
                // When the helper reports true, or the user checked the node by mouse or space
                // bar, the update flag is sent as true at once.
                if (all_node_checked && e.Node.Parent != null)
                {
                    _enableGroup(_controllers[selectedController], new MyEventArgs(selectedController, selectedGroup, true));
                    autoDeviceScan = true;
                }
                else if ((spacePressed || e.Action == TreeViewAction.ByMouse) && e.Node.Parent != null)
                {
                    _enableGroup(_controllers[selectedController], new MyEventArgs(selectedController, selectedGroup, true));
                    autoDeviceScan = true;
                }
                else if (e.Node.Parent != null)
                {
                    // Remaining case: a child changed as part of a cascade. The counter counts
                    // these events, and only the event that brings it to the parent's child count
                    // sends true; with 4 children, events 1 to 3 send false and event 4 sends
                    // true.
                    updateNodeCounter++;
                    if (updateNodeCounter == e.Node.Parent.Nodes.Count)
                    {
                        _enableGroup(_controllers[selectedController], new MyEventArgs(selectedController, selectedGroup, true));
                        autoDeviceScan = true;
                    }
                    else
                    {
                        _enableGroup(_controllers[selectedController], new MyEventArgs(selectedController, selectedGroup, false));
                        autoDeviceScan = false;
                    }
                }

                /*
                 Ajustando la tabla de consumo
                */

                if (_consFunction.Enabled)
                {
                    // Assignments are only rebuilt when the event asked for an update, so a
                    // cascade over many groups rebuilds the table once.
                    if (autoDeviceScan)
                    {
                        _consFunction.GenerateAssignmentsList(_controllers);
                        UpdateConsumptionTable();
                        UpdateConsumptionFunction(_consFunction, null);
                    }

                }
            }
        }

        /// <summary>
        /// Counts cascaded child check events between two controller-node events; see
        /// tv_g50_AfterCheck.
        /// </summary>
        int updateNodeCounter = 0;

        /// <summary>
        /// Method to change the tree view nodes colors when we select a new node.
        /// </summary>
        /// <param name="sender">TreeView control.</param>
        /// <param name="e">TreeView event.</param>
        private void tv_g50_Validating(object sender, CancelEventArgs e)
        {
            // Returns early when there is no selected node, which is the usual state before any
            // selection.
            if (tv_g50 == null || tv_g50.SelectedNode == null)
            {
                return;
            }
            try
            {
                // When the tree is validated, the selected node is painted with the system
                // highlight colors.
                tv_g50.SelectedNode.BackColor = SystemColors.Highlight;
                tv_g50.SelectedNode.ForeColor = Color.White;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        private void tv_g50_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // A node whose text color is GrayText cannot be expanded; the same test blocks
            // selection in tv_g50_BeforeSelect.
            if (SystemColors.GrayText == e.Node.ForeColor)
            {
                e.Cancel = true;
            }
        }

        private void tv_g50_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Cancelling selection of grayed nodes keeps the detail panels from loading them.
            if (SystemColors.GrayText == e.Node.ForeColor)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Method to load the information of a controller.
        /// </summary>
        /// <param name="selectedNode">Selected tree view node.</param>
        private void LoadControllerInformation(TreeNode selectedNode)
        {
            // Sets the panel visualization.
            p_group.Visible = false;
            // The not-allowed panel belongs to group display, so it is hidden when a controller is
            // shown.
            p_groupNotAllowed.Visible = false;
            p_controller.Visible = true;

            // Sets the controller options.
            int selectedController = selectedNode.Index;
            tb_gp50Description.Text = _controllers[selectedController].Description;
            cb_g50Type.SelectedIndex = _controllers[selectedController].TypeIndex;
            cb_g50Model.SelectedIndex = (int)_controllers[selectedController].Model;
            cb_g50Compatibility.SelectedIndex = (int)_controllers[selectedController].Compatibility;
            // The handler is detached while Checked is loaded and attached again afterwards;
            // otherwise loading a controller would run SaveThisController and raise
            // ModifyController.
            ch_addErrorSignals.CheckedChanged -= ch_addErrorSignals_CheckedChanged;
            ch_addErrorSignals.Checked = _controllers[selectedController].AddErrorSignals;
            ch_addErrorSignals.CheckedChanged += ch_addErrorSignals_CheckedChanged;

            // Port 80 is what SaveThisController assumes when the text has no colon, so it is left
            // out of the display; Ip A with port 8080 is shown as A:8080.
            if (_controllers[selectedController].Port == 80)
            {
                tb_ip.Text = _controllers[selectedController].Ip;
            }
            else
            {
                tb_ip.Text = _controllers[selectedController].Ip + ":" + _controllers[selectedController].Port;
            }
        }

        /// <summary>
        /// Method to load the information of a group.
        /// </summary>
        /// <param name="selectedNode">Selected tree view node.</param>
        private void LoadGroupInformation(TreeNode selectedNode)
        {
            // Sets the panel visualization.
            p_group.Location = p_controller.Location;
            // p_group is moved onto p_controller's position so both detail panels occupy the same
            // spot.
            p_group.Visible = true;
            p_controller.Visible = false;

            // Sets the group options.
            int selectedController = selectedNode.Parent.Index;
            int selectedGroup = selectedNode.Index;

            // SYS_COMPONENT groups get no unit options and no URC; the not-allowed panel is shown
            // instead, the same rule as in cb_groupType_SelectedIndexChanged.
            if (_controllers[selectedController].Groups[selectedGroup].Type == MEGroupType.SYS_COMPONENT)
            {
                p_unitOptions.Visible = false;
                p_urc.Visible = false;
                p_groupNotAllowed.Visible = true;
            }
            else
            {
                p_unitOptions.Visible = true;
                p_urc.Visible = EnabledURC;
                p_groupNotAllowed.Visible = false;
            }

            tb_groupDescription.Text = _controllers[selectedController].Groups[selectedGroup].Description;
            // Setting SelectedIndex also raises cb_groupType_SelectedIndexChanged, which applies
            // the same panel rules once more.
            cb_groupType.SelectedIndex = (int)_controllers[selectedController].Groups[selectedGroup].Type;

            // BU, WH and CEH groups have fan speed forced to the first item and locked.
            if (_controllers[selectedController].Groups[selectedGroup].Type == MEGroupType.BU
                || _controllers[selectedController].Groups[selectedGroup].Type == MEGroupType.WH
                || _controllers[selectedController].Groups[selectedGroup].Type == MEGroupType.CEH)
            {
                cb_groupFanSpeed.SelectedIndex = 0;
                cb_groupFanSpeed.Enabled = false;
            }
            else
            {
                cb_groupFanSpeed.Enabled = true;
            }

            // The group's stored FanSpeed is then put into the combo as text, after the lock
            // above.
            cb_groupFanSpeed.Text = _controllers[selectedController].Groups[selectedGroup].FanSpeed.ToString();

            // AG_150 controllers disable both setpoint and URC selection, matching
            // SaveThisController, which clears both flags on every group of such a controller.
            if (_controllers[selectedController].Model == ControllerModel.AG_150)
            {
                cb_g50Setpoint.Enabled = false;
                cb_g50URC.Enabled = false;

            }
            else
            {
                cb_g50Setpoint.Enabled = true;
                cb_g50URC.Enabled = true;
            }

            // Old-model compatibility disables the setpoint combo as well, since
            // SaveThisController clears DualSetPoint for that mode.
            if (_controllers[selectedController].Compatibility == CompatibilityMode.OLD_MODEL)
            {
                cb_g50Setpoint.Enabled = false;
            }

            // Boolean group flags map to combo indices: false is 0, true is 1; SaveThisGroup
            // converts back with Convert.ToBoolean.
            cb_g50Setpoint.SelectedIndex = Convert.ToInt32(_controllers[selectedController].Groups[selectedGroup].DualSetPoint);
            cb_g50URC.SelectedIndex = Convert.ToInt32(_controllers[selectedController].Groups[selectedGroup].Urc);
        }

        /// <summary>
        /// Method to apply the new group description.
        /// </summary>
        /// <param name="sender">Form TextBox.</param>
        /// <param name="e">Validated event.</param>
        private void tb_groupDescription_Validated(object sender, EventArgs e)
        {
            // Validated runs when focus leaves the box; nothing is saved unless the text differs
            // from the stored description.
            if (tv_g50.SelectedNode != null)
            {
                int selectedController = tv_g50.SelectedNode.Parent.Index;
                int selectedGroup = tv_g50.SelectedNode.Index;

                if (tb_groupDescription.Text != _controllers[selectedController].Groups[selectedGroup].Description)
                {
                    // We complete the group information to save the current controller and group.
                    if (SaveThisGroup(selectedController, selectedGroup))
                    {
                        this.ModifyGroupUpdate(
                            _controllers[selectedController].Groups[selectedGroup],
                            new MyEventArgs(selectedController, selectedGroup));
                        // Only the description changes a node's label, so this is the only group
                        // handler that renames the tree node.
                        UpdateDeviceTreeView(selectedController, selectedGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Method to apply the new group fan speed.
        /// </summary>
        /// <param name="sender">Form Combobox.</param>
        /// <param name="e">Validated event.</param>
        private void cb_groupFanSpeed_Validated(object sender, EventArgs e)
        {
            if (tv_g50.SelectedNode != null)
            {
                int selectedController = tv_g50.SelectedNode.Parent.Index;
                int selectedGroup = tv_g50.SelectedNode.Index;

                // FanSpeed is compared through its text form, the same form SaveThisGroup parses
                // back with Convert.ToInt32.
                if (cb_groupFanSpeed.Text != _controllers[selectedController].Groups[selectedGroup].FanSpeed.ToString())
                {
                    // We complete the group information to save the current controller and group.
                    if (SaveThisGroup(selectedController, selectedGroup))
                    {
                        this.ModifyGroupUpdate(
                            _controllers[selectedController].Groups[selectedGroup],
                            new MyEventArgs(selectedController, selectedGroup));
                    }
                }
            }
        }

        /// <summary>
        /// Method to apply the new group setpoint.
        /// </summary>
        /// <param name="sender">Form Combobox.</param>
        /// <param name="e">Validated event.</param>
        private void cb_g50Setpoint_Validated(object sender, EventArgs e)
        {
            if (tv_g50.SelectedNode != null)
            {
                int selectedController = tv_g50.SelectedNode.Parent.Index;
                int selectedGroup = tv_g50.SelectedNode.Index;

                // Comparing the combo index with the stored flag converted to 0 or 1 avoids a save
                // when the value did not change.
                if (cb_g50Setpoint.SelectedIndex != Convert.ToInt32(_controllers[selectedController].Groups[selectedGroup].DualSetPoint))
                {
                    // We complete the group information to save the current controller and group.
                    if (SaveThisGroup(selectedController, selectedGroup))
                    {
                        this.ModifyGroupUpdate(
                            _controllers[selectedController].Groups[selectedGroup],
                            new MyEventArgs(selectedController, selectedGroup));
                    }
                }
            }
        }

        /// <summary>
        /// Method to apply the new active URC option.
        /// </summary>
        /// <param name="sender">Form Combobox.</param>
        /// <param name="e">Validated event.</param>
        private void cb_g50URC_Validated(object sender, EventArgs e)
        {
            if (tv_g50.SelectedNode != null)
            {
                int selectedController = tv_g50.SelectedNode.Parent.Index;
                int selectedGroup = tv_g50.SelectedNode.Index;

                // Same index-versus-flag comparison as the setpoint handler, for the URC flag.
                if (cb_g50URC.SelectedIndex != Convert.ToInt32(_controllers[selectedController].Groups[selectedGroup].Urc))
                {
                    // We complete the group information to save the current controller and group.
                    if (SaveThisGroup(selectedController, selectedGroup))
                    {
                        this.ModifyGroupUpdate(
                            _controllers[selectedController].Groups[selectedGroup],
                            new MyEventArgs(selectedController, selectedGroup));
                    }
                }
            }
        }

        /// <summary>
        /// Method to apply the new group unit type.
        /// </summary>
        /// <param name="sender">Form Combobox.</param>
        /// <param name="e">Validated event.</param>
        private void cb_groupType_Validated(object sender, EventArgs e)
        {
            if (tv_g50.SelectedNode != null)
            {
                int selectedController = tv_g50.SelectedNode.Parent.Index;
                int selectedGroup = tv_g50.SelectedNode.Index;

                // The combo index is compared with the enum's integer value, so the item order in
                // cb_groupType must match MEGroupType.
                if (cb_groupType.SelectedIndex != (int)_controllers[selectedController].Groups[selectedGroup].Type)
                {
                    // We complete the group information to save the current controller and group.
                    if (SaveThisGroup(selectedController, selectedGroup))
                    {
                        this.ModifyGroupUpdate(
                            _controllers[selectedController].Groups[selectedGroup],
                            new MyEventArgs(selectedController, selectedGroup));
                    }
                }
            }
        }

        /// <summary>
        /// Method to update the description of a node.
        /// </summary>
        /// <param name="selectedController">Selected controller.</param>
        /// <param name="selectedGroup">Selected group.</param>
        private void UpdateDeviceTreeView(int selectedController, int selectedGroup)
        {
            // Guard raised around the rename so any check event caused by touching the node is
            // ignored by tv_g50_AfterCheck.
            AutoCheckNode = true;

            // A group index of -1 selects the controller node instead of a group node.
            if (selectedGroup != -1)
            {
                MeGroup meGroup = _controllers[selectedController].Groups[selectedGroup];
                if (meGroup.Description != "")
                {
                    // Labels use the one-based group number: Idx 2 with description Hall gives G3
                    // - Hall, and an empty description gives G3.
                    tv_g50.Nodes[selectedController].Nodes[selectedGroup].Text = "G" + (meGroup.Idx + 1) + " - " + meGroup.Description;
                }
                else
                {
                    tv_g50.Nodes[selectedController].Nodes[selectedGroup].Text = "G" + (meGroup.Idx + 1);
                }
            }
            else // Controller node.
            {
                // Controller labels use the one-based position: index 0 shows the resource text
                // followed by 1.
                tv_g50.Nodes[selectedController].Text = ME.Resources.text_centralizedController + (selectedController + 1);
            }

            AutoCheckNode = false;
        }

        /// <summary>
        /// Method to refresh the information of the tree view nodes.
        /// </summary>
        private void RefreshTreeView()
        {
            // Rebuilds the whole tree from _controllers with the check guard raised, so the
            // SetChecked calls below do not reach tv_g50_AfterCheck.
            AutoCheckNode = true;

            tv_g50.Nodes.Clear();
            foreach (MeController meController in _controllers)
            {
                // Nodes are appended in list order and then addressed by meController.Index, so
                // each controller's Index must equal its position in _controllers.
                tv_g50.Nodes.Add(ME.Resources.text_centralizedController + (meController.Index + 1));

                foreach (MeGroup meGroup in meController.Groups)
                {
                    TreeNode treeNode = GetGroupTreeNode(meGroup);

                    tv_g50.Nodes[meController.Index].Nodes.Add(treeNode);

                    // The node's plain Checked value, set from group.Enabled by GetGroupTreeNode,
                    // is turned into the matching tri-state value.
                    if (treeNode.Checked)
                    {
                        tv_g50.SetChecked(treeNode, TriStateTreeView.CheckState.Checked);
                    }
                    else
                    {
                        tv_g50.SetChecked(treeNode, TriStateTreeView.CheckState.Unchecked);
                    }
                }
            }

            AutoCheckNode = false;
        }

        /// <summary>
        /// Method to obtain the ME group tree view node information.
        /// </summary>
        /// <param name="group">ME group.</param>
        /// <returns>Return a tree view node object.</returns>
        private TreeNode GetGroupTreeNode(MeGroup group)
        {
            // Name and Text are given the same label, so nodes can be found by their visible text.
            TreeNode groupTreeNode = new TreeNode();

            if (group.Description != "")
            {
                groupTreeNode.Name = "G" + (group.Idx + 1) + " - " + group.Description;
                groupTreeNode.Text = "G" + (group.Idx + 1) + " - " + group.Description;
            }
            else
            {
                groupTreeNode.Name = "G" + (group.Idx + 1);
                groupTreeNode.Text = "G" + (group.Idx + 1);
            }

            // Enabled becomes the node's check mark, which RefreshTreeView then turns into a
            // tri-state value.
            groupTreeNode.Checked = group.Enabled;

            return groupTreeNode;
        }

        /// <summary>
        /// Method to save the ME controller information in the controllers array.
        /// </summary>
        /// <param name="selectedController">Selected controller.</param>
        /// <returns>Boolean to control if the information has been updated or not.</returns>
        private bool SaveThisController(int selectedController)
        {
            // Works on a copy of the stored controller so that _controllers is only replaced when
            // the comparison below finds a difference.
            MeController thisController = new MeController(_controllers[selectedController]);
            thisController.Description = tb_gp50Description.Text;
            thisController.TypeIndex = cb_g50Type.SelectedIndex;
            thisController.Model = (ControllerModel)cb_g50Model.SelectedIndex;
            thisController.Compatibility = (CompatibilityMode)cb_g50Compatibility.SelectedIndex;

            // AG_150 controllers clear URC and dual setpoint on every group of the copy, the same
            // rule LoadGroupInformation shows by disabling those combos.
            if (thisController.Model == ControllerModel.AG_150)
            {
                for (int i = 0; i < thisController.Groups.Count; i++)
                {
                    thisController.Groups[i].Urc = false;
                    thisController.Groups[i].DualSetPoint = false;
                }
            }

            // Old-model compatibility clears the dual setpoint on every group as well.
            if (thisController.Compatibility == CompatibilityMode.OLD_MODEL)
            {
                for (int i = 0; i < thisController.Groups.Count; i++)
                {
                    thisController.Groups[i].DualSetPoint = false;
                }
            }

            thisController.Compatibility = (CompatibilityMode)cb_g50Compatibility.SelectedIndex;
            thisController.AddErrorSignals = ch_addErrorSignals.Checked;

            // The IP box holds either an address, taking port 80, or address:port; A:8080 gives Ip
            // A and Port 8080.
            if (tb_ip.Text.Contains(":") == false)
            {
                thisController.Ip = tb_ip.Text;
                thisController.Port = 80;
            }
            else
            {
                thisController.Ip = tb_ip.Text.Split(':')[0];
                thisController.Port = Convert.ToInt32(tb_ip.Text.Split(':')[1]);
            }

            // CheckControllerEqual looks at the controller's own fields only; group contents are
            // not compared.
            if (CheckControllerEqual(thisController, _controllers[selectedController]))
            {
                return false;
            }

            // The copy replaces the stored entry, so references taken before this call still point
            // at the old object.
            _controllers[selectedController] = thisController;

            return true;
        }

        /// <summary>
        /// Method to compare two ME controllers to check if both have the same information.
        /// </summary>
        /// <param name="controllerA">First controller.</param>
        /// <param name="controllerB">Second controller.</param>
        /// <returns>Boolean with the compare result.</returns>
        private bool CheckControllerEqual(MeController controllerA, MeController controllerB)
        {
            // Field-by-field comparison of the controller's settings, identity fields and
            // error-signal options; every listed field must match for true.
            if (controllerA.Enabled == controllerB.Enabled &&
                controllerA.Index == controllerB.Index &&
                controllerA.Description == controllerB.Description &&
                controllerA.Ip == controllerB.Ip &&
                controllerA.TypeIndex == controllerB.TypeIndex &&
                controllerA.Model == controllerB.Model &&
                controllerA.Compatibility == controllerB.Compatibility &&
                controllerA.SetPoint05Support == controllerB.SetPoint05Support &&
                controllerA.Port == controllerB.Port &&
                controllerA.IndexCommErr == controllerB.IndexCommErr &&
                controllerA.AddErrorSignals == controllerB.AddErrorSignals)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Method to save the new ME group information in the controllers array.
        /// </summary>
        /// <param name="SelectedController">Selected controller.</param>
        /// <param name="selectedGroup">Selected group.</param>
        /// <returns>Boolean to control if the information has been updated or not.</returns>
        private bool SaveThisGroup(int SelectedController, int selectedGroup)
        {
            // Copies the stored group and overwrites only the fields edited in the group panel;
            // identity fields such as Idx and MnetAddr are kept from the original.
            MeGroup thisGroup = new MeGroup(_controllers[SelectedController].Groups[selectedGroup]);

            thisGroup.Description = tb_groupDescription.Text;
            // The fan-speed item text must be numeric because it is parsed with Convert.ToInt32.
            thisGroup.FanSpeed = Convert.ToInt32(cb_groupFanSpeed.Text);
            thisGroup.Type = (MEGroupType)cb_groupType.SelectedIndex;
            thisGroup.DualSetPoint = Convert.ToBoolean(cb_g50Setpoint.SelectedIndex);
            thisGroup.Urc = Convert.ToBoolean(cb_g50URC.SelectedIndex);

            // Nothing is stored and false is returned when the edited copy matches the stored
            // group, so the callers raise no event.
            if (CheckGroupEqual(thisGroup, _controllers[SelectedController].Groups[selectedGroup]))
            {
                return false;
            }

            _controllers[SelectedController].Groups[selectedGroup] = thisGroup;

            return true;
        }

        /// <summary>
        /// Method to compare two ME groups to check if both have the same information.
        /// </summary>
        /// <param name="groupA">First group.</param>
        /// <param name="groupB">Second group.</param>
        /// <returns>Boolean with the compare result.</returns>
        private bool CheckGroupEqual(MeGroup groupA, MeGroup groupB)
        {
            // Compares identity, enable state and every editable field; all must match for the
            // groups to count as equal.
            if (groupA.Idx == groupB.Idx &&
                groupA.Description == groupB.Description &&
                groupA.Enabled == groupB.Enabled &&
                groupA.G50Iindex == groupB.G50Iindex &&
                groupA.MnetAddr == groupB.MnetAddr &&
                groupA.Type == groupB.Type &&
                groupA.FanSpeed == groupB.FanSpeed &&
                groupA.DualSetPoint == groupB.DualSetPoint &&
                groupA.Urc == groupB.Urc)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Method to scan the ME groups of a ME controller.
        /// </summary>
        /// <param name="sender">Scan button.</param>
        /// <param name="e">Click event.</param>
        private void b_scanGroups_Click(object sender, EventArgs e)
        {
            // If the garroRa is not started we cannot connect to the ME controller to scan the device.
            if (_mComm == null)
            {
                SessionLog.WriteError(Properties.Resources.error_mCommNull);
                MetroFramework.MetroMessageBox.Show(this, state_notConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Opens the ME device scan form.
            int selectedController = tv_g50.SelectedNode.Index;
            MeController currentObject = _controllers[selectedController];

            // The dialog works with the communication object and a copy source of the controller,
            // limited by _maxGroups; the using block disposes it once it closes.
            using (frmDiscoverMe frmDiscoverMe = new frmDiscoverMe(_mComm, currentObject, _maxGroups, true))
            {
                frmDiscoverMe.StartPosition = FormStartPosition.CenterParent;
                frmDiscoverMe.ShowDialog();

                // Results are applied only when the dialog reports saveChanges; cancelling leaves
                // _controllers and the tree unchanged.
                if (frmDiscoverMe.saveChanges == true)
                {
                    _controllers[selectedController] = frmDiscoverMe.NewController;
                    // A scan can change the number of groups, so the whole tree is rebuilt rather
                    // than single nodes.
                    RefreshTreeView();

                    // Reselecting the controller node raises AfterSelect, which reloads the
                    // controller panel with the new data.
                    tv_g50.SelectedNode = tv_g50.Nodes[selectedController];
                    ModifyController(
                        _controllers[selectedController],
                        new MyEventArgs(selectedController));

                    // The group list changed, so consumption assignments are regenerated before
                    // the table is redrawn and reported.
                    if (_consFunction.Enabled)
                    {
                        _consFunction.GenerateAssignmentsList(_controllers);
                        UpdateConsumptionTable();
                        UpdateConsumptionFunction(_consFunction, null);
                    }

                }
            }
        }
        #endregion

        #region TextBox Validations
        /// <summary>
        /// Method to validate an IP address.
        /// </summary>
        /// <param name="sender">Form TextBox.</param>
        /// <param name="e">Validating event.</param>
        private void tb_tcpIP_Validating(object sender, CancelEventArgs e)
        {
            // Accepts either what CommonUtils.ValidateIp accepts, or an address:port pair where
            // the address parses with IPAddress.TryParse and the port with Int32.TryParse.
            IPAddress ip;
            int port;

            JalvirixTextBox tb = (JalvirixTextBox)sender;

            if (CommonUtils.ValidateIp(tb.Text) == false)
            {
                if (tb.Text.Contains(":"))
                {
                    // We check if the format x.x.x.x:xxxx it's true
                    string[] ipPort = tb.Text.Split(':');
                    // Only the first two parts of the split are examined.
                    if (IPAddress.TryParse(ipPort[0], out ip))
                    {
                        if (Int32.TryParse(ipPort[1], out port))
                        {
                            // Format it's valid
                        }
                        else
                        {
                            // Invalid Port Cast
                            MetroFramework.MetroMessageBox.Show(this.TopLevelControl, message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            // Cancelling keeps focus in the box and stops the Validated event, so
                            // NoUpdate_Validated does not run and SaveThisController never parses
                            // the rejected text.
                            e.Cancel = true;
                        }
                    }
                    else
                    {
                        // Wrong IPAddress
                        MetroFramework.MetroMessageBox.Show(this.TopLevelControl, message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        e.Cancel = true;
                    }
                }
                else
                {
                    // Text without a colon that the helper rejects is reported with the same
                    // message.
                    MetroFramework.MetroMessageBox.Show(this.TopLevelControl, message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    e.Cancel = true;
                }
            }

        }

        /// <summary>
        /// Method to apply the new controller description or controller model.
        /// </summary>
        /// <param name="sender">Form TextBox or Combobox.</param>
        /// <param name="e">Validated event.</param>       
        private void ControllerParam_Validated(object sender, EventArgs e)
        {
            // Used by the model and compatibility combos; it acts only when a controller node is
            // selected and raises ModifyController only if SaveThisController stored a change.
            if (tv_g50.SelectedNode != null)
            {
                if (tv_g50.SelectedNode.Parent == null)
                {
                    int selectedController = tv_g50.SelectedNode.Index;

                    // We complete the group information to save the current controller.
                    if (SaveThisController(selectedController))
                    {
                        this.ModifyController(
                            _controllers[selectedController],
                            new MyEventArgs(selectedController));
                    }
                }
            }
        }

        /// <summary>
        /// Method to apply the new controller IP address or description without visual refresh.
        /// </summary>
        /// <param name="sender">Form TextBox or Combobox.</param>
        /// <param name="e">Validated event.</param>       
        private void NoUpdate_Validated(object sender, EventArgs e)
        {
            // Same save path as ControllerParam_Validated, but reported through
            // ModifyControllerNoUpdate; wired to the description, type and IP controls.
            if (tv_g50.SelectedNode != null)
            {
                if (tv_g50.SelectedNode.Parent == null)
                {
                    int selectedController = tv_g50.SelectedNode.Index;

                    // We complete the group information to save the current controller.
                    if (SaveThisController(selectedController))
                    {
                        this.ModifyControllerNoUpdate(
                            _controllers[selectedController],
                            new MyEventArgs(selectedController));
                    }
                }
            }
        }

        #endregion
        #region Refresh Meter Config

        /// <summary>
        /// Forwards the numeric boxes' Validated events unchanged through UpdateInfo.
        /// </summary>
        private void control_leave(object sender, EventArgs e)
        {
            UpdateInfo(sender, e);
        }
        #endregion

        /// <summary>
        /// The first model locks compatibility to its second item; any other model resets it to the
        /// first item and unlocks it. These are list positions, cast to enums in
        /// SaveThisController.
        /// </summary>
        private void cb_g50Model_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cb_g50Model.SelectedIndex == 0)
            {
                // Setting SelectedIndex only changes the combo; the controller is stored when the
                // model combo is validated.
                cb_g50Compatibility.SelectedIndex = 1;
                cb_g50Compatibility.Enabled = false;
            }
            else
            {
                cb_g50Compatibility.SelectedIndex = 0;
                cb_g50Compatibility.Enabled = true;
            }
        }

        /// <summary>
        /// Applies the group panel rules as soon as the type selection changes, before the value is
        /// saved on validation.
        /// </summary>
        private void cb_groupType_SelectedIndexChanged(object sender, EventArgs e)
        {
            MEGroupType selectedGroupType = (MEGroupType)cb_groupType.SelectedIndex;
            // Same visibility rule as in LoadGroupInformation, so the panel looks the same whether
            // the type was loaded or picked.
            if (selectedGroupType == MEGroupType.SYS_COMPONENT)
            {
                p_unitOptions.Visible = false;
                p_urc.Visible = false;
                p_groupNotAllowed.Visible = true;
            }
            else
            {
                p_unitOptions.Visible = true;
                p_urc.Visible = EnabledURC;
                p_groupNotAllowed.Visible = false;
            }

            if (selectedGroupType == MEGroupType.BU
                || selectedGroupType == MEGroupType.WH
                || selectedGroupType == MEGroupType.CEH)
            {
                cb_groupFanSpeed.SelectedIndex = 0;
                cb_groupFanSpeed.Enabled = false;
            }
            else
            {
                cb_groupFanSpeed.Enabled = true;
            }
        }

        /// <summary>
        /// Stores the flag for later group loads and applies it to the panel at once.
        /// </summary>
        internal void SetURCVisible(bool visible)
        {
            EnabledURC = visible;
            p_urc.Visible = visible;
        }


        /// <summary>
        /// Shows or hides the lb_wmpTypes label.
        /// </summary>
        internal void SetLabelInformationWMP(bool enabled)
        {
            lb_wmpTypes.Visible = enabled;
        }

        /// <summary>
        /// Hides or shows the error-signal option panel inside the controller panel.
        /// </summary>
        internal void SetAddErrorSignalsEnabled(bool enabled)
        {
            p_addErrSignals.Visible = enabled;
        }

        /// <summary>
        /// Stores the protocol value given by the host.
        /// </summary>
        internal void SetInternalProtocol(Internal_Protocol internalProtocol)
        {
            _internalProtocol = internalProtocol;
        }
        /// <summary>
        /// Runs on every change of the checkbox, but LoadControllerInformation detaches it while
        /// loading, so only user changes reach SaveThisController.
        /// </summary>
        private void ch_addErrorSignals_CheckedChanged(object sender, EventArgs e)
        {
            if (tv_g50.SelectedNode != null)
            {
                if (tv_g50.SelectedNode.Parent == null)
                {
                    int selectedController = tv_g50.SelectedNode.Index;

                    // We complete the group information to save the current controller.
                    if (SaveThisController(selectedController))
                    {
                        this.ModifyController(
                            _controllers[selectedController],
                            new MyEventArgs(selectedController));
                    }
                }
            }
        }

        private void cb_enableConsumption_CheckedChanged(object sender, EventArgs e)
        {
            // The stored Enabled flag follows the checkbox and is reported after the table is
            // rebuilt.
            p_consumptionFunc.Visible = cb_enableConsumption.Checked;
            _consFunction.Enabled = cb_enableConsumption.Checked;
            if (_consFunction.Enabled)
            {
                _consFunction.GenerateAssignmentsList(_controllers);
                UpdateConsumptionTable();
            }
            UpdateConsumptionFunction(_consFunction, null);
        }

        /// <summary>
        /// Only runs when the meter form has been added to the panel, because _frmMeterAssignment
        /// is null otherwise.
        /// </summary>
        internal void InitizalizeConsumptionColumns()
        {
            if (p_consumptionFunc.Controls.Count > 0)
            {
                _frmMeterAssignment.CreateColumns();
            }
        }

        /// <summary>
        /// Refills the grid inside the hosted meter form; the panel count test stands for whether
        /// that form was created.
        /// </summary>
        private void UpdateConsumptionTable()
        {
            if (p_consumptionFunc.Controls.Count > 0)
            {
                // The grid is looked up by name among all descendants of the panel, so the meter
                // form must contain a control named dgv_consAssign.
                var dataGridView = (p_consumptionFunc.Controls.Find("dgv_consAssign", true)[0] as DataGridView);
                // The grid is disabled while its rows are cleared and refilled, then enabled
                // again.
                dataGridView.Enabled = false;
                dataGridView.Rows.Clear();

                foreach (var assignment in _consFunction.Assignments)
                {
                    // Each assignment renders its own row from the meter list and input mode,
                    // giving one row per assignment in list order.
                    dataGridView.Rows.Add((assignment.GetAssignmentRow(External_Protocol.ME, _consFunction.Meters, _consFunction.InputMode)));
                }

                dataGridView.Enabled = true;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Container for designer components such as the tooltip; disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected internal System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Tri-state tree with controllers as top-level nodes and groups as their children; node
        /// indices are used directly as indices into _controllers.
        /// </summary>
        public TriStateTreeView tv_g50;
        private CustomPanel p_controller;
        public ComboBoxEx cb_g50Model;
        private CustomPanel p_group;
        public ComboBoxEx cb_groupType;
        protected internal System.Windows.Forms.Panel panel2;
        public NumericBoxEx nb_pollPeriod;
        public NumericBoxEx nb_ansTout;
        public NumericBoxEx nb_conTout;
        public ComboBoxEx cb_g50Type;
        public ComboBoxEx cb_g50URC;
        public ComboBoxEx cb_g50Compatibility;
        public ComboBoxEx cb_g50Setpoint;
        public ComboBoxEx cb_groupFanSpeed;
        protected internal MetroFramework.Components.MetroToolTip tt_me;
        protected internal System.Windows.Forms.Panel p_urc;
        private CustomPanel p_groupNotAllowed;
        protected internal System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        protected internal System.Windows.Forms.Panel p_unitOptions;
        private JalvirixLabel label1;
        private JalvirixLabel label17;
        private JalvirixLabel label10;
        private JalvirixLabel label9;
        private JalvirixLabel label11;
        private JalvirixButton b_scanGroups;
        private JalvirixLabel label4;
        private JalvirixLabel label16;
        private JalvirixLabel label3;
        private JalvirixLabel label5;
        private JalvirixLabel label6;
        private JalvirixLabel label8;
        private JalvirixLabel label13;
        private JalvirixTextBox tb_ip;
        private JalvirixLabel label7;
        private JalvirixLabel label2;
        private JalvirixTextBox tb_gp50Description;
        private JalvirixLabel label19;
        private JalvirixTextBox tb_groupDescription;
        private JalvirixLabel label18;
        private JalvirixLabel metroLabel2;
        private JalvirixLabel lb_wmpTypes;
        public JalvirixCheckBox ch_addErrorSignals;
        private JalvirixLabel intesisLabel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Panel p_addErrSignals;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel p_consumption;
        private JalvirixCheckBox cb_enableConsumption;
        private System.Windows.Forms.Panel panel6;
        private JalvirixLabel metroLabel7;
        private System.Windows.Forms.Panel p_consumptionFunc;

        /// <summary>
        /// Disposes the designer components when disposing is true, then lets the base form release
        /// the controls.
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
        /// Builds and lays out all controls from the resources and wires the handlers: the numeric
        /// boxes go to control_leave, model and compatibility to ControllerParam_Validated, and
        /// description, type and IP to NoUpdate_Validated, with tb_ip also checked by
        /// tb_tcpIP_Validating first. The timeout boxes accept 1 to 255, the poll period 1 to
        /// 65535, and all three start at 2.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExternalMe));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.p_consumption = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.p_consumptionFunc = new System.Windows.Forms.Panel();
            this.cb_enableConsumption = new JalvirixCheckBox();
            this.metroLabel7 = new JalvirixLabel();
            this.nb_conTout = new NumericBoxEx();
            this.nb_ansTout = new NumericBoxEx();
            this.nb_pollPeriod = new NumericBoxEx();
            this.label8 = new JalvirixLabel();
            this.label6 = new JalvirixLabel();
            this.label5 = new JalvirixLabel();
            this.label3 = new JalvirixLabel();
            this.p_group = new CustomPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.p_unitOptions = new System.Windows.Forms.Panel();
            this.cb_groupFanSpeed = new ComboBoxEx();
            this.label2 = new JalvirixLabel();
            this.cb_g50Setpoint = new ComboBoxEx();
            this.label9 = new JalvirixLabel();
            this.p_urc = new System.Windows.Forms.Panel();
            this.cb_g50URC = new ComboBoxEx();
            this.label17 = new JalvirixLabel();
            this.p_groupNotAllowed = new CustomPanel();
            this.metroLabel2 = new JalvirixLabel();
            this.tb_groupDescription = new JalvirixTextBox();
            this.label18 = new JalvirixLabel();
            this.cb_groupType = new ComboBoxEx();
            this.label16 = new JalvirixLabel();
            this.label1 = new JalvirixLabel();
            this.p_controller = new CustomPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.p_addErrSignals = new System.Windows.Forms.Panel();
            this.intesisLabel2 = new JalvirixLabel();
            this.ch_addErrorSignals = new JalvirixCheckBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label4 = new JalvirixLabel();
            this.b_scanGroups = new JalvirixButton();
            this.tb_gp50Description = new JalvirixTextBox();
            this.label19 = new JalvirixLabel();
            this.cb_g50Type = new ComboBoxEx();
            this.label13 = new JalvirixLabel();
            this.tb_ip = new JalvirixTextBox();
            this.label7 = new JalvirixLabel();
            this.cb_g50Compatibility = new ComboBoxEx();
            this.cb_g50Model = new ComboBoxEx();
            this.label10 = new JalvirixLabel();
            this.label11 = new JalvirixLabel();
            this.tv_g50 = new TriStateTreeView();
            this.lb_wmpTypes = new JalvirixLabel();
            this.tt_me = new MetroFramework.Components.MetroToolTip();
            this.p_consumption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_conTout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ansTout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_pollPeriod)).BeginInit();
            this.p_group.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.p_unitOptions.SuspendLayout();
            this.p_urc.SuspendLayout();
            this.p_groupNotAllowed.SuspendLayout();
            this.p_controller.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.p_addErrSignals.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // p_consumption
            // 
            this.p_consumption.Controls.Add(this.cb_enableConsumption);
            this.p_consumption.Controls.Add(this.panel6);
            this.p_consumption.Controls.Add(this.metroLabel7);
            resources.ApplyResources(this.p_consumption, "p_consumption");
            this.p_consumption.Name = "p_consumption";
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // p_consumptionFunc
            // 
            resources.ApplyResources(this.p_consumptionFunc, "p_consumptionFunc");
            this.p_consumptionFunc.Name = "p_consumptionFunc";
            // 
            // cb_enableConsumption
            // 
            resources.ApplyResources(this.cb_enableConsumption, "cb_enableConsumption");
            this.cb_enableConsumption.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_enableConsumption.Name = "cb_enableConsumption";
            this.cb_enableConsumption.CheckedChanged += new System.EventHandler(this.cb_enableConsumption_CheckedChanged);
            // 
            // metroLabel7
            // 
            resources.ApplyResources(this.metroLabel7, "metroLabel7");
            this.metroLabel7.ForeColor = System.Drawing.Color.DimGray;
            this.metroLabel7.JalvirixStyle = JalvirixLabelStyle.Title;
            this.metroLabel7.Name = "metroLabel7";
            // 
            // nb_conTout
            // 
            resources.ApplyResources(this.nb_conTout, "nb_conTout");
            this.nb_conTout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_conTout.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nb_conTout.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_conTout.Name = "nb_conTout";
            this.nb_conTout.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.nb_conTout.Validated += new System.EventHandler(this.control_leave);
            // 
            // nb_ansTout
            // 
            resources.ApplyResources(this.nb_ansTout, "nb_ansTout");
            this.nb_ansTout.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_ansTout.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nb_ansTout.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_ansTout.Name = "nb_ansTout";
            this.nb_ansTout.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.nb_ansTout.Validated += new System.EventHandler(this.control_leave);
            // 
            // nb_pollPeriod
            // 
            resources.ApplyResources(this.nb_pollPeriod, "nb_pollPeriod");
            this.nb_pollPeriod.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_pollPeriod.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nb_pollPeriod.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_pollPeriod.Name = "nb_pollPeriod";
            this.nb_pollPeriod.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.nb_pollPeriod.Validated += new System.EventHandler(this.control_leave);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label3.Name = "label3";
            // 
            // p_group
            // 
            this.p_group.BorderColor = System.Drawing.Color.Transparent;
            this.p_group.Controls.Add(this.flowLayoutPanel1);
            this.p_group.Controls.Add(this.tb_groupDescription);
            this.p_group.Controls.Add(this.label18);
            this.p_group.Controls.Add(this.cb_groupType);
            this.p_group.Controls.Add(this.label16);
            resources.ApplyResources(this.p_group, "p_group");
            this.p_group.Name = "p_group";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.p_unitOptions);
            this.flowLayoutPanel1.Controls.Add(this.p_urc);
            this.flowLayoutPanel1.Controls.Add(this.p_groupNotAllowed);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // p_unitOptions
            // 
            this.p_unitOptions.Controls.Add(this.cb_groupFanSpeed);
            this.p_unitOptions.Controls.Add(this.label2);
            this.p_unitOptions.Controls.Add(this.cb_g50Setpoint);
            this.p_unitOptions.Controls.Add(this.label9);
            resources.ApplyResources(this.p_unitOptions, "p_unitOptions");
            this.p_unitOptions.Name = "p_unitOptions";
            // 
            // cb_groupFanSpeed
            // 
            this.cb_groupFanSpeed.BackColor = System.Drawing.Color.White;
            this.cb_groupFanSpeed.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_groupFanSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_groupFanSpeed, "cb_groupFanSpeed");
            this.cb_groupFanSpeed.FormattingEnabled = true;
            this.cb_groupFanSpeed.GreyedBackColor = false;
            this.cb_groupFanSpeed.Items.AddRange(new object[] {
            resources.GetString("cb_groupFanSpeed.Items"),
            resources.GetString("cb_groupFanSpeed.Items1"),
            resources.GetString("cb_groupFanSpeed.Items2"),
            resources.GetString("cb_groupFanSpeed.Items3")});
            this.cb_groupFanSpeed.Name = "cb_groupFanSpeed";
            this.cb_groupFanSpeed.Validated += new System.EventHandler(this.cb_groupFanSpeed_Validated);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            // 
            // cb_g50Setpoint
            // 
            this.cb_g50Setpoint.BackColor = System.Drawing.Color.White;
            this.cb_g50Setpoint.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_g50Setpoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_g50Setpoint, "cb_g50Setpoint");
            this.cb_g50Setpoint.FormattingEnabled = true;
            this.cb_g50Setpoint.GreyedBackColor = false;
            this.cb_g50Setpoint.Items.AddRange(new object[] {
            resources.GetString("cb_g50Setpoint.Items"),
            resources.GetString("cb_g50Setpoint.Items1")});
            this.cb_g50Setpoint.Name = "cb_g50Setpoint";
            this.cb_g50Setpoint.Validated += new System.EventHandler(this.cb_g50Setpoint_Validated);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            // 
            // p_urc
            // 
            this.p_urc.Controls.Add(this.cb_g50URC);
            this.p_urc.Controls.Add(this.label17);
            resources.ApplyResources(this.p_urc, "p_urc");
            this.p_urc.Name = "p_urc";
            // 
            // cb_g50URC
            // 
            this.cb_g50URC.BackColor = System.Drawing.Color.White;
            this.cb_g50URC.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_g50URC.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_g50URC, "cb_g50URC");
            this.cb_g50URC.FormattingEnabled = true;
            this.cb_g50URC.GreyedBackColor = false;
            this.cb_g50URC.Items.AddRange(new object[] {
            resources.GetString("cb_g50URC.Items"),
            resources.GetString("cb_g50URC.Items1")});
            this.cb_g50URC.Name = "cb_g50URC";
            this.cb_g50URC.Validated += new System.EventHandler(this.cb_g50URC_Validated);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.ForeColor = System.Drawing.Color.Black;
            this.label17.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label17.Name = "label17";
            // 
            // p_groupNotAllowed
            // 
            this.p_groupNotAllowed.BorderColor = System.Drawing.Color.Transparent;
            this.p_groupNotAllowed.Controls.Add(this.metroLabel2);
            resources.ApplyResources(this.p_groupNotAllowed, "p_groupNotAllowed");
            this.p_groupNotAllowed.Name = "p_groupNotAllowed";
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = System.Drawing.Color.Black;
            this.metroLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel2.Name = "metroLabel2";
            // 
            // tb_groupDescription
            // 
            resources.ApplyResources(this.tb_groupDescription, "tb_groupDescription");
            this.tb_groupDescription.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_groupDescription.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_groupDescription.Name = "tb_groupDescription";
            this.tb_groupDescription.Validated += new System.EventHandler(this.tb_groupDescription_Validated);
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.ForeColor = System.Drawing.Color.Black;
            this.label18.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label18.Name = "label18";
            // 
            // cb_groupType
            // 
            this.cb_groupType.BackColor = System.Drawing.Color.White;
            this.cb_groupType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_groupType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_groupType, "cb_groupType");
            this.cb_groupType.FormattingEnabled = true;
            this.cb_groupType.GreyedBackColor = false;
            this.cb_groupType.Items.AddRange(new object[] {
            resources.GetString("cb_groupType.Items"),
            resources.GetString("cb_groupType.Items1"),
            resources.GetString("cb_groupType.Items2"),
            resources.GetString("cb_groupType.Items3"),
            resources.GetString("cb_groupType.Items4"),
            resources.GetString("cb_groupType.Items5"),
            resources.GetString("cb_groupType.Items6")});
            this.cb_groupType.Name = "cb_groupType";
            this.cb_groupType.SelectedIndexChanged += new System.EventHandler(this.cb_groupType_SelectedIndexChanged);
            this.cb_groupType.Validated += new System.EventHandler(this.cb_groupType_Validated);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.ForeColor = System.Drawing.Color.Black;
            this.label16.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label16.Name = "label16";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            // 
            // p_controller
            // 
            this.p_controller.BorderColor = System.Drawing.Color.Transparent;
            this.p_controller.Controls.Add(this.flowLayoutPanel2);
            this.p_controller.Controls.Add(this.tb_gp50Description);
            this.p_controller.Controls.Add(this.label19);
            this.p_controller.Controls.Add(this.cb_g50Type);
            this.p_controller.Controls.Add(this.label13);
            this.p_controller.Controls.Add(this.tb_ip);
            this.p_controller.Controls.Add(this.label7);
            this.p_controller.Controls.Add(this.cb_g50Compatibility);
            this.p_controller.Controls.Add(this.cb_g50Model);
            this.p_controller.Controls.Add(this.label10);
            this.p_controller.Controls.Add(this.label11);
            resources.ApplyResources(this.p_controller, "p_controller");
            this.p_controller.Name = "p_controller";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.p_addErrSignals);
            this.flowLayoutPanel2.Controls.Add(this.panel4);
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // p_addErrSignals
            // 
            this.p_addErrSignals.Controls.Add(this.intesisLabel2);
            this.p_addErrSignals.Controls.Add(this.ch_addErrorSignals);
            resources.ApplyResources(this.p_addErrSignals, "p_addErrSignals");
            this.p_addErrSignals.Name = "p_addErrSignals";
            // 
            // intesisLabel2
            // 
            resources.ApplyResources(this.intesisLabel2, "intesisLabel2");
            this.intesisLabel2.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel2.Name = "intesisLabel2";
            // 
            // ch_addErrorSignals
            // 
            resources.ApplyResources(this.ch_addErrorSignals, "ch_addErrorSignals");
            this.ch_addErrorSignals.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.ch_addErrorSignals.Name = "ch_addErrorSignals";
            this.ch_addErrorSignals.UseVisualStyleBackColor = true;
            this.ch_addErrorSignals.CheckedChanged += new System.EventHandler(this.ch_addErrorSignals_CheckedChanged);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.label4);
            this.panel4.Controls.Add(this.b_scanGroups);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            // 
            // b_scanGroups
            // 
            this.b_scanGroups.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_scanGroups.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_scanGroups, "b_scanGroups");
            this.b_scanGroups.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_scanGroups.Name = "b_scanGroups";
            this.b_scanGroups.UseVisualStyleBackColor = false;
            this.b_scanGroups.Click += new System.EventHandler(this.b_scanGroups_Click);
            // 
            // tb_gp50Description
            // 
            resources.ApplyResources(this.tb_gp50Description, "tb_gp50Description");
            this.tb_gp50Description.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_gp50Description.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_gp50Description.Name = "tb_gp50Description";
            this.tb_gp50Description.Validated += new System.EventHandler(this.NoUpdate_Validated);
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.ForeColor = System.Drawing.Color.Black;
            this.label19.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label19.Name = "label19";
            // 
            // cb_g50Type
            // 
            this.cb_g50Type.BackColor = System.Drawing.Color.White;
            this.cb_g50Type.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_g50Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_g50Type, "cb_g50Type");
            this.cb_g50Type.FormattingEnabled = true;
            this.cb_g50Type.GreyedBackColor = false;
            this.cb_g50Type.Items.AddRange(new object[] {
            resources.GetString("cb_g50Type.Items"),
            resources.GetString("cb_g50Type.Items1"),
            resources.GetString("cb_g50Type.Items2"),
            resources.GetString("cb_g50Type.Items3")});
            this.cb_g50Type.Name = "cb_g50Type";
            this.cb_g50Type.Validated += new System.EventHandler(this.NoUpdate_Validated);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            // 
            // tb_ip
            // 
            resources.ApplyResources(this.tb_ip, "tb_ip");
            this.tb_ip.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_ip.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_ip.Name = "tb_ip";
            this.tb_ip.Validating += new System.ComponentModel.CancelEventHandler(this.tb_tcpIP_Validating);
            this.tb_ip.Validated += new System.EventHandler(this.NoUpdate_Validated);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            // 
            // cb_g50Compatibility
            // 
            this.cb_g50Compatibility.BackColor = System.Drawing.Color.White;
            this.cb_g50Compatibility.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_g50Compatibility.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_g50Compatibility, "cb_g50Compatibility");
            this.cb_g50Compatibility.FormattingEnabled = true;
            this.cb_g50Compatibility.GreyedBackColor = false;
            this.cb_g50Compatibility.Items.AddRange(new object[] {
            resources.GetString("cb_g50Compatibility.Items"),
            resources.GetString("cb_g50Compatibility.Items1")});
            this.cb_g50Compatibility.Name = "cb_g50Compatibility";
            this.cb_g50Compatibility.Validated += new System.EventHandler(this.ControllerParam_Validated);
            // 
            // cb_g50Model
            // 
            this.cb_g50Model.BackColor = System.Drawing.Color.White;
            this.cb_g50Model.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_g50Model.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_g50Model, "cb_g50Model");
            this.cb_g50Model.FormattingEnabled = true;
            this.cb_g50Model.GreyedBackColor = false;
            this.cb_g50Model.Items.AddRange(new object[] {
            resources.GetString("cb_g50Model.Items"),
            resources.GetString("cb_g50Model.Items1"),
            resources.GetString("cb_g50Model.Items2")});
            this.cb_g50Model.Name = "cb_g50Model";
            this.cb_g50Model.SelectedIndexChanged += new System.EventHandler(this.cb_g50Model_SelectedIndexChanged);
            this.cb_g50Model.Validated += new System.EventHandler(this.ControllerParam_Validated);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            // 
            // tv_g50
            // 
            this.tv_g50.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tv_g50.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            resources.ApplyResources(this.tv_g50, "tv_g50");
            this.tv_g50.ItemHeight = 22;
            this.tv_g50.Name = "tv_g50";
            this.tv_g50.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_g50.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_g50.Nodes1")))});
            this.tv_g50.SelectedNodes = ((System.Collections.Generic.List<System.Windows.Forms.TreeNode>)(resources.GetObject("tv_g50.SelectedNodes")));
            this.tv_g50.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tv_g50_AfterCheck);
            this.tv_g50.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_g50_BeforeExpand);
            this.tv_g50.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tv_g50_DrawNode);
            this.tv_g50.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_g50_BeforeSelect);
            this.tv_g50.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_g50_AfterSelect);
            this.tv_g50.Validating += new System.ComponentModel.CancelEventHandler(this.tv_g50_Validating);
            // 
            // lb_wmpTypes
            // 
            resources.ApplyResources(this.lb_wmpTypes, "lb_wmpTypes");
            this.lb_wmpTypes.ForeColor = System.Drawing.Color.Black;
            this.lb_wmpTypes.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lb_wmpTypes.Name = "lb_wmpTypes";
            // 
            // tt_me
            // 
            this.tt_me.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_me.StyleManager = null;
            this.tt_me.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmExternalMe
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.p_consumptionFunc);
            this.Controls.Add(this.p_consumption);
            this.Controls.Add(this.nb_conTout);
            this.Controls.Add(this.nb_ansTout);
            this.Controls.Add(this.nb_pollPeriod);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.p_group);
            this.Controls.Add(this.p_controller);
            this.Controls.Add(this.tv_g50);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lb_wmpTypes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmExternalMe";
            this.Load += new System.EventHandler(this.frmExternalME_Load);
            this.p_consumption.ResumeLayout(false);
            this.p_consumption.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_conTout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_ansTout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_pollPeriod)).EndInit();
            this.p_group.ResumeLayout(false);
            this.p_group.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.p_unitOptions.ResumeLayout(false);
            this.p_unitOptions.PerformLayout();
            this.p_urc.ResumeLayout(false);
            this.p_urc.PerformLayout();
            this.p_groupNotAllowed.ResumeLayout(false);
            this.p_controller.ResumeLayout(false);
            this.p_controller.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.p_addErrSignals.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
