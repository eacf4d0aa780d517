// Stand-in for the MetroFramework library's message box: shows a real Windows Forms message box
// and returns the button pressed.
using System.Windows.Forms;

namespace MetroFramework
{
    public static class MetroMessageBox
    {
        public static DialogResult Show(IWin32Window owner, string message)
            => Show(owner, message, "", MessageBoxButtons.OK, MessageBoxIcon.None);

        public static DialogResult Show(IWin32Window owner, string message, string title)
            => Show(owner, message, title, MessageBoxButtons.OK, MessageBoxIcon.None);

        public static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons)
            => Show(owner, message, title, buttons, MessageBoxIcon.None);

        public static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
            => owner == null ? MessageBox.Show(message, title, buttons, icon) : MessageBox.Show(owner, message, title, buttons, icon);

        public static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
            => owner == null ? MessageBox.Show(message, title, buttons, icon, defaultButton) : MessageBox.Show(owner, message, title, buttons, icon, defaultButton);
    }
}
