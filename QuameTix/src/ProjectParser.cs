/*
 * Reads a project XML file into an IntesisProject and exposes the result and its column lists to
 * callers. InitializeProject drives the load: it opens the document, reads and normalises the two
 * protocol names, picks a platform, builds the matching project object through GetProject, and
 * checks OEM and release status. It then runs each section parser in a fixed order. Every parser
 * reads the first "Project" node and writes into the shared _project field, so _project must be
 * set before any of them runs. The first step that fails stops the chain and leaves its
 * ProjectError in the out parameter; InitializeHeaderAndSettings sets _project directly for a
 * project built without a file.
 */
using QuameTix.Common_classes.Functionallity.Security;
using QuameTix.JalvirixUtils;
using QuameTix.Projects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix
{
    /// <summary>
    /// Class that will manage the parsing for a project .xmml file
    /// </summary>
    public class ProjectParser
    {
        /// <summary>
        /// <see cref="QuameTix.Projects.IntesisProject"/> that is parsed from the file.
        /// </summary>
        private IntesisProject _project;

        /// <summary>
        /// <see cref="QuameTix.Projects.IntesisProject"/> that is parsed from the file.
        /// </summary>
        public IntesisProject Project
        {
            // Null until InitializeProject builds a project, and set back to null when the release
            // check fails; a failure at any later step leaves the partly filled project here.
            get { return _project; }
        }

        /// <summary>
        /// Name of the internal protocol
        /// </summary>
        private string _internalName;

        /// <summary>
        /// Name of the internal protocol
        /// </summary>
        public string InternalName
        {
            get { return _internalName; }
            set { _internalName = value; }
        }

        /// <summary>
        /// Name of the external protocol
        /// </summary>
        private string _externalName;

        /// <summary>
        /// Name of the external protocol
        /// </summary>
        public string ExternalName
        {
            get { return _externalName; }
            set { _externalName = value; }
        }

        /// <summary>
        /// Columns for mapping in the internal protocol.
        /// </summary>
        private List<XmlColumn> _internalCols;

        /// <summary>
        /// <see cref="_internalCols"/>
        /// </summary>
        public List<XmlColumn> InternalColumns
        {
            // Null until the column step of InitializeProject runs; a load that stops before that
            // step leaves whatever lists an earlier load put here. Each list is replaced as a
            // whole, so a reference taken before a reload still points at the old list.
            get { return _internalCols; }
        }

        /// <summary>
        /// Columns for mapping in the external protocol.
        /// </summary>
        private List<XmlColumn> _externalCols;

        /// <summary>
        /// <see cref="_externalCols"/>
        /// </summary>
        public List<XmlColumn> ExternalColumns
        {
            // Same lifetime as InternalColumns: replaced, not cleared, on each load that reaches
            // the column step.
            get { return _externalCols; }
        }

        /// <summary>
        /// Columns for mapping in the extra protocol.
        /// </summary>
        private List<XmlColumn> _extraCols;

        /// <summary>
        /// <see cref="_extraCols"/>
        /// </summary>
        public List<XmlColumn> ExtraColumns
        {
            // Same lifetime as InternalColumns; it can end up empty when the file has no Columns
            // section.
            get { return _extraCols; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ProjectParser()
        {
        }

        /// <summary>
        /// Opens the project and retrieves the xml nodes.
        /// </summary>
        /// <param name="filename">Path to the project.</param>
        /// <param name="projectFile">Output of the XmlDocument object loaded.</param>
        /// <param name="nl">XmlNodeList linked to the project / returned, null when error.</param>
        /// <param name="error">Error handling.</param>
        /// <returns>Correct load of the project.</returns>
        private bool InitializeProject_LoadProject(string filename, out XmlDocument projectFile, out XmlNodeList nl, out ProjectError error)
        {
            // Set first because every path must assign the out value; only the catch below changes
            // it.
            error = ProjectError.OK;
            // Created before the try so that the out document is assigned even when Load throws;
            // the caller then gets an empty document.
            projectFile = new XmlDocument();
            try
            {
                // Load throws for a missing or unreadable file and for malformed XML; every one of
                // these ends in the catch below.
                projectFile.Load(filename);
                // From the document node this selects the root element only when it is named
                // Project. Any other root name gives an empty list while the method still returns
                // true; the later steps then find no attributes, the protocol names stay empty,
                // and GetProject finds no class.
                nl = projectFile.SelectNodes("Project");
                return true;
            }
            catch (Exception e)
            {
                // Every exception type is caught, logged with the invalid-project message and
                // turned into INVALID_PROJECT.
                SessionLog.WriteError(Properties.Resources.message_errorInvalidProject, e);
                error = ProjectError.INVALID_PROJECT;
                // Null on failure; InitializeProject returns at once, so no later step sees it.
                nl = null;
                return false;
            }
        }

        /// <summary>
        /// Gets the protocols from then project file.
        /// </summary>
        /// <param name="nl">XmlNodeList of the project</param>
        /// <returns>An array of strings, the first string representing the Internal Protocol and the second one the External.</returns>
        private string[] InitializeProject_getProtocols(XmlNodeList nl) 
        {
            // Empty strings are the result when the attributes are missing; an empty name matches
            // no case in GetProject, so the load ends with INVALID_PROJECT.
            string protocol = "";
            string external = "";
            // Each guard makes an empty or attribute-less list fall through to the empty defaults
            // instead of throwing.
            if (nl != null && nl.Count > 0 && nl[0] != null && nl[0].Attributes != null)
            {
                XmlAttribute prot = nl[0].Attributes["InternalProtocol"];
                XmlAttribute ext = nl[0].Attributes["ExternalProtocol"];

                if(prot!= null)
                    protocol = prot.Value;

                if (ext != null)
                    external = ext.Value;

            }

            // Only these exact spellings are rewritten, so that they match the case labels in
            // GetProject: a file saying "ModBus Master" yields "Modbus Master". The comparison is
            // case-sensitive, so any other casing passes through unchanged and matches no label.
            if (external == "ModBus Master")
                external = "Modbus Master";
            else if (external == "MBUS")
                external = "M-Bus";

            // The internal name is rewritten the same way, e.g. "ModBus Slave" becomes "Modbus
            // Slave"; names other than the two listed here pass through unchanged.
            if (protocol == "ModBus Slave")
                protocol = "Modbus Slave";
            if (protocol == "STCloud")
                protocol = "ST Cloud";
            // Index 0 is the internal name and index 1 the external one; InitializeProject reads
            // them in that order.
            return ( new string[] { protocol , external } );
        }

        /// <summary>
        /// Parses the current platform
        /// It was hardcoded fot KTS because all projects previous to this point belonged
        /// to KTS.
        /// </summary>
        /// <param name="nl">XmlNodeList of the project.</param>
        /// <returns>PlatformGW for the project.</returns>
        private PlatformGw InitializeProject_getPlatform(XmlNodeList nl) 
        {
            // Assigned only on the path that finds the attribute; every other path returns
            // PlatformGw.KTS at once.
            string platform;
            if (nl != null && nl.Count > 0 && nl[0] != null && nl[0].Attributes != null)
            {
                XmlAttribute plat = nl[0].Attributes["Platform"];
                // A project without a Platform attribute is treated as PlatformGw.KTS.
                if (!(plat is null))
                    platform = plat.Value;
                else
                    return PlatformGw.KTS;
            }
            else { return PlatformGw.KTS; }

            // The attribute must hold the enum's number, not its name: a value such as "abc" fails
            // TryParse and gives KTS.
            if (!Int32.TryParse(platform, out var nPlatform))
                return PlatformGw.KTS;

            // An integer that is not one of PlatformGw's declared values also falls back to KTS
            // instead of being cast to an undeclared value.
            if (!Enum.IsDefined(typeof(PlatformGw), nPlatform))
                return PlatformGw.KTS;

            // If the file holds the number of PlatformGw.NONE, that value is returned; GetProject
            // handles NONE with the same table as KTS.
            return (PlatformGw)nPlatform;
        }

        /// <summary>
        /// Gets the OEM code from a project, and compares that OEM code against the saved ones in the software.
        /// </summary>
        /// <param name="nl">XmlNodeList of the project.</param>
        /// <param name="error">See <see cref="ProjectError.OEM_REJECT"/></param>
        /// <returns>Returns true if project OEM code is compatible.</returns>
        private bool InitializeProject_getOEMCompatibility(XmlNodeList nl, out ProjectError error) 
        {
            // Stays null when there is no project node or no OEMCode attribute.
            var xmlOem = default(XmlAttribute);
            if (nl != null && nl.Count > 0 && nl[0] != null && nl[0].Attributes != null)
            {
                xmlOem = nl[0].Attributes["OEMCode"];
            }

            // A project without an OEMCode attribute is accepted; only a present attribute can
            // lead to a rejection.
            if (xmlOem != null)
            {
                // The whole attribute is passed on, and what counts as compatible is decided by
                // JalvirixOem.
                if (!JalvirixOem.CheckProjectCompatibilityOEM(xmlOem))
                {
                    // InitializeProject returns at once on this error, so no section of the
                    // project is parsed.
                    error = ProjectError.OEM_REJECT;
                    return false;
                }
            }
            // Reached for both an absent attribute and an accepted one.
            error = ProjectError.OK;
            return true;
        }

        /// <summary>
        /// Parses the visible columns of the internal, external and extra protocols in background.
        /// </summary>
        /// <param name="sender">BackgroundWorker</param>
        /// <param name="e">argument > column nodes from InternalProtocol/ExternalProtocol
        /// result -> object[] -> Object[0] <see cref="List{XmlColumn}"/> Internal, Object[1] <see cref="List{XmlColumn}"/> External, Object[2] <see cref="List{XmlColumn}"/> Extra.
        /// </param>
        private void InitializeProject_parseVisibleColumns(object sender, DoWorkEventArgs e)
        {
            // The project node list that the worker was started with through RunWorkerAsync.
            var argument = (XmlNodeList)e.Argument;
            // Empty lists are the result when the file has no usable Columns section, so the
            // completion handler never stores null.
            var InCols = new List<XmlColumn>();
            var ExCols = new List<XmlColumn>();
            var ExtCols = new List<XmlColumn>();
            var cols = default(XmlNodeList);
            if (argument != null && argument.Count > 0)
            {
                // Only the first Columns element below the first project node is used.
                cols = argument[0].SelectNodes("Columns");
            }
            if (cols != null && cols.Count > 0 && cols[0].ChildNodes.Count >= 2)
            {
                // Position, not element name, decides the list: the first child goes to internal,
                // the second to external and the third to extra.
                InCols = (XmlUtils.ParseXMLColumns(cols[0].ChildNodes[0]));
                ExCols = (XmlUtils.ParseXMLColumns(cols[0].ChildNodes[1]));
                ExtCols = (XmlUtils.ParseXMLColumns(cols[0].ChildNodes[2]));
            }
            // The array order here is the order in which the completion handler casts the items
            // back.
            e.Result = new object[] { InCols, ExCols, ExtCols };
        }

        /// <summary>
        /// When the work has been done gets the result and assigns it to the columns corresponding.
        /// </summary>
        /// <param name="sender">BackgroundWorker</param>
        /// <param name="e">argument > column nodes from InternalProtocol/ExternalProtocol
        /// result -> object[] -> Object[0] <see cref="List{XmlColumn}"/> Internal, Object[1] <see cref="List{XmlColumn}"/> External, Object[2] <see cref="List{XmlColumn}"/> Extra.
        /// </param>
        private void initializeProject_loadxmmlnodes_protocols_done(object sender, RunWorkerCompletedEventArgs e)
        {
            // Result may only be read when Error is null, because reading it after a failed DoWork
            // throws; on failure the three fields keep their previous lists.
            if (e.Error == null && e.Result != null)
            {
                // The casts rely on the element order built at the end of
                // InitializeProject_parseVisibleColumns.
                var objs = (object[])e.Result;
                _internalCols = (List<XmlColumn>)objs[0];
                _externalCols = (List<XmlColumn>)objs[1];
                _extraCols = (List<XmlColumn>)objs[2];
            }
        }

        /// <summary>
        /// Creates the Bacnground Worker that will parse the internal/external protocols.
        /// (It can be added new ones here, but DO NOT remove the existing ones, as it will
        /// cause an error in mapping)
        /// </summary>
        /// <param name="nl">XmlNodeList of the project.</param>
        private void initializeProject_loadxmmlnodes_protocolsAsync(XmlNodeList nl)
        {
            // Returns before parsing ends; the column fields change only once the completion
            // handler runs, on the thread that started the worker when that thread has a Windows
            // Forms synchronization context.
            var bgw = new BackgroundWorker();
            // Both handlers are attached before RunWorkerAsync, so the completion event cannot
            // fire with no handler.
            bgw.RunWorkerCompleted += initializeProject_loadxmmlnodes_protocols_done;
            bgw.DoWork += InitializeProject_parseVisibleColumns;
            bgw.RunWorkerAsync(nl);
        }

        /// <summary>
        /// Synchronous call to parse the visible columns.
        /// </summary>
        /// <param name="nl">XmlNodeList of the project.</param>
        private void InitializeProject_loadxmmlnodes_protocols(XmlNodeList nl) 
        {
            // Reset first so that columns from an earlier load never survive, and the three
            // properties are non-null even when the file has no Columns section.
            _internalCols = new List<XmlColumn>();
            _externalCols = new List<XmlColumn>();
            _extraCols = new List<XmlColumn>();

            var cols = default(XmlNodeList);
            if (nl != null && nl.Count > 0)
            {
                // Only the first Columns element of the first project node is read, as in the
                // background version.
                cols = nl[0].SelectNodes("Columns");
            }
            if (cols != null && cols.Count > 0 && cols[0].ChildNodes.Count >= 2)
            {
                // Same positional rule as the background parser: child order in the file decides
                // internal, external and extra.
                _internalCols = (XmlUtils.ParseXMLColumns(cols[0].ChildNodes[0]));
                _externalCols = (XmlUtils.ParseXMLColumns(cols[0].ChildNodes[1]));
                _extraCols = (XmlUtils.ParseXMLColumns(cols[0].ChildNodes[2]));
            }
        }

        /// <summary>
        /// Parses the connection configuration.
        /// </summary>
        /// <param name="nl">XmlNodeList of the project.</param>
        /// <param name="error">Any error that could occur. See <see cref="ProjectError.INVALID_PROJECT"/></param>
        /// <returns>True if connection was correctly parsed.</returns>
        private bool InitializeProject_loadxmmlnodes_connection(XmlNodeList nl, out ProjectError error)
        {
            // Stays OK only on the success path; both failure paths below overwrite it.
            error = ProjectError.OK;
            XmlNodeList connectionNode = default(XmlNodeList);
            try
            {
                // Loading correct common configurations
                if (nl != null && nl.Count > 0)
                {
                    // Only the first Connection element is used; further ones are ignored.
                    connectionNode = nl[0].SelectNodes("Connection");
                }
                if (connectionNode != null && connectionNode.Count > 0)
                {
                    // Port, Pwd, Device and isUSB are read without null checks, so a missing one
                    // throws and the catch below turns it into INVALID_PROJECT; an isUSB text
                    // other than true or false throws a FormatException the same way.
                    ParseConnectionValuesFromXML(connectionNode[0]);
                    return true;
                }
                else
                {
                    // A project without a Connection section cannot be loaded.
                    error = ProjectError.INVALID_PROJECT;
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(Properties.Resources.message_errorInvalidProject, e);
                error = ProjectError.INVALID_PROJECT;
            }

            // Reached from both the missing-node path and the catch.
            return false;
        }

        /// <summary>
        /// Parses the header information.
        /// </summary>
        /// <param name="nl">XmlNodeList of the project.</param>
        /// <param name="error">Any error that could occur. See <see cref="ProjectError.INVALID_PROJECT"/></param>
        private bool InitializeProject_loadxmmlnodes_header(XmlNodeList nl, out ProjectError error)
        {

            // Stays null when the list is empty, and then the method returns false with the error
            // set on the next line.
            XmlNodeList headerNode = null;
            // Starts as INVALID_PROJECT, unlike the other section steps, so that a missing Header
            // node or a throwing parser ends with that error without further code.
            error = ProjectError.INVALID_PROJECT;
            // Loading correct common configurations
            if (nl != null && nl.Count > 0)
            {
                headerNode = nl[0].SelectNodes("Header");
            }
            // Stays false if the parser throws; the error then keeps INVALID_PROJECT, since the
            // parser assigns its out value only after reading every attribute.
            bool headOk = false;
            if (headerNode != null && headerNode.Count > 0)
            {
                try
                {
                    // Can return false with VERSION when the project is newer than the software;
                    // that value is kept, since only OK is rewritten below.
                    headOk = ParseHeaderValuesFromXML(headerNode[0], out error);

                }
                catch (Exception e)
                {
                    // Something is wrong with the selected project file
                    SessionLog.WriteError(Properties.Resources.message_errorInvalidProject, e);
                }

                // A successful parse always reports OK here, whatever the parser wrote.
                if (headOk)
                {
                    error = ProjectError.OK;
                }
                else
                {
                    // Guarantees that a false result never comes back with OK, so
                    // InitializeProject always reports a reason.
                    if (error == ProjectError.OK)
                    {
                        // In case that it's true for an parser that didn't assign an error.
                        error = ProjectError.INVALID_PROJECT;
                    }
                }
            }

            // False also when no Header node exists, with INVALID_PROJECT from the start of the
            // method.
            return headOk;
        }

        /// <summary>
        /// Parses the IBOX/IBOX-RT XML node and parses the details.
        /// </summary>
        /// <param name="nl">XmlNodeList of the project.</param>
        /// <param name="error">Any error that could occur. See <see cref="ProjectError.INVALID_PROJECT"/></param>
        private bool InitializeProject_loadxmmlnodes_ibox(XmlNodeList nl, out ProjectError error)
        {

            // Overwritten by both failure paths below.
            error = ProjectError.OK;
            XmlNodeList iboxNode = default(XmlNodeList);
            try
            {
                // Loading correct common configurations
                if (nl != null && nl.Count > 0)
                {
                    // Only the first IBOX element is used.
                    iboxNode = nl[0].SelectNodes("IBOX");
                }
                if (iboxNode != null && iboxNode.Count > 0)
                {
                    // Name, IP, NetMask, Gateway, DHCP and Pwd must be present; a missing one
                    // throws and becomes INVALID_PROJECT in the catch, while DNS, DNS2 and
                    // ExtraProtocol are optional.
                    ParseIBOXValuesFromXML(iboxNode[0]);
                    return true;
                }
                else
                {
                    // A project without an IBOX section cannot be loaded.
                    error = ProjectError.INVALID_PROJECT;
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(Properties.Resources.message_errorInvalidProject, e);
                error = ProjectError.INVALID_PROJECT;
            }

            return false;
        }

        /// <summary>
        /// Parses the gateways and nodes of the project.
        /// </summary>
        /// <param name="nl">XmlNodeList of the project.</param>
        /// <param name="error">Any error that could occur. See <see cref="ProjectError.INVALID_PROJECT"/></param>
        private bool InitializeProject_loadxmmlnodes_devices(XmlNodeList nl, out ProjectError error)
        {

            // Changes only if the project's parsers throw.
            error = ProjectError.OK;
            XmlNode gatewaysNode = null;
            XmlNode nodesNode = null;
            try
            {
                // Loading correct common configurations
                if (nl != null && nl.Count > 0)
                {
                    // SelectSingleNode returns null for an absent section, and that null is passed
                    // on to the project's parser.
                    gatewaysNode = nl[0].SelectSingleNode("Gateways");
                    nodesNode = nl[0].SelectSingleNode("Nodes");
                }
                // Takes HeaderVersion, so this step must run after the header step, which sets it;
                // InitializeProject keeps that order.
                _project.ParseGateways(gatewaysNode, _project.HeaderVersion);
                _project.ParseNodesTreeView(nodesNode);
                // Any exception from either parser becomes INVALID_PROJECT below; a normal return
                // always counts as success.
                return true;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(Properties.Resources.message_errorInvalidProject, e);
                error = ProjectError.INVALID_PROJECT;
            }

            return false;
        }

        /// <summary>
        /// Parses the internal protocol.
        /// </summary>
        /// <param name="nl">XmlNodeList of the project.</param>
        /// <param name="error">Any error that could occur. See <see cref="ProjectError.INVALID_PROJECT"/></param>
        private bool InitializeProject_loadxmmlnodes_intprotocol(XmlNodeList nl, out ProjectError error)
        {

            // Overwritten by the missing-node path and by the catch.
            error = ProjectError.OK;
            XmlNodeList internalProtocol = null;
            try
            {
                // Loading correct common configurations
                if (nl != null && nl.Count > 0)
                {
                    // Only the first InternalProtocol element is passed on.
                    internalProtocol = nl[0].SelectNodes("InternalProtocol");
                }
                if (internalProtocol != null && internalProtocol.Count > 0)
                {
                    _project.ParseInternalProtocol(internalProtocol[0]);
                    return true;
                }
                else
                {
                    // Unlike the extra protocol, the internal protocol section is required.
                    error = ProjectError.INVALID_PROJECT;
                    return false;
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(Properties.Resources.message_errorInvalidProject, e);
                error = ProjectError.INVALID_PROJECT;
            }
            return false;
        }

        /// <summary>
        /// Parses the external protocol.
        /// </summary>
        /// <param name="nl">XmlNodeList of the project.</param>
        /// <param name="error">Any error that could occur. See <see cref="ProjectError.INVALID_PROJECT"/></param>
        private bool InitializeProject_loadxmmlnodes_extprotocol(XmlNodeList nl, out ProjectError error)
        {

            // Overwritten by the missing-node path and by the catch.
            error = ProjectError.OK;
            XmlNodeList externalProtocol = null;

            try
            {
                // Loading correct common configurations
                if (nl != null && nl.Count > 0)
                {
                    // Only the first ExternalProtocol element is passed on.
                    externalProtocol = nl[0].SelectNodes("ExternalProtocol");
                }
                if (externalProtocol != null && externalProtocol.Count > 0)
                {
                    _project.ParseExternalProtocol(externalProtocol[0]);
                    return true;
                }
                else
                {
                    // The external protocol section is required; its absence ends the load.
                    error = ProjectError.INVALID_PROJECT;
                    return false;
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(Properties.Resources.message_errorInvalidProject, e);
                error = ProjectError.INVALID_PROJECT;
            }
            return false;
        }

        /// <summary>
        /// Parses the extra protocol.
        /// </summary>
        /// <param name="nl">XmlNodeList of the project.</param>
        /// <param name="error">Any error that could occur. See <see cref="ProjectError.INVALID_PROJECT"/></param>
        private bool InitializeProject_loadxmmlnodes_extraprotocol(XmlNodeList nl, out ProjectError error)
        {

            // Stays OK both when the section parses and when it is absent.
            error = ProjectError.OK;
            XmlNodeList extraProtocol = null;

            try
            {
                // Loading correct common configurations
                if (nl != null && nl.Count > 0)
                {
                    extraProtocol = nl[0].SelectNodes("ExtraProtocol");
                }
                if (extraProtocol != null && extraProtocol.Count > 0)
                {
                    // An absent ExtraProtocol section is not an error: nothing is parsed and the
                    // method returns true.
                    _project.ParseExtraProtocol(extraProtocol[0]);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(Properties.Resources.message_errorInvalidProject, e);
                error = ProjectError.INVALID_PROJECT;
                // Only an exception from the project's parser makes this step fail.
                return false;
            }

            return true;
        }


        /// <summary>
        /// Parses the HVAC addresses stored in the project.
        /// </summary>
        /// <param name="nl">XmlNodeList of the project.</param>
        private bool InitializeProject_loadxmmlnodes_userAddressesHvac(XmlNodeList nl, out ProjectError error)
        {
            // Stays OK unless parsing throws.
            error = ProjectError.OK;
            XmlNodeList userAddresses = null;

            try
            {
                // Loading correct common configurations
                if (nl != null && nl.Count > 0)
                {
                    userAddresses = nl[0].SelectNodes("HvacAddresses");
                }
                if (userAddresses != null && userAddresses.Count > 0)
                {
                    // Only the first HvacAddresses element is parsed.
                    _project.ParseHvacAddresses(userAddresses[0]);
                }
                else
                {
                    // Without the section, the project gets a newly constructed
                    // StoredHvacAddresses, so AddressesStorer is set on both paths.
                    _project.AddressesStorer = new StoredHvacAddresses();
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(Properties.Resources.message_errorInvalidProject, e);
                error = ProjectError.INVALID_PROJECT;
                // Exceptions from either branch, including the constructor above, end the load
                // with INVALID_PROJECT.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads a project from a file, parses and initializes that project.
        /// </summary>
        /// <param name="filename">Project file path.</param>
        /// <param name="error">Errors that could occur.</param>
        /// <param name="initializeForm">True to initialize the User Interface, it's here because console version of MAPS.</param>
        /// <returns>True if the initialization of the project was OK.</returns>
        public bool InitializeProject(string filename, out ProjectError error, bool initializeForm = true, PlatformGw platformFromTemplate = PlatformGw.NONE) 
        {
            //------------------------------------------
            // Loads the file
            //------------------------------------------
            if (InitializeProject_LoadProject(filename, out XmlDocument ProjectFile, out XmlNodeList nl, out error) == false)
                return false;

            //-------------------------------------------------------
            // Gets the protocols and the Platform from file.
            //-------------------------------------------------------
            string[] protocols = InitializeProject_getProtocols(nl);
            // Index 0 holds the internal protocol name and index 1 the external one, already
            // normalised.
            string _internalName = protocols[0];
            string _externalName = protocols[1];
            PlatformGw thisPlatform;
            // NONE means "read the platform from the file"; any other value, passed when loading
            // from a template, replaces the file's Platform attribute.
            if (platformFromTemplate == PlatformGw.NONE) //for a normal project
            {
                thisPlatform = InitializeProject_getPlatform(nl);
            }

            else
            { thisPlatform = platformFromTemplate; } //to load from template

            // InitializeDefaultproject sets INVALID_PROJECT when no class fits the name pair on
            // this platform or its constructor throws.
            _project = InitializeDefaultproject(_internalName, _externalName, out error, thisPlatform, initializeForm);

            // The error was already set by InitializeDefaultproject.
            if (_project == null)
            { return false; }

            //-------------------------------------------------------
            // Check OEM compatibility for the project.
            //-------------------------------------------------------
            if (InitializeProject_getOEMCompatibility(nl, out error) == false)
            {
                // The OEM check runs after the project object exists, so on rejection Project
                // still returns that object, with none of its sections parsed.
                return false;
            }

            //------------------------------------------
            // Initializes project information
            //------------------------------------------
            _project.ProjectName = nl[0].Attributes["ProjectName"].Value;
            // The root must carry ProjectName, ProjectDescription and DeviceOrderCode; these reads
            // are outside any try, so a missing attribute reaches the caller as an exception
            // instead of a ProjectError.
            _project.ProjectDescription = nl[0].Attributes["ProjectDescription"].Value;
            _project.OrderCode = nl[0].Attributes["DeviceOrderCode"].Value;

            //------------------------------------------
            // Checks CPU license
            //------------------------------------------
            if (!JalvirixLicense.ProjectInRelease(_project.ApplicationID))
            {
                // Cleared so that Project returns null for a project that is not in release.
                _project = null;
                error = ProjectError.NOT_RELEASE;
                return false;
            }

            //------------------------------------------
            // Initializes the areas of the program
            //------------------------------------------

            InitializeProject_loadxmmlnodes_protocols(nl);
            // Each step returns false with its own error, and the first failure ends the load
            // without parsing later sections. The order matters: the header step sets
            // HeaderVersion, which the device step reads.
            if (!InitializeProject_loadxmmlnodes_connection(nl, out error)) { return false; }
            if (!InitializeProject_loadxmmlnodes_header(nl, out error)) { return false; }
            if (!InitializeProject_loadxmmlnodes_ibox(nl, out error)) { return false; }
            if (!InitializeProject_loadxmmlnodes_devices(nl, out error)) { return false; }
            if (!InitializeProject_loadxmmlnodes_intprotocol(nl, out error)) { return false; }
            if (!InitializeProject_loadxmmlnodes_extprotocol(nl, out error)) { return false; }
            // The only optional section besides the HVAC addresses; its absence does not stop the
            // load.
            if (!InitializeProject_loadxmmlnodes_extraprotocol(nl, out error)) { return false; }
            if (!InitializeProject_loadxmmlnodes_userAddressesHvac(nl, out error)) { return false; }
            // Runs last, once every section has been parsed into the project.
            if (!InitializeProject_ManageCertificates(out error)) { return false; }

            // Reset so that a successful load always reports OK, whatever the last step wrote.
            error = ProjectError.OK;
            return true;
        }

        /// <summary>
        /// Initializes the uninitialized project for current existing protocol combination.
        /// </summary>
        /// <param name="intName">Name of the internal protocol.</param>
        /// <param name="extName">Name of the external protocol.</param>
        /// <param name="platform">Platform Gw</param>
        /// <param name="initializeForm">True to create the UI, false for console application.</param>
        /// <returns><see cref="IntesisProject"/> initialized project for the giving protocol combination.</returns>
        IntesisProject GetProject(string intName, string extName, PlatformGw platform, bool initializeForm = true)
        {
            // Stays null when no case matches; InitializeDefaultproject turns that into
            // INVALID_PROJECT.
            IntesisProject project =null;

            // Only four platform values have a table here; any other PlatformGw value returns
            // null.
            switch (platform)
            {
                // NONE shares the table of KTS, so a file whose Platform number equals NONE builds
                // the same classes as KTS.
                case PlatformGw.NONE:
                case PlatformGw.KTS:
                    // Exact, case-sensitive match on the names after
                    // InitializeProject_getProtocols has normalised them.
                    switch (intName)
                    {
                        // The external name picks the class and the enum pair; a name not listed
                        // here leaves the project null.
                        case "BACnet Server":
                            switch (extName)
                            {
                                case "KNX":
                                    project = new JalvirixProjectBacNetKnx(Internal_Protocol.BACNET, External_Protocol.KNX, initializeForm);
                                    break;
                                case "Modbus Master":
                                    project = new JalvirixProjectBacnetMbm(Internal_Protocol.BACNET, External_Protocol.MBM, initializeForm);
                                    break;
                                case "M-Bus":
                                    project = new JalvirixProjectBacnetMbus(Internal_Protocol.BACNET, External_Protocol.MBUS, initializeForm);
                                    break;
                                case "Fujitsu VRF":
                                    project = new IntesisProjectBacnetFj(Internal_Protocol.BACNET, External_Protocol.FUJITSU, initializeForm);
                                    break;
                                case "Samsung NASA":
                                    project = new JalvirixProjectBacnetSm(Internal_Protocol.BACNET, External_Protocol.SM, initializeForm);
                                    break;
                                case "DALI":
                                    project = new JalvirixProjectBacnetDali(Internal_Protocol.BACNET, External_Protocol.DALI, initializeForm);
                                    break;
                                // JalvirixProjectBacnetHs serves this name and the next one, and
                                // the class is told which one by the External_Protocol value
                                // passed in.
                                case "Hisense":
                                    project = new JalvirixProjectBacnetHs(Internal_Protocol.BACNET, External_Protocol.HISENSE, initializeForm);
                                    break;
                                case "Hitachi":
                                    project = new JalvirixProjectBacnetHs(Internal_Protocol.BACNET, External_Protocol.HITACHI, initializeForm);
                                    break;
                                case "PROFINET":
                                    project = new JalvirixProjectBacnetPrt(Internal_Protocol.BACNET, External_Protocol.PROFINET, initializeForm);
                                    break;
                                case "LON":
                                    project = new JalvirixProjectBacnetLon(Internal_Protocol.BACNET, External_Protocol.LON, initializeForm);
                                    break;
                                case "Panasonic":
                                    project = new JalvirixProjectBACnetPA(Internal_Protocol.BACNET, External_Protocol.PA, initializeForm);
                                    break;
                                // This external name builds the router project with BACNETROUTER
                                // and DUMMY, the same object the internal name "BACnet Router"
                                // builds further down.
                                case "BACnet Router":
                                    project = new JalvirixProjectBacNetRouter(Internal_Protocol.BACNETROUTER, External_Protocol.DUMMY, initializeForm);
                                    break;
                                case "Midea":
                                    project = new IntesisProjectBACnetMD(Internal_Protocol.BACNET, External_Protocol.MD, initializeForm);
                                    break;
                                // Shares IntesisProjectBACnetMD with the entry above, with ACA
                                // instead of MD as the external protocol.
                                case "AC and VRF":
                                    project = new IntesisProjectBACnetMD(Internal_Protocol.BACNET, External_Protocol.ACA, initializeForm);
                                    break;
                                case "EtherNet/IP":
                                    project = new JalvirixProjectBacnetPrt(Internal_Protocol.BACNET, External_Protocol.EIP, initializeForm);
                                    break;
                                // This pair uses the BAC_ARRAY internal protocol instead of
                                // BACNET.
                                case "IR":
                                    project = new Projects.Internal_BAC.JalvirixProjectBacnetIr(Internal_Protocol.BAC_ARRAY, External_Protocol.IR, initializeForm);
                                    break;
                                case "Mitsubishi Heavy Industries":
                                    project = new Projects.Internal_BAC.JalvirixProjectBACnetMH_RT(Internal_Protocol.BACNET, External_Protocol.MH, initializeForm);
                                    break;
                            }
                            break;
                        case "KNX":
                            switch (extName)
                            {
                                case "Modbus Master":
                                    project = new JalvirixProjectKnxMbm(Internal_Protocol.KNX, External_Protocol.MBM, initializeForm);
                                    break;
                                case "Mitsubishi Electric":
                                    // Several KNX pairs pass KNX_HVAC as the internal protocol and
                                    // others pass KNX; the enum value, not the class name, carries
                                    // that choice.
                                    project = new JalvirixProjectKnxMe(Internal_Protocol.KNX_HVAC, External_Protocol.ME, initializeForm);
                                    break;
                                case "Samsung NASA":
                                    project = new JalvirixProjectKnxSm(Internal_Protocol.KNX_HVAC, External_Protocol.SM, initializeForm);
                                    break;
                                case "Hisense":
                                    project = new JalvirixProjectKnxHs(Internal_Protocol.KNX_HVAC, External_Protocol.HISENSE, initializeForm);
                                    break;
                                case "Hitachi":
                                    project = new JalvirixProjectKnxHs(Internal_Protocol.KNX_HVAC, External_Protocol.HITACHI, initializeForm);
                                    break;
                                // In this table, JalvirixProjectKnxBacnet and JalvirixProjectKnxHs
                                // each take one External_Protocol value per case label, so the
                                // same class can serve more than one external name.
                                case "BACnet Client":
                                    project = new JalvirixProjectKnxBacnet(Internal_Protocol.KNX, External_Protocol.BACNET, initializeForm);
                                    break;
                                case "M-Bus":
                                    project = new IntesisProjectKnxMbus(Internal_Protocol.KNX, External_Protocol.MBUS, initializeForm);
                                    break;
                                case "DALI":
                                    project = new JalvirixProjectKnxDali(Internal_Protocol.KNX, External_Protocol.DALI, initializeForm);
                                    break;
                                case "Fujitsu VRF":
                                    project = new JalvirixProjectKnxFj(Internal_Protocol.KNX_HVAC, External_Protocol.FUJITSU, initializeForm);
                                    break;
                                case "Panasonic":
                                    project = new IntesisProjectKnxPA(Internal_Protocol.KNX_HVAC, External_Protocol.PA, initializeForm);
                                    break;
                                case "LG":
                                    project = new JalvirixProjectKnxLg(Internal_Protocol.KNX_HVAC, External_Protocol.LG, initializeForm);
                                    break;
                                case "Mitsubishi Heavy Industries":
                                    project = new JalvirixProjectKnxMh_RT(Internal_Protocol.KNX_HVAC, External_Protocol.MH, initializeForm);
                                    break;
                            }
                            break;
                        // The Modbus Slave table has the largest set of external names on this
                        // platform; each case passes MBS except the IR pair below, which passes
                        // MBS_ARRAY.
                        case "Modbus Slave":
                            switch (extName)
                            {
                                case "KNX":
                                    project = new JalvirixProjectMBSKNX(Internal_Protocol.MBS, External_Protocol.KNX, initializeForm);
                                    break;
                                case "Mitsubishi Electric":
                                    project = new JalvirixProjectMbsMe(Internal_Protocol.MBS, External_Protocol.ME, initializeForm);
                                    break;
                                case "M-Bus":
                                    project = new JalvirixProjectMbsMbus(Internal_Protocol.MBS, External_Protocol.MBUS, initializeForm);
                                    break;
                                case "DALI":
                                    project = new JalvirixProjectMbsDali(Internal_Protocol.MBS, External_Protocol.DALI, initializeForm);
                                    break;
                                case "Samsung NASA":
                                    project = new JalvirixProjectMbsSm(Internal_Protocol.MBS, External_Protocol.SM, initializeForm);
                                    break;
                                case "Hisense":
                                    project = new JalvirixProjectMbsHs(Internal_Protocol.MBS, External_Protocol.HISENSE, initializeForm);
                                    break;
                                case "Hitachi":
                                    project = new JalvirixProjectMbsHs(Internal_Protocol.MBS, External_Protocol.HITACHI, initializeForm);
                                    break;
                                case "BACnet Client":
                                    project = new IntesisProjectMbsBacnet(Internal_Protocol.MBS, External_Protocol.BACNET, initializeForm);
                                    break;
                                // The router pair keeps MBS as the internal protocol and uses
                                // MBSROUTER as the external one.
                                case "Modbus Router":
                                    project = new JalvirixProjectMBSRouter(Internal_Protocol.MBS, External_Protocol.MBSROUTER, initializeForm);
                                    break;
                                case "Panasonic":
                                    project = new IntesisProjectMBSPA(Internal_Protocol.MBS, External_Protocol.PA, initializeForm);
                                    break;
                                case "Panasonic AHU":
                                    project = new JalvirixProjectMBSPAAHU(Internal_Protocol.MBS, External_Protocol.PAAHU, initializeForm);
                                    break;
                                case "Fujitsu VRF":
                                    project = new JalvirixProjectMbsFj(Internal_Protocol.MBS, External_Protocol.FUJITSU, initializeForm);
                                    break;
                                case "LG":
                                    project = new IntesisProjectMBSLg(Internal_Protocol.MBS, External_Protocol.LG, initializeForm);
                                    break;
                                case "OCPP":
                                    project = new JalvirixProjectMBSOCPP(Internal_Protocol.MBS, External_Protocol.OCPP, initializeForm);
                                    break;
                                // This pair uses MBS_ARRAY as the internal protocol instead of
                                // MBS.
                                case "IR":
                                    project = new JalvirixProjectMBSIR(Internal_Protocol.MBS_ARRAY, External_Protocol.IR, initializeForm);
                                    break;
                                case "Mitsubishi Heavy Industries":
                                    project = new Projects.Internal_MBS.IntesisProjectMBSMH_RT(Internal_Protocol.MBS, External_Protocol.MH, initializeForm);
                                    break;
                            }
                            break;
                        case "ASCII":
                            switch (extName)
                            {
                                case "BACnet Client":
                                    project = new JalvirixProjectAsciiBacnet(Internal_Protocol.ASCII, External_Protocol.BACNET, initializeForm);
                                    break;
                                case "KNX":
                                    // This constructor takes only initializeForm, so the protocol
                                    // pair is not passed in for this combination.
                                    project = new JalvirixProjectAsciiKnx(initializeForm);
                                    break;
                            }
                            break;
                        // The external name is not checked for this internal name: any value, even
                        // an empty one, builds the router project.
                        case "BACnet Router":
                            project = new JalvirixProjectBacNetRouter(Internal_Protocol.BACNETROUTER, External_Protocol.DUMMY, initializeForm);
                            break;
                        // Two internal names share this table and both construct with
                        // Internal_Protocol.STCLOUD.
                        case "ST Cloud":
                        case "AiConnect":
                            switch (extName)
                            {
                                case "BACnet Client":
                                    project = new JalvirixProjectI4bBacnet(Internal_Protocol.STCLOUD, External_Protocol.BACNET, initializeForm);
                                    break;
                                case "Modbus Master":
                                    project = new JalvirixProjectI4BMbm(Internal_Protocol.STCLOUD, External_Protocol.MBM, initializeForm);
                                    break;
                            }
                            break;
                        // Every WMP pair passes Internal_Protocol.WMP; external names not listed
                        // leave the project null.
                        case "WMP":
                            switch (extName)
                            {
                                case "Panasonic":
                                    project = new JalvirixProjectWMPPA(Internal_Protocol.WMP, External_Protocol.PA, initializeForm);
                                    break;
                                case "Mitsubishi Electric":
                                    project = new JalvirixProjectWmpMe(Internal_Protocol.WMP, External_Protocol.ME, initializeForm);
                                    break;
                                case "Samsung NASA":
                                    project = new IntesisProjectWmpSm(Internal_Protocol.WMP, External_Protocol.SM, initializeForm);
                                    break;
                                case "Fujitsu VRF":
                                    project = new IntesisProjectWmpFj(Internal_Protocol.WMP, External_Protocol.FUJITSU, initializeForm);
                                    break;
                                case "Hisense":
                                    project = new IntesisProjectWmpHs(Internal_Protocol.WMP, External_Protocol.HISENSE, initializeForm);
                                    break;
                                case "Hitachi":
                                    project = new IntesisProjectWmpHs(Internal_Protocol.WMP, External_Protocol.HITACHI, initializeForm);
                                    break;
                                case "Mitsubishi Heavy Industries":
                                    project = new Projects.Internal_WMP.IntesisProjectWMPMH_RT(Internal_Protocol.WMP, External_Protocol.MH, initializeForm);
                                    break;
                            }
                            break;

                    }
                    // Ends the platform case; without it the NONE and KTS path could not compile,
                    // since C# forbids falling through into the next case.
                    break;

                // The RT platform maps some pairs to _RT classes and keeps the KTS classes for
                // others, such as M-Bus, PROFINET and LON. The RT_AIR classes are made here too,
                // so a project saved with their platform opens again.
                case PlatformGw.KTS_RT:
                case PlatformGw.RT_AIR:
                    switch (intName)
                    {
                        // Same shape as the KTS table, but several pairs build _RT classes, and
                        // some external names appear only here.
                        case "BACnet Server":
                            switch (extName)
                            {
                                case "KNX":
                                    project = new JalvirixProjectBacNetKnx_RT(Internal_Protocol.BACNET, External_Protocol.KNX, initializeForm);
                                    break;
                                case "Modbus Master":
                                    project = new IntesisProjectBacnetMbm_RT(Internal_Protocol.BACNET, External_Protocol.MBM, initializeForm);
                                    break;
                                case "M-Bus":
                                    // The M-Bus, PROFINET, LON, router, AC and VRF, EtherNet/IP
                                    // and IR entries build the same classes as the KTS table.
                                    project = new JalvirixProjectBacnetMbus(Internal_Protocol.BACNET, External_Protocol.MBUS, initializeForm);
                                    break;
                                case "Fujitsu VRF":
                                    project = new Projects.Internal_BAC.RT_AIR.IntesisProjectBACnetFJ_RT(Internal_Protocol.BACNET, External_Protocol.FUJITSU, initializeForm);
                                    break;
                                case "Samsung NASA":
                                    project = new JalvirixProjectBacnetSm_RT(Internal_Protocol.BACNET, External_Protocol.SM, initializeForm);
                                    break;
                                case "DALI":
                                    project = new JalvirixProjectBacnetDali_RT(Internal_Protocol.BACNET, External_Protocol.DALI, initializeForm);
                                    break;
                                case "Hisense":
                                    project = new IntesisProjectBacnetHs_RT(Internal_Protocol.BACNET, External_Protocol.HISENSE, initializeForm);
                                    break;
                                case "Hitachi":
                                    project = new IntesisProjectBacnetHs_RT(Internal_Protocol.BACNET, External_Protocol.HITACHI, initializeForm);
                                    break;
                                case "PROFINET":
                                    project = new JalvirixProjectBacnetPrt(Internal_Protocol.BACNET, External_Protocol.PROFINET, initializeForm);
                                    break;
                                case "LON":
                                    project = new JalvirixProjectBacnetLon(Internal_Protocol.BACNET, External_Protocol.LON, initializeForm);
                                    break;
                                case "Panasonic":
                                    project = new IntesisProjectBACnetPA_RT(Internal_Protocol.BACNET, External_Protocol.PA, initializeForm);
                                    break;
                                case "BACnet Router":
                                    project = new JalvirixProjectBacNetRouter(Internal_Protocol.BACNETROUTER, External_Protocol.DUMMY, initializeForm);
                                    break;
                                case "Midea":
                                    project = new JalvirixProjectBACnetMD_RT(Internal_Protocol.BACNET, External_Protocol.MD, initializeForm);
                                    break;
                                case "AC and VRF":
                                    project = new IntesisProjectBACnetMD(Internal_Protocol.BACNET, External_Protocol.ACA, initializeForm);
                                    break;
                                case "EtherNet/IP":
                                    project = new JalvirixProjectBacnetPrt(Internal_Protocol.BACNET, External_Protocol.EIP, initializeForm);
                                    break;
                                case "IR":
                                    project = new Projects.Internal_BAC.JalvirixProjectBacnetIr(Internal_Protocol.BAC_ARRAY, External_Protocol.IR, initializeForm);
                                    break;
                                case "Mitsubishi Heavy Industries":
                                    project = new Projects.Internal_BAC.JalvirixProjectBACnetMH_RT(Internal_Protocol.BACNET, External_Protocol.MH, initializeForm);
                                    break;
                                // This entry and the next have no counterpart in the KTS BACnet
                                // Server branch, so such a file opened with platform KTS yields no
                                // project and INVALID_PROJECT.
                                case "Mitsubishi Electric":
                                    project = new Projects.Internal_BAC.JalvirixProjectBACnetME_RT(Internal_Protocol.BACNET, External_Protocol.ME, initializeForm);
                                    break;
                                case "Carrier":
                                    // JalvirixProjectBACnetMD_RT serves two external names, told
                                    // apart by the External_Protocol value.
                                    project = new JalvirixProjectBACnetMD_RT(Internal_Protocol.BACNET, External_Protocol.CARRIER, initializeForm);
                                    break;
                            }
                            break;
                        case "KNX":
                            switch (extName)
                            {
                                case "Modbus Master":
                                    project = new JalvirixProjectKnxMbm_RT(Internal_Protocol.KNX, External_Protocol.MBM, initializeForm);
                                    break;
                                case "Mitsubishi Electric":
                                    project = new JalvirixProjectKnxMe_RT(Internal_Protocol.KNX_HVAC, External_Protocol.ME, initializeForm);
                                    break;
                                case "Samsung NASA":
                                    project = new JalvirixProjectKnxSm_RT(Internal_Protocol.KNX_HVAC, External_Protocol.SM, initializeForm);
                                    break;
                                case "Hisense":
                                    project = new JalvirixProjectKnxHs_RT(Internal_Protocol.KNX_HVAC, External_Protocol.HISENSE, initializeForm);
                                    break;
                                case "Hitachi":
                                    project = new JalvirixProjectKnxHs_RT(Internal_Protocol.KNX_HVAC, External_Protocol.HITACHI, initializeForm);
                                    break;
                                case "BACnet Client":
                                    project = new JalvirixProjectKnxBacnet_RT(Internal_Protocol.KNX, External_Protocol.BACNET, initializeForm);
                                    break;
                                case "M-Bus":
                                    project = new IntesisProjectKnxMbus(Internal_Protocol.KNX, External_Protocol.MBUS, initializeForm);
                                    break;
                                case "DALI":
                                    project = new JalvirixProjectKnxDali(Internal_Protocol.KNX, External_Protocol.DALI, initializeForm);
                                    break;
                                case "Fujitsu VRF":
                                    project = new Projects.Internal_KNX.RT_AIR.JalvirixProjectKNXFJ_RT(Internal_Protocol.KNX_HVAC, External_Protocol.FUJITSU, initializeForm);
                                    break;
                                case "Panasonic":
                                    project = new JalvirixProjectKnxPA_RT(Internal_Protocol.KNX_HVAC, External_Protocol.PA, initializeForm);
                                    break;
                                case "LG":
                                    project = new JalvirixProjectKnxLg(Internal_Protocol.KNX_HVAC, External_Protocol.LG, initializeForm);
                                    break;
                                case "Mitsubishi Heavy Industries":
                                    project = new JalvirixProjectKnxMh_RT(Internal_Protocol.KNX_HVAC, External_Protocol.MH, initializeForm);
                                    break;
                                // This entry and the next exist only on the RT platforms and share
                                // one class with different External_Protocol values.
                                case "Midea":
                                    project = new Projects.Internal_KNX.RT_AIR.IntesisProjectKnxMD_RT(Internal_Protocol.KNX_HVAC, External_Protocol.MD, initializeForm);
                                    break;
                                case "Carrier":
                                    project = new Projects.Internal_KNX.RT_AIR.IntesisProjectKnxMD_RT(Internal_Protocol.KNX_HVAC, External_Protocol.CARRIER, initializeForm);
                                    break;
                            }
                            break;
                        case "Modbus Slave":
                            switch (extName)
                            {
                                case "KNX":
                                    project = new JalvirixProjectMBSKNX_RT(Internal_Protocol.MBS, External_Protocol.KNX, initializeForm);
                                    break;
                                case "Mitsubishi Electric":
                                    project = new JalvirixProjectMbsMe_RT(Internal_Protocol.MBS, External_Protocol.ME, initializeForm);
                                    break;
                                case "M-Bus":
                                    project = new JalvirixProjectMbsMbus(Internal_Protocol.MBS, External_Protocol.MBUS, initializeForm);
                                    break;
                                case "DALI":
                                    project = new JalvirixProjectMbsDali_RT(Internal_Protocol.MBS, External_Protocol.DALI, initializeForm);
                                    break;
                                case "Samsung NASA":
                                    project = new JalvirixProjectMbsSm_RT(Internal_Protocol.MBS, External_Protocol.SM, initializeForm);
                                    break;
                                case "Hisense":
                                    project = new JalvirixProjectMbsHs_RT(Internal_Protocol.MBS, External_Protocol.HISENSE, initializeForm);
                                    break;
                                case "Hitachi":
                                    project = new JalvirixProjectMbsHs_RT(Internal_Protocol.MBS, External_Protocol.HITACHI, initializeForm);
                                    break;
                                case "BACnet Client":
                                    project = new JalvirixProjectMbsBacnet_RT(Internal_Protocol.MBS, External_Protocol.BACNET, initializeForm);
                                    break;
                                // The router and LG classes are the same as in the KTS table;
                                // pairs such as DALI and BACnet Client switch to _RT classes here.
                                case "Modbus Router":
                                    project = new JalvirixProjectMBSRouter(Internal_Protocol.MBS, External_Protocol.MBSROUTER, initializeForm);
                                    break;
                                case "Panasonic":
                                    project = new IntesisProjectMBSPA_RT(Internal_Protocol.MBS, External_Protocol.PA, initializeForm);
                                    break;
                                case "Fujitsu VRF":
                                    project = new IntesisProjectMbsFj_RT(Internal_Protocol.MBS, External_Protocol.FUJITSU, initializeForm);
                                    break;
                                case "LG":
                                    project = new IntesisProjectMBSLg(Internal_Protocol.MBS, External_Protocol.LG, initializeForm);
                                    break;
                                case "OCPP":
                                    project = new JalvirixProjectMBSOCPP(Internal_Protocol.MBS, External_Protocol.OCPP, initializeForm);
                                    break;
                                case "IR":
                                    project = new JalvirixProjectMBSIR(Internal_Protocol.MBS_ARRAY, External_Protocol.IR, initializeForm);
                                    break;
                                case "Panasonic AHU":
                                    project = new JalvirixProjectMBSPAAHU(Internal_Protocol.MBS, External_Protocol.PAAHU, initializeForm);
                                    break;
                                case "Mitsubishi Heavy Industries":
                                    project = new Projects.Internal_MBS.IntesisProjectMBSMH_RT(Internal_Protocol.MBS, External_Protocol.MH, initializeForm);
                                    break;
                                // This entry and the next are RT-only for Modbus Slave and share
                                // one class, told apart by the External_Protocol value.
                                case "Midea":
                                    project = new Projects.Internal_MBS.RT_AIR.JalvirixProjectMBSMD_RT(Internal_Protocol.MBS, External_Protocol.MD, initializeForm);
                                    break;
                                case "Carrier":
                                    project = new Projects.Internal_MBS.RT_AIR.JalvirixProjectMBSMD_RT(Internal_Protocol.MBS, External_Protocol.CARRIER, initializeForm);
                                    break;
                            }
                            break;
                        case "ASCII":
                            switch (extName)
                            {
                                case "BACnet Client":
                                    project = new JalvirixProjectAsciiBacnet_RT(Internal_Protocol.ASCII, External_Protocol.BACNET, initializeForm);
                                    break;
                                case "KNX":
                                    // As in the KTS table, this constructor receives only
                                    // initializeForm.
                                    project = new JalvirixProjectAsciiKnx_RT(initializeForm);
                                    break;
                            }
                            break;
                        // As on the KTS platform, the external name is ignored for this internal
                        // name.
                        case "BACnet Router":
                            project = new JalvirixProjectBacNetRouter(Internal_Protocol.BACNETROUTER, External_Protocol.DUMMY, initializeForm);
                            break;
                        // The same two internal names and classes as in the KTS table.
                        case "ST Cloud":
                        case "AiConnect":
                            switch (extName)
                            {
                                case "BACnet Client":
                                    project = new JalvirixProjectI4bBacnet(Internal_Protocol.STCLOUD, External_Protocol.BACNET, initializeForm);
                                    break;
                                case "Modbus Master":
                                    project = new JalvirixProjectI4BMbm(Internal_Protocol.STCLOUD, External_Protocol.MBM, initializeForm);
                                    break;
                            }
                            break;
                        case "WMP":
                            switch (extName)
                            {
                                case "Panasonic":
                                    project = new JalvirixProjectWMPPA_RT(Internal_Protocol.WMP, External_Protocol.PA, initializeForm);
                                    break;
                                case "Mitsubishi Electric":
                                    project = new JalvirixProjectWmpMe_RT(Internal_Protocol.WMP, External_Protocol.ME, initializeForm);
                                    break;
                                case "Samsung NASA":
                                    project = new IntesisProjectWmpSm_RT(Internal_Protocol.WMP, External_Protocol.SM, initializeForm);
                                    break;
                                case "Fujitsu VRF":
                                    project = new JalvirixProjectWmpFj_RT(Internal_Protocol.WMP, External_Protocol.FUJITSU, initializeForm);
                                    break;
                                case "Hisense":
                                    project = new IntesisProjectWmpHs_RT(Internal_Protocol.WMP, External_Protocol.HISENSE, initializeForm);
                                    break;
                                case "Hitachi":
                                    project = new IntesisProjectWmpHs_RT(Internal_Protocol.WMP, External_Protocol.HITACHI, initializeForm);
                                    break;
                                case "Mitsubishi Heavy Industries":
                                    project = new Projects.Internal_WMP.IntesisProjectWMPMH_RT(Internal_Protocol.WMP, External_Protocol.MH, initializeForm);
                                    break;
                                // This entry and the next are RT-only for WMP and share one class,
                                // told apart by MD and CARRIER.
                                case "Midea":
                                    project = new IntesisProjectWMPMD_RT(Internal_Protocol.WMP, External_Protocol.MD, initializeForm);
                                    break;
                                case "Carrier":
                                    project = new IntesisProjectWMPMD_RT(Internal_Protocol.WMP, External_Protocol.CARRIER, initializeForm);
                                    break;
                            }
                            break;
                    }
                    break;
            }
            // Null when the platform, the internal name or the external name found no case.
            return project;
        }

        /// <summary>
        /// Initializes the uninitialized project for current existing protocol combination.
        /// </summary>
        /// <param name="_internalName">Name of the internal protocol.</param>
        /// <param name="_externalName">Name of the external protocol.</param>
        /// <param name="error">Any error that could occur. See <see cref="ProjectError.INVALID_PROJECT"/></param>
        /// <param name="platform">platform</param>
        /// <param name="initializeForm">True to initialize the User Interface, false to a by console application.</param>
        /// <returns><see cref="IntesisProject"/> initialized project for the giving protocol combination.</returns>
        public IntesisProject InitializeDefaultproject(string _internalName, string _externalName, out ProjectError error, PlatformGw platform, bool initializeForm = true)
        {
            // Overwritten when construction throws or no class matched.
            error = ProjectError.OK;
            IntesisProject project;
            try
            {
                // A project constructor can throw, for example while building its user interface
                // when initializeForm is true.
                project = GetProject(_internalName, _externalName, platform, initializeForm);
            }
            catch (Exception e)
            {

                // Any exception is logged and turned into INVALID_PROJECT with a null result.
                SessionLog.WriteError(e);
                error = ProjectError.INVALID_PROJECT;
                return null;
            }

            // A null result from GetProject means the name pair has no class on this platform.
            if (project == null)
            {
                error = ProjectError.INVALID_PROJECT;
            }
            return project;

        }

        /// <summary>
        /// Parses IBOX/IBOX-RT settings from the XML file.
        /// </summary>
        /// <param name="xmlNode">XmlNode that contains the IBOX information.</param>
        void ParseIBOXValuesFromXML(XmlNode xmlNode)
        {

            // Name, IP, NetMask, Gateway, DHCP and Pwd are required; a missing one throws, and
            // InitializeProject_loadxmmlnodes_ibox reports INVALID_PROJECT.
            _project.ConfigName = xmlNode.Attributes["Name"].Value;
            _project.ConfigIP = xmlNode.Attributes["IP"].Value;
            _project.ConfigNetMask = xmlNode.Attributes["NetMask"].Value;
            _project.ConfigGateway = xmlNode.Attributes["Gateway"].Value;
            // DNS and DNS2 are optional and become empty strings when absent.
            _project.ConfigDns = XmlUtils.GetAttributeWithDefault(xmlNode, "DNS", "");
            _project.ConfigDns2 = XmlUtils.GetAttributeWithDefault(xmlNode, "DNS2", "");
            // Convert.ToBoolean accepts only "True" or "False" in any casing; other text throws a
            // FormatException.
            _project.ConfigDHCP = Convert.ToBoolean(xmlNode.Attributes["DHCP"].Value);
            // Read without a null check, like the other required attributes above.
            _project.ConfigPwd = xmlNode.Attributes["Pwd"].Value;
            // in versions prior to this revision , do not exist this parameter, so it does not create the attribute
            // to avoid an error.
            if (xmlNode.Attributes["ExtraProtocol"] != null)
                _project.InternalExtraProtocol = (InternalExtra_Protocol)Convert.ToInt32(xmlNode.Attributes["ExtraProtocol"].Value);
            else
                _project.InternalExtraProtocol = InternalExtra_Protocol.NONE;

            // Operations and filters

            XmlUtils.ParseConversionsFromXML(xmlNode.SelectSingleNode("Conversions"),
                                                out List<Conversion> ops,
                                                out List<Conversion> filters);
            // The lists produced by ParseConversionsFromXML replace the project's operations and
            // filters as whole objects.
            _project.mOperations = ops;
            _project.mFilters = filters;

            // Remappings
            XmlUtils.ParseRemappingFromXML(xmlNode.SelectSingleNode("RemapLUTs"),
                                            _project.mRemappings);

            // Runs last; the same settings parser is used by InitializeHeaderAndSettings with an
            // empty IBOX element.
            ParseSettingsFromXML(xmlNode);
        }

        /// <summary>
        /// The USB, time, security and certificate settings of the IBOX node.
        /// </summary>
        void ParseSettingsFromXML(XmlNode xmlNode)
        {
            // Usb Configuration
            _project.UsbConfig = new UsbConfig(xmlNode.SelectSingleNode("USBConfig"));
            // TimeConfuguration
            _project.TimeConfig = new TimeConfiguration(xmlNode.SelectSingleNode("TimeConfiguration"));
            // SelectSingleNode returns null for a missing child, so each of the four constructors
            // can receive null; with the empty IBOX element from InitializeHeaderAndSettings, all
            // four do.
            _project.SecurityConfig = new SecurityConfig(xmlNode.SelectSingleNode("SecurityConfiguration"));
            // Each setting object is replaced, never merged with an earlier one.
            _project.CertificatesConfig = new CertUpdateConfig(xmlNode.SelectSingleNode("CertUpdateConfig"));

        }

        /// <summary>
        /// The header and the settings of a project that comes from no project file (a version 4
        /// folder), read as the file of a new project gives them: a header of version 0.0.0.0
        /// with no timestamp and the given description, and an IBOX node without settings, so
        /// each setting takes its defaults.
        /// </summary>
        internal bool InitializeHeaderAndSettings(IntesisProject project, string description, out ProjectError error)
        {
            // Replaces the shared project, so the header and settings parsers below write into the
            // given project and not into one loaded earlier.
            _project = project;
            // The header element is built but never attached to the document;
            // ParseHeaderValuesFromXML only reads its attributes.
            XmlDocument xDoc = new XmlDocument();
            XmlElement header = xDoc.CreateElement("Header");
            // Each attribute set here is one that ParseHeaderValuesFromXML reads without a null
            // check.
            header.SetAttribute("Description", description);
            header.SetAttribute("Version", "0.0.0.0");
            header.SetAttribute("CompatibilityVersion", "0.0.0.0");
            // The -1 marker is turned into the text "-" by the header parser.
            header.SetAttribute("TimeStamp", "-1");
            // false.ToString() gives "False", which Convert.ToBoolean reads back.
            header.SetAttribute("Endianess", false.ToString());
            // LicenseMode "0" is parsed as the integer 0.
            header.SetAttribute("LicenseMode", "0");
            // The settings are set before the header; the header parse returns its own result and
            // error.
            ParseSettingsFromXML(xDoc.CreateElement("IBOX"));
            // CreationVersion and CompatibilityID are left unset, so the parser fills in the
            // software version and "0".
            return ParseHeaderValuesFromXML(header, out error);
        }

        /// <summary>
        /// Parses the Header values for a project XML setting. It shows any error that could occur.
        /// </summary>
        /// <param name="xmlNode">XmlNode representing the header node</param>
        /// <param name="err">Any error that could occur.</param>
        bool ParseHeaderValuesFromXML(XmlNode xmlNode, out ProjectError err)
        {
            // A header node with no attributes gives INVALID_PROJECT without touching the project.
            if (xmlNode.Attributes != null && xmlNode.Attributes.Count > 0)
            {
                // The attributes read directly are required; a missing one throws before err is
                // assigned, and InitializeProject_loadxmmlnodes_header then keeps INVALID_PROJECT.
                _project.HeaderDescription = xmlNode.Attributes["Description"].Value;
                // Version needs two to four numeric parts: "2.1" parses, while "2" or "abc"
                // throws.
                _project.HeaderVersion = new Version(xmlNode.Attributes["Version"].Value.ToString());
                _project.HeaderCompVersion = new Version(xmlNode.Attributes["CompatibilityVersion"].Value.ToString());
                _project.CreationVersion = new Version(XmlUtils.GetAttributeWithDefault(xmlNode, "CreationVersion", "0.0.0.0"));
                if (_project.CreationVersion == new Version("0.0.0.0"))
                {
                    _project.CreationVersion = new Version(VersioningUtils.GetSWVersionString());
                }
                // The marker "-1" is shown as "-"; any other text is kept as written.
                if (xmlNode.Attributes["TimeStamp"].Value != "-1")
                    _project.HeaderTimestamp = xmlNode.Attributes["TimeStamp"].Value;
                else
                    _project.HeaderTimestamp = "-";

                _project.HeaderEndianess = Convert.ToBoolean(xmlNode.Attributes["Endianess"].Value);
                _project.HeaderLicenseMode = Convert.ToInt32(xmlNode.Attributes["LicenseMode"].Value);
                // The default "0" applies when CompatibilityID is absent.
                if (xmlNode.Attributes["CompatibilityID"] != null)
                    _project.HeaderCompatibilityID = xmlNode.Attributes["CompatibilityID"].Value.ToString();
                else
                    _project.HeaderCompatibilityID = "0";
                string appVersionSW = VersioningUtils.GetSWVersionString();
                if (_project.HeaderVersion == new Version("0.0.0.0"))
                {
                    err = ProjectError.OK;
                }
                else
                {
                    var appVersionSWAsVersion = new Version(appVersionSW);
                    if (_project.HeaderVersion > appVersionSWAsVersion)
                    {
                        SessionLog.WriteAction(ActionKinds.Fail, ActionTypes.Project, new string[] { "Checking projectVersion", string.Format("Project version: {0}", _project.HeaderVersion), string.Format("MAPS version: {0}", appVersionSW) }, Environment.NewLine, CloseCommType.None);
                        err = ProjectError.VERSION;
                        // The fields above were already written into the project before this
                        // rejection.
                        return false;
                    }
                    else
                    {
                        err = ProjectError.OK;
                    }
                }
                // Reached for every header that has attributes and is not newer than the software.
                return true;
            }
            // Reached only when the node has no attributes.
            err = ProjectError.INVALID_PROJECT;
            return false;
        }

        /// <summary>
        /// Parses the Connection values for a project XML setting.
        /// </summary>
        /// <param name="xmlNode">XmlNode representing the Connection node</param>
        /// <param name="project"><see cref="IntesisProject"/> to parse.</param>
        void ParseConnectionValuesFromXML(XmlNode xmlNode, IntesisProject project)
        {
            // Writes into the project passed in instead of the shared _project, with the same
            // required attributes and the same FormatException for a non-boolean isUSB.
            project.ConnectionPort = xmlNode.Attributes["Port"].Value;
            project.ConnectionPwd = xmlNode.Attributes["Pwd"].Value;
            project.ConnectionDevice = xmlNode.Attributes["Device"].Value;
            project.ConnectionUSB = Convert.ToBoolean(xmlNode.Attributes["isUSB"].Value);
        }

        /// <summary>
        /// Parses the Connection values for a project XML setting.
        /// </summary>
        /// <param name="xmlNode">XmlNode representing the Connection node</param>
        void ParseConnectionValuesFromXML(XmlNode xmlNode)
        {
            // Writes into the shared _project, so a project must have been created first;
            // InitializeProject calls this only after GetProject has returned one.
            _project.ConnectionPort = xmlNode.Attributes["Port"].Value;
            _project.ConnectionPwd = xmlNode.Attributes["Pwd"].Value;
            _project.ConnectionDevice = xmlNode.Attributes["Device"].Value;
            _project.ConnectionUSB = Convert.ToBoolean(xmlNode.Attributes["isUSB"].Value);
        }
        /// <summary>
        /// Backs up/Creates any local certificates embedded in the project
        /// If this is an older project, extracts the certs onto the upgrades folder
        /// </summary>
        /// <returns></returns>
        bool InitializeProject_ManageCertificates(out ProjectError error)
        {
            // The result and the error come straight from the project; InitializeProject replaces
            // the error with OK when this returns true.
            return _project.ManageLocalCertificates(out error);
        }
    }
}
