/*
 * Panel that draws a one-pixel frame along its client edge after normal painting. ResizeRedraw
 * repaints the whole panel on resize, so the frame follows the new edges instead of leaving old
 * lines behind.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Panel framed by a one-pixel line in BorderColor. A transparent BorderColor draws no frame.
    /// </summary>
    public class CustomPanel : Panel
    {
        private Color borderColor = Color.Transparent;

        public CustomPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Any colour with alpha 0 skips the frame, not only Color.Transparent.
            if (borderColor.A == 0)
            {
                return;
            }
            using (Pen pen = new Pen(borderColor))
            {
                // A one-pixel pen covers width + 1 pixels, so subtracting 1 keeps the right and
                // bottom lines inside the client area.
                e.Graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            }
        }
    }
}
