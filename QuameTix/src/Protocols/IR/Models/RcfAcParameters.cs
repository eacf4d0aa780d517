/*
 * Converts five sets of air-conditioner options between comma-separated integer lists, held as
 * attributes of an AcParameters XML element, and dictionaries that map every value of the matching
 * enum to true or false. The XML constructor passes each attribute through a ConvertAttributeTo
 * method, which marks an enum value true when its integer form appears as a token. ToXml reverses
 * this with the ConvertEnumToString overloads, which write the integers of the true entries. The
 * attribute names used for reading and for writing must match, or a saved object will not load
 * back the same. The five conversion pairs differ only in their enum type.
 */
using QuameTix.Protocols.IR.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace QuameTix.Protocols.IR.Models
{
    public class RcfAcParameters
    {
        public Dictionary<IrAcMode, Boolean> Mode { get; set; }
        public Dictionary<IrAcFanSpeeds, Boolean> FanSpeed { get; set; }
        public Dictionary<IrAcAirflow, Boolean> Airflow { get; set; }
        public Dictionary<IrAcUDVanes, Boolean> UDVanes { get; set; }
        public Dictionary<IrAcLRVanes, Boolean> LRVanes { get; set; }
        
        /// <summary>
        /// Leaves all five dictionaries empty rather than filled with false, so indexing any option
        /// throws KeyNotFoundException until entries are added, and ToXml writes empty attributes.
        /// </summary>
        public RcfAcParameters() {
            Mode = new Dictionary<IrAcMode, bool>();
            FanSpeed = new Dictionary<IrAcFanSpeeds, bool>();
            Airflow = new Dictionary<IrAcAirflow, bool>();
            UDVanes = new Dictionary<IrAcUDVanes, bool>();
            LRVanes = new Dictionary<IrAcLRVanes, bool>();
        }

        /// <summary>
        /// A null node gives every option set to false, the same as empty attributes. If the node
        /// has no AcParameters child, configNode is null and that case is left to
        /// XmlUtils.GetAttributeWithDefault.
        /// </summary>
        public RcfAcParameters(XmlNode mbsNode)
        {
            if(mbsNode != null)
            {
                // The relative path selects only a direct child named AcParameters; a deeper
                // descendant is not found.
                XmlNode configNode = mbsNode.SelectSingleNode("AcParameters");
                this.Mode = ConvertAttributeToMode(XmlUtils.GetAttributeWithDefault(configNode, "Mode", ""));
                this.FanSpeed = ConvertAttributeToFanSpeed(XmlUtils.GetAttributeWithDefault(configNode, "FanSpeed", ""));
                this.Airflow = ConvertAttributeToAirflow(XmlUtils.GetAttributeWithDefault(configNode, "Airflow", ""));
                // The XML names UpDownVanes and LeftRightVanes feed UDVanes and LRVanes; ToXml
                // writes the same names, so renaming one side breaks the round trip.
                this.UDVanes = ConvertAttributeToUDVanes(XmlUtils.GetAttributeWithDefault(configNode, "UpDownVanes", ""));
                this.LRVanes = ConvertAttributeToLRVanes(XmlUtils.GetAttributeWithDefault(configNode, "LeftRightVanes", ""));
            } else
            {
                this.Mode = ConvertAttributeToMode("");
                this.FanSpeed = ConvertAttributeToFanSpeed("");
                this.Airflow = ConvertAttributeToAirflow("");
                this.UDVanes = ConvertAttributeToUDVanes("");
                this.LRVanes = ConvertAttributeToLRVanes("");
            }
        }

        /// <summary>
        /// Builds a dictionary with one entry per enum value, set to true when the value's decimal
        /// integer appears among the comma-separated tokens. Example: "0,2" sets the values 0 and 2
        /// to true and all others to false. Tokens are compared as exact strings, so " 2" or "02"
        /// match nothing, unknown numbers are ignored and repeats have no extra effect. An empty
        /// attribute splits into one empty token and gives all false.
        /// </summary>
        private Dictionary<IrAcMode, Boolean> ConvertAttributeToMode(string attribute)
        {
            var newDict = new Dictionary<IrAcMode, Boolean>();
            var parsedValues = attribute.Split(',');

            foreach (IrAcMode item in Enum.GetValues(typeof(IrAcMode)))
            {
                if (parsedValues.Contains(((int)item).ToString())) // Item is in list
                {
                    newDict.Add(item, true);
                } else
                {
                    newDict.Add(item, false);
                }
            }
            return newDict;
        }

        /// <summary>
        /// Uses the same token matching as ConvertAttributeToMode, applied to the fan speed enum.
        /// </summary>
        private Dictionary<IrAcFanSpeeds, Boolean> ConvertAttributeToFanSpeed(string attribute)
        {
            var newDict = new Dictionary<IrAcFanSpeeds, Boolean>();
            var parsedValues = attribute.Split(',');

            foreach (IrAcFanSpeeds item in Enum.GetValues(typeof(IrAcFanSpeeds)))
            {
                if (parsedValues.Contains(((int)item).ToString())) // Item is in list
                {
                    newDict.Add(item, true);
                }
                else
                {
                    newDict.Add(item, false);
                }
            }
            return newDict;
        }

        /// <summary>
        /// Uses the same token matching as ConvertAttributeToMode, applied to the airflow enum.
        /// </summary>
        private Dictionary<IrAcAirflow, Boolean> ConvertAttributeToAirflow(string attribute)
        {
            var newDict = new Dictionary<IrAcAirflow, Boolean>();
            var parsedValues = attribute.Split(',');

            foreach (IrAcAirflow item in Enum.GetValues(typeof(IrAcAirflow)))
            {
                if (parsedValues.Contains(((int)item).ToString())) // Item is in list
                {
                    newDict.Add(item, true);
                }
                else
                {
                    newDict.Add(item, false);
                }
            }
            return newDict;
        }

        /// <summary>
        /// Uses the same token matching as ConvertAttributeToMode, applied to the up-down vane
        /// enum.
        /// </summary>
        private Dictionary<IrAcUDVanes, Boolean> ConvertAttributeToUDVanes(string attribute)
        {
            var newDict = new Dictionary<IrAcUDVanes, Boolean>();
            var parsedValues = attribute.Split(',');

            foreach (IrAcUDVanes item in Enum.GetValues(typeof(IrAcUDVanes)))
            {
                if (parsedValues.Contains(((int)item).ToString())) // Item is in list
                {
                    newDict.Add(item, true);
                }
                else
                {
                    newDict.Add(item, false);
                }
            }
            return newDict;
        }

        /// <summary>
        /// Uses the same token matching as ConvertAttributeToMode, applied to the left-right vane
        /// enum.
        /// </summary>
        private Dictionary<IrAcLRVanes, Boolean> ConvertAttributeToLRVanes(string attribute)
        {
            var newDict = new Dictionary<IrAcLRVanes, Boolean>();
            var parsedValues = attribute.Split(',');

            foreach (IrAcLRVanes item in Enum.GetValues(typeof(IrAcLRVanes)))
            {
                if (parsedValues.Contains(((int)item).ToString())) // Item is in list
                {
                    newDict.Add(item, true);
                }
                else
                {
                    newDict.Add(item, false);
                }
            }
            return newDict;
        }


        /// <summary>
        /// Appends a new AcParameters element under configNode; the ref is never reassigned.
        /// Calling it twice on the same parent adds two children, and the constructor's
        /// SelectSingleNode then reads only the first. All five attributes are written even when
        /// they are empty.
        /// </summary>
        internal void ToXml(ref XmlElement configNode, XmlDocument xDoc)
        {
            XmlElement config = xDoc.CreateElement("AcParameters");
            config.SetAttribute("Mode", ConvertEnumToString(this.Mode));
            config.SetAttribute("FanSpeed", ConvertEnumToString(this.FanSpeed));
            config.SetAttribute("Airflow", ConvertEnumToString(this.Airflow));
            config.SetAttribute("UpDownVanes", ConvertEnumToString(this.UDVanes));
            config.SetAttribute("LeftRightVanes", ConvertEnumToString(this.LRVanes));
            configNode.AppendChild(config);
        }

        /// <summary>
        /// Joins the integer values of the true entries with commas, in the dictionary's
        /// enumeration order. For example, entries for 0 and 2 set true and 1 set false give "0,2".
        /// An all-false or empty dictionary gives an empty string, which reads back as all false.
        /// </summary>
        private string ConvertEnumToString(Dictionary<IrAcMode, Boolean> dictionary)
        {
            var parsedValues = new List<int>();
            foreach(var element in dictionary)
            {
                if (element.Value)
                {
                    parsedValues.Add((int)element.Key);
                }
            }
            return String.Join(",", parsedValues);
        }

        /// <summary>
        /// Does the same as the Mode overload, for fan speeds.
        /// </summary>
        private string ConvertEnumToString(Dictionary<IrAcFanSpeeds, Boolean> dictionary)
        {
            var parsedValues = new List<int>();
            foreach (var element in dictionary)
            {
                if (element.Value)
                {
                    parsedValues.Add((int)element.Key);
                }
            }
            return String.Join(",", parsedValues);
        }

        /// <summary>
        /// Does the same as the Mode overload, for airflow.
        /// </summary>
        private string ConvertEnumToString(Dictionary<IrAcAirflow, Boolean> dictionary)
        {
            var parsedValues = new List<int>();
            foreach (var element in dictionary)
            {
                if (element.Value)
                {
                    parsedValues.Add((int)element.Key);
                }
            }
            return String.Join(",", parsedValues);
        }

        /// <summary>
        /// Does the same as the Mode overload, for up-down vanes.
        /// </summary>
        private string ConvertEnumToString(Dictionary<IrAcUDVanes, Boolean> dictionary)
        {
            var parsedValues = new List<int>();
            foreach (var element in dictionary)
            {
                if (element.Value)
                {
                    parsedValues.Add((int)element.Key);
                }
            }
            return String.Join(",", parsedValues);
        }

        /// <summary>
        /// Does the same as the Mode overload, for left-right vanes.
        /// </summary>
        private string ConvertEnumToString(Dictionary<IrAcLRVanes, Boolean> dictionary)
        {
            var parsedValues = new List<int>();
            foreach (var element in dictionary)
            {
                if (element.Value)
                {
                    parsedValues.Add((int)element.Key);
                }
            }
            return String.Join(",", parsedValues);
        }
    }
}
