/*
 * Holds the configuration of one DALI signal as a flat set of indices, flags and conversion lists,
 * and moves it between three forms: another instance (CopyFrom and the copy constructor), an XML
 * "Signal" element (the XmlNode constructor and ToXml), and a grid row (the DataGridViewRow
 * constructor). The XML reader and ToXml use the same child element names, so element order does
 * not matter on read. The grid-row constructor fills only the config ID, the signal type and the
 * two signal indices. Every other field keeps its default of 0 or false.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.DALI
{
    /// <summary>
    /// Object used for store basic DALI components as Groups, ECG and Instances.
    /// </summary>
    public class DaliObject
    {
        #region Properties

        /// <summary>
        /// The index properties are 0 when built by the parameterless or grid-row constructor. The
        /// XML constructor sets the optional ones (SignalSpecIndex, BiIndex, InputDeviceIndex,
        /// InstanceIndex, AreaIndex) to -1 when their element is absent.
        /// </summary>
        public int EcgIndex { get; set; }
        public int InputDeviceIndex { get; set; }
        public int InstanceIndex { get; set; }
        public int GroupIndex { get; set; }
        public int BiIndex { get; set; }
        public int PortIndex { get; set; }
        public int AreaIndex { get; set; }
        public DaliReadType TriggerPoll { get; set; }
        public DaliSignalType Type { get; set; }
        public int ExternalID { get; set; }
        public int ConfigID { get; set; }
        public bool UseLinkTable { get; set; }
        /// <summary>
        /// Both lists stay null after the parameterless constructor. ToXml reads their Count, so
        /// they must be assigned before serializing.
        /// </summary>
        public List<ConversionId> OperationIDs { get; set; }
        public List<ConversionId> FilterIDs { get; set; }
        /// <summary>
        /// Not written by ToXml, and the XML constructor always sets it to 255.
        /// </summary>
        public int ConversionID { get; set; }
        public bool Virtual { get; set; }
        public bool Fixed { get; set; }
        public bool IsStatus { get; set; }
        public int SignalIndex { get; set; }
        public int SignalSpecIndex { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Assigns every property from baseObject. OperationIDs and FilterIDs are assigned by
        /// reference, so both objects then share the same list instances and an edit to one list
        /// shows in the other.
        /// </summary>
        public void CopyFrom(DaliObject baseObject)
        {
            UseLinkTable = baseObject.UseLinkTable;
            Type = baseObject.Type;
            TriggerPoll = baseObject.TriggerPoll;
            SignalIndex = baseObject.SignalIndex;
            SignalSpecIndex = baseObject.SignalSpecIndex;
            PortIndex = baseObject.PortIndex;
            OperationIDs = baseObject.OperationIDs;
            Virtual = baseObject.Virtual;
            IsStatus = baseObject.IsStatus;
            Fixed = baseObject.Fixed;
            GroupIndex = baseObject.GroupIndex;
            FilterIDs = baseObject.FilterIDs;
            ExternalID = baseObject.ExternalID;
            EcgIndex = baseObject.EcgIndex;
            ConversionID = baseObject.ConversionID;
            ConfigID = baseObject.ConfigID;
            BiIndex = baseObject.BiIndex;
            InputDeviceIndex = baseObject.InputDeviceIndex;
            InstanceIndex = baseObject.InstanceIndex;
            AreaIndex = baseObject.AreaIndex;
        }

        /// <summary>
        /// Initiate object
        /// </summary>
        /// <param name="baseObject">Object to copy.</param>
        public DaliObject(DaliObject baseObject)
        {
            // A null baseObject throws NullReferenceException inside CopyFrom.
            CopyFrom(baseObject);
        }

        /// <summary>
        /// Leaves both conversion lists null and every other property at its default.
        /// </summary>
        public DaliObject()
        {
        }

        /// <summary>
        /// Create DALIObject from Xml
        /// </summary>
        /// <param name="node">Xml with all the config.</param>
        public DaliObject(XmlNode node)
        {
            // SelectSingleNode returns null for a missing child, so reading InnerText then throws;
            // elements read this way are required. ToInt16 throws OverflowException for text
            // outside -32768 to 32767, even though the properties are int.
            ConfigID = System.Convert.ToInt16(node.SelectSingleNode("idxConfig").InnerText);
            ExternalID = System.Convert.ToInt16(node.SelectSingleNode("idxExternal").InnerText);
            FilterIDs = JalvirixConversion.ParseConversionIDs(node.SelectSingleNode("IdxFilters").InnerText);
            OperationIDs = JalvirixConversion.ParseConversionIDs(node.SelectSingleNode("IdxOperations").InnerText);

            // ConversionID is not stored in the XML, so every object loaded from XML gets 255
            // whatever it held before saving.
            ConversionID = 255;

            IsStatus = System.Convert.ToBoolean(node.SelectSingleNode("IsStatus").InnerText);
            SignalIndex = System.Convert.ToInt32(node.SelectSingleNode("SignalIndex").InnerText);

            // Optional elements go through GetInnerTextWithDefault and fall back to the given
            // text: "-1" for the index fields and "0" for PortIndex.
            SignalSpecIndex = System.Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "SignalSpecIndex", "-1"));
            EcgIndex = System.Convert.ToInt32(node.SelectSingleNode("ECGIndex").InnerText);
            PortIndex = System.Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "PortIndex", "0"));
            // The int-to-enum casts accept any integer, including values the enum does not define.
            TriggerPoll = (DaliReadType)System.Convert.ToInt32(node.SelectSingleNode("TriggerPoll").InnerText);
            GroupIndex = System.Convert.ToInt32(node.SelectSingleNode("GroupIndex").InnerText);
            Type = (DaliSignalType)System.Convert.ToInt32(node.SelectSingleNode("SignalType").InnerText);

            BiIndex = System.Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "BinInputIndex", "-1"));
            InputDeviceIndex = System.Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "InputDeviceIndex", "-1"));
            InstanceIndex = System.Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "InstanceIndex", "-1"));
            AreaIndex = System.Convert.ToInt32(XmlUtils.GetInnerTextWithDefault(node, "AreaIndex", "-1"));

            // Virtual and Fixed are attributes of an optional Virtual element, and both are false
            // when it is missing. When it is present, both attributes must exist, or
            // Attributes[...] yields null and .Value throws. ToBoolean accepts the "True"/"False"
            // text that ToXml writes.
            XmlNode virt = node.SelectSingleNode("Virtual");
            if (virt != null)
            {
                Virtual = System.Convert.ToBoolean(virt.Attributes["Status"].Value);
                Fixed = System.Convert.ToBoolean(virt.Attributes["Fixed"].Value);
            }
            else
            {
                Virtual = false;
                Fixed = false;
            }
        }

        /// <summary>
        /// Create DaliObject from DataGridViewRow
        /// </summary>
        /// <param name="row">Row to copy all the config.</param>
        public DaliObject(DataGridViewRow row)
        {
            // The lists start empty rather than null, so an object built from a row can go
            // straight to ToXml.
            OperationIDs = new List<ConversionId>();
            FilterIDs = new List<ConversionId>();
            // Cell 0 holds a one-based number, stored zero-based: "3" gives ConfigID 2. A null
            // cell converts to 0 and gives -1, and a non-string value throws InvalidCastException.
            ConfigID = System.Convert.ToInt32((string)row.Cells[0].Value) - 1;
            // ToString lets any cell value type through, but a null value throws.
            Type = (DaliSignalType)System.Convert.ToInt32(row.Cells[6].Value.ToString());

            // "-" marks an absent index, stored as -1 to match the default the XML reader uses.
            if ((string)row.Cells[4].Value == "-")
                SignalSpecIndex = -1;
            else
                SignalSpecIndex = System.Convert.ToInt32((string)row.Cells[4].Value);

            if ((string)row.Cells[5].Value == "-")
                SignalIndex = -1;
            else
                SignalIndex = System.Convert.ToInt32((string)row.Cells[5].Value);
        }

        /// <summary>
        /// Return XmlNode with the configuration of this DaliObject.
        /// </summary>
        /// <param name="xDoc">XmlDocument in which will store the XmlNode.</param>
        /// <returns>XmlNode of the DaliObject configuration.</returns>
        internal XmlNode ToXml(XmlDocument xDoc)
        {
            // ConfigID appears twice: as the ID attribute of the root and as the idxConfig child.
            XmlElement result = xDoc.CreateElement("Signal");
            result.SetAttribute("ID", ConfigID.ToString());

            XmlElement node = xDoc.CreateElement("idxConfig");
            node.InnerText = ConfigID.ToString();
            result.AppendChild(node);

            node = xDoc.CreateElement("idxExternal");
            node.InnerText = ExternalID.ToString();
            result.AppendChild(node);

            node = xDoc.CreateElement("IdxOperations");
            // Each conversion is written as "index,flag", with flag 1 when inverted and 0
            // otherwise, and entries are separated by ";" with no trailing one. For example, {5,
            // inverted} and {2, not inverted} give "5,1;2,0", and an empty list gives "".
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < OperationIDs.Count; i++)
            {
                builder.Append(OperationIDs[i].ConversionIndex.ToString());
                builder.Append(OperationIDs[i].IsInverted ? ",1" : ",0");
                if (i != OperationIDs.Count - 1)
                    builder.Append(";");
            }
            node.InnerText = builder.ToString();
            result.AppendChild(node);

            node = xDoc.CreateElement("IdxFilters");
            // The builder is reused, so it must be cleared here or the filter text would start
            // with the operations text.
            builder.Clear();
            for (int i = 0; i < FilterIDs.Count; i++)
            {
                builder.Append(FilterIDs[i].ConversionIndex.ToString());
                builder.Append(FilterIDs[i].IsInverted ? ",1" : ",0");
                if (i != FilterIDs.Count - 1)
                    builder.Append(";");
            }
            node.InnerText = builder.ToString();
            result.AppendChild(node);

            node = xDoc.CreateElement("ECGIndex");
            node.InnerText = EcgIndex.ToString();
            result.AppendChild(node);

            node = xDoc.CreateElement("PortIndex");
            node.InnerText = PortIndex.ToString();
            result.AppendChild(node);

            node = xDoc.CreateElement("TriggerPoll");
            // Enums are written as their integer values, matching the int casts used on read.
            node.InnerText = ((int)TriggerPoll).ToString();
            result.AppendChild(node);

            node = xDoc.CreateElement("GroupIndex");
            node.InnerText = GroupIndex.ToString();
            result.AppendChild(node);

            node = xDoc.CreateElement("BinInputIndex");
            node.InnerText = BiIndex.ToString();
            result.AppendChild(node);

            node = xDoc.CreateElement("SignalType");
            node.InnerText = ((int)Type).ToString();
            result.AppendChild(node);

            node = xDoc.CreateElement("Virtual");
            // bool.ToString produces "True"/"False".
            node.SetAttribute("Status", Virtual.ToString());
            node.SetAttribute("Fixed", Fixed.ToString());
            result.AppendChild(node);

            node = xDoc.CreateElement("IsStatus");
            node.InnerText = IsStatus.ToString();
            result.AppendChild(node);

            node = xDoc.CreateElement("SignalIndex");
            node.InnerText = SignalIndex.ToString();
            result.AppendChild(node);

            node = xDoc.CreateElement("SignalSpecIndex");
            node.InnerText = SignalSpecIndex.ToString();
            result.AppendChild(node);

            node = xDoc.CreateElement("InputDeviceIndex");
            node.InnerText = InputDeviceIndex.ToString();
            result.AppendChild(node);

            node = xDoc.CreateElement("InstanceIndex");
            node.InnerText = InstanceIndex.ToString();
            result.AppendChild(node);

            node = xDoc.CreateElement("AreaIndex");
            node.InnerText = AreaIndex.ToString();
            result.AppendChild(node);

            // UseLinkTable and ConversionID are not part of the output.
            return result;
        }

        #endregion Methods
    }
}
