/*
 * Edits a working list of BACnet calendars and their entries in a modal dialog. The calendars list
 * box drives a panel with the calendar's name, instance number and entry list. The entry list
 * drives a second panel with the entry's description and one of three kinds: a single date, a date
 * range, or a month, week and weekday pattern. Control events raise two dirty flags.
 * SaveCurrentCalendar and SaveCurrentEntry then write the controls back into _calendars, at the
 * remembered current indexes, when the selection changes, when a name box is left, before adds and
 * removes, and on Save. The dialog then closes with OK, and the caller reads Calendars.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using QuameTix.Forms.Controls.DatePicker;
using QuameTix.Protocols.BAC;
using QuameTix.Properties;
using MetroFramework;
using MetroFramework.Forms;

namespace QuameTix.Protocols.BAC.Internal
{

    public partial class frmCalendars : MetroForm
    {
        #region Variables and Properties

        /// <summary>
        /// Upper limit checked by CreateCalendar; an add at 10 calendars shows a message and
        /// changes nothing.
        /// </summary>
        private const int MAX_CALENDARS = 10;
        private List<BACCalendar> _calendars;
        /// <summary>
        /// Becomes tb_deviceName.MaxLength at the end of the constructor.
        /// </summary>
        private int _maxNameLength;
        /// <summary>
        /// Set by ControlTextChanged when the calendar name text changes; a true value makes the
        /// next selection change, removal or Save call SaveCurrentCalendar first.
        /// </summary>
        private bool needSaveCalendar = false;
        /// <summary>
        /// Set by TextChangedEntry and CalEntryTypeChanged; a true value makes SaveCurrentEntry run
        /// before the entry shown in the controls is replaced.
        /// </summary>
        private bool needSaveEntry = false;
        /// <summary>
        /// Index of the calendar whose values fill the controls. It is kept apart from
        /// lb_calendars.SelectedIndex because SelectedIndexChanged fires after the list already
        /// points at the new item, and the pending save must target the old one.
        /// </summary>
        private int currentSelectedCalendar = -1;
        private int currentSelectedEntry = -1;

        /// <summary>
        /// Read by the caller after the dialog closes with OK, to get the edited list.
        /// </summary>
        public List<BACCalendar> Calendars
        {
            get { return this._calendars; }
        }

        #endregion



        #region Initialization

        public frmCalendars(List<BACCalendar> calendars, int maxNameLength)
        {
            // The constructor builds a new BACCalendar from each passed calendar, so slot
            // replacements made by the dialog go into this form's own list.
            this.Owner = Program.GetMainForm(null);

            this._calendars = new List<BACCalendar>();
            foreach (BACCalendar calendar in calendars)
            {
                this._calendars.Add(new BACCalendar(calendar));
            }

            this._maxNameLength = maxNameLength;

            // _calendars must be filled before this point, because the list box fill below selects
            // index 0, and that fires handlers which index into _calendars.
            InitializeComponent();

            TabOrderManager tabOrder = new TabOrderManager(this);
            tabOrder.SetTabOrder();

            // Runs after InitializeComponent, which sets tooltips from the form resources; calling
            // it earlier would let those values overwrite the custom ones.
            SetCustomTooltips();
            JalvirixAnalytics.TrackScreen(this.Name);

            // The combo boxes are filled before the calendar list. Selecting the first calendar
            // selects its first entry, and LoadCalEntryInformation then picks items by text or
            // index from these combo boxes.
            FillWeekComboBoxes();
            FillCalendarListBox();

            this.tb_deviceName.MaxLength = this._maxNameLength;
        }

        private void SetCustomTooltips()
        {
            this.tt_calendars.SetToolTip(this.tb_deviceName, Properties.Resources.tooltip_tb_deviceName);
            this.tt_calendars.SetToolTip(this.nb_devInstance, Properties.Resources.tooltip_tb_devInstance);

            this.tt_calendars.SetToolTip(this.b_addCalendar, Properties.Resources.tooltip_b_addCalendar);
            this.tt_calendars.SetToolTip(this.b_removeCalendar, Properties.Resources.tooltip_b_removeCalendar);

            this.tt_calendars.SetToolTip(this.tb_entryName, Properties.Resources.tooltip_tb_entryName);
            this.tt_calendars.SetToolTip(this.b_addEntry, Properties.Resources.tooltip_b_addEntry);
            this.tt_calendars.SetToolTip(this.b_removeEntry, Properties.Resources.tooltip_b_removeEntry);

            this.tt_calendars.SetToolTip(this.rb_date, Properties.Resources.tooltip_rb_date);
            this.tt_calendars.SetToolTip(this.rb_dateRange, Properties.Resources.tooltip_rb_date);
            this.tt_calendars.SetToolTip(this.rb_weekNDays, Properties.Resources.tooltip_rb_date);
            this.tt_calendars.SetToolTip(this.cb_month, Properties.Resources.tooltip_cb_month);
            this.tt_calendars.SetToolTip(this.cb_week, Properties.Resources.tooltip_cb_week);
            this.tt_calendars.SetToolTip(this.cb_weekDay, Properties.Resources.tooltip_cb_weekDay);
            this.tt_calendars.SetToolTip(this.dtp_dateRangeTo, Properties.Resources.tooltip_cal_dateRangeTo);
            this.tt_calendars.SetToolTip(this.dtp_dateRangeFrom, Properties.Resources.tooltip_cal_dateRangeFrom);
            this.tt_calendars.SetToolTip(this.dtp_date, Properties.Resources.tooltip_cal_date);

            this.tt_calendars.SetToolTip(this.b_save, Properties.Resources.tooltip_b_save);
            this.tt_calendars.SetToolTip(this.b_cancel, Properties.Resources.tooltip_b_cancel);
        }

        #endregion Initialization

        #region Controls

        /// <summary>
        /// cb_month ends up with "*" at index 0, month names 1 to 12 at indexes 1 to 12, then odd
        /// months at 13 and even months at 14. LoadCalEntryInformation depends on indexes 13 and
        /// 14.
        /// </summary>
        private void FillWeekComboBoxes()
        {
            this.cb_month.Items.Add("*");
            this.cb_month.Items.Add(JalvirixCalendar.GetMonthName(1));
            this.cb_month.Items.Add(JalvirixCalendar.GetMonthName(2));
            this.cb_month.Items.Add(JalvirixCalendar.GetMonthName(3));
            this.cb_month.Items.Add(JalvirixCalendar.GetMonthName(4));
            this.cb_month.Items.Add(JalvirixCalendar.GetMonthName(5));
            this.cb_month.Items.Add(JalvirixCalendar.GetMonthName(6));
            this.cb_month.Items.Add(JalvirixCalendar.GetMonthName(7));
            this.cb_month.Items.Add(JalvirixCalendar.GetMonthName(8));
            this.cb_month.Items.Add(JalvirixCalendar.GetMonthName(9));
            this.cb_month.Items.Add(JalvirixCalendar.GetMonthName(10));
            this.cb_month.Items.Add(JalvirixCalendar.GetMonthName(11));
            this.cb_month.Items.Add(JalvirixCalendar.GetMonthName(12));
            this.cb_month.Items.Add(Properties.Resources.calendar_oddMonths);
            this.cb_month.Items.Add(Properties.Resources.calendar_evenMonths);

            // cb_weekDay holds "*" first, then day names for indexes 1 to 6, with the name for day
            // index 0 placed last.
            this.cb_weekDay.Items.Add("*");
            this.cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(1));
            this.cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(2));
            this.cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(3));
            this.cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(4));
            this.cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(5));
            this.cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(6));
            this.cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(0));

            // The designer already adds six week items, so this item lands at index 6. Both
            // cb_week_SelectedIndexChanged and LoadCalEntryInformation treat that index as the
            // last-7-days choice.
            this.cb_week.Items.Add("6 - Last 7 days");
        }

        private void FillCalendarListBox()
        {
            // The empty placeholder is moved onto the calendar panel's spot, so one of the two
            // shows in the same place.
            this.p_calendarsEmpty.Location = this.p_calendar.Location;

            //Add all calendars
            foreach (BACCalendar calendar in _calendars)
            {
                this.lb_calendars.Items.Add(calendar.Name);
            }

            //Initialize the info
            if (this.lb_calendars.Items.Count > 0)
            {
                this.p_calendarsEmpty.Visible = false;
                // Setting the index fires lb_calendars_SelectedIndexChanged, which loads the first
                // calendar and its first entry.
                this.lb_calendars.SelectedIndex = 0;
            }
            else
            {
                this.p_calendar.Visible = false;
                this.p_calendarsEmpty.Visible = true;
            }
        }


        /// <summary>
        /// Wired to all three radio buttons, so it fires for the button being cleared as well as
        /// the one being checked. It reads the checked state rather than the sender, so either call
        /// shows the same panel. The range and week panels are moved onto p_date's location, so all
        /// three kinds share one slot.
        /// </summary>
        private void CalEntryTypeChanged(object sender, EventArgs e)
        {
            if (this.rb_date.Checked)
            {
                this.p_date.Visible = true;
                this.p_dateRange.Visible = false;
                this.p_weekNDays.Visible = false;
                this.needSaveEntry = true;
            }
            else if (this.rb_dateRange.Checked)
            {
                this.p_date.Visible = false;
                this.p_dateRange.Visible = true;
                this.p_dateRange.Location = this.p_date.Location;
                this.p_weekNDays.Visible = false;
                this.needSaveEntry = true;
            }
            else // this.rb_weekNdays.Checked
            {
                this.p_date.Visible = false;
                this.p_dateRange.Visible = false;
                this.p_weekNDays.Visible = true;
                this.p_weekNDays.Location = this.p_date.Location;
                this.needSaveEntry = true;
            }

        }

        /// <summary>
        /// Called after the list already points at the new item. Pending edits are saved first,
        /// using currentSelectedCalendar and currentSelectedEntry, which still hold the old
        /// indexes.
        /// </summary>
        private void lb_calendars_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.needSaveCalendar)
            {
                this.SaveCurrentCalendar(this.currentSelectedCalendar);
            }
            if (this.needSaveEntry)
            {
                this.SaveCurrentEntry(this.currentSelectedEntry);
            }
            // The flag is cleared before the new calendar loads. Selecting entry 0 below fires
            // lb_calEntries_SelectedIndexChanged while currentSelectedEntry still holds the old
            // calendar's index; with the flag false, no stale entry is written into the newly
            // selected calendar.
            this.needSaveEntry = false;

            this.LoadCalendarInformation(this.lb_calendars.SelectedIndex);
            this.currentSelectedCalendar = this.lb_calendars.SelectedIndex;
            // Loading the calendar set tb_deviceName.Text, which fired ControlTextChanged;
            // clearing the flag afterwards keeps the load from counting as an edit.
            this.needSaveCalendar = false;

            if (this.lb_calendars.SelectedIndex != -1)
            {
                this.p_calendar.Visible = true;
            }

            if (this.lb_calEntries.Items.Count > 0)
            {
                this.lb_calEntries.SelectedIndex = 0;
            }
            else
            {
                this.p_calEntry.Visible = false;
            }
        }

        /// <summary>
        /// Fills the name and instance controls and rebuilds the entry list from the calendar at
        /// selectedIndex. It does not update currentSelectedCalendar; callers set that themselves.
        /// </summary>
        private void LoadCalendarInformation(int selectedIndex)
        {
            this.tb_deviceName.Text = _calendars[selectedIndex].Name;
            this.nb_devInstance.Value = _calendars[selectedIndex].BacInstance;

            this.lb_calEntries.Items.Clear();
            foreach (CalendarEntry entry in _calendars[selectedIndex].CalEntries)
            {
                this.lb_calEntries.Items.Add(entry.Description);
            }
        }

        /// <summary>
        /// Builds a replacement BACCalendar from the stored one, then overwrites its name and
        /// instance from the controls. ObjectID is recomputed from the new instance so the two stay
        /// in step; for example, an instance changed to 5 gets GetObjectID(CAL, 5).
        /// </summary>
        private void SaveCurrentCalendar(int currentSelectedCalendar)
        {
            BACCalendar calendar = new BACCalendar(_calendars[currentSelectedCalendar]);

            calendar.Name = this.tb_deviceName.Text;
            calendar.BacInstance = (int)this.nb_devInstance.Value;
            calendar.ObjectID = JalvirixBACnet.GetObjectID(BacnetType.CAL, calendar.BacInstance);

            this._calendars[currentSelectedCalendar] = calendar;
        }

        /// <summary>
        /// Takes the entry from currentSelectedCalendar. Setting a radio button fires
        /// CalEntryTypeChanged, and setting the texts fires TextChangedEntry, so both shape the
        /// panel and raise needSaveEntry.
        /// </summary>
        private void LoadCalEntryInformation(int currentSelectedEntry)
        {
            this.tb_entryName.Text = this._calendars[this.currentSelectedCalendar].CalEntries[currentSelectedEntry].Description;

            // Type 0 means a single date, type 1 a date range, and any other value the week
            // pattern, matching the values SaveCurrentEntry writes.
            int entryType = this._calendars[this.currentSelectedCalendar].CalEntries[currentSelectedEntry].Type;
            if (entryType == 0)
            {
                this.rb_date.Checked = true;
            }
            else if (entryType == 1)
            {
                this.rb_dateRange.Checked = true;
            }
            else
            {
                this.rb_weekNDays.Checked = true;
            }

            this.dtp_date.Text = this._calendars[this.currentSelectedCalendar].CalEntries[currentSelectedEntry].SingleDate.ToDateTimeString();
            this.dtp_dateRangeFrom.Text = this._calendars[this.currentSelectedCalendar].CalEntries[currentSelectedEntry].DateFrom.ToDateTimeString();
            this.dtp_dateRangeTo.Text = this._calendars[this.currentSelectedCalendar].CalEntries[currentSelectedEntry].DateTo.ToDateTimeString();

            // Month 13 and 14 are the odd-month and even-month items at those cb_month indexes.
            // Other values are matched by month name; for example, Month 3 selects
            // GetMonthName(3), which sits at index 3.
            if (this._calendars[this.currentSelectedCalendar].CalEntries[currentSelectedEntry].Month == 13)
            {
                this.cb_month.SelectedIndex = 13;
            }
            else if (this._calendars[this.currentSelectedCalendar].CalEntries[currentSelectedEntry].Month == 14)
            {
                this.cb_month.SelectedIndex = 14;
            }
            else
            {
                this.cb_month.SelectedItem = JalvirixCalendar.GetMonthName(this._calendars[this.currentSelectedCalendar].CalEntries[currentSelectedEntry].Month);
            }

            // 255 means any week and selects the "*" item. 6 selects the last-7-days item at index
            // 6. Other values are matched by their text; for example, WeekMonth 2 selects the item
            // "2".
            if (this._calendars[this.currentSelectedCalendar].CalEntries[currentSelectedEntry].WeekMonth == 255)
            {
                this.cb_week.SelectedItem = "*";
            }
            else if (this._calendars[this.currentSelectedCalendar].CalEntries[currentSelectedEntry].WeekMonth == 6)
            {
                this.cb_week.SelectedIndex = 6; //Last 7 days
            }
            else
            {
                this.cb_week.SelectedItem = this._calendars[this.currentSelectedCalendar].CalEntries[currentSelectedEntry].WeekMonth.ToString();
            }

            this.cb_weekDay.SelectedItem = JalvirixCalendar.GetDayName(this._calendars[this.currentSelectedCalendar].CalEntries[currentSelectedEntry].DayOfWeek);
        }

        /// <summary>
        /// Builds a fresh entry from all controls, whatever the chosen type, so the date, range and
        /// week fields are stored together. It then replaces the entry at currentSelectedEntry in
        /// currentSelectedCalendar.
        /// </summary>
        private void SaveCurrentEntry(int currentSelectedEntry)
        {
            CalendarEntry calEntry = new CalendarEntry();
            calEntry.SingleDate = new BacnetDateEntry();
            calEntry.DateFrom = new BacnetDateEntry();
            calEntry.DateTo = new BacnetDateEntry();

            calEntry.Description = this.tb_entryName.Text;
            if (this.rb_date.Checked)
            {
                calEntry.Type = 0;
            }
            else if (this.rb_dateRange.Checked)
            {
                calEntry.Type = 1;
            }
            else
            {
                calEntry.Type = 2;
            }

            calEntry.SingleDate = new BacnetDateEntry(this.dtp_date.Text);

            calEntry.DateFrom = new BacnetDateEntry(this.dtp_dateRangeFrom.Text);
            calEntry.DateTo = new BacnetDateEntry(this.dtp_dateRangeTo.Text);
            // The month index comes from the combo box text and its selected index, so the
            // odd-months and even-months items can map to their own values.
            calEntry.Month = JalvirixCalendar.GetMonthIndex(this.cb_month.Text, this.cb_month.SelectedIndex);
            calEntry.WeekMonth = JalvirixCalendar.GetWeekMonthIndex(this.cb_week.Text);
            calEntry.DayOfWeek = JalvirixCalendar.GetWeekDayIndex(this.cb_weekDay.Text);

            this._calendars[this.currentSelectedCalendar].CalEntries[currentSelectedEntry] = calEntry;
        }

        /// <summary>
        /// As with calendars, the pending save uses the previous currentSelectedEntry before it is
        /// replaced by the new selection.
        /// </summary>
        private void lb_calEntries_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.needSaveEntry)
            {
                this.SaveCurrentEntry(this.currentSelectedEntry);
            }

            this.currentSelectedEntry = lb_calEntries.SelectedIndex;

            this.LoadCalEntryInformation(this.currentSelectedEntry);

            if (this.lb_calEntries.SelectedIndex != -1)
            {
                this.p_calEntry.Visible = true;
            }
        }

        /// <summary>
        /// Rebuilding the list and selecting the last item fires lb_calendars_SelectedIndexChanged.
        /// That saves any pending edits of the calendar still held in currentSelectedCalendar, then
        /// loads the new one.
        /// </summary>
        private void b_addCalendar_Click(object sender, EventArgs e)
        {
            //If Create is unsucessful don't refresh the calendar lis and don't
            //focus on the created calendar.  It was a useless add!
            if (!this.CreateCalendar())
            {
                return;
            }

            //Refresh list
            this.lb_calendars.Items.Clear();
            foreach (BACCalendar calendar in _calendars)
            {
                this.lb_calendars.Items.Add(calendar.Name);
            }

            //Focus on created calendar
            this.lb_calendars.SelectedIndex = _calendars.Count - 1;

            this.p_calendarsEmpty.Visible = false;
        }

        private bool CreateCalendar()
        {
            if (this._calendars.Count >= MAX_CALENDARS)
            {
                MetroFramework.MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_maxCalendars, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            BACCalendar calendar = new BACCalendar();
            // The name is built from the count before the add; with 3 calendars the new one is
            // named "Calendar_3".
            calendar.Name = "Calendar_" + _calendars.Count.ToString();

            uint initInstances = 0;
            // The next free instance is requested from GetNextBACInstance, starting at 0, with the
            // current calendars passed in; the object ID is then derived from that instance.
            calendar.BacInstance = JalvirixBACnet.GetNextBACInstance((int)initInstances, this._calendars);
            calendar.TypeIndex = BacnetType.CAL;
            calendar.ObjectID = JalvirixBACnet.GetObjectID(BacnetType.CAL, calendar.BacInstance);

            // A new calendar starts with an empty entry list, so selecting it hides the entry
            // panel.
            calendar.CalEntries = new List<CalendarEntry>();

            this._calendars.Add(calendar);

            return true;
        }

        private void b_removeCalendar_Click(object sender, EventArgs e)
        {
            //Delete from calendar list
            if (this.lb_calendars.SelectedItem != null)
            {
                int currentSelectedIndex = this.lb_calendars.SelectedIndex;

                // Pending edits are saved before the removal. RemoveAt shifts the later indexes,
                // and a save afterwards would write into a different calendar.
                if (this.needSaveEntry)
                {
                    this.SaveCurrentEntry(this.currentSelectedEntry);
                }
                if (this.needSaveCalendar)
                {
                    this.SaveCurrentCalendar(this.currentSelectedCalendar);
                }
                // Both flags are cleared so the selection change fired below writes nothing stale
                // into the calendar that now holds the removed index.
                this.needSaveCalendar = false; this.needSaveEntry = false;

                this.DeleteCalendar(this.lb_calendars.SelectedIndex);

                this.lb_calendars.Items.Clear();
                foreach (BACCalendar calendar in _calendars)
                {
                    this.lb_calendars.Items.Add(calendar.Name);
                }
                // The item above the removed one is selected. For example, removing index 2 of 4
                // selects index 1; removing index 0 selects the new index 0 when calendars remain.
                if (currentSelectedIndex > 0)
                {
                    lb_calendars.SelectedIndex = currentSelectedIndex - 1;
                }
                else if (this.lb_calendars.Items.Count > 0)
                {
                    this.lb_calendars.SelectedIndex = 0;
                }

                if (this._calendars.Count == 0)
                {
                    this.p_calendar.Visible = false;
                    this.p_calendarsEmpty.Visible = true;
                }
            }
        }

        /// <summary>
        /// List.RemoveAt throws ArgumentOutOfRangeException for an index outside the list; callers
        /// pass the selected index.
        /// </summary>
        private void DeleteCalendar(int selectedIndex)
        {
            _calendars.RemoveAt(selectedIndex);
        }

        private void DeleteEntry(int calSelectedIndex, int entrySelectedIndex)
        {
            _calendars[calSelectedIndex].CalEntries.RemoveAt(entrySelectedIndex);
        }

        /// <summary>
        /// Runs on every exit from the name box: it saves the calendar and the pending entry edit,
        /// reloads the calendar and rebuilds the list so the new name shows, then selects again the
        /// entry that was selected, since reselecting the calendar selects its first entry.
        /// </summary>
        private void tb_NCName_Leave(object sender, EventArgs e)
        {
            int selectedEntry = this.currentSelectedEntry;
            SaveCurrentCalendar(currentSelectedCalendar);

            if (this.needSaveEntry)
            {
                this.SaveCurrentEntry(this.currentSelectedEntry);
            }
            this.needSaveEntry = false;

            LoadCalendarInformation(lb_calendars.SelectedIndex);
            // currentSelectedCalendar is set before the list rebuild. Setting SelectedIndex below
            // fires lb_calendars_SelectedIndexChanged, so its save and reload act on this same
            // calendar.
            this.currentSelectedCalendar = lb_calendars.SelectedIndex;

            //Refresh list
            this.lb_calendars.Items.Clear();
            foreach (BACCalendar calendar in _calendars)
            {
                this.lb_calendars.Items.Add(calendar.Name);
            }

            this.lb_calendars.SelectedIndex = this.currentSelectedCalendar;
            // Index 0 is skipped because reselecting the calendar has already selected the first
            // entry.
            if (selectedEntry > 0 && selectedEntry < this.lb_calEntries.Items.Count)
            {
                this.lb_calEntries.SelectedIndex = selectedEntry;
            }
            this.needSaveCalendar = false;
        }

        /// <summary>
        /// Wired only to the calendar name box's TextChanged. Instance changes are saved directly
        /// in nb_devInstance_Validated.
        /// </summary>
        private void ControlTextChanged(object sender, EventArgs e)
        {
            needSaveCalendar = true;
        }

        private void b_addEntry_Click(object sender, EventArgs e)
        {
            // A calendar holds at most 32 entries; one more shows a message and adds nothing.
            if (_calendars[this.currentSelectedCalendar].CalEntries.Count >= 32)
            {
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_maxCalEntries, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            CreateEntry();

            this.lb_calEntries.Items.Clear();
            foreach (CalendarEntry calendarEntry in _calendars[this.currentSelectedCalendar].CalEntries)
            {
                this.lb_calEntries.Items.Add(calendarEntry.Description);
            }

            // Selecting the new last entry fires lb_calEntries_SelectedIndexChanged. That saves
            // the pending edit of the entry still held in currentSelectedEntry before loading the
            // new one.
            this.lb_calEntries.SelectedIndex = _calendars[this.currentSelectedCalendar].CalEntries.Count - 1;
        }

        private void CreateEntry()
        {
            CalendarEntry calEntry = new CalendarEntry();
            // Like calendar names, the number is the count before the add; a calendar with 2
            // entries gets "Entry_2".
            calEntry.Description = "Entry_" + _calendars[this.currentSelectedCalendar].CalEntries.Count.ToString();
            calEntry.Type = 0;
            calEntry.SingleDate = new BacnetDateEntry();
            calEntry.DateFrom = new BacnetDateEntry();
            calEntry.DateTo = new BacnetDateEntry();
            calEntry.Month = 255; //any
            calEntry.WeekMonth = 255; //any
            calEntry.DayOfWeek = 255; //any

            _calendars[this.currentSelectedCalendar].CalEntries.Add(calEntry);
        }


        private void b_removeEntry_Click(object sender, EventArgs e)
        {
            if (this.lb_calEntries.SelectedItem != null)
            {
                // The same save-then-delete order as calendar removal, so the shifted indexes do
                // not receive a stale save.
                int currentSelectedIndex = this.lb_calEntries.SelectedIndex;

                if (this.needSaveEntry)
                {
                    this.SaveCurrentEntry(this.currentSelectedEntry);
                }
                this.needSaveEntry = false;

                this.DeleteEntry(this.lb_calendars.SelectedIndex, this.lb_calEntries.SelectedIndex);

                this.lb_calEntries.Items.Clear();
                foreach (CalendarEntry calendarEntry in _calendars[this.currentSelectedCalendar].CalEntries)
                {
                    this.lb_calEntries.Items.Add(calendarEntry.Description);
                }
                // The entry above the removed one is selected, or the new first entry when index 0
                // was removed.
                if (currentSelectedIndex > 0)
                {
                    this.lb_calEntries.SelectedIndex = currentSelectedIndex - 1;
                }
                else if (this.lb_calEntries.Items.Count > 0)
                {
                    this.lb_calEntries.SelectedIndex = 0;
                }

                if (_calendars[this.currentSelectedCalendar].CalEntries.Count == 0)
                {
                    this.p_calEntry.Visible = false;
                }
            }
        }

        /// <summary>
        /// Shared by the entry name box, the three date pickers and the three combo boxes.
        /// </summary>
        private void TextChangedEntry(object sender, EventArgs e)
        {
            this.needSaveEntry = true;
        }

        /// <summary>
        /// The entry is saved before the calendar, then the dialog closes with OK so the caller
        /// reads Calendars.
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            if (this.needSaveEntry)
            {
                this.SaveCurrentEntry(this.currentSelectedEntry);
            }
            if (this.needSaveCalendar)
            {
                this.SaveCurrentCalendar(this.currentSelectedCalendar);
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Only sets the result and closes; no pending edit is written back.
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion Controls

        #region Validation

        /// <summary>
        /// Rejects an instance already used by any other calendar; the current one is skipped by
        /// comparing against the list's selected index. Setting Cancel keeps focus in the box, and
        /// a message is shown for each match found.
        /// </summary>
        private void tb_calInstance_Validating(object sender, CancelEventArgs e)
        {
            for (int i = 0; i < _calendars.Count; i++)
            {
                if (_calendars[i].BacInstance == this.nb_devInstance.Value && i != this.lb_calendars.SelectedIndex)
                {
                    e.Cancel = true;
                    MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_bac_instanceDuplicated, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// The same duplicate check as the instance, applied to the calendar name by exact string
        /// comparison.
        /// </summary>
        private void tb_deviceName_Validating(object sender, CancelEventArgs e)
        {
            for (int i = 0; i < _calendars.Count; i++)
            {
                if (_calendars[i].Name == this.tb_deviceName.Text && i != this.lb_calendars.SelectedIndex)
                {
                    e.Cancel = true;
                    MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_bac_calDuplicated, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private void cb_week_SelectedIndexChanged(object sender, EventArgs e)
        {
            // We will consider only the Last 7 days options
            if (this.cb_week.SelectedIndex > 5)
            {
                this.cb_weekDay.Enabled = false;
                this.cb_weekDay.SelectedIndex = 0;
            }
            else
            {
                this.cb_weekDay.Enabled = true;
            }
        }

        /// <summary>
        /// Fires only after tb_calInstance_Validating did not cancel, so a duplicate instance is
        /// not stored through this path.
        /// </summary>
        private void nb_devInstance_Validated(object sender, EventArgs e)
        {
            this.SaveCurrentCalendar(this.currentSelectedCalendar);
        }

        /// <summary>
        /// Saves the entry whether or not needSaveEntry is set, then rebuilds the entry list so a
        /// changed description shows in it.
        /// </summary>
        private void tb_entryName_Leave(object sender, EventArgs e)
        {
            this.SaveCurrentEntry(this.currentSelectedEntry);

            //Refresh list
            this.lb_calEntries.Items.Clear();
            foreach (CalendarEntry calendarEntry in _calendars[this.currentSelectedCalendar].CalEntries)
            {
                this.lb_calEntries.Items.Add(calendarEntry.Description);
            }
        }

        #endregion
    }
}
