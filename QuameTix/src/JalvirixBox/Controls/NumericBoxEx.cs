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
        /// The text the box shows for its Value. ChangingText is cleared after it, as Windows
        /// Forms does: Mono leaves it set when the text is unchanged (no TextChanged clears it),
        /// and the next number typed then did not count as the user's edit, so Value kept the old
        /// number (a Subnet of 7 typed in the LON form was saved as 0).
        /// </summary>
        protected override void UpdateEditText()
        {
            base.UpdateEditText();
            ChangingText = false;
        }
    }
}
