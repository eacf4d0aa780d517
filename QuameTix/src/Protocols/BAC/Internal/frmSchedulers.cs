/*
 * Edits a working list of BACnet schedule objects in a modal dialog. Each schedule has general
 * fields, linked data points, seven weekly slot lists (slot 0 is Monday) and a list of exceptions,
 * each exception with its own time slots. Edits move from the controls into _schedules through the
 * needSave* flags: the selection, leave and validated handlers check those flags before the
 * current* indexes move on, and the Load* methods copy stored values back into the controls. The
 * calendar page (tab index 4) draws weekly slots and exceptions as CalendarItems.
 * ReloadCalendarItems starts a worker that holds a mutex and expands each exception over the
 * visible days on the UI thread through Invoke, while a second thread shows the spinner and
 * suspends drawing until isLoading or stopReloadCalendar ends the wait. Every date matcher treats
 * 255 as the wildcard for day, month, year, week or weekday.
 */
using QuameTix.Forms.Controls;
using ScheduleUtils = QuameTix.Protocols.BAC;
using QuameTix.Properties;
using MetroFramework;
using MetroFramework.Components;
using MetroFramework.Controls;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Calendar;

namespace QuameTix.Protocols.BAC.Internal
{
    /// <summary>
    /// Every helper that indexes _schedules goes through currentSelectedSchedule, so that field
    /// must hold a position from 0 to Count - 1 whenever such a helper runs. Only
    /// cb_weekSchedDay_SelectedIndexChanged tests it for -1; the other helpers expect a valid
    /// position.
    /// </summary>
    public class frmSchedulers : MetroForm
    {
        #region CONSTANTS

        /// <summary>
        /// Limits enforced by the add handlers: schedules per dialog, exceptions per schedule, time
        /// slots per day or per exception, and linked objects per schedule.
        /// </summary>
        private const int MAX_SCHEDULES = 10;
        /// <summary>
        /// Also used as the priority value 16, the lowest, which new exceptions and new schedules
        /// receive. Changing the exception cap therefore changes that default too.
        /// </summary>
        private const int MAX_EXCEPTIONS = 16;
        /// <summary>
        /// Counted separately for each weekly day list and for each exception's TimeValues. The two
        /// add buttons and the calendar's new-weekly-slot menu entry check it.
        /// </summary>
        private const int MAX_TIMEVALUES = 6;

        /// <summary>
        /// Passed to the object picker as its limit and shown as the second number of the
        /// selected-objects label, for example "12 / 100".
        /// </summary>
        private const int MAX_OBJECTS = 100;
        #endregion CONSTANTS
        #region VARIABLES

        // Calendar finctionality
        private bool isDayView;

        // BACup Lists
        private List<BacSchedule> _schedules;
        /// <summary>
        /// This is the working list edited by the dialog. It holds the committed state only after
        /// b_save_Click has flushed pending edits.
        /// </summary>
        public List<BacSchedule> Schedules
        {
            get
            {
                // Returns the live working list itself, so anything a caller changes in it changes
                // the dialog's data too.
                return _schedules;
            }
        }

        /// <summary>
        /// Held by reference as it was passed in. It is searched by ObjectID when the object table
        /// is filled, and indexed by position when table rows are read back.
        /// </summary>
        private List<BACNetSrvObject> _allObjects;

        /// <summary>
        /// Held by reference. An exception stores its calendar as a position in this list
        /// (CalendarId). FillCalendarCombo adds the names in the same order, so the combo index and
        /// the CalendarId are the same number.
        /// </summary>
        private List<BACCalendar> _calendars;

        /// <summary>
        /// Copied into tb_schName.MaxLength when the form loads.
        /// </summary>
        private int _maxNameLength;

        // Gestor de canvis.
        private int currentSelectedSchedule;
        /// <summary>
        /// Position of the edited exception within the current schedule's ExceptionEventList, taken
        /// from lb_exceptions.SelectedIndex. Every exception save and exception slot load uses it.
        /// </summary>
        private int currentSelectedException;
        /// <summary>
        /// Position of the edited slot within the current exception's TimeValues. It is kept so
        /// that a pending edit can still be written back after the list's selection has already
        /// moved.
        /// </summary>
        private int currentSelectedExcTimeValue;
        /// <summary>
        /// Position of the selected weekly slot within the day chosen in cb_weekSchedDay.
        /// WeekSchedValidated restores it after the slot list is rebuilt.
        /// </summary>
        private int currentSelectedWeekTimeValue;
        /// <summary>
        /// Set by the general-settings change handlers, the calendar item events and
        /// AddPointsToTable. While it is true, the next schedule selection change, schedule removal
        /// or OK writes the controls back through SaveCurrentSchedule.
        /// </summary>
        private bool needSaveSchedule;
        /// <summary>
        /// Set by ValueChangedException from the exception editor's controls. It is checked before
        /// the exception or schedule selection changes, before an exception is removed, and on OK.
        /// </summary>
        private bool needSaveException;
        /// <summary>
        /// Set by the value box and the two time pickers of the exception slot editor. It is
        /// checked before the slot selection changes and before a slot or an exception is removed.
        /// </summary>
        private bool needSaveExcTimeValue;
        /// <summary>
        /// Set when the weekly slot value changes and after each WeekSchedValidated save. Only
        /// b_deleteWeekTV_Click reads it, to write the pending slot before removing one.
        /// </summary>
        private bool needSaveWeekTimeValue;

        /// <summary>
        /// True from the start of a calendar reload's body until its end. It is written on the
        /// worker thread, read on the UI thread and by the spinner thread, and also cleared by
        /// Cancel.
        /// </summary>
        private bool isLoading = false;
        /// <summary>
        /// Asks the running reload to stop. The UI thread raises it on a schedule selection change,
        /// a tab change, Cancel or a new reload. The worker also raises it itself when it finishes,
        /// which ends the spinner's wait loop.
        /// </summary>
        private bool stopReloadCalendar = false;
        /// <summary>
        /// Set by OK and Cancel before Close. ShowLoadingForm checks it before each call into a
        /// control.
        /// </summary>
        private bool isClosing = false;

        /// <summary>
        /// Held by ReloadCalendarItemsThread for the whole of one run, so two reloads never build
        /// items at the same time.
        /// </summary>
        private Mutex _reloadCalItemsMutex;
        #endregion VARIABLES
        #region PROPERTIES

        protected internal TransparentPanel p_main;
        protected internal ListBox lb_schedulers;
        protected internal QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker dtp_effPeriodTo;
        protected internal QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker dtp_effPeriodFrom;
        protected internal ComboBoxEx cb_schType;
        /// <summary>
        /// Pages are added in the order general, objects, weekly slots, exceptions, calendar, so
        /// index 4 is the calendar page that the reload code tests for.
        /// </summary>
        protected internal TabControl tc_scheduler;
        protected internal TabPage tabPage1;
        protected internal TabPage tabPage2;
        protected internal TabPage tabPage3;
        protected internal System.Windows.Forms.Calendar.Calendar cal_weekSchedule;
        protected internal Panel p_weekScheduler;
        /// <summary>
        /// Column 0 holds the object's ConfigID + 1, column 1 its name, column 2 its type as
        /// number-name and column 3 its instance. AddPointsToTable fills the table and sorts it by
        /// column 0.
        /// </summary>
        public DataGridView dgv_BACObjects;
        protected internal MonthView monthView1;
        protected internal MetroContextMenu cm_scheduler;
        protected internal ToolStripMenuItem mi_createException;
        protected internal ToolStripMenuItem mi_itemSettings;
        protected internal ToolStripMenuItem mi_deleteEvent;
        protected internal Panel panel8;
        protected internal MetroToolTip tt_schedulers;
        protected internal TabPage tabPage4;
        /// <summary>
        /// Its seven items come from the resources. Its SelectedIndex is used directly as the
        /// WeekTimeValues position, so the item order must match the slot order.
        /// </summary>
        protected internal ComboBoxEx cb_weekSchedDay;
        protected internal TabPage tabPage5;
        protected internal ListBox lb_exceptions;
        protected internal ListBox lb_weekSchedTimeValues;
        protected internal Panel p_weekSchedTimeValue;
        protected internal DateTimePicker dtp_weekFromTime;
        protected internal DateTimePicker dtp_weekToTime;
        protected internal NumericBoxEx nb_weekTVValue;
        protected internal Panel p_excTimeValue;
        protected internal NumericBoxEx nb_excTVValue;
        protected internal DateTimePicker dtp_excTimeFrom;
        protected internal DateTimePicker dtp_excTimeTo;
        protected internal Panel p_exception;
        protected internal ListBox lb_excTimeValues;
        protected internal Panel p_calendarID;
        protected internal ComboBoxEx cb_calendarID;
        protected internal ComboBoxEx cb_priority;
        protected internal Panel p_date;
        protected internal QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker dtp_excDate;
        protected internal Panel p_dateRange;
        protected internal QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker dtp_rangeTo;
        protected internal QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker dtp_rangeFrom;
        protected internal Panel p_weekNDays;
        protected internal ComboBoxEx cb_weekDay;
        /// <summary>
        /// Six items come from the resources, and the last-7-days entry is appended at index 6 when
        /// the form loads.
        /// </summary>
        protected internal ComboBoxEx cb_week;
        protected internal ComboBoxEx cb_month;
        protected internal ToolStripMenuItem mi_createWeekSched;
        protected internal ToolStripSeparator toolStripSeparator2;
        protected internal NumericBoxEx nb_defValue;
        protected internal NumericBoxEx nb_schedPriority;
        /// <summary>
        /// Covers the tab control's area and is shown instead of it while the dialog holds no
        /// schedules.
        /// </summary>
        protected internal CustomPanel p_schedulersEmpty;
        protected internal NumericBoxEx nb_schInstance;
        protected internal Panel panel1;
        protected internal Panel panel2;
        protected internal Panel panel3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn Column1;
        private JalvirixButton b_removeScheduler;
        private JalvirixButton b_addScheduler;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixButton b_removeException;
        private JalvirixButton b_addException;
        private JalvirixButton b_addWeekTV;
        private JalvirixButton b_deleteWeekTV;
        private JalvirixCheckBox cb_weekSchedEndOfday;
        private JalvirixCheckBox cb_excEndOfDay;
        private JalvirixButton b_addExcTV;
        private JalvirixButton b_removeExcTV;
        private JalvirixLabel l_sched_general;
        private JalvirixLabel label5;
        private JalvirixLabel label4;
        private JalvirixLabel lGenConfig;
        private JalvirixLabel label35;
        private JalvirixButton b_deleteObject;
        private JalvirixButton b_addObjects;
        private JalvirixTextBox tb_schName;
        private JalvirixRadioButton rb_excCalendarID;
        private JalvirixRadioButton rb_excDateRange;
        private JalvirixRadioButton rb_excWeekNDay;
        private JalvirixRadioButton rb_excDate;
        private JalvirixTextBox tb_excName;
        private MetroProgressSpinner mps_loading;
        private JalvirixLabel label8;
        private JalvirixLabel label3;
        private JalvirixLabel label7;
        private JalvirixLabel label1;
        private JalvirixLabel label2;
        private JalvirixLabel l_selectedObjectsCount;
        private JalvirixLabel label20;
        private JalvirixLabel label9;
        private JalvirixLabel label6;
        private JalvirixLabel label13;
        private JalvirixLabel label12;
        private JalvirixLabel l_valueSchedType;
        private JalvirixLabel label11;
        private JalvirixLabel label10;
        private JalvirixLabel label14;
        private JalvirixLabel label15;
        private JalvirixLabel l_excTVType;
        private JalvirixLabel label21;
        private JalvirixLabel label22;
        private JalvirixLabel label23;
        private JalvirixLabel label24;
        private JalvirixLabel label25;
        private JalvirixLabel label26;
        private JalvirixLabel label27;
        private JalvirixLabel label28;
        private JalvirixLabel label29;
        private JalvirixLabel label30;
        private JalvirixLabel label31;
        private JalvirixLabel label32;
        private JalvirixLabel label18;
        private JalvirixLabel label33;
        private JalvirixLabel label34;
        private JalvirixLabel l_schedType;
        private JalvirixLabel label36;
        private JalvirixLabel lObjList;
        private IContainer components;
        #endregion PROPERTIES

        #region CONSTRUCTORS

        /// <summary>
        /// _schedules is a new list of copies, so adding or removing schedules here never changes
        /// the caller's list. The caller reads the result through Schedules after OK.
        /// </summary>
        public frmSchedulers(List<BacSchedule> schedulers, List<BACNetSrvObject> bacObjects, List<BACCalendar> calendars, int maxNameLength)
        {
            // The main form is set as owner before the controls are built.
            Owner = Program.GetMainForm();
            // Created without an initial owner. Each reload thread acquires it and releases it.
            _reloadCalItemsMutex = new Mutex();

            _schedules = new List<BacSchedule>();
            foreach (BacSchedule sched in schedulers)
            {
                _schedules.Add(new BacSchedule(sched));
            }

            // The object and calendar lists are kept by reference, not copied like the schedules.
            _allObjects = bacObjects;

            _calendars = calendars;

            _maxNameLength = maxNameLength;

            // Builds the controls. They are filled from the schedules later, in the Load handler.
            InitializeComponent();

            // InitializeComponent sets Name to the form's name, so this call must come after it.
            JalvirixAnalytics.TrackScreen(Name);
        }

        #endregion CONSTRUCTORS
        #region FUNCTIONS

        // ----------------------- FORM INITIALIZATION ---------------------
        private void FillCalendarCombo()
        {
            // Names are appended in list order, which is what makes a combo index usable as a
            // CalendarId. An empty list leaves the combo empty, and LoadExceptionConfiguration
            // then disables the combo.
            foreach (BACCalendar calendar in _calendars)
            {
                cb_calendarID.Items.Add(calendar.Name);
            }
        }

        /// <summary>
        /// Fills the month, weekday and week-of-month combos at runtime. Index 0 of the month and
        /// weekday lists is the "*" wildcard. LoadExceptionConfiguration and SavecurrentException
        /// rely on these positions, so the items must be in place before the first schedule is
        /// loaded.
        /// </summary>
        private void FillWeekComboBoxes()
        {
            // Mont combo box items
            cb_month.Items.Add("*");
            // Months 1 to 12 go to indexes 1 to 12, so for those entries the combo index is the
            // month number.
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
            // These entries sit at indexes 13 and 14, the positions LoadExceptionConfiguration
            // uses for odd and even months.
            cb_month.Items.Add(Properties.Resources.calendar_oddMonths);
            cb_month.Items.Add(Properties.Resources.calendar_evenMonths);

            // Day combo box items
            cb_weekDay.Items.Add("*");
            // Days 1 to 6 land at indexes 1 to 6, and day 0 lands at index 7.
            cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(1));
            cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(2));
            cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(3));
            cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(4));
            cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(5));
            cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(6));
            // Day 0 is added last, so the list runs Monday to Sunday after the "*" wildcard.
            cb_weekDay.Items.Add(JalvirixCalendar.GetDayName(0));

            // Week combo box items
            cb_week.Items.Add("6 - Last 7 days");
        }

        /// <summary>
        /// Attaches resource tooltip texts to the editors. It is called once, from the Load
        /// handler.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_schedulers.SetToolTip(b_addScheduler, Properties.Resources.tooltip_sched_addSched);
            tt_schedulers.SetToolTip(b_removeScheduler, Properties.Resources.tooltip_sched_removeSched);

            tt_schedulers.SetToolTip(tb_schName, Properties.Resources.tooltip_tb_deviceName);
            tt_schedulers.SetToolTip(nb_schInstance, Properties.Resources.tooltip_tb_devInstance);
            tt_schedulers.SetToolTip(cb_schType, Properties.Resources.tooltip_cb_schType);
            tt_schedulers.SetToolTip(nb_schedPriority, Properties.Resources.tooltip_nb_schedPriority);
            tt_schedulers.SetToolTip(nb_defValue, Properties.Resources.tooltip_tb_defValue);
            tt_schedulers.SetToolTip(dtp_effPeriodFrom, Properties.Resources.tooltip_dtp_effPeriodFrom);
            tt_schedulers.SetToolTip(dtp_effPeriodTo, Properties.Resources.tooltip_dtp_effPeriodTo);
            tt_schedulers.SetToolTip(b_addObjects, Properties.Resources.tooltip_sched_b_addObjects);
            tt_schedulers.SetToolTip(b_deleteObject, Properties.Resources.tooltip_sched_b_deleteObject);

            tt_schedulers.SetToolTip(cb_weekSchedDay, Properties.Resources.tooltip_sched_cb_weekSchedDay);
            tt_schedulers.SetToolTip(b_addWeekTV, Properties.Resources.tooltip_sched_b_addWeekTV);
            tt_schedulers.SetToolTip(b_deleteWeekTV, Properties.Resources.tooltip_sched_b_deleteWeekTV);
            tt_schedulers.SetToolTip(dtp_weekFromTime, Properties.Resources.tooltip_timeValue_fromTime);
            tt_schedulers.SetToolTip(dtp_weekToTime, Properties.Resources.tooltip_timeValue_ToTime);
            tt_schedulers.SetToolTip(cb_weekSchedEndOfday, Properties.Resources.tooltip_timeValue_endOfDay);
            tt_schedulers.SetToolTip(nb_weekTVValue, Properties.Resources.tooltip_timeValue_value);

            tt_schedulers.SetToolTip(b_addException, Properties.Resources.tooltip_sched_b_addException);
            tt_schedulers.SetToolTip(b_removeException, Properties.Resources.tooltip_sched_b_removeException);
            tt_schedulers.SetToolTip(tb_excName, Properties.Resources.tooltip_sched_tb_excName);
            tt_schedulers.SetToolTip(cb_priority, Properties.Resources.tooltip_sched_cb_priority);
            tt_schedulers.SetToolTip(b_addExcTV, Properties.Resources.tooltip_sched_b_addExcTV);
            tt_schedulers.SetToolTip(b_removeExcTV, Properties.Resources.tooltip_sched_b_removeExcTV);
            tt_schedulers.SetToolTip(dtp_excTimeFrom, Properties.Resources.tooltip_timeValue_fromTime);
            tt_schedulers.SetToolTip(dtp_excTimeTo, Properties.Resources.tooltip_timeValue_ToTime);
            tt_schedulers.SetToolTip(cb_excEndOfDay, Properties.Resources.tooltip_timeValue_endOfDay);
            tt_schedulers.SetToolTip(nb_excTVValue, Properties.Resources.tooltip_timeValue_value);

            tt_schedulers.SetToolTip(dtp_rangeTo, Properties.Resources.tooltip_sch_dateRangeTo);
            tt_schedulers.SetToolTip(dtp_rangeFrom, Properties.Resources.tooltip_sch_dateRangeFrom);
            tt_schedulers.SetToolTip(dtp_excDate, Properties.Resources.tooltip_sch_date);
            tt_schedulers.SetToolTip(cb_calendarID, Properties.Resources.tooltip_sch_calendarID);

            // The four exception-type radio buttons share one tooltip text.
            tt_schedulers.SetToolTip(rb_excDate, Properties.Resources.tooltip_sched_rb_date);
            tt_schedulers.SetToolTip(rb_excDateRange, Properties.Resources.tooltip_sched_rb_date);
            tt_schedulers.SetToolTip(rb_excCalendarID, Properties.Resources.tooltip_sched_rb_date);
            tt_schedulers.SetToolTip(rb_excWeekNDay, Properties.Resources.tooltip_sched_rb_date);

            tt_schedulers.SetToolTip(cb_month, Properties.Resources.tooltip_cb_month);
            tt_schedulers.SetToolTip(cb_week, Properties.Resources.tooltip_cb_week);
            tt_schedulers.SetToolTip(cb_weekDay, Properties.Resources.tooltip_cb_weekDay);

            tt_schedulers.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_schedulers.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
        }

        // -------------------
        // -- Form Events   --
        // -------------------

        private void calendar1_DayHeaderClick(object sender, CalendarDayEventArgs e)
        {
            // isDayView starts false, so the first header click narrows the view to that day.
            if (!isDayView)
            {
                isDayView = true;
                // A header click toggles between that single day and the week selected in the
                // month view.
                cal_weekSchedule.SetViewRange(e.CalendarDay.Date, e.CalendarDay.Date);
            }
            else
            {
                // The range is read again from monthView1's current selection, so the view returns
                // to whichever week is selected now.
                cal_weekSchedule.SetViewRange(monthView1.SelectionStart, monthView1.SelectionEnd);
                isDayView = false;
            }
        }

        /// <summary>
        /// Exception items are only built for days between ViewStart and ViewEnd, so a new range
        /// needs a full reload, not just a redraw.
        /// </summary>
        private void monthView1_SelectionChanged(object sender, EventArgs e)
        {
            cal_weekSchedule.SetViewRange(monthView1.SelectionStart, monthView1.SelectionEnd);
            ReloadCalendarItems();
        }

        /// <summary>
        /// CreateSchedule shows a message and returns false when ten schedules already exist, and
        /// then nothing below runs.
        /// </summary>
        private void b_addScheduler_Click(object sender, EventArgs e)
        {
            if (CreateSchedule())
            {
                // The name list is rebuilt from _schedules, so it mirrors list order and a list
                // index is also a schedule index.
                lb_schedulers.Items.Clear();
                foreach (BacSchedule schedule in _schedules)
                {
                    lb_schedulers.Items.Add(schedule.Name);
                }

                // Selects the newly added schedule, which is always last.
                lb_schedulers.SelectedIndex = (_schedules.Count - 1);
                // The tab control becomes visible through lb_schedulers_SelectedIndexChanged,
                // which the selection above fires.
                p_schedulersEmpty.Visible = false;
            }
        }

        private void lb_schedulers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A reload still running for the previous schedule is told to stop.
            if (isLoading)
            {
                stopReloadCalendar = true;
            }

            // Leaving the calendar tab before the switch stops a calendar reload, through
            // tc_scheduler_SelectedIndexChanged, while the new schedule is loaded.
            if (tc_scheduler.SelectedIndex == 4)
            {
                tc_scheduler.SelectedIndex = 0;
            }

            // Pending edits are written to the old index before currentSelectedSchedule moves to
            // the new one.
            if (needSaveException == true)
                SavecurrentException(currentSelectedException);
            if (needSaveSchedule == true)
                SaveCurrentSchedule(currentSelectedSchedule);

            // The exception flag is cleared whether or not a save ran, because the exception
            // editor is about to be reloaded from another schedule.
            needSaveException = false;

            // Actualitzem el punter
            currentSelectedSchedule = lb_schedulers.SelectedIndex;

            // Carreguem la informació
            LoadScheduleInformation(lb_schedulers.SelectedIndex);
            // Loading the controls fires change events that set needSaveSchedule. It is reset so
            // that the freshly loaded schedule is not treated as edited.
            needSaveSchedule = false;

            // The tab control reappears once a schedule is selected again after it was hidden for
            // an empty list.
            if (lb_schedulers.SelectedIndex != -1)
            {
                tc_scheduler.Visible = true;
            }
            if (lb_exceptions.SelectedIndex != -1)
            {
                tc_scheduler.Visible = true;
            }

            // The tab is not on the calendar page at this point. The worker therefore skips the
            // item rebuild unless that page is opened before the worker reads the tab index;
            // opening the page later reloads through tc_scheduler_SelectedIndexChanged.
            ReloadCalendarItems();
        }

        /// <summary>
        /// The control asks for its items here. PlaceItems re-adds the items from _calendarItems
        /// that fall in the current view, so the cache must already be built.
        /// </summary>
        private void cal_weekScheduler_LoadItems(object sender, CalendarLoadEventArgs e)
        {
            PlaceItems();
        }

        /// <summary>
        /// Removes by position only. The remaining exceptions keep their Index values, so their
        /// calendar items still find them by Id.
        /// </summary>
        private void DeleteException(int selectedSchedulerIndex, int selectedExceptionIndex)
        {
            _schedules[selectedSchedulerIndex].ExceptionEventList.RemoveAt(selectedExceptionIndex);
        }

        /// <summary>
        /// Only the schedule is marked as edited. Nothing is added to _schedules or _calendarItems
        /// here.
        /// </summary>
        private void cal_weekScheduler_ItemCreated(object sender, CalendarItemCancelEventArgs e)
        {
            // If create okey, save current scheduler
            needSaveSchedule = true;
        }

        private void cal_weekScheduler_ItemDeleted(object sender, CalendarItemEventArgs e)
        {
            // Kept in step with the control so that PlaceItems does not re-add a deleted item.
            _calendarItems.Remove(e.Item);
            needSaveSchedule = true;
        }

        /// <summary>
        /// Only the flag changes. The schedule's slots and exceptions are not updated from the
        /// moved item.
        /// </summary>
        private void cal_weekScheduler_ItemDatesChanged(object sender, CalendarItemEventArgs e)
        {
            needSaveSchedule = true;
        }

        /// <summary>
        /// Scrolling brings other days into view, so the HasEvent marks are recomputed for every
        /// day now shown and the view is redrawn.
        /// </summary>
        private void monthView1_Scroll(object sender, ScrollEventArgs e)
        {
            UpdateMonthView();
        }

        private void b_removeScheduler_Click(object sender, EventArgs e)
        {
            if (lb_schedulers.SelectedItem != null)
            {
                // The index is captured before the list is rebuilt. Selection then moves to the
                // previous schedule, or to the first one when the first was removed.
                int lastSelected = lb_schedulers.SelectedIndex;
                if (needSaveSchedule)
                    SaveCurrentSchedule(currentSelectedSchedule);
                // Both flags are cleared after the flush because, once the schedule is removed,
                // currentSelectedSchedule points at a different schedule. Without this, the
                // selection change fired by the rebuild below would save into that other schedule.
                needSaveSchedule = false;
                needSaveException = false;

                DeleteSchedule(lb_schedulers.SelectedIndex);
                // Clearing and refilling the list moves the selection, which re-enters
                // lb_schedulers_SelectedIndexChanged.
                lb_schedulers.Items.Clear();
                foreach (BacSchedule schedule in _schedules)
                {
                    lb_schedulers.Items.Add(schedule.Name);
                }
                // Example: removing index 2 of four schedules selects index 1. Removing index 0
                // selects the new index 0, if any schedules remain.
                if (lastSelected > 0)
                {
                    lb_schedulers.SelectedIndex = lastSelected - 1;
                }
                else if (lb_schedulers.Items.Count > 0)
                {
                    lb_schedulers.SelectedIndex = 0;
                }

                // With no schedules left, the placeholder panel replaces the tab control.
                if (_schedules.Count == 0)
                {
                    p_schedulersEmpty.Visible = true;
                    tc_scheduler.Visible = false;
                }
            }
        }

        private void mi_createEvent_Click(object sender, EventArgs e)
        {
            // An existing item is selected, so the click is meant for it and nothing is created.
            foreach (CalendarItem item in cal_weekSchedule.Items)
            {
                if (item.Selected)
                {
                    return;
                }
            }

            // At most MAX_EXCEPTIONS (16) exceptions per schedule. The check runs before anything
            // is built.
            if (_schedules[currentSelectedSchedule].ExceptionEventList.Count >= MAX_EXCEPTIONS)
            {
                MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_maxExceptions, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // .Date drops the time of the selection, so the exception always starts at midnight.
            // Adding 30 minutes makes it end at 00:30 of the end day.
            DateTime startDate = cal_weekSchedule.SelectedElementStart.Date;
            DateTime endDate = cal_weekSchedule.SelectedElementEnd.Date;
            endDate = endDate.AddMinutes(30);

            BacExceptionEvent newException = new BacExceptionEvent();
            // The new exception's default name comes from the current count, its Index is one past
            // the highest in use, so it stays its own after an earlier exception is removed.
            // Example: with 3 exceptions, Index 0 to 2, the new one is Exception_3 with Index 3.
            newException.Name = "Exception_" + _schedules[currentSelectedSchedule].ExceptionEventList.Count;
            newException.Index = _schedules[currentSelectedSchedule].ExceptionEventList.Select(x => x.Index).DefaultIfEmpty(-1).Max() + 1;
            newException.TimeValues = new List<BacTimeValue>();
            newException.Type = ScheduleUtils.ExceptionType.DATE;
            // The single date and the range start both take the selected start day, and the range
            // end takes the end day. Switching the type to a range in the dialog therefore starts
            // from the selected span.
            newException.SingleDate = new BacnetDateEntry(startDate);
            newException.DateFrom = new BacnetDateEntry(startDate);
            newException.DateTo = new BacnetDateEntry(endDate);

            // 255 is the wildcard code for month, week of month and weekday. -1 is "no calendar".
            newException.Month = 255;
            newException.WeekMonth = 255;
            newException.WeekDay = 255;
            newException.CalendarId = -1;
            // Priority runs 1 to 16, where 16 is lowest. cb_priority lists 16 entries and stores
            // priority as SelectedIndex + 1.
            newException.ExceptionPriority = MAX_EXCEPTIONS; // The lowest.
            newException.TimeValues = new List<BacTimeValue>();
            // One slot covering the selection's times is added. Both ends are built from midnight,
            // so the slot runs from 00:00:00 to 00:30:00, with value 1 and an explicit end time.
            BacTimeValue newTimeValue = CreateTimeValueFromTimes(startDate, endDate, newException.Name);
            newException.TimeValues.Add(newTimeValue);

            // The dialog works on newException and returns the edited object through
            // frm.Exception. That object is added only when the user did not discard.
            frmCalItemSettings frm = new frmCalItemSettings(newException, 0, _schedules[currentSelectedSchedule].ValueType, _calendars);
            frm.StartPosition = FormStartPosition.CenterParent;
            frm.ShowDialog();

            // The returned object is read before the discard check, but it reaches the schedule
            // only in the non-discard branch.
            newException = frm.Exception;
            if (frm.Discard == false)
            {
                _schedules[currentSelectedSchedule].ExceptionEventList.Add(newException);
            }

            // The calendar, the weekly editor and the exception list are all refreshed, since the
            // dialog may have changed what each of them shows. LoadExceptionList also reselects
            // the first exception.
            ReloadCalendarItems();
            LoadWeeklyScheduleList(lb_schedulers.SelectedIndex);
            LoadExceptionList(lb_schedulers.SelectedIndex);
        }

        /// <summary>
        /// Adds weekly slots from a calendar selection. Nothing happens while an existing item is
        /// selected; otherwise the weekly dialog opens for the weekday of the selection's start.
        /// </summary>
        private void mi_createWeekSched_Click(object sender, EventArgs e)
        {
            foreach (CalendarItem item in cal_weekSchedule.Items)
            {
                if (item.Selected)
                {
                    return;
                }
            }

            // The same midnight start and 00:30 end as for a new exception are handed to the
            // dialog as its initial times.
            DateTime startDate = cal_weekSchedule.SelectedElementStart.Date;
            DateTime endDate = cal_weekSchedule.SelectedElementEnd.Date;
            endDate = endDate.AddMinutes(30);
            // Converts DayOfWeek (Sunday = 0) to 1 = Monday … 7 = Sunday. The list index below is
            // that value minus 1, so Monday is slot 0 and Sunday is slot 6.
            int selectedDay = (int)startDate.DayOfWeek;
            if (selectedDay == 0)
                selectedDay = 7;

            // The dialog receives the live slot list for that day. SaveWeeklyScheduler then stores
            // a copy of the returned list under the day the dialog reports.
            using (frmWeekSchedSettings frm = new frmWeekSchedSettings(_schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[selectedDay - 1], _schedules[currentSelectedSchedule].ValueType, startDate, endDate, selectedDay))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
                if (!frm.Discard)
                {
                    // The same day is passed as both the target and the previous day, so
                    // SaveWeeklyScheduler clears no other day.
                    SaveWeeklyScheduler(frm.TimeValues, frm.SelectedDay, frm.SelectedDay);
                }
            }

            ReloadCalendarItems();
            LoadWeeklyScheduleList(lb_schedulers.SelectedIndex);
            LoadExceptionList(lb_schedulers.SelectedIndex);
        }

        /// <summary>
        /// Stores a day's slot list into the current schedule and, when previousDay differs,
        /// empties that other day. It then puts a copy of the schedule back into _schedules.
        /// OpenItemSettings passes the day the slots came from as previousDay.
        /// </summary>
        private void SaveWeeklyScheduler(List<BacTimeValue> _timeValues, int _selectedDay, int previousDay)
        {
            // WeekTimeValues is a List shared with the stored schedule, so the writes below
            // already reach that schedule before tmp replaces it.
            BacWeeklySchedule newSchedule = _schedules[currentSelectedSchedule].WeekSchedule;
            // ToList stores a separate list, so later changes to the dialog's list do not reach
            // the schedule.
            newSchedule.WeekTimeValues[_selectedDay] = _timeValues.ToList();
            // The copy is taken after the new day list is in place, so it carries that list.
            BacSchedule tmp = new BacSchedule(_schedules[currentSelectedSchedule]);

            // When the dialog moved the slots to another day, the original day is emptied so the
            // slots are not duplicated.
            if (previousDay != _selectedDay)
            {
                newSchedule.WeekTimeValues[previousDay].Clear();
            }

            // tmp's week schedule is set to the one edited here, including any cleared day, before
            // tmp replaces the list entry.
            tmp.WeekSchedule = newSchedule;
            _schedules[currentSelectedSchedule] = tmp;
        }

        /// <summary>
        /// Copies the hours, minutes and seconds of both times into a slot with an explicit end and
        /// value 1. Example: 00:00:00 and 00:30:00 give a slot from 00:00:00 to 00:30:00, named
        /// after the exception.
        /// </summary>
        private BacTimeValue CreateTimeValueFromTimes(DateTime startTime, DateTime endTime, string name)
        {
            return new BacTimeValue
            {
                StartHour = startTime.Hour,
                StartMinute = startTime.Minute,
                StartSecond = startTime.Second,
                FinishHour = endTime.Hour,
                FinishMinute = endTime.Minute,
                FinishSecond = endTime.Second,
                Name = name,
                HasEndTime = true,
                Value = 1
            };
        }

        /// <summary>
        /// Each selected item opens its own settings dialog in turn, and the views are refreshed
        /// once at the end.
        /// </summary>
        private void mi_itemSettings_Click(object sender, EventArgs e)
        {
            foreach (CalendarItem item in cal_weekSchedule.Items)
            {
                if (item.Selected)
                {
                    OpenItemSettings(item);
                }
            }

            ReloadCalendarItems();
            LoadWeeklyScheduleList(lb_schedulers.SelectedIndex);
            LoadExceptionList(lb_schedulers.SelectedIndex);
        }

        private void mi_deleteEvent_Click(object sender, EventArgs e)
        {
            DeleteSelectedEvents();
        }

        private void DeleteSelectedEvents()
        {
            bool someItemSel = false;
            // DeleteEvent changes only the schedule lists, not the control's item collection, so
            // the deletions do not disturb the walk over cal_weekSchedule.Items.
            foreach (CalendarItem item in cal_weekSchedule.Items)
            {
                if (item.Selected)
                {
                    // someItemSel reflects only the last selected item's result. The view is
                    // refreshed only when that deletion succeeded.
                    someItemSel = DeleteEvent(item);
                }
            }
            if (someItemSel)
            {
                ReloadCalendarItems();
                LoadWeeklyScheduleList(lb_schedulers.SelectedIndex);
                LoadExceptionList(lb_schedulers.SelectedIndex);
            }
        }

        /// <summary>
        /// Removes the schedule data behind a calendar item and reports whether anything was
        /// removed. Exceptions are searched first, by Id. Only when none matches is the weekday of
        /// the item's start checked against the weekly day lists.
        /// </summary>
        private bool DeleteEvent(CalendarItem item)
        {
            //find in exceptions
            for (int i = 0; i < _schedules[currentSelectedSchedule].ExceptionEventList.Count; i++)
            {
                // Exception items are matched by Index against the item Id. Only the first
                // exception with that Index is removed, and the search returns at once.
                if (_schedules[currentSelectedSchedule].ExceptionEventList[i].Index == item.Id)
                {
                    _schedules[currentSelectedSchedule].ExceptionEventList.RemoveAt(i);
                    return true;
                }
            }
            //find in week sched
            for (int i = 0; i < 7; i++)
            {
                // Slot i (0 = Monday) is compared as i + 1 against the item's start day on the 1 =
                // Monday … 7 = Sunday scale. Example: an item starting on a Sunday gives 7, which
                // matches i = 6.
                int CurrentDay = i;
                CurrentDay ++;
                if (CurrentDay == 0)
                    CurrentDay = 7;

                int SelectedDay = (int)item.StartDate.DayOfWeek;
                if (SelectedDay == 0)
                    SelectedDay = 7;

                // A weekly item is identified only by its weekday. Deleting it empties every slot
                // of that day, not just the clicked one.
                if ((CurrentDay == SelectedDay) && _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[i].Count > 0)
                {
                    _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[i] = new List<BacTimeValue>();
                    return true;
                }
            }
            // No exception has that Id, and the list for that weekday is empty.
            return false;
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            // isClosing stops the spinner thread from invoking on controls that are about to be
            // disposed.
            isClosing = true;
            DialogResult = DialogResult.Cancel;
            // A reload in progress is told to stop before closing.
            if (isLoading)
            {
                stopReloadCalendar = true;
                // Clearing isLoading here also ends ShowLoadingForm's wait loop.
                isLoading = false;
            }
            Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            isClosing = true;
            //then save current editing exception
            if (needSaveException == true)
                SavecurrentException(currentSelectedException);
            //Save latest schedule edited
            if (needSaveSchedule == true)
                SaveCurrentSchedule(currentSelectedSchedule);

            // The exception is flushed before the schedule, so both pending edits are in
            // _schedules before OK is returned.
            DialogResult = DialogResult.OK;

            Close();
        }

        /// <summary>
        /// Each paint recomputes the event mark of every day shown against the currently selected
        /// schedule. The marks therefore follow schedule switches without a separate update.
        /// </summary>
        private void monthView1_Paint(object sender, PaintEventArgs e)
        {
            foreach (MonthViewMonth month in monthView1.Months)
            {
                foreach (MonthViewDay day in month.Days)
                {
                    if (CheckDayHasEvent(day))
                    {
                        day.HasEvent = true;
                    }
                    else
                    {
                        day.HasEvent = false;
                    }
                }
            }
        }

        private void UpdateMonthView()
        {
            foreach (MonthViewMonth month in monthView1.Months)
            {
                foreach (MonthViewDay day in month.Days)
                {
                    if (CheckDayHasEvent(day))
                    {
                        day.HasEvent = true;
                    }
                    else
                    {
                        day.HasEvent = false;
                    }
                }
            }

            // UpdateMonthView is called from the reload thread. The refresh is marshalled, but the
            // HasEvent flags above are set directly on the calling thread.
            if (monthView1.InvokeRequired)
            {
                monthView1.Invoke((MethodInvoker)delegate ()
                {
                    updateMonthViewInvoked();
                });
            }
            else
            {
                monthView1.Refresh();
            }
            // Pumps pending messages so the month view repaints before the caller continues.
            Application.DoEvents();
        }

        /// <summary>
        /// Runs on the UI thread when UpdateMonthView is called from the reload worker.
        /// </summary>
        private void updateMonthViewInvoked()
        {
            monthView1.Refresh();
        }

        /// <summary>
        /// Tells whether a day has anything scheduled in the current schedule. It returns true as
        /// soon as the day's weekday has at least one weekly slot; otherwise it returns true for
        /// the first exception whose date rule matches.
        /// </summary>
        private bool CheckDayHasEvent(MonthViewDay day)
        {
            //weekday
            for (int i = 0; i < 7; i++)
            {
                // i runs over the Monday-first slots. i + 1, with 7 folded to 0, gives the
                // matching DayOfWeek value, so slot 6 (Sunday) compares against 0.
                int CurrentDay = i;
                CurrentDay++;
                if (CurrentDay == 7)
                    CurrentDay = 0;

                if ((CurrentDay == (int)day.Date.DayOfWeek) && _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[i].Count > 0)
                {
                    return true;
                }
            }
            //exceptions
            foreach (BacExceptionEvent ev in _schedules[currentSelectedSchedule].ExceptionEventList)
            {
                // Each exception type has its own matcher. A type outside these four matches
                // nothing.
                switch (ev.Type)
                {
                    case ScheduleUtils.ExceptionType.DATE:
                        if (DateTimeMatch(day.Date, ev.SingleDate))
                        {
                            return true;
                        }
                        break;
                    case ScheduleUtils.ExceptionType.DATERANGE:
                        if (DateTimeRangeMatch(day.Date, ev.DateFrom, ev.DateTo))
                        {
                            return true;
                        }
                        break;
                    case ScheduleUtils.ExceptionType.WEEKNDAYS:
                        if (WeekNDayMatch(day.Date, ev.Month, ev.WeekMonth, ev.WeekDay))
                        {
                            return true;
                        }
                        break;
                    case ScheduleUtils.ExceptionType.CALENDARREF:
                        if (CalendarIDMatch(day.Date, ev.CalendarId))
                        {
                            return true;
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds an empty week of seven day lists, the same shape CreateSchedule gives a new
        /// schedule.
        /// </summary>
        private BacWeeklySchedule CreateWeekScheduler()
        {
            BacWeeklySchedule newSchedule = new BacWeeklySchedule();

            newSchedule.WeekTimeValues = new List<List<BacTimeValue>>();
            for (int i = 0; i < 7; i++)
            {
                newSchedule.WeekTimeValues.Add(new List<BacTimeValue>());
            }

            return newSchedule;
        }

        private void AddThisTimeValue(BacWeeklySchedule newWeekSch, BacTimeValue timeVal)
        {
            // This indexes by the DayOfWeek number (Sunday = 0), not by the Monday-first order
            // used by WeekTimeValues everywhere else in this form.
            int index = (int)Enum.Parse(typeof(DayOfWeek), timeVal.WeekDay.ToString());
            newWeekSch.WeekTimeValues[index].Add(timeVal);
        }

        /// <summary>
        /// Rebuilds the calendar's weekly items for one schedule. It clears the control and the
        /// item cache, adds one periodic item per weekly slot, and then places the visible items.
        /// Exception items are added afterwards by the callers.
        /// </summary>
        private void LoadWeeklySchedulerItems(int selectedIndex)
        {
            //clear items
            foreach (CalendarItem item in cal_weekSchedule.Items)
            {
                // Item passings are cleared before ClearAllItems, so no item keeps a reference to
                // the old layout.
                item.ClearPassings();
            }
            cal_weekSchedule.ClearAllItems();
            // The cache is cleared too, so exception items of the schedule shown before do not
            // survive the switch.
            _calendarItems.Clear();

            for (int i = 0; i < 7; i++)
            {
                foreach (BacTimeValue timeValue in _schedules[selectedIndex].WeekSchedule.WeekTimeValues[i])
                {
                    // WeekTimeValues is indexed 0 = Monday … 6 = Sunday. (i + 1) with 7 folded to
                    // 0 converts that index to DayOfWeek, where Sunday = 0. Example: index 6
                    // becomes 7, which becomes 0, Sunday.
                    int d = i + 1;
                    if (d == 7) d = 0;
                    LoadThisTimeValue(timeValue, (DayOfWeek)d, true);
                }
            }
            PlaceItems();
        }

        /// <summary>
        /// Fills the exception name list for a schedule.
        /// </summary>
        private void LoadExceptionList(int selectedIndex)
        {
            lb_exceptions.Items.Clear();
            foreach (BacExceptionEvent ex in _schedules[selectedIndex].ExceptionEventList)
            {
                lb_exceptions.Items.Add(ex.Name);
            }
            if (lb_exceptions.Items.Count > 0)
            {
                // Selecting index 0 raises lb_exceptions_SelectedIndexChanged, which loads that
                // exception into the editor and shows its panel.
                lb_exceptions.SelectedIndex = 0;
            }
            else
            {
                // With no exceptions, the editor panel is hidden so that it does not keep showing
                // the previous schedule's exception.
                p_exception.Visible = false;
            }
        }

        /// <summary>
        /// Holds every item built for the calendar, weekly and exception alike. PlaceItems copies
        /// the ones inside the current view into the control. The list is only changed on the UI
        /// thread; the reload worker reaches it through Invoke.
        /// </summary>
        private List<CalendarItem> _calendarItems = new List<CalendarItem>();
        /// <summary>
        /// Resets the weekly slot editor to the first day and loads that day's slots for
        /// currentSelectedSchedule.
        /// </summary>
        private void LoadWeeklyScheduleList(int selectedIndex)
        {
            p_weekSchedTimeValue.Visible = false;
            cb_weekSchedDay.SelectedIndex = 0;
            // Setting an index that is already 0 raises no SelectedIndexChanged, so the handler is
            // called directly to make sure the day's slots are reloaded.
            cb_weekSchedDay_SelectedIndexChanged("", new EventArgs());
        }

        /// <summary>
        /// A weekly slot has no date. It is anchored on today and moved forward day by day until
        /// the weekday matches, at most six steps, so each slot is drawn in the week starting
        /// today.
        /// </summary>
        private void LoadThisTimeValue(BacTimeValue timeValue, DayOfWeek weekDay, bool periodic)
        {
            DateTime now = DateTime.Now;
            DateTime start = new DateTime(now.Year, now.Month, now.Day, timeValue.StartHour, timeValue.StartMinute, timeValue.StartSecond);
            DateTime end = new DateTime(now.Year, now.Month, now.Day, timeValue.FinishHour, timeValue.FinishMinute, timeValue.FinishSecond);
            // Takes at most six steps. Example: if today is a Wednesday and weekDay is Monday,
            // five steps move the slot to next Monday.
            while (start.DayOfWeek != weekDay)
            {
                start = start.AddDays(1);
                end = end.AddDays(1);
            }

            CalendarItem newItem = new CalendarItem(cal_weekSchedule, start, end, timeValue.Name);
            // Weekly items are periodic; exception items are not.
            newItem.Periodic = periodic;
            // Id 255 marks a weekly-schedule item. Exception items carry their exception Index (0
            // to 15, since at most MAX_EXCEPTIONS are allowed), so DeleteEvent and
            // OpenItemSettings never mistake a weekly item for an exception.
            newItem.Id = 255;
            // Green marks weekly slots. Exception items use other colours.
            newItem.BackgroundColor = Color.FromArgb(2, 204, 113);
            newItem.Value = timeValue.Value;
            // The item goes into the cache only; PlaceItems puts it into the control.
            _calendarItems.Add(newItem);
        }

        /// <summary>
        /// Rebuilds the visible items from _calendarItems. Only items intersecting the current view
        /// are added, and adding stops as soon as a reload is cancelled.
        /// </summary>
        private void PlaceItems()
        {
            // The control's items are cleared before re-adding, so each call rebuilds the visible
            // set instead of adding duplicates.
            ClearItemsFromWeekScheduler(cal_weekSchedule);

            for (int i = 0; i < _calendarItems.Count; i++)
            {
                CalendarItem item = _calendarItems[i];

                if (item != null && cal_weekSchedule.ViewIntersects(item) && !stopReloadCalendar)
                {
                    // Goes through AddItemInWeekScheduler, which marshals onto the UI thread when
                    // needed.
                    AddItemInWeekScheduler(cal_weekSchedule, item);
                }
            }
        }

        /// <summary>
        /// Writes the general-settings controls and the object table into the schedule at the given
        /// position, replacing the list entry with an edited copy. The parameter hides the field of
        /// the same name, so the position passed in is the one written.
        /// </summary>
        private void SaveCurrentSchedule(int currentSelectedSchedule)
        {
            BacSchedule tmp = new BacSchedule(_schedules[currentSelectedSchedule]);
            tmp.Name = tb_schName.Text;
            tmp.BacInstance = (int)nb_schInstance.Value;
            // ObjectID is derived from the schedule type and instance, so it always follows an
            // instance change.
            tmp.ObjectID = JalvirixBACnet.GetObjectID(BacnetType.SCH, tmp.BacInstance);
            // The type is stored as the combo index: 0 Analog, 1 Binary, 2 Multistate.
            tmp.ValueType = cb_schType.SelectedIndex;
            // The decimal box value is converted to the stored float.
            tmp.ScheduleDefault = Convert.ToSingle(nb_defValue.Value, CultureInfo.InvariantCulture);
            tmp.Priority = Convert.ToInt32(nb_schedPriority.Value);
            // The effective dates are parsed from the pickers' text.
            tmp.EffectiveFrom = new BacnetDateEntry(dtp_effPeriodFrom.Text);
            tmp.EffectiveTo = new BacnetDateEntry(dtp_effPeriodTo.Text);
            // ObjIds is rebuilt from the table rows, so the table is the source of truth for
            // linked points when saving.
            tmp.ObjIds.Clear();
            foreach (DataGridViewRow row in dgv_BACObjects.Rows)
            {
                // Column 0 holds ConfigID + 1. Subtracting 1 indexes _allObjects directly, which
                // relies on each object's ConfigID equalling its position in that list.
                int pos = Convert.ToInt32(row.Cells[0].Value.ToString()) - 1;
                tmp.ObjIds.Add(_allObjects[pos].ObjectID);
            }

            _schedules[currentSelectedSchedule] = tmp;
        }

        private void DeleteSchedule(int selectedIndex)
        {
            _schedules.RemoveAt(selectedIndex);
        }

        /// <summary>
        /// Appends a new empty schedule with default settings and returns true. When ten schedules
        /// already exist, it shows the limit message and returns false instead.
        /// </summary>
        private bool CreateSchedule()
        {
            if (_schedules.Count >= MAX_SCHEDULES)
            {
                MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_maxSchedulers, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            BacSchedule nS = new BacSchedule();
            // Example: with three schedules, the new one is named Schedule_3.
            nS.Name = "Schedule_" + _schedules.Count;
            int nextBacInstance = 0;

            // The next free instance is searched for starting from 0 against the existing
            // schedules.
            nS.BacInstance = JalvirixBACnet.GetNextBACInstance(nextBacInstance, _schedules);
            nS.TypeIndex = BacnetType.SCH;
            nS.ObjectID = JalvirixBACnet.GetObjectID(BacnetType.SCH, nS.BacInstance);
            // Type 0 is Analog, matching GetValueTypeFromIndex.
            nS.ValueType = 0;
            // The effective dates start as default date entries.
            nS.EffectiveFrom = new BacnetDateEntry();
            nS.EffectiveTo = new BacnetDateEntry();
            // New schedules start at priority 16, the same lowest value used for new exceptions.
            nS.Priority = MAX_EXCEPTIONS;
            nS.WeekSchedule = new BacWeeklySchedule();
            nS.WeekSchedule.WeekTimeValues = new List<List<BacTimeValue>>();
            // Seven empty day lists must exist, because every weekly lookup indexes 0 to 6
            // directly.
            for (int i = 0; i < 7; i++)
            {
                nS.WeekSchedule.WeekTimeValues.Add(new List<BacTimeValue>());
            }
            // The exception and object lists start empty, so the new schedule has no exceptions
            // and no linked points.
            nS.ExceptionEventList = new List<BacExceptionEvent>();
            nS.ObjIds = new List<int>();
            _schedules.Add(nS);
            return true;
        }

        /// <summary>
        /// Copies one schedule into every editor. The order is: general fields and type labels,
        /// weekly slot editor, exception list, object table, and the calendar's weekly items.
        /// Exception items are added only when the calendar page is open.
        /// </summary>
        private void LoadScheduleInformation(int selectedIndex)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Carreguem la informació
            tb_schName.Text = _schedules[selectedIndex].Name;
            nb_schInstance.Value = _schedules[selectedIndex].BacInstance;
            // If the index changes, cb_schType_SelectedIndexChanged runs. When called from the
            // selection handler, currentSelectedSchedule already points at this schedule, so the
            // handler finds the type unchanged, asks nothing, and applies the value limits before
            // the default value is written below.
            cb_schType.SelectedIndex = _schedules[selectedIndex].ValueType;
            SetScheduleTypeLabels(cb_schType.SelectedIndex);
            nb_defValue.Value = (decimal)_schedules[selectedIndex].ScheduleDefault;
            nb_schedPriority.Value = _schedules[selectedIndex].Priority;
            // Dates go through the pickers' text as formatted by ToDateTimeString, and
            // SaveCurrentSchedule parses that text back.
            dtp_effPeriodFrom.Text = _schedules[selectedIndex].EffectiveFrom.ToDateTimeString();
            dtp_effPeriodTo.Text = _schedules[selectedIndex].EffectiveTo.ToDateTimeString();
            LoadWeeklyScheduleList(selectedIndex);
            LoadExceptionList(selectedIndex);
            // The table is replaced, not appended to, with the schedule's linked points.
            AddPointsToTable(_schedules[selectedIndex].ObjIds, true);
            LoadWeeklySchedulerItems(selectedIndex);

            foreach (BacExceptionEvent ex in _schedules[selectedIndex].ExceptionEventList)
            {
                // Exceptions are drawn here only while the calendar tab is showing and no cancel
                // is pending.
                if ((tc_scheduler.SelectedIndex == 4) && (!stopReloadCalendar))
                {
                    LoadExceptionItemInCalendarView(ex);
                }
            }

            Cursor.Current = Cursors.Default;
        }

        private void SetScheduleTypeLabels(int selectedIndex)
        {
            // All three labels follow the combo's current index, whatever value is passed in.
            l_schedType.Text = GetValueTypeFromIndex(cb_schType.SelectedIndex);
            l_valueSchedType.Text = GetValueTypeFromIndex(cb_schType.SelectedIndex);
            l_excTVType.Text = GetValueTypeFromIndex(cb_schType.SelectedIndex);
        }

        /// <summary>
        /// Expands one exception into calendar items, one item per time slot, for each day of the
        /// current view that its rule matches, then places the visible items. Each item's Id is the
        /// exception's Index, which is how DeleteEvent and OpenItemSettings find the exception
        /// again.
        /// </summary>
        private void LoadExceptionItemInCalendarView(BacExceptionEvent ev)
        {
            if (ev.Type == ScheduleUtils.ExceptionType.DATE)
            {
                DateTime start = cal_weekSchedule.ViewStart;
                DateTime end = cal_weekSchedule.ViewEnd;
                // Each day of the current view, from start up to but not including the end, is
                // matched. Every slot of a matching exception becomes one non-periodic item on
                // that day.
                for (DateTime iterationDate = start; iterationDate < end; iterationDate = iterationDate.AddDays(1))
                {
                    if (DateTimeMatch(iterationDate, ev.SingleDate))
                    {
                        foreach (BacTimeValue tv in ev.TimeValues)
                        {
                            // Start and end are both built on the matched day from the slot's
                            // times, so a slot stored as ending at end of day ends at 23:59:59.
                            DateTime startTime = new DateTime(iterationDate.Year, iterationDate.Month, iterationDate.Day, tv.StartHour, tv.StartMinute, tv.StartSecond);
                            DateTime endTime = new DateTime(iterationDate.Year, iterationDate.Month, iterationDate.Day, tv.FinishHour, tv.FinishMinute, tv.FinishSecond);
                            CalendarItem item = new CalendarItem(cal_weekSchedule, startTime, endTime, ev.Name);
                            item.Periodic = false;
                            item.IsRange = false;
                            item.BackgroundColor = Color.BlanchedAlmond;
                            item.Id = ev.Index;
                            item.Value = tv.Value;
                            _calendarItems.Add(item);
                        }
                    }
                }
            }
            else if (ev.Type == ScheduleUtils.ExceptionType.DATERANGE)
            {
                DateTime start = cal_weekSchedule.ViewStart;
                DateTime end = cal_weekSchedule.ViewEnd;
                for (DateTime iterationDate = start; iterationDate < end; iterationDate = iterationDate.AddDays(1))
                {
                    if (DateTimeRangeMatch(iterationDate, ev.DateFrom, ev.DateTo))
                    {
                        foreach (BacTimeValue tv in ev.TimeValues)
                        {
                            DateTime startTime = new DateTime(iterationDate.Year, iterationDate.Month, iterationDate.Day, tv.StartHour, tv.StartMinute, tv.StartSecond);
                            DateTime endTime = new DateTime(iterationDate.Year, iterationDate.Month, iterationDate.Day, tv.FinishHour, tv.FinishMinute, tv.FinishSecond);
                            CalendarItem item = new CalendarItem(cal_weekSchedule, startTime, endTime, ev.Name);
                            item.Periodic = false;
                            item.IsRange = true;
                            // Colour per exception type: date, range and the week/weekday or
                            // calendar types each get their own colour. Only date ranges set
                            // IsRange.
                            item.BackgroundColor = Color.Red;
                            item.Id = ev.Index;
                            item.Value = tv.Value;
                            _calendarItems.Add(item);
                        }
                    }
                }
            }
            else if (ev.Type == ScheduleUtils.ExceptionType.WEEKNDAYS)
            {
                DateTime start = cal_weekSchedule.ViewStart;
                DateTime end = cal_weekSchedule.ViewEnd;
                for (DateTime iterationDate = start; iterationDate < end; iterationDate = iterationDate.AddDays(1))
                {
                    if (WeekNDayMatch(iterationDate, ev.Month, ev.WeekMonth, ev.WeekDay))
                    {
                        foreach (BacTimeValue tv in ev.TimeValues)
                        {
                            DateTime startTime = new DateTime(iterationDate.Year, iterationDate.Month, iterationDate.Day, tv.StartHour, tv.StartMinute, tv.StartSecond);
                            DateTime endTime = new DateTime(iterationDate.Year, iterationDate.Month, iterationDate.Day, tv.FinishHour, tv.FinishMinute, tv.FinishSecond);
                            CalendarItem item = new CalendarItem(cal_weekSchedule, startTime, endTime, ev.Name);
                            item.Periodic = false;
                            item.IsRange = false;
                            item.BackgroundColor = Color.LightGreen;
                            item.Id = ev.Index;
                            item.Value = tv.Value;
                            _calendarItems.Add(item);
                        }
                    }
                }
            }
            else if (ev.Type == ScheduleUtils.ExceptionType.CALENDARREF)
            {
                DateTime start = cal_weekSchedule.ViewStart;
                DateTime end = cal_weekSchedule.ViewEnd;
                for (DateTime iterationDate = start; iterationDate < end; iterationDate = iterationDate.AddDays(1))
                {
                    // CalendarIDMatch walks the referenced calendar's entries for each day in
                    // view.
                    if (CalendarIDMatch(iterationDate, ev.CalendarId))
                    {
                        foreach (BacTimeValue tv in ev.TimeValues)
                        {
                            DateTime startTime = new DateTime(iterationDate.Year, iterationDate.Month, iterationDate.Day, tv.StartHour, tv.StartMinute, tv.StartSecond);
                            DateTime endTime = new DateTime(iterationDate.Year, iterationDate.Month, iterationDate.Day, tv.FinishHour, tv.FinishMinute, tv.FinishSecond);
                            CalendarItem item = new CalendarItem(cal_weekSchedule, startTime, endTime, ev.Name);
                            item.Periodic = false;
                            item.IsRange = false;
                            item.BackgroundColor = Color.LightGreen;
                            item.Id = ev.Index;
                            item.Value = tv.Value;
                            _calendarItems.Add(item);
                        }
                    }
                }
            }
            // PlaceItems runs after each exception is expanded, so the view fills in incrementally
            // during a reload.
            PlaceItems();
        }

        // Return true if matches
        private bool DateTimeMatch(DateTime iterationDate, BacnetDateEntry date)
        {
            // Each of day, month and year is either 255, meaning any, or must equal the date's
            // field. The first mismatch returns false, so a fully wildcarded entry matches every
            // date.
            int iterationDay = date.Day;
            // Example: an entry with day 25, month 12 and year 255 matches 25 December of every
            // year, on any weekday when its WeekDay is 255.
            if (iterationDay == 255)
            {
                iterationDay = iterationDate.Day;
            }
            else if (iterationDate.Day != iterationDay)
            {
                return false;
            }
            int iterationMonth = date.Month;
            if (iterationMonth == 255)
            {
                iterationMonth = iterationDate.Month;
            }
            else if (iterationDate.Month != iterationMonth)
            {
                return false;
            }
            // The year is compared as a full year number, the form in which CreateException stores
            // it.
            int iterationYear = date.Year;
            if (iterationYear == 255)
            {
                iterationYear = iterationDate.Year;
            }
            else if (iterationDate.Year != iterationYear)
            {
                return false;
            }

            // Identify WeekDay
            int iterationWeekDay = date.WeekDay;
            // Same 1 = Monday … 7 = Sunday mapping as the other matchers. A stored WeekDay of 255
            // accepts any weekday.
            int referenceDayOfWeek = (int)CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(iterationDate);
            if (referenceDayOfWeek == 0)
            {
                referenceDayOfWeek = 7;
            }

            if (iterationWeekDay == 255)
            {
                iterationWeekDay = referenceDayOfWeek;
            }
            else if (referenceDayOfWeek != iterationWeekDay)
            {
                return false;
            }

            return true;
        }

        // Return true if matches
        private bool DateTimeRangeMatch(DateTime iterationDate, BacnetDateEntry dateFrom, BacnetDateEntry dateTo)
        {
            // Day, month and year are compared as one date, year first, so a range may run over
            // a month or year end. A 255 bound takes the date's own field, so that it never
            // excludes anything: 1/3/* to 31/5/* takes March to May of every year.
            int iterationDayFrom = dateFrom.Day;
            int iterationDayTo = dateTo.Day;
            if (iterationDayFrom == 255)
            {
                iterationDayFrom = iterationDate.Day;
            }

            if (iterationDayTo == 255)
            {
                iterationDayTo = iterationDate.Day;
            }

            int iterationMonthFrom = dateFrom.Month;
            int iterationMonthTo = dateTo.Month;
            if (iterationMonthFrom == 255)
            {
                iterationMonthFrom = iterationDate.Month;
            }

            if (iterationMonthTo == 255)
            {
                iterationMonthTo = iterationDate.Month;
            }

            int iterationYearFrom = dateFrom.Year;
            int iterationYearTo = dateTo.Year;
            if (iterationYearFrom == 255)
            {
                iterationYearFrom = iterationDate.Year;
            }

            if (iterationYearTo == 255)
            {
                iterationYearTo = iterationDate.Year;
            }

            // Day and month fit in a byte each, so year, month and day packed as 16, 8 and 0 bits
            // order as the dates do.
            int iterationDateKey = (iterationDate.Year << 16) | (iterationDate.Month << 8) | iterationDate.Day;
            // Example: the range 20/12/2023 to 10/1/2024 accepts 5 January 2024, because the year
            // 2024 already places it after the start and its key is below 2024-1-10. 15 January
            // 2024 lies above the end and fails.
            if (iterationDateKey < ((iterationYearFrom << 16) | (iterationMonthFrom << 8) | iterationDayFrom) || iterationDateKey > ((iterationYearTo << 16) | (iterationMonthTo << 8) | iterationDayTo))
            {
                return false;
            }

            return true;
        }

        private bool WeekNDayMatch(DateTime iterationDate, int monthIndex, int weekInMonth, int weekDay)
        {
            // Identify Month
            int iterationMonthIndex = monthIndex;
            // Month codes: 255 matches any month, 13 matches odd months (1, 3, 5 …), 14 matches
            // even months, and 1 to 12 must equal the date's month exactly.
            if (iterationMonthIndex == 255)
            {
                iterationMonthIndex = iterationDate.Month;
            }
            else if (iterationMonthIndex == 13)
            {
                if (IsOdd(iterationDate.Month) == false)
                {
                    return false;
                }
            }
            else if (iterationMonthIndex == 14)
            {
                if (IsOdd(iterationDate.Month) == true)
                {
                    return false;
                }
            }
            else if (iterationDate.Month != iterationMonthIndex)
            {
                return false;
            }

            // Identify WeekInMonth
            int iterationWeekInMonth = weekInMonth;
            // 255 is the wildcard, so the date's own week number is substituted and the week test
            // cannot fail on it.
            if (iterationWeekInMonth == 255)
            {
                iterationWeekInMonth = GetWeekOfMonth(iterationDate);
            }

            // Weeks 1 to 5 are counted from the 1st; week 6 is the last 7 days of the month.
            if (iterationWeekInMonth != 6)
            {
                // Example: week 2 covers the 8th to the 14th, so the 10th passes and the 16th, in
                // week 3, fails.
                if (GetWeekOfMonth(iterationDate) != iterationWeekInMonth)
                {
                    return false;
                }
            }
            //check if date is into last 7 days
            else if (GetWeekOfMonth(iterationDate, true) != 6)
            {
                return false;
            }

            // Identify WeekDay
            int iterationWeekDay = weekDay;
            // Weekday numbering here is 1 = Monday … 7 = Sunday. DayOfWeek's Sunday = 0 is folded
            // to 7 so that it compares with the stored WeekDay codes.
            int referenceDayOfWeek = (int)CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(iterationDate);
            if (referenceDayOfWeek == 0)
            {
                referenceDayOfWeek = 7;
            }

            if (iterationWeekDay == 255)
            {
                iterationWeekDay = referenceDayOfWeek;
            }
            else if (referenceDayOfWeek != iterationWeekDay)
            {
                return false;
            }

            return true;
        }

        public static bool IsOdd(int value)
        {
            // Any value not divisible by 2 is odd, including negative odd values.
            return value % 2 != 0;
        }

        private bool CalendarIDMatch(DateTime iterationDate, int calendarID)
        {
            // CalendarId -1 means no calendar was chosen. It, and any index past the end of
            // _calendars, never matches.
            if (calendarID < 0 || calendarID >= _calendars.Count)
            {
                return false;
            }
            // The calendar is passed through the BACCalendar copy constructor before its entries
            // are walked, so nothing here changes the entry held in _calendars.
            BACCalendar calendar = new BACCalendar(_calendars[calendarID]);
            bool match = false;
            foreach (CalendarEntry entry in calendar.CalEntries)
            {
                // Calendar entry types: 0 is a single date, 1 is a date range and 2 is a
                // month/week/weekday pattern. Each uses the same wildcard rules as the exception
                // matchers, and the first entry that matches returns true.
                switch (entry.Type)
                {
                    case 0:
                        // Here a mismatch only clears match and the later fields are still
                        // checked. The result is the same as with the early returns in
                        // DateTimeMatch.
                        match = true;
                        int iterationDay = entry.SingleDate.Day;
                        if (iterationDay == 255)
                        {
                            iterationDay = iterationDate.Day;
                        }
                        else if (iterationDate.Day != iterationDay)
                        {
                            match = false;
                        }
                        int iterationMonth = entry.SingleDate.Month;
                        if (iterationMonth == 255)
                        {
                            iterationMonth = iterationDate.Month;
                        }
                        else if (iterationDate.Month != iterationMonth)
                        {
                            match = false;
                        }
                        int iterationYear = entry.SingleDate.Year;
                        if (iterationYear == 255)
                        {
                            iterationYear = iterationDate.Year;
                        }
                        else if (iterationDate.Year != iterationYear)
                        {
                            match = false;
                        }

                        // Identify WeekDay
                        int iterationWeekDay = entry.SingleDate.WeekDay;
                        int referenceDayOfWeek = (int)CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(iterationDate);
                        if (referenceDayOfWeek == 0)
                        {
                            referenceDayOfWeek = 7;
                        }

                        if (iterationWeekDay == 255)
                        {
                            iterationWeekDay = referenceDayOfWeek;
                        }
                        else if (referenceDayOfWeek != iterationWeekDay)
                        {
                            match = false;
                        }

                        if (match)
                        {
                            return true;
                        }
                        break;

                    // Same range rule as DateTimeRangeMatch, which it calls.
                    case 1:
                        match = DateTimeRangeMatch(iterationDate, entry.DateFrom, entry.DateTo);
                        if (match)
                        {
                            return true;
                        }
                        break;

                    case 2:
                        // Identify Month
                        match = WeekNDayMatch(iterationDate, entry.Month, entry.WeekMonth, entry.DayOfWeek);
                        if (match)
                        {
                            return true;
                        }
                        break;
                }
            }
            return false;
        }

        public static int GetWeekOfMonth(DateTime date, bool isLastDays = false)
        {
            if (isLastDays)
            {
                // Last-week test: for a 31-day month, lastWeek is the 24th, so days 25 to 31
                // return 6. For February in a non-leap year, lastWeek is the 21st, so days 22 to
                // 28 return 6. Only this branch ever returns 6.
                DateTime lastDayOfMonth = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
                DateTime lastWeek = lastDayOfMonth.AddDays(-7);
                if (date > lastWeek && date <= lastDayOfMonth)
                    return 6;

            }
            // When isLastDays is true but the date falls before the last seven days, this normal
            // week number (1 to 5) is returned instead, and it never equals 6. Example: 10 April
            // gives 2.
            DateTime beginningOfMonth = new DateTime(date.Year, date.Month, 1);

            // Weeks are counted from the 1st as BACnet does: days 1-7 are week 1, 8-14 week 2,
            // 15-21 week 3, 22-28 week 4 and 29-31 week 5, whatever their day of the week. For
            // example Wednesday the 3rd is 2 days after the 1st, and 2/7 truncated plus 1 gives
            // week 1; the 8th is 7 days after, giving week 2.
            return (int)Math.Truncate((double)date.Subtract(beginningOfMonth).TotalDays / 7f) + 1;
        }

        /// <summary>
        /// Fills the schedule name list once, when the form loads, and selects the first schedule,
        /// which lb_schedulers_SelectedIndexChanged then loads. With no schedules, only the
        /// placeholder panel shows.
        /// </summary>
        private void FillSchedulerListBox()
        {
            // The placeholder panel is placed exactly over the tab control so that the two can
            // swap visibility.
            p_schedulersEmpty.Location = tc_scheduler.Location;

            foreach (BacSchedule sched in _schedules)
            {
                lb_schedulers.Items.Add(sched.Name);
            }

            if (lb_schedulers.Items.Count > 0)
            {
                p_schedulersEmpty.Visible = false;
                lb_schedulers.SelectedIndex = 0;
            }
            else
            {
                p_schedulersEmpty.Visible = true;
                tc_scheduler.Visible = false;
            }
        }

        /// <summary>
        /// Opens the matching settings dialog for a calendar item. That is the exception whose
        /// Index equals the item's Id or, if none does, the weekly slots of the item's weekday.
        /// Results are stored only when the dialog is not discarded.
        /// </summary>
        private void OpenItemSettings(CalendarItem item)
        {
            for (int i = 0; i < _schedules[currentSelectedSchedule].ExceptionEventList.Count; i++)
            {
                if (_schedules[currentSelectedSchedule].ExceptionEventList[i].Index == item.Id)
                {
                    // The exception is copied together with a fresh TimeValues list, so a
                    // discarded dialog leaves the stored exception unchanged.
                    BacExceptionEvent dummy = new BacExceptionEvent(_schedules[currentSelectedSchedule].ExceptionEventList[i]);
                    dummy.TimeValues = new List<BacTimeValue>(_schedules[currentSelectedSchedule].ExceptionEventList[i].TimeValues.ToList());

                    // The value type passed to the dialog is the schedule's, as for a new exception.
                    int valueTypeID = _schedules[currentSelectedSchedule].ValueType;
                    // The dialog receives the same value type and calendar list as for a new
                    // exception, and it edits the copy.
                    frmCalItemSettings frm = new frmCalItemSettings(dummy, 0, valueTypeID, _calendars);
                    frm.StartPosition = FormStartPosition.CenterParent;
                    frm.ShowDialog();
                    if (frm.Discard == false)
                        _schedules[currentSelectedSchedule].ExceptionEventList[i] = frm.Exception;
                    return;
                }
            }
            for (int i = 0; i < 7; i++)
            {
                // Same Monday-first slot to DayOfWeek conversion as CheckDayHasEvent. Only the
                // first weekday whose slot list is non-empty is opened.
                int CurrentDay = i;
                CurrentDay++;
                if (CurrentDay == 7) CurrentDay = 0;
                if ((CurrentDay == (int)item.StartDate.DayOfWeek) && _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[i].Count > 0)
                {
                    // Snapshot of the day's slots. The dialog is given the live list, so on
                    // discard the saved copy is put back to undo any edits it made.
                    var oldWeekTV = _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[i].ToList().ToList();
                    using (frmWeekSchedSettings frm = new frmWeekSchedSettings(_schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[i], _schedules[currentSelectedSchedule].ValueType, i))
                    {
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();
                        if (frm.Discard == false)
                        {
                            // i is passed as the previous day. If the dialog reports another day,
                            // the slots move there and day i is emptied.
                            SaveWeeklyScheduler(frm.TimeValues, frm.SelectedDay, i);
                        }
                        else
                        {
                            _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[i] = oldWeekTV;
                        }
                    }
                    // Only one weekday can match an item's start, so the loop stops after it.
                    break;
                }
            }
        }

        /// <summary>
        /// Runs when the name box loses focus. It writes the controls back whether or not anything
        /// changed, then reloads the editors and the name list, so a renamed schedule shows its new
        /// name in the list.
        /// </summary>
        private void tb_schName_Leave(object sender, EventArgs e)
        {
            SaveCurrentSchedule(currentSelectedSchedule);
            LoadScheduleInformation(lb_schedulers.SelectedIndex);
            // The index is captured before the list is cleared, so the same schedule can be
            // re-selected after the names are refreshed.
            currentSelectedSchedule = lb_schedulers.SelectedIndex;
            lb_schedulers.Items.Clear();
            foreach (BacSchedule schedule in _schedules)
            {
                lb_schedulers.Items.Add(schedule.Name);
            }
            lb_schedulers.SelectedIndex = currentSelectedSchedule;
            // Cleared last, because the reload and re-selection above fire change events that set
            // it.
            needSaveSchedule = false;
        }

        /// <summary>
        /// Shared by the name box, the priority and default-value boxes, both effective-date
        /// pickers and the type combo's text.
        /// </summary>
        private void TextChangedScheduler(object sender, EventArgs e)
        {
            needSaveSchedule = true;
        }

        /// <summary>
        /// Does the same as the item-settings menu entry: each selected item opens its dialog, then
        /// the views refresh.
        /// </summary>
        private void cal_weekScheduler_ItemDoubleClick(object sender, CalendarItemEventArgs e)
        {
            foreach (CalendarItem item in cal_weekSchedule.Items)
            {
                if (item.Selected)
                {
                    OpenItemSettings(item);
                }
            }

            ReloadCalendarItems();
            LoadWeeklyScheduleList(lb_schedulers.SelectedIndex);
            LoadExceptionList(lb_schedulers.SelectedIndex);
        }

        private void cal_weekScheduler_KeyDown(object sender, KeyEventArgs e)
        {
            // Supr
            if (e.KeyCode == Keys.Delete)
            {
                DeleteSelectedEvents();
            }
        }

        /// <summary>
        /// Maps a numeric object type to its enum name for the nine input, output and value types.
        /// Any other number gives null.
        /// </summary>
        private object GetObjectTypeFromIndex(int index)
        {
            switch (index)
            {
                case (int)BacnetType.AI:
                    return BacnetType.AI.ToString();

                case (int)BacnetType.AO:
                    return BacnetType.AO.ToString();

                case (int)BacnetType.AV:
                    return BacnetType.AV.ToString();

                case (int)BacnetType.BI:
                    return BacnetType.BI.ToString();

                case (int)BacnetType.BO:
                    return BacnetType.BO.ToString();

                case (int)BacnetType.BV:
                    return BacnetType.BV.ToString();

                case (int)BacnetType.MI:
                    return BacnetType.MI.ToString();

                case (int)BacnetType.MO:
                    return BacnetType.MO.ToString();

                case (int)BacnetType.MV:
                    return BacnetType.MV.ToString();

                default: return null;
            }
        }

        private void tb_schName_Validating(object sender, CancelEventArgs e)
        {
            // The comparison uses the exact string ==, so names that differ only in letter case
            // are both accepted.
            for (int i = 0; i < _schedules.Count; i++)
            {
                // Names must be unique among schedules. Cancelling keeps focus in the box until
                // the duplicate is changed.
                if (_schedules[i].Name == tb_schName.Text && i != lb_schedulers.SelectedIndex)
                {
                    e.Cancel = true;
                    // The first open form is used as the message box owner.
                    MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_bac_schDuplicated, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void cb_schType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the value type clears all linked data points after confirmation. Answering
            // No restores the previous index, which re-enters this handler with an equal value and
            // so does not prompt again.
            if (cb_schType.SelectedIndex != _schedules[currentSelectedSchedule].ValueType)
            {
                if (_schedules[currentSelectedSchedule].ObjIds.Count > 0)
                {
                    DialogResult dialogResult = MetroMessageBox.Show(this, Properties.Resources.message_schedEDeleteDataPoints, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dialogResult != DialogResult.Yes)
                    {
                        cb_schType.SelectedIndex = _schedules[currentSelectedSchedule].ValueType;
                        return;
                    }

                    _schedules[currentSelectedSchedule].ObjIds.Clear();
                    // The emptied list is passed with replace set to true, so the table is cleared
                    // too and the count label shows 0.
                    AddPointsToTable(_schedules[currentSelectedSchedule].ObjIds, true);
                }
            }

            // A new type is saved with the schedule: Mono raises no TextChanged for a choice in
            // the list, which marks the schedule edited on Windows.
            needSaveSchedule = true;
            // The labels and the numeric limits are applied before ChangeTimeValuesValue, which
            // also coerces the stored slot values to the new type.
            SetScheduleTypeLabels(cb_schType.SelectedIndex);
            // Each call returns the same box it was given, so these assignments keep the fields
            // pointing at the same controls.
            nb_defValue = SetNumericBoxLimits(nb_defValue, cb_schType.SelectedIndex);
            nb_excTVValue = SetNumericBoxLimits(nb_excTVValue, cb_schType.SelectedIndex);
            nb_weekTVValue = SetNumericBoxLimits(nb_weekTVValue, cb_schType.SelectedIndex);

            ChangeTimeValuesValue(cb_schType.SelectedIndex);
            LoadWeeklyScheduleList(currentSelectedSchedule);
            LoadExceptionList(currentSelectedSchedule);
        }

        /// <summary>
        /// Coerces the default value box and every stored weekly and exception slot value of the
        /// current schedule to the new type; Analog (0) leaves values unchanged. The default box
        /// follows the combo index and the slots follow the typeIndex argument, which the caller
        /// passes from the same combo.
        /// </summary>
        private void ChangeTimeValuesValue(int typeIndex)
        {
            if (cb_schType.SelectedIndex == 2)
            {
                // Multistate needs a positive whole number. Anything else, for example 0 or a
                // value whose text is not all digits such as 2.50, becomes 1.
                if (nb_defValue.Value <= 0 || !Regex.IsMatch(nb_defValue.Value.ToString(), "^\\d+$"))
                {
                    nb_defValue.Value = 1;
                }
            }
            if (cb_schType.SelectedIndex == 1)
            {
                // Binary accepts only 0 or 1. Any other value becomes 0.
                if (nb_defValue.Value != 0 && nb_defValue.Value != 1)
                {
                    nb_defValue.Value = 0;
                }
            }

            for (int i = 0; i < _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues.Count; i++)
            {
                for (int j = 0; j < _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[i].Count; j++)
                {
                    // Each slot is replaced by a coerced copy rather than edited in place.
                    BacTimeValue tmp = new BacTimeValue(_schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[i][j]);

                    if (typeIndex == 2)
                    {
                        // Example: 2.5 prints as "2.5", fails the digits-only test and becomes 1.
                        // A value of 3 stays 3, and 0 or any negative value becomes 1.
                        if (tmp.Value <= 0 || !Regex.IsMatch(tmp.Value.ToString(), "^\\d+$"))
                        {
                            tmp.Value = 1;
                        }
                    }
                    if (typeIndex == 1)
                    {
                        if (tmp.Value != 0 && tmp.Value != 1)
                        {
                            tmp.Value = 0;
                        }
                    }
                    _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[i][j] = tmp;
                }
            }

            for (int i = 0; i < _schedules[currentSelectedSchedule].ExceptionEventList.Count; i++)
            {
                for (int j = 0; j < _schedules[currentSelectedSchedule].ExceptionEventList[i].TimeValues.Count; j++)
                {
                    BacTimeValue tmp = new BacTimeValue(_schedules[currentSelectedSchedule].ExceptionEventList[i].TimeValues[j]);

                    if (typeIndex == 2)
                    {
                        if (tmp.Value <= 0 || !Regex.IsMatch(tmp.Value.ToString(), "^\\d+$"))
                        {
                            tmp.Value = 1;
                        }
                    }
                    if (typeIndex == 1)
                    {
                        if (tmp.Value != 0 && tmp.Value != 1)
                        {
                            tmp.Value = 0;
                        }
                    }
                    _schedules[currentSelectedSchedule].ExceptionEventList[i].TimeValues[j] = tmp;
                }
            }
        }

        /// <summary>
        /// Value types: 0 Analog is ±65535 with 2 decimals; 1 Binary is 0 or 1 with no decimals; 2
        /// Multistate is 1 to 65535 with no decimals. Any other index is treated as Analog. The
        /// value is coerced first so that it already fits the narrower range.
        /// </summary>
        private NumericBoxEx SetNumericBoxLimits(NumericBoxEx numericBox, int selectedIndex)
        {
            // The full range is set before coercing, so the 0 or 1 written below is accepted even
            // where the previous type's limits exclude it, for example 0 under Multistate's
            // minimum of 1.
            numericBox.Maximum = 65535;
            numericBox.Minimum = -65535;
            if (cb_schType.SelectedIndex == 2)
            {
                if (numericBox.Value <= 0 || !Regex.IsMatch(numericBox.Value.ToString(), "^\\d+$"))
                {
                    numericBox.Value = 1;
                }
            }
            if (cb_schType.SelectedIndex == 1)
            {
                if (numericBox.Value != 0 && numericBox.Value != 1)
                {
                    numericBox.Value = 0;
                }
            }
            // The limits are chosen from cb_schType.SelectedIndex, which is also the value the
            // callers pass.
            switch (cb_schType.SelectedIndex)
            {
                case 0:
                    numericBox.Maximum = 65535;
                    numericBox.Minimum = -65535;
                    numericBox.DecimalPlaces = 2;
                    break;

                case 1:
                    numericBox.Maximum = 1;
                    numericBox.Minimum = 0;
                    numericBox.DecimalPlaces = 0;
                    break;

                case 2:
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

        /// <summary>
        /// Shared CheckedChanged handler of the four exception-type radio buttons.
        /// </summary>
        private void ExceptionTypeChanged(object sender, EventArgs e)
        {
            // All four type panels share the position of p_date, so exactly one, the one matching
            // the checked radio button, is visible.
            p_dateRange.Location = p_date.Location;
            p_weekNDays.Location = p_date.Location;
            p_calendarID.Location = p_date.Location;
            p_date.Visible = rb_excDate.Checked;
            p_dateRange.Visible = rb_excDateRange.Checked;
            p_weekNDays.Visible = rb_excWeekNDay.Checked;
            p_calendarID.Visible = rb_excCalendarID.Checked;
        }

        /// <summary>
        /// Runs after a type radio button is validated. It writes the whole exception editor back,
        /// whether or not the flag is set.
        /// </summary>
        private void ExceptionTypeValidated(object sender, EventArgs e)
        {
            SavecurrentException(currentSelectedException);
        }

        private void rb_excCalendarID_Validating(object sender, CancelEventArgs e)
        {
            // An exception switched to calendar reference without a calendar gets the first
            // calendar pre-selected.
            if (_schedules[currentSelectedSchedule].ExceptionEventList[currentSelectedException].CalendarId == -1)
            {
                cb_calendarID.SelectedIndex = 0;
            }
        }

        private void cb_weekSchedDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Guards against a schedule index of -1.
            if (currentSelectedSchedule != -1)
            {
                LoadWeeklyScheduleInformation(cb_weekSchedDay.SelectedIndex);
            }

            // With no slots for the chosen day, the edit panel is hidden rather than left showing
            // stale values.
            if (lb_weekSchedTimeValues.Items.Count == 0)
            {
                p_weekSchedTimeValue.Visible = false;
                return;
            }
            p_weekSchedTimeValue.Visible = true;
            // Selecting the first slot raises lb_weekSchedTimeValues_SelectedIndexChanged, which
            // loads that slot into the editor.
            lb_weekSchedTimeValues.SelectedIndex = 0;
        }

        /// <summary>
        /// Lists one day's slots, using the combo index as the WeekTimeValues position, and selects
        /// the first slot when there is any.
        /// </summary>
        private void LoadWeeklyScheduleInformation(int selectedIndex)
        {
            lb_weekSchedTimeValues.Items.Clear();
            foreach (BacTimeValue tv in _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[selectedIndex])
            {
                AddTimeValueToListBox(tv, lb_weekSchedTimeValues);
            }
            if (lb_weekSchedTimeValues.Items.Count > 0)
            {
                p_weekSchedTimeValue.Visible = true;
                lb_weekSchedTimeValues.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Writes the exception editor back into the current schedule's exception at the given
        /// position, replacing it with an edited copy. The fields of every type are read from their
        /// controls, not just the active type's, so switching the type back later keeps the other
        /// settings.
        /// </summary>
        private void SavecurrentException(int currentSelectedException)
        {
            BacExceptionEvent tmp = new BacExceptionEvent(_schedules[currentSelectedSchedule].ExceptionEventList[currentSelectedException]);
            tmp.Name = tb_excName.Text;
            if (rb_excDate.Checked == true)
                tmp.Type = ScheduleUtils.ExceptionType.DATE;
            else if (rb_excDateRange.Checked == true)
                tmp.Type = ScheduleUtils.ExceptionType.DATERANGE;
            else if (rb_excWeekNDay.Checked == true)
                tmp.Type = ScheduleUtils.ExceptionType.WEEKNDAYS;
            else
                tmp.Type = ScheduleUtils.ExceptionType.CALENDARREF;
            // The combo index is zero-based and priorities are 1 to 16.
            tmp.ExceptionPriority = cb_priority.SelectedIndex + 1;
            // Each date is parsed from its picker's text.
            tmp.SingleDate = new BacnetDateEntry(dtp_excDate.Text);
            tmp.DateFrom = new BacnetDateEntry(dtp_rangeFrom.Text);
            // Both range ends are parsed from the picker text.
            tmp.DateTo = new BacnetDateEntry(dtp_rangeTo.Text);
            // Month, week and weekday codes are derived from the combo text through
            // JalvirixCalendar, with 255 as the wildcard.
            tmp.Month = JalvirixCalendar.GetMonthIndex(cb_month.Text, cb_month.SelectedIndex);
            tmp.WeekMonth = JalvirixCalendar.GetWeekMonthIndex(cb_week.Text);
            tmp.WeekDay = JalvirixCalendar.GetWeekDayIndex(cb_weekDay.Text);
            // -1 when no calendar is selected, which CalendarIDMatch treats as no match.
            tmp.CalendarId = cb_calendarID.SelectedIndex;
            _schedules[currentSelectedSchedule].ExceptionEventList[currentSelectedException] = tmp;
        }

        /// <summary>
        /// Loads one exception of the current schedule into the editor controls. It reads from a
        /// copy, so nothing stored changes while the controls are being set.
        /// </summary>
        private void LoadExceptionConfiguration(int currentSelectedException)
        {
            BacExceptionEvent tmpEvent = new BacExceptionEvent(_schedules[currentSelectedSchedule].ExceptionEventList[currentSelectedException]);
            tb_excName.Text = tmpEvent.Name;
            l_valueSchedType.Text = GetValueTypeFromIndex(cb_schType.SelectedIndex);
            // Priorities 1 to 16 map to combo indexes 0 to 15.
            cb_priority.SelectedIndex = tmpEvent.ExceptionPriority - 1;
            // Checking a radio button raises ExceptionTypeChanged, which shows the matching type
            // panel.
            if (tmpEvent.Type == ScheduleUtils.ExceptionType.DATE)
                rb_excDate.Checked = true;
            else if (tmpEvent.Type == ScheduleUtils.ExceptionType.DATERANGE)
                rb_excDateRange.Checked = true;
            else if (tmpEvent.Type == ScheduleUtils.ExceptionType.WEEKNDAYS)
                rb_excWeekNDay.Checked = true;
            else rb_excCalendarID.Checked = true;

            // The calendar-reference option is offered only when at least one calendar exists.
            rb_excCalendarID.Enabled = _calendars.Any();
            dtp_excDate.Text = tmpEvent.SingleDate.ToDateTimeString();
            dtp_rangeFrom.Text = tmpEvent.DateFrom.ToDateTimeString();
            dtp_rangeTo.Text = tmpEvent.DateTo.ToDateTimeString();

            if (tmpEvent.Month == 13)
            {
                // Indexes 13 and 14 are the odd-months and even-months entries added after "*" and
                // the twelve month names.
                cb_month.SelectedIndex = 13;
            }
            else if (tmpEvent.Month == 14)
            {
                cb_month.SelectedIndex = 14;
            }
            else
            {
                cb_month.SelectedItem = JalvirixCalendar.GetMonthName(tmpEvent.Month);
            }

            if (tmpEvent.WeekMonth == 255)
            {
                cb_week.SelectedItem = "*";
            }
            else if (tmpEvent.WeekMonth == 6)
            {
                // Index 6 is the "last 7 days" entry that FillWeekComboBoxes appends after the six
                // designer items.
                cb_week.SelectedIndex = 6;
            }
            else
            {
                // Weeks 1 to 5 are selected by their number as text.
                cb_week.SelectedItem = tmpEvent.WeekMonth.ToString();
            }

            cb_weekDay.SelectedItem = JalvirixCalendar.GetDayName(tmpEvent.WeekDay);
            if (cb_calendarID.Items.Count == 0)
            {
                cb_calendarID.Enabled = false;
            }
            else cb_calendarID.SelectedIndex = tmpEvent.CalendarId;

            lb_excTimeValues.Items.Clear();
            foreach (BacTimeValue tv in tmpEvent.TimeValues)
            {
                AddTimeValueToListBox(tv, lb_excTimeValues);
            }
            if (lb_excTimeValues.Items.Count > 0)
            {
                lb_excTimeValues.SelectedIndex = 0;
            }
            else
            {
                p_excTimeValue.Visible = false;
            }
            // Loading fires ValueChangedException, so the dirty flag is cleared at the end.
            needSaveException = false;
        }

        /// <summary>
        /// Formats a slot for a list box, with hours unpadded, minutes as two digits and seconds
        /// left out. Example: 8:05 to 17:30 with value 1 shows as "8:05 - 17:30 -&gt; 1", and an
        /// end-of-day slot as "8:05 -&gt; 1".
        /// </summary>
        private void AddTimeValueToListBox(BacTimeValue newTV, ListBox lb)
        {
            if (newTV.HasEndTime)
            {
                lb.Items.Add(newTV.StartHour + ":" + newTV.StartMinute.ToString("00") + " - " + newTV.FinishHour + ":" + newTV.FinishMinute.ToString("00") + " -> " + newTV.Value);
            }
            else
            {
                lb.Items.Add(newTV.StartHour + ":" + newTV.StartMinute.ToString("00") + " -> " + newTV.Value);
            }
        }

        /// <summary>
        /// Names the value type for the labels. Any index outside 0 to 2 gives null.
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

        /// <summary>
        /// Writes a pending slot edit to the slot selected before, then loads the newly selected
        /// slot. The flag is cleared last because loading the controls sets it.
        /// </summary>
        private void lb_excTimeValues_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (needSaveExcTimeValue == true)
            {
                SaveExceptionTimeValue(currentSelectedExcTimeValue);
            }

            currentSelectedExcTimeValue = lb_excTimeValues.SelectedIndex;
            LoadExceptionTimeValue(currentSelectedExcTimeValue);
            if (lb_excTimeValues.SelectedIndex != -1)
            {
                p_excTimeValue.Visible = true;
            }
            needSaveExcTimeValue = false;
        }

        /// <summary>
        /// Loads a copy of one slot of the current exception into the slot editor.
        /// </summary>
        private void LoadExceptionTimeValue(int currentSelectedExcTimeValue)
        {
            BacTimeValue tmp = new BacTimeValue(_schedules[currentSelectedSchedule].ExceptionEventList[currentSelectedException].TimeValues[currentSelectedExcTimeValue]);
            // Only the time part of the picker matters. The fixed date just carries the hours,
            // minutes and seconds.
            dtp_excTimeFrom.Value = new DateTime(2016, 5, 5, tmp.StartHour, tmp.StartMinute, tmp.StartSecond);
            dtp_excTimeTo.Value = new DateTime(2016, 5, 5, tmp.FinishHour, tmp.FinishMinute, tmp.FinishSecond);
            // A slot without an end is shown as end of day, with the end picker disabled.
            if (!tmp.HasEndTime)
            {
                cb_excEndOfDay.Checked = true;
                dtp_excTimeTo.Enabled = false;
            }
            else
            {
                cb_excEndOfDay.Checked = false;
                dtp_excTimeTo.Enabled = true;
            }
            l_excTVType.Text = GetValueTypeFromIndex(cb_schType.SelectedIndex);
            // The stored float is shown through the decimal-valued box.
            nb_excTVValue.Value = (decimal)tmp.Value;
        }

        /// <summary>
        /// Builds a new slot from the exception slot editor and replaces the one at the given
        /// position of the current exception. The parameter hides the field of the same name.
        /// </summary>
        private void SaveExceptionTimeValue(int currentSelectedExcTimeValue)
        {
            BacTimeValue tmp = new BacTimeValue();
            tmp.StartHour = dtp_excTimeFrom.Value.Hour;
            tmp.StartMinute = dtp_excTimeFrom.Value.Minute;
            tmp.StartSecond = dtp_excTimeFrom.Value.Second;

            tmp.HasEndTime = !cb_excEndOfDay.Checked;
            if (tmp.HasEndTime)
            {
                tmp.FinishHour = dtp_excTimeTo.Value.Hour;
                tmp.FinishMinute = dtp_excTimeTo.Value.Minute;
                tmp.FinishSecond = dtp_excTimeTo.Value.Second;
            }
            else
            {
                // Same end-of-day convention as the weekly slots: 23:59:59 with HasEndTime false.
                tmp.FinishHour = 23;
                tmp.FinishMinute = 59;
                tmp.FinishSecond = 59;
            }
            // Converted from the decimal box using the invariant culture.
            tmp.Value = Convert.ToSingle(nb_excTVValue.Value, CultureInfo.InvariantCulture);
            _schedules[currentSelectedSchedule].ExceptionEventList[currentSelectedException].TimeValues[currentSelectedExcTimeValue] = tmp;
        }

        /// <summary>
        /// Shared by the slot value box and both time pickers of the exception editor.
        /// </summary>
        private void ValueChangedExcTV(object sender, EventArgs e)
        {
            needSaveExcTimeValue = true;
        }

        /// <summary>
        /// Adds a slot to the current exception unless it already has six, refreshes the slot list
        /// and selects the new slot.
        /// </summary>
        private void b_addExcTV_Click(object sender, EventArgs e)
        {
            if (_schedules[currentSelectedSchedule].ExceptionEventList[currentSelectedException].TimeValues.Count >= MAX_TIMEVALUES)
            {
                MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_maxTimeValues, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            CreateExcTimeValue();
            lb_excTimeValues.Items.Clear();
            foreach (BacTimeValue tv in _schedules[currentSelectedSchedule].ExceptionEventList[currentSelectedException].TimeValues)
            {
                AddTimeValueToListBox(tv, lb_excTimeValues);
            }
            // Selecting the last entry raises lb_excTimeValues_SelectedIndexChanged, which saves
            // any pending edit of the previous slot and loads the new one.
            lb_excTimeValues.SelectedIndex = _schedules[currentSelectedSchedule].ExceptionEventList[currentSelectedException].TimeValues.Count - 1;
            p_excTimeValue.Enabled = true;
            p_excTimeValue.Visible = true;
        }

        private void CreateExcTimeValue()
        {
            BacTimeValue newTimeV = new BacTimeValue();
            // New slots start at the current time and run to the end of the day, with value 1.
            newTimeV.StartHour = DateTime.Now.Hour;
            newTimeV.StartMinute = DateTime.Now.Minute;
            newTimeV.StartSecond = DateTime.Now.Second;
            newTimeV.HasEndTime = false;
            newTimeV.FinishHour = 23;
            newTimeV.FinishMinute = 59;
            newTimeV.FinishSecond = 59;
            newTimeV.Value = 1;
            newTimeV.Name = "";
            _schedules[currentSelectedSchedule].ExceptionEventList[currentSelectedException].TimeValues.Add(newTimeV);
        }

        private void DeleteExcTimeValue(int excSelectedIndex, int tvSelectedIndex)
        {
            _schedules[currentSelectedSchedule].ExceptionEventList[excSelectedIndex].TimeValues.RemoveAt(tvSelectedIndex);
        }

        /// <summary>
        /// Adds an exception to the current schedule unless sixteen already exist, then lists the
        /// names and selects the new exception.
        /// </summary>
        private void b_addException_Click_1(object sender, EventArgs e)
        {
            if (_schedules[currentSelectedSchedule].ExceptionEventList.Count >= MAX_EXCEPTIONS)
            {
                MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_maxExceptions, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            CreateException();
            // The slot list is cleared, so it shows nothing from the previously open exception
            // until the new one loads.
            lb_excTimeValues.Items.Clear();
            lb_exceptions.Items.Clear();
            foreach (BacExceptionEvent tv in _schedules[currentSelectedSchedule].ExceptionEventList)
            {
                lb_exceptions.Items.Add(tv.Name);
            }
            // Selecting the last entry raises lb_exceptions_SelectedIndexChanged, which saves any
            // pending edit of the previous exception and loads the new one.
            lb_exceptions.SelectedIndex = _schedules[currentSelectedSchedule].ExceptionEventList.Count - 1;
            p_exception.Enabled = true;
            p_exception.Visible = true;
        }

        /// <summary>
        /// Appends a default exception of the single-date type dated today, with today also as both
        /// range ends. It has wildcard week and month codes, no calendar, the lowest priority and
        /// no slots, and it is named and indexed by the same rule as an exception created from the
        /// calendar. Example: created on 3 May, all three date entries hold day 3, month 5 and the
        /// current year.
        /// </summary>
        private void CreateException()
        {
            BacExceptionEvent newException = new BacExceptionEvent();
            newException.Name = "Exception_" + _schedules[currentSelectedSchedule].ExceptionEventList.Count;
            newException.Index = _schedules[currentSelectedSchedule].ExceptionEventList.Select(x => x.Index).DefaultIfEmpty(-1).Max() + 1;
            newException.TimeValues = new List<BacTimeValue>();
            //by default exception type date.
            newException.Type = ScheduleUtils.ExceptionType.DATE;
            newException.SingleDate = new BacnetDateEntry();
            newException.SingleDate.Day = DateTime.Now.Day;
            newException.SingleDate.Month = DateTime.Now.Month;
            newException.SingleDate.Year = DateTime.Now.Year;
            newException.DateFrom = new BacnetDateEntry();
            newException.DateFrom.Day = DateTime.Now.Day;
            newException.DateFrom.Month = DateTime.Now.Month;
            newException.DateFrom.Year = DateTime.Now.Year;
            newException.DateTo = new BacnetDateEntry();
            newException.DateTo.Day = DateTime.Now.Day;
            newException.DateTo.Month = DateTime.Now.Month;
            newException.DateTo.Year = DateTime.Now.Year;
            newException.Month = 255;
            newException.WeekMonth = 255;
            newException.WeekDay = 255;
            newException.CalendarId = -1;
            newException.ExceptionPriority = MAX_EXCEPTIONS;
            _schedules[currentSelectedSchedule].ExceptionEventList.Add(newException);
        }

        // The exception's drop-down lists mark it edited on SelectedIndexChanged: Mono raises no
        // TextChanged for a choice in a drop-down list.
        private void ValueChangedException(object sender, EventArgs e)
        {
            needSaveException = true;
        }

        /// <summary>
        /// Runs when the exception name box loses focus. It writes the editor back, reloads it, and
        /// rebuilds the name list so a renamed exception shows its new name.
        /// </summary>
        private void tb_excName_MouseLeave(object sender, EventArgs e)
        {
            SavecurrentException(currentSelectedException);
            LoadExceptionConfiguration(lb_exceptions.SelectedIndex);
            needSaveException = false;

            // The exception index is captured before the list is cleared and re-selected after the
            // names are refreshed.
            currentSelectedException = lb_exceptions.SelectedIndex;
            lb_exceptions.Items.Clear();
            foreach (BacExceptionEvent ex in _schedules[currentSelectedSchedule].ExceptionEventList)
            {
                lb_exceptions.Items.Add(ex.Name);
            }
            lb_exceptions.SelectedIndex = currentSelectedException;
            needSaveException = false;
        }

        /// <summary>
        /// Ticking end of day disables the end time, and SaveExceptionTimeValue then stores
        /// 23:59:59.
        /// </summary>
        private void cb_excEndOfDay_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_excEndOfDay.Checked)
            {
                dtp_excTimeTo.Enabled = false;
            }
            else
            {
                dtp_excTimeTo.Enabled = true;
            }
        }

        /// <summary>
        /// Loads the chosen weekly slot. Weekly slot edits are written by WeekSchedValidated as
        /// each editor control is validated, so nothing is saved here.
        /// </summary>
        private void lb_weekSchedTimeValues_SelectedIndexChanged(object sender, EventArgs e)
        {
            currentSelectedWeekTimeValue = lb_weekSchedTimeValues.SelectedIndex;
            LoadWeekDayTimeValueInfo(lb_weekSchedTimeValues.SelectedIndex, cb_weekSchedDay.SelectedIndex);
        }

        /// <summary>
        /// Uses the same save-then-load order as the slot list: a pending edit goes to the
        /// exception selected before, then the newly selected exception is loaded and the flag is
        /// cleared.
        /// </summary>
        private void lb_exceptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (needSaveException == true)
            {
                SavecurrentException(currentSelectedException);
            }
            currentSelectedException = lb_exceptions.SelectedIndex;
            LoadExceptionConfiguration(currentSelectedException);
            if (lb_exceptions.SelectedIndex != -1)
            {
                p_exception.Visible = true;
            }
            needSaveException = false;
        }

        /// <summary>
        /// Loads a copy of one weekly slot into the time pickers, the end-of-day box and the value
        /// box. Setting the value box marks a pending weekly edit.
        /// </summary>
        private void LoadWeekDayTimeValueInfo(int timeValueIndex, int dayIndex)
        {
            BacTimeValue tmp = new BacTimeValue(_schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[dayIndex][timeValueIndex]);
            dtp_weekFromTime.Value = new DateTime(2016, 5, 5, tmp.StartHour, tmp.StartMinute, tmp.StartSecond);
            dtp_weekToTime.Value = new DateTime(2016, 5, 5, tmp.FinishHour, tmp.FinishMinute, tmp.FinishSecond);
            cb_weekSchedEndOfday.Checked = !tmp.HasEndTime;
            dtp_weekToTime.Enabled = tmp.HasEndTime;
            nb_weekTVValue.Value = (decimal)tmp.Value;
        }

        /// <summary>
        /// Builds a new slot from the weekly editor and writes it to the given day and position.
        /// </summary>
        private void SaveWeekTimeValue(int selectedDay, int selectedIndex)
        {
            try
            {
                BacTimeValue tmp = new BacTimeValue();
                tmp.StartHour = dtp_weekFromTime.Value.Hour;
                tmp.StartMinute = dtp_weekFromTime.Value.Minute;
                tmp.StartSecond = dtp_weekFromTime.Value.Second;
                tmp.HasEndTime = !cb_weekSchedEndOfday.Checked;
                if (tmp.HasEndTime)
                {
                    tmp.FinishHour = dtp_weekToTime.Value.Hour;
                    tmp.FinishMinute = dtp_weekToTime.Value.Minute;
                    // A finish time earlier than the start is reported, and the finish is set one
                    // minute after the start.
                    if (dtp_weekToTime.Value < dtp_weekFromTime.Value)
                    {
                        MetroMessageBox.Show(this.TopLevelControl, Resources.dtp_weekToTime, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Example: a start of 10:15 with an earlier end time gives a finish of
                        // 10:16.
                        tmp.FinishHour = tmp.StartHour;
                        tmp.FinishMinute = tmp.StartMinute;
                        ++tmp.FinishMinute;
                    }
                    tmp.FinishSecond = dtp_weekToTime.Value.Second;
                }
                else
                {
                    // "End of day" is stored as 23:59:59 with HasEndTime false.
                    tmp.FinishHour = 23;
                    tmp.FinishMinute = 59;
                    tmp.FinishSecond = 59;
                }
                // Parses the displayed text with the current culture, the one the box shows it in.
                // A failure anywhere in this block is logged and leaves the stored slot unchanged.
                tmp.Value = Convert.ToSingle(nb_weekTVValue.Text, CultureInfo.CurrentCulture);

                _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[selectedDay][selectedIndex] = tmp;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to SaveWeekTimeValue: " + ex.StackTrace, SessionLog.LOG_LEVELS.LOG_IMPORTANT);
            }
        }

        /// <summary>
        /// Adds a slot to the day chosen in cb_weekSchedDay unless it already has six, then lists
        /// that day and selects the new slot.
        /// </summary>
        private void b_addWeekTV_Click(object sender, EventArgs e)
        {
            if (_schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[cb_weekSchedDay.SelectedIndex].Count >= MAX_TIMEVALUES)
            {
                MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_maxTimeValues, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            CreateWeekSchedTimeValue(cb_weekSchedDay.SelectedIndex);
            lb_weekSchedTimeValues.Items.Clear();
            foreach (BacTimeValue tv in _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[cb_weekSchedDay.SelectedIndex])
            {
                AddTimeValueToListBox(tv, lb_weekSchedTimeValues);
            }
            lb_weekSchedTimeValues.SelectedIndex = _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[cb_weekSchedDay.SelectedIndex].Count - 1;
            p_weekSchedTimeValue.Visible = true;
        }

        /// <summary>
        /// Uses the same defaults as a new exception slot: from now until end of day, with value 1.
        /// </summary>
        private void CreateWeekSchedTimeValue(int selectedIndex)
        {
            BacTimeValue newTimeV = new BacTimeValue();
            newTimeV.StartHour = DateTime.Now.Hour;
            newTimeV.StartMinute = DateTime.Now.Minute;
            newTimeV.StartSecond = DateTime.Now.Second;
            newTimeV.HasEndTime = false;
            newTimeV.FinishHour = 23;
            newTimeV.FinishMinute = 59;
            newTimeV.FinishSecond = 59;
            newTimeV.Value = 1;
            newTimeV.Name = "";
            _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[selectedIndex].Add(newTimeV);
        }

        /// <summary>
        /// Removes the selected weekly slot of the chosen day and selects a neighbouring slot.
        /// </summary>
        private void b_deleteWeekTV_Click(object sender, EventArgs e)
        {
            if (lb_schedulers.SelectedItem != null)
            {
                // The selection is captured before the list is rebuilt, so the previous slot can
                // be re-selected.
                int selectedIndex = lb_weekSchedTimeValues.SelectedIndex;
                int selectedDay = cb_weekSchedDay.SelectedIndex;
                if (selectedIndex == -1)
                {
                    return;
                }

                // A pending edit is saved before the removal shifts the indexes.
                if (needSaveWeekTimeValue == true)
                    SaveWeekTimeValue(selectedDay, currentSelectedWeekTimeValue);
                needSaveWeekTimeValue = false;

                DeleteWeekTimeValue(lb_weekSchedTimeValues.SelectedIndex, selectedDay);
                lb_weekSchedTimeValues.Items.Clear();
                foreach (BacTimeValue tv in _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[selectedDay])
                {
                    AddTimeValueToListBox(tv, lb_weekSchedTimeValues);
                }
                // Uses the same reselection rule as for removed schedules: the previous slot, or
                // else the first one.
                if (selectedIndex > 0)
                {
                    lb_weekSchedTimeValues.SelectedIndex = selectedIndex - 1;
                }
                else if (lb_weekSchedTimeValues.Items.Count > 0)
                {
                    lb_weekSchedTimeValues.SelectedIndex = 0;
                }

                if (_schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[selectedDay].Count == 0)
                {
                    p_weekSchedTimeValue.Visible = false;
                }
            }
        }

        private void b_removeExcTV_Click(object sender, EventArgs e)
        {
            if (lb_exceptions.SelectedItem != null)
            {
                int selectedIndex = lb_excTimeValues.SelectedIndex;
                if (selectedIndex == -1)
                {
                    return;
                }
                // Same save-before-remove rule as the weekly slots, so the pending edit is not
                // written to a shifted index.
                if (needSaveExcTimeValue == true)
                    SaveExceptionTimeValue(currentSelectedExcTimeValue);
                needSaveExcTimeValue = false;
                // The exception position comes from the list selection, which matches
                // currentSelectedException.
                DeleteExcTimeValue(lb_exceptions.SelectedIndex, lb_excTimeValues.SelectedIndex);
                lb_excTimeValues.Items.Clear();
                foreach (BacTimeValue tv in _schedules[currentSelectedSchedule].ExceptionEventList[currentSelectedException].TimeValues)
                {
                    AddTimeValueToListBox(tv, lb_excTimeValues);
                }
                if (selectedIndex > 0)
                {
                    lb_excTimeValues.SelectedIndex = selectedIndex - 1;
                }
                else if (lb_excTimeValues.Items.Count > 0)
                {
                    lb_excTimeValues.SelectedIndex = 0;
                }

                if (_schedules[currentSelectedSchedule].ExceptionEventList[currentSelectedException].TimeValues.Count == 0)
                {
                    p_excTimeValue.Visible = false;
                }
            }
        }

        private void b_removeException_Click_1(object sender, EventArgs e)
        {
            if (lb_exceptions.SelectedItem != null)
            {
                int lastSelected = lb_exceptions.SelectedIndex;
                // The time-slot edit is saved before the exception edit, and both before the
                // removal shifts the indexes.
                if (needSaveExcTimeValue == true)
                    SaveExceptionTimeValue(currentSelectedExcTimeValue);
                if (needSaveException == true)
                    SavecurrentException(currentSelectedException);
                needSaveExcTimeValue = false;
                needSaveException = false;

                // The schedule index comes from the list selection, which tracks
                // currentSelectedSchedule.
                DeleteException(lb_schedulers.SelectedIndex, lb_exceptions.SelectedIndex);
                lb_exceptions.Items.Clear();
                foreach (BacExceptionEvent ex in _schedules[currentSelectedSchedule].ExceptionEventList)
                {
                    lb_exceptions.Items.Add(ex.Name);
                }
                // Example: removing the third exception selects the second. Removing the first
                // selects the new first one, if any remain.
                if (lastSelected > 0)
                {
                    lb_exceptions.SelectedIndex = lastSelected - 1;
                }
                else if (lb_exceptions.Items.Count > 0)
                {
                    lb_exceptions.SelectedIndex = 0;
                }

                if (_schedules[currentSelectedSchedule].ExceptionEventList.Count == 0)
                {
                    p_exception.Visible = false;
                }
            }
        }

        private void DeleteWeekTimeValue(int selectedTV, int selectedDay)
        {
            _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[selectedDay].RemoveAt(selectedTV);
        }

        /// <summary>
        /// Shared Validated handler of the weekly value box, the end-of-day box and both time
        /// pickers. It saves the slot, reloads the editor so a corrected end time shows, and
        /// rebuilds the list text.
        /// </summary>
        private void WeekSchedValidated(object sender, EventArgs e)
        {
            SaveWeekTimeValue(cb_weekSchedDay.SelectedIndex, lb_weekSchedTimeValues.SelectedIndex);
            LoadWeekDayTimeValueInfo(lb_weekSchedTimeValues.SelectedIndex, cb_weekSchedDay.SelectedIndex);

            lb_weekSchedTimeValues.Items.Clear();
            foreach (BacTimeValue time in _schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[cb_weekSchedDay.SelectedIndex])
            {
                AddTimeValueToListBox(time, lb_weekSchedTimeValues);
            }
            // Rebuilding the list drops the selection, so the previous one is restored from
            // currentSelectedWeekTimeValue.
            lb_weekSchedTimeValues.SelectedIndex = currentSelectedWeekTimeValue;
            // The flag is set after the reload, so a later delete writes the slot again first.
            needSaveWeekTimeValue = true;
        }

        /// <summary>
        /// Shared Leave handler of the exception slot controls. It saves the slot, reloads it and
        /// rebuilds the list text.
        /// </summary>
        private void UpdateExcTVName(object sender, EventArgs e)
        {
            SaveExceptionTimeValue(currentSelectedExcTimeValue);
            LoadExceptionTimeValue(lb_excTimeValues.SelectedIndex);
            lb_excTimeValues.Items.Clear();
            foreach (BacTimeValue tv in _schedules[currentSelectedSchedule].ExceptionEventList[currentSelectedException].TimeValues)
            {
                AddTimeValueToListBox(tv, lb_excTimeValues);
            }
            // Same restore after rebuild as the weekly slots. The flags are cleared because
            // reloading the controls set them.
            lb_excTimeValues.SelectedIndex = currentSelectedExcTimeValue;
            needSaveException = false;
            needSaveExcTimeValue = false;
        }

        /// <summary>
        /// Enables the context menu entries according to the selection. With nothing selected, only
        /// creation is offered, and the weekly entry only while that day has room. With a
        /// selection, only settings and delete are offered.
        /// </summary>
        private void cm_scheduler_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                // If not selected any item, change enable options.
                if (!cal_weekSchedule.GetSelectedItems().Any())
                {
                    mi_itemSettings.Enabled = false;
                    mi_deleteEvent.Enabled = false;
                    mi_createException.Enabled = true;
                    mi_createWeekSched.Enabled = GetItemWeekSchedEnabled();
                }
                else
                {
                    mi_itemSettings.Enabled = true;
                    mi_deleteEvent.Enabled = true;
                    mi_createException.Enabled = false;
                    mi_createWeekSched.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        private bool GetItemWeekSchedEnabled()
        {
            // The weekday is taken from the end of the selection. At most MAX_TIMEVALUES (6) slots
            // per day are allowed, and the menu item is disabled when that day is full.
            int selectedDay = (int)cal_weekSchedule.SelectedElementEnd.Date.DayOfWeek;
            // Example: a selection ending on a Sunday gives 7, so slot 6 is checked.
            if (selectedDay == 0)
                selectedDay = 7;
            if (_schedules[currentSelectedSchedule].WeekSchedule.WeekTimeValues[selectedDay - 1].Count >= MAX_TIMEVALUES)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the object picker with all objects, the schedule's current IDs, the schedule
        /// object type, the hundred-object limit and a type list built from the value type.
        /// </summary>
        private void b_addObjects_Click(object sender, EventArgs e)
        {
            List<int> tmpBacTypeFilter = MountBacTypeFilter(cb_schType.SelectedIndex);
            using (frmTrendLogObjectSelect frm = new frmTrendLogObjectSelect(_allObjects, _schedules[currentSelectedSchedule].ObjIds, BacnetType.SCH, MAX_OBJECTS, tmpBacTypeFilter))
            {
                frm.StartPosition = FormStartPosition.CenterParent;

                frm.ShowDialog();

                // A null result leaves both the table and the schedule as they were.
                if (frm.SelectedPoints != null)
                {
                    // Selected points are appended to the table and then saved at once, so ObjIds
                    // matches the table.
                    AddPointsToTable(frm.SelectedPoints, false);
                    SaveCurrentSchedule(currentSelectedSchedule);
                }
            }
        }

        private List<int> MountBacTypeFilter(int selectedIndex)
        {
            List<int> bacFilter = new List<int>();
            // Each value type lists every object type except the output and value types of its own
            // kind, for example Analog omits AO and AV. Any other index returns an empty list.
            switch (selectedIndex)
            {
                case 0: // ANALOG
                    bacFilter.Add((int)BacnetType.AI);
                    bacFilter.Add((int)BacnetType.BI);
                    bacFilter.Add((int)BacnetType.BO);
                    bacFilter.Add((int)BacnetType.BV);
                    bacFilter.Add((int)BacnetType.MI);
                    bacFilter.Add((int)BacnetType.MO);
                    bacFilter.Add((int)BacnetType.MV);
                    break;

                case 1: // BINARY
                    bacFilter.Add((int)BacnetType.AI);
                    bacFilter.Add((int)BacnetType.AO);
                    bacFilter.Add((int)BacnetType.AV);
                    bacFilter.Add((int)BacnetType.BI);
                    bacFilter.Add((int)BacnetType.MI);
                    bacFilter.Add((int)BacnetType.MO);
                    bacFilter.Add((int)BacnetType.MV);
                    break;

                case 2: // MULTISTATE
                    bacFilter.Add((int)BacnetType.AI);
                    bacFilter.Add((int)BacnetType.AO);
                    bacFilter.Add((int)BacnetType.AV);
                    bacFilter.Add((int)BacnetType.BI);
                    bacFilter.Add((int)BacnetType.BO);
                    bacFilter.Add((int)BacnetType.BV);
                    bacFilter.Add((int)BacnetType.MI);
                    break;
            }
            return bacFilter;
        }

        /// <summary>
        /// This function adds the given points to the objects table
        /// </summary>
        /// <param name="_selectedPoints">Object IDs of the points to be shown</param>
        /// <param name="replace">True to clear the table first</param>
        private void AddPointsToTable(List<int> _selectedPoints, bool replace)
        {
            if (replace)
            {
                dgv_BACObjects.Rows.Clear();
            }

            foreach (int objectID in _selectedPoints)
            {
                DataGridViewRow row = new DataGridViewRow();
                DataGridViewTextBoxCell cellObjectIndex = new DataGridViewTextBoxCell();
                // Looked up by ObjectID, not by position.
                if (_allObjects.Exists(x => x.ObjectID == objectID))
                {
                    BACNetSrvObject tmp = _allObjects.Find(x => x.ObjectID == objectID);
                    // Shown one-based and used as the sort key. SaveCurrentSchedule and
                    // DeleteSelectedObjects reverse the +1.
                    cellObjectIndex.Value = tmp.ConfigID + 1;
                    row.Cells.Add(cellObjectIndex);
                    DataGridViewTextBoxCell cellObjectName = new DataGridViewTextBoxCell();
                    cellObjectName.Value = tmp.Name;
                    row.Cells.Add(cellObjectName);
                    DataGridViewTextBoxCell cellBacnetObjID = new DataGridViewTextBoxCell();
                    cellBacnetObjID.Value = ((int)tmp.TypeIndex).ToString() + "-" + JalvirixBACnet.GetStringFromBacType(tmp.TypeIndex);
                    row.Cells.Add(cellBacnetObjID);
                    DataGridViewTextBoxCell cellBacnetObjInstance = new DataGridViewTextBoxCell();
                    cellBacnetObjInstance.Value = tmp.BacInstance.ToString();
                    row.Cells.Add(cellBacnetObjInstance);
                    dgv_BACObjects.Rows.Add(row);
                }
                else
                {
                    // An ID with no matching object gets no row. Because saving rebuilds ObjIds
                    // from the rows, the next save drops it.
                    needSaveSchedule = true;
                }
            }
            l_selectedObjectsCount.Text = dgv_BACObjects.Rows.Count + " / " + MAX_OBJECTS;
            // Sorting by column 0 keeps rows in ConfigID order whatever order they were added in.
            dgv_BACObjects.Sort(dgv_BACObjects.Columns[0], ListSortDirection.Ascending);
            // Any table load marks the schedule dirty, including the initial load in
            // LoadScheduleInformation. The callers clear the flag afterwards.
            needSaveSchedule = true;
        }

        private void b_deleteObject_Click(object sender, EventArgs e)
        {
            DeleteSelectedObjects(dgv_BACObjects.SelectedRows);
        }

        /// <summary>
        /// Removes the selected rows from the table and their object IDs from the current
        /// schedule's ObjIds at once, without waiting for a save.
        /// </summary>
        private void DeleteSelectedObjects(DataGridViewSelectedRowCollection selectedRows)
        {
            foreach (DataGridViewRow row in selectedRows)
            {
                // Same ConfigID + 1 convention as SaveCurrentSchedule: the cell value minus 1 is
                // the index into _allObjects.
                int pos = Convert.ToInt32(row.Cells[0].Value) - 1;
                // List.Remove drops only the first occurrence of the ID.
                _schedules[currentSelectedSchedule].ObjIds.Remove(_allObjects[pos].ObjectID);
                dgv_BACObjects.Rows.Remove(row);
            }
            l_selectedObjectsCount.Text = dgv_BACObjects.Rows.Count + " / " + MAX_OBJECTS;
        }


        /// <summary>
        /// Any change of the weekly value box marks a pending weekly edit.
        /// </summary>
        private void nb_weekTVValue_ValueChanged(object sender, EventArgs e)
        {
            needSaveWeekTimeValue = true;
        }

        private void cb_weekSchedEndOfday_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_weekSchedEndOfday.Checked)
            {
                dtp_weekToTime.Enabled = false;
            }
            else
            {
                dtp_weekToTime.Enabled = true;
            }
        }

        /// <summary>
        /// WinForms raises Validated only when Validating was not cancelled, so a duplicate
        /// instance is never saved.
        /// </summary>
        private void nb_schInstance_Validated(object sender, EventArgs e)
        {
            SaveCurrentSchedule(currentSelectedSchedule);
        }

        private void nb_schInstance_Validating(object sender, CancelEventArgs e)
        {
            for (int i = 0; i < _schedules.Count; i++)
            {
                // Example: with instances 2 and 5 in use, entering 5 on the schedule that has 2
                // cancels, while entering 2 on that same schedule passes.
                int num = Convert.ToInt32(_schedules[i].BacInstance);
                // Instances must be unique among schedules, with the same focus-keeping cancel as
                // the name check.
                if (num == nb_schInstance.Value && i != lb_schedulers.SelectedIndex)
                {
                    e.Cancel = true;
                    MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_bac_instanceDuplicated, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Opening the calendar page starts a reload, and switching to any other page asks a
        /// running reload to stop.
        /// </summary>
        private void tc_scheduler_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tc_scheduler.SelectedIndex == 4)
                ReloadCalendarItems();
            else stopReloadCalendar = true;
        }

        /// <summary>
        /// Starts a fresh background load of the calendar view. If a load is already running,
        /// setting stopReloadCalendar makes its loops break. The 50 ms sleep, on the calling
        /// thread, gives that load time to see the flag before it is cleared for the new run.
        /// </summary>
        private void ReloadCalendarItems()
        {
            if (isLoading)
            {
                stopReloadCalendar = true;
                Thread.Sleep(50);
            }
            // Cleared on the UI thread before the worker starts, so a flag left raised by the
            // previous run does not stop the new run at once.
            stopReloadCalendar = false;
            // The load runs on its own thread so the dialog stays responsive. Every control access
            // from it must go through Invoke, as the helpers further down do.
            new Thread(() =>
            {
                ReloadCalendarItemsThread();
            })
            { Priority = ThreadPriority.Highest }.Start();
        }

        /// <summary>
        /// Runs on its own thread. It hides the calendar and suspends its drawing, shows the
        /// spinner while a load is in progress, and then restores both. Each step checks isClosing
        /// first, so nothing is invoked on a form that is closing.
        /// </summary>
        private void ShowLoadingForm()
        {
            try
            {
                //first wait
                //then show form
                if (!isClosing)
                    SetControlVisible(cal_weekSchedule, false);
                Thread.Sleep(100);
                if (!isClosing)
                    SetSuspendLayout(cal_weekSchedule);
                Thread.Sleep(500);
                // Polls every 100 ms. It exits when the load finishes, when the load is cancelled
                // through stopReloadCalendar, or when the form starts closing.
                while (isLoading && !stopReloadCalendar)
                {
                    if (isClosing)
                        return;
                    SetControlVisible(mps_loading, true);
                    Thread.Sleep(100);
                }
                if (!isClosing)
                    SetControlVisible(mps_loading, false);
                // Windows shows a window again when its redraw is turned back on; Mono does not.
                if (!isClosing)
                    SetControlVisible(cal_weekSchedule, true);
                if (!isClosing)
                    SetResumeLayout(cal_weekSchedule);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        private void ReloadCalendarItemsThread()
        {
            // The mutex serialises overlapping reloads: a second thread waits here until the
            // previous one releases. A Mutex must be released by the thread that acquired it,
            // which is why release happens at the end of this same method.
            _reloadCalItemsMutex.WaitOne();

            // The spinner thread is started before isLoading is set. ShowLoadingForm sleeps 600 ms
            // before polling, and by then the flag is normally raised, so a very short load never
            // shows the spinner.
            new Thread(() =>
            {
                ShowLoadingForm();
            })
            { Priority = ThreadPriority.Highest }.Start();

            isLoading = true;
            stopReloadCalendar = false;
            try
            {
                // The tab index is read through Invoke because this runs off the UI thread. Index
                // 4 is the calendar page (tabPage2 is the fifth page added to tc_scheduler).
                if (GetTabSelectedIndex() == 4)
                {
                    // The calendar and its item list belong to the UI thread, where the calendar's
                    // own events change them too: the loads run there.
                    Invoke((MethodInvoker)delegate ()
                    {
                        _calendarItems.Clear();
                        // LoadWeeklySchedulerItems clears the control's items and the cache again
                        // before adding the weekly slots.
                        LoadWeeklySchedulerItems(currentSelectedSchedule);
                    });

                    // The exception list is read on the worker thread, while each expansion runs
                    // in its own Invoke, so UI events can run between two exceptions.
                    foreach (BacExceptionEvent exc in _schedules[currentSelectedSchedule].ExceptionEventList)
                    {
                        // stopReloadCalendar can be raised from the UI thread at any time by a
                        // selection change, a tab change or Cancel. Checking it between exceptions
                        // lets a superseded load end early.
                        if (stopReloadCalendar)
                        {
                            break;
                        }
                        Invoke((MethodInvoker)delegate ()
                        {
                            LoadExceptionItemInCalendarView(exc);
                        });
                    }

                    if (!stopReloadCalendar)
                    {
                        UpdateMonthView();
                    }

                    Cursor.Current = Cursors.Default;
                    // Raising the flag when done also ends the polling loop in ShowLoadingForm, so
                    // the spinner is hidden and drawing resumes.
                    stopReloadCalendar = true;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                stopReloadCalendar = true;
                isLoading = false;
            }
            // isLoading is cleared after the try/catch on every path, before the mutex is
            // released.
            isLoading = false;
            _reloadCalItemsMutex.ReleaseMutex();
        }

        /// <summary>
        /// The helpers below marshal onto the UI thread with the form's Invoke when they are
        /// called from a worker thread. They then re-enter themselves and take the direct branch.
        /// The form, whose handle is made on the UI thread, decides: a control without a handle
        /// asks for no invoke, so the worker would make the calendar's handle on its own thread.
        /// </summary>
        public void SetResumeLayout(Control ctrl)
        {
            if (InvokeRequired)
            {
                ResumeLayoutCallback SetControlEnabled = new ResumeLayoutCallback(SetResumeLayout);
                Invoke(SetControlEnabled, new object[] { ctrl });
            }
            else
            {
                // Stops the control from repainting while items are added, so the view does not
                // flicker during a reload.
                DrawingControlNativeMethods.ResumeDrawing(ctrl);
            }
        }

        public void SetSuspendLayout(Control ctrl)
        {
            if (InvokeRequired)
            {
                SuspendLayoutCallback SetControlEnabled = new SuspendLayoutCallback(SetSuspendLayout);
                Invoke(SetControlEnabled, new object[] { ctrl });
            }
            else
            {
                // SuspendDrawing pairs with ResumeDrawing in SetResumeLayout, and ShowLoadingForm
                // calls them in that order around a load.
                DrawingControlNativeMethods.SuspendDrawing(ctrl);
            }
        }

        public void SetControlVisible(Control ctrl, bool visible)
        {
            if (InvokeRequired)
            {
                SetControlVisibleCallback SetControlEnabled = new SetControlVisibleCallback(SetControlVisible);
                Invoke(SetControlEnabled, new object[] { ctrl, visible });
            }
            else
            {
                ctrl.Visible = visible;
            }
        }

        public void AddItemInWeekScheduler(System.Windows.Forms.Calendar.Calendar cal, CalendarItem item)
        {
            if (InvokeRequired)
            {
                AddItemInWeekSchedulerCallback AddItemInWeekCallback = new AddItemInWeekSchedulerCallback(AddItemInWeekScheduler);
                Invoke(AddItemInWeekCallback, new object[] { cal, item });
            }
            else
            {
                // Adds to the control's collection only; the cache is not touched.
                cal.Items.Add(item);
            }
        }

        public void ClearItemsFromWeekScheduler(System.Windows.Forms.Calendar.Calendar cal)
        {
            if (InvokeRequired)
            {
                ClearItemsFromWeekSchedulerCallback ClearItemsFromWeekCallback = new ClearItemsFromWeekSchedulerCallback(ClearItemsFromWeekScheduler);
                Invoke(ClearItemsFromWeekCallback, new object[] { cal });
            }
            else
            {
                // Clears the control's collection only; _calendarItems keeps its items.
                cal.Items.Clear();
            }
        }

        private int GetTabSelectedIndex()
        {
            if (tc_scheduler.InvokeRequired)
            {
                // Func<int> lets the worker thread read SelectedIndex synchronously on the UI
                // thread.
                return (int)tc_scheduler.Invoke(() => tc_scheduler.SelectedIndex);
            }
            else
            {
                return tc_scheduler.SelectedIndex;
            }
        }

        /// <summary>
        /// Delegate types the helpers use to re-invoke themselves through Invoke. Each matches its
        /// helper's parameters.
        /// </summary>
        private delegate void SetControlVisibleCallback(Control ctrl, bool visible);

        private delegate void ClearItemsFromWeekSchedulerCallback(System.Windows.Forms.Calendar.Calendar cal);

        private delegate void AddItemInWeekSchedulerCallback(System.Windows.Forms.Calendar.Calendar cal, CalendarItem item);

        private delegate void ClearRowsCallback(DataGridView dgv);

        private delegate void AddRowInDataGridViewCallback(DataGridView dgv, DataGridViewRow dgvRow);

        private delegate void ResumeLayoutCallback(Control ctrl);

        private delegate void SuspendLayoutCallback(Control ctrl);
        #endregion FUNCTIONS

        #region FORM_EVENTS

        /// <summary>
        /// Runs once when the form loads. It sets tab order and table colours and attaches the
        /// tooltips, then fills the combos and finally the schedule list.
        /// </summary>
        private void frmSchedulers_Load(object sender, EventArgs e)
        {
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();

            dgv_BACObjects.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_BACObjects.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;

            SetCustomTooltips();
            FillCalendarCombo();
            FillWeekComboBoxes();
            // Filled last, because selecting the first schedule loads its first exception into the
            // month, week and calendar combos, which must already hold their items.
            FillSchedulerListBox();

            // The name length limit is applied after the controls are built, from the value passed
            // to the constructor.
            tb_schName.MaxLength = _maxNameLength;
        }

        #endregion FORM_EVENTS

        #region DESIGNER

        /// <summary>
        /// Disposes the designer's component container, then lets the base form dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies sizes and texts from the form's resources and wires the
        /// handlers used above. Among its settings: the instance runs from 0 to 4194303, schedule
        /// priority from 1 to 16, and the value boxes from -10000 to 65535 with two decimals until
        /// SetNumericBoxLimits changes them. The calendar's new-item creation, item editing and
        /// resizing are turned off.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSchedulers));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.Calendar.CalendarHighlightRange calendarHighlightRange1 = new System.Windows.Forms.Calendar.CalendarHighlightRange();
            System.Windows.Forms.Calendar.CalendarHighlightRange calendarHighlightRange2 = new System.Windows.Forms.Calendar.CalendarHighlightRange();
            System.Windows.Forms.Calendar.CalendarHighlightRange calendarHighlightRange3 = new System.Windows.Forms.Calendar.CalendarHighlightRange();
            System.Windows.Forms.Calendar.CalendarHighlightRange calendarHighlightRange4 = new System.Windows.Forms.Calendar.CalendarHighlightRange();
            System.Windows.Forms.Calendar.CalendarHighlightRange calendarHighlightRange5 = new System.Windows.Forms.Calendar.CalendarHighlightRange();
            this.cm_scheduler = new MetroFramework.Controls.MetroContextMenu(this.components);
            this.mi_createWeekSched = new System.Windows.Forms.ToolStripMenuItem();
            this.mi_createException = new System.Windows.Forms.ToolStripMenuItem();
            this.mi_itemSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mi_deleteEvent = new System.Windows.Forms.ToolStripMenuItem();
            this.tt_schedulers = new MetroFramework.Components.MetroToolTip();
            this.p_main = new TransparentPanel();
            this.tc_scheduler = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.nb_schInstance = new NumericBoxEx();
            this.label34 = new JalvirixLabel();
            this.nb_schedPriority = new NumericBoxEx();
            this.nb_defValue = new NumericBoxEx();
            this.l_sched_general = new JalvirixLabel();
            this.label20 = new JalvirixLabel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.label3 = new JalvirixLabel();
            this.label7 = new JalvirixLabel();
            this.label2 = new JalvirixLabel();
            this.dtp_effPeriodFrom = new QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker();
            this.tb_schName = new JalvirixTextBox();
            this.dtp_effPeriodTo = new QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker();
            this.label1 = new JalvirixLabel();
            this.cb_schType = new ComboBoxEx();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.l_schedType = new JalvirixLabel();
            this.label36 = new JalvirixLabel();
            this.lObjList = new JalvirixLabel();
            this.b_deleteObject = new JalvirixButton();
            this.b_addObjects = new JalvirixButton();
            this.label5 = new JalvirixLabel();
            this.l_selectedObjectsCount = new JalvirixLabel();
            this.dgv_BACObjects = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label4 = new JalvirixLabel();
            this.lb_weekSchedTimeValues = new System.Windows.Forms.ListBox();
            this.b_addWeekTV = new JalvirixButton();
            this.p_weekSchedTimeValue = new System.Windows.Forms.Panel();
            this.nb_weekTVValue = new NumericBoxEx();
            this.cb_weekSchedEndOfday = new JalvirixCheckBox();
            this.label13 = new JalvirixLabel();
            this.label12 = new JalvirixLabel();
            this.l_valueSchedType = new JalvirixLabel();
            this.label11 = new JalvirixLabel();
            this.label10 = new JalvirixLabel();
            this.dtp_weekFromTime = new System.Windows.Forms.DateTimePicker();
            this.dtp_weekToTime = new System.Windows.Forms.DateTimePicker();
            this.label9 = new JalvirixLabel();
            this.label6 = new JalvirixLabel();
            this.b_deleteWeekTV = new JalvirixButton();
            this.cb_weekSchedDay = new ComboBoxEx();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label33 = new JalvirixLabel();
            this.lGenConfig = new JalvirixLabel();
            this.p_exception = new System.Windows.Forms.Panel();
            this.label18 = new JalvirixLabel();
            this.tb_excName = new JalvirixTextBox();
            this.label32 = new JalvirixLabel();
            this.lb_excTimeValues = new System.Windows.Forms.ListBox();
            this.b_addExcTV = new JalvirixButton();
            this.b_removeExcTV = new JalvirixButton();
            this.rb_excCalendarID = new JalvirixRadioButton();
            this.p_excTimeValue = new System.Windows.Forms.Panel();
            this.nb_excTVValue = new NumericBoxEx();
            this.cb_excEndOfDay = new JalvirixCheckBox();
            this.label14 = new JalvirixLabel();
            this.label15 = new JalvirixLabel();
            this.l_excTVType = new JalvirixLabel();
            this.label21 = new JalvirixLabel();
            this.label22 = new JalvirixLabel();
            this.dtp_excTimeFrom = new System.Windows.Forms.DateTimePicker();
            this.dtp_excTimeTo = new System.Windows.Forms.DateTimePicker();
            this.p_calendarID = new System.Windows.Forms.Panel();
            this.cb_calendarID = new ComboBoxEx();
            this.label23 = new JalvirixLabel();
            this.cb_priority = new ComboBoxEx();
            this.label24 = new JalvirixLabel();
            this.rb_excDateRange = new JalvirixRadioButton();
            this.rb_excWeekNDay = new JalvirixRadioButton();
            this.p_date = new System.Windows.Forms.Panel();
            this.label25 = new JalvirixLabel();
            this.dtp_excDate = new QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker();
            this.rb_excDate = new JalvirixRadioButton();
            this.p_dateRange = new System.Windows.Forms.Panel();
            this.dtp_rangeTo = new QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker();
            this.dtp_rangeFrom = new QuameTix.Forms.Controls.DatePicker.AdvancedDatePicker();
            this.label26 = new JalvirixLabel();
            this.label27 = new JalvirixLabel();
            this.p_weekNDays = new System.Windows.Forms.Panel();
            this.label28 = new JalvirixLabel();
            this.label29 = new JalvirixLabel();
            this.cb_weekDay = new ComboBoxEx();
            this.cb_week = new ComboBoxEx();
            this.cb_month = new ComboBoxEx();
            this.label30 = new JalvirixLabel();
            this.label31 = new JalvirixLabel();
            this.b_removeException = new JalvirixButton();
            this.b_addException = new JalvirixButton();
            this.lb_exceptions = new System.Windows.Forms.ListBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.p_weekScheduler = new System.Windows.Forms.Panel();
            this.mps_loading = new MetroFramework.Controls.MetroProgressSpinner();
            this.monthView1 = new System.Windows.Forms.Calendar.MonthView();
            this.cal_weekSchedule = new System.Windows.Forms.Calendar.Calendar();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.b_removeScheduler = new JalvirixButton();
            this.b_addScheduler = new JalvirixButton();
            this.label8 = new JalvirixLabel();
            this.lb_schedulers = new System.Windows.Forms.ListBox();
            this.p_schedulersEmpty = new CustomPanel();
            this.label35 = new JalvirixLabel();
            this.cm_scheduler.SuspendLayout();
            this.p_main.SuspendLayout();
            this.tc_scheduler.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_schInstance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_schedPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_defValue)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_BACObjects)).BeginInit();
            this.tabPage4.SuspendLayout();
            this.p_weekSchedTimeValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_weekTVValue)).BeginInit();
            this.tabPage5.SuspendLayout();
            this.p_exception.SuspendLayout();
            this.p_excTimeValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_excTVValue)).BeginInit();
            this.p_calendarID.SuspendLayout();
            this.p_date.SuspendLayout();
            this.p_dateRange.SuspendLayout();
            this.p_weekNDays.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.p_weekScheduler.SuspendLayout();
            this.p_schedulersEmpty.SuspendLayout();
            this.SuspendLayout();
            // 
            // cm_scheduler
            // 
            this.cm_scheduler.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cm_scheduler.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mi_createWeekSched,
            this.mi_createException,
            this.mi_itemSettings,
            this.toolStripSeparator2,
            this.mi_deleteEvent});
            this.cm_scheduler.Name = "cm_scheduler";
            resources.ApplyResources(this.cm_scheduler, "cm_scheduler");
            this.cm_scheduler.Opening += new System.ComponentModel.CancelEventHandler(this.cm_scheduler_Opening);
            // 
            // mi_createWeekSched
            // 
            this.mi_createWeekSched.Name = "mi_createWeekSched";
            resources.ApplyResources(this.mi_createWeekSched, "mi_createWeekSched");
            this.mi_createWeekSched.Click += new System.EventHandler(this.mi_createWeekSched_Click);
            // 
            // mi_createException
            // 
            this.mi_createException.Name = "mi_createException";
            resources.ApplyResources(this.mi_createException, "mi_createException");
            this.mi_createException.Click += new System.EventHandler(this.mi_createEvent_Click);
            // 
            // mi_itemSettings
            // 
            this.mi_itemSettings.Name = "mi_itemSettings";
            resources.ApplyResources(this.mi_itemSettings, "mi_itemSettings");
            this.mi_itemSettings.Click += new System.EventHandler(this.mi_itemSettings_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // mi_deleteEvent
            // 
            this.mi_deleteEvent.Name = "mi_deleteEvent";
            resources.ApplyResources(this.mi_deleteEvent, "mi_deleteEvent");
            this.mi_deleteEvent.Click += new System.EventHandler(this.mi_deleteEvent_Click);
            // 
            // tt_schedulers
            // 
            this.tt_schedulers.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_schedulers.StyleManager = null;
            this.tt_schedulers.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // p_main
            // 
            resources.ApplyResources(this.p_main, "p_main");
            this.p_main.Controls.Add(this.tc_scheduler);
            this.p_main.Controls.Add(this.b_cancel);
            this.p_main.Controls.Add(this.b_save);
            this.p_main.Controls.Add(this.b_removeScheduler);
            this.p_main.Controls.Add(this.b_addScheduler);
            this.p_main.Controls.Add(this.label8);
            this.p_main.Controls.Add(this.lb_schedulers);
            this.p_main.Controls.Add(this.p_schedulersEmpty);
            this.p_main.Name = "p_main";
            // 
            // tc_scheduler
            // 
            resources.ApplyResources(this.tc_scheduler, "tc_scheduler");
            this.tc_scheduler.Controls.Add(this.tabPage1);
            this.tc_scheduler.Controls.Add(this.tabPage3);
            this.tc_scheduler.Controls.Add(this.tabPage4);
            this.tc_scheduler.Controls.Add(this.tabPage5);
            this.tc_scheduler.Controls.Add(this.tabPage2);
            this.tc_scheduler.Name = "tc_scheduler";
            this.tc_scheduler.SelectedIndex = 0;
            this.tc_scheduler.SelectedIndexChanged += new System.EventHandler(this.tc_scheduler_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.nb_schInstance);
            this.tabPage1.Controls.Add(this.label34);
            this.tabPage1.Controls.Add(this.nb_schedPriority);
            this.tabPage1.Controls.Add(this.nb_defValue);
            this.tabPage1.Controls.Add(this.l_sched_general);
            this.tabPage1.Controls.Add(this.label20);
            this.tabPage1.Controls.Add(this.panel8);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.dtp_effPeriodFrom);
            this.tabPage1.Controls.Add(this.tb_schName);
            this.tabPage1.Controls.Add(this.dtp_effPeriodTo);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.cb_schType);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // nb_schInstance
            // 
            resources.ApplyResources(this.nb_schInstance, "nb_schInstance");
            this.nb_schInstance.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_schInstance.Maximum = new decimal(new int[] {
            4194303,
            0,
            0,
            0});
            this.nb_schInstance.Name = "nb_schInstance";
            this.nb_schInstance.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nb_schInstance.Validating += new System.ComponentModel.CancelEventHandler(this.nb_schInstance_Validating);
            this.nb_schInstance.Validated += new System.EventHandler(this.nb_schInstance_Validated);
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.ForeColor = System.Drawing.Color.Black;
            this.label34.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label34.Name = "label34";
            // 
            // nb_schedPriority
            // 
            resources.ApplyResources(this.nb_schedPriority, "nb_schedPriority");
            this.nb_schedPriority.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_schedPriority.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.nb_schedPriority.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_schedPriority.Name = "nb_schedPriority";
            this.nb_schedPriority.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nb_schedPriority.ValueChanged += new System.EventHandler(this.TextChangedScheduler);
            // 
            // nb_defValue
            // 
            this.nb_defValue.DecimalPlaces = 2;
            resources.ApplyResources(this.nb_defValue, "nb_defValue");
            this.nb_defValue.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_defValue.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_defValue.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.nb_defValue.Name = "nb_defValue";
            this.nb_defValue.ValueChanged += new System.EventHandler(this.TextChangedScheduler);
            // 
            // l_sched_general
            // 
            resources.ApplyResources(this.l_sched_general, "l_sched_general");
            this.l_sched_general.ForeColor = System.Drawing.Color.DimGray;
            this.l_sched_general.JalvirixStyle = JalvirixLabelStyle.Title;
            this.l_sched_general.Name = "l_sched_general";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.ForeColor = System.Drawing.Color.Black;
            this.label20.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label20.Name = "label20";
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label3.Name = "label3";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            // 
            // dtp_effPeriodFrom
            // 
            this.dtp_effPeriodFrom.AllowCheckboxes = false;
            resources.ApplyResources(this.dtp_effPeriodFrom, "dtp_effPeriodFrom");
            this.dtp_effPeriodFrom.HeaderColor = System.Drawing.Color.Empty;
            this.dtp_effPeriodFrom.Name = "dtp_effPeriodFrom";
            this.dtp_effPeriodFrom.ReadOnly = true;
            this.dtp_effPeriodFrom.TextChanged += new System.EventHandler(this.TextChangedScheduler);
            // 
            // tb_schName
            // 
            resources.ApplyResources(this.tb_schName, "tb_schName");
            this.tb_schName.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_schName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_schName.Name = "tb_schName";
            this.tb_schName.TextChanged += new System.EventHandler(this.TextChangedScheduler);
            this.tb_schName.Leave += new System.EventHandler(this.tb_schName_Leave);
            this.tb_schName.Validating += new System.ComponentModel.CancelEventHandler(this.tb_schName_Validating);
            // 
            // dtp_effPeriodTo
            // 
            this.dtp_effPeriodTo.AllowCheckboxes = false;
            resources.ApplyResources(this.dtp_effPeriodTo, "dtp_effPeriodTo");
            this.dtp_effPeriodTo.HeaderColor = System.Drawing.Color.Empty;
            this.dtp_effPeriodTo.Name = "dtp_effPeriodTo";
            this.dtp_effPeriodTo.ReadOnly = true;
            this.dtp_effPeriodTo.TextChanged += new System.EventHandler(this.TextChangedScheduler);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            // 
            // cb_schType
            // 
            this.cb_schType.BackColor = System.Drawing.Color.White;
            this.cb_schType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_schType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_schType, "cb_schType");
            this.cb_schType.FormattingEnabled = true;
            this.cb_schType.GreyedBackColor = false;
            this.cb_schType.Highlighted = false;
            this.cb_schType.Items.AddRange(new object[] {
            resources.GetString("cb_schType.Items"),
            resources.GetString("cb_schType.Items1"),
            resources.GetString("cb_schType.Items2")});
            this.cb_schType.Name = "cb_schType";
            this.cb_schType.SelectedIndexChanged += new System.EventHandler(this.cb_schType_SelectedIndexChanged);
            this.cb_schType.TextChanged += new System.EventHandler(this.TextChangedScheduler);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.panel1);
            this.tabPage3.Controls.Add(this.l_schedType);
            this.tabPage3.Controls.Add(this.label36);
            this.tabPage3.Controls.Add(this.lObjList);
            this.tabPage3.Controls.Add(this.b_deleteObject);
            this.tabPage3.Controls.Add(this.b_addObjects);
            this.tabPage3.Controls.Add(this.label5);
            this.tabPage3.Controls.Add(this.l_selectedObjectsCount);
            this.tabPage3.Controls.Add(this.dgv_BACObjects);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // l_schedType
            // 
            resources.ApplyResources(this.l_schedType, "l_schedType");
            this.l_schedType.ForeColor = System.Drawing.Color.Black;
            this.l_schedType.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_schedType.Name = "l_schedType";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.ForeColor = System.Drawing.Color.Black;
            this.label36.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label36.Name = "label36";
            // 
            // lObjList
            // 
            resources.ApplyResources(this.lObjList, "lObjList");
            this.lObjList.ForeColor = System.Drawing.Color.Black;
            this.lObjList.JalvirixStyle = JalvirixLabelStyle.Small;
            this.lObjList.Name = "lObjList";
            // 
            // b_deleteObject
            // 
            this.b_deleteObject.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_deleteObject, "b_deleteObject");
            this.b_deleteObject.Name = "b_deleteObject";
            this.b_deleteObject.Click += new System.EventHandler(this.b_deleteObject_Click);
            // 
            // b_addObjects
            // 
            this.b_addObjects.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_addObjects, "b_addObjects");
            this.b_addObjects.Name = "b_addObjects";
            this.b_addObjects.Click += new System.EventHandler(this.b_addObjects_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.DimGray;
            this.label5.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label5.Name = "label5";
            // 
            // l_selectedObjectsCount
            // 
            resources.ApplyResources(this.l_selectedObjectsCount, "l_selectedObjectsCount");
            this.l_selectedObjectsCount.ForeColor = System.Drawing.Color.Black;
            this.l_selectedObjectsCount.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_selectedObjectsCount.Name = "l_selectedObjectsCount";
            // 
            // dgv_BACObjects
            // 
            this.dgv_BACObjects.AllowUserToAddRows = false;
            this.dgv_BACObjects.AllowUserToDeleteRows = false;
            this.dgv_BACObjects.AllowUserToResizeRows = false;
            this.dgv_BACObjects.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_BACObjects.BackgroundColor = System.Drawing.Color.White;
            this.dgv_BACObjects.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_BACObjects.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_BACObjects.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dgv_BACObjects, "dgv_BACObjects");
            this.dgv_BACObjects.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_BACObjects.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn4,
            this.dataGridViewTextBoxColumn5,
            this.dataGridViewTextBoxColumn6,
            this.Column1});
            this.dgv_BACObjects.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_BACObjects.EnableHeadersVisualStyles = false;
            this.dgv_BACObjects.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dgv_BACObjects.Name = "dgv_BACObjects";
            this.dgv_BACObjects.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_BACObjects.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_BACObjects.RowHeadersVisible = false;
            this.dgv_BACObjects.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgv_BACObjects.RowTemplate.Height = 25;
            this.dgv_BACObjects.RowTemplate.ReadOnly = true;
            this.dgv_BACObjects.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.panel3);
            this.tabPage4.Controls.Add(this.label4);
            this.tabPage4.Controls.Add(this.lb_weekSchedTimeValues);
            this.tabPage4.Controls.Add(this.b_addWeekTV);
            this.tabPage4.Controls.Add(this.p_weekSchedTimeValue);
            this.tabPage4.Controls.Add(this.label9);
            this.tabPage4.Controls.Add(this.label6);
            this.tabPage4.Controls.Add(this.b_deleteWeekTV);
            this.tabPage4.Controls.Add(this.cb_weekSchedDay);
            resources.ApplyResources(this.tabPage4, "tabPage4");
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.DimGray;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label4.Name = "label4";
            // 
            // lb_weekSchedTimeValues
            // 
            this.lb_weekSchedTimeValues.FormattingEnabled = true;
            resources.ApplyResources(this.lb_weekSchedTimeValues, "lb_weekSchedTimeValues");
            this.lb_weekSchedTimeValues.Name = "lb_weekSchedTimeValues";
            this.lb_weekSchedTimeValues.SelectedIndexChanged += new System.EventHandler(this.lb_weekSchedTimeValues_SelectedIndexChanged);
            // 
            // b_addWeekTV
            // 
            this.b_addWeekTV.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_addWeekTV, "b_addWeekTV");
            this.b_addWeekTV.Name = "b_addWeekTV";
            this.b_addWeekTV.Click += new System.EventHandler(this.b_addWeekTV_Click);
            // 
            // p_weekSchedTimeValue
            // 
            this.p_weekSchedTimeValue.Controls.Add(this.nb_weekTVValue);
            this.p_weekSchedTimeValue.Controls.Add(this.cb_weekSchedEndOfday);
            this.p_weekSchedTimeValue.Controls.Add(this.label13);
            this.p_weekSchedTimeValue.Controls.Add(this.label12);
            this.p_weekSchedTimeValue.Controls.Add(this.l_valueSchedType);
            this.p_weekSchedTimeValue.Controls.Add(this.label11);
            this.p_weekSchedTimeValue.Controls.Add(this.label10);
            this.p_weekSchedTimeValue.Controls.Add(this.dtp_weekFromTime);
            this.p_weekSchedTimeValue.Controls.Add(this.dtp_weekToTime);
            resources.ApplyResources(this.p_weekSchedTimeValue, "p_weekSchedTimeValue");
            this.p_weekSchedTimeValue.Name = "p_weekSchedTimeValue";
            // 
            // nb_weekTVValue
            // 
            this.nb_weekTVValue.DecimalPlaces = 2;
            resources.ApplyResources(this.nb_weekTVValue, "nb_weekTVValue");
            this.nb_weekTVValue.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_weekTVValue.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_weekTVValue.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.nb_weekTVValue.Name = "nb_weekTVValue";
            this.nb_weekTVValue.ValueChanged += new System.EventHandler(this.nb_weekTVValue_ValueChanged);
            this.nb_weekTVValue.Validated += new System.EventHandler(this.WeekSchedValidated);
            // 
            // cb_weekSchedEndOfday
            // 
            resources.ApplyResources(this.cb_weekSchedEndOfday, "cb_weekSchedEndOfday");
            this.cb_weekSchedEndOfday.Checked = true;
            this.cb_weekSchedEndOfday.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_weekSchedEndOfday.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_weekSchedEndOfday.Name = "cb_weekSchedEndOfday";
            this.cb_weekSchedEndOfday.CheckedChanged += new System.EventHandler(this.cb_weekSchedEndOfday_CheckedChanged);
            this.cb_weekSchedEndOfday.Validated += new System.EventHandler(this.WeekSchedValidated);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label13.Name = "label13";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label12.Name = "label12";
            // 
            // l_valueSchedType
            // 
            resources.ApplyResources(this.l_valueSchedType, "l_valueSchedType");
            this.l_valueSchedType.ForeColor = System.Drawing.Color.Black;
            this.l_valueSchedType.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_valueSchedType.Name = "l_valueSchedType";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            // 
            // dtp_weekFromTime
            // 
            resources.ApplyResources(this.dtp_weekFromTime, "dtp_weekFromTime");
            this.dtp_weekFromTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtp_weekFromTime.Name = "dtp_weekFromTime";
            this.dtp_weekFromTime.ShowUpDown = true;
            this.dtp_weekFromTime.Validated += new System.EventHandler(this.WeekSchedValidated);
            // 
            // dtp_weekToTime
            // 
            resources.ApplyResources(this.dtp_weekToTime, "dtp_weekToTime");
            this.dtp_weekToTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtp_weekToTime.Name = "dtp_weekToTime";
            this.dtp_weekToTime.ShowUpDown = true;
            this.dtp_weekToTime.Validated += new System.EventHandler(this.WeekSchedValidated);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            // 
            // b_deleteWeekTV
            // 
            this.b_deleteWeekTV.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_deleteWeekTV, "b_deleteWeekTV");
            this.b_deleteWeekTV.Name = "b_deleteWeekTV";
            this.b_deleteWeekTV.Click += new System.EventHandler(this.b_deleteWeekTV_Click);
            // 
            // cb_weekSchedDay
            // 
            this.cb_weekSchedDay.BackColor = System.Drawing.Color.White;
            this.cb_weekSchedDay.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_weekSchedDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_weekSchedDay, "cb_weekSchedDay");
            this.cb_weekSchedDay.FormattingEnabled = true;
            this.cb_weekSchedDay.GreyedBackColor = false;
            this.cb_weekSchedDay.Highlighted = false;
            this.cb_weekSchedDay.Items.AddRange(new object[] {
            resources.GetString("cb_weekSchedDay.Items"),
            resources.GetString("cb_weekSchedDay.Items1"),
            resources.GetString("cb_weekSchedDay.Items2"),
            resources.GetString("cb_weekSchedDay.Items3"),
            resources.GetString("cb_weekSchedDay.Items4"),
            resources.GetString("cb_weekSchedDay.Items5"),
            resources.GetString("cb_weekSchedDay.Items6")});
            this.cb_weekSchedDay.Name = "cb_weekSchedDay";
            this.cb_weekSchedDay.SelectedIndexChanged += new System.EventHandler(this.cb_weekSchedDay_SelectedIndexChanged);
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.panel2);
            this.tabPage5.Controls.Add(this.label33);
            this.tabPage5.Controls.Add(this.lGenConfig);
            this.tabPage5.Controls.Add(this.p_exception);
            this.tabPage5.Controls.Add(this.b_removeException);
            this.tabPage5.Controls.Add(this.b_addException);
            this.tabPage5.Controls.Add(this.lb_exceptions);
            resources.ApplyResources(this.tabPage5, "tabPage5");
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.ForeColor = System.Drawing.Color.Black;
            this.label33.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label33.Name = "label33";
            // 
            // lGenConfig
            // 
            resources.ApplyResources(this.lGenConfig, "lGenConfig");
            this.lGenConfig.ForeColor = System.Drawing.Color.DimGray;
            this.lGenConfig.JalvirixStyle = JalvirixLabelStyle.Title;
            this.lGenConfig.Name = "lGenConfig";
            // 
            // p_exception
            // 
            this.p_exception.Controls.Add(this.label18);
            this.p_exception.Controls.Add(this.tb_excName);
            this.p_exception.Controls.Add(this.label32);
            this.p_exception.Controls.Add(this.lb_excTimeValues);
            this.p_exception.Controls.Add(this.b_addExcTV);
            this.p_exception.Controls.Add(this.b_removeExcTV);
            this.p_exception.Controls.Add(this.rb_excCalendarID);
            this.p_exception.Controls.Add(this.p_excTimeValue);
            this.p_exception.Controls.Add(this.p_calendarID);
            this.p_exception.Controls.Add(this.cb_priority);
            this.p_exception.Controls.Add(this.label24);
            this.p_exception.Controls.Add(this.rb_excDateRange);
            this.p_exception.Controls.Add(this.rb_excWeekNDay);
            this.p_exception.Controls.Add(this.p_date);
            this.p_exception.Controls.Add(this.rb_excDate);
            this.p_exception.Controls.Add(this.p_dateRange);
            this.p_exception.Controls.Add(this.p_weekNDays);
            this.p_exception.Controls.Add(this.label31);
            resources.ApplyResources(this.p_exception, "p_exception");
            this.p_exception.Name = "p_exception";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.ForeColor = System.Drawing.Color.Black;
            this.label18.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label18.Name = "label18";
            // 
            // tb_excName
            // 
            resources.ApplyResources(this.tb_excName, "tb_excName");
            this.tb_excName.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tb_excName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_excName.Name = "tb_excName";
            this.tb_excName.TextChanged += new System.EventHandler(this.ValueChangedException);
            this.tb_excName.Leave += new System.EventHandler(this.tb_excName_MouseLeave);
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.ForeColor = System.Drawing.Color.Black;
            this.label32.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label32.Name = "label32";
            // 
            // lb_excTimeValues
            // 
            this.lb_excTimeValues.FormattingEnabled = true;
            resources.ApplyResources(this.lb_excTimeValues, "lb_excTimeValues");
            this.lb_excTimeValues.Name = "lb_excTimeValues";
            this.lb_excTimeValues.SelectedIndexChanged += new System.EventHandler(this.lb_excTimeValues_SelectedIndexChanged);
            // 
            // b_addExcTV
            // 
            this.b_addExcTV.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_addExcTV, "b_addExcTV");
            this.b_addExcTV.Name = "b_addExcTV";
            this.b_addExcTV.Click += new System.EventHandler(this.b_addExcTV_Click);
            // 
            // b_removeExcTV
            // 
            this.b_removeExcTV.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_removeExcTV, "b_removeExcTV");
            this.b_removeExcTV.Name = "b_removeExcTV";
            this.b_removeExcTV.Click += new System.EventHandler(this.b_removeExcTV_Click);
            // 
            // rb_excCalendarID
            // 
            resources.ApplyResources(this.rb_excCalendarID, "rb_excCalendarID");
            this.rb_excCalendarID.ForeColor = System.Drawing.Color.Black;
            this.rb_excCalendarID.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_excCalendarID.Name = "rb_excCalendarID";
            this.rb_excCalendarID.CheckedChanged += new System.EventHandler(this.ExceptionTypeChanged);
            this.rb_excCalendarID.Validating += new System.ComponentModel.CancelEventHandler(this.rb_excCalendarID_Validating);
            this.rb_excCalendarID.Validated += new System.EventHandler(this.ExceptionTypeValidated);
            // 
            // p_excTimeValue
            // 
            this.p_excTimeValue.Controls.Add(this.nb_excTVValue);
            this.p_excTimeValue.Controls.Add(this.cb_excEndOfDay);
            this.p_excTimeValue.Controls.Add(this.label14);
            this.p_excTimeValue.Controls.Add(this.label15);
            this.p_excTimeValue.Controls.Add(this.l_excTVType);
            this.p_excTimeValue.Controls.Add(this.label21);
            this.p_excTimeValue.Controls.Add(this.label22);
            this.p_excTimeValue.Controls.Add(this.dtp_excTimeFrom);
            this.p_excTimeValue.Controls.Add(this.dtp_excTimeTo);
            resources.ApplyResources(this.p_excTimeValue, "p_excTimeValue");
            this.p_excTimeValue.Name = "p_excTimeValue";
            // 
            // nb_excTVValue
            // 
            this.nb_excTVValue.DecimalPlaces = 2;
            resources.ApplyResources(this.nb_excTVValue, "nb_excTVValue");
            this.nb_excTVValue.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_excTVValue.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nb_excTVValue.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.nb_excTVValue.Name = "nb_excTVValue";
            this.nb_excTVValue.ValueChanged += new System.EventHandler(this.ValueChangedExcTV);
            this.nb_excTVValue.Leave += new System.EventHandler(this.UpdateExcTVName);
            // 
            // cb_excEndOfDay
            // 
            resources.ApplyResources(this.cb_excEndOfDay, "cb_excEndOfDay");
            this.cb_excEndOfDay.Checked = true;
            this.cb_excEndOfDay.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_excEndOfDay.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_excEndOfDay.Name = "cb_excEndOfDay";
            this.cb_excEndOfDay.CheckedChanged += new System.EventHandler(this.cb_excEndOfDay_CheckedChanged);
            this.cb_excEndOfDay.Leave += new System.EventHandler(this.UpdateExcTVName);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.ForeColor = System.Drawing.Color.Black;
            this.label14.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label14.Name = "label14";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label15.Name = "label15";
            // 
            // l_excTVType
            // 
            resources.ApplyResources(this.l_excTVType, "l_excTVType");
            this.l_excTVType.ForeColor = System.Drawing.Color.Black;
            this.l_excTVType.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_excTVType.Name = "l_excTVType";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.ForeColor = System.Drawing.Color.Black;
            this.label21.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label21.Name = "label21";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.ForeColor = System.Drawing.Color.Black;
            this.label22.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label22.Name = "label22";
            // 
            // dtp_excTimeFrom
            // 
            resources.ApplyResources(this.dtp_excTimeFrom, "dtp_excTimeFrom");
            this.dtp_excTimeFrom.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtp_excTimeFrom.Name = "dtp_excTimeFrom";
            this.dtp_excTimeFrom.ShowUpDown = true;
            this.dtp_excTimeFrom.ValueChanged += new System.EventHandler(this.ValueChangedExcTV);
            this.dtp_excTimeFrom.Leave += new System.EventHandler(this.UpdateExcTVName);
            // 
            // dtp_excTimeTo
            // 
            resources.ApplyResources(this.dtp_excTimeTo, "dtp_excTimeTo");
            this.dtp_excTimeTo.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtp_excTimeTo.Name = "dtp_excTimeTo";
            this.dtp_excTimeTo.ShowUpDown = true;
            this.dtp_excTimeTo.ValueChanged += new System.EventHandler(this.ValueChangedExcTV);
            this.dtp_excTimeTo.Leave += new System.EventHandler(this.UpdateExcTVName);
            // 
            // p_calendarID
            // 
            this.p_calendarID.Controls.Add(this.cb_calendarID);
            this.p_calendarID.Controls.Add(this.label23);
            resources.ApplyResources(this.p_calendarID, "p_calendarID");
            this.p_calendarID.Name = "p_calendarID";
            // 
            // cb_calendarID
            // 
            this.cb_calendarID.BackColor = System.Drawing.Color.White;
            this.cb_calendarID.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_calendarID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_calendarID, "cb_calendarID");
            this.cb_calendarID.FormattingEnabled = true;
            this.cb_calendarID.GreyedBackColor = false;
            this.cb_calendarID.Highlighted = false;
            this.cb_calendarID.Name = "cb_calendarID";
            this.cb_calendarID.SelectedIndexChanged += new System.EventHandler(this.ValueChangedException);
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.ForeColor = System.Drawing.Color.Black;
            this.label23.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label23.Name = "label23";
            // 
            // cb_priority
            // 
            this.cb_priority.BackColor = System.Drawing.Color.White;
            this.cb_priority.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_priority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_priority, "cb_priority");
            this.cb_priority.FormattingEnabled = true;
            this.cb_priority.GreyedBackColor = false;
            this.cb_priority.Highlighted = false;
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
            this.cb_priority.SelectedIndexChanged += new System.EventHandler(this.ValueChangedException);
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.ForeColor = System.Drawing.Color.Black;
            this.label24.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label24.Name = "label24";
            // 
            // rb_excDateRange
            // 
            resources.ApplyResources(this.rb_excDateRange, "rb_excDateRange");
            this.rb_excDateRange.ForeColor = System.Drawing.Color.Black;
            this.rb_excDateRange.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_excDateRange.Name = "rb_excDateRange";
            this.rb_excDateRange.CheckedChanged += new System.EventHandler(this.ExceptionTypeChanged);
            this.rb_excDateRange.Validated += new System.EventHandler(this.ExceptionTypeValidated);
            // 
            // rb_excWeekNDay
            // 
            resources.ApplyResources(this.rb_excWeekNDay, "rb_excWeekNDay");
            this.rb_excWeekNDay.ForeColor = System.Drawing.Color.Black;
            this.rb_excWeekNDay.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_excWeekNDay.Name = "rb_excWeekNDay";
            this.rb_excWeekNDay.CheckedChanged += new System.EventHandler(this.ExceptionTypeChanged);
            this.rb_excWeekNDay.Validated += new System.EventHandler(this.ExceptionTypeValidated);
            // 
            // p_date
            // 
            this.p_date.Controls.Add(this.label25);
            this.p_date.Controls.Add(this.dtp_excDate);
            resources.ApplyResources(this.p_date, "p_date");
            this.p_date.Name = "p_date";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.ForeColor = System.Drawing.Color.Black;
            this.label25.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label25.Name = "label25";
            // 
            // dtp_excDate
            // 
            this.dtp_excDate.AllowCheckboxes = true;
            resources.ApplyResources(this.dtp_excDate, "dtp_excDate");
            this.dtp_excDate.HeaderColor = System.Drawing.Color.Empty;
            this.dtp_excDate.Name = "dtp_excDate";
            this.dtp_excDate.ReadOnly = true;
            this.dtp_excDate.TextChanged += new System.EventHandler(this.ValueChangedException);
            // 
            // rb_excDate
            // 
            resources.ApplyResources(this.rb_excDate, "rb_excDate");
            this.rb_excDate.ForeColor = System.Drawing.Color.Black;
            this.rb_excDate.JalvirixStyle = JalvirixRadioButtonStyle.OEM;
            this.rb_excDate.Name = "rb_excDate";
            this.rb_excDate.CheckedChanged += new System.EventHandler(this.ExceptionTypeChanged);
            this.rb_excDate.Validated += new System.EventHandler(this.ExceptionTypeValidated);
            // 
            // p_dateRange
            // 
            this.p_dateRange.Controls.Add(this.dtp_rangeTo);
            this.p_dateRange.Controls.Add(this.dtp_rangeFrom);
            this.p_dateRange.Controls.Add(this.label26);
            this.p_dateRange.Controls.Add(this.label27);
            resources.ApplyResources(this.p_dateRange, "p_dateRange");
            this.p_dateRange.Name = "p_dateRange";
            // 
            // dtp_rangeTo
            // 
            this.dtp_rangeTo.AllowCheckboxes = false;
            this.dtp_rangeTo.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.dtp_rangeTo, "dtp_rangeTo");
            this.dtp_rangeTo.HeaderColor = System.Drawing.Color.Empty;
            this.dtp_rangeTo.Name = "dtp_rangeTo";
            this.dtp_rangeTo.TextChanged += new System.EventHandler(this.ValueChangedException);
            // 
            // dtp_rangeFrom
            // 
            this.dtp_rangeFrom.AllowCheckboxes = false;
            this.dtp_rangeFrom.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.dtp_rangeFrom, "dtp_rangeFrom");
            this.dtp_rangeFrom.HeaderColor = System.Drawing.Color.Empty;
            this.dtp_rangeFrom.Name = "dtp_rangeFrom";
            this.dtp_rangeFrom.TextChanged += new System.EventHandler(this.ValueChangedException);
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.ForeColor = System.Drawing.Color.Black;
            this.label26.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label26.Name = "label26";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.ForeColor = System.Drawing.Color.Black;
            this.label27.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label27.Name = "label27";
            // 
            // p_weekNDays
            // 
            this.p_weekNDays.Controls.Add(this.label28);
            this.p_weekNDays.Controls.Add(this.label29);
            this.p_weekNDays.Controls.Add(this.cb_weekDay);
            this.p_weekNDays.Controls.Add(this.cb_week);
            this.p_weekNDays.Controls.Add(this.cb_month);
            this.p_weekNDays.Controls.Add(this.label30);
            resources.ApplyResources(this.p_weekNDays, "p_weekNDays");
            this.p_weekNDays.Name = "p_weekNDays";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.ForeColor = System.Drawing.Color.Black;
            this.label28.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label28.Name = "label28";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.ForeColor = System.Drawing.Color.Black;
            this.label29.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label29.Name = "label29";
            // 
            // cb_weekDay
            // 
            this.cb_weekDay.BackColor = System.Drawing.Color.White;
            this.cb_weekDay.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_weekDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_weekDay, "cb_weekDay");
            this.cb_weekDay.FormattingEnabled = true;
            this.cb_weekDay.GreyedBackColor = false;
            this.cb_weekDay.Highlighted = false;
            this.cb_weekDay.Name = "cb_weekDay";
            this.cb_weekDay.SelectedIndexChanged += new System.EventHandler(this.ValueChangedException);
            // 
            // cb_week
            // 
            this.cb_week.BackColor = System.Drawing.Color.White;
            this.cb_week.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_week.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_week, "cb_week");
            this.cb_week.FormattingEnabled = true;
            this.cb_week.GreyedBackColor = false;
            this.cb_week.Highlighted = false;
            this.cb_week.Items.AddRange(new object[] {
            resources.GetString("cb_week.Items"),
            resources.GetString("cb_week.Items1"),
            resources.GetString("cb_week.Items2"),
            resources.GetString("cb_week.Items3"),
            resources.GetString("cb_week.Items4"),
            resources.GetString("cb_week.Items5")});
            this.cb_week.Name = "cb_week";
            this.cb_week.SelectedIndexChanged += new System.EventHandler(this.ValueChangedException);
            // 
            // cb_month
            // 
            this.cb_month.BackColor = System.Drawing.Color.White;
            this.cb_month.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_month.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_month, "cb_month");
            this.cb_month.FormattingEnabled = true;
            this.cb_month.GreyedBackColor = false;
            this.cb_month.Highlighted = false;
            this.cb_month.Name = "cb_month";
            this.cb_month.SelectedIndexChanged += new System.EventHandler(this.ValueChangedException);
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.ForeColor = System.Drawing.Color.Black;
            this.label30.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label30.Name = "label30";
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.ForeColor = System.Drawing.Color.Black;
            this.label31.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label31.Name = "label31";
            // 
            // b_removeException
            // 
            this.b_removeException.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_removeException, "b_removeException");
            this.b_removeException.Name = "b_removeException";
            this.b_removeException.Click += new System.EventHandler(this.b_removeException_Click_1);
            // 
            // b_addException
            // 
            this.b_addException.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_addException, "b_addException");
            this.b_addException.Name = "b_addException";
            this.b_addException.Click += new System.EventHandler(this.b_addException_Click_1);
            // 
            // lb_exceptions
            // 
            resources.ApplyResources(this.lb_exceptions, "lb_exceptions");
            this.lb_exceptions.FormattingEnabled = true;
            this.lb_exceptions.Name = "lb_exceptions";
            this.lb_exceptions.SelectedIndexChanged += new System.EventHandler(this.lb_exceptions_SelectedIndexChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.p_weekScheduler);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // p_weekScheduler
            // 
            resources.ApplyResources(this.p_weekScheduler, "p_weekScheduler");
            this.p_weekScheduler.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.p_weekScheduler.Controls.Add(this.mps_loading);
            this.p_weekScheduler.Controls.Add(this.monthView1);
            this.p_weekScheduler.Controls.Add(this.cal_weekSchedule);
            this.p_weekScheduler.Name = "p_weekScheduler";
            // 
            // mps_loading
            // 
            resources.ApplyResources(this.mps_loading, "mps_loading");
            this.mps_loading.Maximum = 100;
            this.mps_loading.Name = "mps_loading";
            this.mps_loading.UseSelectable = true;
            this.mps_loading.Value = 50;
            // 
            // monthView1
            // 
            resources.ApplyResources(this.monthView1, "monthView1");
            this.monthView1.ArrowsColor = System.Drawing.SystemColors.Window;
            this.monthView1.ArrowsSelectedColor = System.Drawing.Color.Gold;
            this.monthView1.DayBackgroundColor = System.Drawing.Color.Empty;
            this.monthView1.DayGrayedText = System.Drawing.SystemColors.GrayText;
            this.monthView1.DaySelectedBackgroundColor = System.Drawing.SystemColors.Highlight;
            this.monthView1.DaySelectedColor = System.Drawing.SystemColors.WindowText;
            this.monthView1.DaySelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.monthView1.ItemPadding = new System.Windows.Forms.Padding(2);
            this.monthView1.MonthTitleColor = System.Drawing.SystemColors.ActiveCaption;
            this.monthView1.MonthTitleColorInactive = System.Drawing.SystemColors.InactiveCaption;
            this.monthView1.MonthTitleTextColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.monthView1.MonthTitleTextColorInactive = System.Drawing.SystemColors.InactiveCaptionText;
            this.monthView1.Name = "monthView1";
            this.monthView1.SelectionMode = System.Windows.Forms.Calendar.MonthView.MonthViewSelection.Week;
            this.monthView1.TodayBorderColor = System.Drawing.Color.Maroon;
            this.monthView1.SelectionChanged += new System.EventHandler(this.monthView1_SelectionChanged);
            this.monthView1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.monthView1_Scroll);
            this.monthView1.Paint += new System.Windows.Forms.PaintEventHandler(this.monthView1_Paint);
            // 
            // cal_weekSchedule
            // 
            this.cal_weekSchedule.AllowItemEdit = false;
            this.cal_weekSchedule.AllowItemResize = false;
            this.cal_weekSchedule.AllowNew = false;
            resources.ApplyResources(this.cal_weekSchedule, "cal_weekSchedule");
            this.cal_weekSchedule.ContextMenuStrip = this.cm_scheduler;
            this.cal_weekSchedule.FirstDayOfWeek = System.DayOfWeek.Monday;
            calendarHighlightRange1.DayOfWeek = System.DayOfWeek.Monday;
            calendarHighlightRange1.EndTime = System.TimeSpan.Parse("17:00:00");
            calendarHighlightRange1.StartTime = System.TimeSpan.Parse("08:00:00");
            calendarHighlightRange2.DayOfWeek = System.DayOfWeek.Tuesday;
            calendarHighlightRange2.EndTime = System.TimeSpan.Parse("17:00:00");
            calendarHighlightRange2.StartTime = System.TimeSpan.Parse("08:00:00");
            calendarHighlightRange3.DayOfWeek = System.DayOfWeek.Wednesday;
            calendarHighlightRange3.EndTime = System.TimeSpan.Parse("17:00:00");
            calendarHighlightRange3.StartTime = System.TimeSpan.Parse("08:00:00");
            calendarHighlightRange4.DayOfWeek = System.DayOfWeek.Thursday;
            calendarHighlightRange4.EndTime = System.TimeSpan.Parse("17:00:00");
            calendarHighlightRange4.StartTime = System.TimeSpan.Parse("08:00:00");
            calendarHighlightRange5.DayOfWeek = System.DayOfWeek.Friday;
            calendarHighlightRange5.EndTime = System.TimeSpan.Parse("17:00:00");
            calendarHighlightRange5.StartTime = System.TimeSpan.Parse("08:00:00");
            this.cal_weekSchedule.HighlightRanges = new System.Windows.Forms.Calendar.CalendarHighlightRange[] {
            calendarHighlightRange1,
            calendarHighlightRange2,
            calendarHighlightRange3,
            calendarHighlightRange4,
            calendarHighlightRange5};
            this.cal_weekSchedule.Name = "cal_weekSchedule";
            this.cal_weekSchedule.LoadItems += new System.Windows.Forms.Calendar.Calendar.CalendarLoadEventHandler(this.cal_weekScheduler_LoadItems);
            this.cal_weekSchedule.DayHeaderClick += new System.Windows.Forms.Calendar.Calendar.CalendarDayEventHandler(this.calendar1_DayHeaderClick);
            this.cal_weekSchedule.ItemCreated += new System.Windows.Forms.Calendar.Calendar.CalendarItemCancelEventHandler(this.cal_weekScheduler_ItemCreated);
            this.cal_weekSchedule.ItemDeleted += new System.Windows.Forms.Calendar.Calendar.CalendarItemEventHandler(this.cal_weekScheduler_ItemDeleted);
            this.cal_weekSchedule.ItemDatesChanged += new System.Windows.Forms.Calendar.Calendar.CalendarItemEventHandler(this.cal_weekScheduler_ItemDatesChanged);
            this.cal_weekSchedule.ItemDoubleClick += new System.Windows.Forms.Calendar.Calendar.CalendarItemEventHandler(this.cal_weekScheduler_ItemDoubleClick);
            this.cal_weekSchedule.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cal_weekScheduler_KeyDown);
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // b_removeScheduler
            // 
            this.b_removeScheduler.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_removeScheduler, "b_removeScheduler");
            this.b_removeScheduler.Name = "b_removeScheduler";
            this.b_removeScheduler.Click += new System.EventHandler(this.b_removeScheduler_Click);
            // 
            // b_addScheduler
            // 
            this.b_addScheduler.JalvirixStyle = JalvirixButtonStyle.OEM;
            resources.ApplyResources(this.b_addScheduler, "b_addScheduler");
            this.b_addScheduler.Name = "b_addScheduler";
            this.b_addScheduler.Click += new System.EventHandler(this.b_addScheduler_Click);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            // 
            // lb_schedulers
            // 
            resources.ApplyResources(this.lb_schedulers, "lb_schedulers");
            this.lb_schedulers.FormattingEnabled = true;
            this.lb_schedulers.Name = "lb_schedulers";
            this.lb_schedulers.SelectedIndexChanged += new System.EventHandler(this.lb_schedulers_SelectedIndexChanged);
            // 
            // p_schedulersEmpty
            // 
            this.p_schedulersEmpty.BorderColor = System.Drawing.Color.Transparent;
            this.p_schedulersEmpty.Controls.Add(this.label35);
            resources.ApplyResources(this.p_schedulersEmpty, "p_schedulersEmpty");
            this.p_schedulersEmpty.Name = "p_schedulersEmpty";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.ForeColor = System.Drawing.Color.Black;
            this.label35.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label35.Name = "label35";
            // 
            // frmSchedulers
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.p_main);
            this.KeyPreview = true;
            this.Name = "frmSchedulers";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmSchedulers_Load);
            this.cm_scheduler.ResumeLayout(false);
            this.p_main.ResumeLayout(false);
            this.p_main.PerformLayout();
            this.tc_scheduler.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_schInstance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_schedPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_defValue)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_BACObjects)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.p_weekSchedTimeValue.ResumeLayout(false);
            this.p_weekSchedTimeValue.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_weekTVValue)).EndInit();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.p_exception.ResumeLayout(false);
            this.p_exception.PerformLayout();
            this.p_excTimeValue.ResumeLayout(false);
            this.p_excTimeValue.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_excTVValue)).EndInit();
            this.p_calendarID.ResumeLayout(false);
            this.p_calendarID.PerformLayout();
            this.p_date.ResumeLayout(false);
            this.p_date.PerformLayout();
            this.p_dateRange.ResumeLayout(false);
            this.p_dateRange.PerformLayout();
            this.p_weekNDays.ResumeLayout(false);
            this.p_weekNDays.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.p_weekScheduler.ResumeLayout(false);
            this.p_schedulersEmpty.ResumeLayout(false);
            this.p_schedulersEmpty.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion DESIGNER
    }
}
