using System;
using System.Windows.Forms;
using SelroTor;

namespace QuameTix
{
    /// <summary>
    /// Modal form that asks for the number of devices to create
    /// </summary>
    public partial class frmCloneCount : MetroFramework.Forms.MetroForm
    {        
        #region Overrided Constructors
        
        /// <summary>
        /// Create an instance for the dialog
        /// </summary>
        public frmCloneCount(int max, string captionName = "", string labelName = "")
        {            
            //Set the owner
            Owner = Program.GetMainForm();

            //Initialize the component
            InitializeComponent();
            // The caller's limit replaces the designer maximum of 64; the minimum of 1 stays.
            nb_devToAdd.Maximum = max;
               
            //Track Google Analytics - Screen
            JalvirixAnalytics.TrackScreen(this.Name);

            // A null or empty caption keeps the title from the resources.
            if (!String.IsNullOrEmpty(captionName))
            {
                Text = captionName;
            }

            // A null or empty label text keeps the label from the resources.
            if (!String.IsNullOrEmpty(labelName))
            {
                label2.Text = labelName;
            }
        }
        
        #endregion

        #region Public properties
        
        /// <summary>
        /// Retrieves the number of devices to create
        /// </summary>
        public int NumOfDevices { get { return _devToAdd; }}
        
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
            // The value is read only when Save is pressed, so Cancel leaves NumOfDevices
            // unchanged.
            this._devToAdd = (int)nb_devToAdd.Value;
            this.DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Initialize configuration when the form is shown for the first time
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmCloneCount_Load(object sender, EventArgs e)
        {                        
            //Set tab order manager
            TabOrderManager _tom = new TabOrderManager(this);
            _tom.SetTabOrder();            
        }

        #endregion

        #region Private variables

        /// <summary>
        /// Stays 0 unless the user confirms with Save.
        /// </summary>
        int _devToAdd = 0;

        #endregion
    }
}
