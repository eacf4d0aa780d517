/*
 * Shows the caller's settings in a fixed-size popup, lets the user choose which parts of a date
 * count and how, and writes those choices back into its own properties on Accept. The caller sets
 * the properties, and may swap cmb_Cal, before showing the form. Load copies them into the
 * controls, and each check box calls UpdateEnabled so its combo follows it. Cancel only closes, so
 * the properties keep what the caller set.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace QuameTix.Forms.Controls.DatePicker
{
    /// <summary>
    /// Popup of AdvancedDatePicker: a date whose day, month, year and week day can each be left
    /// open ("any"), a day that can be the last of the month and a month that can be every odd or
    /// even one. The caller fills it in before it shows and reads it back when it closes with
    /// SaveChanges set (Accept).
    /// </summary>
    public class frmDatePicker : Form
    {
        public DateTimePicker cmb_Cal;
        public ComboBox cmb_weekDays;

        private readonly Color headerColor;
        /// <summary>
        /// When false, Load disables all four check boxes, so the user cannot change which parts of
        /// the date count.
        /// </summary>
        private readonly bool allowCheckboxes;

        private Label lbl_header;
        private CheckBox chk_days;
        private CheckBox chk_months;
        private CheckBox chk_years;
        private CheckBox chk_weekDay;
        private ComboBox cmb_daysMode;
        private ComboBox cmb_monthsMode;
        private Button b_accept;
        private Button b_cancel;

        /// <summary>
        /// Set only by Accept; Cancel and Escape close with it still false, so the caller must
        /// check it before reading the values back.
        /// </summary>
        public bool SaveChanges { get; set; }
        public bool DaysEnabled { get; set; } = true;
        public bool MonthsEnabled { get; set; } = true;
        public bool YearsEnabled { get; set; } = true;
        public bool WeekDayEnabled { get; set; } = true;
        public DaysSelectionMode DaysMode { get; set; } = DaysSelectionMode.DEFAULT;
        public MonthsSelectionMode MonthsMode { get; set; } = MonthsSelectionMode.DEFAULT;
        /// <summary>
        /// Day, Month and Year are written only by Accept, from cmb_Cal; Load never reads them and
        /// shows cmb_Cal's own value instead.
        /// </summary>
        public int Day { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
        public DateTime CurrentDate { get; set; } = DateTime.Now;

        public frmDatePicker(Color headerColor, bool allowCheckboxes)
        {
            this.headerColor = headerColor;
            this.allowCheckboxes = allowCheckboxes;
            // Created before InitializeComponent so the field is set even if the caller keeps it;
            // it is added to Controls only in Load.
            cmb_Cal = new DateTimePicker();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lbl_header = new Label();
            chk_days = new CheckBox();
            chk_months = new CheckBox();
            chk_years = new CheckBox();
            chk_weekDay = new CheckBox();
            cmb_daysMode = new ComboBox();
            cmb_monthsMode = new ComboBox();
            cmb_weekDays = new ComboBox();
            b_accept = new Button();
            b_cancel = new Button();
            SuspendLayout();

            lbl_header.Dock = DockStyle.Top;
            lbl_header.Height = 24;
            lbl_header.TextAlign = ContentAlignment.MiddleCenter;
            lbl_header.ForeColor = Color.White;
            lbl_header.BackColor = headerColor.IsEmpty ? JalvirixOem.CorporativeColor : headerColor;

            SetRow(chk_days, "Day", 32);
            SetRow(chk_months, "Month", 60);
            SetRow(chk_years, "Year", 88);
            SetRow(chk_weekDay, "Week day", 116);

            SetCombo(cmb_daysMode, 32, new object[] { "Day of the date", "Last Day" });
            SetCombo(cmb_monthsMode, 60, new object[] { "Month of the date", "Odd", "Even" });
            SetCombo(cmb_weekDays, 116, CultureInfo.InvariantCulture.DateTimeFormat.DayNames);

            b_accept.Text = "Accept";
            b_accept.Location = new Point(96, 176);
            b_accept.Size = new Size(80, 25);
            b_accept.Click += b_accept_Click;
            b_cancel.Text = "Cancel";
            b_cancel.Location = new Point(184, 176);
            b_cancel.Size = new Size(80, 25);
            b_cancel.Click += (sender, e) => Close();

            ClientSize = new Size(272, 210);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            Controls.AddRange(new Control[] { lbl_header, chk_days, chk_months, chk_years, chk_weekDay,
                cmb_daysMode, cmb_monthsMode, cmb_weekDays, b_accept, b_cancel });
            AcceptButton = b_accept;
            CancelButton = b_cancel;
            Name = "frmDatePicker";
            Load += frmDatePicker_Load;
            ResumeLayout(false);
        }

        private void SetRow(CheckBox check, string text, int top)
        {
            check.Text = text;
            check.Location = new Point(8, top);
            check.Size = new Size(80, 22);
            // Every row's check box calls UpdateEnabled, so setting Checked in Load also refreshes
            // the combos whenever the value actually changes.
            check.CheckedChanged += (sender, e) => UpdateEnabled();
        }

        private static void SetCombo(ComboBox combo, int top, object[] items)
        {
            // DropDownList allows only the listed items, so SelectedIndex is the only value that
            // Load and Accept map to and from the enums.
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.Location = new Point(96, top);
            combo.Size = new Size(168, 22);
            combo.Items.AddRange(items);
        }

        /// <summary>
        /// Shows the values the caller set; cmb_Cal may have been replaced by the caller, so it is
        /// placed here.
        /// </summary>
        private void frmDatePicker_Load(object sender, EventArgs e)
        {
            cmb_Cal.Format = DateTimePickerFormat.Short;
            cmb_Cal.Location = new Point(96, 88);
            cmb_Cal.Size = new Size(168, 22);
            Controls.Add(cmb_Cal);
            cmb_Cal.ValueChanged += (s, a) => lbl_header.Text = cmb_Cal.Value.ToLongDateString();

            lbl_header.Text = CurrentDate.ToLongDateString();
            chk_days.Checked = DaysEnabled;
            chk_months.Checked = MonthsEnabled;
            chk_years.Checked = YearsEnabled;
            chk_weekDay.Checked = WeekDayEnabled;
            cmb_daysMode.SelectedIndex = DaysMode == DaysSelectionMode.LAST_DAY ? 1 : 0;
            // Index order follows the item lists: ODD is 1, EVEN is 2, and any other mode shows 0.
            cmb_monthsMode.SelectedIndex = MonthsMode == MonthsSelectionMode.ODD ? 1 : MonthsMode == MonthsSelectionMode.EVEN ? 2 : 0;
            // DayOfWeek counts from Sunday as 0, as the invariant DayNames list does, so a
            // Wednesday date selects index 3, "Wednesday".
            cmb_weekDays.SelectedIndex = (int)cmb_Cal.Value.DayOfWeek;

            // Without check boxes every part of the date is fixed as the caller set it.
            chk_days.Enabled = chk_months.Enabled = chk_years.Enabled = chk_weekDay.Enabled = allowCheckboxes;
            // Needed because CheckedChanged fires only on a change: a box left unchecked raises
            // nothing, and its combo would otherwise stay enabled.
            UpdateEnabled();
        }

        private void UpdateEnabled()
        {
            cmb_daysMode.Enabled = chk_days.Checked;
            cmb_monthsMode.Enabled = chk_months.Checked;
            // The calendar stays usable while any of day, month or year counts; the week day alone
            // leaves it disabled.
            cmb_Cal.Enabled = chk_days.Checked || chk_months.Checked || chk_years.Checked;
            cmb_weekDays.Enabled = chk_weekDay.Checked;
        }

        private void b_accept_Click(object sender, EventArgs e)
        {
            DaysEnabled = chk_days.Checked;
            MonthsEnabled = chk_months.Checked;
            YearsEnabled = chk_years.Checked;
            WeekDayEnabled = chk_weekDay.Checked;
            DaysMode = cmb_daysMode.SelectedIndex == 1 ? DaysSelectionMode.LAST_DAY : DaysSelectionMode.DEFAULT;
            MonthsMode = cmb_monthsMode.SelectedIndex == 1 ? MonthsSelectionMode.ODD
                : cmb_monthsMode.SelectedIndex == 2 ? MonthsSelectionMode.EVEN : MonthsSelectionMode.DEFAULT;
            // Taken from the calendar whatever the check boxes say; the Enabled flags tell the
            // caller which of these values count.
            Day = cmb_Cal.Value.Day;
            Month = cmb_Cal.Value.Month;
            Year = cmb_Cal.Value.Year;
            SaveChanges = true;
            Close();
        }
    }
}
