using System.Drawing;
using System.Windows.Forms;

namespace QuameTix.Forms.Controls.DatePicker
{
    /// <summary>
    /// Shows a form as a popup of another one: at a given screen point, owned by that form, and
    /// closed as soon as it loses the focus to a click outside it. PopupCancel can keep it open;
    /// PopupClosed tells it has gone.
    /// </summary>
    public class PopupWindowHelper
    {
        public event PopupCancelEventHandler PopupCancel;
        public event PopupClosedEventHandler PopupClosed;

        public void ShowPopup(Form owner, Form popup, Point location)
        {
            popup.StartPosition = FormStartPosition.Manual;
            popup.Location = location;
            popup.ShowInTaskbar = false;
            popup.Deactivate += (sender, e) =>
            {
                if (popup.IsDisposed || !popup.Visible)
                {
                    return;
                }
                // A click that lands inside the popup (e.g. on a drop-down of one of its
                // controls) does not close it.
                Point cursor = Cursor.Position;
                PopupCancelEventArgs args = new PopupCancelEventArgs(popup, cursor);
                args.Cancel = popup.Bounds.Contains(cursor);
                PopupCancel?.Invoke(this, args);
                if (!args.Cancel)
                {
                    popup.Close();
                }
            };
            popup.FormClosed += (sender, e) => PopupClosed?.Invoke(this, new PopupClosedEventArgs(popup));
            if (owner != null)
            {
                popup.Show(owner);
            }
            else
            {
                popup.Show();
            }
        }
    }
}
