/*
 * Panel whose scroll position stays put when a child control takes focus.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix
{
    public class SignalsPanel : Panel
    {

        protected override Point ScrollToControl(Control activeControl)
        {
            return this.AutoScrollPosition;
        }
    }
}
