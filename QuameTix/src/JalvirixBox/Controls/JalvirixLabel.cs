using System.Drawing;
using System.Windows.Forms;
using QuameTix.OEM;

namespace QuameTix
{
    /// <summary>
    /// Label whose JalvirixStyle picks the font size and colour from LabelOEM. Default leaves the
    /// font and colour the form gives it.
    /// </summary>
    public class JalvirixLabel : Label
    {
        private JalvirixLabelStyle jalvirixStyle = JalvirixLabelStyle.Default;

        public JalvirixLabelStyle JalvirixStyle
        {
            get { return jalvirixStyle; }
            set
            {
                jalvirixStyle = value;
                ApplyStyle();
            }
        }

        private void ApplyStyle()
        {
            if (jalvirixStyle == JalvirixLabelStyle.Default)
            {
                return;
            }
            Font = new Font(LabelOEM.FontName, LabelOEM.GetFontSize(jalvirixStyle), FontStyle.Regular);
            ForeColor = LabelOEM.GetForeColor(jalvirixStyle);
        }
    }
}
