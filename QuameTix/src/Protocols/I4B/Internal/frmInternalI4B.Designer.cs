using System.Drawing;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Components;

namespace QuameTix.Protocols.I4B.Internal
{
    partial class frmInternalI4B
    {
        protected internal System.ComponentModel.IContainer components = null;
        protected internal MetroToolTip tt_i4b;
        protected internal JalvirixLabel l_title;
        protected internal JalvirixLabel l_serverName;
        protected internal JalvirixLabel l_hubPrefix;
        public JalvirixTextBox tb_serverName;
        public JalvirixTextBox tb_hubPrefix;
        protected internal JalvirixButton b_checkCloudConnection;

        protected internal JalvirixLabel l_devices;
        protected internal ListBox lb_devices;
        protected internal JalvirixButton b_addDevice;
        protected internal JalvirixButton b_deviceDelete;
        protected internal JalvirixButton b_deviceClone;
        protected internal JalvirixButton b_deviceUp;
        protected internal JalvirixButton b_deviceDown;
        protected internal Panel p_device;
        protected internal JalvirixLabel l_deviceName;
        protected internal JalvirixTextBox tb_deviceName;
        protected internal JalvirixCheckBox cb_deviceEnabled;

        protected internal JalvirixLabel l_widgets;
        protected internal ListBox lb_widgets;
        protected internal JalvirixButton b_addWidget;
        protected internal JalvirixButton b_deleteWidget;
        protected internal JalvirixButton b_widgetClone;
        protected internal JalvirixButton b_widgetUp;
        protected internal JalvirixButton b_widgetDown;

        protected internal Panel p_widget;
        protected internal JalvirixLabel l_widgetName;
        protected internal JalvirixTextBox tb_widgetName;
        protected internal JalvirixCheckBox cb_widgetEnabled;
        protected internal JalvirixLabel l_widgetType;
        protected internal ComboBoxEx cb_widgetType;
        protected internal JalvirixLabel l_widgetRWMode;
        protected internal ComboBoxEx cb_widgetRWMode;
        protected internal JalvirixLabel l_widgetCategory;
        protected internal ComboBoxEx cb_widgetCategory;

        protected internal Panel p_analog;
        protected internal JalvirixLabel l_widgetNumMin;
        protected internal NumericBoxEx nb_widgetNumMin;
        protected internal JalvirixLabel l_widgetNumMax;
        protected internal NumericBoxEx nb_widgetNumMax;
        protected internal JalvirixLabel l_widgetNumStep;
        protected internal NumericBoxEx nb_widgetNumStep;
        protected internal JalvirixLabel l_widgetNumDef;
        protected internal NumericBoxEx nb_widgetNumDef;
        protected internal JalvirixLabel l_widgetNumUnits;
        protected internal ComboBoxEx cb_widgetNumUnits;

        protected internal Panel p_binary;
        protected internal JalvirixLabel l_widgetBinBitsNum;
        protected internal NumericBoxEx nb_widgetBinBitsNum;
        protected internal DataGridView dgv_binary;
        protected internal JalvirixButton b_addBinaryItem;
        protected internal JalvirixButton b_deleteBinaryItem;

        protected internal Panel p_enum;
        protected internal DataGridView dgv_enum;
        protected internal DataGridViewTextBoxColumn ch_enumText;
        protected internal DataGridViewTextBoxColumn ch_enumValue;
        protected internal DataGridViewCheckBoxColumn ch_enumDefault;
        protected internal DataGridViewCheckBoxColumn ch_enumDisableW;
        protected internal JalvirixButton b_addEnumItem;
        protected internal JalvirixButton b_deleteEnumItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private static JalvirixLabel NewLabel(string name, string text, int x, int y)
        {
            return new JalvirixLabel()
            {
                AutoSize = true,
                ForeColor = Color.Black,
                JalvirixStyle = JalvirixLabelStyle.Small,
                Location = new Point(x, y),
                Name = name,
                Text = text
            };
        }

        private static JalvirixButton NewButton(string name, string text, int x, int y, int width = 75)
        {
            return new JalvirixButton()
            {
                JalvirixStyle = JalvirixButtonStyle.OEM,
                Location = new Point(x, y),
                Name = name,
                Size = new Size(width, 25),
                Text = text
            };
        }

        private static NumericBoxEx NewNumericBox(string name, int x, int y, decimal minimum, decimal maximum, int decimals)
        {
            return new NumericBoxEx()
            {
                JalvirixStyle = JalvirixNumericBoxStyle.OEM,
                Location = new Point(x, y),
                Name = name,
                Size = new Size(100, 23),
                Minimum = minimum,
                Maximum = maximum,
                DecimalPlaces = decimals
            };
        }

        private static ComboBoxEx NewCombo(string name, int x, int y, int width = 150)
        {
            return new ComboBoxEx()
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Location = new Point(x, y),
                Name = name,
                Size = new Size(width, 23)
            };
        }

        private static DataGridView NewItemTable(string name)
        {
            return new DataGridView()
            {
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                BackgroundColor = Color.White,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize,
                Location = new Point(0, 35),
                Name = name,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                Size = new Size(440, 160)
            };
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tt_i4b = new MetroToolTip();
            this.SuspendLayout();
            // 
            // tt_i4b
            // 
            this.tt_i4b.Style = MetroColorStyle.Teal;
            this.tt_i4b.StyleManager = null;
            this.tt_i4b.Theme = MetroThemeStyle.Light;
            // 
            // server
            // 
            this.l_title = new JalvirixLabel()
            {
                AutoSize = true,
                ForeColor = Color.DimGray,
                JalvirixStyle = JalvirixLabelStyle.Title,
                Location = new Point(10, 10),
                Name = "l_title",
                Text = _isAiConnect ? "AiConnect" : "ST Cloud"
            };
            this.l_serverName = NewLabel("l_serverName", "Server name", 10, 45);
            this.tb_serverName = new JalvirixTextBox()
            {
                JalvirixStyle = JalvirixTextBoxStyle.OEM,
                Location = new Point(110, 42),
                Name = "tb_serverName",
                Size = new Size(180, 23)
            };
            this.tb_serverName.Validated += new System.EventHandler(this.tb_serverName_Validated);
            this.l_hubPrefix = NewLabel("l_hubPrefix", "Hub prefix", 310, 45);
            this.tb_hubPrefix = new JalvirixTextBox()
            {
                JalvirixStyle = JalvirixTextBoxStyle.OEM,
                Location = new Point(390, 42),
                Name = "tb_hubPrefix",
                Size = new Size(120, 23)
            };
            this.tb_hubPrefix.Validated += new System.EventHandler(this.tb_hubPrefix_Validated);
            this.b_checkCloudConnection = NewButton("b_checkCloudConnection", "Check connection", 530, 41, 130);
            this.b_checkCloudConnection.Enabled = false;
            this.b_checkCloudConnection.Click += new System.EventHandler(this.b_checkCloudConnection_Click);
            // 
            // devices
            // 
            this.l_devices = NewLabel("l_devices", "Devices", 10, 80);
            this.lb_devices = new ListBox()
            {
                IntegralHeight = false,
                Location = new Point(10, 100),
                Name = "lb_devices",
                Size = new Size(180, 200)
            };
            this.lb_devices.SelectedIndexChanged += new System.EventHandler(this.lb_devices_SelectedIndexChanged);
            this.b_addDevice = NewButton("b_addDevice", "Add", 10, 305, 55);
            this.b_addDevice.Click += new System.EventHandler(this.b_addDevice_Click);
            this.b_deviceDelete = NewButton("b_deviceDelete", "Delete", 70, 305, 55);
            this.b_deviceDelete.Click += new System.EventHandler(this.b_deviceDelete_Click);
            this.b_deviceClone = NewButton("b_deviceClone", "Clone", 130, 305, 60);
            this.b_deviceClone.Click += new System.EventHandler(this.b_deviceClone_Click);
            this.b_deviceUp = NewButton("b_deviceUp", "Up", 10, 335, 55);
            this.b_deviceUp.Click += new System.EventHandler(this.b_deviceUp_Click);
            this.b_deviceDown = NewButton("b_deviceDown", "Down", 70, 335, 55);
            this.b_deviceDown.Click += new System.EventHandler(this.b_deviceDown_Click);
            this.p_device = new Panel() { Location = new Point(10, 370), Name = "p_device", Size = new Size(180, 80) };
            this.l_deviceName = NewLabel("l_deviceName", "Name", 0, 5);
            this.tb_deviceName = new JalvirixTextBox()
            {
                JalvirixStyle = JalvirixTextBoxStyle.OEM,
                Location = new Point(0, 25),
                Name = "tb_deviceName",
                Size = new Size(180, 23)
            };
            this.tb_deviceName.Validated += new System.EventHandler(this.DeviceEditor_Validated);
            this.cb_deviceEnabled = new JalvirixCheckBox()
            {
                JalvirixStyle = JalvirixCheckboxStyle.OEM,
                Location = new Point(0, 55),
                Name = "cb_deviceEnabled",
                Size = new Size(180, 20),
                Text = "Enabled"
            };
            this.cb_deviceEnabled.CheckedChanged += new System.EventHandler(this.DeviceEditor_Validated);
            this.p_device.Controls.Add(this.l_deviceName);
            this.p_device.Controls.Add(this.tb_deviceName);
            this.p_device.Controls.Add(this.cb_deviceEnabled);
            // 
            // widgets
            // 
            this.l_widgets = NewLabel("l_widgets", "Widgets", 210, 80);
            this.lb_widgets = new ListBox()
            {
                IntegralHeight = false,
                Location = new Point(210, 100),
                Name = "lb_widgets",
                Size = new Size(180, 200)
            };
            this.lb_widgets.SelectedIndexChanged += new System.EventHandler(this.lb_widgets_SelectedIndexChanged);
            this.b_addWidget = NewButton("b_addWidget", "Add", 210, 305, 55);
            this.b_addWidget.Click += new System.EventHandler(this.b_addWidget_Click);
            this.b_deleteWidget = NewButton("b_deleteWidget", "Delete", 270, 305, 55);
            this.b_deleteWidget.Click += new System.EventHandler(this.b_deleteWidget_Click);
            this.b_widgetClone = NewButton("b_widgetClone", "Clone", 330, 305, 60);
            this.b_widgetClone.Click += new System.EventHandler(this.b_widgetClone_Click);
            this.b_widgetUp = NewButton("b_widgetUp", "Up", 210, 335, 55);
            this.b_widgetUp.Click += new System.EventHandler(this.b_widgetUp_Click);
            this.b_widgetDown = NewButton("b_widgetDown", "Down", 270, 335, 55);
            this.b_widgetDown.Click += new System.EventHandler(this.b_widgetDown_Click);
            // 
            // widget editor
            // 
            this.p_widget = new Panel() { Location = new Point(410, 80), Name = "p_widget", Size = new Size(450, 400) };
            this.l_widgetName = NewLabel("l_widgetName", "Name", 0, 5);
            this.tb_widgetName = new JalvirixTextBox()
            {
                JalvirixStyle = JalvirixTextBoxStyle.OEM,
                Location = new Point(90, 2),
                Name = "tb_widgetName",
                Size = new Size(200, 23)
            };
            this.tb_widgetName.Validated += new System.EventHandler(this.WidgetEditor_Changed);
            this.cb_widgetEnabled = new JalvirixCheckBox()
            {
                JalvirixStyle = JalvirixCheckboxStyle.OEM,
                Location = new Point(310, 4),
                Name = "cb_widgetEnabled",
                Size = new Size(120, 20),
                Text = "Enabled"
            };
            this.cb_widgetEnabled.CheckedChanged += new System.EventHandler(this.WidgetEditor_Changed);
            this.l_widgetType = NewLabel("l_widgetType", "Type", 0, 35);
            this.cb_widgetType = NewCombo("cb_widgetType", 90, 32);
            this.cb_widgetType.SelectedIndexChanged += new System.EventHandler(this.WidgetEditor_Changed);
            this.l_widgetRWMode = NewLabel("l_widgetRWMode", "R/W", 0, 65);
            this.cb_widgetRWMode = NewCombo("cb_widgetRWMode", 90, 62);
            this.cb_widgetRWMode.SelectedIndexChanged += new System.EventHandler(this.WidgetEditor_Changed);
            this.l_widgetCategory = NewLabel("l_widgetCategory", "Category", 0, 95);
            this.cb_widgetCategory = NewCombo("cb_widgetCategory", 90, 92);
            this.cb_widgetCategory.SelectedIndexChanged += new System.EventHandler(this.WidgetEditor_Changed);
            // 
            // p_analog
            // 
            this.p_analog = new Panel() { Location = new Point(0, 130), Name = "p_analog", Size = new Size(450, 170) };
            this.l_widgetNumMin = NewLabel("l_widgetNumMin", "Minimum", 0, 5);
            this.nb_widgetNumMin = NewNumericBox("nb_widgetNumMin", 90, 2, -1000000m, 1000000m, 2);
            this.nb_widgetNumMin.Validated += new System.EventHandler(this.WidgetEditor_Changed);
            this.l_widgetNumMax = NewLabel("l_widgetNumMax", "Maximum", 0, 35);
            this.nb_widgetNumMax = NewNumericBox("nb_widgetNumMax", 90, 32, -1000000m, 1000000m, 2);
            this.nb_widgetNumMax.Validated += new System.EventHandler(this.WidgetEditor_Changed);
            this.l_widgetNumStep = NewLabel("l_widgetNumStep", "Step", 0, 65);
            this.nb_widgetNumStep = NewNumericBox("nb_widgetNumStep", 90, 62, 0m, 1000000m, 2);
            this.nb_widgetNumStep.Validated += new System.EventHandler(this.WidgetEditor_Changed);
            this.l_widgetNumDef = NewLabel("l_widgetNumDef", "Default", 0, 95);
            this.nb_widgetNumDef = NewNumericBox("nb_widgetNumDef", 90, 92, -1000000m, 1000000m, 2);
            this.nb_widgetNumDef.Validated += new System.EventHandler(this.WidgetEditor_Changed);
            this.l_widgetNumUnits = NewLabel("l_widgetNumUnits", "Units", 0, 125);
            this.cb_widgetNumUnits = NewCombo("cb_widgetNumUnits", 90, 122, 300);
            this.cb_widgetNumUnits.SelectedIndexChanged += new System.EventHandler(this.WidgetEditor_Changed);
            this.p_analog.Controls.AddRange(new Control[] { this.l_widgetNumMin, this.nb_widgetNumMin, this.l_widgetNumMax, this.nb_widgetNumMax,
                this.l_widgetNumStep, this.nb_widgetNumStep, this.l_widgetNumDef, this.nb_widgetNumDef, this.l_widgetNumUnits, this.cb_widgetNumUnits });
            // 
            // p_binary
            // 
            this.p_binary = new Panel() { Location = new Point(0, 130), Name = "p_binary", Size = new Size(450, 240) };
            this.l_widgetBinBitsNum = NewLabel("l_widgetBinBitsNum", "Bits", 0, 5);
            this.nb_widgetBinBitsNum = NewNumericBox("nb_widgetBinBitsNum", 90, 2, 0m, 8m, 0);
            this.nb_widgetBinBitsNum.Validated += new System.EventHandler(this.WidgetEditor_Changed);
            this.dgv_binary = NewItemTable("dgv_binary");
            this.dgv_binary.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgv_binary_CellValidating);
            this.dgv_binary.CellValueChanged += new DataGridViewCellEventHandler(this.dgv_binary_CellValueChanged);
            this.dgv_binary.CurrentCellDirtyStateChanged += new System.EventHandler(this.ItemTable_CurrentCellDirtyStateChanged);
            this.b_addBinaryItem = NewButton("b_addBinaryItem", "Add item", 0, 205, 90);
            this.b_addBinaryItem.Click += new System.EventHandler(this.b_addBinaryItem_Click);
            this.b_deleteBinaryItem = NewButton("b_deleteBinaryItem", "Delete item", 95, 205, 90);
            this.b_deleteBinaryItem.Click += new System.EventHandler(this.b_deleteBinaryItem_Click);
            this.p_binary.Controls.AddRange(new Control[] { this.l_widgetBinBitsNum, this.nb_widgetBinBitsNum, this.dgv_binary, this.b_addBinaryItem, this.b_deleteBinaryItem });
            // 
            // p_enum
            // 
            this.p_enum = new Panel() { Location = new Point(0, 130), Name = "p_enum", Size = new Size(450, 240) };
            this.dgv_enum = NewItemTable("dgv_enum");
            this.ch_enumText = new DataGridViewTextBoxColumn() { Name = "ch_enumText", HeaderText = "Text", Width = 180, SortMode = DataGridViewColumnSortMode.NotSortable };
            this.ch_enumValue = new DataGridViewTextBoxColumn() { Name = "ch_enumValue", HeaderText = "Value", Width = 80, SortMode = DataGridViewColumnSortMode.NotSortable };
            this.ch_enumDefault = new DataGridViewCheckBoxColumn() { Name = "ch_enumDefault", HeaderText = "Init Value", Width = 80, SortMode = DataGridViewColumnSortMode.NotSortable };
            this.ch_enumDisableW = new DataGridViewCheckBoxColumn() { Name = "ch_enumDisableW", HeaderText = "Disable W", Width = 80, SortMode = DataGridViewColumnSortMode.NotSortable };
            this.dgv_enum.Columns.AddRange(new DataGridViewColumn[] { this.ch_enumText, this.ch_enumValue, this.ch_enumDefault, this.ch_enumDisableW });
            this.dgv_enum.Location = new Point(0, 0);
            this.dgv_enum.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgv_enum_CellValidating);
            this.dgv_enum.CellValueChanged += new DataGridViewCellEventHandler(this.dgv_enum_CellValueChanged);
            this.dgv_enum.CurrentCellDirtyStateChanged += new System.EventHandler(this.ItemTable_CurrentCellDirtyStateChanged);
            this.b_addEnumItem = NewButton("b_addEnumItem", "Add item", 0, 170, 90);
            this.b_addEnumItem.Click += new System.EventHandler(this.b_addEnumItem_Click);
            this.b_deleteEnumItem = NewButton("b_deleteEnumItem", "Delete item", 95, 170, 90);
            this.b_deleteEnumItem.Click += new System.EventHandler(this.b_deleteEnumItem_Click);
            this.p_enum.Controls.AddRange(new Control[] { this.dgv_enum, this.b_addEnumItem, this.b_deleteEnumItem });

            this.p_widget.Controls.AddRange(new Control[] { this.l_widgetName, this.tb_widgetName, this.cb_widgetEnabled, this.l_widgetType, this.cb_widgetType,
                this.l_widgetRWMode, this.cb_widgetRWMode, this.l_widgetCategory, this.cb_widgetCategory, this.p_analog, this.p_binary, this.p_enum });
            // 
            // frmInternalI4B
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.ClientSize = new Size(880, 500);
            this.Controls.AddRange(new Control[] { this.l_title, this.l_serverName, this.tb_serverName, this.l_hubPrefix, this.tb_hubPrefix, this.b_checkCloudConnection,
                this.l_devices, this.lb_devices, this.b_addDevice, this.b_deviceDelete, this.b_deviceClone, this.b_deviceUp, this.b_deviceDown, this.p_device,
                this.l_widgets, this.lb_widgets, this.b_addWidget, this.b_deleteWidget, this.b_widgetClone, this.b_widgetUp, this.b_widgetDown, this.p_widget });
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmInternalI4B";
            this.Load += new System.EventHandler(this.frmInternalI4B_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
