/*
 * Creates and removes the signal objects of DALI units (ECGs, groups, binary inputs and
 * input-device instances) in two parallel lists: internal MBS objects in mInternal.MbsObjects and
 * external DALI objects in mExternal.DlObjects. An object in one list is tied to its partner in
 * the other by an equal ConfigID. Conversions live in mOperations, and an object refers to one by
 * its position in that list. The CalculteIdToInsert methods give the ConfigID where a new unit's
 * block of signals starts, the GetSignalsToAdd methods give the size of that block, and the Delete
 * methods remove a unit's block and keep conversion positions consistent.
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
    public partial class JalvirixProjectMbsDali : IntesisProject
    {
        #region SignalsWithParams










        #endregion

        #region Objects



        #endregion

        #region Create_MBS_Signals_Methods

        /// <summary>
        /// Builds the MBS objects for one instance, then the matching DALI objects, using the same
        /// starting ID in both lists when configID is given. With configID -1 each list appends at
        /// its own end: MbsObjects.Count for the first half and DlObjects.Count for the second, so
        /// the two IDs can differ. An instance of a type not tested here, such as UNKNOWN, gets no
        /// objects, which agrees with GetSignalsToAddInstance returning 0.
        /// </summary>
        private void CreateSignalsWithParamsInstance(int portIndex, int inputDeviceIndex, DaliInstance instance, int configID, int inputDeviceToClone = -1, int instanceToClone = -1)
        {
            int auxCfgID;
            if (configID == -1) auxCfgID = mInternal.MbsObjects.Count;
            else auxCfgID = configID;

            if (instance.Type == DaliInstanceType.OCCUPANCY)
            {
                CreateDALIMBSObject(inputDeviceIndex, SIG_DALI_INSTANCE_OCC_INPUTAVALUE, portIndex, auxCfgID, instance.Index, DaliSignalType.INSTANCE, 0, false, false, instanceToClone, inputDeviceToClone);
            }
            else if (instance.Type == DaliInstanceType.LIGHT)
            {
                CreateDALIMBSObject(inputDeviceIndex, SIG_DALI_INSTANCE_LIGHT_INPUTAVALUE, portIndex, auxCfgID, instance.Index, DaliSignalType.INSTANCE, 0, false, false, instanceToClone, inputDeviceToClone);
            }
            else if (instance.Type == DaliInstanceType.PUSH_BUTTONS)
            {
                // Post-increment gives the events signal the starting ID and the stuck signal the
                // next one, so configID 10 yields 10 and 11. The stuck signal is created with
                // bitIndex 1, which reaches GetRegisterFromSpecIndex.
                CreateDALIMBSObject(inputDeviceIndex, SIG_DALI_INSTANCE_PUSH_EVENTS, portIndex, auxCfgID++, instance.Index, DaliSignalType.INSTANCE, 0, false, false, instanceToClone, inputDeviceToClone);
                CreateDALIMBSObject(inputDeviceIndex, SIG_DALI_INSTANCE_PUSH_BUTTON_STUCK, portIndex, auxCfgID, instance.Index, DaliSignalType.INSTANCE, 0, false, false, instanceToClone, inputDeviceToClone, -1, false, 1);
            }
            else if (instance.Type == DaliInstanceType.ABSOLUTE_ID)
            {
                CreateDALIMBSObject(inputDeviceIndex, SIG_DALI_INSTANCE_ABS_INPUTAVALUE, portIndex, auxCfgID, instance.Index, DaliSignalType.INSTANCE, 0, false, false, instanceToClone, inputDeviceToClone);
            }
            // The ID is recomputed for the external list because the branches above may have
            // advanced auxCfgID.
            if (configID == -1) auxCfgID = mExternal.DlObjects.Count;
            else auxCfgID = configID;
            if (instance.Type == DaliInstanceType.OCCUPANCY)
            {
                mExternal.CreateDaliObject(auxCfgID, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 0, SIG_DALI_INSTANCE_OCC_INPUTAVALUE, DaliSignalType.INSTANCE, DaliReadType.NONE, -1, false);
            }
            else if (instance.Type == DaliInstanceType.LIGHT)
            {
                // The calibration conversion is generated in its enabled form only when the port
                // has both instance events and instance polling turned on.
                bool enabled = mExternal.PortsList[portIndex].EnableInstEvents && mExternal.PortsList[portIndex].EnableInstPoll;
                Conversion conversion = instance.LightConfig.Calibration.GenerateConversion(instance.Resolution, enabled);
                int conversionID = -1;
                if (conversion != null)
                {
                    // The conversion's Index and the ID handed to CreateDaliObject both equal its
                    // new position in mOperations. With 12 operations already present, it becomes
                    // index 12. When no conversion is generated, the object keeps -1.
                    conversion.Index = mOperations.Count;
                    conversionID = mOperations.Count;
                    mOperations.Add(conversion);
                }
                mExternal.CreateDaliObject(auxCfgID, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 1, SIG_DALI_INSTANCE_LIGHT_INPUTAVALUE, DaliSignalType.INSTANCE, DaliReadType.NONE, conversionID, false);
            }
            else if (instance.Type == DaliInstanceType.PUSH_BUTTONS)
            {
                // The events signal takes fixed conversion 5, and the stuck signal takes the array
                // {6, 7} in that argument's place. These low fixed positions are not appended
                // here, and DeleteInstanceSignals removes only conversions above 7.
                mExternal.CreateDaliObject(auxCfgID++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 2, SIG_DALI_INSTANCE_PUSH_EVENTS, DaliSignalType.INSTANCE, DaliReadType.NONE, 5, false);
                int[] additionalSignalIds = { 6, 7 };
                mExternal.CreateDaliObject(auxCfgID, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 2, SIG_DALI_INSTANCE_PUSH_BUTTON_STUCK, DaliSignalType.INSTANCE, DaliReadType.NONE, additionalSignalIds, null, false);
            }
            else if (instance.Type == DaliInstanceType.ABSOLUTE_ID)
            {
                int xconversionID = -1;
                // Only a percentage signal gets the scale conversion; an absolute value keeps
                // conversion id -1.
                if (instance.AbsolutConfig.BmsSignal == DaliBmsSignalAbs.PERCENTAGE)
                {
                    Conversion conversion = instance.AbsolutConfig.GenerateConversion(instance.Resolution);
                    if (conversion != null)
                    {
                        conversion.Index = mOperations.Count;
                        xconversionID = mOperations.Count;
                        mOperations.Add(conversion);
                    }
                }
                mExternal.CreateDaliObject(auxCfgID, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 3, SIG_DALI_INSTANCE_ABS_INPUTAVALUE, DaliSignalType.INSTANCE, DaliReadType.NONE, xconversionID, false);
            }
        }

        // Read/write code of the group and broadcast command registers: read/write, and one less
        // (trigger) for the recall min/max level commands.
        private const int DALI_GROUP_NUM_VALUES = (int)MbsReadWrite.READWRITE;
        private const int DALI_BRDCAST_NUM_VALUES = (int)MbsReadWrite.READWRITE;

        /// <summary>
        /// Group, broadcast and binary-input signal, which have no instance. numberOfValues is the
        /// read/write code of its register; sendTC and sendDA mark it virtual and general, the
        /// positions the RT project fills for the same signals.
        /// </summary>
        private void CreateDALIMBSObject(int idxECG, int idxSignal, int idxPort, int idxConfigOffset, DaliSignalType signalType,
            int numberOfValues, bool sendTC = false, bool sendDA = false)
        {
            // Passes instance index -1 and leaves both clone indexes at -1. As a result, the
            // enabled flag of these signals comes only from the address-mode default or the
            // AddressesStorer entry, never from a cloned unit.
            CreateDALIMBSObject(idxECG, idxSignal, idxPort, idxConfigOffset, -1, signalType, numberOfValues, sendTC, sendDA);
        }

        /// <summary>
        /// idxConfigOffset is passed as both of the first two ID arguments. The description text is
        /// the signal's description, a space, and its allowed values, and both depend on the port's
        /// FailSignalMode. The enabled flag is worked out first through GetEnabledProperty.
        /// </summary>
        private void CreateDALIMBSObject(int idxECG, int idxSignal, int idxPort, int idxConfigOffset, int idxInstance, DaliSignalType signalType, int readWrite, bool isVirtual, bool isGeneral, int idxDeviceToClone = -1, int idxInputDeviceToClone = -1, int conversionID = -1, bool conversionInverted = false, int bitIndex = 0)
        {
            bool enabledP = GetEnabledProperty(idxPort, idxECG, idxInstance, idxDeviceToClone, idxSignal, signalType, idxInputDeviceToClone);
            mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset, GetSignalDescriptionFromIndex(idxSignal, mExternal.PortsList[idxPort].FailSignalMode) + " " +
                          GetAllowedValues(idxSignal, mExternal.PortsList[idxPort].FailSignalMode), enabledP, SIG_DALI_ARC_POWERONOFF, 0,
                          GetRegisterFromSpecIndex(idxPort, idxSignal, idxECG, signalType, idxInstance, bitIndex), 255, readWrite, true, isVirtual, isGeneral,
                          conversionID, conversionInverted);
        }

        /// <summary>
        /// Gets whether a signal for a determined unit (ECG,instance...) is enabled depending of the address mode.
        /// First check if the signal exists in the project opened.
        /// If not check if exists an unit "clone", then if exists, gets the enable property from the clone unit
        /// If not check if a special range was set and gets the enable property from the range (address mode)
        /// Finally, if there is not clone and not range, return the default value from signal
        /// </summary>
        private bool GetEnabledProperty(int idxPort, int idxECG, int idxInstance, int idxDeviceToClone, int idxSignal, DaliSignalType signalType, int idxInputDeviceToClone = -1)
        {
            // Starts from the default for the current address mode. Each later branch replaces
            // this value rather than combining with it, apart from what GetActiveFromUnit does
            // with the default it receives.
            bool enabled = GetEnabledSignal(mInternal.AddressMode, idxSignal);
            // A stored entry for the unit wins over cloning, so a clone source is only consulted
            // when the storer holds nothing for this signal and unit.
            if (AddressesStorer.Contains(signalType, idxSignal, idxECG, idxInstance, idxPort, false))
            {
                enabled = AddressesStorer.GetActiveFromUnit(enabled, signalType, idxSignal, idxECG, idxInstance, idxPort);
            }
            else if (idxDeviceToClone != -1)
            {
                enabled = GetActiveSignalFromDeviceCloned(idxPort, idxECG, idxDeviceToClone, idxSignal, signalType, idxInputDeviceToClone);
            }
            return enabled;
        }

        /// <summary>
        /// idxInputDev receives the new unit's ECG or input-device index, and idxUnit receives the
        /// index of the unit being cloned. The method finds the clone's DALI object for the same
        /// port and signal, then the MBS object with the same ConfigID, and returns its IsEnabled.
        /// Both Find results are dereferenced directly, so the clone must already have this signal
        /// in both lists.
        /// </summary>
        private bool GetActiveSignalFromDeviceCloned(int idxPort, int idxInputDev, int idxUnit, int idxSignal, DaliSignalType signalType, int idxInputDevToClone)
        {
            bool enabled;
            if (signalType == DaliSignalType.INSTANCE)
            {
                // Without an explicit input device to clone from, the clone instance is looked up
                // on the new instance's own input device.
                if (idxInputDevToClone == -1)
                enabled = mInternal.MbsObjects.Find(x => x.ConfigID == mExternal.DlObjects.Find(y => y.InstanceIndex == idxUnit &&
                                                                                                     y.InputDeviceIndex == idxInputDev &&
                                                                                                     y.PortIndex == idxPort &&
                                                                                                     y.SignalSpecIndex == idxSignal).ConfigID).IsEnabled;
                else
                    enabled = mInternal.MbsObjects.Find(x => x.ConfigID == mExternal.DlObjects.Find(y => y.InstanceIndex == idxUnit &&
                                                                                                     y.InputDeviceIndex == idxInputDevToClone &&
                                                                                                     y.PortIndex == idxPort &&
                                                                                                     y.SignalSpecIndex == idxSignal).ConfigID).IsEnabled;
            }
            else enabled = mInternal.MbsObjects.Find(x => x.ConfigID == mExternal.DlObjects.Find(y => y.EcgIndex == idxUnit &&
                                                                                                     y.PortIndex == idxPort &&
                                                                                                     y.SignalSpecIndex == idxSignal).ConfigID).IsEnabled;
            return enabled;
        }

        #endregion

        #region SignalsToBeAddedByDali

        /// <summary>
        /// Returns how many signals an ECG of this type adds: the base count SIG_DALI_ADD_GROUP,
        /// plus 32 for EMERGENCY or SIG_DALI_FADERATE for LED. FLUORESCENT, OTHER and any type not
        /// listed add nothing extra.
        /// </summary>
        private int GetSignalsToAddECG(int portIndex, DaliEcg unit)
        {
            int signalsToAdd = 0;
            signalsToAdd = signalsToAdd + SIG_DALI_ADD_GROUP;
            switch (unit.Type)
            {
                case DaliTypeEcg.FLUORESCENT:
                    signalsToAdd = signalsToAdd + 0;
                    break;
                case DaliTypeEcg.EMERGENCY:
                    signalsToAdd = signalsToAdd + 32;
                    break;
                case DaliTypeEcg.LED:
                    signalsToAdd = signalsToAdd + SIG_DALI_FADERATE;
                    break;
                case DaliTypeEcg.OTHER:
                    signalsToAdd = signalsToAdd + 0;
                    break;
            }
            return signalsToAdd;
        }

        private int GetSignalsToAddGroup(DaliGroup group)
        {
            // Every group adds the same count, whatever the group.
            return SIG_DALI_ARC_POWERLVL;
        }

        private int GetSignalsToAddBI(DaliBinaryInput bi)
        {
            // Every binary input adds the same count, whatever the input.
            return SIG_DALI_SET_FADETIME;
        }

        /// <summary>
        /// Push-button instances use two signals, events and stuck state; an instance of unknown
        /// type gets none; every other type uses one.
        /// </summary>
        private int GetSignalsToAddInstance(DaliInstanceType type)
        {
            int signalstoAdd = 1;
            if (type == DaliInstanceType.PUSH_BUTTONS) signalstoAdd = 2;
            if (type == DaliInstanceType.UNKNOWN) signalstoAdd = 0;
            return signalstoAdd;
        }

        #endregion

        #region CalculteIdsToInsert

        /// <summary>
        /// Finds the last ConfigID that must come before this ECG and returns one past it, or 0 if
        /// nothing precedes it. This assumes IDs are laid out port by port, then unit by unit.
        /// Objects counted are everything on lower ports, plus non-group objects on this port whose
        /// ECG index is set and lower. Error signals carrying that ECG index therefore count too.
        /// Example: port 0 uses IDs 0–9 and ECG 0 on port 1 uses 10–14, so ECG 1 on port 1 starts
        /// at 15.
        /// </summary>
        private int CalculteIdToInsertECG(int portIndex, DaliEcg ecg)
        {
            List<DaliObject> listObject = mExternal.DlObjects.
                                                      Where(x => x.PortIndex < portIndex ||
                                                           (x.GroupIndex == -1 && x.PortIndex == portIndex && x.EcgIndex < ecg.Index && x.EcgIndex != -1)).ToList<DaliObject>();
            if (listObject.Count == 0) return 0;
            else
            {
                return listObject.OrderByDescending(x => x.ConfigID).
                        First().ConfigID + 1;
            }
        }

        private int CalculteIdToInsertGroup(int portIndex, DaliGroup group)
        {
            // On this port, every ECG object precedes every group, and groups are ordered by
            // GroupIndex.
            List<DaliObject> listObject = mExternal.DlObjects.
                Where(x => x.PortIndex < portIndex || (x.PortIndex == portIndex && x.Type == DaliSignalType.ECG) || (x.PortIndex == portIndex && x.Type == DaliSignalType.GROUP && x.GroupIndex < group.Index)).
                ToList<DaliObject>();
            if (listObject.Count == 0) return 0;
            else
            {
                return listObject.OrderByDescending(x => x.ConfigID).
                        First().ConfigID + 1;
            }
        }

        private int CalculteIdToInsertBI(int portIndex, DaliBinaryInput bi)
        {
            // On this port, a binary input follows all error, ECG, group and broadcast objects, as
            // well as every binary input with a lower BiIndex.
            List<DaliObject> listObject = mExternal.DlObjects.
                Where(x => x.PortIndex < portIndex || (x.PortIndex == portIndex && x.Type == DaliSignalType.ERROR) || (x.PortIndex == portIndex && x.Type == DaliSignalType.ECG) ||
                      (x.PortIndex == portIndex && x.Type == DaliSignalType.GROUP) || (x.PortIndex == portIndex && x.Type == DaliSignalType.BDCAST) ||
                      (x.PortIndex == portIndex && x.Type == DaliSignalType.BININPUTS && x.BiIndex < bi.Index)).
                ToList<DaliObject>();
            if (listObject.Count == 0) return 0;
            else
            {
                return listObject.OrderByDescending(x => x.ConfigID).
                        First().ConfigID + 1;
            }
        }

        private int CalculteIdToInsertInstance(int portIndex, int inputDeviceIndex, DaliInstance instance)
        {
            // Instances are ordered by input device first, then by instance index. Instance 2 of
            // device 1 therefore follows all instances of device 0 and instances 0 and 1 of device
            // 1, after the port's error, ECG and group objects.
            List<DaliObject> listObject = mExternal.DlObjects.
                Where(x => x.PortIndex < portIndex || (x.PortIndex == portIndex && x.Type == DaliSignalType.ERROR) || (x.PortIndex == portIndex && x.Type == DaliSignalType.ECG) ||
                      (x.PortIndex == portIndex && x.Type == DaliSignalType.GROUP) || (x.PortIndex == portIndex && x.Type == DaliSignalType.INSTANCE && (x.InputDeviceIndex < inputDeviceIndex ||
                      (x.InputDeviceIndex == inputDeviceIndex && x.InstanceIndex < instance.Index)))).
                ToList<DaliObject>();
            if (listObject.Count == 0) return 0;
            else
            {
                return listObject.OrderByDescending(x => x.ConfigID).
                                  First().ConfigID + 1;
            }
        }

        #endregion

        #region Delete_Signals_Methods

        private void DeleteECGSignals(int portIndex, DaliEcg newECG, int index = -1)
        {
            // Passing an explicit index lets the caller remove the signals stored under an index
            // other than the ECG's current one.
            if (index == -1) index = newECG.Index;
            // Removes every signal of this ECG, its error signal included.
            foreach (DaliObject objectToDelete in mExternal.DlObjects.Where(x => x.PortIndex == portIndex &&
                x.EcgIndex == index && (x.Type == DaliSignalType.ECG || x.Type == DaliSignalType.ERROR)).
                 ToList<DaliObject>().OrderByDescending(idd => idd.ConfigID))
            {
                DeleteObject(objectToDelete.ConfigID);
            }
        }

        private void DeleteInputDeviceSignals(int portIndex, DaliInputDevice newinputDevice, int index = -1)
        {
            // An explicit index overrides the device's Idx, as in the ECG case.
            if (index == -1) index = newinputDevice.Idx;
            // Selects the port's binary-input objects at or above SIG_DALI_SET_FADETIME, whatever
            // their BiIndex. It also selects this device's instance objects at or above
            // SIG_DALI_INSTANCE_LIGHT_INPUTAVALUE.
            foreach (DaliObject objectToDelete in mExternal.DlObjects.Where(x => x.PortIndex == portIndex &&
               ((x.SignalSpecIndex >= SIG_DALI_SET_FADETIME && x.Type == DaliSignalType.BININPUTS) ||
                (x.SignalSpecIndex >= SIG_DALI_INSTANCE_LIGHT_INPUTAVALUE && x.Type == DaliSignalType.INSTANCE && x.InputDeviceIndex == index))).
                 ToList<DaliObject>().OrderByDescending(idd => idd.ConfigID))
            {
                DeleteObject(objectToDelete.ConfigID);
            }
        }

        private void DeleteInstanceSignals(int portIndex, int idxInpDev, DaliInstance deletedInstance, int index = -1)
        {
            if (index == -1) index = deletedInstance.Index;
            // Only instance objects of this device whose InstanceIndex is greater than index are
            // selected.
            foreach (DaliObject objectToDelete in mExternal.DlObjects.Where(x => x.PortIndex == portIndex &&
               x.InputDeviceIndex == idxInpDev &&
               ((x.SignalSpecIndex >= SIG_DALI_INSTANCE_OCC_INPUTAVALUE && x.Type == DaliSignalType.INSTANCE && x.InstanceIndex > index))).
                 ToList<DaliObject>().OrderByDescending(idd => idd.ConfigID))
            {
                // Before an object is deleted, each of its conversions above position 7 is removed
                // from mOperations. Positions 0–7 are left in place, which covers the fixed IDs 5,
                // 6 and 7 used for push buttons.
                if(objectToDelete.OperationIDs.Count != 0)
                {
                    foreach (ConversionId opID in objectToDelete.OperationIDs)
                    {
                        if (opID.ConversionIndex > 7)
                        {
                            // RemoveAt shifts every later conversion down by one, so the following
                            // call renumbers the references to them. For example, with operations
                            // 0–11, removing 9 turns references to 10 and 11 into 9 and 10.
                            mOperations.RemoveAt(opID.ConversionIndex);
                            DecrementConversionId(opID.ConversionIndex);
                        }
                    }
                }
                DeleteObject(objectToDelete.ConfigID);
            }
        }
        /// <summary>
        /// Decrements every conversion index greater than the given one.
        /// </summary>
        /// <param name="startingId">Index of the removed conversion</param>
        private void DecrementConversionId(short startingId)
        {
            // References in both the MBS and DALI lists are renumbered. Otherwise an object
            // sharing a conversion position with its partner would point one entry too far after a
            // removal. References equal to startingId are left unchanged.
            foreach(MbsObject mbsObject in mInternal.MbsObjects.Where(x => x.OperationIDs.Count > 0))
            {
                foreach (ConversionId convId in mbsObject.OperationIDs.Where(x => x.ConversionIndex > startingId))
                {
                    convId.ConversionIndex--;
                }
            }
            // The object being deleted is still in DlObjects at this point, so its own higher
            // references are shifted as well.
            foreach (DaliObject daliObject in mExternal.DlObjects.Where(x => x.OperationIDs.Count > 0))
            {
                foreach (ConversionId convId in daliObject.OperationIDs.Where(x => x.ConversionIndex > startingId))
                {
                    convId.ConversionIndex--;
                }
            }
        }

        private void DeleteGroupSignals(int portIndex, DaliGroup group)
        {
            // Removes only the signals of this group index that are at or above
            // SIG_DALI_ARC_POWERLVL, working from a snapshot list.
            foreach (DaliObject objectToDelete in mExternal.DlObjects.Where(x => x.PortIndex == portIndex &&
               ((x.SignalSpecIndex >= SIG_DALI_ARC_POWERLVL && x.Type == DaliSignalType.GROUP && x.GroupIndex == group.Index)))
                .ToList<DaliObject>().OrderByDescending(idd => idd.ConfigID))
            {
                DeleteObject(objectToDelete.ConfigID);
            }
        }

        private void DeleteBISignals(int portIndex, DaliBinaryInput bi)
        {
            // Removes only the signals of this binary input's index that are at or above
            // SIG_DALI_SET_FADETIME, working from a snapshot list.
            foreach (DaliObject objectToDelete in mExternal.DlObjects.Where(x => x.PortIndex == portIndex &&
               ((x.SignalSpecIndex >= SIG_DALI_SET_FADETIME && x.Type == DaliSignalType.BININPUTS && x.BiIndex == bi.Index)))
                .ToList<DaliObject>().OrderByDescending(idd => idd.ConfigID))
            {
                DeleteObject(objectToDelete.ConfigID);
            }
        }
        #endregion
    }
}
