/*
 * Edits a list of external LON devices shown in a tri-state tree, where a root node holds one
 * child per device, and mirrors every change into _devicesList. For each device, its list
 * position, the child node's Index and the device's own Index field are kept equal. Adding,
 * cloning, importing, editing, checking and deleting each change or replace list entries and then
 * raise an event (AddDevice, CloneDevice, AddXIFFile, ModifyDevice, RemoveDevice) that carries the
 * device. The MyEventArgs flag is true only for the last item of a batch. The global domain,
 * subnet, node and poll settings are only validated here and reported through UpdateInfo.
 * InitializeDevicesArray must run before any tree event reads _devicesList, which is null until
 * then.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Projects;

using MetroFramework.Components;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.LON.External
{
    /// <summary>
    /// Borderless form with a white background; every control event handler is attached in
    /// InitializeComponent, so renaming a handler needs the matching change there.
    /// </summary>
    public class frmExternalLon : Form
    {
        #region [ Delegates + Events ]

        /// <summary>
        /// Raised with the original sender and EventArgs when a global setting validates, and when
        /// a domain length change resizes tb_domain; it carries no device.
        /// </summary>
        public event EventHandler UpdateInfo;
        /// <summary>
        /// The sender is the newly added LonDevice, not the form.
        /// </summary>
        public event EventHandler<MyEventArgs> AddDevice;
        /// <summary>
        /// The sender is the imported XifTemplate; the MyEventArgs carry the LonDevice created from
        /// it.
        /// </summary>
        public event EventHandler<MyEventArgs> AddXIFFile;
        /// <summary>
        /// The sender is the list entry that has just replaced the edited device.
        /// </summary>
        public event EventHandler<MyEventArgs> ModifyDevice;
        /// <summary>
        /// The sender is the device already taken out of the list; its Index still holds the
        /// position it had before removal.
        /// </summary>
        public event EventHandler<MyEventArgs> RemoveDevice;
        /// <summary>
        /// The sender is the new device; the MyEventArgs also carry the source device it was named
        /// after.
        /// </summary>
        public event EventHandler<MyEventArgs> CloneDevice;
        /// <summary>
        /// Raised with a null sender at the start of every AfterCheck, before any device is
        /// changed.
        /// </summary>
        public event EventHandler<MyEventArgs> StopUpdate;
        /// <summary>
        /// Forwarded unchanged from the b_editUNVT click.
        /// </summary>
        public event EventHandler ManageUNVT;

        #endregion [ Delegates + Events ]

        #region [ Variables + Definitions ]

        #region [ LON Devices ]

        /// <summary>
        /// Working copy of the devices, where the entry at position i matches child node i and has
        /// Index i; entries are replaced with new LonDevice objects rather than changed in place.
        /// </summary>
        public List<LonDevice> _devicesList;
        private Internal_Protocol _internalProtocol;
        readonly Color intesisGreen = JalvirixOem.CorporativeColor;
        /// <summary>
        /// While true, AfterCheck still raises StopUpdate but changes no device, raises no
        /// ModifyDevice and leaves updateNodeCounter alone.
        /// </summary>
        public bool autoCheckNode = false;
        public bool allowCreate = true;
        /// <summary>
        /// Upper bound checked by adding, cloning and importing; it is also passed to the
        /// clone-count dialog, and nb_devToAdd has the same maximum.
        /// </summary>
        private const int MAX_DEVICES = 128;

        #endregion [ LON Devices ]

        #region [ TreeView ]

        /// <summary>
        /// When not null, AfterSelect resets this node's colours to the tree's own before it
        /// handles the new selection.
        /// </summary>
        public TreeNode previousSelectedNode;
        /// <summary>
        /// Counts child check events during a cascade from the root, so that only the final one is
        /// reported with true.
        /// </summary>
        private int updateNodeCounter = 0;
        protected internal Panel panel1;
        private JalvirixLabel label1;
        protected internal Panel panel2;
        private JalvirixLabel label2;
        /// <summary>
        /// Selection is read both through SelectedNode and through the SelectedNodes list, which
        /// holds the whole multi-selection.
        /// </summary>
        public TriStateTreeView tv_devices;

        #endregion [ TreeView ]

        #region [ DevInfo ]

        /// <summary>
        /// Shown only when exactly one device is selected; it shares its location with p_importXIF.
        /// </summary>
        protected internal Panel p_devInfo;
        protected internal MetroToolTip tt_externalLON;
        private JalvirixButton b_devClone;
        private JalvirixLabel metroLabel5;
        private JalvirixTextBox tb_devName;
        private JalvirixTextBox tb_devNeuronID;
        private JalvirixLabel metroLabel3;
        /// <summary>
        /// Its Text is parsed as a whole number of domain bytes by the domain validation and resize
        /// handlers.
        /// </summary>
        public ComboBoxEx cb_domainLength;
        private JalvirixLabel metroLabel6;
        /// <summary>
        /// Limited to a maximum of 255 in InitializeComponent.
        /// </summary>
        public NumericBoxEx nb_subnet;
        private JalvirixLabel metroLabel7;
        private JalvirixLabel metroLabel8;
        /// <summary>
        /// Limited to a maximum of 127 in InitializeComponent.
        /// </summary>
        public NumericBoxEx nb_node;
        /// <summary>
        /// Both addressing radio buttons share one CheckedChanged handler, which enables either the
        /// Neuron ID box or the subnet and node boxes.
        /// </summary>
        public JalvirixRadioButton rb_typeNeuronID;
        public JalvirixRadioButton rb_typeSubnet;
        private JalvirixLabel metroLabel9;
        private JalvirixLabel metroLabel10;
        /// <summary>
        /// Ranges from 1 to 10000 and starts at 1.
        /// </summary>
        public NumericBoxEx nb_pollPeriod;
        private JalvirixLabel metroLabel2;
        private JalvirixLabel metroLabel13;
        private JalvirixLabel metroLabel12;
        private JalvirixLabel metroLabel11;
        /// <summary>
        /// Maximum 127; its Validated event saves the selected device through UpdateThisDevice.
        /// </summary>
        public NumericBoxEx nb_devNode;
        /// <summary>
        /// Maximum 255; its Validated event saves the selected device through UpdateThisDevice.
        /// </summary>
        public NumericBoxEx nb_devSubnet;

        #endregion [ DevInfo ]

        #region [ Advanced Parameters ]

        /// <summary>
        /// Holds cb_advancedConfig and the p_advanced panel that the check box shows or hides.
        /// </summary>
        public TransparentPanel p_extraParameters;
        public FlowLayoutPanel p_advanced;
        public Panel p_advancedNC;
        public Panel panel5;
        private JalvirixButton b_editUNVT;
        private JalvirixLabel label8;
        private JalvirixLabel label3;
        private JalvirixCheckBox cb_advancedConfig;

        #endregion [ Advanced Parameters ]

        #region [ AddDevices ]

        private JalvirixLabel label25;
        private JalvirixLabel label24;
        /// <summary>
        /// Number of devices b_addDevice_Click tries to add, from 1 to 128 and starting at 1.
        /// </summary>
        private NumericBoxEx nb_devToAdd;
        private JalvirixButton b_deleteDevice;
        private JalvirixButton b_addDevice;
        /// <summary>
        /// Must hold hex text whose length is twice the byte count chosen in cb_domainLength.
        /// </summary>
        public JalvirixTextBox tb_domain;

        #endregion [ AddDevices ]

        #region [ ImportXIF ]

        /// <summary>
        /// Shown while the root is selected or after the last device is deleted.
        /// </summary>
        private Panel p_importXIF;
        private JalvirixButton b_importXIF;
        private JalvirixLabel metroLabel4;

        #endregion [ ImportXIF ]

        #region [ Components ]

        /// <summary>
        /// Disposed in Dispose when the form is disposed.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion [ Components ]

        #endregion [ Variables + Definitions ]

        #region [ Constructors ]

        /// <summary>
        /// Only builds the controls; the device list and internal protocol are supplied later
        /// through the two Initialize methods.
        /// </summary>
        public frmExternalLon()
        {
            InitializeComponent();
        }

        #endregion [ Constructors ]

        #region [ Use Case Functions ]

        #region [ General Configuration ]

        #region [ Controls ]

        private void frmExternalLON_Load(object sender, EventArgs e)
        {
            // Runs on Load, after InitializeComponent has added every control, so the tab order
            // covers the whole layout.
            TabOrderManager tabOrder = new TabOrderManager(this);
            tabOrder.SetTabOrder();
            SetCustomTooltips();

            // this.Name is set to "frmExternalLon" in InitializeComponent, so that is the screen
            // name reported.
            JalvirixAnalytics.TrackScreen(this.Name);
            // The import panel takes the place of the device details panel. Only one of the two is
            // shown at a time, depending on whether the root or a device is selected.
            p_importXIF.Location = p_devInfo.Location;
        }

        /// <summary>
        /// Runs after InitializeComponent has already set tooltips from the form resources; calling
        /// SetToolTip again on the same control replaces that text with the string from Resources.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_externalLON.SetToolTip(tb_domain, Resources.tooltip_tb_domain);
            tt_externalLON.SetToolTip(cb_domainLength, Resources.tooltip_cb_domainLength);
            tt_externalLON.SetToolTip(nb_subnet, Resources.tooltip_nb_subnet);
            tt_externalLON.SetToolTip(nb_pollPeriod, Resources.tooltip_nb_pollPeriod);
            tt_externalLON.SetToolTip(nb_node, Resources.tooltip_nb_node);
            tt_externalLON.SetToolTip(rb_typeNeuronID, Resources.tooltip_rb_typeNeuronID);
            tt_externalLON.SetToolTip(rb_typeSubnet, Resources.tooltip_rb_typeNeuronID);
            tt_externalLON.SetToolTip(b_importXIF, Resources.tooltip_b_importXIF);
            tt_externalLON.SetToolTip(b_addDevice, Resources.tooltip_b_addDevice);
            tt_externalLON.SetToolTip(b_deleteDevice, Resources.tooltip_b_deleteDevice);
            tt_externalLON.SetToolTip(b_editUNVT, Resources.tooltip_b_editUNVT);
            tt_externalLON.SetToolTip(tb_devName, Resources.tooltip_tb_devName);
            tt_externalLON.SetToolTip(tb_devNeuronID, Resources.tooltip_tb_devNeuronID);
            tt_externalLON.SetToolTip(nb_devSubnet, Resources.tooltip_nb_devSubnet);
            tt_externalLON.SetToolTip(nb_devNode, Resources.tooltip_nb_devNode);
            tt_externalLON.SetToolTip(b_devClone, Resources.tooltip_b_devClone);
        }

        #endregion [ Controls ]

        #region [ Device Initialization ]

        /// <summary>
        /// The Index-based lookups used elsewhere assume each incoming device's Index already
        /// equals its position in devices; no renumbering happens here.
        /// </summary>
        internal void InitializeDevicesArray(List<LonDevice> devices)
        {
            // Copies the list so adding or removing entries here does not change the caller's
            // list; the LonDevice objects themselves are shared until an entry is replaced.
            _devicesList = new List<LonDevice>(devices.ToList<LonDevice>());
        }

        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        internal void InitializeInternalProtocol(Internal_Protocol internalProtocol)
        {
            _internalProtocol = internalProtocol;
        }

        #endregion [ Device Initialization ]

        #endregion [ General Configuration ]

        #region [ TreeView ]

        /// <summary>
        /// The tree is set to OwnerDrawAll in InitializeComponent; DrawDefault hands each node's
        /// drawing back to the system.
        /// </summary>
        private void tv_devices_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// Restores the colours of the previously selected node before the new selection is
        /// handled.
        /// </summary>
        private void tv_devices_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Any exception while handling the selection, such as a list index that no longer
            // matches a node, is logged, and delete is disabled.
            try
            {
                if (previousSelectedNode != null)
                {
                    previousSelectedNode.BackColor = tv_devices.BackColor;
                    previousSelectedNode.ForeColor = tv_devices.ForeColor;
                }

                // When more than one node is selected, both detail panels are hidden and only
                // deletion stays available.
                if (tv_devices.SelectedNodes.Count > 1)
                {
                    // Both panels are hidden, so no single device's details are shown for a
                    // multi-selection.
                    p_devInfo.Visible = false;
                    p_importXIF.Visible = false;
                    b_deleteDevice.Enabled = true;
                }
                else
                {
                    // If SelectedNode is null, the Parent access below throws, and the catch
                    // disables delete.
                    TreeNode selectedNode = tv_devices.SelectedNode;

                    // Child nodes are devices and show their details. The root shows the XIF
                    // import panel instead, and delete is disabled.
                    if (selectedNode.Parent != null) //is Device
                    {
                        p_importXIF.Visible = false;
                        // LoadDeviceInformation also makes p_devInfo visible.
                        LoadDeviceInformation(selectedNode);
                        b_deleteDevice.Enabled = true;
                    }
                    else //Is Devices
                    {
                        p_devInfo.Visible = false;
                        p_importXIF.Visible = true;
                        b_deleteDevice.Enabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                b_deleteDevice.Enabled = false;
            }
        }

        private void LoadDeviceInformation(TreeNode selectedNode)
        {
            p_devInfo.Visible = true;

            // A device's position in _devicesList is the same as its node's Index under the root
            // node. Adding, deleting and cloning all keep list and tree in the same order so this
            // lookup stays valid.
            int selectedID = selectedNode.Index;

            tb_devName.Text = _devicesList[selectedID].Name;
            // The byte array is shown as text through TypeUtils; SaveThisDevice converts it back
            // with StringToByteArray.
            tb_devNeuronID.Text = TypeUtils.ByteArrayToString(_devicesList[selectedID].NeuronID);
            nb_devNode.Value = _devicesList[selectedID].Node;
            nb_devSubnet.Value = _devicesList[selectedID].Subnet;
        }

        /// <summary>
        /// Handles Validated for the Neuron ID, subnet and node boxes. All four edited fields are
        /// saved together and reported with true, but the tree node is not refreshed, since only
        /// the name changes its text.
        /// </summary>
        private void UpdateThisDevice(object sender, EventArgs e)
        {
            if (tv_devices.SelectedNode != null)
            {
                int selectedID = tv_devices.SelectedNode.Index;
                SaveThisDevice(selectedID);
                ModifyDevice.Invoke(_devicesList[selectedID], new MyEventArgs(true));
            }
        }

        /// <summary>
        /// Only the node whose index matches is refreshed from the list.
        /// </summary>
        private void UpdateDeviceTreeView(int selectedID)
        {
            // Scans every child, so the cost grows with the device count, but at most one node
            // matches.
            foreach (TreeNode node in tv_devices.Nodes[0].Nodes)
            {
                if (selectedID == node.Index)
                {
                    node.Text = _devicesList[selectedID].Name;
                    node.Checked = _devicesList[selectedID].Enabled;
                }
            }
        }

        /// <summary>
        /// Builds a detached node whose Name and Text are both the device name; add, clone and
        /// import append it under the root.
        /// </summary>
        public TreeNode GetDeviceTreeNode(LonDevice dev)
        {
            return new TreeNode()
            {
                Name = dev.Name,
                Text = dev.Name,
                Checked = dev.Enabled
            };
        }

        /// <summary>
        /// Builds a new device from the current one plus the edited name, Neuron ID, subnet and
        /// node, then stores it at the same position.
        /// </summary>
        private void SaveThisDevice(int selectedID)
        {
            // Starts from a copy of the current entry, so fields this form does not edit carry
            // over unchanged.
            LonDevice selectedDevice = new LonDevice(_devicesList[selectedID]);

            selectedDevice.Name = tb_devName.Text;
            selectedDevice.NeuronID = TypeUtils.StringToByteArray(tb_devNeuronID.Text);
            selectedDevice.Subnet = (int)nb_devSubnet.Value;
            selectedDevice.Node = (int)nb_devNode.Value;

            // Any reference held to the old entry no longer sees later edits.
            _devicesList[selectedID] = selectedDevice;
        }

        /// <summary>
        /// Handles check changes both from a direct click on a device and from the cascade that
        /// follows checking the root. The enabled state is copied into the device list, and
        /// ModifyDevice is raised for each device.
        /// </summary>
        private void tv_devices_AfterCheck(object sender, TreeViewEventArgs e)
        {
            EventHandler<MyEventArgs> eventToInvoke = this.ModifyDevice;
            // StopUpdate is raised before any device is changed.
            StopUpdate.Invoke(null, new MyEventArgs());

            // A direct click on a single device is reported at once, with true.
            if (CommonUtils.TriStateTreeViewNodeClicked(tv_devices, e.Node) && e.Node.Parent != null && !autoCheckNode)
            {
                LonDevice clonedDevice = new LonDevice(_devicesList[e.Node.Index]);
                // Only the fully Checked state counts as enabled; any other tri-state value stores
                // false.
                clonedDevice.Enabled = tv_devices.GetChecked(e.Node) == TriStateTreeView.CheckState.Checked;
                _devicesList[e.Node.Index] = clonedDevice;
                eventToInvoke(clonedDevice, new MyEventArgs(true));
            }
            else
            {
                // Reaches here for check events that are not direct clicks, such as those cascaded
                // to each child after the root changes.
                if (e.Node.Parent != null && !autoCheckNode)
                {
                    // During a cascade from the root, updateNodeCounter counts the children that
                    // have changed. Checking the root sets it to -1, so with 3 devices it runs 0,
                    // 1, 2, and only the third event (2 == 3 - 1) carries true.
                    updateNodeCounter++;

                    // With a single device the first cascaded event already gives 0 == 0, so it
                    // carries true.
                    if (updateNodeCounter == e.Node.Parent.Nodes.Count - 1)
                    {
                        LonDevice clonedDevice = new LonDevice(_devicesList[e.Node.Index]);
                        clonedDevice.Enabled = tv_devices.GetChecked(e.Node) == TriStateTreeView.CheckState.Checked;
                        _devicesList[e.Node.Index] = clonedDevice;
                        eventToInvoke(clonedDevice, new MyEventArgs(true));
                    }
                    else
                    {
                        LonDevice clonedDevice = new LonDevice(_devicesList[e.Node.Index]);
                        clonedDevice.Enabled = tv_devices.GetChecked(e.Node) == TriStateTreeView.CheckState.Checked;
                        _devicesList[e.Node.Index] = clonedDevice;
                        eventToInvoke(clonedDevice, new MyEventArgs(false));
                    }
                }
                else if (e.Node.Parent == null && !autoCheckNode)
                {
                    // Checking the root starts a new cascade; the first child then brings the
                    // counter to 0.
                    updateNodeCounter = -1;
                }
            }
        }

        /// <summary>
        /// Nodes drawn in GrayText cannot be selected; BeforeExpand applies the same rule to
        /// expanding.
        /// </summary>
        private void tv_devices_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Compares by colour value, so a node counts as disabled only when its ForeColor is
            // exactly SystemColors.GrayText.
            if (SystemColors.GrayText == e.Node.ForeColor)
            {
                e.Cancel = true;
            }
        }

        private void tv_devices_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (SystemColors.GrayText == e.Node.ForeColor)
            {
                e.Cancel = true;
            }
        }

        #endregion [ TreeView ]

        #region [ DevInfo ]

        /// <summary>
        /// Asks how many copies to make and rejects the whole request if it would take the list
        /// past MAX_DEVICES. Nothing is created in that case.
        /// </summary>
        private void b_devClone_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog once its result and count have been read.
            using (frmCloneCount cf = new frmCloneCount(MAX_DEVICES))
            {
                cf.StartPosition = FormStartPosition.CenterParent;
                cf.ShowDialog();

                // Only Cancel aborts; any other dialog result goes on to read the count.
                if (cf.DialogResult == DialogResult.Cancel)
                {
                    return;
                }

                int numOfClones = cf.NumOfDevices;

                // With 126 devices, 3 clones give 129 and the request is refused; 2 clones give
                // exactly 128 and are allowed.
                if (_devicesList.Count + numOfClones > MAX_DEVICES)
                {
                    MetroFramework.MetroMessageBox.Show(this, String.Format(Resources.error_addDevices, MAX_DEVICES.ToString()), String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                for (int i = 0; i < numOfClones; i++)
                {
                    // The source device is read again from the selected node on each pass. Clones
                    // are named after it with a suffix from 0 upward, for example "Dev_0",
                    // "Dev_1".
                    LonDevice sourceDevice = new LonDevice(_devicesList[tv_devices.SelectedNode.Index]);

                    // CreateDevice builds a default device, so only the source's name is taken
                    // over here; the source itself reaches listeners through MyEventArgs.
                    CreateDevice(sourceDevice.Name + "_" + i.ToString());

                    // The selected node's parent is the root, so the new node lands last, at the
                    // same position as the device just appended.
                    tv_devices.SelectedNode.Parent.Nodes.Add(
                        GetDeviceTreeNode(_devicesList[_devicesList.Count - 1])
                    );

                    // Only the last clone's CloneDevice event carries true.
                    if (i == numOfClones - 1)
                    {
                        CloneDevice.Invoke(_devicesList.Last(), new MyEventArgs(true, sourceDevice));
                    }
                    else
                    {
                        CloneDevice.Invoke(_devicesList.Last(), new MyEventArgs(false, sourceDevice));
                    }
                }
            }
        }

        /// <summary>
        /// The new device's Index is the list count before it is added, which keeps Index equal to
        /// its position.
        /// </summary>
        private void CreateDevice(string devName = "")
        {
            // The default device is built from the current count, which is also the position it
            // will take.
            LonDevice dev = IntesisLon.CreateDefaultDevice(_devicesList.Count);
            dev.Name = devName;
            // Index is set after the default device is created, so it is always the list count
            // before the Add.
            dev.Index = _devicesList.Count;

            _devicesList.Add(dev);
        }

        /// <summary>
        /// Rejects a name already used by another device. The device being edited is identified by
        /// matching its Index to the selected node's index.
        /// </summary>
        private void tb_devName_Validating(object sender, CancelEventArgs e)
        {
            // With the root selected there is no device being edited, so any name is accepted.
            if (tv_devices.SelectedNode.Parent == null)
            {
                return;
            }

            string candidateName = tb_devName.Text;

            foreach (LonDevice device in _devicesList)
            {
                // String == compares ordinally, so "Dev" and "dev" count as different names.
                if (device.Name == candidateName && device.Index != tv_devices.SelectedNode.Index)
                {
                    MetroFramework.MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_MBMDeviceNameInvalid, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // Cancelling keeps focus in the box and stops tb_devName_Validated from
                    // running, so the name is not saved.
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Passes the sender and arguments through to UpdateInfo unchanged.
        /// </summary>
        private void control_Leave(object sender, EventArgs e)
        {
            UpdateInfo.Invoke(sender, e);
        }

        #endregion [ DevInfo ]

        #region [ AddDevices ]

        private void b_deleteDevice_Click(object sender, EventArgs e)
        {
            // Any answer other than Yes leaves every device in place.
            DialogResult result = MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_deleteDev, String.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result == DialogResult.No || result == DialogResult.Cancel)
            {
                return;
            }

            // Sorting by index makes the devices go in ascending order. Each node is removed from
            // the tree as its device leaves the list, so both shift together and later node
            // indexes still match list positions.
            tv_devices.SelectedNodes = tv_devices.SelectedNodes.OrderBy(x => x.Index).ToList();
            // A separate copy is iterated so that clearing or changing SelectedNodes later does
            // not affect the loop.
            List<TreeNode> selectedNodes = new List<TreeNode>(tv_devices.SelectedNodes.ToList());

            // If the root node is part of the selection, nothing is deleted.
            foreach (TreeNode node in selectedNodes)
            {
                if (node.Parent == null)
                {
                    return;
                }
            }

            for (int i = 0; i < selectedNodes.Count; i++)
            {
                // Nodes are read in ascending order after earlier removals have shifted them.
                // Deleting nodes 1 and 3 out of 5 first removes 1, which moves old node 3 to Index
                // 2, and that is the list position its device now holds.
                LonDevice dev = _devicesList[selectedNodes[i].Index];
                RemoveDeviceFromList(dev);
                tv_devices.Nodes[0].Nodes.Remove(selectedNodes[i]);

                // Only the last removal in a batch carries true in MyEventArgs; the earlier ones
                // carry false.
                if (i == selectedNodes.Count - 1)
                {
                    RemoveDevice.Invoke(dev, new MyEventArgs(true));
                }
                else
                {
                    RemoveDevice.Invoke(dev, new MyEventArgs(false));
                }
            }

            // The removed nodes are dropped from the multi-selection before a new node is
            // selected.
            tv_devices.SelectedNodes.Clear();

            // With no devices left, the import panel replaces the device details.
            if (tv_devices.Nodes[0].Nodes.Count == 0)
            {
                p_importXIF.Visible = true;
                p_devInfo.Visible = false;
            }
            else
            {
                // Selecting the first device makes AfterSelect load its details.
                tv_devices.SelectedNode = tv_devices.Nodes[0].Nodes[0];
                tv_devices.SelectedNodes.Add(tv_devices.Nodes[0].Nodes[0]);
            }
        }

        /// <summary>
        /// Removes the device at its stored Index, then shifts every later device's Index down by
        /// one so that Index still equals list position. For example, deleting Index 2 from five
        /// devices turns Indexes 3 and 4 into 2 and 3.
        /// </summary>
        private void RemoveDeviceFromList(LonDevice deletedDevice)
        {
            // Relies on the device's Index being its current list position.
            _devicesList.RemoveAt(deletedDevice.Index);

            for (int i = 0; i < _devicesList.Count; i++)
            {
                if (_devicesList[i].Index > deletedDevice.Index)
                {
                    // The entry is replaced by a new LonDevice built from the old one rather than
                    // changed in place; the same pattern is used wherever a device is edited.
                    LonDevice cloned_dev = new LonDevice(_devicesList[i]);
                    cloned_dev.Index--;
                    _devicesList[i] = cloned_dev;
                }
            }
        }

        /// <summary>
        /// Adds devices one by one and stops with a message once the list reaches MAX_DEVICES. Only
        /// the last device in the batch is reported with true.
        /// </summary>
        private void b_addDevice_Click(object sender, EventArgs e)
        {
            try
            {
                // nb_devToAdd has a minimum of 1, so at least one pass runs unless the list is
                // full.
                int cant = (int)nb_devToAdd.Value;

                for (int i = 0; i < cant; i++)
                {
                    // Checked before each device, so a request can be partly met: with 126 devices
                    // and 5 requested, 2 are added and the third pass shows the message.
                    if (_devicesList.Count == MAX_DEVICES)
                    {
                        MetroFramework.MetroMessageBox.Show(TopLevelControl, String.Format(Properties.Resources.message_lon_maxDevices, MAX_DEVICES.ToString()), String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    }

                    LonDevice dev = new LonDevice();

                    dev = IntesisLon.CreateDefaultDevice(_devicesList.Count);
                    _devicesList.Add(dev);
                    tv_devices.Nodes[0].Nodes.Add(GetDeviceTreeNode(_devicesList[_devicesList.Count - 1]));

                    // The list reaching MAX_DEVICES also ends the batch. With 127 devices and 5
                    // requested, the first device makes 128 and is reported with true, and the
                    // next pass stops with the message.
                    if (i == cant - 1 || _devicesList.Count == MAX_DEVICES)
                    {
                        AddDevice.Invoke(_devicesList.Last(), new MyEventArgs(true));
                    }
                    else
                    {
                        AddDevice.Invoke(_devicesList.Last(), new MyEventArgs(false));
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; devices added before the failure stay in
                // the list and tree.
                SessionLog.WriteError("Unable to create LON device: " + ex.Message);
            }
        }

        /// <summary>
        /// Attached to Validated of the global settings controls; the domain length handler also
        /// calls it directly with tb_domain as sender.
        /// </summary>
        private void Control_Leave(object sender, EventArgs e)
        {
            UpdateInfo.Invoke(sender, e);
        }

        /// <summary>
        /// Nothing is saved or raised when the name is unchanged. Otherwise the list entry is
        /// replaced and the tree node text and check state are refreshed from it.
        /// </summary>
        private void tb_devName_Validated(object sender, EventArgs e)
        {
            if (tv_devices.SelectedNode != null)
            {
                int selectedID = tv_devices.SelectedNode.Index;

                // Unchanged names return early, so no ModifyDevice is raised just because focus
                // left the box.
                if (tb_devName.Text == _devicesList[selectedID].Name)
                {
                    return;
                }

                SaveThisDevice(selectedID);
                ModifyDevice.Invoke(_devicesList[selectedID], new MyEventArgs(true));
                // Runs after SaveThisDevice, so the node shows the stored name.
                UpdateDeviceTreeView(selectedID);
            }
        }

        /// <summary>
        /// Both radio buttons use this handler. Neuron ID addressing enables the ID box, and
        /// subnet/node addressing enables the two numeric boxes.
        /// </summary>
        private void rb_typeNeuronID_CheckedChanged(object sender, EventArgs e)
        {
            // Fires for both buttons, but reads only rb_typeNeuronID, so the result depends on the
            // final state and not on which button changed.
            if (rb_typeNeuronID.Checked)
            {
                tb_devNeuronID.Enabled = true;
                nb_devNode.Enabled = false;
                nb_devSubnet.Enabled = false;
            }
            else
            {
                tb_devNeuronID.Enabled = false;
                nb_devNode.Enabled = true;
                nb_devSubnet.Enabled = true;
            }
        }

        private void cb_advancedConfig_CheckedChanged(object sender, EventArgs e)
        {
            // Only visibility changes; the advanced controls keep their values while hidden.
            p_advanced.Visible = cb_advancedConfig.Checked;
        }

        /// <summary>
        /// A Neuron ID must be exactly 12 hex characters, which is 6 bytes.
        /// </summary>
        private void tb_devNeuronID_Validating(object sender, CancelEventArgs e)
        {
            // Both conditions must hold: "0123456789AB" passes, while an 11- or 13-character
            // string, or one with a non-hex character, is refused.
            if (!TypeUtils.OnlyHexInString(tb_devNeuronID.Text) || tb_devNeuronID.Text.Length != 12)
            {
                // Application.OpenForms[0] is used as the message box owner.
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Resources.error_validNeuronId, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The domain must be hex with two characters per byte of the selected length. For example,
        /// a length of 3 requires 6 characters.
        /// </summary>
        private void tb_domain_Validating(object sender, CancelEventArgs e)
        {
            // Convert.ToInt32 parses the combo box text, so the items must be plain integers.
            if ((!TypeUtils.OnlyHexInString(tb_domain.Text)) || (tb_domain.Text.Length != (Convert.ToInt32(cb_domainLength.Text) * 2)))
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Resources.error_validDomain, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Resizes the domain text to the new length. Longer text keeps its rightmost characters,
        /// so "A1B2C3" becomes "C3" for length 1. Shorter text is left-padded with '0', so "1A"
        /// becomes "00001A" for length 3. The change is then reported through UpdateInfo.
        /// </summary>
        private void cb_domainLength_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedDomainSize = Convert.ToInt32(cb_domainLength.Text);

            // Equal lengths fall through both branches, so nothing changes and UpdateInfo is not
            // raised.
            if (tb_domain.Text.Length > (selectedDomainSize * 2))
            {
                tb_domain.Text = tb_domain.Text.Substring(tb_domain.Text.Length - (selectedDomainSize * 2));
                // The resize is reported at once, because the text was set in code and no
                // Validated event follows it.
                Control_Leave(tb_domain, e);
            }
            else if (tb_domain.Text.Length < (selectedDomainSize * 2))
            {
                tb_domain.Text = tb_domain.Text.PadLeft(selectedDomainSize * 2, '0');
                Control_Leave(tb_domain, e);
            }
        }

        /// <summary>
        /// Forwards the button's sender and arguments unchanged.
        /// </summary>
        private void b_editUNVT_Click(object sender, EventArgs e)
        {
            ManageUNVT.Invoke(sender, e);
        }

        #endregion [ AddDevices ]

        #region [ ImportXIF ]

        /// <summary>
        /// Import adds a single device, so it is refused when the list is already at MAX_DEVICES.
        /// </summary>
        private void b_importXIF_Click(object sender, EventArgs e)
        {
            // With 128 devices already present, 128 + 1 exceeds the limit and the dialog is never
            // opened.
            if (_devicesList.Count + 1 > MAX_DEVICES)
            {
                MetroFramework.MetroMessageBox.Show(this, String.Format(Resources.error_addDevices, MAX_DEVICES.ToString()), String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // The project passed to the template dialog is always built with BACNET as the
            // internal protocol and LON as the external one.
            IntesisProject project = new JalvirixProjectBacnetLon(
                Internal_Protocol.BACNET,
                External_Protocol.LON,
                true
            );

            // The dialog receives the working list itself, not a copy.
            frmXifTemplates chd = new frmXifTemplates(project, _devicesList, Internal_Protocol.BACNET);

            chd.StartPosition = FormStartPosition.CenterParent;
            chd.ShowDialog();

            // Any result other than OK adds nothing and raises no event.
            if (chd.DialogResult == DialogResult.OK)
            {
                XifTemplate newXif = chd.InitializedTemplate;

                // The device is copied from the template's LONDevice, then given the next list
                // position as its Index.
                LonDevice dev = new LonDevice(newXif.LONDevice);
                dev.Index = _devicesList.Count;
                _devicesList.Add(dev);

                TreeNode newNode = GetDeviceTreeNode(_devicesList.Last());

                // The import panel is only shown while the root is selected, so the new node goes
                // under the root, after the existing devices.
                tv_devices.SelectedNode.Nodes.Add(newNode);
                tv_devices.SelectedNode.Expand();
                // AddXIFFile is raised before the check state below is applied.
                AddXIFFile.Invoke(newXif, new MyEventArgs(dev));

                // Applies the template's enabled state through the tri-state tree's own check
                // method after the node has been added.
                if (newNode.Checked)
                {
                    // Only a Checked template node is applied; an unchecked one stays as it was
                    // added.
                    tv_devices.SetChecked(newNode, TriStateTreeView.CheckState.Checked);
                }
            }
        }

        #endregion [ ImportXIF ]

        #endregion [ Use Case Functions ]

        #region [ Dispose ]

        /// <summary>
        /// Disposes the component container, which holds components such as the tooltip, then lets
        /// the base Form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion [ Dispose ]

        #region [ Component Initialization ]

        /// <summary>
        /// Creates every control, applies the localized resource values and attaches the event
        /// handlers. Layout and numeric-box initialization are suspended at the start and resumed
        /// only after all properties are set, so the handlers above are live only once this method
        /// returns.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExternalLon));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.p_devInfo = new System.Windows.Forms.Panel();
            this.metroLabel2 = new JalvirixLabel();
            this.metroLabel13 = new JalvirixLabel();
            this.metroLabel12 = new JalvirixLabel();
            this.metroLabel11 = new JalvirixLabel();
            this.nb_devNode = new NumericBoxEx();
            this.nb_devSubnet = new NumericBoxEx();
            this.b_devClone = new JalvirixButton();
            this.metroLabel5 = new JalvirixLabel();
            this.tb_devNeuronID = new JalvirixTextBox();
            this.tb_devName = new JalvirixTextBox();
            this.label25 = new JalvirixLabel();
            this.label24 = new JalvirixLabel();
            this.b_deleteDevice = new JalvirixButton();
            this.b_addDevice = new JalvirixButton();
            this.metroLabel10 = new JalvirixLabel();
            this.metroLabel9 = new JalvirixLabel();
            this.rb_typeNeuronID = new JalvirixRadioButton();
            this.rb_typeSubnet = new JalvirixRadioButton();
            this.metroLabel8 = new JalvirixLabel();
            this.metroLabel7 = new JalvirixLabel();
            this.metroLabel6 = new JalvirixLabel();
            this.label1 = new JalvirixLabel();
            this.label2 = new JalvirixLabel();
            this.metroLabel3 = new JalvirixLabel();
            this.tt_externalLON = new MetroFramework.Components.MetroToolTip();
            this.nb_devToAdd = new NumericBoxEx();
            this.p_extraParameters = new TransparentPanel();
            this.p_advanced = new System.Windows.Forms.FlowLayoutPanel();
            this.p_advancedNC = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.b_editUNVT = new JalvirixButton();
            this.label8 = new JalvirixLabel();
            this.label3 = new JalvirixLabel();
            this.cb_advancedConfig = new JalvirixCheckBox();
            this.nb_pollPeriod = new NumericBoxEx();
            this.nb_node = new NumericBoxEx();
            this.nb_subnet = new NumericBoxEx();
            this.cb_domainLength = new ComboBoxEx();
            this.tv_devices = new TriStateTreeView();
            this.tb_domain = new JalvirixTextBox();
            this.p_importXIF = new System.Windows.Forms.Panel();
            this.b_importXIF = new JalvirixButton();
            this.metroLabel4 = new JalvirixLabel();
            this.p_devInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devNode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devSubnet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devToAdd)).BeginInit();
            this.p_extraParameters.SuspendLayout();
            this.p_advanced.SuspendLayout();
            this.p_advancedNC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_pollPeriod)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_node)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_subnet)).BeginInit();
            this.p_importXIF.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Name = "panel1";
            this.tt_externalLON.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            this.panel2.Name = "panel2";
            this.tt_externalLON.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // p_devInfo
            // 
            resources.ApplyResources(this.p_devInfo, "p_devInfo");
            this.p_devInfo.Controls.Add(this.metroLabel2);
            this.p_devInfo.Controls.Add(this.metroLabel13);
            this.p_devInfo.Controls.Add(this.metroLabel12);
            this.p_devInfo.Controls.Add(this.metroLabel11);
            this.p_devInfo.Controls.Add(this.nb_devNode);
            this.p_devInfo.Controls.Add(this.nb_devSubnet);
            this.p_devInfo.Controls.Add(this.b_devClone);
            this.p_devInfo.Controls.Add(this.metroLabel5);
            this.p_devInfo.Controls.Add(this.tb_devNeuronID);
            this.p_devInfo.Controls.Add(this.tb_devName);
            this.p_devInfo.Name = "p_devInfo";
            this.tt_externalLON.SetToolTip(this.p_devInfo, resources.GetString("p_devInfo.ToolTip"));
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = System.Drawing.Color.Black;
            this.metroLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel2.Name = "metroLabel2";
            this.tt_externalLON.SetToolTip(this.metroLabel2, resources.GetString("metroLabel2.ToolTip"));
            // 
            // metroLabel13
            // 
            resources.ApplyResources(this.metroLabel13, "metroLabel13");
            this.metroLabel13.ForeColor = System.Drawing.Color.Black;
            this.metroLabel13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel13.Name = "metroLabel13";
            this.tt_externalLON.SetToolTip(this.metroLabel13, resources.GetString("metroLabel13.ToolTip"));
            // 
            // metroLabel12
            // 
            resources.ApplyResources(this.metroLabel12, "metroLabel12");
            this.metroLabel12.ForeColor = System.Drawing.Color.Black;
            this.metroLabel12.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel12.Name = "metroLabel12";
            this.tt_externalLON.SetToolTip(this.metroLabel12, resources.GetString("metroLabel12.ToolTip"));
            // 
            // metroLabel11
            // 
            resources.ApplyResources(this.metroLabel11, "metroLabel11");
            this.metroLabel11.ForeColor = System.Drawing.Color.Black;
            this.metroLabel11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel11.Name = "metroLabel11";
            this.tt_externalLON.SetToolTip(this.metroLabel11, resources.GetString("metroLabel11.ToolTip"));
            // 
            // nb_devNode
            // 
            resources.ApplyResources(this.nb_devNode, "nb_devNode");
            this.nb_devNode.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_devNode.Maximum = new decimal(new int[] {
            127,
            0,
            0,
            0});
            this.nb_devNode.Name = "nb_devNode";
            this.tt_externalLON.SetToolTip(this.nb_devNode, resources.GetString("nb_devNode.ToolTip"));
            this.nb_devNode.Validated += new System.EventHandler(this.UpdateThisDevice);
            // 
            // nb_devSubnet
            // 
            resources.ApplyResources(this.nb_devSubnet, "nb_devSubnet");
            this.nb_devSubnet.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_devSubnet.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_devSubnet.Name = "nb_devSubnet";
            this.tt_externalLON.SetToolTip(this.nb_devSubnet, resources.GetString("nb_devSubnet.ToolTip"));
            this.nb_devSubnet.Validated += new System.EventHandler(this.UpdateThisDevice);
            // 
            // b_devClone
            // 
            resources.ApplyResources(this.b_devClone, "b_devClone");
            this.b_devClone.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_devClone.ForeColor = System.Drawing.Color.DimGray;
            this.b_devClone.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_devClone.Name = "b_devClone";
            this.tt_externalLON.SetToolTip(this.b_devClone, resources.GetString("b_devClone.ToolTip"));
            this.b_devClone.UseVisualStyleBackColor = false;
            this.b_devClone.Click += new System.EventHandler(this.b_devClone_Click);
            // 
            // metroLabel5
            // 
            resources.ApplyResources(this.metroLabel5, "metroLabel5");
            this.metroLabel5.ForeColor = System.Drawing.Color.Black;
            this.metroLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel5.Name = "metroLabel5";
            this.tt_externalLON.SetToolTip(this.metroLabel5, resources.GetString("metroLabel5.ToolTip"));
            // 
            // tb_devNeuronID
            // 
            resources.ApplyResources(this.tb_devNeuronID, "tb_devNeuronID");
            this.tb_devNeuronID.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_devNeuronID.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_devNeuronID.Name = "tb_devNeuronID";
            this.tt_externalLON.SetToolTip(this.tb_devNeuronID, resources.GetString("tb_devNeuronID.ToolTip"));
            this.tb_devNeuronID.Validating += new System.ComponentModel.CancelEventHandler(this.tb_devNeuronID_Validating);
            this.tb_devNeuronID.Validated += new System.EventHandler(this.UpdateThisDevice);
            // 
            // tb_devName
            // 
            resources.ApplyResources(this.tb_devName, "tb_devName");
            this.tb_devName.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_devName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_devName.Name = "tb_devName";
            this.tt_externalLON.SetToolTip(this.tb_devName, resources.GetString("tb_devName.ToolTip"));
            this.tb_devName.Validating += new System.ComponentModel.CancelEventHandler(this.tb_devName_Validating);
            this.tb_devName.Validated += new System.EventHandler(this.tb_devName_Validated);
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.ForeColor = System.Drawing.Color.Black;
            this.label25.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label25.Name = "label25";
            this.tt_externalLON.SetToolTip(this.label25, resources.GetString("label25.ToolTip"));
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.ForeColor = System.Drawing.Color.Black;
            this.label24.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label24.Name = "label24";
            this.tt_externalLON.SetToolTip(this.label24, resources.GetString("label24.ToolTip"));
            // 
            // b_deleteDevice
            // 
            resources.ApplyResources(this.b_deleteDevice, "b_deleteDevice");
            this.b_deleteDevice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_deleteDevice.ForeColor = System.Drawing.Color.DimGray;
            this.b_deleteDevice.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_deleteDevice.Name = "b_deleteDevice";
            this.tt_externalLON.SetToolTip(this.b_deleteDevice, resources.GetString("b_deleteDevice.ToolTip"));
            this.b_deleteDevice.UseVisualStyleBackColor = false;
            this.b_deleteDevice.Click += new System.EventHandler(this.b_deleteDevice_Click);
            // 
            // b_addDevice
            // 
            resources.ApplyResources(this.b_addDevice, "b_addDevice");
            this.b_addDevice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_addDevice.ForeColor = System.Drawing.Color.DimGray;
            this.b_addDevice.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_addDevice.Name = "b_addDevice";
            this.tt_externalLON.SetToolTip(this.b_addDevice, resources.GetString("b_addDevice.ToolTip"));
            this.b_addDevice.UseVisualStyleBackColor = false;
            this.b_addDevice.Click += new System.EventHandler(this.b_addDevice_Click);
            // 
            // metroLabel10
            // 
            resources.ApplyResources(this.metroLabel10, "metroLabel10");
            this.metroLabel10.ForeColor = System.Drawing.Color.Black;
            this.metroLabel10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel10.Name = "metroLabel10";
            this.tt_externalLON.SetToolTip(this.metroLabel10, resources.GetString("metroLabel10.ToolTip"));
            // 
            // metroLabel9
            // 
            resources.ApplyResources(this.metroLabel9, "metroLabel9");
            this.metroLabel9.ForeColor = System.Drawing.Color.Black;
            this.metroLabel9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel9.Name = "metroLabel9";
            this.tt_externalLON.SetToolTip(this.metroLabel9, resources.GetString("metroLabel9.ToolTip"));
            // 
            // rb_typeNeuronID
            // 
            resources.ApplyResources(this.rb_typeNeuronID, "rb_typeNeuronID");
            this.rb_typeNeuronID.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_typeNeuronID.Name = "rb_typeNeuronID";
            this.tt_externalLON.SetToolTip(this.rb_typeNeuronID, resources.GetString("rb_typeNeuronID.ToolTip"));
            this.rb_typeNeuronID.CheckedChanged += new System.EventHandler(this.rb_typeNeuronID_CheckedChanged);
            this.rb_typeNeuronID.Validated += new System.EventHandler(this.Control_Leave);
            // 
            // rb_typeSubnet
            // 
            resources.ApplyResources(this.rb_typeSubnet, "rb_typeSubnet");
            this.rb_typeSubnet.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_typeSubnet.Name = "rb_typeSubnet";
            this.tt_externalLON.SetToolTip(this.rb_typeSubnet, resources.GetString("rb_typeSubnet.ToolTip"));
            this.rb_typeSubnet.CheckedChanged += new System.EventHandler(this.rb_typeNeuronID_CheckedChanged);
            this.rb_typeSubnet.Validated += new System.EventHandler(this.Control_Leave);
            // 
            // metroLabel8
            // 
            resources.ApplyResources(this.metroLabel8, "metroLabel8");
            this.metroLabel8.ForeColor = System.Drawing.Color.Black;
            this.metroLabel8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel8.Name = "metroLabel8";
            this.tt_externalLON.SetToolTip(this.metroLabel8, resources.GetString("metroLabel8.ToolTip"));
            // 
            // metroLabel7
            // 
            resources.ApplyResources(this.metroLabel7, "metroLabel7");
            this.metroLabel7.ForeColor = System.Drawing.Color.Black;
            this.metroLabel7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel7.Name = "metroLabel7";
            this.tt_externalLON.SetToolTip(this.metroLabel7, resources.GetString("metroLabel7.ToolTip"));
            // 
            // metroLabel6
            // 
            resources.ApplyResources(this.metroLabel6, "metroLabel6");
            this.metroLabel6.ForeColor = System.Drawing.Color.Black;
            this.metroLabel6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel6.Name = "metroLabel6";
            this.tt_externalLON.SetToolTip(this.metroLabel6, resources.GetString("metroLabel6.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            this.tt_externalLON.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.DimGray;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label2.Name = "label2";
            this.tt_externalLON.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // metroLabel3
            // 
            resources.ApplyResources(this.metroLabel3, "metroLabel3");
            this.metroLabel3.ForeColor = System.Drawing.Color.Black;
            this.metroLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel3.Name = "metroLabel3";
            this.tt_externalLON.SetToolTip(this.metroLabel3, resources.GetString("metroLabel3.ToolTip"));
            // 
            // tt_externalLON
            // 
            this.tt_externalLON.Style = MetroFramework.MetroColorStyle.Red;
            this.tt_externalLON.StyleManager = null;
            this.tt_externalLON.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // nb_devToAdd
            // 
            resources.ApplyResources(this.nb_devToAdd, "nb_devToAdd");
            this.nb_devToAdd.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_devToAdd.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.nb_devToAdd.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_devToAdd.Name = "nb_devToAdd";
            this.tt_externalLON.SetToolTip(this.nb_devToAdd, resources.GetString("nb_devToAdd.ToolTip"));
            this.nb_devToAdd.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // p_extraParameters
            // 
            resources.ApplyResources(this.p_extraParameters, "p_extraParameters");
            this.p_extraParameters.Controls.Add(this.p_advanced);
            this.p_extraParameters.Controls.Add(this.cb_advancedConfig);
            this.p_extraParameters.Name = "p_extraParameters";
            this.tt_externalLON.SetToolTip(this.p_extraParameters, resources.GetString("p_extraParameters.ToolTip"));
            // 
            // p_advanced
            // 
            resources.ApplyResources(this.p_advanced, "p_advanced");
            this.p_advanced.Controls.Add(this.p_advancedNC);
            this.p_advanced.Name = "p_advanced";
            this.tt_externalLON.SetToolTip(this.p_advanced, resources.GetString("p_advanced.ToolTip"));
            // 
            // p_advancedNC
            // 
            resources.ApplyResources(this.p_advancedNC, "p_advancedNC");
            this.p_advancedNC.Controls.Add(this.panel5);
            this.p_advancedNC.Controls.Add(this.b_editUNVT);
            this.p_advancedNC.Controls.Add(this.label8);
            this.p_advancedNC.Controls.Add(this.label3);
            this.p_advancedNC.Name = "p_advancedNC";
            this.tt_externalLON.SetToolTip(this.p_advancedNC, resources.GetString("p_advancedNC.ToolTip"));
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.BackColor = System.Drawing.Color.LightGray;
            this.panel5.Name = "panel5";
            this.tt_externalLON.SetToolTip(this.panel5, resources.GetString("panel5.ToolTip"));
            // 
            // b_editUNVT
            // 
            resources.ApplyResources(this.b_editUNVT, "b_editUNVT");
            this.b_editUNVT.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_editUNVT.Name = "b_editUNVT";
            this.tt_externalLON.SetToolTip(this.b_editUNVT, resources.GetString("b_editUNVT.ToolTip"));
            this.b_editUNVT.Click += new System.EventHandler(this.b_editUNVT_Click);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            this.tt_externalLON.SetToolTip(this.label8, resources.GetString("label8.ToolTip"));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label3.Name = "label3";
            this.tt_externalLON.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // cb_advancedConfig
            // 
            resources.ApplyResources(this.cb_advancedConfig, "cb_advancedConfig");
            this.cb_advancedConfig.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_advancedConfig.Name = "cb_advancedConfig";
            this.tt_externalLON.SetToolTip(this.cb_advancedConfig, resources.GetString("cb_advancedConfig.ToolTip"));
            this.cb_advancedConfig.CheckedChanged += new System.EventHandler(this.cb_advancedConfig_CheckedChanged);
            // 
            // nb_pollPeriod
            // 
            resources.ApplyResources(this.nb_pollPeriod, "nb_pollPeriod");
            this.nb_pollPeriod.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_pollPeriod.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nb_pollPeriod.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_pollPeriod.Name = "nb_pollPeriod";
            this.tt_externalLON.SetToolTip(this.nb_pollPeriod, resources.GetString("nb_pollPeriod.ToolTip"));
            this.nb_pollPeriod.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_pollPeriod.Validated += new System.EventHandler(this.Control_Leave);
            // 
            // nb_node
            // 
            resources.ApplyResources(this.nb_node, "nb_node");
            this.nb_node.ForeColor = System.Drawing.SystemColors.WindowText;
            this.nb_node.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_node.Maximum = new decimal(new int[] {
            127,
            0,
            0,
            0});
            this.nb_node.Name = "nb_node";
            this.tt_externalLON.SetToolTip(this.nb_node, resources.GetString("nb_node.ToolTip"));
            this.nb_node.Validated += new System.EventHandler(this.Control_Leave);
            // 
            // nb_subnet
            // 
            resources.ApplyResources(this.nb_subnet, "nb_subnet");
            this.nb_subnet.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_subnet.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_subnet.Name = "nb_subnet";
            this.tt_externalLON.SetToolTip(this.nb_subnet, resources.GetString("nb_subnet.ToolTip"));
            this.nb_subnet.Validated += new System.EventHandler(this.Control_Leave);
            // 
            // cb_domainLength
            // 
            resources.ApplyResources(this.cb_domainLength, "cb_domainLength");
            this.cb_domainLength.BackColor = System.Drawing.Color.White;
            this.cb_domainLength.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_domainLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_domainLength.FormattingEnabled = true;
            this.cb_domainLength.GreyedBackColor = false;
            this.cb_domainLength.Items.AddRange(new object[] {
            resources.GetString("cb_domainLength.Items"),
            resources.GetString("cb_domainLength.Items1"),
            resources.GetString("cb_domainLength.Items2")});
            this.cb_domainLength.Name = "cb_domainLength";
            this.tt_externalLON.SetToolTip(this.cb_domainLength, resources.GetString("cb_domainLength.ToolTip"));
            this.cb_domainLength.SelectedIndexChanged += new System.EventHandler(this.cb_domainLength_SelectedIndexChanged);
            this.cb_domainLength.Validated += new System.EventHandler(this.Control_Leave);
            // 
            // tv_devices
            // 
            resources.ApplyResources(this.tv_devices, "tv_devices");
            this.tv_devices.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tv_devices.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.tv_devices.ItemHeight = 22;
            this.tv_devices.Name = "tv_devices";
            this.tv_devices.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_devices.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_devices.Nodes1"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_devices.Nodes2"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_devices.Nodes3")))});
            this.tv_devices.SelectedNodes = ((System.Collections.Generic.List<System.Windows.Forms.TreeNode>)(resources.GetObject("tv_devices.SelectedNodes")));
            this.tt_externalLON.SetToolTip(this.tv_devices, resources.GetString("tv_devices.ToolTip"));
            this.tv_devices.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tv_devices_AfterCheck);
            this.tv_devices.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_devices_BeforeExpand);
            this.tv_devices.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tv_devices_DrawNode);
            this.tv_devices.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_devices_BeforeSelect);
            this.tv_devices.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_devices_AfterSelect);
            // 
            // tb_domain
            // 
            resources.ApplyResources(this.tb_domain, "tb_domain");
            this.tb_domain.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_domain.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_domain.Name = "tb_domain";
            this.tt_externalLON.SetToolTip(this.tb_domain, resources.GetString("tb_domain.ToolTip"));
            this.tb_domain.Validating += new System.ComponentModel.CancelEventHandler(this.tb_domain_Validating);
            this.tb_domain.Validated += new System.EventHandler(this.Control_Leave);
            // 
            // p_importXIF
            // 
            resources.ApplyResources(this.p_importXIF, "p_importXIF");
            this.p_importXIF.Controls.Add(this.b_importXIF);
            this.p_importXIF.Controls.Add(this.metroLabel4);
            this.p_importXIF.Name = "p_importXIF";
            this.tt_externalLON.SetToolTip(this.p_importXIF, resources.GetString("p_importXIF.ToolTip"));
            // 
            // b_importXIF
            // 
            resources.ApplyResources(this.b_importXIF, "b_importXIF");
            this.b_importXIF.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_importXIF.ForeColor = System.Drawing.Color.DimGray;
            this.b_importXIF.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_importXIF.Name = "b_importXIF";
            this.tt_externalLON.SetToolTip(this.b_importXIF, resources.GetString("b_importXIF.ToolTip"));
            this.b_importXIF.UseVisualStyleBackColor = false;
            this.b_importXIF.Click += new System.EventHandler(this.b_importXIF_Click);
            // 
            // metroLabel4
            // 
            resources.ApplyResources(this.metroLabel4, "metroLabel4");
            this.metroLabel4.ForeColor = System.Drawing.Color.Black;
            this.metroLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel4.Name = "metroLabel4";
            this.tt_externalLON.SetToolTip(this.metroLabel4, resources.GetString("metroLabel4.ToolTip"));
            // 
            // frmExternalLon
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.p_importXIF);
            this.Controls.Add(this.tb_domain);
            this.Controls.Add(this.label25);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.nb_devToAdd);
            this.Controls.Add(this.b_deleteDevice);
            this.Controls.Add(this.b_addDevice);
            this.Controls.Add(this.p_extraParameters);
            this.Controls.Add(this.metroLabel10);
            this.Controls.Add(this.nb_pollPeriod);
            this.Controls.Add(this.metroLabel9);
            this.Controls.Add(this.rb_typeNeuronID);
            this.Controls.Add(this.rb_typeSubnet);
            this.Controls.Add(this.metroLabel8);
            this.Controls.Add(this.nb_node);
            this.Controls.Add(this.metroLabel7);
            this.Controls.Add(this.nb_subnet);
            this.Controls.Add(this.metroLabel6);
            this.Controls.Add(this.cb_domainLength);
            this.Controls.Add(this.metroLabel3);
            this.Controls.Add(this.p_devInfo);
            this.Controls.Add(this.tv_devices);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmExternalLon";
            this.tt_externalLON.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.frmExternalLON_Load);
            this.p_devInfo.ResumeLayout(false);
            this.p_devInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devNode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devSubnet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devToAdd)).EndInit();
            this.p_extraParameters.ResumeLayout(false);
            this.p_extraParameters.PerformLayout();
            this.p_advanced.ResumeLayout(false);
            this.p_advancedNC.ResumeLayout(false);
            this.p_advancedNC.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_pollPeriod)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_node)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_subnet)).EndInit();
            this.p_importXIF.ResumeLayout(false);
            this.p_importXIF.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion [ Component Initialization ]
    }
}
