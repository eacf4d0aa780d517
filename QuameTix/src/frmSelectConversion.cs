/*
 * Edits how an internal and an external ConversionObject are linked: one filter per side and up to
 * two shared operations, which are written back into both objects when the user saves. The
 * constructors store the inputs and may embed a BACnet remapping panel. The Load handler then
 * shows the type descriptors, greys the inactive direction, fills the combos and selects the
 * stored values, and each selection prints its formula. The test buttons push a typed value
 * through the map, filters and operations in either direction using JalvirixMath. Saving writes
 * filters and operations in a mirrored layout on the two objects, and GetFilterIndex and
 * GetConversionIndex read that layout back on the next load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Enums;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Properties;
using QuameTix.Forms.Conversions;
using QuameTix.JalvirixUtils;
using MetroFramework;
using MetroFramework.Forms;
using Microsoft.VisualBasic.PowerPacks;

namespace QuameTix
{
    /// <summary>
    /// Dialog that edits the filters and up to two operations linking an internal and an external
    /// conversion object. The values travel in either direction, and the active direction is taken
    /// from the colour of the operation labels.
    /// </summary>
    public class frmSelectConversion : MetroForm
    {
        /// <summary>
        /// Filter definitions shared by both filter combos. Combo item i stands for mFilters[i -
        /// 1], and every stored ConversionIndex points into this list.
        /// </summary>
        private List<Conversion> mFilters;

        /// <summary>
        /// Operation definitions shared by cb_Operation1 and cb_Operation2. Item i in either combo
        /// stands for mOperations[i - 1].
        /// </summary>
        private List<Conversion> mOperations;

        /// <summary>
        /// Selects BACnet type parsing for the internal descriptor, and together with
        /// _allowRemapping decides whether the remapping panel and the map step are used.
        /// </summary>
        private Internal_Protocol _intProtocol;

        /// <summary>
        /// Selects BACnet type parsing for the external descriptor and supplies the external
        /// protocol name for the labels.
        /// </summary>
        private External_Protocol _extProtocol;

        /// <summary>
        /// SaveObjectsConfiguration overwrites FilterIDs and OperationIDs on this object, and
        /// InternalObject returns it to the caller.
        /// </summary>
        private ConversionObject _internalObject;

        /// <summary>
        /// Its OperationIDs list is stored in reverse combo order, and ApplyOperationsRestrictions
        /// reads its first entry to pick the initial direction.
        /// </summary>
        private ConversionObject _externalObject;

        /// <summary>
        /// Null when the first constructor is used. Otherwise the test buttons index it with
        /// _mapIndex.
        /// </summary>
        private List<BACnetMAPState> _mapTable;

        /// <summary>
        /// Stays false with the first constructor, so neither the remapping panel nor the map or ±1
        /// step in the test buttons is ever used.
        /// </summary>
        private bool _allowRemapping;

        /// <summary>
        /// -1 means no row, and then the test buttons shift the value by one instead of mapping it.
        /// With the first constructor it keeps its default of 0.
        /// </summary>
        private int _mapIndex;

        protected internal IContainer components;
        protected internal Panel p_conversion;
        protected internal Panel panel3;
        /// <summary>
        /// First operation in internal-to-external order. Its selection is printed into l_intOp1
        /// and l_extOp1.
        /// </summary>
        private ComboBoxEx cb_Operation1;
        /// <summary>
        /// Internal-side filter. SaveFilters stores its choice as non-inverted on the internal
        /// object and as inverted on the external object.
        /// </summary>
        private ComboBoxEx cb_internalFilter;
        protected internal Panel panel1;
        protected internal Panel p_conversionFlow;
        /// <summary>
        /// Second operation. The external object stores it before the first one.
        /// </summary>
        private ComboBoxEx cb_Operation2;
        /// <summary>
        /// External-side filter. It is stored on the two objects in the opposite way to
        /// cb_internalFilter.
        /// </summary>
        private ComboBoxEx cb_externalFilter;
        private ShapeContainer shapeContainer2;
        /// <summary>
        /// The lineInternal and lineExternal shapes draw the two flow paths. ChangeColorFlowLayout
        /// recolours each group as a set, together with that side's operation labels.
        /// </summary>
        private LineShape lineInternal8;
        private LineShape lineInternal9;
        private LineShape lineExternal8;
        private LineShape lineExternal9;
        private LineShape lineExternal2;
        private LineShape lineExternal1;
        private LineShape lineInternal1;
        private LineShape lineInternal2;
        private LineShape lineInternal5;
        private LineShape lineExternal4;
        private LineShape lineExternal3;
        private LineShape lineExternal6;
        private LineShape lineExternal7;
        private LineShape lineInternal7;
        private LineShape lineInternal6;
        private LineShape lineInternal4;
        private LineShape lineInternal3;
        protected internal Panel panel2;
        private LineShape lineExternal5;
        protected internal Panel panel4;
        private LineShape lineExternal11;
        private LineShape lineInternal10;
        private LineShape lineExternal10;
        private LineShape lineInternal11;
        /// <summary>
        /// Clicking it makes the internal side active. DisableFlowLayout turns it off for READ and
        /// WRITE objects.
        /// </summary>
        protected internal LinkLabel l_internalName;
        protected internal LinkLabel l_externalName;
        private LineShape lineInternal12;
        private LineShape lineInternal13;
        private LineShape lineExternal12;
        private LineShape lineExternal13;
        /// <summary>
        /// Host for the embedded remapping panel. It stays empty unless the internal protocol is
        /// BACnet and remapping is allowed.
        /// </summary>
        protected internal Panel p_internalConversion;
        protected internal Panel p_externalConversion;
        private JalvirixLabel l_externalDescriptor;
        private JalvirixLabel l_internalDescriptor;
        private JalvirixLabel l_filterInternal;
        private JalvirixLabel l_filterExternal;
        /// <summary>
        /// Its ForeColor and Enabled state act as the internal side's direction and lock flags,
        /// read by saving, printing and testing.
        /// </summary>
        private JalvirixLabel l_intOp1;
        private JalvirixLabel label20;
        private JalvirixLabel label4;
        private JalvirixLabel l_internalValue;
        private JalvirixLabel l_externalValue;
        /// <summary>
        /// Holds both the input for the external-to-internal test and the result of the
        /// internal-to-external test.
        /// </summary>
        private JalvirixTextBox tb_inputTestExternal;
        private JalvirixTextBox tb_inputTestInternal;
        private JalvirixLabel l_externalType;
        private JalvirixLabel l_internalType;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;
        private JalvirixLabel l_extOp1;
        /// <summary>
        /// SaveObjectsConfiguration reads this label's Enabled and ForeColor for the external
        /// object. l_extOp1 is always set to the same values.
        /// </summary>
        private JalvirixLabel l_extOp2;
        private JalvirixLabel l_intOp2;
        private JalvirixButton b_checkExternal;
        private JalvirixButton b_checkInternal;

        /// <summary>
        /// Callers read this after the dialog closes. Nothing in the class sets it back to false.
        /// </summary>
        public bool SaveResults { get; set; }

        /// <summary>
        /// Returns the object passed to the constructor, whose filter and operation lists are
        /// replaced only when Save is pressed.
        /// </summary>
        public ConversionObject InternalObject
        {
            get
            {
                return _internalObject;
            }
        }

        public ConversionObject ExternalObject
        {
            get
            {
                return _externalObject;
            }
        }

        /// <summary>
        /// _mapIndex changes as soon as the remapping panel raises its event, so this can differ
        /// from the starting index even after Cancel.
        /// </summary>
        public int MAPIndex
        {
            get
            {
                return _mapIndex;
            }
        }

        /// <summary>
        /// Use this overload when there is no multistate remapping. _mapTable stays null and
        /// _allowRemapping stays false, so the map step is never reached.
        /// </summary>
        public frmSelectConversion(List<Conversion> filters, List<Conversion> operations, ConversionObject objectInternal, ConversionObject objectExternal, Internal_Protocol intProtocol, External_Protocol extProtocol)
        {
            this.Owner = Program.GetMainForm(null);
            // The lists are kept by reference, and combo positions are computed against them for
            // the whole life of the dialog.
            this.mFilters = filters;
            this.mOperations = operations;
            // InitializeComponent must run before InitializeProtocolForms, which adds to
            // p_internalConversion and writes to the name labels.
            this.InitializeComponent();
            this._internalObject = objectInternal;
            this._externalObject = objectExternal;
            this._intProtocol = intProtocol;
            this._extProtocol = extProtocol;
            this.InitializeProtocolForms();
            // Reports the screen under the form's Name, which InitializeComponent sets to
            // "frmSelectConversion".
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        /// <summary>
        /// Overload for BACnet multistate points. mapIndex is the selected row of
        /// multiStateMapping, and -1 means no row is selected.
        /// </summary>
        public frmSelectConversion(List<Conversion> filters, List<Conversion> operations, ConversionObject objectInternal, ConversionObject objectExternal, Internal_Protocol intProtocol, External_Protocol extProtocol, List<BACnetMAPState> multiStateMapping, int mapIndex, bool allowRemapping)
        {
            // Follows the same steps as the first constructor, plus the three remapping fields.
            this.Owner = Program.GetMainForm(null);
            this.mFilters = filters;
            this.mOperations = operations;
            this.InitializeComponent();
            this._internalObject = objectInternal;
            this._externalObject = objectExternal;
            this._intProtocol = intProtocol;
            this._extProtocol = extProtocol;
            // These three must be set before InitializeProtocolForms, which reads _allowRemapping,
            // _mapTable and _mapIndex.
            this._mapTable = multiStateMapping;
            this._mapIndex = mapIndex;
            this._allowRemapping = allowRemapping;
            this.InitializeProtocolForms();
            JalvirixAnalytics.TrackScreen(this.Name);
        }

        /// <summary>
        /// The remapping panel is embedded only when the internal side is BACnet and remapping is
        /// allowed. Its UpdateMAPValue event keeps _mapIndex in step with the user's choice.
        /// </summary>
        private void InitializeProtocolForms()
        {
            if (this._intProtocol == Internal_Protocol.BACNET && this._allowRemapping)
            {
                // The panel receives the table and the starting index, and it reports later
                // changes through UpdateMAPValue.
                frmInternalConversionPanel internalConversionPanel = new frmInternalConversionPanel(this._mapTable, this._mapIndex);
                // A Form can be added to another control's Controls collection only when TopLevel
                // is false. Otherwise WinForms throws.
                internalConversionPanel.TopLevel = false;
                internalConversionPanel.AutoScroll = true;
                internalConversionPanel.Dock = DockStyle.Fill;
                internalConversionPanel.UpdateMAPValue += new EventHandler(this.UpdateMapValue);
                this.p_internalConversion.Controls.Add(internalConversionPanel);
                // It is the only child added to the panel, so index 0 is the remapping panel.
                this.p_internalConversion.Controls[0].Show();
            }
            // The name labels double as the direction switches handled by the LinkClicked
            // handlers.
            this.l_internalName.Text = QuameTix.JalvirixUtils.ProtocolUtils.GetProtocolName(this._intProtocol);
            this.l_externalName.Text = QuameTix.JalvirixUtils.ProtocolUtils.GetProtocolName(this._extProtocol);
            // The value captions join the protocol name to the localized "value" text.
            this.l_internalValue.Text = QuameTix.JalvirixUtils.ProtocolUtils.GetProtocolName(this._intProtocol) + " " + QuameTix.Forms.Conversions.Resources.text_value;
            this.l_externalValue.Text = QuameTix.JalvirixUtils.ProtocolUtils.GetProtocolName(this._extProtocol) + " " + QuameTix.Forms.Conversions.Resources.text_value;
        }

        /// <summary>
        /// The panel passes the new map index as the sender. A null sender leaves the current index
        /// unchanged.
        /// </summary>
        private void UpdateMapValue(object sender, EventArgs e)
        {
            // Any sender that is not null must be a boxed int, because the unboxing cast below
            // throws for anything else.
            if (sender == null)
                return;
            this._mapIndex = (int)sender;
        }

        /// <summary>
        /// Order matters here. ApplyOperationsRestrictions sets the label colours before
        /// FillConversionsBoxes and SelectValues run. Setting SelectedIndex raises
        /// SelectedIndexChanged, and PrintOperationInLabel reads those colours to pick the
        /// direction. The boxes must also be filled before an index can be selected.
        /// </summary>
        private void frmSelectConversion_Load(object sender, EventArgs e)
        {
            // Tab order is set before the Load steps change any label text or enabled state.
            new TabOrderManager(this).SetTabOrder();
            this.ApplyProtocolDescriptors();
            this.ApplyOperationsRestrictions();
            this.FillConversionsBoxes();
            this.SelectValues();
        }

        /// <summary>
        /// For BACnet, the text before the first ':' in TypeDescriptor is read as a numeric
        /// BacnetType key and replaced with its display name. When there is no ':' or no leading
        /// digit, the first entry of BacnetTypeEx is shown instead.
        /// </summary>
        private void ApplyProtocolDescriptors()
        {
            // For a protocol other than BACnet, the raw TypeDescriptor is shown as it is.
            string internalType = this._internalObject.TypeDescriptor;
            string externalType = this._externalObject.TypeDescriptor;
            if (this._intProtocol == Internal_Protocol.BACNET)
            {
                int result = -1;
                // Only a descriptor containing ':' is parsed. For example, "3:abc" splits to "3",
                // so result is 3 and the entry whose key casts to 3 is chosen.
                if (this._internalObject.TypeDescriptor.Contains(":"))
                {
                    // RemoveEmptyEntries skips a leading empty piece, so ":5" yields "5".
                    string typeNumber = this._internalObject.TypeDescriptor.Split(new string[1] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                    // Only a leading digit allows Convert.ToInt32. Other text keeps result at -1
                    // so the first-entry fallback is used.
                    if (char.IsNumber(typeNumber.First<char>()))
                        result = Convert.ToInt32(typeNumber);
                }
                // A number that matches no key yields the default pair, whose Value is null, so
                // the type label ends up blank.
                internalType = result <= -1 ? new BacnetTypeEx().FirstOrDefault<KeyValuePair<BacnetType, string>>().Value : new BacnetTypeEx().FirstOrDefault<KeyValuePair<BacnetType, string>>(o => (int)o.Key == result).Value;
            }

            // The external descriptor follows the same parsing rules as the internal one.
            if (this._extProtocol == External_Protocol.BACNET)
            {
                int result = -1;
                if (this._externalObject.TypeDescriptor.Contains(":"))
                {
                    string typeNumber = this._externalObject.TypeDescriptor.Split(new string[1] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                    if (char.IsNumber(typeNumber.First<char>()))
                        result = Convert.ToInt32(typeNumber);
                }
                externalType = result <= -1 ? new BacnetTypeEx().FirstOrDefault<KeyValuePair<BacnetType, string>>().Value : new BacnetTypeEx().FirstOrDefault<KeyValuePair<BacnetType, string>>(o => (int)o.Key == result).Value;
            }

            // The descriptor captions come from the protocol alone, while the type labels show the
            // values worked out above.
            this.l_internalDescriptor.Text = JalvirixConversion.GetTypeDescriptor(this._intProtocol);
            this.l_internalType.Text = internalType;
            this.l_externalDescriptor.Text = JalvirixConversion.GetTypeDescriptor(this._extProtocol);
            this.l_externalType.Text = externalType;
        }

        /// <summary>
        /// Each combo has "-" at index 0, so a stored ConversionIndex is shifted up by one. -1
        /// (nothing stored) therefore selects "-".
        /// </summary>
        private void SelectValues()
        {
            // FillConversionsBoxes cleared the items, so each combo starts at -1. Even a selection
            // of 0 therefore changes the index and prints "-" into the labels.
            this.cb_internalFilter.SelectedIndex = this.GetFilterIndex(this._internalObject.FilterIDs, this._externalObject.FilterIDs, true) + 1;
            // Every stored ConversionIndex must be below the length of its list, because
            // SelectedIndex accepts only existing items.
            this.cb_externalFilter.SelectedIndex = this.GetFilterIndex(this._internalObject.FilterIDs, this._externalObject.FilterIDs, false) + 1;
            // Operation1 uses comboID 0 and Operation2 uses comboID 1, the positions
            // GetConversionIndex maps onto each object's list.
            this.cb_Operation1.SelectedIndex = this.GetConversionIndex(this._internalObject.OperationIDs, this._externalObject.OperationIDs, 0) + 1;
            this.cb_Operation2.SelectedIndex = this.GetConversionIndex(this._internalObject.OperationIDs, this._externalObject.OperationIDs, 1) + 1;
        }

        /// <summary>
        /// This reverses the layout written by SaveFilters. The internal object holds the internal
        /// filter as non-inverted and the external filter as inverted, and the external object
        /// holds the opposite. The internal combo is taken from a non-inverted entry of the
        /// internal list or an inverted entry of the external list. The external combo is the
        /// mirror image. It returns -1 when nothing matches.
        /// </summary>
        private int GetFilterIndex(List<ConversionId> internalFilters, List<ConversionId> externalFilters, bool getInternal)
        {
            if (getInternal)
            {
                // The first matching entry wins, and later ones are ignored. For example, internal
                // [{2,false},{0,true}] gives 2 here, so combo item 3 is selected.
                foreach (ConversionId internalFilter in internalFilters)
                {
                    if (!internalFilter.IsInverted)
                        return internalFilter.ConversionIndex;
                }

                // The external object's list is used when the internal one has no usable entry,
                // for example when the internal side was locked and saved an empty list.
                foreach (ConversionId externalFilter in externalFilters)
                {
                    if (externalFilter.IsInverted)
                        return externalFilter.ConversionIndex;
                }
            }
            else
            {
                // In the same example, the inverted {0} on the internal list gives 0, so the
                // external combo selects item 1.
                foreach (ConversionId internalFilter in internalFilters)
                {
                    if (internalFilter.IsInverted)
                        return internalFilter.ConversionIndex;
                }

                // The external object's own filter is non-inverted, so it serves as the fallback
                // for the external combo.
                foreach (ConversionId externalFilter in externalFilters)
                {
                    if (!externalFilter.IsInverted)
                        return externalFilter.ConversionIndex;
                }
            }

            // -1 plus the shift in SelectValues selects "-".
            return -1;
        }

        /// <summary>
        /// The internal object's list is in combo order (Operation1, Operation2). The external
        /// object's list is reversed (Operation2, Operation1), as written by SaveOperations. The
        /// internal list wins when both are non-empty. For example, external [A, B] puts B in combo
        /// 0 and A in combo 1.
        /// </summary>
        private int GetConversionIndex(List<ConversionId> internalOperations, List<ConversionId> externalOperations, int comboID)
        {
            // A non-empty internal list takes precedence even if the external list holds different
            // operations.
            if (internalOperations.Count > 0)
            {
                if (comboID == 0)
                    return internalOperations[0].ConversionIndex;
                if (comboID == 1 && internalOperations.Count > 1)
                    return internalOperations[1].ConversionIndex;
                // A one-entry internal list leaves combo 1 empty.
                return -1;
            }
            if (externalOperations.Count > 0)
            {
                // The reversed external order puts its first entry in combo 1.
                if (comboID == 1)
                    return externalOperations[0].ConversionIndex;
                if (comboID == 0 && externalOperations.Count > 1)
                    return externalOperations[1].ConversionIndex;
                return -1;
            }
            return -1;
        }

        /// <summary>
        /// Greys the side that is not active. READ greys and locks the internal flow, and WRITE
        /// greys and locks the external flow. READWRITE keeps both usable and picks the active side
        /// from the stored data. A non-inverted first external operation means the external
        /// direction was active, so the internal side is greyed.
        /// </summary>
        private void ApplyOperationsRestrictions()
        {
            // Only the internal object's RwMode is checked. Any value not listed below leaves both
            // sides Black.
            switch (this._internalObject.RwMode)
            {
                // READ greys and locks the internal path, leaving external as the only active
                // side.
                case ConvReadWrite.READ:
                    this.ChangeColorFlowLayout(true, Color.Gray);
                    this.DisableFlowLayout(true);
                    break;
                case ConvReadWrite.WRITE:
                    this.ChangeColorFlowLayout(false, Color.Gray);
                    this.DisableFlowLayout(false);
                    break;
                case ConvReadWrite.READWRITE:
                    // With no stored external operations, the external side is greyed, so the
                    // internal direction is the default for READWRITE.
                    if (this._externalObject.OperationIDs.Count > 0 && !this._externalObject.OperationIDs[0].IsInverted)
                    {
                        this.ChangeColorFlowLayout(true, Color.Gray);
                        break;
                    }
                    // This also covers an inverted first external operation, such as one saved
                    // while the internal side was active.
                    this.ChangeColorFlowLayout(false, Color.Gray);
                    break;
            }
        }

        /// <summary>
        /// Disabling also locks both name links, so a read-only or write-only object cannot have
        /// its direction switched.
        /// </summary>
        private void DisableFlowLayout(bool flowInternal)
        {
            // Only the labels, test button and test box are locked. The combos stay editable.
            if (flowInternal)
            {
                this.l_intOp1.Enabled = false;
                this.l_intOp2.Enabled = false;
                // Locking the internal side also removes the internal-to-external test, while the
                // opposite test button stays usable.
                this.b_checkInternal.Enabled = false;
                this.tb_inputTestInternal.ReadOnly = true;
            }
            else
            {
                this.l_extOp1.Enabled = false;
                this.l_extOp2.Enabled = false;
                this.b_checkExternal.Enabled = false;
                this.tb_inputTestExternal.ReadOnly = true;
            }
            this.l_internalName.Enabled = false;
            this.l_externalName.Enabled = false;
        }

        /// <summary>
        /// Colour carries state, not just appearance. SaveObjectsConfiguration,
        /// PrintOperationInLabel and the test buttons treat a label ForeColor of Black as the
        /// active direction and any other colour as inverted.
        /// </summary>
        private void ChangeColorFlowLayout(bool flowInternal, Color destColor)
        {
            // Only the two operation labels carry state. The filter labels keep their colour.
            if (flowInternal)
            {
                this.lineInternal1.BorderColor = destColor;
                this.lineInternal2.BorderColor = destColor;
                this.lineInternal3.BorderColor = destColor;
                this.lineInternal4.BorderColor = destColor;
                this.lineInternal5.BorderColor = destColor;
                this.lineInternal6.BorderColor = destColor;
                this.lineInternal7.BorderColor = destColor;
                this.lineInternal8.BorderColor = destColor;
                this.lineInternal9.BorderColor = destColor;
                this.lineInternal10.BorderColor = destColor;
                this.lineInternal10.BorderColor = destColor;
                this.lineInternal11.BorderColor = destColor;
                this.lineInternal12.BorderColor = destColor;
                this.lineInternal13.BorderColor = destColor;
                // These two ForeColors are what PrintOperationInLabel, SaveObjectsConfiguration
                // and b_checkInternal_Click compare with Black.
                this.l_intOp1.ForeColor = destColor;
                this.l_intOp2.ForeColor = destColor;
            }
            else
            {
                this.lineExternal1.BorderColor = destColor;
                this.lineExternal2.BorderColor = destColor;
                this.lineExternal3.BorderColor = destColor;
                this.lineExternal4.BorderColor = destColor;
                this.lineExternal5.BorderColor = destColor;
                this.lineExternal6.BorderColor = destColor;
                this.lineExternal7.BorderColor = destColor;
                this.lineExternal8.BorderColor = destColor;
                this.lineExternal9.BorderColor = destColor;
                this.lineExternal10.BorderColor = destColor;
                this.lineExternal11.BorderColor = destColor;
                this.lineExternal12.BorderColor = destColor;
                this.lineExternal13.BorderColor = destColor;
                // l_extOp1 is read by b_checkExternal_Click and l_extOp2 by
                // SaveObjectsConfiguration, so they must always match.
                this.l_extOp1.ForeColor = destColor;
                this.l_extOp2.ForeColor = destColor;
            }
        }

        /// <summary>
        /// The "-" placed first in every combo means "none". Every other entry sits one above its
        /// position in mFilters or mOperations, and all index arithmetic in this class relies on
        /// that offset.
        /// </summary>
        private void FillConversionsBoxes()
        {
            // Clear also removes the three placeholder items loaded from resources in
            // InitializeComponent.
            this.cb_internalFilter.Items.Clear();
            this.cb_externalFilter.Items.Clear();
            this.cb_internalFilter.Items.Add("-");
            this.cb_externalFilter.Items.Add("-");
            // Both filter combos get the same entries, so the same index means the same filter on
            // either side.
            foreach (Conversion mFilter in this.mFilters)
            {
                this.cb_internalFilter.Items.Add(mFilter.Description);
                this.cb_externalFilter.Items.Add(mFilter.Description);
            }
            this.cb_Operation1.Items.Clear();
            this.cb_Operation2.Items.Clear();
            this.cb_Operation1.Items.Add("-");
            this.cb_Operation2.Items.Add("-");
            // Both operation combos list every operation, so the same operation can be chosen
            // twice.
            foreach (Conversion mOperation in this.mOperations)
            {
                this.cb_Operation1.Items.Add(mOperation.Description);
                this.cb_Operation2.Items.Add(mOperation.Description);
            }
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            // The objects stay as they were because only SaveObjectsConfiguration writes to them,
            // though _mapIndex may already have changed.
            this.Close();
        }

        /// <summary>
        /// SaveResults tells the caller to read InternalObject, ExternalObject and MAPIndex after
        /// the dialog closes. Cancel leaves it false.
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            // The objects are updated before Close so that a caller reading them afterwards sees
            // the new lists.
            this.SaveObjectsConfiguration();
            this.SaveResults = true;
            this.Close();
        }

        /// <summary>
        /// The operations are inverted when the internal label is not Black, meaning the external
        /// side is active. A locked side (disabled label) saves empty lists.
        /// </summary>
        private void SaveObjectsConfiguration()
        {
            // A locked internal side (disabled l_intOp1) saves an empty filter list for the
            // internal object.
            this._internalObject.FilterIDs = this.SaveFilters(true, this.l_intOp1.Enabled);
            // If the internal side is active (Black), the inverted flag is false. If the external
            // side is active, the label is Gray and the internal operations are stored as
            // inverted.
            this._internalObject.OperationIDs = this.SaveOperations(true, this.l_intOp1.ForeColor != Color.Black, this.l_intOp1.Enabled);
            // The external object's filter list follows the external lock, independently of the
            // internal one.
            this._externalObject.FilterIDs = this.SaveFilters(false, this.l_extOp2.Enabled);
            // When both sides are unlocked they always differ in colour after a Load or link
            // click, so one object holds non-inverted operations and the other inverted ones.
            this._externalObject.OperationIDs = this.SaveOperations(false, this.l_extOp2.ForeColor != Color.Black, this.l_extOp2.Enabled);
        }

        /// <summary>
        /// The external object stores the operations in reverse order, Operation2 then Operation1,
        /// so the chain runs backwards from that side. GetConversionIndex relies on this order.
        /// </summary>
        private List<ConversionId> SaveOperations(bool isInternal, bool isInverted, bool objectEnabled)
        {
            // A locked side returns this empty list.
            List<ConversionId> conversionIdList = new List<ConversionId>();
            if (objectEnabled)
            {
                if (isInternal)
                {
                    // The two internal branches differ only in the inverted flag, and both keep
                    // combo order.
                    if (!isInverted)
                    {
                        // "-" selections are skipped, so the list holds zero, one or two entries.
                        if (this.cb_Operation1.SelectedIndex != 0)
                            conversionIdList.Add(this.SaveOperationID(this.cb_Operation1.SelectedIndex, false));
                        if (this.cb_Operation2.SelectedIndex != 0)
                            conversionIdList.Add(this.SaveOperationID(this.cb_Operation2.SelectedIndex, false));
                    }
                    else
                    {
                        if (this.cb_Operation1.SelectedIndex != 0)
                            conversionIdList.Add(this.SaveOperationID(this.cb_Operation1.SelectedIndex, true));
                        if (this.cb_Operation2.SelectedIndex != 0)
                            conversionIdList.Add(this.SaveOperationID(this.cb_Operation2.SelectedIndex, true));
                    }
                }
                else if (!isInverted)
                {
                    if (this.cb_Operation2.SelectedIndex != 0)
                        conversionIdList.Add(this.SaveOperationID(this.cb_Operation2.SelectedIndex, false));
                    if (this.cb_Operation1.SelectedIndex != 0)
                        conversionIdList.Add(this.SaveOperationID(this.cb_Operation1.SelectedIndex, false));
                }
                else
                {
                    if (this.cb_Operation2.SelectedIndex != 0)
                        conversionIdList.Add(this.SaveOperationID(this.cb_Operation2.SelectedIndex, true));
                    if (this.cb_Operation1.SelectedIndex != 0)
                        conversionIdList.Add(this.SaveOperationID(this.cb_Operation1.SelectedIndex, true));
                }
            }
            return conversionIdList;
        }

        /// <summary>
        /// Each object stores its own filter as non-inverted and the opposite side's filter as
        /// inverted, so both filters are recorded on both objects.
        /// </summary>
        private List<ConversionId> SaveFilters(bool isInternal, bool objectEnabled)
        {
            // For example, an internal filter at item 2 and an external "-" give internal
            // [{1,false}] and external [{1,true}].
            List<ConversionId> conversionIdList = new List<ConversionId>();
            if (objectEnabled)
            {
                if (isInternal)
                {
                    if (this.cb_internalFilter.SelectedIndex != 0)
                        conversionIdList.Add(this.SaveFilterID(this.cb_internalFilter.SelectedIndex, false));
                    if (this.cb_externalFilter.SelectedIndex != 0)
                        conversionIdList.Add(this.SaveFilterID(this.cb_externalFilter.SelectedIndex, true));
                }
                else
                {
                    // On the external object, its own filter comes first as non-inverted and the
                    // internal filter follows as inverted.
                    if (this.cb_externalFilter.SelectedIndex != 0)
                        conversionIdList.Add(this.SaveFilterID(this.cb_externalFilter.SelectedIndex, false));
                    if (this.cb_internalFilter.SelectedIndex != 0)
                        conversionIdList.Add(this.SaveFilterID(this.cb_internalFilter.SelectedIndex, true));
                }
            }
            return conversionIdList;
        }

        /// <summary>
        /// Converts a combo index into a list index. For example, selection 3 becomes
        /// ConversionIndex 2. Index 0 ("-") yields a default ConversionId, but the callers already
        /// skip 0.
        /// </summary>
        private ConversionId SaveFilterID(int selectedIndex, bool isInverted)
        {
            // A fresh ConversionId is returned, so the result never shares state with earlier
            // selections.
            ConversionId conversionId = new ConversionId();
            if (selectedIndex != 0)
            {
                // The list index is stored as a short.
                conversionId.ConversionIndex = (short)(selectedIndex - 1);
                conversionId.IsInverted = isInverted;
            }
            return conversionId;
        }

        /// <summary>
        /// Uses the same index conversion as SaveFilterID, but for operation IDs.
        /// </summary>
        private ConversionId SaveOperationID(int selectedIndex, bool inverted)
        {
            ConversionId conversionId = new ConversionId();
            if (selectedIndex != 0)
            {
                // For example, combo selection 1 becomes ConversionIndex 0.
                conversionId.ConversionIndex = (short)(selectedIndex - 1);
                conversionId.IsInverted = inverted;
            }
            return conversionId;
        }

        private void cb_internalFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs whenever the internal filter combo changes, including the programmatic
            // selection in SelectValues.
            this.PrintFilterInLabel(this.cb_internalFilter.SelectedIndex, this.l_filterInternal);
        }

        /// <summary>
        /// The filter kind comes from Param1 and the comparison from Param2. For example, Param1=1,
        /// Param2=4, Param3=10 and Param4=20 prints "10≤ x ≤20 (NLF)".
        /// </summary>
        private void PrintFilterInLabel(int selectedIndex, Label label)
        {
            // Item 0 is "-", meaning no filter, so the label simply mirrors it.
            if (selectedIndex == 0)
            {
                label.Text = "-";
            }
            else
            {
                // The combo offset is undone before indexing mFilters.
                Conversion mFilter = this.mFilters[selectedIndex - 1];
                // The label shows the formula first and the filter kind in parentheses after it.
                label.Text = this.GetFilterFormula(mFilter) + " (" + this.GetFilterType(mFilter) + ")";
            }
        }

        private string GetFilterType(Conversion filter)
        {
            // The (int) cast drops any fraction, so 1.7 counts as 1.
            switch ((int)filter.Param1)
            {
                case 0:
                    return "CMP";
                case 1:
                    return "NLF";
                case 2:
                    return "LF";
                default:
                    // An unknown Param1 code prints "-" rather than failing.
                    return "-";
            }
        }

        private string GetFilterFormula(Conversion filter)
        {
            // Param2 selects the comparison, and Param3 and Param4 supply the bounds. Numbers use
            // the current culture's ToString, so the decimal separator can vary.
            switch ((int)filter.Param2)
            {
                case 0:
                    // For example, Param2=0 and Param3=5 print "= 5".
                    return "= " + filter.Param3.ToString();
                case 1:
                    return "!= " + filter.Param3.ToString();
                case 2:
                    return "< " + filter.Param4.ToString();
                case 3:
                    return "> " + filter.Param3.ToString();
                case 4:
                    return filter.Param3.ToString() + "≤ x ≤" + filter.Param4.ToString();
                case 5:
                    // For example, Param3=10 and Param4=20 print "x < 10 or x > 20".
                    return "x < " + filter.Param3.ToString() + " or x > " + filter.Param4.ToString();
                default:
                    // An unknown Param2 code prints "-".
                    return "-";
            }
        }

        private void cb_externalFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // External filter changes print into the external filter label only.
            this.PrintFilterInLabel(this.cb_externalFilter.SelectedIndex, this.l_filterExternal);
        }

        private void cb_intOperation1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The single cb_Operation1 combo drives both the internal and the external Operation1
            // labels.
            this.PrintOperationInLabel(this.cb_Operation1.SelectedIndex, this.l_intOp1, this.l_extOp1);
        }

        /// <summary>
        /// The formula is written forwards on the active side's label. The inverse is written on
        /// the other label only if that label is enabled. The active side is internal when
        /// labelInternal is Black.
        /// </summary>
        private void PrintOperationInLabel(int selectedIndex, Label labelInternal, Label labelExternal)
        {
            // "-" clears both labels, whatever the direction.
            if (selectedIndex == 0)
            {
                labelInternal.Text = "-";
                labelExternal.Text = "-";
            }
            else
            {
                // The combo offset is undone before indexing mOperations.
                Conversion mOperation = this.mOperations[selectedIndex - 1];
                // Only the internal label's colour decides the direction, so the external label's
                // colour is never consulted here.
                if (labelInternal.ForeColor == Color.Black)
                {
                    labelInternal.Text = this.GetOperationFormula(mOperation, false);
                    // A disabled opposite label keeps its earlier text. For example, in READ mode
                    // the internal label is Gray and locked, so only the external label is
                    // rewritten.
                    if (!labelExternal.Enabled)
                        return;
                    labelExternal.Text = this.GetOperationFormula(mOperation, true);
                }
                else
                {
                    labelExternal.Text = this.GetOperationFormula(mOperation, false);
                    if (!labelInternal.Enabled)
                        return;
                    labelInternal.Text = this.GetOperationFormula(mOperation, true);
                }
            }
        }

        /// <summary>
        /// A SCALE operation maps the range Param1..Param2 onto Param3..Param4, and the inverse
        /// swaps the two ranges. For example, 0, 100, 4 and 20 prints "0...100 -&gt; 4...20"
        /// forwards and "4...20 -&gt; 0...100" inverted.
        /// </summary>
        private string GetOperationFormula(Conversion operation, bool inverted = false)
        {
            // The inverted form is produced only for SCALE, ARITH and LOGICAL. Any other type
            // prints "-".
            switch (operation.Type)
            {
                case ConversionType.SCALE:
                    if (!inverted)
                        return operation.Param1.ToString() + "..." + operation.Param2.ToString() + " -> " + operation.Param3.ToString() + "..." + operation.Param4.ToString();
                    return operation.Param3.ToString() + "..." + operation.Param4.ToString() + " -> " + operation.Param1.ToString() + "..." + operation.Param2.ToString();
                case ConversionType.ARITH:
                    // ARITH skips zero terms and builds a separate inverse string.
                    return this.GetSimplifiedArithmetic(operation, inverted);
                case ConversionType.LOGICAL:
                    // LOGICAL masks are printed in binary.
                    return this.GetLogicalFormula(operation, inverted);
                default:
                    return "-";
            }
        }

        /// <summary>
        /// The forward form is y = x * Param2 * 10^Param1 + Param3, and the inverse is y = (x -
        /// Param3) / (Param2 * 10^Param1). For example, Param1=1, Param2=2 and Param3=5 gives "y =
        /// x * 2 * 10 ^ 1 + 5" and "y = x - 5 / ( 2 * 10 ^ 1 )". Terms equal to 0, or a factor of 1
        /// in the inverse, are left out.
        /// </summary>
        private string GetSimplifiedArithmetic(Conversion operation, bool inverted)
        {
            // Zero parameters are left out of both forms to keep the formula short.
            string formula;
            if (!inverted)
            {
                // When the multiplier is zero, the result is the constant offset whatever x is.
                if ((double)operation.Param2 == 0.0)
                    return "y = " + operation.Param3.ToString();
                formula = "y = x";
                if ((double)operation.Param2 != 0.0)
                    formula += " * " + operation.Param2.ToString();
                // Without an exponent the factor stands alone. For example, Param1=0, Param2=3 and
                // Param3=0 give "y = x * 3".
                if ((double)operation.Param1 != 0.0)
                    formula = formula + " * 10 ^ " + operation.Param1.ToString();
                if ((double)operation.Param3 != 0.0)
                    formula = formula + " + " + operation.Param3.ToString();
            }
            else
            {
                string numerator = "y = x";
                string denominator = "";
                // With a zero multiplier there is no inverse to show, so "y = 0" is printed.
                if ((double)operation.Param2 == 0.0)
                    return "y = 0";
                // The offset is written as a subtraction, so Param3=5 adds " - 5".
                if ((double)operation.Param3 != 0.0)
                    numerator += " - " + operation.Param3.ToString();
                // A multiplier of 1 with no exponent leaves the denominator empty, so Param1=0,
                // Param2=1 and Param3=0 print just "y = x".
                if ((double)operation.Param2 != 1.0)
                {
                    denominator += "( " + operation.Param2.ToString();
                    if ((double)operation.Param1 != 0.0)
                        denominator = denominator + " * 10 ^ " + operation.Param1.ToString() + " )";
                    else
                        denominator += " )";
                }
                else if ((double)operation.Param2 == 1.0 && (double)operation.Param1 != 0.0)
                    denominator = denominator + "( 10 ^ " + operation.Param1.ToString() + " )";
                // An empty denominator means no division is printed at all.
                formula = !(denominator != "") ? numerator : numerator + " / " + denominator;
            }
            return formula;
        }

        /// <summary>
        /// The masks are shown in binary, and masks equal to 0 are left out. The inverted view
        /// shows the bitwise complement, so an OR mask of 5 (101) prints as 32 bits ending in 1010.
        /// </summary>
        private string GetLogicalFormula(Conversion operation, bool inverted)
        {
            // Convert.ToInt32 rounds a fractional parameter rather than truncating it, and it
            // throws OverflowException for values outside the int range, which the caller does not
            // catch.
            int num1 = Convert.ToInt32(operation.Param1);
            int num2 = Convert.ToInt32(operation.Param2);
            int num3 = Convert.ToInt32(operation.Param3);
            string str = "";
            if (!inverted)
            {
                // Each line ends with a line break, so a non-empty result carries a trailing
                // newline.
                if ((double)operation.Param1 != 0.0)
                    str = str + "OR: " + Convert.ToString(num1, 2) + Environment.NewLine;
                if ((double)operation.Param2 != 0.0)
                    str = str + "AND: " + Convert.ToString(num2, 2) + Environment.NewLine;
                if ((double)operation.Param3 != 0.0)
                    str = str + "XOR: " + Convert.ToString(num3, 2) + Environment.NewLine;
            }
            else
            {
                // The complement of a positive mask is negative, so Convert.ToString prints all 32
                // bits in two's complement.
                if ((double)operation.Param1 != 0.0)
                    str = str + "OR:   " + Convert.ToString(~num1, 2) + Environment.NewLine;
                if ((double)operation.Param2 != 0.0)
                    str = str + "AND: " + Convert.ToString(~num2, 2) + Environment.NewLine;
                if ((double)operation.Param3 != 0.0)
                    str = str + "XOR:  " + Convert.ToString(~num3, 2) + Environment.NewLine;
            }
            // If all three masks are zero, the result is an empty string, which leaves the label
            // blank.
            return str;
        }

        private void cb_intOperation2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // cb_Operation2 drives both Operation2 labels in the same way as Operation1.
            this.PrintOperationInLabel(this.cb_Operation2.SelectedIndex, this.l_intOp2, this.l_extOp2);
        }

        /// <summary>
        /// Clicking a protocol name makes that side active by setting its labels to Black. The
        /// operation labels are then redrawn so both formulas follow the new direction.
        /// </summary>
        private void l_internalName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Colours are set before reprinting, because PrintOperationInLabel reads them to
            // choose which label gets the forward formula.
            this.ChangeColorFlowLayout(true, Color.Black);
            this.ChangeColorFlowLayout(false, Color.Gray);
            // The handlers ignore sender and e, so they are called directly to redraw. Filter
            // labels are left alone because their text does not depend on direction.
            this.cb_intOperation1_SelectedIndexChanged("", new EventArgs());
            this.cb_intOperation2_SelectedIndexChanged("", new EventArgs());
        }

        private void l_externalName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The mirror of the internal link. DisableFlowLayout turns off both links in READ and
            // WRITE modes, so this runs only when they are still enabled.
            this.ChangeColorFlowLayout(true, Color.Gray);
            this.ChangeColorFlowLayout(false, Color.Black);
            this.cb_intOperation1_SelectedIndexChanged("", new EventArgs());
            this.cb_intOperation2_SelectedIndexChanged("", new EventArgs());
        }

        /// <summary>
        /// Runs a test value from internal to external in this order: map, internal filter,
        /// Operation1, Operation2, external filter. b_checkExternal_Click runs the same steps
        /// backwards. The ok flag stops later steps once any step fails.
        /// </summary>
        private void b_checkInternal_Click(object sender, EventArgs e)
        {
            // The out-of-range text is written back into the box as a result and cannot be parsed.
            if (this.tb_inputTestInternal.Text == QuameTix.Forms.Conversions.Resources.text_outOfRange)
                return;
            // An empty box is treated as 0, and the 0 is written back into the box.
            if (this.tb_inputTestInternal.Text == "")
                this.tb_inputTestInternal.Text = "0";
            // The Validating handler stores the value with ',' as the separator. The ',' is turned
            // back into '.' here so the parse works under the invariant culture.
            decimal num = decimal.Parse(this.tb_inputTestInternal.Text.Replace(",", "."), CultureInfo.InvariantCulture);
            // The test result is shown only if every applied step leaves ok true.
            bool ok = true;
            try
            {
                // flag is true when the internal operation label is not Black, that is, when the
                // external side is active. It is passed to both ApplyOperation calls.
                bool flag = this.l_intOp1.ForeColor != Color.Black;
                if (this._intProtocol == Internal_Protocol.BACNET && this._allowRemapping)
                {
                    // With a selected row, a copy of that row is built and the value is mapped
                    // through it. The mapping can set ok to false.
                    if (this._mapIndex != -1)
                    {
                        BACnetMAPState currentRemapping = new BACnetMAPState(this._mapTable[this._mapIndex]);
                        num = JalvirixMath.ApplyMAP(num, currentRemapping, ref ok);
                    }
                    else
                        num -= 1M;
                }
                if (this.cb_internalFilter.SelectedIndex > 0)
                {
                    Conversion mFilter = this.mFilters[this.cb_internalFilter.SelectedIndex - 1];
                    num = JalvirixMath.ApplyFilter(num, mFilter.Param1, mFilter.Param2, mFilter.Param3, mFilter.Param4, ref ok);
                }
                // The non-short-circuit & evaluates both sides, but neither has side effects, so
                // the result matches &&.
                if (this.cb_Operation1.SelectedIndex > 0 & ok)
                {
                    Conversion mOperation = this.mOperations[this.cb_Operation1.SelectedIndex - 1];
                    num = JalvirixMath.ApplyOperation(num, mOperation, ref ok, flag);
                }
                if (this.cb_Operation2.SelectedIndex > 0 & ok)
                {
                    Conversion mOperation = this.mOperations[this.cb_Operation2.SelectedIndex - 1];
                    num = JalvirixMath.ApplyOperation(num, mOperation, ref ok, flag);
                }
                // The external filter runs last on this path, matching its position at the
                // external end of the flow.
                if (this.cb_externalFilter.SelectedIndex > 0 & ok)
                {
                    Conversion mFilter = this.mFilters[this.cb_externalFilter.SelectedIndex - 1];
                    num = JalvirixMath.ApplyFilter(num, mFilter.Param1, mFilter.Param2, mFilter.Param3, mFilter.Param4, ref ok);
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a bad map index, is logged and reported as out of range
                // instead of escaping the click handler.
                SessionLog.WriteError(ex);
                ok = false;
            }
            if (ok)
                this.tb_inputTestExternal.Text = num.ToString("0.00", CultureInfo.InvariantCulture);
            else
                this.tb_inputTestExternal.Text = QuameTix.Forms.Conversions.Resources.text_outOfRange;
        }

        /// <summary>
        /// Runs a test value from external to internal. The steps are the reverse of
        /// b_checkInternal_Click: external filter, Operation2, Operation1, internal filter, then
        /// the inverse map.
        /// </summary>
        private void b_checkExternal_Click(object sender, EventArgs e)
        {
            // The out-of-range text is skipped here for the same reason as in
            // b_checkInternal_Click.
            if (this.tb_inputTestExternal.Text == QuameTix.Forms.Conversions.Resources.text_outOfRange)
                return;
            if (this.tb_inputTestExternal.Text == "")
                this.tb_inputTestExternal.Text = "0";
            // Parsing mirrors b_checkInternal_Click: the ',' stored by validation goes back to '.'
            // before the invariant-culture parse.
            decimal num = decimal.Parse(this.tb_inputTestExternal.Text.Replace(",", "."), CultureInfo.InvariantCulture);
            // The combo indexes are read before the steps are applied.
            int externalFilterIndex = this.cb_externalFilter.SelectedIndex;
            int operation2Index = this.cb_Operation2.SelectedIndex;
            int operation1Index = this.cb_Operation1.SelectedIndex;
            int internalFilterIndex = this.cb_internalFilter.SelectedIndex;
            bool ok = true;
            try
            {
                // The direction comes from the external operation label. It is Gray when the
                // internal side is active and Black when the external side is.
                bool flag = this.l_extOp1.ForeColor != Color.Black;
                // The external filter runs first because the value enters at the external end.
                if (externalFilterIndex > 0)
                {
                    Conversion mFilter = this.mFilters[externalFilterIndex - 1];
                    num = JalvirixMath.ApplyFilter(num, mFilter.Param1, mFilter.Param2, mFilter.Param3, mFilter.Param4, ref ok);
                }
                if (operation2Index > 0 & ok)
                {
                    Conversion mOperation = this.mOperations[operation2Index - 1];
                    num = JalvirixMath.ApplyOperation(num, mOperation, ref ok, flag);
                }
                if (operation1Index > 0 & ok)
                {
                    Conversion mOperation = this.mOperations[operation1Index - 1];
                    num = JalvirixMath.ApplyOperation(num, mOperation, ref ok, flag);
                }
                if (internalFilterIndex > 0 & ok)
                {
                    Conversion mFilter = this.mFilters[internalFilterIndex - 1];
                    num = JalvirixMath.ApplyFilter(num, mFilter.Param1, mFilter.Param2, mFilter.Param3, mFilter.Param4, ref ok);
                }
                // The map step comes last here because it is the first step of the other
                // direction.
                if (this._intProtocol == Internal_Protocol.BACNET && this._allowRemapping)
                {
                    if (this._mapIndex != -1)
                    {
                        BACnetMAPState currentRemapping = new BACnetMAPState(this._mapTable[this._mapIndex]);
                        num = JalvirixMath.ApplyMAPInverted(num, currentRemapping, ref ok);
                    }
                    else
                        num += 1M;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                ok = false;
            }
            // The result goes into the internal box using the same format and out-of-range
            // handling as the other direction.
            if (ok)
                this.tb_inputTestInternal.Text = num.ToString("0.00", CultureInfo.InvariantCulture);
            else
                this.tb_inputTestInternal.Text = QuameTix.Forms.Conversions.Resources.text_outOfRange;
        }

        /// <summary>
        /// Shared by both test boxes. '.' is replaced with ',' and the text is checked with
        /// float.TryParse under the current culture. An invalid entry cancels the focus change,
        /// while an empty box becomes "0" and the out-of-range text is passed through.
        /// </summary>
        private void tb_inputTestInternal_Validating_1(object sender, CancelEventArgs e)
        {
            // Both test boxes are wired to this handler in InitializeComponent, so the sender can
            // be either one.
            JalvirixTextBox jalvirixTextBox = (JalvirixTextBox)sender;
            // For example, "1.5" becomes "1,5" before the check.
            string s = jalvirixTextBox.Text.Replace(".", ",");
            // The "0" for an empty box is written back only if it passes the parse below.
            if (s == "")
                s = "0";
            if (s == QuameTix.Forms.Conversions.Resources.text_outOfRange)
                return;
            // The check uses the current culture, so whether the ',' form is accepted depends on
            // that culture's number format.
            if (float.TryParse(s, out float _))
            {
                // The box keeps the ',' form, which the test buttons convert back before parsing.
                jalvirixTextBox.Text = s;
            }
            else
            {
                MetroMessageBox.Show(this, QuameTix.Properties.Resources.message_numericValue, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Cancelling the Validating event keeps focus in the box until the text is
                // numeric.
                e.Cancel = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit Dispose and only if the container
            // exists. The base call then disposes the form and its child controls.
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control, applies the layout and text from the form's resource file, and
        /// wires all event handlers, including one shared Validating handler for both test boxes.
        /// Each combo receives three placeholder items that FillConversionsBoxes later clears. All
        /// four operation labels start Black, so both sides look active until
        /// ApplyOperationsRestrictions greys one. Layout is suspended while the controls are added
        /// and resumed at the end. Both constructors call this before anything reads or writes a
        /// control.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmSelectConversion));
            this.p_conversion = new Panel();
            this.p_externalConversion = new Panel();
            this.p_internalConversion = new Panel();
            this.b_checkExternal = new JalvirixButton();
            this.b_checkInternal = new JalvirixButton();
            this.p_conversionFlow = new Panel();
            this.l_internalName = new LinkLabel();
            this.l_externalName = new LinkLabel();
            this.panel4 = new Panel();
            this.cb_Operation2 = new ComboBoxEx();
            this.l_intOp2 = new JalvirixLabel();
            this.l_extOp2 = new JalvirixLabel();
            this.panel2 = new Panel();
            this.l_intOp1 = new JalvirixLabel();
            this.l_extOp1 = new JalvirixLabel();
            this.cb_Operation1 = new ComboBoxEx();
            this.l_filterExternal = new JalvirixLabel();
            this.cb_externalFilter = new ComboBoxEx();
            this.l_filterInternal = new JalvirixLabel();
            this.cb_internalFilter = new ComboBoxEx();
            this.shapeContainer2 = new ShapeContainer();
            this.lineInternal12 = new LineShape();
            this.lineInternal13 = new LineShape();
            this.lineExternal12 = new LineShape();
            this.lineExternal13 = new LineShape();
            this.lineExternal11 = new LineShape();
            this.lineInternal10 = new LineShape();
            this.lineExternal10 = new LineShape();
            this.lineInternal11 = new LineShape();
            this.lineExternal5 = new LineShape();
            this.lineExternal4 = new LineShape();
            this.lineExternal3 = new LineShape();
            this.lineExternal6 = new LineShape();
            this.lineExternal7 = new LineShape();
            this.lineInternal7 = new LineShape();
            this.lineInternal6 = new LineShape();
            this.lineInternal4 = new LineShape();
            this.lineInternal3 = new LineShape();
            this.lineInternal5 = new LineShape();
            this.lineInternal8 = new LineShape();
            this.lineInternal9 = new LineShape();
            this.lineExternal8 = new LineShape();
            this.lineExternal9 = new LineShape();
            this.lineExternal2 = new LineShape();
            this.lineExternal1 = new LineShape();
            this.lineInternal1 = new LineShape();
            this.lineInternal2 = new LineShape();
            this.b_save = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            this.l_externalType = new JalvirixLabel();
            this.l_internalType = new JalvirixLabel();
            this.l_externalValue = new JalvirixLabel();
            this.tb_inputTestExternal = new JalvirixTextBox();
            this.tb_inputTestInternal = new JalvirixTextBox();
            this.l_internalValue = new JalvirixLabel();
            this.panel1 = new Panel();
            this.label4 = new JalvirixLabel();
            this.panel3 = new Panel();
            this.label20 = new JalvirixLabel();
            this.l_externalDescriptor = new JalvirixLabel();
            this.l_internalDescriptor = new JalvirixLabel();
            this.p_conversion.SuspendLayout();
            this.p_conversionFlow.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_conversion
            // 
            resources.ApplyResources(this.p_conversion, "p_conversion");
            this.p_conversion.Controls.Add(this.p_externalConversion);
            this.p_conversion.Controls.Add(this.p_internalConversion);
            this.p_conversion.Controls.Add(this.b_checkExternal);
            this.p_conversion.Controls.Add(this.b_checkInternal);
            this.p_conversion.Controls.Add(this.p_conversionFlow);
            this.p_conversion.Controls.Add(this.b_save);
            this.p_conversion.Controls.Add(this.b_cancel);
            this.p_conversion.Controls.Add(this.l_externalType);
            this.p_conversion.Controls.Add(this.l_internalType);
            this.p_conversion.Controls.Add(this.l_externalValue);
            this.p_conversion.Controls.Add(this.tb_inputTestExternal);
            this.p_conversion.Controls.Add(this.tb_inputTestInternal);
            this.p_conversion.Controls.Add(this.l_internalValue);
            this.p_conversion.Controls.Add(this.panel1);
            this.p_conversion.Controls.Add(this.label4);
            this.p_conversion.Controls.Add(this.panel3);
            this.p_conversion.Controls.Add(this.label20);
            this.p_conversion.Controls.Add(this.l_externalDescriptor);
            this.p_conversion.Controls.Add(this.l_internalDescriptor);
            this.p_conversion.Name = "p_conversion";
            // 
            // p_externalConversion
            // 
            resources.ApplyResources(this.p_externalConversion, "p_externalConversion");
            this.p_externalConversion.Name = "p_externalConversion";
            // 
            // p_internalConversion
            // 
            resources.ApplyResources(this.p_internalConversion, "p_internalConversion");
            this.p_internalConversion.Name = "p_internalConversion";
            // 
            // b_checkExternal
            // 
            resources.ApplyResources(this.b_checkExternal, "b_checkExternal");
            this.b_checkExternal.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_checkExternal.Name = "b_checkExternal";
            this.b_checkExternal.Click += new EventHandler(this.b_checkExternal_Click);
            // 
            // b_checkInternal
            // 
            resources.ApplyResources(this.b_checkInternal, "b_checkInternal");
            this.b_checkInternal.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_checkInternal.Name = "b_checkInternal";
            this.b_checkInternal.Click += new EventHandler(this.b_checkInternal_Click);
            // 
            // p_conversionFlow
            // 
            resources.ApplyResources(this.p_conversionFlow, "p_conversionFlow");
            this.p_conversionFlow.Controls.Add(this.l_internalName);
            this.p_conversionFlow.Controls.Add(this.l_externalName);
            this.p_conversionFlow.Controls.Add(this.panel4);
            this.p_conversionFlow.Controls.Add(this.panel2);
            this.p_conversionFlow.Controls.Add(this.l_filterExternal);
            this.p_conversionFlow.Controls.Add(this.cb_externalFilter);
            this.p_conversionFlow.Controls.Add(this.l_filterInternal);
            this.p_conversionFlow.Controls.Add(this.cb_internalFilter);
            this.p_conversionFlow.Controls.Add(this.shapeContainer2);
            this.p_conversionFlow.Name = "p_conversionFlow";
            // 
            // l_internalName
            // 
            resources.ApplyResources(this.l_internalName, "l_internalName");
            this.l_internalName.LinkColor = Color.Black;
            this.l_internalName.Name = "l_internalName";
            this.l_internalName.TabStop = true;
            this.l_internalName.LinkClicked += new LinkLabelLinkClickedEventHandler(this.l_internalName_LinkClicked);
            // 
            // l_externalName
            // 
            resources.ApplyResources(this.l_externalName, "l_externalName");
            this.l_externalName.LinkColor = Color.Black;
            this.l_externalName.Name = "l_externalName";
            this.l_externalName.TabStop = true;
            this.l_externalName.LinkClicked += new LinkLabelLinkClickedEventHandler(this.l_externalName_LinkClicked);
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackColor = Color.FromArgb(240, 240, 240);
            this.panel4.Controls.Add(this.cb_Operation2);
            this.panel4.Controls.Add(this.l_intOp2);
            this.panel4.Controls.Add(this.l_extOp2);
            this.panel4.Name = "panel4";
            // 
            // cb_Operation2
            // 
            resources.ApplyResources(this.cb_Operation2, "cb_Operation2");
            this.cb_Operation2.BackColor = Color.White;
            this.cb_Operation2.DrawMode = DrawMode.OwnerDrawFixed;
            this.cb_Operation2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_Operation2.DropDownWidth = 121;
            this.cb_Operation2.FormattingEnabled = true;
            this.cb_Operation2.GreyedBackColor = false;
            this.cb_Operation2.Items.AddRange(new object[] {
                resources.GetString("cb_Operation2.Items"),
                resources.GetString("cb_Operation2.Items1"),
                resources.GetString("cb_Operation2.Items2")});
            this.cb_Operation2.Name = "cb_Operation2";
            this.cb_Operation2.SelectedIndexChanged += new EventHandler(this.cb_intOperation2_SelectedIndexChanged);
            // 
            // l_intOp2
            // 
            resources.ApplyResources(this.l_intOp2, "l_intOp2");
            this.l_intOp2.ForeColor = Color.Black;
            this.l_intOp2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_intOp2.Name = "l_intOp2";
            // 
            // l_extOp2
            // 
            resources.ApplyResources(this.l_extOp2, "l_extOp2");
            this.l_extOp2.ForeColor = Color.Black;
            this.l_extOp2.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_extOp2.Name = "l_extOp2";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = Color.FromArgb(240, 240, 240);
            this.panel2.Controls.Add(this.l_intOp1);
            this.panel2.Controls.Add(this.l_extOp1);
            this.panel2.Controls.Add(this.cb_Operation1);
            this.panel2.Name = "panel2";
            // 
            // l_intOp1
            // 
            resources.ApplyResources(this.l_intOp1, "l_intOp1");
            this.l_intOp1.ForeColor = Color.Black;
            this.l_intOp1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_intOp1.Name = "l_intOp1";
            // 
            // l_extOp1
            // 
            resources.ApplyResources(this.l_extOp1, "l_extOp1");
            this.l_extOp1.ForeColor = Color.Black;
            this.l_extOp1.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_extOp1.Name = "l_extOp1";
            // 
            // cb_Operation1
            // 
            resources.ApplyResources(this.cb_Operation1, "cb_Operation1");
            this.cb_Operation1.BackColor = Color.White;
            this.cb_Operation1.DrawMode = DrawMode.OwnerDrawFixed;
            this.cb_Operation1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_Operation1.DropDownWidth = 121;
            this.cb_Operation1.FormattingEnabled = true;
            this.cb_Operation1.GreyedBackColor = false;
            this.cb_Operation1.Items.AddRange(new object[] {
                resources.GetString("cb_Operation1.Items"),
                resources.GetString("cb_Operation1.Items1"),
                resources.GetString("cb_Operation1.Items2")});
            this.cb_Operation1.Name = "cb_Operation1";
            this.cb_Operation1.SelectedIndexChanged += new EventHandler(this.cb_intOperation1_SelectedIndexChanged);
            // 
            // l_filterExternal
            // 
            resources.ApplyResources(this.l_filterExternal, "l_filterExternal");
            this.l_filterExternal.ForeColor = Color.Black;
            this.l_filterExternal.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_filterExternal.Name = "l_filterExternal";
            // 
            // cb_externalFilter
            // 
            resources.ApplyResources(this.cb_externalFilter, "cb_externalFilter");
            this.cb_externalFilter.BackColor = Color.White;
            this.cb_externalFilter.DrawMode = DrawMode.OwnerDrawFixed;
            this.cb_externalFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_externalFilter.DropDownWidth = 121;
            this.cb_externalFilter.FormattingEnabled = true;
            this.cb_externalFilter.GreyedBackColor = false;
            this.cb_externalFilter.Items.AddRange(new object[] {
                resources.GetString("cb_externalFilter.Items"),
                resources.GetString("cb_externalFilter.Items1"),
                resources.GetString("cb_externalFilter.Items2")});
            this.cb_externalFilter.Name = "cb_externalFilter";
            this.cb_externalFilter.SelectedIndexChanged += new EventHandler(this.cb_externalFilter_SelectedIndexChanged);
            // 
            // l_filterInternal
            // 
            resources.ApplyResources(this.l_filterInternal, "l_filterInternal");
            this.l_filterInternal.ForeColor = Color.Black;
            this.l_filterInternal.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_filterInternal.Name = "l_filterInternal";
            // 
            // cb_internalFilter
            // 
            resources.ApplyResources(this.cb_internalFilter, "cb_internalFilter");
            this.cb_internalFilter.BackColor = Color.White;
            this.cb_internalFilter.DrawMode = DrawMode.OwnerDrawFixed;
            this.cb_internalFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_internalFilter.DropDownWidth = 121;
            this.cb_internalFilter.FormattingEnabled = true;
            this.cb_internalFilter.GreyedBackColor = false;
            this.cb_internalFilter.Items.AddRange(new object[] {
                resources.GetString("cb_internalFilter.Items"),
                resources.GetString("cb_internalFilter.Items1"),
                resources.GetString("cb_internalFilter.Items2")});
            this.cb_internalFilter.Name = "cb_internalFilter";
            this.cb_internalFilter.SelectedIndexChanged += new EventHandler(this.cb_internalFilter_SelectedIndexChanged);
            // 
            // shapeContainer2
            // 
            resources.ApplyResources(this.shapeContainer2, "shapeContainer2");
            this.shapeContainer2.Name = "shapeContainer2";
            this.shapeContainer2.Shapes.AddRange(new Shape[] {
                this.lineInternal12,
                this.lineInternal13,
                this.lineExternal12,
                this.lineExternal13,
                this.lineExternal11,
                this.lineInternal10,
                this.lineExternal10,
                this.lineInternal11,
                this.lineExternal5,
                this.lineExternal4,
                this.lineExternal3,
                this.lineExternal6,
                this.lineExternal7,
                this.lineInternal7,
                this.lineInternal6,
                this.lineInternal4,
                this.lineInternal3,
                this.lineInternal5,
                this.lineInternal8,
                this.lineInternal9,
                this.lineExternal8,
                this.lineExternal9,
                this.lineExternal2,
                this.lineExternal1,
                this.lineInternal1,
                this.lineInternal2});
            this.shapeContainer2.TabStop = false;
            // 
            // lineInternal12
            // 
            resources.ApplyResources(this.lineInternal12, "lineInternal12");
            this.lineInternal12.Name = "lineInternal12";
            // 
            // lineInternal13
            // 
            resources.ApplyResources(this.lineInternal13, "lineInternal13");
            this.lineInternal13.Name = "lineInternal13";
            // 
            // lineExternal12
            // 
            resources.ApplyResources(this.lineExternal12, "lineExternal12");
            this.lineExternal12.Name = "lineExternal12";
            // 
            // lineExternal13
            // 
            resources.ApplyResources(this.lineExternal13, "lineExternal13");
            this.lineExternal13.Name = "lineExternal13";
            // 
            // lineExternal11
            // 
            resources.ApplyResources(this.lineExternal11, "lineExternal11");
            this.lineExternal11.Name = "lineExternal11";
            // 
            // lineInternal10
            // 
            resources.ApplyResources(this.lineInternal10, "lineInternal10");
            this.lineInternal10.Name = "lineInternal10";
            // 
            // lineExternal10
            // 
            resources.ApplyResources(this.lineExternal10, "lineExternal10");
            this.lineExternal10.Name = "lineExternal10";
            // 
            // lineInternal11
            // 
            resources.ApplyResources(this.lineInternal11, "lineInternal11");
            this.lineInternal11.Name = "lineInternal11";
            // 
            // lineExternal5
            // 
            resources.ApplyResources(this.lineExternal5, "lineExternal5");
            this.lineExternal5.Name = "lineExternal5";
            // 
            // lineExternal4
            // 
            resources.ApplyResources(this.lineExternal4, "lineExternal4");
            this.lineExternal4.Name = "lineExternal4";
            // 
            // lineExternal3
            // 
            resources.ApplyResources(this.lineExternal3, "lineExternal3");
            this.lineExternal3.Name = "lineExternal3";
            // 
            // lineExternal6
            // 
            resources.ApplyResources(this.lineExternal6, "lineExternal6");
            this.lineExternal6.Name = "lineExternal6";
            // 
            // lineExternal7
            // 
            resources.ApplyResources(this.lineExternal7, "lineExternal7");
            this.lineExternal7.Name = "lineExternal7";
            // 
            // lineInternal7
            // 
            resources.ApplyResources(this.lineInternal7, "lineInternal7");
            this.lineInternal7.Name = "lineInternal7";
            // 
            // lineInternal6
            // 
            resources.ApplyResources(this.lineInternal6, "lineInternal6");
            this.lineInternal6.Name = "lineInternal6";
            // 
            // lineInternal4
            // 
            resources.ApplyResources(this.lineInternal4, "lineInternal4");
            this.lineInternal4.Name = "lineInternal4";
            // 
            // lineInternal3
            // 
            resources.ApplyResources(this.lineInternal3, "lineInternal3");
            this.lineInternal3.Name = "lineInternal3";
            // 
            // lineInternal5
            // 
            resources.ApplyResources(this.lineInternal5, "lineInternal5");
            this.lineInternal5.Name = "lineInternal5";
            // 
            // lineInternal8
            // 
            resources.ApplyResources(this.lineInternal8, "lineInternal8");
            this.lineInternal8.Name = "lineInternal8";
            // 
            // lineInternal9
            // 
            resources.ApplyResources(this.lineInternal9, "lineInternal9");
            this.lineInternal9.Name = "lineInternal9";
            // 
            // lineExternal8
            // 
            resources.ApplyResources(this.lineExternal8, "lineExternal8");
            this.lineExternal8.Name = "lineExternal8";
            // 
            // lineExternal9
            // 
            resources.ApplyResources(this.lineExternal9, "lineExternal9");
            this.lineExternal9.Name = "lineExternal9";
            // 
            // lineExternal2
            // 
            resources.ApplyResources(this.lineExternal2, "lineExternal2");
            this.lineExternal2.Name = "lineExternal2";
            // 
            // lineExternal1
            // 
            resources.ApplyResources(this.lineExternal1, "lineExternal1");
            this.lineExternal1.Name = "lineExternal1";
            // 
            // lineInternal1
            // 
            resources.ApplyResources(this.lineInternal1, "lineInternal1");
            this.lineInternal1.Name = "lineInternal1";
            // 
            // lineInternal2
            // 
            resources.ApplyResources(this.lineInternal2, "lineInternal2");
            this.lineInternal2.Name = "lineInternal2";
            // 
            // b_save
            // 
            resources.ApplyResources(this.b_save, "b_save");
            this.b_save.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_save.Name = "b_save";
            this.b_save.Click += new EventHandler(this.b_save_Click);
            // 
            // b_cancel
            // 
            resources.ApplyResources(this.b_cancel, "b_cancel");
            this.b_cancel.JalvirixStyle = JalvirixButtonStyle.OEM;
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Click += new EventHandler(this.b_cancel_Click);
            // 
            // l_externalType
            // 
            resources.ApplyResources(this.l_externalType, "l_externalType");
            this.l_externalType.ForeColor = Color.Black;
            this.l_externalType.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_externalType.Name = "l_externalType";
            // 
            // l_internalType
            // 
            resources.ApplyResources(this.l_internalType, "l_internalType");
            this.l_internalType.ForeColor = Color.Black;
            this.l_internalType.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_internalType.Name = "l_internalType";
            // 
            // l_externalValue
            // 
            resources.ApplyResources(this.l_externalValue, "l_externalValue");
            this.l_externalValue.ForeColor = Color.Black;
            this.l_externalValue.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_externalValue.Name = "l_externalValue";
            // 
            // tb_inputTestExternal
            // 
            resources.ApplyResources(this.tb_inputTestExternal, "tb_inputTestExternal");
            this.tb_inputTestExternal.ForeColor = Color.FromArgb(0, 0, 0);
            this.tb_inputTestExternal.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_inputTestExternal.Name = "tb_inputTestExternal";
            this.tb_inputTestExternal.Validating += new CancelEventHandler(this.tb_inputTestInternal_Validating_1);
            // 
            // tb_inputTestInternal
            // 
            resources.ApplyResources(this.tb_inputTestInternal, "tb_inputTestInternal");
            this.tb_inputTestInternal.ForeColor = Color.FromArgb(0, 0, 0);
            this.tb_inputTestInternal.JalvirixStyle = JalvirixTextBoxStyle.OEM;
            this.tb_inputTestInternal.Name = "tb_inputTestInternal";
            this.tb_inputTestInternal.Validating += new CancelEventHandler(this.tb_inputTestInternal_Validating_1);
            // 
            // l_internalValue
            // 
            resources.ApplyResources(this.l_internalValue, "l_internalValue");
            this.l_internalValue.ForeColor = Color.Black;
            this.l_internalValue.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_internalValue.Name = "l_internalValue";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = Color.LightGray;
            this.panel1.Name = "panel1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = Color.DimGray;
            this.label4.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label4.Name = "label4";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackColor = Color.LightGray;
            this.panel3.Name = "panel3";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.ForeColor = Color.DimGray;
            this.label20.JalvirixStyle = JalvirixLabelStyle.Title;
            this.label20.Name = "label20";
            // 
            // l_externalDescriptor
            // 
            resources.ApplyResources(this.l_externalDescriptor, "l_externalDescriptor");
            this.l_externalDescriptor.ForeColor = Color.Black;
            this.l_externalDescriptor.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_externalDescriptor.Name = "l_externalDescriptor";
            // 
            // l_internalDescriptor
            // 
            resources.ApplyResources(this.l_internalDescriptor, "l_internalDescriptor");
            this.l_internalDescriptor.ForeColor = Color.Black;
            this.l_internalDescriptor.JalvirixStyle = JalvirixLabelStyle.Small;
            this.l_internalDescriptor.Name = "l_internalDescriptor";
            // 
            // frmSelectConversion
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.ControlBox = false;
            this.Controls.Add(this.p_conversion);
            this.KeyPreview = true;
            this.Name = "frmSelectConversion";
            this.Resizable = false;
            this.ShadowType = MetroFormShadowType.AeroShadow;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Load += new EventHandler(this.frmSelectConversion_Load);
            this.p_conversion.ResumeLayout(false);
            this.p_conversion.PerformLayout();
            this.p_conversionFlow.ResumeLayout(false);
            this.p_conversionFlow.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
