// Stand-in for the DockPanelSuite VS2012 light theme package: a theme that draws the pane tabs, the
// pane captions and the auto-hide tabs in plain light colours, and takes the docking library's
// built-in parts for everything else (panes, windows, splitters, drag indicators).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    public class VS2012LightTheme : ThemeBase
    {
        internal static readonly Color Back = Color.FromArgb(239, 239, 242);
        internal static readonly Color Active = Color.FromArgb(0, 122, 204);
        internal static readonly Color Inactive = Color.FromArgb(204, 206, 219);
        internal static readonly Color Text = Color.FromArgb(30, 30, 30);

        public VS2012LightTheme()
        {
            using (var panel = new DockPanel())
            {
                DockPanelExtender builtIn = panel.Theme.Extender;
                Extender.DockPaneFactory = builtIn.DockPaneFactory;
                Extender.DockPaneSplitterControlFactory = builtIn.DockPaneSplitterControlFactory;
                Extender.WindowSplitterControlFactory = builtIn.WindowSplitterControlFactory;
                Extender.FloatWindowFactory = builtIn.FloatWindowFactory;
                Extender.DockWindowFactory = builtIn.DockWindowFactory;
                Extender.AutoHideWindowFactory = builtIn.AutoHideWindowFactory;
                Extender.PaneIndicatorFactory = builtIn.PaneIndicatorFactory;
                Extender.PanelIndicatorFactory = builtIn.PanelIndicatorFactory;
                Extender.DockOutlineFactory = builtIn.DockOutlineFactory;
                Extender.DockIndicatorFactory = builtIn.DockIndicatorFactory;
            }
            Extender.DockPaneStripFactory = new LightStripFactory();
            Extender.DockPaneCaptionFactory = new LightCaptionFactory();
            Extender.AutoHideStripFactory = new LightAutoHideStripFactory();
        }

        private sealed class LightStripFactory : DockPanelExtender.IDockPaneStripFactory
        {
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane) => new LightPaneStrip(pane);
        }

        private sealed class LightCaptionFactory : DockPanelExtender.IDockPaneCaptionFactory
        {
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) => new LightPaneCaption(pane);
        }

        private sealed class LightAutoHideStripFactory : DockPanelExtender.IAutoHideStripFactory
        {
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) => new LightAutoHideStrip(panel);
        }
    }

    /// <summary>The tabs of a pane, one after the other from the left, the active one filled.</summary>
    internal class LightPaneStrip : DockPaneStripBase
    {
        private const int Gap = 2;

        public LightPaneStrip(DockPane pane) : base(pane)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Font = SystemFonts.MenuFont;
        }

        /// <summary>A tool window showing a single content needs no tabs: its caption names it.</summary>
        protected override int MeasureHeight()
        {
            if (Appearance == DockPane.AppearanceStyle.ToolWindow && Tabs.Count <= 1)
                return 0;
            return Font.Height + 8;
        }

        /// <summary>
        /// Only repaints here. A tab that runs past the right edge is cut short, or skipped once no
        /// width is left. The library's VS2012 strip instead scrolls such a tab into view and
        /// offers a window list for tabs that do not fit.
        /// </summary>
        protected override void EnsureTabVisible(IDockContent content)
        {
            Invalidate();
        }

        protected override int HitTest(Point point)
        {
            for (int i = 0; i < Tabs.Count; i++)
            {
                if (GetTabBounds(Tabs[i]).Contains(point))
                    return i;
            }
            return -1;
        }

        /// <summary>The tab at the index and the pane's content area below it, in screen coordinates.</summary>
        public override GraphicsPath GetOutline(int index)
        {
            var path = new GraphicsPath();
            Rectangle tab = index >= 0 && index < Tabs.Count ? GetTabBounds(Tabs[index]) : new Rectangle(0, 0, Width, Height);
            path.AddRectangle(RectangleToScreen(tab));
            path.AddRectangle(DockPane.RectangleToScreen(DockPane.DisplayingRectangle));
            return path;
        }

        protected override Rectangle GetTabBounds(Tab tab)
        {
            int x = Gap;
            using (Graphics g = CreateGraphics())
            {
                for (int i = 0; i < Tabs.Count; i++)
                {
                    int width = TextRenderer.MeasureText(g, TabText(Tabs[i]), Font).Width + 16;
                    if (Tabs[i] == tab)
                        return new Rectangle(x, 0, Math.Min(width, Math.Max(0, Width - x)), Height);
                    x += width + Gap;
                }
            }
            return Rectangle.Empty;
        }

        protected override void OnRefreshChanges()
        {
            base.OnRefreshChanges();
            Invalidate();
        }

        /// <summary>
        /// Every tab is drawn as plain text in a filled rectangle. Unlike the library's VS2012
        /// strip, document tabs here get no close button and the strip gets no window-list button.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(VS2012LightTheme.Back);
            for (int i = 0; i < Tabs.Count; i++)
            {
                Rectangle bounds = GetTabBounds(Tabs[i]);
                if (bounds.Width <= 0)
                    continue;
                bool active = DockPane.ActiveContent == Tabs[i].Content;
                Color fill = active ? (DockPane.IsActivated ? VS2012LightTheme.Active : VS2012LightTheme.Inactive) : VS2012LightTheme.Back;
                Color text = active && DockPane.IsActivated ? Color.White : VS2012LightTheme.Text;
                using (var brush = new SolidBrush(fill))
                    e.Graphics.FillRectangle(brush, bounds);
                TextRenderer.DrawText(e.Graphics, TabText(Tabs[i]), Font, bounds, text,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            }
        }

        private static string TabText(Tab tab) => tab.Content.DockHandler.TabText ?? "";
    }

    /// <summary>The title band of a tool window pane, with a close button when its content may close.</summary>
    internal class LightPaneCaption : DockPaneCaptionBase
    {
        public LightPaneCaption(DockPane pane) : base(pane)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Font = SystemFonts.MenuFont;
        }

        protected override int MeasureHeight() => Font.Height + 6;

        private bool CanClose
        {
            get
            {
                IDockContent content = DockPane.ActiveContent;
                return content != null && content.DockHandler.CloseButton && content.DockHandler.CloseButtonVisible;
            }
        }

        private Rectangle CloseBounds => new Rectangle(Width - Height, 0, Height, Height);

        protected override void OnRefreshChanges()
        {
            base.OnRefreshChanges();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            bool activated = DockPane.IsActivated;
            e.Graphics.Clear(activated ? VS2012LightTheme.Active : VS2012LightTheme.Inactive);
            Color text = activated ? Color.White : VS2012LightTheme.Text;
            var textBounds = new Rectangle(4, 0, Width - 8 - (CanClose ? Height : 0), Height);
            TextRenderer.DrawText(e.Graphics, DockPane.CaptionText ?? "", Font, textBounds, text,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            if (CanClose)
            {
                Rectangle close = CloseBounds;
                close.Inflate(-Height / 4, -Height / 4);
                using (var pen = new Pen(text, 1.5f))
                {
                    e.Graphics.DrawLine(pen, close.Left, close.Top, close.Right, close.Bottom);
                    e.Graphics.DrawLine(pen, close.Left, close.Bottom, close.Right, close.Top);
                }
            }
        }

        /// <summary>
        /// Only a close button exists on this caption. The library's VS2012 caption also has
        /// auto-hide (pin) and options buttons.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && CanClose && CloseBounds.Contains(e.Location))
            {
                DockPane.CloseActiveContent();
                return;
            }
            base.OnMouseUp(e);
        }
    }

    /// <summary>The tabs of auto-hidden contents along the edges of the dock panel.</summary>
    internal class LightAutoHideStrip : AutoHideStripBase
    {
        private static readonly DockState[] States = { DockState.DockTopAutoHide, DockState.DockBottomAutoHide, DockState.DockLeftAutoHide, DockState.DockRightAutoHide };

        public LightAutoHideStrip(DockPanel panel) : base(panel)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = VS2012LightTheme.Back;
            Font = SystemFonts.MenuFont;
        }

        protected override int MeasureHeight() => Font.Height + 6;

        /// <summary>
        /// The strip spans the whole dock panel; it is shown only while some content is auto-hidden,
        /// so that where nothing is, it does not lie over the docked windows.
        /// </summary>
        private void ShowOnlyWithTabs()
        {
            bool any = false;
            foreach (DockState state in States)
                any |= GetPanes(state).Count > 0;
            if (Visible != any)
                Visible = any;
        }

        protected override void OnRefreshChanges()
        {
            base.OnRefreshChanges();
            ShowOnlyWithTabs();
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            ShowOnlyWithTabs();
        }

        protected override IDockContent HitTest(Point point)
        {
            foreach (DockState state in States)
            {
                foreach (Pane pane in GetPanes(state))
                {
                    foreach (Tab tab in pane.AutoHideTabs)
                    {
                        if (GetTabBounds(tab).Contains(point))
                            return tab.Content;
                    }
                }
            }
            return null;
        }

        protected override Rectangle GetTabBounds(Tab tab)
        {
            DockState state = tab.Content.DockHandler.DockState;
            Rectangle strip = GetTabStripRectangle(state);
            bool vertical = state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
            int offset = 0;
            using (Graphics g = CreateGraphics())
            {
                foreach (Pane pane in GetPanes(state))
                {
                    foreach (Tab other in pane.AutoHideTabs)
                    {
                        int length = TextRenderer.MeasureText(g, other.Content.DockHandler.TabText ?? "", Font).Width + 16;
                        if (other == tab)
                            return vertical
                                ? new Rectangle(strip.X, strip.Y + offset, strip.Width, length)
                                : new Rectangle(strip.X + offset, strip.Y, length, strip.Height);
                        offset += length + 4;
                    }
                }
            }
            return Rectangle.Empty;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(VS2012LightTheme.Back);
            foreach (DockState state in States)
            {
                bool vertical = state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
                foreach (Pane pane in GetPanes(state))
                {
                    foreach (Tab tab in pane.AutoHideTabs)
                    {
                        Rectangle bounds = GetTabBounds(tab);
                        using (var brush = new SolidBrush(VS2012LightTheme.Inactive))
                            e.Graphics.FillRectangle(brush, bounds);
                        using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                        using (var brush = new SolidBrush(VS2012LightTheme.Text))
                        {
                            string text = tab.Content.DockHandler.TabText ?? "";
                            if (vertical)
                            {
                                // Written downwards: turned a quarter round about the tab's centre.
                                GraphicsState saved = e.Graphics.Save();
                                e.Graphics.TranslateTransform(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
                                e.Graphics.RotateTransform(90);
                                e.Graphics.DrawString(text, Font, brush, new RectangleF(-bounds.Height / 2f, -bounds.Width / 2f, bounds.Height, bounds.Width), format);
                                e.Graphics.Restore(saved);
                            }
                            else
                            {
                                e.Graphics.DrawString(text, Font, brush, bounds, format);
                            }
                        }
                    }
                }
            }
        }
    }
}
