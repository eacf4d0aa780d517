// Jobs of the Samsung (SM), Panasonic (PA and AHU) and Mitsubishi Heavy Industries (MH) project
// types run as the program runs them: the project opened from a template-like file, its signals
// rebuilt as the main window does, the forms shown, units ticked in the forms' own tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Projects;
using Xunit;

namespace QuameTix.Tests
{
    /// <summary>
    /// This class shares its collection name with the other window-showing test class, so xUnit
    /// runs the two classes one after the other instead of in parallel.
    /// </summary>
    [Collection("Forms shown in a window")]
    public class AirConditioningMhPaSmTests
    {
        /// <summary>
        /// These flags find only instance members that are not public. A public or static member of
        /// the given name is not found.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        private static object Call(object owner, string name, params object[] args)
        {
            // The lookup is by name alone. An overloaded name makes GetMethod throw an ambiguous
            // match exception, and a missing name leaves null and fails on Invoke. An exception
            // thrown inside the called method reaches the test wrapped in a
            // TargetInvocationException.
            return owner.GetType().GetMethod(name, Private).Invoke(owner, args);
        }

        /// <summary>
        /// What a template holds and a default project lacks: the gateway settings, the default
        /// unit tables of the forms, a PA line, an AHU unit and the default meters.
        /// </summary>
        private static IntesisProject Open(string internalName, string externalName, PlatformGw platform)
        {
            // The project is created with default settings, then given the values below one member
            // at a time before it is saved and read back.
            IntesisProject project = ProjectJobs.Create(internalName, externalName, platform);
            object intern = ProjectJobs.Member(project, "mInternal"), external = ProjectJobs.Member(project, "mExternal");
            if (intern is QuameTix.Protocols.WMP.Internal.InternalWMP wmp)
                wmp.SetDefaultParams();
            if (intern is QuameTix.Protocols.KNX.Internal.HVAC.InternalKnx_Hvac knx)
            {
                // The physical address is fixed, and three private key fields are set by name to
                // the same text.
                knx.PhysicalAddress = 4353;
                foreach (string key in new[] { "key1", "key2", "key3" })
                    knx.GetType().GetField(key, Private).SetValue(knx, "0000");
            }
            // Each ConsumptionFunction property of the external part is replaced with a new one
            // built from null and the old one's FixedAssignments. Only those assignments carry
            // over.
            foreach (var property in external.GetType().GetProperties().Where(x => x.PropertyType == typeof(ConsumptionFunction)))
                property.SetValue(external, new ConsumptionFunction(null, ((ConsumptionFunction)property.GetValue(external)).FixedAssignments));
            if (external is QuameTix.Protocols.SM.ExternalSM sm)
                sm.UnitList = (List<QuameTix.Protocols.SM.SMUnit>)Call(new QuameTix.Protocols.SM.frmExternalSM(), "InitializeDefaultUnits");
            if (external is QuameTix.Protocols.MH.ExternalMH mh)
            {
                mh.GlobalConfig.TimeoutResponse = 2000; mh.GlobalConfig.DelayInterframe = 500; mh.GlobalConfig.MonitoringCadence = 60;
                // The indoor and outdoor lists come from the same private method, called with 4
                // and with true or false.
                mh.IndoorUnitList = (List<QuameTix.Protocols.MH.MhUnit>)Call(new QuameTix.Protocols.MH.frmExternalMH(), "InitializeDefaultUnits", 4, true);
                mh.OutdoorUnitList = (List<QuameTix.Protocols.MH.MhUnit>)Call(new QuameTix.Protocols.MH.frmExternalMH(), "InitializeDefaultUnits", 4, false);
            }
            if (external is QuameTix.Protocols.AHU.ExternalPA_AHU ahu)
                ahu.Unit = new QuameTix.Protocols.AHU.PAAHUUnit();
            if (external is QuameTix.Protocols.PA.ExternalPA pa)
            {
                // Two lines are added, only the first enabled, and LinesCount is set to match the
                // list.
                pa.LinesList.Add(new QuameTix.Protocols.PA.PALine(0) { Enabled = true });
                pa.LinesList.Add(new QuameTix.Protocols.PA.PALine(1));
                pa.LinesCount = 2;
            }

            // From here on the tests work on the project as read back from its saved file, the way
            // the program opens one.
            project = ProjectJobs.SaveAndParse(project);
            // Each event the main window subscribes to gets an empty handler, so code that raises
            // these events during the tests finds a subscriber.
            project.UpdateSignalsGridView += (s, e) => { };
            project.UpdateThisSignalGridView += (s, e) => { };
            project.UpdateNeedSave += (s, e) => { };
            project.StopUpdateSignalsGridView += (s, e) => { };
            project.AutoEnumColMainHandler += (s, e) => { };
            // The main window's signal tab, built before the configuration forms.
            if (project.NeedRecreateSignals(project.HeaderVersion))
                project.RecreateSignals(project.HeaderVersion);
            return project;
        }

        /// <summary>The user ticks the first unit (and outdoor unit) in the external form's tables with the mouse.</summary>
        private static void TickFirstUnit(Form form)
        {
            // Each form has only some of these tables. The pattern match is false for null or for
            // any other member type, so missing names are skipped. Every table found gets its
            // first cell clicked, outdoor units before indoor units.
            foreach (string name in new[] { "dgv_outdoorUnits", "dgv_indoorUnits", "dgv_units" })
            {
                if (ProjectJobs.Member(form, name) is DataGridView grid)
                    SignalsTabTests.Click(grid, 0, 0);
            }
        }

        private static int SignalRows(IntesisProject project)
        {
            // This counts the rows the project would put in the signal grid, without building a
            // grid.
            Assert.True(project.PopulateSignalsGridView(out List<DataGridViewRow> rows, out string message), message);
            return rows.Count;
        }

        private static void AssertChecked(IntesisProject project)
        {
            // The check can write the index of the first error through this reference.
            int firstError = -1;
            Assert.True(project.CheckProject(ref firstError, false, out _, out string message, out _, out _), message);
        }

        /// <summary>
        /// Each case pairs an internal protocol with an external one on a platform. Not every pair
        /// runs on both platforms, and the AHU type runs only with Modbus Slave.
        /// </summary>
        [Theory]
        [InlineData("BACnet Server", "Samsung NASA", PlatformGw.KTS)]
        [InlineData("BACnet Server", "Samsung NASA", PlatformGw.KTS_RT)]
        [InlineData("BACnet Server", "Panasonic", PlatformGw.KTS)]
        [InlineData("BACnet Server", "Panasonic", PlatformGw.KTS_RT)]
        [InlineData("BACnet Server", "Mitsubishi Heavy Industries", PlatformGw.KTS)]
        [InlineData("KNX", "Samsung NASA", PlatformGw.KTS)]
        [InlineData("KNX", "Samsung NASA", PlatformGw.KTS_RT)]
        [InlineData("KNX", "Panasonic", PlatformGw.KTS)]
        [InlineData("KNX", "Panasonic", PlatformGw.KTS_RT)]
        [InlineData("KNX", "Mitsubishi Heavy Industries", PlatformGw.KTS)]
        [InlineData("Modbus Slave", "Samsung NASA", PlatformGw.KTS)]
        [InlineData("Modbus Slave", "Samsung NASA", PlatformGw.KTS_RT)]
        [InlineData("Modbus Slave", "Panasonic", PlatformGw.KTS)]
        [InlineData("Modbus Slave", "Panasonic", PlatformGw.KTS_RT)]
        [InlineData("Modbus Slave", "Panasonic AHU", PlatformGw.KTS)]
        [InlineData("Modbus Slave", "Mitsubishi Heavy Industries", PlatformGw.KTS)]
        [InlineData("WMP", "Panasonic", PlatformGw.KTS)]
        [InlineData("WMP", "Panasonic", PlatformGw.KTS_RT)]
        [InlineData("WMP", "Samsung NASA", PlatformGw.KTS)]
        [InlineData("WMP", "Samsung NASA", PlatformGw.KTS_RT)]
        [InlineData("WMP", "Mitsubishi Heavy Industries", PlatformGw.KTS)]
        public void UnitTickedInTheForm_GetsSignalsThatPassTheCheckAndReadBackToTheSameXbl(string internalName, string externalName, PlatformGw platform)
        {
            IntesisProject project = Open(internalName, externalName, platform);
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                // This is the row count with the forms shown but no unit ticked.
                int before = SignalRows(project);
                TickFirstUnit(externalForm);
                // The AHU form does not have to add rows, so for it only the check and the round
                // trip below are asserted.
                if (!(externalForm is QuameTix.Protocols.AHU.frmExternalPA_AHU))
                    Assert.True(SignalRows(project) > before);
                AssertChecked(project);
                // The XBL is generated from the live project while its forms are still open.
                byte[] xbl = JalvirixXBL.GenerateXBLFile(project, null);

                // Its blocks must match those of the XBL generated from the same project after a
                // save and parse.
                Assert.Equal(ProjectJobs.Blocks(xbl), ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(ProjectJobs.SaveAndParse(project), null)));
            }
        }

        [Theory]
        [InlineData("Modbus Slave", "Panasonic", PlatformGw.KTS_RT)]
        [InlineData("KNX", "Samsung NASA", PlatformGw.KTS_RT)]
        public void MeterOnBinaryInputsAssignedInTheForm_IsWrittenAsTheBinaryInputsBlock(string internalName, string externalName, PlatformGw platform)
        {
            IntesisProject project = Open(internalName, externalName, platform);
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                // A unit is ticked first so that there are signals for the meters to take.
                TickFirstUnit(externalForm);
                ((CheckBox)ProjectJobs.Member(externalForm, "cb_enableConsumption")).Checked = true;
                // Ticking the consumption box is expected to open exactly one meter assignment
                // window, found among the application's open forms. Single fails if none or
                // several are open.
                var meters = Application.OpenForms.OfType<QuameTix.Forms.EnergyMeters.frmMeterAssignment>().Single();
                ((ComboBox)ProjectJobs.Member(meters, "cb_inputMode")).SelectedIndex = 1;
                // The input mode is switched to index 1, then the first row's meter cell is set to
                // the first entry of its own drop-down list.
                var meterCell = ((DataGridView)ProjectJobs.Member(meters, "dgv_consAssign")).Rows[0].Cells["col_meter"];
                meterCell.Value = ((DataGridViewComboBoxCell)meterCell).Items[0];
                AssertChecked(project);

                List<XblElement> blocks = XBLParser.ExtractXBLInformation(JalvirixXBL.GenerateXBLFile(project, null));
                // The binary inputs block must be the last block of the written XBL.
                Assert.Equal(QuameTix.Protocols.BI.ExternalBinaryInputs.BINARY_INPUTS_TAG, blocks.Last().tagId);
            }
        }

        [Theory]
        [InlineData("BACnet Server", PlatformGw.KTS)]
        [InlineData("BACnet Server", PlatformGw.KTS_RT)]
        [InlineData("Modbus Slave", PlatformGw.KTS)]
        [InlineData("Modbus Slave", PlatformGw.KTS_RT)]
        public void PanasonicOccupancySetInTheForm_IsWrittenInTheXbl(string internalName, PlatformGw platform)
        {
            IntesisProject project = Open(internalName, "Panasonic", platform);
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                TickFirstUnit(externalForm);
                ((CheckBox)ProjectJobs.Member(externalForm, "cb_enableOccupancy")).Checked = true;
                ((NumericUpDown)ProjectJobs.Member(externalForm, "nb_ocs")).Value = 26;
                AssertChecked(project);

                // The form's settings are expected to reach the project's external part directly,
                // with no save needed.
                var pa = (QuameTix.Protocols.PA.ExternalPA)ProjectJobs.Member(project, "mExternal");
                Assert.True(pa.OccupConfig.Enabled);
                // The node built for the XBL is read back, and the first child of its second item
                // holds the occupancy value.
                Assert.True(pa.CreateExternalXBLNode(out XblNode node, out _));
                // BitConverter writes in the host's byte order. On a little-endian host the
                // reversal yields the big-endian bytes of 26.0f, 41 D0 00 00, which the node must
                // hold.
                byte[] expected = BitConverter.GetBytes(26f);
                Array.Reverse(expected);
                Assert.Equal(expected, ((XblNode)node.Items[1]).Items[0].rawContent);
            }
        }

        [Fact]
        public void PanasonicAhuUnitAddressChangedInTheForm_MovesItsSignals()
        {
            IntesisProject project = Open("Modbus Slave", "Panasonic AHU", PlatformGw.KTS);
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                // The XBL from before the change is kept so its last block can be compared.
                byte[] before = JalvirixXBL.GenerateXBLFile(project, null);
                ((NumericUpDown)ProjectJobs.Member(externalForm, "nb_iuAddress")).Value = 3;
                // UnitChanged is the form's private handler. It is called directly with a null
                // sender to apply the new address.
                Call(externalForm, "UnitChanged", null, EventArgs.Empty);
                AssertChecked(project);

                // The address 3 shown in the form is stored as IndoorUnit 2, one less.
                Assert.Equal(2, ((QuameTix.Protocols.AHU.ExternalPA_AHU)ProjectJobs.Member(project, "mExternal")).Unit.IndoorUnit);
                // The last block of the XBL must differ after the change, because the signals
                // moved with the unit.
                Assert.NotEqual(ProjectJobs.Blocks(before).Last(), ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(project, null)).Last());
            }
        }

        [Fact]
        public void MitsubishiHeavyWmpUnitTicked_EachSignalIsDescribedAsItsWmpSide()
        {
            IntesisProject project = Open("WMP", "Mitsubishi Heavy Industries", PlatformGw.KTS);
            // The forms are closed right after the tick, and the checks below read only the
            // project.
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
                TickFirstUnit(externalForm);
            // The setpoint (MH signal 6) and room temperature (13) rows carry their own allowed values.
            var wmp = (QuameTix.Protocols.WMP.Internal.InternalWMP)ProjectJobs.Member(project, "mInternal");
            // An empty list would let the loop pass without checking anything.
            Assert.NotEmpty(wmp.WmpObjects);
            for (int i = 0; i < wmp.WmpObjects.Count; i++)
                Assert.Equal(wmp.WmpObjects[i].Value, project.GetInternalDiagnosticTooltip(i));
        }

        [Fact]
        public void SamsungWmpIndoorSignalDisabledInASavedProject_StaysDisabledWhenItsSignalsAreRebuilt()
        {
            IntesisProject project = Open("WMP", "Samsung NASA", PlatformGw.KTS_RT);
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
                TickFirstUnit(externalForm);
            var sm = (QuameTix.Protocols.SM.ExternalSM)ProjectJobs.Member(project, "mExternal");
            // The signal turned off is the first external object on unit 0, together with the WMP
            // object at the same position.
            QuameTix.Protocols.SM.SMObject indoor = sm.SmObjects.First(x => x.UnitID == 0);
            ((QuameTix.Protocols.WMP.Internal.InternalWMP)ProjectJobs.Member(project, "mInternal")).WmpObjects[sm.SmObjects.IndexOf(indoor)].IsEnabled = false;

            // A project saved by an older version is rebuilt when opened.
            IntesisProject saved = ProjectJobs.SaveAndParse(project);
            // Only two events get handlers on the reloaded project here.
            saved.UpdateSignalsGridView += (s, e) => { };
            saved.UpdateNeedSave += (s, e) => { };
            // The signals are rebuilt without asking NeedRecreateSignals, as they would be for a
            // project from an older version.
            saved.RecreateSignals(saved.HeaderVersion);
            var rebuilt = (QuameTix.Protocols.SM.ExternalSM)ProjectJobs.Member(saved, "mExternal");
            // The rebuilt signal is found by unit, spec index and signal index rather than by its
            // old position, which the rebuild may change.
            int index = rebuilt.SmObjects.FindIndex(x => x.UnitID == 0 && x.SignalSpecIndex == indoor.SignalSpecIndex && x.SignalIndex == indoor.SignalIndex);
            // The WMP object at that position must still be disabled.
            Assert.False(((QuameTix.Protocols.WMP.Internal.InternalWMP)ProjectJobs.Member(saved, "mInternal")).WmpObjects[index].IsEnabled);
        }

        [Theory]
        [InlineData(PlatformGw.KTS)]
        [InlineData(PlatformGw.KTS_RT)]
        public void SamsungWmpFirstUnitMovedToAnotherOutdoorUnit_HandsTheOldOutdoorSignalToTheUnitLeftOnIt(PlatformGw platform)
        {
            IntesisProject project = Open("WMP", "Samsung NASA", platform);
            var sm = (QuameTix.Protocols.SM.ExternalSM)ProjectJobs.Member(project, "mExternal");
            var wmp = (QuameTix.Protocols.WMP.Internal.InternalWMP)ProjectJobs.Member(project, "mInternal");
            // Units 1 and 2 on outdoor unit 0, then the user sets unit 1's outdoor unit to 1.
            var units = sm.UnitList.Select(x => new QuameTix.Protocols.SM.SMUnit(x)).ToList();
            // units[0] and units[1] are units 1 and 2 from the comment above, both put on outdoor
            // unit 0.
            for (int i = 0; i < 2; i++) { units[i].Enabled = true; units[i].OutdoorUnit = 0; }
            Call(project, "InitializeUnits", units, EventArgs.Empty);
            // ModifyUnit receives a changed copy of units[0] with OutdoorUnit set to 1, as the
            // form would hand over an edited row.
            Call(project, "ModifyUnit", new QuameTix.Protocols.SM.SMUnit(units[0]) { OutdoorUnit = 1 }, new MyEventArgs(0, true));

            // The lambda finds the one outdoor signal (UnitID -1) for the given outdoor unit and
            // returns the AcNum of the WMP object sharing its ConfigID. Single also fails when a
            // match is missing or repeated.
            Func<int, int> acNum = ou => wmp.WmpObjects.Single(w => w.ConfigID == sm.SmObjects.Single(x => x.UnitID == -1 && x.OUid == ou).ConfigID).AcNum;
            // Outdoor unit 0's signal now belongs to AC number 2, the unit still on it, and
            // outdoor unit 1's signal belongs to AC number 1.
            Assert.Equal(2, acNum(0));
            Assert.Equal(1, acNum(1));
        }

        [Theory]
        [InlineData(PlatformGw.KTS)]
        [InlineData(PlatformGw.KTS_RT)]
        public void PanasonicWmpFirstUnitLeavingItsOutdoorUnit_HandsTheOutdoorSignalToTheNextUnitOnIt(PlatformGw platform)
        {
            IntesisProject project = Open("WMP", "Panasonic", platform);
            var pa = (QuameTix.Protocols.PA.ExternalPA)ProjectJobs.Member(project, "mExternal");
            var wmp = (QuameTix.Protocols.WMP.Internal.InternalWMP)ProjectJobs.Member(project, "mInternal");
            // The helper calls a private handler declared on JalvirixProjectWMPPA, so the project
            // opened above must be of that class. The unit is passed as the first argument and the
            // MyEventArgs as the second.
            Action<string, QuameTix.Protocols.PA.PAUnit, MyEventArgs> raise = (name, unit, args) =>
                typeof(JalvirixProjectWMPPA).GetMethod(name, Private).Invoke(project, new object[] { unit, args });
            // This is the same lookup as in the other outdoor-unit tests, limited to line index 0.
            Func<int, int> acNum = ou => wmp.WmpObjects.Single(w => w.ConfigID == pa.PaObjects.Single(x => x.LineIndex == 0 && x.UnitID == -1 && x.OuID == ou).ConfigID).AcNum;
            // Units 1 to 3 of line 1 ticked on outdoor unit 0.
            for (int i = 0; i < 3; i++)
                raise("AddRemoveUnit", new QuameTix.Protocols.PA.PAUnit(pa.LinesList[0].UnitsList[i]) { Enabled = true, OutdoorUnit = 0 }, new MyEventArgs(0, i, true, true));

            // Unit 1 unticked: unit 2 is the first left on outdoor unit 0.
            raise("AddRemoveUnit", new QuameTix.Protocols.PA.PAUnit(pa.LinesList[0].UnitsList[0]) { Enabled = false }, new MyEventArgs(0, 0, true, true));
            // Unticking unit index 0 leaves AC numbers 2 and 3 on outdoor unit 0, and the outdoor
            // signal goes to 2, the first one left.
            Assert.Equal(2, acNum(0));
            // Unit 2 moved to outdoor unit 1: unit 3 is the first left on outdoor unit 0.
            raise("ModifyUnit", new QuameTix.Protocols.PA.PAUnit(pa.LinesList[0].UnitsList[1]) { OutdoorUnit = 1 }, new MyEventArgs(0, 1, true));
            // After unit 2 moves, outdoor unit 0's signal passes to AC number 3, and outdoor unit
            // 1's signal belongs to the moved unit, AC number 2.
            Assert.Equal(3, acNum(0));
            Assert.Equal(2, acNum(1));
        }

        [Fact]
        public void KnxSamsungOnKts_OffersNoConsumption()
        {
            // The project has no consumption signals and takes no consumption settings from the
            // form: switching it on there threw.
            IntesisProject project = Open("KNX", "Samsung NASA", PlatformGw.KTS);
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                // For this pair the consumption box on the external form must be disabled.
                Assert.False(((CheckBox)ProjectJobs.Member(externalForm, "cb_enableConsumption")).Enabled);
            }
        }
    }
}
