// Stand-in for the MetroFramework library's controls: each is the Windows Forms control it looks
// like, keeping the Metro settings the program gives it.
using System.ComponentModel;
using System.Windows.Forms;

namespace MetroFramework.Controls
{
    public class MetroCheckBox : CheckBox
    {
    }

    public class MetroComboBox : ComboBox
    {
        /// <summary>Whether the combo box takes the focus; false keeps it from taking it.</summary>
        public bool UseSelectable
        {
            get { return GetStyle(ControlStyles.Selectable); }
            set { SetStyle(ControlStyles.Selectable, value); }
        }
    }

    public class MetroPanel : Panel
    {
        public MetroPanel()
        {
            AutoScroll = true;
        }

        /// <summary>Width of the horizontal scroll bar; the system scroll bar keeps its own size.</summary>
        public int HorizontalScrollbarSize { get; set; } = 10;

        public bool HorizontalScrollbarBarColor { get; set; } = true;

        public bool HorizontalScrollbarHighlightOnWheel { get; set; }

        /// <summary>Width of the vertical scroll bar; the system scroll bar keeps its own size.</summary>
        public int VerticalScrollbarSize { get; set; } = 10;

        public bool VerticalScrollbarBarColor { get; set; } = true;

        public bool VerticalScrollbarHighlightOnWheel { get; set; }
    }

    public class MetroContextMenu : ContextMenuStrip
    {
        public MetroContextMenu(IContainer container) : base(container)
        {
        }
    }

    public class MetroProgressBar : ProgressBar
    {
        private ProgressBarStyle progressBarStyle = ProgressBarStyle.Continuous;

        /// <summary>
        /// The look the program asks for (Blocks, Continuous or Marquee). It is kept apart from the
        /// Windows Forms style, which stays a plain bar, so Increment keeps working while the
        /// program shows a marquee: its transfer forms step the bar without setting it back.
        /// </summary>
        public ProgressBarStyle ProgressBarStyle
        {
            get { return progressBarStyle; }
            set { progressBarStyle = value; }
        }
    }
}
