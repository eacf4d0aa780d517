using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.MB.Internal
{
    /// <summary>
    /// One extra Modbus slave address of the gateway in multiple-slave mode. Its signals are the
    /// enabled signals whose SlaveIndex is this slave's position in MbSlavesArray; IndexFirst and
    /// IndexLast hold the first and last of them in EnabledMbsObjects (-1 when it has none).
    /// </summary>
    public class MBSlave
    {
        public int Address { get; set; }
        public string Description { get; set; }
        public int IndexFirst { get; set; } = -1;
        public int IndexLast { get; set; } = -1;

        public MBSlave()
        {
            Description = "";
        }

        /// <summary>
        /// Reads a slave written by ToXml; a missing attribute gives address 0 or an empty text.
        /// </summary>
        public MBSlave(XmlNode node)
        {
            Address = XmlUtils.GetAttributeWithDefault(node, "Address", 0);
            Description = XmlUtils.GetAttributeWithDefault(node, "Description", "");
        }

        internal XmlNode ToXml(XmlDocument xDoc)
        {
            XmlElement node = xDoc.CreateElement("MBSlave");
            node.SetAttribute("Address", Address.ToString());
            node.SetAttribute("Description", Description);
            return node;
        }

        /// <summary>
        /// Finds this slave's first and last signal in the enabled list, which must already be in
        /// its final order.
        /// </summary>
        public void SetIndexFirstLast(int slaveIndex, List<MbsObject> enabledObjects)
        {
            IndexFirst = enabledObjects.FindIndex(x => x.SlaveIndex == slaveIndex);
            IndexLast = enabledObjects.FindLastIndex(x => x.SlaveIndex == slaveIndex);
        }

        /// <summary>
        /// Array item of the slaves node: tag 1 the address (one byte), tags 2 and 3 the first and
        /// last signal index (two bytes, most significant first), left out when it has no signals.
        /// </summary>
        internal List<XblElement> GenerateXblItem()
        {
            List<XblElement> xbl = new List<XblElement>();

            byte[] bytes = new byte[] { BitConverter.GetBytes(Address)[0] };
            xbl.Add(new XblNode(1, (uint)bytes.Length, bytes));

            if (IndexFirst != -1)
            {
                bytes = BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)IndexFirst));
                xbl.Add(new XblNode(2, (uint)bytes.Length, bytes));
                bytes = BitConverter.GetBytes(XBLParser.ReverseBytes((ushort)IndexLast));
                xbl.Add(new XblNode(3, (uint)bytes.Length, bytes));
            }
            return xbl;
        }

        /// <summary>
        /// Row of the slaves summary grid: address and description. The row's Tag is the slave's
        /// position in the list.
        /// </summary>
        public DataGridViewRow GetSlaveRow(int index)
        {
            DataGridViewRow row = new DataGridViewRow();
            row.Cells.Add(new DataGridViewTextBoxCell { Value = Address });
            row.Cells.Add(new DataGridViewTextBoxCell { Value = Description });
            row.Tag = index;
            return row;
        }
    }
}
