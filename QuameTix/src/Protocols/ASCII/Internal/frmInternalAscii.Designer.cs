namespace QuameTix.Protocols.ASCII.Internal
{
    partial class frmInternalAscii
    {
        protected internal System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInternalAscii));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new JalvirixLabel();
            this.label2 = new JalvirixLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label3 = new JalvirixLabel();
            this.p_RTUConfig = new System.Windows.Forms.Panel();
            this.label7 = new JalvirixLabel();
            this.cb_dataType = new ComboBoxEx();
            this.label10 = new JalvirixLabel();
            this.label11 = new JalvirixLabel();
            this.label12 = new JalvirixLabel();
            this.cb_stopBits = new ComboBoxEx();
            this.cb_parity = new ComboBoxEx();
            this.cb_dataBits = new ComboBoxEx();
            this.label6 = new JalvirixLabel();
            this.cb_baudrate = new ComboBoxEx();
            this.label5 = new JalvirixLabel();
            this.cb_conType = new ComboBoxEx();
            this.p_TCPConfig = new System.Windows.Forms.Panel();
            this.label14 = new JalvirixLabel();
            this.nb_keepAlive = new NumericBoxEx();
            this.label9 = new JalvirixLabel();
            this.nb_tcpPort = new NumericBoxEx();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label4 = new JalvirixLabel();
            this.label13 = new JalvirixLabel();
            this.rb_updateAlways = new JalvirixRadioButton();
            this.rb_updateCOV = new JalvirixRadioButton();
            this.tt_internalMBS = new MetroFramework.Components.MetroToolTip();
            this.p_notification = new System.Windows.Forms.Panel();
            this.p_customStrings = new System.Windows.Forms.Panel();
            this.tb_writeCmd = new JalvirixTextBox();
            this.metroLabel2 = new JalvirixLabel();
            this.tb_readCmd = new JalvirixTextBox();
            this.metroLabel1 = new JalvirixLabel();
            this.cb_ansRequired = new JalvirixCheckBox();
            this.cb_useCustomStrings = new JalvirixCheckBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.cb_media = new ComboBoxEx();
            this.p_RTUConfig.SuspendLayout();
            this.p_TCPConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_keepAlive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpPort)).BeginInit();
            this.p_notification.SuspendLayout();
            this.p_customStrings.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Name = "panel1";
            this.tt_internalMBS.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            this.tt_internalMBS.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            this.tt_internalMBS.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            this.panel2.Name = "panel2";
            this.tt_internalMBS.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label3.Name = "label3";
            this.tt_internalMBS.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // p_RTUConfig
            // 
            resources.ApplyResources(this.p_RTUConfig, "p_RTUConfig");
            this.p_RTUConfig.Controls.Add(this.label7);
            this.p_RTUConfig.Controls.Add(this.cb_dataType);
            this.p_RTUConfig.Controls.Add(this.label10);
            this.p_RTUConfig.Controls.Add(this.label11);
            this.p_RTUConfig.Controls.Add(this.label12);
            this.p_RTUConfig.Controls.Add(this.cb_stopBits);
            this.p_RTUConfig.Controls.Add(this.cb_parity);
            this.p_RTUConfig.Controls.Add(this.cb_dataBits);
            this.p_RTUConfig.Controls.Add(this.label6);
            this.p_RTUConfig.Controls.Add(this.cb_baudrate);
            this.p_RTUConfig.Controls.Add(this.label5);
            this.p_RTUConfig.Controls.Add(this.cb_conType);
            this.p_RTUConfig.Controls.Add(this.panel2);
            this.p_RTUConfig.Controls.Add(this.label3);
            this.p_RTUConfig.Name = "p_RTUConfig";
            this.tt_internalMBS.SetToolTip(this.p_RTUConfig, resources.GetString("p_RTUConfig.ToolTip"));
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            this.tt_internalMBS.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // cb_dataType
            // 
            resources.ApplyResources(this.cb_dataType, "cb_dataType");
            this.cb_dataType.BackColor = System.Drawing.Color.White;
            this.cb_dataType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_dataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_dataType.FormattingEnabled = true;
            this.cb_dataType.GreyedBackColor = false;
            this.cb_dataType.Items.AddRange(new object[] {
            resources.GetString("cb_dataType.Items"),
            resources.GetString("cb_dataType.Items1"),
            resources.GetString("cb_dataType.Items2"),
            resources.GetString("cb_dataType.Items3")});
            this.cb_dataType.Name = "cb_dataType";
            this.tt_internalMBS.SetToolTip(this.cb_dataType, resources.GetString("cb_dataType.ToolTip"));
            this.cb_dataType.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            this.tt_internalMBS.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            this.tt_internalMBS.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label12.Name = "label12";
            this.tt_internalMBS.SetToolTip(this.label12, resources.GetString("label12.ToolTip"));
            // 
            // cb_stopBits
            // 
            resources.ApplyResources(this.cb_stopBits, "cb_stopBits");
            this.cb_stopBits.BackColor = System.Drawing.Color.White;
            this.cb_stopBits.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_stopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_stopBits.FormattingEnabled = true;
            this.cb_stopBits.GreyedBackColor = false;
            this.cb_stopBits.Items.AddRange(new object[] {
            resources.GetString("cb_stopBits.Items"),
            resources.GetString("cb_stopBits.Items1")});
            this.cb_stopBits.Name = "cb_stopBits";
            this.tt_internalMBS.SetToolTip(this.cb_stopBits, resources.GetString("cb_stopBits.ToolTip"));
            this.cb_stopBits.Validated += new System.EventHandler(this.control_Leave);
            // 
            // cb_parity
            // 
            resources.ApplyResources(this.cb_parity, "cb_parity");
            this.cb_parity.BackColor = System.Drawing.Color.White;
            this.cb_parity.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_parity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_parity.FormattingEnabled = true;
            this.cb_parity.GreyedBackColor = false;
            this.cb_parity.Items.AddRange(new object[] {
            resources.GetString("cb_parity.Items"),
            resources.GetString("cb_parity.Items1"),
            resources.GetString("cb_parity.Items2")});
            this.cb_parity.Name = "cb_parity";
            this.tt_internalMBS.SetToolTip(this.cb_parity, resources.GetString("cb_parity.ToolTip"));
            this.cb_parity.Validated += new System.EventHandler(this.control_Leave);
            // 
            // cb_dataBits
            // 
            resources.ApplyResources(this.cb_dataBits, "cb_dataBits");
            this.cb_dataBits.BackColor = System.Drawing.Color.White;
            this.cb_dataBits.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_dataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_dataBits.FormattingEnabled = true;
            this.cb_dataBits.GreyedBackColor = false;
            this.cb_dataBits.Items.AddRange(new object[] {
            resources.GetString("cb_dataBits.Items"),
            resources.GetString("cb_dataBits.Items1")});
            this.cb_dataBits.Name = "cb_dataBits";
            this.tt_internalMBS.SetToolTip(this.cb_dataBits, resources.GetString("cb_dataBits.ToolTip"));
            this.cb_dataBits.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            this.tt_internalMBS.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // cb_baudrate
            // 
            resources.ApplyResources(this.cb_baudrate, "cb_baudrate");
            this.cb_baudrate.BackColor = System.Drawing.Color.White;
            this.cb_baudrate.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_baudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
            this.tt_internalMBS.SetToolTip(this.cb_baudrate, resources.GetString("cb_baudrate.ToolTip"));
            this.cb_baudrate.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            this.tt_internalMBS.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // cb_conType
            // 
            resources.ApplyResources(this.cb_conType, "cb_conType");
            this.cb_conType.BackColor = System.Drawing.Color.White;
            this.cb_conType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_conType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_conType.FormattingEnabled = true;
            this.cb_conType.GreyedBackColor = false;
            this.cb_conType.Items.AddRange(new object[] {
            resources.GetString("cb_conType.Items"),
            resources.GetString("cb_conType.Items1")});
            this.cb_conType.Name = "cb_conType";
            this.tt_internalMBS.SetToolTip(this.cb_conType, resources.GetString("cb_conType.ToolTip"));
            this.cb_conType.Validated += new System.EventHandler(this.control_Leave);
            // 
            // p_TCPConfig
            // 
            resources.ApplyResources(this.p_TCPConfig, "p_TCPConfig");
            this.p_TCPConfig.Controls.Add(this.label14);
            this.p_TCPConfig.Controls.Add(this.nb_keepAlive);
            this.p_TCPConfig.Controls.Add(this.label9);
            this.p_TCPConfig.Controls.Add(this.nb_tcpPort);
            this.p_TCPConfig.Controls.Add(this.panel4);
            this.p_TCPConfig.Controls.Add(this.label4);
            this.p_TCPConfig.Name = "p_TCPConfig";
            this.tt_internalMBS.SetToolTip(this.p_TCPConfig, resources.GetString("p_TCPConfig.ToolTip"));
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.ForeColor = System.Drawing.Color.Black;
            this.label14.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label14.Name = "label14";
            this.tt_internalMBS.SetToolTip(this.label14, resources.GetString("label14.ToolTip"));
            // 
            // nb_keepAlive
            // 
            resources.ApplyResources(this.nb_keepAlive, "nb_keepAlive");
            this.nb_keepAlive.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_keepAlive.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            this.nb_keepAlive.Name = "nb_keepAlive";
            this.tt_internalMBS.SetToolTip(this.nb_keepAlive, resources.GetString("nb_keepAlive.ToolTip"));
            this.nb_keepAlive.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nb_keepAlive.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            this.tt_internalMBS.SetToolTip(this.label9, resources.GetString("label9.ToolTip"));
            // 
            // nb_tcpPort
            // 
            resources.ApplyResources(this.nb_tcpPort, "nb_tcpPort");
            this.nb_tcpPort.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_tcpPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_tcpPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_tcpPort.Name = "nb_tcpPort";
            this.tt_internalMBS.SetToolTip(this.nb_tcpPort, resources.GetString("nb_tcpPort.ToolTip"));
            this.nb_tcpPort.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nb_tcpPort.Validated += new System.EventHandler(this.control_Leave);
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            this.panel4.Name = "panel4";
            this.tt_internalMBS.SetToolTip(this.panel4, resources.GetString("panel4.ToolTip"));
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.DimGray;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label4.Name = "label4";
            this.tt_internalMBS.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            this.tt_internalMBS.SetToolTip(this.label13, resources.GetString("label13.ToolTip"));
            // 
            // rb_updateAlways
            // 
            resources.ApplyResources(this.rb_updateAlways, "rb_updateAlways");
            this.rb_updateAlways.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_updateAlways.Name = "rb_updateAlways";
            this.tt_internalMBS.SetToolTip(this.rb_updateAlways, resources.GetString("rb_updateAlways.ToolTip"));
            this.rb_updateAlways.CheckedChanged += new System.EventHandler(this.rb_updateAlways_CheckedChanged);
            this.rb_updateAlways.Validated += new System.EventHandler(this.control_Leave);
            // 
            // rb_updateCOV
            // 
            resources.ApplyResources(this.rb_updateCOV, "rb_updateCOV");
            this.rb_updateCOV.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_updateCOV.Name = "rb_updateCOV";
            this.tt_internalMBS.SetToolTip(this.rb_updateCOV, resources.GetString("rb_updateCOV.ToolTip"));
            this.rb_updateCOV.CheckedChanged += new System.EventHandler(this.rb_updateCOV_CheckedChanged);
            this.rb_updateCOV.Validated += new System.EventHandler(this.control_Leave);
            // 
            // tt_internalMBS
            // 
            this.tt_internalMBS.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_internalMBS.StyleManager = null;
            this.tt_internalMBS.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // p_notification
            // 
            resources.ApplyResources(this.p_notification, "p_notification");
            this.p_notification.Controls.Add(this.p_customStrings);
            this.p_notification.Controls.Add(this.cb_ansRequired);
            this.p_notification.Controls.Add(this.cb_useCustomStrings);
            this.p_notification.Controls.Add(this.rb_updateAlways);
            this.p_notification.Controls.Add(this.rb_updateCOV);
            this.p_notification.Controls.Add(this.label13);
            this.p_notification.Name = "p_notification";
            this.tt_internalMBS.SetToolTip(this.p_notification, resources.GetString("p_notification.ToolTip"));
            // 
            // p_customStrings
            // 
            resources.ApplyResources(this.p_customStrings, "p_customStrings");
            this.p_customStrings.Controls.Add(this.tb_writeCmd);
            this.p_customStrings.Controls.Add(this.metroLabel2);
            this.p_customStrings.Controls.Add(this.tb_readCmd);
            this.p_customStrings.Controls.Add(this.metroLabel1);
            this.p_customStrings.Name = "p_customStrings";
            this.tt_internalMBS.SetToolTip(this.p_customStrings, resources.GetString("p_customStrings.ToolTip"));
            // 
            // tb_writeCmd
            // 
            resources.ApplyResources(this.tb_writeCmd, "tb_writeCmd");
            this.tb_writeCmd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_writeCmd.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_writeCmd.Name = "tb_writeCmd";
            this.tt_internalMBS.SetToolTip(this.tb_writeCmd, resources.GetString("tb_writeCmd.ToolTip"));
            this.tb_writeCmd.Validating += new System.ComponentModel.CancelEventHandler(this.NotNumericValidation);
            this.tb_writeCmd.Validated += new System.EventHandler(this.control_Leave);
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = System.Drawing.Color.Black;
            this.metroLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel2.Name = "metroLabel2";
            this.tt_internalMBS.SetToolTip(this.metroLabel2, resources.GetString("metroLabel2.ToolTip"));
            // 
            // tb_readCmd
            // 
            resources.ApplyResources(this.tb_readCmd, "tb_readCmd");
            this.tb_readCmd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_readCmd.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_readCmd.Name = "tb_readCmd";
            this.tt_internalMBS.SetToolTip(this.tb_readCmd, resources.GetString("tb_readCmd.ToolTip"));
            this.tb_readCmd.Validating += new System.ComponentModel.CancelEventHandler(this.NotNumericValidation);
            this.tb_readCmd.Validated += new System.EventHandler(this.control_Leave);
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.Black;
            this.metroLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel1.Name = "metroLabel1";
            this.tt_internalMBS.SetToolTip(this.metroLabel1, resources.GetString("metroLabel1.ToolTip"));
            // 
            // cb_ansRequired
            // 
            resources.ApplyResources(this.cb_ansRequired, "cb_ansRequired");
            this.cb_ansRequired.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_ansRequired.Name = "cb_ansRequired";
            this.tt_internalMBS.SetToolTip(this.cb_ansRequired, resources.GetString("cb_ansRequired.ToolTip"));
            this.cb_ansRequired.Validated += new System.EventHandler(this.control_Leave);
            // 
            // cb_useCustomStrings
            // 
            resources.ApplyResources(this.cb_useCustomStrings, "cb_useCustomStrings");
            this.cb_useCustomStrings.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_useCustomStrings.Name = "cb_useCustomStrings";
            this.tt_internalMBS.SetToolTip(this.cb_useCustomStrings, resources.GetString("cb_useCustomStrings.ToolTip"));
            this.cb_useCustomStrings.CheckedChanged += new System.EventHandler(this.cb_useCustomStrings_CheckedChanged);
            this.cb_useCustomStrings.Validated += new System.EventHandler(this.control_Leave);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.p_notification);
            this.flowLayoutPanel1.Controls.Add(this.p_TCPConfig);
            this.flowLayoutPanel1.Controls.Add(this.p_RTUConfig);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.tt_internalMBS.SetToolTip(this.flowLayoutPanel1, resources.GetString("flowLayoutPanel1.ToolTip"));
            // 
            // cb_media
            // 
            resources.ApplyResources(this.cb_media, "cb_media");
            this.cb_media.BackColor = System.Drawing.Color.White;
            this.cb_media.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_media.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_media.FormattingEnabled = true;
            this.cb_media.GreyedBackColor = false;
            this.cb_media.Items.AddRange(new object[] {
            resources.GetString("cb_media.Items"),
            resources.GetString("cb_media.Items1"),
            resources.GetString("cb_media.Items2")});
            this.cb_media.Name = "cb_media";
            this.tt_internalMBS.SetToolTip(this.cb_media, resources.GetString("cb_media.ToolTip"));
            this.cb_media.SelectedIndexChanged += new System.EventHandler(this.cb_media_SelectedIndexChanged);
            this.cb_media.Validated += new System.EventHandler(this.control_Leave);
            // 
            // frmInternalAscii
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cb_media);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmInternalAscii";
            this.tt_internalMBS.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.frmInternalASCII_Load);
            this.p_RTUConfig.ResumeLayout(false);
            this.p_RTUConfig.PerformLayout();
            this.p_TCPConfig.ResumeLayout(false);
            this.p_TCPConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_keepAlive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpPort)).EndInit();
            this.p_notification.ResumeLayout(false);
            this.p_notification.PerformLayout();
            this.p_customStrings.ResumeLayout(false);
            this.p_customStrings.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        protected internal System.Windows.Forms.Panel panel1;
        protected internal JalvirixLabel label1;
        public ComboBoxEx cb_media;
        protected internal JalvirixLabel label2;
        protected internal System.Windows.Forms.Panel panel2;
        protected internal JalvirixLabel label3;
        protected internal System.Windows.Forms.Panel p_RTUConfig;
        public ComboBoxEx cb_conType;
        protected internal System.Windows.Forms.Panel p_TCPConfig;
        protected internal System.Windows.Forms.Panel panel4;
        protected internal JalvirixLabel label4;
        public ComboBoxEx cb_baudrate;
        protected internal JalvirixLabel label5;
        protected internal JalvirixLabel label6;
        protected internal JalvirixLabel label9;
        public NumericBoxEx nb_tcpPort;
        public ComboBoxEx cb_stopBits;
        public ComboBoxEx cb_parity;
        public ComboBoxEx cb_dataBits;
        protected internal JalvirixLabel label10;
        protected internal JalvirixLabel label11;
        protected internal JalvirixLabel label12;
        protected internal JalvirixLabel label13;
        public JalvirixRadioButton rb_updateAlways;
        public JalvirixRadioButton rb_updateCOV;
        protected internal MetroFramework.Components.MetroToolTip tt_internalMBS;
        protected internal JalvirixLabel label14;
        public NumericBoxEx nb_keepAlive;
        protected internal System.Windows.Forms.Panel p_notification;
        protected internal System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        public JalvirixCheckBox cb_useCustomStrings;
        protected internal JalvirixLabel metroLabel1;
        public JalvirixTextBox tb_writeCmd;
        protected internal JalvirixLabel metroLabel2;
        public JalvirixTextBox tb_readCmd;
        public JalvirixCheckBox cb_ansRequired;
        protected internal System.Windows.Forms.Panel p_customStrings;
        protected internal JalvirixLabel label7;
        public ComboBoxEx cb_dataType;
    }
}
