namespace QuameTix
{
    partial class frmFilterConfiguration
    {
        /// <summary>
        /// Required designer variable.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFilterConfiguration));
            this.p_usb = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.metroLabel2 = new JalvirixLabel();
            this.rb_displayHighlight = new JalvirixRadioButton();
            this.rb_displayFilter = new JalvirixRadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new JalvirixLabel();
            this.tb_filterText = new JalvirixTextBox();
            this.metroLabel1 = new JalvirixLabel();
            this.label13 = new JalvirixLabel();
            this.rb_typeRegex = new JalvirixRadioButton();
            this.rb_typePlain = new JalvirixRadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label11 = new JalvirixLabel();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.tt_filterConfig = new MetroFramework.Components.MetroToolTip();
            this.p_usb.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_usb
            // 
            resources.ApplyResources(this.p_usb, "p_usb");
            this.p_usb.Controls.Add(this.panel3);
            this.p_usb.Controls.Add(this.tb_filterText);
            this.p_usb.Controls.Add(this.metroLabel1);
            this.p_usb.Controls.Add(this.label13);
            this.p_usb.Controls.Add(this.rb_typeRegex);
            this.p_usb.Controls.Add(this.rb_typePlain);
            this.p_usb.Controls.Add(this.panel2);
            this.p_usb.Controls.Add(this.label11);
            this.p_usb.Controls.Add(this.b_cancel);
            this.p_usb.Controls.Add(this.b_save);
            this.p_usb.Name = "p_usb";
            this.tt_filterConfig.SetToolTip(this.p_usb, resources.GetString("p_usb.ToolTip"));
            // 
            // panel3
            //
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.metroLabel2);
            this.panel3.Controls.Add(this.rb_displayHighlight);
            this.panel3.Controls.Add(this.rb_displayFilter);
            this.panel3.Controls.Add(this.panel1);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Name = "panel3";
            this.tt_filterConfig.SetToolTip(this.panel3, resources.GetString("panel3.ToolTip"));
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = System.Drawing.Color.Black;
            this.metroLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel2.Name = "metroLabel2";
            this.tt_filterConfig.SetToolTip(this.metroLabel2, resources.GetString("metroLabel2.ToolTip"));
            // 
            // rb_displayHighlight
            // 
            resources.ApplyResources(this.rb_displayHighlight, "rb_displayHighlight");
            this.rb_displayHighlight.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_displayHighlight.Name = "rb_displayHighlight";
            this.tt_filterConfig.SetToolTip(this.rb_displayHighlight, resources.GetString("rb_displayHighlight.ToolTip"));
            // 
            // rb_displayFilter
            // 
            resources.ApplyResources(this.rb_displayFilter, "rb_displayFilter");
            this.rb_displayFilter.Checked = true;
            this.rb_displayFilter.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_displayFilter.Name = "rb_displayFilter";
            this.rb_displayFilter.TabStop = true;
            this.tt_filterConfig.SetToolTip(this.rb_displayFilter, resources.GetString("rb_displayFilter.ToolTip"));
            // 
            // panel1
            //
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Name = "panel1";
            this.tt_filterConfig.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // label2
            //
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.DimGray;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label2.Name = "label2";
            this.tt_filterConfig.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // tb_filterText
            // 
            resources.ApplyResources(this.tb_filterText, "tb_filterText");
            this.tb_filterText.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_filterText.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_filterText.Name = "tb_filterText";
            this.tt_filterConfig.SetToolTip(this.tb_filterText, resources.GetString("tb_filterText.ToolTip"));
            // 
            // metroLabel1
            //
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.Black;
            this.metroLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel1.Name = "metroLabel1";
            this.tt_filterConfig.SetToolTip(this.metroLabel1, resources.GetString("metroLabel1.ToolTip"));
            // 
            // label13
            //
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            this.tt_filterConfig.SetToolTip(this.label13, resources.GetString("label13.ToolTip"));
            // 
            // rb_typeRegex
            // 
            resources.ApplyResources(this.rb_typeRegex, "rb_typeRegex");
            this.rb_typeRegex.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_typeRegex.Name = "rb_typeRegex";
            this.tt_filterConfig.SetToolTip(this.rb_typeRegex, resources.GetString("rb_typeRegex.ToolTip"));
            // 
            // rb_typePlain
            // 
            resources.ApplyResources(this.rb_typePlain, "rb_typePlain");
            this.rb_typePlain.Checked = true;
            this.rb_typePlain.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_typePlain.Name = "rb_typePlain";
            this.rb_typePlain.TabStop = true;
            this.tt_filterConfig.SetToolTip(this.rb_typePlain, resources.GetString("rb_typePlain.ToolTip"));
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            this.panel2.Name = "panel2";
            this.tt_filterConfig.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.DimGray;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label11.Name = "label11";
            this.tt_filterConfig.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // b_cancel
            //
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.tt_filterConfig.SetToolTip(this.b_cancel, resources.GetString("b_cancel.ToolTip"));
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            //
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.tt_filterConfig.SetToolTip(this.b_save, resources.GetString("b_save.ToolTip"));
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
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
            // tt_filterConfig
            // 
            this.tt_filterConfig.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_filterConfig.StyleManager = null;
            this.tt_filterConfig.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmFilterConfiguration
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.p_usb);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFilterConfiguration";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.ShowMessageCancel = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tt_filterConfig.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.frmUSBSettings_Load);
            this.p_usb.ResumeLayout(false);
            this.p_usb.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        protected internal System.Windows.Forms.Panel p_usb;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        protected internal System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        protected internal System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
        protected internal System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn2;
        protected internal System.Windows.Forms.Panel panel1;
        protected internal System.Windows.Forms.Panel panel2;
        protected internal MetroFramework.Components.MetroToolTip tt_filterConfig;
        private System.Windows.Forms.Panel panel3;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel label2;
        private JalvirixLabel label11;
        private JalvirixRadioButton rb_typeRegex;
        private JalvirixRadioButton rb_typePlain;
        private JalvirixRadioButton rb_displayHighlight;
        private JalvirixRadioButton rb_displayFilter;
        private JalvirixLabel metroLabel1;
        private JalvirixLabel label13;
        private JalvirixLabel metroLabel2;
        private JalvirixTextBox tb_filterText;
    }
}
