
namespace QuameTix
{
    partial class frmDiagnosticConsole
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDiagnosticConsole));
            this.cb_consoleText = new System.Windows.Forms.ComboBox();
            this.b_log = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.b_send = new JalvirixButton();
            this.cb_autoScroll = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.b_clear = new JalvirixButton();
            this.cb_enabled = new System.Windows.Forms.CheckBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.lb_consoleInfo = new QuameTix.Forms.Controls.DiagnosticListBox();
            this.metroButton1 = new JalvirixButton();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cb_consoleText
            // 
            resources.ApplyResources(this.cb_consoleText, "cb_consoleText");
            this.cb_consoleText.FormattingEnabled = true;
            this.cb_consoleText.Items.AddRange(new object[] {
            resources.GetString("cb_consoleText.Items"),
            resources.GetString("cb_consoleText.Items1")});
            this.cb_consoleText.Name = "cb_consoleText";
            // 
            // b_log
            // 
            resources.ApplyResources(this.b_log, "b_log");
            this.b_log.BackColor = System.Drawing.Color.Transparent;
            this.b_log.BackgroundImage = global::QuameTix.Properties.Resources.log_icon;
            this.b_log.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.b_log.FlatAppearance.BorderSize = 0;
            this.b_log.Name = "b_log";
            this.b_log.UseVisualStyleBackColor = false;
            this.b_log.Click += new System.EventHandler(this.b_log_Click);
            this.b_log.MouseEnter += new System.EventHandler(this.b_log_MouseEnter);
            this.b_log.MouseLeave += new System.EventHandler(this.b_log_MouseLeave);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.panel2.Controls.Add(this.cb_consoleText);
            this.panel2.Controls.Add(this.b_send);
            this.panel2.Name = "panel2";
            // 
            // b_send
            // 
            resources.ApplyResources(this.b_send, "b_send");
            this.b_send.BackColor = System.Drawing.Color.FromArgb(13, 128, 126);
            this.b_send.ForeColor = System.Drawing.Color.White;
            this.b_send.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_send.Name = "b_send";
            this.b_send.UseVisualStyleBackColor = false;
            this.b_send.Click += new System.EventHandler(this.b_send_Click);
            // 
            // cb_autoScroll
            // 
            resources.ApplyResources(this.cb_autoScroll, "cb_autoScroll");
            this.cb_autoScroll.Checked = true;
            this.cb_autoScroll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_autoScroll.ForeColor = System.Drawing.Color.White;
            this.cb_autoScroll.Name = "cb_autoScroll";
            this.cb_autoScroll.CheckedChanged += new System.EventHandler(this.cb_autoScroll_CheckedChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.FromArgb(20, 80, 179);
            this.panel1.Controls.Add(this.flowLayoutPanel1);
            this.panel1.Controls.Add(this.b_log);
            this.panel1.Name = "panel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.b_clear);
            this.flowLayoutPanel1.Controls.Add(this.cb_enabled);
            this.flowLayoutPanel1.Controls.Add(this.cb_autoScroll);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // b_clear
            // 
            resources.ApplyResources(this.b_clear, "b_clear");
            this.b_clear.BackColor = System.Drawing.Color.FromArgb(13, 128, 126);
            this.b_clear.ForeColor = System.Drawing.Color.White;
            this.b_clear.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_clear.Name = "b_clear";
            this.b_clear.UseVisualStyleBackColor = false;
            this.b_clear.Click += new System.EventHandler(this.b_clear_Click);
            // 
            // cb_enabled
            // 
            resources.ApplyResources(this.cb_enabled, "cb_enabled");
            this.cb_enabled.ForeColor = System.Drawing.Color.White;
            this.cb_enabled.Name = "cb_enabled";
            this.cb_enabled.UseVisualStyleBackColor = true;
            this.cb_enabled.CheckedChanged += new System.EventHandler(this.cb_enabled_CheckedChanged);
            // 
            // contextMenuStrip1
            // 
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // lb_consoleInfo
            // 
            resources.ApplyResources(this.lb_consoleInfo, "lb_consoleInfo");
            this.lb_consoleInfo.BackColor = System.Drawing.Color.White;
            this.lb_consoleInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lb_consoleInfo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lb_consoleInfo.Name = "lb_consoleInfo";
            this.lb_consoleInfo.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // metroButton1
            // 
            resources.ApplyResources(this.metroButton1, "metroButton1");
            this.metroButton1.BackColor = System.Drawing.Color.FromArgb(13, 128, 126);
            this.metroButton1.ForeColor = System.Drawing.Color.White;
            this.metroButton1.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.metroButton1.Name = "metroButton1";
            this.metroButton1.UseVisualStyleBackColor = false;
            this.metroButton1.Click += new System.EventHandler(this.b_clear_Click);
            // 
            // frmDiagnosticConsole
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ControlBox = false;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lb_consoleInfo);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Movable = false;
            this.Name = "frmDiagnosticConsole";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.Load += new System.EventHandler(this.frmDiagnosticConsole_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDiagnosticConsole_KeyDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmDiagnosticConsole_MouseMove);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private JalvirixButton b_send;
        protected internal System.Windows.Forms.ComboBox cb_consoleText;
        protected internal System.Windows.Forms.Button b_log;
        private JalvirixButton b_clear;
        protected internal QuameTix.Forms.Controls.DiagnosticListBox lb_consoleInfo;
        protected internal System.Windows.Forms.CheckBox cb_autoScroll;
        protected internal System.Windows.Forms.Panel panel2;
        protected internal System.Windows.Forms.Panel panel1;
        protected internal System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private JalvirixButton metroButton1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        protected internal System.Windows.Forms.CheckBox cb_enabled;
    }
}
