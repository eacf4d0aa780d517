using System.Drawing;

namespace System.Windows.Forms.Calendar
{
	/// <summary>
	/// A day cell of a MonthView month
	/// </summary>
	public class MonthViewDay
	{
		internal MonthViewDay(MonthViewMonth month, DateTime date, Rectangle bounds)
		{
			Month = month;
			Date = date;
			Bounds = bounds;
		}

		/// <summary>
		/// Gets the month the cell is drawn in
		/// </summary>
		public MonthViewMonth Month { get; private set; }

		/// <summary>
		/// Gets the month view the cell belongs to
		/// </summary>
		public MonthView MonthView
		{
			get { return Month.MonthView; }
		}

		public DateTime Date { get; private set; }

		public Rectangle Bounds { get; private set; }

		/// <summary>
		/// Gets true when the day belongs to a neighbouring month and is shown grayed
		/// </summary>
		public bool Grayed
		{
			get { return Date.Month != Month.Date.Month || Date.Year != Month.Date.Year; }
		}

		/// <summary>
		/// Gets true when the day is in the selection of the month view
		/// </summary>
		public bool Selected
		{
			get { return Date >= MonthView.SelectionStart.Date && Date <= MonthView.SelectionEnd.Date; }
		}

		/// <summary>
		/// Gets or sets whether the day has something scheduled; such days are drawn in bold
		/// </summary>
		public bool HasEvent { get; set; }
	}
}
