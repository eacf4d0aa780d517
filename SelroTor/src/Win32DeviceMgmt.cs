using System;
using System.IO;
using System.IO.Ports;
using System.Linq;

namespace SelroTor
{
    /// <summary>
    /// The serial device queries V6CommObject makes. Under Mono there is no setupapi, so the ports
    /// are the serial device nodes that System.IO.Ports lists (/dev/ttyS*, /dev/ttyUSB* ...), and a
    /// device counts as in its bootloader when the USB product name that sysfs shows for the port
    /// says so.
    /// </summary>
    internal static class Win32DeviceMgmt
    {
        private static string[] lastPorts;

        public static string[] GetAllCOMPortsName()
        {
            lastPorts = SerialPort.GetPortNames();
            return lastPorts;
        }

        /// <summary>
        /// True when the port is listed. With refresh the list is read again; otherwise the list
        /// read last time is used, and read now only if there is none yet.
        /// </summary>
        public static bool IsConnected(string portName, bool refresh)
        {
            string[] ports = (refresh || lastPorts == null) ? GetAllCOMPortsName() : lastPorts;
            return !string.IsNullOrEmpty(portName) && ports.Contains(portName);
        }

        public static bool IsInBLMode(string portName)
        {
            string product = GetUsbProductName(portName);
            return product != null && product.IndexOf("boot", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Walks up from /sys/class/tty/NAME/device to the USB device that owns the port and reads
        /// its product file; null when the port is not a USB one or sysfs is not there.
        /// </summary>
        private static string GetUsbProductName(string portName)
        {
            if (string.IsNullOrEmpty(portName))
                return null;
            try
            {
                string dir = Path.Combine("/sys/class/tty", Path.GetFileName(portName), "device");
                for (int level = 0; level < 4 && Directory.Exists(dir); level++)
                {
                    string product = Path.Combine(dir, "product");
                    if (File.Exists(product))
                        return File.ReadAllText(product).Trim();
                    dir = Path.Combine(dir, "..");
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
