/*
 * Builds and maintains a project that pairs MBS signals with SM unit signals: position i of the
 * internal MbsObjects list and of the external SmObjects list describe one signal, and each
 * signal's ConfigID is kept equal to that position. Events from the SM unit editor drive
 * regeneration, where InitializeUnits, CreateUnitSignals, UpdateOUSignals and
 * CreateBroadcastSignals make room in both protocols, create matching objects in a fixed order and
 * re-sort both lists by ConfigID. GetAddressFromSignal gives each signal either a stored custom
 * address or a formula address, and GetSignalName and GetAllowedValues build its description.
 * Before download, CheckProject and PreXBLActions build enabled subsets, order them by address and
 * assign ExternalIDs, while the grid methods turn rows into objects and back, with external
 * columns after the internal ones.
 */
using QuameTix.Common;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Properties;
using QuameTix.Protocols;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.SM;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace QuameTix.Projects
{
    /// <summary>
    /// Keeps the two protocol objects side by side, and nearly every method leans on one pairing
    /// rule: MbsObjects[i] and SmObjects[i] describe the same signal, and after every regeneration
    /// a signal's ConfigID equals i. DeleteObject, RestoreUserConfig, PreXBLActions,
    /// IsEnabledObject and the grid methods all use one number for both lists. Any new code that
    /// adds or removes an object must do it in both lists at the same position, then re-sort by
    /// ConfigID, or every later lookup reads the wrong partner.
    /// </summary>
    public class JalvirixProjectMbsSm : IntesisProject
    {
        /// <summary>
        /// Broadcast signal kinds, created with unit index and OU index -1. For broadcast signals
        /// GetAddressFromSignal returns the kind itself as the MBS address, so these values are
        /// also addresses: SIG_MBS_SM_GLOBAL_ON sits at 20 and the twenty command signals fill 20
        /// to 39. Changing a value here moves that signal's register.
        /// </summary>
        private const int SIG_MBS_SM_GLOBAL_ON = 20;
        private const int SIG_MBS_SM_GLOBAL_OFF = 21;
        private const int SIG_MBS_SM_GLOBAL_MODE_AUTO = 22;
        private const int SIG_MBS_SM_GLOBAL_MODE_HEAT = 23;
        private const int SIG_MBS_SM_GLOBAL_MODE_DRY = 24;
        private const int SIG_MBS_SM_GLOBAL_MODE_FAN = 25;
        private const int SIG_MBS_SM_GLOBAL_MODE_COOL = 26;
        private const int SIG_MBS_SM_GLOBAL_MODE_COOLSTG = 27;
        private const int SIG_MBS_SM_GLOBAL_MODE_HEATSTG = 28;
        private const int SIG_MBS_SM_GLOBAL_FAN_AUTO = 29;
        private const int SIG_MBS_SM_GLOBAL_FAN_LOW = 30;
        private const int SIG_MBS_SM_GLOBAL_FAN_MID = 31;
        private const int SIG_MBS_SM_GLOBAL_FAN_HIGH = 32;
        private const int SIG_MBS_SM_GLOBAL_VANES_ON = 33;
        private const int SIG_MBS_SM_GLOBAL_VANES_OFF = 34;
        private const int SIG_MBS_SM_GLOBAL_SETPOINT = 35;
        private const int SIG_MBS_SM_GLOBAL_VENT_ON = 36;
        private const int SIG_MBS_SM_GLOBAL_VENT_OFF = 37;
        private const int SIG_MBS_SM_GLOBAL_HOTWATER_ON = 38;
        private const int SIG_MBS_SM_GLOBAL_HOTWATER_OFF = 39;
        /// <summary>
        /// The only read-only broadcast signal, created last in the broadcast block. Its value 16
        /// is also its address. It reuses the number of SIG_MBS_SM_ERROR_SLAVE_CHILLER below, and
        /// no switch in this class gets confused, because each one first branches on the unit and
        /// OU index and only then on the kind.
        /// </summary>
        private const int SIG_MBS_SM_GLOBAL_OU_ADDR_ERR = 16;
        /// <summary>
        /// Outdoor unit signal kinds, used only together with an OU index. They are offsets, not
        /// addresses: GetAddressFromSignal adds 0 or 50 to the OU index, so OU 3 uses addresses 3
        /// and 53. Key 0 here has nothing to do with the unit on/off key 0 below.
        /// </summary>
        private const int SIG_MBS_SM_OU_COMMERR = 0;
        private const int SIG_MBS_SM_OU_MASTER_MODE = 1;
        /// <summary>
        /// Per-unit signal kinds. They are keys, not register offsets. A unit's address is (unit
        /// index + 1) * 100 plus an offset picked in GetAddressFromSignal, so
        /// SIG_MBS_SM_TEMPSETPOINT (8) for unit 0 lands at 104, not 108. The same keys also select
        /// the name and the value hint, so each new kind needs an entry in all three switches.
        /// </summary>
        private const int SIG_MBS_SM_ONOFF = 0;
        private const int SIG_MBS_SM_MODE_IUAHU = 2;
        private const int SIG_MBS_SM_MODE_HE = 3;
        private const int SIG_MBS_SM_MODE_EHSERVPLUS = 4;
        private const int SIG_MBS_SM_MODE_CHL = 5;
        private const int SIG_MBS_SM_FANSPEED = 6;
        private const int SIG_MBS_SM_VANEPOSITION = 7;
        private const int SIG_MBS_SM_TEMPSETPOINT = 8;
        private const int SIG_MBS_SM_AMBTEMP = 9;
        private const int SIG_MBS_SM_DISCH_SETPOINT_COOL_IU = 10;
        private const int SIG_MBS_SM_DISCH_SETPOINT_COOL_AHU = 11;
        private const int SIG_MBS_SM_DISCH_SETPOINT_HEAT_IU = 12;
        private const int SIG_MBS_SM_DISCH_SETPOINT_HEAT_AHU = 13;
        private const int SIG_MBS_SM_DISCH_SETPOINT_CURRTEMP = 14;
        private const int SIG_MBS_SM_UNITERRORCODE = 15;
        private const int SIG_MBS_SM_ERROR_SLAVE_CHILLER = 16;
        private const int SIG_MBS_SM_SLAVE_CHILLER_INERROR = 17;
        private const int SIG_MBS_SM_FILTERALARM = 18;
        private const int SIG_MBS_SM_FILTERRESET = 19;
        private const int SIG_MBS_SM_COMMSTATUS = 20;
        private const int SIG_MBS_SM_RCDISABLEMENT = 21;
        private const int SIG_MBS_SM_BUZZERSOUND_ON = 22;
        private const int SIG_MBS_SM_BUZZERSOUND_OFF = 23;
        private const int SIG_MBS_SM_UNIT_TYPE = 24;
        private const int SIG_MBS_SM_HOTWATER_ONOFF = 25;
        private const int SIG_MBS_SM_HOTWATER_MODE_HEHT = 26;
        private const int SIG_MBS_SM_HOTWATER_MODE_EHS = 27;
        private const int SIG_MBS_SM_HOTWATER_SETPOINT_HE = 28;
        private const int SIG_MBS_SM_HOTWATER_SETPOINT_HT = 29;
        private const int SIG_MBS_SM_HOTWATER_SETPOINT_EHS = 30;
        private const int SIG_MBS_SM_HOTWATER_CURRTEMP = 31;
        private const int SIG_MBS_SM_WATERIN_TEMP = 32;
        private const int SIG_MBS_SM_WATEROUT_TEMP = 33;
        private const int SIG_MBS_SM_WATEROUT_SETPOINT_HE = 34;
        private const int SIG_MBS_SM_WATEROUT_SETPOINT_HT = 35;
        private const int SIG_MBS_SM_WATEROUT_SETPOINT_EHS = 36;
        private const int SIG_MBS_SM_WATEROUT_SETPOINT_CHILL = 37;
        private const int SIG_MBS_SM_WATEROUT_AVERAGE_TEMP = 38;
        private const int SIG_MBS_SM_VENT_ONOFF = 39;
        private const int SIG_MBS_SM_VENT_MODE = 40;
        private const int SIG_MBS_SM_VENT_FANSPEED = 41;
        private const int SIG_MBS_SM_WINDFREE = 42;
        private const int SIG_MBS_SM_AIR_CLEAN = 43;
        private const int SIG_MBS_SM_360CST_AIR_FLOW_DIRECTION = 44;
        private const int SIG_MBS_SM_DUALSETPOINT_HEAT_TEMP = 45;
        private const int SIG_MBS_SM_DUALSETPOINT_COOL_TEMP = 46;
        private const int SIG_MBS_SM_QUIET = 47;
        private const int SIG_MBS_SM_DISCH_TEMP_ONOFF = 48;

        /// <summary>
        /// Number of broadcast signals: twenty commands plus the OU addressing error, as created by
        /// CreateSignalsWithParamsBroadcast. Broadcast signals take ConfigIDs 0 to 20, so this
        /// value is also the ConfigID where the lowest outdoor unit block starts. It must stay
        /// equal to GetSignalsToAddBroadcast and to that method's real number of calls, or OU
        /// blocks would overlap the broadcast block or leave a gap.
        /// </summary>
        public const int GLOBAL_SIGNALS_COUNT = 21;

        /// <summary>
        /// Communication object stored by InitializeExternalComms. LoadExternalConfigOptions passes
        /// whatever is stored here, and that is null until InitializeExternalComms has run at least
        /// once.
        /// </summary>
        private SelroTor.V6CommObject _mComm;

        /// <summary>
        /// MBS side of the pairing. Its MbsObjects list is replaced rather than edited in place
        /// whenever signals are created, because the creation methods re-sort it into a new list
        /// with OrderBy. Code that keeps a reference to the old list would therefore go stale.
        /// </summary>
        public InternalMbs mInternal { get; set; }
        public ExternalSM mExternal { get; set; }
        
        /// <summary>
        /// Notifications to the hosting grid. UpdateSignalsGridView follows changes to whole lists.
        /// UpdateThisSignalGridView carries one CellModificationModel as its sender. UpdateNeedSave
        /// marks the project as changed. AutoEnumColMainHandler forwards the internal
        /// auto-enumeration. UpdateColumnNameGridView carries the address column index as sender
        /// and the new header names in MyEventArgs.Args.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler UpdateColumnNameGridView;

        public override AppId ApplicationID
        {
            get { return AppId.SM_ACN_MBS; }
        }
        
        /// <summary>
        /// Starts with an empty address store, so GetAddressFromSignal uses its formula until
        /// StoreUserAddress records user values. The internal protocol's grid and auto-enumeration
        /// events are relayed through the private handlers below to this project's own events. The
        /// external protocol gets no event wiring here; its form events are attached later in
        /// LoadExternalForm.
        /// </summary>
        public JalvirixProjectMbsSm(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
            : base(_internal, _external, initializeForm)
        {
            this.AddressesStorer = new StoredHvacAddresses();

            this.mInternal = new InternalMbs(false, initializeForm, 30000, false);
            this.mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            this.mInternal.UpdateObjectInDataGridView += UpdateThisSignal;                        
            this.mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            this.mExternal = new ExternalSM(initializeForm);
            
            this.OemCodes.Add(0);
        }

        public override bool HasS700ProjectAvailable
        {
            get { return true; }
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        #region PROTOCOLS
        /// <summary>
        /// Updates the internal protocol variables with the information defined in the config file.
        /// </summary>
        /// <param name="node">XML node with the automate information to update the signals</param>
        public override void ParseInternalProtocol(XmlNode node)
        {
            this.mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Updates the external protocol variables with the information defined in the config file.
        /// </summary>
        /// <param name="node">XML node with the automate information to update the signals</param>
        public override void ParseExternalProtocol(XmlNode node)
        {
            this.mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Generates the internal protocol XML node to export the configuration.
        /// </summary>
        /// <param name="node">Output XML node</param>
        /// <param name="xDoc">XML document information</param>
        /// <returns>XML element with the internal protocol information</returns>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return this.mInternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Generates the external protocol XML node to export the configuration.
        /// </summary>
        /// <param name="node">Output XML node</param>
        /// <param name="xDoc">XML document information</param>
        /// <returns>XML element with the external protocol information</returns>
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return this.mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Creates a InternalXBLNode with the configuration of the internal MBS signals.
        /// </summary>
        /// <param name="internalNode">Output XBLNode</param>
        /// <param name="messageError">Output error description</param>
        /// <returns>True if node created succesfully, False otherwise</returns>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return this.mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// Creates a XBLNode with the configuration of the SM signals.
        /// </summary>
        /// <param name="externalNode">Output XBLNode</param>
        /// <param name="messageError">Output error description</param>
        /// <returns>True if node created succesfully, False otherwise</returns>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return this.mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Creates the table of conversions at project level and copies it to the datamodel
        /// </summary>
        /// <returns>True if the ExternalID has been generated for each signal, False if no</returns>
        public override bool PreXBLActions(out string messageError)
        {
            // Runs three passes over the paired objects before the XBL files are built. The first
            // collects the enabled signals. The second renumbers the external partners to follow
            // the address order of the internal copies. The third replaces each internal
            // ExternalID with the SM-specific value from JalvirixSM.ConstructSMExternalID. Any
            // exception ends the whole job with false and a generic resource message, and the
            // enabled lists stay as far as they were built.
            messageError = "";
            try
            {
                //Create the subset of enabled signals of internal and external protocols
                this.mInternal.EnabledMbsObjects = new List<MbsObject>();
                this.mExternal.EnabledUnitList = new List<SMUnit>();
                this.mExternal.EnabledOUUnits = new List<SM_OUUnit>();
                this.mExternal.EnabledSMObjects = new List<SMObject>();
                
                //All signals from "enabled ous/ius" have to be considered
                for (int i = 0; i < this.mInternal.MbsObjects.Count; i++)
                {
                    if (this.mInternal.MbsObjects[i].IsEnabled)
                    {
                        // The internal object is copied so that the temporary ExternalID does not
                        // change the entry in MbsObjects. The external object goes in as it is and
                        // is only swapped for a copy in the second pass.
                        var objCopy = new MbsObject(this.mInternal.MbsObjects[i]);
                        objCopy.ExternalID = (short)this.mInternal.EnabledMbsObjects.Count;

                        this.mInternal.EnabledMbsObjects.Add(objCopy);
                        this.mExternal.EnabledSMObjects.Add(this.mExternal.SmObjects[i]);
                    }
                }

                // LINQ OrderBy is a stable sort. Sorting by Bit and then by Address therefore
                // leaves the list ordered by Address, and objects with the same address stay
                // ordered by Bit. Swapping the two lines would give a different order.
                this.mInternal.EnabledMbsObjects = this.mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                this.mInternal.EnabledMbsObjects = this.mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

                //ExternalID refers to the absolute order of the signal within the enabled and visible signals that can be accessed via
                //SM-BUS (BACnet/Modbus)
                for (int i = 0; i < this.mInternal.EnabledMbsObjects.Count; i++)
                {
                    // The temporary ExternalID still points at the partner's slot in
                    // EnabledSMObjects. That partner is copied and given the sorted position i.
                    // Example: addresses 300, 100 and 200 with temporary IDs 0, 1 and 2 sort to
                    // 100, 200 and 300, so external slot 1 gets ExternalID 0, slot 2 gets 1 and
                    // slot 0 gets 2. The external list keeps its original order; only the IDs
                    // change.
                    int idxObjMbp = this.mInternal.EnabledMbsObjects[i].ExternalID;
                    if (idxObjMbp != -1)
                    {
                        var objCopy = new SMObject(this.mExternal.EnabledSMObjects[idxObjMbp]);
                        objCopy.ExternalID = (short)i;
                        this.mExternal.EnabledSMObjects[idxObjMbp] = objCopy;
                    }
                }
                //Create and copy to the internal / external object the conversions (filters & operations) created
                CreateConversionsTable();

                //Mount the signal make with the indoor/outdoor enabled units
                this.mExternal.MountUnitsArray();

                //The ExternalID of each signal is modified to avoid conflicts between IU/OU
                for (int i = 0; i < this.mInternal.EnabledMbsObjects.Count; i++)
                {
                    // Third pass. By now CreateConversionsTable and MountUnitsArray have run, and
                    // the lookups below read EnabledUnitList and EnabledOUUnits, which this method
                    // had only emptied. Each internal object is copied, and its temporary
                    // ExternalID is used one last time to fetch its external partner before the
                    // copy gets its final ID.
                    MbsObject enabledObjMbs = new MbsObject(this.mInternal.EnabledMbsObjects[i]);
                    SMObject enabledObjSM = new SMObject(this.mExternal.EnabledSMObjects[enabledObjMbs.ExternalID]);
                    // Both relative indexes stay -1 for broadcast signals, which have neither unit
                    // nor OU. The unit test runs first, so a unit signal gets only its relative IU
                    // index and an OU signal gets only its relative OU index.
                    int idxAdd = -1;
                    int idxOuAdd = -1;

                    //Find the IU/OU unit index
                    if (enabledObjSM.UnitID != -1)
                    {
                        idxAdd = JalvirixSM.GetRelativeIUIndex(enabledObjSM, this.mExternal.EnabledUnitList);
                    }
                    else if (enabledObjSM.OUid != -1)
                    {
                        idxOuAdd = JalvirixSM.GetRelativeOUIndex(enabledObjSM, this.mExternal.EnabledOUUnits);
                    }
                    // The read/write flag passed on is true only for READWRITE objects; every
                    // other access mode gives false.
                    enabledObjMbs.ExternalID = JalvirixSM.ConstructSMExternalID(enabledObjSM, idxAdd,
                        idxOuAdd, enabledObjMbs.ReadWrite == MbsReadWrite.READWRITE);

                    this.mInternal.EnabledMbsObjects[i] = enabledObjMbs;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including an index out of range in the lookups above, is logged
                // and becomes the generic pre-XBL error text.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates the conversions table at project level and gives each object the new conversion indexes.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                // A new conversion list is made on each call, but ActiveMappings gets the
                // mRemappings list itself, not a copy, so later changes to mRemappings show
                // through ActiveMappings. Both protocols append to the same ActiveConversions
                // list, internal entries first and external ones after them.
                this.ActiveConversions = new List<Conversion>();
                this.ActiveMappings = this.mRemappings;

                this.mInternal.CreateConversionsTable(this.mFilters, this.mOperations, this.ActiveConversions);
                this.mExternal.CreateConversionsTable(this.mFilters, this.mOperations, this.ActiveConversions);
            }
            catch (Exception ex)
            {
                // Errors are only logged. The method returns normally either way, so PreXBLActions
                // carries on with whatever table was built.
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Assigns the signals a valid GXID.
        /// </summary>
        /// <returns>True if all GXID assigned correctly, False otherwise</returns>
        public override bool PostXBLActions(out string messageError)
        {
            // Nothing follows XBL creation for this project, and success is reported at once.
            messageError = "";
            return true;
        }

        /// <summary>
        /// Verifies the project configuration after XBL download
        /// </summary>
        /// <param name="messageError">Output error involved with the operation</param>
        /// <returns>True if check is correct, False otherwise</returns>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The && short-circuits, so the external check runs only when the internal one passes.
            // messageError then holds the text of whichever check ran last.
            if (this.mInternal.CheckObjectsAfterXblActions(out messageError) && this.mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Updates the project parameters from the XBL data.
        /// </summary>
        /// <param name="xblInfo">List with the information of each XBL file</param>
        /// <returns>True if updated otherwise False</returns>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            // No parameter is read back from the XBL data; the method reports success without
            // changing anything.
            return true;
        }

        /// <summary>
        /// Updates the project parameters from the license selector.
        /// </summary>
        /// <param name="appLicense">Application license</param>
        public override void UpdateProjectLicense(string appLicense)
        {
            // Turns the license text into unit and object limits, with the internal and external
            // object limits set equal in every branch. Traced examples: "8" gives 8 units and 500
            // objects. "16" and "32" give 1500 objects. "64" and "-1" give 64 units and 3000
            // objects. Any other number, such as "12", falls into the default shared with 4 (4
            // units, 250 objects). Text that is not a number gets the 64-unit limits.
            int iIUs;
            if(int.TryParse(appLicense, out iIUs))
            {
                switch(iIUs)
                {
                    case 4://4 indoor
                    default:
                        this.mExternal.MaxUnits = 4;
                        this.mInternal.MaxObjects = 250;
                        this.mExternal.MaxObjects = 250;
                        break;
                    case 8://8 indoor
                        this.mExternal.MaxUnits = 8;
                        this.mInternal.MaxObjects = 500;
                        this.mExternal.MaxObjects = 500;
                        break;
                    case 16://16 indoor
                        this.mExternal.MaxUnits = 16;
                        this.mInternal.MaxObjects = 1500;
                        this.mExternal.MaxObjects = 1500;
                        break;
                    case 32://32 indoor
                        this.mExternal.MaxUnits = 32;
                        this.mInternal.MaxObjects = 1500;
                        this.mExternal.MaxObjects = 1500;
                        break;
                    case 64://64 indoor
                    case -1:
                        this.mExternal.MaxUnits = 64;
                        this.mInternal.MaxObjects = 3000;
                        this.mExternal.MaxObjects = 3000;
                        break;
                }
            }
            else
            {
                this.mExternal.MaxUnits = 64;
                this.mInternal.MaxObjects = 3000;
                this.mExternal.MaxObjects = 3000;
            }
        }

        /// <summary>
        /// Fixed at 64, the largest unit count UpdateProjectLicense can set.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 64;
        }

        /// <summary>
        /// Counts the signals that are enabled and whose SM device is also enabled. CheckLicense
        /// uses the same filter when it fills the enabled lists.
        /// </summary>
        public override int GetActiveSignals()
        {
            int enabled = 0;
            for (int i = 0; i < this.mInternal.MbsObjects.Count; i++)
            {
                if (this.mInternal.MbsObjects[i].IsEnabled && this.mExternal.IsEnabledDevice(this.mExternal.SmObjects[i]))
                    enabled++;
            }
            return enabled;
        }

        /// <summary>
        /// Returns the internal limit; UpdateProjectLicense always sets it equal to the external
        /// one.
        /// </summary>
        public override int GetMaxSignals()
        {
            return this.mInternal.MaxObjects;
        }

        /// <summary>
        /// Makes a label for the license selector from the same text that UpdateProjectLicense
        /// parses. Only 4, 8, 32 and 64 have their own label; any other number, and text that is
        /// not a number, give "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            int iIUs;
            if (int.TryParse(appLicense, out iIUs))
            {
                switch (iIUs)
                {
                    case 4://4 indoor
                        return "Indoor Units: 4";
                    case 8://8 indoor
                        return "Indoor Units: 8";
                    case 32://32 indoor
                        return "Indoor Units: 32";
                    case 64://64 indoor
                        return "Indoor Units: 64";
                    default:
                        return "-";
                }
            }
            return "-";
        }

        /// <summary>
        /// Updates the signal list information.
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event arguments</param>
        private void UpdateSignals(object sender, EventArgs e)
        {
            // The sender becomes an empty string, so subscribers cannot tell which protocol asked
            // for the refresh.
            this.UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Updates the information of one concrete cell of the GridViewSignals.
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event arguments</param>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The internal protocol sends the changed cell as the sender. It is cast here and
            // forwarded as the sender of UpdateThisSignalGridView, so a sender of any other type
            // throws InvalidCastException.
            CellModificationModel signalData = (CellModificationModel)sender;
            this.UpdateThisSignalGridView(signalData, e);
        }

        /// <summary>
        /// Updates the information after column auto enumeration.
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event arguments</param>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            // Forwards the sender and the arguments unchanged.
            this.AutoEnumColMainHandler(sender, e);
        }

        /// <summary>
        /// Notifies that the project needs to be saved.
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event arguments</param>
        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            // Same pattern as UpdateSignals: the sender becomes an empty string.
            this.UpdateNeedSave("", e);
        }

        /// <summary>
        /// Defines the characteristics of some cells of the GridView depending on the protocol.
        /// </summary>
        /// <param name="dataGridViewRow">Row to configure</param>
        /// <param name="indexChanged">Column index that changed</param>
        /// <param name="rowIndex">Row index in the GridView</param>
        /// <returns>Configurated row</returns>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Internal Data Grid
            dataGridViewRow.Cells[this.mInternal.COL_DESCRIPTION].ReadOnly = true;
            // Description, length, format, bit, access and string length are locked on every call.
            // Only the internal address column depends on the address mode. indexChanged and
            // rowIndex have no effect on the result, so PopulateSignalsGridView can pass -1.
            dataGridViewRow.Cells[this.mInternal.COL_LENBITS].ReadOnly = true;
            dataGridViewRow.Cells[this.mInternal.COL_FORMAT].ReadOnly = true;
            dataGridViewRow.Cells[this.mInternal.COL_BIT].ReadOnly = true;
            dataGridViewRow.Cells[this.mInternal.COL_RW].ReadOnly = true;
            dataGridViewRow.Cells[this.mInternal.COL_STRINGLENGTH].ReadOnly = true;

            // FIXED mode locks the address because GetAddressFromSignal computes it from the
            // formula. Any other mode, CUSTOM included, lets the user edit it.
            if (this.mInternal.AddressMode == MbsAddressMode.FIXED)
            {
                dataGridViewRow.Cells[this.mInternal.COL_ADDRESS].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[this.mInternal.COL_ADDRESS].ReadOnly = false;
            }

            //External DataGrid
            dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_INDEX].ReadOnly = true;
            // External column indexes count from the start of the external block, so the internal
            // column count is added to reach the grid column. Index, unit, IU and OU cells are
            // always locked because signal generation sets them.
            dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[this.mInternal.ColumnsCount + this.mExternal.COL_OU].ReadOnly = true;
            return dataGridViewRow;
        }

        /// <summary>
        /// After protocol set with new interface, extra column with the conversions is filled 
        /// </summary>
        /// <param name="rows">Output rows to populate the GridView</param>
        /// <param name="errorMessage">Output error description</param>
        /// <returns>True if values are populated in the grid correctly, False otherwise</returns>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Builds one row per internal object, in list order, with the internal cells first and
            // the external cells after them. CheckThisRowSpecific, UpdateObjectsFromRowInfo and
            // GetListVisibleCols expect this same layout. On any exception rows is null and the
            // error text ends with the exception message; a partial list is never returned.
            List<DataGridViewRow> returningRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < this.mInternal.MbsObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    //Fixed cells are populated
                    this.mInternal.PopulateRow(ref row, i);

                    // The same index i is used for both protocols, which relies on the two lists
                    // having equal length and paired positions.
                    this.mExternal.PopulateRow(ref row, i);

                    //Extra cells are filled with the conversions
                    if (this.ConversionsEnabled())
                        PopulateExtraParameters(ref row, i);

                    //Background color depends on the object state
                    Color foreColor = GetRowForeColor(i);
                    // Back colour per cell, in order of priority: general rows, then virtual rows,
                    // then rows whose second cell converts to true get the default colour. Other
                    // rows keep the cell's existing back colour. The fore colour from
                    // GetRowForeColor goes onto every cell, so a signal of a disabled device keeps
                    // its dimmed text even on a general or virtual row.
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        if (this.mInternal.MbsObjects[i].IsGeneral)
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        else if (this.mInternal.MbsObjects[i].IsVirtual)
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        else
                            if (Convert.ToBoolean(row.Cells[1].Value) == true)
                                cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;

                        cell.Style.ForeColor = foreColor;
                    }
                    returningRows.Add(row);

                    // Visibility and read-only flags are set after the row is added to the list.
                    // The list holds the same row object, so it sees these changes too.
                    ApplyRowVisualization(row, i);
                    CheckThisRowSpecific(row, -1);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = returningRows;
            errorMessage = "";
            return true;
        }

        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            //Only Conversions column
            var colConvValue = new DataGridViewTextBoxCell();
            // Adds two cells: a text cell with the conversion summary and a button cell showing
            // the enabled text or "-". The button opens the conversion dialog for the signal in
            // the selected row.
            colConvValue.Value = "";

            var colConvConfig = new DataGridViewTextButtonCell();
            // The handler runs when the button is clicked, long after this row was built, so it
            // does not rely on the captured i. It reads the signal number from the first cell of
            // the selected row and overwrites i with it. The conversion text cell is taken as the
            // cell just left of the selected one, which holds because the Cells.Add calls below
            // put the text cell first.
            colConvConfig.ButtonClickHandler = delegate (object o, TextButton.TextButtonEventArgs e)
            {
                // The sender is the button's control; the grid is reached as its parent's parent
                // and cast to DataGridView.
                var cs = (Control)o;
                DataGridViewCell cellSelected = ((DataGridView)cs.Parent.Parent).SelectedCells[0];
                i = Convert.ToInt32(cellSelected.OwningRow.Cells[0].Value) - 1; //i value is the signal number -1
                DataGridViewCell cellConversion = ((DataGridView)cs.Parent.Parent).Rows[cellSelected.RowIndex].Cells[cellSelected.ColumnIndex - 1];

                // The dialog works on ConversionObject wrappers made from the current objects.
                // Nothing in either protocol changes unless the user saves.
                var internalObj = new ConversionObject(mInternal.MbsObjects[i]);
                var externalObj = new ConversionObject(mExternal.SmObjects[i]);

                using (frmSelectConversion form = new frmSelectConversion(this.mFilters, this.mOperations,
                    internalObj, externalObj, Internal_Protocol.MBS, External_Protocol.SM))
                {
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.ShowDialog();
                    //The user should press the SAVE button in order to update the values
                    if (form.SaveResults)
                    {
                        // Only the conversions of the stored objects are replaced. Internal and
                        // external results are both written, even if only one side changed.
                        mInternal.MbsObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[i], form.InternalObject);
                        mExternal.SmObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.SmObjects[i], form.ExternalObject);

                        //It's important to update the GridView to reflect the changes done in the selection of conversions
                        if (form.InternalObject.FilterIDs.Count != 0 || form.InternalObject.OperationIDs.Count != 0
                            || form.ExternalObject.FilterIDs.Count != 0 || form.ExternalObject.OperationIDs.Count != 0)
                        {
                            // A filter or operation on either side shows the combined summary and
                            // the enabled label. With none on both sides the summary is cleared
                            // and the button shows "-".
                            cellConversion.Value = JalvirixConversion.CreateStringFromConversions(
                                form.InternalObject.FilterIDs, form.InternalObject.OperationIDs,
                                form.ExternalObject.FilterIDs, form.ExternalObject.OperationIDs, -1);
                            e.Text = Properties.Resources.text_enabled;
                        }
                        else
                        {
                            cellConversion.Value = "";
                            e.Text = "-";
                        }
                        // The save flag is raised only when the dialog was saved, while e.Handled
                        // below is set on every click.
                        UpdateNeedSave("", e);
                    }
                }
                e.Handled = true;
            };

            // The starting state of both cells follows the same rule as the save path in the
            // handler, applied to the objects at the row's build-time index.
            if (mInternal.MbsObjects[i].FilterIDs.Count != 0 || mInternal.MbsObjects[i].OperationIDs.Count != 0
                || mExternal.SmObjects[i].FilterIDs.Count != 0 || mExternal.SmObjects[i].OperationIDs.Count != 0)
            {
                colConvValue.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs,
                    mInternal.MbsObjects[i].OperationIDs, mExternal.SmObjects[i].FilterIDs,
                    mExternal.SmObjects[i].OperationIDs, -1);
                colConvConfig.Value = Properties.Resources.text_enabled;
            }
            else
            {
                colConvConfig.Value = "-";
            }

            row.Cells.Add(colConvValue);
            row.Cells.Add(colConvConfig);
            // Virtual rows (broadcast and outdoor unit signals in this class) get a read-only
            // conversion button.
            if (mInternal.MbsObjects[i].IsVirtual == true)
            {
                colConvConfig.ReadOnly = true;
            }
        }

        /// <summary>
        /// After GridView update, update the internal and external protocol variables.
        /// </summary>
        /// <param name="oldDataRow">Row with the new static signal values</param>
        /// <param name="rowIndex">Signal index</param>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            //For Internal we modify the first items in the DataGridViewRow
            DataGridViewRow internalRow = new DataGridViewRow();
            // The first cell holds the 1-based signal number, so subtracting one gives the
            // position that both SaveThisRow calls and StoreUserAddress use. Example: a row
            // showing 15 saves into position 14 of both lists.
            int idxConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            // The row is split by column count. Cells 0 to internal count minus one form the
            // internal row, and the next external-count cells form the external row. Each cell is
            // cloned and its value set explicitly, so the new rows get their own cells and the
            // grid row stays as it is.
            for (int i = 0; i < this.mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                internalRow.Cells.Add(cell);
            }
            this.mInternal.SaveThisRow(internalRow, idxConfig);

            DataGridViewRow externalRow = new DataGridViewRow();
            for (int i = this.mInternal.GetInternalCols().Count; i < this.mInternal.GetInternalCols().Count + this.mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                externalRow.Cells.Add(cell);
            }
            this.mExternal.SaveThisRow(externalRow, idxConfig);

            // Recorded after both saves, so the stored address and enable flag come from the
            // updated internal object.
            StoreUserAddress(idxConfig);
        }

        private void StoreUserAddress(int idxConfig)
        {
            // Keys the stored address by signal kind, unit index and OU index, with port -1.
            // CreateSMMBSObject and GetAddressFromSignal query this same key when signals are
            // created again, which is how user edits survive a rebuild. The enable flag is stored
            // too, and the last argument records whether the address was set in CUSTOM mode.
            HvacCharacter hvacType = new HvacCharacter
            {
                Signal = this.mExternal.SmObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = this.mExternal.SmObjects[idxConfig].UnitID,
                OuIndex = this.mExternal.SmObjects[idxConfig].OUid,
                PortIndex = -1
            };
            AddressesStorer.AddItem(hvacType, this.mInternal.MbsObjects[idxConfig].Address.ToString(),
                this.mInternal.MbsObjects[idxConfig].IsEnabled, this.mInternal.AddressMode == MbsAddressMode.CUSTOM);
        }

        /// <summary>
        /// Deletes the signal from internal and external protocols.
        /// </summary>
        /// <param name="index">Index of the signal to delete</param>
        public override void DeleteObject(int index)
        {
            // Removes by list position from both lists, then asks each protocol to reorder its
            // ConfigIDs. Callers pass a ConfigID, which only works while ConfigID equals position.
            // When several objects go, callers start at the highest ConfigID. Each RemoveAt then
            // leaves every lower position unchanged, so the IDs still waiting in the caller's list
            // point at the right objects.
            this.mInternal.MbsObjects.RemoveAt(index);
            this.mExternal.SmObjects.RemoveAt(index);
            this.mInternal.ReorderIdxConfigs();
            this.mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Returns if the row is "delete" capable.
        /// </summary>
        /// <param name="index">Row index to check</param>
        /// <returns>True if the signal can be deleted, False if not</returns>
        public override bool IsRemovableRow(int index)
        {
            // CreateSMMBSObject is always called with isFixed true in this class, so the signals
            // it generates are the case this test guards.
            if (this.mInternal.MbsObjects[index].IsFixed)
                return false;

            return true;
        }

        /// <summary>
        /// Returns if the row is virtual or not.
        /// </summary>
        /// <param name="index">Row index to check</param>
        /// <returns>True if the signal is virtual, False if not</returns>
        public override bool IsVirtualRow(int index)
        {
            if (this.mInternal.MbsObjects[index].IsVirtual)
                return true;
            return false;
        }

        /// <summary>
        /// Returns if the row is General (broadcats) or not.
        /// </summary>
        /// <param name="index">Row index to check</param>
        /// <returns>True if the signal is general, False if not</returns>
        public override bool IsGeneralRow(int index)
        {
            if (this.mInternal.MbsObjects[index].IsGeneral)
                return true;
            return false;
        }

        /// <summary>
        /// Only the device state counts: a signal whose SM device is disabled gets the disabled
        /// fore colour even when the signal itself is enabled. Every other row is black.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            //External signals that are disabled (units) have different foreground color
            if (!this.mExternal.IsEnabledDevice(this.mExternal.SmObjects[objectIndex]))
                return JalvirixColors.FORE_CELL_DISABLED;

            return Color.Black;
        }

        /// <summary>
        /// Checkes that the project configuration is correct prior to the project configuration download
        /// </summary>
        /// <param name="firstError">Output index containing the first signal with error in the project</param>
        /// <param name="isDHCP">DHCP parameter to determine the project checking process</param>
        /// <param name="error">Output error involved with the operation</param>
        /// <param name="errorMessage">Output error involved with the operation</param>
        /// <param name="showWarning">Output variable to determine showing a warning message</param>
        /// <param name="warningMessage">Output warning message</param>
        /// <returns>True if check is correct, False otherwise</returns>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // Runs the checks in a fixed order and stops at the first failure: at least one
            // enabled internal object, MBS parameters, SM parameters, license limits and then the
            // per-signal check. Each early exit sets its own ErrorCheckProject kind. The MBS
            // parameter failure takes its text from a resource here, the SM and license checks
            // fill errorMessage themselves, and NO_SIGNALS leaves it empty.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            if (!this.mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            if (!this.mInternal.CheckMBSParams)
            {
                error = ErrorCheckProject.GENERAL;
                errorMessage = Protocols.MB.Internal.Resources.error_params;
                return false;
            }
            if (!this.mExternal.CheckSMParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            // CheckLicense fills the enabled lists again, so this step also overwrites whatever
            // PreXBLActions left in them.
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // The per-signal check answers through firstError. -1 means every checked signal
            // passed. Any other value marks the first failing signal, and the caller gets it with
            // the SIGNAL kind.
            errorMessage = CheckObjects(ref firstError);
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }
            else
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
        }

        /// <summary>
        /// Calls the CheckProjectObjects from the internal and external protocols.
        /// </summary>
        /// <param name="firstError">Output variable with the first error encountered</param>
        /// <returns>Project conguration to check ("0" if correct)</returns>
        private string CheckObjects(ref int firstError)
        {
            // Only signals that are enabled and whose SM device is enabled are checked.
            // IsEnabledObject receives the ConfigID and uses it as a position in SmObjects, so
            // this also relies on ConfigID matching position. The protocol returns "0" for
            // success, and both branches below hand back that same text.
            List<MbsObject> enabledMbsObjects = this.mInternal.MbsObjects.Where(x => x.IsEnabled == true && IsEnabledObject(x.ConfigID) == true).ToList();
            string projectToCheck = this.mInternal.CheckProjectObjects(enabledMbsObjects, ref firstError);
            if (projectToCheck != "0")
            {
                return projectToCheck;
            }
            return "0";
        }

        /// <summary>
        /// Updates the conversions indexes at protocol level.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            // Both protocols get the same filter and operation lists, so their conversion indexes
            // share one numbering.
            this.mInternal.UpdateConversionIndexes(this.mFilters, this.mOperations);
            this.mExternal.UpdateConversionIndexes(this.mFilters, this.mOperations);
        }

        /// <summary>
        /// Checks the numbers of signals enabled
        /// </summary>
        /// <param name="errorMessage">Output string with the result</param>
        /// <returns>True if number or signals lower than maximun, False if not</returns>
        public bool CheckLicense(out string errorMessage)
        {
            // Fills the enabled lists with signals that are enabled and belong to an enabled
            // device, giving each internal copy its enabled position as ExternalID. Each protocol
            // then compares its list with its own limit, internal first. The lists are cleared
            // only after both checks pass; after a failure they keep the entries just built, and
            // errorMessage holds the failing protocol's text.
            this.mInternal.EnabledMbsObjects = new List<MbsObject>();
            this.mExternal.EnabledSMObjects = new List<SMObject>();
            for (int i = 0; i < this.mInternal.MbsObjects.Count; i++)
            {
                if (this.mInternal.MbsObjects[i].IsEnabled && this.mExternal.IsEnabledDevice(this.mExternal.SmObjects[i]))
                {
                    var objCopy = new MbsObject(this.mInternal.MbsObjects[i]);
                    objCopy.ExternalID = (short)this.mInternal.EnabledMbsObjects.Count;

                    this.mInternal.EnabledMbsObjects.Add(objCopy);
                    this.mExternal.EnabledSMObjects.Add(this.mExternal.SmObjects[i]);
                }
            }
            if (!this.mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            if (!this.mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            this.mInternal.EnabledMbsObjects.Clear();
            this.mExternal.EnabledSMObjects.Clear();
            errorMessage = "";
            return true;
        }

        #endregion

        #region SIGNAL_LIST
        /// <summary>
        /// Adds particular handlers for auto enumeration over some columns.
        /// </summary>
        /// <param name="stuControl">Data grid signals control with the controls</param>
        /// <returns>Data grid signals control with the controls modified/added</returns>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // Add the particular auto behaviours here
            stuControl.cb_autoBacName.Visible = false;
            // The auto name and auto instance controls are hidden. Only register auto-enumeration
            // is connected, through AutoEnumRegister below.
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += AutoEnumRegister;

            return stuControl;
        }

        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            // The sender holds the start value and the increment, and e.Args[0] holds the selected
            // cells. If the internal protocol rejects the enumeration, nothing else happens.
            // Otherwise each selected cell's row goes into the address store, at the row's signal
            // number minus one, so the new addresses survive a rebuild in CUSTOM mode. A row with
            // several selected cells is stored once for each cell.
            AutoEnumStruct autoEnum = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectedCells = (DataGridViewSelectedCellCollection)e.Args[0];
            if (!this.mInternal.AutoEnumRegisters(autoEnum.StartIndex, autoEnum.Increment, selectedCells, 0))
            {
                return;
            }

            foreach (DataGridViewCell selectedCell in selectedCells)
            {
                int columnIndex = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;
                StoreUserAddress(columnIndex);
            }

            //If we enumerate something we notify to re-bind the main grid
            //This is because the lines that are hidden have to be visible again now
            this.UpdateNeedSave(sender, e);
        }

        #endregion

        /// <summary>
        /// When a row is moved, the signal numbers stay in place. The first cell and the cell at
        /// the internal column count, which is the first external cell, swap values between the
        /// moved row and the previous row. Example: a row numbered 5 and the previous row numbered
        /// 4 leave with 4 and 5.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            //The idx value is modified between rows to avoid changes in the frozen column
            int currentCfgId = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[this.mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = currentCfgId.ToString();
            prevRow.Cells[this.mInternal.ColumnsCount].Value = currentCfgId.ToString();
        }

        #region PROTOCOL_FORM
        /// <summary>
        /// Loads the internal protocol form and the GUI related to it.
        /// </summary>
        /// <returns>Internal form loaded</returns>
        public override Form LoadInternalForm()
        {
            // Subscribes to the form's info and address mode events. It switches off the byte
            // order, update mode and slave address options, so address mode is the only one left
            // to choose. The register base is set to BASE_0 on every load, whatever value was
            // parsed before.
            frmInternalMBS internalFormCast = (frmInternalMBS)GetInternalForm();
            internalFormCast.UpdateInfo += UpdateInfoInternal;
            internalFormCast.AddressModeChanged += this.AddressModeChanged;
            internalFormCast.SetByteOrderEnabled(false);
            internalFormCast.SetUpdateModeEnabled(false);
            internalFormCast.SetAddressModeEnabled(true, false);
            internalFormCast.SetSlaveAddressModeEnabled(false);
            this.mInternal.RegisterBase = ModbusBase.BASE_0;
            return internalFormCast;
        }

        /// <summary>
        /// Loads the external protocol form and the GUI related to it.
        /// </summary>
        /// <returns>External form loaded</returns>
        public override Form LoadExternalForm()
        {
            // Connects every unit editing event of the SM form to the handlers in the
            // SM_FORM_HANDLERS region. It turns dual setpoint on in the form and consumption off,
            // then sets the form up to be embedded as a child control that fills its host.
            frmExternalSM externalFormCast = (frmExternalSM)GetExternalForm();
            externalFormCast.ModifyUnitNoUpdate += ModifyUnitNoUpdate; //ReplaceUnit
            externalFormCast.AddRemoveUnit += AddRemoveUnit;
            externalFormCast.ModifyUnit += ModifyUnit;
            externalFormCast.InitializeUnits += InitializeUnits;
            externalFormCast.UpdateTemperatureMode += this.UpdateTemperatureMode;
            externalFormCast.UpdateEnableDualSetpoint += this.UpdateEnableDualSetpoint;
            externalFormCast.EnableDualSetpoint(true);
            externalFormCast.SetConsumptionEnabled(false);
            externalFormCast.TopLevel = false;
            externalFormCast.AutoScroll = true;
            externalFormCast.Dock = DockStyle.Fill;
            return externalFormCast;
        }

        /// <summary>
        /// Fills the GUI information about the internal configuration.
        /// </summary>
        /// <param name="_form">Form with the GUI</param>
        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalMBS internalForm = (frmInternalMBS)_form;
            this.mInternal.LoadFormOptions(internalForm);
        }

        /// <summary>
        /// Fills the GUI information about the external configuration.
        /// </summary>
        /// <param name="_form">Form with the GUI</param>
        public override void LoadExternalConfigOptions(Control _form)
        {
            // Passes the comm object from InitializeExternalComms, so the form gets null when
            // comms have not been set up yet.
            frmExternalSM externalForm = (frmExternalSM)_form;
            this.mExternal.LoadFormOptions(externalForm, this._mComm);
        }

        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            // Stores the comm object for later LoadExternalConfigOptions calls and gives the form
            // the current unit limit. UpdateProjectLicense must therefore run first for the form
            // to show the licensed count.
            frmExternalSM externalFormCast = (frmExternalSM)frmExternal;
            this._mComm = commObject;
            externalFormCast.InitializeComms(this._mComm);
            externalFormCast.InitializeLicense(this.mExternal.MaxUnits);
        }

        /// <summary>
        /// Parses the ChangeOfValue received from the MAPS.
        /// </summary>
        /// <param name="line">Line containing the value</param>
        /// <param name="id">Output signal id</param>
        /// <param name="value">Output value parsed</param>
        /// <param name="idProtocol">0 for user/config ASCII, 1 for broadcast ASCII</param>
        /// <param name="optParam">Second parameter of CoV</param>
        /// <param name="stringValue">Output signal stringValue</param>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            // Lines that start with "0" go to the internal protocol and every other line to the
            // external one. Only the internal parser can also return a string value. On any
            // exception the line is logged and both id and value are set to -1, which callers can
            // test for.
            try
            {
                // Strips one trailing line-break character per step, at most two. A line ending in
                // three breaks keeps one.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    // This second step removes one more character, so "x\r\n" becomes "x" after both
                    // steps.
                    line = line.Substring(0, line.Length - 1);
                }

                if (line.StartsWith("0"))
                {
                    this.mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
                    this.mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Creates an update message for valueline in change request with column edit functionality
        /// </summary>
        /// <param name="value">Value received</param>
        /// <param name="rowIndex">Index of row affected</param>
        /// <param name="columnIndex">Index of column affected</param>
        /// <param name="cfgId">Signal index affected</param>
        /// <param name="priority">Priority byte value to send</param>
        /// <returns>Result of the value update message</returns>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            // Column 1 selects the internal protocol. Every other column index goes to the
            // external builder. Errors are logged and give an empty line.
            string updateValueLine = "";
            try
            {
                if (columnIndex == 1)
                {
                    updateValueLine = this.mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    updateValueLine = this.mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return updateValueLine;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Creates a message request in change request for asking values to the MAPS
        /// </summary>
        /// <param name="columnIndex">Column index of the data grid view</param>
        /// <param name="objConfigID">Configurarion ID of the object that has to be asked</param>
        /// <returns>The value line request</returns>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            // Uses the same column rule as CreateUpdateValueLine: column 1 asks the internal
            // protocol and anything else asks the external one. A failure is logged and gives an
            // empty request.
            try
            {
                string valueLine;
                if (columnIndex == 1)
                {
                    valueLine = this.mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    valueLine = this.mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return valueLine;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            // Builds both requests for one signal in a fixed order, internal at index 0 and
            // external at index 1. If either builder throws, both entries come back empty, even
            // one that was already built.
            try
            {
                string[] valueLines = new string[2];
                valueLines[0] = this.mInternal.CreateInternalAskValueLine(objConfigID);
                valueLines[1] = this.mExternal.CreateExternalAskValueLine(objConfigID);
                return valueLines;
            }
            catch (Exception ex)
            {
                string[] valueLines = new string[2] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return valueLines;
            }
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return this.mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return this.mExternal.GetWriteEnabled(index);
        }

        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            // Three flags from the internal protocol report what changed, and each one raises its
            // own notification. When the address column name has to change, the names from
            // GetNameColumnByBase go out with the address column index as sender, so the grid
            // knows which column to retitle.
            bool NeedSave = false;
            bool NeedSign = false;
            bool UpdateColumnName = false;
            mInternal.UpdateInfoInternal(sender, e, ref NeedSave, ref NeedSign, ref UpdateColumnName);
            if (NeedSave == true)
            {
                this.UpdateNeedSave(sender, e);
            }

            if (NeedSign == true)
            {
                this.UpdateSignalsGridView("", e);
            }

            if (UpdateColumnName == true)
            {
                MyEventArgs eData = new MyEventArgs();
                eData.Args = this.mInternal.GetNameColumnByBase();
                this.UpdateColumnNameGridView(this.mInternal.COL_ADDRESS, eData);
            }
        }

        private void AddressModeChanged(object sender, EventArgs e)
        {
            // The sender carries the new MbsAddressMode. The mode is stored before
            // UpdateSignalsWithReadMode runs, because GetAddressFromSignal reads it while
            // recomputing addresses.
            this.mInternal.AddressMode = (MbsAddressMode)sender;
            UpdateSignalsWithReadMode();
            this.UpdateNeedSave(sender, e);
        }

        private void UpdateSignalsWithReadMode()
        {
            // Switching to FIXED throws away every stored user address and enable flag, then
            // recomputes all addresses. The store is emptied first, so no custom value can take
            // part. Switching to CUSTOM keeps the current addresses as the starting point for
            // edits. The grid is refreshed in both cases.
            switch (this.mInternal.AddressMode)
            {
                case MbsAddressMode.FIXED:
                    this.AddressesStorer = new StoredHvacAddresses();
                    ChangeObjectAddresses();
                    break;
                case MbsAddressMode.CUSTOM:
                    //When is custom we don't need to update the protocol addresses
                    break;
            }
            this.UpdateSignals(null, new EventArgs());
        }

        private void ChangeObjectAddresses()
        {
            // Recomputes each address from the paired SM object's signal kind, unit and OU, and
            // writes a copy back into the internal list. Then it tells the grid about that one
            // cell, using the ConfigID as the row index. Example: the ambient temperature of unit
            // 1 becomes (1 + 1) * 100 + 5 = 205.
            for (int i = 0; i < this.mInternal.MbsObjects.Count; i++)
            {
                MbsObject objInt = new MbsObject(this.mInternal.MbsObjects[i]);
                SMObject objSmb = new SMObject(this.mExternal.SmObjects[i]);
                objInt.Address = GetAddressFromSignal(objSmb.SignalSpecIndex, objSmb.UnitID, objSmb.OUid);
                this.mInternal.MbsObjects[i] = objInt;
                this.UpdateThisSignalGridView(new CellModificationModel()
                {
                    ColIndex = this.mInternal.COL_ADDRESS,
                    NewValue = objInt.Address.ToString(),
                    ObjIndex = -1,
                    RowIndex = objInt.ConfigID
                }, new EventArgs());
            }
        }
        #endregion   
        
        #region SM_FORM_HANDLERS

        /// <summary>
        /// Adds or removes one unit from the tmp unit list.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Unit and parameters to add or remove</param>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            // The event arguments carry the unit's position, a refresh flag and a third flag that
            // matters only when the unit did not change. The old OU index and the old enabled
            // state are read before the list entry is replaced, because UpdateOUSignals needs the
            // old OU to decide whether its block can go.
            MyEventArgs myE = (MyEventArgs)e;
            SMUnit unitToAdd = new SMUnit((SMUnit)sender);
            int unitToAddIndex = (int)(myE.Args[0]);
            bool changeIfNeeded = (bool)(myE.Args[1]);
            bool updateGrid = (bool)(myE.Args[2]);

            int oldOUIndex = this.mExternal.UnitList[unitToAddIndex].OutdoorUnit;
            int newOUIndex = unitToAdd.OutdoorUnit;
            bool iuEnabledPrevious = this.mExternal.UnitList[unitToAddIndex].Enabled;
            bool NewUnitEnabled = unitToAdd.Enabled;

            // An identical unit changes nothing. The grid and the save flag are refreshed only
            // when both flags ask for it.
            bool equals = JalvirixSM.SMUnitsEqual(unitToAdd, this.mExternal.UnitList[unitToAddIndex]); //Same unit
            if (equals == true)
            {
                if (changeIfNeeded && updateGrid)
                {
                    this.UpdateSignalsGridView("", e);
                    this.UpdateNeedSave("", e);
                }

                return;
            }
            // The entry is replaced before any signal changes, because UpdateOUSignals and
            // CreateUnitSignals read the new OU and the new enabled state from UnitList.
            this.mExternal.UnitList[unitToAddIndex] = unitToAdd;

            // Disabling removes the unit's signals first, then lets UpdateOUSignals remove the OU
            // block if no other enabled unit uses it; a disabled unit never creates a new block.
            // Enabling runs the other way round, so the OU block exists before CreateUnitSignals
            // picks its insert point. A unit that stays enabled keeps its signals here, even when
            // other fields changed.
            if (!this.mExternal.UnitList[unitToAddIndex].Enabled)//We delete the unit
            {
                DeleteUnitSignals(this.mExternal.UnitList[unitToAddIndex]);
                UpdateOUSignals(oldOUIndex, newOUIndex, unitToAddIndex);
            }
            else if (NewUnitEnabled && !iuEnabledPrevious)//We recalculate  the unit
            {
                UpdateOUSignals(oldOUIndex, newOUIndex, unitToAddIndex);
                CreateUnitSignals(this.mExternal.UnitList[unitToAddIndex]);
            }

            if (changeIfNeeded)
            {
                this.UpdateSignalsGridView("", e);
            }
            // The save flag goes up for every changed unit, even when changeIfNeeded skips the
            // grid refresh.
            this.UpdateNeedSave("", e);
        }

        /// <summary>
        /// Modifies one concrete unit from the tmp unit list.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Includes the index of the unit to change,the new unit information and parameters</param>
        private void ModifyUnit(object sender, EventArgs e)
        {
            // Replaces the stored unit and, if it is enabled, rebuilds its signals: delete, update
            // the OU blocks with the old and new OU index, then create. A disabled unit is stored
            // but returns before the grid refresh and the save flag. Because deletion comes first,
            // CalculteIdToInsert sees the list without this unit's old signals.
            MyEventArgs myE = (MyEventArgs)e;
            SMUnit unitToAdd = new SMUnit((SMUnit)sender);
            int unitToAddIndex = (int)(myE.Args[0]);
            bool changeIfNeeded = (bool)(myE.Args[1]);
            int oldOUIndex = this.mExternal.UnitList[unitToAddIndex].OutdoorUnit;
            int newOUIndex = unitToAdd.OutdoorUnit;

            if (JalvirixSM.SMUnitsEqual(unitToAdd, this.mExternal.UnitList[unitToAddIndex]) == true)
            {
                return; //It means that we wanted to edit but we did not press save
            }
            this.mExternal.UnitList[unitToAddIndex] = unitToAdd;

            if (!unitToAdd.Enabled)
            {
                return;
            }
            DeleteUnitSignals(this.mExternal.UnitList[unitToAddIndex]);
            UpdateOUSignals(oldOUIndex, newOUIndex, unitToAddIndex);
            CreateUnitSignals(this.mExternal.UnitList[unitToAddIndex]);

            if (changeIfNeeded)
            {
                this.UpdateSignalsGridView("", e);
            }
            this.UpdateNeedSave("", e);
        }

        /// <summary>
        /// Updates the type of temperature to use (ºC/ ºF).
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">New temperature mode to use</param>
        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            // The temperature mode changes signal names and value hints, so every generated signal
            // is rebuilt. Shallow copies of both lists are taken first. RestoreUserConfig later
            // copies only the enable flag back onto matching new signals, while addresses come
            // back from the address store through CreateSMMBSObject.
            this.mExternal.TemperatureMode = (SMTemperatureMode)sender;

            //Temperature can change the signals of external protocol, and therefore the internal protocol
            List<MbsObject> backUpInternal = this.mInternal.MbsObjects.ToList();
            List<SMObject> backUpExternal = this.mExternal.SmObjects.ToList();
            InitializeUnits(this.mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            RestoreUserConfig(backUpInternal, backUpExternal);

            this.UpdateNeedSave("", e);
        }

        /// <summary>
        /// Enables or disables the dual setpoint signals.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void UpdateEnableDualSetpoint(object sender, EventArgs e)
        {
            // Same rebuild as UpdateTemperatureMode. With dual setpoint on, each IU gets two more
            // signals, and GetSignalsToAdd counts them from this same flag. The flag must
            // therefore be stored before the rebuild, or counting and creation would disagree.
            this.mExternal.EnableDualSetpoint = (bool)sender;

            //The dual setpoint can change the signals of external protocol, and therefore the internal protocol
            List<MbsObject> backUpInternal = this.mInternal.MbsObjects.ToList();
            List<SMObject> backUpExternal = this.mExternal.SmObjects.ToList();
            InitializeUnits(this.mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            RestoreUserConfig(backUpInternal, backUpExternal);

            this.UpdateNeedSave("", e);
        }

        /// <summary>
        /// Initializes the units array and calculates the corresponding signals in both level protocols.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Unit list and event arguments</param>
        private void InitializeUnits(object sender, EventArgs e)
        {
            // Copies the unit list given as sender. It then deletes every unit and OU signal,
            // highest ConfigID first, so only broadcast signals are left. It recreates the OU
            // blocks, and last the signals of each enabled unit in list order.
            List<SMUnit> allUnits = (List<SMUnit>)sender;
            this.mExternal.UnitList = allUnits.ToList();

            // Selects every signal that has a unit or an OU, enabled or not; only signals with
            // both indexes -1 survive this loop.
            List<SMObject> enabledIus = this.mExternal.SmObjects.Where(x => x.UnitID != -1 || x.OUid != -1).ToList().OrderByDescending(x => x.ConfigID).ToList();
            
            for (int i = 0; i < enabledIus.Count; i++)
            {
                DeleteObject(enabledIus[i].ConfigID); //We remove from highest to lowest
            }

            // OU blocks come before unit signals because CalculteIdToInsert places a unit after
            // the highest object whose unit index is lower, and OU signals have unit index -1,
            // which is lower than any unit.
            InitializeOUSignals();

            //Units are sorted from the lowest units to the highest
            foreach(SMUnit unit in this.mExternal.UnitList)
            {
                // A disabled unit gets no signals. Its OU block exists only if another enabled
                // unit uses that OU, because InitializeOUSignals reads enabled units only.
                if (unit.Enabled)
                {
                    CreateUnitSignals(unit);
                }
            }

            this.UpdateSignalsGridView("", e);
            this.UpdateNeedSave("", e);
        }

        /// <summary>
        /// Initializes the general signals.
        /// </summary>
        private void InitializeBroadcastSignals()
        {
            // Replaces the broadcast block. Every signal with neither unit nor OU is deleted, then
            // 21 new ones are inserted at ConfigID 0, ahead of every OU and unit signal.
            DeleteBroadcastSignals();
            CreateBroadcastSignals();
            this.UpdateNeedSave("", new EventArgs());
            this.UpdateSignalsGridView("", new EventArgs());
        }

        public void CreateBroadcastSignals()
        {
            // Insert point 0 and count 21 come from the two helpers below. Both protocols get the
            // same IncrementIdxConfig call, with the position just before the insert point and the
            // number of new signals, so their ConfigIDs stay paired. The new objects take
            // ConfigIDs 0 to 20, and both lists are then re-sorted so position equals ConfigID
            // again.
            int idToInsert = CalculteIdToInsertBroadcast();
            int signalsToAdd = GetSignalsToAddBroadcast();

            this.mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            this.mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);

            CreateSignalsWithParamsBroadcast(idToInsert);

            this.mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            this.mExternal.SmObjects = this.mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private int GetSignalsToAddBroadcast()
        {
            // Must equal the number of objects CreateSignalsWithParamsBroadcast creates in each
            // protocol, and GLOBAL_SIGNALS_COUNT as well.
            return 21;
        }

        private int CalculteIdToInsertBroadcast()
        {
            // The broadcast block always starts at ConfigID 0.
            return 0;
        }

        private void DeleteBroadcastSignals()
        {
            // Broadcast signals are the ones with unit and OU index both -1. They are removed from
            // the highest ConfigID down.
            List<SMObject> enabledBroadcastSignals = this.mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid == -1).ToList().OrderByDescending(x => x.ConfigID).ToList();
            for (int i = 0; i < enabledBroadcastSignals.Count; i++)
            {
                DeleteObject(enabledBroadcastSignals[i].ConfigID); //We remove from highest to lowest
            }
        }

        /// <summary>
        /// Modifies one unit changing the PI configuration.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Includes the index of the unit to change and the new unit information</param>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            // Stores the changed unit without touching any signal or the grid; only the save flag
            // is raised.
            MyEventArgs myE = (MyEventArgs)e;
            SMUnit unitToAdd = new SMUnit((SMUnit)sender);
            int unitToAddIndex = (int)(myE.Args[0]);
            if (JalvirixSM.SMUnitsEqual(unitToAdd, this.mExternal.UnitList[unitToAddIndex]) == true)
            {
                return; //It means that we wanted to edit but we did not press save
            }
            this.mExternal.UnitList[unitToAddIndex] = unitToAdd;
            this.UpdateNeedSave("", e);
        }

        /// <summary>
        /// Deletes all the objects that corresponds to a concrete unit.
        /// </summary>
        /// <param name="unit">Unit to delete</param>
        private void DeleteUnitSignals(SMUnit unit)
        {
            // Matches on UnitID only, so the block of the unit's outdoor unit stays;
            // UpdateOUSignals decides about that block.
            List<SMObject> idxToDelete = this.mExternal.SmObjects.Where(x => x.UnitID == unit.Index).ToList().OrderByDescending(x => x.ConfigID).ToList();
            for(int i = 0; i < idxToDelete.Count; i++)
            {
                DeleteObject(idxToDelete[i].ConfigID); //We remove from highest to lowest
            }
        }

        /// <summary>
        /// Creates all the corresponding signals at both level protocols for one unit.
        /// </summary>
        /// <param name="unit">Unit and the information needed to create the signals</param>
        public void CreateUnitSignals(SMUnit unit)
        {
            // Finds the insert point after every signal with a lower unit index and counts the
            // signals this unit type needs. That count must match what CreateSignalsWithParams
            // creates, or the ConfigIDs after the insert point would overlap or leave gaps.
            // Example: an IU without dual setpoint adds 22 signals, and 24 with it.
            int idToInsert = CalculteIdToInsert(unit.Index);
            int signalsToAdd = GetSignalsToAdd(unit);

                        
            this.mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            this.mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);

            CreateSignalsWithParams(unit, idToInsert);
                        
            this.mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            this.mExternal.SmObjects = this.mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
        }
        
        /// <summary>
        /// Creates all the corresponding signals at both level protocols for one unit.
        /// </summary>
        /// <param name="unit">Unit and the information needed to create the signals</param>
        /// <param name="configID">ConfigID of the first signal to create (-1 to append at the end)</param>
        private void CreateSignalsWithParams(SMUnit unit, int configID = -1)
        {
            // Creates one unit's internal objects in a fixed order. It then walks the same
            // conditions again for the external objects, starting from the same ConfigID, so the
            // nth internal and the nth external object share a ConfigID and a signal kind. A
            // signal added to one block must also go into the other block at the same place, and
            // be counted in GetSignalsToAdd.
            int idxConfig; //Auto increment. It has to start always at 0. 0-->NX
            if (configID == -1)
                idxConfig = this.mInternal.MbsObjects.Count;
            else
                idxConfig = configID;

            //SIGNALS THAT ALL THE UNITS HAVE (IU/HE/HT/AHU/EHS/ERV/CHILLER) except ERV+
            if (unit.Type != SmUnitType.ERV)
            {
                // The arguments after the ConfigID are lenBits 16, format, bit 255, read/write,
                // isFixed, isVirtual and an optional conversion ID. Format 1 appears on
                // temperature and error code signals. Conversion 7 on setpoints names the ARITH
                // operation with ID 7 that InitializeConversions creates.
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_ONOFF, idxConfig++, 16, 0, 255, 2, true, false);

                if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                {
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_MODE_IUAHU, idxConfig++, 16, 0, 255, 2, true, false);
                }
                else if (unit.Type == SmUnitType.HE)
                {
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_MODE_HE, idxConfig++, 16, 0, 255, 2, true, false);
                }
                else if (unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.ERV_PLUS)
                {
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_MODE_EHSERVPLUS, idxConfig++, 16, 0, 255, 2, true, false);
                }
                else if (unit.Type == SmUnitType.CHILLER)
                {
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_MODE_CHL, idxConfig++, 16, 0, 255, 2, true, false);
                }
            }
            // Fan speed and vane position exist only for IU units.
            if (unit.Type == SmUnitType.IU)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_FANSPEED, idxConfig++, 16, 0, 255, 2, true, false);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_VANEPOSITION, idxConfig++, 16, 0, 255, 2, true, false);
            }
            // Setpoint and ambient temperature go to IU and AHU units, and to EHS units whose
            // TempSensor is ENABLED. The same condition appears in the external block and in
            // GetSignalsToAdd.
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU  || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED))
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_TEMPSETPOINT, idxConfig++, 16, 1, 255, 2, true, false, 7);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_AMBTEMP, idxConfig++, 16, 1, 255, 0, true, false);
            }
            if (unit.Type == SmUnitType.IU)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_DISCH_SETPOINT_COOL_IU, idxConfig++, 16, 1, 255, 2, true, false, 7);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_DISCH_SETPOINT_COOL_AHU, idxConfig++, 16, 1, 255, 2, true, false, 7);
            }
            if (unit.Type == SmUnitType.IU)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_DISCH_SETPOINT_HEAT_IU, idxConfig++, 16, 1, 255, 2, true, false, 7);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_DISCH_SETPOINT_HEAT_AHU, idxConfig++, 16, 1, 255, 2, true, false, 7);
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_DISCH_SETPOINT_CURRTEMP, idxConfig++, 16, 1, 255, 0, true, false);
            }
            // Error code, communication status, remote control disablement and unit type are
            // created for every unit type.
            CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_UNITERRORCODE, idxConfig++, 16, 1, 255, 0, true, false);
            if (unit.Type == SmUnitType.CHILLER)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_ERROR_SLAVE_CHILLER, idxConfig++, 16, 0, 255, 0, true, false);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_SLAVE_CHILLER_INERROR, idxConfig++, 16, 0, 255, 0, true, false);
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_FILTERALARM, idxConfig++, 16, 0, 255, 0, true, false);
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                // Filter reset carries conversion ID 1, which names LUT_REMAP operation 1 in
                // InitializeConversions.
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_FILTERRESET, idxConfig++, 16, 0, 255, 1, true, false, 1);
            }
            CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_COMMSTATUS, idxConfig++, 16, 0, 255, 0, true, false);
            CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_RCDISABLEMENT, idxConfig++, 16, 0, 255, 2, true, false);

            if (unit.Type == SmUnitType.IU)
            {
                // Buzzer on and buzzer off are two separate signals, with conversion IDs 0 and 1
                // naming LUT_REMAP operations 0 and 1.
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_BUZZERSOUND_ON, idxConfig++, 16, 0, 255, 1, true, false, 0);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_BUZZERSOUND_OFF, idxConfig++, 16, 0, 255, 1, true, false, 1);
            }

            CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_UNIT_TYPE, idxConfig++, 16, 0, 255, 0, true, false);

            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_HOTWATER_ONOFF, idxConfig++, 16, 0, 255, 2, true, false);
            }

            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_HOTWATER_MODE_HEHT, idxConfig++, 16, 0, 255, 2, true, false);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_HOTWATER_MODE_EHS, idxConfig++, 16, 0, 255, 2, true, false);
            }
            if (unit.Type == SmUnitType.HE)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_HOTWATER_SETPOINT_HE, idxConfig++, 16, 1, 255, 2, true, false, 7);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_HOTWATER_SETPOINT_HT, idxConfig++, 16, 1, 255, 2, true, false, 7);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_HOTWATER_SETPOINT_EHS, idxConfig++, 16, 1, 255, 2, true, false, 7);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_HOTWATER_CURRTEMP, idxConfig++, 16, 1, 255, 0, true, false);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_WATERIN_TEMP, idxConfig++, 16, 1, 255, 0, true, false);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_WATEROUT_TEMP, idxConfig++, 16, 1, 255, 0, true, false);
            }
            if (unit.Type == SmUnitType.HE)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_WATEROUT_SETPOINT_HE, idxConfig++, 16, 1, 255, 2, true, false, 7);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_WATEROUT_SETPOINT_HT, idxConfig++, 16, 1, 255, 2, true, false, 7);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_WATEROUT_SETPOINT_EHS, idxConfig++, 16, 1, 255, 2, true, false, 7);
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_WATEROUT_SETPOINT_CHILL, idxConfig++, 16, 1, 255, 2, true, false, 7);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_WATEROUT_AVERAGE_TEMP, idxConfig++, 16, 1, 255, 0, true, false);
            }

            if (unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_VENT_ONOFF, idxConfig++, 16, 0, 255, 2, true, false);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_VENT_MODE, idxConfig++, 16, 0, 255, 2, true, false);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_VENT_FANSPEED, idxConfig++, 16, 0, 255, 2, true, false);
            }

            if (unit.Type == SmUnitType.IU)
            {
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_WINDFREE, idxConfig++, 16, 0, 255, 2, true, false);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_AIR_CLEAN, idxConfig++, 16, 0, 255, 2, true, false);
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_360CST_AIR_FLOW_DIRECTION, idxConfig++, 16, 0, 255, 2, true, false);
                // The two dual setpoint signals follow the project-wide EnableDualSetpoint flag as
                // it is when they are created, which is why UpdateEnableDualSetpoint rebuilds
                // every unit.
                if (this.mExternal.EnableDualSetpoint)
                {
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_DUALSETPOINT_HEAT_TEMP, idxConfig++, 16, 1, 255, 2, true, false, 7);
                    CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_DUALSETPOINT_COOL_TEMP, idxConfig++, 16, 1, 255, 2, true, false, 7);
                }
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_QUIET, idxConfig++, 16, 0, 255, 2, true, false);
                // The last call of the internal block uses idxConfig without incrementing, because
                // the next block restarts the counter anyway.
                CreateSMMBSObject(unit.Index, -1, SIG_MBS_SM_DISCH_TEMP_ONOFF, idxConfig, 16, 0, 255, 2, true, false);
            }

            // The counter is reset so the external objects reuse the ConfigIDs just given to the
            // internal ones. With configID -1 the start is the external list's count, which equals
            // the internal start only when both lists had the same length before this call.
            if (configID == -1)
                idxConfig = this.mExternal.SmObjects.Count;
            else
                idxConfig = configID;

            if (unit.Type != SmUnitType.ERV)
            {
                // idxConfig appears twice. C# evaluates arguments left to right, so the first and
                // second parameters both get the current value, and only then does the counter
                // move on. This keeps the external ConfigIDs in step with the internal objects
                // above.
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 0, SIG_MBS_SM_ONOFF, -1, -1, false);
                if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                {
                    this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 1, SIG_MBS_SM_MODE_IUAHU, -1, -1, false);
                }
                else if (unit.Type == SmUnitType.HE)
                {
                    this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 1, SIG_MBS_SM_MODE_HE, -1, -1, false);
                }
                else if (unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.ERV_PLUS)
                {
                    this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 1, SIG_MBS_SM_MODE_EHSERVPLUS, -1, -1, false);
                }
                else if (unit.Type == SmUnitType.CHILLER)
                {
                    this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 1, SIG_MBS_SM_MODE_CHL, -1, -1, false);
                }
            }
            if (unit.Type == SmUnitType.IU)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 3, SIG_MBS_SM_FANSPEED, -1, -1, false);
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 4, SIG_MBS_SM_VANEPOSITION, -1, -1, false);
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU  || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED))
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 2, SIG_MBS_SM_TEMPSETPOINT, -1, 7, true);
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 5, SIG_MBS_SM_AMBTEMP, -1, 7, true);
            }
            if (unit.Type == SmUnitType.IU)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 6, SIG_MBS_SM_DISCH_SETPOINT_COOL_IU, -1, 7, true);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 6, SIG_MBS_SM_DISCH_SETPOINT_COOL_AHU, -1, 7, true);
            }
            if (unit.Type == SmUnitType.IU)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 7, SIG_MBS_SM_DISCH_SETPOINT_HEAT_IU, -1, 7, true);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 7, SIG_MBS_SM_DISCH_SETPOINT_HEAT_AHU, -1, 7, true);
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 8, SIG_MBS_SM_DISCH_SETPOINT_CURRTEMP, -1, 7, true);
            }
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 9, SIG_MBS_SM_UNITERRORCODE, -1, -1, false);
            if (unit.Type == SmUnitType.CHILLER)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 10, SIG_MBS_SM_ERROR_SLAVE_CHILLER, -1, -1, false);
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 11, SIG_MBS_SM_SLAVE_CHILLER_INERROR, -1, -1, false);
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 12, SIG_MBS_SM_FILTERALARM, -1, -1, false);
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, false, 13, SIG_MBS_SM_FILTERRESET, -1, 1, true);
            }
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 14, SIG_MBS_SM_COMMSTATUS, -1, -1, false);
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 15, SIG_MBS_SM_RCDISABLEMENT, -1, -1, false);
            if (unit.Type == SmUnitType.IU)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, false, 16, SIG_MBS_SM_BUZZERSOUND_ON, -1, -1, false);
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, false, 16, SIG_MBS_SM_BUZZERSOUND_OFF, -1, -1, false);
            }
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 17, SIG_MBS_SM_UNIT_TYPE, -1, -1, false);

            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 18, SIG_MBS_SM_HOTWATER_ONOFF, -1, -1, false);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 19, SIG_MBS_SM_HOTWATER_MODE_HEHT, -1, -1, false);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 19, SIG_MBS_SM_HOTWATER_MODE_EHS, -1, -1, false);
            }
            if (unit.Type == SmUnitType.HE)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 20, SIG_MBS_SM_HOTWATER_SETPOINT_HE, -1, 7, true);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 20, SIG_MBS_SM_HOTWATER_SETPOINT_HT, -1, 7, true);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 20, SIG_MBS_SM_HOTWATER_SETPOINT_EHS, -1, 7, true);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 21, SIG_MBS_SM_HOTWATER_CURRTEMP, -1, 7, true);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 22, SIG_MBS_SM_WATERIN_TEMP, -1, 7, true);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 23, SIG_MBS_SM_WATEROUT_TEMP, -1, 7, true);
            }
            if (unit.Type == SmUnitType.HE)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 24, SIG_MBS_SM_WATEROUT_SETPOINT_HE, -1, 7, true);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 24, SIG_MBS_SM_WATEROUT_SETPOINT_HT, -1, 7, true);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 24, SIG_MBS_SM_WATEROUT_SETPOINT_EHS, -1, 7, true);
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 24, SIG_MBS_SM_WATEROUT_SETPOINT_CHILL, -1, 7, true);
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 25, SIG_MBS_SM_WATEROUT_AVERAGE_TEMP, -1, 7, true);
            }
            if (unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 26, SIG_MBS_SM_VENT_ONOFF, -1, -1, false);
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 27, SIG_MBS_SM_VENT_MODE, -1, -1, false);
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 28, SIG_MBS_SM_VENT_FANSPEED, -1, -1, false);
            }

            if (unit.Type == SmUnitType.IU)
            {
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 33, SIG_MBS_SM_WINDFREE, -1, -1, false);
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 32, SIG_MBS_SM_AIR_CLEAN, -1, -1, false);
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 34, SIG_MBS_SM_360CST_AIR_FLOW_DIRECTION, -1, -1, false);
                if (this.mExternal.EnableDualSetpoint)
                {
                    this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 36, SIG_MBS_SM_DUALSETPOINT_HEAT_TEMP, -1, 7, true);
                    this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 37, SIG_MBS_SM_DUALSETPOINT_COOL_TEMP, -1, 7, true);
                }
                this.mExternal.CreateSMObject(idxConfig, idxConfig++, unit.Index, false, true, true, 38, SIG_MBS_SM_QUIET, -1, -1, false);
                // Last IU signal; as in the internal block, the counter is not advanced.
                this.mExternal.CreateSMObject(idxConfig, idxConfig, unit.Index, false, true, true, 39, SIG_MBS_SM_DISCH_TEMP_ONOFF, -1, -1, false);
            }
        }

        private void CreateSignalsWithParamsBroadcast(int position)
        {
            // Creates the 21 broadcast signals: twenty virtual command signals and a closing OU
            // addressing error signal without conversion. The conversion IDs 0 to 6 on the
            // commands name the LUT_REMAP operations of InitializeConversions, so the heat mode
            // command uses operation 1 and the cool mode command operation 4. The setpoint uses
            // the ARITH operation 7. Each signal's MBS address equals its kind.
            int idxConfig; //Auto increment. It has to start always at 0. 0-->NX
            if (position == -1)
                idxConfig = this.mInternal.MbsObjects.Count;
            else
                idxConfig = position;

            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_ON, idxConfig++, 16, 0, 255, 2, true, true, 1); //Broadcast -> On
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_OFF, idxConfig++, 16, 0, 255, 2, true, true, 0);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_MODE_AUTO, idxConfig++, 16, 0, 255, 2, true, true, 0);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_MODE_HEAT, idxConfig++, 16, 0, 255, 2, true, true, 1);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_MODE_DRY, idxConfig++, 16, 0, 255, 2, true, true, 2);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_MODE_FAN, idxConfig++, 16, 0, 255, 2, true, true, 3);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_MODE_COOL, idxConfig++, 16, 0, 255, 2, true, true, 4);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_MODE_COOLSTG, idxConfig++, 16, 0, 255, 2, true, true, 5);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_MODE_HEATSTG, idxConfig++, 16, 0, 255, 2, true, true, 6);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_FAN_AUTO, idxConfig++, 16, 0, 255, 2, true, true, 0);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_FAN_LOW, idxConfig++, 16, 0, 255, 2, true, true, 1);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_FAN_MID, idxConfig++, 16, 0, 255, 2, true, true, 2);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_FAN_HIGH, idxConfig++, 16, 0, 255, 2, true, true, 3);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_VANES_ON, idxConfig++, 16, 0, 255, 2, true, true, 1);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_VANES_OFF, idxConfig++, 16, 0, 255, 2, true, true, 0);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_SETPOINT, idxConfig++, 16, 0, 255, 2, true, true, 7);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_VENT_ON, idxConfig++, 16, 0, 255, 2, true, true, 1);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_VENT_OFF, idxConfig++, 16, 0, 255, 2, true, true, 0);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_HOTWATER_ON, idxConfig++, 16, 0, 255, 2, true, true, 1);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_HOTWATER_OFF, idxConfig++, 16, 0, 255, 2, true, true, 0);
            CreateSMMBSObject(-1, -1, SIG_MBS_SM_GLOBAL_OU_ADDR_ERR, idxConfig, 16, 0, 255, 0, true, true); //Broadcast->ERRORS START FROM HERE

            // The counter is reset for the external block. CreateBroadcastSignals passes 0, so
            // both blocks start at ConfigID 0.
            if (position == -1)
                idxConfig = this.mInternal.MbsObjects.Count;
            else
                idxConfig = position;
            // External broadcast objects carry unit -1 and pass true as the fourth argument, which
            // unit signals pass as false. All commands of one kind share the same numeric
            // argument, so the seven mode commands all pass 2.
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 1, SIG_MBS_SM_GLOBAL_ON, -1, -1, false);
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 1, SIG_MBS_SM_GLOBAL_OFF, -1, -1, false);

            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 2, SIG_MBS_SM_GLOBAL_MODE_AUTO, -1, -1, false);
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 2, SIG_MBS_SM_GLOBAL_MODE_HEAT, -1, -1, false);
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 2, SIG_MBS_SM_GLOBAL_MODE_DRY, -1, -1, false);
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 2, SIG_MBS_SM_GLOBAL_MODE_FAN, -1, -1, false);
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 2, SIG_MBS_SM_GLOBAL_MODE_COOL, -1, -1, false);
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 2, SIG_MBS_SM_GLOBAL_MODE_COOLSTG, -1, -1, false);
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 2, SIG_MBS_SM_GLOBAL_MODE_HEATSTG, -1, -1, false);

            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 3, SIG_MBS_SM_GLOBAL_FAN_AUTO, -1, -1, false);
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 3, SIG_MBS_SM_GLOBAL_FAN_LOW, -1, -1, false);
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 3, SIG_MBS_SM_GLOBAL_FAN_MID, -1, -1, false);
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 3, SIG_MBS_SM_GLOBAL_FAN_HIGH, -1, -1, false);

            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 4, SIG_MBS_SM_GLOBAL_VANES_ON, -1, -1, false);
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 4, SIG_MBS_SM_GLOBAL_VANES_OFF, -1, -1, false);

            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 5, SIG_MBS_SM_GLOBAL_SETPOINT, -1, -1, false);

            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 6, SIG_MBS_SM_GLOBAL_VENT_ON, -1, -1, false);
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 6, SIG_MBS_SM_GLOBAL_VENT_OFF, -1, -1, false);

            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 7, SIG_MBS_SM_GLOBAL_HOTWATER_ON, -1, -1, false);
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, false, 7, SIG_MBS_SM_GLOBAL_HOTWATER_OFF, -1, -1, false);

            this.mExternal.CreateSMObject(idxConfig, idxConfig, -1, true, true, true, 0, SIG_MBS_SM_GLOBAL_OU_ADDR_ERR, -1, -1, false);
        }

        /// <summary>
        /// Creates one internal (MBS) object at project level.
        /// </summary>
        /// <param name="unitIdx">Unit index if the signal is from an IU</param>
        /// <param name="OUIndex">OU index if the signal is from an OU</param>
        /// <param name="idxSignal">Index of the external (SM) signal</param>
        /// <param name="idxConfigOffset">ConfigID to create the object</param>
        /// <param name="lenBits">Length of the signal</param>
        /// <param name="format">Data type of the signal</param>
        /// <param name="bit">Bit value of the signal</param>
        /// <param name="readWrite">Read or write type of the signal</param>
        /// <param name="isFixed">Indicates if the user shall have permission to address the signal himself</param>
        /// <param name="isVirtual">Indicates if the signal is virtual</param>
        /// <param name="conversionID">Index of the conversion configured for the signal</param>
        /// <param name="conversionInverted">Indicates if the conversion is inverted</param>
        private void CreateSMMBSObject(int unitIdx, int OUIndex, int idxSignal, int idxConfigOffset, int lenBits, int format, int bit, int readWrite, bool isFixed, bool isVirtual, int conversionID = -1, bool conversionInverted = false)
        {
            // The enable state comes from the address store, keyed by signal kind, unit and OU, so
            // a signal rebuilt after a mode change gets the state last stored for it. The store
            // decides what an unknown key returns.
            bool activeSignal = this.AddressesStorer.GetActiveFromUnit(true, idxSignal, unitIdx, OUIndex, -1);

            // Both ConfigID parameters get the same value. The description is the signal name
            // followed by its allowed values in brackets, for example "Temperature Setpoint
            // (x10ºC) (Cool:18..30 ºC; Heat:16..30 ºC)" for a Celsius setpoint. No call in this
            // class sets conversionInverted, so it keeps its default.
            this.mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset, GetSignalName(unitIdx, OUIndex, idxSignal, mExternal.TemperatureMode) + " (" + GetAllowedValues(unitIdx, OUIndex, idxSignal, mExternal.TemperatureMode) + ")", activeSignal, lenBits, format, GetAddressFromSignal(idxSignal, unitIdx, OUIndex), bit, readWrite, isFixed, isVirtual, false, conversionID, conversionInverted);
        }

        /// <summary>
        /// Calculates the address value of a signal, given the type of signal, the unit number and the OU number.
        /// </summary>
        /// <param name="signalIndex">Signal type to calculate the addres</param>
        /// <param name="unitIdx">IU number</param>
        /// <param name="ouIndex">OU number</param>
        /// <returns>Address calculated</returns>
        private int GetAddressFromSignal(int signalIndex, int unitIdx, int ouIndex)
        {
            // A stored address wins only in CUSTOM mode, and only if the store has an entry for
            // this signal kind, unit and OU; otherwise the formula below applies. In FIXED mode
            // the store is ignored even when it holds entries.
            if (this.mInternal.AddressMode == MbsAddressMode.CUSTOM
                && this.AddressesStorer.Contains(signalIndex, unitIdx, ouIndex, -1, true))
            {
                return Convert.ToInt32(this.AddressesStorer.GetAddress(signalIndex, unitIdx, ouIndex, -1, true));
            }

            int address;
            if (unitIdx != -1)
            {
                // Each unit owns a block of 100 addresses starting at (unit index + 1) * 100, and
                // the offset depends on the kind, not on its key value. Examples: unit 0 on/off is
                // 100, unit 2 temperature setpoint is 304, and unit 4 quiet is 543. The four mode
                // kinds share offset 1, and a unit gets at most one of them. Kinds not listed keep
                // the block start.
                address = (unitIdx + 1) * 100;
                switch (signalIndex)
                {
                    case SIG_MBS_SM_ONOFF:
                        address = address + 0;
                        break;
                    case SIG_MBS_SM_MODE_IUAHU:
                    case SIG_MBS_SM_MODE_HE:
                    case SIG_MBS_SM_MODE_EHSERVPLUS:
                    case SIG_MBS_SM_MODE_CHL:
                        address++;
                        break;
                    case SIG_MBS_SM_FANSPEED:
                        address = address + 2;
                        break;
                    case SIG_MBS_SM_VANEPOSITION:
                        address = address + 3;
                        break;
                    case SIG_MBS_SM_TEMPSETPOINT:
                        address = address + 4;
                        break;
                    case SIG_MBS_SM_AMBTEMP:
                        address = address + 5;
                        break;
                    case SIG_MBS_SM_DISCH_SETPOINT_COOL_IU:
                        address = address + 6;
                        break;
                    case SIG_MBS_SM_DISCH_SETPOINT_COOL_AHU:
                        address = address + 7;
                        break;
                    case SIG_MBS_SM_DISCH_SETPOINT_HEAT_IU:
                        address = address + 8;
                        break;
                    case SIG_MBS_SM_DISCH_SETPOINT_HEAT_AHU:
                        address = address + 9;
                        break;
                    case SIG_MBS_SM_DISCH_SETPOINT_CURRTEMP:
                        address = address + 10;
                        break;
                    case SIG_MBS_SM_UNITERRORCODE:
                        address = address + 11;
                        break;
                    case SIG_MBS_SM_ERROR_SLAVE_CHILLER:
                        address = address + 12;
                        break;
                    case SIG_MBS_SM_SLAVE_CHILLER_INERROR:
                        address = address + 13;
                        break;
                    case SIG_MBS_SM_FILTERALARM:
                        address = address + 14;
                        break;
                    case SIG_MBS_SM_FILTERRESET:
                        address = address + 15;
                        break;
                    case SIG_MBS_SM_COMMSTATUS:
                        address = address + 16;
                        break;
                    case SIG_MBS_SM_RCDISABLEMENT:
                        address = address + 17;
                        break;
                    case SIG_MBS_SM_BUZZERSOUND_ON:
                        address = address + 18;
                        break;
                    case SIG_MBS_SM_BUZZERSOUND_OFF:
                        address = address + 19;
                        break;
                    case SIG_MBS_SM_UNIT_TYPE:
                        address = address + 20;
                        break;
                    case SIG_MBS_SM_HOTWATER_ONOFF:
                        address = address + 21;
                        break;
                    case SIG_MBS_SM_HOTWATER_MODE_HEHT:
                        address = address + 22;
                        break;
                    case SIG_MBS_SM_HOTWATER_MODE_EHS:
                        address = address + 23;
                        break;
                    case SIG_MBS_SM_HOTWATER_SETPOINT_HE:
                        address = address + 24;
                        break;
                    case SIG_MBS_SM_HOTWATER_SETPOINT_HT:
                        address = address + 25;
                        break;
                    case SIG_MBS_SM_HOTWATER_SETPOINT_EHS:
                        address = address + 26;
                        break;
                    case SIG_MBS_SM_HOTWATER_CURRTEMP:
                        address = address + 27;
                        break;
                    case SIG_MBS_SM_WATERIN_TEMP:
                        address = address + 28;
                        break;
                    case SIG_MBS_SM_WATEROUT_TEMP:
                        address = address + 29;
                        break;
                    case SIG_MBS_SM_WATEROUT_SETPOINT_HE:
                        address = address + 30;
                        break;
                    case SIG_MBS_SM_WATEROUT_SETPOINT_HT:
                        address = address + 31;
                        break;
                    case SIG_MBS_SM_WATEROUT_SETPOINT_EHS:
                        address = address + 32;
                        break;
                    case SIG_MBS_SM_WATEROUT_SETPOINT_CHILL:
                        address = address + 33;
                        break;
                    case SIG_MBS_SM_WATEROUT_AVERAGE_TEMP:
                        address = address + 34;
                        break;
                    case SIG_MBS_SM_VENT_ONOFF:
                        address = address + 35;
                        break;
                    case SIG_MBS_SM_VENT_MODE:
                        address = address + 36;
                        break;
                    case SIG_MBS_SM_VENT_FANSPEED:
                        address = address + 37;
                        break;
                    case SIG_MBS_SM_WINDFREE:
                        address = address + 38;
                        break;
                    case SIG_MBS_SM_AIR_CLEAN:
                        address = address + 39;
                        break;
                    case SIG_MBS_SM_360CST_AIR_FLOW_DIRECTION:
                        address = address + 40;
                        break;
                    case SIG_MBS_SM_QUIET:
                        address = address + 43;
                        break;
                    case SIG_MBS_SM_DUALSETPOINT_HEAT_TEMP:
                        address = address + 41;
                        break;
                    case SIG_MBS_SM_DUALSETPOINT_COOL_TEMP:
                        address = address + 42;
                        break;
                    case SIG_MBS_SM_DISCH_TEMP_ONOFF:
                        address = address + 44;
                        break;
                }
            }
            else if(ouIndex!=-1)
            {
                // Outdoor units have no block: communication error sits at the OU index itself and
                // master mode 50 above it, so OU 3 uses 3 and 53.
                address = ouIndex;
                switch (signalIndex)
                {
                    case SIG_MBS_SM_OU_COMMERR:
                        address = address + 0;
                        break;
                    case SIG_MBS_SM_OU_MASTER_MODE:
                        address = address + 50;
                        break;
                }
            }
            else
            {
                // A broadcast signal uses its kind as its address; SIG_MBS_SM_GLOBAL_SETPOINT, for
                // example, gives 35.
                address = signalIndex;
            }
            return address;
        }

        /// <summary>
        /// Calculates the number of signals to add depending on the unit type.
        /// </summary>
        /// <param name="unit">IU to check</param>
        /// <returns>Number of signals to add on the unit</returns>
        private int GetSignalsToAdd(SMUnit unit)
        {
            // Matches the creation conditions of CreateSignalsWithParams one for one. Traced
            // totals: IU 22 (24 with dual setpoint), AHU 12, HE 13, HT 12, EHS 13 (15 with
            // TempSensor ENABLED), CHILLER 10, ERV 9, ERV_PLUS 11. Any change to the creation
            // rules must also be made here.
            int count = 0;
            //SIGNALS THAT ALL THE UNITS HAVE (IU/HE/HT/AHU/EHS/ERV/CHILLER)
            if(unit.Type != SmUnitType.ERV) //ERV Doesn't have OnOff
                count++;

            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
            {
                count++;
            }
            else if (unit.Type == SmUnitType.HE)
            {
                count++;
            }
            else if (unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.ERV_PLUS)
            {
                count++;
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                count++;
            }
            if (unit.Type == SmUnitType.IU)
            {
                count++;
                count++;
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU  || (unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED))
            {
                count++;
                count++;
            }
            if (unit.Type == SmUnitType.IU)
            {
                count++;
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                count++;
            }
            if (unit.Type == SmUnitType.IU)
            {
                count++;
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                count++;
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
            {
                count++;
            }
            count++;
            if (unit.Type == SmUnitType.CHILLER)
            {
                count++;
                count++;
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                count++;
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                count++;
            }
            count++;
            count++;
            if (unit.Type == SmUnitType.IU)
            {
                count++;
                count++;
            }
            count++;
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                count++;
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                count++;
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                count++;
            }
            if (unit.Type == SmUnitType.HE)
            {
                count++;
            }
            else if (unit.Type == SmUnitType.HT)
            {
                count++;
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                count++;
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                count++;
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                count++;
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                count++;
            }
            if (unit.Type == SmUnitType.HE)
            {
                count++;
            }
            else if (unit.Type == SmUnitType.HT)
            {
                count++;
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                count++;
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                count++;
                count++;
            }
            if (unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                count++;
                count++;
                count++;
            }
            if (unit.Type == SmUnitType.IU)
            {
                count++;
                count++;
                count++;
                if (this.mExternal.EnableDualSetpoint)
                {
                    count++;
                    count++;
                }
                count++;
                count++;
            }

            return count;
        }

        /// <summary>
        /// Calculates the configuration ID where the signals of a unit have to be inserted.
        /// </summary>
        /// <param name="selectedUnit">Index of the unit</param>
        /// <returns>ConfigID to insert the signals</returns>
        private int CalculteIdToInsert(int selectedUnit)
        {
            // Finds every object whose UnitID is below the given unit. Broadcast and OU signals
            // always qualify, since their UnitID is -1. The unit is inserted right after the
            // highest ConfigID among them. Example: with broadcast at 0 to 20 and one OU block at
            // 21 and 22, unit 0 goes to 23. If unit 0 is an IU, unit 1 then goes to 45. Only an
            // empty match gives 0.
            List<SMObject> enabledIus = this.mExternal.SmObjects.Where(x => x.UnitID < selectedUnit).ToList();
            if (enabledIus.Count == 0)
                return 0;
            else
            {
                SMObject max = new SMObject(enabledIus.OrderByDescending(x => x.ConfigID).First());

                return (max.ConfigID) + 1;
            }
        }

        /// <summary>
        /// Updates the Outdoor units signals.
        /// </summary>
        /// <param name="oldOUIndex">Previous index of the Outdoor</param>
        /// <param name="newOUIndex">New index of the outdoor</param>
        /// <param name="currentUnit">Current unit</param>
        private void UpdateOUSignals(int oldOUIndex, int newOUIndex, int currentUnit)
        {
            // Looks at the other enabled units to decide whether the old OU block can go and
            // whether a new one is needed. The current unit is skipped by comparing unit.Index
            // with the list position passed as currentUnit. Example: units 0 and 1 on OU 0, and
            // unit 1 moves to OU 2. Unit 0 still uses OU 0, so nothing is deleted, and nobody else
            // uses OU 2, so its block is created.
            bool creteNewOu = true;
            bool deleteOldOu = true;
            // A disabled unit never creates an OU block, but it can still remove its old one. If a
            // unit keeps its OU and is its only user, that block is deleted and created again.
            if (this.mExternal.UnitList[currentUnit].Enabled == false)
            {
                creteNewOu = false;
            }

            foreach (SMUnit unit in this.mExternal.UnitList)
            {
                if (unit.Index != currentUnit && unit.Enabled == true)
                {
                    if (unit.OutdoorUnit == oldOUIndex)
                    {
                        deleteOldOu = false;
                    }
                    if (unit.OutdoorUnit == newOUIndex)
                    {
                        creteNewOu = false;
                    }
                }
            }
            
            if (deleteOldOu) //We clear old OU
            {
                // OU signals are those with unit -1 and this OU index. They are removed from the
                // highest ConfigID down.
                List<SMObject> idxOUToDelete = this.mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid == oldOUIndex).OrderByDescending(x => x.ConfigID).ToList();
                for (int i = 0; i < idxOUToDelete.Count; i++)
                {
                    DeleteObject(idxOUToDelete[i].ConfigID);
                }
            }

            if (creteNewOu)
            {
                // The insert point is found from outdoor units with a lower index than newOUIndex.
                // With none, the signals go right after the broadcast block, at ConfigID 21.
                List<SMObject> idxUU = this.mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid != -1 && x.OUid < newOUIndex).ToList();
                if (idxUU.Count > 0)
                {
                    // Placing the block after the highest lower-numbered OU keeps the OU blocks in
                    // ascending order. Example: a new OU 2 block between existing OU 0 and OU 5
                    // blocks goes right after OU 0's last signal.
                    SMObject max = new SMObject(idxUU.OrderByDescending(x => x.ConfigID).First());

                    CreateOUSignals(newOUIndex, max.ConfigID + 1);
                }
                else
                {
                    CreateOUSignals(newOUIndex, GLOBAL_SIGNALS_COUNT);
                }
            }
        }

        /// <summary>
        /// Creates all the corresponding signals at both level protocols for one outdoor unit.
        /// </summary>
        /// <param name="ouIndex">Index of the outdoor unit</param>
        /// <param name="configIDOffset">ConfigID to insert the signals</param>
        public void CreateOUSignals(int ouIndex, int configIDOffset)
        {
            // Each OU has exactly two signals, communication error and master mode, so the count
            // is fixed at 2 and must match CreateThisOUSignals. The same make-room, create and
            // re-sort sequence as CreateUnitSignals keeps the ConfigIDs paired and equal to
            // position.
            int signalsToAdd = 2;

            this.mInternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
            this.mExternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);

            CreateThisOUSignals(ouIndex, configIDOffset);

            this.mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            this.mExternal.SmObjects = this.mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Initializes all the signals for OU from 1 to N (in Outdoor units list order)
        /// </summary>
        private void InitializeOUSignals()
        {
            // Each outdoor unit used by an enabled unit is created once. When no lower outdoor
            // unit exists yet, the signals are inserted right after the broadcast block.
            List<int> ouIndexes = this.mExternal.UnitList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();
            // OUs are handled in the order of their first enabled unit, not sorted, yet each block
            // lands after lower OUs only. Example: units on OU 2 and then OU 0. OU 2 goes to 21.
            // OU 0 then also goes to 21, since there is no lower OU, which pushes OU 2 to 23 and
            // 24 and still gives ascending order.
            for (int i = 0; i < ouIndexes.Count; i++)
            {
                List<SMObject> idxUU = this.mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid != -1 && x.OUid < ouIndexes[i]).ToList();
                if (idxUU.Count > 0)
                {
                    SMObject max = new SMObject(idxUU.OrderByDescending(x => x.ConfigID).First());

                    CreateOUSignals(ouIndexes[i], max.ConfigID + 1);
                }
                else
                {
                    CreateOUSignals(ouIndexes[i], GLOBAL_SIGNALS_COUNT);
                }
            }
        }

        /// <summary>
        /// Creates the OU signals
        /// </summary>
        /// <param name="ouIndex">Index of the outdoor unit</param>
        /// <param name="configID">ConfigID to create the signal</param>
        private void CreateThisOUSignals(int ouIndex, int configID = -1)
        {
            int idxConfig; //Auto increment. It has to start always at 0. 0-->NX
            if (configID == -1)
                idxConfig = this.mInternal.MbsObjects.Count;
            else
                idxConfig = configID;

            // Both OU signals are created as virtual with unit -1. The external block restarts
            // from the same ConfigID, so each pair lines up. Example: OU 3 at ConfigID 21 gives
            // the names "O03_Communication Error OU" and "OU_03_IU Master of mode", at addresses 3
            // and 53.
            CreateSMMBSObject(-1, ouIndex, SIG_MBS_SM_OU_COMMERR, idxConfig++, 16, 0, 255, 0, true, true);
            CreateSMMBSObject(-1, ouIndex, SIG_MBS_SM_OU_MASTER_MODE, idxConfig, 16, 0, 255, 0, true, true);

            if (configID == -1)
                idxConfig = this.mExternal.SmObjects.Count;
            else
                idxConfig = configID;
            this.mExternal.CreateSMObject(idxConfig, idxConfig++, -1, true, true, true, 0, SIG_MBS_SM_OU_COMMERR, ouIndex, -1, false);
            this.mExternal.CreateSMObject(idxConfig, idxConfig, -1, true, true, true, 1, SIG_MBS_SM_OU_MASTER_MODE, ouIndex, -1, false);
        }
        #endregion
        #region VISIBLE_COLUMNS

        /// <summary>
        /// Collects the list of visible columns in the GridView.
        /// </summary>
        /// <returns>List of the names of the visible columns</returns>
        public override List<int> GetListVisibleCols()
        {
            // External positions are shifted by the internal column count, which is the layout
            // PopulateSignalsGridView builds.
            List<int> columns = new List<int>();

            //Internal
            int internalPos = 0;
            this.mInternal.GetVisibleColumns(columns, internalPos);

            //External
            int externalPos = internalPos + this.mInternal.ColumnsCount;
            this.mExternal.GetVisibleColumns(columns, externalPos);

            return columns;
        }

        /// <summary>
        /// Returns the specific column headers of this protocol (like conversions)
        /// </summary>
        /// <returns>List of specific column headers</returns>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            // Adds the conversion headers only when ConversionsEnabled is true, matching the extra
            // cells PopulateExtraParameters adds to each row under the same test.
            List<DataGridViewColumn> returningColumns = new List<DataGridViewColumn>();

            if (this.ConversionsEnabled())
            {
                returningColumns.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return returningColumns;
        }

        /// <summary>
        /// Overwrrite for the specific column checkings for multiselect
        /// </summary>
        /// <param name="columnIndex">The column index of the gridview cell</param>
        /// <returns>True if multiselect editing allowed, False otherwise</returns>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            // Internal columns ask the internal protocol, and columns inside the external block
            // ask the external one with the grid column index as it is. Columns past both blocks
            // allow multi-edit.
            bool returningFlag = true;
            if (columnIndex < this.mInternal.ColumnsCount)
            {
                returningFlag = this.mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < this.mInternal.ColumnsCount + this.mExternal.ColumnsCount)
            {
                returningFlag = this.mExternal.CheckColumnMultiselect(columnIndex);
            }

            return returningFlag;
        }
        #endregion
        #region SIGNAL_LIST_CHECK
        /// <summary>
        /// Indicates if one object is enabled or not.
        /// </summary>
        /// <param name="objectId">Object number to check</param>
        /// <returns></returns>
        public override bool IsEnabledObject(int objectId)
        {
            // objectId is used directly as a position in SmObjects, so callers pass a position or
            // a ConfigID equal to it. The result depends only on whether the signal's SM device is
            // enabled, not on the signal's own enable flag.
            if (this.mExternal.IsEnabledDevice(this.mExternal.SmObjects[objectId]))
                return true;
            return false;
        }

        /// <summary>
        /// Checks the data inserted by user.
        /// </summary>
        /// <param name="firstRowIndex">First index of the row selected</param>
        /// <param name="rowIndex">Row index to check</param>
        /// <param name="columnIndex">Column index of the value</param>
        /// <param name="value">The new value</param>
        /// <returns>True if correct, False otherwise</returns>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Only the internal protocol check decides the result; external columns are never
            // rejected here.
            if (!this.mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }

            return true;
        }
        #endregion
        #region OTHERS

        /// <summary>
        /// Override of the base behaviour
        /// </summary>
        /// <returns></returns>
        public override bool IsFixedRows()
        {
            return true;
        }

        public override bool ImportAvailable()
        {
            return false;
        }

        public override bool ConversionsEnabled()
        {
            // With false here, the grid shows no conversion columns: PopulateSignalsGridView skips
            // PopulateExtraParameters and GetSpecificColumnHeaders adds no headers.
            return false;
        }

        /// <summary>
        /// Overwrite for the particular case of this syncer
        /// </summary>
        /// <returns></returns>
        public override InternalProtocol GetInternalProtocol()
        {
            return this.mInternal;
        }
        #endregion

        /// <summary>
        /// Checks if one device is backwards compatible with the software version.
        /// </summary>
        /// <param name="connectedDevice">Device to check.</param>
        /// <returns>True if is compatible, false otherwise.</returns>
        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                //NEW PROTOCOL IS ONLY AVAILABLE STARTING FROM THE 1.0.6.0 APP FIRMWARE VERSION

                Version appversion = new Version(connectedDevice.AppVersion);

                if (appversion < new Version("1.0.6.0"))
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message, 0);
                return true;
            }
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            // The external tooltip comes from JalvirixSM, keyed by the SM signal index. The
            // internal tooltip below uses this class's own table, keyed by SignalSpecIndex. Both
            // read the paired SM object at objIndex.
            SMObject objCopy = new SMObject(this.mExternal.SmObjects[objIndex]);
            return JalvirixSM.GetSignalAllowedValues(objCopy.SignalIndex, objCopy.OUid, objCopy.UnitID, this.mExternal.TemperatureMode);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            SMObject objCopy = new SMObject(this.mExternal.SmObjects[objIndex]);
            return GetAllowedValues(objCopy.UnitID, objCopy.OUid, objCopy.SignalSpecIndex, this.mExternal.TemperatureMode);
        }

        private string GetAllowedValues(int iuIndex, int ouIndex, int signalSpecIndex, SMTemperatureMode tempMode)
        {
            // Branches on unit and OU index first, so keys that share a number still resolve
            // correctly. Key 16 gives the OU addressing text when both indexes are -1, and the
            // slave chiller error range for a unit. Temperature entries depend on the mode. A mode
            // other than CELSIUS or FAHRENHEIT, like any unknown key, ends in the empty string.
            if(iuIndex == -1 && ouIndex == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_SM_GLOBAL_ON: 
                        return "1-Set the units On";
                    case SIG_MBS_SM_GLOBAL_OFF: 
                        return "1-Set the units Off";
                    case SIG_MBS_SM_GLOBAL_MODE_AUTO: 
                        return "1-Set Auto Mode";
                    case SIG_MBS_SM_GLOBAL_MODE_HEAT: 
                        return "1-Set Heat Mode";
                    case SIG_MBS_SM_GLOBAL_MODE_DRY: 
                        return "1-Set Dry Mode";
                    case SIG_MBS_SM_GLOBAL_MODE_FAN: 
                        return "1-Set Fan Mode";
                    case SIG_MBS_SM_GLOBAL_MODE_COOL: 
                        return "1-Set Cool Mode";
                    case SIG_MBS_SM_GLOBAL_MODE_COOLSTG: 
                        return "1-Set Cool Storage Mode";
                    case SIG_MBS_SM_GLOBAL_MODE_HEATSTG: 
                        return "1-Set Heat Storage Mode";
                    case SIG_MBS_SM_GLOBAL_FAN_AUTO: 
                        return "1-Set Fan Speed Auto";
                    case SIG_MBS_SM_GLOBAL_FAN_LOW: 
                        return "1-Set Fan Speed Low";
                    case SIG_MBS_SM_GLOBAL_FAN_MID: 
                        return "1-Set Fan Speed Mid ";
                    case SIG_MBS_SM_GLOBAL_FAN_HIGH: 
                        return "1-Set Fan Speed High";
                    case SIG_MBS_SM_GLOBAL_VANES_ON: 
                        return "1-Set Swing On ";
                    case SIG_MBS_SM_GLOBAL_VANES_OFF: 
                        return "1-Set Swing Off";
                    case SIG_MBS_SM_GLOBAL_SETPOINT: 
                        switch(tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "Cool:18..30 ºC; Heat:16..30 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "Cool:64,4..86 ºF; Heat:60,8..86 ºF";
                        }
                        break;
                    case SIG_MBS_SM_GLOBAL_VENT_ON: 
                        return "1-Set Vent. On";
                    case SIG_MBS_SM_GLOBAL_VENT_OFF: 
                        return "1-Set Vent. Off";
                    case SIG_MBS_SM_GLOBAL_HOTWATER_ON: 
                        return "1-Set Hot Water On";
                    case SIG_MBS_SM_GLOBAL_HOTWATER_OFF: 
                        return "1-Set Hot Water Off";
                    case SIG_MBS_SM_GLOBAL_OU_ADDR_ERR: 
                        return "0-OU Addressing OK; 1-Manual Addr in OU required";
                }
            }
            else
            {
                // OU branch: only the two OU kinds have text, and key 0 here means communication
                // error, not unit on/off.
                if(ouIndex!=-1)
                {
                    switch (signalSpecIndex)
                    {
                        case SIG_MBS_SM_OU_COMMERR: 
                            return "0-No error,1-Error";
                        case SIG_MBS_SM_OU_MASTER_MODE: 
                            return "IU:XX";
                    }
                }
                else
                {
                    switch (signalSpecIndex)
                    {
                        case SIG_MBS_SM_ONOFF: 
                            return "On/Off: 0-Off, 1-On";
                        case SIG_MBS_SM_MODE_IUAHU: 
                            return "0-Auto, 1-Heat, 2-Dry, 3-Fan, 4-Cool";
                        case SIG_MBS_SM_MODE_HE: 
                            return "1-Heat, 4-Cool";
                        case SIG_MBS_SM_MODE_EHSERVPLUS: 
                            return "0-Auto, 1-Heat, 4-Cool";
                        case SIG_MBS_SM_MODE_CHL: 
                            return "1-Heat, 4-Cool, 5-Cool Storage, 6-Hot Water";
                        case SIG_MBS_SM_WINDFREE:
                            return "0-Disable, 1-Enable";
                        case SIG_MBS_SM_AIR_CLEAN:
                            return "0-Disable, 1-Enable";
                        case SIG_MBS_SM_FANSPEED: 
                            return "0-Auto, 1-Low, 2-Mid 3-High";
                        case SIG_MBS_SM_VANEPOSITION: 
                            return "0-Swing Off, 1-Swing On ";
                        case SIG_MBS_SM_360CST_AIR_FLOW_DIRECTION:
                            return "0-Spot, 1-Mid, 2-Wide, 3-Swing";
                        case SIG_MBS_SM_TEMPSETPOINT: 
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "Cool:18..30 ºC; Heat:16..30 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "Cool:64,4..86 ºF; Heat:60,8..86 ºF";
                            }
                            break;
                        case SIG_MBS_SM_AMBTEMP: 
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "-41..100 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "-41,8..212 ºF";
                            }
                            break;
                        case SIG_MBS_SM_DISCH_SETPOINT_COOL_IU: 
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "8..18 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "46,4..64,4 ºF";
                            }
                            break;
                        case SIG_MBS_SM_DISCH_SETPOINT_COOL_AHU: 
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "8..25 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "46,4..77 ºF";
                            }
                            break;
                        case SIG_MBS_SM_DISCH_SETPOINT_HEAT_IU: 
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "30..43 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "86..109,4 ºF";
                            }
                            break;
                        case SIG_MBS_SM_DISCH_SETPOINT_HEAT_AHU: 
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "18..43 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "64,4..109,4 ºF";
                            }
                            break;
                        case SIG_MBS_SM_DISCH_SETPOINT_CURRTEMP: 
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "ºF";
                            }
                            break;
                        case SIG_MBS_SM_UNITERRORCODE: 
                            return "0-No Error, X-Error (100..999)";
                        case SIG_MBS_SM_ERROR_SLAVE_CHILLER: 
                            return "0-No error, X-Error (100 to 999)";
                        case SIG_MBS_SM_SLAVE_CHILLER_INERROR: 
                            return "b0: 1-Error in Unit 0, ... b7: 1-Error in Unit 7; b8: 1-Error in Unit 8, ... b15: 1-Error in Unit 15";
                        case SIG_MBS_SM_FILTERALARM: 
                            return "0-Normal, 1-Alarm";
                        case SIG_MBS_SM_FILTERRESET: 
                            return "0-No reset, 1-Reset";
                        case SIG_MBS_SM_COMMSTATUS: 
                            return "b0-Exist, b1-Ready, b2-Data updated, b3-Type OK";
                        case SIG_MBS_SM_RCDISABLEMENT: 
                            return "0-No disabled, 1-Disabled";
                        case SIG_MBS_SM_BUZZERSOUND_ON: 
                            return "1-Set buzzer sound On";
                        case SIG_MBS_SM_BUZZERSOUND_OFF: 
                            return "1-Set buzzer sound Off";
                        case SIG_MBS_SM_UNIT_TYPE: 
                            return "0-Not Defined, 1-IU, 2-HE, 3-HT, 4-AHU, 5-ERV, 6-ERV+, 7-EHS, 8-MASTER CHILLER";
                        case SIG_MBS_SM_HOTWATER_ONOFF: 
                            return "0-Off, 1-On";
                        case SIG_MBS_SM_HOTWATER_MODE_HEHT: 
                            return "0-Eco; 1-Standby; 2-Power";
                        case SIG_MBS_SM_HOTWATER_MODE_EHS: 
                            return "0-Eco; 1-Standby; 2-Power; 3-Force";
                        case SIG_MBS_SM_HOTWATER_SETPOINT_HE: 
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "30..75 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "86..167 ºF";
                            }
                            break;
                        case SIG_MBS_SM_HOTWATER_SETPOINT_HT: 
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "35..75 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "35..167 ºF";
                            }
                            break;
                        case SIG_MBS_SM_HOTWATER_SETPOINT_EHS: 
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "30..70 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "86..158 ºF";
                            }
                            break;
                        case SIG_MBS_SM_HOTWATER_CURRTEMP:
                        case SIG_MBS_SM_WATERIN_TEMP:
                        case SIG_MBS_SM_WATEROUT_TEMP:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "ºF";
                            }
                            break;
                        case SIG_MBS_SM_WATEROUT_SETPOINT_HE: 
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "Cool (5..25 ºC) Heat(15..50 ºC)";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "Cool (41..77 ºF) Heat(59..122 ºF)";
                            }
                            break;
                        case SIG_MBS_SM_WATEROUT_SETPOINT_HT: 
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "25..80 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "77..176 ºF";
                            }
                            break;
                        case SIG_MBS_SM_WATEROUT_SETPOINT_EHS:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "Cool(5..25 ºC) Heat(15..55 ºC) ";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "Cool(41..77 ºF) Heat(59..131 ºF) ";
                            }
                            break;
                        case SIG_MBS_SM_WATEROUT_SETPOINT_CHILL:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "CHILLER-Cool/Cool Storage (-10..25 ºC) CHILLER-Heat/Hot Water (25..55 ºC)";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "CHILLER-Cool/Cool Storage (14..77 ºF) CHILLER-Heat/Hot Water (77..131 ºF)";
                            }
                            break;
                        case SIG_MBS_SM_WATEROUT_AVERAGE_TEMP:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "ºF";
                            }
                            break;
                        case SIG_MBS_SM_VENT_ONOFF:
                            return "0-Off, 1-On";
                        case SIG_MBS_SM_VENT_MODE:
                            return "0-Bypass, 1-HeatEx, 2-Sleep, 3-Auto";
                        case SIG_MBS_SM_VENT_FANSPEED:
                            return "0-Low, 1-High, 2-Turbo";
                        case SIG_MBS_SM_DUALSETPOINT_HEAT_TEMP:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "16..30 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "60,8..86 ºF";
                            }
                            break;
                        case SIG_MBS_SM_DUALSETPOINT_COOL_TEMP:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "18..30 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "64,4..86 ºF";
                            }
                            break;
                        case SIG_MBS_SM_QUIET:
                            return "0-Off, 1-On";
                        case SIG_MBS_SM_DISCH_TEMP_ONOFF:
                            return "0-Off, 1-On";
                    }
                }
            }
            return "";
        }

        private string GetSignalName(int iuIndex, int ouIndex, int signalSpecIndex, SMTemperatureMode tempMode)
        {
            // The letter fills the (x10º) suffix of temperature names: C, unless the mode is
            // FAHRENHEIT. Like GetAllowedValues, it sorts keys by unit and OU first and gives an
            // empty string for unknown keys. OU names pad the index to two digits, so OU 7 gives
            // "O07_Communication Error OU".
            string myletternomenclature = "C";
            if (tempMode == SMTemperatureMode.FAHRENHEIT)
                myletternomenclature = "F";

            if (iuIndex == -1 && ouIndex == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_SM_GLOBAL_ON:
                        return "On (all the units)";
                    case SIG_MBS_SM_GLOBAL_OFF:
                        return "Off (all the units)";
                    case SIG_MBS_SM_GLOBAL_MODE_AUTO:
                        return "Operation Mode Auto (all the units)";
                    case SIG_MBS_SM_GLOBAL_MODE_HEAT:
                        return "Operation Mode Heat (all the units)";
                    case SIG_MBS_SM_GLOBAL_MODE_DRY:
                        return "Operation Mode Dry (all the units)";
                    case SIG_MBS_SM_GLOBAL_MODE_FAN:
                        return "Operation Mode Fan (all the units)";
                    case SIG_MBS_SM_GLOBAL_MODE_COOL:
                        return "Operation Mode Cool (all the units)";
                    case SIG_MBS_SM_GLOBAL_MODE_COOLSTG:
                        return "Operation Mode Cool Storage (all the units)";
                    case SIG_MBS_SM_GLOBAL_MODE_HEATSTG:
                        return "Operation Mode Heat Storage (all the units)";
                    case SIG_MBS_SM_GLOBAL_FAN_AUTO:
                        return "Fan Speed Auto (all the units)";
                    case SIG_MBS_SM_GLOBAL_FAN_LOW:
                        return "Fan Speed Low (all the units)";
                    case SIG_MBS_SM_GLOBAL_FAN_MID:
                        return "Fan Speed Mid (all the units)";
                    case SIG_MBS_SM_GLOBAL_FAN_HIGH:
                        return "Fan Speed High (all the units)";
                    case SIG_MBS_SM_GLOBAL_VANES_ON:
                        return "Vane Position Swing On (all the units)";
                    case SIG_MBS_SM_GLOBAL_VANES_OFF:
                        return "Vane Position Swing Off (all the units)";
                    case SIG_MBS_SM_GLOBAL_SETPOINT:
                        return string.Format("Temperature Setpoint (all the units) (x10º{0})", myletternomenclature);
                    case SIG_MBS_SM_GLOBAL_VENT_ON:
                        return "Vent. On (all the units)";
                    case SIG_MBS_SM_GLOBAL_VENT_OFF:
                        return "Vent. Off (all the units)";
                    case SIG_MBS_SM_GLOBAL_HOTWATER_ON:
                        return "Hot Water On (all the units)";
                    case SIG_MBS_SM_GLOBAL_HOTWATER_OFF:
                        return "Hot Water Off (all the units)";
                    case SIG_MBS_SM_GLOBAL_OU_ADDR_ERR:
                        return "OU Addressing Error";
                }
            }
            else
            {
                if (ouIndex != -1)
                {
                    switch (signalSpecIndex)
                    {
                        case SIG_MBS_SM_OU_COMMERR:
                            return "O" + ouIndex.ToString("00") + "_Communication Error OU";
                        case SIG_MBS_SM_OU_MASTER_MODE:
                            return "OU_"+ ouIndex.ToString("00") + "_IU Master of mode";
                    }
                }
                else
                {
                    //Configuration Signals (IUs)
                    switch (signalSpecIndex)
                    {
                        case SIG_MBS_SM_ONOFF:
                            return "On/Off";
                        case SIG_MBS_SM_MODE_IUAHU:
                            return "Operation Mode IU/AHU ";
                        case SIG_MBS_SM_MODE_HE:
                            return "Operation Mode HE";
                        case SIG_MBS_SM_MODE_EHSERVPLUS:
                            return "Operation Mode EHS/ERV+";
                        case SIG_MBS_SM_MODE_CHL:
                            return "Operation Mode CHILLER";
                        case SIG_MBS_SM_WINDFREE:
                            return "WindFree";
                        case SIG_MBS_SM_AIR_CLEAN:
                            return "Air Clean";
                        case SIG_MBS_SM_FANSPEED:
                            return "Fan Speed";
                        case SIG_MBS_SM_VANEPOSITION:
                            return "Vane position swing";
                        case SIG_MBS_SM_360CST_AIR_FLOW_DIRECTION:
                            return "360 CST Air Flow Direction";
                        case SIG_MBS_SM_TEMPSETPOINT:
                            return string.Format("Temperature Setpoint (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_AMBTEMP:
                            return string.Format("Ambient Temperature (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_DISCH_SETPOINT_COOL_IU:
                            return string.Format("Discharge Setpoint Temp. Cool IU (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_DISCH_SETPOINT_COOL_AHU:
                            return string.Format("Discharge Setpoint Temp.. Cool AHU (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_DISCH_SETPOINT_HEAT_IU:
                            return string.Format("Discharge Setpoint Temp. Heat IU (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_DISCH_SETPOINT_HEAT_AHU:
                            return string.Format("Discharge Setpoint Temp. Heat AHU (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_DISCH_SETPOINT_CURRTEMP:
                            return string.Format("Discharge Current Temp. (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_UNITERRORCODE:
                            return "Unit Error code";
                        case SIG_MBS_SM_ERROR_SLAVE_CHILLER:
                            return "Error of Slave Chiller Unit";
                        case SIG_MBS_SM_SLAVE_CHILLER_INERROR:
                            return "Slave Chiller Unit in Error";
                        case SIG_MBS_SM_FILTERALARM:
                            return "Filter Alarm";
                        case SIG_MBS_SM_FILTERRESET:
                            return "Filter Alarm Reset";
                        case SIG_MBS_SM_COMMSTATUS:
                            return "Communication Status";
                        case SIG_MBS_SM_RCDISABLEMENT:
                            return "Remote control disablement";
                        case SIG_MBS_SM_BUZZERSOUND_ON:
                            return "Buzzer Sound On";
                        case SIG_MBS_SM_BUZZERSOUND_OFF:
                            return "Buzzer Sound Off";
                        case SIG_MBS_SM_UNIT_TYPE:
                            return "Unit type";
                        case SIG_MBS_SM_HOTWATER_ONOFF: 
                            return "Hot Water On/Off";
                        case SIG_MBS_SM_HOTWATER_MODE_HEHT: 
                            return "Hot Water Mode HE/HT";
                        case SIG_MBS_SM_HOTWATER_MODE_EHS: 
                            return "Hot Water Mode EHS";
                        case SIG_MBS_SM_HOTWATER_SETPOINT_HE: 
                            return string.Format("Hot Water Setpoint Temp. HE (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_HOTWATER_SETPOINT_HT: 
                            return string.Format("Hot Water Setpoint Temp. HT (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_HOTWATER_SETPOINT_EHS: 
                            return string.Format("Hot Water Setpoint Temp. EHS (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_HOTWATER_CURRTEMP: 
                            return string.Format("Hot Water Current Temp. (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_WATERIN_TEMP: 
                            return string.Format("Water In Temp (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_WATEROUT_TEMP: 
                            return string.Format("Water Out Temp (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_WATEROUT_SETPOINT_HE: 
                            return string.Format("Water Out Setpoint Temp. HE (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_WATEROUT_SETPOINT_HT: 
                            return string.Format("Water Out Setpoint Temp. HT (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_WATEROUT_SETPOINT_EHS: 
                            return string.Format("Water Out Setpoint Temp. EHS (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_WATEROUT_SETPOINT_CHILL: 
                            return string.Format("Water Out Setpoint Temp. CHILLER (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_WATEROUT_AVERAGE_TEMP: 
                            return string.Format("Water Out Average Temp. (x10º{0})", myletternomenclature);
                        case SIG_MBS_SM_VENT_ONOFF:
                            return "Vent. On/Off";
                        case SIG_MBS_SM_VENT_MODE:
                            return "Vent. Operating Mode";
                        case SIG_MBS_SM_VENT_FANSPEED:
                            return "Vent. Fan Speed";
                        case SIG_MBS_SM_DUALSETPOINT_HEAT_TEMP:
                            return "Dualsetpoint Heat temperature";
                        case SIG_MBS_SM_DUALSETPOINT_COOL_TEMP:
                            return "Dualsetpoint Cool temperature";
                        case SIG_MBS_SM_QUIET:
                            return "Quiet";
                        case SIG_MBS_SM_DISCH_TEMP_ONOFF:
                            return "Discharge temperature control On/Off";
                    }
                }
            }
            return "";
        }

        #region CPT
        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
                return true;
            return false;
        }

        public override void RecreateSignals(Version projVersion)
        {
            // Resets the conversion tables, then rebuilds every unit, OU and broadcast signal
            // under the current rules, carrying each signal's enable flag over through
            // RestoreUserConfig. The conversion IDs passed during creation name entries of the
            // table rebuilt here.
            InitializeConversions();
            List<MbsObject> backUpInternal = this.mInternal.MbsObjects.ToList();
            List<SMObject> backUpExternal = this.mExternal.SmObjects.ToList();
            InitializeUnits(this.mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            RestoreUserConfig(backUpInternal, backUpExternal);
        }

        private void RestoreUserConfig(List<MbsObject> _userMBSObjects, List<SMObject> _userSMObjects)
        {
            // Matches each old signal to a new one by unit, OU, signal kind and SM signal index,
            // and copies only IsEnabled onto a copy of the new internal object. Both backup lists
            // are read with one index, so they must have equal length and paired positions. Old
            // signals without a match, such as dual setpoint signals after the option is switched
            // off, are dropped. New signals without a match keep their state from creation.
            for (int i = 0; i < _userMBSObjects.Count; i++)
            {
                int newId = this.mExternal.SmObjects.FindIndex(x =>
                    x.UnitID == _userSMObjects[i].UnitID &&
                    x.OUid == _userSMObjects[i].OUid &&
                    x.SignalSpecIndex == _userSMObjects[i].SignalSpecIndex &&
                    x.SignalIndex == _userSMObjects[i].SignalIndex);
                if (newId != -1)
                {
                    // newId is a position found in SmObjects and is used for MbsObjects too, which
                    // relies on the position pairing.
                    MbsObject objMbs = new MbsObject(this.mInternal.MbsObjects[newId]);
                    objMbs.IsEnabled = _userMBSObjects[i].IsEnabled;
                    this.mInternal.MbsObjects[newId] = objMbs;
                }
            }
        }

        public void InitializeConversions()
        {
            // Rebuilds the shared operation and remapping lists from nothing, so every earlier
            // entry is removed. Operations 0 to 6 are LUT_REMAP and operation 7 is the only ARITH
            // entry. These IDs are the conversion IDs that callers of CreateSMMBSObject pass in
            // this class.
            this.mOperations.Clear();
            this.mFilters.Clear();

            this.mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 0, 0, 0)); //Translation to 0 OK 
            this.mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 0, 0, 0)); //Translation to 1 OK 
            this.mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 0, 0, 0)); //Translation to 2 OK 
            this.mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 3, 0, 0, 0)); //Translation to 3 OK 
            this.mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 4, 0, 0, 0)); //Translation to 4 OK
            this.mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 5, 0, 0, 0)); //Translation to 5 OK
            this.mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 6, 0, 0, 0)); //Translation to 6 OK             
            this.mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.ARITH, -1, 1, 0, 0)); //Translation --, / 10 - Temperature Setpoint 

            this.mRemappings.Clear();
            // Seven remappings with IDs 0 to 6, the same IDs as the LUT_REMAP operations above;
            // their second arrays hold 0 to 6, each matching its ID.
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(0, 1, 0, 0, new float[] { 1 }, new float[] { 0 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(1, 1, 0, 0, new float[] { 1 }, new float[] { 1 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(2, 1, 0, 0, new float[] { 1 }, new float[] { 2 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(3, 1, 0, 0, new float[] { 1 }, new float[] { 3 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(4, 1, 0, 0, new float[] { 1 }, new float[] { 4 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(5, 1, 0, 0, new float[] { 1 }, new float[] { 5 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(6, 1, 0, 0, new float[] { 1 }, new float[] { 6 }));
        }
        #endregion

        #region Import

        /// <summary>
        /// Indicates if the int row should be drawn with a different border.
        /// </summary>
        /// <param name="objIndex">Index to check.</param>
        /// <param name="lastIndex">Last index selected in the import.</param>
        /// <returns>True if different border should be drawn, False otherwise.</returns>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // A border is drawn where the unit or OU changes between objIndex and lastIndex.
                // objIndex equal to the list count gives no border. Any other position out of
                // range throws, is logged and also gives false.
                if (objIndex == this.mExternal.SmObjects.Count)
                    return false;
                else if (this.mExternal.SmObjects[objIndex].UnitID != this.mExternal.SmObjects[lastIndex].UnitID ||
                    this.mExternal.SmObjects[objIndex].OUid != this.mExternal.SmObjects[lastIndex].OUid)
                    return true;
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        #endregion
        #region CHECK_METHODS

        /// <summary>
        /// Checks the data inserted by user in the internal container grid.
        /// </summary>
        /// <param name="tempDataRow">Row with the value inserted</param>
        /// <param name="indexChanged">Index of the value inserted by user</param>
        /// <param name="isCorrect">Output param if the check was correct</param>
        /// <returns>Row checked and adapted to MBS protocol restrictions</returns>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return this.mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Checks the data inserted by user in the external container grid.
        /// </summary>
        /// <param name="tempDataRow">Row with the value inserted</param>
        /// <param name="indexChanged">Index of the value inserted by user</param>
        /// <param name="isCorrect">Output param if the check was correct</param>
        /// <returns>Row checked and adapted to SM protocol restrictions</returns>
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return this.mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Shows an error if the inserted value is not valid. It is only used for column edit
        /// </summary>
        /// <param name="colIndex">The column index within the grid view of the cell</param>
        /// <param name="rowIndex">The row index within the grid view of the cell</param>
        /// <param name="formattedValue">The value inserted by the user</param>
        /// <returns></returns>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            // For external columns the protocol receives an index relative to its own block, so
            // grid column internal count + 2 arrives as 2. Columns past both blocks are accepted.
            errorMessage = "";
            RowValidation validationParams;
            if (colIndex < this.mInternal.ColumnsCount)
            {
                return this.mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out validationParams);
            }
            else if (colIndex < this.mInternal.ColumnsCount + this.mExternal.ColumnsCount)
            {
                return this.mExternal.CheckAllowedValue(colIndex - this.mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out validationParams);
            }
            return true;
        }
        #endregion        
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // With HideDisabledRows on, a row is visible only when both the signal and its SM
            // device are enabled. objCfgId indexes both lists, so it must be a list position.
            if (this.HideDisabledRows)
                row.Visible = (this.mExternal.IsEnabledDevice(this.mExternal.SmObjects[objCfgId])&&this.mInternal.MbsObjects[objCfgId].IsEnabled);
            else
                row.Visible = true;
        }

        /// <summary>
        /// Indicates which columns (internal protocol) should be hidden
        /// </summary>
        /// <returns></returns>
        public override int[] GetInternalIdxToHide()
        {
            return new int[] { 8 };
        }

        /// <summary>
        /// Overriden for new HW
        /// </summary>
        public override bool HasGatewayImage
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Overriden for new HW
        /// </summary>
        public override bool HasModelSelector
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Overriden for new HW
        /// </summary>
        public override bool HasGatewayInformation
        {
            get
            {
                return true;
            }
        }

        public override bool HasSupportedLicenses
        {
            get
            {
                return true;
            }
        }

        public override bool HasSupportedOrderCodes
        {
            get
            {
                return true;
            }
        }
        public override string GetImagePath
        {
            get
            {
                return null;
            }           
        }

        /// <summary>
        /// Overriden for new HW
        /// </summary>
        public override string[] GetInformationGateway
        {
            get
            {
                return new string[] { "*Some extra features are only available for S700 products" };
            }
        }

        /// <summary>
        /// Overriden for new HW
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate=false)
        {
            // The dual template flag has no effect. Licenses come from the external protocol for
            // the KTS platform.
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }

        public override string[] GetOrderCodes(bool isDualTemplate=false)
        {
            return new[] { "INMBSSAMxxxOvoo" };
        }
    }
}
