using System.Windows.Forms;
using QuameTix.Projects.Internal_KNX.RT_AIR;
using QuameTix.Protocols.FJ;

namespace QuameTix.Projects
{
    /// <summary>
    /// KNX (HVAC) - Fujitsu VRF gateway on the KTS platform (FJ_AC_KNX). The KNX - Fujitsu
    /// signal table, default group addresses, conversions and XBL are those of the RT_AIR project
    /// of the same pair (JalvirixProjectKNXFJ_RT), which this class extends. What differs is what
    /// the KTS Fujitsu gateways (Modbus, WMP, BACnet) differ in: the KTS platform, no Serie 700
    /// logic tables, no consumption function, the KTS licence (16 indoor and 16 outdoor units for
    /// any licence number), the KTS order code and OEM code 0.
    /// </summary>
    public class JalvirixProjectKnxFj : JalvirixProjectKNXFJ_RT
    {
        public JalvirixProjectKnxFj(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // The RT_AIR project registers its own OEM code; the KTS Fujitsu gateways register 0.
            OemCodes.Clear();
            OemCodes.Add(0);
        }

        public override PlatformGw Platform => PlatformGw.KTS;

        public override bool HasS700ProjectAvailable => true;

        public override bool Serie700Allowed()
        {
            return false;
        }

        /// <summary>
        /// Any numeric licence sets the same limits, as on the other KTS Fujitsu gateways; a
        /// licence that is not a number leaves the current limits.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (int.TryParse(appLicense, out _))
            {
                mExternal.MaxIndoorUnits = 16;
                mExternal.MaxOutdoorUnits = 16;
                mInternal.MaxObjects = 10000;
                mExternal.MaxObjects = 10000;
                mInternal.UpdateProjectLicense();
            }
        }

        public override int GetMaxLicense()
        {
            return 16;
        }

        /// <summary>
        /// The KTS Fujitsu licence has a single size, so there is nothing to describe.
        /// </summary>
        internal static new string GetLicenseComment(string appLicense)
        {
            return "-";
        }

        /// <summary>
        /// The form of the RT_AIR project, without the consumption function.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalFj externalForm = (frmExternalFj)base.LoadExternalForm();
            externalForm.SetConsumptionEnabled(false);
            return externalForm;
        }

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "INKNXFGLxxxO000" };
        }
    }
}
