using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using QuameTix.Protocols.KNX.External;
using QuameTix.Protocols.KNX.Internal;
using QuameTix.Protocols.KNX.Internal.HVAC;
using QuameTix.Protocols.LG;

namespace QuameTix.Protocols.KNX
{
    /// <summary>
    /// Writes the group addresses of a KNX project as a CSV file that an ETS project can import
    /// (one quoted, comma-separated line per address: name, three-level address, central,
    /// unfiltered, description, datapoint type, security). Every enabled object contributes its
    /// sending and listening addresses; an address used by several objects is written once, with
    /// the first object that uses it.
    /// </summary>
    public class ExportKnxCsvFile
    {
        private const string HEADER = "\"Group name\",\"Address\",\"Central\",\"Unfiltered\",\"Description\",\"DatapointType\",\"Security\"";

        private readonly List<KnxComObject> _knxObjects;
        private readonly List<LGObject> _lgObjects;

        public ExportKnxCsvFile(InternalKnx internalKnx)
        {
            _knxObjects = internalKnx.KnxObjects;
        }

        public ExportKnxCsvFile(InternalKnx_Hvac internalKnx)
        {
            _knxObjects = internalKnx.KnxObjects;
        }

        /// <summary>
        /// LG projects keep the LG signals in the same order as the KNX objects, so each address
        /// name also tells the indoor unit of its signal.
        /// </summary>
        public ExportKnxCsvFile(InternalKnx_Hvac internalKnx, List<LGObject> lgObjects)
        {
            _knxObjects = internalKnx.KnxObjects;
            _lgObjects = lgObjects;
        }

        /// <summary>
        /// Writes the file with UTF-8 text. An empty project still gives the header line. On
        /// failure the message tells why and the file may be missing or partial.
        /// </summary>
        public bool Generate(string fileName, out string errorMessage)
        {
            try
            {
                File.WriteAllLines(fileName, CreateLines(), Encoding.UTF8);
                errorMessage = "OK";
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to export Knx CSV file", ex);
                errorMessage = ex.Message;
                return false;
            }
        }

        internal List<string> CreateLines()
        {
            List<string> lines = new List<string>() { HEADER };
            List<ushort> written = new List<ushort>();

            for (int i = 0; i < _knxObjects.Count; i++)
            {
                KnxComObject knxObject = _knxObjects[i];
                if (!knxObject.Enabled)
                {
                    continue;
                }

                List<GroupAddress> addresses = new List<GroupAddress>();
                if (knxObject.SendingGA != null)
                {
                    addresses.Add(knxObject.SendingGA);
                }
                if (knxObject.ListeningGAList != null)
                {
                    addresses.AddRange(knxObject.ListeningGAList);
                }

                foreach (GroupAddress address in addresses.Where(x => x.Address != 0))
                {
                    if (written.Contains(address.Address))
                    {
                        continue;
                    }
                    written.Add(address.Address);
                    lines.Add(string.Join(",", new[]
                    {
                        Quote(GetObjectName(i)),
                        Quote(JalvirixKnx.ConvertKNXAddressToString(address.Address, 3, true)),
                        Quote(""),
                        Quote(""),
                        Quote(knxObject.Description ?? ""),
                        Quote(GetDatapointType(knxObject.Dpt)),
                        Quote("Auto")
                    }));
                }
            }
            return lines;
        }

        private string GetObjectName(int index)
        {
            string name = _knxObjects[index].Description ?? "";
            if (string.IsNullOrEmpty(name))
            {
                name = "Object " + (_knxObjects[index].ConfigID + 1);
            }
            if (_lgObjects != null && index < _lgObjects.Count && _lgObjects[index].IUIndex >= 0)
            {
                name = "IU" + (_lgObjects[index].IUIndex + 1) + " " + name;
            }
            return name;
        }

        /// <summary>
        /// ETS names a subtype "DPST-main-sub" and a whole family "DPT-main", so 0x0901 gives
        /// "DPST-9-1" and 0x09FF gives "DPT-9". No datapoint gives "".
        /// </summary>
        internal static string GetDatapointType(DptObject dpt)
        {
            if (dpt == null || dpt.Value / 256 == 0)
            {
                return "";
            }
            int main = dpt.Value / 256;
            int sub = dpt.Value % 256;
            if (sub == 0xFF)
            {
                return "DPT-" + main;
            }
            return "DPST-" + main + "-" + sub;
        }

        private static string Quote(string value)
        {
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
