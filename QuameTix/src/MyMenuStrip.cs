/*
 * A MenuStrip that passes every window message straight to its base.
 */
using System.Windows.Forms;

namespace QuameTix
{
    public class MyMenuStrip : MenuStrip
    {
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
        }
    }
}
