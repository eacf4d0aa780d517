/*
 * Pairs a units index with its description text, loads it from a Units element's Value attribute
 * and writes both back as attributes. An index of 255 read from XML is stored as -1, which
 * GetFullString shows as a bare dash.
 */
using System;
using System.Linq;
using System.Xml;

namespace QuameTix.Protocols.BAC
{
    public class BACUnits
    {
        public int Index { get; set; }
        public string Description { get; set; }

        public BACUnits(BACUnits baseObject)
        {
            this.Description = baseObject.Description;
            this.Index = baseObject.Index;
        }

        public BACUnits()
        {
        }

        public BACUnits(XmlNode unitsNode)
        {
            // A null node leaves Index at 0 and Description null. The Value attribute must exist,
            // or the indexer yields null and reading Value throws.
            if (unitsNode != null)
            {
                this.Index = Convert.ToInt32(unitsNode.Attributes["Value"].Value);
                // After this mapping ToXml writes -1, not 255, so a re-saved file carries -1.
                if (Index == 255)
                    Index = -1;

                this.Description = JalvirixBACnet.GetUnitsDescriptionFromIndex(this.Index);
            }
        }

        internal XmlElement ToXml(XmlDocument xDoc)
        {
            XmlElement xNode = xDoc.CreateElement("Units");
            xNode.SetAttribute("Value", this.Index.ToString());
            xNode.SetAttribute("Description", this.Description);
            return xNode;
        }

        internal string GetFullString()
        {
            if (this.Index == -1)
                return "-";
            // For example, Index 62 with description D gives "D (62)".
            return this.Description + " (" + this.Index.ToString() + ")";
        }
    }
}
