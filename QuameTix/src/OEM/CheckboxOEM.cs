/*
 * Supplies checkboxes with a font and per-state border and text colors, and takes the fill from
 * JalvirixOem.CorporativeColor on each read. MyFont builds a new Font on every read, and because
 * no unit is passed the constructor measures 9 in points.
 */
using System.Drawing;

namespace QuameTix.OEM
{
    public static class CheckboxOEM
    {
        public static string FontName => "Segoe UI";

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
    }
}
