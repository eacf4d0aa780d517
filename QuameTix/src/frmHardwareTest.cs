/*
 * Finds out which hardware or connection tests a device offers, lists them in a grid, runs them
 * over the comm object, and shows each result. The isSTConnectionTest flag picks one of two modes:
 * the "HWTEST" or "KLTEST" line marker, its command strings and its test catalogue. On load the
 * form subscribes to comm messages, sends a query, and polls until InfoReceived has parsed the
 * reply and cleared isDiscovering. It then builds one row per recognised code and keeps
 * _existingTests in row order, so a list index matches a grid row. Starting tests sets isTesting,
 * so later matching lines are parsed on the form's thread and colour the matching row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QuameTix.Forms;
using SelroTor;
using QuameTix.Protocols.I4B.Internal;
using System.Threading;
using MetroFramework.Forms;
using MetroFramework;

namespace QuameTix
{
    public partial class frmHardwareTest : MetroForm
    {
        #region Variables
        /// <summary>
        /// Column indexes follow the order in which the Designer adds the columns: Go button,
        /// description, progress status and comment. CreateTestRow adds its cells in this same
        /// order.
        /// </summary>
        private const int COL_RUN = 0;
        private const int COL_DESC = 1;
        private const int COL_STATUS = 2;
        private const int COL_COMMENT = 3;

        /// <summary>
        /// Marker that makes a received line relevant: "HWTEST" in hardware mode, "KLTEST" in
        /// connection mode. InfoReceived ignores any line that does not contain it.
        /// </summary>
        private string testString;
        private JalvirixHwTest _hwTest;
        private V6CommObject _mComm;
        /// <summary>
        /// Tests that got a row, kept in row order. Index i here is row i of dgv_tests, which both
        /// result parsing and the Go button rely on.
        /// </summary>
        private List<HwTest> _existingTests;
        /// <summary>
        /// Codes from the discovery reply. InfoReceived sets them and Load reads them after its
        /// wait.
        /// </summary>
        private List<string> _parsedTests;
        private I4BConnectionTest _connTest;
        private bool isStConnectionTest;
        /// <summary>
        /// isDiscovering is true from the query in Load until InfoReceived parses the code list.
        /// isTesting becomes true when any test starts and is never cleared here.
        /// </summary>
        private bool isDiscovering;
        private bool isTesting;
        private bool isAutoLaunch;
        /// <summary>
        /// Set by b_close_Click and WaitFinishTestResponse. The 20-second watchdog checks it so it
        /// does nothing once the form has closed.
        /// </summary>
        private bool isFormClosed;
        #endregion

        #region Constructor
        //Constructor
        public frmHardwareTest(SelroTor.V6CommObject comm, Internal_Protocol internalProt, External_Protocol externalProt, bool isSTConnectionTest = false, bool autoLaunch = false)
        {
            //Initializing form owner
            Owner = Program.GetMainForm();


            _mComm = comm;
            // The hardware catalogue is always built, while _connTest exists only in connection
            // mode. Code reads _connTest only when isStConnectionTest is true.
            _hwTest = new JalvirixHwTest(internalProt, externalProt);
            _existingTests = new List<HwTest>();
            isStConnectionTest = isSTConnectionTest;
            isAutoLaunch = autoLaunch;

            // Must run before label6 is given text below, since the label is created here.
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);

            // Connection Test

            if (isSTConnectionTest)
            {
                Text = Forms.Resources.text_stcConnectionTest;
                label6.Text = Forms.Resources.text_availableConnTest;
                testString = "KLTEST";

                _connTest = new I4BConnectionTest();
                // Returning early keeps testString from being overwritten with "HWTEST".
                return;
            }
            testString = "HWTEST";
        }
        #endregion

        #region Functions
        //Customize the tooltips
        private void SetCustomTooltips()
        {
            tt_hwTest.SetToolTip(b_testStart, Properties.Resources.tooltip_b_testStart);
            tt_hwTest.SetToolTip(b_testStart, Properties.Resources.tooltip_b_testStart);
            tt_hwTest.SetToolTip(b_cancel, Properties.Resources.tooltip_b_close);
        }
        //Funcion invokacion para añadir fila en dataGridView
        private delegate void AddRowInDataGridViewCallback(DataGridView dgv, System.Windows.Forms.DataGridViewRow dgvRow);
        /// <summary>
        /// Adds a row from any thread. Off the UI thread it calls itself again through Invoke,
        /// which waits until the UI thread has added the row.
        /// </summary>
        public void AddRowInDataGridView(DataGridView dgv, System.Windows.Forms.DataGridViewRow dgvRow)
        {
            if (dgv.InvokeRequired)
            {
                var d = new AddRowInDataGridViewCallback(AddRowInDataGridView);
                Invoke(d, new object[] { dgv, dgvRow });
            }
            else
                dgv.Rows.Add(dgvRow);
        }
        //Funcion invokacion para actualizar fila en dataGridView
        private delegate void UpdateRowInDataGridViewCallback(DataGridView dgv, System.Windows.Forms.DataGridViewRow dgvRow, int index);
        public void UpdateRowInDataGridView(DataGridView dgv, System.Windows.Forms.DataGridViewRow dgvRow, int rowIndex)
        {
            if (dgv.InvokeRequired)
            {
                var d = new UpdateRowInDataGridViewCallback(UpdateRowInDataGridView);
                Invoke(d, new object[] { dgv, dgvRow, rowIndex });
            }
            else
            {
                // Replaces a row by removing and re-inserting at the same index, so rowIndex must
                // lie within the current rows.
                dgv.Rows.RemoveAt(rowIndex);
                dgv.Rows.Insert(rowIndex, dgvRow);
            }
        }
        #endregion

        private delegate void SetControlPropertiesCallback(Control ctrl, Color backColor, bool enabled, bool visible);

        //Cambia propiedades de los controles
        private void SetControlProperties(Control ctrl, Color backColor, bool enabled, bool visible)
        {
            // Uses the same Invoke pattern as the row helpers and applies colour, enabled state
            // and visibility together.
            if (ctrl.InvokeRequired)
            {
                var d = new SetControlPropertiesCallback(SetControlProperties);
                Invoke(d, new object[] { ctrl, backColor, enabled, visible });
            }
            else
            {
                ctrl.BackColor = backColor;
                ctrl.Enabled = enabled;
                ctrl.Visible = visible;
            }
        }

        private void CommLossConnection(object sender, EventArgs e)
        {
            // Runs when the comm object reports connection loss; nothing happens if no comm object
            // was given.
            _mComm?.Disconnect();
        }

        #region Comm Management
        //Comm message reception
        private void InfoReceived(object s, EventArgs e)
        {
            // One message may hold several CRLF-separated lines. Each line is checked on its own.
            string[] lines = Regex.Split(s.ToString(), "\r\n");
            foreach (string line in lines)
            {
                // While isDiscovering is set, the first matching line is taken as the code list,
                // and clearing the flag ends the polling loop in Load. Matching lines are treated
                // as results only after discovery and only once a test has started.
                if (isDiscovering && line.Contains(testString))
                {
                    if (!isStConnectionTest)
                        _parsedTests = ExtractTestsFromLineHwTest(line);
                    else
                        _parsedTests = ExtractTestsFromLineStc(line);

                    isDiscovering = false;
                }
                else if (isTesting && line.Contains(testString))
                {
                    // The line is copied into a local for the lambda. Invoke runs the parsing on
                    // the form's thread, which owns dgv_tests.
                    string resultLine = line;
                    Invoke((MethodInvoker)(() =>
                    {
                        if (!isStConnectionTest)
                            ParseTestResultHwTest(resultLine);
                        else
                            ParseTestResultStc(resultLine);
                    }));
                }
            }
        }
        #endregion

        #region Parsing Functions

        //Extracts available test codes from received message
        private List<string> ExtractTestsFromLineHwTest(string line)
        {
            List<string> parsedCodes = new List<string>();
            // The list is the second colon-separated field, split on semicolons; for example
            // "HWTEST:A;B" gives A and B. The line needs at least one colon.
            string[] parseLine = line.Split(':')[1].Split(';');

            foreach (string code in parseLine)
                parsedCodes.Add(code);
            return parsedCodes;
        }

        private List<string> ExtractTestsFromLineStc(string line)
        {
            List<string> parsedCodes = new List<string>();
            // In connection mode the list is the third colon-separated field; for example
            // "X:KLTEST:A;B" gives A and B. The line needs at least two colons.
            string[] parseLine = line.Split(':')[2].Split(';');

            foreach (string code in parseLine)
                parsedCodes.Add(code);
            return parsedCodes;
        }

        //Fills esting table with corresponding data
        private void FillTestTable(List<string> parsedTests)
        {
            // Codes not found in the catalogue give null and are skipped, so the grid can have
            // fewer rows than codes. An empty list leaves the grid empty.
            foreach (string parsedTest in parsedTests)
            {
                System.Windows.Forms.DataGridViewRow row = CreateTestRow(parsedTest);
                if (row != null)
                    dgv_tests.Rows.Add(row);
            }
        }

        //Crea una fila con los datos introducidos
        private System.Windows.Forms.DataGridViewRow CreateTestRow(string parsedTextName)
        {
            System.Windows.Forms.DataGridViewRow dgvRow = new System.Windows.Forms.DataGridViewRow();
            int testIndex;
            // Looks the code up by exact match in the active mode's catalogue, and the first match
            // wins.
            if (!isStConnectionTest)
                testIndex = _hwTest.AllTests.FindIndex(x => x.Code == parsedTextName);
            else
                testIndex = _connTest.AllTests.FindIndex(x => x.Code == parsedTextName);
            if (testIndex == -1) return null;
            HwTest test;
            if (!isStConnectionTest)
                test = _hwTest.AllTests[testIndex];
            else
                test = _connTest.AllTests[testIndex];
            // The test is recorded only when a row will be returned, which keeps _existingTests
            // aligned with the rows FillTestTable adds.
            _existingTests.Add(test);

            System.Windows.Forms.DataGridViewCell cell;
            var cell1 = new System.Windows.Forms.DataGridViewButtonCell();
            cell1.Value = "Go";
            dgvRow.Cells.Add(cell1);
            cell = new System.Windows.Forms.DataGridViewTextBoxCell();
            cell.Value = test.Description;
            dgvRow.Cells.Add(cell);
            // Status starts at 0 with a continuous bar. Result parsing later replaces the value
            // with "OK" or "ERR".
            var progress = new DataGridViewProgressCell();
            progress.ProgressBarStyle = ProgressBarStyle.Continuous;
            progress.Value = 0;
            dgvRow.Cells.Add(progress);
            cell = new DataGridViewTextBoxCell();
            cell.Value = "";
            dgvRow.Cells.Add(cell);
            return dgvRow;
        }
        #endregion

        #region Parse Test Result
        private void ParseTestResultHwTest(string line)
        {
            // Expects "HWTEST:CODE=RESULT[;COMMENT]". For example, "HWTEST:A=OK;3" turns A's row
            // green with comment "3", and "HWTEST:A=FAIL" turns it red with an empty comment.
            // Lines whose first field is not exactly testString are ignored.
            if (line == "" || line.Split(':')[0] != testString) return;
            var testCode = line.Split(':')[1].Split('=')[0];
            var resultTest = line.Split(':')[1].Split('=')[1];
            // The code's position in _existingTests is also its grid row.
            int index = _existingTests.FindIndex(x => x.Code == testCode);
            if (index != -1)
            {
                var row = dgv_tests.Rows[index];
                var progress = (DataGridViewProgressCell)row.Cells[COL_STATUS];
                // Switches back from the marquee set at start so the final value is drawn.
                progress.ProgressBarStyle = ProgressBarStyle.Continuous;

                // Anything other than exactly "OK" before the first semicolon counts as a failure.
                if (resultTest.Split(';')[0] == "OK")
                {
                    progress.Value = "OK";
                    progress.ErrorText = "OK";
                    row.DefaultCellStyle.BackColor = Color.YellowGreen;
                }
                else
                {
                    progress.Value = "ERR";
                    progress.ErrorText = "FAILED";
                    row.DefaultCellStyle.BackColor = Color.LightCoral;
                }

                if (resultTest.Split(';').Length > 1)
                    row.Cells[COL_COMMENT].Value = resultTest.Split(';')[1];
                else
                    row.Cells[COL_COMMENT].Value = "";
            }
            // In auto-launch mode, the result for the last listed test closes the form whether it
            // passed or failed. An unknown code gives -1, which equals Count - 1 only when the
            // list is empty.
            if (index == _existingTests.Count - 1 && isAutoLaunch)
            {
                CloseForm();
            }
        }

        private void ParseTestResultStc(string line)
        {
            // Connection results have the marker in the second field and the result in the third,
            // for example "X:KLTEST:CODE=OK;12".
            if (line == "" || line.Split(':')[1] != "KLTEST") return;
            var testCode = line.Split(':')[2].Split('=')[0];
            var resultTest = line.Split(':')[2].Split('=')[1];
            int index = _existingTests.FindIndex(x => x.Code == testCode);
            if (index != -1)
            {
                var row = dgv_tests.Rows[index];
                var progress = (DataGridViewProgressCell)row.Cells[COL_STATUS];
                progress.ProgressBarStyle = ProgressBarStyle.Continuous;

                if (resultTest.Split(';')[0] == "OK")
                {
                    progress.Value = "OK";
                    progress.ErrorText = "OK";
                    row.DefaultCellStyle.BackColor = Color.YellowGreen;
                }
                else
                {
                    progress.Value = "ERR";
                    progress.ErrorText = "FAILED";
                    row.DefaultCellStyle.BackColor = Color.LightCoral;
                }

                var parsedResult = resultTest.Split(';');
                if (parsedResult.Length > 1)
                {
                    // For the three network tests, two extra values fill the resource template;
                    // for example "INTERNET=OK;12;64" formats with "12" and "64", while a single
                    // value is shown as is. Other tests show "-" when their value is "0".
                    switch (testCode)
                    {
                        case ("DFGATEWAY"):
                        case ("INTERNET"):
                        case ("BROKER"):
                            if (resultTest.Split(';').Length > 2)
                                row.Cells[COL_COMMENT].Value = string.Format(Protocols.I4B.Internal.Resources.test_conn_responseTTL, parsedResult[1], parsedResult[2]);
                            else
                                row.Cells[COL_COMMENT].Value = resultTest.Split(';')[1];
                            break;
                        default:
                            if (resultTest.Split(';')[1] == "0")
                                row.Cells[COL_COMMENT].Value = "-";
                            else
                                row.Cells[COL_COMMENT].Value = resultTest.Split(';')[1];
                            break;
                    }
                }
                else
                    row.Cells[COL_COMMENT].Value = "";
            }
        }
        #endregion

        //Button function that starts the testing process
        private void b_scanStart_Click(object sender, EventArgs e)
        {
            // Marks every row as running with a marquee and white background, then sends one START
            // command for all tests. The results arrive through InfoReceived.
            isTesting = true;
            foreach (System.Windows.Forms.DataGridViewRow row in dgv_tests.Rows)
            {
                ((DataGridViewProgressCell)row.Cells[COL_STATUS]).ProgressBarStyle = ProgressBarStyle.Marquee;
                row.DefaultCellStyle.BackColor = Color.White;
            }
            if (!isStConnectionTest)
                _mComm.SendString("HWTEST:START", true);
            else
                _mComm.SendString("0KL:CMD:KLTEST:START", true);
        }

        //Button function that closes the form
        private void b_close_Click(object sender, EventArgs e)
        {
            // Unsubscribes before closing so later messages do not reach a closed form.
            if (_mComm != null)
            {
                _mComm.NewCommMessage -= InfoReceived;
                _mComm.ConnectionLoss -= CommLossConnection;
            }
            isFormClosed = true;
            this.Close();
        }

        #region Table Functions
        private void dgv_tests_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            var senderTable = (DataGridView)sender;
            // Reacts only to the button column, and RowIndex >= 0 skips header clicks.
            if (senderTable.Columns[e.ColumnIndex] is DataGridViewButtonColumn && e.RowIndex >= 0)
            {
                isTesting = true;
                var selectedRow = e.RowIndex;
                senderTable.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.White;
                ((DataGridViewProgressCell)senderTable.Rows[e.RowIndex].Cells[COL_STATUS]).ProgressBarStyle = ProgressBarStyle.Marquee;

                // The per-test command puts the code between the marker and START, for example
                // "HWTEST:A:START".
                if (!isStConnectionTest)
                    _mComm.SendString("HWTEST:" + _existingTests[selectedRow].Code + ":START", true);
                else
                    _mComm.SendString("0KL:CMD:KLTEST:" + _existingTests[selectedRow].Code + ":START", true);
            }
        }
        #endregion

        #region Autolaunch

        private void frmHardwareTest_Load(object sender, EventArgs e)
        {
            // UI Tab Order
            TabOrderManager orderMng = new TabOrderManager(this);
            orderMng.SetTabOrder();

            // The handlers are subscribed before the query is sent so the reply is not missed.
            _mComm.NewCommMessage += InfoReceived;
            _mComm.ConnectionLoss += CommLossConnection;
            SetCustomTooltips();
            SetOEMResources();
            dgv_tests.Rows.Clear();

            _parsedTests = new List<string>();
            // Set before the query so that InfoReceived treats the reply as discovery.
            isDiscovering = true;

            if (!isStConnectionTest)
                _mComm.SendString("HWTEST?", true);
            else
                _mComm.SendString("0KL:CMD:KLTEST?", true);

            // Waits up to 200 × 10 ms, about two seconds, for InfoReceived to clear isDiscovering.
            // The form's thread is blocked during this wait.
            int waitResponseCounter = 0;
            while (isDiscovering && waitResponseCounter < 200)
            {
                waitResponseCounter++;
                Thread.Sleep(10);
            }
            // A counter of 200 means no list arrived in time. The handlers are removed, an error
            // is shown, and the form closes without filling the table.
            if (waitResponseCounter == 200)
            {
                if (_mComm != null)
                {
                    _mComm.NewCommMessage -= InfoReceived;
                    _mComm.ConnectionLoss -= CommLossConnection;
                }
                MetroMessageBox.Show(this, Forms.Resources.error_hwTest, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.Close();
                return;
            }

            // Rows are built only after discovery has finished, on the form's thread.
            FillTestTable(_parsedTests);
            if (isAutoLaunch)
                SetAutoLaunchTest();
        }

        private void SetOEMResources()
        {
            // Both the row and grid default styles use the OEM colour for selection.
            dgv_tests.RowsDefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
            dgv_tests.DefaultCellStyle.SelectionBackColor = JalvirixOem.CorporativeColor;
        }

        private void SetAutoLaunchTest()
        {
            // Starts all tests at once, as a click on the start button would, then starts a
            // background watchdog.
            b_scanStart_Click(null, null);
            Thread autoLaunchWait = new Thread(() => WaitFinishTestResponse())
            {
                Priority = ThreadPriority.Highest
            };
            autoLaunchWait.Start();
        }

        private void WaitFinishTestResponse()
        {
            // Gives auto-launched tests 20 seconds. If the form is still open after that,
            // DialogResult becomes Abort and the handlers are removed.
            Thread.Sleep(20000);
            if (!isFormClosed)
            {
                this.DialogResult = DialogResult.Abort;
                if (_mComm != null)
                {
                    _mComm.NewCommMessage -= InfoReceived;
                    _mComm.ConnectionLoss -= CommLossConnection;
                }
                isFormClosed = true;
            }
        }

        /// <summary>
        /// Closing goes through b_close_Click, so the handlers are removed and isFormClosed is set
        /// before Close.
        /// </summary>
        private void CloseForm()
        {
            // Results are parsed on the form's thread (see InfoReceived), where this runs at once.
            this.Invoke((MethodInvoker)(() => b_close_Click(null, null)));
        }
        #endregion

    }
}
