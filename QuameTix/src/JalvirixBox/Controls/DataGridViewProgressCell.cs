/*
 * Grid cell that paints a progress indicator instead of an image. On each paint it picks a
 * marquee, a filled bar for numeric values, or centred text for anything else. Formatting returns
 * null, so the image base class never converts the value. Marquee cells share one static Windows
 * Forms timer: each marquee paint registers the cell, every tick invalidates the registered cells
 * so they paint again, and cells that have left the grid or the style are dropped, with the timer
 * stopping when none remain. The marquee position comes from the system tick count rather than
 * from per-cell state, so all marquee cells move in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Grid cell showing progress. A number value (0 to 100) draws a bar with its percentage, any
    /// other value is drawn as text, and the Marquee style draws a block running along the cell
    /// while the value is not yet known.
    /// </summary>
    public class DataGridViewProgressCell : DataGridViewImageCell
    {
        /// <summary>
        /// Tick interval in milliseconds; together with MARQUEE_STEP it sets the speed, 4 px every
        /// 100 ms.
        /// </summary>
        private const int MARQUEE_INTERVAL_MS = 100;
        private const int MARQUEE_BLOCK_PERCENT = 30;
        private const int MARQUEE_STEP = 4;

        /// <summary>
        /// Cells being animated. Being a set, repeated paints of one cell register it only once.
        /// </summary>
        private static readonly HashSet<DataGridViewProgressCell> marqueeCells = new HashSet<DataGridViewProgressCell>();
        /// <summary>
        /// Created on the first marquee paint and then kept; later it is only disabled and enabled.
        /// </summary>
        private static Timer marqueeTimer;

        private ProgressBarStyle progressBarStyle = ProgressBarStyle.Continuous;

        public DataGridViewProgressCell()
        {
            // An object value type lets one column hold both numbers and text, rather than the
            // image type of the base cell.
            ValueType = typeof(object);
        }

        public ProgressBarStyle ProgressBarStyle
        {
            get { return progressBarStyle; }
            set
            {
                progressBarStyle = value;
                // Only a cell in a grid row can be invalidated; a template cell just stores the
                // style.
                if (DataGridView != null && RowIndex >= 0)
                {
                    DataGridView.InvalidateCell(this);
                }
            }
        }

        public override object Clone()
        {
            DataGridViewProgressCell cell = (DataGridViewProgressCell)base.Clone();
            // The style is copied so cells cloned from a template keep it.
            cell.ProgressBarStyle = ProgressBarStyle;
            return cell;
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // The cell draws its value itself; there is no image to format.
            return null;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            bool selected = (cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected;
            Color back = selected ? cellStyle.SelectionBackColor : cellStyle.BackColor;
            Color fore = selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor;
            if ((paintParts & DataGridViewPaintParts.Background) != 0)
            {
                using (SolidBrush backBrush = new SolidBrush(back))
                {
                    graphics.FillRectangle(backBrush, cellBounds);
                }
            }
            if ((paintParts & DataGridViewPaintParts.Border) != 0)
            {
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }
            if ((paintParts & DataGridViewPaintParts.ContentForeground) != 0)
            {
                // The bar is inset 3 px and is 7 px smaller than the cell: a 100x22 cell gives a
                // 93x15 bar at (3,3).
                Rectangle bar = new Rectangle(cellBounds.X + 3, cellBounds.Y + 3, cellBounds.Width - 7, cellBounds.Height - 7);
                if (bar.Width > 0 && bar.Height > 0)
                {
                    // Marquee takes precedence, so a numeric value is ignored while the style is
                    // Marquee.
                    if (progressBarStyle == ProgressBarStyle.Marquee)
                    {
                        PaintMarquee(graphics, bar);
                    }
                    else if (IsNumber(value))
                    {
                        PaintBar(graphics, bar, Convert.ToDouble(value), cellStyle.Font, fore);
                    }
                    else if (value != null)
                    {
                        // Text uses the full cell bounds, not the inset bar.
                        TextRenderer.DrawText(graphics, value.ToString(), cellStyle.Font, cellBounds, fore,
                            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis
                            | TextFormatFlags.NoPrefix);
                    }
                }
            }
            if ((paintParts & DataGridViewPaintParts.ErrorIcon) != 0 && !string.IsNullOrEmpty(errorText)
                && DataGridView != null && DataGridView.ShowCellErrors)
            {
                PaintErrorIcon(graphics, clipBounds, cellBounds, errorText);
            }
        }

        private static bool IsNumber(object value)
        {
            return value is int || value is long || value is short || value is byte || value is float
                || value is double || value is decimal;
        }

        private static void PaintBar(Graphics graphics, Rectangle bar, double percent, Font font, Color fore)
        {
            // Values are clamped: -5 paints as 0% and 150 as 100%.
            percent = Math.Max(0, Math.Min(100, percent));
            graphics.FillRectangle(SystemBrushes.Window, bar);
            // The fill is rounded while the label is truncated: 42.6 on a 93 px bar fills 39.618,
            // rounded to 40 px, and is labelled 42%.
            int filled = (int)Math.Round(bar.Width * percent / 100.0);
            if (filled > 0)
            {
                graphics.FillRectangle(SystemBrushes.Highlight, bar.X, bar.Y, filled, bar.Height);
            }
            graphics.DrawRectangle(SystemPens.ControlDark, bar);
            TextRenderer.DrawText(graphics, ((int)percent).ToString() + "%", font, bar, fore,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
        }

        private void PaintMarquee(Graphics graphics, Rectangle bar)
        {
            graphics.FillRectangle(SystemBrushes.Window, bar);
            // The block is 30% of the bar and at least 1 px: a 93 px bar gives 2790 / 100 = 27 px.
            int block = Math.Max(1, bar.Width * MARQUEE_BLOCK_PERCENT / 100);
            // The block enters from the left and leaves on the right, one step per timer tick.
            int span = bar.Width + block;
            // The cast to uint keeps the offset non-negative after TickCount wraps negative.
            // Dividing by the interval counts elapsed intervals, multiplying by the step gives
            // pixels, and the modulo loops. For example, TickCount 12345 gives 123 intervals, 492
            // px, and 492 % 120 = 12.
            int offset = (int)((uint)Environment.TickCount / MARQUEE_INTERVAL_MS * MARQUEE_STEP % (uint)span);
            // The block's left edge moves from bar.X - block to bar.Right, and Intersect clips
            // whatever lies outside the bar. With offset 12, the block covers x -12..14 and only x
            // 3..14 (12 px) is filled.
            Rectangle moving = Rectangle.Intersect(bar, new Rectangle(bar.X - block + offset, bar.Y, block, bar.Height));
            if (moving.Width > 0)
            {
                graphics.FillRectangle(SystemBrushes.Highlight, moving);
            }
            graphics.DrawRectangle(SystemPens.ControlDark, bar);
            // Each paint registers the cell again and re-enables a stopped timer, so the animation
            // lasts as long as the grid keeps painting the cell.
            StartMarquee(this);
        }

        /// <summary>
        /// Keeps repainting the cell while it stays in the Marquee style and in a grid.
        /// </summary>
        private static void StartMarquee(DataGridViewProgressCell cell)
        {
            marqueeCells.Add(cell);
            if (marqueeTimer == null)
            {
                marqueeTimer = new Timer { Interval = MARQUEE_INTERVAL_MS };
                marqueeTimer.Tick += MarqueeTimer_Tick;
            }
            marqueeTimer.Enabled = true;
        }

        private static void MarqueeTimer_Tick(object sender, EventArgs e)
        {
            // Removals are collected first, because the set cannot change while foreach runs over
            // it.
            List<DataGridViewProgressCell> finished = new List<DataGridViewProgressCell>();
            foreach (DataGridViewProgressCell cell in marqueeCells)
            {
                // A cell is dropped when it has left the Marquee style, has no grid, has a
                // RowIndex below 0 (such a cell cannot be invalidated), or its grid is disposed.
                if (cell.progressBarStyle != ProgressBarStyle.Marquee || cell.DataGridView == null || cell.RowIndex < 0
                    || cell.DataGridView.IsDisposed)
                {
                    finished.Add(cell);
                    continue;
                }
                cell.DataGridView.InvalidateCell(cell);
            }
            foreach (DataGridViewProgressCell cell in finished)
            {
                marqueeCells.Remove(cell);
            }
            // With nothing left to animate the timer stops; the next marquee paint starts it
            // again.
            if (marqueeCells.Count == 0)
            {
                marqueeTimer.Enabled = false;
            }
        }
    }
}
