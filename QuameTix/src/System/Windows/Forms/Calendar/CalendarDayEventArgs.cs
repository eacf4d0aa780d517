namespace System.Windows.Forms.Calendar
{
	/// <summary>
	/// Event data of an event about one day of the calendar
	/// </summary>
	public class CalendarDayEventArgs : EventArgs
	{
		public CalendarDayEventArgs(CalendarDay day)
		{
			CalendarDay = day;
		}

		/// <summary>
		/// Gets the day the event is about
		/// </summary>
		public CalendarDay CalendarDay { get; private set; }
	}
}
