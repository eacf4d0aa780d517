/*
 * Holds the fixed colours used by the UI tabs, plus three helpers. GetBaseColor maps a small index
 * to a base colour and can darken it through GetDarkColor, which scales each RGB channel toward
 * black or toward white. GetForeColorByBackColor picks black or white text for a background from
 * its weighted luminance. Nothing changes after the static readonly fields are set.
 */
using System.Drawing;

namespace QuameTix
{
    internal static class JalvirixColors
    {
        #region CONSTANTS
        /// <summary>
        /// GetBaseColor maps indexes 0, 1, 2, 3, 6 and 7 to these fields, with index 3 taking
        /// COLOR_11.
        /// </summary>
        private static readonly Color COLOR_0 = Color.FromArgb(39, 174, 96);
        private static readonly Color COLOR_1 = Color.FromArgb(231, 76, 60);
        private static readonly Color COLOR_2 = Color.FromArgb(155, 89, 182);
        private static readonly Color COLOR_11 = Color.FromArgb(243, 156, 18);
        private static readonly Color COLOR_6 = Color.FromArgb(221, 235, 247);
        private static readonly Color COLOR_7 = Color.FromArgb(252, 228, 214);
        #endregion

        #region CONFIG TAB
        public static readonly Color SUB_CONNECTED = Color.Green;
        public static readonly Color SUB_WAITING = Color.DarkGoldenrod;
        public static readonly Color SUB_DISCONNECTED = Color.Brown;
        public static readonly Color SUB_FORECOLOR = Color.White;
        #endregion

        #region SIGNAL TAB
        public static readonly Color BACK_CELL_GENERAL = Color.LightBlue;
        public static readonly Color BACK_CELL_VIRTUAL = Color.Bisque;
        public static readonly Color BACK_CELL_DEFAULT = Color.White;
        public static readonly Color BACK_CELL_UPDATE = Color.Wheat;

        /// <summary>
        /// Disabled cells use the same grey for back and fore colour, so their text does not stand
        /// out from the cell.
        /// </summary>
        public static readonly Color BACK_CELL_DISABLED = Color.FromArgb(255, 150, 150, 150);
        public static readonly Color FORE_CELL_ENABLED = Color.Black;
        public static readonly Color FORE_CELL_DISABLED = Color.FromArgb(255, 150, 150, 150);

        public static readonly Color SIGNALS_COUNT_OK = Color.Green;
        public static readonly Color SIGNALS_COUNT_NOK = Color.Brown;

        public static readonly Color CALITEM_PERIODIC = Color.Green;
        public static readonly Color CALITEM_RANGE = Color.Red;

        public static readonly Color BACNET_OBJECTID_CONTAINED = Color.LightSalmon;
        public static readonly Color BACNET_OBJECTID_NOTALLOWED = Color.LightGray;
        public static readonly Color BACNET_OBJECTID_ALLOWED = Color.Beige;

        #endregion

        #region MONITORING TAB
        public static readonly Color DIAG_LOG_ENABLED = Color.Red;
        public static readonly Color DIAGNOSTIC_UPDATECELL = Color.Wheat;

        
        public static readonly Color DIAGNOSTIC_RX_MSG_FORECOLOR = Color.Blue;
        public static readonly Color DIAGNOSTIC_TX_MSG_FORECOLOR = Color.FromArgb(0xCC, 0x66, 0);
        public static readonly Color DIAGNOSTIC_HIGHLIGHT_BACKCOLOR = Color.Yellow;
        #endregion

        /// <summary>
        /// Base colour indexes named by what they paint; IDU is the index the indoor-unit group
        /// rows alternate on (5, shown white and its darker shade).
        /// </summary>
        public enum ColorTemplate
        {
            IDU = 5
        }

        #region FUNCTIONS
        /// <summary>
        /// Returns a base color to be used on MAPS
        /// </summary>
        /// <param name="colorIndex">Index of color 0-1-2-3-6-7</param>
        /// <param name="darkColor">If is true a 0.95 correction factor is applied</param>
        /// <returns></returns>
        public static Color GetBaseColor(int colorIndex, bool darkColor = false)
        {
            Color baseColor;

            // Indexes 4, 5 and any value not listed fall to white, which is how ColorTemplate.IDU
            // (5) yields white.
            switch (colorIndex)
            {
                case 0:
                    baseColor = COLOR_0;
                    break;
                case 1:
                    baseColor = COLOR_1;
                    break;
                case 2:
                    baseColor = COLOR_2;
                    break;
                case 3:
                    baseColor = COLOR_11;
                    break;
                case 6:
                    baseColor = COLOR_6;
                    break;
                case 7:
                    baseColor = COLOR_7;
                    break;
                default:
                    baseColor = Color.White;
                    break;
            }

            // Dark shades scale each channel by 0.95, so white 255 becomes 242 and COLOR_0 (39,
            // 174, 96) becomes (37, 165, 91) after truncation.
            if (darkColor)
                return GetDarkColor(baseColor, 0.95f);

            return baseColor;
        }

        public static Color GetDarkColor(Color baseColor,float correctionFactor)
        {
            float red = baseColor.R;
            float green = baseColor.G;
            float blue = baseColor.B;

            // A factor below 1 darkens by multiplying each channel. Otherwise each channel moves
            // by factor times its gap to 255, so 1 gives 255 in every channel and anything larger
            // gives values above 255, which Color.FromArgb rejects with ArgumentException. A
            // factor of 0 gives black, and a negative factor gives negative channels, which
            // FromArgb also rejects.
            if (correctionFactor < 1f)
            {
                red *= correctionFactor;
                green *= correctionFactor;
                blue *= correctionFactor;
            }
            else
            {
                red = (255 - red) * correctionFactor + red;
                green = (255 - green) * correctionFactor + green;
                blue = (255 - blue) * correctionFactor + blue;
            }

            // The int cast truncates, so 165.3 becomes 165; alpha is copied unchanged.
            return Color.FromArgb(baseColor.A, (int)red, (int)green, (int)blue);
        }

        public static Color GetForeColorByBackColor(Color backColor)
        {
            // The weights sum to 1, so luminance runs from 0 for black to 1 for white.
            var luminance = (0.299 * backColor.R + 0.587 * backColor.G + 0.114 * backColor.B) / 255;

            // Light backgrounds get black text: white scores 1.0 and gets black, while COLOR_0
            // scores about 0.49 and gets white. A score of exactly 0.5 counts as dark.
            return luminance > 0.5 ? Color.Black : Color.White;
        }
        #endregion


    }
}
