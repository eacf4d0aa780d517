using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms.Calendar
{
	using Point = System.Drawing.Point;
	using Size = System.Drawing.Size;

	/// <summary>
	/// An entry shown in the calendar from StartDate to EndDate
	/// </summary>
	public class CalendarItem
	{
		private readonly List<Rectangle> _passings = new List<Rectangle>();

		public CalendarItem(Calendar calendar, DateTime startDate, DateTime endDate, string text)
		{
			Calendar = calendar;
			StartDate = startDate;
			EndDate = endDate < startDate ? startDate : endDate;
			Text = text;
			BackgroundColor = Color.Empty;
		}

		/// <summary>
		/// Gets the calendar the item belongs to
		/// </summary>
		public Calendar Calendar { get; private set; }

		public DateTime StartDate { get; set; }

		public DateTime EndDate { get; set; }

		public string Text { get; set; }

		/// <summary>
		/// Gets or sets a number the owner uses to find what the item stands for
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets the value the item carries, shown under its text
		/// </summary>
		public float Value { get; set; }

		/// <summary>
		/// Gets or sets the value type of the item's value
		/// </summary>
		public int TimeValueID { get; set; }

		/// <summary>
		/// Gets or sets whether the item repeats every week
		/// </summary>
		public bool Periodic { get; set; }

		/// <summary>
		/// Gets or sets whether the item is part of a range of days
		/// </summary>
		public bool IsRange { get; set; }

		/// <summary>
		/// Gets or sets the fill colour; Empty uses the calendar's item colour
		/// </summary>
		public Color BackgroundColor { get; set; }

		/// <summary>
		/// Gets or sets whether the item is selected
		/// </summary>
		public bool Selected { get; set; }

		/// <summary>
		/// Gets the rectangles the item was drawn in on the last paint, one per day it passes
		/// </summary>
		public IList<Rectangle> Passings
		{
			get { return _passings.AsReadOnly(); }
		}

		/// <summary>
		/// Gets true when the item shows at least one day of the range
		/// </summary>
		public bool IntersectsWith(DateTime start, DateTime end)
		{
			return StartDate <= end && EndDate >= start;
		}

		/// <summary>
		/// Forgets where the item was drawn
		/// </summary>
		public void ClearPassings()
		{
			_passings.Clear();
		}

		internal void AddPassing(Rectangle bounds)
		{
			_passings.Add(bounds);
		}

		internal bool HitTest(Point point)
		{
			foreach (Rectangle bounds in _passings)
			{
				if (bounds.Contains(point))
				{
					return true;
				}
			}
			return false;
		}

		public override string ToString()
		{
			return StartDate.ToString() + " - " + EndDate.ToString() + ": " + Text;
		}
	}
}
