/*
 * Gives numeric boxes a 9-point regular Segoe UI font, built anew on every read.
 */
using System.Drawing;

namespace QuameTix.OEM
{
    public static class NumericBoxOEM
    {
        public static string FontName => "Segoe UI";

        public static Font MyFont => new Font(FontName, 9f, FontStyle.Regular, GraphicsUnit.Point);

    }
}
