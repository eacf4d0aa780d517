/*
 * A find-and-replace dialog that does no searching itself. It raises events carrying the search
 * text, the case flag and the replacement text, and the handlers report results back through
 * SetTotalElements and SetReplaceInformation. SetTab decides whether the replace tab is shown. The
 * window is layered at alpha 200, becomes fully opaque on any click and fades back when it loses
 * activation.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using QuameTix.Properties;
using Microsoft.Win32;
using MetroFramework.Forms;

namespace QuameTix.Forms.FindAndReplace
{
    public partial class frmSearch : MetroForm
    {
        #region LWA

        private const int WS_EX_LAYERED = 0x80000;
        /// <summary>
        /// Tells SetLayeredWindowAttributes to apply bAlpha as the whole window's opacity and to
        /// ignore crKey.
        /// </summary>
        private const int LWA_ALPHA = 0x2;

        [DllImport("user32.dll")]
        private static extern int SetLayeredWindowAttributes(IntPtr hwnd, int crKey, byte bAlpha, int dwFlags);

        #endregion

        #region Variables
        /// <summary>
        /// Handlers of these events get the search text, or IsSignalTab for ResetFilters, as the
        /// sender argument instead of the form.
        /// </summary>
        public event EventHandler<MyEventArgs> FindNextCallback;
        public event EventHandler<MyEventArgs> FindAllCallback;
        public event EventHandler<MyEventArgs> ResetFilters;
        public event EventHandler<MyEventArgs> ReplaceCallback;
        public event EventHandler<MyEventArgs> ReplaceAllCallback;
        /// <summary>
        /// Set by highlight-all and replace-all so that the next find-next first raises
        /// ResetFilters and clears that earlier state.
        /// </summary>
        private bool _allSelected;
        /// <summary>
        /// Keeps the replace page alive while it is detached from the tab control, so
        /// ShowReplaceTab can add it back.
        /// </summary>
        private TabPage _replaceTab;
        public bool IsSignalTab { get; set; }
        #endregion

        #region Constructor

        public frmSearch()
        {
            InitializeComponent();
            TopMost = true;
            ShowInTaskbar = false;
            SetFormTransparent();
            // Index 1 is tabReplace, given the order the designer adds the pages; it must be
            // captured before ShowReplaceTab can remove it.
            _replaceTab = ct_findAndReplace.TabPages[1];
            // Clicks on child controls go to the child windows, not to the form's WndProc, so
            // every nested control gets the handler that restores opacity.
            AssignMouseClickEventToControls(this);
        }
        #endregion

        #region Form Events

        private void frmSearch_Load(object sender, EventArgs e)
        {
            tb_find.Focus();
        }

        #endregion

        #region Functions
        public void SetTotalElements(int totalElements)
        {
            // Picks the resource string by count, for example 1 uses msg_oneElement; the count is
            // passed to every format, including zero.
            if (totalElements == 0)    
                lb_elementsFound.Text = string.Format(Resources.msg_noElements, totalElements);
            else if (totalElements == 1)
                lb_elementsFound.Text = string.Format(Resources.msg_oneElement, totalElements);
            else
                lb_elementsFound.Text = string.Format(Resources.msg_totalElements, totalElements);
        }

        /// <summary>
        /// Null or empty clears the label; otherwise showInvalid appends msg_invalidValue after a
        /// space.
        /// </summary>
        public void SetReplaceInformation(string message, bool showInvalid = false)
        {
            if (!string.IsNullOrEmpty(message))
            {
                if(showInvalid)
                    lb_replaceInfo.Text = message + " " + Resources.msg_invalidValue;
                else
                    lb_replaceInfo.Text = message;
            }
            else
            {
                lb_replaceInfo.Text = "";
            }
        }

        internal void SetTab(int tabSelected)
        {
            // Only the value 2 enables the replace tab; any other value, such as 0 or 1, hides it.
            IsSignalTab = tabSelected == 2;
            ShowReplaceTab();
        }

        private void ShowReplaceTab()
        {
            if (IsSignalTab)
            {
                // The count checks make repeated calls harmless, adding the page only when absent
                // and removing it only when present.
                if (ct_findAndReplace.TabPages.Count == 1)
                    ct_findAndReplace.TabPages.Add(_replaceTab);

                b_findNext.Visible = true;
            }
            else
            {
                if (ct_findAndReplace.TabPages.Count == 2)
                    ct_findAndReplace.TabPages.Remove(_replaceTab);

                b_findNext.Visible = false;
            }
        }

        #endregion

        #region OnClick events

        private void b_cancel_Click(object sender, EventArgs e)
        {
            // Both cancel buttons are JalvirixButtons; only this button's click handler is
            // unhooked before the form closes.
            var button = ((JalvirixButton)sender);
            button.MouseClick -= Control_MouseClick;
            ResetFilters?.Invoke(IsSignalTab, null);
            Close();
        }

        private void b_findNext_Click(object sender, EventArgs e)
        {
            if (_allSelected)
            {
                ResetFilters?.Invoke(IsSignalTab, null);
                _allSelected = false;
            }
            SetReplaceInformation("");
            FindNextCallback?.Invoke(tb_find.Text, new MyEventArgs(cb_caseSensitive.Checked, IsSignalTab));
        }

        private void b_highLight_Click(object sender, EventArgs e)
        {
            _allSelected = true;
            SetReplaceInformation("");
            FindAllCallback?.Invoke(tb_find.Text, new MyEventArgs(cb_caseSensitive.Checked, IsSignalTab));
        }

        private void b_findNextReplace_Click(object sender, EventArgs e)
        {
            if (_allSelected)
            {
                ResetFilters?.Invoke(IsSignalTab, null);
                _allSelected = false;
            }
            SetReplaceInformation("");
            FindNextCallback?.Invoke(tb_findReplace.Text, new MyEventArgs(cb_caseSensitiveReplace.Checked, IsSignalTab));
        }

        private void b_replaceAll_Click(object sender, EventArgs e)
        {
            _allSelected = true;
            SetReplaceInformation("");
            ReplaceAllCallback?.Invoke(tb_findReplace.Text, new MyEventArgs(tb_replace.Text, cb_caseSensitiveReplace.Checked));
        }

        private void b_replace_Click(object sender, EventArgs e)
        {
            SetReplaceInformation("");
            ReplaceCallback?.Invoke(tb_findReplace.Text, new MyEventArgs(tb_replace.Text, cb_caseSensitiveReplace.Checked));
        }

        /// <summary>
        /// The inequality check keeps the two TextChanged handlers from setting each other's text
        /// again once they match.
        /// </summary>
        private void tb_find_TextChanged(object sender, EventArgs e)
        {
            if (tb_findReplace.Text != tb_find.Text)
            {
                tb_findReplace.Text = tb_find.Text;
            }
        }

        private void tb_findReplace_TextChanged(object sender, EventArgs e)
        {
            if (tb_findReplace.Text != tb_find.Text)
            {
                tb_find.Text = tb_findReplace.Text;
            }
        }
        #endregion

        #region Mouse Click Events

        public void AssignMouseClickEventToControls(Control control)
        {
            foreach (Control childControl in control.Controls)
            {
                childControl.MouseClick += Control_MouseClick;
                AssignMouseClickEventToControls(childControl);
            }
        }

        private void Control_MouseClick(object sender, MouseEventArgs e)
        {
            // 255 is fully opaque.
            SetLayeredWindowAttributes(Handle, 0, 255, LWA_ALPHA);
            Refresh();
        }

        private void SetFormTransparent()
        {
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.White;
            TransparencyKey = Color.White;

            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.EnableNotifyMessage, true);

            // Alpha 200 of 255 leaves the window about 78 percent opaque while idle.
            SetLayeredWindowAttributes(Handle, 0, 200, LWA_ALPHA);
            Refresh();
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_NCLBUTTONDOWN = 0xA1;
            const int WM_LBUTTONDOWN = 0x201;

            // 0xA1 is a press on the title bar or border, 0x201 a press in the form's own client
            // area.
            if (m.Msg == WM_NCLBUTTONDOWN || m.Msg == WM_LBUTTONDOWN)
            {
                SetLayeredWindowAttributes(Handle, 0, 255, LWA_ALPHA);
                Refresh();
            }

            base.WndProc(ref m);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            // Returns to the idle alpha of 200 whenever another window takes activation.
            SetLayeredWindowAttributes(Handle, 0, 200, LWA_ALPHA);
            Refresh();
        }
        #endregion
    }
}
