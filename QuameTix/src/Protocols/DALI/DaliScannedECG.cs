/*
 * Holds one control gear found during a scan and builds a DataGridViewRow for it in a discovery
 * grid. The stored data covers the gear's addresses, its general and additional types, and its
 * colour types. GetScanDiscoverRow chooses one background colour from the link and type-mismatch
 * flags and applies it to every cell. It then adds seven cells in a fixed order: short address,
 * random address, picture, general type, additional types, linked checkbox and a wink/identify
 * cell. Row visibility comes from the three visibility flags. The copy constructor shares the
 * AdditionalTypes and SupportedColorTypes list instances with its source.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QuameTix.Protocols.DALI.External.ECG;


namespace QuameTix.Protocols.DALI
{
    /// <summary>
    /// Object used for store an electronic control gear, scanned previously through the Scan function.
    /// </summary>
    public class DaliScannedECG
    {
        /// <summary>
        /// Short address.
        /// </summary>
        public int ShortAddress { get; set; }

        /// <summary>
        /// ECG general type.
        /// </summary>
        public DaliTypeEcg Type { get; set; }

        /// <summary>
        /// Additional types from packs 5 and at some new version at 8.
        /// </summary>
        public List<int> AdditionalTypes { get; set; }

        /// <summary>
        /// Random address.
        /// </summary>
        public int RandomAddress { get; set; }

        /// <summary>
        /// Not used by GetScanDiscoverRow.
        /// </summary>
        public int RowIndex { get; set; }

        public DaliTypeColor ColourType { get; set; }

        public List<DaliTypeColor> SupportedColorTypes { get; set; }

        /// <summary>
        /// Create new ECG object with the base ECG.
        /// </summary>
        /// <param name="baseObject"></param>
        public DaliScannedECG(DaliScannedECG baseObject)
        {
            // AdditionalTypes and SupportedColorTypes are copied by reference, so the copy and the
            // source share those lists.
            RandomAddress = baseObject.RandomAddress;
            ShortAddress = baseObject.ShortAddress;
            Type = baseObject.Type;
            AdditionalTypes = baseObject.AdditionalTypes;
            RowIndex = baseObject.RowIndex;
            ColourType = baseObject.ColourType;
            SupportedColorTypes = baseObject.SupportedColorTypes;
        }

        /// <summary>
        /// Initiate object.
        /// </summary>
        public DaliScannedECG()
        {
        }

        /// <summary>
        /// Return row with the ECG data.
        /// </summary>
        /// <param name="isLinked">Is linked in any device.</param>
        /// <param name="hideLinked">Hide visually all the linked ECGs.</param>
        /// <param name="setVisible">Set visible.</param>
        /// <param name="typeMissmatch"></param>
        /// <param name="legacyWink"></param>
        /// <returns>DataGridViewRow with all ECG data.</returns>
        internal DataGridViewRow GetScanDiscoverRow(
            bool isLinked,
            bool hideLinked,
            bool setVisible,
            bool typeMissmatch = false,
            bool legacyWink = true)
        {
            // btnWink is created up front but is only added for gear that is not linked.
            DataGridViewRow row = new DataGridViewRow();
            DataGridViewCell cell;
            DataGridViewButtonCell btnWink = new DataGridViewButtonCell();

            Color color;

            // Linked with a type mismatch gives orange, linked alone gives light gray, and
            // unlinked gives white. typeMissmatch has no effect when isLinked is false.
            if (isLinked & typeMissmatch)
            {
                color = Color.Orange;
            }
            else
            {
                if (isLinked)
                    color = Color.LightGray;
                else
                    color = Color.White;
            }

            // ShortAddress column
            cell = new DataGridViewTextBoxCell();
            cell.Style.BackColor = color;
            cell.Value = JalvirixDali.GetStringFromShortAddress(ShortAddress);
            row.Cells.Add(cell);

            // RndAddress
            cell = new DataGridViewTextBoxCell();
            cell.Style.BackColor = color;
            cell.Value = JalvirixDali.GetStringFromRndAddress(RandomAddress);
            row.Cells.Add(cell);

            // Photo
            cell = new DataGridViewTextBoxCell();
            cell.Style.BackColor = color;
            cell.Value = External.ECG.Resources.cell_ecg;
            row.Cells.Add(cell);

            // GeneralType
            cell = new DataGridViewTextBoxCell();
            cell.Style.BackColor = color;
            cell.Value = JalvirixDali.GetStringFromECGType(Type);
            row.Cells.Add(cell);

            // Additional Types
            if (AdditionalTypes != null)
            {
                cell = new DataGridViewTextBoxCell();
                cell.Style.BackColor = color;
                List<string> temp = new List<string>();
                // Each raw type number is mapped to the ECG type enum and then to its display
                // string. Two entries produce text such as "X, Y" joined with ", ".
                foreach (int typeNum in AdditionalTypes)
                    temp.Add(JalvirixDali.GetStringFromECGType(JalvirixDali.GetEcgTypeValueFromNumberReceived(typeNum)));
                // Both an empty list and a null list show "-", so the column is always present and
                // the row keeps seven cells.
                if (temp.Count == 0)
                {
                    cell.Value = "-";
                }
                else
                {
                    cell.Value = string.Join(", ", temp);
                }
                row.Cells.Add(cell);
            }
            else
            {
                cell = new DataGridViewTextBoxCell();
                cell.Style.BackColor = color;
                cell.Value = "-";
                row.Cells.Add(cell);
            }

            // Linked column
            cell = new DataGridViewCheckBoxCell();
            cell.Style.BackColor = color;
            // The checkbox is always unchecked and read-only, whatever isLinked is; the link state
            // shows only through the row colour and the last cell.
            cell.Value = false;
            row.Cells.Add(cell);
            cell.ReadOnly = true;

            // Wink buttom
            if (isLinked)
            {
                cell = new DataGridViewTextBoxCell();
                cell.Style.BackColor = color;
                if (legacyWink)
                {
                    cell.Value = External.ECG.Resources.cell_wink;
                }
                else
                {
                    cell.Value = External.Inputs.Resources.cell_identify;
                }

                row.Cells.Add(cell);
                cell.ReadOnly = true;
            }
            else
            {
                btnWink.Style.BackColor = color;
                if (legacyWink)
                {
                    btnWink.Value = External.ECG.Resources.cell_wink;
                }
                else
                {
                    btnWink.Value = External.Inputs.Resources.cell_identify;
                }

                row.Cells.Add(btnWink);
            }

            // With setVisible false the row is always hidden. Otherwise it is hidden only when
            // hideLinked and isLinked are both true.
            if (setVisible)
            {
                if (hideLinked & isLinked)
                    row.Visible = false;
                else
                    row.Visible = true;
            }
            else
            {
                row.Visible = false;
            }

            return row;
        }
    }
}
