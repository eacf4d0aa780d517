namespace System.Windows.Forms.Calendar
{
	/// <summary>
	/// Event data of the event that asks for the items of the range now shown
	/// </summary>
	public class CalendarLoadEventArgs : EventArgs
	{
		public CalendarLoadEventArgs(Calendar calendar, DateTime dateStart, DateTime dateEnd)
		{
			Calendar = calendar;
			DateStart = dateStart;
			DateEnd = dateEnd;
		}

		/// <summary>
		/// Gets the calendar that asks for its items
		/// </summary>
		public Calendar Calendar { get; private set; }

		/// <summary>
		/// Gets the first moment shown
		/// </summary>
		public DateTime DateStart { get; private set; }

		/// <summary>
		/// Gets the last moment shown
		/// </summary>
		public DateTime DateEnd { get; private set; }
	}
}
