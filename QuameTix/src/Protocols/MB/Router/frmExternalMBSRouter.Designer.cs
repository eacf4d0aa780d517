using System.Drawing;
using System.Windows.Forms;

namespace QuameTix.Protocols.MB.Router
{
    partial class frmExternalMBSRouter
    {
        /// <summary> 
        /// Variable del diseñador requerida.
        /// </summary>
        protected internal System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExternalMBSRouter));
            this.panel2 = new System.Windows.Forms.Panel();
            this.p_RTUConfig = new System.Windows.Forms.Panel();
            this.nb_devTimeout = new QuameTix.NumericBoxEx();
            this.metroLabel1 = new QuameTix.JalvirixLabel();
            this.nb_timeInterFrame = new QuameTix.NumericBoxEx();
            this.label8 = new QuameTix.JalvirixLabel();
            this.label10 = new QuameTix.JalvirixLabel();
            this.label11 = new QuameTix.JalvirixLabel();
            this.label12 = new QuameTix.JalvirixLabel();
            this.cb_stopBits = new QuameTix.ComboBoxEx();
            this.cb_parity = new QuameTix.ComboBoxEx();
            this.cb_dataBits = new QuameTix.ComboBoxEx();
            this.label7 = new QuameTix.JalvirixLabel();
            this.label6 = new QuameTix.JalvirixLabel();
            this.cb_dataType = new QuameTix.ComboBoxEx();
            this.cb_baudrate = new QuameTix.ComboBoxEx();
            this.label3 = new QuameTix.JalvirixLabel();
            this.p_TCPConfig = new System.Windows.Forms.Panel();
            this.label14 = new QuameTix.JalvirixLabel();
            this.nb_keepAlive = new QuameTix.NumericBoxEx();
            this.label9 = new QuameTix.JalvirixLabel();
            this.nb_tcpPort = new QuameTix.NumericBoxEx();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label4 = new QuameTix.JalvirixLabel();
            this.tt_internalMBS = new MetroFramework.Components.MetroToolTip();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.p_RTUConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeInterFrame)).BeginInit();
            this.p_TCPConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_keepAlive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpPort)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            this.panel2.Name = "panel2";
            this.tt_internalMBS.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // p_RTUConfig
            // 
            resources.ApplyResources(this.p_RTUConfig, "p_RTUConfig");
            this.p_RTUConfig.Controls.Add(this.nb_devTimeout);
            this.p_RTUConfig.Controls.Add(this.metroLabel1);
            this.p_RTUConfig.Controls.Add(this.nb_timeInterFrame);
            this.p_RTUConfig.Controls.Add(this.label8);
            this.p_RTUConfig.Controls.Add(this.label10);
            this.p_RTUConfig.Controls.Add(this.label11);
            this.p_RTUConfig.Controls.Add(this.label12);
            this.p_RTUConfig.Controls.Add(this.cb_stopBits);
            this.p_RTUConfig.Controls.Add(this.cb_parity);
            this.p_RTUConfig.Controls.Add(this.cb_dataBits);
            this.p_RTUConfig.Controls.Add(this.label7);
            this.p_RTUConfig.Controls.Add(this.label6);
            this.p_RTUConfig.Controls.Add(this.cb_dataType);
            this.p_RTUConfig.Controls.Add(this.cb_baudrate);
            this.p_RTUConfig.Controls.Add(this.panel2);
            this.p_RTUConfig.Controls.Add(this.label3);
            this.p_RTUConfig.Name = "p_RTUConfig";
            this.tt_internalMBS.SetToolTip(this.p_RTUConfig, resources.GetString("p_RTUConfig.ToolTip"));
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
            this.tt_internalMBS.SetToolTip(this.nb_devTimeout, resources.GetString("nb_devTimeout.ToolTip"));
            this.nb_devTimeout.Value = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nb_devTimeout.Validated += new System.EventHandler(this.control_Leave);
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.Black;
            this.metroLabel1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel1.Name = "metroLabel1";
            this.tt_internalMBS.SetToolTip(this.metroLabel1, resources.GetString("metroLabel1.ToolTip"));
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
            this.tt_internalMBS.SetToolTip(this.nb_timeInterFrame, resources.GetString("nb_timeInterFrame.ToolTip"));
            this.nb_timeInterFrame.Validated += new System.EventHandler(this.control_Leave);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            this.tt_internalMBS.SetToolTip(this.label8, resources.GetString("label8.ToolTip"));
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            this.tt_internalMBS.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            this.tt_internalMBS.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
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
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            this.tt_internalMBS.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            this.tt_internalMBS.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label3.Name = "label3";
            this.tt_internalMBS.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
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
            this.label14.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label14.Name = "label14";
            this.tt_internalMBS.SetToolTip(this.label14, resources.GetString("label14.ToolTip"));
            // 
            // nb_keepAlive
            // 
            resources.ApplyResources(this.nb_keepAlive, "nb_keepAlive");
            this.nb_keepAlive.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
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
            this.label9.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            this.tt_internalMBS.SetToolTip(this.label9, resources.GetString("label9.ToolTip"));
            // 
            // nb_tcpPort
            // 
            resources.ApplyResources(this.nb_tcpPort, "nb_tcpPort");
            this.nb_tcpPort.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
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
            47808,
            0,
            0,
            0});
            this.nb_tcpPort.ValueChanged += new System.EventHandler(this.nb_tcpPort_ValueChanged);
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
            this.label4.JalvirixStyle = QuameTix.JalvirixLabelStyle.Title;
            this.label4.Name = "label4";
            this.tt_internalMBS.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // tt_internalMBS
            // 
            this.tt_internalMBS.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_internalMBS.StyleManager = null;
            this.tt_internalMBS.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.p_TCPConfig);
            this.flowLayoutPanel1.Controls.Add(this.p_RTUConfig);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.tt_internalMBS.SetToolTip(this.flowLayoutPanel1, resources.GetString("flowLayoutPanel1.ToolTip"));
            // 
            // frmExternalMBSRouter
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmExternalMBSRouter";
            this.tt_internalMBS.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.frmExternalMBSRouter_Load);
            this.p_RTUConfig.ResumeLayout(false);
            this.p_RTUConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeInterFrame)).EndInit();
            this.p_TCPConfig.ResumeLayout(false);
            this.p_TCPConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_keepAlive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_tcpPort)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        protected internal System.Windows.Forms.Panel panel2;
        protected internal JalvirixLabel label3;
        protected internal System.Windows.Forms.Panel p_RTUConfig;
        protected internal System.Windows.Forms.Panel p_TCPConfig;
        protected internal System.Windows.Forms.Panel panel4;
        protected internal JalvirixLabel label4;
        public ComboBoxEx cb_dataType;
        public ComboBoxEx cb_baudrate;
        protected internal JalvirixLabel label7;
        protected internal JalvirixLabel label6;
        protected internal JalvirixLabel label9;
        public NumericBoxEx nb_tcpPort;
        public ComboBoxEx cb_stopBits;
        public ComboBoxEx cb_parity;
        public ComboBoxEx cb_dataBits;
        protected internal JalvirixLabel label10;
        protected internal JalvirixLabel label11;
        protected internal JalvirixLabel label12;
        protected internal MetroFramework.Components.MetroToolTip tt_internalMBS;
        protected internal JalvirixLabel label14;
        public NumericBoxEx nb_keepAlive;
        protected internal JalvirixLabel label8;
        public NumericBoxEx nb_devTimeout;
        protected internal JalvirixLabel metroLabel1;
        public NumericBoxEx nb_timeInterFrame;
        protected internal FlowLayoutPanel flowLayoutPanel1;
    }
}
