/*
 * Windows Forms page for editing the meter devices of the M-Bus side of a project: a tree whose
 * single root holds one child node per device, a panel for editing the selected device, and
 * buttons that add, clone, delete, export, load from a template or scan devices. The form keeps
 * its own _devicesList, where list position, each device's Index and the position of its tree node
 * under the root are kept equal. Every edit builds an updated copy, writes it back into that slot
 * and raises an event (AddDevice, ModifyDevice, RemoveDevice, CloneDevice, AddTemplate,
 * InitializeDevices) carrying the changed data. Before use, the owner must call
 * InitializeDevicesArray, call InitializeComms before any scan, and subscribe to every event the
 * form raises, because the events are invoked without a null check. Field edits are committed from
 * Validated handlers, and Validating handlers can cancel to keep focus on an invalid entry.
 */
using MetroFramework;
using MetroFramework.Components;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.MBUS.External;
using QuameTix.Protocols;
using QuameTix.Properties;
using SelroTor;
using QuameTix.Protocols.KNX.Internal;
using System.Drawing;
using System.Text.RegularExpressions;

namespace QuameTix.Protocols.MBUS.External
{
    public partial class frmExternalMbus : Form
    {
        /// <summary>
        /// UpdateInfo is raised by control_Leave for the form-wide settings (baud rate, poll
        /// period, polling and reset options), with the edited control as sender. ManageTimeouts is
        /// raised by the advanced-parameters button.
        /// </summary>
        public event EventHandler UpdateInfo;
        public event EventHandler ManageTimeouts;
        /// <summary>
        /// The device events pass the affected data as the sender argument: an MbusDevice, an
        /// MbusTemplate or the whole device list. The MyEventArgs carries a flag that batch
        /// operations set to true only on their final event, plus extra data such as the source
        /// device of a clone or the scanned registers.
        /// </summary>
        public event EventHandler<MyEventArgs> AddDevice;
        public event EventHandler<MyEventArgs> ModifyDevice;
        public event EventHandler<MyEventArgs> RemoveDevice;
        public event EventHandler<MyEventArgs> CreateTemplate;
        public event EventHandler<MyEventArgs> StopUpdate;
        public event EventHandler<MyEventArgs> AddTemplate;
        public event EventHandler<MyEventArgs> CloneDevice;
        public event EventHandler<MyEventArgs> InitializeDevices;

        /// <summary>
        /// Position i must hold the device whose Index is i and whose tree node is child i of the
        /// root. Lookups mix tree-node indexes and device Index values freely, so this equality
        /// must survive every add, delete and scan.
        /// </summary>
        List<MbusDevice> _devicesList;
        /// <summary>
        /// While true, tv_devices_AfterCheck ignores check changes. b_scanDevices_Click sets it for
        /// the whole tree rebuild, so that SetChecked calls made there are not written back as user
        /// edits.
        /// </summary>
        public bool autoCheckNode = false;
        /// <summary>
        /// The cap on the device count. It is checked by add, clone and template import, and it is
        /// also the maximum passed to the clone-count dialog.
        /// </summary>
        private const int MAX_DEVICES = 120;

        V6CommObject _mComm;
        int maxMeters;
        int maxRegisters;
        JalvirixLabel metroLabel3;
        JalvirixButton b_templateMBUS;
        QuameTix.Projects.IntesisProject _myProject;
        protected internal Panel p_devDeleteMultiple;
        JalvirixButton b_deviceDeleteMultiple;
        JalvirixLabel label31;
        JalvirixLabel metroLabel4;
        JalvirixButton b_devExportTemplate;
        JalvirixButton b_deviceDelete;
        JalvirixLabel metroLabel2;
        protected internal Panel panel4;
        JalvirixButton b_devClone;
        JalvirixLabel metroLabel5;
        protected internal Panel panel5;
        public Panel panel7;
        JalvirixLabel metroLabel6;
        JalvirixLabel label27;
        private Internal_Protocol _internalProtocol;
        private MBUSConfigScan _scanConfig;
        public ComboBoxEx cb_appResetSubcode;
        /// <summary>
        /// Set by ShowAllScanParameters and handed to frmDiscoverMbus each time a scan starts.
        /// </summary>
        private bool _enableAllScanParameters;
        /// <summary>
        /// Counts check changes on child nodes that did not come from a direct click, so
        /// tv_devices_AfterCheck can tell when a cascade from the root has reached its last child.
        /// A root change resets it to -1.
        /// </summary>
        private int updateNodeCounter = 0;
        /// <summary>
        /// The node highlighted by tv_devices_Validating. AfterSelect restores its default colours
        /// before the selection panels are updated.
        /// </summary>
        public TreeNode previousSelectedNode = null;
        public NumericBoxEx nb_pollPeriod;
        JalvirixLabel label6;
        JalvirixLabel label7;
        JalvirixLabel label8;
        JalvirixLabel label9;
        JalvirixLabel label10;
        public TriStateTreeView tv_devices;
        protected internal Panel panel2;
        JalvirixLabel label11;
        JalvirixButton b_scanDevices;
        CustomPanel p_device;
        JalvirixLabel label15;
        JalvirixLabel label16;
        JalvirixLabel label21;
        JalvirixLabel label18;
        JalvirixLabel label17;
        NumericBoxEx nb_deviceAddress;
        JalvirixLabel label20;
        public ComboBoxEx cb_baudrate;
        protected internal Panel panel3;
        JalvirixLabel label22;
        NumericBoxEx nb_devToAdd;
        JalvirixLabel label24;
        protected internal MetroToolTip tt_mbus;
        public JalvirixCheckBox cb_contPolling;
        public JalvirixCheckBox cb_readOnStart;
        public JalvirixCheckBox cb_resetOnStart;
        JalvirixButton b_addDevice;
        JalvirixTextBox tb_deviceName;
        JalvirixRadioButton rb_devSecondary;
        JalvirixRadioButton rb_devPrimary;
        JalvirixTextBox tb_devManufacturer;
        JalvirixCheckBox cb_disableMedium;
        JalvirixCheckBox cb_disableVersion;
        JalvirixCheckBox cb_disableMan;
        public Panel p_advanced;
        JalvirixCheckBox cb_advancedConfig;
        JalvirixButton b_advParams;
        JalvirixLabel label26;
        JalvirixLabel label19;
        JalvirixLabel label2;
        public NumericBoxEx nb_devMedia;
        public NumericBoxEx nb_devVersion;
        public JalvirixCheckBox cb_resetSubcode;
        JalvirixLabel metroLabel1;
        public Panel p_resetSubcode;
        JalvirixTextBox tb_devIdentifier;
        public CustomPanel p_addDevice;

        private void frmExternalMBUS_Load(object sender, EventArgs e)
        {
            // Tab order is set first, then tooltips. The add-device panel is moved onto the device
            // panel's position, so both panels share one area and AfterSelect shows only one of
            // them.
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();
            SetCustomTooltips();
            p_addDevice.Location = p_device.Location;
            p_devDeleteMultiple.Visible = false;
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        public frmExternalMbus(QuameTix.Projects.IntesisProject myProject)
        {
            // The project is stored before InitializeComponent. It is used later only when the
            // scan dialog is opened.
            _myProject = myProject;
            InitializeComponent();
        }

        private void SetCustomTooltips()
        {
            // All texts come from the resource file. Both address-mode radio buttons show the same
            // resource text.
            tt_mbus.SetToolTip(this.cb_baudrate, Properties.Resources.tooltip_mbus_cb_baudrate);
            tt_mbus.SetToolTip(this.nb_pollPeriod, Properties.Resources.tooltip_mbus_nb_pollPeriod);
            tt_mbus.SetToolTip(this.cb_contPolling, Properties.Resources.tooltip_mbus_cb_contPolling);
            tt_mbus.SetToolTip(this.b_scanDevices, Properties.Resources.tooltip_mbus_b_scanDevices);
            tt_mbus.SetToolTip(this.tb_deviceName, Properties.Resources.tooltip_mbus_tb_deviceName);
            tt_mbus.SetToolTip(this.rb_devPrimary, Properties.Resources.tooltip_mbus_rb_devPrimary);
            tt_mbus.SetToolTip(this.rb_devSecondary, Properties.Resources.tooltip_mbus_rb_devPrimary);
            tt_mbus.SetToolTip(this.nb_deviceAddress, Properties.Resources.tooltip_mbus_nb_deviceAddress);
            tt_mbus.SetToolTip(this.tb_devIdentifier, Properties.Resources.tooltip_mbus_tb_devIdentifier);
            tt_mbus.SetToolTip(this.tb_devManufacturer, Properties.Resources.tooltip_mbus_tb_devManufacturer);
            tt_mbus.SetToolTip(this.nb_devVersion, Properties.Resources.tooltip_mbus_tb_devVersion);
            tt_mbus.SetToolTip(this.nb_devMedia, Properties.Resources.tooltip_mbus_tb_devMedia);
            tt_mbus.SetToolTip(this.cb_disableMan, Properties.Resources.tooltip_mbus_cb_disableMan);
            tt_mbus.SetToolTip(this.cb_disableVersion, Properties.Resources.tooltip_mbus_cb_disableVersion);
            tt_mbus.SetToolTip(this.cb_disableMedium, Properties.Resources.tooltip_mbus_cb_disableMedium);
            tt_mbus.SetToolTip(this.nb_devToAdd, Properties.Resources.tooltip_mbus_nb_devToAdd);
            tt_mbus.SetToolTip(this.b_deviceDelete, Properties.Resources.tooltip_mbus_b_deleteDevice);
            tt_mbus.SetToolTip(this.b_templateMBUS, Properties.Resources.tooltip_mbm_b_templateRTU);
            tt_mbus.SetToolTip(this.b_devExportTemplate, Properties.Resources.tooltip_mbm_b_devExportTemplate);
            tt_mbus.SetToolTip(this.cb_readOnStart, Properties.Resources.tooltip_mbus_cb_readOnStart);
            tt_mbus.SetToolTip(this.cb_resetOnStart, Properties.Resources.tooltip_mbus_cb_resetOnStart);
            tt_mbus.SetToolTip(this.cb_resetSubcode, Resources.tooltip_mbus_cb_resetSubcode);
            tt_mbus.SetToolTip(this.cb_appResetSubcode, Resources.tooltip_mbus_cb_appResetSubcode);
            tt_mbus.SetToolTip(this.b_advParams, Properties.Resources.tooltip_mbus_b_advParams);
        }
        /// <summary>
        /// Inicialitza el comms
        /// </summary>
        /// <param name="mComm"></param>
        internal void InitializeComms(V6CommObject mComm)
        {
            // b_scanDevices_Click refuses to scan while this is null, so this call must precede
            // any scan.
            _mComm = mComm;
        }
        private void tv_devices_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // The tree is owner-draw, but every node is handed back to default drawing. Selection
            // colours are set on the nodes themselves in tv_devices_AfterSelect and
            // tv_devices_Validating.
            e.DrawDefault = true;
        }

        private void tv_devices_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // This clears the highlight that tv_devices_Validating put on the last selected
                // node. Otherwise two nodes could look selected.
                if (previousSelectedNode != null)
                {
                    previousSelectedNode.BackColor = tv_devices.BackColor;
                    previousSelectedNode.ForeColor = tv_devices.ForeColor;
                }
                // With several nodes selected, both single-device panels are hidden. The
                // multi-delete panel appears only when none of the selected nodes is the root, so
                // the root can never be bulk-deleted from here.
                if (tv_devices.SelectedNodes.Count > 1)
                {
                    p_device.Visible = false;
                    p_addDevice.Visible = false;
                    p_devDeleteMultiple.Visible = false;
                    if (!tv_devices.SelectedNodes.Exists(x => x.Parent == null))
                    {
                        p_devDeleteMultiple.Location = p_device.Location;
                        p_devDeleteMultiple.Visible = true;
                    }
                }
                else
                {
                    p_devDeleteMultiple.Visible = false;
                    TreeNode selectedNode = tv_devices.SelectedNode;
                    // A child node is a device, so its data fills the device panel. The root node
                    // instead shows the add-device panel in the same place.
                    if (selectedNode.Parent != null)
                    {
                        p_addDevice.Visible = false;
                        LoadDeviceInformation(selectedNode);

                    }
                    else
                    {
                        p_device.Visible = false;
                        p_addDevice.Visible = true;
                        p_addDevice.Location = p_device.Location;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure here is only logged. This includes a null SelectedNode and errors
                // thrown while LoadDeviceInformation fills the controls, so the panels may stay in
                // their previous state.
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Copies the device at the node's position into the edit controls. It relies on child
        /// index i matching _devicesList[i].
        /// </summary>
        private void LoadDeviceInformation(TreeNode selectedNode)
        {
            p_device.Visible = true;
            int indexNode = selectedNode.Index;
            tb_deviceName.Text = _devicesList[indexNode].Name;
            if (_devicesList[indexNode].IsPrimary)
            {
                // Setting Checked raises rb_devPrimary_CheckedChanged. That handler saves only
                // when the pointer lies over one of the radio buttons, so loading normally writes
                // nothing back. It does re-run EnableRedirectionControls with the checkbox states
                // still left from the previous device.
                rb_devPrimary.Checked = true;
            }
            else
            {
                rb_devSecondary.Checked = true;
            }
            tb_devIdentifier.Text = _devicesList[indexNode].Identifier;
            tb_devManufacturer.Text = _devicesList[indexNode].Manufacturer;
            nb_devVersion.Value = _devicesList[indexNode].SoftVersion;
            nb_devMedia.Value = _devicesList[indexNode].Medium;
            nb_deviceAddress.Value = _devicesList[indexNode].Address;
            cb_disableMan.Checked = _devicesList[indexNode].DisabledMan;
            cb_disableMedium.Checked = _devicesList[indexNode].DisabledMedium;
            cb_disableVersion.Checked = _devicesList[indexNode].DisabledVersion;
            // This call must stay after the disable checkboxes are loaded. Their CheckedChanged
            // handlers re-enable fields, and this last call restores the primary or secondary rule
            // for the newly loaded device.
            EnableRedirectionControls(_devicesList[indexNode].IsPrimary);
        }

        /// <summary>
        /// Maps -1 to the text "FF" and writes any other value as a decimal string. For example, 5
        /// gives "5", and 255 gives "255" rather than "FF".
        /// </summary>
        public string GetFFValue(int intValue)
        {
            if (intValue == -1)
            {
                return "FF";
            }
            else
            {
                return intValue.ToString();
            }
        }
        
        /// <summary>
        /// In primary mode only the address is editable. In secondary mode the address is locked,
        /// the identifier and the three disable checkboxes become editable, and manufacturer,
        /// version and medium are editable only when their disable checkbox is clear.
        /// </summary>
        private void EnableRedirectionControls(bool isPrimary)
        {
            if (isPrimary)
            {
                tb_devIdentifier.Enabled = false;
                tb_devManufacturer.Enabled = false;
                nb_devVersion.Enabled = false;
                nb_devMedia.Enabled = false;
                cb_disableMan.Enabled = false;
                cb_disableMedium.Enabled = false;
                cb_disableVersion.Enabled = false;
                nb_deviceAddress.Enabled = true;
            }
            else
            {
                tb_devIdentifier.Enabled = true;
                if (cb_disableMan.Checked)
                {
                    tb_devManufacturer.Enabled = false;
                }
                else
                {
                    tb_devManufacturer.Enabled = true;
                }
                if (cb_disableVersion.Checked)
                {
                    nb_devVersion.Enabled = false;
                }
                else
                {
                    nb_devVersion.Enabled = true;
                }
                if (cb_disableMedium.Checked)
                {
                    nb_devMedia.Enabled = false;
                }
                else
                {
                    nb_devMedia.Enabled = true;
                }
                cb_disableMan.Enabled = true;
                cb_disableMedium.Enabled = true;
                cb_disableVersion.Enabled = true;
                nb_deviceAddress.Enabled = false;
            }
        }

        internal void InitializeDevicesArray(List<MbusDevice> devices)
        {
            // The form keeps its own List instance. Adding or removing devices here does not
            // change the caller's list.
            _devicesList = new List<MbusDevice>(devices.ToList());
        }

        internal void InitializeInternalProtocol(Internal_Protocol internalProtocol)
        {
            _internalProtocol = internalProtocol;
        }

        internal void InitializeScanConfig(MBUSConfigScan scanConfig)
        {
            _scanConfig = scanConfig;
        }

        private void control_Leave(object sender, EventArgs e)
        {
            // Shared Validated handler for the form-wide settings, and the Leave handler for the
            // baud-rate combo box. It forwards the original sender, so the subscriber can tell
            // which control changed.
            UpdateInfo(sender, e);
        }

        private void rb_devPrimary_CheckedChanged(object sender, EventArgs e)
        {
            bool isCorrectSelectedControl = false;
            // Both radio buttons use this handler. A change counts as a user edit only when the
            // pointer is over one of them, which filters out the programmatic Checked changes made
            // by LoadDeviceInformation.
            if (rb_devPrimary.ClientRectangle.Contains(rb_devPrimary.PointToClient(Cursor.Position)) || rb_devSecondary.ClientRectangle.Contains(rb_devSecondary.PointToClient(Cursor.Position)))
                isCorrectSelectedControl = true;
            if (tv_devices.SelectedNode != null & isCorrectSelectedControl)//Comprovem que s'estigui seleccionant un device i no s'actualitzarà al inicialitzar la llista
            {
                int selectedID;
                selectedID = tv_devices.SelectedNode.Index;//Agafem l'ID de dispositiu 
                // The node position is turned into the device's stored Index, which the invariant
                // makes equal. That value is then used both to save and to pick the device sent
                // with ModifyDevice.
                int devID = _devicesList[selectedID].Index;
                SaveThisDevice(devID);
                ModifyDevice(_devicesList[devID], new MyEventArgs(true));
            }
            // This runs even when nothing was saved, so the field enabling always follows the
            // radio state.
            EnableRedirectionControls(rb_devPrimary.Checked);
        }

        /// <summary>
        /// Builds an updated copy of the device from every edit control and writes it back into the
        /// same list slot. The caller must raise ModifyDevice itself. The parameter is a list
        /// position, so it must equal the device's Index.
        /// </summary>
        private void SaveThisDevice(int selectedID)//Guarda el dispositiu en la llista de dispositius
        {
            MbusDevice tmpDevice = new MbusDevice(_devicesList[selectedID]);

            tmpDevice.Name = tb_deviceName.Text;
            tmpDevice.IsPrimary = rb_devPrimary.Checked;
            tmpDevice.Manufacturer = tb_devManufacturer.Text;
            tmpDevice.Identifier = tb_devIdentifier.Text;
            tmpDevice.SoftVersion = (int)nb_devVersion.Value;
            tmpDevice.Medium = (int)nb_devMedia.Value;
            tmpDevice.Address = (int)nb_deviceAddress.Value;
            tmpDevice.DisabledMan = cb_disableMan.Checked;
            tmpDevice.DisabledMedium = cb_disableMedium.Checked;
            tmpDevice.DisabledVersion = cb_disableVersion.Checked;

            _devicesList[selectedID] = tmpDevice;//Actualitzem el dispositiu
        }

        private void tb_deviceName_Validated(object sender, EventArgs e)
        {
            if (tv_devices.SelectedNode != null && tv_devices.SelectedNode.Parent != null)//Comprovem que s'estigui seleccionant un device i no s'actualitzarà al inicialitzar la llista
            {
                int selectedID; //Agafem l'ID de dispositiu 
                selectedID = tv_devices.SelectedNode.Index;
                int devID = _devicesList[selectedID].Index;
                // An unchanged name returns early. This skips ModifyDevice and the tree update
                // when the field merely loses focus.
                if (tb_deviceName.Text == _devicesList[devID].Name)
                {
                    return;
                }
                SaveThisDevice(devID);
                ModifyDevice(_devicesList[devID], new MyEventArgs(true));
                // Only the name field changes the node text. That is why this handler, and not
                // UpdateNoRefresh, refreshes the tree node.
                UpdateDeviceTreeView(devID);
            }
        }

        /// <summary>
        /// Scans the root's children for the node whose position equals the given id. It copies the
        /// device's name and enabled state onto that node.
        /// </summary>
        private void UpdateDeviceTreeView(int selectedID)
        {
            foreach (TreeNode tn in tv_devices.Nodes[0].Nodes)
            {
                if (selectedID == tn.Index)
                {
                    tn.Text = _devicesList[selectedID].Name;
                    tn.Checked = _devicesList[selectedID].Enabled;
                }
            }
        }

        private void b_addDevice_Click(object sender, EventArgs e)
        {
            try
            {
                int numToAdd = (int)nb_devToAdd.Value;
                for (int i = 0; i < numToAdd; i++)//Afegim el dispositiu a la llista i al arbre de dispositius
                {
                    //Comprovem que encara es puguin afegir dispositius
                    if (_devicesList.Count == MAX_DEVICES)
                    {
                        // Reaching the cap stops the loop after showing the message. Devices
                        // already added in this click are kept and their events have already been
                        // raised.
                        MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_mbus_maxDevices, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    }
                    MbusDevice device = new MbusDevice();
                    device = CreateDefaultDevice();
                    _devicesList.Add(device);
                    tv_devices.Nodes[0].Nodes.Add(GetDeviceTreeNode(_devicesList[_devicesList.Count - 1]));
                    // The flag is true for the last requested device or for the device that
                    // reaches the cap. For example, with 118 devices and 5 requested: the 119th is
                    // sent with false, the 120th with true, and the third pass shows the message
                    // and stops.
                    if (i == numToAdd - 1 || _devicesList.Count == MAX_DEVICES)//Comprovem si es l'últim del loop, per tant farà update
                    {
                        AddDevice(_devicesList.Last(), new MyEventArgs(true));
                    }
                    else
                    {
                        AddDevice(_devicesList.Last(), new MyEventArgs(false));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged with its message only, and nothing is rolled back. Devices
                // added before the failure stay in the list and the tree.
                SessionLog.WriteError("Unable to create MBUS device: " + ex.Message);
            }
        }

        private void b_devExportTemplate_Click(object sender, EventArgs e)
        {
            // Sends a copy of the selected device, so the subscriber does not get the stored list
            // entry itself.
            MbusDevice tmpDev = new MbusDevice(_devicesList[tv_devices.SelectedNode.Index]);
            CreateTemplate(tmpDev, new MyEventArgs());
        }

        private void b_devClone_Click(object sender, EventArgs e)
        {
            using (frmCloneCount cloneWindow = new frmCloneCount(MAX_DEVICES, "", ""))
            {
                cloneWindow.StartPosition = FormStartPosition.CenterParent;
                cloneWindow.ShowDialog();

                // Cancelling the count dialog adds nothing.
                if (cloneWindow.DialogResult == DialogResult.Cancel)
                {
                    return;
                }
                int numNodes = cloneWindow.NumOfDevices;
                // The clone button sits in p_device, which AfterSelect shows only for child nodes,
                // so SelectedNode has a parent here. The test also requires that parent to be the
                // first top-level node.
                if (tv_devices.SelectedNode.Parent.Index == 0)//Només permetem afegir dispositius en el primer nivell del treeview
                {
                    // The whole batch is refused before anything is added. With 118 devices,
                    // asking for 3 clones shows the message and creates none.
                    if (_devicesList.Count + numNodes > MAX_DEVICES)
                    {
                        MetroMessageBox.Show(this, Properties.Resources.message_mbus_maxDevices, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    for (int i = 0; i < numNodes; i++)
                    {
                        // Each pass copies the still-selected source device. New devices are
                        // appended to the list and new nodes to the same parent, so list and tree
                        // positions stay aligned.
                        MbusDevice tmpDev = new MbusDevice(_devicesList[tv_devices.SelectedNode.Index]);
                        CreateDevice(tmpDev, i);
                        tv_devices.SelectedNode.Parent.Nodes.Add(GetDeviceTreeNode(_devicesList[_devicesList.Count - 1]));
                        if (i == numNodes - 1)//Comprovem si es l'últim del loop, per tant farà update
                        {
                            CloneDevice(_devicesList.Last(), new MyEventArgs(true, tmpDev));
                        }
                        else
                        {
                            CloneDevice(_devicesList.Last(), new MyEventArgs(false, tmpDev));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends a disabled copy named after its source with the loop number. Its Index and
        /// Address are derived from the current count. For example, with 3 devices, cloning "Meter
        /// 2" twice gives "Meter 2_0" (Index 3, Address 4) and "Meter 2_1" (Index 4, Address 5).
        /// </summary>
        private void CreateDevice(MbusDevice deviceToClone, int positionNewDevice)
        {
            MbusDevice tmpDev = deviceToClone.CopyTo();
            tmpDev.Index = _devicesList.Count;
            tmpDev.Name = deviceToClone.Name + "_" + positionNewDevice;
            tmpDev.Enabled = false;
            tmpDev.Address = _devicesList.Count + 1;//Establim l'address de l'esclau
            _devicesList.Add(tmpDev);
        }

        private void b_templateMBUS_Click(object sender, EventArgs e)
        {
            // A template always adds one device, so the cap is checked before the dialog opens.
            if (_devicesList.Count + 1 > MAX_DEVICES)//Comprovem que encara es puguin afegir dispositius
            {
                MetroMessageBox.Show(this, Properties.Resources.message_mbus_maxDevices, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            frmMbusTemplates templatesWindow;
            // The template dialog gets a fresh project of the type matching the internal protocol.
            // Any other value falls back to a BACnet project.
            switch (_internalProtocol)
            {
                case Internal_Protocol.BACNET:
                    templatesWindow = new frmMbusTemplates(new Projects.JalvirixProjectBacnetMbus(_internalProtocol, External_Protocol.MBUS, true), _devicesList, Internal_Protocol.BACNET);
                    break;
                case Internal_Protocol.KNX:
                    templatesWindow = new frmMbusTemplates(new Projects.IntesisProjectKnxMbus(_internalProtocol, External_Protocol.MBUS, true), _devicesList, Internal_Protocol.KNX);
                    break;
                case Internal_Protocol.MBS:
                    templatesWindow = new frmMbusTemplates(new Projects.JalvirixProjectMbsMbus(_internalProtocol, External_Protocol.MBUS, true), _devicesList, Internal_Protocol.MBS);
                    break;
                default:
                    templatesWindow = new frmMbusTemplates(new Projects.JalvirixProjectBacnetMbus(Internal_Protocol.BACNET, External_Protocol.MBUS, true), _devicesList, Internal_Protocol.BACNET);
                    break;
            }

            templatesWindow.StartPosition = FormStartPosition.CenterParent;
            templatesWindow.ShowDialog();
            if (templatesWindow.DialogResult == DialogResult.OK)
            {
                MbusTemplate tmpTemplate = templatesWindow.InitializedTemplate;
                // The template's device is copied and given the next free Index before being
                // appended. The list position, the Index and the new node's position therefore all
                // match.
                MbusDevice tmpDev = new MbusDevice(tmpTemplate.MBUSDevice);
                tmpDev.Index = _devicesList.Count;
                _devicesList.Add(tmpDev);
                tv_devices.Nodes[0].Nodes.Add(GetDeviceTreeNode(_devicesList[_devicesList.Count - 1]));
                // AddTemplate receives the template as sender and the added device inside
                // MyEventArgs.
                AddTemplate(tmpTemplate, new MyEventArgs(tmpDev));
            }
        }

        /// <summary>
        /// Builds a disabled primary device whose numbering follows the current count. For example,
        /// with 4 devices this gives Index 4, Name "Meter 5" and Address 5, with the manufacturer,
        /// version and medium checks all disabled.
        /// </summary>
        private MbusDevice CreateDefaultDevice()
        {
            return new MbusDevice()
            {
                Index = _devicesList.Count,
                Name = "Meter " + (_devicesList.Count + 1),
                Enabled = false,
                Address = _devicesList.Count + 1,
                Manufacturer = "ABC",
                Medium = 1,
                SoftVersion = 1,
                Identifier = "0",
                IsPrimary = true,
                DisabledMan = true,
                DisabledMedium = true,
                DisabledVersion = true
            };
        }

        private MbusDevice ImportDeviceFromFile(string fileName)
        {
            MbusDevice tmpDev = new MbusDevice();
            try
            {
                // Only the first line of the file is read, split on ';'. Field 1 is the
                // identifier, 2 the manufacturer, 3 the medium and 5 the address.
                string tlgFrame = File.ReadAllLines(fileName)[0];
                string[] fields = tlgFrame.Split(';');
                tmpDev.Index = _devicesList.Count;
                // Here the name uses the zero-based Index. "Device 3" is therefore the fourth
                // device, unlike the "Meter N" naming of CreateDefaultDevice.
                tmpDev.Name = "Device " + tmpDev.Index;
                tmpDev.Enabled = false;
                tmpDev.Address = Convert.ToInt32(fields[5]);
                tmpDev.Manufacturer = fields[2];
                tmpDev.Medium = Convert.ToInt32(fields[3]);
                tmpDev.SoftVersion = Convert.ToInt32(4);
                tmpDev.Identifier = fields[1];
                tmpDev.IsPrimary = true;

                return tmpDev;
            }
            catch (Exception ex)
            {
                MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], Properties.Resources.mbus_error_invalidMeterFile, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                SessionLog.WriteError("Unable to read Meter file. Error: " + ex.Message);
                // A file that is missing, too short or not numeric in the number fields shows a
                // message and returns a device with Index -1. Callers must test for that value
                // before adding the device.
                tmpDev.Index = -1;
                return tmpDev;
            }
        }

        /// <summary>
        /// Reads semicolon-separated register lines and tags each one with the given device index.
        /// A file error or a malformed line throws to the caller, since nothing here catches it.
        /// </summary>
        private List<MbusRegister> ImportRegistersFromFile(string fileName, int deviceIndex)
        {
            List<MbusRegister> mbusRegisters = new List<MbusRegister>();
            string[] csvFile = File.ReadAllLines(fileName);
            // Starts at 1, so the first line is skipped as a header. A line "3;Energy;kWh;0.1"
            // gives RegNum 3, Description "Energy", Units "kWh" and Scale "0.1".
            for (int i = 1; i < csvFile.Length; i++)
            {
                MbusRegister mbusReg = new MbusRegister();
                string[] lineFields = csvFile[i].Split(';');
                mbusReg.RegNum = Convert.ToInt32(lineFields[0]);
                mbusReg.Description = lineFields[1];
                mbusReg.Units = lineFields[2];
                mbusReg.Scale = lineFields[3];
                mbusReg.MeterIndex = deviceIndex;
                
                mbusRegisters.Add(mbusReg);
            }
            return mbusRegisters;
        }

        /// <summary>
        /// The node's Name and Text are both the device name. The node's checkbox mirrors the
        /// device's Enabled state.
        /// </summary>
        private TreeNode GetDeviceTreeNode(MbusDevice dev)
        {
            return new TreeNode()
            {
                Name = dev.Name,
                Text = dev.Name,
                Checked = dev.Enabled
            };
        }
        
        private void tv_devices_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // The handler is copied into a local, and every branch raises the same snapshot.
            EventHandler<MyEventArgs> ModifyDeviceLocal = ModifyDevice;
            // StopUpdate is raised on every check change, before the handler decides whether to
            // write anything, even for changes that are then ignored.
            StopUpdate(null, new MyEventArgs());
            // This branch handles a single child node changed when the helper reports a direct
            // click. The device's Enabled flag is set only when the tri-state is fully Checked,
            // and ModifyDevice is sent with true.
            if (CommonUtils.TriStateTreeViewNodeClicked(tv_devices, e.Node) && e.Node.Parent != null && !autoCheckNode)//Comprovem que es un device i no s'ha activa des del codi
            {
                MbusDevice tmp;

                tmp = new MbusDevice(_devicesList[e.Node.Index]);
                tmp.Enabled = (tv_devices.GetChecked(e.Node) == TriStateTreeView.CheckState.Checked);
                _devicesList[e.Node.Index] = tmp;
                ModifyDeviceLocal(tmp, new MyEventArgs(true));//Comprovem si s'ha seleccionat el checkbox del pare, per tant, actualizar-nos donarà error 
            }
            else if (e.Node.Parent != null && !autoCheckNode)//Comprovem que el node actualitzat sigui un dispositiu i que s'ha executat el codi del event amb al checkbox seleccionat/deseleccionat manualment i no pel codi
            {
                // This branch handles child changes that are not direct clicks, such as a cascade
                // from the root. Only the change that brings the counter to the child count minus
                // one sends true. If the root's event runs first with four children, the counter
                // moves -1, 0, 1, 2, 3, and only the fourth child sends true.
                updateNodeCounter++;
                if (updateNodeCounter == e.Node.Parent.Nodes.Count - 1)//Comprovem si ja haurem canviat el valor de tots els dispositius per tal de no actualitzar la info del projecte i fer-la des d'aquí
                {
                    MbusDevice tmp;

                    tmp = new MbusDevice(_devicesList[e.Node.Index]);
                    tmp.Enabled = (tv_devices.GetChecked(e.Node) == TriStateTreeView.CheckState.Checked);
                    _devicesList[e.Node.Index] = tmp;
                    ModifyDeviceLocal(tmp, new MyEventArgs(true));//Comprovem si s'ha seleccionat el checkbox del pare, per tant, actualizar-nos donarà error 
                }
                else
                {
                    MbusDevice tmp;

                    tmp = new MbusDevice(_devicesList[e.Node.Index]);
                    tmp.Enabled = (tv_devices.GetChecked(e.Node) == TriStateTreeView.CheckState.Checked);
                    _devicesList[e.Node.Index] = tmp;
                    ModifyDeviceLocal(tmp, new MyEventArgs(false));//Comprovem si s'ha seleccionat el checkbox del pare, per tant, actualizar-nos donarà error 
                }
            }
            else if (e.Node.Parent == null && !autoCheckNode)
            {
                // A root change resets the counter to -1, so the count for the cascade that
                // follows starts from zero.
                updateNodeCounter = -1;
            }
        }

        private void b_deleteDevice_Click(object sender, EventArgs e)
        {
            // No, or closing the dialog, deletes nothing.
            DialogResult dialogResult = MetroMessageBox.Show(this, Properties.Resources.message_deleteDev, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);//Comprovem que es vulgui eliminar el dispositiu
            if (dialogResult == DialogResult.No || dialogResult == DialogResult.Cancel)
            {
                return;
            }
            // Selected nodes are sorted by position. After each removal the later nodes' Index
            // values shift down together with the list, so reading list[i].Index inside the loop
            // still matches the list.
            tv_devices.SelectedNodes = tv_devices.SelectedNodes.OrderBy(x => x.Index).ToList();
            var list = new List<TreeNode>(tv_devices.SelectedNodes.ToList()); //es crea una copia per que al eliminar s'actualitzi el array de seleccionats

            // If the root is among the selected nodes, the click ends here after the confirmation,
            // and nothing is deleted.
            foreach (TreeNode node in list)
            {
                if (node.Parent == null)
                {
                    return;
                }
            }

            for (int i = 0; i < list.Count; i++)
            {
                // For example, deleting nodes 1 and 3 out of 5: device 1 and its node go first,
                // the old node 3 becomes Index 2, and so does its device, so the second pass
                // removes position 2, which is the correct device.
                int deviceID = list[i].Index;
                MbusDevice device = new MbusDevice(_devicesList[deviceID]);
                RemoveDeviceFromList(device);
                tv_devices.Nodes[0].Nodes.Remove(list[i]);
                if (i == list.Count - 1)//si ha arribat al últim node a eliminar fem update
                    RemoveDevice(device, new MyEventArgs(true));
                else
                    RemoveDevice(device, new MyEventArgs(false));
            }

            // After deletion the selection restarts at the first remaining device. If none remain,
            // the device panel is hidden and nothing is selected.
            tv_devices.SelectedNodes.Clear();
            if (tv_devices.Nodes[0].Nodes.Count == 0)//Si s'ha eliminat l'últim punt amaguem la caixa de device
            {
                p_device.Visible = false;
                return;
            }  
            tv_devices.SelectedNode = tv_devices.Nodes[0].Nodes[0];//No s'ha eliminat l'últim per tant seleccionem el primer de la llista
            tv_devices.SelectedNodes.Add(tv_devices.Nodes[0].Nodes[0]);
        }

        /// <summary>
        /// Removes the device at its stored Index, then decrements the Index of every later device.
        /// For example, with Indexes 0 to 4, deleting 2 leaves 0, 1, 3, 4, which become 0, 1, 2, 3.
        /// </summary>
        private void RemoveDeviceFromList(MbusDevice deletedDevice)
        {
            _devicesList.RemoveAt(deletedDevice.Index);//Eliminem el dispositiu de la llista

            //Actualitzem el Index dels dispositius posteriors al eliminat
            for (int i = 0; i < _devicesList.Count; i++)
            {
                if (_devicesList[i].Index > deletedDevice.Index)
                {
                    MbusDevice tmpMD = new MbusDevice(_devicesList[i]);
                    tmpMD.Index--;
                    _devicesList[i] = tmpMD;
                }
            }
        }

        /// <summary>
        /// Shared Validated handler for the identifier, manufacturer, version, medium, address and
        /// disable checkboxes. It saves the whole panel and sends ModifyDevice with true, without
        /// touching the tree. A null SelectedNode throws here.
        /// </summary>
        private void UpdateNoRefresh(object sender, EventArgs e)
        {
            int selectedID; //Agafem l'ID de dispositiu 
            selectedID = tv_devices.SelectedNode.Index;
            int devID = _devicesList[selectedID].Index;

            SaveThisDevice(devID);
            ModifyDevice(_devicesList[devID], new MyEventArgs(true));
        }

        /// <summary>
        /// Valida el camp Manufacturer i si es diferent del esperat mostra El missatge i cancel·la la validació
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HexaValidation(object sender, CancelEventArgs e)
        {
            // Only the text length is tested. Exactly three characters such as "ABC" pass, while
            // "AB" or "ABCD" show the message. Setting Cancel keeps focus on the box and
            // suppresses Validated, so UpdateNoRefresh does not store the value.
            if (((JalvirixTextBox)sender).Text.Length != 3)
            {
                MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], Properties.Resources.message_errorHex, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The pattern needs at least one digit and nothing else. "123" is true, while "" and "12a"
        /// are false. In .NET, \d also matches digits from other Unicode scripts.
        /// </summary>
        private bool CheckIsNumeric(string text)
        {
            string pattern = @"^\d+$"; //Només números
            if (Regex.IsMatch(text, pattern))
                return true;
            else
                return false;
        }

        private void b_scanDevices_Click(object sender, EventArgs e)
        {
            //check master is connected
            if (_mComm == null)
            {
                SessionLog.WriteError(Properties.Resources.error_mCommNull);
                MetroMessageBox.Show(this, Properties.Resources.state_notConnected, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The baud rate is parsed from the combo box text, so a non-numeric entry throws
            // before the dialog opens.
            using (frmDiscoverMbus form = new frmDiscoverMbus(_mComm, maxMeters, maxRegisters, Convert.ToInt32(cb_baudrate.Text), _myProject, _scanConfig, _enableAllScanParameters))
            {
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowDialog();
                if (form.DialogResult == DialogResult.OK)
                {
                    EventHandler<MyEventArgs> discoveredDevInit = InitializeDevices;
                    if (form._mbusDevices != null)//Comp:robem que es mapi el dispositiu
                    {
                        List<MbusRegister> scanRegisters;
                        int firstScanDev;
                        switch (form.exportMode)
                        {
                            case 0://Overwrite
                                // Overwrite and restore take the dialog's list itself as the new
                                // _devicesList. They differ only in the flag, which is true for
                                // overwrite.
                                _devicesList = form._mbusDevices;
                                scanRegisters = form._savedRegisters;
                                for (int i = 0; i < _devicesList.Count; i++)//Agregar Index als devices
                                {
                                    MbusDevice tmpDev = new MbusDevice(_devicesList[i]);
                                    tmpDev.Index = i;
                                    _devicesList[i] = tmpDev;
                                }
                                // The third MyEventArgs value is the position of the first scanned
                                // device, which is 0 whenever the scan result replaces the list.
                                discoveredDevInit(_devicesList, new MyEventArgs(true, scanRegisters, 0, form.IncludeScaleConv));
                                break;
                            case 1://Restore
                                _devicesList = form._mbusDevices;
                                scanRegisters = form._savedRegisters;
                                for (int i = 0; i < _devicesList.Count; i++)//Agregar Index als devices
                                {
                                    MbusDevice tmpDev = new MbusDevice(_devicesList[i]);
                                    tmpDev.Index = i;
                                    _devicesList[i] = tmpDev;
                                }
                                discoveredDevInit(_devicesList, new MyEventArgs(false, scanRegisters, 0, form.IncludeScaleConv));
                                break;
                            case 2://Append
                                // Append keeps the current devices and adds the scanned ones after
                                // them. With 3 existing and 2 scanned devices, firstScanDev is 3
                                // and the Indexes are renumbered 0 to 4.
                                firstScanDev = _devicesList.Count;
                                scanRegisters = form._savedRegisters;
                                _devicesList.AddRange(form._mbusDevices);
                                for (int i = 0; i < _devicesList.Count; i++)//Agregar Index als devices
                                {
                                    MbusDevice tmpDev = new MbusDevice(_devicesList[i]);
                                    tmpDev.Index = i;
                                    _devicesList[i] = tmpDev;
                                }

                                discoveredDevInit(_devicesList, new MyEventArgs(false, scanRegisters, firstScanDev, form.IncludeScaleConv));
                                break;
                        }
                        // The tree is rebuilt from the new list with autoCheckNode raised. The
                        // SetChecked calls then bring each node's tri-state checkbox in line with
                        // Enabled without AfterCheck writing back.
                        autoCheckNode = true;
                        tv_devices.Nodes[0].Nodes.Clear();
                        foreach (MbusDevice dev in _devicesList)
                        {
                            TreeNode tmpNode = GetDeviceTreeNode(dev);
                            tv_devices.Nodes[0].Nodes.Add(tmpNode);
                            if (tmpNode.Checked)//Correcció problema activar node sense fer-ho mitjançant el checklist
                            {
                                tv_devices.SetChecked(tmpNode, TriStateTreeView.CheckState.Checked);
                            }
                            else
                            {
                                tv_devices.SetChecked(tmpNode, TriStateTreeView.CheckState.Unchecked);
                            }
                        }
                        autoCheckNode = false;

                        if (tv_devices.Nodes[0].Nodes.Count > 0)
                        {
                            // Selecting the first device raises AfterSelect, which loads that
                            // device into the panel.
                            tv_devices.SelectedNode = tv_devices.Nodes[0].Nodes[0];
                        }
                    }
                }
            }
        }

        private void tv_devices_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // When the tree is validated, the selected node is painted as highlighted and
                // remembered. AfterSelect uses the remembered node to remove the highlight on the
                // next selection.
                tv_devices.SelectedNode.BackColor = SystemColors.Highlight;
                tv_devices.SelectedNode.ForeColor = Color.White;
                previousSelectedNode = tv_devices.SelectedNode;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        private void cb_disableMan_CheckedChanged(object sender, EventArgs e)
        {
            // This toggle applies whatever the primary or secondary mode. LoadDeviceInformation
            // therefore calls EnableRedirectionControls last, so that in primary mode the field
            // ends up disabled again.
            if (cb_disableMan.Checked)
            {
                tb_devManufacturer.Enabled = false;
            }
            else
            {
                tb_devManufacturer.Enabled = true;
            }
        }

        private void cb_disableVersion_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_disableVersion.Checked)
            {
                nb_devVersion.Enabled = false;
            }
            else
            {
                nb_devVersion.Enabled = true;
            }
        }

        private void cb_disableMedium_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_disableMedium.Checked)
            {
                nb_devMedia.Enabled = false;
            }
            else
            {
                nb_devMedia.Enabled = true;
            }
        }

        private void frmExternalMBUS_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicking empty form area moves focus to the form, so an edited field can lose focus
            // and run its Validating and Validated handlers.
            this.Focus();
        }

        private void cb_advancedConfig_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_advancedConfig.Checked)
            {
                // The advanced panel is only shown or hidden. Its values stay set while it is
                // hidden.
                p_advanced.Visible = true;
            }
            else
            {
                p_advanced.Visible = false;
            }
        }

        private void b_advParams_Click(object sender, EventArgs e)
        {
            // Opening the timeout settings is left entirely to the ManageTimeouts subscriber.
            ManageTimeouts(sender, e);
        }

        private void cb_resetOnStart_CheckedChanged(object sender, EventArgs e)
        {
            // The reset subcode options are visible only while reset on start is checked.
            if (cb_resetOnStart.Checked)
            {
                p_resetSubcode.Visible = true;
            }
            else
            {
                p_resetSubcode.Visible = false;
            }
        }

        private void cb_resetSubcode_CheckedChanged(object sender, EventArgs e)
        {
            // The subcode list can be picked only while the subcode checkbox is checked. The
            // stored choice is kept while the list is disabled.
            if (cb_resetSubcode.Checked)
            {
                cb_appResetSubcode.Enabled = true;
            }
            else
            {
                cb_appResetSubcode.Enabled = false;
            }
        }

        private void ValidateIdentifier(object sender, CancelEventArgs e)
        {
            // The text is checked by TypeUtils.OnlyHexInString with a limit of 8. On rejection,
            // Cancel is set first, so focus stays on the box and UpdateNoRefresh does not run.
            if (!TypeUtils.OnlyHexInString(((Control)sender).Text, 8))
            {
                e.Cancel = true;
                MetroMessageBox.Show(System.Windows.Forms.Application.OpenForms[0], Resources.error_message_validateIdentifier, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        internal void ShowAllScanParameters(bool enable)
        {
            // Takes effect at the next scan, when the value is passed to frmDiscoverMbus.
            _enableAllScanParameters = enable;
        }
    }
}
