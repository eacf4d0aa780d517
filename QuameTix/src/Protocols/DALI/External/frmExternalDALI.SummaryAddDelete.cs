/*
 * Handles the device tree of an external DALI port editor: it fills the summary panels for a port,
 * its ECG group or its input-device group, and handles the add and delete buttons for ECGs, input
 * devices and instances. Port data lives in `_portList`, and the tree mirrors it as port, then
 * group (index 0 ECGs, index 1 input devices), then device, then instance, so list positions and
 * tree node indices are used interchangeably. Each add or delete changes the list and the tree in
 * the same order and then raises a Create or Remove event. Editing handlers save control values
 * through `SaveECGInformation` and raise Modify events only when that call reports a change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Properties;
using QuameTix.Protocols.DALI.Inputs;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmExternalDali : Form
    {
        /// <summary>
        /// Returns true only when every selected ECG has `ShortAddress` -1, that is, when none has
        /// an address yet; it returns false at the first addressed one, and true for an empty
        /// selection. The node index is used directly as the position in the port's `EcgList`.
        /// </summary>
        private bool FindEcgCommissioned(List<TreeNode> selectedNodes, int portIndex)
        {
            foreach (var n in selectedNodes)
            {
                if (_portList[portIndex].EcgList[n.Index].ShortAddress != -1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Maps an instance type to its combo-box position and is the inverse of
        /// `GetInstanceTypeFromIndex`. With `Enable301_302` the list has five entries: push
        /// buttons, absolute ID, occupancy, light, unknown. Without it the list has three:
        /// occupancy, light, unknown. For example, OCCUPANCY gives 2 when the flag is on and 0 when
        /// it is off. PUSH_BUTTONS with the flag off falls to default and gets 2, the unknown slot.
        /// </summary>
        private int GetInstanceTypeSelectedIndex(DaliInstanceType type)
        {
            if (Enable301_302)
            {
                switch (type)
                {
                    case DaliInstanceType.PUSH_BUTTONS:
                        return 0;
                    case DaliInstanceType.ABSOLUTE_ID:
                        return 1;
                    case DaliInstanceType.OCCUPANCY:
                        return 2;
                    case DaliInstanceType.LIGHT:
                        return 3;
                    case DaliInstanceType.UNKNOWN:
                    default:
                        return 4;
                }
            }
            else
            {
                switch (type)
                {
                    case DaliInstanceType.OCCUPANCY:
                        return 0;
                    case DaliInstanceType.LIGHT:
                        return 1;
                    case DaliInstanceType.UNKNOWN:
                    default:
                        return 2;
                }
            }
        }

        /// <summary>
        /// Reverse of the mapping above, and it must stay in step with it when items are added. Any
        /// index past the last entry, including -1 for no selection, yields UNKNOWN rather than
        /// throwing.
        /// </summary>
        private DaliInstanceType GetInstanceTypeFromIndex(int index)
        {
            if (Enable301_302)
            {
                switch (index)
                {
                    case 0:
                        return DaliInstanceType.PUSH_BUTTONS;
                    case 1:
                        return DaliInstanceType.ABSOLUTE_ID;
                    case 2:
                        return  DaliInstanceType.OCCUPANCY;
                    case 3:
                        return DaliInstanceType.LIGHT;
                    case 4:
                    default:
                        return DaliInstanceType.UNKNOWN;
                }
            }
            else
            {
                switch (index)
                {
                    case 0:
                        return DaliInstanceType.OCCUPANCY;
                    case 1:
                        return DaliInstanceType.LIGHT;
                    case 2:
                    default:
                        return DaliInstanceType.UNKNOWN;
                }
            }
        }

        /// <summary>
        /// The enum value is used directly as the combo index, so the combo items must be in enum
        /// order. Assigning `nb_failsafeLevel.Value` throws if the level lies outside the control's
        /// Minimum and Maximum.
        /// </summary>
        private void LoadECGSummary(int portIndex)
        {
            cb_updateOnInit.Checked = _portList[portIndex].UpdateOnInit;
            cb_failSignalMode.SelectedIndex = (int) _portList[portIndex].FailSignalMode;
            cb_enableFailsafe.Checked = _portList[portIndex].EnabledFailsafe;
            nb_failsafeLevel.Value = (decimal)_portList[portIndex].FailSafeLevel;
            SetHiddenPanels(p_ecgSummary);
        }

        /// <summary>
        /// `_loadingInputDevice` is raised while the radio buttons are set programmatically. The
        /// finally block lowers it even if an exception is logged part way through.
        /// </summary>
        private void LoadInputDeviceSummary(int portIndex)
        {
            try
            {
    
                SetHiddenPanels(p_inputDeviceSummary);
                _loadingInputDevice = true;
                
                // Both flags set selects the combined mode. Otherwise each radio takes its own
                // flag, so if neither flag is set, neither is checked here.
                if (_portList[portIndex].EnableInstEvents && _portList[portIndex].EnableInstPoll)
                {
                    rb_instModeBoth.Checked = true;
                }
                else
                {
                    rb_instModeEvent.Checked = _portList[portIndex].EnableInstEvents;
                    rb_instModePolling.Checked = _portList[portIndex].EnableInstPoll;
                }

                rb_localManagement.Checked = _portList[portIndex].LocalMngmntEnabled;
                rb_managedByBMS.Checked = !_portList[portIndex].LocalMngmntEnabled;

                rb_areaConfig.Checked = _portList[portIndex].AreaConfigEnabled;
                rb_groupConfig.Checked = !_portList[portIndex].AreaConfigEnabled;
                // Under local management the polling-related modes are greyed out. Nothing here
                // re-enables them, so switching back must be handled elsewhere.
                if (rb_localManagement.Checked)
                {
                    // Instance mode used by device
                    rb_instModeBoth.Enabled = false;
                    rb_instModePolling.Enabled = false;
                }

                // "Apply to all" is enabled only for locally managed ports that have at least one
                // instance of a type it supports. Absolute ID and push-button instances always
                // count; occupancy and light count only when `EnableRtFeatures` is set.
                b_appControllerAll.Enabled =
                    _portList[portIndex].InputDeviceList.Any(x =>
                        x.Instances.Any(y => y.Type == DaliInstanceType.ABSOLUTE_ID ||
                                             y.Type == DaliInstanceType.PUSH_BUTTONS || 
                                             (EnableRtFeatures && (y.Type == DaliInstanceType.OCCUPANCY || y.Type == DaliInstanceType.LIGHT)))) &&
                    _portList[portIndex].LocalMngmntEnabled;

                _loadingInputDevice = false;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
            finally
            {
                _loadingInputDevice = false;
            }
        }

        /// <summary>
        /// Compares every ECG against the first one and blanks each control whose value differs in
        /// any of them. Controls whose values agree are left as they are. Once a field is blanked
        /// it stays blank for later ECGs. Example: MinLevel values 10, 10, 20 blank
        /// `nb_ecgMinLevel` at i = 2. With zero or one ECG the loop does nothing.
        /// </summary>
        private void SetCommonECGValues(List<DaliEcg> ecgs)
        {
            for (int i = 1; i < ecgs.Count; i++)
            {
                if (ecgs[i].PhysicalMin != ecgs[0].PhysicalMin) tb_ecgPhysMinLvl.Text = "";
                if (ecgs[i].MinLevel != ecgs[0].MinLevel) nb_ecgMinLevel.Text = "";
                if (ecgs[i].MaxLevel != ecgs[0].MaxLevel) nb_ecgMaxLevel.Text = "";
                if (ecgs[i].PowerLevel != ecgs[0].PowerLevel) nb_ecgPowerLevel.Text = "";
                if (ecgs[i].FailLevel != ecgs[0].FailLevel) nb_ecgSysFail.Text = "";
                if (ecgs[i].FadeTime != ecgs[0].FadeTime) cb_ecgFadeTime.SelectedItem = null;
                if (ecgs[i].FadeRate != ecgs[0].FadeRate) cb_ecgFadeRate.SelectedItem = null;
                if (ecgs[i].ProlongMinutes != ecgs[0].ProlongMinutes) nb_ecgProlongTime.Text = "";
                if (ecgs[i].ToutExecutionTest != ecgs[0].ToutExecutionTest) nb_ecgTestExecutionTout.Text = "";
                // For the two yes/no groups only the "yes" radio is unchecked, so a mixed
                // selection shows as "not enabled" rather than as blank.
                if (ecgs[i].TestAvailable != ecgs[0].TestAvailable) rb_ecgAutoTestEnabled.Checked = false;
                if (ecgs[i].WeeksDurationTest != ecgs[0].WeeksDurationTest) nb_ecgDurationTest.Text = "";
                if (ecgs[i].DaysFunctionTest != ecgs[0].DaysFunctionTest) nb_ecgFunctionTest.Text = "";
                if (ecgs[i].EmgLevelAvailable != ecgs[0].EmgLevelAvailable) rb_emgLevelYes.Checked = false;
                if (ecgs[i].MinEmgLevel != ecgs[0].MinEmgLevel) tb_ecgMinEmgLvl.Text = "";
                if (ecgs[i].MaxEmgLevel != ecgs[0].MaxEmgLevel) tb_ecgMaxEmgLvl.Text = "";
                if (ecgs[i].EmgLevel != ecgs[0].EmgLevel) nb_ecgEmergLevel.Text = "";
                if (ecgs[i].DimmingCurve != ecgs[0].DimmingCurve) cb_ecgDimmingCurve.SelectedItem = null;
                if (ecgs[i].FastFadeTime != ecgs[0].FastFadeTime) cb_ecgFastFadeTRange.SelectedItem = null;
                if (ecgs[i].MinFastFadeTime != ecgs[0].MinFastFadeTime) tb_ecgMinFastFadeTime.Text = "";
            }
        }

        /// <summary>
        /// `First()` throws on an empty list, so callers must pass at least one instance. Every
        /// instance is compared with the first, as with the ECG fields.
        /// </summary>
        private void SetCommonInstanceValues(List<DaliInstance> instances)
        {
            DaliInstance common = instances.First();

            for (int i = 1; i < instances.Count; i++)
            {
                if (common.InstanceNumber != instances[i].InstanceNumber) l_instanceNumber.Text = "-";
                // Both radios of a pair are cleared so that a mixed selection shows neither
                // answer.
                if (common.InstanceActive != instances[i].InstanceActive) { rb_instActiveYes.Checked = false; rb_instActiveNo.Checked = false; }
                if (common.Resolution != instances[i].Resolution) l_instanceResolution.Text = "-";

                if (common.OccConfig.OccEvEnabled != instances[i].OccConfig.OccEvEnabled) { rb_instOccEvOccupiedYes.Checked = false; rb_instOccEvOccupiedNo.Checked = false; }
                if (common.OccConfig.RepeatEvEnabled != instances[i].OccConfig.RepeatEvEnabled) { rb_instOccEvRepeatYes.Checked = false; rb_instOccEvRepeatNo.Checked = false; }
                if (common.OccConfig.VacantEvEnabled != instances[i].OccConfig.VacantEvEnabled) { rb_instOccEvVacantYes.Checked = false; rb_instOccEvVacantNo.Checked = false; }
                if (common.OccConfig.MovementEvEnabled != instances[i].OccConfig.MovementEvEnabled) { rb_instOccEvMovYes.Checked = false; rb_instOccEvMovNo.Checked = false; }
                if (common.OccConfig.NoMovementEvEnabled != instances[i].OccConfig.NoMovementEvEnabled) { rb_instOccEvNoMovYes.Checked = false; rb_instOccEvNoMovNo.Checked = false; }
                // Occupancy, absolute and light sub-configs are compared for every instance
                // whatever its type, so a type-specific field can be blanked by values from
                // instances of other types.
                if (common.OccConfig.HoldTime != instances[i].OccConfig.HoldTime) nb_instOccHoldtime.Text = "";
                if (common.OccConfig.ReportTime != instances[i].OccConfig.ReportTime) nb_instOccReporttime.Text = "";
                if (common.OccConfig.DeadTime != instances[i].OccConfig.DeadTime) nb_instOccDeadtime.Text = "";

                if (common.AbsolutConfig.ReportTime != instances[i].AbsolutConfig.ReportTime) nb_instAbsReportTime.Text = "";

                if (common.LightConfig.IlumEvEnabled != instances[i].LightConfig.IlumEvEnabled) { rb_instLightEvIllumYes.Checked = false; rb_instLightEvIllumNo.Checked = false; }
                if (common.LightConfig.ReportTime != instances[i].LightConfig.ReportTime) nb_instLightReporttime.Text = "";
                if (common.LightConfig.DeadTime != instances[i].LightConfig.DeadTime) nb_instLightDeadtime.Text = "";
                if (common.LightConfig.HysteresisMin != instances[i].LightConfig.HysteresisMin) nb_instLightHysMin.Text = "";
                if (common.LightConfig.Hysteresis != instances[i].LightConfig.Hysteresis) nb_instLightHys.Text = "";
            }
        }

        /// <summary>
        /// Every panel is hidden first. A type panel is then shown only when all selected ECGs
        /// share that type. `FindIndex` returning -1 means no ECG of another type was found. An
        /// empty list therefore shows both the emergency and LED panels. The fluorescent and colour
        /// panels stay hidden in this method.
        /// </summary>
        private void EnablePanelsForECGType(List<DaliEcg> selectedECGs)
        {
            p_emergLights.Visible = false;
            p_ledModules.Visible = false;
            p_fluorescent.Visible = false;
            p_ecgColour.Visible = false;
            p_colorType.Visible = false;

            // Visualize panels related with the SELECTED instances
            int idx = selectedECGs.FindIndex(x => x.Type != DaliTypeEcg.EMERGENCY);
            if (idx == -1) p_emergLights.Visible = true;

            idx = selectedECGs.FindIndex(x => x.Type != DaliTypeEcg.LED);
            if (idx == -1) p_ledModules.Visible = true;
        }

        /// <summary>
        /// Same rule as for ECGs: each instance panel appears only if every selected instance has
        /// that type. An empty list shows all four panels, and a mixed selection shows none.
        /// </summary>
        private void EnablePanelsForInstanceType(List<DaliInstance> selectedInstance)
        {
            p_instanceOccupancy.Visible = false;
            p_instanceLight.Visible = false;
            p_instancePushButton.Visible = false;
            p_instanceAbsInput.Visible = false;

            // Visualize panels related with the SELECTED instances
            int idx = selectedInstance.FindIndex(x => x.Type != DaliInstanceType.LIGHT);
            if (idx == -1) p_instanceLight.Visible = true;

            idx = selectedInstance.FindIndex(x => x.Type != DaliInstanceType.OCCUPANCY);
            if (idx == -1) p_instanceOccupancy.Visible = true;
            
            idx = selectedInstance.FindIndex(x => x.Type != DaliInstanceType.PUSH_BUTTONS);
            if (idx == -1) p_instancePushButton.Visible = true;

            idx = selectedInstance.FindIndex(x => x.Type != DaliInstanceType.ABSOLUTE_ID);
            if (idx == -1) p_instanceAbsInput.Visible = true;
        }

        private void LoadPortInfo(int portIndex)
        {
            SetHiddenPanels(p_port);
            // The channel ID is cast to `DaliPortType` to build the caption. `DimmingCurve` is
            // cast to a combo index below, so that combo's items must follow enum order.
            l_portDescription.Text = Resources.text_channel + JalvirixDali.GetPortTypeString((DaliPortType)_portList[portIndex].ChannelID);
            cb_powerBus.Checked = _portList[portIndex].PowerBus;
            nb_timeInterFrame.Value = _portList[portIndex].TimeInterFrame;
            cb_dimmCurve.SelectedIndex = (int)_portList[portIndex].DimmingCurve;
            nb_timeBetweenPollCycles.Value = _portList[portIndex].TimeBetweenPollCycles;
        }

        private void cb_ecgType_Validated(object sender, EventArgs e)
        {
            // Only level-2 nodes (individual devices) are handled. The primary selected node
            // decides whether anything runs at all, and other selected nodes at other levels are
            // skipped one by one.
            if (tv_devices.SelectedNode == null || tv_devices.SelectedNode.Level != 2)
                return;

            foreach (var n in tv_devices.SelectedNodes)
            {
                if (n.Level != 2) continue;
                int nodeIndex = n.Index;
                // The grandparent of a device node is its port, so the port's tree index doubles
                // as its position in `_portList`.
                int portIndex = (n.Parent).Parent.Index;
                
                // Get the type of ECG selected in combo box. Make the conversion as the selected index depends on the instanciated variables
                int typeIndex = JalvirixDali.GetIndexFromEcgType(_portList[portIndex].EcgList[nodeIndex].Type, EnableRtFeatures);

                // This skips only the current node; the remaining selected nodes are still handled.
                if (cb_ecgType.SelectedIndex == typeIndex) // If the selected type is not changed, avoid more work done
                    continue;

                // The return value decides whether the BMS is notified after the tree is
                // refreshed. The node text is rebuilt afterwards, so it reflects the saved type.
                bool sendToBms = SaveECGInformation(portIndex, nodeIndex, (Control)sender);

                // The label reads "Description - Prefix", with " (5)" appended when the short
                // address is 5. The address part is left off for unaddressed ECGs, where it is -1.
                string ecgName = _portList[portIndex].EcgList[nodeIndex].Description + " - " + JalvirixDali.GetECGTypePrefix(_portList[portIndex].EcgList[nodeIndex].Type);
                if (_portList[portIndex].EcgList[nodeIndex].ShortAddress != -1)
                {
                    ecgName += " (" + _portList[portIndex].EcgList[nodeIndex].ShortAddress.ToString() + ")";
                }

                // Update tree view node
                AutoCheckNode = true;
                UpdateDeviceTreeView(nodeIndex, 0, portIndex, ecgName, _portList[portIndex].EcgList[nodeIndex].Enabled);
                AutoCheckNode = false;


                if (sendToBms)
                    ModifyECGUpdate.Invoke(_portList[portIndex].EcgList[nodeIndex], new MyEventArgs(portIndex, nodeIndex));
            }
        }

        private void EcgControlValidated(object sender, EventArgs e)
        {
            // `stopLoading` suppresses saving while controls are being populated. Nodes without a
            // parent (ports) are rejected via the primary selection, and group nodes, whose
            // grandparent is null, are skipped in the loop.
            if (stopLoading || tv_devices.SelectedNode == null || tv_devices.SelectedNode.Parent == null)
                return;

            foreach (var n in tv_devices.SelectedNodes)
            {
                if (n.Parent.Parent == null)
                    continue;
                int portIndex = n.Parent.Parent.Index;
                int nodeIndex = n.Index;
                if (SaveECGInformation(portIndex, nodeIndex, (Control) sender))
                {
                    // With several nodes selected, the warning label ends up showing the
                    // `ModifiedToSend` state of the last ECG that reported a change.
                    lbl_warningCommissioning.Visible = _portList[portIndex].EcgList[nodeIndex].ModifiedToSend;
                    ModifyECG.Invoke(_portList[portIndex].EcgList[nodeIndex], new MyEventArgs(portIndex, nodeIndex));
                }
            }
        }

        private void b_addECG_Click(object sender, EventArgs e)
        {
            // Adding is allowed only with the ECG group (level 1, index 0) selected. Its parent is
            // the port, which gives `portIndex`.
            if (tv_devices.SelectedNode.Level != 1 || tv_devices.SelectedNode.Index != 0)
            {
                SessionLog.WriteError("Unable to b_addECG_Click. Invalid selected node");
                return;
            }

            int portIndex = tv_devices.SelectedNode.Parent.Index;
            // The whole batch is refused if it would take the port past 64 ECGs. For example, 60
            // existing plus 5 requested is 65, so nothing is added rather than four of them.
            if (_portList[portIndex].EcgList.Count + nb_ecgToAdd.Value > 64)
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Resources.msg_maxEcg, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            for (int i = 0; i < nb_ecgToAdd.Value; i++)
            {
                var ecg = new DaliEcg(JalvirixDali.CreateDefaultECG(_portList[portIndex].EcgList, -1));
                // `Index` is set to the count before `Add`, so it equals the new list position.
                // The tree node is appended in the same step, keeping tree indices and list
                // positions aligned for later lookups and deletes.
                ecg.Index = _portList[portIndex].EcgList.Count;
                _portList[portIndex].EcgList.Add(ecg);
                tv_devices.Nodes[portIndex].Nodes[0].Nodes.Add(GetECGsTreeNode(ecg));
                // One `CreateECG` event is raised per new ECG, each with the flag set to true.
                CreateECG.Invoke(_portList[portIndex].EcgList.Last(), new MyEventArgs(portIndex, true));
            }

            tv_devices.Nodes[portIndex].Nodes[0].ExpandAll();
        }

        private void b_addInputDevice_Click(object sender, EventArgs e)
        {
            // Requires the input-device group node (level 1, index 1) to be selected. It uses the
            // same 64-device ceiling and the same all-or-nothing batch check as ECGs.
            if (tv_devices.SelectedNode.Level != 1 || tv_devices.SelectedNode.Index != 1)
            {
                SessionLog.WriteError("Unable to b_addInputDevice_Click. Invalid selected node");
                return;
            }

            int portIndex = tv_devices.SelectedNode.Parent.Index;
            if (_portList[portIndex].InputDeviceList.Count + nb_inputDeviceToAdd.Value > 64)
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Resources.msg_maxInputDev, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            for (int i = 0; i < nb_inputDeviceToAdd.Value; i++)
            {
                var device = new DaliInputDevice(JalvirixDali.CreateDefaultInputDevice(_portList[portIndex].InputDeviceList, -1));
                // As with ECGs, `Idx` equals the list position at insertion. The matching tree
                // node is added under group 1 so both stay in the same order.
                device.Idx = _portList[portIndex].InputDeviceList.Count;
                _portList[portIndex].InputDeviceList.Add(device);
                tv_devices.Nodes[portIndex].Nodes[1].Nodes.Add(JalvirixDali.GetInputDevicesTreeNode(device, false));
                CreateInputDevice.Invoke(_portList[portIndex].InputDeviceList.Last(), new MyEventArgs(portIndex, true));
            }

            tv_devices.Nodes[portIndex].Nodes[1].ExpandAll();
        }

        private void b_addInstance_Click(object sender, EventArgs e)
        {
            // The selected node must be a device under group 1, that is, an input device. The
            // grandparent gives the port, and the node's own index gives the device position.
            if (tv_devices.SelectedNode.Level != 2 || tv_devices.SelectedNode.Parent.Index != 1)
            {
                SessionLog.WriteError("Unable to b_addInstance_Click. Invalid selected node");
                return;
            }

            int channelIndex = tv_devices.SelectedNode.Parent.Parent.Index;
            int deviceIndex = tv_devices.SelectedNode.Index;

            // The batch is rejected as a whole if the device would exceed `MAX_INSTANCES`.
            if (_portList[channelIndex].InputDeviceList[deviceIndex].Instances.Count + nb_instancesToAdd.Value > MAX_INSTANCES)
            {
                MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Resources.msg_maxInstances, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            for (var i = 0; i < nb_instancesToAdd.Value; i++)
            {
                // The default instance is built from the device's current instances and both
                // feature flags. `Index` then records its list position before it is appended
                // alongside its tree node.
                var instance = new DaliInstance(JalvirixDali.CreateDefaultInstance(deviceIndex, _portList[channelIndex].InputDeviceList[deviceIndex].Instances, Enable301_302, EnableRtFeatures, channelIndex));
                instance.Index = _portList[channelIndex].InputDeviceList[deviceIndex].Instances.Count;
                _portList[channelIndex].InputDeviceList[deviceIndex].Instances.Add(instance);
                tv_devices.Nodes[channelIndex].Nodes[1].Nodes[deviceIndex].Nodes.Add(JalvirixDali.GetInstanceTreeNode(instance));
                CreateInstance.Invoke(_portList[channelIndex].InputDeviceList[deviceIndex].Instances.Last(), new MyEventArgs(channelIndex, deviceIndex, true));
            }

            tv_devices.Nodes[channelIndex].Nodes[1].Nodes[deviceIndex].ExpandAll();
        }

        private void b_deleteECG_Click(object sender, EventArgs e)
        {
            DialogResult result = MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_deleteDev, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // Any answer other than No or Cancel continues to the delete.
            if (result == DialogResult.No || result == DialogResult.Cancel) return;

            // Order the nodes descending to delete the nodes correctly
            // From:Into index 2 and 5, I delete 5 and 2 as the remaining one of the selected nodes remains as the
            // previous index and continuous deletable
            var selectedNodes = tv_devices.SelectedNodes.ToList().OrderByDescending(x => x.Index).ToList();
            if (selectedNodes.Count == 0)
                return;

            // The delete runs only when every selected node is a device node under one group of
            // one port. Mixing ECGs with input devices, or devices from different ports, cancels
            // the whole delete without a message.
            if (selectedNodes.Any(x => x.Level != 2) || selectedNodes.Select(x => x.Parent.Index).Distinct().ToList().Count > 1
                || selectedNodes.Select(x => x.Parent.Parent.Index).Distinct().ToList().Count > 1)
                return;

            int portIndex = selectedNodes[0].Parent.Parent.Index;
            
            for (int i = 0; i < selectedNodes.Count; i++)
            {
                int idx = selectedNodes[i].Index;
                DaliEcg ecg = _portList[portIndex].EcgList[idx];

                // Each ECG is removed from the list and its node from the tree before the next
                // one. Because the order is descending, the remaining lower indices still point at
                // the right entries.
                RemoveECGFromList(portIndex, ecg);

                tv_devices.Nodes[portIndex].Nodes[0].Nodes.Remove(selectedNodes[i]);

                // The commissioning warning is recomputed after each removal, so it reflects the
                // list as it stands at that moment.
                lbl_warningCommissioning.Visible = CheckParametersCommissioning();
                // Only the final removal in the batch carries true. For example, deleting nodes 5
                // and 2 sends false for 5 and true for 2.
                if (i == selectedNodes.Count - 1)
                    RemoveECG.Invoke(ecg, new MyEventArgs(portIndex, true));
                else
                    RemoveECG.Invoke(ecg, new MyEventArgs(portIndex, false));
            }

            // After deleting, the selection is cleared. The emptiness check and the new selection
            // refer to the first port's ECG group (tree node 0, group 0).
            tv_devices.SelectedNodes.Clear();
            if (tv_devices.Nodes[0].Nodes[0].Nodes.Count == 0)
            {
                p_device.Visible = false;
            }
            else
            {
                tv_devices.SelectedNode = tv_devices.Nodes[0].Nodes[0];
            }
        }

        private void b_inputDeviceDelete_Click(object sender, EventArgs e)
        {
            DialogResult result =
                MetroFramework.MetroMessageBox.Show(this, Properties.Resources.message_deleteDev, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Only an explicit Yes deletes. The selection rules, descending order and last-item
            // flag are the same as for ECG deletion.
            if (result == DialogResult.Yes)
            {
                var selectedNodes = tv_devices.SelectedNodes.ToList().OrderByDescending(x => x.Index).ToList();
                if (selectedNodes.Count == 0)
                    return;

                if (selectedNodes.Any(x => x.Level != 2) || selectedNodes.Select(x => x.Parent.Index).Distinct().ToList().Count > 1
                    || selectedNodes.Select(x => x.Parent.Parent.Index).Distinct().ToList().Count > 1)
                    return;

                int portIndex = selectedNodes[0].Parent.Parent.Index;

                for (int i = 0; i < selectedNodes.Count; i++)
                {
                    int idx = selectedNodes[i].Index;
                    DaliInputDevice device = _portList[portIndex].InputDeviceList[idx];

                    // List and tree are changed together, one device at a time and highest index
                    // first, so indices of devices not yet removed stay valid.
                    RemoveInputDeviceFromList(portIndex, device);

                    tv_devices.Nodes[portIndex].Nodes[1].Nodes.Remove(selectedNodes[i]);

                    lbl_warningCommissioning.Visible = CheckParametersCommissioning();
                    if (i == selectedNodes.Count - 1)
                        RemoveInputDevice.Invoke(device, new MyEventArgs(portIndex, true));
                    else
                        RemoveInputDevice.Invoke(device, new MyEventArgs(portIndex, false));
                }

                tv_devices.SelectedNodes.Clear();
                // Only when the first port's input-device group is empty is the input-device panel
                // hidden. Otherwise the first port's ECG group node becomes the selection.
                if (tv_devices.Nodes[0].Nodes[1].Nodes.Count == 0)
                {
                    p_inputDevice.Visible = false;
                }
                else
                {
                    tv_devices.SelectedNode = tv_devices.Nodes[0].Nodes[0];
                }
            }
        }
    }
}
