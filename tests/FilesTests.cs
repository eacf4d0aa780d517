using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ClosedXML.Excel;
using QuameTix.Forms;
using QuameTix.Projects;
using QuameTix.Protocols.BAC.Internal;
using Xunit;

namespace QuameTix.Tests
{
    /// <summary>
    /// The program's files as the main window reads them: signals imported from an Excel file,
    /// a version 4 project folder imported, an XBL file loaded in the Send/Receive tab.
    /// </summary>
    [Collection("Forms shown in a window")]
    public class FilesTests
    {
        private const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        static FilesTests()
        {
            // The main window calls the kernel32 and user32 stand-ins, which RootTests puts
            // beside the program the runner loaded.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(RootTests).TypeHandle);
            // The diagnostic windows of an opened project read their layouts beside the program.
            string loaded = Path.Combine(Path.GetDirectoryName(typeof(frmMain).Assembly.Location), "layouts");
            Directory.CreateDirectory(loaded);
            foreach (string layout in Directory.GetFiles(Path.Combine(ProgramFolder, "layouts")))
            {
                File.Copy(layout, Path.Combine(loaded, Path.GetFileName(layout)), true);
            }
        }

        /// <summary>
        /// Starts the program as it starts (its Main, which opens the main window), runs the job
        /// in its main window once the window shows, and closes the window, which ends the program.
        /// </summary>
        private static void RunProgram(Action<frmMain> job)
        {
            Exception failure = null;
            var start = new Timer { Interval = 500 };
            start.Tick += (s, e) =>
            {
                frmMain main = Application.OpenForms.OfType<frmMain>().FirstOrDefault(f => f.Visible);
                if (main == null)
                    return;
                start.Stop();
                try
                {
                    job(main);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                main.NeedSave = false;
                main.Close();
            };
            start.Start();
            // An empty HOME: settings left by earlier runs (window state in ~/.config) decide nothing.
            string home = Environment.GetEnvironmentVariable("HOME");
            string emptyHome = Path.Combine(Path.GetTempPath(), "home_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(emptyHome);
            Environment.SetEnvironmentVariable("HOME", emptyHome);
            try
            {
                AppDomain.CurrentDomain.ExecuteAssembly(typeof(frmMain).Assembly.Location, new string[0]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
                Directory.Delete(emptyHome, true);
            }
            start.Dispose();
            if (failure != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
        }

        private static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, ANY).Invoke(owner, args);
        }

        /// <summary>A button's click, whether or not its tab is the one shown.</summary>
        private static void Click(object button)
        {
            typeof(Control).GetMethod("OnClick", ANY).Invoke(button, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Answers the dialogs the program opens, as the user does: a file or folder dialog with
        /// the next of the given paths, a question with Yes; any other message is kept and closed.
        /// </summary>
        private sealed class User : IDisposable
        {
            private readonly Timer _timer = new Timer { Interval = 300 };
            private readonly Queue<string> _paths;
            public readonly List<string> Messages = new List<string>();

            public User(params string[] paths)
            {
                _paths = new Queue<string>(paths);
                _timer.Tick += (s, e) => Answer();
                _timer.Start();
            }

            private void Answer()
            {
                // The last dialog opened, the one on top: a button that opens another dialog
                // waits for it, and the next ticks answer that one.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dialog != null)
                {
                    List<Control> controls = Controls(dialog).ToList();
                    Button Named(string text) => controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == text);
                    ComboBox name = controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                    Button open = Named("Open") ?? Named("Save");
                    FieldInfo text = dialog.GetType().GetField("msgbox_text", ANY);
                    if (dialog is frmImportV4)
                    {
                        // Browse for the folder, then Save once the folder is read. The click runs
                        // after this tick, so that the next ticks answer the dialog it opens.
                        bool read = ProjectJobs.Member(dialog, "_v4Proj") != null;
                        var button = (Button)ProjectJobs.Member(dialog, read ? "b_save" : "b_browse");
                        dialog.BeginInvoke((Action)button.PerformClick);
                    }
                    else if (controls.OfType<TreeView>().Any() && Named("OK") != null)
                    {
                        // The folder browser, which opens on the folder the program remembers.
                        Named("OK").PerformClick();
                    }
                    else if (name != null && open != null && _paths.Count > 0)
                    {
                        name.Text = _paths.Dequeue();
                        open.PerformClick();
                    }
                    else if (Named("Yes") != null)
                    {
                        Named("Yes").PerformClick();
                    }
                    else
                    {
                        if (text != null)
                            Messages.Add((string)text.GetValue(dialog));
                        dialog.Close();
                    }
                }
            }

            public void Dispose()
            {
                _timer.Dispose();
            }
        }

        private static IEnumerable<Control> Controls(Control control)
        {
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(Controls));
        }

        private static string ProgramFolder => Path.GetDirectoryName(new Uri(typeof(IntesisProject).Assembly.CodeBase).LocalPath);

        /// <summary>
        /// Opens, as the Open project menu opens it, a copy of a template of the templates folder
        /// beside the program.
        /// </summary>
        private static void OpenTemplate(frmMain main, string template, string folder)
        {
            string path = Path.Combine(folder, "plant.ibmaps");
            File.Copy(Path.Combine(ProgramFolder, "templates", template + "-Template.tmpl"), path, true);
            Assert.True((bool)Call(main, "LoadProject", path));
        }

        /// <summary>
        /// A version 4 project folder as the version 4 tool leaves it, made by hand: a BACnet
        /// server towards a Modbus RTU master with one device and two signals. Project.ini names
        /// the external protocol; Modbus.ini holds the Modbus settings and, in its BACNET section,
        /// the gateway's; Modbus.dat holds the signals after five header lines.
        /// </summary>
        private static string MakeV4Folder(string parent)
        {
            string folder = Path.Combine(parent, "PlantV4");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Project.ini"), "[Project]\r\nDesc=Boiler room\r\nModified=01/02/2010\r\nSent=-\r\nModifiedVersion=4.1\r\nProt=Modbus\r\n");
            File.WriteAllText(Path.Combine(folder, "Modbus.ini"), "[Modbus]\r\nBaudios=4 (9600)\r\nParidad=0\r\nMSB_LSB=0\r\nMaquinas=1\r\nAddModBus=1\r\n" +
                "M1-Activada=1\r\nM1-Num=5\r\nM1-Nom=Boiler\r\n[BACNET]\r\nDevName=PlantV4\r\nIP=127.0.0.1\r\nNetMask=255.0.0.0\r\nGateway=127.0.0.1\r\n" +
                "Device=1234\r\nPort=47808\r\nEnableBBMD=0\r\n");
            File.WriteAllText(Path.Combine(folder, "Modbus.dat"), "h1\r\nh2\r\nh3\r\nh4\r\nh5\r\n" +
                "2\t1\t3-Holding\t3-INT16\t10\t-\t0\tBoiler temperature\t2-AV\t1\t1\r\n" +
                "3\t1\t3-Holding\t3-INT16\t11\t-\t10\tSetpoint\t2-AV\t2\t1\r\n");
            return folder;
        }

        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "files-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void ImportV4Project_OpensTheFolderMadeByHandWithItsSignalsAndSettings()
        {
            string folder = NewFolder();
            try
            {
                RunProgram(main =>
                {
                    // The folder browser opens on the folder the program remembers.
                    IntesisPaths.PathV4Folder = MakeV4Folder(folder);
                    using (var user = new User())
                    {
                        Call(main, "link_Import_LinkClicked", null, null);
                        Assert.Empty(user.Messages);
                    }

                    var project = (IntesisProject)ProjectJobs.Member(main, "mProject");
                    var server = (InternalBacNet)ProjectJobs.Member(project, "mInternal");
                    Assert.Equal("PlantV4", project.ConfigName);
                    Assert.Equal(1234, server.DeviceInstance);
                    Assert.Equal(47808, (int)server.UdpPort);
                    Assert.Equal("Boiler room", project.HeaderDescription);
                    Assert.Equal(new Version(0, 0, 0, 0), project.HeaderVersion);
                    Assert.NotNull(project.TimeConfig);

                    // The General settings show the project's header.
                    var gateway = Application.OpenForms.OfType<frmGateway>().Single();
                    Assert.Equal("0.0.0.0", ((Control)ProjectJobs.Member(gateway, "tb_configVersion")).Text);
                    var grid = (DataGridView)ProjectJobs.Member(main, "dgv_signals");
                    int name = grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == "Name").Index;
                    Assert.Equal(new[] { "Boiler temperature", "Setpoint" }, grid.Rows.Cast<DataGridViewRow>().Take(2).Select(r => (string)r.Cells[name].Value));

                    // Imported again while another project is open: Save asks for a new file and
                    // leaves the open project's file as it was.
                    OpenTemplate(main, "IBOX_MBS_BAC MBS-BACNET", folder);
                    using (new User())
                        Call(main, "link_Import_LinkClicked", null, null);
                    string open = File.ReadAllText(Path.Combine(folder, "plant.ibmaps"));
                    using (new User(Path.Combine(folder, "PlantV4.ibmaps")))
                        Call(main, "ts_save_Click", null, EventArgs.Empty);
                    Assert.Equal(open, File.ReadAllText(Path.Combine(folder, "plant.ibmaps")));
                    Assert.True(File.Exists(Path.Combine(folder, "PlantV4.ibmaps")));
                });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ExcelImport_LeavesOutTheRowThatFailsTheCheck_AndTellsItsRowAndError()
        {
            string folder = NewFolder();
            try
            {
                RunProgram(main =>
                {
                    var v4 = new V4Project();
                    Assert.True(JalvirixV4.LoadV4ProjectFromPath(ref v4, MakeV4Folder(folder)));
                    Assert.True((bool)Call(main, "OpenProjectFromV4", v4));
                    var project = (IntesisProject)ProjectJobs.Member(main, "mProject");
                    var grid = (DataGridView)ProjectJobs.Member(main, "dgv_signals");

                    // Exported as the Export window exports it; in the file the first signal is
                    // renamed and the second gets a type BACnet has not.
                    string file = Path.Combine(folder, "signals.xlsx");
                    Assert.True(new JalvirixExcel(file, grid, project).Generate(out _));
                    using (var workbook = new XLWorkbook(file))
                    {
                        workbook.Worksheet("Signals").Cell(8, 4).Value = "Boiler flow temperature";
                        workbook.Worksheet("Signals").Cell(9, 5).Value = "99: ZZ";
                        workbook.Save();
                    }
                    var parser = new ExcelParser(file, project);
                    Assert.True(parser.Parse(out _, out _, out List<DataGridViewRow> rows));
                    Assert.False(parser.CheckRowIntegrity(rows[1], out _, out string checkError));

                    using (var user = new User(file))
                    {
                        Call(main, "b_import_Click", null, EventArgs.Empty);
                        string rowText = (string)typeof(frmMain).Assembly.GetType("QuameTix.Properties.Resources").GetProperty("error_excel_sheet", ANY).GetValue(null);
                        Assert.Equal(string.Format(rowText, 9) + " " + checkError, user.Messages.Single());
                    }
                    var server = (InternalBacNet)ProjectJobs.Member(project, "mInternal");
                    Assert.Contains(server.BacObjects, x => x.Name == "Boiler flow temperature");
                    Assert.DoesNotContain(server.BacObjects, x => x.Name == "Setpoint");
                });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void LoadXbl_InTheSendReceiveTab_UpdatesTheOpenProjectFromTheXblTheProgramSaved()
        {
            string folder = NewFolder();
            try
            {
                RunProgram(main =>
                {
                    OpenTemplate(main, "IBOX_MBS_BAC MBS-BACNET", folder);
                    var project = (IntesisProject)ProjectJobs.Member(main, "mProject");
                    var client = (QuameTix.Protocols.BAC.External.ExternalBacNet)ProjectJobs.Member(project, "mExternal");
                    var sendReceive = (frmSendSingle)ProjectJobs.Member(main, "sendReceiveFormSingle");
                    string xbl = Path.Combine(folder, "plant.xbl");
                    string name = client.DevName;
                    int instance = client.DevInstance;
                    using (var user = new User(xbl))
                    {
                        Click(ProjectJobs.Member(sendReceive, "b_saveXBL"));
                        Assert.True(File.Exists(xbl), string.Join(";", user.Messages));
                    }

                    client.DevName = "Changed";
                    client.DevInstance = instance + 1;
                    using (new User(xbl))
                    {
                        Click(ProjectJobs.Member(sendReceive, "b_loadXBL"));
                    }
                    Assert.Equal(name, client.DevName);
                    Assert.Equal(instance, client.DevInstance);
                });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
