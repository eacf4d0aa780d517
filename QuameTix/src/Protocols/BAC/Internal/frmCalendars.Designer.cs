namespace QuameTix.Protocols.BAC.Internal
{
    partial class frmCalendars
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        protected internal System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCalendars));
            this.p_main = new System.Windows.Forms.Panel();
            this.label12 = new JalvirixLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.p_calendarsEmpty = new CustomPanel();
            this.label8 = new JalvirixLabel();
            this.label35 = new JalvirixLabel();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.b_removeCalendar = new JalvirixButton();
            this.b_addCalendar = new JalvirixButton();
            this.p_calendar = new System.Windows.Forms.Panel();
            this.nb_devInstance = new NumericBoxEx();
            this.label7 = new JalvirixLabel();
            this.label6 = new JalvirixLabel();
            this.label3 = new JalvirixLabel();
            this.tb_deviceName = new JalvirixTextBox();
            this.lb_calEntries = new System.Windows.Forms.ListBox();
            this.p_calEntry = new System.Windows.Forms.Panel();
            this.metroLabel1 = new JalvirixLabel();
            this.label4 = new JalvirixLabel();
            this.tb_entryName = new JalvirixTextBox();
            this.p_dateRange = new System.Windows.Forms.Panel();
            this.label2 = new JalvirixLabel();
            this.label1 = new JalvirixLabel();
            this.dtp_dateRangeTo = new QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker();
            this.dtp_dateRangeFrom = new QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker();
            this.p_weekNDays = new System.Windows.Forms.Panel();
            this.label11 = new JalvirixLabel();
            this.label10 = new JalvirixLabel();
            this.cb_weekDay = new ComboBoxEx();
            this.cb_week = new ComboBoxEx();
            this.cb_month = new ComboBoxEx();
            this.label9 = new JalvirixLabel();
            this.rb_date = new JalvirixRadioButton();
            this.p_date = new System.Windows.Forms.Panel();
            this.label5 = new JalvirixLabel();
            this.dtp_date = new QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker();
            this.rb_weekNDays = new JalvirixRadioButton();
            this.rb_dateRange = new JalvirixRadioButton();
            this.b_removeEntry = new JalvirixButton();
            this.b_addEntry = new JalvirixButton();
            this.lb_calendars = new System.Windows.Forms.ListBox();
            this.tt_calendars = new MetroFramework.Components.MetroToolTip();
            this.p_main.SuspendLayout();
            this.p_calendarsEmpty.SuspendLayout();
            this.p_calendar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devInstance)).BeginInit();
            this.p_calEntry.SuspendLayout();
            this.p_dateRange.SuspendLayout();
            this.p_weekNDays.SuspendLayout();
            this.p_date.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_main
            // 
            resources.ApplyResources(this.p_main, "p_main");
            this.p_main.Controls.Add(this.label12);
            this.p_main.Controls.Add(this.panel1);
            this.p_main.Controls.Add(this.p_calendarsEmpty);
            this.p_main.Controls.Add(this.b_cancel);
            this.p_main.Controls.Add(this.b_save);
            this.p_main.Controls.Add(this.b_removeCalendar);
            this.p_main.Controls.Add(this.b_addCalendar);
            this.p_main.Controls.Add(this.p_calendar);
            this.p_main.Controls.Add(this.lb_calendars);
            this.p_main.Name = "p_main";
            this.tt_calendars.SetToolTip(this.p_main, resources.GetString("p_main.ToolTip"));
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.DimGray;
            this.label12.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label12.Name = "label12";
            this.tt_calendars.SetToolTip(this.label12, resources.GetString("label12.ToolTip"));
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Name = "panel1";
            this.tt_calendars.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // p_calendarsEmpty
            // 
            resources.ApplyResources(this.p_calendarsEmpty, "p_calendarsEmpty");
            this.p_calendarsEmpty.BorderColor = System.Drawing.Color.Transparent;
            this.p_calendarsEmpty.Controls.Add(this.label8);
            this.p_calendarsEmpty.Controls.Add(this.label35);
            this.p_calendarsEmpty.Name = "p_calendarsEmpty";
            this.tt_calendars.SetToolTip(this.p_calendarsEmpty, resources.GetString("p_calendarsEmpty.ToolTip"));
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            this.tt_calendars.SetToolTip(this.label8, resources.GetString("label8.ToolTip"));
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.ForeColor = System.Drawing.Color.Black;
            this.label35.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label35.Name = "label35";
            this.tt_calendars.SetToolTip(this.label35, resources.GetString("label35.ToolTip"));
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.tt_calendars.SetToolTip(this.b_cancel, resources.GetString("b_cancel.ToolTip"));
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.tt_calendars.SetToolTip(this.b_save, resources.GetString("b_save.ToolTip"));
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // b_removeCalendar
            // 
            resources.ApplyResources(this.b_removeCalendar, "b_removeCalendar");
            this.b_removeCalendar.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_removeCalendar.Name = "b_removeCalendar";
            this.tt_calendars.SetToolTip(this.b_removeCalendar, resources.GetString("b_removeCalendar.ToolTip"));
            this.b_removeCalendar.Click += new System.EventHandler(this.b_removeCalendar_Click);
            // 
            // b_addCalendar
            // 
            resources.ApplyResources(this.b_addCalendar, "b_addCalendar");
            this.b_addCalendar.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_addCalendar.Name = "b_addCalendar";
            this.tt_calendars.SetToolTip(this.b_addCalendar, resources.GetString("b_addCalendar.ToolTip"));
            this.b_addCalendar.Click += new System.EventHandler(this.b_addCalendar_Click);
            // 
            // p_calendar
            // 
            resources.ApplyResources(this.p_calendar, "p_calendar");
            this.p_calendar.Controls.Add(this.nb_devInstance);
            this.p_calendar.Controls.Add(this.label7);
            this.p_calendar.Controls.Add(this.label6);
            this.p_calendar.Controls.Add(this.label3);
            this.p_calendar.Controls.Add(this.tb_deviceName);
            this.p_calendar.Controls.Add(this.lb_calEntries);
            this.p_calendar.Controls.Add(this.p_calEntry);
            this.p_calendar.Controls.Add(this.b_removeEntry);
            this.p_calendar.Controls.Add(this.b_addEntry);
            this.p_calendar.Name = "p_calendar";
            this.tt_calendars.SetToolTip(this.p_calendar, resources.GetString("p_calendar.ToolTip"));
            // 
            // nb_devInstance
            // 
            resources.ApplyResources(this.nb_devInstance, "nb_devInstance");
            this.nb_devInstance.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_devInstance.Maximum = new decimal(new int[] {
            4194303,
            0,
            0,
            0});
            this.nb_devInstance.Name = "nb_devInstance";
            this.tt_calendars.SetToolTip(this.nb_devInstance, resources.GetString("nb_devInstance.ToolTip"));
            this.nb_devInstance.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nb_devInstance.Validating += new System.ComponentModel.CancelEventHandler(this.tb_calInstance_Validating);
            this.nb_devInstance.Validated += new System.EventHandler(this.nb_devInstance_Validated);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            this.tt_calendars.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            this.tt_calendars.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label3.Name = "label3";
            this.tt_calendars.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // tb_deviceName
            // 
            resources.ApplyResources(this.tb_deviceName, "tb_deviceName");
            this.tb_deviceName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_deviceName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_deviceName.Name = "tb_deviceName";
            this.tt_calendars.SetToolTip(this.tb_deviceName, resources.GetString("tb_deviceName.ToolTip"));
            this.tb_deviceName.TextChanged += new System.EventHandler(this.ControlTextChanged);
            this.tb_deviceName.Leave += new System.EventHandler(this.tb_NCName_Leave);
            this.tb_deviceName.Validating += new System.ComponentModel.CancelEventHandler(this.tb_deviceName_Validating);
            // 
            // lb_calEntries
            // 
            resources.ApplyResources(this.lb_calEntries, "lb_calEntries");
            this.lb_calEntries.FormattingEnabled = true;
            this.lb_calEntries.Name = "lb_calEntries";
            this.tt_calendars.SetToolTip(this.lb_calEntries, resources.GetString("lb_calEntries.ToolTip"));
            this.lb_calEntries.SelectedIndexChanged += new System.EventHandler(this.lb_calEntries_SelectedIndexChanged);
            // 
            // p_calEntry
            // 
            resources.ApplyResources(this.p_calEntry, "p_calEntry");
            this.p_calEntry.Controls.Add(this.metroLabel1);
            this.p_calEntry.Controls.Add(this.label4);
            this.p_calEntry.Controls.Add(this.tb_entryName);
            this.p_calEntry.Controls.Add(this.p_dateRange);
            this.p_calEntry.Controls.Add(this.p_weekNDays);
            this.p_calEntry.Controls.Add(this.rb_date);
            this.p_calEntry.Controls.Add(this.p_date);
            this.p_calEntry.Controls.Add(this.rb_weekNDays);
            this.p_calEntry.Controls.Add(this.rb_dateRange);
            this.p_calEntry.Name = "p_calEntry";
            this.tt_calendars.SetToolTip(this.p_calEntry, resources.GetString("p_calEntry.ToolTip"));
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = System.Drawing.Color.Black;
            this.metroLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel1.Name = "metroLabel1";
            this.tt_calendars.SetToolTip(this.metroLabel1, resources.GetString("metroLabel1.ToolTip"));
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            this.tt_calendars.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // tb_entryName
            // 
            resources.ApplyResources(this.tb_entryName, "tb_entryName");
            this.tb_entryName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tb_entryName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_entryName.Name = "tb_entryName";
            this.tt_calendars.SetToolTip(this.tb_entryName, resources.GetString("tb_entryName.ToolTip"));
            this.tb_entryName.TextChanged += new System.EventHandler(this.TextChangedEntry);
            this.tb_entryName.Leave += new System.EventHandler(this.tb_entryName_Leave);
            // 
            // p_dateRange
            // 
            resources.ApplyResources(this.p_dateRange, "p_dateRange");
            this.p_dateRange.Controls.Add(this.label2);
            this.p_dateRange.Controls.Add(this.label1);
            this.p_dateRange.Controls.Add(this.dtp_dateRangeTo);
            this.p_dateRange.Controls.Add(this.dtp_dateRangeFrom);
            this.p_dateRange.Name = "p_dateRange";
            this.tt_calendars.SetToolTip(this.p_dateRange, resources.GetString("p_dateRange.ToolTip"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            this.tt_calendars.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            this.tt_calendars.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // dtp_dateRangeTo
            // 
            resources.ApplyResources(this.dtp_dateRangeTo, "dtp_dateRangeTo");
            this.dtp_dateRangeTo.AllowCheckboxes = false;
            this.dtp_dateRangeTo.HeaderColor = System.Drawing.Color.Empty;
            this.dtp_dateRangeTo.Name = "dtp_dateRangeTo";
            this.dtp_dateRangeTo.ReadOnly = true;
            this.tt_calendars.SetToolTip(this.dtp_dateRangeTo, resources.GetString("dtp_dateRangeTo.ToolTip"));
            this.dtp_dateRangeTo.TextChanged += new System.EventHandler(this.TextChangedEntry);
            // 
            // dtp_dateRangeFrom
            // 
            resources.ApplyResources(this.dtp_dateRangeFrom, "dtp_dateRangeFrom");
            this.dtp_dateRangeFrom.AllowCheckboxes = false;
            this.dtp_dateRangeFrom.HeaderColor = System.Drawing.Color.Empty;
            this.dtp_dateRangeFrom.Name = "dtp_dateRangeFrom";
            this.dtp_dateRangeFrom.ReadOnly = true;
            this.tt_calendars.SetToolTip(this.dtp_dateRangeFrom, resources.GetString("dtp_dateRangeFrom.ToolTip"));
            this.dtp_dateRangeFrom.TextChanged += new System.EventHandler(this.TextChangedEntry);
            // 
            // p_weekNDays
            // 
            resources.ApplyResources(this.p_weekNDays, "p_weekNDays");
            this.p_weekNDays.Controls.Add(this.label11);
            this.p_weekNDays.Controls.Add(this.label10);
            this.p_weekNDays.Controls.Add(this.cb_weekDay);
            this.p_weekNDays.Controls.Add(this.cb_week);
            this.p_weekNDays.Controls.Add(this.cb_month);
            this.p_weekNDays.Controls.Add(this.label9);
            this.p_weekNDays.Name = "p_weekNDays";
            this.tt_calendars.SetToolTip(this.p_weekNDays, resources.GetString("p_weekNDays.ToolTip"));
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            this.tt_calendars.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            this.tt_calendars.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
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
            this.tt_calendars.SetToolTip(this.cb_weekDay, resources.GetString("cb_weekDay.ToolTip"));
            this.cb_weekDay.TextChanged += new System.EventHandler(this.TextChangedEntry);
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
            this.tt_calendars.SetToolTip(this.cb_week, resources.GetString("cb_week.ToolTip"));
            this.cb_week.SelectedIndexChanged += new System.EventHandler(this.cb_week_SelectedIndexChanged);
            this.cb_week.TextChanged += new System.EventHandler(this.TextChangedEntry);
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
            this.tt_calendars.SetToolTip(this.cb_month, resources.GetString("cb_month.ToolTip"));
            this.cb_month.TextChanged += new System.EventHandler(this.TextChangedEntry);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            this.tt_calendars.SetToolTip(this.label9, resources.GetString("label9.ToolTip"));
            // 
            // rb_date
            // 
            resources.ApplyResources(this.rb_date, "rb_date");
            this.rb_date.ForeColor = System.Drawing.Color.Black;
            this.rb_date.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_date.Name = "rb_date";
            this.tt_calendars.SetToolTip(this.rb_date, resources.GetString("rb_date.ToolTip"));
            this.rb_date.CheckedChanged += new System.EventHandler(this.CalEntryTypeChanged);
            // 
            // p_date
            // 
            resources.ApplyResources(this.p_date, "p_date");
            this.p_date.Controls.Add(this.label5);
            this.p_date.Controls.Add(this.dtp_date);
            this.p_date.Name = "p_date";
            this.tt_calendars.SetToolTip(this.p_date, resources.GetString("p_date.ToolTip"));
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            this.tt_calendars.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // dtp_date
            // 
            resources.ApplyResources(this.dtp_date, "dtp_date");
            this.dtp_date.AllowCheckboxes = true;
            this.dtp_date.HeaderColor = System.Drawing.Color.Empty;
            this.dtp_date.Name = "dtp_date";
            this.dtp_date.ReadOnly = true;
            this.tt_calendars.SetToolTip(this.dtp_date, resources.GetString("dtp_date.ToolTip"));
            this.dtp_date.TextChanged += new System.EventHandler(this.TextChangedEntry);
            // 
            // rb_weekNDays
            // 
            resources.ApplyResources(this.rb_weekNDays, "rb_weekNDays");
            this.rb_weekNDays.ForeColor = System.Drawing.Color.Black;
            this.rb_weekNDays.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_weekNDays.Name = "rb_weekNDays";
            this.tt_calendars.SetToolTip(this.rb_weekNDays, resources.GetString("rb_weekNDays.ToolTip"));
            this.rb_weekNDays.CheckedChanged += new System.EventHandler(this.CalEntryTypeChanged);
            // 
            // rb_dateRange
            // 
            resources.ApplyResources(this.rb_dateRange, "rb_dateRange");
            this.rb_dateRange.ForeColor = System.Drawing.Color.Black;
            this.rb_dateRange.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_dateRange.Name = "rb_dateRange";
            this.tt_calendars.SetToolTip(this.rb_dateRange, resources.GetString("rb_dateRange.ToolTip"));
            this.rb_dateRange.CheckedChanged += new System.EventHandler(this.CalEntryTypeChanged);
            // 
            // b_removeEntry
            // 
            resources.ApplyResources(this.b_removeEntry, "b_removeEntry");
            this.b_removeEntry.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_removeEntry.Name = "b_removeEntry";
            this.tt_calendars.SetToolTip(this.b_removeEntry, resources.GetString("b_removeEntry.ToolTip"));
            this.b_removeEntry.Click += new System.EventHandler(this.b_removeEntry_Click);
            // 
            // b_addEntry
            // 
            resources.ApplyResources(this.b_addEntry, "b_addEntry");
            this.b_addEntry.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_addEntry.Name = "b_addEntry";
            this.tt_calendars.SetToolTip(this.b_addEntry, resources.GetString("b_addEntry.ToolTip"));
            this.b_addEntry.Click += new System.EventHandler(this.b_addEntry_Click);
            // 
            // lb_calendars
            // 
            resources.ApplyResources(this.lb_calendars, "lb_calendars");
            this.lb_calendars.FormattingEnabled = true;
            this.lb_calendars.Name = "lb_calendars";
            this.tt_calendars.SetToolTip(this.lb_calendars, resources.GetString("lb_calendars.ToolTip"));
            this.lb_calendars.SelectedIndexChanged += new System.EventHandler(this.lb_calendars_SelectedIndexChanged);
            // 
            // tt_calendars
            // 
            this.tt_calendars.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_calendars.StyleManager = null;
            this.tt_calendars.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ControlBox = false;
            this.Controls.Add(this.p_main);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCalendars";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tt_calendars.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.p_main.ResumeLayout(false);
            this.p_main.PerformLayout();
            this.p_calendarsEmpty.ResumeLayout(false);
            this.p_calendarsEmpty.PerformLayout();
            this.p_calendar.ResumeLayout(false);
            this.p_calendar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_devInstance)).EndInit();
            this.p_calEntry.ResumeLayout(false);
            this.p_calEntry.PerformLayout();
            this.p_dateRange.ResumeLayout(false);
            this.p_dateRange.PerformLayout();
            this.p_weekNDays.ResumeLayout(false);
            this.p_weekNDays.PerformLayout();
            this.p_date.ResumeLayout(false);
            this.p_date.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        protected internal System.Windows.Forms.Panel p_main;
        protected internal System.Windows.Forms.ListBox lb_calendars;
        protected internal System.Windows.Forms.ListBox lb_calEntries;
        protected internal System.Windows.Forms.Panel p_date;
        private Forms.Controls.DatePicker.AdvancedDatePicker dtp_date;
        protected internal System.Windows.Forms.Panel p_dateRange;
        private Forms.Controls.DatePicker.AdvancedDatePicker dtp_dateRangeFrom;
        private Forms.Controls.DatePicker.AdvancedDatePicker dtp_dateRangeTo;
        protected internal System.Windows.Forms.Panel p_weekNDays;
        protected internal System.Windows.Forms.Panel p_calendar;
        protected internal System.Windows.Forms.Panel p_calEntry;
        private JalvirixRadioButton rb_weekNDays;
        private JalvirixRadioButton rb_dateRange;
        private JalvirixRadioButton rb_date;
        private JalvirixTextBox tb_deviceName;
        private ComboBoxEx cb_weekDay;
        private ComboBoxEx cb_week;
        private ComboBoxEx cb_month;
        protected internal MetroFramework.Components.MetroToolTip tt_calendars;
        private JalvirixButton b_removeCalendar;
        private JalvirixButton b_addCalendar;
        private JalvirixButton b_removeEntry;
        private JalvirixButton b_addEntry;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private CustomPanel p_calendarsEmpty;
        private JalvirixLabel label35;
        private JalvirixLabel label8;
        public NumericBoxEx nb_devInstance;
        private JalvirixLabel label12;
        protected internal System.Windows.Forms.Panel panel1;
        private JalvirixLabel label7;
        private JalvirixLabel label6;
        private JalvirixLabel label3;
        private JalvirixLabel label2;
        private JalvirixLabel label1;
        private JalvirixLabel label5;
        private JalvirixLabel label4;
        private JalvirixLabel label11;
        private JalvirixLabel label10;
        private JalvirixLabel label9;
        private JalvirixLabel metroLabel1;
        private JalvirixTextBox tb_entryName;
    }
}
