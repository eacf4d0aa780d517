/*
 * Translates protocol enum values into display strings and index sets through stateless switch
 * lookups, so calls can be made in any order. Separate overloads cover internal, internal-extra
 * and external protocol enums, each with its own spelling for the same protocol. Any value without
 * a case falls to a default that returns an empty string, so callers get "" rather than an
 * exception. The two index methods return either a fixed array or null, and callers must check for
 * null.
 */
namespace QuameTix.JalvirixUtils
{
    /// <summary>
    /// Useful protocol-releated operations
    /// </summary>
    public static class ProtocolUtils
    {
        /// <summary>
        /// Get the protcol prefix for a given internal protocol
        /// </summary>
        public static string GetProtocolPrefix(Internal_Protocol _internalProtocol)
        {
            // Only these six internal protocols get a two-character prefix. BACNETROUTER,
            // KNX_HVAC, BAC_ARRAY and MBS_ARRAY fall through to the empty default.
            switch (_internalProtocol)
            {
                case Internal_Protocol.MBS:
                    return "MS";
                case Internal_Protocol.BACNET:
                    return "BS";
                case Internal_Protocol.KNX:
                    return "KX";
                case Internal_Protocol.ASCII:
                    return "AS";
                case Internal_Protocol.STCLOUD:
                    return "I4";
                case Internal_Protocol.WMP:
                    return "WP";
                default:
                    // An empty prefix means "no prefix" and cannot be told apart from an unknown
                    // value.
                    return "";
            }
        }

        /// <summary>
        /// Returns the long display name of an internal protocol. Unmatched values, including
        /// KNX_HVAC and the array variants, return "".
        /// </summary>
        public static string GetProtocolName(Internal_Protocol _internalProtocol)
        {
            switch (_internalProtocol)
            {
                case Internal_Protocol.MBS:
                    return "Modbus Slave";

                case Internal_Protocol.BACNET:
                // The router shares the plain BACnet server name here. The short-name overload
                // labels it "BACnet Router" instead.
                case Internal_Protocol.BACNETROUTER:
                    return "BACnet Server";
                    

                case Internal_Protocol.KNX:
                    return "KNX";

                case Internal_Protocol.ASCII:
                    return "ASCII";

                case Internal_Protocol.STCLOUD:
                    return "ST Cloud";

                case Internal_Protocol.WMP:
                    return "WMP";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Long display name for an external protocol. PAAHU has no case here, so it returns ""
        /// even though GetProtocolShortName(External_Protocol) names it.
        /// </summary>
        public static string GetProtocolName(External_Protocol _externalProtocol)
        {
            switch (_externalProtocol)
            {
                case External_Protocol.BACNET:
                    return "BACnet Client";

                case External_Protocol.DALI:
                    return "DALI";

                case External_Protocol.FUJITSU:
                    return "Fujitsu VRF";

                case External_Protocol.KNX:
                    return "KNX";

                case External_Protocol.MBUS:
                    return "M-Bus";

                case External_Protocol.ME:
                    return "Mitsubishi Electric";

                case External_Protocol.SM:
                    return "Samsung NASA";

                case External_Protocol.MBM:
                    return "Modbus Master";

                case External_Protocol.HISENSE:
                    return "Hisense";

                case External_Protocol.HITACHI:
                    return "Hitachi";

                case External_Protocol.PROFINET:
                    return "Profinet";

                case External_Protocol.LON:
                    return "LON";

                case External_Protocol.PA:
                    return "Panasonic";

                case External_Protocol.MBSROUTER:
                    return "Modbus Router";

                case External_Protocol.MD:
                    return "Midea";

                case External_Protocol.ACA:
                    return "AC and VRF";

                case External_Protocol.LG:
                    return "LG";

                case External_Protocol.OCPP:
                    return "OCPP";

                case External_Protocol.EIP:
                    return "EtherNet/IP";

                case External_Protocol.IR:
                    return "IR";

                case External_Protocol.MH:
                    return "Mitsubishi Heavy Industries";

                case External_Protocol.CARRIER:
                    return "Carrier";
                // Unlisted external values return "", which a caller could show as a blank label.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Short name for an internal protocol. Variants collapse onto their base name: KNX_HVAC
        /// gives "KNX", BAC_ARRAY gives "BACnet" and MBS_ARRAY gives "Modbus".
        /// </summary>
        public static string GetProtocolShortName(Internal_Protocol _internalProtocol)
        {
            switch (_internalProtocol)
            {
                case Internal_Protocol.MBS:
                    return "Modbus";
                case Internal_Protocol.BACNET:
                    return "BACnet";

                case Internal_Protocol.KNX:
                case Internal_Protocol.KNX_HVAC:
                    return "KNX";

                case Internal_Protocol.ASCII:
                    return "ASCII";
               
                // Unlike the long-name lookup, the router keeps a name of its own here.
                case Internal_Protocol.BACNETROUTER:
                    return "BACnet Router";

                case Internal_Protocol.STCLOUD:
                    return "ST Cloud";

                case Internal_Protocol.WMP:
                    return "WMP";

                case Internal_Protocol.BAC_ARRAY:
                    return "BACnet";

                case Internal_Protocol.MBS_ARRAY:
                    return "Modbus";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Short name for an extra internal protocol. Only MBS, ASCII and NONE have cases.
        /// </summary>
        public static string GetProtocolShortName(InternalExtra_Protocol _extraProtocol)
        {
            switch (_extraProtocol)
            {
                case InternalExtra_Protocol.MBS:
                    return "Modbus";    

                case InternalExtra_Protocol.ASCII:
                    return "ASCII";

                // NONE yields "Not_defined" rather than "", so an unset protocol can be told apart
                // from an unmatched one.
                case InternalExtra_Protocol.NONE:
                    return "Not_defined";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Short name for an external protocol. Several values get a shorter spelling than in
        /// GetProtocolName, for example MH gives "MHI" and MBSROUTER gives "MB Router".
        /// </summary>
        public static string GetProtocolShortName(External_Protocol _externalProtocol)
        {
            switch (_externalProtocol)
            {
                case External_Protocol.BACNET:
                    return "BACnet";

                case External_Protocol.DALI:
                    return "DALI";

                case External_Protocol.FUJITSU:
                    return "Fujitsu";

                case External_Protocol.KNX:
                    return "KNX";

                case External_Protocol.MBUS:
                    return "M-Bus";

                case External_Protocol.ME:
                    return "ME";

                case External_Protocol.SM:
                    return "Samsung";

                case External_Protocol.MBM:
                    return "Modbus";

                case External_Protocol.HISENSE:
                    return "Hisense";

                case External_Protocol.HITACHI:
                    return "Hitachi";

                case External_Protocol.PROFINET:
                    return "Profinet";

                case External_Protocol.LON:
                    return "LON";

                case External_Protocol.PA:
                    return "Panasonic";

                // PAAHU has a short name but no long name.
                case External_Protocol.PAAHU:
                    return "Panasonic AHU";

                case External_Protocol.MBSROUTER:
                    return "MB Router";

                case External_Protocol.MD:
                    return "Midea";

                case External_Protocol.ACA:
                    return "AC and VRF";

                case External_Protocol.LG:
                    return "LG";

                case External_Protocol.OCPP:
                    return "OCPP";

                case External_Protocol.EIP:
                    return "EtherNet/IP";

                case External_Protocol.IR:
                    return "IR";

                case External_Protocol.MH:
                    return "MHI";

                case External_Protocol.CARRIER:
                    return "Carrier";
                // Unmatched external values return "".
                default:
                    return "";
            }
        }

        /// <summary>
        /// Gives the index values that can be chosen for an internal protocol. BACNETROUTER is the
        /// only protocol with a set, and every other value gets null.
        /// </summary>
        internal static int[] GetInternalIdxSelectables(Internal_Protocol _internalProtocol)
        {
            if (_internalProtocol == Internal_Protocol.BACNETROUTER)
            {
                // A new array is built on each call, so a caller that changes its copy does not
                // affect later results.
                return new int[] { 0, 1, 2, 3 };
            }

            // Null means no selectable indexes. Callers must test for it before they enumerate.
            return null;
        }

        /// <summary>
        /// The external counterpart takes a protocol but ignores it.
        /// </summary>
        internal static int[] GetExternalIdxSelectables(External_Protocol _externalProtocol)
        {
            // Returns null for every external protocol, so callers always take their no-selection
            // path.
            return null;
        }
    }
}
