// The Signals tab's shortcut buttons, the units tables of the air-conditioning forms, check
// boxes ticked in the Signals grid (also after its rows and columns change), an edit followed at
// once by Save, the opening of an OCPP project, an open while a cell of the grid is edited,
// Replace all, Project > Export, the Excel export imported back and the BACnet server's schedule
// value type and exception priority, run through the program's own forms.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuameTix.Projects;
using Xunit;

namespace QuameTix.Tests
{
    /// <summary>
    /// The program started as `QuameTix.exe` is started, in an application domain of its own (its
    /// main window needs the program as the entry assembly), and driven from the tests through a
    /// <see cref="MainWindowDriver"/> living in that domain. One for the tests of a class: a
    /// second program in the same process makes Mono's windows misbehave.
    /// </summary>
    public sealed class ProgramInDomain : IDisposable
    {
        private readonly AppDomain domain;
        private readonly Thread thread;
        private readonly string home = Environment.GetEnvironmentVariable("HOME");
        private readonly string emptyHome = Path.Combine(Path.GetTempPath(), "home_" + Guid.NewGuid().ToString("N"));

        public ProgramInDomain()
        {
            // An empty HOME: settings left by earlier runs (window state in ~/.config) decide nothing.
            Directory.CreateDirectory(emptyHome);
            Environment.SetEnvironmentVariable("HOME", emptyHome);
            string folder = Path.GetDirectoryName(new Uri(typeof(ProgramInDomain).Assembly.CodeBase).LocalPath);
            domain = AppDomain.CreateDomain("QuameTix", null, new AppDomainSetup { ApplicationBase = folder, ConfigurationFile = Path.Combine(folder, "QuameTix.exe.config") });
            thread = new Thread(() => domain.ExecuteAssembly(Path.Combine(folder, "QuameTix.exe"), new string[0])) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Window = (MainWindowDriver)domain.CreateInstanceAndUnwrap(typeof(MainWindowDriver).Assembly.FullName, typeof(MainWindowDriver).FullName);
            Window.WaitForWindow(60);
        }

        public MainWindowDriver Window { get; }

        public void Dispose()
        {
            Window.Close();
            thread.Join(20000);
            Environment.SetEnvironmentVariable("HOME", home);
            Directory.Delete(emptyHome, true);
        }
    }

    /// <summary>What the user does in the main window, done on the window's thread.</summary>
    public sealed class MainWindowDriver : MarshalByRefObject
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        private static frmMain Main => Application.OpenForms.OfType<frmMain>().FirstOrDefault();

        private static T OnWindow<T>(Func<frmMain, T> job)
        {
            return (T)Main.Invoke(new Func<T>(() => job(Main)));
        }

        private static DataGridView Signals(frmMain main) => (DataGridView)ProjectJobs.Member(main, "dgv_signals");

        /// <summary>Waits until the main window has been shown (its Load has run).</summary>
        public void WaitForWindow(int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end && !(Main != null && Main.IsHandleCreated && OnWindow(main => main.Visible)))
                Thread.Sleep(300);
        }

        /// <summary>
        /// Waits until the window shows a project with the given number of signals (any, for -1)
        /// and its own refresh of the grid has ended (nothing changed for a second, as a refresh
        /// the open starts may begin a moment later); then returns "", else what it showed.
        /// </summary>
        public string WaitForProject(int signals, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            string state = "no window";
            int unchanged = 0;
            while (DateTime.Now < end)
            {
                Thread.Sleep(300);
                if (Main == null || !Main.IsHandleCreated)
                    continue;
                string now = OnWindow(main => string.Join(" ", ((Control)ProjectJobs.Member(main, "ct_mainControlTab")).Visible, Signals(main).Rows.Count,
                    ProjectJobs.Member(main, "isReadyForUpdate"), ProjectJobs.Member(main, "isLoading"), ProjectJobs.Member(main, "_threadsWaiting"),
                    string.Join("|", Application.OpenForms.Cast<Form>().Where(f => f.Visible).Select(f => f.GetType().Name + ":" + f.Text))));
                unchanged = now == state ? unchanged + 1 : 0;
                state = now;
                if (unchanged >= 3 && state.StartsWith("True " + (signals == -1 ? "" : signals + " ")) && state.Contains(" True False 0 "))
                    return "";
            }
            return state;
        }

        /// <summary>The number of signal rows, or -1 when they are not numbered one after the other.</summary>
        public int SignalRows()
        {
            return OnWindow(main => Signals(main).Rows.Cast<DataGridViewRow>().Select(r => Convert.ToInt32(r.Cells[0].Value)).SequenceEqual(Enumerable.Range(1, Signals(main).Rows.Count)) ? Signals(main).Rows.Count : -1);
        }

        /// <summary>Project > Open with the file chosen; false when the window did not take it.</summary>
        public bool Open(string path)
        {
            return OnWindow(main =>
            {
                main.NeedSave = false;
                using (ProjectJobs.AnswerDialogs(null))
                    return (bool)typeof(frmMain).GetMethod("LoadProject", Private).Invoke(main, new object[] { path });
            });
        }

        /// <summary>
        /// Selects the first rows' cells of a column of the Signals tab, clicks "Enum" and, in the
        /// dialog that opens, types the start and the increment and saves; then returns the
        /// column's first values. Null when no dialog opened.
        /// </summary>
        public string[] EnumerateColumn(string header, int rows, int start, int increment)
        {
            int column = OnWindow(main =>
            {
                ((TabControl)ProjectJobs.Member(main, "ct_mainControlTab")).SelectedTab = (TabPage)ProjectJobs.Member(main, "tp_signalsTab");
                DataGridView grid = Signals(main);
                int index = grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == header).Index;
                grid.ClearSelection();
                for (int row = 0; row < rows; row++)
                    grid[index, row].Selected = true;
                var shortcuts = ((Control)ProjectJobs.Member(main, "fl_specific_controls")).Controls.OfType<Signals_Tab_Utils>().Single();
                main.BeginInvoke(new Action(() => shortcuts.b_enum.PerformClick()));
                return index;
            });
            frmAutoEnum dialog = null;
            for (int i = 0; i < 30 && dialog == null; i++)
            {
                Thread.Sleep(300);
                dialog = OnWindow(main => Application.OpenForms.OfType<frmAutoEnum>().FirstOrDefault(f => f.Visible));
            }
            if (dialog == null)
                return null;
            OnWindow(main =>
            {
                var startBox = (NumericUpDown)ProjectJobs.Member(dialog, "nb_startValue");
                startBox.Text = start.ToString();
                // As the box takes typed text when it is left: kept within its range.
                typeof(NumericUpDown).GetMethod("ValidateEditText", Private).Invoke(startBox, null);
                ((NumericUpDown)ProjectJobs.Member(dialog, "nb_increment")).Value = increment;
                ((Button)ProjectJobs.Member(dialog, "b_save")).PerformClick();
                return 0;
            });
            WaitForProject(-1, 30);
            return OnWindow(main => Enumerable.Range(0, rows).Select(row => Convert.ToString(Signals(main)[column, row].Value)).ToArray());
        }

        /// <summary>The main window's selected tab as GetSelectedTab gives it on the window's thread and on another.</summary>
        public int[] SelectedTab()
        {
            return new[] { OnWindow(main => main.GetSelectedTab()), Main.GetSelectedTab() };
        }

        /// <summary>The addresses the project holds for the Modbus slave signals of the first rows.</summary>
        public int[] SlaveAddresses(int rows)
        {
            return OnWindow(main =>
            {
                var slave = (QuameTix.Protocols.MB.Internal.InternalMbs)ProjectJobs.Member(ProjectJobs.Member(main, "mProject"), "mInternal");
                return Enumerable.Range(0, rows).Select(row => slave.MbsObjects[Convert.ToInt32(Signals(main)[0, row].Value) - 1].Address).ToArray();
            });
        }

        /// <summary>
        /// Signals tab: "Insert rows" with the given number; then waits as <see cref="WaitForProject"/>.
        /// </summary>
        public string InsertRows(int rows)
        {
            OnWindow(main =>
            {
                ((TabControl)ProjectJobs.Member(main, "ct_mainControlTab")).SelectedTab = (TabPage)ProjectJobs.Member(main, "tp_signalsTab");
                ((NumericUpDown)ProjectJobs.Member(main, "n_rowsAdd")).Value = rows;
                ((Button)ProjectJobs.Member(main, "b_insertMultipleRows")).PerformClick();
                return 0;
            });
            return WaitForProject(rows, 60);
        }

        /// <summary>
        /// A mouse click on the Cyclic box of each given row, then (endEdit) on the first cell of
        /// the last row, which ends the edit; returns what the project's PROFINET signals hold as
        /// cyclic.
        /// </summary>
        public bool[] TickCyclic(bool endEdit, params int[] rows)
        {
            return OnWindow(main =>
            {
                DataGridView grid = Signals(main);
                int column = grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == "Cyclic").Index;
                grid.FirstDisplayedScrollingColumnIndex = column;
                foreach (int row in rows)
                    SignalsTabTests.Click(grid, column, row);
                if (endEdit)
                    SignalsTabTests.Click(grid, 0, grid.Rows.Count - 1);
                var prt = (QuameTix.Protocols.PRT.External.ExternalPrt)ProjectJobs.Member(ProjectJobs.Member(main, "mProject"), "mExternal");
                return prt.PrtObjects.Select(o => o.IsCyclic).ToArray();
            });
        }

        /// <summary>
        /// Configuration tab, the external protocol's page: a click in a number box and the text
        /// typed there.
        /// </summary>
        public void TypeInExternalForm(string box, string text)
        {
            OnWindow(main =>
            {
                ((TabControl)ProjectJobs.Member(main, "ct_mainControlTab")).SelectedTab = (TabPage)ProjectJobs.Member(main, "tp_configTab");
                ((TabControl)ProjectJobs.Member(main, "ct_configControlTab")).SelectedIndex = 2;
                var number = (NumericUpDown)ProjectJobs.Member(((Control)ProjectJobs.Member(main, "p_configExternal")).Controls[0], box);
                TextBox typed = number.Controls.OfType<TextBox>().Single();
                typed.Select();
                typed.Text = text;
                return 0;
            });
        }

        /// <summary>Project > Save, nothing else clicked since the last edit.</summary>
        public void Save()
        {
            OnWindow(main =>
            {
                ((ToolStripMenuItem)ProjectJobs.Member(main, "ts_save")).PerformClick();
                return 0;
            });
        }

        private static int Column(DataGridView grid, string header) => grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == header).Index;

        private static QuameTix.Protocols.BAC.Internal.InternalBacNet Bacnet(frmMain main) => (QuameTix.Protocols.BAC.Internal.InternalBacNet)ProjectJobs.Member(ProjectJobs.Member(main, "mProject"), "mInternal");

        /// <summary>
        /// Types a text into a cell of the Signals grid; the cell stays in edit unless the edit is
        /// ended (as the user leaves the cell).
        /// </summary>
        public void Type(string header, int row, string text, bool end)
        {
            OnWindow(main =>
            {
                DataGridView grid = Signals(main);
                grid.CurrentCell = grid[Column(grid, header), row];
                grid.BeginEdit(true);
                grid.EditingControl.Text = text;
                return end && grid.EndEdit();
            });
        }

        /// <summary>
        /// Options > Find and replace, "Replace all" (or, one, with no cell selected "Replace" twice:
        /// the first finds the text, the second replaces it); returns the descriptions the
        /// project's BACnet signals then hold.
        /// </summary>
        public string[] ReplaceAll(string text, string by, bool one = false)
        {
            return OnWindow(main =>
            {
                if (one)
                    Signals(main).CurrentCell = null;
                typeof(frmMain).GetMethod("LoadSearchForm", Private).Invoke(main, null);
                var search = (Form)ProjectJobs.Member(main, "_frmSearch");
                ((TextBox)ProjectJobs.Member(search, "tb_findReplace")).Text = text;
                ((TextBox)ProjectJobs.Member(search, "tb_replace")).Text = by;
                foreach (string button in one ? new[] { "b_replace", "b_replace" } : new[] { "b_replaceAll" })
                    ProjectJobs.Press(search, button);
                search.Close();
                return Bacnet(main).BacObjects.Select(o => o.Description).ToArray();
            });
        }

        /// <summary>
        /// Signals tab: Delete row on the third row, Move down on the first, then Columns with one
        /// column hidden and another shown.
        /// </summary>
        public void DeleteMoveAndColumns(string hide, string show)
        {
            OnWindow(main =>
            {
                DataGridView grid = Signals(main);
                grid.CurrentCell = grid[0, 2];
                ((Button)ProjectJobs.Member(main, "b_deleteRow")).PerformClick();
                grid.ClearSelection();
                grid.Rows[0].Selected = true;
                ((Button)ProjectJobs.Member(main, "b_moveDown")).PerformClick();
                main.BeginInvoke(new Action(() => ((Button)ProjectJobs.Member(main, "b_signalsConfig")).PerformClick()));
                return 0;
            });
            Form dialog = null;
            for (int i = 0; i < 30 && dialog == null; i++)
            {
                Thread.Sleep(300);
                dialog = OnWindow(main => Application.OpenForms.OfType<frmSignalsConfiguration>().FirstOrDefault(f => f.Visible));
            }
            OnWindow(main =>
            {
                foreach (var panel in new[] { "flp_common", "flp_internal" })
                    foreach (CheckBox box in ((Control)ProjectJobs.Member(dialog, panel)).Controls)
                        box.Checked = box.Text == hide ? false : box.Text == show || box.Checked;
                return ProjectJobs.Press(dialog, "b_Save");
            });
        }

        /// <summary>
        /// A mouse click on the Active box of each given row, then on the first cell of the last
        /// row; returns which of the project's BACnet signals are active.
        /// </summary>
        public bool[] TickActive(params int[] rows)
        {
            return OnWindow(main =>
            {
                DataGridView grid = Signals(main);
                foreach (int row in rows)
                    SignalsTabTests.Click(grid, Column(grid, "Active"), row);
                SignalsTabTests.Click(grid, 0, grid.Rows.Count - 1);
                return Bacnet(main).BacObjects.Select(o => o.Active).ToArray();
            });
        }

        /// <summary>
        /// Project > Export with the given file chosen, then the file read back as Project > Import
        /// reads it; returns the project file it holds.
        /// </summary>
        public string ExportAndReadBack(string path)
        {
            return OnWindow(main =>
            {
                using (ProjectJobs.AnswerDialogs(path))
                    typeof(frmMain).GetMethod("ts_exportUSBHost_Click", Private).Invoke(main, new object[] { null, EventArgs.Empty });
                var read = new object[] { path, new byte[0] };
                if (!(bool)typeof(frmMain).GetMethod("GetXBLDataBytes", Private).Invoke(main, read) || ((byte[])read[1]).Length == 0
                    || !(bool)typeof(frmMain).GetMethod("GetProjectDataBytes", Private).Invoke(main, read))
                    return null;
                string project = "";
                return QuameTix.JalvirixUtils.ProjectUtils.SaveProjectFileData((byte[])read[1], ref project) ? File.ReadAllText(project) : null;
            });
        }

        /// <summary>
        /// The Signals grid written to an Excel file as the Export window writes it, then Import of
        /// that file with its signals added to the project's (No); returns what the import told
        /// the user (empty when nothing) and the number of the project's signals after it.
        /// </summary>
        public string ExportAndImportExcel(string path)
        {
            return OnWindow(main =>
            {
                if (!new JalvirixExcel(path, Signals(main), (IntesisProject)ProjectJobs.Member(main, "mProject")).Generate(out _))
                    return "not exported";
                using (var answer = new System.Windows.Forms.Timer { Interval = 300 })
                {
                    answer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).SelectMany(f => f.Controls.OfType<Button>()).FirstOrDefault(b => b.Text.Replace("&", "") == "No")?.PerformClick();
                    answer.Start();
                    string told = (string)typeof(frmMain).GetMethod("ImportSignalsFromExcel", Private).Invoke(main, new object[] { path });
                    return told + " " + Bacnet(main).BacObjects.Count;
                }
            });
        }

        /// <summary>
        /// Configuration tab, BACnet server, Schedulers: Add scheduler, the value type chosen by its
        /// name (and, when given, Add exception with its priority chosen in the list), Save; returns
        /// the value type the week time values then show.
        /// </summary>
        public string AddSchedule(string valueType, string exceptionPriority = null)
        {
            OnWindow(main => main.BeginInvoke(new Action(() => ProjectJobs.Press((Form)((Control)ProjectJobs.Member(main, "p_configInternal")).Controls[0], "b_schedulers"))));
            Form dialog = null;
            for (int i = 0; i < 30 && dialog == null; i++)
            {
                Thread.Sleep(300);
                dialog = OnWindow(main => Application.OpenForms.OfType<QuameTix.Protocols.BAC.Internal.frmSchedulers>().FirstOrDefault(f => f.Visible));
            }
            string result = OnWindow(main =>
            {
                ProjectJobs.Press(dialog, "b_addScheduler");
                ((ComboBox)ProjectJobs.Member(dialog, "cb_schType")).SelectedItem = valueType;
                string shown = ((Control)ProjectJobs.Member(dialog, "l_valueSchedType")).Text;
                if (exceptionPriority != null)
                {
                    ProjectJobs.Raise(dialog, "b_addException_Click_1", null, EventArgs.Empty);
                    ((ComboBox)ProjectJobs.Member(dialog, "cb_priority")).SelectedItem = exceptionPriority;
                }
                ProjectJobs.Press(dialog, "b_save");
                return shown;
            });
            // The project takes the schedules once the dialog's ShowDialog has returned, which the
            // dialog's disposal follows; a Save invoked before then could run in its modal loop.
            for (int i = 0; i < 100 && !OnWindow(main => dialog.IsDisposed); i++)
                Thread.Sleep(100);
            return result;
        }

        public void Close()
        {
            if (Main == null)
                return;
            OnWindow(main =>
            {
                main.NeedSave = false;
                main.Close();
                return 0;
            });
        }
    }

    [Collection("Forms shown in a window")]
    public class SignalsTabTests : IClassFixture<ProgramInDomain>
    {
        private readonly MainWindowDriver window;

        public SignalsTabTests(ProgramInDomain program)
        {
            window = program.Window;
        }

        /// <summary>A project file as the wizard leaves it: a copy of a template.</summary>
        private static string ProjectFile(string template)
        {
            string folder = Path.GetDirectoryName(new Uri(typeof(IntesisProject).Assembly.CodeBase).LocalPath);
            string path = Path.Combine(Path.GetTempPath(), "signalsTab_" + Guid.NewGuid().ToString("N") + ".ibmaps");
            File.Copy(Path.Combine(folder, "templates", template + "-Template.tmpl"), path);
            return path;
        }

        /// <summary>
        /// A mouse click on a cell's content (a check box's box), passed to the grid as Windows
        /// Forms passes it: down, up, click.
        /// </summary>
        internal static void Click(DataGridView grid, int column, int row)
        {
            Rectangle cell = grid.GetCellDisplayRectangle(column, row, false);
            Rectangle content = grid[column, row].ContentBounds;
            // An empty text cell has no content: the click goes to its middle.
            if (content.Width == 0)
                content = new Rectangle(Point.Empty, cell.Size);
            var args = new MouseEventArgs(MouseButtons.Left, 1, cell.X + content.X + content.Width / 2, cell.Y + content.Y + content.Height / 2, 0);
            foreach (string name in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                typeof(DataGridView).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { args });
            Application.DoEvents();
        }

        [Fact]
        public void EnumButton_OpensItsDialogAndNumbersTheSelectedAddressesFromTheTypedStart()
        {
            string path = ProjectFile("LG_AC_MBS MBS-LG");
            try
            {
                Assert.True(window.Open(path));
                Assert.Equal("", window.WaitForProject(-1, 60));
                Assert.Equal(new[] { "100", "105", "110" }, window.EnumerateColumn("Address", 3, 100, 5));
                Assert.Equal(new[] { 100, 105, 110 }, window.SlaveAddresses(3));
                int[] tab = window.SelectedTab();
                Assert.Equal(tab[0], tab[1]);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MideaUnitTickedWithTheMouse_IsKeptAndBringsItsSignals()
        {
            IntesisProject project = ProjectJobs.FromTemplate("MD_AC_BAC BACNET-MD", PlatformGw.NONE);
            int generalSignals = AirConditioningFjHsLgMdMeTests.FillSignals(project).Rows.Count;
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            {
                var units = (DataGridView)ProjectJobs.Member(externalForm, "dgv_units");
                // The tick reaches the project as it is clicked, with the cell still being edited.
                Click(units, 0, 1);

                var external = (QuameTix.Protocols.MD.ExternalMD)ProjectJobs.Member(project, "mExternal");
                Assert.True(external.LinesList[0].UnitsList[1].Enabled);
                using (DataGridView grid = AirConditioningFjHsLgMdMeTests.FillSignals(project))
                    Assert.True(grid.Rows.Count > generalSignals);
            }
        }

        /// <summary>
        /// A click on a cell of a units table and the text typed in it; the next click elsewhere
        /// ends the edit, as when the user moves on.
        /// </summary>
        private static void Type(DataGridView grid, int column, int row, string text)
        {
            Click(grid, column, row);
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
        }

        /// <summary>
        /// In a Carrier units table each value typed reaches the project as typed once the user
        /// moves on, and an IU the table refuses (99) is neither kept in the grid nor saved with a
        /// later edit of its row.
        /// </summary>
        [Fact]
        public void CarrierUnitsTable_SavesEachValueAsTyped_AndNoRefusedIu()
        {
            IntesisProject project = ProjectJobs.FromTemplate("CAR_AC_BAC (XXS) BACNET-CARRIER", PlatformGw.NONE);
            using (ProjectJobs.ShowForms(project, out _, out Form externalForm))
            using (ProjectJobs.AnswerDialogs(null))
            {
                var units = (DataGridView)ProjectJobs.Member(externalForm, "dgv_units");
                Type(units, 3, 0, "Lobby");
                Type(units, 3, 1, "Hall");
                Type(units, 1, 2, "99");
                // Refused: the message shows and the edit stays in the IU cell until the next click.
                Click(units, 3, 2);
                Type(units, 3, 2, "Bar");
                Click(units, 1, 4);

                var external = (QuameTix.Protocols.MD.ExternalMD)ProjectJobs.Member(project, "mExternal");
                Assert.Equal(new[] { "Lobby", "Hall", "Bar" }, external.LinesList[0].UnitsList.Take(3).Select(u => u.Description));
                Assert.Equal(2, external.LinesList[0].UnitsList[2].IUAddress);
                Assert.Equal("2", units[1, 2].FormattedValue);
            }
        }

        /// <summary>
        /// In the Samsung, Hisense, Mitsubishi Heavy and Fujitsu units tables each value typed
        /// reaches the project as typed once the user moves on, an address the table refuses (999)
        /// is neither kept in the grid nor saved with a later edit of its row, and a unit ticked
        /// is in the project with the cell still being edited.
        /// </summary>
        [Theory]
        [InlineData("SM_ACN_BAC BACNET-SM", "dgv_units", 2, 5)]
        [InlineData("HS_AC_BAC BACNET-HISENSE", "dgv_units", 3, 5)]
        [InlineData("MH_AC_BAC BACNET-MH", "dgv_indoorUnits", 1, 2)]
        [InlineData("FJ_AC_BAC BACNET-FUJITSU", "dgv_indoorUnits", 2, 4)]
        public void UnitsTable_SavesEachValueAsTyped_NoRefusedAddress_AndATickAsClicked(string template, string table, int address, int description)
        {
            IntesisProject project = ProjectJobs.FromTemplate(template, PlatformGw.NONE);
            using (Form host = ProjectJobs.ShowForms(project, out _, out Form externalForm))
            using (ProjectJobs.AnswerDialogs(null))
            {
                // As wide as the program's Configuration tab, where each table shows its columns.
                host.Width = 1900;
                Application.DoEvents();
                var units = (DataGridView)ProjectJobs.Member(externalForm, table);
                object kept = units[address, 2].FormattedValue;
                Type(units, description, 0, "Lobby");
                Type(units, description, 1, "Hall");
                Type(units, address, 2, "999");
                Click(units, description, 2);
                Type(units, description, 2, "Bar");
                Click(units, description, 4);
                Click(units, 0, 1);

                Assert.Equal(kept, units[address, 2].FormattedValue);
                project.InternalColumns = project.ExternalColumns = project.ExtraColumns = new System.Collections.Generic.List<XmlColumn>();
                var document = new System.Xml.XmlDocument();
                Assert.True(project.SaveConfiguration("test.ibmaps", ref document));
                System.Xml.XmlElement Unit(string text) => (System.Xml.XmlElement)document.SelectSingleNode("//*[@Description='" + text + "']");
                Assert.Equal("0", Unit("Lobby").GetAttribute("Index"));
                Assert.Equal("True", Unit("Hall").GetAttribute("Enabled"));
                Assert.DoesNotContain("999", Unit("Bar").Attributes.Cast<System.Xml.XmlAttribute>().Select(a => a.Value));
            }
        }

        /// <summary>
        /// In a BACnet-PROFINET project, a Cyclic box ticked with the mouse in the Signals grid
        /// reaches the project's PROFINET signals, which the UDT and the offsets are made from.
        /// </summary>
        [Fact]
        public void CyclicTickedInTheGrid_ReachesTheProject()
        {
            string path = ProjectFile("IBOX_BAC_PRT BACNET-PROFINET");
            try
            {
                Assert.True(window.Open(path));
                Assert.Equal("", window.InsertRows(3));
                Assert.Equal(new[] { false, true, true }, window.TickCyclic(true, 1, 2));
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// A BACnet-PROFINET project's signals exported to Excel import back into it (the import
        /// compared the file's protocol names with the tab names, "PROFINET" against the export's
        /// "Profinet", and refused the file as another protocol pair's).
        /// </summary>
        [Fact]
        public void ProfinetSignalsExportedToExcel_ImportBack()
        {
            string path = ProjectFile("IBOX_BAC_PRT BACNET-PROFINET");
            string excel = Path.ChangeExtension(path, ".xlsx");
            try
            {
                Assert.True(window.Open(path));
                Assert.Equal("", window.InsertRows(3));
                Assert.Equal(" 6", window.ExportAndImportExcel(excel));
            }
            finally
            {
                File.Delete(path);
                File.Delete(excel);
            }
        }

        /// <summary>
        /// A schedule set to "Binary" in the BACnet server's schedulers is shown and saved as
        /// Binary, the value type 1 that the week values read as Binary (the list put Binary first,
        /// where the code reads 0 as Analog, and the choice was not saved under Mono).
        /// </summary>
        [Fact]
        public void ScheduleSetToBinary_IsShownAndSavedAsBinary()
        {
            string path = ProjectFile("IBOX_BAC_MBM BACNET-MBM");
            try
            {
                Assert.True(window.Open(path));
                Assert.Equal("Binary", window.AddSchedule("Binary"));
                window.Save();
                Assert.Equal("1", System.Xml.Linq.XDocument.Load(path).Descendants("BACnetSchedulerObject").Single().Element("ObjectType").Value);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// An exception's priority chosen in the BACnet server's schedulers is saved (Mono raises no
        /// TextChanged for a choice in a drop-down list, which alone marked the exception edited).
        /// </summary>
        [Fact]
        public void ExceptionPriorityChosen_IsSaved()
        {
            string path = ProjectFile("IBOX_BAC_MBM BACNET-MBM");
            try
            {
                Assert.True(window.Open(path));
                window.AddSchedule("Analog", "3");
                window.Save();
                Assert.Equal("3", System.Xml.Linq.XDocument.Load(path).Descendants("Exception").Single().Element("Priority").Value);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Project > Save takes the value being edited: a number typed in the LON form and a Cyclic
        /// box ticked in the Signals grid, each followed at once by Save, are in the file.
        /// </summary>
        [Fact]
        public void EditJustBeforeSave_IsInTheFile()
        {
            string lon = ProjectFile("IBOX_BAC_LON BACNET-LON"), prt = ProjectFile("IBOX_BAC_PRT BACNET-PROFINET");
            try
            {
                Assert.True(window.Open(lon));
                Assert.Equal("", window.WaitForProject(-1, 60));
                window.TypeInExternalForm("nb_subnet", "7");
                window.Save();
                Assert.Equal("7", System.Xml.Linq.XDocument.Load(lon).Descendants("Subnet").Single().Value);

                Assert.True(window.Open(prt));
                Assert.Equal("", window.InsertRows(3));
                window.TickCyclic(false, 1);
                window.Save();
                Assert.Equal(new[] { "False", "True", "False" }, System.Xml.Linq.XDocument.Load(prt).Descendants("Cyclic").Select(c => c.Value));
            }
            finally
            {
                File.Delete(lon);
                File.Delete(prt);
            }
        }

        /// <summary>
        /// Project > Open while a cell of the Signals grid below the first row is being edited:
        /// the file opens (the grid's rows were removed under the current cell and the open failed
        /// with "Invalid project.").
        /// </summary>
        [Fact]
        public void ProjectOpenedWhileACellIsEdited_Opens()
        {
            string path = ProjectFile("IBOX_BAC_KNX BACNET-KNX");
            string other = ProjectFile("IBOX_BAC_KNX BACNET-KNX");
            try
            {
                Assert.True(window.Open(path));
                Assert.Equal("", window.InsertRows(3));
                window.Type("Description", 2, "Room 2", false);
                Assert.True(window.Open(other));
                Assert.Equal("", window.WaitForProject(0, 60));
            }
            finally
            {
                File.Delete(path);
                File.Delete(other);
            }
        }

        /// <summary>
        /// Find and replace, Replace all, then Replace with no cell selected and the text in
        /// other case: the replaced descriptions reach the project.
        /// </summary>
        [Fact]
        public void ReplaceAll_ReachesTheProject()
        {
            string path = ProjectFile("IBOX_BAC_KNX BACNET-KNX");
            try
            {
                Assert.True(window.Open(path));
                Assert.Equal("", window.InsertRows(3));
                window.Type("Description", 1, "Room 1", true);
                window.Type("Description", 2, "Room 2", true);
                Assert.Equal(new[] { "", "Zone 1", "Zone 2" }, window.ReplaceAll("Room", "Zone"));
                Assert.Equal(new[] { "", "Area 1", "Zone 2" }, window.ReplaceAll("zone", "Area", true));
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Active boxes ticked with the mouse after Insert rows, Delete row, Move down and Columns
        /// (Description hidden, COV shown) reach the project.
        /// </summary>
        [Fact]
        public void ActiveTickedAfterRowsAndColumnsChange_ReachesTheProject()
        {
            string path = ProjectFile("IBOX_BAC_KNX BACNET-KNX");
            try
            {
                Assert.True(window.Open(path));
                Assert.Equal("", window.InsertRows(5));
                window.DeleteMoveAndColumns("Description", "COV");
                Assert.Equal(new[] { true, true, false, true }, window.TickActive(0, 1, 3));
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Project > Export writes the USB host file, and Project > Import reads the project back
        /// from it.
        /// </summary>
        [Fact]
        public void ExportedUsbHostFile_IsReadBackByImport()
        {
            string path = ProjectFile("IBOX_BAC_KNX BACNET-KNX");
            string usb = Path.ChangeExtension(path, ".expmaps");
            try
            {
                Assert.True(window.Open(path));
                Assert.Equal(File.ReadAllText(path), window.ExportAndReadBack(usb));
            }
            finally
            {
                File.Delete(path);
                File.Delete(usb);
            }
        }

        /// <summary>
        /// An OCPP project rebuilds its signals while it opens, which starts the window's own
        /// refresh of the grid beside the open: opened again and again, it opens each time with
        /// the same signals.
        /// </summary>
        [Fact]
        public void OcppProject_OpensInTheMainWindowEveryTime()
        {
            string path = ProjectFile("IBOX_MBS_OCPP MBS-OCPP");
            try
            {
                Assert.True(window.Open(path));
                Assert.Equal("", window.WaitForProject(-1, 60));
                int signals = window.SignalRows();
                Assert.True(signals > 100, signals.ToString());
                for (int i = 0; i < 4; i++)
                {
                    Assert.True(window.Open(path), "opening " + (i + 2));
                    Assert.Equal("", window.WaitForProject(signals, 60));
                    Assert.Equal(signals, window.SignalRows());
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
