namespace QuameTix.Protocols.BAC.Internal
{
    partial class frmCalItemSettings
    {
        protected internal System.Windows.Forms.Panel p_main;
        protected internal System.Windows.Forms.Panel p_exception;
        protected internal System.ComponentModel.IContainer components = null;
        protected internal System.Windows.Forms.Panel p_calendarID;
        private ComboBoxEx cb_calendarID;
        protected internal System.Windows.Forms.Panel p_date;
        private QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker dtp_excDate;
        protected internal System.Windows.Forms.Panel p_dateRange;
        protected internal System.Windows.Forms.Panel p_weekNDays;
        private ComboBoxEx cb_weekDay;
        private ComboBoxEx cb_week;
        private ComboBoxEx cb_month;
        private QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker dtp_rangeTo;
        private QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker dtp_rangeFrom;
        protected internal System.Windows.Forms.DateTimePicker dtp_toTime;
        protected internal System.Windows.Forms.DateTimePicker dtp_fromTime;
        private ComboBoxEx cb_priority;
        protected internal System.Windows.Forms.ListBox lb_timeValues;
        protected internal System.Windows.Forms.Panel p_tv;
        private NumericBoxEx nb_value;
        protected internal MetroFramework.Components.MetroToolTip tt_exception;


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
        /// Mandatory method for the designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuameTix.Protocols.BAC.Internal.frmCalItemSettings));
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
            this.label8 = new QuameTix.JalvirixLabel();
            this.b_addTV = new QuameTix.JalvirixButton();
            this.lb_timeValues = new System.Windows.Forms.ListBox();
            this.b_deleteTV = new QuameTix.JalvirixButton();
            this.p_exception = new System.Windows.Forms.Panel();
            this.rb_excCalendarID = new QuameTix.JalvirixRadioButton();
            this.p_calendarID = new System.Windows.Forms.Panel();
            this.cb_calendarID = new ComboBoxEx();
            this.label18 = new QuameTix.JalvirixLabel();
            this.cb_priority = new ComboBoxEx();
            this.label7 = new QuameTix.JalvirixLabel();
            this.p_weekNDays = new System.Windows.Forms.Panel();
            this.label11 = new QuameTix.JalvirixLabel();
            this.label12 = new QuameTix.JalvirixLabel();
            this.cb_weekDay = new ComboBoxEx();
            this.cb_week = new ComboBoxEx();
            this.cb_month = new ComboBoxEx();
            this.label13 = new QuameTix.JalvirixLabel();
            this.rb_excDateRange = new QuameTix.JalvirixRadioButton();
            this.rb_excWeekNDay = new QuameTix.JalvirixRadioButton();
            this.p_date = new System.Windows.Forms.Panel();
            this.label14 = new QuameTix.JalvirixLabel();
            this.dtp_excDate = new QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker();
            this.rb_excDate = new QuameTix.JalvirixRadioButton();
            this.p_dateRange = new System.Windows.Forms.Panel();
            this.dtp_rangeTo = new QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker();
            this.dtp_rangeFrom = new QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker();
            this.label9 = new QuameTix.JalvirixLabel();
            this.label10 = new QuameTix.JalvirixLabel();
            this.label1 = new QuameTix.JalvirixLabel();
            this.label3 = new QuameTix.JalvirixLabel();
            this.tb_calItemName = new QuameTix.JalvirixTextBox();
            this.b_cancel = new QuameTix.JalvirixButton();
            this.b_save = new QuameTix.JalvirixButton();
            this.tt_exception = new MetroFramework.Components.MetroToolTip();
            this.p_main.SuspendLayout();
            this.p_tv.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_value)).BeginInit();
            this.p_exception.SuspendLayout();
            this.p_calendarID.SuspendLayout();
            this.p_weekNDays.SuspendLayout();
            this.p_date.SuspendLayout();
            this.p_dateRange.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_main
            // 
            resources.ApplyResources(this.p_main, "p_main");
            this.p_main.Controls.Add(this.p_tv);
            this.p_main.Controls.Add(this.label8);
            this.p_main.Controls.Add(this.b_addTV);
            this.p_main.Controls.Add(this.lb_timeValues);
            this.p_main.Controls.Add(this.b_deleteTV);
            this.p_main.Controls.Add(this.p_exception);
            this.p_main.Controls.Add(this.label3);
            this.p_main.Controls.Add(this.tb_calItemName);
            this.p_main.Controls.Add(this.b_cancel);
            this.p_main.Controls.Add(this.b_save);
            this.p_main.Name = "p_main";
            this.tt_exception.SetToolTip(this.p_main, resources.GetString("p_main.ToolTip"));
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
            this.tt_exception.SetToolTip(this.p_tv, resources.GetString("p_tv.ToolTip"));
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
            this.tt_exception.SetToolTip(this.nb_value, resources.GetString("nb_value.ToolTip"));
            this.nb_value.ValueChanged += new System.EventHandler(this.ValueChanged);
            this.nb_value.Leave += new System.EventHandler(this.UpdateTVName);
            this.nb_value.Validating += new System.ComponentModel.CancelEventHandler(this.nb_value_Validating);
            // 
            // cb_isEndOfDay
            // 
            resources.ApplyResources(this.cb_isEndOfDay, "cb_isEndOfDay");
            this.cb_isEndOfDay.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_isEndOfDay.Name = "cb_isEndOfDay";
            this.tt_exception.SetToolTip(this.cb_isEndOfDay, resources.GetString("cb_isEndOfDay.ToolTip"));
            this.cb_isEndOfDay.CheckedChanged += new System.EventHandler(this.cb_excHasEndTV_CheckedChanged);
            this.cb_isEndOfDay.Leave += new System.EventHandler(this.UpdateTVName);
            // 
            // l_valueType
            // 
            resources.ApplyResources(this.l_valueType, "l_valueType");
            this.l_valueType.ForeColor = System.Drawing.Color.Black;
            this.l_valueType.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.l_valueType.Name = "l_valueType";
            this.tt_exception.SetToolTip(this.l_valueType, resources.GetString("l_valueType.ToolTip"));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            this.tt_exception.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // dtp_toTime
            // 
            resources.ApplyResources(this.dtp_toTime, "dtp_toTime");
            this.dtp_toTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtp_toTime.Name = "dtp_toTime";
            this.dtp_toTime.ShowUpDown = true;
            this.tt_exception.SetToolTip(this.dtp_toTime, resources.GetString("dtp_toTime.ToolTip"));
            this.dtp_toTime.ValueChanged += new System.EventHandler(this.ValueChanged);
            this.dtp_toTime.Leave += new System.EventHandler(this.UpdateTVName);
            // 
            // dtp_fromTime
            // 
            resources.ApplyResources(this.dtp_fromTime, "dtp_fromTime");
            this.dtp_fromTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtp_fromTime.Name = "dtp_fromTime";
            this.dtp_fromTime.ShowUpDown = true;
            this.tt_exception.SetToolTip(this.dtp_fromTime, resources.GetString("dtp_fromTime.ToolTip"));
            this.dtp_fromTime.ValueChanged += new System.EventHandler(this.ValueChanged);
            this.dtp_fromTime.Leave += new System.EventHandler(this.UpdateTVName);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            this.tt_exception.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            this.tt_exception.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            this.tt_exception.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            this.tt_exception.SetToolTip(this.label8, resources.GetString("label8.ToolTip"));
            // 
            // b_addTV
            // 
            resources.ApplyResources(this.b_addTV, "b_addTV");
            this.b_addTV.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_addTV.Name = "b_addTV";
            this.tt_exception.SetToolTip(this.b_addTV, resources.GetString("b_addTV.ToolTip"));
            this.b_addTV.Click += new System.EventHandler(this.b_addTV_Click);
            // 
            // lb_timeValues
            // 
            resources.ApplyResources(this.lb_timeValues, "lb_timeValues");
            this.lb_timeValues.FormattingEnabled = true;
            this.lb_timeValues.Name = "lb_timeValues";
            this.tt_exception.SetToolTip(this.lb_timeValues, resources.GetString("lb_timeValues.ToolTip"));
            this.lb_timeValues.SelectedIndexChanged += new System.EventHandler(this.lb_timeValues_SelectedIndexChanged);
            // 
            // b_deleteTV
            // 
            resources.ApplyResources(this.b_deleteTV, "b_deleteTV");
            this.b_deleteTV.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_deleteTV.Name = "b_deleteTV";
            this.tt_exception.SetToolTip(this.b_deleteTV, resources.GetString("b_deleteTV.ToolTip"));
            this.b_deleteTV.Click += new System.EventHandler(this.b_deleteTV_Click);
            // 
            // p_exception
            // 
            resources.ApplyResources(this.p_exception, "p_exception");
            this.p_exception.Controls.Add(this.rb_excCalendarID);
            this.p_exception.Controls.Add(this.p_calendarID);
            this.p_exception.Controls.Add(this.cb_priority);
            this.p_exception.Controls.Add(this.label7);
            this.p_exception.Controls.Add(this.p_weekNDays);
            this.p_exception.Controls.Add(this.rb_excDateRange);
            this.p_exception.Controls.Add(this.rb_excWeekNDay);
            this.p_exception.Controls.Add(this.p_date);
            this.p_exception.Controls.Add(this.rb_excDate);
            this.p_exception.Controls.Add(this.p_dateRange);
            this.p_exception.Controls.Add(this.label1);
            this.p_exception.Name = "p_exception";
            this.tt_exception.SetToolTip(this.p_exception, resources.GetString("p_exception.ToolTip"));
            // 
            // rb_excCalendarID
            // 
            resources.ApplyResources(this.rb_excCalendarID, "rb_excCalendarID");
            this.rb_excCalendarID.ForeColor = System.Drawing.Color.Black;
            this.rb_excCalendarID.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_excCalendarID.Name = "rb_excCalendarID";
            this.tt_exception.SetToolTip(this.rb_excCalendarID, resources.GetString("rb_excCalendarID.ToolTip"));
            this.rb_excCalendarID.CheckedChanged += new System.EventHandler(this.ExceptionTypeChanged);
            // 
            // p_calendarID
            // 
            resources.ApplyResources(this.p_calendarID, "p_calendarID");
            this.p_calendarID.Controls.Add(this.cb_calendarID);
            this.p_calendarID.Controls.Add(this.label18);
            this.p_calendarID.Name = "p_calendarID";
            this.tt_exception.SetToolTip(this.p_calendarID, resources.GetString("p_calendarID.ToolTip"));
            // 
            // cb_calendarID
            // 
            resources.ApplyResources(this.cb_calendarID, "cb_calendarID");
            this.cb_calendarID.BackColor = System.Drawing.Color.White;
            this.cb_calendarID.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_calendarID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_calendarID.FormattingEnabled = true;
            this.cb_calendarID.GreyedBackColor = false;
            this.cb_calendarID.Name = "cb_calendarID";
            this.tt_exception.SetToolTip(this.cb_calendarID, resources.GetString("cb_calendarID.ToolTip"));
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.ForeColor = System.Drawing.Color.Black;
            this.label18.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label18.Name = "label18";
            this.tt_exception.SetToolTip(this.label18, resources.GetString("label18.ToolTip"));
            // 
            // cb_priority
            // 
            resources.ApplyResources(this.cb_priority, "cb_priority");
            this.cb_priority.BackColor = System.Drawing.Color.White;
            this.cb_priority.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_priority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_priority.FormattingEnabled = true;
            this.cb_priority.GreyedBackColor = false;
            this.cb_priority.Items.AddRange(new object[] {
            resources.GetString("cb_priority.Items"),
            resources.GetString("cb_priority.Items1"),
            resources.GetString("cb_priority.Items2"),
            resources.GetString("cb_priority.Items3"),
            resources.GetString("cb_priority.Items4"),
            resources.GetString("cb_priority.Items5"),
            resources.GetString("cb_priority.Items6"),
            resources.GetString("cb_priority.Items7"),
            resources.GetString("cb_priority.Items8"),
            resources.GetString("cb_priority.Items9"),
            resources.GetString("cb_priority.Items10"),
            resources.GetString("cb_priority.Items11"),
            resources.GetString("cb_priority.Items12"),
            resources.GetString("cb_priority.Items13"),
            resources.GetString("cb_priority.Items14"),
            resources.GetString("cb_priority.Items15")});
            this.cb_priority.Name = "cb_priority";
            this.tt_exception.SetToolTip(this.cb_priority, resources.GetString("cb_priority.ToolTip"));
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            this.tt_exception.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // p_weekNDays
            // 
            resources.ApplyResources(this.p_weekNDays, "p_weekNDays");
            this.p_weekNDays.Controls.Add(this.label11);
            this.p_weekNDays.Controls.Add(this.label12);
            this.p_weekNDays.Controls.Add(this.cb_weekDay);
            this.p_weekNDays.Controls.Add(this.cb_week);
            this.p_weekNDays.Controls.Add(this.cb_month);
            this.p_weekNDays.Controls.Add(this.label13);
            this.p_weekNDays.Name = "p_weekNDays";
            this.tt_exception.SetToolTip(this.p_weekNDays, resources.GetString("p_weekNDays.ToolTip"));
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            this.tt_exception.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label12.Name = "label12";
            this.tt_exception.SetToolTip(this.label12, resources.GetString("label12.ToolTip"));
            // 
            // cb_weekDay
            // 
            resources.ApplyResources(this.cb_weekDay, "cb_weekDay");
            this.cb_weekDay.BackColor = System.Drawing.Color.White;
            this.cb_weekDay.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_weekDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_weekDay.FormattingEnabled = true;
            this.cb_weekDay.GreyedBackColor = false;
            this.cb_weekDay.Name = "cb_weekDay";
            this.tt_exception.SetToolTip(this.cb_weekDay, resources.GetString("cb_weekDay.ToolTip"));
            // 
            // cb_week
            // 
            resources.ApplyResources(this.cb_week, "cb_week");
            this.cb_week.BackColor = System.Drawing.Color.White;
            this.cb_week.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_week.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_week.FormattingEnabled = true;
            this.cb_week.GreyedBackColor = false;
            this.cb_week.Items.AddRange(new object[] {
            resources.GetString("cb_week.Items"),
            resources.GetString("cb_week.Items1"),
            resources.GetString("cb_week.Items2"),
            resources.GetString("cb_week.Items3"),
            resources.GetString("cb_week.Items4"),
            resources.GetString("cb_week.Items5")});
            this.cb_week.Name = "cb_week";
            this.tt_exception.SetToolTip(this.cb_week, resources.GetString("cb_week.ToolTip"));
            // 
            // cb_month
            // 
            resources.ApplyResources(this.cb_month, "cb_month");
            this.cb_month.BackColor = System.Drawing.Color.White;
            this.cb_month.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_month.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_month.FormattingEnabled = true;
            this.cb_month.GreyedBackColor = false;
            this.cb_month.Name = "cb_month";
            this.tt_exception.SetToolTip(this.cb_month, resources.GetString("cb_month.ToolTip"));
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            this.tt_exception.SetToolTip(this.label13, resources.GetString("label13.ToolTip"));
            // 
            // rb_excDateRange
            // 
            resources.ApplyResources(this.rb_excDateRange, "rb_excDateRange");
            this.rb_excDateRange.ForeColor = System.Drawing.Color.Black;
            this.rb_excDateRange.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_excDateRange.Name = "rb_excDateRange";
            this.tt_exception.SetToolTip(this.rb_excDateRange, resources.GetString("rb_excDateRange.ToolTip"));
            this.rb_excDateRange.CheckedChanged += new System.EventHandler(this.ExceptionTypeChanged);
            // 
            // rb_excWeekNDay
            // 
            resources.ApplyResources(this.rb_excWeekNDay, "rb_excWeekNDay");
            this.rb_excWeekNDay.ForeColor = System.Drawing.Color.Black;
            this.rb_excWeekNDay.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_excWeekNDay.Name = "rb_excWeekNDay";
            this.tt_exception.SetToolTip(this.rb_excWeekNDay, resources.GetString("rb_excWeekNDay.ToolTip"));
            this.rb_excWeekNDay.CheckedChanged += new System.EventHandler(this.ExceptionTypeChanged);
            // 
            // p_date
            // 
            resources.ApplyResources(this.p_date, "p_date");
            this.p_date.Controls.Add(this.label14);
            this.p_date.Controls.Add(this.dtp_excDate);
            this.p_date.Name = "p_date";
            this.tt_exception.SetToolTip(this.p_date, resources.GetString("p_date.ToolTip"));
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.ForeColor = System.Drawing.Color.Black;
            this.label14.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label14.Name = "label14";
            this.tt_exception.SetToolTip(this.label14, resources.GetString("label14.ToolTip"));
            // 
            // dtp_excDate
            // 
            resources.ApplyResources(this.dtp_excDate, "dtp_excDate");
            this.dtp_excDate.AllowCheckboxes = true;
            this.dtp_excDate.HeaderColor = System.Drawing.Color.Empty;
            this.dtp_excDate.Name = "dtp_excDate";
            this.dtp_excDate.ReadOnly = true;
            this.tt_exception.SetToolTip(this.dtp_excDate, resources.GetString("dtp_excDate.ToolTip"));
            // 
            // rb_excDate
            // 
            resources.ApplyResources(this.rb_excDate, "rb_excDate");
            this.rb_excDate.ForeColor = System.Drawing.Color.Black;
            this.rb_excDate.JalvirixStyle = QuameTix.JalvirixRadioButtonStyle.OEM;
            this.rb_excDate.Name = "rb_excDate";
            this.tt_exception.SetToolTip(this.rb_excDate, resources.GetString("rb_excDate.ToolTip"));
            this.rb_excDate.CheckedChanged += new System.EventHandler(this.ExceptionTypeChanged);
            // 
            // p_dateRange
            // 
            resources.ApplyResources(this.p_dateRange, "p_dateRange");
            this.p_dateRange.Controls.Add(this.dtp_rangeTo);
            this.p_dateRange.Controls.Add(this.dtp_rangeFrom);
            this.p_dateRange.Controls.Add(this.label9);
            this.p_dateRange.Controls.Add(this.label10);
            this.p_dateRange.Name = "p_dateRange";
            this.tt_exception.SetToolTip(this.p_dateRange, resources.GetString("p_dateRange.ToolTip"));
            // 
            // dtp_rangeTo
            // 
            resources.ApplyResources(this.dtp_rangeTo, "dtp_rangeTo");
            this.dtp_rangeTo.AllowCheckboxes = false;
            this.dtp_rangeTo.BackColor = System.Drawing.SystemColors.Control;
            this.dtp_rangeTo.HeaderColor = System.Drawing.Color.Empty;
            this.dtp_rangeTo.Name = "dtp_rangeTo";
            this.tt_exception.SetToolTip(this.dtp_rangeTo, resources.GetString("dtp_rangeTo.ToolTip"));
            // 
            // dtp_rangeFrom
            // 
            resources.ApplyResources(this.dtp_rangeFrom, "dtp_rangeFrom");
            this.dtp_rangeFrom.AllowCheckboxes = false;
            this.dtp_rangeFrom.BackColor = System.Drawing.SystemColors.Control;
            this.dtp_rangeFrom.HeaderColor = System.Drawing.Color.Empty;
            this.dtp_rangeFrom.Name = "dtp_rangeFrom";
            this.tt_exception.SetToolTip(this.dtp_rangeFrom, resources.GetString("dtp_rangeFrom.ToolTip"));
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            this.tt_exception.SetToolTip(this.label9, resources.GetString("label9.ToolTip"));
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            this.tt_exception.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            this.tt_exception.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label3.Name = "label3";
            this.tt_exception.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // tb_calItemName
            // 
            resources.ApplyResources(this.tb_calItemName, "tb_calItemName");
            this.tb_calItemName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_calItemName.JalvirixStyle = QuameTix.JalvirixTextBoxStyle.OEM;
            this.tb_calItemName.Name = "tb_calItemName";
            this.tt_exception.SetToolTip(this.tb_calItemName, resources.GetString("tb_calItemName.ToolTip"));
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.tt_exception.SetToolTip(this.b_cancel, resources.GetString("b_cancel.ToolTip"));
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.tt_exception.SetToolTip(this.b_save, resources.GetString("b_save.ToolTip"));
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // tt_exception
            // 
            this.tt_exception.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_exception.StyleManager = null;
            this.tt_exception.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmCalItemSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ControlBox = false;
            this.Controls.Add(this.p_main);
            this.KeyPreview = true;
            this.Name = "frmCalItemSettings";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.tt_exception.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.frmCalItemSettings_Load);
            this.p_main.ResumeLayout(false);
            this.p_main.PerformLayout();
            this.p_tv.ResumeLayout(false);
            this.p_tv.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_value)).EndInit();
            this.p_exception.ResumeLayout(false);
            this.p_exception.PerformLayout();
            this.p_calendarID.ResumeLayout(false);
            this.p_calendarID.PerformLayout();
            this.p_weekNDays.ResumeLayout(false);
            this.p_weekNDays.PerformLayout();
            this.p_date.ResumeLayout(false);
            this.p_date.PerformLayout();
            this.p_dateRange.ResumeLayout(false);
            this.p_dateRange.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixLabel label3;
        private JalvirixTextBox tb_calItemName;
        private JalvirixLabel label1;
        private JalvirixLabel label2;
        private JalvirixLabel label4;
        private JalvirixRadioButton rb_excCalendarID;
        private JalvirixLabel label18;
        private JalvirixRadioButton rb_excDateRange;
        private JalvirixRadioButton rb_excWeekNDay;
        private JalvirixLabel label14;
        private JalvirixRadioButton rb_excDate;
        private JalvirixLabel label9;
        private JalvirixLabel label10;
        private JalvirixLabel label11;
        private JalvirixLabel label12;
        private JalvirixLabel label13;
        private JalvirixLabel label6;
        private JalvirixLabel label5;
        private JalvirixLabel l_valueType;
        private JalvirixLabel label7;
        private JalvirixButton b_deleteTV;
        private JalvirixButton b_addTV;
        private JalvirixCheckBox cb_isEndOfDay;
        private JalvirixLabel label8;
    }
}
