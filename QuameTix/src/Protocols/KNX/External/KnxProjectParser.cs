/*
 * Reads a zipped KNX project export and turns it into flat lists of communication objects and
 * group addresses. It extracts the archive into a folder under the system temp path and can unpack
 * inner password-protected archives. It picks a parsing schema from the tool version in the
 * project info file, then walks the project XML. Callers run InitializeKNXProject first, which
 * sets the temp path and NeedPassword. UnCompressFile then unpacks inner archives, LoadKNXProject
 * locates the project files and schema, and PopulateKNXObjects fills the lists. Flags, names,
 * sizes and datapoint types come from catalog XML files in the extracted tree, with values on the
 * project's own nodes taking precedence.
 */
using Ionic.Zip;
using QuameTix.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Protocols.KNX.External
{
    public class KnxProjectParser
    {
        /// <summary>
        /// A RefId whose first '_' segment starts with this prefix marks a module communication
        /// object; see GetComObjectCatalogXMLNodeSchema20.
        /// </summary>
        private const string MODULE_STRING = "MD-";

        public bool NeedPassword { get { return _needPassword; } }

        /// <summary>
        /// Meaningful only after LoadKNXProject has read the project info file.
        /// </summary>
        public KnxProjectSchema ProjectSchema { get { return _projectSchema; } }

        /// <summary>
        /// Filled by PopulateKNXObjects; entries hold link ids that the Extract helpers resolve
        /// against GAddresses.
        /// </summary>
        public List<KnxProjComObject> comObjects { get { return _comObjects; } }

        public List<KnxProjGroupAddress> GAddresses { get { return _addresses; } }


        /// <summary>
        /// True when the top level of the extracted outer archive holds at least one file ending in
        /// ".zip"; set by AssignNeedPasswordFlag.
        /// </summary>
        private bool _needPassword;

        private KnxProjectSchema _projectSchema;

        private string projFileName;
        /// <summary>
        /// Folder under tempPath whose name starts with "P-"; stays empty until LoadKNXProject
        /// finds one.
        /// </summary>
        private string projectPath = "";
        /// <summary>
        /// Extraction folder: the system temp path plus the project file name with its extension,
        /// so the same file name always maps to the same folder, which is deleted and rebuilt on
        /// each extraction.
        /// </summary>
        private string tempPath;

        /// <summary>
        /// Project data file, taken as the last file in projectPath whose name starts with "0";
        /// PopulateKNXObjects loads it.
        /// </summary>
        private string projectXMLfileName;

        /// <summary>
        /// Project info file (project.xml in any letter case); read for schema detection and again
        /// by ExtractGALevel.
        /// </summary>
        private string projectInfoXMLFile;

        private List<KnxProjComObject> _comObjects;

        private List<KnxProjGroupAddress> _addresses;

        /// <summary>
        /// Filled by FindDeviceInstanceNodes and reset only by InitializeKNXProject, so a second
        /// PopulateKNXObjects without it appends the same devices again.
        /// </summary>
        private List<XmlNode> deviceInstanceNodes;

        private List<XmlNode> groupAddressNodes;

        /// <summary>
        /// Cache of loaded catalog documents, created on first use and kept for the parser's
        /// lifetime; InitializeKNXProject does not clear it.
        /// </summary>
        private List<XmlDocument> catalogsXML;

        /// <summary>
        /// Set only by UnCompressFile; AssignNeedPasswordFlag opens its own local archive, so the
        /// first UnCompressFile call reopens and re-extracts the file.
        /// </summary>
        private ZipArchive zipProject;

        #region Notification Events

        /// <summary>
        /// Raised once per device instance during PopulateKNXObjects, with a progress string as the
        /// sender rather than this object.
        /// </summary>
        public event EventHandler IncrementImportData;

        #endregion

        public KnxProjectParser()
        {
        }

        /// <summary>
        /// Resets the node and result lists, computes tempPath and extracts the archive there.
        /// Example: a temp path ending in a separator plus a file name "house.zip" gives a folder
        /// named "house.zip" inside the temp folder. AssignNeedPasswordFlag catches its own
        /// exceptions, so any extraction problem comes back as FILE_NOT_FOUND. INVALID is reported
        /// only when building tempPath itself throws.
        /// </summary>
        public bool InitializeKNXProject(string _filename, out KnxProjectParserError error)
        {
            this.deviceInstanceNodes = new List<XmlNode>();
            this.groupAddressNodes = new List<XmlNode>();

            this._comObjects = new List<KnxProjComObject>();
            this._addresses = new List<KnxProjGroupAddress>();

            projFileName = _filename;

            try
            {
                tempPath = string.Format(@"{0}{1}", Path.GetTempPath(), Path.GetFileName(projFileName));

                // Cleared before extraction, so a failed extraction leaves it false rather than
                // holding the previous project's value.
                _needPassword = false;

                if (!AssignNeedPasswordFlag())
                {
                    error = KnxProjectParserError.FILE_NOT_FOUND;
                    return false;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(Resources.message_error, ex);

                error = KnxProjectParserError.INVALID;

                return false;
            }

            error = KnxProjectParserError.OK;

            return true;
        }

        /// <summary>
        /// Extracts the whole outer archive into tempPath and checks only its top-level files, not
        /// subfolders, for a name ending in ".zip" (case-sensitive). Any such inner archive is
        /// taken to need a password. Any exception is logged and gives false.
        /// </summary>
        private bool AssignNeedPasswordFlag()
        {
            try
            {
                ZipArchive zipProject = System.IO.Compression.ZipFile.Open(projFileName, ZipArchiveMode.Read);

                // Removes a folder left by an earlier run, because extracting onto files that
                // already exist throws.
                if (Directory.Exists(tempPath))
                {
                    Directory.Delete(tempPath, true);
                }

                ZipFileExtensions.ExtractToDirectory(zipProject, tempPath);

                if (Directory.GetFiles(tempPath).Any(file => file.EndsWith(".zip")))
                {
                    _needPassword = true;
                }
                else
                {
                    _needPassword = false;
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);

                return false;
            }
        }

        /// <summary>
        /// Locates the project folder and files inside the extracted tree, then sets
        /// _projectSchema. It must follow extraction, and must follow UnCompressFile when the
        /// project folder sits in an inner archive. When several entries match, the last one
        /// enumerated wins.
        /// </summary>
        public bool LoadKNXProject()
        {
            try
            {
                // Only top-level folders are scanned. An inner archive unpacked by UnCompressFile
                // lands beside its .zip, so "P-1234.zip" becomes folder "P-1234", which this loop
                // finds.
                foreach (string dir in Directory.GetDirectories(tempPath))
                {
                    if (Path.GetFileName(dir).StartsWith("P-"))
                    {
                        projectPath = dir;
                    }
                }

                // With no P- folder, projectPath is still empty and GetFiles throws, so the method
                // logs the error and returns false.
                foreach (string dir in Directory.GetFiles(projectPath))
                {
                    if (Path.GetFileName(dir).StartsWith(@"0"))
                    {
                        projectXMLfileName = dir;
                    }
                    else if (Path.GetFileName(dir).ToUpper() == @"PROJECT.XML")
                    {
                        projectInfoXMLFile = dir;
                    }
                }

                // The boolean result is not checked here. A failed schema read is logged inside
                // LoadProjectSchema, this method still returns true, and _projectSchema keeps its
                // earlier value.
                LoadProjectSchema(projectInfoXMLFile);

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);

                return false;
            }
        }

        /// <summary>
        /// Picks the parsing schema from the ToolVersion attribute of the document's node at index
        /// 1. Examples: "5.6.1" gives SCHEMA_16, "5.7" or "6.0.4" gives SCHEMA_20, and "6.1" or
        /// higher gives SCHEMA_22. A missing attribute, or a value Version cannot parse such as a
        /// single number, throws; the error is logged and the method returns false.
        /// </summary>
        private bool LoadProjectSchema(string projectInfoXMLFile)
        {
            try
            {
                XmlDocument projectInfoXML = new XmlDocument();
                projectInfoXML.Load(projectInfoXMLFile);

                // Check ETS version
                Version projectInfoVersion = new Version(projectInfoXML.ChildNodes[1].Attributes["ToolVersion"].Value);
                Version minimumSchema20ETSVersion = new Version("5.7");

                if (projectInfoVersion >= minimumSchema20ETSVersion)
                {
                    if (projectInfoVersion >= new Version("6.1"))
                    {
                        _projectSchema = KnxProjectSchema.SCHEMA_22;
                    }
                    else
                    {
                        _projectSchema = KnxProjectSchema.SCHEMA_20;
                    }
                }
                else
                {
                    _projectSchema = KnxProjectSchema.SCHEMA_16;
                }

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);

                return false;
            }
        }

        /// <summary>
        /// Unpacks every top-level .zip in tempPath into a sibling folder named after it without
        /// the extension. Each inner archive is first tried with the password as given. If that
        /// extraction throws for any reason, the password is replaced by its derived form from
        /// GetEncodedPassword and extraction is retried. A second failure logs the error and
        /// returns UNCOMPRESS_FILE.
        /// </summary>
        public bool UnCompressFile(string password, out KnxProjectParserError err)
        {
            try
            {
                // zipProject is null on the first call, so the outer archive is extracted again
                // here, wiping tempPath. Later calls reuse the tree already on disk.
                if (zipProject == null)
                {
                    zipProject = System.IO.Compression.ZipFile.Open(projFileName, ZipArchiveMode.Read);

                    if (Directory.Exists(tempPath))
                    {
                        Directory.Delete(tempPath, true);
                    }

                    ZipFileExtensions.ExtractToDirectory(zipProject, tempPath);
                }
                foreach (string fi in Directory.GetFiles(tempPath))
                {
                    if (Path.GetFileName(fi).EndsWith(".zip"))
                    {
                        try
                        {
                            Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(fi);

                            try
                            {
                                zip.Password = password;
                                // The Substring drops the four-character ".zip" suffix, so
                                // "...\P-1234.zip" is extracted into "...\P-1234".
                                ExtractAllInsideDirectory(zip, fi.Substring(0, fi.Length - 4));
                            }
                            catch (Exception)
                            {
                                password = GetEncodedPassword(password);
                                zip.Password = password;
                                ExtractAllInsideDirectory(zip, fi.Substring(0, fi.Length - 4));
                            }
                        }
                        catch (Exception ex)
                        {
                            SessionLog.WriteError(ex);

                            err = KnxProjectParserError.UNCOMPRESS_FILE;
                            return false;
                        }
                    }
                }

                err = KnxProjectParserError.OK;

                return true;
            }
            catch
            {
                err = KnxProjectParserError.UNCOMPRESS_FILE;

                return false;
            }
        }

        /// <summary>
        /// Resolves every entry name against the normalized target folder (trailing separators
        /// trimmed, then exactly one added). If any entry resolves outside that folder, it throws
        /// IOException before anything is written; ExtractAll runs only when all entries pass.
        /// Example: with target "C:\T\P-1", entry "../x.xml" resolves to "C:\T\x.xml", fails the
        /// prefix test and aborts the whole extraction. In UnCompressFile that exception also
        /// triggers the retry with the derived password.
        /// </summary>
        private static void ExtractAllInsideDirectory(Ionic.Zip.ZipFile zip, string targetDirectory)
        {
            string basePath = Path.GetFullPath(targetDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

            foreach (ZipEntry entry in zip.Entries)
            {
                string entryPath = Path.GetFullPath(Path.Combine(basePath, entry.FileName));

                // The second test lets through an entry that resolves to the target folder itself,
                // whose full path lacks the trailing separator.
                if (!entryPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(entryPath + Path.DirectorySeparatorChar, basePath, StringComparison.OrdinalIgnoreCase))
                {
                    throw new IOException(string.Format("Archive entry '{0}' is outside the target directory.", entry.FileName));
                }
            }

            zip.ExtractAll(targetDirectory);
        }

        /// <summary>
        /// Derives an alternative password with PBKDF2 (Rfc2898DeriveBytes). It uses the password's
        /// UTF-16LE bytes, a fixed ASCII salt, 65536 iterations of HMAC-SHA256 and 32 output bytes,
        /// returned as Base64, which is always 44 characters. UnCompressFile calls it only after
        /// the password as given fails.
        /// </summary>
        private string GetEncodedPassword(string password)
        {
            return Convert.ToBase64String(new Rfc2898DeriveBytes(Encoding.Unicode.GetBytes(password), Encoding.ASCII.GetBytes("21.project.ets.knx.org"), 65536, HashAlgorithmName.SHA256).GetBytes(32));
        }

        /// <summary>
        /// Loads the project data file, turns every device instance into entries of _comObjects,
        /// then every group address into _addresses. Errors on single communication objects are
        /// absorbed in ProcessThisDeviceNode. An error in a device's own attributes or in any group
        /// address node reaches this catch. That aborts the rest and returns false, and entries
        /// already added stay in the lists.
        /// </summary>
        public bool PopulateKNXObjects()
        {
            // The delegate is read once, so the same subscribers are notified for the whole run.
            var handler = IncrementImportData;
            int counter = 0;

            try
            {
                XmlDocument projectXML = new XmlDocument();
                projectXML.Load(projectXMLfileName);

                GetDeviceInstanceNodes(projectXML);

                foreach (XmlNode deviceInstance in this.deviceInstanceNodes)
                {
                    if (handler != null)
                    {
                        // The sender is the string "current;total;0", e.g. "3;12;0" for the third
                        // of twelve devices. counter is incremented before formatting, so it runs
                        // from 1 to the total.
                        handler(string.Format(@"{0};{1};{2}", ++counter, this.deviceInstanceNodes.Count, 0), new EventArgs());
                    }

                    ProcessThisDeviceNode(deviceInstance);
                }

                // Group addresses are read after devices because communication objects store only
                // link ids, which are resolved later against _addresses.
                GetGroupAddressNodes(projectXML);

                foreach (XmlNode node in this.groupAddressNodes)
                {
                    ProcessThisGANode(node);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds one group address from a GroupAddress node. Address is parsed as a decimal
        /// UInt16, so a non-numeric value or one above 65535 throws. Id becomes Index, the node's
        /// Name becomes GaName and the parent's Name becomes GsName. A missing Address, Id or Name,
        /// or a parent without Name, throws and aborts PopulateKNXObjects.
        /// </summary>
        private void ProcessThisGANode(XmlNode node)
        {
            KnxProjGroupAddress gAddress = new KnxProjGroupAddress();

            gAddress.Address = Convert.ToUInt16(node.Attributes["Address"].Value);
            gAddress.Index = node.Attributes["Id"].Value;
            gAddress.GaName = node.Attributes["Name"].Value;
            gAddress.GsName = node.ParentNode.Attributes["Name"].Value;
            // Unlike the parent lookup, a grandparent without a Name attribute does not throw;
            // GpName becomes empty.
            if (node.ParentNode.ParentNode.Attributes["Name"] != null)
            {
                gAddress.GpName = node.ParentNode.ParentNode.Attributes["Name"].Value;
            }
            else
            {
                gAddress.GpName = "";
            }
            // Without a DatapointType attribute, DataType keeps the type's default value;
            // GetValueFromKNXProjDPTType reads it.
            if (node.Attributes["DatapointType"] != null)
            {
                gAddress.DataType = node.Attributes["DatapointType"].Value;
            }

            _addresses.Add(gAddress);
        }

        /// <summary>
        /// Reads the device's required Hardware2ProgramRefId; a missing one throws out to
        /// PopulateKNXObjects. It then processes each child of the first ComObjectInstanceRefs node
        /// found anywhere below the device. A device without such a node adds nothing.
        /// </summary>
        private void ProcessThisDeviceNode(XmlNode deviceInstance)
        {
            // saving  Hardware2Program Id to extract manufacturer catalog file
            string hardware2ProgramRefId = deviceInstance.Attributes["Hardware2ProgramRefId"].Value;

            XmlNode comObjectInstanceRefs = GetSpecificNode(deviceInstance, "ComObjectInstanceRefs");

            if (comObjectInstanceRefs != null)
            {
                foreach (XmlNode comObjectProjectNode in comObjectInstanceRefs.ChildNodes)
                {
                    // A failure on one communication object is logged, and only that object is
                    // skipped.
                    try
                    {
                        ProcessThisComObjectInstanceRef(comObjectProjectNode, hardware2ProgramRefId);
                    }
                    catch (Exception ex)
                    {
                        SessionLog.WriteError(ex);
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Builds at most one KnxProjComObject from a project instance node and appends it to
        /// _comObjects. Values are layered: the catalog ComObject first, then the catalog
        /// ComObjectRef for schema 2.0 modules, then the project node's own attributes, so the most
        /// specific source wins. Schema 1.6 adds only nodes whose first child is Connectors; schema
        /// 2.0/2.2 adds only nodes with a Links attribute. Anything that throws, such as a missing
        /// catalog file or node, skips this object via ProcessThisDeviceNode.
        /// </summary>
        private void ProcessThisComObjectInstanceRef(XmlNode comObjectProjectNode, string hardware2ProgramRefId)
        {
            bool W = false;
            bool R = false;
            bool C = false;
            bool T = false;
            bool U = false;
            bool Ri = false;
            string desc = "";
            string text = "";
            string size = "";
            string dataType = "";
            string sendingName = "";

            List<string> listeningName = new List<string>();

            bool isModule = false;

            // From project instance get ComObject name
            string comObjectRef = comObjectProjectNode.Attributes["RefId"].Value;
            // This runs for every schema, so a RefId without "_R" throws here and skips the object
            // even under schema 2.0, where the name is not otherwise used.
            string comObjectName = GetComObjectName(comObjectRef);

            switch (this._projectSchema)
            {
                case KnxProjectSchema.SCHEMA_16:
                    if (comObjectProjectNode.HasChildNodes && comObjectProjectNode.FirstChild.Name == "Connectors")
                    {
                        #region Schema 1.6

                        string catalogPath = "";

                        // Uses the first top-level folder in tempPath whose name is a prefix of
                        // the object name. With no match, catalogPath stays empty and the catalog
                        // file listing throws.
                        foreach (string dirName in Directory.GetDirectories(tempPath))
                        {
                            if (comObjectName.StartsWith(Path.GetFileName(dirName)))
                            {
                                catalogPath = dirName;
                                break;
                            }
                        }

                        var catalogObject = GetComObjectCatalogXMLNode(catalogPath, comObjectName);

                        // A catalog flag counts as set only when its value is exactly "Enabled"; a
                        // missing flag attribute throws.
                        W = (catalogObject.Attributes["WriteFlag"].Value == "Enabled");
                        R = (catalogObject.Attributes["ReadFlag"].Value == "Enabled");
                        C = (catalogObject.Attributes["CommunicationFlag"].Value == "Enabled");
                        T = (catalogObject.Attributes["TransmitFlag"].Value == "Enabled");
                        U = (catalogObject.Attributes["UpdateFlag"].Value == "Enabled");
                        Ri = (catalogObject.Attributes["ReadOnInitFlag"].Value == "Enabled");

                        desc = catalogObject.Attributes["Name"].Value;
                        if (catalogObject.Attributes["ObjectSize"] != null)
                        {
                            size = catalogObject.Attributes["ObjectSize"].Value;
                        }
                        if (catalogObject.Attributes["DatapointType"] != null)
                        {
                            dataType = catalogObject.Attributes["DatapointType"].Value;
                        }

                        // Project attributes then override the catalog: present and non-empty sets
                        // the flag, present and empty clears it, absent keeps the catalog value.
                        // Example: catalog WriteFlag "Enabled" with project WriteFlag "" ends as
                        // false.
                        W = UpdateFlagStatusFromProject(comObjectProjectNode, "WriteFlag", W);
                        R = UpdateFlagStatusFromProject(comObjectProjectNode, "ReadFlag", R);
                        C = UpdateFlagStatusFromProject(comObjectProjectNode, "CommunicationFlag", C);
                        T = UpdateFlagStatusFromProject(comObjectProjectNode, "TransmitFlag", T);
                        U = UpdateFlagStatusFromProject(comObjectProjectNode, "UpdateFlag", U);
                        Ri = UpdateFlagStatusFromProject(comObjectProjectNode, "ReadOnInitFlag", Ri);

                        if (comObjectProjectNode.Attributes["DatapointType"] != null)
                        {
                            dataType = comObjectProjectNode.Attributes["DatapointType"].Value;
                        }

                        // The first Send element anywhere below the node gives the sending link.
                        // Without one, the attribute access throws and the object is skipped.
                        XmlNode sendingNode = GetSpecificNode(comObjectProjectNode, "Send");
                        sendingName = sendingNode.Attributes["GroupAddressRefId"].Value;

                        // Every Receive element below the node adds a listening link, in document
                        // order.
                        List<XmlNode> listeningNodes = GetSpecificNodeList(comObjectProjectNode, "Receive");

                        foreach (XmlNode listeningNode in listeningNodes)
                        {
                            listeningName.Add(listeningNode.Attributes["GroupAddressRefId"].Value);
                        }

                        KnxProjComObject comObject = new KnxProjComObject();
                        comObject.W = W;
                        comObject.R = R;
                        comObject.CommEnabled = C;
                        comObject.Ri = Ri;
                        comObject.T = T;
                        comObject.U = U;
                        comObject.Description = desc;
                        comObject.DataType = dataType;
                        comObject.ObjectSize = size;
                        comObject.SendingName = sendingName;
                        comObject.ListeningName = listeningName;

                        _comObjects.Add(comObject);

                        #endregion
                    }
                    break;

                case KnxProjectSchema.SCHEMA_20:
                case KnxProjectSchema.SCHEMA_22: // Same parsing to version 2.0
                    #region Schema 2.0
                    if (comObjectProjectNode.Attributes["Links"] != null) // To exclude non link ComObjects
                    {
                        string linkInfo = comObjectProjectNode.Attributes["Links"].Value.ToString();

                        // Links is split on single spaces: "A B C" makes A the sending link and B
                        // and C the listening links.
                        string[] linksAddresses = linkInfo.Split(' ');

                        // The catalog folder is the top-level folder named exactly like the
                        // hardware id's text before the first '_'. When none exists, the null path
                        // makes the catalog lookup throw and the object is skipped.
                        string catalogPath = GetCatalogPathFromHardware2ProgramRefId(hardware2ProgramRefId);

                        XmlDocument catalogXML;

                        string expectedFileName;

                        var catalogObject = GetComObjectCatalogXMLNodeSchema20(catalogPath, hardware2ProgramRefId, comObjectProjectNode, out isModule, out catalogXML, out expectedFileName);

                        W = (catalogObject.Attributes["WriteFlag"].Value == "Enabled");
                        R = (catalogObject.Attributes["ReadFlag"].Value == "Enabled");
                        C = (catalogObject.Attributes["CommunicationFlag"].Value == "Enabled");
                        T = (catalogObject.Attributes["TransmitFlag"].Value == "Enabled");
                        U = (catalogObject.Attributes["UpdateFlag"].Value == "Enabled");
                        Ri = (catalogObject.Attributes["ReadOnInitFlag"].Value == "Enabled");

                        desc = catalogObject.Attributes["Name"].Value;
                        if (catalogObject.Attributes["Text"] != null)
                        {
                            text = catalogObject.Attributes["Text"].Value;
                        }
                        if (catalogObject.Attributes["ObjectSize"] != null)
                        {
                            size = catalogObject.Attributes["ObjectSize"].Value;
                        }
                        if (catalogObject.Attributes["DatapointType"] != null)
                        {
                            dataType = catalogObject.Attributes["DatapointType"].Value;
                        }

                        // Only module objects get this middle layer, from the catalog's
                        // ComObjectRef, whose id adds the RefId's fourth and fifth segments.
                        if (isModule)
                        {
                            XmlNode comObjectXMLInCatalog = GetComObjectRefNodeSchema20(expectedFileName, comObjectProjectNode, ref catalogXML);

                            W = UpdateFlagStatusFromProject(comObjectXMLInCatalog, "WriteFlag", W);
                            R = UpdateFlagStatusFromProject(comObjectXMLInCatalog, "ReadFlag", R);
                            C = UpdateFlagStatusFromProject(comObjectXMLInCatalog, "CommunicationFlag", C);
                            T = UpdateFlagStatusFromProject(comObjectXMLInCatalog, "TransmitFlag", T);
                            U = UpdateFlagStatusFromProject(comObjectXMLInCatalog, "UpdateFlag", U);
                            Ri = UpdateFlagStatusFromProject(comObjectXMLInCatalog, "ReadOnInitFlag", Ri);

                            if (comObjectXMLInCatalog.Attributes["Name"] != null)
                            {
                                desc = comObjectXMLInCatalog.Attributes["Name"].Value;
                            }
                            if (comObjectXMLInCatalog.Attributes["Text"] != null)
                            {
                                text = comObjectXMLInCatalog.Attributes["Text"].Value;
                            }
                            if (comObjectXMLInCatalog.Attributes["ObjectSize"] != null)
                            {
                                size = comObjectXMLInCatalog.Attributes["ObjectSize"].Value;
                            }
                            if (comObjectXMLInCatalog.Attributes["DatapointType"] != null)
                            {
                                dataType = comObjectXMLInCatalog.Attributes["DatapointType"].Value;
                            }
                        }

                        // Project attributes are applied last in both branches, so they override
                        // both catalog layers.
                        W = UpdateFlagStatusFromProject(comObjectProjectNode, "WriteFlag", W);
                        R = UpdateFlagStatusFromProject(comObjectProjectNode, "ReadFlag", R);
                        C = UpdateFlagStatusFromProject(comObjectProjectNode, "CommunicationFlag", C);
                        T = UpdateFlagStatusFromProject(comObjectProjectNode, "TransmitFlag", T);
                        U = UpdateFlagStatusFromProject(comObjectProjectNode, "UpdateFlag", U);
                        Ri = UpdateFlagStatusFromProject(comObjectProjectNode, "ReadOnInitFlag", Ri);

                        if (comObjectProjectNode.Attributes["Name"] != null)
                        {
                            desc = comObjectProjectNode.Attributes["Name"].Value;
                        }
                        if (comObjectProjectNode.Attributes["Text"] != null)
                        {
                            text = comObjectProjectNode.Attributes["Text"].Value;
                        }
                        if (comObjectProjectNode.Attributes["ObjectSize"] != null)
                        {
                            size = comObjectProjectNode.Attributes["ObjectSize"].Value;
                        }
                        if (comObjectProjectNode.Attributes["DatapointType"] != null)
                        {
                            dataType = comObjectProjectNode.Attributes["DatapointType"].Value;
                        }

                        sendingName = linksAddresses[0];

                        if (linksAddresses.Length > 1)
                        {
                            for (int i = 1; i < linksAddresses.Length; i++)
                            {
                                listeningName.Add(linksAddresses[i]);
                            }
                        }

                        KnxProjComObject comObject = new KnxProjComObject();
                        comObject.W = W;
                        comObject.R = R;
                        comObject.CommEnabled = C;
                        comObject.Ri = Ri;
                        comObject.T = T;
                        comObject.U = U;
                        // Name wins over Text; Text is used only when the final name is null or
                        // empty, so Name "" with Text "Switch" gives "Switch".
                        comObject.Description = string.IsNullOrEmpty(desc) ? text : desc;
                        comObject.DataType = dataType;
                        comObject.ObjectSize = size;
                        comObject.SendingName = sendingName;
                        comObject.ListeningName = listeningName;

                        _comObjects.Add(comObject);
                    }
                    #endregion
                    break;
            }
        }

        /// <summary>
        /// Finds the group address for a link id and formats its numeric Address with JalvirixKnx
        /// at the given level. Schema 1.6 compares the whole Index. Schema 2.0/2.2 compares only
        /// the part after the first '_', so Index "X_GA-7" matches link "GA-7". Returns "" when
        /// nothing matches or the schema is none of the three. Under schema 2.0/2.2, an Index
        /// without '_' makes Split(...)[1] throw, and this method does not catch it.
        /// </summary>
        internal string ExtractGAValueOfThisAddress(List<KnxProjGroupAddress> gAddresses, string sendingName, int level)
        {
            int index;

            switch (this._projectSchema)
            {
                case KnxProjectSchema.SCHEMA_16:
                    index = gAddresses.FindIndex(x => x.Index == sendingName);

                    if (index != -1)
                    {
                        return JalvirixKnx.ConvertKNXAddressToString(gAddresses[index].Address, level, false);
                    }

                    return "";

                case KnxProjectSchema.SCHEMA_20:
                case KnxProjectSchema.SCHEMA_22: // Same parsing in version 2.0
                    index = gAddresses.FindIndex(x => x.Index.Split('_')[1] == sendingName);

                    if (index != -1)
                    {
                        return JalvirixKnx.ConvertKNXAddressToString(gAddresses[index].Address, level, false);
                    }

                    return "";
            }

            return "";
        }

        /// <summary>
        /// Formats each listening link with ExtractGAValueOfThisAddress and joins the results with
        /// ", ". The separator is added only once the result is non-empty, so unresolved links
        /// before the first resolved one leave no trace in the text.
        /// </summary>
        internal string ExtractSendingAddresses(List<KnxProjGroupAddress> gAddresses, List<string> listeningName, int level)
        {
            string address = "";

            foreach (string sendingName in listeningName)
            {                
                if (address != "")
                {
                    address += ", ";
                }

                address += ExtractGAValueOfThisAddress(gAddresses, sendingName, level);
            }

            return address;
        }

        /// <summary>
        /// Returns the GpName of the first group address matching the link id, using the same
        /// per-schema rule as ExtractGAValueOfThisAddress; returns "" when none matches.
        /// </summary>
        internal string ExtractGPNameOfThisAddress(List<KnxProjGroupAddress> gAddresses, string sendingName)
        {
            switch (this._projectSchema)
            {
                case KnxProjectSchema.SCHEMA_16:
                    foreach (KnxProjGroupAddress gAddress in gAddresses)
                    {
                        if (sendingName == gAddress.Index)
                        {
                            return gAddress.GpName;
                        }
                    }

                    break;

                case KnxProjectSchema.SCHEMA_20:
                case KnxProjectSchema.SCHEMA_22: // Same parsing in version 2.0

                    foreach (KnxProjGroupAddress gAddress in gAddresses)
                    {
                        var parseSendingName = gAddress.Index.Split('_')[1];
                        
                        if (sendingName == parseSendingName)
                        {
                            return gAddress.GpName;
                        }
                    }
                    break;
            }

            return "";
        }

        /// <summary>
        /// Same lookup as ExtractGPNameOfThisAddress, returning the GsName (the parent's name) of
        /// the first match, or "".
        /// </summary>
        internal string ExtractGSNameOfThisAddress(List<KnxProjGroupAddress> gAddresses, string sendingName)
        {
            switch (this._projectSchema)
            {
                case KnxProjectSchema.SCHEMA_16:
                    foreach (KnxProjGroupAddress gAddress in gAddresses)
                    {
                        if (sendingName == gAddress.Index)
                        {
                            return gAddress.GsName;
                        }
                    }

                    break;

                case KnxProjectSchema.SCHEMA_20:
                case KnxProjectSchema.SCHEMA_22: // Same parsing in version 2.0

                    foreach (KnxProjGroupAddress gAddress in gAddresses)
                    {
                        var parseSendingName = gAddress.Index.Split('_')[1];
                        if (sendingName == parseSendingName)
                        {
                            return gAddress.GsName;
                        }
                    }
                    break;
            }

            return "";
        }

        /// <summary>
        /// Same lookup as ExtractGPNameOfThisAddress, returning the address's own GaName of the
        /// first match, or "".
        /// </summary>
        internal string ExtractGANameOfThisAddress(List<KnxProjGroupAddress> gAddresses, string sendingName)
        {
            switch (this._projectSchema)
            {
                case KnxProjectSchema.SCHEMA_16:
                    foreach (KnxProjGroupAddress gAddress in gAddresses)
                    {
                        if (sendingName == gAddress.Index)
                        {
                            return gAddress.GaName;
                        }
                    }

                    break;

                case KnxProjectSchema.SCHEMA_20:
                case KnxProjectSchema.SCHEMA_22: // Same parsing in version 2.0

                    foreach (KnxProjGroupAddress gAddress in gAddresses)
                    {
                        var parseSendingName = gAddress.Index.Split('_')[1];
                        
                        if (sendingName == parseSendingName)
                        {
                            return gAddress.GaName;
                        }
                    }
                    break;
            }

            return "";
        }

        /// <summary>
        /// Turns a datapoint type id into "main.sub: description". An empty objectDataType falls
        /// back to the DataType of the linked group address. When that address or the schema is not
        /// found, the fixed "1.001: switch" is returned. Example: "DPST-9-1" becomes "9-1", so main
        /// 9 and sub 1 give "9.001"; "DPT-5" gives "5.x". Any parse failure, such as a non-numeric
        /// part, is logged and returns null.
        /// </summary>
        internal string GetValueFromKNXProjDPTType(string objectDataType, string sendingName, List<KnxProjGroupAddress> gAddresses)
        {
            try
            {
                string strvalue;

                // If no data type, find his linked GA data type 
                if (objectDataType == "")
                {
                    int index;

                    switch (this._projectSchema)
                    {
                        case KnxProjectSchema.SCHEMA_16:
                            index = gAddresses.FindIndex(x => x.Index == sendingName);

                            if (index != -1)
                            {
                                strvalue = gAddresses[index].DataType;
                            }
                            else
                            {
                                return "1.001: switch";
                            }

                            break;

                        case KnxProjectSchema.SCHEMA_20:
                        case KnxProjectSchema.SCHEMA_22: // Same parsing in version 2.0

                            index = gAddresses.FindIndex(x => x.Index.Split('_')[1] == sendingName);
                            if (index != -1)
                            {
                                strvalue = gAddresses[index].DataType;
                            }
                            else
                            {
                                return "1.001: switch";
                            }

                            break;

                        default:
                            return "1.001: switch";
                    }
                }
                else
                {
                    strvalue = objectDataType;
                }

                // DPST is tested first because every string containing "DPST" also contains "DPT".
                // The fixed lengths 5 and 4 assume the prefix and its '-' open the string.
                if (strvalue.Contains("DPST"))
                {
                    strvalue = strvalue.Substring(5, strvalue.Length - 5);
                }
                else if (strvalue.Contains("DPT"))
                {
                    strvalue = strvalue.Substring(4, strvalue.Length - 4);
                }

                int knxProjMainValue;
                int knxProjSubValue;

                string[] strArray = strvalue.Split('-');

                knxProjMainValue = Convert.ToInt32(strArray[0]);

                if (strArray.Length > 1)
                {
                    // The sub value is everything after the first '-', so "9-1" gives 1, which
                    // padding to three digits turns into "9.001".
                    knxProjSubValue = Convert.ToInt32(strvalue.Substring(strvalue.IndexOf("-") + 1, strvalue.Length - strvalue.IndexOf("-") - 1));
                }
                else
                {
                    knxProjSubValue = -1;
                }

                if (knxProjSubValue != -1)
                {
                    strvalue = knxProjMainValue.ToString() + "." + knxProjSubValue.ToString().PadLeft(3, '0');
                }
                else
                {
                    strvalue = knxProjMainValue.ToString() + ".x";
                }

                string desc = JalvirixKnx.GetDPTDescriptionFromValueString(strvalue);
                // When the exact value has no description, a default for the main number is tried.
                // If one is found, the value is widened to "main.x", e.g. "9.999" becomes "9.x".
                if (desc == null) // no match, look for defaults to retrieve description
                {
                    desc = JalvirixKnx.GetDefaultDPTDesciption(strvalue);
                    if (desc != null)
                    {
                        strvalue = strvalue.Split('.')[0] + ".x";
                    }
                }

                // A disabled type keeps its value but loses its description, giving e.g. "9.001:
                // ", since concatenating null adds nothing.
                if (!JalvirixKnx.IsEnabledDPT(strvalue)) // whether knxValue is valid or we are using default, it must be enabled
                    desc = null;

                strvalue = strvalue + ": " + desc;
                return strvalue;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error parsing DPTValue", ex);
                return null;
            }

        }

        /// <summary>
        /// Maps an object size to a default datapoint type through JalvirixKnx and formats it as
        /// "value: description", with the description left blank when the type is not enabled.
        /// Returns null when the size has no default or a call throws.
        /// </summary>
        internal string GetValueFromKNXProjObjSize(string objectSize, string sendingName, List<KnxProjGroupAddress> gAddresses)
        {
            try
            {
                string knxValue = JalvirixKnx.getDefaulDPTFromObjectSize(objectSize);
                if (knxValue == null)
                    return null;

                string desc = JalvirixKnx.GetDPTDescriptionFromValueString(knxValue);
                if (!JalvirixKnx.IsEnabledDPT(knxValue)) // whether knxValue is valid or we are using default, it must be enabled
                    desc = null;

                knxValue = knxValue + ": " + desc;
                return knxValue;

            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error parsing DPTValue", ex);
                return null;
            }

        }

        /// <summary>
        /// Compares the text before the hardware id's first '_' exactly and case-sensitively with
        /// each top-level folder name, so "AB_CD_EF" looks for folder "AB". Returns null when no
        /// folder matches.
        /// </summary>
        private string GetCatalogPathFromHardware2ProgramRefId(string hardware2ProgramRefId)
        {
            string tempFileName = hardware2ProgramRefId.Split('_')[0];

            foreach (string dirName in Directory.GetDirectories(tempPath))
            {
                if (tempFileName == Path.GetFileName(dirName))
                {
                    return dirName;
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first, pre-order search below the given node, which is not itself tested. Returns
        /// the first descendant with that name, or null.
        /// </summary>
        private XmlNode GetSpecificNode(XmlNode comObjectProjectNode, string nodeName)
        {
            foreach (XmlNode childNode in comObjectProjectNode.ChildNodes)
            {
                if (childNode.Name == nodeName)
                {
                    return childNode;
                }
                else
                {
                    XmlNode node = GetSpecificNode(childNode, nodeName);

                    if (node != null)
                    {
                        return node;
                    }
                    continue;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects every descendant with that name in document order. It does not search inside a
        /// matched node, so a match nested in another match is not returned.
        /// </summary>
        private List<XmlNode> GetSpecificNodeList(XmlNode comObjectProjectNode, string nodeName)
        {
            List<XmlNode> nodes = new List<XmlNode>();

            foreach (XmlNode childNode in comObjectProjectNode.ChildNodes)
            {
                if (childNode.Name == nodeName)
                {
                    nodes.Add(childNode);
                }
                else
                {
                    List<XmlNode> returnedNodes = GetSpecificNodeList(childNode, nodeName);

                    if (returnedNodes.Count > 0)
                    {
                        nodes = nodes.Concat(returnedNodes).ToList();
                    }
                    continue;
                }
            }

            return nodes;
        }

        /// <summary>
        /// Returns the flag unchanged when the attribute is absent; otherwise false for an empty
        /// value and true for any other value.
        /// </summary>
        private bool UpdateFlagStatusFromProject(XmlNode comObjectProjectNode, string flagName, bool flag)
        {
            if (comObjectProjectNode.Attributes[flagName] != null)
            {
                if (comObjectProjectNode.Attributes[flagName].Value == "")
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
            }

            return flag;
        }

        /// <summary>
        /// Schema 1.6 catalog lookup. It takes the first file in catalogPath whose name minus its
        /// last four characters (such as ".xml") is a prefix of the object name. It loads that file
        /// through the cache and searches it for a ComObject whose Id equals the name.
        /// </summary>
        private XmlNode GetComObjectCatalogXMLNode(string catalogPath, string comObjectName)
        {
            string catalogName = "";

            foreach (string catalogFile in Directory.GetFiles(catalogPath))
            {
                string catalogThis = Path.GetFileName(catalogFile);

                catalogThis = catalogThis.Substring(0, catalogThis.Length - 4);

                if (catalogThis.StartsWith(catalogThis))
                {
                    if (comObjectName.StartsWith(catalogThis))
                    {
                        catalogName = catalogFile;
                        break;
                    }
                }
            }

            XmlDocument catalog = GetCatalogFromFilePath(catalogName);

            return FindComObjectNode(catalog.ChildNodes, comObjectName);
        }

        /// <summary>
        /// Builds the catalog file name and the ComObject id from the hardware id and the RefId.
        /// Example: hardware id "AA_BB_HP-1-2-3-O4" gives product "HP-1-2-3-O4", then file name
        /// "AA_A-1-2-3-O4". A fifth '-' part is kept only when it starts with "O". RefId "X_..."
        /// gives id "AA_A-1-2-3-O4_X"; module RefId "MD-1_p_q_Z" gives "..._MD-1_Z". Fewer than
        /// three '_' parts or four '-' parts throws.
        /// </summary>
        private XmlNode GetComObjectCatalogXMLNodeSchema20(string catalogPath, string hardware2ProgramRefId, XmlNode comObjectProjectNode, out bool isModule, out XmlDocument catalogXML, out string expectedFileName)
        {
            catalogXML = new XmlDocument();
            string[] hardwareSplits = hardware2ProgramRefId.Split('_');

            string[] productRefSplit = hardwareSplits[2].Split('-');

            string productRef = productRefSplit[0] + "-" + productRefSplit[1] + "-" + productRefSplit[2] + "-" + productRefSplit[3];

            if (productRefSplit.Length > 4)
            {
                if (productRefSplit[4].StartsWith("O"))
                {
                    productRef += "-" + productRefSplit[4];
                }
            }

            // Replace changes every "HP" in the product part, not only the leading one.
            expectedFileName = hardwareSplits[0] + "_" + productRef.Replace("HP", "A");
            string catalogName = "";

            foreach (string catalogFile in Directory.GetFiles(catalogPath))
            {
                // Compared without extension and case-sensitively; the first matching file wins.
                string catalogThis = Path.GetFileNameWithoutExtension(catalogFile);

                if (catalogThis == expectedFileName)
                {
                    catalogName = catalogFile;
                    break;
                }
            }

            catalogXML = GetCatalogFromFilePath(catalogName);

            // A RefId counts as a module when its first '_' segment starts with MODULE_STRING; the
            // out value tells the caller to apply the ComObjectRef layer.
            isModule = comObjectProjectNode.Attributes["RefId"].Value.Split('_')[0].StartsWith(MODULE_STRING);

            string expectedID;

            if (!isModule)
            {
                expectedID = expectedFileName + "_" + comObjectProjectNode.Attributes["RefId"].Value.Split('_')[0];
            }
            else
            {
                expectedID = expectedFileName + "_" + comObjectProjectNode.Attributes["RefId"].Value.Split('_')[0] + "_" + comObjectProjectNode.Attributes["RefId"].Value.Split('_')[3];
            }

            // Searches the whole catalog, at any depth, for the first ComObject with that Id.
            return FindComObjectNodeSchema20(catalogXML.ChildNodes, "ComObject", expectedID);
        }

        /// <summary>
        /// Finds the catalog ComObjectRef for a module object. Its id is the file name plus RefId
        /// segments 0, 3 and 4, so "MD-1_p_q_Z_R" gives "..._MD-1_Z_R". A RefId with fewer than
        /// five segments throws.
        /// </summary>
        private XmlNode GetComObjectRefNodeSchema20(string expectedFileName, XmlNode comObjectProjectNode, ref XmlDocument catalogXML)
        {
            // Extract edited name from the project
            string expectedID = expectedFileName + "_" + comObjectProjectNode.Attributes["RefId"].Value.Split('_')[0] + "_" + comObjectProjectNode.Attributes["RefId"].Value.Split('_')[3] + "_" + comObjectProjectNode.Attributes["RefId"].Value.Split('_')[4];

            return FindComObjectNodeSchema20(catalogXML.ChildNodes, "ComObjectRef", expectedID);
        }

        private XmlDocument GetCatalogFromFilePath(string catalogFilePath)
        {

            if (catalogsXML == null)
            {
                catalogsXML = new List<XmlDocument>();
            }

            foreach (XmlDocument doc in catalogsXML)
            {
                if (doc.BaseURI.Replace('/', '\\').Contains(catalogFilePath))
                {
                    return doc;
                }
            }

            // if did not find, load it and add it to the list
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(catalogFilePath);

            catalogsXML.Add(xmlDocument);

            return xmlDocument;


        }

        /// <summary>
        /// Pre-order search at all depths for the first ComObject whose Id equals the name. A
        /// ComObject without an Id attribute throws.
        /// </summary>
        private XmlNode FindComObjectNode(XmlNodeList nodes, string comObjectName)
        {
            foreach (XmlNode childNode in nodes)
            {
                if (childNode.Name == "ComObject" && childNode.Attributes["Id"].Value == comObjectName)
                {
                    return childNode;
                }
                else
                {
                    XmlNode searchInSubNode;

                    if ((searchInSubNode = FindComObjectNode(childNode.ChildNodes, comObjectName)) != null)
                    {
                        return searchInSubNode;
                    }
                    else
                    {
                        continue;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same search as FindComObjectNode, generalized to any element name; used for both
        /// ComObject and ComObjectRef ids.
        /// </summary>
        private XmlNode FindComObjectNodeSchema20(XmlNodeList childNodes, string nodeName, string expectedID)
        {
            foreach (XmlNode childNode in childNodes)
            {
                if (childNode.Name == nodeName && childNode.Attributes["Id"].Value == expectedID)
                {
                    return childNode;
                }
                else
                {
                    XmlNode searchInSubNode;

                    if ((searchInSubNode = FindComObjectNodeSchema20(childNode.ChildNodes, nodeName, expectedID)) != null)
                    {
                        return searchInSubNode;
                    }
                    else
                    {
                        continue;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the RefId text before the first "_R", so "AB_O-1_R-2" gives "AB_O-1". Without
        /// "_R", IndexOf returns -1 and Substring throws.
        /// </summary>
        private string GetComObjectName(string comObjectRef)
        {
            int idx = comObjectRef.IndexOf("_R");

            return comObjectRef.Substring(0, idx);
        }

        private void GetDeviceInstanceNodes(XmlDocument projectXML)
        {
            FindDeviceInstanceNodes(projectXML.ChildNodes);
        }

        private void GetGroupAddressNodes(XmlDocument projectXML)
        {
            FindGroupAddressNodes(projectXML.ChildNodes);
        }

        /// <summary>
        /// Collects every DeviceInstance at any depth, in document order. It also searches inside
        /// each DeviceInstance, so nested ones are collected too.
        /// </summary>
        private void FindDeviceInstanceNodes(XmlNodeList nodes)
        {
            foreach (XmlNode childNode in nodes)
            {
                if (childNode.Name == "DeviceInstance")
                {
                    deviceInstanceNodes.Add(childNode);
                }

                FindDeviceInstanceNodes(childNode.ChildNodes);
            }
        }

        /// <summary>
        /// Collects GroupAddress elements in document order. It skips whole
        /// AdditionalGroupAddresses subtrees and does not search inside a GroupAddress.
        /// </summary>
        private void FindGroupAddressNodes(XmlNodeList nodes)
        {
            foreach (XmlNode childNode in nodes)
            {
                if (childNode.Name == "AdditionalGroupAddresses")
                {
                    continue;
                }

                if (childNode.Name == "GroupAddress")
                {
                    groupAddressNodes.Add(childNode);
                }
                else
                {
                    FindGroupAddressNodes(childNode.ChildNodes);
                }
            }
        }

        /// <summary>
        /// Reads GroupAddressStyle from the first child of the first child of the info document's
        /// node at index 1. ThreeLevel gives 3, TwoLevel gives 2, and Free or any other value gives
        /// 1. Needs projectInfoXMLFile from LoadKNXProject; if it or the attribute cannot be read,
        /// the error is logged and 3 is returned.
        /// </summary>
        public int ExtractGALevel()
        {
            try
            {
                XmlDocument projectInfoXML = new XmlDocument();
                projectInfoXML.Load(projectInfoXMLFile);

                string level = projectInfoXML.ChildNodes[1].ChildNodes[0].ChildNodes[0].Attributes["GroupAddressStyle"].Value.ToString();

                switch (level)
                {
                    case "ThreeLevel":
                        return 3;
                    case "TwoLevel":
                        return 2;
                    case "Free":
                        return 1;
                    default:
                        return 1;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return 3; // default level
            }
        }


        public RowValidation CheckKNXProjRow(DataGridViewRow dataGridViewRow, string internalName, out string errorMessage)
        {
            errorMessage = "";
            return RowValidation.OK;
        }
    }
}
