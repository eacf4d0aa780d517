/*
 * Holds one indoor or outdoor unit entry and converts it to and from a "Unit" XML element, a
 * three-cell DataGridView row and a copy of another entry. Every conversion takes an isIndoor flag
 * that decides whether IndoorUnitAddress or OutdoorUnitAddress is read or written under the single
 * "UnitAddress" attribute or address column. When loading, the other address is set to -1. The
 * cell order that GetMyRow builds must match the COL_ constants that UpdateInfoFromRow reads.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.MH
{
    public class MhUnit
    {
        #region Variables
        private const int COL_ENABLED = 0;
        private const int COL_UNIT_ADDRESS = 1;
        private const int COL_DESCRIPTION = 2;
        #endregion

        #region GetSet & Bindings
        /// <summary>
        /// Starts at -1, and neither the XML constructor nor UpdateInfoFromRow sets it, so only the
        /// copy constructor or a direct assignment changes it.
        /// </summary>
        public int MeterIndex { get; set; } = -1;
        public bool Enabled { get; set; }
        public bool IsIndoor { get; set; }
        public int Index { get; set; }
        public int IndoorUnitAddress { get; set; }
        public int OutdoorUnitAddress { get; set; }
        public string Description { get; set; }
        #endregion

        #region MHUnit
        public MhUnit(MhUnit baseObject)
        {
            IndoorUnitAddress = baseObject.IndoorUnitAddress;
            OutdoorUnitAddress = baseObject.OutdoorUnitAddress;
            Description = baseObject.Description;
            Enabled = baseObject.Enabled;
            IsIndoor = baseObject.IsIndoor;
            Index = baseObject.Index;
            MeterIndex = baseObject.MeterIndex;
        }

        public MhUnit()
        {
            // Both addresses stay at 0 here, unlike the XML and row paths, which put -1 in the
            // unused one.
            IsIndoor = true;
        }

        public MhUnit(XmlNode node, bool isIndoor)
        {
            // Enabled, Index, Description and UnitAddress must all be present, since a missing
            // attribute gives null and then .Value throws.
            Enabled = Convert.ToBoolean(node.Attributes["Enabled"].Value);
            Index = Convert.ToInt32(node.Attributes["Index"].Value);
            Description = node.Attributes["Description"].Value;
            if (isIndoor)
            {
                IndoorUnitAddress = Convert.ToInt32(node.Attributes["UnitAddress"].Value);
                // -1 marks the address that does not apply to this side.
                OutdoorUnitAddress = -1;
            }
            else
            {
                IndoorUnitAddress = -1;
                OutdoorUnitAddress = Convert.ToInt32(node.Attributes["UnitAddress"].Value);
            }

            IsIndoor = isIndoor;
        }

        /// <summary>
        ///     Creates a XmlNode based on the properties from this object
        /// </summary>
        /// <returns>node with all properties of this object</returns>
        internal XmlNode ToXml(XmlDocument xDoc, bool isIndoor)
        {
            // MeterIndex and IsIndoor are not written, so a reload only restores the right address
            // if it uses the same isIndoor flag.
            XmlElement node = xDoc.CreateElement("Unit");

            node.SetAttribute("Enabled", Enabled.ToString());
            node.SetAttribute("Index", Index.ToString());
            if (isIndoor)
            {
                node.SetAttribute("UnitAddress", (IndoorUnitAddress).ToString());
            }
            else
            {
                node.SetAttribute("UnitAddress", (OutdoorUnitAddress).ToString());
            }
            node.SetAttribute("Description", Description.ToString());
            return node;
        }

        internal DataGridViewRow GetMyRow(MhUnit mhUnit, bool isIndoor)
        {
            DataGridViewRow myRow = new DataGridViewRow();
            // Cell 0 holds the checkbox from mhUnit.Enabled, with a label one higher than the
            // index, so Index 0 shows "Unit 1". The address and description cells come from this
            // instance, not from mhUnit.
            myRow.Cells.Add(new DataGridViewCheckAndTextCell() { Value = mhUnit.Enabled, Text = "Unit " + (mhUnit.Index + 1) });
            if (isIndoor)
            {
                myRow.Cells.Add(new DataGridViewTextBoxCell() { Value = IndoorUnitAddress.ToString() });
            }
            else
            {
                myRow.Cells.Add(new DataGridViewTextBoxCell() { Value = OutdoorUnitAddress.ToString() });
            }
            myRow.Cells.Add(new DataGridViewTextBoxCell() { Value = Description.ToString() });

            return myRow;
        }

        internal void UpdateInfoFromRow(DataGridViewRow row, bool isIndoor)
        {
            int indexOffset = 0;
            // Only Enabled, the address and Description are taken from the row, so Index and
            // MeterIndex keep their values.
            Enabled = Convert.ToBoolean(row.Cells[COL_ENABLED].Value);
            if (isIndoor)
            {
                // Because indexOffset is 0, the cell value is stored as typed, and text that is
                // not a number makes Convert.ToInt32 throw.
                IndoorUnitAddress = Convert.ToInt32(row.Cells[COL_UNIT_ADDRESS].Value) - indexOffset;
                OutdoorUnitAddress = -1;
            }
            else
            {
                IndoorUnitAddress = -1;
                OutdoorUnitAddress = Convert.ToInt32(row.Cells[COL_UNIT_ADDRESS].Value) - indexOffset;
            }
            // An empty cell gives a null Value, which is stored as an empty string.
            Description = row.Cells[COL_DESCRIPTION].Value == null ? "" : row.Cells[COL_DESCRIPTION].Value.ToString();
        }
        #endregion
    }
}
