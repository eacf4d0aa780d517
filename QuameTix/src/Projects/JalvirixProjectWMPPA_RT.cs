using System;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Protocols.PA;
using SelroTor;

namespace QuameTix.Projects
{
    /// <summary>
    /// WMP - Panasonic gateway on the RT_AIR platform (PA_AC_MBS, the application id the WMP
    /// projects share with the Modbus one). The WMP - Panasonic signal table, conversions and XBL
    /// are those of the KTS project of the same pair (JalvirixProjectWMPPA), which this class
    /// extends. What differs is what the RT_AIR Panasonic gateways (BACnet, Modbus, KNX) and the
    /// RT_AIR WMP gateways differ in from their KTS siblings: the platform, Serie 700 logic
    /// tables, the home-automation slugs, the RT_AIR Panasonic licences (1 Small, 2 Medium,
    /// 3 Large, 4 XXS), the second Panasonic line being refused only while connected, the RT_AIR
    /// value lines and texts of the Panasonic side, and the RT_AIR order codes.
    /// </summary>
    public class JalvirixProjectWMPPA_RT : JalvirixProjectWMPPA
    {
        /// <summary>
        /// Kept from InitializeExternalComms; the line check of CheckProject depends on whether
        /// the gateway is connected.
        /// </summary>
        private V6CommObject _mCommRt;

        public JalvirixProjectWMPPA_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
        }

        public override PlatformGw Platform => PlatformGw.RT_AIR;

        public override bool HasS700ProjectAvailable => false;

        public override bool Serie700Allowed()
        {
            return true;
        }

        public override string DiagramSlug => "connection-diagram-ha";

        public override string LinkSlug => "link-app-ha";

        public override bool UseSameAppId => true;

        /// <summary>
        /// -1 and Large give two lines of 64 units, Small one line of 16, Medium one line of 64;
        /// XXS and any other number one line of 4. A licence that is not a number (floating
        /// licence) gives two lines of 64. Each unit slot allows up to 50 objects.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case -1:
                    case 3:
                        mExternal.MaxLines = 2;
                        mExternal.MaxUnits = 64;
                        break;
                    case 1:
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 16;
                        break;
                    case 2:
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 64;
                        break;
                    default:
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 4;
                        break;
                }
            }
            else
            {
                mExternal.MaxLines = 2;
                mExternal.MaxUnits = 64;
            }
            mInternal.MaxObjects = 50 * (mExternal.MaxUnits * mExternal.MaxLines);
            mExternal.MaxObjects = 50 * (mExternal.MaxUnits * mExternal.MaxLines);
        }

        public override int GetMaxLicense()
        {
            // The highest licence code handled in UpdateProjectLicense.
            return 3;
        }

        internal static new string GetLicenseComment(string appLicense)
        {
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case 1:
                        return "16 Indoor Units";
                    case 2:
                        return "64 Indoor Units";
                    case 3:
                        return "128 Indoor Units";
                    default:
                        return "4 Indoor Units";
                }
            }
            return "-";
        }

        /// <summary>
        /// Licence size name; unknown or non-numeric codes are returned as given.
        /// </summary>
        internal static string GetLicenseString(string appLicense)
        {
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case 1:
                        return "Small";
                    case 2:
                        return "Medium";
                    case 3:
                        return "Large";
                    case 4:
                        return "XXS";
                }
            }
            return appLicense;
        }

        /// <summary>
        /// Same checks as the KTS project; the Panasonic side is checked with the RT_AIR rules, so
        /// a second line beyond a one-line licence is refused only when connected to the gateway.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            if (!mInternal.CheckWMPParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.WMP.Internal.Resources.error_params;
                return false;
            }
            if (!mExternal.CheckPAParams(out errorMessage, true, _mCommRt != null && _mCommRt.Connected))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }
            errorMessage = mInternal.CheckProjectObjects(mInternal.WmpObjects.Where(x => x.IsEnabled).ToList(), ref firstError);
            if (firstError != -1)
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
            error = ErrorCheckProject.NO_ERROR;
            return true;
        }

        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            base.InitializeExternalComms(commObject, frmExternal, device);
            _mCommRt = commObject;
        }

        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            try
            {
                // Column 1 addresses the WMP side; any other column the Panasonic side.
                if (columnIndex == 1)
                {
                    return mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                return mExternal.CreateExternalUpdateValueLine(value, cfgId, PlatformGw.RT_AIR);
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message);
                return "";
            }
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            PAObject paObject = mExternal.PaObjects[objIndex];
            return JalvirixPA.GetSignalAllowedValues(paObject.SignalIndex, paObject.OuID, paObject.UnitID, mExternal.TemperatureMode, PlatformGw.RT_AIR);
        }

        /// <summary>
        /// The minimum application version of the KTS gateways does not apply to the RT_AIR ones.
        /// </summary>
        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            return true;
        }

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000", "IN770PANXXSO000", "IN770PAN00SO000", "IN770PAN00MO000", "IN771AIR00LO000", "IN771PAN00LO000" };
        }
    }
}
