/*
 * Holds one LON device's settings and moves them to and from a Device XML element. That element
 * carries the index, name, neuron ID, node, subnet and enabled flag as attributes. The XML
 * constructor reads that element and ToXml writes it. IdxCommError and UseLinkTables are not part
 * of it.
 */
using System.Xml;
using QuameTix.JalvirixUtils;
using System;

namespace QuameTix.Protocols.LON
{
    public class LonDevice
    {
        // Device attributes
        public int Index { get; set; }
        public bool Enabled { get; set; }
        public byte[] NeuronID { get; set; }
        public int Node { get; set; }
        public int Subnet { get; set; }
        public string Name { get; set; }
        public bool UseLinkTables { get; set; }
        public int IdxCommError { get; set; }

        public LonDevice(LonDevice baseObject)
        {
            Enabled = baseObject.Enabled;
            IdxCommError = baseObject.IdxCommError;
            Index = baseObject.Index;
            Name = baseObject.Name;
            // NeuronID is an array, so the copy and the source share the same array instance.
            NeuronID = baseObject.NeuronID;
            Node = baseObject.Node;
            Subnet = baseObject.Subnet;
        }

        public LonDevice(XmlNode devNode)
        {
            // A missing attribute makes the indexer return null and this line throws; a
            // non-numeric value makes Convert throw.
            Index = Convert.ToInt32(devNode.Attributes["Index"].Value);
            Name = devNode.Attributes["Name"].Value.ToString();
            NeuronID = TypeUtils.StringToByteArray(devNode.Attributes["NeuronID"].Value.ToString());
            Node = Convert.ToInt32(devNode.Attributes["Node"].Value);
            Subnet = Convert.ToInt32(devNode.Attributes["Subnet"].Value);
            Enabled = Convert.ToBoolean(devNode.Attributes["Enabled"].Value);
            // IdxCommError is not stored in the XML, so every loaded device starts at -1.
            IdxCommError = -1;
        }

        public LonDevice()
        {
        }

        internal XmlElement ToXml(XmlDocument xDoc)
        {
            XmlElement devNode = xDoc.CreateElement("Device");
            devNode.SetAttribute("Index", Index.ToString());
            devNode.SetAttribute("Name", Name.ToString());
            devNode.SetAttribute("NeuronID", TypeUtils.ByteArrayToString(NeuronID));
            devNode.SetAttribute("Node", Node.ToString());
            devNode.SetAttribute("Subnet", Subnet.ToString());
            devNode.SetAttribute("Enabled", Enabled.ToString());

            return devNode;
        }
    }
}
