using System;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace QuameTix
{
    /// <summary>
    /// The news page of the start screen in a WebView2 (Edge) browser. frmMain embeds it in the
    /// right panel (TopLevel false). Making one throws when the WebView2 runtime is not installed,
    /// which frmMain uses to fall back to frmWebBrowser.
    /// </summary>
    public class frmWebView2 : Form
    {
        private WebView2 wv_news;

        public frmWebView2()
        {
            // Throws WebView2RuntimeNotFoundException without the runtime.
            CoreWebView2Environment.GetAvailableBrowserVersionString();
            wv_news = new WebView2 { Dock = DockStyle.Fill };
            Controls.Add(wv_news);
            FormBorderStyle = FormBorderStyle.None;
            Name = "frmWebView2";
        }

        public void LoadNews()
        {
            wv_news.Source = new Uri(WebAddress.Resolve(JalvirixOem.NewsURL));
        }

        /// <summary>
        /// Stops the page and lets the browser go before the form closes.
        /// </summary>
        public void DisableWebBrowser()
        {
            if (wv_news == null)
            {
                return;
            }
            wv_news.CoreWebView2?.Stop();
            Controls.Remove(wv_news);
            wv_news.Dispose();
            wv_news = null;
        }
    }
}
