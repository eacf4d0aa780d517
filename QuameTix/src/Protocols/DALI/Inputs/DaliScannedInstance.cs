using System.Drawing;
using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.Inputs
{
    /// <summary>
    /// Object used for store an input device instance, scanned previously through the Scan
    /// function. A placeholder for a device whose instances are not known yet has InstanceNumber
    /// -1 and type UNKNOWN.
    /// </summary>
    public class DaliScannedInstance
    {
        /// <summary>
        /// Short address of the input device, -1 when unassigned.
        /// </summary>
        public int ShortAddress { get; set; }

        /// <summary>
        /// Random address of the input device.
        /// </summary>
        public int RandomAddress { get; set; }

        public int InstanceNumber { get; set; }

        public DaliInstanceType Type { get; set; }

        public int Resolution { get; set; }

        /// <summary>
        /// Row of the scan grid that shows this instance.
        /// </summary>
        public int RowIndex { get; set; }

        /// <summary>
        /// Only instances of a known type can be linked. The scan parser reports unsupported
        /// types as UNKNOWN.
        /// </summary>
        public bool IsTypeSupported
        {
            get { return Type != DaliInstanceType.UNKNOWN; }
        }

        public DaliScannedInstance()
        {
            ShortAddress = -1;
            RandomAddress = -1;
            InstanceNumber = -1;
            Type = DaliInstanceType.UNKNOWN;
        }

        public DaliScannedInstance(DaliScannedInstance baseObject)
        {
            ShortAddress = baseObject.ShortAddress;
            RandomAddress = baseObject.RandomAddress;
            InstanceNumber = baseObject.InstanceNumber;
            Type = baseObject.Type;
            Resolution = baseObject.Resolution;
            RowIndex = baseObject.RowIndex;
        }

        /// <summary>
        /// Tells whether this scanned instance can be linked. A missing short address or instance
        /// number blocks the link and is returned in errContent. An unsupported type is returned in
        /// errHeader: the user may go on, and the instance is then left out.
        /// </summary>
        public bool LinkIsAllowed(out string errHeader, out string errContent)
        {
            errHeader = "";
            errContent = "";

            if (ShortAddress == -1)
            {
                errContent = External.Comissioning.Resources.warning_setShortAddress;
                return false;
            }

            if (InstanceNumber == -1)
            {
                errContent = External.Comissioning.Resources.warning_setInstanceNumber;
                return false;
            }

            if (!IsTypeSupported)
            {
                errHeader = External.Comissioning.Resources.warning_instanceTypeNotSupported;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Row for the scan grid, with the same columns as DaliScannedECG.GetScanDiscoverRow:
        /// short address, random address, kind, type and instance number, a dash for the
        /// additional types, reset selection and identify. The kind cell tells input device rows
        /// from ECG rows.
        /// </summary>
        internal DataGridViewRow GetScanDiscoverRow(bool isLinked, bool hideLinked, bool setVisible, bool typeMissmatch = false)
        {
            DataGridViewRow row = new DataGridViewRow();
            DataGridViewCell cell;

            Color color;
            if (isLinked & typeMissmatch)
            {
                color = Color.Orange;
            }
            else if (isLinked)
            {
                color = Color.LightGray;
            }
            else
            {
                color = Color.White;
            }

            cell = new DataGridViewTextBoxCell();
            cell.Style.BackColor = color;
            cell.Value = JalvirixDali.GetStringFromShortAddress(ShortAddress);
            row.Cells.Add(cell);

            cell = new DataGridViewTextBoxCell();
            cell.Style.BackColor = color;
            cell.Value = JalvirixDali.GetStringFromRndAddress(RandomAddress);
            row.Cells.Add(cell);

            cell = new DataGridViewTextBoxCell();
            cell.Style.BackColor = color;
            cell.Value = External.Resources.discover_scannedType_ID;
            row.Cells.Add(cell);

            cell = new DataGridViewTextBoxCell();
            cell.Style.BackColor = color;
            cell.Value = InstanceNumber == -1 ? "-" : JalvirixDali.GetInstanceTypeString(Type) + " #" + InstanceNumber;
            row.Cells.Add(cell);

            // Input devices have no additional types.
            cell = new DataGridViewTextBoxCell();
            cell.Style.BackColor = color;
            cell.Value = "-";
            row.Cells.Add(cell);

            // Reset selection: unlike ECG rows, an input device can be picked for an ID reset.
            cell = new DataGridViewCheckBoxCell();
            cell.Style.BackColor = color;
            cell.Value = false;
            row.Cells.Add(cell);

            // A linked instance is identified from the input device list, so its cell here is
            // plain text.
            if (isLinked)
            {
                cell = new DataGridViewTextBoxCell();
                cell.Style.BackColor = color;
                cell.Value = External.Inputs.Resources.cell_identify;
                row.Cells.Add(cell);
                cell.ReadOnly = true;
            }
            else
            {
                DataGridViewButtonCell btnIdentify = new DataGridViewButtonCell();
                btnIdentify.Style.BackColor = color;
                btnIdentify.Value = External.Inputs.Resources.cell_identify;
                row.Cells.Add(btnIdentify);
            }

            if (setVisible)
            {
                row.Visible = !(hideLinked & isLinked);
            }
            else
            {
                row.Visible = false;
            }

            return row;
        }
    }
}
