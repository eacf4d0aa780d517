/*
 * Small dialog that shows a caller-supplied message, with one button that opens the product web
 * page and another that closes the form.
 */
using QuameTix.JalvirixUtils;
using MetroFramework.Forms;
using System;
using System.Windows.Forms;

namespace QuameTix
{
    public partial class frmProductPage : MetroForm
    {
        #region Constants

        private const string URL_PAGE = "https://www.vendor.example/products/700-series/pt/";

        #endregion

        #region Constructors

        /// <summary>
        /// Creator of frmProductPage
        /// </summary>
        /// <param name="message">Description to show</param>
        public frmProductPage(string message)
        {
            InitializeComponent();

            lb_desc.Text = message;
        }

        #endregion

        #region Events

        private void b_page_Click(object sender, EventArgs e)
        {
            // Process.Start with a URL hands it to the shell's registered handler, normally the
            // default browser.
            System.Diagnostics.Process.Start(URL_PAGE);
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
