/*
 * Event handlers for a DALI configuration form. They turn the selection in tv_devices (port, then
 * category, then device, then instance) into indices into _portList, write edited values through
 * the Save* helpers, refresh node text, and raise the form's events so listeners get each change.
 * Modal dialogs for discovery, groups, application controllers, areas, copying and colours return
 * edited data that replaces port entries or whole lists. lbl_warningCommissioning follows whether
 * any instance or ECG has ModifiedToSend set. AutoCheckNode is raised while the tree is refilled
 * after a scan, and rb_instActiveNo_CheckedChanged tests it to skip its prompt.
 */
using QuameTix.Forms;
using QuameTix.Forms.Controls;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Protocols.KNX;
using QuameTix.Properties;
using SelroTor;
using MetroFramework;
using MetroFramework.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using RestSharp;
using Svg;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Compression;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.External;

public partial class frmExternalDali : Form
{
	/// <summary>
	/// Commits an edited input-device description. The device index is the selected node's position
	/// among its siblings, and the port index is its grandparent's position. The node is relabelled
	/// as the description plus the short address in brackets, for example "Switch" with address 5
	/// becomes "Switch (5)". ModifyInputDeviceUpdate is raised only when SaveInputDeviceInformation
	/// reports a change.
	/// </summary>
	private void tb_inputDeviceDescription_Validated(object sender, EventArgs e)
	{
		// A node needs two ancestors to be a device, so port and category nodes are ignored here.
		if (tv_devices.SelectedNode == null || tv_devices.SelectedNode.Parent == null || tv_devices.SelectedNode.Parent.Parent == null)
		{
			return;
		}
		int index = tv_devices.SelectedNode.Index;
		int portIndex = tv_devices.SelectedNode.Parent.Parent.Index;
		// Unchanged text skips the save, the relabel and the event.
		if (!(tb_inputDeviceDescription.Text == _portList[portIndex].InputDeviceList[index].Description))
		{
			bool modified = SaveInputDeviceInformation(portIndex, index, (Control)sender);
			string nodeText = _portList[portIndex].InputDeviceList[index].Description;
			// A short address of -1 is shown without the bracketed suffix.
			if (_portList[portIndex].InputDeviceList[index].ShortAddress != -1)
			{
				nodeText = nodeText + " (" + _portList[portIndex].InputDeviceList[index].ShortAddress.ToString() + ")";
			}
			// Writes into child 1 of the port node, the input-device branch; index comes from the
			// selected node, so this assumes it sits under that branch.
			tv_devices.Nodes[portIndex].Nodes[1].Nodes[index].Text = nodeText;
			if (modified)
			{
				ModifyInputDeviceUpdate.Invoke(_portList[portIndex].InputDeviceList[index], new MyEventArgs(portIndex, index));
			}
		}
	}

	/// <summary>
	/// Under each port node the nodeType argument picks the category child, then idx picks the
	/// item; both label and check box are set.
	/// </summary>
	private void UpdateDeviceTreeView(int idx, int nodeType, int portIndex, string newText, bool checkState)
	{
		TreeNode treeNode = tv_devices.Nodes[portIndex].Nodes[nodeType].Nodes[idx];
		treeNode.Text = newText;
		treeNode.Checked = checkState;
	}

	private void UpdateInstanceTreeView(int portIndex, int inputDevIdx, int instanceIdx, string newText, bool checkState)
	{
		TreeNode treeNode = tv_devices.Nodes[portIndex].Nodes[1].Nodes[inputDevIdx].Nodes[instanceIdx];
		// The label is assigned only when it differs.
		if (newText != treeNode.Text)
		{
			treeNode.Text = newText;
		}
	}

	/// <summary>
	/// The discovery dialog gets a new list holding the current ports. On OK that dialog's list
	/// replaces _portList outright. The tree is rebuilt with AutoCheckNode held true, and
	/// NeedInitializeSignals picks between a full InitializePorts and UpdatePorts. On cancel, only
	/// the pending-send flags are copied back. The warning label is recomputed either way.
	/// </summary>
	private void b_scanDALI_Click(object sender, EventArgs e)
	{
		using (frmDiscoverDali discoverForm = new frmDiscoverDali(_daliComm, _portList.ToList(), _mComm.Connected, Enable301_302, EnableRtFeatures))
		{
			discoverForm.StartPosition = FormStartPosition.CenterParent;
			if (discoverForm.ShowDialog() == DialogResult.OK)
			{
				_portList = discoverForm.PortList;
				AutoCheckNode = true;
				FillPortTreeView();
				AutoCheckNode = false;
				if (discoverForm.NeedInitializeSignals)
				{
					InitializePorts.Invoke(_portList, e);
				}
				else
				{
					UpdatePorts?.Invoke(_portList, e);
				}
			}
			else
			{
				ApplyParameterModifiedToSend(discoverForm.PortList);
			}
			lbl_warningCommissioning.Visible = CheckParametersCommissioning();
		}
	}

	/// <summary>
	/// Walks the given list in step with _portList by position, so both must have the same shape:
	/// ports, devices per port, instances per device and ECGs per port. Only entries with IsSetted
	/// copy their ModifiedToSend flag; no other field is taken over. UpdatePorts is then raised
	/// with null event args.
	/// </summary>
	private void ApplyParameterModifiedToSend(List<DaliPort> portList)
	{
		for (int i = 0; i < portList.Count; i++)
		{
			for (int j = 0; j < portList[i].InputDeviceList.Count; j++)
			{
				for (int k = 0; k < portList[i].InputDeviceList[j].Instances.Count; k++)
				{
					if (portList[i].InputDeviceList[j].Instances[k].IsSetted)
					{
						_portList[i].InputDeviceList[j].Instances[k].ModifiedToSend = portList[i].InputDeviceList[j].Instances[k].ModifiedToSend;
					}
				}
			}
			for (int l = 0; l < portList[i].EcgList.Count; l++)
			{
				if (portList[i].EcgList[l].IsSetted)
				{
					_portList[i].EcgList[l].ModifiedToSend = portList[i].EcgList[l].ModifiedToSend;
				}
			}
		}
		UpdatePorts?.Invoke(_portList, null);
	}

	/// <summary>
	/// True if any instance of any port awaits sending; otherwise the result is whether any ECG
	/// does. An empty port list gives false.
	/// </summary>
	private bool CheckParametersCommissioning()
	{
		if (!_portList.Any((DaliPort x) => x.InputDeviceList.Any((DaliInputDevice y) => y.Instances.Any((DaliInstance z) => z.ModifiedToSend))))
		{
			return _portList.Any((DaliPort x) => x.EcgList.Any((DaliEcg y) => y.ModifiedToSend));
		}
		return true;
	}

	/// <summary>
	/// Moves focus onto the form, off the active editor; the Validated handlers in this form run
	/// when an editor loses focus.
	/// </summary>
	private void frmExternalDALI_MouseClick(object sender, MouseEventArgs e)
	{
		Focus();
	}

	/// <summary>
	/// The duration and function test boxes are editable only while automatic testing is chosen.
	/// </summary>
	private void rb_ecgAutoTestEnabled_CheckedChanged(object sender, EventArgs e)
	{
		if (rb_ecgAutoTestEnabled.Checked)
		{
			nb_ecgDurationTest.Enabled = true;
			nb_ecgFunctionTest.Enabled = true;
		}
		else
		{
			nb_ecgDurationTest.Enabled = false;
			nb_ecgFunctionTest.Enabled = false;
		}
	}

	/// <summary>
	/// The emergency level box is editable only while the "yes" option is checked.
	/// </summary>
	private void rb_emgLevelYes_CheckedChanged(object sender, EventArgs e)
	{
		if (rb_emgLevelYes.Checked)
		{
			nb_ecgEmergLevel.Enabled = true;
		}
		else
		{
			nb_ecgEmergLevel.Enabled = false;
		}
	}

	/// <summary>
	/// Ticking "disabled" locks the power-on level box.
	/// </summary>
	private void cb_pwrOnDisabled_CheckedChanged(object sender, EventArgs e)
	{
		if (cb_pwrOnDisabled.Checked)
		{
			nb_ecgPowerLevel.Enabled = false;
		}
		else
		{
			nb_ecgPowerLevel.Enabled = true;
		}
	}

	/// <summary>
	/// Ticking "disabled" locks the system-failure level box.
	/// </summary>
	private void cb_failLvlDisabled_CheckedChanged(object sender, EventArgs e)
	{
		if (cb_failLvlDisabled.Checked)
		{
			nb_ecgSysFail.Enabled = false;
		}
		else
		{
			nb_ecgSysFail.Enabled = true;
		}
	}

	/// <summary>
	/// Expects a category node (level 1); its parent's index is the port. Before the dialog opens,
	/// the group list the dialog holds and every ECG's group membership are copied. On OK a new
	/// DaliPort built from the old one, with the dialog's ECG and group lists, replaces the stored
	/// port. Changes are then counted. For example, one ECG moved from groups [0] to [0,3] gives
	/// one change. That change raises InitializeSinglePort with MyEventArgs(index, false, false)
	/// and shows the commissioning warning.
	/// </summary>
	private void b_manageGroups_Click(object sender, EventArgs e)
	{
		int index = tv_devices.SelectedNode.Parent.Index;
		using (frmDaliGroups groupsForm = new frmDaliGroups(_portList[index].EcgList.ToList(), _portList[index].GroupList.ToList(), EnableRtFeatures))
		{
			List<DaliGroup> previousGroups = new List<DaliGroup>(groupsForm.Groups);
			List<List<int>> previousEcgGroups = new List<List<int>>();
			for (int i = 0; i < _portList[index].EcgList.Count; i++)
			{
				previousEcgGroups.Add(new List<int>(_portList[index].EcgList[i].Groups));
			}
			groupsForm.StartPosition = FormStartPosition.CenterParent;
			groupsForm.ShowDialog();
			if (groupsForm.DialogResult == DialogResult.OK)
			{
				DaliPort daliPort = new DaliPort(_portList[index]);
				daliPort.EcgList = groupsForm.EcgList;
				daliPort.GroupList = groupsForm.Groups;
				_portList[index] = daliPort;
				int changes = 0;
				// A changed group list counts once, however many groups differ.
				if (!groupsForm.Groups.SequenceEqual(previousGroups))
				{
					// Old and new groups are paired by position, so the dialog must return at
					// least as many groups as before.
					for (int j = 0; j < previousGroups.Count; j++)
					{
						DaliGroup oldGroup = previousGroups[j];
						DaliGroup newGroup = groupsForm.Groups[j];
						if (oldGroup.DimmingCurve != newGroup.DimmingCurve)
						{
							foreach (DaliEcg ecg in _portList[index].EcgList)
							{
								// Membership is tested with the old group's Index against the ECGs
								// of the new list; each ECG in a group whose dimming curve changed
								// is flagged for sending.
								if (ecg.Groups.Contains(oldGroup.Index))
								{
									ecg.ModifiedToSend = true;
								}
							}
						}
					}
					changes++;
				}
				int ecgIdx = 0;
				// The count comes from the earlier snapshot, and ECGs are compared position by
				// position; each ECG whose membership sequence changed adds one change.
				while (ecgIdx < previousEcgGroups.Count)
				{
					if (!previousEcgGroups[ecgIdx].SequenceEqual(_portList[index].EcgList[ecgIdx].Groups))
					{
						changes++;
					}
					ecgIdx++;
				}
				if (changes > 0)
				{
					InitializeSinglePort.Invoke(_portList[index], new MyEventArgs(index, false, false));
					lbl_warningCommissioning.Visible = true;
				}
			}
		}
	}

	/// <summary>
	/// Clicking the device panel focuses its container instead.
	/// </summary>
	private void p_device_MouseClick(object sender, MouseEventArgs e)
	{
		p_device.Parent.Focus();
	}

	/// <summary>
	/// The failsafe level is editable only while failsafe is enabled.
	/// </summary>
	private void cb_enableFailsafe_CheckedChanged(object sender, EventArgs e)
	{
		nb_failsafeLevel.Enabled = cb_enableFailsafe.Checked;
	}

	/// <summary>
	/// Applies the chosen instance type to every selected instance node; the focused node must
	/// itself be an instance (level 3). For each one the indices run up the tree: parent is the
	/// device, great-grandparent the port. After saving, the node label is rebuilt from
	/// GetInstanceNodeName. ModifyInstanceUpdate is raised only when the save reports a change.
	/// </summary>
	private void cb_instanceType_Validated(object sender, EventArgs e)
	{
		if (tv_devices.SelectedNode == null || tv_devices.SelectedNode.Level != 3)
		{
			return;
		}
		foreach (TreeNode selectedNode in tv_devices.SelectedNodes)
		{
			if (selectedNode.Level != 3)
			{
				continue;
			}
			int index = selectedNode.Parent.Parent.Parent.Index;
			int inputDevIdx = selectedNode.Parent.Index;
			int instanceIdx = selectedNode.Index;
			// An instance that already has the chosen type is skipped; the remaining selected
			// instances are still updated.
			if (GetInstanceTypeFromIndex(cb_instanceType.SelectedIndex) == _portList[index].InputDeviceList[inputDevIdx].Instances[instanceIdx].Type)
			{
				continue;
			}
			bool modified = SaveInstanceInformation(index, inputDevIdx, instanceIdx, (Control)sender);
			string instanceNodeName = _portList[index].InputDeviceList[inputDevIdx].Instances[instanceIdx].GetInstanceNodeName();
			UpdateInstanceTreeView(index, inputDevIdx, instanceIdx, instanceNodeName, _portList[index].InputDeviceList[inputDevIdx].Instances[instanceIdx].Enabled);
			if (modified)
			{
				ModifyInstanceUpdate.Invoke(_portList[index].InputDeviceList[inputDevIdx].Instances[instanceIdx], new MyEventArgs(index, inputDevIdx, instanceIdx));
			}
		}
	}

	/// <summary>
	/// Occupancy and absolute-ID instances get the "recommended" suffix on the events-active label;
	/// every other type shows the plain label.
	/// </summary>
	private void AdaptEventsActiveLabel(DaliInstanceType type)
	{
		switch (type)
		{
		case DaliInstanceType.OCCUPANCY:
		case DaliInstanceType.ABSOLUTE_ID:
			metroLabel29.Text = Resources.lbl_eventsActive + " " + Resources.lbl_yesRecommended;
			break;
		default:
			metroLabel29.Text = Resources.lbl_eventsActive;
			break;
		}
	}

	/// <summary>
	/// Same loop over selected instance nodes as the type handler, but no labels are refreshed and
	/// the type is not compared first.
	/// </summary>
	private void rb_percentage_Validated(object sender, EventArgs e)
	{
		if (tv_devices.SelectedNode == null || tv_devices.SelectedNode.Level != 3)
		{
			return;
		}
		foreach (TreeNode selectedNode in tv_devices.SelectedNodes)
		{
			if (selectedNode.Level == 3)
			{
				int index = selectedNode.Parent.Parent.Parent.Index;
				int inputDevIdx = selectedNode.Parent.Index;
				int instanceIdx = selectedNode.Index;
				if (SaveInstanceInformation(index, inputDevIdx, instanceIdx, (Control)sender))
				{
					ModifyInstanceUpdate.Invoke(_portList[index].InputDeviceList[inputDevIdx].Instances[instanceIdx], new MyEventArgs(index, inputDevIdx, instanceIdx));
				}
			}
		}
	}

	/// <summary>
	/// Shared validation for instance editors. Unlike the handlers above, it raises ModifyInstance,
	/// not ModifyInstanceUpdate. It sets the warning label from the saved instance's flag, so with
	/// several nodes selected the last saved one decides the label.
	/// </summary>
	private void InstanceControlValidated(object sender, EventArgs e)
	{
		if (tv_devices.SelectedNode == null || tv_devices.SelectedNode.Level != 3)
		{
			return;
		}
		foreach (TreeNode selectedNode in tv_devices.SelectedNodes)
		{
			if (selectedNode.Level == 3)
			{
				int index = selectedNode.Parent.Parent.Parent.Index;
				int inputDevIdx = selectedNode.Parent.Index;
				int instanceIdx = selectedNode.Index;
				if (SaveInstanceInformation(index, inputDevIdx, instanceIdx, (Control)sender))
				{
					lbl_warningCommissioning.Visible = _portList[index].InputDeviceList[inputDevIdx].Instances[instanceIdx].ModifiedToSend;
					ModifyInstance.Invoke(_portList[index].InputDeviceList[inputDevIdx].Instances[instanceIdx], new MyEventArgs(index, inputDevIdx, instanceIdx));
				}
			}
		}
	}

	/// <summary>
	/// Acts only when the selected node is a port's second category node (level 1, index 1). The
	/// summary is saved for the whole port, and a change raises InitializeSinglePort with its third
	/// flag true, unlike the groups path.
	/// </summary>
	private void InstanceMode_Validated(object sender, EventArgs e)
	{
		if (tv_devices.SelectedNode != null && tv_devices.SelectedNode.Level == 1 && tv_devices.SelectedNode.Index == 1)
		{
			int index = tv_devices.SelectedNode.Parent.Index;
			if (SaveInstanceSummaryInformation(index))
			{
				InitializeSinglePort.Invoke(_portList[index], new MyEventArgs(index, false, true));
			}
		}
	}

	/// <summary>
	/// Same selection rule and event as InstanceMode_Validated, but saves the local configuration
	/// values.
	/// </summary>
	private void LocalConfiguration_Validated(object sender, EventArgs e)
	{
		if (tv_devices.SelectedNode != null && tv_devices.SelectedNode.Level == 1 && tv_devices.SelectedNode.Index == 1)
		{
			int index = tv_devices.SelectedNode.Parent.Index;
			if (SaveInstanceLocalConfigInformation(index))
			{
				InitializeSinglePort.Invoke(_portList[index], new MyEventArgs(index, false, true));
			}
		}
	}

	/// <summary>
	/// Each of these four handlers locks its time box while its "disabled" box is ticked.
	/// </summary>
	private void cb_instOccHoldtimeDis_CheckedChanged(object sender, EventArgs e)
	{
		nb_instOccHoldtime.Enabled = !cb_instOccHoldtimeDis.Checked;
	}

	private void cb_instOccReporttimeDis_CheckedChanged(object sender, EventArgs e)
	{
		nb_instOccReporttime.Enabled = !cb_instOccReporttimeDis.Checked;
	}

	private void cb_instAbsReportTimeDis_CheckedChanged(object sender, EventArgs e)
	{
		nb_instAbsReportTime.Enabled = !cb_instAbsReportTimeDis.Checked;
	}

	private void cb_instLightReporttimeDis_CheckedChanged(object sender, EventArgs e)
	{
		nb_instLightReporttime.Enabled = !cb_instLightReporttimeDis.Checked;
	}

	/// <summary>
	/// Opens calibration for the single focused instance node, ignoring other selected nodes.
	/// </summary>
	private void b_instLightCalibration_Click(object sender, EventArgs e)
	{
		if (tv_devices.SelectedNode != null && tv_devices.SelectedNode.Level == 3)
		{
			int index = tv_devices.SelectedNode.Parent.Parent.Parent.Index;
			int inputDevIdx = tv_devices.SelectedNode.Parent.Index;
			int instanceIdx = tv_devices.SelectedNode.Index;
			CheckInstanceCalibration(index, inputDevIdx, instanceIdx);
		}
	}

	/// <summary>
	/// The dialog receives a new DaliInstance built from the stored one, plus the port's event and
	/// poll flags; its result is not read back here.
	/// </summary>
	private void CheckInstanceCalibration(int portIndex, int inpDevIdx, int instanceIdx)
	{
		using (frmInstanceCalibration calibrationForm = new frmInstanceCalibration(new DaliInstance(_portList[portIndex].InputDeviceList[inpDevIdx].Instances[instanceIdx]), _portList[portIndex].EnableInstEvents, _portList[portIndex].EnableInstPoll))
		{
			calibrationForm.StartPosition = FormStartPosition.CenterParent;
			calibrationForm.ShowDialog();
		}
	}

	/// <summary>
	/// Snaps the value to a multiple of 50 when it isn't one already; 100 passes untouched. The
	/// exact type test means only NumericBoxEx itself qualifies, not a subclass.
	/// </summary>
	private void DeadTimeValueChanged(object sender, EventArgs e)
	{
		Control control = (Control)sender;
		if (control.GetType() == typeof(NumericBoxEx))
		{
			NumericBoxEx numericBox = (NumericBoxEx)(object)control;
			if (numericBox.Value % new decimal(50) != 0m)
			{
				numericBox.Value = JalvirixMath.RoundOff(numericBox.Value, new decimal(50));
			}
		}
	}

	/// <summary>
	/// Keeps the value on multiples of MAX_INSTANCES, with 1 allowed as an exception. A value that
	/// rounds to 0 becomes 1, so this handler never leaves 0 behind.
	/// </summary>
	private void HoldTimeValueChanged(object sender, EventArgs e)
	{
		Control control = (Control)sender;
		if (control.GetType() == typeof(NumericBoxEx))
		{
			NumericBoxEx numericBox = (NumericBoxEx)(object)control;
			if (!(numericBox.Value % new decimal(MAX_INSTANCES) == 0m) && numericBox.Value != 1m)
			{
				decimal rounded = JalvirixMath.RoundOff(numericBox.Value, new decimal(MAX_INSTANCES));
				numericBox.Value = ((rounded == 0m) ? 1 : rounded);
			}
		}
	}

	/// <summary>
	/// Opens the application-controller dialog for one instance, passing the port's device list
	/// itself together with a list holding the port's groups. On OK a new DaliPort carrying the
	/// dialog's device list replaces the stored port, and the warning label is recomputed. The
	/// repeat time box is reloaded from the instance, and the event's last flag is true when the
	/// instance type is LIGHT.
	/// </summary>
	private void b_applicationController_Click(object sender, EventArgs e)
	{
		if (tv_devices.SelectedNode == null || tv_devices.SelectedNode.Level != 3)
		{
			return;
		}
		int index = tv_devices.SelectedNode.Parent.Parent.Parent.Index;
		int inputDevIdx = tv_devices.SelectedNode.Parent.Index;
		int instanceIdx = tv_devices.SelectedNode.Index;
		using (frmDaliInstances instancesForm = new frmDaliInstances(_portList[index].GroupList.ToList(), _portList[index].InputDeviceList, inputDevIdx, instanceIdx, portsCount > 1, EnableRtFeatures, false))
		{
			instancesForm.StartPosition = FormStartPosition.CenterParent;
			instancesForm.ShowDialog();
			if (instancesForm.DialogResult == DialogResult.OK)
			{
				DaliPort daliPort = new DaliPort(_portList[index]);
				daliPort.InputDeviceList = instancesForm.InputDeviceList;
				_portList[index] = daliPort;
				lbl_warningCommissioning.Visible = CheckParametersCommissioning();
				nb_repeatTime.Value = (int)_portList[index].InputDeviceList[inputDevIdx].Instances[instanceIdx].PushConfig.RepeatTime;
				ModifyInstanceUpdate.Invoke(_portList[index].InputDeviceList[inputDevIdx].Instances[instanceIdx], new MyEventArgs(index, inputDevIdx, instanceIdx, _portList[index].InputDeviceList[inputDevIdx].Instances[instanceIdx].Type == DaliInstanceType.LIGHT));
			}
		}
	}

	/// <summary>
	/// Port-wide variant, run from a category node. The values -1, -1 name no specific device or
	/// instance, and the last argument is true when area configuration is off. The result raises
	/// ModifyPort with a true flag instead of an instance event.
	/// </summary>
	private void b_appControllerAll_Click(object sender, EventArgs e)
	{
		if (tv_devices.SelectedNode == null || tv_devices.SelectedNode.Level != 1)
		{
			return;
		}
		int index = tv_devices.SelectedNode.Parent.Index;
		using (frmDaliInstances instancesForm = new frmDaliInstances(_portList[index].GroupList.ToList(), _portList[index].InputDeviceList.ToList(), -1, -1, portsCount > 1, EnableRtFeatures, !_portList[index].AreaConfigEnabled))
		{
			instancesForm.StartPosition = FormStartPosition.CenterParent;
			instancesForm.ShowDialog();
			if (instancesForm.DialogResult == DialogResult.OK)
			{
				DaliPort daliPort = new DaliPort(_portList[index]);
				daliPort.InputDeviceList = instancesForm.InputDeviceList;
				_portList[index] = daliPort;
				lbl_warningCommissioning.Visible = CheckParametersCommissioning();
				ModifyPort.Invoke(_portList[index], new MyEventArgs(index, true));
			}
		}
	}

	/// <summary>
	/// Needs a category node selected, though the port it belongs to is not used. On OK the area,
	/// node and port lists are all replaced, and InitializeAreas carries nodes and ports in its
	/// event args.
	/// </summary>
	private void b_areaConfig_Click(object sender, EventArgs e)
	{
		if (tv_devices.SelectedNode != null && tv_devices.SelectedNode.Level == 1)
		{
			using (frmDaliAreas areasForm = new frmDaliAreas(_areaList, _nodeList, portsCount > 1, _portList))
			{
				areasForm.StartPosition = FormStartPosition.CenterParent;
				areasForm.ShowDialog();
				if (areasForm.DialogResult == DialogResult.OK)
				{
					_areaList = areasForm.Areas;
					_nodeList = areasForm.Nodes;
					_portList = areasForm.Ports;
					InitializeAreas.Invoke(_areaList, new MyEventArgs(_nodeList, _portList));
				}
			}
		}
	}

	/// <summary>
	/// Reads the sender's state, so any radio button can share it; a checked button locks the event
	/// time box.
	/// </summary>
	private void rb_inputValue_CheckedChanged(object sender, EventArgs e)
	{
		nb_eventTime.Enabled = !((RadioButton)sender).Checked;
	}

	/// <summary>
	/// The copy dialog returns parallel lists. SelectedInputDevices[d] is a device index and
	/// SelectedInstances[d] holds instance indices in that device. For example devices [2,4] with
	/// instances [[0,1],[3]] copy to 2/0, 2/1 and 4/3. Each copy raises its own update event.
	/// </summary>
	private void b_instanceCopy_Click(object sender, EventArgs e)
	{
		if (tv_devices.SelectedNode == null || tv_devices.SelectedNode.Level != 3)
		{
			return;
		}
		int index = tv_devices.SelectedNode.Parent.Parent.Parent.Index;
		int inputDevIdx = tv_devices.SelectedNode.Parent.Index;
		int instanceIdx = tv_devices.SelectedNode.Index;
		DaliInstance instanceFrom = _portList[index].InputDeviceList[inputDevIdx].Instances[instanceIdx];
		using (frmDaliCopy copyForm = new frmDaliCopy(_portList[index].InputDeviceList, instanceFrom, inputDevIdx))
		{
			copyForm.StartPosition = FormStartPosition.CenterParent;
			copyForm.ShowDialog();
			if (copyForm.DialogResult != DialogResult.OK)
			{
				return;
			}
			List<List<int>> selectedInstances = copyForm.SelectedInstances;
			List<int> selectedInputDevices = copyForm.SelectedInputDevices;
			for (int deviceIdx = 0; deviceIdx < selectedInputDevices.Count; deviceIdx++)
			{
				for (int i = 0; i < selectedInstances[deviceIdx].Count; i++)
				{
					int indexInstanceToCopy = selectedInstances[deviceIdx][i];
					int indexInputDeviceToCopy = selectedInputDevices[deviceIdx];
					CopyConfigurationInstance(instanceFrom, index, indexInstanceToCopy, indexInputDeviceToCopy);
					ModifyInstanceUpdate.Invoke(_portList[index].InputDeviceList[indexInputDeviceToCopy].Instances[indexInstanceToCopy], new MyEventArgs(index, indexInputDeviceToCopy, indexInstanceToCopy));
				}
			}
		}
	}

	/// <summary>
	/// Builds a new instance from the source, then restores the target's Index, Description,
	/// InstanceNumber, ShortAddress and Resolution. The result is the source's settings under the
	/// target's identity, and it replaces the stored object.
	/// </summary>
	private void CopyConfigurationInstance(DaliInstance instanceFrom, int portIndex, int indexInstanceToCopy, int indexInputDeviceToCopy)
	{
		DaliInstance daliInstance = new DaliInstance(instanceFrom);
		daliInstance.Index = indexInstanceToCopy;
		daliInstance.Description = _portList[portIndex].InputDeviceList[indexInputDeviceToCopy].Instances[indexInstanceToCopy].Description;
		daliInstance.InstanceNumber = _portList[portIndex].InputDeviceList[indexInputDeviceToCopy].Instances[indexInstanceToCopy].InstanceNumber;
		daliInstance.ShortAddress = _portList[portIndex].InputDeviceList[indexInputDeviceToCopy].Instances[indexInstanceToCopy].ShortAddress;
		daliInstance.Resolution = _portList[portIndex].InputDeviceList[indexInputDeviceToCopy].Instances[indexInstanceToCopy].Resolution;
		_portList[portIndex].InputDeviceList[indexInputDeviceToCopy].Instances[indexInstanceToCopy] = daliInstance;
	}

	/// <summary>
	/// Copies the focused device (level 2) onto each device chosen in the dialog, raising one
	/// update event per target.
	/// </summary>
	private void b_inputDeviceCopy_Click(object sender, EventArgs e)
	{
		if (tv_devices.SelectedNode == null || tv_devices.SelectedNode.Level != 2)
		{
			return;
		}
		int index = tv_devices.SelectedNode.Parent.Parent.Index;
		int inputDevIdx = tv_devices.SelectedNode.Index;
		DaliInputDevice inputDeviceToCopy = _portList[index].InputDeviceList[inputDevIdx];
		using (frmDaliCopy copyForm = new frmDaliCopy(_portList[index].InputDeviceList, inputDeviceToCopy))
		{
			copyForm.StartPosition = FormStartPosition.CenterParent;
			copyForm.ShowDialog();
			if (copyForm.DialogResult != DialogResult.OK)
			{
				return;
			}
			foreach (int selectedInputDevice in copyForm.SelectedInputDevices)
			{
				CopyConfigurationInputDevice(index, inputDeviceToCopy, selectedInputDevice);
				ModifyInputDeviceUpdate.Invoke(_portList[index].InputDeviceList[selectedInputDevice], new MyEventArgs(index, selectedInputDevice));
			}
		}
	}

	/// <summary>
	/// The new device takes its Idx, Description and ShortAddress from the target. Instance
	/// identity fields are restored by position, up to the source's instance count, so the target
	/// needs at least as many instances.
	/// </summary>
	private void CopyConfigurationInputDevice(int portIndex, DaliInputDevice inputDeviceToCopy, int indexInputDevToCopy)
	{
		DaliInputDevice daliInputDevice = new DaliInputDevice(inputDeviceToCopy);
		daliInputDevice.Idx = indexInputDevToCopy;
		daliInputDevice.Description = _portList[portIndex].InputDeviceList[indexInputDevToCopy].Description;
		daliInputDevice.ShortAddress = _portList[portIndex].InputDeviceList[indexInputDevToCopy].ShortAddress;
		for (int i = 0; i < daliInputDevice.Instances.Count; i++)
		{
			daliInputDevice.Instances[i].Description = _portList[portIndex].InputDeviceList[indexInputDevToCopy].Instances[i].Description;
			daliInputDevice.Instances[i].InstanceNumber = _portList[portIndex].InputDeviceList[indexInputDevToCopy].Instances[i].InstanceNumber;
			daliInputDevice.Instances[i].ShortAddress = _portList[portIndex].InputDeviceList[indexInputDevToCopy].Instances[i].ShortAddress;
			daliInputDevice.Instances[i].Resolution = _portList[portIndex].InputDeviceList[indexInputDevToCopy].Instances[i].Resolution;
		}
		_portList[portIndex].InputDeviceList[indexInputDevToCopy] = daliInputDevice;
	}

	/// <summary>
	/// Runs when "not active" becomes checked on an instance whose application controller is
	/// enabled, but not while AutoCheckNode is set. OK clears AppControllerEnabled. Cancel
	/// re-checks the "yes" button, and the resulting unchecked event fails the Checked test.
	/// </summary>
	private void rb_instActiveNo_CheckedChanged(object sender, EventArgs e)
	{
		if (!AutoCheckNode && tv_devices.SelectedNode != null && tv_devices.SelectedNode.Level == 3 && ((RadioButton)sender).Checked)
		{
			int index = tv_devices.SelectedNode.Parent.Parent.Parent.Index;
			int inputDevIdx = tv_devices.SelectedNode.Parent.Index;
			int instanceIdx = tv_devices.SelectedNode.Index;
			if (_portList[index].InputDeviceList[inputDevIdx].Instances[instanceIdx].AppControllerEnabled)
			{
				if (MetroMessageBox.Show(this, Resources.message_eventsActive, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
				{
					_portList[index].InputDeviceList[inputDevIdx].Instances[instanceIdx].AppControllerEnabled = false;
				}
				else
				{
					rb_instActiveYes.Checked = true;
				}
			}
		}
	}

	/// <summary>
	/// Seeds the picker from the matching text box: its back colour, and the white part parsed from
	/// its text without "#". A white channel is offered when the colour type index is 2. On OK the
	/// box gets "#" and RGB as hex pairs, plus the white pair when HasWhiteProp is set. For example
	/// R=255, G=128, B=0 with white 16 gives "#FF800010". ForeColor is derived from the chosen
	/// colour.
	/// </summary>
	private void b_colorPickerClick(object sender, EventArgs e)
	{
		PictureBox pictureBox = Convert.ChangeType(sender, typeof(PictureBox)) as PictureBox;
		QuameTix.Forms.Controls.ColorPicker.ColorPicker colorPicker = new QuameTix.Forms.Controls.ColorPicker.ColorPicker();
		colorPicker.HasWhiteProp = cb_colorType.SelectedIndex == 2;
		string name;
		switch (pictureBox.Name)
		{
		case "pb_powerOnColour":
			colorPicker.ColorSelected = tb_colourPowerOn.BackColor;
			colorPicker.WhiteValue = JalvirixDali.GetWhiteValue(tb_colourPowerOn.Text.Replace("#", ""));
			break;
		case "pb_systemFailColour":
			colorPicker.ColorSelected = tb_systemFailColour.BackColor;
			colorPicker.WhiteValue = JalvirixDali.GetWhiteValue(tb_systemFailColour.Text.Replace("#", ""));
			break;
		}
		colorPicker.StartPosition = FormStartPosition.CenterParent;
		if (colorPicker.ShowDialog() != DialogResult.OK)
		{
			return;
		}
		string value = colorPicker.WhiteValue.ToString("X2");
		name = pictureBox.Name;
		if (!(name == "pb_powerOnColour"))
		{
			if (name == "pb_systemFailColour")
			{
				tb_systemFailColour.Text = "#" + colorPicker.ColorSelected.R.ToString("X2") + colorPicker.ColorSelected.G.ToString("X2") + colorPicker.ColorSelected.B.ToString("X2") + (colorPicker.HasWhiteProp ? value : "");
				tb_systemFailColour.BackColor = colorPicker.ColorSelected;
				tb_systemFailColour.ForeColor = JalvirixColors.GetForeColorByBackColor(colorPicker.ColorSelected);
			}
		}
		else
		{
			tb_colourPowerOn.Text = "#" + colorPicker.ColorSelected.R.ToString("X2") + colorPicker.ColorSelected.G.ToString("X2") + colorPicker.ColorSelected.B.ToString("X2") + (colorPicker.HasWhiteProp ? value : "");
			tb_colourPowerOn.BackColor = colorPicker.ColorSelected;
			tb_colourPowerOn.ForeColor = JalvirixColors.GetForeColorByBackColor(colorPicker.ColorSelected);
		}
	}

	/// <summary>
	/// Acts only on nodes under a port's first category (ECG nodes); the node index selects the
	/// ECG. On OK the dialog's dictionary replaces AdditionalTypes, then the summary text and
	/// panels are refreshed and ModifyECGUpdate is raised.
	/// </summary>
	private void b_additionalDevices_Click(object sender, EventArgs e)
	{
		if (tv_devices.SelectedNode.Parent.Index == 0)
		{
			int index = tv_devices.SelectedNode.Index;
			int portIndex = tv_devices.SelectedNode.Parent.Parent.Index;
			frm_additionalDevices additionalForm = new frm_additionalDevices(_portList[portIndex].EcgList[index].AdditionalTypes);
			additionalForm.AddAdditionalDevices();
			additionalForm.StartPosition = FormStartPosition.CenterParent;
			if (additionalForm.ShowDialog() == DialogResult.OK)
			{
				_portList[portIndex].EcgList[index].AdditionalTypes = additionalForm.types;
				SetAdditionalTypesText(portIndex, index);
				ShowAdditionalPanels(_portList[portIndex].EcgList[index].AdditionalTypes, _portList[portIndex].EcgList[index].Type);
				ModifyECGUpdate.Invoke(_portList[portIndex].EcgList[index], new MyEventArgs(portIndex, index));
			}
		}
	}

	/// <summary>
	/// Keys are ECG type numbers, and each value shows or hides that type's panels. The key
	/// matching the ECG's own type is skipped, so those panels keep their current state. Key 6
	/// drives the LED module panel and key 8 the colour panels. Within those, tuneable white shows
	/// the temperature panel, RGB and RGBW show the RGB panel, and other colour types leave both
	/// panels as they were.
	/// </summary>
	private void ShowAdditionalPanels(Dictionary<int, bool> additionalTypes, DaliTypeEcg type)
	{
		foreach (KeyValuePair<int, bool> entry in additionalTypes)
		{
			if (entry.Key == JalvirixDali.GetEcgTypeXblValue(type))
			{
				continue;
			}
			switch (entry.Key)
			{
			case 6:
				p_ledModules.Visible = entry.Value;
				break;
			case 8:
			{
				p_ecgColour.Visible = entry.Value;
				DaliTypeColor colorType = (DaliTypeColor)cb_colorType.SelectedIndex;
				p_colorType.Visible = entry.Value;
				if (p_colorType.Visible)
				{
					switch (colorType)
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
				}
				break;
			}
			}
		}
	}

	/// <summary>
	/// Releases the designer's component container before the base form's own cleanup.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
}
