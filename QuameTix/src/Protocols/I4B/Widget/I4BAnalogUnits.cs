using QuameTix.JalvirixUtils;
using System.Xml;

namespace QuameTix.Protocols.I4B.Widget
{
    /// <summary>
    /// I4B Analog Units support class
    /// </summary>
    public class I4BAnalogUnits
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets the full description intended for binding.
        /// </summary>
        /// <value>
        /// The full description.
        /// </value>
        public string FullDescription
        {
            // Shows the description with the unit index, for example "Celsius (3)".
            get
            {
                return Description + " (" + UnitIndex + ")";
            }
        }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the index of the unit.
        /// </summary>
        /// <value>
        /// The index of the unit.
        /// </value>
        public int UnitIndex { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        public string Category { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="I4BAnalogUnits" /> class.
        /// </summary>
        public I4BAnalogUnits()
        {
            Category = "Other";
            Code = "";
            Description = "no-units";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="I4BAnalogUnits" /> class.
        /// </summary>
        /// <param name="baseObject">The base object.</param>
        public I4BAnalogUnits(I4BAnalogUnits baseObject)
        {
            // UnitIndex is carried over here, unlike the XML constructor and ToXML, which leave it
            // out.
            CopyFrom(baseObject);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="I4BAnalogUnits" /> class from an XmlNode.
        /// </summary>
        /// <param name="xmlNode">The XML node.</param>
        public I4BAnalogUnits(XmlNode xmlNode)
        {
            // A null node gives the same defaults as the parameterless constructor.
            if (xmlNode != null)
            {
                Category = XmlUtils.GetAttributeWithDefault(xmlNode, "Category", "Other");
                Code = XmlUtils.GetAttributeWithDefault(xmlNode, "Code", "");
                Description = XmlUtils.GetAttributeWithDefault(xmlNode, "Description", "no-units");
            }
            else
            {
                Category = "Other";
                Code = "";
                Description = "no-units";
            }
        }

        /// <summary>
        /// Copies from a base <see cref="I4BAnalogUnits"/> object.
        /// </summary>
        /// <param name="baseObject">The base object.</param>
        public void CopyFrom(I4BAnalogUnits baseObject)
        {
            Description = baseObject.Description;
            Code = baseObject.Code;
            UnitIndex = baseObject.UnitIndex;
            Category = baseObject.Category;
        }

        /// <summary>
        /// Converts the units into XmlNode.
        /// </summary>
        /// <param name="xDoc">The x document.</param>
        /// <returns></returns>
        internal XmlNode ToXML(XmlDocument xDoc)
        {
            // UnitIndex is not written, so it must be assigned again after loading.
            XmlElement xmlUnitIndex = xDoc.CreateElement("Units");
            xmlUnitIndex.SetAttribute("Category", this.Category.ToString());
            xmlUnitIndex.SetAttribute("Code", this.Code.ToString());
            xmlUnitIndex.SetAttribute("Description", this.Description.ToString());

            return xmlUnitIndex;
        }
    }
}
