namespace QuameTix
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    partial class frmImportV4
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        protected internal IContainer components = null;
        /// <summary>
        /// Main panel of the form
        /// </summary>
        protected internal Panel p_importV4;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        protected internal DataGridViewButtonColumn dataGridViewButtonColumn1;
        protected internal DataGridViewButtonColumn dataGridViewButtonColumn2;
        /// <summary>
        /// Panel for V4 Project info
        /// </summary>
        protected internal Panel p_projInfo;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel metroLabel1;
        private JalvirixButton b_browse;
        private JalvirixLabel metroLabel4;
        private JalvirixLabel metroLabel3;
        private JalvirixLabel metroLabel2;
        private JalvirixLabel metroLabel7;
        private JalvirixLabel metroLabel5;
        private JalvirixLabel metroLabel6;
        private JalvirixLabel metroLabel14;
        private JalvirixLabel l_linkboxVer;
        private JalvirixLabel l_modified;
        private JalvirixLabel l_mapsSupport;
        private JalvirixLabel l_extProt;
        private JalvirixLabel l_intProt;
        private JalvirixLabel l_projName;
        private JalvirixLabel l_sent;
        private JalvirixLabel metroLabel9;
        private JalvirixLabel l_desc;
        private JalvirixLabel metroLabel11;
        private JalvirixButton b_v4Projects;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImportV4));
            this.p_importV4 = new System.Windows.Forms.Panel();
            this.b_v4Projects = new JalvirixButton();
            this.metroLabel1 = new JalvirixLabel();
            this.b_browse = new JalvirixButton();
            this.p_projInfo = new System.Windows.Forms.Panel();
            this.l_desc = new JalvirixLabel();
            this.metroLabel9 = new JalvirixLabel();
            this.metroLabel11 = new JalvirixLabel();
            this.l_sent = new JalvirixLabel();
            this.metroLabel14 = new JalvirixLabel();
            this.l_linkboxVer = new JalvirixLabel();
            this.l_modified = new JalvirixLabel();
            this.l_mapsSupport = new JalvirixLabel();
            this.l_extProt = new JalvirixLabel();
            this.l_intProt = new JalvirixLabel();
            this.l_projName = new JalvirixLabel();
            this.metroLabel7 = new JalvirixLabel();
            this.metroLabel5 = new JalvirixLabel();
            this.metroLabel6 = new JalvirixLabel();
            this.metroLabel4 = new JalvirixLabel();
            this.metroLabel3 = new JalvirixLabel();
            this.metroLabel2 = new JalvirixLabel();
            this.b_save = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.p_importV4.SuspendLayout();
            this.p_projInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_importV4
            // 
            resources.ApplyResources(this.p_importV4, "p_importV4");
            this.p_importV4.Controls.Add(this.b_v4Projects);
            this.p_importV4.Controls.Add(this.metroLabel1);
            this.p_importV4.Controls.Add(this.b_browse);
            this.p_importV4.Controls.Add(this.p_projInfo);
            this.p_importV4.Controls.Add(this.b_save);
            this.p_importV4.Controls.Add(this.b_cancel);
            this.p_importV4.Name = "p_importV4";
            // 
            // b_v4Projects
            // 
            resources.ApplyResources(this.b_v4Projects, "b_v4Projects");
            this.b_v4Projects.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_v4Projects.ForeColor = System.Drawing.Color.DimGray;
            this.b_v4Projects.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_v4Projects.Name = "b_v4Projects";
            this.b_v4Projects.UseVisualStyleBackColor = false;
            this.b_v4Projects.Click += new System.EventHandler(this.b_v4Projects_Click);
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.Black;
            this.metroLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel1.Name = "metroLabel1";
            // 
            // b_browse
            // 
            resources.ApplyResources(this.b_browse, "b_browse");
            this.b_browse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_browse.ForeColor = System.Drawing.Color.DimGray;
            this.b_browse.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_browse.Name = "b_browse";
            this.b_browse.UseVisualStyleBackColor = false;
            this.b_browse.Click += new System.EventHandler(this.b_browse_Click);
            // 
            // p_projInfo
            // 
            resources.ApplyResources(this.p_projInfo, "p_projInfo");
            this.p_projInfo.Controls.Add(this.l_desc);
            this.p_projInfo.Controls.Add(this.metroLabel9);
            this.p_projInfo.Controls.Add(this.metroLabel11);
            this.p_projInfo.Controls.Add(this.l_sent);
            this.p_projInfo.Controls.Add(this.metroLabel14);
            this.p_projInfo.Controls.Add(this.l_linkboxVer);
            this.p_projInfo.Controls.Add(this.l_modified);
            this.p_projInfo.Controls.Add(this.l_mapsSupport);
            this.p_projInfo.Controls.Add(this.l_extProt);
            this.p_projInfo.Controls.Add(this.l_intProt);
            this.p_projInfo.Controls.Add(this.l_projName);
            this.p_projInfo.Controls.Add(this.metroLabel7);
            this.p_projInfo.Controls.Add(this.metroLabel5);
            this.p_projInfo.Controls.Add(this.metroLabel6);
            this.p_projInfo.Controls.Add(this.metroLabel4);
            this.p_projInfo.Controls.Add(this.metroLabel3);
            this.p_projInfo.Controls.Add(this.metroLabel2);
            this.p_projInfo.Name = "p_projInfo";
            // 
            // l_desc
            // 
            resources.ApplyResources(this.l_desc, "l_desc");
            this.l_desc.ForeColor = System.Drawing.Color.Black;
            this.l_desc.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_desc.Name = "l_desc";
            // 
            // metroLabel9
            // 
            resources.ApplyResources(this.metroLabel9, "metroLabel9");
            this.metroLabel9.ForeColor = System.Drawing.Color.Black;
            this.metroLabel9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel9.Name = "metroLabel9";
            // 
            // metroLabel11
            // 
            resources.ApplyResources(this.metroLabel11, "metroLabel11");
            this.metroLabel11.ForeColor = System.Drawing.Color.Black;
            this.metroLabel11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel11.Name = "metroLabel11";
            // 
            // l_sent
            // 
            resources.ApplyResources(this.l_sent, "l_sent");
            this.l_sent.ForeColor = System.Drawing.Color.Black;
            this.l_sent.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_sent.Name = "l_sent";
            // 
            // metroLabel14
            // 
            resources.ApplyResources(this.metroLabel14, "metroLabel14");
            this.metroLabel14.ForeColor = System.Drawing.Color.Black;
            this.metroLabel14.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel14.Name = "metroLabel14";
            // 
            // l_linkboxVer
            // 
            resources.ApplyResources(this.l_linkboxVer, "l_linkboxVer");
            this.l_linkboxVer.ForeColor = System.Drawing.Color.Black;
            this.l_linkboxVer.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_linkboxVer.Name = "l_linkboxVer";
            // 
            // l_modified
            // 
            resources.ApplyResources(this.l_modified, "l_modified");
            this.l_modified.ForeColor = System.Drawing.Color.Black;
            this.l_modified.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_modified.Name = "l_modified";
            // 
            // l_mapsSupport
            // 
            resources.ApplyResources(this.l_mapsSupport, "l_mapsSupport");
            this.l_mapsSupport.ForeColor = System.Drawing.Color.Black;
            this.l_mapsSupport.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_mapsSupport.Name = "l_mapsSupport";
            // 
            // l_extProt
            // 
            resources.ApplyResources(this.l_extProt, "l_extProt");
            this.l_extProt.ForeColor = System.Drawing.Color.Black;
            this.l_extProt.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_extProt.Name = "l_extProt";
            // 
            // l_intProt
            // 
            resources.ApplyResources(this.l_intProt, "l_intProt");
            this.l_intProt.ForeColor = System.Drawing.Color.Black;
            this.l_intProt.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_intProt.Name = "l_intProt";
            // 
            // l_projName
            // 
            resources.ApplyResources(this.l_projName, "l_projName");
            this.l_projName.ForeColor = System.Drawing.Color.Black;
            this.l_projName.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_projName.Name = "l_projName";
            // 
            // metroLabel7
            // 
            resources.ApplyResources(this.metroLabel7, "metroLabel7");
            this.metroLabel7.ForeColor = System.Drawing.Color.Black;
            this.metroLabel7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel7.Name = "metroLabel7";
            // 
            // metroLabel5
            // 
            resources.ApplyResources(this.metroLabel5, "metroLabel5");
            this.metroLabel5.ForeColor = System.Drawing.Color.Black;
            this.metroLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel5.Name = "metroLabel5";
            // 
            // metroLabel6
            // 
            resources.ApplyResources(this.metroLabel6, "metroLabel6");
            this.metroLabel6.ForeColor = System.Drawing.Color.Black;
            this.metroLabel6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel6.Name = "metroLabel6";
            // 
            // metroLabel4
            // 
            resources.ApplyResources(this.metroLabel4, "metroLabel4");
            this.metroLabel4.ForeColor = System.Drawing.Color.Black;
            this.metroLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel4.Name = "metroLabel4";
            // 
            // metroLabel3
            // 
            resources.ApplyResources(this.metroLabel3, "metroLabel3");
            this.metroLabel3.ForeColor = System.Drawing.Color.Black;
            this.metroLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel3.Name = "metroLabel3";
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = System.Drawing.Color.Black;
            this.metroLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel2.Name = "metroLabel2";
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewButtonColumn1
            // 
            this.dataGridViewButtonColumn1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewButtonColumn2
            // 
            this.dataGridViewButtonColumn2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.dataGridViewButtonColumn2, "dataGridViewButtonColumn2");
            this.dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
            // 
            // frmImportV4
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.p_importV4);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmImportV4";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.DropShadow;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.p_importV4.ResumeLayout(false);
            this.p_importV4.PerformLayout();
            this.p_projInfo.ResumeLayout(false);
            this.p_projInfo.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
