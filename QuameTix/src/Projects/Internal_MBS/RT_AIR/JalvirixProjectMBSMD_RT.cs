/*
 * Configures a gateway project that ties an internal InternalMbs layer to an external ExternalMD
 * layer. Each grid row is one MbsObject in mInternal.MbsObjects paired, by the same list index and
 * ConfigID, with one MdObject in mExternal.MdObjects. Form events from both layers (unit added,
 * removed or changed, line rebuilt, temperature mode, consumption settings, slave count) delete
 * and recreate the matching pairs through CreateGlobalSignals and CreateUnitSignals, after which
 * RestoreUserConfig copies back each surviving signal's enabled flag. Before export, PreXBLActions
 * builds the enabled lists, sorts them and rewrites ExternalIDs, and only then can the
 * Create…XBLNode methods serialize them. License handling sets how many units and objects the
 * external layer accepts, and grid callbacks route each column range to the layer that owns it.
 */
namespace QuameTix.Projects.Internal_MBS.RT_AIR
{
    using QuameTix.Common;
    using QuameTix.Common_classes.Models.Consumption;
    using QuameTix.Enums;
    using QuameTix.JalvirixUtils;
    using QuameTix.Properties;
    using QuameTix.Protocols.BI;
    using QuameTix.Protocols.MB.Internal;
    using QuameTix.Protocols.MB.External;

    using QuameTix.Protocols;
    using QuameTix.Protocols.MB;
    using QuameTix.Protocols.MD;
    using QuameTix.Protocols.MD.Models;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using TextButton;

    /// <summary>
    /// Every method that adds, removes or sorts objects touches both layer lists in the same way,
    /// because grid row i, mInternal.MbsObjects[i] and mExternal.MdObjects[i] must describe the
    /// same signal and DeleteObject uses ConfigID as a list position.
    /// </summary>
    public class JalvirixProjectMBSMD_RT : IntesisProject
    {
        #region Attributes
        # region S_Constants
        /// <summary>
        /// Spec indexes of the 18 global command objects, which are created with line and unit
        /// index -1. GetAddressFromSignal returns each of these values unchanged as the object's
        /// address, so ALL_ON sits at address 0 and REMOTE_CONTROL_LOCK_OFF at address 17.
        /// </summary>
        private const int SIG_MBS_MD_ALL_ON = 0;
        private const int SIG_MBS_MD_ALL_OFF = 1;
        private const int SIG_MBS_MD_ALL_OP_MODE_AUTO = 2;
        private const int SIG_MBS_MD_ALL_OP_MODE_HEAT = 3;
        private const int SIG_MBS_MD_ALL_OP_MODE_DRY = 4;
        private const int SIG_MBS_MD_ALL_OP_MODE_FAN = 5;
        private const int SIG_MBS_MD_ALL_OP_MODE_COOL = 6;
        private const int SIG_MBS_MD_ALL_FANSPEED_AUTO = 7;
        private const int SIG_MBS_MD_ALL_FANSPEED_LOW = 8;
        private const int SIG_MBS_MD_ALL_FANSPEED_MID = 9;
        private const int SIG_MBS_MD_ALL_FANSPEED_HIGH = 10;
        private const int SIG_MBS_MD_ALL_SWING_ON = 11;
        private const int SIG_MBS_MD_ALL_SWING_OFF = 12;
        private const int SIG_MBS_MD_ALL_TEMP_SETPOINT = 13;
        private const int SIG_MBS_MD_ALL_OP_MODE_FORCE_ON = 14;
        private const int SIG_MBS_MD_ALL_OP_MODE_FORCE_OFF = 15;
        private const int SIG_MBS_MD_ALL_REMOTE_CONTROL_LOCK_ON = 16;
        private const int SIG_MBS_MD_ALL_REMOTE_CONTROL_LOCK_OFF = 17;

        //Signals indexes
        private const int SIG_MBS_MD_IU_ON_OFF = 0;
        /// <summary>
        /// Per-unit spec indexes, starting with ON_OFF at 0 just above. Within a unit they also act
        /// as address offsets: GetAddressFromSignal adds them, plus an extra shift for the 32-bit
        /// consumption entries, to the unit's base address or returns them alone when the unit has
        /// its own slave.
        /// </summary>
        private const int SIG_MBS_MD_IU_OP_MODE = 1;
        private const int SIG_MBS_MD_IU_TEMP_SETPOINT = 2;
        private const int SIG_MBS_MD_IU_FANSPEED = 3;
        private const int SIG_MBS_MD_IU_VANE_POS_SWING = 4;
        private const int SIG_MBS_MD_IU_ROOM_TEMP = 5;
        private const int SIG_MBS_MD_IU_ERROR_CODE = 6;
        private const int SIG_MBS_MD_IU_COMM_ERROR = 7;
        private const int SIG_MBS_MD_IU_REMOTE_CTRL_LOCK = 8;
        private const int SIG_MBS_MD_IU_FORCE_OP_MODE = 9;
        /// <summary>
        /// Consumption spec indexes come in two groups: PERCEATT signal mode creates 10 to 12, the
        /// other mode creates 13 to 18. CreateIndoorSignalsWithParams never creates both groups for
        /// the same unit.
        /// </summary>
        private const int SIG_MBS_MD_IU_CONS_YESTERDAY = 10;
        private const int SIG_MBS_MD_IU_CONS_TODAY = 11;
        private const int SIG_MBS_MD_IU_CONS_TOTAL = 12;
        private const int SIG_MBS_MD_IU_CONS_YESTERDAY_HEAT = 13;
        private const int SIG_MBS_MD_IU_CONS_TODAY_HEAT = 14;
        private const int SIG_MBS_MD_IU_CONS_TOTAL_HEAT = 15;
        private const int SIG_MBS_MD_IU_CONS_YESTERDAY_COOL = 16;
        private const int SIG_MBS_MD_IU_CONS_TODAY_COOL = 17;
        private const int SIG_MBS_MD_IU_CONS_TOTAL_COOL = 18;
        # endregion

        /// <summary>
        /// Created anew by PreXBLActions when consumption is enabled with binary-input meters, and
        /// read by CreateExtraXBLNode and CreateConversionsTable. It is not set by the constructor,
        /// so it has no value before the first PreXBLActions.
        /// </summary>
        private ExternalBinaryInputs mExtraBI;
        /// <summary>
        /// Created anew by PreXBLActions when consumption is enabled with MODBUSMASTER meters. It
        /// is filled later in the same call by InitializeExtraMBMStructure and serialized by
        /// CreateExtraXBLNode.
        /// </summary>
        private ExternalMbm mExtraMBM;
        /// <summary>
        /// Stored by InitializeExternalComms and later handed to the external layer by
        /// LoadExternalConfigOptions, so comms must be initialized before those options are loaded.
        /// </summary>
        private SelroTor.V6CommObject _mComm;
        /// <summary>
        /// Fixed in the constructor from the external protocol and never changed afterwards.
        /// _isCarrier switches the slugs, wiring diagram name, license limits, order codes and
        /// model selector that this project reports.
        /// </summary>
        private bool _isBosch;
        private bool _isCarrier;
        /// <summary>
        /// Kept by LoadInternalForm. It stays null until then, which is why every gateways-table
        /// refresh in this class checks it first.
        /// </summary>
        private Protocols.MB.Internal.frmInternalMBS internalForm;

        /// <summary>
        /// The two layers whose object lists stay index-aligned. mInternal also owns the slave list
        /// (MbSlavesArray), and mExternal owns the lines, units, temperature mode and consumption
        /// settings that drive signal creation.
        /// </summary>
        public InternalMbs mInternal { get; set; }
        public ExternalMD mExternal { get; set; }
        #endregion

        #region Events
        /// <summary>
        /// update internals event
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler UpdateColumnNameGridView;
        public override event EventHandler StopUpdateSignalsGridView;
        #endregion

        /// <summary>
        /// Application id reported for this project type.
        /// </summary>
        public override AppId ApplicationID => AppId.MD_AC_MBS;

        /// <summary>
        /// initializeForm is passed to the base class and both layers. The internal layer's grid
        /// events are re-raised through this project's own events by the private relay handlers
        /// below.
        /// </summary>
        public JalvirixProjectMBSMD_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // CreateMDMBSObject asks AddressesStorer for each new object's active flag. A new
            // instance is assigned here and again whenever UpdateSignalsWithReadMode switches to
            // FIXED or V4_COMP.
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalMbs(false, initializeForm, 30000, false);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;
            // At most one of the two flags can be true, since each compares the same argument with
            // a different enum value.
            _isBosch = _external == External_Protocol.ACA;
            _isCarrier = _external == External_Protocol.CARRIER;

            // The external layer is told the same flags, so its forms and license options follow
            // the chosen external protocol.
            mExternal = new ExternalMD(_isBosch, _isCarrier, initializeForm);
            //We add oem code 0
            OemCodes.Add(0);
        }

        #region Methods interface Project
        /// <summary>
        /// Reports that this project may be used on that product series.
        /// </summary>
        public override bool Serie700Allowed()
        {
            return true;
        }

        public override PlatformGw Platform => PlatformGw.RT_AIR;

        /// <summary>
        /// _isCarrier projects return an empty link slug; all others share "link-app".
        /// </summary>
        public override string LinkSlug
        {
            get
            {
                if (_isCarrier)
                {
                    return "";
                }
                return "link-app";
            }
        }

        /// <summary>
        /// Chooses the connection diagram slug; the _isCarrier variant has its own diagram name.
        /// </summary>
        public override string DiagramSlug
        {
            get
            {
                if (_isCarrier)
                {
                    return "connection-diagram-car";
                }
                return "connection-diagram";
            }
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// Only _isCarrier projects name a wiring diagram; the others return an empty name even
        /// though WiringDiagramAllowed returns true.
        /// </summary>
        public override string WiringDiagramName()
        {
            if (_isCarrier)
            {
                return "CAR-AC-MBS";
            }
            return string.Empty;
        }

        /// <summary>
        /// Parses the Internal Protocol.
        /// </summary>
        /// <param name="node">Data of minternal protocol</param>
        public override void ParseInternalProtocol(XmlNode node)
        {
            // The whole node is handed to the internal layer, which reads its own settings and
            // object list from it.
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Parses the External Protocol
        /// </summary>
        /// <param name="node">Data of external protocol</param>
        public override void ParseExternalProtocol(XmlNode node)
        {
            // The second argument false is passed through unchanged to the external layer's
            // parser.
            mExternal.ParseProtocolXML(node, false);
        }

        /// <summary>
        /// Return the internal Xml node of the protocol
        /// </summary>
        /// <param name="node">Parent node.</param>
        /// <param name="xDoc">Document.</param>
        /// <returns>Xml protocol element.</returns>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            // node is passed by ref to match the base signature, but only its value is handed on
            // to the internal layer.
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Return the external Xml node of the protocol
        /// </summary>
        /// <param name="node">Parent node.</param>
        /// <param name="xDoc">Document.</param>
        /// <returns>Xml protocol element.</returns>
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Serializes the Internal MAPS protocol to be shared with MAPS.
        /// </summary>
        /// <param name="internalNode"> Internal XBl.</param>
        /// <param name="messageError"> If something wrong, messageError has the message to show.</param>
        /// <returns>Correct or incorrect.</returns>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            // Serializes mInternal.EnabledMbsObjects, which PreXBLActions must have built and
            // renumbered first.
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// Serializes the External MAPS protocol to be shared with MAPS.
        /// </summary>
        /// <param name="externalNode"> External XBl.</param>
        /// <param name="messageError"> If something wrong, messageError has the message to show.</param>
        /// <returns>Correct or incorrect.</returns>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            // Serializes the external layer's enabled objects as left by PreXBLActions.
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Must run after PreXBLActions, which sets ExternalExtraProtocol and creates the matching
        /// extra object. Any value other than BI, including NONE, is sent to mExtraMBM.
        /// </summary>
        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            if (ExternalExtraProtocol == ExternalExtra_Protocol.BI)
            {
                return mExtraBI.CreateExternalXBLNode(out extraNode, out messageError);
            }
            else
            {
                return mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError);
            }
        }

        /// <summary>
        /// Actions executed before seriaze the objects
        /// </summary>
        /// <param name="messageError">Message of error</param>
        /// <returns>Correct or incorrect</returns>
        public override bool PreXBLActions(out string messageError)
        {
            // Any exception in the steps below is logged and turned into false with a resource
            // message, so callers only ever see success or one generic failure text.
            messageError = "";

            try
            {
                /*PRE XBL ACTIONS OF BI PROTOCOL*/
                ProjectLinkTable.ClearTable();
                // Reset first, so a project whose consumption function is off ends with NONE and
                // neither extra structure is rebuilt.
                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;
                // Binary-input meters: a meter is enabled only if some assignment points at its
                // list position and lists at least one unit. Every meter, enabled or not, is then
                // copied into EnabledEnergyMeterList in the same order. Example: three meters with
                // an assignment only for index 1 get the flags false, true, false.
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                    mExtraBI = new ExternalBinaryInputs();

                    int meterIdx = 0;
                    mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();
                    foreach (EnergyMeter meter in mExternal.ConsumptionFunc.Meters)
                    {
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0))
                        {
                            meter.Enabled = true;
                        }
                        else
                        {
                            meter.Enabled = false;
                        }
                        mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(meter));
                        meterIdx++;
                    }
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.MODBUSMASTER)
                {
                    ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                    mExtraMBM = new ExternalMbm(Internal_Protocol.MBS);

                    int meterIdx = 0;
                    mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
                    foreach (EnergyMeter meter in mExternal.ConsumptionFunc.Meters)
                    {
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0))
                        {
                            meter.Enabled = true;
                        }
                        else
                        {
                            meter.Enabled = false;
                        }
                        meterIdx++;
                    }
                }

                /*PRE XBL ACTIONS OF INTERNAL PROTOCOL*/

                // COUNT ENABLED OBJECTS
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal.EnabledMDObjects = new List<MdObject>();
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    if (mInternal.MbsObjects[i].IsEnabled)
                    {
                        // 3.3. Update ExternalID
                        MbsObject mbsObj = new MbsObject(mInternal.MbsObjects[i]);
                        mbsObj.ExternalID = (short)mInternal.EnabledMbsObjects.Count;
                        mInternal.EnabledMbsObjects.Add(mbsObj);
                        mExternal.EnabledMDObjects.Add(mExternal.MdObjects[i]);
                    }
                }
                // SORT INTERNAL LIST
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();   // 1ºBits
                // Together with the Bit sort above, these three OrderBy passes rely on LINQ
                // sorting being stable: the last pass is the primary key. The result is ordered by
                // SlaveIndex, then Address, then Bit. Example: (slave 1, address 5), (slave 0,
                // address 9), (slave 0, address 2) end as (0,2), (0,9), (1,5).
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();   // 2ºAddr
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.SlaveIndex).ToList();   // 3ºSlave
                //Otra vuelta a las slaves para adecuar los indexs de los objetos que internamente se pierden al ordenar
                for (int i = 0; i < mInternal.MbSlavesArray.Count; i++)
                {
                    // Sorting moved objects within EnabledMbsObjects, so SetIndexFirstLast is
                    // called for every slave against the sorted list. It is called again after the
                    // ExternalID pass below.
                    mInternal.MbSlavesArray[i].SetIndexFirstLast(i, mInternal.EnabledMbsObjects);
                }
                // SORT EXTERNAL LIST DEPENDENT ON INTERNAL SORT
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    // ExternalID still holds the object's pre-sort position, which is the index of
                    // its MD object in EnabledMDObjects. That MD object receives the MBS object's
                    // sorted position i. Example: an object enabled third (ExternalID 2) that
                    // sorts to position 0 sets EnabledMDObjects[2].ExternalID to 0. Entries equal
                    // to -1 are skipped.
                    int mdIndexToReorder = mInternal.EnabledMbsObjects[i].ExternalID;
                    if (mdIndexToReorder != -1)
                    {
                        mExternal.EnabledMDObjects[mdIndexToReorder].ExternalID = (short)i;
                    }
                }
                //Y OTRA VUELTA PARA ACABAR DE CONFIGURAR LOS INDEXS Y ASIGNACION DE LAS SLAVES
                for (int i = 0; i < mInternal.MbSlavesArray.Count; i++)
                {
                    mInternal.MbSlavesArray[i].SetIndexFirstLast(i, mInternal.EnabledMbsObjects);
                }

                /*PRE XBL ACTIONS OF EXTERNAL PROTOCOL*/
                mExternal.MountLinesUnitsArray();
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    mExternal.InitializeExtraBIStructure(ref mExtraBI);
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.MODBUSMASTER)
                {
                    mExternal.InitializeExtraMBMStructure(ref mExtraMBM, 11);
                }

                /*PRE XBL ACTIONS OF CONVERSION TABLES*/
                CreateConversionsTable();

                // Final pass: mbsObj.ExternalID is read as the MD index before it is overwritten,
                // so this loop must stay after the reorder loop and must read before it writes.
                // indexRelative stays -1 for global objects (UnitIndex -1); for unit objects it is
                // the unit's position among the line's enabled units. That value and the
                // read-write flag go into the ID stored on the MBS object.
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    // 4.3 UPDATE FIELD oExternalID
                    MbsObject mbsObj = new MbsObject(mInternal.EnabledMbsObjects[i]);
                    MdObject mdObj = new MdObject(mExternal.EnabledMDObjects[mbsObj.ExternalID]);

                    int indexRelative = -1;
                    int lineIdx = mdObj.LineIndex;
                    if (mdObj.UnitIndex != -1)
                    {
                        indexRelative = JalvirixMD.GetRelativeIUIndex(mdObj, mExternal.LinesList[lineIdx].EnabledUnitList);
                    }
                    //In the MAPS just for bi-directionals we use the oExtraID, in this gateway we store the ID to send wr commands from MAPS
                    mbsObj.ExternalID = JalvirixMD.ConstructMDExternalID(mdObj, indexRelative, mbsObj.ReadWrite == MbsReadWrite.READWRITE);
                    // The edited copy replaces the list entry, since only mbsObj was changed.
                    mInternal.EnabledMbsObjects[i] = mbsObj;
                }
            }
            catch (Exception e)
            {
                // Partially built enabled lists and extra structures are left as they are; the
                // caller only gets false and the resource message.
                SessionLog.WriteError(e);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds ActiveConversions from scratch from the shared filters and operations. Internal
        /// and external layers add their entries, and the MBM layer adds its own only when
        /// ExternalExtraProtocol is MBM, which PreXBLActions sets before calling this. Errors are
        /// logged and swallowed, keeping whatever was added before the failure.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = mRemappings;
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                if (ExternalExtraProtocol == ExternalExtra_Protocol.MBM)
                {
                    mExtraMBM.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
            }
        }

        /// <summary>
        /// No work is needed after export; the method reports success with an empty message.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// Specific actions to check the object before seriaze
        /// </summary>
        /// <param name="messageError">Message of error</param>
        /// <returns>Correct or incorrect</returns>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The external check runs only when the internal one passes, so messageError carries
            // the text from the first layer that fails.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// // 3) PARAMS INFO the params of the gateway are created.
        /// </summary>
        /// <param name="xblInfo">List with params.</param>
        /// <returns>Correct or incorrect.</returns>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            /*The params are implemented in the CommonParams */
            return true;
        }

        #region WorkIn Progress
        /// <summary>
        /// Turns the license code into unit limits. -1 and 2 give 64 units, 1 gives 16, 4 gives 4,
        /// other integers give 4 for _isCarrier and 16 otherwise, and text that is not an integer
        /// gives 64. Lines are fixed at 1 and objects at 50 per unit; for example, code "1" gives
        /// 16 units and 800 objects.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int licenseValue;
            if (int.TryParse(appLicense, out licenseValue))
            {
                switch (licenseValue)
                {
                    case -1:
                        mExternal.MaxUnits = 64;
                        break;
                    case 1:
                        mExternal.MaxUnits = 16;
                        break;
                    case 2:
                        mExternal.MaxUnits = 64;
                        break;
                    case 4:
                        mExternal.MaxUnits = 4;
                        break;
                    default:
                        if (_isCarrier)
                        {
                            mExternal.MaxUnits = 4;
                        }
                        else
                        {
                            mExternal.MaxUnits = 16;
                        }
                        break;
                }
            } else
            {
                mExternal.MaxUnits = 64;
            }
            mExternal.MaxLines = 1;
            mExternal.MaxObjects = 50 * mExternal.MaxUnits;
        }

        /// <summary>
        /// Highest license code offered: 4 for _isCarrier, 2 otherwise.
        /// </summary>
        public override int GetMaxLicense()
        {
            if (_isCarrier)
            {
                return 4;
            }
            return 2;
        }

        /// <summary>
        /// Default code for a new project. -1 maps to 64 units in UpdateProjectLicense; _isCarrier
        /// projects start at 4 units.
        /// </summary>
        internal override int GetProjectLicense()
        {
            if (_isCarrier)
            {
                return 4;
            }
            return -1;
        }

        /// <summary>
        /// Codes the user may choose from; _isCarrier projects can only pick 4.
        /// </summary>
        internal override int[] GetProjectLicenses()
        {
            if (_isCarrier)
            {
                return new int[]{4};
            }
            return new int[] { 1, 2, 4 };
        }

        internal override bool IsCarrier()
        {
            return _isCarrier;
        }

        /// <summary>
        /// Returns null when _isCarrier is not set, so only that variant supplies a protocol name
        /// of its own.
        /// </summary>
        internal override string OverridedNameProtocol()
        {
            if (_isCarrier)
            {
                return "CAR";
            }
            return null;
        }

        /// <summary>
        /// Gets the active signals-
        /// </summary>
        /// <returns>Signals Active.</returns>
        public override int GetActiveSignals()
        {
            // Counts enabled MBS objects only. Unlike CheckLicense, it does not check whether the
            // paired unit device is enabled.
            int cont = 0;
            foreach (MbsObject mbsObj in mInternal.MbsObjects)
            {
                if (mbsObj.IsEnabled)
                {
                    cont++;
                }
            }
            return cont;
        }

        /// <summary>
        /// Gets the max signals
        /// </summary>
        /// <returns>Signals Active.</returns>
        public override int GetMaxSignals()
        {
            // The limit comes from the internal layer, not from the MaxObjects value
            // UpdateProjectLicense sets on the external layer.
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Label for a license code: 1 gives 16 units, 2 gives 64 and 4 gives 4. Other integers, -1
        /// included, fall back to the 16-unit text, and non-numeric input gives "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            int licenseValue;
            if (int.TryParse(appLicense, out licenseValue))
            {
                switch (licenseValue)
                {
                    case 1:
                        return "16 Indoor Units";
                    case 2:
                        return "64 Indoor Units";
                    case 4:
                        return "4 Indoor Units";
                    default:
                        return "16 Indoor Units";
                }
            }
            return "-";
        }

        /// <summary>
        /// Tier name for codes 1, 2 and 4; every other input, numeric or not, gives "-".
        /// </summary>
        internal static string GetLicenseString(string appLicense)
        {
            int licenseValue;
            if (int.TryParse(appLicense, out licenseValue))
            {
                switch (licenseValue)
                {
                    case 1:
                        return "Small";
                    case 2:
                        return "Medium";
                    case 4:
                        return "XXS";
                    default:
                        return "-";
                }
            }
            return "-";
        }
        #endregion

        # region Events

        /// <summary>
        /// Relays a grid-refresh request from the internal layer. UpdateSignalsWithReadMode also
        /// calls it directly with a null sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            this.UpdateSignalsGridView(string.Empty, e);
        }

        /// <summary>
        /// Both object lists are snapshotted first, because the rebuild deletes and recreates every
        /// object. RestoreUserConfig then matches old and new entries by line, unit and signal
        /// indexes. Global signals are rebuilt here and once more inside InitializeSignals.
        /// </summary>
        private void InitializeAndRestore()
        {
            List<MbsObject> userMBSObjects = mInternal.MbsObjects.ToList();
            List<MdObject> userMDObjects = mExternal.MdObjects.ToList();
            InitializeGlobalSignals();
            InitializeSignals(mExternal.LinesList, new EventArgs());
            RestoreUserConfig(userMBSObjects, userMDObjects);
        }

        /// <summary>
        /// The internal layer sends its CellModificationModel as the sender; it is passed on
        /// unchanged as the event's sender.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel dataModification = (CellModificationModel)sender;
            this.UpdateThisSignalGridView(dataModification, e);
        }

        /// <summary>
        /// Forwards the internal layer's auto-enumeration event with its original sender and
        /// arguments.
        /// </summary>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            this.AutoEnumColMainHandler(sender, e);
        }

        /// <summary>
        /// Raises UpdateNeedSave with an empty sender.
        /// </summary>
        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            this.UpdateNeedSave(string.Empty, e);
        }
        #endregion

        #region Datagridview
        #region Create dataGridViewRow
        /// <summary>
        /// External cells come after all internal ones, so each external column constant is offset
        /// by mInternal.ColumnsCount. The address cell is editable only when the address mode is
        /// not FIXED; the other listed cells are locked in every mode.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // this are the non editable cells of this gateway
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RW].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_STRINGLENGTH].ReadOnly = true;
            if (mInternal.AddressMode == MbsAddressMode.FIXED)
                dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = true;
            else dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = false;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_LINE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_TYPE].ReadOnly = true;
            return dataGridViewRow;
        }

        /// <summary>
        /// Populates the signals grid view.
        /// </summary>
        /// <returns>True if correct, false if something prevents the correct change of information.</returns>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // One row per MBS object index. The internal layer fills its cells first and the
            // external layer appends cells for the same index, which keeps offsets like
            // mInternal.ColumnsCount + COL_x valid for every row.
            List<DataGridViewRow> rowList = new List<DataGridViewRow>();
            try
            {
                for (int objIdx = 0; objIdx < mInternal.MbsObjects.Count; objIdx++)
                {
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();
                    mInternal.PopulateRow(ref dataGridViewRow, objIdx, false);   // Internal Part
                    mExternal.PopulateRow(ref dataGridViewRow, objIdx);   // External Part
                    if (ConversionsEnabled() == true)   // Conversions Part
                    {
                        PopulateExtraParameters(ref dataGridViewRow, objIdx);
                    }
                    CheckThisRowSpecific(dataGridViewRow, -1);
                    // Background is chosen in this order: general, then virtual, then the default
                    // colour when cell 1 reads as true; a row matching none keeps its cells'
                    // existing style. Foreground depends on whether the MD object's device is
                    // enabled.
                    Color foreColor = GetRowForeColor(objIdx);
                    foreach (DataGridViewCell dataGridViewCell in dataGridViewRow.Cells)   // 3. Other aspects
                    {
                        if (mInternal.MbsObjects[objIdx].IsGeneral)
                        {
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.MbsObjects[objIdx].IsVirtual)
                        {
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(dataGridViewRow.Cells[1].Value))
                        { //Active
                            dataGridViewCell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        dataGridViewCell.Style.ForeColor = foreColor;
                    }
                    rowList.Add(dataGridViewRow);
                    // VISIBILITY FILTERING
                    ApplyRowVisualization(dataGridViewRow, objIdx);
                }
            }
            catch (Exception e)
            {
                // Any failure drops the whole list: rows is null and the message ends with the
                // exception text.
                SessionLog.WriteError(e);
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;
                rows = null;
                return false;
            }

            rows = rowList;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Appends two cells: a text cell holding the conversion summary, then a button cell
        /// showing the enabled text or "-". The button's handler writes its result into the cell
        /// just left of the clicked button, so the two cells must stay adjacent and in this order.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            //// CELL EXTRA 1
            DataGridViewTextBoxCell dataGridViewCell2 = new DataGridViewTextBoxCell();
            dataGridViewCell2.Value = "";

            DataGridViewTextButtonCell dataGridViewCell1 = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = delegate (object o, TextButtonEventArgs e)
                {
                    Control cntrl = (Control)o;
                    DataGridViewCell cell = ((DataGridView)cntrl.Parent.Parent).SelectedCells[0];
                    // The captured i is overwritten from the clicked row, so the handler edits the
                    // row the user clicked, not the row the cell was built for. Cell 0 holds a
                    // 1-based id; a row showing 12 edits object 11.
                    i = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;
                    DataGridViewCell myCell = ((DataGridView)cntrl.Parent.Parent).Rows[cell.RowIndex].Cells[cell.ColumnIndex - 1];
                    ConversionObject internalRow = new ConversionObject(mInternal.MbsObjects[i]);
                    ConversionObject externalRow = new ConversionObject(mExternal.MdObjects[i]);
                    using (frmSelectConversion _frmSelectConversion = new frmSelectConversion(mFilters, mOperations, internalRow, externalRow, Internal_Protocol.MBS, External_Protocol.HISENSE))
                    {
                        _frmSelectConversion.StartPosition = FormStartPosition.CenterParent;
                        _frmSelectConversion.ShowDialog();
                        if (_frmSelectConversion.SaveResults == true)  // If save is pressed
                        {
                            // Both layers' objects are replaced only when the dialog reports
                            // SaveResults. Otherwise the handler just marks the event handled, and
                            // nothing is flagged for saving.
                            mInternal.MbsObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[i], _frmSelectConversion.InternalObject);
                            mExternal.MdObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.MdObjects[i], _frmSelectConversion.ExternalObject);
                            if (_frmSelectConversion.InternalObject.FilterIDs.Count != 0 || _frmSelectConversion.InternalObject.OperationIDs.Count != 0 || _frmSelectConversion.ExternalObject.FilterIDs.Count != 0 || _frmSelectConversion.ExternalObject.OperationIDs.Count != 0)
                            {
                                myCell.Value = JalvirixConversion.CreateStringFromConversions(_frmSelectConversion.InternalObject.FilterIDs, _frmSelectConversion.InternalObject.OperationIDs, _frmSelectConversion.ExternalObject.FilterIDs, _frmSelectConversion.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                myCell.Value = String.Empty;
                                e.Text = "-";
                            }
                            this.UpdateNeedSave(String.Empty, e);
                        }
                    }
                    e.Handled = true;
                }
            };

            // If any filter or operation id is set on either side, the summary text is shown and
            // the button reads enabled; with none, the text cell stays empty and the button shows
            // "-".
            if (mInternal.MbsObjects[i].FilterIDs.Count != 0 || mInternal.MbsObjects[i].OperationIDs.Count != 0 || mExternal.MdObjects[i].FilterIDs.Count != 0 || mExternal.MdObjects[i].OperationIDs.Count != 0)
            {
                dataGridViewCell2.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs, mInternal.MbsObjects[i].OperationIDs, mExternal.MdObjects[i].FilterIDs, mExternal.MdObjects[i].OperationIDs);
                dataGridViewCell1.Value = Properties.Resources.text_enabled;

            }
            else
            {
                dataGridViewCell1.Value = "-";
            }
            row.Cells.Add(dataGridViewCell2);
            row.Cells.Add(dataGridViewCell1);

            // Rows of virtual objects keep their summary visible but cannot open the dialog.
            if (mInternal.MbsObjects[i].IsVirtual == true)
            {
                // Comming Conversion Signals are non editables.
                dataGridViewCell1.ReadOnly = true;
            }
        }

        /// <summary>
        /// Updates the objects from row information.
        /// </summary>
        /// <param name="oldDataRow">The old data row.</param>
        /// <param name="rowIndex">Index of the row.</param>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // Splits a grid row by column range. The first n cells (n = internal column count) go
            // to mInternal, and the next m cells (m = external column count) go to mExternal. Both
            // are saved under the 1-based id in cell 0 minus one. Example: with 10 internal and 6
            // external columns, cells 10 to 15 form the external row.
            DataGridViewRow tempDataRow = new DataGridViewRow();

            // PART OF INTERNAL Signal
            int configID = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int idxCol = 0; idxCol < mInternal.GetInternalCols().Count; idxCol++)
            {
                // Cells are cloned before being added, because a cell can belong to only one row
                // and the original still sits in the grid's row.
                DataGridViewCell dataGridViewColNew = (DataGridViewCell)oldDataRow.Cells[idxCol].Clone();
                dataGridViewColNew.Value = oldDataRow.Cells[idxCol].Value;
                tempDataRow.Cells.Add(dataGridViewColNew);
            }
            mInternal.SaveThisRow(tempDataRow, configID);

            tempDataRow = new DataGridViewRow();
            // PART OF EXTERNAL Signal
            for (int idxCol = mInternal.GetInternalCols().Count; idxCol < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; idxCol++)
            {
                DataGridViewCell dataGridViewColNew = (DataGridViewCell)oldDataRow.Cells[idxCol].Clone();
                dataGridViewColNew.Value = oldDataRow.Cells[idxCol].Value;
                tempDataRow.Cells.Add(dataGridViewColNew);
            }
            mExternal.SaveThisRow(tempDataRow, configID);
        }

        /// <summary>
        /// index is a list position. Removing at the same index from both lists keeps them aligned,
        /// after which both layers renumber their configs. Callers that delete several objects go
        /// in descending ConfigID order, so earlier removals do not shift the positions still to be
        /// deleted.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.MdObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Fixed objects cannot be deleted from the grid; every object this class creates is marked
        /// fixed.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.MbsObjects[index].IsFixed)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.MbsObjects[index].IsVirtual)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.MbsObjects[index].IsGeneral)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Rows whose MD device is disabled are drawn in the disabled colour; all others in black.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MdObjects[objectIndex]))
                return JalvirixColors.FORE_CELL_DISABLED;
            else
                return Color.Black;
        }

        #endregion

        #region Check, Update program
        /// <summary>
        /// Checks the project to avoid any problems and gets the fist problematic row.
        /// </summary>
        /// <param name="firstError">The index of the error in the dataGridView.</param>
        /// <returns>Returns true if correct.</returns>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // Checks run in this order, and the first failure decides the error kind: at least one
            // enabled signal, internal parameters, external MD parameters, license, then
            // per-object checks. The warning outputs are only cleared.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";  // Unused

            // 1. Check that the number of activated signals is higher than 0.
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            // 2. Check the parameters
            if (!mInternal.CheckParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            if (!mExternal.CheckMDParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            // 3. Check the projects
            errorMessage = CheckObjects(ref firstError);
            // Success requires firstError to still be -1 after the object checks; any other value
            // is the grid row the caller should show.
            if (firstError == -1)
            {
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }
            error = ErrorCheckProject.SIGNAL;
            return false;
        }

        /// <summary>
        /// Only enabled MBS objects are checked. The layer's message is returned as given, and "0"
        /// is the text compared against.
        /// </summary>
        private string CheckObjects(ref int firstError)  // 3. Check the Error
        {
            List<MbsObject> mbsList = mInternal.MbsObjects.Where(x => x.IsEnabled == true).ToList();

            string errorMessage = mInternal.CheckProjectObjects(mbsList, ref firstError);
            if (errorMessage != "0")
            {
                return errorMessage;
            }
            return "0";
        }
        /// <summary>
        /// Updates the conversion indexes.
        /// </summary> 
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Builds temporary enabled lists holding only objects that are enabled and whose MD device
        /// is enabled, with sequential ExternalIDs. The layers' license checks therefore count what
        /// would actually be exported. On success both lists are emptied again; PreXBLActions
        /// builds its own later.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledMDObjects = new List<MdObject>();
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.MdObjects[i]))
                {
                    mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i]) { ExternalID = (short)(mInternal.EnabledMbsObjects.Count) });
                    mExternal.EnabledMDObjects.Add(new MdObject(mExternal.MdObjects[i]));
                }
            }
            if (!mInternal.CheckLicense(out errorMessage)) { return false;  }
            if (!mExternal.CheckLicense(out errorMessage)) { return false;  }

            mInternal.EnabledMbsObjects.Clear();
            mExternal.EnabledMDObjects.Clear();
            errorMessage = "";
            return true;
        }

        #endregion

        /// <summary>
        /// Gets the specific signals handlers.
        /// </summary>
        /// <returns>Signals tab handles.</returns>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;                                 // Disable the checkbox of autoenumerate own name
            stuControl.b_autoEnumBacInstance.Visible = false;                          // Disable the checkbox of BACnet instances.

            stuControl.AutoEnumRegister += AutoEnumRegister;

            return stuControl;
        }

        #region events

        /// <summary>
        /// Auto enumerate the registers
        /// </summary>
        /// <param name="sender">The senter of the HandlerEventArgs.</param>
        /// <param name="e">The arguments of the HandlerEventArgs.</param>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            // sender must be an AutoEnumStruct and e.Args[0] the grid's selected cells. When the
            // internal layer rejects the enumeration, nothing is marked as needing a save.
            AutoEnumStruct autoEnumData = (AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection selectCells = (DataGridViewSelectedCellCollection)e.Args[0];

            if (!mInternal.AutoEnumRegisters(autoEnumData.StartIndex, autoEnumData.Increment, selectCells))
            {
                return;
            }

            this.UpdateNeedSave(sender, e);
        }

        #endregion

        /// <summary>
        /// Swaps the id shown in cell 0 between the moved row and the previous row, and mirrors it
        /// into the first external cell (index mInternal.ColumnsCount) so both halves of each row
        /// keep the same id. Example: rows showing 4 and 3 end up showing 3 and 4.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int intBuffer = Convert.ToInt32(dataGridViewRow.Cells[0].Value);

            dataGridViewRow.Cells[0].Value = (prevRow.Cells[0].Value);
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = (prevRow.Cells[0].Value);

            prevRow.Cells[0].Value = intBuffer.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = intBuffer.ToString();
        }

        /// <summary>
        /// Keeps the form in internalForm so later slave changes can refresh its gateways table,
        /// and subscribes to its events. It also switches off the options this gateway does not
        /// offer. The register base is forced to BASE_0 on every load.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalMBS internalForm = (frmInternalMBS)GetInternalForm();
            this.internalForm = internalForm;
            internalForm.UpdateInfo += UpdateInfoInternal;
            internalForm.AddressModeChanged += AddressModeChanged;
            internalForm.SlaveNumberChangedCallback += SlaveNumberChangedCallback;

            internalForm.SetByteOrderEnabled(false);
            internalForm.SetUpdateModeEnabled(false);
            internalForm.SetAddressModeEnabled(true, false);
            internalForm.SetRegisterBaseEnabled(false);
            internalForm.SetConnectionTypeEnabled(false);
            internalForm.SetSlaveAddressModeEnabled(true);

            mInternal.RegisterBase = ModbusBase.BASE_0;
            return internalForm;
        }

        /// <summary>
        /// Wires the form's unit, line, temperature and consumption events to the handlers that
        /// rebuild or store signals. The form is then embedded, filling its parent instead of
        /// opening as a top-level window.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalMD externalForm = (frmExternalMD)GetExternalForm();
            externalForm.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            externalForm.ModifyLineNoUpdate += ModifyLineNoUpdate;
            externalForm.AddRemoveUnit += AddRemoveUnit;
            externalForm.ModifyUnit += ModifyUnit;
            externalForm.InitializeMDLine += InitializeMDLine;
            externalForm.UpdateTemperatureMode += UpdateTemperatureMode;
            externalForm.UpdateConsumptionFunction += UpdateConsumptionFunction;
            externalForm.StopUpdate += StopUpdate;
            externalForm.SetInternalProtocol(_internalProtocol);
            externalForm.SetConsumptionEnabled(true);
            externalForm.TopLevel = false;
            externalForm.AutoScroll = true;
            externalForm.Dock = DockStyle.Fill;
            return externalForm;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            // Casts to the internal form type; any other control type throws.
            frmInternalMBS internalForm = (frmInternalMBS)_form;
            mInternal.LoadFormOptions(internalForm);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalMD externalForm = (frmExternalMD)_form;
            mExternal.LoadFormOptions(externalForm, this._mComm);
        }

        /// <summary>
        /// Must run before LoadExternalConfigOptions uses _mComm. The limits handed to the form are
        /// the ones UpdateProjectLicense last set.
        /// </summary>
        public override void InitializeExternalComms(SelroTor.V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalMD external = (frmExternalMD)frmExternal;
            _mComm = commObject;
            external.InitializeComms(_mComm);
            external.InitializeLicense(mExternal.MaxLines, mExternal.MaxUnits, _isBosch, _isCarrier);
        }

        /// <summary>
        /// Strips at most two trailing line-break characters, so "...\r\n" loses both. A line
        /// starting with "0" goes to the internal layer and anything else to the external one. A
        /// parse failure is logged and reported as id -1 and value -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            if (line.EndsWith("\n") || line.EndsWith("\r"))
            {
                line = line.Substring(0, line.Length - 1);
            }

            if (line.EndsWith("\n") || line.EndsWith("\r"))
            {
                line = line.Substring(0, line.Length - 1);
            }

            try
            {
                if (line.StartsWith("0"))   // Internal gateway Value
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else   // Cortex Value
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error Parsing console COV. Error: " + e.Message, 0);
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Column 1 selects the internal layer; any other column asks the external one. Failures
        /// are logged and return an empty string.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string msgInternal;

                if (columnIndex == 1)
                {
                    msgInternal = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    msgInternal = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return msgInternal;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Returns two entries, internal first and external second. If either call throws, both
        /// entries are empty.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                string msgInternal = mInternal.CreateInternalAskValueLine(objConfigID);
                string msgExternal = mExternal.CreateExternalAskValueLine(objConfigID);
                return new string[2] { msgInternal, msgExternal };
            }
            catch (Exception e)
            {
                string[] notSend = new string[2] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message, 0);
                return notSend;
            }
        }

        public override string GetExternalPrefix()
        {
            return mExternal.GetPrefix();
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// Uses the same column rule as CreateAskValueLine: column 1 is internal, anything else
        /// external. rowIndex and priority are accepted but not passed on.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string msgInternal = "";
            try
            {
                if (columnIndex == 1)
                {
                    msgInternal = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    msgInternal = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return msgInternal;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// The internal layer reports through three flags what a settings change affects. Each flag
        /// raises its own event, and the column-name event sends the address column with the header
        /// that matches the current register base.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool changeSave = false;
            bool changeForm = false;
            bool changeColumnName = false;
            mInternal.UpdateInfoInternal(sender, e, ref changeSave, ref changeForm, ref changeColumnName);

            if (changeSave)
            {
                UpdateNeedSave(sender, e);
            }
            if (changeForm)
            {
                UpdateSignalsGridView(string.Empty, e);
            }
            if (changeColumnName)
            {
                UpdateColumnNameGridView(mInternal.COL_ADDRESS, new MyEventArgs() { Args = mInternal.GetNameColumnByBase() });
            }
        }

        private void AddressModeChanged(object sender, EventArgs e)
        {
            // The sender carries the new MbsAddressMode chosen in the form.
            mInternal.AddressMode = (MbsAddressMode)sender;
            UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// FIXED and V4_COMP both replace AddressesStorer and recompute every address; other modes
        /// keep the current addresses. The grid is refreshed in every case.
        /// </summary>
        private void UpdateSignalsWithReadMode()
        {
            switch (mInternal.AddressMode)
            {
                case MbsAddressMode.FIXED:
                    AddressesStorer = new StoredHvacAddresses();
                    ChangeObjectAddresses();
                    break;

                case MbsAddressMode.V4_COMP:
                    AddressesStorer = new StoredHvacAddresses();
                    ChangeObjectAddresses();
                    break;
            }
            UpdateSignals(null, new EventArgs());
        }

        /// <summary>
        /// Recomputes each MBS address from the paired MD object's spec index and unit index,
        /// together with the MBS object's own slave index (see GetAddressFromSignal). Each row is
        /// then pushed to the grid as a change of the enabled column, with ObjIndex -1.
        /// </summary>
        private void ChangeObjectAddresses()
        {
            for (int i = 0; i < mInternal.MbsObjects.Count; ++i)
            {
                MbsObject tempObj = new MbsObject(mInternal.MbsObjects[i]);
                MdObject mdObj = new MdObject(mExternal.MdObjects[i]);
                tempObj.Address = GetAddressFromSignal(mdObj.SignalSpecIndex, mdObj.UnitIndex, tempObj.SlaveIndex);
                mInternal.MbsObjects[i] = tempObj;
                UpdateThisSignalGridView(new CellModificationModel() { ColIndex = mInternal.COL_ENABLED, NewValue = tempObj.IsEnabled.ToString(), ObjIndex = -1, RowIndex = tempObj.ConfigID }, new EventArgs());
            }
        }

        /// <summary>
        /// sender is the new slave number, and e.Args[0] says whether signals must be rebuilt.
        /// Slaves are recreated and shifted before the form's table is refreshed. A rebuild then
        /// snapshots the objects, recreates line and global signals, and restores the enabled
        /// flags.
        /// </summary>
        private void SlaveNumberChangedCallback(object sender, MyEventArgs e)
        {
            bool updateSignals = (bool)e.Args[0];
            InitializeMbSlaves();
            UpdateMBArrayNewSlaveNum((int)sender);
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            if (updateSignals)
            {
                List<MbsObject> userMBSObjects = mInternal.MbsObjects.ToList();
                List<MdObject> userMDObjects = mExternal.MdObjects.ToList();
                InitializeMDLines(mExternal.LinesList, new MyEventArgs(true));
                InitializeGlobalSignals();
                RestoreUserConfig(userMBSObjects, userMDObjects);
                UpdateNeedSave(string.Empty, e);
            }
        }

        /// <summary>
        /// Shifts every slave address by the gap between the new number and mInternal.SlaveNumber.
        /// Example: going from 1 to 5 adds 4 to each address; if SlaveNumber already equals the new
        /// number, nothing moves.
        /// </summary>
        private void UpdateMBArrayNewSlaveNum(int newSlaveNum)
        {
            int addrDifference = newSlaveNum - mInternal.SlaveNumber;
            foreach (MBSlave slave in mInternal.MbSlavesArray)
            {
                slave.Address += addrDifference;
            }
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            this.StopUpdateSignalsGridView(string.Empty, e);
        }

        // UPDATE LOOK UP TABLE WHEN IU UNIT ADDED, REMOVEED, MODIFIED
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            // e.Args holds line index, unit index, updateConsumptions and updateSignals, in that
            // order. The old enabled flag is read before the unit is replaced, so a newly enabled
            // unit can be told apart from one that was already on.
            MyEventArgs myArgs = (MyEventArgs)e;
            //Get original values stored in list
            MdUnit newUnit = new MdUnit((MdUnit)sender);
            int lineIdx = (int)myArgs.Args[0];
            int unitIdx = (int)myArgs.Args[1];
            bool updateConsumptions = (bool)myArgs.Args[2];
            bool updateSignals = (bool)myArgs.Args[3];
            bool oldEnabledValue = this.mExternal.LinesList[lineIdx].UnitsList[unitIdx].Enabled;
            bool newEnabledValue = newUnit.Enabled;

            // An identical unit changes nothing. The grid is refreshed only when both flags are
            // set.
            if (JalvirixMD.MDUnitsEqual(newUnit, this.mExternal.LinesList[lineIdx].UnitsList[unitIdx]))
            {
                if (updateConsumptions && updateSignals)
                {
                    this.UpdateSignalsGridView(string.Empty, e);
                    this.UpdateNeedSave(String.Empty, e);
                }
                return;
            }
            this.mExternal.LinesList[lineIdx].UnitsList[unitIdx] = newUnit;

            // Slaves are rebuilt from the updated unit list before signals change, because new
            // unit signals take their slave index from MbSlavesArray.
            InitializeMbSlaves();
            // A disabled line or unit loses all its signals, and a unit that just went from
            // disabled to enabled gets a fresh set. A unit that stays enabled but differs in other
            // fields keeps its existing signals here.
            if (!mExternal.LinesList[lineIdx].Enabled || !mExternal.LinesList[lineIdx].UnitsList[unitIdx].Enabled)
            {
                this.DeleteUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
            }
            else if (newEnabledValue && !oldEnabledValue)
            {
                this.CreateUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
            }
            // Enabling or disabling a unit renumbers the slaves, so every indoor object's
            // SlaveIndex is reassigned.
            ReorderSlaveIndex();
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            // On this path the grid refresh depends only on updateConsumptions; updateSignals is
            // read only in the unchanged case above.
            if (updateConsumptions)
            {
                this.UpdateSignalsGridView(string.Empty, e);
                this.UpdateNeedSave(String.Empty, e);
            }
        }

        /// <summary>
        /// Only MULTIPLE slave-address mode creates slaves: slave 0 is "General", followed by one
        /// slave per enabled unit across all lines in list order. Each is named from the unit's
        /// 0-based index plus one, so unit 3 gives "IU4". In other modes MbSlavesArray is left
        /// empty.
        /// </summary>
        private void InitializeMbSlaves()
        {
            mInternal.MbSlavesArray = new List<QuameTix.Protocols.MB.Internal.MBSlave>();

            // Create General Slave

            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                mInternal.CreateMbSlave(0, "General");
                int slaveIndex = 1;
                foreach (MdLine line in mExternal.LinesList)
                {
                    foreach (MdUnit unit in line.UnitsList.Where(x => x.Enabled).ToList())
                    {
                        // Create Slave per Unit.
                        mInternal.CreateMbSlave(slaveIndex, "IU" + (unit.Index + 1));
                        slaveIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Walks enabled units in the same order InitializeMbSlaves uses, so the n-th enabled unit
        /// gets slave index n, matching the n-th slave created. Each indoor MD object of that unit
        /// passes the index to the MBS object with the same ConfigID.
        /// </summary>
        private void ReorderSlaveIndex()
        {
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                int slaveIndex = 1;
                foreach (MdLine line in mExternal.LinesList)
                {
                    foreach (MdUnit unit in line.UnitsList.Where(x => x.Enabled).ToList())
                    {
                        foreach (MdObject obj in mExternal.MdObjects.Where(x => x.IsIndoorSignal && x.UnitIndex == unit.Index && x.LineIndex == line.Index))
                        {
                            mInternal.MbsObjects.Find(x => x.ConfigID == obj.ConfigID).SlaveIndex = slaveIndex;
                        }
                        slaveIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Update the line signals if the user changes the unit model. The data is passed from the
        /// internal form.
        /// </summary>
        /// <param name="sender">The new IU specfic signal information.</param>
        /// <param name="e">Nothing</param>
        private void ModifyUnit(object sender, EventArgs e)
        {
            // e.Args holds line index, unit index and updateSignals. Slaves are rebuilt even when
            // the unit turns out to be unchanged.
            MyEventArgs myArgs = (MyEventArgs)e;
            //Get original values stored in list
            MdUnit newUnit = new MdUnit((MdUnit)sender);
            int lineIdx = (int)myArgs.Args[0];
            int unitIdx = (int)myArgs.Args[1];
            bool updateSignals = (bool)myArgs.Args[2];
            InitializeMbSlaves();
            if (JalvirixMD.MDUnitsEqual(newUnit, this.mExternal.LinesList[lineIdx].UnitsList[unitIdx]))
            {
                return;
            }
            this.mExternal.LinesList[lineIdx].UnitsList[unitIdx] = newUnit;
            // For an enabled unit all its signals are deleted and created again, so a changed unit
            // definition gets a fresh signal set. A disabled unit is only stored.
            if (newUnit.Enabled)
            {
                this.DeleteUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
                this.CreateUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
                // Slave reassignment, the gateways table refresh and the grid refresh happen only
                // when updateSignals is set.
                if (updateSignals)
                {
                    ReorderSlaveIndex();
                    if (internalForm != null)
                    {
                        internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
                    }
                    this.UpdateSignalsGridView(string.Empty, e);
                    this.UpdateNeedSave(String.Empty, e);
                }
            }
        }
        public override List<int> GetListVisibleCols()
        {
            List<int> indexes = new List<int>();
            int offset = 0;
            // Internal visible indexes are added at offset 0, and external ones are shifted by the
            // internal column count so they match grid column positions.
            mInternal.GetVisibleColumns(indexes, offset);
            offset += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(indexes, offset);
            return indexes;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> dataGridViewColumns = new List<DataGridViewColumn>();
            // Conversion header columns are added only when conversions are enabled for this
            // project.
            if (ConversionsEnabled() == true)
            {
                dataGridViewColumns.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return dataGridViewColumns;
        }

        /// <summary>
        /// Grid columns below the internal count ask the internal layer, and the next
        /// external-count columns ask the external layer. Columns beyond both allow multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool multiChange = true;

            if (columnIndex < mInternal.ColumnsCount)
            {
                multiChange = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                multiChange = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return multiChange;
        }

        public override bool IsEnabledObject(int objectId)
        {
            // A row counts as enabled when its MD object's device is enabled; the MBS object's own
            // flag is not checked here.
            if (mExternal.IsEnabledDevice(mExternal.MdObjects[objectId]))
            {
                return true;
            }
            return false;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Only the internal layer is asked; the value argument is not used in the decision.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, columnIndex))
            {
                return false;
            }
            return true;
        }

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
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            // Global objects (line or unit -1) use V4_UNKNOWNIU as their unit type. Unit objects
            // use their unit's configured type to choose the signal type for the allowed-values
            // text.
            MdObject obj = mExternal.MdObjects[objIndex];
            MdUnitType unitType = MdUnitType.V4_UNKNOWNIU;
            if(obj.LineIndex != -1 && obj.UnitIndex != -1)
            {
                unitType = mExternal.LinesList[obj.LineIndex].UnitsList[obj.UnitIndex].Type;
            }

            MdType sigType = JalvirixMD.GetTypeByUnitType(unitType);
            return JalvirixMD.GetSignalAllowedValues(obj.SignalIndex, obj.UnitIndex, mExternal.TemperatureMode, sigType);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // The MBS tooltip is derived from the paired MD object's unit and spec index, not from
            // the MBS object itself.
            MdObject mdObj = mExternal.MdObjects[objIndex];
            return GetAllowedValues(mdObj.UnitIndex, mdObj.SignalSpecIndex, mExternal.TemperatureMode);
        }

        /// <summary>
        /// Unit index -1 selects the global command texts, and any other index selects the per-unit
        /// texts; an unknown spec index gives "". Setpoint and room-temperature ranges follow the
        /// temperature mode, and all consumption signals show kWh or Wh according to the meter
        /// units.
        /// </summary>
        private string GetAllowedValues(int iuIndex, int signalSpecIndex, MdTemperatureMode tempMode)
        {
            if (iuIndex == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_MD_ALL_ON:
                        return "1-Set the units On";
                    case SIG_MBS_MD_ALL_OFF:
                        return "1-Set the units Off";
                    case SIG_MBS_MD_ALL_OP_MODE_AUTO:
                        return "1-Set Auto Mode";
                    case SIG_MBS_MD_ALL_OP_MODE_HEAT:
                        return "1-Set Heat Mode";
                    case SIG_MBS_MD_ALL_OP_MODE_DRY:
                        return "1-Set Dry Mode";
                    case SIG_MBS_MD_ALL_OP_MODE_FAN:
                        return "1-Set Fan Mode";
                    case SIG_MBS_MD_ALL_OP_MODE_COOL:
                        return "1-Set Cool Mode";
                    case SIG_MBS_MD_ALL_FANSPEED_AUTO:
                        return "1-Set Fan Speed Auto";
                    case SIG_MBS_MD_ALL_FANSPEED_LOW:
                        return "1-Set Fan Speed Low";
                    case SIG_MBS_MD_ALL_FANSPEED_MID:
                        return "1-Set Fan Speed Mid";
                    case SIG_MBS_MD_ALL_FANSPEED_HIGH:
                        return "1-Set Fan Speed High";
                    case SIG_MBS_MD_ALL_SWING_ON:
                        return "1-Set Swing On";
                    case SIG_MBS_MD_ALL_SWING_OFF:
                        return "1-Set Swing Off";
                    case SIG_MBS_MD_ALL_TEMP_SETPOINT:
                        return tempMode == MdTemperatureMode.CELSIUS ? "17..30 ºC" : "62..88 ºF";
                    case SIG_MBS_MD_ALL_OP_MODE_FORCE_ON:
                        return "1-Force Operating mode";
                    case SIG_MBS_MD_ALL_OP_MODE_FORCE_OFF:
                        return "1-Unforce Operating mode";
                    case SIG_MBS_MD_ALL_REMOTE_CONTROL_LOCK_ON:
                        return "1-Lock remote control";
                    case SIG_MBS_MD_ALL_REMOTE_CONTROL_LOCK_OFF:
                        return "1-Unlock remote control";
                }
            }
            else
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_MD_IU_ON_OFF:
                        return "0-Off, 1-On";
                    case SIG_MBS_MD_IU_OP_MODE:
                        return "0-Heat, 1-Cool, 2-Fan, 3-Dry, 4-Auto";
                    case SIG_MBS_MD_IU_TEMP_SETPOINT:
                        return tempMode == MdTemperatureMode.CELSIUS ? "17..30 ºC" : "62..88 ºF";
                    case SIG_MBS_MD_IU_FANSPEED:
                        return "0-Auto, 1-Low, 2-Med, 3-High";
                    case SIG_MBS_MD_IU_VANE_POS_SWING:
                        return "0-Swing Off, 1-Swing On";
                    case SIG_MBS_MD_IU_ROOM_TEMP:
                        return tempMode == MdTemperatureMode.CELSIUS ? "-20..100 ºC" : "-4..212 ºF";
                    case SIG_MBS_MD_IU_ERROR_CODE:
                        return "0-No Error, X-Error(0..255)";
                    case SIG_MBS_MD_IU_COMM_ERROR:
                        return "0-No error, 1-Error";
                    case SIG_MBS_MD_IU_REMOTE_CTRL_LOCK:
                        return "0-Unlock, 1-Lock";
                    case SIG_MBS_MD_IU_FORCE_OP_MODE:
                        return "0-No force, 1-Force";
                    case SIG_MBS_MD_IU_CONS_YESTERDAY:
                    case SIG_MBS_MD_IU_CONS_TODAY:
                    case SIG_MBS_MD_IU_CONS_TOTAL:
                    case SIG_MBS_MD_IU_CONS_YESTERDAY_HEAT:
                    case SIG_MBS_MD_IU_CONS_TODAY_HEAT:
                    case SIG_MBS_MD_IU_CONS_TOTAL_HEAT:
                    case SIG_MBS_MD_IU_CONS_YESTERDAY_COOL:
                    case SIG_MBS_MD_IU_CONS_TODAY_COOL:
                    case SIG_MBS_MD_IU_CONS_TOTAL_COOL:
                        return this.mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? "kWh" : "Wh";
                }
            }
            return "";
        }

        /// <summary>
        /// CreateMDMBSObject joins this name and GetAllowedValues with a space to build each
        /// object's description, for example "On/Off 0-Off, 1-On". Unknown combinations give "".
        /// </summary>
        private string GetSignalName(int iuIndex, int signalSpecIndex, MdTemperatureMode tempMode)
        {
            if (iuIndex == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_MD_ALL_ON:
                        return "On (all units)";
                    case SIG_MBS_MD_ALL_OFF:
                        return "Off (all units)";
                    case SIG_MBS_MD_ALL_OP_MODE_AUTO:
                        return "Operation Mode Auto (all units)";
                    case SIG_MBS_MD_ALL_OP_MODE_HEAT:
                        return "Operation Mode Heat (all units)";
                    case SIG_MBS_MD_ALL_OP_MODE_DRY:
                        return "Operation Mode Dry (all units)";
                    case SIG_MBS_MD_ALL_OP_MODE_FAN:
                        return "Operation Mode Fan (all units)";
                    case SIG_MBS_MD_ALL_OP_MODE_COOL:
                        return "Operation Mode Cool (all units)";
                    case SIG_MBS_MD_ALL_FANSPEED_AUTO:
                        return "Fan Speed Auto (all units)";
                    case SIG_MBS_MD_ALL_FANSPEED_LOW:
                        return "Fan Speed Low (all units)";
                    case SIG_MBS_MD_ALL_FANSPEED_MID:
                        return "Fan Speed Mid (all units)";
                    case SIG_MBS_MD_ALL_FANSPEED_HIGH:
                        return "Fan Speed High (all units)";
                    case SIG_MBS_MD_ALL_SWING_ON:
                        return "Swing On (all units)";
                    case SIG_MBS_MD_ALL_SWING_OFF:
                        return "Swing Off (all units)";
                    case SIG_MBS_MD_ALL_TEMP_SETPOINT:
                        return tempMode == MdTemperatureMode.CELSIUS ? "Temperature Setpoint (x10ºC) (all units)" : "Temperature Setpoint (x10ºF) (all units)";
                    case SIG_MBS_MD_ALL_OP_MODE_FORCE_ON:
                        return "Operating mode force On (all Units)";
                    case SIG_MBS_MD_ALL_OP_MODE_FORCE_OFF:
                        return "Operating mode force Off (all Units)";
                    case SIG_MBS_MD_ALL_REMOTE_CONTROL_LOCK_ON:
                        return "Remote control lock On (all units)";
                    case SIG_MBS_MD_ALL_REMOTE_CONTROL_LOCK_OFF:
                        return "Remote control lock Off (all units)";
                }
            }
            else
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_MD_IU_ON_OFF:
                        return "On/Off";
                    case SIG_MBS_MD_IU_OP_MODE:
                        return "Operation Mode";
                    case SIG_MBS_MD_IU_TEMP_SETPOINT:
                        return tempMode == MdTemperatureMode.CELSIUS ? "Temperature Setpoint (x10ºC)" : "Temperature Setpoint (x10ºF)";
                    case SIG_MBS_MD_IU_FANSPEED:
                        return "Fan Speed";
                    case SIG_MBS_MD_IU_VANE_POS_SWING:
                        return "Vane Position Swing";
                    case SIG_MBS_MD_IU_ROOM_TEMP:
                        return "Room Temperature (x10)";
                    case SIG_MBS_MD_IU_ERROR_CODE:
                        return "Unit Error Code";
                    case SIG_MBS_MD_IU_COMM_ERROR:
                        return "Communication Error IU";
                    case SIG_MBS_MD_IU_REMOTE_CTRL_LOCK:
                        return "Remote Control lock";
                    case SIG_MBS_MD_IU_FORCE_OP_MODE:
                        return "Force Operating mode";
                    case SIG_MBS_MD_IU_CONS_YESTERDAY:
                        return "Consumption Yesterday";
                    case SIG_MBS_MD_IU_CONS_TODAY:
                        return "Consumption Today";
                    case SIG_MBS_MD_IU_CONS_TOTAL:
                        return "Consumption Total";
                    case SIG_MBS_MD_IU_CONS_YESTERDAY_HEAT:
                        return "Consumption Yesterday Heat";
                    case SIG_MBS_MD_IU_CONS_TODAY_HEAT:
                        return "Consumption Today Heat";
                    case SIG_MBS_MD_IU_CONS_TOTAL_HEAT:
                        return "Consumption Total Heat";
                    case SIG_MBS_MD_IU_CONS_YESTERDAY_COOL:
                        return "Consumption Yesterday Cool";
                    case SIG_MBS_MD_IU_CONS_TODAY_COOL:
                        return "Consumption Today Cool";
                    case SIG_MBS_MD_IU_CONS_TOTAL_COOL:
                        return "Consumption Total Cool";
                }
            }
            return "";
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if ((projVersion == new Version("0.0.0.0")) || (projVersion < VersioningUtils.GetSWVersion()))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Deletes and then recreates the 18 global objects, and raises the save and grid-refresh
        /// events.
        /// </summary>
        public void InitializeGlobalSignals()
        {
            DeleteGlobalSignals();
            CreateGlobalSignals();
            UpdateNeedSave(string.Empty, new EventArgs());
            UpdateSignalsGridView(string.Empty, new EventArgs());
        }

        /// <summary>
        /// Conversions are rebuilt first, so the conversion ids new objects carry refer to the
        /// current operations. The full rebuild then runs, and the snapshotted enabled flags are
        /// restored.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();
            List<MbsObject> userMBSObjects = mInternal.MbsObjects.ToList();
            List<MdObject> userMDObjects = mExternal.MdObjects.ToList();
            InitializeSignals(mExternal.LinesList, new EventArgs());
            RestoreUserConfig(userMBSObjects, userMDObjects);
        }

        /// <summary>
        /// Slaves are rebuilt before any signal is created, because unit signals look up their
        /// slave in MbSlavesArray. Global objects are recreated before the lines so they take the
        /// first positions. sender must be a List&lt;MdLine&gt;.
        /// </summary>
        private void InitializeSignals(object sender, EventArgs e)
        {
            InitializeMbSlaves();
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            InitializeGlobalSignals();
            InitializeMDLines(sender, e);
        }

        private void InitializeMDLines(object sender, EventArgs e)
        {
            // The list and each line's unit list are copied, so the form's own lists are not the
            // ones this project stores.
            List<MdLine> listNewLines = (List<MdLine>)sender;
            this.mExternal.LinesList = listNewLines.ToList();
            for (int i = 0; i < listNewLines.Count; ++i)
            {
                MdLine line = listNewLines[i];
                line.UnitsList = listNewLines[i].UnitsList.ToList();
                this.mExternal.LinesList[i] = line;
                // Each line is rebuilt by position, with its index i passed in the event
                // arguments.
                this.InitializeMDLine(this.mExternal.LinesList[i], new MyEventArgs(i));
            }
        }

        private void InitializeMDLine(object sender, EventArgs e) // Lo primero que hacemos al llegar mensaje del Form
        {
            // 1. Get the new line from the data handled in Form.
            MdLine newLine = new MdLine((MdLine)sender);
            // Each call replaces the stored line, deletes every object of that line and creates
            // objects for each enabled unit; global objects are not touched.
            this.mExternal.LinesList[newLine.Index] = newLine;

            // 2. Delete the signals related to this line.
            foreach (MdObject mdObj in mExternal.MdObjects.Where(x => x.LineIndex == newLine.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                // Deleting in descending ConfigID order means each removal only shifts objects
                // after it, so the ConfigIDs still to be deleted remain valid list positions.
                this.DeleteObject(mdObj.ConfigID);
            }

            // 3. Create new signals.
            if (mExternal.LinesList[newLine.Index].Enabled)
            {
                foreach (MdUnit unit in mExternal.LinesList[newLine.Index].UnitsList)
                {
                    if (unit.Enabled)
                    {
                        this.CreateUnitSignals(newLine.Index, unit);
                    }
                }
            }
            this.UpdateSignalsGridView(String.Empty, e);
            this.UpdateNeedSave(String.Empty, e);
        }

        /// <summary>
        /// Objects are inserted at the position GetIdToInsert returns for the unit. Both layers'
        /// IncrementIdxConfig are called with configID - 1 and the count
        /// CreateIndoorSignalsWithParams will create. Both lists are then sorted by ConfigID, so
        /// the new objects fall into place and the two lists stay aligned.
        /// </summary>
        public void CreateUnitSignals(int lineIdx, MdUnit unit)
        {
            int configID = mExternal.GetIdToInsert(unit.Index, lineIdx);
            int signalsToAdd = GetSignalsToAdd();
            mInternal.IncrementIdxConfig(configID - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(configID - 1, signalsToAdd);
            this.CreateIndoorSignalsWithParams(lineIdx, unit, configID);
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.MdObjects = mExternal.MdObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Must equal the number of objects CreateIndoorSignalsWithParams creates per layer: 10
        /// base signals, plus either 3 PERCEATT consumption signals (13 in total) or 6 heat and
        /// cool consumption signals (16).
        /// </summary>
        private int GetSignalsToAdd()
        {
            if (mExternal.ConsumptionFunc.Enabled)
            {
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.PERCEATT)
                {
                    return 13;
                }
                else
                {
                    return 16;
                }
            }
            else
            {
                return 10;
            }
        }

        /// <summary>
        /// MBS objects are created first, then MD objects, restarting from the same offset so the
        /// n-th MBS object and the n-th MD object share a ConfigID. configID -1 appends after the
        /// current list. The slave index stays -1 unless the slave-address mode is MULTIPLE.
        /// </summary>
        private void CreateIndoorSignalsWithParams(int lineIdx, MdUnit unit, int configID = -1)
        {
            int idxConfigOffset;
            if (configID == -1)
                idxConfigOffset = mInternal.MbsObjects.Count;
            else
                idxConfigOffset = configID;

            int slaveIndex = -1;

            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                slaveIndex = GetSlaveIndex(unit);
            }

            // All base signals are 16-bit, with bit -1, fixed, not virtual, not general and
            // enabled. Read/write is 2 for the controllable signals and 0 for room temperature and
            // the error signals. The trailing 7, 9 and 8 are conversion ids matching operations
            // InitializeConversions creates.
            CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_ON_OFF, idxConfigOffset++, 16, 0, -1, 2, true, false, false, true, slaveIndex);
            CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_OP_MODE, idxConfigOffset++, 16, 0, -1, 2, true, false, false, true, slaveIndex, 7);
            CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_TEMP_SETPOINT, idxConfigOffset++, 16, 0, -1, 2, true, false, false, true, slaveIndex, 9);
            CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_FANSPEED, idxConfigOffset++, 16, 0, -1, 2, true, false, false, true, slaveIndex, 8);
            CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_VANE_POS_SWING, idxConfigOffset++, 16, 0, -1, 2, true, false, false, true, slaveIndex);
            CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_ROOM_TEMP, idxConfigOffset++, 16, 1, -1, 0, true, false, false, true, slaveIndex, 9);
            CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_ERROR_CODE, idxConfigOffset++, 16, 0, -1, 0, true, false, false, true, slaveIndex);
            CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_COMM_ERROR, idxConfigOffset++, 16, 0, -1, 0, true, false, false, true, slaveIndex);
            CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_REMOTE_CTRL_LOCK, idxConfigOffset++, 16, 0, -1, 2, true, false, false, true, slaveIndex);
            CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_FORCE_OP_MODE, idxConfigOffset++, 16, 0, -1, 2, true, false, false, true, slaveIndex);
            // Consumption objects are 32 bits wide and read/write 0. With KWH units they carry
            // conversion 10; otherwise they carry none (-1).
            if (mExternal.ConsumptionFunc.Enabled)
            {
                int conversion = mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? 10 : -1;
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.PERCEATT)
                {
                    this.CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_CONS_YESTERDAY, idxConfigOffset++, 32, 0, -1, 0, true, false, false, true, slaveIndex, conversion);
                    this.CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_CONS_TODAY, idxConfigOffset++, 32, 0, -1, 0, true, false, false, true, slaveIndex, conversion);
                    this.CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_CONS_TOTAL, idxConfigOffset++, 32, 0, -1, 0, true, false, false, true, slaveIndex, conversion);
                }
                else
                {
                    this.CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_CONS_YESTERDAY_HEAT, idxConfigOffset++, 32, 0, -1, 0, true, false, false, true, slaveIndex, conversion);
                    this.CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_CONS_TODAY_HEAT, idxConfigOffset++, 32, 0, -1, 0, true, false, false, true, slaveIndex, conversion);
                    this.CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_CONS_TOTAL_HEAT, idxConfigOffset++, 32, 0, -1, 0, true, false, false, true, slaveIndex, conversion);
                    this.CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_CONS_YESTERDAY_COOL, idxConfigOffset++, 32, 0, -1, 0, true, false, false, true, slaveIndex, conversion);
                    this.CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_CONS_TODAY_COOL, idxConfigOffset++, 32, 0, -1, 0, true, false, false, true, slaveIndex, conversion);
                    this.CreateMDMBSObject(lineIdx, unit.Index, SIG_MBS_MD_IU_CONS_TOTAL_COOL, idxConfigOffset++, 32, 0, -1, 0, true, false, false, true, slaveIndex, conversion);
                }
            }

            if (configID == -1)
                idxConfigOffset = mExternal.MdObjects.Count;
            else
                idxConfigOffset = configID;

            // The MD side reuses the same ConfigIDs. The number after the three flags differs per
            // signal, for example 0 for ON_OFF and 20 for ERROR_CODE. The signals with an MBS
            // conversion id pass that id, and true, as the last two arguments.
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, true, true, 0, SIG_MBS_MD_IU_ON_OFF);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, true, true, 1, SIG_MBS_MD_IU_OP_MODE, 7, true);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, true, true, 2, SIG_MBS_MD_IU_TEMP_SETPOINT, 9, true);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, true, true, 3, SIG_MBS_MD_IU_FANSPEED, 8, true);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, true, true, 4, SIG_MBS_MD_IU_VANE_POS_SWING);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, true, true, 5, SIG_MBS_MD_IU_ROOM_TEMP, 9, true);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, true, true, 20, SIG_MBS_MD_IU_ERROR_CODE);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, true, true, 25, SIG_MBS_MD_IU_COMM_ERROR);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, true, true, 19, SIG_MBS_MD_IU_REMOTE_CTRL_LOCK);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, true, true, 18, SIG_MBS_MD_IU_FORCE_OP_MODE);
            if (mExternal.ConsumptionFunc.Enabled)
            {
                int conversion = mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? 10 : -1;
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.PERCEATT)
                {
                    // Consumption MD objects pass false as the second flag, unlike the control and
                    // status objects above. They also carry the same unit-dependent conversion as
                    // their MBS counterparts.
                    mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, false, true, 37, SIG_MBS_MD_IU_CONS_YESTERDAY, conversion, true);
                    mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, false, true, 36, SIG_MBS_MD_IU_CONS_TODAY, conversion, true);
                    mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, false, true, 35, SIG_MBS_MD_IU_CONS_TOTAL, conversion, true);
                }
                else
                {
                    mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, false, true, 31, SIG_MBS_MD_IU_CONS_YESTERDAY_HEAT, conversion, true);
                    mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, false, true, 30, SIG_MBS_MD_IU_CONS_TODAY_HEAT, conversion, true);
                    mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, false, true, 29, SIG_MBS_MD_IU_CONS_TOTAL_HEAT, conversion, true);
                    mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, false, true, 34, SIG_MBS_MD_IU_CONS_YESTERDAY_COOL, conversion, true);
                    mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, false, true, 33, SIG_MBS_MD_IU_CONS_TODAY_COOL, conversion, true);
                    mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, lineIdx, unit.Index, false, false, true, 32, SIG_MBS_MD_IU_CONS_TOTAL_COOL, conversion, true);
                }
            }
        }

        private int GetSlaveIndex(MdUnit unit)
        {
            if (unit != null)
            {
                int slaveAddress = mExternal.LinesList[0].UnitsList.Where(x => x.Enabled == true).ToList().FindIndex(x => x.Index == unit.Index) + 1 + mInternal.SlaveNumber;

                return mInternal.MbSlavesArray.FindIndex(x => x.Address == slaveAddress);
            }
            return 0;
        }

        /// <summary>
        /// Global objects are the ones with line and unit -1. They are deleted highest ConfigID
        /// first, so the remaining ConfigIDs stay valid positions.
        /// </summary>
        private void DeleteGlobalSignals()
        {
            foreach (MdObject mdObj in mExternal.MdObjects.Where(x => x.LineIndex == -1 && x.UnitIndex == -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                this.DeleteObject(mdObj.ConfigID);
            }
        }

        /// <summary>
        /// Position 0 puts the global objects at the top of both lists. GetSignalsToAddBroadcast
        /// returns 18, the number CreateGlobalSignalsWithParams creates, so the two must change
        /// together.
        /// </summary>
        public void CreateGlobalSignals()
        {
            int configID = CalculteIdToInsertBroadcast();
            int signalsToAdd = GetSignalsToAddBroadcast();
            mInternal.IncrementIdxConfig(configID - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(configID - 1, signalsToAdd);
            this.CreateGlobalSignalsWithParams(configID);
            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.MdObjects = mExternal.MdObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// In MULTIPLE mode, GetSlaveIndex(null) places the global objects on slave 0. They are
        /// 16-bit, read/write 1, fixed and general. Each trailing number selects a one-entry
        /// remapping from InitializeConversions that turns the written 1 into a single value:
        /// ALL_OFF uses id 1, whose remapping pairs 1 with 0, and ALL_FANSPEED_HIGH uses id 5,
        /// pairing 1 with 5.
        /// </summary>
        private void CreateGlobalSignalsWithParams(int position)
        {
            int idxConfigOffset;
            if (position == -1)
                idxConfigOffset = mInternal.MbsObjects.Count;
            else
                idxConfigOffset = position;

            int slaveIndex = -1;

            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                slaveIndex = GetSlaveIndex(null);
            }

            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_ON, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 0);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_OFF, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 1);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_OP_MODE_AUTO, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 1);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_OP_MODE_HEAT, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 0);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_OP_MODE_DRY, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 2);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_OP_MODE_FAN, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 3);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_OP_MODE_COOL, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 4);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_FANSPEED_AUTO, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 1);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_FANSPEED_LOW, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 3);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_FANSPEED_MID, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 4);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_FANSPEED_HIGH, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 5);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_SWING_ON, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 6);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_SWING_OFF, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 1);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_TEMP_SETPOINT, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 9);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_OP_MODE_FORCE_ON, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 0);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_OP_MODE_FORCE_OFF, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 1);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_REMOTE_CONTROL_LOCK_ON, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 0);
            this.CreateMDMBSObject(-1, -1, SIG_MBS_MD_ALL_REMOTE_CONTROL_LOCK_OFF, idxConfigOffset++, 16, 0, -1, 1, true, false, true, true, slaveIndex, 1);

            if (position == -1)
                idxConfigOffset = mInternal.MbsObjects.Count;
            else
                idxConfigOffset = position;

            // MD side of the global objects: line and unit -1, third flag false. Related commands
            // share a number, for example all four fan-speed commands use 2 and both swing
            // commands use 4.
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 0, SIG_MBS_MD_ALL_ON);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 0, SIG_MBS_MD_ALL_OFF);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 1, SIG_MBS_MD_ALL_OP_MODE_AUTO);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 1, SIG_MBS_MD_ALL_OP_MODE_HEAT);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 1, SIG_MBS_MD_ALL_OP_MODE_DRY);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 1, SIG_MBS_MD_ALL_OP_MODE_FAN);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 1, SIG_MBS_MD_ALL_OP_MODE_COOL);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 2, SIG_MBS_MD_ALL_FANSPEED_AUTO);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 2, SIG_MBS_MD_ALL_FANSPEED_LOW);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 2, SIG_MBS_MD_ALL_FANSPEED_MID);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 2, SIG_MBS_MD_ALL_FANSPEED_HIGH);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 4, SIG_MBS_MD_ALL_SWING_ON);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 4, SIG_MBS_MD_ALL_SWING_OFF);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 3, SIG_MBS_MD_ALL_TEMP_SETPOINT);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 5, SIG_MBS_MD_ALL_OP_MODE_FORCE_ON);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 5, SIG_MBS_MD_ALL_OP_MODE_FORCE_OFF);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 6, SIG_MBS_MD_ALL_REMOTE_CONTROL_LOCK_ON);
            mExternal.CreateMDObject(idxConfigOffset, idxConfigOffset++, -1, -1, false, true, false, 6, SIG_MBS_MD_ALL_REMOTE_CONTROL_LOCK_OFF);
        }

        /// <summary>
        /// One call creates one MBS object whose ConfigID and position both equal idxConfigOffset.
        /// Its active flag comes from AddressesStorer for this unit and signal, and its address
        /// from GetAddressFromSignal. Its description combines the name and allowed values for the
        /// current temperature mode.
        /// </summary>
        private void CreateMDMBSObject(int lineIdx, int unitIdx, int idxSignal, int idxConfigOffset, int lenBits, int format, int bit, int readWrite, bool isFixed, bool isVirtual, bool isGeneral, bool enabled, int slaveIndex, int conversionID = -1, bool conversionInverted = false)
        {
            bool isActive = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, unitIdx, -1, lineIdx);
            int mainRegAddr = GetAddressFromSignal(idxSignal, unitIdx, slaveIndex);

            mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset, GetSignalName(unitIdx, idxSignal, mExternal.TemperatureMode) + " " + GetAllowedValues(unitIdx, idxSignal, mExternal.TemperatureMode), isActive, lenBits, format, mainRegAddr, bit, readWrite, isFixed, isVirtual, isGeneral, conversionID, conversionInverted, slaveIndex);
        }

        /// <summary>
        /// Global signals return their own spec index, 0 to 17; an unknown global index returns 0.
        /// For unit signals, alignVar gives each 32-bit consumption value two addresses: spec 10
        /// gives 10, 11 gives 12, 12 gives 14 and so on up to 18, which gives 26. Without a slave
        /// the unit's block starts at (unitIdx + 1) × 100, so unit 2's CONS_TODAY is 312. With a
        /// slave, only the offset (12) is returned.
        /// </summary>
        private int GetAddressFromSignal(int signalIndex, int unitIdx, int slaveIndex)
        {
            int alignVar = 0;
            if (unitIdx == -1)
            {
                switch (signalIndex)
                {
                    case SIG_MBS_MD_ALL_ON:
                        return SIG_MBS_MD_ALL_ON;
                    case SIG_MBS_MD_ALL_OFF:
                        return SIG_MBS_MD_ALL_OFF;
                    case SIG_MBS_MD_ALL_OP_MODE_AUTO:
                        return SIG_MBS_MD_ALL_OP_MODE_AUTO;
                    case SIG_MBS_MD_ALL_OP_MODE_HEAT:
                        return SIG_MBS_MD_ALL_OP_MODE_HEAT;
                    case SIG_MBS_MD_ALL_OP_MODE_DRY:
                        return SIG_MBS_MD_ALL_OP_MODE_DRY;
                    case SIG_MBS_MD_ALL_OP_MODE_FAN:
                        return SIG_MBS_MD_ALL_OP_MODE_FAN;
                    case SIG_MBS_MD_ALL_OP_MODE_COOL:
                        return SIG_MBS_MD_ALL_OP_MODE_COOL;
                    case SIG_MBS_MD_ALL_FANSPEED_AUTO:
                        return SIG_MBS_MD_ALL_FANSPEED_AUTO;
                    case SIG_MBS_MD_ALL_FANSPEED_LOW:
                        return SIG_MBS_MD_ALL_FANSPEED_LOW;
                    case SIG_MBS_MD_ALL_FANSPEED_MID:
                        return SIG_MBS_MD_ALL_FANSPEED_MID;
                    case SIG_MBS_MD_ALL_FANSPEED_HIGH:
                        return SIG_MBS_MD_ALL_FANSPEED_HIGH;
                    case SIG_MBS_MD_ALL_SWING_ON:
                        return SIG_MBS_MD_ALL_SWING_ON;
                    case SIG_MBS_MD_ALL_SWING_OFF:
                        return SIG_MBS_MD_ALL_SWING_OFF;
                    case SIG_MBS_MD_ALL_TEMP_SETPOINT:
                        return SIG_MBS_MD_ALL_TEMP_SETPOINT;
                    case SIG_MBS_MD_ALL_OP_MODE_FORCE_ON:
                        return SIG_MBS_MD_ALL_OP_MODE_FORCE_ON;
                    case SIG_MBS_MD_ALL_OP_MODE_FORCE_OFF:
                        return SIG_MBS_MD_ALL_OP_MODE_FORCE_OFF;
                    case SIG_MBS_MD_ALL_REMOTE_CONTROL_LOCK_ON:
                        return SIG_MBS_MD_ALL_REMOTE_CONTROL_LOCK_ON;
                    case SIG_MBS_MD_ALL_REMOTE_CONTROL_LOCK_OFF:
                        return SIG_MBS_MD_ALL_REMOTE_CONTROL_LOCK_OFF;
                }
            }
            else
            {
                switch (signalIndex)
                {
                    case SIG_MBS_MD_IU_CONS_TODAY:
                        alignVar = 1;
                        break;
                    case SIG_MBS_MD_IU_CONS_TOTAL:
                        alignVar = 2;
                        break;
                    case SIG_MBS_MD_IU_CONS_YESTERDAY_HEAT:
                        alignVar = 3;
                        break;
                    case SIG_MBS_MD_IU_CONS_TODAY_HEAT:
                        alignVar = 4;
                        break;
                    case SIG_MBS_MD_IU_CONS_TOTAL_HEAT:
                        alignVar = 5;
                        break;
                    case SIG_MBS_MD_IU_CONS_YESTERDAY_COOL:
                        alignVar = 6;
                        break;
                    case SIG_MBS_MD_IU_CONS_TODAY_COOL:
                        alignVar = 7;
                        break;
                    case SIG_MBS_MD_IU_CONS_TOTAL_COOL:
                        alignVar = 8;
                        break;
                    default:
                        alignVar = 0;
                        break;
                }
                if (slaveIndex == -1)   // The registers must be 100,101,102... * IUIndex up until 1700.
                {
                    return ((unitIdx + 1) * 100) + (signalIndex + alignVar);
                }
                else
                {
                    return signalIndex + alignVar;
                }
            }
            return alignVar;
        }

        private int CalculteIdToInsert(int lineIdx, int selectedUnit)
        {
            List<MdObject> lineUnits = mExternal.MdObjects.Where(x => x.LineIndex == lineIdx && x.UnitIndex < selectedUnit).ToList();
            if (lineUnits.Count == 0)
            {
                return 0;
            }
            return lineUnits.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        private int CalculteIdToInsertBroadcast()
        {
            // Global objects are always inserted at position 0.
            return 0;
        }

        /// <summary>
        /// Names and allowed-value texts depend on the temperature mode, so every signal is rebuilt
        /// and the snapshotted enabled flags are restored.
        /// </summary>
        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            mExternal.TemperatureMode = (MdTemperatureMode)sender;
            List<MbsObject> userMBSObjects = mInternal.MbsObjects.ToList();
            List<MdObject> userMDObjects = mExternal.MdObjects.ToList();
            this.InitializeSignals(mExternal.LinesList, new EventArgs());
            this.RestoreUserConfig(userMBSObjects, userMDObjects);
            this.UpdateNeedSave(string.Empty, e);
        }

        private void ModifyLineNoUpdate(object sender, EventArgs e)
        {
            // Stores the edited line without touching any signal; only a save is flagged.
            MdLine newLine = new MdLine((MdLine)sender);
            this.mExternal.LinesList[newLine.Index] = newLine;
            this.UpdateNeedSave(string.Empty, e);
        }

        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs myArgs = (MyEventArgs)e;
            // Unlike AddRemoveUnit and ModifyUnit, this stores the sender object itself, not a new
            // MdUnit built from it. No signal is rebuilt.
            MdUnit newUnit = (MdUnit)sender;
            int lineIdx = (int)myArgs.Args[0];
            int unitIdx = (int)myArgs.Args[1];
            if (JalvirixMD.MDUnitsEqual(newUnit, this.mExternal.LinesList[lineIdx].UnitsList[unitIdx]))
            {
                return;
            }
            this.mExternal.LinesList[lineIdx].UnitsList[unitIdx] = newUnit;
            this.UpdateNeedSave(string.Empty, e);
        }

        void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            ConsumptionFunction newdata = new ConsumptionFunction((ConsumptionFunction)sender);
            // True when enabled state, signal mode and units all match the stored settings.
            // Signals are rebuilt only when one of them differs, because those three decide which
            // consumption objects exist and which conversion they carry.
            bool needUpdateSignals = (this.mExternal.ConsumptionFunc.Enabled == newdata.Enabled && this.mExternal.ConsumptionFunc.SignalMode == newdata.SignalMode && this.mExternal.ConsumptionFunc.Units == newdata.Units);
            // A new ConsumptionFunction is built from the sender, so the stored settings are a
            // separate instance from the form's.
            this.mExternal.ConsumptionFunc = new ConsumptionFunction((ConsumptionFunction)sender);
            if (!needUpdateSignals)
            {
                InitializeAndRestore();
            }
            this.UpdateNeedSave(String.Empty, e);
        }
        private void DeleteUnitSignals(int lineIdx, MdUnit unit)
        {
            // Removes every object of one unit on one line, highest ConfigID first, so the
            // remaining ConfigIDs stay valid positions.
            foreach (MdObject mdObj in mExternal.MdObjects.Where(x => x.LineIndex == lineIdx && x.UnitIndex == unit.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                this.DeleteObject(mdObj.ConfigID);
            }
        }

        private int GetSignalsToAddBroadcast()
        {
            // The constant's value, 18, equals the number of global objects
            // CreateGlobalSignalsWithParams creates.
            return SIG_MBS_MD_IU_CONS_TOTAL_COOL;
        }
        #endregion
        #endregion

        // ------------------- SPECIFIC -----------------------

        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            // A border is drawn where the unit index changes between objIndex and lastIndex, for
            // example between the last global object (unit -1) and a unit's first object. objIndex
            // equal to the object count returns false, and any lookup error is logged and treated
            // as false.
            try
            {
                if (objIndex == mExternal.MdObjects.Count) { return false; }    // To include the last border

                if (mExternal.MdObjects[objIndex].UnitIndex != mExternal.MdObjects[lastIndex].UnitIndex)
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }
        }

        /// <summary>
        /// Checks the correctness of the row after it is changed
        /// usefull for interdependencies
        /// </summary>
        /// <param name="tempDataRow">Row to be checked.</param>
        /// <param name="isCorrect">Bool to store wether the check is correct or not.</param>
        /// <returns></returns>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            // The internal layer checks the changed row and may return an adjusted row; isCorrect
            // carries its verdict.
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Checks the correctness of the row after it is changed
        /// usefull for interdependencies
        /// </summary>
        /// <param name="tempDataRow">Row to be checked.</param>
        /// <param name="isCorrect">Bool to store wether the check is correct or not.</param>
        /// <returns></returns>
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            // The external layer checks the changed row and may return an adjusted row; isCorrect
            // carries its verdict.
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Validates the row before the value is applied.
        /// </summary>
        /// <param name="colIndex">The column index of the cell.</param>
        /// <param name="rowIndex">The row index of the cell.</param>
        /// <param name="formattedValue"></param>
        /// <param name="errorMessage">Text Message for the ToolTip.</param>
        /// <returns>Wether is is correct or not.</returns>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            // Internal columns are checked with their own index. External columns are shifted back
            // by the internal count: with 10 internal columns, grid column 12 is external column
            // 2. Columns beyond both layers are accepted.
            errorMessage = "";
            RowValidation info;
            if (colIndex < mInternal.ColumnsCount)
            {
                //Internal
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out info);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                //External
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out info);
            }
            return true;
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // With HideDisabledRows set, a row is shown only when both its MD device and its MBS
            // object are enabled. objCfgId is used as a list position in both layers.
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.MdObjects[objCfgId]) && mInternal.MbsObjects[objCfgId].IsEnabled;
            }
            else
            {
                row.Visible = true;
            }
        }

        /// <summary>
        /// Gets the external form.
        /// </summary>
        /// <returns>External layer form.</returns>
        public override Form GetExternalForm()
        {
            // Returns the external layer's form; LoadExternalForm casts it to frmExternalMD.
            return mExternal.GetMyForm();
        }

        /// <summary>
        /// Gets the internal form.
        /// </summary>
        /// <returns>Internal layer form.</returns>
        public override Form GetInternalForm()
        {
            // Returns the internal layer's form; LoadInternalForm casts it to frmInternalMBS.
            return mInternal.GetMyForm();
        }
        /// <summary>
        /// The two snapshots are index-aligned, so _userMDObjects[i] identifies the MD object of
        /// _userMBSObjects[i]. A new MD object with the same line, unit, spec index and signal
        /// index receives the old enabled flag on the MBS object at its position. Old signals
        /// without a match are dropped, and new signals keep their created defaults.
        /// </summary>
        private void RestoreUserConfig(List<MbsObject> _userMBSObjects, List<MdObject> _userMDObjects)
        {
            for (int i = 0; i < _userMBSObjects.Count; i++)
            {
                int idxConfig = mExternal.MdObjects.FindIndex(x => x.LineIndex == _userMDObjects[i].LineIndex && x.UnitIndex == _userMDObjects[i].UnitIndex && x.SignalSpecIndex == _userMDObjects[i].SignalSpecIndex && x.SignalIndex == _userMDObjects[i].SignalIndex);
                MbsObject tempObj;
                if (idxConfig != -1)
                {
                    tempObj = new MbsObject(mInternal.MbsObjects[idxConfig]);
                    tempObj.IsEnabled = _userMBSObjects[i].IsEnabled;
                    mInternal.MbsObjects[idxConfig] = tempObj;
                }
            }
        }
        /// <summary>
        /// Operations 0 to 8 are lookup remaps bound to remappings 0 to 8, and operations 9 to 11
        /// are arithmetic. These ids are the conversion ids the signal creators pass, so
        /// renumbering here changes which objects use which conversion.
        /// </summary>
        public void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();

            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 3, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 4, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.LUT_REMAP, 5, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.LUT_REMAP, 6, 4, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(7, ConversionType.LUT_REMAP, 7, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(8, ConversionType.LUT_REMAP, 8, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(9, ConversionType.ARITH, -1, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(10, ConversionType.ARITH, 3, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(11, ConversionType.ARITH, -3, 1, 0, 0));

            // Remappings 0 to 6 each hold one pair that maps the written 1 to a single value; they
            // serve the global command objects.
            mRemappings.Clear();
            mRemappings.Add(JalvirixConversion.CreateRemapping(
                0,
                1,
                0, 0,
                new float[1] { 1 },
                new float[1] { 1 }));   // Cond: 1 / Attr: 1

            mRemappings.Add(JalvirixConversion.CreateRemapping(
                1,
                1,
                0, 0,
                new float[1] { 1 },
                new float[1] { 0 }));   // Cond: 1 / Attr: 0

            mRemappings.Add(JalvirixConversion.CreateRemapping(
                2,
                1,
                0, 0,
                new float[1] { 1 },
                new float[1] { 2 }));   // Cond: 1 / Attr: 2

            mRemappings.Add(JalvirixConversion.CreateRemapping(
                3,
                1,
                0, 0,
                new float[1] { 1 },
                new float[1] { 3 }));   // Cond: 1 / Attr: 3

            mRemappings.Add(JalvirixConversion.CreateRemapping(
                4,
                1,
                0, 0,
                new float[1] { 1 },
                new float[1] { 4 }));   // Cond: 1 / Attr: 4

            mRemappings.Add(JalvirixConversion.CreateRemapping(
                5,
                1,
                0, 0,
                new float[1] { 1 },
                new float[1] { 5 }));

            mRemappings.Add(JalvirixConversion.CreateRemapping(
                6,
                1,
                0, 0,
                new float[1] { 1 },
                new float[1] { 10 }));

            // Remapping 7 pairs 0 with 1, 1 with 4, 2 with 3, 3 with 2 and 4 with 0, covering the
            // five values of the per-unit operation-mode signal, which uses operation 7.
            mRemappings.Add(JalvirixConversion.CreateRemapping(
                7,
                5,
                0, 0,
                new float[5] { 0, 1, 2, 3, 4 },
                new float[5] { 1, 4, 3, 2, 0 }));

            // Remapping 8 pairs 0 with 0, 1 with 3, 2 with 4 and 3 with 5, covering the four
            // values of the per-unit fan-speed signal, which uses operation 8.
            mRemappings.Add(JalvirixConversion.CreateRemapping(
                8,
                4,
                0, 0,
                new float[4] { 0, 1, 2, 3 },
                new float[4] { 0, 3, 4, 5 }));
        }

        public override int[] GetInternalIdxToHide()
        {
            return new int[1] { 8 };
        }

        internal override bool GetEnabledResetConsumptions()
        {
            // Resetting consumptions is offered only when the consumption function is on and its
            // restart option is enabled.
            return mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.EnableRestartConsumption;
        }

        public override bool HasGatewayImage
        {
            get
            {
                return true;
            }
        }

        public override bool HasModelSelector
        {
            get
            {
                // _isCarrier projects hide the model selector; all others show it.
                if (_isCarrier)
                {
                    return false;
                }
                return true;
            }
        }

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

        public override string GetImagePath  // Only if gateway.img is used
        {
            get
            {
                return null;
            }
        }

        public override string[] GetInformationGateway  // Only if gateway.img is used
        {
            get
            {
                return new string[] { "*Some extra features are only available for S700 products" };
            }
        }

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // The license list comes from the external layer for this project's platform.
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // _isCarrier projects offer a single order code; the others offer six.
            if(this._isCarrier)
            {
                return new string[] {
                    "IN770CARXXSO038"
                };
            }
            return new string[] {
                    "IN770AIRXXSO000",  // Small
                    "IN770AIR00SO000",   // Ext Small
                    "IN770AIR00MO000",    // Ext Medium
                    "IN770MIDXXSO000",   // Small
                    "IN770MID00SO000",    // Ext Small
                    "IN770MID00MO000"     // Ext Medium
                };
        }

        public override bool NeedInfoAboutImageSlug(out string slugInfo)
        {
            slugInfo = "";
            // _isCarrier projects add a suffix to the image slug and report that they did; the
            // others return false with an empty suffix.
            if (this._isCarrier)
            {
                slugInfo = "-car";
                return true;
            }
            return false;
        }
    }
}
