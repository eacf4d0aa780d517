using System.Drawing;

namespace System.Windows.Forms.Calendar
{
	/// <summary>
	/// One time slot of a day column (for example 08:30 to 09:00 with a thirty minutes scale)
	/// </summary>
	public class CalendarTimeScaleUnit : ICalendarSelectableElement
	{
		internal CalendarTimeScaleUnit(Calendar calendar, DateTime date, TimeSpan duration, Rectangle bounds)
		{
			Calendar = calendar;
			Date = date;
			Duration = duration;
			Bounds = bounds;
		}

		/// <summary>
		/// Gets the calendar the slot belongs to
		/// </summary>
		public Calendar Calendar { get; private set; }

		/// <summary>
		/// Gets the start of the slot
		/// </summary>
		public DateTime Date { get; private set; }

		/// <summary>
		/// Gets the length of the slot
		/// </summary>
		public TimeSpan Duration { get; private set; }

		/// <summary>
		/// Gets the slot bounds, in control coordinates at the time the slot was made
		/// </summary>
		public Rectangle Bounds { get; private set; }

		/// <summary>
		/// Gets true when the slot is part of the selection
		/// </summary>
		public bool Selected
		{
			get { return Calendar.SelectionContains(Date); }
		}

		public int CompareTo(ICalendarSelectableElement other)
		{
			return Date.CompareTo(other.Date);
		}
	}
}
