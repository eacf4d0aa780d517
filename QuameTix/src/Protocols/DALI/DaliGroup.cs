/*
 * Holds one DALI group's index, description, enabled flag, port and dimming curve. It can be built
 * by copying another group or by reading an XML Group node, compares field by field, and writes
 * itself back with ToXML, using the attribute names the XML constructor reads.
 */
using System;
using System.Xml;

namespace QuameTix.Protocols.DALI {
    public class DaliGroup : IEquatable<DaliGroup> {
        public int Index { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }
        public DaliPortType Port { get; set; }
        public DALIDimmingCurve DimmingCurve { get; set; }

        /// <summary>
        /// baseObject must be non-null; every property is a value type or an immutable string, so
        /// the copy shares nothing mutable.
        /// </summary>
        public DaliGroup(DaliGroup baseObject) {
            Description = baseObject.Description;
            Enabled = baseObject.Enabled;
            Index = baseObject.Index;
            Port = baseObject.Port;
            DimmingCurve = baseObject.DimmingCurve;
        }

        public DaliGroup() {
        }

        /// <summary>
        /// Index, Description and Enabled are required, and a missing one throws
        /// NullReferenceException; Port and DimmingCurve fall back to 0.
        /// </summary>
        public DaliGroup(XmlNode groupNode) {
            Index = Convert.ToInt32(groupNode.Attributes["Index"].Value);
            Description = groupNode.Attributes["Description"].Value;
            Enabled = Convert.ToBoolean(groupNode.Attributes["Enabled"].Value);
            Port = (DaliPortType)Convert.ToInt32(XmlUtils.GetAttributeWithDefault(groupNode, "Port", "0"));
            DimmingCurve = (DALIDimmingCurve)XmlUtils.GetAttributeWithDefault(groupNode, "DimmingCurve", 0);
        }

        /// <summary>
        /// All five properties must match; the string comparison is ordinal and case-sensitive.
        /// </summary>
        public bool Equals(DaliGroup other) {
            if (other == null) {
                return false;
            }

            return Index == other.Index &&
                           Description == other.Description &&
                           Enabled == other.Enabled &&
                           Port == other.Port &&
                           DimmingCurve == other.DimmingCurve;
        }

        /// <summary>
        /// Enums are written as integers, matching the casts in the XML constructor;
        /// Description.ToString() throws if Description is null.
        /// </summary>
        internal XmlNode ToXML(XmlDocument xDoc) {
            var devGroup = xDoc.CreateElement("Group");
            devGroup.SetAttribute("Index", Index.ToString());
            devGroup.SetAttribute("Description", Description.ToString());
            devGroup.SetAttribute("Enabled", Enabled.ToString());
            devGroup.SetAttribute("Port", ((int)Port).ToString());
            devGroup.SetAttribute("DimmingCurve", ((int)DimmingCurve).ToString());
            return devGroup;
        }
    }
}
