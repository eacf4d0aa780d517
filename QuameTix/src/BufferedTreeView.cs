/*
 * Turns on the native tree-view control's double-buffering extended style as soon as the window
 * handle exists, so the standard TreeView draws through an off-screen buffer.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace QuameTix
{
    public class BufferedTreeView : TreeView
    {
        private const int TVM_SETEXTENDEDSTYLE = 0x1100 + 44;
        private const int TVS_EX_DOUBLEBUFFER = 0x0004;

        protected override void OnHandleCreated(EventArgs e)
        {
            // The flag is passed as both mask and value, so only double buffering changes.
            NativeMethods.SendMessage(this.Handle, TVM_SETEXTENDEDSTYLE, (IntPtr)TVS_EX_DOUBLEBUFFER, (IntPtr)TVS_EX_DOUBLEBUFFER);
            base.OnHandleCreated(e);
        }

        private static class NativeMethods
        {
            [DllImport("user32.dll")]
            public static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, IntPtr wp, IntPtr lp);
        }

    }

}
