using System;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// The news page of the start screen in the Windows Forms web browser, used where the WebView2
    /// runtime is missing. frmMain embeds it in the right panel (TopLevel false).
    /// </summary>
    public class frmWebBrowser : Form
    {
        private WebBrowser wb_news;

        public frmWebBrowser()
        {
            FormBorderStyle = FormBorderStyle.None;
            Name = "frmWebBrowser";
        }

        /// <summary>
        /// Opens the OEM's news page. The browser is made on first use, so a system without one
        /// only fails here (the caller logs it).
        /// </summary>
        public void LoadNews()
        {
            if (wb_news == null || wb_news.IsDisposed)
            {
                wb_news = new WebBrowser { Dock = DockStyle.Fill, ScriptErrorsSuppressed = true };
                Controls.Add(wb_news);
            }
            wb_news.Navigate(new Uri(WebAddress.Resolve(JalvirixOem.NewsURL)));
        }

        /// <summary>
        /// Stops the page and lets the browser go before the form closes.
        /// </summary>
        public void DisableWebBrowser()
        {
            if (wb_news == null)
            {
                return;
            }
            wb_news.Stop();
            Controls.Remove(wb_news);
            wb_news.Dispose();
            wb_news = null;
        }
    }
}
