/*
 * Values are set explicitly to 0, 1 and 2; Discrete, being 0, is the default.
 */
namespace QuameTix.Forms.Controls
{
    public enum DropDownControlStyles
    {
        Discrete = 0,
        Editable = 1,
        FakeEditable = 2
    }
}
