using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix
{
    /// <summary>
    /// A project template of the templates folder as the new-project wizards list it: what the
    /// Project element of its file says about it (the attributes IntesisProject.SaveConfiguration
    /// writes: ProjectName, ProjectDescription, DeviceOrderCode, InternalProtocol,
    /// ExternalProtocol and the comma-separated OEMCode list).
    /// </summary>
    public class TemplateProject
    {
        public string FilePath { get; private set; }
        public string TemplateName { get; private set; }
        public string Description { get; private set; }
        public string OrderCode { get; private set; }
        public string InternalProtocol { get; private set; }
        public string ExternalProtocol { get; private set; }
        public List<int> OemCodes { get; private set; }

        /// <summary>
        /// Throws when project is null (the file has no Project element) or an OEM code is not a
        /// number.
        /// </summary>
        public TemplateProject(XmlNode project, string fileName)
        {
            if (project == null)
            {
                throw new ArgumentNullException(nameof(project), "No Project element in " + fileName);
            }
            FilePath = fileName;
            TemplateName = GetAttribute(project, "ProjectName");
            if (TemplateName == "")
            {
                TemplateName = Path.GetFileNameWithoutExtension(fileName);
            }
            Description = GetAttribute(project, "ProjectDescription");
            OrderCode = GetAttribute(project, "DeviceOrderCode");
            InternalProtocol = GetAttribute(project, "InternalProtocol");
            ExternalProtocol = GetAttribute(project, "ExternalProtocol");
            OemCodes = new List<int>();
            foreach (string code in GetAttribute(project, "OEMCode").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                OemCodes.Add(Convert.ToInt32(code.Trim()));
            }
        }

        public bool OemCodeSupported(OemCode code)
        {
            return OemCodes.Contains((int)code);
        }

        /// <summary>
        /// The grid row of the template: name, internal protocol, external protocol, description
        /// and order code, in the column order of the wizards' grids.
        /// </summary>
        public DataGridViewRow GetTemplateRow()
        {
            DataGridViewRow row = new DataGridViewRow();
            foreach (string value in new[] { TemplateName, InternalProtocol, ExternalProtocol, Description, OrderCode })
            {
                row.Cells.Add(new DataGridViewTextBoxCell() { Value = value });
            }
            return row;
        }

        private static string GetAttribute(XmlNode node, string name)
        {
            XmlAttribute attribute = node.Attributes?[name];
            return attribute == null ? "" : attribute.Value;
        }
    }
}
