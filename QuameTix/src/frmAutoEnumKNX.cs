using System;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Forms;
using QuameTix.Protocols.KNX;

namespace QuameTix
{
    /// <summary>
    /// Asks for the first group address, the step and the address level used to number the
    /// sending addresses of the selected KNX rows. The result goes to the projects as a
    /// KnxAutoEnumStruct; StartAddress -1 means the dialog was cancelled.
    /// </summary>
    public partial class frmAutoEnumKNX : MetroForm
    {
        private const int MAX_GROUP_ADDRESS = 0xFFFF;

        private readonly int _objectsCount;
        private readonly KnxAutoEnumStruct _autoEnumResult;

        public KnxAutoEnumStruct AutoEnumResult => _autoEnumResult;

        /// <summary>
        /// objectsCount is the number of rows that will be numbered; the last address they get
        /// must still be a valid group address.
        /// </summary>
        public frmAutoEnumKNX(int objectsCount)
        {
            _objectsCount = Math.Max(objectsCount, 1);
            _autoEnumResult = new KnxAutoEnumStruct() { StartAddress = -1, Increment = -1, Level = 3 };
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        /// <summary>
        /// Checks the typed address and the range the numbering will cover. On success the
        /// result is filled in; otherwise errorMessage says why and the result is left as it was.
        /// </summary>
        public bool TryBuildResult(string startAddressText, int increment, int level, out string errorMessage)
        {
            errorMessage = "";
            ushort startAddress;
            if (!JalvirixKnx.ConvertStringToKNXAddress(startAddressText.Trim(), out startAddress))
            {
                errorMessage = QuameTix.Properties.Resources.col_error_KNXSending;
                return false;
            }

            // The last row gets start + (count - 1) * step, which must fit in sixteen bits.
            if (startAddress + ((long)(_objectsCount - 1) * increment) > MAX_GROUP_ADDRESS)
            {
                errorMessage = QuameTix.Forms.AutoEnum.Resources.message_autoEnumMaxValue;
                return false;
            }

            _autoEnumResult.StartAddress = startAddress;
            _autoEnumResult.Increment = increment;
            _autoEnumResult.Level = level;
            return true;
        }

        /// <summary>
        /// The level combo lists three levels, two levels and free addresses, in that order.
        /// </summary>
        private int GetSelectedLevel()
        {
            switch (cb_level.SelectedIndex)
            {
                case 1:
                    return 2;
                case 2:
                    return 1;
                default:
                    return 3;
            }
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            string errorMessage;
            if (!TryBuildResult(tb_startAddress.Text, (int)nb_increment.Value, GetSelectedLevel(), out errorMessage))
            {
                MetroMessageBox.Show(this, errorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            // -1 tells the caller that no address was chosen.
            _autoEnumResult.StartAddress = -1;
            _autoEnumResult.Increment = -1;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void frmAutoEnumKNX_Load(object sender, EventArgs e)
        {
            var tabs = new TabOrderManager(this);
            tabs.SetTabOrder();
        }
    }
}
