
/*
 * Reads a project folder's Project.ini and its protocol-specific .ini into a V4Project, then maps
 * the two V4 protocol strings to V6 enum values. LoadV4ProjectFromPath has to run first: it sets
 * ExtV4Protocol, IntV4Protocol and ExternalINIFile, and IsV6Supported and the four network getters
 * read those afterwards. Each getter picks an .ini section from the (internal, external) string
 * pair and returns an empty string for any pair it does not list. A separate helper builds a fixed
 * table of product rows.
 */
namespace QuameTix
{
    public static class JalvirixV4
    {
        /// <summary>
        /// Load the basic project structure from the project file located in its folder
        /// </summary>
        /// <param name="v4Proj">Project containing the basic structure only</param>
        /// <param name="folder">Folder containing the project files</param>
        public static bool LoadV4ProjectFromPath(ref V4Project v4Proj, string folder)
        {
            // Returns true only when both V4 protocol strings end up non-empty; any exception
            // along the way is logged and yields false. Fields assigned before a failure stay set
            // on the caller's project, so a false result can leave it partly filled.
            try
            {
                v4Proj.ProjINIFile = new JalvirixIni(folder + @"\Project.ini");
                // Descriptive fields fall back to "-" when the key is missing, while Prot below
                // falls back to an empty string so the integrity check can reject it.
                v4Proj.ProjectName = v4Proj.ProjINIFile.IniReadValue("Project", "Desc", "-");
                v4Proj.ModifiedDate = v4Proj.ProjINIFile.IniReadValue("Project", "Modified", "-");
                v4Proj.SentDate = v4Proj.ProjINIFile.IniReadValue("Project", "Sent", "-");
                v4Proj.LinkBoxVersion = v4Proj.ProjINIFile.IniReadValue("Project", "ModifiedVersion", "-");

                // GetFileName gives the last segment of the folder path, e.g. a folder ending in
                // \Site1 gives "Site1"; a trailing backslash gives an empty name.
                v4Proj.FolderName = System.IO.Path.GetFileName(folder);
                v4Proj.ExtV4Protocol = v4Proj.ProjINIFile.IniReadValue("Project", "Prot", "");

                // go to the external project configuration file (e.g. KNX->MODBUS.ini) 
                string externalConfigPath = folder + @"\" + v4Proj.ExtV4Protocol + ".ini";
                v4Proj.ExternalINIFile = new JalvirixIni(externalConfigPath);
                // The internal protocol is the second section name of the external file, so that
                // file needs at least two sections; if the indexing fails, the catch below returns
                // false.
                v4Proj.IntV4Protocol = v4Proj.ExternalINIFile.GetSectionNames()[1];

                //Special case -> external protocol is the same as the internal one. Select section 0 instead.
                if (v4Proj.IntV4Protocol == v4Proj.ExtV4Protocol) v4Proj.IntV4Protocol = v4Proj.ExternalINIFile.GetSectionNames()[0];

                // Only the path of the signals file is stored; nothing in this method opens it.
                v4Proj.SignalsFile = folder + @"\" + v4Proj.ExtV4Protocol + ".dat";

                // Mapping runs before the integrity check, so an empty protocol string falls
                // through the mapping's default cases and is rejected only afterwards.
                GetV6ProtocolsFromV4(ref v4Proj);

                if (!CheckV4ProjectIntegrity(v4Proj)) return false;

                return true;
                
            }
            catch (System.Exception exc)
            {
                SessionLog.WriteError(exc);
                return false;
            }
        }
        /// <summary>
        /// Checks if V6 formmat is supported by v5
        /// </summary>
        /// <param name="v4Proj">Project ti be checked </param>
        public static bool IsV6Supported(V4Project v4Proj)
        {
            // revert exempts one combination from the rule below: external "ASCII" with internal
            // "EIB" mapped to KNX while the external V6 value is still NOT_DEFINED.
            bool revert =  v4Proj.ExtV4Protocol == "ASCII" && 
                v4Proj.IntV4Protocol == "EIB" && 
                v4Proj.IntV6Protocol == Internal_Protocol.KNX &&
                v4Proj.ExtV6Protocol == External_Protocol.NOT_DEFINED;

            // Otherwise both V6 values must be defined. Example: Int "EIB", Ext "KNX" maps to KNX
            // and NOT_DEFINED, and because Ext is not "ASCII", revert is false and the result is
            // false. Int "MODBUS", Ext "Bacnet" maps to MBS and BACNET and yields true.
            if ((v4Proj.IntV6Protocol == Internal_Protocol.NOT_DEFINED ||
                v4Proj.ExtV6Protocol == External_Protocol.NOT_DEFINED) && !revert)
                return false;

            return true;
        }
        /// <summary>
        /// Check if we can really read the project
        /// </summary>
        static bool CheckV4ProjectIntegrity(V4Project v4Proj)
        {
            // Both protocol strings must be non-empty; an empty Prot key or an empty section name
            // fails here.
            if (v4Proj.IntV4Protocol == "") return false;
            if (v4Proj.ExtV4Protocol == "") return false;
            return true;
        }
        /// <summary>
        /// Set the V6 Protocols corresponding to the V4 ones
        /// </summary>
        private static void GetV6ProtocolsFromV4(ref V4Project v4Proj)
        {
            // Matching uses exact, case-sensitive strings, and the spelling differs by side. The
            // outer switch expects "BACNET", "EIB" and "MODBUS", while the inner cases use forms
            // such as "Modbus", "Bacnet" and "KNX". Both "Modbus" and "Modbus_TCP" map to MBM.
            switch (v4Proj.IntV4Protocol)
            {
                case "BACNET":
                    v4Proj.IntV6Protocol = Internal_Protocol.BACNET;
                    switch (v4Proj.ExtV4Protocol)
                    {
                        case "KNX":    v4Proj.ExtV6Protocol = External_Protocol.KNX;       break;
                        case "Modbus": v4Proj.ExtV6Protocol = External_Protocol.MBM;  break;
                        case "Modbus_TCP": v4Proj.ExtV6Protocol = External_Protocol.MBM; break;
                        case "MBus":   v4Proj.ExtV6Protocol = External_Protocol.MBUS;  break;
                        case "LON":    v4Proj.ExtV6Protocol = External_Protocol.LON;  break;
                        // ASCI-INT reverses the roles: the internal value becomes ASCII and the
                        // external value becomes BACNET, overriding the BACNET set just above.
                        case "ASCI-INT": v4Proj.ExtV6Protocol = External_Protocol.BACNET; v4Proj.IntV6Protocol = Internal_Protocol.ASCII;  break;
                        default:       v4Proj.ExtV6Protocol = External_Protocol.NOT_DEFINED; break;
                    }
                    break;
                case "EIB":
                    v4Proj.IntV6Protocol = Internal_Protocol.KNX;
                    switch (v4Proj.ExtV4Protocol)
                    {
                        case "Modbus": v4Proj.ExtV6Protocol = External_Protocol.MBM;  break;
                        case "Modbus_TCP": v4Proj.ExtV6Protocol = External_Protocol.MBM;  break;
                        // Under EIB, the external string "ASCII" maps to External_Protocol.KNX.
                        case "ASCII":  v4Proj.ExtV6Protocol = External_Protocol.KNX; break;
                        default:       v4Proj.ExtV6Protocol = External_Protocol.NOT_DEFINED; break;
                    }
                    break;
                case "MODBUS":
                    v4Proj.IntV6Protocol = Internal_Protocol.MBS;
                    switch (v4Proj.ExtV4Protocol)
                    {
                        case "KNX":    v4Proj.ExtV6Protocol = External_Protocol.KNX;      break;
                        case "Bacnet": v4Proj.ExtV6Protocol = External_Protocol.BACNET;       break;
                        default:       v4Proj.ExtV6Protocol = External_Protocol.NOT_DEFINED; break;
                    }
                    break;
                // An unknown internal string only sets IntV6Protocol to NOT_DEFINED. ExtV6Protocol
                // keeps whatever value it already had, and IsV6Supported then returns false
                // because the internal value is NOT_DEFINED.
                default:
                    v4Proj.IntV6Protocol = Internal_Protocol.NOT_DEFINED;
                    break;
            }
        }

        /// <summary>
        /// Reads from ExternalINIFile, so LoadV4ProjectFromPath must have set it. BACNET-internal
        /// pairs read section BACNET, except BACNET/LON, which reads LON; MODBUS/KNX reads MODBUS.
        /// The three EIB pairs return an empty string without reading, as does any unlisted pair
        /// such as BACNET/MBus.
        /// </summary>
        public static string GetGWName(V4Project v4Proj)
        {
            if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "KNX")
            {
                return v4Proj.ExternalINIFile.IniReadValue("BACNET", "DevName", "");
            }
            else if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "Modbus")
            {
                return v4Proj.ExternalINIFile.IniReadValue("BACNET", "DevName", "");
            }
            else if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "Modbus_TCP")
            {
                return v4Proj.ExternalINIFile.IniReadValue("BACNET", "DevName", "");
            }
            else if (v4Proj.IntV4Protocol == "EIB" && v4Proj.ExtV4Protocol == "Modbus")
            {
                return "";
            }
            else if (v4Proj.IntV4Protocol == "EIB" && v4Proj.ExtV4Protocol == "Modbus_TCP")
            {
                return "";
            }
            else if (v4Proj.IntV4Protocol == "EIB" && v4Proj.ExtV4Protocol == "ASCII")
            {
                return "";
            }
            else if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "ASCI-INT")
            {
                return v4Proj.ExternalINIFile.IniReadValue("BACNET", "DevName", "");
            }
            else if (v4Proj.IntV4Protocol == "MODBUS" && v4Proj.ExtV4Protocol == "KNX")
            {
                return v4Proj.ExternalINIFile.IniReadValue("MODBUS", "DevName", "");
            }
            else if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "LON")
            {
                return v4Proj.ExternalINIFile.IniReadValue("LON", "DevName", "");
            }
            return "";
        }

        /// <summary>
        /// Uses the same nine (internal, external) pairs as GetGWName, but here the EIB pairs read
        /// the EIB section instead of returning empty. Returns the IP key, or an empty string when
        /// the key is missing or the pair is unlisted.
        /// </summary>
        public static string GetConfigIP(V4Project v4Proj)
        {
            if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "KNX")
            {
                return v4Proj.ExternalINIFile.IniReadValue("BACNET", "IP", "");
            }
            else if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "Modbus")
            {
                return v4Proj.ExternalINIFile.IniReadValue("BACNET", "IP", "");
            }
            else if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "Modbus_TCP")
            {
                return v4Proj.ExternalINIFile.IniReadValue("BACNET", "IP", "");
            }
            else if (v4Proj.IntV4Protocol == "EIB" && v4Proj.ExtV4Protocol == "Modbus")
            {
                return v4Proj.ExternalINIFile.IniReadValue("EIB", "IP", "");
            }
            else if (v4Proj.IntV4Protocol == "EIB" && v4Proj.ExtV4Protocol == "Modbus_TCP")
            {
                return v4Proj.ExternalINIFile.IniReadValue("EIB", "IP", "");
            }
            else if (v4Proj.IntV4Protocol == "EIB" && v4Proj.ExtV4Protocol == "ASCII")
            {
                return v4Proj.ExternalINIFile.IniReadValue("EIB", "IP", "");
            }
            else if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "ASCI-INT")
            {
                return v4Proj.ExternalINIFile.IniReadValue("BACNET", "IP", "");
            }
            else if (v4Proj.IntV4Protocol == "MODBUS" && v4Proj.ExtV4Protocol == "KNX")
            {
                return v4Proj.ExternalINIFile.IniReadValue("MODBUS", "IP", "");
            }
            else if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "LON")
            {
                return v4Proj.ExternalINIFile.IniReadValue("LON", "IP", "");
            }
            return "";
        }

        /// <summary>
        /// Uses the same pair-to-section mapping as GetConfigIP, reading the NetMask key.
        /// </summary>
        public static string GetConfigNetMask(V4Project v4Proj)
        {
            if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "KNX")
            {
                return v4Proj.ExternalINIFile.IniReadValue("BACNET", "NetMask", "");
            }
            else if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "Modbus")
            {
                return v4Proj.ExternalINIFile.IniReadValue("BACNET", "NetMask", "");
            }
            else if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "Modbus_TCP")
            {
                return v4Proj.ExternalINIFile.IniReadValue("BACNET", "NetMask", "");
            }
            else if (v4Proj.IntV4Protocol == "EIB" && v4Proj.ExtV4Protocol == "Modbus")
            {
                return v4Proj.ExternalINIFile.IniReadValue("EIB", "NetMask", "");
            }
            else if (v4Proj.IntV4Protocol == "EIB" && v4Proj.ExtV4Protocol == "Modbus_TCP")
            {
                return v4Proj.ExternalINIFile.IniReadValue("EIB", "NetMask", "");
            }
            else if (v4Proj.IntV4Protocol == "EIB" && v4Proj.ExtV4Protocol == "ASCII")
            {
                return v4Proj.ExternalINIFile.IniReadValue("EIB", "NetMask", "");
            }
            else if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "ASCI-INT")
            {
                return v4Proj.ExternalINIFile.IniReadValue("BACNET", "NetMask", "");
            }
            else if (v4Proj.IntV4Protocol == "MODBUS" && v4Proj.ExtV4Protocol == "KNX")
            {
                return v4Proj.ExternalINIFile.IniReadValue("MODBUS", "NetMask", "");
            }
            else if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "LON")
            {
                return v4Proj.ExternalINIFile.IniReadValue("LON", "NetMask", "");
            }
            return "";
        }

        /// <summary>
        /// Uses the same pair-to-section mapping as GetConfigIP, reading the Gateway key. Each of
        /// the four getters repeats its own list of pairs, so a new pair needs a branch in each
        /// one.
        /// </summary>
        public static string GetConfigGateway(V4Project v4Proj)
        {
            if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "KNX")
            {
                return v4Proj.ExternalINIFile.IniReadValue("BACNET", "Gateway", "");
            }
            else if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "Modbus")
            {
                return v4Proj.ExternalINIFile.IniReadValue("BACNET", "Gateway", "");
            }
            else if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "Modbus_TCP")
            {
                return v4Proj.ExternalINIFile.IniReadValue("BACNET", "Gateway", "");
            }
            else if (v4Proj.IntV4Protocol == "EIB" && v4Proj.ExtV4Protocol == "Modbus")
            {
                return v4Proj.ExternalINIFile.IniReadValue("EIB", "Gateway", "");
            }
            else if (v4Proj.IntV4Protocol == "EIB" && v4Proj.ExtV4Protocol == "Modbus_TCP")
            {
                return v4Proj.ExternalINIFile.IniReadValue("EIB", "Gateway", "");
            }
            else if (v4Proj.IntV4Protocol == "EIB" && v4Proj.ExtV4Protocol == "ASCII")
            {
                return v4Proj.ExternalINIFile.IniReadValue("EIB", "Gateway", "");
            }
            else if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "ASCI-INT")
            {
                return v4Proj.ExternalINIFile.IniReadValue("BACNET", "Gateway", "");
            }
            else if (v4Proj.IntV4Protocol == "MODBUS" && v4Proj.ExtV4Protocol == "KNX")
            {
                return v4Proj.ExternalINIFile.IniReadValue("MODBUS", "Gateway", "");
            }
            else if (v4Proj.IntV4Protocol == "BACNET" && v4Proj.ExtV4Protocol == "LON")
            {
                return v4Proj.ExternalINIFile.IniReadValue("LON", "Gateway", "");
            }
            return "";
        }

        /// <summary>
        /// Builds a new list on every call, holding eleven rows in a fixed order. Each row holds a
        /// resource string, two protocol labels and a product code, in that order.
        /// </summary>
        internal static System.Collections.Generic.List<string[]> GetAvailableProjectsRows()
        {
            System.Collections.Generic.List<string[]> productsList = new System.Collections.Generic.List<string[]>();

            productsList.Add(new string[] { Properties.Resources.knx_bacip, "BACnet IP Server", "KNX TP-1", "IBOX-BAC-KNX-100/A/B" });
            productsList.Add(new string[] { Properties.Resources.mbsRtu_bacip, "BACnet IP Server", "Modbus RTU Master", "IBOX-BAC-MBRTU-100/A/B" });
            productsList.Add(new string[] { Properties.Resources.mbsTcp_bacip, "BACnet IP Server", "Modbus TCP Master", "IBOX-BAC-MBTCP-100/A/B" });
            productsList.Add(new string[] { Properties.Resources.mbus_bacip, "BACnet IP Server", "M-Bus", "IBOX-BAC-MBUS-100/A/B" });
            // This row lists ASCII first and BACnet second, matching the ASCI-INT mapping, where
            // the internal value is ASCII and the external value is BACNET.
            productsList.Add(new string[] { Properties.Resources.bacip_ascii, "ASCII Server", "BACnet IP Client", "IBOX-ASCII-BAC-A/B" });

            productsList.Add(new string[] { Properties.Resources.mbsRtu_knx, "KNX TP-1", "Modbus RTU Master", "IBOX-KNX-MBRTU-100/A/B" });
            productsList.Add(new string[] { Properties.Resources.mbsTcp_knx, "KNX TP-1", "Modbus TCP Master", "IBOX-KNX-MBTCP-100/A/B" }); 
            productsList.Add(new string[] { Properties.Resources.ascii_knx, "KNX TP-1", "ASCII", "IBOX-ASCII-KNX-100/A/B" });
            productsList.Add(new string[] { Properties.Resources.knx_mbs, "Modbus Server", "KNX TP-1", "IBOX-MBS-KNX-100/A/B" });

            productsList.Add(new string[] { Properties.Resources.lon_bacip, "BACnet IP Server", "LON", "IBOX-BAC-LON-100/A/B" });

            productsList.Add(new string[] { Properties.Resources.bacip_mbs, "Modbus Server", "BACnet IP Client", "IBOX-MBS-BAC-100/A/B" });

            return productsList;
        }
    }
}
