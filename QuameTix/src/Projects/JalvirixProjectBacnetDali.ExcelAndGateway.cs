/*
 * Validates spreadsheet rows for a BACnet-to-DALI project and supplies the project's extra
 * spreadsheet columns and gateway catalogue data. Row checking cuts one grid row into an internal
 * segment and an external segment, copies each into a detached row, and passes them to mInternal
 * and then mExternal, followed by a conversion check on the whole row. The more severe result is
 * reported, and an ERROR from the internal check skips the later checks. Column headers and
 * per-signal values come in matching order from the external DlObjects list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;



using QuameTix.Projects;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.DALI.External;




using QuameTix.Protocols.BAC;




using QuameTix.Protocols.MB;

using QuameTix.Protocols.DALI;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali : IntesisProject
    {
        /// <summary>
        /// Checks a row content to see it has the integrity level required
        /// </summary>
        /// <returns>Level of error</returns>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            //get internal template signals
            DataGridViewRow internaltempRow = new DataGridViewRow();

            // Copies the first N cells, where N is the internal column count, so mInternal sees
            // only its own columns starting at index 0.
            for (int tempcol = 0; tempcol < mInternal.GetInternalCols().Count; tempcol++)
            {
                DataGridViewCell newInternalTemplateCell = (DataGridViewCell)row.Cells[tempcol].Clone();
                // The value is assigned explicitly so that the copied cell carries the row's data.
                newInternalTemplateCell.Value = row.Cells[tempcol].Value;
                internaltempRow.Cells.Add(newInternalTemplateCell);
                // The copy is made editable so that the validator can work on it regardless of the
                // source cell's state.
                newInternalTemplateCell.ReadOnly = false;
            }

            // internalSignalType is returned by the internal check but is not used further in this
            // method.
            var validationResult = mInternal.CheckThisExcelRow(internaltempRow, out errorMessage, out int internalSignalType);

            //if ready to proceed, check the external and convertion rows
            if (validationResult != RowValidation.ERROR)
            {
                //get external template signals
                DataGridViewRow externaltempRow = new DataGridViewRow();

                // External cells follow straight after the internal ones. For example, with 5
                // internal and 3 external columns, this loop copies indices 5 to 7.
                for (int tempcol = mInternal.GetInternalCols().Count; tempcol < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; tempcol++)
                {
                    DataGridViewCell newExternalTemplateCell = (DataGridViewCell)row.Cells[tempcol].Clone();
                    newExternalTemplateCell.Value = row.Cells[tempcol].Value;
                    externaltempRow.Cells.Add(newExternalTemplateCell);
                    newExternalTemplateCell.ReadOnly = false;
                }

                // Four more cells after the external columns are appended one by one. In the 5 and
                // 3 example these are indices 8, 9, 10 and 11, so the row must have at least N+M+4
                // cells.
                DataGridViewCell newExternalValuesCell = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Clone();
                newExternalValuesCell.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Value;
                externaltempRow.Cells.Add(newExternalValuesCell);
                newExternalValuesCell.ReadOnly = false;

                DataGridViewCell newExternalValuesCell2 = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Clone();
                newExternalValuesCell2.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Value;
                externaltempRow.Cells.Add(newExternalValuesCell2);
                newExternalValuesCell2.ReadOnly = false;

                DataGridViewCell newExternalValuesCell3 = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 2].Clone();
                newExternalValuesCell3.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 2].Value;
                externaltempRow.Cells.Add(newExternalValuesCell3);
                newExternalValuesCell3.ReadOnly = false;

                DataGridViewCell newExternalValuesCell4 = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 3].Clone();
                newExternalValuesCell4.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 3].Value;
                externaltempRow.Cells.Add(newExternalValuesCell4);
                newExternalValuesCell4.ReadOnly = false;

                // Severity is compared by the enum's numeric order, so a higher RowValidation
                // value counts as worse.
                RowValidation externalValidation = mExternal.CheckThisExcelRow(externaltempRow, out var externalErrorMessage);

                //then check for improper configuration
                if (externalValidation > validationResult)
                {
                    // Only in this branch is the error message replaced by the external one.
                    errorMessage = externalErrorMessage;
                    return externalValidation;
                }
                
                //then check conversion rows
                var conversionValidationResult= CheckConversionRowIntegrity(row, null);
                // The conversion result is compared with the external result, not the internal
                // one, and it is returned with the internal check's message unchanged.
                if (conversionValidationResult > externalValidation)
                {
                    return conversionValidationResult;
                }
            }

            // This is reached on an internal ERROR, or when neither later check scored higher.
            return validationResult;
        }

        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            // These four headers must stay in the same order as the values built in
            // AddSpecificExcelSignalValues.
            values = new List<string>() { "Sig Specific Index", "Sig Internal Index", "Sig Type", "Instance Index" };
            return true;
        }

        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            // signalIndex must be a valid index into mExternal.DlObjects. The signal type is
            // written as its integer enum value.
            values = new List<string>() { mExternal.DlObjects[signalIndex].SignalSpecIndex.ToString(), mExternal.DlObjects[signalIndex].SignalIndex.ToString(), ((int)mExternal.DlObjects[signalIndex].Type).ToString(), mExternal.DlObjects[signalIndex].InstanceIndex.ToString() };
            return true;
        }

        #region interface options
        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;
        #endregion

        #region Gateway Device Information
        public override string GetImagePath => null;

        /// <summary>
        /// The dual template selects the two-channel licence, and otherwise the one-channel licence
        /// is returned.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            if (!isDualTemplate)
                return new string[1] { "1 channel" };
            else
                return new string[1] { "2 channels " };
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // The dual template selects the second order code. Each call returns a new one-element
            // array.
            if (!isDualTemplate)
                return new string[1] { "INBACDAL064vv00" };
            else
                return new string[1] { "INBACDAL128vv00" };
        }
        #endregion
    }
}
