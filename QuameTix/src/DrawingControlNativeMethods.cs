/*
 * Wraps the Win32 WM_SETREDRAW message to turn a control's repainting off and back on, so many
 * changes can be made without visible flicker in between.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace QuameTix
{
    internal static class DrawingControlNativeMethods
    {
        private const int WM_SETREDRAW = 0x000B;
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, bool wParam, int lParam);

        public static void SuspendDrawing(Control parent)
        {
            SendMessage(parent.Handle, WM_SETREDRAW, false, 0);
        }

        public static void ResumeDrawing(Control parent)
        {
            SendMessage(parent.Handle, WM_SETREDRAW, true, 0);
            // Turning redraw back on does not repaint by itself, so Refresh paints the changes
            // made while drawing was suspended.
            parent.Refresh();
        }
    }
}
