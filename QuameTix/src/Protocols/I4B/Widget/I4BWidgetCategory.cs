/*
 * Explicit values 0 to 4 in order; UNKNOWN, being 0, is the default.
 */
namespace QuameTix.Protocols.I4B.Widget
{
    public enum I4BWidgetCategory
    {
        UNKNOWN = 0,
        CATEGORY_1 = 1,
        CATEGORY_2 = 2,
        CATEGORY_3 = 3,
        CATEGORY_4 = 4,
    }
}
