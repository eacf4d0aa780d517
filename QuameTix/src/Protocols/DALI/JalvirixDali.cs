using QuameTix.JalvirixUtils;
using QuameTix.Protocols.DALI.External;
using QuameTix.Protocols.DALI.External.Inputs;
using QuameTix.Protocols.DALI.Inputs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.DALI
{
    /// <summary>
    /// Shared DALI helpers: type and address texts, default and cloned devices, project XML
    /// pieces, tree nodes, the external signal ids and the parameter strings of the gateway
    /// commissioning commands.
    /// </summary>
    public static class JalvirixDali
    {
        #region Constants

        /// <summary>
        /// Device type numbers of the bus (IEC 62386 device types), used both in scan replies and
        /// as XBL values. An ECG may report several, for example "6,8" for a colour LED driver.
        /// </summary>
        public const int DT_FLUORESCENT = 0;
        public const int DT_EMERGENCY = 1;
        public const int DT_LED = 6;
        public const int DT_COLOUR = 8;
        public const int DT_ENERGY_REPORT = 51;
        public const int DT_DIAGNOSTIC = 52;
        /// <summary>
        /// Sent when the type of a device is none of the above.
        /// </summary>
        public const int DT_OTHER = 254;
        /// <summary>
        /// Reply of a device that reports more than one type, or of no device at all.
        /// </summary>
        public const int DT_MASK = 255;

        public const int MAX_SHORT_ADDRESS = 63;
        public const int SCENES_COUNT = 16;
        public const int MAX_FAST_FADE_TIME = 27;

        /// <summary>
        /// Bus level written for a disabled power-on or system-failure level: the device keeps its
        /// level.
        /// </summary>
        private const int LEVEL_MASK = 0xFF;

        /// <summary>
        /// Parameter registers of the ECG commissioning commands. They are the gateway signal
        /// indexes: status signals below 0x80 are read with GETCFG and command signals from 0x80 up
        /// are written with SETCFG, in the same "Pxx[value]" form as the instance parameters.
        /// </summary>
        public const int CFG_R_ECG_STATUS = 0x02;
        public const int CFG_R_ECG_TYPE = 0x04;
        public const int CFG_R_ECG_PHYSMIN = 0x05;
        public const int CFG_R_ECG_MINLEVEL = 0x06;
        public const int CFG_R_ECG_MAXLEVEL = 0x07;
        public const int CFG_R_ECG_POWERON = 0x08;
        public const int CFG_R_ECG_SYSFAIL = 0x09;
        public const int CFG_R_ECG_FADETIME = 0x0A;
        public const int CFG_R_ECG_FADERATE = 0x0B;
        public const int CFG_R_EMG_FUNCTEST_INTERVAL = 0x12;
        public const int CFG_R_EMG_DURTEST_INTERVAL = 0x13;
        public const int CFG_R_EMG_TESTEXEC_TOUT = 0x14;
        public const int CFG_R_EMG_PROLONGTIME = 0x15;
        public const int CFG_R_EMG_LEVEL = 0x18;
        public const int CFG_R_EMG_MINLEVEL = 0x19;
        public const int CFG_R_EMG_MAXLEVEL = 0x1A;
        public const int CFG_R_EMG_FEATURES = 0x1C;
        public const int CFG_R_LED_DIMCURVE = 0x20;
        public const int CFG_R_LED_FASTFADETIME = 0x26;
        public const int CFG_R_LED_MINFASTFADETIME = 0x27;
        public const int CFG_R_COL_MAXRANGE = 0x2A;
        public const int CFG_R_COL_MINRANGE = 0x2B;
        public const int CFG_R_COL_POWERON = 0x2E;
        public const int CFG_R_COL_POWERON_WHITE = 0x2F;
        public const int CFG_R_COL_SYSFAIL = 0x30;
        public const int CFG_R_COL_SYSFAIL_WHITE = 0x31;

        public const int CFG_W_ECG_FADETIME = 0x88;
        public const int CFG_W_ECG_FADERATE = 0x89;
        public const int CFG_W_ECG_MINLEVEL = 0x8A;
        public const int CFG_W_ECG_MAXLEVEL = 0x8B;
        public const int CFG_W_ECG_POWERON = 0x8C;
        public const int CFG_W_ECG_SYSFAIL = 0x8D;
        public const int CFG_W_EMG_TESTEXEC_TOUT = 0x97;
        public const int CFG_W_EMG_PROLONGTIME = 0x98;
        public const int CFG_W_EMG_FUNCTEST_INTERVAL = 0x99;
        public const int CFG_W_EMG_DURTEST_INTERVAL = 0x9A;
        public const int CFG_W_EMG_LEVEL = 0x9B;
        public const int CFG_W_LED_DIMCURVE = 0x9E;
        public const int CFG_W_LED_FASTFADETIME = 0x9F;
        public const int CFG_W_COL_MAXRANGE = 0xA4;
        public const int CFG_W_COL_MINRANGE = 0xA5;
        public const int CFG_W_COL_POWERON = 0xAA;
        public const int CFG_W_COL_SYSFAIL = 0xAB;
        public const int CFG_W_COL_POWERON_WHITE = 0xAC;
        public const int CFG_W_COL_SYSFAIL_WHITE = 0xAD;

        /// <summary>
        /// Colour word of a scene that stores only a level.
        /// </summary>
        private const string NO_COLOUR = "FFFFFFFF";

        #endregion Constants

        #region ECG types

        /// <summary>
        /// Device type number written in the XBL and used as key of DaliEcg.AdditionalTypes.
        /// UNKNOWN has none and gives -1, which the callers leave out.
        /// </summary>
        public static int GetEcgTypeXblValue(this DaliTypeEcg type)
        {
            switch (type)
            {
                case DaliTypeEcg.FLUORESCENT:
                    return DT_FLUORESCENT;
                case DaliTypeEcg.EMERGENCY:
                    return DT_EMERGENCY;
                case DaliTypeEcg.LED:
                    return DT_LED;
                case DaliTypeEcg.COLOUR:
                    return DT_COLOUR;
                case DaliTypeEcg.ENERGY_REPORT:
                    return DT_ENERGY_REPORT;
                case DaliTypeEcg.DIAGNOSTIC:
                    return DT_DIAGNOSTIC;
                case DaliTypeEcg.OTHER:
                    return DT_OTHER;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Type of a device type number received from the bus or stored as additional type. Any
        /// number without a type of its own is OTHER.
        /// </summary>
        public static DaliTypeEcg GetEcgTypeValueFromNumberReceived(int number)
        {
            switch (number)
            {
                case DT_FLUORESCENT:
                    return DaliTypeEcg.FLUORESCENT;
                case DT_EMERGENCY:
                    return DaliTypeEcg.EMERGENCY;
                case DT_LED:
                    return DaliTypeEcg.LED;
                case DT_COLOUR:
                    return DaliTypeEcg.COLOUR;
                case DT_ENERGY_REPORT:
                    return DaliTypeEcg.ENERGY_REPORT;
                case DT_DIAGNOSTIC:
                    return DaliTypeEcg.DIAGNOSTIC;
                default:
                    return DaliTypeEcg.OTHER;
            }
        }

        /// <summary>
        /// Main type of a scanned device. Unlike GetEcgTypeValueFromNumberReceived, the mask
        /// reply (255) gives UNKNOWN, and the extension types (energy report, diagnostic) are no
        /// main types, so they give OTHER.
        /// </summary>
        public static DaliTypeEcg GetRealTypeFromIndex(int number)
        {
            if (number == DT_MASK || number < 0)
                return DaliTypeEcg.UNKNOWN;

            DaliTypeEcg type = GetEcgTypeValueFromNumberReceived(number);
            if (type == DaliTypeEcg.ENERGY_REPORT || type == DaliTypeEcg.DIAGNOSTIC)
                return DaliTypeEcg.OTHER;
            return type;
        }

        public static string GetStringFromECGType(DaliTypeEcg type)
        {
            switch (type)
            {
                case DaliTypeEcg.FLUORESCENT:
                    return "Fluorescent";
                case DaliTypeEcg.EMERGENCY:
                    return "Emergency";
                case DaliTypeEcg.LED:
                    return "LED";
                case DaliTypeEcg.OTHER:
                    return "Other";
                case DaliTypeEcg.COLOUR:
                    return "Colour";
                case DaliTypeEcg.ENERGY_REPORT:
                    return "Energy report";
                case DaliTypeEcg.DIAGNOSTIC:
                    return "Diagnostic";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Inverse of GetStringFromECGType; a text that is no type name gives UNKNOWN.
        /// </summary>
        public static DaliTypeEcg GetECGTypeFromString(string text)
        {
            foreach (DaliTypeEcg type in Enum.GetValues(typeof(DaliTypeEcg)))
            {
                if (GetStringFromECGType(type) == text)
                    return type;
            }
            return DaliTypeEcg.UNKNOWN;
        }

        /// <summary>
        /// Device type as the standard names it, for example "DT6" for LED.
        /// </summary>
        public static string GetDTStringFromECGType(DaliTypeEcg type)
        {
            int value = GetEcgTypeXblValue(type);
            if (value == -1 || type == DaliTypeEcg.OTHER)
                return GetStringFromECGType(type);
            return "DT" + value;
        }

        /// <summary>
        /// Short type text added to the tree node name of an ECG.
        /// </summary>
        public static string GetECGTypePrefix(DaliTypeEcg type)
        {
            switch (type)
            {
                case DaliTypeEcg.FLUORESCENT:
                    return "FL";
                case DaliTypeEcg.EMERGENCY:
                    return "EMG";
                case DaliTypeEcg.LED:
                    return "LED";
                case DaliTypeEcg.OTHER:
                    return "OTH";
                case DaliTypeEcg.COLOUR:
                    return "COL";
                case DaliTypeEcg.ENERGY_REPORT:
                    return "ER";
                case DaliTypeEcg.DIAGNOSTIC:
                    return "DG";
                default:
                    return "UNK";
            }
        }

        /// <summary>
        /// Types in the order of the ECG type combo. Without the RT features the emergency entry
        /// (index 3) is removed from the combo, so the later entries move up by one.
        /// </summary>
        private static readonly DaliTypeEcg[] ECG_TYPE_COMBO_ORDER =
        {
            DaliTypeEcg.FLUORESCENT,
            DaliTypeEcg.LED,
            DaliTypeEcg.OTHER,
            DaliTypeEcg.EMERGENCY,
            DaliTypeEcg.COLOUR
        };

        private static List<DaliTypeEcg> GetEcgTypeComboItems(bool enableRtFeatures)
        {
            List<DaliTypeEcg> items = ECG_TYPE_COMBO_ORDER.ToList();
            if (!enableRtFeatures)
                items.Remove(DaliTypeEcg.EMERGENCY);
            return items;
        }

        /// <summary>
        /// Combo index of a type; a type not in the combo (UNKNOWN, the extension types) selects
        /// OTHER.
        /// </summary>
        public static int GetIndexFromEcgType(DaliTypeEcg type, bool enableRtFeatures)
        {
            List<DaliTypeEcg> items = GetEcgTypeComboItems(enableRtFeatures);
            int index = items.IndexOf(type);
            return index != -1 ? index : items.IndexOf(DaliTypeEcg.OTHER);
        }

        /// <summary>
        /// Inverse of GetIndexFromEcgType. An index outside the combo, such as -1, gives UNKNOWN.
        /// </summary>
        public static DaliTypeEcg GetECGTypeFromIndex(int index, bool enableRtFeatures)
        {
            List<DaliTypeEcg> items = GetEcgTypeComboItems(enableRtFeatures);
            if (index < 0 || index >= items.Count)
                return DaliTypeEcg.UNKNOWN;
            return items[index];
        }

        /// <summary>
        /// Colour type features byte of the bus: bit 1 marks colour temperature (tunable white),
        /// bits 5 to 7 give the number of colour channels, 3 for RGB and 4 for RGBW.
        /// </summary>
        public static int GetColourTypeFeature(DaliTypeColor colourType)
        {
            switch (colourType)
            {
                case DaliTypeColor.RGB:
                    return 3 << 5;
                case DaliTypeColor.RGBW:
                    return 4 << 5;
                default:
                    return 0x02;
            }
        }

        /// <summary>
        /// Fills the supported colour types and the colour type of a scanned ECG from its colour
        /// type features (hex), the inverse of GetColourTypeFeature. For example "62" supports
        /// tunable white and RGB. A device that supports several types takes the first one.
        /// </summary>
        public static void GetTypeByFeatureSignal(string featureHex, ref DaliScannedECG scannedECG)
        {
            if (scannedECG.SupportedColorTypes == null)
                scannedECG.SupportedColorTypes = new List<DaliTypeColor>();

            if (!int.TryParse(featureHex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int features))
                return;

            if ((features & 0x02) != 0)
                scannedECG.SupportedColorTypes.Add(DaliTypeColor.TUNEABLE_WHITE);

            int channels = (features >> 5) & 0x07;
            if (channels == 3)
                scannedECG.SupportedColorTypes.Add(DaliTypeColor.RGB);
            else if (channels >= 4)
                scannedECG.SupportedColorTypes.Add(DaliTypeColor.RGBW);

            if (scannedECG.SupportedColorTypes.Count > 0)
                scannedECG.ColourType = scannedECG.SupportedColorTypes[0];
        }

        /// <summary>
        /// Parses the type parameter of a GETCFG reply, for example "P04[06,08]": the first number
        /// is the main type and the others the additional types. Additional types that are OTHER
        /// or repeat the main type are left out, as in the scan.
        /// </summary>
        public static DaliTypeEcg ParseTypeString(string typeParam, out List<DaliTypeEcg> additionalTypes)
        {
            additionalTypes = new List<DaliTypeEcg>();
            try
            {
                string[] types = TypeUtils.ParseParameter(typeParam).Split(',');
                int mainNumber = Convert.ToInt32(types[0], 16);
                DaliTypeEcg mainType = GetRealTypeFromIndex(mainNumber);

                for (int i = 1; i < types.Length; i++)
                {
                    if (string.IsNullOrEmpty(types[i]))
                        continue;
                    int number = Convert.ToInt32(types[i], 16);
                    DaliTypeEcg type = GetEcgTypeValueFromNumberReceived(number);
                    if (type != DaliTypeEcg.OTHER && number != mainNumber && !additionalTypes.Contains(type))
                        additionalTypes.Add(type);
                }
                return mainType;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to parse the ECG type: " + typeParam, ex);
                return DaliTypeEcg.UNKNOWN;
            }
        }

        #endregion ECG types

        #region Instance types

        public static string GetInstanceTypeString(DaliInstanceType type)
        {
            switch (type)
            {
                case DaliInstanceType.PUSH_BUTTONS:
                    return "Push buttons";
                case DaliInstanceType.ABSOLUTE_ID:
                    return "Absolute input";
                case DaliInstanceType.OCCUPANCY:
                    return "Occupancy";
                case DaliInstanceType.LIGHT:
                    return "Light";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Short type text shown after an instance description, the same suffixes as the instance
        /// tree node names.
        /// </summary>
        public static string GetInstanceTypePrefix(DaliInstanceType type)
        {
            switch (type)
            {
                case DaliInstanceType.ABSOLUTE_ID:
                    return "AI";
                case DaliInstanceType.LIGHT:
                    return "LIGHT";
                case DaliInstanceType.OCCUPANCY:
                    return "OCC";
                case DaliInstanceType.PUSH_BUTTONS:
                    return "PB";
                default:
                    return "UNK";
            }
        }

        public static string GetStringFromResolution(int resolution)
        {
            if (resolution <= 0)
                return "-";
            return resolution + " bits";
        }

        /// <summary>
        /// Minimum time of a push button, for example 200 gives "(min. 200 ms)".
        /// </summary>
        public static string GetStringFromTimeMin(float timeMin)
        {
            return "(min. " + timeMin.ToString(CultureInfo.InvariantCulture) + " ms)";
        }

        #endregion Instance types

        #region Addresses

        /// <summary>
        /// Letter of a DALI channel, "A" or "B", used in the gateway commands and in the signal
        /// names.
        /// </summary>
        public static string GetPortTypeString(DaliPortType port)
        {
            return port.ToString();
        }

        /// <summary>
        /// Short address as shown in the grids and labels; "na" for no address (-1).
        /// </summary>
        public static string GetStringFromShortAddress(int shortAddress)
        {
            if (shortAddress < 0)
                return "na";
            return shortAddress.ToString();
        }

        /// <summary>
        /// Inverse of GetStringFromShortAddress; any text that is no number gives -1.
        /// </summary>
        public static int GetShortAddressFromString(string text)
        {
            if (int.TryParse(text, out int shortAddress) && shortAddress >= 0)
                return shortAddress;
            return -1;
        }

        /// <summary>
        /// The 24-bit random address in six hex digits; "FFFFFF" when unknown (-1).
        /// </summary>
        public static string GetStringFromRndAddress(int randomAddress)
        {
            if (randomAddress < 0)
                return "FFFFFF";
            return (randomAddress & 0xFFFFFF).ToString("X6");
        }

        /// <summary>
        /// Lowest short address from minAddress up that no scanned ECG uses. When all are taken it
        /// returns false and MAX_SHORT_ADDRESS + 1.
        /// </summary>
        public static bool GetMinAddress(List<DaliScannedECG> scannedECGs, out int minAddress, int fromAddress = 0)
        {
            return GetMinAddress(scannedECGs.Select(x => x.ShortAddress), out minAddress, fromAddress);
        }

        /// <summary>
        /// Same for input devices: every instance of a device shares its short address.
        /// </summary>
        public static bool GetMinAddress(List<DaliScannedInstance> scannedInstances, out int minAddress, int fromAddress = 0)
        {
            return GetMinAddress(scannedInstances.Select(x => x.ShortAddress), out minAddress, fromAddress);
        }

        private static bool GetMinAddress(IEnumerable<int> usedAddresses, out int minAddress, int fromAddress)
        {
            HashSet<int> used = new HashSet<int>(usedAddresses);
            for (minAddress = Math.Max(0, fromAddress); minAddress <= MAX_SHORT_ADDRESS; minAddress++)
            {
                if (!used.Contains(minAddress))
                    return true;
            }
            minAddress = MAX_SHORT_ADDRESS + 1;
            return false;
        }

        /// <summary>
        /// Checks a short address typed in the scan grid for the ECG of row rowIndex: "na" (no
        /// address) or 0 to 63 that no other scanned ECG uses.
        /// </summary>
        public static bool CheckIfValidECGAddress(List<DaliScannedECG> scannedECGs, string value, int rowIndex, out int newShortAddress, out string error)
        {
            error = "";
            if (!TryParseAddressText(value, out newShortAddress))
            {
                error = External.Resources.msg_cms_invalidAddress;
                return false;
            }
            if (newShortAddress == -1)
                return true;

            for (int i = 0; i < scannedECGs.Count; i++)
            {
                if (i != rowIndex && scannedECGs[i].RowIndex != rowIndex && scannedECGs[i].ShortAddress == newShortAddress)
                {
                    error = string.Format(External.Resources.msg_cms_addressUsed, newShortAddress);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks a short address typed in the scan grid for the input device of row rowIndex.
        /// Instances of the same device (same old address and random address) share the address,
        /// so only other devices, scanned or already linked, make it taken.
        /// </summary>
        public static bool CheckIfValidInstanceAddress(List<DaliScannedInstance> scannedInstances, List<DaliInputDevice> inputDevices, string oldValue, string value, int rowIndex, out int newShortAddress, out string error)
        {
            error = "";
            if (!TryParseAddressText(value, out int address))
            {
                newShortAddress = address;
                error = External.Resources.msg_cms_invalidAddress;
                return false;
            }
            newShortAddress = address;
            if (address == -1 || value == oldValue)
                return true;

            DaliScannedInstance edited = scannedInstances.Find(x => x.RowIndex == rowIndex);
            int oldShortAddress = GetShortAddressFromString(oldValue);
            foreach (DaliScannedInstance instance in scannedInstances)
            {
                bool sameDevice = edited != null && instance.RandomAddress == edited.RandomAddress && instance.ShortAddress == oldShortAddress;
                if (!sameDevice && instance.ShortAddress == address)
                {
                    error = string.Format(External.Resources.msg_cms_addressUsed, address);
                    return false;
                }
            }
            if (inputDevices != null && inputDevices.Any(x => x.ShortAddress == address && x.ShortAddress != oldShortAddress))
            {
                error = External.Resources.msg_cms_invalidAddressUsed;
                return false;
            }
            return true;
        }

        private static bool TryParseAddressText(string value, out int shortAddress)
        {
            shortAddress = -1;
            if (value == null)
                return false;
            value = value.Trim();
            if (value == "na" || value == "-")
                return true;
            return int.TryParse(value, out shortAddress) && shortAddress >= 0 && shortAddress <= MAX_SHORT_ADDRESS;
        }

        /// <summary>
        /// The scan grid holds ECG and input device rows; their third cell names the kind.
        /// </summary>
        public static bool DiscoverRowIsExpectedType(DataGridViewRow row, string expectedType)
        {
            if (row == null || row.Cells.Count < 3 || row.Cells[2].Value == null)
                return false;
            return row.Cells[2].Value.ToString() == expectedType;
        }

        #endregion Addresses

        #region Groups and names

        /// <summary>
        /// Group numbers stored as "0,3,5". Empty text gives an empty list.
        /// </summary>
        public static List<int> GetGroupsFromString(string groups)
        {
            List<int> result = new List<int>();
            if (string.IsNullOrEmpty(groups))
                return result;
            foreach (string item in groups.Split(','))
            {
                if (int.TryParse(item.Trim(), out int group))
                    result.Add(group);
            }
            return result;
        }

        public static string GetStringFromGroups(List<int> groups)
        {
            if (groups == null)
                return "";
            return string.Join(",", groups);
        }

        public static string GetECGNameFromIndex(int ecgIndex, List<DaliEcg> ecgList)
        {
            DaliEcg ecg = ecgList.Find(x => x.Index == ecgIndex);
            return ecg != null ? ecg.Description : "-";
        }

        public static string GetGroupNameFromIndex(int groupIndex, List<DaliGroup> groupList)
        {
            DaliGroup group = groupList.Find(x => x.Index == groupIndex);
            return group != null ? group.Description : "-";
        }

        public static string GetBINameFromIndex(int biIndex, List<DaliBinaryInput> binaryInputs)
        {
            if (binaryInputs.Any(x => x.Index == biIndex))
                return "BI " + (biIndex + 1);
            return "-";
        }

        /// <summary>
        /// Device description, followed by the instance description unless the signal belongs to
        /// the whole device.
        /// </summary>
        public static string GetInputDeviceNameFromIndex(int inputDeviceIndex, int instanceIndex, List<DaliInputDevice> inputDevices, bool deviceSignal)
        {
            DaliInputDevice device = inputDevices.Find(x => x.Idx == inputDeviceIndex);
            if (device == null)
                return "-";
            if (deviceSignal)
                return device.Description;
            DaliInstance instance = device.Instances.Find(x => x.Index == instanceIndex);
            if (instance == null)
                return device.Description;
            return device.Description + " - " + instance.Description;
        }

        public static string GetAreaNameFromIndex(int areaIndex, List<DaliArea> areas)
        {
            DaliArea area = areas?.Find(x => x.Index == areaIndex);
            return area != null ? area.Name : "-";
        }

        /// <summary>
        /// Room node name: the name followed by the room index, for example "Hall (AR 2)".
        /// </summary>
        public static string GetAreaNameFromIndex(int areaIndex, string name)
        {
            return name + " (AR " + areaIndex + ")";
        }

        /// <summary>
        /// Inverse of GetAreaNameFromIndex(int, string).
        /// </summary>
        public static string GetAreaNameWithoutPrefix(string nodeName)
        {
            if (string.IsNullOrEmpty(nodeName))
                return "";
            int start = nodeName.LastIndexOf(" (AR ", StringComparison.Ordinal);
            if (start != -1 && nodeName.EndsWith(")"))
                return nodeName.Substring(0, start);
            return nodeName;
        }

        public static string GetStringFromReadType(DaliReadType readType)
        {
            switch (readType)
            {
                case DaliReadType.TRIGGER:
                    return "Trigger";
                case DaliReadType.POLL:
                    return "Poll";
                case DaliReadType.TRIGGER_POLL:
                    return "Trigger/Poll";
                default:
                    return "-";
            }
        }

        public static DaliReadType GetReadTypeFromString(string text)
        {
            switch (text)
            {
                case "Trigger":
                    return DaliReadType.TRIGGER;
                case "Poll":
                    return DaliReadType.POLL;
                case "Trigger/Poll":
                    return DaliReadType.TRIGGER_POLL;
                default:
                    return DaliReadType.NONE;
            }
        }

        #endregion Groups and names

        #region Tree nodes

        /// <summary>
        /// Input device node; the short address follows the description when there is one. In the
        /// areas tree (areaTree) the node starts unchecked, since there its state follows the
        /// instances; elsewhere it shows whether the device is enabled.
        /// </summary>
        public static TreeNode GetInputDevicesTreeNode(DaliInputDevice inputDevice, bool areaTree)
        {
            TreeNode node = new TreeNode();
            node.Name = "ID " + inputDevice.Idx;
            node.Text = inputDevice.Description;
            if (inputDevice.ShortAddress != -1)
                node.Text += " (" + inputDevice.ShortAddress + ")";
            node.Checked = !areaTree && inputDevice.Enabled;
            return node;
        }

        /// <summary>
        /// Instance node checked when the instance is enabled.
        /// </summary>
        public static TreeNode GetInstanceTreeNode(DaliInstance instance)
        {
            TreeNode node = instance.GetInstanceTreeNode();
            node.Checked = instance.Enabled;
            return node;
        }

        /// <summary>
        /// Instance node of the areas tree, checked when the instance belongs to the area.
        /// </summary>
        public static TreeNode GetInstanceTreeNode(DaliInstance instance, int areaIndex)
        {
            TreeNode node = instance.GetInstanceTreeNode();
            node.Checked = instance.AreaIndex == areaIndex;
            return node;
        }

        /// <summary>
        /// Group node of the areas tree, checked when the area targets the group.
        /// </summary>
        public static TreeNode GetGroupTreeNode(DaliGroup group, List<int> groupTarget)
        {
            TreeNode node = new TreeNode();
            node.Name = "G " + group.Index;
            node.Text = group.Description;
            node.Checked = groupTarget != null && groupTarget.Contains(group.Index);
            return node;
        }

        #endregion Tree nodes

        #region Default and cloned devices

        /// <summary>
        /// New ECG appended after the list, with a description no other ECG uses and the level
        /// defaults of the bus (maximum, power-on and system-failure levels at 100 %). It starts
        /// disabled: the projects create the signals of an ECG when it is enabled, not when it is
        /// added.
        /// </summary>
        public static DaliEcg CreateDefaultECG(List<DaliEcg> ecgList, int shortAddress = -1)
        {
            DaliEcg ecg = new DaliEcg();
            ecg.Index = ecgList.Count;
            ecg.Description = GetFreeName("ECG", ecgList.Select(x => x.Description));
            ecg.Enabled = false;
            ecg.Type = DaliTypeEcg.LED;
            ecg.ShortAddress = shortAddress;
            ecg.PhysicalMin = 0.1;
            ecg.MinLevel = 0.1;
            ecg.MaxLevel = 100;
            ecg.PowerLevel = 100;
            ecg.FailLevel = 100;
            ecg.FadeRate = DaliEcgFadeRate.FR6_31_6;
            ecg.FadeTime = DaliEcgFadeTime.FT0_0_7;
            ecg.DimmingCurve = DALIDimmingCurve.LOGARITHMIC;
            ecg.ColourType = DaliTypeColor.TUNEABLE_WHITE;
            ecg.PowerOnColour = "8700FF";
            ecg.SystemFailColour = "8700FF";
            ecg.PowerOnColourInt = 3000;
            ecg.SystemFailColourInt = 3000;
            ecg.MinColourRangeInt = 2000;
            ecg.MaxColourRangeInt = 4500;
            ecg.ColourBehaviourKeepLastValue = true;
            ecg.ColourTransactionsActive = true;
            ecg.AdditionalTypes = new Dictionary<int, bool>
            {
                { GetEcgTypeXblValue(DaliTypeEcg.ENERGY_REPORT), false },
                { GetEcgTypeXblValue(DaliTypeEcg.DIAGNOSTIC), false }
            };
            return ecg;
        }

        public static DaliInputDevice CreateDefaultInputDevice(List<DaliInputDevice> inputDevices, int shortAddress = -1)
        {
            DaliInputDevice inputDevice = new DaliInputDevice();
            inputDevice.Idx = inputDevices.Count;
            inputDevice.Description = GetFreeName("Input device", inputDevices.Select(x => x.Description));
            inputDevice.Enabled = true;
            inputDevice.ShortAddress = shortAddress;
            return inputDevice;
        }

        /// <summary>
        /// New instance appended to the instances of the device. Without the 301/302 types the
        /// first selectable type, occupancy, is taken; with them, push buttons. Like a new ECG it
        /// starts disabled, since its signals are created when it is enabled.
        /// </summary>
        public static DaliInstance CreateDefaultInstance(int inputDeviceIndex, List<DaliInstance> instances, bool enable301_302, bool enableRtFeatures, int portIndex, int instanceNumber = -1)
        {
            DaliInstance instance = new DaliInstance(portIndex, enableRtFeatures);
            instance.Index = instances.Count;
            instance.Description = GetFreeName("Instance", instances.Select(x => x.Description));
            instance.Enabled = false;
            instance.InstanceNumber = instanceNumber;
            instance.Type = enable301_302 ? DaliInstanceType.PUSH_BUTTONS : DaliInstanceType.OCCUPANCY;
            instance.Resolution = 8;
            instance.AreaIndex = -1;
            instance.AppControllerEnabled = true;
            return instance;
        }

        /// <summary>
        /// Copy appended after the list with the given description and no short address, so it
        /// does not clash with the source on the bus.
        /// </summary>
        public static DaliEcg CloneECG(DaliEcg source, List<DaliEcg> ecgList, string description)
        {
            DaliEcg clone = new DaliEcg(source);
            clone.Groups = new List<int>(source.Groups);
            clone.Index = ecgList.Count;
            clone.Description = description;
            clone.ShortAddress = -1;
            clone.ModifiedToSend = false;
            return clone;
        }

        public static DaliInputDevice CloneInputDevice(DaliInputDevice source, List<DaliInputDevice> inputDevices, string description)
        {
            DaliInputDevice clone = new DaliInputDevice(source);
            clone.Idx = inputDevices.Count;
            clone.Description = description;
            clone.ShortAddress = -1;
            foreach (DaliInstance instance in clone.Instances)
            {
                instance.ModifiedToSend = false;
            }
            return clone;
        }

        /// <summary>
        /// Copy appended after the instances of the device. The instance number is cleared, since
        /// two instances of one device cannot share it.
        /// </summary>
        public static DaliInstance CloneInstance(DaliInstance source, List<DaliInstance> instances, int inputDeviceIndex)
        {
            DaliInstance clone = new DaliInstance(source);
            clone.Index = instances.Count;
            clone.Description = GetFreeName(source.Description, instances.Select(x => x.Description));
            clone.InstanceNumber = -1;
            clone.ModifiedToSend = false;
            return clone;
        }

        /// <summary>
        /// baseName followed by the lowest number from 1 that gives a name not in use, for example
        /// "ECG 3".
        /// </summary>
        private static string GetFreeName(string baseName, IEnumerable<string> usedNames)
        {
            HashSet<string> used = new HashSet<string>(usedNames.Where(x => x != null));
            int number = 1;
            while (used.Contains(baseName + " " + number))
            {
                number++;
            }
            return baseName + " " + number;
        }

        /// <summary>
        /// The 16 scenes of an ECG, all at level 0 and not used by daylight control.
        /// </summary>
        public static List<DaliScene> GetDefaultScenes()
        {
            List<DaliScene> scenes = new List<DaliScene>();
            for (int i = 0; i < SCENES_COUNT; i++)
            {
                scenes.Add(new DaliScene() { Index = i });
            }
            return scenes;
        }

        public static List<DaliBinaryInput> GetDefaultBinaryInputs(bool enableRtFeatures)
        {
            List<DaliBinaryInput> binaryInputs = new List<DaliBinaryInput>();
            for (int i = 0; i < DaliBinaryInput.BINARY_INPUTS_PER_PORT; i++)
            {
                binaryInputs.Add(new DaliBinaryInput(0, enableRtFeatures, false) { Index = i });
            }
            return binaryInputs;
        }

        /// <summary>
        /// Fast fade time table of LED gear: the setting and its time, 25 ms per step.
        /// </summary>
        public static List<string[]> GetFastFadeTimeRows()
        {
            List<string[]> rows = new List<string[]>();
            for (int i = 0; i <= MAX_FAST_FADE_TIME; i++)
            {
                rows.Add(new string[] { i.ToString(), (i * 25) + " ms" });
            }
            return rows;
        }

        #endregion Default and cloned devices

        #region Project XML

        public static XmlElement XMLWriteConfigFluorescent(DaliEcg ecg, XmlDocument xDoc)
        {
            XmlElement node = xDoc.CreateElement("Fluorescent");
            node.SetAttribute("BurnInTime", ecg.BurnInTime.ToString());
            node.SetAttribute("AutoBurnIn", ecg.AutoBurnIn.ToString());
            return node;
        }

        public static XmlElement XMLWriteConfigEmergency(DaliEcg ecg, XmlDocument xDoc, CultureInfo cultureInfo)
        {
            XmlElement node = xDoc.CreateElement("EmergencyLight");
            node.SetAttribute("ProlongMinutes", ecg.ProlongMinutes.ToString());
            node.SetAttribute("ToutExecutionTest", ecg.ToutExecutionTest.ToString());
            node.SetAttribute("TestAvailable", ecg.TestAvailable.ToString());
            node.SetAttribute("WeeksDurationTest", ecg.WeeksDurationTest.ToString());
            node.SetAttribute("DaysFunctionTest", ecg.DaysFunctionTest.ToString());
            node.SetAttribute("EmergencyLevelEnabled", ecg.EmgLevelAvailable.ToString());
            node.SetAttribute("EmergencyLevel", ecg.EmgLevel.ToString(cultureInfo));
            node.SetAttribute("MinEmergencyLevel", ecg.MinEmgLevel.ToString(cultureInfo));
            node.SetAttribute("MaxEmergencyLevel", ecg.MaxEmgLevel.ToString(cultureInfo));
            return node;
        }

        public static XmlElement XMLWriteConfigLED(DaliEcg ecg, XmlDocument xDoc)
        {
            XmlElement node = xDoc.CreateElement("LED");
            node.SetAttribute("DimmingCurve", ((int)ecg.DimmingCurve).ToString());
            node.SetAttribute("FadeTimeRange", ecg.FastFadeTime.ToString());
            node.SetAttribute("MinFastFadeTime", ecg.MinFastFadeTime.ToString());
            return node;
        }

        /// <summary>
        /// Attribute names as DaliEcg reads them, including "SystemFailColourint".
        /// </summary>
        public static XmlElement XMLWriteConfigColour(DaliEcg ecg, XmlDocument xDoc)
        {
            XmlElement node = xDoc.CreateElement("Colour");
            node.SetAttribute("ColourType", ((int)ecg.ColourType).ToString());
            node.SetAttribute("SupportedColorTypes", string.Join(",", (ecg.SupportedColorTypes ?? new List<DaliTypeColor>()).Select(x => ((int)x).ToString())));
            node.SetAttribute("PowerOnColour", ecg.PowerOnColour ?? "");
            node.SetAttribute("PowerOnColourWhite", ecg.PowerOnColourWhite.ToString());
            node.SetAttribute("PowerOnColourInt", ecg.PowerOnColourInt.ToString());
            node.SetAttribute("SystemFailColourint", ecg.SystemFailColourInt.ToString());
            node.SetAttribute("MinColourRangeInt", ecg.MinColourRangeInt.ToString());
            node.SetAttribute("MaxColourRangeInt", ecg.MaxColourRangeInt.ToString());
            node.SetAttribute("SystemFailColour", ecg.SystemFailColour ?? "");
            node.SetAttribute("SystemFailColourWhite", ecg.SystemFailColourWhite.ToString());
            node.SetAttribute("ColourBehaviourKeepLastValue", ecg.ColourBehaviourKeepLastValue.ToString());
            node.SetAttribute("ColourBehaviourPowerOnColour", ecg.ColourBehaviourPowerOnColour.ToString());
            node.SetAttribute("ColourTransactionsActive", ecg.ColourTransactionsActive.ToString());
            return node;
        }

        public static XmlElement XMLWriteConfigAdditionalTypes(DaliEcg ecg, XmlDocument xDoc)
        {
            XmlElement node = xDoc.CreateElement("AdditionalTypes");
            if (ecg.AdditionalTypes != null)
            {
                foreach (KeyValuePair<int, bool> type in ecg.AdditionalTypes)
                {
                    XmlElement typeNode = xDoc.CreateElement("AdditionalType");
                    typeNode.InnerText = type.Key.ToString();
                    typeNode.SetAttribute("EnabledType", type.Value.ToString());
                    node.AppendChild(typeNode);
                }
            }
            return node;
        }

        /// <summary>
        /// "Scenes" element with one child per scene, or null when there are none.
        /// </summary>
        public static XmlNode GetScenesXMLNode(List<DaliScene> scenes, XmlDocument xDoc)
        {
            if (scenes == null || scenes.Count == 0)
                return null;
            XmlElement node = xDoc.CreateElement("Scenes");
            foreach (DaliScene scene in scenes)
            {
                node.AppendChild(scene.ToXML(xDoc));
            }
            return node;
        }

        /// <summary>
        /// True when the fluorescent settings equal those of the default ECG, so they need not be
        /// written for this ECG. Without a default nothing is equal.
        /// </summary>
        public static bool ConfigFluorescentDefault(DaliEcg defaultEcg, DaliEcg ecg)
        {
            if (defaultEcg == null)
                return false;
            return defaultEcg.BurnInTime == ecg.BurnInTime && defaultEcg.AutoBurnIn == ecg.AutoBurnIn;
        }

        public static bool ConfigEmergencyDefault(DaliEcg defaultEcg, DaliEcg ecg)
        {
            if (defaultEcg == null)
                return false;
            return defaultEcg.ProlongMinutes == ecg.ProlongMinutes &&
                   defaultEcg.ToutExecutionTest == ecg.ToutExecutionTest &&
                   defaultEcg.TestAvailable == ecg.TestAvailable &&
                   defaultEcg.WeeksDurationTest == ecg.WeeksDurationTest &&
                   defaultEcg.DaysFunctionTest == ecg.DaysFunctionTest &&
                   defaultEcg.EmgLevelAvailable == ecg.EmgLevelAvailable &&
                   defaultEcg.EmgLevel == ecg.EmgLevel &&
                   defaultEcg.MinEmgLevel == ecg.MinEmgLevel &&
                   defaultEcg.MaxEmgLevel == ecg.MaxEmgLevel;
        }

        public static bool ConfigLEDDefault(DaliEcg defaultEcg, DaliEcg ecg)
        {
            if (defaultEcg == null)
                return false;
            return defaultEcg.DimmingCurve == ecg.DimmingCurve &&
                   defaultEcg.FastFadeTime == ecg.FastFadeTime &&
                   defaultEcg.MinFastFadeTime == ecg.MinFastFadeTime;
        }

        #endregion Project XML

        #region Colours

        private static string CleanHex(string hex)
        {
            return (hex ?? "").Replace("#", "").Trim().ToUpperInvariant();
        }

        /// <summary>
        /// The six RGB digits of a colour text such as "#87FF0020" (RGB plus white) or of a colour
        /// word of the bus; "000000" when there are fewer than six.
        /// </summary>
        public static string ConvertHexToRgb(string hex)
        {
            hex = CleanHex(hex);
            if (hex.Length < 6)
                return "000000";
            return hex.Substring(0, 6);
        }

        /// <summary>
        /// White channel (0 to 255): the two digits after the RGB ones, or 0 when there are none.
        /// </summary>
        public static int ConvertHexToWhite(string hex)
        {
            hex = CleanHex(hex);
            if (hex.Length < 8)
                return 0;
            return int.TryParse(hex.Substring(6, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int white) ? white : 0;
        }

        /// <summary>
        /// GetWhiteValue is the white channel of a colour text, as ConvertHexToWhite.
        /// </summary>
        public static int GetWhiteValue(string hex)
        {
            return ConvertHexToWhite(hex);
        }

        /// <summary>
        /// Colour temperature in kelvin carried by a colour word of a tunable white device, for
        /// example "00000BB8" gives 3000.
        /// </summary>
        public static int ConvertHexToColorTemp(string hex)
        {
            hex = CleanHex(hex);
            return int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int kelvin) ? kelvin : 0;
        }

        /// <summary>
        /// Screen colour of a colour text; only the RGB digits count, the white digits (when
        /// hasWhite) do not change it.
        /// </summary>
        public static Color GetIntColor(string hex, bool hasWhite)
        {
            string rgb = ConvertHexToRgb(hex);
            int value = int.Parse(rgb, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return Color.FromArgb((value >> 16) & 0xFF, (value >> 8) & 0xFF, value & 0xFF);
        }

        /// <summary>
        /// Colour word of the bus for a scene or a power-on/system-failure colour: the kelvin value
        /// for tunable white, RGB plus the white byte otherwise (00 for RGB).
        /// </summary>
        private static string GetColourWord(DaliTypeColor colourType, string rgb, int white, int kelvin)
        {
            switch (colourType)
            {
                case DaliTypeColor.TUNEABLE_WHITE:
                    return kelvin.ToString("X8");
                case DaliTypeColor.RGBW:
                    return ConvertHexToRgb(rgb) + (white & 0xFF).ToString("X2");
                default:
                    return ConvertHexToRgb(rgb) + "00";
            }
        }

        #endregion Colours

        #region Signals

        /// <summary>
        /// Node number of a signal in the external id and conversion nodes. Tag 0 is not used, so
        /// the numbers start at 1.
        /// </summary>
        public static int GetSignalNodeNumber(int signalIndex)
        {
            return signalIndex + 1;
        }

        /// <summary>
        /// Node number of an instance signal, numbered like the other signals.
        /// </summary>
        public static int GetSignalInstanceNodeNumber(int signalIndex)
        {
            return signalIndex + 1;
        }

        /// <summary>
        /// Signals of the ECG at enabled position ecgIndex of the port, including its error signal.
        /// </summary>
        public static List<DaliObject> GetSignalsInUnit(int portIndex, List<DaliObject> enabledObjects, int ecgIndex)
        {
            return enabledObjects.Where(x => x.PortIndex == portIndex && x.EcgIndex == ecgIndex &&
                                             (x.Type == DaliSignalType.ECG || x.Type == DaliSignalType.ERROR)).ToList();
        }

        public static List<DaliObject> GetSignalsBinInput(int portIndex, List<DaliObject> enabledObjects, int biIndex)
        {
            return enabledObjects.Where(x => x.PortIndex == portIndex && x.BiIndex == biIndex && x.Type == DaliSignalType.BININPUTS).ToList();
        }

        /// <summary>
        /// Signals of the instance at enabled position instanceIndex of the port, including the
        /// error signal of its input device.
        /// </summary>
        public static List<DaliObject> GetSignalsInInstance(int portIndex, List<DaliObject> enabledObjects, int instanceIndex)
        {
            return enabledObjects.Where(x => x.PortIndex == portIndex && x.InstanceIndex == instanceIndex &&
                                             (x.Type == DaliSignalType.INSTANCE || (x.Type == DaliSignalType.ERROR && x.EcgIndex == -1))).ToList();
        }

        public static List<DaliObject> GetSignalsArea(List<DaliObject> enabledObjects, int areaIndex)
        {
            return enabledObjects.Where(x => x.AreaIndex == areaIndex && x.Type == DaliSignalType.AREA).ToList();
        }

        /// <summary>
        /// True for a signal of an input device instance.
        /// </summary>
        public static bool ThisObjectIsFromInstance(DaliObject daliObject)
        {
            if (daliObject == null)
                return false;
            return daliObject.Type == DaliSignalType.INSTANCE ||
                   (daliObject.InputDeviceIndex != -1 && daliObject.InstanceIndex != -1);
        }

        /// <summary>
        /// Index of the unit a signal belongs to, by its type.
        /// </summary>
        private static int GetUnitIndex(DaliObject daliObject)
        {
            switch (daliObject.Type)
            {
                case DaliSignalType.ECG:
                    return daliObject.EcgIndex;
                case DaliSignalType.ERROR:
                    return daliObject.EcgIndex != -1 ? daliObject.EcgIndex : daliObject.InputDeviceIndex;
                case DaliSignalType.GROUP:
                    return daliObject.GroupIndex;
                case DaliSignalType.BININPUTS:
                    return daliObject.BiIndex;
                case DaliSignalType.INSTANCE:
                    return daliObject.InputDeviceIndex;
                case DaliSignalType.AREA:
                    return daliObject.AreaIndex;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// External id of a signal on the gateway, one byte per field: channel and signal type
        /// (4 bits each), unit index, instance index and signal index. For example signal 6 of ECG
        /// 3 on channel 1 gives 0x10030006.
        /// </summary>
        public static int ConstructDaliExternalID(DaliObject daliObject, int channelID)
        {
            int unit = GetUnitIndex(daliObject) & 0xFF;
            int instance = daliObject.InstanceIndex == -1 ? 0 : daliObject.InstanceIndex & 0xFF;
            return ((channelID & 0x0F) << 28) |
                   (((int)daliObject.Type & 0x0F) << 24) |
                   (unit << 16) |
                   (instance << 8) |
                   (daliObject.SignalIndex & 0xFF);
        }

        /// <summary>
        /// "ID=value" line writing value to a signal, with the id in eight hex digits. Status
        /// signals cannot be written and a value that is no number gives nothing, so both return
        /// an empty string.
        /// </summary>
        public static string CreateSignalViewerLineNoPrefix(DaliObject daliObject, int channelID, string value)
        {
            if (daliObject == null || daliObject.IsStatus)
                return "";
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                return "";
            return ConstructDaliExternalID(daliObject, channelID).ToString("X8") + "=" + number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses a change of value line such as "1DL:10030006=50" into the ConfigID of the
        /// enabled signal with that external id and the value. A bare "f" value is 255.
        /// </summary>
        public static bool ParseCOV(string line, ref int id, ref double value, List<DaliObject> enabledObjects, List<DaliPort> ports)
        {
            try
            {
                string[] parts = line.Split('=');
                string idText = parts[0];
                if (idText.Contains(":"))
                    idText = idText.Substring(idText.LastIndexOf(':') + 1);
                int externalID = int.Parse(idText, NumberStyles.HexNumber, CultureInfo.InvariantCulture);

                DaliObject daliObject = enabledObjects.Find(x => ConstructDaliExternalID(x, ports[x.PortIndex].ChannelID) == externalID);
                if (daliObject == null)
                    return false;

                id = daliObject.ConfigID;
                if (parts[1].Split(';')[0] == "f")
                    value = 255;
                else
                    value = double.Parse(parts[1].Split(';')[0], CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to parse the line: " + line, ex);
                return false;
            }
        }

        /// <summary>
        /// Range text of a signal for the diagnostic tooltip, by signal type and gateway signal
        /// index. Signals without a known range give an empty text.
        /// </summary>
        public static string GetSignalAllowedValues(int signalIndex, DaliSignalType type)
        {
            switch (type)
            {
                case DaliSignalType.ERROR:
                    return "[0-OK, 1-Error]";
                case DaliSignalType.ECG:
                case DaliSignalType.GROUP:
                case DaliSignalType.BDCAST:
                    switch (signalIndex)
                    {
                        case 1: return "[0-Update Finished, 1-Trigger Update]";
                        case 2: return "[b7-PwrCycle, b6-MissShAdd, b5-ResetSt, b4-FadeRun, b3-BallLimErr, b2-LampPwrOn, b1-LampFail, b0-BallFail]";
                        case 3:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 128:
                        case 138:
                        case 139:
                        case 140:
                        case 141:
                            return "[0 to 100 %]";
                        case 4: return "[0-Fluorescent, 1-Emergency, 6-LED, 8-Colour Control]";
                        case 10:
                        case 136:
                            return "[0 to 15]";
                        case 11:
                        case 137:
                            return "[1 to 15]";
                        case 129: return "[0-Off; 1-100 %]";
                        case 130: return "[0-Step Down, 1-Step Up]";
                        case 131: return "[1-Recall Min Level]";
                        case 132: return "[1-Recall Max Level]";
                        case 133:
                        case 134:
                        case 135:
                        case 160:
                        case 161:
                            return "[0 to 15]";
                        case 32:
                        case 158:
                            return "[0-Standard Logarithmic Dim Curve, 1-Linear Dim Curve]";
                        case 38:
                        case 39:
                        case 159:
                            return "[0 to 27]";
                        default:
                            return "";
                    }
                case DaliSignalType.BININPUTS:
                    return signalIndex == 0 ? "[0-Open, 1-Closed]" : "";
                case DaliSignalType.INSTANCE:
                    return "[0 to 2^resolution - 1]";
                case DaliSignalType.AREA:
                    return signalIndex == 0 ? "[0-Vacant, 1-Occupied]" : "";
                default:
                    return "";
            }
        }

        #endregion Signals

        #region Commissioning parameters

        /// <summary>
        /// Request of one parameter register: "P" and the register in hex followed by empty
        /// brackets, for example "P1A[]".
        /// </summary>
        public static string GetEmptyParamString(int register)
        {
            return "P" + register.ToString("X") + "[]";
        }

        private static string GetParamString(int register, string value)
        {
            return "P" + register.ToString("X") + "[" + value + "]";
        }

        private static string GetShortAddressString(int shortAddress)
        {
            return "SA[" + shortAddress.ToString("X") + "];";
        }

        public static string GetAllParamsStringInstance(int shortAddress, DaliInstance instance)
        {
            return instance.GetAllParamSetConfigString(shortAddress);
        }

        public static string GetAskECGStatusString(int shortAddress)
        {
            return GetShortAddressString(shortAddress) + GetEmptyParamString(CFG_R_ECG_STATUS) + ";";
        }

        public static string GetAskTypeString(DaliScannedECG ecg)
        {
            return GetShortAddressString(ecg.ShortAddress) + GetEmptyParamString(CFG_R_ECG_TYPE) + ";";
        }

        /// <summary>
        /// Status parameter of a GETCFG reply, for example "P02[02]": bit 0 is a control gear
        /// (ballast) failure and bit 1 a lamp failure. No value ("P02[]" or "FF") means the device
        /// did not answer.
        /// </summary>
        public static DaliStatusCode ParseECGStatusString(string statusParam)
        {
            try
            {
                string value = TypeUtils.ParseParameter(statusParam);
                if (value == "" || value == "FF")
                    return DaliStatusCode.NOT_AVAILABLE;
                int status = Convert.ToInt32(value, 16);
                bool ballastFail = (status & 0x01) != 0;
                bool lampFail = (status & 0x02) != 0;
                if (ballastFail && lampFail)
                    return DaliStatusCode.ALL_FAIL;
                if (ballastFail)
                    return DaliStatusCode.BALLAST_FAIL;
                if (lampFail)
                    return DaliStatusCode.LAMP_FAIL;
                return DaliStatusCode.OK;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to parse the ECG status: " + statusParam, ex);
                return DaliStatusCode.UNKNOWN;
            }
        }

        /// <summary>
        /// Status parameter of an instance, the register DaliInstance reads as CFG_R_ALL_STATUS:
        /// bit 0 is an instance error and bit 1 marks the instance active.
        /// </summary>
        public static DaliInstanceStatusCode ParseInstanceStatusString(string statusParam)
        {
            try
            {
                string value = TypeUtils.ParseParameter(statusParam);
                if (value == "" || value == "?")
                    return DaliInstanceStatusCode.UNKNOWN;
                int status = Convert.ToInt32(value, 16);
                bool error = (status & 0x01) != 0;
                bool active = (status & 0x02) != 0;
                if (error)
                    return active ? DaliInstanceStatusCode.ERROR_ACTIVE : DaliInstanceStatusCode.ERROR_INACTIVE;
                return active ? DaliInstanceStatusCode.NOERROR_ACTIVE : DaliInstanceStatusCode.NOERROR_INACTIVE;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to parse the instance status: " + statusParam, ex);
                return DaliInstanceStatusCode.UNKNOWN;
            }
        }

        private static bool HasType(DaliEcg ecg, DaliTypeEcg type)
        {
            if (ecg.Type == type)
                return true;
            int key = GetEcgTypeXblValue(type);
            return ecg.AdditionalTypes != null && ecg.AdditionalTypes.ContainsKey(key) && ecg.AdditionalTypes[key];
        }

        /// <summary>
        /// GETCFG request of an ECG: the level and fade registers, the registers of its emergency,
        /// LED and colour parts, its groups ("G[]") and its 16 scenes ("S0[]" to "SF[]").
        /// paramsCount is the number of items asked.
        /// </summary>
        public static string GetAskParamsStringECG(DaliEcg ecg, out int paramsCount)
        {
            List<string> items = new List<string>();
            foreach (int register in new[] { CFG_R_ECG_PHYSMIN, CFG_R_ECG_MINLEVEL, CFG_R_ECG_MAXLEVEL, CFG_R_ECG_POWERON, CFG_R_ECG_SYSFAIL, CFG_R_ECG_FADETIME, CFG_R_ECG_FADERATE })
            {
                items.Add(GetEmptyParamString(register));
            }

            if (HasType(ecg, DaliTypeEcg.EMERGENCY))
            {
                foreach (int register in new[] { CFG_R_EMG_FUNCTEST_INTERVAL, CFG_R_EMG_DURTEST_INTERVAL, CFG_R_EMG_TESTEXEC_TOUT, CFG_R_EMG_PROLONGTIME, CFG_R_EMG_LEVEL, CFG_R_EMG_MINLEVEL, CFG_R_EMG_MAXLEVEL, CFG_R_EMG_FEATURES })
                {
                    items.Add(GetEmptyParamString(register));
                }
            }
            if (HasType(ecg, DaliTypeEcg.LED))
            {
                foreach (int register in new[] { CFG_R_LED_DIMCURVE, CFG_R_LED_FASTFADETIME, CFG_R_LED_MINFASTFADETIME })
                {
                    items.Add(GetEmptyParamString(register));
                }
            }
            if (HasType(ecg, DaliTypeEcg.COLOUR))
            {
                foreach (int register in new[] { CFG_R_COL_POWERON, CFG_R_COL_POWERON_WHITE, CFG_R_COL_SYSFAIL, CFG_R_COL_SYSFAIL_WHITE, CFG_R_COL_MINRANGE, CFG_R_COL_MAXRANGE })
                {
                    items.Add(GetEmptyParamString(register));
                }
            }

            items.Add("G[]");
            for (int i = 0; i < SCENES_COUNT; i++)
            {
                items.Add("S" + i.ToString("X") + "[]");
            }

            paramsCount = items.Count;
            return GetShortAddressString(ecg.ShortAddress) + string.Join(";", items) + ";";
        }

        /// <summary>
        /// SETCFG command of an ECG with the same items GetAskParamsStringECG reads: levels, fade,
        /// the emergency and LED parts, the colour part when the RT features are on, the groups as
        /// a hex mask and one entry per scene. A scene the ECG does not use is sent as "FF".
        /// </summary>
        public static string GetAllParamsStringECG(DaliEcg ecg, bool enableRtFeatures, out int paramsCount)
        {
            List<string> items = new List<string>
            {
                GetParamString(CFG_W_ECG_FADETIME, GetFadeTimeBusValue(ecg.FadeTime).ToString("X")),
                GetParamString(CFG_W_ECG_FADERATE, GetFadeRateBusValue(ecg.FadeRate).ToString("X")),
                GetParamString(CFG_W_ECG_MINLEVEL, GetBusLevel(ecg.MinLevel, ecg.DimmingCurve).ToString("X")),
                GetParamString(CFG_W_ECG_MAXLEVEL, GetBusLevel(ecg.MaxLevel, ecg.DimmingCurve).ToString("X")),
                GetParamString(CFG_W_ECG_POWERON, (ecg.PowerDisabled ? LEVEL_MASK : GetBusLevel(ecg.PowerLevel, ecg.DimmingCurve)).ToString("X")),
                GetParamString(CFG_W_ECG_SYSFAIL, (ecg.FailDisabled ? LEVEL_MASK : GetBusLevel(ecg.FailLevel, ecg.DimmingCurve)).ToString("X"))
            };

            if (HasType(ecg, DaliTypeEcg.EMERGENCY))
            {
                items.Add(GetParamString(CFG_W_EMG_TESTEXEC_TOUT, ecg.ToutExecutionTest.ToString("X")));
                // The prolong time is kept in minutes and counted in half minutes on the bus.
                items.Add(GetParamString(CFG_W_EMG_PROLONGTIME, (ecg.ProlongMinutes * 2).ToString("X")));
                items.Add(GetParamString(CFG_W_EMG_FUNCTEST_INTERVAL, ecg.DaysFunctionTest.ToString("X")));
                items.Add(GetParamString(CFG_W_EMG_DURTEST_INTERVAL, ecg.WeeksDurationTest.ToString("X")));
                if (ecg.EmgLevelAvailable)
                    items.Add(GetParamString(CFG_W_EMG_LEVEL, GetBusLevel(ecg.EmgLevel, ecg.DimmingCurve).ToString("X")));
            }
            if (HasType(ecg, DaliTypeEcg.LED))
            {
                items.Add(GetParamString(CFG_W_LED_DIMCURVE, ((int)ecg.DimmingCurve).ToString("X")));
                items.Add(GetParamString(CFG_W_LED_FASTFADETIME, ecg.FastFadeTime.ToString("X")));
            }
            if (enableRtFeatures && HasType(ecg, DaliTypeEcg.COLOUR))
            {
                if (ecg.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                {
                    items.Add(GetParamString(CFG_W_COL_POWERON, GetColourWord(ecg.ColourType, ecg.PowerOnColour, ecg.PowerOnColourWhite, ecg.PowerOnColourInt)));
                    items.Add(GetParamString(CFG_W_COL_SYSFAIL, GetColourWord(ecg.ColourType, ecg.SystemFailColour, ecg.SystemFailColourWhite, ecg.SystemFailColourInt)));
                    items.Add(GetParamString(CFG_W_COL_MINRANGE, ecg.MinColourRangeInt.ToString("X")));
                    items.Add(GetParamString(CFG_W_COL_MAXRANGE, ecg.MaxColourRangeInt.ToString("X")));
                }
                else
                {
                    items.Add(GetParamString(CFG_W_COL_POWERON, GetColourWord(ecg.ColourType, ecg.PowerOnColour, ecg.PowerOnColourWhite, ecg.PowerOnColourInt)));
                    items.Add(GetParamString(CFG_W_COL_SYSFAIL, GetColourWord(ecg.ColourType, ecg.SystemFailColour, ecg.SystemFailColourWhite, ecg.SystemFailColourInt)));
                    if (ecg.ColourType == DaliTypeColor.RGBW)
                    {
                        items.Add(GetParamString(CFG_W_COL_POWERON_WHITE, (ecg.PowerOnColourWhite & 0xFF).ToString("X")));
                        items.Add(GetParamString(CFG_W_COL_SYSFAIL_WHITE, (ecg.SystemFailColourWhite & 0xFF).ToString("X")));
                    }
                }
            }

            int groupsMask = 0;
            foreach (int group in ecg.Groups)
            {
                groupsMask |= 1 << group;
            }
            items.Add("G[" + groupsMask.ToString("X4") + "]");

            for (int i = 0; i < SCENES_COUNT; i++)
            {
                DaliScene scene = ecg.Scenes.Find(x => x.Index == i);
                items.Add("S" + i.ToString("X") + "[" + GetSceneValue(ecg, scene) + "]");
            }

            paramsCount = items.Count;
            return GetShortAddressString(ecg.ShortAddress) + string.Join(";", items) + ";";
        }

        /// <summary>
        /// Scene value as UpdateECGConfigWithScene reads it: the level, and for colour devices the
        /// colour word after a comma, "FFFFFFFF" when the scene stores only a level.
        /// </summary>
        private static string GetSceneValue(DaliEcg ecg, DaliScene scene)
        {
            if (scene == null)
                return "FF";

            bool increase = false;
            int level;
            if (ecg.DimmingCurve == DALIDimmingCurve.LOGARITHMIC)
                level = (int)Math.Round(JalvirixMath.ApplyLogarithmicScale(scene.PercentValue, 0, 100, 0, 254, ref increase, false));
            else
                level = (int)Math.Round(JalvirixMath.EvaluateScaleFunction(scene.PercentValue, 0, 100, 0, 255, ref increase, false));

            if (ecg.Type != DaliTypeEcg.COLOUR)
                return level.ToString("X2");

            if (scene.OnlyLevel)
                return level.ToString("X2") + "," + NO_COLOUR;

            int white = (int)Math.Round(JalvirixMath.EvaluateScaleFunction(scene.ColorWhite, 0, 100, 0, 255, ref increase, false));
            return level.ToString("X2") + "," + GetColourWord(ecg.ColourType, scene.ColorRGB, white, scene.ColorTemp);
        }

        /// <summary>
        /// Group dimming curve command, addressed to the group: "GR[index];P9E[curve];".
        /// </summary>
        public static string GetGroupUpdateParam(DaliGroup group)
        {
            return "GR[" + group.Index.ToString("X") + "];" + GetParamString(CFG_W_LED_DIMCURVE, ((int)group.DimmingCurve).ToString("X")) + ";";
        }

        /// <summary>
        /// Applies one "Pxx[value]" parameter of a GETCFG reply to the ECG and returns it. An
        /// unknown register is ignored; a value that does not parse is logged and leaves the ECG
        /// as it was.
        /// </summary>
        public static DaliEcg UpdateECGConfigWithParam(DaliEcg ecg, string paramString)
        {
            try
            {
                int register = Convert.ToInt32(paramString.Substring(1, paramString.IndexOf("[") - 1), 16);
                string value = TypeUtils.ParseParameter(paramString);
                if (value == "" || value == "?")
                    return ecg;

                switch (register)
                {
                    case CFG_R_ECG_PHYSMIN:
                        ecg.PhysicalMin = GetPercentLevel(Convert.ToInt32(value, 16), ecg.DimmingCurve);
                        break;
                    case CFG_R_ECG_MINLEVEL:
                        ecg.MinLevel = GetPercentLevel(Convert.ToInt32(value, 16), ecg.DimmingCurve);
                        break;
                    case CFG_R_ECG_MAXLEVEL:
                        ecg.MaxLevel = GetPercentLevel(Convert.ToInt32(value, 16), ecg.DimmingCurve);
                        break;
                    case CFG_R_ECG_POWERON:
                        {
                            int level = Convert.ToInt32(value, 16);
                            ecg.PowerDisabled = level == LEVEL_MASK;
                            if (!ecg.PowerDisabled)
                                ecg.PowerLevel = GetPercentLevel(level, ecg.DimmingCurve);
                            break;
                        }
                    case CFG_R_ECG_SYSFAIL:
                        {
                            int level = Convert.ToInt32(value, 16);
                            ecg.FailDisabled = level == LEVEL_MASK;
                            if (!ecg.FailDisabled)
                                ecg.FailLevel = GetPercentLevel(level, ecg.DimmingCurve);
                            break;
                        }
                    case CFG_R_ECG_FADETIME:
                        ecg.FadeTime = GetFadeTimeFromBusValue(Convert.ToInt32(value, 16));
                        break;
                    case CFG_R_ECG_FADERATE:
                        ecg.FadeRate = GetFadeRateFromBusValue(Convert.ToInt32(value, 16));
                        break;
                    case CFG_R_EMG_FUNCTEST_INTERVAL:
                        ecg.DaysFunctionTest = Convert.ToInt32(value, 16);
                        break;
                    case CFG_R_EMG_DURTEST_INTERVAL:
                        ecg.WeeksDurationTest = Convert.ToInt32(value, 16);
                        break;
                    case CFG_R_EMG_TESTEXEC_TOUT:
                        ecg.ToutExecutionTest = Convert.ToInt32(value, 16);
                        break;
                    case CFG_R_EMG_PROLONGTIME:
                        ecg.ProlongMinutes = Convert.ToInt32(value, 16) / 2;
                        break;
                    case CFG_R_EMG_LEVEL:
                        ecg.EmgLevel = GetPercentLevel(Convert.ToInt32(value, 16), ecg.DimmingCurve);
                        break;
                    case CFG_R_EMG_MINLEVEL:
                        ecg.MinEmgLevel = GetPercentLevel(Convert.ToInt32(value, 16), ecg.DimmingCurve);
                        break;
                    case CFG_R_EMG_MAXLEVEL:
                        ecg.MaxEmgLevel = GetPercentLevel(Convert.ToInt32(value, 16), ecg.DimmingCurve);
                        break;
                    case CFG_R_EMG_FEATURES:
                        {
                            // Bit 3: automatic test capability; bit 4: adjustable emergency level.
                            int features = Convert.ToInt32(value, 16);
                            ecg.TestAvailable = (features & 0x08) != 0;
                            ecg.EmgLevelAvailable = (features & 0x10) != 0;
                            break;
                        }
                    case CFG_R_LED_DIMCURVE:
                        ecg.DimmingCurve = Convert.ToInt32(value, 16) == 1 ? DALIDimmingCurve.LINEAR : DALIDimmingCurve.LOGARITHMIC;
                        break;
                    case CFG_R_LED_FASTFADETIME:
                        ecg.FastFadeTime = Math.Min(Convert.ToInt32(value, 16), MAX_FAST_FADE_TIME);
                        break;
                    case CFG_R_LED_MINFASTFADETIME:
                        ecg.MinFastFadeTime = Convert.ToInt32(value, 16);
                        break;
                    case CFG_R_COL_POWERON:
                        if (ecg.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                            ecg.PowerOnColourInt = ConvertHexToColorTemp(value);
                        else
                            ecg.PowerOnColour = ConvertHexToRgb(value);
                        break;
                    case CFG_R_COL_POWERON_WHITE:
                        ecg.PowerOnColourWhite = Convert.ToInt32(value, 16);
                        break;
                    case CFG_R_COL_SYSFAIL:
                        if (ecg.ColourType == DaliTypeColor.TUNEABLE_WHITE)
                            ecg.SystemFailColourInt = ConvertHexToColorTemp(value);
                        else
                            ecg.SystemFailColour = ConvertHexToRgb(value);
                        break;
                    case CFG_R_COL_SYSFAIL_WHITE:
                        ecg.SystemFailColourWhite = Convert.ToInt32(value, 16);
                        break;
                    case CFG_R_COL_MINRANGE:
                        ecg.MinColourRangeInt = Convert.ToInt32(value, 16);
                        break;
                    case CFG_R_COL_MAXRANGE:
                        ecg.MaxColourRangeInt = Convert.ToInt32(value, 16);
                        break;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to parse ECG param: " + paramString, ex);
            }
            return ecg;
        }

        /// <summary>
        /// Percent to bus level (0 to 254) with the device's dimming curve; 100 % gives 254.
        /// </summary>
        private static int GetBusLevel(double percent, DALIDimmingCurve curve)
        {
            bool validResult = true;
            if (curve == DALIDimmingCurve.LINEAR)
                return (int)Math.Round(JalvirixMath.EvaluateScaleFunction((decimal)percent, 0, 100, 0, 254, ref validResult, false));
            return (int)Math.Round(JalvirixMath.ApplyLogarithmicScale((decimal)percent, 0, 100, 0, 254, ref validResult, false));
        }

        /// <summary>
        /// Inverse of GetBusLevel, rounded to one decimal.
        /// </summary>
        private static double GetPercentLevel(int busLevel, DALIDimmingCurve curve)
        {
            bool validResult = true;
            if (curve == DALIDimmingCurve.LINEAR)
                return Math.Round((double)JalvirixMath.EvaluateScaleFunction(busLevel, 0, 254, 0, 100, ref validResult, false), 1);
            return Math.Round(JalvirixMath.ApplyLogarithmicScale(busLevel, 0, 100, 0, 254, ref validResult, true), 1);
        }

        /// <summary>
        /// Fade time setting of the bus for the list entry: entry 0 (0.7 s) is setting 1 and entry
        /// n (n from 1) is setting n + 2, since the list has no 1.0 s entry. For example FT2_2 (2 s)
        /// is setting 4.
        /// </summary>
        public static int GetFadeTimeBusValue(DaliEcgFadeTime fadeTime)
        {
            int index = (int)fadeTime;
            return index == 0 ? 1 : index + 2;
        }

        public static DaliEcgFadeTime GetFadeTimeFromBusValue(int busValue)
        {
            if (busValue <= 2)
                return DaliEcgFadeTime.FT0_0_7;
            return (DaliEcgFadeTime)Math.Min(busValue - 2, (int)DaliEcgFadeTime.FT13_90_5);
        }

        /// <summary>
        /// Fade rate setting of the bus: entry n is setting n + 1 (FR0_358 is 358 steps/s, setting
        /// 1).
        /// </summary>
        public static int GetFadeRateBusValue(DaliEcgFadeRate fadeRate)
        {
            return (int)fadeRate + 1;
        }

        public static DaliEcgFadeRate GetFadeRateFromBusValue(int busValue)
        {
            if (busValue <= 1)
                return DaliEcgFadeRate.FR0_358;
            return (DaliEcgFadeRate)Math.Min(busValue - 1, (int)DaliEcgFadeRate.FR13_2_8);
        }

        #endregion Commissioning parameters
    }
}
