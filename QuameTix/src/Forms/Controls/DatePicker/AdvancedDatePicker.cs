/*
 * Provides a text box that holds a recurring date pattern as day/month/year/weekday text and edits
 * it through a frmDatePicker popup opened from a button docked at its right. btn_Click splits the
 * text on '/' and turns each part into the popup's modes, enable flags and starting date, then
 * shows the popup under the box. OnPopupClosed rebuilds the text in the same format, so it parses
 * again on the next click. Any part may be a number or '*'; the day may also be 'Last Day' and the
 * month 'Odd' or 'Even'.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.ConstrainedExecution;
using QuameTix.Forms.Controls;

namespace QuameTix.Forms.Controls.DatePicker
{
    /// <summary>
    /// Cancel starts false and can be set by whoever receives these arguments.
    /// </summary>
    public class PopupCancelEventArgs : EventArgs
    {
        private bool cancel;
        private Point location;
        private Form popup;

        public PopupCancelEventArgs(Form popup, Point location)
        {
            this.popup = popup;
            this.location = location;
            this.cancel = false;
        }

        public Form Popup
        {
            get { return popup; }
        }

        public Point CursorLocation
        {
            get { return location; }

        }

        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }
    }


    public class PopupClosedEventArgs : EventArgs
    {
        private Form popup;
        
        public Form Popup
        {
            get { return popup; }
        }

        public PopupClosedEventArgs(Form popup)
        {
            this.popup = popup;
        }
    }

    public class AdvancedDatePicker : System.Windows.Forms.TextBox
    {
        private PopupWindowHelper popupHelper;
        private DateTimePicker dtp;

        private Color _headerColor;
        [Description("Color of the DatePicker header")]
        [Browsable(true)]
        [Category("DatePicker")]
        public Color HeaderColor
        {
            get { return this._headerColor; }
            set { this._headerColor = value; }
        }

        private bool _allowCheckboxes;
        [Description("Determines if user can select checkboxes on the picker")]
        [Browsable(true)]
        [Category("DatePicker")]
        public bool AllowCheckboxes
        {
            get { return _allowCheckboxes; }
            set { _allowCheckboxes = value; }
        }

        public AdvancedDatePicker() : base()
        {
            this.popupHelper = new PopupWindowHelper();
            this.dtp = new DateTimePicker();

            Button b = new Button();
            // Docked right inside the text box, the 28-pixel button covers the right end of its
            // client area.
            b.Dock = DockStyle.Right;
            b.Image = Resources.datePicker;
            b.Width = 28;
            this.Controls.Add(b);

            b.Click += new EventHandler(btn_Click);
        }

        private void btn_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;

            Form parentForm = this.FindForm();

            // HeaderColor and AllowCheckboxes are read on every click, so a change shows in the
            // next popup.
            frmDatePicker p = new frmDatePicker(this.HeaderColor, this.AllowCheckboxes);
            p.FormClosed += new FormClosedEventHandler(OnPopupClosed);

            // An empty box, as before any date is set, opens on today's date.
            string text = this.Text.Length > 0 ? this.Text : DateTime.Now.ToString("d/M/yyyy/", System.Globalization.CultureInfo.InvariantCulture);
            // OnPopupClosed later reads a plain day, month and year from this calendar's value.
            p.cmb_Cal = new DateTimePicker();
            p.cmb_Cal.Value = ParseDateTimeFromAdvancedText(text);

            // At least four parts are needed; the default text for an empty box ends with '/', so
            // its fourth part is empty, and only '*' there disables the weekday.
            string[] a = text.Split('/');

            p.DaysMode = DaysSelectionMode.DEFAULT;
            p.MonthsMode = MonthsSelectionMode.DEFAULT;

            switch (a[0])
            {
                case "*":
                    p.DaysEnabled = false;
                    break;
                case "Last Day":
                    p.DaysMode = DaysSelectionMode.LAST_DAY;
                    break;
                default:
                    // Any other day or month text must be an integer, or Convert.ToInt32 throws
                    // FormatException.
                    p.Day = Convert.ToInt32(a[0]);
                    break;
            }

            switch (a[1])
            {
                case "*":
                    p.MonthsEnabled = false;
                    break;
                case "Odd":
                    p.MonthsMode = MonthsSelectionMode.ODD;
                    break;
                case "Even":
                    p.MonthsMode = MonthsSelectionMode.EVEN;
                    break;
                default:
                    p.Month = Convert.ToInt32(a[1]);
                    break;
            }

            if (a[2] == "*")
            {
                p.YearsEnabled = false;
            }
            else
            {
                p.Year = Convert.ToInt32(a[2]);
            }
            if (a[3] == "*")
            {
                p.WeekDayEnabled = false;
            }
            
            //Create DateTime to show in frmx
            p.CurrentDate = DateTime.Now;
            // A zero component leaves today's value in place; year, month and day are applied in
            // that order, each on the result of the previous step, and the month step already
            // takes the stored day when one is set. A day past the end of its month becomes its
            // last day.
            if (p.Year != 0)
            {
                // The clamp matters when today is day 29 of month 2 and the stored year is not a
                // leap year.
                p.CurrentDate = new DateTime(p.Year, p.CurrentDate.Month, Math.Min(p.CurrentDate.Day, DateTime.DaysInMonth(p.Year, p.CurrentDate.Month)));
            }
            if (p.Month != 0)
            {
                // With day 31, month 2 and year '*' in a non-leap year, this step gives day 28 of
                // month 2 and the day step keeps 28.
                p.CurrentDate = new DateTime(p.CurrentDate.Year, p.Month, Math.Min(p.Day != 0 ? p.Day : p.CurrentDate.Day, DateTime.DaysInMonth(p.CurrentDate.Year, p.Month)));
            }
            if (p.Day != 0)
            {
                p.CurrentDate = new DateTime(p.CurrentDate.Year, p.CurrentDate.Month, Math.Min(p.Day, DateTime.DaysInMonth(p.CurrentDate.Year, p.CurrentDate.Month)));
            }

            // The button is docked right, so btn.Left + btn.Width equals the client width, and
            // subtracting Width leaves about minus the border width; the popup opens near the
            // box's outer left edge, just below the button.
            Point location = this.PointToScreen(new Point(btn.Left - this.Width + btn.Width, btn.Bottom));

            this.popupHelper.ShowPopup(parentForm, p, location);
        }

        /// <summary>
        /// Non-numeric parts such as "*", "Last Day" or "Odd" take today's day, month or year; a
        /// day past the end of the month, such as day 31 with month 4, becomes its last day.
        /// </summary>
        private DateTime ParseDateTimeFromAdvancedText(string text)
        {
            string[] a = text.Split('/');

            int day;
            if (!int.TryParse(a[0], out day))
            {
                day = DateTime.Now.Day;
            }

            int month;
            if (!int.TryParse(a[1], out month))
            {
                month = DateTime.Now.Month;
            }

            int year;
            if (!int.TryParse(a[2], out year))
            {
                year = DateTime.Now.Year;
            }
            // Needs at least three parts, a month from 1 to 12 and a day of at least 1; a month of
            // 13 makes DaysInMonth throw ArgumentOutOfRangeException, and day 0 makes the DateTime
            // constructor throw.
            return new DateTime(year, month, Math.Min(day, DateTime.DaysInMonth(year, month)));
        }

        private void OnPopupClosed(object sender, EventArgs e)
        {
            // Only btn_Click subscribes this handler, and only on frmDatePicker instances, so the
            // cast holds.
            frmDatePicker p = (frmDatePicker)sender;
            if (p.SaveChanges)
            {
                p.SaveChanges = false;
                this.Text = "";

                if (!p.DaysEnabled)
                {
                    this.Text = this.Text + "*/";
                }
                else
                {
                    if (p.DaysMode == DaysSelectionMode.LAST_DAY)
                    {
                        this.Text = this.Text + "Last Day/";
                    }
                    else
                    {
                        // A plain day or month comes from the calendar value, not from p.Day or
                        // p.Month.
                        this.Text = this.Text + p.cmb_Cal.Value.Day + "/";
                    }
                }

                if (!p.MonthsEnabled)
                {
                    this.Text = this.Text + "*/";
                }
                else
                {
                    if (p.MonthsMode == MonthsSelectionMode.ODD)
                    {
                        this.Text = this.Text + "Odd/";
                    }
                    else if (p.MonthsMode == MonthsSelectionMode.EVEN)
                    {
                        this.Text = this.Text + "Even/";
                    }
                    else
                    {
                        this.Text = this.Text + p.cmb_Cal.Value.Month + "/";
                    }
                }
 

                if (!p.YearsEnabled)
                {
                    this.Text = this.Text + "*/";
                }
                else
                {
                    this.Text = this.Text + p.cmb_Cal.Value.Year + "/";
                }

                if (!p.WeekDayEnabled)
                {
                    this.Text = this.Text + "*";
                }
                else
                {
                    // The weekday part is the text shown in cmb_weekDays, with no closing '/';
                    // btn_Click only tests it for '*'.
                    this.Text = this.Text + p.cmb_weekDays.Text;
                }
            }
        }
    }
}
