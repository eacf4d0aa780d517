/*
 * An owner-drawn list box that keeps a rolling history of at most MAX_LINES diagnostic messages
 * and shows either all of them or only those matching a plain-text or regex filter. New messages
 * come in through AddNewItemToListBox or AddRangeToListBox. These append to logMessages, copy
 * matches into filteredMessages when the filter is in FILTER mode, and drop the oldest entries of
 * each list and of Items. CustomDrawItem looks up each row's message by the painted row index in
 * logMessages or filteredMessages, so Items must stay in step with whichever list is active.
 * Context-menu entries copy text to the clipboard, toggle the filter and open a configuration
 * dialog whose result replaces the filter and rebuilds Items. A Mutex is held while a row is drawn
 * and while ApplyFilter rebuilds the filtered view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using QuameTix.Common_classes.Models;
using QuameTix.Forms.UI;
using MetroFramework;
using ToolStripItem = System.Windows.Forms.ToolStripItem;

namespace QuameTix.Forms.Controls
{
    public class DiagnosticListBox : ListBox
    {
        /// <summary>
        /// Cap applied separately to logMessages, filteredMessages and Items; once a collection
        /// reaches it, the oldest entries are removed before new ones are added.
        /// </summary>
        public const int MAX_LINES = 10000;
        /// <summary>
        /// Full message history in arrival order; rows are read from here by index when the filter
        /// is off or in HIGHLIGHT mode.
        /// </summary>
        private List<MessageItem> logMessages;
        /// <summary>
        /// Subset of logMessages that matches the filter, filled only in FILTER mode; ApplyFilter
        /// and UnFilter replace this list with a new one rather than clearing it.
        /// </summary>
        private List<MessageItem> filteredMessages;
        /// <summary>
        /// Held by CustomDrawItem while it reads a row and by ApplyFilter while it swaps
        /// filteredMessages and Items; a Mutex can be re-entered by the thread that owns it.
        /// </summary>
        private Mutex _fiterMutex;
        /// <summary>
        /// A struct, so assigning dialog.Filter copies it and setting Enabled changes only this
        /// field; the constructor does not assign it, so it starts with default values (Enabled
        /// false, FilterText null).
        /// </summary>
        private DiagnosticFilter filter;

        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem tsm_copy;
        private ToolStripMenuItem tsm_copyAll;
        private ToolStripMenuItem tsm_enableFilter;
        private ToolStripMenuItem tsm_filterConfig;
        private ToolStripSeparator toolStripSeparator1;
        private System.ComponentModel.IContainer components;

        public DiagnosticListBox()
        {
            // UserPaint sends painting through the OnPaint override below, which draws the rows
            // itself; OptimizedDoubleBuffer cuts flicker during frequent appends.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);

            // Every row gets the same height, and DrawItem is raised per row and handled by
            // CustomDrawItem.
            DrawMode = DrawMode.OwnerDrawFixed;
            DrawItem += CustomDrawItem;
            LostFocus += CustomLostFocus;

            logMessages = new List<MessageItem>();
            filteredMessages = new List<MessageItem>();
            // Must run before StartContextMenu, which subscribes to the menu and items created
            // here; in the other order those fields would still be null.
            InitializeComponent();
            _fiterMutex = new Mutex();
            StartContextMenu();
        }

        /// <summary>
        /// Appends one message. It first trims the oldest entry of logMessages, and of Items (plus
        /// filteredMessages in FILTER mode) when they are full. It then adds the message to
        /// logMessages, and to Items if the filter is off, in HIGHLIGHT mode, or the message
        /// matches. A null message is ignored.
        /// </summary>
        internal void AddNewItemToListBox(Tuple<string, MessageCategory> message, bool autoscroll)
        {
            if (message == null) return;
            MessageItem item = new MessageItem(message.Item1, message.Item2);
            if (logMessages.Count >= MAX_LINES)
            {
                logMessages.RemoveAt(0);
            }
            if (this.Items.Count >= MAX_LINES)
            {
                // The scroll index is saved before the first row is removed and restored
                // afterwards, so removing row 0 does not reset where the list was scrolled.
                var topIndex = TopIndex;
                Items.RemoveAt(0);
                TopIndex = topIndex;
                if (filter.Enabled && filter.FilterType == TextFilterType.FILTER && filteredMessages.Count > 0)
                {
                    filteredMessages.RemoveAt(0);
                }
            }
            logMessages.Add(item);
            // In FILTER mode only the new message is tested, by wrapping it in a one-item list, so
            // the history is not re-scanned; HIGHLIGHT mode takes the else branch and adds every
            // message.
            if (filter.Enabled && filter.FilterType == TextFilterType.FILTER)
            {
                switch (filter.TextMode)
                {
                    case TextFilterMode.PLAIN:
                    case TextFilterMode.REGEX:
                        var matches = filter.TextMode == TextFilterMode.REGEX
                            ? FilterByRegexSync(filter.FilterText, new List<MessageItem> { item })
                            : FilterByTextSync(filter.FilterText, new List<MessageItem> { item });
                        if (matches.Count > 0)
                        {
                            if (filteredMessages.Count > MAX_LINES)
                            {
                                filteredMessages.RemoveAt(0);
                            }
                            filteredMessages.Add(item);
                            // Items is appended only below the cap; the removal above normally
                            // frees the slot.
                            if (this.Items.Count < MAX_LINES)
                            {
                                this.Items.Add(item);
                            }
                        }
                        break;
                }
            }
            else
            {
                if (this.Items.Count < MAX_LINES)
                {
                    this.Items.Add(item);
                }
            }
            // Selecting the last row scrolls it into view; clearing the selection leaves no row
            // highlighted, and TopIndex keeps the newest row in view.
            if (autoscroll)
            {
                this.SelectedIndex = this.Items.Count - 1;
                this.SelectedIndex = -1; //hack to avoid warning about overflow
                this.TopIndex = this.Items.Count - 1;
            }
            else
            {
                // Runs only when Items is full after the append, which includes every call where
                // the oldest row was removed above.
                if (Items.Count >= MAX_LINES)
                {
                    this.TopIndex--; //hack to avoid warning about overflow
                }

            }
        }

        /// <summary>
        /// Batch form of AddNewItemToListBox. The input is cut to its newest MAX_LINES entries, and
        /// logMessages is trimmed so old plus new fit the cap. Then either the filtered or all new
        /// items go to Items, after removing the oldest rows. The local topIndex is lowered once
        /// per removed row so the view can be restored when not autoscrolling.
        /// </summary>
        internal void AddRangeToListBox(List<Tuple<string, MessageCategory>> messages, bool autoscroll)
        {
            if (messages == null || messages.Count == 0) {return;}
            // Example: 12000 incoming messages gives Skip(2000), keeping the newest 10000.
            if (messages.Count >= MAX_LINES)
            {
                messages = messages.Skip(messages.Count - MAX_LINES).ToList();
            }

            List<MessageItem> newList = new System.Collections.Generic.List<MessageItem>();

            newList = messages.ConvertAll((Tuple<string, MessageCategory> x) =>
            {
                return new MessageItem(x.Item1, x.Item2);
            });

            int topIndex;

            if (logMessages.Count + messages.Count >= MAX_LINES)
            {
                // Example: 9000 stored and 3000 incoming gives 3000 - (10000 - 9000) = 2000
                // removed, leaving 7000 + 3000 = 10000.
                int linesToremove = messages.Count - (MAX_LINES - logMessages.Count);
                if (linesToremove >= 0)
                {
                    logMessages = logMessages.Skip(linesToremove).ToList();
                }
                else
                {
                    logMessages = logMessages.Skip(messages.Count).ToList();
                }
            }

            // Captured after logMessages is trimmed but before Items changes, so the decrements
            // below are measured from the view the user had.
            topIndex = TopIndex;

            logMessages.AddRange(newList);

            if (filter.Enabled && filter.FilterType == TextFilterType.FILTER)
            {
                switch (filter.TextMode)
                {
                    case TextFilterMode.PLAIN:
                    case TextFilterMode.REGEX:
                        var filteredList = filter.TextMode == TextFilterMode.REGEX
                            ? FilterByRegexSync(filter.FilterText, newList)
                            : FilterByTextSync(filter.FilterText, newList);
                        // Checked again because FilterByRegexSync calls UnFilter on a match
                        // timeout; that turns the filter off and refills Items from the full
                        // history, and appending filtered rows on top would break the row-to-list
                        // mapping.
                        if (!filter.Enabled)
                        {
                            break;
                        }
                        if (Items.Count + filteredList.Count >= MAX_LINES)
                        {
                            // Example: Items at 9500 with 800 matches gives 800 - 500 = 300 oldest
                            // rows removed; the Count guard avoids RemoveAt on an empty list,
                            // while topIndex still drops by one for each planned removal.
                            var lineToRemove = filteredList.Count - (MAX_LINES - Items.Count);
                            for (int i = 0; i < lineToRemove; i++)
                            {
                                
                                if (Items.Count > 0)
                                {
                                    Items.RemoveAt(0);
                                }
                                
                                topIndex--;
                            }
                        }
                        if(filteredList.Count > 0)
                        {
                            if (filteredMessages.Count + filteredList.Count > MAX_LINES)
                            {
                                // Example: 9900 stored matches plus 300 new gives 200 oldest
                                // removed before the AddRange.
                                var filteredToRemove = filteredMessages.Count + filteredList.Count - MAX_LINES;
                                for (int i = 0; i < filteredToRemove; i++)
                                {
                                    filteredMessages.RemoveAt(0);
                                }
                            }

                            filteredMessages.AddRange(filteredList);
                            // After the removal above, Items plus the new matches add up to at
                            // most MAX_LINES, so this normally passes.
                            if (this.Items.Count + filteredList.Count <= MAX_LINES)
                            {
                                this.Items.AddRange(filteredList.Cast<object>().ToArray());
                            }
                        }
                        break;
                }
            }
            else
            {
                // Same arithmetic as the filtered path, using the whole batch; HIGHLIGHT mode also
                // comes here because highlighting only changes how rows are painted.
                if (Items.Count + messages.Count >= MAX_LINES)
                {
                    var lineToRemove = messages.Count - (MAX_LINES - Items.Count);
                    for (int i = 0; i < lineToRemove; i++)
                    {
                        if (Items.Count > 0)
                        {
                            Items.RemoveAt(0);
                        }

                        topIndex--;
                    }
                }

                if (this.Items.Count + messages.Count <= MAX_LINES)
                {
                    this.Items.AddRange(newList.Cast<object>().ToArray());
                }
            }
            if (autoscroll)
            {
                this.SelectedIndex = this.Items.Count - 1;
                this.SelectedIndex = -1; //hack to avoid warning about overflow
                this.TopIndex = this.Items.Count - 1;
            }
            else
            {
                // When rows were dropped, the adjusted scroll index is restored; it is clamped to
                // 0 when more rows were removed than sat above the view.
                if (Items.Count + messages.Count >= MAX_LINES)
                {
                    if (topIndex >= 0)
                    {
                        this.TopIndex = topIndex; //hack to avoid warning about overflow
                    }
                    else
                    {
                        this.TopIndex = 0;
                    }
                }
            }

        }

        /// <summary>
        /// Binary search for the row whose rectangle starts exactly at Y 0; rows scrolled above the
        /// view have negative Y and rows below have positive Y. Returns 0 when no row is exactly
        /// aligned.
        /// </summary>
        private int FirstItemInteract(Rectangle r)
        {
            int curr, first = 0, last = Items.Count - 1;
            while (first <= last)
            {
                curr = ((last - first) / 2) + first;
                Rectangle cr = GetItemRectangle(curr);
                if (cr.Y == 0)
                {
                    return curr;
                }
                else if (cr.Y > 0)
                    last = curr - 1;
                else
                    first = curr + 1;
            }

            return 0;
        }

        /// <summary>
        /// Same search for the row whose bottom edge meets the bottom of r (Y equals r.Height minus
        /// the row height); returns the last index when no row is exactly aligned.
        /// </summary>
        private int LastItemInteract(Rectangle r)
        {
            int curr, first = 0, last = Items.Count - 1;
            while (first <= last)
            {
                curr = ((last - first) / 2) + first;
                Rectangle cr = GetItemRectangle(curr);
                if (cr.Y == r.Height - cr.Height)
                {
                    return curr;
                }
                else if (cr.Y > r.Height - cr.Height)
                    last = curr - 1;
                else
                    first = curr + 1;
            }

            return Items.Count - 1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The whole clip area is filled with BackColor first, so space below the last row is
            // cleared as well.
            Region iRegion = new Region(e.ClipRectangle);
            e.Graphics.FillRegion(new SolidBrush(BackColor), iRegion);
            
            if (this.Items.Count > 0)
            {
                // Rows above TopIndex are scrolled out of view, and only rows that intersect the
                // clip rectangle are drawn.
                for (int i = this.TopIndex; i < this.Items.Count; i++)
                {
                    Rectangle irect = this.GetItemRectangle(i);
                    if (e.ClipRectangle.IntersectsWith(irect))
                    {
                        // Selection is tested the way each SelectionMode records it; in
                        // SelectionMode.None every row is drawn with the default state.
                        if ((this.SelectionMode == SelectionMode.One && this.SelectedIndex == i) ||
                        (this.SelectionMode == SelectionMode.MultiSimple && this.SelectedIndices.Contains(i)) ||
                        (this.SelectionMode == SelectionMode.MultiExtended && this.SelectedIndices.Contains(i)))
                        {
                            OnDrawItem(new DrawItemEventArgs(e.Graphics, this.Font, irect, i, DrawItemState.Selected, ForeColor, BackColor));
                        }
                        else
                        {
                            OnDrawItem(new DrawItemEventArgs(e.Graphics, this.Font, irect, i, DrawItemState.Default, ForeColor, BackColor));
                        }
                    }
                }
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// Picks the row's message from logMessages or filteredMessages depending on the filter
        /// state, chooses brushes and font from its category and the highlight match, fills the row
        /// and draws the text at the row's location. In FILTER mode each line gets a "* " prefix to
        /// mark the filtered view.
        /// </summary>
        private void CustomDrawItem(object sender, DrawItemEventArgs e)
        {
            // Waits while ApplyFilter is swapping filteredMessages and Items, so a row is never
            // looked up in a list that Items no longer matches.
            _fiterMutex.WaitOne();
            Graphics g = e.Graphics;
            e.DrawBackground();

            int index = e.Index;
            // Index is -1 when there is nothing to draw; then only the background and focus
            // rectangle are painted.
            if (index >= 0 && index < this.Items.Count)
            {
                bool selected = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);
                MessageItem mItem;
                // In HIGHLIGHT mode Items holds the full history, so the row index is used on
                // logMessages.
                if (!filter.Enabled || filter.FilterType == TextFilterType.HIGHLIGHT)
                {
                    mItem = logMessages[e.Index];
                }
                else
                {
                    mItem = filteredMessages[e.Index];
                }

                Brush backColor = GetBackgroundColor(mItem, selected);
                Font textFont = GetTextFont(mItem.category, e.Font, selected);
                Brush foreColor = GetForegroundColor(mItem.category, selected);

                PaintBackground(g, backColor, e.Bounds, selected);
                if (filter.Enabled && filter.FilterType == TextFilterType.FILTER)
                {
                    g.DrawString("* " + mItem.ToString(), textFont, foreColor, GetItemRectangle(index).Location);
                }
                else
                {
                    g.DrawString(mItem.ToString(), textFont, foreColor, GetItemRectangle(index).Location);
                }
            }

            e.DrawFocusRectangle();
            _fiterMutex.ReleaseMutex();
        }

        /// <summary>
        /// Any selection is dropped whenever focus leaves the control.
        /// </summary>
        private void CustomLostFocus(object sender,EventArgs e)
        {
            ClearSelected();
        }

        /// <summary>
        /// Selected rows use the system highlight brush. Otherwise the brush is white, except in
        /// HIGHLIGHT mode, where a row matching the filter gets the highlight colour. The match is
        /// re-run each time the row is painted.
        /// </summary>
        private Brush GetBackgroundColor(MessageItem item, bool selected)
        {
            Brush brush = Brushes.White;
            if (selected)
            {
                brush = SystemBrushes.Highlight;
            }
            else
            {
                if (filter.Enabled && filter.FilterType == TextFilterType.HIGHLIGHT)
                {
                    switch (filter.TextMode)
                    {
                        case TextFilterMode.PLAIN:
                            if (FilterByTextSync(filter.FilterText, new List<MessageItem> { item }).Count > 0)
                            {
                                brush = new SolidBrush(JalvirixColors.DIAGNOSTIC_HIGHLIGHT_BACKCOLOR);
                            }
                            break;
                        case TextFilterMode.REGEX:
                            if (FilterByRegexSync(filter.FilterText, new List<MessageItem> { item }).Count > 0)
                            {
                                brush = new SolidBrush(JalvirixColors.DIAGNOSTIC_HIGHLIGHT_BACKCOLOR);
                            }
                            break;
                    }
                }
            }
            return brush;
        }

        /// <summary>
        /// Selected rows use the system highlight text brush; TX and RX messages get their own
        /// colours and all other categories are black.
        /// </summary>
        private Brush GetForegroundColor(MessageCategory category, bool isSelected)
        {
            Brush brush;
            if (isSelected)
            {
                brush = SystemBrushes.HighlightText;
            }
            else
            {
                switch (category)
                {
                    case MessageCategory.MSG_TX:
                        brush = new SolidBrush(JalvirixColors.DIAGNOSTIC_TX_MSG_FORECOLOR);
                        break;
                    case MessageCategory.MSG_RX:
                        brush = new SolidBrush(JalvirixColors.DIAGNOSTIC_RX_MSG_FORECOLOR);
                        break;
                    default:
                        brush = new SolidBrush(Color.Black);
                        break;
                }
            }
            return brush;
        }

        /// <summary>
        /// All three collections are emptied together so row indices stay aligned; the filter
        /// settings are kept.
        /// </summary>
        internal void ClearMessages()
        {
            this.Items.Clear();
            logMessages.Clear();
            filteredMessages.Clear();
        }

        private void PaintBackground(Graphics g, Brush backgroundBrush, Rectangle bounds, bool selected)
        {
            g.FillRectangle(backgroundBrush, bounds);
        }

        /// <summary>
        /// DIRECTION messages are drawn bold; all other categories keep the base font.
        /// </summary>
        private Font GetTextFont(MessageCategory mc, Font baseFont, bool selected)
        {
            Font textFont;
            switch (mc)
            {
                case MessageCategory.DIRECTION:
                    textFont = new Font(baseFont, FontStyle.Bold);
                    break;
                default:
                    textFont = baseFont;
                    break;
            }
            return textFont;
        }

        /// <summary>
        /// filteredMessages is reset before the early return, so disabled and highlight modes never
        /// keep a stale subset. Items is refilled from the full history in that case.
        /// </summary>
        private void ApplyFilter(DiagnosticFilter filter)
        {
            filteredMessages = new List<MessageItem>();
            if (!filter.Enabled || filter.FilterType == TextFilterType.HIGHLIGHT)
            {
                Items.Clear();
                Items.AddRange(logMessages.ToArray());
                return;
            }
            if(logMessages == null)
            {
                logMessages = new List<MessageItem>();
            }
            // Held across the swap so CustomDrawItem cannot index filteredMessages while it and
            // Items differ.
            _fiterMutex.WaitOne();
            switch (filter.TextMode)
            {
                case TextFilterMode.PLAIN:
                    filteredMessages = FilterByTextSync(filter.FilterText, logMessages);
                    Items.Clear();
                    Items.AddRange(filteredMessages.ToArray());
                    break;
                case TextFilterMode.REGEX:
                    filteredMessages = FilterByRegexSync(filter.FilterText, logMessages);
                    // Reads the field, not the parameter: the parameter is a copy of the struct,
                    // and only the field is changed when FilterByRegexSync calls UnFilter on a
                    // timeout. In that case Items already holds the full history and is left as
                    // is.
                    if (!this.filter.Enabled)
                    {
                        filteredMessages = new List<MessageItem>();
                        break;
                    }
                    Items.Clear();
                    Items.AddRange(filteredMessages.ToArray());
                    break;
                default:
                    break;
            }
            _fiterMutex.ReleaseMutex();
        }

        /// <summary>
        /// Turns the filter off and shows the full history again; callers set the Checked state of
        /// the menu item themselves.
        /// </summary>
        private void UnFilter()
        {
            filter.Enabled = false;
            filteredMessages = new List<MessageItem>();
            Items.Clear();
            Items.AddRange(logMessages.ToArray());
        }

        /// <summary>
        /// Case-insensitive substring match, made by lower-casing both strings. An exception for
        /// one item is logged and that item is skipped, so a null text logs once per item and
        /// returns an empty list.
        /// </summary>
        private List<MessageItem> FilterByTextSync(string text, List<MessageItem> objectsList)
        {
            List<MessageItem> result = new List<MessageItem>();

            foreach (MessageItem item in objectsList)
            {
                try
                {
                    if (item.ToString().ToLower().Contains(text.ToLower()))
                    {
                        result.Add(item);
                    }
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError(ex);
                }

            }
            return result;
        }

        /// <summary>
        /// The pattern is compiled with a 5 ms match timeout, and an invalid pattern gives an empty
        /// list. On the first timeout the filter is turned off, the menu item is unchecked, a
        /// warning is shown and the loop stops, returning only the matches found so far.
        /// </summary>
        private List<MessageItem> FilterByRegexSync(string text, List<MessageItem> objectsList)
        {
            Regex regexFilter = null;
            bool isValidRegex = true;
            try
            {
                regexFilter = new Regex(text, RegexOptions.None, TimeSpan.FromMilliseconds(5));
            }
            catch
            {
                isValidRegex = false;
            }
            List<MessageItem> filteredMessages = new List<MessageItem>();
            if (isValidRegex)
            {
                foreach (MessageItem item in objectsList)
                {
                    try
                    {
                        if (regexFilter.IsMatch(item.ToString()))
                        {
                            filteredMessages.Add(item);
                        }
                    }
                    catch (RegexMatchTimeoutException ex)
                    {
                        SessionLog.WriteError($"Match timed out! Pattern: {ex.Pattern}\tInput: {ex.Input}");
                        SessionLog.WriteError(ex);
                        UnFilter();
                        tsm_enableFilter.Checked = false;
                        MetroMessageBox.Show(Application.OpenForms[0], Resources.message_filterDisabled, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                    }
                    catch (Exception ex)
                    {
                        SessionLog.WriteError(ex);
                        continue;
                    }
                }

            }
            return filteredMessages;
        }

        private void StartContextMenu()
        {
            this.ContextMenuStrip = contextMenu;
            contextMenu.Opening += ContextMenu_opening;
            tsm_copy.Click += CopySelectedToClipBoardEvent;
            tsm_copyAll.Click += CopyToClipBoardEvent;
            tsm_enableFilter.Click += EnableFilter;
            tsm_filterConfig.Click += OpenFilterConfiguration;
        }

        /// <summary>
        /// The dialog gets a copy of the filter, and on OK its result replaces the field. With
        /// non-empty text, the Enabled flag decides between ApplyFilter and UnFilter. With empty
        /// text and Enabled true, EnableFilter is called, and because Enabled is true it takes the
        /// disable branch.
        /// </summary>
        private void OpenFilterConfiguration(object sender, EventArgs e)
        {
            using (frmFilterConfiguration dialog = new frmFilterConfiguration(this.filter))
            {
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.ShowDialog();

                if (dialog.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    filter = dialog.Filter;
                    if(!string.IsNullOrEmpty(filter.FilterText))
                    {
                        if(filter.Enabled)
                        {
                            ApplyFilter(filter);
                        }
                        else
                        {
                            UnFilter();
                        }
                    }
                    else
                    {
                        if (filter.Enabled)
                        {
                            EnableFilter(null, new EventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the filter. Enabling is refused, with a message, while FilterText is null or
        /// empty.
        /// </summary>
        private void EnableFilter(object sender, EventArgs e)
        {
            if(filter.Enabled)
            {
                //disable
                filter.Enabled = false;
                tsm_enableFilter.Checked = false;
                UnFilter();
                
            }
            else
            {
                if(string.IsNullOrEmpty(filter.FilterText))
                {
                    MetroMessageBox.Show(Application.OpenForms[0], Resources.message_invalidString, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                //enable
                filter.Enabled = true;
                tsm_enableFilter.Checked = true;
                ApplyFilter(filter);
            }
        }

        private void CopyToClipBoardEvent(object sender,System.EventArgs e)
        {
            CopyToClipBoard();
        }
        private void CopySelectedToClipBoardEvent(object sender, System.EventArgs e)
        {
            CopySelectedToClipBoard();
        }

        /// <summary>
        /// Copy-selected is enabled only when rows are selected, and enable-filter only when filter
        /// text has been set.
        /// </summary>
        private void ContextMenu_opening(object sender, CancelEventArgs e)
        {
            tsm_copy.Enabled = (SelectedItems.Count > 0);
            tsm_enableFilter.Enabled = !string.IsNullOrEmpty(filter.FilterText);
        }

        
        public void CopyToClipBoard()
        {
            try
            {
                string text = GetTextToExport(false, TextDataFormat.Text);
                if (!string.IsNullOrEmpty(text))
                {
                    Clipboard.SetText(text);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("CopyToClipBoard() error: ", ex);
            }
        }

        public void CopySelectedToClipBoard()
        {
            try
            {
                string text = GetTextToExport(true, TextDataFormat.Text);
                if (!string.IsNullOrEmpty(text))
                {
                    Clipboard.SetText(text);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("CopySelectedToClipBoard() error: ", ex);
            }
        }
        /// <summary>
        /// Selected rows are joined one per line; otherwise every row in Items is exported, so in
        /// FILTER mode only the filtered rows are copied.
        /// </summary>
        private string GetTextToExport(bool onlySelected, TextDataFormat text)
        {
            if (onlySelected)
            {
                StringBuilder sb = new StringBuilder();
                foreach (MessageItem item in this.SelectedItems)
                {
                    sb.AppendLine(item.ToString());
                }
                return sb.ToString();
            }
            else
            {
                return ToString();
            }
        }

        /// <summary>
        /// One line per row currently in Items, which is what copy-all puts on the clipboard.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (var item in this.Items)
            {
                sb.AppendLine(item.ToString());
            }

            return sb.ToString();
        }

        public string ToString(bool onlySelected)
        {
            if (onlySelected)
            {
                var sb = new StringBuilder();
                foreach (MessageItem item in this.SelectedItems)
                {
                    sb.AppendLine(item.ToString());
                }

                return sb.ToString();
            }
            else
            {
                return ToString();
            }
        }

        /// <summary>
        /// Builds the menu in this order: copy selected, copy all, separator, enable filter, filter
        /// configuration; copy-selected and enable-filter start disabled until ContextMenu_opening
        /// updates them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsm_copy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsm_copyAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsm_enableFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsm_filterConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsm_copy,
            this.tsm_copyAll,
            this.toolStripSeparator1,
            this.tsm_enableFilter,
            this.tsm_filterConfig});
            this.contextMenu.Name = "contextMenuStrip1";
            this.contextMenu.Size = new System.Drawing.Size(216, 76);
            // 
            // tsm_copy
            // 
            this.tsm_copy.Enabled = false;
            this.tsm_copy.Name = "tsm_copy";
            this.tsm_copy.Size = new System.Drawing.Size(215, 22);
            this.tsm_copy.Text = "Copy selected to clipboard";
            // 
            // tsm_copyAll
            // 
            this.tsm_copyAll.Name = "tsm_copyAll";
            this.tsm_copyAll.Size = new System.Drawing.Size(215, 22);
            this.tsm_copyAll.Text = "Copy all to clipboard";
            // 
            // tsm_enableFilter
            // 
            this.tsm_enableFilter.Enabled = false;
            this.tsm_enableFilter.Name = "tsm_enableFilter";
            this.tsm_enableFilter.Size = new System.Drawing.Size(215, 22);
            this.tsm_enableFilter.Text = "Enable filter";
            this.tsm_enableFilter.Checked = false;
            // 
            // tsm_filterConfig
            // 
            this.tsm_filterConfig.Name = "tsm_filterConfig";
            this.tsm_filterConfig.Size = new System.Drawing.Size(215, 22);
            this.tsm_filterConfig.Text = "Filter configuration";
            this.tsm_filterConfig.Checked = false;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(212, 6);
            // 
            // DiagnosticListBox
            // 
            this.ContextMenuStrip = this.contextMenu;
            this.Size = new System.Drawing.Size(120, 95);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }

    /// <summary>
    /// Value type holding the filter settings: match mode (plain text or regex), whether
    /// non-matching rows are hidden (FILTER) or matching rows are coloured (HIGHLIGHT), the text,
    /// and the on/off flag.
    /// </summary>
    public struct DiagnosticFilter
    {
        public TextFilterMode TextMode { get; set; }
        public TextFilterType FilterType { get; set; }
        public string FilterText { get; set; }
        public bool Enabled { get; set; }
    }
}
