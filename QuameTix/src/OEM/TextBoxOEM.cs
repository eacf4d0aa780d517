/*
 * Supplies text boxes with a 9-point font and with border colors for the focused, normal, disabled
 * and error states, plus text and back colors and lookups keyed by label style. The focused border
 * follows JalvirixOem.CorporativeColor on each read, and the error border is plain red. Every
 * getter builds its value on each read, so MyFont hands back a new Font each time.
 */
using System.Drawing;

namespace QuameTix.OEM
{
    public static class TextBoxOEM
    {
        public static string FontName => "Segoe UI";

        public static Font MyFont => new Font(FontName, 9.0f, FontStyle.Regular,GraphicsUnit.Point);

        // Borders related colors
        public static Color BorderColorFocused => JalvirixOem.CorporativeColor;
        public static Color BorderColorDisabled => Color.FromArgb(155, 155, 155);
        public static Color BorderColorNormal => Color.FromArgb(180, 180, 180);
        public static Color BorderColorError => Color.Red; 

        // Foreground color related
        public static Color ForeColorNormal => Color.FromArgb(0,0,0);

        // Background color related colors
        public static Color BackColorNormal => Color.Empty;


        /* Color returned depending on setting style */
        public static Color GetForeColor(JalvirixLabelStyle style)
        {
            switch (style)
            {
                case JalvirixLabelStyle.Title:
                    return Color.DimGray;
                case JalvirixLabelStyle.Small:
                case JalvirixLabelStyle.Subtitle:
                default:
                    return Color.Black;
            }
        }

        // Color returned depending on setting style
        public static Color GetBoxColor(JalvirixLabelStyle style)
        {
            // Gives the same result as GetForeColor for every style, so the two differ only in
            // name.
            switch (style)
            {
                case JalvirixLabelStyle.Title:
                    return Color.DimGray;
                case JalvirixLabelStyle.Small:
                case JalvirixLabelStyle.Subtitle:
                default:
                    return Color.Black;
            }
        }

        // Font size returned depending on setting style
        public static float GetFontSize(JalvirixLabelStyle style)
        {
            switch (style)
            {
                case JalvirixLabelStyle.Title:
                    return 12f;
                case JalvirixLabelStyle.Subtitle:
                    return 10f;
                case JalvirixLabelStyle.Small:
                    return 9f;
                default:
                    return 9f;
            }
        }
    }
}
