/*
 * Holds two small settings classes: a KNX temperature sensor flag that is written to a
 * TemperatureSensor XML element and read back from an XML node, and a DALI scanned-ECG record
 * whose copy paths all go through CopyFrom.
 */
using System.Xml;

namespace QuameTix.Protocols.KNX
{
    public class KnxTempSensor
    {
        public bool Enabled { get; set; }

        public KnxTempSensor (KnxTempSensor baseObject) 
        {
            Enabled = baseObject.Enabled;
        }

        public KnxTempSensor () {}

        public KnxTempSensor(XmlNode tempSensorNode)
        {
            // Passes false as the default for the Enabled attribute.
            Enabled = XmlUtils.GetAttributeWithDefault(tempSensorNode, "Enabled", false);
        }

        internal XmlElement ToXML(XmlDocument xDoc)
        {
            XmlElement retVal = xDoc.CreateElement("TemperatureSensor");

            // bool.ToString writes "True" or "False".
            retVal.SetAttribute("Enabled", Enabled.ToString());

            return retVal;
        }
    }    
}
namespace QuameTix.Protocols.DALI
{
    public class DaliScannedEcg
    {
        public int shortAddr;
        public DaliTypeEcg type;

        public int randomAddr;

        /// <summary>
        /// Despite its name, this returns a new copy of this object rather than writing into
        /// another.
        /// </summary>
        public DaliScannedEcg CopyTo()
        {
            return new DaliScannedEcg(this);
        }

        public void CopyFrom(DaliScannedEcg baseObject)
        {
            randomAddr = baseObject.randomAddr;
            shortAddr = baseObject.shortAddr;
            type = baseObject.type;
        }

        public DaliScannedEcg(DaliScannedEcg baseObject)
        {
            // Reuses CopyFrom so both copy paths set the same three fields.
            CopyFrom(baseObject);
        }

        public DaliScannedEcg()
        {

        }
    }
}
