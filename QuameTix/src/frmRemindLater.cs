/*
 * Dialog that asks whether to be reminded later and after how long. On Save, the Yes/No buttons
 * and the combo index are turned into a unit and an amount in RemindLaterFormat and RemindLaterAt.
 * The dialog returns OK when a reminder was chosen, and Abort when it was declined, leaving both
 * properties at their defaults. Load preselects the first interval and Yes, overriding the
 * designer's No default.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WinForms = System.Windows.Forms;
using MetroFramework.Forms;
using System.ComponentModel;

namespace QuameTix
{
    /// <summary>
    /// Remind later
    /// </summary>
    public class frmRemindLater : MetroForm
    {
        #region VARIABLE DECLARATION

        protected internal IContainer components;
        protected internal WinForms.Panel panel1;
        protected internal JalvirixLabel labelTitle;
        protected internal JalvirixLabel labelDescription;
        protected internal WinForms.RadioButton radioButtonNo;
        protected internal WinForms.RadioButton radioButtonYes;
        protected internal JalvirixButton b_save;
        /// <summary>
        /// Holds seven entries from resources, and their order must match the index cases in
        /// b_save_Click.
        /// </summary>
        private ComboBoxEx comboBoxRemindLater;
        #endregion

        /// <summary>
        /// Remind later format
        /// </summary>
        public RemindLaterFormat RemindLaterFormat { get; private set; }
        
        /// <summary>
        /// Remind later in
        /// </summary>
        public int RemindLaterAt { get; private set; }

        #region MAIN METHODS

        /// <summary>
        /// Constructor
        /// </summary>
        public frmRemindLater() {
            // The dialog is owned by the main form, so it stays with that window.
            Owner = Program.GetMainForm();
            InitializeComponent();
            // Runs after InitializeComponent, which sets the Name that is reported.
            JalvirixAnalytics.TrackScreen(Name);
        }
        #endregion

        #region EVENT HANDLERS

        /// <summary>
        /// Button save click event
        /// </summary>
        private void b_save_Click(object sender, EventArgs e) {
            // When No is checked, the else branch returns Abort and both properties keep their
            // defaults.
            if(radioButtonYes.Checked) {
                // The index maps to an interval: 0 gives 30 minutes, 1 gives 12 hours, and 2 to 6
                // give 1, 2, 4, 8 and 10 days; index 6 gives Days with 10. Any other index, such
                // as -1 with nothing selected, falls back to 30 minutes.
                switch(comboBoxRemindLater.SelectedIndex) {
                    case 0:
                        RemindLaterFormat = RemindLaterFormat.Minutes;
                        RemindLaterAt = 30;
                        break;
                    case 1:
                        RemindLaterFormat = RemindLaterFormat.Hours;
                        RemindLaterAt = 12;
                        break;
                    case 2:
                        RemindLaterFormat = RemindLaterFormat.Days;
                        RemindLaterAt = 1;
                        break;
                    case 3:
                        RemindLaterFormat = RemindLaterFormat.Days;
                        RemindLaterAt = 2;
                        break;
                    case 4:
                        RemindLaterFormat = RemindLaterFormat.Days;
                        RemindLaterAt = 4;
                        break;
                    case 5:
                        RemindLaterFormat = RemindLaterFormat.Days;
                        RemindLaterAt = 8;
                        break;
                    case 6:
                        RemindLaterFormat = RemindLaterFormat.Days;
                        RemindLaterAt = 10;
                        break;
                    default:
                        RemindLaterFormat = RemindLaterFormat.Minutes;
                        RemindLaterAt = 30;
                        break;
                }
                // Setting DialogResult on a modal form closes it, so the caller can read the
                // properties afterward.
                DialogResult = DialogResult.OK;
            } else
                DialogResult = DialogResult.Abort;
        }

        /// <summary>
        /// Form loaded
        /// </summary>
        private void frmRemindLater_Load(object sender, EventArgs e)
        {
            //set tab order
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();
            
            // Selecting the first entry means the switch always gets a real index.
            comboBoxRemindLater.SelectedIndex = 0;
            // Checking Yes here replaces the designer's default of radioButtonNo, so the dialog
            // opens offering a reminder.
            radioButtonYes.Checked = true;
        }
        #endregion

        #region DESIGNER

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing) {
            // Designer components are released only when disposing explicitly.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer support method
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmRemindLater));
            panel1 = new WinForms.Panel();
            b_save = new JalvirixButton();
            radioButtonNo = new WinForms.RadioButton();
            radioButtonYes = new WinForms.RadioButton();
            labelDescription = new JalvirixLabel();
            labelTitle = new JalvirixLabel();
            comboBoxRemindLater = new ComboBoxEx();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.Controls.Add(comboBoxRemindLater);
            panel1.Controls.Add(b_save);
            panel1.Controls.Add(radioButtonNo);
            panel1.Controls.Add(radioButtonYes);
            panel1.Controls.Add(labelDescription);
            panel1.Controls.Add(labelTitle);
            panel1.Name = "panel1";
            // 
            // b_save
            // 
            resources.ApplyResources(b_save, "b_save");
            b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            b_save.Name = "b_save";
            b_save.Click += b_save_Click;
            // 
            // radioButtonNo
            // 
            resources.ApplyResources(radioButtonNo, "radioButtonNo");
            radioButtonNo.Checked = true;
            radioButtonNo.Name = "radioButtonNo";
            radioButtonNo.TabStop = true;
            radioButtonNo.UseVisualStyleBackColor = true;
            // 
            // radioButtonYes
            // 
            resources.ApplyResources(radioButtonYes, "radioButtonYes");
            radioButtonYes.Name = "radioButtonYes";
            radioButtonYes.UseVisualStyleBackColor = true;
            // 
            // labelDescription
            // 
            resources.ApplyResources(labelDescription, "labelDescription");
            labelDescription.ForeColor = Color.Black;
            labelDescription.JalvirixStyle = JalvirixLabelStyle.Small;
            labelDescription.Name = "labelDescription";
            // 
            // labelTitle
            // 
            resources.ApplyResources(labelTitle, "labelTitle");
            labelTitle.ForeColor = Color.Black;
            labelTitle.JalvirixStyle = JalvirixLabelStyle.Small;
            labelTitle.Name = "labelTitle";
            // 
            // comboBoxRemindLater
            // 
            comboBoxRemindLater.BackColor = Color.White;
            comboBoxRemindLater.DrawMode = DrawMode.OwnerDrawFixed;
            comboBoxRemindLater.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxRemindLater.FormattingEnabled = true;
            comboBoxRemindLater.GreyedBackColor = false;
            comboBoxRemindLater.Highlighted = false;
            comboBoxRemindLater.Items.AddRange(new object[] {
                resources.GetString("comboBoxRemindLater.Items"),
                resources.GetString("comboBoxRemindLater.Items1"),
                resources.GetString("comboBoxRemindLater.Items2"),
                resources.GetString("comboBoxRemindLater.Items3"),
                resources.GetString("comboBoxRemindLater.Items4"),
                resources.GetString("comboBoxRemindLater.Items5"),
                resources.GetString("comboBoxRemindLater.Items6")
            });
            resources.ApplyResources(comboBoxRemindLater, "comboBoxRemindLater");
            comboBoxRemindLater.Name = "comboBoxRemindLater";
            // 
            // frmRemindLater
            // 
            AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(panel1);
            KeyPreview = true;
            Name = "frmRemindLater";
            Resizable = false;
            ShadowType = MetroFormShadowType.AeroShadow;
            ShowInTaskbar = false;
            TopMost = true;
            Load += frmRemindLater_Load;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
