/*
 * A user control that edits one DALI button action: a combo box picks the action type, and that
 * choice shows one of four parameter panels (level, scene, dimmer or an empty placeholder).
 * SetParameters copies a DaliActionConfig into the controls, and GetParameters builds a new config
 * from them. Action types are handled as positions in the full seven-item list, but when
 * IsLongPress is false the Load handler removes the third item, so indices from 2 up are shifted
 * by one in both directions. IsLongPress and HasUpDown must be set before the control loads,
 * because Load reads them only once.
 */
using QuameTix.Protocols.DALI;
using QuameTix.Protocols.DALI.External;
using System;
using System.Windows.Forms;

namespace QuameTix
{
    public partial class DaliAction : UserControl
    {
        /// <summary>
        /// Starts as NONE, so the Load handler shows the empty placeholder until a type is selected
        /// or SetParameters runs.
        /// </summary>
        private DaliActionType type = DaliActionType.NONE;
        /// <summary>
        /// Raw combo index, which can differ from the type's value; it stays -1 until the selection
        /// first changes.
        /// </summary>
        private int selectedIndex = -1;


        private bool isLongPress = false;
        private bool hasUpDown = false;

        public DaliActionType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public bool IsLongPress
        {
            get { return this.isLongPress; }
            set { this.isLongPress = value; }
        }

        public bool HasUpDown
        {
            get { return this.hasUpDown; }
            set { this.hasUpDown = value; }
        }

        /// <summary>
        /// The sender argument carries a boxed bool: true when the tall dimmer panel is shown,
        /// false otherwise. EventArgs is always null.
        /// </summary>
        public event EventHandler ChangeSizeControl;

        public DaliAction()
        {
            InitializeComponent();

            FillComboBox();

            // Subscribed after FillComboBox, so filling the list does not fire a selection change.
            this.cb_actionType.SelectedIndexChanged += new EventHandler(this.SelectedIndexChangedActionType);
        }

        private void DaliAction_Load(object sender, EventArgs e)
        {
            // Outside long-press mode the third item is removed. This is what shifts every later
            // index down by one.
            if (!this.IsLongPress)
            {
                this.cb_actionType.Items.RemoveAt(2);
            }
            else
            {  
                // The Up/Down and ON/OFF rows are only shown in long-press mode and only when
                // HasUpDown is set; otherwise just the step buttons and time remain.
                this.p_upDown.Visible = this.hasUpDown;
                this.p_onOff.Visible = this.hasUpDown;
            }

            this.ShowControlsByType();

            SetCustomTooltips();
        }

        private void SetCustomTooltips()
        {
            this.tt_daliAction.SetToolTip(this.cb_actionType, Resources.tt_da_cb_actionType);

            this.tt_daliAction.SetToolTip(this.cb_scences, Resources.tt_bi_cb_intScene);
            this.tt_daliAction.SetToolTip(this.nb_level, Resources.tt_bi_nb_intLevel);
            this.tt_daliAction.SetToolTip(this.nb_time, Resources.tt_da_nb_time);

            this.tt_daliAction.SetToolTip(this.rb_stepDown, Resources.tt_bi_rb_dimmerDown);
            this.tt_daliAction.SetToolTip(this.rb_stepUp, Resources.tt_bi_rb_dimmerUp);
            this.tt_daliAction.SetToolTip(this.rb_stepOn, Resources.tt_bi_rb_dimmOn);
            this.tt_daliAction.SetToolTip(this.rb_stepOff, Resources.tt_bi_rb_dimmOff);
            this.tt_daliAction.SetToolTip(this.rb_up, Resources.tt_bi_rb_dimmUp);
            this.tt_daliAction.SetToolTip(this.rb_down, Resources.tt_bi_rb_dimmDown);
        }

        private void SelectedIndexChangedActionType(object sender, EventArgs e)
        {
            this.selectedIndex = this.cb_actionType.SelectedIndex;
            // Type must be recomputed before ShowControlsByType, which switches on the field and
            // not on the index.
            this.type = GetTypeByIndex();

            this.ShowControlsByType();
        }

        private DaliActionType GetTypeByIndex()
        {
            // Maps the shortened list back to full positions. For example, "Off" is at index 4
            // after removal, so this returns 5, its position in the full list. Index 0 or 1 maps
            // unchanged, and -1 falls through as -1.
            if (!this.IsLongPress && this.selectedIndex >= 2)
            {
                return (DaliActionType)(this.selectedIndex + 1);
            }
            return (DaliActionType)(this.selectedIndex);
        }

        private void ShowControlsByType()
        {
            HideAllPanels();

            // The collapse notice is raised on every change, and DIM follows it with a second,
            // expanding notice, so a listener always sees the final state last.
            this.ChangeSizeControl?.Invoke(false, null);

            switch (type)
            {
                case DaliActionType.LEVEL:
                    this.p_level.Visible = true;
                    break;
                case DaliActionType.SCENE:
                    this.p_scene.Visible = true;
                    break;
                case DaliActionType.DIM:
                    this.p_dim.Visible = true;
                    this.ChangeSizeControl?.Invoke(true, null);
                    break;
                // Covers every type without its own panel, including NONE, Go to Max/Min, Off and
                // No Action.
                default:
                    p_none.Visible = true;
                    break;
            }
        }

        private void HideAllPanels()
        {
            this.p_level.Visible = false;
            this.p_scene.Visible = false;
            this.p_dim.Visible = false;

            p_none.Visible = false;
        }

        /// <summary>
        /// The order here defines the enum mapping used by GetTypeByIndex and SetParameters, so
        /// inserting or reordering items changes which type each index means.
        /// </summary>
        private void FillComboBox()
        {
            cb_actionType.Items.Add("Level");
            cb_actionType.Items.Add("Scene");
            cb_actionType.Items.Add("Dimmer");
            cb_actionType.Items.Add("Go to Max");
            cb_actionType.Items.Add("Go to Min");
            cb_actionType.Items.Add("Off");
            cb_actionType.Items.Add("No Action");
        }

        public void SetParameters(DaliActionConfig config)
        {
            // This is the inverse of GetTypeByIndex. For example, ActionType value 5 ("Off")
            // selects index 4 in the shortened list. Setting SelectedIndex fires the change
            // handler, which updates type and the panels.
            if (!this.IsLongPress && (int)config.ActionType >= 2)
            {
                this.cb_actionType.SelectedIndex = (int)config.ActionType - 1;
            }
            else
            {
                this.cb_actionType.SelectedIndex = (int)config.ActionType;
            }

            // Scene is used directly as an index into the sixteen "Scene n" items.
            this.cb_scences.SelectedIndex = config.Scene;
            this.nb_level.Value = (decimal)config.Level;
            // Exactly one of the six buttons is checked if DimmerMode matches one of them. Each
            // checked button's handler then clears the others.
            this.rb_stepUp.Checked = (config.DimmerMode == DaliBiDimmerMode.STEP_UP);
            this.rb_stepDown.Checked = (config.DimmerMode == DaliBiDimmerMode.STEP_DOWN);

            this.rb_up.Checked = (config.DimmerMode == DaliBiDimmerMode.UP);
            this.rb_down.Checked = (config.DimmerMode == DaliBiDimmerMode.DOWN);

            this.rb_stepOn.Checked = (config.DimmerMode == DaliBiDimmerMode.ON);
            this.rb_stepOff.Checked = (config.DimmerMode == DaliBiDimmerMode.OFF);
            this.nb_time.Value = config.Time;
        }

        public DaliActionConfig GetParameters()
        {
            // The constructor arguments are overwritten by the initializer, apart from whatever
            // the third argument sets.
            var config = new DaliActionConfig(DaliActionType.LEVEL, 100, false)
            {
                ActionType = this.type,
                Level = (double)this.nb_level.Value,
                Scene = this.cb_scences.SelectedIndex,
                Time = (int)this.nb_time.Value
            };

            // The checks run in a fixed priority order, so if several buttons were checked, the
            // first in this chain wins.
            if (this.rb_stepUp.Checked)
            {
                config.DimmerMode = DaliBiDimmerMode.STEP_UP;
            }
            else if (this.rb_stepDown.Checked)
            {
                config.DimmerMode = DaliBiDimmerMode.STEP_DOWN;
            }
            else if (this.rb_up.Checked)
            {
                config.DimmerMode = DaliBiDimmerMode.UP;
            }
            else if (this.rb_down.Checked)
            {
                config.DimmerMode = DaliBiDimmerMode.DOWN;
            }
            else if (this.rb_stepOn.Checked)
            {
                config.DimmerMode = DaliBiDimmerMode.ON;
            }
            else
            {
                // Falls back to OFF when no button is checked, so a config with no dimmer choice
                // comes back as OFF.
                config.DimmerMode = DaliBiDimmerMode.OFF;
            }

            return config;
        }

        /// <summary>
        /// The six dimmer buttons sit in three separate panels, so each handler unchecks the
        /// buttons in the other panels by hand to keep one mode selected. Unchecking fires their
        /// handlers, but those return at once because their button is no longer checked. Up and
        /// Down disable the step time, since only the step and ON/OFF modes use it.
        /// </summary>
        private void rb_up_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rb_up.Checked)
            {
                this.rb_stepUp.Checked = false;
                this.rb_stepDown.Checked = false;
                this.nb_time.Enabled = false;
                this.rb_stepOff.Checked = false;
                this.rb_stepOn.Checked = false;
            }
        }

        private void rb_down_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rb_down.Checked)
            {
                this.rb_stepUp.Checked = false;
                this.rb_stepDown.Checked = false;
                this.nb_time.Enabled = false;
                this.rb_stepOff.Checked = false;
                this.rb_stepOn.Checked = false;
            }
        }

        /// <summary>
        /// Step modes enable nb_time, whose designer range is 100 to 2000 in steps of 20.
        /// </summary>
        private void rb_stepUp_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rb_stepUp.Checked)
            {
                this.rb_up.Checked = false;
                this.rb_down.Checked = false;
                this.nb_time.Enabled = true;
                this.rb_stepOff.Checked = false;
                this.rb_stepOn.Checked = false;
            }
        }

        private void rb_stepDown_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rb_stepDown.Checked)
            {
                this.rb_up.Checked = false;
                this.rb_down.Checked = false;
                this.nb_time.Enabled = true;
                this.rb_stepOff.Checked = false;
                this.rb_stepOn.Checked = false;
            }
        }

        /// <summary>
        /// The ON/OFF pair also enables the step time and clears both the continuous and the step
        /// buttons.
        /// </summary>
        private void rb_stepOff_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rb_stepOff.Checked)
            {
                this.rb_up.Checked = false;
                this.rb_down.Checked = false;
                this.nb_time.Enabled = true;
                this.rb_stepUp.Checked = false;
                this.rb_stepDown.Checked = false;
            }
        }

        private void rb_stepOn_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rb_stepOn.Checked)
            {
                this.rb_up.Checked = false;
                this.rb_down.Checked = false;
                this.nb_time.Enabled = true;
                this.rb_stepUp.Checked = false;
                this.rb_stepDown.Checked = false;
            }
        }
    }
}
