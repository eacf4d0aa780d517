/*
 * Joins a KNX internal protocol (mInternal) and an FJ external protocol (mExternal) into one
 * signals grid, with the internal columns first and the external columns after them. Column-based
 * checks therefore send the column to mInternal or, after subtracting mInternal.ColumnsCount, to
 * mExternal. Rows are fixed, and the same object index is used in both mInternal.KnxObjects and
 * mExternal.FjObjects. Tooltips, table borders and row visibility read the unit IDs stored on each
 * FJ object. It also wires KNX group-address auto-enumeration into the signals tab and supplies
 * gateway information, licenses and order codes.
 */
using QuameTix.Protocols;
using QuameTix.Protocols.FJ;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.Internal;
using QuameTix.Protocols.KNX.Internal.HVAC;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Projects.Internal_KNX.RT_AIR
{
    public partial class JalvirixProjectKNXFJ_RT : IntesisProject
    {
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // BACnet naming and enumeration controls are hidden, and the KNX auto-enumerate event
            // of the tab is routed to AutoEnumKNX.
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumKNX += AutoEnumKNX;
            return stuControl;
        }

        public void AutoEnumKNX(object sender, MyEventArgs e)
        {
            // The sender must be a KnxAutoEnumStruct and e.Args[0] the selected cells, otherwise
            // these casts throw.
            KnxAutoEnumStruct tempEnumCfg = (KnxAutoEnumStruct)sender;
            DataGridViewSelectedCellCollection cells = (DataGridViewSelectedCellCollection)e.Args[0];
            // If enumeration reports failure, nothing is stored and the project is not flagged as
            // needing a save.
            if (!mInternal.AutoEnumGroupAddresses(tempEnumCfg.StartAddress, tempEnumCfg.Increment, tempEnumCfg.Level, cells, mInternal.ColumnsCount))
            {
                return;
            }
            foreach (DataGridViewCell tempCell in cells)
            {
                // Column 0 holds a 1-based row number, so a row showing 5 stores the address of
                // object 4.
                StoreUserAddress(Convert.ToInt32(tempCell.OwningRow.Cells[0].Value) - 1);
            }
            UpdateNeedSave(sender, e);
        }

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool sigMultiselect = true;
            // Example with 10 internal and 8 external columns: column 3 goes to mInternal as 3,
            // column 12 goes to mExternal as 2, and column 18 or above keeps the default true.
            if (columnIndex < mInternal.ColumnsCount)
            {
                sigMultiselect = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                sigMultiselect = mExternal.CheckColumnMultiselect(columnIndex - mInternal.ColumnsCount);
            }
            return sigMultiselect;
        }

        public override bool IsEnabledObject(int objectId)
        {
            return true;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Only the row and column position are checked, and the result is whatever
            // mInternal.CheckThisValue returns.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }
            return true;
        }

        public override bool IsFixedRows()
        {
            return true;
        }

        public override bool IsFixedFlags()
        {
            return false;
        }

        public override bool ImportAvailable()
        {
            return true;
        }

        public override bool ConversionsEnabled()
        {
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            int airUnitIdInd = -1;
            int indoorUnitIdInd = -1;
            // An AirUnitID of -1 leaves both IDs at -1, so the allowed values are looked up
            // without a unit.
            if (mExternal.FjObjects[objIndex].AirUnitID != -1)
            {
                // object corresponds to indoor units
                if (mExternal.FjObjects[objIndex].IsIndoorSignal)
                {
                    indoorUnitIdInd = mExternal.FjObjects[objIndex].AirUnitID; // Air Conditioner ID
                }
                // object corresponds to air conditioner unit
                else
                {
                    airUnitIdInd = mExternal.FjObjects[objIndex].AirUnitID; // Air Conditioner ID
                }
            }
            // Exactly one of the two unit arguments carries the object's AirUnitID, chosen by
            // IsIndoorSignal.
            return IntesisFj.GetSignalAllowedValues(mExternal.FjObjects[objIndex].SignalIndex, indoorUnitIdInd, airUnitIdInd);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // The internal tooltip still reads the FJ object to find its unit; an indoor signal
            // passes the ID as the first argument, any other signal as the second.
            if (mExternal.FjObjects[objIndex].IsIndoorSignal)
            {
                return GetAllowedValues(mExternal.FjObjects[objIndex].AirUnitID, -1, mExternal.FjObjects[objIndex].SignalSpecIndex);
            }
            return GetAllowedValues(-1, mExternal.FjObjects[objIndex].AirUnitID, mExternal.FjObjects[objIndex].SignalSpecIndex);
        }

        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // An index equal to the object count is one past the last object, so no border is
                // drawn there.
                if (objIndex == mExternal.FjObjects.Count)
                {
                    return false;
                }
                // A border separates rows whenever the unit ID changes between the two objects,
                // which groups the rows of each unit.
                if (mExternal.FjObjects[objIndex].AirUnitID != mExternal.FjObjects[lastIndex].AirUnitID)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // An out-of-range index or any other failure is logged and treated as no border.
                SessionLog.WriteError(ex);
                return false;
            }
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            // Starts empty so that columns outside both ranges pass validation without a message.
            errorMessage = "";

            RowValidation rwval;
            if (colIndex < mInternal.ColumnsCount)
            {
                // The row validation result is discarded; only the pass or fail flag and the
                // message are returned.
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rwval);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                // External columns are shifted back by the internal column count before
                // validation.
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rwval);
            }

            return true;
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                // With HideDisabledRows set, a row stays visible only when its FJ device is
                // enabled and its KNX object is enabled.
                row.Visible = mExternal.IsEnabledDevice(mExternal.FjObjects[objCfgId]) && mInternal.KnxObjects[objCfgId].Enabled;
                return;
            }
            row.Visible = true;
        }

        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            // These two values are in the same order as the headers returned by
            // AddSpecificExcelColumnValues.
            values = new List<string>() {
                mExternal.FjObjects[signalIndex].SignalSpecIndex.ToString(),
                mExternal.FjObjects[signalIndex].SignalIndex.ToString()
            };
            return true;
        }

        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            // The order of these headers must match the values added per signal in
            // AddSpecificExcelSignalValues.
            values = new List<string>() {
                "Sig Specific Index",
                "Sig Internal Index"
            };
            return true;
        }

        public override bool HasGatewayImage => true;

        public override bool HasModelSelector => true;

        public override bool HasGatewayInformation => true;

        public override bool HasSupportedLicenses => true;

        public override bool HasSupportedOrderCodes => true;

        public override string GetImagePath => null;

        public override string[] GetInformationGateway => new string[]
        {
            "*Some extra features are only available for S700 products"
        };

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // The isDualTemplate flag is not used; the licenses always come from mExternal for the
            // RT_AIR platform.
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // The same fixed list is returned whatever isDualTemplate is.
            return new string[]
            {
                "IN775FGLXXSO000",
                "IN775FGL00SO000",
                "IN775FGL00MO000"
            };
        }

        private struct GroupAddressFJ
        {
            public string groupAddress;
            public int IU;
            public int OU;
            public int signalIdx;
        }
    }
}
