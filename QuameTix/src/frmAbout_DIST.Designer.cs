namespace QuameTix
{
    public partial class frmAbout_DIST
    {


        //Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        //Required by the Windows Form Designer
        protected internal System.ComponentModel.IContainer components;
        protected internal System.Windows.Forms.Panel panel1;
        protected internal System.Windows.Forms.PictureBox pb_logoIntesis;
        protected internal System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private JalvirixLabel label1;
        private JalvirixLabel l_version;
        private JalvirixButton b_save;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout_DIST));
            panel1 = new System.Windows.Forms.Panel();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            label1 = new JalvirixLabel();
            l_version = new JalvirixLabel();
            b_save = new JalvirixButton();
            pb_logoIntesis = new System.Windows.Forms.PictureBox();
            panel1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pb_logoIntesis)).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.Controls.Add(tableLayoutPanel1);
            panel1.Controls.Add(b_save);
            panel1.Controls.Add(pb_logoIntesis);
            panel1.Name = "panel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(label1, 0, 0);
            tableLayoutPanel1.Controls.Add(l_version, 0, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = System.Drawing.Color.DimGray;
            label1.JalvirixStyle = JalvirixLabelStyle.Title;
            label1.Name = "label1";
            // 
            // l_version
            // 
            resources.ApplyResources(l_version, "l_version");
            l_version.ForeColor = System.Drawing.Color.DimGray;
            l_version.JalvirixStyle = JalvirixLabelStyle.Title;
            l_version.Name = "l_version";
            // 
            // b_save
            // 
            resources.ApplyResources(b_save, "b_save");
            b_save.BackColor = System.Drawing.Color.FromArgb(224, 236, 224);
            b_save.ForeColor = System.Drawing.Color.DimGray;
            b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_save.Name = "b_save";
            b_save.UseVisualStyleBackColor = false;
            b_save.Click += new System.EventHandler(b_close_Click);
            // 
            // pb_logoIntesis
            // 
            pb_logoIntesis.BackColor = System.Drawing.Color.White;
            pb_logoIntesis.BackgroundImage = Properties.Resources.Logo_Braretix;
            resources.ApplyResources(pb_logoIntesis, "pb_logoIntesis");
            pb_logoIntesis.Name = "pb_logoIntesis";
            pb_logoIntesis.TabStop = false;
            // 
            // frmAbout_DIST
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(panel1);
            KeyPreview = true;
            Name = "frmAbout_DIST";
            Resizable = false;
            ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            ShowMessageCancel = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            Load += new System.EventHandler(frmAbout_Load);
            panel1.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pb_logoIntesis)).EndInit();
            ResumeLayout(false);
        }
    }
}
