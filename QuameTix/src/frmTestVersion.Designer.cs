namespace QuameTix
{
    partial class frmTestVersion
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTestVersion));
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.l_warnUpdate = new JalvirixLabel();
            this.l_version = new JalvirixLabel();
            this.l_warnTestVersion = new JalvirixLabel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.pb_logoJalvirix = new System.Windows.Forms.PictureBox();
            this.b_save = new JalvirixButton();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_logoJalvirix)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Controls.Add(this.b_save);
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.l_warnUpdate, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.l_version, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.l_warnTestVersion, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.linkLabel1, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.pb_logoJalvirix, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // l_warnUpdate
            // 
            resources.ApplyResources(this.l_warnUpdate, "l_warnUpdate");
            this.l_warnUpdate.ForeColor = System.Drawing.Color.Black;
            this.l_warnUpdate.JalvirixStyle = JalvirixLabelStyle.Subtitle;
            this.l_warnUpdate.Name = "l_warnUpdate";
            // 
            // l_version
            // 
            resources.ApplyResources(this.l_version, "l_version");
            this.l_version.ForeColor = System.Drawing.Color.Black;
            this.l_version.JalvirixStyle = JalvirixLabelStyle.Subtitle;
            this.l_version.Name = "l_version";
            // 
            // l_warnTestVersion
            // 
            resources.ApplyResources(this.l_warnTestVersion, "l_warnTestVersion");
            this.l_warnTestVersion.ForeColor = System.Drawing.Color.Black;
            this.l_warnTestVersion.JalvirixStyle = JalvirixLabelStyle.Subtitle;
            this.l_warnTestVersion.Name = "l_warnTestVersion";
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // pb_logoJalvirix
            // 
            resources.ApplyResources(this.pb_logoJalvirix, "pb_logoJalvirix");
            this.pb_logoJalvirix.BackColor = System.Drawing.Color.White;
            this.pb_logoJalvirix.Name = "pb_logoJalvirix";
            this.pb_logoJalvirix.TabStop = false;
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            this.b_save.ForeColor = System.Drawing.Color.DimGray;
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.UseVisualStyleBackColor = false;
            this.b_save.Click += new System.EventHandler(this.b_close_Click);
            // 
            // frmTestVersion
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.Name = "frmTestVersion";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmTestVersion_Load);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_logoJalvirix)).EndInit();
            this.ResumeLayout(false);
        }

        protected internal System.Windows.Forms.Panel panel1;
        protected internal System.Windows.Forms.PictureBox pb_logoJalvirix;
        protected internal System.Windows.Forms.LinkLabel linkLabel1;
        protected internal System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private JalvirixLabel l_warnUpdate;
        private JalvirixLabel l_version;
        private JalvirixButton b_save;
        private JalvirixLabel l_warnTestVersion;
    }
}
