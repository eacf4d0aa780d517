/*
 * Edits the notification-class settings (NcConfig) of one BACnet object in a dialog. The
 * constructor stores the object and the list of notification classes. On Load the form sets tab
 * order and tooltips, shows the panel for the object's type, sets numeric limits, fills the combo
 * box from the list and then copies NcConfig into the controls, in that order. Save checks the
 * inputs, writes the controls back into ModifiedObject.NcConfig and closes with DialogResult.OK,
 * while Cancel closes with DialogResult.Cancel. The event-enable value is edited through a context
 * menu whose three items map to the top three bits of an eight-bit number shown in a read-only
 * text box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Forms;

namespace QuameTix.Protocols.BAC.Internal
{
    public partial class frmNCSelection : MetroForm
    {
        /// <summary>
        /// Set by mc_eventEnable_ItemClicked and consumed by mc_eventEnable_Closing, so that the
        /// menu skips exactly one close after each item click.
        /// </summary>
        private bool hasChanged = false;
        /// <summary>
        /// Notification classes in the same order as the combo box items; SaveNCParameters and
        /// LoadObjectInformation rely on combo index i meaning currentNC[i].
        /// </summary>
        private readonly List<NotificationClassObject> currentNC;

        public frmNCSelection(BACNetSrvObject bacObject, List<NotificationClassObject> ncObjects)
        {
            Owner = Program.GetMainForm();
            // ModifiedObject is a get-only property, so it can only be set here; the form edits
            // this instance directly rather than a copy it makes itself.
            ModifiedObject = bacObject;
            currentNC = ncObjects;
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        private void frmNCSelection_Load(object sender, EventArgs e)
        {
            var tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();
            SetCustomTooltips();
            // Panel layout and limits come before the values are loaded, so that
            // LoadObjectInformation writes into controls that already have their final ranges and
            // items.
            ArrangeBacTypeControls(ModifiedObject.TypeIndex);
            SetControlsLimits();
            // Must run before LoadObjectInformation, which selects a combo index that only exists
            // once the items are added.
            FillNCComboBox();
            LoadObjectInformation();
        }

        /// <summary>
        /// Sets the limits for the nb controls attached to the form.
        /// </summary>
        private void SetControlsLimits()
        {
            // These ranges replace the ones set in the designer file, so the designer values only
            // apply until Load runs.
            nb_timeDelay.Minimum = 0;
            nb_timeDelay.Maximum = 65535;
            nb_highLimit.Minimum = decimal.MinValue;
            nb_highLimit.Maximum = decimal.MaxValue;
            nb_lowLimit.Minimum = decimal.MinValue;
            nb_lowLimit.Maximum = decimal.MaxValue;
            nb_deadband.Minimum = decimal.MinValue;
            nb_deadband.Maximum = decimal.MaxValue;
            nb_multiFeedbackValue.Minimum = 1;
            // The feedback value is a state number from 1 to StatesCount; for example, with 4
            // states a stored FeedbackValue of 6 is clamped to 4 before it is loaded.
            nb_multiFeedbackValue.Maximum = ModifiedObject.StatesCount;
            if (ModifiedObject.NcConfig.FeedbackValue > nb_multiFeedbackValue.Maximum)
            {
                // This writes into ModifiedObject when the form loads, before Save or Cancel is
                // pressed.
                ModifiedObject.NcConfig.FeedbackValue = (int) nb_multiFeedbackValue.Maximum;
            }
        }

        /// <summary>
        /// Set custom tooltips for the elements based on resource file. Apply to every control in the form.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_ncSelection.SetToolTip(cb_nc, Resources.tt_NCSel_cb_nc);

            tt_ncSelection.SetToolTip(rb_alarm, Resources.tt_NCSel_rb_alarm);
            tt_ncSelection.SetToolTip(rb_event, Resources.tt_NCSel_rb_alarm);
            tt_ncSelection.SetToolTip(nb_timeDelay, Resources.tt_NCSel_nb_timeDelay);
            tt_ncSelection.SetToolTip(tb_eventEnable, Resources.tt_NCSel_tb_eventEnable);

            tt_ncSelection.SetToolTip(nb_highLimit, Resources.tt_NCSel_nb_highLimit);
            tt_ncSelection.SetToolTip(nb_lowLimit, Resources.tt_NCSel_nb_lowLimit);
            tt_ncSelection.SetToolTip(nb_deadband, Resources.tt_NCSel_nb_deadband);

            tt_ncSelection.SetToolTip(nb_multiFeedbackValue, Resources.tt_NCSel_nb_multiFeedbackValue);

            tt_ncSelection.SetToolTip(rb_alarmValueActive, Resources.tt_NCSel_rb_alarmValueActive);
            tt_ncSelection.SetToolTip(rb_alarmValueInactive, Resources.tt_NCSel_rb_alarmValueActive);
            tt_ncSelection.SetToolTip(tb_alarmValueLUT, Resources.tt_NCSel_tb_alarmValueLUT);
            tt_ncSelection.SetToolTip(tb_faultValue, Resources.tt_NCSel_tb_faultValueLUT);

            tt_ncSelection.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_ncSelection.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
        }

        /// <summary>
        /// Fills the elements in the form based on the current values of the BACnet object
        /// </summary>
        private void LoadObjectInformation()
        {
            if(ModifiedObject.NcConfig.NotificationIndex != -1)
            {
                // FindIndex returns -1 when no class has that instance number, which leaves the
                // combo box with nothing selected, so Save then stops in CheckNCConfiguration
                // until a class is chosen.
                cb_nc.SelectedIndex = currentNC.FindIndex(x => x.BacInstance == ModifiedObject.NcConfig.NotificationIndex);
            }
            else
            {
                // Setting Checked raises cb_emptyNC_CheckedChanged, which disables every
                // notification control.
                cb_emptyNC.Checked = true;
            }

            // Only rb_event is set; when IsEvent is false rb_alarm keeps the checked state it gets
            // in the designer.
            rb_event.Checked = ModifiedObject.NcConfig.IsEvent;
            nb_timeDelay.Value = ModifiedObject.NcConfig.NotificationTimeDelay;
            tb_eventEnable.Text = ModifiedObject.NcConfig.EventEnabled.ToString();
            SetEventEnableContextMenuElements(ModifiedObject.NcConfig.EventEnabled);

            // The checkbox state is the inverse of the flag: a checked box means the limit is off
            // and, through cb_highLimitEnabled_CheckedChanged, greys out nb_highLimit;
            // SaveNCParameters inverts it back.
            cb_highLimitEnabled.Checked = !ModifiedObject.NcConfig.HighLimitEnabled;
            cb_lowLimitEnabled.Checked = !ModifiedObject.NcConfig.LowLimitEnabled;
            nb_highLimit.Value = (decimal) ModifiedObject.NcConfig.HighLimit;
            nb_lowLimit.Value = (decimal) ModifiedObject.NcConfig.LowLimit;
            nb_deadband.Value = (decimal) ModifiedObject.NcConfig.DeadBand;

            if (ModifiedObject.NcConfig.AlarmValueActive)
            {
                rb_alarmValueActive.Checked = true;
            }
            else
            {
                rb_alarmValueInactive.Checked = true;
            }

            // Both lists are shown as semicolon-separated numbers, the same text that
            // JalvirixBACnet.ParseAlarmValuesFromString reads back on save.
            tb_alarmValueLUT.Text = GetStringFromAlarmValues(ModifiedObject.NcConfig.AlarmValues);
            tb_faultValue.Text = GetStringFromAlarmValues(ModifiedObject.NcConfig.FaultValues);

            // A value of 0 or below is not loaded, so the control keeps its designer default.
            if (ModifiedObject.NcConfig.FeedbackValue > 0)
            {
                nb_multiFeedbackValue.Value = ModifiedObject.NcConfig.FeedbackValue;
            }
        }

        /// <summary>
        /// Write into the context menu the elements using the bits that define them.
        /// </summary>
        /// <param name="eventEnable">The object that encapsulates the event enables bits.</param>
        private void SetEventEnableContextMenuElements(int eventEnable)
        {
            // Convert the integer value to binary
            string binaryEventEnable = Convert.ToString(eventEnable, 2).PadLeft(8, '0');
            // Index 0 of the padded string is the highest of the eight bits (value 128), index 1
            // is 64 and index 2 is 32; for example 224 gives "11100000" and checks all three
            // items, while 5 gives "00000101" and checks none.
            if (binaryEventEnable[0] == '1')
            {
                tsmi_offNormal.Checked = true;
            }
            else
            {
                tsmi_offNormal.Checked = false;
            }

            if (binaryEventEnable[1] == '1')
            {
                tsmi_fault.Checked = true;
            }
            else
            {
                tsmi_fault.Checked = false;
            }

            if (binaryEventEnable[2] == '1')
            {
                tsmi_normal.Checked = true;
            }
            else
            {
                tsmi_normal.Checked = false;
            }
        }

        private string GetStringFromAlarmValues(List<int> alarmValues)
        {
            try
            {
                string joined = "";

                bool IsFirst = true;
                // Builds the text by appending each value after a semicolon except the first; [1,
                // 3, 5] gives "1;3;5" and an empty list gives an empty string.
                foreach (int numeric in alarmValues)
                {
                    if (IsFirst)
                    {
                        joined = numeric.ToString();
                        IsFirst = false;
                    }
                    else
                        joined += ";" + numeric.ToString();
                }

                return joined;
            }
            catch (Exception exc)
            {
                // A null list makes the foreach throw, so it ends up here: the error is logged and
                // null is returned, which leaves the text box empty.
                SessionLog.WriteError(exc);
                return null;
            }
        }

        private void ArrangeBacTypeControls(BacnetType type)
        {
            switch (type)
            {
                case BacnetType.AI:
                case BacnetType.AO:
                case BacnetType.AV:
                    p_analog.Visible = true;
                    break;
                case BacnetType.BI:
                case BacnetType.BO:
                case BacnetType.BV:
                    p_binary.Visible = true;
                    // The binary, multistate-output and multistate panels share the analog panel's
                    // position, so only the one made visible here shows in that spot.
                    p_binary.Location = p_analog.Location;
                    // Only binary outputs relabel the radio buttons as a feedback value and change
                    // their tooltips; binary inputs and values keep the alarm-value wording.
                    if (type == BacnetType.BO)
                    {
                        l_binaryAlValue.Text = Properties.Resources.bacnet_feedbackValue;
                        tt_ncSelection.SetToolTip(rb_alarmValueActive, Resources.tt_NCSel_rb_binaryFeedbackValue);
                        tt_ncSelection.SetToolTip(rb_alarmValueInactive, Resources.tt_NCSel_rb_binaryFeedbackValue);
                    }
                    break;
                case BacnetType.MO:
                    p_multistateOutput.Visible = true;
                    p_multistateOutput.Location = p_analog.Location;
                    break;
                default:
                    // Every type not listed above, including MI and MV, gets the multistate panel
                    // with the alarm and fault value lists.
                    p_multistate.Visible = true;
                    p_multistate.Location = p_analog.Location;
                    break;
            }
        }

        /// <summary>
        /// Fills the combo box with the Notification classes configured on the device.
        /// </summary>
        private void FillNCComboBox()
        {
            // Fills combobox with NC
            foreach (NotificationClassObject nc in currentNC)
            {
                // Each item shows the class name with its instance number, for example "Alarms
                // (3)"; items are added in list order so indices stay aligned with currentNC.
                cb_nc.Items.Add(nc.Name + " (" + nc.BacInstance + ")");
            }
        }

        /// <summary>
        /// Saves changes to object.
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            string checkMessage;
            // Nothing is written to ModifiedObject when the check fails; the dialog stays open
            // with a message.
            if (!CheckNCConfiguration(out checkMessage))
            {
                MetroMessageBox.Show(this, checkMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            SaveNCParameters();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Check the validity of the configuration done in the GUI before saving it
        /// </summary>
        /// <param name="checkMessage">String of the message to show if something is wrong</param>
        /// <returns></returns>
        private bool CheckNCConfiguration(out string checkMessage)
        {
            var bacnetType = ModifiedObject.TypeIndex;
            // A class must be selected unless "no notification class" is checked.
            if (!cb_emptyNC.Checked && cb_nc.SelectedIndex < 0)
            {
                checkMessage = Resources.tt_NCSel_cb_nc;
                return false;
            }

            if (bacnetType == BacnetType.MI || bacnetType == BacnetType.MV)
            {
                // Only the number of parsed values is checked here, not the parse result; for MI
                // and MV an empty list is refused, so "" fails while "2;4" passes.
                JalvirixBACnet.ParseAlarmValuesFromString(tb_alarmValueLUT.Text, out var values);
                if (values.Count == 0)
                {
                    checkMessage = Resources.message_LutValidation;
                    return false;
                }
            }

            checkMessage = "";
            return true;
        }

        /// <summary>
        /// Save the configuration data to the object.
        /// </summary>
        private void SaveNCParameters()
        {
            // Save the notification class
            if (cb_emptyNC.Checked)
            {
                // With no notification class, only the index is cleared and the rest of NcConfig
                // keeps its previous values.
                ModifiedObject.NcConfig.NotificationIndex = -1;
                return;
            }

            // Works because CheckNCConfiguration has already made sure that SelectedIndex is not
            // negative on this path.
            ModifiedObject.NcConfig.NotificationIndex = currentNC[cb_nc.SelectedIndex].BacInstance;

            // Save the type of notification
            ModifiedObject.NcConfig.IsEvent = rb_event.Checked;

            // Save the event enable values
            ModifiedObject.NcConfig.EventEnabled = Convert.ToInt32(tb_eventEnable.Text);

            // Save timeDelay
            ModifiedObject.NcConfig.NotificationTimeDelay = (int) nb_timeDelay.Value;

            // Save Limits
            ModifiedObject.NcConfig.HighLimit = (float) nb_highLimit.Value;
            // Decimal values from the numeric boxes are narrowed to float to match the limit
            // fields.
            ModifiedObject.NcConfig.LowLimit = (float) nb_lowLimit.Value;
            ModifiedObject.NcConfig.HighLimitEnabled = !cb_highLimitEnabled.Checked;
            ModifiedObject.NcConfig.LowLimitEnabled = !cb_lowLimitEnabled.Checked;
            ModifiedObject.NcConfig.DeadBand = (float) nb_deadband.Value;

            // Save alarm values
            ModifiedObject.NcConfig.AlarmValueActive = rb_alarmValueActive.Checked;
            // The stored lists are only replaced when the text parses; otherwise the earlier
            // values stay.
            if (JalvirixBACnet.ParseAlarmValuesFromString(tb_alarmValueLUT.Text, out var alarmValues))
            {
                ModifiedObject.NcConfig.AlarmValues = alarmValues;
            }

            // Save fault values
            if (JalvirixBACnet.ParseAlarmValuesFromString(tb_faultValue.Text, out var faultValues))
            {
                ModifiedObject.NcConfig.FaultValues = faultValues;
            }

            // Save feedback vales
            ModifiedObject.NcConfig.FeedbackValue = (int) nb_multiFeedbackValue.Value;
        }

        /// <summary>
        /// Canceling changes.
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void cb_highLimitEnabled_CheckedChanged(object sender, EventArgs e)
        {
            nb_highLimit.Enabled = !cb_highLimitEnabled.Checked;
        }

        private void cb_lowLimitEnabled_CheckedChanged(object sender, EventArgs e)
        {
            nb_lowLimit.Enabled = !cb_lowLimitEnabled.Checked;
        }

        private void cb_emptyNC_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking re-enables the controls only when at least one class exists; otherwise it
            // shows a message and checks the box again, which re-enters this handler and disables
            // everything.
            if (cb_emptyNC.Checked)
            {
                cb_nc.Enabled = false;
                rb_alarm.Enabled = false;
                rb_event.Enabled = false;
                nb_timeDelay.Enabled = false;
                tb_eventEnable.Enabled = false;
                p_binary.Enabled = false;
                p_analog.Enabled = false;
                p_multistate.Enabled = false;
                p_multistateOutput.Enabled = false;
            }
            else
            {
                if (cb_nc.Items.Count > 0)
                {
                    cb_nc.Enabled = true;
                    // The first class is selected and then the text cleared; the index on the
                    // object is reset to -1 right away, so Save has to write a new one.
                    cb_nc.SelectedIndex = 0;
                    cb_nc.Text = "";
                    ModifiedObject.NcConfig.NotificationIndex = -1;

                    rb_alarm.Enabled = true;
                    rb_event.Enabled = true;
                    nb_timeDelay.Enabled = true;
                    tb_eventEnable.Enabled = true;
                    p_binary.Enabled = true;
                    p_analog.Enabled = true;
                    p_multistate.Enabled = true;
                    p_multistateOutput.Enabled = true;
                }
                else
                {
                    MetroMessageBox.Show(
                        this,
                        Properties.Resources.message_bac_ncEmpty,
                        "",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk
                    );
                    cb_emptyNC.Checked = true;
                }
            }
        }

        /// <summary>
        /// Show the context menu to set the enabled alarms.
        /// </summary>
        private void tb_eventEnable_Click(object sender, EventArgs e)
        {
            // The menu opens at the mouse position, since the text box itself is read-only.
            mc_eventEnable.Show(Cursor.Position);
        }

        /// <summary>
        /// Save the enabled states to the control.
        /// </summary>
        private void mc_eventEnable_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Clear previous text in textbox
            tb_eventEnable.Text = "";
            hasChanged = true;
            
            // The code treats the clicked item's Checked as its state before this click and
            // inverts that, while the other two items keep their current state.
            var clickedItem = (ToolStripMenuItem) e.ClickedItem;
            char[] enabledStates = new char[8];

            // Start with every state disabled
            for (int i = 0; i < 8; i++)
            {
                enabledStates[i] = '0';
            }

            if (tsmi_offNormal == clickedItem && !tsmi_offNormal.Checked)
            {
                // Bits are filled from the left of an eight-character string: offNormal alone
                // gives "10000000" = 128, fault alone 64, normal alone 32, and all three
                // "11100000" = 224.
                enabledStates[0] = '1';
            }
            else if (tsmi_offNormal !=  clickedItem && tsmi_offNormal.Checked)
            {
                enabledStates[0] = '1';
            }

            if (tsmi_fault == clickedItem && !tsmi_fault.Checked)
            {
                enabledStates[1] = '1';
            }
            else if (tsmi_fault != clickedItem && tsmi_fault.Checked)
            {
                enabledStates[1] = '1';
            }

            if (tsmi_normal == clickedItem && !tsmi_normal.Checked)
            {
                enabledStates[2] = '1';
            }
            else if (tsmi_normal != clickedItem && tsmi_normal.Checked)
            {
                enabledStates[2] = '1';
            }

            string complete = new string(enabledStates);
            var value = Convert.ToInt32(complete, 2);
            tb_eventEnable.Text = value.ToString();
        }

        /// <summary>
        /// Keeps the menu open after an item has been clicked.
        /// </summary>
        private void mc_eventEnable_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (hasChanged)
            {
                hasChanged = false;
                // Cancelling once keeps the menu open after an item click so several items can be
                // toggled; the flag is cleared so the next close, such as a click outside, goes
                // through.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Check the AlarmValue LUT is valid.
        /// </summary>
        private void tb_alarmValueLUT_Validating(object sender, CancelEventArgs e)
        {
            if (!JalvirixBACnet.ParseAlarmValuesFromString(tb_alarmValueLUT.Text, out var alarmValues))
            {
                MetroMessageBox.Show(
                    this,
                    Properties.Resources.message_numericValue,
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk
                );
                // Cancelling validation keeps the focus in the text box until its text parses as a
                // list of values.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Check the FaultValue list is valid.
        /// </summary>
        private void tb_faultValue_Validating(object sender, CancelEventArgs e)
        {
            if (!JalvirixBACnet.ParseAlarmValuesFromString(tb_faultValue.Text, out var alarmValues))
            {
                MetroMessageBox.Show(
                    this,
                    Properties.Resources.message_numericValue,
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk
                );
                // Same rule as for the alarm value list: focus stays here until the text parses.
                e.Cancel = true;
            }
        }
    }
}
