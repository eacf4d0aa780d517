/*
 * Defines what every external protocol supplies for a DataGridView-based view: its columns, tab
 * name, prefix, row checking and saving, value validation and the building of its XBL node. The
 * integrity and property checks default to success, DebugLevel defaults to 1 and SetRwProject to
 * doing nothing, so a subclass overrides only what it needs.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuameTix.Protocols
{
    public abstract class ExternalProtocol
    {
        public virtual int DebugLevel => 1;

        public ExternalProtocol()
        {
        }

        public virtual bool CheckIntegrityXBL(XblNode protocolXblNode)
        {
            return true;
        }

        public virtual bool CheckPropertiesV4()
        {
            return true;
        }

        /// <summary>
        /// Takes a nullable ConvReadWrite, and the default body ignores it.
        /// </summary>
        public virtual void SetRwProject(ConvReadWrite? rwProj)
        {
        }

        public abstract Form GetMyForm();

        public abstract List<DataGridViewColumn> GetExternalCols();

        public abstract string GetTabName();

        public abstract string GetPrefix();

        public abstract DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect);

        public abstract void SaveThisRow(DataGridViewRow tempDataRow, int rowIndex);

        public abstract bool GetWriteEnabled(int index);

        /// <summary>
        /// forcedTag stays -1 unless a caller passes a value.
        /// </summary>
        public abstract bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1);

        public abstract bool SortByNumber(int index);


        public abstract bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null);
    }
}
