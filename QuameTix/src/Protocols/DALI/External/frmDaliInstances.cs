/*
 * Drives a DALI dialog that edits how input-device instances behave: push buttons, absolute-ID
 * sliders and, when both flags allow, occupancy and light sensors. It works on new DaliInputDevice
 * objects built from the caller's list and hands them back through InputDeviceList. With
 * InputDeviceIdx and InstanceIdx both set, one instance is edited and each change rewrites its
 * whole DaliBinaryInput through SaveBinaryInputConfig. With both at -1, a tri-state tree lists the
 * eligible instances, and each control's Validated event copies only that control's value into
 * every selected instance through SaveInfoByName. Selecting a node loads its configuration, and
 * panel visibility follows the instance type and the Mode combo index.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Protocols.DALI.Inputs;
using QuameTix.Properties;
using MetroFramework;
using MetroFramework.Components;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmDaliInstances : MetroForm
    {
        /// <summary>
        /// List of Dali groups
        /// </summary>
        private List<DaliGroup> _groupList;
        /// <summary>
        /// List of input devices
        /// </summary>
        private List<DaliInputDevice> _inputDeviceList;

        /// <summary>
        /// All instances from each binary input device will be expanded when the form is opened. If any instance
        /// is already configured it will be checked
        /// </summary>
        public bool AutoCheckNode { get; set; }

        /// <summary>
        /// Input Device List. Gets the input device list changed when the form is closed
        /// </summary>
        public List<DaliInputDevice> InputDeviceList
        {
            get
            {
                // Returns the list built in the constructor, not the list the caller passed in, so
                // a caller reads the form's edits here after it closes.
                return _inputDeviceList;
            }
        }

        /// <summary>
        /// When the form is used to set the configuration to the input device, InputDeviceIdx is the index of this input device
        /// </summary>
        public int InputDeviceIdx { get; set; }

        /// <summary>
        /// When the form is used to set the configuration to the input device, InstanceIdx is the index of this instance
        /// </summary>
        public int InstanceIdx { get; set; }

        /// <summary>
        /// Represents the hardware box has 1 or 2 Dali Groups (channels)
        /// </summary>
        private bool _hasTwoChannels;

        /// <summary>
        /// Indicates if the form will strictly behave as for MAPS source 2 where just a level or
        /// a scene can be used to send single presses. The double press will always be a scene.
        /// All other features added from MAPS source 3 (up/down, on/off, dimmer time, occupancy setting...) 
        /// are disabled.
        /// </summary>
        private bool _enableRtFeatures;

        /// <summary>
        /// Indicates if the form for binary inputs will show sliders and occupancy sensor instances
        /// </summary>
        private bool _showAllInstances;

        /// <summary>
        /// Passing -1 for both inpDevIdx and instanceIdx selects tree mode, where the user picks
        /// instances from the tree. Any other pair makes the form edit that one instance; both
        /// indexes are then used directly as positions in Instances.
        /// </summary>
        public frmDaliInstances(List<DaliGroup> groupList, List<DaliInputDevice> inputDeviceList, int inpDevIdx, int instanceIdx, bool hasTwoChannels, bool enableRtFeatures, bool showAllInstances = false)
        {
            // Makes the program's main form the owner of this dialog.
            Owner = Program.GetMainForm();
            _groupList = groupList;
            _inputDeviceList = new List<DaliInputDevice>();
            // The form edits the DaliInputDevice objects built here, one per entry and in the same
            // order, rather than the caller's entries; device positions in this list must match
            // the tree's device node indexes.
            foreach(DaliInputDevice idv in inputDeviceList)
            {
                _inputDeviceList.Add(new DaliInputDevice(idv));
            }
            InputDeviceIdx = inpDevIdx;
            InstanceIdx = instanceIdx;
            _hasTwoChannels = hasTwoChannels;
            _enableRtFeatures = enableRtFeatures;
            _showAllInstances = showAllInstances;
            // The designer controls exist only after InitializeComponent, so da_longPress can be
            // configured only from this point on.
            InitializeComponent();
            // The long-press action offers its up/down option only when the extended features are
            // enabled. Changing that option raises ChangeSizeControl, which resizes the control in
            // da_longPress_ChangeSizeControl.
            da_longPress.HasUpDown = enableRtFeatures;
            // Name is assigned inside InitializeComponent, so the screen is tracked under the
            // form's designer name only because this call comes after it.
            JalvirixAnalytics.TrackScreen(Name);
        }

        /// <summary>
        /// Gives the fixed controls their help texts when the form loads. For push-button and
        /// absolute-ID instances, SetLabelsAndLoadConfig later gives cb_mode a type-specific text
        /// on each selection.
        /// </summary>
        private void SetCustomTooltips()
        {
            tt_daliBI.SetToolTip(rb_level, Resources.tt_lm_rb_levelScene);
            tt_daliBI.SetToolTip(rb_scene, Resources.tt_lm_rb_levelScene);
            tt_daliBI.SetToolTip(nb_intLevel, Resources.tt_bi_nb_intLevel);
            tt_daliBI.SetToolTip(cb_intScene, Resources.tt_bi_cb_intScene);
            tt_daliBI.SetToolTip(rb_dimmerUp, Resources.tt_bi_rb_dimmerUp);
            tt_daliBI.SetToolTip(rb_dimmerDown, Resources.tt_bi_rb_dimmerDown);
            tt_daliBI.SetToolTip(nb_dimmerTime, Resources.tt_bi_nb_dimmerTime);
            tt_daliBI.SetToolTip(rb_dimmerOn, Resources.tt_bi_rb_dimmOn);
            tt_daliBI.SetToolTip(rb_dimmerOff, Resources.tt_bi_rb_dimmOff);
            tt_daliBI.SetToolTip(rb_dimmUp, Resources.tt_bi_rb_dimmUp);
            tt_daliBI.SetToolTip(rb_dimmDown, Resources.tt_bi_rb_dimmDown);
            tt_daliBI.SetToolTip(rb_onOff, Resources.tt_bi_rb_onOff);
            tt_daliBI.SetToolTip(rb_commands, Resources.tt_bi_rb_commands);
            tt_daliBI.SetToolTip(rb_broadcast, Resources.tt_bi_rb_broadcast);
            tt_daliBI.SetToolTip(rb_group, Resources.tt_bi_rb_group);
            tt_daliBI.SetToolTip(rb_ecg, Resources.tt_bi_rb_ecg);
            tt_daliBI.SetToolTip(cb_group, Resources.tt_bi_cb_group);
            tt_daliBI.SetToolTip(nb_shortAddress, Resources.tt_bi_nb_shortAddress);
            tt_daliBI.SetToolTip(cb_channel, Resources.tt_cb_channel);
            tt_daliBI.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_daliBI.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);

            tt_daliBI.SetToolTip(rb_levelVacantOccupancy, Resources.tt_l_vacant);
            tt_daliBI.SetToolTip(rb_levelOccupiedOccupancy, Resources.tt_l_occupied);
            tt_daliBI.SetToolTip(rb_levelTransitionOccupancy, Resources.tt_l_transition);

            // This is the general Mode text; SetLabelsAndLoadConfig sets a type-specific text for
            // push-button and absolute-ID instances once one is selected.
            tt_daliBI.SetToolTip(cb_mode, Resources.tt_cb_mode);
            tt_daliBI.SetToolTip(nb_luxLevel, Resources.tt_nb_luxLevel);
            tt_daliBI.SetToolTip(jalvirixLabel24, Resources.tt_jalvirixLabel24);
            tt_daliBI.SetToolTip(nb_luxLevel, Resources.tt_nb_luxLevel);
            tt_daliBI.SetToolTip(nb_luxLevel, Resources.tt_nb_luxLevel);
            tt_daliBI.SetToolTip(nb_startLevel, Resources.tt_nb_startLevel);
            tt_daliBI.SetToolTip(cb_sceneLight, Resources.tt_cb_sceneLight);
            tt_daliBI.SetToolTip(cb_groupLight, Resources.tt_cb_groupLight);
        }

        /// <summary>
        /// The order here matters. The group combos are filled before any configuration is loaded,
        /// because loading sets cb_group and cb_groupLight SelectedIndex straight from a stored
        /// GroupIndex, which needs those items present. FillTreeView then selects the first
        /// instance, which loads it.
        /// </summary>
        private void frmDALIBinaryInputs_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            // Each group description is added in list order, so combo position N stands for
            // _groupList[N].
            LoadGroupsInCombo(_groupList);
            // The channel selector is shown only for hardware with two DALI channels;
            // cb_mode_SelectedIndexChanged keeps the same rule each time it resets the panels.
            p_channel.Visible = _hasTwoChannels;
            // Starts from the full set of panels; selecting a node in FillTreeView narrows them to
            // the selected instance type and mode.
            ShowAllPanels();
            SetCustomTooltips();
            // While AutoCheckNode is true, CheckNode ignores check events, so mirroring stored
            // check states into the tree does not write AppControllerEnabled back onto the
            // instances.
            AutoCheckNode = true;
            FillTreeView();
            AutoCheckNode = false;
        }

        /// <summary>
        /// Rebuilds the tree from _inputDeviceList: one root node per device, and under it one
        /// child per eligible instance. Each child's tri-state check mirrors the Checked state of
        /// the node the instance builds.
        /// </summary>
        private void FillTreeView()
        {
            tv_inputDevices.Nodes.Clear();
            // In single-instance mode the tree holds just the one device and the one instance, so
            // that child's Index is 0 whatever InstanceIdx is.
            if (InputDeviceIdx != -1 && InstanceIdx != -1)
            {
                tv_inputDevices.Nodes.Add(_inputDeviceList[InputDeviceIdx].Description);
                var node = _inputDeviceList[InputDeviceIdx].Instances[InstanceIdx].GetInstanceTreeNode();
                tv_inputDevices.Nodes[0].Nodes.Add(node);
                // SetChecked is applied in both branches so the tri-state view's own state matches
                // the node's Checked flag, rather than relying on the flag alone.
                if (node.Checked)
                {
                    tv_inputDevices.SetChecked(node, TriStateTreeView.CheckState.Checked);
                }
                else
                {
                    tv_inputDevices.SetChecked(node, TriStateTreeView.CheckState.Unchecked);
                }
            }
            else
            {
                foreach (DaliInputDevice id in _inputDeviceList)
                {
                    tv_inputDevices.Nodes.Add(id.Description);
                    foreach (DaliInstance di in id.Instances)
                    {
                        // Only push-button and absolute-ID instances are always listed; occupancy
                        // and light instances are listed only when both _showAllInstances and
                        // _enableRtFeatures are set. Every FindAll below repeats this test,
                        // because a child node's Index counts only the listed instances. For
                        // example, with instances [LIGHT, PUSH_BUTTONS] and the flags off, the
                        // push-button node has Index 0.
                        if (di.Type == DaliInstanceType.PUSH_BUTTONS || di.Type == DaliInstanceType.ABSOLUTE_ID || (_showAllInstances && _enableRtFeatures && (di.Type == DaliInstanceType.OCCUPANCY || di.Type == DaliInstanceType.LIGHT)))
                        {
                            var node = di.GetInstanceTreeNode();
                            // Nodes[id.Idx] addresses the root node just added, which requires
                            // each device's Idx to equal its position in _inputDeviceList.
                            tv_inputDevices.Nodes[id.Idx].Nodes.Add(node);
                            if (node.Checked)
                            {
                                tv_inputDevices.SetChecked(node, TriStateTreeView.CheckState.Checked);
                            }
                            else
                            {
                                tv_inputDevices.SetChecked(node, TriStateTreeView.CheckState.Unchecked);
                            }
                        }
                    }
                }
            }
            // Selection happens only if the first device has at least one listed instance.
            // Otherwise no node is selected, and the panels stay as ShowAllPanels left them.
            if (tv_inputDevices.Nodes.Count > 0 && tv_inputDevices.Nodes[0].Nodes.Count > 0)
            {
                tv_inputDevices.ExpandAll();
                tv_inputDevices.SelectedNodes.Clear();
                // Setting SelectedNode raises AfterSelect, which loads the first instance into the
                // panels; SelectedNodes is cleared first so the multi-select set does not keep
                // nodes from a previous fill.
                tv_inputDevices.SelectedNode = tv_inputDevices.Nodes[0].Nodes[0];
                tv_inputDevices.Focus();
            }
        }

        /// <summary>
        /// Used when a device node is selected or when selected instances differ in type. No panel
        /// stays visible, and the title is left generic.
        /// </summary>
        private void HideAllPanels()
        {
            p_biConfig.Visible = false;
            p_intConfig.Visible = false;
            p_target.Visible = false;
            p_multiConfig.Visible = false;
            p_toggleConfig.Visible = false;
            p_dimmerConfig.Visible = false;
            p_occupancyConf.Visible = false;
            p_lightSensor.Visible = false;
        }

        /// <summary>
        /// True while cb_mode shows the "-" placeholder that SetPanelsFromMode inserts. While it is
        /// set, cb_mode_SelectedIndexChanged does not rearrange panels, and cb_mode_Validated
        /// removes the placeholder before saving.
        /// </summary>
        private bool autoChangeMode = false;
        /// <summary>
        /// Hides all panels and shows just configuration for the binary input mode selected
        /// (We are changing this mode to show a "-" in the combobox that contains the mode)
        /// </summary>
        private void SetPanelsFromMode()
        {
            //Change Mode combobox to have a "-"
            cb_mode.Items.Insert(0, "-");
            // The flag is raised before SelectedIndex changes because that assignment raises
            // SelectedIndexChanged at once; in the other order the handler would show the panels
            // for index 0.
            autoChangeMode = true;
            cb_mode.SelectedIndex = 0;

            //Hide all panels
            p_intConfig.Visible = false;
            // p_biConfig stays visible so the user can pick a mode, which is then written to every
            // selected instance in cb_mode_Validated.
            p_target.Visible = false;
            p_multiConfig.Visible = false;
            p_toggleConfig.Visible = false;
            p_dimmerConfig.Visible = false;
        }

        /// <summary>
        /// Sets the title, the subtitle and the mode label for the instance type, then loads the
        /// instance's stored values into the controls. When the instance is inactive, the title
        /// gets an extra suffix text.
        /// </summary>
        private void SetLabelsAndLoadConfig(DaliInstance instance)
        {
            switch (instance.Type)
            {
                case DaliInstanceType.PUSH_BUTTONS:
                    if (instance.InstanceActive)
                    {
                        label15.Text = Resources.lb_titleAppControllerPush;
                    }
                    else
                    {
                        label15.Text = Resources.lb_titleAppControllerPush + " " + Resources.lbl_eventsActiveReq;
                    }
                    label44.Text = Resources.lb_subtitlePush;
                    lb_mode.Text = Resources.lbl_modePush;
                    tt_daliBI.SetToolTip(cb_mode, Resources.tt_lm_cb_modePush);
                    break;
                case DaliInstanceType.ABSOLUTE_ID:
                    if (instance.InstanceActive)
                    {
                        label15.Text = Resources.lb_titleAppControllerAbs;
                    }
                    else
                    {
                        label15.Text = Resources.lb_titleAppControllerAbs + " " + Resources.lbl_eventsActiveReq;
                    }
                    label44.Text = Resources.lb_subtitleAbs;
                    lb_mode.Text = Resources.lbl_modeAbs;
                    tt_daliBI.SetToolTip(cb_mode, Resources.tt_lm_cb_modeAbs);
                    break;
                case DaliInstanceType.OCCUPANCY:
                    if (instance.InstanceActive)
                    {
                        label15.Text = Resources.lb_titleAppControllerOcc;
                    }
                    else
                    {
                        label15.Text = Resources.lb_titleAppControllerOcc + " " + Resources.lbl_eventsActiveReq;
                    }
                    label44.Text = Resources.lb_subtitleOcc;
                    lb_mode.Text = Resources.lbl_modeOcc;
                    // Occupancy and light instances share the note text box;
                    // cb_mode_SelectedIndexChanged decides whether it is visible.
                    tb_noteSeveralSensors.Text = Resources.text_noteSeveralSensors;
                    break;
                case DaliInstanceType.LIGHT:
                    if (instance.InstanceActive)
                    {
                        label15.Text = Resources.lbl_titleAppControllerLight;
                    }
                    else
                    {
                        label15.Text = Resources.lb_titleAppControllerLight + " " + Resources.lbl_eventsActiveReq;
                    }
                    tb_noteSeveralSensors.Text = Resources.text_noteSeveralSensors;
                    break;
            }
            // Loading follows the label setup in every branch, including the types not listed in
            // the switch, so the controls always reflect the selected instance.
            LoadBinaryInputConfig(instance);
        }

        /// <summary>
        /// When selecting several sensors, the label is setted to generic: Application/Controller Instance
        /// </summary>
        private void SetLabelsByInstanceType()
        {
            // Only the title is reset; subtitles and mode labels keep whatever the last loaded
            // instance set.
            label15.Text = Resources.lb_titleAppController;
        }

        /// <summary>
        /// Loads Dali group list in comboBox Group
        /// </summary>
        /// <param name="groupList"></param>
        private void LoadGroupsInCombo(List<DaliGroup> groupList)
        {
            // Both combos get the same entries in the same order, which is why GroupIndex can
            // drive either one's SelectedIndex.
            foreach (DaliGroup dg in groupList)
            {
                cb_group.Items.Add(dg.Description);
                cb_groupLight.Items.Add(dg.Description);
            }
        }

        /// <summary>
        /// Handles the save button event, it will save binary inputs configuration and close window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void b_save_Click(object sender, EventArgs e)
        {
            // Edits were already written into _inputDeviceList as each control validated, so OK
            // only records the result. When the form is shown with ShowDialog, setting
            // DialogResult also closes it.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Handles the cancel button event, close window without saving
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            // Cancel does not undo edits already written to the working list; a caller that
            // ignores InputDeviceList on Cancel is unaffected by them.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Loads binary input configuration from locally saved config, to current device configuration
        /// </summary>
        private void LoadBinaryInputConfig(DaliInstance instance)
        {
            // Any exception, for example from a value a control does not accept, stops loading at
            // that statement. Later controls keep their previous values and the error is only
            // logged.
            try
            {
                // The controls are set straight from the instance's stored object. Many of these
                // assignments raise CheckedChanged or SelectedIndexChanged handlers as they go.
                DaliBinaryInput binaryInput = instance.BinaryInput;

                // Setting SelectedIndex raises cb_mode_SelectedIndexChanged, which shows the
                // panels for this mode. For example, a push button stored as TOGGLE maps to index
                // 2, which shows the target and toggle panels. This relies on
                // PopulateModeOnCombobox having filled the items first.
                cb_mode.SelectedIndex = GetIndexByMode(binaryInput.WorkingMode);

                // The six dimmer radio buttons sit in three different panels, so Windows Forms
                // keeps only those in one panel exclusive; each CheckedChanged handler unticks the
                // ones in the other panels. Setting a button to false raises no clearing, so only
                // the one matching DimmerMode ends up set.
                rb_dimmerUp.Checked = binaryInput.DimmerMode == DaliBiDimmerMode.STEP_UP;
                rb_dimmerDown.Checked = binaryInput.DimmerMode == DaliBiDimmerMode.STEP_DOWN;
                // The repeat time is kept on the instance's PushConfig, not on the binary input,
                // and the designer limits this box to 100–2000 in steps of 20.
                nb_dimmerTime.Value = (int)instance.PushConfig.RepeatTime;
                rb_dimmUp.Checked = binaryInput.DimmerMode == DaliBiDimmerMode.UP;
                rb_dimmDown.Checked = binaryInput.DimmerMode == DaliBiDimmerMode.DOWN;
                rb_dimmerOn.Checked = binaryInput.DimmerMode == DaliBiDimmerMode.ON;
                rb_dimmerOff.Checked = binaryInput.DimmerMode == DaliBiDimmerMode.OFF;

                rb_level.Checked = binaryInput.SwitchMode == DaliBiSwitchMode.LEVEL;
                rb_scene.Checked = binaryInput.SwitchMode == DaliBiSwitchMode.SCENE;
                nb_intLevel.Value = Convert.ToDecimal(binaryInput.Level);
                // Scene is used directly as the index of the 16-entry scene list.
                cb_intScene.SelectedIndex = binaryInput.Scene;

                // Both toggle radios are wired to rb_onOff_CheckedChanged, so whichever is set
                // also enables or disables the commands panel.
                rb_onOff.Checked = binaryInput.ToggleMode == DaliToggleMode.ONOFF;
                rb_commands.Checked = binaryInput.ToggleMode == DaliToggleMode.COMMANDS;
                da_state1.SetParameters(binaryInput.State1);
                da_state2.SetParameters(binaryInput.State2);

                da_shortPress.SetParameters(binaryInput.ShortPress);
                // The stored long-press time is overwritten with the instance's repeat time before
                // display, so the long-press control always shows PushConfig.RepeatTime. This
                // writes into the stored object itself.
                binaryInput.LongPress.Time = (int)instance.PushConfig.RepeatTime;
                da_longPress.SetParameters(binaryInput.LongPress);
                da_doublePress.SetParameters(binaryInput.DoublePress);

                rb_broadcast.Checked = binaryInput.TargetMode == DaliBiTarget.BDCAST;
                rb_group.Checked = binaryInput.TargetMode == DaliBiTarget.GROUP;
                rb_ecg.Checked = binaryInput.TargetMode == DaliBiTarget.ECG;
                // GroupIndex must be a valid position in cb_group, that is, a position in the
                // group list.
                cb_group.SelectedIndex = binaryInput.GroupIndex;
                nb_shortAddress.Value = binaryInput.ShortAddress;
                cb_channel.SelectedIndex = binaryInput.TargetPortIndex;

                // Level and scene radios share a panel, so setting one of them true clears its
                // partner; a flag that is false does nothing here.
                if (binaryInput.OccupancySelectLevel) {
                    rb_levelOccupiedOccupancy.Checked = true;
                }

                if (binaryInput.VacancySelectLevel)
                {
                    rb_levelVacantOccupancy.Checked = true;
                }

                if (binaryInput.TransitionSelectLevel)
                {
                    rb_levelTransitionOccupancy.Checked = true;
                }

                if (binaryInput.VacancySelectScene)
                {
                    rb_scenelVacantOccupancy.Checked = true;
                }

                if (binaryInput.OccupancySelectScene)
                {
                    rb_scenelOccupiedOccupancy.Checked = true;
                }

                if (binaryInput.TransitionSelectScene)
                {
                    rb_scenelTransitionOccupancy.Checked = true;
                }

                // The three occupancy levels and scenes are loaded for every instance type,
                // whether or not their panels are shown.
                nb_vacantConfiguration.Value = (decimal)binaryInput.LevelVacancy;
                cb_sceneVacantConfiguration.SelectedIndex = binaryInput.SceneVacancy;

                nb_occupiedConfiguration.Value = (decimal)binaryInput.LevelOccupancy;
                cb_sceneOccupiedConfiguration.SelectedIndex = binaryInput.SceneOccupancy;

                nb_transitionConfiguration.Value = (decimal)binaryInput.LevelStaircase;
                cb_sceneTransitionConfiguration.SelectedIndex = binaryInput.SceneStaircase;

                // One flag drives both radios: true selects "continue active" and false selects
                // "wait for re-activation".
                rb_lightContinueActive.Checked = binaryInput.PowerUpBehaviour;
                rb_ligthWaitReActivation.Checked = ! binaryInput.PowerUpBehaviour;

                nb_luxLevel.Value = binaryInput.TargetLuxLevel;
                nb_startLevel.Value = binaryInput.StartLevel;
                cb_sceneLight.SelectedIndex = binaryInput.SceneIndex;
                // The light group combo reads the same GroupIndex as cb_group, because a light
                // instance stores its group there.
                cb_groupLight.SelectedIndex = binaryInput.GroupIndex;
            }
            catch (Exception e)
            {
                // The exception is logged, and the form stays usable with partly loaded values.
                SessionLog.WriteError(e);
            }
        }

        /// <summary>
        /// Loads as current device configuration, the configuration controls values
        /// </summary>
        /// <returns>DaliBinaryInput with modified configuration</returns>
        private void SaveBinaryInputConfig(DaliInstance instance)
        {
            // Rebuilds the whole binary-input configuration from the current controls and stores
            // it on the instance. This is used when a single instance is edited and when the mode
            // changes in that mode.
            try
            {
                // Edits go to a copy, which replaces the instance's object only at the end. An
                // exception partway through therefore leaves the old configuration in place.
                DaliBinaryInput binaryInput = new DaliBinaryInput(instance.BinaryInput, copyState: true);
                binaryInput.WorkingMode = GetModeByIndex(instance.Type, cb_mode.SelectedIndex);
                // With extended features, the dimmer mode comes from the first checked radio in
                // this order, and OFF is the fallback when none is checked. For example, if only
                // rb_dimmDown is set, the result is DOWN.
                if (_enableRtFeatures)
                {
                    if (rb_dimmerUp.Checked)
                    {
                        binaryInput.DimmerMode = DaliBiDimmerMode.STEP_UP;
                    }
                    else if (rb_dimmerDown.Checked)
                    {
                        binaryInput.DimmerMode = DaliBiDimmerMode.STEP_DOWN;
                    }
                    else if (rb_dimmUp.Checked)
                    {
                        binaryInput.DimmerMode = DaliBiDimmerMode.UP;
                    }
                    else if (rb_dimmDown.Checked)
                    {
                        binaryInput.DimmerMode = DaliBiDimmerMode.DOWN;
                    }
                    else if (rb_dimmerOn.Checked)
                    {
                        binaryInput.DimmerMode = DaliBiDimmerMode.ON;
                    }
                    else
                    {
                        binaryInput.DimmerMode = DaliBiDimmerMode.OFF;
                    }
                }
                else
                {
                    // Without extended features only the two step modes exist, so anything but
                    // STEP_UP is stored as STEP_DOWN.
                    binaryInput.DimmerMode = rb_dimmerUp.Checked ? DaliBiDimmerMode.STEP_UP : DaliBiDimmerMode.STEP_DOWN;
                }

                // The dimmer time is written to PushConfig only in DIMMER mode. ModifiedToSend is
                // raised only on a real change: with RepeatTime 500 and the box at 700, it becomes
                // true and RepeatTime becomes 700, while 500 against 500 leaves it untouched.
                if (binaryInput.WorkingMode == DaliBiMode.DIMMER)
                {
                    if (instance.PushConfig.RepeatTime != (int)nb_dimmerTime.Value)
                    {
                        instance.ModifiedToSend = true;
                    }
                    instance.PushConfig.RepeatTime = (int)nb_dimmerTime.Value;
                }

                // If neither radio is set, the copied SwitchMode is kept; the same holds for
                // ToggleMode and TargetMode below.
                if (rb_level.Checked) { binaryInput.SwitchMode = DaliBiSwitchMode.LEVEL; }
                else if (rb_scene.Checked) { binaryInput.SwitchMode = DaliBiSwitchMode.SCENE; }
                binaryInput.Level = (double)nb_intLevel.Value;
                binaryInput.Scene = cb_intScene.SelectedIndex;

                if (rb_onOff.Checked) { binaryInput.ToggleMode = DaliToggleMode.ONOFF; }
                else if (rb_commands.Checked) { binaryInput.ToggleMode = DaliToggleMode.COMMANDS; }
                binaryInput.State1 = da_state1.GetParameters();
                binaryInput.State2 = da_state2.GetParameters();

                binaryInput.ShortPress = da_shortPress.GetParameters();
                binaryInput.LongPress = da_longPress.GetParameters();

                // In MULTIACTION mode the long-press time doubles as the repeat time, so a changed
                // long-press time flags the instance for sending in the same way as the dimmer
                // time.
                if (binaryInput.WorkingMode == DaliBiMode.MULTIACTION)
                {
                    if (instance.PushConfig.RepeatTime != binaryInput.LongPress.Time)
                    {
                        instance.ModifiedToSend = true;
                    }
                    instance.PushConfig.RepeatTime = binaryInput.LongPress.Time;
                }
                binaryInput.DoublePress = da_doublePress.GetParameters();


                if (rb_broadcast.Checked) { binaryInput.TargetMode = DaliBiTarget.BDCAST; }
                else if (rb_group.Checked) { binaryInput.TargetMode = DaliBiTarget.GROUP; }
                else if (rb_ecg.Checked) { binaryInput.TargetMode = DaliBiTarget.ECG; }
                binaryInput.GroupIndex = cb_group.SelectedIndex;
                binaryInput.ShortAddress = (int)nb_shortAddress.Value;

                // Channel, occupancy, light and sensor values are stored only with extended
                // features. Without them, the copy keeps whatever values the instance already had.
                if (_enableRtFeatures)
                {
                    binaryInput.TargetPortIndex = cb_channel.SelectedIndex;

                    binaryInput.LevelVacancy = (double)nb_vacantConfiguration.Value;
                    binaryInput.SceneVacancy = cb_sceneVacantConfiguration.SelectedIndex;

                    binaryInput.LevelOccupancy = (double)nb_occupiedConfiguration.Value;
                    binaryInput.SceneOccupancy = cb_sceneOccupiedConfiguration.SelectedIndex;

                    binaryInput.LevelStaircase = (double)nb_transitionConfiguration.Value;
                    binaryInput.SceneStaircase = cb_sceneTransitionConfiguration.SelectedIndex;

                    //Light
                    binaryInput.SceneIndex = cb_sceneLight.SelectedIndex;
                    // A light instance always targets a group, and its group comes from
                    // cb_groupLight. This overrides the target mode and group index set above from
                    // the generic controls.
                    if (instance.Type == DaliInstanceType.LIGHT)
                    {
                        binaryInput.GroupIndex = cb_groupLight.SelectedIndex;
                        binaryInput.TargetMode = DaliBiTarget.GROUP;
                    }
                    binaryInput.TargetLuxLevel = (int)nb_luxLevel.Value;
                    binaryInput.PowerUpBehaviour = rb_lightContinueActive.Checked;
                    binaryInput.StartLevel = (ushort)nb_startLevel.Value;

                    //Sensors
                    binaryInput.OccupancySelectLevel = rb_levelOccupiedOccupancy.Checked;
                    binaryInput.VacancySelectLevel = rb_levelVacantOccupancy.Checked;
                    binaryInput.TransitionSelectLevel = rb_levelTransitionOccupancy.Checked;

                    binaryInput.VacancySelectScene = rb_scenelVacantOccupancy.Checked;
                    binaryInput.OccupancySelectScene = rb_scenelOccupiedOccupancy.Checked;
                    binaryInput.TransitionSelectScene = rb_scenelTransitionOccupancy.Checked;
                }

                // Assigning the finished copy is the only point where the instance's configuration
                // changes in this method.
                instance.BinaryInput = binaryInput;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
            }
        }

        /// <summary>
        /// Handles the combo changed event, shows different config panels depending on mode selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_mode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while the "-" placeholder is being selected, so a mixed-mode multi-selection
            // does not show the panels for one arbitrary mode.
            if (!autoChangeMode)
            {
                DaliInstanceType type;
                // In single-instance mode the type comes from the fixed indexes. Otherwise it
                // comes from the selected tree node, using the same filtered-list indexing as
                // FillTreeView.
                if (InputDeviceIdx != -1 && InstanceIdx != -1)
                {
                    type = _inputDeviceList[InputDeviceIdx].Instances[InstanceIdx].Type;
                }
                else
                {
                    // This needs a selected instance node: a null SelectedNode, or a selected
                    // device node whose Parent is null, would throw here.
                    type = _inputDeviceList[tv_inputDevices.SelectedNode.Parent.Index].Instances.FindAll(x => x.Type == DaliInstanceType.ABSOLUTE_ID 
                    || x.Type == DaliInstanceType.PUSH_BUTTONS 
                    || _showAllInstances && _enableRtFeatures && (x.Type == DaliInstanceType.OCCUPANCY || x.Type == DaliInstanceType.LIGHT))[tv_inputDevices.SelectedNode.Index].Type;
                }

                //Hide all the other windows for push buttons
                //Shared binary inputs for push buttons and appController
                p_dimmerConfig.Visible = false;
                // Every panel is reset to hidden, with ECG target and short address shown, before
                // the branches below turn on what the type needs. The branches therefore only ever
                // show things.
                p_intConfig.Visible = false;
                p_toggleConfig.Visible = false;
                p_target.Visible = false;
                p_targetLight.Visible = false;
                p_targetOthers.Visible = false;
                p_multiConfig.Visible = false;
                p_occupancyConf.Visible = false;
                tb_noteSeveralSensors.Visible = false;
                rb_ecg.Visible = true;
                nb_shortAddress.Visible = true;
                p_lightSensor.Visible = false;
                // Reapplies the two-channel rule, since the panels were just reset.
                p_channel.Visible = _hasTwoChannels;

                if (type == DaliInstanceType.PUSH_BUTTONS)
                {
                    p_targetOthers.Visible = true;
                    // The index follows the order PopulateModeOnCombobox added the items in. For
                    // example, index 1 (dimmer) shows the dimmer and target panels, and index 3
                    // shows the multi-action panel. Any other index, such as -1, leaves only the
                    // generic target controls.
                    switch (cb_mode.SelectedIndex)
                    {
                        case 0:
                            p_intConfig.Visible = true;
                            p_target.Visible = true;
                            break;
                        case 1:
                            p_dimmerConfig.Visible = true;
                            p_target.Visible = true;
                            break;
                        case 2:
                            p_target.Visible = true;
                            p_toggleConfig.Visible = true;
                            break;
                        case 3:
                            p_target.Visible = true;
                            p_multiConfig.Visible = true;
                            break;
                    }
                }
                else if (type == DaliInstanceType.OCCUPANCY)
                {
                    // The sensor sub-panels build up with the mode: index 0 shows vacant only,
                    // index 1 adds occupied, and index 2 adds transition. Their visibility is set
                    // only here, not in the reset above.
                    switch (cb_mode.SelectedIndex)
                    {
                        case 0:
                            p_vacantOccupancy.Visible = true;
                            p_occupiedOccupancy.Visible = false;
                            p_transitionOccupancy.Visible = false;
                            break;
                        case 1:
                            p_vacantOccupancy.Visible = true;
                            p_occupiedOccupancy.Visible = true;
                            p_transitionOccupancy.Visible = false;
                            break;
                        case 2:
                            p_vacantOccupancy.Visible = true;
                            p_occupiedOccupancy.Visible = true;
                            p_transitionOccupancy.Visible = true;
                            break;
                    }

                    p_target.Visible = true;
                    p_targetOthers.Visible = true;

                    //Hide ECG because is not implemented for Occupancy sensor
                    rb_ecg.Visible = false;
                    // Occupancy instances offer only broadcast and group targets, so the ECG radio
                    // and the short-address box are hidden.
                    nb_shortAddress.Visible = false;
                    p_occupancyConf.Visible = true;
                    tb_noteSeveralSensors.Visible = true;
                }
                else if (type == DaliInstanceType.LIGHT)
                {
                    // Light instances use their own target panel (group, scene, start level) plus
                    // the light-sensor panel instead of p_targetOthers.
                    p_target.Visible = true;
                    //Hide ECG because is not implemented
                    rb_ecg.Visible = false;
                    nb_shortAddress.Visible = false;
                    tb_noteSeveralSensors.Visible = true;
                    p_targetLight.Visible = true;
                    p_lightSensor.Visible = true;
                }
                else
                {
                    // Absolute-ID instances have no mode panel of their own; only the target
                    // controls are shown.
                    p_target.Visible = true;
                    p_targetOthers.Visible = true;
                }
            }
        }

        /// <summary>
        /// Shows all binary input opcion panels
        /// </summary>
        private void ShowAllPanels()
        {
            // Shows the generic panels before any instance is selected. The occupancy and light
            // panels appear only when such instances can be listed at all, which needs both flags
            // set.
            p_dimmerConfig.Visible = true;
            p_intConfig.Visible = true;
            p_toggleConfig.Visible = true;
            p_target.Visible = true;
            p_multiConfig.Visible = true;
            // The up/down and on/off dimmer options are hidden without extended features, which
            // matches SaveBinaryInputConfig storing only step modes in that case.
            p_occupancyConf.Visible = _showAllInstances && _enableRtFeatures;
            p_lightSensor.Visible = _showAllInstances && _enableRtFeatures;

            // MAPS source 3 features
            p_upDown.Visible = _enableRtFeatures;
            p_onOff.Visible = _enableRtFeatures;
        }

        /// <summary>
        /// Enables disables the referenced controls in accordance to the selected destination
        /// type
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rb_broadcast_CheckedChanged(object sender, EventArgs e)
        {
            // The three target radios share this logic, and it reads all three states rather than
            // just the sender. Whichever radio fires, including the one being unchecked, the
            // result matches the final selection: broadcast disables both inputs, group enables
            // the group combo, and ECG enables the short address. If none is checked, nothing
            // changes.
            if (rb_broadcast.Checked)
            {
                cb_group.Enabled = false;
                nb_shortAddress.Enabled = false;
            }
            else
            {
                if (rb_group.Checked)
                {
                    cb_group.Enabled = true;
                    nb_shortAddress.Enabled = false;
                }
                else
                {
                    if (rb_ecg.Checked)
                    {
                        cb_group.Enabled = false;
                        nb_shortAddress.Enabled = true;
                    }
                }
            }
        }
                
        /// <summary>
        /// Enables disables the referenced controls in accordance to the selected destination
        /// type
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rb_group_CheckedChanged(object sender, EventArgs e)
        {
            // Same decision as rb_broadcast_CheckedChanged, so the group radio's own event gives
            // the same result.
            if (rb_broadcast.Checked)
            {
                cb_group.Enabled = false;
                nb_shortAddress.Enabled = false;
            }
            else
            {
                if (rb_group.Checked)
                {
                    cb_group.Enabled = true;
                    nb_shortAddress.Enabled = false;
                }
                else
                {
                    if (rb_ecg.Checked)
                    {
                        cb_group.Enabled = false;
                        nb_shortAddress.Enabled = true;
                    }
                }
            }            
        }
                
        /// <summary>
        /// Enables disables the referenced controls in accordance to the selected destination
        /// type
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rb_ecg_CheckedChanged(object sender, EventArgs e)
        {
            // Same decision again, for the ECG radio's event.
            if (rb_broadcast.Checked)
            {
                cb_group.Enabled = false;
                nb_shortAddress.Enabled = false;
            }
            else
            {
                if (rb_group.Checked)
                {
                    cb_group.Enabled = true;
                    nb_shortAddress.Enabled = false;
                }
                else
                {
                    if (rb_ecg.Checked)
                    {
                        cb_group.Enabled = false;
                        nb_shortAddress.Enabled = true;
                    }
                }
            }            
        }
                
        /// <summary>
        /// Enables disables controls in accordance to the action type
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rb_level_CheckedChanged(object sender, EventArgs e)
        {
            // The level box and the scene combo are never both enabled: level checked enables the
            // box, and anything else enables the combo.
            if (rb_level.Checked)
            {
                nb_intLevel.Enabled = true;
                cb_intScene.Enabled = false;
            }
            else
            {
                nb_intLevel.Enabled = false;
                cb_intScene.Enabled = true;
            }
        }

        /// <summary>
        /// Enables disables controls in accordance to the action type
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rb_scene_CheckedChanged(object sender, EventArgs e)
        {
            // This tests rb_level, not rb_scene, so the outcome is the same as in
            // rb_level_CheckedChanged whichever radio raised the event.
            if (rb_level.Checked)
            {
                nb_intLevel.Enabled = true;
                cb_intScene.Enabled = false;
            }
            else
            {
                nb_intLevel.Enabled = false;
                cb_intScene.Enabled = true;
            }
        }

        /// <summary>
        /// Enables disables controls in accordance to the mode type
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rb_onOff_CheckedChanged(object sender, EventArgs e)
        {
            // The State1/State2 actions apply only in commands mode, so on/off mode disables the
            // whole commands panel.
            if (rb_onOff.Checked)
            {
                p_commands.Enabled = false;
            }
            else
            {
                p_commands.Enabled = true;
            }
        }

        /// <summary>
        /// Saves the changes in the screen to the selected instance in the treeview.
        /// If more than one instance is selected, the changes are saved to all of them.
        /// </summary>
        /// <param name="sender">Control that triggers the action</param>
        /// <param name="e">Ignored</param>
        private void SaveInfo(object sender, EventArgs e)
        {
            // Shared Validated handler for nearly every input. In single-instance mode it rebuilds
            // the whole configuration; in tree mode it copies only the sender's value, so fields
            // that differ between the selected instances are not overwritten by values the user
            // did not touch.
            if (InputDeviceIdx != -1 && InstanceIdx != -1)
            {
                SaveBinaryInputConfig(_inputDeviceList[InputDeviceIdx].Instances[InstanceIdx]);
            }
            else
            {
                // Needs the focused node to be an instance node; with a device node or no
                // selection nothing is saved.
                if (tv_inputDevices.SelectedNode != null && tv_inputDevices.SelectedNode.Level == 1)
                {
                    // Device nodes inside a multi-selection are skipped. Each instance node is
                    // resolved through its parent's Index as the device position and its own Index
                    // in the filtered list.
                    foreach (TreeNode tn in tv_inputDevices.SelectedNodes)
                    {
                        if (tn.Level == 1)
                        {
                            int idxInpDev = tn.Parent.Index;
                            int idxInstance = tn.Index;
                            SaveInfoByName((Control)sender, idxInpDev, idxInstance);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the triggered changes in the screen to the referenced instance
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="idxInpDev"></param>
        /// <param name="idxInstance"></param>
        private void SaveInfoByName(Control ctrl, int idxInpDev, int idxInstance)
        {
            // Rebuilds the same filtered instance list as FillTreeView, so idxInstance picks the
            // instance shown at that tree position.
            var inst = _inputDeviceList[idxInpDev].Instances.FindAll(x => x.Type == DaliInstanceType.ABSOLUTE_ID
                    || x.Type == DaliInstanceType.PUSH_BUTTONS
                    || _showAllInstances && _enableRtFeatures && (x.Type == DaliInstanceType.OCCUPANCY || x.Type == DaliInstanceType.LIGHT))[idxInstance];

            // Unlike SaveBinaryInputConfig, this edits the instance's existing object in place,
            // one field at a time.
            DaliBinaryInput bi = inst.BinaryInput;
            // Keyed on the control's Name from the designer; renaming a control silently stops its
            // value from being saved here. Names with no case change nothing.
            switch (ctrl.Name)
            {
                case "cb_mode":
                    {
                        // cb_mode is wired to cb_mode_Validated rather than SaveInfo; that handler
                        // maps the index through GetModeByIndex. This case stores the index cast
                        // straight to DaliBiMode.
                        if ((int)bi.WorkingMode != cb_mode.SelectedIndex)
                        {
                            bi.WorkingMode = (DaliBiMode)cb_mode.SelectedIndex;
                        }
                    }
                    break;
                case "rb_level":
                    {
                        if (bi.SwitchMode != DaliBiSwitchMode.LEVEL)
                        {
                            bi.SwitchMode = DaliBiSwitchMode.LEVEL;
                        }
                    }
                    break;
                case "nb_intLevel":
                    {
                        if (bi.Level != (double)nb_intLevel.Value)
                        {
                            bi.Level = (double)nb_intLevel.Value;
                        }
                    }
                    break;
                case "rb_scene":
                    {
                        if (bi.SwitchMode != DaliBiSwitchMode.SCENE)
                        {
                            bi.SwitchMode = DaliBiSwitchMode.SCENE;
                        }
                    }
                    break;
                    
                case "cb_intScene":
                    {
                        if (bi.Scene != cb_intScene.SelectedIndex)
                        {
                            bi.Scene = cb_intScene.SelectedIndex;
                        }
                    }
                    break;
                case "rb_broadcast":
                    {
                        if(bi.TargetMode != DaliBiTarget.BDCAST)
                        {
                            bi.TargetMode = DaliBiTarget.BDCAST;
                        }
                    }
                    break;

                case "cb_channel":
                    {
                        if (bi.TargetPortIndex != cb_channel.SelectedIndex)
                        {
                            bi.TargetPortIndex = cb_channel.SelectedIndex;
                        }
                    }
                    break;

                case "rb_group":
                    {
                        if(bi.TargetMode != DaliBiTarget.GROUP)
                        {
                            bi.TargetMode = DaliBiTarget.GROUP;
                        }
                    }
                    break;
                case "cb_group":
                    {
                        if (bi.GroupIndex != cb_group.SelectedIndex)
                        {
                            bi.GroupIndex = cb_group.SelectedIndex;
                        }
                    }
                    break;
                case "rb_ecg":
                    {
                        if(bi.TargetMode != DaliBiTarget.ECG)
                        {
                            bi.TargetMode = DaliBiTarget.ECG;
                        }
                    }
                    break;
                case "nb_shortAddress":
                    {
                        if (bi.ShortAddress != (int)nb_shortAddress.Value)
                        {
                            bi.ShortAddress = (int)nb_shortAddress.Value;
                        }
                    }
                    break;
                case "rb_dimmerUp":
                    {
                        if(bi.DimmerMode != DaliBiDimmerMode.STEP_UP)
                        {
                            bi.DimmerMode = DaliBiDimmerMode.STEP_UP;
                        }
                    }
                    break;
                case "rb_dimmerDown":
                    {
                        if (bi.DimmerMode != DaliBiDimmerMode.STEP_DOWN)
                        {
                            bi.DimmerMode = DaliBiDimmerMode.STEP_DOWN;
                        }
                    }
                    break;
                case "nb_dimmerTime":
                    {
                        // The dimmer time lives on PushConfig, and a real change also raises
                        // ModifiedToSend, whatever the instance's working mode.
                        if (inst.PushConfig.RepeatTime != (int)nb_dimmerTime.Value)
                        {
                            inst.PushConfig.RepeatTime = (int)nb_dimmerTime.Value;
                            inst.ModifiedToSend = true;
                        }
                    }
                    break;
                case "rb_dimmUp":
                    {
                        if (bi.DimmerMode != DaliBiDimmerMode.UP)
                        {
                            bi.DimmerMode = DaliBiDimmerMode.UP;
                        }
                    }
                    break;
                case "rb_dimmDown":
                    {
                        if (bi.DimmerMode != DaliBiDimmerMode.DOWN)
                        {
                            bi.DimmerMode = DaliBiDimmerMode.DOWN;
                        }
                    }
                    break;
                case "rb_dimmerOn":
                    {
                        if (bi.DimmerMode != DaliBiDimmerMode.ON)
                        {
                            bi.DimmerMode = DaliBiDimmerMode.ON;
                        }
                    }
                    break;
                case "rb_dimmerOff":
                    {
                        if (bi.DimmerMode != DaliBiDimmerMode.OFF)
                        {
                            bi.DimmerMode = DaliBiDimmerMode.OFF;
                        }
                    }
                    break;
                case "rb_onOff":
                    {
                        if (bi.ToggleMode != DaliToggleMode.ONOFF)
                        {
                            bi.ToggleMode = DaliToggleMode.ONOFF;
                        }
                    }
                    break;
                case "rb_commands":
                    {
                        if(bi.ToggleMode != DaliToggleMode.COMMANDS)
                        {
                            bi.ToggleMode = DaliToggleMode.COMMANDS;
                        }
                    }
                    break;
                case "da_state1":
                    {
                        if (bi.State1 != da_state1.GetParameters())
                        {
                            bi.State1 = da_state1.GetParameters();
                        }
                    }
                    break;
                case "da_state2":
                    {
                        if(bi.State2 != da_state2.GetParameters())
                        {
                            bi.State2 = da_state2.GetParameters();
                        }
                    }
                    break;
                case "da_shortPress":
                    {
                        if (bi.ShortPress != da_shortPress.GetParameters())
                        {
                            bi.ShortPress = da_shortPress.GetParameters();
                        }
                    }
                    break;
                case "da_longPress":
                    {
                        // A changed long-press action also copies its time into
                        // PushConfig.RepeatTime and flags the instance for sending, as
                        // SaveBinaryInputConfig does in MULTIACTION mode.
                        if (bi.LongPress != da_longPress.GetParameters())
                        {
                            bi.LongPress = da_longPress.GetParameters();
                            inst.PushConfig.RepeatTime = bi.LongPress.Time;
                            inst.ModifiedToSend = true;
                        }
                    }
                    break;
                case "da_doublePress":
                    {
                        if (bi.DoublePress != da_doublePress.GetParameters())
                        {
                            bi.DoublePress = da_doublePress.GetParameters();
                        }
                    }
                    break;
                case "nb_vacantConfiguration":
                    {
                        if (bi.LevelVacancy != (double)nb_vacantConfiguration.Value)
                        {
                            bi.LevelVacancy = (double)nb_vacantConfiguration.Value;
                        }
                    }
                    break;
                case "nb_occupiedConfiguration":
                    {
                        if (bi.LevelOccupancy != (double)nb_occupiedConfiguration.Value)
                        {
                            bi.LevelOccupancy = (double)nb_occupiedConfiguration.Value;
                        }
                    }
                    break;
                case "nb_transitionConfiguration":
                    {
                        if (bi.LevelStaircase != (double)nb_transitionConfiguration.Value)
                        {
                            bi.LevelStaircase = (double)nb_transitionConfiguration.Value;
                        }
                    }
                    break;
                case "cb_sceneVacantConfiguration":
                    {
                        if(bi.SceneVacancy != cb_sceneVacantConfiguration.SelectedIndex)
                        {
                            bi.SceneVacancy = cb_sceneVacantConfiguration.SelectedIndex;
                        }
                    }
                    break;
                case "cb_sceneOccupiedConfiguration":
                    {
                        if (bi.SceneOccupancy != cb_sceneOccupiedConfiguration.SelectedIndex)
                        {
                            bi.SceneOccupancy = cb_sceneOccupiedConfiguration.SelectedIndex;
                        }
                    }
                    break;
                case "cb_sceneTransitionConfiguration":
                    {
                        if (bi.SceneStaircase != cb_sceneTransitionConfiguration.SelectedIndex)
                        {
                            bi.SceneStaircase = cb_sceneTransitionConfiguration.SelectedIndex;
                        }
                    }
                    break;
                case "rb_levelVacantOccupancy":
                    {
                        // Each occupancy level/scene radio writes both flags, so exactly one of
                        // the pair is true after any change. For example, checking the vacant
                        // level radio stores VacancySelectLevel true and VacancySelectScene false.
                        if (bi.VacancySelectLevel != rb_levelVacantOccupancy.Checked)
                        {
                            bi.VacancySelectLevel = rb_levelVacantOccupancy.Checked;
                            bi.VacancySelectScene = !rb_levelVacantOccupancy.Checked;
                        }
                    }
                    break;
                case "rb_levelOccupiedOccupancy":
                    {
                        if (bi.OccupancySelectLevel != rb_levelOccupiedOccupancy.Checked)
                        {
                            bi.OccupancySelectLevel = rb_levelOccupiedOccupancy.Checked;
                            bi.OccupancySelectScene = !rb_levelOccupiedOccupancy.Checked;
                        }
                    }
                    break;
                case "rb_levelTransitionOccupancy":
                    {
                        if (bi.TransitionSelectLevel != rb_levelTransitionOccupancy.Checked)
                        {
                            bi.TransitionSelectLevel = rb_levelTransitionOccupancy.Checked;
                            bi.TransitionSelectScene = !rb_levelTransitionOccupancy.Checked;
                        }
                    }
                    break;
                case "rb_scenelVacantOccupancy":
                    {
                        if (bi.VacancySelectScene != rb_scenelVacantOccupancy.Checked)
                        {
                            bi.VacancySelectScene = rb_scenelVacantOccupancy.Checked;
                            bi.VacancySelectLevel = !rb_scenelVacantOccupancy.Checked;
                        }
                    }
                    break;
                case "rb_scenelOccupiedOccupancy":
                    {
                        if (bi.OccupancySelectScene != rb_scenelOccupiedOccupancy.Checked)
                        {
                            bi.OccupancySelectScene = rb_scenelOccupiedOccupancy.Checked;
                            bi.OccupancySelectLevel = !rb_scenelOccupiedOccupancy.Checked;
                        }
                    }
                    break;
                case "rb_scenelTransitionOccupancy":
                    {
                        if(bi.TransitionSelectScene != rb_scenelTransitionOccupancy.Checked)
                        {
                            bi.TransitionSelectScene = rb_scenelTransitionOccupancy.Checked;
                            bi.TransitionSelectLevel = !rb_scenelTransitionOccupancy.Checked;
                        }
                    }
                    break;
                //Light
                case "cb_sceneLight":
                    {
                        if (bi.SceneIndex != cb_sceneLight.SelectedIndex)
                        {
                            bi.SceneIndex = cb_sceneLight.SelectedIndex;
                        }
                    }
                    break;
                case "nb_luxLevel":
                    {
                        // The comparison is done in decimal, and the stored value is truncated to
                        // int; for example 400.0 against 400 counts as unchanged.
                        if (bi.TargetLuxLevel != nb_luxLevel.Value)
                        {
                            bi.TargetLuxLevel = (int)nb_luxLevel.Value;
                        }
                    }
                    break;
                case "nb_startLevel":
                    {
                        if (bi.StartLevel != nb_startLevel.Value)
                        {
                            bi.StartLevel = (ushort)nb_startLevel.Value;
                        }
                    }
                    break;
                case "rb_lightContinueActive":
                    {
                        if (bi.PowerUpBehaviour != rb_lightContinueActive.Checked)
                        {
                            bi.PowerUpBehaviour = rb_lightContinueActive.Checked;
                        }
                    }
                    break;
                case "rb_ligthWaitReActivation":
                    {
                        // This radio stores the inverse flag, so checking "wait for re-activation"
                        // sets PowerUpBehaviour to false, matching how LoadBinaryInputConfig reads
                        // it back.
                        if (bi.PowerUpBehaviour != !rb_ligthWaitReActivation.Checked)
                        {
                            bi.PowerUpBehaviour = !rb_ligthWaitReActivation.Checked;
                        }
                    }
                    break;
                case "cb_groupLight":
                    {
                        // The light group combo affects only light instances. For them, it also
                        // forces the target to GROUP, matching SaveBinaryInputConfig.
                        if (inst.Type == DaliInstanceType.LIGHT)
                        {
                            // It is a group to avoid crossing between const groups of broadcast and configurable groups from 0 to 15
                            if (bi.GroupIndex != cb_groupLight.SelectedIndex)
                            {
                                bi.GroupIndex = cb_groupLight.SelectedIndex;
                                bi.TargetMode = DaliBiTarget.GROUP;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Saves the selected mode in the selected treeview instance
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_mode_Validated(object sender, EventArgs e)
        {
            // Leaving the combo ends the placeholder state. Removing "-" shifts the real modes
            // back to the indexes GetModeByIndex expects.
            if(autoChangeMode && cb_mode.Items.Contains("-"))
            {
                //Set back Mode combobox as it was
                cb_mode.Items.RemoveAt(0);
                autoChangeMode = false;
            }

            // A single instance gets its whole configuration rebuilt, which includes the new mode.
            if (InputDeviceIdx != -1 && InstanceIdx != -1)
            {
                SaveBinaryInputConfig(_inputDeviceList[InputDeviceIdx].Instances[InstanceIdx]);
            }
            else
            {
                // In tree mode only WorkingMode is written to each selected instance. The type of
                // each instance decides how the combo index is read, and all other settings are
                // kept from the copy.
                if(!autoChangeMode && tv_inputDevices.SelectedNode != null && tv_inputDevices.SelectedNode.Level == 1)
                {
                    //Selecting several
                    foreach (TreeNode tn in tv_inputDevices.SelectedNodes)
                    {
                        if (tn.Level == 1)
                        {
                            int idxInpDev = tn.Parent.Index;
                            int idxInstance = tn.Index;

                            DaliInstance inst = _inputDeviceList[idxInpDev].Instances.FindAll(x => x.Type == DaliInstanceType.ABSOLUTE_ID
                            || x.Type == DaliInstanceType.PUSH_BUTTONS
                            || _showAllInstances && _enableRtFeatures && (x.Type == DaliInstanceType.OCCUPANCY || x.Type == DaliInstanceType.LIGHT))[idxInstance];
                            // A copy is modified and then assigned, in the same way as
                            // SaveBinaryInputConfig, rather than edited in place.
                            DaliBinaryInput bi = new DaliBinaryInput(inst.BinaryInput, copyState: true);

                            //Mode
                            bi.WorkingMode = GetModeByIndex(inst.Type, cb_mode.SelectedIndex);

                            inst.BinaryInput = bi;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ensures that the selected TreeView node is not disabled in the TriStateTreeView
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_inputDevices_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Nodes drawn with the system gray text color are treated as disabled and cannot be
            // expanded.
            if (SystemColors.GrayText == e.Node.ForeColor)
            {
                e.Cancel = true;
            }
            // Records the scroll position before expanding so AfterExpand can put it back.
            topNode = tv_inputDevices.TopNode;
        }

        /// <summary>
        /// Ensures that the TreeView keeps the topnode before expanding the selected one.
        /// Otherwise, if the expanded node is placed in a non visible zone, scrolls the whole tree
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_inputDevices_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Restores the node that was at the top, so expanding a node far down does not scroll
            // the whole tree.
            tv_inputDevices.TopNode = topNode;
        }

        /// <summary>
        /// topNode carries the top visible node from a Before handler to its After handler.
        /// collapsing is true from a collapse until the next mouse release, and blocks check
        /// changes in that window.
        /// </summary>
        TreeNode topNode;
        private bool collapsing;
        
        /// <summary>
        /// Ensures that the collapsing node is visible and the top node stays as it was
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_inputDevices_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // Records the scroll position and raises the flag that makes BeforeCheck refuse check
            // changes until MouseUp.
            topNode = tv_inputDevices.TopNode;
            collapsing = true;
        }

        /// <summary>
        /// Ensures the Top node stays in the same place as when the node was collapsed previously
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_inputDevices_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            tv_inputDevices.TopNode = topNode;
            // After restoring the top node, the first root is scrolled into view.
            tv_inputDevices.Nodes[0].EnsureVisible();
        }

        /// <summary>
        /// Ensures that the disabled node is not cancelled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_inputDevices_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Disabled (gray) nodes cannot be selected, so their configuration is never loaded.
            if (SystemColors.GrayText == e.Node.ForeColor)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// If the input device is not Active in the OCS configuration, the instances cannot be selected 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_inputDevices_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // Any check request between a collapse and the next mouse release is cancelled, so
            // collapsing a node does not also change check states.
            if (collapsing)
            {
                e.Cancel = true;
            }
            else
            {
                // Only instance nodes are guarded; device nodes can still be checked.
                if (e.Node.Level == 1)
                {
                    DaliInstance inst;
                    // In tree mode the instance comes from the filtered list at the node's
                    // position; in single-instance mode it is the fixed instance.
                    if (InputDeviceIdx == -1) inst = _inputDeviceList[e.Node.Parent.Index].Instances.FindAll(x => x.Type == DaliInstanceType.ABSOLUTE_ID
                        || x.Type == DaliInstanceType.PUSH_BUTTONS
                        || _showAllInstances && _enableRtFeatures && (x.Type == DaliInstanceType.OCCUPANCY || x.Type == DaliInstanceType.LIGHT))[e.Node.Index];
                    else inst = _inputDeviceList[InputDeviceIdx].Instances[InstanceIdx];

                    // Inactive instances cannot be checked, so their AppControllerEnabled stays as
                    // stored.
                    if (!inst.InstanceActive)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        private void tv_inputDevices_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends the collapse window opened in BeforeCollapse.
            collapsing = false;
        }

        private void tv_inputDevices_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Leaves all node painting to the standard tree view.
            e.DrawDefault = true;
        }

        /// <summary>
        /// Selects the active instance to show its configured parameters
        /// Load the binary inputs configuration to show in UI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_inputDevices_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Three cases: an instance in tree mode, a device node, or the single fixed instance.
            // SelectedNode is read without a null check, so this relies on the event always
            // carrying a selection.
            if (InputDeviceIdx == -1 && InstanceIdx == -1 && tv_inputDevices.SelectedNode.Level == 1)
            {
                DaliInstance inst = _inputDeviceList[tv_inputDevices.SelectedNode.Parent.Index].Instances
                .FindAll(x => x.Type == DaliInstanceType.ABSOLUTE_ID
                || x.Type == DaliInstanceType.PUSH_BUTTONS
                || _showAllInstances && _enableRtFeatures && (x.Type == DaliInstanceType.OCCUPANCY || x.Type == DaliInstanceType.LIGHT))[tv_inputDevices.SelectedNode.Index];

                // With several nodes selected, the panels are shown only if all selected instances
                // share a type. If they also share a mode, the values of the focused instance are
                // shown as a sample.
                if (tv_inputDevices.SelectedNodes.Count > 1)
                {
                    //Several instances selected
                    //Check if all of them are the same type, otherwise hide all panels and just leave the subtitles "Settings"
                    if (!MultiSelectHasSameType(inst.Type))
                    {
                        HideAllPanels();
                        SetLabelsByInstanceType();
                    }
                    else
                    {
                        // Same type but mixed modes: the focused instance's values are loaded,
                        // then the Mode combo is switched to the "-" placeholder, and the mode
                        // panels are hidden until the user picks a mode for all of them.
                        if(!MultiSelectHasSameMode(inst.BinaryInput.WorkingMode))
                        {
                            SetLabelsAndLoadConfig(inst);
                            SetPanelsFromMode();
                        }
                        else
                        {
                            ShowPanelsByInstanceType(inst);
                            SetLabelsAndLoadConfig(inst);
                        }
                    }
                }
                else
                {
                    // Single selection: the combo is refilled for this type, values are loaded,
                    // and the placeholder state from an earlier multi-selection is cleared.
                    ShowPanelsByInstanceType(inst);
                    SetLabelsAndLoadConfig(inst);
                    autoChangeMode = false;
                }
            }
            else if (tv_inputDevices.SelectedNode.Level == 0)
            {
                // A device node has no settings of its own, so every panel is hidden and the title
                // is set to the generic text.
                HideAllPanels();
                SetLabelsByInstanceType();
            }
            else
            {
                // In single-instance mode, selecting the only instance node always reloads the
                // fixed instance.
                ShowPanelsByInstanceType(_inputDeviceList[InputDeviceIdx].Instances[InstanceIdx]);
                SetLabelsAndLoadConfig(_inputDeviceList[InputDeviceIdx].Instances[InstanceIdx]);
            }
        }

        /// <summary>
        /// When selecting several instances, checks they are all the same type
        /// </summary>
        /// <param name="type"></param>
        private bool MultiSelectHasSameType(DaliInstanceType type)
        {
            // Returns false at the first selected instance node whose type differs. Device nodes
            // are ignored, and a selection with no instance nodes returns true.
            foreach (TreeNode tn in tv_inputDevices.SelectedNodes)
            {
                if (tn.Level == 1)
                {
                    int idxInpDev = tn.Parent.Index;
                    int idxInstance = tn.Index;
                    if (_inputDeviceList[idxInpDev].Instances.FindAll(x => x.Type == DaliInstanceType.ABSOLUTE_ID
                    || x.Type == DaliInstanceType.PUSH_BUTTONS
                    || _showAllInstances && _enableRtFeatures && (x.Type == DaliInstanceType.OCCUPANCY || x.Type == DaliInstanceType.LIGHT))[idxInstance].Type != type)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// When selecting several instances, checks they are all the same mode
        /// </summary>
        /// <param name="mode"></param>
        private bool MultiSelectHasSameMode(DaliBiMode mode)
        {
            // Same walk as MultiSelectHasSameType, comparing WorkingMode. For example, two push
            // buttons in TOGGLE and DIMMER return false.
            foreach (TreeNode tn in tv_inputDevices.SelectedNodes)
            {
                if (tn.Level == 1)
                {
                    int idxInpDev = tn.Parent.Index;
                    int idxInstance = tn.Index;
                    if (_inputDeviceList[idxInpDev].Instances.FindAll(x => x.Type == DaliInstanceType.ABSOLUTE_ID
                    || x.Type == DaliInstanceType.PUSH_BUTTONS
                    || _showAllInstances && _enableRtFeatures && (x.Type == DaliInstanceType.OCCUPANCY || x.Type == DaliInstanceType.LIGHT))[idxInstance].BinaryInput.WorkingMode != mode)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Shows the mode and target panels and fills the Mode combo for the type. It must run
        /// before loading, because loading sets the combo's SelectedIndex from the stored mode.
        /// </summary>
        private void ShowPanelsByInstanceType(DaliInstance instance)
        {
            p_biConfig.Visible = true;
            p_target.Visible = true;
            switch (instance.Type)
            {
                case DaliInstanceType.PUSH_BUTTONS:
                    PopulateModeOnCombobox(instance.Type);
                    break;
                case DaliInstanceType.OCCUPANCY:
                    PopulateModeOnCombobox(instance.Type);
                    break;
                case DaliInstanceType.ABSOLUTE_ID:
                    PopulateModeOnCombobox(instance.Type);
                    // Absolute-ID instances use neither the light target nor the single-action
                    // panel.
                    p_targetLight.Visible = false;
                    p_intConfig.Visible = false;
                    break;
                case DaliInstanceType.LIGHT:
                    PopulateModeOnCombobox(instance.Type);
                    // Light instances have no selectable mode and no generic target, so both of
                    // those panels are hidden.
                    p_targetOthers.Visible = false;
                    p_biConfig.Visible = false;
                    break;
            }
            //If instance in OCS Configuration is not active, show as an App Controller instance (disabled)
            p_target.Enabled = instance.InstanceActive;
            // An inactive instance is shown but cannot be edited: both the target and the
            // configuration area are disabled.
            flp_binaryInputs.Enabled = instance.InstanceActive;
        }

        /// <summary>
        /// Fills the Mode combobox depending on the selected instances
        /// </summary>
        /// <param name="type"></param>
        private void PopulateModeOnCombobox(DaliInstanceType type)
        {
            // Clearing and refilling the items sets the index order that GetModeByIndex and
            // GetIndexByMode depend on: push buttons have 4 entries, occupancy 3, light 1 and
            // absolute ID 1.
            cb_mode.Enabled = true;
            cb_mode.Items.Clear();
            if (type == DaliInstanceType.PUSH_BUTTONS)
            {
                cb_mode.Items.Add(Resources.single_action);
                cb_mode.Items.Add(Resources.dimmer);
                cb_mode.Items.Add(Resources.toggle);
                cb_mode.Items.Add(Resources.multi_action);
            }
            else if (type == DaliInstanceType.OCCUPANCY)
            {
                cb_mode.Items.Add(Resources.vacancy);
                cb_mode.Items.Add(Resources.occupancy);
                cb_mode.Items.Add(Resources.staircase);

            }
            else if (type == DaliInstanceType.LIGHT)
            {
                // The single light entry maps to index 0, which GetIndexByMode returns for NONE.
                cb_mode.Items.Add("None");
            }
            else
            {
                //ABSOLUT ID has no Mode
                cb_mode.Enabled = false;
                // Absolute ID has one fixed mode, so the combo shows it but is disabled.
                cb_mode.Items.Add(Resources.slider);
            }
        }

        /// <summary>
        /// Called after the node has been checked, saves the instance to be loaded in the load config window
        /// to set back ECG
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_inputDevices_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Updates the instance flags for the node the user checked. It then spreads the new
            // state to other selected sibling instances, unless this event was itself raised by
            // that spreading.
            try
            {
                CheckNode(e.Node);
                // automaticCheckingNode is true while CheckMultiselectionNodes sets other nodes,
                // and each of those SetChecked calls re-enters this handler, so this test stops
                // the spreading from recursing.
                if (!automaticCheckingNode)
                {
                    //Check multiselection
                    CheckMultiselectionNodes(e.Node, tv_inputDevices.SelectedNodes);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Checking Node", ex);
            }
        }

        /// <summary>
        /// Checks if the others selected nodes will be checked once the current selected node has been checked. The expectation
        /// to check all the others selected nodes is that they are in the same level as the current node (All instances or instance)
        /// and have the same parent
        /// </summary>
        /// <param name="currentNode">Selected node which state has been checked</param>
        /// <param name="selectedNodes">Nodes that are selected</param>
        private void CheckMultiselectionNodes(TreeNode currentNode, List<TreeNode> selectedNodes)
        {
            //If only one node is selected, do nothing
            if (selectedNodes.Count <= 1) return;

            //Check current node allows changing of other nodes state
            if (!CheckNodeAllowsMultiChange(currentNode)) return;

            //All the selected nodes have to be the same level as the current selected node 
            //and have the same parent
            foreach (TreeNode tn in selectedNodes)
            {
                // Spreading happens only if every selected node is on the same level and under the
                // same device. For example, selecting instances from two devices and checking one
                // changes only that one.
                if (tn.Level != currentNode.Level) return;
                if (tn.Parent != currentNode.Parent) return;
            }

            //Check the others selected nodes and leave the current node, nodes with the same state it has
            automaticCheckingNode = true;
            foreach (TreeNode tn in selectedNodes)
            {
                if (tn != currentNode)
                {
                    // Every other selected node is given the current node's state, and nodes
                    // already in that state are left alone, which avoids needless AfterCheck
                    // events.
                    TriStateTreeView.CheckState checkState = tv_inputDevices.GetChecked(currentNode);
                    if (tv_inputDevices.GetChecked(tn) != checkState)
                    {
                        tv_inputDevices.SetChecked(tn, checkState);
                    }
                }
            }
            // Cleared after the loop; an exception inside it would leave the flag set, and later
            // user checks would not spread.
            automaticCheckingNode = false;
        }

        /// <summary>
        /// Checks if the current node is of a level that allows multiple changes of state. 
        /// </summary>
        /// <param name="currentNode">Node that has been checked changed by the user</param>
        /// <returns>True or False</returns>
        private bool CheckNodeAllowsMultiChange(TreeNode currentNode)
        {
            // Only instance nodes (level 1) spread their check state to other selected nodes.
            switch (currentNode.Level)
            {
                case 0: return false;
                case 1: return true;
                default: return false;
            }
        }

        /// <summary>
        /// Set only while CheckMultiselectionNodes is changing other nodes' states.
        /// </summary>
        private bool automaticCheckingNode;

        /// <summary>
        /// Updates the enabled state of the instances from the checked node
        /// </summary>
        /// <param name="selectedNode"></param>
        private void CheckNode(TreeNode selectedNode)
        {
            // Flags are written only when CommonUtils.TriStateTreeViewNodeClicked reports the node
            // as clicked and AutoCheckNode is off. Checks made while FillTreeView builds the tree
            // therefore change nothing.
            bool clicked = CommonUtils.TriStateTreeViewNodeClicked(tv_inputDevices, selectedNode);
            int ID;
            switch (selectedNode.Level)
            {
                case 0: //Input Device 
                    // In single-instance mode the only device node stands for InputDeviceIdx;
                    // otherwise the root's Index is the device position.
                    ID = (InputDeviceIdx != -1 && InstanceIdx != -1) ? InputDeviceIdx : selectedNode.Index;
                    if (clicked && !AutoCheckNode)
                    {
                        bool checkAll = tv_inputDevices.GetChecked(selectedNode) == TriStateTreeView.CheckState.Checked;
                        // A device check sets every instance of that device, including the ones
                        // the tree filter hides.
                        _inputDeviceList[ID].Instances.ForEach(x => x.AppControllerEnabled = checkAll);
                    }
                    break;
                case 1: //Input Device Instance
                    if(clicked && !AutoCheckNode)
                    {
                        int idxInpDev;
                        int idxInstance;
                        DaliInstance inst;
                        if (InputDeviceIdx != -1 && InstanceIdx != -1)
                        {
                            idxInpDev = InputDeviceIdx;
                            idxInstance = InstanceIdx;
                            inst = _inputDeviceList[idxInpDev].Instances[idxInstance];
                        }
                        else
                        {
                            idxInpDev = selectedNode.Parent.Index;
                            idxInstance = selectedNode.Index;
                            inst = _inputDeviceList[idxInpDev].Instances.FindAll(x => x.Type == DaliInstanceType.ABSOLUTE_ID
                            || x.Type == DaliInstanceType.PUSH_BUTTONS
                            || _showAllInstances && _enableRtFeatures && (x.Type == DaliInstanceType.OCCUPANCY || x.Type == DaliInstanceType.LIGHT))[idxInstance];
                        }

                        // Only a fully Checked state enables the instance; Unchecked, and any
                        // other tri-state value, disables it.
                        inst.AppControllerEnabled = tv_inputDevices.GetChecked(selectedNode) == TriStateTreeView.CheckState.Checked;
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets the binary input mode from the index of the combobox and
        /// </summary>
        /// <param name="type">Type of the DALI Instance, Binary Input, Occupancy or Daylight control</param>
        /// <param name="index"></param>
        /// <returns></returns>
        private DaliBiMode GetModeByIndex(DaliInstanceType type, int index)
        {
            // Maps a combo index to a mode for the given type, mirroring the item order from
            // PopulateModeOnCombobox. For example, a push button at index 2 gives TOGGLE, and
            // occupancy at index 2 gives STAIRCASE. An index outside a type's list, such as -1,
            // falls through to NONE.
            if (type == DaliInstanceType.PUSH_BUTTONS)
            {
                switch (index)
                {
                    case 0:
                        return DaliBiMode.INT;
                    case 1:
                        return DaliBiMode.DIMMER;
                    case 2:
                        return DaliBiMode.TOGGLE;
                    case 3:
                        return DaliBiMode.MULTIACTION;
                }
            }
            if (type == DaliInstanceType.OCCUPANCY)
            {
                switch (index)
                {
                    case 0:
                        return DaliBiMode.VACANCY;
                    case 1:
                        return DaliBiMode.OCCUPANCY;
                    case 2:
                        return DaliBiMode.STAIRCASE;
                }
            }
            else if(type == DaliInstanceType.LIGHT)
            {
                // None, no parameters for current light controls, They are only informative
                return DaliBiMode.NONE;
            }
            else
            {
                // Any type other than push buttons, occupancy and light, such as absolute ID,
                // reaches this branch; only index 0 is valid, giving SLIDER.
                if(index == 0)
                {
                    return DaliBiMode.SLIDER;
                }
            }
            return DaliBiMode.NONE;
        }

        /// <summary>
        /// Gets the index of the mode in the combobox
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        private int GetIndexByMode(DaliBiMode mode)
        {
            // The inverse of GetModeByIndex, but without the type, because each mode belongs to
            // one type. For example, OCCUPANCY gives 1 and SLIDER gives 0. NONE and any other mode
            // give 0, which is the only item a light instance has.
            switch (mode)
            {
                case DaliBiMode.INT:
                    return 0;
                case DaliBiMode.DIMMER:
                    return 1;
                case DaliBiMode.TOGGLE:
                    return 2;
                case DaliBiMode.MULTIACTION:
                    return 3;
                case DaliBiMode.SLIDER:
                    return 0;
                case DaliBiMode.VACANCY:
                    return 0;
                case DaliBiMode.OCCUPANCY:
                    return 1;
                case DaliBiMode.STAIRCASE:
                    return 2;
            }
            return 0;
        }

        /// <summary>
        /// Ensures the selected node has the focusd control colors back when focus is moved out
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_inputDevices_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Keeps the selected node painted in the highlight colors after focus leaves the tree.
            // With no selected node the property access throws, and the exception is only logged.
            try
            {
                tv_inputDevices.SelectedNode.BackColor = SystemColors.Highlight;
                tv_inputDevices.SelectedNode.ForeColor = System.Drawing.Color.White;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }            
        }

        /// <summary>
        /// The sender here is a boxed bool telling whether the long-press control shows its up/down
        /// option, not a control; casting it to anything else would throw.
        /// </summary>
        private void da_longPress_ChangeSizeControl(object sender, EventArgs e)
        {
            //Receive true or false if the control has the UpDown
            if ((bool)sender)
            {
                // With the up/down option shown, the long-press control is the short-press width
                // and 85 pixels taller; without it, it takes the short-press size exactly.
                da_longPress.Size = new System.Drawing.Size(da_shortPress.Width, da_shortPress.Height + 85);
            }
            else
            {
                da_longPress.Size = da_shortPress.Size;
            }
        }

        /// <summary>
        /// Vacant select level and scene
        /// </summary>
        private void rb_panelVacantChanged(object sender, EventArgs e)
        {
            // Both vacant radios share this handler. The level box is enabled only while "level"
            // is checked, so only one of level and scene is editable at a time.
            if (rb_levelVacantOccupancy.Checked)
            {
                nb_vacantConfiguration.Enabled = true;
                cb_sceneVacantConfiguration.Enabled = false;
            }
            else
            {
                nb_vacantConfiguration.Enabled = false;
                cb_sceneVacantConfiguration.Enabled = true;
            }
        }

        /// <summary>
        /// Occupied select level and scene
        /// </summary>
        private void rb_panelOccupiedChanged(object sender, EventArgs e)
        {
            // Same rule for the occupied pair: the level box is enabled only while its level radio
            // is checked.
            if (rb_levelOccupiedOccupancy.Checked)
            {
                nb_occupiedConfiguration.Enabled = true;
                cb_sceneOccupiedConfiguration.Enabled = false;
            }
            else
            {
                nb_occupiedConfiguration.Enabled = false;
                cb_sceneOccupiedConfiguration.Enabled = true;
            }
        }

        /// <summary>
        /// Transition select level and scene
        /// </summary>
        private void rb_panelTransitionChanged(object sender, EventArgs e)
        {
            // Same rule for the transition pair, whose level radio is checked by default in the
            // designer.
            if (rb_levelTransitionOccupancy.Checked)
            {
                nb_transitionConfiguration.Enabled = true;
                cb_sceneTransitionConfiguration.Enabled = false;
            }
            else
            {
                nb_transitionConfiguration.Enabled = false;
                cb_sceneTransitionConfiguration.Enabled = true;
            }
        }

        /// <summary>
        /// Enables / disables ime of timming less controls
        /// </summary>
        private void rb_dimmUp_CheckedChanged(object sender, EventArgs e)
        {
            // Continuous up has no step timing, so the dimmer time box is disabled. The radios in
            // the other two panels are cleared by hand, since automatic exclusivity covers only
            // p_upDown.
            if (rb_dimmUp.Checked)
            {
                rb_dimmerUp.Checked = false;
                rb_dimmerDown.Checked = false;
                nb_dimmerTime.Enabled = false;
                rb_dimmerOn.Checked = false;
                rb_dimmerOff.Checked = false;
            }
        }

        /// <summary>
        /// Enables / disables ime of timming less controls
        /// </summary>
        private void rb_dimmDown_CheckedChanged(object sender, EventArgs e)
        {
            // Same as continuous up: no timing, and every step and on/off radio is cleared.
            if (rb_dimmDown.Checked)
            {
                rb_dimmerUp.Checked = false;
                rb_dimmerDown.Checked = false;
                nb_dimmerTime.Enabled = false;
                rb_dimmerOn.Checked = false;
                rb_dimmerOff.Checked = false;
            }
        }

        /// <summary>
        /// Unticks the  other rb controls opposite to the selected one and enable dimmer time
        /// </summary>
        private void rb_dimmerUp_CheckedChanged(object sender, EventArgs e)
        {
            // Step modes use the dimmer time, so the box is enabled again. The continuous and
            // on/off radios in the other panels are cleared.
            if (rb_dimmerUp.Checked)
            {
                rb_dimmUp.Checked = false;
                rb_dimmDown.Checked = false;
                nb_dimmerTime.Enabled = true;
                rb_dimmerOn.Checked = false;
                rb_dimmerOff.Checked = false;
            }
        }

        /// <summary>
        /// Unticks the  other rb controls opposite to the selected one and enable dimmer time
        /// </summary>
        private void rb_dimmerDown_CheckedChanged(object sender, EventArgs e)
        {
            // Same as step up; rb_dimmerUp sits in the same panel, so Windows Forms clears it
            // automatically.
            if (rb_dimmerDown.Checked)
            {
                rb_dimmUp.Checked = false;
                rb_dimmDown.Checked = false;
                nb_dimmerTime.Enabled = true;
                rb_dimmerOn.Checked = false;
                rb_dimmerOff.Checked = false;
            }
        }

        /// <summary>
        /// Enables / disable dimmer time and unticks the opposite controls
        /// </summary>
        private void rb_dimmerOn_CheckedChanged(object sender, EventArgs e)
        {
            // On uses the dimmer time, so the box is enabled. The continuous and step radios are
            // cleared, while rb_dimmerOff shares this panel and is cleared automatically.
            if (rb_dimmerOn.Checked)
            {
                rb_dimmUp.Checked = false;
                rb_dimmDown.Checked = false;
                nb_dimmerTime.Enabled = true;
                rb_dimmerUp.Checked = false;
                rb_dimmerDown.Checked = false;
            }
        }

        /// <summary>
        /// /// Enables / disable dimmer time and unticks the opposite controls
        /// </summary>
        private void rb_dimmerOff_CheckedChanged(object sender, EventArgs e)
        {
            // Same as On: the box is enabled and every radio outside the on/off panel is cleared.
            if (rb_dimmerOff.Checked)
            {
                rb_dimmUp.Checked = false;
                rb_dimmDown.Checked = false;
                nb_dimmerTime.Enabled = true;
                rb_dimmerUp.Checked = false;
                rb_dimmerDown.Checked = false;
            }
        }
    }
}
