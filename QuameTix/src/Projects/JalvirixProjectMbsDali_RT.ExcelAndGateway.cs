/*
 * Checks one spreadsheet row of a Modbus-to-DALI gateway project. It splits the row into an
 * internal part and an external part, runs each side's own row check, and then runs a conversion
 * check, keeping the more severe result. It also supplies four extra column headers and per-signal
 * values taken from the external objects. It declares gateway capabilities, an internal column to
 * hide, and a license name and an order code chosen by the dual-template flag.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.DALI.External;

#endregion

namespace QuameTix.Projects
{

	public partial class JalvirixProjectMbsDali_RT : IntesisProject
    {
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation validationResult;
            // Internal cells are copied into a detached row, because each side's checker reads
            // columns starting from 0.
            var internalRow = new DataGridViewRow();
            for (var i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                var cell = (DataGridViewCell) row.Cells[i].Clone();
                cell.Value = row.Cells[i].Value;
                internalRow.Cells.Add(cell);
                cell.ReadOnly = false;
            }

            validationResult = mInternal.CheckThisExcelRow(internalRow, out errorMessage);

            // On ERROR the external and conversion checks are skipped and the internal result and
            // message are returned.
            if (validationResult != RowValidation.ERROR)
            {
                var externalRow = new DataGridViewRow();
                // The external cells follow the internal ones. With 10 internal and 5 external
                // columns, cells 10–14 are copied here, and cells 15–18 are appended below, giving
                // the external checker 9 cells.
                for (var i = mInternal.GetInternalCols().Count; i < (mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count); i++)
                {
                    var cell = (DataGridViewCell) row.Cells[i].Clone();
                    cell.Value = row.Cells[i].Value;
                    externalRow.Cells.Add(cell);
                    cell.ReadOnly = false;
                }
                // The four cells after the external block are appended one at a time.
                var c = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Clone();
                c.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Value;
                externalRow.Cells.Add(c);
                c.ReadOnly = false;

                c = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count+1].Clone();
                c.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count+1].Value;
                externalRow.Cells.Add(c);
                c.ReadOnly = false;

                c = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count+2].Clone();
                c.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 2].Value;
                externalRow.Cells.Add(c);
                c.ReadOnly = false;

                c = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count+3].Clone();
                c.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count+3].Value;
                externalRow.Cells.Add(c);
                c.ReadOnly = false;
                string extErrorMessage;
                RowValidation extRes = mExternal.CheckThisExcelRow(externalRow, out extErrorMessage);
                // Severity is compared by enum value. A greater external result returns at once
                // with the external message, and the conversion check is skipped.
                if (extRes > validationResult)
                {
                    errorMessage = extErrorMessage;
                    return extRes;
                }

                // The conversion check reads the full original row, and its outcome replaces the
                // result only when it exceeds the external result.
                RowValidation convRes = CheckConversionRowIntegrity(row, null);
                if(convRes > extRes)
                {
                    return convRes;
                }
            }

            return validationResult;

        }

        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            values = new List<string>
            {
                "Sig Specific Index",
                "Sig Internal Index",
                "Sig Type",
                "Instance Index"
            };
            return true;
        }

        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            // Produces one string per added column, in header order. signalIndex must be a valid
            // index into DlObjects.
            values = new List<string>
            {
                mExternal.DlObjects[signalIndex].SignalSpecIndex.ToString(),
                mExternal.DlObjects[signalIndex].SignalIndex.ToString(),
                ((int)mExternal.DlObjects[signalIndex].Type).ToString(),
                mExternal.DlObjects[signalIndex].InstanceIndex.ToString()
            };

            return true;
        }

        public override int[] GetInternalIdxToHide()
        {
            return new int[] { 8 };
        }

        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;
        public override string GetImagePath => null;

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // The dual template gets the two-channel license text, and otherwise the one-channel
            // text.
            return isDualTemplate ?new string[] { "2 channels " } : new string[] { "1 channel" };
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return isDualTemplate ? new string[] { "IN704DAL1280000" } : new string[] { "IN703DAL0640000" };
        }

    }

}
