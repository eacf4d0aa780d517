using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Text box with a JalvirixStyle. The OEM font and colour are applied by
    /// JalvirixTextBox.Oem.cs.
    /// </summary>
    public partial class JalvirixTextBox : TextBox
    {
        private JalvirixTextBoxStyle jalvirixStyle = JalvirixTextBoxStyle.Default;

        public JalvirixTextBoxStyle JalvirixStyle
        {
            get { return jalvirixStyle; }
            set
            {
                jalvirixStyle = value;
                if (jalvirixStyle == JalvirixTextBoxStyle.OEM)
                {
                    ApplyOemStyle();
                }
            }
        }

        partial void ApplyOemStyle();
    }
}
