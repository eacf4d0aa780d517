// Stand-in for the MetroFramework library's colour and theme choices: the enums the program names,
// and the colours a stand-in control draws with.
using System.Drawing;

namespace MetroFramework
{
    public enum MetroColorStyle
    {
        Blue,
        Green,
        Orange,
        Red,
        Teal
    }

    public enum MetroThemeStyle
    {
        Light
    }

    internal static class MetroColors
    {
        public static Color Of(MetroColorStyle style)
        {
            switch (style)
            {
                case MetroColorStyle.Green: return Color.FromArgb(0, 177, 89);
                case MetroColorStyle.Orange: return Color.FromArgb(243, 119, 53);
                case MetroColorStyle.Red: return Color.FromArgb(209, 17, 65);
                case MetroColorStyle.Teal: return Color.FromArgb(0, 170, 173);
                default: return Color.FromArgb(0, 174, 219);
            }
        }

        public static Color Back(MetroThemeStyle theme) => Color.White;

        public static Color Fore(MetroThemeStyle theme) => Color.FromArgb(17, 17, 17);
    }
}
