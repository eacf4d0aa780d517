using System;
using System.Linq;
using QuameTix.Properties;
using Newtonsoft.Json;
using System.Xml.Serialization;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.KNX.Internal;
#pragma warning disable CS0615

namespace QuameTix.Projects
{
    /// <summary>
    /// Object containing the main configuration of an JalvirixKnxDali Project
    /// </summary>
    public partial class JalvirixProjectKnxDali : IntesisProject
    {
        public void CloneDeviceSignals(int portIndex, int deviceToClone, DaliEcg newDevice)
        {
            var idxToInsertECG = CalculteIdToInsertECG(portIndex, newDevice);
            var numSignalsToAdd = GetSignalsToAddECG(portIndex, newDevice);

            // Existing signals at or after the insertion point are shifted up by the count about
            // to be added, so the new signals can take the freed config ids. The shift must happen
            // before creation, otherwise the new ids would collide with existing ones.
            mInternal.IncrementIdxConfig(idxToInsertECG - 1, numSignalsToAdd); 
            mExternal.IncrementIdxConfig(idxToInsertECG - 1, numSignalsToAdd);

            // Crear los signals por parámetros de serie
            CreateSignalsWithParamsECG(portIndex, newDevice, idxToInsertECG, deviceToClone);

            // Creation appends to the lists, so both are re-sorted by ConfigID to keep the
            // internal and external lists in the same order.
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        public void CreateBroadcastSignals(int portIndex)
        {
            var idxToInsertBroadcast = CalculteIdToInsertBroadcast(portIndex);
            var numSignalsToAdd = GetSignalsToAddBroadcast();

            // Both the internal and external lists are shifted by the same amount from the same
            // point, so their config ids stay paired.
            mInternal.IncrementIdxConfig(idxToInsertBroadcast - 1, numSignalsToAdd); // Se resta 1 para ser vacío igual que el IdxConfig de los KnxMapping.
            mExternal.IncrementIdxConfig(idxToInsertBroadcast - 1, numSignalsToAdd);

            // Crear los signals por parámetros de serie
            CreateSignalsWithParamsBroadcast(portIndex, idxToInsertBroadcast);

            // Re-sort after appending so both lists stay ordered by ConfigID, as they are after
            // every other create path.
            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private void CreateGroupSignals(int portIndex, DaliGroup newGroup, int enabledIndex)
        {
            var idxToInsertGroup = CalculteIdToInsertGroup(portIndex, newGroup);
            var numSignalsToAdd = GetSignalsToAddGroup(newGroup);

            // Same shift-then-create order as the other units; numSignalsToAdd depends on the
            // group, so it must be computed before the shift.
            mInternal.IncrementIdxConfig(idxToInsertGroup - 1, numSignalsToAdd); // Se resta 1 para ser vacío igual que el IdxConfig de los KnxMapping.
            mExternal.IncrementIdxConfig(idxToInsertGroup - 1, numSignalsToAdd);

            // Crear los signals por parámetros de serie
            CreateSignalsWithParamsGroup(portIndex, newGroup, idxToInsertGroup);

            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private void CreateInstanceSignals(int portIndex, int inputDeviceIndex, DaliInstance instance)
        {
            var idxToInsertInstance = CalculteIdToInsertInstance(portIndex, inputDeviceIndex, instance);
            var numSignalsToAdd = GetSignalsToAddInstance(instance.Type);

            // Instance signals are shifted and created the same way; the -1 arguments passed to
            // creation mean there is no device or input device to clone.
            mInternal.IncrementIdxConfig(idxToInsertInstance - 1, numSignalsToAdd); // Se resta 1 para ser vacío igual que el IdxConfig de los KnxMapping.
            mExternal.IncrementIdxConfig(idxToInsertInstance - 1, numSignalsToAdd);

            // Crear los signals por parámetros de serie
            CreateSignalsWithParamsInstance(portIndex, inputDeviceIndex, instance, idxToInsertInstance, -1, -1);

            mInternal.KnxObjects = mInternal.KnxObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        #region Internal Creation
        /// <summary>
        /// The ECG, group and instance indexes use -1 for "not this kind"; their combination
        /// decides the unit type and so which stored address and enabled state apply.
        /// </summary>
        private void CreateDALIKNXObject(
            int idxECG, 
            int idxGroup, 
            int idxInstance, 
            int idxSignal, 
            int idxPort, 
            int configID, 
            bool active, 
            bool U, 
            bool T, 
            bool Ri, 
            bool W, 
            bool R, 
            bool isVirtual, 
            bool isGeneral,
            int idxDeviceToClone = -1,
            int idxInputDeviceToClone = -1,
            int conversionID = -1,
            bool conversionInverted = false)
        {
            // The enabled state is resolved first from stored addresses, then from a cloned
            // device, and otherwise comes from the active flag.
            bool enabled = GetEnabledProperty(idxPort, idxECG, idxGroup, idxInstance, idxDeviceToClone, idxSignal, idxInputDeviceToClone, active);
            string listenGA = GetListeningGAFromDaliUnit(idxECG, idxGroup, idxPort, idxSignal, idxInstance);
            string sendingGA = GetSendingGAFromDaliUnit(idxECG, idxGroup, idxPort, idxSignal, idxInstance);

            // The same configID is passed twice, once for each id the internal object holds, so
            // the internal object and its external pair share one id. The allowed-values text is
            // appended to the signal name after a space and is also passed separately.
            mInternal.CreateKNXObject(configID, configID, GetDPTString(idxSignal), GetSignalName(idxSignal, mExternal.PortsList[idxPort].FailSignalMode) + " " + GetAllowedValues(idxSignal, mExternal.PortsList[idxPort].FailSignalMode), U, T, Ri, W, R, enabled, 0, 0, sendingGA, listenGA, true, isVirtual, isGeneral, GetAllowedValues(idxSignal, mExternal.PortsList[idxPort].FailSignalMode), conversionID, conversionInverted);
        }               
        #endregion

        #region Aux Private Methods
        private string GetSendingGAFromDaliUnit(int ecgIndex, int groupIdx, int portIndex, int signalIdx, int instanceIndex)
        {
            var type = GetTypeFromIndexs(ecgIndex, groupIdx, instanceIndex);

            // Device and instance signals are keyed by the device index and groups by the group
            // index; broadcast also keys on groupIdx, which is -1 there.
            var bindingIdx = (type == DaliSignalType.ECG || type == DaliSignalType.INSTANCE) ? ecgIndex : groupIdx;

            // A previously stored address wins, so signals recreated for the same unit, signal and
            // port keep their address instead of taking the next one in sequence.
            if (AddressesStorer.Contains(type, signalIdx, bindingIdx, instanceIndex, portIndex, true))
            {
                return AddressesStorer.GetAddress(type, signalIdx, bindingIdx, instanceIndex, portIndex);
            }
            else
            {
                return GetKNXAddressInOrder(ecgIndex, groupIdx, portIndex, signalIdx, instanceIndex);
            }
        }

        private string GetListeningGAFromDaliUnit(int ecgIndex, int groupIdx, int portIndex, int signalIdx, int instanceIndex)
        {
            var type = GetTypeFromIndexs(ecgIndex, groupIdx, instanceIndex);

            var bindingIdx = (type == DaliSignalType.ECG || type == DaliSignalType.INSTANCE) ? ecgIndex : groupIdx;

            if (AddressesStorer.Contains(type, signalIdx, bindingIdx, instanceIndex, portIndex, true))
            {
                // Listening addresses come only from the store; a signal with no stored entry gets
                // an empty listening address rather than a generated one.
                return AddressesStorer.GetAddressExtraFromUnit("", type, signalIdx, bindingIdx, instanceIndex, portIndex, true);
            }
            else
            {
                return ""; 
            }
        }               

        /// <summary>
        /// Returns the caller's active flag unless a stored unit or a device to clone supplies
        /// another value.
        /// </summary>
        private bool GetEnabledProperty(int idxPort, int idxECG, int idxGroup, int idxInstance, int idxDeviceToClone, int idxSignal, int idxInputDeviceToClone, bool active)
        {
             var enabled = active;
             var type = GetTypeFromIndexs(idxECG, idxGroup, idxInstance);
             var bindingIdx = (type == DaliSignalType.ECG || type == DaliSignalType.INSTANCE) ? idxECG : idxGroup;

            if (AddressesStorer.Contains(type, idxSignal, bindingIdx, idxInstance, idxPort, false))
            {
                // The stored unit is matched by bindingIdx in Contains, and its active flag is
                // read with the same bindingIdx. The stored value takes
                // precedence over both the caller's flag and any cloned device.
                enabled = AddressesStorer.GetActiveFromUnit(enabled, type, idxSignal, bindingIdx, idxInstance, idxPort);
            }
            else if (idxDeviceToClone != -1)
            {
                enabled = GetActiveSignalFromDeviceCloned(idxInstance, idxPort, idxECG, idxDeviceToClone, idxSignal, idxInputDeviceToClone);
            }

            return enabled;
        }

        private DaliSignalType GetTypeFromIndexs(int idxECG, int idxGroup, int idxInstance)
        {
            // Order matters: any group index wins over device and instance, and an instance needs
            // a device index too. All three at -1 means broadcast; a device index alone, or only
            // an instance index, falls through to ECG.
            if (idxECG == -1 && idxGroup == -1 && idxInstance == -1)
            {
                return DaliSignalType.BDCAST;
            }
            else if (idxGroup != -1)
            {
                return DaliSignalType.GROUP;
            }
            else if (idxECG != -1 && idxInstance != -1)
            {
                return DaliSignalType.INSTANCE;
            }
            else
            {
                return DaliSignalType.ECG;
            }
        }

        /// <summary>
        /// idxInputDev receives the ECG index and idxUnit the device-to-clone index from
        /// GetEnabledProperty, so the parameter names do not match what is passed.
        /// </summary>
        private bool GetActiveSignalFromDeviceCloned(int idxInstance, int idxPort, int idxInputDev, int idxUnit, int idxSignal, int idxInputDevToClone)
        {
            bool enabled;
            if (idxInstance != -1)
            {
                if (idxInputDevToClone == -1)
                {
                    // An instance signal is looked up by instance index and input device index
                    // together; when no input device to clone is given, the idxECG value passed by
                    // GetEnabledProperty is used as the input device index. Find returns null when
                    // no match exists, so a clone source lacking this signal throws
                    // NullReferenceException instead of defaulting.
                    enabled = mInternal.KnxObjects.Find(x =>
                        x.ConfigID == mExternal.DlObjects.Find(y =>
                            y.InstanceIndex == idxUnit &&
                            y.InputDeviceIndex == idxInputDev &&
                            y.PortIndex == idxPort &&
                            y.SignalSpecIndex == idxSignal 
                        ).ConfigID
                    ).Enabled;
                }
                else
                {
                    enabled = mInternal.KnxObjects.Find(x =>
                        x.ConfigID == mExternal.DlObjects.Find(y =>
                            y.InstanceIndex == idxUnit &&
                            y.InputDeviceIndex == idxInputDevToClone &&
                            y.PortIndex == idxPort &&
                            y.SignalSpecIndex == idxSignal 
                        ).ConfigID
                    ).Enabled;
                }
            }
            else
            {
                // For a plain device the clone source is matched by EcgIndex, port and signal; the
                // signal must already exist on the cloned device or the chained Find throws.
                enabled = mInternal.KnxObjects.Find(x =>
                    x.ConfigID == mExternal.DlObjects.Find(y =>
                        y.EcgIndex == idxUnit &&
                        y.PortIndex == idxPort &&
                        y.SignalSpecIndex == idxSignal 
                    ).ConfigID
                ).Enabled;
            }

            return enabled;
        }

        /// <summary>
        /// Indexes below 6400 are inputs, 6400 and up are group feedbacks, 6800 and up are instance
        /// feedbacks, and 14000 and up are DAN values. Any index not listed returns an empty string
        /// rather than throwing, so new signal specs need a case here.
        /// </summary>
        private string GetDPTString(int signalSpecIndex)
        {
            switch (signalSpecIndex)
            {
                #region Inputs
                case 0: return "1.005: alarm"; //ECG FAIL
                case 4: return "1.001: switch"; //BROADCAST ON/OFF
                case 5: return "5.x: (8-bit, Unsigned Value)"; //BROADCAST MIN DIMM
                case 6: return "5.001: percentage (0..100%)"; //BROADCAST DIMM LEVEL
                case 7: return "5.x: (8-bit, Unsigned Value)"; //BROADCAST MIN DIMM ESCENA
                case 8: return "5.001: percentage (0..100%)"; //BROADCAST SCENES LEVEL 1
                case 9: return "5.001: percentage (0..100%)"; //BROADCAST SCENES LEVEL 2
                case 10: return "5.001: percentage (0..100%)"; //BROADCAST SCENES LEVEL 3
                case 11: return "5.001: percentage (0..100%)"; //BROADCAST SCENES LEVEL 4
                case 12: return "5.001: percentage (0..100%)"; //BROADCAST TURN ON LEVEL
                case 13: return "5.x: (8-bit, Unsigned Value)"; //BROADCAST STEP 254
                case 14: return "5.x: (8-bit, Unsigned Value)"; //BROADCAST ARC
                case 15: return "5.001: percentage (0..100%)"; //BROADCAST LEVEL
                case 16: return "1.001: switch"; //GROUP ON/OFF
                case 17: return "1.007: step"; //GROUP UP/DOWN
                case 18: return "1.010: start/stop"; //GROUP START/STOP UP
                case 19: return "1.010: start/stop"; //GROUP START/STOP DOWN
                case 20: return "5.x: (8-bit, Unsigned Value)"; //GROUP SCENES
                case 21: return "5.x: (8-bit, Unsigned Value)"; //GROUP STEP 254
                case 22: return "5.x: (8-bit, Unsigned Value)"; //GROUP MIN DIMM
                case 23: return "5.x: (8-bit, Unsigned Value)"; //GROUP TURN ON LEVEL
                case 24: return "5.x: (8-bit, Unsigned Value)"; //GROUP ARC
                case 25: return "5.x: (8-bit, Unsigned Value)"; //GROUP MIN DIMM ESCENA
                case 26: return "5.x: (8-bit, Unsigned Value)"; //GROUP FADE TIME??
                case 27: return "5.001: percentage (0..100%)"; //GROUP DIMM LEVEL
                case 28: return "5.001: percentage (0..100%)"; //GROUP SCENES LEVEL 1
                case 29: return "5.001: percentage (0..100%)"; //GROUP SCENES LEVEL 2
                case 30: return "5.001: percentage (0..100%)"; //GROUP SCENES LEVEL 3
                case 35: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE SCENE NUM
                case 42: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE PROFILE NUM
                case 43: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE PROFILE MAX SCENE NUM
                case 44: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE PROFILE MIN SCENE NUM
                case 45: return "5.001: percentage (0..100%)"; //INSTANCE DIMM LEVEL
                case 46: return "8.x: (2-byte, Signed Value)"; //INSTANCE MIRED 1
                case 47: return "8.x: (2-byte, Signed Value)"; //INSTANCE MIRED 2
                case 48: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE MIN DIMM ESCENA
                case 49: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE TURN ON LEVEL
                case 50: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE MIN DIMM LEVEL
                case 51: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE STEP 254
                case 52: return "8.x: (2-byte, Signed Value)"; //INSTANCE COLOR 1
                case 53: return "8.x: (2-byte, Signed Value)"; //INSTANCE COLOR 2
                case 54: return "5.001: percentage (0..100%)"; //INSTANCE GOTO SCENE
                case 55: return "5.001: percentage (0..100%)"; //INSTANCE SCENES LEVEL 1
                case 56: return "5.001: percentage (0..100%)"; //INSTANCE SCENES LEVEL 2
                case 57: return "8.x: (2-byte, Signed Value)"; //INSTANCE COLOR TEMP
                case 58: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE FADE TIME
                case 59: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE FADE RATE
                case 60: return "1.010: start/stop"; //INSTANCE START/STOP UP
                case 61: return "1.010: start/stop"; //INSTANCE START/STOP DOWN
                case 62: return "1.010: start/stop"; //INSTANCE START/STOP COLOR 1
                case 63: return "1.010: start/stop"; //INSTANCE START/STOP COLOR 2
                case 64: return "1.010: start/stop"; //INSTANCE START/STOP COLOR TEMP
                case 65: return "1.010: start/stop"; //INSTANCE PROFILE NUM INC
                case 66: return "1.010: start/stop"; //INSTANCE PROFILE NUM DEC
                case 67: return "1.010: start/stop"; //INSTANCE SCENES NUM INC
                case 68: return "1.010: start/stop"; //INSTANCE SCENES NUM DEC
                case 69: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE SCENES LVL	
                case 70: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE MINDIMM USE AUTOREVERSE
                case 71: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE ARC
                case 72: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE DIMM TYPE
                case 73: return "5.001: percentage (0..100%)"; //INSTANCE GET LEVEL
                case 80: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE WIDTH
                case 81: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE HEIGHT
                case 82: return "1.x: (1-bit)"; //INSTANCE VERTICAL INVERT?
                case 83: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE NUM LAMPS??
                case 84: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE TYPO DE COLOR?
                case 85: return "1.002: boolean"; //INSTANCE PROFILE AUTO RUN
                case 86: return "1.003: enable"; //INSTANCE PROFILE ON
                case 87: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE X LOCATION
                case 88: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE Y LOCATION
                case 89: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE STEP 254 REAL
                case 90: return "1.010: start/stop"; //INSTANCE ACTIVE
                case 91: return "1.003: enable"; //INSTANCE INVERT INPUT
                case 92: return "1.x: (1-bit)"; //INSTANCE DAN 1?
                case 93: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE DAN 2?
                #endregion
                #region Feedbacks
                case 6400: return "5.001: percentage (0..100%)"; //BROADCAST LEVEL FB
                case 6401: return "1.001: switch"; //GROUP ON/OFF FB
                case 6402: return "1.007: step"; //GROUP UP/DOWN FB
                case 6403: return "1.010: start/stop"; //GROUP START/STOP UP FB
                case 6404: return "1.010: start/stop"; //GROUP START/STOP DOWN FB
                case 6405: return "5.x: (8-bit, Unsigned Value)"; //GROUP SCENES FB
                case 6406: return "5.x: (8-bit, Unsigned Value)"; //GROUP STEP 254 FB
                case 6407: return "5.x: (8-bit, Unsigned Value)"; //GROUP MIN DIMM FB
                case 6408: return "5.x: (8-bit, Unsigned Value)"; //GROUP TURN ON LEVEL FB
                case 6409: return "5.x: (8-bit, Unsigned Value)"; //GROUP ARC FB
                case 6410: return "5.001: percentage (0..100%)"; //GROUP DIMM LEVEL FB
                case 6411: return "5.001: percentage (0..100%)"; //GROUP SCENES LEVEL 1 FB
                case 6412: return "5.001: percentage (0..100%)"; //GROUP SCENES LEVEL 2 FB
                case 6413: return "5.001: percentage (0..100%)"; //GROUP SCENES LEVEL 3 FB
                case 6414: return "1.010: start/stop"; //GROUP START/STOP UP FB
                case 6415: return "1.010: start/stop"; //GROUP START/STOP DOWN FB
                case 6800: return "5.001: percentage (0..100%)"; //INSTANCE DIMM LEVEL FB
                case 6801: return "1.001: switch"; //INSTANCE ON/OFF FB
                case 6802: return "1.007: step"; //INSTANCE UP/DOWN FB
                case 6803: return "1.010: start/stop"; //INSTANCE START/STOP UP FB
                case 6804: return "1.010: start/stop"; //INSTANCE START/STOP DOWN FB
                case 6805: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE SCENES FB
                case 6806: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE STEP 254 FB
                case 6807: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE MIN DIMM FB
                case 6808: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE TURN ON LEVEL FB
                case 6809: return "5.x: (8-bit, Unsigned Value)"; //INSTANCE ARC FB
                case 6810: return "5.001: percentage (0..100%)"; //INSTANCE DIMM LEVEL FB
                case 6811: return "5.001: percentage (0..100%)"; //INSTANCE SCENES LEVEL 1 FB
                case 6812: return "5.001: percentage (0..100%)"; //INSTANCE SCENES LEVEL 2 FB
                case 6813: return "5.001: percentage (0..100%)"; //INSTANCE SCENES LEVEL 3 FB
                case 6814: return "1.010: start/stop"; //INSTANCE START/STOP UP FB
                case 6815: return "1.010: start/stop"; //INSTANCE START/STOP DOWN FB
                #endregion
                #region DaliDAN
                // These two return different sizes: the first is 8-bit and the second is 2-byte
                // unsigned.
                case 14000: return "5.x: (8-bit, Unsigned Value)"; //DALI DAN X
                case 14001: return "7.x: (2-byte, Unsigned Value)"; //DALI DAN Y
                default: return "";
                #endregion
            }
        }
        #endregion
    }
}
