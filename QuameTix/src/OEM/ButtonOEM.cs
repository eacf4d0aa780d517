/*
 * Supplies fixed fonts and colors for buttons in four states: normal, hover, press and disabled.
 * Every property is an expression-bodied getter, so each read builds its value anew, and MyFont
 * returns a new Font each time, which the caller then owns and should dispose.
 */
using System.Drawing;

namespace QuameTix.OEM
{
    public static class ButtonOEM
    {
        public static string FontName => "Segoe UI";

        /// <summary>
        /// The size is in pixels (GraphicsUnit.Pixel), so 11 stays 11 device pixels instead of
        /// scaling the way a point size would.
        /// </summary>
        public static Font MyFont => new Font(FontName, 11.0f, FontStyle.Bold, GraphicsUnit.Pixel);


        // Border related colors
        public static Color BorderColorHover => Color.FromArgb(102, 102, 102);
        public static Color BorderColorPress => Color.FromArgb(51, 51, 51);
        public static Color BorderColorDisabled => Color.FromArgb(155, 155, 155);
        public static Color BorderColorNormal => Color.FromArgb(204, 204, 204);

        // ForeColor related colors
        public static Color ForeColorHover => Color.FromArgb(255, 255, 255);
        public static Color ForeColorPress => Color.FromArgb(255, 255, 255);
        public static Color ForeColorDisabled => Color.FromArgb(136, 136, 136);
        public static Color ForeColorNormal => Color.FromArgb(0, 0, 0);

        // BackColor related colors
        public static Color BackColorHover => Color.FromArgb(102, 102, 102);
        public static Color BackColorPress => Color.FromArgb(51, 51, 51);
        public static Color BackColorDisabled => Color.FromArgb(204, 204, 204);
        public static Color BackColorNormal => Color.FromArgb(238, 238, 238);
    }
}
