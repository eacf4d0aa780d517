/*
 * A strip of buttons and checkboxes that act on the cells selected in the DataGridView given to
 * the constructor. Each numbering button opens a dialog (general, ASCII or KNX). Unless the dialog
 * is cancelled, it raises an event carrying the dialog's result and the grid's current selection,
 * and the subscribers do the numbering. The BACnet instance button asks for confirmation first,
 * then raises its event with start 0 and step 1.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Common;
using MetroFramework;


namespace QuameTix
{
    public class Signals_Tab_Utils : UserControl
    {
        /// <summary>
        /// Set once by the constructor. Its SelectedCells are read at the moment each event is
        /// raised, not stored.
        /// </summary>
        private DataGridView _dgv;
        private System.ComponentModel.IContainer components;
        public JalvirixCheckBox cb_autoBacName;
        public JalvirixButton b_autoEnumBacInstance;
        private MetroFramework.Components.MetroToolTip tt_signals;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        public JalvirixButton b_enum;
        public JalvirixButton b_knxEnum;
        public JalvirixCheckBox cb_autoASCIIString;
        public JalvirixLabel l_prtInputBlob;
        public JalvirixLabel l_prtOutputBlob;

        public event EventHandler AutoBacNameEnabledChanged;
        /// <summary>
        /// Raised with the AutoEnumStruct as sender rather than this control, so subscribers read
        /// start and step from the sender.
        /// </summary>
        public event EventHandler AutoEnumBacInstance;
        public event EventHandler<MyEventArgs> AutoEnumKNX;
        public event EventHandler<MyEventArgs> AutoEnumRegister;

        public event EventHandler<MyEventArgs> AutoEnumASCII;

        private void Signals_Tab_Utils_Load(object sender, EventArgs e)
        {
            // Runs on Load, after InitializeComponent has added every child control, so the tab
            // order covers them all.
            var tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();
        }

        public Signals_Tab_Utils(DataGridView dgv)
        {
            InitializeComponent();

            _dgv = dgv;
        }

        private void cb_autoBacName_CheckedChanged(object sender, EventArgs e)
        {
            AutoBacNameEnabledChanged.Invoke(sender, e);
        }

        private void b_autoEnumBacInstance_Click(object sender, EventArgs e)
        {


            // Choosing No leaves without raising the event or moving focus.
            if (MetroMessageBox.Show(this.TopLevelControl, Properties.Resources.message_bacInstance, "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            AutoEnumStruct autoEnumStruct = new AutoEnumStruct();
            autoEnumStruct.StartIndex = 0;
            autoEnumStruct.Increment = 1;
            AutoEnumBacInstance.Invoke(autoEnumStruct, e);
            cb_autoBacName.Focus();
        }

        private void b_enum_Click(object sender, EventArgs e)
        {
            // A selected cell with its own numbering button (the Address cell) numbers as that
            // button does: the dialog gets the protocol's range and, from the main window, the
            // number of selected cells.
            DataGridViewOptionsButtonCell buttonCell = _dgv.SelectedCells.OfType<DataGridViewOptionsButtonCell>().FirstOrDefault(x => x.ButtonClickHandler != null);
            if (buttonCell != null)
            {
                buttonCell.ButtonClickHandler(buttonCell, new OptionsButton.OptionsButtonEventArgs());
                // The button's flag skips the check of the edit it ends; no edit is open here.
                buttonCell.Tag = false;
                return;
            }
            // No selected cell has its own handler, so the general dialog opens with 0 and 1 as
            // its defaults.
            AutoEnumStruct autoEnumStruct = new AutoEnumStruct();
            autoEnumStruct.StartIndex = 0;
            autoEnumStruct.Increment = 1;
            ApplyAutoEnum(autoEnumStruct);
        }

        private void b_knxEnum_Click(object sender, EventArgs e)
        {
            // The button always asks the KNX dialog for a count of 1.
            ApplyKnxEnum(1);
        }

        public void ApplyAutoEnum(AutoEnumStruct autoEnumStruct)
        {
            using (frmAutoEnum frm = new frmAutoEnum(autoEnumStruct))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
                // A start of -1 is the dialog's cancel result. Returning inside the using block
                // still disposes the form but skips the Parent.Focus call below.
                if (frm.AutoEnumResult.StartIndex == -1)
                {
                    return;
                }

                // As for the KNX numbering, only a project that numbers its registers takes the
                // result (BACnet-KNX shows the button but numbers no registers).
                AutoEnumRegister?.Invoke(frm.AutoEnumResult, new MyEventArgs(_dgv.SelectedCells));
            }
            this.Parent.Focus();
        }

        public void ApplyAutoEnumASCII()
        {
            using (frmAutoEnumASCII frm = new frmAutoEnumASCII())
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
                // The ASCII dialog reports its result through Increment, with the same -1 cancel
                // marker.
                if (frm.Increment.StartIndex == -1)
                {
                    return;
                }

                AutoEnumASCII.Invoke(frm.Increment, new MyEventArgs(_dgv.SelectedCells));
            }
            this.Parent.Focus();
        }

        public void ApplyKnxEnum(int objectsCount)
        {
            frmAutoEnumKNX frm = new frmAutoEnumKNX(objectsCount);
            frm.StartPosition = FormStartPosition.CenterParent;
            // The checks below run only when the dialog ends with OK and the KNX event has a
            // subscriber.
            if (frm.ShowDialog() == DialogResult.OK && AutoEnumKNX != null)
            {
                if (checkKnxAutoEnum(frm))
                {
                    AutoEnumKNX.Invoke(frm.AutoEnumResult, new MyEventArgs(_dgv.SelectedCells));
                }
            }
            this.Parent.Focus();
        }

        private bool checkKnxAutoEnum(frmAutoEnumKNX frm)
        {
            // Short-circuits, so the grid is checked only once the dialog result is usable.
            return check_frmKnx(frm)
                   && check_dgvIsValid();
        }

        private bool check_frmKnx(frmAutoEnumKNX frm)
        {
            // A missing result or a start address of -1 counts as cancelled.
            return frm.AutoEnumResult != null
                   && frm.AutoEnumResult.StartAddress != -1;
        }

        private bool check_dgvIsValid()
        {
            return _dgv != null
                   && _dgv.SelectedCells != null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts, sizes and tooltips come from the resources, keyed by control name. Both
        /// checkboxes start checked. cb_autoBacName is set checked before its CheckedChanged
        /// handler is attached, so no event fires during setup. The order of the Controls.Add calls
        /// fixes the flow order in the panel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(Signals_Tab_Utils));
            this.b_autoEnumBacInstance = new JalvirixButton();
            this.cb_autoBacName = new JalvirixCheckBox();
            this.tt_signals = new MetroFramework.Components.MetroToolTip();
            this.b_enum = new JalvirixButton();
            this.b_knxEnum = new JalvirixButton();
            this.cb_autoASCIIString = new JalvirixCheckBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.l_prtInputBlob = new JalvirixLabel();
            this.l_prtOutputBlob = new JalvirixLabel();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // b_autoEnumBacInstance
            // 
            resources.ApplyResources(this.b_autoEnumBacInstance, "b_autoEnumBacInstance");
            this.b_autoEnumBacInstance.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_autoEnumBacInstance.Name = "b_autoEnumBacInstance";
            this.tt_signals.SetToolTip(this.b_autoEnumBacInstance, resources.GetString("b_autoEnumBacInstance.ToolTip"));
            this.b_autoEnumBacInstance.Click += new System.EventHandler(this.b_autoEnumBacInstance_Click);
            // 
            // cb_autoBacName
            // 
            resources.ApplyResources(this.cb_autoBacName, "cb_autoBacName");
            this.cb_autoBacName.Checked = true;
            this.cb_autoBacName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_autoBacName.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_autoBacName.Name = "cb_autoBacName";
            this.tt_signals.SetToolTip(this.cb_autoBacName, resources.GetString("cb_autoBacName.ToolTip"));
            this.cb_autoBacName.CheckedChanged += new System.EventHandler(this.cb_autoBacName_CheckedChanged);
            // 
            // tt_signals
            // 
            this.tt_signals.Style = MetroFramework.MetroColorStyle.Teal;
            this.tt_signals.StyleManager = null;
            this.tt_signals.Theme = MetroFramework.MetroThemeStyle.Light;
            // 
            // b_enum
            // 
            resources.ApplyResources(this.b_enum, "b_enum");
            this.b_enum.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_enum.Name = "b_enum";
            this.tt_signals.SetToolTip(this.b_enum, resources.GetString("b_enum.ToolTip"));
            this.b_enum.Click += new System.EventHandler(this.b_enum_Click);
            // 
            // b_knxEnum
            // 
            resources.ApplyResources(this.b_knxEnum, "b_knxEnum");
            this.b_knxEnum.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_knxEnum.Name = "b_knxEnum";
            this.tt_signals.SetToolTip(this.b_knxEnum, resources.GetString("b_knxEnum.ToolTip"));
            this.b_knxEnum.Click += new System.EventHandler(this.b_knxEnum_Click);
            // 
            // cb_autoASCIIString
            // 
            resources.ApplyResources(this.cb_autoASCIIString, "cb_autoASCIIString");
            this.cb_autoASCIIString.Checked = true;
            this.cb_autoASCIIString.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_autoASCIIString.JalvirixStyle = JalvirixCheckboxStyle.OEM;
            this.cb_autoASCIIString.Name = "cb_autoASCIIString";
            this.tt_signals.SetToolTip(this.cb_autoASCIIString, resources.GetString("cb_autoASCIIString.ToolTip"));
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.flowLayoutPanel1.Controls.Add(this.cb_autoBacName);
            this.flowLayoutPanel1.Controls.Add(this.b_autoEnumBacInstance);
            this.flowLayoutPanel1.Controls.Add(this.b_enum);
            this.flowLayoutPanel1.Controls.Add(this.b_knxEnum);
            this.flowLayoutPanel1.Controls.Add(this.cb_autoASCIIString);
            this.flowLayoutPanel1.Controls.Add(this.l_prtInputBlob);
            this.flowLayoutPanel1.Controls.Add(this.l_prtOutputBlob);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.tt_signals.SetToolTip(this.flowLayoutPanel1, resources.GetString("flowLayoutPanel1.ToolTip"));
            // 
            // l_prtInputBlob
            // 
            resources.ApplyResources(this.l_prtInputBlob, "l_prtInputBlob");
            this.l_prtInputBlob.ForeColor = System.Drawing.Color.Black;
            this.l_prtInputBlob.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_prtInputBlob.Name = "l_prtInputBlob";
            this.tt_signals.SetToolTip(this.l_prtInputBlob, resources.GetString("l_prtInputBlob.ToolTip"));
            // 
            // l_prtOutputBlob
            // 
            resources.ApplyResources(this.l_prtOutputBlob, "l_prtOutputBlob");
            this.l_prtOutputBlob.ForeColor = System.Drawing.Color.Black;
            this.l_prtOutputBlob.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_prtOutputBlob.Name = "l_prtOutputBlob";
            this.tt_signals.SetToolTip(this.l_prtOutputBlob, resources.GetString("l_prtOutputBlob.ToolTip"));
            // 
            // Signals_Tab_Utils
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "Signals_Tab_Utils";
            this.tt_signals.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.Signals_Tab_Utils_Load);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
