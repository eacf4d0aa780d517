/*
 * Holds one unit's settings: index, enable flag, indoor and outdoor unit numbers, description,
 * type, master flag, CC address and meter index. An instance is built empty, from a list position
 * for a line's default unit list, from an XML Unit element, or copied. ToXml writes every loaded
 * field as an attribute of a Unit element so the XML constructor can read it back. CCAddressError
 * and CCAddressAllowed are copied but neither loaded nor saved.
 */
using System;
using System.Runtime;
using System.Linq;
using System.Xml;
using QuameTix.Common_classes;

namespace QuameTix.Protocols.PA
{
    //This class is used to store the configuration of a specific indoor unit
    public class PAUnit
    {
        //Properties
        public bool Enabled { get; set; }
        public int Index { get; set; }
        public int IndoorUnit {  get; set; }
        public int OutdoorUnit { get; set; }
        public string Description { get; set; }
        public bool IsMaster { get; set; }        

        public string CCAddress { get; set; }
        public string CCAddressError { get; set; }
        public bool CCAddressAllowed { get; set; } 
        public PAUnitType Type { get; set; }
        public int MeterIndex { get; set; }
        //End Properties
        public PAUnit(PAUnit baseObject)
        {
            Enabled = baseObject.Enabled;
            Index = baseObject.Index;
            IndoorUnit = baseObject.IndoorUnit;
            OutdoorUnit = baseObject.OutdoorUnit;
            Description = baseObject.Description;
            IsMaster = baseObject.IsMaster;
            Type = baseObject.Type;
            MeterIndex = baseObject.MeterIndex;
            CCAddress = baseObject.CCAddress;
            CCAddressError = baseObject.CCAddressError;
            CCAddressAllowed = baseObject.CCAddressAllowed;
        }

        public PAUnit(XmlNode unitNode) //Constructor when building from an XML document node
        {
            // Index, Enabled, Description, Type, IndoorUnit, OutdoorUnit and IsMaster are required
            // attributes; a missing one makes the indexer return null and reading Value throws.
            Index = Convert.ToInt32(unitNode.Attributes["Index"].Value);

            Enabled = Convert.ToBoolean(unitNode.Attributes["Enabled"].Value);

            Description = unitNode.Attributes["Description"].Value;

            // The cast does not check the range, so any integer becomes a PAUnitType value even if
            // it names no member.
            Type = (PAUnitType)Convert.ToInt32(unitNode.Attributes["Type"].Value);

            IndoorUnit = Convert.ToInt32(unitNode.Attributes["IndoorUnit"].Value);

            OutdoorUnit = Convert.ToInt32(unitNode.Attributes["OutdoorUnit"].Value);
       
            IsMaster = Convert.ToBoolean(unitNode.Attributes["IsMaster"].Value);

            // The fallbacks "" and -1 match the values the index constructor assigns.
            CCAddress = XmlUtils.GetAttributeWithDefault(unitNode, "CCAddress", "");
            
            MeterIndex = XmlUtils.GetAttributeWithDefault(unitNode, "MeterIndex", -1);
        }

        public PAUnit() //Default constructor
        {
            Enabled = false;
            Index = 0;
            IndoorUnit = 0;
            OutdoorUnit = 0;
            Description = "";
            Type = PAUnitType.NOT_DEF;
            IsMaster = false;
            MeterIndex = -1;
        }

        public PAUnit(int index) //Constructor which takes the index as argument (used for the default unit list generation)
        {
            Enabled = false;
            Index = index;
            // IndoorUnit equals the index, and the description is one-based: index 0 gives
            // IndoorUnit 0 and "Indoor Unit 1".
            IndoorUnit = index;
            OutdoorUnit = 0;               
            Description = "Indoor Unit " + (index + 1).ToString();
            Type = PAUnitType.NOT_DEF;
            IsMaster = false;
            MeterIndex = -1;
            CCAddress = "";
        }
        internal XmlElement ToXml(XmlDocument xDoc) //Returns an XmlElement with the data corresponding to this instance
        {
            XmlElement unitDoc = xDoc.CreateElement("Unit"); //Create the Unit node
            unitDoc.SetAttribute("Index", Index.ToString());
            unitDoc.SetAttribute("Enabled", Enabled.ToString());            
            unitDoc.SetAttribute("Description", Description.ToString());
            // Type is written as its integer value, matching the integer cast in the XML
            // constructor.
            unitDoc.SetAttribute("Type", ((int)Type).ToString());
            unitDoc.SetAttribute("IndoorUnit", IndoorUnit.ToString());
            unitDoc.SetAttribute("OutdoorUnit", OutdoorUnit.ToString());
            unitDoc.SetAttribute("IsMaster", IsMaster.ToString());

            // CCAddress is null after the parameterless constructor; null and empty both become an
            // empty attribute.
            if (string.IsNullOrEmpty(CCAddress)) { unitDoc.SetAttribute("CCAddress", ""); }
            else { unitDoc.SetAttribute("CCAddress", CCAddress.ToString()); }
            unitDoc.SetAttribute("MeterIndex", MeterIndex.ToString());
            return unitDoc;
        }
    }
}
