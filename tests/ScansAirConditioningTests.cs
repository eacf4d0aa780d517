// Bus scans of the air-conditioning brands run as the program runs them: a project made from the
// brand's template, its Configuration forms shown and linked to the gateway stand-in (answering
// with the example answers file of the scan), the scan window opened with the form's own button,
// its Start and Save clicked; and the XBL of a Fujitsu project with enabled units.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Projects;
using SelroTor;
using Xunit;

namespace QuameTix.Tests
{
    [Collection("Forms shown in a window")]
    public class ScansAirConditioningTests
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        static ScansAirConditioningTests()
        {
            // The scan windows are owned by the main window (Program.GetMainForm), which calls the
            // user32 stand-in and which a test host cannot build (it reads the entry assembly):
            // a bare window of its type owns them.
            // The window's constructor puts Mono's Windows Forms context on the runner's thread, out
            // of any test: the runner's context of the next test would hand its posts to it, and
            // they would wait for a message loop that no longer runs. The thread keeps its own.
            SynchronizationContext context = SynchronizationContext.Current;
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(RootTests).TypeHandle);
            var main = (frmMain)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(frmMain));
            typeof(MetroFramework.Forms.MetroForm).GetConstructor(Type.EmptyTypes).Invoke(main, null);
            typeof(frmMain).Assembly.GetType("QuameTix.Program").GetField("mainForm", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, main);
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>
        /// Opens the scan window with the external form's button and, while it is shown, clicks
        /// Start, waits for the units found to fill it and clicks Save, as a user does; message
        /// boxes are read and closed. Returns their texts.
        /// </summary>
        private static List<string> RunScan(Form externalForm, string button, string start, Action<Form> prepare, Action<Form> beforeSave = null)
        {
            var messages = new List<string>();
            int step = 0;
            DateTime until = DateTime.Now.AddSeconds(30);
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    messages.Add(string.Join(" ", box.GetType().GetFields(Private).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box))));
                    box.Close();
                    return;
                }
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.StartsWith("frmDiscover"));
                if (dialog == null)
                    return;
                if (DateTime.Now > until)
                {
                    messages.Add("no units to save in time");
                    dialog.Close();
                }
                else if (step == 0)
                {
                    step = 1;
                    prepare(dialog);
                    // Clicked after the tick, as a message box shown by the click would hold it.
                    dialog.BeginInvoke(new Action(() => ProjectJobs.Press(dialog, start)));
                }
                else if (step == 1 && ((Control)ProjectJobs.Member(dialog, "b_save")).Enabled)
                {
                    step = 2;
                    dialog.BeginInvoke(new Action(() =>
                    {
                        beforeSave?.Invoke(dialog);
                        ProjectJobs.Press(dialog, "b_save");
                        if (dialog.Visible)
                        {
                            messages.Add("the window refused to save");
                            dialog.Close();
                        }
                    }));
                }
            };
            timer.Start();
            try
            {
                ProjectJobs.Press(externalForm, button);
            }
            finally
            {
                timer.Stop();
            }
            return messages;
        }

        /// <summary>The units and groups the project file marks enabled.</summary>
        private static int EnabledUnits(IntesisProject project)
        {
            project.InternalColumns = new List<XmlColumn>();
            project.ExternalColumns = new List<XmlColumn>();
            project.ExtraColumns = new List<XmlColumn>();
            var document = new XmlDocument();
            Assert.True(project.SaveConfiguration("test.ibmaps", ref document));
            return document.SelectNodes("//ExternalProtocol//*[(self::Unit or self::Group) and @Enabled='True']").Count;
        }

        [Theory]
        [InlineData("LG_AC_MBS MBS-LG", "lg.answers", "b_discoverUnits", false, 3)]
        [InlineData("SM_ACN_MBS MBS-SM", "sm.answers", "b_discoverUnits", false, 2)]
        [InlineData("HS_AC_MBS MBS-HISENSE", "hs.answers", "b_discoverUnits", false, 2)]
        [InlineData("MH_AC_MBS MBS-MH", "mh.answers", "b_discoverUnits", false, 3)]
        [InlineData("MD_AC_MBS MBS-MD", "md.answers", "b_discoverUnits", false, 2)]
        [InlineData("PA_AC_MBS MBS-PA", "pa.answers", "b_scan", false, 3)]
        [InlineData("PA_AC_MBS MBS-PA", "pa.answers", "b_scan", true, 3)]
        [InlineData("ME_AC_MBS MBS-ME", "me.answers", "b_scanGroups", false, 2)]
        [InlineData("FJ_AC_MBS MBS-FUJITSU", "fj.answers", "b_discoverUnitsRtAir", false, 3)]
        [InlineData("FJ_AC_MBS MBS-FUJITSU", "fj_nomaster.answers", "b_discoverUnitsRtAir", false, 3)]
        public void ScanFromTheBrandsConfigurationForm_BringsTheUnitsFoundIntoTheProjectItsFileAndXbl(string template, string answers, string button, bool deep, int units)
        {
            using (var gateway = new StandInProcess("gateway --port 0 --password admin --answers \"" + ScansBusTests.Answers(answers) + "\""))
            {
                V6CommObject comm = ScansBusTests.Connect(gateway);
                try
                {
                    IntesisProject project = ProjectJobs.FromTemplate(template, PlatformGw.NONE);
                    using (DataGridView grid = AirConditioningFjHsLgMdMeTests.FillSignals(project))
                    using (AirConditioningFjHsLgMdMeTests.ShowForms(project, out _, out Form externalForm))
                    {
                        project.InitializeExternalComms(comm, externalForm, null);
                        // What the user picks before scanning: the Panasonic line (switched on) or
                        // the Mitsubishi Electric controller.
                        if (ProjectJobs.Member(externalForm, "tv_lines") is TreeView lines)
                            lines.Nodes[0].Checked = true;
                        if (ProjectJobs.Member(externalForm, "tv_g50") is TreeView controllers)
                            controllers.SelectedNode = controllers.Nodes[0];
                        int signals = AirConditioningFjHsLgMdMeTests.FillSignals(project).Rows.Count;
                        int enabled = EnabledUnits(project);
                        List<string> before = ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(project, null));

                        List<string> messages = RunScan(externalForm, button, template.StartsWith("FJ") ? "b_scan" : "b_scanStart",
                            dialog => { if (deep) ((CheckBox)ProjectJobs.Member(dialog, "cb_enableDeepScan")).Checked = true; });

                        Assert.DoesNotContain(messages, m => m.StartsWith("no units") || m.StartsWith("the window refused"));
                        Assert.Equal(enabled + units, EnabledUnits(project));
                        Assert.True(AirConditioningFjHsLgMdMeTests.FillSignals(project).Rows.Count > signals);
                        List<string> xbl = ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(project, null));
                        Assert.NotEqual(before, xbl);
                        Assert.Equal(xbl, ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(ProjectJobs.SaveAndParse(project), null)));
                    }
                }
                finally
                {
                    comm.Disconnect();
                }
            }
        }

        /// <summary>
        /// The Samsung scan window's units sorted by two clicks on the IU header (IU 2 first), that
        /// unit unticked, Save: the project keeps the unit still ticked, IU 1.
        /// </summary>
        [Fact]
        public void SamsungScanSortedThenOneUnticked_SavesTheTickedUnit()
        {
            using (var gateway = new StandInProcess("gateway --port 0 --password admin --answers \"" + ScansBusTests.Answers("sm.answers") + "\""))
            {
                V6CommObject comm = ScansBusTests.Connect(gateway);
                try
                {
                    IntesisProject project = ProjectJobs.FromTemplate("SM_ACN_MBS MBS-SM", PlatformGw.NONE);
                    using (AirConditioningFjHsLgMdMeTests.ShowForms(project, out _, out Form externalForm))
                    {
                        project.InitializeExternalComms(comm, externalForm, null);
                        Assert.Empty(RunScan(externalForm, "b_discoverUnits", "b_scanStart", dialog => { }, dialog =>
                        {
                            var grid = (DataGridView)ProjectJobs.Member(dialog, "dgv_units");
                            System.Drawing.Rectangle header = grid.GetCellDisplayRectangle(2, -1, false);
                            var args = new MouseEventArgs(MouseButtons.Left, 1, header.X + header.Width / 2, header.Y + header.Height / 2, 0);
                            for (int i = 0; i < 2; i++)
                                foreach (string name in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                                    typeof(DataGridView).GetMethod(name, Private).Invoke(grid, new object[] { args });
                            SignalsTabTests.Click(grid, 0, 0);
                            // Focus leaves the grid for the Save button.
                            grid.EndEdit();
                        }));

                        var sm = (QuameTix.Protocols.SM.ExternalSM)ProjectJobs.Member(project, "mExternal");
                        Assert.Equal(new[] { 1 }, sm.UnitList.Where(u => u.Enabled).Select(u => u.IndoorUnit));
                    }
                }
                finally
                {
                    comm.Disconnect();
                }
            }
        }

        [Fact]
        public void MideaScanNotAcknowledgedInTime_IsStoppedAndStaysStoppedWhenTheStopIsAcknowledged()
        {
            // The gateway leaves the scan unanswered and acknowledges the stop the window sends.
            string answers = Path.GetTempFileName();
            File.WriteAllText(answers, "1MD:CMD:STOPBUSSCAN   1MD:CMD:OK\n");
            using (var gateway = new StandInProcess("gateway --port 0 --password admin --answers \"" + answers + "\""))
            {
                V6CommObject comm = ScansBusTests.Connect(gateway);
                try
                {
                    using (var dialog = new QuameTix.Protocols.MD.frmDiscoverMD(comm, 64, 0, false, false))
                    {
                        dialog.Show();
                        ProjectJobs.Press(dialog, "b_scanStart");
                        for (DateTime until = DateTime.Now.AddSeconds(2); DateTime.Now < until; Thread.Sleep(20))
                            Application.DoEvents();
                        // No scan runs: the window shows no scan progress.
                        Assert.True(((Control)ProjectJobs.Member(dialog, "b_scanStart")).Enabled);
                        Assert.False(((Control)ProjectJobs.Member(dialog, "pb_scan")).Visible);
                    }
                }
                finally
                {
                    comm.Disconnect();
                    File.Delete(answers);
                }
            }
        }

        [Fact]
        public void FujitsuUnitsEnabledInTheUnitsTables_GoIntoTheXblWithTheirParameters()
        {
            IntesisProject project = ProjectJobs.FromTemplate("FJ_AC_MBS MBS-FUJITSU", PlatformGw.NONE);
            AirConditioningFjHsLgMdMeTests.FillSignals(project).Dispose();
            using (AirConditioningFjHsLgMdMeTests.ShowForms(project, out _, out Form externalForm))
            {
                foreach (string table in new[] { "dgv_indoorUnits", "dgv_outdoorUnits" })
                    SignalsTabTests.Click((DataGridView)ProjectJobs.Member(externalForm, table), 0, 0);

                byte[] xbl = JalvirixXBL.GenerateXBLFile(project, null);
                Assert.NotNull(xbl);
                // Each unit's parameters as the project's DefaultParameters give them: the indoor
                // unit's 29 (tags 24-52; MASTER_REFR, MASTER_UNIT_NO, RCG_REFR and RCG_UNIT not
                // set), the outdoor unit's 7 (tags 8-14; MASTER_REFR and MASTER_UNIT_NO not set).
                List<List<XblElement>> items = XBLParser.ExtractXBLInformation(xbl).SelectMany(Items).ToList();
                Func<List<XblElement>, int, byte[]> value = (item, tag) => item.FirstOrDefault(x => x.tagId == tag)?.rawContent;
                List<XblElement> indoor = Assert.Single(items, item => Enumerable.Range(24, 29).All(tag => value(item, tag)?.Length == 1));
                Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0, 0, 0 }, Enumerable.Range(24, 7).Select(tag => value(indoor, tag)[0]));
                Assert.Single(items, item => Enumerable.Range(8, 7).Select(tag => value(item, tag)?.FirstOrDefault()).SequenceEqual(new byte?[] { 0xFF, 0xFF, 0, 0, 0, 0, 0 }));
                Assert.Equal(ProjectJobs.Blocks(xbl), ProjectJobs.Blocks(JalvirixXBL.GenerateXBLFile(ProjectJobs.SaveAndParse(project), null)));
            }
        }

        /// <summary>The items of all the arrays an XBL block holds.</summary>
        private static IEnumerable<List<XblElement>> Items(XblElement element)
        {
            if (element is XblArray array && array.Items != null)
                return array.Items.Concat(array.Items.SelectMany(x => x).SelectMany(Items));
            return element is XblNode node ? node.Items.SelectMany(Items) : Enumerable.Empty<List<XblElement>>();
        }
    }
}
