using System.ComponentModel;
using System.Windows.Forms;

namespace QuameTix
{
    partial class frmAbout_PAN
    {
        /// <summary>
        /// Necessary designer variable.
        /// </summary>
        protected internal System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout_PAN));
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new JalvirixLabel();
            this.l_version = new JalvirixLabel();
            this.label2 = new JalvirixLabel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.b_save = new JalvirixButton();
            this.cb_analyticsEnabled = new JalvirixCheckBox();
            this.pb_logoJalvirix = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_logoJalvirix)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Controls.Add(this.pb_logoJalvirix);
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.l_version, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.linkLabel1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.b_save, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.cb_analyticsEnabled, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.tableLayoutPanel1.SetColumnSpan(this.label1, 2);
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label1.Name = "label1";
            // 
            // l_version
            // 
            resources.ApplyResources(this.l_version, "l_version");
            this.tableLayoutPanel1.SetColumnSpan(this.l_version, 2);
            this.l_version.ForeColor = System.Drawing.Color.DimGray;
            this.l_version.JalvirixStyle = JalvirixLabelStyle.Title;
            this.l_version.Name = "l_version";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.tableLayoutPanel1.SetColumnSpan(this.label2, 2);
            this.label2.ForeColor = System.Drawing.Color.DimGray;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label2.Name = "label2";
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.tableLayoutPanel1.SetColumnSpan(this.linkLabel1, 2);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_save.ForeColor = System.Drawing.Color.DimGray;
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.UseVisualStyleBackColor = false;
            this.b_save.Click += new System.EventHandler(this.b_close_Click);
            // 
            // cb_analyticsEnabled
            // 
            resources.ApplyResources(this.cb_analyticsEnabled, "cb_analyticsEnabled");
            this.cb_analyticsEnabled.Checked = true;
            this.cb_analyticsEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_analyticsEnabled.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_analyticsEnabled.Name = "cb_analyticsEnabled";
            // 
            // pb_logoJalvirix
            // 
            resources.ApplyResources(this.pb_logoJalvirix, "pb_logoJalvirix");
            this.pb_logoJalvirix.BackColor = System.Drawing.Color.White;
            this.pb_logoJalvirix.BackgroundImage = global::QuameTix.Properties.Resources.Logo_Lorvolin;
            this.pb_logoJalvirix.Name = "pb_logoJalvirix";
            this.pb_logoJalvirix.TabStop = false;
            // 
            // frmAbout_PAN
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.Name = "frmAbout_PAN";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmAbout_Load);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_logoJalvirix)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        protected internal System.Windows.Forms.Panel panel1;
        protected internal System.Windows.Forms.PictureBox pb_logoJalvirix;
        protected internal System.Windows.Forms.LinkLabel linkLabel1;
        protected internal System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private JalvirixLabel label1;
        private JalvirixLabel l_version;
        private JalvirixButton b_save;
        private JalvirixLabel label2;
        private JalvirixCheckBox cb_analyticsEnabled;
    }
}
