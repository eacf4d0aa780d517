/*
 * Builds the external DALI form's device tree from copies of the caller's ports, areas and nodes.
 * It also sets up tooltips, and hides or shows panels based on the RT feature flag and the install
 * mode. Each root node stands for one port and holds an ECG folder at index 0 and, when input
 * devices are enabled, an Input Devices folder at index 1 holding devices and their instances.
 * Selecting a node sends the loaders the node's depth and its ancestors' indices, so the tree
 * order must match the order of _portList. Expand and collapse handlers save TopNode beforehand
 * and restore it afterwards, which keeps the scroll position. InitializeInternalProtocol should
 * run before InitializeComms, and the port copy plus InitializeLicense before FillPortTreeView.
 */
using DeviceId.Components;
using SelroTor;
using LorriVia;
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmExternalDali : Form
    {
        /// <summary>
        /// Applies the custom tooltips
        /// </summary>
        private void SetCustomTooltips()
        {
            // Each control is paired with a resource string, and a few pairs below share one
            // string between two or more controls.
            tt_externalDALI.SetToolTip(b_scanDALI, Properties.Resources.tooltip_dl_b_scanDALI);
            tt_externalDALI.SetToolTip(tb_ecgName, Properties.Resources.tooltip_dl_tb_ecgName);
            tt_externalDALI.SetToolTip(cb_ecgType, Properties.Resources.tooltip_dl_cb_ecgType);
            tt_externalDALI.SetToolTip(tb_ecgPhysMinLvl, Properties.Resources.tooltip_dl_tb_ecgPhysMinLvl);
            tt_externalDALI.SetToolTip(nb_ecgMinLevel, Properties.Resources.tooltip_dl_nb_ecgMinLevel);
            tt_externalDALI.SetToolTip(nb_ecgMaxLevel, Properties.Resources.tooltip_dl_nb_ecgMaxLevel);
            tt_externalDALI.SetToolTip(nb_ecgPowerLevel, Properties.Resources.tooltip_dl_nb_ecgPowerLevel);
            tt_externalDALI.SetToolTip(nb_ecgSysFail, Properties.Resources.tooltip_dl_nb_ecgSysFail);
            tt_externalDALI.SetToolTip(cb_ecgFadeTime, Properties.Resources.tooltip_dl_cb_ecgFadeTime);
            tt_externalDALI.SetToolTip(cb_ecgFadeRate, Properties.Resources.tooltip_dl_cb_ecgFadeRate);
            tt_externalDALI.SetToolTip(b_ecgGroups, Properties.Resources.tooltip_dl_b_ecgGroups);
            tt_externalDALI.SetToolTip(b_ecgScenes, Properties.Resources.tooltip_dl_b_ecgScenes);
            tt_externalDALI.SetToolTip(nb_ecgProlongTime, Properties.Resources.tooltip_dl_nb_ecgProlongTime);
            tt_externalDALI.SetToolTip(nb_ecgTestExecutionTout, Properties.Resources.tooltip_dl_nb_ecgTestExecutionTout);
            tt_externalDALI.SetToolTip(rb_ecgAutoTestEnabled, Properties.Resources.tooltip_dl_rb_ecgAutoTestEnabled);
            // The Disabled radio button is given the Enabled tooltip text, so both choices of this
            // pair show the same description.
            tt_externalDALI.SetToolTip(rb_ecgAutoTestDisabled, Properties.Resources.tooltip_dl_rb_ecgAutoTestEnabled);
            tt_externalDALI.SetToolTip(nb_ecgDurationTest, Properties.Resources.tooltip_dl_nb_ecgDurationTest);
            tt_externalDALI.SetToolTip(nb_ecgFunctionTest, Properties.Resources.tooltip_dl_nb_ecgFunctionTest);
            tt_externalDALI.SetToolTip(rb_emgLevelYes, Properties.Resources.tooltip_dl_rb_emgLevelYes);
            // The No radio button reuses the Yes text, as with the auto-test pair above.
            tt_externalDALI.SetToolTip(rb_emgLevelNo, Properties.Resources.tooltip_dl_rb_emgLevelYes);
            tt_externalDALI.SetToolTip(tb_ecgMinEmgLvl, Properties.Resources.tooltip_dl_tb_ecgMinEmgLvl);
            tt_externalDALI.SetToolTip(tb_ecgMaxEmgLvl, Properties.Resources.tooltip_dl_tb_ecgMaxEmgLvl);
            tt_externalDALI.SetToolTip(nb_ecgEmergLevel, Properties.Resources.tooltip_dl_nb_ecgEmergLevel);
            tt_externalDALI.SetToolTip(cb_ecgDimmingCurve, Properties.Resources.tooltip_dl_cb_ecgDimmingCurve);
            tt_externalDALI.SetToolTip(cb_ecgFastFadeTRange, Properties.Resources.tooltip_dl_nb_ecgFastFadeTRange);
            tt_externalDALI.SetToolTip(tb_ecgMinFastFadeTime, Properties.Resources.tooltip_dl_tb_ecgMinFastFadeTime);
            tt_externalDALI.SetToolTip(b_addECG, Properties.Resources.tooltip_dl_b_addECG);
            tt_externalDALI.SetToolTip(b_ecgDelete, Properties.Resources.tooltip_dl_b_ecgDelete);
            tt_externalDALI.SetToolTip(nb_ecgToAdd, Properties.Resources.tooltip_dl_nb_ecgToAdd);
            tt_externalDALI.SetToolTip(b_manageGroups, Properties.Resources.tooltip_dl_b_manageGroups);
            tt_externalDALI.SetToolTip(b_manageScenes, Properties.Resources.tooltip_dl_b_manageScenes);
            tt_externalDALI.SetToolTip(cb_updateOnInit, Properties.Resources.tooltip_dl_cb_updateOnInit);
            // From here most tooltips come from the unqualified Resources class rather than
            // Properties.Resources; intesisLabel48 below still uses Properties.Resources.
            tt_externalDALI.SetToolTip(nb_timeInterFrame, Resources.tooltip_nb_timeInterFrame);
            tt_externalDALI.SetToolTip(nb_timeBetweenPollCycles, Resources.tooltip_nb_timeBetweenPollCycles);
            tt_externalDALI.SetToolTip(cb_dimmCurve, Resources.tooltip_cb_dimmCurve);
            tt_externalDALI.SetToolTip(cb_enableFailsafe, Resources.tooltip_cb_enableFailsafe);
            tt_externalDALI.SetToolTip(nb_failsafeLevel, Resources.tooltip_nb_failsafeLevel);
            tt_externalDALI.SetToolTip(tb_inputDeviceDescription, Resources.tt_tb_inputDeviceDescription);
            tt_externalDALI.SetToolTip(l_inputDeviceSA, Resources.tt_l_inputDeviceSA);
            tt_externalDALI.SetToolTip(nb_inputDeviceToAdd, Resources.tt_nb_inputDeviceToAdd);
            tt_externalDALI.SetToolTip(b_addInputDevice, Resources.tt_b_addInputDevice);
            tt_externalDALI.SetToolTip(b_inputDeviceDelete, Resources.tt_b_inputDeviceDelete);
            tt_externalDALI.SetToolTip(b_inputDeviceClone, Resources.tt_b_inputDeviceClone);
            // All three installation mode radio buttons share one tooltip text.
            tt_externalDALI.SetToolTip(rb_instModePolling, Resources.tt_rb_instMode);
            tt_externalDALI.SetToolTip(rb_instModeEvent, Resources.tt_rb_instMode);
            tt_externalDALI.SetToolTip(rb_instModeBoth, Resources.tt_rb_instMode);
            tt_externalDALI.SetToolTip(b_addInstance, Resources.tt_b_addInstance);
            tt_externalDALI.SetToolTip(nb_instancesToAdd, Resources.tt_nb_instancesToAdd);
            tt_externalDALI.SetToolTip(b_appControllerAll, Resources.tt_b_appControllerAll);
            tt_externalDALI.SetToolTip(b_inputDeviceCopy, Resources.tt_b_inputDeviceCopy);
            tt_externalDALI.SetToolTip(rb_managedByBMS, Resources.tt_rb_managedByBMS);
            tt_externalDALI.SetToolTip(rb_localManagement, Resources.tt_rb_localManagement);
            tt_externalDALI.SetToolTip(b_areaConfig, Resources.tt_b_areaConfig);
            tt_externalDALI.SetToolTip(rb_areaConfig, Resources.tt_rb_areaConfig);
            tt_externalDALI.SetToolTip(rb_groupConfig, Resources.tt_rb_groupConfig);
            tt_externalDALI.SetToolTip(intesisLabel48, Properties.Resources.tt_intesisLabel48);
            tt_externalDALI.SetToolTip(cb_instanceType, Resources.tt_cb_instanceType);
            tt_externalDALI.SetToolTip(tb_instanceName, Resources.tt_tb_instanceName);
            tt_externalDALI.SetToolTip(l_instanceNumber, Resources.tt_l_instanceNumber);
            tt_externalDALI.SetToolTip(rb_instActiveYes, Resources.tt_rb_instActive);
            tt_externalDALI.SetToolTip(rb_instActiveNo, Resources.tt_rb_instActive);
            tt_externalDALI.SetToolTip(l_instanceResolution, Resources.tt_l_instanceResolution);
            tt_externalDALI.SetToolTip(b_instanceDelete, Resources.tt_b_instanceDelete);
            tt_externalDALI.SetToolTip(b_instanceClone, Resources.tt_b_instanceClone);
            tt_externalDALI.SetToolTip(b_instanceCopy, Resources.tt_b_instanceCopy);
            //Occupancy sensor
            tt_externalDALI.SetToolTip(rb_instOccEvOccupiedYes, Resources.tt_rb_instOccEvOccupied);
            tt_externalDALI.SetToolTip(rb_instOccEvOccupiedNo, Resources.tt_rb_instOccEvOccupied);
            tt_externalDALI.SetToolTip(rb_instOccEvVacantYes, Resources.tt_rb_instOccEvVacant);
            tt_externalDALI.SetToolTip(rb_instOccEvVacantNo, Resources.tt_rb_instOccEvVacant);
            tt_externalDALI.SetToolTip(rb_instOccEvRepeatYes, Resources.tt_rb_instOccEvRepeat);
            tt_externalDALI.SetToolTip(rb_instOccEvRepeatNo, Resources.tt_rb_instOccEvRepeat);
            tt_externalDALI.SetToolTip(rb_instOccEvMovYes, Resources.tt_rb_instOccEvMov);
            tt_externalDALI.SetToolTip(rb_instOccEvMovNo, Resources.tt_rb_instOccEvMov);
            tt_externalDALI.SetToolTip(rb_instOccEvNoMovYes, Resources.tt_rb_instOccEvNoMov);
            tt_externalDALI.SetToolTip(rb_instOccEvNoMovNo, Resources.tt_rb_instOccEvNoMov);
            tt_externalDALI.SetToolTip(nb_instOccHoldtime, Resources.tt_nb_instOccHoldtime);
            tt_externalDALI.SetToolTip(cb_instOccHoldtimeDis, Resources.tt_cb_instOccHoldtimeDis);
            tt_externalDALI.SetToolTip(nb_instOccReporttime, Resources.tt_nb_instOccReporttime);
            tt_externalDALI.SetToolTip(cb_instOccReporttimeDis, Resources.tt_cb_instOccReporttimeDis);
            tt_externalDALI.SetToolTip(nb_instOccDeadtime, Resources.tt_nb_instOccDeadtime);
            //Light sensor
            tt_externalDALI.SetToolTip(rb_instLightEvIllumYes, Resources.tt_rb_instLightEvIllum);
            tt_externalDALI.SetToolTip(rb_instLightEvIllumNo, Resources.tt_rb_instLightEvIllum);
            tt_externalDALI.SetToolTip(nb_instLightReporttime, Resources.tt_nb_instLightReporttime);
            tt_externalDALI.SetToolTip(cb_instLightReporttimeDis, Resources.tt_cb_instLightReporttimeDis);
            tt_externalDALI.SetToolTip(nb_instLightDeadtime, Resources.tt_nb_instLightDeadtime);
            tt_externalDALI.SetToolTip(nb_instLightHysMin, Resources.tt_nb_instLightHysMin);
            tt_externalDALI.SetToolTip(nb_instLightHys, Resources.tt_nb_instLightHys);
            //Push button
            tt_externalDALI.SetToolTip(rb_inputValue, Resources.tt_rb_inputValue);
            tt_externalDALI.SetToolTip(rb_eventBitfield, Resources.tt_rb_eventBitfield);
            tt_externalDALI.SetToolTip(nb_eventTime, Resources.tt_nb_eventTime);
            tt_externalDALI.SetToolTip(rb_instPushEvButRelYes, Resources.tt_rb_instPushEvButRel);
            tt_externalDALI.SetToolTip(rb_instPushEvButRelNo, Resources.tt_rb_instPushEvButRel);
            tt_externalDALI.SetToolTip(rb_instPushEvButPressYes, Resources.tt_rb_instPushEvButPress);
            tt_externalDALI.SetToolTip(rb_instPushEvButPressNo, Resources.tt_rb_instPushEvButPress);
            tt_externalDALI.SetToolTip(rb_instPushEvShortPressYes, Resources.tt_rb_instPushEvShortPress);
            tt_externalDALI.SetToolTip(rb_instPushEvShortPressNo, Resources.tt_rb_instPushEvShortPress);
            tt_externalDALI.SetToolTip(rb_instPushEvDblPressYes, Resources.tt_rb_instPushEvDblPress);
            tt_externalDALI.SetToolTip(rb_instPushEvDblPressNo, Resources.tt_rb_instPushEvDblPress);
            tt_externalDALI.SetToolTip(rb_instPushEvLngPressStartYes, Resources.tt_rb_instPushEvLngPressStart);
            tt_externalDALI.SetToolTip(rb_instPushEvLngPressStartNo, Resources.tt_rb_instPushEvLngPressStart);
            tt_externalDALI.SetToolTip(rb_instPushEvLngPressRptYes, Resources.tt_rb_instPushEvLngPressRpt);
            tt_externalDALI.SetToolTip(rb_instPushEvLngPressRptNo, Resources.tt_rb_instPushEvLngPressRpt);
            tt_externalDALI.SetToolTip(rb_instPushEvPressStopYes, Resources.tt_rb_instPushEvPressStop);
            tt_externalDALI.SetToolTip(rb_instPushEvPressStopNo, Resources.tt_rb_instPushEvPressStop);
            tt_externalDALI.SetToolTip(rb_instPushEvStuckYes, Resources.tt_rb_instPushEvStuck);
            tt_externalDALI.SetToolTip(rb_instPushEvStuckNo, Resources.tt_rb_instPushEvStuck);
            tt_externalDALI.SetToolTip(nb_shortTime, Resources.tt_nb_shortTime);
            tt_externalDALI.SetToolTip(lb_shortTimeMin, Resources.tt_nb_shortTimeMin);
            tt_externalDALI.SetToolTip(nb_doubleTime, Resources.tt_nb_doubleTime);
            tt_externalDALI.SetToolTip(lb_doubleTimeMin, Resources.tt_nb_doubleTimeMin);
            tt_externalDALI.SetToolTip(nb_repeatTime, Resources.tt_nb_repeatTime);
            tt_externalDALI.SetToolTip(nb_stuckTime, Resources.tt_nb_stuckTime);
            //Adc
            tt_externalDALI.SetToolTip(rb_percentage, Resources.tt_rb_percentage);
            tt_externalDALI.SetToolTip(rb_absValue, Resources.tt_rb_absValue);
            tt_externalDALI.SetToolTip(rb_instAbsEvPosYes, Resources.tt_rb_instAbsEvPos);
            tt_externalDALI.SetToolTip(rb_instAbsEvPosNo, Resources.tt_rb_instAbsEvPos);
            tt_externalDALI.SetToolTip(nb_instAbsReportTime, Resources.tt_nb_instAbsReportTime);
            // The ADC report-time disable checkbox reuses the occupancy sensor's report-time
            // disable text.
            tt_externalDALI.SetToolTip(cb_instAbsReportTimeDis, Resources.tt_cb_instOccReporttimeDis);
            tt_externalDALI.SetToolTip(nb_instAbsDeadTime, Resources.tt_nb_instAbsDeadTime);
            //Colour
            tt_externalDALI.SetToolTip(cb_colorType, Resources.tt_cb_colorType);
            tt_externalDALI.SetToolTip(b_additionalDevices, Resources.tt_b_additionalDevices);
            tt_externalDALI.SetToolTip(nb_powerOnColour, Resources.tt_nb_powerOnColour);
            tt_externalDALI.SetToolTip(nb_systemFailColour, Resources.tt_nb_systemFailColour);
            tt_externalDALI.SetToolTip(nb_MinColourRange, Resources.tt_nb_MinColourRange);
            tt_externalDALI.SetToolTip(nb_maxColourRange, Resources.tt_nb_maxColourRange);
            tt_externalDALI.SetToolTip(rb_powerOnLastValueColour, Resources.tt_rb_powerOnLastValueColour);
            tt_externalDALI.SetToolTip(rb_powerOnColour, Resources.tt_rb_powerOnColour);
            tt_externalDALI.SetToolTip(rb_transactionsActiveColour, Resources.tt_rb_transactionsActiveColour);
            tt_externalDALI.SetToolTip(rb_transactionsInactiveColour, Resources.tt_rb_transactionsInactiveColour);
            // The text boxes reuse the tooltip strings of the matching numeric boxes above.
            tt_externalDALI.SetToolTip(tb_colourPowerOn, Resources.tt_nb_powerOnColour);
            tt_externalDALI.SetToolTip(tb_systemFailColour, Resources.tt_nb_systemFailColour);
        }

        /// <summary>
        /// Hides the 301 and 302 instances to install devices types
        /// </summary>
        private void Hide301_302Controls()
        {
            // Index 1 is removed before index 0 so the second call still removes the original
            // first item. Done the other way round, RemoveAt(0) would shift the list and
            // RemoveAt(1) would remove what was originally item 2. The combo box needs at least
            // two items, and each further call removes two more.
            cb_instanceType.Items.RemoveAt(1);
            cb_instanceType.Items.RemoveAt(0);
            p_inputDevLocalConfig.Visible = false;
        }

        /// <summary>
        /// Shows or hides the controls that depend on the RT features
        /// </summary>
        private void HideRtFeaturesControls()
        {
            // With EnableRtFeatures true, the dimming curve and polling cycle panels are shown and
            // the per-ECG dimming curve combo is disabled. With it false, the panels are hidden
            // and the combo is enabled.
            p_dimmingCurve.Visible = EnableRtFeatures;
            p_pollingCycles.Visible = EnableRtFeatures;
            cb_ecgDimmingCurve.Enabled = !EnableRtFeatures;
            if (!EnableRtFeatures)
            {
                // Index 3 must exist when this runs, and items after it shift down by one. Calling
                // the method again with the flag false would remove whatever item then sits at
                // index 3.
                cb_ecgType.Items.RemoveAt(3); //Removes emergency option
                p_configArea.Visible = false;
            }
            // The additional devices panel follows the same flag as the dimming and polling
            // panels.
            p_AdditionalDevices.Visible = EnableRtFeatures;
        }

        /// <summary>
        /// _daliComm receives the comm object and also the current value of _internalProtocol. That
        /// value is read at this moment, so InitializeInternalProtocol must be called first or
        /// _daliComm keeps whatever the field held before.
        /// </summary>
        internal void InitializeComms(V6CommObject mComm)
        {
            _mComm = mComm;
            _daliComm.InitializeComms(_mComm);
            _daliComm.InternalProtocol = _internalProtocol;
        }

        /// <summary>
        /// Only stores the protocol. InitializeComms is the method that passes it on to _daliComm.
        /// </summary>
        internal void InitializeInternalProtocol(Internal_Protocol internalProtocol)
        {
            _internalProtocol = internalProtocol;
        }

        /// <summary>
        /// Only portsCount is stored from the license values. FillPortTreeView reads it to decide
        /// whether the second port node is built.
        /// </summary>
        internal void InitializeLicense(int maxECGs, int portsCount, int maxPorts, int maxInputDevices)
        {
            this.portsCount = portsCount;
        }

        internal void InitializePortArray(List<DaliPort> ports)
        {
            // Builds a new list and passes each port through the DaliPort constructor that takes a
            // DaliPort. The form then works on its own list object, and adding or removing ports
            // here leaves the caller's list unchanged.
            _portList = new List<DaliPort>();
            for (int i = 0; i < ports.Count; i++)
            {
                _portList.Add(new DaliPort(ports[i]));
            }
        }

        internal void InitializeNodesAndAreas(List<DaliArea> areas, List<NodeTreeView> nodes)
        {
            // Both lists are rebuilt from scratch, so calling this again replaces all previously
            // loaded areas and nodes rather than adding to them.
            _areaList = new List<DaliArea>();
            _nodeList = new List<NodeTreeView>();
            for (int i = 0; i < areas.Count; i++)
            {
                _areaList.Add(new DaliArea(areas[i]));
            }
            for (int i = 0; i < nodes.Count; i++)
            {
                _nodeList.Add(new NodeTreeView(nodes[i]));
            }
        }

        /// <summary>
        /// Port 0 is always filled. Port 1 is filled only when the license reports more than one
        /// port. The tree must already hold a root node for every port filled, and _portList must
        /// have a matching entry.
        /// </summary>
        internal void FillPortTreeView()
        {
            FillPortNode(0);

            if (portsCount > 1)
            {
                FillPortNode(1);
            }
            else if (tv_devices.Nodes.Count > 1)
            {
                // With a single port, any second root node is removed. After that,
                // tv_devices.Nodes[1] no longer exists for later calls.
                tv_devices.Nodes[1].Remove();
            }

            // The warning label is shown when CheckParametersCommissioning returns true.
            lbl_warningCommissioning.Visible = CheckParametersCommissioning();

            // The tree keeps both a SelectedNode and a SelectedNodes collection. Both are reset to
            // the first port, so single and multi-selection code see the same starting selection.
            tv_devices.SelectedNodes.Clear();
            tv_devices.SelectedNode = tv_devices.Nodes[0];
            tv_devices.SelectedNodes.Add(tv_devices.Nodes[0]);
            // The selection handler is called directly with null arguments. It reads only
            // tv_devices, so the first port's information loads without a real selection event.
            tv_devices_AfterSelect(null, null);
            tv_devices.Focus();
        }

        private void FillPortNode(int portNumber)
        {
            //Refreshing treeview
            tv_devices.Nodes[portNumber].Nodes.Clear();
            // The port node's children are cleared first, so refilling rebuilds them rather than
            // adding duplicates. The label joins the channel text with the port type string
            // derived from ChannelID.
            tv_devices.Nodes[portNumber].Text = Resources.text_daliChannel + JalvirixDali.GetPortTypeString((DaliPortType)_portList[portNumber].ChannelID);
            // The ECG folder is added first so it sits at index 0, which tv_devices_AfterSelect
            // relies on to tell ECG selections from input device selections.
            tv_devices.Nodes[portNumber].Nodes.Add("ECG");
            for (int i = 0; i < _portList[portNumber].EcgList.Count; i++)
            {
                TreeNode t = GetECGsTreeNode(_portList[portNumber].EcgList[i]);
                tv_devices.Nodes[portNumber].Nodes[0].Nodes.Add(t);
                // The tri-state tree is given the node's own Checked value. For an ECG, that value
                // is its Enabled flag, set in GetECGsTreeNode.
                if (t.Checked) tv_devices.SetChecked(t, TriStateTreeView.CheckState.Checked);
                else tv_devices.SetChecked(t, TriStateTreeView.CheckState.Unchecked);
            }

            // The Input Devices folder exists only when this OEM flag is set. Without it, each
            // port has just the ECG folder and no level-3 nodes.
            if (JalvirixOem.DaliInputDevicesEnabled)
            {
                tv_devices.Nodes[portNumber].Nodes.Add("Input Devices");
                for (int i = 0; i < _portList[portNumber].InputDeviceList.Count; i++)
                {
                    TreeNode t = JalvirixDali.GetInputDevicesTreeNode(_portList[portNumber].InputDeviceList[i], false);
                    // The device is added at folder index i, so the instance loop below can reach
                    // it as Nodes[1].Nodes[i].
                    tv_devices.Nodes[portNumber].Nodes[1].Nodes.Add(t);
                    if (t.Checked) tv_devices.SetChecked(t, TriStateTreeView.CheckState.Checked);
                    else tv_devices.SetChecked(t, TriStateTreeView.CheckState.Unchecked);

                    for (int j = 0; j < _portList[portNumber].InputDeviceList[i].Instances.Count; j++)
                    {
                        // Instance nodes go one level deeper under their device. Their check state
                        // is synchronised the same way as devices and ECGs.
                        TreeNode t2 = JalvirixDali.GetInstanceTreeNode(_portList[portNumber].InputDeviceList[i].Instances[j]);
                        tv_devices.Nodes[portNumber].Nodes[1].Nodes[i].Nodes.Add(t2);
                        if (t2.Checked) tv_devices.SetChecked(t2, TriStateTreeView.CheckState.Checked);
                        else tv_devices.SetChecked(t2, TriStateTreeView.CheckState.Unchecked);
                    }
                }
            }
        }

        /// <summary>
        /// The node text is the description, the type prefix and, when the ECG has a short address,
        /// that address in brackets. For example, description "Hall" with short address 5 gives
        /// "Hall - &lt;prefix&gt; (5)". A short address of -1 leaves out the bracket part.
        /// </summary>
        private System.Windows.Forms.TreeNode GetECGsTreeNode(DaliEcg ecg)
        {
            System.Windows.Forms.TreeNode t = new System.Windows.Forms.TreeNode();
            // The name uses the ECG's Index, not its position in the list, so it does not change
            // when the tree is refilled.
            t.Name = "ECG " + ecg.Index;
            t.Text = ecg.Description;
            t.Text += " - " + JalvirixDali.GetECGTypePrefix(ecg.Type);
            if (ecg.ShortAddress != -1) t.Text += " (" + ecg.ShortAddress + ")";
            t.Checked = ecg.Enabled;
            return t;
        }

        private void tv_devices_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Setting DrawDefault hands all node painting back to the standard renderer.
            e.DrawDefault = true;
        }

        /// <summary>
        /// The delete button is disabled before the selection is handled. It stays disabled unless
        /// the loader for the new selection enables it.
        /// </summary>
        private void tv_devices_AfterSelect(object sender, TreeViewEventArgs e)
        {
            b_ecgDelete.Enabled = false;

            try
            {
                int port;
                // The node's depth picks the loader. Level 0 is a port, 1 is a folder, 2 is an ECG
                // or input device, and 3 is an instance. The port index is found by walking up the
                // matching number of Parent links.
                switch (tv_devices.SelectedNode.Level)
                {
                    case 0: //Selection of port: write info port + ECGs summary
                        LoadPortInfo(tv_devices.SelectedNode.Index);
                        break;
                    case 1: //Selection of ECG or Input Device folder: load the summary
                        port = tv_devices.SelectedNode.Parent.Index;
                        // Folder index 0 is the ECG folder and index 1 is the Input Devices
                        // folder, following the order in which FillPortNode adds them.
                        if (tv_devices.SelectedNode.Index == 0) LoadECGSummary(port);
                        else if (tv_devices.SelectedNode.Index == 1) LoadInputDeviceSummary(port);
                        break;
                    case 2: //Selection of ECG or Input Device: fill information of the ECG/Input Device
                        port = tv_devices.SelectedNode.Parent.Parent.Index;
                        // The whole SelectedNodes collection is passed along with the focused
                        // node, so the loaders can take multi-selection into account.
                        if (tv_devices.SelectedNode.Parent.Index == 0) LoadECGInformation(tv_devices.SelectedNode, tv_devices.SelectedNodes, port);
                        else if (tv_devices.SelectedNode.Parent.Index == 1) LoadInputDeviceParameters(tv_devices.SelectedNode, tv_devices.SelectedNodes, port);
                        break;
                    case 3: //Selection of Input Device's Instance
                        port = tv_devices.SelectedNode.Parent.Parent.Parent.Index;
                        // The parent's index is used directly as the index into InputDeviceList.
                        // This works only while the tree order matches the list order built by
                        // FillPortNode.
                        int inputDeviceIndex = tv_devices.SelectedNode.Parent.Index;
                        // The instance type is read from the data model, not from the tree, before
                        // the instance parameters are loaded.
                        AdaptEventsActiveLabel(_portList[port].InputDeviceList[inputDeviceIndex].Instances[tv_devices.SelectedNode.Index].Type);
                        LoadInstanceParameters(tv_devices.SelectedNode, tv_devices.SelectedNodes, port, inputDeviceIndex);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception during loading, such as a null SelectedNode or a stale index, is
                // logged and not rethrown. The panels may then show partly loaded values.
                SessionLog.WriteError("Loading ECG params", ex);
            }
        }

        private void tv_devices_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            //Cancel this event if the node clicked is the text of expanded nodes
            if (System.Drawing.SystemColors.GrayText == e.Node.ForeColor) e.Cancel = true;
            // Nodes drawn in GrayText are kept from expanding. The current TopNode is saved so
            // AfterExpand can restore the scroll position that expanding would otherwise change.
            topNode = tv_devices.TopNode;
        }

        private void tv_devices_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Restores the top node saved in BeforeExpand.
            tv_devices.TopNode = topNode;
        }

        private void tv_devices_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // The top node is saved for AfterCollapse. The collapsing flag stays set until the
            // next mouse-up in the tree clears it.
            topNode = tv_devices.TopNode;
            collapsing = true;
        }

        private void tv_devices_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            tv_devices.TopNode = topNode;
            // After the saved top node is restored, the first port node is scrolled into view.
            tv_devices.Nodes[0].EnsureVisible();
        }

        /// <summary>
        /// Nodes drawn in GrayText cannot be selected, the same rule used in BeforeExpand.
        /// </summary>
        private void tv_devices_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            //Cancel this event if the node clicked is the text of expanded nodes
            if (System.Drawing.SystemColors.GrayText == e.Node.ForeColor) e.Cancel = true;
        }

        private void tv_devices_MouseUp(object sender, MouseEventArgs e)
        {
            // Clears the flag set in BeforeCollapse once the mouse button is released.
            collapsing = false;
        }

        private void tv_devices_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                // CheckNode always handles the node whose box changed. Spreading the change to the
                // other selected nodes happens only when automaticCheckingNode is false. Checks
                // made while that flag is set therefore do not fan out again.
                CheckNode(e.Node);
                if (!automaticCheckingNode) CheckMultiselectionNodes(e.Node, tv_devices.SelectedNodes);
            }
            catch (Exception ex)
            {
                // Errors while checking are logged and not rethrown, so the tree's check state may
                // differ from the data after a failure.
                SessionLog.WriteError("Checking Node", ex);
            }
        }
    }
}
