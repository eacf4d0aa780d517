/*
 * Handles the Excel side of a project that pairs an internal list of MbsObject entries with an
 * external list of DaliObject entries, and sets its fixed gateway view and licensing options. An
 * Excel row holds the internal columns first, then the external columns, then four extra signal
 * columns: specific index, internal index, type and instance index. This file writes the headers
 * and per-signal values for those four columns in that order. Importing builds both lists row by
 * row, passes them to RestoreUserConfig and then refreshes the signals grid. Validating splits a
 * row into its internal and external parts, checks each part and reports the most severe level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsDali : IntesisProject
    {
        #region Excel

        /// <summary>
        /// Any exception during extraction or restore is logged and gives false. firstError is
        /// always left at -1 here. Because both lists are built first, a row that throws stops the
        /// import before RestoreUserConfig runs.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                List<MbsObject> tempConfigListInternal = new List<MbsObject>();
                List<DaliObject> tempConfigListExternal = new List<DaliObject>();

                // We check before replacing because we can't convert from something to "unused"
                bool conversionsEnabled = ConversionsEnabled();

                for (int i = 0; i < excelRows.Count; i++)
                {
                    // Internal extraction starts at column 0 and gets the current internal object
                    // count. External extraction starts at mInternal.ColumnsCount and gets the row
                    // index i.
                    tempConfigListInternal.Add(mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.MbsObjects.Count, false, false, conversionsEnabled));
                    tempConfigListExternal.Add(mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, i, false));
                }

                RestoreUserConfig(tempConfigListInternal, tempConfigListExternal);

                UpdateSignalsGridView("", new EventArgs());
            }
            catch (Exception e)
            {
                SessionLog.WriteError("ReplaceObjectsFromExcel", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// This method checks the integrity of an Excel row.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="errorMessage"></param>
        /// <returns>False if the row is not usable. </returns>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation localErrorLevel;

            // Cells are copied into a detached row so the internal checker sees only the internal
            // columns, starting at index 0. Each value is assigned explicitly and ReadOnly is
            // cleared.
            DataGridViewRow auxRow1 = new DataGridViewRow();

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell aux = (DataGridViewCell)row.Cells[i].Clone();
                aux.Value = row.Cells[i].Value;
                auxRow1.Cells.Add(aux);
                aux.ReadOnly = false;
            }

            localErrorLevel = mInternal.CheckThisExcelRow(auxRow1, out errorMessage);

            // The external and conversion checks run only when the internal part is not ERROR.
            if (localErrorLevel != RowValidation.ERROR)
            {
                var auxRow2 = new DataGridViewRow();
                // The external columns follow straight after the internal ones. For example, with
                // 9 internal and 6 external columns, cells 9 to 14 are copied here and cells 15 to
                // 18 are appended below as the four signal columns.
                for (int i = mInternal.GetInternalCols().Count;
                    i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count;
                    i++)
                {
                    DataGridViewCell aux =
                        (DataGridViewCell)row.Cells[i].Clone();
                    aux.Value = row.Cells[i].Value;
                    auxRow2.Cells.Add(aux);

                    aux.ReadOnly = false;
                }

                // Sig Specific Index
                var aux2 =
                    (DataGridViewCell)row.Cells[
                        mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Clone();
                aux2.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Value;
                auxRow2.Cells.Add(aux2);
                aux2.ReadOnly = false;

                // Sig internal Index
                aux2 =
                    (DataGridViewCell)row.Cells[
                        mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Clone();
                aux2.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Value;
                auxRow2.Cells.Add(aux2);
                aux2.ReadOnly = false;

                // Sig Type
                aux2 =
                    (DataGridViewCell)row.Cells[
                        mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 2].Clone();
                aux2.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 2].Value;
                auxRow2.Cells.Add(aux2);
                aux2.ReadOnly = false;

                // Instance index
                aux2 = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 3]
                    .Clone();
                aux2.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 3].Value;
                auxRow2.Cells.Add(aux2);
                aux2.ReadOnly = false;

                RowValidation localErrorLevel2 = mExternal.CheckThisExcelRow(auxRow2, out string error);

                // This relies on RowValidation ordering by enum value. The external message
                // replaces the internal one only when the external level is strictly higher.
                if (localErrorLevel2 > localErrorLevel)
                {
                    errorMessage = error;
                    return localErrorLevel2;
                }

                // Null is passed as the second argument.
                RowValidation conversionErrorLevel = CheckConversionRowIntegrity(row, null);

                // The conversion level is compared with the external level. When it is returned,
                // errorMessage keeps the text set by the internal check.
                if (conversionErrorLevel > localErrorLevel2)
                {
                    return conversionErrorLevel;
                }
            }

            // This is reached when the internal part is ERROR, or when no later check beat the
            // level it was compared with.
            return localErrorLevel;
        }

        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            // These headers must stay in the same order as the values in
            // AddSpecificExcelSignalValues and the cell offsets +0 to +3 in
            // CheckExcelRowIntegrity.
            values = new List<string> { "Sig Specific Index", "Sig Internal Index", "Sig Type", "Instance Index" };
            return true;
        }

        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            // signalIndex indexes DlObjects directly, and Type is written as its integer value.
            values = new List<string>()
            {
                mExternal.DlObjects[signalIndex].SignalSpecIndex.ToString(),
                mExternal.DlObjects[signalIndex].SignalIndex.ToString(),
                ((int)mExternal.DlObjects[signalIndex].Type).ToString(),
                mExternal.DlObjects[signalIndex].InstanceIndex.ToString()
            };
            return true;

        }
        #endregion

        #region View

        public override int[] GetInternalIdxToHide()
        {
            // Internal column index 8 is the one hidden in the view.
            return new[] { 8 };
        }

        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;
        public override string GetImagePath => null;

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // The dual template selects the two-channel license, and single templates get one
            // channel.
            if (!isDualTemplate) return new[] { "1 channel" };
            return new string[] { "2 channels " };
        }
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // The order code follows the same single or dual choice as GetAvailableLicense.
            if (!isDualTemplate) return new[] { "INMBSDAL064vv00" };
            return new string[] { "INMBSDAL128vv00" };
        }
        #endregion
    }
}
