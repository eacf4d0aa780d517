using System.Drawing;

namespace QuameTix.Protocols.OCPP
{
    partial class frmExternalOcpp
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected internal MetroFramework.Components.MetroToolTip tt_ocpp;
        protected internal System.Windows.Forms.Panel panel2;
        protected internal System.Windows.Forms.Panel panel3;
        public NumericBoxEx nb_connectors;
        private JalvirixLabel label21;
        private JalvirixLabel label15;
        private JalvirixButton b_scan;
        private JalvirixLabel label27;
        private JalvirixLabel label6;
        private JalvirixLabel label7;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel p_devicesConfig;
        private System.Windows.Forms.Panel p_singleChargerConfig;
        protected internal System.Windows.Forms.Panel panel5;
        
        public System.Windows.Forms.Panel panel7;
        
        public NumericBoxEx nb_keepAlive;
        private JalvirixLabel metroLabel2;
        public NumericBoxEx nb_port;
        private JalvirixLabel metroLabel1;
        private JalvirixTextBox tb_chargeId;
        private JalvirixLabel metroLabel5;
        private JalvirixLabel metroLabel3;
        private System.Windows.Forms.Panel p_workingMode;
        private JalvirixRadioButton rb_extCentralSystem;
        private JalvirixRadioButton rb_bmsCentralSystem;
        protected internal System.Windows.Forms.Panel panel6;
        private JalvirixLabel jalvirixLabel3;
        private JalvirixLabel jalvirixLabel5;
        private JalvirixTextBox tb_ip;
        private JalvirixLabel jalvirixLabel2;
        private JalvirixLabel jalvirixLabel1;
        private System.Windows.Forms.Panel p_ExtCentralSystem;
        private JalvirixButton b_checkConnection;
        public NumericBoxEx nb_portCS;
        protected internal System.Windows.Forms.Panel p_smartCharging;
        private JalvirixCheckBox cb_enableSmartCharging;
        protected internal System.Windows.Forms.Panel panel1;
        private JalvirixLabel jalvirixLabel8;
        private JalvirixLabel jalvirixLabel9;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.FlowLayoutPanel p_multiChargerConfig;
        private ComboBoxEx cb_meterValueConfiguration;
        private JalvirixLabel jalvirixLabel13;
        private JalvirixLabel jalvirixLabel6;
        public System.Windows.Forms.DataGridView dgv_chargers;
        public NumericBoxEx nb_heartBeat;
        protected internal System.Windows.Forms.Panel panel4;
        private JalvirixLabel jalvirixLabel7;
        private JalvirixLabel jalvirixLabel4;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel p_MeterValueSampleCondiguration;
        private JalvirixButton b_meterValueData;
        private JalvirixTextBox tb_meterValueData;
        private JalvirixLabel jalvirixLabel12;
        private JalvirixLabel jalvirixLabel11;
        public NumericBoxEx nb_meterValueSampleInterval;
        private JalvirixLabel l_meterValueInterval;
        private JalvirixButton b_confSmartCharg;
        private JalvirixLabel jalvirixLabel10;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_mask;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_IP;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExternalOcpp));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.p_workingMode = new System.Windows.Forms.Panel();
            this.p_ExtCentralSystem = new System.Windows.Forms.Panel();
            this.nb_portCS = new NumericBoxEx();
            this.b_checkConnection = new JalvirixButton();
            this.tb_ip = new JalvirixTextBox();
            this.jalvirixLabel2 = new JalvirixLabel();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.rb_extCentralSystem = new JalvirixRadioButton();
            this.rb_bmsCentralSystem = new JalvirixRadioButton();
            this.panel6 = new System.Windows.Forms.Panel();
            this.jalvirixLabel3 = new JalvirixLabel();
            this.jalvirixLabel5 = new JalvirixLabel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.p_smartCharging = new System.Windows.Forms.Panel();
            this.b_confSmartCharg = new JalvirixButton();
            this.jalvirixLabel10 = new JalvirixLabel();
            this.jalvirixLabel9 = new JalvirixLabel();
            this.cb_enableSmartCharging = new JalvirixCheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.jalvirixLabel8 = new JalvirixLabel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.b_scan = new JalvirixButton();
            this.metroLabel5 = new JalvirixLabel();
            this.label27 = new JalvirixLabel();
            this.p_singleChargerConfig = new System.Windows.Forms.Panel();
            this.nb_connectors = new NumericBoxEx();
            this.label21 = new JalvirixLabel();
            this.label7 = new JalvirixLabel();
            this.label6 = new JalvirixLabel();
            this.tb_chargeId = new JalvirixTextBox();
            this.p_devicesConfig = new System.Windows.Forms.Panel();
            this.metroLabel3 = new JalvirixLabel();
            this.nb_keepAlive = new NumericBoxEx();
            this.metroLabel2 = new JalvirixLabel();
            this.nb_port = new NumericBoxEx();
            this.metroLabel1 = new JalvirixLabel();
            this.label15 = new JalvirixLabel();
            this.p_multiChargerConfig = new System.Windows.Forms.FlowLayoutPanel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.cb_meterValueConfiguration = new ComboBoxEx();
            this.jalvirixLabel4 = new JalvirixLabel();
            this.jalvirixLabel13 = new JalvirixLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.jalvirixLabel6 = new JalvirixLabel();
            this.dgv_chargers = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_mask = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_IP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nb_heartBeat = new NumericBoxEx();
            this.jalvirixLabel7 = new JalvirixLabel();
            this.p_MeterValueSampleCondiguration = new System.Windows.Forms.Panel();
            this.b_meterValueData = new JalvirixButton();
            this.tb_meterValueData = new JalvirixTextBox();
            this.jalvirixLabel12 = new JalvirixLabel();
            this.jalvirixLabel11 = new JalvirixLabel();
            this.nb_meterValueSampleInterval = new NumericBoxEx();
            this.l_meterValueInterval = new JalvirixLabel();
            this.tt_ocpp = new MetroFramework.Components.MetroToolTip();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel1.SuspendLayout();
            this.p_workingMode.SuspendLayout();
            this.p_ExtCentralSystem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_portCS)).BeginInit();
            this.panel5.SuspendLayout();
            this.p_smartCharging.SuspendLayout();
            this.p_singleChargerConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_connectors)).BeginInit();
            this.p_devicesConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_keepAlive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_port)).BeginInit();
            this.p_multiChargerConfig.SuspendLayout();
            this.panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_chargers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_heartBeat)).BeginInit();
            this.p_MeterValueSampleCondiguration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_meterValueSampleInterval)).BeginInit();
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
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.p_workingMode, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel5, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.p_singleChargerConfig, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.p_devicesConfig, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.p_multiChargerConfig, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // p_workingMode
            // 
            this.p_workingMode.Controls.Add(this.p_ExtCentralSystem);
            this.p_workingMode.Controls.Add(this.rb_extCentralSystem);
            this.p_workingMode.Controls.Add(this.rb_bmsCentralSystem);
            this.p_workingMode.Controls.Add(this.panel6);
            this.p_workingMode.Controls.Add(this.jalvirixLabel3);
            this.p_workingMode.Controls.Add(this.jalvirixLabel5);
            resources.ApplyResources(this.p_workingMode, "p_workingMode");
            this.p_workingMode.Name = "p_workingMode";
            // 
            // p_ExtCentralSystem
            // 
            this.p_ExtCentralSystem.Controls.Add(this.nb_portCS);
            this.p_ExtCentralSystem.Controls.Add(this.b_checkConnection);
            this.p_ExtCentralSystem.Controls.Add(this.tb_ip);
            this.p_ExtCentralSystem.Controls.Add(this.jalvirixLabel2);
            this.p_ExtCentralSystem.Controls.Add(this.jalvirixLabel1);
            resources.ApplyResources(this.p_ExtCentralSystem, "p_ExtCentralSystem");
            this.p_ExtCentralSystem.Name = "p_ExtCentralSystem";
            // 
            // nb_portCS
            // 
            resources.ApplyResources(this.nb_portCS, "nb_portCS");
            this.nb_portCS.JalvirixStyle = JalvirixNumericBoxStyle.OEM; // [OEM-CUSTOMIZATION]
            this.nb_portCS.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_portCS.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_portCS.Name = "nb_portCS";
            this.nb_portCS.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_portCS.Validated += new System.EventHandler(this.control_Validated);
            // 
            // b_checkConnection
            // 
            resources.ApplyResources(this.b_checkConnection, "b_checkConnection");
            this.b_checkConnection.JalvirixStyle = JalvirixButtonStyle.OEM; // [OEM-CUSTOMIZATION]
            this.b_checkConnection.Name = "b_checkConnection";
            this.b_checkConnection.UseVisualStyleBackColor = true;
            this.b_checkConnection.Click += new System.EventHandler(this.b_checkConnection_Click);
            // 
            // tb_ip
            // 
            resources.ApplyResources(this.tb_ip, "tb_ip");
            this.tb_ip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_ip.JalvirixStyle = JalvirixTextBoxStyle.OEM; // [OEM-CUSTOMIZATION]
            this.tb_ip.Name = "tb_ip";
            this.tb_ip.Validating += new System.ComponentModel.CancelEventHandler(this.tb_IP_Validating);
            this.tb_ip.Validated += new System.EventHandler(this.control_Validated);
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small; // [OEM-CUSTOMIZATION]
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small; // [OEM-CUSTOMIZATION]
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // rb_extCentralSystem
            // 
            resources.ApplyResources(this.rb_extCentralSystem, "rb_extCentralSystem");
            this.rb_extCentralSystem.JalvirixStyle = JalvirixRadioButtonStyle.OEM; // [OEM-CUSTOMIZATION]
            this.rb_extCentralSystem.Name = "rb_extCentralSystem";
            this.rb_extCentralSystem.TabStop = true;
            this.rb_extCentralSystem.UseVisualStyleBackColor = true;
            this.rb_extCentralSystem.CheckedChanged += new System.EventHandler(this.rb_extCentralSystem_CheckedChanged);
            // 
            // rb_bmsCentralSystem
            // 
            resources.ApplyResources(this.rb_bmsCentralSystem, "rb_bmsCentralSystem");
            this.rb_bmsCentralSystem.JalvirixStyle = JalvirixRadioButtonStyle.OEM; // [OEM-CUSTOMIZATION]
            this.rb_bmsCentralSystem.Name = "rb_bmsCentralSystem";
            this.rb_bmsCentralSystem.TabStop = true;
            this.rb_bmsCentralSystem.UseVisualStyleBackColor = true;
            this.rb_bmsCentralSystem.CheckedChanged += new System.EventHandler(this.rb_bmsCentralSystem_CheckedChanged);
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // jalvirixLabel3
            // 
            resources.ApplyResources(this.jalvirixLabel3, "jalvirixLabel3");
            this.jalvirixLabel3.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel3.JalvirixStyle = JalvirixLabelStyle.Small; // [OEM-CUSTOMIZATION]
            this.jalvirixLabel3.Name = "jalvirixLabel3";
            // 
            // jalvirixLabel5
            // 
            resources.ApplyResources(this.jalvirixLabel5, "jalvirixLabel5");
            this.jalvirixLabel5.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel5.JalvirixStyle = JalvirixLabelStyle.Title; // [OEM-CUSTOMIZATION]
            this.jalvirixLabel5.Name = "jalvirixLabel5";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.p_smartCharging);
            this.panel5.Controls.Add(this.panel7);
            this.panel5.Controls.Add(this.b_scan);
            this.panel5.Controls.Add(this.metroLabel5);
            this.panel5.Controls.Add(this.label27);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // p_smartCharging
            // 
            this.p_smartCharging.Controls.Add(this.b_confSmartCharg);
            this.p_smartCharging.Controls.Add(this.jalvirixLabel10);
            this.p_smartCharging.Controls.Add(this.jalvirixLabel9);
            this.p_smartCharging.Controls.Add(this.cb_enableSmartCharging);
            this.p_smartCharging.Controls.Add(this.panel1);
            this.p_smartCharging.Controls.Add(this.jalvirixLabel8);
            resources.ApplyResources(this.p_smartCharging, "p_smartCharging");
            this.p_smartCharging.Name = "p_smartCharging";
            // 
            // b_confSmartCharg
            // 
            this.b_confSmartCharg.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_confSmartCharg.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_confSmartCharg, "b_confSmartCharg");
            this.b_confSmartCharg.JalvirixStyle = JalvirixButtonStyle.OEM; // [OEM-CUSTOMIZATION]
            this.b_confSmartCharg.Name = "b_confSmartCharg";
            this.b_confSmartCharg.UseVisualStyleBackColor = false;
            this.b_confSmartCharg.Click += new System.EventHandler(this.b_confSmartCharg_Click);
            // 
            // jalvirixLabel10
            // 
            resources.ApplyResources(this.jalvirixLabel10, "jalvirixLabel10");
            this.jalvirixLabel10.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel10.JalvirixStyle = JalvirixLabelStyle.Small; // [OEM-CUSTOMIZATION]
            this.jalvirixLabel10.Name = "jalvirixLabel10";
            // 
            // jalvirixLabel9
            // 
            resources.ApplyResources(this.jalvirixLabel9, "jalvirixLabel9");
            this.jalvirixLabel9.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel9.Name = "jalvirixLabel9";
            // 
            // cb_enableSmartCharging
            // 
            resources.ApplyResources(this.cb_enableSmartCharging, "cb_enableSmartCharging");
            this.cb_enableSmartCharging.JalvirixStyle = JalvirixCheckboxStyle.OEM; // [OEM-CUSTOMIZATION]
            this.cb_enableSmartCharging.Name = "cb_enableSmartCharging";
            this.cb_enableSmartCharging.UseVisualStyleBackColor = true;
            this.cb_enableSmartCharging.CheckedChanged += new System.EventHandler(this.cb_enableSmartCharging_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // jalvirixLabel8
            // 
            resources.ApplyResources(this.jalvirixLabel8, "jalvirixLabel8");
            this.jalvirixLabel8.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel8.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel8.Name = "jalvirixLabel8";
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // b_scan
            // 
            this.b_scan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_scan.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_scan, "b_scan");
            this.b_scan.JalvirixStyle = JalvirixButtonStyle.OEM; // [OEM-CUSTOMIZATION]
            this.b_scan.Name = "b_scan";
            this.b_scan.UseVisualStyleBackColor = false;
            this.b_scan.Click += new System.EventHandler(this.b_scanChargers_Click);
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
            this.label27.JalvirixStyle = JalvirixLabelStyle.Small; // [OEM-CUSTOMIZATION]
            this.label27.Name = "label27";
            // 
            // p_singleChargerConfig
            // 
            this.p_singleChargerConfig.Controls.Add(this.nb_connectors);
            this.p_singleChargerConfig.Controls.Add(this.panel2);
            this.p_singleChargerConfig.Controls.Add(this.label21);
            this.p_singleChargerConfig.Controls.Add(this.label7);
            this.p_singleChargerConfig.Controls.Add(this.label6);
            this.p_singleChargerConfig.Controls.Add(this.tb_chargeId);
            resources.ApplyResources(this.p_singleChargerConfig, "p_singleChargerConfig");
            this.p_singleChargerConfig.Name = "p_singleChargerConfig";
            // 
            // nb_connectors
            // 
            resources.ApplyResources(this.nb_connectors, "nb_connectors");
            this.nb_connectors.JalvirixStyle = JalvirixNumericBoxStyle.OEM; // [OEM-CUSTOMIZATION]
            this.nb_connectors.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.nb_connectors.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_connectors.Name = "nb_connectors";
            this.nb_connectors.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_connectors.Validated += new System.EventHandler(this.ValidationConnectors);
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.ForeColor = System.Drawing.Color.DimGray;
            this.label21.JalvirixStyle = JalvirixLabelStyle.Title; // [OEM-CUSTOMIZATION]
            this.label21.Name = "label21";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small; // [OEM-CUSTOMIZATION]
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small; // [OEM-CUSTOMIZATION]
            this.label6.Name = "label6";
            // 
            // tb_chargeId
            // 
            resources.ApplyResources(this.tb_chargeId, "tb_chargeId");
            this.tb_chargeId.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_chargeId.JalvirixStyle = JalvirixTextBoxStyle.OEM; // [OEM-CUSTOMIZATION]
            this.tb_chargeId.Name = "tb_chargeId";
            this.tb_chargeId.Validated += new System.EventHandler(this.ValidationIdentifier);
            // 
            // p_devicesConfig
            // 
            this.p_devicesConfig.Controls.Add(this.metroLabel3);
            this.p_devicesConfig.Controls.Add(this.nb_keepAlive);
            this.p_devicesConfig.Controls.Add(this.metroLabel2);
            this.p_devicesConfig.Controls.Add(this.nb_port);
            this.p_devicesConfig.Controls.Add(this.panel3);
            this.p_devicesConfig.Controls.Add(this.metroLabel1);
            this.p_devicesConfig.Controls.Add(this.label15);
            resources.ApplyResources(this.p_devicesConfig, "p_devicesConfig");
            this.p_devicesConfig.Name = "p_devicesConfig";
            // 
            // metroLabel3
            // 
            resources.ApplyResources(this.metroLabel3, "metroLabel3");
            this.metroLabel3.ForeColor = System.Drawing.Color.Black;
            this.metroLabel3.JalvirixStyle = JalvirixLabelStyle.Small; // [OEM-CUSTOMIZATION]
            this.metroLabel3.Name = "metroLabel3";
            // 
            // nb_keepAlive
            // 
            resources.ApplyResources(this.nb_keepAlive, "nb_keepAlive");
            this.nb_keepAlive.JalvirixStyle = JalvirixNumericBoxStyle.OEM; // [OEM-CUSTOMIZATION]
            this.nb_keepAlive.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            this.nb_keepAlive.Name = "nb_keepAlive";
            this.nb_keepAlive.Validated += new System.EventHandler(this.ValidateTCPConfiguration);
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = System.Drawing.Color.Black;
            this.metroLabel2.JalvirixStyle = JalvirixLabelStyle.Small; // [OEM-CUSTOMIZATION]
            this.metroLabel2.Name = "metroLabel2";
            // 
            // nb_port
            // 
            resources.ApplyResources(this.nb_port, "nb_port");
            this.nb_port.JalvirixStyle = JalvirixNumericBoxStyle.OEM; // [OEM-CUSTOMIZATION]
            this.nb_port.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_port.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_port.Name = "nb_port";
            this.nb_port.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_port.Validated += new System.EventHandler(this.ValidateTCPConfiguration);
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.Black;
            this.metroLabel1.JalvirixStyle = JalvirixLabelStyle.Small; // [OEM-CUSTOMIZATION]
            this.metroLabel1.Name = "metroLabel1";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.Color.DimGray;
            this.label15.JalvirixStyle = JalvirixLabelStyle.Title; // [OEM-CUSTOMIZATION]
            this.label15.Name = "label15";
            // 
            // p_multiChargerConfig
            // 
            resources.ApplyResources(this.p_multiChargerConfig, "p_multiChargerConfig");
            this.p_multiChargerConfig.Controls.Add(this.panel8);
            this.p_multiChargerConfig.Controls.Add(this.p_MeterValueSampleCondiguration);
            this.p_multiChargerConfig.Name = "p_multiChargerConfig";
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.cb_meterValueConfiguration);
            this.panel8.Controls.Add(this.jalvirixLabel4);
            this.panel8.Controls.Add(this.jalvirixLabel13);
            this.panel8.Controls.Add(this.panel4);
            this.panel8.Controls.Add(this.jalvirixLabel6);
            this.panel8.Controls.Add(this.dgv_chargers);
            this.panel8.Controls.Add(this.nb_heartBeat);
            this.panel8.Controls.Add(this.jalvirixLabel7);
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // cb_meterValueConfiguration
            // 
            this.cb_meterValueConfiguration.BackColor = System.Drawing.Color.White;
            this.cb_meterValueConfiguration.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_meterValueConfiguration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_meterValueConfiguration.FormattingEnabled = true;
            this.cb_meterValueConfiguration.GreyedBackColor = false;
            this.cb_meterValueConfiguration.Highlighted = false;
            this.cb_meterValueConfiguration.Items.AddRange(new object[] {
            resources.GetString("cb_meterValueConfiguration.Items"),
            resources.GetString("cb_meterValueConfiguration.Items1")});
            resources.ApplyResources(this.cb_meterValueConfiguration, "cb_meterValueConfiguration");
            this.cb_meterValueConfiguration.Name = "cb_meterValueConfiguration";
            this.cb_meterValueConfiguration.SelectedIndexChanged += new System.EventHandler(this.cb_meterValueConfiguration_SelectedIndexChanged);
            this.cb_meterValueConfiguration.Validated += new System.EventHandler(this.ValidateEnabledMeterValueSampleConfiguration);
            // 
            // jalvirixLabel4
            // 
            resources.ApplyResources(this.jalvirixLabel4, "jalvirixLabel4");
            this.jalvirixLabel4.ForeColor = System.Drawing.Color.DimGray;
            this.jalvirixLabel4.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel4.Name = "jalvirixLabel4";
            // 
            // jalvirixLabel13
            // 
            resources.ApplyResources(this.jalvirixLabel13, "jalvirixLabel13");
            this.jalvirixLabel13.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel13.Name = "jalvirixLabel13";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // jalvirixLabel6
            // 
            resources.ApplyResources(this.jalvirixLabel6, "jalvirixLabel6");
            this.jalvirixLabel6.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel6.Name = "jalvirixLabel6";
            // 
            // dgv_chargers
            // 
            this.dgv_chargers.AllowUserToAddRows = false;
            this.dgv_chargers.AllowUserToDeleteRows = false;
            this.dgv_chargers.AllowUserToResizeRows = false;
            this.dgv_chargers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_chargers.BackgroundColor = System.Drawing.Color.White;
            this.dgv_chargers.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_chargers.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_chargers.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_chargers.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.dgv_chargers, "dgv_chargers");
            this.dgv_chargers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_chargers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.col_mask,
            this.Column2,
            this.col_IP});
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 8F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(200)))));
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_chargers.DefaultCellStyle = dataGridViewCellStyle4;
            this.dgv_chargers.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_chargers.EnableHeadersVisualStyles = false;
            this.dgv_chargers.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_chargers.Name = "dgv_chargers";
            this.dgv_chargers.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_chargers.RowHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dgv_chargers.RowHeadersVisible = false;
            this.dgv_chargers.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgv_chargers.RowsDefaultCellStyle = dataGridViewCellStyle6;
            this.dgv_chargers.RowTemplate.Height = 25;
            this.dgv_chargers.ShowCellToolTips = false;
            this.dgv_chargers.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_units_CellMouseDown);
            this.dgv_chargers.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_units_CellMouseEnter);
            this.dgv_chargers.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_units_CellMouseLeave);
            this.dgv_chargers.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_units_CellValidated);
            this.dgv_chargers.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_units_CellValidating);
            this.dgv_chargers.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgv_units_CurrentCellDirtyStateChanged);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // col_mask
            // 
            this.col_mask.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.col_mask, "col_mask");
            this.col_mask.Name = "col_mask";
            this.col_mask.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // col_IP
            // 
            this.col_IP.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.col_IP, "col_IP");
            this.col_IP.Name = "col_IP";
            this.col_IP.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // nb_heartBeat
            // 
            resources.ApplyResources(this.nb_heartBeat, "nb_heartBeat");
            this.nb_heartBeat.JalvirixStyle = JalvirixNumericBoxStyle.OEM; // [OEM-CUSTOMIZATION]
            this.nb_heartBeat.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nb_heartBeat.Name = "nb_heartBeat";
            this.nb_heartBeat.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_heartBeat.Validated += new System.EventHandler(this.ValidateHeartBeatInterval);
            // 
            // jalvirixLabel7
            // 
            resources.ApplyResources(this.jalvirixLabel7, "jalvirixLabel7");
            this.jalvirixLabel7.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel7.JalvirixStyle = JalvirixLabelStyle.Small; // [OEM-CUSTOMIZATION]
            this.jalvirixLabel7.Name = "jalvirixLabel7";
            // 
            // p_MeterValueSampleCondiguration
            // 
            this.p_MeterValueSampleCondiguration.Controls.Add(this.b_meterValueData);
            this.p_MeterValueSampleCondiguration.Controls.Add(this.tb_meterValueData);
            this.p_MeterValueSampleCondiguration.Controls.Add(this.jalvirixLabel12);
            this.p_MeterValueSampleCondiguration.Controls.Add(this.jalvirixLabel11);
            this.p_MeterValueSampleCondiguration.Controls.Add(this.nb_meterValueSampleInterval);
            this.p_MeterValueSampleCondiguration.Controls.Add(this.l_meterValueInterval);
            resources.ApplyResources(this.p_MeterValueSampleCondiguration, "p_MeterValueSampleCondiguration");
            this.p_MeterValueSampleCondiguration.Name = "p_MeterValueSampleCondiguration";
            // 
            // b_meterValueData
            // 
            resources.ApplyResources(this.b_meterValueData, "b_meterValueData");
            this.b_meterValueData.JalvirixStyle = JalvirixButtonStyle.OEM; // [OEM-CUSTOMIZATION]
            this.b_meterValueData.Name = "b_meterValueData";
            this.b_meterValueData.UseVisualStyleBackColor = true;
            this.b_meterValueData.Click += new System.EventHandler(this.b_meterValueData_Click);
            // 
            // tb_meterValueData
            // 
            resources.ApplyResources(this.tb_meterValueData, "tb_meterValueData");
            this.tb_meterValueData.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_meterValueData.JalvirixStyle = JalvirixTextBoxStyle.OEM; // [OEM-CUSTOMIZATION]
            this.tb_meterValueData.Name = "tb_meterValueData";
            // 
            // jalvirixLabel12
            // 
            resources.ApplyResources(this.jalvirixLabel12, "jalvirixLabel12");
            this.jalvirixLabel12.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel12.JalvirixStyle = JalvirixLabelStyle.Small; // [OEM-CUSTOMIZATION]
            this.jalvirixLabel12.Name = "jalvirixLabel12";
            // 
            // jalvirixLabel11
            // 
            resources.ApplyResources(this.jalvirixLabel11, "jalvirixLabel11");
            this.jalvirixLabel11.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel11.JalvirixStyle = JalvirixLabelStyle.Small; // [OEM-CUSTOMIZATION]
            this.jalvirixLabel11.Name = "jalvirixLabel11";
            // 
            // nb_meterValueSampleInterval
            // 
            resources.ApplyResources(this.nb_meterValueSampleInterval, "nb_meterValueSampleInterval");
            this.nb_meterValueSampleInterval.JalvirixStyle = JalvirixNumericBoxStyle.OEM; // [OEM-CUSTOMIZATION]
            this.nb_meterValueSampleInterval.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.nb_meterValueSampleInterval.Name = "nb_meterValueSampleInterval";
            this.nb_meterValueSampleInterval.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nb_meterValueSampleInterval.Validated += new System.EventHandler(this.ValidateMeterValueSampleInterval);
            // 
            // l_meterValueInterval
            // 
            resources.ApplyResources(this.l_meterValueInterval, "l_meterValueInterval");
            this.l_meterValueInterval.ForeColor = System.Drawing.Color.Black;
            this.l_meterValueInterval.JalvirixStyle = JalvirixLabelStyle.Small; // [OEM-CUSTOMIZATION]
            this.l_meterValueInterval.Name = "l_meterValueInterval";
            // 
            // tt_ocpp
            // 
            this.tt_ocpp.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_ocpp.StyleManager = null;
            this.tt_ocpp.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // frmExternalOcpp
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmExternalOcpp";
            this.Load += new System.EventHandler(this.frmExternalOcpp_Load);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.frmExternalOcpp_MouseClick);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.p_workingMode.ResumeLayout(false);
            this.p_workingMode.PerformLayout();
            this.p_ExtCentralSystem.ResumeLayout(false);
            this.p_ExtCentralSystem.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_portCS)).EndInit();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.p_smartCharging.ResumeLayout(false);
            this.p_smartCharging.PerformLayout();
            this.p_singleChargerConfig.ResumeLayout(false);
            this.p_singleChargerConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_connectors)).EndInit();
            this.p_devicesConfig.ResumeLayout(false);
            this.p_devicesConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_keepAlive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_port)).EndInit();
            this.p_multiChargerConfig.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_chargers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_heartBeat)).EndInit();
            this.p_MeterValueSampleCondiguration.ResumeLayout(false);
            this.p_MeterValueSampleCondiguration.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_meterValueSampleInterval)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
