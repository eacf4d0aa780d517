using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace QuameTix.Protocols.ME
{
    /// <summary>
    /// A centralized controller reached over IP, with the groups it manages.
    /// </summary>
    public class MeController
    {
        /// <summary>
        /// Position of the controller in the controller list.
        /// </summary>
        public int Index { get; set; }
        public bool Enabled { get; set; }
        public string Description { get; set; }
        public string Ip { get; set; }
        public int Port { get; set; }
        /// <summary>
        /// Controller type as selected in the type combo.
        /// </summary>
        public int TypeIndex { get; set; }
        public ControllerModel Model { get; set; }
        public CompatibilityMode Compatibility { get; set; }
        /// <summary>
        /// 1 when the controller accepts setpoints in steps of 0.5 degrees.
        /// </summary>
        public int SetPoint05Support { get; set; }
        /// <summary>
        /// External ID of the controller's communication error signal, -1 for none.
        /// </summary>
        public int IndexCommErr { get; set; }
        /// <summary>
        /// When set, the error signals of indoor and outdoor units are added.
        /// </summary>
        public bool AddErrorSignals { get; set; }
        public List<MeGroup> Groups { get; set; }

        public MeController()
        {
            Description = "";
            Ip = "0.0.0.0";
            Port = 80;
            IndexCommErr = -1;
            Groups = new List<MeGroup>();
        }

        /// <summary>
        /// Copy constructor. The groups are copied too, so editing the copy leaves the source as
        /// it was.
        /// </summary>
        public MeController(MeController baseObject)
        {
            Index = baseObject.Index;
            Enabled = baseObject.Enabled;
            Description = baseObject.Description;
            Ip = baseObject.Ip;
            Port = baseObject.Port;
            TypeIndex = baseObject.TypeIndex;
            Model = baseObject.Model;
            Compatibility = baseObject.Compatibility;
            SetPoint05Support = baseObject.SetPoint05Support;
            IndexCommErr = baseObject.IndexCommErr;
            AddErrorSignals = baseObject.AddErrorSignals;
            Groups = baseObject.Groups.Select(x => new MeGroup(x)).ToList();
        }

        /// <summary>
        /// Reads a "G50Controller" element as written by ToXml.
        /// </summary>
        public MeController(XmlNode node)
            : this()
        {
            Index = XmlUtils.GetAttributeWithDefault(node, "Index", 0);
            Enabled = XmlUtils.GetAttributeWithDefault(node, "Enabled", false);
            Description = XmlUtils.GetAttributeWithDefault(node, "Description", "");
            Ip = XmlUtils.GetAttributeWithDefault(node, "Ip", Ip);
            Port = XmlUtils.GetAttributeWithDefault(node, "Port", 80);
            TypeIndex = XmlUtils.GetAttributeWithDefault(node, "Type", 0);
            Model = (ControllerModel)XmlUtils.GetAttributeWithDefault(node, "Model", 0);
            Compatibility = (CompatibilityMode)XmlUtils.GetAttributeWithDefault(node, "Compatibility", 0);
            SetPoint05Support = XmlUtils.GetAttributeWithDefault(node, "SetPoint05Support", 0);
            AddErrorSignals = XmlUtils.GetAttributeWithDefault(node, "AddErrorSignals", false);

            XmlNode groupsNode = node.SelectSingleNode("Groups");
            if (groupsNode != null)
            {
                foreach (XmlNode groupNode in groupsNode.SelectNodes("Group"))
                {
                    Groups.Add(new MeGroup(groupNode) { G50Iindex = Index });
                }
            }
        }

        internal XmlElement ToXml(XmlDocument xDoc)
        {
            XmlElement element = xDoc.CreateElement("G50Controller");
            element.SetAttribute("Index", Index.ToString());
            element.SetAttribute("Enabled", Enabled.ToString());
            element.SetAttribute("Description", Description);
            element.SetAttribute("Ip", Ip);
            element.SetAttribute("Port", Port.ToString());
            element.SetAttribute("Type", TypeIndex.ToString());
            element.SetAttribute("Model", ((int)Model).ToString());
            element.SetAttribute("Compatibility", ((int)Compatibility).ToString());
            element.SetAttribute("SetPoint05Support", SetPoint05Support.ToString());
            element.SetAttribute("AddErrorSignals", AddErrorSignals.ToString());

            XmlElement groupsElement = xDoc.CreateElement("Groups");
            foreach (MeGroup group in Groups)
            {
                groupsElement.AppendChild(group.ToXml(xDoc));
            }
            element.AppendChild(groupsElement);
            return element;
        }
    }
}
