/*
 * Holds one DALI scene's index, level, port and colour settings and converts it to and from a
 * "Scene" XML element whose values are all attributes. The parameterless constructor and the XML
 * reader use different colour defaults: an empty RGB string and a temperature of 0, against
 * "87FF00" and 3000 on read.
 */
using System.Xml;

namespace QuameTix.Protocols.DALI
{
    /// <summary>
    /// Object used for store a DALI scene.
    /// </summary>
    public class DaliScene
    {
        public int Index { get; set; }
        public int PercentValue { get; set; }
        public DaliPortType Port { get; set; }
        public bool UsedInDayLight { get; set; }
        public string ColorRGB { get; set; }
        public int ColorWhite { get; set; }
        public int ColorTemp { get; set; }
        public bool OnlyLevel { get; set; }

        /// <summary>
        /// Copy the properties from other Scene.
        /// </summary>
        /// <param name="baseObject">Object to copy.</param>
        public DaliScene(DaliScene baseObject)
        {
            PercentValue = baseObject.PercentValue;
            Port = baseObject.Port;
            Index = baseObject.Index;
            UsedInDayLight = baseObject.UsedInDayLight;
            ColorRGB = baseObject.ColorRGB;
            ColorTemp = baseObject.ColorTemp;
            ColorWhite = baseObject.ColorWhite;
            OnlyLevel = baseObject.OnlyLevel;
        }

        /// <summary>
        /// ColorRGB starts empty here, unlike the XML reader's default.
        /// </summary>
        public DaliScene()
        {
            PercentValue = 0;
            Port = DaliPortType.A;
            Index = 0;
            UsedInDayLight = false;
            ColorRGB = "";
            ColorTemp = 0;
            ColorWhite = 0;
            OnlyLevel = false;
        }

        public DaliScene(XmlNode node)
        {
            // SceneIndex and Percent are required. A missing attribute makes Attributes[...] null
            // and .Value throws.
            Index = System.Convert.ToInt32(node.Attributes["SceneIndex"].Value);
            PercentValue = System.Convert.ToInt32(node.Attributes["Percent"].Value);
            // The remaining attributes are optional and fall back to port 0, RGB "87FF00",
            // temperature 3000, white 0 and OnlyLevel false. UsedInDayLight is not read, so it is
            // false after loading.
            Port = (DaliPortType)System.Convert.ToInt32(XmlUtils.GetAttributeWithDefault(node, "Port", "0"));
            ColorRGB = XmlUtils.GetAttributeWithDefault(node, "ColorRGB", "87FF00");
            ColorTemp = System.Convert.ToInt32(XmlUtils.GetAttributeWithDefault(node, "ColorTemp", 3000));
            ColorWhite = System.Convert.ToInt32(XmlUtils.GetAttributeWithDefault(node, "ColorWhite", 0));
            OnlyLevel = XmlUtils.GetAttributeWithDefault(node, "OnlyLevel", false);
        }

        /// <summary>
        /// Writes every property except UsedInDayLight. The port is written as its integer value
        /// and OnlyLevel as "True"/"False", which the reader's own fields read back.
        /// </summary>
        public XmlElement ToXML(XmlDocument xDoc)
        {
            XmlElement result = xDoc.CreateElement("Scene");
            result.SetAttribute("SceneIndex", Index.ToString());
            result.SetAttribute("Percent", PercentValue.ToString());
            result.SetAttribute("Port", ((int)Port).ToString());
            result.SetAttribute("ColorRGB", ColorRGB);
            result.SetAttribute("ColorTemp", ColorTemp.ToString());
            result.SetAttribute("ColorWhite", ColorWhite.ToString());
            result.SetAttribute("OnlyLevel", OnlyLevel.ToString());

            return result;
        }
    }
}
