// Stand-in for the SharpColorPicker control: a field of colours, hue from left to right and
// saturation from top to bottom at full brightness, on which a click or a drag picks the colour.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SharpColorPicker
{
    public class SharpColorPicker : Control
    {
        private Color _color = Color.White;
        private Bitmap _field;

        public event EventHandler ColorChanged;

        public SharpColorPicker()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color.ToArgb() == value.ToArgb())
                    return;
                _color = value;
                Invalidate();
                ColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The colour at a point of the field: hue by x, saturation by y, full brightness.</summary>
        private static Color ColorAt(int x, int y, int width, int height)
        {
            double hue = width <= 1 ? 0 : 360.0 * Math.Max(0, Math.Min(x, width - 1)) / (width - 1);
            double saturation = height <= 1 ? 1 : 1.0 - (double)Math.Max(0, Math.Min(y, height - 1)) / (height - 1);
            return FromHsv(hue, saturation, 1.0);
        }

        private static Color FromHsv(double hue, double saturation, double value)
        {
            double c = value * saturation;
            double h = (hue % 360.0) / 60.0;
            double x = c * (1 - Math.Abs(h % 2 - 1));
            double r = 0, g = 0, b = 0;
            if (h < 1) { r = c; g = x; }
            else if (h < 2) { r = x; g = c; }
            else if (h < 3) { g = c; b = x; }
            else if (h < 4) { g = x; b = c; }
            else if (h < 5) { r = x; b = c; }
            else { r = c; b = x; }
            double m = value - c;
            return Color.FromArgb((int)Math.Round((r + m) * 255), (int)Math.Round((g + m) * 255), (int)Math.Round((b + m) * 255));
        }

        private Point PointOf(Color color)
        {
            int width = Math.Max(1, ClientSize.Width - 1);
            int height = Math.Max(1, ClientSize.Height - 1);
            return new Point((int)Math.Round(color.GetHue() / 360.0 * width), (int)Math.Round((1.0 - color.GetSaturation()) * height));
        }

        protected override void OnResize(EventArgs e)
        {
            _field?.Dispose();
            _field = null;
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int width = ClientSize.Width, height = ClientSize.Height;
            if (width <= 0 || height <= 0)
                return;
            if (_field == null)
            {
                _field = new Bitmap(width, height);
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                        _field.SetPixel(x, y, ColorAt(x, y, width, height));
            }
            e.Graphics.DrawImageUnscaled(_field, 0, 0);
            Point p = PointOf(_color);
            e.Graphics.DrawEllipse(Pens.Black, p.X - 5, p.Y - 5, 10, 10);
            e.Graphics.DrawEllipse(Pens.White, p.X - 4, p.Y - 4, 8, 8);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
                Color = ColorAt(e.X, e.Y, ClientSize.Width, ClientSize.Height);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
                Color = ColorAt(e.X, e.Y, ClientSize.Width, ClientSize.Height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _field?.Dispose();
            base.Dispose(disposing);
        }
    }
}
