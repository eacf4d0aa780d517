namespace System.Windows.Forms.Calendar
{
	/// <summary>
	/// Items image alignment
	/// </summary>
	public enum CalendarItemImageAlign
	{
		/// <summary>
		/// North
		/// </summary>
		North,

		/// <summary>
		/// South
		/// </summary>
		South,

		/// <summary>
		/// East
		/// </summary>
		East,

		/// <summary>
		/// West
		/// </summary>
		West
	}
}
