/*
 * Declares the handler signatures for a popup's cancel and closed events; each receives the sender
 * and its own event arguments.
 */
using System.Windows.Forms;

namespace QuameTix.Forms.Controls.DatePicker
{
    public delegate void PopupCancelEventHandler(object sender, PopupCancelEventArgs e);

    public delegate void PopupClosedEventHandler(object sender, PopupClosedEventArgs e);
}
