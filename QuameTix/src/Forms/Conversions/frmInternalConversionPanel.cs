using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Protocols.BAC;

namespace QuameTix.Forms.Conversions
{
    /// <summary>
    /// The internal side of frmSelectConversion for a BACnet multistate object: picks the state map
    /// (MAP) that turns the object's states into values, or none ("-"), and shows its values. Each
    /// change raises UpdateMAPValue with the chosen position in the map list as the sender, -1
    /// meaning none.
    /// </summary>
    public class frmInternalConversionPanel : Form
    {
        private const int NO_MAP = -1;
        private const int NO_MAP_STORED = 255;

        private readonly List<BACnetMAPState> _mapTable;
        private int _mapIndex;

        private Label l_map;
        private ComboBox cb_map;
        private Label l_values;

        public event EventHandler UpdateMAPValue;

        public frmInternalConversionPanel(List<BACnetMAPState> mapTable, int mapIndex)
        {
            _mapTable = mapTable ?? new List<BACnetMAPState>();
            // 255 is how an object without map is stored; here it is shown as none.
            _mapIndex = (mapIndex >= 0 && mapIndex < _mapTable.Count && mapIndex != NO_MAP_STORED) ? mapIndex : NO_MAP;
            InitializeComponent();
            FillMaps();
        }

        private void InitializeComponent()
        {
            l_map = new Label { Text = "MAP", AutoSize = true, Location = new Point(8, 11) };
            cb_map = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(60, 8), Width = 160 };
            l_values = new Label { AutoSize = false, Location = new Point(8, 40), Size = new Size(212, 60) };

            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.White;
            ClientSize = new Size(230, 110);
            Controls.Add(l_map);
            Controls.Add(cb_map);
            Controls.Add(l_values);
            Name = "frmInternalConversionPanel";
            ResumeLayout(false);
        }

        private void FillMaps()
        {
            cb_map.Items.Add("-");
            for (int i = 0; i < _mapTable.Count; i++)
            {
                string name = string.IsNullOrEmpty(_mapTable[i].Name) ? "MAP " + (i + 1) : _mapTable[i].Name;
                cb_map.Items.Add(name);
            }
            // Setting the index before the handler is attached keeps the opening value from being
            // reported as a change.
            cb_map.SelectedIndex = _mapIndex + 1;
            ShowValues();
            cb_map.SelectedIndexChanged += cb_map_SelectedIndexChanged;
        }

        private void cb_map_SelectedIndexChanged(object sender, EventArgs e)
        {
            _mapIndex = cb_map.SelectedIndex - 1;
            ShowValues();
            UpdateMAPValue?.Invoke(_mapIndex, EventArgs.Empty);
        }

        /// <summary>
        /// Lists the map as "state -> value" pairs; states count from 1, as JalvirixMath.ApplyMAP
        /// reads them.
        /// </summary>
        private void ShowValues()
        {
            if (_mapIndex == NO_MAP || _mapTable[_mapIndex].Values == null)
            {
                l_values.Text = "";
                return;
            }
            BACnetMAPState map = _mapTable[_mapIndex];
            l_values.Text = string.Join("   ", map.Values.Take(map.ElementsCount).Select((v, i) => (i + 1) + " -> " + v));
        }
    }
}
