using System;
using System.Xml;

namespace QuameTix.Protocols.KNX
{
    /// <summary>
    /// A datapoint type held as main * 256 + sub, where sub 0xFF is the generic "main.x" entry.
    /// For example, 9.001 is 0x0901.
    /// </summary>
    public class DptObject
    {
        public ushort Value { get; set; }

        public DptObject()
        {
        }

        /// <summary>
        /// Reads a DPT element as KnxComObject.ToXML writes it: the decimal Value attribute. A
        /// missing or non-numeric attribute throws.
        /// </summary>
        public DptObject(XmlNode dptNode)
        {
            Value = Convert.ToUInt16(dptNode.Attributes["Value"].Value);
        }
    }
}
