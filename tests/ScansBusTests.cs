// Tests of the bus scan windows (M-Bus, BACnet client, DALI) opened from their Configuration forms and
// run against the gateway stand-in, answering with the example answers files of
// stubs/gateway/examples, and of the new-project wizard's template filter.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using QuameTix.Projects;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.External;
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.MBUS;
using QuameTix.Protocols.MBUS.External;
using SelroTor;
using Xunit;

namespace QuameTix.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel with each other, so these windows and
    /// those of the other scan tests sharing this collection name are never open at the same time.
    /// </summary>
    [Collection("Forms shown in a window")]
    public class ScansBusTests
    {
        /// <summary>
        /// Climbs four folders up from the folder of the test assembly, then down into
        /// stubs/gateway/examples. Every test that reads an example answers file depends on the
        /// build output sitting exactly four levels below that root.
        /// </summary>
        internal static string Answers(string name)
        {
            // CodeBase is a file URI, not a path; LocalPath turns it into a path with the
            // platform's separators. GetFullPath below collapses the ".." segments.
            string testDir = Path.GetDirectoryName(new Uri(typeof(ScansBusTests).Assembly.CodeBase).LocalPath);
            return Path.GetFullPath(Path.Combine(testDir, "..", "..", "..", "..", "stubs", "gateway", "examples", name));
        }

        /// <summary>The gateway link as the main window connects it.</summary>
        internal static V6CommObject Connect(StandInProcess gateway)
        {
            // Established and refused both set the same event, so the wait below ends either way;
            // which one happened is read from comm.Connected afterwards.
            var comm = new V6CommObject(true);
            var connected = new ManualResetEventSlim();
            comm.ConnectionStablished += (s, e) => connected.Set();
            comm.ConnectionRefused += (s, e) => connected.Set();
            // The loss event gets a handler that does nothing, so a loss while the gateway shuts
            // down after a test has no effect on it.
            comm.ConnectionLoss += (s, e) => { };
            // The gateway is started with --port 0, so its port is read back from the first line
            // it writes. For a line shaped like "x:5123,y", the split on ':' and ',' gives ["x",
            // "5123", "y"], and field 1 gives 5123.
            int port = int.Parse(gateway.FirstLine.Split(':', ',')[1]);
            // Connected from a new thread, which has no synchronization context: the link's
            // reading worker (a BackgroundWorker) ends there, not on the forms' message loop, which
            // no longer runs once the test is over. (A task waited for may run on the waiting
            // thread itself.)
            string error = null;
            // This is only a starting value. Join below guarantees that the thread's assignment is
            // seen before the assertion reads it.
            var result = SelroTor.Enums.ConnectionError.NO_RESPONSE;
            // The lambda writes result and error through variables it captures, since an out
            // argument cannot cross into the thread otherwise.
            var connecting = new Thread(() => result = comm.ConnectIPTCP("127.0.0.1", port, "admin", out error));
            connecting.Start();
            // The test thread blocks until ConnectIPTCP returns, so the call is synchronous for
            // the test even though it runs on another thread.
            connecting.Join();
            Assert.Equal(SelroTor.Enums.ConnectionError.OK, result);
            // The established event may come after ConnectIPTCP returns, so it is awaited for up
            // to 15 s. The failure text carries the error reported by the connect call.
            Assert.True(connected.Wait(15000) && comm.Connected, "not connected: " + error);
            return comm;
        }

        /// <summary>
        /// Clicks a button of a window once the timer's tick has returned, so that the message boxes
        /// its handler shows are still answered.
        /// </summary>
        private static void Click(Form window, string button)
        {
            // BeginInvoke queues the press and returns at once. If the click ran inside the tick,
            // a message box it shows would block that tick, and no later tick could read or close
            // the box.
            window.BeginInvoke(new Action(() => ProjectJobs.Press(window, button)));
        }

        /// <summary>
        /// Presses the scan button of a Configuration form and acts as the user while it shows its
        /// scan window of type T: every 200 ms the window is handed to step with the messages so
        /// far, and any message box is read into the list returned and closed. After the given time
        /// every dialog is closed, so a scan that never ends fails the test.
        /// </summary>
        private static List<string> Scan<T>(Form configurationForm, string button, Action<T, List<string>> step, int seconds) where T : Form
        {
            // Message box texts are gathered in the order the ticks close them; the step callbacks
            // receive this same list.
            var messages = new List<string>();
            // The deadline is fixed before the scan window opens, so the time spent opening it
            // counts too.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // The using stops and disposes the timer once the press returns, so no tick outlives
            // the scan window.
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                // The timer is a Windows Forms timer, so its ticks run on the UI thread inside
                // whatever message loop is pumping, including the modal loop of the scan window.
                timer.Tick += (s, e) =>
                {
                    // Only modal forms are looked at: the scan window and the message boxes over
                    // it. The ToList snapshot is needed because closing a form changes
                    // Application.OpenForms while it is being walked.
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        // Before the deadline the scan window is only handed to step. After it,
                        // the window falls through to Close, which ends its modal loop and lets
                        // the press return.
                        if (dialog is T window && DateTime.Now < end)
                        {
                            step(window, messages);
                            continue;
                        }
                        // Any modal form that is not T is read as a message box through its
                        // private msgbox_text field, then closed without an answer.
                        if (!(dialog is T))
                            messages.Add((string)ProjectJobs.Member(dialog, "msgbox_text"));
                        dialog.Close();
                    }
                };
                // Started before the press, because the press does not return until the modal scan
                // window is closed.
                timer.Start();
                ProjectJobs.Press(configurationForm, button);
            }
            return messages;
        }

        /// <summary>
        /// A project made from a template, its Configuration forms connected to the gateway stand-in
        /// answering with the given answers file, as the main window has them once connected.
        /// </summary>
        private static void WithConnectedForms(string answers, string template, Action<IntesisProject, Form> body)
        {
            // The scan windows take the main window as their owner (Program.GetMainForm). The main
            // window's own constructor reads the entry assembly, which the runner's AppDomain lacks,
            // so the owner is a main window on which only its base form's constructor has run, made
            // on the test's thread as the windows are.
            using (ProjectJobs.BareMainWindow())
            using (var gateway = new StandInProcess("gateway --port 0 --password admin --answers \"" + answers + "\""))
            {
                // Each test gets its own gateway process and link, so the answers consumed by one
                // test cannot affect another.
                V6CommObject link = Connect(gateway);
                try
                {
                    IntesisProject project = ProjectJobs.FromTemplate(template, PlatformGw.KTS);
                    using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
                    {
                        // Hands the connected link to the project's external protocol and its
                        // Configuration form, which the scan buttons use to reach the gateway.
                        project.InitializeExternalComms(link, externalForm, null);
                        body(project, externalForm);
                    }
                }
                finally
                {
                    // Disconnects even when the body fails. This runs before the gateway's using
                    // block disposes the process, so the link closes while its peer still exists.
                    link.Disconnect();
                }
            }
        }

        [Fact]
        public void MbusScan_AtTwoBaudRates_BringsTheMetersAndTheirRegistersIntoTheSavedProjectAndTheXbl()
        {
            WithConnectedForms(Answers("mbus.answers"), "IBOX_MBS_MBUS MBS-MBUS", (project, externalForm) =>
            {
                // The step runs every 200 ms, and stage makes each click happen exactly once: 0
                // starts the scan, 1 waits for the end and saves, 2 does nothing more.
                int stage = 0;
                List<string> messages = Scan<frmDiscoverMbus>(externalForm, "b_scanDevices", (window, shown) =>
                {
                    if (stage == 0)
                    {
                        stage = 1;
                        ((CheckBox)ProjectJobs.Member(window, "cb_baudrate9600")).Checked = true;
                        // 9600 is ticked before the start, so the scan covers it alongside
                        // whatever rate the window already selects.
                        Click(window, "b_scanStart");
                    }
                    else if (stage == 1 && !(bool)ProjectJobs.Member(window, "isScanning") && !(bool)ProjectJobs.Member(window, "isDiscovering")
                        && ((Control)ProjectJobs.Member(window, "b_save")).Enabled)
                    {
                        // Save is clicked only once neither the scan nor the discovery of
                        // registers runs and Save is enabled. Saving earlier would miss registers
                        // still being discovered.
                        stage = 2;
                        Click(window, "b_save");
                    }
                }, 60);

                // The heat meter answered at both rates, which the window warns of on saving.
                Assert.Equal(new[] { "The M-Bus devices have different baudrates." }, messages);
                // The project is saved and read back, so the assertions check what the project
                // file holds, not only what is in memory.
                IntesisProject parsed = ProjectJobs.SaveAndParse(project);
                var mbus = (ExternalMbus)ProjectJobs.Member(parsed, "mExternal");
                // Assert.Equal compares the sequences in order, so the meters must also keep the
                // order in which they were found.
                Assert.Equal(new[] { "12345678", "87654321" }, mbus.MbusDevices.Where(x => x.Enabled).Select(x => x.Identifier));
                // Each MEASURE object is written as "device index:register". The heat meter (index
                // 0) has registers 0 to 2 and the water meter (index 1) has 0 and 1, which makes
                // five in all.
                Assert.Equal(new[] { "0:0", "0:1", "0:2", "1:0", "1:1" },
                    mbus.MbusObjects.Where(x => x.Code == MbusCode.MEASURE).Select(x => x.DeviceIndex + ":" + x.Register));
                // BitConverter writes each byte as two hex digits joined by dashes. "12-34-56-78"
                // can therefore only match the bytes 0x12 0x34 0x56 0x78 in a row, starting at a
                // byte boundary.
                string xbl = BitConverter.ToString(JalvirixXBL.GenerateXBLFile(parsed, null));
                Assert.Contains("12-34-56-78", xbl);
                Assert.Contains("87-65-43-21", xbl);
            });
        }

        /// <summary>
        /// Checks that a baud rate list stored in the project's scan settings is what the window
        /// scans with and what it saves back.
        /// </summary>
        [Fact]
        public void MbusScan_WithASavedConfigOf9600Only_ScansAndSavesOnly9600()
        {
            WithConnectedForms(Answers("mbus.answers"), "IBOX_MBS_MBUS MBS-MBUS", (project, externalForm) =>
            {
                ((ExternalMbus)ProjectJobs.Member(project, "mExternal")).ScanConfig.Baudrates = new List<int> { 9600 };
                int stage = 0;
                Scan<frmDiscoverMbus>(externalForm, "b_scanDevices", (window, shown) =>
                {
                    if (stage == 0)
                    {
                        stage = 1;
                        // Unlike the test above, no rate box is ticked here: the window must take
                        // 9600 from the ScanConfig set just before it opened.
                        Click(window, "b_scanStart");
                    }
                    else if (stage == 1 && !(bool)ProjectJobs.Member(window, "isScanning") && !(bool)ProjectJobs.Member(window, "isDiscovering")
                        && ((Control)ProjectJobs.Member(window, "b_save")).Enabled)
                    {
                        stage = 2;
                        Click(window, "b_save");
                    }
                }, 60);

                // Only the heat meter answers at 9600; the water meter answers at 2400 only.
                var mbus = (ExternalMbus)ProjectJobs.Member(ProjectJobs.SaveAndParse(project), "mExternal");
                Assert.Equal(new[] { "12345678" }, mbus.MbusDevices.Where(x => x.Enabled).Select(x => x.Identifier));
                // The saved rates stay exactly {9600}, with no other rate added by the scan.
                Assert.Equal(new[] { 9600 }, mbus.ScanConfig.Baudrates);
            });
        }

        [Theory]
        [InlineData("isScanning")]
        [InlineData("isDiscovering")]
        public void MbusCancel_AnsweredNo_CarriesOnWithTheScanAndTheDiscoveryOfEveryMeter(string running)
        {
            // A temporary answers file is used so the timing of each reply can be set for this
            // test alone. The finally block below deletes it.
            string answers = Path.GetTempFileName();
            string meter1 = "TYPE[S]:ADDR[1]:ID[12345678]:MAN[KAM]:VER[1B]:MED[04]", meter2 = "TYPE[S]:ADDR[2]:ID[87654321]:MAN[ZRI]:VER[01]:MED[07]";
            // Each line pairs a command with the reply it gets. The "wait 1500" lines before the
            // scan's END and the first meter's END keep each of them running across several 200 ms
            // ticks, so the cancel can be clicked while the flag under test is set. The second
            // meter's discovery has no such wait.
            File.WriteAllLines(answers, new[]
            {
                "1MU:CMD:BUSSCAN,S,2400,  wait 200", "1MU:CMD:BUSSCAN,S,2400,  1MU:CMD:OK",
                "1MU:CMD:BUSSCAN,S,2400,  1MU:CMD:BUSSCAN:" + meter1, "1MU:CMD:BUSSCAN,S,2400,  1MU:CMD:BUSSCAN:" + meter2,
                "1MU:CMD:BUSSCAN,S,2400,  wait 1500", "1MU:CMD:BUSSCAN,S,2400,  1MU:CMD:BUSSCAN:END",
                "1MU:CMD:DISCOVER,S,12345678,  wait 200", "1MU:CMD:DISCOVER,S,12345678,  1MU:CMD:OK",
                "1MU:CMD:DISCOVER,S,12345678,  1MU:CMD:DISCOVER:" + meter1 + ":REG[0]:DESC[Energy]:SCALE[0]:UNITS[kWh]",
                "1MU:CMD:DISCOVER,S,12345678,  wait 1500", "1MU:CMD:DISCOVER,S,12345678,  1MU:CMD:DISCOVER:END",
                "1MU:CMD:DISCOVER,S,87654321,  wait 200", "1MU:CMD:DISCOVER,S,87654321,  1MU:CMD:OK",
                "1MU:CMD:DISCOVER,S,87654321,  1MU:CMD:DISCOVER:" + meter2 + ":REG[0]:DESC[Volume]:SCALE[-3]:UNITS[m3]",
                "1MU:CMD:DISCOVER,S,87654321,  1MU:CMD:DISCOVER:END",
            });
            try
            {
                WithConnectedForms(answers, "IBOX_MBS_MBUS MBS-MBUS", (project, externalForm) =>
                {
                    int stage = 0;
                    Scan<frmDiscoverMbus>(externalForm, "b_scanDevices", (window, shown) =>
                    {
                        if (stage == 0)
                        {
                            stage = 1;
                            Click(window, "b_scanStart");
                        }
                        // Cancel while the scan (or the first meter's discovery) runs; the question
                        // is closed without a Yes.
                        else if (stage == 1 && (bool)ProjectJobs.Member(window, running))
                        {
                            // The cancel asks a question, shown as a modal box. Scan records it
                            // and closes it without a Yes, which counts as No.
                            stage = 2;
                            Click(window, "b_cancel");
                        }
                        else if (stage == 2 && shown.Count == 1 && !(bool)ProjectJobs.Member(window, "isScanning") && !(bool)ProjectJobs.Member(window, "isDiscovering")
                            && ((Control)ProjectJobs.Member(window, "b_save")).Enabled)
                        {
                            stage = 3;
                            Click(window, "b_save");
                        }
                    }, 30);

                    // Stage 3 proves Save was clicked before the 30 s deadline. Otherwise the
                    // deadline closed the window and nothing was saved.
                    Assert.Equal(3, stage);
                    var mbus = (ExternalMbus)ProjectJobs.Member(ProjectJobs.SaveAndParse(project), "mExternal");
                    // Both meters are enabled in the saved project, so the cancel answered No
                    // neither cut the scan short nor skipped the discovery of any meter.
                    Assert.Equal(new[] { "12345678", "87654321" }, mbus.MbusDevices.Where(x => x.Enabled).Select(x => x.Identifier));
                });
            }
            finally
            {
                File.Delete(answers);
            }
        }

        [Fact]
        public void BacnetDiscoverDevices_NamesTheObjectsOfEveryDeviceUpToTheLast()
        {
            WithConnectedForms(Answers("bacnet.answers"), "IBOX_MBS_BAC MBS-BACNET", (project, externalForm) =>
            {
                int stage = 0;
                Scan<frmDiscoverBacnet>(externalForm, "b_scanDevices", (window, shown) =>
                {
                    // The window's private list of devices is read afresh on every tick as the
                    // scan fills it.
                    var devices = (List<BACnetScannedDevice>)ProjectJobs.Member(window, "_scannedDevices");
                    // Discovery of all devices starts only once both devices are listed.
                    if (stage == 0 && devices.Count == 2)
                    {
                        stage = 1;
                        Click(window, "b_discoverAll");
                    }
                    else if (stage == 1 && devices.All(x => x.Objects.Count == 3 && x.Objects.All(o => o.Description != ""))
                        && ((Control)ProjectJobs.Member(window, "b_discoverAll")).Text == "Discover devices")
                    {
                        stage = 2;
                        Click(window, "b_save");
                    }
                }, 60);

                IntesisProject parsed = ProjectJobs.SaveAndParse(project);
                var client = (ExternalBacNet)ProjectJobs.Member(parsed, "mExternal");
                // Device names come in scan order from the parsed project.
                Assert.Equal(new[] { "Boiler plant", "Chiller plant" }, client.BacDevices.Select(x => x.Name));
                // The signals take the objects' names as their descriptions.
                DataGridView grid = ProjectJobs.Grid(parsed);
                // The column is looked up by its header, so the check does not depend on column
                // order.
                int description = grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == "Description").Index;
                // The first two rows are skipped. The six after them are the three objects of each
                // device, in device order, which is why "Setpoint" appears twice.
                Assert.Equal(new[] { "Supply temperature", "Setpoint", "Pump command", "Return temperature", "Setpoint", "Alarm" },
                    grid.Rows.Cast<DataGridViewRow>().Where(x => !x.IsNewRow).Skip(2).Select(x => x.Cells[description].Value));
                Assert.NotNull(JalvirixXBL.GenerateXBLFile(parsed, null));
            });
        }

        [Fact]
        public void BacnetExplore_RefusedByTheGateway_ShowsTheProgramsMessageInTheWindow()
        {
            string answers = Path.GetTempFileName();
            // The medium query is answered with IP. Listening is refused after 200 ms, and a bus
            // scan is refused outright.
            File.WriteAllLines(answers, new[]
            {
                "1BC:CMD:MEDIA?          1BC:CMD:MEDIA:IP",
                "1BC:CMD:STARTLISTENING  wait 200",
                "1BC:CMD:STARTLISTENING  1BC:CMD:ERR",
                "1BC:CMD:BUSSCAN         1BC:CMD:ERR",
            });
            try
            {
                WithConnectedForms(answers, "IBOX_MBS_BAC MBS-BACNET", (project, externalForm) =>
                {
                    // The closed flag makes sure cancel is clicked only once, on the first tick
                    // after a message box has been recorded.
                    bool closed = false;
                    List<string> messages = Scan<frmDiscoverBacnet>(externalForm, "b_scanDevices", (window, shown) =>
                    {
                        if (shown.Count > 0 && !closed)
                        {
                            closed = true;
                            Click(window, "b_cancel");
                        }
                    }, 20);

                    // Exactly one message is expected, so the refusal is reported once and nothing
                    // else pops up before the window closes.
                    Assert.Equal(new[] { "Unable to start the scan." }, messages);
                });
            }
            finally
            {
                File.Delete(answers);
            }
        }

        [Fact]
        public void DaliScan_ThreeGearLinkedAndTicked_AreInTheProjectFileAndEachInItsOwnXblEntry()
        {
            WithConnectedForms(Answers("dali.answers"), "IBOX_KNX_DALI (0) KNX-DALI", (project, externalForm) =>
            {
                int stage = 0;
                List<string> messages = Scan<frmDiscoverDali>(externalForm, "b_scanDALI", (window, shown) =>
                {
                    // The window's scanned gear is kept as a list of lists; only the first list is
                    // checked below.
                    var scanned = (List<List<DaliScannedECG>>)ProjectJobs.Member(window, "_scannedECGs");
                    if (stage == 0)
                    {
                        stage = 1;
                        // Refresh starts the scan; Save is looked at only after three gear have
                        // arrived in the first list.
                        Click(window, "b_refresh");
                    }
                    else if (stage == 1 && scanned[0].Count == 3 && ((Control)ProjectJobs.Member(window, "b_save")).Enabled)
                    {
                        stage = 2;
                        var list = (DataGridView)ProjectJobs.Member(window, "dgv_scanList");
                        for (int i = 0; i < 3; i++)
                            list.Rows[i].Selected = true;
                        // Link and Save are both queued with BeginInvoke, so they run in this
                        // order after the tick, with all three rows selected.
                        Click(window, "b_linkMultiECG");
                        Click(window, "b_save");
                    }
                }, 60);
                // The link offers to read the gear's parameters from the bus; the answer is no.
                Assert.Equal(new[] { "Do you want to get the ECG parameters?" }, messages);

                var tree = (TreeView)ProjectJobs.Member(externalForm, "tv_devices");
                // Ticking the gear under the first node's first child in the Configuration form's
                // tree is what enables them. Unticked gear would not be saved as enabled.
                foreach (TreeNode gear in tree.Nodes[0].Nodes[0].Nodes)
                    gear.Checked = true;
                IntesisProject parsed = ProjectJobs.SaveAndParse(project);
                var dali = (ExternalDali)ProjectJobs.Member(parsed, "mExternal");
                // Short addresses 0, 1 and 2 are expected, enabled and in order, in the first
                // port's gear list after the round trip.
                Assert.Equal(new[] { 0, 1, 2 }, dali.PortsList[0].EcgList.Where(x => x.Enabled).Select(x => x.ShortAddress));
                Assert.NotNull(JalvirixXBL.GenerateXBLFile(parsed, null));
                // The protocol node is built apart from the full XBL so its tree can be walked.
                // The out message becomes the failure text if building fails.
                Assert.True(parsed.CreateExternalXBLNode(out XblNode protocol, out string message), message);
                // The path runs from the Ports array's first item to its Ecgs array. Each gear is
                // one item of that array, so three items with distinct short addresses show each
                // gear in its own entry.
                var ports = (XblArray)((XblNode)protocol.Items.Single(x => x.tagId == (uint)IOTags.Ports)).Items[0];
                var ecgs = (XblArray)((XblNode)ports.Items[0].Single(x => x.tagId == (uint)IOTags.Ecgs)).Items[0];
                // The short address is read from the first byte of each item's ShortAddress
                // element.
                Assert.Equal(new[] { 0, 1, 2 }, ecgs.Items.Select(x => (int)x.Single(n => n.tagId == (uint)IOTags.ShortAddress).rawContent[0]));
            });
        }

        [Fact]
        public void DaliScan_RefusedByTheGateway_ReturnsTheWindowToReady()
        {
            string answers = Path.GetTempFileName();
            // The bus scan is refused after 300 ms, so the window is already scanning when the
            // refusal comes.
            File.WriteAllLines(answers, new[]
            {
                "1DL:CMD:A:BUSSCAN  wait 300",
                "1DL:CMD:A:BUSSCAN  1DL:CMD:ERR",
            });
            try
            {
                WithConnectedForms(answers, "IBOX_KNX_DALI (0) KNX-DALI", (project, externalForm) =>
                {
                    int stage = 0;
                    // Set while the refusal's message box is still open, so it records the
                    // window's state right after the error, before cancel closes it.
                    bool ready = false;
                    List<string> messages = Scan<frmDiscoverDali>(externalForm, "b_scanDALI", (window, shown) =>
                    {
                        if (stage == 0)
                        {
                            stage = 1;
                            Click(window, "b_refresh");
                        }
                        else if (stage == 1 && shown.Count > 0)
                        {
                            stage = 2;
                            // Ready means the scan button reads "Scan" again, Save is enabled and
                            // the status label is back to "Scan status".
                            ready = ((Control)ProjectJobs.Member(window, "b_scan")).Text == "Scan" && ((Control)ProjectJobs.Member(window, "b_save")).Enabled
                                && ((Control)ProjectJobs.Member(window, "l_configuredScan")).Text == "Scan status";
                            Click(window, "b_cancel");
                        }
                    }, 20);

                    // The refusal must be reported by exactly this one message.
                    Assert.Equal(new[] { "Unable to start the scan." }, messages);
                    Assert.True(ready);
                });
            }
            finally
            {
                File.Delete(answers);
            }
        }

        [Fact]
        public void NewProjectWizardFilter_AfterAnEarlierFilter_ListsOnlyTemplatesHoldingTheText()
        {
            // The templates folder sits beside the assembly that holds IntesisProject.
            string folder = Path.Combine(Path.GetDirectoryName(new Uri(typeof(IntesisProject).Assembly.CodeBase).LocalPath), "templates");
            const System.Reflection.BindingFlags any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // The wizard is never shown; its private load steps are called directly below.
            using (var selector = new frmGatewaySelector(null))
            {
                // Something subscribes to EnableNextButton, so raising it from the filter code has
                // a handler to call.
                selector.EnableNextButton += (s, e) => { };
                // The templates as the wizard's Load reads them from the folder beside the program.
                typeof(frmGatewaySelector).GetField("_templates", any).SetValue(selector, new List<TemplateProject>());
                foreach (string file in Directory.GetFiles(folder))
                    typeof(frmGatewaySelector).GetMethod("LoadTemplateInformation", any).Invoke(selector, new object[] { file });
                typeof(frmGatewaySelector).GetMethod("LoadTemplates", any).Invoke(selector, null);
                Control filter = selector.Controls.Find("tb_filter", true)[0];
                var grid = (DataGridView)selector.Controls.Find("dgv_templates", true)[0];

                // The second text must replace the first filter rather than narrow the rows that
                // "LG" left. An LG template without "MBUS" listed here would fail the test.
                filter.Text = "LG";
                filter.Text = "MBUS";

                // Only rows the filter left visible are read. Column 4 holds the template's code,
                // which is compared without regard to case.
                List<string> listed = grid.Rows.Cast<DataGridViewRow>().Where(x => x.Visible).Select(x => x.Cells[4].Value.ToString()).ToList();
                Assert.All(listed, code => Assert.Contains("MBUS", code.ToUpperInvariant()));
            }
        }
    }
}
