using System;
using System.Collections.Generic;
using System.Linq;
using QuameTix.Common_classes.Models.Consumption;

namespace QuameTix.Protocols.BI
{
    /// <summary>
    /// Extra external protocol of the air conditioning gateways: energy meters read as pulse
    /// counters on the gateway's binary inputs. The project fills EnabledEnergyMeterList with a
    /// copy of every meter (enabled or not) and the external protocol gives each enabled meter its
    /// external ID before the binary configuration is built.
    /// </summary>
    public class ExternalBinaryInputs
    {
        /// <summary>
        /// Tag of the binary-inputs node in the binary configuration.
        /// </summary>
        public const uint BINARY_INPUTS_TAG = 18;

        /// <summary>
        /// Tag of the array of meters inside the binary-inputs node.
        /// </summary>
        private const uint METERS_ARRAY_TAG = 1;

        /// <summary>
        /// Every meter of the consumption function, in its order; a meter's position is its index
        /// in the binary configuration.
        /// </summary>
        public List<EnergyMeter> EnabledEnergyMeterList { get; set; }

        public ExternalBinaryInputs()
        {
            EnabledEnergyMeterList = new List<EnergyMeter>();
        }

        /// <summary>
        /// Builds the binary-inputs node: one array entry per enabled meter, holding the meter
        /// configuration from EnergyMeter.CreateXblNodeBI with the meter's position in the list.
        /// With no enabled meter no node is built and the result is still true.
        /// </summary>
        public bool CreateExternalXBLNode(out XblNode externalNode, out string messageError, int forcedTag = -1)
        {
            messageError = "";
            try
            {
                List<EnergyMeter> enabledMeters = EnabledEnergyMeterList.Where(x => x.Enabled).ToList();
                if (enabledMeters.Count == 0)
                {
                    externalNode = null;
                    return true;
                }

                externalNode = new XblNode(forcedTag == -1 ? BINARY_INPUTS_TAG : (uint)forcedTag, 0, null, true);
                XblArray metersArray = new XblArray(METERS_ARRAY_TAG, 0, null, true, enabledMeters.Count);
                for (int i = 0; i < enabledMeters.Count; i++)
                {
                    metersArray.Items[i] = enabledMeters[i].CreateXblNodeBI(EnabledEnergyMeterList.IndexOf(enabledMeters[i]));
                    XBLParser.UpdateArrayLenghtAndData(ref metersArray, i);
                }
                externalNode.Items.Add(metersArray);
                XBLParser.UpdateNodeLenghtAndData(ref externalNode);
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                externalNode = null;
                messageError = Properties.Resources.error_createExternalXBLNode;
                return false;
            }
        }
    }
}
