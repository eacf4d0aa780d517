/*
 * Edits two caller-supplied lists of Conversion entries, filters and operations, each shown as a
 * list box of descriptions beside a detail panel. Picking an entry loads its fields into the
 * controls, and edits only raise a dirty flag (needSaveFilters or needSaveOperations). The
 * controls are written back as a new Conversion at the previously selected index when the
 * selection changes, before a delete, when a description box loses focus, or on Save. For
 * operations, a radio button picks which of three panels, stacked at one spot, is visible. For
 * filters, the comparison combo box lays out labels and numeric boxes. The lists are changed in
 * place; Cancel makes Filters and Operations return null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Forms;
using QuameTix.Properties;

namespace QuameTix
{
    public partial class frmConversions : MetroForm
    {
        /// <summary>
        /// Applied by SetMaxAndMin to the scaling and arithmetic boxes, replacing the ±100000 range
        /// they are created with; the two filter parameter boxes are not widened and keep that
        /// narrower range.
        /// </summary>
        private static readonly decimal MAX_VALUE = 79228160000000000000000000000m;
        private static readonly decimal MIN_VALUE = -79228160000000000000000000000m;

        /// <summary>
        /// Holds the caller's list itself, not a copy, so every add, removal and index replacement
        /// made by this form changes the caller's list directly.
        /// </summary>
        private List<Conversion> _filterList = null;
        /// <summary>
        /// Returns the instance passed to the constructor, or null once Cancel has been pressed.
        /// </summary>
        public List<Conversion> Filters
        {
            get
            {
                return _filterList;
            }
        }
        private List<Conversion> _operationList = null;
        public List<Conversion> Operations
        {
            get
            {
                return _operationList;
            }
        }

        /// <summary>
        /// Both lists must be non-null, because the Load handler enumerates them and the add
        /// buttons call Add and Count on them.
        /// </summary>
        public frmConversions(List<Conversion> _filters, List<Conversion> _operations)
        {
            Owner = Program.GetMainForm(null);
            _filterList = _filters;
            _operationList = _operations;
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        /// <summary>
        /// Called once from the Load handler, after InitializeComponent has created every control
        /// it attaches hover text to.
        /// </summary>
        void SetCustomTooltips()
        {
            tt_conversions.SetToolTip(b_addFilter, Properties.Resources.tooltip_b_addFilter);
            tt_conversions.SetToolTip(b_deleteFilter, Properties.Resources.tooltip_b_deleteFilter);
            tt_conversions.SetToolTip(tb_filterDescription, Properties.Resources.tooltip_tb_filterDescription);
            tt_conversions.SetToolTip(cb_filterType, Properties.Resources.tooltip_cb_filterType);
            tt_conversions.SetToolTip(cb_comparisonType, Properties.Resources.tooltip_cb_comparisonType);

            tt_conversions.SetToolTip(b_addConversion, Properties.Resources.tooltip_b_addConversion);
            tt_conversions.SetToolTip(b_deleteConversion, Properties.Resources.tooltip_b_deleteConversion);
            tt_conversions.SetToolTip(tb_operationDescription, Properties.Resources.tooltip_tb_operationDescription);
            tt_conversions.SetToolTip(rb_arithmetic, Properties.Resources.tooltip_rb_arithmetic);
            tt_conversions.SetToolTip(rb_logic, Properties.Resources.tooltip_rb_arithmetic);
            tt_conversions.SetToolTip(rb_scale, Properties.Resources.tooltip_rb_arithmetic);
            tt_conversions.SetToolTip(nb_scaleMinIn, Properties.Resources.tooltip_tb_scaleMinIn);
            tt_conversions.SetToolTip(nb_scaleMaxIn, Properties.Resources.tooltip_tb_scaleMaxIn);
            tt_conversions.SetToolTip(nb_scaleMinOut, Properties.Resources.tooltip_tb_scaleMinOut);
            tt_conversions.SetToolTip(nb_scaleMaxOut, Properties.Resources.tooltip_tb_scaleMaxOut);

            tt_conversions.SetToolTip(b_save, Properties.Resources.tooltip_b_save);
            tt_conversions.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
        }

        // Initialize the limits of the numeric boxes in order to allow maximum values for 32bits floating numbers
        void SetMaxAndMin()
        {
            // Values in scaling
            nb_scaleMinIn.Minimum =
                nb_scaleMaxIn.Minimum =
                nb_scaleMinOut.Minimum =
                nb_scaleMaxOut.Minimum =
                nb_arithmeticA.Minimum =
                nb_arithmeticB.Minimum =
                nb_arithmeticC.Minimum = MIN_VALUE;
            
            // Maximum mirrors the chained Minimum assignment above; it has to run before any
            // stored value beyond ±100000 is loaded into these boxes, which is why Load calls it
            // before selecting the first list entries.
            nb_scaleMinIn.Maximum =
                nb_scaleMaxIn.Maximum =
                nb_scaleMinOut.Maximum =
                nb_scaleMaxOut.Maximum =
                nb_arithmeticA.Maximum =
                nb_arithmeticB.Maximum =
                nb_arithmeticC.Maximum = MAX_VALUE;
        }

        /// <summary>
        /// Initialization of the form.
        /// </summary>
        private void frmConversions_Load(object sender, EventArgs e)
        {
            // Tab order is computed at load time from the controls the form holds, so it reflects
            // the final layout.
            TabOrderManager tOrderManager = new TabOrderManager(this);
            tOrderManager.SetTabOrder();

            SetCustomTooltips();
            SetMaxAndMin();

            // List box rows mirror list order one to one: row i shows entry i, and every handler
            // uses a list box index directly as a list index.
            foreach (Conversion filter in _filterList)
            {
                lb_filters.Items.Add(filter.Description);
            }

            foreach (Conversion operation in _operationList)
            {
                lb_operations.Items.Add(operation.Description);
            }
            // Setting SelectedIndex raises SelectedIndexChanged, which loads entry 0 into the
            // controls; both dirty flags are still false, so nothing is saved first. An empty list
            // leaves its panel disabled until the add button enables it.
            if (lb_filters.Items.Count > 0)
            {
                lb_filters.SelectedIndex = 0;
            }
            else
            {
                p_filters.Enabled = false;
            }

            if (lb_operations.Items.Count > 0)
            {
                lb_operations.SelectedIndex = 0;
            }
            else
            {
                p_conversions.Enabled = false;
            }
        }

        /// <summary>
        /// Location of conversion controls
        /// </summary>
        void ArrangeOperationControls(Enums.ConversionType convType)
        {
            // At most one of the three parameter panels is left visible; a type outside the three
            // cases, such as FILTER, hides all of them.
            switch (convType)
            {
                case Enums.ConversionType.SCALE:
                    p_scale.Visible = true;
                    p_arithmetic.Visible = false;
                    p_logic.Visible = false;
                    break;
                case Enums.ConversionType.ARITH:
                    p_scale.Visible = false;
                    p_arithmetic.Visible = true;
                    p_logic.Visible = false;
                    break;
                case Enums.ConversionType.LOGICAL:
                    p_scale.Visible = false;
                    p_arithmetic.Visible = false;
                    p_logic.Visible = true;
                    break;
                default:
                    p_scale.Visible = false;
                    p_arithmetic.Visible = false;
                    p_logic.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Filter-type and comparison choices are only written back to the list by
        /// SaveCurrentFilterSelection, so a change here merely marks the filter dirty.
        /// </summary>
        private void tb_filterType_SelectedIndexChanged(object sender, EventArgs e)
        {
            needSaveFilters = true;
        }

        /// <summary>
        /// The mask text box is editable only while its box is checked; on save, an unchecked mask
        /// is stored as 0 whatever its text holds. The OR and XOR handlers below follow the same
        /// rule.
        /// </summary>
        private void cb_logicAND_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_logicAND.Checked)
            {
                tb_logicAND.Enabled = true;
            }
            else
            {
                tb_logicAND.Enabled = false;
            }
        }

        private void cb_logicOR_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_logicOR.Checked)
            {
                tb_logicOR.Enabled = true;
            }
            else
            {
                tb_logicOR.Enabled = false;
            }
        }

        private void cb_logicXOR_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_logicXOR.Checked)
            {
                tb_logicXOR.Enabled = true;
            }
            else
            {
                tb_logicXOR.Enabled = false;
            }
        }

        /// <summary>
        /// CheckedChanged fires for both the radio losing the check and the one gaining it: the
        /// losing one hides its own panel, and the gaining one moves its panel onto p_scale's
        /// position and shows it. The flag is also set when LoadOperationData drives the radios,
        /// but the list handler clears it after loading.
        /// </summary>
        private void rb_logic_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_logic.Checked)
            {
                p_logic.Location = p_scale.Location;
                ArrangeOperationControls(Enums.ConversionType.LOGICAL);
            }
            else
            {
                p_logic.Visible = false;
            }
            needSaveOperations = true;
        }

        /// <summary>
        /// p_scale is never moved; its location is the reference point the logic and arithmetic
        /// panels are moved onto.
        /// </summary>
        private void rb_scale_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_scale.Checked)
            {
                ArrangeOperationControls(Enums.ConversionType.SCALE);
            }
            else
            {
                p_scale.Visible = false;
            }
            needSaveOperations = true;
        }

        private void rb_arithmetic_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_arithmetic.Checked)
            {
                ArrangeOperationControls(Enums.ConversionType.ARITH);
                p_arithmetic.Location = p_scale.Location;
            }
            else
            {
                p_arithmetic.Visible = false;
            }
            needSaveOperations = true;
        }

        private void tb_comparisonType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast maps the combo index straight onto the enum, so the six combo items must be
            // in enum order. An index of -1 matches no case in the three helpers and leaves the
            // layout unchanged.
            Enums.ComparisonType newCompType = (Enums.ComparisonType)cb_comparisonType.SelectedIndex;
            SetCompTypeLabels(newCompType);
            SetCompTypeNumericControls(newCompType);
            SetCompTypeLimits(newCompType);
            needSaveFilters = true;
        }

        /// <summary>
        /// Positions pair with SetCompTypeNumericControls. For INRANGE, nb_filterParam3 sits at x
        /// 150, this label at x 216 and nb_filterParam4 at x 263, so the row reads "p3 ≤ X ≤ p4".
        /// For OUTRANGE, the row reads "X &lt; p3" with the auxiliary label at x 255 before
        /// nb_filterParam4 at x 300.
        /// </summary>
        void SetCompTypeLabels(Enums.ComparisonType compType)
        {
            switch (compType)
            {
                case Enums.ComparisonType.EQUAL:
                    l_compType.Text = "X == ";
                    l_compType.Location = new Point(150, 98);
                    l_compTypeAux.Visible = false;
                    break;
                case Enums.ComparisonType.DIFFERENT:
                    l_compType.Text = "X  != ";
                    l_compType.Location = new Point(150, 98);
                    l_compTypeAux.Visible = false;
                    break;
                case Enums.ComparisonType.LESS_THAN:
                    l_compType.Text = "X   < ";
                    l_compType.Location = new Point(150, 98);
                    l_compTypeAux.Visible = false;
                    break;
                case Enums.ComparisonType.GREATER:
                    l_compType.Text = "X   > ";
                    l_compType.Location = new Point(150, 98);
                    l_compTypeAux.Visible = false;
                    break;
                case Enums.ComparisonType.INRANGE:
                    l_compType.Location = new Point(216, 98);
                    l_compType.Text = " ≤  X  ≤";
                    l_compTypeAux.Visible = false;
                    break;
                case Enums.ComparisonType.OUTRANGE:
                    l_compType.Location = new Point(150, 98);
                    l_compTypeAux.Location = new Point(255, 98);
                    l_compType.Text = "X   < ";
                    l_compTypeAux.Visible = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// LESS_THAN shows only nb_filterParam4, so its threshold is kept in Param4; EQUAL,
        /// DIFFERENT and GREATER show only nb_filterParam3 (Param3), and both range types show both
        /// boxes.
        /// </summary>
        void SetCompTypeNumericControls(Enums.ComparisonType compType)
        {
            switch (compType)
            {
                case Enums.ComparisonType.EQUAL:
                    nb_filterParam3.Location = new Point(187, 95);
                    nb_filterParam4.Visible = false;
                    nb_filterParam3.Visible = true;
                    break;
                case Enums.ComparisonType.DIFFERENT:
                    nb_filterParam4.Visible = false;
                    nb_filterParam3.Visible = true;
                    nb_filterParam3.Location = new Point(187, 95);
                    break;
                case Enums.ComparisonType.LESS_THAN:
                    nb_filterParam4.Visible = true;
                    nb_filterParam3.Visible = false;
                    nb_filterParam4.Location = new Point(187, 95);
                    break;
                case Enums.ComparisonType.GREATER:
                    nb_filterParam3.Location = new Point(187, 95);
                    nb_filterParam4.Visible = false;
                    nb_filterParam3.Visible = true;
                    break;
                case Enums.ComparisonType.INRANGE:
                    nb_filterParam3.Location = new Point(150, 95);
                    nb_filterParam4.Location = new Point(263, 95);
                    nb_filterParam3.Visible = true;
                    nb_filterParam4.Visible = true;
                    break;
                case Enums.ComparisonType.OUTRANGE:
                    nb_filterParam3.Location = new Point(187, 95);
                    nb_filterParam4.Location = new Point(300, 95);
                    nb_filterParam3.Visible = true;
                    nb_filterParam4.Visible = true;
                    break;
                default:
                    break;
            }
        }

        void SetCompTypeLimits(Enums.ComparisonType compType)
        {

            switch (compType)
            {
                case Enums.ComparisonType.EQUAL:
                    // nothing
                    break;
                case Enums.ComparisonType.DIFFERENT:
                    // nothing
                    break;
                case Enums.ComparisonType.LESS_THAN:
                    // nothing
                    break;
                case Enums.ComparisonType.GREATER:
                    // nothing
                    break;
                case Enums.ComparisonType.INRANGE:
                    // nothing 
                    break;
                case Enums.ComparisonType.OUTRANGE:
                    // nothing
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Order matters: the controls still hold the old entry, so they are saved to
        /// selectedOperationIndex before the new entry is loaded. For example, after editing
        /// operation 0 and clicking operation 2, the controls go into entry 0, entry 2 is loaded,
        /// and the index becomes 2.
        /// </summary>
        private void lb_conversions_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Save the previous operation if needed
            if (needSaveOperations)
            {
                SaveCurrentOperationSelection(selectedOperationIndex);
            }

            LoadOperationData(lb_operations.SelectedIndex);
            selectedOperationIndex = lb_operations.SelectedIndex;
            // Loading the new entry fires control events that set the flag, so it is cleared last
            // to keep loaded values from counting as edits.
            needSaveOperations = false;
        }

        /// <summary>
        /// Same save-then-load order as the operations list: the old index is written from the
        /// controls before the newly selected filter replaces them.
        /// </summary>
        private void lb_filters_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Save the previous filter if needed
            if (needSaveFilters)
            {
                SaveCurrentFilterSelection(selectedFilterIndex);
            }

            LoadFilterData(lb_filters.SelectedIndex);
            selectedFilterIndex = lb_filters.SelectedIndex;
            needSaveFilters = false;
        }

        /// <summary>
        /// An index of -1 (no selection) loads nothing and leaves the controls as they were.
        /// Setting the two combo boxes raises their handlers, which redo the comparison layout and
        /// set needSaveFilters.
        /// </summary>
        void LoadFilterData(int selectedIndex)
        {
            if (selectedIndex != -1)
            {
                tb_filterDescription.Text = _filterList[selectedIndex].Description;
                // Param1 and Param2 are stored as floats, so they are converted back to integer
                // combo indexes here.
                cb_filterType.SelectedIndex = Convert.ToInt32(_filterList[selectedIndex].Param1);
                cb_comparisonType.SelectedIndex = Convert.ToInt32(_filterList[selectedIndex].Param2);
                // The float is converted to decimal and must fall within the box's ±100000 range.
                nb_filterParam3.Value = (decimal)_filterList[selectedIndex].Param3;
                nb_filterParam4.Value = (decimal)_filterList[selectedIndex].Param4;
            }

        }

        void LoadOperationData(int selectedIndex)
        {
            if (selectedIndex != -1)
            {
                tb_operationDescription.Text = _operationList[selectedIndex].Description;
                // Exactly one of the three radios ends up checked for SCALE, ARITH or LOGICAL;
                // their CheckedChanged handlers then show the matching panel.
                rb_scale.Checked = _operationList[selectedIndex].Type == Enums.ConversionType.SCALE;
                rb_arithmetic.Checked = _operationList[selectedIndex].Type == Enums.ConversionType.ARITH;
                rb_logic.Checked = _operationList[selectedIndex].Type == Enums.ConversionType.LOGICAL;
                LoadConversionParams(_operationList[selectedIndex]);
            }

        }

        /// <summary>
        /// SCALE and ARITH fill both the scale and arithmetic boxes from the same parameters, so
        /// switching the radio keeps numbers: a scale of 0, 10, 0, 100 shows A = 0, B = 10, C = 0
        /// in the arithmetic panel. FILTER entries load nothing.
        /// </summary>
        void LoadConversionParams(Conversion conversion)
        {
            switch (conversion.Type)
            {
                case Enums.ConversionType.FILTER:
                    break;
                case Enums.ConversionType.SCALE:
                    nb_scaleMinIn.Value = (decimal)conversion.Param1;
                    nb_scaleMaxIn.Value = (decimal)conversion.Param2;
                    nb_scaleMinOut.Value = (decimal)conversion.Param3;
                    nb_scaleMaxOut.Value = (decimal)conversion.Param4;

                    nb_arithmeticA.Value = (decimal)conversion.Param1;
                    nb_arithmeticB.Value = (decimal)conversion.Param2;
                    nb_arithmeticC.Value = (decimal)conversion.Param3;
                    break;
                case Enums.ConversionType.ARITH:
                    nb_scaleMinIn.Value = (decimal)conversion.Param1;
                    nb_scaleMaxIn.Value = (decimal)conversion.Param2;
                    nb_scaleMinOut.Value = (decimal)conversion.Param3;
                    nb_scaleMaxOut.Value = (decimal)conversion.Param4;

                    nb_arithmeticA.Value = (decimal)conversion.Param1;
                    nb_arithmeticB.Value = (decimal)conversion.Param2;
                    nb_arithmeticC.Value = (decimal)conversion.Param3;
                    break;
                case Enums.ConversionType.LOGICAL:
                    // Masks are shown in base 2: Param1 = 5 becomes (short)5 and then "101"; a
                    // negative value such as -1 gives all 16 bits, "1111111111111111". Zero
                    // unchecks the box and shows "0". OR maps to Param1, AND to Param2 and XOR to
                    // Param3.
                    if (conversion.Param1 != 0)
                    {
                        cb_logicOR.Checked = true;
                        tb_logicOR.Text = Convert.ToString((short)Convert.ToInt32(conversion.Param1), 2);
                    }
                    else
                    {
                        cb_logicOR.Checked = false;
                        tb_logicOR.Text = "0";
                    }
                    if (conversion.Param2 != 0)
                    {
                        cb_logicAND.Checked = true;
                        tb_logicAND.Text = Convert.ToString((short)Convert.ToInt32(conversion.Param2), 2);

                    }
                    else
                    {
                        cb_logicAND.Checked = false;
                        tb_logicAND.Text = "0";
                    }
                    if (conversion.Param3 != 0)
                    {
                        cb_logicXOR.Checked = true;
                        tb_logicXOR.Text = Convert.ToString((short)Convert.ToInt32(conversion.Param3), 2);
                    }
                    else
                    {
                        cb_logicXOR.Checked = false;
                        tb_logicXOR.Text = "0";
                    }
                    break;
                default:

                    break;
            }
        }

        private void b_addFilter_Click(object sender, EventArgs e)
        {
            // The current count is passed to build the default entry, which is appended at the
            // end; the list box is then rebuilt from the whole list.
            _filterList.Add(JalvirixConversion.CreateDefaultFilter(_filterList.Count));
            lb_filters.Items.Clear();
            foreach (Conversion _filter in _filterList)
            {
                // This rebuild lists only FILTER entries, so list box indexes and list indexes
                // match only while every entry in _filterList is a FILTER.
                if (_filter.Type == Enums.ConversionType.FILTER)
                {
                    lb_filters.Items.Add(_filter.Description);
                }
            }
            // Selecting the new last row raises SelectedIndexChanged, which saves the previously
            // selected filter if dirty and then loads the new one.
            lb_filters.SelectedIndex = lb_filters.Items.Count - 1;
            p_filters.Enabled = true;
        }

        /// <summary>
        /// Deletion runs only with a row selected; afterwards an empty list disables the detail
        /// panel.
        /// </summary>
        private void b_deleteFilter_Click(object sender, EventArgs e)
        {
            if (lb_filters.SelectedItem != null)
            {
                // Save the selection before the list is rebuilt
                int lastFilterListIndex = lb_filters.SelectedIndex;
                if (needSaveFilters)
                {
                    SaveCurrentFilterSelection(selectedFilterIndex);
                }
                // The flag is cleared before removal because RemoveAt shifts later entries down.
                // Left true, the next selection change would write the deleted filter's control
                // values over whichever entry now sits at selectedFilterIndex.
                needSaveFilters = false;

                DeleteFilter(lb_filters.SelectedIndex);

                // Update listBox
                lb_filters.Items.Clear();

                foreach (Conversion _filter in _filterList)
                {
                    lb_filters.Items.Add(_filter.Description);
                }

                // Restore the last selected item
                if (lastFilterListIndex > 0)
                {
                    // The row above the deleted one is selected: deleting row 2 of 4 selects row
                    // 1. Deleting row 0 selects the new row 0 if any rows remain.
                    lb_filters.SelectedIndex = lastFilterListIndex - 1;
                }
                else
                {
                    if (lb_filters.Items.Count > 0)
                    {
                        lb_filters.SelectedIndex = 0;
                    }
                }
            }

            if (lb_filters.Items.Count == 0)
            {
                p_filters.Enabled = false;
            }
        }

        /// <summary>
        /// There is no range check here; the caller only calls it with the SelectedIndex of a
        /// selected row.
        /// </summary>
        void DeleteFilter(int selectedIndex)
        {
            _filterList.RemoveAt(selectedIndex);
        }

        /// <summary>
        /// Builds a fresh Conversion from the controls and replaces the entry at the given index,
        /// which shadows the field of the same name. The numeric boxes' decimals are narrowed to
        /// float.
        /// </summary>
        void SaveCurrentFilterSelection(int selectedFilterIndex)
        {
            Conversion _filter = new Conversion();
            _filter.Description = tb_filterDescription.Text;
            _filter.Type = Enums.ConversionType.FILTER;
            _filter.Param1 = cb_filterType.SelectedIndex; // Combobox: INPUT,OUTPUT,CYCLE
            _filter.Param2 = cb_comparisonType.SelectedIndex;
            _filter.Param3 = (float)nb_filterParam3.Value; // user config
            _filter.Param4 = (float)nb_filterParam4.Value;
            _filterList[selectedFilterIndex] = _filter;
        }

        void TextChangedFilter(object sender, EventArgs e)
        {
            needSaveFilters = true;
        }

        /// <summary>
        /// Saves and rebuilds the list box so a renamed description shows at once, then selects the
        /// same row again. The flag is set afterwards so the next selection change saves again.
        /// </summary>
        private void tb_filterDescription_Leave(object sender, EventArgs e)
        {
            SaveCurrentFilterSelection(selectedFilterIndex);
            LoadFilterData(lb_filters.SelectedIndex);
            selectedFilterIndex = lb_filters.SelectedIndex;
            lb_filters.Items.Clear();
            foreach (Conversion _filter in _filterList)
            {
                lb_filters.Items.Add(_filter.Description);
            }
            lb_filters.SelectedIndex = selectedFilterIndex;
            needSaveFilters = true;
        }

        /// <summary>
        /// Same flow as adding a filter, except every entry is listed without a type check.
        /// </summary>
        private void b_addConversion_Click(object sender, EventArgs e)
        {
            _operationList.Add(JalvirixConversion.CreateDefaultOperation(_operationList.Count));
            lb_operations.Items.Clear();
            foreach (Conversion _operation2 in _operationList)
            {
                lb_operations.Items.Add(_operation2.Description);
            }
            lb_operations.SelectedIndex = lb_operations.Items.Count - 1;    // Select the last item of the added list
            p_conversions.Enabled = true;
        }

        /// <summary>
        /// Mirrors the filter delete: save pending edits, clear the flag so shifted indexes are not
        /// overwritten, remove, rebuild, then select the row above.
        /// </summary>
        private void b_deleteConversion_Click(object sender, EventArgs e)
        {
            if (lb_operations.SelectedItem != null)
            {
                // Save the selection before the list is rebuilt
                int lastConversionListIndex = lb_operations.SelectedIndex;
                if (needSaveOperations)
                {
                    SaveCurrentOperationSelection(selectedOperationIndex);
                }
                needSaveOperations = false;

                DeleteOperation(lb_operations.SelectedIndex);

                // Update listBox
                lb_operations.Items.Clear();
                foreach (Conversion operation in _operationList)
                {
                    lb_operations.Items.Add(operation.Description);
                }

                // Restore the last selected item
                if (lastConversionListIndex > 0)
                {
                    lb_operations.SelectedIndex = lastConversionListIndex - 1;
                }
                else
                {
                    if (lb_operations.Items.Count > 0)
                    {
                        lb_operations.SelectedIndex = 0;
                    }
                }
            }

            if (lb_operations.Items.Count == 0)
            {
                p_conversions.Enabled = false;
            }
        }

        /// <summary>
        /// Delete operation (conversion) of the list.
        /// </summary>
        void DeleteOperation(int selectedIndex)
        {
            // An out-of-range index logs an error and leaves the list unchanged.
            if ((selectedIndex >= 0) && (selectedIndex < _operationList.Count))
            {
                _operationList.RemoveAt(selectedIndex);
            }
            else
            {
                SessionLog.WriteError("Unable to DeleteOperation", 0);
            }
        }

        /// <summary>
        /// Type comes from whichever radio is checked, and only that type's panel is read; ARITH
        /// stores 0 in Param4, and LOGICAL does not assign Param4.
        /// </summary>
        void SaveCurrentOperationSelection(int operationIndex)
        {
            Conversion conversion = new Conversion();
            conversion.Description = tb_operationDescription.Text;
            if (rb_scale.Checked)
            {
                conversion.Type = Enums.ConversionType.SCALE;
            }
            else if (rb_arithmetic.Checked)
            {
                conversion.Type = Enums.ConversionType.ARITH;
            }
            else if (rb_logic.Checked)
            {
                conversion.Type = Enums.ConversionType.LOGICAL;
            }
            switch (conversion.Type)
            {
                case Enums.ConversionType.SCALE:
                    conversion.Param1 = (float)nb_scaleMinIn.Value;
                    conversion.Param2 = (float)nb_scaleMaxIn.Value;
                    conversion.Param3 = (float)nb_scaleMinOut.Value;
                    conversion.Param4 = (float)nb_scaleMaxOut.Value;
                    break;
                case Enums.ConversionType.ARITH:
                    conversion.Param1 = (float)nb_arithmeticA.Value;
                    conversion.Param2 = (float)nb_arithmeticB.Value;
                    conversion.Param3 = (float)nb_arithmeticC.Value;
                    conversion.Param4 = 0;
                    break;
                case Enums.ConversionType.LOGICAL:
                    // Masks are parsed as base 2: "101" gives 5. An unchecked box or empty text
                    // gives 0, and text that is not a valid 16-bit binary number makes
                    // Convert.ToInt16 throw.
                    conversion.Param1 = cb_logicOR.Checked && tb_logicOR.Text.Length > 0 ? Convert.ToInt16(tb_logicOR.Text, 2) : (short)0;
                    conversion.Param2 = cb_logicAND.Checked && tb_logicAND.Text.Length > 0 ? Convert.ToInt16(tb_logicAND.Text, 2) : (short)0;
                    conversion.Param3 = cb_logicXOR.Checked && tb_logicXOR.Text.Length > 0 ? Convert.ToInt16(tb_logicXOR.Text, 2) : (short)0;
                    break;
            }

            // The whole entry is replaced rather than edited, so the Conversion object previously
            // at this index is no longer in the list.
            _operationList[operationIndex] = conversion;
        }

        /// <summary>
        /// Same save, reload, rebuild and reselect sequence as the filter description's Leave
        /// handler, so a renamed operation shows in the list box at once.
        /// </summary>
        private void tb_operationDescription_Leave(object sender, EventArgs e)
        {
            SaveCurrentOperationSelection(selectedOperationIndex);
            LoadOperationData(lb_operations.SelectedIndex);
            selectedOperationIndex = lb_operations.SelectedIndex;
            lb_operations.Items.Clear();
            foreach (Conversion _operation in _operationList)
            {
                lb_operations.Items.Add(_operation.Description);
            }
            lb_operations.SelectedIndex = selectedOperationIndex;
            needSaveOperations = true;
        }

        void MaskChangedLogicalOperation(object sender, EventArgs e)
        {
            needSaveOperations = true;
        }

        /// <summary>
        /// Setting Cancel keeps focus in the box and stops its Validated event, so an invalid pair
        /// never marks the operation dirty. Only min greater than max is rejected: min 10 with max
        /// 5 shows the message, while equal values pass.
        /// </summary>
        void ValidateInScalingValues(object sender, CancelEventArgs e)
        {
            if (nb_scaleMinIn.Value > nb_scaleMaxIn.Value)
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.message_validRange, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Same rule for the output range, shared by both output boxes: min 20 with max 15 is
        /// rejected.
        /// </summary>
        void ValidateOutScalingValues(object sender, CancelEventArgs e)
        {
            if (nb_scaleMinOut.Value > nb_scaleMaxOut.Value)
            {
                MetroFramework.MetroMessageBox.Show(this, Resources.message_validRange, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Shared by both filter parameter boxes; it fires only after validation succeeds.
        /// </summary>
        void FilterParamValidated(object sender, EventArgs e)
        {
            needSaveFilters = true;
        }

        void OperationParamChangedValidated(object sender, EventArgs e)
        {
            needSaveOperations = true;
        }

        /// <summary>
        /// Edits reach the lists only on a selection change, a delete or a Leave, so the entries
        /// still open in the controls are flushed here before the dialog closes with OK.
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            // Need to check the previous field before close and save
            if (needSaveFilters)
            {
                SaveCurrentFilterSelection(selectedFilterIndex);
            }
            if (needSaveOperations)
            {
                SaveCurrentOperationSelection(selectedOperationIndex);
            }

            // Return info
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Clearing the fields makes the Filters and Operations properties return null after the
        /// dialog closes.
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            _filterList = null;
            _operationList = null;
            Close();
        }

        /// <summary>
        /// Any keystroke marks the operation dirty; the list box row shows the new text only after
        /// the Leave handler rebuilds it.
        /// </summary>
        private void tb_operationDescription_TextChanged(object sender, EventArgs e)
        {
            needSaveOperations = true;
        }
    }
}
