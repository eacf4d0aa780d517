/*
 * Builds a GSDML device-description XML document in memory and writes it to the path given to the
 * constructor. GenerateGSDFile adds the XML declaration, then the ISO15745Profile root, which is
 * assembled from the header and body builders. Those builders create their elements with no
 * namespace URI, so InNamespace rebuilds each subtree under the profile namespace before it is
 * attached to the root. Every value written is a string constant in this class, so nothing about
 * the device comes from the caller.
 */
using QuameTix.Protocols.PRT.External;
using System.Xml;

namespace QuameTix.Protocols.PRT
{
    /// <summary>
    /// Handles creatin of GSD file.
    /// </summary>
    class GsdCreator
    {
        /// <summary>
        /// Target path handed to XmlUtils.SaveXMLToFile; only null is rejected before writing.
        /// </summary>
        string _filePath;

        public GsdCreator(string filePath)
        {
            _filePath = filePath;
        }

        /// <summary>
        /// Builds the whole document first and writes it with a single save call. A null path
        /// returns false with MISSING_PARAMS and writes nothing. Any other path returns true with
        /// NO_ERROR once SaveXMLToFile returns.
        /// </summary>
        public bool GenerateGSDFile(out GsdError error)
        {
            if (_filePath == null)
            {
                error = GsdError.MISSING_PARAMS;
                return false;
            }

            XmlDocument xmlFile = new XmlDocument();

            // The declaration is created with one encoding and then overwritten, so the
            // declaration that gets written reads UTF-8.
            XmlDeclaration xDec = xmlFile.CreateXmlDeclaration("1.0", "ISO-8859-1", null);
            xDec.Encoding = "UTF-8";

            xmlFile.AppendChild(xDec);

            // The declaration must be appended before the root element, because XmlDocument throws
            // if an XML declaration is not the first node.
            xmlFile.AppendChild(CreateISO15745Profile(xmlFile));

            XmlUtils.SaveXMLToFile(xmlFile, _filePath, false);

            error = GsdError.NO_ERROR;
            return true;
        }


        /// <summary>
        /// The root is created in the GSDML profile namespace. schemaLocation pairs that namespace
        /// URI with a relative path to its schema file.
        /// </summary>
        private XmlNode CreateISO15745Profile(XmlDocument xmlFile)
        {
            string profileNameSpace = "http://www.profibus.com/GSDML/2003/11/DeviceProfile";
            // The child elements are created with no namespace URI and are moved into this
            // namespace before being appended.
            var IsoRoot = xmlFile.CreateElement("ISO15745Profile", profileNameSpace);
            IsoRoot.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            IsoRoot.SetAttribute("xsi:schemaLocation", "http://www.profibus.com/GSDML/2003/11/DeviceProfile ..\\xsd\\GSDML-DeviceProfile-V2.32.xsd");
            
            IsoRoot.AppendChild(InNamespace(xmlFile, CreateProfileHeader(xmlFile), profileNameSpace));
            IsoRoot.AppendChild(InNamespace(xmlFile, CreateProfileBody(xmlFile), profileNameSpace));

            return IsoRoot;
        }

        /// <summary>
        /// Returns non-element nodes, and elements that already have a namespace URI, unchanged.
        /// Otherwise it creates a same-named element in ns, copies each attribute by name and
        /// value, and moves the children across recursively. The original element ends up empty and
        /// is discarded.
        /// </summary>
        private static XmlNode InNamespace(XmlDocument xmlFile, XmlNode node, string ns)
        {
            var element = node as XmlElement;
            if (element == null || element.NamespaceURI.Length != 0)
                return node;
            var moved = xmlFile.CreateElement(element.LocalName, ns);
            foreach (XmlAttribute attribute in element.Attributes)
                moved.SetAttribute(attribute.Name, attribute.Value);
            // RemoveChild shortens the child list on each pass, so the loop ends once every child
            // has moved. Taking FirstChild each time keeps the document order.
            while (element.HasChildNodes)
                moved.AppendChild(InNamespace(xmlFile, element.RemoveChild(element.FirstChild), ns));
            return moved;
        }
        /// <summary>
        /// Each identification entry is a text-only element built by SetNodeInnerText. The
        /// ISO15745Reference block is appended last.
        /// </summary>
        private XmlNode CreateProfileHeader(XmlDocument xmlFile)
        {
            var profileheader = xmlFile.CreateElement("ProfileHeader");
            profileheader.AppendChild(XmlUtils.SetNodeInnerText(xmlFile, "ProfileIdentification", "PROFINET Device Profile"));
            profileheader.AppendChild(XmlUtils.SetNodeInnerText(xmlFile, "ProfileRevision", "1.00"));
            profileheader.AppendChild(XmlUtils.SetNodeInnerText(xmlFile, "ProfileName", "Device Profile for PROFINET Devices"));
            profileheader.AppendChild(XmlUtils.SetNodeInnerText(xmlFile, "ProfileSource", "PROFIBUS Nutzerorganisation e. V. (PNO)"));
            profileheader.AppendChild(XmlUtils.SetNodeInnerText(xmlFile, "ProfileClassID", "Device"));

            profileheader.AppendChild(CreateISO15745Reference(xmlFile));
            return profileheader;
        }

        private XmlNode CreateISO15745Reference(XmlDocument xmlFile)
        {
            var isoReference = xmlFile.CreateElement("ISO15745Reference");
            isoReference.AppendChild(XmlUtils.SetNodeInnerText(xmlFile, "ISO15745Part", "4"));
            isoReference.AppendChild(XmlUtils.SetNodeInnerText(xmlFile, "ISO15745Edition", "1"));
            isoReference.AppendChild(XmlUtils.SetNodeInnerText(xmlFile, "ProfileTechnology", "GSDML"));
            return isoReference;
        }

        /// <summary>
        /// The body lists DeviceIdentity before DeviceFunction.
        /// </summary>
        private XmlNode CreateProfileBody(XmlDocument xmlFile)
        {
            var body = xmlFile.CreateElement("ProfileBody");
            body.AppendChild(CreateDeviceEntity(xmlFile));
            body.AppendChild(CreateDeviceFunction(xmlFile));
            return body;
        }

        /// <summary>
        /// DeviceIdentity carries constant ID attributes, an InfoText that refers to a text ID, and
        /// a VendorName element.
        /// </summary>
        private XmlNode CreateDeviceEntity(XmlDocument xmlFile)
        {
            //VND, DID
            var entity = xmlFile.CreateElement("DeviceIdentity");
            entity.SetAttribute("VendorID", "0x010C");
            entity.SetAttribute("DeviceID", "0x001D");

            var infotext = xmlFile.CreateElement("InfoText");
            infotext.SetAttribute("TextId", "T_ID_DEV_DESCRIPTION");
            entity.AppendChild(infotext);

            var vendorname = xmlFile.CreateElement("VendorName");
            vendorname.SetAttribute("Value", "HMS Industrial Networks");
            entity.AppendChild(vendorname);
            return entity;
        }

        /// <summary>
        /// DeviceFunction holds a single Family element whose two attributes are constant strings.
        /// </summary>
        private XmlNode CreateDeviceFunction(XmlDocument xmlFile)
        {
            var deviceFunction = xmlFile.CreateElement("DeviceFunction");
            var family = xmlFile.CreateElement("Family");
            family.SetAttribute("MainFamily", "General");
            family.SetAttribute("ProductFamily", "Evvedex CompactCom 40 PIR");
            deviceFunction.AppendChild(family);
            return deviceFunction;
        }
    }
}
