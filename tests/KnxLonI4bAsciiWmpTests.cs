// Tests of the KNX, LON, I4B (cloud), ASCII and WMP protocols.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Protocols.ASCII;
using QuameTix.Protocols.ASCII.Internal;
using QuameTix.Protocols.I4B;
using QuameTix.Protocols.I4B.Internal;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.KNX.External;
using QuameTix.Protocols.KNX.Internal;
using QuameTix.Protocols.LON;
using QuameTix.Protocols.LON.External;
using QuameTix.Projects;
using QuameTix.Protocols.WMP;
using Xunit;

namespace QuameTix.Tests
{
    /// <summary>
    /// Each test builds its own protocol objects, project files or forms and checks one behaviour
    /// through the public members, or through reflection where a member is private. Files go under
    /// the temp folder with GUID names, so repeated or parallel runs never reuse a path.
    /// </summary>
    public class KnxLonI4bAsciiWmpTests
    {
        /// <summary>
        /// Parses the text into a fresh XmlDocument and returns its root element. Malformed text
        /// makes LoadXml throw XmlException, which fails the calling test.
        /// </summary>
        private static XmlNode Xml(string text)
        {
            var doc = new XmlDocument();
            doc.LoadXml(text);
            return doc.DocumentElement;
        }

        /// <summary>
        /// Returns the first item of the node whose tagId matches. First throws when no item has
        /// the tag, so a missing tag fails the test rather than returning null. The cast assumes
        /// the matching item is itself a node.
        /// </summary>
        private static XblNode Child(XblNode node, uint tag)
        {
            return (XblNode)node.Items.First(x => x.tagId == tag);
        }

        // ---- KNX ----

        [Fact]
        public void KnxObject_ReadFromXml_TakesAddressesAndDatapoint()
        {
            // The sending address carries both the 1/2/3 text and its number, while the listening
            // address carries 2564 with text 1/2/4, so the asserts show which form each list is
            // read from.
            XmlNode node = Xml("<KNXObject ID=\"0\"><Description>Light</Description><Active>True</Active><AllowedValues></AllowedValues>" +
                "<DPT Value=\"257\" /><SendingAddress Value=\"1/2/3\" String=\"1/2/3\" /><ListeningAddresses><Address Value=\"2564\" String=\"1/2/4\" /></ListeningAddresses>" +
                "<Flags U=\"False\" T=\"True\" Ri=\"False\" W=\"True\" R=\"False\" /><Priority>1</Priority><UpdateGA>0</UpdateGA><IdxExternal>0</IdxExternal><IdxConfig>0</IdxConfig>" +
                "<IdxOperations></IdxOperations><IdxFilters></IdxFilters></KNXObject>");

            var knxObject = new KnxComObject(node);

            // 1/2/3 in three-level form is (1 << 11) | (2 << 8) | 3 = 2048 + 512 + 3 = 2563.
            Assert.Equal(2563, knxObject.SendingGA.Address);
            Assert.Equal("1/2/4", knxObject.ListeningGAList.Single().AddressString);
            // The datapoint read from the DPT Value attribute converts back to the text the grid
            // shows.
            Assert.Equal("1.001: switch", JalvirixKnx.ConvertDPTValueToString(knxObject.Dpt));
        }

        [Fact]
        public void InternalKnx_XblNode_ListsEachAddressOnceAndLinksEveryUse()
        {
            // 4353 is 0x1101, the same physical address the KNX project tests set before the form
            // overwrites it.
            var knx = new InternalKnx(false) { PhysicalAddress = 4353, Key1 = "0000", Key2 = "0000", Key3 = "0000" };
            // Object 0 sends to 1/2/4 and listens to nothing; object 1 sends to 1/2/3 and also
            // listens to 1/2/4, so 1/2/4 is used twice.
            knx.CreateKNXObject(0, 0, "1.001: switch", "On/off", false, true, false, true, false, true, 1, 0, "1/2/4", "", false, false);
            knx.CreateKNXObject(1, 1, "1.001: switch", "Status", true, false, false, true, false, true, 1, 0, "1/2/3", "1/2/4", false, false);
            // The test fills the enabled list by hand with both objects, and the expected bytes
            // below assume both are enabled.
            knx.EnabledKnxObjects = knx.KnxObjects.ToList();

            // The message becomes the assert's user message, so a refused build reports its
            // reason.
            Assert.True(knx.CreateInternalXBLNode(out XblNode node, out string message), message);

            // Two distinct addresses, sorted: 1/2/3 (0x0A03) before 1/2/4 (0x0A04).
            Assert.Equal(new byte[] { 0, 2, 0x0A, 0x03, 0x0A, 0x04 }, Child(node, 0x09).rawContent);
            // Object 1 sends to address 2; object 2 sends to address 1 and listens to address 2.
            Assert.Equal(new byte[] { 0, 3, 0, 2, 0, 1, 0, 1, 0, 2, 0, 2, 0, 2 }, Child(node, 10).rawContent);
        }

        [Fact]
        public void GroupAddressList_DropsTextThatIsNoGroupAddress()
        {
            // The input mixes a valid three-level address, an all-zero address, a dotted address
            // and a two-level address.
            List<GroupAddress> addresses = JalvirixKnx.ExtractGroupAddress("1/2/3, 0/0/0, 1.1.1, 3/100");

            // 0/0/0 and 1.1.1 are absent from the result. 3/100 is read in two-level form as 3 ×
            // 2048 + 100 = 6244.
            Assert.Equal(new ushort[] { 2563, 6244 }, addresses.Select(x => x.Address).ToArray());
        }

        [Fact]
        public void AutoEnumKnx_RefusesANumberingThatRunsPastTheLastAddress()
        {
            // The form is used without being shown; only TryBuildResult and AutoEnumResult are
            // exercised.
            using (var form = new frmAutoEnumKNX(3))
            {
                // 31/7/255 is (31 << 11) | (7 << 8) | 255 = 0xFFFF, the top of the 16-bit range,
                // so any address after the first one would overflow.
                Assert.False(form.TryBuildResult("31/7/255", 1, 3, out string message));
                Assert.NotEqual("", message);
                // A refused build leaves StartAddress at -1, so a caller cannot pick up a
                // half-built numbering.
                Assert.Equal(-1, form.AutoEnumResult.StartAddress);

                // 31/7/253 is 0xFFFD, which leaves room for 0xFFFE and 0xFFFF with a step of 1.
                Assert.True(form.TryBuildResult("31/7/253", 1, 3, out message));
                Assert.Equal(0xFFFD, form.AutoEnumResult.StartAddress);
            }
        }

        /// <summary>
        /// Writes a .knxproj zip archive with DotNetZip and returns its path. The callback decides
        /// which entries the archive holds, so one helper serves both the plain and the
        /// password-protected project.
        /// </summary>
        private static string WriteKnxProj(string name, Action<Ionic.Zip.ZipFile> addEntries)
        {
            // The parser unpacks into a temp folder named after the file, so the file itself
            // lives elsewhere.
            string folder = Path.Combine(Path.GetTempPath(), "knxproj" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The GUID in the file name keeps two calls with the same name from colliding.
            string path = Path.Combine(folder, name + Guid.NewGuid().ToString("N") + ".knxproj");
            using (var zip = new Ionic.Zip.ZipFile())
            {
                addEntries(zip);
                // The archive is only written to disk here, after the callback has added every
                // entry.
                zip.Save(path);
            }
            return path;
        }

        /// <summary>
        /// The ThreeLevel address style is what ExtractGALevel reports as 3.
        /// </summary>
        private const string PROJECT_INFO = "<?xml version=\"1.0\" encoding=\"utf-8\"?><KNX ToolVersion=\"5.7.1\"><Project Id=\"P-0001\">" +
            "<ProjectInformation Name=\"Test\" GroupAddressStyle=\"ThreeLevel\" /></Project></KNX>";

        /// <summary>
        /// One device instance references one com object linked to GA-1 and GA-2. The two group
        /// addresses sit in a range inside a range, and 2563 and 2564 are 1/2/3 and 1/2/4. Only
        /// GA-1 names a datapoint type.
        /// </summary>
        private const string PROJECT_DATA = "<?xml version=\"1.0\" encoding=\"utf-8\"?><KNX><Project Id=\"P-0001\"><Installations><Installation>" +
            "<Topology><Area><Line><DeviceInstance Hardware2ProgramRefId=\"M-0001_H-1-1_HP-0001-01-0001\"><ComObjectInstanceRefs>" +
            "<ComObjectInstanceRef RefId=\"O-1_R-1\" Links=\"GA-1 GA-2\" /></ComObjectInstanceRefs></DeviceInstance></Line></Area></Topology>" +
            "<GroupAddresses><GroupRanges><GroupRange Name=\"Lights\"><GroupRange Name=\"Floor 1\">" +
            "<GroupAddress Id=\"P-0001-0_GA-1\" Name=\"Switch\" Address=\"2563\" DatapointType=\"DPST-1-1\" />" +
            "<GroupAddress Id=\"P-0001-0_GA-2\" Name=\"Status\" Address=\"2564\" />" +
            "</GroupRange></GroupRange></GroupRanges></GroupAddresses></Installation></Installations></Project></KNX>";

        /// <summary>
        /// The catalog entry defines the com object's flags: read disabled; write, communication
        /// and transmit enabled. The import test checks these on the parsed object.
        /// </summary>
        private const string CATALOG = "<?xml version=\"1.0\" encoding=\"utf-8\"?><KNX><ManufacturerData><Manufacturer><ApplicationPrograms><ApplicationProgram><Static><ComObjectTable>" +
            "<ComObject Id=\"M-0001_A-0001-01-0001_O-1\" Name=\"Light\" ObjectSize=\"1 Bit\" DatapointType=\"DPST-1-1\" ReadFlag=\"Disabled\" WriteFlag=\"Enabled\" " +
            "CommunicationFlag=\"Enabled\" TransmitFlag=\"Enabled\" UpdateFlag=\"Disabled\" ReadOnInitFlag=\"Disabled\" />" +
            "</ComObjectTable></Static></ApplicationProgram></ApplicationPrograms></Manufacturer></ManufacturerData></KNX>";

        [Fact]
        public void EtsProject_Import_GivesObjectsWithTheirGroupAddresses()
        {
            // Entry paths follow the project and manufacturer folders the parser expects; the
            // catalog file name repeats the application-program prefix of the com object Id.
            string file = WriteKnxProj("plain", zip =>
            {
                zip.AddEntry("P-0001/project.xml", PROJECT_INFO);
                zip.AddEntry("P-0001/0.xml", PROJECT_DATA);
                zip.AddEntry("M-0001/M-0001_A-0001-01-0001.xml", CATALOG);
            });
            var parser = new KnxProjectParser();

            // The steps run in the order the parser needs: initialize, check NeedPassword, load,
            // then populate the com objects.
            Assert.True(parser.InitializeKNXProject(file, out KnxProjectParserError error));
            Assert.False(parser.NeedPassword);
            Assert.True(parser.LoadKNXProject());
            Assert.True(parser.PopulateKNXObjects());

            // Comes from the GroupAddressStyle attribute in project.xml.
            Assert.Equal(3, parser.ExtractGALevel());
            KnxProjComObject comObject = parser.comObjects.Single();
            // These flags come from the catalog entry, not from the project data.
            Assert.True(comObject.W && comObject.T && !comObject.R);
            // The first id in Links becomes the sending address and the rest become listening
            // addresses, so "GA-1 GA-2" splits into GA-1 and [GA-2].
            Assert.Equal("GA-1", comObject.SendingName);
            Assert.Equal(new[] { "GA-2" }, comObject.ListeningName);
            // The Index keeps the full Id from the project data, which ends with the short GA
            // name.
            KnxProjGroupAddress address = parser.GAddresses.First(x => x.Index.EndsWith("GA-1"));
            Assert.Equal(2563, address.Address);
            // The outer range gives GpName and the inner range GsName.
            Assert.Equal("Lights", address.GpName);
            Assert.Equal("Floor 1", address.GsName);
        }

        [Fact]
        public void EtsProject_WithProtectedData_RefusesAWrongPassword()
        {
            // The protected project data goes first into a separate password-protected zip, which
            // is then stored inside the .knxproj as P-0001.zip.
            string inner = Path.Combine(Path.GetTempPath(), "inner" + Guid.NewGuid().ToString("N") + ".zip");
            using (var zip = new Ionic.Zip.ZipFile())
            {
                zip.Password = "secret";
                zip.AddEntry("0.xml", PROJECT_DATA);
                zip.AddEntry("project.xml", PROJECT_INFO);
                zip.Save(inner);
            }
            string file = WriteKnxProj("protected", zip => zip.AddEntry("P-0001.zip", File.ReadAllBytes(inner)));
            var parser = new KnxProjectParser();

            Assert.True(parser.InitializeKNXProject(file, out KnxProjectParserError error));
            // The project folder exists only as a protected inner archive, so the parser asks for
            // a password before loading.
            Assert.True(parser.NeedPassword);
            // A wrong password fails with UNCOMPRESS_FILE rather than throwing.
            Assert.False(parser.UnCompressFile("wrong", out error));
            Assert.Equal(KnxProjectParserError.UNCOMPRESS_FILE, error);
            // The same parser instance accepts a second attempt after the failed one.
            Assert.True(parser.UnCompressFile("secret", out error));
            Assert.True(parser.LoadKNXProject());
        }

        /// <summary>
        /// Saves the project into a new XmlDocument under the name "test" and fails the test if
        /// saving is refused. It is called on both sides of the round trip so their outputs can be
        /// compared.
        /// </summary>
        private static XmlDocument Save(IntesisProject project)
        {
            var doc = new XmlDocument();
            Assert.True(project.SaveConfiguration("test", ref doc));
            return doc;
        }

        // What a template file gives a new project besides its signals.
        private static void TemplateSettings(IntesisProject project)
        {
            // Every setting is a fixed literal, so two saves of the same project produce identical
            // XML in the ASCII-KNX round trip.
            project.ConfigIP = "192.168.100.246";
            project.ConfigNetMask = "255.255.255.0";
            project.ConfigGateway = "192.168.100.1";
            project.ConfigDns = "";
            project.ConfigDns2 = "";
            project.ConfigPwd = "admin";
            project.ConfigName = "Test";
            project.ProjectDescription = "";
            project.OrderCode = "";
            project.ConnectionDevice = "127.0.0.1:23";
            project.ConnectionPwd = "admin";
            // The chained assignment gives all three version fields the same 1.0.0.0.
            project.HeaderVersion = project.CreationVersion = project.HeaderCompVersion = new Version(1, 0, 0, 0);
            project.HeaderTimestamp = "-";
            // Column lists start empty; the round trip copies the parser's lists onto the reopened
            // project.
            project.InternalColumns = new List<XmlColumn>();
            project.ExternalColumns = new List<XmlColumn>();
            project.ExtraColumns = new List<XmlColumn>();
            project.UsbConfig = new UsbConfig();
            project.TimeConfig = new TimeConfiguration();
            project.SecurityConfig = new SecurityConfig();
            project.CertificatesConfig = new CertUpdateConfig();
        }

        [Fact]
        public void BacnetKnx_EtsProjectImport_FillsTheSignalsGrid()
        {
            string file = WriteKnxProj("import", zip =>
            {
                zip.AddEntry("P-0001/project.xml", PROJECT_INFO);
                zip.AddEntry("P-0001/0.xml", PROJECT_DATA);
                zip.AddEntry("M-0001/M-0001_A-0001-01-0001.xml", CATALOG);
            });
            // The last argument is false, as in the other direct project constructions here.
            var project = new JalvirixProjectBacNetKnx(Internal_Protocol.BACNET, External_Protocol.KNX, false);
            // A no-op handler gives the project a subscriber for this event during the import.
            project.UpdateSignalsGridView += (s, e) => { };
            var rows = new List<DataGridViewRow>();

            // Rows are built straight from the .knxproj with the internal protocol's prefix,
            // without the import dialog.
            Assert.True(project.mExternal.ExtractRowsFromKnxProj(file, project.mInternal.GetPrefix(), ref rows));
            using (var grid = new DataGridView())
            {
                // The grid gets one column per cell of the first row, so AddRange can place every
                // cell.
                for (int i = 0; i < rows[0].Cells.Count; i++)
                {
                    grid.Columns.Add("c" + i, "");
                }
                grid.Rows.AddRange(rows.ToArray());
                // Add mode (0), the description made of every name part.
                project.PopulateProjectFromKNXDataGridView(grid, 0, true, true, true, true, " - ", false);
            }

            // The message is shown if building the signal rows fails.
            Assert.True(project.PopulateSignalsGridView(out List<DataGridViewRow> signals, out string message), message);
            string[] row = signals.Single().Cells.Cast<DataGridViewCell>().Select(x => Convert.ToString(x.Value)).ToArray();
            // The description joins range, subrange, group address name and com object name with
            // the " - " separator passed in.
            Assert.Equal("Lights - Floor 1 - Switch - Light", row[2]);
            Assert.Equal("5: BV", row[4]);
            // Both addresses only need to appear somewhere in the row; the test does not fix their
            // columns.
            Assert.Contains("1/2/3", row);
            Assert.Contains("1/2/4", row);
        }

        [Fact]
        public void KnxMbm_GroupAddressCsvExport_WritesTheAddressOfEachEnabledObject()
        {
            // Two default rows are created, then the second KNX object is disabled.
            var project = new JalvirixProjectKnxMbm(Internal_Protocol.KNX, External_Protocol.MBM, false);
            project.CreateNewRow();
            project.CreateNewRow();
            project.mInternal.KnxObjects[1].Enabled = false;
            // A GUID-named CSV in the temp folder.
            string file = Path.Combine(Path.GetTempPath(), "ga" + Guid.NewGuid().ToString("N") + ".csv");

            // frmExport hands the project's internal protocol to the export.
            Assert.True(new ExportKnxCsvFile((InternalKnx)project.GetInternalProtocol()).Generate(file, out string message), message);

            string[] lines = File.ReadAllLines(file);
            // A header line plus one line for the single enabled object; the disabled object is
            // left out.
            Assert.Equal(2, lines.Length);
            // The first default object exports its default sending address 0/0/1, datapoint
            // DPST-1-1 and "Auto", with the empty fields quoted too.
            Assert.Equal("\"Object 1\",\"0/0/1\",\"\",\"\",\"\",\"DPST-1-1\",\"Auto\"", lines[1]);
        }

        [Fact]
        public void KnxMbm_ValueLineEndingInCrLf_KeepsItsLastCharacter()
        {
            var project = new JalvirixProjectKnxMbm(Internal_Protocol.KNX, External_Protocol.MBM, false);
            project.CreateNewRow();
            // The enabled list holds only the first object, which the parsed line's id must
            // resolve to.
            project.mInternal.EnabledKnxObjects = new List<KnxComObject> { project.mInternal.KnxObjects[0] };
            // Starting the ref values at -1 shows that the parse wrote them.
            int id = -1, index = -1;
            double value = 0;
            string text = null;

            // A line as the gateway sends it, with carriage return and line feed.
            project.ParseChangeOfValue("0KX:00010001=21.5\r\n", ref id, ref value, (int)DeviceType.Internal, ref index, ref text);

            // Index 0001 in the line maps to the first enabled object, config id 0.
            Assert.Equal(0, id);
            // The value is 21.5, not 21, so removing \r\n did not also remove the last character
            // of the value.
            Assert.Equal(21.5, value);
        }

        [Fact]
        public void I4bBacnet_DeviceAndWidgetsAddedInItsForm_ReachTheProject()
        {
            // The last argument is true here, unlike the KNX-Modbus projects.
            var project = new JalvirixProjectI4bBacnet(Internal_Protocol.STCLOUD, External_Protocol.BACNET, true);
            // No-op handlers give the form's changes a subscriber to reach.
            project.UpdateNeedSave += (s, e) => { };
            project.UpdateSignalsGridView += (s, e) => { };
            using (Form form = project.LoadInternalForm())
            {
                // The form has to be a top-level window to be shown on its own.
                form.TopLevel = true;
                // PerformClick raises Click only when the button can be selected, which needs a
                // shown, enabled control.
                form.Show();
                // The clicks add one device, two widgets, then clone the widget selected last; the
                // clone takes that widget's name plus " 0".
                foreach (string button in new[] { "b_addDevice", "b_addWidget", "b_addWidget", "b_widgetClone" })
                {
                    ((Button)form.Controls.Find(button, true).Single()).PerformClick();
                }
                form.Close();
            }

            // Single also proves that only one device was added.
            I4BDevice device = project.mInternal.I4BDevices.Single();
            // Widgets are numbered in order of addition, and the clone follows the widget it
            // copies.
            Assert.Equal(new[] { "Widget 0", "Widget 1", "Widget 1 0" }, device.Widgets.Select(x => x.Name).ToArray());
        }

        [Fact]
        public void AsciiKnx_SavedAndOpenedAgain_GivesTheSameProjectAndAnXbl()
        {
            // The default project for ASCII internal and KNX external must be the ASCII-KNX
            // project type.
            IntesisProject project = new ProjectParser().InitializeDefaultproject("ASCII", "KNX", out ProjectError error, PlatformGw.NONE, false);
            var asciiKnx = Assert.IsType<JalvirixProjectAsciiKnx>(project);
            TemplateSettings(project);
            // Write and read commands and the KNX keys are set so the saved file has values in
            // these fields to compare.
            asciiKnx.mInternal.WriteCommand = "=";
            asciiKnx.mInternal.ReadCommand = "?";
            asciiKnx.mExternal.Key1 = "0001";
            asciiKnx.mExternal.Key2 = "0002";
            asciiKnx.mExternal.Key3 = "0003";
            project.CreateNewRow();
            project.CreateNewRow();
            // Both ASCII signals are enabled so the XBL has two signals to list.
            asciiKnx.mInternal.AsciiObjects.ForEach(x => x.Enabled = true);
            string file = Path.Combine(Path.GetTempPath(), "asciiknx" + Guid.NewGuid().ToString("N") + ".xml");
            Save(project).Save(file);

            var parser = new ProjectParser();
            // The error value becomes the assert message if reopening fails.
            Assert.True(parser.InitializeProject(file, out error, false), error.ToString());
            // The test copies the parser's column lists onto the reopened project before saving
            // it, matching the lists the original had from TemplateSettings.
            parser.Project.InternalColumns = parser.InternalColumns;
            parser.Project.ExternalColumns = parser.ExternalColumns;
            parser.Project.ExtraColumns = parser.ExtraColumns;

            // Comparing the whole outer XML of both saves catches any field lost or changed in the
            // round trip.
            Assert.Equal(Save(project).OuterXml, Save(parser.Project).OuterXml);
            // The generated XBL bytes are parsed back into elements to look inside one block.
            List<XblElement> xbl = XBLParser.ExtractXBLInformation(JalvirixXBL.GenerateXBLFile(parser.Project, null));
            // The signal array in block 14, child 8, has one entry per enabled signal: 2.
            Assert.Equal(2, ((XblArray)Child((XblNode)xbl.First(x => x.tagId == 14), 8).Items[0]).Items.Length);
        }

        [Fact]
        public void KnxMbm_AutoEnumeratedSendingAddresses_FollowTheChosenStartAndStep()
        {
            var project = new JalvirixProjectKnxMbm(Internal_Protocol.KNX, External_Protocol.MBM, false);
            // No-op handlers stand in for the main window's subscribers.
            project.UpdateThisSignalGridView += (s, e) => { };
            project.UpdateNeedSave += (s, e) => { };
            for (int i = 0; i < 3; i++)
            {
                project.CreateNewRow();
            }
            // The dialog is never shown; only its result is built and handed on.
            using (var autoEnum = new frmAutoEnumKNX(2))
            using (var form = new Form())
            using (var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false })
            {
                form.Controls.Add(grid);
                // The grid columns follow the same internal, external, specific order the signal
                // rows are built in.
                grid.Columns.AddRange(project.GetInternalColumnHeaders().Concat(project.GetExternalColumnHeaders()).Concat(project.GetSpecificColumnHeaders()).ToArray());
                project.PopulateSignalsGridView(out List<DataGridViewRow> rows, out string message);
                grid.Rows.AddRange(rows.ToArray());
                // Showing the form creates the grid's handle, which cell selection needs.
                form.Show();
                // Showing may select a cell by itself, so the selection is cleared before choosing
                // cells.
                grid.ClearSelection();
                int sending = project.mInternal.COL_SENDING;
                // Only rows 0 and 2 of the sending column are selected, leaving row 1 out.
                grid.Rows[0].Cells[sending].Selected = true;
                grid.Rows[2].Cells[sending].Selected = true;
                // Start 1/1/10 with step 5.
                Assert.True(autoEnum.TryBuildResult("1/1/10", 5, 3, out message), message);

                // What Signals_Tab_Utils hands on once the dialog is accepted.
                project.AutoEnumKNX(autoEnum.AutoEnumResult, new MyEventArgs(grid.SelectedCells));
                form.Close();
            }

            // The two selected rows get 1/1/10 and 1/1/10 + 5 = 1/1/15, while the unselected row 1
            // keeps its default 0/0/2.
            Assert.Equal(new[] { "1/1/10", "0/0/2", "1/1/15" }, project.mInternal.KnxObjects.Select(x => x.SendingGA.AddressString).ToArray());
        }

        [Fact]
        public void SignalsTabUtils_SizesItselfToItsVisibleShortcuts()
        {
            using (var grid = new DataGridView())
            using (var form = new Form { Width = 1200 })
            using (var utils = new Signals_Tab_Utils(grid))
            {
                // As a KNX-Modbus project sets the panel up.
                utils.cb_autoBacName.Visible = false;
                // Hiding these two controls leaves the KNX shortcut as the panel's visible
                // content.
                utils.b_autoEnumBacInstance.Visible = false;
                form.Controls.Add(utils);
                form.Show();
                // Layout runs before the sizes are read, so the asserts see the panel's computed
                // width.
                form.PerformLayout();

                // The panel shrinks to its visible controls on a 1200-pixel form instead of
                // filling it; the width is shown if the check fails.
                Assert.True(utils.Width < 400, utils.Width.ToString());
                // The KNX button still fits inside the panel.
                Assert.True(utils.b_knxEnum.Right <= utils.Width);
                form.Close();
            }
        }

        [Fact]
        public void ExternalKnxForm_LabelsEndBeforeTheirFields()
        {
            using (var form = new frmExternalKnx())
            {
                // Showing the form runs its layout, so the control bounds are final.
                form.Show();

                // Find with false searches only the form's direct children, so each label has to
                // sit directly on the form.
                Assert.True(form.Controls.Find("label5", false).Single().Right < form.tb_physicalAddress.Left);
                Assert.True(form.Controls.Find("label2", false).Single().Right < form.cb_useExtAddresses.Left);
            }
        }

        // ---- LON ----

        [Fact]
        public void LonTypeTexts_NameOneItemAndReadBack()
        {
            // The built-in type table plus one user-defined type.
            List<Lon_Snvt> snvts = IntesisLon.PopulateSNVTTable();
            var unvts = new List<Snvt_Item> { new Snvt_Item { Name = "Custom", Type = SnvtDataType.BIT16_UNSIG, A = 1 } };

            // A built-in type index with an item, and index 0 with item 0 for the user-defined
            // list.
            string state = IntesisLon.ConvertSNVTValueToString(95, 1, snvts, unvts);
            string custom = IntesisLon.ConvertSNVTValueToString(0, 0, snvts, unvts);

            // Each text converts back to the index and item it was made from.
            Assert.Equal(95, IntesisLon.GetSNVTIndexFromString(state, snvts, unvts));
            Assert.Equal(1, IntesisLon.GetSNVTItemFromString(state, 95, snvts, unvts));
            Assert.Equal(0, IntesisLon.GetSNVTIndexFromString(custom, snvts, unvts));
            // Index 0 with the parsed item resolves to the very object in the user list, not to a
            // copy.
            Assert.Same(unvts[0], IntesisLon.GetSNVTFromSNVTIndex(0, IntesisLon.GetSNVTItemFromString(custom, 0, snvts, unvts), snvts, unvts));
            // Out-of-range indexes give "-" instead of throwing.
            Assert.Equal("-", IntesisLon.ConvertSNVTValueToString(-1, -2, snvts, unvts));
        }

        [Fact]
        public void LonSignalViewer_RefusesAValueTheTypeCannotHold()
        {
            // A LON object using type 105, item 0.
            var lon = new LonObject { SnvtNumber = 105, SnvtItem = 0 };
            List<Lon_Snvt> snvts = IntesisLon.PopulateSNVTTable();

            // SNVT_temp_p holds hundredths of a degree in 16 signed bits: up to 327.67.
            Assert.Equal("00000003=21.5", IntesisLon.CreateSignalViewerLineNoPrefix(lon, "00000003", "21,5", snvts, new List<Snvt_Item>()));
            // 400 × 100 = 40000 exceeds 32767, so no line is produced and the result is empty.
            Assert.Equal("", IntesisLon.CreateSignalViewerLineNoPrefix(lon, "00000003", "400", snvts, new List<Snvt_Item>()));
        }

        [Fact]
        public void ExternalLon_XblNode_TakesLayoutFromTheSelectedItem()
        {
            // A one-byte domain with a matching length, plus the built-in type table the node
            // needs to look up layouts.
            var lon = new ExternalLon(Internal_Protocol.BACNET, false) { SnvtCollection = IntesisLon.PopulateSNVTTable(), Domain = new byte[1], LenghtDomain = 1 };
            lon.Devices.Add(IntesisLon.CreateDefaultDevice(0));
            // The object uses type 95 item 1, the values the XBL record has to carry.
            lon.CreateLONObject(0, 0, 0, 12, 0, 95, 1, false, false);
            // Both enabled lists are filled by hand, since the node is built from them.
            lon.EnabledDevices = lon.Devices.ToList();
            lon.EnabledLonObjects = lon.LonObjects.ToList();

            Assert.True(lon.CreateExternalXBLNode(out XblNode node, out string message), message);

            // Child 8 holds an array whose items are per-signal element lists.
            XblArray signals = (XblArray)Child(node, 8).Items[0];
            List<XblElement> signal = signals.Items[0];
            // Tag 2 carries the type number as one byte.
            Assert.Equal(new byte[] { 95 }, signal.First(x => x.tagId == 2).rawContent);
            // SNVT_switch.state is the signed byte at offset 1.
            Assert.Equal(new byte[] { 0, 1 }, signal.First(x => x.tagId == 5).rawContent);
            // Tag 6 carries the item's data type, taken from the table rather than set by the
            // test.
            Assert.Equal(new byte[] { (byte)SnvtDataType.BIT8_SIG }, signal.First(x => x.tagId == 6).rawContent);
        }

        [Fact]
        public void ExternalLon_XblBlockOfADeviceWithoutErrorSignal_PassesItsOwnCheck()
        {
            // Both addressing modes are tried, since the block differs by addressing mode.
            foreach (LonAddressing addressing in new[] { LonAddressing.NEURONID, LonAddressing.SUBNET })
            {
                var lon = new ExternalLon(Internal_Protocol.BACNET, false) { SnvtCollection = IntesisLon.PopulateSNVTTable(), Domain = new byte[1], LenghtDomain = 1, AddressingMode = addressing };
                lon.Devices.Add(IntesisLon.CreateDefaultDevice(0));
                lon.CreateLONObject(0, 0, 0, 12, 0, 95, 1, false, false);
                lon.EnabledDevices = lon.Devices.ToList();
                lon.EnabledLonObjects = lon.LonObjects.ToList();

                Assert.True(lon.CreateExternalXBLNode(out XblNode node, out string message), message);

                // The check runs on the node the same object just built; the addressing mode names
                // the failing case.
                Assert.True(lon.CheckIntegrityXBL(node), addressing.ToString());
            }
        }

        // ---- ASCII ----

        [Fact]
        public void AsciiSignal_ReadFromXml_KeepsItsStringAndModes()
        {
            // ReadWrite 2 and ADMode 1 are stored as numbers, and the XML has no element for the
            // conversion id.
            XmlNode node = Xml("<Signal ID=\"2\"><isEnabled>True</isEnabled><idxConfig>2</idxConfig><idxExternal>2</idxExternal>" +
                "<IdxOperations>1,0</IdxOperations><IdxFilters></IdxFilters><Description>Pump</Description><ASCIIString>D0002</ASCIIString>" +
                "<ReadWrite>2</ReadWrite><ADMode>1</ADMode><SponsEnabled>True</SponsEnabled><Virtual Status=\"False\" Fixed=\"False\" General=\"False\" /></Signal>");

            var signal = new AsciiObject(node);

            Assert.Equal("D0002", signal.AsciiString);
            // The numbers map to the enum values: ReadWrite 2 is READ_WRITE and ADMode 1 is
            // DIGITAL.
            Assert.Equal(AsciiReadWrite.READ_WRITE, signal.RwMode);
            Assert.Equal(AsciiAdMode.DIGITAL, signal.AdMode);
            // 255 is what this XML yields for the conversion id.
            Assert.Equal(255, signal.ConversionID);
            // For a digital signal "true" becomes 1, after the id written as eight digits.
            Assert.Equal("00000002=1", JalvirixAscii.CreateSignalViewerLineNoPrefix(signal, 2, "true"));
        }

        [Fact]
        public void InternalAscii_XblNode_SendsOneRecordPerEnabledSignal()
        {
            // Two signals with different string case, access and mode.
            var ascii = new InternalAscii(true, false);
            ascii.CreateASCIIObject(0, 0, "Pump", true, "d0000", AsciiReadWrite.READ, true, AsciiAdMode.DIGITAL, false, false, false);
            ascii.CreateASCIIObject(1, 1, "Valve", true, "D0001", AsciiReadWrite.WRITE, false, AsciiAdMode.ANALOG, false, false, false);
            // Both signals go into the enabled list the node is built from.
            ascii.EnabledAsciiObjects = ascii.AsciiObjects.ToList();

            Assert.True(ascii.CreateInternalXBLNode(out XblNode node, out string message), message);

            XblArray signals = (XblArray)Child(node, 8).Items[0];
            // One record per enabled signal.
            Assert.Equal(2, signals.Items.Length);
            // The string is sent upper-case and null-padded.
            Assert.StartsWith("D0000", System.Text.Encoding.ASCII.GetString(signals.Items[0].First(x => x.tagId == 1).rawContent));
            // Tag 2 carries the second signal's analog mode as one byte.
            Assert.Equal(new byte[] { (byte)AsciiAdMode.ANALOG }, signals.Items[1].First(x => x.tagId == 2).rawContent);
        }

        [Fact]
        public void AsciiSignalViewer_RefusesTextForADigitalSignal()
        {
            // Only the mode is set; the viewer line depends on it.
            var signal = new AsciiObject { AdMode = AsciiAdMode.DIGITAL };

            // Text that is not a digital value gives an empty line instead of a guessed value.
            Assert.Equal("", JalvirixAscii.CreateSignalViewerLineNoPrefix(signal, 0, "maybe"));
            // "-" maps to -1, the index for no selection.
            Assert.Equal(-1, JalvirixAscii.GetIndexFromString("-"));
        }

        // ---- I4B ----

        [Fact]
        public void I4bForm_AddWidget_ReportsItForTheSelectedDevice()
        {
            // The device handed to the form; the test later checks it was left unchanged.
            var device = new I4BDevice { Index = 0, Name = "Device 0", Enabled = true };
            using (var form = new frmInternalI4B(false))
            {
                object added = null;
                MyEventArgs args = null;
                // The handler records the sender, which is the new widget, and the arguments,
                // which carry the device's index.
                form.AddWidget += (s, e) => { added = s; args = e; };
                // Devices are loaded before showing so the first device is selected when the
                // button is pressed.
                form.InitializeDevices(new List<I4BDevice> { device });
                // Showing the form lets PerformClick raise Click.
                form.Show();

                ((Button)form.Controls.Find("b_addWidget", true).Single()).PerformClick();
                form.Close();

                var widget = Assert.IsType<I4BWidget>(added);
                Assert.Equal("Widget 0", widget.Name);
                // Args[0] is the index of the device the widget was added to.
                Assert.Equal(0, (int)args.Args[0]);
                // The form works on its own copy of the device.
                Assert.Empty(device.Widgets);
            }
        }

        [Fact]
        public void InternalI4B_EnabledListsForTheXbl_KeepEachObjectOnItsDevice()
        {
            // Two devices, each with one widget and one object on it; the second sorts first by
            // its unique id, so the XBL lists them the other way round.
            var i4b = new InternalI4B(false, false);
            // Device 1's unique id is lower than Device 0's, which sets the sort order.
            i4b.I4BDevices.Add(new I4BDevice { Index = 0, Name = "Device 0", Enabled = true, UniqueId = new Guid("20000000-0000-0000-0000-000000000000") });
            i4b.I4BDevices.Add(new I4BDevice { Index = 1, Name = "Device 1", Enabled = true, UniqueId = new Guid("10000000-0000-0000-0000-000000000000") });
            // Each device gets one widget at index 0, named after its device.
            foreach (I4BDevice device in i4b.I4BDevices)
                device.Widgets.Add(new I4BWidget { Index = 0, Name = "Widget of " + device.Name, Enabled = true });
            // DevIdx and WidgetIdx start as positions in the full device list and the device's
            // widget list.
            i4b.EnabledI4BObjects = new List<I4BObject>
            {
                new I4BObject { ConfigID = 0, Enabled = true, DevIdx = 0, WidgetIdx = 0 },
                new I4BObject { ConfigID = 1, Enabled = true, DevIdx = 1, WidgetIdx = 0 },
            };
            // Empty lists for the private method to fill.
            i4b.EnabledDevices = new List<I4BDevice>();
            i4b.EnabledWidgets = new List<I4BWidget>();

            // The private method is found by name; if it were renamed, GetMethod would return null
            // and Invoke would throw.
            typeof(InternalI4B).GetMethod("CreateEnabledDevicesWidgetsList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(i4b, null);

            // After the call each index has to point into the enabled lists. With Device 1 sorted
            // first, object 0 passes only if its DevIdx now points to Device 0 at position 1.
            foreach (I4BObject item in i4b.EnabledI4BObjects)
            {
                Assert.Equal("Device " + item.ConfigID, i4b.EnabledDevices[item.DevIdx].Name);
                Assert.Equal("Widget of Device " + item.ConfigID, i4b.EnabledWidgets[item.WidgetIdx].Name);
            }
        }

        // ---- WMP ----

        [Fact]
        public void WmpCommand_WithoutAText_ShowsNothing()
        {
            // UNKNOWN maps to an empty string, so nothing is shown for it.
            Assert.Equal("", JalvirixWmp.GetCommandStringFromIndex(WmpCommand.UNKNOWN));
            Assert.NotEqual("", JalvirixWmp.GetCommandStringFromIndex(WmpCommand.GET_SET));
        }
    }

    /// <summary>
    /// Classes in this xUnit collection run one after another, never in parallel, so their shown
    /// windows do not overlap.
    /// </summary>
    [Collection("Forms shown in a window")]
    public class LonProjectTests
    {
        [Fact]
        public void BacnetLon_DeviceAddedInTheForm_TakesTheSignalIntoTheCheckAndTheXbl()
        {
            // A BACnet Server to LON project on the KTS platform.
            QuameTix.Projects.IntesisProject project = ProjectJobs.Create("BACnet Server", "LON", PlatformGw.KTS);
            // The internal and external protocol objects are read from the project's fields by
            // name.
            var server = (QuameTix.Protocols.BAC.Internal.InternalBacNet)ProjectJobs.Member(project, "mInternal");
            var lon = (ExternalLon)ProjectJobs.Member(project, "mExternal");
            // The forms stay shown until the returned object is disposed at the end of the block.
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                // The device is added through the form's button, as a user would add it.
                ProjectJobs.Press(externalForm, "b_addDevice");
                ((TreeView)ProjectJobs.Member(externalForm, "tv_devices")).Nodes[0].Nodes[0].Checked = true;
                project.CreateNewRow();
                LonObject signal = lon.LonObjects.Single(x => !x.IsVirtual);
                // The BACnet object with the same config id is activated, since the check looks at
                // both sides of a signal.
                server.BacObjects[signal.ConfigID].Active = true;
                // The signal is placed on the device just added.
                signal.DeviceIndex = 0;
                // -1 marks that no error row has been reported yet.
                int firstError = -1;
                // No network variable type chosen yet: the check names the signal.
                Assert.False(project.CheckProject(ref firstError, false, out _, out string message, out _, out _));
                // The failing check reports the signal's own config id.
                Assert.Equal(signal.ConfigID, firstError);

                // The user picks the first network variable type in the grid, which stores it so.
                signal.SnvtNumber = IntesisLon.GetSNVTIndexFromString("1: SNVT_amp", lon.SnvtCollection, lon.UnvtCollection);
                // Number and item are both parsed from the same grid text, as the grid stores
                // them.
                signal.SnvtItem = IntesisLon.GetSNVTItemFromString("1: SNVT_amp", signal.SnvtNumber, lon.SnvtCollection, lon.UnvtCollection);
                // Reset so a passing check is not mixed up with the earlier failure.
                firstError = -1;
                Assert.True(project.CheckProject(ref firstError, false, out _, out message, out _, out _), message);
                // XBL generation also succeeds for the checked project.
                Assert.NotNull(JalvirixXBL.GenerateXBLFile(project, null));
                // Generating the XBL put the signal into the enabled list.
                Assert.Contains(lon.EnabledLonObjects, x => x.ConfigID == signal.ConfigID);
            }
        }

        [Fact]
        public void NewProject_DomainTypedInTheForm_PassesItsCheckAndIsSaved()
        {
            // A new project made from the BACnet-LON template.
            IntesisProject project = ProjectJobs.FromTemplate("IBOX_BAC_LON BACNET-LON", PlatformGw.NONE);
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                var length = (ComboBox)ProjectJobs.Member(externalForm, "cb_domainLength");
                var domain = (TextBox)ProjectJobs.Member(externalForm, "tb_domain");
                // The template's domain length is one of the combo's own entries.
                Assert.Contains(length.Text, length.Items.Cast<string>());
                domain.Text = "1A";
                // The validating handler is raised directly; Cancel stays false for valid hex.
                var typed = new System.ComponentModel.CancelEventArgs();
                ProjectJobs.Raise(externalForm, "tb_domain_Validating", domain, typed);
                Assert.False(typed.Cancel);
                // Leaving the field is what stores the typed domain into the protocol object.
                ProjectJobs.Raise(externalForm, "Control_Leave", domain, EventArgs.Empty);

                // The hex text "1A" saves as the single byte 0x1A and survives save and reopen.
                Assert.Equal(new byte[] { 0x1A }, ((ExternalLon)ProjectJobs.Member(ProjectJobs.SaveAndParse(project), "mExternal")).Domain);
            }
        }
    }

    [Collection("Forms shown in a window")]
    public class KnxExternalProjectTests
    {
        /// <summary>
        /// Three templates, each on two platforms: six cases.
        /// </summary>
        [Theory]
        [InlineData("IBOX_BAC_KNX BACNET-KNX", PlatformGw.KTS)]
        [InlineData("IBOX_BAC_KNX BACNET-KNX", PlatformGw.RT)]
        [InlineData("IBOX_ASCII_KNX ASCII-KNX", PlatformGw.KTS)]
        [InlineData("IBOX_ASCII_KNX ASCII-KNX", PlatformGw.RT)]
        [InlineData("IBOX_MBS_KNX MBS-KNX", PlatformGw.KTS)]
        [InlineData("IBOX_MBS_KNX MBS-KNX", PlatformGw.RT)]
        public void NewProject_SignalsSwitchedOnInTheGrid_AreCheckedSavedAndReadBack(string template, PlatformGw platform)
        {
            IntesisProject project = ProjectJobs.FromTemplate(template, platform);
            var knx = (ExternalKnx)ProjectJobs.Member(project, "mExternal");
            // A starting value that the form entry below replaces.
            knx.PhysicalAddress = 0x1101;
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                project.CreateNewRow();
                project.CreateNewRow();
                DataGridView grid = ProjectJobs.Grid(project);
                // Only templates whose grid has an Address column need one set for row 1.
                if (grid.Columns.Cast<DataGridViewColumn>().Any(c => c.HeaderText == "Address"))
                    ProjectJobs.Edit(project, grid, 1, "Address", "1");
                // Both rows are switched on through the grid edit path, not by setting fields
                // directly.
                ProjectJobs.Edit(project, grid, 0, "Active", true);
                ProjectJobs.Edit(project, grid, 1, "Active", true);
                // The user types the gateway's KNX address in the form.
                var form = (frmExternalKnx)externalForm;
                // The address is typed as a user would type it.
                form.tb_physicalAddress.Text = "1.2.3";
                // The private update handler is invoked with the text box as sender, as if the box
                // had raised the event.
                form.GetType().GetMethod("UpdateFormInfo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(form, new object[] { form.tb_physicalAddress, EventArgs.Empty });
                // 1.2.3 encodes as (1 << 12) | (2 << 8) | 3 = 4096 + 512 + 3 = 0x1203.
                Assert.Equal(0x1203, knx.PhysicalAddress);

                int firstError = -1;
                // The check has to pass before the XBL is generated.
                Assert.True(project.CheckProject(ref firstError, false, out _, out string message, out _, out _), message);
                byte[] xbl = JalvirixXBL.GenerateXBLFile(project, null);
                // Generating the XBL filled the enabled list with exactly the two rows switched
                // on.
                Assert.Equal(2, knx.EnabledKnxObjects.Count);

                IntesisProject parsed = ProjectJobs.SaveAndParse(project);
                // Reopening gives back the same project class.
                Assert.IsType(project.GetType(), parsed);
                // The XBL of the reopened project has to match the original's, compared block by
                // block.
                Assert.Equal(ProjectJobs.Blocks(xbl), ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(parsed, null)));
            }
        }
    }
}
