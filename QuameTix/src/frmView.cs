/*
 * Dialog for choosing one of five diagnostic layout presets, each shown as a radio button beside a
 * preview image. Save stores the matching layout file name and closes the dialog with OK. Cancel
 * closes it with Cancel and stores nothing. Callers read DiagLayout after the dialog closes.
 */
using System;
using System.Windows.Forms;
using MetroFramework.Forms;
using QuameTix.Forms;

namespace QuameTix
{
    public partial class frmView : MetroForm
    {
        private string _selectedLayout;

        /// <summary>
        /// Stays null until Save is pressed, so after a cancelled dialog the caller gets null.
        /// </summary>
        public string DiagLayout
        {
            get { return this._selectedLayout; }
        }
        public frmView()
        {
            this.Owner = Program.GetMainForm();  //parent window
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            // The buttons are tested from 1 to 5. If none is checked, the first layout is used,
            // which is also the selection the designer sets by default.
            if (rb_layout1.Checked)
                _selectedLayout = "layout_1.xml";
            else if (rb_layout2.Checked)
                _selectedLayout = "layout_2.xml";
            else if (rb_layout3.Checked)
                _selectedLayout = "layout_3.xml";
            else if (rb_layout4.Checked)
                _selectedLayout = "layout_4.xml";
            else if (rb_layout5.Checked)
                _selectedLayout = "layout_5.xml";
            else
                _selectedLayout = "layout_1.xml";

            this.Close();
        }

        private void frmView_Load(object sender, EventArgs e)
        {
            TabOrderManager tabo = new TabOrderManager(this);
            tabo.SetTabOrder();

            // Each preview image is passed through ConvertImageByOem before it is shown, once per
            // load.
            pb_layout1.BackgroundImage = IntesisImages.ConvertImageByOem(Properties.Resources.diag_preset_p1, true);
            pb_layout2.BackgroundImage = IntesisImages.ConvertImageByOem(Properties.Resources.diag_preset_p2, true);
            pb_layout3.BackgroundImage = IntesisImages.ConvertImageByOem(Properties.Resources.diag_preset_p3, true);
            pb_layout4.BackgroundImage = IntesisImages.ConvertImageByOem(Properties.Resources.diag_preset_p4, true);
            pb_layout5.BackgroundImage = IntesisImages.ConvertImageByOem(Properties.Resources.diag_preset_p5, true);
        }
    }
}
