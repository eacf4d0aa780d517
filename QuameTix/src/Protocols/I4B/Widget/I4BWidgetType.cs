/*
 * Three widget types valued 0 to 2 in order; ENUMERATION is the default.
 */
namespace QuameTix.Protocols.I4B.Widget
{
	public enum I4BWidgetType
	{
		ENUMERATION,
		ANALOG,
		BINARY
	}
}
