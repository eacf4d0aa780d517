namespace QuameTix.Protocols.PRT.External
{
    partial class frmExternalPrt
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected internal MetroFramework.Components.MetroToolTip tt_prt;
        private System.Windows.Forms.Panel p_options;
        private System.Windows.Forms.Panel p_dataSizes;
        private System.Windows.Forms.FlowLayoutPanel p_files;
        private JalvirixLabel l_title;
        private JalvirixLabel l_alignment;
        private JalvirixLabel l_dataSizeFrom;
        private JalvirixLabel l_dataSizeTo;
        public ComboBoxEx cb_alignment;
        public JalvirixCheckBox cb_wsEnabled;
        public JalvirixCheckBox cb_hicpEnabled;
        public JalvirixCheckBox cb_ftpEnabled;
        public JalvirixCheckBox cb_strictIOEnabled;
        public JalvirixCheckBox cb_autoSize;
        public NumericBoxEx nb_dataSizeFrom;
        public NumericBoxEx nb_dataSizeTo;
        private JalvirixButton b_ipSettings;
        private JalvirixButton b_exportReport;
        private JalvirixButton b_exportGSD;
        private JalvirixButton b_exportTAG;
        private JalvirixButton b_exportUDT;
        private JalvirixButton b_exportLSX;
        private JalvirixButton b_exportESD;

        /// <summary>
        ///  Clean up any resources being used.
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
            this.components = new System.ComponentModel.Container();
            this.tt_prt = new MetroFramework.Components.MetroToolTip();
            this.p_options = new System.Windows.Forms.Panel();
            this.p_dataSizes = new System.Windows.Forms.Panel();
            this.p_files = new System.Windows.Forms.FlowLayoutPanel();
            this.l_title = new JalvirixLabel();
            this.l_alignment = new JalvirixLabel();
            this.l_dataSizeFrom = new JalvirixLabel();
            this.l_dataSizeTo = new JalvirixLabel();
            this.cb_alignment = new ComboBoxEx();
            this.cb_wsEnabled = new JalvirixCheckBox();
            this.cb_hicpEnabled = new JalvirixCheckBox();
            this.cb_ftpEnabled = new JalvirixCheckBox();
            this.cb_strictIOEnabled = new JalvirixCheckBox();
            this.cb_autoSize = new JalvirixCheckBox();
            this.nb_dataSizeFrom = new NumericBoxEx();
            this.nb_dataSizeTo = new NumericBoxEx();
            this.b_ipSettings = new JalvirixButton();
            this.b_exportReport = new JalvirixButton();
            this.b_exportGSD = new JalvirixButton();
            this.b_exportTAG = new JalvirixButton();
            this.b_exportUDT = new JalvirixButton();
            this.b_exportLSX = new JalvirixButton();
            this.b_exportESD = new JalvirixButton();
            ((System.ComponentModel.ISupportInitialize)(this.nb_dataSizeFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_dataSizeTo)).BeginInit();
            this.p_options.SuspendLayout();
            this.p_dataSizes.SuspendLayout();
            this.p_files.SuspendLayout();
            this.SuspendLayout();
            // 
            // tt_prt
            // 
            this.tt_prt.Style = MetroFramework.MetroColorStyle.Blue;
            this.tt_prt.StyleManager = null;
            this.tt_prt.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // l_title
            // 
            this.l_title.AutoSize = true;
            this.l_title.JalvirixStyle = JalvirixLabelStyle.Title;
            this.l_title.Location = new System.Drawing.Point(10, 10);
            this.l_title.Name = "l_title";
            this.l_title.Text = "PROFINET";
            // 
            // p_options
            // 
            this.p_options.Controls.Add(this.l_alignment);
            this.p_options.Controls.Add(this.cb_alignment);
            this.p_options.Controls.Add(this.cb_wsEnabled);
            this.p_options.Controls.Add(this.cb_hicpEnabled);
            this.p_options.Controls.Add(this.cb_ftpEnabled);
            this.p_options.Controls.Add(this.cb_strictIOEnabled);
            this.p_options.Controls.Add(this.b_ipSettings);
            this.p_options.Location = new System.Drawing.Point(10, 45);
            this.p_options.Name = "p_options";
            this.p_options.Size = new System.Drawing.Size(420, 190);
            // 
            // l_alignment
            // 
            this.l_alignment.AutoSize = true;
            this.l_alignment.Location = new System.Drawing.Point(0, 8);
            this.l_alignment.Name = "l_alignment";
            this.l_alignment.Text = "Byte alignment";
            // 
            // cb_alignment
            // 
            this.cb_alignment.BackColor = System.Drawing.Color.White;
            this.cb_alignment.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_alignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_alignment.FormattingEnabled = true;
            this.cb_alignment.Items.AddRange(new object[] {
            "No alignment",
            "16 bit alignment",
            "32 bit alignment"});
            this.cb_alignment.Location = new System.Drawing.Point(150, 5);
            this.cb_alignment.Name = "cb_alignment";
            this.cb_alignment.Size = new System.Drawing.Size(160, 21);
            this.cb_alignment.SelectedIndexChanged += new System.EventHandler(this.OptionChanged);
            // 
            // cb_wsEnabled
            // 
            this.cb_wsEnabled.AutoSize = true;
            this.cb_wsEnabled.Location = new System.Drawing.Point(0, 40);
            this.cb_wsEnabled.Name = "cb_wsEnabled";
            this.cb_wsEnabled.Text = "Web server";
            this.cb_wsEnabled.CheckedChanged += new System.EventHandler(this.OptionChanged);
            // 
            // cb_hicpEnabled
            // 
            this.cb_hicpEnabled.AutoSize = true;
            this.cb_hicpEnabled.Location = new System.Drawing.Point(0, 65);
            this.cb_hicpEnabled.Name = "cb_hicpEnabled";
            this.cb_hicpEnabled.Text = "HICP";
            this.cb_hicpEnabled.CheckedChanged += new System.EventHandler(this.OptionChanged);
            // 
            // cb_ftpEnabled
            // 
            this.cb_ftpEnabled.AutoSize = true;
            this.cb_ftpEnabled.Location = new System.Drawing.Point(0, 90);
            this.cb_ftpEnabled.Name = "cb_ftpEnabled";
            this.cb_ftpEnabled.Text = "FTP server";
            this.cb_ftpEnabled.CheckedChanged += new System.EventHandler(this.OptionChanged);
            // 
            // cb_strictIOEnabled
            // 
            this.cb_strictIOEnabled.AutoSize = true;
            this.cb_strictIOEnabled.Location = new System.Drawing.Point(0, 115);
            this.cb_strictIOEnabled.Name = "cb_strictIOEnabled";
            this.cb_strictIOEnabled.Text = "Strict IO validation";
            this.cb_strictIOEnabled.CheckedChanged += new System.EventHandler(this.OptionChanged);
            // 
            // b_ipSettings
            // 
            this.b_ipSettings.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_ipSettings.Location = new System.Drawing.Point(0, 150);
            this.b_ipSettings.Name = "b_ipSettings";
            this.b_ipSettings.Size = new System.Drawing.Size(120, 28);
            this.b_ipSettings.Text = "IP settings";
            this.b_ipSettings.Click += new System.EventHandler(this.b_ipSettings_Click);
            // 
            // p_dataSizes
            // 
            this.p_dataSizes.Controls.Add(this.cb_autoSize);
            this.p_dataSizes.Controls.Add(this.l_dataSizeFrom);
            this.p_dataSizes.Controls.Add(this.nb_dataSizeFrom);
            this.p_dataSizes.Controls.Add(this.l_dataSizeTo);
            this.p_dataSizes.Controls.Add(this.nb_dataSizeTo);
            this.p_dataSizes.Location = new System.Drawing.Point(10, 240);
            this.p_dataSizes.Name = "p_dataSizes";
            this.p_dataSizes.Size = new System.Drawing.Size(420, 95);
            // 
            // cb_autoSize
            // 
            this.cb_autoSize.AutoSize = true;
            this.cb_autoSize.Location = new System.Drawing.Point(0, 5);
            this.cb_autoSize.Name = "cb_autoSize";
            this.cb_autoSize.Text = "Automatic IO sizes";
            this.cb_autoSize.CheckedChanged += new System.EventHandler(this.OptionChanged);
            // 
            // l_dataSizeFrom
            // 
            this.l_dataSizeFrom.AutoSize = true;
            this.l_dataSizeFrom.Location = new System.Drawing.Point(0, 35);
            this.l_dataSizeFrom.Name = "l_dataSizeFrom";
            this.l_dataSizeFrom.Text = "In data size (bytes)";
            // 
            // nb_dataSizeFrom
            // 
            this.nb_dataSizeFrom.Location = new System.Drawing.Point(150, 32);
            this.nb_dataSizeFrom.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_dataSizeFrom.Name = "nb_dataSizeFrom";
            this.nb_dataSizeFrom.Size = new System.Drawing.Size(80, 20);
            this.nb_dataSizeFrom.ValueChanged += new System.EventHandler(this.OptionChanged);
            this.nb_dataSizeFrom.Validated += new System.EventHandler(this.nb_dataSize_Validated);
            // 
            // l_dataSizeTo
            // 
            this.l_dataSizeTo.AutoSize = true;
            this.l_dataSizeTo.Location = new System.Drawing.Point(0, 65);
            this.l_dataSizeTo.Name = "l_dataSizeTo";
            this.l_dataSizeTo.Text = "Out data size (bytes)";
            // 
            // nb_dataSizeTo
            // 
            this.nb_dataSizeTo.Location = new System.Drawing.Point(150, 62);
            this.nb_dataSizeTo.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_dataSizeTo.Name = "nb_dataSizeTo";
            this.nb_dataSizeTo.Size = new System.Drawing.Size(80, 20);
            this.nb_dataSizeTo.ValueChanged += new System.EventHandler(this.OptionChanged);
            this.nb_dataSizeTo.Validated += new System.EventHandler(this.nb_dataSize_Validated);
            // 
            // p_files
            // 
            this.p_files.Controls.Add(this.b_exportReport);
            this.p_files.Controls.Add(this.b_exportGSD);
            this.p_files.Controls.Add(this.b_exportTAG);
            this.p_files.Controls.Add(this.b_exportUDT);
            this.p_files.Controls.Add(this.b_exportLSX);
            this.p_files.Controls.Add(this.b_exportESD);
            this.p_files.Location = new System.Drawing.Point(10, 345);
            this.p_files.Name = "p_files";
            this.p_files.Size = new System.Drawing.Size(420, 80);
            // 
            // b_exportReport
            // 
            this.b_exportReport.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_exportReport.Name = "b_exportReport";
            this.b_exportReport.Size = new System.Drawing.Size(120, 28);
            this.b_exportReport.Text = "Report";
            this.b_exportReport.Click += new System.EventHandler(this.b_exportReport_Click);
            // 
            // b_exportGSD
            // 
            this.b_exportGSD.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_exportGSD.Name = "b_exportGSD";
            this.b_exportGSD.Size = new System.Drawing.Size(120, 28);
            this.b_exportGSD.Text = "GSD file";
            this.b_exportGSD.Click += new System.EventHandler(this.b_exportGSD_Click);
            // 
            // b_exportTAG
            // 
            this.b_exportTAG.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_exportTAG.Name = "b_exportTAG";
            this.b_exportTAG.Size = new System.Drawing.Size(120, 28);
            this.b_exportTAG.Text = "Tags";
            this.b_exportTAG.Click += new System.EventHandler(this.b_exportTAG_Click);
            // 
            // b_exportUDT
            // 
            this.b_exportUDT.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_exportUDT.Name = "b_exportUDT";
            this.b_exportUDT.Size = new System.Drawing.Size(120, 28);
            this.b_exportUDT.Text = "UDT";
            this.b_exportUDT.Click += new System.EventHandler(this.b_exportUDT_Click);
            // 
            // b_exportLSX
            // 
            this.b_exportLSX.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_exportLSX.Name = "b_exportLSX";
            this.b_exportLSX.Size = new System.Drawing.Size(120, 28);
            this.b_exportLSX.Text = "L5X file";
            this.b_exportLSX.Click += new System.EventHandler(this.b_exportLSX_Click);
            // 
            // b_exportESD
            // 
            this.b_exportESD.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_exportESD.Name = "b_exportESD";
            this.b_exportESD.Size = new System.Drawing.Size(120, 28);
            this.b_exportESD.Text = "EDS file";
            this.b_exportESD.Click += new System.EventHandler(this.b_exportESD_Click);
            // 
            // frmExternalPrt
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(450, 440);
            this.Controls.Add(this.l_title);
            this.Controls.Add(this.p_options);
            this.Controls.Add(this.p_dataSizes);
            this.Controls.Add(this.p_files);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmExternalPrt";
            this.Load += new System.EventHandler(this.frmExternalPrt_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nb_dataSizeFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_dataSizeTo)).EndInit();
            this.p_options.ResumeLayout(false);
            this.p_options.PerformLayout();
            this.p_dataSizes.ResumeLayout(false);
            this.p_dataSizes.PerformLayout();
            this.p_files.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
