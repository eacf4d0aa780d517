using QuameTix.Properties;

namespace QuameTix.Protocols.MBUS.External
{
    partial class frmExternalMbus
    {
        /// <summary>
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExternalMbus));
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tt_mbus = new MetroFramework.Components.MetroToolTip();
            this.p_advanced = new System.Windows.Forms.Panel();
            this.p_resetSubcode = new System.Windows.Forms.Panel();
            this.cb_appResetSubcode = new QuameTix.ComboBoxEx();
            this.cb_resetSubcode = new QuameTix.JalvirixCheckBox();
            this.metroLabel1 = new QuameTix.JalvirixLabel();
            this.label2 = new QuameTix.JalvirixLabel();
            this.cb_resetOnStart = new QuameTix.JalvirixCheckBox();
            this.b_advParams = new QuameTix.JalvirixButton();
            this.label10 = new QuameTix.JalvirixLabel();
            this.label22 = new QuameTix.JalvirixLabel();
            this.label6 = new QuameTix.JalvirixLabel();
            this.nb_pollPeriod = new QuameTix.NumericBoxEx();
            this.label7 = new QuameTix.JalvirixLabel();
            this.p_devDeleteMultiple = new System.Windows.Forms.Panel();
            this.b_deviceDeleteMultiple = new QuameTix.JalvirixButton();
            this.label31 = new QuameTix.JalvirixLabel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.metroLabel6 = new QuameTix.JalvirixLabel();
            this.label27 = new QuameTix.JalvirixLabel();
            this.b_scanDevices = new QuameTix.JalvirixButton();
            this.p_addDevice = new QuameTix.CustomPanel();
            this.metroLabel3 = new QuameTix.JalvirixLabel();
            this.label24 = new QuameTix.JalvirixLabel();
            this.b_templateMBUS = new QuameTix.JalvirixButton();
            this.b_addDevice = new QuameTix.JalvirixButton();
            this.cb_contPolling = new QuameTix.JalvirixCheckBox();
            this.nb_devToAdd = new QuameTix.NumericBoxEx();
            this.label9 = new QuameTix.JalvirixLabel();
            this.label20 = new QuameTix.JalvirixLabel();
            this.label8 = new QuameTix.JalvirixLabel();
            this.cb_baudrate = new QuameTix.ComboBoxEx();
            this.cb_readOnStart = new QuameTix.JalvirixCheckBox();
            this.label11 = new QuameTix.JalvirixLabel();
            this.cb_advancedConfig = new QuameTix.JalvirixCheckBox();
            this.p_device = new QuameTix.CustomPanel();
            this.b_devClone = new QuameTix.JalvirixButton();
            this.metroLabel5 = new QuameTix.JalvirixLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.metroLabel2 = new QuameTix.JalvirixLabel();
            this.b_deviceDelete = new QuameTix.JalvirixButton();
            this.metroLabel4 = new QuameTix.JalvirixLabel();
            this.b_devExportTemplate = new QuameTix.JalvirixButton();
            this.tb_devIdentifier = new QuameTix.JalvirixTextBox();
            this.nb_devMedia = new QuameTix.NumericBoxEx();
            this.nb_devVersion = new QuameTix.NumericBoxEx();
            this.cb_disableMedium = new QuameTix.JalvirixCheckBox();
            this.cb_disableVersion = new QuameTix.JalvirixCheckBox();
            this.cb_disableMan = new QuameTix.JalvirixCheckBox();
            this.label26 = new QuameTix.JalvirixLabel();
            this.label19 = new QuameTix.JalvirixLabel();
            this.tb_devManufacturer = new QuameTix.JalvirixTextBox();
            this.nb_deviceAddress = new QuameTix.NumericBoxEx();
            this.label18 = new QuameTix.JalvirixLabel();
            this.label21 = new QuameTix.JalvirixLabel();
            this.rb_devSecondary = new QuameTix.JalvirixRadioButton();
            this.label17 = new QuameTix.JalvirixLabel();
            this.rb_devPrimary = new QuameTix.JalvirixRadioButton();
            this.label16 = new QuameTix.JalvirixLabel();
            this.label15 = new QuameTix.JalvirixLabel();
            this.tb_deviceName = new QuameTix.JalvirixTextBox();
            this.tv_devices = new QuameTix.TriStateTreeView();
            this.p_advanced.SuspendLayout();
            this.p_resetSubcode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_pollPeriod)).BeginInit();
            this.p_devDeleteMultiple.SuspendLayout();
            this.panel5.SuspendLayout();
            this.p_addDevice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devToAdd)).BeginInit();
            this.p_device.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devMedia)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_deviceAddress)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // tt_mbus
            // 
            this.tt_mbus.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_mbus.StyleManager = null;
            this.tt_mbus.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // p_advanced
            // 
            this.p_advanced.Controls.Add(this.p_resetSubcode);
            this.p_advanced.Controls.Add(this.label2);
            this.p_advanced.Controls.Add(this.cb_resetOnStart);
            this.p_advanced.Controls.Add(this.b_advParams);
            this.p_advanced.Controls.Add(this.label10);
            this.p_advanced.Controls.Add(this.panel3);
            this.p_advanced.Controls.Add(this.label22);
            this.p_advanced.Controls.Add(this.label6);
            this.p_advanced.Controls.Add(this.nb_pollPeriod);
            this.p_advanced.Controls.Add(this.label7);
            resources.ApplyResources(this.p_advanced, "p_advanced");
            this.p_advanced.Name = "p_advanced";
            // 
            // p_resetSubcode
            // 
            this.p_resetSubcode.Controls.Add(this.cb_appResetSubcode);
            this.p_resetSubcode.Controls.Add(this.cb_resetSubcode);
            this.p_resetSubcode.Controls.Add(this.metroLabel1);
            resources.ApplyResources(this.p_resetSubcode, "p_resetSubcode");
            this.p_resetSubcode.Name = "p_resetSubcode";
            // 
            // cb_appResetSubcode
            // 
            this.cb_appResetSubcode.BackColor = System.Drawing.Color.White;
            this.cb_appResetSubcode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_appResetSubcode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_appResetSubcode, "cb_appResetSubcode");
            this.cb_appResetSubcode.FormattingEnabled = true;
            this.cb_appResetSubcode.GreyedBackColor = false;
            this.cb_appResetSubcode.Items.AddRange(new object[] {
            resources.GetString("cb_appResetSubcode.Items"),
            resources.GetString("cb_appResetSubcode.Items1"),
            resources.GetString("cb_appResetSubcode.Items2"),
            resources.GetString("cb_appResetSubcode.Items3"),
            resources.GetString("cb_appResetSubcode.Items4"),
            resources.GetString("cb_appResetSubcode.Items5"),
            resources.GetString("cb_appResetSubcode.Items6"),
            resources.GetString("cb_appResetSubcode.Items7"),
            resources.GetString("cb_appResetSubcode.Items8"),
            resources.GetString("cb_appResetSubcode.Items9"),
            resources.GetString("cb_appResetSubcode.Items10"),
            resources.GetString("cb_appResetSubcode.Items11"),
            resources.GetString("cb_appResetSubcode.Items12")});
            this.cb_appResetSubcode.Name = "cb_appResetSubcode";
            this.cb_appResetSubcode.Validated += new System.EventHandler(this.control_Leave);
            // 
            // cb_resetSubcode
            // 
            resources.ApplyResources(this.cb_resetSubcode, "cb_resetSubcode");
            this.cb_resetSubcode.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_resetSubcode.Name = "cb_resetSubcode";
            this.cb_resetSubcode.CheckedChanged += new System.EventHandler(this.cb_resetSubcode_CheckedChanged);
            this.cb_resetSubcode.Validated += new System.EventHandler(this.control_Leave);
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.Black;
            this.metroLabel1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel1.Name = "metroLabel1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            // 
            // cb_resetOnStart
            // 
            resources.ApplyResources(this.cb_resetOnStart, "cb_resetOnStart");
            this.cb_resetOnStart.Checked = true;
            this.cb_resetOnStart.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_resetOnStart.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_resetOnStart.Name = "cb_resetOnStart";
            this.cb_resetOnStart.CheckedChanged += new System.EventHandler(this.cb_resetOnStart_CheckedChanged);
            this.cb_resetOnStart.Validated += new System.EventHandler(this.control_Leave);
            // 
            // b_advParams
            // 
            this.b_advParams.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_advParams.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_advParams, "b_advParams");
            this.b_advParams.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_advParams.Name = "b_advParams";
            this.b_advParams.UseVisualStyleBackColor = false;
            this.b_advParams.Click += new System.EventHandler(this.b_advParams_Click);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.ForeColor = System.Drawing.Color.DimGray;
            this.label22.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label22.Name = "label22";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // nb_pollPeriod
            // 
            resources.ApplyResources(this.nb_pollPeriod, "nb_pollPeriod");
            this.nb_pollPeriod.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_pollPeriod.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_pollPeriod.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_pollPeriod.Name = "nb_pollPeriod";
            this.nb_pollPeriod.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nb_pollPeriod.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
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
            this.b_deviceDeleteMultiple.Click += new System.EventHandler(this.b_deleteDevice_Click);
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.ForeColor = System.Drawing.Color.Black;
            this.label31.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label31.Name = "label31";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.panel7);
            this.panel5.Controls.Add(this.metroLabel6);
            this.panel5.Controls.Add(this.label27);
            this.panel5.Controls.Add(this.b_scanDevices);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // metroLabel6
            // 
            resources.ApplyResources(this.metroLabel6, "metroLabel6");
            this.metroLabel6.ForeColor = System.Drawing.Color.DimGray;
            this.metroLabel6.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.metroLabel6.Name = "metroLabel6";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.ForeColor = System.Drawing.Color.Black;
            this.label27.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label27.Name = "label27";
            // 
            // b_scanDevices
            // 
            this.b_scanDevices.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_scanDevices.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_scanDevices, "b_scanDevices");
            this.b_scanDevices.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_scanDevices.Name = "b_scanDevices";
            this.b_scanDevices.UseVisualStyleBackColor = false;
            this.b_scanDevices.Click += new System.EventHandler(this.b_scanDevices_Click);
            // 
            // p_addDevice
            // 
            this.p_addDevice.BorderColor = System.Drawing.Color.Transparent;
            this.p_addDevice.Controls.Add(this.metroLabel3);
            this.p_addDevice.Controls.Add(this.label24);
            this.p_addDevice.Controls.Add(this.b_templateMBUS);
            this.p_addDevice.Controls.Add(this.b_addDevice);
            this.p_addDevice.Controls.Add(this.cb_contPolling);
            this.p_addDevice.Controls.Add(this.nb_devToAdd);
            this.p_addDevice.Controls.Add(this.label9);
            this.p_addDevice.Controls.Add(this.label20);
            this.p_addDevice.Controls.Add(this.label8);
            this.p_addDevice.Controls.Add(this.cb_baudrate);
            this.p_addDevice.Controls.Add(this.cb_readOnStart);
            resources.ApplyResources(this.p_addDevice, "p_addDevice");
            this.p_addDevice.Name = "p_addDevice";
            // 
            // metroLabel3
            // 
            resources.ApplyResources(this.metroLabel3, "metroLabel3");
            this.metroLabel3.ForeColor = System.Drawing.Color.Black;
            this.metroLabel3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel3.Name = "metroLabel3";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.ForeColor = System.Drawing.Color.Black;
            this.label24.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label24.Name = "label24";
            // 
            // b_templateMBUS
            // 
            this.b_templateMBUS.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_templateMBUS.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_templateMBUS, "b_templateMBUS");
            this.b_templateMBUS.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_templateMBUS.Name = "b_templateMBUS";
            this.b_templateMBUS.UseVisualStyleBackColor = false;
            this.b_templateMBUS.Click += new System.EventHandler(this.b_templateMBUS_Click);
            // 
            // b_addDevice
            // 
            this.b_addDevice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_addDevice.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_addDevice, "b_addDevice");
            this.b_addDevice.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_addDevice.Name = "b_addDevice";
            this.b_addDevice.UseVisualStyleBackColor = false;
            this.b_addDevice.Click += new System.EventHandler(this.b_addDevice_Click);
            // 
            // cb_contPolling
            // 
            resources.ApplyResources(this.cb_contPolling, "cb_contPolling");
            this.cb_contPolling.Checked = true;
            this.cb_contPolling.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_contPolling.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_contPolling.Name = "cb_contPolling";
            this.cb_contPolling.Validated += new System.EventHandler(this.control_Leave);
            // 
            // nb_devToAdd
            // 
            resources.ApplyResources(this.nb_devToAdd, "nb_devToAdd");
            this.nb_devToAdd.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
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
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.ForeColor = System.Drawing.Color.Black;
            this.label20.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label20.Name = "label20";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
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
            resources.GetString("cb_baudrate.Items5")});
            this.cb_baudrate.Name = "cb_baudrate";
            this.cb_baudrate.Leave += new System.EventHandler(this.control_Leave);
            // 
            // cb_readOnStart
            // 
            resources.ApplyResources(this.cb_readOnStart, "cb_readOnStart");
            this.cb_readOnStart.Checked = true;
            this.cb_readOnStart.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_readOnStart.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_readOnStart.Name = "cb_readOnStart";
            this.cb_readOnStart.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.DimGray;
            this.label11.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label11.Name = "label11";
            // 
            // cb_advancedConfig
            // 
            resources.ApplyResources(this.cb_advancedConfig, "cb_advancedConfig");
            this.cb_advancedConfig.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_advancedConfig.Name = "cb_advancedConfig";
            this.cb_advancedConfig.CheckedChanged += new System.EventHandler(this.cb_advancedConfig_CheckedChanged);
            // 
            // p_device
            // 
            this.p_device.BorderColor = System.Drawing.Color.Transparent;
            this.p_device.Controls.Add(this.b_devClone);
            this.p_device.Controls.Add(this.metroLabel5);
            this.p_device.Controls.Add(this.panel4);
            this.p_device.Controls.Add(this.metroLabel2);
            this.p_device.Controls.Add(this.b_deviceDelete);
            this.p_device.Controls.Add(this.metroLabel4);
            this.p_device.Controls.Add(this.b_devExportTemplate);
            this.p_device.Controls.Add(this.tb_devIdentifier);
            this.p_device.Controls.Add(this.nb_devMedia);
            this.p_device.Controls.Add(this.nb_devVersion);
            this.p_device.Controls.Add(this.cb_disableMedium);
            this.p_device.Controls.Add(this.cb_disableVersion);
            this.p_device.Controls.Add(this.cb_disableMan);
            this.p_device.Controls.Add(this.label26);
            this.p_device.Controls.Add(this.label19);
            this.p_device.Controls.Add(this.tb_devManufacturer);
            this.p_device.Controls.Add(this.nb_deviceAddress);
            this.p_device.Controls.Add(this.label18);
            this.p_device.Controls.Add(this.label21);
            this.p_device.Controls.Add(this.rb_devSecondary);
            this.p_device.Controls.Add(this.label17);
            this.p_device.Controls.Add(this.rb_devPrimary);
            this.p_device.Controls.Add(this.label16);
            this.p_device.Controls.Add(this.label15);
            this.p_device.Controls.Add(this.tb_deviceName);
            resources.ApplyResources(this.p_device, "p_device");
            this.p_device.Name = "p_device";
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
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = System.Drawing.Color.Black;
            this.metroLabel2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel2.Name = "metroLabel2";
            // 
            // b_deviceDelete
            // 
            this.b_deviceDelete.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_deviceDelete.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_deviceDelete, "b_deviceDelete");
            this.b_deviceDelete.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_deviceDelete.Name = "b_deviceDelete";
            this.b_deviceDelete.UseVisualStyleBackColor = false;
            this.b_deviceDelete.Click += new System.EventHandler(this.b_deleteDevice_Click);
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
            // tb_devIdentifier
            // 
            resources.ApplyResources(this.tb_devIdentifier, "tb_devIdentifier");
            this.tb_devIdentifier.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_devIdentifier.JalvirixStyle = QuameTix.JalvirixTextBoxStyle.OEM;
            this.tb_devIdentifier.Name = "tb_devIdentifier";
            this.tb_devIdentifier.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateIdentifier);
            this.tb_devIdentifier.Validated += new System.EventHandler(this.UpdateNoRefresh);
            // 
            // nb_devMedia
            // 
            resources.ApplyResources(this.nb_devMedia, "nb_devMedia");
            this.nb_devMedia.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_devMedia.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_devMedia.Name = "nb_devMedia";
            this.nb_devMedia.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nb_devMedia.Validated += new System.EventHandler(this.UpdateNoRefresh);
            // 
            // nb_devVersion
            // 
            resources.ApplyResources(this.nb_devVersion, "nb_devVersion");
            this.nb_devVersion.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_devVersion.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_devVersion.Name = "nb_devVersion";
            this.nb_devVersion.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nb_devVersion.Validated += new System.EventHandler(this.UpdateNoRefresh);
            // 
            // cb_disableMedium
            // 
            resources.ApplyResources(this.cb_disableMedium, "cb_disableMedium");
            this.cb_disableMedium.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_disableMedium.Name = "cb_disableMedium";
            this.cb_disableMedium.CheckedChanged += new System.EventHandler(this.cb_disableMedium_CheckedChanged);
            this.cb_disableMedium.Validated += new System.EventHandler(this.UpdateNoRefresh);
            // 
            // cb_disableVersion
            // 
            resources.ApplyResources(this.cb_disableVersion, "cb_disableVersion");
            this.cb_disableVersion.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_disableVersion.Name = "cb_disableVersion";
            this.cb_disableVersion.CheckedChanged += new System.EventHandler(this.cb_disableVersion_CheckedChanged);
            this.cb_disableVersion.Validated += new System.EventHandler(this.UpdateNoRefresh);
            // 
            // cb_disableMan
            // 
            resources.ApplyResources(this.cb_disableMan, "cb_disableMan");
            this.cb_disableMan.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_disableMan.Name = "cb_disableMan";
            this.cb_disableMan.CheckedChanged += new System.EventHandler(this.cb_disableMan_CheckedChanged);
            this.cb_disableMan.Validated += new System.EventHandler(this.UpdateNoRefresh);
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.ForeColor = System.Drawing.Color.Black;
            this.label26.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label26.Name = "label26";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.ForeColor = System.Drawing.Color.Black;
            this.label19.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label19.Name = "label19";
            // 
            // tb_devManufacturer
            // 
            resources.ApplyResources(this.tb_devManufacturer, "tb_devManufacturer");
            this.tb_devManufacturer.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_devManufacturer.JalvirixStyle = QuameTix.JalvirixTextBoxStyle.OEM;
            this.tb_devManufacturer.Name = "tb_devManufacturer";
            this.tb_devManufacturer.Validating += new System.ComponentModel.CancelEventHandler(this.HexaValidation);
            this.tb_devManufacturer.Validated += new System.EventHandler(this.UpdateNoRefresh);
            // 
            // nb_deviceAddress
            // 
            resources.ApplyResources(this.nb_deviceAddress, "nb_deviceAddress");
            this.nb_deviceAddress.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_deviceAddress.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_deviceAddress.Name = "nb_deviceAddress";
            this.nb_deviceAddress.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nb_deviceAddress.Validated += new System.EventHandler(this.UpdateNoRefresh);
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.ForeColor = System.Drawing.Color.Black;
            this.label18.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label18.Name = "label18";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.ForeColor = System.Drawing.Color.Black;
            this.label21.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label21.Name = "label21";
            // 
            // rb_devSecondary
            // 
            resources.ApplyResources(this.rb_devSecondary, "rb_devSecondary");
            this.rb_devSecondary.ForeColor = System.Drawing.Color.Black;
            this.rb_devSecondary.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_devSecondary.Name = "rb_devSecondary";
            this.rb_devSecondary.CheckedChanged += new System.EventHandler(this.rb_devPrimary_CheckedChanged);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.ForeColor = System.Drawing.Color.Black;
            this.label17.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label17.Name = "label17";
            // 
            // rb_devPrimary
            // 
            resources.ApplyResources(this.rb_devPrimary, "rb_devPrimary");
            this.rb_devPrimary.ForeColor = System.Drawing.Color.Black;
            this.rb_devPrimary.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_devPrimary.Name = "rb_devPrimary";
            this.rb_devPrimary.CheckedChanged += new System.EventHandler(this.rb_devPrimary_CheckedChanged);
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
            // tb_deviceName
            // 
            resources.ApplyResources(this.tb_deviceName, "tb_deviceName");
            this.tb_deviceName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_deviceName.JalvirixStyle = QuameTix.JalvirixTextBoxStyle.OEM;
            this.tb_deviceName.Name = "tb_deviceName";
            this.tb_deviceName.Validated += new System.EventHandler(this.tb_deviceName_Validated);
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
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_devices.Nodes3"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tv_devices.Nodes4")))});
            this.tv_devices.SelectedNodes = ((System.Collections.Generic.List<System.Windows.Forms.TreeNode>)(resources.GetObject("tv_devices.SelectedNodes")));
            this.tv_devices.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tv_devices_AfterCheck);
            this.tv_devices.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tv_devices_DrawNode);
            this.tv_devices.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_devices_AfterSelect);
            this.tv_devices.Validating += new System.ComponentModel.CancelEventHandler(this.tv_devices_Validating);
            // 
            // frmExternalMbus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.p_devDeleteMultiple);
            this.Controls.Add(this.p_addDevice);
            this.Controls.Add(this.cb_advancedConfig);
            this.Controls.Add(this.p_advanced);
            this.Controls.Add(this.p_device);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.tv_devices);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmExternalMbus";
            this.Load += new System.EventHandler(this.frmExternalMBUS_Load);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.frmExternalMBUS_MouseClick);
            this.p_advanced.ResumeLayout(false);
            this.p_advanced.PerformLayout();
            this.p_resetSubcode.ResumeLayout(false);
            this.p_resetSubcode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_pollPeriod)).EndInit();
            this.p_devDeleteMultiple.ResumeLayout(false);
            this.p_devDeleteMultiple.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.p_addDevice.ResumeLayout(false);
            this.p_addDevice.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devToAdd)).EndInit();
            this.p_device.ResumeLayout(false);
            this.p_device.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devMedia)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_deviceAddress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
