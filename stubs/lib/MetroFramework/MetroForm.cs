// Stand-in for the MetroFramework library's form: a Windows Forms form that keeps the Metro style
// settings the program gives it and draws a coloured band along its top.
using System.Drawing;
using System.Windows.Forms;

namespace MetroFramework.Forms
{
    public enum MetroFormShadowType
    {
        None,
        Flat,
        DropShadow,
        AeroShadow
    }

    /// <summary>
    /// The border choices of a Metro form. Their values are the Windows Forms border styles, so the
    /// form's BorderStyle property is of that type and BorderStyle.X names inside a form's own code
    /// keep meaning the Windows Forms values.
    /// </summary>
    public static class MetroFormBorderStyle
    {
        public const BorderStyle None = System.Windows.Forms.BorderStyle.None;
    }

    public class MetroForm : Form
    {
        private MetroColorStyle _style = MetroColorStyle.Blue;
        private MetroThemeStyle _theme = MetroThemeStyle.Light;

        public MetroColorStyle Style
        {
            get { return _style; }
            set { _style = value; Invalidate(); }
        }

        public MetroThemeStyle Theme
        {
            get { return _theme; }
            set { _theme = value; BackColor = MetroColors.Back(value); ForeColor = MetroColors.Fore(value); }
        }

        public MetroFormShadowType ShadowType { get; set; } = MetroFormShadowType.Flat;

        /// <summary>Lets the user resize the form by its border; a form without a border stays so.</summary>
        public bool Resizable
        {
            get { return FormBorderStyle == FormBorderStyle.Sizable || FormBorderStyle == FormBorderStyle.SizableToolWindow; }
            set
            {
                if (value == Resizable || FormBorderStyle == FormBorderStyle.None)
                    return;
                if (FormBorderStyle == FormBorderStyle.FixedToolWindow || FormBorderStyle == FormBorderStyle.SizableToolWindow)
                    FormBorderStyle = value ? FormBorderStyle.SizableToolWindow : FormBorderStyle.FixedToolWindow;
                else
                    FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle;
            }
        }

        /// <summary>
        /// The window is made with the client size the form was laid out with, as Windows Forms
        /// makes it (Mono counts the caption that a fixed form without a control box takes from
        /// its Text only once the window exists, so such a dialog lost the bottom of its layout).
        /// </summary>
        protected override void CreateHandle()
        {
            Size client = ClientSize;
            base.CreateHandle();
            if (WindowState == FormWindowState.Normal)
                ClientSize = client;
        }

        /// <summary>Kept as given; the window manager moves the form.</summary>
        public bool Movable { get; set; } = true;

        /// <summary>Kept as given; the forms only ever set it to false.</summary>
        public bool ShowMessageCancel { get; set; }

        private BorderStyle _borderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

        /// <summary>None draws no line around the form; any other value draws a one-pixel line.</summary>
        public BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; Invalidate(); }
        }

        public MetroForm()
        {
            BackColor = MetroColors.Back(_theme);
            ForeColor = MetroColors.Fore(_theme);
        }

        /// <summary>
        /// Closing a form validates its controls as Windows Forms does: a modal dialog none, any
        /// other form only its active control (Mono's Form otherwise validates every control it
        /// holds, so a form that closes raises the Validated events of all of them).
        /// </summary>
        public override bool ValidateChildren()
        {
            return Modal || Validate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var brush = new SolidBrush(MetroColors.Of(_style)))
            {
                e.Graphics.FillRectangle(brush, 0, 0, ClientSize.Width, 5);
            }
            if (_borderStyle != System.Windows.Forms.BorderStyle.None)
            {
                using (var pen = new Pen(MetroColors.Of(_style)))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
                }
            }
        }
    }
}
