using System.Drawing;

namespace QuameTix
{
    /// <summary>
    /// JalvirixTextBox that can be switched to read-only without turning grey: the user cannot
    /// type in it, while code can still set its text.
    /// </summary>
    public class ReadOnlyTextBox : JalvirixTextBox
    {
        public void SetReadOnly(bool readOnly)
        {
            // An explicit back colour keeps the box white; a read-only TextBox would otherwise
            // paint with the grey control colour.
            BackColor = SystemColors.Window;
            ReadOnly = readOnly;
        }
    }
}
