/*
 * ODD is 0 and so the zero value; the member named DEFAULT is 2.
 */
namespace QuameTix.Forms.Controls.DatePicker
{
	public enum MonthsSelectionMode
	{
		ODD,
		EVEN,
		DEFAULT
	}
}
