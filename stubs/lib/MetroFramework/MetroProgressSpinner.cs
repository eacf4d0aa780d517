// Stand-in for the MetroFramework library's progress spinner: a control that draws an arc, as long
// as Value is of Maximum, turning at Speed while it is visible.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MetroFramework.Controls
{
    public class MetroProgressSpinner : Control
    {
        private readonly Timer _timer = new Timer { Interval = 50 };
        private float _angle;
        private int _value;
        private int _maximum = 100;

        public MetroProgressSpinner()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Size = new Size(16, 16);
            _timer.Tick += (s, e) => { _angle = (_angle + 6f * Speed) % 360f; Invalidate(); };
        }

        public MetroColorStyle Style { get; set; } = MetroColorStyle.Blue;

        /// <summary>Turns of the arc, in steps of six degrees a tick.</summary>
        public float Speed { get; set; } = 1f;

        public int Value
        {
            get { return _value; }
            // Values out of range are clamped here, and at 0 no arc is drawn. MetroFramework's
            // spinner throws for a value outside its range other than -1, and at -1 it spins
            // without end.
            set { _value = Math.Max(0, Math.Min(value, _maximum)); Invalidate(); }
        }

        public int Maximum
        {
            get { return _maximum; }
            set { _maximum = Math.Max(1, value); _value = Math.Min(_value, _maximum); Invalidate(); }
        }

        /// <summary>Whether the spinner takes the focus.</summary>
        public bool UseSelectable
        {
            get { return GetStyle(ControlStyles.Selectable); }
            set { SetStyle(ControlStyles.Selectable, value); }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            _timer.Enabled = Visible;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int side = Math.Min(ClientSize.Width, ClientSize.Height) - 4;
            if (side <= 0)
                return;
            float sweep = 360f * _value / _maximum;
            if (sweep <= 0f)
                return;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (var pen = new Pen(MetroColors.Of(Style), Math.Max(2f, side / 8f)))
            {
                e.Graphics.DrawArc(pen, 2, 2, side, side, _angle, sweep);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
