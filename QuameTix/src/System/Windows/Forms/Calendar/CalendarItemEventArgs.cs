namespace System.Windows.Forms.Calendar
{
	/// <summary>
	/// Event data of an event about one calendar item
	/// </summary>
	public class CalendarItemEventArgs : EventArgs
	{
		public CalendarItemEventArgs(CalendarItem item)
		{
			Item = item;
		}

		/// <summary>
		/// Gets the item the event is about
		/// </summary>
		public CalendarItem Item { get; private set; }
	}
}
