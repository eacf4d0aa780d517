/*
 * Handles the device tree and the ECG, colour and input-instance editor panels of the external
 * DALI form, keeping the per-port data in _portList in step with the tree. A tree check change
 * goes to CheckNode, which maps the node's level and index path onto _portList, stores a rebuilt
 * ECG, input device or instance with the new Enabled flag, and calls the matching enable handler.
 * The counters updateDevCounter and updateInstanceCounter let a cascade of automatic checks pass
 * true as the final argument on its last child only. CheckMultiselectionNodes copies one node's
 * check state onto selected siblings. The combo-box handlers switch panels by ECG, colour and
 * instance type, and SaveECGInformation and SaveInputDeviceInformation write one edited control
 * back into _portList, returning false when the value is unchanged.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.DALI.Inputs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmExternalDali : Form
    {
        /// <summary>
        /// Applies one tree node's check state to the model. Node levels map to data as 0 = port, 1
        /// = service group (index 0 ECGs, index 1 input devices), 2 = ECG or input device, 3 =
        /// input device instance. Node indexes are used directly as list indexes, so the tree order
        /// must match _portList and its lists. Nothing changes in the model while AutoCheckNode is
        /// true.
        /// </summary>
        private void CheckNode(TreeNode selectedNode)
        {
            // The handlers are held in delegates so every branch below calls them in the same way,
            // with the changed item as sender and its indexes in MyEventArgs.
            EventHandler<MyEventArgs> toggleDali = EnableECG;
            EventHandler<MyEventArgs> toggleInputDevice = EnableInputDevice;
            EventHandler<MyEventArgs> toggleInstance = EnableInstance;
            // Updates are stopped before any list entry is replaced, so the replacement happens
            // while StopUpdate is in effect.
            StopUpdate(null, new MyEventArgs());
            // The result separates a direct user click (first branch in each case) from a check
            // that reached the node by cascading from a parent or child (the else branches).
            bool isNodeClicked = QuameTix.JalvirixUtils.CommonUtils.TriStateTreeViewNodeClicked(tv_devices, selectedNode);
            switch (selectedNode.Level)
            {
                //ID 0 --> PORT
                case 0:
                    // A port-level check resets both counters, so the cascade into that port's
                    // children starts counting from zero.
                    if (!AutoCheckNode)
                    {
                        updateDevCounter = 0;
                        updateInstanceCounter = 0;
                    }
                    break;

                //ID 1 --> DALI SERVICES
                case 1:
                    //DALI
                    if (selectedNode.Index == 0)
                    {
                        if (AutoCheckNode == false)
                        {
                            // Starting at -1 lines the count up with the Count - 1 test on ECG
                            // nodes: for three ECGs a one-visit-per-child cascade gives 0, 1, 2,
                            // and only the third matches 3 - 1 = 2 and passes true.
                            updateDevCounter = -1;
                        }
                    }
                    //INPUT DEVICES
                    else if (selectedNode.Index == 1)
                    {
                        if (AutoCheckNode == false)
                        {
                            // Input devices start at 0 because their test compares against Count
                            // itself: with two devices the counter reaches 1 and then 2, and only
                            // the second matches.
                            updateDevCounter = 0;
                            updateInstanceCounter = -1;
                        }
                    }
                    break;

                //ID 2 --> DALI/INPUT DEVICE
                case 2:
                    //If the node is DALI node
                    if (selectedNode.Parent.Index == 0)
                    {
                        // For an ECG node the grandparent is the port, so its index picks the port
                        // in _portList.
                        int portIndex = selectedNode.Parent.Parent.Index;
                        int ecgIndex = selectedNode.Index;
                        //If is a direct click 
                        if (isNodeClicked && !AutoCheckNode)
                        {
                            // The entry is rebuilt from the current one and stored back in the
                            // same slot, and the handler receives the stored object. An ECG counts
                            // as enabled only when fully Checked.
                            DaliEcg newEcg = new DaliEcg(_portList[portIndex].EcgList[ecgIndex]);
                            newEcg.Enabled = tv_devices.GetChecked(selectedNode) == TriStateTreeView.CheckState.Checked;
                            _portList[portIndex].EcgList[ecgIndex] = newEcg;
                            toggleDali(_portList[portIndex].EcgList[ecgIndex], new MyEventArgs(portIndex, ecgIndex, true));
                        }
                        //If is automatically update
                        else if (!AutoCheckNode)
                        {
                            // Each cascaded ECG bumps the shared counter. All but the last pass
                            // false and the last passes true, so the final step runs once per
                            // group.
                            updateDevCounter++;
                            DaliEcg newEcg = new DaliEcg(_portList[portIndex].EcgList[ecgIndex]);
                            newEcg.Enabled = tv_devices.GetChecked(selectedNode) == TriStateTreeView.CheckState.Checked;
                            _portList[portIndex].EcgList[ecgIndex] = newEcg;
                            if (updateDevCounter == (selectedNode.Parent.Nodes.Count - 1))
                            {
                                toggleDali(_portList[portIndex].EcgList[ecgIndex], new MyEventArgs(portIndex, ecgIndex, true));
                            }
                            else
                            {
                                toggleDali(_portList[portIndex].EcgList[ecgIndex], new MyEventArgs(portIndex, ecgIndex, false));
                            }
                        }
                    }
                    //If the node is Input Device
                    else if (selectedNode.Parent.Index == 1)
                    {
                        int portIndex = selectedNode.Parent.Parent.Index;
                        int instanceDevIndex = selectedNode.Index;

                        if (!AutoCheckNode)
                        {
                            // Every input device node reached here resets the instance counter, so
                            // its own instances count from zero when the cascade continues down to
                            // them.
                            updateInstanceCounter = 0;
                        }
                        //If is a direct click 
                        if (isNodeClicked && !AutoCheckNode)
                        {
                            DaliInputDevice newInputDev = new DaliInputDevice(_portList[portIndex].InputDeviceList[instanceDevIndex]);

                            // Unlike ECGs and instances, an input device is enabled in both the
                            // Checked and Indeterminate states. Only Unchecked disables it, so a
                            // device with only some instances checked stays enabled.
                            newInputDev.Enabled = !(tv_devices.GetChecked(selectedNode) == TriStateTreeView.CheckState.Unchecked);
                            _portList[portIndex].InputDeviceList[instanceDevIndex] = newInputDev;
                            toggleInputDevice(_portList[portIndex].InputDeviceList[instanceDevIndex], new MyEventArgs(portIndex, instanceDevIndex, true));
                        }
                        //If is automatically update
                        else if (!AutoCheckNode)
                        {
                            // Cascaded input devices share updateDevCounter with ECGs. The test
                            // against the full Count makes the last device of a group pass true.
                            updateDevCounter++;
                            DaliInputDevice newInputDev = new DaliInputDevice(_portList[portIndex].InputDeviceList[instanceDevIndex]);

                            newInputDev.Enabled = !(tv_devices.GetChecked(selectedNode) == TriStateTreeView.CheckState.Unchecked);
                            _portList[portIndex].InputDeviceList[instanceDevIndex] = newInputDev;
                            if (updateDevCounter == (selectedNode.Parent.Nodes.Count))
                            {
                                toggleInputDevice(_portList[portIndex].InputDeviceList[instanceDevIndex], new MyEventArgs(portIndex, instanceDevIndex, true));
                            }
                            else
                            {
                                toggleInputDevice(_portList[portIndex].InputDeviceList[instanceDevIndex], new MyEventArgs(portIndex, instanceDevIndex, false));
                            }
                        }
                    }
                    break;

                //ID 3 --> DALI/INPUT DEVICE INSTANCE
                case 3:
                    //Input Device Control
                    int portInstanceIndex = selectedNode.Parent.Parent.Parent.Index;
                    // For an instance the path is port, service group, input device, instance, so
                    // the device index is the parent's index and the port is three levels up.
                    int inputDevInstanceIndex = selectedNode.Parent.Index;
                    int instanceIndex = selectedNode.Index;
                    //If is a direct click 
                    if (isNodeClicked && !AutoCheckNode)
                    {
                        // Instances need a fully Checked state to be enabled. The rebuilt instance
                        // replaces the entry inside the device's Instances list.
                        DaliInstance newIntance = new DaliInstance(_portList[portInstanceIndex].InputDeviceList[inputDevInstanceIndex].Instances[instanceIndex]);
                        newIntance.Enabled = tv_devices.GetChecked(selectedNode) == TriStateTreeView.CheckState.Checked;
                        _portList[portInstanceIndex].InputDeviceList[inputDevInstanceIndex].Instances[instanceIndex] = newIntance;
                        toggleInstance(_portList[portInstanceIndex].InputDeviceList[inputDevInstanceIndex].Instances[instanceIndex], new MyEventArgs(portInstanceIndex, inputDevInstanceIndex, instanceIndex, true));
                    }
                    //If is automatically update
                    else if (!AutoCheckNode)
                    {
                        updateInstanceCounter++;
                        DaliInstance newIntance = new DaliInstance(_portList[portInstanceIndex].InputDeviceList[inputDevInstanceIndex].Instances[instanceIndex]);
                        newIntance.Enabled = tv_devices.GetChecked(selectedNode) == TriStateTreeView.CheckState.Checked;
                        _portList[portInstanceIndex].InputDeviceList[inputDevInstanceIndex].Instances[instanceIndex] = newIntance;
                        if (updateInstanceCounter == (selectedNode.Parent.Nodes.Count))
                        {
                            toggleInstance(_portList[portInstanceIndex].InputDeviceList[inputDevInstanceIndex].Instances[instanceIndex], new MyEventArgs(portInstanceIndex, inputDevInstanceIndex, instanceIndex, true));
                        }
                        else
                        {
                            toggleInstance(_portList[portInstanceIndex].InputDeviceList[inputDevInstanceIndex].Instances[instanceIndex], new MyEventArgs(portInstanceIndex, inputDevInstanceIndex, instanceIndex, false));
                        }
                    }
                    break;

                //Default
                default:
                    break;
            }
        }

        /// <summary>
        /// Mirrors currentNode's check state onto the other selected nodes. This happens only when
        /// more than one node is selected, the level allows it, and every selected node shares
        /// currentNode's level and parent. If any node fails the test the method returns with
        /// nothing changed.
        /// </summary>
        private void CheckMultiselectionNodes(TreeNode currentNode, List<TreeNode> selectedNodes)
        {
            //If the number of nodes is bigger than 1
            if (selectedNodes.Count > 1)
            {
                //If the nodes are allowing multi changes
                if (CheckNodeAllowsMultiChange(currentNode))
                {
                    //Check if the nodes are in same level, same parent
                    foreach (TreeNode selectedNode in selectedNodes)
                    {
                        // One node from another level or another parent cancels the whole change.
                        // This stops a check from spreading between ECGs and input devices, or
                        // across ports.
                        if (selectedNode.Level != currentNode.Level)
                        {
                            return;
                        }
                        else
                        {
                            if (selectedNode.Parent != currentNode.Parent)
                            {
                                return;
                            }
                        }
                    }
                    // automaticCheckingNode is true only while the SetChecked calls below run, and
                    // is reset straight after the loop.
                    automaticCheckingNode = true;
                    //If the multi selection is allowed, check/uncheck the selected nodes
                    foreach (TreeNode selectedNode in selectedNodes)
                    {
                        if (selectedNode != currentNode)
                        {
                            // currentNode itself is skipped, and nodes already in the same state
                            // are not set again, so they raise no further check change.
                            TriStateTreeView.CheckState currentNodeChecked = tv_devices.GetChecked(currentNode);
                            if (tv_devices.GetChecked(selectedNode) != currentNodeChecked)
                            {
                                // Set the selected node with the same state as the current node
                                tv_devices.SetChecked(selectedNode, currentNodeChecked);
                            }
                        }
                    }
                    automaticCheckingNode = false;
                }
            }
        }

        /// <summary>
        /// Defines if a node can be modified in multiselection mode
        /// </summary>
        /// <param name="currentNode">node source to check</param>
        /// <returns>true if the node allows multiselection changes</returns>
        private bool CheckNodeAllowsMultiChange(TreeNode currentNode)
        {
            // Only levels 2 (ECGs, input devices) and 3 (instances) take part in multiselection.
            // Ports, service groups and any deeper level return false.
            switch (currentNode.Level)
            {
                case 0:
                    //Ports
                    return false;
                case 1:
                    //Device Type
                    return false;
                case 2:
                    //ECG / Input Devices
                    return true;
                case 3:
                    //Instance Input Device
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Repaints the selected node in highlight colours when the tree validates, so the
        /// selection still shows after focus moves to the editor panels. With no selected node the
        /// property access throws, and the exception is logged instead of cancelling validation.
        /// </summary>
        private void tv_devices_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                tv_devices.SelectedNode.BackColor = SystemColors.Highlight;
                tv_devices.SelectedNode.ForeColor = Color.White;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Opens the fast fade time dialog modally, centred on this form. The using block disposes
        /// it once it closes.
        /// </summary>
        private void b_fastFadeInfo_Click(object sender, EventArgs e)
        {
            using (frmDaliFastFadeTime frm = new frmDaliFastFadeTime())
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Refreshes the ECG editor for the newly chosen type. The selected node must be an ECG
        /// node at level 2, since its grandparent is read as the port. The stored Type is not
        /// changed here; SaveECGInformation does that for "cb_ecgType".
        /// </summary>
        private void cb_ecgType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index-to-type mapping also takes EnableRtFeatures, so the same index can give
            // different types depending on that setting.
            DaliTypeEcg daliEcgType = JalvirixDali.GetECGTypeFromIndex(cb_ecgType.SelectedIndex, EnableRtFeatures);
            int portIndex = tv_devices.SelectedNode.Parent.Parent.Index;
            int ecgId = tv_devices.SelectedNode.Index;

            if (daliEcgType != _portList[portIndex].EcgList[ecgId].Type)
            {
              // Default additional types are reset only when the chosen type differs from the
              // stored one. Reselecting the current type keeps whatever additional types the ECG
              // already has.
              UpdateAdditionalTypesByType(daliEcgType, portIndex, ecgId);
            }

            // Panel visibility goes first, then the additional panels, which read the ECG's
            // AdditionalTypes possibly replaced just above, then their text.
            SetVisiblePanelsByEcg(daliEcgType);           
            ShowAdditionalPanels(_portList[portIndex].EcgList[ecgId].AdditionalTypes, daliEcgType);
            SetAdditionalTypesText(portIndex, ecgId);
        }

        /// <summary>
        /// Replaces the ECG's AdditionalTypes with the defaults for the type only when its short
        /// address is negative. ECGs with an address of zero or more keep their current dictionary.
        /// </summary>
        private void UpdateAdditionalTypesByType(DaliTypeEcg type, int portIndex, int id)
        {
            if (_portList[portIndex].EcgList[id].ShortAddress < 0)
            {
                _portList[portIndex].EcgList[id].AdditionalTypes = SetAdditionalTypes(type);
            }            
        }

       

        /// <summary>
        /// Builds the default additional-type map, keyed by each type's value from
        /// GetEcgTypeXblValue with every flag false. EMERGENCY and COLOUR get four keys (LED,
        /// FLUORESCENT, ENERGY_REPORT, DIAGNOSTIC), and every other type gets just the last two.
        /// Dictionary.Add throws on a repeated key, so these four values must be distinct.
        /// </summary>
        private Dictionary<int, bool> SetAdditionalTypes(DaliTypeEcg daliEcgType)
        {
            Dictionary<int, bool> AdditionalTypes = new Dictionary<int, bool>();
            switch (daliEcgType)
            {
                case DaliTypeEcg.EMERGENCY:
                    AdditionalTypes.Add(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.LED), false);
                    AdditionalTypes.Add(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.FLUORESCENT), false);
                    break;
                case DaliTypeEcg.COLOUR:
                    AdditionalTypes.Add(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.LED), false);
                    AdditionalTypes.Add(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.FLUORESCENT), false);
                    break;
                default:
                    break;
            }
            AdditionalTypes.Add(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.ENERGY_REPORT), false);
            AdditionalTypes.Add(JalvirixDali.GetEcgTypeXblValue(DaliTypeEcg.DIAGNOSTIC), false);
            return AdditionalTypes;
        }

        /// <summary>
        /// Shows the detail panel for one ECG type and hides the other three. COLOUR also shows the
        /// colour-type panel and chooses between the RGB and colour-temperature panels from
        /// cb_colorType. Any other type hides all four type panels and p_colorType but leaves
        /// p_colourRGB and p_colorTemp as they were.
        /// </summary>
        private void SetVisiblePanelsByEcg(DaliTypeEcg type)
        {
            switch (type)
            {
                case DaliTypeEcg.EMERGENCY:
                    p_emergLights.Visible = true;
                    p_ledModules.Visible = false;
                    p_fluorescent.Visible = false;
                    p_ecgColour.Visible = false;
                    p_colorType.Visible = false;
                    break;
                case DaliTypeEcg.FLUORESCENT:
                    p_emergLights.Visible = false;
                    p_ledModules.Visible = false;
                    p_fluorescent.Visible = true;
                    p_ecgColour.Visible = false;
                    p_colorType.Visible = false;
                    break;
                case DaliTypeEcg.LED:
                    p_emergLights.Visible = false;
                    p_ledModules.Visible = true;
                    p_fluorescent.Visible = false;
                    p_ecgColour.Visible = false;
                    p_colorType.Visible = false;
                    break;
                case DaliTypeEcg.COLOUR:
                    p_emergLights.Visible = false;
                    p_ledModules.Visible = false;
                    p_fluorescent.Visible = false;
                    p_ecgColour.Visible = true;
                    // SelectedIndex is cast straight to DaliTypeColor, so combo order must match
                    // the enum. -1 (no selection) or an unlisted index hits the default and leaves
                    // the RGB and temperature panels unchanged.
                    DaliTypeColor colorType = (DaliTypeColor)cb_colorType.SelectedIndex;
                    p_colorType.Visible = true;
                    switch (colorType)
                    {
                        case DaliTypeColor.RGB:
                            p_colourRGB.Visible = true;
                            p_colorTemp.Visible = false;
                            break;
                        case DaliTypeColor.RGBW:
                            p_colourRGB.Visible = true;
                            p_colorTemp.Visible = false;
                            break;
                        case DaliTypeColor.TUNEABLE_WHITE:
                            p_colourRGB.Visible = false;
                            p_colorTemp.Visible = true;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    p_emergLights.Visible = false;
                    p_ledModules.Visible = false;
                    p_fluorescent.Visible = false;
                    p_colorType.Visible = false;
                    p_ecgColour.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Same RGB/temperature switch as in SetVisiblePanelsByEcg, but only RGB and RGBW go on to
        /// refill the colour text boxes. TUNEABLE_WHITE and unknown indexes return early, and
        /// TUNEABLE_WHITE also swaps the panels first.
        /// </summary>
        private void cb_colorType_SelectedIndexChanged(object sender, EventArgs e)
        {
            DaliTypeColor colorType = (DaliTypeColor)cb_colorType.SelectedIndex;
            p_colorType.Visible = true;
            switch (colorType)
            {
                case DaliTypeColor.RGB:
                    p_colourRGB.Visible = true;
                    p_colorTemp.Visible = false;
                    break;
                case DaliTypeColor.RGBW:
                    p_colourRGB.Visible = true;
                    p_colorTemp.Visible = false;
                    break;
                case DaliTypeColor.TUNEABLE_WHITE:
                    p_colourRGB.Visible = false;
                    p_colorTemp.Visible = true;
                    return;
                default:
                    return;
            }
            FormatColorControl(colorType);
        }

        /// <summary>
        /// Writes the power-on and system-fail colours of the selected ECG into their text boxes.
        /// RGBW appends the white channel as two uppercase hex digits after the RGB text, so a
        /// white value of 10 adds "0A" after the stored colour. Other types show "#" plus the
        /// colour alone.
        /// </summary>
        private void FormatColorControl(DaliTypeColor colorType)
        {
            // stopLoading stays true while the boxes are written. The finally block clears it even
            // if the selected-node lookup or list indexing throws, and that exception is swallowed
            // with the boxes left as they were.
            stopLoading = true;
            try
            {
                int portIndex = tv_devices.SelectedNode.Parent.Parent.Index;
                int ecgId = tv_devices.SelectedNode.Index;
                if (colorType == DaliTypeColor.RGBW)
                {
                    tb_colourPowerOn.Text = "#" + _portList[portIndex].EcgList[ecgId].PowerOnColour + _portList[portIndex].EcgList[ecgId].PowerOnColourWhite.ToString("X2");
                }
                else
                {
                    tb_colourPowerOn.Text = "#" + _portList[portIndex].EcgList[ecgId].PowerOnColour;
                }
                if (colorType == DaliTypeColor.RGBW)
                {
                    tb_systemFailColour.Text = "#" + _portList[portIndex].EcgList[ecgId].SystemFailColour + _portList[portIndex].EcgList[ecgId].SystemFailColourWhite.ToString("X2");
                }
                else
                {
                    tb_systemFailColour.Text = "#" + _portList[portIndex].EcgList[ecgId].SystemFailColour;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                stopLoading = false;
            }
        }

        /// <summary>
        /// Rebuilds the instance panels for the chosen instance type unless SkipEvents is set.
        /// Everything is hidden first, then each known type shows its own panel plus the
        /// application-controller panels. AdaptEventsActiveLabel runs for every type, including
        /// unknown ones.
        /// </summary>
        private void cb_instanceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SkipEvents == false)
            {
                DaliInstanceType type = GetInstanceTypeFromIndex(cb_instanceType.SelectedIndex);
                HideControls();
                switch (type)
                {
                    case DaliInstanceType.PUSH_BUTTONS:
                        SetApplicationControllerPanel(type);
                        p_instancePushButton.Visible = true;
                        break;
                    case DaliInstanceType.ABSOLUTE_ID:
                        SetApplicationControllerPanel(type);
                        p_instanceAbsInput.Visible = true;
                        break;
                    case DaliInstanceType.OCCUPANCY:
                        SetApplicationControllerPanel(type);
                        p_instanceOccupancy.Visible = true;
                        break;
                    case DaliInstanceType.LIGHT:
                        SetApplicationControllerPanel(type);
                        p_instanceLight.Visible = true;
                        break;
                    default:
                        break;
                }
                AdaptEventsActiveLabel(type);
            }
        }

        /// <summary>
        /// Hides every instance-specific panel, including the application-controller and BMS
        /// panels, so the type switch can show only what the new type needs.
        /// </summary>
        private void HideControls()
        {
            p_instanceOccupancy.Visible = false;
            p_instanceLight.Visible = false;
            p_instancePushButton.Visible = false;
            p_instanceAbsInput.Visible = false;
            p_applicationController.Visible = false;
            p_bmsAbsInput.Visible = false;
            p_bmsPushButton.Visible = false;
            p_bmsBitEvent.Visible = false;
        }

        /// <summary>
        /// Sets the application-controller title, label and tooltip text for the type. ABSOLUTE_ID
        /// also shows the BMS absolute-input panel, and PUSH_BUTTONS shows the BMS push-button and
        /// bit-event panels. For OCCUPANCY and LIGHT the controller panel appears only when
        /// EnableRtFeatures is true. Unknown types change nothing.
        /// </summary>
        private void SetApplicationControllerPanel(DaliInstanceType type)
        {
            switch (type)
            {
                case DaliInstanceType.ABSOLUTE_ID:
                    lbl_titleAppController.Text = Resources.lbl_titleAppControllerAbs;
                    lbl_appController.Text = Resources.lbl_appControllerAbs;
                    tt_externalDALI.SetToolTip(b_applicationController, Resources.tt_b_applicationControllerAbs);
                    p_bmsAbsInput.Visible = true;
                    p_applicationController.Visible = true;
                    break;
                case DaliInstanceType.PUSH_BUTTONS:
                    lbl_titleAppController.Text = Resources.lbl_titleAppControllerPush;
                    lbl_appController.Text = Resources.lbl_appControllerPush;
                    tt_externalDALI.SetToolTip(b_applicationController, Resources.tt_b_applicationControllerPush);
                    p_bmsPushButton.Visible = true;
                    p_bmsBitEvent.Visible = true;
                    p_applicationController.Visible = true;
                    break;
                case DaliInstanceType.OCCUPANCY:
                    lbl_titleAppController.Text = Resources.lbl_titleAppControllerOcc;
                    lbl_appController.Text = Resources.lbl_appControllerOcc;
                    tt_externalDALI.SetToolTip(b_applicationController, Resources.tt_b_applicationControllerOcc);
                    p_applicationController.Visible = EnableRtFeatures;
                    break;
                case DaliInstanceType.LIGHT:
                    lbl_titleAppController.Text = Resources.lbl_titleAppControllerLight;
                    lbl_appController.Text = Resources.lbl_appControllerLight;
                    tt_externalDALI.SetToolTip(b_applicationController, Resources.tt_b_applicationControllerLight);
                    p_applicationController.Visible = EnableRtFeatures;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies the value of one edited control, picked by its Name, into a rebuilt copy of the
        /// ECG and stores that copy. It returns false when the control's value equals the stored
        /// one. In that case the copy is dropped, and with it the ModifiedToSend flag set at the
        /// top. A control name not listed still stores the copy and returns true.
        /// </summary>
        private bool SaveECGInformation(int portIndex, int selectedIndex, Control ctrl)
        {
            DaliEcg newEcg = new DaliEcg(_portList[portIndex].EcgList[selectedIndex]);
            // ModifiedToSend is set on the copy before the value comparison, so it reaches
            // _portList only when the method goes on to store the copy and return true.
            if (AreParametersModified(ctrl.Name))
            {
                newEcg.ModifiedToSend = true;
            }
            switch (ctrl.Name)
            {
                case "tb_ecgName":
                    if (newEcg.Description == this.tb_ecgName.Text)
                    {
                        return false;
                    }
                    newEcg.Description = this.tb_ecgName.Text;
                    break;
                case "cb_ecgType":
                    DaliTypeEcg type = JalvirixDali.GetECGTypeFromIndex(cb_ecgType.SelectedIndex, EnableRtFeatures);
                    if (newEcg.Type == type)
                    {
                        return false;
                    }
                    newEcg.Type = type;
                    break;
                case "cb_colorType":
                    // Changing the colour type swaps the two types in SupportedColorTypes. For
                    // example, with ColourType RGB and RGBW chosen, RGBW is removed, RGB is added,
                    // and ColourType becomes RGBW.
                    if ((int)newEcg.ColourType == cb_colorType.SelectedIndex)
                    {
                        return false;
                    }
                    else
                    {
                        newEcg.SupportedColorTypes.Remove((DaliTypeColor)cb_colorType.SelectedIndex);
                        newEcg.SupportedColorTypes.Add(newEcg.ColourType);
                        newEcg.ColourType = (DaliTypeColor)cb_colorType.SelectedIndex;
                    }
                    break;
                case "l_shrtAddress":
                    // The short address label text is parsed once for the comparison and again for
                    // the assignment.
                    if (newEcg.ShortAddress == JalvirixDali.GetShortAddressFromString(l_shrtAddress.Text))
                    {
                        return false;
                    }
                    newEcg.ShortAddress = JalvirixDali.GetShortAddressFromString(l_shrtAddress.Text);
                    break;
                case "nb_ecgMinLevel":
                    // Numeric boxes hold decimals. Level fields are compared and stored as double,
                    // while time and count fields below are cast to int, which truncates any
                    // fraction (3.7 becomes 3).
                    if (newEcg.MinLevel == (double)nb_ecgMinLevel.Value)
                    {
                        return false;
                    }
                    newEcg.MinLevel = (double)nb_ecgMinLevel.Value;
                    break;
                case "nb_ecgMaxLevel":
                    if (newEcg.MaxLevel == (double)nb_ecgMaxLevel.Value)
                    {
                        return false;
                    }
                    newEcg.MaxLevel = (double)nb_ecgMaxLevel.Value;
                    break;
                case "nb_ecgPowerLevel":
                    if (newEcg.PowerLevel == (double)nb_ecgPowerLevel.Value)
                    {
                        return false;
                    }
                    newEcg.PowerLevel = (double)nb_ecgPowerLevel.Value;
                    break;
                case "nb_ecgSysFail":
                    if (newEcg.FailLevel == (double)nb_ecgSysFail.Value)
                    {
                        return false;
                    }
                    newEcg.FailLevel = (double)nb_ecgSysFail.Value;
                    break;
                case "cb_ecgFadeRate":
                    if ((int)newEcg.FadeRate == cb_ecgFadeRate.SelectedIndex)
                    {
                        return false;
                    }
                    newEcg.FadeRate = (DaliEcgFadeRate)cb_ecgFadeRate.SelectedIndex;
                    break;
                case "cb_ecgFadeTime":
                    if ((int)newEcg.FadeTime == cb_ecgFadeTime.SelectedIndex)
                    {
                        return false;
                    }
                    newEcg.FadeTime = (DaliEcgFadeTime)cb_ecgFadeTime.SelectedIndex;
                    break;
                case "cb_pwrOnDisabled":
                    if (newEcg.PowerDisabled == cb_pwrOnDisabled.Checked)
                    {
                        return false;
                    }
                    newEcg.PowerDisabled = cb_pwrOnDisabled.Checked;
                    break;
                case "cb_failLvlDisabled":
                    if (newEcg.FailDisabled == cb_failLvlDisabled.Checked)
                    {
                        return false;
                    }
                    newEcg.FailDisabled = cb_failLvlDisabled.Checked;
                    break;
                case "cb_ecgDimmingCurve":
                    if ((int)newEcg.DimmingCurve == cb_ecgDimmingCurve.SelectedIndex)
                    {
                        return false;
                    }
                    newEcg.DimmingCurve = (DALIDimmingCurve)cb_ecgDimmingCurve.SelectedIndex;
                    break;
                case "cb_ecgFastFadeTRange":
                    if (newEcg.FastFadeTime == cb_ecgFastFadeTRange.SelectedIndex)
                    {
                        return false;
                    }
                    newEcg.FastFadeTime = cb_ecgFastFadeTRange.SelectedIndex;
                    break;
                case "nb_ecgBurnTime":
                    if (newEcg.BurnInTime == (int)nb_ecgBurnTime.Value)
                    {
                        return false;
                    }
                    newEcg.BurnInTime = (int)nb_ecgBurnTime.Value;
                    break;
                case "rb_autoBurnInON":
                    // Each radio pair writes one flag: the ON/Enabled/Yes button stores its
                    // Checked value, and its partner stores the inverse, so either button reports
                    // the same setting.
                    if (newEcg.AutoBurnIn == rb_autoBurnInON.Checked)
                    {
                        return false;
                    }
                    newEcg.AutoBurnIn = rb_autoBurnInON.Checked;
                    break;
                case "rb_autoBurnInOFF":
                    if (newEcg.AutoBurnIn == !rb_autoBurnInOFF.Checked)
                    {
                        return false;
                    }
                    newEcg.AutoBurnIn = !rb_autoBurnInOFF.Checked;
                    break;
                case "nb_ecgProlongTime":
                    if (newEcg.ProlongMinutes == (int)nb_ecgProlongTime.Value)
                    {
                        return false;
                    }
                    newEcg.ProlongMinutes = (int)nb_ecgProlongTime.Value;
                    break;
                case "nb_ecgDurationTest":
                    if (newEcg.WeeksDurationTest == (int)nb_ecgDurationTest.Value)
                    {
                        return false;
                    }
                    newEcg.WeeksDurationTest = (int)nb_ecgDurationTest.Value;
                    break;
                case "nb_ecgFunctionTest":
                    if (newEcg.DaysFunctionTest == (int)nb_ecgFunctionTest.Value)
                    {
                        return false;
                    }
                    newEcg.DaysFunctionTest = (int)nb_ecgFunctionTest.Value;
                    break;
                case "nb_ecgTestExecutionTout":
                    if (newEcg.ToutExecutionTest == (int)nb_ecgTestExecutionTout.Value)
                    {
                        return false;
                    }
                    newEcg.ToutExecutionTest = (int)nb_ecgTestExecutionTout.Value;
                    break;
                case "nb_ecgEmergLevel":
                    if (newEcg.EmgLevel == (double)nb_ecgEmergLevel.Value)
                    {
                        return false;
                    }
                    newEcg.EmgLevel = (double)nb_ecgEmergLevel.Value;
                    break;
                case "rb_ecgAutoTestEnabled":
                    if (newEcg.TestAvailable == rb_ecgAutoTestEnabled.Checked)
                    {
                        return false;
                    }
                    newEcg.TestAvailable = rb_ecgAutoTestEnabled.Checked;
                    break;
                case "rb_ecgAutoTestDisabled":
                    if (newEcg.TestAvailable == !rb_ecgAutoTestDisabled.Checked)
                    {
                        return false;
                    }
                    newEcg.TestAvailable = !rb_ecgAutoTestDisabled.Checked;
                    break;
                case "rb_emgLevelYes":
                    if (newEcg.EmgLevelAvailable == rb_emgLevelYes.Checked)
                    {
                        return false;
                    }
                    newEcg.EmgLevelAvailable = rb_emgLevelYes.Checked;
                    break;
                case "rb_emgLevelNo":
                    if (newEcg.EmgLevelAvailable == !rb_emgLevelNo.Checked)
                    {
                        return false;
                    }
                    newEcg.EmgLevelAvailable = !rb_emgLevelNo.Checked;
                    break;
                case "tb_colourPowerOn":
                    // The "#" prefix is removed before conversion. In RGB mode only the colour is
                    // compared and stored. Every other colour type also compares and stores the
                    // white channel parsed from the same text.
                    if (newEcg.ColourType == DaliTypeColor.RGB)
                    {
                        if (newEcg.PowerOnColour == JalvirixDali.ConvertHexToRgb(tb_colourPowerOn.Text.Replace("#", "")))
                        {
                            return false;
                        }
                        newEcg.PowerOnColour = JalvirixDali.ConvertHexToRgb(tb_colourPowerOn.Text.Replace("#", ""));
                    }
                    else
                    {
                        if (newEcg.PowerOnColour == JalvirixDali.ConvertHexToRgb(tb_colourPowerOn.Text.Replace("#", "")) && newEcg.PowerOnColourWhite == JalvirixDali.ConvertHexToWhite(tb_colourPowerOn.Text.Replace("#", "")))
                        {
                            return false;
                        }
                        newEcg.PowerOnColour = JalvirixDali.ConvertHexToRgb(tb_colourPowerOn.Text.Replace("#", ""));
                        newEcg.PowerOnColourWhite = JalvirixDali.ConvertHexToWhite(tb_colourPowerOn.Text.Replace("#", ""));
                    }
                    break;
                case "tb_systemFailColour":
                    // The system-fail colour always compares and stores both the colour and the
                    // white channel, whatever the ECG's colour type.
                    if (newEcg.SystemFailColour == JalvirixDali.ConvertHexToRgb(tb_systemFailColour.Text.Replace("#", "")) && newEcg.SystemFailColourWhite == JalvirixDali.ConvertHexToWhite(tb_systemFailColour.Text.Replace("#", "")))
                    {
                        return false;
                    }
                    newEcg.SystemFailColour = JalvirixDali.ConvertHexToRgb(tb_systemFailColour.Text.Replace("#", ""));
                    newEcg.SystemFailColourWhite = JalvirixDali.ConvertHexToWhite(tb_systemFailColour.Text.Replace("#", ""));
                    break;
                case "rb_powerOnLastValueColour":
                    if (newEcg.ColourBehaviourKeepLastValue == rb_powerOnLastValueColour.Checked)
                    {
                        return false;
                    }
                    newEcg.ColourBehaviourKeepLastValue = rb_powerOnLastValueColour.Checked;
                    break;
                case "rb_powerOnColour":
                    if (newEcg.ColourBehaviourPowerOnColour == rb_powerOnColour.Checked)
                    {
                        return false;
                    }
                    newEcg.ColourBehaviourPowerOnColour = rb_powerOnColour.Checked;
                    break;
                case "rb_transactionsActiveColour":
                    // The result here depends only on the stored flag: an already active value
                    // returns false whatever the button shows. Otherwise the button's Checked
                    // state is stored.
                    if (newEcg.ColourTransactionsActive)
                    {
                        return false;
                    }
                    newEcg.ColourTransactionsActive = rb_transactionsActiveColour.Checked;
                    break;
                case "rb_transactionsInactiveColour":
                    if (!newEcg.ColourTransactionsActive)
                    {
                        return false;
                    }
                    newEcg.ColourTransactionsActive = !rb_transactionsInactiveColour.Checked;
                    break;
                case "nb_powerOnColour":
                    // The int property is widened to decimal for the comparison, and the value
                    // stored is the numeric box's value cast back to int.
                    if (newEcg.PowerOnColourInt == nb_powerOnColour.Value)
                    {
                        return false;
                    }
                    newEcg.PowerOnColourInt = (int)nb_powerOnColour.Value;
                    break;
                case "nb_systemFailColour":
                    if (newEcg.SystemFailColourInt == nb_systemFailColour.Value)
                    {
                        return false;
                    }
                    newEcg.SystemFailColourInt = (int)nb_systemFailColour.Value;
                    break;
                case "nb_MinColourRange":
                    if (newEcg.MinColourRangeInt == nb_MinColourRange.Value)
                    {
                        return false;
                    }
                    newEcg.MinColourRangeInt = (int)nb_MinColourRange.Value;
                    break;
                case "nb_maxColourRange":
                    if (newEcg.MaxColourRangeInt == nb_maxColourRange.Value)
                    {
                        return false;
                    }
                    newEcg.MaxColourRangeInt = (int)nb_maxColourRange.Value;
                    break;
                default:
                    break;
            }
            // The rebuilt ECG replaces the list entry, so the change takes effect only through
            // this assignment.
            _portList[portIndex].EcgList[selectedIndex] = newEcg;
            return true;
        }

        /// <summary>
        /// Same pattern as SaveECGInformation for input devices, covering only the description and
        /// short address controls. It returns false when the value is unchanged and sets no
        /// ModifiedToSend flag. Any other control name stores an unchanged copy and returns true.
        /// </summary>
        private bool SaveInputDeviceInformation(int portIndex, int selectedIndex, Control ctrl)
        {
            DaliInputDevice currentInputDevice = new DaliInputDevice(_portList[portIndex].InputDeviceList[selectedIndex]);
            switch (ctrl.Name)
            {
                case "tb_inputDeviceDescription":
                    if (currentInputDevice.Description == tb_inputDeviceDescription.Text)
                    {
                        return false;
                    }
                    currentInputDevice.Description = tb_inputDeviceDescription.Text;
                    break;
                case "l_inputDeviceSA":
                    // The short address label text is parsed with the same helper the ECG path
                    // uses, once to compare and once to store.
                    if (currentInputDevice.ShortAddress == JalvirixDali.GetShortAddressFromString(l_inputDeviceSA.Text))
                    {
                        return false;
                    }
                    currentInputDevice.ShortAddress = JalvirixDali.GetShortAddressFromString(l_inputDeviceSA.Text);
                    break;
                default:
                    break;
            }
            _portList[portIndex].InputDeviceList[selectedIndex] = currentInputDevice;
            return true;
        }
    }
}
