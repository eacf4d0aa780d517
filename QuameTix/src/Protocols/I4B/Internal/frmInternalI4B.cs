/*
 * Edits the cloud-side settings: the server name and hub prefix, an ordered list of devices and,
 * for the selected device, its ordered widgets with analog, binary or enumeration settings. Every
 * edit follows the same path: build the changed device or widget, put it into the local list,
 * raise the matching event, then refill the list boxes and editors from the model. Refilling runs
 * under the shared _loading flag, which the change handlers check, so refreshing the controls is
 * never reported as an edit. This code sets the Index of each device, and of each added or moved
 * widget, to its list position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MetroFramework;
using QuameTix.Protocols.I4B.Widget;

namespace QuameTix.Protocols.I4B.Internal
{
    /// <summary>
    /// Settings panel of the cloud side: server name, hub prefix, the devices and, for the
    /// selected device, its widgets with their type, access and item tables. The form keeps its
    /// own copies of the devices and reports every change through its events, so the project
    /// can adapt the signals before it stores the new device or widget:
    /// ModifyServerName/ModifyHubPrefix (sender: text), AddDevice (sender: device),
    /// ModifyDevice (sender: device; index), RemoveDevice (index, true), CloneDevice (sender:
    /// device; true), ChangeDeviceIndexCallback (sender: old index; new index), AddWidget (sender:
    /// widget; device index), ModifyWidget (sender: widget; device index, widget index, true),
    /// RemoveWidget (device index, widget index), CloneWidget (sender: widget; device index, true)
    /// and ChangeWidgetIndexCallback (sender: old index; new index, device index).
    /// </summary>
    public partial class frmInternalI4B : Form
    {
        private readonly bool _isAiConnect;
        /// <summary>
        /// Working list of devices. Positions in lb_devices match positions here, which
        /// SelectedDevice and every device handler rely on.
        /// </summary>
        private List<I4BDevice> _devices = new List<I4BDevice>();
        /// <summary>
        /// Unit table in the same order as the items of cb_widgetNumUnits, so a combo index is also
        /// an index into this list.
        /// </summary>
        private List<I4BAnalogUnits> _units;
        /// <summary>
        /// Link used by the connection check; it is null until InitializeComms gives one.
        /// </summary>
        private SelroTor.V6CommObject _mComm;
        // Set while the editors are filled from the model, so their change events do not report
        // the loaded values back as edits.
        private bool _loading;

        public event EventHandler ModifyServerName;
        public event EventHandler ModifyHubPrefix;
        public event EventHandler<MyEventArgs> ModifyDevice;
        public event EventHandler<MyEventArgs> AddDevice;
        public event EventHandler<MyEventArgs> RemoveDevice;
        public event EventHandler<MyEventArgs> CloneDevice;
        public event EventHandler<MyEventArgs> ChangeDeviceIndexCallback;
        public event EventHandler<MyEventArgs> ModifyWidget;
        public event EventHandler<MyEventArgs> AddWidget;
        public event EventHandler<MyEventArgs> RemoveWidget;
        public event EventHandler<MyEventArgs> CloneWidget;
        public event EventHandler<MyEventArgs> ChangeWidgetIndexCallback;

        /// <summary>
        /// The controls must exist before the combos are filled. ShowDevice(-1) starts with the
        /// device and widget editors disabled until InitializeDevices supplies devices.
        /// </summary>
        public frmInternalI4B(bool isAiConnect)
        {
            _isAiConnect = isAiConnect;
            InitializeComponent();
            // Loaded before PopulateCombos, which lists these units in the unit combo.
            _units = JalvirixI4B.PopulateUnitsArray();
            PopulateCombos();
            ShowDevice(-1);
        }

        #region Initialization

        /// <summary>
        /// Both boxes are written under _loading so their change handlers stay silent; a null value
        /// shows as empty text.
        /// </summary>
        public void InitializeServer(string serverName, string hubPrefix)
        {
            _loading = true;
            tb_serverName.Text = serverName ?? "";
            tb_hubPrefix.Text = hubPrefix ?? "";
            _loading = false;
        }

        /// <summary>
        /// The form works on copies, so its edits reach the project only through the events.
        /// </summary>
        public void InitializeDevices(List<I4BDevice> devices)
        {
            // A null list counts as empty; otherwise each device goes through the
            // I4BDevice(I4BDevice) constructor. The first device is selected when there is one.
            _devices = devices == null ? new List<I4BDevice>() : devices.Select(x => new I4BDevice(x)).ToList();
            FillDeviceList(_devices.Count > 0 ? 0 : -1);
        }

        /// <summary>
        /// The connection check needs a gateway link, so its button is enabled only with one.
        /// </summary>
        public void InitializeComms(SelroTor.V6CommObject mComm)
        {
            _mComm = mComm;
            b_checkCloudConnection.Enabled = _mComm != null;
        }

        /// <summary>
        /// Enum.GetNames returns names in the order of their values, so a combo position equals the
        /// enum value as long as the values run 0, 1, 2 and on. ShowWidget and WidgetEditor_Changed
        /// cast between the two on that basis.
        /// </summary>
        private void PopulateCombos()
        {
            cb_widgetType.Items.Clear();
            cb_widgetType.Items.AddRange(Enum.GetNames(typeof(I4BWidgetType)));
            cb_widgetRWMode.Items.Clear();
            cb_widgetRWMode.Items.AddRange(Enum.GetNames(typeof(I4BWidgetRWMode)));
            cb_widgetCategory.Items.Clear();
            cb_widgetCategory.Items.AddRange(Enum.GetNames(typeof(I4BWidgetCategory)));
            cb_widgetNumUnits.Items.Clear();
            foreach (I4BAnalogUnits unit in _units)
            {
                cb_widgetNumUnits.Items.Add(unit.FullDescription);
            }
        }

        private void SetCustomTooltips()
        {
            tt_i4b.SetToolTip(b_addDevice, Resources.tooltip_b_addDevice);
            tt_i4b.SetToolTip(b_deviceDelete, Resources.tooltip_b_deviceDelete);
            tt_i4b.SetToolTip(b_deviceClone, Resources.tooltip_b_deviceClone);
            tt_i4b.SetToolTip(tb_deviceName, Resources.tooltip_tb_deviceName);
            tt_i4b.SetToolTip(b_addWidget, Resources.tooltip_b_addWidget);
            tt_i4b.SetToolTip(b_deleteWidget, Resources.tooltip_b_deleteWidget);
            tt_i4b.SetToolTip(b_widgetClone, Resources.tooltip_b_widgetClone);
            tt_i4b.SetToolTip(tb_widgetName, Resources.tooltip_tb_widgetName);
            tt_i4b.SetToolTip(cb_widgetType, Resources.tooltip_cb_widgetType);
            tt_i4b.SetToolTip(cb_widgetRWMode, Resources.tooltip_cb_widgetRWMode);
            tt_i4b.SetToolTip(cb_widgetCategory, Resources.tooltip_cb_widgetCategory);
            tt_i4b.SetToolTip(cb_widgetNumUnits, Resources.tooltip_cb_widgetNumUnits);
            tt_i4b.SetToolTip(nb_widgetNumMin, Resources.tooltip_nb_widgetNumMin);
            tt_i4b.SetToolTip(nb_widgetNumMax, Resources.tooltip_nb_widgetNumMax);
            tt_i4b.SetToolTip(nb_widgetNumStep, Resources.tooltip_nb_widgetNumStep);
            tt_i4b.SetToolTip(nb_widgetNumDef, Resources.tooltip_nb_widgetNumDef);
            tt_i4b.SetToolTip(nb_widgetBinBitsNum, Resources.tooltip_nb_widgetBinBitsNum);
            tt_i4b.SetToolTip(b_addBinaryItem, Resources.tooltip_b_addBinaryItem);
            tt_i4b.SetToolTip(b_deleteBinaryItem, Resources.tooltip_b_deleteBinaryItem);
            tt_i4b.SetToolTip(b_addEnumItem, Resources.tooltip_b_addEnumItem);
            tt_i4b.SetToolTip(b_deleteEnumItem, Resources.tooltip_b_deleteEnumItem);
            tt_i4b.SetToolTip(b_checkCloudConnection, Resources.tooltip_b_checkCloudConnection);
        }

        /// <summary>
        /// Runs when the form is first shown: fixes the tab order, attaches the tooltips from the
        /// resources and records the screen under the form's Name.
        /// </summary>
        private void frmInternalI4B_Load(object sender, EventArgs e)
        {
            var tom = new TabOrderManager(this);
            tom.SetTabOrder();
            SetCustomTooltips();
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        #endregion

        #region Server

        /// <summary>
        /// Validated fires after focus leaves the box, so the name is reported once per edit, not
        /// on every keystroke.
        /// </summary>
        private void tb_serverName_Validated(object sender, EventArgs e)
        {
            if (!_loading)
            {
                ModifyServerName?.Invoke(tb_serverName.Text, e);
            }
        }

        /// <summary>
        /// Same rule as the server name: reported when focus leaves, never while loading.
        /// </summary>
        private void tb_hubPrefix_Validated(object sender, EventArgs e)
        {
            if (!_loading)
            {
                ModifyHubPrefix?.Invoke(tb_hubPrefix.Text, e);
            }
        }

        /// <summary>
        /// Does nothing without a connected link. Otherwise it opens the hardware test modally over
        /// this form, and the using block disposes it when it closes.
        /// </summary>
        private void b_checkCloudConnection_Click(object sender, EventArgs e)
        {
            if (_mComm == null || !_mComm.Connected)
            {
                return;
            }
            using (Form test = new frmHardwareTest(_mComm, Internal_Protocol.STCLOUD, External_Protocol.NOT_DEFINED, true))
            {
                test.StartPosition = FormStartPosition.CenterParent;
                test.ShowDialog(this);
            }
        }

        #endregion

        #region Devices

        private int SelectedDeviceIndex => lb_devices.SelectedIndex;

        /// <summary>
        /// Null when nothing is selected or the list box index is past the end of _devices.
        /// </summary>
        private I4BDevice SelectedDevice => SelectedDeviceIndex >= 0 && SelectedDeviceIndex < _devices.Count ? _devices[SelectedDeviceIndex] : null;

        /// <summary>
        /// Rebuilds lb_devices from _devices. The selection is set after _loading is cleared, so a
        /// change raises lb_devices_SelectedIndexChanged. The explicit ShowDevice still refreshes
        /// the editors when the index ends as -1 and no event fires. An index past the end becomes
        /// -1; for example, 3 with three devices.
        /// </summary>
        private void FillDeviceList(int selectedIndex)
        {
            _loading = true;
            lb_devices.Items.Clear();
            foreach (I4BDevice device in _devices)
            {
                lb_devices.Items.Add(device.Name ?? "");
            }
            _loading = false;
            lb_devices.SelectedIndex = selectedIndex < lb_devices.Items.Count ? selectedIndex : -1;
            ShowDevice(lb_devices.SelectedIndex);
        }

        /// <summary>
        /// Enables the editors only for a valid index. Up is off for the first device and Down for
        /// the last; for example, with three devices, index 2 gets Up but not Down. Ends by
        /// refilling the widget list with the first widget, if any, selected.
        /// </summary>
        private void ShowDevice(int deviceIndex)
        {
            _loading = true;
            bool hasDevice = deviceIndex >= 0 && deviceIndex < _devices.Count;
            p_device.Enabled = hasDevice;
            b_deviceDelete.Enabled = hasDevice;
            b_deviceClone.Enabled = hasDevice;
            b_deviceUp.Enabled = hasDevice && deviceIndex > 0;
            b_deviceDown.Enabled = hasDevice && deviceIndex < _devices.Count - 1;
            tb_deviceName.Text = hasDevice ? _devices[deviceIndex].Name : "";
            cb_deviceEnabled.Checked = hasDevice && _devices[deviceIndex].Enabled;
            _loading = false;
            FillWidgetList(hasDevice && _devices[deviceIndex].Widgets.Count > 0 ? 0 : -1);
        }

        /// <summary>
        /// Ignored while the list is being rebuilt, because FillDeviceList shows the device itself.
        /// </summary>
        private void lb_devices_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_loading)
            {
                ShowDevice(SelectedDeviceIndex);
            }
        }

        /// <summary>
        /// The new device goes last, with Index equal to its position and the first free name. For
        /// example, it gets "Device 1" when "Device 0" and "Device 2" exist. The event is raised
        /// before the list is refilled and the new device selected.
        /// </summary>
        private void b_addDevice_Click(object sender, EventArgs e)
        {
            I4BDevice device = new I4BDevice()
            {
                Index = _devices.Count,
                Name = GetFirstFreeName(_devices.Select(x => x.Name), "Device"),
                Enabled = true
            };
            _devices.Add(device);
            AddDevice?.Invoke(device, new MyEventArgs());
            FillDeviceList(_devices.Count - 1);
        }

        /// <summary>
        /// Removes the selected device without asking, closes the gap in the Index values and
        /// selects the device that moved into its place, or the new last one.
        /// </summary>
        private void b_deviceDelete_Click(object sender, EventArgs e)
        {
            int index = SelectedDeviceIndex;
            if (index < 0)
            {
                return;
            }
            _devices.RemoveAt(index);
            for (int i = 0; i < _devices.Count; i++)
            {
                // Example: deleting index 1 of devices 0, 1, 2 turns the old Index 2 into 1, so
                // the values stay 0 and 1.
                if (_devices[i].Index > index)
                {
                    _devices[i].Index--;
                }
            }
            RemoveDevice?.Invoke(this, new MyEventArgs(index, true));
            // Deleting the only device gives Math.Min(0, -1) = -1, so nothing stays selected.
            FillDeviceList(Math.Min(index, _devices.Count - 1));
        }

        private void b_deviceClone_Click(object sender, EventArgs e)
        {
            I4BDevice selected = SelectedDevice;
            if (selected == null)
            {
                return;
            }
            I4BDevice clone = JalvirixI4B.CloneDevice(selected, _devices);
            // The clone is placed last with Index equal to its position and is then selected.
            clone.Index = _devices.Count;
            _devices.Add(clone);
            CloneDevice?.Invoke(clone, new MyEventArgs(true));
            FillDeviceList(_devices.Count - 1);
        }

        private void b_deviceUp_Click(object sender, EventArgs e)
        {
            MoveDevice(SelectedDeviceIndex, SelectedDeviceIndex - 1);
        }

        private void b_deviceDown_Click(object sender, EventArgs e)
        {
            MoveDevice(SelectedDeviceIndex, SelectedDeviceIndex + 1);
        }

        /// <summary>
        /// Moves one device and renumbers every Index to match the list. Moves past either end are
        /// ignored; for example, Down on the last of three devices asks for index 3, which fails
        /// the Count check.
        /// </summary>
        private void MoveDevice(int oldIndex, int newIndex)
        {
            if (oldIndex < 0 || newIndex < 0 || newIndex >= _devices.Count)
            {
                return;
            }
            I4BDevice device = _devices[oldIndex];
            _devices.RemoveAt(oldIndex);
            _devices.Insert(newIndex, device);
            for (int i = 0; i < _devices.Count; i++)
            {
                _devices[i].Index = i;
            }
            ChangeDeviceIndexCallback?.Invoke(oldIndex, new MyEventArgs(newIndex));
            FillDeviceList(newIndex);
        }

        /// <summary>
        /// Builds a new I4BDevice from the selected one with the name and enabled flag from the
        /// editors and puts it in place of the old entry. Only the shown text is then updated,
        /// under _loading, so the item change is not taken as a new selection.
        /// </summary>
        private void DeviceEditor_Validated(object sender, EventArgs e)
        {
            I4BDevice selected = SelectedDevice;
            if (_loading || selected == null)
            {
                return;
            }
            I4BDevice modified = new I4BDevice(selected)
            {
                Name = tb_deviceName.Text,
                Enabled = cb_deviceEnabled.Checked
            };
            int index = SelectedDeviceIndex;
            // The position in lb_devices and in _devices is the same, so one index serves the list
            // text and the event.
            _devices[index] = modified;
            _loading = true;
            lb_devices.Items[index] = modified.Name;
            _loading = false;
            ModifyDevice?.Invoke(modified, new MyEventArgs(index));
        }

        #endregion

        #region Widgets

        private int SelectedWidgetIndex => lb_widgets.SelectedIndex;

        /// <summary>
        /// Null unless a device is selected and the widget index is within that device's widget
        /// list.
        /// </summary>
        private I4BWidget SelectedWidget
        {
            get
            {
                I4BDevice device = SelectedDevice;
                if (device == null || SelectedWidgetIndex < 0 || SelectedWidgetIndex >= device.Widgets.Count)
                {
                    return null;
                }
                return device.Widgets[SelectedWidgetIndex];
            }
        }

        /// <summary>
        /// Same pattern as FillDeviceList, for the selected device's widgets. Adding widgets is
        /// possible only while a device is selected. Selecting after _loading is cleared lets the
        /// list event show the widget, and ShowWidget covers the -1 case.
        /// </summary>
        private void FillWidgetList(int selectedIndex)
        {
            _loading = true;
            lb_widgets.Items.Clear();
            I4BDevice device = SelectedDevice;
            if (device != null)
            {
                foreach (I4BWidget widget in device.Widgets)
                {
                    lb_widgets.Items.Add(widget.Name ?? "");
                }
            }
            b_addWidget.Enabled = device != null;
            _loading = false;
            lb_widgets.SelectedIndex = selectedIndex < lb_widgets.Items.Count ? selectedIndex : -1;
            ShowWidget();
        }

        /// <summary>
        /// Fills every editor from the selected widget under _loading, so WidgetEditor_Changed and
        /// the grid handlers ignore the writes. Only the panel for the widget's type is shown. With
        /// no widget, all three panels are hidden and the tables emptied.
        /// </summary>
        private void ShowWidget()
        {
            I4BWidget widget = SelectedWidget;
            _loading = true;
            bool hasWidget = widget != null;
            p_widget.Enabled = hasWidget;
            b_deleteWidget.Enabled = hasWidget;
            b_widgetClone.Enabled = hasWidget;
            b_widgetUp.Enabled = hasWidget && SelectedWidgetIndex > 0;
            // Uses the list box count, which equals the device's widget count after
            // FillWidgetList.
            b_widgetDown.Enabled = hasWidget && SelectedWidgetIndex < lb_widgets.Items.Count - 1;
            if (hasWidget)
            {
                tb_widgetName.Text = widget.Name;
                cb_widgetEnabled.Checked = widget.Enabled;
                // Relies on combo positions equal to enum values, as set up in PopulateCombos.
                cb_widgetType.SelectedIndex = (int)widget.Type;
                cb_widgetRWMode.SelectedIndex = (int)widget.RWMode;
                cb_widgetCategory.SelectedIndex = (int)widget.Category;

                // Each value is clamped first because NumericUpDown.Value throws when set outside
                // Minimum..Maximum. For example, 150 in a box limited to 0..100 shows 100.
                nb_widgetNumMin.Value = Clamp(widget.AnalogConfig.MinValue, nb_widgetNumMin);
                nb_widgetNumMax.Value = Clamp(widget.AnalogConfig.MaxValue, nb_widgetNumMax);
                nb_widgetNumStep.Value = Clamp(widget.AnalogConfig.Step, nb_widgetNumStep);
                nb_widgetNumDef.Value = Clamp(widget.AnalogConfig.DefaultValue, nb_widgetNumDef);
                // FindIndex returns -1 when no unit matches both description and code. That leaves
                // the unit combo empty, and WidgetEditor_Changed then keeps the widget's old
                // units.
                cb_widgetNumUnits.SelectedIndex = _units.FindIndex(x => x.Description == widget.AnalogConfig.Units.Description && x.Code == widget.AnalogConfig.Units.Code);
                nb_widgetBinBitsNum.Value = Clamp(widget.BinaryConfig.NumOfBits, nb_widgetBinBitsNum);
            }
            p_analog.Visible = hasWidget && widget.Type == I4BWidgetType.ANALOG;
            p_binary.Visible = hasWidget && widget.Type == I4BWidgetType.BINARY;
            p_enum.Visible = hasWidget && widget.Type == I4BWidgetType.ENUMERATION;
            FillItemTables(widget);
            _loading = false;
        }

        /// <summary>
        /// Limits the value to the box's range: below Minimum gives Minimum, above Maximum gives
        /// Maximum.
        /// </summary>
        private static decimal Clamp(decimal value, NumericUpDown box)
        {
            return Math.Max(box.Minimum, Math.Min(box.Maximum, value));
        }

        /// <summary>
        /// Always empties both grids and the binary columns, then rebuilds only the grid for the
        /// widget's type. The binary rows are built for the column count, so the columns go in
        /// first.
        /// </summary>
        private void FillItemTables(I4BWidget widget)
        {
            dgv_binary.Rows.Clear();
            dgv_binary.Columns.Clear();
            dgv_enum.Rows.Clear();
            if (widget == null)
            {
                return;
            }
            if (widget.Type == I4BWidgetType.BINARY)
            {
                dgv_binary.Columns.AddRange(widget.GetBinaryTableColumns().ToArray());
                dgv_binary.Rows.AddRange(widget.GetBinaryTableRows(dgv_binary.Columns.Count).ToArray());
            }
            else if (widget.Type == I4BWidgetType.ENUMERATION)
            {
                dgv_enum.Rows.AddRange(widget.GetNumericTableRows().ToArray());
            }
        }

        /// <summary>
        /// Ignored while the list is being rebuilt, because FillWidgetList shows the widget itself.
        /// </summary>
        private void lb_widgets_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_loading)
            {
                ShowWidget();
            }
        }

        /// <summary>
        /// The new widget goes last, with Index equal to its position, a free "Widget n" name and
        /// -1 in ExternalID and ConversionID. The event carries the selected device index.
        /// </summary>
        private void b_addWidget_Click(object sender, EventArgs e)
        {
            I4BDevice device = SelectedDevice;
            if (device == null)
            {
                return;
            }
            I4BWidget widget = new I4BWidget()
            {
                Index = device.Widgets.Count,
                Name = GetFirstFreeName(device.Widgets.Select(x => x.Name), "Widget"),
                Enabled = true,
                ExternalID = -1,
                ConversionID = -1
            };
            device.Widgets.Add(widget);
            AddWidget?.Invoke(widget, new MyEventArgs(SelectedDeviceIndex));
            FillWidgetList(device.Widgets.Count - 1);
        }

        /// <summary>
        /// Asks for confirmation first; any answer but Yes leaves everything unchanged. Afterwards
        /// the widget now at the same position is selected, or else the last one, or none when the
        /// list is empty.
        /// </summary>
        private void b_deleteWidget_Click(object sender, EventArgs e)
        {
            I4BDevice device = SelectedDevice;
            int widgetIndex = SelectedWidgetIndex;
            if (device == null || widgetIndex < 0)
            {
                return;
            }
            if (MetroMessageBox.Show(this, Resources.message_deleteWidget, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            device.RemoveWidget(widgetIndex);
            RemoveWidget?.Invoke(this, new MyEventArgs(SelectedDeviceIndex, widgetIndex));
            FillWidgetList(Math.Min(widgetIndex, device.Widgets.Count - 1));
        }

        private void b_widgetClone_Click(object sender, EventArgs e)
        {
            I4BDevice device = SelectedDevice;
            I4BWidget selected = SelectedWidget;
            if (device == null || selected == null)
            {
                return;
            }
            // This method does not set the clone's Index. The clone is added last and then
            // selected.
            I4BWidget clone = JalvirixI4B.CloneWidget(selected, device.Widgets);
            device.Widgets.Add(clone);
            CloneWidget?.Invoke(clone, new MyEventArgs(SelectedDeviceIndex, true));
            FillWidgetList(device.Widgets.Count - 1);
        }

        private void b_widgetUp_Click(object sender, EventArgs e)
        {
            MoveWidget(SelectedWidgetIndex, SelectedWidgetIndex - 1);
        }

        private void b_widgetDown_Click(object sender, EventArgs e)
        {
            MoveWidget(SelectedWidgetIndex, SelectedWidgetIndex + 1);
        }

        /// <summary>
        /// Same bounds check and full renumbering as MoveDevice, within the selected device's
        /// widgets.
        /// </summary>
        private void MoveWidget(int oldIndex, int newIndex)
        {
            I4BDevice device = SelectedDevice;
            if (device == null || oldIndex < 0 || newIndex < 0 || newIndex >= device.Widgets.Count)
            {
                return;
            }
            I4BWidget widget = device.Widgets[oldIndex];
            device.Widgets.RemoveAt(oldIndex);
            device.Widgets.Insert(newIndex, widget);
            for (int i = 0; i < device.Widgets.Count; i++)
            {
                device.Widgets[i].Index = i;
            }
            ChangeWidgetIndexCallback?.Invoke(oldIndex, new MyEventArgs(newIndex, SelectedDeviceIndex));
            FillWidgetList(newIndex);
        }

        /// <summary>
        /// Builds the edited widget from the editors, stores it and reports it. A change of type,
        /// access or bit count rebuilds the item tables.
        /// </summary>
        private void WidgetEditor_Changed(object sender, EventArgs e)
        {
            I4BWidget selected = SelectedWidget;
            if (_loading || selected == null)
            {
                return;
            }
            // Type and category fall back to the first enum value when their combo has no
            // selection.
            I4BWidget modified = new I4BWidget(selected)
            {
                Name = tb_widgetName.Text,
                Enabled = cb_widgetEnabled.Checked,
                Type = (I4BWidgetType)Math.Max(cb_widgetType.SelectedIndex, 0),
                Category = (I4BWidgetCategory)Math.Max(cb_widgetCategory.SelectedIndex, 0)
            };
            // Access falls back to the first enum value the same way.
            I4BWidgetRWMode newMode = (I4BWidgetRWMode)Math.Max(cb_widgetRWMode.SelectedIndex, 0);
            if (newMode != modified.RWMode)
            {
                // Same width: the bit lists are only brought in line with the new access.
                modified.RWMode = newMode;
                modified.BinaryConfig.UpdateNumOfBits(modified.BinaryConfig.NumOfBits, newMode);
            }
            // Compared after the access update, so a new width is applied with the new access. For
            // example, going from 8 bits to 16 calls UpdateNumOfBits(16, newMode).
            if ((int)nb_widgetBinBitsNum.Value != modified.BinaryConfig.NumOfBits)
            {
                modified.BinaryConfig.UpdateNumOfBits((int)nb_widgetBinBitsNum.Value, newMode);
            }
            modified.AnalogConfig.MinValue = nb_widgetNumMin.Value;
            modified.AnalogConfig.MaxValue = nb_widgetNumMax.Value;
            modified.AnalogConfig.Step = nb_widgetNumStep.Value;
            modified.AnalogConfig.DefaultValue = nb_widgetNumDef.Value;
            // -1 means no unit is chosen, so the previous units stay.
            if (cb_widgetNumUnits.SelectedIndex >= 0)
            {
                modified.AnalogConfig.Units = new I4BAnalogUnits(_units[cb_widgetNumUnits.SelectedIndex]);
            }
            StoreWidget(modified);
        }

        /// <summary>
        /// Callers must have checked that a widget is selected, since the device and index are used
        /// here without a check. Writing the list text under _loading keeps it from acting as a new
        /// selection. ShowWidget then refreshes the editors, the visible panel and the item tables
        /// from the stored widget.
        /// </summary>
        private void StoreWidget(I4BWidget modified)
        {
            I4BDevice device = SelectedDevice;
            int widgetIndex = SelectedWidgetIndex;
            device.Widgets[widgetIndex] = modified;
            _loading = true;
            lb_widgets.Items[widgetIndex] = modified.Name;
            _loading = false;
            ModifyWidget?.Invoke(modified, new MyEventArgs(SelectedDeviceIndex, widgetIndex, true));
            ShowWidget();
        }

        /// <summary>
        /// Each item button works on a new I4BWidget built from the selected one and goes through
        /// StoreWidget, so the change is raised and the grid rebuilt like any other edit.
        /// </summary>
        private void b_addBinaryItem_Click(object sender, EventArgs e)
        {
            I4BWidget selected = SelectedWidget;
            if (selected == null)
            {
                return;
            }
            I4BWidget modified = new I4BWidget(selected);
            modified.BinaryConfig.AddNewItem(modified.RWMode);
            StoreWidget(modified);
        }

        /// <summary>
        /// Needs at least one selected row; all selected rows go to DeleteItems.
        /// </summary>
        private void b_deleteBinaryItem_Click(object sender, EventArgs e)
        {
            I4BWidget selected = SelectedWidget;
            if (selected == null || dgv_binary.SelectedRows.Count == 0)
            {
                return;
            }
            I4BWidget modified = new I4BWidget(selected);
            modified.BinaryConfig.DeleteItems(dgv_binary.SelectedRows);
            StoreWidget(modified);
        }

        private void b_addEnumItem_Click(object sender, EventArgs e)
        {
            I4BWidget selected = SelectedWidget;
            if (selected == null)
            {
                return;
            }
            I4BWidget modified = new I4BWidget(selected);
            modified.EnumConfig.AddNewItem();
            StoreWidget(modified);
        }

        private void b_deleteEnumItem_Click(object sender, EventArgs e)
        {
            I4BWidget selected = SelectedWidget;
            if (selected == null || dgv_enum.SelectedRows.Count == 0)
            {
                return;
            }
            I4BWidget modified = new I4BWidget(selected);
            modified.EnumConfig.DeleteItems(dgv_enum.SelectedRows);
            StoreWidget(modified);
        }

        /// <summary>
        /// Setting e.Cancel keeps the edit open in the cell until ValidateBinaryItem accepts the
        /// value.
        /// </summary>
        private void dgv_binary_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            I4BWidget selected = SelectedWidget;
            if (_loading || selected == null || e.FormattedValue == null)
            {
                return;
            }
            e.Cancel = !selected.ValidateBinaryItem(e, e.FormattedValue, dgv_binary.Columns.Count);
        }

        /// <summary>
        /// Same rule for enumeration cells, checked by ValidateEnumeratedItem.
        /// </summary>
        private void dgv_enum_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            I4BWidget selected = SelectedWidget;
            if (_loading || selected == null || e.FormattedValue == null)
            {
                return;
            }
            e.Cancel = !selected.ValidateEnumeratedItem(e, e.FormattedValue);
        }

        /// <summary>
        /// Row -1 is the header row, which holds no item. StoreWidget is posted with BeginInvoke,
        /// so the grid it clears and refills is not the one still raising this event; the rebuild
        /// runs once this handler has returned.
        /// </summary>
        private void dgv_binary_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            I4BWidget selected = SelectedWidget;
            if (_loading || selected == null || e.RowIndex < 0)
            {
                return;
            }
            I4BWidget modified = new I4BWidget(selected);
            bool needRefresh;
            modified.SaveBinaryItem(e, dgv_binary.Rows[e.RowIndex].Cells[e.ColumnIndex].Value, out needRefresh);
            BeginInvoke(new Action(() => StoreWidget(modified)));
        }

        /// <summary>
        /// Takes the same path as dgv_binary_CellValueChanged, for enumeration items.
        /// </summary>
        private void dgv_enum_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            I4BWidget selected = SelectedWidget;
            if (_loading || selected == null || e.RowIndex < 0)
            {
                return;
            }
            I4BWidget modified = new I4BWidget(selected);
            bool needRefresh;
            modified.SaveEnumeratedItem(e, dgv_enum.Rows[e.RowIndex].Cells[e.ColumnIndex].Value, out needRefresh);
            BeginInvoke(new Action(() => StoreWidget(modified)));
        }

        /// <summary>
        /// Check boxes commit at once, so their change is saved without leaving the cell.
        /// </summary>
        private void ItemTable_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Handles both grids, so the grid comes from sender. CommitEdit raises
            // CellValueChanged for the check box right away; other cell types commit when the cell
            // is left.
            DataGridView grid = (DataGridView)sender;
            if (grid.IsCurrentCellDirty && grid.CurrentCell is DataGridViewCheckBoxCell)
            {
                grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        #endregion

        /// <summary>
        /// First "baseName n" (n from 0) that no existing name uses.
        /// </summary>
        private static string GetFirstFreeName(IEnumerable<string> names, string baseName)
        {
            // Example: with "Widget 0" and "Widget 1" in use, the index stops at 2 and the result
            // is "Widget 2"; an empty list gives "Widget 0". Matching is exact and case-sensitive.
            List<string> used = names.ToList();
            int index = 0;
            while (used.Contains(baseName + " " + index))
            {
                index++;
            }
            return baseName + " " + index;
        }
    }
}
