/*
 * Converts the two protocol names to enum values and uses them to pick which gateway models are
 * offered. It then chooses a default platform from those models, builds a default project for that
 * platform through ProjectParser, and copies the project's capability flags and lists into fields
 * that the read-only properties expose. The constructor must run these steps in that order,
 * because each step reads the result of the one before. UpdateProjectByPlatform later repeats only
 * the project build and the field copy for a platform the caller names, so the properties always
 * describe the project that was built last, while the model list stays as the constructor set it.
 */
using System;
using System.Linq;
using System.Reflection;
using QuameTix.Projects;

namespace QuameTix
{
    /// <summary>
    /// Derives the gateway models, default platform and display fields offered for one internal and
    /// external protocol pair.
    /// </summary>
    public class JalvirixTemplate
    {
        private const string MODEL_24V = "24V";
        private const string MODEL_24V_V1 = "24V-v1";
        private const string MODEL_24V_V2 = "24V-v2";
        private const string MODEL_240V = "240V AC";
        /// <summary>
        /// MODEL_V6 is the name that selects KTS. UpdateProjectByPlatform compares against it,
        /// GetDefaultPlatform looks for it, and GetBothModels places it at index 1, which is the
        /// index GetSelectedModel relies on.
        /// </summary>
        private const string MODEL_V6 = "Legacy";
        private const string MODEL_S700 = "700 Series Family";
        /// <summary>
        /// These five flags are overwritten from the current project on every SetAllFields call and
        /// are read only through the matching properties.
        /// </summary>
        private bool _hasGatewayImage;
        private bool _hasModelSelector;
        private bool _hasGatewayInformation;
        private bool _hasSupportedLicenses;
        private bool _hasSupportedOrderCodes;
        /// <summary>
        /// The enum forms are needed only by GetDevicesModels; the raw strings are kept because
        /// every project rebuild passes the names, not the enums, to InitializeDefaultproject.
        /// </summary>
        private Internal_Protocol _internalProtocol;
        private External_Protocol _externalProtocol;
        private string _internalProtocolStr;
        private string _externalProtocolStr;
        /// <summary>
        /// Filled once in the constructor; a later platform change does not recompute it.
        /// </summary>
        private string[] _deviceModels;
        /// <summary>
        /// These three lists keep their previous contents whenever the current project does not
        /// support them.
        /// </summary>
        private string[] _informationGw;
        private string[] _availableLicense;
        private string[] _orderCodes;
        /// <summary>
        /// Replaced by each rebuild, and every derived field and GetApplicationId read from the
        /// latest one.
        /// </summary>
        private IntesisProject _project;
        private PlatformGw _platform;
        /// <summary>
        /// Passed on to the license and order code queries and used to choose the two-channel
        /// picture.
        /// </summary>
        private bool _isDualTemplate;

        public bool HasGatewayImage
        {
            get
            {
                return _hasGatewayImage;
            }
        }

        public bool HasModelSelector
        {
            get
            {
                return _hasModelSelector;
            }
        }
        public bool HasGatewayInformation
        {
            get
            {
                return _hasGatewayInformation;
            }
        }

        public bool HasSupportedLicenses
        {
            get
            {
                return _hasSupportedLicenses;
            }
        }
        public bool HasSupportedOrderCodes
        {
            get
            {
                return _hasSupportedOrderCodes;
            }
        }
        /// <summary>
        /// Returns the field array itself, not a copy, so changing an element also changes what
        /// GetSelectedModel and later calls see.
        /// </summary>
        public string[] GetDeviceModels
        {
            get
            {
                return _deviceModels;
            }
        }
        public string[] GetInformationGateway
        {
            get
            {
                return _informationGw;
            }
        }
        public string[] GetAvailableLicense
        {
            get
            {
                return _availableLicense;
            }
        }
        public string[] GetOrderCodes
        {
            get
            {
                return _orderCodes;
            }
        }
        /// <summary>
        /// Starts as the default from GetDefaultPlatform and afterwards holds whatever
        /// UpdateProjectByPlatform last chose.
        /// </summary>
        public PlatformGw Platform
        {
            get
            {
                return _platform;
            }
        }

        public JalvirixTemplate(string internalProtocol, string externalProtocol, bool isDualTemplate = false)
        {
            _isDualTemplate = isDualTemplate;
            _internalProtocolStr = internalProtocol;
            _externalProtocolStr = externalProtocol;
            _internalProtocol = IntesisProtocols.GetIntProtocolByName(internalProtocol);
            _externalProtocol = IntesisProtocols.GetExtProtocolByName(externalProtocol);
            // Models must be set before the platform, because the default platform is chosen from
            // them.
            _deviceModels = GetDevicesModels();
            _platform = GetDefaultPlatform();
            // The error output is not read here or in UpdateProjectByPlatform.
            ProjectError error;
            ProjectParser proj = new ProjectParser();
            _project = proj.InitializeDefaultproject(internalProtocol, externalProtocol, out error, _platform, false);
            SetAllFields();
        }

        /// <summary>
        /// Only the legacy model selects the KTS platform; any other name, including an unknown
        /// one, selects RT.
        /// </summary>
        public void UpdateProjectByPlatform(string platform)
        {
            // The comparison is exact and case sensitive, so for example "legacy" in lower case
            // selects RT.
            if (platform == MODEL_V6)
            {
                _platform = PlatformGw.KTS;
            }
            else {
                _platform = PlatformGw.RT;
            }
            ProjectError error;
            ProjectParser proj = new ProjectParser();
            // Rebuilds the default project for the new platform and refreshes every derived field
            // from it.
            _project = proj.InitializeDefaultproject(_internalProtocolStr, _externalProtocolStr, out error, _platform, false);
            SetAllFields();
        }

        /// <summary>
        /// Index into the model list: 0 when only one model exists, otherwise 1 for KTS, which is
        /// the legacy entry in the two-model list.
        /// </summary>
        public int GetSelectedModel()
        {
            // Worked cases: a two-model list on KTS gives 1, the "Legacy" entry; a two-model list
            // on RT gives 0, the S700 entry; a one-model list gives 0 whatever the platform.
            if (_deviceModels.Length == 1)
                return 0;
            else if (_platform == PlatformGw.KTS)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Read from the current project, so the result can change after UpdateProjectByPlatform.
        /// </summary>
        public AppId GetApplicationId()
        {
            return _project.ApplicationID;
        }

        /// <summary>
        /// Name is "template" plus the project slug, the image slug when the project needs one, and
        /// "_" with the platform when one is given.
        /// </summary>
        public string GetTemplateFileName(string platform = "")
        {
            string fileNameImage;
            // The out value is appended only when the call returns true.
            if(_project.NeedInfoAboutImageSlug(out fileNameImage))
            {
                // For example, project slug "X", image slug "Y" and platform "RT" give
                // "templateXY_RT"; an empty platform gives "templateXY".
                if (platform != "")
                    return "template" + _project.ExtraInfoSlug + fileNameImage + "_" + platform;
                else
                    return "template" + _project.ExtraInfoSlug + fileNameImage;
            }
            else
            {
                if(platform != "")
                    return "template" + _project.ExtraInfoSlug + "_" + platform;
                else
                    return "template" + _project.ExtraInfoSlug;
            }
        }

        /// <summary>
        /// Full path of the bundled picture: dual templates always use the two-channel image;
        /// otherwise KTS and RT get different single-channel images.
        /// </summary>
        public string GetTemplateFileName()
        {
            // The base is the folder of the entry assembly, followed by a fixed subfolder and the
            // "template_" prefix.
            var fileName = System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\Telmetor\\template_";
            // For example, a single template on RT ends in template_SCY-1DALI-24V.jpg, and a dual
            // template ends in template_SCY-2DALI.jpg whatever the platform.
            if (!_isDualTemplate)
            {                
                if (_platform == PlatformGw.KTS) fileName += "SCY-1DALI";
                else fileName += "SCY-1DALI-24V";
            }
            else if(_isDualTemplate)
            {
                fileName += "SCY-2DALI";
            }
            fileName += ".jpg";
            return fileName;
        }

        /// <summary>
        /// KTS only when the legacy model is the sole choice; two-model and S700-only lists both
        /// default to RT.
        /// </summary>
        private PlatformGw GetDefaultPlatform()
        {
            // SequenceEqual compares element by element, so only a list holding exactly one entry
            // equal to MODEL_V6 gives KTS.
            if (_deviceModels.SequenceEqual(GetV6Model()))
                return PlatformGw.KTS;
            else
                return PlatformGw.RT;        
        }

        private string[] GetV6Model()
        {
            return new[] { MODEL_V6 };
        }

        private string[] GetS700Model()
        {
            return new[] { MODEL_S700 };
        }

        /// <summary>
        /// The order matters: GetSelectedModel treats index 1 as the legacy model.
        /// </summary>
        private string[] GetBothModels()
        {
            return new[] { MODEL_S700, MODEL_V6 };
        }

        /// <summary>
        /// Pairs that match no case fall through to offering both models.
        /// </summary>
        private string[] GetDevicesModels()
        {

            // Worked case: BACNET with MBUS returns only the legacy model, so GetDefaultPlatform
            // picks KTS; BACNET with FUJITSU returns only S700 and leads to RT.
            switch (_internalProtocol)
            {
                case Internal_Protocol.BACNET:
                    switch (_externalProtocol)
                    {
                        case External_Protocol.KNX:
                        case External_Protocol.MBM:
                        case External_Protocol.SM:
                        case External_Protocol.DALI:
                        case External_Protocol.HISENSE:
                        case External_Protocol.HITACHI:
                        case External_Protocol.PA:
                        case External_Protocol.MD:
                            return GetBothModels();
                        case External_Protocol.MBUS:
                        case External_Protocol.PROFINET:
                        case External_Protocol.LON:
                        case External_Protocol.ACA:
                        case External_Protocol.EIP:
                        case External_Protocol.IR:
                        case External_Protocol.DUMMY:
                            return GetV6Model();
                        case External_Protocol.FUJITSU:
                        case External_Protocol.ME:
                        case External_Protocol.MH:
                        case External_Protocol.CARRIER:
                            return GetS700Model();
                    }
                    // An external protocol not listed under an internal one reaches this break and
                    // ends in the two-model list at the end of the method.
                    break;
                case Internal_Protocol.KNX:
                case Internal_Protocol.KNX_HVAC:
                    switch (_externalProtocol)
                    {
                        case External_Protocol.MBM:
                        case External_Protocol.FUJITSU:
                        case External_Protocol.ME:
                        case External_Protocol.SM:
                        case External_Protocol.BACNET:
                        case External_Protocol.HISENSE:
                        case External_Protocol.HITACHI:
                        case External_Protocol.PA:
                            return GetBothModels();
                        case External_Protocol.MBUS:
                        case External_Protocol.DALI:
                        case External_Protocol.LG:
                            return GetV6Model();
                        case External_Protocol.MD:
                        case External_Protocol.MH:
                            return GetS700Model();
                    }
                    break;
                case Internal_Protocol.MBS:
                    switch (_externalProtocol)
                    {
                        case External_Protocol.KNX:
                        case External_Protocol.FUJITSU:
                        case External_Protocol.ME:
                        case External_Protocol.SM:
                        case External_Protocol.DALI:
                        case External_Protocol.BACNET:
                        case External_Protocol.HISENSE:
                        case External_Protocol.HITACHI:
                        case External_Protocol.PA:
                            return GetBothModels();
                        case External_Protocol.MBUS:
                        case External_Protocol.MBSROUTER:
                        case External_Protocol.LG:
                        case External_Protocol.OCPP:
                        case External_Protocol.IR:
                        case External_Protocol.PAAHU:
                            return GetV6Model();
                        case External_Protocol.MD:
                        case External_Protocol.MH:
                            return GetS700Model();
                    }
                    break;
                // Every external protocol paired with ASCII gets both models.
                case Internal_Protocol.ASCII:
                    switch (_externalProtocol)
                    {
                        default:
                            return GetBothModels();
                    }
                // Any external protocol other than DUMMY breaks out and so gets both models.
                case Internal_Protocol.BACNETROUTER:
                    if (_externalProtocol == External_Protocol.DUMMY)
                    {
                        return GetV6Model();
                    }
                    break;
                case Internal_Protocol.STCLOUD:
                    switch (_externalProtocol)
                    {
                        case External_Protocol.MBM:
                        case External_Protocol.BACNET:
                            return GetV6Model();
                    }
                    break;
                case Internal_Protocol.WMP:
                    switch(_externalProtocol)
                    {
                        case External_Protocol.MBUS:
                        case External_Protocol.DALI:
                        case External_Protocol.BACNET:
                        case External_Protocol.PROFINET:
                        case External_Protocol.LON:
                        // These pairs break out and therefore also end up with both models.
                        case External_Protocol.MBSROUTER:
                            break;
                        case External_Protocol.FUJITSU:
                        case External_Protocol.ME:
                        case External_Protocol.SM:
                        case External_Protocol.HISENSE:
                        case External_Protocol.HITACHI:
                        case External_Protocol.PA:
                            return GetBothModels();
                        case External_Protocol.MD:
                        case External_Protocol.MH:
                            return GetS700Model();
                    }
                    break;
                case Internal_Protocol.MBS_ARRAY:
                    if (_externalProtocol == External_Protocol.IR)
                    {
                        return GetV6Model();
                    }
                    break;
                case Internal_Protocol.BAC_ARRAY:
                    if (_externalProtocol == External_Protocol.IR)
                    {
                        return GetV6Model();
                    }
                    break;
                default:
                    break;
            }
            
            // Reached by every pair the switch did not return for, including unknown internal
            // protocols.
            return GetBothModels();
        }

        /// <summary>
        /// Lists are only refreshed when the project supports them; otherwise they keep their
        /// previous value, which is null before the first set.
        /// </summary>
        private void SetAllFields()
        {
            // The flags are always replaced, even when the lists below keep older values.
            _hasGatewayImage = _project.HasGatewayImage;
            _hasModelSelector = _project.HasModelSelector;
            _hasGatewayInformation = _project.HasGatewayInformation;
            _hasSupportedLicenses = _project.HasSupportedLicenses;
            _hasSupportedOrderCodes = _project.HasSupportedOrderCodes;

            if (_hasGatewayInformation)
            {
                _informationGw = _project.GetInformationGateway;
            }

            if (_hasSupportedLicenses)
            {
                _availableLicense = _project.GetAvailableLicense(_isDualTemplate);
            }

            if (_hasSupportedOrderCodes)
            {
                _orderCodes = _project.GetOrderCodes(_isDualTemplate);
            }
        }
    }
}
