/*
 * Translates between protocol enum values and strings. For internal and external protocols it
 * gives two-letter prefixes, display names and short names, and it parses display names back to
 * enum values. Unlisted values map to "" and unknown names map to NOT_DEFINED. The directions are
 * not symmetric: several names are accepted on parsing that have no display name, and some values
 * share a string, so a value does not always survive a round trip.
 */
namespace QuameTix
{
    public static class IntesisProtocols
    {
        /// <summary>
        /// KNX and KNX_HVAC share "KX"; BACNETROUTER and any other unlisted value give "".
        /// </summary>
        internal static string GetProtocolPrefix(Internal_Protocol _internalProtocol)
        {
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
                case Internal_Protocol.KNX_HVAC:
                    return "KX";
                case Internal_Protocol.STCLOUD:
                    return "I4";
                case Internal_Protocol.WMP:
                    return "WP";
                default:
                    return "";
            }
        }

        /// <summary>
        /// KNX_HVAC, BACNETROUTER and WMP are not listed and give "", even though
        /// GetIntProtocolByName accepts "WMP". Each name returned here parses back to the same
        /// value.
        /// </summary>
        public static string GetProtocolName(Internal_Protocol _internalProtocol)
        {
            switch (_internalProtocol)
            {
                case Internal_Protocol.MBS:
                    return "Modbus Slave";
                case Internal_Protocol.BACNET:
                    return "BACnet Server";
                case Internal_Protocol.KNX:
                    return "KNX";
                case Internal_Protocol.ASCII:
                    return "ASCII";
                case Internal_Protocol.STCLOUD:
                    return "ST Cloud";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Every name returned here parses back to the same value through GetExtProtocolByName.
        /// ACA, IR, LON, MD, MH, DUMMY, OCPP, MBSROUTER and CARRIER can be parsed from names but
        /// give "" here.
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
                case External_Protocol.LG:
                    return "LG";
                case External_Protocol.PA:
                    return "Panasonic";
                case External_Protocol.EIP:
                    return "EtherNet/IP";
                case External_Protocol.PAAHU:
                    return "Panasonic AHU";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Both KNX values give "KNX", so the short name cannot tell them apart. This method also
        /// covers BACNETROUTER and WMP, which the display-name method leaves out.
        /// </summary>
        internal static string GetProtocolShortName(Internal_Protocol _internalProtocol)
        {
            switch (_internalProtocol)
            {
                case Internal_Protocol.MBS:
                    return "Modbus";
                case Internal_Protocol.BACNET:
                    return "BACnet";
                case Internal_Protocol.KNX:
                    return "KNX";
                case Internal_Protocol.KNX_HVAC:
                    return "KNX";
                case Internal_Protocol.ASCII:
                    return "ASCII";
                case Internal_Protocol.BACNETROUTER:
                    return "BACnet Router";
                case Internal_Protocol.STCLOUD:
                    return "ST Cloud";
                case Internal_Protocol.WMP:
                    return "WMP";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Unlike the display-name method, this one does not list LG, PA and PAAHU, so they give
        /// "".
        /// </summary>
        internal static string GetProtocolShortName(External_Protocol _externalProtocol)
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
                case External_Protocol.EIP:
                    return "EtherNet/IP";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, and null or any other string gives NOT_DEFINED.
        /// "ST Cloud" and "AiConnect" both give STCLOUD, and "KNX" always gives KNX, never
        /// KNX_HVAC.
        /// </summary>
        public static Internal_Protocol GetIntProtocolByName(string _internalProtocol)
        {
            switch (_internalProtocol)
            {
                case "Modbus Slave":
                    return Internal_Protocol.MBS;
                case "BACnet Server":
                    return Internal_Protocol.BACNET;
                case "KNX":
                    return Internal_Protocol.KNX;
                case "ASCII":
                    return Internal_Protocol.ASCII;
                case "ST Cloud":
                case "AiConnect":
                    return Internal_Protocol.STCLOUD;
                case "WMP":
                    return Internal_Protocol.WMP;
                default:
                    return Internal_Protocol.NOT_DEFINED;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive: both "Profinet" and "PROFINET" give PROFINET,
        /// "BACnet Router" gives DUMMY, and null or an unknown name gives NOT_DEFINED. "KNX" here
        /// yields the external value, while the same string in GetIntProtocolByName yields the
        /// internal one.
        /// </summary>
        public static External_Protocol GetExtProtocolByName(string _externalProtocol)
        {
            switch (_externalProtocol)
            {
                case "BACnet Client":
                    return External_Protocol.BACNET;
                case "DALI":
                    return External_Protocol.DALI;
                case "Fujitsu VRF":
                    return External_Protocol.FUJITSU;
                case "KNX":
                    return External_Protocol.KNX;
                case "M-Bus":
                    return External_Protocol.MBUS;
                case "Mitsubishi Electric":
                    return External_Protocol.ME;
                case "Samsung NASA":
                    return External_Protocol.SM;
                case "Modbus Master":
                    return External_Protocol.MBM;
                case "Hisense":
                    return External_Protocol.HISENSE;
                case "Hitachi":
                    return External_Protocol.HITACHI;
                case "Profinet":
                    return External_Protocol.PROFINET;
                case "LG":
                    return External_Protocol.LG;
                case "Panasonic":
                    return External_Protocol.PA;
                case "EtherNet/IP":
                    return External_Protocol.EIP;
                case "PROFINET":
                    return External_Protocol.PROFINET;
                case "AC and VRF":
                    return External_Protocol.ACA;
                case "IR":
                    return External_Protocol.IR;
                case "LON":
                    return External_Protocol.LON;
                case "Midea":
                    return External_Protocol.MD;
                case "Mitsubishi Heavy Industries":
                    return External_Protocol.MH;
                case "BACnet Router":
                    return External_Protocol.DUMMY;
                case "OCPP":
                    return External_Protocol.OCPP;
                case "Modbus Router":
                    return External_Protocol.MBSROUTER;
                case "Panasonic AHU":
                    return External_Protocol.PAAHU;
                case "Carrier":
                    return External_Protocol.CARRIER;
                default:
                    return External_Protocol.NOT_DEFINED;
            }
        }
    }
}
