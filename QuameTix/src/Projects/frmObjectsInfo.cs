/*
 * Shows a read-only count of a project's BACnet server objects. Both public constructors take the
 * same six values from an InternalBacNet or an InternalBacNetRouter and pass them to one private
 * constructor. That constructor builds the controls and fills the grid once through PopulateTable,
 * and nothing refreshes it afterwards.
 */
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.BAC.Internal
{
    /// <summary>
    /// Summary of the BACnet server objects of a project, opened from the objects-info button of
    /// the BACnet internal tab: how many objects of each BACnet type are enabled, how many there
    /// are in all, and the notification classes, calendars, schedules and trend logs.
    /// </summary>
    public class frmObjectsInfo : MetroForm
    {
        /// <summary>
        /// Each row has three read-only columns: the type name, the enabled count and the total
        /// count.
        /// </summary>
        private DataGridView dgv_objectsInfo;
        private DataGridViewTextBoxColumn col_objectType;
        private DataGridViewTextBoxColumn col_enabled;
        private DataGridViewTextBoxColumn col_total;
        private JalvirixLabel l_maxObjects;
        private JalvirixButton b_close;

        public frmObjectsInfo(InternalBacNet internalBacNet)
            : this(internalBacNet.BacObjects, internalBacNet.NcList, internalBacNet.Calendars, internalBacNet.Schedules,
                   internalBacNet.TrendLogs, internalBacNet.MaxObjects)
        {
        }

        public frmObjectsInfo(InternalBacNetRouter internalBacNetRouter)
            : this(internalBacNetRouter.BacObjects, internalBacNetRouter.NcList, internalBacNetRouter.Calendars,
                   internalBacNetRouter.Schedules, internalBacNetRouter.TrendLogs, internalBacNetRouter.maxObjects)
        {
        }

        private frmObjectsInfo(List<BACNetSrvObject> objects, List<NotificationClassObject> notificationClasses,
            List<BACCalendar> calendars, List<BacSchedule> schedules, List<BacTrendLog> trendLogs, int maxObjects)
        {
            // Must run first, because PopulateTable writes into the grid and the label that it
            // creates.
            InitializeComponent();
            // A null object list becomes an empty one so the grouping and the totals still run.
            // The other lists are null-checked row by row.
            PopulateTable(objects ?? new List<BACNetSrvObject>(), notificationClasses, calendars, schedules, trendLogs, maxObjects);
        }

        /// <summary>
        /// One row per BACnet object type that the list holds, in type order, then one row for
        /// each of the other server object lists, and a total. A max objects of -1 means no
        /// licence has set it yet.
        /// </summary>
        private void PopulateTable(List<BACNetSrvObject> objects, List<NotificationClassObject> notificationClasses,
            List<BACCalendar> calendars, List<BacSchedule> schedules, List<BacTrendLog> trendLogs, int maxObjects)
        {
            dgv_objectsInfo.Rows.Clear();
            // Gives one row per TypeIndex that is present, ordered by its integer value. For
            // example, three objects of one type with two of them active give the row "type, 2,
            // 3".
            foreach (var typeGroup in objects.GroupBy(x => x.TypeIndex).OrderBy(x => (int)x.Key))
            {
                dgv_objectsInfo.Rows.Add(typeGroup.Key.ToString(), typeGroup.Count(x => x.Active), typeGroup.Count());
            }
            // These lists carry no active flag, so AddListRow puts the same count in both columns
            // and skips a list that is null or empty.
            AddListRow(BacnetType.NC.ToString(), notificationClasses?.Count ?? 0);
            AddListRow(BacnetType.CAL.ToString(), calendars?.Count ?? 0);
            AddListRow(BacnetType.SCH.ToString(), schedules?.Count ?? 0);
            AddListRow("TL", trendLogs?.Count ?? 0);
            // The totals cover only the objects list. With 5 objects, 4 of them active, plus 2
            // calendars, this row reads 4 and 5.
            dgv_objectsInfo.Rows.Add("Total", objects.Count(x => x.Active), objects.Count);

            // Any negative value, not just -1, shows a dash.
            l_maxObjects.Text = "Max. objects: " + (maxObjects < 0 ? "-" : maxObjects.ToString());
        }

        private void AddListRow(string name, int count)
        {
            if (count > 0)
                dgv_objectsInfo.Rows.Add(name, count, count);
        }

        private void InitializeComponent()
        {
            dgv_objectsInfo = new DataGridView();
            col_objectType = new DataGridViewTextBoxColumn();
            col_enabled = new DataGridViewTextBoxColumn();
            col_total = new DataGridViewTextBoxColumn();
            l_maxObjects = new JalvirixLabel();
            b_close = new JalvirixButton();
            ((System.ComponentModel.ISupportInitialize)dgv_objectsInfo).BeginInit();
            SuspendLayout();

            col_objectType.HeaderText = "Object type";
            col_objectType.Name = "col_objectType";
            col_objectType.ReadOnly = true;
            col_enabled.HeaderText = "Enabled";
            col_enabled.Name = "col_enabled";
            col_enabled.ReadOnly = true;
            col_total.HeaderText = "Total";
            col_total.Name = "col_total";
            col_total.ReadOnly = true;

            dgv_objectsInfo.AllowUserToAddRows = false;
            dgv_objectsInfo.AllowUserToDeleteRows = false;
            dgv_objectsInfo.AllowUserToResizeRows = false;
            dgv_objectsInfo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgv_objectsInfo.Columns.AddRange(new DataGridViewColumn[] { col_objectType, col_enabled, col_total });
            dgv_objectsInfo.Location = new System.Drawing.Point(20, 60);
            dgv_objectsInfo.Name = "dgv_objectsInfo";
            dgv_objectsInfo.ReadOnly = true;
            dgv_objectsInfo.RowHeadersVisible = false;
            dgv_objectsInfo.Size = new System.Drawing.Size(360, 260);

            l_maxObjects.Location = new System.Drawing.Point(20, 330);
            l_maxObjects.Name = "l_maxObjects";
            l_maxObjects.Size = new System.Drawing.Size(240, 23);

            b_close.Location = new System.Drawing.Point(280, 330);
            b_close.Name = "b_close";
            b_close.Size = new System.Drawing.Size(100, 28);
            b_close.Text = "Close";
            b_close.Click += new EventHandler(b_close_Click);

            ClientSize = new System.Drawing.Size(400, 375);
            Controls.Add(dgv_objectsInfo);
            Controls.Add(l_maxObjects);
            Controls.Add(b_close);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmObjectsInfo";
            ShowInTaskbar = false;
            Text = "Objects information";
            ((System.ComponentModel.ISupportInitialize)dgv_objectsInfo).EndInit();
            ResumeLayout(false);
        }

        private void b_close_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
