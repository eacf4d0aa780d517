namespace System.Windows.Forms.Calendar
{
	/// <summary>
	/// Mode to display days headers
	/// </summary>
	public enum CalendarDaysMode
	{
		/// <summary>
		/// Short format (ex: Mon)
		/// </summary>
		Short,

		/// <summary>
		/// Expanded format (ex: Monday)
		/// </summary>
		Expanded
	}
}
