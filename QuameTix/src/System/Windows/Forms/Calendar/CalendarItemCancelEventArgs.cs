using System.ComponentModel;

namespace System.Windows.Forms.Calendar
{
	/// <summary>
	/// Event data of an item event the handler can cancel
	/// </summary>
	public class CalendarItemCancelEventArgs : CancelEventArgs
	{
		public CalendarItemCancelEventArgs(CalendarItem item)
		{
			Item = item;
		}

		/// <summary>
		/// Gets the item the event is about
		/// </summary>
		public CalendarItem Item { get; private set; }
	}
}
