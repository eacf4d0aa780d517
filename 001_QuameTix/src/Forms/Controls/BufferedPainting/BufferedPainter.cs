using System;
using System.Windows.Forms.VisualStyles;

namespace QuameTix.Forms.Controls.BufferedPainting
{
    /// <summary>
    /// Painting of a control's visual states (TState, e.g. ComboBoxState) through the Windows
    /// buffered-paint API, which fades between states. DropDownColumnBase asks only whether it can
    /// be used here.
    /// </summary>
    public static class BufferedPainter<TState> where TState : struct
    {
        /// <summary>
        /// The buffered-paint API is part of the Windows visual styles from Windows Vista (6.0) on;
        /// anywhere else (an older Windows, Mono on another system, visual styles off) it is not.
        /// </summary>
        public static bool IsSupported()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT
                && Environment.OSVersion.Version.Major >= 6
                && VisualStyleRenderer.IsSupported;
        }
    }
}
