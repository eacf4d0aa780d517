/*
 * Validates one grid row by copying its internal block, then its external block plus the four
 * cells after it, into separate rows that each section checks on its own. After those, the whole
 * row goes to the conversion check, and a later result replaces an earlier one only when it
 * compares greater. It also supplies four extra export columns filled from mExternal.DlObjects,
 * and fixed gateway capabilities, license text and order codes that switch on whether the template
 * is dual.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Resources;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using System.Windows.Forms;
using QuameTix.Protocols.MB;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali_RT : IntesisProject
    {
        /// <summary>
        /// Columns are read by position: internal columns first, then external, then four more.
        /// With 5 internal and 7 external columns, internal uses cells 0 to 4, external 5 to 11,
        /// and the extra cells are 12 to 15.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            //internal section
            DataGridViewRow internalRow = new DataGridViewRow();
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Each cell is cloned and its value copied into a new row, so the section checks
                // see cells starting at index 0 and work on copies, not on the grid's own row.
                DataGridViewCell newCell = (DataGridViewCell)row.Cells[i].Clone();
                newCell.Value = row.Cells[i].Value;
                internalRow.Cells.Add(newCell);
                newCell.ReadOnly = false;
            }

            // The third output of the internal check is not used here.
            RowValidation status = mInternal.CheckThisExcelRow(internalRow, out errorMessage, out int dummy_);
            // An internal ERROR skips the external and conversion checks, and the internal error
            // message is returned.
            if (status != RowValidation.ERROR)
            {
                //external section
                DataGridViewRow externalRow = new DataGridViewRow();
                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    DataGridViewCell newCell = (DataGridViewCell)row.Cells[i].Clone();
                    newCell.Value = row.Cells[i].Value;
                    externalRow.Cells.Add(newCell);
                    newCell.ReadOnly = false;
                }

                // The four cells after the external block are added to the external row, so the
                // external check sees its own columns plus these four cells.
                DataGridViewCell newCell2 = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Clone();
                newCell2.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Value;
                externalRow.Cells.Add(newCell2);
                newCell2.ReadOnly = false;

                newCell2 = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Clone();
                newCell2.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Value;
                externalRow.Cells.Add(newCell2);
                newCell2.ReadOnly = false;

                newCell2 = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 2].Clone();
                newCell2.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 2].Value;
                externalRow.Cells.Add(newCell2);
                newCell2.ReadOnly = false;

                newCell2 = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 3].Clone();
                newCell2.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 3].Value;
                externalRow.Cells.Add(newCell2);
                newCell2.ReadOnly = false;

                string errorMsg2;
                RowValidation status2 = mExternal.CheckThisExcelRow(externalRow, out errorMsg2);
                // The external result and its message are used only when it compares greater than
                // the internal status.
                if (status2 > status)
                {
                    errorMessage = errorMsg2;
                    return status2;
                }

                //conversion section
                RowValidation conversionStatus = CheckConversionRowIntegrity(row, null);
                if (conversionStatus > status2)
                {
                    // Otherwise execution falls through and the internal status is returned.
                    return conversionStatus;
                }
            }

            return status;
        }

        /// <summary>
        /// These four headers match, in count and order, the four values built per signal below.
        /// The method always returns true.
        /// </summary>
        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            values = new List<string>() {
                "Sig Specific Index",
                "Sig Internal Index",
                "Sig Type",
                "Instance Index",
            };

            return true;
        }

        /// <summary>
        /// Values are read from the external DlObjects entry at signalIndex. Type is cast to int,
        /// so the export holds the enum's number, not its name.
        /// </summary>
        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            values = new List<string>() {
                mExternal.DlObjects[signalIndex].SignalSpecIndex.ToString(),
                mExternal.DlObjects[signalIndex].SignalIndex.ToString(),
                ((int)mExternal.DlObjects[signalIndex].Type).ToString(),
                mExternal.DlObjects[signalIndex].InstanceIndex.ToString(),
            };

            return true;
        }


        #region Project/Template specific

        /// <summary>
        /// These capability flags are constant, so every instance of this project reports the same
        /// features.
        /// </summary>
        public override bool HasGatewayImage
        {
            get
            {
                return true;
            }
        }

        public override bool HasModelSelector
        {
            get
            {
                return true;
            }
        }

        public override bool HasGatewayInformation
        {
            get
            {
                return true;
            }
        }

        public override bool HasSupportedLicenses
        {
            get
            {
                return true;
            }
        }

        public override bool HasSupportedOrderCodes
        {
            get
            {
                return true;
            }
        }

        public override string GetImagePath
        {
            get
            {
                // No image path is given even though HasGatewayImage is true.
                return null;
            }
        }

        /// <summary>
        /// A single template reports one channel and a dual template two. The dual string keeps its
        /// trailing space.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            if(!isDualTemplate)
            {
                return new string[] { "1 channel" };
            }
            return new string[] { "2 channels " };
        }

        /// <summary>
        /// The order code depends only on whether the template is dual, matching the license choice
        /// above.
        /// </summary>
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            if (!isDualTemplate)
            {
                return new string[] { "INBACDAL064vv00" };
            }
            return new string[] { "INBACDAL128vv00" };
        }
        #endregion
    }
}
