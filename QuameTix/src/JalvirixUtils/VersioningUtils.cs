/*
 * Reports version facts: the running assembly's version, and whether a version string or firmware
 * release-candidate value counts as official or valid. Release-candidate status comes from the
 * settable RcVersion, which starts at 1, so IsReleaseCandidate stays true until a caller sets it
 * to zero or below.
 */
using System;
using System.Linq;
using System.Reflection;

namespace QuameTix.JalvirixUtils
{
    public static class VersioningUtils
    {
        public static bool IsReleaseCandidate
        {
            get
            {
                return RcVersion>0;
            }
        }
        /// <summary>
        /// Gets if version is official version or not. Returns always true if <see cref="VersioningUtils.IsReleaseCandidate"/>>
        /// </summary>
        /// <param name="version"></param>
        /// <param name="skipRC"></param>
        /// <returns></returns>
        public static bool IsOfficialVersion(string version,bool skipRC=true)
        {
            if(!skipRC)
            {
                if (IsReleaseCandidate)
                    return true;
            }

            // An empty version makes Last throw; otherwise only a trailing '0' passes, so "1.4.10"
            // is official and "1.4.11" is not.
            char lastCharv = version.Last();
            return char.IsNumber(lastCharv) && lastCharv=='0';
        }

        public static bool IsValidFwRcVersion(string rcVersion)
        {
            // Null or empty text and the text "255" both count as invalid.
            if(!string.IsNullOrEmpty(rcVersion)&&
                rcVersion!="255")
            {
                return true;
            }

            return false;
        }


        public static string GetSWVersionString()
        {
            try
            {
                // A null version from GetSWVersion makes ToString throw, and the catch turns that
                // into an empty string.
                return GetSWVersion().ToString();
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to GetSWVersion", ex);
                return "";
            }
        }
        public static Version GetSWVersion()
        {
            Version version = null; ;
            try
            {
                version = Assembly.GetExecutingAssembly().GetName().Version;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to GetSWVersion", ex);
            }

            return version;
        }

        public static int RcVersion
        {
            get; set;
        } = 1;
    }
}
