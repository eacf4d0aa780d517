/*
 * Shows a project's gateways in a tree of building elements and lets the user add, clone, rename,
 * delete and drag them, keeping two models in step: the NodeTreeView hierarchy rooted at nodes[0]
 * and the flat gateways list, where a device node is tied to its gateway by equal Id strings. The
 * constructor picks the Modbus or BACnet project and takes its lists, and LoadConfig must be
 * called afterwards to fill the tree, subscribe to the project's gateway-change event and select
 * the first gateway. Each edit changes the model first, renumbers ids where needed, then calls
 * InitializeAndCallBack, which rebuilds the tree, raises GatewayAddedCallback with the tag to keep
 * selected and reselects it.
 */
using QuameTix.Projects;
using QuameTix.Projects.Internal_BAC;
using QuameTix.Common_classes.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MetroFramework;

namespace QuameTix
{
    public partial class frmMultiGateway : Form
    {
        /// <summary>
        /// Cap on the gateways list, checked by ValidateMaxGateways before clones and passed to
        /// frmAddItem for additions.
        /// </summary>
        private const int MAX_GATEWAYS = 128;
        /// <summary>
        /// Only one of projectMbs and projectBac is set, matching workingMode; the other stays
        /// null.
        /// </summary>
        JalvirixProjectMBSIR projectMbs;
        JalvirixProjectBacnetIr projectBac;
        IsIrGwWorkingMode workingMode;
        /// <summary>
        /// Flat list of gateways, taken from the active project; each entry's Id equals the Id and
        /// tree tag of its device node.
        /// </summary>
        private List<Common_classes.IsIrGateway> gateways;
        /// <summary>
        /// Node hierarchy from the active project; nodes[0] is used everywhere as the root for
        /// lookups, deletes and renumbering.
        /// </summary>
        private List<NodeTreeView> nodes;

        /// <summary>
        /// Events for the hosting code. Of the four, only GatewayAddedCallback and
        /// GatewaySelectedCallback are raised here; both pass a node tag string as the sender.
        /// </summary>
        public event EventHandler GatewayModifiedCallback;
        public event EventHandler GatewayAddedCallback;
        public event EventHandler GatewayDeletedCallback;
        public event EventHandler GatewaySelectedCallback;

        public frmMultiGateway(IntesisProject mproject)
        {
            InitializeComponent();
            SetCustomToolTips();

            // Compares exact runtime types, so a subclass of either project type matches neither
            // branch and leaves workingMode at its default value.
            if (mproject.GetType() == typeof(JalvirixProjectMBSIR))
            {
                this.workingMode = IsIrGwWorkingMode.MODBUS;
            }
            else if (mproject.GetType() == typeof(JalvirixProjectBacnetIr))
            {
                this.workingMode = IsIrGwWorkingMode.BACNET;
            }

            // From here on workingMode alone decides which project field is used.
            if (this.workingMode == IsIrGwWorkingMode.MODBUS)
            {
                this.projectMbs = (JalvirixProjectMBSIR)mproject;
                this.gateways = this.projectMbs.Gateways;
                this.nodes = this.projectMbs.Nodes;
            }
            else
            {
                this.projectBac = (JalvirixProjectBacnetIr)mproject;
                this.gateways = this.projectBac.Gateways;
                this.nodes = this.projectBac.Nodes;
            }
            
            JalvirixAnalytics.TrackScreen(this.Name);

        }

        private void SetCustomToolTips()
        {
            tt_common.SetToolTip(tb_configName, Properties.Resources.tooltip_tb_configName);
            tt_common.SetToolTip(tb_projectDescription, Properties.Resources.tooltip_tb_projectDescriptionISIR);
        }


        /// <summary>
        /// Must run after construction and before the user edits, since it fills the tree from the
        /// lists and hooks the project event; it always returns true.
        /// </summary>
        internal bool LoadConfig()
        {
            tv_gateways.Initialize(gateways, nodes);

            if (this.workingMode == IsIrGwWorkingMode.MODBUS)
            {
                // The project raises this with the gateway's tag as sender, so the tree follows
                // gateway selection made elsewhere.
                projectMbs.SelectedGatewayChangedProtocol += Project_SelectedGatewayChangedProtocol;
            }
            else
            {
                projectBac.SelectedGatewayChangedProtocol += Project_SelectedGatewayChangedProtocol;
            }

            
            // With no gateways nothing is selected, so the config panels keep their designer state
            // until the user clicks a node.
            if (gateways.Count > 0)
            {
                tv_gateways.SelectByTag(gateways[0].Id, tv_gateways.Nodes);
            }
            
            return true;
        }

        /// <summary>
        /// The sender is cast to string because the project passes the gateway tag in place of a
        /// sender object.
        /// </summary>
        private void Project_SelectedGatewayChangedProtocol(object sender, EventArgs e)
        {
            tv_gateways.SelectByTag((string)sender, tv_gateways.Nodes);
        }

        #region Event Handlers

        #region General Configuration

        /// <summary>
        /// Opens frmAddItem with the selected node's type, the current gateway count and the cap; a
        /// LEVEL_3 result adds devices under the selected node, any other type adds one building
        /// element.
        /// </summary>
        private void b_addDevice_Click(object sender, EventArgs e)
        {
            if (tv_gateways.SelectedNode != null)
            {
                using (frmAddItem frm = new frmAddItem(nodes[0].FindNodeByTag((string)tv_gateways.SelectedNode.Tag).Type, gateways.Count, MAX_GATEWAYS))
                {
                    frm.StartPosition = FormStartPosition.CenterParent;
                    frm.ShowDialog();
                    if (frm.DialogResult == DialogResult.OK)
                    {
                        if (frm.NodeType == NodeType.LEVEL_3)
                        {
                            AddDevice(tv_gateways.SelectedNode, frm.DeviceName, frm.DeviceDescription, frm.DeviceCount);
                        }
                        else
                        {
                            AddBuildingElement(frm.NodeType, frm.BuildElemName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends one child element under the selected node in both the model and the tree, then
        /// rebuilds.
        /// </summary>
        private void AddBuildingElement(NodeType type, string nodeName)
        {
            if (tv_gateways.SelectedNode != null)
            {
                NodeTreeView devNode = new NodeTreeView();
                devNode.Name = nodeName;
                devNode.Type = type;
                devNode.Index = tv_gateways.SelectedNode.Nodes.Count;
                devNode.Id = (tv_gateways.SelectedNode.Level + 1).ToString() + "-" + tv_gateways.SelectedNode.Nodes.Count.ToString();
                devNode.Level = tv_gateways.SelectedNode.Level + 1;

                // newNode and devNode are the same object, so the id change below also reaches the
                // node passed to CreateNode.
                NodeTreeView newNode = devNode;
                NodeTreeView node = nodes[0].FindNodeByTag((string)tv_gateways.SelectedNode.Tag);
                newNode.Id = node.Id + "/" + newNode.Id;

                this.tv_gateways.CreateNode(devNode);
                node.Nodes.Add(devNode);

                this.InitializeAndCallBack();
            }
        }

        /// <summary>
        /// Adds numDevices device nodes under node and a matching enabled gateway for each, then
        /// rebuilds the tree once at the end.
        /// </summary>
        private void AddDevice(TreeNode node, string name, string desc, int numDevices)
        {
            int numGateways = gateways.Count;
            // i counts from the gateway count taken before the loop, so it numbers the names: with
            // 3 gateways and numDevices 2 the devices are "Device 3" and "Device 4"; a single
            // device keeps the bare name.
            for (int i = numGateways; i < numGateways + numDevices; i++)
            {
                if (string.IsNullOrEmpty(name)) name = "Device";

                NodeTreeView parentNode = nodes[0].FindNodeByTag((string)node.Tag);
                // The id is built from the tree node's current child count, the same way as in
                // AddBuildingElement, and is shared by the node and its gateway so later lookups
                // by Id pair them.
                String nodeId = parentNode.Id + "/" + (node.Level + 1).ToString() + "-" + node.Nodes.Count.ToString();

                NodeTreeView devNode = new NodeTreeView()
                {
                    Name = numDevices == 1 ? name : name + " " + i.ToString(),
                    Type = NodeType.LEVEL_3,
                    Index = node.Nodes.Count,
                    Id = nodeId,
                    Level = node.Level + 1
                };
                this.tv_gateways.CreateNode(devNode);
                parentNode.Nodes.Add(devNode);

                //Add new gateway to gateways list
                Common_classes.IsIrGateway gateway = new Common_classes.IsIrGateway((workingMode == IsIrGwWorkingMode.MODBUS))
                {
                    GatewayName = devNode.Name,
                    Description = desc,
                    Enabled = true,
                    Id = nodeId
                };
                if (this.workingMode == IsIrGwWorkingMode.MODBUS)
                {
                    // The new gateway gets an address from the existing gateways before it is
                    // added, so it is chosen against the other gateways only.
                    gateway.MbsConfig.GetLastFreeAddress(projectMbs.Gateways);
                    projectMbs.Gateways.Add(gateway);
                }
                else
                {
                    gateway.BacConfig.GetLastFreeAddress(projectBac.Gateways);
                    projectBac.Gateways.Add(gateway);
                }
            }

            InitializeAndCallBack();
        }

        /// <summary>
        /// Deletion takes one of three paths after confirmation: a device removes its gateway and
        /// node; an element with devices asks a second time and removes every gateway whose node
        /// disappeared; an element without devices removes only nodes.
        /// </summary>
        private void b_deleteDevice_Click(object sender, EventArgs e)
        {
            NodeTreeView nodeSelected = nodes[0].FindNodeByTag((string)tv_gateways.SelectedNode.Tag);
            if (nodeSelected != null)
            {
                if (MetroMessageBox.Show(this, QuameTix.Forms.MultiGateway.Resources.message_deleteElements, "", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    if (nodeSelected.IsDevice())
                    {
                        gateways.Remove(gateways.Find(x => x.Id == nodeSelected.Id));
                        nodes[0].DeleteNodes(nodeSelected.Id);
                    }
                    else if (nodeSelected.AnyDevice())
                    {
                        if (MetroMessageBox.Show(this, QuameTix.Properties.Resources.warning_deleteGateways, "", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                        {
                            nodes[0].DeleteNodes(nodeSelected.Id);
                            // Walks backwards so RemoveAt does not shift entries that have not
                            // been checked yet.
                            for (int i = gateways.Count - 1; i >= 0; i--)
                            {
                                if (nodes[0].ExistNodeByTag(gateways[i].Id) == false)
                                {
                                    gateways.RemoveAt(i);
                                }
                            }
                        }
                    }
                    else
                    {
                        nodes[0].DeleteNodes(nodeSelected.Id);
                    }
                    // Ids are renumbered after the delete so the remaining positions have no gaps,
                    // and gateways are passed so their Ids follow their nodes.
                    nodes[0].ReorderIdNodes(gateways);
                    this.InitializeAndCallBack();
                    // The root is selected after the rebuild, since the deleted node's tag no
                    // longer names an element.
                    tv_gateways.SelectedNode = tv_gateways.Nodes[0];
                }
            }
        }

        
        
        /// <summary>
        /// tag names the element to select after the rebuild; when omitted, the current selection's
        /// tag is used, which throws if nothing is selected.
        /// </summary>
        private void InitializeAndCallBack(string tag = null)
        {
            // The tag is read before Initialize rebuilds the tree so the same element can be found
            // and reselected afterwards.
            String gatewaySelectedTag = (tag != null) ? tag : (string)tv_gateways.SelectedNode.Tag;
            tv_gateways.Initialize(gateways, nodes);
            // Raised for every model change here (add, delete, rename, move, clone), not only for
            // additions.
            GatewayAddedCallback?.Invoke(gatewaySelectedTag, new EventArgs());
            tv_gateways.SelectByTag(gatewaySelectedTag, tv_gateways.Nodes);
        }

        /// <summary>
        /// Shows the gateway panel for a device or the element panel otherwise, then reports the
        /// selected tag; any exception, such as a missing node, is logged and the callback is
        /// skipped.
        /// </summary>
        private void tv_gateways_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                NodeTreeView nodeSelection = nodes[0].FindNodeByTag((string)tv_gateways.SelectedNode.Tag);
                SetConfigurationLevel(nodeSelection.Type);
                if (nodeSelection.IsDevice() == true)
                {
                    SetVisibility(true);
                    Common_classes.IsIrGateway gwFound = gateways.Find(x => x.Id == (string)tv_gateways.SelectedNode.Tag);
                    LoadGatewayInfo(gwFound);
                }   
                else
                {
                    SetVisibility(false);
                    // Passes the TreeNode's Name, not its Text, into the name box.
                    LoadNodeInfo(tv_gateways.SelectedNode.Name);
                    tv_gateways.SelectedNode.Expand();
                }

                GatewaySelectedCallback?.Invoke(tv_gateways.SelectedNode.Tag, new EventArgs());
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Loading ECG params", ex);
            }
        }

        /// <summary>
        /// Only the root level disables delete and clone; every other level enables both. A type
        /// outside these four leaves the buttons as they were.
        /// </summary>
        private void SetConfigurationLevel(NodeType type)
        {
            switch (type)
            {
                case NodeType.LEVEL_0:
                    b_delete.Enabled = false;
                    b_clone.Enabled = false;
                    break;
                case NodeType.LEVEL_1:
                    b_delete.Enabled = true;
                    b_clone.Enabled = true;
                    break;
                case NodeType.LEVEL_2:
                    b_delete.Enabled = true;
                    b_clone.Enabled = true;
                    break;
                case NodeType.LEVEL_3:
                    b_delete.Enabled = true;
                    b_clone.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// Devices cannot have children, so adding is disabled while a device is selected.
        /// </summary>
        private void SetVisibility(bool isDevice)
        {
            p_generalConfig.Visible = isDevice;
            p_generalConfigNode.Visible = !isDevice;
            b_addDevice.Enabled = !isDevice;
        }
        
        private void LoadNodeInfo(string name)
        {
            tb_nodeName.Text = name;
        }

        private void LoadGatewayInfo(Common_classes.IsIrGateway gw)
        {
            tb_configName.Text = gw.GatewayName;
            tb_projectDescription.Text = gw.Description;
        }
        #endregion

        #region Gateway Basic Configuration

        /// <summary>
        /// The name box and description box share the same update logic.
        /// </summary>
        private void tb_configName_Validated(object sender, EventArgs e)
        {
            GatewayConfigChanged(sender, e);
        }

        /// <summary>
        /// Copies both text boxes into the selected gateway and rebuilds only when one differs, so
        /// a Validated event with no edit causes no rebuild.
        /// </summary>
        private void GatewayConfigChanged(object sender, EventArgs e)
        {
            if (tv_gateways.SelectedNode != null)
            {
                Common_classes.IsIrGateway gateway = gateways.Find(x => x.Id == (string)tv_gateways.SelectedNode.Tag);
                if (gateway != null)
                {
                    if (gateway.GatewayName != tb_configName.Text || gateway.Description != tb_projectDescription.Text)
                    {
                        gateway.GatewayName = tb_configName.Text;
                        gateway.Description = tb_projectDescription.Text;
                        this.InitializeAndCallBack();
                    }
                }
            }
        }

        /// <summary>
        /// Renames the selected element in the model and the visible tree; the rebuild then redraws
        /// from the model.
        /// </summary>
        private void NodeChanged(object sender, EventArgs e)
        {
            if (tv_gateways.SelectedNode != null)
            {
                NodeTreeView node = nodes[0].FindNodeByTag((string)tv_gateways.SelectedNode.Tag);
                if (node.Name != tb_nodeName.Text)
                {
                    node.Name = tb_nodeName.Text;
                    tv_gateways.SelectedNode.Text = tb_nodeName.Text;
                    this.InitializeAndCallBack();
                }
            }
        }
        #endregion

        #region TV PROJECT elements
        /// <summary>
        /// The tree is set to owner-draw, but every node is drawn with the default renderer.
        /// </summary>
        private void tv_gateways_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            e.DrawDefault = true;
        }
        
        /// <summary>
        /// Paints the selection with highlight colours so it stays visible when focus leaves the
        /// tree.
        /// </summary>
        private void tv_gateways_Validating(object sender, CancelEventArgs e)
        {
            if (tv_gateways != null && tv_gateways.SelectedNode != null)
            {
                tv_gateways.SelectedNode.BackColor = SystemColors.Highlight;
                tv_gateways.SelectedNode.ForeColor = Color.White;
            }
        }

        private void frmMultiGateway_Load(object sender, EventArgs e)
        {
            tv_gateways.Select();
        }

        /// <summary>
        /// A left-button drag moves the node and a right-button drag copies it; the chosen effect
        /// reaches DragDrop through e.Effect.
        /// </summary>
        private void tv_gateways_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Set the drag node and initiate the DragDrop
            if (e.Button == MouseButtons.Left)
            {
                // Move drag operation
                DoDragDrop(e.Item, DragDropEffects.Move);
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Copy drag operation
                DoDragDrop(e.Item, DragDropEffects.Copy);
            }
        }

        private void tv_gateways_DragEnter(object sender, DragEventArgs e)
        {
            // Set the Drag cursor
            e.Effect = e.AllowedEffect;
        }
       
        /// <summary>
        /// Setting SelectedNode raises AfterSelect, so the panels and GatewaySelectedCallback
        /// follow the cursor during a drag.
        /// </summary>
        private void tv_gateways_DragOver(object sender, DragEventArgs e)
        {
            // Drag node over the tree. Point must be converted to client coordinates
            Point targetPoint = tv_gateways.PointToClient(new Point(e.X, e.Y));
            // Select the node at the mouse position
            tv_gateways.SelectedNode = tv_gateways.GetNodeAt(targetPoint);
        }

        /// <summary>
        /// A drop is allowed only when the dragged node is not the root, its type is greater than
        /// the target's type in the enum order, and the target is neither the node itself nor one
        /// of its descendants.
        /// </summary>
        private void tv_gateways_DragDrop(object sender, DragEventArgs e)
        {
            // Point where the mouse is when the drag event occurs. Convert to client coordinates.
            Point targetPoint = tv_gateways.PointToClient(new Point(e.X, e.Y));
            // Target node, node where we did the drop
            TreeNode targetNode = tv_gateways.GetNodeAt(targetPoint);
            if (targetNode == null)
            {
                return;
            }
            NodeTreeView nodeTarget = nodes[0].FindNodeByTag((string)targetNode.Tag);
            //Node to copy/move
            TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            NodeTreeView nodeDragged = nodes[0].FindNodeByTag((string)draggedNode.Tag);
            if (nodeDragged.Level == 0)
            {
                //Drag&Drop from PROJECT -> NOT ALLOWED
                return;
            }
            else if (nodeDragged.Type == nodeTarget.Type)
            {
                //Mismo nivel : NOT ALLOWED
                return;
            }
            else if (nodeDragged.Type < nodeTarget.Type)
            {
                //Drag&Drop from lower to greater element: NOT ALLOWED
                return;
            }
            else
            {
                // ContainsNode stops a node from being dropped into its own subtree.
                if (!draggedNode.Equals(targetNode) && !ContainsNode(draggedNode, targetNode))
                {
                    // The data model is moved or copied first, then the TreeView nodes. The rebuild
                    // below redraws everything from the model.
                    if (e.Effect == DragDropEffects.Copy)
                    {
                        // Copies are checked against the cap before any change, so a refused copy
                        // leaves both models untouched.
                        if (!ValidateMaxGateways(nodeDragged))
                        {
                            MetroMessageBox.Show(this, QuameTix.Properties.Resources.warning_maxGateways + MAX_GATEWAYS.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        // The copy is made through CloneElement and then moved under the target.
                        this.DragAndDrop(CloneElement(nodeDragged, (string)draggedNode.Tag), nodeTarget);
                    }
                    else
                    {
                        this.DragAndDrop(nodeDragged, nodeTarget);
                    }

                    // These tree edits are followed by the full rebuild below, which redraws from
                    // the model.
                    if (e.Effect == DragDropEffects.Move)
                    {
                        draggedNode.Remove();
                        targetNode.Nodes.Add(draggedNode);
                    }
                    else if (e.Effect == DragDropEffects.Copy)
                    {
                        targetNode.Nodes.Add((TreeNode)draggedNode.Clone());
                    }
                    targetNode.Expand();
                }
                //Actualizar la vista
                this.InitializeAndCallBack();
            }
        }

        /// <summary>
        /// Detaches dragged from its parent, appends it as the last child of target with a new
        /// level and id, then renumbers all ids; a device's gateway Id is updated so the pair stays
        /// linked.
        /// </summary>
        private void DragAndDrop(NodeTreeView dragged, NodeTreeView target)
        {
            if (dragged.IsDevice())
            {
                //Primero cambiar el ID en el nodo drag&drop y luego remover el nodo
                Common_classes.IsIrGateway gateway = gateways.Find(x => x.Id == dragged.Id);

                nodes[0].RemoveNode(dragged);
                dragged.Index = target.Nodes.Count();
                dragged.Level = target.Level + 1;
                // For a target "0-0/1-0" at level 1 with 2 children, the node becomes level 2,
                // index 2 and id "0-0/1-0/2-2" until the renumbering below.
                dragged.Id = target.Id + "/" + dragged.Level.ToString() + "-" + dragged.Index.ToString();

                //This is to associate the node name to the IsIrGateway
                gateway.Id = dragged.Id;
                
                target.Nodes.Add(dragged);
            }
            else
            {
                //Primero remover el nodo y cambiar el id del nodo y luego añadir
                
                nodes[0].RemoveNode(dragged);
                dragged.Index = target.Nodes.Count();
                dragged.Level = target.Level + 1;
                dragged.Id = target.Id + "/" + dragged.Level.ToString() + "-" + dragged.Index.ToString();
                // A moved element carries a subtree whose levels must shift with it.
                dragged.ReorderLevels();
                target.Nodes.Add(dragged);
            }

            //Hay que rehacer todos los identificadores
            nodes[0].ReorderIdNodes(gateways);
        }

        /// <summary>
        /// Returns true when node1 is an ancestor of node2, walking up node2's parents until the
        /// root.
        /// </summary>
        private bool ContainsNode(TreeNode node1, TreeNode node2)
        {
            // Check the parent node of the second node.
            if (node2.Parent == null) return false;
            if (node2.Parent.Equals(node1)) return true;

            // If the parent node is not null or equal to the first node, 
            // call the ContainsNode method recursively using the parent of 
            // the second node.
            return ContainsNode(node1, node2.Parent);
        }

        /// <summary>
        /// Clones the selected node and its gateways if the cap allows, then reselects the new
        /// clone by its id.
        /// </summary>
        private void b_clone_Click(object sender, EventArgs e)
        {
            // Get node selected
            NodeTreeView nodeSelected = nodes[0].FindNodeByTag((string)tv_gateways.SelectedNode.Tag);
            if (ValidateMaxGateways(nodeSelected))
            {
                NodeTreeView nodeCloned = CloneElement(nodeSelected, (string)tv_gateways.SelectedNode.Tag);
                this.InitializeAndCallBack(nodeCloned.Id);
            }
            else
            {
                MetroMessageBox.Show(this, QuameTix.Properties.Resources.warning_maxGateways + MAX_GATEWAYS.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }

        /// <summary>
        /// Clones an element and its gateways, for the clone button and a copy by drag and drop;
        /// tag is the tag of the element's tree node. The caller checks the gateway cap first.
        /// </summary>
        private NodeTreeView CloneElement(NodeTreeView nodeSelected, string tag)
        {
            // Clone the selected node
            NodeTreeView nodeCloned = nodes[0].Clone(nodeSelected.Id);
            // Reorder the Ids of all nodes
            nodes[0].ReorderIdNodes();

            // A device clone gets one gateway copied from the source gateway, found by the source
            // tag, with an empty Serial and a fresh address; an element clone copies the gateways
            // of all its devices through CreateDevicesCloned.
            if (nodeSelected.IsDevice())
            {
                // The clone's id comes from GetLastIdByTag on the source id, after the renumbering
                // above.
                Common_classes.IsIrGateway gateway = new Common_classes.IsIrGateway(gateways.Find(x => x.Id == tag))
                {
                    Id = nodes[0].GetLastIdByTag(nodeSelected.Id),
                    Serial = ""
                };
                if (this.workingMode == IsIrGwWorkingMode.MODBUS)
                {
                    gateway.MbsConfig.GetLastFreeAddress(projectMbs.Gateways);
                }
                else
                {
                    gateway.BacConfig.GetLastFreeAddress(projectBac.Gateways);
                }
                gateways.Add(gateway);
            }
            else
            {
                nodeCloned.CreateDevicesCloned(nodeSelected, gateways, workingMode, projectMbs, projectBac);
            }
            return nodeCloned;
        }

        /// <summary>
        /// Counts the gateways a clone would add, one for a device or every device below an
        /// element, and refuses when the total would exceed the cap. With 127 gateways a device
        /// clone gives 128 and passes, while with 126 gateways an element holding 3 devices gives
        /// 129 and fails.
        /// </summary>
        private bool ValidateMaxGateways(NodeTreeView nodeSelected)
        {
            bool ret = true;
            if (nodeSelected.IsDevice())
            {
                ret = (gateways.Count + 1 > MAX_GATEWAYS) ? false : true;
            }
            else
            {
                ret = (gateways.Count + nodeSelected.GetNumDevices() > MAX_GATEWAYS) ? false : true;
            }
            return ret;
        }
        #endregion
        
        #endregion


    }
}
