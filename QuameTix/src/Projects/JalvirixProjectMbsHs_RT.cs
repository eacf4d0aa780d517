namespace QuameTix.Projects
{
    /// <summary>
    /// Modbus slave - Hisense/Hitachi gateway on the RT_AIR platform. The register map, the
    /// conversions and the XBL are those of the KTS project of the same pair
    /// (JalvirixProjectMbsHs); this platform adds one Modbus slave per unit (multiple slave
    /// mode) and the consumption function of the HS units (energy meters on binary inputs or
    /// Modbus, consumption registers per unit), and has its own licences (1 Small, 2 Medium,
    /// 4 XXS) and order codes, as the other RT_AIR Hisense/Hitachi gateways.
    /// </summary>
    public class JalvirixProjectMbsHs_RT : JalvirixProjectMbsHs
    {
        public JalvirixProjectMbsHs_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
        }

        public override PlatformGw Platform => PlatformGw.RT_AIR;

        public override bool HasS700ProjectAvailable => false;

        public override bool Serie700Allowed()
        {
            return true;
        }

        protected override bool ConsumptionAvailable => true;

        protected override bool MultipleSlavesAvailable => true;

        /// <summary>
        /// -1 and the 64-unit licence give 64 units, the 16-unit licence 16; the 4-unit licence and
        /// any other number 4. A licence that is not a number (floating licence) gives 64.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case -1:
                    case (int)LicenseIds.LICENSE_ID_64_IU:
                        mExternal.MaxUnits = 64;
                        break;
                    case (int)LicenseIds.LICENSE_ID_16_IU:
                        mExternal.MaxUnits = 16;
                        break;
                    default:
                        mExternal.MaxUnits = 4;
                        break;
                }
            }
            else
            {
                mExternal.MaxUnits = 64;
            }
            ApplyObjectLimit();
        }

        public override int GetMaxLicense()
        {
            return (int)LicenseIds.LICENSE_ID_64_IU;
        }

        /// <summary>
        /// Must agree with UpdateProjectLicense. Unknown numbers show "4 Indoor Units" and a
        /// licence that is not a number shows "-".
        /// </summary>
        internal static new string GetLicenseComment(string appLicense)
        {
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case (int)LicenseIds.LICENSE_ID_16_IU:
                        return "16 Indoor Units";
                    case (int)LicenseIds.LICENSE_ID_64_IU:
                        return "64 Indoor Units";
                    default:
                        return "4 Indoor Units";
                }
            }
            return "-";
        }

        /// <summary>
        /// Licence size name. Any other value, also a text that is not a number, is returned as
        /// given.
        /// </summary>
        internal static string GetLicenseString(string appLicense)
        {
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case (int)LicenseIds.LICENSE_ID_16_IU:
                        return "Small";
                    case (int)LicenseIds.LICENSE_ID_64_IU:
                        return "Medium";
                    case (int)LicenseIds.LICENSE_ID_4_IU:
                        return "XXS";
                }
            }
            return appLicense;
        }

        internal override bool GetEnabledResetConsumptions()
        {
            return mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.EnableRestartConsumption;
        }

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // The first three codes are shared by both variants; the last three depend on the
            // Hitachi flag.
            return _isHitachi
                ? new string[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000", "IN770HITXXSO000", "IN770HIT00SO000", "IN770HIT00MO000" }
                : new string[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000", "IN770HISXXSO000", "IN770HIS00SO000", "IN770HIS00MO000" };
        }
    }
}
