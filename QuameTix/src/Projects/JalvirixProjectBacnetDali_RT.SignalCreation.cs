/*
 * Creates BACnet objects in mInternal and DALI objects in mExternal for a DALI port, and keeps the
 * two lists paired by ConfigID. Each device, clone, broadcast and group method works out an insert
 * position and a signal count, and calls IncrementIdxConfig on both sides with the same arguments.
 * It then creates the new objects and re-sorts both lists by ConfigID. CreateDALIBacNetObject
 * takes each object's Active flag from GetEnabledProperty. ModifyPort can rebuild every port and
 * then reapply the objects that existed before.
 */
using System.Collections.Generic;
using System.Linq;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectBacnetDali_RT : IntesisProject
    {
        private void ModifyPort(object sender, System.EventArgs e)
        {
            // The cast assumes e is a MyEventArgs whose first argument is the port index, so any
            // other EventArgs throws InvalidCastException.
            var args = ((MyEventArgs)e);
            int idxPort = (int)args.Args[0];

            // The port change goes to mExternal first, and the optional rebuild below runs after
            // it.
            mExternal.ModifyPort(sender, e);

            // A rebuild happens only when a second argument exists and is true, so with a single
            // argument the existing objects stay as they are.
            if (args.Args.Count() > 1 && (bool)args.Args[1])
            {
                // \- save current configs to update it after
                List<QuameTix.Protocols.BAC.BACNetSrvObject> backupBacConfig = mInternal.BacObjects.ToList();
                // ToList builds new lists, so the backups survive the live lists being rebuilt by
                // InitializeSinglePort.
                List<QuameTix.Protocols.DALI.DaliObject> backupDaliConfig = mExternal.DlObjects.ToList();

                // \- clear current config to recreate it after
                for (int i = 0; i < mExternal.PortsList.Count; i++)
                {
                    // Every port is reinitialised, not only the modified one, using each port's
                    // own Index and two false flags.
                    InitializeSinglePort(mExternal.PortsList[i], new MyEventArgs(mExternal.PortsList[i].Index, false, false));
                }

                // \- restore user config
                RestoreUserConfig(backupBacConfig, backupDaliConfig);
            }
        }

        public void CreateDeviceSignals(int portIndex, QuameTix.Protocols.DALI.DaliEcg device, int enabledIndex)
        {
            // A negative enabledIndex returns at once, so neither list changes.
            if (enabledIndex < 0)
                return;

            int idToInsert = CalculteIdToInsertECG(portIndex, device);
            int signalsToAdd = GetSignalsToAddECG(portIndex, device);

            // IncrementIdxConfig runs on both sides with identical arguments, before any object is
            // created. BACnet and DALI objects are matched through ConfigID, as
            // GetActiveSignalFromDeviceCloned shows.
            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);

            // -1 means no device to clone, so Active comes from a stored address entry or from the
            // default.
            CreateSignalsWithParamsECG(portIndex, device, idToInsert, -1);

            // The lists are re-sorted because the new objects may sit out of ConfigID order.
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        public void CloneDeviceSignals(int portIndex, int deviceToClone, QuameTix.Protocols.DALI.DaliEcg newDevice)
        {
            int idToInsert = CalculteIdToInsertECG(portIndex, newDevice);
            int signalsToAdd = GetSignalsToAddECG(portIndex, newDevice);

            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);

            // Passing deviceToClone lets signals with no stored address entry copy their Active
            // flag from that device.
            CreateSignalsWithParamsECG(portIndex, newDevice, idToInsert, deviceToClone);

            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        public void CreateBroadcastSignals(int portIndex)
        {
            int idToInsert = CalculteIdToInsertBroadcast(portIndex);
            // A broadcast always adds the same fixed number of signals, with no dependence on the
            // port.
            int signalsToAdd = GetSignalsToAddBroadcast();

            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);

            CreateSignalsWithParamsBroadcast(portIndex, idToInsert);

            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private int GetSignalsToAddBroadcast()
        {
            return SIG_BAC_DALI_GOTO_SCENE;
        } 

        private void CreateGroupSignals(int portIndex, QuameTix.Protocols.DALI.DaliGroup newGroup)
        {
            int idToInsert = CalculteIdToInsertGroup(portIndex, newGroup);
            int signalsToAdd = GetSignalsToAddGroup(portIndex, newGroup);

            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);

            CreateSignalsWithParamsGroup(portIndex, newGroup, idToInsert);

            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// This overload passes DaliTypeEcg.UNKNOWN to GetBACInstanceFromUnit. idxPort serves both
        /// as the PortsList index and, cast, as the DaliPortType. idxConfigOffset fills both config
        /// arguments.
        /// </summary>
        private void CreateDALIBacNetObject(int idxECG, int idxInstance, int idxSignal, int idxPort, int idxConfigOffset, QuameTix.Protocols.DALI.DaliSignalType signalType, Protocols.BAC.BacnetType type, bool active, int units, int stateIndex, bool isVirtual, bool isGeneral, int idxDeviceToClone = -1, int idxInputDeviceToClone = -1, int numOfStates = -1, int conversionID = -1, bool conversionInverted = false, int bitIndex = 0)
        {
            var enabled = GetEnabledProperty(idxPort, idxECG, idxInstance, idxDeviceToClone, idxSignal, signalType, idxInputDeviceToClone, active);

            mInternal.CreateBacNetObject(GetBACNameFromIndex(idxECG, idxSignal, (QuameTix.Protocols.DALI.DaliPortType)idxPort, signalType, mExternal.PortsList[idxPort].FailSignalMode, idxInstance)
                                        , type, enabled, units, stateIndex, -1, -1
                                        , idxConfigOffset, idxConfigOffset, isVirtual, true
                                        , GetBACInstanceFromUnit(idxPort, idxECG, idxSignal, signalType, idxInstance, bitIndex, Protocols.DALI.DaliTypeEcg.UNKNOWN)
                                        , numOfStates, isGeneral, GetAllowedValues(idxSignal, mExternal.PortsList[idxPort].FailSignalMode), conversionID, conversionInverted, -1);
        }

        /// <summary>
        /// This overload matches the previous one except that it forwards the caller's ecgType to
        /// GetBACInstanceFromUnit.
        /// </summary>
        private void CreateDALIBacNetObject(int idxECG, int idxInstance, int idxSignal, int idxPort, int idxConfigOffset, QuameTix.Protocols.DALI.DaliSignalType signalType, QuameTix.Protocols.BAC.BacnetType type, bool active, int units, int stateIndex, bool isVirtual, bool isGeneral, QuameTix.Protocols.DALI.DaliTypeEcg ecgType, int idxDeviceToClone = -1, int idxInputDeviceToClone = -1, int numOfStates = -1, int conversionID = -1, bool conversionInverted = false, int bitIndex = 0)
        {
            var enabled = GetEnabledProperty(idxPort, idxECG, idxInstance, idxDeviceToClone, idxSignal, signalType, idxInputDeviceToClone, active);
            mInternal.CreateBacNetObject(GetBACNameFromIndex(idxECG, idxSignal, (QuameTix.Protocols.DALI.DaliPortType)idxPort, signalType, mExternal.PortsList[idxPort].FailSignalMode, idxInstance)
                                        , type, enabled, units, stateIndex, -1, -1
                                        , idxConfigOffset, idxConfigOffset, isVirtual, true
                                        , GetBACInstanceFromUnit(idxPort, idxECG, idxSignal, signalType, idxInstance, bitIndex, ecgType)
                                        , numOfStates, isGeneral, GetAllowedValues(idxSignal, mExternal.PortsList[idxPort].FailSignalMode), conversionID, conversionInverted, -1);
        }

        /// <summary>
        /// Active is chosen in this order: stored address entry, then cloned device, then the
        /// caller's default. For example, active=true, no stored entry and idxDeviceToClone=2
        /// returns the matching signal's flag on device 2.
        /// </summary>
        private bool GetEnabledProperty(int idxPort, int idxECG, int idxInstance, int idxDeviceToClone, int idxSignal, QuameTix.Protocols.DALI.DaliSignalType signalType, int idxInputDeviceToClone, bool active)
        {
            var enabled = active;
            if (AddressesStorer.Contains(signalType, idxSignal, idxECG, idxInstance, idxPort, false))
                enabled = AddressesStorer.GetActiveFromUnit(enabled, signalType, idxSignal, idxECG, idxInstance, idxPort);
            else if (idxDeviceToClone != -1)// -1 means don't clone
                enabled = GetActiveSignalFromDeviceCloned(idxPort, idxECG, idxDeviceToClone, idxSignal, signalType, idxInputDeviceToClone);
            return enabled;
        }
        /// <summary>
        /// INSTANCE signals and the SIG_BAC_DALI_ID_COMERROR error signal find their DALI object by
        /// InstanceIndex == idxUnit and an input device. That input device is idxInputDevToClone,
        /// or idxInputDev when that is -1. Every other signal matches EcgIndex == idxUnit. The
        /// BACnet object with the same ConfigID supplies Active, so both objects must exist.
        /// </summary>
        private bool GetActiveSignalFromDeviceCloned(int idxPort, int idxInputDev, int idxUnit, int idxSignal, QuameTix.Protocols.DALI.DaliSignalType signalType, int idxInputDevToClone)
        {
            return signalType == QuameTix.Protocols.DALI.DaliSignalType.INSTANCE ||
                    (idxSignal == SIG_BAC_DALI_ID_COMERROR && signalType == Protocols.DALI.DaliSignalType.ERROR) ?
                 (idxInputDevToClone == -1 ?
                    mInternal.BacObjects.Find(x => x.ConfigID == mExternal.DlObjects.Find(y => y.InstanceIndex == idxUnit && y.InputDeviceIndex == idxInputDev && y.PortIndex == idxPort && y.SignalSpecIndex == idxSignal).ConfigID).Active :
                    mInternal.BacObjects.Find(x => x.ConfigID == mExternal.DlObjects.Find(y => y.InstanceIndex == idxUnit && y.InputDeviceIndex == idxInputDevToClone && y.PortIndex == idxPort && y.SignalSpecIndex == idxSignal).ConfigID).Active) :
                 mInternal.BacObjects.Find(x => x.ConfigID == mExternal.DlObjects.Find(y => y.EcgIndex == idxUnit && y.PortIndex == idxPort && y.SignalSpecIndex == idxSignal).ConfigID).Active;
        }
    }
}
