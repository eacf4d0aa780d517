using QuameTix.JalvirixUtils;
using System;
using System.Xml;

namespace QuameTix.Protocols.LON
{
    /// <summary>
    /// One field of a network variable type, stored as a "UNVT" element.
    /// </summary>
    public class Snvt_Item
    {
        /// <summary>
        /// The SNVT item name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The SNVT data type
        /// </summary>
        public SnvtDataType Type { get; set; }

        /// <summary>
        /// The offset in bytes from the start of the data packet for this item.
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// The first signal correctional parameter
        /// </summary>
        public int A { get; set; }

        /// <summary>
        /// The second signal correctional parameter
        /// </summary>
        public int B { get; set; }

        /// <summary>
        /// The third signal correctional parameter
        /// </summary>
        public int C { get; set; }

        /// <summary>
        /// The associated filter ID.
        /// </summary>
        public int Filter { get; set; }

        /// <summary>
        /// The bit offset of this item
        /// </summary>
        public int BitOffset { get; set; }

        /// <summary>
        /// The bit length of this item
        /// </summary>
        public int BitLength { get; set; }


        public Snvt_Item(Snvt_Item baseObject)
        {
            A = baseObject.A;
            B = baseObject.B;
            BitLength = baseObject.BitLength;
            BitOffset = baseObject.BitOffset;
            C = baseObject.C;
            Filter = baseObject.Filter;
            Name = baseObject.Name;
            Offset = baseObject.Offset;
            Type = baseObject.Type;
        }


        /// <summary>
        /// Name, DataType, Offset, A, B and C are required, and a missing one throws. Filter
        /// defaults to 0, and BitOffset and BitLength to -1, when the attribute is absent.
        /// </summary>
        public Snvt_Item(XmlNode unvtNode)
        {
            Name = unvtNode.Attributes["Name"].Value.ToString();
            // The integer is cast without a range check, so an undefined number gives an enum
            // value with no named member.
            Type = (SnvtDataType)Convert.ToInt32(unvtNode.Attributes["DataType"].Value);
            Offset = Convert.ToInt32(unvtNode.Attributes["Offset"].Value);
            A = Convert.ToInt32(unvtNode.Attributes["A"].Value);
            B = Convert.ToInt32(unvtNode.Attributes["B"].Value);
            C = Convert.ToInt32(unvtNode.Attributes["C"].Value);
            Filter = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(unvtNode, "Filter", "0"));

            BitOffset = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(unvtNode, "BitOffset", "-1"));
            BitLength = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(unvtNode, "BitLength", "-1"));
        }


        public Snvt_Item()
        {
        }


        /// <summary>
        /// idx is the item's position, supplied by the caller rather than stored on the item. It is
        /// written as the Index attribute, which the XML constructor does not read back. Filter,
        /// BitOffset and BitLength are always written, so the stored values replace the defaults on
        /// the next load.
        /// </summary>
        internal XmlElement ToXml(int idx, XmlDocument xDoc)
        {
            XmlElement unvtNode = xDoc.CreateElement("UNVT");
            unvtNode.SetAttribute("Index", idx.ToString());
            unvtNode.SetAttribute("Name", Name.ToString());
            unvtNode.SetAttribute("DataType", ((int)Type).ToString());
            unvtNode.SetAttribute("Offset", Offset.ToString());
            unvtNode.SetAttribute("A", A.ToString());
            unvtNode.SetAttribute("B", B.ToString());
            unvtNode.SetAttribute("C", C.ToString());
            unvtNode.SetAttribute("Filter", Filter.ToString());

            unvtNode.SetAttribute("BitOffset", BitOffset.ToString());
            unvtNode.SetAttribute("BitLength", BitLength.ToString());

            return unvtNode;
        }
    }
}
