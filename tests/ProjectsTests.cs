// Tests of the project types.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QuameTix.Projects;
using Xunit;

namespace QuameTix.Tests
{
    public class ProjectsTests
    {
        private static void SetIboxSettings(IntesisProject project)
        {
            project.ConfigIP = "10.0.0.5";
            project.ConfigNetMask = "255.0.0.0";
            project.ConfigGateway = "10.0.0.1";
            project.ConfigDns = "";
            project.ConfigDns2 = "";
            project.ConfigPwd = "admin";
            project.ConfigName = "Test";
            project.HeaderDescription = "Test";
            project.HeaderCompVersion = new Version(1, 0, 0, 0);
            project.UsbConfig = new UsbConfig();
            project.TimeConfig = new TimeConfiguration();
            project.SecurityConfig = new SecurityConfig();
            project.CertificatesConfig = new CertUpdateConfig();
        }

        private static XblNode FindChild(XblNode node, uint tag)
        {
            return node.Items.OfType<XblNode>().FirstOrDefault(x => x.tagId == tag);
        }

        [Fact]
        public void BacnetRouter_CreatedAsTheParserDoes_WritesItsIboxSettingsIntoTheXbl()
        {
            var project = new JalvirixProjectBacNetRouter(Internal_Protocol.BACNETROUTER, External_Protocol.DUMMY, false);
            SetIboxSettings(project);

            byte[] xbl = JalvirixXBL.GenerateXBLFile(project, null);

            Assert.NotNull(xbl);
            List<XblElement> elements = XBLParser.ExtractXBLInformation(xbl);
            var ibox = (XblNode)elements[1];
            Assert.Equal(new byte[] { 10, 0, 0, 5 }, FindChild(ibox, 1).rawContent);
            // The router has no time zone support, so neither time node is written.
            Assert.Null(FindChild(ibox, 12));
            Assert.Null(FindChild(ibox, 13));
        }

        [Fact]
        public void I4bProject_WritesTheChosenTimeZoneAndNtpSettings()
        {
            var project = new JalvirixProjectI4bBacnet(Internal_Protocol.STCLOUD, External_Protocol.BACNET, false);
            SetIboxSettings(project);
            project.TimeConfig.Enabled = true;
            project.TimeConfig.NtpAddress = "ntp.local";
            project.TimeConfig.NtpUpdateTime = 300;
            project.TimeConfig.TimeZoneIndex = TimeConfiguration.UtcIndex + 1;

            List<XblElement> elements = XBLParser.ExtractXBLInformation(JalvirixXBL.GenerateXBLFile(project, null));
            var ibox = (XblNode)elements[1];

            XblNode zone = FindChild(FindChild(ibox, 12), 1);
            Assert.Equal("<+0100>-01:00", Encoding.UTF8.GetString(zone.rawContent).TrimEnd('\0'));
            XblNode ntp = FindChild(ibox, 13);
            Assert.Equal(new byte[] { 1 }, FindChild(ntp, 1).rawContent);
            Assert.Equal("ntp.local", Encoding.UTF8.GetString(FindChild(ntp, 2).rawContent).TrimEnd('\0'));
            Assert.Equal(new byte[] { 0x01, 0x2C }, FindChild(ntp, 3).rawContent);
        }

        [Fact]
        public void BacnetKnx_NewRowIsInactive_SoTheProjectHasNoSignalsUntilItIsEnabled()
        {
            var project = new JalvirixProjectBacNetKnx(Internal_Protocol.BACNET, External_Protocol.KNX, false);
            project.CreateNewRow();
            int firstError = -1;

            Assert.False(project.CheckProject(ref firstError, false, out ErrorCheckProject error, out _, out _, out _));
            Assert.Equal(ErrorCheckProject.NO_SIGNALS, error);

            project.mInternal.BacObjects[0].Active = true;
            project.CheckProject(ref firstError, false, out error, out _, out _, out _);
            Assert.NotEqual(ErrorCheckProject.NO_SIGNALS, error);
        }

        [Fact]
        public void MbsDali_TwoChannelLicence_IsTheOneEveryDaliGatewayReports()
        {
            var project = new JalvirixProjectMbsDali(Internal_Protocol.MBS, External_Protocol.DALI, false);

            // 128 is the two-channel licence of every DALI project; 39 is an application id.
            project.UpdateProjectLicense("128");
            Assert.Equal(10000, project.GetMaxSignals());

            project.UpdateProjectLicense("39");
            Assert.Equal(-1, project.GetMaxSignals());
        }

        [Fact]
        public void TimeConfiguration_IndexOutsideTheList_FallsBackToUtc()
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml("<TimeConfiguration Enabled=\"True\" TimeZoneIndex=\"500\" NtpUpdateTime=\"15\" />");

            var config = new TimeConfiguration(doc.DocumentElement);

            Assert.True(config.Enabled);
            Assert.Equal(15u, config.NtpUpdateTime);
            Assert.Equal(TimeConfiguration.UtcIndex, config.TimeZoneIndex);
        }

        [Fact]
        public void CertUpdateConfig_IntervalOutsideTheFormBounds_IsBroughtToTheNearestBound()
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml("<CertUpdateConfig CAUpdateDisabled=\"False\" CAUpdateInterval=\"300\" />");

            Assert.Equal(CertUpdateConfig.MAX_INTERVAL, new CertUpdateConfig(doc.DocumentElement).CAUpdateInterval);
        }

        [Fact]
        public void SamsungProject_AdvancedMeterSettings_AreReadBackAsSaved()
        {
            IntesisProject project = ProjectJobs.FromTemplate("SM_ACN_MBS MBS-SM", PlatformGw.KTS);
            var advanced = ((QuameTix.Protocols.SM.ExternalSM)ProjectJobs.Member(project, "mExternal")).ConsumptionFunc.AdvancedConfig;
            advanced.ToutRx = 2500;
            advanced.TimeSlaveChg = 300;

            var parsed = ((QuameTix.Protocols.SM.ExternalSM)ProjectJobs.Member(ProjectJobs.SaveAndParse(project), "mExternal")).ConsumptionFunc.AdvancedConfig;

            Assert.Equal(new[] { 2500, 300 }, new[] { parsed.ToutRx, parsed.TimeSlaveChg });
        }
    }
}
