/*
 * Dialog that asks for a start value and an increment for numbering a group of objects, checked
 * against limits the caller passes in. The constructor keeps the caller's AutoEnumStruct as the
 * definition, and the Load handler copies its StartIndex and MaxValue into the start box as value
 * and bounds. Save writes the chosen start and increment into AutoEnumResult only if the last
 * number of the sequence stays within MaxValue; Cancel writes -1 to both. The caller reads
 * AutoEnumResult after the form closes, since no DialogResult is set.
 */
using QuameTix.Common;
using MetroFramework;
using MetroFramework.Forms;
using System;
using System.Windows.Forms;

namespace QuameTix
{
    public partial class frmAutoEnum : MetroForm
    {
        /// <summary>
        /// Input limits only: StartIndex, MaxValue and ObjectCount are read from it and it is never
        /// written.
        /// </summary>
        private AutoEnumStruct _autoEnumDefinition;
        private AutoEnumStruct _autoEnumResult;
        public AutoEnumStruct AutoEnumResult
        {
            get
            {
                return _autoEnumResult;
            }
        }

        public frmAutoEnum(AutoEnumStruct autoEnumStruct)
        {
            this.Owner          = Program.GetMainForm();
            _autoEnumDefinition = autoEnumStruct;
            _autoEnumResult     = new AutoEnumStruct();
            InitializeComponent();
            _autoEnumResult = new AutoEnumStruct();
            JalvirixAnalytics.TrackScreen(Name);
        }

        /// <summary>
        /// Auto Enum Script Cancelled.
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            // -1 in both fields is how the caller can tell a cancel from a confirmed result.
            _autoEnumResult.StartIndex = -1;
            _autoEnumResult.Increment = -1;
            this.Close();
        }
        /// <summary>
        /// Auto Enum Script Confirmed.
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            // Start plus (ObjectCount - 1) times increment must not exceed MaxValue. For example, start
            // 10, 5 objects and increment 2 gives 18, which is accepted when MaxValue is 19.
            if (((int)nb_startValue.Value + ((_autoEnumDefinition.ObjectCount - 1) * (int)nb_increment.Value)) > _autoEnumDefinition.MaxValue)
            {
                // On overflow the dialog stays open and AutoEnumResult is untouched, so the user
                // can change the values and retry.
                MetroMessageBox.Show(this.TopLevelControl, QuameTix.Forms.AutoEnum.Resources.message_autoEnumMaxValue, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            _autoEnumResult.StartIndex  = (int)nb_startValue.Value;
            _autoEnumResult.Increment   = (int)nb_increment.Value;
            this.Close();
        }

        private void frmAutoEnum_Load(object sender, EventArgs e)
        {
            TabOrderManager tt_manager = new TabOrderManager(this);
            tt_manager.SetTabOrder();

            nb_startValue.Value = _autoEnumDefinition.StartIndex;
            // The start box cannot go below the definition's StartIndex or above its MaxValue; the
            // designer's upper bound of 4194303 is replaced here.
            nb_startValue.Minimum = _autoEnumDefinition.StartIndex;
            nb_startValue.Maximum = _autoEnumDefinition.MaxValue;
        }

    }
}
