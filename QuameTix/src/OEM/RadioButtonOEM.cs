/*
 * Supplies radio buttons with a font, per-state border and text colors, a fill read from
 * JalvirixOem.CorporativeColor, and lookups keyed by label style. The font and state colors match
 * CheckboxOEM value for value. GetForeColor and GetFontSize match LabelOEM's, and all three style
 * methods match TextBoxOEM's, so a change meant for all of them has to be made in each.
 */
using System.Drawing;

namespace QuameTix.OEM
{
    public static class RadioButtonOEM
    {
        public static string FontName => "Segoe UI";

        /// <summary>
        /// No unit is given, so the Font constructor measures 9 in points. Each read returns a new
        /// Font that the caller must dispose.
        /// </summary>
        public static Font MyFont => new Font(FontName, 9f, FontStyle.Regular);


        // Border related colors
        public static Color BorderColorHover => Color.FromArgb(51, 51, 51);
        public static Color BorderColorPress => Color.FromArgb(153, 153, 153);
        public static Color BorderColorDisabled => Color.FromArgb(204, 204, 204);
        public static Color BorderColorNormal => Color.FromArgb(153, 153, 153);

        // ForeColor related colors
        public static Color ForeColorHover => Color.FromArgb(153, 153, 153);
        public static Color ForeColorPress => Color.FromArgb(153, 153, 153);
        public static Color ForeColorDisabled => Color.FromArgb(136, 136, 136);
        public static Color ForeColorNormal => Color.FromArgb(17, 17, 17);


        // BackColor related colors

        public static Color FillColor => JalvirixOem.CorporativeColor;

        // Color returned depending on setting style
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
            // Gives exactly what GetForeColor gives for every style: DimGray for Title and Black
            // otherwise.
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
