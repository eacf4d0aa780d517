/*
 * Represents a device found by a BACnet scan and turns it into grid rows for the explorer and
 * scanner views. MacAddress is hex text holding either an encoded IP address and port or an MS/TP
 * address. Each accessor runs ConvertHexStringToIPPort on it, uses the IP form when that succeeds,
 * and otherwise falls back to the MS/TP form or to a default. In the scanner row the user picks a
 * configured device by name from a combo, and SetAssignIndexFromCell turns that name back into
 * AssignIndex.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System;

namespace QuameTix.Protocols.BAC
{
    public class BACnetScannedDevice
    {           
        //ATRIBUTOS CONFIGURACIÓN
        public int DevInstance { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public string MacAddress { get; set; }
        public int NetNumber { get; set; }
        public string Vendor { get; set; }
        public BacnetExplorerMode ExplorerMode { get; set; }
        public int AssignIndex { get; set; }       
        public List<BACNetClientObject> Objects { get; set; }

        /// <summary>
        /// Objects is copied into a new list with ToList, so objects can be added to or removed
        /// from the copy without changing the source, while the object instances themselves are
        /// shared.
        /// </summary>
        public BACnetScannedDevice(BACnetScannedDevice baseObject)
        {
            //Copiado de forma automática
            this.DevInstance = baseObject.DevInstance;
            this.Enabled = baseObject.Enabled;
            this.MacAddress = baseObject.MacAddress;
            this.ExplorerMode = baseObject.ExplorerMode;
            this.Name = baseObject.Name;
            this.NetNumber = baseObject.NetNumber;
            this.Objects = baseObject.Objects.ToList();
            this.Vendor = baseObject.Vendor;
            this.AssignIndex = baseObject.AssignIndex;
        }

        public BACnetScannedDevice()
        {            
            // -1 marks the scanned device as not assigned to any configured device until
            // SetAssignIndexFromCell finds a match.
            AssignIndex = -1;
            Objects = new List<BACNetClientObject>();
        }

        /// <summary>
        /// Creates a pre-loaded DataGridViewRow with the given index and the device data
        /// </summary>
        /// <param name="index">The index to be displayed on the first column</param>
        /// <returns>The constructed DataGridViewRow</returns>
        internal DataGridViewRow GetExplorerRow(int index)
        {
            DataGridViewRow row = new DataGridViewRow();
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            cell.Value = index.ToString();
            row.Cells.Add(cell);
            cell = new DataGridViewTextBoxCell();
            cell.Value = Name.ToString();
            row.Cells.Add(cell);
            cell = new DataGridViewTextBoxCell();
            cell.Value = DevInstance.ToString();
            row.Cells.Add(cell);
            cell = new DataGridViewTextBoxCell();
            cell.Value = GetIPPortText();
            row.Cells.Add(cell);
            cell = new DataGridViewTextBoxCell();
            cell.Value = GetMACAddressText();
            row.Cells.Add(cell);
            return row;
        }

        private string GetIPPortText()
        {
            // When MacAddress decodes as an IP address and port the text is "address:port";
            // otherwise the IP column shows "-".
            if (TypeUtils.ConvertHexStringToIPPort(MacAddress, out string ipAddress, out ushort ipPort))
            {
                return ipAddress + ":" + ipPort.ToString();
            }
            else
            {
                return "-";
            }
        }

        private object GetMACAddressText()
        {
            // Opposite of GetIPPortText: the MAC column shows "-" for IP devices and the raw hex
            // MacAddress otherwise, so exactly one of the two columns carries the address.
            if (TypeUtils.ConvertHexStringToIPPort(MacAddress, out string iDevIP, out ushort iDevPort))
            {
                return "-";
            }
            else
            {
                return MacAddress;
            }
        }

        internal int GetPort()
        {
            if (TypeUtils.ConvertHexStringToIPPort(MacAddress, out string iDevIP, out ushort iDevPort))
            {
                return iDevPort;
            }
            else
            {
                // Non-IP devices fall back to hex BAC0, which is 47808, the standard BACnet/IP UDP
                // port.
                return Convert.ToInt32("BAC0", 16);
            }
        }
        internal string GetIPAddress(string defaultIP)
        {
            if (TypeUtils.ConvertHexStringToIPPort(MacAddress, out string iDevIP, out ushort iDevPort))
            {
                return iDevIP;
            }
            return defaultIP;
        }

        internal int GetMSTPAddress(int defaultMSTP)
        {
            if (TypeUtils.ConvertHexStringToIPPort(MacAddress, out string iDevIP, out ushort iDevPort))
            {
                return defaultMSTP;
            }
            else
            {
                // For non-IP devices the hex MacAddress is parsed as the MS/TP address, so "1A"
                // gives 26; text that is not hex makes Convert throw FormatException.
                return Convert.ToInt32(MacAddress, 16);
            }
        }

        /// <summary>
        /// Builds a pre-loaded DataGridViewRow with the device information from a scanner and fills the combolistbox with the available devices
        /// </summary>
        /// <param name="userDevices"></param>
        internal DataGridViewRow GetScannedRow(List<BACnetDevice> userDevices)
        {
            //Incluimos el nombre en la columna del check. 
            DataGridViewRow row = new DataGridViewRow()
            {
                Cells =
                {
                    new DataGridViewCheckAndTextCell() { Value = Enabled,  Text = Name + " (" + DevInstance.ToString() + ")"},
                    new DataGridViewTextBoxCell(){ Value = GetIPPortText()},
                    new DataGridViewTextBoxCell(){ Value = GetMACAddressText()},
                    new DataGridViewTextBoxCell(){ Value = NetNumber.ToString()},
                    new DataGridViewTextBoxCell(){ Value = Vendor.ToString()},
                }
            };

            // AddDevicesToCombo always puts "-" first, so the Value of "-" set below is a valid
            // item and leaves the device unassigned by default.
            DataGridViewComboBoxCell cellCombo = new DataGridViewComboBoxCell();
            cellCombo.DropDownWidth = 50;
            cellCombo = AddDevicesToCombo(userDevices, cellCombo);
            cellCombo.FlatStyle = FlatStyle.Flat;
            cellCombo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            cellCombo.Value = "-";
            row.Cells.Add(cellCombo);
            cellCombo.ReadOnly = false;
            DataGridViewDisableButtonCell cellSButton = new DataGridViewDisableButtonCell()
            {
                Value = Resources.b_discover,
                Enabled = true,

            };
            row.Cells.Add(cellSButton);
            // The last cell holds the number of objects found on the device. The full cell order
            // is check-and-name, IP:port, MAC, network number, vendor, device combo, discover
            // button and object count.
            row.Cells.Add(new DataGridViewTextBoxCell() { Value = Objects.Count });
            return row;
        }

        /// <summary>
        /// Assigns the available devices in userDevices into the device combobox
        /// </summary>
        /// <param name="userDevices"></param>
        /// <param name="cellCombo"></param>
        private DataGridViewComboBoxCell AddDevicesToCombo(List<BACnetDevice> userDevices, DataGridViewComboBoxCell cellCombo)
        {
            // "-" goes first as the no-assignment entry and the device names follow in list order;
            // a null list leaves only "-".
            cellCombo.Items.Add("-");
            if (userDevices != null)
            {
                foreach (BACnetDevice device in userDevices)
                {
                    cellCombo.Items.Add(device.Name);
                }
            }
            return cellCombo;
        }
        /// <summary>
        /// Sets AssignIndex to the index of the device with the name devName in userDevices;
        /// if no device has that name (e.g. '-') AssignIndex is set to -1 indicating it's not going to be assigned
        /// </summary>
        /// <param name="devName"></param>
        /// <param name="userDevices"></param>
        internal void SetAssignIndexFromCell(string devName, List<BACnetDevice> userDevices)
        {
            // FindIndex returns the first device with a matching name, so duplicate names resolve
            // to the earliest one, and "-" or an unknown name gives -1. userDevices must not be
            // null.
            AssignIndex = userDevices.FindIndex(x => x.Name == devName);
        }
    }
}
