using System.Drawing;

namespace System.Windows.Forms.Calendar
{
	/// <summary>
	/// A month drawn by a MonthView: its title and six weeks of day cells, starting on the
	/// MonthView's first day of week
	/// </summary>
	public class MonthViewMonth
	{
		internal MonthViewMonth(MonthView monthView, DateTime date, Rectangle bounds, Rectangle titleBounds, int dayWidth, int dayHeight, int daysTop)
		{
			MonthView = monthView;
			Date = new DateTime(date.Year, date.Month, 1);
			Bounds = bounds;
			TitleBounds = titleBounds;

			int offset = ((int)Date.DayOfWeek - (int)monthView.FirstDayOfWeek + 7) % 7;
			DateTime first = Date.AddDays(-offset);
			Days = new MonthViewDay[42];
			for (int i = 0; i < Days.Length; i++)
			{
				Rectangle dayBounds = new Rectangle(bounds.X + (i % 7) * dayWidth, daysTop + (i / 7) * dayHeight, dayWidth, dayHeight);
				Days[i] = new MonthViewDay(this, first.AddDays(i), dayBounds);
			}
		}

		public MonthView MonthView { get; private set; }

		/// <summary>
		/// Gets the first day of the month
		/// </summary>
		public DateTime Date { get; private set; }

		public Rectangle Bounds { get; private set; }

		public Rectangle TitleBounds { get; private set; }

		/// <summary>
		/// Gets the 42 day cells, including the grayed days of the neighbouring months
		/// </summary>
		public MonthViewDay[] Days { get; private set; }
	}
}
