/*
 * Keeps a calendar's items and repaints that calendar after every insert, replace, remove or
 * clear. Collection<T> routes Add, Insert, the indexer setter, Remove and Clear through these four
 * overrides.
 */
using System.Collections.ObjectModel;

namespace System.Windows.Forms.Calendar
{
	/// <summary>
	/// The items shown by a calendar. Any change repaints the calendar.
	/// </summary>
	public class CalendarItemCollection : Collection<CalendarItem>
	{
		private readonly Calendar _calendar;

		internal CalendarItemCollection(Calendar calendar)
		{
			_calendar = calendar;
		}

		protected override void InsertItem(int index, CalendarItem item)
		{
			// The base change runs first, so the repaint already sees the updated list.
			base.InsertItem(index, item);
			_calendar.Invalidate();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			_calendar.Invalidate();
		}

		protected override void SetItem(int index, CalendarItem item)
		{
			base.SetItem(index, item);
			_calendar.Invalidate();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			_calendar.Invalidate();
		}
	}
}
