/*
 * LAST_DAY is 0, so default(DaysSelectionMode) is LAST_DAY, not the member DEFAULT, which is 1.
 */
namespace QuameTix.Forms.Controls.DatePicker
{
	public enum DaysSelectionMode
	{
		LAST_DAY,
		DEFAULT
	}
}
