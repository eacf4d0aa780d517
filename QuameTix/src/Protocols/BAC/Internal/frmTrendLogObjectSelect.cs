using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Forms;

namespace QuameTix.Protocols.BAC.Internal
{
    /// <summary>
    /// Picks the objects a trend log records or a schedule writes. The objects already in the
    /// list and those whose type is in the excluded types are not offered. SelectedPoints holds
    /// the object identifiers of the checked objects after Save, and null after Cancel.
    /// </summary>
    public partial class frmTrendLogObjectSelect : MetroForm
    {
        private readonly List<BACNetSrvObject> _objects;
        private readonly List<int> _currentIds;
        private readonly List<int> _excludedTypes;
        private readonly int _maxObjects;

        public List<int> SelectedPoints { get; private set; }

        /// <param name="objects">Objects of the BACnet server</param>
        /// <param name="currentIds">Object identifiers already in the trend log or schedule</param>
        /// <param name="ownerType">TL_S for a trend log, SCH for a schedule (the kind of list the objects join)</param>
        /// <param name="maxObjects">Most objects the trend log or schedule may hold</param>
        /// <param name="excludedTypes">Object types (as numbers) that are not offered</param>
        public frmTrendLogObjectSelect(List<BACNetSrvObject> objects, List<int> currentIds, BacnetType ownerType, int maxObjects, List<int> excludedTypes)
        {
            _objects = objects ?? new List<BACNetSrvObject>();
            _currentIds = currentIds ?? new List<int>();
            _maxObjects = maxObjects;
            _excludedTypes = excludedTypes ?? new List<int>();
            InitializeComponent();
        }

        private void frmTrendLogObjectSelect_Load(object sender, EventArgs e)
        {
            TabOrderManager t = new TabOrderManager(this);
            t.SetTabOrder();
            JalvirixAnalytics.TrackScreen(this.Name);
            tt_select.SetToolTip(b_cancel, Properties.Resources.tooltip_b_cancel);
            tt_select.SetToolTip(b_save, Properties.Resources.tooltip_b_save);

            dgv_objects.Rows.Clear();
            foreach (BACNetSrvObject bacObject in GetOfferedObjects())
            {
                int rowIndex = dgv_objects.Rows.Add(false, (bacObject.ConfigID + 1).ToString(), bacObject.Name,
                    JalvirixBACnet.ParseBacTypeString(bacObject.TypeIndex), bacObject.BacInstance.ToString());
                dgv_objects.Rows[rowIndex].Tag = bacObject.ObjectID;
            }
        }

        /// <summary>
        /// The objects that can still be added: not already in the list and of an offered type.
        /// </summary>
        internal List<BACNetSrvObject> GetOfferedObjects()
        {
            return _objects.Where(x => !_currentIds.Contains(x.ObjectID)
                                       && !_excludedTypes.Contains((int)x.TypeIndex)).ToList();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            List<int> selected = dgv_objects.Rows.Cast<DataGridViewRow>()
                .Where(row => Convert.ToBoolean(row.Cells[0].Value))
                .Select(row => (int)row.Tag).ToList();
            if (_currentIds.Count + selected.Count > _maxObjects)
            {
                MetroMessageBox.Show(this, string.Format(Resources.message_maxObjectsSelected, _maxObjects), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            SelectedPoints = selected;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            SelectedPoints = null;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void dgv_objects_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // The check box value is committed at once so Save sees it.
            if (dgv_objects.IsCurrentCellDirty)
            {
                dgv_objects.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
    }
}
