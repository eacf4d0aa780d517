/*
 * Represents one BDT table entry: an enable flag, IP, port, mask and description, plus a flag that
 * locks the IP. Entries round-trip through the attributes of a BDTObject element and through a
 * five-cell DataGridView row. GetBdtRow and UpdateValuesFromRow rely on the same column order:
 * enabled, IP, port, mask, description. HasValidFields checks an entry after its row has been read
 * back.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Net;

namespace QuameTix.Protocols.BAC
{
    public class BacBDTObject
    {
        public bool FixedIp { get; set; }
        public string Ip { get; set; }
        public string Port { get; set; }
        public string Mask { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }

        public BacBDTObject()
        {
        }

        public BacBDTObject(XmlNode bdtNode)
        {
            // FixedIp is optional and defaults to false. The other five attributes must be
            // present, since a missing one makes the indexer return null and the read throws.
            // Enabled is parsed by Convert.ToBoolean, matching the True/False text ToXml writes.
            this.FixedIp = XmlUtils.GetAttributeWithDefault(bdtNode, "FixedIp", false);
            this.Enabled = Convert.ToBoolean(bdtNode.Attributes["Enabled"].Value);
            this.Ip = bdtNode.Attributes["IP"].Value.ToString();
            this.Port = bdtNode.Attributes["Port"].Value.ToString();
            this.Mask = bdtNode.Attributes["Mask"].Value.ToString();
            this.Description = bdtNode.Attributes["Description"].Value.ToString();
        }

        internal DataGridViewRow GetBdtRow(bool isFirstBdt)
        {
            DataGridViewRow row = new DataGridViewRow();

            DataGridViewCheckBoxCell cbCell = new DataGridViewCheckBoxCell();
            DataGridViewTextBoxCell tbCell = new DataGridViewTextBoxCell();
            cbCell.Value = Enabled;
            row.Cells.Add(cbCell);
            
            // The first entry keeps its enable box and port fixed, so only the IP (unless FixedIp
            // is set), mask and description stay editable there.
            if (isFirstBdt)
                cbCell.ReadOnly = true;

            tbCell.Value = Ip;
            row.Cells.Add(tbCell);
            
            // tbCell still refers to the IP cell here; it is replaced with a new cell just below,
            // so this check must stay before that.
            if (FixedIp)
                tbCell.ReadOnly = true;

            tbCell = new DataGridViewTextBoxCell() { Value = Port };
            row.Cells.Add(tbCell);
            
            if (isFirstBdt)
                tbCell.ReadOnly = true;

            tbCell = new DataGridViewTextBoxCell() { Value = Mask };
            row.Cells.Add(tbCell);
            
            tbCell = new DataGridViewTextBoxCell() { Value = Description };
            row.Cells.Add(tbCell);
            return row;
        }

        internal XmlNode ToXml(XmlDocument xDoc)
        {
            XmlElement xNode = xDoc.CreateElement("BDTObject");
            xNode.SetAttribute("Enabled", Enabled.ToString());
            xNode.SetAttribute("IP", Ip);
            xNode.SetAttribute("Port", Port);
            xNode.SetAttribute("Mask", Mask);
            xNode.SetAttribute("Description", Description);
            xNode.SetAttribute("FixedIp", FixedIp.ToString());

            return xNode;
        }

        internal void UpdateValuesFromRow(DataGridViewRow row)
        {
            // Cell 0 must hold a bool, because a null there makes the unboxing cast throw. Empty
            // text cells become empty strings, never null, which lets HasValidFields call
            // Port.ToString safely.
            this.Enabled = (bool)row.Cells[0].Value;
            if (row.Cells[1].Value != null)
            {
                this.Ip = row.Cells[1].Value.ToString();
            }
            else
            {
                Ip = "";
            }
            this.Port = row.Cells[2].Value != null ? row.Cells[2].Value.ToString() : "";
            this.Mask = row.Cells[3].Value != null ? row.Cells[3].Value.ToString() : "";
            this.Description = row.Cells[4].Value != null ? row.Cells[4].Value.ToString() : "";
        }

        internal bool HasValidFields()
        {
            // Disabled entries pass whatever their fields contain.
            if (Enabled)
            {
                IPAddress ip;
                if (!IPAddress.TryParse(Ip, out ip))
                {
                    return false;
                }
                else if (!IPAddress.TryParse(Mask, out ip))
                {
                    return false;
                }
                else
                {
                    ushort port;
                    // ushort limits the port to 0–65535: "47808" passes, while "70000" and ""
                    // fail.
                    if (!ushort.TryParse(Port.ToString(), out port))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
