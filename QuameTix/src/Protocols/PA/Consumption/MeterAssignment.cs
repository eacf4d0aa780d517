/*
 * Links one line and OUIndex pair to an energy meter by the meter's position in a meter list, with
 * -1 meaning no meter. The pair is read from and written to an Assignment XML element and shown as
 * a grid row whose combo cell lists the meters by text. SetMeterIndexFromString turns the text
 * picked in that cell back into the index, so both sides must keep the same "Meter N" format.
 */
using QuameTix.Protocols.MB;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.PA.Consumption
{
    public class MeterAssignment
    {
        /// <summary>
        /// Prefix of each combo item; SetMeterIndexFromString skips its length plus one for the
        /// space before parsing the number.
        /// </summary>
        private const string METER_TEXT = "Meter";

        public int Line { get; set; }
        public int OUIndex { get; set; }
        public int MeterIndex { get; set; }

        public MeterAssignment()
        {
            // -1 is the no-meter marker that every text getter here and PopulateMBMArrays test
            // for.
            MeterIndex = -1;
        }

        public MeterAssignment(MeterAssignment baseObject)
        {
            Line = baseObject.Line;
            OUIndex = baseObject.OUIndex;
            MeterIndex = baseObject.MeterIndex;
        }

        public MeterAssignment(XmlNode node)
        {
            // With a null node all three values stay 0, unlike the -1 the default constructor
            // gives MeterIndex.
            if (node != null)
            {
                Line = Convert.ToInt32(node.Attributes["Line"].Value);
                OUIndex = Convert.ToInt32(node.Attributes["OUIndex"].Value);
                MeterIndex = Convert.ToInt32(node.Attributes["MeterIndex"].Value);
            }
        }

        internal XmlNode ToXML(XmlDocument xDoc)
        {
            XmlElement myXmlNode;

            myXmlNode = xDoc.CreateElement("Assignment");
            myXmlNode.SetAttribute("Line", Line.ToString());
            myXmlNode.SetAttribute("OUIndex", OUIndex.ToString());
            myXmlNode.SetAttribute("MeterIndex", MeterIndex.ToString());

            return myXmlNode;
        }

        /// <summary>
        /// Builds five cells in the order the grid columns expect: Line and OUIndex shown
        /// one-based, the editable meter combo, then the chosen meter's IP address and description,
        /// both read-only and shown as "-" when no meter is set.
        /// </summary>
        internal DataGridViewRow GetAssignmentRow(List<PAEnergyMeter> meters)
        {
            DataGridViewRow newRow = new DataGridViewRow();

            DataGridViewCell lineCell = new DataGridViewTextBoxCell() { Value = Line + 1 };
            newRow.Cells.Add(lineCell);
            lineCell.ReadOnly = true;

            DataGridViewCell ouCell = new DataGridViewTextBoxCell() { Value = OUIndex + 1 };
            newRow.Cells.Add(ouCell);
            ouCell.ReadOnly = true;

            DataGridViewComboBoxCell metersCell = new DataGridViewComboBoxCell();
            metersCell.FlatStyle = FlatStyle.Flat;
            metersCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            PopulateMetersCell(metersCell, meters);
            // Uses the same text as the items, so the value matches one of them.
            metersCell.Value = GetMeterIndexCellText(MeterIndex);
            newRow.Cells.Add(metersCell);

            DataGridViewCell ipCell = new DataGridViewTextBoxCell() { Value = GetMeterIpCellText(meters) };
            newRow.Cells.Add(ipCell);
            ipCell.ReadOnly = true;

            DataGridViewCell descriptionCell = new DataGridViewTextBoxCell() { Value = GetMeterDescriptionCellText(meters) };
            newRow.Cells.Add(descriptionCell);
            descriptionCell.ReadOnly = true;

            return newRow;
        }

        private void PopulateMetersCell(DataGridViewComboBoxCell cellCombo, List<PAEnergyMeter> meters)
        {
            for (int i = 0; i < meters.Count; i++)
            {
                cellCombo.Items.Add(GetMeterIndexCellText(i));
            }

            // The "-" item comes last and maps back to -1 in SetMeterIndexFromString.
            cellCombo.Items.Add("-");
        }
        private string GetMeterIndexCellText(int meterIndex)
        {
            if (meterIndex == -1)
            {
                return "-";
            }

            return METER_TEXT + " " + (meterIndex + 1).ToString();
        }

        internal void SetMeterIndexFromString(string indexString)
        {
            if (indexString == "-")
            {
                MeterIndex = -1;
                return;
            }

            // Example: "Meter 3" gives the substring "3" after skipping six characters, so
            // MeterIndex becomes 2.
            MeterIndex = Convert.ToInt32(indexString.Substring(METER_TEXT.Length + 1)) - 1;
        }

        public string GetMeterDescriptionCellText(List<PAEnergyMeter> meters)
        {
            if (MeterIndex == -1)
            {
                return "-";
            }

            // Indexes meters directly, so MeterIndex must lie within the list or an
            // ArgumentOutOfRangeException is thrown.
            return meters[MeterIndex].Description;
        }

        public string GetMeterIpCellText(List<PAEnergyMeter> meters)
        {
            if (MeterIndex == -1)
            {
                return "-";
            }

            return meters[MeterIndex].IpAddress;
        }

    }
}
