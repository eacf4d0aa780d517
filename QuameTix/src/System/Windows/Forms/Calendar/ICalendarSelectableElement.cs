namespace System.Windows.Forms.Calendar
{
	/// <summary>
	/// Utility interface to identify all selectable, day linked item
	/// </summary>
	public interface ICalendarSelectableElement
		: ISelectableElement, IComparable<ICalendarSelectableElement>
	{
		/// <summary>
		/// Gets the calendar element belongs to
		/// </summary>
		Calendar Calendar { get; }

		/// <summary>
		/// Gets the day
		/// </summary>
		DateTime Date { get; }
	}
}
