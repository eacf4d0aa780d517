/*
 * Recolors bitmaps: every pixel whose ARGB is not opaque white takes a new RGB while keeping its
 * own alpha. The OEM helper picks that color from the enabled state.
 */
using System;
using System.Drawing;

namespace QuameTix
{
    public static class IntesisImages
    {

        /// <summary>
        /// Enabled images take CorporativeColor and disabled ones take DisabledColor.
        /// </summary>
        public static Bitmap ConvertImageByOem(Bitmap imageBase, bool enabled = true)
        {
            Color colorFinal = enabled ? JalvirixOem.CorporativeColor : JalvirixOem.DisabledColor;

            return SetImageColor(imageBase, colorFinal);
        }

        public static Bitmap SetImageColor(Bitmap imageBase, Color newColor)
        {
            Bitmap finalImage;

            try
            {
                // Works on a copy; on any exception the error is logged and the untouched input is
                // returned.
                finalImage = new Bitmap(imageBase);

                // y runs over columns and x over rows, matching GetPixel(y, x).
                for (int y = 0; y < finalImage.Width; y++)
                {
                    for (int x = 0; x < finalImage.Height; x++)
                    {
                        //get the pixel from the original image
                        Color originalColor = finalImage.GetPixel(y, x);

                        //recolor every pixel that is not white, keeping its alpha
                        if (!Color.White.ToArgb().Equals(originalColor.ToArgb()))
                        {
                            // Example: a pixel (A 128, R 0, G 0, B 0) with the color (10, 20, 30)
                            // becomes (128, 10, 20, 30). A white pixel with alpha below 255 does
                            // not match Color.White, so it is recolored too.
                            originalColor = Color.FromArgb(originalColor.A, newColor.R, newColor.G, newColor.B);

                            //set the new image's pixel to the new color
                            finalImage.SetPixel(y, x, originalColor);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(Properties.Resources.message_errorModifyColor, ex);
                return imageBase;
            }

            return finalImage;
        }

    }
}
