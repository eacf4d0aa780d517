/*
 * Holds the global communication timing, monitoring and temperature display settings for the MH
 * protocol and moves them to and from a "GlobalParameters" XML element. The XML constructor leaves
 * every property at its default when given a null node. The copy constructor duplicates all seven
 * properties. ToXml writes one child element per property, and the loader finds each one by name,
 * so the order of the elements does not matter when reading them back.
 */
using System;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Xml;
using static QuameTix.Protocols.MH.JalvirixMH;

namespace QuameTix.Protocols.MH.Models
{
    public class MhiGlobalConfig
    {
        public MhiCommunicationProtocol CommProtocol { get; set; }
        public int TimeoutResponse { get; set; }
        public int DelayInterframe { get; set; }
        public int MonitoringCadence { get; set; }
        public JalvirixMH.MHITemperatureMode MhTemperatureUnits { get; set; }
        public JalvirixMH.MHITemperatureResolution MHITemperatureResolution { get; set; }
        public bool MonitoringOU { get; set; }

        #region Loading
        public MhiGlobalConfig(XmlNode auxNode)
        {
            if (auxNode != null)
            {
                // CommunicationProtocol and MonitoringOU are read through
                // XmlUtils.GetInnerTextWithDefault with a fallback argument. The other four use
                // SelectSingleNode directly, which returns null for a missing element, so
                // .InnerText throws.
                CommProtocol = (MhiCommunicationProtocol)Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(auxNode, "CommunicationProtocol", 0));

                TimeoutResponse = Convert.ToInt32(auxNode.SelectSingleNode("Timeout_Response").InnerText);

                DelayInterframe = Convert.ToInt32(auxNode.SelectSingleNode("Time_Interframe").InnerText);

                MonitoringCadence = Convert.ToInt32(auxNode.SelectSingleNode("Time_Monitoring").InnerText);

                // The element holds "True" or "False", not a number, so "True" becomes 1 and
                // "False" becomes 0 before the cast to MHITemperatureMode.
                MhTemperatureUnits = (MHITemperatureMode)Convert.ToInt32(Convert.ToBoolean(auxNode.SelectSingleNode("Use_Fahrenheit").InnerText));

                // The cast to the enum accepts any integer, so a value that matches no named
                // member is stored without error.
                MHITemperatureResolution = (JalvirixMH.MHITemperatureResolution)Convert.ToInt32(auxNode.SelectSingleNode("Temperature_Resolution").InnerText);

                MonitoringOU = XmlUtils.GetInnerTextWithDefault(auxNode, "MonitoringOU", false);

            }
        }
        #endregion

        #region Constructors
        /// <summary>
        ///     Simple constructor
        /// </summary>
        public MhiGlobalConfig() { }

        /// <summary>
        ///     Copy constructor
        /// </summary>
        /// <param name="baseObject">Object to copy</param>
        public MhiGlobalConfig(MhiGlobalConfig baseObject)
        {
            // A null baseObject throws on the first property read.
            CommProtocol = baseObject.CommProtocol;
            TimeoutResponse = baseObject.TimeoutResponse;
            DelayInterframe = baseObject.DelayInterframe;
            MonitoringCadence = baseObject.MonitoringCadence;
            MhTemperatureUnits = baseObject.MhTemperatureUnits;
            MHITemperatureResolution = baseObject.MHITemperatureResolution;
            MonitoringOU = baseObject.MonitoringOU;
        }
        #endregion

        #region ToXml
        /// <summary>
        ///     Takes the actual data from the object and returns it as an XmlElement
        /// </summary>
        /// <param name="xDoc">XML document</param>
        /// <returns>XmlElement with all the properties of the object</returns>
        internal XmlElement ToXml(XmlDocument xDoc)
        {
            XmlElement auxNode = xDoc.CreateElement("GlobalParameters");

            XmlElement childNode = xDoc.CreateElement("Timeout_Response");
            childNode.InnerText = TimeoutResponse.ToString();
            auxNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("CommunicationProtocol");
            // The protocol is saved as its integer value, which matches the Convert.ToInt32 cast
            // in the loader.
            childNode.InnerText = ((int)CommProtocol).ToString();
            auxNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("Time_Interframe");
            childNode.InnerText = DelayInterframe.ToString();
            auxNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("Time_Monitoring");
            childNode.InnerText = MonitoringCadence.ToString();
            auxNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("Use_Fahrenheit");
            // This reverses the loader's conversion. Any nonzero enum value is written as "True",
            // so a value of 2 would read back as 1.
            childNode.InnerText = Convert.ToBoolean(((int)MhTemperatureUnits)).ToString();
            auxNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("Temperature_Resolution");
            childNode.InnerText = ((int)MHITemperatureResolution).ToString();
            auxNode.AppendChild(childNode);

            childNode = xDoc.CreateElement("MonitoringOU");
            // This is written as "True" or "False", which is the text GetInnerTextWithDefault is
            // given a bool default for when reading.
            childNode.InnerText = MonitoringOU.ToString();
            auxNode.AppendChild(childNode);

            return auxNode;
        }
        #endregion
    }
}
