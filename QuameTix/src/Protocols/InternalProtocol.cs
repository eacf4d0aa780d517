/*
 * Declares the contract for internal protocols, mirroring ExternalProtocol with its own column
 * list and XBL node builder. A subclass must supply the form, columns, tab name, prefix, row check
 * and save, write flags, sorting and value checks. The integrity and property checks default to
 * true, and LoadFormOptions defaults to doing nothing.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuameTix.Protocols
{
    public abstract class InternalProtocol
    {
        public abstract Form GetMyForm();

        public abstract List<DataGridViewColumn> GetInternalCols();

        public abstract string GetTabName();

        public abstract string GetPrefix();

        public abstract DataGridViewRow CheckThisRow(DataGridViewRow dataGridViewRow, int indexChanged, ref bool isCorrect);

        public abstract void SaveThisRow(DataGridViewRow tempDataRow, int indexChanged);

        /// <summary>
        /// The event is virtual, so a subclass can override it, and a field-like event can be
        /// raised only inside the class that declares it.
        /// </summary>
        public virtual event System.EventHandler UpdateSignalsGridViewInternal;

        public virtual int DebugLevel => 1;

        public InternalProtocol()
        {
        }

        public virtual void LoadFormOptions(Form internalForm)
        {
        }

        public virtual bool CheckPropertiesV4()
        {
            return true;
        }

        public abstract bool GetWriteEnabled(int index);

        public virtual bool CheckIntegrityXBL(XblNode xblProtocolNode)
        {
            return true;
        }

        public abstract bool CreateInternalXBLNode(out XblNode internalNode, out string messageError);

        public abstract bool SortByNumber(int index);


        public abstract bool CheckAllowedValue(int columnIndex, int rowIndex, object value, out string errorMessage, out RowValidation error, List<object> args = null);
    }
}
