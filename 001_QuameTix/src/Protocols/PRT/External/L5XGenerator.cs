using System;
using System.Xml;
using QuameTix.Common_classes.Enums.Specific;

namespace QuameTix.Protocols.PRT.External
{
    //This class is here, intended for EIP generation of .l5x file.
    public class L5XGenerator
    {
        private string _filePath;
        private readonly ExternalPrt _externalPRT;

        public L5XGenerator(ExternalPrt protocol)
        {
            _externalPRT = protocol;
        }

        /// <summary>
        /// Returns true only when the file was written, and then error is NO_ERROR; every path
        /// assigns error before returning.
        /// </summary>
        public bool GenerateFile(string filePath, out EipL5XError error)
        {
            _filePath = filePath;
            var xmlFile = new XmlDocument();
            try {
                // A null path is rejected before any XML is built, so nothing is written and the
                // caller gets ERROR_INVALID_FILE.
                if (_filePath == null)
                {
                    error = EipL5XError.ERROR_INVALID_FILE;
                    return false;
                }

                GenerateNodes(ref xmlFile);

                // A failed save is reported as ERROR_INVALID_FILE, kept apart from ERROR_UNKNOWN,
                // which is used only for exceptions.
                if (!NorleVia.SaveXMLToFile(xmlFile, _filePath, false)) {
                    error = EipL5XError.ERROR_INVALID_FILE;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Any exception while building or saving is logged and turned into ERROR_UNKNOWN
                // instead of reaching the caller.
                DrabeTix.WriteError(e);
                error = EipL5XError.ERROR_UNKNOWN;
                return false;
            }

            error = EipL5XError.NO_ERROR;
            return true;
        }

        private bool GenerateNodes(ref XmlDocument xmlFile)
        {
            //Declaration of the XML file
            var xmlDeclaration = xmlFile.CreateXmlDeclaration("1.0", "UTF-8", "yes");
            xmlDeclaration.Encoding = "UTF-8";
            // The declaration has to be appended before the root element, because XmlDocument
            // accepts it only as the first node.
            xmlFile.AppendChild(xmlDeclaration);

            //1st node for the L5X file; <RSLogix5000Content ...>
            var rsLogix5000Content = xmlFile.CreateElement("RSLogix5000Content");
            rsLogix5000Content.SetAttribute("SchemaRevision", "1.0");
            rsLogix5000Content.SetAttribute("SoftwareRevision", "20.03");
            rsLogix5000Content.SetAttribute("TargetName", "");
            // This marks the export as an Add-On Instruction definition rather than a full
            // controller project.
            rsLogix5000Content.SetAttribute("TargetType", "AddOnInstructionDefinition");
            rsLogix5000Content.SetAttribute("TargetRevision", "2.0");
            rsLogix5000Content.SetAttribute("TargetLastEdited", "2020-02-29T14:31:04.476Z");
            rsLogix5000Content.SetAttribute("ContainsContext", "true");
            rsLogix5000Content.SetAttribute("Owner", "Engineer, Engineer");
            rsLogix5000Content.SetAttribute("ExportDate", "Sun Mar 01 08:43:59 2020");
            rsLogix5000Content.SetAttribute("ExportOptions", "References DecoratedData Context Dependencies ForceProtectedEncoding AllProjDocTrans");

            //2nd node. <Controller ...>
            var controller = xmlFile.CreateElement("Controller");
            controller.SetAttribute("Use", "Context");
            controller.SetAttribute("Name", "IBOX");

            //3rd node. <Signals ...>
            GenerateSignalsNode(ref controller);
            // The controller is attached only after its signal children have been added to it.
            rsLogix5000Content.AppendChild(controller);

            //final. Append everything to the main document.
            xmlFile.AppendChild(rsLogix5000Content);
            return true;
        }

        private void GenerateSignalsNode(ref XmlElement controllerNode)
        {
        }
    }
}
