using QuameTix.Common_classes.Enums.Errors;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Formats = System.Collections.Generic.Dictionary<QuameTix.JalvirixUtils.FileUtils.EDialogFilter, string>;

namespace QuameTix.JalvirixUtils
{
    public static class FileUtils
    {
        /// <summary>
        /// File filters to obtain
        /// </summary>
        public enum EDialogFilter : short
        {
            /// <summary>
            /// Project files (*.expmapsplus), with an additional format value
            /// </summary>
            ProjectFile = 1,
            /// <summary>
            /// Excel files (*.xlsx)
            /// </summary>
            Excel = 2,
            /// <summary>
            /// Zip files (*.zip)
            /// </summary>
            ZipFile = 3,
            /// <summary>
            /// GSDML (*.xml)    MAPS3
            /// </summary>
            GSDML = 4,
            /// <summary>
            /// USB MAPS Project (*.expmaps)
            /// </summary>
            UsbMapsProject = 5,
            /// <summary>
            /// M-Bus Meter file (*.txt), including all file selectors
            /// </summary>
            MbusMeterFile = 6,
            /// <summary>
            /// BACnet Modbus template <code>(*.bacmbm)</code> 
            /// </summary>
            BacMbmTemplate = 7,
            /// <summary>
            /// КNX Modbus template <code>(*.knxmbm)</code> 
            /// </summary>
            MbsKnxTemplate = 8,
            /// <summary>
            /// Mitsubishi Electrics Controller file (*.txt), including all file selectors
            /// </summary>
            MeCtrlFile = 9,
            /// <summary>
            /// Icon files (*.xbl)
            /// </summary>
            XblFiles = 10,
            /// <summary>
            /// BACnet EDE file (*.xlsx)
            /// </summary>
            BacEdeFile = 11,
            /// <summary>
            /// MAPS firmware file (*.is6/*.lic)
            /// </summary>
            FWFile = 12,
            /// <summary>
            /// ETS Project files (*.esf)
            /// </summary>
            EsfFile = 13,
            /// <summary>
            /// KNX project files (*.knxproj)
            /// </summary>
            KnxProjectFile = 14,
            /// <summary>
            /// BACnet M-BUS template file (*.bacmbus)
            /// </summary>
            BacMbusTemplate = 15,
            /// <summary>
            /// КNX M-BUS template <code>(*.knxmbus)</code> 
            /// </summary>
            KnxMbusTemplate = 16,
            /// <summary>
            /// Modbus M-BUS template <code>(*.mbsmbus)</code> 
            /// </summary>
            MbsMbusTemplate = 17,


            /// <summary>
            /// UDT PLC files <code>(*.udt)</code> 
            /// </summary>
            UDT = 18,

            /// <summary>
            /// L5X ControlLogix PLC files <code>(*.l5x)</code> 
            /// </summary>
            L5X = 19,

            /// <summary>
            /// EDS plug-in module <code>(*.eds)</code> 
            /// </summary>
            EDS = 20,

            /// <summary>
            /// MAPS Firmware file for ISIR (*.imb2) (available only from 1.4.11, but deprecated) 
            /// </summary>
            [Obsolete("Replaced by MAPS4 File", false)]
            FWFile_ISIR = 21,


            /// <summary>
            /// MAPS Firmware file (*.is7,*.lic) all together 
            /// </summary>
            FWFile_S700 = 22,

            /// <summary>
            /// MAPS Firmware file for ISIR 4th Gen (*.imb4) 
            /// </summary>
            FWFile_ISIR4THGEN = 23,

            /// <summary>
            /// MAPS Firmware file (*.is6,*.is7,*.lic) all together 
            /// </summary>
            FWFile_All = 24,



            /// <summary>
            /// Custom filter, to configure in event GetCustomFilter. 
            /// If you want to use custom format values, invoque with a dedicated format values in internal BrowseFile method
            /// </summary>
            Custom = 99,
            /// <summary>
            /// All files (*.*)
            /// </summary>
            AllFiles = 100
        }

        /// <summary>
        /// Filters values
        /// </summary>
        public static Dictionary<EDialogFilter, string> FilterValues()
        {
            // A new dictionary is built on every call, so callers may change the result freely.
            // Each value is pairs of "description|pattern", and several patterns are separated by
            // ';'. Only ProjectFile holds a {0} placeholder, filled later by String.Format. Custom
            // has no entry here, so indexing it throws KeyNotFoundException.
            return new Dictionary<EDialogFilter, string>
            {
                {EDialogFilter.ProjectFile,"Project Files (*.{0})|*.{0}| All Files (*.*)|*.*" },
                {EDialogFilter.Excel,"Excel (*.xlsx)|*.xlsx" },
                {EDialogFilter.GSDML,"GSDML File (*.xml)|*.xml" },
                {EDialogFilter.UDT,"UDT File (*.udt)|*.udt" },
                {EDialogFilter.L5X,"L5X File (*.L5X)|*.L5X" },
                {EDialogFilter.EDS,"EDS File (*.eds)|*.eds" },
                {EDialogFilter.UsbMapsProject,"USB MAPS Project (*.expmaps)|*.expmaps" },
                {EDialogFilter.ZipFile,"Zip File (*.zip)|*.zip" },
                {EDialogFilter.MbusMeterFile,"M-Bus Meter file (*.txt)|*.txt| All Files (*.*)|*.*" },
                {EDialogFilter.BacMbmTemplate,"BACnet Modbus template (*.bacmbm)|*.bacmbm" },
                {EDialogFilter.MbsKnxTemplate,"Modbus KNX Template (*.knxmbm)|*.knxmbm" },
                {EDialogFilter.MeCtrlFile,"Mitsubishi Controller file (*.txt)|*.txt| All Files (*.*)|*.*" },
                {EDialogFilter.XblFiles,"XBL Files (*.xbl)|*.xbl" },
                {EDialogFilter.BacEdeFile,"BACnet EDE file (*.xlsx)|*.xlsx" },
                {EDialogFilter.FWFile,"MAPS Files (*.is6,*.lic)|*.is6;*.lic" },
                {EDialogFilter.FWFile_All,"MAPS Files (*.is6,*.is7,*.lic)|*.is6;*.is7;*.lic" },
                {EDialogFilter.FWFile_S700,"MAPS Files (*.is7,*.lic)|*.is7;*.lic" },
                {EDialogFilter.FWFile_ISIR,"Firmware File IS IR|*.imb2" },
                {EDialogFilter.FWFile_ISIR4THGEN,"Firmware File IS IR 4th Gen |*.imb4" },
                {EDialogFilter.EsfFile,"ESF(*.esf) | *.esf" },
                {EDialogFilter.KnxProjectFile,"KNXPROJ (*.knxproj)|*.knxproj" },
                {EDialogFilter.AllFiles,"All Files (*.*)|*.*" },
                {EDialogFilter.BacMbusTemplate,"M-BUS BACnet Template (*.bacmbus)|*.bacmbus" },
                {EDialogFilter.KnxMbusTemplate,"M-BUS KNX Template (*.knxmbus)|*.knxmbus" },
                {EDialogFilter.MbsMbusTemplate,"M-BUS MBS Template (*.mbsmbus)|*.mbsmbus" }
            };
        }

        /// <summary>
        /// Get filter instance,
        /// To construct the filter by default, invoque the constructor with parameter null, or use the override method <code>GetFilter(EDialogFilter, out string) without reference” references to ref or out “out/code>
        /// </summary>
        /// <param name="filter"></param>
        /// <returns>string parameter with no format yet</returns>
        public static string GetFilter(EDialogFilter filter,string[] formatValues=null)
        {
            // GetBy returns a bare instance for Custom and for any value without a case, with
            // EnumValue 0 and Filter null. ConstructFilter then returns an empty string, and the
            // dialog helpers replace that with the all-files filter.
            return DialogFilter.GetBy(filter).ConstructFilter(formatValues, true);
        }


        /// <summary>
        /// Password used to open the local firmware archive in LocalFirmwareExist.
        /// </summary>
        const string PWD_FIRMWARE_SWAP = "ZIP_PASSWORD_PLACEHOLDER";
        /// <summary>
        /// Looks for a firmware file for one device in the local archive at
        /// %AppData%\&lt;ApplicationName&gt;\Local.zip. The archive is used only when it exists and
        /// the company id derived from appName is not a supported one. On success filePath is the
        /// full path of the extracted file and the Local folder is kept so that path stays
        /// readable. On any failure filePath is null and the Local folder is deleted.
        /// </summary>
        internal static bool LocalFirmwareExist(string appName, string appVersion, string serialNumber, out string filePath)
        {
            filePath = null;
            bool result;
            // The archive and the extraction folder sit side by side under the same application
            // folder in roaming AppData.
            string zipFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                + "\\" + JalvirixOem.ApplicationName + $"\\Local.zip";
            string destDirPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                + "\\" + JalvirixOem.ApplicationName + $"\\Local\\";

            // Both conditions must hold. Otherwise nothing is extracted and the result is false.
            if (File.Exists(zipFilePath) && !JalvirixOem.SupportedAppName(JalvirixLicense.GetCompIdFromAppName(appName)))
            {
                var ph = new ZipFile(zipFilePath) { Password = PWD_FIRMWARE_SWAP };
                // Clearing the previous extraction means only files from this archive can match
                // the serial number below.
                if (Directory.Exists(destDirPath))
                {
                    Directory.Delete(destDirPath, true);
                }

                ph.ExtractAll(destDirPath);
                // The archive is released before its extracted files are searched.
                ph.Dispose();

                if (Directory.Exists(destDirPath))
                {
                    // Matches on a substring of the full path, not only the file name. The first
                    // hit in enumeration order wins. Only the top folder is searched, not
                    // subfolders.
                    filePath = Directory.EnumerateFiles(destDirPath).ToList().Find(x => x.Contains(serialNumber));
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }

            }
            else
            {
                result = false;
            }

            // Cleans up after every failed lookup so no half-used extraction is left behind.
            if (!result && Directory.Exists(destDirPath))
            {
                Directory.Delete(destDirPath, true);
            }


            return result;
        }

        /// <summary>
        /// Checks a firmware image against a size limit and a CRC-16 over its first maxOffset bytes
        /// (128 by default). The CRC of a block that already ends with its own big-endian CRC is 0,
        /// so 0 is the pass value. The array must hold at least maxOffset bytes. Bytes past
        /// maxOffset are not covered by the CRC.
        /// </summary>
        public static bool IsValidFirmwareFile(byte[] allBytes, int maxSize, out FwValidationError error, uint maxOffset = 128)
        {
            // Size check comes first, so an oversized file is reported as SIZE_ERROR even if its
            // CRC would also fail.
            if (allBytes.Length > maxSize)
            {
                error = FwValidationError.SIZE_ERROR;
                return false;
            }

            ushort crc = crc16_ccitt(allBytes, maxOffset);
            if (crc != 0)
            {
                error = FwValidationError.CRC_ERROR;
                return false;
            }

            error = FwValidationError.NO_ERROR;
            return true;
        }

        /// <summary>
        /// A licence file passes only when its length equals size exactly. Its content is not
        /// checked.
        /// </summary>
        public static bool IsValidLicenseFile(byte[] allBytes, int size, out FwValidationError error)
        {
            if (allBytes.Length != size)
            {
                error = FwValidationError.SIZE_ERROR;
                return false;
            }

            error = FwValidationError.NO_ERROR;
            return true;
        }

        /// <summary>
        /// Checks an image whose last four bytes hold a CRC-32 of all the bytes before them, stored
        /// most significant byte first. Files shorter than four bytes cause an exception in the
        /// copy below.
        /// </summary>
        public static bool IsValidFirmwareFileIsIr4ThGen(byte[] allBytes, int maxSize, out FwValidationError error)
        {
            if (allBytes.Length > maxSize)
            {
                error = FwValidationError.SIZE_ERROR;
                return false;
            }

            byte[] crc = new byte[4];
            // Takes the trailing four bytes, which are the stored checksum.
            Buffer.BlockCopy(allBytes, allBytes.Length - 4, crc, 0, 4);
            // The bytes are reversed because BitConverter reads in machine order, which is
            // little-endian on Windows. For example, trailing bytes 12 34 56 78 become the value
            // 0x12345678.
            crc = crc.Reverse().ToArray();
            uint crcFileData = BitConverter.ToUInt32(crc, 0);

            // Passes the full length. crc32_ccitt itself leaves out the last four bytes, so the
            // stored checksum is not fed into its own calculation.
            uint crcCalc = crc32_ccitt(allBytes, (uint)allBytes.Length);
            if (crcCalc != crcFileData)
            {
                error = FwValidationError.CRC_ERROR;
                return false;
            }

            error = FwValidationError.NO_ERROR;
            return true;
        }

        /// <summary>
        /// CRC-16 with polynomial 0x1021 (4129), initial value 0, no final XOR, processed most
        /// significant bit first. It reads buf[0] to buf[maxOffset-1], so a shorter buffer throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static ushort crc16_ccitt(byte[] buf, uint maxOffset)
        {
            int offset;
            ushort crc = 0;

            for (offset = 0; offset < maxOffset; offset++)
            {
                ushort data = buf[offset];
                // Moves the byte into the high half so its top bit lines up with bit 15 of the
                // CRC.
                data <<= 8;

                for (int i = 8; i > 0; i--)
                {
                    // If the top bits of data and crc differ, the bit shifted out is 1 and the
                    // polynomial is applied.
                    if (((data ^ crc) & 0x8000) != 0)
                    {
                        crc = (ushort)((crc << 1) ^ 4129);
                    }
                    else
                    {
                        crc <<= 1;
                    }
                    data <<= 1;
                }
            }

            return crc;
        }

        /// <summary>
        /// Reflected CRC-32 with polynomial 0xEDB88320, initial value 0xFFFFFFFF and a final
        /// inversion. It covers buf[0] to buf[maxOffset-5]. maxOffset is unsigned, so a value below
        /// 4 wraps around to a huge bound.
        /// </summary>
        private static uint crc32_ccitt(byte[] buf, uint maxOffset)
        {
            int offset;
            uint crcTableItem;
            uint crc = 0xFFFFFFFF;
            for (offset = 0; offset < maxOffset - 4u; offset++)
            {
                crcTableItem = buf[offset];
                crc ^= crcTableItem;

                for (int i = 8; i > 0; i--)
                    crc = crc >> 1 ^ 0xedb88320 & ~((crc & 1) - 1);
            }

            // The final inversion undoes the all-ones starting value, as the standard CRC-32
            // requires.
            return ~crc;
        }

        /// <summary>
        /// Holds one dialog filter string plus the data needed to fill its placeholders. Instances
        /// are built through Create, GetBy or the named factory methods. The parameterless
        /// constructors leave every field at its default.
        /// </summary>
        public class DialogFilter
        {
            /// <summary>
            /// Reset to null at the start of each ConstructFilter call and set by
            /// OnGettedCustomFilter.
            /// </summary>
            string filterCustomObtained = null;
            EDialogFilter _enumV;
            string _filter;
            bool _format;
            int _lengthFormat;
            string[] _formatValues;

            public delegate GetCustomFilterEventArgs GettingCustomFilterDelegate(object sender,GetCustomFilterEventArgs e);
            
           
            public event EventHandler GetCustomFilter;
            void OnGetCustomFilter(object sender, ref GetCustomFilterEventArgs e)
            {
                e = new GetCustomFilterEventArgs(e.FormatValues, e.Filter);
                EventHandler handler = GetCustomFilter;
            }
            /// <summary>
            /// Stores the Result from a custom filter handler so it can be read as the last
            /// obtained custom filter.
            /// </summary>
            public virtual GetCustomFilterEventArgs OnGettedCustomFilter(object sender, GetCustomFilterEventArgs e)
            {
                filterCustomObtained = e.Result;
                return e;
            }

            /// <summary>
            /// This Class help builder a Dialog filter for dialog files, 
            /// supporting format filters for dynamic filters, or using a formatter dynamically with a delegate in form Event, 
            /// or filling in format values with <see cref="ConstructFilter(string[])"/>.
            /// The filter has some extra data, which can help the invoque of open/save dialog where calling.
            /// </summary>
            /// <param name="dlgf">The filter class type</param>
            public DialogFilter(DialogFilter dlgf)
            {

            }

            /// <summary>
            /// This Class help builder a Dialog filter for dialog files, 
            /// supporting format filters for dynamic filters, or using a formatter dynamically with a delegate in form Event, 
            /// or filling in format values with <see cref="ConstructFilter(string[])"/>.
            /// The filter has some extra data, which can help the invoque of open/save dialog where calling.
            /// </summary>
            public DialogFilter()
            {
            }

            /// <summary>
            /// The enum value of each filter instance
            /// </summary>
            public EDialogFilter EnumValue
            {
                get { return _enumV; }
            }

            /// <summary>
            /// FormatValues that contain the filter, might have different sources of get: First <see cref="ConstructFilter(string[])"/> refer to first method parameter formatValues, 
            /// Second, The property <see cref="Filter"/> get the property FormatValues. The setter replaces this value.
            /// </summary>
            public string []FormatValues
            {
                get { return _formatValues; }
            }
            /// <summary>
            /// Get the properties, so you can use dynamic properties
            /// </summary>

            public string Filter
            {
                get { return _filter; }
            }

            public bool UseFormat
            {
                get { return _format; }
            }

            public int FormatValuesCount
            {
                get { return _lengthFormat; }
            }


            /// <summary>
            /// Call the action to get the filter, you must subscribe to method to the event GettingCustomFilter
            /// </summary>
            /// <returns>The filter</returns>
            public string ConstructFilter(string[] formatValues = null,bool MustWaitInCustomFiler= false)
            {
                // Cleared so a result from an earlier call cannot be mistaken for one belonging to
                // this call.
                filterCustomObtained = null;
                string filter = "";

                string[] formatValuesToUse = formatValues;
                if (object.Equals(formatValuesToUse, null) && !object.Equals(FormatValues, null))
                {
                    formatValuesToUse = FormatValues;
                }

                switch (EnumValue)
                {
                    case EDialogFilter.ProjectFile:
                        if (object.Equals(formatValuesToUse, null))
                        {
                            formatValuesToUse = new[] { JalvirixOem.ProjectExtension };
                        }
                        // String.Format throws FormatException if the array is empty, because {0}
                        // has no argument.
                        filter = String.Format(Filter, formatValuesToUse);
                        break;

                    case EDialogFilter.Excel:
                    case EDialogFilter.ZipFile:
                    case EDialogFilter.GSDML:
                    case EDialogFilter.UsbMapsProject:
                    case EDialogFilter.MbusMeterFile:
                    case EDialogFilter.BacMbmTemplate:
                    case EDialogFilter.MbsKnxTemplate:
                    case EDialogFilter.MeCtrlFile:
                    case EDialogFilter.XblFiles:
                    case EDialogFilter.BacEdeFile:
                    case EDialogFilter.FWFile:
                    case EDialogFilter.EsfFile:
                    case EDialogFilter.KnxProjectFile:
                    case EDialogFilter.BacMbusTemplate:
                    case EDialogFilter.KnxMbusTemplate:
                    case EDialogFilter.MbsMbusTemplate:
                    case EDialogFilter.UDT:
                    case EDialogFilter.L5X:
                    case EDialogFilter.EDS:
                    case EDialogFilter.FWFile_ISIR:
                    case EDialogFilter.FWFile_S700:
                    case EDialogFilter.FWFile_ISIR4THGEN:
                    case EDialogFilter.FWFile_All:
                    case EDialogFilter.AllFiles:
                        filter = Filter;
                        break;

                    case EDialogFilter.Custom:
                        // For Custom the returned filter stays empty. Any result is read through
                        // OnGettedCustomFilter.
                        GetCustomFilterEventArgs e = new GetCustomFilterEventArgs(formatValuesToUse,this);
                        
                        OnGetCustomFilter(this,ref e);
                       
                        break;
                    default:
                        break;
                }

                return filter;

            }

            /// <summary>
            /// Get the dialog filter with useful data related with the return value
            /// </summary>
            /// <param name="enumValue"></param>
            /// <param name="formatValues"></param>
            /// <returns></returns>
            public static DialogFilter GetBy(EDialogFilter enumValue, string[] formatValues = null)
            {
                DialogFilter dlgF = new DialogFilter();

                switch (enumValue)
                {
                    case EDialogFilter.ProjectFile:
                        dlgF = ProjectFile();
                        break;
                    case EDialogFilter.Excel:
                        dlgF = ExcelFile();
                        break;
                    case EDialogFilter.GSDML:
                        dlgF = GSDMLFile();
                        break;
                    case EDialogFilter.UDT:
                        dlgF = UDTFile();
                        break;
                    case EDialogFilter.L5X:
                        dlgF = L5XFile();
                        break;
                    case EDialogFilter.EDS:
                        dlgF = EDSFile();
                        break;
                    case EDialogFilter.BacMbmTemplate:
                        dlgF = BacMbmTemplateFile();
                        break;
                    case EDialogFilter.XblFiles:
                        dlgF = XblFiles();
                        break;
                    case EDialogFilter.ZipFile:
                        dlgF = ZipFile();
                        break;
                    case EDialogFilter.UsbMapsProject:
                        dlgF = USBMapsProjectFile();
                        break;
                    case EDialogFilter.MeCtrlFile:
                        dlgF = MitsubishiELectricsControllerFile();
                        break;
                    case EDialogFilter.MbusMeterFile:
                        dlgF = MbusMeterFile();
                        break;
                    case EDialogFilter.MbsKnxTemplate:
                        dlgF = MbsKnxTemplateFile();
                        break;
                    case EDialogFilter.BacEdeFile:
                        dlgF = BacEdeFile();
                        break;
                    case EDialogFilter.FWFile:
                        dlgF = FWFile();
                        break;
                    case EDialogFilter.FWFile_S700:
                        dlgF = FWFile_S700();
                        break;
                    case EDialogFilter.FWFile_All:
                        dlgF = FWFile_All();
                        break;
                    case EDialogFilter.FWFile_ISIR:
                        dlgF = FWFile_ISIR();
                        break;
                    case EDialogFilter.FWFile_ISIR4THGEN:
                        dlgF = FWFile_ISIR4THGEN();
                        break;

                    case EDialogFilter.EsfFile:
                        dlgF = EsfFile();
                        break;
                    case EDialogFilter.KnxProjectFile:
                        dlgF = KnxProjectFile();
                        break;
                    case EDialogFilter.AllFiles:
                        dlgF = AllFiles();
                        break;
                    case EDialogFilter.BacMbusTemplate:
                        dlgF = BacMbusTemplateFile();
                        break;
                    case EDialogFilter.KnxMbusTemplate:
                        dlgF = KnxMbusTemplateFile();
                        break;
                    case EDialogFilter.MbsMbusTemplate:
                        dlgF = MbsMbusTemplateFile();
                        break;
                }

                if (!object.Equals(formatValues, null))
                {
                    dlgF._formatValues = formatValues;
                }

                return dlgF;

            }

            /// <summary>
            /// The only place that fills the fields, which have no setters. formatValuesCount
            /// records how many placeholders the filter expects; ConstructFilter does not check it.
            /// </summary>
            public static DialogFilter Create(EDialogFilter enumValue, string filter, bool useFormat = false, int formatValuesCount = 0, string[] formatValuesDefaults = null)
            {
                DialogFilter dialogF = new DialogFilter();
                dialogF._enumV = enumValue;
                dialogF._filter = filter;
                dialogF._format = useFormat;
                dialogF._lengthFormat = formatValuesCount;
                dialogF._formatValues = formatValuesDefaults;

                return dialogF;
            }

            public static DialogFilter ProjectFile()
            {
                // Defaults to the OEM project extension, so ConstructFilter can fill {0} even when
                // no values are passed.
                return Create(EDialogFilter.ProjectFile, FilterValues()[EDialogFilter.ProjectFile], true, 1, new[] { JalvirixOem.ProjectExtension });
            }

            public static DialogFilter ExcelFile()
            {
                return Create(
                    EDialogFilter.Excel,
                    FilterValues()[EDialogFilter.Excel]);
            }

            public static DialogFilter GSDMLFile()
            {
                return Create(
                    EDialogFilter.GSDML,
                    FilterValues()[EDialogFilter.GSDML]);
            }

            public static DialogFilter UDTFile()
            {
                return Create(
                    EDialogFilter.UDT,
                    FilterValues()[EDialogFilter.UDT]);
            }
            public static DialogFilter L5XFile()
            {
                return Create(
                    EDialogFilter.L5X,
                    FilterValues()[EDialogFilter.L5X]);
            }

            public static DialogFilter EDSFile()
            {
                return Create(
                    EDialogFilter.EDS,
                    FilterValues()[EDialogFilter.EDS]);
            }


            public static DialogFilter USBMapsProjectFile()
            {
                return Create(
                    EDialogFilter.UsbMapsProject,
                    FilterValues()[EDialogFilter.UsbMapsProject]);
            }

            public static DialogFilter ZipFile()
            {
                return Create(EDialogFilter.ZipFile,
                    FilterValues()[EDialogFilter.ZipFile]);
            }

            /// <summary>
            /// //BACnet Modbus template <code>(*.bacmbm)</code> 
            /// </summary>
            /// <returns></returns>
            public static DialogFilter BacMbmTemplateFile()
            {
                //BACnet Modbus template <code>(*.bacmbm)</code> 
                return Create(EDialogFilter.BacMbmTemplate,
                    FilterValues()[EDialogFilter.BacMbmTemplate]);

            }

            public static DialogFilter BacEdeFile()
            {
                // BACnet EDE file <code>(*.xlsx)</code>
                return Create(EDialogFilter.BacEdeFile,
                    FilterValues()[EDialogFilter.BacEdeFile]);

            }

            public static DialogFilter EsfFile()
            {
                return Create(EDialogFilter.EsfFile,
                    FilterValues()[EDialogFilter.EsfFile]);

            }

            public static DialogFilter MbusMeterFile()
            {
                return Create(EDialogFilter.MbusMeterFile,
                    FilterValues()[EDialogFilter.MbusMeterFile]);
            }

            public static DialogFilter MbsKnxTemplateFile()
            {
                return Create(EDialogFilter.MbsKnxTemplate,
                    FilterValues()[EDialogFilter.MbsKnxTemplate]);
            }

            public static DialogFilter MitsubishiELectricsControllerFile()
            {
                return Create(EDialogFilter.MeCtrlFile,
                    FilterValues()[EDialogFilter.MeCtrlFile]);
            }
            public static DialogFilter XblFiles()
            {
                return Create(EDialogFilter.XblFiles,
                    FilterValues()[EDialogFilter.XblFiles]);
            }

            /// <summary>
            /// MAPS Firmware
            /// </summary>
            /// <returns></returns>
            public static DialogFilter FWFile()
            {
                return Create(
                    EDialogFilter.FWFile,
                    FilterValues()[EDialogFilter.FWFile]);
            }

            public static DialogFilter FWFile_S700()
            {
                return Create(
                   EDialogFilter.FWFile_S700,
                    FilterValues()[EDialogFilter.FWFile_S700]);
            }


            public static DialogFilter FWFile_All()
            {
                return Create(
                   EDialogFilter.FWFile_All,
                    FilterValues()[EDialogFilter.FWFile_All]);
            }


            [Obsolete("Deprecated, see FWFile_S700 instead",false)]
            public static DialogFilter FWFile_ISIR()
            {
                return Create(
                    EDialogFilter.FWFile_ISIR,
                    FilterValues()[EDialogFilter.FWFile_ISIR]);
            }

            public static DialogFilter FWFile_ISIR4THGEN()
            {
                return Create(
                    EDialogFilter.FWFile_ISIR4THGEN,
                    FilterValues()[EDialogFilter.FWFile_ISIR4THGEN]);
            }

            public static DialogFilter KnxProjectFile()
            {
                //KNX project files <code>(*.knxproj)</code> 
                return Create(
                    EDialogFilter.KnxProjectFile,
                   FilterValues()[EDialogFilter.KnxProjectFile]);
            }

            public static DialogFilter AllFiles()
            {
                //, <code>(*.*)</code> 
                return Create(
                    EDialogFilter.AllFiles,
                    FilterValues()[EDialogFilter.AllFiles]);
            }

            public static DialogFilter BacMbusTemplateFile()
            {
                //, <code>(*.bacmbus)</code> 
                return Create(
                    EDialogFilter.BacMbusTemplate,
                    FilterValues()[EDialogFilter.BacMbusTemplate]);
            }

            public static DialogFilter KnxMbusTemplateFile()
            {
                //, <code>(*.knxmbus)</code>
                return Create(
                    EDialogFilter.KnxMbusTemplate,
                    FilterValues()[EDialogFilter.KnxMbusTemplate]);
            }

            public static DialogFilter MbsMbusTemplateFile()
            {
                //, <code>(*.mbsmbus)</code>
                return Create(
                    EDialogFilter.MbsMbusTemplate,
                    FilterValues()[EDialogFilter.MbsMbusTemplate]);
            }

            

        }

        /// <summary>
        /// EventArgs to invoque in DialogFilter
        /// </summary>
        public class GetCustomFilterEventArgs : EventArgs
        {
            /// <summary>
            /// Chains to the parameterless constructor before setting FormatValues. Filter stays
            /// null.
            /// </summary>
            public GetCustomFilterEventArgs(string[] formatValues) : this() { FormatValues = formatValues; }
            public GetCustomFilterEventArgs() : base() { }

            public GetCustomFilterEventArgs(string[] formatValues, DialogFilter filter) : base() { FormatValues = formatValues; Filter = filter; }
            
            public string Result { get; set; }
            public DialogFilter Filter { get; set; } 
            public string[] FormatValues { get; set; }
        }
        /// <summary>
        /// Opens a save file dialog window with the specified <paramref name="initialDirectory"/>, format <paramref name="filter"/> and <paramref name="title"/>,
        /// allowing to propose a value of the <paramref name="fileName"/> and whether should it check if the file exists, using the general value with all files.
        /// </summary>
        /// <param name="initialDirectory">The initial directory to open on the window dialog, use the empty path to default</param>
        /// <param name="filter">The filter to include the file, the filters are provided by the dictionary <see cref="FilterValues"/></param>
        /// <param name="title">The title to provide the form</param>
        /// <param name="fileName">The initial proposed file name</param>
        /// <param name="overwritePrompt">Prompts if file to overwrite</param>
        /// <returns>The string of file name, returns <see cref="string.Empty"/> in case of not selection or closing of the window</returns>
        public static string SaveFileDialog(string initialDirectory = "", EDialogFilter filter = EDialogFilter.AllFiles, string title = "Save file", bool overwritePrompt = true,
            string fileName = "",string[] formatValues=null)
        {
            string filterStr = GetFilter(filter,formatValues);
            return SaveFileDialog(initialDirectory, filterStr, title, fileName, overwritePrompt);
        }

        /// <summary>
        /// Opens a save file dialog window with the specified <paramref name="initialDirectory"/>, format <paramref name="filter"/> and <paramref name="title"/>,
        /// allowing to propose a value of the <paramref name="fileName"/> and whether should it check if the file exists, using the general value with all files.
        /// </summary>
        /// <param name="initialDirectory">The initial directory to open on the window dialog, use the empty path to default</param>
        /// <param name="filter">The filter to include the file, the filters are provided by the dictionary <see cref="FilterValues"/></param>
        /// <param name="title">The title to provide the form</param>
        /// <param name="fileName">The initial proposed file name</param>
        /// <param name="overwritePrompt">Prompts if file to overwrite</param>
        /// <returns>The string of file name, returns <see cref="string.Empty"/> in case of not selection or closing of the window</returns>
        public static string SaveFileDialog(string initialDirectory = "", string filter = "", string title = "Save file",
            string fileName = "", bool overwritePrompt = true)
        {

            // Stays empty when the dialog is cancelled or closed.
            string filepath = "";
            // An empty or null folder falls back to the process's current directory at the time of
            // the call.
            if (string.IsNullOrEmpty(initialDirectory))
                initialDirectory = System.IO.Directory.GetCurrentDirectory();

            // An empty filter falls back to the all-files pattern, so the dialog always gets a
            // valid Filter string.
            if (string.IsNullOrEmpty(filter))
                filter = DialogFilter.AllFiles().Filter;



            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog()
            {
                Filter = filter,
                InitialDirectory = initialDirectory,
                Title = title,
                FileName = fileName,
                ValidateNames = true,
                OverwritePrompt = overwritePrompt
            };

            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                filepath = sfd.FileName;
            }
            // Disposed after the chosen name has been copied out.
            sfd.Dispose();
            return filepath;

        }



        /// <summary>
        /// Opens an Open file dialog window with the specified <paramref name="initialDirectory"/>, format <paramref name="filter"/> and <paramref name="title"/>,
        /// allowing to propose a value of the <paramref name="fileName"/> and whether should it check if the file exists, using the <paramref name="formatValues"/> instead of the filter provides
        /// </summary>
        /// <param name="initialDirectory">The initial directory to open on the window dialog, use the empty path to default</param>
        /// <param name="filter">The filter to include the file, the filters are provided by the dictionary <see cref="FilterValues"/></param>
        /// <param name="title">The title to provide the form</param>
        /// <param name="fileName">The initial proposed file name</param>
        /// <param name="checkExists">Control if the file exists.</param>
        /// <returns>The string of file name, returns <see cref="string.Empty"/> in case of not selection or closing of the window</returns>
        public static string OpenFileDialog(string initialDirectory = "", EDialogFilter filter = EDialogFilter.AllFiles, string title = "Open file", bool checkExists = false,
            string fileName = "", string[] formatValues = null)
        {
            // The enum is turned into text first. Empty results fall back to all files in the
            // overload.
            string filterStr = GetFilter(filter,formatValues);

            return OpenFileDialog(initialDirectory, filterStr, title, fileName, checkExists);
        }

        /// <summary>
        /// Opens an Open multi files dialog window with the specified <paramref name="initialDirectory"/>, format <paramref name="filter"/> and <paramref name="title"/>,
        /// allowing to propose a value of the <paramref name="fileName"/> and whether should it check if the file exists, using the <paramref name="formatValues"/> instead of the filter provides
        /// </summary>
        /// <param name="initialDirectory">The initial directory to open on the window dialog, use the empty path to default</param>
        /// <param name="filter">The filter to include the file, the filters are provided by the dictionary <see cref="FilterValues"/></param>
        /// <param name="title">The title to provide the form</param>
        /// <param name="fileName">The initial proposed file name</param>
        /// <param name="checkExists">Control if the file exists.</param>
        /// <returns>An array of strings including file name, returns null in case of not selection or closing of the window</returns>
        public static string[] OpenFilesDialog(string initialDirectory = "", EDialogFilter filter = EDialogFilter.AllFiles, string title = "Open files", bool checkExists = false,
            string[] formatValues = null)
        {
            string filterStr = GetFilter(filter,formatValues);

            return OpenFilesDialog(initialDirectory, filterStr, title, checkExists);
        }
        /// <summary>
        /// Opens a save file dialog window with the specified <paramref name="initialDirectory"/>, format <paramref name="filter"/> and <paramref name="title"/>,
        /// allowing to propose a value of the <paramref name="fileName"/> and whether should it check if the file exists, using the general value with all files.
        /// </summary>
        /// <param name="initialDirectory">The initial directory to open on the window dialog, use the empty path to default</param>
        /// <param name="filter">The filter to include the file, the filters are provided by the dictionary <see cref="FilterValues"/></param>
        /// <param name="title">The title to provide the form</param>
        /// <param name="fileName">The initial proposed file name</param>
        /// <param name="checkExists">Control if the file exists.</param>
        /// <returns>The string of file name, returns <see cref="string.Empty"/> in case of not selection or closing of the window</returns>
        public static string OpenFileDialog(string initialDirectory = "", string filter = "", string title = "Open file",
            string fileName = "", bool checkExists = false)
        {

            // Stays empty when the dialog is cancelled. Whether the file must exist depends only
            // on checkExists.
            string filepath = "";


            if (string.IsNullOrEmpty(initialDirectory))
                initialDirectory = System.IO.Directory.GetCurrentDirectory();

            if (string.IsNullOrEmpty(filter))
                filter = DialogFilter.AllFiles().Filter;

            System.Windows.Forms.OpenFileDialog sfd = new System.Windows.Forms.OpenFileDialog()
            {
                Filter = filter,
                InitialDirectory = initialDirectory,
                Title = title,
                FileName = fileName,
                CheckFileExists = checkExists
            };

            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                filepath = sfd.FileName;
            }
            sfd.Dispose();

            return filepath;
        }

        /// <summary>
        /// Opens multiple files dialog, would select multiple files. Could filter the filenames and extensions in the filter
        /// </summary>
        /// <param name="initialDirectory"></param>
        /// <param name="filter"></param>
        /// <param name="title"></param>
        /// <param name="checkExists"></param>
        /// <returns></returns>
        public static string[] OpenFilesDialog(string initialDirectory = "", string filter = "", string title = "Open files", bool checkExists = false)
        {

            // Stays null, not an empty array, when the dialog is cancelled.
            string[] filepaths = null;

            if (string.IsNullOrEmpty(initialDirectory))
                initialDirectory = System.IO.Directory.GetCurrentDirectory();

            if (string.IsNullOrEmpty(filter))
                filter = DialogFilter.AllFiles().Filter;

            System.Windows.Forms.OpenFileDialog sfd = new System.Windows.Forms.OpenFileDialog()
            {
                Filter = filter,
                InitialDirectory = initialDirectory,
                Title = title,
                Multiselect = true,
                CheckFileExists = checkExists
            };

            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                filepaths = sfd.FileNames;
            }
            sfd.Dispose();

            return filepaths;
        }
    }
}
