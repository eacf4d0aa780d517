using System.Xml;

namespace QuameTix.Protocols.KNX.External
{
    /// <summary>
    /// A group address as a communication object sends or listens to it: the sixteen-bit value
    /// written to the gateway and the text the user typed (for example "1/2/3").
    /// </summary>
    public class GroupAddress
    {
        public ushort Address { get; set; }
        public string AddressString { get; set; }

        public GroupAddress()
        {
            AddressString = "";
        }

        /// <summary>
        /// Reads a SendingAddress element as KnxComObject.ToXML writes it. Value is re-parsed
        /// through ConvertStringToKNXAddress (a failed parse leaves 0) and String is kept as
        /// written. A missing attribute throws.
        /// </summary>
        public GroupAddress(XmlNode addressNode)
        {
            ushort address;
            JalvirixKnx.ConvertStringToKNXAddress(addressNode.Attributes["Value"].Value, out address);
            Address = address;
            AddressString = addressNode.Attributes["String"].Value;
        }
    }
}
