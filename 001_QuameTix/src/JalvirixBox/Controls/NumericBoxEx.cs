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

        /// <summary>
        /// Mono leaves ChangingText set when the value's text is the text already shown (the box
        /// then raises no TextChanged to clear it), and so takes the next typed change for its
        /// own: the box showed the number typed and kept the one before.
        /// </summary>
        protected override void UpdateEditText()
        {
            base.UpdateEditText();
            ChangingText = false;
        }
    }
}
