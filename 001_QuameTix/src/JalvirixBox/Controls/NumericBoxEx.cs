using System.Windows.Forms;
using QuameTix.OEM;

namespace QuameTix
{
    /// <summary>
    /// Numeric up-down box with a JalvirixStyle; OEM applies the NumericBoxOEM font. Typed text is
    /// checked and clamped by NumericUpDown itself, so Value always lies between Minimum and
    /// Maximum.
    /// </summary>
    public class NumericBoxEx : NumericUpDown
    {
        private JalvirixNumericBoxStyle jalvirixStyle = JalvirixNumericBoxStyle.Default;

        public JalvirixNumericBoxStyle JalvirixStyle
        {
            get { return jalvirixStyle; }
            set
            {
                jalvirixStyle = value;
                if (jalvirixStyle == JalvirixNumericBoxStyle.OEM)
                {
                    Font = NumericBoxOEM.MyFont;
                }
            }
        }
    }
}
