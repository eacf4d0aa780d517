namespace System.Windows.Forms.Calendar
{
	/// <summary>
	/// Notification interface element
	/// </summary>
	public interface ISelectableElement
	{
		/// <summary>
		/// Gets the element bounds
		/// </summary>
		Drawing.Rectangle Bounds { get; }

		/// <summary>
		/// Gets true when this element has been selected
		/// </summary>
		Boolean Selected { get; }
	}
}
