/*
 * Draws a grid of month calendars that fills the control and keeps a date-only selection range.
 * UpdateMonths lays out as many months as fit, one month per cell from left to right and top to
 * bottom, starting at ViewStart; it reruns on size, font, first-day and view changes. A left press
 * goes first to the two arrows, which move ViewStart by a month, and otherwise to GetDayAt.
 * SelectFrom turns the pressed day into a range according to SelectionMode, and SetSelection
 * orders it, stores it and raises SelectionChanged. Dragging widens the range from the pressed day
 * only in Manual mode.
 */
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace System.Windows.Forms.Calendar
{
	using Point = System.Drawing.Point;
	using Size = System.Drawing.Size;

	/// <summary>
	/// A grid of month calendars. Clicking a day selects it, its week, its work week or its month
	/// according to SelectionMode; the arrows in the titles move the months shown.
	/// </summary>
	public class MonthView : Control
	{
		/// <summary>
		/// What a click on a day selects
		/// </summary>
		public enum MonthViewSelection
		{
			/// <summary>
			/// The days dragged over
			/// </summary>
			Manual,
			/// <summary>
			/// The day clicked
			/// </summary>
			Day,
			/// <summary>
			/// Monday to Friday of the week clicked
			/// </summary>
			WorkWeek,
			/// <summary>
			/// The seven days of the week clicked
			/// </summary>
			Week,
			/// <summary>
			/// The month clicked
			/// </summary>
			Month
		}

		/// <summary>
		/// Side in pixels of the square box that each arrow triangle fills.
		/// </summary>
		private const int ARROW_SIZE = 8;

		/// <summary>
		/// Always the first day of a month, because the constructor and the ViewStart setter both
		/// build it with day 1.
		/// </summary>
		private DateTime _viewStart;
		/// <summary>
		/// Together with _selectionEnd this holds a date-only range; SetSelection keeps start on or
		/// before end.
		/// </summary>
		private DateTime _selectionStart;
		private DateTime _selectionEnd;
		private MonthViewSelection _selectionMode = MonthViewSelection.Manual;
		private DayOfWeek _firstDayOfWeek;
		/// <summary>
		/// Starts empty, so readers never see null; UpdateMonths always replaces it with at least
		/// one month.
		/// </summary>
		private MonthViewMonth[] _months = new MonthViewMonth[0];
		/// <summary>
		/// Holds the pressed day from a left press on a day until the next mouse up; only
		/// Manual-mode drags read it.
		/// </summary>
		private DateTime? _dragAnchor;
		/// <summary>
		/// -1 while the pointer is over the previous arrow, 1 over the next arrow, and 0 otherwise;
		/// the hot arrow is drawn in ArrowsSelectedColor.
		/// </summary>
		private int _hotArrow;

		/// <summary>
		/// Raised when the selected days change
		/// </summary>
		public event EventHandler SelectionChanged;

		/// <summary>
		/// Raised when the arrows move the months shown
		/// </summary>
		public event ScrollEventHandler Scroll;

		public MonthView()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw, true);
			BackColor = SystemColors.Window;
			_firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			ArrowsColor = SystemColors.Window;
			ArrowsSelectedColor = Color.Gold;
			// Empty means unselected day cells get no fill, because OnPaint checks IsEmpty.
			DayBackgroundColor = Color.Empty;
			DayGrayedText = SystemColors.GrayText;
			DaySelectedBackgroundColor = SystemColors.Highlight;
			DaySelectedColor = SystemColors.WindowText;
			DaySelectedTextColor = SystemColors.HighlightText;
			ItemPadding = new Padding(2);
			MonthTitleColor = SystemColors.ActiveCaption;
			MonthTitleColorInactive = SystemColors.InactiveCaption;
			MonthTitleTextColor = SystemColors.ActiveCaptionText;
			MonthTitleTextColorInactive = SystemColors.InactiveCaptionText;
			TodayBorderColor = Color.Maroon;
			_viewStart = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
			_selectionStart = DateTime.Today;
			_selectionEnd = DateTime.Today;
			// Builds the first layout from the current font and client size.
			UpdateMonths();
		}

		#region Properties

		public Color ArrowsColor { get; set; }
		public Color ArrowsSelectedColor { get; set; }
		public Color DayBackgroundColor { get; set; }
		public Color DayGrayedText { get; set; }
		public Color DaySelectedBackgroundColor { get; set; }
		public Color DaySelectedColor { get; set; }
		public Color DaySelectedTextColor { get; set; }
		public Padding ItemPadding { get; set; }
		public Color MonthTitleColor { get; set; }
		public Color MonthTitleColorInactive { get; set; }
		public Color MonthTitleTextColor { get; set; }
		public Color MonthTitleTextColorInactive { get; set; }
		public Color TodayBorderColor { get; set; }

		/// <summary>
		/// Gets or sets what a click selects. Setting it reapplies the mode to the current
		/// selection start.
		/// </summary>
		[DefaultValue(MonthViewSelection.Manual)]
		public MonthViewSelection SelectionMode
		{
			get { return _selectionMode; }
			set
			{
				_selectionMode = value;
				// Reapplies the mode to the start day. For example, switching to Month with the
				// range starting on 14 March selects 1 to 31 March, and switching to Manual
				// collapses the range to that single day.
				SelectFrom(_selectionStart, _selectionStart);
			}
		}

		public DayOfWeek FirstDayOfWeek
		{
			get { return _firstDayOfWeek; }
			set
			{
				_firstDayOfWeek = value;
				// Rebuilds the months, each of which is constructed with this control, then
				// reapplies the selection so Week mode follows the new week start.
				UpdateMonths();
				SelectFrom(_selectionStart, _selectionStart);
			}
		}

		/// <summary>
		/// Gets or sets the first month shown
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime ViewStart
		{
			get { return _viewStart; }
			set
			{
				// Drops the day, so 17 May becomes 1 May; each month in the grid then steps from
				// that first day.
				_viewStart = new DateTime(value.Year, value.Month, 1);
				UpdateMonths();
				Invalidate();
			}
		}

		/// <summary>
		/// Gets the last day shown
		/// </summary>
		[Browsable(false)]
		public DateTime ViewEnd
		{
			// Adds one month to the last month's first day and steps back one day, so a last month
			// starting on 1 June gives 30 June.
			get { return _months.Length == 0 ? _viewStart : _months[_months.Length - 1].Date.AddMonths(1).AddDays(-1); }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime SelectionStart
		{
			get { return _selectionStart; }
			// SetSelection orders the pair, so a start set after the current end swaps them
			// instead of failing.
			set { SetSelection(value, _selectionEnd); }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime SelectionEnd
		{
			get { return _selectionEnd; }
			set { SetSelection(_selectionStart, value); }
		}

		/// <summary>
		/// Gets the months shown, in the order they are drawn
		/// </summary>
		[Browsable(false)]
		public MonthViewMonth[] Months
		{
			get { return _months; }
		}

		private int DayWidth
		{
			// Fits a two-digit day number plus padding. The text is measured again on every read.
			get { return TextRenderer.MeasureText("00", Font).Width + ItemPadding.Horizontal + 6; }
		}

		private int DayHeight
		{
			get { return Font.Height + ItemPadding.Vertical + 2; }
		}

		private int TitleHeight
		{
			get { return Font.Height + 8; }
		}

		private Size MonthSize
		{
			// Seven columns. The height is the title plus one row of weekday names plus six week
			// rows, which is enough for any month.
			get { return new Size(DayWidth * 7, TitleHeight + DayHeight * 7); }
		}

		#endregion

		#region Selection

		private void SetSelection(DateTime start, DateTime end)
		{
			// Compares dates only, so any time of day is dropped and a reversed pair is swapped.
			DateTime first = start.Date <= end.Date ? start.Date : end.Date;
			DateTime last = start.Date <= end.Date ? end.Date : start.Date;
			// An unchanged range causes no repaint and no event.
			if (first == _selectionStart && last == _selectionEnd)
			{
				return;
			}
			_selectionStart = first;
			_selectionEnd = last;
			Invalidate();
			OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Selects what the mode gives for a click on day (or a drag from anchor to day in Manual
		/// mode)
		/// </summary>
		private void SelectFrom(DateTime anchor, DateTime day)
		{
			DateTime date = day.Date;
			// Counts days back to the configured first day. The +7 keeps C#'s % from going
			// negative. With Monday first, a Sunday gives (0 - 1 + 7) % 7 = 6, so the week starts
			// six days earlier.
			int offset = ((int)date.DayOfWeek - (int)_firstDayOfWeek + 7) % 7;
			DateTime weekStart = date.AddDays(-offset);
			switch (_selectionMode)
			{
				case MonthViewSelection.Day:
					SetSelection(date, date);
					break;
				case MonthViewSelection.Week:
					SetSelection(weekStart, weekStart.AddDays(6));
					break;
				case MonthViewSelection.WorkWeek:
					// Ignores _firstDayOfWeek and always selects Monday to Friday. A Sunday gives
					// (0 - 1 + 7) % 7 = 6, which picks the Monday before it.
					int toMonday = ((int)date.DayOfWeek - (int)DayOfWeek.Monday + 7) % 7;
					DateTime monday = date.AddDays(-toMonday);
					SetSelection(monday, monday.AddDays(4));
					break;
				case MonthViewSelection.Month:
					DateTime firstOfMonth = new DateTime(date.Year, date.Month, 1);
					// The first of the next month minus one day gives the month's last day, for
					// example 28 or 29 for February.
					SetSelection(firstOfMonth, firstOfMonth.AddMonths(1).AddDays(-1));
					break;
				default:
					// Manual range from the anchor to the day; a plain click passes the same day
					// twice and selects one day.
					SetSelection(anchor, date);
					break;
			}
		}

		protected virtual void OnSelectionChanged(EventArgs e)
		{
			SelectionChanged?.Invoke(this, e);
		}

		protected virtual void OnScroll(ScrollEventArgs e)
		{
			Scroll?.Invoke(this, e);
		}

		#endregion

		#region Layout

		private void UpdateMonths()
		{
			Size monthSize = MonthSize;
			// Counts the whole month widths that fit, with at least one. For example, a width of
			// 500 and a month width of 196 give 2 columns. The inner Max avoids dividing by zero.
			int columns = Math.Max(1, ClientSize.Width / Math.Max(1, monthSize.Width));
			int rows = Math.Max(1, ClientSize.Height / Math.Max(1, monthSize.Height));
			// Centres the grid horizontally, for example (500 - 2 * 196) / 2 = 54. It is 0 when
			// one month is wider than the control.
			int left = Math.Max(0, (ClientSize.Width - columns * monthSize.Width) / 2);
			MonthViewMonth[] months = new MonthViewMonth[columns * rows];
			for (int i = 0; i < months.Length; i++)
			{
				int x = left + (i % columns) * monthSize.Width;
				int y = (i / columns) * monthSize.Height;
				Rectangle bounds = new Rectangle(x, y, monthSize.Width, monthSize.Height);
				Rectangle title = new Rectangle(x, y, monthSize.Width, TitleHeight);
				// Cell i shows _viewStart plus i months, row by row. A 2x2 grid from 1 March shows
				// March and April on top and May and June below. The last argument is the top of
				// the first day row, below the title and the weekday names.
				months[i] = new MonthViewMonth(this, _viewStart.AddMonths(i), bounds, title, DayWidth, DayHeight, y + TitleHeight + DayHeight);
			}
			// Replaces the whole array, so an array read earlier from Months no longer matches the
			// layout.
			_months = months;
		}

		private Rectangle PreviousArrowBounds
		{
			get
			{
				if (_months.Length == 0) return Rectangle.Empty;
				Rectangle title = _months[0].TitleBounds;
				// Places the arrow in the first month's title, 4 px from its left edge and centred
				// vertically.
				return new Rectangle(title.X + 4, title.Y + (title.Height - ARROW_SIZE) / 2, ARROW_SIZE, ARROW_SIZE);
			}
		}

		private Rectangle NextArrowBounds
		{
			get
			{
				if (_months.Length == 0) return Rectangle.Empty;
				// Picks the last month whose top matches the first month's top, which is the
				// rightmost month of the top row; _months[0] always matches, so Last never fails.
				MonthViewMonth topRight = _months.Where(m => m.Bounds.Y == _months[0].Bounds.Y).Last();
				Rectangle title = topRight.TitleBounds;
				return new Rectangle(title.Right - 4 - ARROW_SIZE, title.Y + (title.Height - ARROW_SIZE) / 2, ARROW_SIZE, ARROW_SIZE);
			}
		}

		private MonthViewDay GetDayAt(Point point)
		{
			foreach (MonthViewMonth month in _months)
			{
				// Skips months that do not contain the point before testing their days.
				if (!month.Bounds.Contains(point))
				{
					continue;
				}
				foreach (MonthViewDay day in month.Days)
				{
					if (day.Bounds.Contains(point))
					{
						return day;
					}
				}
			}
			// Null for titles, weekday names and space outside all months.
			return null;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// Recomputes columns and rows; the ResizeRedraw style repaints.
			UpdateMonths();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			// The font sets every cell size, so the grid is laid out again.
			UpdateMonths();
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;

			foreach (MonthViewMonth month in _months)
			{
				// A title is active when one of its non-grayed days is selected.
				bool active = month.Days.Any(d => !d.Grayed && d.Selected);
				using (SolidBrush titleBrush = new SolidBrush(active ? MonthTitleColor : MonthTitleColorInactive))
				{
					g.FillRectangle(titleBrush, month.TitleBounds);
				}
				TextRenderer.DrawText(g, format.GetMonthName(month.Date.Month) + " " + month.Date.Year, Font, month.TitleBounds,
					active ? MonthTitleTextColor : MonthTitleTextColorInactive, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

				for (int i = 0; i < 7; i++)
				{
					// Wraps from the first day, so with Monday (1) the seventh header is (1 + 6) %
					// 7 = 0, Sunday.
					DayOfWeek dayOfWeek = (DayOfWeek)(((int)_firstDayOfWeek + i) % 7);
					Rectangle nameBounds = new Rectangle(month.Bounds.X + i * DayWidth, month.TitleBounds.Bottom, DayWidth, DayHeight);
					TextRenderer.DrawText(g, format.GetShortestDayName(dayOfWeek), Font, nameBounds, ForeColor,
						TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
				}

				foreach (MonthViewDay day in month.Days)
				{
					// Shrinks the cell by 1 px per side, leaving a gap between cells.
					Rectangle cell = Rectangle.Inflate(day.Bounds, -1, -1);
					Color textColor = day.Grayed ? DayGrayedText : ForeColor;
					// Grayed days are never shown selected, even inside the range.
					if (day.Selected && !day.Grayed)
					{
						using (SolidBrush selected = new SolidBrush(DaySelectedBackgroundColor))
						{
							g.FillRectangle(selected, cell);
						}
						textColor = DaySelectedTextColor;
					}
					else if (!DayBackgroundColor.IsEmpty)
					{
						using (SolidBrush background = new SolidBrush(DayBackgroundColor))
						{
							g.FillRectangle(background, cell);
						}
					}
					// Days with HasEvent are drawn bold and underlined; the font is created and
					// disposed for each cell.
					using (Font dayFont = new Font(Font, day.HasEvent ? FontStyle.Bold | FontStyle.Underline : FontStyle.Regular))
					{
						TextRenderer.DrawText(g, day.Date.Day.ToString(), dayFont, cell, textColor,
							TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
					}
					if (day.Date == DateTime.Today && !day.Grayed)
					{
						using (Pen today = new Pen(TodayBorderColor))
						{
							// DrawRectangle covers width + 1 pixels, so subtracting 1 keeps the
							// border inside the cell.
							g.DrawRectangle(today, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
						}
					}
				}
			}

			// Drawn after the months so the arrows sit on top of the titles.
			DrawArrow(g, PreviousArrowBounds, true, _hotArrow == -1);
			DrawArrow(g, NextArrowBounds, false, _hotArrow == 1);
			base.OnPaint(e);
		}

		private void DrawArrow(Graphics g, Rectangle bounds, bool previous, bool hot)
		{
			// Empty bounds mean there are no months, so nothing is drawn.
			if (bounds.IsEmpty)
			{
				return;
			}
			// The previous arrow's tip is at the middle of the left edge; the next arrow mirrors
			// it to the right edge.
			Point[] points = previous
				? new[] { new Point(bounds.Right, bounds.Top), new Point(bounds.Left, bounds.Top + bounds.Height / 2), new Point(bounds.Right, bounds.Bottom) }
				: new[] { new Point(bounds.Left, bounds.Top), new Point(bounds.Right, bounds.Top + bounds.Height / 2), new Point(bounds.Left, bounds.Bottom) };
			using (SolidBrush brush = new SolidBrush(hot ? ArrowsSelectedColor : ArrowsColor))
			{
				g.FillPolygon(brush, points);
			}
		}

		#endregion

		#region Mouse

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			if (PreviousArrowBounds.Contains(e.Location))
			{
				// The ViewStart setter rebuilds the grid and repaints. The fixed values 1 to 0
				// here, and 0 to 1 below, are not month numbers.
				ViewStart = _viewStart.AddMonths(-1);
				OnScroll(new ScrollEventArgs(ScrollEventType.SmallDecrement, 1, 0));
				// Returning keeps an arrow click from also selecting a day.
				return;
			}
			if (NextArrowBounds.Contains(e.Location))
			{
				ViewStart = _viewStart.AddMonths(1);
				OnScroll(new ScrollEventArgs(ScrollEventType.SmallIncrement, 0, 1));
				return;
			}
			MonthViewDay day = GetDayAt(e.Location);
			if (day != null)
			{
				// Kept for a drag in every mode, though only Manual mode reads it.
				_dragAnchor = day.Date;
				SelectFrom(day.Date, day.Date);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Finds the arrow under the pointer; the control repaints only when that changes.
			int hot = PreviousArrowBounds.Contains(e.Location) ? -1 : NextArrowBounds.Contains(e.Location) ? 1 : 0;
			if (hot != _hotArrow)
			{
				_hotArrow = hot;
				Invalidate();
			}
			// A drag updates the range only while the left button is held in Manual mode after a
			// press on a day; over non-day points the range stays as it is.
			if (_dragAnchor != null && e.Button == MouseButtons.Left && _selectionMode == MonthViewSelection.Manual)
			{
				MonthViewDay day = GetDayAt(e.Location);
				if (day != null)
				{
					SelectFrom(_dragAnchor.Value, day.Date);
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Any button release ends the drag.
			_dragAnchor = null;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// Clears the arrow highlight once the pointer leaves the control.
			if (_hotArrow != 0)
			{
				_hotArrow = 0;
				Invalidate();
			}
		}

		#endregion
	}
}
