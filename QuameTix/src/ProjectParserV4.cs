using System;
using System.Collections.Generic;
using QuameTix.JalvirixUtils;
using QuameTix.Projects;

namespace QuameTix
{
    /// <summary>
    /// Builds a project from a project of the version 4 tool (a folder with Project.ini, the
    /// external protocol's ini file and the signals file, read by JalvirixV4.LoadV4ProjectFromPath):
    /// the project type of its protocol pair, the header and settings a new project has, the
    /// gateway's name and IP settings, the internal and the external signals, and the
    /// conversions the external side uses.
    /// </summary>
    public class ProjectParserV4
    {
        public IntesisProject mProject { get; private set; }

        public bool InitializeProjectV4(V4Project v4Proj, out ProjectErrorV4 error, bool initializeForm = true)
        {
            mProject = null;
            if (v4Proj == null || !JalvirixV4.IsV6Supported(v4Proj))
            {
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                return false;
            }

            string intName;
            string extName;
            GetProtocolNames(v4Proj, out intName, out extName);

            ProjectError projectError;
            ProjectParser parser = new ProjectParser();
            IntesisProject project = parser.InitializeDefaultproject(intName, extName, out projectError, PlatformGw.NONE, initializeForm);
            if (project == null || !parser.InitializeHeaderAndSettings(project, v4Proj.ProjectName, out projectError))
            {
                error = ProjectErrorV4.PARSE_INT_PROTOCOL;
                return false;
            }

            project.ConfigName = JalvirixV4.GetGWName(v4Proj);
            project.ConfigIP = JalvirixV4.GetConfigIP(v4Proj);
            project.ConfigNetMask = JalvirixV4.GetConfigNetMask(v4Proj);
            project.ConfigGateway = JalvirixV4.GetConfigGateway(v4Proj);

            // The internal protocol's settings are a section of the external protocol's ini file
            // (Project.ini only names the external protocol).
            if (!project.ParseInternalProtocolFromV4(v4Proj.ExternalINIFile, v4Proj.SignalsFile, v4Proj.ExtV4Protocol, out error))
            {
                return false;
            }

            List<ConversionV4> conversions;
            if (!project.ParseExternalProtocolFromV4(v4Proj.ExternalINIFile, v4Proj.SignalsFile, v4Proj.ExtV4Protocol, out conversions, out error))
            {
                return false;
            }

            if (!project.CreateAndAssignV4Conversions(conversions ?? new List<ConversionV4>()))
            {
                error = ProjectErrorV4.PARSE_EXT_PROTOCOL;
                return false;
            }

            if (!project.CheckPropertiesV4())
            {
                error = ProjectErrorV4.ERR_BAD_SIGNALS_VALUES;
                return false;
            }

            mProject = project;
            error = ProjectErrorV4.OK;
            return true;
        }

        /// <summary>
        /// The version 6 names of the pair. An EIB project towards ASCII became an ASCII to KNX
        /// project, so its sides are swapped (see JalvirixV4.IsV6Supported).
        /// </summary>
        internal static void GetProtocolNames(V4Project v4Proj, out string intName, out string extName)
        {
            if (v4Proj.IntV4Protocol == "EIB" && v4Proj.ExtV4Protocol == "ASCII" && v4Proj.ExtV6Protocol == External_Protocol.NOT_DEFINED)
            {
                intName = ProtocolUtils.GetProtocolName(Internal_Protocol.ASCII);
                extName = ProtocolUtils.GetProtocolName(External_Protocol.KNX);
                return;
            }
            intName = ProtocolUtils.GetProtocolName(v4Proj.IntV6Protocol);
            extName = ProtocolUtils.GetProtocolName(v4Proj.ExtV6Protocol);
        }
    }
}
