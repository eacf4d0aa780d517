using System.Xml;

namespace QuameTix.Common_classes.Functionallity.Specific
{
    /// <summary>
    /// Whether the gateway offers an ambient temperature object that the building side writes
    /// for the HVAC unit, stored as an attribute of one TemperatureSensor element.
    /// </summary>
    public class TempSensor
    {
        public bool Enabled { get; set; }

        public TempSensor()
        {
        }

        public TempSensor(TempSensor baseObject)
        {
            this.Enabled = baseObject.Enabled;
        }

        /// <summary>
        /// A missing element or attribute gives a disabled sensor.
        /// </summary>
        public TempSensor(XmlNode tempSensorNode)
        {
            Enabled = XmlUtils.GetAttributeWithDefault(tempSensorNode, "Enabled", false);
        }

        internal XmlElement ToXML(XmlDocument xDoc)
        {
            XmlElement eTempSensor = xDoc.CreateElement("TemperatureSensor");
            eTempSensor.SetAttribute("Enabled", Enabled.ToString());
            return eTempSensor;
        }
    }
}
