/*
 * Inserts signals for a new DALI instance at a computed config ID in both the internal Modbus and
 * external DALI lists, copying parameters from an existing device instance.
 */
using System.Linq;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.MB.Internal;


namespace QuameTix.Projects
{
    /// <summary>
    /// To be used to create a new project with a protocol Modbus connector and DALI connector
    /// </summary>
    public partial class JalvirixProjectMbsDali_RT : IntesisProject
    {
        private void CloneInstanceSignals(int portIndex, int inputDeviceIndex, int inputDeviceToClone, int instanceToClone, DaliInstance instance)
        {
            // The insertion ID and signal count are taken before any IDs are shifted, and both
            // lists are shifted before the new signals are created.
            int id = CalculteIdToInsertInstance(portIndex, inputDeviceIndex, instance);
            int sigsToAdd = GetSignalsToAddInstance(portIndex, inputDeviceIndex, instance);

            mInternal.IncrementIdxConfig(id - 1, sigsToAdd);
            mExternal.IncrementIdxConfig(id - 1, sigsToAdd);

            CreateSignalsWithParamsInstance(portIndex, inputDeviceIndex, instance, id, inputDeviceToClone, instanceToClone);

            //Need to sort
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            // Re-sorting keeps both lists in ConfigID order once the new signals exist.
            mExternal.DlObjects = mExternal.DlObjects.OrderBy(x => x.ConfigID).ToList();
        }
    }
}
