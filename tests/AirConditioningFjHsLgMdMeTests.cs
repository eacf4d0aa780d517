// Project types whose external protocol is Fujitsu, Hisense/Hitachi, LG, Midea or Mitsubishi
// Electric, run as the program runs them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Projects;
using Xunit;

namespace QuameTix.Tests
{
    /// <summary>
    /// xUnit runs test classes that share a collection name one after another rather than in
    /// parallel, so these tests, which create and show real windows, never overlap with other
    /// classes in the same collection. Each test builds its project from a template name and drives
    /// it through the calls the program makes.
    /// </summary>
    [Collection("Forms shown in a window")]
    public class AirConditioningFjHsLgMdMeTests
    {
        /// <summary>
        /// The signal table as frmMain.InitializeSignalsStructure builds it: the columns, the signals
        /// brought up to this version, then the rows.
        /// </summary>
        internal static DataGridView FillSignals(IntesisProject project)
        {
            // The caller owns the returned grid and disposes it. Several tests dispose it at once
            // and keep only what the calls below did to the project, such as the rebuilt signals.
            var grid = new DataGridView();
            // Internal headers come before external ones, and conversion headers are appended only
            // when the project enables conversions, so the column count varies with the project.
            grid.Columns.AddRange(project.GetInternalColumnHeaders().Concat(project.GetExternalColumnHeaders()).ToArray());
            if (project.ConversionsEnabled())
                grid.Columns.AddRange(project.GetSpecificColumnHeaders().ToArray());
            // The rebuild has to run before the rows are produced. Otherwise the rows would show
            // the signals as loaded rather than as brought up to the project's header version.
            if (project.NeedRecreateSignals(project.HeaderVersion))
                project.RecreateSignals(project.HeaderVersion);
            // On failure the assertion reports the message the project returned.
            Assert.True(project.PopulateSignalsGridView(out List<DataGridViewRow> rows, out string message), message);
            grid.Rows.AddRange(rows.ToArray());
            return grid;
        }

        /// <summary>
        /// The configuration forms put in the main window's panels as frmMain.InitializeConfigForms
        /// does: the window already shown, each form added and shown, then its link and options.
        /// </summary>
        internal static Form ShowForms(IntesisProject project, out Form internalForm, out Form externalForm)
        {
            // Disposing this host also disposes the panels and the two configuration forms placed
            // in them, so one using block on the return value cleans up the whole window.
            var host = new Form { Width = 1400, Height = 900 };
            var internalPanel = new Panel { Dock = DockStyle.Left, Width = 600 };
            var externalPanel = new Panel { Dock = DockStyle.Fill };
            // WinForms docks the most recently added control first, so the Fill panel is added
            // before the Left panel. In this order the left panel takes its 600 pixels and the
            // fill panel gets what remains of the 1400.
            host.Controls.Add(externalPanel);
            host.Controls.Add(internalPanel);
            host.Show();
            // WinForms throws when a top-level Form is added to a panel's Controls, so this relies
            // on the loaded forms being child forms.
            internalForm = project.LoadInternalForm();
            internalPanel.Controls.Add(internalForm);
            internalForm.Show();
            externalForm = project.LoadExternalForm();
            externalPanel.Controls.Add(externalForm);
            externalForm.Show();
            // One link object is handed to the comms initialization of both sides.
            var link = new SelroTor.V6CommObject();
            // Each side's comms are initialized before its configuration options are loaded, and
            // the internal side is finished before the external one starts.
            project.InitializeInternalComms(link, internalForm);
            project.LoadInternalConfigOptions(internalForm);
            project.InitializeExternalComms(link, externalForm, null);
            project.LoadExternalConfigOptions(externalForm);
            return host;
        }

        /// <summary>
        /// Each template name below runs as a separate case, opened with PlatformGw.NONE.
        /// </summary>
        [Theory]
        [InlineData("ACA_AC_BAC BACNET-ACA")]
        [InlineData("CAR_AC_BAC (XXS) BACNET-CARRIER")]
        [InlineData("CAR_AC_KNX (XXS) KNX_HVAC-CARRIER")]
        [InlineData("CAR_AC_MBS (XXS) MBS-CARRIER")]
        [InlineData("CAR_AC_MBS WMP-CARRIER")]
        [InlineData("FJ_AC_BAC BACNET-FUJITSU")]
        [InlineData("FJ_AC_KNX KNX_HVAC-FUJITSU")]
        [InlineData("FJ_AC_MBS MBS-FUJITSU")]
        [InlineData("FJ_AC_MBS WMP-FUJITSU")]
        [InlineData("HI_AC_BAC BACNET-HITACHI")]
        [InlineData("HI_AC_KNX KNX_HVAC-HITACHI")]
        [InlineData("HI_AC_MBS MBS-HITACHI")]
        [InlineData("HI_AC_MBS WMP-HITACHI")]
        [InlineData("HS_AC_BAC BACNET-HISENSE")]
        [InlineData("HS_AC_KNX KNX_HVAC-HISENSE")]
        [InlineData("HS_AC_MBS MBS-HISENSE")]
        [InlineData("HS_AC_MBS WMP-HISENSE")]
        [InlineData("LG_AC_KNX KNX_HVAC-LG")]
        [InlineData("LG_AC_MBS MBS-LG")]
        [InlineData("MD_AC_BAC BACNET-MD")]
        [InlineData("MD_AC_KNX KNX_HVAC-MD")]
        [InlineData("MD_AC_MBS MBS-MD")]
        [InlineData("MD_AC_MBS WMP-MD")]
        [InlineData("ME_AC_BAC BACNET-ME")]
        [InlineData("ME_AC_KNX KNX_HVAC-ME")]
        [InlineData("ME_AC_MBS MBS-ME")]
        [InlineData("ME_AC_MBS WMP-ME")]
        public void Template_OpenedWithItsFormsShown_IsSavedAndReadBackToTheSameXbl(string template)
        {
            IntesisProject project = ProjectJobs.FromTemplate(template, PlatformGw.NONE);
            using (DataGridView grid = FillSignals(project))
            using (ShowForms(project, out _, out _))
            {
                // A template with no rows would let the XBL comparison below pass without testing
                // anything, so an empty grid fails the test first.
                Assert.NotEqual(0, grid.Rows.Count);
                // The XBL is generated from the live project while its forms are still shown,
                // before the save and parse round trip.
                byte[] xbl = JalvirixXBL.GenerateXBLFile(project, null);
                IntesisProject parsed = ProjectJobs.SaveAndParse(project);
                // The parsed project must come back as the same concrete class, not just as some
                // IntesisProject.
                Assert.IsType(project.GetType(), parsed);
                // The blocks of the XBL written before saving must equal those written from the
                // reloaded project, so anything the save or the parse loses or changes shows up as
                // a difference.
                Assert.Equal(ProjectJobs.Blocks(xbl), ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(parsed, null)));
            }
        }

        [Fact]
        public void MitsubishiElectricForm_ShowsScanGroupsOnlyWithAControllerSelected()
        {
            IntesisProject project = ProjectJobs.FromTemplate("ME_AC_MBS MBS-ME", PlatformGw.NONE);
            // Only the side effect on the project is wanted here, the signals rebuilt as the main
            // window would rebuild them, so the grid is disposed at once.
            FillSignals(project).Dispose();
            // As frmMain.InitializeConfigForms puts it in the Configuration tab's page of the
            // external protocol while the General page is shown; the user then opens the page.
            using (var host = new Form { Width = 1400, Height = 900 })
            {
                // The first of the two pages is selected by default, so the external form is added
                // to a page that is not on screen.
                var pages = new TabControl { Dock = DockStyle.Fill };
                pages.TabPages.Add("General");
                pages.TabPages.Add("Mitsubishi Electric");
                host.Controls.Add(pages);
                host.Show();
                Form externalForm = project.LoadExternalForm();
                pages.TabPages[1].Controls.Add(externalForm);
                externalForm.Show();
                project.InitializeExternalComms(new SelroTor.V6CommObject(), externalForm, null);
                project.LoadExternalConfigOptions(externalForm);
                // In WinForms, Control.Visible reports false while any parent is hidden, so the
                // visibility checks below mean something only once the page holding the form is
                // selected.
                pages.SelectedIndex = 1;

                // Scan groups scans the selected controller: with none selected it is out of reach.
                var scanGroups = (Control)ProjectJobs.Member(externalForm, "b_scanGroups");
                var groupType = (Control)ProjectJobs.Member(externalForm, "cb_groupType");
                // With no controller chosen, neither the scan button nor the group type box is
                // visible.
                Assert.False(scanGroups.Visible);
                Assert.False(groupType.Visible);

                // Nodes[0] throws on an empty tree, so the form must list at least one controller.
                // Setting SelectedNode in code raises the tree's selection events as a click
                // would.
                var controllers = (TreeView)ProjectJobs.Member(externalForm, "tv_g50");
                controllers.SelectedNode = controllers.Nodes[0];
                // Selecting a controller shows the scan button, while the group type box stays
                // hidden.
                Assert.True(scanGroups.Visible);
                Assert.False(groupType.Visible);
            }
        }

        [Fact]
        public void MitsubishiElectricBacnetController_WithATwoSpeedGroupAndUnitErrors_PairsItsSignalsAsTheMitsubishiSide()
        {
            // The cast throws InvalidCastException if the template opens as any other project
            // class. The test needs this class to reach mExternal and mInternal.
            var project = (QuameTix.Projects.Internal_BAC.JalvirixProjectBACnetME_RT)ProjectJobs.FromTemplate("ME_AC_BAC BACNET-ME", PlatformGw.NONE);
            FillSignals(project).Dispose();
            QuameTix.Protocols.ME.MeController controller = project.mExternal.G50List[0];
            // One enabled group at index 0 with FanSpeed 2 is added to the first controller. This
            // is the group whose fan speed status is checked below.
            controller.Groups.Add(new QuameTix.Protocols.ME.MeGroup { Idx = 0, Type = QuameTix.Protocols.ME.MEGroupType.IC, FanSpeed = 2, Enabled = true, Description = "" });
            controller.AddErrorSignals = true;
            // The group list and the error flag become signals only when the signals are
            // recreated, so this call must follow both changes.
            project.RecreateSignals(project.HeaderVersion);

            // The fan speed status reads back with the 2-speed remapping (13) its command uses.
            QuameTix.Protocols.ME.MeObject fanSpeedStatus = project.mExternal.MeObjects.Single(x => x.GroupID == 0 && x.SignalSpecIndex == 8);
            // Single also fails if the status carries more than one operation.
            Assert.Equal(13, fanSpeedStatus.OperationIDs.Single().ConversionIndex);
            // Indoor units 0 to 49 and outdoor units 50 to 99 on the Mitsubishi Electric side.
            int firstIndoor = project.mExternal.MeObjects.FindIndex(x => x.UnitID == 0);
            int lastOutdoor = project.mExternal.MeObjects.FindIndex(x => x.UnitID == 99);
            Assert.Equal("C1IndoorUnit1_ErrorCode_S", project.mInternal.BacObjects[firstIndoor].Name);
            // The error signals are named and numbered by unit: unit 0 gets instance 15000 and
            // unit 99 gets 15099. That is the same gap of 99 as between their unit ids.
            Assert.Equal(15000, project.mInternal.BacObjects[firstIndoor].BacInstance);
            Assert.Equal("C1OutdoorUnit50_ErrorCode_S", project.mInternal.BacObjects[lastOutdoor].Name);
            Assert.Equal(15099, project.mInternal.BacObjects[lastOutdoor].BacInstance);
        }

        [Fact]
        public void MitsubishiElectricGroupSetTemperature_WrittenWithAHalfDegree_IsSentToTheGateway()
        {
            var project = (QuameTix.Projects.Internal_BAC.JalvirixProjectBACnetME_RT)ProjectJobs.FromTemplate("ME_AC_BAC BACNET-ME", PlatformGw.NONE);
            FillSignals(project).Dispose();
            // This group has FanSpeed 4; only its set temperature command is looked at.
            project.mExternal.G50List[0].Groups.Add(new QuameTix.Protocols.ME.MeGroup { Idx = 0, Type = QuameTix.Protocols.ME.MEGroupType.IC, FanSpeed = 4, Enabled = true, Description = "" });
            project.RecreateSignals(project.HeaderVersion);
            // PreXBLActions runs as it would before an XBL is written, and the ConfigID below is
            // read only after it has run.
            Assert.True(project.PreXBLActions(out string message), message);

            // The group's set temperature command (signal 4) takes 5..90, half degrees too.
            int setTemperature = project.mExternal.EnabledMEObjects.Single(x => x.GroupID == 0 && x.SignalIndex == 4 && !x.IsStatus).ConfigID;
            // The value line must end with the half degree as given, not rounded to 22 or 23.
            Assert.EndsWith("=22.5", project.CreateUpdateValueLine("22.5", setTemperature, 3, setTemperature));
        }

        [Fact]
        public void FujitsuTemperatureModeSetToCelsius_IsSavedCelsius()
        {
            IntesisProject project = ProjectJobs.FromTemplate("FJ_AC_MBS MBS-FUJITSU", PlatformGw.NONE);
            FillSignals(project).Dispose();
            // The forms are disposed at the end of this block, before the save, so the choice must
            // already be in the project by then.
            using (ShowForms(project, out _, out Form externalForm))
            {
                // The user picks Celsius in the Temp mode box and leaves it.
                var mode = (ComboBox)ProjectJobs.Member(externalForm, "cb_tempMode");
                // Setting SelectedItem in code does not move focus, so the form's Leave handler
                // does not fire on its own.
                mode.SelectedItem = "Celsius";
                // The private Leave handler is called directly with the combo box as sender, as
                // WinForms would call it when focus left the box. This call is what copies the
                // choice into the project.
                externalForm.GetType().GetMethod("control_Leave", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(externalForm, new object[] { mode, EventArgs.Empty });
            }

            IntesisProject saved = ProjectJobs.SaveAndParse(project);
            // The external part of the reloaded project must hold the Celsius flag as true.
            Assert.True(((QuameTix.Protocols.FJ.ExternalFj)ProjectJobs.Member(saved, "mExternal")).TemperatureCelsius);
            // Showing the forms again for the reloaded project checks the other direction: the
            // stored flag is loaded back into the box as the text Celsius.
            using (ShowForms(saved, out _, out Form externalForm))
                Assert.Equal("Celsius", ((ComboBox)ProjectJobs.Member(externalForm, "cb_tempMode")).Text);
        }

        [Fact]
        public void MideaKnxLegacyOperatingMode_ReachesTheUnitAsTheSameHvacMode()
        {
            var project = (QuameTix.Projects.Internal_KNX.RT_AIR.IntesisProjectKnxMD_RT)ProjectJobs.FromTemplate("MD_AC_KNX KNX_HVAC-MD", PlatformGw.NONE);
            // InitializeConversions builds the remapping tables. Index 0 is read as the HVAC mode
            // table and index 1 as the legacy table.
            project.InitializeConversions();
            RemapLut hvac = project.mRemappings[0], legacy = project.mRemappings[1];
            // Legacy 0-Cool, 1-Heat, 2-Fan, 3-Dry, 4-Auto are the HVAC modes 3, 1, 9, 14, 0.
            float[] hvacModes = { 3, 1, 9, 14, 0 };
            // For each legacy mode, the legacy table's output is compared with the HVAC table's
            // output for the matching mode. Mode 0, for example, looks up legacy input 0 and HVAC
            // input 3, and both must give the same output. An input missing from either table
            // gives IndexOf -1, and indexing with -1 throws.
            for (int mode = 0; mode < hvacModes.Length; mode++)
                Assert.Equal(hvac.OutputValues[hvac.InputValues.IndexOf(hvacModes[mode])], legacy.OutputValues[legacy.InputValues.IndexOf(mode)]);
        }

        /// <summary>
        /// Each case runs once per platform.
        /// </summary>
        [Theory]
        [InlineData(PlatformGw.KTS)]
        [InlineData(PlatformGw.KTS_RT)]
        public void HisenseWmpUnitFoundByAScan_GivesItsOutdoorUnitSignalTheIdOfItsWmpObject(PlatformGw platform)
        {
            IntesisProject project = ProjectJobs.FromTemplate("HS_AC_MBS WMP-HISENSE", platform);
            FillSignals(project).Dispose();
            var hs = (QuameTix.Protocols.HS.ExternalHs)ProjectJobs.Member(project, "mExternal");
            // As the form hands over the units after a scan found the first one.
            var units = hs.UnitList.Select(x => new QuameTix.Protocols.HS.HsUnit(x)).ToList();
            // Only the first unit is enabled, as after a scan that found one unit.
            units[0].Enabled = true;
            // InitializeUnits is a private handler. It is called by reflection with the unit list
            // as sender, as the form raises it.
            project.GetType().GetMethod("InitializeUnits", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(project, new object[] { units, EventArgs.Empty });

            // An object with UnitID -1 but an Ouid other than -1 is the outdoor unit signal, and
            // at least one must exist once a unit is enabled.
            Assert.Contains(hs.HsObjects, x => x.UnitID == -1 && x.Ouid != -1);
            // Every object's ExternalID must equal its ConfigID, including the outdoor unit signal
            // just found.
            Assert.All(hs.HsObjects, x => Assert.Equal(x.ConfigID, x.ExternalID));
        }

        [Theory]
        [InlineData(PlatformGw.KTS)]
        [InlineData(PlatformGw.KTS_RT)]
        public void HisenseWmpFirstUnitMovedToAnotherOutdoorUnit_HandsTheOldOutdoorSignalToTheUnitLeftOnIt(PlatformGw platform)
        {
            IntesisProject project = ProjectJobs.FromTemplate("HS_AC_MBS WMP-HISENSE", platform);
            FillSignals(project).Dispose();
            var hs = (QuameTix.Protocols.HS.ExternalHs)ProjectJobs.Member(project, "mExternal");
            var wmp = (QuameTix.Protocols.WMP.Internal.InternalWMP)ProjectJobs.Member(project, "mInternal");
            // Shorthand for the instance, non-public lookup that both private handlers need.
            const System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // Units 1 and 2 on outdoor unit 0, then the user sets unit 1's outdoor unit to 1.
            var units = hs.UnitList.Select(x => new QuameTix.Protocols.HS.HsUnit(x)).ToList();
            // units[0] and units[1] are the units called 1 and 2 in the comment above.
            for (int i = 0; i < 2; i++) { units[i].Enabled = true; units[i].OutdoorUnit = 0; }
            project.GetType().GetMethod("InitializeUnits", hidden).Invoke(project, new object[] { units, EventArgs.Empty });
            // ModifyUnit receives a changed copy of units[0] with OutdoorUnit set to 1.
            project.GetType().GetMethod("ModifyUnit", hidden).Invoke(project, new object[] { new QuameTix.Protocols.HS.HsUnit(units[0]) { OutdoorUnit = 1 }, new MyEventArgs(0, true) });

            // The lambda finds the single object with UnitID -1 on the given outdoor unit, then
            // the single WMP object sharing its ConfigID, and returns that object's AcNum. Single
            // throws if either match is missing or repeated, so this also checks that each outdoor
            // unit has exactly one outdoor signal.
            Func<int, int> acNum = ou => wmp.WmpObjects.Single(w => w.ConfigID == hs.HsObjects.Single(x => x.UnitID == -1 && x.Ouid == ou).ConfigID).AcNum;
            // After the move, outdoor unit 0's signal belongs to AC number 2, the unit left on it,
            // and outdoor unit 1's signal belongs to AC number 1, the unit moved there.
            Assert.Equal(2, acNum(0));
            Assert.Equal(1, acNum(1));
        }

        [Fact]
        public void HisenseWmpFormTcpFieldLeft_ThrowsNothingWithNoHostToTell()
        {
            // On KTS, the forms are shown without the signals being filled first.
            IntesisProject project = ProjectJobs.FromTemplate("HS_AC_MBS WMP-HISENSE", PlatformGw.KTS);
            // The CSNET TCP fields tell only the BACnet projects of a change; leaving one must not throw here.
            using (ShowForms(project, out _, out Form externalForm))
                externalForm.GetType().GetMethod("CsnetParamValidated", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(externalForm, new object[] { null, EventArgs.Empty });
        }

        [Theory]
        [InlineData(PlatformGw.KTS)]
        [InlineData(PlatformGw.KTS_RT)]
        public void MideaBacnetMultistateObjects_NameEachValueAsTheirAllowedValues(PlatformGw platform)
        {
            IntesisProject project = ProjectJobs.FromTemplate("MD_AC_BAC BACNET-MD", platform);
            FillSignals(project).Dispose();
            var bac = (QuameTix.Protocols.BAC.Internal.InternalBacNet)ProjectJobs.Member(project, "mInternal");
            // Such as the mode's "1-Heat, 2-Cool, 3-Fan, 4-Dry, 5-Auto": state text n is value n's name.
            var multistates = bac.BacObjects.Where(x => x.TypeIndex == QuameTix.Protocols.BAC.BacnetType.MO && x.Description.StartsWith("1-")).ToList();
            // An empty selection would let the loop pass without checking anything.
            Assert.NotEmpty(multistates);
            // Each description is split at commas, and for each part the text after its hyphen is
            // trimmed, so "1-Heat, 2-Cool" gives Heat and Cool. Only the text between a part's
            // first and second hyphen is kept. That sequence must equal the texts of the
            // multistate entry at the object's LutIndex.
            foreach (var state in multistates)
                Assert.Equal(state.Description.Split(',').Select(x => x.Split('-')[1].Trim()), bac.MultiStateValues[state.LutIndex].TextsList);
        }

        [Fact]
        public void MideaUnitEnabledInTheUnitsTable_BringsItsSignalsIntoTheCheckAndTheSavedXbl()
        {
            IntesisProject project = ProjectJobs.FromTemplate("MD_AC_BAC BACNET-MD", PlatformGw.NONE);
            // The lambda reads the first unit of the first line from a project's external part. It
            // is used on the project both before and after the round trip.
            Func<IntesisProject, QuameTix.Protocols.MD.MdUnit> firstUnit = p => ((QuameTix.Protocols.MD.ExternalMD)ProjectJobs.Member(p, "mExternal")).LinesList[0].UnitsList[0];
            // A CC address the unit has in its file.
            firstUnit(project).CcAddress = "3";
            // This is the row count with only the general signals, before any unit is enabled.
            int generalSignals = FillSignals(project).Rows.Count;
            using (ShowForms(project, out _, out Form externalForm))
            {
                // A click on the first cell of the units table's first row is what enables the
                // unit here.
                SignalsTabTests.Click((DataGridView)ProjectJobs.Member(externalForm, "dgv_units"), 0, 0);

                // A fresh grid built after the click must have more rows than before: the enabled
                // unit's own signals.
                using (DataGridView grid = FillSignals(project))
                    Assert.True(grid.Rows.Count > generalSignals);
                // The check can report the position of the first error through this reference.
                int firstError = -1;
                // The project check must pass with the unit enabled.
                Assert.True(project.CheckProject(ref firstError, false, out _, out string message, out _, out _), message);
                byte[] xbl = JalvirixXBL.GenerateXBLFile(project, null);
                IntesisProject parsed = ProjectJobs.SaveAndParse(project);
                // The XBL must survive the save and parse round trip block for block.
                Assert.Equal(ProjectJobs.Blocks(xbl), ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(parsed, null)));
                // The CC address set before the forms were shown must come back from the saved
                // file.
                Assert.Equal("3", firstUnit(parsed).CcAddress);
            }
        }
    }
}
