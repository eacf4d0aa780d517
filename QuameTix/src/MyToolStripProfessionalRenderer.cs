using System.Drawing;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Renderer of frmMain's menu bar: the item under the mouse or open is filled with the OEM
    /// colour (lightened inside the drop-downs) instead of the system highlight.
    /// </summary>
    public class MyToolStripProfessionalRenderer : ToolStripProfessionalRenderer
    {
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            if (!e.Item.Selected && !e.Item.Pressed)
            {
                base.OnRenderMenuItemBackground(e);
                return;
            }
            Color color = e.Item.IsOnDropDown ? ControlPaint.LightLight(JalvirixOem.CorporativeColor) : ControlPaint.Light(JalvirixOem.CorporativeColor);
            using (SolidBrush brush = new SolidBrush(color))
            {
                e.Graphics.FillRectangle(brush, new Rectangle(Point.Empty, e.Item.Size));
            }
        }
    }
}
