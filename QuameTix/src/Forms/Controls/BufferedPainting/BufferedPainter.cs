using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace QuameTix.Forms.Controls.BufferedPainting
{
    /// <summary>
    /// Buffered animation of the visual-style transitions of the drop-down controls. It needs the
    /// Windows theme engine of Vista or later with visual styles on; elsewhere the controls paint
    /// straight away.
    /// </summary>
    /// <typeparam name="TState">The visual state type of the control (for example ComboBoxState).</typeparam>
    internal class BufferedPainter<TState>
    {
        /// <summary>
        /// True when buffered painting can be used on this system.
        /// </summary>
        public static bool IsSupported()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT
                && Environment.OSVersion.Version.Major >= 6
                && Type.GetType("Mono.Runtime") == null
                && Application.RenderWithVisualStyles
                && VisualStyleRenderer.IsSupported;
        }
    }
}
