/*
 * Maps gateway application names and numeric application ids to AppId values and back, and answers
 * per-id questions about device compatibility, license text, template names and which features are
 * offered. Each lookup first turns its input into an AppId, either through GetCompIdFromAppName or
 * by int.TryParse of a numeric string, and then switches on it; ids that are not listed usually
 * fall to a fixed default. The compatibility checks accept an exact id match, a listed variant id
 * or, on request, a generic blank-firmware id, and only then apply the license filter. License
 * comments and license strings are delegated to per-project static classes. The class holds no
 * state, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using QuameTix.Common_classes.Models;
using QuameTix.JalvirixUtils;

namespace QuameTix
{
    /// <summary>
    /// All members are constants or static methods, so callers use the class without creating an
    /// instance.
    /// </summary>
    public class JalvirixLicense
    {
        /// <summary>
        /// Application-name strings. GetCompIdFromAppName matches them exactly and
        /// case-sensitively, and GetAppnameFromCompId returns them. The text of a constant does not
        /// always follow its identifier: S_IBOX_STC_485TCP holds "IN-STC-485/TCP" and maps to
        /// AppId.IBOX_I4B_485_TCP.
        /// </summary>
        public const string S_IBOX_BAC_KNX = "IBOX-BAC-KNX";
        public const string S_IBOX_BAC_MBM = "IBOX-BAC-MBM";
        public const string S_UTY_VBGX = "UTY-VBGX";
        public const string S_IBOX_KNX_MBM = "IBOX-KNX-MBM";
        public const string S_IBOX_BAC_MBUS = "IBOX-BAC-MBUS";
        public const string S_ME_AC_KNX = "ME-AC-KNX";
        public const string S_IBOX_MBS_KNX = "IBOX-MBS-KNX";
        public const string S_ME_AC_MBS = "ME-AC-MBS";
        public const string S_IBOX_MBS_MBUS = "IBOX-MBS-MBUS";
        public const string S_IBOX_MQTT_MBM = "IBOX-MQTT-MBM";
        public const string S_IBOX_MBS_DALI = "IBOX-MBS-DALI";
        public const string S_SM_ACN_BAC = "SM-ACN-BAC";
        public const string S_SM_ACN_MBS = "SM-ACN-MBS";
        public const string S_SM_ACN_KNX = "SM-ACN-KNX";
        public const string S_HS_AC_BAC = "HS-AC-BAC";
        public const string S_IBOX_KNX_BAC = "IBOX-KNX-BAC";
        public const string S_HS_AC_KNX = "HS-AC-KNX";
        public const string S_IBOX_KNX_MBUS = "IBOX-KNX-MBUS";
        public const string S_IBOX_MBS_BAC = "IBOX-MBS-BAC";
        public const string S_IBOX_BAC_DALI = "IBOX-BAC-DALI";
        public const string S_IBOX_MBTCP_DALI_i = "IBOX-MBTCP-DALI-i";
        public const string S_IBOX_ASCII_BAC = "IBOX-ASCII-BAC";
        public const string S_IBOX_BAC_PRT = "IBOX-BAC-PRT";
        public const string S_IBOX_KNX_DALI = "IBOX-KNX-DALI";
        public const string S_IBOX_MBTCP_MBUS = "IBOX-MBTCP-MBUS";
        public const string S_IBOX_BAC_RTR = "IBOX-BAC-RTR";
        public const string S_HS_AC_MBS = "HS-AC-MBS";
        public const string S_FJ_AC_KNX = "FJ-AC-KNX";
        public const string S_FJ_AC_MBS = "FJ-AC-MBS";
        public const string S_IBOX_BAC_LON = "IBOX-BAC-LON";
        public const string S_HI_AC_BAC = "HI-AC-BAC";
        public const string S_HI_AC_KNX = "HI-AC-KNX";
        public const string S_HI_AC_MBS = "HI-AC-MBS";
        public const string S_IBOX_BACIP_MBM = "IBOX-BACIP-MBM";
        public const string S_PA_AC_BAC = "PA-AC-BAC";
        public const string S_IBOX_ASCII_KNX = "IBOX-ASCII-KNX";
        public const string S_BACNETIP_DALI = "IBOX-BACIP-DALI"; // This must be "IBOX-BACIP-DALI" due to firmware.
        public const string S_IBOX_MBTCP_DALI = "IBOX-MBTCP-DALI";
        public const string S_IBOX_BACIP_MBUS = "IBOX-BACIP-MBUS";
        public const string S_IBOX_MBS_ROUTER = "IBOX-MBS-ROUTER";
        public const string S_PA_AC_MBS = "PA-AC-MBS";
        public const string S_PA_AC_KNX = "PA-AC-KNX";
        public const string S_MD_AC_BAC = "MD-AC-BAC";
        public const string S_IBOX_BAC_KNX_DELTA = "IBOX-BAC-KNX-d";
        public const string S_IBOX_STC_485TCP = "IN-STC-485/TCP";
        public const string S_SCY_1DALI = "SCY-1DALI";
        public const string S_SCY_2DALI = "SCY-2DALI";
        public const string S_LG_AC_KNX = "LG-AC-KNX";
        public const string S_LG_AC_MBS = "LG-AC-MBS";
        public const string S_IBOX_MBTCP_OCPP = "IBOX-MBTCP-OCPP";
        public const string S_IBOX_MBS_OCPP = "IBOX-MBS-OCPP";
        public const string S_IBOX_BAC_EIP = "IBOX-BAC-EIP";
        public const string S_IBOX_BAC_MBM_2S = "IBOX-BAC-MBM-2S";
        /// <summary>
        /// Unlike most names here, this value is not hyphenated. GetCompIdFromAppName maps it to
        /// AppId.IS_IR_MNB, and UpdateFwApiAvailable returns false for it.
        /// </summary>
        public const string S_IS_IR_MNB = "IN485UNI001I000";
        public const string S_PA_AHU_MBS = "PA-AHU-MBS";

        /// <summary>
        /// Both this name and S_IS_IR_MNB_4TH_GEN_NEW map to AppId.IS_IR_MNB_4TH_GEN.
        /// GetAppnameFromCompId returns only this one, so the NEW name comes back as this value
        /// after a round trip through the id.
        /// </summary>
        public const string S_IS_IR_MNB_4TH_GEN= "IS_IR_485_1_E";
        public const string S_MH_AC_MBS = "MH-AC-MBS";
        public const string S_MH_AC_KNX = "MH-AC-KNX";
        public const string S_MH_AC_BAC = "MH-AC-BAC";
        public const string S_IS_IR_MNB_4TH_GEN_NEW = "IN485UNI001I100";

        /// <summary>
        /// Decides whether a device that reports application name appName can serve a project whose
        /// id is id. The name is resolved with GetCompIdFromAppName; an unknown name becomes
        /// NOT_DEF, which matches nothing unless id is NOT_DEF itself. The result is true only if
        /// the ids match and the license check below passes.
        /// </summary>
        internal static bool CheckDeviceAppname(AppId id, string appName, int devLicense = -1, int projLicense = -1)
        {
            bool jalvirixDevice = false;
            // devLicense is the license of target device
            // projLicense is the license selected in JalviRixoft(-1 when no license is active in project and debug mode enabled)

            AppId idDevice = GetCompIdFromAppName(appName);
            // An identical id is accepted for every project, including ids that the switch below
            // does not list.
            if (id == idDevice)
            {
                jalvirixDevice = true;
            }
            else
            {
                // Each listed case accepts only the named variant ids of the device. Any project
                // id without a case returns false at once, before the license check is reached.
                // Unlike the numeric overloads, this one has an IS_IR_MNB case and no
                // blank-firmware option.
                switch (id)
                {
                    case AppId.IBOX_BAC_MBM:
                        jalvirixDevice = idDevice == AppId.IBOX_BACIP_MBM || idDevice == AppId.IBOX_BAC_MBM_2S;
                        break;
                    case AppId.IBOX_MBS_MBUS:
                        jalvirixDevice = idDevice == AppId.IBOX_MBTCP_MBUS;
                        break;
                    case AppId.IBOX_MBS_DALI:
                        jalvirixDevice = idDevice == AppId.IBOX_MBTCP_DALI;
                        break;
                    case AppId.IBOX_BAC_DALI:
                        jalvirixDevice = idDevice == AppId.IBOX_BACIP_DALI;
                        break;
                    case AppId.IBOX_BAC_MBUS:
                        jalvirixDevice = idDevice == AppId.IBOX_BACIP_MBUS;
                        break;
                    case AppId.IBOX_BAC_KNX:
                        jalvirixDevice = idDevice == AppId.IBOX_BAC_KNX_D;
                        break;
                    case AppId.SCY_2DALI:
                        jalvirixDevice = idDevice == AppId.IBOX_BAC_DALI;
                        break;
                    case AppId.SCY_1DALI:
                        jalvirixDevice = idDevice == AppId.IBOX_BACIP_DALI;
                        break;
                    case AppId.IS_IR_MNB:
                        jalvirixDevice = idDevice == AppId.IS_IR_MNB_4TH_GEN;
                        break;
                    default:
                        return false;
                }
            }

            // A projLicense of -1 disables the license comparison. Otherwise the values must be
            // equal: devLicense 2 with projLicense 2 keeps the earlier result, while 2 against 3
            // returns false even for an exact id match.
            if (projLicense != -1 && devLicense != projLicense) { return false; }

            return jalvirixDevice;
        }

        /// <summary>
        /// Numeric form of CheckDeviceAppname: appId is the id as a decimal string, and devLicense
        /// is compared with a single project license. A string that does not parse, such as an
        /// empty one, returns false before any id or license comparison. checkFwBlanco additionally
        /// lets a device with generic blank firmware count as compatible with the project families
        /// listed below.
        /// </summary>
        internal static bool CheckDeviceAppId(AppId id, string appId, int devLicense = -1, int projLicense = -1, bool checkFwBlanco = false)
        {
            bool jalvirixDevice = false;
            // devLicense is the license of target device
            // projLicense is the license selected in JalviRixoft(-1 when no license is active in project and debug mode enabled)

            int tmp; if (!int.TryParse(appId, out tmp)) { return false; }
            // Any parsed integer is cast, even one that no AppId member names. Such a value can
            // only take the exact-match branch, and only if id holds the same number.
            AppId idDevice = (AppId) tmp;
            if (id == idDevice)
            {
                jalvirixDevice = true;
            }
            else
            {
                switch (id)
                {
                    // For these four project families a blank-firmware device (IN_XXX_XXX) is
                    // accepted next to the named variants, but only when checkFwBlanco is true.
                    // IBOX_MBS_MBUS, IBOX_BAC_MBUS and the SCY cases never accept it.
                    case AppId.IBOX_BAC_MBM:
                        jalvirixDevice = idDevice == AppId.IBOX_BACIP_MBM || idDevice == AppId.IBOX_BAC_MBM_2S || (checkFwBlanco && idDevice == AppId.IN_XXX_XXX);
                        break;
                    case AppId.IBOX_MBS_MBUS:
                        jalvirixDevice = idDevice == AppId.IBOX_MBTCP_MBUS;
                        break;
                    case AppId.IBOX_MBS_DALI:
                        jalvirixDevice = idDevice == AppId.IBOX_MBTCP_DALI || (checkFwBlanco && idDevice == AppId.IN_XXX_XXX);
                        break;
                    case AppId.IBOX_BAC_DALI:
                        jalvirixDevice = idDevice == AppId.IBOX_BACIP_DALI || (checkFwBlanco && idDevice == AppId.IN_XXX_XXX);
                        break;
                    case AppId.IBOX_BAC_MBUS:
                        jalvirixDevice = idDevice == AppId.IBOX_BACIP_MBUS;
                        break;
                    case AppId.IBOX_BAC_KNX:
                        jalvirixDevice = idDevice == AppId.IBOX_BAC_KNX_D || (checkFwBlanco && idDevice == AppId.IN_XXX_XXX);
                        break;
                    case AppId.SCY_2DALI:
                        jalvirixDevice = idDevice == AppId.IBOX_BAC_DALI;
                        break;
                    case AppId.SCY_1DALI:
                        jalvirixDevice = idDevice == AppId.IBOX_BACIP_DALI;
                        break;
                    // These projects have no variant id, so a different device id is accepted only
                    // when it is IN_XXX_XXX and checkFwBlanco is set; otherwise the result is
                    // false.
                    case AppId.IBOX_KNX_MBM:
                    case AppId.IBOX_MBS_KNX:
                    case AppId.IBOX_KNX_BAC:
                    case AppId.IBOX_MBS_BAC:
                    case AppId.IBOX_ASCII_BAC:
                    case AppId.IBOX_ASCII_KNX:
                        jalvirixDevice = checkFwBlanco && idDevice == AppId.IN_XXX_XXX;
                        break;
                    // These project ids accept the other generic id, XX_AC_XXX, under the same
                    // checkFwBlanco condition. IN_XXX_XXX is not accepted for them. IsFwBlanco
                    // recognises both generic ids.
                    case AppId.ME_AC_KNX:
                    case AppId.ME_AC_MBS:
                    case AppId.SM_ACN_BAC:
                    case AppId.SM_ACN_MBS:
                    case AppId.SM_ACN_KNX:
                    case AppId.HS_AC_BAC:
                    case AppId.HS_AC_KNX:
                    case AppId.HS_AC_MBS:
                    case AppId.FJ_AC_KNX:
                    case AppId.FJ_AC_MBS:
                    case AppId.HI_AC_BAC:
                    case AppId.HI_AC_KNX:
                    case AppId.HI_AC_MBS:
                    case AppId.PA_AC_BAC:
                    case AppId.PA_AC_KNX:
                    case AppId.PA_AC_MBS:
                    case AppId.MD_AC_BAC:
                    case AppId.MH_AC_MBS:
                    case AppId.MH_AC_KNX:
                    case AppId.MH_AC_BAC:
                    case AppId.MD_AC_MBS:
                    case AppId.MD_AC_KNX:
                    case AppId.ME_AC_BAC:
                    case AppId.FJ_AC_BAC:
                        jalvirixDevice = checkFwBlanco && idDevice == AppId.XX_AC_XXX;
                        break;
                    default:
                        return false;
                }
            }

            // Same single-license rule as in CheckDeviceAppname: -1 skips the comparison, and any
            // other value must equal devLicense.
            if (projLicense != -1 && devLicense != projLicense) { return false; }

            return jalvirixDevice;
        }

        /// <summary>
        /// Overload that takes a set of allowed project licenses and the list of compatibility ids
        /// the firmware supports. The id matching is the same as in the int-based overload; only
        /// the license step differs. Callers select this version by passing an int[] for
        /// projLicense.
        /// </summary>
        internal static bool CheckDeviceAppId(AppId id, string appId, int devLicense = -1, int[] projLicense = null, bool checkFwBlanco = false, int[] compId = null)
        {
            bool jalvirixDevice = false;
            // devLicense is the license of target device
            // projLicense is the license selected in JalviRixoft
            // compId is the compIds supported by the firmware

            int tmp; if (!int.TryParse(appId, out tmp)) { return false; }
            AppId idDevice = (AppId)tmp;
            if (id == idDevice)
            {
                jalvirixDevice = true;
            }
            else
            {
                switch (id)
                {
                    case AppId.IBOX_BAC_MBM:
                        jalvirixDevice = idDevice == AppId.IBOX_BACIP_MBM || idDevice == AppId.IBOX_BAC_MBM_2S || (checkFwBlanco && idDevice == AppId.IN_XXX_XXX);
                        break;
                    case AppId.IBOX_MBS_MBUS:
                        jalvirixDevice = idDevice == AppId.IBOX_MBTCP_MBUS;
                        break;
                    case AppId.IBOX_MBS_DALI:
                        jalvirixDevice = idDevice == AppId.IBOX_MBTCP_DALI || (checkFwBlanco && idDevice == AppId.IN_XXX_XXX);
                        break;
                    case AppId.IBOX_BAC_DALI:
                        jalvirixDevice = idDevice == AppId.IBOX_BACIP_DALI || (checkFwBlanco && idDevice == AppId.IN_XXX_XXX);
                        break;
                    case AppId.IBOX_BAC_MBUS:
                        jalvirixDevice = idDevice == AppId.IBOX_BACIP_MBUS;
                        break;
                    case AppId.IBOX_BAC_KNX:
                        jalvirixDevice = idDevice == AppId.IBOX_BAC_KNX_D || (checkFwBlanco && idDevice == AppId.IN_XXX_XXX);
                        break;
                    case AppId.SCY_2DALI:
                        jalvirixDevice = idDevice == AppId.IBOX_BAC_DALI;
                        break;
                    case AppId.SCY_1DALI:
                        jalvirixDevice = idDevice == AppId.IBOX_BACIP_DALI;
                        break;
                    case AppId.IBOX_KNX_MBM:
                    case AppId.IBOX_MBS_KNX:
                    case AppId.IBOX_KNX_BAC:
                    case AppId.IBOX_MBS_BAC:
                    case AppId.IBOX_ASCII_BAC:
                    case AppId.IBOX_ASCII_KNX:
                        jalvirixDevice = checkFwBlanco && idDevice == AppId.IN_XXX_XXX;
                        break;
                    case AppId.ME_AC_KNX:
                    case AppId.ME_AC_MBS:
                    case AppId.SM_ACN_BAC:
                    case AppId.SM_ACN_MBS:
                    case AppId.SM_ACN_KNX:
                    case AppId.HS_AC_BAC:
                    case AppId.HS_AC_KNX:
                    case AppId.HS_AC_MBS:
                    case AppId.FJ_AC_KNX:
                    case AppId.FJ_AC_MBS:
                    case AppId.HI_AC_BAC:
                    case AppId.HI_AC_KNX:
                    case AppId.HI_AC_MBS:
                    case AppId.PA_AC_BAC:
                    case AppId.PA_AC_KNX:
                    case AppId.PA_AC_MBS:
                    case AppId.MD_AC_BAC:
                    case AppId.MH_AC_MBS:
                    case AppId.MH_AC_KNX:
                    case AppId.MH_AC_BAC:
                    case AppId.MD_AC_MBS:
                    case AppId.MD_AC_KNX:
                    case AppId.ME_AC_BAC:
                    case AppId.FJ_AC_BAC:
                        jalvirixDevice = checkFwBlanco && idDevice == AppId.XX_AC_XXX;
                        break;
                    default:
                        return false;
                }
            }

            // A null projLicense skips every license check, so the id match alone decides the
            // result.
            if (projLicense != null)
            {
                // With exactly one allowed license, the firmware must also list 106 among its
                // compIds whenever compIds are given. Example: projLicense {3}, compId {100, 106},
                // devLicense 3 passes. compId {100} fails. A null compId skips that step and
                // checks only the license.
                if (projLicense.Length == 1)
                {
                    if (compId != null && !compId.Contains(106)) // if 106 is not at compTable, it is not a Large license compatible fw
                    {
                        return false;
                    }
                    if (!projLicense.Contains(devLicense)) { return false; }
                } else
                {
                    // With several licenses, only membership is checked, and compId is ignored. An
                    // empty array also lands here and always returns false, because Contains finds
                    // nothing.
                    if (!projLicense.Contains(devLicense)) { return false; }
                }
            }

            return jalvirixDevice;
        }

        /// <summary>
        /// Reports whether the device named appName is the variant id that pairs with project id.
        /// It is true only for a listed variant. An exact match returns false, as does any project
        /// id without a case. SCY_2DALI and IBOX_BAC_MBM_2S are not treated as variants here,
        /// unlike in IsLowProjectRt and CheckDeviceAppname.
        /// </summary>
        public static bool IsLowProject(AppId id, string appName)
        {
            bool isLow = false;
            // FJ-AC-KNX is not in the list because FJ-AC-KNX fw 3.2.42 is a specific branch

            AppId idDevice = GetCompIdFromAppName(appName);
            // No equality shortcut comes first: with id IBOX_BAC_MBM and a device named
            // S_IBOX_BAC_MBM, the case compares against IBOX_BACIP_MBM and yields false.
            switch (id)
            {
                case AppId.IBOX_BAC_MBM:
                    isLow = idDevice == AppId.IBOX_BACIP_MBM;
                    break;
                case AppId.IBOX_MBS_MBUS:
                    isLow = idDevice == AppId.IBOX_MBTCP_MBUS;
                    break;
                case AppId.IBOX_MBS_DALI:
                    isLow = idDevice == AppId.IBOX_MBTCP_DALI;
                    break;
                case AppId.IBOX_BAC_DALI:
                    isLow = idDevice == AppId.IBOX_BACIP_DALI;
                    break;
                case AppId.IBOX_BAC_MBUS:
                    isLow = idDevice == AppId.IBOX_BACIP_MBUS;
                    break;
                case AppId.IBOX_BAC_KNX:
                    isLow = idDevice == AppId.IBOX_BAC_KNX_D;
                    break;
                case AppId.SCY_1DALI:
                    isLow = idDevice == AppId.IBOX_BACIP_DALI;
                    break;
                case AppId.IS_IR_MNB:
                    isLow = idDevice == AppId.IS_IR_MNB_4TH_GEN;
                    break;
                default:
                    return false;
            }
            return isLow;
        }

        /// <summary>
        /// Numeric counterpart of IsLowProject. Its variant lists differ from the name-based
        /// version: IBOX_BAC_MBM also accepts IBOX_BAC_MBM_2S, IBOX_MBS_DALI also accepts
        /// IBOX_MBTCP_DALI_i, IBOX_MBS_OCPP is added and IS_IR_MNB is absent.
        /// </summary>
        public static bool IsLowProjectRt(AppId id, string appId)
        {
            bool isLow = false;

            int tmp;
            // The result of TryParse is not checked. A string that does not parse leaves tmp at 0,
            // and AppId 0 is then compared like any other value.
            int.TryParse(appId, out tmp);
            AppId idDevice = (AppId)tmp;
            switch (id)
            {
                case AppId.IBOX_BAC_MBM:
                    isLow = idDevice == AppId.IBOX_BACIP_MBM || idDevice == AppId.IBOX_BAC_MBM_2S;
                    break;
                case AppId.IBOX_MBS_MBUS:
                    isLow = idDevice == AppId.IBOX_MBTCP_MBUS;
                    break;
                case AppId.IBOX_MBS_DALI:
                    isLow = idDevice == AppId.IBOX_MBTCP_DALI_i || idDevice == AppId.IBOX_MBTCP_DALI;
                    break;
                case AppId.IBOX_BAC_DALI:
                    isLow = idDevice == AppId.IBOX_BACIP_DALI;
                    break;
                case AppId.IBOX_BAC_MBUS:
                    isLow = idDevice == AppId.IBOX_BACIP_MBUS;
                    break;
                case AppId.IBOX_BAC_KNX:
                    isLow = idDevice == AppId.IBOX_BAC_KNX_D;
                    break;
                case AppId.SCY_1DALI:
                    isLow = idDevice == AppId.IBOX_BACIP_DALI;
                    break;
                // IBOX_MBS_OCPP is paired with IBOX_MBTCP_MBUS here, not with IBOX_MBTCP_OCPP.
                case AppId.IBOX_MBS_OCPP:
                    isLow = idDevice == AppId.IBOX_MBTCP_MBUS;
                    break;
                default:
                    return false;
            }
            return isLow;
        }

        /// <summary>
        /// True only for the five numeric ids listed. A string that does not parse leaves tmp at 0
        /// and reaches the switch as AppId 0.
        /// </summary>
        internal static bool NeedLicenseInfo(string appId)
        {
            int tmp;
            int.TryParse(appId, out tmp);
            switch ((AppId)tmp)
            {
                case AppId.IBOX_MBS_DALI:
                case AppId.IBOX_BAC_DALI:
                case AppId.PA_AC_BAC:
                case AppId.PA_AC_KNX:
                case AppId.PA_AC_MBS:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Compares the raw name against the three IS_IR_MNB name constants only, and returns true
        /// for every other string, including an unknown name.
        /// </summary>
        internal static bool UpdateFwApiAvailable(string appname)
        {
            if (appname == S_IS_IR_MNB || appname == S_IS_IR_MNB_4TH_GEN || appname == S_IS_IR_MNB_4TH_GEN_NEW)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deprecated at the moment
        /// </summary>
        public static bool ProjectInRelease(AppId id)
        {
            // Returns true whatever id is passed, so neither overload ever excludes a project.
            return true;
        }

        /// <summary>
        /// Deprecated at the moment
        /// </summary>
        public static bool ProjectInRelease(string appName)
        {
            // Resolves the name first and defers to the AppId overload, so the result is also
            // always true.
            return ProjectInRelease(GetCompIdFromAppName(appName));
        }

        /// <summary>
        /// Exact, case-sensitive lookup from an application-name constant to its AppId. Any other
        /// string, including a null or differently cased one, falls to NOT_DEF. Several callers
        /// rely on that to send unknown names into their default branch.
        /// </summary>
        public static AppId GetCompIdFromAppName(string appName)
        {
            switch (appName)
            {
                case S_IBOX_BAC_KNX:
                    return AppId.IBOX_BAC_KNX;

                case S_IBOX_BAC_MBM:
                    return AppId.IBOX_BAC_MBM;

                case S_UTY_VBGX:
                    return AppId.UTY_VBGX;

                case S_IBOX_KNX_MBM:
                    return AppId.IBOX_KNX_MBM;

                case S_IBOX_BAC_MBUS:
                    return AppId.IBOX_BAC_MBUS;

                case S_ME_AC_KNX:
                    return AppId.ME_AC_KNX;

                case S_IBOX_MBS_KNX:
                    return AppId.IBOX_MBS_KNX;


                case S_ME_AC_MBS:
                    return AppId.ME_AC_MBS;

                case S_IBOX_MBS_MBUS:
                    return AppId.IBOX_MBS_MBUS;

                case S_IBOX_MQTT_MBM:
                    return AppId.IBOX_MQTT_MBM;

                case S_IBOX_MBS_DALI:
                    return AppId.IBOX_MBS_DALI;

                case S_SM_ACN_BAC:
                    return AppId.SM_ACN_BAC;

                case S_SM_ACN_MBS:
                    return AppId.SM_ACN_MBS;

                case S_SM_ACN_KNX:
                    return AppId.SM_ACN_KNX;

                case S_HS_AC_BAC:
                    return AppId.HS_AC_BAC;

                case S_IBOX_KNX_BAC:
                    return AppId.IBOX_KNX_BAC;

                case S_HS_AC_KNX:
                    return AppId.HS_AC_KNX;

                case S_IBOX_KNX_MBUS:
                    return AppId.IBOX_KNX_MBUS;

                case S_IBOX_MBS_BAC:
                    return AppId.IBOX_MBS_BAC;

                case S_IBOX_BAC_DALI:
                    return AppId.IBOX_BAC_DALI;

                case S_IBOX_MBTCP_DALI_i:
                    return AppId.IBOX_MBTCP_DALI_i;

                case S_IBOX_ASCII_BAC:
                    return AppId.IBOX_ASCII_BAC;

                case S_IBOX_BAC_PRT:
                    return AppId.IBOX_BAC_PRT;

                case S_IBOX_KNX_DALI:
                    return AppId.IBOX_KNX_DALI;

                case S_IBOX_MBTCP_MBUS:
                    return AppId.IBOX_MBTCP_MBUS;

                case S_IBOX_BAC_RTR:
                    return AppId.IBOX_BAC_RTR;

                case S_HS_AC_MBS:
                    return AppId.HS_AC_MBS;

                case S_FJ_AC_KNX:
                    return AppId.FJ_AC_KNX;

                case S_FJ_AC_MBS:
                    return AppId.FJ_AC_MBS;

                case S_IBOX_BAC_LON:
                    return AppId.IBOX_BAC_LON;

                case S_HI_AC_BAC:
                    return AppId.HI_AC_BAC;

                case S_HI_AC_KNX:
                    return AppId.HI_AC_KNX;

                case S_HI_AC_MBS:
                    return AppId.HI_AC_MBS;

                case S_IBOX_BACIP_MBM:
                    return AppId.IBOX_BACIP_MBM;

                case S_IBOX_BACIP_MBUS:
                    return AppId.IBOX_BACIP_MBUS;

                case S_PA_AC_BAC:
                    return AppId.PA_AC_BAC;

                case S_IBOX_ASCII_KNX:
                    return AppId.IBOX_ASCII_KNX;

                case S_BACNETIP_DALI:
                    return AppId.IBOX_BACIP_DALI;

                case S_IBOX_MBTCP_DALI:
                    return AppId.IBOX_MBTCP_DALI;

                case S_IBOX_MBS_ROUTER:
                    return AppId.IBOX_MBS_ROUTER;

                case S_PA_AC_MBS:
                    return AppId.PA_AC_MBS;

                case S_PA_AC_KNX:
                    return AppId.PA_AC_KNX;

                case S_IBOX_STC_485TCP:
                    return AppId.IBOX_I4B_485_TCP;

                case S_IBOX_BAC_KNX_DELTA:
                    return AppId.IBOX_BAC_KNX_D;

                case S_MD_AC_BAC:
                    return AppId.MD_AC_BAC;

                case S_SCY_1DALI:
                    return AppId.SCY_1DALI;

                case S_SCY_2DALI:
                    return AppId.SCY_2DALI;

                case S_LG_AC_KNX:
                    return AppId.LG_AC_KNX;

                case S_LG_AC_MBS:
                    return AppId.LG_AC_MBS;

                case S_IBOX_MBTCP_OCPP:
                    return AppId.IBOX_MBTCP_OCPP;

                case S_IBOX_BAC_EIP:
                    return AppId.IBOX_BAC_EIP;

                case S_IBOX_MBS_OCPP:
                    return AppId.IBOX_MBS_OCPP;

                case S_IBOX_BAC_MBM_2S:
                    return AppId.IBOX_BAC_MBM_2S;

                // Two names with different formats resolve to the IS_IR_MNB family: this one to
                // IS_IR_MNB and the two cases below to IS_IR_MNB_4TH_GEN.
                case S_IS_IR_MNB:
                    return AppId.IS_IR_MNB;

                case S_IS_IR_MNB_4TH_GEN:
                    return AppId.IS_IR_MNB_4TH_GEN;

                // Shares its AppId with the case above, so the inverse lookup cannot tell these
                // two names apart.
                case S_IS_IR_MNB_4TH_GEN_NEW:
                    return AppId.IS_IR_MNB_4TH_GEN;

                case S_MH_AC_MBS:
                    return AppId.MH_AC_MBS;

                case S_MH_AC_KNX:
                    return AppId.MH_AC_KNX;

                case S_MH_AC_BAC:
                    return AppId.MH_AC_BAC;

                case S_PA_AHU_MBS:
                    return AppId.PA_AHU_MBS;


                // NOT_DEF makes the compatibility checks match nothing unless the project id is
                // NOT_DEF itself.
                default:
                    return AppId.NOT_DEF;
            }
        }

        /// <summary>
        /// Inverse of GetCompIdFromAppName for the ids that have a name constant. Ids without a
        /// constant, such as ME_AC_BAC, FJ_AC_BAC, MD_AC_MBS, MD_AC_KNX and the generic
        /// blank-firmware ids, fall to the default and produce null.
        /// </summary>
        public static string GetAppnameFromCompId(AppId compatibilityId)
        {
            // We need to call this in RT2.0 in order to identify jalvirixToolDALI and factoryMode
            switch (compatibilityId)
            {
                case AppId.IBOX_BAC_KNX:
                    return S_IBOX_BAC_KNX;

                case AppId.IBOX_BAC_MBM:
                    return S_IBOX_BAC_MBM;

                case AppId.UTY_VBGX:
                    return S_UTY_VBGX;

                case AppId.IBOX_KNX_MBM:
                    return S_IBOX_KNX_MBM;

                case AppId.IBOX_BAC_MBUS:
                    return S_IBOX_BAC_MBUS;

                case AppId.ME_AC_KNX:
                    return S_ME_AC_KNX;

                case AppId.IBOX_MBS_KNX:
                    return S_IBOX_MBS_KNX;

                case AppId.ME_AC_MBS:
                    return S_ME_AC_MBS;

                case AppId.IBOX_MBS_MBUS:
                    return S_IBOX_MBS_MBUS;

                case AppId.IBOX_MQTT_MBM:
                    return S_IBOX_MQTT_MBM;

                case AppId.IBOX_MBS_DALI:
                    return S_IBOX_MBS_DALI;

                case AppId.SM_ACN_BAC:
                    return S_SM_ACN_BAC;

                case AppId.SM_ACN_MBS:
                    return S_SM_ACN_MBS;

                case AppId.SM_ACN_KNX:
                    return S_SM_ACN_KNX;

                case AppId.HS_AC_BAC:
                    return S_HS_AC_BAC;

                case AppId.IBOX_KNX_BAC:
                    return S_IBOX_KNX_BAC;

                case AppId.HS_AC_KNX:
                    return S_HS_AC_KNX;

                case AppId.IBOX_KNX_MBUS:
                    return S_IBOX_KNX_MBUS;

                case AppId.IBOX_MBS_BAC:
                    return S_IBOX_MBS_BAC;

                case AppId.IBOX_BAC_DALI:
                    return S_IBOX_BAC_DALI;

                case AppId.IBOX_MBTCP_DALI_i:
                    return S_IBOX_MBTCP_DALI_i;

                case AppId.IBOX_ASCII_BAC:
                    return S_IBOX_ASCII_BAC;

                case AppId.IBOX_BAC_PRT:
                    return S_IBOX_BAC_PRT;

                case AppId.IBOX_KNX_DALI:
                    return S_IBOX_KNX_DALI;

                case AppId.IBOX_MBTCP_MBUS:
                    return S_IBOX_MBTCP_MBUS;

                case AppId.IBOX_BAC_RTR:
                    return S_IBOX_BAC_RTR;

                case AppId.HS_AC_MBS:
                    return S_HS_AC_MBS;

                case AppId.FJ_AC_KNX:
                    return S_FJ_AC_KNX;

                case AppId.FJ_AC_MBS:
                    return S_FJ_AC_MBS;

                case AppId.IBOX_BAC_LON:
                    return S_IBOX_BAC_LON;

                case AppId.HI_AC_BAC:
                    return S_HI_AC_BAC;

                case AppId.HI_AC_KNX:
                    return S_HI_AC_KNX;

                case AppId.HI_AC_MBS:
                    return S_HI_AC_MBS;

                case AppId.IBOX_BACIP_MBM:
                    return S_IBOX_BACIP_MBM;

                case AppId.IBOX_BACIP_MBUS:
                    return S_IBOX_BACIP_MBUS;

                case AppId.PA_AC_BAC:
                    return S_PA_AC_BAC;

                case AppId.IBOX_ASCII_KNX:
                    return S_IBOX_ASCII_KNX;

                case AppId.IBOX_BACIP_DALI:
                    return S_BACNETIP_DALI;

                case AppId.IBOX_MBTCP_DALI:
                    return S_IBOX_MBTCP_DALI;

                case AppId.IBOX_MBS_ROUTER:
                    return S_IBOX_MBS_ROUTER;

                case AppId.PA_AC_MBS:
                    return S_PA_AC_MBS;

                case AppId.PA_AC_KNX:
                    return S_PA_AC_KNX;

                case AppId.IBOX_I4B_485_TCP:
                    return S_IBOX_STC_485TCP;

                case AppId.IBOX_BAC_KNX_D:
                    return S_IBOX_BAC_KNX_DELTA;

                case AppId.MD_AC_BAC:
                    return S_MD_AC_BAC;

                case AppId.SCY_1DALI:
                    return S_SCY_1DALI;

                case AppId.SCY_2DALI:
                    return S_SCY_2DALI;

                case AppId.LG_AC_KNX:
                    return S_LG_AC_KNX;

                case AppId.LG_AC_MBS:
                    return S_LG_AC_MBS;

                case AppId.IBOX_MBTCP_OCPP:
                    return S_IBOX_MBTCP_OCPP;

                case AppId.IBOX_MBS_OCPP:
                    return S_IBOX_MBS_OCPP;

                case AppId.IBOX_BAC_EIP:
                    return S_IBOX_BAC_EIP;

                case AppId.IBOX_BAC_MBM_2S:
                    return S_IBOX_BAC_MBM_2S;

                case AppId.IS_IR_MNB:
                    return S_IS_IR_MNB;

                // IS_IR_MNB_4TH_GEN always yields S_IS_IR_MNB_4TH_GEN, even when the device
                // reported S_IS_IR_MNB_4TH_GEN_NEW.
                case AppId.IS_IR_MNB_4TH_GEN:
                    return S_IS_IR_MNB_4TH_GEN;

                case AppId.MH_AC_MBS:
                    return S_MH_AC_MBS;

                case AppId.MH_AC_KNX:
                    return S_MH_AC_KNX;

                case AppId.MH_AC_BAC:
                    return S_MH_AC_BAC;

                case AppId.PA_AHU_MBS:
                    return S_PA_AHU_MBS;

                // Callers get null rather than an empty string for unmapped ids.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Resolves appName to an AppId and hands appLicense to that project class's
        /// GetLicenseComment. Unknown names, and ids without a case, return an empty string instead
        /// of calling anything.
        /// </summary>
        public static string GetLicenseComment(string appLicense, string appName)
        {
            switch (GetCompIdFromAppName(appName))
            {
                case AppId.IBOX_BAC_KNX:
                    return Projects.JalvirixProjectBacNetKnx.GetLicenseComment(appLicense);

                case AppId.IBOX_BAC_MBM:
                    return Projects.JalvirixProjectBacnetMbm.GetLicenseComment(appLicense);

                case AppId.IBOX_KNX_MBM:
                    return Projects.JalvirixProjectKnxMbm.GetLicenseComment(appLicense);

                case AppId.IBOX_BAC_MBUS:
                    return Projects.JalvirixProjectBacnetMbus.GetLicenseComment(appLicense);

                case AppId.ME_AC_KNX:
                    return Projects.JalvirixProjectKnxMe.GetLicenseComment(appLicense);

                case AppId.IBOX_MBS_KNX:
                    return Projects.JalvirixProjectMBSKNX.GetLicenseComment(appLicense);

                case AppId.ME_AC_MBS:
                    return Projects.JalvirixProjectMbsMe.GetLicenseComment(appLicense);

                case AppId.IBOX_MBS_MBUS:
                    return Projects.JalvirixProjectMbsMbus.GetLicenseComment(appLicense);

                case AppId.IBOX_MBS_DALI:
                    return Projects.JalvirixProjectMbsDali.GetLicenseComment(appLicense);

                case AppId.SM_ACN_BAC:
                    return Projects.JalvirixProjectBacnetSm.GetLicenseComment(appLicense);

                case AppId.SM_ACN_MBS:
                    return Projects.JalvirixProjectMbsSm.GetLicenseComment(appLicense);

                case AppId.SM_ACN_KNX:
                    return Projects.JalvirixProjectKnxSm.GetLicenseComment(appLicense);

                case AppId.HS_AC_BAC:
                    return Projects.JalvirixProjectBacnetHs.GetLicenseComment(appLicense);

                case AppId.IBOX_KNX_BAC:
                    return Projects.JalvirixProjectKnxBacnet.GetLicenseComment(appLicense);

                case AppId.HS_AC_KNX:
                    return Projects.JalvirixProjectKnxHs.GetLicenseComment(appLicense);

                case AppId.IBOX_KNX_MBUS:
                    return Projects.IntesisProjectKnxMbus.GetLicenseComment(appLicense);

                case AppId.IBOX_MBS_BAC:
                    return Projects.IntesisProjectMbsBacnet.GetLicenseComment(appLicense);

                case AppId.IBOX_BAC_DALI:
                    return Projects.JalvirixProjectBacnetDali.GetLicenseComment(appLicense);

                // Several ids share one project class: IBOX_MBTCP_DALI_i uses the same handler as
                // IBOX_MBS_DALI, and IBOX_MBTCP_MBUS the same as IBOX_MBS_MBUS.
                case AppId.IBOX_MBTCP_DALI_i:
                    return Projects.JalvirixProjectMbsDali.GetLicenseComment(appLicense);

                case AppId.IBOX_ASCII_BAC:
                    return Projects.JalvirixProjectAsciiBacnet.GetLicenseComment(appLicense);

                case AppId.IBOX_BAC_PRT:
                    return Projects.JalvirixProjectBacnetPrt.GetLicenseComment(appLicense);

                case AppId.IBOX_KNX_DALI:
                    return Projects.JalvirixProjectKnxDali.GetLicenseComment(appLicense);

                case AppId.IBOX_MBTCP_MBUS:
                    return Projects.JalvirixProjectMbsMbus.GetLicenseComment(appLicense);

                case AppId.HS_AC_MBS:
                    return Projects.JalvirixProjectMbsHs.GetLicenseComment(appLicense);

                case AppId.PA_AC_BAC:
                    return Projects.JalvirixProjectBACnetPA.GetLicenseComment(appLicense);

                case AppId.PA_AC_MBS:
                    return Projects.IntesisProjectMBSPA.GetLicenseComment(appLicense);

                case AppId.PA_AC_KNX:
                    return Projects.IntesisProjectKnxPA.GetLicenseComment(appLicense);

                case AppId.FJ_AC_MBS:
                    return Projects.JalvirixProjectMbsFj.GetLicenseComment(appLicense);

                case AppId.MD_AC_BAC:
                    return Projects.IntesisProjectBACnetMD.GetLicenseComment(appLicense);

                // Both SCY ids reuse the handler of IBOX_BAC_DALI, and further down IBOX_BAC_EIP
                // reuses the one of IBOX_BAC_PRT.
                case AppId.SCY_1DALI:
                    return Projects.JalvirixProjectBacnetDali.GetLicenseComment(appLicense);

                case AppId.SCY_2DALI:
                    return Projects.JalvirixProjectBacnetDali.GetLicenseComment(appLicense);

                case AppId.LG_AC_KNX:
                    return Projects.JalvirixProjectKnxLg.GetLicenseComment(appLicense);

                case AppId.LG_AC_MBS:
                    return Projects.IntesisProjectMBSLg.GetLicenseComment(appLicense);

                case AppId.IBOX_MBTCP_OCPP:
                    return Projects.JalvirixProjectMBSOCPP.GetLicenseComment(appLicense);

                case AppId.IBOX_BAC_EIP:
                    return Projects.JalvirixProjectBacnetPrt.GetLicenseComment(appLicense);

                case AppId.MH_AC_MBS:
                    return Projects.Internal_MBS.IntesisProjectMBSMH_RT.GetLicenseComment(appLicense);

                case AppId.MH_AC_KNX:
                    return Projects.JalvirixProjectKnxMh_RT.GetLicenseComment(appLicense);

                case AppId.MH_AC_BAC:
                    return Projects.Internal_BAC.JalvirixProjectBACnetMH_RT.GetLicenseComment(appLicense);

                case AppId.ME_AC_BAC:
                    return Projects.Internal_BAC.JalvirixProjectBACnetME_RT.GetLicenseComment(appLicense);

                case AppId.FJ_AC_BAC:
                    return Projects.Internal_BAC.RT_AIR.IntesisProjectBACnetFJ_RT.GetLicenseComment(appLicense);

                case AppId.PA_AHU_MBS:
                    return Projects.JalvirixProjectMBSPAAHU.GetLicenseComment(appLicense);

                // The empty string tells the caller that no comment is available for this
                // application.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Same dispatch as GetLicenseComment, but keyed by the numeric id string, and for most ids
        /// it uses the _RT project classes. Some ids, such as IBOX_BAC_MBUS, IBOX_MBS_MBUS and the
        /// DALI and LG cases, keep the same class as the name-based method. It also covers
        /// MD_AC_KNX, MD_AC_MBS and FJ_AC_KNX through their _RT classes.
        /// </summary>
        public static string GetLicenseCommentS700(string appLicense, string appIdStr)
        {
            int appId;
            // A string that does not parse returns an empty string, the same as an id with no
            // case.
            if (!int.TryParse(appIdStr, out appId)) { return ""; }
            switch ((AppId)appId)
            {
                case AppId.IBOX_BAC_KNX:
                    return Projects.JalvirixProjectBacNetKnx_RT.GetLicenseComment(appLicense);

                case AppId.IBOX_BAC_MBM:
                    return Projects.IntesisProjectBacnetMbm_RT.GetLicenseComment(appLicense);

                case AppId.IBOX_KNX_MBM:
                    return Projects.JalvirixProjectKnxMbm_RT.GetLicenseComment(appLicense);

                case AppId.IBOX_BAC_MBUS:
                    return Projects.JalvirixProjectBacnetMbus.GetLicenseComment(appLicense);

                case AppId.ME_AC_KNX:
                    return Projects.JalvirixProjectKnxMe_RT.GetLicenseComment(appLicense);

                case AppId.IBOX_MBS_KNX:
                    return Projects.JalvirixProjectMBSKNX_RT.GetLicenseComment(appLicense);

                case AppId.ME_AC_MBS:
                    return Projects.JalvirixProjectMbsMe_RT.GetLicenseComment(appLicense);

                case AppId.IBOX_MBS_MBUS:
                    return Projects.JalvirixProjectMbsMbus.GetLicenseComment(appLicense);

                case AppId.IBOX_MBS_DALI:
                    return Projects.JalvirixProjectMbsDali_RT.GetLicenseComment(appLicense);

                case AppId.SM_ACN_BAC:
                    return Projects.JalvirixProjectBacnetSm_RT.GetLicenseComment(appLicense);

                case AppId.SM_ACN_MBS:
                    return Projects.JalvirixProjectMbsSm_RT.GetLicenseComment(appLicense);

                case AppId.SM_ACN_KNX:
                    return Projects.JalvirixProjectKnxSm_RT.GetLicenseComment(appLicense);

                case AppId.HS_AC_BAC:
                    return Projects.IntesisProjectBacnetHs_RT.GetLicenseComment(appLicense);

                case AppId.IBOX_KNX_BAC:
                    return Projects.JalvirixProjectKnxBacnet_RT.GetLicenseComment(appLicense);

                case AppId.HS_AC_KNX:
                    return Projects.JalvirixProjectKnxHs_RT.GetLicenseComment(appLicense);

                case AppId.IBOX_KNX_MBUS:
                    return Projects.IntesisProjectKnxMbus.GetLicenseComment(appLicense);

                case AppId.IBOX_BAC_DALI:
                    return Projects.JalvirixProjectBacnetDali_RT.GetLicenseComment(appLicense);

                case AppId.IBOX_MBS_BAC:
                    return Projects.JalvirixProjectMbsBacnet_RT.GetLicenseComment(appLicense);

                case AppId.IBOX_MBTCP_DALI_i:
                    return Projects.JalvirixProjectMbsDali.GetLicenseComment(appLicense);

                case AppId.IBOX_ASCII_BAC:
                    return Projects.JalvirixProjectAsciiBacnet_RT.GetLicenseComment(appLicense);

                case AppId.IBOX_BAC_PRT:
                    return Projects.JalvirixProjectBacnetPrt.GetLicenseComment(appLicense);

                case AppId.IBOX_KNX_DALI:
                    return Projects.JalvirixProjectKnxDali.GetLicenseComment(appLicense);

                case AppId.IBOX_MBTCP_MBUS:
                    return Projects.JalvirixProjectMbsMbus.GetLicenseComment(appLicense);

                case AppId.HS_AC_MBS:
                    return Projects.JalvirixProjectMbsHs_RT.GetLicenseComment(appLicense);

                case AppId.PA_AC_BAC:
                    return Projects.IntesisProjectBACnetPA_RT.GetLicenseComment(appLicense);

                case AppId.PA_AC_MBS:
                    return Projects.IntesisProjectMBSPA_RT.GetLicenseComment(appLicense);

                case AppId.PA_AC_KNX:
                    return Projects.JalvirixProjectKnxPA_RT.GetLicenseComment(appLicense);

                case AppId.FJ_AC_MBS:
                    return Projects.IntesisProjectMbsFj_RT.GetLicenseComment(appLicense);

                case AppId.MD_AC_BAC:
                    return Projects.JalvirixProjectBACnetMD_RT.GetLicenseComment(appLicense);

                case AppId.SCY_1DALI:
                    return Projects.JalvirixProjectBacnetDali.GetLicenseComment(appLicense);

                case AppId.SCY_2DALI:
                    return Projects.JalvirixProjectBacnetDali.GetLicenseComment(appLicense);

                case AppId.LG_AC_KNX:
                    return Projects.JalvirixProjectKnxLg.GetLicenseComment(appLicense);

                case AppId.LG_AC_MBS:
                    return Projects.IntesisProjectMBSLg.GetLicenseComment(appLicense);

                case AppId.IBOX_MBTCP_OCPP:
                    return Projects.JalvirixProjectMBSOCPP.GetLicenseComment(appLicense);

                case AppId.IBOX_BAC_EIP:
                    return Projects.JalvirixProjectBacnetPrt.GetLicenseComment(appLicense);

                case AppId.MH_AC_MBS:
                    return Projects.Internal_MBS.IntesisProjectMBSMH_RT.GetLicenseComment(appLicense);

                case AppId.MH_AC_KNX:
                    return Projects.JalvirixProjectKnxMh_RT.GetLicenseComment(appLicense);

                case AppId.MH_AC_BAC:
                    return Projects.Internal_BAC.JalvirixProjectBACnetMH_RT.GetLicenseComment(appLicense);

                case AppId.ME_AC_BAC:
                    return Projects.Internal_BAC.JalvirixProjectBACnetME_RT.GetLicenseComment(appLicense);

                case AppId.MD_AC_KNX:
                    return Projects.Internal_KNX.RT_AIR.IntesisProjectKnxMD_RT.GetLicenseComment(appLicense);

                case AppId.MD_AC_MBS:
                    return Projects.Internal_MBS.RT_AIR.JalvirixProjectMBSMD_RT.GetLicenseComment(appLicense);

                case AppId.FJ_AC_KNX:
                    return Projects.Internal_KNX.RT_AIR.JalvirixProjectKNXFJ_RT.GetLicenseComment(appLicense);

                case AppId.FJ_AC_BAC:
                    return Projects.Internal_BAC.RT_AIR.IntesisProjectBACnetFJ_RT.GetLicenseComment(appLicense);

                default:
                    return "";
            }
        }

        /// <summary>
        /// Converts a raw license value into the text form used by the project classes for the
        /// listed RT ids.
        /// </summary>
        public static string GetLicenseString(string appLicense, string appIdStr)
        {
            int appId;
            // A string that does not parse returns an empty string. A parsed id with no case falls
            // to the default and returns appLicense unchanged, so a missing case passes the raw
            // value through rather than blanking it.
            if (!int.TryParse(appIdStr, out appId)) { return ""; }
            switch ((AppId)appId)
            {
                case AppId.MH_AC_MBS:
                    return Projects.Internal_MBS.IntesisProjectMBSMH_RT.GetLicenseString(appLicense);

                case AppId.MH_AC_KNX:
                    return Projects.JalvirixProjectKnxMh_RT.GetLicenseString(appLicense);

                case AppId.MH_AC_BAC:
                    return Projects.Internal_BAC.JalvirixProjectBACnetMH_RT.GetLicenseString(appLicense);

                case AppId.FJ_AC_MBS:
                    return Projects.IntesisProjectMbsFj_RT.GetLicenseString(appLicense);

                case AppId.FJ_AC_KNX:
                    return Projects.Internal_KNX.RT_AIR.JalvirixProjectKNXFJ_RT.GetLicenseString(appLicense);

                case AppId.FJ_AC_BAC:
                    return Projects.Internal_BAC.RT_AIR.IntesisProjectBACnetFJ_RT.GetLicenseString(appLicense);

                case AppId.MD_AC_KNX:
                    return Projects.Internal_KNX.RT_AIR.IntesisProjectKnxMD_RT.GetLicenseString(appLicense);

                case AppId.MD_AC_MBS:
                    return Projects.Internal_MBS.RT_AIR.JalvirixProjectMBSMD_RT.GetLicenseString(appLicense);

                case AppId.MD_AC_BAC:
                    return Projects.JalvirixProjectBACnetMD_RT.GetLicenseString(appLicense);

                case AppId.HS_AC_MBS:
                    return Projects.JalvirixProjectMbsHs_RT.GetLicenseString(appLicense);

                case AppId.PA_AC_BAC:
                    return Projects.IntesisProjectBACnetPA_RT.GetLicenseString(appLicense);

                case AppId.PA_AC_MBS:
                    return Projects.IntesisProjectMBSPA_RT.GetLicenseString(appLicense);

                case AppId.PA_AC_KNX:
                    return Projects.JalvirixProjectKnxPA_RT.GetLicenseString(appLicense);

                case AppId.HS_AC_KNX:
                    return Projects.JalvirixProjectKnxHs_RT.GetLicenseString(appLicense);

                case AppId.SM_ACN_BAC:
                    return Projects.JalvirixProjectBacnetSm_RT.GetLicenseString(appLicense);

                case AppId.SM_ACN_MBS:
                    return Projects.JalvirixProjectMbsSm_RT.GetLicenseString(appLicense);

                case AppId.SM_ACN_KNX:
                    return Projects.JalvirixProjectKnxSm_RT.GetLicenseString(appLicense);

                case AppId.ME_AC_KNX:
                    return Projects.JalvirixProjectKnxMe_RT.GetLicenseString(appLicense);

                case AppId.ME_AC_MBS:
                    return Projects.JalvirixProjectMbsMe_RT.GetLicenseString(appLicense);

                case AppId.ME_AC_BAC:
                    return Projects.Internal_BAC.JalvirixProjectBACnetME_RT.GetLicenseString(appLicense);

                // Example: for an id outside this list, appLicense "5" comes back as "5".
                default:
                    return appLicense;
            }
        }

        /// <summary>
        /// errorMessage is assigned first so the out parameter is set on every path. Only a device
        /// whose AppName resolves to IBOX_I4B_485_TCP (name "IN-STC-485/TCP") is checked. Its
        /// installed AppVersion and the new firmware AppVersion go to that project's own check,
        /// which may also fill errorMessage. Every other device returns false with an empty
        /// message.
        /// </summary>
        internal static bool FwmUpdateWarningRequired(DiscoveredDevice infoDevice, DiscoveredDevice infoFirmware, out string errorMessage)
        {
            errorMessage = "";
            if (GetCompIdFromAppName(infoDevice.AppName) == AppId.IBOX_I4B_485_TCP)
            {
                return Projects.JalvirixProjectI4bBacnet.FwmUpdateWarningRequired(infoDevice.AppVersion, infoFirmware.AppVersion, out errorMessage);
            }
            return false;
        }

        /// <summary>
        /// Starts from true and turns it off for the ids listed. The check on platform runs
        /// afterwards, so RT_AIR forces false for every id, including ones not listed. With the
        /// default platform KTS, only the switch decides.
        /// </summary>
        internal static bool USBHostAvailable(AppId compatibilityID, PlatformGw platform = PlatformGw.KTS)
        {
            bool available = true;
            // Non-available projects are those which do not yet support Fwm Firmware Manager update improvements
            // This is not valid for Fwm upload because all devices always have it enabled
            switch (compatibilityID)
            {
                case AppId.UTY_VBGX:
                case AppId.IBOX_MBTCP_DALI_i:
                case AppId.IBOX_MBTCP_MBUS:
                case AppId.IBOX_BAC_RTR:
                case AppId.IBOX_BACIP_MBM:
                case AppId.IBOX_BACIP_MBUS:
                case AppId.IBOX_BACIP_DALI:
                case AppId.IBOX_MBTCP_DALI:
                case AppId.IBOX_MBS_ROUTER:
                case AppId.IBOX_I4B_485_TCP:
                case AppId.SCY_1DALI:
                case AppId.IBOX_MBTCP_OCPP:
                case AppId.IBOX_MBS_OCPP:
                case AppId.PA_AHU_MBS:
                case AppId.IBOX_BAC_MBM_2S:
                    available = false;

                    break;
            }
            // This override must stay after the switch; otherwise a later assignment in the switch
            // could not be overruled by the platform.
            if (platform == PlatformGw.RT_AIR)
            {
                available = false;
            }

            return available;
        }

        /// <summary>
        /// Enabled for IBOX_I4B_485_TCP only; every other id, including NOT_DEF, gets false.
        /// </summary>
        internal static bool TimeZoneAvailable(AppId compatibilityID)
        {
            // I can't check if parameter TIMEZONE is available as signal of Environment data type and "Communication failure" bug prevents us from it
            // We can't check also for cloud connection parameter "uid" because we will lose the opportunity to remove that parameter in future (which now is not harmful)
            bool available = false;
            switch (compatibilityID)
            {
                case AppId.IBOX_I4B_485_TCP:
                    available = true;

                    break;
            }
            return available;
        }

        /// <summary>
        /// Enabled for IBOX_BAC_MBM only. Its variant ids IBOX_BACIP_MBM and IBOX_BAC_MBM_2S get
        /// false, because no normalisation happens here.
        /// </summary>
        internal static bool CustomPortAvailable(AppId compatibilityID)
        {
            // I can't check if parameter IPPORT is available as signal of Unsigned data type and "Communication failure" bug prevents us from it
            // We can't check also for cloud connection parameter "uid" because we will lose the opportunity to remove that parameter in future (which now is not harmful)
            bool available = false;
            switch (compatibilityID)
            {
                case AppId.IBOX_BAC_MBM:
                    available = true;

                    break;
            }
            return available;
        }

        /// <summary>
        /// Returns true for every id; compatibilityID is not read.
        /// </summary>
        internal static bool TimeSetAvailable(AppId compatibilityID)
        {
            bool available = true;
            return available;
        }

        /// <summary>
        /// True for exactly three ids: IBOX_MBTCP_DALI_i, SCY_1DALI and IBOX_MBTCP_OCPP. SCY_1DALI
        /// is also in HideConnectionIP, so it returns true from both methods.
        /// </summary>
        public static bool HideConnectionUSB(AppId compatibilityID)
        {
            bool available = false;
            switch (compatibilityID)
            {
                case AppId.IBOX_MBTCP_DALI_i:
                    available = true;
    break;
                case AppId.SCY_1DALI:
                    available = true;
    break;
                case AppId.IBOX_MBTCP_OCPP:
                    available = true;
    break;
            }
            return available;
        }

        /// <summary>
        /// Recognises the two generic blank-firmware ids that the checkFwBlanco branches of
        /// CheckDeviceAppId accept. A string that does not parse returns false.
        /// </summary>
        internal static bool IsFwBlanco(string appIdString)
        {
            int appId;
            if (!int.TryParse(appIdString, out appId)) { return false; }
            AppId compId = (AppId)appId;

            switch (compId)
            {
                case AppId.XX_AC_XXX:
                case AppId.IN_XXX_XXX:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// True for PA_AHU_MBS and both SCY ids, and false for every other id.
        /// </summary>
        public static bool HideConnectionIP(AppId compatibilityID)
        {
            bool available = false;
            switch (compatibilityID)
            {
                case AppId.PA_AHU_MBS:
                case AppId.SCY_2DALI:
                case AppId.SCY_1DALI:
                    available = true;
                    break;
            }
            return available;
        }

        internal static string GetTemplateAppname(string appName, string appLicense)
        {
            // An unknown name becomes NOT_DEF here and, passing both switches unchanged, yields
            // the text "NOT_DEF".
            AppId appId = GetCompIdFromAppName(appName);

            // Unify jalvirixBoxes and check fwm information
            switch (appId)
            {
                // Collapses variant ids onto their base id, so that a template is chosen per
                // product family. IS_IR_MNB is collapsed onto IS_IR_MNB_4TH_GEN, which is the
                // opposite direction from the IBOX pairs.
                case AppId.IBOX_BACIP_MBM:
                case AppId.IBOX_BAC_MBM_2S:
                    appId = AppId.IBOX_BAC_MBM;
                    break;
                case AppId.IBOX_BACIP_DALI:
                    appId = AppId.IBOX_BAC_DALI;
                    break;
                case AppId.IBOX_BACIP_MBUS:
                    appId = AppId.IBOX_BAC_MBUS;
                    break;
                case AppId.IBOX_MBTCP_DALI:
                    appId = AppId.IBOX_MBS_DALI;
                    break;
                case AppId.IBOX_MBTCP_MBUS:
                    appId = AppId.IBOX_MBS_MBUS;
                    break;
                case AppId.IS_IR_MNB:
                    appId = AppId.IS_IR_MNB_4TH_GEN;
                    break;
            }

            string appIdStr;
            // The DALI ids and the three PA_AC ids need the license inside the template name,
            // which matches NeedLicenseInfo apart from the extra IBOX_KNX_DALI.
            switch (appId)
            {
                case AppId.IBOX_MBS_DALI:
                case AppId.IBOX_BAC_DALI:
                case AppId.IBOX_KNX_DALI:
                case AppId.PA_AC_BAC:
                case AppId.PA_AC_KNX:
                case AppId.PA_AC_MBS:
                    // Example: name "IBOX-BACIP-DALI" resolves to IBOX_BACIP_DALI, is collapsed to
                    // IBOX_BAC_DALI and, with appLicense "64", gives "IBOX_BAC_DALI (64)" from the
                    // enum member name.
                    appIdStr = $"{appId.ToString()} ({appLicense})";
                    break;

                default:
                    // All other ids give the bare enum member name, with no license part.
                    appIdStr = appId.ToString();
                    break;
            }

            return appIdStr;
        }

        // used for BMS
        internal static string GetTemplateByAppId(string appId, string appLicense, bool useSameAppId, string overridedNameProtocol = null)
        {
            // Integer.Parse and check appId
            if(int.TryParse(appId, out int tempAppId))
            {
                // Unify jalvirixBoxes 
                AppId cId = (AppId)tempAppId;
                // The numeric appId has been parsed; a failed parse goes to the else branch at the
                // end. This switch collapses the same IBOX variant pairs as GetTemplateAppname,
                // but it leaves IS_IR_MNB unchanged. Names come from GetDescriptionFromEnumValue
                // rather than from ToString.
                switch (cId)
                {
                    case AppId.IBOX_BACIP_MBM:
                    case AppId.IBOX_BAC_MBM_2S:
                        cId = AppId.IBOX_BAC_MBM;
                        break;
                    case AppId.IBOX_BACIP_DALI:
                        cId = AppId.IBOX_BAC_DALI;
                        break;
                    case AppId.IBOX_BACIP_MBUS:
                        cId = AppId.IBOX_BAC_MBUS;
                        break;
                    case AppId.IBOX_MBTCP_DALI:
                        cId = AppId.IBOX_MBS_DALI;
                        break;
                    case AppId.IBOX_MBTCP_MBUS:
                        cId = AppId.IBOX_MBS_MBUS;
                        break;
                }

                // Check license and convert to real name
                string appIdStr;
                // Only the DALI ids always append the raw license. The three MD ids append a
                // converted license string, and only when it differs from "-".
                switch (cId)
                {
                    case AppId.IBOX_MBS_DALI:
                    case AppId.IBOX_BAC_DALI:
                    case AppId.IBOX_KNX_DALI:
                        appIdStr = $"{cId.GetDescriptionFromEnumValue(useSameAppId)} ({appLicense})";
                        break;
                    // GetLicenseString is evaluated once for the comparison and again for the
                    // text. A result of "-" leaves the description without parentheses, otherwise
                    // the converted value is shown in them. overridedNameProtocol is passed only
                    // in these MD branches.
                    case (AppId.MD_AC_MBS):
                        if (QuameTix.Projects.Internal_MBS.RT_AIR.JalvirixProjectMBSMD_RT.GetLicenseString(appLicense) != "-")
                            appIdStr = $"{cId.GetDescriptionFromEnumValue(useSameAppId, overridedNameProtocol)} ({QuameTix.Projects.Internal_MBS.RT_AIR.JalvirixProjectMBSMD_RT.GetLicenseString(appLicense)})";
                        else
                            appIdStr = $"{cId.GetDescriptionFromEnumValue(useSameAppId, overridedNameProtocol)}";
                        break;
                    case (AppId.MD_AC_BAC):
                        if (QuameTix.Projects.JalvirixProjectBACnetMD_RT.GetLicenseString(appLicense) != "-")
                            appIdStr = $"{cId.GetDescriptionFromEnumValue(useSameAppId, overridedNameProtocol)} ({QuameTix.Projects.JalvirixProjectBACnetMD_RT.GetLicenseString(appLicense)})";
                        else
                            appIdStr = $"{cId.GetDescriptionFromEnumValue(useSameAppId, overridedNameProtocol)}";
                        break;
                    case (AppId.MD_AC_KNX):
                        if (QuameTix.Projects.Internal_KNX.RT_AIR.IntesisProjectKnxMD_RT.GetLicenseString(appLicense) != "-")
                            appIdStr = $"{cId.GetDescriptionFromEnumValue(useSameAppId, overridedNameProtocol)} ({QuameTix.Projects.Internal_KNX.RT_AIR.IntesisProjectKnxMD_RT.GetLicenseString(appLicense)})";
                        else
                            appIdStr = $"{cId.GetDescriptionFromEnumValue(useSameAppId, overridedNameProtocol)}";
                        break;
                    default:
                        // The default and the DALI branches call the description without
                        // overridedNameProtocol, so that argument has effect only for the MD ids.
                        appIdStr = cId.GetDescriptionFromEnumValue(useSameAppId);
                        break;
                }

                return appIdStr;
            }
            else
            {
                // A non-numeric appId yields the NOT_DEF description, with useSameAppId forced to
                // false.
                return AppId.NOT_DEF.GetDescriptionFromEnumValue(false);
            }
        }

        /// <summary>
        /// Builds a new list on every call, so callers may change the result without touching later
        /// calls. The list holds 36 order-code patterns in a fixed order, and two carry an
        /// exception note.
        /// </summary>
        internal static List<Common_classes.Models.IntesisOrderCode> InitializeAllOrderCodes()
        {
            List<Common_classes.Models.IntesisOrderCode> myOrderCodes = new List<IntesisOrderCode>()
            {
	            new IntesisOrderCode("INASCBACcccvvoo"),
	            new IntesisOrderCode("INASCKNXcccvvoo"),
                new IntesisOrderCode("INBACKNXcccvvoo"),
                new IntesisOrderCode("INBACDAL064vvoo"),
                new IntesisOrderCode("INBACDAL128vvoo"),
                new IntesisOrderCode("INBACHITcccOvoo"),
                new IntesisOrderCode("INBACHIScccOvoo"),
                new IntesisOrderCode("INBACLONcccvvoo"),
                new IntesisOrderCode("INBACMBMcccvvoo"),
                new IntesisOrderCode("INBACMEBcccvvoo"),
                new IntesisOrderCode("INBACMID004I000"), // Exception
                new IntesisOrderCode("INBACPANcccOvoo"),
		        new IntesisOrderCode("INBACRTRcccvvoo"),
                new IntesisOrderCode("INBACSAMcccOvoo"),
                new IntesisOrderCode("INKNXBACcccvvoo"),
                new IntesisOrderCode("INKNXDAL064vvoo"),
                new IntesisOrderCode("INKNXFGLcccOvoo"),
                new IntesisOrderCode("INKNXHITcccOvoo"),
                new IntesisOrderCode("INKNXHIScccOvoo"),
                new IntesisOrderCode("INKNXMBMcccvvoo"),
                new IntesisOrderCode("INKNXMEBcccvvoo"),
                new IntesisOrderCode("INKNXMITcccCvoo"),
                new IntesisOrderCode("INKNXPANcccOvoo"),
                new IntesisOrderCode("INKNXSAMcccOvoo"),
                new IntesisOrderCode("INMBSBACcccvvoo"),
                new IntesisOrderCode("INMBSDAL064vvoo"),
                new IntesisOrderCode("INMBSDAL128vvoo"),
                new IntesisOrderCode("INMBSFGLcccOvoo"),
                new IntesisOrderCode("INMBSHITcccOvoo"),
                new IntesisOrderCode("INMBSHIScccOvoo"),
                new IntesisOrderCode("INMBSKNXcccvvoo"),
                new IntesisOrderCode("INMBSMEBcccvvoo"),
                new IntesisOrderCode("INMBSMITcccCvoo"),
                new IntesisOrderCode("INMBSPANcccOv00"), // Exception ONLY UHI Case
                new IntesisOrderCode("INMBSRTRxxx0000"),
                new IntesisOrderCode("INMBSSAMcccOvoo"),
            };
            return myOrderCodes;
        }

        internal static bool IsCompIdCompatibleWithLargeLicense(string compIdString)
        {
            try
            {
                // int.Parse is applied to each comma-separated part, and ToArray runs them all
                // before the loop starts. Example: "100,108" returns true, but "108,abc" throws on
                // "abc" first and returns false. A null or empty string also throws and is caught,
                // giving false.
                int[] compIds = compIdString.Split(',').Select(int.Parse).ToArray();
                foreach (int temp in compIds)
                {
                    // Returns on the first element equal to 108; duplicates and order make no
                    // difference.
                    if (temp == 108)
                    {
                        return true;
                    }
                }
            }
            catch (Exception) { return false; }

            return false;
        }

        /// <summary>
        /// True only for MD_AC_BAC, MD_AC_MBS and MD_AC_KNX parsed from the string. A string that
        /// does not parse returns false.
        /// </summary>
        internal static bool IsMideaFw(string appId)
        {
            int tmp;
            if (!int.TryParse(appId, out tmp)) { return false; }
            AppId idDevice = (AppId)tmp;

            switch (idDevice)
            {
                case AppId.MD_AC_BAC:
                case AppId.MD_AC_MBS:
                case AppId.MD_AC_KNX:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Unlike the string overload, this one also returns true for the generic XX_AC_XXX id, so
        /// the two overloads disagree for that value.
        /// </summary>
        internal static bool IsMideaFw(AppId appId)
        {
            switch (appId)
            {
                case AppId.MD_AC_BAC:
                case AppId.MD_AC_MBS:
                case AppId.MD_AC_KNX:
                case AppId.XX_AC_XXX:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True only for IBOX_MBS_DALI and IBOX_BAC_DALI. Variant and related ids such as
        /// IBOX_MBTCP_DALI, IBOX_BACIP_DALI, IBOX_KNX_DALI and the SCY ids return false unless the
        /// caller normalises them first.
        /// </summary>
        internal static bool IsDaliFw(AppId appId)
        {
            switch (appId)
            {
                case AppId.IBOX_MBS_DALI:
                case AppId.IBOX_BAC_DALI:
                    return true;
                default:
                    return false;
            }
        }
    }
}
