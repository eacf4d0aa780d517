/*
 * Lets the user choose which of the sixteen DALI scenes (indexes 0 to 15) an ECG uses. Each chosen
 * scene has a level and, on colour ECGs, a colour temperature or hex colour. The constructor
 * stores the ECG, the full scene list and the RT flag. The Load handler then ticks and fills the
 * designer's cb_sN/nb_pN pairs from SelectedScenes, lays a "D" label over daylight scenes when RT
 * features are on, and builds colour controls inside the p_cN panels. All later lookups find
 * controls by name, so the prefixes nb_p, cb_s, lbl_s, nb_c, tb_c, lbl_c and img_c followed by the
 * scene index are what tie the methods together. Save rebuilds SelectedScenes from the ticked rows
 * and sorts it, while cancel leaves it as it was on entry.
 */
using QuameTix.Forms.Controls.ColorPicker;
using QuameTix.Properties;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.External
{
    public partial class frmEcgScenes : MetroForm
    {
        #region Variables

        /// <summary>
        /// When true, scenes flagged UsedInDayLight show a "D" label instead of an editable level,
        /// and SaveConfiguration stores them as daylight scenes with no colour.
        /// </summary>
        private bool _enabledRtFeatures;
        /// <summary>
        /// Every scene known to the caller. Load matches entries by their Index, but
        /// sceneCheckChanged indexes this list by position, so position N is expected to hold the
        /// scene whose Index is N.
        /// </summary>
        private List<DaliScene> _allScenes;
        /// <summary>
        /// Set while Load ticks saved scenes. Without it, setting Checked in SetSceneVisualization
        /// would fire sceneCheckChanged before the "D" label and colour controls exist, so the
        /// handler could look up a missing label or build colour controls that
        /// SetSceneVisualization then builds again.
        /// </summary>
        private bool loadingForm = false;

        /// <summary>
        /// The ECG being edited. Its Type decides whether the colour columns stay, and its
        /// ColourType picks which colour controls are built and read back.
        /// </summary>
        private DaliEcg _ecg;

        #endregion

        #region Properties

        /// <summary>
        /// Holds the ECG's saved scenes on entry. SaveConfiguration clears it and then assigns a
        /// new list sorted by Index, which is what the caller reads after OK.
        /// </summary>
        public List<DaliScene> SelectedScenes { get; set; }

        #endregion

        #region Constructor

        public frmEcgScenes(DaliEcg ecg, List<DaliScene> allScenes, bool enabledRtFeatures)
        {
            this.Owner = Program.GetMainForm();
            // SetSceneVisualization and the Create helpers search this list to tell saved scenes
            // from new ones; nothing in this form changes it before SaveConfiguration.
            this.SelectedScenes = ecg.Scenes;
            this._enabledRtFeatures = enabledRtFeatures;
            this._allScenes = allScenes;
            this._ecg = ecg;

            // InitializeComponent sets Name to "frmEcgScenes", so the tracking call after it
            // reports that name.
            InitializeComponent();

            //Start Analytics
            JalvirixAnalytics.TrackScreen(Name);
        }

        #endregion

        #region Methods

        #region Form

        private void frmECGGroups_Load(object sender, EventArgs e)
        {
            loadingForm = true;
            TabOrderManager tabOrder = new TabOrderManager(this);
            tabOrder.SetTabOrder();

            SetCustomTooltips();

            // Non-colour ECGs keep only the two level columns. Column 3 is removed before column 1
            // because RemoveColumn shifts every later column left: removing 1 first would turn
            // column 3 into 2 and leave no column 3 to remove.
            if (_ecg.Type != DaliTypeEcg.COLOUR)
            {
                //If it's not a colour controller, we remove the colour columns
                this.RemoveColumn(3);
                this.RemoveColumn(1);
                this.Width = 335;
            }

            foreach (DaliScene daliScene in _allScenes)
            {
                // A scene whose Index falls outside 0 to 15 matches no case and is skipped. Each
                // case hands the designer's checkbox and level box for that index to
                // SetSceneVisualization.
                switch (daliScene.Index)
                {
                    case 0:
                        {
                            this.SetSceneVisualization(this.cb_s0, this.nb_p0, daliScene);
                            break;
                        }

                    case 1:
                        {
                            this.SetSceneVisualization(this.cb_s1, this.nb_p1, daliScene);
                            break;
                        }

                    case 2:
                        {
                            this.SetSceneVisualization(this.cb_s2, this.nb_p2, daliScene);
                            break;
                        }

                    case 3:
                        {
                            this.SetSceneVisualization(this.cb_s3, this.nb_p3, daliScene);
                            break;
                        }

                    case 4:
                        {
                            this.SetSceneVisualization(this.cb_s4, this.nb_p4, daliScene);
                            break;
                        }

                    case 5:
                        {
                            this.SetSceneVisualization(this.cb_s5, this.nb_p5, daliScene);
                            break;
                        }

                    case 6:
                        {
                            this.SetSceneVisualization(this.cb_s6, this.nb_p6, daliScene);
                            break;
                        }

                    case 7:
                        {
                            this.SetSceneVisualization(this.cb_s7, this.nb_p7, daliScene);
                            break;
                        }

                    case 8:
                        {
                            this.SetSceneVisualization(this.cb_s8, this.nb_p8, daliScene);
                            break;
                        }

                    case 9:
                        {
                            this.SetSceneVisualization(this.cb_s9, this.nb_p9, daliScene);
                            break;
                        }

                    case 10:
                        {
                            this.SetSceneVisualization(this.cb_s10, this.nb_p10, daliScene);
                            break;
                        }

                    case 11:
                        {
                            this.SetSceneVisualization(this.cb_s11, this.nb_p11, daliScene);
                            break;
                        }

                    case 12:
                        {
                            this.SetSceneVisualization(this.cb_s12, this.nb_p12, daliScene);
                            break;
                        }

                    case 13:
                        {
                            this.SetSceneVisualization(this.cb_s13, this.nb_p13, daliScene);
                            break;
                        }

                    case 14:
                        {
                            this.SetSceneVisualization(this.cb_s14, this.nb_p14, daliScene);
                            break;
                        }

                    case 15:
                        {
                            this.SetSceneVisualization(this.cb_s15, this.nb_p15, daliScene);
                            break;
                        }
                }
            }
            // Cleared only after every scene has been set up, so ticks made afterwards by the user
            // do reach sceneCheckChanged.
            loadingForm = false;
        }

        /// <summary>
        /// All sixteen level boxes share one tooltip text. The colour controls get their tooltips
        /// later, when CreateColorControl builds them.
        /// </summary>
        public void SetCustomTooltips()
        {
            this.tt_manageSceneInECG.SetToolTip(this.nb_p0, Resources.tt_ligthLevel);
            this.tt_manageSceneInECG.SetToolTip(this.nb_p1, Resources.tt_ligthLevel);
            this.tt_manageSceneInECG.SetToolTip(this.nb_p2, Resources.tt_ligthLevel);
            this.tt_manageSceneInECG.SetToolTip(this.nb_p3, Resources.tt_ligthLevel);
            this.tt_manageSceneInECG.SetToolTip(this.nb_p4, Resources.tt_ligthLevel);
            this.tt_manageSceneInECG.SetToolTip(this.nb_p5, Resources.tt_ligthLevel);
            this.tt_manageSceneInECG.SetToolTip(this.nb_p6, Resources.tt_ligthLevel);
            this.tt_manageSceneInECG.SetToolTip(this.nb_p7, Resources.tt_ligthLevel);
            this.tt_manageSceneInECG.SetToolTip(this.nb_p8, Resources.tt_ligthLevel);
            this.tt_manageSceneInECG.SetToolTip(this.nb_p9, Resources.tt_ligthLevel);
            this.tt_manageSceneInECG.SetToolTip(this.nb_p10, Resources.tt_ligthLevel);
            this.tt_manageSceneInECG.SetToolTip(this.nb_p11, Resources.tt_ligthLevel);
            this.tt_manageSceneInECG.SetToolTip(this.nb_p12, Resources.tt_ligthLevel);
            this.tt_manageSceneInECG.SetToolTip(this.nb_p13, Resources.tt_ligthLevel);
            this.tt_manageSceneInECG.SetToolTip(this.nb_p14, Resources.tt_ligthLevel);
            this.tt_manageSceneInECG.SetToolTip(this.nb_p15, Resources.tt_ligthLevel);
            this.tt_manageSceneInECG.SetToolTip(this.b_save, Properties.Resources.tt_b_apply);
            this.tt_manageSceneInECG.SetToolTip(this.b_cancel, Resources.tt_b_cancel);
        }

        /// <summary>
        /// Deletes one column of the p_scenes grid together with its controls. It then moves later
        /// columns one step left and gives the remaining columns equal percentage widths.
        /// </summary>
        private void RemoveColumn(int columnIndex)
        {
            foreach (Control ctrl in this.p_scenes.Controls)
            {
                if (this.p_scenes.GetColumn(ctrl) == columnIndex)
                {
                    this.p_scenes.Controls.Remove(ctrl);
                }
            }

            // Controls to the right of the removed column move one step left so their cells match
            // the shortened ColumnStyles list. For example, removing column 3 of 4 moves nothing,
            // and a following removal of column 1 moves column 2 to column 1.
            foreach (Control ctrl in this.p_scenes.Controls)
            {
                int column = this.p_scenes.GetColumn(ctrl);
                if (column > columnIndex)
                {
                    this.p_scenes.SetColumn(ctrl, column - 1);
                }
            }

            this.p_scenes.ColumnStyles.RemoveAt(columnIndex);
            this.p_scenes.ColumnCount--;
            // With 4 columns, one removal leaves 3 columns at 33.3% each, and a second removal
            // leaves 2 columns at 50% each.
            foreach (ColumnStyle ctrl in this.p_scenes.ColumnStyles)
            {
                ctrl.SizeType = SizeType.Percent;
                ctrl.Width = 100f / p_scenes.ColumnCount;
            }
        }

        /// <summary>
        /// Shows one scene's stored state in its row. A saved scene is ticked and gets its level.
        /// Daylight scenes under RT features get a "D" label laid over the level box, and that
        /// label is visible only when the scene is ticked.
        /// </summary>
        private void SetSceneVisualization(JalvirixCheckBox checkBox, NumericBoxEx numericBox, DaliScene scene)
        {
            // Find matches the whole name, so "p_1" does not pick up "p_15". First throws if no
            // control has that name, which holds only for indexes 0 to 15.
            Panel pContainer = this.p_scenes.Controls.Find("p_" + scene.Index, true).First() as Panel;

            if (SelectedScenes.Exists(x => x.Index == scene.Index)) //If the scene is selected in this ECG, we check it and set the value of the numericbox
            {
                checkBox.Checked = true;
                // The level is looked up by Index again because scene comes from _allScenes, while
                // the level belongs to the ECG's own entry for that scene.
                numericBox.Value = SelectedScenes.Find(x => x.Index == scene.Index).PercentValue;

                if (_enabledRtFeatures && scene.UsedInDayLight) //If RT-Features are enabled and the scene is marked as daylight, we hide the numericbox and show it as a label
                {
                    numericBox.Visible = false;
                    JalvirixLabel label = GetLabel(numericBox, scene, true);
                    pContainer.Controls.Add(label);
                }
                else //Otherwise we set the numericbox visible
                {
                    numericBox.Visible = true;
                }

                // CreateColorControl itself skips scenes flagged UsedInDayLight, so such scenes
                // get no colour controls here.
                if (_ecg.Type == DaliTypeEcg.COLOUR) //If the ecg is colour type, we create the colour controls if neceseary (Scene: DaylightUsage not checked)
                {
                    this.CreateColorControl(scene, numericBox);
                }
            }
            else
            {
                // The label is created, hidden, even for unticked daylight scenes.
                // sceneCheckChanged later finds "lbl_s" plus the index and only toggles its
                // visibility, and SaveConfiguration treats the label's presence as the daylight
                // flag.
                if (_enabledRtFeatures && scene.UsedInDayLight) //If RT-Features are enabled and the scene is marked as daylight, we hide the numericbox and add a hidden label
                {
                    numericBox.Visible = false;
                    JalvirixLabel label = GetLabel(numericBox, scene, false);
                    pContainer.Controls.Add(label);
                }
            }
        }

        /// <summary>
        /// Builds the colour controls for one scene in its p_cN panel. Tuneable white gets a
        /// colour-temperature box with a unit label; other colour types get a read-only hex text
        /// box with a picker icon. The level box only lends its size.
        /// </summary>
        private void CreateColorControl(DaliScene scene, NumericBoxEx numericBox)
        {
            int sceneIndex = scene.Index;
            // Only colour ECGs reach this method, so the p_cN panels have not been removed by
            // Load.
            Panel pContainer = this.p_scenes.Controls.Find("p_c" + sceneIndex, true).First() as Panel;

            if (!scene.UsedInDayLight)
            {
                if (_ecg.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                {
                    //Numericbox
                    NumericBoxEx numericBoxColor = CreateNumericBox(scene, numericBox);
                    pContainer.Controls.Add(numericBoxColor);
                    tt_manageSceneInECG.SetToolTip(numericBoxColor, Resources.tt_tb_selectColorECG);

                    //Label K
                    JalvirixLabel lb = CreateLabel(sceneIndex, numericBoxColor);
                    pContainer.Controls.Add(lb);
                }
                else
                {
                    //Textbox
                    JalvirixTextBox textBoxColor = CreateTextBox(scene, numericBox);
                    pContainer.Controls.Add(textBoxColor);
                    // Read-only, so the hex text changes only through the picker.
                    // b_colorPickerClick writes it back in the form SaveConfiguration parses.
                    textBoxColor.ReadOnly = true;
                    tt_manageSceneInECG.SetToolTip(textBoxColor, Resources.tt_tb_selectColorECG);

                    //Picturebox
                    PictureBox pb = CreatePictureBox(sceneIndex, textBoxColor);
                    pContainer.Controls.Add(pb);
                }
            }
        }

        /// <summary>
        /// Makes the "D" daylight marker with the same position and size as the level box it
        /// covers. It is named "lbl_s" plus the index so later Find calls can reach it.
        /// </summary>
        private JalvirixLabel GetLabel(NumericBoxEx numericBox, DaliScene scene, bool visible)
        {
            JalvirixLabel lb = new JalvirixLabel();
            lb.Location = new Point(numericBox.Location.X, numericBox.Location.Y);
            lb.Size = new Size(numericBox.Width, numericBox.Height);
            lb.Name = "lbl_s" + scene.Index;
            lb.Text = "D";
            lb.TextAlign = ContentAlignment.MiddleCenter;
            lb.Enabled = true;
            lb.BorderStyle = BorderStyle.FixedSingle;
            lb.BackColor = Color.FromArgb(224, 224, 224);
            lb.Visible = visible;
            tt_manageSceneInECG.SetToolTip(lb, Resources.tt_lb_daylightScene);
            return lb;
        }

        /// <summary>
        /// Returns the colour-temperature box for one scene, named "nb_c" plus the index. A saved
        /// level-only scene shows "-", a saved colour scene shows its ColorTemp, and a scene not in
        /// SelectedScenes starts at 3000.
        /// </summary>
        private NumericBoxEx CreateNumericBox(DaliScene scene, NumericBoxEx numericBox)
        {
            NumericBoxEx nb = new NumericBoxEx();
            nb.Name = "nb_c" + scene.Index;
            nb.Maximum = 10000;
            nb.Minimum = 0;
            if (SelectedScenes.Exists(x => x.Index == scene.Index))
            {
                if (SelectedScenes.Find(x => x.Index == scene.Index).OnlyLevel)
                {
                    // The "-" text is the level-only marker that SaveConfiguration checks before
                    // reading Value.
                    nb.Text = "-";
                }
                else
                {
                    nb.Value = SelectedScenes.Find(x => x.Index == scene.Index).ColorTemp;
                }
            }
            else
            {
                nb.Value = 3000;
            }
            nb.Size = numericBox.Size;
            nb.Location = new Point(5, 3);
            return nb;
        }
        private JalvirixLabel CreateLabel(int id, NumericBoxEx numericBox)
        {
            JalvirixLabel lb = new JalvirixLabel();
            // The unit label sits 5 pixels right of the box and 2 pixels lower. For example, a box
            // at (5,3) that is 60 pixels wide puts the label at (70,5).
            lb.Location = new Point(numericBox.Location.X + numericBox.Width + 5, numericBox.Location.Y + 2);
            lb.AutoSize = true;
            lb.Name = "lbl_c" + id;
            lb.Text = "ºK";
            return lb;
        }

        /// <summary>
        /// Returns the read-only colour text box for one scene, named "tb_c" plus the index. It
        /// holds "#" followed by the RGB hex and, on RGBW ECGs, two more hex digits for white.
        /// </summary>
        private JalvirixTextBox CreateTextBox(DaliScene scene, NumericBoxEx numericBox)
        {
            JalvirixTextBox tb = new JalvirixTextBox();
            tb.Name = "tb_c" + scene.Index;
            if (SelectedScenes.Exists(x => x.Index == scene.Index))
            {
                if (SelectedScenes.Find(x => x.Index == scene.Index).OnlyLevel)
                {
                    tb.Text = "-";
                }
                else
                {
                    string colorWhite = "";
                    // On RGBW ECGs the white level is appended as two uppercase hex digits, so a
                    // ColorWhite of 16 adds "10" and 255 adds "FF".
                    if (_ecg.ColourType == DaliTypeColor.RGBW)
                    {
                        //Visual W
                        colorWhite = SelectedScenes.Find(x => x.Index == scene.Index).ColorWhite.ToString("X2");
                    }
                    tb.Text = "#" + SelectedScenes.Find(x => x.Index == scene.Index).ColorRGB + colorWhite;
                    // The back colour is derived from the stored RGB value, and the fore colour is
                    // then chosen from that back colour.
                    tb.BackColor = JalvirixDali.GetIntColor(SelectedScenes.Find(x => x.Index == scene.Index).ColorRGB, _ecg.ColourType == DaliTypeColor.RGBW);
                    tb.ForeColor = JalvirixColors.GetForeColorByBackColor(tb.BackColor);
                }
            }
            else
            {
                // A scene not yet saved starts from a fixed default colour, with "00" for white on
                // RGBW ECGs.
                string colorWhite = "";
                if (_ecg.ColourType == DaliTypeColor.RGBW)
                {
                    //Visual W
                    colorWhite = "00";
                }
                tb.Text = "#8700FF" + colorWhite;
                tb.BackColor = JalvirixDali.GetIntColor("8700FF", false);
                tb.ForeColor = JalvirixColors.GetForeColorByBackColor(tb.BackColor);
            }
            tb.Size = new Size(numericBox.Width + 30, numericBox.Height);
            tb.Location = new Point(5, 3);
            return tb;
        }
        /// <summary>
        /// The icon's name, "img_c" plus the index, is how b_colorPickerClick finds the matching
        /// "tb_c" text box.
        /// </summary>
        private PictureBox CreatePictureBox(int id, JalvirixTextBox textBox)
        {
            PictureBox pb = new PictureBox();

            pb.Location = new Point(textBox.Location.X + textBox.Width + 5, textBox.Location.Y);
            pb.Size = new Size(25, 25);
            pb.SizeMode = PictureBoxSizeMode.StretchImage;
            pb.Image = Properties.Resources.color;
            pb.Name = "img_c" + id;
            // Every picker icon shares one handler; the sender's name tells it which scene was
            // clicked.
            pb.Click += new EventHandler(this.b_colorPickerClick);
            return pb;
        }

        #endregion

        #region Events

        /// <summary>
        /// Opens the colour picker for the clicked scene, seeded from its text box, and writes the
        /// result back into that text box only. Nothing reaches SelectedScenes until
        /// SaveConfiguration runs.
        /// </summary>
        private void b_colorPickerClick(object sender, EventArgs e)
        {
            // Dropping the five characters of "img_c" leaves the index, so "img_c12" gives "12".
            string id = (Convert.ChangeType(sender, typeof(PictureBox)) as PictureBox).Name.Substring(5);
            int intid = Convert.ToInt32(id);
            // The search includes all children because the text box sits inside its p_cN panel,
            // not directly in p_scenes.
            JalvirixTextBox textBoxColor = this.p_scenes.Controls.Find("tb_c" + id, true).First() as JalvirixTextBox;

            // A "-" in the box means level only, so the picker opens in that mode and no colour is
            // parsed from the text.
            bool onlyLevel = (textBoxColor.Text == "-");

            ColorPicker cp = new ColorPicker
            {
                HasWhiteProp = _ecg.ColourType == DaliTypeColor.RGBW,
                HasDisableColor = true,
                OnlyLevel = onlyLevel,
            };

            if (!onlyLevel)
            {
                cp.ColorSelected = JalvirixDali.GetIntColor(textBoxColor.Text, cp.HasWhiteProp);
                cp.WhiteValue = JalvirixDali.GetWhiteValue(textBoxColor.Text.Replace("#", ""));
            }

            cp.StartPosition = FormStartPosition.CenterParent;

            // On cancel the text box is left as it was.
            if (cp.ShowDialog() == DialogResult.OK)
            {
                // Level only resets the box to "-" with default colours, which SaveConfiguration
                // reads as OnlyLevel.
                if (cp.OnlyLevel)
                {
                    textBoxColor.Text = "-";
                    textBoxColor.BackColor = SystemColors.Control;
                    textBoxColor.ForeColor = Color.Black;
                }
                else
                {
                    string colorW = cp.WhiteValue.ToString("X2");
                    // Each channel becomes two uppercase hex digits. R 255, G 128, B 0 with white
                    // 16 gives "#FF800010" on an RGBW ECG and "#FF8000" on an RGB ECG.
                    textBoxColor.Text = "#" + cp.ColorSelected.R.ToString("X2") + cp.ColorSelected.G.ToString("X2") + cp.ColorSelected.B.ToString("X2") + (cp.HasWhiteProp ? colorW : "");
                    textBoxColor.BackColor = cp.ColorSelected;
                    textBoxColor.ForeColor = JalvirixColors.GetForeColorByBackColor(cp.ColorSelected);
                }
            }
        }

        #region Save or cancel

        private void b_save_Click(object sender, EventArgs e)
        {
            // Runs before DialogResult is set, so the caller sees the rebuilt SelectedScenes once
            // the dialog returns OK.
            SaveConfiguration();

            this.DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Rebuilds SelectedScenes from the ticked checkboxes. Each ticked scene gets its index and
        /// its level as an int. It then gets either the daylight flag or, on colour ECGs, the
        /// colour values read back from the controls named with its index.
        /// </summary>
        private void SaveConfiguration()
        {
            // Cleared first, so unticked scenes drop out and every entry is rebuilt from the
            // controls.
            SelectedScenes.Clear();
            //Get each switch, and set checked or unchecked the correct scene
            foreach (Control pcontainer in this.p_scenes.Controls)
            {
                // These are exact type tests: only plain Panels are searched and only
                // JalvirixCheckBox itself matches. The p_c panels hold no checkbox and add nothing.
                if (pcontainer.GetType() == typeof(Panel))
                {
                    foreach (Control ctrl in pcontainer.Controls)
                    {
                        if (ctrl.GetType() == typeof(JalvirixCheckBox))
                        {
                            JalvirixCheckBox checkbox = (JalvirixCheckBox)ctrl;
                            if (checkbox.Checked)
                            {
                                // Dropping the four characters of "cb_s" leaves the index. For
                                // example, "cb_s7" gives "7", which then names nb_p7, lbl_s7,
                                // nb_c7 and tb_c7.
                                string id = checkbox.Name.Substring(4);
                                Int32 intid = Convert.ToInt32(id);
                                NumericUpDown nb_value = this.p_scenes.Controls.Find("nb_p" + id, true).First() as NumericUpDown;

                                DaliScene addedScene = new DaliScene();
                                addedScene.Index = intid;
                                // The cast truncates the decimal Value, so 49.9 would be stored as
                                // 49.
                                addedScene.PercentValue = (int)nb_value.Value;

                                // When RT features were on at load, a "D" label exists for every
                                // daylight scene. Its presence marks the scene as daylight, and no
                                // colour is read for it; FirstOrDefault gives null when there is
                                // no label, so the test is simply false.
                                if (this.p_scenes.Controls.Find("lbl_s" + id, true).FirstOrDefault() is JalvirixLabel) //Scene with daylight usage
                                {
                                    addedScene.UsedInDayLight = true;
                                }
                                else
                                {
                                    if (_ecg.Type == DaliTypeEcg.COLOUR) //If it's a colour type, we get the selected controls and we save it
                                    {
                                        if (_ecg.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                                        {
                                            // First throws if the colour box is missing, so every
                                            // ticked non-daylight colour scene relies on Load or
                                            // sceneCheckChanged having built it.
                                            NumericBoxEx nb_color = this.p_scenes.Controls.Find("nb_c" + id, true).First() as NumericBoxEx;
                                            if (nb_color.Text == "-")
                                            {
                                                addedScene.OnlyLevel = true;
                                            }
                                            // ColorTemp is stored even for a level-only scene,
                                            // taking whatever Value the box holds behind its "-"
                                            // text.
                                            addedScene.ColorTemp = (int)nb_color.Value;
                                        }
                                        else
                                        {
                                            if (_ecg.ColourType == DaliTypeColor.RGB)
                                            {
                                                JalvirixTextBox tb_color = this.p_scenes.Controls.Find("tb_c" + id, true).First() as JalvirixTextBox;

                                                if (tb_color.Text != "-")
                                                {
                                                    addedScene.ColorRGB = JalvirixDali.ConvertHexToRgb(tb_color.Text.Replace("#", ""));
                                                }
                                                else
                                                {
                                                    addedScene.OnlyLevel = true;
                                                }
                                            }
                                            else
                                            {
                                                // Every colour type other than tuneable white and
                                                // RGB takes this path and reads both RGB and white
                                                // from the hex text.
                                                JalvirixTextBox tb_color = this.p_scenes.Controls.Find("tb_c" + id, true).First() as JalvirixTextBox;

                                                if (tb_color.Text != "-")
                                                {
                                                    addedScene.ColorRGB = JalvirixDali.ConvertHexToRgb(tb_color.Text.Replace("#", ""));
                                                    addedScene.ColorWhite = JalvirixDali.ConvertHexToWhite(tb_color.Text.Replace("#", ""));
                                                }
                                                else
                                                {
                                                    addedScene.OnlyLevel = true;
                                                }
                                            }
                                        }
                                    }
                                }

                                SelectedScenes.Add(addedScene);
                            }
                        }
                    }
                }
            }

            // Panels are visited in p_scenes collection order, which for the designer layout
            // starts with scenes 15, 7, 14 and 6, so the result is sorted by Index. This also
            // assigns a new list object to SelectedScenes.
            SelectedScenes = SelectedScenes.OrderBy(x => x.Index).ToList();
        }

        /// <summary>
        /// Closes without SaveConfiguration, so SelectedScenes keeps the list it had on entry.
        /// </summary>
        private void b_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Shows or hides the level box, D marker and colour panel as a scene is ticked. With RT
        /// features off, only the level box follows the tick, and a colour scene ticked for the
        /// first time gets its colour controls, which SaveConfiguration reads.
        /// </summary>
        private void sceneCheckChanged(object sender, EventArgs e)
        {
            if (!loadingForm)
            {
                CheckBox checkedbox = (CheckBox)sender;
                // Dropping the four characters of "cb_s" leaves the scene index, for example
                // "cb_s12" gives "12".
                string id = checkedbox.Name.Substring(4);
                Int32 intid = Convert.ToInt32(id);

                NumericUpDown numbericBoxValue = this.p_scenes.Controls.Find("nb_p" + id, true).First() as NumericUpDown;

                if (_enabledRtFeatures)
                {
                    // This indexes by list position, not by Index, so _allScenes must hold the
                    // scene whose Index is N at position N.
                    DaliScene scene = this._allScenes[intid];
                    if (scene.UsedInDayLight) //Scene with daylight usage
                    {
                        // Daylight scenes keep their level box hidden and only show or hide the
                        // "D" label that Load created for every daylight scene.
                        Label lb_daylight = this.p_scenes.Controls.Find("lbl_s" + id, true).First() as Label;
                        if (checkedbox.Checked)
                        {
                            lb_daylight.Visible = true;
                        }
                        else
                        {
                            lb_daylight.Visible = false;
                        }
                    }
                    else //Normal scene
                    {
                        if (checkedbox.Checked)
                        {
                            numbericBoxValue.Visible = true;
                        }
                        else
                        {
                            numbericBoxValue.Visible = false;
                        }
                    }

                    if (_ecg.Type == DaliTypeEcg.COLOUR)
                    {
                        // Under RT features the whole colour cell is hidden on untick. Its
                        // controls are kept, so ticking again shows the earlier values.
                        Panel pContainer = this.p_scenes.Controls.Find("p_c" + id, true).First() as Panel;
                        if (checkedbox.Checked)
                        {
                            pContainer.Visible = true;

                            if (_ecg.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                            {
                                // Colour controls are built only when none exist yet for this
                                // index, so ticking, unticking and ticking again does not stack
                                // duplicates. A newly built control takes its starting value from
                                // SelectedScenes or from the defaults.
                                if (this.p_scenes.Controls.Find("nb_c" + id, true).Length == 0)
                                {
                                    NumericBoxEx nb_value = this.p_scenes.Controls.Find("nb_p" + id, true).First() as NumericBoxEx;
                                    CreateColorControl(scene, nb_value);
                                }
                            }
                            else
                            {
                                if (this.p_scenes.Controls.Find("tb_c" + id, true).Length == 0)
                                {
                                    NumericBoxEx nb_value = this.p_scenes.Controls.Find("nb_p" + id, true).First() as NumericBoxEx;
                                    CreateColorControl(scene, nb_value);
                                }
                            }
                        }
                        else
                        {
                            pContainer.Visible = false;
                        }
                    }
                }
                else //If RT-Features is not enabled we set the numericbox visibility
                {
                    // Without RT features the colour cell is never hidden: unticking hides only
                    // the level box and keeps any colour controls, which SaveConfiguration skips
                    // because the checkbox is unticked.
                    if (checkedbox.Checked)
                    {
                        numbericBoxValue.Visible = true;
                        // The name looked up matches the kind of control CreateColorControl builds
                        // for this ColourType, so the check finds existing controls of either
                        // kind.
                        if (_ecg.Type == DaliTypeEcg.COLOUR && this.p_scenes.Controls.Find((_ecg.ColourType == DaliTypeColor.TUNEABLE_WHITE ? "nb_c" : "tb_c") + id, true).Length == 0)
                        {
                            CreateColorControl(this._allScenes[intid], numbericBoxValue as NumericBoxEx);
                        }
                    }
                    else
                    {
                        numbericBoxValue.Visible = false;
                    }
                }
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
