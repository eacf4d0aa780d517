/*
 * Builds the binary XBL configuration image for a project and provides helpers that search XBL
 * element lists by tag. GenerateXBLFile drives the build. It runs the project's pre-actions, then
 * collects the top-level nodes into one list: header, IBOX, internal, external and, when
 * configured, dual and extra. It then runs the post-actions and hands the list to
 * XBLParser.generate for the final bytes. The header and IBOX nodes are assembled here from
 * project settings as tagged child nodes. Each step called from GenerateXBLFile reports failure
 * through a bool and a message, and the first failure ends generation with null.
 */
using QuameTix.JalvirixUtils;
using QuameTix.Projects;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace QuameTix
{
    public static class JalvirixXBL
    {
        #region Methods

        #region Project

        /// <summary>
        /// Copies the saved project into a ZIP folder under the temporary path, zips that folder
        /// into the temporary path as fileName plus ".zip", and returns the archive bytes. The
        /// archive file stays in the temporary path after the call. Path.GetTempPath ends with a
        /// separator, so plain concatenation gives valid paths.
        /// </summary>
        public static byte[] CompressProjectFile(string saveProjectPath, string fileName)
        {
            string folderDirectory = Path.GetTempPath() + "ZIP";

            Directory.CreateDirectory(folderDirectory);

            // Overwrite is allowed so that a copy left by an earlier call does not make File.Copy
            // throw.
            File.Copy(saveProjectPath, folderDirectory + "\\" + fileName, true);
            string zipDirectory = Path.GetTempPath() + fileName + ".zip";

            // ZipFile.CreateFromDirectory throws when the destination archive already exists, so
            // an archive left by a previous call is removed first.
            if (File.Exists(zipDirectory))
            {
                File.Delete(zipDirectory);
            }

            ZipFile.CreateFromDirectory(folderDirectory, zipDirectory);
            // The recursive delete removes the staging folder and the copied file. The archive
            // lives outside that folder, so it survives for the read below.
            Directory.Delete(folderDirectory, true);

            return File.ReadAllBytes(zipDirectory);
        }

        #endregion

        #region XBL Generation

        /// <summary>
        /// Produces the XBL image or null. Steps run in a fixed order: pre-actions, header, IBOX,
        /// internal, external, optional dual, optional extra, post-actions, then serialization. The
        /// first step that returns false logs its message and skips the rest, so post-actions run
        /// only when every node was built. Any exception is logged and also yields null.
        /// connectedDevice may be null; it only affects the application id written in the header.
        /// </summary>
        public static byte[] GenerateXBLFile(IntesisProject project, DiscoveredDevice connectedDevice)
        {
            try
            {
                string messageError;
                List<XblElement> xblElements = new List<XblElement>();

                if (!project.PreXBLActions(out messageError))
                {
                    SessionLog.WriteError(messageError);
                    return null;
                }

                DateTime time = new DateTime();
                XblNode headerNode;
                if (!CreateXBLHeaderNode(ref time, project, connectedDevice, out headerNode, out messageError))
                {
                    SessionLog.WriteError(messageError);
                    return null;
                }
                xblElements.Add(headerNode);

                XblNode iboxNode;
                if (!CreateXBLIBOXNode(project, out iboxNode, out messageError))
                {
                    SessionLog.WriteError(messageError);
                    return null;
                }
                xblElements.Add(iboxNode);

                XblNode internalNode;
                if (!project.CreateInternalXBLNode(out internalNode, out messageError))
                {
                    SessionLog.WriteError(messageError);
                    return null;
                }
                // Internal, external, dual and extra builders may succeed yet return no node. Such
                // sections are left out of the list rather than added as null elements.
                if (internalNode != null)
                    xblElements.Add(internalNode);

                XblNode externalNode;
                if (!project.CreateExternalXBLNode(out externalNode, out messageError))
                {
                    SessionLog.WriteError(messageError);
                    return null;
                }
                if (externalNode != null)
                    xblElements.Add(externalNode);

                if (project.UseDualProtocolXbl)
                {
                    XblNode dualNode;
                    if (!project.CreateDualXblNode(out dualNode, out messageError))
                    {
                        SessionLog.WriteError(messageError);
                        return null;
                    }
                    if (dualNode != null)
                        xblElements.Add(dualNode);
                }

                // The extra section is built when at least one of the two extra protocols is set.
                // With both set to NONE it is skipped entirely.
                if (!(project.InternalExtraProtocol == InternalExtra_Protocol.NONE && project.ExternalExtraProtocol == ExternalExtra_Protocol.NONE))
                {
                    XblNode extraNode;
                    if (!project.CreateExtraXBLNode(out extraNode, out messageError))
                    {
                        SessionLog.WriteError(messageError);
                        return null;
                    }
                    if (extraNode != null)
                        xblElements.Add(extraNode);
                }

                if (!project.PostXBLActions(out messageError))
                {
                    SessionLog.WriteError(messageError);
                    return null;
                }

                byte[] xbl;
                if (!XBLParser.generate(xblElements, out xbl, out messageError))
                {
                    SessionLog.WriteError(messageError);
                    return null;
                }

                return xbl;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to generate XBLPreActions");
                SessionLog.WriteError("Error: " + ex.Message);
                return null;
            }
        }

        #region Headers and IBOX

        /// <summary>
        /// Generates the XBL Header tag containing the project info
        /// </summary>
        /// <param name="project"></param>
        /// <param name="connectedDevice"></param>
        /// <returns></returns>
        private static bool CreateXBLHeaderNode(ref DateTime xblTime, IntesisProject project, DiscoveredDevice connectedDevice, out XblNode headerNode, out string messageError)
        {
            messageError = "";

            try
            {
                // The description is tag 1. Its length is taken from the returned array, so the
                // node length follows whatever XBLParser.ConvertStringToByteArrayNull produces for
                // the arguments 32 and 33.
                byte[] descriptionBytes = XBLParser.ConvertStringToByteArrayNull(project.HeaderDescription, 32, 33);
                XblNode descriptionNode = new XblNode(1, (uint)descriptionBytes.Length, descriptionBytes, false);

                String versionStr = VersioningUtils.GetSWVersionString();
                project.HeaderVersion = new Version(versionStr);
                byte[] versionBytes = IPAddress.Parse(versionStr).GetAddressBytes();
                XblNode versionNode = new XblNode(2, 4, versionBytes, false);

                // The compatibility version gets the same four-byte encoding, built from the text
                // of HeaderCompVersion.
                byte[] compVersionBytes = IPAddress.Parse(project.HeaderCompVersion.ToString()).GetAddressBytes();
                XblNode compVerNode = new XblNode(3, 4, compVersionBytes, false);

                DateTime mNowTime = DateTime.Now;
                // The same instant is returned through xblTime and stored as text on the project,
                // so all three agree.
                xblTime = mNowTime;
                project.HeaderTimestamp = mNowTime.ToString();
                // Six bytes in the order day, month, two-digit year, hour, minute, second. A time
                // of 14:05:09 puts 14, 5 and 9 in the last three bytes.
                byte[] timestampBytes = new byte[6];
                timestampBytes[0] = Convert.ToByte(mNowTime.Day);
                timestampBytes[1] = Convert.ToByte(mNowTime.Month);
                // ToString("yy") gives the last two digits of the year as text, which
                // Convert.ToByte parses to a value from 0 to 99.
                timestampBytes[2] = Convert.ToByte(mNowTime.ToString("yy"));
                timestampBytes[3] = Convert.ToByte(mNowTime.Hour);
                timestampBytes[4] = Convert.ToByte(mNowTime.Minute);
                timestampBytes[5] = Convert.ToByte(mNowTime.Second);
                XblNode timeStampNode = new XblNode(4, 6, timestampBytes, false);

                byte[] endianessBytes = new byte[1];
                endianessBytes[0] = Convert.ToByte(project.HeaderEndianess);
                XblNode endianessNode = new XblNode(5, 1, endianessBytes, false);
                // The connected device's application id is used only while the device reports
                // itself connected. No device, or a zero id from the device, falls back to the
                // project's ApplicationID. Convert.ToByte throws for values above 255, and the
                // catch turns that into a failed header.
                int actualAppId = (connectedDevice != null && connectedDevice.IsConnected) ? Convert.ToInt32(connectedDevice.AppId) : (int)project.ApplicationID;
                if (actualAppId == 0) actualAppId = (int)project.ApplicationID;
                byte[] appIdBytes = new byte[1];
                appIdBytes[0] = Convert.ToByte(actualAppId);
                XblNode appIdNode = new XblNode(6, 1, appIdBytes, false);

                // Tag 1 container. XBLParser.UpdateNodeLenghtAndData runs only after all six
                // children are added, so it sees the complete child list.
                headerNode = new XblNode(1, descriptionNode.len + versionNode.len + compVerNode.len + timeStampNode.len + endianessNode.len, null, true);
                headerNode.Items.Add(descriptionNode);
                headerNode.Items.Add(versionNode);
                headerNode.Items.Add(compVerNode);
                headerNode.Items.Add(timeStampNode);
                headerNode.Items.Add(endianessNode);
                headerNode.Items.Add(appIdNode);

                XBLParser.UpdateNodeLenghtAndData(ref headerNode);

            }
            catch (Exception ex)
            {
                // On any failure the out node is null and a resource message is returned for
                // GenerateXBLFile to log. The exception itself is logged here.
                SessionLog.WriteError(ex);
                headerNode = null;
                messageError = Properties.Resources.error_createXBLHeaderNode;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Generates the XBL IBOX tag containing the ibox configurations
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        private static bool CreateXBLIBOXNode(IntesisProject project, out XblNode iboxNode, out string messageError)
        {
            messageError = "";

            try
            {

                #region OldIboxBlocks

                // Children keep tag order 1 to 6: IP, netmask, gateway, DHCP flag, password, name.
                // The IP and netmask must parse as addresses; otherwise the exception makes the
                // whole IBOX node fail.
                byte[] ipBytes = IPAddress.Parse(project.ConfigIP).GetAddressBytes();
                XblNode ipNode = new XblNode(1, 4, ipBytes, false);

                byte[] maskBytes = IPAddress.Parse(project.ConfigNetMask).GetAddressBytes();
                XblNode maskNode = new XblNode(2, 4, maskBytes, false);

                XblNode gatewayNode;
                if (project.ConfigGateway == "")
                {
                    byte[] gatewayBytes = IPAddress.Parse("0.0.0.0").GetAddressBytes();
                    gatewayNode = new XblNode(3, 4, gatewayBytes, false);
                }
                else
                {
                    byte[] gatewayBytes = IPAddress.Parse(project.ConfigGateway).GetAddressBytes();
                    gatewayNode = new XblNode(3, 4, gatewayBytes, false);
                }

                byte[] dhcpBytes = new byte[1];
                dhcpBytes[0] = Convert.ToByte(project.ConfigDHCP);
                XblNode dhcpNode = new XblNode(4, 1, dhcpBytes, false);

                byte[] pwdBytes = XBLParser.ConvertStringToByteArrayNull(project.ConfigPwd, 8, 9);
                XblNode pwdNode = new XblNode(5, (uint)pwdBytes.Length, pwdBytes, false);

                byte[] nameBytes = XBLParser.ConvertStringToByteArrayNull(project.ConfigName, 32, 33);
                XblNode nameNode = new XblNode(6, (uint)nameBytes.Length, nameBytes, false);
                #endregion

                #region NewIboxBlocks
                // The optional blocks are built before the container. Each builder returns null
                // when it has nothing to write, and null blocks are skipped below. The time zone
                // and NTP nodes are added unconditionally; the licence's time zone flag is passed
                // into their builders.
                XblElement ioSetupNode = CreateConversionsXBLNode(project);
                XblElement remapIoSetupNode = CreateLinkTablesXBL(project);
                XblElement lookUpTableNode = CreateRemappingXBLNode(project);
                XblElement usbConfigNode = CreateUSBConfigXBLNode(project.UsbConfig);
                XblElement usbAdvancedConfigNode = CreateUSBAdvancedXBLNode(project.UsbConfig);
                XblElement tzNode = project.TimeConfig.GetTimeZoneXbl(JalvirixLicense.TimeZoneAvailable(project.ApplicationID));
                XblElement ntpNode = project.TimeConfig.GetNtpXbl(JalvirixLicense.TimeZoneAvailable(project.ApplicationID));
                #endregion

                iboxNode = new XblNode(2, ipNode.len + maskNode.len + gatewayNode.len + dhcpNode.len + pwdNode.len, null, true);
                iboxNode.Items.Add(ipNode);
                iboxNode.Items.Add(maskNode);
                iboxNode.Items.Add(gatewayNode);
                iboxNode.Items.Add(dhcpNode);
                iboxNode.Items.Add(pwdNode);
                iboxNode.Items.Add(nameNode);
                if (ioSetupNode != null)
                    iboxNode.Items.Add(ioSetupNode);
                if (remapIoSetupNode != null)
                    iboxNode.Items.Add(remapIoSetupNode);
                if (lookUpTableNode != null)
                    iboxNode.Items.Add(lookUpTableNode);

                // The USB blocks (tags 10 and 11) are written only when the licence allows a USB
                // host for this application and platform. The builders also check
                // JalvirixOem.USBAvailable themselves.
                if (JalvirixLicense.USBHostAvailable(project.ApplicationID, project.Platform))
                {
                    if (usbConfigNode != null)
                        iboxNode.Items.Add(usbConfigNode);
                    if (usbAdvancedConfigNode != null)
                        iboxNode.Items.Add(usbAdvancedConfigNode);
                }
                iboxNode.Items.Add(tzNode);
                iboxNode.Items.Add(ntpNode);

                if (project.ConfigDns != "" || project.ConfigDns2 != "")
                {
                    byte[] DNSBytes = new byte[8];
                    if (project.ConfigDns != "")
                        Buffer.BlockCopy(IPAddress.Parse(project.ConfigDns).GetAddressBytes(), 0, DNSBytes, 0, 4);
                    else
                        Buffer.BlockCopy(IPAddress.Parse("0.0.0.0").GetAddressBytes(), 0, DNSBytes, 0, 4);

                    if (project.ConfigDns2 != "")
                        Buffer.BlockCopy(IPAddress.Parse(project.ConfigDns2).GetAddressBytes(), 0, DNSBytes, 4, 4);
                    else
                        Buffer.BlockCopy(IPAddress.Parse("0.0.0.0").GetAddressBytes(), 0, DNSBytes, 4, 4);

                    XblNode DNSNode = new XblNode(14, (uint)DNSBytes.Length, DNSBytes, false);
                    iboxNode.Items.Add(DNSNode);
                }

                // The security block is added when UDP is disabled, or when TCP is disabled and
                // the security level is not low.
                if ((project.SecurityConfig.TcpDisabled && !project.SecurityConfig.IsLow) || project.SecurityConfig.UdpDisabled)
                {
                    XblElement securityConfigNode = project.SecurityConfig.GetSecurityXbl();
                    iboxNode.Items.Add(securityConfigNode);
                }

                // The port blocks use tags 17 and 18 and are added only when the security config
                // returns a node for them.
                XblElement tcpRegisterNode = project.SecurityConfig.GetPortXbl(17);
                if (tcpRegisterNode != null)
                    iboxNode.Items.Add(tcpRegisterNode);

                XblElement udpRegisterNode = project.SecurityConfig.GetPortXbl(18);
                if (udpRegisterNode != null)
                    iboxNode.Items.Add(udpRegisterNode);

                // The CA list block needs both a certificate configuration and a cloud connection
                // in use.
                if ((project.CertificatesConfig != null) && (project.UsesCloudConection()))
                {
                    XblElement certificatesCAList = project.CertificatesConfig.GetCaListUpdateXbl();
                    if (certificatesCAList != null)
                        iboxNode.Items.Add(certificatesCAList);
                }

                XblElement ledConfigNode = project.GetLedConfigXblNode();
                if (ledConfigNode != null)
                    iboxNode.Items.Add(ledConfigNode);

                // This is called once every child is in place, including the optional blocks added
                // above.
                XBLParser.UpdateNodeLenghtAndData(ref iboxNode);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                iboxNode = null;
                messageError = Properties.Resources.error_createXBLIBOXNode;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Packs four USB switches into one flag byte under tag 10. GetLogEnabled is bit 0,
        /// GetProjEnabled bit 1, SaveProjEnabled bit 2 and SaveFirmEnabled bit 3, so logging plus
        /// firmware saving gives 1 + 8 = 9. Returns null when the OEM build has no USB.
        /// </summary>
        private static XblElement CreateUSBConfigXBLNode(UsbConfig usbConfig)
        {
            if (!JalvirixOem.USBAvailable)
                return null;

            //Byte 1
            int BitStatus1 = 0;
            if (usbConfig.GetLogEnabled)
                BitStatus1 += 1;
            if (usbConfig.GetProjEnabled)
                BitStatus1 += 2;
            if (usbConfig.SaveProjEnabled)
                BitStatus1 += 4;
            if (usbConfig.SaveFirmEnabled)
                BitStatus1 += 8;

            byte[] arrBitStatus1 = new byte[1];
            arrBitStatus1[0] = Convert.ToByte(BitStatus1);
            XblNode BitStatusLogNode = new XblNode(10, 1, arrBitStatus1, false);

            return BitStatusLogNode;
        }

        /// <summary>
        /// Tag 11, three bytes, written only when logging is enabled and the OEM build has USB.
        /// BitConverter.GetBytes(...)[0] keeps the least significant byte on little-endian hosts.
        /// The array is reversed before writing, so the stored order is flags, debug level, verbose
        /// level. In the flag byte, bit 0 is SponsEnabled and bit 1 is CommsEnabled.
        /// </summary>
        private static XblElement CreateUSBAdvancedXBLNode(UsbConfig usbConfig)
        {
            XblNode LogAdvanced = null;

            if (!usbConfig.GetLogEnabled)
                return LogAdvanced;

            if (!JalvirixOem.USBAvailable)
                return LogAdvanced;

            byte VerboseLevel = BitConverter.GetBytes(usbConfig.VerboseLevel)[0];
            byte DebugLevel = BitConverter.GetBytes(usbConfig.DebugLevel)[0];
            //Byte 3
            byte BitStatus3 = 0;
            if (usbConfig.SponsEnabled)
                BitStatus3 += 1;
            if (usbConfig.CommsEnabled)
                BitStatus3 += 2;

            byte[] arrAdvanced = { VerboseLevel, DebugLevel, BitStatus3 };
            Array.Reverse(arrAdvanced);
            LogAdvanced = new XblNode(11, 3, arrAdvanced, false);

            return LogAdvanced;
        }

        /// <summary>
        /// Serializes every active remapping table into one tag 9 block. Each table takes 11 header
        /// bytes: count, default input (4), a zero byte, default output (4), a zero byte. These are
        /// followed by 10 bytes per element: input (4), zero, output (4), zero. A table with 3
        /// elements takes 11 + 30 = 41 bytes. Returns null when there are no tables.
        /// </summary>
        private static XblElement CreateRemappingXBLNode(IntesisProject mProject)
        {
            if (mProject.ActiveMappings == null || mProject.ActiveMappings.Count == 0)
            {
                return null;
            }

            int dataLength = 0;
            foreach (RemapLut remLut in mProject.ActiveMappings)
            {
                // This size must match the write loop below exactly: 1 + 4 + 1 + 4 + 1 = 11 header
                // bytes plus 10 per element.
                dataLength += 1 + 4 + 1 + 4 + 1 + remLut.NumberOfElements * 10;
            }
            byte[] arrRemapping = new byte[dataLength];

            // cnt is the write offset, advanced by 11 per table header and 10 per element. Only
            // the low byte of NumberOfElements is written as the count. Every four-byte value
            // first passes through XBLParser.ReverseBytes.
            int cnt = 0;
            for (int i = 0; i < mProject.ActiveMappings.Count; i++)
            {
                //Num of values
                Buffer.BlockCopy(new byte[1] { BitConverter.GetBytes(mProject.ActiveMappings[i].NumberOfElements)[0] }, 0, arrRemapping, cnt, 1);
                //Default
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt32)mProject.ActiveMappings[i].DefaultInput)), 0, arrRemapping, cnt + 1, 4);
                // The separator is the first byte of BitConverter.GetBytes(0), a single zero; the
                // new buffer already starts zeroed.
                Buffer.BlockCopy(BitConverter.GetBytes(0), 0, arrRemapping, cnt + 5, 1);
                //Default Out
                Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt32)mProject.ActiveMappings[i].invDefault)), 0, arrRemapping, cnt + 6, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(0), 0, arrRemapping, cnt + 10, 1);

                cnt += 11;
                //Data
                for (int y = 0; y < mProject.ActiveMappings[i].NumberOfElements; y++)
                {
                    //Input
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt32)mProject.ActiveMappings[i].InputValues[y])), 0, arrRemapping, cnt, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes(0), 0, arrRemapping, cnt + 4, 1);
                    //OutPut
                    Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes((UInt32)mProject.ActiveMappings[i].OutputValues[y])), 0, arrRemapping, cnt + 5, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes(0), 0, arrRemapping, cnt + 9, 1);
                    cnt += 10;
                }
            }

            return new XblNode(9, (UInt32)arrRemapping.Length, arrRemapping, false);

        }

        /// <summary>
        /// Tag 8 block holding the link table's own serialization of 7 bytes per item. Returns null
        /// when the table is missing or empty.
        /// </summary>
        private static XblElement CreateLinkTablesXBL(IntesisProject mProject)
        {
            if (mProject.ProjectLinkTable == null || mProject.ProjectLinkTable.ItemCount == 0)
            {
                return null;
            }

            byte[] arrLinkTable = mProject.ProjectLinkTable.GetLinkTableXBLArray();
            return new XblNode(8, (UInt32)arrLinkTable.Length, arrLinkTable, false);
        }

        /// <summary>
        /// Tag 7 block with 17 bytes per active conversion: one type byte, then Param1 to Param4 at
        /// offsets 1, 5, 9 and 13. Each parameter is the first four bytes from
        /// BitConverter.GetBytes, written in host byte order without reversal. Returns null when
        /// there are no conversions.
        /// </summary>
        private static XblElement CreateConversionsXBLNode(IntesisProject mProject)
        {
            if (mProject.ActiveConversions == null || mProject.ActiveConversions.Count == 0)
            {
                return null;
            }

            byte[] arrIoSetup = new byte[mProject.ActiveConversions.Count * 17];
            int itemCount = 0;
            for (int i = 0; i < mProject.ActiveConversions.Count; i++)
            {
                byte conversionType = (byte)mProject.ActiveConversions[i].Type;
                if (mProject.ActiveConversions[i].IsLastConversion)
                {
                    // Bit 7 marks the final conversion of a chain, so type 3 flagged as last is
                    // written as 3 | 128 = 131. A type value below 128 keeps the flag
                    // distinguishable.
                    conversionType |= 128;
                }
                arrIoSetup[itemCount] = conversionType;

                // For MAPPING, LUT_REMAP and LOGICAL, Param1 and Param2 are cast to UInt32 before
                // writing. Other types pass the property straight to BitConverter.GetBytes.
                if (mProject.ActiveConversions[i].Type == Enums.ConversionType.MAPPING ||
                        mProject.ActiveConversions[i].Type == Enums.ConversionType.LUT_REMAP ||
                            mProject.ActiveConversions[i].Type == Enums.ConversionType.LOGICAL)
                {
                    Buffer.BlockCopy(BitConverter.GetBytes((UInt32)mProject.ActiveConversions[i].Param1), 0, arrIoSetup, itemCount + 1, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes((UInt32)mProject.ActiveConversions[i].Param2), 0, arrIoSetup, itemCount + 5, 4);
                }
                else
                {
                    Buffer.BlockCopy(BitConverter.GetBytes(mProject.ActiveConversions[i].Param1), 0, arrIoSetup, itemCount + 1, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes(mProject.ActiveConversions[i].Param2), 0, arrIoSetup, itemCount + 5, 4);
                }

                // Param3 gets the UInt32 cast only for LOGICAL.
                if (mProject.ActiveConversions[i].Type == Enums.ConversionType.LOGICAL)
                {
                    Buffer.BlockCopy(BitConverter.GetBytes((UInt32)mProject.ActiveConversions[i].Param3), 0, arrIoSetup, itemCount + 9, 4);
                }
                else
                {
                    Buffer.BlockCopy(BitConverter.GetBytes(mProject.ActiveConversions[i].Param3), 0, arrIoSetup, itemCount + 9, 4);
                }

                // Param4 gets the UInt32 cast for ARITH and LOGICAL.
                if (mProject.ActiveConversions[i].Type == Enums.ConversionType.ARITH ||
                        mProject.ActiveConversions[i].Type == Enums.ConversionType.LOGICAL)
                {
                    Buffer.BlockCopy(BitConverter.GetBytes((UInt32)mProject.ActiveConversions[i].Param4), 0, arrIoSetup, itemCount + 13, 4);
                }
                else
                {
                    Buffer.BlockCopy(BitConverter.GetBytes(mProject.ActiveConversions[i].Param4), 0, arrIoSetup, itemCount + 13, 4);
                }

                itemCount += 17;
            }

            XblNode ioSetupNode = new XblNode(7, (UInt32)arrIoSetup.Length, arrIoSetup, false);

            return ioSetupNode;
        }

        #endregion

        #endregion

        #region XBL Stuff
        /// <summary>
        /// Parses raw XBL bytes and lets the project update its own parameters from the element
        /// list. A null parse result returns silently, while a false from the project is logged.
        /// The project is passed by ref but is not replaced here.
        /// </summary>
        internal static void UpdateProjectInfoFromXBL(byte[] xblBytes, ref IntesisProject myProject)
        {
            List<XblElement> xblElements = XBLParser.ExtractXBLInformation(xblBytes);

            if (xblElements == null)
                return;
            if (!myProject.UpdateProjectParametersFromXBL(xblElements))
            {
                SessionLog.WriteError("Unable to UpdateProjectInfoFromXBL");
                return;
            }

        }

        internal static void ExtractIBOXParametersFromXBL(XblNode iboxNode)
        {
        }

        internal static void ExtractHeaderParametersFromXBL(XblNode headerNode)
        {
        }
        #endregion

        #region Extra

        /// <summary>
        /// Turns a 32-bit value into tag bytes. The value is optionally passed through
        /// XBLParser.ReverseBytes, then BitConverter.GetBytes gives four bytes in host order. With
        /// canResize set, leading zero bytes are trimmed by ResizeByteArray.
        /// </summary>
        internal static byte[] CreateXBLTagData(UInt32 intValue, bool needReverse = true, bool canResize = false, int minResize = 1)
        {
            uint p = intValue;
            if (needReverse)
                p = XBLParser.ReverseBytes(intValue);

            byte[] bytes = BitConverter.GetBytes(p);

            if (canResize)
                ResizeByteArray(ref bytes, minResize);

            return bytes;
        }

        /// <summary>
        /// Trims leading zero bytes, but only when the first byte is zero. {0, 0, 1, 2} becomes {1,
        /// 2}, {0, 1, 0, 2} becomes {1, 0, 2}, and {3, 0, 0, 0} is left as is. The array is
        /// replaced through ref, never edited in place. An empty array matches neither search and
        /// stays unchanged.
        /// </summary>
        private static void ResizeByteArray(ref byte[] data, int minResize)
        {
            int validZeroIndex = Array.FindIndex(data, b => { return b == 0; });
            int validIndex = Array.FindIndex(data, b => { return b != 0; });

            if (validZeroIndex == 0)
            {
                // An all-zero array keeps its last byte, so the result is never empty.
                if (validIndex == -1)
                {
                    List<byte> lstData = data.ToList<byte>();
                    lstData.RemoveRange(0, lstData.Count - 1);
                    data = lstData.ToArray();
                }
                else if (validIndex != -1)
                {
                    List<byte> lstData = data.ToList<byte>();
                    lstData.RemoveRange(0, validIndex);
                    data = lstData.ToArray();
                }
            }
        }

        /// <summary>
        /// Tests one item of an XblArray by tag. Without param, it only asks whether an element
        /// with tagId exists. With param, the first len bytes of the first such node are read,
        /// reversed if asked, as an Int32. One param value must equal it; two values form an
        /// inclusive range, so {10, 20} accepts 10 through 20. param entries must be boxed ints,
        /// and len must be at least 4 for ToInt32.
        /// </summary>
        internal static bool CheckArrayByTag(XblArray array, int indexArray, int tagId, object[] param = null, int len = -1, bool reverse = false, bool ignoreNullValues = true)
        {
            // An item never filled, or a null entry in it, is passed over, or fails the check when
            // ignoreNullValues is false.
            if (array.Items[indexArray] == null || array.Items[indexArray].Contains(null))
            {
                if (!ignoreNullValues)
                    return false;
                List<XblElement> present = (array.Items[indexArray] ?? new List<XblElement>()).Where(x => x != null).ToList();
                return CheckElementsByTag(present, tagId, param, len, reverse);
            }
            bool check = true;
            if (param != null)
            {
                byte[] content = new byte[len];
                
                // FindNodeByTag without param returns the first node with the tag. When none
                // exists, it returns null and the rawContent read throws. A len larger than
                // rawContent makes BlockCopy throw.
                Buffer.BlockCopy(FindNodeByTag(array, indexArray, tagId).rawContent, 0, content, 0, len);
                if (reverse)
                    Array.Reverse(content);

                if (param.Length > 1)
                {
                    // The value compared for every element is the one read above, so the result
                    // depends on the first matching node's bytes.
                    check = array.Items[indexArray].Exists(x => x.tagId == tagId
                                                       && BitConverter.ToInt32(content, 0) >= (int)param[0] && !(BitConverter.ToInt32(content, 0) > (int)param[1]));
                }
                else
                {
                    check = array.Items[indexArray].Exists(x => x.tagId == tagId
                                                       && BitConverter.ToInt32(content, 0) == (int)param[0]);
                }

            }
            else
            {
                check = array.Items[indexArray].Exists(x => x.tagId == tagId);
            }

            return check;
        }

        /// <summary>
        /// List form of CheckArrayByTag with the same value rules. Null entries fail the check when
        /// ignoreNullValues is false. Otherwise they are dropped into a new list, so the caller's
        /// list is not changed.
        /// </summary>
        internal static bool CheckElementsByTag(List<XblElement> elements, int tagId, object[] param = null, int len = -1, bool reverse = false, bool ignoreNullValues = true)
        {
            if (elements.Contains(null))
            {
                if (!ignoreNullValues)
                    return false;
                elements = elements.Where(x => x != null).ToList();
            }
            bool check = true;
            if (param != null)
            {
                byte[] content = new byte[len];
                Buffer.BlockCopy(FindNodeByTag(elements, tagId).rawContent, 0, content, 0, len);
                if (reverse)
                    Array.Reverse(content);

                if (param.Length > 1)
                {
                    check = elements.Exists(x => x.tagId == tagId
                                                       && BitConverter.ToInt32(content, 0) >= (int)param[0] && !(BitConverter.ToInt32(content, 0) > (int)param[1]));
                }
                else
                {
                    check = elements.Exists(x => x.tagId == tagId
                                                       && BitConverter.ToInt32(content, 0) == (int)param[0]);
                }
            }
            else
            {
                check = elements.Exists(x => x.tagId == tagId);
            }

            return check;
        }

        /// <summary>
        /// Returns the first element with tagId, further restricted by the value test when param is
        /// given, or null. A null item, or one holding null entries, returns null when
        /// ignoreNullValues is false; otherwise its non-null elements go to the list overload.
        /// </summary>
        internal static XblNode FindNodeByTag(XblArray array, int indexArray, int tagId, object[] param = null, int len = -1, bool reverse = false, bool ignoreNullValues = true)
        {
            if (array.Items[indexArray] == null || array.Items[indexArray].Contains(null))
            {
                if (!ignoreNullValues)
                    return null;
                List<XblElement> present = (array.Items[indexArray] ?? new List<XblElement>()).Where(x => x != null).ToList();
                return FindNodeByTag(present, tagId, param, len, reverse);
            }
            XblNode node = null;
            if (param != null)
            {

                byte[] content = new byte[len];
                // The inner call passes no param, so it takes the plain first-match path and
                // cannot recurse again.
                Buffer.BlockCopy(FindNodeByTag(array, indexArray, tagId).rawContent, 0, content, 0, len);
                if (reverse)
                    Array.Reverse(content);

                if (param.Length > 1)
                {
                    // Find returns an XblElement, which is cast to XblNode; a matching element
                    // that is not an XblNode makes the cast throw.
                    node = (XblNode)array.Items[indexArray].Find(x => x.tagId == tagId
                                                       && BitConverter.ToInt32(content, 0) >= (int)param[0] && !(BitConverter.ToInt32(content, 0) > (int)param[1]));
                }
                else
                {
                    node = (XblNode)array.Items[indexArray].Find(x => x.tagId == tagId
                                                       && BitConverter.ToInt32(content, 0) == (int)param[0]);
                }

            }
            else
            {
                node = (XblNode)array.Items[indexArray].Find(x => x.tagId == tagId);
            }
            return node;
        }

        /// <summary>
        /// The same search over a plain list. Null entries are filtered into a new list first when
        /// ignoreNullValues allows it, and the value is read from the first node carrying the tag.
        /// </summary>
        internal static XblNode FindNodeByTag(List<XblElement> elements, int tagId, object[] param = null, int len = -1, bool reverse = false, bool ignoreNullValues = true)
        {
            if (elements.Contains(null))
            {
                if (!ignoreNullValues)
                    return null;
                elements = elements.Where(x => x != null).ToList();
            }
            XblNode node = null;
            if (param != null)
            {

                byte[] content = new byte[len];
                Buffer.BlockCopy(FindNodeByTag(elements, tagId).rawContent, 0, content, 0, len);
                if (reverse)
                    Array.Reverse(content);

                if (param.Length > 1)
                {
                    node = (XblNode)elements.Find(x => x.tagId == tagId
                                                       && BitConverter.ToInt32(content, 0) >= (int)param[0] && !(BitConverter.ToInt32(content, 0) > (int)param[1]));
                }
                else
                {
                    node = (XblNode)elements.Find(x => x.tagId == tagId
                                                       && BitConverter.ToInt32(content, 0) == (int)param[0]);
                }
            }
            else
            {
                node = (XblNode)elements.Find(x => x.tagId == tagId);
            }
            return node;
        }
        #endregion

        #endregion

    }
}
