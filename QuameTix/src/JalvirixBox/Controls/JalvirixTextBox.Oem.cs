using QuameTix.OEM;

namespace QuameTix
{
    /// <summary>
    /// OEM look of JalvirixTextBox: the TextBoxOEM font and, unless the form set its own, the
    /// TextBoxOEM text colour.
    /// </summary>
    public partial class JalvirixTextBox
    {
        partial void ApplyOemStyle()
        {
            Font = TextBoxOEM.MyFont;
            if (ForeColor == DefaultForeColor)
            {
                ForeColor = TextBoxOEM.ForeColorNormal;
            }
        }
    }
}
