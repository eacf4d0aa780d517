/*
 * Edits DALI building areas in a modal MetroForm. The constructor builds new area, tree-node and
 * port lists from the caller's, and the caller reads those lists back through Areas, Nodes and
 * Ports. Selecting a node in tv_building drives the form: SetVisibility picks the panels, and for
 * an area LoadAreaConfig fills the controls and rebuilds the sensor tree (instances of one type on
 * the chosen channel) and the group tree. Control Validated events go through AreaConfigChanged to
 * SaveAreaConfig, which writes the one field named by the control into every selected area.
 * Checking tree nodes writes instance AreaIndex values or area GroupTarget lists directly, and
 * AutoCheckNode keeps tree refills out of the model.
 */
using QuameTix.JalvirixUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MetroFramework.Forms;
using QuameTix.Properties;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Forms.MultiGateway;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmDaliAreas : MetroForm
    {
        #region Constants

        /// <summary>
        /// Area limit. b_add_Click allows this many areas in total, or twice as many when the form
        /// was opened with two channels. ValidateAreas allows this many areas on port 0 and this
        /// many on port 1. So 32 areas split 20 and 12 pass the add check but fail on save.
        /// </summary>
        private const int MAX_AREAS = 16;
        /// <summary>
        /// Index of the root in _nodes, and of the channel node at the top of tv_sensors and
        /// tv_groups; the model and both trees are used with a single root.
        /// </summary>
        private const int NODE_PORT = 0;
        /// <summary>
        /// Position of the one child that FillPortNode and FillGroupsNode add under the channel
        /// node, "Input Devices" or "Groups"; device and group nodes hang below it.
        /// </summary>
        private const int NODE_INPUTDEV = 0;
        private const int NODE_GROUP = 0;

        #endregion

        #region Variables

        /// <summary>
        /// Working areas. AddArea gives each new area its list position as Index, and deletion
        /// renumbers the rest, so instance AreaIndex values can refer to positions in this list.
        /// </summary>
        private List<DaliArea> _areas;
        /// <summary>
        /// Working building tree model; _nodes[NODE_PORT] is the root that FindNodeByTag searches
        /// with the Tag of any tv_building node.
        /// </summary>
        private List<NodeTreeView> _nodes;
        /// <summary>
        /// Working channels, indexed by the SelectedIndex of the two channel combo boxes; each
        /// holds the group list and the input devices shown in the target trees, and instance edits
        /// are written back here.
        /// </summary>
        private List<DaliPort> _ports;
        /// <summary>
        /// Set by the caller; doubles the limit in b_add_Click and, when false, makes the Load
        /// handler hide both channel selectors.
        /// </summary>
        private bool _hasTwoChannels;
        /// <summary>
        /// Set only while CheckMultiselectionNodes or CheckMultiselectionNodesG copies a check
        /// state to the other selected nodes, so the AfterCheck events raised by those copies do
        /// not start another propagation.
        /// </summary>
        private bool automaticCheckingNode;

        #endregion 

        #region Propierties

        /// <summary>
        /// Returns the form's own working list rather than a copy, so it holds every edit made in
        /// the dialog whichever button closed it.
        /// </summary>
        public List<DaliArea> Areas
        {
            get { return _areas; }
        }

        /// <summary>
        /// Same working model that tv_building is built from and that adding and deleting nodes
        /// change.
        /// </summary>
        public List<NodeTreeView> Nodes
        {
            get { return _nodes; }
        }

        /// <summary>
        /// Same working channel list whose instance AreaIndex values CheckNode and the delete code
        /// rewrite.
        /// </summary>
        public List<DaliPort> Ports
        {
            get { return _ports; }
        }

        /// <summary>
        /// True while a target tree is being refilled. CheckNode and CheckNodeG skip all model
        /// writes while it is set, so check states restored from the model are not written back and
        /// raise no area warnings.
        /// </summary>
        public bool AutoCheckNode { get; set; }

        #endregion

        #region Initialization

        // Initialize form
        public frmDaliAreas(List<DaliArea> areas, List<NodeTreeView> nodes, bool hasTwoChannels, List<DaliPort> ports)
        {
            // New lists are built here, so adding or removing entries in this form leaves the
            // caller's lists as they were; each entry is rebuilt through its type's constructor
            // from the caller's item.
            _areas = new List<DaliArea>();
            foreach (DaliArea area in areas)
            {              
                _areas.Add(new DaliArea(area));
            }

            _nodes = new List<NodeTreeView>();

            foreach (NodeTreeView node in nodes)
            {
                _nodes.Add(new NodeTreeView(node));
            }

            _ports = new List<DaliPort>();

            foreach (DaliPort port in ports)
            {
                _ports.Add(new DaliPort(port));
            }

            _hasTwoChannels = hasTwoChannels;

            // Runs after the lists are ready. The designer sets radio Checked values before it
            // wires CheckedChanged, so no handler that reads these lists runs during it.
            InitializeComponent();
        }

        // Form Load
        private void frmDaliAreas_Load(object sender, EventArgs e)
        {
            // The three mode items must exist before any area is loaded, because LoadAreaConfig
            // sets cb_mode.SelectedIndex to 0, 1 or 2.
            LoadModeComboBox();
            SetCustomTooltips();


            // The tree is built from the working lists. Then either the first area or, with no
            // areas, the first model node is selected, so _nodes must not be empty in that case.
            tv_building.Initialize(_areas, _nodes);
            if (_areas.Count > 0)
            {
                tv_building.SelectByTag(_areas[0].Id, tv_building.Nodes);
            }
            else
            {
                tv_building.SelectByTag(_nodes[0].Id, tv_building.Nodes);
            }

            // If this changes the index it raises SelectedIndexChanged, which rebuilds the sensor
            // tree for channel 0. That needs a node already selected in tv_building, which the
            // step above provides.
            cb_sensorsChannel.SelectedIndex = 0;

            // With one channel both selectors are hidden, but their indexes still choose entries
            // of _ports: the sensor tree stays on port 0 and the group tree follows each area's
            // PortIndex.
            if (!_hasTwoChannels)
            {
                lb_channelGroup.Visible = false;
                lb_channelSensor.Visible = false;
                cb_groupChannel.Visible = false;
                cb_sensorsChannel.Visible = false;
            }
        }

        /// <summary>
        /// Attaches the resource tooltips. SetVisibility later replaces the tb_name and b_add tips
        /// according to the level of the selected node.
        /// </summary>
        public void SetCustomTooltips()
        {
            tt_sensorAndAreas.SetToolTip(tb_name, Resources.tt_tb_name);
            tt_sensorAndAreas.SetToolTip(b_deleteRoom, Resources.tt_b_delete);
            tt_sensorAndAreas.SetToolTip(cb_groupChannel, Resources.tt_cb_groupChannel);
            tt_sensorAndAreas.SetToolTip(l_vacant, Resources.tt_l_vacant);
            tt_sensorAndAreas.SetToolTip(l_occupied, Resources.tt_l_occupied);
            tt_sensorAndAreas.SetToolTip(l_transition, Resources.tt_l_transition);
            tt_sensorAndAreas.SetToolTip(tv_groups, Resources.tt_tv_groups);
            tt_sensorAndAreas.SetToolTip(cb_sensorsChannel, Resources.tt_cb_sensorsChannel);
            tt_sensorAndAreas.SetToolTip(tv_sensors, Resources.tt_tv_sensors);
            tt_sensorAndAreas.SetToolTip(b_save, Properties.Resources.tt_b_apply);
            tt_sensorAndAreas.SetToolTip(b_cancel, Properties.Resources.tt_b_cancel);
            tt_sensorAndAreas.SetToolTip(b_deleteRoom, Resources.tt_b_deleteRoom);
            tt_sensorAndAreas.SetToolTip(rb_light, Resources.tt_rb_light);
        }


        //** Load target TreeView **//
        private void LoadGroupTargetTreeView()
        {
            // Stays true for the whole refill, so SetChecked calls made while building the tree
            // are not taken by CheckNodeG as user edits.
            AutoCheckNode = true;

            // Only an area node gets a group tree; for other nodes the tree keeps its last
            // contents. The model node is found by the tree node's Tag, and the area by an Id
            // equal to that Tag.
            if (_nodes[NODE_PORT].FindNodeByTag(tv_building.SelectedNode.Tag.ToString()).IsArea())
            {
                DaliArea area = _areas.Find(x => x.Id == tv_building.SelectedNode.Tag.ToString());

                // Fill Port
                FillGroupsNode(area);

                // Selection is reset to the channel node alone, so SelectedNodes no longer holds
                // the nodes that FillGroupsNode has just cleared, and CheckMultiselectionNodesG
                // starts from one node.
                tv_groups.SelectedNodes.Clear();
                tv_groups.SelectedNode = tv_groups.Nodes[0];
                tv_groups.SelectedNodes.Add(tv_groups.Nodes[0]);
                tv_groups.ExpandAll();
            }

            AutoCheckNode = false;
        }

        //** Load sensors TreeView **//
        private void LoadSensorTreeView()
        {
            // Same steps as LoadGroupTargetTreeView, for the sensor tree. FillPortNode reads
            // rb_light and rb_occupancy, so this must run again whenever the sensor type changes.
            AutoCheckNode = true;
            if (_nodes[NODE_PORT].FindNodeByTag(tv_building.SelectedNode.Tag.ToString()).IsArea())
            {
                DaliArea area = _areas.Find(x => x.Id == tv_building.SelectedNode.Tag.ToString());

                // Fill Port
                FillPortNode(area);

                tv_sensors.SelectedNodes.Clear();
                tv_sensors.SelectedNode = tv_sensors.Nodes[0];
                tv_sensors.SelectedNodes.Add(tv_sensors.Nodes[0]);
                tv_sensors.ExpandAll();
            }

            AutoCheckNode = false;
        }

        private void FillGroupsNode(DaliArea area)
        {
            // The group tree shows the channel chosen in cb_groupChannel, so that combo must have
            // a selection before this runs.
            int portIndex = cb_groupChannel.SelectedIndex;
            // Everything below the channel node is discarded and rebuilt. The channel node itself
            // is kept and given the channel's name.
            tv_groups.Nodes[NODE_PORT].Nodes.Clear();
            tv_groups.Nodes[NODE_PORT].Text = Resources.text_daliChannel + JalvirixDali.GetPortTypeString((DaliPortType)_ports[portIndex].ChannelID);

            // When input devices are disabled, the channel node is left without children.
            if (JalvirixOem.DaliInputDevicesEnabled)
            {
                // "Groups" is the only child, at NODE_INPUTDEV. Group nodes therefore sit at level
                // 2, and each node's Index equals the group's position in GroupList, which
                // CheckNodeG stores in GroupTarget.
                tv_groups.Nodes[NODE_PORT].Nodes.Add("Groups");
                for (int i = 0; i < _ports[portIndex].GroupList.Count; i++)
                {
                    // GetGroupTreeNode receives the area's GroupTarget. The node's Checked flag is
                    // then copied into the tri-state view through SetChecked.
                    var node = JalvirixDali.GetGroupTreeNode(_ports[portIndex].GroupList[i], area.GroupTarget);
                    tv_groups.Nodes[NODE_PORT].Nodes[NODE_INPUTDEV].Nodes.Add(node);
                    if (node.Checked)
                    {
                        tv_groups.SetChecked(node, TriStateTreeView.CheckState.Checked);
                    }
                    else
                    {
                        tv_groups.SetChecked(node, TriStateTreeView.CheckState.Unchecked);
                    }
                }
            }
        }

        private void FillPortNode(DaliArea area)
        {
            // The sensor tree follows cb_sensorsChannel, which LoadAreaConfig does not set from
            // the area, so it keeps the last chosen channel across areas.
            int portIndex = cb_sensorsChannel.SelectedIndex;
            tv_sensors.Nodes[NODE_PORT].Nodes.Clear();
            tv_sensors.Nodes[NODE_PORT].Text = Resources.text_daliChannel + JalvirixDali.GetPortTypeString((DaliPortType)_ports[portIndex].ChannelID);

            if (JalvirixOem.DaliInputDevicesEnabled)
            {
                // Level layout of this tree: channel node (0), "Input Devices" (1), one node per
                // device (2) and instance nodes (3). CheckNode and CheckNodeAllowsMultiChange
                // depend on this layout.
                tv_sensors.Nodes[NODE_PORT].Nodes.Add("Input Devices");
                for (int i = 0; i < _ports[portIndex].InputDeviceList.Count; i++)
                {
                    // Device nodes are added in list order, so tree index i matches
                    // InputDeviceList[i], and instance nodes can be added under Nodes[i].
                    // GetInputDevicesTreeNode's Checked flag is copied into the tri-state view.
                    var node = JalvirixDali.GetInputDevicesTreeNode(_ports[portIndex].InputDeviceList[i], true);
                    tv_sensors.Nodes[NODE_PORT].Nodes[NODE_INPUTDEV].Nodes.Add(node);
                    if (node.Checked)
                    {
                        tv_sensors.SetChecked(node, TriStateTreeView.CheckState.Checked);
                    }
                    else
                    {
                        tv_sensors.SetChecked(node, TriStateTreeView.CheckState.Unchecked);
                    }
                    // Only instances of the type chosen by rb_light or rb_occupancy become nodes,
                    // so an instance node's Index counts instances of that type only. Example:
                    // instances [LIGHT, OCCUPANCY, OCCUPANCY] in occupancy mode give two nodes,
                    // and node 1 stands for the third instance. CheckNode reverses this by
                    // filtering on the same type.
                    for (int j = 0; j < _ports[portIndex].InputDeviceList[i].Instances.Count; j++)
                    {
                        if (rb_light.Checked && _ports[portIndex].InputDeviceList[i].Instances[j].Type == DaliInstanceType.LIGHT)
                        {
                            // GetInstanceTreeNode receives the area's Index. As with devices, the
                            // node's Checked flag is then copied into the tri-state view.
                            var nodeInstance = JalvirixDali.GetInstanceTreeNode(_ports[portIndex].InputDeviceList[i].Instances[j], area.Index);
                            tv_sensors.Nodes[NODE_PORT].Nodes[NODE_INPUTDEV].Nodes[i].Nodes.Add(nodeInstance);
                            if (nodeInstance.Checked)
                            {
                                tv_sensors.SetChecked(nodeInstance, TriStateTreeView.CheckState.Checked);
                            }
                            else
                            {
                                tv_sensors.SetChecked(nodeInstance, TriStateTreeView.CheckState.Unchecked);
                            }
                        }
                        else if (rb_occupancy.Checked && _ports[portIndex].InputDeviceList[i].Instances[j].Type == DaliInstanceType.OCCUPANCY)
                        {
                            var nodeInstance = JalvirixDali.GetInstanceTreeNode(_ports[portIndex].InputDeviceList[i].Instances[j], area.Index);
                            tv_sensors.Nodes[NODE_PORT].Nodes[NODE_INPUTDEV].Nodes[i].Nodes.Add(nodeInstance);
                            if (nodeInstance.Checked)
                            {
                                tv_sensors.SetChecked(nodeInstance, TriStateTreeView.CheckState.Checked);
                            }
                            else
                            {
                                tv_sensors.SetChecked(nodeInstance, TriStateTreeView.CheckState.Unchecked);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Item order must match GetModeByIndex and GetIndexByMode: 0 vacancy, 1 occupancy, 2
        /// staircase. Items are appended, and only the Load handler calls this.
        /// </summary>
        private void LoadModeComboBox()
        {
            cb_mode.Items.Add(Resources.vacancy);
            cb_mode.Items.Add(Resources.occupancy);
            cb_mode.Items.Add(Resources.staircase);
        }

        #endregion

        #region General funcs

        #region Sensors

        // Draw nodes
        private void tv_sensors_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// Top visible node, saved before an expand or collapse and put back afterwards, so that
        /// expanding or collapsing does not scroll the sensor tree.
        /// </summary>
        private TreeNode topNode;
        /// <summary>
        /// Set by BeforeCollapse and cleared only by MouseUp. While it is set, BeforeCheck cancels
        /// every check change.
        /// </summary>
        private bool collapsing;

        private void tv_sensors_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Nodes drawn in GrayText count as disabled: they cannot be expanded here, and
            // BeforeSelect blocks their selection.
            if (SystemColors.GrayText == e.Node.ForeColor)
            {
                e.Cancel = true;
            }

            topNode = this.tv_sensors.TopNode;
        }

        private void tv_sensors_AfterExpand(object sender, TreeViewEventArgs e)
        {
            tv_sensors.TopNode = topNode;
        }

        private void tv_sensors_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            topNode = this.tv_sensors.TopNode;
            collapsing = true;
        }

        private void tv_sensors_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            // After the top node is restored, the channel node is scrolled into view.
            tv_sensors.TopNode = topNode;
            tv_sensors.Nodes[0].EnsureVisible();
        }



        // Cancel all actions on disabled nodes
        private void tv_sensors_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (SystemColors.GrayText == e.Node.ForeColor)
            {
                e.Cancel = true;
            }
        }

        private void tv_sensors_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // Any check change between a collapse and the next mouse-up is dropped, so the click
            // that collapses a node leaves check states alone.
            if (collapsing == true)
                e.Cancel = true;
        }

        private void tv_sensors_MouseUp(object sender, MouseEventArgs e)
        {
            collapsing = false;
        }

        // Check node
        private void tv_sensors_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                // CheckNode updates the tri-state view and the model for this node. Propagation to
                // the other selected nodes follows only for a user click, not for the SetChecked
                // calls made by the propagation. An exception is logged, and the tree keeps
                // whatever state it had reached.
                CheckNode(e.Node);

                if (!automaticCheckingNode)
                {
                    CheckMultiselectionNodes(e.Node, tv_sensors.SelectedNodes);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Checking Node", ex);
            }
        }

        /// <summary>
        /// Only instance nodes (level 3) change the model. The instance is found by channel, device
        /// position and its position among instances of the shown type; a new instance built from
        /// it gets the new AreaIndex and replaces it in the list. The two branches below do the
        /// same work, so the model is written whenever AutoCheckNode is false, whatever
        /// TriStateTreeViewNodeClicked returns.
        /// </summary>
        private void CheckNode(TreeNode selectedNode)
        {
            //update tree node to check parent - child triState
            bool ischecked = QuameTix.JalvirixUtils.CommonUtils.TriStateTreeViewNodeClicked(tv_sensors, selectedNode);

            //update model of the gateway
            if (selectedNode.Level == 3)
            {
                // biChannel is the sensor channel index. indexSensor is the device node's Index,
                // equal to the device's position in InputDeviceList. indexIns counts only
                // instances of the shown type.
                int biChannel = cb_sensorsChannel.SelectedIndex;
                int indexSensor = selectedNode.Parent.Index;
                int indexIns = selectedNode.Index;
                if (ischecked && !AutoCheckNode)
                {
                    DaliInstance instance;
                    if (rb_occupancy.Checked)
                    {
                        // Example: instances [OCCUPANCY Index 0, LIGHT Index 0, OCCUPANCY Index
                        // 1]. In occupancy mode, node 1 gives FindAll(...)[1], the OCCUPANCY
                        // instance with Index 1.
                        instance = _ports[biChannel].InputDeviceList[indexSensor].Instances
                            .FindAll(x => x.Type == DaliInstanceType.OCCUPANCY)[indexIns];
                    }
                    else
                    {
                        instance = _ports[biChannel].InputDeviceList[indexSensor].Instances
                            .FindAll(x => x.Type == DaliInstanceType.LIGHT)[indexIns];
                    }
                    // The change is made on a new instance from the DaliInstance constructor.
                    // Below, it replaces the found entry in the list.
                    DaliInstance newInstance = new DaliInstance(instance);
                    // The tri-state view's state, read after TriStateTreeViewNodeClicked, decides
                    // whether the instance is assigned to this area or released.
                    bool nodeIsChecked = tv_sensors.GetChecked(selectedNode) == TriStateTreeView.CheckState.Checked;
                    DaliArea area = _areas.Find(x => x.Id == tv_building.SelectedNode.Tag.ToString());
                    if (nodeIsChecked)
                    {
                        // Check if the instance is already in another area
                        DialogResult resChangeArea = DialogResult.OK;
                        // AreaIndex -1 means no area. An instance already owned by a different
                        // area asks for confirmation; an instance with no area, or with this area,
                        // is taken without a prompt.
                        if (newInstance.AreaIndex != -1 && newInstance.AreaIndex != area.Index)
                        {
                            resChangeArea = MetroFramework.MetroMessageBox.Show(this,
                                string.Format(Resources.message_instanceUsedInArea, newInstance.Description), "", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                        }

                        if (resChangeArea == DialogResult.OK)
                        {
                            // On OK the instance moves to this area. It holds a single AreaIndex,
                            // so this also takes it out of its previous area.
                            newInstance.AreaIndex = area.Index;
                        }
                        else
                        {
                            // On Cancel the node is unchecked again, and the new instance keeps
                            // its previous AreaIndex when it is stored below.
                            tv_sensors.SetChecked(selectedNode, TriStateTreeView.CheckState.Unchecked);
                        }
                    }
                    else
                    {
                        // Unchecking releases the instance from any area.
                        newInstance.AreaIndex = -1;
                    }
                    if (rb_occupancy.Checked)
                    {
                        // The slot replaced is the first instance with the same type and Index;
                        // the loop stops at that match.
                        for (int i = 0; i < _ports[biChannel].InputDeviceList[indexSensor].Instances.Count; i++)
                        {
                            if (_ports[biChannel].InputDeviceList[indexSensor].Instances[i].Type == DaliInstanceType.OCCUPANCY && _ports[biChannel].InputDeviceList[indexSensor].Instances[i].Index == newInstance.Index)
                            {
                                _ports[biChannel].InputDeviceList[indexSensor].Instances[i] = newInstance;
                                break;
                            }
                        }
                    }
                    else
                    {                        
                        for (int i = 0; i < _ports[biChannel].InputDeviceList[indexSensor].Instances.Count; i++)
                        {
                            if (_ports[biChannel].InputDeviceList[indexSensor].Instances[i].Type == DaliInstanceType.LIGHT && _ports[biChannel].InputDeviceList[indexSensor].Instances[i].Index == newInstance.Index)
                            {
                                _ports[biChannel].InputDeviceList[indexSensor].Instances[i] = newInstance;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Reached when TriStateTreeViewNodeClicked returns false. The steps below
                    // repeat the branch above and, like it, are skipped while a tree is being
                    // refilled.
                    if (!AutoCheckNode)
                    {
                        DaliInstance instance;
                        if (rb_occupancy.Checked)
                        {
                            // Where(...).ToList() picks the same instance that FindAll picks in
                            // the branch above.
                            instance = _ports[biChannel].InputDeviceList[indexSensor].Instances
                                .Where(x => x.Type == DaliInstanceType.OCCUPANCY).ToList()[indexIns];
                        }
                        else
                        {
                            instance = _ports[biChannel].InputDeviceList[indexSensor].Instances
                                .Where(x => x.Type == DaliInstanceType.LIGHT).ToList()[indexIns];
                        }
                        DaliInstance newInstance = new DaliInstance(instance);
                        bool nodeIsChecked = tv_sensors.GetChecked(selectedNode) == TriStateTreeView.CheckState.Checked;
                        DaliArea area = _areas.Find(x => x.Id == tv_building.SelectedNode.Tag.ToString());
                        if (nodeIsChecked)
                        {
                            // Check if the instance is already in another area
                            DialogResult resChangeArea = DialogResult.OK;
                            if (newInstance.AreaIndex != -1 && newInstance.AreaIndex != area.Index)
                            {
                                resChangeArea = MetroFramework.MetroMessageBox.Show(this,
                                    string.Format(Resources.message_instanceUsedInArea, newInstance.Description), "", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                            }

                            if (resChangeArea == DialogResult.OK)
                            {
                                newInstance.AreaIndex = area.Index;
                            }
                            else
                            {
                                tv_sensors.SetChecked(selectedNode, TriStateTreeView.CheckState.Unchecked);
                            }
                        }
                        else
                        {
                            newInstance.AreaIndex = -1;
                        }
                        if (rb_occupancy.Checked)
                        {
                            for (int i = 0; i < _ports[biChannel].InputDeviceList[indexSensor].Instances.Count; i++)
                            {
                                if (_ports[biChannel].InputDeviceList[indexSensor].Instances[i].Type == DaliInstanceType.OCCUPANCY && _ports[biChannel].InputDeviceList[indexSensor].Instances[i].Index == newInstance.Index)
                                {
                                    _ports[biChannel].InputDeviceList[indexSensor].Instances[i] = newInstance;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < _ports[biChannel].InputDeviceList[indexSensor].Instances.Count; i++)
                            {
                                if (_ports[biChannel].InputDeviceList[indexSensor].Instances[i].Type == DaliInstanceType.LIGHT && _ports[biChannel].InputDeviceList[indexSensor].Instances[i].Index == newInstance.Index)
                                {
                                    _ports[biChannel].InputDeviceList[indexSensor].Instances[i] = newInstance;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }


        // Multiselection Checking
        private void CheckMultiselectionNodes(TreeNode currentNode, List<TreeNode> selectedNodes)
        {
            // There is nothing to copy unless at least two nodes are selected.
            if (selectedNodes.Count <= 1)
            {
                return;
            }

            // The channel node and "Input Devices" never propagate; devices and instances do.
            if (!CheckNodeAllowsMultiChange(currentNode))
            {
                return;
            }

            // Every selected node must share the clicked node's level and parent. One node that
            // does not, such as an instance of another device, cancels the whole propagation.
            foreach (TreeNode node in selectedNodes)
            {
                if (node.Level != currentNode.Level)
                {
                    return;
                }

                if (node.Parent != currentNode.Parent)
                {
                    return;
                }
            }

            // If SetChecked raises AfterCheck, CheckNode updates the model for each copied node,
            // while this flag keeps those events from propagating again.
            automaticCheckingNode = true;

            foreach (TreeNode node in selectedNodes)
            {
                if (node != currentNode)
                {
                    TriStateTreeView.CheckState checkState = tv_sensors.GetChecked(currentNode);

                    // Nodes already in the clicked node's state are not set again.
                    if (tv_sensors.GetChecked(node) != checkState)
                    {
                        tv_sensors.SetChecked(node, checkState);
                    }
                }
            }

            automaticCheckingNode = false;
        }

        /// <summary>
        /// Shows which settings differ across a multiselection. Each area from index 1 on is
        /// compared with areas[0], and each setting that differs blanks its control. Settings that
        /// match keep what LoadAreaConfig put in the controls; nothing here sets a value.
        /// </summary>
        private void SetCommonAreasValues(List<DaliArea> areas)
        {
            for (int i = 1; i < areas.Count; i++)
            {
                // A pair whose level flags and scene flags both differ ends with both radios
                // unchecked, which shows a mixed choice.
                if (areas[i].AppControlConfig.VacancySelectLevel != areas[0].AppControlConfig.VacancySelectLevel)
                {
                    rb_levelVacantOccupancy.Checked = false;
                }
                if (areas[i].AppControlConfig.VacancySelectScene != areas[0].AppControlConfig.VacancySelectScene)
                {
                    rb_scenelVacantOccupancy.Checked = false;
                }
                if (areas[i].AppControlConfig.LevelVacancy != areas[0].AppControlConfig.LevelVacancy)
                {
                    // Empty text in a number box marks a value that differs between the selected
                    // areas.
                    nb_vacantConfiguration.Text = "";
                }
                if (areas[i].AppControlConfig.SceneVacancy != areas[0].AppControlConfig.SceneVacancy)
                {
                    // A null SelectedItem leaves the scene combo with no selection for a mixed
                    // scene.
                    cb_sceneVacantConfiguration.SelectedItem = null;
                }

                if (areas[i].AppControlConfig.OccupancySelectLevel != areas[0].AppControlConfig.OccupancySelectLevel)
                {
                    rb_levelOccupiedOccupancy.Checked = false;
                }
                if (areas[i].AppControlConfig.OccupancySelectScene != areas[0].AppControlConfig.OccupancySelectScene)
                {
                    rb_scenelOccupiedOccupancy.Checked = false;
                }
                if (areas[i].AppControlConfig.LevelOccupancy != areas[0].AppControlConfig.LevelOccupancy)
                {
                    nb_occupiedConfiguration.Text = "";
                }
                if (areas[i].AppControlConfig.SceneOccupancy != areas[0].AppControlConfig.SceneOccupancy)
                {
                    cb_sceneOccupiedConfiguration.SelectedItem = null;
                }

                if (areas[i].AppControlConfig.TransitionSelectLevel != areas[0].AppControlConfig.TransitionSelectLevel)
                {
                    rb_levelTransitionOccupancy.Checked = false;
                }
                if (areas[i].AppControlConfig.TransitionSelectScene != areas[0].AppControlConfig.TransitionSelectScene)
                {
                    rb_scenelTransitionOccupancy.Checked = false;
                }
                if (areas[i].AppControlConfig.LevelStaircase != areas[0].AppControlConfig.LevelStaircase)
                {
                    nb_transitionConfiguration.Text = "";
                }
                if (areas[i].AppControlConfig.SceneStaircase != areas[0].AppControlConfig.SceneStaircase)
                {
                    cb_sceneTransitionConfiguration.SelectedItem = null;
                }
                if (areas[i].AppControlConfig.StarcaiseTimer != areas[0].AppControlConfig.StarcaiseTimer)
                {
                    nb_transitionTime.Text = "";
                }

                // Power-up behaviour is one flag shown by two radios, so a difference clears both.
                if (areas[i].AppControlConfig.PowerUpBehaviour != areas[0].AppControlConfig.PowerUpBehaviour)
                {
                    rb_ligthWaitReActivation.Checked = false;
                    rb_lightContinueActive.Checked = false;
                }
                if (areas[i].AppControlConfig.TargetLuxLevel != areas[0].AppControlConfig.TargetLuxLevel)
                {
                    nb_luxLevel.Text = "";
                }
                if (areas[i].AppControlConfig.StartLevel != areas[0].AppControlConfig.StartLevel)
                {
                    nb_startLevel.Text = "";
                }
                if (areas[i].AppControlConfig.SceneIndex != areas[0].AppControlConfig.SceneIndex)
                {
                    cb_sceneLight.SelectedItem = null;
                }
            }
        }

        /// <summary>
        /// In the sensor tree, propagation is allowed for device nodes (level 2) and instance nodes
        /// (level 3) only.
        /// </summary>
        private bool CheckNodeAllowsMultiChange(TreeNode currentNode)
        {
            switch (currentNode.Level)
            {
                case 0:
                    return false;
                case 1:
                    return false;
                case 2:
                    return true;
                case 3:
                    return true;
                default:
                    return false;
            }
        }

        #endregion

        // Change Color
        private void tv_sensors_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // When the tree loses focus, the selected node keeps highlight colours so the
                // selection stays visible. With no selected node, the NullReferenceException is
                // caught and logged.
                tv_sensors.SelectedNode.BackColor = SystemColors.Highlight;
                tv_sensors.SelectedNode.ForeColor = Color.White;
            }
            catch (Exception err)
            {
                SessionLog.WriteError(err);
            }
        }


        // Draw nodes
        private void tv_groups_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// Group-tree counterparts of topNode and collapsing, with the same save-and-restore and
        /// check-blocking roles.
        /// </summary>
        private TreeNode topNodeG;
        private bool collapsingG;

        private void tv_groups_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // As in the sensor tree, GrayText nodes cannot be expanded or selected.
            if (SystemColors.GrayText == e.Node.ForeColor)
            {
                e.Cancel = true;
            }

            topNodeG = this.tv_groups.TopNode;
        }

        private void tv_groups_AfterExpand(object sender, TreeViewEventArgs e)
        {
            tv_groups.TopNode = topNodeG;
        }

        private void tv_groups_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            topNodeG = this.tv_groups.TopNode;
            collapsingG = true;
        }

        private void tv_groups_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            tv_groups.TopNode = topNodeG;
            tv_groups.Nodes[0].EnsureVisible();
        }



        // Cancel all actions on disabled nodes
        private void tv_groups_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (SystemColors.GrayText == e.Node.ForeColor)
            {
                e.Cancel = true;
            }
        }

        private void tv_groups_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // A check change during a collapse click is dropped until MouseUp clears collapsingG.
            if (collapsingG == true)
                e.Cancel = true;
        }

        private void tv_groups_MouseUp(object sender, MouseEventArgs e)
        {
            collapsingG = false;
        }

        // Check node
        private void tv_groups_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Same order as for sensors: update this node, then propagate only for user
                // clicks; exceptions are logged.
                CheckNodeG(e.Node);

                if (!automaticCheckingNode)
                {
                    CheckMultiselectionNodesG(e.Node, tv_groups.SelectedNodes);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Checking Node", ex);
            }
        }

        /// <summary>
        /// Group-tree counterpart of CheckNode. Only group nodes under "Groups" (level 2, parent
        /// index 0) change the model, and the change goes to area GroupTarget lists rather than to
        /// instances. As in CheckNode, both branches do the same work whenever AutoCheckNode is
        /// false.
        /// </summary>
        private void CheckNodeG(TreeNode selectedNode)
        {
            //update tree node to check parent - child triState
            bool ischecked = QuameTix.JalvirixUtils.CommonUtils.TriStateTreeViewNodeClicked(tv_groups, selectedNode);

            //update model of the gateway
            if (selectedNode.Level == 2)
            {
                if(selectedNode.Parent.Index == 0) // Group
                {
                    // portIndex is the channel shown in the group tree. indexGroup is the node's
                    // position under "Groups", which is the number stored in GroupTarget.
                    int portIndex = cb_groupChannel.SelectedIndex;
                    int indexGroup = selectedNode.Index;
                    bool nodeIsChecked = tv_groups.GetChecked(selectedNode) == TriStateTreeView.CheckState.Checked;
                    if (ischecked && !AutoCheckNode)
                    {
                        DaliArea area = _areas.Find(x => x.Id == tv_building.SelectedNode.Tag.ToString());
                        if (nodeIsChecked)
                        {
                            // Check if the instance is already in another area
                            DialogResult resChangeArea = DialogResult.OK;
                            // Warns when any area on this channel already lists the group,
                            // including the current area when it holds the group already.
                            if (_areas.Where(x => x.PortIndex == portIndex && x.GroupTarget.Contains(indexGroup)).ToList().Count > 0)
                            {
                                resChangeArea = MetroFramework.MetroMessageBox.Show(this,
                                    Resources.message_groupUsedInArea, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                            }

                            if (resChangeArea == DialogResult.OK)
                            {
                                // Remove from other areas 
                                _areas.Where(x => x.PortIndex == portIndex && x.GroupTarget.Contains(indexGroup)).ToList().ForEach(y => y.GroupTarget.Remove(indexGroup));
                                // After OK the group is first removed from every area on this
                                // channel that held it and then added here, so on this channel the
                                // group ends in this area alone. Example: area A on port 0 holds
                                // [3]; checking group 3 for area B on port 0 leaves A with [] and
                                // B with [3].
                                area.GroupTarget.Add(indexGroup);
                            }
                            else
                            {
                                // Cancel unchecks the node and leaves every GroupTarget list as it
                                // was.
                                tv_groups.SetChecked(selectedNode, TriStateTreeView.CheckState.Unchecked);
                            }
                        }
                        else
                        {
                            // List.Remove drops only the first occurrence of the group number from
                            // this area.
                            area.GroupTarget.Remove(indexGroup);
                        }
                    }
                    else
                    {
                        if (!AutoCheckNode)
                        {
                            DaliArea area = _areas.Find(x => x.Id == tv_building.SelectedNode.Tag.ToString());
                            if (nodeIsChecked)
                            {
                                // Check if the instance is already in another area
                                DialogResult resChangeArea = DialogResult.OK;
                                if (_areas.Where(x => x.PortIndex == portIndex && x.GroupTarget.Contains(indexGroup)).ToList().Count > 0)
                                {
                                    resChangeArea = MetroFramework.MetroMessageBox.Show(this,
                                        Resources.message_groupUsedInArea, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                                }

                                if (resChangeArea == DialogResult.OK)
                                {
                                    // Remove from other areas 
                                    _areas.Where(x => x.PortIndex == portIndex && x.GroupTarget.Contains(indexGroup)).ToList().ForEach(y => y.GroupTarget.Remove(indexGroup));
                                    
                                    area.GroupTarget.Add(indexGroup);
                                }
                                else
                                {
                                    tv_groups.SetChecked(selectedNode, TriStateTreeView.CheckState.Unchecked);
                                }
                            }
                            else
                            {
                                area.GroupTarget.Remove(indexGroup);
                            }
                        }
                    }
                }
            }
        }


        // Multiselection Checking
        private void CheckMultiselectionNodesG(TreeNode currentNode, List<TreeNode> selectedNodes)
        {
            // Same rules as CheckMultiselectionNodes: two or more selected nodes, an allowed
            // level, and all nodes siblings of the clicked one.
            if (selectedNodes.Count <= 1)
            {
                return;
            }

            if (!CheckNodeAllowsMultiChangeG(currentNode))
            {
                return;
            }

            foreach (TreeNode node in selectedNodes)
            {
                if (node.Level != currentNode.Level)
                {
                    return;
                }

                if (node.Parent != currentNode.Parent)
                {
                    return;
                }
            }

            // While set, the AfterCheck events raised by the copies below do not propagate again.
            automaticCheckingNode = true;

            foreach (TreeNode node in selectedNodes)
            {
                if (node != currentNode)
                {
                    TriStateTreeView.CheckState checkState = tv_groups.GetChecked(currentNode);

                    if (tv_groups.GetChecked(node) != checkState)
                    {
                        tv_groups.SetChecked(node, checkState);
                    }
                }
            }

            automaticCheckingNode = false;
        }

        /// <summary>
        /// In the group tree only group nodes (level 2) propagate.
        /// </summary>
        private bool CheckNodeAllowsMultiChangeG(TreeNode currentNode)
        {
            switch (currentNode.Level)
            {
                case 0:
                    return false;
                case 1:
                    return false;
                case 2:
                    return true;
                default:
                    return false;
            }
        }

        // Change Color
        private void tv_groups_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // Keeps the selected group node highlighted after focus leaves; a missing
                // selection is caught and logged.
                tv_groups.SelectedNode.BackColor = SystemColors.Highlight;
                tv_groups.SelectedNode.ForeColor = Color.White;
            }
            catch (Exception err)
            {
                SessionLog.WriteError(err);
            }
        }

        #region Load configuration boxes events

        /// <summary>
        /// Fills the controls from one area, rebuilds both target trees, then adjusts for a
        /// multiselection. Values set in code raise no Validated event, so loading does not reach
        /// AreaConfigChanged and does not write back into the area.
        /// </summary>
        private void LoadAreaConfig(List<TreeNode> selectedNodes, DaliArea area)
        {
            try
            {
                tb_name.Text = area.Name;
                DaliBinaryInput bi = area.AppControlConfig;
                // GetIndexByMode maps an unlisted mode to 0, so such an area shows as vacancy.
                cb_mode.SelectedIndex = GetIndexByMode(bi.WorkingMode);

                // A radio is checked only when its flag is true, and checking it raises
                // rb_panel*Changed, which enables either the level box or the scene combo of that
                // pair. A pair whose two flags are false keeps what the previous area left.
                if (bi.OccupancySelectLevel) rb_levelOccupiedOccupancy.Checked = true;
                if (bi.VacancySelectLevel) rb_levelVacantOccupancy.Checked = true;
                if (bi.TransitionSelectLevel) rb_levelTransitionOccupancy.Checked = true;

                if (bi.VacancySelectScene) rb_scenelVacantOccupancy.Checked = true;
                if (bi.OccupancySelectScene) rb_scenelOccupiedOccupancy.Checked = true;
                if (bi.TransitionSelectScene) rb_scenelTransitionOccupancy.Checked = true;

                // An exception from any of these assignments ends the load at that point. The
                // catch below logs it, and the later controls and both target trees keep their
                // previous contents.
                nb_vacantConfiguration.Value = (decimal)bi.LevelVacancy;
                cb_sceneVacantConfiguration.SelectedIndex = bi.SceneVacancy;
                nb_occupiedConfiguration.Value = (decimal)bi.LevelOccupancy;
                cb_sceneOccupiedConfiguration.SelectedIndex = bi.SceneOccupancy;
                nb_transitionConfiguration.Value = (decimal)bi.LevelStaircase;
                cb_sceneTransitionConfiguration.SelectedIndex = bi.SceneStaircase;
                nb_transitionTime.Value = (decimal)bi.StarcaiseTimer;

                // PowerUpBehaviour true selects continue-active, false selects
                // wait-for-reactivation.
                rb_lightContinueActive.Checked = bi.PowerUpBehaviour;
                rb_ligthWaitReActivation.Checked = !bi.PowerUpBehaviour;

                nb_luxLevel.Value = bi.TargetLuxLevel;
                nb_startLevel.Value = bi.StartLevel;
                cb_sceneLight.SelectedIndex = bi.SceneIndex;

                // A new index raises cb_groupChannel_SelectedIndexChanged, which already rebuilds
                // the group tree; the call below rebuilds it once more.
                cb_groupChannel.SelectedIndex = area.PortIndex;

                // Both trees are refilled while AutoCheckNode is set, so their check states come
                // from the model and are not written back.
                LoadSensorTreeView();
                LoadGroupTargetTreeView();

                // SelectedNodes comes from the tv_building multiselection. Selected nodes whose
                // Tag matches no area are skipped.
                if (selectedNodes.Count > 1)
                {
                    tb_name.Enabled = false;
                    List<DaliArea> areas = new List<DaliArea>();
                    foreach (var node in selectedNodes)
                    {
                        DaliArea selectedArea = _areas.Find(x => x.Id == node.Tag.ToString());
                        if (selectedArea != null)
                        {
                            areas.Add(selectedArea);
                        }
                    }
                    // Order matters: EnablePanelsForAreaType hides and locks controls first, then
                    // SetCommonAreasValues blanks the settings that differ.
                    EnablePanelsForAreaType(areas);
                    SetCommonAreasValues(areas);
                }
                else
                {
                    // Called directly because setting cb_mode.SelectedIndex to its current value
                    // raises no event, yet the panels must match this area's mode. The enables
                    // below undo what a previous multiselection locked.
                    cb_mode_SelectedIndexChanged("", new EventArgs());
                    p_target.Enabled = true;
                    p_biConfig.Enabled = true;
                    tb_name.Enabled = true;
                }
            }
            catch (Exception err)
            {
                SessionLog.WriteError(err);
            }
        }

        /// <summary>
        /// For several areas, only the panels valid for every selected mode remain: the transition
        /// panel only when none is vacancy or occupancy, the occupied panel only when none is
        /// vacancy. Example: one vacancy area and one staircase area leave only the vacant panel.
        /// The target panel is hidden, and the mode box and name box are locked.
        /// </summary>
        private void EnablePanelsForAreaType(List<DaliArea> selectedAreas)
        {
            p_vacantOccupancy.Visible = true;
            p_occupiedOccupancy.Visible = true;
            p_transitionOccupancy.Visible = true;
            p_target.Visible = false;
            p_biConfig.Enabled = false;
            tb_name.Enabled = false;
            tb_name.Text = "-";

            if (selectedAreas.Any(x => (x.AppControlConfig.WorkingMode == DaliBiMode.OCCUPANCY || x.AppControlConfig.WorkingMode == DaliBiMode.VACANCY)))
            {
                p_transitionOccupancy.Visible = false;
            }

            if (selectedAreas.Any(x => (x.AppControlConfig.WorkingMode == DaliBiMode.VACANCY)))
            {
                p_occupiedOccupancy.Visible = false;
            }
        }

        #endregion

        #region Save configuration boxes events

        #region Config functions

        /// <summary>
        /// Reverse of GetIndexByMode for the three combo items. Any other index, including -1 for
        /// no selection, gives NONE.
        /// </summary>
        private DaliBiMode GetModeByIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return DaliBiMode.VACANCY;
                case 1:
                    return DaliBiMode.OCCUPANCY;
                case 2:
                    return DaliBiMode.STAIRCASE;
                default:
                    return DaliBiMode.NONE;
            }
        }

        /// <summary>
        /// NONE and any unlisted mode map to 0. When cb_mode is next validated, such an area is
        /// saved as VACANCY.
        /// </summary>
        private int GetIndexByMode(DaliBiMode mode)
        {
            switch (mode)
            {
                case DaliBiMode.VACANCY:
                    return 0;
                case DaliBiMode.OCCUPANCY:
                    return 1;
                case DaliBiMode.STAIRCASE:
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Writes the one setting tied to ctrl.Name into area. Each case returns early when the
        /// area already holds the control's value, so matching areas in a multiselection are left
        /// untouched. The case strings must equal the designer's Name values; a name with no case
        /// lands in default and is not saved.
        /// </summary>
        private void SaveAreaConfig(DaliArea area, Control ctrl)
        {
            try
            {
                switch (ctrl.Name)
                {
                    case "tb_name":
                        if (area.Name == tb_name.Text)
                        {
                            return;
                        }
                        area.Name = tb_name.Text;
                        break;

                    case "cb_mode":
                        if (area.AppControlConfig.WorkingMode == GetModeByIndex(cb_mode.SelectedIndex))
                        {
                            return;
                        }
                        area.AppControlConfig.WorkingMode = GetModeByIndex(cb_mode.SelectedIndex);
                        break;

                    // Sets TargetPortIndex, which is separate from area.PortIndex set by
                    // cb_groupChannel.
                    case "cb_sensorsChannel":
                        if (area.AppControlConfig.TargetPortIndex == cb_sensorsChannel.SelectedIndex)
                        {
                            return;
                        }
                        area.AppControlConfig.TargetPortIndex = cb_sensorsChannel.SelectedIndex;
                        break;

                    // Decimal box values become the model's types: double for levels, float for
                    // the timer, int for lux and ushort for the start level. The casts to integer
                    // types drop any fraction.
                    case "nb_vacantConfiguration":
                        if (area.AppControlConfig.LevelVacancy == (double)nb_vacantConfiguration.Value)
                        {
                            return;
                        }
                        area.AppControlConfig.LevelVacancy = (double)nb_vacantConfiguration.Value;
                        break;

                    case "cb_sceneVacantConfiguration":
                        if (area.AppControlConfig.SceneVacancy == cb_sceneVacantConfiguration.SelectedIndex)
                        {
                            return;
                        }
                        area.AppControlConfig.SceneVacancy = cb_sceneVacantConfiguration.SelectedIndex;
                        break;

                    case "nb_occupiedConfiguration":
                        if (area.AppControlConfig.LevelOccupancy == (double)nb_occupiedConfiguration.Value)
                        {
                            return;
                        }
                        area.AppControlConfig.LevelOccupancy = (double)nb_occupiedConfiguration.Value;
                        break;

                    case "cb_sceneOccupiedConfiguration":
                        if (area.AppControlConfig.SceneOccupancy == cb_sceneOccupiedConfiguration.SelectedIndex)
                        {
                            return;
                        }
                        area.AppControlConfig.SceneOccupancy = cb_sceneOccupiedConfiguration.SelectedIndex;
                        break;

                    case "nb_transitionConfiguration":
                        if (area.AppControlConfig.LevelStaircase == (double)nb_transitionConfiguration.Value)
                        {
                            return;
                        }
                        area.AppControlConfig.LevelStaircase = (double)nb_transitionConfiguration.Value;
                        break;

                    case "cb_sceneTransitionConfiguration":
                        if (area.AppControlConfig.SceneStaircase == cb_sceneTransitionConfiguration.SelectedIndex)
                        {
                            return;
                        }
                        area.AppControlConfig.SceneStaircase = cb_sceneTransitionConfiguration.SelectedIndex;
                        break;

                    // The designer limits this box to 1 through 255, with 2 as the default.
                    case "nb_transitionTime":
                        if (area.AppControlConfig.StarcaiseTimer == (float)nb_transitionTime.Value)
                        {
                            return;
                        }
                        area.AppControlConfig.StarcaiseTimer = (float)nb_transitionTime.Value;
                        break;

                    // Each radio updates only its own flag; the flag of its partner changes only
                    // when that partner is validated itself.
                    case "rb_levelOccupiedOccupancy":
                        if (area.AppControlConfig.OccupancySelectLevel == rb_levelOccupiedOccupancy.Checked)
                        {
                            return;
                        }
                        area.AppControlConfig.OccupancySelectLevel = rb_levelOccupiedOccupancy.Checked;
                        break;

                    case "rb_scenelOccupiedOccupancy":
                        if (area.AppControlConfig.OccupancySelectScene == rb_scenelOccupiedOccupancy.Checked)
                        {
                            return;
                        }
                        area.AppControlConfig.OccupancySelectScene = rb_scenelOccupiedOccupancy.Checked;
                        break;

                    case "rb_levelVacantOccupancy":
                        if (area.AppControlConfig.VacancySelectLevel == rb_levelVacantOccupancy.Checked)
                        {
                            return;
                        }
                        area.AppControlConfig.VacancySelectLevel = rb_levelVacantOccupancy.Checked;
                        break;

                    case "rb_scenelVacantOccupancy":
                        if (area.AppControlConfig.VacancySelectScene == rb_scenelVacantOccupancy.Checked)
                        {
                            return;
                        }
                        area.AppControlConfig.VacancySelectScene = rb_scenelVacantOccupancy.Checked;
                        break;

                    case "rb_levelTransitionOccupancy":
                        if (area.AppControlConfig.TransitionSelectLevel == rb_levelTransitionOccupancy.Checked)
                        {
                            return;
                        }
                        area.AppControlConfig.TransitionSelectLevel = rb_levelTransitionOccupancy.Checked;
                        break;

                    case "rb_scenelTransitionOccupancy":
                        if (area.AppControlConfig.TransitionSelectScene == rb_scenelTransitionOccupancy.Checked)
                        {
                            return;
                        }
                        area.AppControlConfig.TransitionSelectScene = rb_scenelTransitionOccupancy.Checked;
                        break;

                    case "cb_sceneLight":
                        if (area.AppControlConfig.SceneIndex == cb_sceneLight.SelectedIndex)
                        {
                            return;
                        }
                        area.AppControlConfig.SceneIndex = cb_sceneLight.SelectedIndex;
                        break;

                    // The designer caps this box at 1023.
                    case "nb_luxLevel":
                        if (area.AppControlConfig.TargetLuxLevel == (int)nb_luxLevel.Value)
                        {
                            return;
                        }
                        area.AppControlConfig.TargetLuxLevel = (int)nb_luxLevel.Value;
                        break;

                    // rb_ligthWaitReActivation has no case; PowerUpBehaviour follows
                    // rb_lightContinueActive.Checked alone.
                    case "rb_lightContinueActive":
                        if (area.AppControlConfig.PowerUpBehaviour == rb_lightContinueActive.Checked)
                        {
                            return;
                        }
                        area.AppControlConfig.PowerUpBehaviour = rb_lightContinueActive.Checked;
                        break;

                    case "nb_startLevel":
                        if (area.AppControlConfig.StartLevel == (ushort)nb_startLevel.Value)
                        {
                            return;
                        }
                        area.AppControlConfig.StartLevel = (ushort)nb_startLevel.Value;
                        break;

                    // area.PortIndex selects the channel that the area's GroupTarget numbers refer
                    // to; CheckNodeG and ValidateAreas both filter on it.
                    case "cb_groupChannel":
                        if (area.PortIndex == cb_groupChannel.SelectedIndex)
                        {
                            return;
                        }
                        area.PortIndex = cb_groupChannel.SelectedIndex;
                        break;

                    // Control names without a case are ignored.
                    default:

                        break;

                }
            }
            catch (Exception err)
            {
                SessionLog.WriteError(err);
            }
        }

        #endregion

        private void cb_groupChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds the group tree from the chosen port. LoadAreaConfig raises this too when it
            // sets the index from area.PortIndex.
            LoadGroupTargetTreeView();
        }

        private void cb_sensorsChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds the sensor tree for the chosen channel.
            LoadSensorTreeView();
        }

        private void rb_occupancy_CheckedChanged(object sender, EventArgs e)
        {
            // Switching radios raises CheckedChanged on both. Only the handler of the radio now
            // checked acts, so the tree is rebuilt once.
            if (rb_occupancy.Checked)
            {
                // Both the visible sensor panel and the instance type listed in the sensor tree
                // follow this choice, because FillPortNode filters by rb_occupancy and rb_light.
                p_occupancySensor.Visible = true;
                p_lightSensor.Visible = false;
                LoadSensorTreeView();
            }
        }

        private void rb_light_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_light.Checked)
            {
                p_occupancySensor.Visible = false;
                p_lightSensor.Visible = true;
                LoadSensorTreeView();
            }
        }

        #endregion

        #region Configuration Building Options

        /// <summary>
        /// Adds nb_add children (1 to 32) to the selected node. Areas are added under a node whose
        /// NeedAddArea is true; otherwise building levels are added.
        /// </summary>
        private void b_add_Click(object sender, EventArgs e)
        {
            try
            {
                // Check building limits
                int maxElems = _hasTwoChannels ? MAX_AREAS * 2 : MAX_AREAS;

                // maxElems is 16, or 32 with two channels. Example with two channels: 30 areas
                // plus 3 requested gives 33 > 32, so only the warning is shown and nothing is
                // added.
                NodeTreeView sel = _nodes[NODE_PORT].FindNodeByTag(tv_building.SelectedNode.Tag.ToString());
                if (sel.NeedAddArea())
                {
                    if (_areas.Count + nb_add.Value > maxElems)
                    {
                        MetroFramework.MetroMessageBox.Show(this, string.Format(Resources.message_maxAreas, maxElems),
                            "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    else
                    {
                        AddArea(tv_building.SelectedNode, (int)nb_add.Value);
                    }
                }
                else
                {
                    // For non-area children the check counts the children of the top tree node
                    // against the same limit, whichever node is selected.
                    if (tv_building.Nodes[NODE_PORT].Nodes.Count + nb_add.Value > maxElems)
                    {
                        MetroFramework.MetroMessageBox.Show(this, string.Format(Resources.message_maxFloors, maxElems),
                            "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    else
                    {
                        AddBuildingElement(sel.Type, (int)nb_add.Value);
                        // The name box is refreshed and the parent is expanded, so the new
                        // children show.
                        LoadNodeInfo(tv_building.SelectedNode.Text);
                        tv_building.SelectedNode.Expand();
                    }
                }
            }
            catch (Exception err)
            {
                SessionLog.WriteError("Adding an element in tv_building raises an error: ", err);
            }
        }

        /// <summary>
        /// Creates numElements children of the selected tree node. Each is typed one level below
        /// the parent's type and named after the parent's level.
        /// </summary>
        private void AddBuildingElement(NodeType type, int numElements)
        {
            if (tv_building.SelectedNode != null)
            {
                for (int i = 0; i < numElements; i++)
                {
                    // The Id joins the child's level and position: parent Id P at level 1 with 2
                    // children gives "P/2-2". Index and the Id suffix come from the tree node's
                    // child count, read again for each element.
                    NodeTreeView newNode = new NodeTreeView
                    {
                        Name = GetDefaultNodeName(type),
                        Type = type + 1,
                        Index = tv_building.SelectedNode.Nodes.Count,
                        Id = (tv_building.SelectedNode.Level + 1).ToString() + "-" + tv_building.SelectedNode.Nodes.Count.ToString(),
                        Level = tv_building.SelectedNode.Level + 1
                    };

                    NodeTreeView parentNode = _nodes[NODE_PORT].FindNodeByTag(tv_building.SelectedNode.Tag.ToString());
                    newNode.Id = parentNode.Id + "/" + newNode.Id;

                    // Both the tree node and the model node are added, which keeps tv_building and
                    // _nodes in step.
                    tv_building.CreateNode(newNode);
                    parentNode.Nodes.Add(newNode);
                }
            }
        }

        /// <summary>
        /// Names children by their parent's type: a LEVEL_0 parent gives Floor, LEVEL_1 gives Room
        /// and LEVEL_2 gives Group. Any other type gives an empty name.
        /// </summary>
        private string GetDefaultNodeName(NodeType type)
        {
            switch (type)
            {
                case NodeType.LEVEL_0:
                    return "Floor";
                case NodeType.LEVEL_1:
                    return "Room";
                case NodeType.LEVEL_2:
                    return "Group";
            }
            return "";
        }

        /// <summary>
        /// Adds numAreas room nodes below node and one DaliArea for each with the same Id, so later
        /// lookups by Tag find the area. Each new area's Index is its position in _areas.
        /// </summary>
        private void AddArea(TreeNode node, int numAreas)
        {
            int numAreasOriginally = _areas.Count;
            for (int i = numAreasOriginally; i < (numAreasOriginally + numAreas); i++)
            {
                string newAreaName = "Room";
                // A single area keeps the plain name; several areas get the running area number.
                // Example: with 5 areas, adding 3 gives "Room 5", "Room 6" and "Room 7".
                newAreaName = numAreas == 1 ? newAreaName : (newAreaName + " " + i.ToString());
                NodeTreeView parentNode = _nodes[NODE_PORT].FindNodeByTag(node.Tag.ToString());

                // The Id follows the AddBuildingElement pattern: parent Id, "/", then the child's
                // level and position.
                string nodeIndex = parentNode.Id + "/" + (node.Level + 1).ToString() + "-" + node.Nodes.Count.ToString();
                // The tree label adds " (AR n)", where n is the node's position under its parent;
                // DaliArea.Name keeps the plain name.
                NodeTreeView newNode = new NodeTreeView
                {
                    Name = newAreaName + " (AR " + node.Nodes.Count.ToString() + ")",
                    Type = NodeType.LEVEL_2,
                    Index = node.Nodes.Count,
                    Id = nodeIndex,
                    Level = node.Level + 1
                };

                tv_building.CreateNode(newNode);
                parentNode.Nodes.Add(newNode);
                // Each new area gets a DaliBinaryInput built from the current group channel index
                // and an empty GroupTarget. No instance is assigned to it yet.
                DaliArea newArea = new DaliArea
                {
                    Index = _areas.Count,
                    Name = newAreaName,
                    Id = nodeIndex,
                    AppControlConfig = new DaliBinaryInput(cb_groupChannel.SelectedIndex, true, true),
                    GroupTarget = new List<int>()
                };
                _areas.Add(newArea);
            }
        }

        private void rb_panelVacantChanged(object sender, EventArgs e)
        {
            // Level and scene are exclusive for the vacant state: the checked radio enables its
            // own control and disables the other.
            if (rb_levelVacantOccupancy.Checked)
            {
                nb_vacantConfiguration.Enabled = true;
                cb_sceneVacantConfiguration.Enabled = false;
            }
            else
            {
                nb_vacantConfiguration.Enabled = false;
                cb_sceneVacantConfiguration.Enabled = true;
            }
        }

        private void rb_panelOccupiedChanged(object sender, EventArgs e)
        {
            // Same exclusivity for the occupied state.
            if (rb_levelOccupiedOccupancy.Checked)
            {
                nb_occupiedConfiguration.Enabled = true;
                cb_sceneOccupiedConfiguration.Enabled = false;
            }
            else
            {
                nb_occupiedConfiguration.Enabled = false;
                cb_sceneOccupiedConfiguration.Enabled = true;
            }
        }

        private void rb_panelTransitionChanged(object sender, EventArgs e)
        {
            // Same exclusivity for the transition state.
            if (rb_levelTransitionOccupancy.Checked)
            {
                nb_transitionConfiguration.Enabled = true;
                cb_sceneTransitionConfiguration.Enabled = false;
            }
            else
            {
                nb_transitionConfiguration.Enabled = false;
                cb_sceneTransitionConfiguration.Enabled = true;
            }
        }

        /// <summary>
        /// The set of panels grows with the mode: vacancy shows vacant, occupancy adds occupied,
        /// staircase adds transition. With no selection the panels stay as they are.
        /// </summary>
        private void cb_mode_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (cb_mode.SelectedIndex)
            {
                case 0: // Vacancy
                    p_vacantOccupancy.Visible = true;
                    p_occupiedOccupancy.Visible = false;
                    p_transitionOccupancy.Visible = false;
                    break;
                case 1: // Occupancy
                    p_vacantOccupancy.Visible = true;
                    p_occupiedOccupancy.Visible = true;
                    p_transitionOccupancy.Visible = false;
                    break;
                case 2: // Staircase
                    p_vacantOccupancy.Visible = true;
                    p_occupiedOccupancy.Visible = true;
                    p_transitionOccupancy.Visible = true;
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Buttons

        /// <summary>
        /// Closes with OK only when ValidateAreas passes. Otherwise a warning is shown and the form
        /// stays open with all edits.
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            string message;
            if (ValidateAreas(out message))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MetroFramework.MetroMessageBox.Show(this, message,
                                "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                
            }
        }

        private bool ValidateAreas(out string message)
        {
            // The message is set before the test and shown only on failure. Only PortIndex 0 and 1
            // are counted: 17 areas on port 0 fail, 16 on each port pass.
            message = "Max 16 Areas in the same Group Target Channel";

            return ((_areas.Count(x => x.PortIndex == 0) <= MAX_AREAS) && (_areas.Count(x => x.PortIndex == 1) <= MAX_AREAS));
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            // Cancel only sets the result; the working lists keep any edits, and the caller
            // decides whether to read them.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Main handler for a new selection: it finds the model node by Tag, sets the panels for
        /// the node's kind, then loads either the area's settings or the node's name.
        /// </summary>
        private void tv_building_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                NodeTreeView node = _nodes[NODE_PORT].FindNodeByTag(tv_building.SelectedNode.Tag.ToString());
                SetVisibility(node.IsArea(), node.Type);

                if (node.IsArea())
                {
                    DaliArea area = _areas.Find(x => x.Id == tv_building.SelectedNode.Tag.ToString());
                    // SelectedNodes may hold several nodes. LoadAreaConfig fills the controls from
                    // this area, then blanks the values that differ.
                    LoadAreaConfig(tv_building.SelectedNodes, area);
                }
                else
                {
                    LoadNodeInfo(tv_building.SelectedNode.Text);
                    tv_building.SelectedNode.Expand();
                }
            }
            catch (Exception err)
            {
                SessionLog.WriteError("Loading ECG params", err);
            }
        }

        private void LoadNodeInfo(string name)
        {
            // Non-area nodes show only their label as the name, and the name box is always
            // editable for them.
            tb_name.Text = name;
            tb_name.Enabled = true;
        }

        /// <summary>
        /// p_add appears only for non-area nodes, and p_config and p_target only for areas. The
        /// building (LEVEL_0) cannot be deleted; floors and rooms can. For a room, the sensor panel
        /// matching rb_occupancy or rb_light is shown.
        /// </summary>
        private void SetVisibility(bool isArea, NodeType type)
        {
            p_add.Visible = !isArea;
            p_config.Visible = isArea;
            p_target.Visible = isArea;
            switch (type)
            {
                case NodeType.LEVEL_0:
                    lb_room.Text = "Building Name";
                    tt_sensorAndAreas.SetToolTip(tb_name, Resources.tt_tb_nameBuilding);
                    lb_add.Text = "Add Floor(s)";
                    tt_sensorAndAreas.SetToolTip(b_add, Resources.tt_lb_addFloor);
                    b_deleteRoom.Visible = false;
                    break;
                case NodeType.LEVEL_1:
                    lb_room.Text = "Floor Name";
                    tt_sensorAndAreas.SetToolTip(tb_name, Resources.tt_tb_nameFloor);
                    lb_add.Text = "Add Room(s)";
                    tt_sensorAndAreas.SetToolTip(b_add, Resources.tt_lb_addRoom);
                    b_deleteRoom.Visible = true;
                    break;
                case NodeType.LEVEL_2:
                    lb_room.Text = "Room Name";
                    p_occupancySensor.Visible = rb_occupancy.Checked;
                    p_lightSensor.Visible = rb_light.Checked;
                    b_deleteRoom.Visible = true;
                    break;
            }
        }

        private void tv_building_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            e.DrawDefault = true;
        }

        private void tv_building_Validating(object sender, CancelEventArgs e)
        {
            // Keeps the selected node highlighted after focus leaves, as the target trees do, but
            // checks for a missing selection instead of catching.
            if (tv_building != null && tv_building.SelectedNode != null)
            {
                tv_building.SelectedNode.BackColor = SystemColors.Highlight;
                tv_building.SelectedNode.ForeColor = Color.White;
            }
        }

        /// <summary>
        /// Renames the model node and the tree label, then forwards to AreaConfigChanged, which
        /// writes DaliArea.Name for each selected area through the tb_name case.
        /// </summary>
        private void tb_name_Validated(object sender, EventArgs e)
        {
            if (tv_building.SelectedNode != null)
            {
                NodeTreeView node = _nodes[NODE_PORT].FindNodeByTag(tv_building.SelectedNode.Tag.ToString());
                if (tv_building.SelectedNode.Level == 2)
                {
                    // Room labels are compared through GetAreaNameWithoutPrefix and rebuilt with
                    // GetAreaNameFromIndex from the node's Index and the typed text, so retyping
                    // the same name changes nothing.
                    if (JalvirixDali.GetAreaNameWithoutPrefix(node.Name) != tb_name.Text)
                    {
                        node.Name = JalvirixDali.GetAreaNameFromIndex(node.Index, tb_name.Text); 
                        tv_building.SelectedNode.Text = node.Name;
                    }
                }
                else
                {
                    if (node.Name != tb_name.Text)
                    {
                        node.Name = tb_name.Text;
                        tv_building.SelectedNode.Text = node.Name;
                    }
                }

                // Called for every level; AreaConfigChanged itself ignores selections that are not
                // at level 2.
                AreaConfigChanged(sender, e);
            }
        }

        /// <summary>
        /// Shared Validated handler. When the selection is at area level, the sender's setting is
        /// saved into every selected node that is an area, so one edit applies to a whole
        /// multiselection. sender must be a Control, because its Name picks the field.
        /// </summary>
        private void AreaConfigChanged(object sender, EventArgs e)
        {
            if (tv_building.SelectedNode != null && tv_building.SelectedNode.Level == 2)
            {
                foreach (TreeNode node in tv_building.SelectedNodes)
                {
                    if (_nodes[NODE_PORT].FindNodeByTag(node.Tag.ToString()).IsArea())
                    {
                        DaliArea area = _areas.Find(x => x.Id == node.Tag.ToString());
                        if (area != null)
                        {
                            SaveAreaConfig(area, (Control)sender);
                        }
                    }
                }
            }
        }

        #region Delete

        /// <summary>
        /// Deletes the selected nodes after one confirmation, releasing the sensor instances of
        /// removed areas and renumbering the areas that remain.
        /// </summary>
        void b_delete_Click(object sender, EventArgs e)
        {
            // Nodes are handled from the highest Index down.
            var nodes = tv_building.SelectedNodes.ToList().OrderByDescending(x => x.Index).ToList();
            List<NodeTreeView> nodesSelected = new List<NodeTreeView>();
            foreach (TreeNode node in nodes)
            {
                // All model nodes are looked up before the first deletion, and later iterations
                // work on these objects, not on the rebuilt tree.
                nodesSelected.Add(_nodes[NODE_PORT].FindNodeByTag(node.Tag.ToString()));
            }
            if (nodesSelected.Count > 0)
            {
                DialogResult dr = MetroFramework.MetroMessageBox.Show(this, QuameTix.Forms.MultiGateway.Resources.message_deleteElements, "", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (dr == DialogResult.Yes)
                {
                    foreach (NodeTreeView nodeSelected in nodesSelected)
                    {
                        if (nodeSelected.IsArea())
                        {
                            // areaIndex is the list position, the value that instance AreaIndex
                            // fields refer to.
                            int areaIndex = _areas.FindIndex(x => x.Id == nodeSelected.Id);
                            DaliArea areaSel = _areas.Find(x => x.Id == nodeSelected.Id);
                            // Instances on every channel that belong to this room are released.
                            // Those that pointed past the removed room move down by one, so that
                            // AreaIndex keeps matching positions in _areas after RemoveAt.
                            foreach (DaliInputDevice inputDev in _ports.SelectMany(p => p.InputDeviceList))
                            {
                                foreach (DaliInstance instance in inputDev.Instances)
                                {
                                    if (instance.AreaIndex == areaIndex)
                                    {
                                        instance.AreaIndex = -1;
                                    }
                                    else if (instance.AreaIndex > areaIndex)
                                    {
                                        instance.AreaIndex = instance.AreaIndex - 1;
                                    }
                                }
                            }
                            // After RemoveAt, every area past the removed one is renumbered so
                            // Index equals position again. Example: five areas, delete position 2:
                            // instances on 2 become -1, on 3 become 2 and on 4 become 3, and areas
                            // with Index 3 and 4 become 2 and 3.
                            _areas.RemoveAt(areaIndex);
                            _areas.Where(x => x.Index >= areaIndex).ToList().ForEach(y => y.Index--);
                            _nodes[NODE_PORT].DeleteNodes(nodeSelected.Id);
                        }
                        else if (nodeSelected.AnyArea())
                        {
                            // A non-area node with areas below it needs a second confirmation;
                            // answering No skips only this node.
                            DialogResult dr2 = MetroFramework.MetroMessageBox.Show(this, Resources.warning_deleteArea, "", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                            if (dr2 == DialogResult.Yes)
                            {
                                _nodes[NODE_PORT].DeleteNodes(nodeSelected.Id);

                                // Areas whose Id no longer exists in the model are removed. The
                                // walk runs from the end, so RemoveAt(i) does not shift positions
                                // still to be checked, and instances are released and shifted as
                                // for a single area.
                                for (int i = _areas.Count -1 ; i >= 0; i--)
                                {
                                    if (!_nodes[NODE_PORT].ExistNodeByTag(_areas[i].Id))
                                    {
                                        DaliArea area = _areas[i];
                                        foreach (DaliInputDevice inputDev in _ports.SelectMany(p => p.InputDeviceList))
                                        {
                                            foreach (DaliInstance instance in inputDev.Instances)
                                            {
                                                if (instance.AreaIndex == i)
                                                {
                                                    instance.AreaIndex = -1;
                                                }
                                                else if (instance.AreaIndex > i)
                                                {
                                                    instance.AreaIndex = instance.AreaIndex - 1;
                                                }
                                            }
                                        }
                                        _areas.RemoveAt(i); 
                                        _areas.Where(x => x.Index > i).ToList().ForEach(y => y.Index--);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A node with no areas below it is removed without touching _areas or
                            // any instance.
                            _nodes[NODE_PORT].DeleteNodes(nodeSelected.Id);
                        }
                        // After each node, Ids are renumbered against _areas and the tree is
                        // rebuilt from the working lists; then the root becomes the selected node.
                        _nodes[0].ReorderIdNodes(_areas);
                        InitializeTreeView();
                        tv_building.SelectedNode = tv_building.Nodes[0];
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds tv_building from the working lists and reselects the node whose Tag matched the
        /// selection before the rebuild.
        /// </summary>
        private void InitializeTreeView()
        {
            string tag = (string)tv_building.SelectedNode.Tag;
            tv_building.Initialize(_areas, _nodes);
            tv_building.SelectByTag(tag, tv_building.Nodes);
        }

        #endregion

        #endregion

        #endregion
    }
}
