// Tests of the project types ProjectParser creates for KNX/Modbus - Hisense/Hitachi, KNX - Fujitsu
// (KTS) and WMP - Panasonic (RT_AIR).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Projects;
using QuameTix.Protocols.FJ;
using QuameTix.Protocols.HS;
using QuameTix.Protocols.KNX;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.PA;
using Xunit;

namespace QuameTix.Tests
{
    /// <summary>
    /// Each test builds a project with the same constructor arguments the parser uses, silences its
    /// events, fills in units or lines, calls RecreateSignals and then checks row counts, register
    /// addresses or licence checks.
    /// </summary>
    public class NewProjectTypesTests
    {
        /// <summary>
        /// Shared version argument for every RecreateSignals call in these tests.
        /// </summary>
        private static readonly Version NoVersion = new Version(0, 0, 0, 0);

        // The rebuild raises the grid and save events, which have no window to go to here.
        private static void Quiet(IntesisProject project)
        {
            // Each test calls Quiet right after constructing the project, so all three events
            // already have a handler before RecreateSignals or PreXBLActions runs.
            project.UpdateSignalsGridView += (s, e) => { };
            project.UpdateNeedSave += (s, e) => { };
            project.UpdateThisSignalGridView += (s, e) => { };
        }

        // Two enabled indoor units on outdoor units 0 and 3, and a disabled one on outdoor unit 5.
        private static List<HsUnit> HsUnits()
        {
            // The tests look objects up by UnitID 0, 1 and 2 and by Ouid 0, 3 and 5, which line up
            // with these three units.
            return new List<HsUnit>
            {
                new HsUnit { Index = 0, Enabled = true, OutdoorUnit = 0, IndoorUnit = 0, Description = "" },
                new HsUnit { Index = 1, Enabled = true, OutdoorUnit = 3, IndoorUnit = 1, Description = "" },
                new HsUnit { Index = 2, Enabled = false, OutdoorUnit = 5, IndoorUnit = 2, Description = "" }
            };
        }

        private static int RowCount(IntesisProject project)
        {
            // The population error is passed as the assertion message, so a failure shows why;
            // each signal the rebuild created becomes one row.
            Assert.True(project.PopulateSignalsGridView(out List<DataGridViewRow> rows, out string error), error);
            return rows.Count;
        }

        /// <summary>
        /// Finds the HsObject by unit, outdoor unit and signal spec, then reads the Modbus object
        /// at the same position, which relies on HsObjects and MbsObjects being parallel lists;
        /// callers pass -1 for whichever of unit and outdoor unit does not apply.
        /// </summary>
        private static int RegisterOf(JalvirixProjectMbsHs project, int unit, int ou, int spec)
        {
            int index = project.mExternal.HsObjects.FindIndex(x => x.UnitID == unit && x.Ouid == ou && x.SignalSpecIndex == spec);
            return project.mInternal.MbsObjects[index].Address;
        }

        [Fact]
        public void KnxHs_HitachiAsTheParserMakesIt_BuildsTheBlocksOfTheEnabledUnits()
        {
            // The application id comes from the external protocol argument, so passing the other
            // external protocol to the same class yields a different AppId.
            var project = new JalvirixProjectKnxHs(Internal_Protocol.KNX_HVAC, External_Protocol.HITACHI, false);
            Quiet(project);
            Assert.Equal(AppId.HI_AC_KNX, project.ApplicationID);
            // The licence comment is a static lookup and does not depend on the project built
            // above.
            Assert.Equal("Indoor Units: 64", JalvirixLicense.GetLicenseComment("64", JalvirixLicense.S_HS_AC_KNX));

            // UnitList is replaced before the rebuild; RecreateSignals builds the object lists
            // from it.
            project.mExternal.UnitList = HsUnits();
            project.RecreateSignals(NoVersion);

            // 5 objects for all units, 8 per outdoor unit in use (0 and 3), 38 per enabled indoor
            // unit with the default KNX options; nothing for the disabled unit or its outdoor unit.
            Assert.Equal(5 + 2 * 8 + 2 * 38, RowCount(project));
            // One enabled indoor unit on its own accounts for the 38 per-unit objects counted
            // above.
            Assert.Equal(38, project.mExternal.HsObjects.Count(x => x.UnitID == 1));
            // The disabled unit gets no objects, and neither does outdoor unit 5, since only that
            // disabled unit uses it.
            Assert.DoesNotContain(project.mExternal.HsObjects, x => x.UnitID == 2 || x.Ouid == 5);
        }

        [Fact]
        public void KnxHs_StatusObjectsReadingOneUnitSignal_ShareALinkTable()
        {
            var project = new JalvirixProjectKnxHs(Internal_Protocol.KNX_HVAC, External_Protocol.HISENSE, false);
            Quiet(project);
            // BitStatusEnabled is set before the rebuild so that the mode signal gets its extra
            // 1-bit status objects.
            project.mInternal.OperatingModeConfig = new OperatingMode { BitStatusEnabled = true };
            project.mExternal.UnitList = HsUnits().Take(1).ToList();
            project.RecreateSignals(NoVersion);

            // The link-table fields below are checked only after PreXBLActions has succeeded.
            Assert.True(project.PreXBLActions(out string error), error);

            // The 20.105 mode status and the five 1-bit mode statuses all read the unit's mode.
            List<HsObject> modeStatus = project.mExternal.EnabledHsObjects
                .Where(x => x.UnitID == 0 && x.IsStatus && x.SignalIndex == JalvirixHs.SIGNAL_OPMODE).ToList();
            // One 20.105 status plus five 1-bit statuses gives 6.
            Assert.Equal(6, modeStatus.Count);
            Assert.All(modeStatus, x => Assert.True(x.UseLinkTable));
            // All six carry the same ConversionID and the same ExternalID, so they go through one
            // shared link-table entry.
            Assert.All(modeStatus, x => Assert.Equal(255, x.ConversionID));
            Assert.Single(modeStatus.Select(x => x.ExternalID).Distinct());
            // A signal with one status object points straight at its KNX object.
            HsObject onOff = project.mExternal.EnabledHsObjects.Single(x => x.UnitID == 0 && x.IsStatus && x.SignalIndex == JalvirixHs.SIGNAL_ONOFF);
            Assert.False(onOff.UseLinkTable);
            // ExternalID is the position of the matching KNX object among the enabled KNX objects
            // only, so disabled KNX objects do not count toward it.
            Assert.Equal(project.mInternal.EnabledKnxObjects.FindIndex(x => x.ConfigID == onOff.ConfigID), onOff.ExternalID);
        }

        [Fact]
        public void KnxHsRt_AsTheParserMakesIt_TakesTheRtLicenceAndTheConsumptionObjects()
        {
            // The RT variant keeps the HS_AC_KNX application id but reports the RT_AIR platform.
            var project = new JalvirixProjectKnxHs_RT(Internal_Protocol.KNX_HVAC, External_Protocol.HISENSE, false);
            Quiet(project);
            Assert.Equal(AppId.HS_AC_KNX, project.ApplicationID);
            Assert.Equal(PlatformGw.RT_AIR, project.Platform);
            // RT licence lookups take the numeric application id as a string.
            Assert.Equal("Small", JalvirixLicense.GetLicenseString("1", ((int)AppId.HS_AC_KNX).ToString()));
            Assert.Equal("64 Indoor Units", JalvirixLicense.GetLicenseCommentS700("2", ((int)AppId.HS_AC_KNX).ToString()));

            project.mExternal.UnitList = HsUnits().Take(1).ToList();
            // The consumption function is switched on before the rebuild, so its objects are part
            // of the new signal list.
            project.mExternal.ConsumptionFunc.Enabled = true;
            project.RecreateSignals(NoVersion);

            // The consumption function adds total, today and yesterday to the indoor unit.
            Assert.Equal(5 + 8 + 38 + 3, RowCount(project));
        }

        [Fact]
        public void MbsHs_HisenseAsTheParserMakesIt_PlacesTheRegistersByUnit()
        {
            var project = new JalvirixProjectMbsHs(Internal_Protocol.MBS, External_Protocol.HISENSE, false);
            Quiet(project);
            Assert.Equal(AppId.HS_AC_MBS, project.ApplicationID);
            Assert.Equal("Indoor Units: 16", JalvirixLicense.GetLicenseComment("16", JalvirixLicense.S_HS_AC_MBS));

            project.mExternal.UnitList = HsUnits();
            project.RecreateSignals(NoVersion);

            // Over Modbus each enabled indoor unit has 29 objects instead of 38, so 5 + 16 + 58 =
            // 79 rows.
            Assert.Equal(5 + 2 * 8 + 2 * 29, RowCount(project));
            // Setpoint (4) of indoor unit 1 and communication status (7) of outdoor unit 3.
            Assert.Equal(204, RegisterOf(project, 1, -1, 4));
            Assert.Equal(10037, RegisterOf(project, -1, 3, 7));
        }

        [Fact]
        public void MbsHsRt_MultipleSlaves_EachUnitAnswersOnItsOwnSlaveFromRegisterZero()
        {
            var project = new JalvirixProjectMbsHs_RT(Internal_Protocol.MBS, External_Protocol.HITACHI, false);
            Quiet(project);
            Assert.Equal(AppId.HI_AC_MBS, project.ApplicationID);
            Assert.Equal("XXS", JalvirixLicense.GetLicenseString("4", ((int)AppId.HS_AC_MBS).ToString()));

            // With MULTIPLE slave addressing, the same setpoint of unit 1 sits at register 4
            // instead of 204 as in the single-slave layout above.
            project.mInternal.SlaveAddressMode = SlaveAddressMode.MULTIPLE;
            project.mExternal.UnitList = HsUnits();
            project.RecreateSignals(NoVersion);

            // Slaves: all units, outdoor units 0 and 3, indoor units 0 and 1.
            Assert.Equal(5, project.mInternal.MbSlavesArray.Count);
            // Setpoint (4) of indoor unit 1 starts from register zero on its own slave.
            Assert.Equal(4, RegisterOf(project, 1, -1, 4));
            // The slave index ranges are compared only after PreXBLActions has succeeded.
            Assert.True(project.PreXBLActions(out string error), error);
            // The registers of each slave follow those of the slave before it.
            for (int i = 1; i < project.mInternal.MbSlavesArray.Count; i++)
            {
                // If slave i-1 ends at IndexLast n, slave i must start at n + 1, so the ranges
                // neither overlap nor leave gaps.
                Assert.Equal(project.mInternal.MbSlavesArray[i - 1].IndexLast + 1, project.mInternal.MbSlavesArray[i].IndexFirst);
            }
        }

        [Fact]
        public void KnxFj_AsTheParserMakesIt_IsTheKtsFujitsuGateway()
        {
            var project = new JalvirixProjectKnxFj(Internal_Protocol.KNX_HVAC, External_Protocol.FUJITSU, false);
            Quiet(project);
            Assert.Equal(AppId.FJ_AC_KNX, project.ApplicationID);
            Assert.Equal(PlatformGw.KTS, project.Platform);
            // The KTS gateway offers exactly one order code.
            Assert.Equal(new[] { "INKNXFGLxxxO000" }, project.GetOrderCodes());
            // Licence "16" sets MaxIndoorUnits to 16.
            project.UpdateProjectLicense("16");
            Assert.Equal(16, project.mExternal.MaxIndoorUnits);

            // One enabled indoor air unit at index 0 is the whole configuration before the
            // rebuild.
            project.mExternal.AirUnits = new List<FjAirUnit> { new FjAirUnit { Index = 0, Enabled = true, IsIndoor = true, Description = "IU" } };
            project.RecreateSignals(NoVersion);

            // Each FjObject becomes one grid row.
            Assert.Equal(project.mExternal.FjObjects.Count, RowCount(project));
            Assert.Contains(project.mExternal.FjObjects, x => x.AirUnitID == 0);
        }

        /// <summary>
        /// The index passed in becomes the line index; the line is enabled as well as its first
        /// unit.
        /// </summary>
        private static PALine PaLine(int index)
        {
            // The default line of the program: 64 disabled units; the first one is enabled.
            var line = new PALine(index) { Enabled = true };
            line.UnitsList[0].Enabled = true;
            return line;
        }

        [Fact]
        public void WmpPaRt_AsTheParserMakesIt_TakesTheRtPanasonicLicences()
        {
            var project = new JalvirixProjectWMPPA_RT(Internal_Protocol.WMP, External_Protocol.PA, false);
            Quiet(project);
            Assert.Equal(AppId.PA_AC_MBS, project.ApplicationID);
            Assert.Equal(PlatformGw.RT_AIR, project.Platform);
            // The RT project offers four licences.
            Assert.Equal(4, project.GetAvailableLicense().Length);
            // Licence "3" allows 2 lines and 50 × 64 × 2 = 6400 objects.
            project.UpdateProjectLicense("3");
            Assert.Equal(2, project.mExternal.MaxLines);
            Assert.Equal(50 * 64 * 2, project.mInternal.MaxObjects);

            project.mExternal.LinesList = new List<PALine> { PaLine(0) };
            project.RecreateSignals(NoVersion);

            Assert.Equal(project.mExternal.PaObjects.Count, RowCount(project));
            // Only unit 0 of the line is enabled, and it contributes 8 objects.
            Assert.Equal(8, project.mExternal.PaObjects.Count(x => x.UnitID == 0));
        }

        [Fact]
        public void WmpPaRt_SecondLineOnAOneLineLicence_IsOnlyRefusedWhenConnected()
        {
            var kts = new JalvirixProjectWMPPA(Internal_Protocol.WMP, External_Protocol.PA, false);
            var rt = new JalvirixProjectWMPPA_RT(Internal_Protocol.WMP, External_Protocol.PA, false);
            // Both projects get two lines; KTS has licence "16" and RT licence "1".
            foreach (JalvirixProjectWMPPA project in new[] { kts, rt })
            {
                Quiet(project);
                project.UpdateProjectLicense(project == kts ? "16" : "1");
                project.mExternal.LinesList = new List<PALine> { PaLine(0), PaLine(1) };
                project.RecreateSignals(NoVersion);
            }
            // The same firstError is passed by ref to both CheckProject calls.
            int firstError = -1;

            // Both calls pass false as the second argument; the assertions below compare how each
            // project reports the second line in that case.
            kts.CheckProject(ref firstError, false, out ErrorCheckProject ktsError, out _, out _, out _);
            rt.CheckProject(ref firstError, false, out ErrorCheckProject rtError, out _, out _, out _);

            // The KTS project flags the two-line setup as GENERAL, while the RT project on licence
            // "1" does not.
            Assert.Equal(ErrorCheckProject.GENERAL, ktsError);
            Assert.NotEqual(ErrorCheckProject.GENERAL, rtError);
        }
    }

    /// <summary>
    /// xUnit does not run tests of one named collection in parallel, so forms shown in a window are
    /// not open at the same time.
    /// </summary>
    [Collection("Forms shown in a window")]
    public class DeviceTreeFormsTests
    {
        [Fact]
        public void MbusAndBacnetClientForms_OpenWithNoDevicePanel_AndShowItForTheSelectedMeter()
        {
            // The forms are disposed when the using block ends, after the panel has been checked.
            using (ProjectJobs.ShowForms(ProjectJobs.FromTemplate("IBOX_KNX_BAC KNX-BACNET", PlatformGw.NONE), out _, out Form client))
                Assert.False(((Control)ProjectJobs.Member(client, "p_device")).Visible);

            using (ProjectJobs.ShowForms(ProjectJobs.FromTemplate("IBOX_BAC_MBUS BACNET-MBUS", PlatformGw.NONE), out _, out Form mbus))
            {
                var device = (Control)ProjectJobs.Member(mbus, "p_device");
                var meters = (TreeView)ProjectJobs.Member(mbus, "tv_devices");
                Assert.False(device.Visible);
                Assert.False(((Control)ProjectJobs.Member(mbus, "p_advanced")).Visible);
                // Adding a device puts a meter in the tree; selecting the first child of the first
                // root node is what makes p_device visible.
                ProjectJobs.Press(mbus, "b_addDevice");
                meters.SelectedNode = meters.Nodes[0].Nodes[0];
                Assert.True(device.Visible);
            }
        }
    }
}
