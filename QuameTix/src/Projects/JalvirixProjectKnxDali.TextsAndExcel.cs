/*
 * Manages the DALI side of a KNX–DALI gateway project. It deletes DALI signal rows by ECG, group
 * or broadcast type and supplies allowed-value text for signals. When a project was saved by an
 * older software version, it rebuilds every signal and carries the user's KNX settings across. It
 * also validates grid cells and Excel rows, controls row visibility and borders, and supplies the
 * extra Excel columns and fixed gateway data. The KNX list mInternal.KnxObjects and the DALI list
 * mExternal.DlObjects are used as parallel lists, where the same position in each describes one
 * signal. That is why RestoreUserConfig and ApplyRowVisualization use one index into both lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Protocols;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.External;
using QuameTix.Protocols.KNX.Internal;
using QuameTix.Enums;
using QuameTix.Protocols.DALI.External;
using QuameTix.JalvirixUtils;
using ClosedXML.Excel;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxDali : IntesisProject
    {
        //Delete ECG.
        private void DeleteECGSignals(int portIndex, DaliEcg newECG, int index = -1)
        {
            // A value of -1 means "use the ECG's own index"; any other value overrides it, and
            // newECG is then not read at all.
            if (index == -1)
            {
                index = newECG.Index;
            }

            // ToList captures the matches before any deletion, so the loop walks a fixed snapshot
            // rather than the DlObjects collection that DeleteObject changes.
            var obj = mExternal.DlObjects.Where(x => x.EcgIndex == index && x.PortIndex == portIndex).ToList();

            //Order must be descending. When deleting an object from a list all other objects are shifted down
            obj = obj.OrderByDescending(x => x.ConfigID).ToList();

            // Example: with matching ConfigIDs 3 and 7, 7 is deleted first, so the later delete of
            // 3 still finds its row where it expects it.
            foreach (var item in obj)
            {
                DeleteObject(item.ConfigID);
            }
        }


        //Delete broadcast signals.
        private void DeleteBroadcastSignals(int portIndex)
        {
            // Only rows of type BDCAST on the given port are selected, whatever their ECG or group
            // index.
            var obj = mExternal.DlObjects.Where(x => x.Type == DaliSignalType.BDCAST && x.PortIndex == portIndex).ToList();

            //Order must be descending. When deleting an object from a list all other objects are shifted down
            obj = obj.OrderByDescending(x => x.ConfigID).ToList();


            // Deleting from the highest ConfigID down keeps each remaining ConfigID pointing at
            // its original row.
            foreach (var item in obj)
            {
                DeleteObject(item.ConfigID);
            }
        }

        //Delete Group.
        private void DeleteGroupSignals(int portIndex, DaliGroup group)
        {
            // Rows are matched on group index and port only, so ECG rows with a different
            // GroupIndex on the same port are kept.
            var obj = mExternal.DlObjects.Where(x => x.GroupIndex == group.Index && x.PortIndex == portIndex).ToList();

            //Order must be descending. When deleting an object from a list all other objects are shifted down
            obj = obj.OrderByDescending(x => x.ConfigID).ToList();


            // Same descending delete as the ECG and broadcast cases, for the same shifting reason.
            foreach (var item in obj)
            {
                DeleteObject(item.ConfigID);
            }
        }

        /// <summary>
        /// Method that return the allowed value for evert signal
        /// </summary>
        /// <param name="signalSpecIndex">Number of allowed value position</param>
        /// <returns>The allowed value of selected signal</returns>
        
        private string GetAllowedValues(int signalSpecIndex, DaliFailSignalMode failSignalMode = DaliFailSignalMode.COMM_BALLAST)
        {
            // Cases are grouped by signal family; any index without a case (for example 1–3,
            // 31–34, 36–41 or 74–79) falls through to the empty string.
            switch (signalSpecIndex)
            {
                //Status signals
                case 0:
                    // Only COMM selects the short text; COMM_BALLAST, which is the default, and
                    // any other mode get the text that includes ballast and lamp failure.
                    return (failSignalMode == DaliFailSignalMode.COMM) ? "[0-OK, 1-Comm. Error]" : "[0-OK, 1-Comm. Error or Ballast/Lamp Failure]";
                case 4:
                    return "[0-Update Finished, 1-Trigger Update]";
                case 5:
                    // Bit-field signals list their flags from b7 down to b0, the same layout used
                    // by the other "b7-…" cases below.
                    return "[b7-PwrCycle, b6-MissShAdd, b5-ResetSt, b4-FadeRun, b3-BallLimErr, b2-LampPwrOn, b1-LampFail, b0-BallFail]";
                case 6:
                    return "[0 to 100 %]";
                case 7:
                    return "[0-Fluorescent, 1-Emergency, 2 Discharge, 3-Halogen, 4-Incandescent, 5-Digital signal, 6-LED, 7-Switching, 8-Colour Control]";

                //Maintenance signals    
                case 8:
                    return "[0 to 100 %]";
                case 9:
                    return "[0 to 100 %]";
                case 10:
                    return "[0 to 100 %]";
                case 11:
                    return "[0 to 100 %]";
                case 12:
                    return "[0 to 100 %]";
                case 13:
                    return "[0 to 15]";
                case 14:
                    return "[1 to 15]";
                case 15:
                    return "[0 to 100 %]";
                case 16:
                    return "[0-Off; 1-100 %]";
                case 17:
                    return "[0-Step Down, 1-Step Up]";
                case 18:
                    return "[1-Recall Min Level]";
                case 19:
                    return "[1-Recall Max Level]";
                case 20:
                    return "[0 to 15]";
                case 21:
                    return "[0 to 15]";
                case 22:
                    return "[0 to 15]";
                case 23:
                    return "[0 to 15]";
                case 24:
                    return "[0 to 15]";
                case 25:
                    return "[0 to 15]";
                case 26:
                    return "[1 to 15]";
                case 27:
                    return "[0 to 100 %]";
                case 28:
                    return "[0 to 100 %]";
                case 29:
                    return "[0 to 100 %]";
                case 30:
                    return "[0 to 100 %]";
                case 35:
                    return "[1 to 254 hours]";

                //Emergency signals
                case 42:
                    return "[b7-FunctFail, b6-DurFail, b5-DurTestDelay, b4-FunctTestDelay, b3-EmLampFail, b2-BattFail, b1-BattDurFail, b0-CircFail]";
                case 43:
                    return "[b7-HardSwOn, b6-HardInhibit, b5-DurTestProg, b4-FunctTestProg, b3-ExtdEmMode, b2-EmMode, b1-NormMode, b0-RestMode]";
                case 44:
                    return "[b7-PhysicSel, b6-Ident, b5-DurTestPend, b4-FunctTestPend, b3-BattFull, b2-DurTestDone, b1-FunctTestDone, b0-InhibitMode]";
                case 45:
                    return "[0 to 100 %]";

                case 46:
                    return "[0 to 16384 hours]";
                case 47:
                    return "[0 to 16384 hours]";
                case 48:
                    return "[0-Disabled, 1 to 255 days]";
                case 49:
                    return "[0-Disabled, 1 to 97 weeks]";
                case 50:
                    return "[0 to 255 days]";
                case 51:
                    // The fractional upper bound is written with a decimal comma, and this text is
                    // returned exactly as written.
                    return "[0 to 127,5 minutes]";
                case 52:
                    return "[0 to 510 minutes]";
                case 53:
                    return "[0 to 1016 hours]";
                case 54:
                    return "[0 to 100 %]";
                case 55:
                    return "[0 to 100 %]";
                case 56:
                    return "[0 to 100 %]";
                case 57:
                    return "[0 to 510 minutes]";
                case 58:
                    return "[b7-RelightRestSup, b6-PhysicSelSup, b5-HardInSup, b4-AdjsEmLvl, b3-AutoTestCap, b2-SwitchMainCG, b1-MainCG, b0-IntegralEmCG]";
                case 59:
                    return "[0 to 254 hours]";

                case 60:
                    return "[1-Extinguish Lamp]";
                case 61:
                    return "[1-Start Inhibit mode]";
                case 62:
                    return "[1-Cancel Inhibit Mode]";
                case 63:
                    return "[1-Start Function Test]";
                case 64:
                    return "[1-Start Duration Test]";
                case 65:
                    return "[1-Stop Function/Duration Test]";
                case 66:
                    return "[1-Reset Function Flag]";
                case 67:
                    return "[1-Reset Duration Flag]";
                case 68:
                    return "[1-Lamp Emergency Time Reset]";
                case 69:
                    return "[0 to 255 days]";
                case 70:
                    return "[0 to 127,5 minutes]";
                case 71:
                    return "[0-Disabled, 1 to 255 days]";
                case 72:
                    return "[0-Disabled, 1 to 97 weeks]";
                case 73:
                    return "[0 to 100 %]";

                //Color Control Signals
                case 80:
                    return "[b7-RefMeasurFail, b6-ThermLightLvl, b5-ThermShut, b4-CurrProtAct, b3-LoadInc, b2-LoadDec, b1-OpenC, b0-ShortC]";
                case 81:
                    return "[b3-dcSuppPoss, b2-acSuppPoss, b1-LEDModInt, b0-LEDPowerSInt]";
                case 82:
                    return "[0-Standard Logarithmic Dim Curve, 1-Linear Dim Curve]";
                case 83:
                    return "[b3-HighCurrPulMod, b2-OutCurrContr, b1-AMModePoss, b0-PWMModePoss]";
                case 84:
                    return "[b7-PhysicSelSupp, b6-LightLvlRedReq, b5-ThermShutReq, b4-CurrProtActReq, b3-LoadIncReq, b2-LoadDecReq, b1-OpenCQ, b0-ShortCQ]";
                case 85:
                    return "[0-No, 1-Yes]";
                case 86:
                    return "[0-Disabled, 1-Enabled]";
                case 87:
                    return "[b4-NonLogDimCurveAct, b3-HighCurrPulModeAct, b2-OutCurrContr, b1-AMModeAct, b0-PWMModeAct]";
                case 88:
                    return "[0 to 27]";
                case 89:
                    return "[0 to 27]";
                case 90:
                    return "[1-Trigger DALI Power Referencing]";
                case 91:
                    return "[0-Disable, 1-Enable]";
                case 92:
                    return "[0-Standard Logarithmic Dim Curve, 1-Linear Dim Curve]";
                case 93:
                    return "[0 to 27]";

                //CCT signals
                case 6400:
                    return "[0 to 100 %]";
                case 6401:
                    return "[0-Off; 1-100 %]";
                case 6402:
                    return "[0-Step Down, 1-Step Up]";
                case 6403:
                    return "[1-Recall Min Level]";
                case 6404:
                    return "[1-Recall Max Level]";
                case 6405:
                    return "[0 to 15]";
                case 6406:
                    return "[0 to 15]";
                case 6407:
                    return "[0 to 15]";
                case 6408:
                    return "[0 to 15]";
                case 6409:
                    return "[1 to 15]";
                case 6410:
                    return "[0 to 100 %]";
                case 6411:
                    return "[0 to 100 %]";
                case 6412:
                    return "[0 to 100 %]";
                case 6413:
                    return "[0 to 100 %]";
                case 6414:
                    return "[0-Stopped, 1-Running]";
                case 6415:
                    return "[0-Stop, 1-Start]";

                //RGB CIE signals
                case 6800:
                    return "[0 to 100 %]";
                case 6801:
                    return "[0-Off; 1-100 %]";
                case 6802:
                    return "[0-Step Down, 1-Step Up]";
                case 6803:
                    return "[1-Recall Min Level]";
                case 6804:
                    return "[1-Recall Max Level]";
                case 6805:
                    return "[0 to 15]";
                case 6806:
                    return "[0 to 15]";
                case 6807:
                    return "[0 to 15]";
                case 6808:
                    return "[0 to 15]";
                case 6809:
                    return "[1 to 15]";
                case 6810:
                    return "[0 to 100 %]";
                case 6811:
                    return "[0 to 100 %]";
                case 6812:
                    return "[0 to 100 %]";
                case 6813:
                    return "[0 to 100 %]";
                case 6814:
                    return "[0-Stopped, 1-Running]";
                case 6815:
                    return "[0-Stop, 1-Start]";
                

                // The 14000 range covers combined occupancy/movement and lux values; 14000 maps
                // four numeric states to their combined meaning.
                case 14000:
                    return "[0, 1, 2, 3] - [Vacant + No Mov, Vacant + Mov, Occupied + No Mov, Occupied + Mov]";
                case 14001:
                    return "[Lux]";
                default:
                    // An unknown index yields an empty string rather than an exception, so callers
                    // get a blank allowed-values field.
                    return "";
            }
        }

        /// <summary>
        /// Builds a DaliObject from the row at objIndex and asks JalvirixDali for the text by
        /// signal index and type; it does not use GetAllowedValues. An objIndex outside DlObjects
        /// throws from the list indexer.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            DaliObject o = new DaliObject(mExternal.DlObjects[objIndex]);
            return JalvirixDali.GetSignalAllowedValues(o.SignalIndex, o.Type);
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0"))
            {
                return true;              
            }
            else if (projVersion < VersioningUtils.GetSWVersion())
            {
                return true;
            }
            

            return false;
        }

        /// <summary>
        /// Conversions are reset first, then both lists are snapshotted and cleared, every port is
        /// rebuilt, broadcast signals are added and saved user settings are reapplied. Restoring
        /// must come last, because it looks up rows in the rebuilt lists.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();

            List<KnxComObject> userKNXObjects = new List<KnxComObject>(); 
            List<DaliObject> userDALIObjects = new List<DaliObject>();

            // ToList gives new lists, so the Clear calls below empty the live collections but not
            // these saved copies.
            userKNXObjects = mInternal.KnxObjects.ToList();
            userDALIObjects = mExternal.DlObjects.ToList();


            mInternal.KnxObjects.Clear();
            mExternal.DlObjects.Clear();

            // The per-port loop runs to completion before any broadcast signals are created in the
            // second loop.
            for (int i = 0; i < mExternal.PortsList.Count; i++)
            {
                InitializeSinglePort(mExternal.PortsList[i], new MyEventArgs(mExternal.PortsList[i].Index, true, true));
            }
            //Broadcast signals
            for (int i = 0; i < mExternal.PortsList.Count; i++)
            {
                InitializeBroadcastSignals(mExternal.PortsList[i]);
            }

            RestoreUserConfig(userKNXObjects, userDALIObjects);
        }

        /// <summary>
        /// Rebuilt signals get new positions, so each saved pair is matched to its new row by port,
        /// ECG, group, binary input, input device, instance, signal index and type rather than by
        /// position.
        /// </summary>
        void RestoreUserConfig(List<KnxComObject> _userKNXObjects, List<DaliObject> _userDALIObjects)
        {
            //The signals have been updated with new signal Index. Restore the user's modified KNX configuration
            for (int i = 0; i < _userKNXObjects.Count; i++)
            {
                //Get internal-external contiguous index
                int extIntIdx = mExternal.DlObjects.FindIndex(x => x.EcgIndex == _userDALIObjects[i].EcgIndex && x.GroupIndex == _userDALIObjects[i].GroupIndex && x.BiIndex == _userDALIObjects[i].BiIndex && x.InputDeviceIndex == _userDALIObjects[i].InputDeviceIndex && x.InstanceIndex == _userDALIObjects[i].InstanceIndex && x.PortIndex == _userDALIObjects[i].PortIndex && x.SignalIndex == _userDALIObjects[i].SignalIndex && x.Type == _userDALIObjects[i].Type);

                // -1 means no rebuilt signal has the saved key, so that saved entry is dropped
                // silently. FindIndex returns the first match, so with duplicate keys a later
                // saved entry overwrites the same row.
                if (extIntIdx != -1)
                {
                    // Indexing KnxObjects with a position found in DlObjects depends on the two
                    // lists staying aligned. Only Enabled, the group addresses and the Ri/U/T
                    // flags are taken from the saved object; every other field keeps its rebuilt
                    // value.
                    KnxComObject current = new KnxComObject(mInternal.KnxObjects[extIntIdx]);
                    current.Enabled = _userKNXObjects[i].Enabled;
                    current.SendingGA = _userKNXObjects[i].SendingGA;
                    current.ListeningGAList = _userKNXObjects[i].ListeningGAList;
                    current.Ri = _userKNXObjects[i].Ri;
                    current.U = _userKNXObjects[i].U;
                    current.T = _userKNXObjects[i].T;
                    
                    // The modified copy is stored back at the same position, replacing the rebuilt
                    // KNX object.
                    mInternal.KnxObjects[extIntIdx] = current;
                }
            }
        }

        /// <summary>
        /// Operations and filters are cleared before the five conversions are added, so ids 0–4
        /// match their list positions even when this runs more than once.
        /// </summary>
        public void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();

            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.ARITH, 0, 2, 0, 0));

            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.ARITH, 0, 0.5f, 0, 0));

            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.ARITH, 0, 0.25f, 0, 0));

            // Id 3 is the only SCALE conversion; ids 0, 1, 2 and 4 are ARITH with the factors 2,
            // 0.5, 0.25 and 4.
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.SCALE, 0, 100, 0, 254));

            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.ARITH, 0, 4, 0, 0));

            // Remappings are always cleared, and none are added here.
            mRemappings.Clear();
        }

        /// <summary>
        /// Returns true when the row at objIndex belongs to a different ECG, group or binary input
        /// than the row at lastIndex. Example: lastIndex with EcgIndex 2 and objIndex with EcgIndex
        /// 3 gives true.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // objIndex equal to Count is one past the last row, so no border is drawn after
                // the table ends.
                if (objIndex == mExternal.DlObjects.Count)
                    return false;

                if (mExternal.DlObjects[objIndex].EcgIndex != mExternal.DlObjects[lastIndex].EcgIndex
                    || mExternal.DlObjects[objIndex].GroupIndex != mExternal.DlObjects[lastIndex].GroupIndex
                    || mExternal.DlObjects[objIndex].BiIndex != mExternal.DlObjects[lastIndex].BiIndex )
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                // Any other indexing failure is logged and treated as "no border" rather than
                // being passed to the grid.
                SessionLog.WriteError(e);
                return false;
            }


        }

        /// <summary>
        /// Row checks are passed straight to the KNX side, or in the next method to the DALI side.
        /// </summary>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }
        /// <summary>
        /// Grid columns are laid out with the KNX columns first, then the DALI columns. Example:
        /// with 10 KNX columns, column 12 is checked as DALI column 2.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";

            RowValidation validation;

            //Internal signals
            if (colIndex < mInternal.ColumnsCount)
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out validation);
            else if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out validation);

            // Columns past both blocks are not checked and always pass; the validation result from
            // either side is discarded.
            return true;
        }

        /// <summary>
        /// objCfgId indexes both the DALI and KNX lists. A hidden row needs either its DALI device
        /// disabled or its KNX object disabled.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = (mExternal.IsEnabledDevice(mExternal.DlObjects[objCfgId]) && mInternal.KnxObjects[objCfgId].Enabled);
            }
            else
            {
                row.Visible = true;
            }


        }

        /// <summary>
        /// Excel import is always offered for this project type.
        /// </summary>
        public override bool ImportAvailable()
        {
            return true;
        }

        /// <summary>
        /// Each Excel row is parsed into a KNX object from column 0 and a DALI object from the
        /// first column after the KNX block. The pairs are then applied through RestoreUserConfig.
        /// Rows are matched by signal key rather than order, rows with no matching signal are
        /// ignored, and no signals are added or removed. firstError stays -1 on every path here.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            try
            {
                var _userKNXObjects = new List<KnxComObject>();
                var _userDALIObjects = new List<DaliObject>();


                for (int i = 0; i < excelRows.Count; i++)
                {
                    var internalObj = mInternal.ExtractObjectInfoFromRow(excelRows[i], 0, mInternal.KnxObjects.Count);
                    _userKNXObjects.Add(internalObj);

                    // The row position i is passed as the DALI object's index, so the KNX and DALI
                    // entries built from one row share a list position for RestoreUserConfig.
                    var externalObj = mExternal.ExtractObjectInfoFromRow(excelRows[i], mInternal.ColumnsCount, i, true);
                    _userDALIObjects.Add(externalObj);

                }

                RestoreUserConfig(_userKNXObjects, _userDALIObjects);

                // Refresh the datagridview           
                UpdateSignalsGridView("", new EventArgs());

            }
            catch (Exception e)
            {
                // Any parse or restore exception is logged and reported as failure; entries
                // restored before the exception are kept.
                SessionLog.WriteError("PopulateProjectFromDataGridView", e);
                return false;
            }

            return true;
        }



        /// <summary>
        /// The Excel row is split into a KNX part and a DALI part, and each part is checked
        /// separately. The DALI part and the conversions are checked only when the KNX part is not
        /// ERROR. The larger RowValidation value is returned.
        /// </summary>
        public override RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            RowValidation validation;


            DataGridViewRow tempRow = new DataGridViewRow();
            int firstWrongColumn;
            //Internal
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Cells are cloned into a separate row and given their value explicitly, so the
                // checks work on copies and the source row is left as it was.
                DataGridViewCell new_cell = (DataGridViewCell)row.Cells[i].Clone();
                new_cell.Value = row.Cells[i].Value;
                tempRow.Cells.Add(new_cell);
                new_cell.ReadOnly = false;
            }

            validation = mInternal.CheckThisExcelRow(tempRow, out errorMessage, out firstWrongColumn);

            //External
            if (validation != RowValidation.ERROR)
            {
                // A fresh row is used so the DALI check sees only the DALI columns, starting at
                // its own column 0.
                tempRow = new DataGridViewRow();

                for (int i = mInternal.GetInternalCols().Count; i < (mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count); i++)
                {
                    DataGridViewCell new_cell = (DataGridViewCell)row.Cells[i].Clone();
                    new_cell.Value = row.Cells[i].Value;
                    tempRow.Cells.Add(new_cell);
                    new_cell.ReadOnly = false;
                }

                // The four cells right after the DALI columns are appended at fixed offsets +0 to
                // +3; the DALI check expects them in this order after its own columns.
                DataGridViewCell sigInternalIndex = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Clone();
                sigInternalIndex.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count].Value;
                tempRow.Cells.Add(sigInternalIndex);
                sigInternalIndex.ReadOnly = false;

                DataGridViewCell sigType = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Clone();
                sigType.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 1].Value;
                tempRow.Cells.Add(sigType);
                sigType.ReadOnly = false;

                DataGridViewCell instIndex = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 2].Clone();
                instIndex.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 2].Value;
                tempRow.Cells.Add(instIndex);
                instIndex.ReadOnly = false;

                DataGridViewCell inputDevIndex = (DataGridViewCell)row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 3].Clone();
                inputDevIndex.Value = row.Cells[mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count + 3].Value;
                tempRow.Cells.Add(inputDevIndex);
                inputDevIndex.ReadOnly = false;


                string externalErrorMessage;
                RowValidation validationExternal = mExternal.CheckThisExcelRow(tempRow, out externalErrorMessage);
                // The DALI result wins only when it is strictly greater; its message then replaces
                // the KNX one.
                if (validationExternal > validation)
                {
                    errorMessage = externalErrorMessage;
                    return validationExternal;
                }

                //Check conversions
                var ValConv = CheckConversionRowIntegrity(row, null);
                // The conversion result is compared with the DALI result, not the KNX one, and
                // errorMessage is left unchanged. Example: KNX 1, DALI 0, conversions 1 returns 1
                // from the conversion check.
                if (ValConv > validationExternal)
                {
                    return ValConv;
                }

            }
            // Reached when the KNX part is ERROR, or when neither the DALI nor the conversion
            // check produced a larger value.
            return validation;
        }

        #region EXCEL SPECIFIC

        internal override bool AddSpecificExcelColumnValues(out List<string> values)
        {
            // These four headers are added after the standard columns and must stay in the same
            // order as the values from AddSpecificExcelSignalValues.
            values = new List<string> { "Sig Specific Index", "Sig Internal Index", "Sig Type", "Instance Index" };

            return true;
        }

        internal override bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            // Values follow the header order: spec index, signal index, type as its integer value,
            // and instance index. signalIndex is a position in DlObjects.
            values = new List<string>
            {
                mExternal.DlObjects[signalIndex].SignalSpecIndex.ToString(),
                mExternal.DlObjects[signalIndex].SignalIndex.ToString(),
                ((int)mExternal.DlObjects[signalIndex].Type).ToString(),
                mExternal.DlObjects[signalIndex].InstanceIndex.ToString()
            };

            return true;
        }

        #endregion

        /// <summary>
        /// Fixed capability flags for the project UI: gateway image and information shown, no model
        /// selector, licenses and order codes supported.
        /// </summary>
        public override bool HasGatewayImage => true;

        public override bool HasModelSelector => false;
       
        public override bool HasGatewayInformation => true;

        public override bool HasSupportedLicenses => true;

        public override bool HasSupportedOrderCodes => true;

        /// <summary>
        /// No image path is supplied here, even though HasGatewayImage is true.
        /// </summary>
        public override string GetImagePath => null;

        /// <summary>
        /// A single license entry is returned whether or not isDualTemplate is set.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return new string[]
            {
                "1 channel",
            };
        }

        /// <summary>
        /// A single order code is returned as written, whether or not isDualTemplate is set.
        /// </summary>
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[]
            {
                "INKNXDAL***vv00",
            };
        }


    }
}
