/*
 * A dialog that edits a DiagnosticFilter passed in by the caller. The constructor copies the
 * filter's mode, type and text into the radio buttons and text box. Save first checks a regex
 * pattern against rotations of a test string under a short timeout, and asks the user before
 * keeping a pattern that fails. It then writes the controls back into that same filter object and
 * returns OK. Cancel leaves the filter unchanged and returns Cancel, so the caller reads
 * DialogResult and then Filter.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using QuameTix.Forms.UI;

namespace QuameTix
{
    public partial class frmFilterConfiguration : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// This is the caller's own object, and only SaveChanges modifies it.
        /// </summary>
        private Forms.Controls.DiagnosticFilter _filter;

        public Forms.Controls.DiagnosticFilter Filter { get { return _filter; } }

        /// <summary>
        /// Sample input for ValidateFilter; only whether matching throws is checked, never whether
        /// it matches.
        /// </summary>
        private string testString = "0123456789qwertyuiopasdfghjklñzxcvbnmQWERTYUIOPASDFGHJKLÑZXCVBNM;:,.-_+*!\"·$%&/()=?¿'¡";
        #region INITIALIZATION

        public frmFilterConfiguration(Forms.Controls.DiagnosticFilter filter)
        {
            Owner = Program.GetMainForm();
            _filter = filter;

            InitializeComponent();
            // Only subscribes to Shown here; the activation happens later, when the form first
            // appears.
            FocusMe();
            LoadParams();
            JalvirixAnalytics.TrackScreen(Name);
        }

        /// <summary>
        /// Brings the form to the front and gives it the focus once it shows.
        /// </summary>
        private void FocusMe()
        {
            Shown += (sender, e) => Activate();
        }

        private void frmUSBSettings_Load(object sender, EventArgs e)
        {
            // Runs at Load, after InitializeComponent, so these tooltips replace the ones set from
            // the resources.
            SetCustomTooltips();
        }
        #endregion

        #region SETUP, GET/SET DATA
        private void LoadParams()
        {
            // If TextMode is neither value, both type buttons end unchecked, and SaveChanges would
            // then store REGEX.
            rb_typePlain.Checked = _filter.TextMode == TextFilterMode.PLAIN;
            rb_typeRegex.Checked = _filter.TextMode == TextFilterMode.REGEX;
            rb_displayFilter.Checked = _filter.FilterType == TextFilterType.FILTER;
            rb_displayHighlight.Checked = _filter.FilterType == TextFilterType.HIGHLIGHT;
            // A null filter text is shown as an empty box.
            if (String.IsNullOrEmpty(_filter.FilterText))
            {
                tb_filterText.Text = "";
            }
            else
            {
                tb_filterText.Text = _filter.FilterText;
            }
        }

        // Set custom tooltips
        private void SetCustomTooltips()
        {
            this.tt_filterConfig.SetToolTip(this.rb_typePlain, Forms.Diagnostic.Resources.tooltip_rb_typePlain);
            this.tt_filterConfig.SetToolTip(this.rb_typeRegex, Forms.Diagnostic.Resources.tooltip_rb_typeRegex);
            this.tt_filterConfig.SetToolTip(this.rb_displayFilter, Forms.Diagnostic.Resources.tooltip_rb_displayFilter);
            this.tt_filterConfig.SetToolTip(this.rb_displayHighlight, Forms.Diagnostic.Resources.tooltip_rb_displayHighlight);
            this.tt_filterConfig.SetToolTip(this.tb_filterText, Forms.Diagnostic.Resources.tooltip_tb_filterText);
        }
        #endregion

        #region MENU
        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            // On a failed check, Yes saves the pattern anyway, and No returns and keeps the dialog
            // open.
            if (!ValidateFilter())
            {
                if (MetroFramework.MetroMessageBox.Show(this, Forms.Controls.Resources.message_pattern, "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No) { return; }
            }
            SaveChanges();
            DialogResult = DialogResult.OK;
            Close();
        }

        private bool ValidateFilter()
        {
            // Plain-text filters are never checked.
            if (!rb_typePlain.Checked)
            {
                try
                {
                    // A pattern with bad syntax throws here and is caught by the general handler.
                    // Each match is given at most 5 ms.
                    var rgxString = new System.Text.RegularExpressions.Regex(tb_filterText.Text, System.Text.RegularExpressions.RegexOptions.None, TimeSpan.FromMilliseconds(5));
                    string subOne, subTwo;
                    // Tries every rotation of the test string. For example, i = 3 matches the text
                    // from index 3 on, followed by the first three characters.
                    for (int i = 0; i < testString.Length; i++)
                    {
                        subOne = testString.Substring(i);
                        subTwo = testString.Substring(0, i);
                        rgxString.IsMatch(subOne + subTwo);
                    }
                }
                catch (System.Text.RegularExpressions.RegexMatchTimeoutException ex)
                {
                    SessionLog.WriteError(ex);
                    return false;
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError(ex);
                    return false;
                }
            }
            return true;
        }

        private void SaveChanges()
        {
            _filter.FilterText = tb_filterText.Text;
            // Any state other than plain checked is saved as REGEX.
            _filter.TextMode = rb_typePlain.Checked ? TextFilterMode.PLAIN : TextFilterMode.REGEX;
            _filter.FilterType = rb_displayFilter.Checked ? TextFilterType.FILTER : TextFilterType.HIGHLIGHT;
        }
        #endregion
    }
}
