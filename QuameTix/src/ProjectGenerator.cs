/*
 * Loads a project from a path in the argument array and saves its configuration as XML under a
 * name ending in the OEM project extension. Paths come from positions 2 and 4 and are read without
 * checks. SaveProject returns 0 on success, 3 when the configuration cannot be built and 2 when
 * the file cannot be written.
 */
using QuameTix.Projects;
using System.IO;

namespace QuameTix
{
    public class ProjectGenerator
    {
        #region Properties

        public string InputPath { get; set; }
        public string OutputPath { get; set; }
        public string FileName { get; set; }

        #endregion Properties


        #region Constructors

        public ProjectGenerator(object[] args)
        {
            InitializeProperties(args);
        }

        #endregion Constructors


        #region Methods

        private void InitializeProperties(object[] args)
        {
            InputPath = args[2].ToString();
            // Example: "out" with an extension value of prj gives OutputPath "out.prj"; FileName
            // keeps only the last path part.
            OutputPath = args[4].ToString() + "." + JalvirixOem.ProjectExtension;
            FileName = Path.GetFileName(OutputPath);
        }

        internal int SaveProject()
        {
            // Initialize Project
            ProjectParser project = new ProjectParser();
            // A failed load only sets the process exit code to 1; saving still goes ahead with
            // whatever Project holds.
            if (!project.InitializeProject(InputPath, out _, false, PlatformGw.NONE))
            {
                System.Environment.ExitCode = 1;
            }

            // Save project
            System.Xml.XmlDocument outputXml = new System.Xml.XmlDocument();
            // Both column lists are replaced with empty ones before saving.
            project.Project.InternalColumns = new System.Collections.Generic.List<XmlColumn>();
            project.Project.ExternalColumns = new System.Collections.Generic.List<XmlColumn>();
            if (project.Project.SaveConfiguration(FileName, ref outputXml))
            {
                if (!XmlUtils.SaveXMLToFile(outputXml, OutputPath, false))
                {
                    return 2;
                }
            }
            else
            {
                return 3;
            }

            return 0;
        }

        #endregion Methods
    }
}
