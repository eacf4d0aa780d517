/*
 * Fills and saves the DALI configuration panels of the external-device form from the in-memory
 * port list _portList, which is indexed by the port, ECG, input device and instance positions of
 * the nodes in tv_devices. The radio-button handlers work together: the event and both handlers
 * record which mode was unchecked in previousRadioButton, and the polling handler uses that value
 * to roll back a cancelled change. The local-management handler calls CheckEnabledEvents, asks the
 * user when it returns true, calls EnableAllEvents, forces event mode and saves the port through
 * ModifyPort. The Load methods copy one selected item into the controls, then switch to a
 * multi-selection layout when more than one node is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Common;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Properties;
using MetroFramework;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmExternalDali : Form
    {
        /// <summary>
        /// Method that saves the instance summary informaton
        /// </summary>
        /// <param name="portIndex"> Port Index</param>
        /// <returns>True if the information have changed</returns>
        private bool SaveInstanceSummaryInformation(int portIndex)
        {
            // Both mode counts for events and for polling: Both gives (true, true), Event gives
            // (true, false) and Polling gives (false, true).
            bool eventsEnabled = rb_instModeEvent.Checked || rb_instModeBoth.Checked;
            bool pollEnabled = rb_instModePolling.Checked || rb_instModeBoth.Checked;

            // The enabled states of the controls are updated before the change check, so they
            // follow the current mode even when the method returns false. In Polling mode the
            // bitfield option and the event time are both disabled.
            rb_eventBitfield.Enabled = !rb_instModePolling.Checked;
            nb_eventTime.Enabled = !rb_instModePolling.Checked && rb_eventBitfield.Checked;

            // Nothing is written and false is returned when the port already holds both flags, so
            // callers save only on a real change.
            if (_portList[portIndex].EnableInstEvents == eventsEnabled &&
                _portList[portIndex].EnableInstPoll == pollEnabled)
                return false;

            _portList[portIndex].EnableInstEvents = eventsEnabled;
            _portList[portIndex].EnableInstPoll = pollEnabled;
            return true;
        }

        /// <summary>
        /// Method that saves the instance local config information
        /// </summary>
        /// <param name="portIndex">Port Index</param>
        /// <returns>True if the information have changed</returns>
        private bool SaveInstanceLocalConfigInformation(int portIndex)
        {
            bool localManagementEnabled = rb_localManagement.Checked;
            bool areaConfigEnabled = rb_areaConfig.Checked;

            // Only the given port is compared, but on any difference the two flags are written to
            // every port in _portList. For example, if port 0 differs, ports 1 and 2 are
            // overwritten as well.
            if (_portList[portIndex].AreaConfigEnabled == areaConfigEnabled &&
                _portList[portIndex].LocalMngmntEnabled == localManagementEnabled)
                return false;

            //Set all ports with local configuration the same parameters
            _portList.ForEach(x => { x.AreaConfigEnabled = areaConfigEnabled; });
            // Both ForEach passes run over the same list, so after this line all ports hold
            // identical area and local-management flags.
            _portList.ForEach(x => { x.LocalMngmntEnabled = localManagementEnabled; });
            return true;
        }

        /// <summary>
        /// Event triggering the Instance Mode Event Change
        /// </summary>
        /// <param name="sender"> Sender Parameters </param> 
        /// <param name="e"> Event Parameters</param>
        private void rb_instModeEvent_CheckedChanged(object sender, EventArgs e)
        {
            // Only the unchecking transition is recorded. Event mode is stored as 0, which the
            // polling handler uses to restore it when the user cancels.
            if (((RadioButton)sender).Checked == false)
            {
                // previousRadioButton stays at this value until another mode is unchecked. It is
                // read only by the polling handler.
                previousRadioButton = 0;
            }
        }

        /// <summary>
        /// Event triggering the Instance Mode Both Change
        /// </summary>
        /// <param name="sender"> Sender Parameters </param> 
        /// <param name="e"> Event Parameters</param>
        private void rb_instModeBoth_CheckedChanged(object sender, EventArgs e)
        {
            // Both mode is stored as 1 when it loses its check.
            if (((RadioButton)sender).Checked == false)
            {
                previousRadioButton = 1;
            }
        }

        /// <summary>
        /// Event triggering the Instance Mode Poll Change
        /// </summary>
        /// <param name="sender"> Sender Parameters </param> 
        /// <param name="e"> Event Parameters</param>
        private void rb_instModePolling_CheckedChanged(object sender, EventArgs e)
        {
            // The handler acts only when polling becomes checked. It relies on previousRadioButton
            // already holding the mode that was unchecked just before.
            if (((RadioButton)sender).Checked)
            {
                // The selected node is expected to sit one level below a port node, so the
                // parent's index is the port index. The handler does not check SelectedNode or
                // Parent for null.
                int portIndex = tv_devices.SelectedNode.Parent.Index;

                // A warning is shown only if some push-button instance on this port sends
                // EVENT_BITFIELDS. Polling mode cannot keep that setting.
                if (_portList[portIndex].InputDeviceList.Any(x => x.Instances.Any(y => y.Type == DaliInstanceType.PUSH_BUTTONS && y.PushConfig.BmsSignal == DaliBmsSignalPush.EVENT_BITFIELDS)))
                {
                    // OK switches every push-button instance on the port to INPUT_VALUE. Cancel
                    // re-checks the previous mode, which in turn unchecks polling.
                    if (MetroMessageBox.Show(this, Resources.warning_pushButtonsEvents, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                        SetAllInstancesToInputValue(portIndex);
                    else
                        switch (previousRadioButton)
                        {
                            // Only values 0 and 1 are handled. Any other value leaves polling
                            // checked even though the user cancelled.
                            case 0:
                                rb_instModeEvent.Checked = true;
                                break;
                            case 1:
                                rb_instModeBoth.Checked = true;
                                break;
                        }
                }
            }
        }

        /// <summary>
        /// Event triggering the Local Management Option
        /// </summary>
        /// <param name="sender"> Sender Parameters </param> 
        /// <param name="e"> Event Parameters</param>
        private void rb_localManagement_CheckedChanged(object sender, EventArgs e)
        {
            // _loadingInputDevice suppresses the prompt and the port update while controls are
            // being filled from stored data.
            if (rb_localManagement.Checked && !_loadingInputDevice)
            {
                int portIndex = tv_devices.SelectedNode.Parent.Index;

                // The answer defaults to Yes, so when no instance has events enabled, local
                // management is applied without asking.
                bool _anyEvento = CheckEnabledEvents(portIndex);
                DialogResult _result = DialogResult.Yes;

                if (_anyEvento)
                {
                    _result = MetroMessageBox.Show(this, Resources.warning_localManagement, "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                }

                if (_result == DialogResult.Yes)
                {
                    // Runs CheckEvents(true) on every instance of the port before the mode buttons
                    // are changed.
                    EnableAllEvents(portIndex);

                    // Local management forces event-only mode. Checking rb_instModeEvent unchecks
                    // the current mode, which may update previousRadioButton.
                    rb_instModeEvent.Checked = true;
                    rb_instModeBoth.Enabled = false;
                    rb_instModePolling.Enabled = false;
                    // The apply-to-all controller button is enabled only if some instance is an
                    // absolute ID or a push button. When EnableRtFeatures is set, an occupancy or
                    // light instance also counts.
                    b_appControllerAll.Enabled = _portList[portIndex].InputDeviceList.Any(x => x.Instances.Any(y => y.Type == DaliInstanceType.ABSOLUTE_ID || y.Type == DaliInstanceType.PUSH_BUTTONS || (EnableRtFeatures && (y.Type == DaliInstanceType.OCCUPANCY || y.Type == DaliInstanceType.LIGHT))));
                    p_localConfig.Enabled = true;
                    // The area-configuration button follows the area option as it is currently
                    // set.
                    b_areaConfig.Enabled = rb_areaConfig.Checked;
                    lbl_warningCommissioning.Visible = CheckParametersCommissioning();

                    // The port flags are set directly instead of through
                    // SaveInstanceSummaryInformation, and the port is then pushed with ModifyPort.
                    _portList[portIndex].EnableInstEvents = true;
                    _portList[portIndex].EnableInstPoll = false;

                    ModifyPort(_portList[portIndex], new MyEventArgs(portIndex));
                }
                else
                {
                    // Declining falls back to BMS management. The rb_managedByBMS handler then
                    // disables the local-configuration controls again.
                    rb_managedByBMS.Checked = true;
                }
            }
        }

        /// <summary>
        /// Check whether any instance of the port has events enabled
        /// </summary>
        /// <param name="portIndex">Port Index</param>
        private bool CheckEnabledEvents(int portIndex)
        {
            // Stops at the first instance whose CheckEvents(false) returns true. A port with no
            // devices or no instances returns false.
            foreach (DaliInputDevice _inputDevice in _portList[portIndex].InputDeviceList)
            {
                foreach (DaliInstance _instance in _inputDevice.Instances)
                {
                    if (_instance.CheckEvents(false))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Enable the events of all the instances of the port
        /// </summary>
        /// <param name="portIndex">Port Index</param>
        private void EnableAllEvents(int portIndex)
        {
            // CheckEvents is called with true on every instance of every device on the port, and
            // its return value is discarded.
            foreach (DaliInputDevice _inputDevice in _portList[portIndex].InputDeviceList)
            {
                foreach (DaliInstance _instance in _inputDevice.Instances)
                {
                    _instance.CheckEvents(true);
                }
            }
        }

        /// <summary>
        /// Event triggering the Managed by BMS Option
        /// </summary>
        /// <param name="sender"> Sender Parameters </param> 
        /// <param name="e"> Event Parameters</param>
        private void rb_managedByBMS_CheckedChanged(object sender, EventArgs e)
        {
            // BMS management turns polling and Both back on and disables every local-configuration
            // control. Unchecking does nothing here, because the other option's handler sets its
            // own state.
            if (rb_managedByBMS.Checked)
            {
                rb_instModeBoth.Enabled = true;
                rb_instModePolling.Enabled = true;
                b_appControllerAll.Enabled = false;
                b_applicationController.Enabled = false;

                p_localConfig.Enabled = false;
                b_areaConfig.Enabled = false;
            }
        }

        /// <summary>
        /// Event triggering the Area Configuration Management Option
        /// </summary>
        /// <param name="sender"> Sender Parameters </param> 
        /// <param name="e"> Event Parameters</param>
        private void rb_areaConfig_CheckedChanged(object sender, EventArgs e)
        {
            // This handler only enables the area button. It is disabled again by the
            // group-configuration and BMS handlers.
            if (rb_areaConfig.Checked)
            {
                b_areaConfig.Enabled = true;
            }
        }

        /// <summary>
        /// Event triggering the Local Configuration Management Option
        /// </summary>
        /// <param name="sender"> Sender Parameters </param> 
        /// <param name="e"> Event Parameters</param>
        private void rb_groupConfig_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_groupConfig.Checked)
            {
                // The port index is taken from the selected node's parent, as in the other
                // handlers.
                int _iPort = tv_devices.SelectedNode.Parent.Index;

                b_areaConfig.Enabled = false;
                // Uses the same instance-type test as the local-management handler, so both paths
                // enable the apply-to-all button in the same cases.
                b_appControllerAll.Enabled = _portList[_iPort].InputDeviceList.Any(x => x.Instances.Any(y => y.Type == DaliInstanceType.ABSOLUTE_ID || y.Type == DaliInstanceType.PUSH_BUTTONS || (EnableRtFeatures && (y.Type == DaliInstanceType.OCCUPANCY || y.Type == DaliInstanceType.LIGHT))));
                b_applicationController.Enabled = true;
            }
        }

        /// <summary>
        /// Set all Push buttons instance to Input value
        /// </summary>
        /// <param name="portIndex"> Port Index</param> 
        private void SetAllInstancesToInputValue(int portIndex)
        {
            foreach (DaliInputDevice _inputDevice in _portList[portIndex].InputDeviceList)
            {
                foreach (DaliInstance _instance in _inputDevice.Instances)
                {
                    // Only push-button instances are changed. Other types keep their BMS signal.
                    if (_instance.Type == DaliInstanceType.PUSH_BUTTONS)
                    {
                        _instance.PushConfig.BmsSignal = DaliBmsSignalPush.INPUT_VALUE;
                    }
                }
            }
        }

        /// <summary>
        /// Load all the ECG device parameters on config screen
        /// </summary>
        /// <param name="selectedNode"> Selected Node</param>
        /// <param name="selectedNodes"> List of selected nodes</param>
        /// <param name="portIndex">Port Index</param>
        private void LoadECGInformation(TreeNode selectedNode, List<TreeNode> selectedNodes, int portIndex)
        {
            // SetHiddenPanels(p_device) runs before any field is filled, so the ECG panel becomes
            // the visible one.
            b_ecgDelete.Enabled = true;
            SetHiddenPanels(p_device); //Hide panels wich are not required
            // The node index is used directly as the index into EcgList, so the tree order must
            // match the list order.
            int id = selectedNode.Index;

            // The ECG type and the colour type can be edited only while the short address is -1.
            cb_ecgType.Enabled = _portList[portIndex].EcgList[id].ShortAddress == -1;
            p_colorType.Enabled = _portList[portIndex].EcgList[id].ShortAddress == -1;

            tb_ecgName.Text = _portList[portIndex].EcgList[id].Description;
            cb_ecgType.SelectedIndex = JalvirixDali.GetIndexFromEcgType(_portList[portIndex].EcgList[id].Type, EnableRtFeatures);
            cb_colorType.SelectedIndex = (int)_portList[portIndex].EcgList[id].ColourType;
            l_shrtAddress.Text = JalvirixDali.GetStringFromShortAddress(_portList[portIndex].EcgList[id].ShortAddress);
            SetAdditionalTypesText(portIndex, id);


            // MinLevel is raised to PhysicalMin in the model itself before display. For example,
            // MinLevel 0.5 with PhysicalMin 1.0 is stored and shown as 1.0.
            if (_portList[portIndex].EcgList[id].MinLevel < _portList[portIndex].EcgList[id].PhysicalMin)
                _portList[portIndex].EcgList[id].MinLevel = _portList[portIndex].EcgList[id].PhysicalMin;

            // Minimum is set before Value, because a NumericUpDown throws when Value falls below
            // its Minimum.
            nb_ecgMinLevel.Minimum = (decimal)_portList[portIndex].EcgList[id].PhysicalMin;
            nb_ecgMinLevel.Value = (decimal)_portList[portIndex].EcgList[id].MinLevel;
            tb_ecgPhysMinLvl.Text = _portList[portIndex].EcgList[id].PhysicalMin.ToString("N2");
            nb_ecgMaxLevel.Value = (decimal)_portList[portIndex].EcgList[id].MaxLevel;
            if (_portList[portIndex].EcgList[id].PowerDisabled) cb_pwrOnDisabled.Checked = true;
            else cb_pwrOnDisabled.Checked = false;
            nb_ecgPowerLevel.Value = (decimal)_portList[portIndex].EcgList[id].PowerLevel;
            if (_portList[portIndex].EcgList[id].FailDisabled) cb_failLvlDisabled.Checked = true;
            else cb_failLvlDisabled.Checked = false;
            nb_ecgSysFail.Value = (decimal)_portList[portIndex].EcgList[id].FailLevel;
            // The fade-rate, fade-time and dimming-curve enums are used directly as combo-box
            // indexes, so item order must match the enum values.
            cb_ecgFadeRate.SelectedIndex = (int)_portList[portIndex].EcgList[id].FadeRate;
            cb_ecgFadeTime.SelectedIndex = (int)_portList[portIndex].EcgList[id].FadeTime;
            cb_ecgDimmingCurve.SelectedIndex = (int)_portList[portIndex].EcgList[id].DimmingCurve;
            cb_ecgFastFadeTRange.SelectedIndex = _portList[portIndex].EcgList[id].FastFadeTime;
            tb_ecgMinFastFadeTime.Text = _portList[portIndex].EcgList[id].MinFastFadeTime.ToString();
            nb_ecgBurnTime.Value = _portList[portIndex].EcgList[id].BurnInTime;
            if (_portList[portIndex].EcgList[id].AutoBurnIn) rb_autoBurnInON.Checked = true;
            else rb_autoBurnInOFF.Checked = true;
            nb_ecgProlongTime.Value = _portList[portIndex].EcgList[id].ProlongMinutes;
            nb_ecgDurationTest.Value = _portList[portIndex].EcgList[id].WeeksDurationTest;
            nb_ecgFunctionTest.Value = _portList[portIndex].EcgList[id].DaysFunctionTest;
            nb_ecgTestExecutionTout.Value = _portList[portIndex].EcgList[id].ToutExecutionTest;
            if (_portList[portIndex].EcgList[id].TestAvailable) rb_ecgAutoTestEnabled.Checked = true;
            else rb_ecgAutoTestDisabled.Checked = true;
            if (_portList[portIndex].EcgList[id].EmgLevelAvailable) rb_emgLevelYes.Checked = true;
            else rb_emgLevelNo.Checked = true;
            // EmgLevel is clamped into [MinEmgLevel, MaxEmgLevel] and written back. For example,
            // 0.2 with a range of 1.0 to 50.0 becomes 1.0.
            if (_portList[portIndex].EcgList[id].EmgLevel < _portList[portIndex].EcgList[id].MinEmgLevel) _portList[portIndex].EcgList[id].EmgLevel = _portList[portIndex].EcgList[id].MinEmgLevel;
            else if (_portList[portIndex].EcgList[id].EmgLevel > _portList[portIndex].EcgList[id].MaxEmgLevel) _portList[portIndex].EcgList[id].EmgLevel = _portList[portIndex].EcgList[id].MaxEmgLevel;
            // The range is set before Value, so the clamped level always fits.
            nb_ecgEmergLevel.Minimum = (decimal)_portList[portIndex].EcgList[id].MinEmgLevel;
            nb_ecgEmergLevel.Maximum = (decimal)_portList[portIndex].EcgList[id].MaxEmgLevel;
            nb_ecgEmergLevel.Value = (decimal)_portList[portIndex].EcgList[id].EmgLevel;
            tb_ecgMinEmgLvl.Text = _portList[portIndex].EcgList[id].MinEmgLevel.ToString("N2");
            tb_ecgMaxEmgLvl.Text = _portList[portIndex].EcgList[id].MaxEmgLevel.ToString("N2");
            // For an RGBW colour ECG, the white channel is appended as two uppercase hex digits.
            // For example, white 10 adds "0A" and white 255 adds "FF".
            if (_portList[portIndex].EcgList[id].Type == DaliTypeEcg.COLOUR && _portList[portIndex].EcgList[id].ColourType == DaliTypeColor.RGBW)
            {
                tb_colourPowerOn.Text = "#" + _portList[portIndex].EcgList[id].PowerOnColour + _portList[portIndex].EcgList[id].PowerOnColourWhite.ToString("X2");
            }
            else
            {
                tb_colourPowerOn.Text = "#" + _portList[portIndex].EcgList[id].PowerOnColour;
            }
            // The background colour is built from the base colour string alone, with the RGBW
            // flag. The white byte is not passed in.
            tb_colourPowerOn.BackColor = JalvirixDali.GetIntColor(_portList[portIndex].EcgList[id].PowerOnColour, (_portList[portIndex].EcgList[id].ColourType == DaliTypeColor.RGBW));
            if (_portList[portIndex].EcgList[id].Type == DaliTypeEcg.COLOUR && _portList[portIndex].EcgList[id].ColourType == DaliTypeColor.RGBW)
            {
                tb_systemFailColour.Text = "#" + _portList[portIndex].EcgList[id].SystemFailColour + _portList[portIndex].EcgList[id].SystemFailColourWhite.ToString("X2");
            }
            else
            {
                tb_systemFailColour.Text = "#" + _portList[portIndex].EcgList[id].SystemFailColour;
            }
            tb_systemFailColour.BackColor = JalvirixDali.GetIntColor(_portList[portIndex].EcgList[id].SystemFailColour, (_portList[portIndex].EcgList[id].ColourType == DaliTypeColor.RGBW));
            rb_powerOnLastValueColour.Checked = _portList[portIndex].EcgList[id].ColourBehaviourKeepLastValue;
            rb_powerOnColour.Checked = _portList[portIndex].EcgList[id].ColourBehaviourPowerOnColour;
            rb_transactionsActiveColour.Checked = _portList[portIndex].EcgList[id].ColourTransactionsActive;
            rb_transactionsInactiveColour.Checked = !_portList[portIndex].EcgList[id].ColourTransactionsActive;
            nb_powerOnColour.Value = _portList[portIndex].EcgList[id].PowerOnColourInt;
            nb_systemFailColour.Value = _portList[portIndex].EcgList[id].SystemFailColourInt;
            nb_MinColourRange.Value = _portList[portIndex].EcgList[id].MinColourRangeInt;
            nb_maxColourRange.Value = _portList[portIndex].EcgList[id].MaxColourRangeInt;

            // With several nodes selected, the controls keep the clicked ECG's values, but the
            // name and address show "-". The per-ECG buttons are disabled, and the shared values
            // are then set from all selected ECGs.
            if (selectedNodes.Count > 1)
            {
                // This overrides the enable state set earlier from the single ECG's short address.
                cb_ecgType.Enabled = FindEcgCommissioned(selectedNodes, portIndex);
                tb_ecgName.Enabled = false;
                p_colorType.Enabled = false;

                tb_ecgName.Text = "-";
                l_shrtAddress.Text = "-";
                b_ecgGroups.Enabled = false;
                b_ecgScenes.Enabled = false;
                b_ecgClone.Enabled = false;

                // Every selected node is assumed to be an ECG on the same port, since each node
                // index is looked up in this port's EcgList.
                List<DaliEcg> _selectedEcgList = new List<DaliEcg>();

                foreach (TreeNode _node in selectedNodes)
                {
                    _selectedEcgList.Add(_portList[portIndex].EcgList[_node.Index]);
                }

                EnablePanelsForECGType(_selectedEcgList);
                SetCommonECGValues(_selectedEcgList);
            }
            else
            {
                // The type-change handler is called directly with an empty sender, so the panels
                // shown match the loaded ECG type.
                cb_ecgType_SelectedIndexChanged("", new EventArgs());
                tb_ecgName.Enabled = true;
                b_ecgGroups.Enabled = true;
                b_ecgScenes.Enabled = true;
                b_ecgClone.Enabled = true;
            }

            if (EnableRtFeatures)
            {
                // This runs after the type handler, so additional device types can reveal extra
                // panels on top of those for the main type.
                CheckAdditionalTypes(portIndex, id);
            }
        }

        /// <summary>
        /// Set the supported additional types
        /// </summary> 
        /// <param name="portIndex">Port Id</param> 
        /// <param name="id">ECG id</param> 
        private void SetAdditionalTypesText(int portIndex, int id)
        {
            // A null or empty dictionary clears the label. A dictionary whose entries are all
            // false also gives an empty string from the join.
            if (_portList[portIndex].EcgList[id].AdditionalTypes != null && _portList[portIndex].EcgList[id].AdditionalTypes.Count > 0)
            {
                List<string> supportedTypesString = new List<string>();
                // Each key is converted to an ECG type and then to its display name. Only entries
                // with a true value are listed, joined by ", ".
                foreach (KeyValuePair<int, bool> _type in _portList[portIndex].EcgList[id].AdditionalTypes)
                {
                    if (_type.Value)
                    {
                        supportedTypesString.Add(JalvirixDali.GetDTStringFromECGType(JalvirixDali.GetEcgTypeValueFromNumberReceived(_type.Key)));
                    }
                }
                l_additionalTypesSupported.Text = string.Join(", ", supportedTypesString);
            }
            else
            {
                l_additionalTypesSupported.Text = "";
            }
        }

        /// <summary>
        /// Check the supported additional types
        /// </summary> 
        /// <param name="portId">Port Id</param> 
        /// <param name="_id">ECG id</param> 
        private void CheckAdditionalTypes(int portId, int _id)
        {
            // A null AdditionalTypes list shows no extra panels, as in SetAdditionalTypesText.
            if (_portList[portId].EcgList[_id].AdditionalTypes == null)
                return;
            // Panels are only made visible here and are never hidden, so they stack on whatever
            // the main type already showed.
            foreach (KeyValuePair<int, bool> type in _portList[portId].EcgList[_id].AdditionalTypes)
            {
                if (type.Value)
                {
                    // The keys are device type numbers, so they are turned back into types.
                    switch(JalvirixDali.GetEcgTypeValueFromNumberReceived(type.Key))
                    {
                        case DaliTypeEcg.EMERGENCY:
                            p_emergLights.Visible = true;
                            break;
                        case DaliTypeEcg.LED:
                            p_ledModules.Visible = true;
                            break;
                        case DaliTypeEcg.COLOUR:
                            p_ecgColour.Visible = true;
                            // The colour type is read from the combo box, which LoadECGInformation
                            // has already filled, rather than from the ECG object.
                            DaliTypeColor _colorType = (DaliTypeColor)cb_colorType.SelectedIndex;
                            p_colorType.Visible = true;
                            // Colour types other than tuneable white, RGB and RGBW leave both
                            // sub-panels unchanged.
                            switch (_colorType)
                            {
                                case DaliTypeColor.TUNEABLE_WHITE:
                                    p_colourRGB.Visible = false;
                                    p_colorTemp.Visible = true;
                                    break;
                                case DaliTypeColor.RGB:
                                case DaliTypeColor.RGBW:
                                    p_colourRGB.Visible = true;
                                    p_colorTemp.Visible = false;
                                    break;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Load all the input device parameters on config screen
        /// </summary>
        /// <param name="selectedNode"> Selected Node</param>
        /// <param name="selectedNodes"> List of selected nodes</param>
        /// <param name="portIndex">Port Index</param>
        private void LoadInputDeviceParameters(TreeNode selectedNode, List<TreeNode> selectedNodes, int portIndex)
        {
            // The delete button shared with the ECG view is enabled here as well.
            b_ecgDelete.Enabled = true;
            SetHiddenPanels(p_inputDevice); //Hide panels wich are not required
            int id = selectedNode.Index;

            // The node index is used directly as the index into InputDeviceList.
            tb_inputDeviceDescription.Text = _portList[portIndex].InputDeviceList[id].Description;
            l_inputDeviceSA.Text = JalvirixDali.GetStringFromShortAddress(_portList[portIndex].InputDeviceList[id].ShortAddress);

            // With several devices selected, the name and address show "-". Clone, copy and
            // add-instance are disabled because they act on a single device.
            if (selectedNodes.Count > 1)
            {
                tb_inputDeviceDescription.Text = "-";
                l_inputDeviceSA.Text = "-";
                b_inputDeviceClone.Enabled = false;
                b_inputDeviceCopy.Enabled = false;
                b_addInstance.Enabled = false;
            }
            else
            {
                b_inputDeviceClone.Enabled = true;
                b_inputDeviceCopy.Enabled = true;
                b_addInstance.Enabled = true;
            }
        }

        /// <summary>
        /// Load all the instance parameters on config screen
        /// </summary>
        /// <param name="selectedNode"> Selected Node</param>
        /// <param name="selectedNodes"> List of selected nodes</param>
        /// <param name="portIndex">Port Index</param>
        private void LoadInstanceParameters(TreeNode selectedNode, List<TreeNode> selectedNodes, int portIndex, int inputDeviceIndex)
        {
            // This uses its own delete button rather than the ECG one.
            b_instanceDelete.Enabled = true;
            SetHiddenPanels(p_instance); //Hide panels wich are not required
            int id = selectedNode.Index;
            // The caller supplies the input device index, and the node index selects the instance
            // within that device.
            DaliInstance _instance = _portList[portIndex].InputDeviceList[inputDeviceIndex].Instances[id];

            tb_instanceName.Text = _instance.Description;
            // SkipEvents is raised only while the type index is assigned. The type handler is
            // called explicitly later, in the single-selection branch.
            SkipEvents = true;
            cb_instanceType.SelectedIndex = GetInstanceTypeSelectedIndex(_instance.Type);
            SkipEvents = false;
            l_instanceNumber.Text = JalvirixDali.GetStringFromShortAddress(_instance.InstanceNumber);
            rb_instActiveYes.Checked = _instance.InstanceActive;
            // AutoCheckNode is set only while the No option is written, so it covers the check
            // change that this assignment causes.
            AutoCheckNode = true;
            rb_instActiveNo.Checked = !_instance.InstanceActive;
            AutoCheckNode = false;
            l_instanceResolution.Text = JalvirixDali.GetStringFromResolution(_instance.Resolution);

            // Each Yes/No pair is set from one boolean, so exactly one option of each pair ends up
            // checked.
            rb_inputValue.Checked = _instance.PushConfig.BmsSignal == DaliBmsSignalPush.INPUT_VALUE;
            rb_eventBitfield.Checked = _instance.PushConfig.BmsSignal == DaliBmsSignalPush.EVENT_BITFIELDS;

            rb_percentage.Checked = _instance.AbsolutConfig.BmsSignal == DaliBmsSignalAbs.PERCENTAGE;
            rb_absValue.Checked = _instance.AbsolutConfig.BmsSignal == DaliBmsSignalAbs.ABSOLUTE_VALUE;

            nb_eventTime.Value = (decimal)_instance.PushConfig.BmsBitEventTime;

            rb_instOccEvOccupiedYes.Checked = _instance.OccConfig.OccEvEnabled;
            rb_instOccEvOccupiedNo.Checked = !_instance.OccConfig.OccEvEnabled;
            rb_instOccEvVacantYes.Checked = _instance.OccConfig.VacantEvEnabled;
            rb_instOccEvVacantNo.Checked = !_instance.OccConfig.VacantEvEnabled;
            rb_instOccEvRepeatYes.Checked = _instance.OccConfig.RepeatEvEnabled;
            rb_instOccEvRepeatNo.Checked = !_instance.OccConfig.RepeatEvEnabled;
            rb_instOccEvMovYes.Checked = _instance.OccConfig.MovementEvEnabled;
            rb_instOccEvMovNo.Checked = !_instance.OccConfig.MovementEvEnabled;
            rb_instOccEvNoMovYes.Checked = _instance.OccConfig.NoMovementEvEnabled;
            rb_instOccEvNoMovNo.Checked = !_instance.OccConfig.NoMovementEvEnabled;

            // A disabled hold time keeps its stored value but greys out the spinner. The Dis
            // checkbox shows the inverse of the enabled flag.
            nb_instOccHoldtime.Value = (decimal)_instance.OccConfig.HoldTime;
            nb_instOccHoldtime.Enabled = _instance.OccConfig.HoldTimeEnabled;
            cb_instOccHoldtimeDis.Checked = !_instance.OccConfig.HoldTimeEnabled;
            nb_instOccReporttime.Value = (decimal)_instance.OccConfig.ReportTime;
            nb_instOccReporttime.Enabled = _instance.OccConfig.ReportTimeEnabled;
            cb_instOccReporttimeDis.Checked = !_instance.OccConfig.ReportTimeEnabled;
            nb_transitionTime.Value = (decimal)_instance.OccConfig.TransitionTime;
            nb_instOccDeadtime.Value = (decimal)_instance.OccConfig.DeadTime;

            rb_instLightEvIllumYes.Checked = _instance.LightConfig.IlumEvEnabled;
            rb_instLightEvIllumNo.Checked = !_instance.LightConfig.IlumEvEnabled;
            nb_instLightReporttime.Value = (decimal)_instance.LightConfig.ReportTime;
            nb_instLightReporttime.Enabled = _instance.LightConfig.ReportTimeEnabled;
            cb_instLightReporttimeDis.Checked = !_instance.LightConfig.ReportTimeEnabled;
            nb_instLightDeadtime.Value = (decimal)_instance.LightConfig.DeadTime;
            nb_instLightHysMin.Value = (decimal)_instance.LightConfig.HysteresisMin;
            nb_instLightHys.Value = (decimal)_instance.LightConfig.Hysteresis;

            rb_instAbsEvPosYes.Checked = _instance.AbsolutConfig.PositionEvEnabled;
            rb_instAbsEvPosNo.Checked = !_instance.AbsolutConfig.PositionEvEnabled;
            nb_instAbsDeadTime.Value = (decimal)_instance.AbsolutConfig.DeadTime;
            nb_instAbsReportTime.Value = _instance.AbsolutConfig.ReportTime;
            nb_instAbsReportTime.Enabled = _instance.AbsolutConfig.ReportTimeEnabled;
            cb_instAbsReportTimeDis.Checked = !_instance.AbsolutConfig.ReportTimeEnabled;

            rb_instPushEvButRelYes.Checked = _instance.PushConfig.ButtonReleaseEvEnabled;
            rb_instPushEvButRelNo.Checked = !_instance.PushConfig.ButtonReleaseEvEnabled;
            rb_instPushEvButPressYes.Checked = _instance.PushConfig.ButtonPressedEvEnabled;
            rb_instPushEvButPressNo.Checked = !_instance.PushConfig.ButtonPressedEvEnabled;
            rb_instPushEvShortPressYes.Checked = _instance.PushConfig.ShortPressEvEnabled;
            rb_instPushEvShortPressNo.Checked = !_instance.PushConfig.ShortPressEvEnabled;
            rb_instPushEvDblPressYes.Checked = _instance.PushConfig.DoublePressEvEnabled;
            rb_instPushEvDblPressNo.Checked = !_instance.PushConfig.DoublePressEvEnabled;
            rb_instPushEvLngPressStartYes.Checked = _instance.PushConfig.LongPressStartEvEnabled;
            rb_instPushEvLngPressStartNo.Checked = !_instance.PushConfig.LongPressStartEvEnabled;
            rb_instPushEvLngPressRptYes.Checked = _instance.PushConfig.LongPressRptEvEnabled;
            rb_instPushEvLngPressRptNo.Checked = !_instance.PushConfig.LongPressRptEvEnabled;
            rb_instPushEvPressStopYes.Checked = _instance.PushConfig.LongPressStopEvEnabled;
            rb_instPushEvPressStopNo.Checked = !_instance.PushConfig.LongPressStopEvEnabled;
            rb_instPushEvStuckYes.Checked = _instance.PushConfig.ButtonStuckEvEnabled;
            rb_instPushEvStuckNo.Checked = !_instance.PushConfig.ButtonStuckEvEnabled;

            // ShortTime is raised to ShortTimeMin in the model before Minimum and Value are set,
            // so the spinner never receives a value below its Minimum.
            if (_instance.PushConfig.ShortTime < _instance.PushConfig.ShortTimeMin) _instance.PushConfig.ShortTime = _instance.PushConfig.ShortTimeMin;

            nb_shortTime.Minimum = (decimal)_instance.PushConfig.ShortTimeMin;
            nb_shortTime.Value = (decimal)_instance.PushConfig.ShortTime;
            lb_shortTimeMin.Text = JalvirixDali.GetStringFromTimeMin(_instance.PushConfig.ShortTimeMin);

            // DoubleTime is clamped to DoubleTimeMin in the same way and in the same order.
            if (_instance.PushConfig.DoubleTime < _instance.PushConfig.DoubleTimeMin) _instance.PushConfig.DoubleTime = _instance.PushConfig.DoubleTimeMin;

            nb_doubleTime.Minimum = (decimal)_instance.PushConfig.DoubleTimeMin;
            nb_doubleTime.Value = (decimal)_instance.PushConfig.DoubleTime;
            lb_doubleTimeMin.Text = JalvirixDali.GetStringFromTimeMin(_instance.PushConfig.DoubleTimeMin);

            nb_repeatTime.Value = (decimal)_instance.PushConfig.RepeatTime;
            nb_stuckTime.Value = (decimal)_instance.PushConfig.StuckTime;

            // With several instances selected, per-instance actions and the name field are
            // disabled. The type stays editable only if FindInstancesCommissioned returns true.
            if (selectedNodes.Count > 1)
            {
                cb_instanceType.Enabled = FindInstancesCommissioned(selectedNodes, portIndex);
                b_instanceClone.Enabled = false;
                b_instanceCopy.Enabled = false;
                b_instLightCalibration.Enabled = false;
                b_applicationController.Enabled = false;
                tb_instanceName.Enabled = false;

                List<DaliInstance> _selectedInstanceList = new List<DaliInstance>();

                foreach (TreeNode _node in selectedNodes)
                {
                    // Each node's parent gives its own input device, so the selection can span
                    // devices on the same port.
                    int _iInputDevice = _node.Parent.Index;
                    _selectedInstanceList.Add(_portList[portIndex].InputDeviceList[_iInputDevice].Instances[_node.Index]);
                }

                EnablePanelsForInstanceType(_selectedInstanceList);
                SetCommonInstanceValues(_selectedInstanceList);
            }
            else
            {
                // The type handler is called directly so the panels match this instance's type.
                cb_instanceType_SelectedIndexChanged("", new EventArgs());
                cb_instanceType.Enabled = true;
                b_instanceClone.Enabled = true;
                b_instanceCopy.Enabled = true;
                // Since && binds tighter than ||, this reads as (push button or absolute ID, with
                // area and local both on) or (local on, area off). Local management without area
                // config enables the button for any type, and with local management off it stays
                // disabled.
                b_applicationController.Enabled = (_instance.Type == DaliInstanceType.PUSH_BUTTONS || _instance.Type == DaliInstanceType.ABSOLUTE_ID) && (_portList[portIndex].AreaConfigEnabled && _portList[portIndex].LocalMngmntEnabled) || (_portList[portIndex].LocalMngmntEnabled && !_portList[portIndex].AreaConfigEnabled);
                tb_instanceName.Enabled = true;
            }
        }

        /// <summary>
        /// Find Instance commissioned
        /// </summary>
        /// <param name="selectedNodes"> Count of selected items</param>
        /// <param name="portIndex">Port Index</param>
        private bool FindInstancesCommissioned(List<TreeNode> selectedNodes, int portIndex)
        {
            // Returns false at the first instance whose InstanceNumber is not -1. It returns true
            // only if every selected instance is at -1, including when the list is empty.
            foreach (TreeNode _node in selectedNodes)
            {
                // The parent of each node gives its input device index, matching the lookup in
                // LoadInstanceParameters.
                int _inputDeviceID = _node.Parent.Index;
                if (_portList[portIndex].InputDeviceList[_inputDeviceID].Instances[_node.Index].InstanceNumber != -1)
                    return false;
            }
            return true;
        }
    }
}
