/*
 * Handles the DALI device form's tree-driven edits: deleting and cloning instances, ECGs and input
 * devices, editing ECG groups and scenes, and saving port settings and names. Each handler finds
 * the port, device and instance by walking up from the selected tree node, where level 0 is a
 * port, level 1 a category (child 0 holds ECGs, child 1 input devices), level 2 a device and level
 * 3 an instance. The handler then changes `_portList` and the matching tree nodes together and
 * raises a change event so listeners can follow. Deletions depend on every item's stored index
 * matching its list position, and the Remove…FromList helpers keep that true. The name Validating
 * handlers cancel duplicate names before the Validated handlers save them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Properties;
using QuameTix.Protocols.DALI.Inputs;
using MetroFramework;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmExternalDali : Form
    {
        /// <summary>
        /// Deletes the selected instances after the user confirms. Each removal updates the model
        /// list, the tree and the commissioning warning, then raises RemoveInstance.
        /// </summary>
        private void b_instanceDelete_Click(object sender, EventArgs e)
        {
            DialogResult delete = MetroMessageBox.Show(this, Properties.Resources.message_deleteDev, "", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);
            if (delete == DialogResult.Yes)
            {
                // Sorting by descending index removes the highest positions first, so the lower
                // indices still to be removed stay valid. For example, with instances 1 and 3
                // selected, 3 goes first and 1 still points at the right entry. In ascending
                // order, removing 1 would shift the old 3 down to 2.
                List<TreeNode> deletedInstances = tv_devices.SelectedNodes.ToList()
                    .OrderByDescending(x => x.Index)
                    .ToList();
                if (deletedInstances.Count == 0)
                {
                    return;
                }
                // Gives up unless every selected node is an instance and all of them share one
                // input device index and one port index. Only then can a single portIndex and
                // inputDevIdx serve the whole loop.
                if (deletedInstances.Any(x => x.Level != 3) ||
                    deletedInstances.Select(x => x.Parent.Index).Distinct().ToList().Count > 1 ||
                    deletedInstances.Select(x => x.Parent.Parent.Parent.Index).Distinct().ToList().Count > 1)
                {
                    return;
                }
                int portIndex = deletedInstances[0].Parent.Parent.Parent.Index;
                int inputDevIdx = deletedInstances[0].Parent.Index;
                for (int i = 0; i < deletedInstances.Count; i++)
                {
                    int instanceIdx = deletedInstances[i].Index;

                    DaliInstance daliInstance = _portList[portIndex].InputDeviceList[inputDevIdx].Instances[instanceIdx];
                    // Removes by the instance's own Index and renumbers the later instances, so
                    // the model list and the tree nodes shift in step.
                    RemoveInstanceFromList(portIndex, inputDevIdx, daliInstance);
                    tv_devices.Nodes[portIndex].Nodes[1].Nodes[inputDevIdx].Nodes.Remove(deletedInstances[i]);

                    lbl_warningCommissioning.Visible = CheckParametersCommissioning();
                    // Only the final removal carries true in the event args, so listeners can tell
                    // the last event of the batch from the ones before it.
                    if (i == deletedInstances.Count - 1)
                    {
                        RemoveInstance?.Invoke(daliInstance, new MyEventArgs(portIndex, inputDevIdx, true));
                    }
                    else
                    {
                        RemoveInstance?.Invoke(daliInstance, new MyEventArgs(portIndex, inputDevIdx, false));
                    }
                }
                tv_devices.SelectedNodes.Clear();
            }
        }

        /// <summary>
        /// Clones the selected ECG (a level 2 node under the ECG category) as many times as the
        /// count dialog returns. Each clone goes into the port's ECG list and the tree, and
        /// CloneECG is raised for it.
        /// </summary>
        private void b_ecgClone_Click(object sender, EventArgs e)
        {
            using (var frm = new frmCloneCount(64, metroLabel9.Text, Resources.text_CloneEcg))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.Cancel)
                {
                    return;
                }
                int num_of_devices_to_clone = frm.NumOfDevices;
                int portIndex = tv_devices.SelectedNode.Parent.Parent.Index;
                int devIndex = tv_devices.SelectedNode.Index;


                // Rejects the whole request, and adds nothing, if the new total would pass 64 ECGs
                // on the port. For example, 60 existing plus 5 requested is refused.
                if (_portList[portIndex].EcgList.Count + num_of_devices_to_clone > 64)
                {
                    MetroMessageBox.Show(this, string.Format(Resources.msg_maxDALIECG, 64.ToString()), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                for (int i = 0; i < num_of_devices_to_clone; i++)
                {
                    // Copies the source again on every pass, and the suffix gives each clone a
                    // distinct name argument. Cloning "Lamp" three times passes "Lamp_0", "Lamp_1"
                    // and "Lamp_2" to CloneECG along with the current list.
                    DaliEcg oldECG = new DaliEcg(_portList[portIndex].EcgList[devIndex]);
                    DaliEcg clonedEcg = new DaliEcg(JalvirixDali.CloneECG(oldECG, _portList[portIndex].EcgList, oldECG.Description + "_" + i));

                    _portList[portIndex].EcgList.Add(clonedEcg);


                    tv_devices.Nodes[portIndex].Nodes[0].Nodes.Add(GetECGsTreeNode(clonedEcg));

                    if (i == num_of_devices_to_clone - 1)
                    {
                        CloneECG?.Invoke(_portList[portIndex].EcgList.Last(), new MyEventArgs(portIndex, true, devIndex));
                    }
                    else
                    {
                        CloneECG?.Invoke(_portList[portIndex].EcgList.Last(), new MyEventArgs(portIndex, false, devIndex));
                    }

                    // A clone of an enabled source gets its new tree node checked. AutoCheckNode
                    // is set only around this programmatic SetChecked call and is reset right
                    // after it.
                    if (oldECG.Enabled)
                    {
                        AutoCheckNode = true;
                        int idx_last = tv_devices.Nodes[portIndex].Nodes[0].Nodes.Count - 1;
                        tv_devices.SetChecked(tv_devices.Nodes[portIndex].Nodes[0].Nodes[idx_last], TriStateTreeView.CheckState.Checked);
                        AutoCheckNode = false;
                    }
                }
            }
        }

        //Clone input device
        private void b_inputDeviceClone_Click(object sender, EventArgs e)
        {
            // Clones the selected input device, together with its instance nodes, up to a port
            // total of 64 devices. The flow matches the ECG clone.
            using (var frm = new frmCloneCount(64, metroLabel12.Text, Resources.text_CloneInputDev))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.Cancel)
                {
                    return;
                }
                int num_of_devices_to_clone = frm.NumOfDevices;
                int portIndex = tv_devices.SelectedNode.Parent.Parent.Index;
                int devIndex = tv_devices.SelectedNode.Index;


                if (_portList[portIndex].InputDeviceList.Count + num_of_devices_to_clone > 64)
                {
                    MetroMessageBox.Show(this, string.Format(Resources.msg_maxDALIECG, 64.ToString()), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                for (int i = 0; i < num_of_devices_to_clone; i++)
                {
                    DaliInputDevice oldID = new DaliInputDevice(_portList[portIndex].InputDeviceList[devIndex]);
                    DaliInputDevice clonedID = new DaliInputDevice(JalvirixDali.CloneInputDevice(oldID, _portList[portIndex].InputDeviceList, oldID.Description + "_" + i));

                    _portList[portIndex].InputDeviceList.Add(clonedID);

                    tv_devices.Nodes[portIndex].Nodes[1].Nodes.Add(JalvirixDali.GetInputDevicesTreeNode(clonedID, false));
                    // The new device is the last child of the input device category. This index is
                    // used for both the tree node and InputDeviceList, which assumes the two stay
                    // the same length.
                    int devicesCount = tv_devices.Nodes[portIndex].Nodes[1].Nodes.Count - 1;

                    // GetInputDevicesTreeNode is called with false here, and the loop then adds
                    // one child node for each of the clone's instances.
                    for (int j = 0; j < _portList[portIndex].InputDeviceList[devicesCount].Instances.Count; j++)
                    {
                        TreeNode node = JalvirixDali.GetInstanceTreeNode(_portList[portIndex].InputDeviceList[devicesCount].Instances[j]);
                        tv_devices.Nodes[portIndex].Nodes[1].Nodes[devicesCount].Nodes.Add(node);
                    }
                    if (i == num_of_devices_to_clone - 1)
                    {
                        CloneInputDevice?.Invoke(_portList[portIndex].InputDeviceList.Last(), new MyEventArgs(portIndex, true, devIndex));
                    }
                    else
                    {
                        CloneInputDevice?.Invoke(_portList[portIndex].InputDeviceList.Last(), new MyEventArgs(portIndex, false, devIndex));
                    }

                    // For an enabled source, each instance node of the clone is checked or
                    // unchecked to match that instance's own Enabled flag. The loop pairs tree
                    // child j with Instances[j].
                    if (oldID.Enabled)
                    {
                        AutoCheckNode = true;
                        for (int j = 0; j < tv_devices.Nodes[portIndex].Nodes[1].Nodes[devicesCount].Nodes.Count; j++)
                        {
                            if (_portList[portIndex].InputDeviceList[devicesCount].Instances[j].Enabled)
                            {
                                tv_devices.SetChecked(tv_devices.Nodes[portIndex].Nodes[1].Nodes[devicesCount].Nodes[j], TriStateTreeView.CheckState.Checked);
                            }
                            else
                            {
                                tv_devices.SetChecked(tv_devices.Nodes[portIndex].Nodes[1].Nodes[devicesCount].Nodes[j], TriStateTreeView.CheckState.Unchecked);
                            }
                        }
                        AutoCheckNode = false;
                    }
                }
            }
        }

        //Clone instance
        private void b_instanceClone_Click(object sender, EventArgs e)
        {
            // Clones the selected instance (level 3) within its input device, up to MAX_INSTANCES
            // per device. The device index goes to CloneInstance instead of a name suffix.
            using (var frm = new frmCloneCount(MAX_INSTANCES, metroLabel38.Text, Resources.text_CloneInstance))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.Cancel)
                {
                    return;
                }
                int num_of_devices_to_clone = frm.NumOfDevices;
                int portIndex = tv_devices.SelectedNode.Parent.Parent.Parent.Index;
                int devIndex = tv_devices.SelectedNode.Parent.Index;
                int intIndex = tv_devices.SelectedNode.Index;


                // The limit applies per input device, so the check counts only the selected
                // device's existing instances plus the requested number.
                if (_portList[portIndex].InputDeviceList[devIndex].Instances.Count + num_of_devices_to_clone > MAX_INSTANCES)
                {
                    MetroMessageBox.Show(this, string.Format(Resources.msg_maxDALIInstance, MAX_INSTANCES.ToString()), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                for (int i = 0; i < num_of_devices_to_clone; i++)
                {
                    DaliInstance oldInstance = new DaliInstance(_portList[portIndex].InputDeviceList[devIndex].Instances[intIndex]);
                    DaliInstance clonedInstance = new DaliInstance(JalvirixDali.CloneInstance(oldInstance, _portList[portIndex].InputDeviceList[devIndex].Instances, devIndex));

                    _portList[portIndex].InputDeviceList[devIndex].Instances.Add(clonedInstance);
                    tv_devices.Nodes[portIndex].Nodes[1].Nodes[devIndex].Nodes.Add(JalvirixDali.GetInstanceTreeNode(clonedInstance));
                    if (i == num_of_devices_to_clone - 1)
                    {
                        // These event args carry the device index as well as the port and source
                        // instance indices, so listeners can find which device's list grew.
                        CloneInstance?.Invoke(_portList[portIndex].InputDeviceList[devIndex].Instances.Last(), new MyEventArgs(portIndex, devIndex, true, intIndex));
                    }
                    else
                    {
                        CloneInstance?.Invoke(_portList[portIndex].InputDeviceList[devIndex].Instances.Last(), new MyEventArgs(portIndex, devIndex, false, intIndex));
                    }

                    if (oldInstance.Enabled)
                    {
                        AutoCheckNode = true;
                        int idx_last = tv_devices.Nodes[portIndex].Nodes[1].Nodes[devIndex].Nodes.Count - 1;
                        tv_devices.SetChecked(tv_devices.Nodes[portIndex].Nodes[1].Nodes[devIndex].Nodes[idx_last], TriStateTreeView.CheckState.Checked);
                        AutoCheckNode = false;
                    }
                }
            }
        }
        /// <summary>
        /// Removes an ECG by its stored Index, which must equal its list position, then lowers by
        /// one the Index of every ECG that followed it. For example, after deleting 2 from 0..4,
        /// the Index values go from 0,1,3,4 to 0,1,2,3.
        /// </summary>
        private void RemoveECGFromList(int portIndex, DaliEcg deletedDevice)
        {
            _portList[portIndex].EcgList.RemoveAt(deletedDevice.Index);
            //Update all indexes showed in import
            for (int i = 0; i < _portList[portIndex].EcgList.Count; i++)
            {
                if (_portList[portIndex].EcgList[i].Index > deletedDevice.Index)
                {
                    // Writes back a modified copy rather than decrementing in place. Each later
                    // ECG is replaced by a new DaliEcg whose Index is one lower.
                    DaliEcg newECG = new DaliEcg(_portList[portIndex].EcgList[i]);
                    newECG.Index--;
                    _portList[portIndex].EcgList[i] = newECG;
                }
            }
        }

        /// <summary>
        /// Same renumbering as for ECGs, keyed on Idx, with later devices decremented in place.
        /// </summary>
        private void RemoveInputDeviceFromList(int portIndex, DaliInputDevice deletedDevice)
        {
            _portList[portIndex].InputDeviceList.RemoveAt(deletedDevice.Idx);
            for (int i = 0; i < _portList[portIndex].InputDeviceList.Count; i++)
            {
                if (_portList[portIndex].InputDeviceList[i].Idx > deletedDevice.Idx)
                {
                    _portList[portIndex].InputDeviceList[i].Idx--;
                }
            }
        }

        /// <summary>
        /// Removes an instance at its stored Index within one input device and shifts the Index of
        /// every later instance down by one. Callers that remove several instances must go from the
        /// highest index down.
        /// </summary>
        private void RemoveInstanceFromList(int portIndex, int inputDevIdx, DaliInstance daliInstance)
        {
            _portList[portIndex].InputDeviceList[inputDevIdx].Instances.RemoveAt(daliInstance.Index);
            for (int i = 0; i < _portList[portIndex].InputDeviceList[inputDevIdx].Instances.Count; i++)
            {
                if (_portList[portIndex].InputDeviceList[inputDevIdx].Instances[i].Index > daliInstance.Index)
                {
                    _portList[portIndex].InputDeviceList[inputDevIdx].Instances[i].Index--;
                }
            }
        }
        
        //Dali ECG Groups
        private void b_ecgGroups_Click(object sender, EventArgs e)
        {
            // The selection must be an ECG node, because the port comes from two Parent steps and
            // the ECG from the node's own index.
            if (tv_devices.SelectedNode != null)
            {
                int indexECG = tv_devices.SelectedNode.Index;
                int portIndex = tv_devices.SelectedNode.Parent.Parent.Index; //Port index

                // Edits a copy and keeps a separate snapshot of the groups, so the stored ECG is
                // only replaced when the dialog returns OK and the groups differ.
                DaliEcg device = new DaliEcg(_portList[portIndex].EcgList[indexECG]);
                List<int> oldGroups = new List<int>(device.Groups);

                using (var frm = new frmEcgGroups(device.Groups, _portList[portIndex].GroupList, false))
                {
                    frm.StartPosition = FormStartPosition.CenterParent;
                    frm.ShowDialog();
                    device.Groups = frm.SelectedGroups;

                    // SequenceEqual compares the lists in order, so the same groups in a different
                    // order also count as a change. A change raises ModifyECG and shows the
                    // commissioning warning.
                    if (frm.DialogResult == DialogResult.OK && !oldGroups.SequenceEqual(device.Groups)) //Check changes in groups
                    {
                        _portList[portIndex].EcgList[indexECG] = device;
                        ModifyECG?.Invoke(_portList[portIndex].EcgList[indexECG], new MyEventArgs(portIndex, indexECG));
                        lbl_warningCommissioning.Visible = true;
                    }
                }
            }
        }

        //Dali ECG Scenes
        private void b_ecgScenes_Click(object sender, EventArgs e)
        {
            if (tv_devices.SelectedNode != null)
            {
                int indexECG = tv_devices.SelectedNode.Index;
                int portIndex = tv_devices.SelectedNode.Parent.Parent.Index; //Port index

                // The default scene list is marked with the scenes that daylight control uses for
                // this ECG's groups before the dialog gets it.
                DaliEcg device = new DaliEcg(_portList[portIndex].EcgList[indexECG]);
                List<DaliScene> oldScenes = new List<DaliScene>(device.Scenes);
                List<DaliScene> defaultScenes = JalvirixDali.GetDefaultScenes();
                InitializeScenesUsedByDayLight(defaultScenes, portIndex, device);

                using (var frm = new frmEcgScenes(device,defaultScenes, EnableRtFeatures))
                {
                    frm.StartPosition = FormStartPosition.CenterParent;
                    frm.ShowDialog();
                    if (frm.DialogResult == DialogResult.OK)
                    {
                        // On OK the copy is always stored back, but ModifyECG is raised only when
                        // the scene sequence differs from the snapshot.
                        device.Scenes = frm.SelectedScenes;
                        _portList[portIndex].EcgList[indexECG] = device;
                        if (!oldScenes.SequenceEqual(device.Scenes)) //Check changes in Scenes
                        {
                            ModifyECG?.Invoke(_portList[portIndex].EcgList[indexECG], new MyEventArgs(portIndex, indexECG));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets UsedInDayLight on entries of scenes that a LIGHT instance on the port targets for
        /// this ECG. Without area configuration, the instance's own binary input group and scene
        /// are used. With area configuration, its area's group targets and scene are used.
        /// </summary>
        private void InitializeScenesUsedByDayLight(List<DaliScene> scenes, int portIndex, DaliEcg ecg)
        {
            //Check in input devices scenes used by day light mode
            if (!_portList[portIndex].AreaConfigEnabled)
            {
                foreach (var device in _portList[portIndex].InputDeviceList)
                {
                    foreach (var instance in device.Instances)
                    {
                        // An instance counts only if its app controller is enabled and its binary
                        // input group is one of the ECG's groups. The scene index check stops a
                        // scene number past the end of the list from being written.
                        if (instance.Type == DaliInstanceType.LIGHT && instance.AppControllerEnabled &&
                            ecg.Groups.Contains(instance.BinaryInput.GroupIndex) &&
                            instance.BinaryInput.SceneIndex < scenes.Count)
                        {
                            scenes[instance.BinaryInput.SceneIndex].UsedInDayLight = true;
                        }
                    }
                }
            }
            else
            {
                foreach (var device in _portList[portIndex].InputDeviceList)
                {
                    foreach (var instance in device.Instances)
                    {
                        // The area path needs a valid AreaIndex below the area count, an in-range
                        // area scene index, and at least one group shared by the area targets and
                        // the ECG.
                        if (instance.Type == DaliInstanceType.LIGHT && instance.AreaIndex != -1 && instance.AreaIndex < _areaList.Count &&
                            _areaList[instance.AreaIndex].AppControlConfig.SceneIndex < scenes.Count && 
                            _areaList[instance.AreaIndex].GroupTarget.Intersect(ecg.Groups).Any())
                        {
                            scenes[_areaList[instance.AreaIndex].AppControlConfig.SceneIndex].UsedInDayLight = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Shows only the given panel out of the seven detail panels and hides the rest. With no
        /// argument, every panel is hidden.
        /// </summary>
        private void SetHiddenPanels(Panel panel = null)
        {
            p_device.Visible = panel == p_device;
            p_port.Visible = panel == p_port;
            p_group.Visible = panel == p_group;
            p_ecgSummary.Visible = panel == p_ecgSummary;
            p_inputDeviceSummary.Visible = panel == p_inputDeviceSummary;
            p_inputDevice.Visible = panel == p_inputDevice;
            p_instance.Visible = panel == p_instance;
            if(panel != null)
                panel.Visible = true;
        }

        private void PortConfigurationChanged(object sender, EventArgs e)
        {
            if (tv_devices.SelectedNode != null)
            {
                int portIndex;
                // Turns any selection depth into its port index by climbing one Parent per level.
                // Level 3 (an instance) needs three steps.
                if (tv_devices.SelectedNode.Level == 0)
                {
                    portIndex = tv_devices.SelectedNode.Index;
                }
                else if (tv_devices.SelectedNode.Level == 1) 
                {
                    portIndex = tv_devices.SelectedNode.Parent.Index;
                }
                else if (tv_devices.SelectedNode.Level == 2)
                {
                    portIndex = tv_devices.SelectedNode.Parent.Parent.Index;
                }
                else
                {
                    portIndex = tv_devices.SelectedNode.Parent.Parent.Parent.Index;
                }



                // Writes the port only when at least one field differs from the controls, so
                // unrelated events do not raise ModifyPort. The dimming curve compares its enum
                // value with the combo index, so the combo items must follow the enum order.
                if ((_portList[portIndex].PowerBus != cb_powerBus.Checked) ||
                    (_portList[portIndex].TimeInterFrame != (int)(nb_timeInterFrame.Value)) ||
                    (_portList[portIndex].TimeBetweenPollCycles != (int)(nb_timeBetweenPollCycles.Value)) ||
                    (((int)_portList[portIndex].DimmingCurve) != cb_dimmCurve.SelectedIndex))
                {
                    _portList[portIndex].PowerBus = cb_powerBus.Checked;
                    // The numeric controls' decimal values are cast to int, which drops any
                    // fractional part.
                    _portList[portIndex].TimeInterFrame = (int)(nb_timeInterFrame.Value);
                    _portList[portIndex].DimmingCurve = (DALIDimmingCurve)cb_dimmCurve.SelectedIndex;
                    _portList[portIndex].TimeBetweenPollCycles = (int)(nb_timeBetweenPollCycles.Value);
                    ModifyPort?.Invoke(_portList[portIndex], new MyEventArgs(portIndex));
                }
            }
        }
        
        private void EcgGeneralConfigurationChanged(object sender, EventArgs e)
        {
            if (tv_devices.SelectedNode != null)
            {
                int portIndex;
                if (tv_devices.SelectedNode.Level == 0)
                {
                    portIndex = tv_devices.SelectedNode.Index;
                }
                else if (tv_devices.SelectedNode.Level == 1)
                {
                    portIndex = tv_devices.SelectedNode.Parent.Index;
                }
                else if (tv_devices.SelectedNode.Level == 2)
                {
                    portIndex = tv_devices.SelectedNode.Parent.Parent.Index;
                }
                else
                {
                    portIndex = tv_devices.SelectedNode.Parent.Parent.Parent.Index;
                }



                // Uses the same compare-then-write pattern for the failsafe fields. The fail
                // signal mode is again matched by combo index against the enum's integer value.
                if ((_portList[portIndex].UpdateOnInit != cb_updateOnInit.Checked) ||
                    (_portList[portIndex].EnabledFailsafe != cb_enableFailsafe.Checked) ||
                    (_portList[portIndex].FailSafeLevel != (float)nb_failsafeLevel.Value) ||
                    (((int)_portList[portIndex].FailSignalMode) != cb_failSignalMode.SelectedIndex))
                {
                    _portList[portIndex].UpdateOnInit = cb_updateOnInit.Checked;
                    _portList[portIndex].EnabledFailsafe = cb_enableFailsafe.Checked;
                    _portList[portIndex].FailSafeLevel = (float)nb_failsafeLevel.Value;
                    _portList[portIndex].FailSignalMode = (DaliFailSignalMode)cb_failSignalMode.SelectedIndex;
                    ModifyPort?.Invoke(_portList[portIndex], new MyEventArgs(portIndex));
                }
            }
        }

        private void cb_enableFailsafe_Validated(object sender, EventArgs e)
        {
            if (tv_devices.SelectedNode != null)
            {
                // Takes the selected node's parent as the port, which matches a node one level
                // below its port.
                int deviceIndex = tv_devices.SelectedNode.Parent.Index;

                // Saves the failsafe fields before raising the event, so FailSignalModeChanged
                // receives the value just taken from the combo box.
                EcgGeneralConfigurationChanged(null, e);

                FailSignalModeChanged?.Invoke(_portList[deviceIndex].FailSignalMode, new MyEventArgs(deviceIndex));
            }
        }

        private void b_manageScenes_Click(object sender, EventArgs e)
        {
            // The selected node's parent is taken as the port index here.
            int deviceIndex = tv_devices.SelectedNode.Parent.Index; //Port index
            List<DaliScene> defaultScenes = JalvirixDali.GetDefaultScenes();


            using (var frm = new frmDaliScenes(_portList[deviceIndex].EcgList.ToList(), _portList[deviceIndex].InputDeviceList.ToList(), _areaList, _portList[deviceIndex].AreaConfigEnabled))
            {
                List<List<DaliScene>> oldScenes = new List<List<DaliScene>>();
                // Snapshots each ECG's scenes from the dialog's list before the dialog is shown.
                // oldScenes[i] then lines up with frm.EcgList[i] when comparing afterwards.
                foreach (DaliEcg ecg in frm.EcgList)
                {
                    oldScenes.Add(new List<DaliScene>(ecg.Scenes));
                }

                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.OK)
                {
                    // On OK the port's ECG list is always replaced by the dialog's. ModifyPort is
                    // raised only if some ECG's scene sequence changed.
                    _portList[deviceIndex].EcgList = frm.EcgList;
                    bool edited = false;
                    for (int i = 0; i < frm.EcgList.Count; i++)
                    {
                        if (!frm.EcgList[i].Scenes.SequenceEqual(oldScenes[i]))
                        {
                            edited = true;
                        }
                    }
                    if (edited)
                    {
                        ModifyPort?.Invoke(_portList[deviceIndex], new MyEventArgs(deviceIndex));
                    }
                }
            }
        }

        private void b_manageBI_Click(object sender, EventArgs e)
        {
            // Here the selected node itself is the port, so this runs with a level 0 node
            // selected.
            int deviceIndex = tv_devices.SelectedNode.Index; //Port index

            using (var frm = new frmDaliBinaryInputs(_portList[deviceIndex].BinaryInputs.ToList(), _portList[deviceIndex].EcgList.ToList(), _portList[deviceIndex].GroupList.ToList()))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.OK)
                {
                    // Builds a new port from the current one with the edited binary inputs and
                    // swaps it into the list. ModifyPort is raised on every OK, whether or not
                    // anything changed.
                    DaliPort newPort = new DaliPort(_portList[deviceIndex]);
                    newPort.BinaryInputs = frm.BinaryInputs;
                    _portList[deviceIndex] = newPort;
                    ModifyPort?.Invoke(_portList[deviceIndex], new MyEventArgs(deviceIndex));
                }
            }
        }

        /// <summary>
        /// Blocks an ECG rename that would duplicate another ECG's description on the same port.
        /// Setting e.Cancel keeps focus in the text box, and the Validated save does not run.
        /// </summary>
        private void tb_ecgName_Validating(object sender, CancelEventArgs e)
        {
            if (tv_devices.SelectedNode != null)
            {
                if (tv_devices.SelectedNode.Parent != null && tv_devices.SelectedNode.Parent.Parent != null)
                {
                    int indexECG = tv_devices.SelectedNode.Index;
                    int portIndex = tv_devices.SelectedNode.Parent.Parent.Index;
                    string name = tb_ecgName.Text;

                    foreach (var ecg in _portList[portIndex].EcgList)
                    {
                        // The comparison is exact and case-sensitive. The ECG being edited is
                        // excluded by its Index, so keeping its own name is allowed.
                        if ((ecg.Description == name) && (ecg.Index != indexECG))
                        {
                            MetroMessageBox.Show(this.TopLevelControl, Resources.msg_unableChangeECGName, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }
        }

        private void tb_instanceName_Validating(object sender, CancelEventArgs e)
        {
            // Every node in the multi-selection is checked against the name. The test inside the
            // loop looks at the node being checked.
            if (tv_devices.SelectedNode != null && tv_devices.SelectedNode.Level == 3)
            {
                foreach (TreeNode node in tv_devices.SelectedNodes)
                {
                    if (node.Level == 3)
                    {
                        int portIndex = node.Parent.Parent.Parent.Index;
                        int deviceIndex = node.Parent.Index;
                        int instanceIndex = node.Index;
                        string name = tb_instanceName.Text;

                        foreach (var device in _portList[portIndex].InputDeviceList)
                        {
                            foreach (var instance in device.Instances)
                            {
                                // A name conflicts with every instance on the port except the one
                                // being renamed. A same-named instance at another index in the
                                // same device conflicts, and so does any same-named instance in a
                                // different device.
                                if (instance.Description == name &&
                                    ((instance.Index != instanceIndex && device.Idx == deviceIndex) || device.Idx != deviceIndex))
                                {
                                    MetroMessageBox.Show(this.TopLevelControl, Resources.msg_unableChangeInstanceName, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    e.Cancel = true;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same duplicate-name rule to input device descriptions, comparing by Idx
        /// within the port.
        /// </summary>
        private void tb_inputDeviceDescription_Validating(object sender, CancelEventArgs e)
        {
            if (tv_devices.SelectedNode != null)
            {
                if (tv_devices.SelectedNode.Parent != null && tv_devices.SelectedNode.Parent.Parent != null)
                {
                    int deviceIndex = tv_devices.SelectedNode.Index;
                    int portIndex = tv_devices.SelectedNode.Parent.Parent.Index;
                    string name = tb_inputDeviceDescription.Text;

                    foreach (var device in _portList[portIndex].InputDeviceList)
                    {
                        if (device.Description == name && device.Idx != deviceIndex)
                        {
                            MetroMessageBox.Show(this.TopLevelControl, Resources.msg_unableChangeInputDeviceName, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the ECG fields through SaveECGInformation and raises ModifyECGUpdate only when
        /// that call returns true.
        /// </summary>
        private void cb_colorType_Validated(object sender, EventArgs e)
        {
            if (tv_devices.SelectedNode != null)
            {
                if (tv_devices.SelectedNode.Parent != null && tv_devices.SelectedNode.Parent.Parent != null)
                {
                    int idx = tv_devices.SelectedNode.Index;
                    int portIdx = tv_devices.SelectedNode.Parent.Parent.Index;
                    bool res = SaveECGInformation(portIdx, idx, (Control)sender);
                    if (res)
                    {
                        ModifyECGUpdate?.Invoke(_portList[portIdx].EcgList[idx], new MyEventArgs(portIdx, idx));
                    }
                }
            }
        }

        private void tb_ecgName_Validated(object sender, EventArgs e)
        {
            if (tv_devices.SelectedNode != null)
            {
                if (tv_devices.SelectedNode.Parent != null && tv_devices.SelectedNode.Parent.Parent != null)
                {
                    int idx = tv_devices.SelectedNode.Index;
                    int portIdx = tv_devices.SelectedNode.Parent.Parent.Index;
                    // An unchanged name returns before saving, so no tree update or event happens.
                    if (tb_ecgName.Text == _portList[portIdx].EcgList[idx].Description)
                    {
                        return;
                    }
                    bool res = SaveECGInformation(portIdx, idx, (Control)sender);

                    //Update name in the treeview
                    string nodeName = _portList[portIdx].EcgList[idx].Description + " - " + JalvirixDali.GetECGTypePrefix(_portList[portIdx].EcgList[idx].Type);
                    if (_portList[portIdx].EcgList[idx].ShortAddress != -1)
                    {
                        nodeName += " (" + _portList[portIdx].EcgList[idx].ShortAddress.ToString() + ")";
                    }
                    tv_devices.Nodes[portIdx].Nodes[0].Nodes[idx].Text = nodeName;

                    if (res)
                    {
                        ModifyECGUpdate?.Invoke(_portList[portIdx].EcgList[idx], new MyEventArgs(portIdx, idx));
                    }
                }
            }
        }

        /// <summary>
        /// Applies the edited name to every selected instance node. Nodes whose description already
        /// matches are skipped, and each saved node gets its tree text and check state refreshed.
        /// </summary>
        private void tb_instanceName_Validated(object sender, EventArgs e)
        {
            if (tv_devices.SelectedNode != null && tv_devices.SelectedNode.Level == 3)
            {
                foreach (TreeNode node in tv_devices.SelectedNodes)
                {
                    if (node.Level == 3)
                    {
                        int portIdx = node.Parent.Parent.Parent.Index;
                        int deviceIdx = node.Parent.Index;
                        int instanceIdx = node.Index;
                        if (tb_instanceName.Text == _portList[portIdx].InputDeviceList[deviceIdx].Instances[instanceIdx].Description)
                        {
                            continue;
                        }
                        bool res = SaveInstanceInformation(portIdx, deviceIdx, instanceIdx, (Control)sender);

                        //Update name in the treeview
                        string name = _portList[portIdx].InputDeviceList[deviceIdx].Instances[instanceIdx].GetInstanceNodeName();

                        // The tree refresh happens whatever the save returned, but
                        // ModifyInstanceUpdate is raised only when the save reported success.
                        UpdateInstanceTreeView(portIdx, deviceIdx, instanceIdx, name, _portList[portIdx].InputDeviceList[deviceIdx].Instances[instanceIdx].Enabled);

                        if (res)
                        {
                            ModifyInstanceUpdate?.Invoke(_portList[portIdx].InputDeviceList[deviceIdx].Instances[instanceIdx], new MyEventArgs(portIdx, deviceIdx, instanceIdx));
                        }
                    }
                }
            }
        }
    }
}
