/*
 * Models one DALI area: it loads from and saves to an XML "Area" element and flattens its settings
 * into a list of tagged XBL nodes. The XML constructor reads the attributes and passes the
 * "BinaryInput" child to DaliBinaryInput. ToXML writes the same attribute names back, followed by
 * that object's own XML. ToXBLItemList emits the optional external-ID and conversion containers,
 * built from the enabled objects whose area matches Index, and then fixed nodes for the control
 * settings and the group mask. The copy constructor shares the GroupTarget list with its source
 * rather than cloning it.
 */
using QuameTix.Protocols.DALI.Inputs;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace QuameTix.Protocols.DALI.External
{
    public class DaliArea
    {

        #region Properties
        /// <summary>
        /// Area number used to pick this area's signals in CreateExternalIDsXBLNode and
        /// CreateConversionsXBLNode; ToXML writes its index argument instead of this value.
        /// </summary>
        public int Index { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public DaliBinaryInput AppControlConfig { get; set; }
        /// <summary>
        /// Group numbers targeted by the area; ConvertGroupsToUshort packs them into a 16-bit mask,
        /// so only groups 0 to 15 reach the XBL output.
        /// </summary>
        public List<int> GroupTarget { get; set; }
        public int PortIndex { get; set; }

        #endregion

        public DaliArea()
        {

        }
        public DaliArea(XmlNode node, int index, CultureInfo cultureInfo)
        {
            // The position passed in is used only as the fallback when the element has no Index
            // attribute.
            this.Index = XmlUtils.GetAttributeWithDefault(node, "Index", index);
            this.Id = XmlUtils.GetAttributeWithDefault(node, "Id", "");
            this.Name = XmlUtils.GetAttributeWithDefault(node, "Name", "");
            this.PortIndex = XmlUtils.GetAttributeWithDefault(node, "PortIndex", 0);

            this.AppControlConfig = new DaliBinaryInput(node.SelectSingleNode("BinaryInput"), cultureInfo);
            // Unlike the attributes above, GroupTarget has no default: the attribute must be
            // present, because its value is read directly from node.Attributes.
            this.GroupTarget = JalvirixDali.GetGroupsFromString(node.Attributes["GroupTarget"].Value.ToString());

        }

        public DaliArea(DaliArea baseObject)
        {
            this.Index = baseObject.Index;
            this.Id = baseObject.Id;
            this.Name = baseObject.Name;
            this.AppControlConfig = baseObject.AppControlConfig;
            // The list is assigned, not copied, so adding or removing groups on either object
            // changes both.
            this.GroupTarget = baseObject.GroupTarget; 
            this.PortIndex = baseObject.PortIndex;
        }



        #region XML

        /// <summary>
        /// The index argument, not this.Index, is written as the Index attribute, so the caller
        /// decides the number stored for the area.
        /// </summary>
        internal System.Xml.XmlElement ToXML(int index, XmlDocument xDoc, CultureInfo cultureInfo)
        {
            XmlElement area = xDoc.CreateElement("Area");
            area.SetAttribute("Index", index.ToString());
            area.SetAttribute("Id", this.Id);
            area.SetAttribute("Name", this.Name);
            area.SetAttribute("PortIndex", this.PortIndex.ToString());
            area.SetAttribute("GroupTarget", JalvirixDali.GetStringFromGroups(this.GroupTarget));

            area.AppendChild(this.AppControlConfig.ToXML(xDoc, cultureInfo, true));
            return area;
        }

        /// <summary>
        /// Tags 1 and 2 are added only when they have children; tags 3 to 12 are always appended in
        /// ascending order, so the list holds between 10 and 12 entries.
        /// </summary>
        internal List<XblElement> ToXBLItemList(List<DaliObject> enabledDlbjects, List<List<DaliEcg>> enabledDLECG)
        {
            List<XblElement> list = new List<XblElement>();

            XblNode temp = this.CreateExternalIDsXBLNode(enabledDlbjects);
            if (temp != null)
                list.Add(temp);

            temp = this.CreateConversionsXBLNode(enabledDlbjects);
            if (temp != null)
                list.Add(temp);

            // The occupancy and light settings come back as byte arrays, and the length of each
            // array becomes its node length.
            byte[] useOccCntr = this.AppControlConfig.GetAppControlConfigXBLArray(DaliInstanceType.OCCUPANCY, enabledDLECG);
            XblNode useOccCntrNode = new XblNode(3, (uint)useOccCntr.Length, useOccCntr);
            list.Add(useOccCntrNode);

            byte[] useLiCntr = this.AppControlConfig.GetAppControlConfigXBLArray(DaliInstanceType.LIGHT, enabledDLECG);
            XblNode useLiCntrNode = new XblNode(4, (uint)useLiCntr.Length, useLiCntr);
            list.Add(useLiCntrNode);

            // The timer is scaled by 100 before the cast to ushort, so a timer of 3 is sent as
            // 300; the scaled value must stay within 0 to 65535 to fit in the two bytes.
            byte[] starcaiseTimer = BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)(this.AppControlConfig.StarcaiseTimer * 100)));
            XblNode starcaiseTimerNode = new XblNode(5, sizeof(UInt16), starcaiseTimer);
            list.Add(starcaiseTimerNode);

            byte[] transitionTime = BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)(this.AppControlConfig.TransitionTime * 100)));
            XblNode transitionTimeNode = new XblNode(6, sizeof(UInt16), transitionTime);
            list.Add(transitionTimeNode);

            // Unlike the two timers above, the lux level is cast to ushort without scaling.
            byte[] targetLuxLevel = BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)(this.AppControlConfig.TargetLuxLevel)));
            XblNode targetLuxLevelNode = new XblNode(7, sizeof(UInt16), targetLuxLevel);
            list.Add(targetLuxLevelNode);

            // Only the first byte BitConverter produces is kept; for an integer on a little-endian
            // host that is the low byte, so a value of 300 would be sent as 44.
            byte[] daylightStep = { (BitConverter.GetBytes(this.AppControlConfig.DaylightStep)[0]) };
            XblNode daylightStepNode = new XblNode(8, sizeof(Byte), daylightStep);
            list.Add(daylightStepNode);

            byte[] daylightHysteresis = { (BitConverter.GetBytes(this.AppControlConfig.DaylightHysteresis)[0]) };
            XblNode daylightHysteresisNode = new XblNode(9, sizeof(Byte), daylightHysteresis);
            list.Add(daylightHysteresisNode);

            byte[] daylightMinimum = { (BitConverter.GetBytes(this.AppControlConfig.DaylightMinimum)[0]) };
            XblNode daylightMinimumNode = new XblNode(10, sizeof(Byte), daylightMinimum);
            list.Add(daylightMinimumNode);


            byte[] powerUpBehaviour = { (BitConverter.GetBytes(this.AppControlConfig.PowerUpBehaviour)[0]) };
            XblNode powerUpBehaviourNode = new XblNode(11, sizeof(Byte), powerUpBehaviour);
            list.Add(powerUpBehaviourNode);


            // Each group becomes one bit, and the mask is passed through XBLParser.ReverseBytes
            // like the other 16-bit values before BitConverter turns it into bytes.
            byte[] groupXBL = BitConverter.GetBytes(XBLParser.ReverseBytes(this.ConvertGroupsToUshort(this.GroupTarget)));
            XblNode groupNode = new XblNode(12, sizeof(UInt16), groupXBL);
            list.Add(groupNode);

            return list;
        }

        /// <summary>
        /// Sets bit i for each group i, so groups 0 and 3 give 0b1001 = 9. An empty list gives 0,
        /// and duplicates set the same bit again. Groups 16 and above are lost when the int shift
        /// is cast to 16 bits.
        /// </summary>
        private ushort ConvertGroupsToUshort(List<int> groups)
        {
            UInt16 result = 0;

            foreach (int i in groups)
            {
                result |= (UInt16)(1 << i);
            }

            return result;
        }

        /// <summary>
        /// Returns a tag-1 container holding one child per distinct signal node number among this
        /// area's objects, or null when the area has none.
        /// </summary>
        private XblNode CreateExternalIDsXBLNode(List<DaliObject> enabledObjects)
        {

            List<DaliObject> objAreaTemp = JalvirixDali.GetSignalsArea(enabledObjects, this.Index);
            // Sorting first means that when two objects map to the same signal node number, the
            // one with the lowest SignalIndex supplies the bytes; OrderBy is stable, so ties keep
            // their list order.
            objAreaTemp = objAreaTemp.OrderBy(x => x.SignalIndex).ToList();

            XblNode externalIdsNode = new XblNode(1, 0, null, true);

            for (int n = 0; n < objAreaTemp.Count; n++)
            {
                byte[] eIdBytes = JalvirixBinaryOps.GetExternalIdBytes(objAreaTemp[n].ExternalID, objAreaTemp[n].UseLinkTable);
                int signalNodeNumber = JalvirixDali.GetSignalNodeNumber(objAreaTemp[n].SignalIndex);

                // Only the first object for a node number is stored; later objects with the same
                // number are skipped.
                bool nodeExist = false;
                foreach (XblElement node in externalIdsNode.Items)
                {
                    if (node.tagId == signalNodeNumber)
                    {
                        nodeExist = true;
                        break;
                    }

                }

                if (!nodeExist)
                {
                    XblNode temp = new XblNode((uint)signalNodeNumber, (uint)eIdBytes.Length, eIdBytes);
                    externalIdsNode.Items.Add(temp);
                }



                // Runs after every object, whether or not a child was added.
                XBLParser.UpdateNodeLenghtAndData(ref externalIdsNode);
            }

            // Returning null lets ToXBLItemList leave tag 1 out entirely.
            if (externalIdsNode.Items.Count == 0)
                return null;

            return externalIdsNode;
        }

        /// <summary>
        /// Same scheme as CreateExternalIDsXBLNode, but under tag 2 and with a one-byte
        /// ConversionID per child.
        /// </summary>
        private XblNode CreateConversionsXBLNode(List<DaliObject> enabledObjects)
        {

            List<DaliObject> objAreaTemp = JalvirixDali.GetSignalsArea(enabledObjects, this.Index);
            objAreaTemp = objAreaTemp.OrderBy(x => x.SignalIndex).ToList();

            XblNode conversionsNode = new XblNode(2, 0, null, true);

            for (int n = 0; n < objAreaTemp.Count; n++)
            {
                // Objects with ConversionID 255 get no entry and so do not claim a node number; a
                // later object with the same number can still fill it.
                if (objAreaTemp[n].ConversionID != 255)
                {
                    // Keeps only the first byte of ConversionID, as with the single-byte settings
                    // in ToXBLItemList.
                    byte[] conversionsIdBytes = { (BitConverter.GetBytes(objAreaTemp[n].ConversionID)[0]) };
                    int signalNodeNumber = JalvirixDali.GetSignalNodeNumber(objAreaTemp[n].SignalIndex);

                    bool nodeExist = false;
                    foreach (XblElement node in conversionsNode.Items)
                    {
                        if (node.tagId == signalNodeNumber)
                        {
                            nodeExist = true;
                            break;
                        }

                    }

                    if (!nodeExist)
                    {

                        XblNode temp = new XblNode((uint)signalNodeNumber, (uint)conversionsIdBytes.Length, conversionsIdBytes);
                        conversionsNode.Items.Add(temp);
                    }

                    XBLParser.UpdateNodeLenghtAndData(ref conversionsNode);
                }
            }

            if (conversionsNode.Items.Count == 0)
                return null;

            return conversionsNode;
        }

        #endregion

    }

}
