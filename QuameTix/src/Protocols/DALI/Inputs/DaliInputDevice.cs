using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.DALI.Inputs
{
    /// <summary>
    /// A bus input device (a control device with its own short address) and the instances it
    /// holds.
    /// </summary>
    public class DaliInputDevice
    {
        /// <summary>
        /// Identifier of the device inside its port. Signals refer to the device through it.
        /// </summary>
        public int Idx { get; set; }

        public string Description { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// Short address on the bus, -1 when the device has none.
        /// </summary>
        public int ShortAddress { get; set; }

        public List<DaliInstance> Instances { get; set; }

        public DaliInputDevice()
        {
            Description = "";
            ShortAddress = -1;
            Instances = new List<DaliInstance>();
        }

        /// <summary>
        /// The instances are copied one by one, so editing the copy leaves the original untouched.
        /// </summary>
        public DaliInputDevice(DaliInputDevice baseObject)
        {
            Idx = baseObject.Idx;
            Description = baseObject.Description;
            Enabled = baseObject.Enabled;
            ShortAddress = baseObject.ShortAddress;
            Instances = new List<DaliInstance>();
            foreach (DaliInstance instance in baseObject.Instances)
            {
                Instances.Add(new DaliInstance(instance));
            }
        }

        /// <summary>
        /// Reads the element written by ToXML. Missing attributes fall back to the defaults of the
        /// parameterless constructor.
        /// </summary>
        public DaliInputDevice(XmlNode inputDeviceNode) : this()
        {
            Idx = XmlUtils.GetAttributeWithDefault(inputDeviceNode, "Idx", 0);
            Description = XmlUtils.GetAttributeWithDefault(inputDeviceNode, "Description", "");
            Enabled = XmlUtils.GetAttributeWithDefault(inputDeviceNode, "Enabled", false);
            ShortAddress = XmlUtils.GetAttributeWithDefault(inputDeviceNode, "ShortAddress", -1);

            XmlNode instancesNode = inputDeviceNode.SelectSingleNode("Instances");
            if (instancesNode != null)
            {
                foreach (XmlNode instanceNode in instancesNode.SelectNodes("Instance"))
                {
                    Instances.Add(new DaliInstance(instanceNode));
                }
            }
        }

        internal XmlNode ToXML(XmlDocument xDoc, CultureInfo cultureInfo)
        {
            XmlElement el = xDoc.CreateElement("InputDevice");
            el.SetAttribute("Idx", Idx.ToString());
            el.SetAttribute("Description", Description);
            el.SetAttribute("Enabled", Enabled.ToString());
            el.SetAttribute("ShortAddress", ShortAddress.ToString());

            XmlElement instancesNode = xDoc.CreateElement("Instances");
            foreach (DaliInstance instance in Instances)
            {
                instancesNode.AppendChild(instance.ToXML(xDoc, cultureInfo));
            }
            el.AppendChild(instancesNode);
            return el;
        }

        /// <summary>
        /// One row of the commissioning input device grid per instance. Cells: description, device
        /// position (index), instance position, short address, instance number, type, Get, Set,
        /// identify, calibration and a progress cell. Cells 1 and 2 are the positions the grid
        /// handlers read back. Without a short address the buttons are replaced by dashes, and
        /// only light instances get a calibration button.
        /// </summary>
        internal List<DataGridViewRow> GetDiscoverRows(int index)
        {
            List<DataGridViewRow> rows = new List<DataGridViewRow>();

            for (int i = 0; i < Instances.Count; i++)
            {
                DaliInstance instance = Instances[i];
                DataGridViewRow newRow = new DataGridViewRow();
                // Grey marks an instance with changes not yet sent.
                Color backgroundColor = instance.ModifiedToSend ? Color.LightGray : Color.White;

                AddTextCell(newRow, Description + " - " + instance.Description, backgroundColor);
                AddTextCell(newRow, index.ToString(), backgroundColor);
                AddTextCell(newRow, i.ToString(), backgroundColor);
                AddTextCell(newRow, JalvirixDali.GetStringFromShortAddress(ShortAddress), backgroundColor);
                AddTextCell(newRow, JalvirixDali.GetStringFromShortAddress(instance.InstanceNumber), backgroundColor);
                AddTextCell(newRow, JalvirixDali.GetInstanceTypeString(instance.Type), backgroundColor);

                bool addressed = ShortAddress != -1 && instance.InstanceNumber != -1;
                AddButtonOrDash(newRow, addressed, "Get", Properties.Resources.tooltip_dl_b_cellGet, backgroundColor);
                AddButtonOrDash(newRow, addressed, "Set", Properties.Resources.tooltip_dl_b_cellSet, backgroundColor);
                AddButtonOrDash(newRow, addressed, External.Comissioning.Resources.text_identify, Properties.Resources.tooltip_dl_b_cellWink, backgroundColor);
                AddButtonOrDash(newRow, addressed && instance.Type == DaliInstanceType.LIGHT, External.Comissioning.Resources.text_calibration, "", backgroundColor);

                DataGridViewProgressCell progressCell = new DataGridViewProgressCell();
                progressCell.ProgressBarStyle = ProgressBarStyle.Continuous;
                progressCell.Value = 0;
                newRow.Cells.Add(progressCell);

                rows.Add(newRow);
            }

            return rows;
        }

        private static void AddTextCell(DataGridViewRow row, string value, Color backgroundColor)
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            cell.Value = value;
            cell.Style.BackColor = backgroundColor;
            row.Cells.Add(cell);
            cell.ReadOnly = true;
        }

        private static void AddButtonOrDash(DataGridViewRow row, bool asButton, string text, string toolTip, Color backgroundColor)
        {
            if (asButton)
            {
                DataGridViewCell buttonCell = new DataGridViewButtonCell();
                buttonCell.Value = text;
                buttonCell.ToolTipText = toolTip;
                row.Cells.Add(buttonCell);
            }
            else
            {
                AddTextCell(row, "-", backgroundColor);
            }
        }
    }
}
