namespace System.Windows.Forms.Calendar
{
	/// <summary>
	/// Time scale
	/// </summary>
	public enum CalendarTimeScale
	{
		/// <summary>
		/// 60 minutes
		/// </summary>
		SixtyMinutes = 60,

		/// <summary>
		/// 30 minutes
		/// </summary>
		ThirtyMinutes = 30,

		/// <summary>
		/// 15 minutes
		/// </summary>
		FifteenMinutes = 15,

		/// <summary>
		/// 10 minutes
		/// </summary>
		TenMinutes = 10,

		/// <summary>
		/// 6 minutes
		/// </summary>
		SixMinutes = 6,

		/// <summary>
		/// 5 minutes
		/// </summary>
		FiveMinutes = 5,
	}
}
