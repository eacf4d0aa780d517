/*
 * Holds one user address entry and converts it to and from a UserAddress XML element, reading the
 * same attribute names that ToXML writes. Type decides which character object is populated: DALI
 * entries carry DaliProperties, every other type carries HvacProperties, and the other stays null.
 * The copy constructor and ToXML branch on Type the same way, so Type must match the populated
 * object.
 */
using System;
using System.Xml;

namespace QuameTix
{
    internal class HvacObjectAddress
    {
        #region Properties

        public bool RequiresCustom { get; set; }
        public bool Enabled { get; set; }
        public string ObjectAddress { get; set; }
        public string AddressExtra { get; set; }
        public string AddressFlags { get; set; }
        public UserAddressType Type { get; set; }
        public HvacCharacter HvacProperties { get; set; }
        public DaliCharacter DaliProperties { get; set; }
        #endregion Properties

        #region Constructors

        public HvacObjectAddress() { }

        /// <summary>
        /// Copies the scalar fields and builds a new character object from the source's, so the
        /// copy doesn't share the DaliProperties or HvacProperties reference with obj.
        /// </summary>
        public HvacObjectAddress(HvacObjectAddress obj)
        {
            RequiresCustom = obj.RequiresCustom;
            Enabled = obj.Enabled;
            ObjectAddress = obj.ObjectAddress;
            AddressExtra = obj.AddressExtra;
            AddressFlags = obj.AddressFlags;
            Type = obj.Type;
            if (Type == UserAddressType.DALI)
            {
                DaliProperties = new DaliCharacter(obj.DaliProperties);
            }
            else
            {
                HvacProperties = new HvacCharacter(obj.HvacProperties);
            }
        }

        public HvacObjectAddress(XmlNode objectNode)
        {
            // Defaults are passed for absent attributes: both flags true, Address "-1", extras
            // empty, Type 0. A present flag that isn't a boolean string makes Convert.ToBoolean
            // throw FormatException.
            RequiresCustom = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(objectNode, "RequiresCustom", "True"));
            Enabled = Convert.ToBoolean(XmlUtils.GetAttributeWithDefault(objectNode, "Enabled", "True"));
            ObjectAddress = XmlUtils.GetAttributeWithDefault(objectNode, "Address", "-1");
            AddressExtra = XmlUtils.GetAttributeWithDefault(objectNode, "AddressExtra", "");
            AddressFlags = XmlUtils.GetAttributeWithDefault(objectNode, "AddressFlags", "");
            // The enum cast accepts any integer, so an unknown Type value still takes the non-DALI
            // branch and reads HvacCharacter.
            Type = (UserAddressType)Convert.ToInt32(XmlUtils.GetAttributeWithDefault(objectNode, "Type", "0"));
            if (Type == UserAddressType.DALI)
            {
                DaliProperties = new DaliCharacter(objectNode);
            }
            else
            {
                HvacProperties = new HvacCharacter(objectNode);
            }
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// The matching character object adds its own content to the element through the ref
        /// parameter after the scalar attributes are set.
        /// </summary>
        internal XmlNode ToXML(XmlDocument xDoc)
        {
            XmlElement eHvacOb = xDoc.CreateElement("UserAddress");
            eHvacOb.SetAttribute("RequiresCustom", RequiresCustom.ToString());
            eHvacOb.SetAttribute("Enabled", Enabled.ToString());
            eHvacOb.SetAttribute("Address", ObjectAddress);
            XmlUtils.SetAttributeWithDefault(eHvacOb, "AddressExtra", AddressExtra.ToString(), "");
            XmlUtils.SetAttributeWithDefault(eHvacOb, "AddressFlags", AddressFlags.ToString(), "");
            eHvacOb.SetAttribute("Type", ((int)Type).ToString());
            if (Type == UserAddressType.DALI)
            {
                DaliProperties.ToXML(ref eHvacOb);
            }
            else
            {
                HvacProperties.ToXML(ref eHvacOb);
            }
            return eHvacOb;
        }

        #endregion Methods
    }
}
