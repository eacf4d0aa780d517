/*
 * Defines the abstract base for a gateway project, which pairs one internal protocol object with
 * one external protocol object and holds the project's connection, header, network, time, security
 * and conversion settings. The constructor builds both protocol objects from two enum values. Each
 * signal row in the grid has the internal columns first and the external columns after them, and
 * row checks, sorting, write checks and conversion lookups route a column index to the matching
 * protocol object. Device and firmware checks compare discovered gateways and server firmware with
 * ApplicationID to choose a connection result. SaveConfiguration writes everything to XML and asks
 * subclasses for the protocol-specific nodes.
 */
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.BAC.External;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.I4B.Internal;
using QuameTix.Properties;
using System.Drawing;
using System.Threading;
using QuameTix.Enums;
using QuameTix.Protocols.MD;
using QuameTix.Protocols.MB.Internal_Array;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.BAC.Internal_Array;
using QuameTix.Protocols;
using QuameTix.Common_classes.Functionallity;
using SelroTor;
using SelroTor.Enums;
using ClosedXML.Excel;
using QuameTix.Protocols.MH;
using QuameTix.Protocols.LON.External;
using QuameTix.Protocols.IR;
using QuameTix.Protocols.AHU;
using QuameTix.JalvirixUtils;
using System.Linq;
using System.Net;
using QuameTix.Projects;
using QuameTix.Common_classes;
using System.Net.Sockets;
using QuameTix.Protocols.MBUS.External;
using QuameTix.Protocols.WMP.Internal;
using System.Data.Common;
using System.Security.Cryptography;
using System.Text;

namespace QuameTix.Projects
{
	/// <summary>
	/// Subclasses pass their protocol pair to the protected constructor and implement the abstract
	/// members. Most virtual members here return a neutral default, such as no extra protocol, no
	/// multi-gateway support, no row restrictions, a license of -1 or null diagnostic tooltips, so
	/// a subclass overrides only where its project differs.
	/// </summary>
	public abstract class IntesisProject
    {
        #region Delegates
        /// <summary>
        /// UpdateSignalsGrid raises this event each time the internal protocol object raises
        /// UpdateSignalsGridViewInternal, passing an empty string as sender and the original event
        /// arguments.
        /// </summary>
        public virtual event EventHandler UpdateSignalsGridView;
        public virtual event EventHandler UpdateColumnNameGridView;
        public virtual event EventHandler UpdateThisSignalGridView;
        public virtual event EventHandler SetColumnReadOnly;
        public virtual event EventHandler UpdateNeedSave;
        public virtual event EventHandler AutoEnumColMainHandler;
        public virtual event EventHandler AutoEnumKNXColMainHandler;
        public virtual event EventHandler AutoEnumASCIIColMainHandler;
        public virtual event EventHandler StopUpdateSignalsGridView;
        public virtual event EventHandler DisconnectFromDeviceEvent;
        /// <summary>
        /// The constructor starts this list empty. SaveConfiguration joins the entries with commas,
        /// and a non-empty list replaces the OEMCode attribute that was first taken from
        /// JalvirixOem.Code.
        /// </summary>
        public List<int> OemCodes { get; set; }
        /// <summary>
        /// ParseHvacAddresses replaces this with a new storer built from the parsed node.
        /// SaveConfiguration writes it only when it is not null and IsEnabled is true.
        /// </summary>
        public StoredHvacAddresses AddressesStorer { get; set; }
        /// <summary>
        /// The constructor creates this once per project, before the protocol objects, so it exists
        /// even when protocol creation throws.
        /// </summary>
        public Mutex UpdateSignalsMutex { get; set; }
        /// <summary>
        /// SaveConfiguration reads the Count of InternalColumns and ExternalColumns, so both must
        /// be set before saving. The Columns element, which also includes ExtraColumns, is written
        /// only when both lists have at least one entry.
        /// </summary>
        public List<XmlColumn> InternalColumns { get; set; }
        public List<XmlColumn> ExternalColumns { get; set; }
        public List<XmlColumn> ExtraColumns { get; set; }


        /// <summary>
        /// SaveConfiguration writes this as its integer value in the Platform attribute. The value
        /// is KTS unless a subclass overrides it.
        /// </summary>
        public virtual PlatformGw Platform
        {
            get { return PlatformGw.KTS; }
        }

        public virtual bool UseSameAppId
        {
            get { return false; }
        }

        public virtual string DiagramSlug
        {
            get { return "connection-diagram"; }
        }

        public virtual string LinkSlug
        {
            get { return "link-app"; }
        }

        public virtual string ExtraInfoSlug
        {
            get { return ""; }
        }

        /// <summary>
        /// By default there is no slug information: the out value is an empty string and the result
        /// is false.
        /// </summary>
        public virtual bool NeedInfoAboutImageSlug(out string slugInfo)
        {
            slugInfo = "";
            return false;
        }

        /// <summary>
        /// CheckConnectionWithGw uses this when Serie700Allowed is false. A matching device then
        /// yields UPGRADED_REQUIRED when this is true and TEMPLATE_MISMATCH when it is false.
        /// </summary>
        public virtual bool HasS700ProjectAvailable
        {
            get
            {
                return false;
            }
        }

        public bool DontShowIsLowProject { get; set; }

        public virtual bool USBOptionsAvailable
        {
            get { return false; }
        }

        /// <summary>
        /// SaveConfiguration writes its nameFileProject argument as the ProjectName attribute, not
        /// this property. ProjectDescription is written both on the Project element and as the
        /// Header Description.
        /// </summary>
        public string ProjectName { get; set; }
        public string ProjectDescription { get; set; }
        /// <summary>
        /// SaveConfiguration writes this as the DeviceOrderCode attribute of the Project element.
        /// </summary>
        public string OrderCode
        {
            get
            {
                return _orderCode;
            }
            set
            {
                _orderCode = value;
            }
        }
        public List<int> VisibleColumns
        {
            get
            {
                return _visibleColumns;
            }
            set
            {
                _visibleColumns = value;
            }
        }

        public virtual void SetValidPasswordsTest()
        {
        }

        

        public List<int> DiagnosticColumns
        {
            get
            {
                return _diagnosticColumns;
            }
            set
            {
                _diagnosticColumns = value;
            }
        }

        public List<int> ColumnsWidth
        {
            get
            {
                return _colsWidth;
            }
            set
            {
                _colsWidth = value;
            }
        }
        public string ConnectionPort { get; set; }     
        /// <summary>
        /// SaveConfiguration writes this as the Pwd attribute of the Connection element, separate
        /// from ConfigPwd, which goes on the IBOX element.
        /// </summary>
        public string ConnectionPwd
        {
            get
            {
                return _connPwd;
            }
            set
            {
                _connPwd = value;
            }
        }
        /// <summary>
        /// Holds host and optional port text. SaveConfiguration splits it with a default port of
        /// 23. The device lookups compare only the text before the first colon with each discovered
        /// device's Ip.
        /// </summary>
        public string ConnectionDevice
        {
            get
            {
                return _connDevice;
            }
            set
            {
                _connDevice = value;
            }
        }
        /// <summary>
        /// SaveConfiguration writes this as the isUSB attribute, in the text form of a bool.
        /// </summary>
        public bool ConnectionUSB
        {
            get
            {
                return _connMode;
            }
            set
            {
                _connMode = value;
            }
        }
        public string HeaderDescription
        {
            get
            {
                return _headerDescription;
            }
            set
            {
                _headerDescription = value;
            }
        }
        /// <summary>
        /// The Header Version attribute comes from VersioningUtils.GetSWVersionString when saving,
        /// not from this property.
        /// </summary>
        public Version HeaderVersion
        {
            get
            {
                return _headerVersion;
            }
            set
            {
                _headerVersion = value;
            }
        }
        /// <summary>
        /// This and HeaderCompVersion must be set before saving. SaveConfiguration calls ToString
        /// on both, so a null value throws inside its try block and the save returns false.
        /// </summary>
        public Version CreationVersion
        {
            get
            {
                return _creationVersion;
            }
            set
            {
                _creationVersion = value;
            }
        }
        public Version HeaderCompVersion
        {
            get
            {
                return _headerCompVersion;
            }
            set
            {
                _headerCompVersion = value;
            }
        }
        /// <summary>
        /// A value of "-" is saved as the TimeStamp "-1". Any other text is written unchanged.
        /// </summary>
        public string HeaderTimestamp
        {
            get
            {
                return _headerTimestamp;
            }
            set
            {
                _headerTimestamp = value;
            }
        }
        /// <summary>
        /// Saved as the Endianess attribute in the text form of a bool.
        /// </summary>
        public bool HeaderEndianess
        {
            get
            {
                return _headerEndianess;
            }
            set
            {
                _headerEndianess = value;
            }
        }
        public int HeaderLicenseMode
        {
            get
            {
                return _headerLicenseMode;
            }
            set
            {
                _headerLicenseMode = value;
            }
        }
        /// <summary>
        /// SaveConfiguration writes the CompatibilityID attribute from ApplicationID, not from this
        /// property.
        /// </summary>
        public string HeaderCompatibilityID
        {
            get
            {
                return _headerCompatibilityID;
            }
            set
            {
                _headerCompatibilityID = value;
            }
        }

        public virtual bool UseExtraProtocolViewer
        {
            get { return false; }
        }

        public virtual bool UseDualProtocolXbl
        {
            get { return false; }
        }

        public virtual bool RecieveFWAvailable
        {
            get { return true; }
        }

        public virtual bool HWTestAvailable
        {
            get { return true; }
        }

        public virtual bool PasswordNeeded
        {
            get { return true; }
        }

        /// <summary>
        /// When this is false, CheckIpConfig validates the gateway and DNS entries. Every Config
        /// value here is written as an attribute of the IBOX element.
        /// </summary>
        public bool ConfigDHCP { get; set; }
        public string ConfigPwd { get; set; }
        public string ConfigIP { get; set; }
        public string ConfigNetMask { get; set; }
        public string ConfigGateway { get; set; }
        public string ConfigDns { get; set; }
        public string ConfigDns2 { get; set; }
        public string ConfigName { get; set; }
        /// <summary>
        /// Any value other than NONE makes ExtraEnabled true, which adds an ExtraProtocol element
        /// on save. The value is also saved as an integer in the IBOX ExtraProtocol attribute.
        /// </summary>
        public InternalExtra_Protocol InternalExtraProtocol { get; set; }
        public ExternalExtra_Protocol ExternalExtraProtocol { get; set; }
        public bool HideDisabledRows { get; set; }
        /// <summary>
        /// GetUSBConfigNode creates a default instance here when this is null, so every save writes
        /// a USB node and the created instance stays in this property.
        /// </summary>
        public UsbConfig UsbConfig {get; set;}
        /// <summary>
        /// This class does not create TimeConfig, SecurityConfig or CertificatesConfig.
        /// SaveConfiguration and UpdateTimeZoneParametersFromXBL call into them, so a subclass or
        /// loader must set them before those calls.
        /// </summary>
        public TimeConfiguration TimeConfig { get; set; }
        public SecurityConfig SecurityConfig { get; set; }
        public CertUpdateConfig CertificatesConfig { get; set; }
        /// <summary>
        /// The constructor creates these from its two enum arguments. Every split of a grid column
        /// index into internal and external parts uses the column counts these objects return.
        /// </summary>
        public InternalProtocol mInternal { get; set; }
        public ExternalProtocol mExternal { get; set; }
        /// <summary>
        /// These record the constructor arguments exactly as given, even when creating the matching
        /// protocol objects failed.
        /// </summary>
        public Internal_Protocol _internalProtocol { get; set; }
        public External_Protocol _externalProtocol { get; set; }
        /// <summary>
        /// The constructor starts mFilters, mOperations and mRemappings as empty lists.
        /// CreateDefaultConversions replaces mFilters and mOperations with a fixed default set.
        /// </summary>
        public List<Conversion> mFilters { get; set; }
        public List<Conversion> mOperations { get; set; }
        public List<RemapLut> mRemappings { get; set; }
        public Internal_Protocol _internalType {get;set;} // Change to a property to to change it when loading S700 excels
        private string _connPwd;
        private string _connDevice;
        /// <summary>
        /// Defaults to NOT_DEFINED. Unlike _externalProtocol, the constructor does not assign it.
        /// </summary>
        public External_Protocol _externalType { get; set; } = External_Protocol.NOT_DEFINED;
        private bool _connMode;
        /// <summary>
        /// Each ManageLocalCertificates call replaces this with a new instance.
        /// </summary>
        private CertManager certManager;
        private string _orderCode;
        private List<int> _visibleColumns;
        private List<int> _diagnosticColumns;
        private List<int> _colsWidth;
        private string _headerDescription;
        private Version _headerVersion;
        private Version _creationVersion;
        private Version _headerCompVersion;
        private string _headerTimestamp;
        private bool _headerEndianess;
        private int _headerLicenseMode;
        private string _headerCompatibilityID;

        /// <summary>
        /// The constructor creates this as an empty table.
        /// </summary>
        public LinkTable ProjectLinkTable { get; set; }
        public List<Conversion> ActiveConversions { get; set; }
        public List<RemapLut> ActiveMappings { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor. 
        /// </summary>
        protected IntesisProject(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
        { 
            // The mutex and both enum fields are set before the try block, so they keep their
            // values even when a protocol constructor throws.
            UpdateSignalsMutex = new Mutex();

            _internalProtocol = _internal;
            _externalProtocol = _external;
     
            try
            {
                // Each listed enum value maps to one internal protocol class, and initializeForm
                // is forwarded to every one. The MBS, ASCII and STCLOUD classes also receive false
                // as their first argument.
                switch (_internal)
                {
                    case Internal_Protocol.BACNET:
                        mInternal = new QuameTix.Protocols.BAC.Internal.InternalBacNet(initializeForm);
                        break;
                    case Internal_Protocol.KNX:
                        mInternal = new QuameTix.Protocols.KNX.Internal.InternalKnx(initializeForm);
                        break;
                    case Internal_Protocol.MBS:
                        mInternal = new QuameTix.Protocols.MB.Internal.InternalMbs(false, initializeForm);
                        break;
                    case Internal_Protocol.KNX_HVAC:
                        mInternal = new QuameTix.Protocols.KNX.Internal.HVAC.InternalKnx_Hvac(initializeForm);
                        break;
                    case Internal_Protocol.ASCII:
                        mInternal = new QuameTix.Protocols.ASCII.Internal.InternalAscii(false, initializeForm);
                        break;
                    case Internal_Protocol.BACNETROUTER:
                        mInternal = new InternalBacNetRouter(initializeForm);
                        break;
                    case Internal_Protocol.STCLOUD:
                        mInternal = new InternalI4B(false, initializeForm);
                        break;
                    case Internal_Protocol.MBS_ARRAY:
                        mInternal = new InternalMbsArray(initializeForm);
                        break;
                    case Internal_Protocol.BAC_ARRAY:
                        mInternal = new InternalBacArray(initializeForm);
                        break;
                    case Internal_Protocol.WMP:
                        mInternal = new InternalWMP(initializeForm);
                        break;
                    // An unlisted value leaves mInternal null, so the subscription below throws.
                    // The catch logs the error, and mExternal is then never created.
                    default:
                        break;
                }
                // Links the internal protocol's refresh requests to UpdateSignalsGridView through
                // UpdateSignalsGrid.
                mInternal.UpdateSignalsGridViewInternal += UpdateSignalsGrid;

                // Some enum values share one class and differ only by flags. HISENSE and HITACHI
                // use ExternalHs with false and true, PROFINET and EIP use ExternalPrt with true
                // and false, and MD, ACA and CARRIER use ExternalMD with different flag pairs.
                // Classes that take an internal protocol receive NOT_DEFINED, and ExternalMbus
                // receives this project.
                switch (_external)
                {
                     case External_Protocol.KNX:
                        mExternal = new QuameTix.Protocols.KNX.External.ExternalKnx(initializeForm);
                        break;
                    case External_Protocol.MBM:
                        mExternal = new QuameTix.Protocols.MB.External.ExternalMbm(Internal_Protocol.NOT_DEFINED, initializeForm);
                        break;
                    case External_Protocol.FUJITSU:
                        mExternal = new QuameTix.Protocols.FJ.ExternalFj(initializeForm);
                        break;
                    case External_Protocol.MBUS:
                        mExternal = new ExternalMbus(this, initializeForm);
                        break;
                    case External_Protocol.ME:
                        mExternal = new QuameTix.Protocols.ME.ExternalME(initializeForm);
                        break;
                    case External_Protocol.SM:
                        mExternal = new QuameTix.Protocols.SM.ExternalSM(initializeForm);
                        break;
                    case External_Protocol.DALI:
                        mExternal = new QuameTix.Protocols.DALI.External.ExternalDali(Internal_Protocol.NOT_DEFINED, initializeForm);
                        break;
                    case External_Protocol.BACNET:
                        mExternal = new QuameTix.Protocols.BAC.External.ExternalBacNet(Internal_Protocol.NOT_DEFINED, initializeForm);
                        break;
                    case External_Protocol.HISENSE:
                        mExternal = new QuameTix.Protocols.HS.ExternalHs(false, initializeForm);
                        break;
                    case External_Protocol.HITACHI:
                        mExternal = new QuameTix.Protocols.HS.ExternalHs(true,initializeForm);
                        break;
                    case External_Protocol.PROFINET:
                        mExternal = new QuameTix.Protocols.PRT.External.ExternalPrt(true, initializeForm);
                        break;
                    case External_Protocol.EIP:
                        mExternal = new QuameTix.Protocols.PRT.External.ExternalPrt(false, initializeForm);
                        break;
                    case External_Protocol.PA:
                        mExternal = new QuameTix.Protocols.PA.ExternalPA(initializeForm);
                        break;
                    case External_Protocol.LON:
                        mExternal = new ExternalLon(Internal_Protocol.NOT_DEFINED,initializeForm); 
                        break;
                    case External_Protocol.MBSROUTER:
                        mExternal = new QuameTix.Protocols.MB.Router.ExternalMBSRouter(initializeForm);
                        break;
                    case External_Protocol.MD:
                        mExternal = new QuameTix.Protocols.MD.ExternalMD(false,false,initializeForm);
                        break;
                    case External_Protocol.ACA:
                        mExternal = new ExternalMD(true,false,initializeForm);
                        break;
                    case External_Protocol.LG:
                        mExternal = new QuameTix.Protocols.LG.ExternalLg(initializeForm);
                        break;
                     case External_Protocol.OCPP:
                        mExternal = new QuameTix.Protocols.OCPP.ExternalOcpp(initializeForm);
                        break;
                    case External_Protocol.IR:
                        mExternal = new QuameTix.Protocols.IR.ExternalIR(initializeForm);
                        break;
                    case External_Protocol.PAAHU:
                        mExternal = new QuameTix.Protocols.AHU.ExternalPA_AHU(initializeForm);
                        break;
                    case External_Protocol.MH:
                        mExternal = new QuameTix.Protocols.MH.ExternalMH(initializeForm);
                        break;
                    case External_Protocol.CARRIER:
                        mExternal = new ExternalMD(false, true, initializeForm);
                        break;
                     case External_Protocol.DUMMY:
                        mExternal = new QuameTix.Protocols.Dummy.ExternalDummy(initializeForm);
                        break;
                    // An unlisted value leaves mExternal unset, and no error is logged.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged. The constructor still finishes, and the conversion,
                // remapping, OEM and link-table members below are always created.
                SessionLog.WriteError(Properties.Resources.message_errorLoadProject, ex);
            }
            mFilters = new List<Conversion>();
            mOperations = new List<Conversion>();
            mRemappings = new List<RemapLut>();
            OemCodes = new List<int>();
            ProjectLinkTable = new LinkTable();
        }
        #endregion

        #region Internal Methods
     
        /// <summary>
        /// Check for information of a connected devices with the selected project in order to know if a fw update is needed
        /// </summary>
        /// <param name="infoDevice"></param>
        /// <param name="infoFirmware"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        internal static bool FwmUpdateWarningRequired(DiscoveredDevice infoDevice, DiscoveredDevice infoFirmware, out string errorMessage)
        {
            errorMessage = "";
            // Only a device whose AppName is exactly this text is checked.
            // JalvirixProjectI4bBacnet compares the device's AppVersion with the firmware's
            // AppVersion and supplies the message. Any other device gets false and an empty
            // message.
            if (infoDevice.AppName == "IN-STC-485/TCP" && JalvirixProjectI4bBacnet.FwmUpdateWarningRequired(infoDevice.AppVersion, infoFirmware.AppVersion, out errorMessage))
            {
                return true;
            }
            return false;
        }

        internal virtual bool GetEnabledResetConsumptions()
        {
            return false;
        }
        
        internal virtual XblElement GetLedConfigXblNode()
        {
            return null;
        }

        internal virtual DiagnosticLineType GetExtraDiagnosticType(string line)
        {
            return DiagnosticLineType.GENERAL;
        }

        internal virtual void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
        }


        #endregion

      

        #region Abstract Functions
        /// <summary>
        /// These are the contract each concrete project fills. SaveConfiguration calls
        /// GetInternalXMLNode and GetExternalXMLNode, CheckThisRow calls CheckInternalRow and
        /// CheckExternalRow with column indexes relative to each protocol, and ApplicationID drives
        /// the license, firmware and compatibility checks.
        /// </summary>
        public abstract AppId ApplicationID { get; }
        public abstract List<DataGridViewColumn> GetSpecificColumnHeaders();
        public abstract List<int> GetListVisibleCols();
        public abstract Form LoadInternalForm();
        public abstract Form LoadExternalForm();
        public abstract void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex);
        public abstract bool PreXBLActions(out string messageError);
        public abstract bool PostXBLActions(out string messageError);
        public abstract void DeleteObject(int index);
        public abstract void ParseInternalProtocol(XmlNode node);
        public abstract void LoadInternalConfigOptions(Control _form);
        public abstract void LoadExternalConfigOptions(Control _form);
        public abstract bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage);
        public abstract XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc);
        public abstract XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc);
        public abstract void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue);
        public abstract string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16");
        public abstract string[] CreateAskValueLines(int objConfigID);
        public abstract int GetActiveSignals();
        public abstract int GetMaxSignals();
        public abstract void UpdateProjectLicense(string appLicense);
        public abstract int GetMaxLicense();
        public abstract void UpdateConversionIndexes();
        public abstract bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage);
        public abstract string CreateAskValueLine(int columnIndex, int objConfigID);
        public abstract DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect);
        public abstract DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect);
        public abstract bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage);
        #endregion

        #region Virtual Functions
        public virtual bool CheckEnabledObjectsCollections()
        {
            return true;
        }

        /// <summary>
        /// xblInfo is read by position. Element 2 goes to the internal protocol and, when there are
        /// at least four elements, element 3 goes to the external protocol, and both checks must
        /// pass. With fewer than four elements only the internal check decides.
        /// </summary>
        public virtual bool CheckIntegrityXBL(List<XblElement> xblInfo)
        {
            if (xblInfo.Count < 4)
            {
                return mInternal.CheckIntegrityXBL((XblNode)xblInfo[2]);
            }
            return mInternal.CheckIntegrityXBL((XblNode)xblInfo[2]) && mExternal.CheckIntegrityXBL((XblNode)xblInfo[3]);
        }

        public virtual void ParseExternalProtocol(XmlNode node)
        {
        }

        public virtual void ParseGateways(XmlNode node, Version version)
        {
        }

        public virtual void ParseNodesTreeView(XmlNode node)
        {
        }

        public virtual void ParseAreas(XmlNode node, Version version)
        {
        }

        public virtual void ApplyRestrictions(Control frmInternal, Control frmExternal, DiscoveredDevice device)
        {
        }

        public virtual void AddTemplate(object sender, EventArgs e)
        {
        }

        public virtual void UpdateBrands(Control _form, string appName)
        {
        }

        public virtual bool CheckProjectAfterXblActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        #region Signals_Tab_Utils, I4B
        public virtual int GetMaxSignalsDisconnected()
        {
            return -1;
        }
        public virtual bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            changeMessage = "";
            return false;
        }
        #endregion

        #region Extra MBS
        public virtual Form LoadExtraMBSForm()
        {
            return null;
        }

        public virtual List<DataGridViewColumn> GetExtraColumnHeaders()
        {
            return new List<DataGridViewColumn>();
        }

        public virtual void LoadExtraConfigOptions(Control _formInternal)
        {}

        public virtual string GetExtraTabName()
        {
            return "";
        }

        #endregion 

        /// <summary>
        /// The grid places the conversion column straight after the internal and external columns.
        /// When ConversionsEnabled is false, every row passes with OK.
        /// </summary>
        public virtual RowValidation CheckConversionRowIntegrity(DataGridViewRow row, List<Protocols.BAC.BACnetMAPState> listMAPStates = null)
        {
            //if it hasn't conversionsTab, it can't use conversions
            if (ConversionsEnabled())
            {
                // The conversion cell's index equals the combined column count. For example, 5
                // internal and 4 external columns put it at index 9, and its value is read as a
                // string.
                int indexConversions = mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count;
                return JalvirixConversion.CheckThisConversionValue((string)row.Cells[indexConversions].Value, listMAPStates);
            }
            return RowValidation.OK;
        }

        #region Rows Selectability

        /// <summary>
        /// Get indexes of IN and OUT selectable, the rest will be locked by restriction
        /// </summary>
        /// <returns></returns>
        public virtual int[] GetInternalIdxSelectables()
        {
            return null;
        }

        /// <summary>
        /// Get indexes of IN and OUT to hide, the rest will be locked by restriction
        /// </summary>
        /// <returns></returns>
        public virtual int[] GetInternalIdxToHide()
        {
            return null;
        }

        /// <summary>
        /// Get indexes of IN and OUT selectable, the rest will be locked by restriction
        /// </summary>
        /// <returns></returns>
        public virtual int[] GetExternalIdxSelectables()
        {
            return null;
        }

        #endregion

        public virtual DataGridViewRow CheckThisRow(DataGridViewRow oldDataRow, ref bool isCorrect, int indexChanged)
        {
            DataGridViewRow dataGridViewRow = oldDataRow;
            DataGridViewRow aux = new DataGridViewRow();
            // Builds a detached copy of the internal cells. Clearing ReadOnly on each source cell
            // first makes the clones start editable, so CheckInternalRow can change any of them.
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                aux.Cells.Add(cell);
                cell.ReadOnly = false;
            }
            // CheckInternalRow receives the changed index unchanged. A failure makes the whole
            // method return null before the external half is checked.
            aux = CheckInternalRow(aux, indexChanged, ref isCorrect);
            if (!isCorrect)
            {
                return null;
            }
            else
            {
                for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
                {
                    // The changed cell keeps the user's own cell object and value, and every other
                    // internal cell is replaced by the checked clone. A ReplaceCell failure is
                    // only logged, and the value is still copied into the existing cell.
                    if (i != indexChanged)
                    {
                        try
                        {
                            CommonUtils.ReplaceCell(dataGridViewRow, i, (DataGridViewCell)aux.Cells[i].Clone());
                        }
                        catch (Exception e)
                        {
                            SessionLog.WriteError(e);
                        }
                        dataGridViewRow.Cells[i].Value = aux.Cells[i].Value;
                    }
                    // ReadOnly is copied back for every internal cell, including the changed one,
                    // so the check can lock or unlock the cell the user just edited.
                    dataGridViewRow.Cells[i].ReadOnly = aux.Cells[i].ReadOnly;
                }
            }
            // A second copy covers the external columns, which follow the internal ones. With 5
            // internal and 4 external columns, grid cells 5 to 8 become positions 0 to 3 of the
            // copy.
            aux = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
            {
                oldDataRow.Cells[i].ReadOnly = false;
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                aux.Cells.Add(cell);
                cell.ReadOnly = false;
            }
            // The hook sees the row after the internal results have been written back but before
            // the external check. The default does nothing.
            GetRwSignalMode(oldDataRow);
            // The changed index is shifted into external numbering, so with 5 internal columns
            // index 6 becomes 1. An internal change such as index 2 becomes -3 and matches no
            // external column.
            aux = CheckExternalRow(aux, indexChanged - mInternal.GetInternalCols().Count, ref isCorrect);
            if (!isCorrect)
            {
                return null;
            }
            else
            {
                for (int i = mInternal.GetInternalCols().Count; i < mExternal.GetExternalCols().Count + mInternal.GetInternalCols().Count; i++)
                {
                    if (i != indexChanged)
                    {
                        try
                        {
                            // Reverses the shift: grid cell i takes the checked copy at position i
                            // minus the internal column count.
                            CommonUtils.ReplaceCell(dataGridViewRow, i, (DataGridViewCell)aux.Cells[i - mInternal.GetInternalCols().Count].Clone());
                        }
                        catch (Exception e)
                        {
                            SessionLog.WriteError(e);
                        }
                        dataGridViewRow.Cells[i].Value = aux.Cells[i - mInternal.GetInternalCols().Count].Value;
                        dataGridViewRow.Cells[i].ReadOnly = aux.Cells[i - mInternal.GetInternalCols().Count].ReadOnly;
                    }

                    dataGridViewRow.Cells[i].ReadOnly = aux.Cells[i - mInternal.GetInternalCols().Count].ReadOnly;
                }
            }

            // The subclass hook runs last, on the same row object the caller passed in, and its
            // result is returned.
            dataGridViewRow = CheckThisRowSpecific(dataGridViewRow, indexChanged);
            return dataGridViewRow;
        }

        /// <summary>
        /// Check integrity of a row changed in excel mode
        /// </summary>
        /// <param name="row">Row to check</param>
        /// <param name="errorMessage">Message in case of error</param>
        /// <returns></returns>
        public virtual RowValidation CheckExcelRowIntegrity(DataGridViewRow row, out string errorMessage)
        {
            errorMessage = "";
            return RowValidation.OK;
        }

        /// <summary>
        /// The default returns the row untouched. This hook is the last step of CheckThisRow.
        /// </summary>
        public virtual DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            return dataGridViewRow;
        }

        public virtual void GetRwSignalMode(DataGridViewRow dataGridViewRow)
        {
        }

        public virtual void ParseExtraProtocol(XmlNode node)
        {
        }

        public virtual void ParseHvacAddresses(XmlNode node)
        {
            // Any earlier storer is replaced, so parsing a second node discards the first.
            AddressesStorer = new StoredHvacAddresses(node);
        }

        public virtual bool ParseInternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            return false;
        }

        public virtual bool ParseExternalProtocolFromV4(JalvirixIni iniFile, string signalsFile, string externalName, out List<ConversionV4> conversions, out ProjectErrorV4 error)
        {
            error = ProjectErrorV4.OK;
            conversions = null;
            return false;
        }

        public virtual bool CreateDefaultConversions()
        {
            // Both lists are replaced rather than added to. Index values form one sequence across
            // them: 0 to 4 for the filters and 5 to 14 for the operations, so a new default entry
            // should take the next free number.
            mFilters = new List<Conversion>();
            mOperations = new List<Conversion>();
            //FILTERS
            mFilters.Add(new Conversion
            {
                Type = ConversionType.FILTER, Index = 0,
                Param1 = 2,
                Param2 = 4,
                Param3 = 0,
                Param4 = 100,
                Description = "Limit to 0-100"
            });
            mFilters.Add(new Conversion
            {
                Type = ConversionType.FILTER,
                Index = 1,
                Param1 = 2,
                Param2 = 4,
                Param3 = 0,
                Param4 = 255,
                Description = "Limit to 0-255"
            });
            mFilters.Add(new Conversion
            {
                Type = ConversionType.FILTER,
                Index = 2,
                Param1 = 0,
                Param2 = 1,
                Param3 = 0,
                Param4 = 100,
                Description = "Is not 0"
            });
            mFilters.Add(new Conversion
            {
                Type = ConversionType.FILTER,
                Index = 3,
                Param1 = 0,
                Param2 = 3,
                Param3 = 100,
                Param4 = 100,
                Description = "Is higher than 100"
            });
            mFilters.Add(new Conversion
            {
                Type = ConversionType.FILTER,
                Index = 4,
                Param1 = 2,
                Param2 = 3,
                Param3 = 0,
                Param4 = 100,
                Description = "Is higher than 100"
            });
            //OPERATIONS
            mOperations.Add(new Conversion
            {
                Type = ConversionType.ARITH,
                Index = 5,
                Param1 = -1,
                Param2 = 18,
                Param3 = 32,
                Param4 = 0,
                Description = "Celsius to Fahrenheit"
            });
            mOperations.Add(new Conversion
            {
                Type = ConversionType.ARITH,
                Index = 6,
                Param1 = -3,
                Param2 = 555,
                Param3 = -17.78f,
                Param4 = 0,
                Description = "Fahrenheit to Celsius"
            });
            mOperations.Add(new Conversion
            {
                Type = ConversionType.ARITH,
                Index = 7,
                Param1 = 1,
                Param2 = 1,
                Param3 = 0,
                Param4 = 0,
                Description = "x10"
            });
            mOperations.Add(new Conversion
            {
                Type = ConversionType.ARITH,
                Index = 8,
                Param1 = -1,
                Param2 = 1,
                Param3 = 0,
                Param4 = 0,
                Description = "/10"
            });
            mOperations.Add(new Conversion
            {
                Type = ConversionType.ARITH,
                Index = 9,
                Param1 = 2,
                Param2 = 1,
                Param3 = 0,
                Param4 = 0,
                Description = "x100"
            });
            mOperations.Add(new Conversion
            {
                Type = ConversionType.ARITH,
                Index = 10,
                Param1 = -2,
                Param2 = 1,
                Param3 = 0,
                Param4 = 0,
                Description = "/100"
            });
            mOperations.Add(new Conversion
            {
                Type = ConversionType.ARITH,
                Index = 11,
                Param1 = 3,
                Param2 = 1,
                Param3 = 0,
                Param4 = 0,
                Description = "x1000"
            });
            mOperations.Add(new Conversion
            {
                Type = ConversionType.ARITH,
                Index = 12,
                Param1 = -3,
                Param2 = 1,
                Param3 = 0,
                Param4 = 0,
                Description = "/1000"
            });
            // The two SCALE entries sit in mOperations next to the ARITH ones, so that list holds
            // both operation types.
            mOperations.Add(new Conversion
            {
                Type = ConversionType.SCALE,
                Index = 13,
                Param1 = 0,
                Param2 = 100,
                Param3 = 100,
                Param4 = 255,
                Description = "0-100 to 0-255"
            });
            mOperations.Add(new Conversion
            {
                Type = ConversionType.SCALE,
                Index = 14,
                Param1 = 0,
                Param2 = 255,
                Param3 = 0,
                Param4 = 100,
                Description = "0-255 to 0-100"
            });
            // The default set is fixed, so this always reports success.
            return true;
        }

        public virtual void InitializeComponentsToValidate()
        {
        }

        public virtual void FinalizeComponentsToValidate()
        {
        }

        public virtual List<DataGridViewRow> PopulateSummaryGridView()
        {
            return new List<DataGridViewRow>();
        }

        public virtual List<DataGridViewRow> PopulateEnabledSignalsGridView()
        {
            return new List<DataGridViewRow>();
        }

        public virtual XmlElement GetExtraXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return node;
        }

        public virtual bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            // Passes the internal node and its error text straight through from the internal
            // protocol object. An override can wrap or replace this step.
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public virtual bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        public virtual bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            // By default there is no extra or dual node: the out node is null and the result is
            // true, so callers must accept a null node on success.
            extraNode = null;
            messageError = "";
            return true;
        }

        public virtual bool CreateDualXblNode(out XblNode extraNode, out string messageError)
        {
            extraNode = null;
            messageError = "";
            return true;
        }

        /// <summary>
        /// Initialize the comms from the external form for further use of the communications in both the Internal and External JalvirixBox Comms Objects
        /// </summary>
        /// <param name="commObject"></param>
        /// <param name="frmExternal"></param>
        /// <param name="device"></param>
        public virtual void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
        }

        /// <summary>
        /// Same or the Internal
        /// </summary>
        /// <param name="commObject"></param>
        /// <param name="frmInternal"></param>
        public virtual void InitializeInternalComms(V6CommObject commObject, Control frmInternal)
        {

        }

        public virtual bool IsRemovableRow(int index)
        {
            return true;
        }

        /// <summary>
        /// Determine if one row is vitual OUTPUT, for now,only for BACnet MAP objects
        /// </summary>
        /// <returns></returns>
        public virtual bool IsVirtualRow(int index)
        {
            return false;
        }

        /// <summary>
        /// Determine if a row is GENERAL
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public virtual bool IsGeneralRow(int index)
        {
            return false;
        }

        public virtual Color GetRowForeColor(int objectIndex)
        {
            return Color.Black;
        }

        public virtual Color GetRowBackColor(int objectIndex)
        {
            // A general row takes precedence, so a row that is both general and virtual gets the
            // general colour. The default IsGeneralRow and IsVirtualRow both return false, which
            // gives every row the default colour.
            if (IsGeneralRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_GENERAL;
            }
            else if (IsVirtualRow(objectIndex))
            {
                return JalvirixColors.BACK_CELL_VIRTUAL;
            }
            return JalvirixColors.BACK_CELL_DEFAULT;
        }

        /// <summary>
        /// To check write enabled for internal objects (differents for internal protocols)
        /// indexes arrives in base 0
        /// </summary>
        /// <param name="index"></param>
        public virtual bool CheckWriteEnabledInternal(int index)
        {
            // Passes the base-0 index unchanged to the internal protocol object.
            return mInternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// Check write enabled minus the cols num of internal, (minus for numbering done inside project)
        /// </summary>
        /// <param name="index"></param>
        public virtual bool CheckWriteEnabledExternal(int index)
        {
            // The index is passed unchanged, so callers must already have subtracted the internal
            // column count.
            return mExternal.GetWriteEnabled(index);
        }
        #endregion

        #region Dataview 
        public virtual Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            return null;
        }

        public virtual void PopulateProjectFromExcelRows(List<DataGridViewRow> excelRows, ImportExcelMode importMode)
        {
            int firstError = -1;
            bool mainResult = true;
            // Import modes other than ADD and REPLACE leave mainResult true, and nothing is
            // imported or reported.
            switch (importMode)
            {
                case ImportExcelMode.ADD:
                    // Fixed rows take no new ones: the file's values go to the rows it matches.
                    mainResult = IsFixedRows() ? ReplaceObjectsFromExcel(excelRows, out firstError) : AddObjectsFromExcel(excelRows, out firstError);
                    break;

                case ImportExcelMode.REPLACE:
                    mainResult = ReplaceObjectsFromExcel(excelRows, out firstError);
                    break;
            }
            if (!mainResult)
            {
                SessionLog.WriteError("Error PopulateProjectFromDataGridView");
                // A firstError of -1 means no row index is known, so the generic message is shown.
                // Otherwise the index is appended to the text. Both messages use the first open
                // form as owner.
                if (firstError == -1)
                {
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_unableUpdate, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_unableUpdateIndex + firstError.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return;
            }
        }

        /// <summary>
        /// Change only the enabled to true
        /// </summary>
        /// <param name="excelRows">Rows replaced</param>
        /// <returns></returns>
        internal virtual bool ReplaceObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            // The base versions of both import steps report failure with no index. A subclass that
            // does not override them shows the generic message on every import.
            firstError = -1;
            return false;
        }

        /// <summary>
        /// Add new rows to the end and activate them
        /// </summary>
        /// <param name="excelRows"></param>
        /// <returns></returns>
        internal virtual bool AddObjectsFromExcel(List<DataGridViewRow> excelRows, out int firstError)
        {
            firstError = -1;
            return false;
        }

        #endregion



        public virtual bool CheckDeviceMatches(List<DiscoveredDevice> discoveredDevices, ConnMode connMode, string connectDevice)
        {
            try
            {
                // A null or empty device list, or an empty connectDevice, skips the check and the
                // method returns true. Only a found device is compared with ApplicationID.
                if (discoveredDevices != null && discoveredDevices.Any() && !String.IsNullOrEmpty(connectDevice))
                {
                    string appId = "";
                    switch (connMode)
                    {
                        case ConnMode.USB:
                            if (discoveredDevices.Any())
                            {
                                appId = discoveredDevices[0].AppName;
                            }
                            else
                            {
                                return true;
                            }
                            break;
                        case ConnMode.IP:
                            // Only the host part before the first colon is compared with each
                            // device's Ip. A device that is not found counts as a match, and the
                            // method returns true.
                            string connectIP = connectDevice.Split(':')[0];
                            DiscoveredDevice deviceFound = discoveredDevices.FirstOrDefault(x => x.Ip == connectIP);
                            if (deviceFound != null)
                            {
                                appId = deviceFound.AppName;
                            }
                            else
                            {
                                return true;
                            }
                            break;
                    }
                    // Compares the found device's AppName, not its AppId, with the project's
                    // ApplicationID. A connection mode other than USB or IP reaches this call with
                    // an empty name.
                    return JalvirixLicense.CheckDeviceAppname(ApplicationID, appId);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
            // Exceptions are logged and also end in true, so this method returns false only when
            // the license check rejects a found device.
            return true;
        }

        public virtual bool CheckDeviceMatchesBraretix(List<DiscoveredDevice> discoveredDevices, ConnMode connMode, string connectDevice, string appId, string platform, string pcbId, out string message)
        {
            message = "";
            return true;
        }

        /// <summary>
        /// Return the connection state with the GW depends of the mode, the devices discovered and the gatewayManager with the APIs data
        /// </summary>
        /// <param name="discoveredDevices"></param>
        /// <param name="connectDevice"></param>
        /// <param name="connMode"></param>
        /// <param name="gwManager"></param>
        /// <param name="appId"></param>
        /// <param name="compId"></param>
        /// <param name="fwNeeded"></param>
        /// <returns></returns>
        public virtual ConnectionRt CheckConnectionWithGw(List<DiscoveredDevice> discoveredDevices, string connectDevice, ConnMode connMode, GwManager gwManager, string appId, int compId, out Firmware fwNeeded)
        {
            fwNeeded = null;
            DiscoveredDevice device = null;
            int licence = -1;

            // Finds the device the same way as the other lookups: the first entry for USB, or a
            // match on the host part for IP. An empty list or a missing device leaves it null.
            GetDeviceInfo(connMode, discoveredDevices, connectDevice, out device);
            if (device != null)
            {
                bool fwBlanco = JalvirixLicense.IsFwBlanco(appId);
                // A non-numeric AppLicense is stored as -1. The fall-through firmware lookup below
                // also uses -1 whenever no device was found.
                if (!Int32.TryParse(device.AppLicense, out licence))
                {
                    licence = -1;
                }
                bool appIdMatches;
                // Carrier projects check against the list from GetProjectLicenses and pass compId
                // as the only compatibility id. Other projects use the single GetProjectLicense
                // value.
                if (IsCarrier())
                {
                    appIdMatches = JalvirixLicense.CheckDeviceAppId(ApplicationID, appId, licence, GetProjectLicenses(), fwBlanco, new int[] { compId });
                }
                else
                {
                    appIdMatches = JalvirixLicense.CheckDeviceAppId(ApplicationID, appId, licence, GetProjectLicense(), fwBlanco);
                }
                if (appIdMatches)
                {
                    // A device whose appId is a blank firmware needs a firmware: NEED_SWAP when
                    // one is found, otherwise UPGRADED_REQUIRED or TEMPLATE_MISMATCH depending on
                    // HasS700ProjectAvailable. Note that this lookup reads gwManager.Firmwares
                    // without the null check used further down.
                    if (fwBlanco)
                    {
                        fwNeeded = GetFirmwareNeeded(gwManager, appId, compId, licence);
                        if (fwNeeded != null)
                        {
                            return ConnectionRt.NEED_SWAP;
                        }
                        else
                        {
                            if(HasS700ProjectAvailable)
                                return ConnectionRt.UPGRADED_REQUIRED;
                            return ConnectionRt.TEMPLATE_MISMATCH;
                        }
                    }
                    else
                    {
                        // For a matching application, the result follows two flags. When
                        // Serie700Allowed is true the result is TEMPLATE_MATCH. When it is false,
                        // the result is UPGRADED_REQUIRED if HasS700ProjectAvailable is true and
                        // TEMPLATE_MISMATCH if not.
                        if (!this.Serie700Allowed() && !HasS700ProjectAvailable)
                        {
                            return ConnectionRt.TEMPLATE_MISMATCH;
                        }
                        else
                        {
                            if (!this.Serie700Allowed() && HasS700ProjectAvailable)
                                return ConnectionRt.UPGRADED_REQUIRED;
                            return ConnectionRt.TEMPLATE_MATCH;
                        }
                    }
                }
                else
                {
                    // A non-matching blank-firmware device is rejected at once. A non-matching
                    // device that is not blank falls through to the firmware search below.
                    if (fwBlanco)
                    {
                        return ConnectionRt.TEMPLATE_MISMATCH;
                    }
                }


            }
            else
            {
                // With no device found, the appId alone is checked with license values of -1 and
                // no blank firmware. A match gives UPGRADED_REQUIRED or TEMPLATE_MATCH according
                // to Serie700Allowed, and a mismatch falls through.
                if (JalvirixLicense.CheckDeviceAppId(ApplicationID, appId, -1, -1, false))
                {
                    if (!this.Serie700Allowed())
                    {
                        return ConnectionRt.UPGRADED_REQUIRED;
                    }
                    else
                    {
                        return ConnectionRt.TEMPLATE_MATCH;
                    }
                }
            }
            // The firmware search runs only when the manager has a firmware list. Otherwise
            // fwNeeded stays null and the API status decides the result.
            if (gwManager.Firmwares != null)
            {
                fwNeeded = GetFirmwareNeeded(gwManager, appId, compId, licence);
            }
            // With no firmware found, CheckFwAvailability maps the manager's status to a result.
            // For example, a finished download with nothing suitable gives TEMPLATE_MISMATCH.
            if (fwNeeded == null)
                return CheckFwAvailability(gwManager);
            else
            {
                // A firmware was found, so the device's compatibility ids must include one the
                // firmware supports. This call also replaces device with its own lookup. Success
                // gives NEED_SWAP, or UPGRADED_REQUIRED when Serie700Allowed is false.
                if (CheckCompatibilityWithGw(connMode, discoveredDevices, fwNeeded, out device, connectDevice))
                {
                    if (!this.Serie700Allowed())
                    {
                        return ConnectionRt.UPGRADED_REQUIRED;
                    }
                    else
                        return ConnectionRt.NEED_SWAP;
                }
                else
                {
                    return ConnectionRt.TEMPLATE_MISMATCH;
                }
            }
        }

        private Firmware GetFirmwareNeeded(GwManager gwManager, string appId, int compId, int appLic)
        {
            Firmware fwNeeded = null;
            int appIdInt;
            // A non-numeric appId becomes -1 before the cast to AppId, so the Dali and Midea
            // checks see that value.
            if (!int.TryParse(appId, out appIdInt))
            {
                appIdInt = -1;
            }
            bool condition = false;
            // When both the device firmware and the project are Dali, the device license must
            // equal GetProjectLicense. With the default of -1, this passes only for a device
            // license of -1.
            if (JalvirixLicense.IsDaliFw((AppId)appIdInt) && JalvirixLicense.IsDaliFw(ApplicationID))
            {
                if (appLic == GetProjectLicense())
                {
                    condition = true;
                }
            }
            else if (JalvirixLicense.IsMideaFw((AppId)appIdInt))
            {
                // For a Midea firmware on a Carrier project, only the exact pair of license 4 and
                // compId 106 enables the search. A non-Carrier project always enables it.
                if (IsCarrier())
                {
                    if (appLic == 4 && compId == 106)
                    {
                        condition = true;
                    }
                }
                else
                {
                    condition = true;
                }
            }
            else if (!IsCarrier() && Serie700Allowed())
            {
                // Any other firmware enables the search only for a non-Carrier project that allows
                // Serie700.
                condition = true;
            }
            if (condition)
            {
                // The search matches the project's ApplicationID, not the device's appId. The
                // first compatibility entry must equal compId and the family slug must be "rt",
                // and the first match wins.
                fwNeeded = gwManager.Firmwares.FirstOrDefault(x => x.Application.CustomId == (int)ApplicationID
                          && x.Compatibilities[0].CustomId == compId
                          && x.Family.Slug == "rt");
            }
            return fwNeeded;
        }


        private void GetDeviceInfo(ConnMode connMode, List<DiscoveredDevice> discoveredDevices, string connectDevice, out DiscoveredDevice device)
        {
            device = null;
            try
            {
                // USB takes the first discovered device. IP matches the text before the first
                // colon with each device's Ip. Any exception, for example from an empty or null
                // list, is swallowed and leaves device null.
                switch (connMode)
                {
                    case ConnMode.USB:
                        device = discoveredDevices[0];
                        break;
                    case ConnMode.IP:
                        string connectIP = connectDevice.Split(':')[0];
                        device = discoveredDevices.FirstOrDefault(x => x.Ip == connectIP);
                        break;
                }
            }
            catch (Exception) { }
        }

        public void GetDiscoveredDevice(ConnMode connMode, List<DiscoveredDevice> discoveredDevices, string connectDevice, out DiscoveredDevice device)
        {
            device = null;
            try
            {
                // Works like GetDeviceInfo but is public. Any exception is swallowed and leaves
                // device null.
                switch (connMode)
                {
                    case ConnMode.USB:
                        device = discoveredDevices[0];
                        break;
                    case ConnMode.IP:
                        string connectIP = connectDevice.Split(':')[0];
                        device = discoveredDevices.FirstOrDefault(x => x.Ip == connectIP);
                        break;
                }
            }
            catch (Exception) { }
        }

        public virtual bool CheckCompatibilityWithGw(ConnMode connMode, List<DiscoveredDevice> discoveredDevices, Firmware fwNeeded, out DiscoveredDevice device, 
            string connectDevice = "")
        {
            device = null;
            switch (connMode)
            {
                case ConnMode.USB:
                    // In USB mode the first discovered device is used, and a device with no
                    // CompIds is treated as incompatible.
                    device = discoveredDevices[0];
                    // First check with compIds in discovered device
                    if(device.CompIds != null)
                    {
                        // CompIds is a comma-separated list, and each entry is compared as exact
                        // text with the decimal form of every compatibility's CustomId. For
                        // example, "12,106" matches a firmware that lists 106, while an entry with
                        // a leading space would not match.
                        var ids = device.CompIds.Split(',');
                        foreach(var compId in ids)
                        {
                            if (fwNeeded.Compatibilities.Any(x => x.CustomId.ToString()== compId))
                                return true;
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case ConnMode.IP:
                    string connectIP = connectDevice.Split(':')[0];
                    // IP mode uses the same host-part lookup as the other methods. A missing
                    // device or a device without CompIds returns false.
                    device = discoveredDevices.FirstOrDefault(x => x.Ip == connectIP);
                    if(device != null)
                    {
                        if (device.CompIds != null)
                        {
                            var ids = device.CompIds.Split(',');
                            foreach (var compId in ids)
                            {
                                if (fwNeeded.Compatibilities.Any(x => x.CustomId.ToString() == compId))
                                    return true;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }

                    break;
            }
            // Reached when no listed id matched, or for any connection mode other than USB or IP.
            return false;
        }


        private ConnectionRt CheckFwAvailability(GwManager gwManager)
        {
            // BBDD_NOT_CREATED and NO_INTERNET_CONNECTION pass through as results. FINISHED or
            // DOWNLOADING_IMAGES mean the catalogue was available and held no suitable firmware,
            // which gives TEMPLATE_MISMATCH. Any other status gives FW_NOT_AVAILABLE.
            if (gwManager.Status == ApiStatus.BBDD_NOT_CREATED)
            {
                return ConnectionRt.BBDD_NOT_CREATED;
            }
            else if (gwManager.Status == ApiStatus.FINISHED || gwManager.Status == ApiStatus.DOWNLOADING_IMAGES)
            {
                return ConnectionRt.TEMPLATE_MISMATCH;
            }
            else if (gwManager.Status == ApiStatus.NO_INTERNET_CONNECTION)
            {
                return ConnectionRt.NO_INTERNET_CONNECTION;
            }
            else
            {
                return ConnectionRt.FW_NOT_AVAILABLE;
            }
            
        }

        /// <summary>
        /// Get appId, platform from the device connected
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="platform"></param>
        /// <param name="compId"></param>
        /// <param name="noApp"></param>
        /// <param name="pcbId"></param>
        public virtual void GetAppIdAndPlatformFromDevices(List<DiscoveredDevice> discoveredDevices, ConnMode connMode, string connectDevice, out string appId, out string platform, 
            out int compId, out bool noApp, out string pcbId)
        {
            appId = "";
            platform = "";
            pcbId = "";
            compId = -1;
            noApp = false;
            // Defaults hold when the list is null or empty or when connectDevice is empty: empty
            // strings, compId -1 and noApp false.
            if (discoveredDevices != null && discoveredDevices.Any() && !String.IsNullOrEmpty(connectDevice))
            {
                try
                {
                    switch (connMode)
                    {
                        case ConnMode.USB:
                            if (discoveredDevices.Any())
                            {
                                appId = discoveredDevices[0].AppId;
                                platform = discoveredDevices[0].Platform;
                                compId = DeviceUtils.GetFirstCompId(discoveredDevices[0].CompIds);
                                // noApp is set only when AppId is null and AppName starts with "NO
                                // APP". An exception, such as one from a null AppName, is logged
                                // and may leave earlier outputs already filled.
                                if(appId == null && discoveredDevices[0].AppName.StartsWith("NO APP"))
                                {
                                    noApp = true;
                                }
                                pcbId = discoveredDevices[0].PcbID;
                            }
                            break;
                        case ConnMode.IP:
                            string connectIP = connectDevice.Split(':')[0];
                            DiscoveredDevice deviceFound = discoveredDevices.FirstOrDefault(x => x.Ip == connectIP);
                            if (deviceFound != null)
                            {
                                appId = deviceFound.AppId;
                                platform = deviceFound.Platform;
                                compId = DeviceUtils.GetFirstCompId(deviceFound.CompIds);
                                if (appId == null && deviceFound.AppName.StartsWith("NO APP"))
                                {
                                    noApp = true;
                                }
                                pcbId = deviceFound.PcbID;
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError(ex);
                }
            }
        }

        #region Virtual Bools

        public virtual bool ColumnAllowMultiChange(int columnIndex)
        {
            return false;
        }

        public virtual bool IsFixedRows()
        {
            // PopulateProjectFromExcelRows reads this. When it is true, an ADD import replaces
            // matching rows instead of appending new ones.
            return false;
        }

        public virtual bool AllowCheckProject()
        {
            return true;
        }

        public virtual bool IsFixedFlags()
        {
            return false;
        }

        public virtual bool ImportAvailable()
        {
            return true;
        }

        public virtual bool IsEnabledObject(int objectId)
        {
            return true;
        }

        public virtual bool ConversionsEnabled()
        {
            // When this returns false, CheckConversionRowIntegrity skips the conversion column and
            // reports OK.
            return true;
        }

        public virtual bool DnsEnabled()
        {
            return false;
        }

        public virtual bool ExtraProtocolEnabled()
        {
            return false;
        }

        public virtual bool SecurityEnabled()
        {
            return true;
        }

        public virtual bool TimeSetEnabled()
        {
            return true;
        }

        public virtual bool ConnectionEnabled()
        {
            return true;
        }

        public virtual bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            return true; 
        }
        #endregion

        #region Functions Implemented By Protocol
        public virtual InternalProtocol GetInternalProtocol()
        {
            return this.mInternal;
        }

        public virtual bool ChangedIPDetected(string ip, bool isDhcp)
        {
            return false;
        }

        public virtual string GetInternalDiagnosticTooltip(int objIndex)
        {
            // By default it will be Null by default to say that it is not Implemented
            return null;
        }

        public virtual string GetExternalDiagnosticTooltip(int objIndex)
        {
            // By default it will be Null by default to say that it is not Implemented
            return null;
        }

        public virtual bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            return true;
        }

          public virtual bool VisibleSummaryCol(int index)
        {
            return true;
        }

        public virtual bool NeedRecreateSignals(Version projVersion)
        {
            return false;
        }

        public virtual void RecreateSignals(Version projVersion)
        {
            return;
        }

        public virtual bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            return false;
        }

        public virtual void PopulateProjectFromKNXDataGridView(DataGridView dgv, int replaceMode, bool descGP, bool descGS, bool descGA, bool descObjName, string separator, bool isESF)
        {
            return;
        }

        public virtual void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            return;
        }

        public virtual void CreateRows(int count, int indexRow = -1)
        {
            return;
        }

        public virtual string GetButtonValue(object value, int columnIndex)
        {
            return null;
        }

        public virtual DataGridViewRow CreateNewRow(int indexRow = -1)
        {
            return null;
        }

        public virtual bool UploadXMLValuesFromXBL(XmlDocument projectFile, List<XblElement> xblInfo, XmlDocument xDoc)
        {
            return true;
        }

        public virtual bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return false;
        }
        public virtual void UpdateTimeZoneParametersFromXBL(XblNode xblNode)
        {
            // Only items whose tagId is 1 are passed to TimeConfig, in order, so a later matching
            // item is applied after an earlier one. TimeConfig must already be set.
            foreach (XblElement node in xblNode.Items)
            {
                if(node.tagId == 1u)
                {
                    TimeConfig.SetIdFromXbl(node);
                }
            }
        }
        #endregion

        #region Virtual Strings
        public virtual string GetExternalPrefix()
        {
            return this.mExternal.GetPrefix();
        }

        public virtual string GetDiagnosticInternalName()
        {
            return GetInternalTabName();
        }

        public virtual string GetDiagnosticExternalName()
        {
            return GetExternalTabName();
        }
        #endregion

        #region internal meths

        internal virtual bool CreateAndAssignV4Conversions(List<ConversionV4> discoveredConversions)
        {
            return true;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// CheckConnectionWithGw and GetFirmwareNeeded read this to choose between matching,
        /// swapping and upgrade results.
        /// </summary>
        public virtual bool Serie700Allowed() { return false; } // By d default in order not to have to change every project
        #region Not overriden prop return property
        public virtual bool WiringDiagramAllowed() { return false; } // By default, in order not to have to change every project
        public virtual bool NeedLicenseInfo() { return false; } // By default f alse
        #endregion
        #endregion

        #region Virtual Properties
        public virtual bool HasGatewayImage
        {
            get { return true; }
        }

        public virtual bool HasModelSelector
        {
            get
            {
                return true;
            }
        }

        public virtual bool HasGatewayInformation
        {
            get
            {
                return false;
            }
        }

        public virtual bool HasSupportedLicenses
        {
            get
            {
                return false;
            }
        }

        public virtual bool HasSupportedOrderCodes
        {
            get
            {
                return false;
            }
        }

        public virtual string GetImagePath
        {
            get
            {
                return null;
            }
        }

        public virtual string[] GetInformationGateway
        {
            get
            {
                // The default returns this one line of text. Subclasses that report
                // HasGatewayInformation can supply their own lines.
                return new string[] { "*Some extra features are only available for S700 products" };
            }
        }

        public virtual string[] GetOrderCodes(bool isDualTemplate = false) 
        {
            return new string[] { "" };
        }

        public virtual string[] GetAvailableLicense(bool isDualTemplate = false) 
        {
            return new string[] { "" }; 
        }

        public virtual string WiringDiagramName()
        {
            return string.Empty;
        }
        #endregion
        private void UpdateSignalsGrid(object sender, EventArgs e)
        {
            // Forwards to UpdateSignalsGridView with an empty string as sender.
            UpdateSignalsGridView(string.Empty, e);
        }

        #region Public templ Methods 

        /// <summary>
        /// Get the name of the internal protocol used in the project to display it on the GUI
        /// Internal end user related name, not protocol name
        /// </summary>
        /// <returns></returns>
        public virtual string GetInternalTabName()
        {
            return this.mInternal.GetTabName();
        }

        /// <summary>
        /// Return true if the form checkings passses
        /// </summary>
        /// <returns></returns>
        internal bool CheckIpConfig(out string errorMessage)
        {
            // With DHCP on, no field is checked. Otherwise the first failure wins, in this order:
            // the gateway must parse as an IP address, then the first DNS must parse, then the
            // second DNS must differ from the first. Only these entries are checked here.
            if (!ConfigDHCP)
            {
                // First look for errors on the input from the operator
                if (!IPAddress.TryParse(ConfigGateway, out _))
                {
                    errorMessage = Properties.Resources.error_validDefaultGw;
                    return false;
                }
                if (!IPAddress.TryParse(ConfigDns, out _))
                {
                    errorMessage = Properties.Resources.error_validDns;
                    return false;
                }
                // The second DNS is only compared as text with the first, so an empty second DNS
                // passes when the first is filled.
                if (ConfigDns2 == ConfigDns)
                {
                    errorMessage = Properties.Resources.error_useDifferentsDns;
                    return false;
                }
            }
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Get the name of the external protocol used in the project to display it on the GUI
        /// </summary>
        /// <returns></returns>
        public virtual string GetExternalTabName()
        {
            return this.mExternal.GetTabName();
        }

        /// <summary>
        /// Get form of internal controller as a Form
        /// </summary>
        /// <returns></returns>
        public virtual Form GetInternalForm()
        {
            return this.mInternal.GetMyForm();
        }

        /// <summary>
        /// Get form of external conctroller as a Form
        /// </summary>
        /// <returns></returns>
        public virtual Form GetExternalForm()
        {
            return this.mExternal.GetMyForm();
        }

        /// <summary>
        /// Return list of internal cols of the proyect
        /// </summary>
        /// <returns></returns>
        public List<DataGridViewColumn> GetInternalColumnHeaders()
        {
            return this.mInternal.GetInternalCols();
        }
        /// <summary>
        /// Return list of cols of the proyect
        /// </summary>
        /// <returns></returns>
        public List<DataGridViewColumn> GetExternalColumnHeaders()
        {
            return this.mExternal.GetExternalCols();
        }

        /// <summary>
        /// Get the prefix of the internal protocol, first word in first mix letters in upper case
        /// </summary>
        /// <returns></returns>
        internal string GetInternalPrefix()
        {
            return this.mInternal.GetPrefix();
        }

        internal bool ExtraEnabled()
        {
            // Any InternalExtraProtocol value other than NONE counts as enabled.
            if (InternalExtraProtocol == InternalExtra_Protocol.NONE)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public bool SortByNumber(int index)
        {
            // A grid index is routed by range. With 5 internal and 4 external columns, index 3
            // asks the internal protocol, index 7 asks the external protocol about its column 2,
            // and index 9 or higher returns false.
            if (index < mInternal.GetInternalCols().Count
              && this.mInternal.SortByNumber(index))
            {
                return true;
            }
            else if (index >= mInternal.GetInternalCols().Count
              && index < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count
              && this.mExternal.SortByNumber(index - mInternal.GetInternalCols().Count))
            {
                return true;
            }

            return false;
        }

        internal virtual bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref string message)
        {
            return false;
        }

        /// <summary>
        /// Test if the drawcomboboxItem handling should be enabled
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        internal virtual bool EnableCustomDGVComboBoxDrawItem(int columnIndex)
        {
            return false;
        }

        /// <summary>
        /// Indicates if you have to enable another column in the same protocol
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <param name="colsToEnable"></param>
        /// <returns></returns>
        internal virtual bool RequireEnableColumns(int columnIndex, out List<int> colsToEnable)
        {
            colsToEnable = new List<int>();
            return false;
        }

        /// <summary>
        /// Indicates if we need to add another worksheet on the Excel file
        /// </summary>
        /// <param name="_workBookClosed"></param>
        internal virtual void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
        }

        /// <summary>
        /// Indicates if we have specific values that has to be exported
        /// </summary>
        /// <param name="signalIndex"> Index of sginal to be exported</param>
        /// <param name="values">Values generated</param>
        /// <returns></returns>
        internal virtual bool AddSpecificExcelSignalValues(int signalIndex, out List<string> values)
        {
            values = new List<string>();
            return false;
        }

        /// <summary>
        /// Indicates if we have to export more columns headers
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        internal virtual bool AddSpecificExcelColumnValues(out List<string> values)
        {
            values = new List<string>();
            return false;
        }

        /// <summary>
        /// Set if rows disabled are hidden
        /// </summary>
        /// <param name="_hideDisabledSignals"></param>
        internal void SetHideRows(bool _hideDisabledSignals)
        {
            // Only stores the flag. The value is not applied to any grid in this class.
            HideDisabledRows = _hideDisabledSignals;
        }

        /// <summary>
        /// Modify the object states when changing row position
        /// </summary>
        /// <param name="index"></param>
        /// <param name="move"></param>
        /// <returns></returns>
        public virtual int ModifyObjectsPosition(int index, SignalsMove move)
        {
            return 0;
        }

        /// <summary>
        /// Active external support mode
        /// </summary>
        /// <param name="show"></param>
        internal virtual void ActiveSupportMode(Control _formExternal, bool show)
        {
        }

        internal virtual void ActiveInternalSupportMode(Control _formInternal, bool show)
        {
        }

        /// <summary>
        /// Method to check project parameters on server import mode (V4)
        /// </summary>
        /// <returns></returns>
        public virtual bool CheckPropertiesV4()
        {
            return true;
        }

        /// <summary>
        /// Method to get license of a project
        /// </summary>
        /// <returns></returns>
        internal virtual int GetProjectLicense()
        {
            // The default of -1 feeds CheckConnectionWithGw and the Dali branch of
            // GetFirmwareNeeded. Projects with real licenses override it.
            return -1;
        }

        /// <summary>
        /// Method to get list of licenses of a project
        /// </summary>
        /// <returns></returns>
        internal virtual int[] GetProjectLicenses()
        {
            return null;
        }

        /// <summary>
        /// This flag selects the multi-license check in CheckConnectionWithGw and the fixed license
        /// and compId pair in GetFirmwareNeeded.
        /// </summary>
        internal virtual bool IsCarrier()
        {
            return false;
        }

        /// <summary>
        /// Get override set from protocol name, quick protocol but won't work in all cases
        /// when DALI is the external protocol
        /// </summary>
        /// <returns></returns>
        internal virtual string OverridedNameProtocol()
        {
            return null;
        }

		/// <summary>
		/// Save configuration to xml
		/// </summary>
		/// <param name="nameFileProject"></param>
		/// <param name="xmlFile"></param>
		/// <returns>Return result</returns>
		public bool SaveConfiguration(string nameFileProject, ref XmlDocument xmlFile)
        {
            try
            {
                // The declaration is created with one encoding name and then set to UTF-8, so the
                // saved document declares UTF-8. It is appended first, so a later exception leaves
                // only the declaration in xmlFile.
                XmlDeclaration xmldecl = xmlFile.CreateXmlDeclaration("1.0", "ISO-8859-1", null);
                xmldecl.Encoding = "UTF-8";
                xmlFile.AppendChild(xmldecl);
                // Create project
                XmlElement project = xmlFile.CreateElement("Project");
                project.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                project.SetAttribute("xmlns:xsd", "http://www.w3.org/2001/XMLSchema");
                project.SetAttribute("Platform", ((int)Platform).ToString());
                project.SetAttribute("CreatedBy", "EvteLin");
                // This attribute holds the single OEM code at first. It is overwritten below when
                // OemCodes has entries.
                project.SetAttribute("OEMCode", ((int)JalvirixOem.Code).ToString());
                project.SetAttribute("ProjectName", nameFileProject);
                project.SetAttribute("ProjectDescription", this.ProjectDescription);
                project.SetAttribute("DeviceOrderCode", this.OrderCode);
                project.SetAttribute("ToolVersion", "5.0.1217.9763");
                project.SetAttribute("InternalProtocol", this.GetInternalTabName());
                project.SetAttribute("ExternalProtocol", this.GetExternalTabName());
                //Set external OEM codes of the project (String will be: 1,16,33 for example)
                StringBuilder oemCodesString = new StringBuilder();
                // Joins the codes with commas and no trailing comma. For example, codes 1, 16 and
                // 33 give "1,16,33", while an empty list writes nothing and keeps the first value.
                for (int i = 0; i < this.OemCodes.Count; i++)
                {
                    if (i == this.OemCodes.Count - 1)
                    {
                        oemCodesString.Append(this.OemCodes[i]);
                    }
                    else
                    {
                        oemCodesString.Append(this.OemCodes[i]+ ",");
                    }
                }
                if (oemCodesString.Length > 0)
                {
                    project.SetAttribute("OEMCode", oemCodesString.ToString());
                }

                // Both column lists must be non-null here. Columns is written only when both have
                // entries, and ExtraColumns is passed as is.
                if (this.InternalColumns.Count > 0 && this.ExternalColumns.Count > 0)
                {
                    XmlElement colsElement = xmlFile.CreateElement("Columns");
                    colsElement.AppendChild(XmlUtils.GetColsXMLNode(this.InternalColumns, "InternalColumns", xmlFile));
                    colsElement.AppendChild(XmlUtils.GetColsXMLNode(this.ExternalColumns, "ExternalColumns", xmlFile));
                    colsElement.AppendChild(XmlUtils.GetColsXMLNode(this.ExtraColumns, "ExtraColumns", xmlFile));
                    project.AppendChild(colsElement);

                }
                // Create Conn
                XmlElement connElem = xmlFile.CreateElement("Connection");
                connElem.SetAttribute("Pwd", ConnectionPwd);
                connElem.SetAttribute("isUSB", this.ConnectionUSB.ToString());
                string ip;
                int port;
                // If ConnectionDevice cannot be parsed, an empty Device and port 23 are saved.
                // Otherwise the parsed host and port are saved, with 23 used when no port is
                // given.
                if (!QuameTix.JalvirixUtils.TypeUtils.ConvertStringToIPPort(ConnectionDevice, out ip, out port, 23))
                {
                    ip = "";
                    port = 23;
                }
                connElem.SetAttribute("Device", ip);
                connElem.SetAttribute("Port", port.ToString());
                project.AppendChild(connElem);
                // Create Header
                XmlElement headerElem = xmlFile.CreateElement("Header");
                headerElem.SetAttribute("Description", this.ProjectDescription);
                headerElem.SetAttribute("Version", VersioningUtils.GetSWVersionString());
                headerElem.SetAttribute("CompatibilityVersion", this.HeaderCompVersion.ToString());
                headerElem.SetAttribute("CreationVersion", this.CreationVersion.ToString());
                if (this.HeaderTimestamp == "-")
                {
                    headerElem.SetAttribute("TimeStamp", "-1");
                }
                else
                {
                    headerElem.SetAttribute("TimeStamp", this.HeaderTimestamp);
                }
                headerElem.SetAttribute("Endianess", this.HeaderEndianess.ToString());
                headerElem.SetAttribute("LicenseMode", this.HeaderLicenseMode.ToString());
                // The compatibility id comes from ApplicationID as an integer.
                headerElem.SetAttribute("CompatibilityID", ((int)this.ApplicationID).ToString());
                project.AppendChild(headerElem);
                // Create Iniesis Box
                XmlElement ibox = xmlFile.CreateElement("IBOX");
                ibox.SetAttribute("Name", this.ConfigName);
                ibox.SetAttribute("IP", this.ConfigIP);
                ibox.SetAttribute("NetMask", this.ConfigNetMask);
                ibox.SetAttribute("Gateway", this.ConfigGateway);
                ibox.SetAttribute("DNS", this.ConfigDns);
                ibox.SetAttribute("DNS2", this.ConfigDns2);
                ibox.SetAttribute("DHCP", this.ConfigDHCP.ToString());
                ibox.SetAttribute("Pwd", this.ConfigPwd);
                ibox.SetAttribute("ExtraProtocol", ((int)InternalExtraProtocol).ToString());
                // Child elements are added in this order: USB, time, security, certificates,
                // conversions and remappings. The three config objects must be set beforehand, or
                // the save fails and returns false.
                ibox.AppendChild(GetUSBConfigNode(xmlFile));
                ibox.AppendChild(TimeConfig.ToXml(xmlFile));
                ibox.AppendChild(SecurityConfig.ToXml(xmlFile));
                ibox.AppendChild(CertificatesConfig.ToXml(xmlFile));
                ibox.AppendChild(XmlUtils.GetConversionsNode(xmlFile, this));
                ibox.AppendChild(XmlUtils.GetRemappingsNode(xmlFile, this));
                
                project.AppendChild(ibox);
                // Tree-view and gateway nodes are written only for multi-gateway projects, and
                // each is skipped when its builder returns null, as the base builders do.
                if (this.MultiGateway())
                {
                    XmlNode treeViewNode = CreateTreeViewNode(xmlFile);
                    if (treeViewNode != null)
                    {
                        project.AppendChild(treeViewNode);
                    }

                    XmlNode gatewaysNode = CreateGatewaysNode(xmlFile);
                    if (gatewaysNode != null)
                    {
                        project.AppendChild(gatewaysNode);
                    }
                }
                // Create Internal
                XmlElement internalElem = xmlFile.CreateElement("InternalProtocol");
                internalElem.SetAttribute("ProtocolType", this.GetInternalTabName());
                // Subclasses fill the protocol elements in place. Each element's ProtocolType
                // records the tab name of its protocol object.
                GetInternalXMLNode(ref internalElem, xmlFile);
                project.AppendChild(internalElem);
                // Create external
                XmlElement externalElem = xmlFile.CreateElement("ExternalProtocol");
                externalElem.SetAttribute("ProtocolType", this.GetExternalTabName());
                GetExternalXMLNode(ref externalElem, xmlFile);
                project.AppendChild(externalElem);
                // Create extra if needed
                if (ExtraEnabled())
                {
                    // The extra element's type comes from GetExtraTabName, which is empty by
                    // default.
                    XmlElement extraElem = xmlFile.CreateElement("ExtraProtocol");
                    extraElem.SetAttribute("ProtocolType", this.GetExtraTabName());
                    GetExtraXMLNode(ref extraElem, xmlFile);
                    project.AppendChild(extraElem);
                }

                // HVAC addresses are saved last inside Project, and only when enabled.
                if (AddressesStorer != null && AddressesStorer.IsEnabled)
                {
                    project.AppendChild(AddressesStorer.ToXML(xmlFile));
                }

                // The Project element is attached to the document only after all children are
                // built, so any failure above leaves the document without a Project element.
                xmlFile.AppendChild(project);
                return true;
            }
            catch (Exception ex)
            {
                // Every exception during the save is logged and reported as false. The caller's
                // document may still hold the declaration.
                SessionLog.WriteError("Error in SaveConiguration(): ", ex);
                return false;
            }
        }

        internal virtual XmlNode CreateGatewaysNode(XmlDocument xDoc)
        {
            return null;
        }

        internal virtual XmlNode CreateTreeViewNode(XmlDocument xDoc)
        {
            return null;
        }

        private XmlElement GetUSBConfigNode(XmlDocument xDoc)
        {
            // Creates a default configuration on first save, keeps it in the property for later
            // calls, and always returns a node.
            if (UsbConfig == null)
            {
                UsbConfig = new UsbConfig();
            }
            return UsbConfig.ToXml(xDoc);
        }

        /// <summary>
        /// Returns the message to be displayed when the user launches a FW update when he shouldn't be downloading any.
        /// </summary>
        /// <param name="serverVersion"></param>
        /// <param name="currentVersion"></param>
        /// <returns></returns>
        internal virtual string GetWarningMessageFwUpdate(Version serverVersion, Version currentVersion)
        {
            return null;
        }

        internal bool IsConversionColumn(int columnIndex)
        {
            return columnIndex > mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count;
        }

        internal virtual bool MultiGateway()
        {
            return false;
        }

        internal void LoadGeneralConfigOptions(Control control)
        {
            // The control must be a frmGateway when MultiGateway is false and a frmMultiGateway
            // when it is true. Any other control makes the as-cast yield null, so the LoadConfig
            // call throws.
            if (!MultiGateway())
            {
                (control as frmGateway).LoadConfig();
            }
            else
            {
                (control as frmMultiGateway).LoadConfig();
            }
        }

        internal virtual void InitializeInternalGatewaysArray(Control control)
        {
            // To be overriden
        }

        internal virtual void InitializeExternalGatewaysArray(Control control)
        {
            // To be overriden
        }

        internal virtual void UpdateInternalSelectedGateway(Control control, string selectedTag)
        {
            // To be overriden
        }

        internal virtual void UpdateExternalSelectedGateway(Control control, string selectedTag)
        {
            // To be overriden
        }

        internal virtual void InitializeGateways()
        {
            // To be overriden
        }

        internal virtual bool ManageLocalCertificates(out ProjectError error) 
        {
            try
            {
                // Each call builds a new CertManager, kept in certManager, before asking it to
                // download the project certificate. An exception is logged.
                this.certManager = new CertManager();
                error = ProjectError.OK;
                if (!(this.certManager.DownloadProjectCertificate()))
               {
                    error = ProjectError.OK;
                    return true;
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ManageLocalCertificates Error: ", ex);
                error = ProjectError.OK;
                return true;
            }
        }

        internal virtual bool UsesCloudConection()
        {
            return false;
        }

        internal virtual bool GetLedBehaviourWarning(out string message)
        {
            message = "";
            return false;
        }

        /// <summary>
        /// Check if the DALI is a router and it is first generation (Adndroid)
        /// BACnet Description cannot be more than 32 because of the limitation of >12 signals
        /// </summary>
        /// <returns></returns>
        internal virtual bool CheckBACDescriptionRestriction(DiscoveredDevice connectedDevice, out string message, bool checkLicence = false)
        {
            message = "";
            return true;
        }
        internal virtual bool CheckCreateColourSingalsGroupBroadcastDALI(out HashSet<int> groupsToUpdate, out HashSet<int> portsToUpdate)
        {
            // By default both sets are empty and the method returns false, meaning no DALI colour
            // signal groups need creating.
            groupsToUpdate = new HashSet<int>();
            portsToUpdate = new HashSet<int>();
            return false;
        }

        internal virtual bool CheckGroupBroadcastColourSignals(HashSet<int> groupsToUpdate, HashSet<int> portsToUpdate)
        {
            return false;
        }

        internal virtual bool CreateColourSingalsGroupBroadcastDALI(HashSet<int> groupsToUpdate, HashSet<int> portsToUpdate)
        {
            return false;
        }
        
        #endregion
    }
}
