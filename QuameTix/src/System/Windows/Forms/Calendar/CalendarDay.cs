using System.Drawing;

namespace System.Windows.Forms.Calendar
{
	/// <summary>
	/// A day column of the calendar, with the bounds of its header
	/// </summary>
	public class CalendarDay : ICalendarSelectableElement
	{
		internal CalendarDay(Calendar calendar, DateTime date, Rectangle headerBounds, Rectangle bounds)
		{
			Calendar = calendar;
			Date = date.Date;
			HeaderBounds = headerBounds;
			Bounds = bounds;
		}

		/// <summary>
		/// Gets the calendar the day belongs to
		/// </summary>
		public Calendar Calendar { get; private set; }

		/// <summary>
		/// Gets the day
		/// </summary>
		public DateTime Date { get; private set; }

		/// <summary>
		/// Gets the bounds of the whole column
		/// </summary>
		public Rectangle Bounds { get; private set; }

		/// <summary>
		/// Gets the bounds of the day header
		/// </summary>
		public Rectangle HeaderBounds { get; private set; }

		/// <summary>
		/// Gets true when the selection covers part of this day
		/// </summary>
		public bool Selected
		{
			get { return Calendar.SelectionCoversDay(Date); }
		}

		public int CompareTo(ICalendarSelectableElement other)
		{
			return Date.CompareTo(other.Date);
		}
	}
}
