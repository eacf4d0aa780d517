/*
 * Holds five integer settings that GenerateTCPNodeFromMeter copies into every new Modbus TCP node
 * it creates, with TimeSlaveChg going into TimeInterFrameOnSlvChg. The settings round-trip through
 * an AdvancedConfig XML element whose attribute names match the properties, and a copy constructor
 * duplicates them.
 */
using System;
using System.Xml;

namespace QuameTix.Protocols.PA.Consumption
{
    public class PAConsumptionAdvanced
    {
        public int TimeInterFrame { get; set; }
        public int ToutRetry { get; set; }
        public int ToutConn { get; set; }
        public int ToutRx { get; set; }
        public int TimeSlaveChg { get; set; }

        /// <summary>
        /// The same defaults are set again in the XML constructor for a null node, so a change to
        /// one must be made in both.
        /// </summary>
        public PAConsumptionAdvanced()
        {
            TimeInterFrame = 10;
            ToutRetry = 5000;
            ToutConn = 10000;
            ToutRx = 5000;
            TimeSlaveChg = 100;
        }

        public PAConsumptionAdvanced(PAConsumptionAdvanced baseObject)
        {
            TimeInterFrame = baseObject.TimeInterFrame;
            ToutRetry = baseObject.ToutRetry;
            ToutConn = baseObject.ToutConn;
            ToutRx = baseObject.ToutRx;
            TimeSlaveChg = baseObject.TimeSlaveChg;
        }

        /// <summary>
        /// A present node must carry all five attributes; a missing one throws when its Value is
        /// read.
        /// </summary>
        public PAConsumptionAdvanced(XmlNode node)
        {
            if (node != null)
            {
                TimeInterFrame = Convert.ToInt32(node.Attributes["TimeInterFrame"].Value);
                ToutRetry = Convert.ToInt32(node.Attributes["ToutRetry"].Value);
                ToutConn = Convert.ToInt32(node.Attributes["ToutConn"].Value);
                ToutRx = Convert.ToInt32(node.Attributes["ToutRx"].Value);
                TimeSlaveChg = Convert.ToInt32(node.Attributes["TimeSlaveChg"].Value);
            }
            else
            {
                TimeInterFrame = 10;
                ToutRetry = 5000;
                ToutConn = 10000;
                ToutRx = 5000;
                TimeSlaveChg = 100;
            }
        }

        /// <summary>
        /// PAConsumptionFunction.ToXML writes this element only when AdvancedConfig is not null.
        /// </summary>
        internal XmlNode ToXML(XmlDocument xDoc)
        {
            XmlElement myXmlNode;

            myXmlNode = xDoc.CreateElement("AdvancedConfig");
            myXmlNode.SetAttribute("TimeInterFrame", TimeInterFrame.ToString());
            myXmlNode.SetAttribute("ToutRetry", ToutRetry.ToString());
            myXmlNode.SetAttribute("ToutConn", ToutConn.ToString());
            myXmlNode.SetAttribute("ToutRx", ToutRx.ToString());
            myXmlNode.SetAttribute("TimeSlaveChg", TimeSlaveChg.ToString());

            return myXmlNode;
        }
    }
}
