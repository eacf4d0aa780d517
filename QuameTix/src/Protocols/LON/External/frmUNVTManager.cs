/*
 * Runs a dialog that edits a caller-supplied list of Snvt_Item entries in place, and lets the user
 * test the A/B/C arithmetic plus binary-point offset on a sample number. On load, the type combo
 * box is filled first; then the list box is built from the collection and its first entry is
 * selected. Selecting an entry copies its fields into the editors through LoadUNVTInformation.
 * Every editor's Validated event runs Control_Leave, which writes all editors back into the
 * selected entry and renames its list box row. Add and Remove change the collection first and the
 * list box second.
 */
#region

using QuameTix.Enums;
using QuameTix.Forms.Conversions;
using QuameTix.Properties;
using MetroFramework;
using MetroFramework.Components;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

#endregion

namespace QuameTix.Protocols.LON.External
{
    /// <summary>
    /// List box row i always stands for _unvtCollection[i], so every insert or removal in one is
    /// mirrored in the other at the same index.
    /// </summary>
    public class frmUnvtManager : MetroForm
    {
        #region Private Variables
        /// <summary>
        /// The list is shared with the caller, so edits change it directly even when the dialog is
        /// cancelled.
        /// </summary>
        private List<Snvt_Item> _unvtCollection;
        /// <summary>
        /// Checked only in CreateUNVT; it caps adding through this dialog, not the size of a list
        /// passed in.
        /// </summary>
        private const int MAX_UNVT = 32;
        #endregion

        /// <summary>
        /// Returns the same list object the constructor received, including all edits made through
        /// the dialog.
        /// </summary>
        public List<Snvt_Item> UNVTCollection => _unvtCollection;

        private void frmUNVTManager_Load(object sender, EventArgs e)
        {
            // Tab order and tooltips need the controls InitializeComponent created, so they are
            // set up here rather than in the constructor.
            TabOrderManager tabOrderManagerMain = new TabOrderManager(this);
            tabOrderManagerMain.SetTabOrder();
            SetCustomTooltips();
            PopulateDataTypes();

            // Runs after PopulateDataTypes because selecting the first entry sets
            // cb_unvtType.SelectedIndex, which needs the combo items to exist already.
            FillUNVTListBox();
        }

        /// <summary>
        /// The caller's list is edited in place and not copied.
        /// </summary>
        public frmUnvtManager(List<Snvt_Item> unvtCollection)
        {
            Owner = Program.GetMainForm();
            _unvtCollection = unvtCollection;
            InitializeComponent();
            // Comes after InitializeComponent, which is what sets Name to "frmUnvtManager".
            JalvirixAnalytics.TrackScreen(Name);
        }
        /// <summary>
        /// Rebuilds the list box from the collection and selects the first entry, which loads it
        /// into the editors.
        /// </summary>
        private void FillUNVTListBox()
        {
            // A full rebuild keeps row order equal to collection order.
            lb_unvts.Items.Clear();
            foreach (Snvt_Item unvt in _unvtCollection)
            {
                lb_unvts.Items.Add(unvt.Name);
            }
            if (lb_unvts.Items.Count > 0)
            {
                lb_unvts.SelectedIndex = 0;
                p_unvtInfo.Visible = true;
                p_unvtEmpty.Visible = false;
            }
            else
            {
                p_unvtInfo.Visible = false;
                p_unvtEmpty.Visible = true;
            }
        }

        #region Helpers
        private void PopulateDataTypes()
        {
            IntesisLon.PopulateTypesComboBox(cb_unvtType);
        }

        #endregion

        #region Tooltips
        private void SetCustomTooltips()
        {
            // UNVT
            tt_unvtConfig.SetToolTip(tb_unvtName, Resources.tooltip_tb_unvtName);
            tt_unvtConfig.SetToolTip(cb_unvtType, Resources.tooltip_cb_unvtType);
            tt_unvtConfig.SetToolTip(nb_unvtOffset, Resources.tooltip_nb_unvtOffset);
            tt_unvtConfig.SetToolTip(nb_unvtA, Resources.tooltip_nb_unvtA);
            tt_unvtConfig.SetToolTip(nb_unvtB, Resources.tooltip_nb_unvtB);
            tt_unvtConfig.SetToolTip(nb_unvtC, Resources.tooltip_nb_unvtC);
            tt_unvtConfig.SetToolTip(nb_unvtFilter, Resources.tooltip_nb_unvtFilter);
            tt_unvtConfig.SetToolTip(nb_unvtBitOffset, Resources.tooltip_nb_unvtBitOffset);
            tt_unvtConfig.SetToolTip(nb_unvtBitLength, Resources.tooltip_nb_unvtBitLength);
            tt_unvtConfig.SetToolTip(b_save, QuameTix.Properties.Resources.tooltip_b_save);
            tt_unvtConfig.SetToolTip(b_cancel, QuameTix.Properties.Resources.tooltip_b_cancel);
            tt_unvtConfig.SetToolTip(b_addUNVT, Resources.tooltip_b_addUNVT);
            tt_unvtConfig.SetToolTip(b_removeUNVT, Resources.tooltip_b_removeUNVT);
        }
        #endregion

        #region UNVT Functions
        /// <summary>
        /// An index of -1 means nothing is selected and leaves the editors as they are. Assigning
        /// editor values here does not save them back, because saving is tied to Validated, not to
        /// value changes.
        /// </summary>
        private void LoadUNVTInformation(int selectedIndex)
        {
            if (selectedIndex != -1)
            {
                // Limits are set before the fields are filled so the bit boxes accept the stored
                // values; when the combo index then changes, SetByteLimits runs again and resets
                // the bit fields to 1/0 or -1.
                SetByteLimits(_unvtCollection[selectedIndex].Type);
                tb_unvtName.Text = _unvtCollection[selectedIndex].Name;
                nb_unvtOffset.Value = _unvtCollection[selectedIndex].Offset;
                nb_unvtA.Value = _unvtCollection[selectedIndex].A;
                nb_unvtB.Value = _unvtCollection[selectedIndex].B;
                nb_unvtC.Value = _unvtCollection[selectedIndex].C;
                // The enum value is used directly as the combo index, the reverse of the cast in
                // SaveCurrentUNVT.
                cb_unvtType.SelectedIndex = (int)_unvtCollection[selectedIndex].Type;
                nb_unvtFilter.Value = _unvtCollection[selectedIndex].Filter;
                nb_unvtBitOffset.Value = _unvtCollection[selectedIndex].BitOffset;
                nb_unvtBitLength.Value = _unvtCollection[selectedIndex].BitLength;
            }
        }

        /// <summary>
        /// Reads every editor at once, so validating any single field also commits whatever the
        /// other editors currently show.
        /// </summary>
        private void SaveCurrentUNVT(int selectedIndex)
        {
            if (selectedIndex != -1)
            {
                Snvt_Item unvt = _unvtCollection[selectedIndex];
                unvt.Name = tb_unvtName.Text;
                // The combo index is cast straight to SnvtDataType, so the order of the combo
                // items must follow the enum order.
                unvt.Type = (SnvtDataType)cb_unvtType.SelectedIndex;
                unvt.Offset = (int)nb_unvtOffset.Value;
                unvt.A = (int)nb_unvtA.Value;
                unvt.B = (int)nb_unvtB.Value;
                unvt.C = (int)nb_unvtC.Value;
                unvt.Filter = (int)nb_unvtFilter.Value;
                // Non-bitfield types always store -1 for both bit values, whatever the boxes show.
                if (unvt.Type == SnvtDataType.BITFIELDS)
                {
                    unvt.BitOffset = (int)nb_unvtBitOffset.Value;
                    unvt.BitLength = (int)nb_unvtBitLength.Value;
                }
                else
                {
                    unvt.BitOffset = -1;
                    unvt.BitLength = -1;

                }
                // Writing the item back keeps the list current even if Snvt_Item is a value type,
                // where the edits above would only touch a copy.
                _unvtCollection[selectedIndex] = unvt;
            }
        }

        /// <summary>
        /// Returns true only when an item was appended to the end of the collection.
        /// b_addUNVT_Click relies on that position to select it at Count - 1.
        /// </summary>
        private bool CreateUNVT()
        {
            // Limit is MAX_UNVT (32); at the limit nothing is added and the caller leaves the list
            // box unchanged.
            if (_unvtCollection.Count >= MAX_UNVT)
            {
                MetroMessageBox.Show(TopLevelControl, Resources.error_maxUnvt, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Create UNVT with default values
            Snvt_Item unvt = new Snvt_Item();
            // The default name uses the current count, e.g. "UNVT_3" when three exist; after a
            // removal the name can repeat an existing one.
            unvt.Name = "UNVT_" + _unvtCollection.Count.ToString();
            unvt.Offset = 0;
            unvt.A = 1;
            unvt.B = 0;
            unvt.C = 0;
            unvt.BitOffset = -1;
            unvt.BitLength = -1;
            unvt.Type = SnvtDataType.BIT8_SIG;
            // Appended without touching the list box; the caller rebuilds the rows.
            _unvtCollection.Add(unvt);
            return true;

        }
        #endregion

        #region Buttons
        /// <summary>
        /// Whatever the result, closing the form ends editing, and the caller reads the outcome
        /// through DialogResult.
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            // Save and Cancel only set DialogResult; edits are already applied to the shared list.
            DialogResult = DialogResult.OK;
            Close();
        }
        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// Rebuilds the rows the same way FillUNVTListBox does, but selects the new last entry
        /// instead of the first.
        /// </summary>
        private void b_addUNVT_Click(object sender, EventArgs e)
        {
            if (!CreateUNVT())
            {
                return;
            }
            // fill up list box after adding as new unvt
            lb_unvts.Items.Clear();
            foreach (Snvt_Item unvt in _unvtCollection)
            {
                lb_unvts.Items.Add(unvt.Name);
            }
            // Selecting the new last entry raises SelectedIndexChanged, which loads its defaults
            // into the editors.
            lb_unvts.SelectedIndex = _unvtCollection.Count - 1;
            p_unvtInfo.Visible = true;
            p_unvtEmpty.Visible = false;
        }
        private void b_removeUNVT_Click(object sender, EventArgs e)
        {
            // Nothing is removed when no row is selected, which also keeps DeleteUNVT from
            // receiving -1.
            if (lb_unvts.SelectedItem != null)
            {
                // The index is saved before the list box item is removed, because removal changes
                // SelectedIndex.
                int selectedIndex = lb_unvts.SelectedIndex;
                // The collection is updated before the list box so that the reselection below
                // reads the collection with matching indices.
                DeleteUNVT(lb_unvts.SelectedIndex);
                lb_unvts.Items.RemoveAt(selectedIndex);
                // The previous entry is selected, or the first one when the top entry was removed.
                if (selectedIndex > 0)
                {
                    // Example: removing row 2 of 5 selects row 1; removing row 0 of 3 selects the
                    // new row 0, which was row 1 before.
                    lb_unvts.SelectedIndex = selectedIndex - 1;
                }
                else if (lb_unvts.Items.Count > 0)
                {
                    lb_unvts.SelectedIndex = 0;
                }
                // Tested on the collection, which by this point has the same count as the list
                // box.
                if (_unvtCollection.Count == 0)
                {
                    // Hide unvt info panel when unvt list is empty
                    p_unvtInfo.Visible = false;
                    p_unvtEmpty.Visible = true;
                }
            }
        }

        /// <summary>
        /// The index must be valid for the collection; the only caller passes the list box's
        /// selected index after checking a row is selected.
        /// </summary>
        private void DeleteUNVT(int selectedIndex)
        {
            _unvtCollection.RemoveAt(selectedIndex);
        }


        #endregion

        private void lb_unvts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // For -1 the load does nothing, so the editors keep the last entry's values while the
            // panel is hidden.
            LoadUNVTInformation(lb_unvts.SelectedIndex);
            // The info panel shows only while an entry is selected.
            p_unvtInfo.Visible = lb_unvts.SelectedIndex != -1;
        }

        /// <summary>
        /// Shared Validated handler for every editor, so each field is committed to the collection
        /// as soon as it passes validation.
        /// </summary>
        private void Control_Leave(object sender, EventArgs e)
        {
            // Save UNVT information
            SaveCurrentUNVT(lb_unvts.SelectedIndex);

            // Update UNVT name on listbox items
            int selectedIndex = lb_unvts.SelectedIndex;
            // The name is copied from the text box on every validation, so the row matches the
            // stored Name even when another field triggered the save.
            if (selectedIndex != -1)
            {
                // Replacing the list item raises no SelectedIndexChanged, so the editors are not
                // reloaded while the user is typing.
                lb_unvts.Items[selectedIndex] = tb_unvtName.Text;
            }
        }

        private void tb_unvtName_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs both when the user picks a type and when LoadUNVTInformation sets the index, so
        /// either path re-applies the bit-field limits.
        /// </summary>
        private void cb_unvtType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetByteLimits((SnvtDataType)cb_unvtType.SelectedIndex);
        }

        /// <summary>
        /// In the index-7 branch, the bit boxes keep their designer maxima, which are 8 for length
        /// and 7 for offset. So a bit field spans 1 to 8 bits starting at bit 0 to 7.
        /// </summary>
        private void SetByteLimits(SnvtDataType sNVT_DataType)
        {
            // Bit offset and bit length are editable only for combo index 7; the check reads the
            // combo box, not the parameter. Every other type forces both to -1, which matches what
            // SaveCurrentUNVT stores for non-BITFIELDS types.
            if ((cb_unvtType.SelectedIndex == 7))
            {
                nb_unvtBitLength.Minimum = 1;
                nb_unvtBitLength.Value = 1;
                nb_unvtBitOffset.Minimum = 0;
                nb_unvtBitOffset.Value = 0;
                nb_unvtBitLength.Enabled = true;
                nb_unvtBitOffset.Enabled = true;
            }
            else
            {
                // Minimum must drop to -1 before Value is set to -1, otherwise the numeric box
                // rejects the value.
                nb_unvtBitLength.Minimum = -1;
                nb_unvtBitOffset.Minimum = -1;
                nb_unvtBitLength.Value = -1;
                nb_unvtBitOffset.Value = -1;
                nb_unvtBitLength.Enabled = false;
                nb_unvtBitOffset.Enabled = false;
            }
        }

        private void b_checkBac_Click(object sender, EventArgs e)
        {
            // Sends a sample value through the same A/B/C and offset settings the editors show,
            // without saving anything.
            Conversion conversion;
            // Commas are turned into points and parsed invariantly, so "1,5" and "1.5" both read
            // as 1.5.
            decimal inputVal = 0;
            bool toProtocol = true;
            try
            {
                inputVal = decimal.Parse(tb_inputTestInternal.Text.Replace(",", "."), CultureInfo.InvariantCulture);
                // Calculate arith operation
                conversion = new Conversion()
                {
                    Type = ConversionType.ARITH,
                    Param1 = (float)nb_unvtA.Value,
                    Param2 = (float)nb_unvtB.Value,
                    Param3 = (float)nb_unvtC.Value,
                };
                // toProtocol is passed by ref, and a false value afterwards means the conversion
                // failed or went out of range.
                inputVal = JalvirixMath.ApplyOperation(inputVal, conversion, ref toProtocol, false);

                // Calculate offset if conversion was successful
                if (toProtocol)
                {
                    // Set the binary point to the configured offset
                    double bitPointMultiplier = Math.Pow(2, (double)nb_unvtOffset.Value);
                    // Example: an offset of 3 gives a multiplier of 8, so an arithmetic result of
                    // 1.5 becomes 12.00. An offset of 96 or more yields a power of two beyond
                    // decimal's range, so the cast throws and execution lands in the catch.
                    inputVal *= (decimal)bitPointMultiplier;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                // A parse error or overflow is logged and then shown as the same out-of-range text
                // as a failed conversion.
                toProtocol = false;
            }

            if (toProtocol)
            {
                // Rounded to two decimals with a point separator whatever the user's culture; for
                // example, 12.345 shows as "12.35".
                tb_inputTestExternal.Text = inputVal.ToString("0.00", CultureInfo.InvariantCulture);
            }
            else
            {
                tb_inputTestExternal.Text = QuameTix.Forms.Conversions.Resources.text_outOfRange;
            }
        }

        private void tb_inputTestInternal_Validating(object sender, CancelEventArgs e)
        {
            // The cast assumes this handler is attached only to JalvirixTextBox controls, as it is
            // in InitializeComponent.
            JalvirixTextBox tb = (JalvirixTextBox)sender;
            string inputVal = tb.Text;
            // Points are turned into commas here, the reverse of the parsing in b_checkBac_Click,
            // and float.TryParse uses the current culture.
            inputVal = inputVal.Replace(".", ",");
            // An empty input counts as 0 rather than a parse error.
            if (inputVal == "") inputVal = "0";
            // The out-of-range text is allowed through so validation does not block on it.
            if (inputVal == QuameTix.Forms.Conversions.Resources.text_outOfRange)
            {
                return;
            }
            // The value is parsed only to check it; the number itself is discarded.
            if (!float.TryParse(inputVal, out _))
            {
                MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_numericValue, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Cancelling keeps focus in the box until a numeric value is entered.
                e.Cancel = true;
                return;
            }
            // The box keeps the comma form, so "1.5" is shown as "1,5" and an empty box as "0";
            // b_checkBac_Click turns commas back into points before parsing.
            tb.Text = inputVal;
        }

        #region Designer
        private JalvirixLabel jalvirixLabel6;
        private JalvirixLabel jalvirixLabel7;
        /// <summary>
        /// Holds designer components that Dispose releases with the form.
        /// </summary>
        protected internal IContainer components;
        protected internal Panel p_main;
        protected internal ListBox lb_unvts;
        protected internal Panel p_unvtInfo;
        private JalvirixButton b_removeUNVT;
        private JalvirixButton b_addUNVT;
        private JalvirixButton b_cancel;
        private JalvirixButton b_save;
        protected internal MetroToolTip tt_unvtConfig;
        private CustomPanel p_unvtEmpty;
        private JalvirixLabel label35;
        private JalvirixLabel label8;
        private JalvirixTextBox tb_unvtName;
        private JalvirixLabel label4;
        private NumericBoxEx nb_unvtB;
        private JalvirixLabel metroLabel2;
        private NumericBoxEx nb_unvtA;
        private JalvirixLabel metroLabel1;
        private NumericBoxEx nb_unvtOffset;
        private JalvirixLabel label21;
        private NumericBoxEx nb_unvtC;
        private JalvirixLabel metroLabel3;
        private JalvirixLabel metroLabel4;
        public ComboBoxEx cb_unvtType;
        private JalvirixLabel metroLabel7;
        private JalvirixLabel metroLabel6;
        private JalvirixLabel metroLabel5;
        private NumericBoxEx nb_unvtBitLength;
        private NumericBoxEx nb_unvtBitOffset;
        private NumericBoxEx nb_unvtFilter;
        private JalvirixLabel jalvirixLabel2;
        private JalvirixLabel jalvirixLabel1;
        private JalvirixButton b_checkLon;
        private JalvirixButton b_checkBac;
        private JalvirixTextBox tb_inputTestExternal;
        private JalvirixLabel jalvirixLabel4;
        private JalvirixTextBox tb_inputTestInternal;
        private JalvirixLabel jalvirixLabel5;
        private JalvirixLabel jalvirixLabel3;
        protected internal Panel panel2;
        private JalvirixLabel label12;
        protected internal Panel panel1;
        private Panel p_test;

        /// <summary>
        /// Releases the designer components only on explicit disposal, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls, with layout suspended until every property is set. It
        /// sets the editor ranges: bit length 1 to 8, bit offset 0 to 7, filter 0 to 6, offset 0 to
        /// 65535, and A, B and C -32768 to 32767, since the int array with the sign flag set
        /// encodes -32768. It wires every entry editor's Validated event to Control_Leave, and the
        /// list box, buttons and test box to their handlers. The type combo starts with three items
        /// read from resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmUnvtManager));
            this.p_main = new Panel();
            this.p_unvtInfo = new Panel();
            this.jalvirixLabel6 = new JalvirixLabel();
            this.metroLabel7 = new JalvirixLabel();
            this.metroLabel6 = new JalvirixLabel();
            this.metroLabel5 = new JalvirixLabel();
            this.nb_unvtBitLength = new NumericBoxEx();
            this.nb_unvtBitOffset = new NumericBoxEx();
            this.nb_unvtFilter = new NumericBoxEx();
            this.metroLabel4 = new JalvirixLabel();
            this.nb_unvtC = new NumericBoxEx();
            this.metroLabel3 = new JalvirixLabel();
            this.cb_unvtType = new ComboBoxEx();
            this.nb_unvtB = new NumericBoxEx();
            this.metroLabel2 = new JalvirixLabel();
            this.nb_unvtA = new NumericBoxEx();
            this.metroLabel1 = new JalvirixLabel();
            this.nb_unvtOffset = new NumericBoxEx();
            this.label21 = new JalvirixLabel();
            this.tb_unvtName = new JalvirixTextBox();
            this.label4 = new JalvirixLabel();
            this.label12 = new JalvirixLabel();
            this.panel1 = new Panel();
            this.p_unvtEmpty = new CustomPanel();
            this.label8 = new JalvirixLabel();
            this.label35 = new JalvirixLabel();
            this.b_cancel = new JalvirixButton();
            this.b_save = new JalvirixButton();
            this.b_removeUNVT = new JalvirixButton();
            this.b_addUNVT = new JalvirixButton();
            this.lb_unvts = new ListBox();
            this.p_test = new Panel();
            this.b_checkLon = new JalvirixButton();
            this.jalvirixLabel2 = new JalvirixLabel();
            this.b_checkBac = new JalvirixButton();
            this.jalvirixLabel1 = new JalvirixLabel();
            this.tb_inputTestExternal = new JalvirixTextBox();
            this.jalvirixLabel4 = new JalvirixLabel();
            this.tb_inputTestInternal = new JalvirixTextBox();
            this.jalvirixLabel5 = new JalvirixLabel();
            this.jalvirixLabel3 = new JalvirixLabel();
            this.panel2 = new Panel();
            this.tt_unvtConfig = new MetroToolTip();
            this.jalvirixLabel7 = new JalvirixLabel();
            this.p_main.SuspendLayout();
            this.p_unvtInfo.SuspendLayout();
            ((ISupportInitialize)(this.nb_unvtBitLength)).BeginInit();
            ((ISupportInitialize)(this.nb_unvtBitOffset)).BeginInit();
            ((ISupportInitialize)(this.nb_unvtFilter)).BeginInit();
            ((ISupportInitialize)(this.nb_unvtC)).BeginInit();
            ((ISupportInitialize)(this.nb_unvtB)).BeginInit();
            ((ISupportInitialize)(this.nb_unvtA)).BeginInit();
            ((ISupportInitialize)(this.nb_unvtOffset)).BeginInit();
            this.p_unvtEmpty.SuspendLayout();
            this.p_test.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_main
            // 
            resources.ApplyResources(this.p_main, "p_main");
            this.p_main.Controls.Add(this.p_unvtInfo);
            this.p_main.Controls.Add(this.label12);
            this.p_main.Controls.Add(this.panel1);
            this.p_main.Controls.Add(this.p_unvtEmpty);
            this.p_main.Controls.Add(this.b_cancel);
            this.p_main.Controls.Add(this.b_save);
            this.p_main.Controls.Add(this.b_removeUNVT);
            this.p_main.Controls.Add(this.b_addUNVT);
            this.p_main.Controls.Add(this.lb_unvts);
            this.p_main.Controls.Add(this.p_test);
            this.p_main.Name = "p_main";
            // 
            // p_unvtInfo
            // 
            this.p_unvtInfo.Controls.Add(this.jalvirixLabel7);
            this.p_unvtInfo.Controls.Add(this.jalvirixLabel6);
            this.p_unvtInfo.Controls.Add(this.metroLabel7);
            this.p_unvtInfo.Controls.Add(this.metroLabel6);
            this.p_unvtInfo.Controls.Add(this.metroLabel5);
            this.p_unvtInfo.Controls.Add(this.nb_unvtBitLength);
            this.p_unvtInfo.Controls.Add(this.nb_unvtBitOffset);
            this.p_unvtInfo.Controls.Add(this.nb_unvtFilter);
            this.p_unvtInfo.Controls.Add(this.metroLabel4);
            this.p_unvtInfo.Controls.Add(this.nb_unvtC);
            this.p_unvtInfo.Controls.Add(this.metroLabel3);
            this.p_unvtInfo.Controls.Add(this.cb_unvtType);
            this.p_unvtInfo.Controls.Add(this.nb_unvtB);
            this.p_unvtInfo.Controls.Add(this.metroLabel2);
            this.p_unvtInfo.Controls.Add(this.nb_unvtA);
            this.p_unvtInfo.Controls.Add(this.metroLabel1);
            this.p_unvtInfo.Controls.Add(this.nb_unvtOffset);
            this.p_unvtInfo.Controls.Add(this.label21);
            this.p_unvtInfo.Controls.Add(this.tb_unvtName);
            this.p_unvtInfo.Controls.Add(this.label4);
            resources.ApplyResources(this.p_unvtInfo, "p_unvtInfo");
            this.p_unvtInfo.Name = "p_unvtInfo";
            // 
            // jalvirixLabel6
            // 
            resources.ApplyResources(this.jalvirixLabel6, "jalvirixLabel6");
            this.jalvirixLabel6.ForeColor = Color.Black;
            this.jalvirixLabel6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel6.Name = "jalvirixLabel6";
            // 
            // metroLabel7
            // 
            resources.ApplyResources(this.metroLabel7, "metroLabel7");
            this.metroLabel7.ForeColor = Color.Black;
            this.metroLabel7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel7.Name = "metroLabel7";
            // 
            // metroLabel6
            // 
            resources.ApplyResources(this.metroLabel6, "metroLabel6");
            this.metroLabel6.ForeColor = Color.Black;
            this.metroLabel6.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel6.Name = "metroLabel6";
            // 
            // metroLabel5
            // 
            resources.ApplyResources(this.metroLabel5, "metroLabel5");
            this.metroLabel5.ForeColor = Color.Black;
            this.metroLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel5.Name = "metroLabel5";
            // 
            // nb_unvtBitLength
            // 
            resources.ApplyResources(this.nb_unvtBitLength, "nb_unvtBitLength");
            this.nb_unvtBitLength.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_unvtBitLength.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
            this.nb_unvtBitLength.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_unvtBitLength.Name = "nb_unvtBitLength";
            this.nb_unvtBitLength.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_unvtBitLength.Validated += new EventHandler(this.Control_Leave);
            // 
            // nb_unvtBitOffset
            // 
            resources.ApplyResources(this.nb_unvtBitOffset, "nb_unvtBitOffset");
            this.nb_unvtBitOffset.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_unvtBitOffset.Maximum = new decimal(new int[] { 7, 0, 0, 0 });
            this.nb_unvtBitOffset.Name = "nb_unvtBitOffset";
            this.nb_unvtBitOffset.Validated += new EventHandler(this.Control_Leave);
            // 
            // nb_unvtFilter
            // 
            resources.ApplyResources(this.nb_unvtFilter, "nb_unvtFilter");
            this.nb_unvtFilter.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_unvtFilter.Maximum = new decimal(new int[] { 6, 0, 0, 0 });
            this.nb_unvtFilter.Name = "nb_unvtFilter";
            this.nb_unvtFilter.Validated += new EventHandler(this.Control_Leave);
            // 
            // metroLabel4
            // 
            resources.ApplyResources(this.metroLabel4, "metroLabel4");
            this.metroLabel4.ForeColor = Color.Black;
            this.metroLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel4.Name = "metroLabel4";
            // 
            // nb_unvtC
            // 
            resources.ApplyResources(this.nb_unvtC, "nb_unvtC");
            this.nb_unvtC.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_unvtC.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
            this.nb_unvtC.Minimum = new decimal(new int[] { 32768, 0, 0, -2147483648 });
            this.nb_unvtC.Name = "nb_unvtC";
            this.nb_unvtC.Validated += new EventHandler(this.Control_Leave);
            // 
            // metroLabel3
            // 
            resources.ApplyResources(this.metroLabel3, "metroLabel3");
            this.metroLabel3.ForeColor = Color.Black;
            this.metroLabel3.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel3.Name = "metroLabel3";
            // 
            // cb_unvtType
            // 
            this.cb_unvtType.BackColor = Color.White;
            this.cb_unvtType.DrawMode = DrawMode.OwnerDrawFixed;
            this.cb_unvtType.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cb_unvtType, "cb_unvtType");
            this.cb_unvtType.FormattingEnabled = true;
            this.cb_unvtType.GreyedBackColor = false;
            this.cb_unvtType.Items.AddRange(new object[] {
            resources.GetString("cb_unvtType.Items"),
            resources.GetString("cb_unvtType.Items1"),
            resources.GetString("cb_unvtType.Items2")});
            this.cb_unvtType.Name = "cb_unvtType";
            this.cb_unvtType.SelectedIndexChanged += new EventHandler(this.cb_unvtType_SelectedIndexChanged);
            this.cb_unvtType.Validated += new EventHandler(this.Control_Leave);
            // 
            // nb_unvtB
            // 
            resources.ApplyResources(this.nb_unvtB, "nb_unvtB");
            this.nb_unvtB.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_unvtB.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
            this.nb_unvtB.Minimum = new decimal(new int[] { 32768, 0, 0, -2147483648 });
            this.nb_unvtB.Name = "nb_unvtB";
            this.nb_unvtB.Validated += new EventHandler(this.Control_Leave);
            // 
            // metroLabel2
            // 
            resources.ApplyResources(this.metroLabel2, "metroLabel2");
            this.metroLabel2.ForeColor = Color.Black;
            this.metroLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel2.Name = "metroLabel2";
            // 
            // nb_unvtA
            // 
            resources.ApplyResources(this.nb_unvtA, "nb_unvtA");
            this.nb_unvtA.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_unvtA.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
            this.nb_unvtA.Minimum = new decimal(new int[] { 32768, 0, 0, -2147483648 });
            this.nb_unvtA.Name = "nb_unvtA";
            this.nb_unvtA.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nb_unvtA.Validated += new EventHandler(this.Control_Leave);
            // 
            // metroLabel1
            // 
            resources.ApplyResources(this.metroLabel1, "metroLabel1");
            this.metroLabel1.ForeColor = Color.Black;
            this.metroLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.metroLabel1.Name = "metroLabel1";
            // 
            // nb_unvtOffset
            // 
            resources.ApplyResources(this.nb_unvtOffset, "nb_unvtOffset");
            this.nb_unvtOffset.JalvirixStyle = JalvirixNumericBoxStyle.OEM;
            this.nb_unvtOffset.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nb_unvtOffset.Name = "nb_unvtOffset";
            this.nb_unvtOffset.Validated += new EventHandler(this.Control_Leave);
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.ForeColor = Color.Black;
            this.label21.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label21.Name = "label21";
            // 
            // tb_unvtName
            // 
            resources.ApplyResources(this.tb_unvtName, "tb_unvtName");
            this.tb_unvtName.ForeColor = Color.FromArgb(0, 0, 0);
            this.tb_unvtName.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_unvtName.Name = "tb_unvtName";
            this.tb_unvtName.TextChanged += new EventHandler(this.tb_unvtName_TextChanged);
            this.tb_unvtName.Validated += new EventHandler(this.Control_Leave);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = Color.Black;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label4.Name = "label4";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = Color.DimGray;
            this.label12.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label12.Name = "label12";
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.LightGray;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // p_unvtEmpty
            // 
            this.p_unvtEmpty.BorderColor = Color.Transparent;
            this.p_unvtEmpty.Controls.Add(this.label8);
            this.p_unvtEmpty.Controls.Add(this.label35);
            resources.ApplyResources(this.p_unvtEmpty, "p_unvtEmpty");
            this.p_unvtEmpty.Name = "p_unvtEmpty";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = Color.Black;
            this.label8.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label8.Name = "label8";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.ForeColor = Color.Black;
            this.label35.JalvirixStyle = JalvirixLabelStyle.Small;
            this.label35.Name = "label35";
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new EventHandler(this.b_cancel_Click);
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.Click += new EventHandler(this.b_save_Click);
            // 
            // b_removeUNVT
            // 
            resources.ApplyResources(this.b_removeUNVT, "b_removeUNVT");
            this.b_removeUNVT.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_removeUNVT.Name = "b_removeUNVT";
            this.b_removeUNVT.Click += new EventHandler(this.b_removeUNVT_Click);
            // 
            // b_addUNVT
            // 
            resources.ApplyResources(this.b_addUNVT, "b_addUNVT");
            this.b_addUNVT.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_addUNVT.Name = "b_addUNVT";
            this.b_addUNVT.Click += new EventHandler(this.b_addUNVT_Click);
            // 
            // lb_unvts
            // 
            resources.ApplyResources(this.lb_unvts, "lb_unvts");
            this.lb_unvts.FormattingEnabled = true;
            this.lb_unvts.Name = "lb_unvts";
            this.lb_unvts.SelectedIndexChanged += new EventHandler(this.lb_unvts_SelectedIndexChanged);
            // 
            // p_test
            // 
            this.p_test.Controls.Add(this.b_checkLon);
            this.p_test.Controls.Add(this.jalvirixLabel2);
            this.p_test.Controls.Add(this.b_checkBac);
            this.p_test.Controls.Add(this.jalvirixLabel1);
            this.p_test.Controls.Add(this.tb_inputTestExternal);
            this.p_test.Controls.Add(this.jalvirixLabel4);
            this.p_test.Controls.Add(this.tb_inputTestInternal);
            this.p_test.Controls.Add(this.jalvirixLabel5);
            this.p_test.Controls.Add(this.jalvirixLabel3);
            this.p_test.Controls.Add(this.panel2);
            resources.ApplyResources(this.p_test, "p_test");
            this.p_test.Name = "p_test";
            // 
            // b_checkLon
            // 
            resources.ApplyResources(this.b_checkLon, "b_checkLon");
            this.b_checkLon.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_checkLon.Name = "b_checkLon";
            // 
            // jalvirixLabel2
            // 
            resources.ApplyResources(this.jalvirixLabel2, "jalvirixLabel2");
            this.jalvirixLabel2.ForeColor = Color.Black;
            this.jalvirixLabel2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel2.Name = "jalvirixLabel2";
            // 
            // b_checkBac
            // 
            resources.ApplyResources(this.b_checkBac, "b_checkBac");
            this.b_checkBac.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_checkBac.Name = "b_checkBac";
            this.b_checkBac.Click += new EventHandler(this.b_checkBac_Click);
            // 
            // jalvirixLabel1
            // 
            resources.ApplyResources(this.jalvirixLabel1, "jalvirixLabel1");
            this.jalvirixLabel1.ForeColor = Color.Black;
            this.jalvirixLabel1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel1.Name = "jalvirixLabel1";
            // 
            // tb_inputTestExternal
            // 
            resources.ApplyResources(this.tb_inputTestExternal, "tb_inputTestExternal");
            this.tb_inputTestExternal.ForeColor = Color.FromArgb(0, 0, 0);
            this.tb_inputTestExternal.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_inputTestExternal.Name = "tb_inputTestExternal";
            // 
            // jalvirixLabel4
            // 
            resources.ApplyResources(this.jalvirixLabel4, "jalvirixLabel4");
            this.jalvirixLabel4.ForeColor = Color.Black;
            this.jalvirixLabel4.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel4.Name = "jalvirixLabel4";
            // 
            // tb_inputTestInternal
            // 
            resources.ApplyResources(this.tb_inputTestInternal, "tb_inputTestInternal");
            this.tb_inputTestInternal.ForeColor = Color.FromArgb(0, 0, 0);
            this.tb_inputTestInternal.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_inputTestInternal.Name = "tb_inputTestInternal";
            this.tb_inputTestInternal.Validating += new CancelEventHandler(this.tb_inputTestInternal_Validating);
            // 
            // jalvirixLabel5
            // 
            resources.ApplyResources(this.jalvirixLabel5, "jalvirixLabel5");
            this.jalvirixLabel5.ForeColor = Color.Black;
            this.jalvirixLabel5.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel5.Name = "jalvirixLabel5";
            // 
            // jalvirixLabel3
            // 
            resources.ApplyResources(this.jalvirixLabel3, "jalvirixLabel3");
            this.jalvirixLabel3.ForeColor = Color.DimGray;
            this.jalvirixLabel3.JalvirixStyle = JalvirixLabelStyle.Title;
            this.jalvirixLabel3.Name = "jalvirixLabel3";
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.LightGray;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // tt_unvtConfig
            // 
            this.tt_unvtConfig.Style = MetroColorStyle.Teal;
            this.tt_unvtConfig.StyleManager = null;
            this.tt_unvtConfig.Theme = MetroThemeStyle.Light;
            // 
            // jalvirixLabel7
            // 
            resources.ApplyResources(this.jalvirixLabel7, "jalvirixLabel7");
            this.jalvirixLabel7.ForeColor = Color.Black;
            this.jalvirixLabel7.JalvirixStyle = JalvirixLabelStyle.Small;
            this.jalvirixLabel7.Name = "jalvirixLabel7";
            // 
            // frmUnvtManager
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.p_main);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUnvtManager";
            this.Resizable = false;
            this.ShadowType = MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Load += new EventHandler(this.frmUNVTManager_Load);
            this.p_main.ResumeLayout(false);
            this.p_main.PerformLayout();
            this.p_unvtInfo.ResumeLayout(false);
            this.p_unvtInfo.PerformLayout();
            ((ISupportInitialize)(this.nb_unvtBitLength)).EndInit();
            ((ISupportInitialize)(this.nb_unvtBitOffset)).EndInit();
            ((ISupportInitialize)(this.nb_unvtFilter)).EndInit();
            ((ISupportInitialize)(this.nb_unvtC)).EndInit();
            ((ISupportInitialize)(this.nb_unvtB)).EndInit();
            ((ISupportInitialize)(this.nb_unvtA)).EndInit();
            ((ISupportInitialize)(this.nb_unvtOffset)).EndInit();
            this.p_unvtEmpty.ResumeLayout(false);
            this.p_unvtEmpty.PerformLayout();
            this.p_test.ResumeLayout(false);
            this.p_test.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
