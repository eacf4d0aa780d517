using System;
using System.Xml;

namespace QuameTix.Common_classes.Models.Consumption
{
    /// <summary>
    /// Advanced timing settings for metering communication, stored as attributes of one
    /// AdvancedConfig XML element.
    /// </summary>
    public class ConsumptionAdvanced
    {
        //Members
		public int TimeInterFrame { get; set; }
        public int ToutRetry { get; set; }
        public int ToutConn { get; set; }
        public int ToutRx { get; set; }
        public int TimeSlaveChg { get; set; }

        /// <summary>
        /// Constructor by default
        /// </summary>
        public ConsumptionAdvanced()
        {
            //Init to default values
			TimeInterFrame = 10;
            ToutRetry = 5000;
            ToutConn = 10000;
            ToutRx = 5000;
            TimeSlaveChg = 100;
        }
        
        /// <summary>
        /// Constructor by a base object
        /// </summary>
        public ConsumptionAdvanced(ConsumptionAdvanced baseObject)
        {
            // Field-by-field copy so that edits to the copy do not affect the source; a null
            // source throws.
            TimeInterFrame = baseObject.TimeInterFrame;
            ToutRetry = baseObject.ToutRetry;
            ToutConn = baseObject.ToutConn;
            ToutRx = baseObject.ToutRx;
            TimeSlaveChg = baseObject.TimeSlaveChg;

        }

        /// <summary>
        /// Constructor by 1 XML node
        /// </summary>
        public ConsumptionAdvanced(XmlNode node)
        {
            // A null node means no saved settings, and falls back to the same defaults as the
            // parameterless constructor.
            if (node != null)
            {
                // Convert.ToInt32 throws on text that is not an integer, so one bad attribute
                // aborts loading the whole block.
                TimeInterFrame = Convert.ToInt32(node.Attributes["TimeInterFrame"].Value);
                ToutRetry = Convert.ToInt32(node.Attributes["ToutRetry"].Value);
                ToutConn = Convert.ToInt32(node.Attributes["ToutConn"].Value);
                ToutRx = Convert.ToInt32(node.Attributes["ToutRx"].Value);
                TimeSlaveChg = Convert.ToInt32(node.Attributes["TimeSlaveChg"].Value);
                // If the value in XML is below 100, we will overwrite it to 100 as def.
                if (TimeSlaveChg < 100)
                {
                    TimeSlaveChg = 100;
                }
            }
            else
            {
                //Init to default values
				TimeInterFrame = 10;
                ToutRetry = 5000;
                ToutConn = 10000;
                ToutRx = 5000;
                TimeSlaveChg = 100;
            }
        }

        /// <summary>
        /// Serializes the ConsumptionAdvanced object into a XML node
        /// </summary>
        /// <returns>The XML node with values enclosed</returns>
        internal XmlNode ToXML(XmlDocument xDoc)
        {
            // Attribute names must stay identical to those read by the XML constructor, or saved
            // settings reload as failures.
            XmlElement node = xDoc.CreateElement("AdvancedConfig");         
			
            node.SetAttribute("TimeInterFrame", TimeInterFrame.ToString());
            node.SetAttribute("ToutRetry", ToutRetry.ToString());
            node.SetAttribute("ToutConn", ToutConn.ToString());
            node.SetAttribute("ToutRx", ToutRx.ToString());
            node.SetAttribute("TimeSlaveChg", TimeSlaveChg.ToString());

            return node;
        }

    }
}
