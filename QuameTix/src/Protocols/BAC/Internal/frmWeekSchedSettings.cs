/*
 * Lets the user edit the list of BacTimeValue entries (start time, optional end time and a value)
 * for one day chosen from a week-day combo box. The list box mirrors TimeValues line by line, so
 * every add, delete or edit rebuilds it from the list, and list index and box index always match.
 * The edit panel shows one entry, whose index is kept in currentSelectedTV; control changes set
 * needSaveTV, and the panel is written back to that entry when focus leaves a control or before
 * the selection moves. Save validates ordering and overlap before closing, while Cancel closes
 * with Discard set.
 */
using MetroFramework;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.BAC.Internal
{
    /// <summary>
    ///  Form this time values.
    /// </summary>
    public partial class frmWeekSchedSettings : MetroForm
    {
        #region Constructor  
        /// <summary>
        /// 0 = analog, 1 = digital, 2 = multi-state; it picks the numeric box limits and the label
        /// text.
        /// </summary>
        private int valueType;

        /// <summary>
        /// Start and end of the entry created by the second constructor; the first constructor
        /// leaves them unset.
        /// </summary>
        private System.DateTime selectedStartTime;
        private System.DateTime selectedEndTime;
        /// <summary>
        /// Set by any edit control's ValueChanged; it tells the selection and delete handlers to
        /// write the panel back before switching entries.
        /// </summary>
        private bool needSaveTV;
        /// <summary>
        /// Index into TimeValues of the entry the panel is showing, or -1 when nothing is selected.
        /// </summary>
        private int currentSelectedTV;
        /// <summary>
        /// Add refuses a seventh entry.
        /// </summary>
        private const int MAX_TIMEVALUES = 6;



        /// <summary>
        /// With the first constructor this is the caller's own list, so adds, deletes and saves
        /// change it directly even if the form is later cancelled; the second constructor edits a
        /// copy.
        /// </summary>
        public List<BacTimeValue> TimeValues { get; set; }
        /// <summary>
        /// Zero-based index into the week-day combo box, kept in step with it by its selection
        /// handler.
        /// </summary>
        public int SelectedDay { get; set; }
        
        /// <summary>
        /// Flag to indicates if it is discarting changes.
        /// </summary> 
        public bool Discard { get; set; }

        /// <summary>
        /// Constructor of the class.
        /// </summary> 
        public frmWeekSchedSettings(List<BacTimeValue> tv, int type, int selectedDay)
        {
            Owner = Program.GetMainForm(null);
            TimeValues = tv;
            valueType = type;

            InitializeComponent();
            //Track the contents of the control:
            JalvirixAnalytics.TrackScreen(Name);

            // Used as a zero-based combo index as given, unlike the other constructor.
            SelectedDay = selectedDay;
        }

        public frmWeekSchedSettings(List<BacTimeValue> timeValues, int type, System.DateTime startDateTime, System.DateTime endDateTime, int selectedDay)
        {
            // Copies the list so the caller's list stays unchanged.
            TimeValues = new List<BacTimeValue>(timeValues);
            // The day arrives one-based here; for example 1 becomes index 0, the first combo item.
            SelectedDay = selectedDay - 1;
            valueType = type;

            InitializeComponent();

            selectedStartTime = startDateTime;
            selectedEndTime = endDateTime;

            // Appends an entry built from the start and end times; Load rebuilds the list box
            // afterwards, so the item added here is replaced.
            CreateInitialTimeValue();
        }

        /// <summary>
        /// Set the custom control ToolTips from resources.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_weekSched.SetToolTip(cb_weekDay, Properties.Resources.tooltip_sched_cb_weekSchedDay);
            tt_weekSched.SetToolTip(b_addTV, Properties.Resources.tooltip_sched_b_addWeekTV);
            tt_weekSched.SetToolTip(b_deleteTV, Properties.Resources.tooltip_sched_b_deleteWeekTV);

            tt_weekSched.SetToolTip(dtp_fromTime, Properties.Resources.tooltip_timeValue_fromTime);
            tt_weekSched.SetToolTip(dtp_toTime, Properties.Resources.tooltip_timeValue_ToTime);
            tt_weekSched.SetToolTip(cb_isEndOfDay, Properties.Resources.tooltip_timeValue_endOfDay);
            tt_weekSched.SetToolTip(nb_value, Properties.Resources.tooltip_timeValue_value);

            tt_weekSched.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_weekSched.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
        }

        private void frmCalItemSettings_Load(object sender, EventArgs e)
        {
            TabOrderManager tm = new TabOrderManager(this);
            tm.SetTabOrder();

            SetCustomTooltips();

            // Parsing a time alone gives today's date at 23:59:59, which caps the picker at the
            // last second of that day.
            dtp_toTime.MaxDate = DateTime.Parse("23:59:59");

            LoadDayTimeValues();

            // Setting this raises the combo's SelectedIndexChanged, which writes the same index
            // back to SelectedDay.
            cb_weekDay.SelectedIndex = SelectedDay;
            l_valueType.Text = GetValueTypeFromIndex(valueType);

            // The box is changed in place and the same instance returned, so the assignment keeps
            // the field unchanged.
            nb_value = SetNumericBoxLimits(nb_value);

            // Selecting the last entry runs the list box handler, which loads that entry into the
            // panel.
            if (lb_timeValues.Items.Count > 0)
                lb_timeValues.SelectedIndex = lb_timeValues.Items.Count - 1;

            // Stays -1 when the list is empty.
            currentSelectedTV = lb_timeValues.SelectedIndex;
        }

        private NumericBoxEx SetNumericBoxLimits(NumericBoxEx numericBox)
        {
            // Widening the designer's ±10000 range first means the switch's values fall inside the
            // current range as each limit is set.
            numericBox.Maximum = 65535;
            numericBox.Minimum = -65535;

            switch (valueType)
            {
                case 0: // Analog
                    numericBox.Maximum = 65535;
                    numericBox.Minimum = -65535;
                    numericBox.DecimalPlaces = 2;
                    break;
                // Only 0 or 1 without decimals.
                case 1: // Digital
                    numericBox.Maximum = 1;
                    numericBox.Minimum = 0;
                    numericBox.DecimalPlaces = 0;
                    break;
                // Whole numbers from 1 upward.
                case 2: // Multi-State
                    numericBox.Maximum = 65535;
                    numericBox.Minimum = 1;
                    numericBox.DecimalPlaces = 0;
                    break;
                default:                    
                    numericBox.Maximum = 65535;
                    numericBox.Minimum = -65535;
                    numericBox.DecimalPlaces = 2;
                    break;
            }
            return numericBox;
        }

        private void CreateInitialTimeValue()
        {
            BacTimeValue tv = new BacTimeValue();
         
            // Seconds are copied but never compared by CheckTimeValues.
            tv.StartHour = selectedStartTime.Hour;
            tv.StartMinute = selectedStartTime.Minute;
            tv.StartSecond = selectedStartTime.Second;

            tv.HasEndTime = true;
            if (tv.HasEndTime)
            {
                tv.FinishHour = selectedEndTime.Hour;
                tv.FinishMinute = selectedEndTime.Minute;
                tv.FinishSecond = selectedEndTime.Second;
            }
            else
            {
                tv.FinishHour = 23;
                tv.FinishMinute = 59;
                tv.FinishSecond = 59;
            }
            // New entries start with value 1, which lies inside the range for every value type.
            tv.Value = 1;

            TimeValues.Add(tv);
            AddTimeValueToListBox(tv);


        }

        /// <summary>
        /// Get the value of the value type.
        /// </summary>
        /// <param name="index">Index of the value type on the list.</param>
        private string GetValueTypeFromIndex(int index)
        {
            // Maps the value type to the label text; an unknown type gives null, which leaves the
            // label empty.
            switch (index)
            {
                case 0: // Analog
                    return "Analog";
                case 1: // Digital
                    return "Binary";
                case 2: // Multi-State
                    return "Multistate";
                default:
                    return null;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// On b_save_Click, check the time values and close the form.
        /// </summary> 
        private void b_save_Click(object sender, EventArgs e)
        {

            
            // Validation failures show their own message, and the form stays open.
            if (!CheckTimeValues())
                return;

            Close();
        }

        /// <summary>
        /// Check the values on the schedule items to validate correct times.
        /// </summary> 
        private bool CheckTimeValues()
        {
            // Validation runs on a sorted copy, so TimeValues keeps the user's order.
            List<BacTimeValue> fullTVList = new List<BacTimeValue>(TimeValues.ToList());
            // Entries are ordered by start hour, then start minute. Each entry is then compared with the one
            // after it, so an end time equal to the next start passes, e.g. 8:00-12:00 followed by
            // 12:00-17:00.
            fullTVList = fullTVList.OrderBy(x => x.StartHour).ThenBy(x => x.StartMinute).ToList();

            for (int i = 0; i < fullTVList.Count; i++)
            {                
                // Rejects an entry that ends before it starts, such as 14:00-09:30; seconds are
                // ignored, so 10:00:50-10:00:10 passes.
                if (!CheckItemParameters(fullTVList[i].StartHour, fullTVList[i].StartMinute, fullTVList[i].FinishHour, fullTVList[i].FinishMinute))
                {
                    MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_errorTimeValue1, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                if (i + 1 < fullTVList.Count)// Avoid out of range exception
                {
                    // Any end hour past the next start hour fails. Entries without an end time
                    // carry 23:59 as their finish, so an open-ended 8:00 entry followed by a 17:00
                    // entry fails here, since 23 > 17.
                    if (fullTVList[i].FinishHour > fullTVList[i + 1].StartHour)
                    {
                        MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_errorTimeValue2, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }

                    // Same hour: 8:00-12:30 followed by 12:15 fails because 30 > 15, while 12:15
                    // followed by 12:15 passes.
                    if (fullTVList[i].FinishHour == fullTVList[i + 1].StartHour && fullTVList[i].FinishMinute > fullTVList[i + 1].StartMinute)
                    {
                        MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_errorTimeValue2, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                }
            }
            return true;
        }

        private bool CheckItemParameters(int startHour, int startMinute, int endHour, int endMinute)
        {
            // Hour first, then minute when the hours match; equal start and end times are
            // accepted.
            if (startHour > endHour)
                return false;

            if (startHour == endHour && startMinute > endMinute)
                return false;

            return true;
        }

        /// <summary>
        /// b_cancel_Click, close the form discarting the changes.
        /// </summary>  
        private void b_cancel_Click(object sender, EventArgs e)
        {
            // With the first constructor, edits already made to the caller's list are not undone;
            // this flag is the only sign of the cancel.
            Discard = true;
            Close();
        }

        /// <summary>
        /// Add a time value if the limit is not exceded.
        /// </summary>
        private void b_addTV_Click(object sender, EventArgs e)
        { 
            // The limit counts the whole list, whatever day is selected.
            if (TimeValues.Count >= MAX_TIMEVALUES)
            {
                MetroMessageBox.Show(TopLevelControl, Properties.Resources.message_maxTimeValues, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            CreateTimeValue();
            // Clearing sets the selection to -1, which the selection handler ignores, so nothing
            // is saved into the wrong entry during the rebuild.
            lb_timeValues.Items.Clear();
            foreach (BacTimeValue time in TimeValues)
                AddTimeValueToListBox(time);

            p_tv.Visible = true;
            // Selecting the new last entry saves any pending panel edits to the previous entry and
            // then loads the new one.
            lb_timeValues.SelectedIndex = TimeValues.Count - 1;
        }

        /// <summary>
        /// Create a new schedule item.
        /// </summary>
        private void CreateTimeValue()
        {
            BacTimeValue tv = new BacTimeValue();
            // New entries start at the current clock time with no end; 23:59:59 is stored as the
            // finish so overlap checks treat them as lasting to the end of the day.
            tv.StartHour = DateTime.Now.Hour;
            tv.StartMinute = DateTime.Now.Minute;
            tv.StartSecond = DateTime.Now.Second;           
            tv.HasEndTime = false;
            tv.FinishHour = 23;
            tv.FinishMinute = 59;
            tv.FinishSecond = 59;
            tv.Value = 1;
            tv.Name =  "";

            TimeValues.Add(tv);
        }

        /// <summary>
        /// Add a new schedule item to the list box.
        /// </summary>
        /// <param name="newTV">New schedule item to load.</param>
        private void AddTimeValueToListBox(BacTimeValue newTV)
        {
            // For example "8:05 - 17:30 -> 1" with an end time or "8:05 -> 1" without; hours are
            // not zero-padded.
            if (newTV.HasEndTime)
            {
                lb_timeValues.Items.Add(newTV.StartHour + ":" + newTV.StartMinute.ToString("00") + " - " + newTV.FinishHour + ":" + newTV.FinishMinute.ToString("00") + " -> " + newTV.Value);
            }
            else
            {
                lb_timeValues.Items.Add(newTV.StartHour + ":" + newTV.StartMinute.ToString("00") + " -> " + newTV.Value);
            }
        }

        /// <summary>
        /// Deletes the selected schedule item and saves the selected index.
        /// </summary>
        private void b_deleteTV_Click(object sender, EventArgs e)
        {
            int selectedIndex = lb_timeValues.SelectedIndex;

            if (selectedIndex == -1)
                return;

            // Pending edits are written to their entry while the indexes still match, before the
            // removal shifts them.
            if (needSaveTV)
            {
                SaveTimeValue(currentSelectedTV);
            }

            // Cleared before reselecting so the selection handler does not write the panel, which
            // still shows the removed entry, over the entry that moved into its index.
            needSaveTV = false;
            DeleteTimeValue(lb_timeValues.SelectedIndex);

            lb_timeValues.Items.Clear();
            foreach (BacTimeValue time in TimeValues)
                AddTimeValueToListBox(time);

            // For example deleting index 2 of four entries selects index 1; deleting index 0
            // selects the new first entry, if any.
            if (selectedIndex > 0)
                lb_timeValues.SelectedIndex = selectedIndex - 1;
            else if (lb_timeValues.Items.Count > 0)
                lb_timeValues.SelectedIndex = 0;

            if (lb_timeValues.Items.Count == 0)
                p_tv.Visible = false;
        }

        /// <summary>
        /// Delete a schedule item.
        /// </summary>
        /// <param name="selectedIndex">Index of the selected schedule item.</param>
        private void DeleteTimeValue(int selectedIndex)
        {
            TimeValues.RemoveAt(selectedIndex);
        }

        private void cb_excHasEndTV_CheckedChanged(object sender, EventArgs e)
        {
            // An entry that lasts to the end of the day has no editable end time.
            if (cb_isEndOfDay.Checked)
                dtp_toTime.Enabled = false;
            else
                dtp_toTime.Enabled = true;
        }

        private void cb_weekDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            SelectedDay = cb_weekDay.SelectedIndex;
        }

        /// <summary>
        /// Rebuilds the list box from TimeValues and shows the panel when there is at least one
        /// entry; it never hides the panel.
        /// </summary>
        private void LoadDayTimeValues()
        {
            lb_timeValues.Items.Clear();
            foreach (BacTimeValue tv in TimeValues)
            {
                AddTimeValueToListBox(tv);
            }

            if (lb_timeValues.Items.Count > 0)
                p_tv.Visible = true;
        }

        private void lb_timeValues_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the list box raises this event with -1, which must not trigger a save.
            if (lb_timeValues.SelectedIndex == -1)
                return;

            // currentSelectedTV still holds the entry being left, so edits go to it before it is
            // replaced.
            if (needSaveTV)
                SaveTimeValue(currentSelectedTV);

            currentSelectedTV = lb_timeValues.SelectedIndex;
            LoadTimeValueInfo(lb_timeValues.SelectedIndex);
        }

        private void LoadTimeValueInfo(int selectedIndex)
        {
            // Works on a copy so filling the controls cannot change the stored entry.
            BacTimeValue tv = new BacTimeValue(TimeValues[selectedIndex]);
            // The pickers show time only, so the fixed date does not matter.
            dtp_fromTime.Value = new DateTime(2016, 5, 5, tv.StartHour, tv.StartMinute, tv.StartSecond);
            dtp_toTime.Value = new DateTime(2016, 5, 5, tv.FinishHour, tv.FinishMinute, tv.FinishSecond);
            if (!tv.HasEndTime)
            {
                // Setting Checked fires the checkbox handler only when the state changes, so the
                // picker is enabled or disabled here explicitly as well.
                cb_isEndOfDay.Checked = true;
                dtp_toTime.Enabled = false;
            }
            else
            {
                cb_isEndOfDay.Checked = false;
                dtp_toTime.Enabled = true;
            }
            nb_value.Value = (decimal)tv.Value;
        }

        private void SaveTimeValue(int selectedTimeValue)
        {
            // Builds a fresh entry from the panel and replaces the whole element at the index.
            BacTimeValue tv = new BacTimeValue();

            tv.StartHour = dtp_fromTime.Value.Hour;
            tv.StartMinute = dtp_fromTime.Value.Minute;
            tv.StartSecond = dtp_fromTime.Value.Second;

            tv.HasEndTime = !cb_isEndOfDay.Checked;
            if (tv.HasEndTime)
            {
                tv.FinishHour = dtp_toTime.Value.Hour;
                tv.FinishMinute = dtp_toTime.Value.Minute;
                tv.FinishSecond = dtp_toTime.Value.Second;
            }
            else
            {
                // Open-ended entries store the last second of the day as their finish.
                tv.FinishHour = 23;
                tv.FinishMinute = 59;
                tv.FinishSecond = 59;
            }
            // The value is read from the box text using the current culture.
            tv.Value = Convert.ToSingle(nb_value.Text, System.Globalization.CultureInfo.CurrentCulture);
            // The index must be valid; this replaces in place, so list order and list box order
            // stay aligned.
            TimeValues[selectedTimeValue] = tv;
        }

        private void ValueChanged(object sender, System.EventArgs e)
        {
            // Only marks the panel as changed; the write-back happens on leave, selection change
            // or delete.
            needSaveTV = true;

        }

        private void UpdateTVName(object sender, EventArgs e)
        {
            // Runs when focus leaves an edit control, so the list box text follows the edit at
            // once; it needs currentSelectedTV to be a valid index.
            SaveTimeValue(currentSelectedTV);

            LoadDayTimeValues();
            lb_timeValues.Items.Clear();
            foreach (BacTimeValue time in TimeValues)
                AddTimeValueToListBox(time);

            if (lb_timeValues.Items.Count > 0)
                p_tv.Visible = true;

            // The rebuild cleared the selection; restoring it runs the selection handler, which
            // reloads the entry into the panel.
            lb_timeValues.SelectedIndex = currentSelectedTV;
        }

        #endregion        
    }
}
