/*
 * Edits one BACnet gateway configuration: general settings, the IP or MS/TP media options, and a
 * list of remote BACnet devices shown under a single root node of a tri-state tree. The form
 * stores only the device list (_devices). Every other setting lives in public controls, and the
 * form reports their edits through events rather than saving them itself. The owner calls
 * InitializeUnitsArray, and usually InitializeComms and InitializeInternalProtocol, before device
 * handlers run, and then FillDevicesTreeView. The owner also attaches handlers to the events,
 * because most of them are invoked directly. Device edits flow from a control's Validated handler
 * into SaveDeviceInformation, which replaces a list entry with an edited copy, and then out
 * through ModifyDevice or ModifyDeviceUpdate. Adding, removing and discovering devices keep three
 * things in step: tree child positions, list positions and each device's Index.
 */
using QuameTix.Common_classes.Functionallity;
using QuameTix.JalvirixUtils;
using QuameTix.Forms.Controls.PsswdStrengthIndicator;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuameTix.JalvirixUtils;
using QuameTix.Forms.Security;
using QuameTix.Forms.Controls;
using QuameTix.Protocols.BAC.Internal;

namespace QuameTix.Protocols.BAC.External
{
    /// <summary>
    /// Gateway-level controls such as the port, network role, MS/TP fields and password are public
    /// fields. Their edits reach the owner only through UpdateInfo, with the edited control as
    /// sender, and this class keeps none of those values.
    /// </summary>
    public class frmExternalBacnet : Form
    {

        #region Variables y Enums
        /// <summary>
        /// Working list of devices. Child node i under the root shows _devices[i], and adding or
        /// removing devices here keeps each device's Index equal to its position.
        /// </summary>
        private List<BACnetDevice> _devices;               // List of JalvirixBACnet.Devices
        /// <summary>
        /// Only null-checked before scanning and passed on to the discovery dialog.
        /// </summary>
        private V6CommObject _mComm;                    // Comm object instance
        int _maxDevices;
        /// <summary>
        /// Counts children updated by a cascade from the root node. CheckDevice resets it to -1 and
        /// uses it to flag the last child.
        /// </summary>
        private int updateNodeCounter;
        /// <summary>
        /// True only while CheckMultiselectionNodes copies a check state to the other selected
        /// nodes.
        /// </summary>
        private bool automaticCheckingNode;
        /// <summary>
        /// Passed unchanged to the discovery dialog.
        /// </summary>
        private Internal_Protocol _internalProtocol;
        /// <summary>
        /// Used both as the tree level of the root node and as the root's index among the top-level
        /// nodes.
        /// </summary>
        const int NODE_DEVICES = 0;
        /// <summary>
        /// Upper bound on _devices.Count checked before a manual add.
        /// </summary>
        const int MAX_DEVICES = 256;
        #endregion

        public event EventHandler UpdateInfo; // Variable delegada generica para el evento UpdateInfo.
        /// <summary>
        /// Raised with the changed device as sender and MyEventArgs(index, flag). The flag is true
        /// for a single change or for the last device of a cascaded check.
        /// </summary>
        public event EventHandler<MyEventArgs> ModifyDeviceUpdate; // Variable delegada generica para el evento ModifyDeviceUpdate.
        /// <summary>
        /// Sender is the device just appended. The flag in the args is true only for the last
        /// device of an add batch.
        /// </summary>
        public event EventHandler<MyEventArgs> CreateDevice; // Variable delegada generica para el evento CreateDevice.
        /// <summary>
        /// Sender is a copy of the removed device that still carries its old Index. The flag is
        /// true only for the last removal of a batch.
        /// </summary>
        public event EventHandler<MyEventArgs> RemoveDevice; // Variable delegada generica para el evento RemoveDevice.
        /// <summary>
        /// Sender is the object list parsed from the EDE file. The args carry the device count
        /// after the new device was added.
        /// </summary>
        public event EventHandler<MyEventArgs> AddObjectsFromEde; // Variable delegada generica para el evento AddObjectsFromEde.
        /// <summary>
        /// Sender is the whole device list after a discovery import. The args carry the discovered
        /// objects and the import mode.
        /// </summary>
        public event EventHandler<MyEventArgs> IntializeAllDevices; // Variable delegada generica para el evento IntializeAllDevices.
        /// <summary>
        /// Raised with the b_mstpTimeouts click arguments unchanged.
        /// </summary>
        public event EventHandler ManageMstpTimeouts;
        /// <summary>
        /// Raised once per affected device with its index, for edits that do not change the tree
        /// text, and after the advanced read dialog.
        /// </summary>
        public event EventHandler ModifyDevice;

        #region Propiedades
        /// <summary>
        /// Gets or sets whether the node's value should be updated automatically.
        /// </summary>
        public bool AutoCheckNode { get; set; }
        /// <summary>
        /// Set through SetEnabledRdPvSpecs and passed to frmAdvRD as the global switch for that
        /// option.
        /// </summary>
        private bool EnabledRDPVSpec { get; set; }
        /// <summary>
        /// Lets selecting MS/TP reveal p_mstpTimeout. SetMstpTiemouts sets this flag together with
        /// the panel's visibility.
        /// </summary>
        public bool EnabledMstpTimeouts { get; set; }
        #endregion Propiedades



        /// <summary>
        /// Runs after the constructor, so the controls already exist when tab order, corporate
        /// colours and tooltips are applied.
        /// </summary>
        private void frmExternalBacnet_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrder = new TabOrderManager(this);
            tabOrder.SetTabOrder();
            SetOEMResources();
            SetCustomToolTips();

            // DoubleBuffered is not public on DataGridView, so reflection is used to enable it and
            // reduce flicker.
            dgv_bdt.GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dgv_bdt, true, null);
        }

        #region Constructor
        /// <summary>
        /// InitializeComponent sets Name to "frmExternalBacnet" before TrackScreen reads it, so the
        /// screen is recorded under that name.
        /// </summary>
        public frmExternalBacnet()
        {
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        /// <summary>
        /// Method <c>SetOEMResources</c> sets the OEM customized resources
        /// </summary>
        private void SetOEMResources()
        {

            // This overrides the fixed selection colour set on DefaultCellStyle during
            // InitializeComponent. Both the row and the default style are set so selected BDT rows
            // use the corporate colour.
            this.dgv_bdt.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            this.dgv_bdt.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;

        }

        /// <summary>
        /// Attaches resource strings as tooltips to the editable controls and lets them show even
        /// when the form is not the active window.
        /// </summary>
        private void SetCustomToolTips()
        {
            tt_internal.SetToolTip(tb_deviceName, Properties.Resources.tooltip_tb_deviceName);
            tt_internal.SetToolTip(nb_devInstance, Properties.Resources.tooltip_tb_devInstance);
            tt_internal.SetToolTip(tb_pwd, Properties.Resources.tooltip_tb_pwd);
            tt_internal.SetToolTip(rb_IP, Properties.Resources.tooltip_rb_IP);
            tt_internal.SetToolTip(rb_MSTP, Properties.Resources.tooltip_rb_IP);
            tt_internal.SetToolTip(nb_udpPort, Properties.Resources.tooltip_tb_udpPort);
            tt_internal.SetToolTip(cb_networkRole, Properties.Resources.tooltip_cb_networkRole);
            tt_internal.SetToolTip(tb_bbmdIP, Properties.Resources.tooltip_tb_bbmdIP);
            tt_internal.SetToolTip(nb_registrationTTL, Properties.Resources.tb_registrationTTL);
            tt_internal.SetToolTip(nb_maxMasters, Properties.Resources.tooltip_tb_maxMasters);
            tt_internal.SetToolTip(nb_maxFrames, Properties.Resources.tooltip_tb_maxInfoFrames);
            tt_internal.SetToolTip(cb_baudrate, Properties.Resources.tooltip_cb_baudrate);
            tt_internal.SetToolTip(nb_macAddress, Properties.Resources.tooltip_tb_mac);
            tt_internal.SetToolTip(cb_seqComms, Resources.tooltip_bc_seqComms);
            tt_internal.SetToolTip(b_mstpTimeouts, Protocols.BAC.Internal.Resources.tt_b_mstpTimeouts);
            tt_internal.SetToolTip(b_addDevice, Properties.Resources.tooltip_bc_b_addDevice);
            tt_internal.SetToolTip(cb_addTemplate, Properties.Resources.tooltip_bc_cb_addTemplate);
            tt_internal.SetToolTip(b_deleteDevice, Properties.Resources.tooltip_bc_b_deleteDevice);
            tt_internal.SetToolTip(tb_devDescription, Properties.Resources.tooltip_bc_tb_devDescription);
            // cb_networkRole already received a tooltip above. SetToolTip replaces the earlier
            // text for the same control, so this string is the one shown.
            tt_internal.SetToolTip(cb_networkRole, Properties.Resources.tooltip_bc_cb_networkRole);
            tt_internal.SetToolTip(nb_devNetNumber, Properties.Resources.tooltip_bc_nb_devNetNumber);
            tt_internal.SetToolTip(nb_destMACAddress, Properties.Resources.tooltip_bc_nb_destMACAddress);
            tt_internal.SetToolTip(tb_destOtherAddress, Properties.Resources.tooltip_tb_destOtherAddress);
            tt_internal.SetToolTip(nb_devObjInstance, Resources.tooltip_frmExternal_nb_devInstance);
            tt_internal.SetToolTip(tb_destIPPort, Properties.Resources.tooltip_bc_tb_destIPPort);
            tt_internal.SetToolTip(nb_destPort, Properties.Resources.tooltip_bc_nb_destPort);
            tt_internal.SetToolTip(cb_devReadType, Properties.Resources.tooltip_bc_cb_devReadType);
            tt_internal.SetToolTip(cb_devWritePriority, Properties.Resources.tooltip_bc_cb_devWritePriority);
            tt_internal.SetToolTip(nb_devCOVPriority, Properties.Resources.tooltip_bc_nb_devCOVPriority);
            tt_internal.SetToolTip(nb_devKeepAlive, Properties.Resources.tooltip_bc_nb_devKeepAlive);
            tt_internal.SetToolTip(nb_devTimeInterframe, Properties.Resources.tooltip_bc_nb_devTimeInterframe);
            tt_internal.ShowAlways = true;
        }


        #endregion
        #region Inicialización y Actualización de datos


        /// <summary>
        /// Without this call the scan button only logs an error and shows the not-connected
        /// message.
        /// </summary>
        internal void InitializeComms(V6CommObject mComm)
        {
            _mComm = mComm;
        }

        internal void InitializeInternalProtocol(Internal_Protocol internalProtocol)
        {
            _internalProtocol = internalProtocol;
        }

        internal void InitializeLicense(int maxDevices)
        {
            _maxDevices = maxDevices;
        }

        /// <summary>
        /// Must run before FillDevicesTreeView or any device handler, since those index _devices
        /// directly.
        /// </summary>
        internal void InitializeUnitsArray(List<BACnetDevice> devices)
        {
            // A copy is kept, so adding or removing devices here does not change the caller's
            // list.
            _devices = devices.ToList();
        }

        /// <summary>
        /// For example, a device with Index 3, Name "AHU" and RecipientInstance 1001 gives a node
        /// named "Device 3" with text "AHU (1001)", checked when the device is Enabled.
        /// </summary>
        private TreeNode GetDeviceTreeNode(BACnetDevice device)
        {
            // The node Name embeds the device Index, and its Text shows the name with the instance
            // in parentheses.
            return new TreeNode()
            {
                Name = "Device " + device.Index,
                Text = device.Name + " (" + device.RecipientInstance + ")",
                Checked = device.Enabled
            };
        }
        #endregion

        #region tv_devices
        /// <summary>
        /// The tree uses OwnerDrawAll, and this hands each node back to the default drawing.
        /// </summary>
        private void tv_devices_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            e.DrawDefault = true;
        }
        private void tv_devices_AfterSelect(object sender, TreeViewEventArgs e)
        {

            // Delete is enabled for any selection. The delete handler decides what is actually
            // removed.
            b_deleteDevice.Enabled = true;
            try
            {
                // Panels are switched before loading, so the device panel is already visible when
                // its fields are filled.
                ArrangePanelsAfterSelectNode(tv_devices.SelectedNode.Level);
                int selectedIndex = tv_devices.SelectedNode.Level;
                // Level 0 is the root "Devices" node. Level 1 nodes are individual devices, and
                // deeper levels load nothing.
                if (selectedIndex != NODE_DEVICES)
                {
                    TreeNode selectedNode;
                    switch (selectedIndex)
                    {
                        case 1:
                            selectedNode = tv_devices.SelectedNode;
                            // The full selection is passed so that fields which differ between
                            // selected devices can be blanked.
                            LoadDeviceInformation(selectedNode, tv_devices.SelectedNodes);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while switching panels or loading fields is logged and the selection
                // stays as it is.
                SessionLog.WriteError("Loading ECG params", ex);
            }

        }
        /// <summary>
        /// Adjust the panels on selecting a node depending on its level.
        /// </summary>
        /// <param name="level"></param>
        private void ArrangePanelsAfterSelectNode(int level)
        {
            // If selecting the main node.
            if (level == NODE_DEVICES)
            {
                p_addDevices.Visible = true;
                p_device.Visible = false;
            }
            else // Anything else.
            {
                p_addDevices.Visible = false;
                p_device.Visible = true;
            }
        }

        /// <summary>
        /// Arrange the panels on media selection.
        /// </summary>
        /// <param name="media">Selected media</param>
        /// <param name="isForeignDevice">Is a foreign IP device</param>
        /// <param name="isBBMD">Is a BBMD</param>
        public void ArrangeGWModePanelsAfterSelect(MediaType media, bool isForeignDevice, bool isBBMD)
        {
            switch (media)
            {
                case MediaType.MSTP:
                    p_MSTPParams.Visible = true;
                    p_ipParams.Visible = false;
                    p_ipForeignDev.Visible = false;
                    p_bbmd.Visible = false;
                    // This case only shows the timeout panel. When EnabledMstpTimeouts is false,
                    // its visibility is left as SetMstpTiemouts set it.
                    if (EnabledMstpTimeouts) p_mstpTimeout.Visible = true;
                    break;
                case MediaType.IP:
                    p_MSTPParams.Visible = false;
                    p_ipParams.Visible = true;
                    // The BBMD and foreign-device panels depend only on the flags, which the
                    // callers derive from the role index.
                    p_bbmd.Visible = isBBMD;
                    p_ipForeignDev.Visible = isForeignDevice;
                    p_mstpTimeout.Visible = false;
                    break;
                // Other media values leave every panel as it is.
                default:
                    break;
            }

        }
        /// <summary>
        /// Routes check changes: a device node updates its Enabled flag and may spread the state to
        /// the other selected devices, while the root only resets the cascade counter.
        /// </summary>
        private void tv_devices_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Node.Parent != null)
                {
                    // The parent's Index is its position among the top-level nodes, so 0 means the
                    // node sits directly under the "Devices" root.
                    if (e.Node.Parent.Index == NODE_DEVICES)
                    { // Check device mode
                        CheckDevice(e.Node);
                        // Automatic checks made by CheckMultiselectionNodes are not propagated
                        // again.
                        if (!automaticCheckingNode)
                        {
                            CheckMultiselectionNodes(e.Node, tv_devices.SelectedNodes);
                        }
                    }
                }
                else
                {
                    // Reached for the root node itself. CheckDevice only resets updateNodeCounter
                    // in this case, before the tree cascades to the children.
                    if (e.Node.Index == NODE_DEVICES)
                    { // Check master node "Devices (256)"
                        CheckDevice(e.Node);
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Checking Node", ex);
            }

        }
        /// <summary>
        /// Keeps the selected node painted as highlighted after the tree loses focus, so the edited
        /// device stays visible.
        /// </summary>
        private void tv_devices_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                tv_devices.SelectedNode.BackColor = SystemColors.Highlight;
                tv_devices.SelectedNode.ForeColor = Color.White;
            }
            catch (Exception ex)
            {
                // With no selected node, the property access throws and the error is only logged.
                SessionLog.WriteError(ex);
            }
        }
        private void tv_devices_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Nodes drawn in GrayText cannot be expanded or selected.
            if (SystemColors.GrayText == e.Node.ForeColor)
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Same GrayText rule as expansion: greyed nodes cannot become the selected node.
        /// </summary>
        private void tv_devices_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (SystemColors.GrayText == e.Node.ForeColor)
            {
                e.Cancel = true;
            }
        }
        #endregion
        #region UI-Componentes formulario
        /// <summary>
        /// Handles Validated for the gateway controls and CheckedChanged for cb_noPassword, passing
        /// the control on as sender so the owner can tell which setting changed.
        /// </summary>
        private void control_Leave(object sender, EventArgs e)
        {
            UpdateInfo(sender, e);
        }


        /// <summary>
        /// Network role index 1 sets the foreign-device flag and index 2 sets the BBMD flag. For
        /// example, IP with index 2 shows p_bbmd and hides p_ipForeignDev.
        /// </summary>
        private void rb_IP_CheckedChanged(object sender, EventArgs e)
        {
            // In cb_networkRole, index 1 shows the foreign-device panel and index 2 shows the BBMD
            // panel. Any other index shows neither.
            if (rb_IP.Checked)
                ArrangeGWModePanelsAfterSelect(MediaType.IP, cb_networkRole.SelectedIndex == 1, cb_networkRole.SelectedIndex == 2);
            else
                ArrangeGWModePanelsAfterSelect(MediaType.MSTP, cb_networkRole.SelectedIndex == 1, cb_networkRole.SelectedIndex == 2);
        }
        /// <summary>
        /// This handler tests rb_IP, not rb_MSTP, so it produces the same layout as
        /// rb_IP_CheckedChanged whichever radio raises the event.
        /// </summary>
        private void rb_MSTP_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_IP.Checked)
                ArrangeGWModePanelsAfterSelect(MediaType.IP, cb_networkRole.SelectedIndex == 1, cb_networkRole.SelectedIndex == 2);
            else
                ArrangeGWModePanelsAfterSelect(MediaType.MSTP, cb_networkRole.SelectedIndex == 1, cb_networkRole.SelectedIndex == 2);
        }

        /// <summary>
        /// Cancelling keeps focus in the box, so control_Leave, wired to Validated, does not report
        /// an invalid address.
        /// </summary>
        private void tb_bbmdIP_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!CommonUtils.ValidateIp(((JalvirixTextBox)sender).Text))
            {
                MetroFramework.MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_ipNOK, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }
        
        /// <summary>
        /// The 65535 limit matches the Maximum given to nb_udpPort. A cancelled value never reaches
        /// tb_udpPort_Validated.
        /// </summary>
        private void tb_udpPort_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            /// NumericBoxEx already controls the minimum value (0).
            if (Convert.ToInt32(((NumericBoxEx)sender).Value) > 65535)
            {
                MetroFramework.MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_portNOKMax, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The accepted range 0 to 4194302 is the same upper bound given as Maximum to
        /// nb_devInstance and nb_devObjInstance.
        /// </summary>
        private void tb_devInstance_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int value;
            if (!int.TryParse(((JalvirixTextBox)sender).Text, out value))
            {
                MetroFramework.MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_validNumber, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
            else if (value < 0 || value > 4194302)
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_rangeBacInstance, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Changing the role only changes panel visibility here. The value itself is reported when
        /// the box raises Validated.
        /// </summary>
        private void cb_networkRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (rb_IP.Checked)
                ArrangeGWModePanelsAfterSelect(MediaType.IP, cb_networkRole.SelectedIndex == 1, cb_networkRole.SelectedIndex == 2);
            else
                ArrangeGWModePanelsAfterSelect(MediaType.MSTP, cb_networkRole.SelectedIndex == 1, cb_networkRole.SelectedIndex == 2);
        }
        /// <summary>
        /// The owner is notified before the grid is touched. Cell index 2 is col_port, the third
        /// column in the order the grid columns were added.
        /// </summary>
        private void tb_udpPort_Validated(object sender, EventArgs e)
        {
            UpdateInfo(sender, e);
            // Users cannot add rows to dgv_bdt, so row 0 exists only if the owner filled the grid.
            if (dgv_bdt.Rows.Count > 0)
            {
                // The first BDT row's port column is kept equal to the gateway UDP port.
                dgv_bdt.Rows[0].Cells[2].Value = nb_udpPort.Value;
            }
        }
        private void frmInternalBacnet_MouseClick(object sender, MouseEventArgs e)
        {
            this.Focus();
        }

        /// <summary>
        /// The index matches BacRecipientType, as cast in LoadDeviceInformation and
        /// SaveDeviceInformation. 0 shows the instance only, 1 adds network number with IP and
        /// port, 2 network number with MAC, and 3 network number with other address. Any other
        /// index, such as -1 after a multi-select blank, leaves the panels unchanged.
        /// </summary>
        private void cb_destType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cb_destType.SelectedIndex == 0)
            {
                p_netNumber.Visible = false;
                p_macAddress.Visible = false;
                p_ipPort.Visible = false;
                p_objInstance.Visible = true;
                p_otherAddress.Visible = false;
            }
            else if (cb_destType.SelectedIndex == 1)
            {
                p_netNumber.Visible = true;
                p_ipPort.Visible = true;
                p_macAddress.Visible = false;
                p_objInstance.Visible = false;
                p_otherAddress.Visible = false;
            }
            else if (cb_destType.SelectedIndex == 2)
            {
                p_netNumber.Visible = true;
                p_ipPort.Visible = false;
                p_macAddress.Visible = true;
                p_objInstance.Visible = false;
                p_otherAddress.Visible = false;
            }
            else if (cb_destType.SelectedIndex == 3)
            {
                p_netNumber.Visible = true;
                p_ipPort.Visible = false;
                p_macAddress.Visible = false;
                p_objInstance.Visible = false;
                p_otherAddress.Visible = true;
            }

        }

        #endregion

        #region Devices
        #region UI-Components
        /// <summary>
        /// Opens the discovery dialog. On OK it merges or replaces the device list, rebuilds the
        /// tree and optionally asks the owner to initialise signals.
        /// </summary>
        private void b_scanDevices_Click(object sender, EventArgs e)
        {
            if (_mComm == null)
            {
                SessionLog.WriteError(Properties.Resources.error_mCommNull);
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.state_notConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The discovery dialog receives a copy, so edits there do not touch _devices unless
            // the dialog returns OK.
            using (frmDiscoverBacnet newForm = new frmDiscoverBacnet(_mComm, _internalProtocol, _devices.ToList(), "1BC")) // For external and internal BACnet
            {
                newForm.StartPosition = FormStartPosition.CenterParent;
                DialogResult dialogResult = newForm.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    switch (newForm.ImportMode)
                    {
                        case BacnetDiscoverImportMode.ADD:
                            // ADD appends the discovered devices. REPLACE and ASSIGN swap in a
                            // different list.
                            _devices.AddRange(newForm.DiscoveredDevices);
                            break;
                        case BacnetDiscoverImportMode.REPLACE:
                            _devices = newForm.DiscoveredDevices;
                            break;
                        case BacnetDiscoverImportMode.ASSIGN:
                            _devices = newForm.UserDevices;
                            break;
                    }

                    // AutoCheckNode stays true while the tree is rebuilt, so CheckDevice ignores
                    // the AfterCheck events caused by SetChecked and does not write Enabled back
                    // or raise ModifyDeviceUpdate.
                    AutoCheckNode = true;
                    FillDevicesTreeView();
                    AutoCheckNode = false;

                    // Only when the dialog asks for it is the owner handed the whole list, the
                    // discovered objects and the mode used.
                    if (newForm.NeedInitializeSignals)
                    {
                        IntializeAllDevices(_devices, new MyEventArgs(newForm.DiscoveredObjects, newForm.ImportMode)); // Hacer backup de las señales del dispositivo desde ObjectsList           
                    }
                }
            }
        }
        /// <summary>
        /// Adds nb_devToAdd devices (1 to 255), either from an EDE file or as defaults. Each one is
        /// appended to _devices and the tree and reported through CreateDevice.
        /// </summary>
        private void b_addDevice_Click(object sender, EventArgs e)
        {
            // The whole batch is checked before any device is added. For example, 250 existing
            // devices plus 10 requested is 260, which exceeds 256, so nothing is added.
            if (_devices.Count + nb_devToAdd.Value > MAX_DEVICES)
            {
                MetroFramework.MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], Resources.max_Devices, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // With the template box checked, every device of the batch comes from the same chosen
            // EDE file.
            if (cb_addTemplate.Checked)
            {
                if (!ImportDeviceFromEDEFile(out EdeFileParserError err)) // Insertar nueva device e insertar en tv_devices
                {
                    // The failure reason is only logged. The user sees one generic message,
                    // including when the file dialog was cancelled.
                    SessionLog.WriteError("Unable to ImportDeviceFromEDEFIle. " + err.ToString());
                    MetroFramework.MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], Resources.message_unableCreateDev, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                // A failed default batch is only logged. Devices added before the failure stay in
                // the list and the tree.
                if (!CreateDefaultDevices()) // Insertar nueva device e insertar en tv_devices
                {
                    SessionLog.WriteError("Unable to CreateDefaultDevices. ");
                }
            }
        }
        /// <summary>
        /// Returns false with err set to CANCEL, IMPORT_DEVICE, FILE_NOT_VALID, IMPORT_OBJECT or
        /// HANDLER_OBJECT, and true with OK. Devices added by earlier iterations are not undone
        /// when a later one fails.
        /// </summary>
        private bool ImportDeviceFromEDEFile(out EdeFileParserError err)
        {
            string edeFullPath = "";
            EdeFileParser edeFileParser = null;
            edeFullPath = FileUtils.OpenFileDialog("", FileUtils.EDialogFilter.BacEdeFile, "Open file");
            if (string.IsNullOrEmpty(edeFullPath))
            {
                err = EdeFileParserError.CANCEL;
                return false;
            }
            edeFileParser = new EdeFileParser();
            // The parser's own error code is replaced with IMPORT_DEVICE for the caller.
            if (!edeFileParser.ImportDeviceFromEDE(edeFullPath, out err))
            {
                err = EdeFileParserError.IMPORT_DEVICE;
                return false;
            }
            // An Index of -1 after import means the parser did not find a device in the file.
            if (edeFileParser.BacnetDevice.Index == -1)
            {
                err = EdeFileParserError.FILE_NOT_VALID;
                return false;
            }

            for (int i = 0; i < (int)nb_devToAdd.Value; i++)
            {
                //Importante tal y como está montado el invoke hay que importar otra vez el fichero, ya que el invoke es asincrono
                if (!edeFileParser.ImportDeviceFromEDE(edeFullPath, out err))
                {
                    err = EdeFileParserError.IMPORT_DEVICE;
                    return false;
                }

                BACnetDevice tmp_device = edeFileParser.BacnetDevice;
                // Setting Index to the current count before Add makes it equal to the device's
                // position in the list, which RemoveDeviceFromList relies on.
                tmp_device.Index = _devices.Count;  // Increment node count
                // Objects are extracted for the new Index before the device is appended, so an
                // extraction failure leaves this device out of the list.
                if (!edeFileParser.ExtractObjectsFromEDEFile(edeFullPath, tmp_device.Index, out err))
                {
                    err = EdeFileParserError.IMPORT_OBJECT;
                    return false;
                }
                var bacObjects = edeFileParser.EdeBacObjects;

                _devices.Add(tmp_device);
                
                // The delegate is read into a local before the call. Any exception from a handler
                // is reported as HANDLER_OBJECT.
                EventHandler<MyEventArgs> localRetriveGroupStatus = AddObjectsFromEde;
                try
                {
                    // The count is read after Add. For example, with 4 existing devices the new
                    // one gets Index 4 and the handler receives 5.
                    localRetriveGroupStatus(bacObjects, new MyEventArgs(_devices.Count));
                }
                catch
                {
                    err = EdeFileParserError.HANDLER_OBJECT;
                    return false;
                }
                notifyEventHandler(tmp_device, i);
            }
            err = EdeFileParserError.OK;
            return true;
        }

        /// <summary>
        /// Returns false as soon as a tree update throws or fails. Devices added earlier in the
        /// batch remain.
        /// </summary>
        private bool CreateDefaultDevices()
        {
            for (int i = 0; i < nb_devToAdd.Value; i++)
            {
                BACnetDevice device = JalvirixBACnet.CreateDefaultDevice(_devices);
                // A null default device skips that iteration. If the skipped one is the last
                // iteration, no CreateDevice event carries true.
                if (device != null)
                {
                    // Index is set to the current count before Add, so it matches the list
                    // position.
                    device.Index = _devices.Count; // Increment nodes count
                    _devices.Add(device);
                    bool retVal;
                    try
                    {
                        retVal = notifyEventHandler(device, i);
                    }
                    catch
                    {
                        return false;
                    }
                    if (!retVal)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Add the new device into the internal list and update the tv with the new device.
        /// </summary>
        /// <param name="newDevice">Selected device.</param>
        /// <param name="i">Position of the device in the current batch of added devices.</param>
        /// <returns></returns>
        private bool notifyEventHandler(BACnetDevice newDevice, int i)
        {
            TreeNode nod = GetDeviceTreeNode(newDevice);
            TriStateTreeView.CheckState cBoxState = TriStateTreeView.CheckState.Checked;
            // If the root node is absent, nothing is added to the tree and no CreateDevice is
            // raised, but the method still returns true.
            if (tv_devices != null && tv_devices.Nodes != null && tv_devices.Nodes[0] != null && tv_devices.Nodes[0].Nodes != null)
            {
                tv_devices.Nodes[0].Nodes.Add(nod);
                tv_devices.Nodes[0].ExpandAll();
                // The node's Checked value came from device.Enabled in GetDeviceTreeNode, so the
                // tri-state box starts with the same state.
                if (!nod.Checked) cBoxState = TriStateTreeView.CheckState.Unchecked;
                try
                {
                    tv_devices.SetChecked(nod, cBoxState);
                }
                catch
                {
                    return false;
                }
                // Only the final device of the batch raises CreateDevice with true. For example,
                // with nb_devToAdd = 3 that is i == 2.
                bool lastNode = i == nb_devToAdd.Value - 1;
                // Callers append newDevice before calling, so _devices.Last() is the device this
                // node shows.
                CreateDevice.Invoke(_devices.Last(), new MyEventArgs(lastNode));
            }
            return true;
        }

        /// <summary>
        /// Removes the selected devices after a Yes answer, keeping tree, list and Index values
        /// aligned. Each removal is reported through RemoveDevice.
        /// </summary>
        private void b_deleteDevice_Click(object sender, EventArgs e)
        {
            DialogResult dr = MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_deleteDev, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Any answer other than No or Cancel continues to the removal.
            if (dr == DialogResult.No || dr == DialogResult.Cancel)
            {
                return;
            }
            else
            {
                BACnetDevice device;
                if (tv_devices.SelectedNodes.Count > 0)
                {
                    //Ordena la lista de forma asdendente, ya que el listado se altera  
                    //en el foreach, produciendo recalculos erroneos  
                    tv_devices.SelectedNodes = tv_devices.SelectedNodes.OrderBy(x => x.Index).ToList();
                    List<TreeNode> listNodes = new List<TreeNode>(tv_devices.SelectedNodes.ToList());
                    // A selection that includes the root "Devices" node is ignored entirely. This
                    // check runs before any removal, so nothing is deleted.
                    if (listNodes.Any(x => x.Parent == null))
                    {
                        //Nos aseguramos que no se ha seleccionado el nodo principal  
                        //Si es antes del foreach se ejecuta igualmente  
                        return;
                    }
                    // Each node's Index is read live after earlier nodes left both the tree and
                    // _devices, so lookups still match. For example, selecting nodes 1 and 3
                    // removes node 1 first, node 3 becomes index 2, and _devices[2] is its device.
                    for (int i = 0; i < listNodes.Count; i++)
                    {
                        // A copy is taken before removal, so the event receives the device as it
                        // was, including its old Index.
                        device = new BACnetDevice(_devices[listNodes[i].Index]);
                        // The list is updated before the node is removed, so both shrink together
                        // before the next iteration reads an Index.
                        RemoveDeviceFromList(device);
                        tv_devices.Nodes[0].Nodes.Remove(listNodes[i]);
                        EventHandler<MyEventArgs> localremoveDevice = RemoveDevice;
                        // Only the last removal in the batch carries true, so handlers can hold
                        // heavy work until the whole batch is gone.
                        if (i == listNodes.Count - 1)
                        {
                            localremoveDevice(device, new MyEventArgs(true));
                        }
                        else
                        {
                            localremoveDevice(device, new MyEventArgs(false));
                        }
                    }
                    // The selection is cleared and the first remaining device is selected, which
                    // reloads the device panel through AfterSelect.
                    tv_devices.SelectedNodes.Clear();
                    if (tv_devices.Nodes[0].Nodes.Count != 0)
                    {
                        tv_devices.SelectedNode = tv_devices.Nodes[0].Nodes[0];
                    }
                }
                else if (tv_devices.SelectedNode != null)
                {
                    // Used when the multi-select list is empty but a node is selected. That single
                    // device is removed and reported as the final removal.
                    device = new BACnetDevice(_devices[tv_devices.SelectedNode.Index]);
                    RemoveDeviceFromList(device);
                    tv_devices.Nodes[0].Nodes.Remove(tv_devices.SelectedNode);
                    RemoveDevice(device, new MyEventArgs(true));
                }
            }
        }
        /// <summary>
        /// Remove the selected device and update each item index.
        /// </summary>
        /// <param name="deletedDevice">The device to remove</param>
        private void RemoveDeviceFromList(BACnetDevice deletedDevice)
        {
            // Both lookup and renumbering assume each device's Index equals its position in
            // _devices. After RemoveAt, every later device is shifted down by one, so its Index is
            // lowered to match. For example, deleting Index 2 from five devices leaves Indexes
            // 0,1,2,3.
            _devices.RemoveAt(deletedDevice.Index);
            for (int i = 0; i < _devices.Count; i++)
            {
                if (_devices[i].Index > deletedDevice.Index)
                {
                    // Entries are replaced with copies rather than edited in place, the same way
                    // every other change to _devices is made here.
                    BACnetDevice device = new BACnetDevice(_devices[i]);
                    device.Index--;
                    _devices[i] = device;
                }
            }
        }
        #endregion
        #region Gestion cambios de parámetros
        /// <summary>
        /// Copies a node's check state into its device's Enabled flag and reports it through
        /// ModifyDeviceUpdate. While AutoCheckNode is true, no branch runs.
        /// </summary>
        private void CheckDevice(TreeNode selectedNode)
        {
            // Read into a local so every branch below raises the same handler.
            EventHandler<MyEventArgs> local = ModifyDeviceUpdate;
            // A child clicked directly is saved and reported on its own with true. Changes
            // cascaded from the parent go through the counter branch below.
            if (CommonUtils.TriStateTreeViewNodeClicked(tv_devices, selectedNode) && selectedNode.Parent != null && !AutoCheckNode) // Child
            {
                int selectedIndex = selectedNode.Index;
                BACnetDevice device = new BACnetDevice(_devices[selectedIndex]);
                // Only a fully Checked state enables the device, so any other tri-state value
                // counts as disabled.
                device.Enabled = tv_devices.GetChecked(selectedNode) == TriStateTreeView.CheckState.Checked;
                _devices[selectedIndex] = device;
                local(_devices[selectedIndex], new MyEventArgs(selectedIndex, true));
            }
            else if (selectedNode.Parent != null && !AutoCheckNode) // Child
            {
                updateNodeCounter++;
                int selectedIndex = selectedNode.Index;
                BACnetDevice device = new BACnetDevice(_devices[selectedIndex]);
                device.Enabled = tv_devices.GetChecked(selectedNode) == TriStateTreeView.CheckState.Checked;
                _devices[selectedIndex] = device;
                // updateNodeCounter is reset to -1 when the parent node is clicked. Each child it
                // cascades to then increments the counter, so the last child reaches Count - 1.
                // For example, with three children the counter goes 0, 1, 2, and the third child
                // sends true.
                if (updateNodeCounter == selectedNode.Parent.Nodes.Count - 1)
                {
                    local(_devices[selectedIndex], new MyEventArgs(selectedIndex, true));
                }
                else
                {
                    local(_devices[selectedIndex], new MyEventArgs(selectedIndex, false));
                }
            }
            else if (selectedNode.Parent == null && !AutoCheckNode) // Father
            {
                // -1 prepares the counter so that the first cascaded child brings it to 0.
                updateNodeCounter = -1;
            }
        }


        /// <summary>
        /// Copies the clicked device's check state to every other selected device, but only for a
        /// multi-selection of sibling device nodes.
        /// </summary>
        private void CheckMultiselectionNodes(TreeNode currentNode, List<TreeNode> selectedNodes)
        {
            if (selectedNodes.Count <= 1)
            {
                return;
            }
            if (!CheckNodeAllowsMultiChange(currentNode))
            {
                return;
            }
            int level = currentNode.Level;
            TreeNode parent = currentNode.Parent;

            // Check state is propagated only when every selected node is a sibling at the same
            // level as the clicked one. A mixed selection is left untouched.
            foreach (TreeNode aSelectedNode in selectedNodes)
            {
                if (aSelectedNode.Level != level)
                    return;

                if (aSelectedNode.Parent != parent)
                    return;
            }

            // While this flag is set, the AfterCheck events raised by SetChecked below do not call
            // back into this method, which prevents recursive propagation.
            automaticCheckingNode = true;
            foreach (TreeNode aSelectedNode in selectedNodes)
            {
                if (aSelectedNode != currentNode)
                {
                    // The target state is read from the clicked node each time, and nodes already
                    // in that state are skipped to avoid extra AfterCheck events.
                    TriStateTreeView.CheckState checkedState = tv_devices.GetChecked(currentNode);
                    if (tv_devices.GetChecked(aSelectedNode) != checkedState)
                    {
                        tv_devices.SetChecked(aSelectedNode, checkedState);
                    }
                }
            }
            automaticCheckingNode = false;
        }

        /// <summary>
        /// Only level-1 nodes, the devices, may spread a check change. The root and any deeper
        /// levels may not.
        /// </summary>
        private bool CheckNodeAllowsMultiChange(TreeNode currentNode)
        {
            switch (currentNode.Level)
            {
                case 0:
                    return false;
                case 1:
                    return true; //Es un dispositivo BACNet 
                default:
                    return false;
            }
        }

        /// <summary>
        /// Load the information and modify the controls of the selected node.
        /// </summary>
        /// <param name="selectedNode">The main selected node.</param>
        /// <param name="selectedNodes">Array with the selected nodes list.</param>
        private void LoadDeviceInformation(TreeNode selectedNode, List<TreeNode> selectedNodes)
        {
            int selectedDevice = selectedNode.Index;
            tb_devDescription.Text = _devices[selectedDevice].Name;
            // Setting SelectedIndex raises cb_destType_SelectedIndexChanged, which shows the
            // address panels for this recipient type.
            cb_destType.SelectedIndex = (int)_devices[selectedDevice].RecipientType;
            nb_devNetNumber.Value = _devices[selectedDevice].RecipientNetworkNumber;
            nb_destMACAddress.Value = _devices[selectedDevice].RecipientAddressMSTP;
            nb_devObjInstance.Value = _devices[selectedDevice].RecipientInstance;
            tb_destIPPort.Text = _devices[selectedDevice].RecipientAddressIP;
            nb_destPort.Value = _devices[selectedDevice].RecipientAddressPort;
            tb_destOtherAddress.Text = TypeUtils.ByteArrayToString(_devices[selectedDevice].RecipientOtherAddress);
            // This also raises cb_devReadType_SelectedIndexChanged, which shows or hides the COV
            // panel for the loaded read type.
            cb_devReadType.SelectedIndex = (int)_devices[selectedDevice].ReadType;
            // WritePriority is used directly as the list index. The box has 18 items, so values
            // from 0 to 17 map to an entry.
            cb_devWritePriority.SelectedIndex = _devices[selectedDevice].WritePriority;
            nb_devCOVPriority.Value = _devices[selectedDevice].LifeTimeCOV;
            nb_devKeepAlive.Value = _devices[selectedDevice].KeepAliveCOV;
            nb_devTimeInterframe.Value = _devices[selectedDevice].TimeInterFrame;
            
            // With several devices selected, the name is disabled and shown as "-", and any field
            // whose value differs between devices is blanked.
            if (selectedNodes.Count > 1)
            {
                tb_devDescription.Enabled = false;
                tb_devDescription.Text = "-";
                List<BACnetDevice> devices = new List<BACnetDevice>();
                foreach (TreeNode node in selectedNodes)
                {
                    // Node Index picks the device, relying on tree and list positions matching.
                    devices.Add(_devices[node.Index]);
                }
                SetCommonDevValues(devices);
            }
            else tb_devDescription.Enabled = true;


        }

        /// <summary>
        /// Set the controls' value properties to null if a value is different in the multiselection cases.
        /// </summary>
        /// <param name="devices">Devices list.</param>
        private void SetCommonDevValues(List<BACnetDevice> devices)
        {
            // Each device is compared with the first one. One mismatch is enough to blank the
            // field.
            for (int i = 1; i < devices.Count; i++)
            {
                if (devices[i].RecipientType != devices[0].RecipientType) cb_destType.SelectedItem = null;
                if (devices[i].RecipientNetworkNumber != devices[0].RecipientNetworkNumber) nb_devNetNumber.Text = "";
                if (devices[i].RecipientInstance != devices[0].RecipientInstance) nb_devObjInstance.Text = "";
                if (devices[i].RecipientAddressMSTP != devices[0].RecipientAddressMSTP) nb_destMACAddress.Text = "";
                if (devices[i].RecipientAddressIP != devices[0].RecipientAddressIP) tb_destIPPort.Text = "";
                if (devices[i].RecipientOtherAddress != devices[0].RecipientOtherAddress) tb_destOtherAddress.Text = "";
                if (devices[i].RecipientAddressPort != devices[0].RecipientAddressPort) nb_destPort.Text = "";
                if (devices[i].ReadType != devices[0].ReadType) cb_devReadType.SelectedItem = null;
                if (devices[i].WritePriority != devices[0].WritePriority) cb_devWritePriority.SelectedItem = null;
                if (devices[i].LifeTimeCOV != devices[0].LifeTimeCOV) nb_devCOVPriority.Text = "";
                if (devices[i].KeepAliveCOV != devices[0].KeepAliveCOV) nb_devKeepAlive.Text = "";
                if (devices[i].TimeInterFrame != devices[0].TimeInterFrame) nb_devTimeInterframe.Text = "";
            }
        }
        /// <summary>
        /// Accepts any text that parses as an int, with no range check, and cancels otherwise.
        /// </summary>
        private void integerValidation(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int value;
            if (!int.TryParse(((JalvirixTextBox)sender).Text, out value))
            {
                MetroFramework.MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_validNumber, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary> 
        /// Fill the TreeView with all the BACnet device entities.
        /// </summary>
        internal void FillDevicesTreeView()
        {
            tv_devices.Nodes[0].Nodes.Clear();
            for (int i = 0; i < _devices.Count; i++)
            {
                TreeNode newNode = GetDeviceTreeNode(_devices[i]);
                tv_devices.Nodes[0].Nodes.Add(newNode);
                // SetChecked brings the tri-state box into line with the node's Checked value,
                // which came from device.Enabled.
                if (newNode.Checked)
                    tv_devices.SetChecked(newNode, TriStateTreeView.CheckState.Checked);
                else
                    tv_devices.SetChecked(newNode, TriStateTreeView.CheckState.Unchecked);
            }
            // Select the first node
            if (_devices.Count > 0) tv_devices.SelectedNode = tv_devices.Nodes[0].Nodes[0];
            // Focus goes to the tree so the selected first device is shown highlighted.
            tv_devices.Focus();
        }
        /// <summary>
        /// Check the entity's values and update both the entity and the TreeView node if needed.
        /// </summary>
        /// <param name="sender">The input field that was updated.</param>
        /// <param name="e">Event argument.</param>
        private void UpdateDeviceNoRefresh(object sender, EventArgs e)
        {
            if (tv_devices.SelectedNode != null)
            {
                List<TreeNode> listNodes = new List<TreeNode>(tv_devices.SelectedNodes.ToList());

                foreach (TreeNode treeNode in listNodes)
                {
                    int selectedDevice = treeNode.Index;
                    SaveDeviceInformation(selectedDevice, (Control)sender);
                    this.ModifyDevice(_devices[selectedDevice], new MyEventArgs(selectedDevice));
                }
            }
        }
        /// <summary>
        /// Handles the name box for the selected device only. It rebuilds the node text in the same
        /// format as GetDeviceTreeNode and reports the change with the flag true.
        /// </summary>
        private void ChangeDeviceName(object sender, EventArgs e)
        {
            if (tv_devices.SelectedNode != null && tv_devices.SelectedNode.Parent != null)
            {// Device node
                int selectedDevice = tv_devices.SelectedNode.Index;
                // Returning when the name is unchanged avoids a tree refresh and a
                // ModifyDeviceUpdate event on every focus loss.
                if (tb_devDescription.Text == _devices[selectedDevice].Name)
                {
                    return;
                }
                SaveDeviceInformation(selectedDevice, (Control)sender);
                string nodeName = _devices[selectedDevice].Name + " (" + _devices[selectedDevice].RecipientInstance + ")";
                UpdateDeviceTreeView(selectedDevice, nodeName, _devices[selectedDevice].Enabled);
                ModifyDeviceUpdate(_devices[selectedDevice], new MyEventArgs(selectedDevice, true));
            }
        }
        /// <summary>
        /// Update the device node in the tree view.
        /// </summary>
        /// <param name="selectedDevice">The selected device.</param>
        /// <param name="text">The text.</param>
        /// <param name="checkState">The check state.</param>
        private void UpdateDeviceTreeView(int selectedDevice, string text, bool checkState)
        {
            TreeNode selectedNode;
            selectedNode = tv_devices.Nodes[0].Nodes[selectedDevice];
            selectedNode.Text = text; // Device name and BAC instance
            selectedNode.Checked = checkState;
        }
        /// <summary>
        /// Accordint to the control's name save the BACnetRouter.Device information modified by the user.
        /// </summary>
        /// <param name="selectedIndex">Selected device index.</param>
        /// <param name="ctrl">Affected control.</param>
        private void SaveDeviceInformation(int selectedIndex, Control ctrl)
        {
            // The stored entry is replaced, not edited. Other references to the old device object
            // keep their old values.
            BACnetDevice device = new BACnetDevice(_devices[selectedIndex]);
            // The field to update is chosen by the control's Name string. Renaming a control in
            // the designer makes its edits fall through to default and be silently dropped.
            switch (ctrl.Name)
            {
                case "tb_devDescription":
                    device.Name = tb_devDescription.Text;
                    break;
                case "cb_destType":
                    // The index maps to the enum in the same order that LoadDeviceInformation
                    // casts back.
                    device.RecipientType = (BacRecipientType)cb_destType.SelectedIndex;
                    break;
                case "nb_devNetNumber":
                    device.RecipientNetworkNumber = (int)nb_devNetNumber.Value;
                    break;
                case "nb_devObjInstance":
                    device.RecipientInstance = (int)nb_devObjInstance.Value;
                    break;
                case "nb_destMACAddress":
                    device.RecipientAddressMSTP = (int)nb_destMACAddress.Value;
                    break;
                case "tb_destOtherAddress":
                    // The hex text was checked by tb_destOtherAddress_Validating before Validated
                    // could run.
                    device.RecipientOtherAddress = TypeUtils.StringToByteArray(tb_destOtherAddress.Text);
                    break;
                case "tb_destIPPort":
                    device.RecipientAddressIP = tb_destIPPort.Text;
                    break;
                case "nb_destPort":
                    device.RecipientAddressPort = (int)nb_destPort.Value;
                    break;
                case "cb_devReadType":
                    device.ReadType = (BacDeviceReadType)cb_devReadType.SelectedIndex;
                    break;
                case "cb_devWritePriority":
                    device.WritePriority = cb_devWritePriority.SelectedIndex;
                    break;
                case "nb_devCOVPriority":
                    device.LifeTimeCOV = (int)nb_devCOVPriority.Value;
                    break;
                case "nb_devKeepAlive":
                    device.KeepAliveCOV = (int)nb_devKeepAlive.Value;
                    break;
                case "nb_devTimeInterframe":
                    device.TimeInterFrame = (int)nb_devTimeInterframe.Value;
                    break;
                default:
                    break;
            }
            // The edited copy takes the same position, so Index and tree position are unchanged.
            _devices[selectedIndex] = device;
        }

        private void cb_devReadType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The COV lifetime and keep-alive panel is shown only for read type indexes 1 and 2.
            if (cb_devReadType.SelectedIndex == 1 || cb_devReadType.SelectedIndex == 2)
            {
                p_lifePriority.Visible = true;
            }
            else p_lifePriority.Visible = false;
        }
        private void tb_destOtherAddress_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Limited to 12 hex characters, which is at most 6 bytes.
            if (tb_destOtherAddress.Text.Length > 12 || !TypeUtils.IsValidHexByteArray(tb_destOtherAddress.Text))
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.invalid_HEX_String, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Compares with ==, so a name that differs only in letter case is accepted.
        /// </summary>
        private void tb_devDescription_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            foreach (BACnetDevice bacDevice in _devices)
            {
                // Names must be unique across devices. The selected device itself is excluded by
                // comparing its Index.
                if ((bacDevice.Name == tb_devDescription.Text) && (bacDevice.Index != tv_devices.SelectedNode.Index))
                {
                    MetroFramework.MetroMessageBox.Show(this.TopLevelControl, Resources.message_repeatedDevName, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    e.Cancel = true;
                    return;
                }
            }
        }
        /// <summary>
        /// Follows the same pattern as ChangeDeviceName for the instance, because it appears in the
        /// node text. Only the main selected device is updated.
        /// </summary>
        private void nb_devObjInstance_Validated(object sender, EventArgs e)
        {
            if (tv_devices.SelectedNode != null)
            {// Device node
                int selectedDevice = tv_devices.SelectedNode.Index;
                // The tree text shows the instance, so it is refreshed only when the value
                // actually changed.
                if (nb_devObjInstance.Value == _devices[selectedDevice].RecipientInstance)
                {
                    return;
                }
                SaveDeviceInformation(selectedDevice, (Control)sender);
                string nodeName = _devices[selectedDevice].Name + " (" + _devices[selectedDevice].RecipientInstance + ")";
                UpdateDeviceTreeView(selectedDevice, nodeName, _devices[selectedDevice].Enabled);
                ModifyDeviceUpdate(_devices[selectedDevice], new MyEventArgs(selectedDevice, true));
            }
        }
        /// <summary>
        /// Stores the global switch passed to frmAdvRD when editing a device's read options.
        /// </summary>
        internal void SetEnabledRdPvSpecs(bool visible)
        {
            EnabledRDPVSpec = visible;
        }

        private void b_editAdvRD_Click(object sender, EventArgs e)
        {
            if (tv_devices.SelectedNode != null)
            {// Device node
                int selectedDevice = tv_devices.SelectedNode.Index;

                // The dialog receives the device's current ReadProperty, the global switch and the
                // device's own flag.
                using (var advRDForm = new frmAdvRD(_devices[selectedDevice].ReadProperty, EnabledRDPVSpec, _devices[selectedDevice].EnableRDPVSpec)) // For external and internal BACnet
                {
                    advRDForm.StartPosition = FormStartPosition.CenterParent;
                    DialogResult dialogResult = advRDForm.ShowDialog();
                    if (dialogResult == DialogResult.OK)
                    {
                        // ReadProperty and EnableRDPVSpec are assigned on the stored entry
                        // directly, not on a copy.
                        _devices[selectedDevice].ReadProperty = advRDForm.BacProperty;
                        _devices[selectedDevice].EnableRDPVSpec = advRDForm.EnabledRDPVSpec;
                        // Reported with the index only, like other edits that do not change the
                        // tree text.
                        ModifyDevice(_devices[selectedDevice], new MyEventArgs(selectedDevice));
                    }
                }
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// tb_pwd is read-only, so this dialog is the only place in the form that changes the
        /// password.
        /// </summary>
        public void b_changePwd_Click(object sender, EventArgs e)
        {
            using (var change_password_window = new frmProtectProject("", FormMode.PWD_BACNET, null, false))
            {
                change_password_window.StartPosition = FormStartPosition.CenterParent;
                if (change_password_window.ShowDialog(this) == DialogResult.OK)
                {
                    tb_pwd.Password = change_password_window.Password;
                    // Reusing control_Leave pushes the new password through UpdateInfo, just like
                    // an edited field.
                    this.control_Leave(tb_pwd, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Sets the panel and the flag together, so a later switch to MS/TP shows the panel only
        /// when timeouts are enabled.
        /// </summary>
        internal void SetMstpTiemouts(bool enable)
        {
            p_mstpTimeout.Visible = enable;
            EnabledMstpTimeouts = enable;
        }

        /// <summary>
        /// The owner handles the timeout editing. The form only forwards the click.
        /// </summary>
        private void b_mstpTimeouts_Click(object sender, EventArgs e)
        {
            ManageMstpTimeouts(sender, e);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Disposes the components container, which holds non-control components such as the
        /// tooltip, then the form itself.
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
        /// Builds every control and loads layout and texts from the form's resources. It wires
        /// gateway controls to control_Leave and device fields to UpdateDeviceNoRefresh, except the
        /// name and instance boxes, which have their own handlers. The root tree node is loaded
        /// from resources. Numeric limits set here include 1 to 255 devices per add, 1 to 480 for
        /// COV lifetime, 0 to 300 for keep-alive and 0 to 65535 for ports.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExternalBacnet));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.p_bbmd = new System.Windows.Forms.Panel();
            this.dgv_bdt = new System.Windows.Forms.DataGridView();
            this.col_enabled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.col_IP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_port = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_mask = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_desc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_MSTPParams = new System.Windows.Forms.Panel();
            this.nb_maxFrames = new NumericBoxEx();
            this.nb_maxMasters = new NumericBoxEx();
            this.nb_macAddress = new NumericBoxEx();
            this.cb_baudrate = new System.Windows.Forms.ComboBox();
            this.label10 = new JalvirixLabel();
            this.label13 = new JalvirixLabel();
            this.label11 = new JalvirixLabel();
            this.label12 = new JalvirixLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.flp_gwMode = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label9 = new JalvirixLabel();
            this.label14 = new JalvirixLabel();
            this.rb_IP = new JalvirixRadioButton();
            this.rb_MSTP = new JalvirixRadioButton();
            this.p_ipParams = new System.Windows.Forms.Panel();
            this.cb_networkRole = new ComboBoxEx();
            this.label4 = new JalvirixLabel();
            this.label16 = new JalvirixLabel();
            this.p_ipForeignDev = new System.Windows.Forms.Panel();
            this.nb_registrationTTL = new NumericBoxEx();
            this.l_bbmdIP = new JalvirixLabel();
            this.tb_bbmdIP = new JalvirixTextBox();
            this.l_registrationTTL = new JalvirixLabel();
            this.p_mstpTimeout = new System.Windows.Forms.Panel();
            this.b_mstpTimeouts = new JalvirixButton();
            this.intesisLabel4 = new JalvirixLabel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.b_scanDevices = new JalvirixButton();
            this.metroLabel5 = new JalvirixLabel();
            this.label27 = new JalvirixLabel();
            this.p_generalConfig = new System.Windows.Forms.Panel();
            this.tb_pwd = new QuameTix.Forms.Controls.PsswdStrengthIndicator.PasswordTextBox();
            this.cb_noPassword = new JalvirixCheckBox();
            this.b_changePwd = new JalvirixButton();
            this.cb_seqComms = new JalvirixCheckBox();
            this.nb_devInstance = new NumericBoxEx();
            this.label21 = new JalvirixLabel();
            this.label2 = new JalvirixLabel();
            this.label7 = new JalvirixLabel();
            this.label6 = new JalvirixLabel();
            this.tb_deviceName = new JalvirixTextBox();
            this.p_devicesConfig = new System.Windows.Forms.Panel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.p_addDevices = new System.Windows.Forms.Panel();
            this.label47 = new JalvirixLabel();
            this.cb_addTemplate = new JalvirixCheckBox();
            this.b_addDevice = new JalvirixButton();
            this.nb_devToAdd = new NumericBoxEx();
            this.p_device = new CustomPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.label24 = new JalvirixLabel();
            this.cb_destType = new ComboBoxEx();
            this.tb_devDescription = new JalvirixTextBox();
            this.label36 = new JalvirixLabel();
            this.p_netNumber = new System.Windows.Forms.Panel();
            this.nb_devNetNumber = new NumericBoxEx();
            this.label35 = new JalvirixLabel();
            this.p_objInstance = new System.Windows.Forms.Panel();
            this.nb_devObjInstance = new NumericBoxEx();
            this.label29 = new JalvirixLabel();
            this.p_macAddress = new System.Windows.Forms.Panel();
            this.nb_destMACAddress = new NumericBoxEx();
            this.l_destAddress = new JalvirixLabel();
            this.p_otherAddress = new System.Windows.Forms.Panel();
            this.tb_destOtherAddress = new JalvirixTextBox();
            this.metroLabel3 = new JalvirixLabel();
            this.p_ipPort = new System.Windows.Forms.Panel();
            this.l_port = new JalvirixLabel();
            this.tb_destIPPort = new JalvirixTextBox();
            this.label28 = new JalvirixLabel();
            this.nb_destPort = new NumericBoxEx();
            this.p_readType = new System.Windows.Forms.Panel();
            this.label17 = new JalvirixLabel();
            this.cb_devReadType = new ComboBoxEx();
            this.p_writePriority = new System.Windows.Forms.Panel();
            this.label18 = new JalvirixLabel();
            this.cb_devWritePriority = new ComboBoxEx();
            this.p_readProperty = new System.Windows.Forms.Panel();
            this.b_editAdvRD = new JalvirixButton();
            this.intesisLabel1 = new JalvirixLabel();
            this.p_lifePriority = new System.Windows.Forms.Panel();
            this.metroLabel1 = new JalvirixLabel();
            this.metroLabel2 = new JalvirixLabel();
            this.nb_devKeepAlive = new NumericBoxEx();
            this.label20 = new JalvirixLabel();
            this.label19 = new JalvirixLabel();
            this.nb_devCOVPriority = new NumericBoxEx();
            this.p_timeInterFrame = new System.Windows.Forms.Panel();
            this.nb_devTimeInterframe = new NumericBoxEx();
            this.metroLabel4 = new JalvirixLabel();
            this.p_deleteDevice = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.label48 = new JalvirixLabel();
            this.b_deleteDevice = new JalvirixButton();
            this.tv_devices = new TriStateTreeView();
            this.label15 = new JalvirixLabel();
            this.tt_internal = new MetroFramework.Components.MetroToolTip();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nb_udpPort = new NumericBoxEx();
            this.p_bbmd.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_bdt)).BeginInit();
            this.p_MSTPParams.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_maxFrames)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_maxMasters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_macAddress)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel6.SuspendLayout();
            this.flp_gwMode.SuspendLayout();
            this.panel1.SuspendLayout();
            this.p_ipParams.SuspendLayout();
            this.p_ipForeignDev.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_registrationTTL)).BeginInit();
            this.p_mstpTimeout.SuspendLayout();
            this.panel5.SuspendLayout();
            this.p_generalConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devInstance)).BeginInit();
            this.p_devicesConfig.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.p_addDevices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devToAdd)).BeginInit();
            this.p_device.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel8.SuspendLayout();
            this.p_netNumber.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devNetNumber)).BeginInit();
            this.p_objInstance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devObjInstance)).BeginInit();
            this.p_macAddress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_destMACAddress)).BeginInit();
            this.p_otherAddress.SuspendLayout();
            this.p_ipPort.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_destPort)).BeginInit();
            this.p_readType.SuspendLayout();
            this.p_writePriority.SuspendLayout();
            this.p_readProperty.SuspendLayout();
            this.p_lifePriority.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devKeepAlive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devCOVPriority)).BeginInit();
            this.p_timeInterFrame.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devTimeInterframe)).BeginInit();
            this.p_deleteDevice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_udpPort)).BeginInit();
            this.SuspendLayout();
            // 
            // p_bbmd
            // 
            this.p_bbmd.Controls.Add(this.dgv_bdt);
            resources.ApplyResources(this.p_bbmd, "p_bbmd");
            this.p_bbmd.Name = "p_bbmd";
            // 
            // dgv_bdt
            // 
            this.dgv_bdt.AllowUserToAddRows = false;
            this.dgv_bdt.AllowUserToDeleteRows = false;
            this.dgv_bdt.AllowUserToResizeRows = false;
            this.dgv_bdt.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_bdt.BackgroundColor = System.Drawing.Color.White;
            this.dgv_bdt.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_bdt.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_bdt.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_bdt.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dgv_bdt, "dgv_bdt");
            this.dgv_bdt.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_bdt.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_enabled,
            this.col_IP,
            this.col_port,
            this.col_mask,
            this.col_desc});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 8F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(200)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_bdt.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_bdt.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_bdt.EnableHeadersVisualStyles = false;
            this.dgv_bdt.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_bdt.Name = "dgv_bdt";
            this.dgv_bdt.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_bdt.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_bdt.RowHeadersVisible = false;
            this.dgv_bdt.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_bdt.RowTemplate.Height = 25;
            this.dgv_bdt.Validated += new System.EventHandler(this.control_Leave);
            // 
            // col_enabled
            // 
            this.col_enabled.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_enabled, "col_enabled");
            this.col_enabled.Name = "col_enabled";
            // 
            // col_IP
            // 
            this.col_IP.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_IP, "col_IP");
            this.col_IP.Name = "col_IP";
            // 
            // col_port
            // 
            this.col_port.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_port, "col_port");
            this.col_port.Name = "col_port";
            // 
            // col_mask
            // 
            this.col_mask.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_mask, "col_mask");
            this.col_mask.Name = "col_mask";
            // 
            // col_desc
            // 
            this.col_desc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.col_desc, "col_desc");
            this.col_desc.Name = "col_desc";
            // 
            // p_MSTPParams
            // 
            this.p_MSTPParams.Controls.Add(this.nb_maxFrames);
            this.p_MSTPParams.Controls.Add(this.nb_maxMasters);
            this.p_MSTPParams.Controls.Add(this.nb_macAddress);
            this.p_MSTPParams.Controls.Add(this.cb_baudrate);
            this.p_MSTPParams.Controls.Add(this.label10);
            this.p_MSTPParams.Controls.Add(this.label13);
            this.p_MSTPParams.Controls.Add(this.label11);
            this.p_MSTPParams.Controls.Add(this.label12);
            resources.ApplyResources(this.p_MSTPParams, "p_MSTPParams");
            this.p_MSTPParams.Name = "p_MSTPParams";
            // 
            // nb_maxFrames
            // 
            resources.ApplyResources(this.nb_maxFrames, "nb_maxFrames");
            this.nb_maxFrames.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_maxFrames.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_maxFrames.Name = "nb_maxFrames";
            this.nb_maxFrames.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nb_maxFrames.Validated += new System.EventHandler(this.control_Leave);
            // 
            // nb_maxMasters
            // 
            resources.ApplyResources(this.nb_maxMasters, "nb_maxMasters");
            this.nb_maxMasters.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_maxMasters.Maximum = new decimal(new int[] {
            127,
            0,
            0,
            0});
            this.nb_maxMasters.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_maxMasters.Name = "nb_maxMasters";
            this.nb_maxMasters.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nb_maxMasters.Validated += new System.EventHandler(this.control_Leave);
            // 
            // nb_macAddress
            // 
            resources.ApplyResources(this.nb_macAddress, "nb_macAddress");
            this.nb_macAddress.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_macAddress.Maximum = new decimal(new int[] {
            127,
            0,
            0,
            0});
            this.nb_macAddress.Name = "nb_macAddress";
            this.nb_macAddress.Validated += new System.EventHandler(this.control_Leave);
            // 
            // cb_baudrate
            // 
            resources.ApplyResources(this.cb_baudrate, "cb_baudrate");
            this.cb_baudrate.ForeColor = System.Drawing.Color.Black;
            this.cb_baudrate.FormattingEnabled = true;
            this.cb_baudrate.Items.AddRange(new object[] {
            resources.GetString("cb_baudrate.Items"),
            resources.GetString("cb_baudrate.Items1"),
            resources.GetString("cb_baudrate.Items2"),
            resources.GetString("cb_baudrate.Items3"),
            resources.GetString("cb_baudrate.Items4"),
            resources.GetString("cb_baudrate.Items5"),
            resources.GetString("cb_baudrate.Items6")});
            this.cb_baudrate.Name = "cb_baudrate";
            this.cb_baudrate.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label12.Name = "label12";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel6, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel5, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.p_generalConfig, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.p_devicesConfig, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Controls.Add(this.flp_gwMode);
            this.panel6.Name = "panel6";
            // 
            // flp_gwMode
            // 
            resources.ApplyResources(this.flp_gwMode, "flp_gwMode");
            this.flp_gwMode.Controls.Add(this.panel1);
            this.flp_gwMode.Controls.Add(this.p_ipParams);
            this.flp_gwMode.Controls.Add(this.p_ipForeignDev);
            this.flp_gwMode.Controls.Add(this.p_MSTPParams);
            this.flp_gwMode.Controls.Add(this.p_mstpTimeout);
            this.flp_gwMode.Controls.Add(this.p_bbmd);
            this.flp_gwMode.Name = "flp_gwMode";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.label14);
            this.panel1.Controls.Add(this.rb_IP);
            this.panel1.Controls.Add(this.rb_MSTP);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.ForeColor = System.Drawing.Color.DimGray;
            this.label14.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label14.Name = "label14";
            // 
            // rb_IP
            // 
            resources.ApplyResources(this.rb_IP, "rb_IP");
            this.rb_IP.ForeColor = System.Drawing.Color.Black;
            this.rb_IP.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_IP.Name = "rb_IP";
            this.rb_IP.CheckedChanged += new System.EventHandler(this.rb_IP_CheckedChanged);
            this.rb_IP.Validated += new System.EventHandler(this.control_Leave);
            // 
            // rb_MSTP
            // 
            resources.ApplyResources(this.rb_MSTP, "rb_MSTP");
            this.rb_MSTP.ForeColor = System.Drawing.Color.Black;
            this.rb_MSTP.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_MSTP.Name = "rb_MSTP";
            this.rb_MSTP.CheckedChanged += new System.EventHandler(this.rb_MSTP_CheckedChanged);
            this.rb_MSTP.Validated += new System.EventHandler(this.control_Leave);
            // 
            // p_ipParams
            // 
            this.p_ipParams.Controls.Add(this.nb_udpPort);
            this.p_ipParams.Controls.Add(this.cb_networkRole);
            this.p_ipParams.Controls.Add(this.label4);
            this.p_ipParams.Controls.Add(this.label16);
            resources.ApplyResources(this.p_ipParams, "p_ipParams");
            this.p_ipParams.Name = "p_ipParams";
            // 
            // cb_networkRole
            // 
            this.cb_networkRole.BackColor = System.Drawing.Color.White;
            this.cb_networkRole.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_networkRole.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_networkRole, "cb_networkRole");
            this.cb_networkRole.FormattingEnabled = true;
            this.cb_networkRole.GreyedBackColor = false;
            this.cb_networkRole.Items.AddRange(new object[] {
            resources.GetString("cb_networkRole.Items"),
            resources.GetString("cb_networkRole.Items1"),
            resources.GetString("cb_networkRole.Items2")});
            this.cb_networkRole.Name = "cb_networkRole";
            this.cb_networkRole.SelectedIndexChanged += new System.EventHandler(this.cb_networkRole_SelectedIndexChanged);
            this.cb_networkRole.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.ForeColor = System.Drawing.Color.Black;
            this.label16.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label16.Name = "label16";
            // 
            // p_ipForeignDev
            // 
            this.p_ipForeignDev.Controls.Add(this.nb_registrationTTL);
            this.p_ipForeignDev.Controls.Add(this.l_bbmdIP);
            this.p_ipForeignDev.Controls.Add(this.tb_bbmdIP);
            this.p_ipForeignDev.Controls.Add(this.l_registrationTTL);
            resources.ApplyResources(this.p_ipForeignDev, "p_ipForeignDev");
            this.p_ipForeignDev.Name = "p_ipForeignDev";
            // 
            // nb_registrationTTL
            // 
            resources.ApplyResources(this.nb_registrationTTL, "nb_registrationTTL");
            this.nb_registrationTTL.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_registrationTTL.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.nb_registrationTTL.Name = "nb_registrationTTL";
            this.nb_registrationTTL.Validated += new System.EventHandler(this.control_Leave);
            // 
            // l_bbmdIP
            // 
            resources.ApplyResources(this.l_bbmdIP, "l_bbmdIP");
            this.l_bbmdIP.ForeColor = System.Drawing.Color.Black;
            this.l_bbmdIP.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_bbmdIP.Name = "l_bbmdIP";
            // 
            // tb_bbmdIP
            // 
            resources.ApplyResources(this.tb_bbmdIP, "tb_bbmdIP");
            this.tb_bbmdIP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_bbmdIP.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_bbmdIP.Name = "tb_bbmdIP";
            this.tb_bbmdIP.Validating += new System.ComponentModel.CancelEventHandler(this.tb_bbmdIP_Validating);
            this.tb_bbmdIP.Validated += new System.EventHandler(this.control_Leave);
            // 
            // l_registrationTTL
            // 
            resources.ApplyResources(this.l_registrationTTL, "l_registrationTTL");
            this.l_registrationTTL.ForeColor = System.Drawing.Color.Black;
            this.l_registrationTTL.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_registrationTTL.Name = "l_registrationTTL";
            // 
            // p_mstpTimeout
            // 
            this.p_mstpTimeout.Controls.Add(this.b_mstpTimeouts);
            this.p_mstpTimeout.Controls.Add(this.intesisLabel4);
            resources.ApplyResources(this.p_mstpTimeout, "p_mstpTimeout");
            this.p_mstpTimeout.Name = "p_mstpTimeout";
            // 
            // b_mstpTimeouts
            // 
            resources.ApplyResources(this.b_mstpTimeouts, "b_mstpTimeouts");
            this.b_mstpTimeouts.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_mstpTimeouts.Name = "b_mstpTimeouts";
            this.b_mstpTimeouts.UseVisualStyleBackColor = true;
            this.b_mstpTimeouts.Click += new System.EventHandler(this.b_mstpTimeouts_Click);
            // 
            // intesisLabel4
            // 
            resources.ApplyResources(this.intesisLabel4, "intesisLabel4");
            this.intesisLabel4.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel4.Name = "intesisLabel4";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.panel7);
            this.panel5.Controls.Add(this.b_scanDevices);
            this.panel5.Controls.Add(this.metroLabel5);
            this.panel5.Controls.Add(this.label27);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // b_scanDevices
            // 
            this.b_scanDevices.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_scanDevices.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_scanDevices, "b_scanDevices");
            this.b_scanDevices.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_scanDevices.Name = "b_scanDevices";
            this.b_scanDevices.UseVisualStyleBackColor = false;
            this.b_scanDevices.Click += new System.EventHandler(this.b_scanDevices_Click);
            // 
            // metroLabel5
            // 
            resources.ApplyResources(this.metroLabel5, "metroLabel5");
            this.metroLabel5.ForeColor = System.Drawing.Color.DimGray;
            this.metroLabel5.JalvirixStyle = JalvirixLabelStyle.Title;
            this.metroLabel5.Name = "metroLabel5";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.ForeColor = System.Drawing.Color.Black;
            this.label27.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label27.Name = "label27";
            // 
            // p_generalConfig
            // 
            this.p_generalConfig.Controls.Add(this.tb_pwd);
            this.p_generalConfig.Controls.Add(this.cb_noPassword);
            this.p_generalConfig.Controls.Add(this.b_changePwd);
            this.p_generalConfig.Controls.Add(this.cb_seqComms);
            this.p_generalConfig.Controls.Add(this.nb_devInstance);
            this.p_generalConfig.Controls.Add(this.panel2);
            this.p_generalConfig.Controls.Add(this.label21);
            this.p_generalConfig.Controls.Add(this.label2);
            this.p_generalConfig.Controls.Add(this.label7);
            this.p_generalConfig.Controls.Add(this.label6);
            this.p_generalConfig.Controls.Add(this.tb_deviceName);
            resources.ApplyResources(this.p_generalConfig, "p_generalConfig");
            this.p_generalConfig.Name = "p_generalConfig";
            // 
            // tb_pwd
            // 
            this.tb_pwd.FontDescription = null;
            this.tb_pwd.HideIndicator = true;
            resources.ApplyResources(this.tb_pwd, "tb_pwd");
            this.tb_pwd.MaxLength = 16;
            this.tb_pwd.Name = "tb_pwd";
            this.tb_pwd.Password = "";
            this.tb_pwd.ReadOnly = true;
            this.tb_pwd.State = QuameTix.Common_classes.Functionallity.Security.PasswordStrength.Blank;
            this.tb_pwd.Validated += new System.EventHandler(this.control_Leave);
            // 
            // cb_noPassword
            // 
            resources.ApplyResources(this.cb_noPassword, "cb_noPassword");
            this.cb_noPassword.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_noPassword.Name = "cb_noPassword";
            this.cb_noPassword.UseVisualStyleBackColor = true;
            this.cb_noPassword.CheckedChanged += new System.EventHandler(this.control_Leave);
            // 
            // b_changePwd
            // 
            resources.ApplyResources(this.b_changePwd, "b_changePwd");
            this.b_changePwd.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_changePwd.Name = "b_changePwd";
            this.b_changePwd.Click += new System.EventHandler(this.b_changePwd_Click);
            // 
            // cb_seqComms
            // 
            resources.ApplyResources(this.cb_seqComms, "cb_seqComms");
            this.cb_seqComms.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_seqComms.Name = "cb_seqComms";
            this.cb_seqComms.Validated += new System.EventHandler(this.control_Leave);
            // 
            // nb_devInstance
            // 
            resources.ApplyResources(this.nb_devInstance, "nb_devInstance");
            this.nb_devInstance.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_devInstance.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.nb_devInstance.Name = "nb_devInstance";
            this.nb_devInstance.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.ForeColor = System.Drawing.Color.DimGray;
            this.label21.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label21.Name = "label21";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // tb_deviceName
            // 
            resources.ApplyResources(this.tb_deviceName, "tb_deviceName");
            this.tb_deviceName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_deviceName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_deviceName.Name = "tb_deviceName";
            this.tb_deviceName.Validated += new System.EventHandler(this.control_Leave);
            // 
            // p_devicesConfig
            // 
            this.p_devicesConfig.Controls.Add(this.flowLayoutPanel2);
            this.p_devicesConfig.Controls.Add(this.tv_devices);
            this.p_devicesConfig.Controls.Add(this.panel3);
            this.p_devicesConfig.Controls.Add(this.label15);
            resources.ApplyResources(this.p_devicesConfig, "p_devicesConfig");
            this.p_devicesConfig.Name = "p_devicesConfig";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.p_addDevices);
            this.flowLayoutPanel2.Controls.Add(this.p_device);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // p_addDevices
            // 
            this.p_addDevices.Controls.Add(this.label47);
            this.p_addDevices.Controls.Add(this.cb_addTemplate);
            this.p_addDevices.Controls.Add(this.b_addDevice);
            this.p_addDevices.Controls.Add(this.nb_devToAdd);
            resources.ApplyResources(this.p_addDevices, "p_addDevices");
            this.p_addDevices.Name = "p_addDevices";
            // 
            // label47
            // 
            resources.ApplyResources(this.label47, "label47");
            this.label47.ForeColor = System.Drawing.Color.Black;
            this.label47.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label47.Name = "label47";
            // 
            // cb_addTemplate
            // 
            resources.ApplyResources(this.cb_addTemplate, "cb_addTemplate");
            this.cb_addTemplate.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_addTemplate.Name = "cb_addTemplate";
            // 
            // b_addDevice
            // 
            this.b_addDevice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_addDevice.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_addDevice, "b_addDevice");
            this.b_addDevice.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_addDevice.Name = "b_addDevice";
            this.b_addDevice.UseVisualStyleBackColor = false;
            this.b_addDevice.Click += new System.EventHandler(this.b_addDevice_Click);
            // 
            // nb_devToAdd
            // 
            resources.ApplyResources(this.nb_devToAdd, "nb_devToAdd");
            this.nb_devToAdd.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_devToAdd.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_devToAdd.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_devToAdd.Name = "nb_devToAdd";
            this.nb_devToAdd.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // p_device
            // 
            this.p_device.BorderColor = System.Drawing.Color.Transparent;
            this.p_device.Controls.Add(this.flowLayoutPanel1);
            resources.ApplyResources(this.p_device, "p_device");
            this.p_device.Name = "p_device";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.panel8);
            this.flowLayoutPanel1.Controls.Add(this.p_netNumber);
            this.flowLayoutPanel1.Controls.Add(this.p_objInstance);
            this.flowLayoutPanel1.Controls.Add(this.p_macAddress);
            this.flowLayoutPanel1.Controls.Add(this.p_otherAddress);
            this.flowLayoutPanel1.Controls.Add(this.p_ipPort);
            this.flowLayoutPanel1.Controls.Add(this.p_readType);
            this.flowLayoutPanel1.Controls.Add(this.p_writePriority);
            this.flowLayoutPanel1.Controls.Add(this.p_readProperty);
            this.flowLayoutPanel1.Controls.Add(this.p_lifePriority);
            this.flowLayoutPanel1.Controls.Add(this.p_timeInterFrame);
            this.flowLayoutPanel1.Controls.Add(this.p_deleteDevice);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.label24);
            this.panel8.Controls.Add(this.cb_destType);
            this.panel8.Controls.Add(this.tb_devDescription);
            this.panel8.Controls.Add(this.label36);
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.ForeColor = System.Drawing.Color.Black;
            this.label24.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label24.Name = "label24";
            // 
            // cb_destType
            // 
            this.cb_destType.BackColor = System.Drawing.Color.White;
            this.cb_destType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_destType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_destType.DropDownWidth = 134;
            resources.ApplyResources(this.cb_destType, "cb_destType");
            this.cb_destType.FormattingEnabled = true;
            this.cb_destType.GreyedBackColor = false;
            this.cb_destType.Items.AddRange(new object[] {
            resources.GetString("cb_destType.Items"),
            resources.GetString("cb_destType.Items1"),
            resources.GetString("cb_destType.Items2"),
            resources.GetString("cb_destType.Items3")});
            this.cb_destType.Name = "cb_destType";
            this.cb_destType.SelectedIndexChanged += new System.EventHandler(this.cb_destType_SelectedIndexChanged);
            this.cb_destType.Validated += new System.EventHandler(this.UpdateDeviceNoRefresh);
            // 
            // tb_devDescription
            // 
            resources.ApplyResources(this.tb_devDescription, "tb_devDescription");
            this.tb_devDescription.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_devDescription.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_devDescription.Name = "tb_devDescription";
            this.tb_devDescription.Validating += new System.ComponentModel.CancelEventHandler(this.tb_devDescription_Validating);
            this.tb_devDescription.Validated += new System.EventHandler(this.ChangeDeviceName);
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.ForeColor = System.Drawing.Color.Black;
            this.label36.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label36.Name = "label36";
            // 
            // p_netNumber
            // 
            resources.ApplyResources(this.p_netNumber, "p_netNumber");
            this.p_netNumber.Controls.Add(this.nb_devNetNumber);
            this.p_netNumber.Controls.Add(this.label35);
            this.p_netNumber.Name = "p_netNumber";
            // 
            // nb_devNetNumber
            // 
            resources.ApplyResources(this.nb_devNetNumber, "nb_devNetNumber");
            this.nb_devNetNumber.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_devNetNumber.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_devNetNumber.Name = "nb_devNetNumber";
            this.nb_devNetNumber.Validated += new System.EventHandler(this.UpdateDeviceNoRefresh);
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.ForeColor = System.Drawing.Color.Black;
            this.label35.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label35.Name = "label35";
            // 
            // p_objInstance
            // 
            this.p_objInstance.Controls.Add(this.nb_devObjInstance);
            this.p_objInstance.Controls.Add(this.label29);
            resources.ApplyResources(this.p_objInstance, "p_objInstance");
            this.p_objInstance.Name = "p_objInstance";
            // 
            // nb_devObjInstance
            // 
            resources.ApplyResources(this.nb_devObjInstance, "nb_devObjInstance");
            this.nb_devObjInstance.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_devObjInstance.Maximum = new decimal(new int[] {
            4194302,
            0,
            0,
            0});
            this.nb_devObjInstance.Name = "nb_devObjInstance";
            this.nb_devObjInstance.Validated += new System.EventHandler(this.nb_devObjInstance_Validated);
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.ForeColor = System.Drawing.Color.Black;
            this.label29.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label29.Name = "label29";
            // 
            // p_macAddress
            // 
            this.p_macAddress.Controls.Add(this.nb_destMACAddress);
            this.p_macAddress.Controls.Add(this.l_destAddress);
            resources.ApplyResources(this.p_macAddress, "p_macAddress");
            this.p_macAddress.Name = "p_macAddress";
            // 
            // nb_destMACAddress
            // 
            resources.ApplyResources(this.nb_destMACAddress, "nb_destMACAddress");
            this.nb_destMACAddress.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_destMACAddress.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_destMACAddress.Name = "nb_destMACAddress";
            this.nb_destMACAddress.Validated += new System.EventHandler(this.UpdateDeviceNoRefresh);
            // 
            // l_destAddress
            // 
            resources.ApplyResources(this.l_destAddress, "l_destAddress");
            this.l_destAddress.ForeColor = System.Drawing.Color.Black;
            this.l_destAddress.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_destAddress.Name = "l_destAddress";
            // 
            // p_otherAddress
            // 
            this.p_otherAddress.Controls.Add(this.tb_destOtherAddress);
            this.p_otherAddress.Controls.Add(this.metroLabel3);
            resources.ApplyResources(this.p_otherAddress, "p_otherAddress");
            this.p_otherAddress.Name = "p_otherAddress";
            // 
            // tb_destOtherAddress
            // 
            resources.ApplyResources(this.tb_destOtherAddress, "tb_destOtherAddress");
            this.tb_destOtherAddress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_destOtherAddress.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_destOtherAddress.Name = "tb_destOtherAddress";
            this.tb_destOtherAddress.Validating += new System.ComponentModel.CancelEventHandler(this.tb_destOtherAddress_Validating);
            this.tb_destOtherAddress.Validated += new System.EventHandler(this.UpdateDeviceNoRefresh);
            // 
            // metroLabel3
            // 
            resources.ApplyResources(this.metroLabel3, "metroLabel3");
            this.metroLabel3.ForeColor = System.Drawing.Color.Black;
            this.metroLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel3.Name = "metroLabel3";
            // 
            // p_ipPort
            // 
            this.p_ipPort.Controls.Add(this.l_port);
            this.p_ipPort.Controls.Add(this.tb_destIPPort);
            this.p_ipPort.Controls.Add(this.label28);
            this.p_ipPort.Controls.Add(this.nb_destPort);
            resources.ApplyResources(this.p_ipPort, "p_ipPort");
            this.p_ipPort.Name = "p_ipPort";
            // 
            // l_port
            // 
            resources.ApplyResources(this.l_port, "l_port");
            this.l_port.ForeColor = System.Drawing.Color.Black;
            this.l_port.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_port.Name = "l_port";
            // 
            // tb_destIPPort
            // 
            resources.ApplyResources(this.tb_destIPPort, "tb_destIPPort");
            this.tb_destIPPort.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_destIPPort.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_destIPPort.Name = "tb_destIPPort";
            this.tb_destIPPort.Validated += new System.EventHandler(this.UpdateDeviceNoRefresh);
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.ForeColor = System.Drawing.Color.Black;
            this.label28.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label28.Name = "label28";
            // 
            // nb_destPort
            // 
            resources.ApplyResources(this.nb_destPort, "nb_destPort");
            this.nb_destPort.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_destPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_destPort.Name = "nb_destPort";
            this.nb_destPort.Validated += new System.EventHandler(this.UpdateDeviceNoRefresh);
            // 
            // p_readType
            // 
            this.p_readType.Controls.Add(this.label17);
            this.p_readType.Controls.Add(this.cb_devReadType);
            resources.ApplyResources(this.p_readType, "p_readType");
            this.p_readType.Name = "p_readType";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.ForeColor = System.Drawing.Color.Black;
            this.label17.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label17.Name = "label17";
            // 
            // cb_devReadType
            // 
            this.cb_devReadType.BackColor = System.Drawing.Color.White;
            this.cb_devReadType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_devReadType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_devReadType.DropDownWidth = 134;
            resources.ApplyResources(this.cb_devReadType, "cb_devReadType");
            this.cb_devReadType.FormattingEnabled = true;
            this.cb_devReadType.GreyedBackColor = false;
            this.cb_devReadType.Items.AddRange(new object[] {
            resources.GetString("cb_devReadType.Items"),
            resources.GetString("cb_devReadType.Items1"),
            resources.GetString("cb_devReadType.Items2"),
            resources.GetString("cb_devReadType.Items3")});
            this.cb_devReadType.Name = "cb_devReadType";
            this.cb_devReadType.SelectedIndexChanged += new System.EventHandler(this.cb_devReadType_SelectedIndexChanged);
            this.cb_devReadType.Validated += new System.EventHandler(this.UpdateDeviceNoRefresh);
            // 
            // p_writePriority
            // 
            this.p_writePriority.Controls.Add(this.label18);
            this.p_writePriority.Controls.Add(this.cb_devWritePriority);
            resources.ApplyResources(this.p_writePriority, "p_writePriority");
            this.p_writePriority.Name = "p_writePriority";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.ForeColor = System.Drawing.Color.Black;
            this.label18.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label18.Name = "label18";
            // 
            // cb_devWritePriority
            // 
            this.cb_devWritePriority.BackColor = System.Drawing.Color.White;
            this.cb_devWritePriority.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_devWritePriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_devWritePriority.DropDownWidth = 134;
            resources.ApplyResources(this.cb_devWritePriority, "cb_devWritePriority");
            this.cb_devWritePriority.FormattingEnabled = true;
            this.cb_devWritePriority.GreyedBackColor = false;
            this.cb_devWritePriority.Items.AddRange(new object[] {
            resources.GetString("cb_devWritePriority.Items"),
            resources.GetString("cb_devWritePriority.Items1"),
            resources.GetString("cb_devWritePriority.Items2"),
            resources.GetString("cb_devWritePriority.Items3"),
            resources.GetString("cb_devWritePriority.Items4"),
            resources.GetString("cb_devWritePriority.Items5"),
            resources.GetString("cb_devWritePriority.Items6"),
            resources.GetString("cb_devWritePriority.Items7"),
            resources.GetString("cb_devWritePriority.Items8"),
            resources.GetString("cb_devWritePriority.Items9"),
            resources.GetString("cb_devWritePriority.Items10"),
            resources.GetString("cb_devWritePriority.Items11"),
            resources.GetString("cb_devWritePriority.Items12"),
            resources.GetString("cb_devWritePriority.Items13"),
            resources.GetString("cb_devWritePriority.Items14"),
            resources.GetString("cb_devWritePriority.Items15"),
            resources.GetString("cb_devWritePriority.Items16"),
            resources.GetString("cb_devWritePriority.Items17")});
            this.cb_devWritePriority.Name = "cb_devWritePriority";
            this.cb_devWritePriority.Validated += new System.EventHandler(this.UpdateDeviceNoRefresh);
            // 
            // p_readProperty
            // 
            this.p_readProperty.Controls.Add(this.b_editAdvRD);
            this.p_readProperty.Controls.Add(this.intesisLabel1);
            resources.ApplyResources(this.p_readProperty, "p_readProperty");
            this.p_readProperty.Name = "p_readProperty";
            // 
            // b_editAdvRD
            // 
            this.b_editAdvRD.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_editAdvRD, "b_editAdvRD");
            this.b_editAdvRD.Name = "b_editAdvRD";
            this.b_editAdvRD.UseVisualStyleBackColor = true;
            this.b_editAdvRD.Click += new System.EventHandler(this.b_editAdvRD_Click);
            // 
            // intesisLabel1
            // 
            resources.ApplyResources(this.intesisLabel1, "intesisLabel1");
            this.intesisLabel1.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.intesisLabel1.Name = "intesisLabel1";
            // 
            // p_lifePriority
            // 
            this.p_lifePriority.Controls.Add(this.metroLabel1);
            this.p_lifePriority.Controls.Add(this.metroLabel2);
            this.p_lifePriority.Controls.Add(this.nb_devKeepAlive);
            this.p_lifePriority.Controls.Add(this.label20);
            this.p_lifePriority.Controls.Add(this.label19);
            this.p_lifePriority.Controls.Add(this.nb_devCOVPriority);
            resources.ApplyResources(this.p_lifePriority, "p_lifePriority");
            this.p_lifePriority.Name = "p_lifePriority";
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.Black;
            this.metroLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel1.Name = "metroLabel1";
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = System.Drawing.Color.Black;
            this.metroLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel2.Name = "metroLabel2";
            // 
            // nb_devKeepAlive
            // 
            resources.ApplyResources(this.nb_devKeepAlive, "nb_devKeepAlive");
            this.nb_devKeepAlive.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_devKeepAlive.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.nb_devKeepAlive.Name = "nb_devKeepAlive";
            this.nb_devKeepAlive.Validated += new System.EventHandler(this.UpdateDeviceNoRefresh);
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.ForeColor = System.Drawing.Color.Black;
            this.label20.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label20.Name = "label20";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.ForeColor = System.Drawing.Color.Black;
            this.label19.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label19.Name = "label19";
            // 
            // nb_devCOVPriority
            // 
            resources.ApplyResources(this.nb_devCOVPriority, "nb_devCOVPriority");
            this.nb_devCOVPriority.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_devCOVPriority.Maximum = new decimal(new int[] {
            480,
            0,
            0,
            0});
            this.nb_devCOVPriority.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_devCOVPriority.Name = "nb_devCOVPriority";
            this.nb_devCOVPriority.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_devCOVPriority.Validated += new System.EventHandler(this.UpdateDeviceNoRefresh);
            // 
            // p_timeInterFrame
            // 
            this.p_timeInterFrame.Controls.Add(this.nb_devTimeInterframe);
            this.p_timeInterFrame.Controls.Add(this.metroLabel4);
            resources.ApplyResources(this.p_timeInterFrame, "p_timeInterFrame");
            this.p_timeInterFrame.Name = "p_timeInterFrame";
            // 
            // nb_devTimeInterframe
            // 
            resources.ApplyResources(this.nb_devTimeInterframe, "nb_devTimeInterframe");
            this.nb_devTimeInterframe.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_devTimeInterframe.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nb_devTimeInterframe.Name = "nb_devTimeInterframe";
            this.nb_devTimeInterframe.Validated += new System.EventHandler(this.UpdateDeviceNoRefresh);
            // 
            // metroLabel4
            // 
            resources.ApplyResources(this.metroLabel4, "metroLabel4");
            this.metroLabel4.ForeColor = System.Drawing.Color.Black;
            this.metroLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel4.Name = "metroLabel4";
            // 
            // p_deleteDevice
            // 
            this.p_deleteDevice.Controls.Add(this.panel9);
            this.p_deleteDevice.Controls.Add(this.label48);
            this.p_deleteDevice.Controls.Add(this.b_deleteDevice);
            resources.ApplyResources(this.p_deleteDevice, "p_deleteDevice");
            this.p_deleteDevice.Name = "p_deleteDevice";
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Name = "panel9";
            // 
            // label48
            // 
            resources.ApplyResources(this.label48, "label48");
            this.label48.ForeColor = System.Drawing.Color.Black;
            this.label48.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label48.Name = "label48";
            // 
            // b_deleteDevice
            // 
            this.b_deleteDevice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_deleteDevice.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_deleteDevice, "b_deleteDevice");
            this.b_deleteDevice.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_deleteDevice.Name = "b_deleteDevice";
            this.b_deleteDevice.UseVisualStyleBackColor = false;
            this.b_deleteDevice.Click += new System.EventHandler(this.b_deleteDevice_Click);
            // 
            // tv_devices
            // 
            resources.ApplyResources(this.tv_devices, "tv_devices");
            this.tv_devices.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tv_devices.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.tv_devices.ItemHeight = 22;
            this.tv_devices.Name = "tv_devices";
            this.tv_devices.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_devices.Nodes")))});
            this.tv_devices.SelectedNodes = ((System.Collections.Generic.List<System.Windows.Forms.TreeNode>)(resources.GetObject("tv_devices.SelectedNodes")));
            this.tv_devices.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tv_devices_AfterCheck);
            this.tv_devices.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_devices_BeforeExpand);
            this.tv_devices.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tv_devices_DrawNode);
            this.tv_devices.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_devices_BeforeSelect);
            this.tv_devices.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_devices_AfterSelect);
            this.tv_devices.Validating += new System.ComponentModel.CancelEventHandler(this.tv_devices_Validating);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.Color.DimGray;
            this.label15.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label15.Name = "label15";
            // 
            // tt_internal
            // 
            this.tt_internal.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_internal.StyleManager = null;
            this.tt_internal.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // nb_udpPort
            // 
            resources.ApplyResources(this.nb_udpPort, "nb_udpPort");
            this.nb_udpPort.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_udpPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_udpPort.Name = "nb_udpPort";
            this.nb_udpPort.Validating += new System.ComponentModel.CancelEventHandler(this.tb_udpPort_Validating);
            this.nb_udpPort.Validated += new System.EventHandler(this.tb_udpPort_Validated);
            // 
            // frmExternalBacnet
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmExternalBacnet";
            this.Load += new System.EventHandler(this.frmExternalBacnet_Load);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.frmInternalBacnet_MouseClick);
            this.p_bbmd.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_bdt)).EndInit();
            this.p_MSTPParams.ResumeLayout(false);
            this.p_MSTPParams.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_maxFrames)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_maxMasters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_macAddress)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.flp_gwMode.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.p_ipParams.ResumeLayout(false);
            this.p_ipParams.PerformLayout();
            this.p_ipForeignDev.ResumeLayout(false);
            this.p_ipForeignDev.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_registrationTTL)).EndInit();
            this.p_mstpTimeout.ResumeLayout(false);
            this.p_mstpTimeout.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.p_generalConfig.ResumeLayout(false);
            this.p_generalConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devInstance)).EndInit();
            this.p_devicesConfig.ResumeLayout(false);
            this.p_devicesConfig.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.p_addDevices.ResumeLayout(false);
            this.p_addDevices.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devToAdd)).EndInit();
            this.p_device.ResumeLayout(false);
            this.p_device.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.p_netNumber.ResumeLayout(false);
            this.p_netNumber.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devNetNumber)).EndInit();
            this.p_objInstance.ResumeLayout(false);
            this.p_objInstance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devObjInstance)).EndInit();
            this.p_macAddress.ResumeLayout(false);
            this.p_macAddress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_destMACAddress)).EndInit();
            this.p_otherAddress.ResumeLayout(false);
            this.p_otherAddress.PerformLayout();
            this.p_ipPort.ResumeLayout(false);
            this.p_ipPort.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_destPort)).EndInit();
            this.p_readType.ResumeLayout(false);
            this.p_readType.PerformLayout();
            this.p_writePriority.ResumeLayout(false);
            this.p_writePriority.PerformLayout();
            this.p_readProperty.ResumeLayout(false);
            this.p_readProperty.PerformLayout();
            this.p_lifePriority.ResumeLayout(false);
            this.p_lifePriority.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devKeepAlive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devCOVPriority)).EndInit();
            this.p_timeInterFrame.ResumeLayout(false);
            this.p_timeInterFrame.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devTimeInterframe)).EndInit();
            this.p_deleteDevice.ResumeLayout(false);
            this.p_deleteDevice.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_udpPort)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Visible only for IP with network role index 2.
        /// </summary>
        public System.Windows.Forms.Panel p_bbmd;
        /// <summary>
        /// Visible only when MS/TP media is selected.
        /// </summary>
        public System.Windows.Forms.Panel p_MSTPParams;
        protected internal MetroFramework.Components.MetroToolTip tt_internal;
        /// <summary>
        /// Seven baud rate entries loaded from resources. Edits are reported through control_Leave.
        /// </summary>
        public System.Windows.Forms.ComboBox cb_baudrate;
        /// <summary>
        /// Three role entries. Index 1 shows p_ipForeignDev and index 2 shows p_bbmd.
        /// </summary>
        public ComboBoxEx cb_networkRole;
        /// <summary>
        /// Columns in order: enabled, IP, port, mask, description. Users cannot add or delete rows,
        /// and row 0's port follows nb_udpPort.
        /// </summary>
        public System.Windows.Forms.DataGridView dgv_bdt;
        protected internal System.Windows.Forms.Panel panel2;
        protected internal System.Windows.Forms.Panel panel4;
        protected internal System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        protected internal System.Windows.Forms.Panel panel3;
        /// <summary>
        /// Shown for a selected device node, while p_addDevices is shown for the root.
        /// </summary>
        private CustomPanel p_device;
        /// <summary>
        /// One root node from resources with one child per entry of _devices.
        /// </summary>
        public TriStateTreeView tv_devices;
        protected internal System.Windows.Forms.Panel p_macAddress;
        protected internal System.Windows.Forms.Panel p_ipPort;
        protected internal NumericBoxEx nb_destPort;
        /// <summary>
        /// Four recipient types, matching BacRecipientType and the panel table in
        /// cb_destType_SelectedIndexChanged.
        /// </summary>
        public ComboBoxEx cb_destType;
        protected internal System.Windows.Forms.Panel p_objInstance;
        protected internal System.Windows.Forms.Panel p_netNumber;
        /// <summary>
        /// 18 entries, indexed directly by the device's WritePriority.
        /// </summary>
        public ComboBoxEx cb_devWritePriority;
        /// <summary>
        /// Four read types. Indexes 1 and 2 show p_lifePriority.
        /// </summary>
        public ComboBoxEx cb_devReadType;
        protected internal System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        protected internal NumericBoxEx nb_devCOVPriority;
        protected internal NumericBoxEx nb_devNetNumber;
        protected internal NumericBoxEx nb_devObjInstance;
        /// <summary>
        /// Gateway device instance, limited to 0 to 4194302.
        /// </summary>
        public NumericBoxEx nb_devInstance;
        /// <summary>
        /// Batch size for b_addDevice_Click, from 1 to 255, default 1.
        /// </summary>
        protected internal NumericBoxEx nb_devToAdd;
        /// <summary>
        /// Gateway MS/TP MAC address, limited to 0 to 127.
        /// </summary>
        public NumericBoxEx nb_macAddress;
        /// <summary>
        /// Recipient MS/TP MAC for a device, limited to 0 to 255.
        /// </summary>
        public NumericBoxEx nb_destMACAddress;
        protected internal System.Windows.Forms.Panel p_readType;
        protected internal System.Windows.Forms.Panel p_writePriority;
        /// <summary>
        /// Holds the COV lifetime and keep-alive boxes, and is visible only for read type indexes 1
        /// and 2.
        /// </summary>
        protected internal System.Windows.Forms.Panel p_lifePriority;
        protected internal NumericBoxEx nb_devKeepAlive;
        protected internal System.Windows.Forms.Panel p_otherAddress;
        protected internal System.Windows.Forms.Panel p_timeInterFrame;
        protected internal NumericBoxEx nb_devTimeInterframe;
        /// <summary>
        /// Created first in InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// From 1 to 127, default 2.
        /// </summary>
        public NumericBoxEx nb_maxMasters;
        /// <summary>
        /// Minimum 1, default 2.
        /// </summary>
        public NumericBoxEx nb_maxFrames;
        private JalvirixLabel label21;
        private JalvirixLabel label14;
        private JalvirixLabel label15;
        private JalvirixLabel label24;
        private JalvirixButton b_scanDevices;
        private JalvirixLabel label27;
        private JalvirixButton b_deleteDevice;
        private JalvirixButton b_addDevice;
        private JalvirixLabel label48;
        private JalvirixLabel label47;
        /// <summary>
        /// Validated for unique names across devices, then saved through ChangeDeviceName. Disabled
        /// and shown as "-" during multi-selection.
        /// </summary>
        private JalvirixTextBox tb_devDescription;
        private JalvirixTextBox tb_destIPPort;
        private JalvirixCheckBox cb_addTemplate;
        private JalvirixLabel l_registrationTTL;
        private JalvirixLabel label6;
        private JalvirixLabel label7;
        private JalvirixLabel label10;
        private JalvirixLabel label11;
        private JalvirixLabel label12;
        private JalvirixLabel label13;
        private JalvirixLabel label2;
        private JalvirixLabel label4;
        private JalvirixLabel l_bbmdIP;
        private JalvirixLabel label9;
        private JalvirixLabel label16;
        private JalvirixLabel l_destAddress;
        private JalvirixLabel l_port;
        private JalvirixLabel label28;
        private JalvirixLabel label36;
        private JalvirixLabel label29;
        private JalvirixLabel label35;
        private JalvirixLabel label19;
        private JalvirixLabel label18;
        private JalvirixLabel label17;
        private JalvirixLabel label20;
        private JalvirixLabel metroLabel1;
        private JalvirixLabel metroLabel2;
        private JalvirixLabel metroLabel3;
        /// <summary>
        /// Hex text of at most 12 characters, converted to bytes when saved.
        /// </summary>
        private JalvirixTextBox tb_destOtherAddress;
        private JalvirixLabel metroLabel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.FlowLayoutPanel flp_gwMode;
        private System.Windows.Forms.Panel p_devicesConfig;
        private System.Windows.Forms.Panel p_generalConfig;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel p_ipForeignDev;
        private System.Windows.Forms.Panel p_ipParams;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel p_addDevices;
        private System.Windows.Forms.Panel p_deleteDevice;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        protected internal System.Windows.Forms.Panel panel9;
        protected internal System.Windows.Forms.Panel panel5;
        public System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.DataGridViewCheckBoxColumn col_enabled;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_IP;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_port;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_mask;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_desc;
        /// <summary>
        /// Checked with CommonUtils.ValidateIp before its value is reported.
        /// </summary>
        public JalvirixTextBox tb_bbmdIP;
        public JalvirixTextBox tb_deviceName;
        public JalvirixRadioButton rb_IP;
        public JalvirixRadioButton rb_MSTP;
        public JalvirixCheckBox cb_seqComms;
        private JalvirixLabel metroLabel5;
        protected internal System.Windows.Forms.Panel p_readProperty;
        private JalvirixLabel intesisLabel1;
        private JalvirixButton b_editAdvRD;
        private JalvirixButton b_changePwd;
        /// <summary>
        /// Reported on every CheckedChanged, not on leaving the box.
        /// </summary>
        public JalvirixCheckBox cb_noPassword;
        /// <summary>
        /// Visibility set by SetMstpTiemouts and, for MS/TP, by ArrangeGWModePanelsAfterSelect.
        /// </summary>
        public System.Windows.Forms.Panel p_mstpTimeout;
        private JalvirixButton b_mstpTimeouts;
        private JalvirixLabel intesisLabel4;
        /// <summary>
        /// From 0 to 32767. Shown in the foreign-device panel.
        /// </summary>
        public NumericBoxEx nb_registrationTTL;
        /// <summary>
        /// Read-only with a MaxLength of 16. Its value is set only from the password dialog.
        /// </summary>
        public QuameTix.Forms.Controls.PsswdStrengthIndicator.PasswordTextBox tb_pwd;
        /// <summary>
        /// From 0 to 65535. When validated, it also updates the port of the first BDT row.
        /// </summary>
        public NumericBoxEx nb_udpPort;
        #endregion
    }
}
