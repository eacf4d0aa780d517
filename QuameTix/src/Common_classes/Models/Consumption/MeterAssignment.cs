using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Forms.EnergyMeters;
using QuameTix.Protocols.FJ;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Common_classes.Models.Consumption
{
    /// <summary>
    /// Links one energy meter to a line or refrigerant system and a set of indoor units, builds its
    /// grid row for each gateway protocol, and saves and loads itself as an XML "Assignment"
    /// element.
    /// </summary>
    public class MeterAssignment
    {
        // Reassignment event handler
        public delegate void ReassignmentEventHandler<MyEventArgs>(object sender, MyEventArgs e);
        /// <summary>
        /// Raised after the indoor unit selector closes, with the meter index as sender and the
        /// line in the event args; it is invoked without a null check, so a handler must be
        /// attached before any selector button is clicked.
        /// </summary>
        public event ReassignmentEventHandler<MyEventArgs> Reassignment;

        // Private attributes class
        private const string METER_TEXT = "Meter";

        // Public classes attributes
        public int Line { get; set; }
        public int OUIndex { get; set; }
        public int MeterIndex { get; set; }
        public List<int> IUIndexes { get; set; }
        public List<int> UnitIdxs { get; set; }

        // ME
        public List<List<int>> AvailablesUnits { get; set; } // Passed by the external device

        // Constructor
        public MeterAssignment()
        {
            // -1 marks "no meter" and shows as "-" in every meter cell; IUIndexes and UnitIdxs
            // stay null here, so callers must set them before building a row or serialising.
            this.MeterIndex = -1;
        }

        // Copy constructor
        public MeterAssignment(MeterAssignment baseObject)
        {
            this.Line = baseObject.Line;
            this.OUIndex = baseObject.OUIndex;
            this.MeterIndex = baseObject.MeterIndex;
            // Both lists are copied, so editing the copy's unit lists leaves the source alone; a
            // null list in the source throws here.
            this.IUIndexes = baseObject.IUIndexes.ToList();
            this.UnitIdxs = baseObject.UnitIdxs.ToList();

            if (baseObject.AvailablesUnits != null)
            {
                // Only the outer list is copied; the inner lists stay shared with the source
                // object.
                this.AvailablesUnits = baseObject.AvailablesUnits.ToList();
            }
        }

        // Returns a class from an XML node
        public MeterAssignment(XmlNode node)
        {
            // A null node leaves every field at its default, with both lists null and MeterIndex 0
            // rather than -1.
            if (node != null)
            {
                // Line, OUIndex and MeterIndex are required attributes; a missing one throws when
                // its Value is read.
                this.Line = Convert.ToInt32(node.Attributes["Line"].Value);
                this.OUIndex = Convert.ToInt32(node.Attributes["OUIndex"].Value);
                this.MeterIndex = Convert.ToInt32(node.Attributes["MeterIndex"].Value);

                string IUIndexesString = XmlUtils.GetAttributeWithDefault(node, "IUIndexes", "");
                if (!string.IsNullOrEmpty(IUIndexesString))
                {
                    // Stored as comma-separated zero-based values, e.g. "0,3,4"; any blank or
                    // non-numeric entry makes int.Parse throw.
                    this.IUIndexes = (from idx in IUIndexesString.Split(',')
                                      select int.Parse(idx)).ToList();
                }
                else
                {
                    this.IUIndexes = new List<int>();
                }

                string UnitIdxsString = XmlUtils.GetAttributeWithDefault(node, "UnitIdxs", "");
                if (!string.IsNullOrEmpty(UnitIdxsString))
                {
                    this.UnitIdxs = (from idx in UnitIdxsString.Split(',')
                                     select int.Parse(idx)).ToList();
                }
                else
                {
                    this.UnitIdxs = new List<int>();
                }
            }
        }

        // Returns an XML node from this class
        internal XmlNode ToXML(XmlDocument xDoc)
        {
            XmlElement node = xDoc.CreateElement("Assignment");

            node.SetAttribute("Line", this.Line.ToString());
            node.SetAttribute("OUIndex", this.OUIndex.ToString());
            node.SetAttribute("MeterIndex", this.MeterIndex.ToString());
            // Written without an offset so that the constructor reads the same values back; an
            // empty list writes an empty attribute, which loads as an empty list.
            node.SetAttribute("IUIndexes", this.GetListString(this.IUIndexes));
            node.SetAttribute("UnitIdxs", this.GetListString(this.UnitIdxs));

            return node;
        }

        // Returns the data grid view row to be added to the assignments data grid view
        internal DataGridViewRow GetAssignmentRow(External_Protocol externalProtocol, List<EnergyMeter> meters, MeterInputMode inputMode, List<int> indexesIU = null)
        {
            DataGridViewRow row = new DataGridViewRow();

            // Line
            if (externalProtocol == External_Protocol.PA) // Only one effective line with PA protocol
            {
                DataGridViewCell lineCell = new DataGridViewTextBoxCell();
                lineCell.Value = this.Line + 1;
                row.Cells.Add(lineCell);
                lineCell.ReadOnly = true;
            }
            else if (externalProtocol == External_Protocol.ME || externalProtocol == External_Protocol.FUJITSU) // Selection between DI1 and DI2 lines for ME protocol
            {
                DataGridViewComboBoxCell lineCell = new DataGridViewComboBoxCell();
                lineCell.FlatStyle = FlatStyle.Flat;
                lineCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing; // Do not show the drop button when cell is not in edit mode
                this.PopulateLines(lineCell);
                // FUJITSU stores the line as the shown number itself (offset 0); ME stores it
                // zero-based and shows it plus one.
                if (externalProtocol == External_Protocol.FUJITSU)
                {
                    lineCell.Value = this.GetLineIndexCellText(this.Line, 0);
                }
                else
                {
                    lineCell.Value = this.GetLineIndexCellText(this.Line);
                }
                row.Cells.Add(lineCell);
                lineCell.ReadOnly = false;
            }

            // Outdoor unit
            if (externalProtocol != External_Protocol.ME && externalProtocol != External_Protocol.MH && externalProtocol != External_Protocol.MD && externalProtocol != External_Protocol.FUJITSU) // For the next protocols, this identifier is not required
            {
                bool compatibilityMode = externalProtocol == External_Protocol.SM || externalProtocol == External_Protocol.HITACHI; // Heat recovery compatibility
                DataGridViewCell OUCell = new DataGridViewTextBoxCell();
                // SM and HITACHI show the stored index as is, the others one-based; OUIndex 2
                // shows as "2" or "3".
                OUCell.Value = this.OUIndex + (compatibilityMode ? 0 : 1);
                row.Cells.Add(OUCell);
                OUCell.ReadOnly = true;
            }

            // Indoor unit indexes
            if (externalProtocol == External_Protocol.ME || externalProtocol == External_Protocol.MH || externalProtocol == External_Protocol.MD || externalProtocol == External_Protocol.FUJITSU) // MULTI-EXTERNAL allows availables list to choose units
            {
                DataGridViewTextButtonCell IUCell = new DataGridViewTextButtonCell();
                IUCell.ButtonClickHandler = (object sender, TextButton.TextButtonEventArgs e) =>
                {
                    // Assumes the button sits two levels below the DataGridView and that a cell is
                    // selected; otherwise the casts or SelectedCells[0] throw.
                    var element = (Control)sender;
                    var matrix = (DataGridView)element.Parent.Parent;
                    DataGridViewCell currentCell = matrix.SelectedCells[0];
                    DataGridViewRow currentRow = matrix.Rows[currentCell.RowIndex];

                    using (var q = new frmIndoorUnitSelector(this.MeterIndex, this.AvailablesUnits, this.UnitIdxs, this.Line, externalProtocol))
                    {
                        q.StartPosition = FormStartPosition.CenterParent;
                        // Cancelling keeps the previous selection, but the text is refreshed and
                        // Reassignment raised either way.
                        if (q.ShowDialog() == DialogResult.OK)
                        {
                            this.UnitIdxs = new List<int>();
                            this.UnitIdxs = q.SelectedIndexes;
                        }
                        if (this.UnitIdxs.Count == 0)
                        {
                            e.Text = "-";
                        }
                        else
                        {
                            // Shown one-based, so the stored 0,2 appears as "1,3".
                            e.Text = this.GetListString(this.UnitIdxs, 1);
                        }
                        e.Handled = true;
                        this.Reassignment(this.MeterIndex, new MyEventArgs(this.Line));
                    }
                };
                if (this.UnitIdxs.Count == 0)
                {
                    IUCell.Value = "-";
                }
                else
                {
                    // ME displays UnitIdxs while MH, MD and FUJITSU display IUIndexes, so the
                    // shown list depends on which list the protocol fills.
                    if (externalProtocol == External_Protocol.ME)
                    {
                        IUCell.Value = this.GetListString(this.UnitIdxs, 1); // Units in other format
                    }
                    else if(externalProtocol == External_Protocol.FUJITSU)
                    {
                        IUCell.Value = this.GetListString(this.IUIndexes, 0); // Units in other format
                    }
                    else if (externalProtocol == External_Protocol.MD || externalProtocol == External_Protocol.MH)
                    {
                        IUCell.Value = this.GetListString(this.IUIndexes, 0); // Units in other format
                    }
                    else
                    {
                        IUCell.Value = this.GetListString(this.IUIndexes, 1); // Units in "normal" format
                    }
                }
                row.Cells.Add(IUCell);
            }
            else // For the next protocols, this identifier is not required
            {
                bool compatibilityMode = externalProtocol == External_Protocol.SM || externalProtocol == External_Protocol.HITACHI; // Heat recovery compatibility
                DataGridViewCell IUCell = new DataGridViewTextBoxCell();
                IUCell.Value = this.GetListString(this.IUIndexes, compatibilityMode ? 0 : 1);
                row.Cells.Add(IUCell);
                IUCell.ReadOnly = true;
            }

            // Meter index
            DataGridViewComboBoxCell meterIndexCell = new DataGridViewComboBoxCell();
            meterIndexCell.FlatStyle = FlatStyle.Flat;
            meterIndexCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing; // Do not show the drop button when cell is not in edit mode
            this.PopulateMetersCell(meterIndexCell, meters);
            // The value must equal one of the item strings that PopulateMetersCell added, or the
            // combo cell reports an invalid value; a MeterIndex at or past meters.Count has no
            // matching item.
            meterIndexCell.Value = this.GetMeterIndexCellText(this.MeterIndex);
            row.Cells.Add(meterIndexCell);
            // Read-only for protocols that choose units through the selector; the meter is set
            // from outside for these.
            meterIndexCell.ReadOnly = externalProtocol == External_Protocol.ME || externalProtocol == External_Protocol.MH || externalProtocol == External_Protocol.MD || externalProtocol == External_Protocol.FUJITSU; // Allows external protocols to rewrite meters

            // Meter IP address, BACnet object ID
            if (inputMode == MeterInputMode.IP_ADDRESS)
            {
                DataGridViewCell meterAttributeCell = new DataGridViewTextBoxCell();
                // Both meter text helpers index meters directly, so MeterIndex must be -1 or
                // within meters.Count.
                meterAttributeCell.Value = this.GetMeterIpCellText(meters);
                row.Cells.Add(meterAttributeCell);
                meterAttributeCell.ReadOnly = true;
            }
            else
            {
                DataGridViewCell meterAttributeCell = new DataGridViewTextBoxCell();
                meterAttributeCell.Value = this.GetMeterBICellText();
                row.Cells.Add(meterAttributeCell);
                meterAttributeCell.ReadOnly = true;
            }

            // Meter name (as an attribute, not as an ID)
            DataGridViewCell meterReadingCell = new DataGridViewTextBoxCell();
            meterReadingCell.Value = this.GetMeterDescriptionCellText(meters);
            row.Cells.Add(meterReadingCell);
            meterReadingCell.ReadOnly = true;

            return row;
        }

        // Returns the data grid view row to be added to the assignments data grid view (FUJITSU protocol)
        internal DataGridViewRow GetAssignmentRow(External_Protocol externalProtocol, List<EnergyMeter> meters, MeterInputMode inputMode, List<FjAirUnit> airUnits)
        {
            DataGridViewRow row = new DataGridViewRow();
            DataGridViewCell addressCell;

            // Refrigerant system (replaces outdoor unit)
            DataGridViewComboBoxCell refCell = new DataGridViewComboBoxCell();
            refCell.FlatStyle = FlatStyle.Flat;
            refCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing; // Do not show the drop button when cell is not in edit mode
            this.PopulateRefSys(refCell, airUnits);
            refCell.Value = this.GetRefSysIndexCellText(airUnits);
            row.Cells.Add(refCell);
            refCell.ReadOnly = false;

            DataGridViewTextButtonCell IUCell = new DataGridViewTextButtonCell();
            IUCell.ButtonClickHandler = (object sender, TextButton.TextButtonEventArgs e) =>
            {
                // Line -1 means no refrigerant system is chosen, so the selector is not opened.
                if (this.Line == -1) { return; }

                var element = (Control)sender;
                var matrix = (DataGridView)element.Parent.Parent;
                DataGridViewCell currentCell = matrix.SelectedCells[0];
                DataGridViewRow currentRow = matrix.Rows[currentCell.RowIndex];

                var localCins = (from c in airUnits
                                 where c.IsIndoor && c.Enabled
                                 select c.RefrigID).Distinct().ToList();

                // Line here is a position in the distinct list of refrigerant IDs of enabled
                // indoor units, not the ID itself; if the units changed since the row was built,
                // this can be out of range.
                int refridIdx = localCins[this.Line];

                using (var q = new frmIndoorUnitSelector(this.MeterIndex, this.AvailablesUnits, this.UnitIdxs, this.Line, externalProtocol, refridIdx))
                {
                    q.StartPosition = FormStartPosition.CenterParent;
                    if (q.ShowDialog() == DialogResult.OK)
                    {
                        this.UnitIdxs = new List<int>();
                        this.UnitIdxs = q.SelectedIndexes;
                    }
                    e.Handled = true;
                    this.Reassignment(this.MeterIndex, new MyEventArgs(this.Line));
                }
            };

            // The button shows IUIndexes without an offset, and the selector only updates
            // UnitIdxs, so this cell text is not refreshed after a selection.
            if (this.IUIndexes.Count == 0)
            {
                IUCell.Value = "-";
            }
            else
            {
                {
                    IUCell.Value = this.GetListString(this.IUIndexes, 0); // Units in other format
                }
            }
            row.Cells.Add(IUCell);

            // Meter index
            DataGridViewComboBoxCell meterIndexCell = new DataGridViewComboBoxCell();
            meterIndexCell.FlatStyle = FlatStyle.Flat;
            meterIndexCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing; // Do not show the drop button when cell is not in edit mode
            this.PopulateMetersCell(meterIndexCell, meters);
            meterIndexCell.Value = this.GetMeterIndexCellText(this.MeterIndex);
            row.Cells.Add(meterIndexCell);
            // Always read-only in this layout, whatever the protocol.
            meterIndexCell.ReadOnly = true; // Allows external protocols to rewrite meters

            // Meter IP address, BACnet object ID
            if (inputMode == MeterInputMode.IP_ADDRESS)
            {
                addressCell = new DataGridViewTextBoxCell();
                addressCell.Value = this.GetMeterIpCellText(meters);
                row.Cells.Add(addressCell);
                addressCell.ReadOnly = true;
            }
            else
            {
                addressCell = new DataGridViewTextBoxCell();
                addressCell.Value = this.GetMeterBICellText();
                row.Cells.Add(addressCell);
                addressCell.ReadOnly = true;
            }

            // Meter name (as an attribute, not as an ID)
            addressCell = new DataGridViewTextBoxCell();
            addressCell.Value = this.GetMeterDescriptionCellText(meters);
            row.Cells.Add(addressCell);
            addressCell.ReadOnly = true;

            return row;
        }

        // Returns the meter list as a string
        private string GetListString(List<int> list, int offset = 0)
        {
            // Builds a shifted copy so the stored list stays unchanged; an empty list returns an
            // empty string.
            List<int> list2 = new List<int>();
            for(int i = 0; i < list.Count; i++)
            {
                list2.Add(list[i] + offset);
            }

            return string.Join(",", list2.ToArray());
        }

        // Populate meters combo box cell
        private void PopulateMetersCell(DataGridViewComboBoxCell cellCombo, List<EnergyMeter> meters)
        {
            for (int i = 0; i < meters.Count; i++)
            {
                cellCombo.Items.Add(this.GetMeterIndexCellText(i));
            }

            // None available
            cellCombo.Items.Add("-");
        }

        // Returns the meter index as a string
        private string GetMeterIndexCellText(int meterIndex)
        {
            if (meterIndex == -1) // Undefined
            {
                return "-";
            }
            else // Correct
            {
                // Meter 0 shows as "Meter 1"; SetMeterIndexFromString relies on this exact format.
                return METER_TEXT + " " + (meterIndex + 1).ToString();
            }
        }

        // Returns the line index as a string
        private string GetLineIndexCellText(int lineIndex, int offline = 1)
        {
            if (lineIndex == -1) // Undefined
            {
                return "-";
            }
            else // Correct
            {
                // The default offset 1 shows zero-based lines one-based; offset 0 shows the stored
                // value unchanged.
                return (lineIndex + offline).ToString();
            }
        }

        // Returns the refrigerant system index as a string
        public string GetRefSysIndexCellText(List<FjAirUnit> airUnits)
        {
            if (this.Line != -1) // Correct
            {
                // Gets the index in the dataset
                var localCins = (from c in airUnits
                                 where c.IsIndoor && c.Enabled
                                 select c.RefrigID).Distinct().ToList();

                // Verify the index is inside of the list
                if (localCins.Count <= this.Line)
                {
                    return "-"; // Undefined
                }
                return localCins[this.Line].ToString();
            }
            else
            {
                return "-"; // Undefined
            }
        }

        // Populate lines combo box cell
        private void PopulateLines(DataGridViewComboBoxCell cellCombo)
        {
            // Only two line choices are offered, so a stored Line outside 0..1 (or 1..2 with
            // offset 0) has no matching item.
            cellCombo.Items.Add(1.ToString());
            cellCombo.Items.Add(2.ToString());
        }

        // Populate refrigerant systems combo box cell
        private void PopulateRefSys(DataGridViewComboBoxCell cellCombo, List<FjAirUnit> airUnits)
        {
            // Populates using the refrigerant systems in the dataset
            var localCins = (from c in airUnits
                             where c.IsIndoor && c.Enabled
                             select c.RefrigID).Distinct().ToList();

            foreach (var item in localCins)
            {
                cellCombo.Items.Add(item.ToString());
            }

            // None available
            cellCombo.Items.Add("-");
        }

        // Set the index from the string in the cell
        internal void SetMeterIndexFromString(string indexString)
        {
            if (indexString == "-") // Undefined
            {
                this.MeterIndex = -1;
            }
            else // Correct
            {
                // Skips "Meter " (the text plus one space) and converts back to zero-based: "Meter
                // 3" gives 2; any other format throws.
                this.MeterIndex = Convert.ToInt32(indexString.Substring(METER_TEXT.Length + 1)) - 1;
            }
        }

        /// <summary>
        /// Takes the position in the refrigerant system list, not a string; -1 clears the
        /// assignment.
        /// </summary>
        internal void SetRefIndexFromString(int refIdIndex)
        {
            if (refIdIndex == -1) // Undefined
            {
                this.Line = -1;

                // Clean list since nothing has been selected
                this.UnitIdxs = new List<int>();
                this.IUIndexes = new List<int>();
            }
            else // Correct
            {
                // Check that it is a different value to the current one for cleaning
                if (this.Line != refIdIndex)
                {
                    // Clean list since nothing has been selected
                    this.UnitIdxs = new List<int>();
                    this.IUIndexes = new List<int>();
                }
                this.Line = refIdIndex;
            }
        }

        // Set the index from the string in the cell
        internal void SetLineIndexFromString(string indexString, int offset)
        {
            if (indexString == "-") // Undefined
            {
                // Unlike the other setters, "-" leaves the unit lists as they are.
                this.Line = -1;
            }
            else // Correct
            {
                // Check that it is a different value to the current one for cleaning
                if (this.Line != Convert.ToInt32(indexString) - offset)
                {
                    // Clean list since nothing has been selected
                    this.UnitIdxs = new List<int>();
                    this.IUIndexes = new List<int>();
                }

                this.Line = Convert.ToInt32(indexString) - offset;
            }
        }

        // Returns the meter description
        public string GetMeterDescriptionCellText(List<EnergyMeter> meters)
        {
            if (this.MeterIndex == -1) // Undefined
            {
                return "-";
            }
            else // Correct
            {
                // Assumes the meters list still holds MeterIndex; a meter removed after assignment
                // makes this throw.
                return meters[this.MeterIndex].Description;
            }
        }

        // Returns the meter BACnet object ID
        public string GetMeterBICellText()
        {
            if (this.MeterIndex == -1) // Undefined
            {
                return "-";
            }
            else // Correct
            {
                // The object ID follows the one-based meter number, e.g. index 4 gives "5".
                return (this.MeterIndex + 1).ToString();
            }
        }

        // Returns the meter indoor units
        public string GetMeterIUIndexes()
        {
            if (this.MeterIndex == -1) // Undefined
            {
                return "-";
            }
            else // Correct
            {
                return this.GetListString(this.IUIndexes, 1);
            }
        }

        // Returns the meter IP address
        public string GetMeterIpCellText(List<EnergyMeter> meters)
        {
            if (this.MeterIndex == -1) // Undefined
            {
                return "-";
            }
            else // Correct
            {
                return meters[this.MeterIndex].IpAddress;
            }
        }
    }
}
