namespace QuameTix
{
    using MetroFramework.Forms;

    partial class frmExport : MetroForm
    {        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        protected internal System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuameTix.frmExport));
            this.p_export = new QuameTix.TransparentPanel();
            this.b_cancel = new QuameTix.JalvirixButton();
            this.tc_exportMode = new QuameTix.CustomTabControlLeft();
            this.tp_excel = new System.Windows.Forms.TabPage();
            this.label1 = new QuameTix.JalvirixLabel();
            this.b_export = new QuameTix.JalvirixButton();
            this.tp_edeBacnet = new System.Windows.Forms.TabPage();
            this.label2 = new QuameTix.JalvirixLabel();
            this.b_exportEDE = new QuameTix.JalvirixButton();
            this.tp_gsdPRT = new System.Windows.Forms.TabPage();
            this.metroLabel1 = new QuameTix.JalvirixLabel();
            this.b_exportGSD = new QuameTix.JalvirixButton();
            this.tp_csvKnx = new System.Windows.Forms.TabPage();
            this.intesisLabel1 = new QuameTix.JalvirixLabel();
            this.b_exportCSV = new QuameTix.JalvirixButton();
            this.p_export.SuspendLayout();
            this.tc_exportMode.SuspendLayout();
            this.tp_excel.SuspendLayout();
            this.tp_edeBacnet.SuspendLayout();
            this.tp_gsdPRT.SuspendLayout();
            this.tp_csvKnx.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_export
            // 
            resources.ApplyResources(this.p_export, "p_export");
            this.p_export.Controls.Add(this.b_cancel);
            this.p_export.Controls.Add(this.tc_exportMode);
            this.p_export.Name = "p_export";
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_cancel.ForeColor = System.Drawing.Color.DimGray;
            this.b_cancel.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.UseVisualStyleBackColor = false;
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // tc_exportMode
            // 
            resources.ApplyResources(this.tc_exportMode, "tc_exportMode");
            this.tc_exportMode.Controls.Add(this.tp_excel);
            this.tc_exportMode.Controls.Add(this.tp_edeBacnet);
            this.tc_exportMode.Controls.Add(this.tp_gsdPRT);
            this.tc_exportMode.Controls.Add(this.tp_csvKnx);
            this.tc_exportMode.Multiline = true;
            this.tc_exportMode.Name = "tc_exportMode";
            this.tc_exportMode.SelectedIndex = 0;
            this.tc_exportMode.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            // 
            // tp_excel
            // 
            this.tp_excel.BackColor = System.Drawing.Color.White;
            this.tp_excel.Controls.Add(this.label1);
            this.tp_excel.Controls.Add(this.b_export);
            resources.ApplyResources(this.tp_excel, "tp_excel");
            this.tp_excel.Name = "tp_excel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            // 
            // b_export
            // 
            this.b_export.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_export.ForeColor = System.Drawing.Color.DimGray;
            this.b_export.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_export, "b_export");
            this.b_export.Name = "b_export";
            this.b_export.UseVisualStyleBackColor = false;
            this.b_export.Click += new System.EventHandler(this.b_export_Click);
            // 
            // tp_edeBacnet
            // 
            this.tp_edeBacnet.BackColor = System.Drawing.Color.White;
            this.tp_edeBacnet.Controls.Add(this.label2);
            this.tp_edeBacnet.Controls.Add(this.b_exportEDE);
            resources.ApplyResources(this.tp_edeBacnet, "tp_edeBacnet");
            this.tp_edeBacnet.Name = "tp_edeBacnet";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            // 
            // b_exportEDE
            // 
            this.b_exportEDE.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_exportEDE.ForeColor = System.Drawing.Color.DimGray;
            this.b_exportEDE.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_exportEDE, "b_exportEDE");
            this.b_exportEDE.Name = "b_exportEDE";
            this.b_exportEDE.UseVisualStyleBackColor = false;
            this.b_exportEDE.Click += new System.EventHandler(this.b_exportEDE_Click);
            // 
            // tp_gsdPRT
            // 
            this.tp_gsdPRT.BackColor = System.Drawing.Color.White;
            this.tp_gsdPRT.Controls.Add(this.metroLabel1);
            this.tp_gsdPRT.Controls.Add(this.b_exportGSD);
            resources.ApplyResources(this.tp_gsdPRT, "tp_gsdPRT");
            this.tp_gsdPRT.Name = "tp_gsdPRT";
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.Black;
            this.metroLabel1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.metroLabel1.Name = "metroLabel1";
            // 
            // b_exportGSD
            // 
            this.b_exportGSD.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_exportGSD.ForeColor = System.Drawing.Color.DimGray;
            this.b_exportGSD.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_exportGSD, "b_exportGSD");
            this.b_exportGSD.Name = "b_exportGSD";
            this.b_exportGSD.UseVisualStyleBackColor = false;
            this.b_exportGSD.Click += new System.EventHandler(this.b_exportGSD_Click);
            // 
            // tp_csvKnx
            // 
            this.tp_csvKnx.BackColor = System.Drawing.Color.White;
            this.tp_csvKnx.Controls.Add(this.intesisLabel1);
            this.tp_csvKnx.Controls.Add(this.b_exportCSV);
            resources.ApplyResources(this.tp_csvKnx, "tp_csvKnx");
            this.tp_csvKnx.Name = "tp_csvKnx";
            // 
            // intesisLabel1
            // 
            resources.ApplyResources(this.intesisLabel1, "intesisLabel1");
            this.intesisLabel1.ForeColor = System.Drawing.Color.Black;
            this.intesisLabel1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.intesisLabel1.Name = "intesisLabel1";
            // 
            // b_exportCSV
            // 
            this.b_exportCSV.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(236)))), ((int)(((byte)(224)))));
            this.b_exportCSV.ForeColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.b_exportCSV, "b_exportCSV");
            this.b_exportCSV.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_exportCSV.Name = "b_exportCSV";
            this.b_exportCSV.UseVisualStyleBackColor = false;
            this.b_exportCSV.Click += new System.EventHandler(this.b_exportCSV_Click);
            // 
            // frmExport
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.p_export);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "frmExport";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmExport_Load);
            this.p_export.ResumeLayout(false);
            this.tc_exportMode.ResumeLayout(false);
            this.tp_excel.ResumeLayout(false);
            this.tp_excel.PerformLayout();
            this.tp_edeBacnet.ResumeLayout(false);
            this.tp_edeBacnet.PerformLayout();
            this.tp_gsdPRT.ResumeLayout(false);
            this.tp_gsdPRT.PerformLayout();
            this.tp_csvKnx.ResumeLayout(false);
            this.tp_csvKnx.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private TransparentPanel p_export;
        private CustomTabControlLeft tc_exportMode;
        protected internal System.Windows.Forms.TabPage tp_excel;
        protected internal System.Windows.Forms.TabPage tp_edeBacnet;
        protected internal System.Windows.Forms.TabPage tp_gsdPRT;
        private JalvirixLabel label1;
        private JalvirixButton b_export;
        private JalvirixButton b_cancel;
        private JalvirixLabel label2;
        private JalvirixButton b_exportEDE;
        private JalvirixLabel metroLabel1;
        private JalvirixButton b_exportGSD;
        private System.Windows.Forms.TabPage tp_csvKnx;
        private JalvirixLabel intesisLabel1;
        private JalvirixButton b_exportCSV;
    }
}
