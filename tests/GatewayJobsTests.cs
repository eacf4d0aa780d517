using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using QuameTix.JalvirixUtils;
using QuameTix.Projects;
using QuameTix.Protocols;
using SelroTor;
using Xunit;

namespace QuameTix.Tests
{
    /// <summary>
    /// The jobs the main window runs against a gateway: set its time, update its firmware, read
    /// and write signal values, match it to its HICP module, and reach it over a serial line. Each
    /// runs against the gateway stand-in; SelroTor keeps one gateway connection per process, so
    /// this runs in the SelroTor tests' collection, never beside them.
    /// </summary>
    [Collection("Test collection for QuameTix.Tests.SelroTorTests")]
    public class GatewayJobsTests
    {
        private const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// A logged-in connection to a gateway stand-in that keeps the lines the gateway sends.
        /// </summary>
        private sealed class Session : IDisposable
        {
            private readonly List<string> lines = new List<string>();

            public Session(StandInProcess gateway)
            {
                Comm = new V6CommObject(true);
                var connected = new ManualResetEventSlim();
                Comm.NewCommMessage += (s, e) => { lock (lines) lines.Add(s.ToString()); };
                Comm.ConnectionStablished += (s, e) => connected.Set();
                Comm.ConnectionRefused += (s, e) => connected.Set();
                Comm.ConnectionLoss += (s, e) => { };
                Comm.SendSponsStatus += (s, e) => { };
                Comm.IncrementSendFirmware += (s, e) => { };
                int port = int.Parse(gateway.FirstLine.Split(':', ',')[1]);
                Assert.Equal(SelroTor.Enums.ConnectionError.OK, Comm.ConnectIPTCP("127.0.0.1", port, "admin", out string error));
                Assert.True(connected.Wait(15000) && Comm.Connected, "not connected: " + error);
                // The INFO:END that ends the login reaches the subscribers after the connection.
                for (int wait = 0; wait < 100 && !Received("INFO:END"); wait++)
                    Thread.Sleep(50);
            }

            private bool Received(string line)
            {
                lock (lines)
                    return lines.Contains(line);
            }

            public V6CommObject Comm { get; }

            /// <summary>
            /// Sends a command and returns the lines that came until one of them ends the answer.
            /// </summary>
            public List<string> Ask(string command, Func<string, bool> last)
            {
                lock (lines)
                    lines.Clear();
                Comm.SendString(command);
                DateTime limit = DateTime.Now.AddSeconds(10);
                while (DateTime.Now < limit)
                {
                    lock (lines)
                        if (lines.Any(last))
                            return lines.ToList();
                    Thread.Sleep(50);
                }
                lock (lines)
                    Assert.Fail("no answer to " + command + ": " + string.Join(" | ", lines));
                return null;
            }

            /// <summary>
            /// The gateway's INFO answer read as the main window reads it, one line after another.
            /// </summary>
            public DiscoveredDevice Info()
            {
                return new DiscoveredDevice(string.Join("\r\n", Ask("INFO?", x => x == "INFO:END")) + "\r\n");
            }

            public void Dispose() => Comm.Disconnect();
        }

        /// <summary>
        /// Set time as the main window runs it: the command TimeConfiguration makes goes out, and
        /// the gateway's "OK" ends the wait (frmMain.CommReceived clears IsSendingTime on it).
        /// The gateway then reports that time, in the form the device information grid shows.
        /// </summary>
        [Fact]
        public void SetTimeIsAnsweredAndTheGatewayRunsOnFromTheTimeGiven()
        {
            using (var gateway = new StandInProcess("gateway --port 0 --password admin --datetime \"01/01/2000 00:00:00\""))
            using (var session = new Session(gateway))
            {
                V6CommObject comm = session.Comm;
                comm.NewCommMessage += (s, e) =>
                {
                    if (comm.IsSendingTime && s.ToString().Equals("OK"))
                        comm.IsSendingTime = false;
                };
                bool? timeSet = null;
                var answered = new ManualResetEventSlim();
                comm.TimeSent += (s, e) => { timeSet = (bool)s; answered.Set(); };

                comm.SetTime(TimeConfiguration.ConstructSetTimeString(), false, true);

                Assert.True(answered.Wait(10000), "no end of setting the time");
                Assert.True(timeSet);
                DiscoveredDevice device = session.Info();
                DateTime reported = DateTime.ParseExact(device.DateTime, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                Assert.InRange((reported - DateTime.Now).TotalMinutes, -1, 1);
                Assert.Equal(device.DateTime, DeviceUtils.ReturnCellValue(13, device));
            }
        }

        /// <summary>
        /// A firmware file: a 128-byte header ending in its CRC-16, laid out as the firmware window
        /// reads it (name at 16, version at 48 least significant part first, no release candidate
        /// at 85), then the image.
        /// </summary>
        private static byte[] FirmwareFile(string name, byte[] version)
        {
            byte[] file = new byte[128 + 3000];
            System.Text.Encoding.ASCII.GetBytes(name).CopyTo(file, 16);
            version.Reverse().ToArray().CopyTo(file, 48);
            file[85] = 0xFF;
            ushort crc = SelroTorTests.Crc16(file, 0, 126);
            file[126] = (byte)(crc >> 8);
            file[127] = (byte)crc;
            for (int i = 128; i < file.Length; i++)
                file[i] = (byte)(i * 7);
            return file;
        }

        /// <summary>
        /// Firmware update: the firmware window's reader takes the file's header, SendFWFile sends
        /// the file as the window does once the user confirms, and the gateway then reports the
        /// version of the header.
        /// </summary>
        [Fact]
        public void FirmwareGoesOverAndTheGatewayReportsTheVersionOfItsHeader()
        {
            string path = Path.Combine(Path.GetTempPath(), "fw-" + Guid.NewGuid().ToString("N") + ".is6");
            File.WriteAllBytes(path, FirmwareFile("IBOX-BAC-KNX", new byte[] { 2, 3, 4, 5 }));
            try
            {
                // LoadFirmwareFileInformationV6 reads only the file it is given.
                object window = FormatterServices.GetUninitializedObject(typeof(frmFirmware));
                object[] arguments = { path, null, false, null };
                Assert.True((bool)typeof(frmFirmware).GetMethod("LoadFirmwareFileInformationV6", ANY).Invoke(window, arguments), arguments[3].ToString());
                var header = (DiscoveredDevice)arguments[1];
                Assert.Equal("2.3.4.5", header.AppVersion);

                using (var gateway = new StandInProcess("gateway --port 0 --password admin --app IBOX-BAC-KNX"))
                using (var session = new Session(gateway))
                {
                    Assert.Equal("1.0.0", session.Info().AppVersion);
                    object result = null;
                    var done = new ManualResetEventSlim();
                    session.Comm.FirmwareSentOK += (s, e) => { result = "OK"; done.Set(); };
                    session.Comm.FirmwareSentNOK += (s, e) => { result = s; done.Set(); };

                    session.Comm.SendFWFile(File.ReadAllBytes(path), false);

                    Assert.True(done.Wait(60000), "no end of sending");
                    Assert.Equal("OK", result);
                    Assert.Equal(header.AppVersion, session.Info().AppVersion);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Signal values through the diagnostic signals window, built and joined as frmMain does:
        /// Refresh values sends the project's query of each signal and the answers fill the value
        /// cells (frmMain.ManageConsoleViewers); a value typed in a cell is written
        /// (frmMain.ModifyValueRequest), kept by the gateway, and comes back on the next refresh.
        /// </summary>
        [Fact]
        public void SignalValuesAreReadFromTheGatewayAndAWrittenValueComesBack()
        {
            JalvirixProjectBacNetKnx project = RootTests.NewBacnetKnxProject(2);
            // The signals as the signals grid leaves them: active, the first one an analog value
            // (one that can be written).
            project.mInternal.BacObjects.ForEach(x => x.Active = true);
            Protocols.BAC.BACNetSrvObject written = project.mInternal.BacObjects[0];
            written.TypeIndex = Protocols.BAC.BacnetType.AV;
            written.ObjectID = Protocols.BAC.JalvirixBACnet.GetObjectID(written.TypeIndex, written.BacInstance);
            Assert.True(project.PreXBLActions(out string message), message);
            string question = project.CreateAskValueLines(0)[0];
            Assert.Matches("^0BS:[0-9A-F]{8}\\?$", question);
            string values = Path.GetTempFileName();
            File.WriteAllText(values, "# values of the stand-in\n" + question.TrimEnd('?') + "=21.5\n");

            using (var signals = new frmDiagnosticSignals())
            using (var gateway = new StandInProcess("gateway --port 0 --password admin --values \"" + values + "\""))
            using (var session = new Session(gateway))
            {
                V6CommObject comm = session.Comm;
                Func<string, object[], object> call = (name, arguments) => typeof(frmDiagnosticSignals).GetMethod(name, ANY).Invoke(signals, arguments);
                call("CreateColumns", new object[] { project.GetInternalColumnHeaders(), project.GetExternalColumnHeaders(), project.GetSpecificColumnHeaders(),
                    project.GetListVisibleCols(), project._internalProtocol, project._externalProtocol, new List<XmlColumn>(), new List<XmlColumn>(), new List<XmlColumn>() });
                Assert.True(project.PopulateSignalsGridView(out List<DataGridViewRow> rows, out string error), error);
                foreach (DataGridViewRow row in rows)
                    call("CreateRow", new object[] { row, project.CheckWriteEnabledInternal(rows.IndexOf(row)), project.CheckWriteEnabledExternal(rows.IndexOf(row)), false, null, null });
                signals.Show();

                var method = typeof(CommonUtils).GetMethod("GetConsoleLineType", ANY);
                comm.NewCommMessage += (s, e) => signals.BeginInvoke(new Action(() =>
                {
                    string line = s.ToString();
                    if ((DiagnosticLineType)method.Invoke(null, new object[] { line, project }) != DiagnosticLineType.INTERNAL_SIGNAL)
                        return;
                    int id = 0, index = -1;
                    double value = 0;
                    string text = null;
                    project.ParseChangeOfValue(line, ref id, ref value, (int)DeviceType.Internal, ref index, ref text);
                    call("UpdateGridView", new object[] { (int)DeviceType.Internal, id, value, true, text, index });
                }));
                signals.SendAskingValues += (s, e) =>
                {
                    foreach (DataGridViewRow row in (DataGridViewRowCollection)s)
                        foreach (string line in project.CreateAskValueLines(Convert.ToInt32(row.Cells[0].Value) - 1).Where(x => x != ""))
                            comm.SendString(line);
                    signals.IsUpdating = false;
                };
                signals.SendUpdateValue += (s, e) =>
                {
                    var cell = (DataGridViewCellEventArgs)e;
                    string[] parts = s.ToString().Split(';');
                    string line = project.CreateUpdateValueLine(parts[0], cell.RowIndex, cell.ColumnIndex,
                        Convert.ToInt32(signals.dgv_signals.Rows[cell.RowIndex].Cells[0].Value) - 1, parts.Length > 1 ? parts[1] : "16");
                    if (line != "")
                        comm.SendString(line);
                };
                var refresh = (Button)typeof(frmDiagnosticSignals).GetField("b_refreshValues", ANY).GetValue(signals);
                DataGridViewCell valueCell = signals.dgv_signals.Rows[0].Cells[(int)typeof(frmDiagnosticSignals).GetField("internal_value", ANY).GetValue(signals)];
                Func<string> shown = () =>
                {
                    DateTime limit = DateTime.Now.AddSeconds(10);
                    while (DateTime.Now < limit && string.IsNullOrEmpty(valueCell.Value?.ToString()))
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    return valueCell.Value?.ToString();
                };

                // A value's highlight is painted by the window's thread, not while that is busy.
                call("StartChangeColorThread", new object[0]);
                Thread.Sleep(300);
                call("UpdateGridView", new object[] { (int)DeviceType.Internal, 0, 0.0, false, "", -1 });
                Thread.Sleep(600);
                Assert.NotEqual(System.Drawing.Color.Wheat, valueCell.Style.BackColor);
                for (int wait = 0; wait < 50 && valueCell.Style.BackColor != System.Drawing.Color.Wheat; wait++)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.Equal(System.Drawing.Color.Wheat, valueCell.Style.BackColor);
                signals.StopChangeColorThread = true;
                // A value that comes once they are told to stop does not keep them from ending.
                call("UpdateGridView", new object[] { (int)DeviceType.Internal, 1, 0.0, false, "", -1 });

                refresh.PerformClick();
                Assert.Equal("21.5", shown());

                signals.dgv_signals.CurrentCell = valueCell;
                Assert.True(signals.dgv_signals.BeginEdit(true));
                signals.dgv_signals.EditingControl.Text = "7";
                signals.dgv_signals.CurrentCell = signals.dgv_signals.Rows[0].Cells[0];
                call("ClearValues", new object[0]);
                Application.DoEvents();
                Assert.Equal("", valueCell.Value?.ToString());

                refresh.PerformClick();
                Assert.Equal("7", shown());
                for (int wait = 0; wait < 100 && (signals.UpdateColorThreadRunning || signals.RestoreColorThreadRunning); wait++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.False(signals.UpdateColorThreadRunning || signals.RestoreColorThreadRunning);
            }
            File.Delete(values);
        }

        /// <summary>
        /// Clear values blanks the value cells only: with the Modbus router, whose external side
        /// has no value column, the signal columns keep what they show.
        /// </summary>
        [Fact]
        public void ClearValuesKeepsTheSignalColumnsWhenTheExternalSideHasNoValueColumn()
        {
            IntesisProject project = ProjectJobs.FromTemplate("IBOX_MBS_ROUTER MBS-MBSROUTER", PlatformGw.NONE);
            // As the main window opens it: the router's fixed signals are made on opening.
            Assert.True(project.NeedRecreateSignals(project.HeaderVersion));
            project.RecreateSignals(project.HeaderVersion);
            using (var signals = new frmDiagnosticSignals())
            {
                Func<string, object[], object> call = (name, arguments) => typeof(frmDiagnosticSignals).GetMethod(name, ANY).Invoke(signals, arguments);
                call("CreateColumns", new object[] { project.GetInternalColumnHeaders(), project.GetExternalColumnHeaders(), project.GetSpecificColumnHeaders(),
                    project.GetListVisibleCols(), project._internalProtocol, project._externalProtocol, new List<XmlColumn>(), new List<XmlColumn>(), new List<XmlColumn>() });
                Assert.True(project.PopulateSignalsGridView(out List<DataGridViewRow> rows, out string error), error);
                foreach (DataGridViewRow row in rows)
                    call("CreateRow", new object[] { row, project.CheckWriteEnabledInternal(rows.IndexOf(row)), project.CheckWriteEnabledExternal(rows.IndexOf(row)), false, null, null });
                signals.Show();
                Func<string[]> shown = () => signals.dgv_signals.Rows.Cast<DataGridViewRow>().SelectMany(x => x.Cells.Cast<DataGridViewCell>().Skip(2)).Select(x => x.Value?.ToString()).ToArray();
                string[] before = shown();

                call("ClearValues", new object[0]);
                Application.DoEvents();
                Assert.Equal(before, shown());
            }
        }

        /// <summary>
        /// The discovery window matches the HICP module with the gateway's MAC to the gateway
        /// (frmDiscover.SHICPModuleDetected drops the colons of the gateway's MAC): the gateway
        /// stays one device, now HICP enabled. Its "Edit config IP settings" opens the IP settings
        /// dialog with the gateway's DHCP state and sends the settings applied there to the module.
        /// </summary>
        [Fact]
        public void DiscoveryMatchesTheHicpModuleWithTheGatewaysMacToTheGateway_AndSendsItsIpSettings()
        {
            using (var gateway = new StandInProcess("gateway --port 0 --password admin"))
            using (var module = new StandInProcess("hicp --mac 02-00-7F-00-00-01"))
            using (var window = new frmDiscover(null, false, true))
            {
                DiscoveredDevice device;
                using (var session = new Session(gateway))
                    device = session.Info();
                var devices = (List<DiscoveredDevice>)typeof(frmDiscover).GetField("_discoveredDevices", ANY).GetValue(window);
                devices.Add(device);
                var list = (ListBox)typeof(frmDiscover).GetField("lb_devices", ANY).GetValue(window);
                list.Items.Add(device.GatewayName);
                list.SelectedIndex = 0;

                typeof(frmDiscover).GetMethod("DiscoverSHICPDevices", ANY).Invoke(window, null);
                DateTime limit = DateTime.Now.AddSeconds(10);
                while (DateTime.Now < limit && !device.HicpEnabled)
                    Thread.Sleep(50);
                window.StopShicp();

                Assert.True(device.HicpEnabled, "the module was not matched to the gateway " + device.MacAddress);
                Assert.Single(devices);

                bool? dhcpShown = null;
                var apply = new System.Windows.Forms.Timer { Interval = 200 };
                apply.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.OfType<Forms.frmConfigIpSettings>().FirstOrDefault();
                    if (dialog == null)
                        return;
                    apply.Stop();
                    dhcpShown = (bool)dialog.dgv_deviceInfo.Rows[4].Cells[1].Value;
                    dialog.dgv_deviceInfo.Rows[2].Cells[1].Value = "255.255.0.0";
                    dialog.dgv_deviceInfo.Rows[3].Cells[1].Value = "127.0.0.254";
                    ((Button)typeof(Forms.frmConfigIpSettings).GetField("b_apply", ANY).GetValue(dialog)).PerformClick();
                };
                apply.Start();
                typeof(frmDiscover).GetMethod("b_editConfigIpSettings_Click", ANY).Invoke(window, new object[] { null, EventArgs.Empty });
                apply.Dispose();
                window.StopShicp();

                Assert.False(dhcpShown);
                var shicp = new LorriVia.SHICP();
                var found = new ManualResetEventSlim();
                shicp.LoadSHICP();
                shicp.ModuleDetected += (s, e) => found.Set();
                shicp.DetectSHICPModulesAsync();
                Assert.True(found.Wait(10000), "no module answered the scan");
                shicp.StopScan();
                LorriVia.LorriViaModuleInfo settings = shicp.GetDiscoveredDeviceInfo(shicp.detectedModules.Single());
                Assert.Equal("255.255.0.0", settings.Netmask.ToString());
                Assert.Equal("127.0.0.254", settings.GatewayIpAddress.ToString());
            }
        }

        /// <summary>
        /// Over a serial line, a pseudo-terminal pair that the gateway stand-in serves at one end:
        /// the other end is listed among the serial ports, and connect, send and receive run on
        /// it. The program's side runs in its own process, where the pseudo-terminal gets
        /// modem-control lines (ptylines, loaded with LD_PRELOAD) as a serial adapter has them.
        /// </summary>
        [Fact]
        public void SerialLineConnectsSendsAndReceives()
        {
            string testDir = Path.GetDirectoryName(new Uri(typeof(GatewayJobsTests).Assembly.CodeBase).LocalPath);
            string standIns = Path.GetFullPath(Path.Combine(testDir, "..", "..", "..", "..", "stubs", "gateway", "bin", new DirectoryInfo(testDir).Parent.Name, "net48"));
            string port = "/dev/ttyUSB-gwtest" + Process.GetCurrentProcess().Id;
            string gatewayEnd = Path.Combine(Path.GetTempPath(), "gwline-" + Guid.NewGuid().ToString("N"));
            string script = Path.Combine(Path.GetTempPath(), "serial-" + Guid.NewGuid().ToString("N") + ".csx");
            File.WriteAllText(script, @"
using System.Linq;
using System.Threading;
using SelroTor;
print(string.Join("" "", V6CommObject.DiscoverSerialPorts()));
var comm = new V6CommObject(true);
byte[] project = Enumerable.Range(0, 1500).Select(i => (byte)(i * 7)).ToArray();
var connected = new ManualResetEvent(false);
var sent = new ManualResetEvent(false);
var received = new ManualResetEvent(false);
comm.ConnectionStablished += (s, e) => connected.Set();
comm.ConnectionLoss += (s, e) => { };
comm.SendSponsStatus += (s, e) => { };
comm.IncrementSendData += (s, e) => { };
comm.IncrementReceiveData += (s, e) => { };
comm.ProjectSentOK += (s, e) => { print(""sent""); sent.Set(); };
comm.ProjectSentNOK += (s, e) => { print(""not sent "" + s); sent.Set(); };
comm.ProjectReceivedOK += (s, e) => { print(""received "" + ((byte[])s).SequenceEqual(project)); received.Set(); };
comm.ProjectReceivedNOK += (s, e) => { print(""not received "" + s); received.Set(); };
string error;
var connecting = comm.ConnectSerial(""" + port + @""", out error);
print(""connected "" + (connected.WaitOne(15000) && comm.Connected));
comm.SendProjectFile(project, ""test.zip"", ""comment"");
if (!sent.WaitOne(60000)) print(""no end of sending"");
comm.ReceivePROJFile();
if (!received.WaitOne(60000)) print(""no end of receiving"");
comm.Disconnect();
");
            var socat = Process.Start(new ProcessStartInfo("socat", "PTY,link=" + port + ",raw,echo=0 PTY,link=" + gatewayEnd + ",raw,echo=0") { UseShellExecute = false });
            try
            {
                DateTime limit = DateTime.Now.AddSeconds(10);
                while (DateTime.Now < limit && !(File.Exists(port) && File.Exists(gatewayEnd)))
                    Thread.Sleep(50);
                Assert.True(File.Exists(port), "socat made no " + port);

                using (var gateway = new StandInProcess("gateway --port 0 --serial \"" + gatewayEnd + "\""))
                {
                    var start = new ProcessStartInfo("csharp", "-r:\"" + Path.Combine(testDir, "SelroTor.dll") + "\" \"" + script + "\"")
                    {
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                    };
                    start.EnvironmentVariables["LD_PRELOAD"] = Path.Combine(standIns, "libptylines.so");
                    using (Process program = Process.Start(start))
                    {
                        var output = program.StandardOutput.ReadToEndAsync();
                        Assert.True(program.WaitForExit(180000), "the serial run did not end");
                        string[] lines = output.Result.Split('\n').Select(x => x.Trim()).ToArray();
                        Assert.Contains(port, lines[0].Split(' '));
                        Assert.Equal(new[] { "connected True", "sent", "received True" }, lines.Skip(1).Where(x => x != "").ToArray());
                    }
                }
            }
            finally
            {
                if (!socat.HasExited)
                    socat.Kill();
                socat.WaitForExit(5000);
                File.Delete(port);
                File.Delete(gatewayEnd);
                File.Delete(script);
            }
        }
    }
}
