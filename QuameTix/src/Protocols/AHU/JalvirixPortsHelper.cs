using QuameTix.JalvirixUtils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using System.Xml;
using static QuameTix.Protocols.AHU.JalvirixPAAHU;

namespace QuameTix.Protocols.AHU
{
    /// <summary>
    /// The ports availables to connect to the units
    /// </summary>
    public enum PAAHUPort
    {
        PLINK,
        MD
    }

    /// <summary>
    /// The possible PACAHU unit types
    /// </summary>
    public enum PAAHUUnitType
    {
        TBD,
        GHP,
        PAC,
        VRF
    }

    /// <summary>
    /// A unit on one gateway port, identified by its indoor and outdoor unit indexes. Those three
    /// fields decide which signals it has; the rest only describe it.
    /// </summary>
    public class PAAHUUnit
    {
        public PAAHUPort Port { get; set; }

        public int IndoorUnit { get; set; }

        public int OutdoorUnit { get; set; }

        public int CCAddress { get; set; }
        public PAAHUUnitType UnitType { get; set; }
        public int Capacity { get; set; }

        /// <summary>
        /// Service Center format used :
        /// - 0 unknown
        /// - 1 J3, 2 J3 ErP
        /// - 3 I3, 4 I3 ErP
        /// - 5 L3, 6 L3 ErP
        /// - 7 L25
        /// - 8 R32
        /// </summary>
        public int Type { get; set; }

        public int Format { get; set; }

        /// <summary>
        /// Copies every field, including Type and Format, which IsEqual does not compare.
        /// </summary>
        public PAAHUUnit(PAAHUUnit baseObject)
        {
            Port = baseObject.Port;
            IndoorUnit = baseObject.IndoorUnit;
            OutdoorUnit = baseObject.OutdoorUnit;
            CCAddress = baseObject.CCAddress;
            UnitType = baseObject.UnitType;
            Capacity = baseObject.Capacity;
            Format = baseObject.Format;
            Type = baseObject.Type;
        }

        /// <summary>
        /// Creates a basic PAAHU Unit object ready to connect to a PLink Port
        /// </summary>
        public PAAHUUnit()
        {
            Port = PAAHUPort.PLINK;
            IndoorUnit = 0;
            OutdoorUnit = 0;
            UnitType = PAAHUUnitType.TBD;
            Capacity = 0;
            CCAddress = 0;
        }

        public PAAHUUnit(XmlNode unitNode)
        {
            // Port and UnitType are required. If either attribute is missing, Attributes[...]
            // returns null and the constructor throws. Every other attribute falls back to a
            // default.
            Port = (PAAHUPort)Convert.ToInt32((unitNode.Attributes["Port"].Value));
            UnitType = (PAAHUUnitType)Convert.ToInt32((unitNode.Attributes["UnitType"].Value));

            IndoorUnit = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(unitNode, "IndoorUnit", 0));
            OutdoorUnit = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(unitNode, "OutdoorUnit", 0));
            // A missing CCAddress becomes -1, not 0 as in the parameterless constructor, so a unit
            // loaded from a file without the attribute is not equal to a new one.
            CCAddress = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(unitNode, "CCAddress", -1));
            Capacity = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(unitNode, "Capacity", 0));
            Type = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(unitNode, "Type", 0));
            Format = Convert.ToInt32(XmlUtils.GetAttributeWithDefault(unitNode, "Format", 0));
        }

        /// <summary>
        /// Creates the XmlNode with the unit data
        /// </summary>
        /// <param name="xDoc">The XmlDocument that will contain the created XmlNode</param>
        /// <returns>XmlNode defining the unit</returns>
        internal XmlElement ToXml(XmlDocument xDoc)
        {
            XmlElement unitNode = xDoc.CreateElement("Unit");

            // Enums are saved as their integer values, so reordering PAAHUPort or PAAHUUnitType
            // changes the meaning of files already saved.
            unitNode.SetAttribute("Port", ((int)Port).ToString());
            unitNode.SetAttribute("UnitType", ((int)UnitType).ToString());
            unitNode.SetAttribute("IndoorUnit", IndoorUnit.ToString());
            unitNode.SetAttribute("OutdoorUnit", OutdoorUnit.ToString());
            unitNode.SetAttribute("CCAddress", CCAddress.ToString());
            unitNode.SetAttribute("Capacity", Capacity.ToString());
            unitNode.SetAttribute("Type", Type.ToString());
            unitNode.SetAttribute("Format", Format.ToString());

            return unitNode;
        }

        /// <summary>
        /// Checks if the unit settings are equal to a new unit settings
        /// </summary>
        /// <param name="newUnit">The new unit settings</param>
        /// <param name="updateSignals">If there are differences that affect the signals the output will be true</param>
        /// <returns>True if all the fields are the same</returns>
        internal bool IsEqual(PAAHUUnit newUnit, out bool updateSignals)
        {
            // Signals depend only on port, indoor and outdoor index. A change to UnitType,
            // Capacity or CCAddress alone gives false here while the method still returns false.
            updateSignals = !(
                (Port == newUnit.Port) &&
                (IndoorUnit == newUnit.IndoorUnit) &&
                (OutdoorUnit == newUnit.OutdoorUnit)
                );
            // Type and Format are not part of the comparison, so a change to either one alone
            // counts as equal.
            return (
                (Port == newUnit.Port) &&
                (UnitType == newUnit.UnitType) &&
                (IndoorUnit == newUnit.IndoorUnit) &&
                (OutdoorUnit == newUnit.OutdoorUnit) &&
                (Capacity == newUnit.Capacity) &&
                (CCAddress == newUnit.CCAddress)
                );
        }
    }
}
