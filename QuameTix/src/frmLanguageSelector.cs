/*
 * Shows a dialog for picking a language. The constructor highlights the row for the incoming code
 * through LoadCurrentLanguage. Each row's panel, flag and label send their Click to one handler,
 * which calls SetControlsAppearance to clear every row, highlight the chosen one and store its
 * code in LanguageCode. Save closes with OK and Cancel closes with Cancel, and the caller reads
 * LanguageCode after the dialog closes.
 */
using System;
using System.Windows.Forms;

namespace QuameTix
{
    public partial class frmLanguageSelector : MetroFramework.Forms.MetroForm
    {
        public frmLanguageSelector(string languageCode)
        {
            this.Owner = Program.GetMainForm();

            this.InitializeComponent();

            JalvirixAnalytics.TrackScreen(this.Name);

            // Storing the incoming code first means LanguageCode keeps that value if no row is
            // clicked.
            LanguageCode = languageCode;
            LoadCurrentLanguage(languageCode);
        }

        public string LanguageCode { get; set; }

        /// <summary>
        /// A code missing from these cases, null included, leaves every row unhighlighted.
        /// </summary>
        private void LoadCurrentLanguage(string code)
        {
            switch (code)
            {
                case "es":
                    this.SetSelection(this.p_spanish);
                    break;

                case "zh":
                    this.SetSelection(this.p_chinese);
                    break;

                case "de":
                    this.SetSelection(this.p_deutsch);
                    break;

                case "fr":
                    this.SetSelection(this.p_french);
                    break;

                case "ja":
                    this.SetSelection(this.p_japanese);
                    break;
                    
                case "ru":
                    this.SetSelection(this.p_russian);
                    break;
                    
                case "it":
                    this.SetSelection(this.p_italian);
                    break;

                case "pl":
                    this.SetSelection(this.p_polish);
                    break;

                case "ar":
                    this.SetSelection(this.p_arabic);
                    break;

                case "en":
                    this.SetSelection(this.p_english);
                    break;
            }
        }

        /// <summary>
        /// This only adds the highlight and clears no other row, so it is meant for the first
        /// selection on a newly built form.
        /// </summary>
        private void SetSelection(FlowLayoutPanel panel)
        {
            panel.BorderStyle = BorderStyle.FixedSingle;
            panel.BackColor = System.Drawing.Color.LightGray;
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so a ShowDialog caller sees OK or Cancel.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Each handler passes its row panel rather than the event's sender, so a click on the flag
        /// or label still highlights the whole row. The cast in the loop needs every child of
        /// flp_languages to be a FlowLayoutPanel, which holds for the ten rows the Designer adds.
        /// </summary>
        private void SetControlsAppearance(object sender, string code)
        {
            foreach (Control c in flp_languages.Controls)
            {
                ((FlowLayoutPanel)(c)).BorderStyle = BorderStyle.None;
                c.BackColor = System.Drawing.Color.White;
            }

            FlowLayoutPanel panel = (FlowLayoutPanel)sender;

            panel.BorderStyle = BorderStyle.FixedSingle;
            panel.BackColor = System.Drawing.Color.LightGray;

            // The code is stored at click time, so it stays set even if the dialog later closes
            // with Cancel.
            LanguageCode = code;
        }

        private void p_spanish_Click(object sender, EventArgs e)
        {
            this.SetControlsAppearance(this.p_spanish, "es");
        }

        private void p_chinese_Click(object sender, EventArgs e)
        {
            this.SetControlsAppearance(this.p_chinese, "zh");
        }

        private void p_japanese_Click(object sender, EventArgs e)
        {
            this.SetControlsAppearance(this.p_japanese, "ja");
        }

        private void p_deutsch_Click(object sender, EventArgs e)
        {
            this.SetControlsAppearance(this.p_deutsch, "de");
        }

        private void p_french_Click(object sender, EventArgs e)
        {
            this.SetControlsAppearance(this.p_french, "fr");
        }

        private void p_polish_Click(object sender, EventArgs e)
        {
            this.SetControlsAppearance(this.p_polish, "pl");
        }

        private void p_russian_Click(object sender, EventArgs e)
        {
            this.SetControlsAppearance(this.p_russian, "ru");
        }

        private void p_arabic_Click(object sender, EventArgs e)
        {
            this.SetControlsAppearance(this.p_arabic, "ar");
        }

        private void p_italian_Click(object sender, EventArgs e)
        {
            this.SetControlsAppearance(this.p_italian, "it");
        }

        private void p_english_Click(object sender, EventArgs e)
        {
            this.SetControlsAppearance(this.p_english, "en");
        }
    }
}
