// Stand-in for the Visual Basic Power Packs shapes: a container control that draws the line shapes
// put in it.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.VisualBasic.PowerPacks
{
    public abstract class Shape
    {
        private Color _borderColor = SystemColors.WindowText;
        private bool _visible = true;

        public string Name { get; set; } = "";

        /// <summary>Kept as given: a shape here takes no mouse or keyboard input.</summary>
        public bool Enabled { get; set; } = true;

        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; Invalidate(); }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; Invalidate(); }
        }

        public ShapeContainer Parent { get; internal set; }

        protected void Invalidate()
        {
            Parent?.Invalidate();
        }

        internal abstract void Draw(Graphics graphics);
    }

    public class LineShape : Shape
    {
        private int _x1, _y1, _x2, _y2;

        public int X1 { get { return _x1; } set { _x1 = value; Invalidate(); } }
        public int Y1 { get { return _y1; } set { _y1 = value; Invalidate(); } }
        public int X2 { get { return _x2; } set { _x2 = value; Invalidate(); } }
        public int Y2 { get { return _y2; } set { _y2 = value; Invalidate(); } }

        internal override void Draw(Graphics graphics)
        {
            // Always a one-pixel solid pen in BorderColor. The library's LineShape also draws with
            // its BorderWidth and BorderStyle, and its shapes raise mouse events, which these do
            // not.
            using (var pen = new Pen(BorderColor))
            {
                graphics.DrawLine(pen, _x1, _y1, _x2, _y2);
            }
        }
    }

    public class ShapeCollection : Collection<Shape>
    {
        private readonly ShapeContainer _owner;

        internal ShapeCollection(ShapeContainer owner)
        {
            _owner = owner;
        }

        public void AddRange(Shape[] shapes)
        {
            foreach (Shape shape in shapes)
                Add(shape);
        }

        protected override void InsertItem(int index, Shape item)
        {
            base.InsertItem(index, item);
            item.Parent = _owner;
            _owner.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
            _owner.Invalidate();
        }
    }

    /// <summary>A transparent control, filling its parent, on which its shapes are drawn.</summary>
    public class ShapeContainer : UserControl
    {
        public ShapeContainer()
        {
            Shapes = new ShapeCollection(this);
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            BackColor = Color.Transparent;
            Dock = DockStyle.Fill;
        }

        public ShapeCollection Shapes { get; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (Shape shape in Shapes)
            {
                if (shape.Visible)
                    shape.Draw(e.Graphics);
            }
        }
    }
}
