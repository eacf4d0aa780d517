/*
 * Describes one poll block of an external Modbus master: the register range RegStart to RegStop,
 * read with one Function from one device picked by PortIndex and DeviceIndex, plus the index range
 * IndexFirst to IndexLast. GetMyRow turns the record into a grid row and calls GetDeviceCellValue
 * to label the device from the protocol's enabled RTU and TCP node lists. Both indexes are looked
 * up in those lists as they stand when the row is built, so they must still point to existing
 * entries.
 */
using QuameTix.Protocols.MB.External;
using System;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix.Protocols.MB
{
    public class PollRecord
    {
        /// <summary>
        /// Joins the transport, the port or node description and the device name, giving a cell
        /// text such as "RTU // Port A // " followed by the device name.
        /// </summary>
        const string CELL_DEVICE_SEPARATOR = " // ";

        public int IndexFirst { get; set; }
        public int IndexLast { get; set; }
        public int RegStart { get; set; }
        public int RegStop { get; set; }
        public int DeviceIndex { get; set; }
        public int PortIndex { get; set; }
        public ModbusFunction Function { get; set; }
        public bool IsDualPollRecord { get; set; }

        /// <summary>
        /// IsDualPollRecord and PortIndex are not copied, so the copy has PortIndex 0 and the flag
        /// false.
        /// </summary>
        public PollRecord(PollRecord baseObject)
        {
            this.DeviceIndex = baseObject.DeviceIndex;
            this.Function = baseObject.Function;
            this.IndexFirst = baseObject.IndexFirst;
            this.IndexLast = baseObject.IndexLast;
            this.RegStart = baseObject.RegStart;
            this.RegStop = baseObject.RegStop;
        }

        /// <summary>
        /// All properties keep their defaults: zero for the numbers, false for the flag and the
        /// zero value of the enum for Function.
        /// </summary>
        public PollRecord()
        { }

        /// <summary>
        /// Cells are added in a fixed order (row number, device, function, start register, register
        /// count, IndexFirst, IndexLast), so the grid's columns must follow it. rowIndex is shown
        /// exactly as passed, and every cell is read-only.
        /// </summary>
        internal DataGridViewRow GetMyRow(int rowIndex, ExternalMbm mbmProtocol)
        {
            DataGridViewRow row = new DataGridViewRow();

            DataGridViewCell cellText = new DataGridViewTextBoxCell();
            cellText.Value = rowIndex.ToString();
            cellText.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellText);
            cellText.ReadOnly = true;

            cellText = new DataGridViewTextBoxCell();
            cellText.Value = GetDeviceCellValue(mbmProtocol);
            row.Cells.Add(cellText);
            cellText.ReadOnly = true; ;

            cellText = new DataGridViewTextBoxCell();
            cellText.Value = IntesisMb.GetFunctionFromIndex(this.Function);
            row.Cells.Add(cellText);
            cellText.ReadOnly = true;

            cellText = new DataGridViewTextBoxCell();
            cellText.Value = RegStart.ToString();
            cellText.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellText);
            cellText.ReadOnly = true;

            cellText = new DataGridViewTextBoxCell();
            // Register count is inclusive: RegStart 10 and RegStop 19 give 10.
            cellText.Value = (RegStop - RegStart + 1).ToString();
            cellText.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellText);
            cellText.ReadOnly = true;

            cellText = new DataGridViewTextBoxCell();
            cellText.Value = IndexFirst.ToString();
            cellText.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellText);
            cellText.ReadOnly = true;
            
            cellText = new DataGridViewTextBoxCell();
            cellText.Value = IndexLast.ToString();
            cellText.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            row.Cells.Add(cellText);
            cellText.ReadOnly = true;

            return row;
        }

        /// <summary>
        /// PortIndex counts enabled RTU ports first and then TCP nodes: with 2 RTU ports, PortIndex
        /// 3 is TCP node 1.
        /// </summary>
        internal string GetDeviceCellValue(ExternalMbm mbmProtocol)
        {
            string deviceValue;

            if (PortIndex < mbmProtocol.EnabledRtuNodes.Count)
            {
                // Only the first RTU port is labelled A; every other RTU index is labelled B.
                if (PortIndex == 0)
                    deviceValue = "RTU" + CELL_DEVICE_SEPARATOR + "Port A" + CELL_DEVICE_SEPARATOR;
                else
                    deviceValue = "RTU" + CELL_DEVICE_SEPARATOR + "Port B" + CELL_DEVICE_SEPARATOR;
                // DeviceIndex must be within the selected node's ContainedDevices, or the list
                // index throws.
                deviceValue += mbmProtocol.EnabledRtuNodes[PortIndex].ContainedDevices[DeviceIndex].Name;
            }
            else
            {
                // Past the RTU ports, the TCP node index is PortIndex minus the RTU count, and the
                // node's Description takes the place of the port letter. A PortIndex beyond both
                // lists throws here.
                deviceValue = "TCP" + CELL_DEVICE_SEPARATOR + mbmProtocol.EnabledTCPNodes[PortIndex - mbmProtocol.EnabledRtuNodes.Count].Description + CELL_DEVICE_SEPARATOR;
                deviceValue +=  mbmProtocol.EnabledTCPNodes[PortIndex - mbmProtocol.EnabledRtuNodes.Count].ContainedDevices[DeviceIndex].Name;
            }

            return deviceValue;
        }
    }
}
