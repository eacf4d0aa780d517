using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using QuameTix.Common_classes.Enums.Specific;

namespace QuameTix.Protocols.PRT.External
{
    //This class is here, intended for EIP generation of .l5x file.
    public class L5XGenerator
    {
        /// <summary>
        /// The Add-On Instruction the file defines (the content's target); its parameters are the
        /// signals.
        /// </summary>
        private const string INSTRUCTION_NAME = "IBOX_BAC_EIP";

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
                if (!XmlUtils.SaveXMLToFile(xmlFile, _filePath, false)) {
                    error = EipL5XError.ERROR_INVALID_FILE;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Any exception while building or saving is logged and turned into ERROR_UNKNOWN
                // instead of reaching the caller.
                SessionLog.WriteError(e);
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
            rsLogix5000Content.SetAttribute("TargetName", INSTRUCTION_NAME);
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

            //3rd node. <AddOnInstructionDefinitions ...> with the signals
            GenerateSignalsNode(ref controller);
            // The controller is attached only after its signal children have been added to it.
            rsLogix5000Content.AppendChild(controller);

            //final. Append everything to the main document.
            xmlFile.AppendChild(rsLogix5000Content);
            return true;
        }

        /// <summary>
        /// Writes the cyclic signals, inputs first, as the UDT and tag exports list them: each one a
        /// parameter of the Add-On Instruction, with the signal's name made a Logix name, its type
        /// and its direction as the parameter's usage. EnableIn and EnableOut are the parameters
        /// every Add-On Instruction has.
        /// </summary>
        private void GenerateSignalsNode(ref XmlElement controllerNode)
        {
            XmlDocument xmlFile = controllerNode.OwnerDocument;
            XmlElement definitions = xmlFile.CreateElement("AddOnInstructionDefinitions");
            definitions.SetAttribute("Use", "Context");
            XmlElement definition = xmlFile.CreateElement("AddOnInstructionDefinition");
            definition.SetAttribute("Use", "Target");
            definition.SetAttribute("Name", INSTRUCTION_NAME);
            definition.SetAttribute("Revision", "1.0");

            XmlElement parameters = xmlFile.CreateElement("Parameters");
            parameters.AppendChild(CreateParameterNode(xmlFile, "EnableIn", AbDataType.ABP_BOOL, PrtDirection.INPUT, false));
            parameters.AppendChild(CreateParameterNode(xmlFile, "EnableOut", AbDataType.ABP_BOOL, PrtDirection.OUTPUT, false));
            foreach (PrtDirection direction in new[] { PrtDirection.INPUT, PrtDirection.OUTPUT })
            {
                foreach (PrtObject signal in _externalPRT.EnabledPRTObjects.Where(x => x.IsCyclic && x.Direction == direction))
                {
                    parameters.AppendChild(CreateParameterNode(xmlFile, GetLogixName(signal.Name), signal.DataType, direction, true));
                }
            }
            definition.AppendChild(parameters);

            XmlElement routines = xmlFile.CreateElement("Routines");
            XmlElement logic = xmlFile.CreateElement("Routine");
            logic.SetAttribute("Name", "Logic");
            logic.SetAttribute("Type", "RLL");
            routines.AppendChild(logic);
            definition.AppendChild(routines);

            definitions.AppendChild(definition);
            controllerNode.AppendChild(definitions);
        }

        private XmlElement CreateParameterNode(XmlDocument xmlFile, string name, AbDataType dataType, PrtDirection direction, bool visible)
        {
            XmlElement parameter = xmlFile.CreateElement("Parameter");
            parameter.SetAttribute("Name", name);
            parameter.SetAttribute("TagType", "Base");
            parameter.SetAttribute("DataType", GetDatatypeDescriptionString(dataType));
            parameter.SetAttribute("Usage", direction == PrtDirection.INPUT ? "Input" : "Output");
            parameter.SetAttribute("Radix", dataType == AbDataType.ABP_FLOAT ? "Float" : "Decimal");
            parameter.SetAttribute("Required", "false");
            parameter.SetAttribute("Visible", visible ? "true" : "false");
            parameter.SetAttribute("ExternalAccess", visible && direction == PrtDirection.INPUT ? "Read/Write" : "Read Only");
            return parameter;
        }

        /// <summary>
        /// A Logix name holds letters, digits and single underscores, does not start with a digit
        /// and has at most 40 characters. For example, "Pump On" gives "Pump_On".
        /// </summary>
        private static string GetLogixName(string name)
        {
            string logixName = Regex.Replace(name, "[^A-Za-z0-9]+", "_").Trim('_');
            if (logixName == "" || char.IsDigit(logixName[0]))
            {
                logixName = "_" + logixName;
            }
            return logixName.Length > 40 ? logixName.Substring(0, 40).TrimEnd('_') : logixName;
        }

        /// <summary>
        /// The Logix type of the types the UDT and tag exports map; everything else becomes an
        /// empty string.
        /// </summary>
        private static string GetDatatypeDescriptionString(AbDataType dataType)
        {
            switch (dataType)
            {
                case AbDataType.ABP_UINT16:
                    return "INT";
                case AbDataType.ABP_FLOAT:
                    return "REAL";
                case AbDataType.ABP_BOOL:
                case AbDataType.ABP_BIT1:
                    return "BOOL";
                default:
                    return "";
            }
        }
    }
}
