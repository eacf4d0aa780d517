/*
 * Edits one schedule exception event in a dialog: its name, its priority, the kind of date rule
 * with its fields, and a list of up to six time-value entries. The constructor stores the event
 * and its context, and the Load handler fills the combo boxes, copies the event's fields into the
 * controls and shows the first time value. Time values are edited one at a time: currentSelectedTV
 * points at the entry shown in the editor controls, needSaveTV marks pending edits, and
 * SaveTimeValue writes them back before the selection moves or an entry is deleted. Save checks
 * the entries, copies the control values back into Exception and closes; Cancel sets Discard and
 * closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Forms.Controls.DatePicker;
using QuameTix.Properties;


namespace QuameTix.Protocols.BAC.Internal
{
    public partial class frmCalItemSettings : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// The event is edited in place: Save writes every field back into this object, and from
        /// Load onward the time-value list is the same list object as _timeValues.
        /// </summary>
        public BacExceptionEvent Exception { get; set; }
        /// <summary>
        /// Set only by the Cancel button; Save closes with it left false.
        /// </summary>
        public bool Discard { get; set; }
        private List<BacTimeValue> _timeValues = new List<BacTimeValue>();
        private int timeValueId;
        private int valueType;
        private List<BACCalendar> _calendars;
        /// <summary>
        /// Set by the ValueChanged handler whenever a time picker or the value box changes,
        /// including when LoadTimeValueInfo fills them, and cleared only on delete; while set, a
        /// selection change or a delete first writes the editor controls into entry
        /// currentSelectedTV.
        /// </summary>
        private bool needSaveTV;
        /// <summary>
        /// Index in _timeValues of the entry whose data the editor controls hold; -1 when Load
        /// finds no entries, and it keeps its old value when the list is emptied by deletes.
        /// </summary>
        private int currentSelectedTV;
        /// <summary>
        /// Checked by the add button against the current count, so six entries are allowed and a
        /// seventh attempt shows a message instead.
        /// </summary>
        private const int MAX_TIMEVALUES = 6;

        /// <summary>
        /// The value type and calendar list are only stored here; Load, the value box validation
        /// and the calendar combo read them later.
        /// </summary>
        public frmCalItemSettings(BacExceptionEvent ev, int id, int type, List<BACCalendar> calendars)
        {
            Owner = Program.GetMainForm();
            Exception = ev;
            timeValueId = id;
            valueType = type;
            _calendars = calendars;
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        private void SetCustomTooltips()
        {

            tt_exception.SetToolTip(tb_calItemName, Properties.Resources.tooltip_sched_tb_excName);
            tt_exception.SetToolTip(b_addTV, Properties.Resources.tooltip_sched_b_addExcTV);
            tt_exception.SetToolTip(b_deleteTV, Properties.Resources.tooltip_sched_b_removeExcTV);
            tt_exception.SetToolTip(dtp_fromTime, Properties.Resources.tooltip_timeValue_fromTime);
            tt_exception.SetToolTip(dtp_toTime, Properties.Resources.tooltip_timeValue_ToTime);
            tt_exception.SetToolTip(cb_isEndOfDay, Properties.Resources.tooltip_timeValue_endOfDay);
            tt_exception.SetToolTip(nb_value, Properties.Resources.tooltip_timeValue_value);

            tt_exception.SetToolTip(rb_excCalendarID, Properties.Resources.tooltip_sched_rb_date);
            tt_exception.SetToolTip(rb_excDate, Properties.Resources.tooltip_sched_rb_date);
            tt_exception.SetToolTip(rb_excDateRange, Properties.Resources.tooltip_sched_rb_date);
            tt_exception.SetToolTip(rb_excWeekNDay, Properties.Resources.tooltip_sched_rb_date);

            tt_exception.SetToolTip(cb_priority, Properties.Resources.tooltip_sched_cb_priority);
            tt_exception.SetToolTip(cb_month, Properties.Resources.tooltip_cb_month);
            tt_exception.SetToolTip(cb_week, Properties.Resources.tooltip_cb_week);
            tt_exception.SetToolTip(cb_weekDay, Properties.Resources.tooltip_cb_weekDay);

            tt_exception.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_exception.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
        }

        private void frmCalItemSettings_Load(object sender, EventArgs e)
        {
            var tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();
            SetCustomTooltips();
            // Parsing a time-only string gives today's date at 23:59:59, so the end picker cannot
            // go past that time on today's date.
            dtp_toTime.MaxDate = DateTime.Parse("23:59:59");
            // Assigning the list shares it with the event, so adding, deleting and saving entries
            // change Exception.TimeValues directly, independent of the Save button.
            _timeValues = Exception.TimeValues;
            // The combo boxes must be filled before the selections below, because SelectedItem and
            // SelectedIndex can only pick items already present.
            FillWeekComboBoxes();
            FillCalendarCombo();

            tb_calItemName.Text = Exception.Name;
            l_valueType.Text = GetValueTypeFromIndex(valueType);

            // Priorities 1 to 16 map onto the 16 designer items at indices 0 to 15, e.g. priority
            // 3 selects index 2; b_save_Click adds the 1 back.
            cb_priority.SelectedIndex = Exception.ExceptionPriority - 1;

            // Checking a radio button raises ExceptionTypeChanged, which shows the matching panel;
            // any type other than the first three lands on the calendar reference option.
            if (Exception.Type == ExceptionType.DATE)
                rb_excDate.Checked = true;
            else if (Exception.Type == ExceptionType.DATERANGE)
                rb_excDateRange.Checked = true;
            else if (Exception.Type == ExceptionType.WEEKNDAYS)
                rb_excWeekNDay.Checked = true;
            else
                rb_excCalendarID.Checked = true;

            dtp_excDate.Text = Exception.SingleDate.ToDateTimeString();
            dtp_rangeFrom.Text = Exception.DateFrom.ToDateTimeString();
            dtp_rangeTo.Text = Exception.DateTo.ToDateTimeString();

            // Indices 13 and 14 are the two entries FillWeekComboBoxes appends after the twelve
            // month names, the odd and even month entries; other month numbers are matched by
            // name.
            if (Exception.Month == 13)
                cb_month.SelectedIndex = 13;
            else if (Exception.Month == 14)
                cb_month.SelectedIndex = 14;
            else
                cb_month.SelectedItem = JalvirixCalendar.GetMonthName(Exception.Month);

            // Index 6 is the entry FillWeekComboBoxes adds after the six designer items.
            if (Exception.WeekMonth == 255)
                cb_week.SelectedItem = "*";
            else if (Exception.WeekMonth == 6)
                cb_week.SelectedIndex = 6;

            cb_week.SelectedItem = Exception.WeekMonth.ToString();
            cb_weekDay.SelectedItem = JalvirixCalendar.GetDayName(Exception.WeekDay);

            // With no calendars the combo is disabled and left without a selection, so
            // b_save_Click stores -1 as CalendarId.
            if (cb_calendarID.Items.Count == 0)
            {
                cb_calendarID.Enabled = false;
            }
            else
            {
                // The combo holds calendar names in the order of _calendars, so CalendarId is a
                // position in that list, e.g. 0 selects the first calendar.
                cb_calendarID.SelectedIndex = Exception.CalendarId;
            }


            // Selecting index 0 raises lb_timeValues_SelectedIndexChanged, which loads that entry
            // into the editor; needSaveTV is still false here, so nothing is written back first.
            LoadDayTimeValues();
            if (lb_timeValues.Items.Count > 0)
                lb_timeValues.SelectedIndex = 0;
            currentSelectedTV = lb_timeValues.SelectedIndex;
        }

        /// <summary>
        /// Maps the value type passed to the constructor to the label text; any index outside 0 to
        /// 2 gives null, which leaves the label empty.
        /// </summary>
        private string GetValueTypeFromIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return "Analog";
                case 1:
                    return "Binary";
                case 2:
                    return "Multistate";
                default:
                    return null;
            }
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            // Nothing is written to the event while the entries overlap or run backwards; the
            // message is shown and the dialog stays open.
            if (!CheckTimeValues())
                return;

            Exception.Name = tb_calItemName.Text;

            if (rb_excDate.Checked)
                Exception.Type = ExceptionType.DATE;
            else if (rb_excDateRange.Checked)
                Exception.Type = ExceptionType.DATERANGE;
            else if (rb_excWeekNDay.Checked)
                Exception.Type = ExceptionType.WEEKNDAYS;
            else
                Exception.Type = ExceptionType.CALENDARREF;

            Exception.ExceptionPriority = cb_priority.SelectedIndex + 1;
            Exception.SingleDate = new BacnetDateEntry(dtp_excDate.Text);
            Exception.DateFrom = new BacnetDateEntry(dtp_rangeFrom.Text);
            Exception.DateTo = new BacnetDateEntry(dtp_rangeTo.Text);
            Exception.Month = JalvirixCalendar.GetMonthIndex(cb_month.Text, cb_month.SelectedIndex);
            Exception.WeekMonth = JalvirixCalendar.GetWeekMonthIndex(cb_week.Text);
            Exception.WeekDay = JalvirixCalendar.GetWeekDayIndex(cb_weekDay.Text);
            Exception.CalendarId = cb_calendarID.SelectedIndex;

            Close();
        }

        private bool CheckTimeValues()
        {
            // Works on a sorted copy so validation leaves the user's list order and the list box
            // untouched.
            var tempTimeValues = new List<BacTimeValue>((_timeValues.ToList())); //Copy all items from original BacTimeValues list.
            tempTimeValues = ((tempTimeValues.OrderBy(x => x.StartHour).ThenBy(x => x.StartMinute))).ToList(); //Order the copied list.

            for (var i = 0; i < tempTimeValues.Count; i++) //For each time value.
            {
                if (!CheckItemParameters(tempTimeValues[i].StartHour, tempTimeValues[i].StartMinute,
                        tempTimeValues[i].FinishHour, tempTimeValues[i].FinishMinute))
                {
                    MetroFramework.MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_errorTimeValue1, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                if (i + 1 < tempTimeValues.Count)
                {
                    // Neighbours are compared after sorting by StartHour and then StartMinute, so
                    // 10:00-10:20 is checked before 10:30-11:00 whatever their list order.
                    if (tempTimeValues[i].FinishHour > tempTimeValues[i + 1].StartHour)
                    {
                        MetroFramework.MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_errorTimeValue2, "",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }

                    // With the same hour the minutes decide: 10:00-10:40 followed by 10:30-11:00
                    // fails since 40 > 30, while a finish of 10:30 meeting a start of 10:30
                    // passes; seconds are not compared.
                    if (tempTimeValues[i].FinishHour == tempTimeValues[i + 1].StartHour)
                    {
                        if (tempTimeValues[i].FinishMinute > tempTimeValues[i + 1].StartMinute)
                        {
                            MetroFramework.MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_errorTimeValue2, "",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Rejects only an end before the start, comparing the hour first and then the minute:
        /// 12:30 to 12:15 fails, 12:30 to 12:30 passes, and seconds are ignored.
        /// </summary>
        private bool CheckItemParameters(int startHour, int startMinute, int endHour, int endMinute)
        {
            if (startHour > endHour)
                return false;
            if (startHour == endHour && startMinute > endMinute)
                return false;
            return true;
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            Discard = true;
            Close();
        }

        /// <summary>
        /// Wired to CheckedChanged of all four radio buttons, so it also runs for the button being
        /// unchecked; because it reads the current state of every button, both calls give the same
        /// layout. The chosen panel is moved to p_date's location so all alternatives share one
        /// spot.
        /// </summary>
        private void ExceptionTypeChanged(object sender, EventArgs e)
        {
            if (rb_excDate.Checked)
            {
                p_date.Visible = true;
                p_dateRange.Visible = false;
                p_weekNDays.Visible = false;
                p_calendarID.Visible = false;
            }
            else if (rb_excDateRange.Checked)
            {
                p_date.Visible = false;
                p_dateRange.Visible = true;
                p_dateRange.Location = p_date.Location;
                p_weekNDays.Visible = false;
                p_calendarID.Visible = false;
            }
            else if (rb_excWeekNDay.Checked)
            {
                p_date.Visible = false;
                p_dateRange.Visible = false;
                p_weekNDays.Visible = true;
                p_weekNDays.Location = p_date.Location;
                p_calendarID.Visible = false;
            }
            else
            {
                p_date.Visible = false;
                p_dateRange.Visible = false;
                p_weekNDays.Visible = false;
                p_calendarID.Location = p_date.Location;
                p_calendarID.Visible = true;
            }
        }

        /// <summary>
        /// Item positions matter to Load: month index 0 is "*", 1 to 12 are the months, 13 and 14
        /// the odd and even entries; weekday index 0 is "*", days 1 to 6 follow and day 0 comes
        /// last at index 7.
        /// </summary>
        private void FillWeekComboBoxes()
        {
            cb_month.Items.Add("*");
            cb_month.Items.Add(JalvirixCalendar.GetMonthName(1));
            cb_month.Items.Add(JalvirixCalendar.GetMonthName(2));
            cb_month.Items.Add(JalvirixCalendar.GetMonthName(3));
            cb_month.Items.Add(JalvirixCalendar.GetMonthName(4));
            cb_month.Items.Add(JalvirixCalendar.GetMonthName(5));
            cb_month.Items.Add(JalvirixCalendar.GetMonthName(6));
            cb_month.Items.Add(JalvirixCalendar.GetMonthName(7));
            cb_month.Items.Add(JalvirixCalendar.GetMonthName(8));
            cb_month.Items.Add(JalvirixCalendar.GetMonthName(9));
            cb_month.Items.Add(JalvirixCalendar.GetMonthName(10));
            cb_month.Items.Add(JalvirixCalendar.GetMonthName(11));
            cb_month.Items.Add(JalvirixCalendar.GetMonthName(12));
            cb_month.Items.Add(Properties.Resources.calendar_oddMonths);
            cb_month.Items.Add(Properties.Resources.calendar_evenMonths);

            cb_weekDay.Items.Add("*");
            cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(1));
            cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(2));
            cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(3));
            cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(4));
            cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(5));
            cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(6));
            cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(0));

            // Appended after the six designer items, so it sits at index 6, the index Load selects
            // for WeekMonth 6.
            cb_week.Items.Add("6 - Last 7 days");
        }

        private void FillCalendarCombo()
        {
            foreach (var calendar in _calendars)
            {
                cb_calendarID.Items.Add(calendar.Name);
            }
        }

        private void b_addTV_Click(object sender, EventArgs e)
        {
            if (_timeValues.Count >= MAX_TIMEVALUES)
            {
                MetroFramework.MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_maxTimeValues, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // An end of 00:00 would lie before any start, so the picker is first moved to 23:59 on
            // today's date.
            if (dtp_toTime.Value.ToString("HH:mm:ss") == "00:00:00")
            {
                dtp_toTime.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 0);
            }
            // The new entry starts at the current clock time, ends at 23:59:59 without an end time
            // and has value 0, so the list shows it as "H:mm -> 0".
            CreateTimeValue();
            lb_timeValues.Items.Clear();
            foreach (var t in _timeValues)
            {
                AddTimeValueToListBox(t);
            }
            p_tv.Visible = true;
            // Selecting the appended entry raises lb_timeValues_SelectedIndexChanged, which first
            // saves pending edits to the previously shown entry, whose index appending leaves
            // unchanged, and then loads the new one.
            lb_timeValues.SelectedIndex = _timeValues.Count - 1;
        }

        private void CreateTimeValue()
        {
            var newTimeValue = new BacTimeValue();

            newTimeValue.StartHour = DateTime.Now.Hour;
            newTimeValue.StartMinute = DateTime.Now.Minute;
            newTimeValue.StartSecond = DateTime.Now.Second;
            newTimeValue.HasEndTime = false;
            newTimeValue.FinishHour = 23;
            newTimeValue.FinishMinute = 59;
            newTimeValue.FinishSecond = 59;
            newTimeValue.Value = 0.0f;
            newTimeValue.Name = "";

            _timeValues.Add(newTimeValue);
        }

        /// <summary>
        /// Example: start 8:05, finish 17:30 and value 21.5 give "8:05 - 17:30 -&gt; 21.5"; without
        /// an end time only "8:05 -&gt; 21.5" is shown; hours are not zero-padded.
        /// </summary>
        private void AddTimeValueToListBox(BacTimeValue newTV)
        {
            if (newTV.HasEndTime)
                lb_timeValues.Items.Add(newTV.StartHour + ":" + newTV.StartMinute.ToString("00") + " - "
                                        + newTV.FinishHour + ":" + newTV.FinishMinute.ToString("00") + " -> "
                                        + newTV.Value);
            else
                lb_timeValues.Items.Add(newTV.StartHour + ":" + newTV.StartMinute.ToString("00") + " -> " + newTV.Value);
        }

        private void b_deleteTV_Click(object sender, EventArgs e)
        {
            int selectedTV = lb_timeValues.SelectedIndex;
            if (selectedTV == -1)
                return;

            // Pending edits are written before RemoveAt shifts the indices, so they land on the
            // entry they belong to; clearing the flag then stops the reselection below from saving
            // again.
            if (needSaveTV)
                SaveTimeValue(currentSelectedTV);

            needSaveTV = false;

            DeleteTimeValue(lb_timeValues.SelectedIndex);

            // Clearing the items sets the selection to -1, which the selection handler ignores.
            lb_timeValues.Items.Clear();
            foreach (var t in _timeValues)
            {
                AddTimeValueToListBox(t);
            }

            // Selection moves to the entry above the deleted one, e.g. deleting index 2 selects 1;
            // deleting index 0 selects the new first entry, if any remain.
            if (selectedTV > 0)
                lb_timeValues.SelectedIndex = selectedTV - 1;
            else if (lb_timeValues.Items.Count > 0)
                lb_timeValues.SelectedIndex = 0;

            if (lb_timeValues.Items.Count == 0)
                p_tv.Visible = false;
        }

        private void DeleteTimeValue(int selectedIndex)
        {
            _timeValues.RemoveAt(selectedIndex);
        }

        private void cb_excHasEndTV_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_isEndOfDay.Checked)
                dtp_toTime.Enabled = false;
            else
                dtp_toTime.Enabled = true;
        }

        /// <summary>
        /// Order matters: the old entry is saved under currentSelectedTV before that index moves to
        /// the new selection.
        /// </summary>
        private void lb_timeValues_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lb_timeValues.SelectedIndex == -1)
                return;

            if (needSaveTV)
                SaveTimeValue(currentSelectedTV);

            currentSelectedTV = lb_timeValues.SelectedIndex;
            LoadTimeValueInfo(lb_timeValues.SelectedIndex);
        }

        private void LoadTimeValueInfo(int selectedIndex)
        {
            var newSelectedTV = new BacTimeValue(_timeValues[selectedIndex]);

            // The date part only carries the time; SaveTimeValue reads back just hour, minute and
            // second. Setting these pickers raises ValueChanged, so needSaveTV can become true
            // without any user edit.
            dtp_fromTime.Value = new DateTime(2016, 5, 5, newSelectedTV.StartHour, newSelectedTV.StartMinute,
                newSelectedTV.StartSecond);
            dtp_toTime.Value = new DateTime(2016, 5, 5, newSelectedTV.FinishHour, newSelectedTV.FinishMinute,
                newSelectedTV.FinishSecond);
            // Entries without an end time lock the end picker, and SaveTimeValue then stores
            // 23:59:59 for them.
            if (!newSelectedTV.HasEndTime)
            {
                cb_isEndOfDay.Checked = true;
                dtp_toTime.Enabled = false;
            }
            else
            {
                cb_isEndOfDay.Checked = false;
                dtp_toTime.Enabled = true;
            }

            nb_value.Value = (decimal)newSelectedTV.Value;
        }

        /// <summary>
        /// Builds a new entry from the editor controls and replaces the object at the given index
        /// rather than changing it, so fields not set here take whatever a new BacTimeValue holds.
        /// </summary>
        private void SaveTimeValue(int selectedTV)
        {
            var newTimeValue = new BacTimeValue();

            newTimeValue.StartHour = dtp_fromTime.Value.Hour;
            newTimeValue.StartMinute = dtp_fromTime.Value.Minute;
            newTimeValue.StartSecond = dtp_fromTime.Value.Second;
            newTimeValue.HasEndTime = !cb_isEndOfDay.Checked;
            if (newTimeValue.HasEndTime)
            {
                newTimeValue.FinishHour = dtp_toTime.Value.Hour;
                newTimeValue.FinishMinute = dtp_toTime.Value.Minute;
                newTimeValue.FinishSecond = dtp_toTime.Value.Second;
            }
            else
            {
                newTimeValue.FinishHour = 23;
                newTimeValue.FinishMinute = 59;
                newTimeValue.FinishSecond = 59;
            }

            // The value is parsed from the box text with the current culture, which is the one
            // the box uses to display it.
            newTimeValue.Value = Convert.ToSingle(nb_value.Text, CultureInfo.CurrentCulture);

            _timeValues[selectedTV] = newTimeValue;
        }

        /// <summary>
        /// Runs when a time picker, the end-of-day box or the value box loses focus, so each edit
        /// is written back and the list text refreshed at once. Setting the selection back to
        /// currentSelectedTV after the clear raises the selection handler, which reloads that entry
        /// into the editor.
        /// </summary>
        private void UpdateTVName(object sender, EventArgs e)
        {
            SaveTimeValue(currentSelectedTV);
            LoadDayTimeValues();

            lb_timeValues.Items.Clear();
            foreach (var t in _timeValues)
            {
                AddTimeValueToListBox(t);
            }
            if (lb_timeValues.Items.Count > 0)
            {
                p_tv.Visible = true;
            }
            lb_timeValues.SelectedIndex = currentSelectedTV;
        }

        /// <summary>
        /// Rebuilds the list box from _timeValues and shows the editor panel when there is at least
        /// one entry; it never hides the panel.
        /// </summary>
        private void LoadDayTimeValues()
        {
            lb_timeValues.Items.Clear();
            foreach (var t in _timeValues)
            {
                AddTimeValueToListBox(t);
            }
            if (lb_timeValues.Items.Count > 0)
            {
                p_tv.Visible = true;
            }
        }

        /// <summary>
        /// Shared by both time pickers and the value box, so any change there marks the shown entry
        /// for saving.
        /// </summary>
        private void ValueChanged(object sender, EventArgs e)
        {
            needSaveTV = true;
        }

        /// <summary>
        /// Setting Cancel keeps the focus in the value box until an accepted value is entered; for
        /// a binary type, 0.5 is rejected.
        /// </summary>
        private void nb_value_Validating(object sender, CancelEventArgs e)
        {
            // valueType 1 is binary, so only 0 or 1 is accepted. For multistate (2) only zero is rejected,
            // and any other type accepts any value within the box range of -10000 to 10000.
            switch (valueType)
            {
                case 1:
                    if (nb_value.Value == 0 || nb_value.Value == 1)
                        e.Cancel = false;
                    else
                    {
                        MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_numericValue, "",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        e.Cancel = true;
                    }
                    break;
                case 2:
                    if (nb_value.Value == 0)
                    {
                        MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_numericValue, "",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        e.Cancel = true;
                    }
                    else
                        e.Cancel = false;
                    break;
            }
        }
    }
}
