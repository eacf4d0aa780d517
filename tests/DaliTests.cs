// Tests of the DALI protocol, its forms and the projects with DALI on the external side.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Projects;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.Inputs;
using Xunit;

namespace QuameTix.Tests
{
    public class DaliTests
    {
        private static DaliEcg Ecg(int shortAddress)
        {
            DaliEcg ecg = JalvirixDali.CreateDefaultECG(new List<DaliEcg>(), shortAddress);
            ecg.DimmingCurve = DALIDimmingCurve.LOGARITHMIC;
            return ecg;
        }

        [Fact]
        public void EcgConfigReply_FillsLevelsGroupsAndScenes()
        {
            var comm = new DaliComm(null, DaliPortType.A, true, true);
            DaliEcg ecg = Ecg(3);

            Assert.True(comm.ParseECGConfig(ecg, "1DL:CMD:A:GETCFG:SA[3];P07[FE];P08[FF];P0A[4];G[0005];S1[FE]", out string error));

            Assert.Equal(100, ecg.MaxLevel);
            Assert.True(ecg.PowerDisabled);
            Assert.Equal(DaliEcgFadeTime.FT2_2, ecg.FadeTime);
            Assert.Equal(new List<int> { 0, 2 }, ecg.Groups);
            Assert.Equal(100, ecg.Scenes.Single(x => x.Index == 1).PercentValue);
        }

        [Fact]
        public void EcgConfigCommand_MasksDisabledLevelsAndUnusedScenes()
        {
            DaliEcg ecg = Ecg(3);
            ecg.FailDisabled = true;
            ecg.Groups = new List<int> { 0, 2 };
            ecg.Scenes.Add(new DaliScene { Index = 1, PercentValue = 100 });

            string command = JalvirixDali.GetAllParamsStringECG(ecg, true, out int count);
            string[] items = command.TrimEnd(';').Split(';');

            Assert.Equal("SA[3]", items[0]);
            Assert.Contains("P8D[FF]", items);
            Assert.Contains("G[0005]", items);
            Assert.Contains("S0[FF]", items);
            Assert.Contains("S1[FE]", items);
            Assert.Equal(items.Length - 1, count);
        }

        [Fact]
        public void InstanceConfigReply_FillsOccupancySettings()
        {
            var comm = new DaliComm(null, DaliPortType.A, true, true);
            DaliInstance instance = JalvirixDali.CreateDefaultInstance(0, new List<DaliInstance>(), true, true, 0, 1);
            instance.Type = DaliInstanceType.OCCUPANCY;

            Assert.True(comm.ParseInstanceConfig(instance, "1DL:CMD:A:IGETCFG:SA[5]:IN[1];P0[8];P1[0];P3[6];", out string error));

            Assert.Equal(8, instance.Resolution);
            Assert.False(instance.InstanceActive);
            Assert.Equal(60, instance.OccConfig.HoldTime);
        }

        [Fact]
        public void ScanLine_PushButtonWithout301_CannotBeLinked()
        {
            const string line = "1DL:CMD:A:IBUSSCAN:SA[5];IN[0];TY[1];RES[8];";

            Assert.True(new DaliComm(null, DaliPortType.A, true).ParseScannedInstance(line, out DaliScannedInstance supported));
            Assert.Equal(DaliInstanceType.PUSH_BUTTONS, supported.Type);
            Assert.True(supported.LinkIsAllowed(out _, out _));

            Assert.True(new DaliComm(null, DaliPortType.A, false).ParseScannedInstance(line, out DaliScannedInstance unsupported));
            Assert.Equal(DaliInstanceType.UNKNOWN, unsupported.Type);
            Assert.False(unsupported.LinkIsAllowed(out string header, out string content));
            Assert.NotEqual("", header);
            Assert.Equal("", content);
        }

        [Fact]
        public void ExternalXbl_CarriesEcgAddressAndDeviceTypes()
        {
            var dali = new ExternalDali(Internal_Protocol.MBS, false, true, true) { EnableRtFeatures = true };
            var port = new DaliPort { Index = 0, ChannelID = 0 };
            DaliEcg ecg = Ecg(3);
            ecg.AdditionalTypes[DaliTypeEcg.COLOUR.GetEcgTypeXblValue()] = true;
            port.EcgList.Add(ecg);
            dali.PortsList = new List<DaliPort> { port };
            dali.EnabledDLECG = new List<List<DaliEcg>> { new List<DaliEcg> { ecg } };
            dali.EnabledDlbjects = new List<DaliObject>();
            dali.EnabledInstances = new List<List<DaliInstance>> { new List<DaliInstance>() };
            dali.EnabledAreas = new List<List<DaliArea>> { new List<DaliArea>() };

            Assert.True(dali.CreateExternalXBLNode(out XblNode protocol, out string message), message);

            var ports = (XblArray)((XblNode)protocol.Items.Single(x => x.tagId == (uint)IOTags.Ports)).Items[0];
            var ecgs = (XblArray)((XblNode)ports.Items[0].Single(x => x.tagId == (uint)IOTags.Ecgs)).Items[0];
            // Count, main type (LED, 6), then the enabled additional type (colour, 8).
            Assert.Equal(new byte[] { 2, 6, 8 }, ecgs.Items[0].Single(x => x.tagId == (uint)IOTags.EcgDeviceType).rawContent);
            Assert.Equal(new byte[] { 3 }, ecgs.Items[0].Single(x => x.tagId == (uint)IOTags.ShortAddress).rawContent);
        }

        [Fact]
        public void ExternalId_LeadsBackToItsSignal()
        {
            var ports = new List<DaliPort> { new DaliPort { ChannelID = 0 }, new DaliPort { ChannelID = 1 } };
            var signals = new List<DaliObject>
            {
                new DaliObject { ConfigID = 7, PortIndex = 0, EcgIndex = 3, Type = DaliSignalType.ECG, SignalIndex = 6, InstanceIndex = -1 },
                new DaliObject { ConfigID = 8, PortIndex = 1, EcgIndex = 3, Type = DaliSignalType.ECG, SignalIndex = 6, InstanceIndex = -1 }
            };
            int id = -1;
            double value = -1;
            string external = JalvirixDali.ConstructDaliExternalID(signals[1], 1).ToString("X8");

            Assert.True(JalvirixDali.ParseCOV("1DL:" + external + "=42.5", ref id, ref value, signals, ports));

            Assert.Equal(8, id);
            Assert.Equal(42.5, value);
        }

        [Fact]
        public void ScanAddress_TakenByAnotherEcgIsRefused()
        {
            var scanned = new List<DaliScannedECG>
            {
                new DaliScannedECG { ShortAddress = 4, RowIndex = 0 },
                new DaliScannedECG { ShortAddress = -1, RowIndex = 1 }
            };

            Assert.False(JalvirixDali.CheckIfValidECGAddress(scanned, "4", 1, out _, out string error));
            Assert.NotEqual("", error);
            Assert.True(JalvirixDali.CheckIfValidECGAddress(scanned, "4", 0, out int own, out _));
            Assert.Equal(4, own);
            Assert.True(JalvirixDali.CheckIfValidECGAddress(scanned, "na", 0, out int none, out _));
            Assert.Equal(-1, none);
            Assert.False(JalvirixDali.CheckIfValidECGAddress(scanned, "64", 1, out _, out _));
        }

        [Fact]
        public void MinAddress_SkipsUsedOnesAndReportsAFullBus()
        {
            var scanned = Enumerable.Range(0, 64).Select(x => new DaliScannedECG { ShortAddress = x }).ToList();

            Assert.False(JalvirixDali.GetMinAddress(scanned, out int full));
            Assert.Equal(64, full);

            scanned.RemoveAt(10);
            Assert.True(JalvirixDali.GetMinAddress(scanned, out int free));
            Assert.Equal(10, free);
        }

        [Fact]
        public void TypeReply_KeepsOnlyKnownDistinctAdditionalTypes()
        {
            // Hex type numbers: 8 is colour and 33 (51) energy report; 2 has no type of its own.
            DaliTypeEcg main = JalvirixDali.ParseTypeString("P04[06,06,08,02,33]", out List<DaliTypeEcg> additional);

            Assert.Equal(DaliTypeEcg.LED, main);
            Assert.Equal(new List<DaliTypeEcg> { DaliTypeEcg.COLOUR, DaliTypeEcg.ENERGY_REPORT }, additional);
            Assert.Equal(DaliTypeEcg.UNKNOWN, JalvirixDali.ParseTypeString("P04[FF]", out _));
        }

        /// <summary>
        /// Calls a handler the program keeps private, as the form events reach it.
        /// </summary>
        internal static object Call(object target, string name, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(x => x.Name == name && x.GetParameters().Length == args.Length && x.GetParameters()[0].ParameterType.IsInstanceOfType(args[0]));
            return method.Invoke(target, args);
        }

        /// <summary>The given number of rooms, as the areas dialog hands them back.</summary>
        internal static List<DaliArea> Rooms(int count)
        {
            return Enumerable.Range(0, count).Select(i => new DaliArea { Index = i, Id = "0-0/1-0/2-" + i, Name = "Room" + i, AppControlConfig = new DaliBinaryInput(0, true, true), GroupTarget = new List<int>() }).ToList();
        }

        /// <summary>
        /// The project saved and its file opened again as the main window does, with its signals
        /// made as on opening; returns the opened project's Signals grid.
        /// </summary>
        internal static DataGridView Reopen(IntesisProject project, out IntesisProject parsed)
        {
            parsed = ProjectJobs.SaveAndParse(project);
            parsed.UpdateNeedSave += (s, e) => { };
            parsed.UpdateSignalsGridView += (s, e) => { };
            return AirConditioningFjHsLgMdMeTests.FillSignals(parsed);
        }

        /// <summary>
        /// A project with one DALI channel (16 groups, group 0 enabled) and one input device with
        /// an enabled instance of the given type, its signals made as the project makes them when
        /// the channel is initialised.
        /// </summary>
        private static T ChannelProject<T>(Func<T> create, Func<T, ExternalDali> daliOf, DaliInstanceType type) where T : IntesisProject
        {
            T project = create();
            project.UpdateNeedSave += (s, e) => { };
            project.UpdateSignalsGridView += (s, e) => { };
            string groups = string.Concat(Enumerable.Range(0, 16).Select(g => "<Group Index='" + g + "' Description='Group " + g + "' Enabled='" + (g == 0) + "' Port='0'/>"));
            var doc = new XmlDocument();
            doc.LoadXml("<ExternalProtocol><DefaultECGParams/><PortList><Port Index='0' ChannelID='0'><UpdateOnInit>False</UpdateOnInit><ECGList/><GroupList>" + groups + "</GroupList></Port></PortList></ExternalProtocol>");
            project.ParseExternalProtocol(doc.DocumentElement);

            ExternalDali dali = daliOf(project);
            DaliInputDevice device = JalvirixDali.CreateDefaultInputDevice(new List<DaliInputDevice>());
            DaliInstance instance = JalvirixDali.CreateDefaultInstance(0, device.Instances, true, false, 0);
            instance.Enabled = true;
            instance.Type = type;
            device.Instances.Add(instance);
            dali.PortsList[0].InputDeviceList.Add(device);
            Call(project, "InitializeSinglePort", dali.PortsList[0], new MyEventArgs(0, true, true));
            return project;
        }

        private static DaliInstance WithType(ExternalDali dali, DaliInstanceType type)
        {
            return new DaliInstance(dali.PortsList[0].InputDeviceList[0].Instances[0]) { Type = type };
        }

        [Fact]
        public void ExternalForm_LoadsItsLayout_SoTheEcgFieldsDoNotLieOnTopOfEachOther()
        {
            using (var form = new frmExternalDali(2))
            {
                Control device = (Control)typeof(frmExternalDali).GetField("p_device", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                List<Control> fields = device.Controls.Cast<Control>().Where(x => x is TextBox || x is ComboBox || x is NumericUpDown).ToList();

                Assert.True(fields.Count > 5);
                Assert.Equal(fields.Count, fields.Select(x => x.Location).Distinct().Count());
                Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
            }
        }

        [Fact]
        public void KnxDali_InstanceOfUnknownType_LeavesTheSignalTableWhole()
        {
            var project = ChannelProject(() => new JalvirixProjectKnxDali(Internal_Protocol.KNX, External_Protocol.DALI, false), x => x.mExternal, DaliInstanceType.OCCUPANCY);
            int before = project.mExternal.DlObjects.Count;

            Call(project, "ModifyInstanceUpdate", WithType(project.mExternal, DaliInstanceType.UNKNOWN), new MyEventArgs(0, 0, 0));

            // The occupancy signal goes and an unknown instance brings none, with no gap in the ids.
            Assert.Equal(before - 1, project.mExternal.DlObjects.Count);
            Assert.Equal(Enumerable.Range(0, before - 1), project.mExternal.DlObjects.Select(x => x.ConfigID));
            Assert.True(project.PopulateSignalsGridView(out List<DataGridViewRow> rows, out string error), error);
        }

        [Fact]
        public void MbsDali_ChannelAndInstanceRebuilds_KeepTheOtherSignalsOfTheChannel()
        {
            var project = ChannelProject(() => new JalvirixProjectMbsDali(Internal_Protocol.MBS, External_Protocol.DALI, false), x => x.mExternal, DaliInstanceType.OCCUPANCY);
            Func<DaliObject, bool> others = x => x.InputDeviceIndex == -1;
            int otherSignals = project.mExternal.DlObjects.Count(others);
            int all = project.mExternal.DlObjects.Count;

            Call(project, "ModifyInstanceUpdate", WithType(project.mExternal, DaliInstanceType.LIGHT), new MyEventArgs(0, 0, 0));

            Assert.True(otherSignals > 0);
            Assert.Equal(otherSignals, project.mExternal.DlObjects.Count(others));
            Assert.Equal(all, project.mExternal.DlObjects.Count);
        }

        /// <summary>
        /// An enabled light instance with a calibration, which gives its signal a conversion of its
        /// own, changed to occupancy: the conversion goes with the signal (it stayed behind in the
        /// operations list).
        /// </summary>
        [Theory]
        [InlineData(typeof(JalvirixProjectKnxDali), Internal_Protocol.KNX)]
        [InlineData(typeof(JalvirixProjectBacnetDali), Internal_Protocol.BACNET)]
        [InlineData(typeof(JalvirixProjectBacnetDali_RT), Internal_Protocol.BACNET)]
        [InlineData(typeof(JalvirixProjectMbsDali), Internal_Protocol.MBS)]
        [InlineData(typeof(JalvirixProjectMbsDali_RT), Internal_Protocol.MBS)]
        public void CalibratedLightInstanceChangedToOccupancy_LeavesNoConversionBehind(Type type, Internal_Protocol internalProtocol)
        {
            Func<IntesisProject, ExternalDali> daliOf = x => (ExternalDali)ProjectJobs.Member(x, "mExternal");
            var project = ChannelProject(() => (IntesisProject)Activator.CreateInstance(type, internalProtocol, External_Protocol.DALI, false), daliOf, DaliInstanceType.OCCUPANCY);
            // The fixed conversions the project keeps first, as when its signals are made.
            type.GetMethod("InitializeConversions").Invoke(project, null);
            int operations = project.mOperations.Count;
            DaliInstance light = WithType(daliOf(project), DaliInstanceType.LIGHT);
            light.LightConfig.Calibration.Measures[0] = new CalibrationMeasure { Lux = 0, Raw = 0 };
            light.LightConfig.Calibration.Measures[1] = new CalibrationMeasure { Lux = 500, Raw = 100 };
            Call(project, "ModifyInstanceUpdate", light, new MyEventArgs(0, 0, 0));
            Assert.Equal(operations + 1, project.mOperations.Count);

            Call(project, "ModifyInstanceUpdate", WithType(daliOf(project), DaliInstanceType.OCCUPANCY), new MyEventArgs(0, 0, 0));

            Assert.Equal(operations, project.mOperations.Count);
        }

        /// <summary>
        /// A colour gear at short address 32 on the first channel of a two-channel 700 Series
        /// Modbus project and one at 0 on the second: no register is given twice (100 registers a
        /// gear ran past the 3200 between channels).
        /// </summary>
        [Fact]
        public void MbsDaliColourGearOfTwoChannels_GetRegistersOfTheirOwn()
        {
            var project = (JalvirixProjectMbsDali_RT)ProjectJobs.FromTemplate("IBOX_MBS_DALI (0) MBS-DALI", PlatformGw.RT);
            AirConditioningFjHsLgMdMeTests.FillSignals(project).Dispose();
            project.mExternal.PortsList.Add(new DaliPort(project.mExternal.PortsList[0]) { Index = 1, ChannelID = 1 });
            foreach (int port in new[] { 0, 1 })
            {
                DaliEcg ecg = Ecg(32 - 32 * port);
                ecg.Index = ecg.ShortAddress;
                ecg.Type = DaliTypeEcg.COLOUR;
                project.mExternal.PortsList[port].EcgList.Add(ecg);
                Call(project, "CreateSignalsWithParamsECG", port, ecg, -1, -1);
            }

            List<int> colour = project.mInternal.MbsObjects.Select(x => x.Address).Where(x => x >= 25000).ToList();
            Assert.NotEmpty(colour);
            Assert.Equal(colour.Count, colour.Distinct().Count());
        }

        /// <summary>
        /// A gear added to a Modbus DALI project: its error point gets the external id of its
        /// DALI signal (its config id), not the next signal's.
        /// </summary>
        [Theory]
        [InlineData(PlatformGw.KTS)]
        [InlineData(PlatformGw.RT)]
        public void MbsDaliGear_GetsTheIdsOfItsDaliSignals(PlatformGw platform)
        {
            IntesisProject project = ProjectJobs.FromTemplate("IBOX_MBS_DALI (0) MBS-DALI", platform);
            AirConditioningFjHsLgMdMeTests.FillSignals(project).Dispose();
            var mbs = (QuameTix.Protocols.MB.Internal.InternalMbs)ProjectJobs.Member(project, "mInternal");
            var dali = (ExternalDali)ProjectJobs.Member(project, "mExternal");
            DaliEcg ecg = Ecg(5);
            ecg.Index = ecg.ShortAddress;
            dali.PortsList[0].EcgList.Add(ecg);
            Call(project, "CreateSignalsWithParamsECG", 0, ecg, -1, -1);

            Assert.Contains(dali.DlObjects, x => x.Type == DaliSignalType.ERROR && x.EcgIndex == 5);
            Assert.Equal(dali.DlObjects.Select(x => x.ExternalID), mbs.MbsObjects.Select(x => x.ExternalID));
        }

        /// <summary>
        /// The broadcast points of a new BACnet or KNX DALI project: the one named Set Fade Time
        /// drives the DALI fade time command (136) and Set Fade Rate the fade rate one (137).
        /// </summary>
        [Theory]
        [InlineData("IBOX_BAC_DALI (0) BACNET-DALI", PlatformGw.KTS)]
        [InlineData("IBOX_BAC_DALI (0) BACNET-DALI", PlatformGw.RT)]
        [InlineData("IBOX_KNX_DALI (0) KNX-DALI", PlatformGw.KTS)]
        public void BroadcastFadePoints_DriveTheirOwnDaliCommand(string template, PlatformGw platform)
        {
            IntesisProject project = ProjectJobs.FromTemplate(template, platform);
            AirConditioningFjHsLgMdMeTests.FillSignals(project).Dispose();
            var dali = (ExternalDali)ProjectJobs.Member(project, "mExternal");
            object internalSide = ProjectJobs.Member(project, "mInternal");
            Func<int, string> name = id => internalSide is QuameTix.Protocols.BAC.Internal.InternalBacNet bac
                ? bac.BacObjects.Single(x => x.ConfigID == id).Name
                : ((QuameTix.Protocols.KNX.Internal.InternalKnx)internalSide).KnxObjects.Single(x => x.ConfigID == id).Description;

            Assert.Contains("Fade Time", name(dali.DlObjects.Single(x => x.Type == DaliSignalType.BDCAST && x.SignalIndex == 136).ConfigID));
            Assert.Contains("Fade Rate", name(dali.DlObjects.Single(x => x.Type == DaliSignalType.BDCAST && x.SignalIndex == 137).ConfigID));
        }

        [Theory]
        [InlineData("IBOX_BAC_DALI (0) BACNET-DALI")]
        [InlineData("IBOX_MBS_DALI (0) MBS-DALI")]
        public void RoomOfA700SeriesProject_KeepsItsSignalsWhenTheFileIsOpenedAgain(string template)
        {
            IntesisProject project = ProjectJobs.FromTemplate(template, PlatformGw.RT);
            AirConditioningFjHsLgMdMeTests.FillSignals(project).Dispose();
            var dali = (ExternalDali)ProjectJobs.Member(project, "mExternal");
            Call(project, "InitializeAreas", Rooms(1), new MyEventArgs(dali.NodesList, dali.PortsList));
            int roomSignals = dali.DlObjects.Count(x => x.Type == DaliSignalType.AREA);

            Reopen(project, out IntesisProject parsed).Dispose();

            Assert.Equal(3, roomSignals);
            Assert.Equal(roomSignals, ((ExternalDali)ProjectJobs.Member(parsed, "mExternal")).DlObjects.Count(x => x.Type == DaliSignalType.AREA));
        }

        [Theory]
        [InlineData("IBOX_BAC_DALI (0) BACNET-DALI")]
        [InlineData("IBOX_MBS_DALI (0) MBS-DALI")]
        public void RoomsOfA700SeriesProject_KeepEachTheirOwnSignalSettingsWhenTheFileIsOpenedAgain(string template)
        {
            IntesisProject project = ProjectJobs.FromTemplate(template, PlatformGw.RT);
            AirConditioningFjHsLgMdMeTests.FillSignals(project).Dispose();
            var dali = (ExternalDali)ProjectJobs.Member(project, "mExternal");
            Call(project, "InitializeAreas", Rooms(2), new MyEventArgs(dali.NodesList, dali.PortsList));
            // The second room's first signal deactivated in the Signals grid.
            ProjectJobs.Edit(project, ProjectJobs.Grid(project), dali.DlObjects.First(x => x.Type == DaliSignalType.AREA && x.AreaIndex == 1).ConfigID, "Active", false);
            Func<IntesisProject, List<string>> active = p =>
            {
                DataGridView grid = ProjectJobs.Grid(p);
                int column = grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == "Active").Index;
                return ((ExternalDali)ProjectJobs.Member(p, "mExternal")).DlObjects.Where(x => x.Type == DaliSignalType.AREA).Select(x => x.AreaIndex + " " + grid.Rows[x.ConfigID].Cells[column].Value).ToList();
            };
            List<string> before = active(project);

            Reopen(project, out IntesisProject parsed).Dispose();

            Assert.Equal(new[] { "0 True", "0 True", "0 True", "1 False", "1 True", "1 True" }, before);
            Assert.Equal(before, active(parsed));
        }

        /// <summary>
        /// Two input devices with an occupancy instance each: the KNX settings of each one's row
        /// stay with it when the file is opened again and after an Excel export and import.
        /// </summary>
        [Fact]
        public void InputDevicesOfAKnxDaliProject_KeepEachTheirOwnSignalSettingsWhenTheFileIsOpenedAgain()
        {
            IntesisProject project = ProjectJobs.FromTemplate("IBOX_KNX_DALI (0) KNX-DALI", PlatformGw.KTS);
            AirConditioningFjHsLgMdMeTests.FillSignals(project).Dispose();
            var devices = new List<DaliInputDevice>();
            for (int i = 0; i < 2; i++)
            {
                DaliInputDevice device = JalvirixDali.CreateDefaultInputDevice(devices);
                DaliInstance instance = JalvirixDali.CreateDefaultInstance(i, device.Instances, false, false, 0);
                instance.Enabled = true;
                device.Instances.Add(instance);
                devices.Add(device);
            }
            Call(project, "InitializeInputDevices", devices, new MyEventArgs(0));
            // The second device's occupancy row deactivated in the Signals grid.
            var dali = (ExternalDali)ProjectJobs.Member(project, "mExternal");
            ProjectJobs.Edit(project, ProjectJobs.Grid(project), dali.DlObjects.First(x => x.Type == DaliSignalType.INSTANCE && x.InputDeviceIndex == 1).ConfigID, "Active", false);
            Func<DataGridView, List<string>> occupancy = grid =>
            {
                Func<string, int> column = header => grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == header).Index;
                return grid.Rows.Cast<DataGridViewRow>().Where(r => r.Cells[column("Unit")].Value as string != "-" && !r.IsNewRow)
                    .Select(r => r.Cells[column("Unit")].Value + " " + r.Cells[column("Active")].Value + " " + r.Cells[column("Sending address")].Value).ToList();
            };

            List<string> opened = occupancy(Reopen(project, out _));
            // Exported to Excel and imported back, replacing, as the Signals tab does.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "knxdali_" + Guid.NewGuid().ToString("N") + ".xlsx");
            DataGridView exported = ProjectJobs.Grid(project);
            exported.AllowUserToAddRows = false;
            Assert.True(new JalvirixExcel(file, exported, project).Generate(out var exportError), exportError.ToString());
            var excel = new ExcelParser(file, project);
            Assert.True(excel.Parse(out var parseError, out _, out List<DataGridViewRow> excelRows), parseError.ToString());
            System.IO.File.Delete(file);
            project.PopulateProjectFromExcelRows(excelRows, QuameTix.Enums.ImportExcelMode.REPLACE);

            var expected = new[] { "Input device 1 - Instance 1 True 12/0/0", "Input device 2 - Instance 1 False 12/0/10" };
            Assert.Equal(expected, opened);
            Assert.Equal(expected, occupancy(ProjectJobs.Grid(project)));
        }

        [Fact]
        public void OccupancyTimes_KeepTheirFractionsThroughTheProjectFile()
        {
            var culture = new CultureInfo("en-US");
            var config = new OccupancyConfiguration { DeadTime = 0.1f, HoldTime = 2.5f };
            var doc = new XmlDocument();
            var node = (XmlNode)typeof(OccupancyConfiguration).GetMethod("ToXML", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(config, new object[] { doc, culture });

            var copy = new OccupancyConfiguration(node, culture);

            Assert.Equal(0.1f, copy.DeadTime);
            Assert.Equal(2.5f, copy.HoldTime);
        }
    }

    [Collection("Forms shown in a window")]
    public class DaliProjectTests
    {
        // The three DALI pairs on each platform (V6 and 700 Series).
        public static IEnumerable<object[]> DaliProjectTypes =>
            from template in new[] { "IBOX_BAC_DALI (0) BACNET-DALI", "IBOX_KNX_DALI (0) KNX-DALI", "IBOX_MBS_DALI (0) MBS-DALI" }
            from platform in new[] { PlatformGw.KTS, PlatformGw.RT }
            select new object[] { template, platform };

        /// <summary>A DALI project opened from its template with its signals made, and its DALI side.</summary>
        private static IntesisProject Open(string template, PlatformGw platform, out ExternalDali dali)
        {
            IntesisProject project = ProjectJobs.FromTemplate(template, platform);
            AirConditioningFjHsLgMdMeTests.FillSignals(project).Dispose();
            dali = (ExternalDali)ProjectJobs.Member(project, "mExternal");
            return project;
        }

        /// <summary>
        /// Adds the given number of gear to the first port through the DALI form, as its button
        /// does with the gear folder selected; returns the form's device tree.
        /// </summary>
        private static TriStateTreeView AddGear(Form externalForm, int count)
        {
            var tree = (TriStateTreeView)ProjectJobs.Member(externalForm, "tv_devices");
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            ((NumericUpDown)ProjectJobs.Member(externalForm, "nb_ecgToAdd")).Value = count;
            ProjectJobs.Press(externalForm, "b_addECG");
            return tree;
        }

        /// <summary>
        /// The copy dialogs of an input device and of an instance: the item chosen gives the
        /// device and instance it stands for, though the source shows the same text (the first
        /// device and instance of that text were given, the source itself here).
        /// </summary>
        [Fact]
        public void CopyDialog_ItemChosen_GivesItsOwnDeviceThoughTheSourceShowsTheSameText()
        {
            var devices = new List<DaliInputDevice>();
            for (int i = 0; i < 2; i++)
            {
                DaliInputDevice device = JalvirixDali.CreateDefaultInputDevice(devices);
                // As cloning one device a second time names its first clone again.
                device.Description = "Input device 1_0";
                device.Instances.Add(JalvirixDali.CreateDefaultInstance(i, device.Instances, false, false, 0));
                devices.Add(device);
            }
            using (var copy = new frmDaliCopy(devices, devices[0]))
            {
                copy.Show();
                ((ListBox)ProjectJobs.Member(copy, "lb_items")).SetSelected(0, true);
                ProjectJobs.Press(copy, "b_save");
                Assert.Equal(new[] { 1 }, copy.SelectedInputDevices);
            }
            using (var copy = new frmDaliCopy(devices, devices[0].Instances[0], 0))
            {
                copy.Show();
                ((ListBox)ProjectJobs.Member(copy, "lb_items")).SetSelected(0, true);
                ProjectJobs.Press(copy, "b_save");
                Assert.Equal(new[] { 1 }, copy.SelectedInputDevices);
                Assert.Equal(new[] { 0 }, copy.SelectedInstances.Single());
            }
        }

        /// <summary>
        /// The scenes dialog of a colour gear with the RT features off: a scene the gear did not
        /// have, ticked and saved, comes with the dialog's first colour (its colour box was never
        /// made, and saving threw).
        /// </summary>
        [Fact]
        public void EcgScenesWithoutRtFeatures_SceneTickedOnAColourGear_IsSavedWithItsColour()
        {
            DaliEcg ecg = JalvirixDali.CreateDefaultECG(new List<DaliEcg>(), 0);
            ecg.Type = DaliTypeEcg.COLOUR;
            ecg.ColourType = DaliTypeColor.RGB;
            using (ProjectJobs.BareMainWindow())
            using (var scenes = new frmEcgScenes(ecg, JalvirixDali.GetDefaultScenes(), false))
            {
                scenes.Show();
                ((CheckBox)ProjectJobs.Member(scenes, "cb_s3")).Checked = true;
                ProjectJobs.Press(scenes, "b_save");

                DaliScene scene = Assert.Single(scenes.SelectedScenes);
                Assert.Equal(3, scene.Index);
                Assert.Equal("8700FF", scene.ColorRGB);
            }
        }

        [Theory]
        [MemberData(nameof(DaliProjectTypes))]
        public void NewProject_DevicesAddedAndCheckedInTheForm_GiveSignalsThatAreSavedAndReadBack(string template, PlatformGw platform)
        {
            // Opened as the main window opens a project: a file of the program's version
            // (0.0.0.0) has its signals rebuilt from its devices, the new one and the one read back.
            IntesisProject project = Open(template, platform, out ExternalDali dali);
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                var tree = AddGear(externalForm, 1);
                tree.SelectedNode = tree.Nodes[0].Nodes[1];
                ProjectJobs.Press(externalForm, "b_addInputDevice");
                tree.SelectedNode = tree.Nodes[0].Nodes[1].Nodes[0];
                ProjectJobs.Press(externalForm, "b_addInstance");
                tree.Nodes[0].Nodes[0].Nodes[0].Checked = true;
                tree.Nodes[0].Nodes[1].Nodes[0].Nodes[0].Checked = true;

                Assert.Contains(dali.DlObjects, x => x.Type == DaliSignalType.ECG && x.EcgIndex == 0);
                Assert.Contains(dali.DlObjects, x => x.Type == DaliSignalType.INSTANCE && x.InputDeviceIndex == 0);
                Assert.True(project.PopulateSignalsGridView(out List<DataGridViewRow> rows, out string error), error);
                Assert.Equal(dali.DlObjects.Count, rows.Count);
                int firstError = -1;
                Assert.True(project.CheckProject(ref firstError, false, out _, out string message, out _, out _), message);
                byte[] xbl = JalvirixXBL.GenerateXBLFile(project, null);

                DaliTests.Reopen(project, out IntesisProject parsed).Dispose();
                Assert.IsType(project.GetType(), parsed);
                Assert.Equal(dali.DlObjects.Count, ((ExternalDali)ProjectJobs.Member(parsed, "mExternal")).DlObjects.Count);
                Assert.Equal(ProjectJobs.Blocks(xbl), ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(parsed, null)));
            }
        }

        /// <summary>
        /// The Signals grid of a project with two gear, an input device's instance and, where the
        /// type has them, two rooms exported to Excel and imported back, replacing and adding, as
        /// the Signals tab does: each row comes back with its gear, device or room and the Active
        /// the file gives it (the import cut a gear's unit text at a '-' that the export does not
        /// write, and threw; it looked for the device's name among the instances' names; KNX read
        /// a DALI cell as a conversions text; adding had no way for fixed rows).
        /// </summary>
        [Theory]
        [MemberData(nameof(DaliProjectTypes))]
        public void SignalsExportedToExcel_ImportBackWithTheirGearRoomAndActive(string template, PlatformGw platform)
        {
            IntesisProject project = Open(template, platform, out ExternalDali dali);
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dali_" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                var tree = AddGear(externalForm, 2);
                tree.Nodes[0].Nodes[0].Checked = true;
                tree.SelectedNode = tree.Nodes[0].Nodes[1];
                ProjectJobs.Press(externalForm, "b_addInputDevice");
                tree.SelectedNode = tree.Nodes[0].Nodes[1].Nodes[0];
                ProjectJobs.Press(externalForm, "b_addInstance");
                tree.Nodes[0].Nodes[1].Nodes[0].Nodes[0].Checked = true;
                if (project.GetType().GetMethod("InitializeAreas", BindingFlags.Instance | BindingFlags.NonPublic) != null)
                    DaliTests.Call(project, "InitializeAreas", DaliTests.Rooms(2), new MyEventArgs(dali.NodesList, dali.PortsList));
                // The second gear's first signal, the second room's last (or, with no rooms, the
                // first broadcast signal) and, on V6, the instance's first deactivated, then exported.
                var changed = new List<int> { dali.DlObjects.First(x => x.EcgIndex == 1).ConfigID, (dali.DlObjects.LastOrDefault(x => x.Type == DaliSignalType.AREA) ?? dali.DlObjects.First(x => x.Type == DaliSignalType.BDCAST)).ConfigID };
                if (platform == PlatformGw.KTS)
                    changed.Add(dali.DlObjects.First(x => x.Type == DaliSignalType.INSTANCE).ConfigID);
                DataGridView grid = ProjectJobs.Grid(project);
                grid.AllowUserToAddRows = false;
                foreach (int row in changed)
                    ProjectJobs.Edit(project, grid, row, "Active", false);
                Func<List<string>> rows = () => ProjectJobs.Grid(project).Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToList();
                List<string> exported = rows();
                Assert.True(new JalvirixExcel(file, grid, project).Generate(out var exportError), exportError.ToString());

                foreach (QuameTix.Enums.ImportExcelMode mode in new[] { QuameTix.Enums.ImportExcelMode.REPLACE, QuameTix.Enums.ImportExcelMode.ADD })
                {
                    foreach (int row in changed)
                        ProjectJobs.Edit(project, ProjectJobs.Grid(project), row, "Active", true);
                    Assert.NotEqual(exported, rows());
                    var parser = new ExcelParser(file, project);
                    Assert.True(parser.Parse(out var parseError, out _, out List<DataGridViewRow> excelRows), parseError.ToString());
                    Assert.All(excelRows, r => Assert.True(parser.CheckRowIntegrity(r, out _, out string error), error));
                    using (ProjectJobs.AnswerDialogs(null))
                        project.PopulateProjectFromExcelRows(excelRows, mode);

                    Assert.Equal(exported.Select(r => mode + r), rows().Select(r => mode + r));
                }
            }
            System.IO.File.Delete(file);
        }

        [Theory]
        [MemberData(nameof(DaliProjectTypes))]
        public void GearTypeChangedInTheForm_KeepsTheOtherSignalsAndOneErrorRow(string template, PlatformGw platform)
        {
            IntesisProject project = Open(template, platform, out ExternalDali dali);
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                var tree = AddGear(externalForm, 2);
                tree.Nodes[0].Nodes[0].Checked = true;
                Func<List<string>> others = () => dali.DlObjects.Where(x => x.EcgIndex != 0).Select(x => x.Type + " " + x.EcgIndex + " " + x.SignalSpecIndex).ToList();
                List<string> before = others();
                int gear = dali.DlObjects.Count(x => x.EcgIndex == 0);

                // The first gear chosen in the tree and its type changed from LED to fluorescent.
                tree.SelectedNodes = new List<TreeNode> { tree.Nodes[0].Nodes[0].Nodes[0] };
                tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0];
                var type = (ComboBox)ProjectJobs.Member(externalForm, "cb_ecgType");
                type.SelectedIndex = JalvirixDali.GetIndexFromEcgType(DaliTypeEcg.FLUORESCENT, false);
                ProjectJobs.Raise(externalForm, "cb_ecgType_Validated", type, EventArgs.Empty);

                Assert.Equal(DaliTypeEcg.FLUORESCENT, dali.PortsList[0].EcgList[0].Type);
                Assert.Contains(before, x => x.StartsWith("ECG 1 "));
                Assert.Contains(before, x => x.StartsWith("BDCAST "));
                Assert.Equal(before, others());
                Assert.Single(dali.DlObjects, x => x.EcgIndex == 0 && x.Type == DaliSignalType.ERROR);
                Assert.NotEqual(gear, dali.DlObjects.Count(x => x.EcgIndex == 0));
                Assert.True(((Control)ProjectJobs.Member(externalForm, "p_fluorescent")).Visible);

                // Both gear chosen, the first already fluorescent: the second takes the type too.
                tree.SelectedNodes = new List<TreeNode> { tree.Nodes[0].Nodes[0].Nodes[0], tree.Nodes[0].Nodes[0].Nodes[1] };
                ProjectJobs.Raise(externalForm, "cb_ecgType_Validated", type, EventArgs.Empty);
                Assert.Equal(DaliTypeEcg.FLUORESCENT, dali.PortsList[0].EcgList[1].Type);
            }
        }

        /// <summary>
        /// The type of a gear, and of an instance, left unticked changed in the DALI form: the
        /// project is marked to be saved (a disabled gear's handler, and KNX's for an instance,
        /// returned before it, so closing lost the change without asking).
        /// </summary>
        [Theory]
        [MemberData(nameof(DaliProjectTypes))]
        public void TypeOfADisabledGearOrInstanceChangedInTheForm_MarksTheProjectToBeSaved(string template, PlatformGw platform)
        {
            IntesisProject project = Open(template, platform, out ExternalDali dali);
            int saves = 0;
            project.UpdateNeedSave += (s, e) => saves++;
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                var tree = AddGear(externalForm, 1);
                tree.SelectedNode = tree.Nodes[0].Nodes[1];
                ProjectJobs.Press(externalForm, "b_addInputDevice");
                tree.SelectedNode = tree.Nodes[0].Nodes[1].Nodes[0];
                ProjectJobs.Press(externalForm, "b_addInstance");
                foreach (var (node, box) in new[] { (tree.Nodes[0].Nodes[0].Nodes[0], "cb_ecgType"), (tree.Nodes[0].Nodes[1].Nodes[0].Nodes[0], "cb_instanceType") })
                {
                    tree.SelectedNodes = new List<TreeNode> { node };
                    tree.SelectedNode = node;
                    var type = (ComboBox)ProjectJobs.Member(externalForm, box);
                    type.SelectedIndex = type.SelectedIndex == 0 ? 1 : 0;
                    saves = 0;
                    ProjectJobs.Raise(externalForm, box + "_Validated", type, EventArgs.Empty);
                    Assert.True(saves > 0, box);
                }
                Assert.False(dali.PortsList[0].EcgList[0].Enabled);
                Assert.DoesNotContain(dali.DlObjects, x => x.EcgIndex == 0 || x.InputDeviceIndex == 0);
            }
        }

        /// <summary>
        /// The first of two gear deleted in the DALI form and its question answered Yes: none of
        /// its rows is left, its error row included, the second's come once each under its new
        /// index and the rest stay, so the project checks and counts its active signals (rows left
        /// behind pointed past the gear list and threw).
        /// </summary>
        [Theory]
        [MemberData(nameof(DaliProjectTypes))]
        public void GearDeletedInTheForm_LeavesNoneOfItsRowsAndRenumbersTheNext(string template, PlatformGw platform)
        {
            IntesisProject project = Open(template, platform, out ExternalDali dali);
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                var tree = AddGear(externalForm, 2);
                tree.Nodes[0].Nodes[0].Checked = true;
                Func<int, List<string>> rows = ecg => dali.DlObjects.Where(x => x.EcgIndex == ecg).Select(x => x.Type + " " + x.PortIndex + " " + x.SignalSpecIndex).ToList();
                List<string> second = rows(1), others = rows(-1);

                tree.SelectedNodes = new List<TreeNode> { tree.Nodes[0].Nodes[0].Nodes[0] };
                tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0];
                using (var yes = new Timer { Interval = 200 })
                {
                    yes.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).SelectMany(f => f.Controls.OfType<Button>()).FirstOrDefault(b => b.Text.Replace("&", "") == "Yes")?.PerformClick();
                    yes.Start();
                    ProjectJobs.Press(externalForm, "b_deleteECG");
                }

                Assert.Single(dali.PortsList[0].EcgList);
                Assert.Contains(second, x => x.StartsWith("ERROR "));
                Assert.Equal(second, rows(0));
                Assert.Equal(others, rows(-1));
                Assert.Equal(dali.DlObjects.Count, second.Count + others.Count);
                project.GetActiveSignals();
                int firstError = -1;
                Assert.True(project.CheckProject(ref firstError, false, out _, out string message, out _, out _), message);
            }
        }

        /// <summary>
        /// Gear of two channels chosen together and the delete answered Yes: the selection spans
        /// two channels, so the first channel keeps its gear (both were looked up in the first
        /// channel, which lost a gear that was not chosen).
        /// </summary>
        [Fact]
        public void GearOfTwoChannelsDeletedTogether_LeaveTheFirstChannelsOtherGear()
        {
            IntesisProject project = Open("IBOX_KNX_DALI (0) KNX-DALI", PlatformGw.KTS, out ExternalDali dali);
            dali.PortsList.Add(new DaliPort(dali.PortsList[0]) { ChannelID = 1 });
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                var tree = AddGear(externalForm, 2);
                tree.SelectedNode = tree.Nodes[1].Nodes[0];
                ((NumericUpDown)ProjectJobs.Member(externalForm, "nb_ecgToAdd")).Value = 1;
                ProjectJobs.Press(externalForm, "b_addECG");

                tree.SelectedNodes = new List<TreeNode> { tree.Nodes[0].Nodes[0].Nodes[1], tree.Nodes[1].Nodes[0].Nodes[0] };
                tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[1];
                using (var yes = new Timer { Interval = 200 })
                {
                    yes.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).SelectMany(f => f.Controls.OfType<Button>()).FirstOrDefault(b => b.Text.Replace("&", "") == "Yes")?.PerformClick();
                    yes.Start();
                    ProjectJobs.Press(externalForm, "b_deleteECG");
                }

                Assert.Equal(tree.Nodes[0].Nodes[0].Nodes.Count, dali.PortsList[0].EcgList.Count);
                Assert.Equal(2, dali.PortsList[0].EcgList.Count);
            }
        }

        [Theory]
        [MemberData(nameof(DaliProjectTypes))]
        public void FailSignalModeChangedInTheForm_RenamesTheErrorSignalsAndKeepsAllOthersOnce(string template, PlatformGw platform)
        {
            IntesisProject project = Open(template, platform, out ExternalDali dali);
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                var tree = AddGear(externalForm, 1);
                tree.Nodes[0].Nodes[0].Checked = true;
                Func<List<string>> signals = () => dali.DlObjects.Select(x => x.Type + " " + x.EcgIndex + " " + x.SignalSpecIndex).OrderBy(x => x).ToList();
                Func<List<string>> errorRows = () =>
                {
                    Assert.True(project.PopulateSignalsGridView(out List<DataGridViewRow> rows, out string error), error);
                    return dali.DlObjects.Where(x => x.Type == DaliSignalType.ERROR).Select(x => string.Join("|", rows[x.ConfigID].Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToList();
                };
                List<string> before = signals();
                List<string> errorsBefore = errorRows();

                // The channel's fail signal mode chosen in its list, which is then left.
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                var mode = (ComboBox)ProjectJobs.Member(externalForm, "cb_failSignalMode");
                mode.SelectedIndex = (int)DaliFailSignalMode.COMM;
                ProjectJobs.Validated(mode);

                Assert.Equal(DaliFailSignalMode.COMM, dali.PortsList[0].FailSignalMode);
                Assert.Contains(before, x => x.StartsWith("BDCAST "));
                Assert.Equal(before, signals());
                Assert.Single(errorRows());
                Assert.Empty(errorRows().Intersect(errorsBefore));
                int firstError = -1;
                Assert.True(project.CheckProject(ref firstError, false, out _, out string message, out _, out _), message);
            }
        }
    }
}
