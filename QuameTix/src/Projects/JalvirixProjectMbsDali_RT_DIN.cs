/*
 * Builds, for one DALI port, the paired signal records for binary inputs, input-device instances
 * and areas. Each signal gets an internal entry in mInternal.MbsObjects through
 * CreateDALIMBSObject and an external entry in mExternal.DlObjects through
 * mExternal.CreateDaliObject. Each builder numbers both lists from configID when one is given, or
 * from the current length of each list when configID is -1, so entries are appended. An internal
 * entry's description, data length, format, register and enabled flag come from the lookup
 * helpers; the enabled flag prefers a stored setting, then the matching signal of a device being
 * cloned, found by joining the two lists on ConfigID. GetSignalsToAddECG totals a per-type amount
 * for an ECG and its flagged additional types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsDali_RT : IntesisProject
    {
        /// <summary>
        /// Adds the 19 signals of one binary input, all virtual and general: ten with read/write
        /// mode 0 followed by nine with mode 2. It then adds the 19 matching external objects in
        /// the same signal order.
        /// </summary>
        private void CreateSignalsWithParamsBI(int portIndex, DaliBinaryInput bi, int configID)
        {
            // A configID of -1 appends after the existing internal objects; any other value is
            // taken as the first ID, so the block uses the 19 consecutive IDs from configID
            // onward.
            int configOffset = 0;
            if (configID == -1)
                configOffset = mInternal.MbsObjects.Count;
            else
                configOffset = configID;

            // The post-increment on each offset gives every signal its own consecutive ID in the
            // order listed.
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_STATUS, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 0, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_MODE, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 0, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SWITCH_CONFIG, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 0, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SWITCH_LEVEL, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 0, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SWITCH_SCENE, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 0, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_DIMMER_STEPMODE, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 0, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_DIMMER_STEPTIME, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 0, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_TARGET_MODE, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 0, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_TARGET_GROUP, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 0, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_TARGET_SA, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 0, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_MODE, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 2, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_SWITCH_CONFIG, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 2, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_SWITCH_LEVEL, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 2, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_SWITCH_SCENE, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 2, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_DIMMER_STEPMODE, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 2, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_DIMMER_STEPTIME, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 2, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_TARGET_MODE, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 2, true, true);
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_TARGET_GROUP, portIndex, configOffset++, -1, DaliSignalType.BININPUTS, 2, true, true);
            // The last signal uses the offset without incrementing, since nothing follows it in
            // this list.
            CreateDALIMBSObject(bi.Index, SIG_DALI_BI_SET_TARGET_SA, portIndex, configOffset, -1, DaliSignalType.BININPUTS, 2, true, true);

            // The external list is numbered the same way but restarts from its own count when
            // appending. With configID given, the i-th external object therefore shares the i-th
            // internal object's ID, and that shared ConfigID is what
            // GetActiveSignalFromDeviceCloned joins on.
            if (configID == -1)
                configOffset = mExternal.DlObjects.Count;
            else
                configOffset = configID;

            // The argument before the signal constant is passed through per row as listed. The
            // boolean before it is true for the ten status rows and false for the nine set rows,
            // matching the 0/2 read/write split of the internal objects.
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, true, SIG_DALI_POWERON_LVL, SIG_DALI_BI_STATUS, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, true, 0, SIG_DALI_BI_MODE, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, true, 1, SIG_DALI_BI_SWITCH_CONFIG, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, true, 2, SIG_DALI_BI_SWITCH_LEVEL, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, true, 3, SIG_DALI_BI_SWITCH_SCENE, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, true, 6, SIG_DALI_BI_DIMMER_STEPMODE, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, true, 7, SIG_DALI_BI_DIMMER_STEPTIME, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, true, 8, SIG_DALI_BI_TARGET_MODE, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, true, 9, SIG_DALI_BI_TARGET_GROUP, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, true, SIG_DALI_MAX_LVL, SIG_DALI_BI_TARGET_SA, DaliSignalType.BININPUTS);
            // The set rows number 128 to 138 but skip 132 and 133, mirroring the jump from 3 to 6
            // in the status rows above.
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, false, 128, SIG_DALI_BI_SET_MODE, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, false, 129, SIG_DALI_BI_SET_SWITCH_CONFIG, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, false, 130, SIG_DALI_BI_SET_SWITCH_LEVEL, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, false, 131, SIG_DALI_BI_SET_SWITCH_SCENE, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, false, 134, SIG_DALI_BI_SET_DIMMER_STEPMODE, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, false, 135, SIG_DALI_BI_SET_DIMMER_STEPTIME, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, false, 136, SIG_DALI_BI_SET_TARGET_MODE, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, bi.Index, -1, -1, false, true, false, 137, SIG_DALI_BI_SET_TARGET_GROUP, DaliSignalType.BININPUTS);
            mExternal.CreateDaliObject(configOffset, portIndex, -1, -1, bi.Index, -1, -1, false, true, false, 138, SIG_DALI_BI_SET_TARGET_SA, DaliSignalType.BININPUTS);
        }

        /// <summary>
        /// Adds the signals of one instance of an input device: an optional communication-error
        /// signal for the whole input device, then one signal per instance type (two for push
        /// buttons), first internally and then externally. Instance types other than the four
        /// tested add only the communication-error signal, if any. inputDeviceToClone and
        /// instanceToClone name the source whose enabled flags are copied when no stored setting
        /// exists.
        /// </summary>
        private void CreateSignalsWithParamsInstance(int portIndex, int inputDeviceIndex, DaliInstance instance, int configID, int inputDeviceToClone = -1, int instanceToClone = -1)
        {
            int configOffset = 0;
            if (configID == -1)
                configOffset = mInternal.MbsObjects.Count;
            else
                configOffset = configID;

            // Computed once, before any external object is added, because the external creation
            // further down adds the very object this check looks for, and a query after that would
            // find it. Only the first instance processed for an input device on a port gets the
            // signal.
            bool addCommError = NeedCommErrorInputDeviceSignal(portIndex, inputDeviceIndex);
            if (addCommError)
            {
                // The remainder of the input-device index by SIG_DALI_ARC_POWERONOFF is passed in
                // the slot where CreateDALIMBSObject passes 255.
                int ibxOffset = inputDeviceIndex % SIG_DALI_ARC_POWERONOFF;
                // The enabled flag is looked up with signal type INSTANCE, while the register
                // below is derived with type ERROR.
                bool status = GetEnabledProperty(portIndex, inputDeviceIndex, instance.Index, instanceToClone, SIG_DALI_INPUTDEVICE_COMERROR, DaliSignalType.INSTANCE, inputDeviceToClone);
                // Both ID arguments receive the same value; the post-increment in the second one
                // advances the offset so the type-specific signal takes the next ID. Data length
                // and format are fixed here instead of coming from the lookup helpers.
                mInternal.CreateMBSObject(configOffset, configOffset++, GetSignalDescriptionFromIndex(SIG_DALI_INPUTDEVICE_COMERROR, mExternal.PortsList[portIndex].FailSignalMode) + " " + GetAllowedValues(SIG_DALI_INPUTDEVICE_COMERROR, mExternal.PortsList[portIndex].FailSignalMode), status,
                                          SIG_DALI_ARC_POWERONOFF, 4, GetRegisterFromSpecIndex(portIndex, SIG_DALI_INPUTDEVICE_COMERROR, inputDeviceIndex, DaliSignalType.ERROR, instance.Index, 0, DaliTypeEcg.UNKNOWN), ibxOffset, 0, true, true, false);
            }

            // The input-device index goes in the idxECG position, which
            // GetActiveSignalFromDeviceCloned reads as the input device when cloning an instance.
            if (instance.Type == DaliInstanceType.OCCUPANCY)
                CreateDALIMBSObject(inputDeviceIndex, SIG_DALI_INSTANCE_OCC_INPUTAVALUE, portIndex, configOffset++, instance.Index, DaliSignalType.INSTANCE, 0, false, false, instanceToClone, inputDeviceToClone);
            else if (instance.Type == DaliInstanceType.LIGHT)
                CreateDALIMBSObject(inputDeviceIndex, SIG_DALI_INSTANCE_LIGHT_INPUTAVALUE, portIndex, configOffset++, instance.Index, DaliSignalType.INSTANCE, 0, false, false, instanceToClone, inputDeviceToClone);
            else if (instance.Type == DaliInstanceType.PUSH_BUTTONS)
            {
                CreateDALIMBSObject(inputDeviceIndex, SIG_DALI_INSTANCE_PUSH_EVENTS, portIndex, configOffset++, instance.Index, DaliSignalType.INSTANCE, 0, false, false, instanceToClone, inputDeviceToClone);
                // The stuck signal passes bitIndex 1 to the register lookup, while the events
                // signal keeps the default 0.
                CreateDALIMBSObject(inputDeviceIndex, SIG_DALI_INSTANCE_PUSH_BUTTON_STUCK, portIndex, configOffset++, instance.Index, DaliSignalType.INSTANCE, 0, false, false, instanceToClone, inputDeviceToClone, -1, false, 1);
            }
            else if (instance.Type == DaliInstanceType.ABSOLUTE_ID)
                CreateDALIMBSObject(inputDeviceIndex, SIG_DALI_INSTANCE_ABS_INPUTAVALUE, portIndex, configOffset++, instance.Index, DaliSignalType.INSTANCE, 0, false, false, instanceToClone, inputDeviceToClone);

            if (configID == -1)
                configOffset = mExternal.DlObjects.Count;
            else
                configOffset = configID;

            // Signal index 4 is the marker NeedCommErrorInputDeviceSignal searches for.
            if (addCommError)
                mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 4, SIG_DALI_INPUTDEVICE_COMERROR, DaliSignalType.INSTANCE);
            if (instance.Type == DaliInstanceType.OCCUPANCY)
            {
                mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 0, SIG_DALI_INSTANCE_OCC_INPUTAVALUE, DaliSignalType.INSTANCE);
            }
            else if (instance.Type == DaliInstanceType.LIGHT)
            {
                // canBeCombined is true only when the port has both instance events and instance
                // polling enabled; it goes to the calibration's conversion builder together with
                // the instance resolution.
                bool canBeCombined = mExternal.PortsList[portIndex].EnableInstEvents && mExternal.PortsList[portIndex].EnableInstPoll;
                Conversion c = instance.LightConfig.Calibration.GenerateConversion(instance.Resolution, canBeCombined);
                int idConv = -1;
                // A conversion is stored at the next free position of mOperations, and Index and
                // idConv both record that position. For example, with three operations already
                // present it becomes operation 3. When no conversion is produced, idConv stays -1.
                if (c != null)
                {
                    c.Index = mOperations.Count;
                    idConv = mOperations.Count;
                    mOperations.Add(c);
                }

                mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 1, SIG_DALI_INSTANCE_LIGHT_INPUTAVALUE, DaliSignalType.INSTANCE, DaliReadType.NONE, idConv, false);
            }
            else if (instance.Type == DaliInstanceType.PUSH_BUTTONS)
            {
                // Here the slot that carries idConv for the other types receives the fixed value
                // 5.
                mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 2, SIG_DALI_INSTANCE_PUSH_EVENTS, DaliSignalType.INSTANCE, DaliReadType.NONE, 5, false);
                // The stuck signal reuses external signal index 2 and is given bit indexes 6 and 7
                // instead of a conversion ID.
                int[] bitIndex = new int[] { 6, 7 };
                mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 2, SIG_DALI_INSTANCE_PUSH_BUTTON_STUCK, DaliSignalType.INSTANCE, DaliReadType.NONE, bitIndex);
            }
            else if (instance.Type == DaliInstanceType.ABSOLUTE_ID)
            {
                int idConv = -1;
                // Only a percentage BMS signal gets the scale conversion; an absolute value leaves
                // idConv at -1.
                if (instance.AbsolutConfig.BmsSignal == DaliBmsSignalAbs.PERCENTAGE)
                {
                    // The absolute conversion is built from the resolution alone and, as in the
                    // light case, is stored at the end of mOperations.
                    Conversion c = instance.AbsolutConfig.GenerateConversion(instance.Resolution);
                    if (c != null)
                    {
                        c.Index = mOperations.Count;
                        idConv = mOperations.Count;
                        mOperations.Add(c);
                    }
                }
                mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, -1, inputDeviceIndex, instance.Index, false, true, true, 3, SIG_DALI_INSTANCE_ABS_INPUTAVALUE, DaliSignalType.INSTANCE, DaliReadType.NONE, idConv, false);
            }
        }

        /// <summary>
        /// Adds three fixed signals for an area, with external signal indexes 0, 1 and 2. Unlike
        /// the other builders it takes no clone source, and all three internal objects are neither
        /// virtual nor general.
        /// </summary>
        private void CreateSignalsWithParamsArea(int portIndex, DaliArea area, int configID)
        {
            int configOffset = 0;
            if (configID == -1)
                configOffset = mInternal.MbsObjects.Count;
            else
                configOffset = configID;

            CreateDALIMBSObject(area.Index, SIG_DALI_AREA_OCC_STATE, portIndex, configOffset++, -1, DaliSignalType.AREA, 0, false, false);
            CreateDALIMBSObject(area.Index, SIG_DALI_AREA_LIGHT_AVARAGE, portIndex, configOffset++, -1, DaliSignalType.AREA, 0, false, false);
            CreateDALIMBSObject(area.Index, SIG_DALI_AREA_DAYLIGHT_ACTIVE, portIndex, configOffset++, -1, DaliSignalType.AREA, 0, false, false);

            if (configID == -1)
                configOffset = mExternal.DlObjects.Count;
            else
                configOffset = configID;

            // The area index sits one position later than the input-device and instance indexes in
            // the instance calls, after an extra -1.
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, -1, -1, -1, area.Index, false, true, true, 0, SIG_DALI_AREA_OCC_STATE, DaliSignalType.AREA);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, -1, -1, -1, area.Index, false, true, true, 1, SIG_DALI_AREA_LIGHT_AVARAGE, DaliSignalType.AREA);
            mExternal.CreateDaliObject(configOffset++, portIndex, -1, -1, -1, -1, -1, area.Index, false, true, true, 2, SIG_DALI_AREA_DAYLIGHT_ACTIVE, DaliSignalType.AREA);
        }

        /// <summary>
        /// Returns true when no external INSTANCE object on this port for this input device has
        /// SignalIndex 4 yet. The whole list is scanned on each call.
        /// </summary>
        private bool NeedCommErrorInputDeviceSignal(int idxPort, int idxInputDev)
        {
            return !mExternal.DlObjects.Any(x => x.PortIndex == idxPort && x.Type == DaliSignalType.INSTANCE && x.InputDeviceIndex == idxInputDev && x.SignalIndex == 4);
        }

        /// <summary>
        /// Creates one internal object for a signal and uses DaliTypeEcg.UNKNOWN for the register
        /// lookup. The description is the signal description plus its allowed values for the port's
        /// fail-signal mode. idxConfigOffset fills both ID arguments, and 255 goes in the slot
        /// where the comm-error signal passes its offset.
        /// </summary>
        private void CreateDALIMBSObject(int idxECG, int idxSignal, int idxPort, int idxConfigOffset, int idxInstance, DaliSignalType signalType, int readWrite, bool isVirtual = false, bool isGeneral = false, int idxDeviceToClone = -1, int idxInputDeviceToClone = -1, int conversionID = -1, bool conversionInverted = false, int bitIndex = 0)
        {
            bool status = GetEnabledProperty(idxPort, idxECG, idxInstance, idxDeviceToClone, idxSignal, signalType, idxInputDeviceToClone);
            mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset, GetSignalDescriptionFromIndex(idxSignal, mExternal.PortsList[idxPort].FailSignalMode) + " " + GetAllowedValues(idxSignal, mExternal.PortsList[idxPort].FailSignalMode), status,
                                      GetDataLengthFromSepcIndex(idxSignal), GetFormatFromSpecIndex(idxSignal), GetRegisterFromSpecIndex(idxPort, idxSignal, idxECG, signalType, idxInstance, bitIndex, DaliTypeEcg.UNKNOWN), 255, readWrite, true, isVirtual, isGeneral, conversionID, conversionInverted, -1);
        }

        /// <summary>
        /// Same as the overload above, except that ecgType is passed to GetRegisterFromSpecIndex.
        /// Because ecgType has no default, calls that stop after isGeneral resolve to the other
        /// overload.
        /// </summary>
        private void CreateDALIMBSObject(int idxECG, int idxSignal, int idxPort, int idxConfigOffset, int idxInstance, DaliSignalType signalType, int readWrite, bool isVirtual, bool isGeneral, DaliTypeEcg ecgType, int idxDeviceToClone = -1, int idxInputDeviceToClone = -1, int conversionID = -1, bool conversionInverted = false, int bitIndex = 0)
        {
            bool status = GetEnabledProperty(idxPort, idxECG, idxInstance, idxDeviceToClone, idxSignal, signalType, idxInputDeviceToClone);
            mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset, GetSignalDescriptionFromIndex(idxSignal, mExternal.PortsList[idxPort].FailSignalMode) + " " + GetAllowedValues(idxSignal, mExternal.PortsList[idxPort].FailSignalMode), status,
                                      GetDataLengthFromSepcIndex(idxSignal), GetFormatFromSpecIndex(idxSignal), GetRegisterFromSpecIndex(idxPort, idxSignal, idxECG, signalType, idxInstance, bitIndex, ecgType), 255, readWrite, true, isVirtual, isGeneral, conversionID, conversionInverted, -1);
        }

        /// <summary>
        /// Maps a signal spec index to the format code passed to CreateMBSObject: six listed
        /// indexes give 3, three give 1 and every other index gives 0.
        /// </summary>
        private int GetFormatFromSpecIndex(int idxSignal)
        {
            switch (idxSignal)
            {
                case 25034:
                case 25036:
                case 25038:
                case 25040:
                case 25042:
                case 25044:
                    return 3;
                case 25050:
                case 25064:
                case 25067:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Maps a signal spec index to its data length: the listed indexes get 32 and every other
        /// one gets the value of SIG_DALI_ARC_POWERONOFF. The six format-3 indexes 25034 to 25044
        /// are all in this list, so each gets 32, while 25050, 25064 and 25067 fall to the default.
        /// </summary>
        private int GetDataLengthFromSepcIndex(int idxSignal)
        {
            switch (idxSignal)
            {
                case 25002:
                case 25006:
                case 25008:
                case 25010:
                case 25012:
                case 25014:
                case 25016:
                case 25018:
                case 25020:
                case 25022:
                case 25024:
                case 25026:
                case 25028:
                case 25030:
                case 25032:
                case 25034:
                case 25036:
                case 25038:
                case 25040:
                case 25042:
                case 25044:
                case 25046:
                case 25048:
                case 25052:
                case 25054:
                case 25056:
                case 25058:
                case 25060:
                case 25062:
                    return 32;
                default:
                    return SIG_DALI_ARC_POWERONOFF;
            }
        }

        /// <summary>
        /// Starts from the default for the internal address mode and signal. A stored setting for
        /// this exact signal, unit, instance and port takes precedence, and GetActiveFromUnit
        /// receives the default. Only when nothing is stored is a clone source consulted; with no
        /// stored setting and idxDeviceToClone at -1, the default is returned.
        /// </summary>
        private bool GetEnabledProperty(int idxPort, int idxECG, int idxInstance, int idxDeviceToClone, int idxSignal, DaliSignalType signalType, int idxInputDeviceToClone)
        {
            bool status = GetEnabledSignal(mInternal.AddressMode, idxSignal);
            if (AddressesStorer.Contains(signalType, idxSignal, idxECG, idxInstance, idxPort, false))
            {
                status = AddressesStorer.GetActiveFromUnit(status, signalType, idxSignal, idxECG, idxInstance, idxPort);
            }
            else if (idxDeviceToClone != -1)
            {
                status = GetActiveSignalFromDeviceCloned(idxPort, idxECG, idxDeviceToClone, idxSignal, signalType, idxInputDeviceToClone);
            }
            return status;
        }

        /// <summary>
        /// Copies the enabled flag of an existing signal by finding the source's external object
        /// for the signal spec index, then the internal object with the same ConfigID. The source
        /// signal must already exist in both lists, because each Find result is dereferenced
        /// directly.
        /// </summary>
        private bool GetActiveSignalFromDeviceCloned(int idxPort, int idxInputDev, int idxUnit, int idxSignal, DaliSignalType signalType, int idxInputDevToClone)
        {
            bool status;
            // Instance signals, and the comm-error signal typed ERROR, match on instance index
            // idxUnit plus an input device. That device is idxInputDevToClone when given,
            // otherwise idxInputDev.
            if (signalType == DaliSignalType.INSTANCE || (idxSignal == SIG_DALI_INPUTDEVICE_COMERROR && signalType == DaliSignalType.ERROR))
            {
                if (idxInputDevToClone == -1)
                    status = mInternal.MbsObjects.Find(x => x.ConfigID == mExternal.DlObjects.Find(y => y.InstanceIndex == idxUnit && y.InputDeviceIndex == idxInputDev && y.PortIndex == idxPort && y.SignalSpecIndex == idxSignal).ConfigID).IsEnabled;
                else
                    status = mInternal.MbsObjects.Find(x => x.ConfigID == mExternal.DlObjects.Find(y => y.InstanceIndex == idxUnit && y.InputDeviceIndex == idxInputDevToClone && y.PortIndex == idxPort && y.SignalSpecIndex == idxSignal).ConfigID).IsEnabled;
            }
            else
            {
                // All other signal types match on EcgIndex idxUnit alone, and idxInputDev is not
                // used.
                status = mInternal.MbsObjects.Find(x => x.ConfigID == mExternal.DlObjects.Find(y => y.EcgIndex == idxUnit && y.PortIndex == idxPort && y.SignalSpecIndex == idxSignal).ConfigID).IsEnabled;
            }

            return status;
        }

        /// <summary>
        /// Totals an amount for an ECG: SIG_DALI_ADD_GROUP as a base, plus a per-type amount for
        /// the main type and again for each additional type flagged true. Types not listed add
        /// nothing.
        /// </summary>
        private int GetSignalsToAddECG(int portIndex, DaliEcg unit)
        {
            int idxSignal = 0;

            idxSignal += SIG_DALI_ADD_GROUP;
            switch (unit.Type)
            {
                case DaliTypeEcg.FLUORESCENT:
                    break;
                case DaliTypeEcg.EMERGENCY:
                    idxSignal += 32;
                    break;
                case DaliTypeEcg.LED:
                    idxSignal += SIG_DALI_FADETIME;
                    break;
                case DaliTypeEcg.ENERGY_REPORT:
                    idxSignal += 6;
                    break;
                case DaliTypeEcg.DIAGNOSTIC:
                    idxSignal += SIG_DALI_ARC_POWERLVL;
                    break;
                // For colour, SIG_DALI_RECALL_MAXLEVEL is reduced by 6 unless the unit is RGBW and
                // by 5 unless it is tunable white. So RGBW subtracts 5, tunable white subtracts 6,
                // and any other colour type subtracts 11.
                case DaliTypeEcg.COLOUR:
                    idxSignal += SIG_DALI_RECALL_MAXLEVEL;
                    if (unit.ColourType != DaliTypeColor.RGBW)
                        idxSignal -= 6;
                    if (unit.ColourType != DaliTypeColor.TUNEABLE_WHITE)
                        idxSignal -= 5;
                    break;
                default:
                    break;
            }

            // Each additional type flagged true adds the same amount it would add as the main
            // type, while false entries and unlisted keys add nothing. A key equal to the main
            // type counts that amount a second time. For example, an ENERGY_REPORT unit with
            // EMERGENCY flagged true gives SIG_DALI_ADD_GROUP + 6 + 32.
            if (unit.AdditionalTypes != null && unit.AdditionalTypes.Count > 0)
            {
                foreach (KeyValuePair<int, bool> pair in unit.AdditionalTypes)
                {
                    if (pair.Value)
                    {
                        switch (pair.Key)
                        {
                            case (int)DaliTypeEcg.FLUORESCENT:
                                break;
                            case (int)DaliTypeEcg.EMERGENCY:
                                idxSignal += 32;
                                break;
                            case (int)DaliTypeEcg.LED:
                                idxSignal += SIG_DALI_FADETIME;
                                break;
                            case (int)DaliTypeEcg.ENERGY_REPORT:
                                idxSignal += 6;
                                break;
                            case (int)DaliTypeEcg.DIAGNOSTIC:
                                idxSignal += SIG_DALI_ARC_POWERLVL;
                                break;
                            case (int)DaliTypeEcg.COLOUR:
                                {
                                    idxSignal += SIG_DALI_RECALL_MAXLEVEL;
                                    if (unit.ColourType != DaliTypeColor.RGBW)
                                        idxSignal -= 6;
                                    if(unit.ColourType != DaliTypeColor.TUNEABLE_WHITE)
                                        idxSignal -= 5;
                                }
                                break;
                        }
                    }
                }
            }

            return idxSignal;
        }
    }
}
