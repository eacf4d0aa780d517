/*
 * Keeps two parallel signal lists, mInternal.MbsObjects and mExternal.DlObjects, in step as DALI
 * ports, devices, groups, binary inputs and instances change. Each create or clone method works
 * the same way. It computes the config ID where the new signals start and how many there are,
 * calls IncrementIdxConfig on both sides with the same arguments, builds the signals, and then
 * re-sorts both lists by ConfigID. A change of fail-signal mode instead rebuilds every port and
 * puts the user's settings back. The other modify handlers simply forward to mExternal.
 */
using System;
using System.Linq;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;

namespace QuameTix.Projects
{
    public partial class JalvirixProjectMbsDali : IntesisProject
    {
        #region Events

        private void UpdateFailSignalMode(object sender, EventArgs e)
        {
            // The event carries the new mode as the sender and the port position as the first
            // entry of MyEventArgs.Args.
            var sendValue = (DaliFailSignalMode)sender;
            var portIndex = (int)((MyEventArgs)e).Args[0];

            mExternal.PortsList[portIndex].FailSignalMode = sendValue;

            // These snapshots are new lists taken before any port is rebuilt. RestoreUserConfig
            // therefore still sees the objects that existed before the rebuild.
            var tempIntObjects = mInternal.MbsObjects.ToList();
            var tempExtObjects = mExternal.DlObjects.ToList();

            for (var i = 0; i < mExternal.PortsList.Count; i++)
            {
                // Every port is rebuilt, not only the one whose mode changed. The port's own Index
                // is passed here, while the binary-input loop below passes the loop position.
                InitializeSinglePort(mExternal.PortsList[i], new MyEventArgs(mExternal.PortsList[i].Index, true, true));
            }

            // Broadcast signals are built in a separate pass, so they are only created once all
            // ports have been initialised.
            for (var i = 0; i < mExternal.PortsList.Count; i++)
            {
                InitializeBroadcastSignals(mExternal.PortsList[i]);
            }

            // Binary-input signals are rebuilt only when the OEM flag enables them; otherwise this
            // step is skipped.
            if (JalvirixOem.DALIBinaryInputsEnabled)
            {
                for (var i = 0; i < mExternal.PortsList.Count; i++)
                {
                    InitializeBinaryInputs(mExternal.PortsList[i].BinaryInputs, new MyEventArgs(i));
                }
            }

            RestoreUserConfig(tempIntObjects, tempExtObjects);

            // Marks the project as having unsaved changes once the rebuild is complete.
            UpdateNeedSave("", e);
        }

        private void ModifyDevice(object sender, EventArgs e)
        {
            mExternal.ModifyEcg(sender, e);
        }

        private void ModifyInstance(object sender, EventArgs e)
        {
            mExternal.ModifyInstance(sender, e);
        }

        private void ModifyPort(object sender, EventArgs e)
        {
            mExternal.ModifyPort(sender, e);
        }

        #endregion

        #region Create signals

        public void CreateDeviceSignals(int portIndex, DaliEcg device, int enabledIndex)
        {
            // A negative enabledIndex makes this method return at once, so neither list and no
            // config ID is touched.
            if (enabledIndex < 0)
            {
                return;
            }

            var idToInsert = CalculteIdToInsertECG(portIndex, device);
            var signalsToAdd = GetSignalsToAddECG(portIndex, device);

            // Both sides are shifted with the same start point and the same count before the
            // signals are created. Internal and external config IDs therefore move together.
            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);

            // The -1 in the last argument is where CloneDeviceSignals passes the device to copy
            // from.
            CreateSignalsWithParamsECG(portIndex, device, idToInsert, -1);

            // Sorting after creation puts the new signals into ConfigID order on both lists,
            // wherever they were added.
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Works exactly like CreateDeviceSignals but has no enabledIndex guard. It also hands
        /// deviceToClone to the builder in place of -1.
        /// </summary>
        public void CloneDeviceSignals(int portIndex, int deviceToClone, DaliEcg newDevice)
        {
            var idToInsert = CalculteIdToInsertECG(portIndex, newDevice);
            var signalsToAdd = GetSignalsToAddECG(portIndex, newDevice);

            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);

            CreateSignalsWithParamsECG(portIndex, newDevice, idToInsert, deviceToClone);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private void CreateGroupSignals(int portIndex, DaliGroup newGroup)
        {
            var idToInsert = CalculteIdToInsertGroup(portIndex, newGroup);
            // The number of signals to insert depends only on the group, not on the port.
            var signalsToAdd = GetSignalsToAddGroup(newGroup);

            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);

            CreateSignalsWithParamsGroup(portIndex, newGroup, idToInsert);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private void CreateBISignals(int portIndex, DaliBinaryInput binaryInput)
        {
            var idToInsert = CalculteIdToInsertBI(portIndex, binaryInput);
            // The count comes from the binary input alone, while its insertion point also depends
            // on the port.
            var signalsToAdd = GetSignalsToAddBI(binaryInput);

            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);

            CreateSignalsWithParamsBI(portIndex, binaryInput, idToInsert);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private void CreateInstanceSignals(int portIndex, int inputDeviceIndex, DaliInstance instance)
        {
            var idToInsert = CalculteIdToInsertInstance(portIndex, inputDeviceIndex, instance);
            // Here the number of signals depends only on the instance type.
            var signalsToAdd = GetSignalsToAddInstance(instance.Type);

            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);

            // The two -1 values fill the slots that CloneInstanceSignals uses for the source input
            // device and the source instance.
            CreateSignalsWithParamsInstance(portIndex, inputDeviceIndex, instance, idToInsert, -1, -1);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private void CloneInstanceSignals(int portIndex, int inputDeviceIndex, int inputDeviceToClone, int instanceToClone, DaliInstance instance)
        {
            var idToInsert = CalculteIdToInsertInstance(portIndex, inputDeviceIndex, instance);
            var signalsToAdd = GetSignalsToAddInstance(instance.Type);

            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);

            // This passes the source input device and source instance, so the new instance's
            // signals are built from them.
            CreateSignalsWithParamsInstance(portIndex, inputDeviceIndex, instance, idToInsert, inputDeviceToClone, instanceToClone);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }

        #endregion
    }
}
