/*
 * Shows the scene levels of a list of ECGs in one grid and writes the edited levels back on OK.
 * The constructor copies the ECGs, Load fills one row per ECG in list order, and save reads the
 * rows back by the same index. Scenes that a light sensor controls are found from the input
 * devices, and from the areas when area configuration is on. Those cells are locked. Save checks
 * every cell before it changes any ECG.
 */
using QuameTix.Protocols.DALI.Inputs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.DALI.External
{
    /// <summary>
    /// Edits the scene levels of every ECG of a port at once: one row per ECG and one column per
    /// scene, holding the level in percent or nothing when the ECG does not use the scene. Scenes
    /// a light sensor uses for daylight control are read-only and shaded. The dialog works on
    /// copies; EcgList holds the result when it closes with OK.
    /// </summary>
    public class frmDaliScenes : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Column 0 holds the ECG description, so scene i sits in column 1 + i, both when Load
        /// fills the grid and when save reads it.
        /// </summary>
        private const int COL_FIRST_SCENE = 1;

        private readonly List<DaliInputDevice> _inputDevices;
        private readonly List<DaliArea> _areas;
        private readonly bool _areaConfigEnabled;

        public List<DaliEcg> EcgList { get; private set; }

        protected internal System.ComponentModel.IContainer components;
        private DataGridView dgv_scenes;
        private Panel p_buttons;
        private JalvirixButton b_save;
        private JalvirixButton b_cancel;

        public frmDaliScenes(List<DaliEcg> ecgList, List<DaliInputDevice> inputDevices, List<DaliArea> areas, bool areaConfigEnabled)
        {
            // Save assigns new Scenes lists only to these new DaliEcg objects, never to the
            // caller's ones.
            EcgList = ecgList.Select(x => new DaliEcg(x)).ToList();
            _inputDevices = inputDevices;
            // A null area list becomes empty, so the bounds check in GetDaylightScenes rejects
            // every area index.
            _areas = areas ?? new List<DaliArea>();
            _areaConfigEnabled = areaConfigEnabled;

            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        /// <summary>
        /// Scene indexes a light sensor of the port uses for daylight control on this ECG: through
        /// its own controller group, or with areas through the groups of its area.
        /// </summary>
        private HashSet<int> GetDaylightScenes(DaliEcg ecg)
        {
            HashSet<int> scenes = new HashSet<int>();
            foreach (DaliInstance instance in _inputDevices.SelectMany(x => x.Instances).Where(x => x.Type == DaliInstanceType.LIGHT))
            {
                if (!_areaConfigEnabled)
                {
                    // Without areas, an instance with group 3 and scene 5 locks scene 5 on an ECG
                    // in groups {1, 3}.
                    if (instance.AppControllerEnabled && ecg.Groups.Contains(instance.BinaryInput.GroupIndex))
                        scenes.Add(instance.BinaryInput.SceneIndex);
                }
                else if (instance.AreaIndex >= 0 && instance.AreaIndex < _areas.Count &&
                         _areas[instance.AreaIndex].GroupTarget.Intersect(ecg.Groups).Any())
                {
                    // AppControllerEnabled is not checked on this path; a shared group between the
                    // area's GroupTarget and the ECG is enough.
                    scenes.Add(_areas[instance.AreaIndex].AppControlConfig.SceneIndex);
                }
            }
            // The set merges duplicates, so two sensors that use the same scene lock it once.
            return scenes;
        }

        private void frmDaliScenes_Load(object sender, EventArgs e)
        {
            TabOrderManager tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder();

            foreach (DaliEcg ecg in EcgList)
            {
                HashSet<int> daylightScenes = GetDaylightScenes(ecg);
                DataGridViewRow row = new DataGridViewRow();
                // CreateCells builds one cell per grid column, which gives 1 + SCENES_COUNT cells.
                row.CreateCells(dgv_scenes);
                row.Cells[0].Value = ecg.Description;
                for (int i = 0; i < JalvirixDali.SCENES_COUNT; i++)
                {
                    DaliScene scene = ecg.Scenes.Find(x => x.Index == i);
                    DataGridViewCell cell = row.Cells[COL_FIRST_SCENE + i];
                    // A scene the ECG lacks shows as empty, and save reads an empty cell as "no
                    // scene".
                    cell.Value = scene != null ? scene.PercentValue.ToString() : "";
                    if (daylightScenes.Contains(i))
                    {
                        // Save still reads a locked cell, but its level is unchanged, so the old
                        // scene object is kept.
                        cell.ReadOnly = true;
                        cell.Style.BackColor = Color.LightGray;
                    }
                }
                // Rows are added in EcgList order; save depends on Rows[i] belonging to
                // EcgList[i].
                dgv_scenes.Rows.Add(row);
            }
        }

        /// <summary>
        /// An empty cell removes the scene from the ECG; a level keeps the colour settings of an
        /// existing scene. A level that is no number from 0 to 100 keeps the dialog open.
        /// </summary>
        private void b_save_Click(object sender, EventArgs e)
        {
            // Without EndEdit, text still in an open editor would not be in cell.Value yet.
            dgv_scenes.EndEdit();
            // Results are collected first, so an invalid cell returns before any ECG is modified.
            List<List<DaliScene>> newScenes = new List<List<DaliScene>>();
            for (int i = 0; i < EcgList.Count; i++)
            {
                List<DaliScene> scenes = new List<DaliScene>();
                for (int s = 0; s < JalvirixDali.SCENES_COUNT; s++)
                {
                    DataGridViewCell cell = dgv_scenes.Rows[i].Cells[COL_FIRST_SCENE + s];
                    // A null cell value converts to an empty string and is skipped like a cleared
                    // cell.
                    string text = Convert.ToString(cell.Value).Trim();
                    if (text == "")
                        continue;
                    // For example, " 50 " passes after Trim, while "101", "-1" and "abc" stop the
                    // save.
                    if (!int.TryParse(text, out int level) || level < 0 || level > 100)
                    {
                        // Selecting the bad cell shows the user which one to correct.
                        dgv_scenes.CurrentCell = cell;
                        MetroFramework.MetroMessageBox.Show(this, "Invalid level for scene " + s, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    // An unchanged scene keeps its object, so the caller can tell which ECGs changed.
                    DaliScene oldScene = EcgList[i].Scenes.Find(x => x.Index == s);
                    if (oldScene != null && oldScene.PercentValue == level)
                    {
                        scenes.Add(oldScene);
                        continue;
                    }
                    // A brand-new scene takes its Index from the column and its Port from the ECG.
                    DaliScene scene = oldScene != null ? new DaliScene(oldScene) : new DaliScene() { Index = s, Port = EcgList[i].PortType };
                    scene.PercentValue = level;
                    scenes.Add(scene);
                }
                newScenes.Add(scenes);
            }

            // Reached only when every cell parsed, so all ECGs are updated together or none.
            for (int i = 0; i < EcgList.Count; i++)
            {
                EcgList[i].Scenes = newScenes[i];
            }
            // The OK result tells the caller that EcgList holds the edited scenes.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a read-only ECG column followed by SCENES_COUNT scene columns headed S0, S1 and
        /// so on, matching COL_FIRST_SCENE.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dgv_scenes = new DataGridView();
            this.p_buttons = new Panel();
            this.b_save = new JalvirixButton();
            this.b_cancel = new JalvirixButton();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_scenes)).BeginInit();
            this.p_buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_scenes
            // 
            this.dgv_scenes.Name = "dgv_scenes";
            this.dgv_scenes.Dock = DockStyle.Fill;
            this.dgv_scenes.AllowUserToAddRows = false;
            this.dgv_scenes.AllowUserToDeleteRows = false;
            this.dgv_scenes.RowHeadersVisible = false;
            this.dgv_scenes.Columns.Add(new DataGridViewTextBoxColumn { Name = "ch_ecg", HeaderText = "ECG", ReadOnly = true, Width = 150 });
            for (int i = 0; i < JalvirixDali.SCENES_COUNT; i++)
            {
                this.dgv_scenes.Columns.Add(new DataGridViewTextBoxColumn { Name = "ch_scene" + i, HeaderText = "S" + i, Width = 40 });
            }
            // 
            // b_save
            // 
            this.b_save.Name = "b_save";
            this.b_save.Text = "Save";
            this.b_save.Click += new EventHandler(this.b_save_Click);
            // 
            // b_cancel
            // 
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Text = "Cancel";
            this.b_cancel.Left = 100;
            this.b_cancel.Click += new EventHandler(this.b_cancel_Click);
            // 
            // p_buttons
            // 
            this.p_buttons.Name = "p_buttons";
            this.p_buttons.Dock = DockStyle.Bottom;
            this.p_buttons.Height = 40;
            this.p_buttons.Controls.Add(this.b_save);
            this.p_buttons.Controls.Add(this.b_cancel);
            // 
            // frmDaliScenes
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(850, 500);
            this.Controls.Add(this.dgv_scenes);
            this.Controls.Add(this.p_buttons);
            this.Name = "frmDaliScenes";
            this.Text = "Scenes";
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.frmDaliScenes_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_scenes)).EndInit();
            this.p_buttons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
