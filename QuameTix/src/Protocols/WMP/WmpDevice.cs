/*
 * Builds the binary XBL subtree for one air-conditioner device from the enabled WMP objects.
 * GenerateXblItem filters those objects by the given device index and returns two nodes: a
 * container whose children describe each signal, and a single-byte node carrying the device's AC
 * number.
 */
using System.Collections.Generic;
using System.Linq;

namespace QuameTix.Protocols.WMP
{
    /// <summary>
    /// <para>This <see cref="WmpDevice">WmpDevice</see> class represents an Air Conditioner device (AC)</para>
    /// </summary>
    public class WmpDevice
    {
        /// <summary>
        /// <para>Gets or sets the device index for the hardware communications
        /// Uses AC - 1</para>
        /// </summary>
        public int DeviceIndex { get; set; }
            /// <summary>
            /// <para>Gets or sets the device line index for the hardware communications</para>
            /// </summary>
        public int LineIndex { get; set; }


        /// <summary>
        /// Filters by the deviceIndex argument, not by this instance's DeviceIndex property.
        /// </summary>
        internal List<XblElement> GenerateXblItem(int deviceIndex, List<WmpObject> enabledWmpObjects)
        {
            List<XblElement> zoneNodes = new List<XblElement>();

            // SET and GET_SET objects are written first; objects with an UNKNOWN command are left
            // out entirely.
            var setWmpObjects = enabledWmpObjects.Where(x =>x.DeviceIndex == deviceIndex && (x.Command == WmpCommand.SET || x.Command == WmpCommand.GET_SET)).ToList();
            XblNode setNode = new XblNode(1, 0, null, true);

            for (int iter = 0; iter < setWmpObjects.Count; iter++)
            {      
                XblNode signalNode = new XblNode((uint)JalvirixWmp.GetSignalNodeNumber(setWmpObjects[iter].SignalIndex), 0, null, true);
                byte[] arrExternalId = JalvirixBinaryOps.GetExternalIdBytes(setWmpObjects[iter].ExternalID, setWmpObjects[iter].UseLinkTables);
                XblNode extIdNode = new XblNode(1, (uint)arrExternalId.Length, arrExternalId, false);
                signalNode.Items.Add(extIdNode);
                // 0xFF marks no conversion (the XML constructor assigns it), so child 2 is written
                // only for a real conversion index. It holds the first BitConverter byte, which is
                // the low byte on little-endian hosts.
                if (setWmpObjects[iter].ConversionID != 0xff)
                {
                    byte[] arrConvIdx = new byte[1];
                    arrConvIdx[0] = System.BitConverter.GetBytes(setWmpObjects[iter].ConversionID)[0];
                    XblNode convIdxNode = new XblNode(2, (uint)arrConvIdx.Length, arrConvIdx, false);
                    signalNode.Items.Add(convIdxNode);
                }
                setNode.Items.Add(signalNode);
            }

            // Read-only objects go into the same container after the writable ones, each with
            // external id 0xFFFF instead of its own.
            var getWmpObjects = enabledWmpObjects.Where(x => x.DeviceIndex == deviceIndex && x.Command == WmpCommand.GET).ToList();
            for (int iter = 0; iter < getWmpObjects.Count; iter++)
            {
                XblNode signalNode = new XblNode((uint)JalvirixWmp.GetSignalNodeNumber(getWmpObjects[iter].SignalIndex), 0, null, true);
                byte[] arrExternalId = new byte[2];
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)0xFFFF)), 0, arrExternalId, 0, 2);
                XblNode extIdNode = new XblNode(1, 2, arrExternalId, false);
                signalNode.Items.Add(extIdNode);
                setNode.Items.Add(signalNode);
            }

            zoneNodes.Add(setNode);

            // Throws ArgumentOutOfRangeException if the device has no non-virtual object.
            // Convert.ToByte throws OverflowException for an AcNum outside 0 to 255.
            var ortWmpObjects = enabledWmpObjects.Where(x => x.DeviceIndex == deviceIndex && !x.IsVirtual).ToList();
            int acNum = ortWmpObjects[0].AcNum;
            byte[] ortEntries = new byte[1];
            ortEntries[0] = System.Convert.ToByte(acNum);
            XblNode ortNode = new XblNode(2, 1, ortEntries, false);
            zoneNodes.Add(ortNode);
            return zoneNodes;
        }
    }
}
