/*
 * Fills the ExternalProtocol contract with inert answers: no form, no columns, a null prefix, the
 * tab name "Dummy", no writable or number-sorted column, and success from every check. Saving a
 * row and populating a row do nothing.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuameTix.Protocols.Dummy
{
    class ExternalDummy : ExternalProtocol
    {
        public int columnsCount;


        public ExternalDummy(bool initializeForm = true)
        {

        }

        public override Form GetMyForm()
        {
            return null;
        }

        /// <summary>
        /// Hands back the same row and leaves the caller's isCorrect as it was, because the ref
        /// parameter is never assigned.
        /// </summary>
        public override DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect)
        {
            return dataGridViewRow;
        }

        /// <summary>
        /// Reports success but returns a null node, so a caller that trusts the true result still
        /// receives null for externalNode.
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            messageError = "";
            externalNode = null;
            return true;
        }

        public override List<DataGridViewColumn> GetExternalCols()
        {
            return new List<DataGridViewColumn>();
        }

        public override string GetPrefix()
        {
            return null;
        }

        public override string GetTabName()
        {
            return "Dummy";
        }

        public override bool GetWriteEnabled(int index)
        {
            return false;
        }

        public override void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex)
        {
        }

        internal void PopulateRow(ref DataGridViewRow row, int i)
        {
        }

        public override bool SortByNumber(int index)
        {
            return false;
        }

        /// <summary>
        /// Accepts any value for any cell, with an empty message and RowValidation.OK.
        /// </summary>
        public override bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null)
        {
            errorMessage = "";
            var r = true;
            error = RowValidation.OK;

            return r;
        }
    }
}
