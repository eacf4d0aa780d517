using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace System.Windows.Forms.Calendar
{
	using Point = System.Drawing.Point;
	using Size = System.Drawing.Size;

	/// <summary>
	/// A day and week planner: one column per day of the view range, split into time slots of
	/// TimeScale minutes, with the items drawn over the slots. The user selects a span of slots by
	/// dragging and an item by clicking it; a click on a day header raises DayHeaderClick.
	/// </summary>
	public class Calendar : ScrollableControl
	{
		#region Delegates

		public delegate void CalendarLoadEventHandler(object sender, CalendarLoadEventArgs e);

		public delegate void CalendarDayEventHandler(object sender, CalendarDayEventArgs e);

		public delegate void CalendarItemEventHandler(object sender, CalendarItemEventArgs e);

		public delegate void CalendarItemCancelEventHandler(object sender, CalendarItemCancelEventArgs e);

		#endregion

		#region Events

		/// <summary>
		/// Raised when the view range changes, so the owner can fill Items for it
		/// </summary>
		public event CalendarLoadEventHandler LoadItems;

		/// <summary>
		/// Raised when the header of a day is clicked
		/// </summary>
		public event CalendarDayEventHandler DayHeaderClick;

		/// <summary>
		/// Raised before an item made by the user (AllowNew) is added; cancel to drop it
		/// </summary>
		public event CalendarItemCancelEventHandler ItemCreated;

		/// <summary>
		/// Raised after the user deleted an item with the Delete key (AllowItemEdit)
		/// </summary>
		public event CalendarItemEventHandler ItemDeleted;

		/// <summary>
		/// Raised after the user moved an item with the keyboard (AllowItemResize)
		/// </summary>
		public event CalendarItemEventHandler ItemDatesChanged;

		/// <summary>
		/// Raised when an item is double-clicked
		/// </summary>
		public event CalendarItemEventHandler ItemDoubleClick;

		#endregion

		private const int TIME_COLUMN_WIDTH = 50;

		private DateTime _viewStart;
		private DateTime _viewEnd;
		private DayOfWeek _firstDayOfWeek;
		private CalendarTimeScale _timeScale = CalendarTimeScale.ThirtyMinutes;
		private CalendarHighlightRange[] _highlightRanges = new CalendarHighlightRange[0];
		private DateTime? _selectionAnchor;
		private DateTime? _selectionEnd;
		private bool _selecting;

		public Calendar()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			Items = new CalendarItemCollection(this);
			AutoScroll = true;
			BackColor = SystemColors.Window;
			AllowNew = true;
			AllowItemEdit = true;
			AllowItemResize = true;
			ItemsBackgroundColor = Color.FromArgb(150, 190, 230);
			HighlightColor = Color.FromArgb(255, 250, 220);
			_firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			SetWeekView(DateTime.Today);
		}

		#region Properties

		[DefaultValue(true)]
		public bool AllowNew { get; set; }

		[DefaultValue(true)]
		public bool AllowItemEdit { get; set; }

		[DefaultValue(true)]
		public bool AllowItemResize { get; set; }

		/// <summary>
		/// Gets or sets the day the week view starts on. Setting it shows the week that begins on
		/// that day and holds today when the view held it, else the current view start.
		/// </summary>
		public DayOfWeek FirstDayOfWeek
		{
			get { return _firstDayOfWeek; }
			set
			{
				_firstDayOfWeek = value;
				SetWeekView(_viewStart <= DateTime.Today && DateTime.Today <= _viewEnd ? DateTime.Today : _viewStart);
			}
		}

		[DefaultValue(CalendarTimeScale.ThirtyMinutes)]
		public CalendarTimeScale TimeScale
		{
			get { return _timeScale; }
			set
			{
				_timeScale = value;
				UpdateScrollSize();
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the spans of hours painted in HighlightColor
		/// </summary>
		public CalendarHighlightRange[] HighlightRanges
		{
			get { return _highlightRanges; }
			set
			{
				_highlightRanges = value ?? new CalendarHighlightRange[0];
				Invalidate();
			}
		}

		public Color HighlightColor { get; set; }

		/// <summary>
		/// Gets or sets the fill of the items that have no colour of their own
		/// </summary>
		public Color ItemsBackgroundColor { get; set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CalendarItemCollection Items { get; private set; }

		/// <summary>
		/// Gets the first moment shown (midnight of the first day)
		/// </summary>
		[Browsable(false)]
		public DateTime ViewStart
		{
			get { return _viewStart; }
		}

		/// <summary>
		/// Gets the last moment shown (the last second of the last day)
		/// </summary>
		[Browsable(false)]
		public DateTime ViewEnd
		{
			get { return _viewEnd; }
		}

		/// <summary>
		/// Gets the first slot of the selection, or the first slot of the view when nothing is
		/// selected
		/// </summary>
		[Browsable(false)]
		public ICalendarSelectableElement SelectedElementStart
		{
			get { return GetUnit(SelectionFirst()); }
		}

		/// <summary>
		/// Gets the last slot of the selection, or the first slot of the view when nothing is
		/// selected
		/// </summary>
		[Browsable(false)]
		public ICalendarSelectableElement SelectedElementEnd
		{
			get { return GetUnit(SelectionLast()); }
		}

		private int DaysCount
		{
			get { return Math.Max(1, (int)(_viewEnd.Date - _viewStart.Date).TotalDays + 1); }
		}

		private int SlotMinutes
		{
			get { return (int)_timeScale; }
		}

		private int SlotsPerDay
		{
			get { return 1440 / SlotMinutes; }
		}

		private int SlotHeight
		{
			get { return Font.Height + 4; }
		}

		private int HeaderHeight
		{
			get { return Font.Height + 8; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Shows the days from dateStart to dateEnd (both included) and asks for their items
		/// </summary>
		public void SetViewRange(DateTime dateStart, DateTime dateEnd)
		{
			if (dateEnd < dateStart)
			{
				DateTime swap = dateStart;
				dateStart = dateEnd;
				dateEnd = swap;
			}
			_viewStart = dateStart.Date;
			_viewEnd = dateEnd.Date.AddDays(1).AddSeconds(-1);
			_selectionAnchor = null;
			_selectionEnd = null;
			UpdateScrollSize();
			Invalidate();
			OnLoadItems(new CalendarLoadEventArgs(this, _viewStart, _viewEnd));
		}

		/// <summary>
		/// Gets true when the item shows on at least one day of the view
		/// </summary>
		public bool ViewIntersects(CalendarItem item)
		{
			return item.IntersectsWith(_viewStart, _viewEnd);
		}

		/// <summary>
		/// Removes every item and its drawing positions
		/// </summary>
		public void ClearAllItems()
		{
			foreach (CalendarItem item in Items)
			{
				item.ClearPassings();
			}
			Items.Clear();
		}

		public IEnumerable<CalendarItem> GetSelectedItems()
		{
			return Items.Where(x => x.Selected).ToList();
		}

		/// <summary>
		/// Gets true when the slot starting at date is in the selected span
		/// </summary>
		public bool SelectionContains(DateTime date)
		{
			if (_selectionAnchor == null || _selectionEnd == null)
			{
				return false;
			}
			return date >= SelectionFirst() && date <= SelectionLast();
		}

		/// <summary>
		/// Gets true when the selected span touches the day
		/// </summary>
		public bool SelectionCoversDay(DateTime day)
		{
			if (_selectionAnchor == null || _selectionEnd == null)
			{
				return false;
			}
			return day.Date >= SelectionFirst().Date && day.Date <= SelectionLast().Date;
		}

		#endregion

		#region Event raisers

		protected virtual void OnLoadItems(CalendarLoadEventArgs e)
		{
			LoadItems?.Invoke(this, e);
		}

		protected virtual void OnDayHeaderClick(CalendarDayEventArgs e)
		{
			DayHeaderClick?.Invoke(this, e);
		}

		protected virtual void OnItemCreated(CalendarItemCancelEventArgs e)
		{
			ItemCreated?.Invoke(this, e);
		}

		protected virtual void OnItemDeleted(CalendarItemEventArgs e)
		{
			ItemDeleted?.Invoke(this, e);
		}

		protected virtual void OnItemDatesChanged(CalendarItemEventArgs e)
		{
			ItemDatesChanged?.Invoke(this, e);
		}

		protected virtual void OnItemDoubleClick(CalendarItemEventArgs e)
		{
			ItemDoubleClick?.Invoke(this, e);
		}

		#endregion

		#region Layout

		private void SetWeekView(DateTime date)
		{
			DateTime day = (date == DateTime.MinValue ? DateTime.Today : date).Date;
			int offset = ((int)day.DayOfWeek - (int)_firstDayOfWeek + 7) % 7;
			DateTime start = day.AddDays(-offset);
			_viewStart = start;
			_viewEnd = start.AddDays(7).AddSeconds(-1);
			UpdateScrollSize();
			Invalidate();
		}

		private void UpdateScrollSize()
		{
			AutoScrollMinSize = new Size(0, HeaderHeight + SlotsPerDay * SlotHeight);
		}

		private int DayWidth
		{
			get { return Math.Max(1, (ClientSize.Width - TIME_COLUMN_WIDTH) / DaysCount); }
		}

		private Rectangle GetDayColumn(int dayIndex)
		{
			return new Rectangle(TIME_COLUMN_WIDTH + dayIndex * DayWidth, HeaderHeight, DayWidth, ClientSize.Height - HeaderHeight);
		}

		private Rectangle GetDayHeader(int dayIndex)
		{
			return new Rectangle(TIME_COLUMN_WIDTH + dayIndex * DayWidth, 0, DayWidth, HeaderHeight);
		}

		/// <summary>
		/// Y of a time of day in control coordinates, following the vertical scroll
		/// </summary>
		private int GetY(TimeSpan timeOfDay)
		{
			return HeaderHeight + AutoScrollPosition.Y + (int)(timeOfDay.TotalMinutes * SlotHeight / SlotMinutes);
		}

		private CalendarTimeScaleUnit GetUnit(DateTime slotStart)
		{
			int dayIndex = (int)(slotStart.Date - _viewStart.Date).TotalDays;
			int y = GetY(slotStart.TimeOfDay);
			Rectangle bounds = new Rectangle(TIME_COLUMN_WIDTH + dayIndex * DayWidth, y, DayWidth, SlotHeight);
			return new CalendarTimeScaleUnit(this, slotStart, TimeSpan.FromMinutes(SlotMinutes), bounds);
		}

		private DateTime SelectionFirst()
		{
			if (_selectionAnchor == null || _selectionEnd == null)
			{
				return _viewStart;
			}
			return _selectionAnchor.Value <= _selectionEnd.Value ? _selectionAnchor.Value : _selectionEnd.Value;
		}

		private DateTime SelectionLast()
		{
			if (_selectionAnchor == null || _selectionEnd == null)
			{
				return _viewStart;
			}
			return _selectionAnchor.Value >= _selectionEnd.Value ? _selectionAnchor.Value : _selectionEnd.Value;
		}

		/// <summary>
		/// Start of the slot under a point of the day area, or null outside it
		/// </summary>
		private DateTime? GetSlotAt(Point point)
		{
			if (point.X < TIME_COLUMN_WIDTH || point.Y < HeaderHeight)
			{
				return null;
			}
			int dayIndex = Math.Min(DaysCount - 1, (point.X - TIME_COLUMN_WIDTH) / DayWidth);
			int slot = (point.Y - HeaderHeight - AutoScrollPosition.Y) / SlotHeight;
			slot = Math.Max(0, Math.Min(SlotsPerDay - 1, slot));
			return _viewStart.Date.AddDays(dayIndex).AddMinutes(slot * SlotMinutes);
		}

		private CalendarItem GetItemAt(Point point)
		{
			for (int i = Items.Count - 1; i >= 0; i--)
			{
				if (Items[i].HitTest(point))
				{
					return Items[i];
				}
			}
			return null;
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);

			using (Pen gridPen = new Pen(SystemColors.ControlLight))
			using (Pen hourPen = new Pen(SystemColors.ControlDark))
			using (SolidBrush highlightBrush = new SolidBrush(HighlightColor))
			using (SolidBrush selectionBrush = new SolidBrush(Color.FromArgb(120, SystemColors.Highlight)))
			{
				for (int d = 0; d < DaysCount; d++)
				{
					DateTime day = _viewStart.Date.AddDays(d);
					Rectangle column = GetDayColumn(d);
					for (int s = 0; s < SlotsPerDay; s++)
					{
						DateTime slotStart = day.AddMinutes(s * SlotMinutes);
						int y = GetY(slotStart.TimeOfDay);
						if (y + SlotHeight < HeaderHeight || y > ClientSize.Height)
						{
							continue;
						}
						Rectangle slotBounds = new Rectangle(column.X, y, column.Width, SlotHeight);
						if (_highlightRanges.Any(r => r != null && r.Contains(slotStart)))
						{
							g.FillRectangle(highlightBrush, slotBounds);
						}
						if (SelectionContains(slotStart))
						{
							g.FillRectangle(selectionBrush, slotBounds);
						}
						g.DrawLine(slotStart.Minute == 0 ? hourPen : gridPen, column.X, y, column.Right, y);
					}
					g.DrawLine(hourPen, column.X, HeaderHeight, column.X, ClientSize.Height);
				}

				// Hour labels
				for (int h = 0; h < 24; h++)
				{
					int y = GetY(TimeSpan.FromHours(h));
					if (y + SlotHeight < HeaderHeight || y > ClientSize.Height)
					{
						continue;
					}
					TextRenderer.DrawText(g, h.ToString("00") + ":00", Font, new Rectangle(0, y, TIME_COLUMN_WIDTH - 4, SlotHeight),
						ForeColor, TextFormatFlags.Right | TextFormatFlags.Top);
				}
			}

			PaintItems(g);

			// Day headers, drawn last so items scrolled under them stay hidden
			Rectangle headerRow = new Rectangle(0, 0, ClientSize.Width, HeaderHeight);
			using (SolidBrush headerBrush = new SolidBrush(SystemColors.Control))
			{
				g.FillRectangle(headerBrush, headerRow);
			}
			for (int d = 0; d < DaysCount; d++)
			{
				DateTime day = _viewStart.Date.AddDays(d);
				Rectangle header = GetDayHeader(d);
				string text = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(day.DayOfWeek) + " " + day.ToString("d");
				using (Font headerFont = new Font(Font, day == DateTime.Today ? FontStyle.Bold : FontStyle.Regular))
				{
					TextRenderer.DrawText(g, text, headerFont, header, ForeColor,
						TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
				}
				ControlPaint.DrawBorder(g, header, SystemColors.ControlDark, ButtonBorderStyle.Solid);
			}

			base.OnPaint(e);
		}

		/// <summary>
		/// Draws each item on every day it passes. Items that overlap on a day share its width side
		/// by side.
		/// </summary>
		private void PaintItems(Graphics g)
		{
			foreach (CalendarItem item in Items)
			{
				item.ClearPassings();
			}

			for (int d = 0; d < DaysCount; d++)
			{
				DateTime dayStart = _viewStart.Date.AddDays(d);
				DateTime dayEnd = dayStart.AddDays(1);
				Rectangle column = GetDayColumn(d);

				List<CalendarItem> dayItems = Items.Where(x => x.StartDate < dayEnd && x.EndDate >= dayStart)
					.OrderBy(x => x.StartDate).ToList();
				List<DateTime> laneEnds = new List<DateTime>();
				Dictionary<CalendarItem, int> lanes = new Dictionary<CalendarItem, int>();
				foreach (CalendarItem item in dayItems)
				{
					int lane = laneEnds.FindIndex(end => end <= item.StartDate);
					if (lane == -1)
					{
						laneEnds.Add(item.EndDate);
						lane = laneEnds.Count - 1;
					}
					else
					{
						laneEnds[lane] = item.EndDate;
					}
					lanes[item] = lane;
				}
				int laneCount = Math.Max(1, laneEnds.Count);
				int laneWidth = Math.Max(1, (column.Width - 6) / laneCount);

				foreach (CalendarItem item in dayItems)
				{
					DateTime start = item.StartDate < dayStart ? dayStart : item.StartDate;
					DateTime end = item.EndDate > dayEnd ? dayEnd : item.EndDate;
					int top = GetY(start - dayStart);
					int bottom = GetY(end - dayStart);
					if (bottom - top < SlotHeight)
					{
						bottom = top + SlotHeight;
					}
					Rectangle bounds = new Rectangle(column.X + 2 + lanes[item] * laneWidth, top + 1, laneWidth - 2, bottom - top - 2);
					item.AddPassing(bounds);

					Color fill = item.BackgroundColor.IsEmpty ? ItemsBackgroundColor : item.BackgroundColor;
					using (SolidBrush brush = new SolidBrush(fill))
					{
						g.FillRectangle(brush, bounds);
					}
					using (Pen border = new Pen(item.Selected ? SystemColors.Highlight : SystemColors.ControlDarkDark, item.Selected ? 2 : 1))
					{
						g.DrawRectangle(border, bounds);
					}
					string text = item.Text + Environment.NewLine + item.Value.ToString(CultureInfo.CurrentCulture);
					TextRenderer.DrawText(g, text, Font, Rectangle.Inflate(bounds, -2, -2), Color.Black,
						TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
				}
			}
		}

		#endregion

		#region Mouse and keyboard

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();

			if (e.Y < HeaderHeight)
			{
				if (e.X >= TIME_COLUMN_WIDTH && e.Button == MouseButtons.Left)
				{
					int dayIndex = Math.Min(DaysCount - 1, (e.X - TIME_COLUMN_WIDTH) / DayWidth);
					CalendarDay day = new CalendarDay(this, _viewStart.Date.AddDays(dayIndex), GetDayHeader(dayIndex), GetDayColumn(dayIndex));
					OnDayHeaderClick(new CalendarDayEventArgs(day));
				}
				return;
			}

			CalendarItem item = GetItemAt(e.Location);
			if (item != null)
			{
				// A right click on an item keeps a multiple selection that includes it
				if (!(e.Button == MouseButtons.Right && item.Selected))
				{
					foreach (CalendarItem other in Items)
					{
						other.Selected = other == item;
					}
				}
				_selectionAnchor = null;
				_selectionEnd = null;
				Invalidate();
				return;
			}

			foreach (CalendarItem other in Items)
			{
				other.Selected = false;
			}
			DateTime? slot = GetSlotAt(e.Location);
			if (slot != null)
			{
				// A right click inside the current selection keeps it for the context menu
				if (!(e.Button == MouseButtons.Right && SelectionContains(slot.Value)))
				{
					_selectionAnchor = slot;
					_selectionEnd = slot;
					_selecting = e.Button == MouseButtons.Left;
				}
			}
			Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (_selecting && e.Button == MouseButtons.Left)
			{
				DateTime? slot = GetSlotAt(new Point(Math.Max(e.X, TIME_COLUMN_WIDTH), Math.Max(e.Y, HeaderHeight)));
				if (slot != null && slot != _selectionEnd)
				{
					_selectionEnd = slot;
					Invalidate();
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			_selecting = false;
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			CalendarItem item = GetItemAt(e.Location);
			if (item != null)
			{
				OnItemDoubleClick(new CalendarItemEventArgs(item));
			}
			else if (AllowNew && _selectionAnchor != null && e.Y >= HeaderHeight)
			{
				CalendarItem newItem = new CalendarItem(this, SelectionFirst(), SelectionLast().AddMinutes(SlotMinutes), "");
				CalendarItemCancelEventArgs args = new CalendarItemCancelEventArgs(newItem);
				OnItemCreated(args);
				if (!args.Cancel)
				{
					Items.Add(newItem);
				}
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled)
			{
				return;
			}
			if (e.KeyCode == Keys.Delete && AllowItemEdit)
			{
				foreach (CalendarItem item in GetSelectedItems())
				{
					Items.Remove(item);
					OnItemDeleted(new CalendarItemEventArgs(item));
				}
			}
			else if ((e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) && e.Control && AllowItemResize)
			{
				// Ctrl+Up and Ctrl+Down move the selected items one slot earlier or later
				int minutes = e.KeyCode == Keys.Up ? -SlotMinutes : SlotMinutes;
				foreach (CalendarItem item in GetSelectedItems())
				{
					item.StartDate = item.StartDate.AddMinutes(minutes);
					item.EndDate = item.EndDate.AddMinutes(minutes);
					OnItemDatesChanged(new CalendarItemEventArgs(item));
				}
				Invalidate();
			}
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			Invalidate();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			Invalidate();
		}

		#endregion
	}
}
