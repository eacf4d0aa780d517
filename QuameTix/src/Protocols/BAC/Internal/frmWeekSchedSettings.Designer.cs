namespace QuameTix.Protocols.BAC.Internal
{
    partial class frmWeekSchedSettings
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        protected internal System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary> 
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWeekSchedSettings));
            this.p_main = new System.Windows.Forms.Panel();
            this.p_tv = new System.Windows.Forms.Panel();
            this.nb_value = new QuameTix.NumericBoxEx();
            this.cb_isEndOfDay = new QuameTix.JalvirixCheckBox();
            this.l_valueType = new QuameTix.JalvirixLabel();
            this.label6 = new QuameTix.JalvirixLabel();
            this.dtp_toTime = new System.Windows.Forms.DateTimePicker();
            this.dtp_fromTime = new System.Windows.Forms.DateTimePicker();
            this.label5 = new QuameTix.JalvirixLabel();
            this.label4 = new QuameTix.JalvirixLabel();
            this.label2 = new QuameTix.JalvirixLabel();
            this.label1 = new QuameTix.JalvirixLabel();
            this.cb_weekDay = new QuameTix.ComboBoxEx();
            this.b_addTV = new QuameTix.JalvirixButton();
            this.lb_timeValues = new System.Windows.Forms.ListBox();
            this.b_deleteTV = new QuameTix.JalvirixButton();
            this.label3 = new QuameTix.JalvirixLabel();
            this.b_cancel = new QuameTix.JalvirixButton();
            this.b_save = new QuameTix.JalvirixButton();
            this.tt_weekSched = new MetroFramework.Components.MetroToolTip();
            this.p_main.SuspendLayout();
            this.p_tv.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_value)).BeginInit();
            this.SuspendLayout();
            // 
            // p_main
            // 
            resources.ApplyResources(this.p_main, "p_main");
            this.p_main.Controls.Add(this.p_tv);
            this.p_main.Controls.Add(this.label1);
            this.p_main.Controls.Add(this.cb_weekDay);
            this.p_main.Controls.Add(this.b_addTV);
            this.p_main.Controls.Add(this.lb_timeValues);
            this.p_main.Controls.Add(this.b_deleteTV);
            this.p_main.Controls.Add(this.label3);
            this.p_main.Controls.Add(this.b_cancel);
            this.p_main.Controls.Add(this.b_save);
            this.p_main.Name = "p_main";
            this.tt_weekSched.SetToolTip(this.p_main, resources.GetString("p_main.ToolTip"));
            // 
            // p_tv
            // 
            resources.ApplyResources(this.p_tv, "p_tv");
            this.p_tv.Controls.Add(this.nb_value);
            this.p_tv.Controls.Add(this.cb_isEndOfDay);
            this.p_tv.Controls.Add(this.l_valueType);
            this.p_tv.Controls.Add(this.label6);
            this.p_tv.Controls.Add(this.dtp_toTime);
            this.p_tv.Controls.Add(this.dtp_fromTime);
            this.p_tv.Controls.Add(this.label5);
            this.p_tv.Controls.Add(this.label4);
            this.p_tv.Controls.Add(this.label2);
            this.p_tv.Name = "p_tv";
            this.tt_weekSched.SetToolTip(this.p_tv, resources.GetString("p_tv.ToolTip"));
            // 
            // nb_value
            // 
            resources.ApplyResources(this.nb_value, "nb_value");
            this.nb_value.DecimalPlaces = 2;
            this.nb_value.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_value.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nb_value.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.nb_value.Name = "nb_value";
            this.tt_weekSched.SetToolTip(this.nb_value, resources.GetString("nb_value.ToolTip"));
            this.nb_value.ValueChanged += new System.EventHandler(this.ValueChanged);
            this.nb_value.Leave += new System.EventHandler(this.UpdateTVName);
            // 
            // cb_isEndOfDay
            // 
            resources.ApplyResources(this.cb_isEndOfDay, "cb_isEndOfDay");
            this.cb_isEndOfDay.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_isEndOfDay.Name = "cb_isEndOfDay";
            this.tt_weekSched.SetToolTip(this.cb_isEndOfDay, resources.GetString("cb_isEndOfDay.ToolTip"));
            this.cb_isEndOfDay.CheckedChanged += new System.EventHandler(this.cb_excHasEndTV_CheckedChanged);
            this.cb_isEndOfDay.Leave += new System.EventHandler(this.UpdateTVName);
            // 
            // l_valueType
            // 
            resources.ApplyResources(this.l_valueType, "l_valueType");
            this.l_valueType.ForeColor = System.Drawing.Color.Black;
            this.l_valueType.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_valueType.Name = "l_valueType";
            this.tt_weekSched.SetToolTip(this.l_valueType, resources.GetString("l_valueType.ToolTip"));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            this.tt_weekSched.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // dtp_toTime
            // 
            resources.ApplyResources(this.dtp_toTime, "dtp_toTime");
            this.dtp_toTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtp_toTime.Name = "dtp_toTime";
            this.dtp_toTime.ShowUpDown = true;
            this.tt_weekSched.SetToolTip(this.dtp_toTime, resources.GetString("dtp_toTime.ToolTip"));
            this.dtp_toTime.ValueChanged += new System.EventHandler(this.ValueChanged);
            this.dtp_toTime.Leave += new System.EventHandler(this.UpdateTVName);
            // 
            // dtp_fromTime
            // 
            resources.ApplyResources(this.dtp_fromTime, "dtp_fromTime");
            this.dtp_fromTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtp_fromTime.Name = "dtp_fromTime";
            this.dtp_fromTime.ShowUpDown = true;
            this.tt_weekSched.SetToolTip(this.dtp_fromTime, resources.GetString("dtp_fromTime.ToolTip"));
            this.dtp_fromTime.ValueChanged += new System.EventHandler(this.ValueChanged);
            this.dtp_fromTime.Leave += new System.EventHandler(this.UpdateTVName);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            this.tt_weekSched.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            this.tt_weekSched.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            this.tt_weekSched.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            this.tt_weekSched.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // cb_weekDay
            // 
            resources.ApplyResources(this.cb_weekDay, "cb_weekDay");
            this.cb_weekDay.BackColor = System.Drawing.Color.White;
            this.cb_weekDay.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_weekDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_weekDay.FormattingEnabled = true;
            this.cb_weekDay.GreyedBackColor = false;
            this.cb_weekDay.Items.AddRange(new object[] {
            resources.GetString("cb_weekDay.Items"),
            resources.GetString("cb_weekDay.Items1"),
            resources.GetString("cb_weekDay.Items2"),
            resources.GetString("cb_weekDay.Items3"),
            resources.GetString("cb_weekDay.Items4"),
            resources.GetString("cb_weekDay.Items5"),
            resources.GetString("cb_weekDay.Items6")});
            this.cb_weekDay.Name = "cb_weekDay";
            this.tt_weekSched.SetToolTip(this.cb_weekDay, resources.GetString("cb_weekDay.ToolTip"));
            this.cb_weekDay.SelectedIndexChanged += new System.EventHandler(this.cb_weekDay_SelectedIndexChanged);
            // 
            // b_addTV
            // 
            resources.ApplyResources(this.b_addTV, "b_addTV");
            this.b_addTV.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_addTV.Name = "b_addTV";
            this.tt_weekSched.SetToolTip(this.b_addTV, resources.GetString("b_addTV.ToolTip"));
            this.b_addTV.Click += new System.EventHandler(this.b_addTV_Click);
            // 
            // lb_timeValues
            // 
            resources.ApplyResources(this.lb_timeValues, "lb_timeValues");
            this.lb_timeValues.FormattingEnabled = true;
            this.lb_timeValues.Name = "lb_timeValues";
            this.tt_weekSched.SetToolTip(this.lb_timeValues, resources.GetString("lb_timeValues.ToolTip"));
            this.lb_timeValues.SelectedIndexChanged += new System.EventHandler(this.lb_timeValues_SelectedIndexChanged);
            // 
            // b_deleteTV
            // 
            resources.ApplyResources(this.b_deleteTV, "b_deleteTV");
            this.b_deleteTV.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_deleteTV.Name = "b_deleteTV";
            this.tt_weekSched.SetToolTip(this.b_deleteTV, resources.GetString("b_deleteTV.ToolTip"));
            this.b_deleteTV.Click += new System.EventHandler(this.b_deleteTV_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label3.Name = "label3";
            this.tt_weekSched.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.CausesValidation = false;
            this.b_cancel.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.tt_weekSched.SetToolTip(this.b_cancel, resources.GetString("b_cancel.ToolTip"));
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.tt_weekSched.SetToolTip(this.b_save, resources.GetString("b_save.ToolTip"));
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // tt_weekSched
            // 
            this.tt_weekSched.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_weekSched.StyleManager = null;
            this.tt_weekSched.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmWeekSchedSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ControlBox = false;
            this.Controls.Add(this.p_main);
            this.KeyPreview = true;
            this.Name = "frmWeekSchedSettings";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.tt_weekSched.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.frmCalItemSettings_Load);
            this.p_main.ResumeLayout(false);
            this.p_main.PerformLayout();
            this.p_tv.ResumeLayout(false);
            this.p_tv.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_value)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        protected internal System.Windows.Forms.Panel p_main;
        protected internal System.Windows.Forms.DateTimePicker dtp_toTime;
        protected internal System.Windows.Forms.DateTimePicker dtp_fromTime;
        protected internal System.Windows.Forms.ListBox lb_timeValues;
        private ComboBoxEx cb_weekDay;
        private NumericBoxEx nb_value;
        protected internal System.Windows.Forms.Panel p_tv;
        protected internal MetroFramework.Components.MetroToolTip tt_weekSched;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixButton b_deleteTV;
        private JalvirixButton b_addTV;
        private JalvirixCheckBox cb_isEndOfDay;
        private JalvirixLabel label3;
        private JalvirixLabel label2;
        private JalvirixLabel label4;
        private JalvirixLabel label6;
        private JalvirixLabel label5;
        private JalvirixLabel l_valueType;
        private JalvirixLabel label1;
    }
}
