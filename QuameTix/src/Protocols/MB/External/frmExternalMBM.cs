/*
 * Edits the Modbus master setup: serial (RTU) nodes, network (TCP) nodes and the devices under
 * each, shown as a two-level tree whose roots hold serial nodes first and network nodes after
 * them. The host must call InitializeInternalProtocol, InitializeDevicesArray, InitializeTreeView
 * and InitializeMedia in that order, because each one reads state the previous one sets. Selecting
 * a tree node fills one of three editor panels that share one screen slot. Control events then
 * save the editor into the working lists and raise an event with a copy of the device or of the
 * list, so the host stays in step. Loading flags, autoCheckNode and the allowCreate latch keep
 * code-driven control changes and repeated presses from counting as user edits. GrayText
 * foreground on a node means it is disabled for selecting, checking and expanding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;

using QuameTix.Properties;
using QuameTix.Projects;
using QuameTix.JalvirixUtils;
using System.Diagnostics.CodeAnalysis;

namespace QuameTix.Protocols.MB.External
{
    /// <summary>
    /// Settings panel for the Modbus master side. The tree's root nodes list the serial (RTU) nodes
    /// first, then the network (TCP) nodes, so a root at tree index i is rtuNodes[i] when i &lt;
    /// rtuNodes.Count, otherwise tcpNodes[i - rtuNodes.Count]. Every handler below relies on that
    /// layout.
    /// </summary>
    public class frmExternalMBM : Form
    {

        /// <summary>
        /// Working lists edited by this form. The hosting project hears of each change through the
        /// events below.
        /// </summary>
        private List<MbmRtuNode> rtuNodes;
        /// <summary>
        /// Each TCP node's Index is kept equal to its position in this list by CreateTCPNode and
        /// DeleteNode. tb_tcpName_Validating relies on that to skip the node being edited.
        /// </summary>
        private List<MbmTcpNode> tcpNodes;

        /// <summary>
        /// Chooses the project type passed to the template dialogs and decides the IsOnlyPortB flag
        /// in InitializeDevicesArray. It is written only by InitializeInternalProtocol.
        /// </summary>
        private Internal_Protocol _internalProtocol;

        /// <summary>
        /// While true, tv_devices_AfterCheck ignores check changes, so check states the code sets
        /// itself are not reported back to the host as user edits.
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<Pending>")]
        public bool autoCheckNode = false;
        /// <summary>
        /// Set while LoadSlaveInformation and LoadRtuInformation handlers fill controls, so the
        /// ValueChanged and TextChanged handlers do not write half-loaded values back into the
        /// model.
        /// </summary>
        private bool rtuInfoLoading = false;
        /// <summary>
        /// Same guard for LoadTCPInformation. Without it, each control assignment there would fire
        /// UpdateTCPNode and save a partly loaded node.
        /// </summary>
        private bool tcpInfoLoading = false;

        /// <summary>
        /// Upper bound on TCP nodes, checked in b_addTCPNode_Click.
        /// </summary>
        private const int MAX_TCPNODES = 5;

        /// <summary>
        /// Raised with the validated control as sender from control_Leave, and from
        /// cb_enablePollRecords_CheckedChanged. Every event of this form is invoked directly,
        /// without a null test, so the host must subscribe to each event it can trigger or the call
        /// throws NullReferenceException.
        /// </summary>
        public event EventHandler UpdateInfo;
        /// <summary>
        /// The sender is the device just appended. MyEventArgs(true) marks the last device of a
        /// batch and false marks the ones before it.
        /// </summary>
        public event EventHandler<MyEventArgs> AddDevice;
        /// <summary>
        /// The sender is the template chosen in the dialog, and the arguments carry the device
        /// built from it.
        /// </summary>
        public event EventHandler<MyEventArgs> AddTemplate;

        /// <summary>
        /// The sender is a copy of the selected device, raised by the export button.
        /// </summary>
        public event EventHandler<MyEventArgs> CreateTemplate;
        /// <summary>
        /// The sender is a copy of the changed device. Single edits pass true, while a check
        /// cascade from a root passes false for every child except the last.
        /// </summary>
        public event EventHandler<MyEventArgs> ModifyDevice;
        /// <summary>
        /// The sender is a copy of the device taken before it was removed from the lists. A bulk
        /// delete passes true only with the last device.
        /// </summary>
        public event EventHandler<MyEventArgs> RemoveDevice;
        /// <summary>
        /// The sender is the new clone, and the arguments carry the final-item flag and the source
        /// device.
        /// </summary>
        public event EventHandler<MyEventArgs> CloneDevice;

        /// <summary>
        /// The sender is a new list built with ToList from tcpNodes, so the host gets the whole TCP
        /// list, not just the edited node.
        /// </summary>
        public event EventHandler ModifyTCPNode;
        /// <summary>
        /// The sender is a new list built with ToList from rtuNodes.
        /// </summary>
        public event EventHandler ModifyRtuNode;
        /// <summary>
        /// The sender is the boxed tcpNodes position of the removed node.
        /// </summary>
        public event EventHandler DeleteTCPNode;
        /// <summary>
        /// The sender is the node just appended to tcpNodes, before its first device exists.
        /// </summary>
        public event EventHandler AddTCPNode;
        /// <summary>
        /// Forwarded unchanged from the poll records button.
        /// </summary>
        public event EventHandler ManagePollRecords;
        /// <summary>
        /// The sender is the boxed media code: 0 for RTU, 1 for TCP, 2 for both.
        /// </summary>
        public event EventHandler ModifyMedia;

        /// <summary>
        /// Runs once when the form loads, after the designer has built every control.
        /// </summary>
        private void frmExternalMBM_Load(object sender, EventArgs e)
        {
            // Tab order is set after the designer built the control tree, so it covers every
            // control added there.
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();
            // Tooltips are chosen only here, so the deadband tooltip variant reflects
            // nb_deadband.Maximum at load time.
            SetCustomTooltips();
            // Reports the form's Name to the analytics helper as the screen shown.
            JalvirixAnalytics.TrackScreen(Name);
        }
        
        /// <summary>
        /// One-shot latch against creating devices twice from a single button press. The Click
        /// handlers clear it, and the KeyUp and MouseClick handlers of the add buttons set it
        /// again.
        /// </summary>
        public bool allowCreate = true;
        //Panels declarations
        private System.Windows.Forms.Panel p_addTemplate;
        /// <summary>
        /// p_addTemplate and p_exportTemplate are both switched by SetTemplatesManagement.
        /// </summary>
        private System.Windows.Forms.Panel p_exportTemplate;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel8;
        /// <summary>
        /// Stacks the device editor sections, so hiding p_devAdvanced for a TCP device lets the
        /// sections below it move up.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// Per-node device limit, checked before every add, clone or template insert. It is also
        /// the upper slave address allowed for RTU devices.
        /// </summary>
        const int MAX_DEVICES_NODE = 254;
        /// <summary>
        /// Counts child check events after a parent check. Reset to -1 on a root check event, then
        /// raised by each child event, so only the last child reports a final update.
        /// </summary>
        private int updateNodeCounter = 0;

        /// <summary>
        /// The designer fills tv_devices with four roots from resources. InitializeTreeView clears
        /// them before the real roots are added.
        /// </summary>
        public frmExternalMBM()
        {
            InitializeComponent();
        }

        private void SetCustomTooltips()
        {
            // The three media radio buttons share one tooltip text.
            tt_mbm.SetToolTip(rb_typeRTU, Properties.Resources.tooltip_mbm_type);
            tt_mbm.SetToolTip(rb_typeTCP, Properties.Resources.tooltip_mbm_type);
            tt_mbm.SetToolTip(rb_typeBoth, Properties.Resources.tooltip_mbm_type);

            // A maximum of 1 gets the first tooltip variant, and any other maximum gets the
            // second. UpdateMaxDeadBand changes this maximum.
            if (nb_deadband.Maximum == 1)
                tt_mbm.SetToolTip(nb_deadband,Properties.Resources.tooltip_nb_deadband);
            else
                tt_mbm.SetToolTip(nb_deadband,Properties.Resources.tooltip_nb_deadbandNoBoolean);

            tt_mbm.SetToolTip(cb_baudrate, Properties.Resources.tooltip_mbm_cb_baudrate);
            tt_mbm.SetToolTip(cb_dataType, Properties.Resources.tooltip_mbm_cb_dataType);
            tt_mbm.SetToolTip(nb_timeInterFrame, Properties.Resources.tooltip_mbm_tb_interframe);
            tt_mbm.SetToolTip(nb_RTUdevToAdd, Properties.Resources.tooltip_mbm_nb_RTUdevToAdd);
            tt_mbm.SetToolTip(b_templateRTU, Properties.Resources.tooltip_mbm_b_templateRTU);
            tt_mbm.SetToolTip(cb_addReadSignal, Resources.tt_mbm_cb_addReadSignal);

            tt_mbm.SetToolTip(tb_tcpName, Properties.Resources.tooltip_mbm_tb_tcpName);
            tt_mbm.SetToolTip(tb_tcpIP, Properties.Resources.tooltip_mbm_tb_tcpIP);
            tt_mbm.SetToolTip(nb_tcpPort, Properties.Resources.tooltip_mbm_nb_tcpPort);
            tt_mbm.SetToolTip(nb_TCPdevToAdd, Properties.Resources.tooltip_mbm_nb_TCPdevToAdd);
            tt_mbm.SetToolTip(nb_tcpTimeInterFrame, Resources.tt_mbm_nb_tcpTimeInterFrame);
            tt_mbm.SetToolTip(nb_tcpRetryTimeout, Resources.tt_mbm_nb_tcpRetryTimeout);
            tt_mbm.SetToolTip(nb_tcpConnTimeout, Resources.tt_mbm_nb_tcpConnTimeout);
            tt_mbm.SetToolTip(nb_tcpTimeInterFrameSlave, Resources.tt_mbm_nb_tcpTimeInterFrameSlave);
            tt_mbm.SetToolTip(nb_tcpRxTimeout, Resources.tt_mbm_nb_tcpRxTimeout);
            tt_mbm.SetToolTip(b_addTCPNode, Properties.Resources.tooltip_mbm_b_addTCPNode);
            tt_mbm.SetToolTip(b_deleteTCPNode, Properties.Resources.tooltip_mbm_b_deleteTCPNode);
            // The TCP template button uses the same tooltip text as the RTU template button.
            tt_mbm.SetToolTip(b_templateTCP, Properties.Resources.tooltip_mbm_b_templateRTU);

            tt_mbm.SetToolTip(tb_devName, Properties.Resources.tooltip_mbm_tb_devName);
            tt_mbm.SetToolTip(nb_devIndex, Properties.Resources.tooltip_mbm_nb_devIndex);
            tt_mbm.SetToolTip(b_deviceDelete, Properties.Resources.tooltip_mbm_b_deviceDelete);
            tt_mbm.SetToolTip(nb_devTimeout, Properties.Resources.tooltip_mbm_nb_devTimeout);
            tt_mbm.SetToolTip(b_devExportTemplate, Properties.Resources.tooltip_mbm_b_devExportTemplate);
            tt_mbm.SetToolTip(b_devClone, Properties.Resources.tooltip_mbm_b_devClone);
            tt_mbm.SetToolTip(cb_baseRegister, Properties.Resources.tooltip_mbm_cb_regBase);
            // b_deviceDelete is assigned twice. The last assignment wins.
            tt_mbm.SetToolTip(b_deviceDelete, Properties.Resources.tooltip_mbm_b_deviceDelete);

            // The poll records checkbox and button each get their own text.
            tt_mbm.SetToolTip(cb_enablePollRecords, Properties.Resources.tooltip_mbm_cb_enablePollRecords);
            tt_mbm.SetToolTip(b_pollRecords, Properties.Resources.tooltip_mbm_b_pollRecords);
        }

        /// <summary>
        /// Rebuilds both working lists from the host's lists through the node constructors that
        /// take a source node. For the KNX internal protocol, every RTU node is flagged
        /// IsOnlyPortB. _internalProtocol must already be set through InitializeInternalProtocol,
        /// or the flag is computed from its default value.
        /// </summary>
        internal void InitializeDevicesArray(List<MbmRtuNode> _rtuNodes, List<MbmTcpNode> _tcpNodes)
        {
            // New list objects, so adding or removing nodes in this form does not change the
            // host's lists.
            rtuNodes = new List<MbmRtuNode>();
            tcpNodes = new List<MbmTcpNode>();

            foreach (MbmRtuNode nodeItem in _rtuNodes)
            {
                // IsOnlyPortB is set in an object initializer, so it overrides whatever value the
                // constructor gave it.
                rtuNodes.Add(new MbmRtuNode(nodeItem) { IsOnlyPortB  = _internalProtocol == Internal_Protocol.KNX});
            }

            // TCP nodes get no flag and are rebuilt in their original order, which keeps list
            // position equal to their Index.
            foreach (MbmTcpNode nodeItem in _tcpNodes)
            {
                tcpNodes.Add(new MbmTcpNode(nodeItem));
            }
        }
        /// <summary>
        /// Populates the TreeView with the configured devices. This method is called when a project is loaded. The descriptions for the devices
        /// are collected from the devices vector of the node
        /// </summary>
        internal void InitializeTreeView()
        {
            // Clearing first drops the designer's placeholder roots and any earlier tree, so tree
            // root index equals list position again.
            tv_devices.Nodes.Clear();

            foreach (MbmRtuNode nodeItem in rtuNodes)
            {
                // The root is given its own list position, found with IndexOf.
                TreeNode currentTCPTn = nodeItem.GetNodeTreeNode(rtuNodes.IndexOf(nodeItem));

                foreach (MbmDevice device in nodeItem.ContainedDevices)
                {
                    // The device's initial Checked value comes from GetDeviceTreeNode and is then
                    // pushed into the tri-state view below.
                    TreeNode tempTn = device.GetDeviceTreeNode();
                    currentTCPTn.Nodes.Add(tempTn);
                    // The check state is pushed through SetChecked so the tri-state view updates
                    // the parent's mixed state as well as the plain Checked flag.
                    if (tempTn.Checked)
                    {
                        tv_devices.SetChecked(tempTn, TriStateTreeView.CheckState.Checked);
                    }
                    else
                    {
                        tv_devices.SetChecked(tempTn, TriStateTreeView.CheckState.Unchecked);
                    }
                }
                // The root joins the tree only after all of its devices are attached to it.
                tv_devices.Nodes.Add(currentTCPTn);
            }

            // TCP roots are appended after all RTU roots, which keeps the offset rule of the
            // class.
            foreach (MbmTcpNode nodeItem in tcpNodes)
            {
                // TCP roots use their own label builder, GetTCPNodeTreeNode, rather than the RTU
                // one.
                TreeNode currentTCPTn = nodeItem.GetTCPNodeTreeNode();

                foreach (MbmDevice device in nodeItem.ContainedDevices)
                {
                    TreeNode tempTn = device.GetDeviceTreeNode();
                    currentTCPTn.Nodes.Add(tempTn);
                    if (tempTn.Checked)
                    {
                        tv_devices.SetChecked(tempTn, TriStateTreeView.CheckState.Checked);
                    }
                    else
                    {
                        tv_devices.SetChecked(tempTn, TriStateTreeView.CheckState.Unchecked);
                    }
                }
                tv_devices.Nodes.Add(currentTCPTn);
            }
        }
        /// <summary>
        /// Initializes the form depending on which media has been selected, either RTU, TCP or both.
        /// </summary>
        /// <param name="media">0 for RTU, 1 for TCP and 2 for both RTU and TCP</param>
        internal void InitializeMedia(int media)
        {
            // Any media value other than 0, 1 or 2 leaves the form as it is.
            switch (media)
            {
                // RTU only: TCP roots are grayed and collapsed, RTU roots are shown and expanded,
                // and the first root is selected. Requires at least one root in the tree.
                case 0:
                    // Setting Checked from code raises rb_typeRTU_CheckedChanged, which does
                    // nothing unless the cursor happens to be over that button.
                    rb_typeRTU.Checked = true;
                    l_devicestitle.Text = Resources.l_devices_RTU;
                    foreach (TreeNode loopNode in tv_devices.Nodes)
                    {
                        if (loopNode.Index >= rtuNodes.Count)
                        {
                            loopNode.ForeColor = System.Drawing.SystemColors.GrayText;
                            loopNode.Collapse();
                        }
                    }
                    // Adding and deleting TCP nodes is hidden while only RTU is active.
                    b_addTCPNode.Visible = false;
                    b_deleteTCPNode.Visible = false;

                    foreach (TreeNode loopNode in tv_devices.Nodes)
                    {
                        if (loopNode.Index < rtuNodes.Count)
                        {
                            loopNode.ForeColor = System.Drawing.Color.Black;
                            loopNode.Expand();
                        }
                    }
                    // Root 0 was just made black, so tv_devices_BeforeSelect lets the selection
                    // through. With no roots at all this line throws.
                    tv_devices.SelectedNode = tv_devices.Nodes[0];
                    break;

                // TCP only: the opposite of case 0. Selection is cleared so no grayed RTU root
                // stays selected.
                case 1:
                    // TCP only: title and visibility follow the TCP choice, and the radio button
                    // is set last.
                    l_devicestitle.Text = Resources.l_devices_TCP;
                    foreach (TreeNode loopNode in tv_devices.Nodes)
                    {
                        if (loopNode.Index >= rtuNodes.Count)
                        {
                            loopNode.ForeColor = System.Drawing.Color.Black;
                            loopNode.Expand();
                        }
                    }
                    foreach (TreeNode loopNode in tv_devices.Nodes)
                    {
                        if (loopNode.Index < rtuNodes.Count)
                        {
                            loopNode.ForeColor = System.Drawing.SystemColors.GrayText;
                            loopNode.Collapse();
                        }
                    }
                    b_addTCPNode.Visible = true;
                    b_deleteTCPNode.Visible = true;
                    // This needs at least one root. It grays and collapses root 0 whichever bus
                    // that root belongs to.
                    tv_devices.Nodes[0].ForeColor = System.Drawing.SystemColors.GrayText;
                    tv_devices.Nodes[0].Collapse();
                    tv_devices.SelectedNode = null;

                    // Setting Checked last means the tree is already arranged when the radio's
                    // handler runs, and that handler ignores changes made from code.
                    rb_typeTCP.Checked = true;
                    break;

                // Both: every root is shown in black, which enables all of them again.
                case 2:
                    l_devicestitle.Text = Resources.l_devices_BOTH;
                    foreach (TreeNode node in tv_devices.Nodes)
                    {
                        // Only colors change here; every root keeps its current expanded or
                        // collapsed state.
                        node.ForeColor = System.Drawing.Color.Black;
                    }
                    b_addTCPNode.Visible = true;
                    b_deleteTCPNode.Visible = true;
                    rb_typeBoth.Checked = true;
                    break;

            }
        }

        /// <summary>
        /// Must run before InitializeDevicesArray, so the KNX flag is computed from this value, and
        /// before either template button is used.
        /// </summary>
        internal void InitializeInternalProtocol(Internal_Protocol internalProtocol)
        {
            _internalProtocol = internalProtocol;
        }

        /// <summary>
        /// tv_devices uses OwnerDrawAll, and DrawDefault = true hands each node back to the system
        /// renderer.
        /// </summary>
        private void tv_devices_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// Disables every device on the second RTU node and unchecks its root. Requires at least
        /// two RTU nodes and tree root 1 to be that node.
        /// </summary>
        internal void DisableRtuPortB()
        {
            // The model's devices are disabled before the view is touched, so any AfterCheck
            // raised by the uncheck copies devices that already carry Enabled false.
            foreach (MbmDevice item in rtuNodes[1].ContainedDevices)
            {
                item.Enabled = false;
            }
            // The root is unchecked through the tri-state view so its checkbox and tri-state
            // display agree.
            tv_devices.SetChecked(tv_devices.Nodes[1], TriStateTreeView.CheckState.Unchecked);
        }

        /// <summary>
        /// A selection of several nodes shows only the bulk-delete panel, and only when every
        /// selected node is a device (has a parent). A single selection routes to the node or
        /// device editor by tree level and root index. Any exception in here is swallowed.
        /// </summary>
        private void tv_devices_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // SelectedNodes is the tri-state view's multi-selection list, and more than one
                // entry means a multi-selection.
                if (tv_devices.SelectedNodes.Count > 1)
                {
                    p_slaveInfo.Visible = false;
                    p_devDeleteMultiple.Visible = false;

                    // Exists with Parent == null finds any root in the selection, so a mix of
                    // roots and devices leaves both panels hidden.
                    if (tv_devices.SelectedNodes.Exists(x => x.Parent == null) == false)
                    {
                        // The bulk panel takes p_rtuConfig's location, the shared slot every
                        // editor panel is moved to.
                        p_devDeleteMultiple.Location = p_rtuConfig.Location;
                        p_devDeleteMultiple.Visible = true;
                    }
                }
                else
                {
                    p_devDeleteMultiple.Visible = false;
                    TreeNode selectedNode = tv_devices.SelectedNode;
                    // Only levels 0 and 1 exist in this tree. A null SelectedNode throws here and
                    // the catch below absorbs it.
                    switch (tv_devices.SelectedNode.Level)
                    {
                        case (0):

                            if (selectedNode.Index<rtuNodes.Count)
                                LoadRtuInformation(selectedNode);
                            else if (selectedNode.Index >= rtuNodes.Count)
                                LoadTCPInformation(selectedNode);
                            break;

                        case (1):
                            // Level 1 is always a device under a root, so LoadSlaveInformation can
                            // read Parent safely.
                            LoadSlaveInformation(selectedNode);
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the serial editor from the RTU node at the same tree index.
        /// </summary>
        private void LoadRtuInformation(TreeNode selectedNode)
        {
            // The caller tests the same range, so a direct call with a TCP root does nothing.
            if (selectedNode.Index < rtuNodes.Count)
            {
                p_rtuConfig.Visible = true;
                p_tcpConfig.Visible = false;
                p_slaveInfo.Visible = false;
                // The TCP node delete button is disabled whenever an RTU root is shown.
                b_deleteTCPNode.Enabled = false;
                p_devDeleteMultiple.Visible = false;

                // The selected root's tree index is also its rtuNodes position.
                MbmRtuNode rtuItem = rtuNodes[selectedNode.Index];
                // Filling these controls triggers no save, because each control here saves only on
                // its Validated event or has an empty change handler.
                cb_baudrate.Text = rtuItem.BaudRate.ToString();
                cb_dataBits.Text = rtuItem.DataBits.ToString();
                // Parity is stored as the position of the cb_parity item and loaded back the same
                // way.
                cb_parity.SelectedIndex = rtuItem.Parity;
                cb_stopBits.Text = rtuItem.StopBits.ToString();
                nb_timeInterFrame.Value = rtuItem.TimeInterFrame;
                cb_addReadSignal.Checked = rtuItem.PollEnableReadSignal;
                cb_pollAfterWrite.Checked = rtuItem.PollAfterWrite;

                // Maps the stored framing onto the four cb_dataType entries, the same table
                // SaveThisRtuNode uses in reverse. With 8 data bits: parity 0 and 1 stop bit gives
                // 0, parity 2 and 1 stop gives 1, parity 1 and 1 stop gives 2, parity 0 and 2
                // stops gives 3. Any other combination leaves the previous selection unchanged.
                if (rtuItem.DataBits == 8 && rtuItem.Parity == 0 && rtuItem.StopBits == 1)
                    cb_dataType.SelectedIndex = 0;
                else if (rtuItem.DataBits == 8 && rtuItem.Parity == 2 && rtuItem.StopBits == 1)
                    cb_dataType.SelectedIndex = 1;
                else if (rtuItem.DataBits == 8 && rtuItem.Parity == 1 && rtuItem.StopBits == 1)
                    cb_dataType.SelectedIndex = 2;
                else if (rtuItem.DataBits == 8 && rtuItem.Parity == 0 && rtuItem.StopBits == 2)
                    cb_dataType.SelectedIndex = 3;
            }
        }

        /// <summary>
        /// Fills the TCP editor. The tree index is shifted down by rtuNodes.Count, so for example
        /// with 2 RTU nodes the tree root 3 is tcpNodes[1].
        /// </summary>
        private void LoadTCPInformation(TreeNode selectedNode)
        {
            // Covers the whole fill, because tb_tcpName's TextChanged and the port and timeout
            // boxes' ValueChanged would each call a save handler.
            tcpInfoLoading = true;
            p_tcpConfig.Visible = true;
            p_rtuConfig.Visible = false;
            p_slaveInfo.Visible = false;
            p_devDeleteMultiple.Visible = false;

            // Each editor panel is moved onto p_rtuConfig's location, so all three editors occupy
            // one slot.
            p_tcpConfig.Location = p_rtuConfig.Location;
            // Only a loaded TCP root enables the node delete button, which is disabled by the
            // other loaders.
            b_deleteTCPNode.Enabled = true;

            // The list position is recomputed for each field from the same selected root. tb_tcpIP
            // saves only on Validated, so this assignment does not reach SaveThisTCPNode.
            tb_tcpIP.Text = tcpNodes[selectedNode.Index - rtuNodes.Count].IPAddress.ToString();
            tb_tcpName.Text = tcpNodes[selectedNode.Index - rtuNodes.Count].Description;
            nb_tcpPort.Value = tcpNodes[selectedNode.Index - rtuNodes.Count].Port;
            nb_tcpTimeInterFrameSlave.Value = tcpNodes[selectedNode.Index - rtuNodes.Count].TimeInterFrameOnSlvChg;
            nb_tcpRetryTimeout.Value = tcpNodes[selectedNode.Index - rtuNodes.Count].TimeoutRetry;
            nb_tcpConnTimeout.Value = tcpNodes[selectedNode.Index - rtuNodes.Count].TimeoutConn;
            nb_tcpRxTimeout.Value = tcpNodes[selectedNode.Index - rtuNodes.Count].TimeoutRx;
            nb_tcpTimeInterFrame.Value = tcpNodes[selectedNode.Index - rtuNodes.Count].TimeInterFrame;
            // If a line above throws, this reset is skipped and the flag stays set until a later
            // load completes.
            tcpInfoLoading = false;
        }

        /// <summary>
        /// Fills the device editor. The address range depends on the bus: RTU devices allow 1..254
        /// and show the timeout panel, while TCP devices allow 0..255 and hide it. Minimum and
        /// Maximum are set before Value so the stored address is not clamped to the other bus's
        /// range.
        /// </summary>
        private void LoadSlaveInformation(TreeNode selectedNode)
        {
            // Without this flag, the first assignment below would fire UpdateThisDevice and write
            // the previous device's remaining editor fields into this device.
            rtuInfoLoading = true;
            p_rtuConfig.Visible = false;
            p_tcpConfig.Visible = false;
            p_slaveInfo.Visible = true;
            p_devDeleteMultiple.Visible = false;

            p_slaveInfo.Location = p_rtuConfig.Location;
            // A device is shown, so the TCP node delete button is disabled.
            b_deleteTCPNode.Enabled = false;

            // The parent's index is the combined root index, so values below rtuNodes.Count mean
            // an RTU device.
            int tmpIndex = selectedNode.Parent.Index;

            if (tmpIndex < rtuNodes.Count)
            {
                // The tooltip resource takes the allowed address range as its two format
                // arguments.
                tt_mbm.SetToolTip(nb_devIndex, string.Format(Properties.Resources.tooltip_mbm_nb_devIndex, "1", "254"));

                nb_devIndex.Minimum = 1;
                nb_devIndex.Maximum = MAX_DEVICES_NODE;

                // Timeout is edited only for RTU devices, so the advanced section is shown here
                // and hidden in the TCP branch.
                p_devAdvanced.Visible = true;
                // l_devID keeps the device position. UpdateThisDevice reads it back to find which
                // device to save.
                l_devID.Text = selectedNode.Index.ToString();
                // l_devID is written before the first text assignment, so any save that slips
                // through targets the right position.
                tb_devName.Text = rtuNodes[tmpIndex].ContainedDevices[selectedNode.Index].Name;
                tb_devManufacturer.Text = rtuNodes[tmpIndex].ContainedDevices[selectedNode.Index].Manufacturer;
                nb_devIndex.Value = rtuNodes[tmpIndex].ContainedDevices[selectedNode.Index].SlaveIndex;
                nb_devTimeout.Value = rtuNodes[tmpIndex].ContainedDevices[selectedNode.Index].Timeout;                
                // Base maps to the combo by its integer value, so the two combo items must stay in
                // the enum's order. SaveThisDevice casts back the same way.
                cb_baseRegister.SelectedIndex = (int)rtuNodes[tmpIndex].ContainedDevices[selectedNode.Index].Base;
            }
            else
            {
                tt_mbm.SetToolTip(nb_devIndex, string.Format(Properties.Resources.tooltip_mbm_nb_devIndex,"0","255"));

                p_devAdvanced.Visible = false;

                nb_devIndex.Minimum = 0;
                nb_devIndex.Maximum = 255;

                // The device is read once and reused for the fields below.
                MbmDevice device = tcpNodes[tmpIndex - rtuNodes.Count].ContainedDevices[selectedNode.Index];

                // l_devID gets the device's list position, found by searching the list for it.
                l_devID.Text = tcpNodes[tmpIndex - rtuNodes.Count].ContainedDevices.IndexOf(device).ToString();
                tb_devName.Text = device.Name;
                tb_devManufacturer.Text = device.Manufacturer;
                nb_devIndex.Value = device.SlaveIndex;
                cb_baseRegister.SelectedIndex = (int)tcpNodes[tmpIndex - rtuNodes.Count].ContainedDevices[selectedNode.Index].Base;
            }
            // Cleared only after every control has its value, so later edits save normally.
            rtuInfoLoading = false;
        }

        /// <summary>
        /// Removes the device at device.Index and shifts later devices down by one, keeping Index
        /// equal to the list position. For example, removing index 1 from [0,1,2,3] leaves [0,1,2].
        /// device.NodeIndex is the combined tree index, so TCP devices are offset by
        /// rtuNodes.Count.
        /// </summary>
        private void RemoveSlave(MbmDevice device)
        {
            if (device.NodeIndex < rtuNodes.Count)
            {
                // RemoveAt uses device.Index as the list position, which holds only while every
                // Index equals its list position.
                rtuNodes[device.NodeIndex].ContainedDevices.RemoveAt(device.Index);

                for (int i = 0; i < rtuNodes[device.NodeIndex].ContainedDevices.Count; i++)
                {
                    if (rtuNodes[device.NodeIndex].ContainedDevices[i].Index > device.Index)
                        rtuNodes[device.NodeIndex].ContainedDevices[i].Index--;
                }
            }
            else
            {
                // The combined index is turned back into a list position. For example, NodeIndex 3
                // with 2 RTU nodes is tcpNodes[1].
                int realNodeIndex = device.NodeIndex - rtuNodes.Count;
                tcpNodes[realNodeIndex].ContainedDevices.RemoveAt(device.Index);

                for (int i = 0; i < tcpNodes[realNodeIndex].ContainedDevices.Count; i++)
                {
                    if (tcpNodes[realNodeIndex].ContainedDevices[i].Index > device.Index)
                        tcpNodes[realNodeIndex].ContainedDevices[i].Index--;
                }
            }
        }

        /// <summary>
        /// Appends a new disabled RTU device at the end of the node, using the first free address
        /// from 1 and a free default name. Non-empty name and manufacturer arguments override the
        /// defaults, and clones use this to copy them.
        /// </summary>
        private void CreateRTUSlave(int nodeIndex, string name = "", string manufacturer = "")
        {
            MbmDevice device = new MbmDevice();
            // The count before Add becomes the device's future position. For example, with 3
            // devices the new one gets Index 3.
            device.Index = rtuNodes[nodeIndex].ContainedDevices.Count;
            device.Enabled = false;
            device.SlaveIndex = IntesisMb.GetFirstFreeAddress(rtuNodes[nodeIndex].ContainedDevices, 1);
            // The default name is built from the chosen address, so the address has to be picked
            // first.
            device.Name = IntesisMb.GetFirstFreeDeviceName("Device", rtuNodes[nodeIndex].ContainedDevices, device.SlaveIndex);
            // A new device always starts with timeout 1000, whatever nb_devTimeout shows.
            device.Timeout = 1000;
            device.NodeIndex = nodeIndex;
            device.ErrExternalID = -1;
            // The manufacturer starts empty, and only a non-empty argument replaces it below.
            device.Manufacturer = "";

            // The generated name is replaced by the argument exactly as given.
            if (name != "")
                device.Name = name;

            if (manufacturer != "")
                device.Manufacturer = manufacturer;

            // Appended last, which matches the Index set above.
            rtuNodes[nodeIndex].ContainedDevices.Add(device);
        }

        /// <summary>
        /// TCP counterpart of CreateRTUSlave. NodeIndex is stored as the combined tree index (node
        /// index + rtuNodes.Count) so RemoveSlave and DeleteNode can route it.
        /// </summary>
        private void CreateTCPSlave(int nodeIndex, string name = "", string manufacturer="")
        {
            MbmDevice device = new MbmDevice();
            // Index is the count before Add, the same rule as the RTU version.
            device.Index = tcpNodes[nodeIndex].ContainedDevices.Count;
            device.Enabled = false;
            // New TCP devices also start searching for a free address at 1, although the device
            // editor allows 0 for TCP.
            device.SlaveIndex = IntesisMb.GetFirstFreeAddress(tcpNodes[nodeIndex].ContainedDevices, 1);
            device.Name = IntesisMb.GetFirstFreeDeviceName("Device", tcpNodes[nodeIndex].ContainedDevices, device.SlaveIndex);
            device.Timeout = 1000;
            device.NodeIndex = nodeIndex + rtuNodes.Count;
            device.ErrExternalID = -1;
            device.Manufacturer = "";
            
            if (name != "" && name != "")
                device.Name = name;

            if (manufacturer != "")
                device.Manufacturer = manufacturer;

            // The device's tree node is added by the caller after this returns.
            tcpNodes[nodeIndex].ContainedDevices.Add(device);           
        }

        /// <summary>
        /// Appends a TCP node with default settings: port 502, connection timeout 10000, retry and
        /// receive timeouts 5000, inter-frame times 100 and 10. Its Index equals its position in
        /// tcpNodes.
        /// </summary>
        private void CreateTCPNode()
        {
            MbmTcpNode node = new MbmTcpNode();
            // The node starts with an empty device list, and b_addTCPNode_Click adds its first
            // device right afterwards.
            node.ContainedDevices = new List<MbmDevice>();
            // Description comes from GetFirstFreeTCPNodeName with the base "Node", so new nodes
            // get names the helper treats as free.
            node.Description = IntesisMb.GetFirstFreeTCPNodeName("Node", tcpNodes,0);
            node.Index = tcpNodes.Count;
            // GetMyIP always returns the same fixed address, so every new node starts with it.
            node.IPAddress = GetMyIP();
            node.Port = 502;
            node.TimeInterFrameOnSlvChg = 100;
            node.TimeoutRetry = 5000;
            node.TimeoutConn = 10000;
            node.TimeoutRx = 5000;
            node.TimeInterFrame = 10;
            tcpNodes.Add(node);
        }

        /// <summary>
        /// Wired to the Validated event of the deadband box, the three media radios and the stop
        /// bits, parity and data bits combos. It forwards each one as UpdateInfo with the control
        /// as sender.
        /// </summary>
        private void control_Leave(object sender, EventArgs e)
        {
            UpdateInfo(sender,e);
        }

        /// <summary>
        /// Saves the device editor into the model, then sends the host a copy of the device and
        /// refreshes its tree label. Skipped while the editor is loading and when a root node is
        /// selected.
        /// </summary>
        private void UpdateThisDevice(object sender, EventArgs e)
        {
            if (rtuInfoLoading) return;
            if (tv_devices.SelectedNode.Parent == null) return;

            // The combined root index is passed unchanged to SaveThisDevice and
            // UpdateDevicesTreeView, which each split RTU from TCP themselves.
            int parentNodeIndex = tv_devices.SelectedNode.Parent.Index;

            // The device position comes from l_devID, which LoadSlaveInformation set when the
            // device was shown.
            SaveThisDevice(Convert.ToInt32(l_devID.Text), parentNodeIndex);

            MbmDevice dev;

            // The copy is taken after saving, so the host receives the values just written.
            if (tv_devices.SelectedNode.Parent.Index < rtuNodes.Count)
                dev = new MbmDevice(rtuNodes[tv_devices.SelectedNode.Parent.Index].ContainedDevices[tv_devices.SelectedNode.Index]);
            else
                dev = new MbmDevice(tcpNodes[tv_devices.SelectedNode.Parent.Index - rtuNodes.Count].ContainedDevices[tv_devices.SelectedNode.Index]);

            // The host receives the copy, not the stored object, and true as the final flag.
            ModifyDevice(dev, new MyEventArgs(true));

            // The label is refreshed last, from the model that now holds the saved values.
            UpdateDevicesTreeView(Convert.ToInt32(l_devID.Text), parentNodeIndex);
        }

        /// <summary>
        /// Saves the TCP editor. The host is told, and the label redrawn, only when SaveThisTCPNode
        /// reports that a parameter actually changed.
        /// </summary>
        private void UpdateTCPNode(object sender, EventArgs e)
        {
            // Returns at once during LoadTCPInformation, which fills the name and port controls
            // wired here.
            if (tcpInfoLoading) return;

            // Expects a TCP root selected, so the selected index minus rtuNodes.Count is a
            // tcpNodes position.
            if (SaveThisTCPNode(Convert.ToInt32(tv_devices.SelectedNode.Index - rtuNodes.Count)))
            {
                // The host gets the full TCP list, not only the changed node.
                ModifyTCPNode(tcpNodes.ToList<MbmTcpNode>(), e);
                // The combined tree index is passed, and UpdateTCPNodesTreeView subtracts
                // rtuNodes.Count itself.
                UpdateTCPNodesTreeView(tv_devices.SelectedNode.Index);
            }
        }

        /// <summary>
        /// Saves the serial editor and always reports the full RTU node list to the host.
        /// </summary>
        private void UpdateRtuNode(object sender, EventArgs e)
        {
            // Wired to Validated of the baud rate, inter-frame, data type and both poll
            // checkboxes. The selected index is used directly as the rtuNodes position, so an RTU
            // root must be selected.
            if (rtuInfoLoading) return;
                SaveThisRtuNode(Convert.ToInt32(tv_devices.SelectedNode.Index));

                ModifyRtuNode(rtuNodes.ToList<MbmRtuNode>(), e);
                // The RTU root label is rebuilt from the saved node.
                UpdateRtuNodesTreeView(tv_devices.SelectedNode.Index);
        }

        /// <summary>
        /// Same as UpdateTCPNode without redrawing the tree label, for fields the label does not
        /// show.
        /// </summary>
        private void UpdateTCPNodeNoRefresh(object sender, EventArgs e)
        {
            // Wired to the five advanced timing boxes. Name, port and address go through
            // UpdateTCPNode because the root label shows them.
            if (tcpInfoLoading) return;
            if (SaveThisTCPNode(Convert.ToInt32(tv_devices.SelectedNode.Index - rtuNodes.Count)))
            {
                ModifyTCPNode(tcpNodes.ToList<MbmTcpNode>(), e);
            }
        }

        /// <summary>
        /// autoCheckNode is raised around the Checked assignment so tv_devices_AfterCheck does not
        /// report this refresh as a user change.
        /// </summary>
        private void UpdateDevicesTreeView(int index, int parentNodeIndex)
        {
            autoCheckNode = true;

            if (parentNodeIndex < rtuNodes.Count)
            {
                MbmRtuNode rtuItem = rtuNodes[parentNodeIndex];
                // The label is the name followed by the address in parentheses, for example "Pump
                // (12)".
                tv_devices.Nodes[parentNodeIndex].Nodes[index].Text = rtuItem.ContainedDevices[index].Name + " (" + rtuItem.ContainedDevices[index].SlaveIndex.ToString() + ")";
                // Writing Checked raises AfterCheck, and the flag set above makes that handler
                // ignore it.
                tv_devices.Nodes[parentNodeIndex].Nodes[index].Checked = rtuItem.ContainedDevices[index].Enabled;
            }
            else
            {
                // The combined parent index is turned back into a tcpNodes position for the TCP
                // branch.
                MbmTcpNode tcpItem = tcpNodes[parentNodeIndex - rtuNodes.Count];
                tv_devices.Nodes[parentNodeIndex].Nodes[index].Text = tcpItem.ContainedDevices[index].Name + " (" + tcpItem.ContainedDevices[index].SlaveIndex.ToString() + ")";
                tv_devices.Nodes[parentNodeIndex].Nodes[index].Checked = tcpItem.ContainedDevices[index].Enabled;
            }
            autoCheckNode = false;
        }

        /// <summary>
        /// Label is the description, cut to 10 characters plus "..." when longer, followed by
        /// address and port. For example, "Node_Boiler1" at port 502 becomes "Node_Boile...
        /// (ip:502)".
        /// </summary>
        private void UpdateTCPNodesTreeView(int index)
        {
            int realIndex = index - rtuNodes.Count;

            string tempDescr = tcpNodes[realIndex].Description;

            if (tempDescr.Length > 10)
            {
                tempDescr = tempDescr.Substring(0, 10) + "...";
            }

            tv_devices.Nodes[index].Text = tempDescr + " (" + tcpNodes[realIndex].IPAddress.ToString() + ":" + tcpNodes[realIndex].Port.ToString() + ")";
        }

        /// <summary>
        /// The label is "RTU " followed by GetNodeDescription for the same index, which is both the
        /// tree index and the list position of an RTU root.
        /// </summary>
        private void UpdateRtuNodesTreeView(int index)
        {
            int realIndex = index;
            tv_devices.Nodes[index].Text = "RTU " + rtuNodes[realIndex].GetNodeDescription(index);
        }

        /// <summary>
        /// Writes the device editor into the stored device in place, whereas tv_devices_AfterCheck
        /// replaces the device with a modified copy.
        /// </summary>
        private void SaveThisDevice(int index, int parentNodeIndex)
        {
            if (parentNodeIndex < rtuNodes.Count)
            {
                rtuNodes[parentNodeIndex].ContainedDevices[index].Name = tb_devName.Text;
                rtuNodes[parentNodeIndex].ContainedDevices[index].Manufacturer = tb_devManufacturer.Text;
                rtuNodes[parentNodeIndex].ContainedDevices[index].SlaveIndex = (int)nb_devIndex.Value;
                // Cast back from the combo position, the reverse of the mapping in
                // LoadSlaveInformation.
                rtuNodes[parentNodeIndex].ContainedDevices[index].Base = (ModbusBase)cb_baseRegister.SelectedIndex;
                // The timeout box is saved for devices on both buses.
                rtuNodes[parentNodeIndex].ContainedDevices[index].Timeout = (int)nb_devTimeout.Value;
            }
            else
            {
                // Same field set as the RTU branch, after the combined index is turned into a
                // tcpNodes position.
                int realParentIndex = parentNodeIndex - rtuNodes.Count;
                tcpNodes[realParentIndex].ContainedDevices[index].Name = tb_devName.Text;
                tcpNodes[realParentIndex].ContainedDevices[index].Manufacturer = tb_devManufacturer.Text;
                tcpNodes[realParentIndex].ContainedDevices[index].SlaveIndex = (int)nb_devIndex.Value;
                tcpNodes[realParentIndex].ContainedDevices[index].Base = (ModbusBase)cb_baseRegister.SelectedIndex;
                tcpNodes[realParentIndex].ContainedDevices[index].Timeout = (int)nb_devTimeout.Value;
            }
        }

        /// <summary>
        /// Builds an edited copy of the node, compares it with the stored one, and then replaces
        /// the stored node. Returns true only when a parameter differs. IPAddress.Parse throws on
        /// text that is not an address.
        /// </summary>
        private bool SaveThisTCPNode(int index)
        {
            MbmTcpNode newTcpNode = new MbmTcpNode(tcpNodes[index]);

            newTcpNode.Description = tb_tcpName.Text;
            newTcpNode.IPAddress = IPAddress.Parse(tb_tcpIP.Text);
            newTcpNode.Port = (int)nb_tcpPort.Value;
            newTcpNode.TimeInterFrameOnSlvChg = (int)nb_tcpTimeInterFrameSlave.Value;
            newTcpNode.TimeoutRetry = (int)nb_tcpRetryTimeout.Value;
            newTcpNode.TimeoutConn = (int)nb_tcpConnTimeout.Value;
            newTcpNode.TimeoutRx = (int)nb_tcpRxTimeout.Value;
            newTcpNode.TimeInterFrame = (int)nb_tcpTimeInterFrame.Value;

            // The edited copy is compared with the stored node before that node is replaced, and
            // AreParamsEqual decides which fields count as a change.
            bool changes = !(newTcpNode.AreParamsEqual(tcpNodes[index]));

            // The stored node is replaced even when nothing changed, so it becomes the edited copy
            // either way.
            tcpNodes[index] = newTcpNode;

            return changes;
        }

        /// <summary>
        /// The individual framing combos are saved first, and any cb_dataType choice 0..3 then
        /// overwrites data bits, stop bits and parity, so the preset wins over the separate fields.
        /// </summary>
        private void SaveThisRtuNode(int index)
        {
            // Convert.ToInt32 parses the combo text, and empty text throws FormatException.
            rtuNodes[index].BaudRate = Convert.ToInt32(cb_baudrate.Text);
            rtuNodes[index].DataBits = Convert.ToInt32(cb_dataBits.Text);
            // Parity is saved as the cb_parity position, the same form LoadRtuInformation reads
            // back.
            rtuNodes[index].Parity = cb_parity.SelectedIndex;
            rtuNodes[index].StopBits = Convert.ToInt32(cb_stopBits.Text);
            rtuNodes[index].TimeInterFrame = (int)nb_timeInterFrame.Value;

            // A SelectedIndex of -1 (no preset chosen) matches none of the branches, so the
            // separately saved fields stand.
            if (cb_dataType.SelectedIndex == 0)
            {
                rtuNodes[index].DataBits = 8;
                rtuNodes[index].StopBits = 1;
                rtuNodes[index].Parity = 0;
            }
            else if (cb_dataType.SelectedIndex == 1)
            {
                rtuNodes[index].DataBits = 8;
                rtuNodes[index].StopBits = 1;
                rtuNodes[index].Parity = 2;
            }
            else if (cb_dataType.SelectedIndex == 2)
            {
                rtuNodes[index].DataBits = 8;
                rtuNodes[index].StopBits = 1;
                rtuNodes[index].Parity = 1;
            }
            else if (cb_dataType.SelectedIndex == 3)
            {
                rtuNodes[index].DataBits = 8;
                rtuNodes[index].StopBits = 2;
                rtuNodes[index].Parity = 0;
            }

            // Both poll options are saved after the framing, so no preset touches them.
            rtuNodes[index].PollAfterWrite = cb_pollAfterWrite.Checked;
            rtuNodes[index].PollEnableReadSignal = cb_addReadSignal.Checked;
        }

        /// <summary>
        /// Two paths. A check the user clicks directly on a device reports that single device as
        /// final. A check cascaded from a root is reported per child, and only the last child
        /// counts as final.
        /// </summary>
        private void tv_devices_AfterCheck(object sender, TreeViewEventArgs e)
        {
            EventHandler<MyEventArgs> handler;
            // ModifyDevice is read once into a local, and both paths below raise it.
            handler = this.ModifyDevice;

            // Devices are replaced with modified copies rather than edited in place.
            if (CommonUtils.TriStateTreeViewNodeClicked(tv_devices, e.Node) && e.Node.Parent != null && autoCheckNode == false)
            {
                // This branch is a direct user click on a device. TriStateTreeViewNodeClicked
                // decides that from the view and node, and autoCheckNode rules out a code refresh.
                int parentNodeIndex = e.Node.Parent.Index;

                MbmDevice device;

                if (parentNodeIndex < rtuNodes.Count)
                {
                    device = new MbmDevice(rtuNodes[parentNodeIndex].ContainedDevices[e.Node.Index]);
                    // Only the fully Checked state enables the device, and any other state
                    // disables it.
                    device.Enabled = tv_devices.GetChecked(e.Node) == TriStateTreeView.CheckState.Checked ? true : false;
                    // The modified copy replaces the stored device at the node's tree position.
                    rtuNodes[parentNodeIndex].ContainedDevices[e.Node.Index] = device;
                    handler(device, new MyEventArgs(true));
                }
                else
                {
                    MbmDevice tempDev = new MbmDevice(tcpNodes[parentNodeIndex - rtuNodes.Count].ContainedDevices[e.Node.Index]);
                    tempDev.Enabled = tv_devices.GetChecked(e.Node) == TriStateTreeView.CheckState.Checked ? true : false;
                    tcpNodes[parentNodeIndex - rtuNodes.Count].ContainedDevices[e.Node.Index] = tempDev;
                    handler(tempDev, new MyEventArgs(true));
                }
            }
            else
            {
                // A device node reaching this branch was either checked by a code refresh or
                // reached by a cascade from its root.
                if (e.Node.Parent != null)
                {
                    // During a code refresh nothing is stored or reported.
                    if (autoCheckNode == false)
                    {
                        // After the root's reset to -1, the first child makes the counter 0 and
                        // the last of n children makes it n-1. For example, with 3 children the
                        // counter goes 0, 1, 2 and only the third child sends true.
                        updateNodeCounter++;
                        // The child's root index selects the bus, as in the direct-click branch
                        // above.
                        int parentNodeIndex = e.Node.Parent.Index;

                        MbmDevice device;

                        if (parentNodeIndex < rtuNodes.Count)
                        {
                            device = new MbmDevice(rtuNodes[parentNodeIndex].ContainedDevices[e.Node.Index]);
                            device.Enabled = tv_devices.GetChecked(e.Node) == TriStateTreeView.CheckState.Checked ? true : false;
                            rtuNodes[parentNodeIndex].ContainedDevices[e.Node.Index] = device;

                            // The final flag depends on every child raising exactly one event
                            // after the root's reset.
                            if (updateNodeCounter == e.Node.Parent.Nodes.Count - 1)
                                handler(device, new MyEventArgs(true));
                            else
                                handler(device, new MyEventArgs(false));
                        }
                        else
                        {
                            MbmDevice tempDev = new MbmDevice(tcpNodes[parentNodeIndex - rtuNodes.Count].ContainedDevices[e.Node.Index]);
                            tempDev.Enabled = tv_devices.GetChecked(e.Node) == TriStateTreeView.CheckState.Checked ? true : false;
                            tcpNodes[parentNodeIndex - rtuNodes.Count].ContainedDevices[e.Node.Index] = tempDev;

                            // Same final-child test as in the RTU branch.
                            if (updateNodeCounter == e.Node.Parent.Nodes.Count - 1)
                                handler(tempDev, new MyEventArgs(true));
                            else
                                handler(tempDev, new MyEventArgs(false));

                        }
                    }
                }
                else
                {
                    // A root check event starts a new cascade count.
                    if (autoCheckNode == false)
                        updateNodeCounter = -1;
                }
            }
        }

        /// <summary>
        /// Adds nb_TCPdevToAdd devices to the selected TCP node. Each one is reported with
        /// AddDevice, and only the last carries true. When the limit would be exceeded, nothing is
        /// added and the latch stays cleared.
        /// </summary>
        private void b_addTCPDevice_Click(object sender, EventArgs e)
        {
            if (allowCreate == false) return;//avoid multiple creation between form close and button relese
            allowCreate = false;

            // Batch size from nb_TCPdevToAdd, whose designer range is 1..255.
            int devicesCount = (int)nb_TCPdevToAdd.Value;

            // The button sits in the TCP editor, which is shown only for a TCP root, so this is
            // that root's tcpNodes position.
            int tcpNodeIndex = tv_devices.SelectedNode.Index - rtuNodes.Count;

            // The limit check covers the whole batch up front. For example, 250 existing + 5
            // requested = 255 > 254, so the batch is refused.
            if (tcpNodes[tcpNodeIndex].ContainedDevices.Count + devicesCount > MAX_DEVICES_NODE)
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_maxMBMDevices, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            for (int i = 0; i < devicesCount; i++)
            {
                if (tv_devices.SelectedNode.Index != 0)
                {
                    int selectedSlaveIndex = tv_devices.SelectedNode.Index - rtuNodes.Count;
                    CreateTCPSlave(selectedSlaveIndex);
                    // The tree node is built from the device just appended, so tree child order
                    // matches list order.
                    tv_devices.SelectedNode.Nodes.Add(tcpNodes[selectedSlaveIndex].ContainedDevices.Last().GetDeviceTreeNode());
                    tv_devices.SelectedNode.Expand();
                    // Only the last device of the batch carries true. For example, with 3 devices
                    // the flags are false, false, true.
                    if (i == devicesCount - 1)
                        AddDevice(tcpNodes[selectedSlaveIndex].ContainedDevices.Last(), new MyEventArgs(true));
                    else
                        AddDevice(tcpNodes[selectedSlaveIndex].ContainedDevices.Last(), new MyEventArgs(false));
                }
            }
        }

        /// <summary>
        /// RTU counterpart of b_addTCPDevice_Click, using the same batch limit check and the same
        /// final-item flag.
        /// </summary>
        private void b_addRTUDevice_Click(object sender, EventArgs e)
        {
            if (allowCreate == false) return;//avoid multiple creation between form close and button relese
            allowCreate = false;

            // Batch size from nb_RTUdevToAdd, whose designer range is 1..255.
            int devicesCount = (int)nb_RTUdevToAdd.Value;

            // The selected RTU root's tree index is also its rtuNodes position.
            int RtuNodeIndex = tv_devices.SelectedNode.Index;

            if (rtuNodes[RtuNodeIndex].ContainedDevices.Count + devicesCount > MAX_DEVICES_NODE)
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_maxMBMDevices, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            for (int i = 0; i < devicesCount; i++)
            {
                if (tv_devices.SelectedNode.Index < rtuNodes.Count)
                {
                    int tmpIndex = tv_devices.SelectedNode.Index;
                    CreateRTUSlave(tmpIndex);
                    // The new device's tree node goes under the selected root, in the same order
                    // as the list.
                    tv_devices.SelectedNode.Nodes.Add(rtuNodes[tmpIndex].ContainedDevices.Last().GetDeviceTreeNode());
                    tv_devices.SelectedNode.Expand();
                    // The same final-item flag rule as the TCP batch.
                    if (i == devicesCount - 1)
                        AddDevice(rtuNodes[tmpIndex].ContainedDevices.Last(), new MyEventArgs(true));
                    else
                        AddDevice(rtuNodes[tmpIndex].ContainedDevices.Last(), new MyEventArgs(false));
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, then removes the device from the model, from the tree and from
        /// the host, in that order. The host receives a copy taken before removal.
        /// </summary>
        private void b_deviceDelete_Click(object sender, EventArgs e)
        {
            // Only an explicit Yes proceeds.
            DialogResult r = MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_deleteDev, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (r != DialogResult.Yes)
                return;
            
            // A device must be selected, and its parent gives the root index.
            int nodeIndex = tv_devices.SelectedNode.Parent.Index;

            MbmDevice device;

            if (nodeIndex < rtuNodes.Count)
                device = new MbmDevice(rtuNodes[nodeIndex].ContainedDevices[tv_devices.SelectedNode.Index]);
            else
                device = new MbmDevice(tcpNodes[tv_devices.SelectedNode.Parent.Index - rtuNodes.Count].ContainedDevices[tv_devices.SelectedNode.Index]);

            // RemoveSlave routes by the copy's NodeIndex and Index, which must match the selected
            // node's position for the right device to go.
            RemoveSlave(device);
            // The tree node is removed after the model, so the sibling tree indices shift along
            // with the lowered Index values.
            tv_devices.Nodes.Remove(tv_devices.SelectedNode);
            // The host is told last, using the copy taken before removal.
            RemoveDevice(device, new MyEventArgs(true));

        }

        /// <summary>
        /// Bulk delete works only when every selected node is a device under one common parent.
        /// Otherwise it returns without deleting anything.
        /// </summary>
        private void b_deviceDeleteMultiple_Click(object sender, EventArgs e)
        {
            DialogResult r = MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_deleteDev, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // Any result other than No or Cancel lets the delete go ahead.
            if (r == DialogResult.No || r == DialogResult.Cancel)
                return;

            // Holds the combined root index of the last removed device, used for the empty-parent
            // check at the end.
            int auxNodeIndex = 0;

            // Sorted by index so the deletions run in tree order.
            tv_devices.SelectedNodes = (tv_devices.SelectedNodes.OrderBy(x => x.Index).ToList());

            // A separate list, so the loop below walks a fixed set of nodes while the tree
            // changes.
            List<TreeNode> toDelete = new List<TreeNode>(tv_devices.SelectedNodes.ToList());

            List<int> parentNodeIndexes = new List<int>();

            
            // A root anywhere in the selection aborts the whole delete before anything is removed.
            foreach (TreeNode item in toDelete)
            {
                if (item.Parent == null)
                    return;

                if (!parentNodeIndexes.Contains(item.Parent.Index))
                    parentNodeIndexes.Add(item.Parent.Index);
            }

            // Devices under two or more roots abort the delete too.
            if (parentNodeIndexes.Count > 1)
                return;
            
            for (int i = 0; i < toDelete.Count; i++)
            {
                MbmDevice device;

                if (tv_devices.SelectedNode.Parent.Index < rtuNodes.Count)
                {
                    // toDelete[i].Index is read from the live tree node. Earlier removals have
                    // already shifted both the tree and the list, so the two stay aligned.
                    device = new MbmDevice(rtuNodes[tv_devices.SelectedNode.Parent.Index].ContainedDevices[toDelete[i].Index]);
                }
                else
                {
                    device = new MbmDevice(tcpNodes[tv_devices.SelectedNode.Parent.Index - rtuNodes.Count].ContainedDevices[toDelete[i].Index]);
                }
                // NodeIndex is the combined root index for both buses, which is what the tree
                // check below indexes with.
                auxNodeIndex = device.NodeIndex;

                RemoveSlave(device);
                tv_devices.Nodes.Remove(toDelete[i]);
                // Only the last removal carries true, so the host can act once on the whole batch.
                if (i == toDelete.Count - 1)
                    RemoveDevice(device, new MyEventArgs(true));
                else
                    RemoveDevice(device, new MyEventArgs(false));
            }
            // The selection list is emptied, since every node in it has been removed.
            tv_devices.SelectedNodes.Clear();

            // When the parent is left empty, the device panels are hidden.
            if (tv_devices.Nodes[auxNodeIndex].Nodes.Count == 0)
            {
                // Device panels are hidden because no device is left under that root to show.
                p_slaveInfo.Visible = false;
                p_devDeleteMultiple.Visible = false;
                p_rtuConfig.Visible = true;
            }
        }

        /// <summary>
        /// The host is told about the new node before the first device is created in it. The latch
        /// is checked only for that first device, so the node itself is added even when the latch
        /// is cleared.
        /// </summary>
        private void b_addTCPNode_Click(object sender, EventArgs e)
        {
            // With MAX_TCPNODES at 5, a sixth node is refused and only the message is shown.
            if (tcpNodes.Count < MAX_TCPNODES)
            {
                CreateTCPNode();

                // The new root is appended after every other root, so its tree index is
                // tcpNodes.Count - 1 + rtuNodes.Count.
                tv_devices.Nodes.Add(tcpNodes.Last().GetTCPNodeTreeNode());

                AddTCPNode(tcpNodes.Last(), e);

                if (allowCreate == false) return;//avoid multiple creation between form close and button relese
                allowCreate = false;

                //Create a device in the new node
                int tmpIndex = tcpNodes.Count - 1;

                // The first device is created with defaults, the same as a one-device batch.
                CreateTCPSlave(tmpIndex);
                // The new TCP root sits at tree index tmpIndex + rtuNodes.Count.
                tv_devices.Nodes[tmpIndex + rtuNodes.Count].Nodes.Add(tcpNodes[tmpIndex].ContainedDevices.Last().GetDeviceTreeNode());
                tv_devices.Nodes[tmpIndex + rtuNodes.Count].Expand();
                // A single device, so it is reported with true as the final item.
                AddDevice(tcpNodes[tmpIndex].ContainedDevices.Last(), new MyEventArgs(true));
            }
            else
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_maxTCPNodes, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// The button is enabled only while a TCP root is loaded, and a multi-selection is refused.
        /// </summary>
        private void b_deleteTCPNode_Click(object sender, EventArgs e)
        {
            if (tv_devices.SelectedNode != null)
            {
                if (tv_devices.SelectedNodes.Count > 1)
                    return;
                DeleteNode();
            }
        }

        /// <summary>
        /// Always returns the same fixed address, used as the default for every new TCP node.
        /// </summary>
        private IPAddress GetMyIP()
        {
            return IPAddress.Parse("192.168.100.10");
        }

        /// <summary>
        /// Deletes the selected TCP node. Every later node's Index, and the NodeIndex of each of
        /// its devices, is lowered by one so they keep matching their new positions. For example,
        /// removing tcp 0 makes the old tcp 1 become Index 0.
        /// </summary>
        private void DeleteNode()
        {
            DialogResult r = MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_deleteMBMTCPNode, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // A No or Cancel answer leaves the node and the tree untouched.
            if (r == DialogResult.No || r == DialogResult.Cancel)
                return;

            // The list position of the selected TCP root.
            int tcpNodeIndex = tv_devices.SelectedNode.Index - rtuNodes.Count;

            //Delete the node and update the indexes for the rest
            tcpNodes.RemoveAt(tcpNodeIndex);

            // Only nodes whose old Index was above the removed one shift. For example, removing
            // position 1 of [0,1,2] turns the old 2 into 1.
            for (int i = 0; i < tcpNodes.Count; i++)
            {
                if (tcpNodes[i].Index > tcpNodeIndex)
                {
                    MbmTcpNode tempNode;

                    for (int j = 0; j < tcpNodes[i].ContainedDevices.Count; j++)
                    {
                        // Each device is replaced by a copy with NodeIndex one lower, so its
                        // combined index points at the root's new tree position.
                        MbmDevice tempDev = new MbmDevice(tcpNodes[i].ContainedDevices[j]);
                        tempDev.NodeIndex -= 1;
                        tcpNodes[i].ContainedDevices[j] = tempDev;
                    }

                    tempNode = tcpNodes[i];
                    // The node's own Index is lowered to match its new list position, then written
                    // back into the list.
                    tempNode.Index -= 1;
                    tcpNodes[i] = tempNode;
                }
            }

            // The tree root is removed after the lists, so tree index minus rtuNodes.Count equals
            // list position again.
            tv_devices.Nodes.Remove(tv_devices.SelectedNode);
            // The host receives the TCP-list position (an int), not the tree index.
            DeleteTCPNode(tcpNodeIndex, new EventArgs());
        }

        /// <summary>
        /// The designer starts this checkbox checked, so the advanced TCP section is visible at
        /// first.
        /// </summary>
        private void cb_tcpAdvanced_CheckedChanged(object sender, EventArgs e)
        {
            ShowTCPAdvancedOptions(cb_tcpAdvanced.Checked);
        }

        private void ShowTCPAdvancedOptions(bool showAdvanced)
        {
            if (showAdvanced)
                p_tcpAdvanced.Visible = true;
            else
                p_tcpAdvanced.Visible = false;
        }

        /// <summary>
        /// Acts only when the cursor is over the button, so Checked values set in code (as in
        /// InitializeMedia) do not trigger SelectMBMType or ModifyMedia.
        /// </summary>
        private void rb_typeTCP_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_typeTCP.ClientRectangle.Contains(rb_typeTCP.PointToClient(Cursor.Position)))
            {
                SelectMBMType();
            }
        }

        private void rb_typeRTU_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_typeRTU.ClientRectangle.Contains(rb_typeRTU.PointToClient(Cursor.Position)))
            {
                SelectMBMType();
            }
        }

        private void rb_typeBoth_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_typeBoth.ClientRectangle.Contains(rb_typeBoth.PointToClient(Cursor.Position)))
            {
                SelectMBMType();
            }
        }

        /// <summary>
        /// Applies the checked medium to the tree and reports it with the same codes as
        /// InitializeMedia: 0 for RTU, 1 for TCP, 2 for both. Before graying the other group, the
        /// selection is moved onto an enabled root when it would otherwise sit on a grayed one.
        /// </summary>
        public void SelectMBMType()
        {
            // Starts at 2, which is what ModifyMedia reports if no radio button is checked.
            int selectedMedia = 2;

            if (rb_typeBoth.Checked)
            {
                l_devicestitle.Text = Resources.l_devices_BOTH;
                foreach (TreeNode loopNode in tv_devices.Nodes)
                {
                    // Roots other than 0 turn black in the loop and root 0 right after it, so
                    // every root ends black.
                    if (loopNode.Index != 0)
                    {
                        loopNode.ForeColor = System.Drawing.Color.Black;
                    }
                }
                tv_devices.Nodes[0].ForeColor = System.Drawing.Color.Black;
                // Gives the tree the input focus.
                tv_devices.Select();
                b_addTCPNode.Visible = true;
                b_deleteTCPNode.Visible = true;
                selectedMedia = 2;
            }
            else if (rb_typeRTU.Checked)
            {
                l_devicestitle.Text = Resources.l_devices_RTU;
                if ((tv_devices.SelectedNode == null) || ((tv_devices.SelectedNode != null) && (tv_devices.SelectedNode.Index >= rtuNodes.Count)))
                {
                    List<TreeNode> tempNodeVector = new List<TreeNode>();
                    // SelectedNode and SelectedNodes are both set, keeping the single selection
                    // and the multi-selection in step.
                    tempNodeVector.Add(tv_devices.Nodes[0]);
                    tv_devices.SelectedNode = tv_devices.Nodes[0];
                    tv_devices.SelectedNodes = tempNodeVector;
                }
                tv_devices.Select();
                foreach (TreeNode loopNode in tv_devices.Nodes)
                {
                    // TCP roots are grayed before the RTU roots are blackened and expanded.
                    if (loopNode.Index >= rtuNodes.Count)
                    {
                        loopNode.ForeColor = System.Drawing.SystemColors.GrayText;
                        loopNode.Collapse();
                    }
                }
                b_addTCPNode.Visible = false;
                b_deleteTCPNode.Visible = false;
                foreach (TreeNode loopNode in tv_devices.Nodes)
                {
                    if (loopNode.Index < rtuNodes.Count)
                    {
                        loopNode.ForeColor = System.Drawing.Color.Black;
                        loopNode.Expand();
                    }
                }
                selectedMedia = 0;
            }
            else if (rb_typeTCP.Checked)
            {
                l_devicestitle.Text = Resources.l_devices_TCP;
                // When no TCP nodes exist, the selection and both editors are cleared instead.
                if (tv_devices.Nodes.Count > rtuNodes.Count)
                {
                    if ((tv_devices.SelectedNode == null) || ((tv_devices.SelectedNode != null) && (tv_devices.SelectedNode.Index < rtuNodes.Count)))
                    {
                        List<TreeNode> tempNodeVector = new List<TreeNode>();
                        // The root at rtuNodes.Count is the first TCP root.
                        tempNodeVector.Add(tv_devices.Nodes[rtuNodes.Count]);
                        tv_devices.SelectedNode = tv_devices.Nodes[rtuNodes.Count];
                        tv_devices.SelectedNodes = tempNodeVector;
                    }
                    tv_devices.Select();
                }
                else
                {
                    // With no TCP roots, both the single selection and the multi-selection are
                    // emptied.
                    tv_devices.SelectedNode = null;
                    tv_devices.SelectedNodes = new List<TreeNode>();
                    p_rtuConfig.Visible = false;
                    p_slaveInfo.Visible = false;
                }
                foreach (TreeNode loopNode in tv_devices.Nodes)
                {
                    // Roots other than 0 turn black and expand. The loop below then grays every
                    // root below rtuNodes.Count, which includes root 0 when rtuNodes is not empty.
                    if (loopNode.Index != 0)
                    {
                        loopNode.ForeColor = System.Drawing.Color.Black;
                        loopNode.Expand();
                    }
                }
                b_addTCPNode.Visible = true;
                b_deleteTCPNode.Visible = true;
                foreach (TreeNode loopNode in tv_devices.Nodes)
                {
                    if (loopNode.Index < rtuNodes.Count)
                    {
                        loopNode.ForeColor = System.Drawing.SystemColors.GrayText;
                        loopNode.Collapse();
                    }
                }
                selectedMedia = 1;
            }

            // Reported once, after the tree has been rearranged.
            ModifyMedia(selectedMedia, new EventArgs());
        }

        /// <summary>
        /// Sets only the deadband box's upper limit. The tooltip keeps the variant
        /// SetCustomTooltips chose at load.
        /// </summary>
        internal void UpdateMaxDeadBand(int value)
        {
            nb_deadband.Maximum = value;
        }

        /// <summary>
        /// p_addTemplate sits in the RTU editor and p_exportTemplate in the device editor. The TCP
        /// template button is in neither panel, so this does not affect it.
        /// </summary>
        internal void SetTemplatesManagement(bool visible)
        {
            p_addTemplate.Visible = visible;
            p_exportTemplate.Visible = visible;
        }

        #region Disable gray nodes

        /// <summary>
        /// GrayText acts as the disabled marker for nodes. Any change of root colors has to keep
        /// this color for disabled roots, or they become selectable again.
        /// </summary>
        private void tv_devices_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (System.Drawing.SystemColors.GrayText == e.Node.ForeColor)
                e.Cancel = true;
        }

        private void tv_devices_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // A gray node's checkbox cannot be toggled, so a disabled root keeps its check state.
            if (System.Drawing.SystemColors.GrayText == e.Node.ForeColor)
                e.Cancel = true;
        }

        private void tv_devices_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // This also cancels Expand calls made from code, so the media methods turn a root
            // black before they expand it.
            if (System.Drawing.SystemColors.GrayText == e.Node.ForeColor)
                e.Cancel = true;
        }
        #endregion

        /// <summary>
        /// Blocks leaving the field on an invalid address, which keeps IPAddress.Parse in
        /// SaveThisTCPNode fed with valid text when this field is saved.
        /// </summary>
        private void tb_tcpIP_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Setting Cancel keeps focus in the box and stops Validated, so UpdateTCPNode and its
            // IPAddress.Parse do not run on bad text.
            if (!CommonUtils.ValidateIp(((JalvirixTextBox)sender).Text))
            {
                MetroFramework.MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
        }

        private void cb_dataType_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void b_pollRecords_Click(object sender, EventArgs e)
        {
            // The host receives the button as sender.
            ManagePollRecords(sender, e);
        }

        /// <summary>
        /// The poll records button follows the checkbox, and the change is reported to the host.
        /// </summary>
        private void cb_enablePollRecords_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_enablePollRecords.Checked)
            {
                b_pollRecords.Enabled = true;
            }
            else
            {
                b_pollRecords.Enabled = false;
            }
            // Reported on every change, including changes made from code.
            UpdateInfo(sender, e);
        }

        private void b_addRTUDevice_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Sets the latch again so the next press can create devices. These handlers are also wired
        /// to b_addTCPDevice.
        /// </summary>
        private void b_addRTUDevice_KeyUp(object sender, KeyEventArgs e)
        {
            allowCreate = true;
        }

        /// <summary>
        /// For a mouse press, Button raises Click before MouseClick, so the latch is set again only
        /// after the click's creation has run. KeyUp likewise follows the click caused by a key.
        /// </summary>
        private void b_addRTUDevice_MouseClick(object sender, MouseEventArgs e)
        {
            allowCreate = true;
        }

        private void b_addTCPNode_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void b_addTCPNode_KeyUp(object sender, KeyEventArgs e)
        {
            // The same latch reset as for the device add buttons, for the add-node button.
            allowCreate = true;
        }

        private void b_addTCPNode_MouseClick(object sender, MouseEventArgs e)
        {
            allowCreate = true;
        }

        /// <summary>
        /// Inserts a device from a template into the selected RTU node. The template dialog is
        /// given the node's current devices and a project object chosen by the internal protocol,
        /// with BACnet as the default.
        /// </summary>
        private void b_template_Click(object sender, EventArgs e)
        {
            // The selected RTU root's index, which is also its rtuNodes position.
            int nodeIndex = tv_devices.SelectedNode.Index;

            // The +1 accounts for the one device a template adds, so a node that already holds 254
            // devices is refused.
            if (rtuNodes[nodeIndex].ContainedDevices.Count + 1 > MAX_DEVICES_NODE)
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_maxMBMDevices, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            frmMbmTemplates templateForm;

            switch (_internalProtocol)
            {
                case Internal_Protocol.BACNET:
                    templateForm = new frmMbmTemplates(new JalvirixProjectBacnetMbm(Internal_Protocol.BACNET, External_Protocol.MBM, true), rtuNodes[nodeIndex].ContainedDevices, Internal_Protocol.BACNET);
                    break;
                    case Internal_Protocol.KNX:
                    templateForm = new frmMbmTemplates(new JalvirixProjectKnxMbm(Internal_Protocol.KNX, External_Protocol.MBM, true), rtuNodes[nodeIndex].ContainedDevices, Internal_Protocol.KNX);
                    break;
                case Internal_Protocol.STCLOUD:
                    templateForm = new frmMbmTemplates(new JalvirixProjectI4BMbm(Internal_Protocol.STCLOUD, External_Protocol.MBM, true), rtuNodes[nodeIndex].ContainedDevices, Internal_Protocol.STCLOUD);
                    break;
                default:
                    templateForm = new frmMbmTemplates(new JalvirixProjectBacnetMbm(Internal_Protocol.BACNET, External_Protocol.MBM, true), rtuNodes[nodeIndex].ContainedDevices, Internal_Protocol.BACNET);
                    break;
            }

            templateForm.StartPosition = FormStartPosition.CenterParent;
            // ShowDialog blocks until the dialog closes, and the result is read from the form
            // afterwards.
            templateForm.ShowDialog();
            if (templateForm.DialogResult == DialogResult.OK)
            {
                // The device takes the next position, and both Port and NodeIndex are set to the
                // RTU node index.
                int rtuNodeIndex = tv_devices.SelectedNode.Index;
                ModbusTemplate template = templateForm.InitializedTemplate;
                // A new device is built from the template's device and then placed at the end of
                // the node.
                MbmDevice dev = new MbmDevice(template.MBMDevice);
                dev.Index = rtuNodes[rtuNodeIndex].ContainedDevices.Count;
                dev.Port = rtuNodeIndex;
                dev.NodeIndex = rtuNodeIndex;
                rtuNodes[rtuNodeIndex].ContainedDevices.Add(dev);
                TreeNode tempTn = rtuNodes[rtuNodeIndex].ContainedDevices.Last().GetDeviceTreeNode();
                tv_devices.SelectedNode.Nodes.Add(tempTn);
                tv_devices.SelectedNode.Expand();
                // The template is the sender, and the arguments carry the new device.
                AddTemplate(template, new MyEventArgs(dev));
                // The check state is set through SetChecked only after AddTemplate, so the
                // tri-state parent state is updated once the host knows the device.
                if (tempTn.Checked)
                {
                    tv_devices.SetChecked(tempTn, TriStateTreeView.CheckState.Checked);
                }
            }

        }

        /// <summary>
        /// TCP counterpart of b_template_Click. Port and NodeIndex hold the combined tree index.
        /// </summary>
        private void b_templateTCP_Click(object sender, EventArgs e)
        {
            // Same limit check as the RTU template, using the TCP list position.
            int nodeIndex = tv_devices.SelectedNode.Index - rtuNodes.Count;

            if (tcpNodes[nodeIndex].ContainedDevices.Count + 1 > MAX_DEVICES_NODE)
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_maxMBMDevices, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (tv_devices.SelectedNode.Index != 0)
            {
                frmMbmTemplates templateForm;

                switch (_internalProtocol)
                {
                    case Internal_Protocol.BACNET:
                        templateForm = new frmMbmTemplates(new JalvirixProjectBacnetMbm(Internal_Protocol.BACNET, External_Protocol.MBM, true), tcpNodes[nodeIndex].ContainedDevices, Internal_Protocol.BACNET);
                        break;
                    case Internal_Protocol.KNX:
                        templateForm = new frmMbmTemplates(new JalvirixProjectKnxMbm(Internal_Protocol.KNX, External_Protocol.MBM, true), tcpNodes[nodeIndex].ContainedDevices, Internal_Protocol.KNX);
                        break;
                    case Internal_Protocol.STCLOUD:
                        templateForm = new frmMbmTemplates(new JalvirixProjectI4BMbm(Internal_Protocol.STCLOUD, External_Protocol.MBM, true), tcpNodes[nodeIndex].ContainedDevices, Internal_Protocol.STCLOUD);
                        break;
                    default:
                        templateForm = new frmMbmTemplates(new JalvirixProjectBacnetMbm(Internal_Protocol.BACNET, External_Protocol.MBM, true), tcpNodes[nodeIndex].ContainedDevices, Internal_Protocol.BACNET);
                        break;
                }

                templateForm.StartPosition = FormStartPosition.CenterParent;
                templateForm.ShowDialog();

                if (templateForm.DialogResult == DialogResult.OK)
                {
                    // The list position is recomputed after the dialog from the still-selected
                    // root.
                    int tcpNodeIndex = tv_devices.SelectedNode.Index - rtuNodes.Count;
                    ModbusTemplate template = templateForm.InitializedTemplate;
                    MbmDevice dev = new MbmDevice(template.MBMDevice);
                    dev.Index = tcpNodes[tcpNodeIndex].ContainedDevices.Count;
                    dev.Port = tcpNodeIndex + rtuNodes.Count;
                    dev.NodeIndex = tcpNodeIndex + rtuNodes.Count;
                    tcpNodes[tcpNodeIndex].ContainedDevices.Add(dev);
                    TreeNode tempTn = tcpNodes[tcpNodeIndex].ContainedDevices.Last().GetDeviceTreeNode();
                    tv_devices.SelectedNode.Nodes.Add(tempTn);
                    tv_devices.SelectedNode.Expand();
                    // The host gets the template and the new device, as in the RTU version.
                    AddTemplate(template, new MyEventArgs(dev));
                    if (tempTn.Checked)
                    {
                        tv_devices.SetChecked(tempTn, TriStateTreeView.CheckState.Checked);
                    }
                }
            }
        }

        /// <summary>
        /// Needs a device selected, because the parent's index chooses the bus.
        /// </summary>
        private void b_devExportTemplate_Click(object sender, EventArgs e)
        {
            MbmDevice dev;

            if (tv_devices.SelectedNode.Parent.Index < rtuNodes.Count)
                dev = new MbmDevice(rtuNodes[tv_devices.SelectedNode.Parent.Index].ContainedDevices[tv_devices.SelectedNode.Index]);
            else
                dev = new MbmDevice(tcpNodes[tv_devices.SelectedNode.Parent.Index - rtuNodes.Count].ContainedDevices[tv_devices.SelectedNode.Index]);

            // Only a copy of the device leaves the form, and MyEventArgs carries no data here.
            CreateTemplate(dev, new MyEventArgs());
        }

        /// <summary>
        /// Clones the selected device the requested number of times into the same node, named with
        /// the suffix _0, _1 and so on. The RTU branch copies the manufacturer and the TCP branch
        /// does not. Each clone is reported with the source device, and only the last carries true.
        /// </summary>
        private void b_devClone_Click(object sender, EventArgs e)
        {
            // The count dialog receives MAX_DEVICES_NODE and is disposed when the using block
            // ends.
            using (frmCloneCount cloneForm = new frmCloneCount(MAX_DEVICES_NODE))
            {
                cloneForm.StartPosition = FormStartPosition.CenterParent;
                cloneForm.ShowDialog();
                // Only Cancel aborts, and any other result goes on to clone.
                if (cloneForm.DialogResult == DialogResult.Cancel)
                    return;
                int clonesNumber = cloneForm.NumOfDevices;
                int tmpIndex = tv_devices.SelectedNode.Parent.Index;

                if (tmpIndex < rtuNodes.Count)
                {
                    int realNodeIndex = tmpIndex;

                    // The limit check covers all clones. For example, 200 existing + 60 requested
                    // = 260 > 254, so the clone is refused.
                    if (rtuNodes[realNodeIndex].ContainedDevices.Count + clonesNumber > MAX_DEVICES_NODE)
                    {
                        MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_maxMBMDevices, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    for (int i = 0; i < clonesNumber; i++)
                    {
                        if (tv_devices.SelectedNode.Parent.Index < rtuNodes.Count)
                        {
                            // The source is read again on each pass from the selected device. It
                            // stays selected while the clones are appended after it.
                            MbmDevice device = new MbmDevice(rtuNodes[realNodeIndex].ContainedDevices[tv_devices.SelectedNode.Index]);
                            // Names follow i, so cloning "Pump" three times gives "Pump_0",
                            // "Pump_1" and "Pump_2".
                            CreateRTUSlave(realNodeIndex, device.Name + "_" + i.ToString(), device.Manufacturer);
                            // Clone nodes are added under the source's parent, not under the
                            // selected node.
                            tv_devices.SelectedNode.Parent.Nodes.Add(rtuNodes[realNodeIndex].ContainedDevices.Last().GetDeviceTreeNode());
                            // Only the last clone carries true.
                            if (i == clonesNumber - 1)
                                CloneDevice(rtuNodes[realNodeIndex].ContainedDevices.Last(), new MyEventArgs(true, device));
                            else
                                CloneDevice(rtuNodes[realNodeIndex].ContainedDevices.Last(), new MyEventArgs(false, device));
                        }
                    }
                }
                else
                {
                    int realNodeIndex = tmpIndex - rtuNodes.Count;

                    if (tcpNodes[realNodeIndex].ContainedDevices.Count + clonesNumber > MAX_DEVICES_NODE)
                    {
                        MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_maxMBMDevices, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    for (int i = 0; i < clonesNumber; i++)
                    {
                        if (tv_devices.SelectedNode.Parent.Index != 0)
                        {
                            // The TCP source device is read again on each pass, as in the RTU
                            // branch.
                            MbmDevice device = new MbmDevice(tcpNodes[realNodeIndex].ContainedDevices[tv_devices.SelectedNode.Index]);
                            CreateTCPSlave(realNodeIndex, device.Name + "_" + i.ToString(),"");
                            tv_devices.SelectedNode.Parent.Nodes.Add(tcpNodes[realNodeIndex].ContainedDevices.Last().GetDeviceTreeNode());
                            if (i == clonesNumber - 1)
                                CloneDevice(tcpNodes[realNodeIndex].ContainedDevices.Last(), new MyEventArgs(true, device));
                            else
                                CloneDevice(tcpNodes[realNodeIndex].ContainedDevices.Last(), new MyEventArgs(false, device));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies only the register base from the given device. Port decides RTU or TCP, and
        /// NodeIndex and Index locate the stored device.
        /// </summary>
        public void UpdateMbmDevice(MbmDevice device)
        {
            // NodeIndex is used directly for RTU devices and minus rtuNodes.Count for TCP devices.
            if (device.Port < rtuNodes.Count)
                rtuNodes[device.NodeIndex].ContainedDevices[device.Index].Base = device.Base;
            else
                tcpNodes[device.NodeIndex - rtuNodes.Count].ContainedDevices[device.Index].Base = device.Base;
        }

        /// <summary>
        /// Rejects the name "Broadcast" and any name already used by another device of the same
        /// node, comparing device Index with the selected tree position.
        /// </summary>
        private void tb_devName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A root has no device name to check.
            if (tv_devices.SelectedNode.Parent == null) return;

            int nodeIndex = tv_devices.SelectedNode.Parent.Index;

            string devName = tb_devName.Text;
            // The match is exact and case-sensitive, so "broadcast" passes.
            if (devName == "Broadcast")
            {
                MetroFramework.MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_MBMDeviceNameInvalid, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
                return;
            }

            if (nodeIndex < rtuNodes.Count)
            {
                int rtuNodeIndex = nodeIndex;

                foreach (MbmDevice device in rtuNodes[rtuNodeIndex].ContainedDevices)
                {
                    // Each device's Index is compared with the selected tree position, which
                    // relies on Index equalling list position.
                    if (device.Name == devName && (device.Index != tv_devices.SelectedNode.Index))
                    {
                        MetroFramework.MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_MBMDeviceNameInvalid, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        e.Cancel = true;
                        return;
                    }
                }
            }
            else
            {
                int tcpNodeIndex = nodeIndex - rtuNodes.Count;

                // Same uniqueness rule within the TCP node.
                foreach (MbmDevice device in tcpNodes[tcpNodeIndex].ContainedDevices)
                {
                    if (device.Name == devName && (device.Index != tv_devices.SelectedNode.Index))
                    {
                        MetroFramework.MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_MBMDeviceNameInvalid, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// TCP node descriptions must be unique across all TCP nodes. The node being edited is
        /// excluded by comparing its Index with the selected tree index minus rtuNodes.Count.
        /// </summary>
        private void tb_tcpName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With no selection there is no node to exclude, so the check is skipped.
            if (tv_devices.SelectedNode == null) return;

            string nodeName = tb_tcpName.Text;


            foreach (MbmTcpNode node in tcpNodes)
            {
                // With 2 RTU nodes and tree root 3 selected, only the node with Index 1 is skipped
                // as the one being edited.
                if (node.Description == nodeName && (node.Index != (tv_devices.SelectedNode.Index - rtuNodes.Count)))
                {
                    MetroFramework.MetroMessageBox.Show(TopLevelControl, Resources.message_repeatedTCPName, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void cb_addReadSignal_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The component container is disposed only when Dispose is called explicitly
            // (disposing true).
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExternalMBM));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.p_slaveInfo = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label10 = new QuameTix.JalvirixLabel();
            this.label9 = new QuameTix.JalvirixLabel();
            this.nb_devIndex = new QuameTix.NumericBoxEx();
            this.tb_devName = new QuameTix.JalvirixTextBox();
            this.tb_devManufacturer = new QuameTix.JalvirixTextBox();
            this.metroLabel2 = new QuameTix.JalvirixLabel();
            this.b_devClone = new QuameTix.JalvirixButton();
            this.metroLabel5 = new QuameTix.JalvirixLabel();
            this.p_exportTemplate = new System.Windows.Forms.Panel();
            this.metroLabel4 = new QuameTix.JalvirixLabel();
            this.b_devExportTemplate = new QuameTix.JalvirixButton();
            this.panel8 = new System.Windows.Forms.Panel();
            this.metroLabel9 = new QuameTix.JalvirixLabel();
            this.cb_baseRegister = new QuameTix.ComboBoxEx();
            this.p_devAdvanced = new System.Windows.Forms.Panel();
            this.nb_devTimeout = new QuameTix.NumericBoxEx();
            this.label11 = new QuameTix.JalvirixLabel();
            this.label14 = new QuameTix.JalvirixLabel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label17 = new QuameTix.JalvirixLabel();
            this.label12 = new QuameTix.JalvirixLabel();
            this.l_devID = new QuameTix.JalvirixLabel();
            this.b_deviceDelete = new QuameTix.JalvirixButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.p_rtuConfig = new System.Windows.Forms.Panel();
            this.p_addTemplate = new System.Windows.Forms.Panel();
            this.metroLabel1 = new QuameTix.JalvirixLabel();
            this.b_templateRTU = new QuameTix.JalvirixButton();
            this.cb_addReadSignal = new QuameTix.JalvirixCheckBox();
            this.metroLabel6 = new QuameTix.JalvirixLabel();
            this.cb_pollAfterWrite = new QuameTix.JalvirixCheckBox();
            this.nb_timeInterFrame = new QuameTix.NumericBoxEx();
            this.metroLabel7 = new QuameTix.JalvirixLabel();
            this.nb_RTUdevToAdd = new QuameTix.NumericBoxEx();
            this.b_addRTUDevice = new QuameTix.JalvirixButton();
            this.label16 = new QuameTix.JalvirixLabel();
            this.label15 = new QuameTix.JalvirixLabel();
            this.label13 = new QuameTix.JalvirixLabel();
            this.cb_dataType = new QuameTix.ComboBoxEx();
            this.cb_baudrate = new QuameTix.ComboBoxEx();
            this.label3 = new QuameTix.JalvirixLabel();
            this.label8 = new QuameTix.JalvirixLabel();
            this.p_tcpConfig = new System.Windows.Forms.Panel();
            this.metroLabel3 = new QuameTix.JalvirixLabel();
            this.b_templateTCP = new QuameTix.JalvirixButton();
            this.nb_TCPdevToAdd = new QuameTix.NumericBoxEx();
            this.label18 = new QuameTix.JalvirixLabel();
            this.b_addTCPDevice = new QuameTix.JalvirixButton();
            this.cb_tcpAdvanced = new QuameTix.JalvirixCheckBox();
            this.p_tcpAdvanced = new System.Windows.Forms.Panel();
            this.label29 = new QuameTix.JalvirixLabel();
            this.nb_tcpRxTimeout = new QuameTix.NumericBoxEx();
            this.label30 = new QuameTix.JalvirixLabel();
            this.nb_tcpConnTimeout = new QuameTix.NumericBoxEx();
            this.nb_tcpTimeInterFrame = new QuameTix.NumericBoxEx();
            this.nb_tcpRetryTimeout = new QuameTix.NumericBoxEx();
            this.label28 = new QuameTix.JalvirixLabel();
            this.label22 = new QuameTix.JalvirixLabel();
            this.l_tcpRxTimeout = new QuameTix.JalvirixLabel();
            this.label19 = new QuameTix.JalvirixLabel();
            this.label26 = new QuameTix.JalvirixLabel();
            this.nb_tcpTimeInterFrameSlave = new QuameTix.NumericBoxEx();
            this.label27 = new QuameTix.JalvirixLabel();
            this.label25 = new QuameTix.JalvirixLabel();
            this.label24 = new QuameTix.JalvirixLabel();
            this.nb_tcpPort = new QuameTix.NumericBoxEx();
            this.label23 = new QuameTix.JalvirixLabel();
            this.tb_tcpIP = new QuameTix.JalvirixTextBox();
            this.tb_tcpName = new QuameTix.JalvirixTextBox();
            this.label20 = new QuameTix.JalvirixLabel();
            this.label21 = new QuameTix.JalvirixLabel();
            this.p_devDeleteMultiple = new System.Windows.Forms.Panel();
            this.b_deviceDeleteMultiple = new QuameTix.JalvirixButton();
            this.label31 = new QuameTix.JalvirixLabel();
            this.tt_mbm = new MetroFramework.Components.MetroToolTip();
            this.panel5 = new System.Windows.Forms.Panel();
            this.nb_deadband = new QuameTix.NumericBoxEx();
            this.p_pollRecords = new QuameTix.TransparentPanel();
            this.b_pollRecords = new QuameTix.JalvirixButton();
            this.label34 = new QuameTix.JalvirixLabel();
            this.cb_enablePollRecords = new QuameTix.JalvirixCheckBox();
            this.label33 = new QuameTix.JalvirixLabel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label32 = new QuameTix.JalvirixLabel();
            this.metroLabel8 = new QuameTix.JalvirixLabel();
            this.rb_typeBoth = new QuameTix.JalvirixRadioButton();
            this.b_addTCPNode = new QuameTix.JalvirixButton();
            this.b_deleteTCPNode = new QuameTix.JalvirixButton();
            this.label4 = new QuameTix.JalvirixLabel();
            this.label6 = new QuameTix.JalvirixLabel();
            this.label1 = new QuameTix.JalvirixLabel();
            this.label5 = new QuameTix.JalvirixLabel();
            this.l_devicestitle = new QuameTix.JalvirixLabel();
            this.label7 = new QuameTix.JalvirixLabel();
            this.rb_typeTCP = new QuameTix.JalvirixRadioButton();
            this.rb_typeRTU = new QuameTix.JalvirixRadioButton();
            this.metroLabel10 = new QuameTix.JalvirixLabel();
            this.cb_stopBits = new QuameTix.ComboBoxEx();
            this.tv_devices = new QuameTix.TriStateTreeView();
            this.cb_parity = new QuameTix.ComboBoxEx();
            this.cb_dataBits = new QuameTix.ComboBoxEx();
            this.p_slaveInfo.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devIndex)).BeginInit();
            this.p_exportTemplate.SuspendLayout();
            this.panel8.SuspendLayout();
            this.p_devAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devTimeout)).BeginInit();
            this.panel7.SuspendLayout();
            this.p_rtuConfig.SuspendLayout();
            this.p_addTemplate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeInterFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_RTUdevToAdd)).BeginInit();
            this.p_tcpConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_TCPdevToAdd)).BeginInit();
            this.p_tcpAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpRxTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpConnTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpTimeInterFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpRetryTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpTimeInterFrameSlave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpPort)).BeginInit();
            this.p_devDeleteMultiple.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_deadband)).BeginInit();
            this.p_pollRecords.SuspendLayout();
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
            // p_slaveInfo
            // 
            this.p_slaveInfo.Controls.Add(this.flowLayoutPanel1);
            resources.ApplyResources(this.p_slaveInfo, "p_slaveInfo");
            this.p_slaveInfo.Name = "p_slaveInfo";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.panel6);
            this.flowLayoutPanel1.Controls.Add(this.p_exportTemplate);
            this.flowLayoutPanel1.Controls.Add(this.panel8);
            this.flowLayoutPanel1.Controls.Add(this.p_devAdvanced);
            this.flowLayoutPanel1.Controls.Add(this.panel7);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.label10);
            this.panel6.Controls.Add(this.label9);
            this.panel6.Controls.Add(this.nb_devIndex);
            this.panel6.Controls.Add(this.tb_devName);
            this.panel6.Controls.Add(this.tb_devManufacturer);
            this.panel6.Controls.Add(this.metroLabel2);
            this.panel6.Controls.Add(this.b_devClone);
            this.panel6.Controls.Add(this.metroLabel5);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            // 
            // nb_devIndex
            // 
            resources.ApplyResources(this.nb_devIndex, "nb_devIndex");
            this.nb_devIndex.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_devIndex.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_devIndex.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_devIndex.Name = "nb_devIndex";
            this.nb_devIndex.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_devIndex.ValueChanged += new System.EventHandler(this.UpdateThisDevice);
            // 
            // tb_devName
            // 
            resources.ApplyResources(this.tb_devName, "tb_devName");
            this.tb_devName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_devName.JalvirixStyle = QuameTix.JalvirixTextBoxStyle.OEM;
            this.tb_devName.Name = "tb_devName";
            this.tb_devName.TextChanged += new System.EventHandler(this.UpdateThisDevice);
            this.tb_devName.Validating += new System.ComponentModel.CancelEventHandler(this.tb_devName_Validating);
            // 
            // tb_devManufacturer
            // 
            resources.ApplyResources(this.tb_devManufacturer, "tb_devManufacturer");
            this.tb_devManufacturer.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_devManufacturer.JalvirixStyle = QuameTix.JalvirixTextBoxStyle.OEM;
            this.tb_devManufacturer.Name = "tb_devManufacturer";
            this.tb_devManufacturer.TextChanged += new System.EventHandler(this.UpdateThisDevice);
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = System.Drawing.Color.Black;
            this.metroLabel2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel2.Name = "metroLabel2";
            // 
            // b_devClone
            // 
            this.b_devClone.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_devClone.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_devClone, "b_devClone");
            this.b_devClone.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_devClone.Name = "b_devClone";
            this.b_devClone.UseVisualStyleBackColor = false;
            this.b_devClone.Click += new System.EventHandler(this.b_devClone_Click);
            // 
            // metroLabel5
            // 
            resources.ApplyResources(this.metroLabel5, "metroLabel5");
            this.metroLabel5.ForeColor = System.Drawing.Color.Black;
            this.metroLabel5.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel5.Name = "metroLabel5";
            // 
            // p_exportTemplate
            // 
            this.p_exportTemplate.Controls.Add(this.metroLabel4);
            this.p_exportTemplate.Controls.Add(this.b_devExportTemplate);
            resources.ApplyResources(this.p_exportTemplate, "p_exportTemplate");
            this.p_exportTemplate.Name = "p_exportTemplate";
            // 
            // metroLabel4
            // 
            resources.ApplyResources(this.metroLabel4, "metroLabel4");
            this.metroLabel4.ForeColor = System.Drawing.Color.Black;
            this.metroLabel4.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel4.Name = "metroLabel4";
            // 
            // b_devExportTemplate
            // 
            this.b_devExportTemplate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_devExportTemplate.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_devExportTemplate, "b_devExportTemplate");
            this.b_devExportTemplate.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_devExportTemplate.Name = "b_devExportTemplate";
            this.b_devExportTemplate.UseVisualStyleBackColor = false;
            this.b_devExportTemplate.Click += new System.EventHandler(this.b_devExportTemplate_Click);
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.metroLabel9);
            this.panel8.Controls.Add(this.cb_baseRegister);
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // metroLabel9
            // 
            resources.ApplyResources(this.metroLabel9, "metroLabel9");
            this.metroLabel9.ForeColor = System.Drawing.Color.Black;
            this.metroLabel9.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel9.Name = "metroLabel9";
            // 
            // cb_baseRegister
            // 
            this.cb_baseRegister.BackColor = System.Drawing.Color.White;
            this.cb_baseRegister.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_baseRegister.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_baseRegister, "cb_baseRegister");
            this.cb_baseRegister.FormattingEnabled = true;
            this.cb_baseRegister.GreyedBackColor = false;
            this.cb_baseRegister.Items.AddRange(new object[] {
            resources.GetString("cb_baseRegister.Items"),
            resources.GetString("cb_baseRegister.Items1")});
            this.cb_baseRegister.Name = "cb_baseRegister";
            this.cb_baseRegister.SelectedIndexChanged += new System.EventHandler(this.UpdateThisDevice);
            // 
            // p_devAdvanced
            // 
            this.p_devAdvanced.Controls.Add(this.nb_devTimeout);
            this.p_devAdvanced.Controls.Add(this.label11);
            this.p_devAdvanced.Controls.Add(this.label14);
            resources.ApplyResources(this.p_devAdvanced, "p_devAdvanced");
            this.p_devAdvanced.Name = "p_devAdvanced";
            // 
            // nb_devTimeout
            // 
            resources.ApplyResources(this.nb_devTimeout, "nb_devTimeout");
            this.nb_devTimeout.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_devTimeout.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_devTimeout.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nb_devTimeout.Name = "nb_devTimeout";
            this.nb_devTimeout.Value = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nb_devTimeout.ValueChanged += new System.EventHandler(this.UpdateThisDevice);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.ForeColor = System.Drawing.Color.Black;
            this.label14.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label14.Name = "label14";
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.label17);
            this.panel7.Controls.Add(this.label12);
            this.panel7.Controls.Add(this.l_devID);
            this.panel7.Controls.Add(this.b_deviceDelete);
            this.panel7.Controls.Add(this.panel4);
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.ForeColor = System.Drawing.Color.Black;
            this.label17.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label17.Name = "label17";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label12.Name = "label12";
            // 
            // l_devID
            // 
            resources.ApplyResources(this.l_devID, "l_devID");
            this.l_devID.ForeColor = System.Drawing.Color.Black;
            this.l_devID.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_devID.Name = "l_devID";
            // 
            // b_deviceDelete
            // 
            this.b_deviceDelete.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_deviceDelete.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_deviceDelete, "b_deviceDelete");
            this.b_deviceDelete.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_deviceDelete.Name = "b_deviceDelete";
            this.b_deviceDelete.UseVisualStyleBackColor = false;
            this.b_deviceDelete.Click += new System.EventHandler(this.b_deviceDelete_Click);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // p_rtuConfig
            // 
            this.p_rtuConfig.Controls.Add(this.p_addTemplate);
            this.p_rtuConfig.Controls.Add(this.cb_addReadSignal);
            this.p_rtuConfig.Controls.Add(this.metroLabel6);
            this.p_rtuConfig.Controls.Add(this.cb_pollAfterWrite);
            this.p_rtuConfig.Controls.Add(this.nb_timeInterFrame);
            this.p_rtuConfig.Controls.Add(this.metroLabel7);
            this.p_rtuConfig.Controls.Add(this.nb_RTUdevToAdd);
            this.p_rtuConfig.Controls.Add(this.b_addRTUDevice);
            this.p_rtuConfig.Controls.Add(this.label16);
            this.p_rtuConfig.Controls.Add(this.label15);
            this.p_rtuConfig.Controls.Add(this.label13);
            this.p_rtuConfig.Controls.Add(this.cb_dataType);
            this.p_rtuConfig.Controls.Add(this.cb_baudrate);
            this.p_rtuConfig.Controls.Add(this.label3);
            this.p_rtuConfig.Controls.Add(this.label8);
            resources.ApplyResources(this.p_rtuConfig, "p_rtuConfig");
            this.p_rtuConfig.Name = "p_rtuConfig";
            // 
            // p_addTemplate
            // 
            this.p_addTemplate.Controls.Add(this.metroLabel1);
            this.p_addTemplate.Controls.Add(this.b_templateRTU);
            resources.ApplyResources(this.p_addTemplate, "p_addTemplate");
            this.p_addTemplate.Name = "p_addTemplate";
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.Black;
            this.metroLabel1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel1.Name = "metroLabel1";
            // 
            // b_templateRTU
            // 
            this.b_templateRTU.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_templateRTU.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_templateRTU, "b_templateRTU");
            this.b_templateRTU.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_templateRTU.Name = "b_templateRTU";
            this.b_templateRTU.UseVisualStyleBackColor = false;
            this.b_templateRTU.Click += new System.EventHandler(this.b_template_Click);
            // 
            // cb_addReadSignal
            // 
            resources.ApplyResources(this.cb_addReadSignal, "cb_addReadSignal");
            this.cb_addReadSignal.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_addReadSignal.Name = "cb_addReadSignal";
            this.cb_addReadSignal.CheckedChanged += new System.EventHandler(this.cb_addReadSignal_CheckedChanged);
            this.cb_addReadSignal.Validated += new System.EventHandler(this.UpdateRtuNode);
            // 
            // metroLabel6
            // 
            resources.ApplyResources(this.metroLabel6, "metroLabel6");
            this.metroLabel6.ForeColor = System.Drawing.Color.Black;
            this.metroLabel6.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel6.Name = "metroLabel6";
            // 
            // cb_pollAfterWrite
            // 
            resources.ApplyResources(this.cb_pollAfterWrite, "cb_pollAfterWrite");
            this.cb_pollAfterWrite.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_pollAfterWrite.Name = "cb_pollAfterWrite";
            this.cb_pollAfterWrite.Validated += new System.EventHandler(this.UpdateRtuNode);
            // 
            // nb_timeInterFrame
            // 
            resources.ApplyResources(this.nb_timeInterFrame, "nb_timeInterFrame");
            this.nb_timeInterFrame.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_timeInterFrame.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nb_timeInterFrame.Name = "nb_timeInterFrame";
            this.nb_timeInterFrame.Validated += new System.EventHandler(this.UpdateRtuNode);
            // 
            // metroLabel7
            // 
            resources.ApplyResources(this.metroLabel7, "metroLabel7");
            this.metroLabel7.ForeColor = System.Drawing.Color.Black;
            this.metroLabel7.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel7.Name = "metroLabel7";
            // 
            // nb_RTUdevToAdd
            // 
            resources.ApplyResources(this.nb_RTUdevToAdd, "nb_RTUdevToAdd");
            this.nb_RTUdevToAdd.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_RTUdevToAdd.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_RTUdevToAdd.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_RTUdevToAdd.Name = "nb_RTUdevToAdd";
            this.nb_RTUdevToAdd.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // b_addRTUDevice
            // 
            this.b_addRTUDevice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_addRTUDevice.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_addRTUDevice, "b_addRTUDevice");
            this.b_addRTUDevice.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_addRTUDevice.Name = "b_addRTUDevice";
            this.b_addRTUDevice.UseVisualStyleBackColor = false;
            this.b_addRTUDevice.Click += new System.EventHandler(this.b_addRTUDevice_Click);
            this.b_addRTUDevice.KeyDown += new System.Windows.Forms.KeyEventHandler(this.b_addRTUDevice_KeyDown);
            this.b_addRTUDevice.KeyUp += new System.Windows.Forms.KeyEventHandler(this.b_addRTUDevice_KeyUp);
            this.b_addRTUDevice.MouseClick += new System.Windows.Forms.MouseEventHandler(this.b_addRTUDevice_MouseClick);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.ForeColor = System.Drawing.Color.Black;
            this.label16.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label16.Name = "label16";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label15.Name = "label15";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            // 
            // cb_dataType
            // 
            this.cb_dataType.BackColor = System.Drawing.Color.White;
            this.cb_dataType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_dataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_dataType, "cb_dataType");
            this.cb_dataType.FormattingEnabled = true;
            this.cb_dataType.GreyedBackColor = false;
            this.cb_dataType.Items.AddRange(new object[] {
            resources.GetString("cb_dataType.Items"),
            resources.GetString("cb_dataType.Items1"),
            resources.GetString("cb_dataType.Items2"),
            resources.GetString("cb_dataType.Items3")});
            this.cb_dataType.Name = "cb_dataType";
            this.cb_dataType.SelectedIndexChanged += new System.EventHandler(this.cb_dataType_SelectedIndexChanged);
            this.cb_dataType.Validated += new System.EventHandler(this.UpdateRtuNode);
            // 
            // cb_baudrate
            // 
            this.cb_baudrate.BackColor = System.Drawing.Color.White;
            this.cb_baudrate.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_baudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_baudrate, "cb_baudrate");
            this.cb_baudrate.FormattingEnabled = true;
            this.cb_baudrate.GreyedBackColor = false;
            this.cb_baudrate.Items.AddRange(new object[] {
            resources.GetString("cb_baudrate.Items"),
            resources.GetString("cb_baudrate.Items1"),
            resources.GetString("cb_baudrate.Items2"),
            resources.GetString("cb_baudrate.Items3"),
            resources.GetString("cb_baudrate.Items4"),
            resources.GetString("cb_baudrate.Items5"),
            resources.GetString("cb_baudrate.Items6"),
            resources.GetString("cb_baudrate.Items7")});
            this.cb_baudrate.Name = "cb_baudrate";
            this.cb_baudrate.Validated += new System.EventHandler(this.UpdateRtuNode);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label3.Name = "label3";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            // 
            // p_tcpConfig
            // 
            this.p_tcpConfig.Controls.Add(this.metroLabel3);
            this.p_tcpConfig.Controls.Add(this.b_templateTCP);
            this.p_tcpConfig.Controls.Add(this.nb_TCPdevToAdd);
            this.p_tcpConfig.Controls.Add(this.label18);
            this.p_tcpConfig.Controls.Add(this.b_addTCPDevice);
            this.p_tcpConfig.Controls.Add(this.cb_tcpAdvanced);
            this.p_tcpConfig.Controls.Add(this.p_tcpAdvanced);
            this.p_tcpConfig.Controls.Add(this.nb_tcpPort);
            this.p_tcpConfig.Controls.Add(this.label23);
            this.p_tcpConfig.Controls.Add(this.tb_tcpIP);
            this.p_tcpConfig.Controls.Add(this.tb_tcpName);
            this.p_tcpConfig.Controls.Add(this.label20);
            this.p_tcpConfig.Controls.Add(this.label21);
            resources.ApplyResources(this.p_tcpConfig, "p_tcpConfig");
            this.p_tcpConfig.Name = "p_tcpConfig";
            // 
            // metroLabel3
            // 
            resources.ApplyResources(this.metroLabel3, "metroLabel3");
            this.metroLabel3.ForeColor = System.Drawing.Color.Black;
            this.metroLabel3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel3.Name = "metroLabel3";
            // 
            // b_templateTCP
            // 
            this.b_templateTCP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_templateTCP.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_templateTCP, "b_templateTCP");
            this.b_templateTCP.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_templateTCP.Name = "b_templateTCP";
            this.b_templateTCP.UseVisualStyleBackColor = false;
            this.b_templateTCP.Click += new System.EventHandler(this.b_templateTCP_Click);
            // 
            // nb_TCPdevToAdd
            // 
            resources.ApplyResources(this.nb_TCPdevToAdd, "nb_TCPdevToAdd");
            this.nb_TCPdevToAdd.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_TCPdevToAdd.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_TCPdevToAdd.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_TCPdevToAdd.Name = "nb_TCPdevToAdd";
            this.nb_TCPdevToAdd.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.ForeColor = System.Drawing.Color.Black;
            this.label18.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label18.Name = "label18";
            // 
            // b_addTCPDevice
            // 
            this.b_addTCPDevice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_addTCPDevice.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_addTCPDevice, "b_addTCPDevice");
            this.b_addTCPDevice.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_addTCPDevice.Name = "b_addTCPDevice";
            this.b_addTCPDevice.UseVisualStyleBackColor = false;
            this.b_addTCPDevice.Click += new System.EventHandler(this.b_addTCPDevice_Click);
            this.b_addTCPDevice.KeyDown += new System.Windows.Forms.KeyEventHandler(this.b_addRTUDevice_KeyDown);
            this.b_addTCPDevice.KeyUp += new System.Windows.Forms.KeyEventHandler(this.b_addRTUDevice_KeyUp);
            this.b_addTCPDevice.MouseClick += new System.Windows.Forms.MouseEventHandler(this.b_addRTUDevice_MouseClick);
            // 
            // cb_tcpAdvanced
            // 
            resources.ApplyResources(this.cb_tcpAdvanced, "cb_tcpAdvanced");
            this.cb_tcpAdvanced.Checked = true;
            this.cb_tcpAdvanced.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_tcpAdvanced.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_tcpAdvanced.Name = "cb_tcpAdvanced";
            this.cb_tcpAdvanced.CheckedChanged += new System.EventHandler(this.cb_tcpAdvanced_CheckedChanged);
            // 
            // p_tcpAdvanced
            // 
            this.p_tcpAdvanced.Controls.Add(this.label29);
            this.p_tcpAdvanced.Controls.Add(this.nb_tcpRxTimeout);
            this.p_tcpAdvanced.Controls.Add(this.label30);
            this.p_tcpAdvanced.Controls.Add(this.nb_tcpConnTimeout);
            this.p_tcpAdvanced.Controls.Add(this.nb_tcpTimeInterFrame);
            this.p_tcpAdvanced.Controls.Add(this.nb_tcpRetryTimeout);
            this.p_tcpAdvanced.Controls.Add(this.label28);
            this.p_tcpAdvanced.Controls.Add(this.label22);
            this.p_tcpAdvanced.Controls.Add(this.l_tcpRxTimeout);
            this.p_tcpAdvanced.Controls.Add(this.label19);
            this.p_tcpAdvanced.Controls.Add(this.label26);
            this.p_tcpAdvanced.Controls.Add(this.nb_tcpTimeInterFrameSlave);
            this.p_tcpAdvanced.Controls.Add(this.label27);
            this.p_tcpAdvanced.Controls.Add(this.label25);
            this.p_tcpAdvanced.Controls.Add(this.label24);
            resources.ApplyResources(this.p_tcpAdvanced, "p_tcpAdvanced");
            this.p_tcpAdvanced.Name = "p_tcpAdvanced";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.ForeColor = System.Drawing.Color.Black;
            this.label29.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label29.Name = "label29";
            // 
            // nb_tcpRxTimeout
            // 
            resources.ApplyResources(this.nb_tcpRxTimeout, "nb_tcpRxTimeout");
            this.nb_tcpRxTimeout.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_tcpRxTimeout.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_tcpRxTimeout.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nb_tcpRxTimeout.Name = "nb_tcpRxTimeout";
            this.nb_tcpRxTimeout.Value = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nb_tcpRxTimeout.ValueChanged += new System.EventHandler(this.UpdateTCPNodeNoRefresh);
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.ForeColor = System.Drawing.Color.Black;
            this.label30.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label30.Name = "label30";
            // 
            // nb_tcpConnTimeout
            // 
            resources.ApplyResources(this.nb_tcpConnTimeout, "nb_tcpConnTimeout");
            this.nb_tcpConnTimeout.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_tcpConnTimeout.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_tcpConnTimeout.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nb_tcpConnTimeout.Name = "nb_tcpConnTimeout";
            this.nb_tcpConnTimeout.Value = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nb_tcpConnTimeout.ValueChanged += new System.EventHandler(this.UpdateTCPNodeNoRefresh);
            // 
            // nb_tcpTimeInterFrame
            // 
            resources.ApplyResources(this.nb_tcpTimeInterFrame, "nb_tcpTimeInterFrame");
            this.nb_tcpTimeInterFrame.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_tcpTimeInterFrame.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nb_tcpTimeInterFrame.Name = "nb_tcpTimeInterFrame";
            this.nb_tcpTimeInterFrame.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nb_tcpTimeInterFrame.ValueChanged += new System.EventHandler(this.UpdateTCPNodeNoRefresh);
            // 
            // nb_tcpRetryTimeout
            // 
            resources.ApplyResources(this.nb_tcpRetryTimeout, "nb_tcpRetryTimeout");
            this.nb_tcpRetryTimeout.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_tcpRetryTimeout.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_tcpRetryTimeout.Name = "nb_tcpRetryTimeout";
            this.nb_tcpRetryTimeout.Value = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nb_tcpRetryTimeout.ValueChanged += new System.EventHandler(this.UpdateTCPNodeNoRefresh);
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.ForeColor = System.Drawing.Color.Black;
            this.label28.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label28.Name = "label28";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.ForeColor = System.Drawing.Color.Black;
            this.label22.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label22.Name = "label22";
            // 
            // l_tcpRxTimeout
            // 
            resources.ApplyResources(this.l_tcpRxTimeout, "l_tcpRxTimeout");
            this.l_tcpRxTimeout.ForeColor = System.Drawing.Color.Black;
            this.l_tcpRxTimeout.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_tcpRxTimeout.Name = "l_tcpRxTimeout";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.ForeColor = System.Drawing.Color.Black;
            this.label19.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label19.Name = "label19";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.ForeColor = System.Drawing.Color.Black;
            this.label26.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label26.Name = "label26";
            // 
            // nb_tcpTimeInterFrameSlave
            // 
            resources.ApplyResources(this.nb_tcpTimeInterFrameSlave, "nb_tcpTimeInterFrameSlave");
            this.nb_tcpTimeInterFrameSlave.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_tcpTimeInterFrameSlave.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nb_tcpTimeInterFrameSlave.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nb_tcpTimeInterFrameSlave.Name = "nb_tcpTimeInterFrameSlave";
            this.nb_tcpTimeInterFrameSlave.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nb_tcpTimeInterFrameSlave.ValueChanged += new System.EventHandler(this.UpdateTCPNodeNoRefresh);
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.ForeColor = System.Drawing.Color.Black;
            this.label27.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label27.Name = "label27";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.ForeColor = System.Drawing.Color.Black;
            this.label25.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label25.Name = "label25";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.ForeColor = System.Drawing.Color.Black;
            this.label24.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label24.Name = "label24";
            // 
            // nb_tcpPort
            // 
            resources.ApplyResources(this.nb_tcpPort, "nb_tcpPort");
            this.nb_tcpPort.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_tcpPort.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nb_tcpPort.Name = "nb_tcpPort";
            this.nb_tcpPort.ValueChanged += new System.EventHandler(this.UpdateTCPNode);
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.ForeColor = System.Drawing.Color.Black;
            this.label23.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label23.Name = "label23";
            // 
            // tb_tcpIP
            // 
            resources.ApplyResources(this.tb_tcpIP, "tb_tcpIP");
            this.tb_tcpIP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_tcpIP.JalvirixStyle = QuameTix.JalvirixTextBoxStyle.OEM;
            this.tb_tcpIP.Name = "tb_tcpIP";
            this.tb_tcpIP.Validating += new System.ComponentModel.CancelEventHandler(this.tb_tcpIP_Validating);
            this.tb_tcpIP.Validated += new System.EventHandler(this.UpdateTCPNode);
            // 
            // tb_tcpName
            // 
            resources.ApplyResources(this.tb_tcpName, "tb_tcpName");
            this.tb_tcpName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_tcpName.JalvirixStyle = QuameTix.JalvirixTextBoxStyle.OEM;
            this.tb_tcpName.Name = "tb_tcpName";
            this.tb_tcpName.TextChanged += new System.EventHandler(this.UpdateTCPNode);
            this.tb_tcpName.Validating += new System.ComponentModel.CancelEventHandler(this.tb_tcpName_Validating);
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.ForeColor = System.Drawing.Color.Black;
            this.label20.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label20.Name = "label20";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.ForeColor = System.Drawing.Color.Black;
            this.label21.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label21.Name = "label21";
            // 
            // p_devDeleteMultiple
            // 
            this.p_devDeleteMultiple.Controls.Add(this.b_deviceDeleteMultiple);
            this.p_devDeleteMultiple.Controls.Add(this.label31);
            resources.ApplyResources(this.p_devDeleteMultiple, "p_devDeleteMultiple");
            this.p_devDeleteMultiple.Name = "p_devDeleteMultiple";
            // 
            // b_deviceDeleteMultiple
            // 
            this.b_deviceDeleteMultiple.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_deviceDeleteMultiple.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_deviceDeleteMultiple, "b_deviceDeleteMultiple");
            this.b_deviceDeleteMultiple.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_deviceDeleteMultiple.Name = "b_deviceDeleteMultiple";
            this.b_deviceDeleteMultiple.UseVisualStyleBackColor = false;
            this.b_deviceDeleteMultiple.Click += new System.EventHandler(this.b_deviceDeleteMultiple_Click);
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.ForeColor = System.Drawing.Color.Black;
            this.label31.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label31.Name = "label31";
            // 
            // tt_mbm
            // 
            this.tt_mbm.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_mbm.StyleManager = null;
            this.tt_mbm.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // nb_deadband
            // 
            this.nb_deadband.DecimalPlaces = 2;
            resources.ApplyResources(this.nb_deadband, "nb_deadband");
            this.nb_deadband.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nb_deadband.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_deadband.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_deadband.Name = "nb_deadband";
            this.nb_deadband.Validated += new System.EventHandler(this.control_Leave);
            // 
            // p_pollRecords
            // 
            this.p_pollRecords.Controls.Add(this.b_pollRecords);
            this.p_pollRecords.Controls.Add(this.label34);
            this.p_pollRecords.Controls.Add(this.cb_enablePollRecords);
            this.p_pollRecords.Controls.Add(this.label33);
            this.p_pollRecords.Controls.Add(this.panel3);
            this.p_pollRecords.Controls.Add(this.label32);
            resources.ApplyResources(this.p_pollRecords, "p_pollRecords");
            this.p_pollRecords.Name = "p_pollRecords";
            // 
            // b_pollRecords
            // 
            this.b_pollRecords.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.b_pollRecords, "b_pollRecords");
            this.b_pollRecords.ForeColor = System.Drawing.Color.DimGray;
            this.b_pollRecords.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_pollRecords.Name = "b_pollRecords";
            this.b_pollRecords.UseVisualStyleBackColor = false;
            this.b_pollRecords.Click += new System.EventHandler(this.b_pollRecords_Click);
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.ForeColor = System.Drawing.Color.Black;
            this.label34.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label34.Name = "label34";
            // 
            // cb_enablePollRecords
            // 
            resources.ApplyResources(this.cb_enablePollRecords, "cb_enablePollRecords");
            this.cb_enablePollRecords.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_enablePollRecords.Name = "cb_enablePollRecords";
            this.cb_enablePollRecords.CheckedChanged += new System.EventHandler(this.cb_enablePollRecords_CheckedChanged);
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.ForeColor = System.Drawing.Color.Black;
            this.label33.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label33.Name = "label33";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.ForeColor = System.Drawing.Color.DimGray;
            this.label32.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label32.Name = "label32";
            // 
            // metroLabel8
            // 
            resources.ApplyResources(this.metroLabel8, "metroLabel8");
            this.metroLabel8.ForeColor = System.Drawing.Color.Black;
            this.metroLabel8.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel8.Name = "metroLabel8";
            // 
            // rb_typeBoth
            // 
            resources.ApplyResources(this.rb_typeBoth, "rb_typeBoth");
            this.rb_typeBoth.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_typeBoth.Name = "rb_typeBoth";
            this.rb_typeBoth.CheckedChanged += new System.EventHandler(this.rb_typeBoth_CheckedChanged);
            this.rb_typeBoth.Validated += new System.EventHandler(this.control_Leave);
            // 
            // b_addTCPNode
            // 
            this.b_addTCPNode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_addTCPNode.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_addTCPNode, "b_addTCPNode");
            this.b_addTCPNode.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_addTCPNode.Name = "b_addTCPNode";
            this.b_addTCPNode.UseVisualStyleBackColor = false;
            this.b_addTCPNode.Click += new System.EventHandler(this.b_addTCPNode_Click);
            this.b_addTCPNode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.b_addTCPNode_KeyDown);
            this.b_addTCPNode.KeyUp += new System.Windows.Forms.KeyEventHandler(this.b_addTCPNode_KeyUp);
            this.b_addTCPNode.MouseClick += new System.Windows.Forms.MouseEventHandler(this.b_addTCPNode_MouseClick);
            // 
            // b_deleteTCPNode
            // 
            this.b_deleteTCPNode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.b_deleteTCPNode, "b_deleteTCPNode");
            this.b_deleteTCPNode.ForeColor = System.Drawing.Color.DimGray;
            this.b_deleteTCPNode.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_deleteTCPNode.Name = "b_deleteTCPNode";
            this.b_deleteTCPNode.UseVisualStyleBackColor = false;
            this.b_deleteTCPNode.Click += new System.EventHandler(this.b_deleteTCPNode_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            // 
            // l_devicestitle
            // 
            resources.ApplyResources(this.l_devicestitle, "l_devicestitle");
            this.l_devicestitle.ForeColor = System.Drawing.Color.DimGray;
            this.l_devicestitle.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.l_devicestitle.Name = "l_devicestitle";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            // 
            // rb_typeTCP
            // 
            resources.ApplyResources(this.rb_typeTCP, "rb_typeTCP");
            this.rb_typeTCP.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_typeTCP.Name = "rb_typeTCP";
            this.rb_typeTCP.CheckedChanged += new System.EventHandler(this.rb_typeTCP_CheckedChanged);
            this.rb_typeTCP.Validated += new System.EventHandler(this.control_Leave);
            // 
            // rb_typeRTU
            // 
            resources.ApplyResources(this.rb_typeRTU, "rb_typeRTU");
            this.rb_typeRTU.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_typeRTU.Name = "rb_typeRTU";
            this.rb_typeRTU.CheckedChanged += new System.EventHandler(this.rb_typeRTU_CheckedChanged);
            this.rb_typeRTU.Validated += new System.EventHandler(this.control_Leave);
            // 
            // metroLabel10
            // 
            resources.ApplyResources(this.metroLabel10, "metroLabel10");
            this.metroLabel10.ForeColor = System.Drawing.Color.DimGray;
            this.metroLabel10.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.metroLabel10.Name = "metroLabel10";
            // 
            // cb_stopBits
            // 
            this.cb_stopBits.BackColor = System.Drawing.Color.White;
            this.cb_stopBits.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_stopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_stopBits, "cb_stopBits");
            this.cb_stopBits.FormattingEnabled = true;
            this.cb_stopBits.GreyedBackColor = false;
            this.cb_stopBits.Items.AddRange(new object[] {
            resources.GetString("cb_stopBits.Items"),
            resources.GetString("cb_stopBits.Items1")});
            this.cb_stopBits.Name = "cb_stopBits";
            this.cb_stopBits.Validated += new System.EventHandler(this.control_Leave);
            // 
            // tv_devices
            // 
            this.tv_devices.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tv_devices.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            resources.ApplyResources(this.tv_devices, "tv_devices");
            this.tv_devices.ItemHeight = 22;
            this.tv_devices.Name = "tv_devices";
            this.tv_devices.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_devices.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_devices.Nodes1"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_devices.Nodes2"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_devices.Nodes3")))});
            this.tv_devices.SelectedNodes = ((System.Collections.Generic.List<System.Windows.Forms.TreeNode>)(resources.GetObject("tv_devices.SelectedNodes")));
            this.tv_devices.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_devices_BeforeCheck);
            this.tv_devices.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tv_devices_AfterCheck);
            this.tv_devices.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_devices_BeforeExpand);
            this.tv_devices.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tv_devices_DrawNode);
            this.tv_devices.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_devices_BeforeSelect);
            this.tv_devices.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_devices_AfterSelect);
            // 
            // cb_parity
            // 
            this.cb_parity.BackColor = System.Drawing.Color.White;
            this.cb_parity.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_parity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_parity, "cb_parity");
            this.cb_parity.FormattingEnabled = true;
            this.cb_parity.GreyedBackColor = false;
            this.cb_parity.Items.AddRange(new object[] {
            resources.GetString("cb_parity.Items"),
            resources.GetString("cb_parity.Items1"),
            resources.GetString("cb_parity.Items2")});
            this.cb_parity.Name = "cb_parity";
            this.cb_parity.Validated += new System.EventHandler(this.control_Leave);
            // 
            // cb_dataBits
            // 
            this.cb_dataBits.BackColor = System.Drawing.Color.White;
            this.cb_dataBits.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_dataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_dataBits, "cb_dataBits");
            this.cb_dataBits.FormattingEnabled = true;
            this.cb_dataBits.GreyedBackColor = false;
            this.cb_dataBits.Items.AddRange(new object[] {
            resources.GetString("cb_dataBits.Items"),
            resources.GetString("cb_dataBits.Items1")});
            this.cb_dataBits.Name = "cb_dataBits";
            this.cb_dataBits.Validated += new System.EventHandler(this.control_Leave);
            // 
            // frmExternalMBM
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.nb_deadband);
            this.Controls.Add(this.p_pollRecords);
            this.Controls.Add(this.metroLabel8);
            this.Controls.Add(this.p_devDeleteMultiple);
            this.Controls.Add(this.rb_typeBoth);
            this.Controls.Add(this.b_addTCPNode);
            this.Controls.Add(this.b_deleteTCPNode);
            this.Controls.Add(this.p_tcpConfig);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.p_rtuConfig);
            this.Controls.Add(this.cb_stopBits);
            this.Controls.Add(this.p_slaveInfo);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.tv_devices);
            this.Controls.Add(this.cb_parity);
            this.Controls.Add(this.rb_typeRTU);
            this.Controls.Add(this.rb_typeTCP);
            this.Controls.Add(this.cb_dataBits);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.l_devicestitle);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.metroLabel10);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmExternalMBM";
            this.Load += new System.EventHandler(this.frmExternalMBM_Load);
            this.p_slaveInfo.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devIndex)).EndInit();
            this.p_exportTemplate.ResumeLayout(false);
            this.p_exportTemplate.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.p_devAdvanced.ResumeLayout(false);
            this.p_devAdvanced.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devTimeout)).EndInit();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.p_rtuConfig.ResumeLayout(false);
            this.p_rtuConfig.PerformLayout();
            this.p_addTemplate.ResumeLayout(false);
            this.p_addTemplate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeInterFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_RTUdevToAdd)).EndInit();
            this.p_tcpConfig.ResumeLayout(false);
            this.p_tcpConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_TCPdevToAdd)).EndInit();
            this.p_tcpAdvanced.ResumeLayout(false);
            this.p_tcpAdvanced.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpRxTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpConnTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpTimeInterFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpRetryTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpTimeInterFrameSlave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpPort)).EndInit();
            this.p_devDeleteMultiple.ResumeLayout(false);
            this.p_devDeleteMultiple.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_deadband)).EndInit();
            this.p_pollRecords.ResumeLayout(false);
            this.p_pollRecords.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected internal System.Windows.Forms.Panel panel1;
        private QuameTix.JalvirixLabel label1;
        private QuameTix.JalvirixLabel label5;
        protected internal System.Windows.Forms.Panel panel2;
        public QuameTix.JalvirixLabel l_devicestitle;
        private QuameTix.JalvirixLabel label3;
        private QuameTix.JalvirixLabel label4;
        private QuameTix.JalvirixLabel label6;
        private QuameTix.JalvirixLabel label7;
        private QuameTix.JalvirixLabel label8;
        private QuameTix.ComboBoxEx cb_baudrate;
        private QuameTix.ComboBoxEx cb_dataBits;
        private QuameTix.JalvirixLabel label9;
        private QuameTix.JalvirixLabel label10;
        private QuameTix.JalvirixLabel label11;
        public QuameTix.ComboBoxEx cb_parity;
        public QuameTix.ComboBoxEx cb_stopBits;
        /// <summary>
        /// Public, so code outside the form can reach the tree directly.
        /// </summary>
        public QuameTix.TriStateTreeView tv_devices;
        protected internal System.Windows.Forms.Panel p_slaveInfo;
        protected internal System.Windows.Forms.Panel p_rtuConfig;
        protected internal System.Windows.Forms.Panel p_tcpConfig;
        /// <summary>
        /// Holds the loaded device's position as text, read back by UpdateThisDevice.
        /// </summary>
        private QuameTix.JalvirixLabel l_devID;
        private QuameTix.JalvirixLabel label12;
        private QuameTix.JalvirixLabel label13;
        public QuameTix.ComboBoxEx cb_dataType;
        private QuameTix.JalvirixLabel label14;
        private QuameTix.JalvirixLabel label15;
        private QuameTix.JalvirixLabel label16;
        private QuameTix.JalvirixButton b_deviceDelete;
        private QuameTix.JalvirixLabel label17;
        private QuameTix.JalvirixButton b_addRTUDevice;
        private QuameTix.JalvirixLabel label23;
        private QuameTix.JalvirixButton b_addTCPDevice;
        private QuameTix.JalvirixLabel label18;
        private QuameTix.JalvirixLabel label19;
        private QuameTix.JalvirixLabel label20;
        private QuameTix.JalvirixLabel label21;
        private QuameTix.NumericBoxEx nb_tcpTimeInterFrameSlave;
        private QuameTix.NumericBoxEx nb_tcpPort;
        private QuameTix.JalvirixLabel label22;
        private QuameTix.JalvirixLabel label28;
        private QuameTix.JalvirixLabel l_tcpRxTimeout;
        private QuameTix.JalvirixLabel label26;
        private QuameTix.JalvirixLabel label27;
        private QuameTix.JalvirixLabel label24;
        private QuameTix.JalvirixLabel label25;
        protected internal System.Windows.Forms.Panel p_tcpAdvanced;
        private QuameTix.JalvirixCheckBox cb_tcpAdvanced;
        private QuameTix.NumericBoxEx nb_tcpRxTimeout;
        private QuameTix.NumericBoxEx nb_tcpConnTimeout;
        private QuameTix.NumericBoxEx nb_tcpRetryTimeout;
        protected internal System.Windows.Forms.Panel p_devAdvanced;
        private QuameTix.NumericBoxEx nb_devTimeout;
        /// <summary>
        /// LoadSlaveInformation resets this range for each bus, and the designer starts it at
        /// 1..255.
        /// </summary>
        private QuameTix.NumericBoxEx nb_devIndex;
        private QuameTix.JalvirixLabel label29;
        private QuameTix.JalvirixLabel label30;
        private QuameTix.NumericBoxEx nb_tcpTimeInterFrame;
        private QuameTix.NumericBoxEx nb_RTUdevToAdd;
        private QuameTix.NumericBoxEx nb_TCPdevToAdd;
        protected internal System.Windows.Forms.Panel p_devDeleteMultiple;
        private QuameTix.JalvirixButton b_deviceDeleteMultiple;
        private QuameTix.JalvirixLabel label31;
        private System.Windows.Forms.Panel panel3;
        private QuameTix.JalvirixButton b_pollRecords;
        /// <summary>
        /// One tooltip component serves every control on the form.
        /// </summary>
        protected internal MetroFramework.Components.MetroToolTip tt_mbm;
        private QuameTix.JalvirixLabel label32;
        private QuameTix.JalvirixLabel label33;
        private QuameTix.JalvirixLabel label34;
        private TransparentPanel p_pollRecords;
        private QuameTix.JalvirixLabel metroLabel1;
        private QuameTix.JalvirixButton b_templateRTU;
        /// <summary>
        /// Designer range up to 100000. It is saved by UpdateRtuNode on Validated.
        /// </summary>
        public QuameTix.NumericBoxEx nb_timeInterFrame;
        private QuameTix.JalvirixLabel metroLabel2;
        private QuameTix.JalvirixLabel metroLabel3;
        private QuameTix.JalvirixButton b_templateTCP;
        private QuameTix.JalvirixButton b_devExportTemplate;
        private QuameTix.JalvirixLabel metroLabel4;
        private QuameTix.JalvirixButton b_devClone;
        private QuameTix.JalvirixLabel metroLabel5;
        private System.Windows.Forms.Panel panel4;
        public QuameTix.JalvirixRadioButton rb_typeTCP;
        public QuameTix.JalvirixRadioButton rb_typeRTU;
        public QuameTix.JalvirixTextBox tb_devName;
        public QuameTix.JalvirixTextBox tb_tcpIP;
        public QuameTix.JalvirixTextBox tb_tcpName;
        public QuameTix.JalvirixButton b_deleteTCPNode;
        public QuameTix.JalvirixButton b_addTCPNode;
        public QuameTix.JalvirixRadioButton rb_typeBoth;
        public QuameTix.JalvirixCheckBox cb_enablePollRecords;
        public QuameTix.JalvirixTextBox tb_devManufacturer;
        public QuameTix.JalvirixCheckBox cb_addReadSignal;
        public QuameTix.JalvirixLabel metroLabel6;
        public QuameTix.JalvirixCheckBox cb_pollAfterWrite;
        public QuameTix.JalvirixLabel metroLabel7;
        /// <summary>
        /// The upper limit comes from UpdateMaxDeadBand. The designer starts it at a maximum of 1
        /// with two decimal places.
        /// </summary>
        public QuameTix.NumericBoxEx nb_deadband;
        private QuameTix.JalvirixLabel metroLabel8;
        private System.Windows.Forms.Panel panel5;
        private QuameTix.JalvirixLabel metroLabel10;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private QuameTix.JalvirixLabel metroLabel9;
        /// <summary>
        /// Two items, mapped to ModbusBase by position in both the load and the save.
        /// </summary>
        public QuameTix.ComboBoxEx cb_baseRegister;
    }
}
