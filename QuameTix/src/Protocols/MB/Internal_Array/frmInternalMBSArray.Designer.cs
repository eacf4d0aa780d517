namespace QuameTix.Protocols.MB.Internal_Array
{
    partial class frmInternalMBSArray
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInternalMBSArray));
            this.p_gwConfig = new System.Windows.Forms.Panel();
            this.jalvirixLabel2 = new JalvirixLabel();
            this.cb_dataType = new ComboBoxEx();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.label10 = new JalvirixLabel();
            this.label11 = new JalvirixLabel();
            this.label7 = new JalvirixLabel();
            this.label12 = new JalvirixLabel();
            this.cb_stopBits = new ComboBoxEx();
            this.cb_parity = new ComboBoxEx();
            this.cb_dataBits = new ComboBoxEx();
            this.label8 = new JalvirixLabel();
            this.label6 = new JalvirixLabel();
            this.nb_slaveNumber = new NumericBoxEx();
            this.cb_baudrate = new ComboBoxEx();
            this.label5 = new JalvirixLabel();
            this.cb_conType = new ComboBoxEx();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label3 = new JalvirixLabel();
            this.tv_gateways = new TreeViewGateways();
            this.tt_internal = new MetroFramework.Components.MetroToolTip();
            this.p_gwConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_slaveNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // p_gwConfig
            // 
            this.p_gwConfig.Controls.Add(this.jalvirixLabel2);
            this.p_gwConfig.Controls.Add(this.cb_dataType);
            this.p_gwConfig.Controls.Add(this.jalvirixLabel1);
            this.p_gwConfig.Controls.Add(this.label10);
            this.p_gwConfig.Controls.Add(this.label11);
            this.p_gwConfig.Controls.Add(this.label7);
            this.p_gwConfig.Controls.Add(this.label12);
            this.p_gwConfig.Controls.Add(this.cb_stopBits);
            this.p_gwConfig.Controls.Add(this.cb_parity);
            this.p_gwConfig.Controls.Add(this.cb_dataBits);
            this.p_gwConfig.Controls.Add(this.label8);
            this.p_gwConfig.Controls.Add(this.label6);
            this.p_gwConfig.Controls.Add(this.nb_slaveNumber);
            this.p_gwConfig.Controls.Add(this.cb_baudrate);
            this.p_gwConfig.Controls.Add(this.label5);
            this.p_gwConfig.Controls.Add(this.cb_conType);
            this.p_gwConfig.Controls.Add(this.panel2);
            this.p_gwConfig.Controls.Add(this.label3);
            resources.ApplyResources(this.p_gwConfig, "p_gwConfig");
            this.p_gwConfig.Name = "p_gwConfig";
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.jalvirixLabel2.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel2.Name = "jalvirixLabel2";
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
            this.cb_dataType.SelectedIndexChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = System.Drawing.Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label12.Name = "label12";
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
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // nb_slaveNumber
            // 
            resources.ApplyResources(this.nb_slaveNumber, "nb_slaveNumber");
            this.nb_slaveNumber.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_slaveNumber.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nb_slaveNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_slaveNumber.Name = "nb_slaveNumber";
            this.nb_slaveNumber.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nb_slaveNumber.ValueChanged += new System.EventHandler(this.GatewayConfigChanged);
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
            this.cb_baudrate.SelectedIndexChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            // 
            // cb_conType
            // 
            this.cb_conType.BackColor = System.Drawing.Color.White;
            this.cb_conType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_conType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_conType, "cb_conType");
            this.cb_conType.FormattingEnabled = true;
            this.cb_conType.GreyedBackColor = false;
            this.cb_conType.Items.AddRange(new object[] {
            resources.GetString("cb_conType.Items"),
            resources.GetString("cb_conType.Items1")});
            this.cb_conType.Name = "cb_conType";
            this.cb_conType.SelectedIndexChanged += new System.EventHandler(this.GatewayConfigChanged);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label3.Name = "label3";
            // 
            // tv_gateways
            // 
            this.tv_gateways.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tv_gateways.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            resources.ApplyResources(this.tv_gateways, "tv_gateways");
            this.tv_gateways.ItemHeight = 20;
            this.tv_gateways.Name = "tv_gateways";
            this.tv_gateways.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tv_gateways_DrawNode);
            this.tv_gateways.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_gateways_AfterSelect);
            this.tv_gateways.Validating += new System.ComponentModel.CancelEventHandler(this.tv_gateways_Validating);
            // 
            // tt_internal
            // 
            this.tt_internal.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_internal.StyleManager = null;
            this.tt_internal.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmInternalMBSArray
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tv_gateways);
            this.Controls.Add(this.p_gwConfig);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmInternalMBSArray";
            this.Load += new System.EventHandler(this.frmInternalMBSArray_Load);
            this.p_gwConfig.ResumeLayout(false);
            this.p_gwConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_slaveNumber)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        protected internal System.Windows.Forms.Panel p_gwConfig;
        private JalvirixLabel label10;
        private JalvirixLabel label11;
        private JalvirixLabel label12;
        public ComboBoxEx cb_stopBits;
        public ComboBoxEx cb_parity;
        public ComboBoxEx cb_dataBits;
        private JalvirixLabel label8;
        private JalvirixLabel label7;
        private JalvirixLabel label6;
        public NumericBoxEx nb_slaveNumber;
        public ComboBoxEx cb_dataType;
        public ComboBoxEx cb_baudrate;
        private JalvirixLabel label5;
        public ComboBoxEx cb_conType;
        protected internal System.Windows.Forms.Panel panel2;
        private JalvirixLabel label3;
        private TreeViewGateways tv_gateways;
        private JalvirixLabel jalvirixLabel2;
        private JalvirixLabel jalvirixLabel1;
        protected internal MetroFramework.Components.MetroToolTip tt_internal;
    }
}
