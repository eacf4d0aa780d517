/*
 * Maps a label style to a text color and a font size, with the font name held fixed.
 */
using System.Drawing;

namespace QuameTix.OEM
{
    /// <summary>
    /// Label styling chosen by JalvirixLabelStyle.
    /// </summary>
    public static class LabelOEM
    {
        public static string FontName => "Segoe UI";

        /* Color returned depending on setting style */
        public static Color GetForeColor(JalvirixLabelStyle style)
        {
            switch (style)
            {
                // Only Title gets DimGray. Small, Subtitle and any other value fall through to
                // Black.
                case JalvirixLabelStyle.Title:
                    return Color.DimGray;
                case JalvirixLabelStyle.Small:
                case JalvirixLabelStyle.Subtitle:
                default:
                    return Color.Black;
            }
        }

        /* Font size returned depending on setting style */
        public static float GetFontSize(JalvirixLabelStyle style)
        {
            switch (style)
            {
                // Title gives 12, Subtitle 10, and Small or any other value 9. The unit is left to
                // whoever builds the font from this number.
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
