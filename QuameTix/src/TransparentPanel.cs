/*
 * Panel that answers message 0x84 itself with a result of -1 and passes every other message to the
 * base WndProc.
 */
using System.Windows.Forms;

namespace QuameTix
{
    public class TransparentPanel : Panel
    {

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x84)
            {
                m.Result = (System.IntPtr)(-1);
                return;
            }
            base.WndProc(ref m);
        }
    }
}
