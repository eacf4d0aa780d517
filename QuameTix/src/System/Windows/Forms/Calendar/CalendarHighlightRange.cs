namespace System.Windows.Forms.Calendar
{
	/// <summary>
	/// A span of hours of one weekday that the calendar paints in the highlight colour (for example
	/// the working hours).
	/// </summary>
	public class CalendarHighlightRange
	{
		/// <summary>
		/// Gets or sets the day of the week the range applies to
		/// </summary>
		public DayOfWeek DayOfWeek { get; set; }

		/// <summary>
		/// Gets or sets the time of day the range starts
		/// </summary>
		public TimeSpan StartTime { get; set; }

		/// <summary>
		/// Gets or sets the time of day the range ends
		/// </summary>
		public TimeSpan EndTime { get; set; }

		/// <summary>
		/// Gets true when the given moment falls in this range
		/// </summary>
		public bool Contains(DateTime time)
		{
			return time.DayOfWeek == DayOfWeek && time.TimeOfDay >= StartTime && time.TimeOfDay < EndTime;
		}
	}
}
