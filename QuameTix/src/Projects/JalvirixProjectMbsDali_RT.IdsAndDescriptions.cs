/*
 * Works out where a new DALI element's signals go in the ordered signal list, how many signals
 * each element adds, how an element's signals are removed, and the display text for each signal
 * spec index. The CalculteIdToInsert* methods filter mExternal.DlObjects for the signals that must
 * come before the new element: signals on lower ports, then a fixed order of signal types within
 * the port. Each returns one past the highest ConfigID among them. The Delete* methods collect an
 * element's signals and pass them to DeleteObject from the highest ConfigID down.
 * DeleteInstanceSignals also removes linked entries from mOperations and renumbers the
 * ConversionIndex values left in mInternal and mExternal to match.
 */
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsDali_RT : IntesisProject
    {
        /// <summary>
        /// Returns how many signals a group adds on the given port. The count is the
        /// SIG_DALI_RECALL_MAXLEVEL constant used as a number, reduced by one when
        /// GetInputAndInstanceIndex finds nothing for this group.
        /// </summary>
        private int GetSignalsToAddGroup(DaliGroup group, int portIndex)
        {
            int result = SIG_DALI_RECALL_MAXLEVEL;
            // GetInputAndInstanceIndex is called only for its boolean result; the device and
            // instance indexes it writes out are not used here.
            if (!GetInputAndInstanceIndex(out int inputDeviceIndex, out int idxInstance, portIndex, DaliSignalType.GROUP, group.Index))
            {
                result--; //Minus one if doesn't need any instance
            }
            return result;
        }

        /// <summary>
        /// Every binary input adds the same count, the SIG_DALI_SET_FADETIME constant used as a
        /// number; nothing about the given input changes it.
        /// </summary>
        private int GetSignalsToAddBI(DaliBinaryInput bi)
        {
            return SIG_DALI_SET_FADETIME;
        }

        /// <summary>
        /// Instances with the PUSH_BUTTONS type add two signals, UNKNOWN ones none and every other
        /// type one. One more is added when the input device also needs a comm-error signal. Example: a
        /// push-button instance on a device needing that signal adds 3.
        /// </summary>
        private int GetSignalsToAddInstance(int portIndex, int inputDeviceIndex, DaliInstance instance)
        {
            int signalsToAdd = 0;

            // The comm-error signal is counted apart from the instance type, so an UNKNOWN
            // instance can still add 1.
            if (NeedCommErrorInputDeviceSignal(portIndex, inputDeviceIndex))
            {
                signalsToAdd++;
            }

            if (instance.Type == DaliInstanceType.PUSH_BUTTONS)
            {
                signalsToAdd += 2;
            }
            else if (instance.Type != DaliInstanceType.UNKNOWN)
            {
                signalsToAdd += 1;
            }

            return signalsToAdd;
        }

        /// <summary>
        /// Returns the ConfigID at which a new ECG's signals are inserted, one past the highest
        /// ConfigID that must precede it, or 0 if none does.
        /// </summary>
        private int CalculteIdToInsertECG(int portIndex, DaliEcg ecg)
        {
            // The signals that precede the ECG are all signals on lower ports, AREA signals on
            // this port, and signals on this port that have GroupIndex -1 and a set EcgIndex lower
            // than the new ECG's. The type is not checked, so ERROR signals of earlier ECGs also
            // count. Example: for ECG 3 on port 1, a highest match with ConfigID 40 gives 41.
            List<DaliObject> signalsFound = mExternal.DlObjects.Where
                (x => (x.PortIndex < portIndex ||
                      (x.PortIndex == portIndex && x.Type == DaliSignalType.AREA)) ||
                      (x.GroupIndex == -1 && x.PortIndex == portIndex && x.EcgIndex < ecg.Index && x.EcgIndex != -1)
                ).ToList();

            // No preceding signal means the new signals go at the very start, ConfigID 0.
            if (signalsFound.Count == 0)
            {
                return 0;
            }

            // Sorting descending and taking the first gives the maximum ConfigID; the list is not
            // empty at this point, so First cannot throw.
            DaliObject maxConfigId = signalsFound.OrderByDescending(x => x.ConfigID).First();
            return maxConfigId.ConfigID + 1;
        }

        private int CalculteIdToInsertGroup(int portIndex, DaliGroup group)
        {
            // A group follows every signal on lower ports and, on its own port, every AREA and ECG
            // signal and every GROUP signal with a lower GroupIndex. ERROR signals on the port are
            // not part of this filter.
            List<DaliObject> signalsFound = mExternal.DlObjects.Where
                (x => (x.PortIndex < portIndex ||
                      (x.PortIndex == portIndex && x.Type == DaliSignalType.AREA) ||
                      (x.PortIndex == portIndex && x.Type == DaliSignalType.ECG) ||
                      (x.PortIndex == portIndex && x.Type == DaliSignalType.GROUP && x.GroupIndex < group.Index))
                ).ToList();

            if (signalsFound.Count == 0)
            {
                return 0;
            }
            DaliObject maxConfigId = signalsFound.OrderByDescending(x => x.ConfigID).First();
            return maxConfigId.ConfigID + 1;
        }

        private int CalculteIdToInsertBI(int portIndex, DaliBinaryInput bi)
        {
            // A binary input follows every signal on lower ports and, on its own port, every
            // ERROR, ECG, GROUP and BDCAST signal and every BININPUTS signal with a lower BiIndex.
            // AREA signals on the port are not in this filter.
            List<DaliObject> signalsFound = mExternal.DlObjects.Where
                (x => (x.PortIndex < portIndex ||
                      (x.PortIndex == portIndex && x.Type == DaliSignalType.ERROR) ||
                      (x.PortIndex == portIndex && x.Type == DaliSignalType.ECG) ||
                      (x.PortIndex == portIndex && x.Type == DaliSignalType.GROUP) ||
                      (x.PortIndex == portIndex && x.Type == DaliSignalType.BDCAST)) ||
                      (x.PortIndex == portIndex && x.Type == DaliSignalType.BININPUTS && x.BiIndex < bi.Index)
                ).ToList();

            if (signalsFound.Count == 0)
            {
                return 0;
            }
            DaliObject maxConfigId = signalsFound.OrderByDescending(x => x.ConfigID).First();
            return maxConfigId.ConfigID + 1;
        }

        private int CalculteIdToInsertInstance(int portIndex, int inputDeviceIndex, DaliInstance instance)
        {
            // An instance follows every signal on lower ports and the port's ERROR, ECG and GROUP
            // signals. Instances on the same port are ordered by input device, then by instance.
            // Example: for device 2, instance 1, all instances of devices 0 and 1 count, plus
            // instance 0 of device 2.
            List<DaliObject> signalsFound = mExternal.DlObjects.Where
                (x => (x.PortIndex < portIndex ||
                      (x.PortIndex == portIndex && x.Type == DaliSignalType.ERROR) ||
                      (x.PortIndex == portIndex && x.Type == DaliSignalType.ECG) ||
                      (x.PortIndex == portIndex && x.Type == DaliSignalType.GROUP)) ||
                      (x.PortIndex == portIndex && x.Type == DaliSignalType.INSTANCE && (x.InputDeviceIndex < inputDeviceIndex || (x.InputDeviceIndex == inputDeviceIndex && x.InstanceIndex < instance.Index)))
                ).ToList();

            if (signalsFound.Count == 0)
            {
                return 0;
            }
            DaliObject maxConfigId = signalsFound.OrderByDescending(x => x.ConfigID).First();
            return maxConfigId.ConfigID + 1;
        }

        private int CalculteIdToInsertArea(int portIndex, DaliArea area)
        {
            // Only lower ports and areas with a lower AreaIndex on the same port come before an
            // area, so a port's areas come before the port's ECG, group and other signals handled
            // above.
            List<DaliObject> signalsFound = mExternal.DlObjects.Where
                (x =>        (x.PortIndex < portIndex) ||
                       (x.PortIndex == portIndex && x.Type == DaliSignalType.AREA && x.AreaIndex < area.Index)
                ).ToList();

            if (signalsFound.Count == 0)
            {
                return 0;
            }
            DaliObject maxConfigId = signalsFound.OrderByDescending(x => x.ConfigID).First();
            return maxConfigId.ConfigID + 1;
        }

        /// <summary>
        /// Removes both the ECG-type and ERROR-type signals tied to one ECG on the port. If an
        /// explicit index is passed it is used in place of newECG.Index; -1 means no override.
        /// </summary>
        private void DeleteECGSignals(int portIndex, DaliEcg newECG, int index = -1)
        {
            if (index == -1)
            {
                index = newECG.Index;
            }

            // ToList takes the matches out of DlObjects first, so the loop does not run a lazy
            // query over DlObjects while DeleteObject works on it.
            var signalsFound = mExternal.DlObjects.Where(x => x.PortIndex == portIndex && (x.Type == DaliSignalType.ECG || x.Type == DaliSignalType.ERROR) && x.EcgIndex == index).ToList();
            // Deleting from the highest ConfigID down means that, if DeleteObject moves the IDs of
            // later objects, the IDs still waiting to be deleted are lower and stay as collected.
            var signalsOrdered = signalsFound.OrderByDescending(x => x.ConfigID).ToList();
            foreach (DaliObject ds in signalsOrdered)
            {
                DeleteObject(ds.ConfigID);
            }
        }

        /// <summary>
        /// Removes every INSTANCE signal of one input device, across all its instances. A passed
        /// index other than -1 is used in place of newinputDevice.Idx.
        /// </summary>
        private void DeleteInputDeviceSignals(int portIndex, DaliInputDevice newinputDevice, int index = -1)
        {
            if (index == -1)
            {
                index = newinputDevice.Idx;
            }

            var signalsFound = mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.Type == DaliSignalType.INSTANCE && x.InputDeviceIndex == index).ToList();
            var signalsOrdered = signalsFound.OrderByDescending(x => x.ConfigID).ToList();
            foreach (DaliObject ds in signalsOrdered)
            {
                DeleteObject(ds.ConfigID);
            }
        }

        /// <summary>
        /// Removes the signals of one instance of one input device. Before each signal is deleted,
        /// its operation entries above 7 are taken out of mOperations and the indexes after them
        /// are renumbered.
        /// </summary>
        private void DeleteInstanceSignals(int portIndex, int idxInpDev, DaliInstance deletedInstance, int index = -1)
        {
            if (index == -1)
            {
                index = deletedInstance.Index;
            }

            var signalsFound = mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.Type == DaliSignalType.INSTANCE && x.InputDeviceIndex == idxInpDev && x.InstanceIndex == index).ToList();
            var signalsOrdered = signalsFound.OrderByDescending(x => x.ConfigID).ToList();
            foreach (DaliObject ds in signalsOrdered)
            {
                if (ds.OperationIDs.Count != 0)
                {
                    foreach (ConversionId id in ds.OperationIDs)
                    {
                        // Only conversion indexes above 7 are removed from mOperations; entries at
                        // 7 or below stay in the list and keep their indexes.
                        if (id.ConversionIndex > 7)
                        {
                            // RemoveAt shifts every later mOperations entry down by one, and
                            // DecrementConversionId then lowers every stored index above the
                            // removed one to match. Example: for ids 9 and 12, removing 9 turns 12
                            // into 11. The loop then reads 11 and removes the right entry, because
                            // ConversionId is a reference type and the decrement changes the very
                            // object being iterated.
                            mOperations.RemoveAt(id.ConversionIndex);
                            DecrementConversionId(id.ConversionIndex);
                        }
                    }
                }

                // The signal itself is deleted only after its operations are gone, so its
                // OperationIDs are still readable during the loop above.
                DeleteObject(ds.ConfigID);
            }
        }

        /// <summary>
        /// Lowers by one every ConversionIndex greater than startingId, in both
        /// mInternal.MbsObjects and mExternal.DlObjects. Indexes equal to startingId are left as
        /// they are. Example: with startingId 9, index 10 becomes 9, while 9 and 8 do not change.
        /// </summary>
        private void DecrementConversionId(short startingId)
        {
            // The lazy Where is safe to enumerate here because only fields of the ConversionId
            // objects change, not the MbsObjects collection.
            var mbsWithOpIds = mInternal.MbsObjects.Where(x => x.OperationIDs.Count > 0);

            foreach (MbsObject mbsObj in mbsWithOpIds)
            {
                foreach (ConversionId conv in mbsObj.OperationIDs.Where(x => x.ConversionIndex > startingId))
                {
                    conv.ConversionIndex--;
                }
            }

            // The same renumbering is applied to the DALI side, so references from both protocols
            // stay aligned with mOperations.
            var DaliWithOpIds = mExternal.DlObjects.Where(x => x.OperationIDs.Count > 0);

            foreach (DaliObject dlObj in DaliWithOpIds)
            {
                foreach (ConversionId conv in dlObj.OperationIDs.Where(x => x.ConversionIndex > startingId))
                {
                    conv.ConversionIndex--;
                }
            }
        }

        /// <summary>
        /// Removes all GROUP signals of one group on the port, from the highest ConfigID down.
        /// Unlike the ECG and device variants there is no index override; group.Index is always
        /// used.
        /// </summary>
        private void DeleteGroupSignals(int portIndex, DaliGroup group)
        {
            var signalsFound = mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.Type == DaliSignalType.GROUP && x.GroupIndex == group.Index).ToList();
            var signalsOrdered = signalsFound.OrderByDescending(x => x.ConfigID).ToList();
            foreach (DaliObject ds in signalsOrdered)
            {
                DeleteObject(ds.ConfigID);
            }
        }

        /// <summary>
        /// Removes all BININPUTS signals of one binary input on the port, from the highest ConfigID
        /// down, keyed on bi.Index.
        /// </summary>
        private void DeleteBISignals(int portIndex, DaliBinaryInput bi)
        {
            var signalsFound = mExternal.DlObjects.Where(x => x.PortIndex == portIndex && x.Type == DaliSignalType.BININPUTS && x.BiIndex == bi.Index).ToList();
            var signalsOrdered = signalsFound.OrderByDescending(x => x.ConfigID).ToList();
            foreach (DaliObject ds in signalsOrdered)
            {
                DeleteObject(ds.ConfigID);
            }
        }

        /// <summary>
        /// Maps a signal spec index to its display text. Case order does not matter, so 24 listed
        /// before 23 has no effect. Several indexes share a text, such as 15 and 6400 both giving
        /// Arc Power Level, so a text cannot be mapped back to a single index.
        /// </summary>
        private string GetSignalDescriptionFromIndex(int signalSpecIndex, DaliFailSignalMode mode = DaliFailSignalMode.COMM_BALLAST)
        {
            switch (signalSpecIndex)
            {
                // The mode matters only for index 1. The default COMM_BALLAST gives the longer
                // text that adds ballast and lamp failure; any other mode gives the plain
                // comm-error text.
                case 1: return mode != DaliFailSignalMode.COMM_BALLAST ? "DALI Comm. Error" : "DALI Comm. Error, Ballast/Lamp Failure";
                case 4: return "Update All ECG Status";
                case 5: return "Ballast Status";
                case 6: return "Actual Level";
                case 7: return "Main Device Type";
                case 8: return "Physical Minimum Level";
                case 9: return "Min Level";
                case 10: return "Max Level";
                case 11: return "Power On Level";
                case 12: return "System Failure Level";
                case 13: return "Fade Time";
                case 14: return "Fade Rate";
                case 15: return "Arc Power Level";
                case 16: return "Arc Power Off / On";
                case 17: return "Dim Up / Down";
                case 18: return "Recall Min Level";
                case 19: return "Recall Max Level";
                case 20: return "Go to Scene";
                case 21: return "Store Current Level as Scene";
                case 22: return "Clear/Remove Scene";
                case 24: return "Set Fade Rate";
                case 23: return "Set Fade Time";
                case 25: return "Set Min Level";
                case 26: return "Set Max Level";
                case 27: return "Set Power-on Level";
                case 28: return "Set System-failure Level";
                case 29: return "Add to DALI Group";
                case 30: return "Remove from DALI Group";
                case 31: return "Multicontrol";
                case 35: return "Burn-in time period";
                case 42: return "Failure Status";
                case 43: return "Emergency Mode";
                case 44: return "Emergency Status";
                case 45: return "Emergency Battery Charge";
                case 46: return "Next Function Test";
                case 47: return "Next Duration Test";
                case 48: return "Function Test Interval";
                case 49: return "Duration Test Interval";
                case 50: return "Test Execution Timeout";
                case 51: return "Prolong Time";
                case 52: return "Duration Test Result";
                case 53: return "Lamp Total Operation Time";
                case 54: return "Emergency Level";
                case 55: return "Emergency Min Level";
                case 56: return "Emergency Max Level";
                case 57: return "Rated Duration";
                case 58: return "Features";
                case 59: return "Lamp Emergency Time";
                case 60: return "Rest";
                case 61: return "Inhibit";
                case 62: return "Re-Light/Reset Inhibit";
                case 63: return "Start Function Test";
                case 64: return "Start Duration Test";
                case 65: return "Stop Test";
                case 66: return "Reset Function Test Done Flag";
                case 67: return "Reset Duration Test Done Flag";
                case 68: return "Reset Lamp Time";
                case 69: return "Store Test Execution Timeout";
                case 70: return "Store Prolong Time";
                case 71: return "Store Function Test Interval";
                case 72: return "Store Duration Test Interval";
                case 73: return "Store Emergency Level";
                case 80: return "LED Failure Status";
                case 81: return "Gear Type";
                case 82: return "Dimming Curve";
                case 83: return "Possible Operating Modes";
                case 84: return "Features";
                case 85: return "Reference Running";
                case 86: return "Current Protector";
                case 87: return "Operating Mode";
                case 88: return "Fast Fade Time";
                case 89: return "Min Fast Fade Time";
                case 90: return "Reference System Power";
                case 91: return "Enable/Disable Current Protector";
                case 93: return "Store Fast Fade Time";

                // Indexes from 25000 up share one block; several gaps, such as 25003 and 25007,
                // have no text and fall through to the default.
                case 25000: return "Store Current Lvl & Colour as Scene";
                case 25001: return "Clear/Remove Colour from Scene";
                case 25002: return "Arc Colour level";
                case 25004: return "Arc Colour White Level-RGBW";
                case 25005: return "Colour Tc Step W/C";
                case 25006: return "Actual Colour level";
                case 25008: return "Actual Colour White Level-RGBW";
                case 25010: return "Power ON Colour";
                case 25012: return "Power ON Colour White Level-RGBW";
                case 25014: return "System Fail Colour";
                case 25016: return "System Fail Colour White Level-RGBW";
                case 25018: return "Min Colour Range (ºK)";
                case 25020: return "Max Colour Range (ºK)";
                case 25022: return "Set Power ON Colour";
                case 25024: return "Set PWR ON Colour White Level-RGBW";
                case 25026: return "Set System Fail Colour";
                case 25028: return "Set System Fail Colour White Level-RGBW";
                case 25030: return "Set Min Colour Range (ºK)";
                case 25032: return "Set Max Colour Range (ºK)";
                case 25046: return "Control Gear Operating Time (S)";
                case 25048: return "Control Gear Start Counter";
                case 25050: return "Control Gear Temperature (ºC)";
                case 25051: return "Control Gear Failure";

                case 25054: return "Light Source Set Start Counter Resettable";
                case 25052: return "Light Source Start Counter Resettable";
                case 25056: return "Light Source Start Counter";
                case 25060: return "Light Source Set On Time Resettable";
                case 25058: return "Light Source On Time Resettable (S)";
                case 25062: return "Light Source On Time (S)";
                case 25064: return "Light Source Temperature";
                case 25065: return "Lamp Failure";
                case 25066: return "Rated Median Useful Life Of Luminaire (x 1000h)";
                case 25067: return "Internal Control Gear Reference Temperature";
                case 25068: return "Rated Median Useful Light Source Starts (x 100times)";

                case 25034: return "Active Energy (Wh)";
                case 25036: return "Active Power (W)";
                case 25038: return "Apparent Energy (VAh)";
                case 25040: return "Apparent Power (VA)";
                case 25042: return "Active Energy Loadside (Wh)";
                case 25044: return "Active Power Loadside (W)";

                case 6400: return "Arc Power Level";
                case 6401: return "Arc Power Off / On";
                case 6402: return "Step Down / Up";
                case 6403: return "Recall Min Level";
                case 6404: return "Recall Max Level";
                case 6405: return "Go to Scene";
                case 6406: return "Store Current Level as Scene";
                case 6407: return "Clear/Remove Scene";
                case 6409: return "Set Fade Rate";
                case 6408: return "Set Fade Time";
                case 6410: return "Set Min Level";
                case 6411: return "Set Max Level";
                case 6412: return "Set Power-on Level";
                case 6413: return "Set System-failure Level";
                case 6414: return "Multicontrol";
                case 6415: return "Daylight active-single group";
                case 6416: return "Arc Colour level";
                case 6417: return "Arc Colour White level for RGBW";
                case 6418: return "Colour Tc Step Warmer/Cooler";


                case 6800: return "Broadcast Arc Power Level";
                case 6801: return "Broadcast Arc Power Off / On";
                case 6802: return "Broadcast Step Up / Down";
                case 6803: return "Broadcast Recall Min Level";
                case 6804: return "Broadcast Recall Max Level";
                case 6805: return "Broadcast Go to Scene";
                case 6806: return "Broadcast Store Current Level as Scene";
                case 6807: return "Broadcast Clear/Remove Scene";
                case 6809: return "Broadcast Set Fade Rate";
                case 6808: return "Broadcast Set Fade Time";
                case 6810: return "Broadcast Set Min Level";
                case 6811: return "Broadcast Set Max Level";
                case 6812: return "Broadcast Set Power-on Level";
                case 6813: return "Broadcast Set System-failure Level";
                case 6814: return "Broadcast Multicontrol";

                case 6815: return "Arc Colour level";
                case 6816: return "Arc Colour White level for RGBW";
                case 6817: return "Colour Tc Step Warmer/Cooler";

                //BI
                case 6900: return "Binary Input Status";
                case 6901: return "Binary Input Mode";
                case 6902: return "Switch Configuration";
                case 6903: return "Switch Level";
                case 6904: return "Switch Scene";
                case 6905: return "Dimmer Step Mode";
                case 6906: return "Dimmer Step Time";
                case 6907: return "Binary Input Target";
                case 6908: return "Target Group";
                case 6909: return "Target Short Address";
                case 6910: return "Set Binary Input Mode";
                case 6911: return "Set Switch Configuration";
                case 6912: return "Set Switch Level";
                case 6913: return "Set Switch Scene";
                case 6914: return "Set Dimmer Step Mode";
                case 6915: return "Set Dimmer Step Time";
                case 6916: return "Set Binary Input Target";
                case 6917: return "Set Target Group";
                case 6918: return "Set Target Short Address";

                //Input Device 
                case 14000: return "Occupancy InputValue";
                case 14001: return "Light InputValue";
                case 14002: return "Push Buttons-Events";
                case 14003: return "Push Buttons-Button stuck";
                case 14004: return "Absolute Inputs";
                // 13992 sits below the other input device indexes but is listed here with them.
                case 13992: return "Input Device Comm. Error";

                //Daylighting
                case 6840: return "Occupancy State";
                case 6841: return "Light Average";
                case 6842: return "Daylighting Area Active";

                // Any index not listed returns an empty string rather than throwing, so callers
                // get a blank description.
                default: return "";
            }
        }
    }
}
