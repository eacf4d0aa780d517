/*
 * Builds and maintains the BACnet-to-DALI signal table and its supporting text and conversion
 * tables. The BACnet server list (mInternal.BacObjects) and the DALI list (mExternal.DlObjects)
 * are read and written by the same index, so one row of the signal grid is one pair.
 * RecreateSignals resets the conversion and state-text tables, regenerates every signal per port,
 * and then copies the user's settings back onto regenerated signals that match the saved ones. The
 * same restore routine is used by Excel import, and the remaining overrides answer grid queries
 * such as borders, cell validation, row visibility and tooltips.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel.Channels;
using System.Windows.Forms;
using ClosedXML.Excel;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali : IntesisProject
    {
        //Delete Signals in grid before press REMOVE button in ECG dialog.
        private void DeleteECGSignals(int portIndex, DaliEcg newECG, int index = -1)
        {
            // An index of -1 means "use the ECG's own index". For example, DeleteECGSignals(0,
            // ecg) with ecg.Index 5 removes the port 0 signals whose EcgIndex is 5, while passing
            // index 3 removes those of ECG 3 regardless of ecg.Index.
            if (index == -1) index = newECG.Index;

            // The matches are copied into a separate list before deleting, so the loop never
            // enumerates DlObjects while DeleteObject changes it. They are sorted by ConfigID from
            // highest to lowest, so if deleting compacts the list, the IDs still waiting to be
            // deleted do not move.
            List<DaliObject> listToRemove = mExternal.DlObjects.Where(x => x.EcgIndex == index && x.PortIndex == portIndex).ToList().OrderByDescending(y => y.ConfigID).ToList();

            // Each matching signal is removed by its ConfigID. If nothing matches, the loop does
            // nothing.
            foreach (var daliObj in listToRemove)
                DeleteObject(daliObj.ConfigID);
        }

        //Delete Signals in grid before press REMOVE button in Broadcast dialog.
        private void DeleteBroadcastSignals(int portIndex)
        {
            // Selects only BDCAST signals on this port, copied and sorted by descending ConfigID
            // for the same reason as in DeleteECGSignals.
            List<DaliObject> listToRemove = mExternal.DlObjects.Where(x => x.Type == DaliSignalType.BDCAST && x.PortIndex == portIndex).ToList().OrderByDescending(y => y.ConfigID).ToList();

            foreach (var daliObj in listToRemove)
                DeleteObject(daliObj.ConfigID);
        }

        //Delete Signals in grid before press REMOVE button in Group dialog.
        private void DeleteGroupSignals(int portIndex, DaliGroup group)
        {
            // Matches on the group's Index within this port, so groups with the same index on
            // other ports are kept.
            List<DaliObject> listToRemove = mExternal.DlObjects.Where(x => x.GroupIndex == group.Index && x.PortIndex == portIndex).ToList().OrderByDescending(y => y.ConfigID).ToList();

            foreach (var daliObj in listToRemove)
                DeleteObject(daliObj.ConfigID);
        }

        /// <summary>
        /// Returns the hint text of allowed values for a signal spec index. Any index without a
        /// case, such as a negative one, returns an empty string.
        /// </summary>
        private string GetAllowedValues(int signalSpecIndex, DaliFailSignalMode failSignalMode = DaliFailSignalMode.COMM_BALLAST)
        {
            // Cases run mostly in numeric order, but 105 and 106 sit between 19 and 20. The case
            // labels are what count, not where they are placed.
            switch (signalSpecIndex)
            {
                // Case 0 is the only case whose text depends on failSignalMode. With the default
                // COMM_BALLAST, or any mode other than COMM, it returns the longer text that
                // includes ballast/lamp failure.
                case 0:
                    // Only DaliFailSignalMode.COMM gives the communication-error-only text.
                    if (failSignalMode == DaliFailSignalMode.COMM)
                        return "[0-OK, 1-Comm. Error]";
                    else
                        return "[0-OK, 1-Comm. Error or Ballast/Lamp Failure]";
                case 1: return "[0-Update Finished, 1-Trigger Update]";
                // Bit-field signals list their bits from b7 down to b0, so a value is read bit by
                // bit rather than as a single number.
                case 2: return "[b7-PwrCycle, b6-MissShAdd, b5-ResetSt, b4-FadeRun, b3-BallLimErr, b2-LampPwrOn, b1-LampFail, b0-BallFail]";
                case 3: return "[0 to 100 %]";
                case 4: return "[0-Fluorescent, 1-Emergency, 2 Discharge, 3-Halogen, 4-Incandescent, 5-Digital signal, 6-LED, 7-Switching, 8-Colour Control]";
                case 5: return "[0 to 100 %]";
                case 6: return "[0 to 100 %]";
                case 7: return "[0 to 100 %]";
                case 8: return "[0 to 100 %]";
                case 9: return "[0 to 100 %]";
                case 10: return "[0 to 15]";
                case 11: return "[1 to 15]";
                case 12: return "[0 to 100 %]";
                case 13: return "[0-Off; 1-100 %]";
                case 14: return "[0-Step Down, 1-Step Up]";
                case 15: return "[1-Recall Min Level]";
                case 16: return "[1-Recall Max Level]";
                case 17: return "[0 to 15]";
                case 18: return "[0 to 15]";
                case 19: return "[0 to 15]";
                case 105: return "[0 to 15]";
                case 106: return "[0 to 15]";
                case 20: return "[0 to 15]";
                case 21: return "[1 to 15]";
                case 22: return "[0 to 100 %]";
                case 23: return "[0 to 100 %]";
                case 24: return "[0 to 100 %]";
                case 25: return "[0 to 100 %]";
                case 26: return "[1 to 254 hours]";
                case 27: return "[b7-FunctFail, b6-DurFail, b5-DurTestDelay, b4-FunctTestDelay, b3-EmLampFail, b2-BattFail, b1-BattDurFail, b0-CircFail]";
                case 28: return "[b7-HardSwOn, b6-HardInhibit, b5-DurTestProg, b4-FunctTestProg, b3-ExtdEmMode, b2-EmMode, b1-NormMode, b0-RestMode]";
                case 29: return "[b7-PhysicSel, b6-Ident, b5-DurTestPend, b4-FunctTestPend, b3-BattFull, b2-DurTestDone, b1-FunctTestDone, b0-InhibitMode]";
                case 30: return "[0 to 100 %]";
                case 31: return "[0 to 16384 hours]";
                case 32: return "[0 to 16384 hours]";
                case 33: return "[0-Disabled, 1 to 255 days]";
                case 34: return "[0-Disabled, 1 to 97 weeks]";
                case 35: return "[0 to 255 days]";
                // The decimal comma in "127,5" is part of the literal text and is returned
                // unchanged whatever the culture.
                case 36: return "[0 to 127,5 minutes]";
                case 37: return "[0 to 510 minutes]";
                case 38: return "[0 to 1016 hours]";
                case 39: return "[0 to 100 %]";
                case 40: return "[0 to 100 %]";
                case 41: return "[0 to 100 %]";
                case 42: return "[0 to 510 minutes]";
                case 43: return "[b7-RelightRestSup, b6-PhysicSelSup, b5-HardInSup, b4-AdjsEmLvl, b3-AutoTestCap, b2-SwitchMainCG, b1-MainCG, b0-IntegralEmCG]";
                case 44: return "[0 to 254 hours]";
                case 45: return "[1-Extinguish Lamp]";
                case 46: return "[1-Start Inhibit mode]";
                case 47: return "[1-Cancel Inhibit Mode]";
                // Cases 107 to 117 return text for input-device signals. From 109 onward the text
                // names the event or state itself rather than a bracketed range.
                case 48: return "[1-Start Function Test]";
                case 49: return "[1-Start Duration Test]";
                case 50: return "[1-Stop Function/Duration Test]";
                case 51: return "[1-Reset Function Flag]";
                case 52: return "[1-Reset Duration Flag]";
                case 53: return "[1-Lamp Emergency Time Reset]";
                case 54: return "[0 to 255 days]";
                case 55: return "[0 to 127,5 minutes]";
                case 56: return "[0-Disabled, 1 to 255 days]";
                case 57: return "[0-Disabled, 1 to 97 weeks]";
                case 58: return "[0 to 100 %]";
                case 59: return "[b7-RefMeasurFail, b6-ThermLightLvl, b5-ThermShut, b4-CurrProtAct, b3-LoadInc, b2-LoadDec, b1-OpenC, b0-ShortC]";
                case 60: return "[b3-dcSuppPoss, b2-acSuppPoss, b1-LEDModInt, b0-LEDPowerSInt]";
                case 61: return "[0-Standard Logarithmic Dim Curve, 1-Linear Dim Curve]";
                case 62: return "[b3-HighCurrPulMod, b2-OutCurrContr, b1-AMModePoss, b0-PWMModePoss]";
                case 63: return "[b7-PhysicSelSupp, b6-LightLvlRedReq, b5-ThermShutReq, b4-CurrProtActReq, b3-LoadIncReq, b2-LoadDecReq, b1-OpenCQ, b0-ShortCQ]";
                case 64: return "[0-No, 1-Yes]";
                case 65: return "[0-Disabled, 1-Enabled]";
                case 66: return "[b4-NonLogDimCurveAct, b3-HighCurrPulModeAct, b2-OutCurrContr, b1-AMModeAct, b0-PWMModeAct]";
                case 67: return "[0 to 27]";
                case 68: return "[0 to 27]";
                case 69: return "[1-Trigger DALI Power Referencing]";
                case 70: return "[0-Disable, 1-Enable]";
                case 71: return "[0-Standard Logarithmic Dim Curve, 1-Linear Dim Curve]";
                case 72: return "[0 to 27]";
                case 73: return "[0 to 100 %]";
                case 74: return "[0-Off; 1-100 %]";
                case 75: return "[0-Step Down, 1-Step Up]";
                case 76: return "[1-Recall Min Level]";
                case 77: return "[1-Recall Max Level]";
                case 78: return "[0 to 15]";
                case 79: return "[0 to 15]";
                case 80: return "[0 to 15]";
                case 81: return "[0 to 15]";
                case 82: return "[1 to 15]";
                case 83: return "[0 to 100 %]";
                case 84: return "[0 to 100 %]";
                case 85: return "[0 to 100 %]";
                case 86: return "[0 to 100 %]";
                case 87: return "[0-Stopped, 1-Running]";
                case 88: return "[0-Stop, 1-Start]";
                case 89: return "[0 to 100 %]";
                case 90: return "[0-Off; 1-100 %]";
                case 91: return "[0-Step Down, 1-Step Up]";
                case 92: return "[1-Recall Min Level]";
                case 93: return "[1-Recall Max Level]";
                case 94: return "[0 to 15]";
                case 95: return "[0 to 15]";
                case 96: return "[0 to 15]";
                case 97: return "[0 to 15]";
                case 98: return "[1 to 15]";
                case 99: return "[0 to 100 %]";
                case 100: return "[0 to 100 %]";
                case 101: return "[0 to 100 %]";
                case 102: return "[0 to 100 %]";
                case 103: return "[0-Stopped, 1-Running]";
                case 104: return "[0-Stop, 1-Start]";
                // The four labels here match, in the same order, the multistate text built with id
                // 0 in InitializeStateTexts.
                case 107: return "[1, 2, 3, 4] - [Vacant + No Mov, Vacant + Mov, Occupied + No Mov, Occupied + Mov]";
                case 108: return "[Lux]";
                case 109: return "Button released";
                case 110: return "Button pressed";
                case 111: return "Short press";
                case 112: return "Double press";
                case 113: return "Long press start";
                case 114: return "Long press repeat";
                case 115: return "Long press stop";
                case 116: return "Button free=0/Button Stuck=1";
                case 117: return "Percent: 0…100% / Absolute value: 0…(2^resolution -1)";
                default: return "";
            }
        }

        /// <summary>
        /// Builds a DaliObject from the entry at objIndex and takes the hint from
        /// JalvirixDali.GetSignalAllowedValues using that object's SignalIndex and Type. An
        /// objIndex outside DlObjects throws from the list indexer.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            DaliObject daliObj = new DaliObject(mExternal.DlObjects[objIndex]);
            // The lookup uses SignalIndex and Type, not a signal spec index like GetAllowedValues.
            return JalvirixDali.GetSignalAllowedValues(daliObj.SignalIndex, daliObj.Type);
        }

        /// <summary>
        /// Returns true when a loaded project must have its signals rebuilt. For example, a project
        /// saved with version 1.2 and opened by software version 1.3 gives true, while a project at
        /// the current version or newer gives false.
        /// </summary>
        public override bool NeedRecreateSignals(Version projVersion)
        {
            //New version has more signals when creation of BACnet dali objects 
            if (projVersion == new Version("0.0.0.0") //Used to recover from Exceptions while loading project.
            || projVersion < VersioningUtils.GetSWVersion()) //Any change in signals creation makes project incompatible and we need to create signals again.
                return true;

            // Same or newer version with a real version number: the stored signals are kept as
            // they are.
            return false;
        }

        //This function save indexed info, recreate signals and restore indexed info
        public override void RecreateSignals(Version projVersion)
        {
            // The conversion and state-text tables are cleared and rebuilt before the signals are
            // created again.
            InitializeConversions();
            InitializeStateTexts();

            // Copies of both lists are taken before they are cleared. These copies are the only
            // record of the user's settings for the restore step at the end.
            List<BACNetSrvObject> userBACObjects = mInternal.BacObjects.ToList();
            List<DaliObject> userDALIObjects = mExternal.DlObjects.ToList();

            //Recreate signals
            mInternal.BacObjects.Clear();
            // From here both lists are empty until the port loops fill them again.
            mExternal.DlObjects.Clear();
            // Every port is initialized first. The event arguments carry the port's Index followed
            // by two true flags.
            for (int index = 0; index < mExternal.PortsList.Count; index++)
                InitializeSinglePort(mExternal.PortsList[index],
                            new MyEventArgs(new object[]
                        {mExternal.PortsList[index].Index, true, true}));

            // Broadcast signals are added in a second pass, after all ports have their per-port
            // signals, so they come after those signals in the lists.
            for (int index = 0; index < mExternal.PortsList.Count; index++)
                InitializeBroadcastSignals(mExternal.PortsList[index]);

            //Users custom config must be restored.
            RestoreUserConfig(userBACObjects, userDALIObjects);
        }

        /// <summary>
        /// Copies the user's settings from saved BACnet objects onto newly generated ones. The loop
        /// runs over _userBACObjects.Count and reads _userDALIObjects by the same position, so both
        /// lists must be at least that long and paired index by index.
        /// </summary>
        private void RestoreUserConfig(List<BACNetSrvObject> _userBACObjects, List<DaliObject> _userDALIObjects)
        {
            // Each saved pair is matched against the current DALI list. A saved signal that no
            // longer exists is skipped, so its settings are lost.
            for (int userConfigId = 0; userConfigId < _userBACObjects.Count; userConfigId++)
            {
                // A match needs all nine identifying fields to be equal. FindIndex returns the
                // first match, so if there are duplicates, only the earliest current signal gets
                // the settings.
                int foundIndex = mExternal.DlObjects.FindIndex(x =>
                        x.EcgIndex == _userDALIObjects[userConfigId].EcgIndex &&
                        x.GroupIndex == _userDALIObjects[userConfigId].GroupIndex &&
                        x.BiIndex == _userDALIObjects[userConfigId].BiIndex &&
                        x.InputDeviceIndex == _userDALIObjects[userConfigId].InputDeviceIndex &&
                        x.InstanceIndex == _userDALIObjects[userConfigId].InstanceIndex &&
                        x.PortIndex == _userDALIObjects[userConfigId].PortIndex &&
                        x.SignalIndex == _userDALIObjects[userConfigId].SignalIndex &&
                        x.SignalSpecIndex == _userDALIObjects[userConfigId].SignalSpecIndex &&
                        x.Type == _userDALIObjects[userConfigId].Type
                        ); //looking for existing objects to replace

                // The DALI match index is also used as the index into BacObjects, which relies on
                // the two lists being aligned.
                if (foundIndex != -1) // Exists
                {
                    // A new BACNetSrvObject is built from the current entry and then stored back.
                    // Only Active, RelinquishDefault, Cov and NcConfig come from the saved object,
                    // and the other fields stay as they were generated.
                    BACNetSrvObject _srvObject = new BACNetSrvObject(mInternal.BacObjects[foundIndex]);
                    _srvObject.Active = _userBACObjects[userConfigId].Active;
                    _srvObject.RelinquishDefault = _userBACObjects[userConfigId].RelinquishDefault;
                    _srvObject.Cov = _userBACObjects[userConfigId].Cov;
                    _srvObject.NcConfig = _userBACObjects[userConfigId].NcConfig;
                    // The entry is replaced in the list by index.
                    mInternal.BacObjects[foundIndex] = _srvObject;
                }
            }
        }

        /// <summary>
        /// Clears operations and filters and fills the operations again, so calling this more than
        /// once gives the same table each time. The first argument of each CreateConversion call is
        /// the id the entry is stored under.
        /// </summary>
        public void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();

            //DALI Fail:
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.ARITH, 0, 2, 0, 0));
            // Ids 0 to 3 are the four fail conversions: three arithmetic ones with operands 2, 0.5
            // and 0.25, and one SCALE that maps the range 0 to 100 onto 0 to 254.
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.ARITH, 0, 0.5f, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.ARITH, 0, 0.25f, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.SCALE, 0, 100, 0, 254));

            //DALI pattern
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.ARITH, 0, 4, 0, 0));

            //DALI input device
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LOGICAL, 0, 1, 0, 0));
            // Ids 5 to 9 are LOGICAL conversions whose operands 1, 2, 4, 8 and 16 each have
            // exactly one bit set.
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LOGICAL, 0, 2, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.LOGICAL, 0, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(8, ConversionType.LOGICAL, 0, 8, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(9, ConversionType.LOGICAL, 0, 16, 0, 0));

            //DALI RegExtVal
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_DALI_FADETIME, ConversionType.LOGICAL, 0, 32, 0, 0));
            // The named SIG_BAC_DALI constants are used here as conversion ids. The operands 32
            // and 64 have one bit set each, and 384 is 256 + 128.
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_DALI_FADERATE, ConversionType.LOGICAL, 0, 64, 0, 0));
            // The same operand, 384, appears again as the last input value in the remapping below.
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_DALI_ARC_POWERLVL, ConversionType.LOGICAL, 0, 384, 0, 0));

            //DALI RegarcPwr
            mOperations.Add(JalvirixConversion.CreateConversion(SIG_BAC_DALI_ARC_POWERONOFF, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            // The remapping table is cleared only here, right before its single entry is added,
            // and not together with operations and filters at the top.
            mRemappings.Clear();
            // Remapping 0 has three points that map input values 128, 256 and 384 to 0, 1 and 0 in
            // that order. Both arrays must keep the same length as the point count of 3.
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 3, 0, 0, new[] { 128f, 256, 384 }, new[] { 0f, 1, 0 }));
        }

        /// <summary>
        /// Rebuilds the multistate and binary state-text tables from nothing. Each list is cleared
        /// first, so repeated calls do not add duplicates.
        /// </summary>
        private void InitializeStateTexts()
        {
            // There is a single multistate text with id 0 and four states, matching the labels of
            // allowed-values case 107.
            mInternal.MultiStateValues.Clear();
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(0, 4, new[] { "Vacant + No Mov", "Vacant + Mov", "Occupied + No Mov", "Occupied + Mov" }, ""));

            // Each binary text takes an id, the inactive text and the active text. An empty
            // inactive text is used for command signals that only have a triggering state.
            mInternal.BinaryStateValues.Clear();
            // Ids go from 0 to 9 as literals and then continue with named SIG_BAC_DALI constants
            // mixed with the literals 20 and 24. So the id, not the position in the list, is what
            // links a text to a signal.
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(0, "OK", "Ballast / Lamp Failure", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(1, "Update Finished", "Trigger Update", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(2, "Off", "100 %", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(3, "Step Down", "Step Up", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(4, "", "Recall Min Level", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(5, "", "Recall Max Level", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(6, "", "Extinguish Lamp", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(7, "", "Start Inhibit Mode", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(8, "", "Cancel Inhibit Mode", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(9, "", "Start Function Test", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(SIG_BAC_DALI_FADETIME, "", "Start Duration Test", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(SIG_BAC_DALI_FADERATE, "", "Stop Func/Dur Test", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(SIG_BAC_DALI_ARC_POWERLVL, "", "Reset Function Flag", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(SIG_BAC_DALI_ARC_POWERONOFF, "", "Reset Duration Flag", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(SIG_BAC_DALI_STEP_UPDOWN, "", "Lamp Emg Time Reset", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(SIG_BAC_DALI_RECALL_MINLEVEL, "Std Log Dim Curve", "Linear Dim Curve", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(SIG_BAC_DALI_RECALL_MAXLEVEL, "No", "Yes", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(SIG_BAC_DALI_GOTO_SCENE, "Disabled", "Enabled", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(SIG_BAC_DALI_STORE_CURRLEVEL_ASSCENE, "", "Trigger Pwr Ref", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(SIG_BAC_DALI_CLEARREMOVE_SCENE, "Inactive", "Button released event", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(20, "Inactive", "Button pressed event", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(SIG_BAC_DALI_SET_FADERATE, "Inactive", "Short press event", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(SIG_BAC_DALI_SET_MINLVL, "Inactive", "Double press event", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(SIG_BAC_DALI_SET_MAXLVL, "Inactive", "Long press start event", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(24, "Inactive", "Long press repeat event", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(SIG_BAC_DALI_SET_SYSFAILURE_LVL, "Inactive", "Long press stop event", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(SIG_BAC_DALI_BURNINTIME_PERIOD, "Button free", "Button stuck", ""));
        }

        #region Interface methods

        /// <summary>
        /// Tells the grid whether to draw a border between the row at lastIndex and the row at
        /// objIndex.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            // Any exception, such as an index out of range, is logged and treated as "no border".
            try
            {
                // objIndex equal to Count means past the last row, so no border is drawn.
                if (objIndex == mExternal.DlObjects.Count) return false;
                // A border is drawn when the row at objIndex belongs to a different ECG, group,
                // input device or BI than the row at lastIndex. For example, rows with EcgIndex 2
                // and 3 get a border between them, while two rows of ECG 2 do not.
                if (mExternal.DlObjects[objIndex].EcgIndex != mExternal.DlObjects[lastIndex].EcgIndex ||
                    mExternal.DlObjects[objIndex].GroupIndex != mExternal.DlObjects[lastIndex].GroupIndex ||
                    mExternal.DlObjects[objIndex].InputDeviceIndex != mExternal.DlObjects[lastIndex].InputDeviceIndex ||
                    mExternal.DlObjects[objIndex].BiIndex != mExternal.DlObjects[lastIndex].BiIndex)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            // Delegates to the internal side's row check. isCorrect is set by that check.
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Grid columns are laid out with the internal columns first and the external columns after
        /// them. For example, with 10 internal and 8 external columns, column 12 is checked as
        /// external column 2, and column 20 is outside both ranges and always passes.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage) //Check if some internal cell has a not allowed value. This is only a visual feedback
        {
            errorMessage = "";

            // tempValidation is only needed to satisfy the out parameter of CheckAllowedValue.
            RowValidation tempValidation; //Not used data, validation of row is made in CheckInternalRow

            if (colIndex < mInternal.ColumnsCount) //Internal signals
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out tempValidation);
            // The column index is shifted down by the internal column count before it reaches the
            // external check.
            if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount) //External signals
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out tempValidation);

            // Columns outside both tables are never reported as invalid.
            return true; // Good value
        }

        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            // Only the internal side contributes an extra worksheet to the workbook.
            mInternal.GetExcelSheet(_workBookClosed);
        }

        /// <summary>
        /// objCfgId indexes both DlObjects and BacObjects, which relies on the two lists staying
        /// aligned.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // When disabled rows are hidden, a row is shown only if its DALI device is enabled and
            // its BACnet object is Active.
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.DlObjects[objCfgId]) && mInternal.BacObjects[objCfgId].Active;
            }
            else
            {
                // With hiding off, every row is made visible again, undoing any earlier hiding.
                row.Visible = true;
            }
        }

        public override void SetValidPasswordsTest()
        {
            // Sets a fixed test password on the internal side.
            mInternal.Password = "admin";
        }

        public override bool ImportAvailable()
        {
            // Excel import is always offered for this project type.
            return true;
        }

        /// <summary>
        /// Applies the settings from imported Excel rows to existing signals. It does not add or
        /// remove signals: only rows matching a current signal on all identifying fields change
        /// anything.
        /// </summary>
        internal override bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // firstError is set to -1 at the start and is not changed anywhere in this method, on
            // success or on failure.
            firstError = -1;
            try
            {
                List<BACNetSrvObject> _BACObjects = new List<BACNetSrvObject>();
                List<DaliObject> _DALIObjects = new List<DaliObject>();

                // Whether conversions are enabled is read once before the loop and passed to every
                // row.
                bool conversionEnabled = ConversionsEnabled(); //Only check once

                // Each row yields one BACnet object and one DALI object at the same position. This
                // gives the paired lists that RestoreUserConfig expects.
                for (int rowId = 0; rowId < excelRows.Count; rowId++)
                {
                    // Internal columns are read from column 0. The object's index is the current
                    // list count, which equals rowId at that point.
                    _BACObjects.Add(mInternal.ExtractObjectInfoFromRow(excelRows[rowId], 0, _BACObjects.Count, false, false, conversionEnabled));
                    // External columns start right after the internal ones, at
                    // mInternal.ColumnsCount.
                    _DALIObjects.Add(mExternal.ExtractObjectInfoFromRow(excelRows[rowId], mInternal.ColumnsCount, rowId, false));
                }

                // Matching imported rows overwrite Active, RelinquishDefault, Cov and NcConfig on
                // the current objects. Rows with no match are ignored.
                RestoreUserConfig(_BACObjects, _DALIObjects);

                // The grid is refreshed only after all matching objects have been updated.
                UpdateSignalsGridView("", new EventArgs());
            }
            catch (Exception ex)
            {
                // On any exception the error is logged and false is returned. Objects already
                // updated before the exception keep their new values.
                SessionLog.WriteError("ReplaceObjectsFromExcel", ex);
                return false;
            }

            return true;
        }
        #endregion
    }
}
