#if !CUSTOM
using System;
using System.Windows.Forms;
using SelroTor;
using SelroTor.Enums;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;

namespace QuameTix
{
    public partial class frmExtraProtocol : MetroFramework.Forms.MetroForm
    {
        #region Private variables

        private int _extra;

        #endregion

        #region Overrided Constructors

        /// <summary>
        /// Create an instance for the dialog
        /// </summary>
        public frmExtraProtocol(InternalExtra_Protocol extraProtocol)
        {
            //Set the owner
            Owner = Program.GetMainForm();

            //Initialize the component
            InitializeComponent();
            _extra = (int)extraProtocol;

            //Track Google Analytics - Screen
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        #endregion

        #region Private events

        /// <summary>
        /// Close the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Save configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void b_save_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Initialize configuration when the form is shown for the first time
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmExtraProtocol_Load(object sender, EventArgs e)
        {
            //Set tab order manager
            TabOrderManager _tom = new TabOrderManager(this);
            _tom.SetTabOrder();

            cb_extraType.SelectedIndex = _extra;
        }

        #endregion

        #region Accesors

        public InternalExtra_Protocol ExtraProtocol => (InternalExtra_Protocol)cb_extraType.SelectedIndex;

        /// <summary>
        /// Whether the chosen extra protocol differs from the one the dialog opened with.
        /// </summary>
        public bool FormModified => cb_extraType.SelectedIndex != _extra;

        #endregion

    }

}
#endif
