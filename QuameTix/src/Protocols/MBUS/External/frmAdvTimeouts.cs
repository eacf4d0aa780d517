/*
 * Runs a modal dialog that edits two six-entry timeout lists and one inter-frame time. The
 * constructor stores the caller's lists and value in public fields. On Load, the form sets its tab
 * order, copies those values into the numeric boxes and then applies its own tooltip texts. Save
 * rebuilds the fields from the boxes, sets FormModified, returns OK and closes. Cancel returns
 * without touching the fields, so the caller reads them back only after an OK result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace QuameTix.Protocols.MBUS.External
{
    /// <summary>
    /// Modal editor for the reset and user timeout sets and the inter-frame time.
    /// </summary>
    public class frmAdvTimeouts : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Read by position: index 0 feeds nb_300ToutReset and so on up to index 5 for
        /// nb_9600ToutReset. After a save the list holds exactly six entries.
        /// </summary>
        public List<int> timeoutsReset;
        /// <summary>
        /// Same six-slot layout as timeoutsReset, feeding the nb_…ToutUser boxes.
        /// </summary>
        public List<int> timeoutsUser;
        public int timeInterFrame;
        /// <summary>
        /// Set by Save when any value differs from the one the form was opened with.
        /// </summary>
        public bool FormModified { get; private set; }

        /// <summary>
        /// Wired to Load in InitializeComponent, so it runs when the form is first shown, after the
        /// constructor has filled the fields.
        /// </summary>
        private void frmAdvTimeouts_Load(object sender, EventArgs e)
        {
            TabOrderManager tom = new TabOrderManager(this);
            tom.SetTabOrder();
            LoadTimeouts();
            SetCustomTooltips();
        }

        /// <summary>
        /// The arguments are only stored here, so nothing is checked until Load. A null or short
        /// list is not caught at this point.
        /// </summary>
        public frmAdvTimeouts(List<int> toutsReset, List<int> toutsUser, int tInterFrame)
        {
            base.Owner = Program.GetMainForm();

            timeoutsReset = toutsReset;
            timeoutsUser = toutsUser;
            timeInterFrame = tInterFrame;

            // Fields are stored first but only pushed into the boxes at Load, once the controls
            // exist.
            InitializeComponent();

            // Comes after InitializeComponent because that call sets Name to "frmAdvTimeouts".
            // Called earlier, it would report the default name instead.
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        #region Tooltips
        /// <summary>
        /// Runs after InitializeComponent, so these texts replace the tooltips it set from the
        /// form's resources.
        /// </summary>
        private void SetCustomTooltips()
        {
            // Reset
            tt_MBUStimeouts.SetToolTip(nb_300ToutReset, Properties.Resources.tooltip_nb_300ToutReset);
            tt_MBUStimeouts.SetToolTip(nb_600ToutReset, Properties.Resources.tooltip_nb_600ToutReset);
            tt_MBUStimeouts.SetToolTip(nb_1200ToutReset, Properties.Resources.tooltip_nb_1200ToutReset);
            tt_MBUStimeouts.SetToolTip(nb_2400ToutReset, Properties.Resources.tooltip_nb_2400ToutReset);
            tt_MBUStimeouts.SetToolTip(nb_4800ToutReset, Properties.Resources.tooltip_nb_4800ToutReset);
            tt_MBUStimeouts.SetToolTip(nb_9600ToutReset, Properties.Resources.tooltip_nb_9600ToutReset);
            // User
            tt_MBUStimeouts.SetToolTip(nb_300ToutUser, Properties.Resources.tooltip_nb_300ToutUser);
            tt_MBUStimeouts.SetToolTip(nb_600ToutUser, Properties.Resources.tooltip_nb_600ToutUser);
            tt_MBUStimeouts.SetToolTip(nb_1200ToutUser, Properties.Resources.tooltip_nb_1200ToutUser);
            tt_MBUStimeouts.SetToolTip(nb_2400ToutUser, Properties.Resources.tooltip_nb_2400ToutUser);
            tt_MBUStimeouts.SetToolTip(nb_4800ToutUser, Properties.Resources.tooltip_nb_4800ToutUser);
            tt_MBUStimeouts.SetToolTip(nb_9600ToutUser, Properties.Resources.tooltip_nb_9600ToutUser);
            tt_MBUStimeouts.SetToolTip(nb_timeInterframe, Properties.Resources.tooltip_mbus_nb_timeInterframe);

            tt_MBUStimeouts.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_MBUStimeouts.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);

        }
        #endregion


        #region Load/Save
        /// <summary>
        /// Runs from Load, after InitializeComponent, so these values replace the designer defaults
        /// (500 per timeout, 254 for the inter-frame time). A null list throws here.
        /// </summary>
        private void LoadTimeouts()
        {
            // Set before the list-length checks, so the inter-frame time is loaded even when a
            // timeout list is rejected.
            this.nb_timeInterframe.Value = timeInterFrame;
            // Reset
            if (timeoutsReset.Count >= 6)
            {
                // A list is loaded only as a whole. With five entries, all six boxes keep the
                // designer default of 500 and the error is logged. Entries past index 5 are
                // ignored.
                nb_300ToutReset.Value = timeoutsReset[0];
                nb_600ToutReset.Value = timeoutsReset[1];
                nb_1200ToutReset.Value = timeoutsReset[2];
                nb_2400ToutReset.Value = timeoutsReset[3];
                nb_4800ToutReset.Value = timeoutsReset[4];
                nb_9600ToutReset.Value = timeoutsReset[5];
            }
            else
            {
                // Logging is the only reaction to a short list, so the dialog still opens and can
                // be saved with the default values.
                SessionLog.WriteError("Unable to load values. Timeouts array is too short.", 0);
            }
            // User
            if (timeoutsUser.Count >= 6)
            {
                // Checked separately from the reset list, so one list can load while the other
                // stays at its defaults.
                nb_300ToutUser.Value = timeoutsUser[0];
                nb_600ToutUser.Value = timeoutsUser[1];
                nb_1200ToutUser.Value = timeoutsUser[2];
                nb_2400ToutUser.Value = timeoutsUser[3];
                nb_4800ToutUser.Value = timeoutsUser[4];
                nb_9600ToutUser.Value = timeoutsUser[5];

            }
            else
            {
                SessionLog.WriteError("Unable to load values. Timeouts array is too short.", 0);
            }

        }

        /// <summary>
        /// Reads every box. Nothing checks whether the user actually changed a value.
        /// </summary>
        private void SaveChanges()
        {
            // New lists are built rather than the caller's being filled, so the lists passed in
            // stay unchanged. Callers must read the fields back after an OK result; on Cancel the
            // fields still hold the original references and value.
            List<int> oldReset = timeoutsReset;
            List<int> oldUser = timeoutsUser;
            int oldInterFrame = timeInterFrame;
            timeoutsReset = new List<int>();
            timeoutsUser = new List<int>();
            // The cast drops any fractional part of the box value.
            timeoutsReset.Add((int)nb_300ToutReset.Value);
            timeoutsReset.Add((int)nb_600ToutReset.Value);
            timeoutsReset.Add((int)nb_1200ToutReset.Value);
            timeoutsReset.Add((int)nb_2400ToutReset.Value);
            timeoutsReset.Add((int)nb_4800ToutReset.Value);
            timeoutsReset.Add((int)nb_9600ToutReset.Value);
            timeoutsUser.Add((int)nb_300ToutUser.Value);
            timeoutsUser.Add((int)nb_600ToutUser.Value);
            timeoutsUser.Add((int)nb_1200ToutUser.Value);
            timeoutsUser.Add((int)nb_2400ToutUser.Value);
            timeoutsUser.Add((int)nb_4800ToutUser.Value);
            timeoutsUser.Add((int)nb_9600ToutUser.Value);
            timeInterFrame = (int)nb_timeInterframe.Value;
            // Compares element by element against what the form was opened with. For example, if
            // both lists are unchanged at six 500s and the inter-frame time goes from 254 to 300,
            // the result is true. If the caller passed a seven-entry list, the result is true even
            // with no edits, because the saved list has only six entries.
            FormModified = timeInterFrame != oldInterFrame
                || !System.Linq.Enumerable.SequenceEqual(timeoutsReset, oldReset)
                || !System.Linq.Enumerable.SequenceEqual(timeoutsUser, oldUser);
        }
        #endregion




        #region Buttons
        private void b_save_Click(object sender, EventArgs e)
        {
            // Values must be copied out before DialogResult and Close, so they are ready when
            // ShowDialog returns.
            SaveChanges();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Skips SaveChanges, so the fields keep the caller's references and FormModified keeps its
        /// value, which is false on a fresh form.
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion


        #region UI Designer
        /// <summary>
        /// Releases the components container when one exists. base.Dispose then disposes the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected internal System.ComponentModel.IContainer components = null;
        protected internal System.Windows.Forms.Panel p_discover;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        private JalvirixCheckBox cb_autoSelectUnits;
        private JalvirixLabel label7;
        private JalvirixLabel label6;
        private JalvirixLabel label5;
        private JalvirixLabel label4;
        private JalvirixLabel label3;
        private JalvirixLabel label2;
        private NumericBoxEx nb_9600ToutReset;
        private NumericBoxEx nb_4800ToutReset;
        private NumericBoxEx nb_2400ToutReset;
        private NumericBoxEx nb_1200ToutReset;
        private NumericBoxEx nb_600ToutReset;
        private NumericBoxEx nb_300ToutReset;
        private JalvirixLabel label8;
        private NumericBoxEx nb_9600ToutUser;
        private NumericBoxEx nb_4800ToutUser;
        private NumericBoxEx nb_2400ToutUser;
        private NumericBoxEx nb_1200ToutUser;
        private NumericBoxEx nb_600ToutUser;
        private NumericBoxEx nb_300ToutUser;
        private JalvirixLabel label9;
        private JalvirixLabel label1;
        protected internal System.Windows.Forms.Panel panel4;
        private NumericBoxEx nb_timeInterframe;
        private JalvirixLabel label10;
        private JalvirixLabel label11;
        protected internal MetroFramework.Components.MetroToolTip tt_MBUStimeouts;

        /// <summary>
        /// Every timeout box is limited to 500–30000 with a default of 500. The inter-frame box
        /// sets only a maximum of 30000 and starts at 254. Layout and texts come from the form's
        /// resources. ControlBox is turned off, so the title bar has no close box, and the two
        /// buttons set the dialog result.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAdvTimeouts));
            this.p_discover = new System.Windows.Forms.Panel();
            this.label11 = new QuameTix.JalvirixLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.nb_timeInterframe = new QuameTix.NumericBoxEx();
            this.label10 = new QuameTix.JalvirixLabel();
            this.label9 = new QuameTix.JalvirixLabel();
            this.label1 = new QuameTix.JalvirixLabel();
            this.nb_9600ToutUser = new QuameTix.NumericBoxEx();
            this.nb_4800ToutUser = new QuameTix.NumericBoxEx();
            this.nb_2400ToutUser = new QuameTix.NumericBoxEx();
            this.nb_1200ToutUser = new QuameTix.NumericBoxEx();
            this.nb_600ToutUser = new QuameTix.NumericBoxEx();
            this.nb_300ToutUser = new QuameTix.NumericBoxEx();
            this.label8 = new QuameTix.JalvirixLabel();
            this.label7 = new QuameTix.JalvirixLabel();
            this.label6 = new QuameTix.JalvirixLabel();
            this.label5 = new QuameTix.JalvirixLabel();
            this.label4 = new QuameTix.JalvirixLabel();
            this.label3 = new QuameTix.JalvirixLabel();
            this.label2 = new QuameTix.JalvirixLabel();
            this.nb_9600ToutReset = new QuameTix.NumericBoxEx();
            this.nb_4800ToutReset = new QuameTix.NumericBoxEx();
            this.nb_2400ToutReset = new QuameTix.NumericBoxEx();
            this.nb_1200ToutReset = new QuameTix.NumericBoxEx();
            this.nb_600ToutReset = new QuameTix.NumericBoxEx();
            this.nb_300ToutReset = new QuameTix.NumericBoxEx();
            this.b_cancel = new QuameTix.JalvirixButton();
            this.b_save = new QuameTix.JalvirixButton();
            this.cb_autoSelectUnits = new QuameTix.JalvirixCheckBox();
            this.tt_MBUStimeouts = new MetroFramework.Components.MetroToolTip();
            this.p_discover.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeInterframe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_9600ToutUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_4800ToutUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_2400ToutUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_1200ToutUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_600ToutUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_300ToutUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_9600ToutReset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_4800ToutReset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_2400ToutReset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_1200ToutReset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_600ToutReset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_300ToutReset)).BeginInit();
            this.SuspendLayout();
            // 
            // p_discover
            // 
            resources.ApplyResources(this.p_discover, "p_discover");
            this.p_discover.Controls.Add(this.label11);
            this.p_discover.Controls.Add(this.panel4);
            this.p_discover.Controls.Add(this.nb_timeInterframe);
            this.p_discover.Controls.Add(this.label10);
            this.p_discover.Controls.Add(this.label9);
            this.p_discover.Controls.Add(this.label1);
            this.p_discover.Controls.Add(this.nb_9600ToutUser);
            this.p_discover.Controls.Add(this.nb_4800ToutUser);
            this.p_discover.Controls.Add(this.nb_2400ToutUser);
            this.p_discover.Controls.Add(this.nb_1200ToutUser);
            this.p_discover.Controls.Add(this.nb_600ToutUser);
            this.p_discover.Controls.Add(this.nb_300ToutUser);
            this.p_discover.Controls.Add(this.label8);
            this.p_discover.Controls.Add(this.label7);
            this.p_discover.Controls.Add(this.label6);
            this.p_discover.Controls.Add(this.label5);
            this.p_discover.Controls.Add(this.label4);
            this.p_discover.Controls.Add(this.label3);
            this.p_discover.Controls.Add(this.label2);
            this.p_discover.Controls.Add(this.nb_9600ToutReset);
            this.p_discover.Controls.Add(this.nb_4800ToutReset);
            this.p_discover.Controls.Add(this.nb_2400ToutReset);
            this.p_discover.Controls.Add(this.nb_1200ToutReset);
            this.p_discover.Controls.Add(this.nb_600ToutReset);
            this.p_discover.Controls.Add(this.nb_300ToutReset);
            this.p_discover.Controls.Add(this.b_cancel);
            this.p_discover.Controls.Add(this.b_save);
            this.p_discover.Controls.Add(this.cb_autoSelectUnits);
            this.p_discover.Name = "p_discover";
            this.tt_MBUStimeouts.SetToolTip(this.p_discover, resources.GetString("p_discover.ToolTip"));
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label11.Name = "label11";
            this.tt_MBUStimeouts.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            this.panel4.Name = "panel4";
            this.tt_MBUStimeouts.SetToolTip(this.panel4, resources.GetString("panel4.ToolTip"));
            // 
            // nb_timeInterframe
            // 
            resources.ApplyResources(this.nb_timeInterframe, "nb_timeInterframe");
            this.nb_timeInterframe.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_timeInterframe.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_timeInterframe.Name = "nb_timeInterframe";
            this.tt_MBUStimeouts.SetToolTip(this.nb_timeInterframe, resources.GetString("nb_timeInterframe.ToolTip"));
            this.nb_timeInterframe.Value = new decimal(new int[] {
            254,
            0,
            0,
            0});
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label10.Name = "label10";
            this.tt_MBUStimeouts.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label9.Name = "label9";
            this.tt_MBUStimeouts.SetToolTip(this.label9, resources.GetString("label9.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label1.Name = "label1";
            this.tt_MBUStimeouts.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // nb_9600ToutUser
            // 
            resources.ApplyResources(this.nb_9600ToutUser, "nb_9600ToutUser");
            this.nb_9600ToutUser.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_9600ToutUser.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_9600ToutUser.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_9600ToutUser.Name = "nb_9600ToutUser";
            this.tt_MBUStimeouts.SetToolTip(this.nb_9600ToutUser, resources.GetString("nb_9600ToutUser.ToolTip"));
            this.nb_9600ToutUser.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // nb_4800ToutUser
            // 
            resources.ApplyResources(this.nb_4800ToutUser, "nb_4800ToutUser");
            this.nb_4800ToutUser.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_4800ToutUser.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_4800ToutUser.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_4800ToutUser.Name = "nb_4800ToutUser";
            this.tt_MBUStimeouts.SetToolTip(this.nb_4800ToutUser, resources.GetString("nb_4800ToutUser.ToolTip"));
            this.nb_4800ToutUser.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // nb_2400ToutUser
            // 
            resources.ApplyResources(this.nb_2400ToutUser, "nb_2400ToutUser");
            this.nb_2400ToutUser.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_2400ToutUser.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_2400ToutUser.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_2400ToutUser.Name = "nb_2400ToutUser";
            this.tt_MBUStimeouts.SetToolTip(this.nb_2400ToutUser, resources.GetString("nb_2400ToutUser.ToolTip"));
            this.nb_2400ToutUser.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // nb_1200ToutUser
            // 
            resources.ApplyResources(this.nb_1200ToutUser, "nb_1200ToutUser");
            this.nb_1200ToutUser.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_1200ToutUser.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_1200ToutUser.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_1200ToutUser.Name = "nb_1200ToutUser";
            this.tt_MBUStimeouts.SetToolTip(this.nb_1200ToutUser, resources.GetString("nb_1200ToutUser.ToolTip"));
            this.nb_1200ToutUser.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // nb_600ToutUser
            // 
            resources.ApplyResources(this.nb_600ToutUser, "nb_600ToutUser");
            this.nb_600ToutUser.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_600ToutUser.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_600ToutUser.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_600ToutUser.Name = "nb_600ToutUser";
            this.tt_MBUStimeouts.SetToolTip(this.nb_600ToutUser, resources.GetString("nb_600ToutUser.ToolTip"));
            this.nb_600ToutUser.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // nb_300ToutUser
            // 
            resources.ApplyResources(this.nb_300ToutUser, "nb_300ToutUser");
            this.nb_300ToutUser.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_300ToutUser.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_300ToutUser.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_300ToutUser.Name = "nb_300ToutUser";
            this.tt_MBUStimeouts.SetToolTip(this.nb_300ToutUser, resources.GetString("nb_300ToutUser.ToolTip"));
            this.nb_300ToutUser.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            this.tt_MBUStimeouts.SetToolTip(this.label8, resources.GetString("label8.ToolTip"));
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label7.Name = "label7";
            this.tt_MBUStimeouts.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label6.Name = "label6";
            this.tt_MBUStimeouts.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label5.Name = "label5";
            this.tt_MBUStimeouts.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            this.tt_MBUStimeouts.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label3.Name = "label3";
            this.tt_MBUStimeouts.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.JalvirixStyle = QuameTix.JalvirixLabelStyle.Small;
            this.label2.Name = "label2";
            this.tt_MBUStimeouts.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // nb_9600ToutReset
            // 
            resources.ApplyResources(this.nb_9600ToutReset, "nb_9600ToutReset");
            this.nb_9600ToutReset.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_9600ToutReset.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_9600ToutReset.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_9600ToutReset.Name = "nb_9600ToutReset";
            this.tt_MBUStimeouts.SetToolTip(this.nb_9600ToutReset, resources.GetString("nb_9600ToutReset.ToolTip"));
            this.nb_9600ToutReset.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // nb_4800ToutReset
            // 
            resources.ApplyResources(this.nb_4800ToutReset, "nb_4800ToutReset");
            this.nb_4800ToutReset.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_4800ToutReset.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_4800ToutReset.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_4800ToutReset.Name = "nb_4800ToutReset";
            this.tt_MBUStimeouts.SetToolTip(this.nb_4800ToutReset, resources.GetString("nb_4800ToutReset.ToolTip"));
            this.nb_4800ToutReset.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // nb_2400ToutReset
            // 
            resources.ApplyResources(this.nb_2400ToutReset, "nb_2400ToutReset");
            this.nb_2400ToutReset.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_2400ToutReset.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_2400ToutReset.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_2400ToutReset.Name = "nb_2400ToutReset";
            this.tt_MBUStimeouts.SetToolTip(this.nb_2400ToutReset, resources.GetString("nb_2400ToutReset.ToolTip"));
            this.nb_2400ToutReset.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // nb_1200ToutReset
            // 
            resources.ApplyResources(this.nb_1200ToutReset, "nb_1200ToutReset");
            this.nb_1200ToutReset.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_1200ToutReset.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_1200ToutReset.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_1200ToutReset.Name = "nb_1200ToutReset";
            this.tt_MBUStimeouts.SetToolTip(this.nb_1200ToutReset, resources.GetString("nb_1200ToutReset.ToolTip"));
            this.nb_1200ToutReset.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // nb_600ToutReset
            // 
            resources.ApplyResources(this.nb_600ToutReset, "nb_600ToutReset");
            this.nb_600ToutReset.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_600ToutReset.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_600ToutReset.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_600ToutReset.Name = "nb_600ToutReset";
            this.tt_MBUStimeouts.SetToolTip(this.nb_600ToutReset, resources.GetString("nb_600ToutReset.ToolTip"));
            this.nb_600ToutReset.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // nb_300ToutReset
            // 
            resources.ApplyResources(this.nb_300ToutReset, "nb_300ToutReset");
            this.nb_300ToutReset.JalvirixStyle = QuameTix.JalvirixNumericBoxStyle.OEM;
            this.nb_300ToutReset.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nb_300ToutReset.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nb_300ToutReset.Name = "nb_300ToutReset";
            this.tt_MBUStimeouts.SetToolTip(this.nb_300ToutReset, resources.GetString("nb_300ToutReset.ToolTip"));
            this.nb_300ToutReset.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.tt_MBUStimeouts.SetToolTip(this.b_cancel, resources.GetString("b_cancel.ToolTip"));
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = QuameTix.JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.tt_MBUStimeouts.SetToolTip(this.b_save, resources.GetString("b_save.ToolTip"));
            this.b_save.Click += new System.EventHandler(this.b_save_Click);
            // 
            // cb_autoSelectUnits
            // 
            resources.ApplyResources(this.cb_autoSelectUnits, "cb_autoSelectUnits");
            this.cb_autoSelectUnits.Checked = true;
            this.cb_autoSelectUnits.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_autoSelectUnits.JalvirixStyle = QuameTix.JalvirixCheckboxStyle.OEM;
            this.cb_autoSelectUnits.Name = "cb_autoSelectUnits";
            this.tt_MBUStimeouts.SetToolTip(this.cb_autoSelectUnits, resources.GetString("cb_autoSelectUnits.ToolTip"));
            // 
            // tt_MBUStimeouts
            // 
            this.tt_MBUStimeouts.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_MBUStimeouts.StyleManager = null;
            this.tt_MBUStimeouts.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // frmAdvTimeouts
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.p_discover);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAdvTimeouts";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tt_MBUStimeouts.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.frmAdvTimeouts_Load);
            this.p_discover.ResumeLayout(false);
            this.p_discover.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nb_timeInterframe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_9600ToutUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_4800ToutUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_2400ToutUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_1200ToutUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_600ToutUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_300ToutUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_9600ToutReset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_4800ToutReset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_2400ToutReset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_1200ToutReset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_600ToutReset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nb_300ToutReset)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
