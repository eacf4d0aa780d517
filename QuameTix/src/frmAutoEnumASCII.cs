/*
 * Dialog that collects a start index and a step for ASCII auto-enumeration, which the caller reads
 * through Increment after the dialog closes. Save copies the two numeric boxes into the struct;
 * the step is limited to 1–255 by InitializeComponent. Cancel stores -1 in both fields, a value
 * save cannot produce for the step.
 */
#region frmAutoEnumASCII.cs

#region headers

using System;
using System.Windows.Forms;
using MetroFramework.Forms;

#endregion

namespace QuameTix
{
    public partial class frmAutoEnumASCII : MetroForm
    {
        private Protocols.ASCII.AsciiAutoEnumStruct _incr;
        public Protocols.ASCII.AsciiAutoEnumStruct Increment => _incr;

        #region public methods

        public frmAutoEnumASCII()
        {
            Owner = Program.GetMainForm(null);
            InitializeComponent();
            _incr = new Protocols.ASCII.AsciiAutoEnumStruct();
            JalvirixAnalytics.TrackScreen(Name);
        }

        private void b_cancel_Click(object sender, System.EventArgs e)
        {
            _incr.StartIndex = -1;
            _incr.Increment = -1;
            Close();
        }

        private void b_save_Click(object sender, System.EventArgs e)
        {
            _incr.StartIndex = (int) nb_startValue.Value;
            _incr.Increment = (int) nb_increment.Value;
            Close();
        }

        private void frmAutoEnumASCII_Load(object sender, EventArgs e)
        {
            var tabs = new TabOrderManager(this);
            tabs.SetTabOrder();
        }

        #endregion
    }
}
#endregion
