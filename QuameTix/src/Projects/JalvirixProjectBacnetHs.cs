/*
 * Builds and maintains a gateway project that pairs a BACnet server object list (mInternal) with
 * an HS-side signal list (mExternal). It covers five broadcast signals, per-outdoor-unit blocks
 * and per-indoor-unit blocks, and keeps BacObjects and HsObjects parallel so that list position
 * equals ConfigID. Unit and mode events from the external form delete blocks and recreate them:
 * IncrementIdxConfig opens a ConfigID gap, matching BACnet and HS objects are created inside it,
 * and both lists are re-sorted. BACnet names, instances and allowed-value texts are derived from
 * unit, outdoor index and signal constant, and user-edited instances are kept in AddressesStorer.
 * Before the XBL build, PreXBLActions copies active rows into enabled lists, sorts them by
 * ObjectID and rewrites external IDs for HLINK or CSNET. Grid, validation and live-value methods
 * split each row at the internal column count.
 */
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.HS;
using QuameTix.Protocols.MB;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using System.Xml;
using QuameTix.Projects.Internal_BAC;
using QuameTix.Protocols.BAC.Internal;

namespace QuameTix.Projects
{
    public class JalvirixProjectBacnetHs : IntesisProject
    {
        #region CONSTANTS
        /// <summary>
        /// Broadcast signal indices, used as idxSignal and SignalSpecIndex for objects that have
        /// neither a unit nor an outdoor index. They overlap numerically with the outdoor and
        /// indoor sets below, so every switch on a signal index first picks the group from the unit
        /// and the outdoor index. FANSPEED and FANSPEED_CSNET are alternatives, and
        /// CreateSignalsWithParamsBroadcast creates only one of them, chosen by working mode.
        /// </summary>
        private const int SIG_BAC_HI_GLOBAL_ONOFF = 0;
        private const int SIG_BAC_HI_GLOBAL_MODE = 1;
        private const int SIG_BAC_HI_GLOBAL_FANSPEED = 2;
        private const int SIG_BAC_HI_GLOBAL_VANEPOS = 3;
        private const int SIG_BAC_HI_GLOBAL_SETPOINT = 4;
        private const int SIG_BAC_HI_GLOBAL_FANSPEED_CSNET = 5;
        /// <summary>
        /// Outdoor-unit signal indices, restarting at 0. In HLINK mode CreateThisOUSignals creates
        /// all eight for each outdoor unit. Other modes create only REALFREQ_S, which is why
        /// CreateOUSignals opens a gap of 8 or 1.
        /// </summary>
        private const int SIG_BAC_HI_OU_AIRTEMP_S = 0;
        private const int SIG_BAC_HI_OU_TOPTEMP_S = 1;
        private const int SIG_BAC_HI_OU_REALFREQ_S = 2;
        private const int SIG_BAC_HI_OU_CURRENT_S = 3;
        private const int SIG_BAC_HI_OU_VALVEOPEN_S = 4;
        private const int SIG_BAC_HI_OU_DISCHPRESS_S = 5;
        private const int SIG_BAC_HI_OU_SUCTPRESS_S = 6;
        private const int SIG_BAC_HI_OU_COMERROR = 7;
        /// <summary>
        /// Indoor-unit signal indices, 0..39, used for every object tied to a unit. _S and _C
        /// entries come in pairs, and both halves of a pair get the same per-signal number in the
        /// HS objects built by CreateSignalsWithParams. Outside HLINK mode, the two _CSNET
        /// fan-speed entries replace FANSPEED_S and FANSPEED_C.
        /// </summary>
        private const int SIG_BAC_HI_ONOFF_S = 0;
        private const int SIG_BAC_HI_ONOFF_C = 1;
        private const int SIG_BAC_HI_MODE_S = 2;
        private const int SIG_BAC_HI_MODE_C = 3;
        private const int SIG_BAC_HI_SETPOINT_S = 4;
        private const int SIG_BAC_HI_SETPOINT_C = 5;
        private const int SIG_BAC_HI_FANSPEED_S = 6;
        private const int SIG_BAC_HI_FANSPEED_C = 7;
        private const int SIG_BAC_HI_VANEPOS_S = 8;
        private const int SIG_BAC_HI_VANEPOS_C = 9;
        private const int SIG_BAC_HI_REMOTETEMP = 10;
        private const int SIG_BAC_HI_INLETTEMP = 11;
        private const int SIG_BAC_HI_OUTLETTEMP = 12;
        private const int SIG_BAC_HI_GASPIPE = 13;
        private const int SIG_BAC_HI_LIQUIDPIPE = 14;
        private const int SIG_BAC_HI_ERRORCODE = 15;
        private const int SIG_BAC_HI_FILTERSIGN = 16;
        private const int SIG_BAC_HI_FILTERRESET = 17;
        private const int SIG_BAC_HI_COMMSTATUS = 18;
        private const int SIG_BAC_HI_ALLOW_ONOFF_RC_S = 19;
        private const int SIG_BAC_HI_ALLOW_ONOFF_RC_C = 20;
        private const int SIG_BAC_HI_ALLOW_MODE_RC_S = 21;
        private const int SIG_BAC_HI_ALLOW_MODE_RC_C = 22;
        private const int SIG_BAC_HI_ALLOW_SETPOINT_RC_S = 23;
        private const int SIG_BAC_HI_ALLOW_SETPOINT_RC_C = 24;
        private const int SIG_BAC_HI_ALLOW_FAN_RC_S = 25;
        private const int SIG_BAC_HI_ALLOW_FAN_RC_C = 26;
        private const int SIG_BAC_HI_TYPE = 27;
        private const int SIG_BAC_HI_ADDRESS = 28;
        private const int SIG_BAC_HI_SYSADDRESS = 29;
        private const int SIG_BAC_HI_DEHUM = 30;
        private const int SIG_BAC_HI_DEHUM_CORRECT_S = 31;
        private const int SIG_BAC_HI_DEHUM_CORRECT_C = 32;
        private const int SIG_BAC_HI_COMP_STOPCAUSE = 33;
        private const int SIG_BAC_HI_VALVE_OPEN = 34;
        private const int SIG_BAC_HI_OPCONDITION = 35;
        private const int SIG_BAC_HI_SW_TEMP = 36;
        private const int SIG_BAC_HI_SW_CONFIG = 37;
        private const int SIG_BAC_HI_FANSPEED_S_CSNET = 38;
        private const int SIG_BAC_HI_FANSPEED_C_CSNET = 39;
        public const int MAX_LENGTH_STATETEXT = 24;
        public const int MAX_LENGTH_STRING = 32;
        public const int MAX_LENGTH_PWD = 20;
        #endregion CONSTANTS
        #region VARIABLES
        /// <summary>
        /// BACnet side of the project. Its BacObjects list moves in step with mExternal.HsObjects:
        /// position i in both lists describes the same signal, and that signal's ConfigID is i.
        /// Every insert and delete in this class touches both lists at the same position.
        /// </summary>
        public InternalBacNet mInternal { get; set; }
        /// <summary>
        /// HS side of the project. Besides HsObjects it holds UnitList, the working mode and the
        /// temperature mode. These decide how many signals each unit gets, which units and state
        /// texts they use, and which conversion tables apply.
        /// </summary>
        public ExternalHs mExternal { get; set; }
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;
        /// <summary>
        /// Communication object stored by InitializeExternalComms and handed to the external form
        /// by LoadExternalConfigOptions. It keeps its default null until InitializeExternalComms
        /// runs.
        /// </summary>
        private SelroTor.V6CommObject _mComm;
        /// <summary>
        /// Set once in the constructor from the external protocol. It selects the application ID,
        /// 0-based instead of 1-based names, the order code, the license display, the enabled state
        /// of the working-mode control, and the version check in CheckBWCompatibility.
        /// </summary>
        private bool _isHitachi = false;
        private int CalculteIdToInsertBroadcast;

        /// <summary>
        /// Returns one of two application IDs depending on _isHitachi. Nothing in this class
        /// changes the flag after construction, so the ID is fixed for the project's lifetime.
        /// </summary>
        public override AppId ApplicationID
        {
            get
            {
                if (_isHitachi)
                {
                    return AppId.HI_AC_BAC;
                }
                else
                {
                    return AppId.HS_AC_BAC;
                }
            }
        }

        #endregion VARIABLES
        #region MAIN_FUNCTIONS
        /// <summary>
        /// Wires mInternal's four events to the local forwarders. UpdateSignalsGridViewInternal and
        /// UpdateSignalsGridView both end in UpdateSignals, so either one refreshes the whole grid.
        /// AddressesStorer starts empty. Entries are added when a row is saved through
        /// UpdateObjectsFromRowInfo, and switching to FIXED instance mode empties it again.
        /// </summary>
        public JalvirixProjectBacnetHs(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalBacNet(initializeForm);
            mInternal.UpdateSignalsGridViewInternal += new EventHandler(UpdateSignals);
            mInternal.UpdateObjectInDataGridView += new EventHandler(UpdateThisSignal);
            mInternal.UpdateNeedSave += new EventHandler(UpdateNeedSaveProtocol);
            mInternal.UpdateSignalsGridView += new EventHandler(UpdateSignals);
            // The external protocol decides between the Hitachi and the other variant. This choice
            // drives application ID, naming base and order code.
            _isHitachi = (_external == External_Protocol.HITACHI)? true:false;
            // mExternal is created only after _isHitachi is known, because the flag is passed to
            // its constructor.
            mExternal = new ExternalHs(_isHitachi, initializeForm);
            // OEM code 0 is always registered.
            OemCodes.Add(0);
        }

        public override bool HasS700ProjectAvailable => true;

        public override Boolean WiringDiagramAllowed()
        {
            return true;
        }

        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// The HLINK preparation always runs first, because it builds the enabled lists. CSNET then
        /// overwrites the external IDs, and other modes just switch CSNET off.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            if (PreXBLActionsHlink(out messageError))
            {
                if (mExternal.WorkingMode == HsConfigMode.CSNET)
                {
                    return PreXBLActionsCsnet(out messageError);
                }
                else
                {
                    // Every non-CSNET build clears CsnetConfig.Enabled, whatever it held before.
                    // CSNET builds leave it to PreXBLActionsCsnet.
                    mExternal.CsnetConfig.Enabled = false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs only after PreXBLActionsHlink has succeeded. EnabledBacObjects therefore already
        /// holds the active objects sorted by ObjectID and carrying HS external IDs, and this step
        /// overwrites each ExternalID for CSNET addressing.
        /// </summary>
        private bool PreXBLActionsCsnet(out string messageError)
        {
            messageError = "";
            try
            {
                // The CSNET actions are generated first. The enabled Modbus list read two lines
                // below is taken from mExternal.CsnetConfig after this call.
                mExternal.GenerateCsnetXblActions();
                // A new LinkTable is assigned on every run, so entries that
                // CreateGlobalSignalExternalId added during a previous build are not kept.
                ProjectLinkTable = new LinkTable();
                List<MbmObject> enabledModBuses = mExternal.CsnetConfig.MbmProtocol.EnabledMbmObjects;
                foreach (BACNetSrvObject enabledObj in mInternal.EnabledBacObjects)
                {
                    // BACnet objects that have a matching Modbus object in CSNET are addressed
                    // through it. Everything else goes through the global-signal path, which may
                    // add a link-table entry and a new conversion.
                    int mbObjectIndex = enabledModBuses.FindIndex(x => x.ConfigID == enabledObj.ConfigID);
                    if(mbObjectIndex != -1)
                    {
                        // The Modbus external ID is built from three values: the matched Modbus
                        // object, its position in the enabled Modbus list, and the number of RTU
                        // nodes. For example, a match at position 3 with two RTU nodes passes 3
                        // and 2.
                        enabledObj.ExternalID = IntesisMb.ConstructMBMExternalID(enabledModBuses[mbObjectIndex], mbObjectIndex, mExternal.CsnetConfig.MbmProtocol.RtuNodes.Count);
                    }else
                    {
                        bool useLinkTable;
                        // The current conversion ID goes in by reference, so
                        // CreateGlobalSignalExternalId can replace it when it adds a conversion.
                        // useLinkTable reports whether the object is addressed through
                        // ProjectLinkTable.
                        int newConvId = enabledObj.ConversionID;
                        enabledObj.ExternalID = mExternal.CreateGlobalSignalExternalId(enabledObj.ConfigID, ProjectLinkTable, ref newConvId, out useLinkTable);
                        enabledObj.UseLinkTables = useLinkTable;
                        // The conversion ID is narrowed to short. Values must fit in Int16.
                        enabledObj.ConversionID = (short)newConvId;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the CSNET step. PreXBLActions then returns false with the
                // generic pre-XBL message, and the details go only to the session log.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the enabled list pair in three passes. First, active rows are copied together
        /// with a temporary pairing index. Next, the BACnet list is sorted by ObjectID and each HS
        /// object learns its sorted position. Last, each BACnet ExternalID is replaced with the HS
        /// external ID. Alarm, fault and state tables are built from the finished list.
        /// </summary>
        private bool PreXBLActionsHlink(out string messageError)
        {
            messageError = "";
            try
            {
                // All five enabled lists are recreated on each run, so a second build starts empty
                // instead of appending to the first.
                mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                mInternal.ErrorSignals = new List<BACNetSrvObject>();
                mExternal.EnabledUnitList = new List<HsUnit>();
                mExternal.EnabledOUUnits = new List<Hs_OuUnit>();
                mExternal.EnabledHsObjects = new List<HsObject>();
                // BacObjects and HsObjects are parallel lists. Only active rows are copied, and
                // the index i pairs each BACnet object with its HS object.
                for (int i = 0; i < mInternal.BacObjects.Count(); i++)
                {
                    if (mInternal.BacObjects[i].Active)
                    {
                        // The changes below are made on the new BACNetSrvObject built from the
                        // row, and that object is what enters EnabledBacObjects.
                        BACNetSrvObject confObject = new BACNetSrvObject(mInternal.BacObjects[i]);
                        // ExternalID temporarily holds the object's position in EnabledHsObjects.
                        // This lets the pairing survive the ObjectID sort below. The second loop
                        // replaces it with the real HS external ID.
                        confObject.ExternalID = (Int16)mInternal.EnabledBacObjects.Count;
                        // Find returns null when no unit has this UnitID. GetBACNameFromIndex then
                        // falls back to its outdoor or broadcast naming.
                        HsUnit relUnit = mExternal.UnitList.Find(x => x.Index == mExternal.HsObjects[i].UnitID);
                        if (mInternal.AutoBacName)
                        {
                            confObject.Name = GetBACNameFromIndex(relUnit, mExternal.HsObjects[i].SignalSpecIndex, mExternal.HsObjects[i].Ouid);
                        }
                        mInternal.EnabledBacObjects.Add(confObject);
                        mExternal.EnabledHsObjects.Add(mExternal.HsObjects[i]);
                    }
                }

                //Order BAC objects list by ObjectId before setting External ID as per subnetwork usage
                mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();
                
                // The aux table is in ObjectID order. Its ExternalID (-1 when absent) points back
                // into EnabledHsObjects, so each HS object learns its position in the sorted
                // BACnet order.
                mInternal.FillBacOnbjectAuxTable();
                // Example: EnabledHsObjects holds 3 entries, and the sort puts the object paired
                // with position 2 first. Entry 0 of the aux table then has ExternalID 2, so
                // EnabledHsObjects[2].ExternalID becomes 0.
                for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
                {
                    int hsIndex = mInternal.BacObjectIdTable[i].ExternalID;
                    if (hsIndex != -1)
                    {
                        mExternal.EnabledHsObjects[hsIndex].ExternalID = (short)i;
                    }
                }
                // MountUnitsArray must run before the relative unit indexes below are computed
                // from EnabledUnitList and EnabledOUUnits.
                mExternal.MountUnitsArray();
                // The conversion tables are built after the enabled lists and unit arrays are in
                // place, and before any BACnet ExternalID is replaced in the loop below.
                CreateConversionsTable();
                for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                {
                    BACNetSrvObject confObject = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                    // confObject.ExternalID is still the temporary EnabledHsObjects position here.
                    // Each BACnet object therefore finds its paired HS object.
                    HsObject confHIObject = new HsObject(mExternal.EnabledHsObjects[confObject.ExternalID]);
                    int unitIndex = -1;
                    int ouIndex = -1;
                    // An object is tied either to an indoor unit or to an outdoor unit, never
                    // both. Broadcast objects have both set to -1 and keep unitIndex and ouIndex
                    // at -1.
                    if (confHIObject.UnitID != -1)
                    {
                        // The enabled unit list is passed in, so the index is computed against the
                        // units mounted for this build rather than against the whole UnitList.
                        unitIndex = JalvirixHs.GetRelativeIUIndex(confHIObject, mExternal.EnabledUnitList);
                    }
                    else if (confHIObject.Ouid != -1)
                    {
                        ouIndex = JalvirixHs.GetRelativeOUIndex(confHIObject, mExternal.EnabledOUUnits);
                    }
                    // For broadcast objects both indexes are still -1 here, and
                    // ConstructHSExternalID receives -1 for unit and outdoor unit.
                    confObject.ExternalID = JalvirixHs.ConstructHSExternalID(confHIObject, unitIndex, ouIndex, false);
                    // The rebuilt object replaces the entry at the same sorted position, so
                    // EnabledBacObjects keeps its ObjectID order.
                    mInternal.EnabledBacObjects[i] = confObject;
                }
                // Generation of process IDs restarts at 0 before building the alarm and state
                // tables.
                mInternal.ProcIdGenerator = 0;
                // The alarm/fault tables are built before the state tables. Both come after every
                // ExternalID in EnabledBacObjects has its final value.
                mInternal.CreateAlarmFaultTables();
                mInternal.CreateStatesTable();
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the shared conversion list for the XBL build. Remaps are exposed as
        /// ActiveMappings straight from mRemappings, and filters and operations are resolved by
        /// both protocol sides into one list.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                // ActiveConversions starts empty on each build. The BACnet side adds its
                // conversions first, then the HS side appends its own, both from the shared
                // mFilters and mOperations.
                ActiveConversions = new List<Conversion>();

                ActiveMappings = mRemappings;
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception ex)
            {
                // A failure is only logged. PreXBLActionsHlink carries on with whatever
                // conversions were added before the exception.
                SessionLog.WriteError(ex);
                return;
            }
        }

        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // The generation steps reorder BacObjects by ObjectID. Sorting back by ConfigID
                // restores the invariant that list position equals ConfigID.
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_postXBLActions;
                return false;
            }
        }

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The checks short-circuit, so the HS side is checked only when the BACnet side
            // passes. messageError holds the message of whichever side failed.
            if (!mInternal.CheckObjectsAfterXblActions(out messageError) || !mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return false;
            }
            return true;
        }

        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // Only the third XBL element is read, cast to XblNode. A list with fewer than
                // three elements, or an element of another type, throws. The exception is logged
                // and reported as false.
                mInternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[2]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
            return true;
        }

        public override void UpdateProjectLicense(string appLicense)
        {
            // The license text is parsed as an object count. -1 and 64 give 64 units and 3000
            // objects. 16 and any other number give 16 units and 1500 objects. Text that does not
            // parse, including empty text, falls back to the maximum.
            if (Int32.TryParse(appLicense, out int licenseObjects))
            {
                switch (licenseObjects)
                {
                    case -1:
                        mExternal.MaxUnits = 64;
                        mInternal.MaxObjects = 3000;
                        break;
                    case 16:
                        mExternal.MaxUnits = 16;
                        mInternal.MaxObjects = 1500;
                        break;
                    case 64:
                        mExternal.MaxUnits = 64;
                        mInternal.MaxObjects = 3000;
                        break;
                    default:
                        mExternal.MaxUnits = 16;
                        mInternal.MaxObjects = 1500;
                        break;
                }
            }
            else //NO LICENSE, DEFAULT TO MAXIMUM
            {
                mExternal.MaxUnits = 64;
                mInternal.MaxObjects = 3000;
            }
        }

        public override int GetMaxLicense()
        {
            // Fixed at 64, the largest MaxUnits that UpdateProjectLicense ever assigns.
            return 64;
        }

        public override int GetActiveSignals()
        {
            int activeObjects = 0;
            // A row counts toward the license only when it is active and its device is enabled.
            // CheckLicense applies the same rule.
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.HsObjects[i]))
                {
                    activeObjects++;
                }
            }
            return activeObjects;
        }

        public override int GetMaxSignals()
        {
            // MaxObjects is 1500 or 3000, depending on the last license passed to
            // UpdateProjectLicense.
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Only 16 and 64 produce a label. -1 is treated like any other number here and shows "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            if (Int32.TryParse(appLicense, out int licenseObjects))
            {
                switch (licenseObjects)
                {
                    case 16:
                        return ("Indoor Units: 16");
                    case 64:
                        return ("Indoor Units: 64");
                    default:
                        return ("-");
                }
            }
            return ("-");
        }

        /// <summary>
        /// The grid event is raised with an empty string as sender, whatever object sent the
        /// original event.
        /// </summary>
        void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel, or the cast throws. mInternal's
            // UpdateObjectInDataGridView arrives here. ChangeObjectAddresses raises the same grid
            // event directly with its own model.
            CellModificationModel cellData = (CellModificationModel)sender;
            UpdateThisSignalGridView(cellData, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // With automatic names the name is generated, so its cell cannot be edited. Instances
            // are editable only in CUSTOM mode.
            if (mInternal.AutoBacName)
            {
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = false;
            }
            // Description, ConfigID, state count, map value, BACnet type and units are always
            // read-only, because each row comes from the generated signal set.
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_NUMSTATES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_MAPVALUE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BACTYPE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_UNITS].ReadOnly = true;
            if (mInternal.InstanceMode == BacInstanceMode.FIXED)
            {
                dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = false;
            }
            // External columns are addressed at the internal column count plus their own index,
            // because each grid row holds the BACnet cells first and the HS cells after them. The
            // index, unit, IU and OU cells are always read-only.
            dataGridViewRow.Cells[(mInternal.ColumnsCount + mExternal.COL_INDEX)].ReadOnly = true;
            dataGridViewRow.Cells[(mInternal.ColumnsCount + mExternal.COL_UNIT)].ReadOnly = true;
            dataGridViewRow.Cells[(mInternal.ColumnsCount + mExternal.COL_IU)].ReadOnly = true;
            dataGridViewRow.Cells[(mInternal.ColumnsCount + mExternal.COL_OU)].ReadOnly = true;
            return dataGridViewRow;
        }

        /// <summary>
        /// Builds every grid row in memory. The rows are handed out only if all of them succeed, so
        /// a failure part-way leaves the caller with null instead of a partial grid.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            errorMessage = "";
            List<DataGridViewRow> _rows = new List<DataGridViewRow>();
            try
            {
                // One grid row is built for each BacObjects position, reading HsObjects at the
                // same position. Both lists must therefore be the same length.
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    HsUnit relUnit = mExternal.UnitList.Find(x => x.Index == mExternal.HsObjects[i].UnitID);
                    DataGridViewRow row = new DataGridViewRow();
                    if (mInternal.AutoBacName)
                    {
                        // With automatic names the generated name is passed in. Otherwise an empty
                        // string is passed, and PopulateRow works with the stored name.
                        mInternal.PopulateRow(ref row, i, null, false, true, GetBACNameFromIndex(relUnit, mExternal.HsObjects[i].SignalSpecIndex, mExternal.HsObjects[i].Ouid));
                    }
                    else
                    {
                        mInternal.PopulateRow(ref row, i, null, false, true, "");
                    }
                    // The HS cells are appended after the BACnet cells. UpdateObjectsFromRowInfo,
                    // ValidateCell and ModifyMoveRow rely on this column split.
                    mExternal.PopulateRow(ref row, i);
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);
                    }
                    row = CheckThisRowSpecific(row, -1);
                    Color dataGridForeColor = GetRowForeColor(i);
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Back colors are chosen in order: general first, then virtual, then by
                        // cell 1. A row that is neither general nor virtual gets the default back
                        // color when cell 1 converts to true, and otherwise keeps its style. The
                        // fore color from GetRowForeColor is applied to every cell whatever the
                        // back color.
                        if (mInternal.BacObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.BacObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        cell.Style.ForeColor = dataGridForeColor;
                    }
                    _rows.Add(row);
                    // Visibility is applied after the row is added, with the list position i used
                    // as the object index.
                    ApplyRowVisualization(row, i);
                }
            }
            catch (Exception ex)
            {
                // On any failure no rows are returned, and the message carries the exception text
                // after the resource prefix.
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                SessionLog.WriteError(errorMessage, ex);
                rows = null;
                return false;
            }
            rows = _rows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Adds two cells to a row. The first is a text cell holding the encoded conversion string.
        /// The second is a text-button cell that shows "enabled" or "-" and opens the conversion
        /// dialog for that row's pair of objects.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextBoxCell conversionValue = new DataGridViewTextBoxCell();
            conversionValue.Value = "";
            DataGridViewTextButtonCell conversionText = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = ((object o, TextButton.TextButtonEventArgs e) =>
                {
                    // The sender is the button's edit control. Its grandparent is taken as the
                    // grid, and the first selected cell is treated as the button cell being
                    // clicked.
                    var input = (Control)o;
                    DataGridViewCell cell = ((DataGridView)input.Parent.Parent).SelectedCells[0];
                    // Column 0 holds the 1-based ConfigID. Subtracting 1 gives the index into the
                    // parallel object lists.
                    int hsIndex = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;
                    // The hidden conversion-text cell sits immediately left of the button cell.
                    DataGridViewCell conversionCell = ((DataGridView)input.Parent.Parent).Rows[cell.RowIndex].Cells[(cell.ColumnIndex - 1)];
                    ConversionObject internalObject = new ConversionObject(mInternal.BacObjects[hsIndex]);
                    ConversionObject externalObject = new ConversionObject(mExternal.HsObjects[hsIndex]);
                    using (frmSelectConversion frm = new frmSelectConversion(mFilters, mOperations, internalObject, externalObject, Internal_Protocol.BACNET, External_Protocol.HISENSE))
                    {
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();
                        if (frm.SaveResults)
                        {
                            mInternal.BacObjects[hsIndex] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[hsIndex], frm.InternalObject, frm.MAPIndex);
                            mExternal.HsObjects[hsIndex] = JalvirixConversion.ReplaceConversions(mExternal.HsObjects[hsIndex], frm.ExternalObject);
                            // A MAPIndex of -1 or 255 means no map. A map counts only for
                            // multistate objects, so with no filters or operations a map on any
                            // other object leaves the row marked "-".
                            if (frm.InternalObject.FilterIDs.Count != 0 ||
                                    frm.InternalObject.OperationIDs.Count != 0 ||
                                    frm.ExternalObject.FilterIDs.Count != 0 ||
                                    frm.ExternalObject.OperationIDs.Count != 0 ||
                                    ((frm.MAPIndex != -1 && frm.MAPIndex != 255) && JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[hsIndex])))
                            {
                                conversionCell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs, frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs, frm.MAPIndex);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                conversionCell.Value = "";
                                e.Text = "-";

                            }
                            // A save is raised only when the dialog saved results. A cancelled
                            // dialog changes neither the objects nor the cells.
                            UpdateNeedSave("", e);
                        }
                    }
                    // The click is marked handled whether or not the dialog saved.
                    e.Handled = true;
                })
            };
            // The initial display checks the stored conversions. Any filter or operation on either
            // side, or any MapIndex other than -1, marks the row as enabled and fills the text
            // cell with the encoded string.
            if (mInternal.BacObjects[i].FilterIDs.Count != 0 ||
                    mInternal.BacObjects[i].OperationIDs.Count != 0 ||
                    mExternal.HsObjects[i].FilterIDs.Count != 0 ||
                    mExternal.HsObjects[i].OperationIDs.Count != 0 ||
                    mInternal.BacObjects[i].MapIndex != -1)
            {
                conversionValue.Value = JalvirixConversion.CreateStringFromConversions(mInternal.BacObjects[i].FilterIDs, mInternal.BacObjects[i].OperationIDs, mExternal.HsObjects[i].FilterIDs, mExternal.HsObjects[i].OperationIDs, mInternal.BacObjects[i].MapIndex);
                conversionText.Value = Properties.Resources.text_enabled;
            }
            else
            {
                conversionText.Value = "-";
            }
            // The text cell is added before the button cell. The click handler relies on this when
            // it reads ColumnIndex - 1.
            row.Cells.Add(conversionValue);
            row.Cells.Add(conversionText);
            // Virtual rows show their conversion state but cannot open the dialog.
            if (mInternal.BacObjects[i].IsVirtual)
            {
                conversionText.ReadOnly = true;
            }
        }

        /// <summary>
        /// Writes an edited grid row back to both objects at the row's ConfigID, then records the
        /// user's instance and active flag for that signal.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow tempRow = new DataGridViewRow();
            // The grid row is split at the internal column count. The first part goes back to the
            // BACnet object and the rest to the HS object.
            int idxObjectConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                // Each cell is cloned and given its value explicitly, so the temporary row holds
                // its own cells rather than the grid row's.
                DataGridViewCell newCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                newCell.Value = oldDataRow.Cells[i].Value;
                tempRow.Cells.Add(newCell);
            }
            mInternal.SaveThisRow(tempRow, idxObjectConfig);
            tempRow = new DataGridViewRow();
            // The HS part starts right after the last internal column and spans the external
            // column count.
            for (int i = mInternal.GetInternalCols().Count; i < (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count); i++)
            {
                DataGridViewCell newCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                newCell.Value = oldDataRow.Cells[i].Value;
                tempRow.Cells.Add(newCell);
            }
            mExternal.SaveThisRow(tempRow, idxObjectConfig);
            // The user's instance and active flag are stored by signal, unit and outdoor unit so a
            // later rebuild can restore them.
            StoreUserAddress(idxObjectConfig);
        }

        //Assign a HS Unit index or other string to make signals unique, so we can store the addresses
        private void StoreUserAddress(int idxConfig)
        {
            // The key is spec index, unit and outdoor unit, with PortIndex -1.
            // GetBACInstanceFromHIUnit and CreateHSBacNetObject look entries up with the same
            // values and port -1.
            HvacCharacter userSignal = new HvacCharacter()
            {
                Signal = mExternal.HsObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.HsObjects[idxConfig].UnitID,
                OuIndex = mExternal.HsObjects[idxConfig].Ouid,
                PortIndex = -1
            };
            // The instance is stored as text, together with the active flag and whether the
            // project is in CUSTOM mode. Entries saved in FIXED mode carry false for that flag.
            AddressesStorer.AddItem(userSignal, mInternal.BacObjects[idxConfig].BacInstance.ToString(),
                mInternal.BacObjects[idxConfig].Active, mInternal.InstanceMode == BacInstanceMode.CUSTOM, "", "");
        }

        public override void DeleteObject(int index)
        {
            //DELETE THE INDEX FROM THE BACNET LIST AND HS LIST
            mInternal.BacObjects.RemoveAt(index);
            // Both lists lose the same position, then each side renumbers its ConfigIDs, which
            // keeps position and ConfigID equal. Every caller in this class that deletes several
            // objects works from the highest ConfigID down.
            mExternal.HsObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }
        public override Boolean IsRemovableRow(int index)
        {
            // Fixed rows belong to the generated signal set and cannot be removed from the grid.
            if (mInternal.BacObjects[index].IsFixed)
            {
                return false;
            }
            return true;
        }

        public override Boolean IsVirtualRow(int index)
        {
            if (mInternal.BacObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        public override Boolean IsGeneralRow(int index)
        {
            if (mInternal.BacObjects[index].IsGeneral)
            {
                return true;
            }
            return false;
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            // Rows whose HS device is disabled use the disabled fore color. All other rows are
            // drawn in black.
            if (!mExternal.IsEnabledDevice(mExternal.HsObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            // Checks run from cheapest to most specific, and the first failure sets the error
            // category. CheckLicense runs before CheckObjects, so a license overflow is reported
            // before naming problems.
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            if (!mInternal.CheckBacNetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.INTERNAL;
                return false;
            }
            if (!mExternal.CheckHIParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }
            errorMessage = CheckObjects(ref firstError);
            if (firstError != -1)
            {
                error = ErrorCheckProject.SIGNAL;
                return false;
            }
            error = ErrorCheckProject.NO_ERROR;
            return true;
        }

        /// <summary>
        /// Returns "0" when every check passes. Otherwise it returns the first failing message, and
        /// firstError is set to the offending ConfigID, either here or inside CheckProjectObjects.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            // The duplicate checks look only at active objects, so an inactive row may share a
            // name or ObjectID with an active one.
            List<BACNetSrvObject> enabledBacObjects = mInternal.BacObjects.Where(x => x.Active).ToList();
            // GroupBy followed by Skip(1) yields the second and later members of each group. For
            // names A, B, A, A it yields the second and third A, and ElementAt(0) below is the
            // second A.
            var duplicates = enabledBacObjects.GroupBy(s => s.Name).SelectMany(grp => grp.Skip(1));
            // With automatic names, a duplicate name is reported only when the Prefix also
            // repeats. With manual names, any repeated name is an error. firstError receives the
            // ConfigID of the second occurrence.
            if (duplicates.Any())
            {
                if (mInternal.AutoBacName)
                {
                    // The anonymous type groups by Name and Prefix together, so two rows named
                    // Mode_S under different prefixes are not duplicates.
                    var duplicatesPref = enabledBacObjects.GroupBy(s => new { s.Name, s.Prefix }).SelectMany(grp => grp.Skip(1));
                    if (duplicatesPref.Any())
                    {
                        firstError = duplicatesPref.ElementAt(0).ConfigID;
                        return Internal_BAC.Resources.warning_duplicatedBacName;
                    }
                }
                else
                {
                    firstError = duplicates.ElementAt(0).ConfigID;
                    return Internal_BAC.Resources.warning_duplicatedBacName;
                }
            }
            // Take(1) keeps one duplicate per ObjectID. Only the first is reported anyway.
            duplicates = enabledBacObjects.GroupBy(s => s.ObjectID).SelectMany(grp => grp.Skip(1).Take(1));
            if (duplicates.Any())
            {
                firstError = duplicates.ElementAt(0).ConfigID;
                return Internal_BAC.Resources.warning_duplicatedObjectId;
            }
            try
            {
                for (int i = 0; i < enabledBacObjects.Count; i++)
                {
                    // CheckProjectObjects receives firstError by reference and can set it to the
                    // failing object.
                    string status = mInternal.CheckProjectObjects(enabledBacObjects[i], ref firstError);
                    // "0" is the success marker. Any other string is the message of the first
                    // failing object.
                    if (status != "0")
                    {
                        return status;
                    }
                }
                // Returning "0" leaves firstError untouched. CheckProject treats firstError still
                // -1 as no error.
                return "0";
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return Internal_BAC.Resources.warning_generateObjectsColl;
            }
        }

        public override void UpdateConversionIndexes()
        {
            // Both sides resolve their conversion references again against the current filter and
            // operation lists.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }
        public Boolean CheckLicense(out string errorMessage)
        {
            // The enabled lists are rebuilt here only for the license checks. They are cleared on
            // success. On failure they are left filled until the next rebuild.
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledHsObjects = new List<HsObject>();
            for (int i = 0; i < mInternal.BacObjects.Count(); i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.HsObjects[i]))
                {
                    // The initializer runs before Add, so ExternalID is the position the object is
                    // about to take in EnabledBacObjects. That position matches the
                    // EnabledHsObjects entry added next.
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i])
                    {
                        ExternalID = mInternal.EnabledBacObjects.Count
                    });
                    mExternal.EnabledHsObjects.Add(mExternal.HsObjects[i]);
                }
            }
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledHsObjects.Clear();
            errorMessage = "";
            return true;
        }

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // The automatic instance-numbering button is hidden for this project. Instances come
            // from GetBACInstanceFromHIUnit, or from the user in CUSTOM mode.
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoBacNameEnabledChanged += new EventHandler(UpdateAutoBacName);
            stuControl.cb_autoBacName.Checked = mInternal.AutoBacName;
            // UseDefaultName always mirrors AutoBacName, here and in UpdateAutoBacName.
            mInternal.UseDefaultName = mInternal.AutoBacName;
            return stuControl;
        }
        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            changeMessage = "";
            // Trend logs are checked first. When they change, the method returns at once and
            // schedules are not examined during that call.
            if(mInternal.TrendLogs.Count > 0 && mInternal.UpdateTrendLogsConfig(mInternal.TrendLogs, mInternal.BacObjects))
            {
                changeMessage = Protocols.BAC.Internal.Resources.message_trendLogsModified;
                return true;
            }
            if (mInternal.Schedules.Count > 0 && mInternal.UpdateSchedulesConfig(mInternal.Schedules, mInternal.BacObjects))
            {
                changeMessage = Protocols.BAC.Internal.Resources.message_schedulesModified;
                return true;
            }
            return false;
        }

        public void UpdateAutoBacName(object sender, EventArgs e)
        {
            // The sender must be the checkbox itself, and its Checked state becomes the new
            // AutoBacName.
            CheckBox cb_auto_Bacname = (CheckBox)sender;
            mInternal.AutoBacName = cb_auto_Bacname.Checked;
            mInternal.UseDefaultName = mInternal.AutoBacName;
            // Every row receives its generated name. When automatic naming is turned off, an extra
            // true is passed as well, and SetThisBACName decides what to do with the name.
            for (int i = 0; i < mInternal.BacObjects.Count(); i++)
            {
                HsUnit relUnit = mExternal.UnitList.Find(x => x.Index == mExternal.HsObjects[i].UnitID);
                if (cb_auto_Bacname.Checked)
                {
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(relUnit, mExternal.HsObjects[i].SignalSpecIndex, mExternal.HsObjects[i].Ouid));
                }
                else
                {
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(relUnit, mExternal.HsObjects[i].SignalSpecIndex, mExternal.HsObjects[i].Ouid), true);
                }
            }
            UpdateNeedSave(sender, e);
        }

        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // The moved row's ConfigID is read first, because its column 0 is overwritten before
            // prevRow is updated.
            Int32 selectedObjCfgId = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            // Moving a row swaps the ConfigIDs held in column 0 and in the first external column.
            // This keeps both halves of each row pointing at the same ConfigID.
            dataGridViewRow.Cells[0].Value =
                prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value =
                prevRow.Cells[0].Value;
            // The saved ID is written back as a string, while the other row receives prevRow's
            // value object unchanged.
            prevRow.Cells[0].Value = selectedObjCfgId.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = selectedObjCfgId.ToString();
        }

        /// <summary>
        /// Embeds the BACnet form inside its host: TopLevel false, docked to fill, with scrolling.
        /// Each management event on the form is routed to a handler below that forwards to
        /// mInternal. The state manager is switched off, and instance mode is enabled.
        /// </summary>
        public override Form LoadInternalForm()
        {
            Form internalForm = GetInternalForm() as frmInternalBacnet;
            ((frmInternalBacnet)internalForm).UpdateInfo += new EventHandler(UpdateInfoInternal);
            ((frmInternalBacnet)internalForm).ManageMultistateValues += new EventHandler(ManageMultistateValues);
            ((frmInternalBacnet)internalForm).ManageBinaryValues += new EventHandler(ManageBinaryValues);
            ((frmInternalBacnet)internalForm).ManageNotificationClass += new EventHandler(ManageNotificationClass);
            ((frmInternalBacnet)internalForm).ManageCalendars += new EventHandler(ManageCalendars);
            ((frmInternalBacnet)internalForm).ManageSchedulers += new EventHandler(ManageSchedulers);
            ((frmInternalBacnet)internalForm).ManageTrendLogs += new EventHandler(ManageTrendLogs);
            ((frmInternalBacnet)internalForm).ManageBacDescription += new EventHandler(ManageBacDescription);
            ((frmInternalBacnet)internalForm).ShowObjectsInfo += new EventHandler(ShowObjectsInfo);
            ((frmInternalBacnet)internalForm).InstanceModeChanged += new EventHandler(InstanceModeChanged);
            ((frmInternalBacnet)internalForm).SetInstanceModeEnabled(true);
            ((frmInternalBacnet)internalForm).SetBacNetDescription(false);
            ((frmInternalBacnet)internalForm).TopLevel = false;
            ((frmInternalBacnet)internalForm).AutoScroll = true;
            ((frmInternalBacnet)internalForm).Dock = DockStyle.Fill;
            ((frmInternalBacnet)internalForm).EnabledStateManager = false;

            return internalForm;
        }

        /// <summary>
        /// Embeds the HS form and wires its unit, CSNET, working-mode and temperature-mode events
        /// to the handlers that rebuild signals. The working-mode control is set from _isHitachi
        /// and the current mode, and consumption options are disabled.
        /// </summary>
        public override Form LoadExternalForm()
        {
            Form externalForm = GetExternalForm() as frmExternalHs;
            ((frmExternalHs)externalForm).ModifyUnitNoUpdate += new EventHandler<MyEventArgs>(ModifyUnitNoUpdate);
            ((frmExternalHs)externalForm).CsnetUpdate += new EventHandler<MyEventArgs>(CsnetUpdate);
            ((frmExternalHs)externalForm).AddRemoveUnit += new EventHandler<MyEventArgs>(AddRemoveUnit);
            ((frmExternalHs)externalForm).ModifyUnit += new EventHandler<MyEventArgs>(ModifyUnit);
            ((frmExternalHs)externalForm).InitializeUnits += new EventHandler(InitializeUnits);
            ((frmExternalHs)externalForm).StopUpdate += new EventHandler<MyEventArgs>(StopUpdate);
            ((frmExternalHs)externalForm).WorkingModeUpdate += new EventHandler<MyEventArgs>(WorkingModeUpdate);
            ((frmExternalHs)externalForm).UpdateTemperatureMode += new EventHandler<MyEventArgs>(UpdateTemperatureMode);
            ((frmExternalHs)externalForm).TopLevel = false;
            ((frmExternalHs)externalForm).AutoScroll = true;
            ((frmExternalHs)externalForm).Dock = DockStyle.Fill;
            ((frmExternalHs)externalForm).SetWorkingModeEnabled(_isHitachi, mExternal.WorkingMode);
            ((frmExternalHs)externalForm).SetTemperatureModeVisible(true);
            ((frmExternalHs)externalForm).SetConsumptionEnabled(false);
            return externalForm;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            mInternal.LoadFormOptions((Form)_form);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalHs _externalForm = (frmExternalHs)_form;
            // _mComm holds whatever InitializeExternalComms last stored. It stays at its default
            // null until then.
            mExternal.LoadFormOptions(_externalForm, _mComm);
        }

        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalHs _externalForm = (frmExternalHs)frmExternal;
            // The comm object is kept for later LoadExternalConfigOptions calls. The form receives
            // it, followed by MaxUnits and _isHitachi for its license display.
            _mComm = commObject;
            _externalForm.InitializeComms(_mComm);
            _externalForm.InitializeLicense(mExternal.MaxUnits, _isHitachi);
        }

        /// <summary>
        /// Routes one line of live data to the side that produced it, filling id and value by
        /// reference. On any exception both are set to -1 and the line is logged.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Up to two trailing line-break characters are stripped, which covers a CRLF
                // ending. For example, "0,5,1\r\n" becomes "0,5,1".
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                // Lines starting with "0" come from the BACnet side. All other lines come from the
                // HS side.
                if (line.StartsWith("0"))
                {
                    // The BACnet parser can fill optParam, while the HS parser gets a fixed true
                    // flag instead. idProtocol and stringValue are passed to neither parser.
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, true);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                // On a parse failure the outputs are set to -1 so the caller can drop the update.
                id = -1;
                value = -1.0;
            }
        }

        /// <summary>
        /// Builds the outgoing write line for a live value. The column decides the side: BACnet
        /// lines also carry the write priority, which defaults to "16".
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string line = "";
            try
            {
                // Column 2 is the BACnet live-value column. Any other column index is sent to the
                // HS side.
                if (columnIndex == 2)
                {
                    line = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else
                {
                    line = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return line;
            }
            catch (Exception ex)
            {
                // Errors are logged and an empty line is returned.
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line;
                // Column 2 selects the BACnet side, as in CreateUpdateValueLine.
                if (columnIndex == 2)
                {
                    line = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    line = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            string[] lines = new string[2];
            try
            {
                // Both lines are built together. If either one throws, both come back empty rather
                // than as a half-filled pair.
                lines[0] = (mInternal.CreateInternalAskValueLine(objConfigID));
                lines[1] = (mExternal.CreateExternalAskValueLine(objConfigID));
                return lines;
            }
            catch (Exception ex)
            {
                lines = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return lines;
            }
        }

        public override string GetExternalPrefix()
        {
            return mExternal.GetPrefix();
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }
        #endregion MAIN_FUNCTIONS

        #region INTERNAL_PROTOCOL_EVENTS
        /// <summary>
        /// Lets mInternal apply a change from the BACnet form. The two ref flags report whether a
        /// save and a full grid refresh are needed, and only the events for flags it set are
        /// raised.
        /// </summary>
        void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool needSave = false;
            bool needRefreshGV = false;
            mInternal.UpdateInfoInternal(sender, e, ref needSave, ref needRefreshGV);
            if (needSave)
            {
                UpdateNeedSave(sender, e);
            }
            if (needRefreshGV)
            {
                UpdateSignalsGridView("", e);
            }
        }

        void ManageMultistateValues(object sender, EventArgs e)
        {
            mInternal.ManageMultistateValues();
        }

        void ManageBinaryValues(object sender, EventArgs e)
        {
            mInternal.ManageBinaryValues();
        }

        void ManageNotificationClass(object sender, EventArgs e)
        {
            mInternal.ManageNotificationClass();
        }

        void ManageCalendars(object sender, EventArgs e)
        {
            mInternal.ManageCalendars();
        }

        void ManageSchedulers(object sender, EventArgs e)
        {
            mInternal.ManageSchedules();
        }

        void ManageTrendLogs(object sender, EventArgs e)
        {
            mInternal.ManageTrendLogs();
        }

        void ManageBacDescription(object sender, EventArgs e)
        {
            mInternal.ManageBacDescription();
        }

        void ShowObjectsInfo(object sender, EventArgs e)
        {
            // The info dialog is shown modally and disposed when it closes.
            using (frmObjectsInfo frmObjsInfo = new frmObjectsInfo(mInternal))
            {
                frmObjsInfo.StartPosition = FormStartPosition.CenterParent;
                frmObjsInfo.ShowDialog();
            }
        }
        void InstanceModeChanged(object sender, EventArgs e)
        {
            // The sender carries the new mode as a boxed BacInstanceMode, and the cast unboxes it.
            mInternal.InstanceMode = (BacInstanceMode)sender;
            UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }

        private void UpdateSignalsWithReadMode()
        {
            switch (mInternal.InstanceMode)
            {
                case BacInstanceMode.FIXED:
                    // Switching to FIXED drops every stored custom address, so all instances are
                    // recomputed from the fixed scheme.
                    AddressesStorer = new StoredHvacAddresses();
                    ChangeObjectAddresses();
                    break;
                // Switching to CUSTOM keeps the current instances and every stored address. Only
                // the grid refresh below runs.
                case BacInstanceMode.CUSTOM:
                    
                    break;
                default:
                    break;
            }
            // The grid is refreshed after every mode change, including CUSTOM.
            UpdateSignals(null, new EventArgs());
        }

        /// <summary>
        /// Recomputes the instance of every object from its unit, spec index and outdoor index. The
        /// grid cell of each object is pushed individually as it is computed.
        /// </summary>
        private void ChangeObjectAddresses()
        {
            // The address store has just been emptied and the mode is FIXED, so
            // GetBACInstanceFromHIUnit returns the computed instance for every object.
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                BACNetSrvObject objectUpdate = new BACNetSrvObject(mInternal.BacObjects[i]);
                HsUnit relatedUnit = mExternal.UnitList.Find(x => x.Index == mExternal.HsObjects[i].UnitID);
                objectUpdate.BacInstance = GetBACInstanceFromHIUnit(relatedUnit, mExternal.HsObjects[i].SignalSpecIndex,
                    mExternal.HsObjects[i].Ouid);
                mInternal.BacObjects[i] = objectUpdate;
                // The grid cell is addressed with RowIndex set to ConfigID, which equals the row
                // position while the lists stay parallel.
                UpdateThisSignalGridView(new CellModificationModel()
                {
                    ColIndex = mInternal.COL_BACID,
                    NewValue = objectUpdate.BacInstance.ToString(),
                    ObjIndex = -1,
                    RowIndex = objectUpdate.ConfigID
                }, new EventArgs());
            }
        }

        void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }
        #endregion INTERNAL_PROTOCOL_EVENTS

        #region EXTERNAL_PROTOCOL_EVENTS
        /// <summary>
        /// Applies an enable or disable of one unit. Disabling deletes the unit's rows, and the
        /// outdoor block too when no other enabled unit uses it. Enabling creates the outdoor block
        /// if needed, then the unit block, then reapplies remaps.
        /// </summary>
        void AddRemoveUnit(object sender, EventArgs e)
        {
            // Args holds, in order, the unit's position in UnitList, whether to refresh the grid,
            // and whether to raise a save.
            MyEventArgs args = (MyEventArgs)e;
            HsUnit changedUnit = new HsUnit((HsUnit)sender);
            int originalUnitIndex = (Int32)args.Args[0];
            Boolean updateSignals = (Boolean)args.Args[1];
            Boolean NeedSave = (Boolean)args.Args[2];
            // The old outdoor unit and enabled state are read before UnitList is overwritten,
            // since UpdateOUSignals needs both the old and the new outdoor index.
            int prevOU = mExternal.UnitList[originalUnitIndex].OutdoorUnit;
            int nextOU = changedUnit.OutdoorUnit;
            Boolean prevEnabled = mExternal.UnitList[originalUnitIndex].Enabled;
            Boolean nextEnabled = changedUnit.Enabled;
            //if same IU same parameters, do nothing
            if (JalvirixHs.HSUnitsEqual(changedUnit, mExternal.UnitList[originalUnitIndex]))
            {
                // An unchanged unit still refreshes the grid and raises a save, but only when both
                // flags are set.
                if (updateSignals && NeedSave)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }
            mExternal.UnitList[originalUnitIndex] = changedUnit;
            // Disabling a unit removes its signals. Enabling a unit that was off creates them. A
            // change to a unit that stays enabled only updates UnitList here and leaves its
            // signals as they were.
            if (!mExternal.UnitList[originalUnitIndex].Enabled)//Deleting unit
            {
                // The unit's own rows go first. UpdateOUSignals then sees the unit as disabled, so
                // it never creates an outdoor block, and it deletes the old block only if no other
                // enabled unit still uses it.
                DeleteUnitSignals(mExternal.UnitList[originalUnitIndex]);
                UpdateOUSignals(prevOU, nextOU, originalUnitIndex);
            }
            else if (nextEnabled && !prevEnabled)//Changing from OFF to ON
            {
                // Outdoor signals are created before the unit's rows, so CalculteIdToInsert places
                // the unit block after the new outdoor block.
                UpdateOUSignals(prevOU, nextOU, originalUnitIndex);
                CreateUnitSignals(mExternal.UnitList[originalUnitIndex]);
                // SetConversions reassigns the remap operations on every matching object,
                // including the ones just created.
                SetConversions();
            }
            if (updateSignals)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Rebuilds the rows of an enabled unit whose parameters changed. The old block is removed,
        /// the outdoor blocks are adjusted, and the unit block is recreated at its sorted position
        /// with fresh names and instances.
        /// </summary>
        void ModifyUnit(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            HsUnit changedUnit = new HsUnit((HsUnit)sender);
            // Args[0] is the unit's position in UnitList and Args[1] the grid-refresh flag. A save
            // is raised whenever the unit was rebuilt.
            int originalUnitIndex = (Int32)args.Args[0];
            Boolean updateSignals = (Boolean)args.Args[1];
            int prevOU = mExternal.UnitList[originalUnitIndex].OutdoorUnit;
            int nextOU = changedUnit.OutdoorUnit;
            //if same IU same parameters, do nothing
            if (JalvirixHs.HSUnitsEqual(changedUnit, mExternal.UnitList[originalUnitIndex]))
            {
                return;
            }
            mExternal.UnitList[originalUnitIndex] = changedUnit;
            // A disabled unit is only stored. Its signals are not rebuilt.
            if (!changedUnit.Enabled)
            {
                return;
            }
            // The old signals are deleted before OU signals are updated and the new signals are
            // inserted. This way the insertion point and OU sharing are computed without this
            // unit's stale rows.
            DeleteUnitSignals(mExternal.UnitList[originalUnitIndex]);
            // When the outdoor unit has not changed and no other enabled unit shares it,
            // UpdateOUSignals deletes that outdoor block and creates it again. For example, a lone
            // unit on outdoor 0 edited in place ends up with a freshly created block for outdoor
            // 0.
            UpdateOUSignals(prevOU, nextOU, originalUnitIndex);
            CreateUnitSignals(mExternal.UnitList[originalUnitIndex]);
            SetConversions();
            if (updateSignals)
            {
                UpdateSignalsGridView("", e);
            }
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Decides whether the old outdoor block must go and whether a new one is needed, by
        /// checking the other enabled units. It then deletes or inserts at most one block each.
        /// </summary>
        private void UpdateOUSignals(int oldOUIndex, int newOUIndex, int currentUnit)
        {
            // Example: units A and B both use outdoor 0, and A is moved to outdoor 1. B still uses
            // 0, so the old block stays. No other enabled unit uses 1, so a block for outdoor 1 is
            // created.
            Boolean deleteOldOU = true, createNewOU = true;
            //If the unit is disabled, do not create the new OU signals
            if (!mExternal.UnitList[currentUnit].Enabled)
            {
                createNewOU = false;
            }
            //Delete old if all revelant units are not in the old OU
            foreach (HsUnit unit in mExternal.UnitList)
            {
                // The changed unit is skipped by comparing its Index with currentUnit, which
                // callers pass as its position in UnitList. The two are treated as the same
                // number.
                if (unit.Index == currentUnit)
                {
                    continue;
                }
                if (unit.Enabled)
                {
                    if (unit.OutdoorUnit == oldOUIndex)
                    {
                        deleteOldOU = false;
                    }
                    if (unit.OutdoorUnit == newOUIndex)
                    {
                        createNewOU = false;
                    }
                }
            }
            if (deleteOldOU)
            {
                // Objects are deleted in descending ConfigID order because DeleteObject removes by
                // position and then renumbers. Deleting the highest first keeps the ConfigIDs
                // still to be deleted pointing at the right rows.
                foreach (HsObject obj in mExternal.HsObjects.Where(x => x.UnitID == -1 && x.Ouid == oldOUIndex).ToList().OrderByDescending(x => x.ConfigID).ToList())
                {
                    DeleteObject(obj.ConfigID);
                }
            }
            if (createNewOU)
            {
                // OU blocks are kept ordered by outdoor index. The new block goes right after the
                // last OU object with a lower index. When there is none it goes at ConfigID 5,
                // just after the five broadcast signals.
                List<HsObject> filteredExternalList = mExternal.HsObjects.Where(x => x.UnitID == -1 && x.Ouid != -1
                && x.Ouid < newOUIndex).ToList();
                if (filteredExternalList.Count > 0)
                {
                    HsObject biggestConfigId = filteredExternalList.OrderByDescending(x => x.ConfigID).First();
                    CreateOUSignals(newOUIndex, (biggestConfigId.ConfigID + 1));
                }
                else
                {
                    CreateOUSignals(newOUIndex, 5);
                }
            }
        }

        /// <summary>
        /// Inserts one outdoor block at configIDOffset in both lists and returns the next free
        /// ConfigID.
        /// </summary>
        public int CreateOUSignals(int ouIndex, int configIDOffset)
        {
            // SYSTEMLINK creates all eight OU signals, and every other mode creates only REALFREQ.
            // The count must match CreateThisOUSignals, or the gap opened by IncrementIdxConfig is
            // wrong.
            int signalsToCreate;
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                signalsToCreate = 8;
            }
            else
            {
                signalsToCreate = 1;
            }
            // Example: configIDOffset 5 in HLINK mode. The gap is requested after ConfigID 4 for 8
            // objects, the new objects take 5..12, and the method returns 13.
            mInternal.IncrementIdxConfig((configIDOffset - 1), signalsToCreate);
            mExternal.IncrementIdxConfig((configIDOffset - 1), signalsToCreate);
            CreateThisOUSignals(ouIndex, configIDOffset);
            // Sorting by ConfigID moves the new objects into the gap, so position equals ConfigID
            // again in both lists.
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.HsObjects = mExternal.HsObjects.OrderBy(x => x.ConfigID).ToList();
            // This returns the first ConfigID after the new block, so a caller can chain
            // insertions.
            return configIDOffset + signalsToCreate;
        }

        /// <summary>
        /// Creates the BACnet and HS objects of one outdoor unit, starting at configID, or at the
        /// current end of the lists when configID is -1. All BACnet objects here are virtual analog
        /// inputs, except COMERROR, which is a virtual BI.
        /// </summary>
        private void CreateThisOUSignals(int ouIndex, int configID = -1)
        {
            int bacId;
            if (configID == -1)
            {
                bacId = mInternal.BacObjects.Count;
            }
            else
            {
                bacId = configID;
            }
            // 62 is the BACnet engineering unit for degrees Celsius and 64 for degrees Fahrenheit.
            // They follow the project temperature mode.
            Int32 units = 62;
            if (mExternal.TemperatureMode == HsTemperatureMode.FAHRENHEIT)
            {
                units = 64;
            }
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                // Each BACnet object takes the next ConfigID. The last HLINK object, COMERROR,
                // uses bacId without incrementing, because nothing follows it.
                CreateHSBacNetObject(null, ouIndex, SIG_BAC_HI_OU_AIRTEMP_S, bacId++, BacnetType.AI, true, units, -1, true);
                CreateHSBacNetObject(null, ouIndex, SIG_BAC_HI_OU_TOPTEMP_S, bacId++, BacnetType.AI, true, units, -1, true);
            }
            CreateHSBacNetObject(null, ouIndex, SIG_BAC_HI_OU_REALFREQ_S, bacId++, BacnetType.AI, true, 27, -1, true);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                CreateHSBacNetObject(null, ouIndex, SIG_BAC_HI_OU_CURRENT_S, bacId++, BacnetType.AI, true, 3, -1, true);
                CreateHSBacNetObject(null, ouIndex, SIG_BAC_HI_OU_VALVEOPEN_S, bacId++, BacnetType.AI, true, 98, -1, true);
                CreateHSBacNetObject(null, ouIndex, SIG_BAC_HI_OU_DISCHPRESS_S, bacId++, BacnetType.AI, true, 54, -1, true);
                CreateHSBacNetObject(null, ouIndex, SIG_BAC_HI_OU_SUCTPRESS_S, bacId++, BacnetType.AI, true, 54, -1, true);
                // COMERROR uses binary state text index 2, the "Not Exist"/"Exist" pair built in
                // InitializeStateTexts.
                CreateHSBacNetObject(null, ouIndex, SIG_BAC_HI_OU_COMERROR, bacId, BacnetType.BI, true, -1, 2, true);
            }
            // The external list is built from the same starting ConfigID so both lists stay
            // parallel. Index i in BacObjects and HsObjects must describe the same signal.
            if (configID == -1)
            {
                bacId = mExternal.HsObjects.Count;
            }
            else
            {
                bacId = configID;
            }
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                // In the arguments bacId++, bacId, the first is read before the increment and the
                // second after it, because C# evaluates arguments left to right. Each call
                // therefore receives two consecutive numbers and moves the counter forward by one.
                mExternal.CreateHIObject(bacId++, bacId, -1, ouIndex, true, true, true, 0, SIG_BAC_HI_OU_AIRTEMP_S, -1, false);
                mExternal.CreateHIObject(bacId++, bacId, -1, ouIndex, true, true, true, 1, SIG_BAC_HI_OU_TOPTEMP_S, -1, false);
            }
            mExternal.CreateHIObject(bacId++, bacId, -1, ouIndex, true, true, true, 4, SIG_BAC_HI_OU_REALFREQ_S, -1, false);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                mExternal.CreateHIObject(bacId++, bacId, -1, ouIndex, true, true, true, 5, SIG_BAC_HI_OU_CURRENT_S, -1, false);
                mExternal.CreateHIObject(bacId++, bacId, -1, ouIndex, true, true, true, 6, SIG_BAC_HI_OU_VALVEOPEN_S, -1, false);
                mExternal.CreateHIObject(bacId++, bacId, -1, ouIndex, true, true, true, 2, SIG_BAC_HI_OU_DISCHPRESS_S, -1, false);
                mExternal.CreateHIObject(bacId++, bacId, -1, ouIndex, true, true, true, 3, SIG_BAC_HI_OU_SUCTPRESS_S, -1, false);
                mExternal.CreateHIObject(bacId++, bacId, -1, ouIndex, true, true, true, 7, SIG_BAC_HI_OU_COMERROR, -1, false);
            }
        }

        /// <summary>
        /// Replaces UnitList with copies of the given units, then rebuilds every unit and outdoor
        /// row from scratch and keeps only broadcast rows. Remaps are reapplied at the end,
        /// followed by one grid refresh and one save.
        /// </summary>
        void InitializeUnits(object sender, EventArgs e)
        {
            // Callers pass mExternal.UnitList itself. newUnits still refers to that old list after
            // the field is replaced below, so the loop sees every unit.
            List<HsUnit> newUnits = (List<HsUnit>)sender;
            //deep copy
            mExternal.UnitList = new List<HsUnit>();
            foreach (HsUnit unit in newUnits)
            {
                mExternal.UnitList.Add(new HsUnit()
                {
                    CsnetIndex = unit.CsnetIndex,
                    Description = unit.Description,
                    Enabled = unit.Enabled,
                    Index = unit.Index,
                    IndoorUnit = unit.IndoorUnit,
                    OutdoorUnit = unit.OutdoorUnit,
                    Psc6RadEnabled = unit.Psc6RadEnabled,
                    Type = unit.Type
                });
            }
            // Every unit and OU object is removed, and only broadcast objects remain. OU signals
            // are recreated first, so unit blocks, which sort after UnitID -1, land after them.
            foreach (HsObject hIobj in mExternal.HsObjects.Where(x => x.UnitID != -1 || x.Ouid != -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(hIobj.ConfigID);
            }
            InitializeOUSignals();
            foreach (HsUnit unit in mExternal.UnitList)
            {
                if (unit.Enabled)
                {
                    CreateUnitSignals(unit);
                }
            }
            // Remaps are applied once, after all units exist, rather than after each unit.
            SetConversions();
            // The grid refresh and the save are raised once, at the end of the whole rebuild.
            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// The temperature mode decides BACnet units and allowed-value texts, and in this class
        /// both are given only when objects are created. Every object is therefore rebuilt, and
        /// user settings are restored from snapshots.
        /// </summary>
        void UpdateTemperatureMode(object sender, EventArgs e)
        {
            mExternal.TemperatureMode = (HsTemperatureMode)sender;
            // Snapshots are taken before the rebuild because InitializeUnits and
            // InitializeBroadcastSignals delete and recreate every object. The user's edits are
            // copied back afterwards.
            List<BACNetSrvObject> _userBACObjects = mInternal.BacObjects.ToList();
            List<HsObject> _userHIObjects = mExternal.HsObjects.ToList();
            // InitializeUnits and InitializeBroadcastSignals each raise the grid-refresh and save
            // events, so these fire more than once during one mode change.
            InitializeUnits(mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            RestoreUserConfig(_userBACObjects, _userHIObjects);
            UpdateNeedSave("", e);
        }

        void InitializeBroadcastSignals()
        {
            // Broadcast objects are removed and then recreated at the insertion point, and both
            // lists are re-sorted so unit and outdoor rows shift by the same count.
            DeleteBroadcastSignals();
            CreateBroadcastSignals();
            SetConversions();
            UpdateNeedSave("", new EventArgs());
            UpdateSignalsGridView("", new EventArgs());
        }

        public void CreateBroadcastSignals()
        {
            // Broadcast signals are inserted at CalculteIdToInsertBroadcast. This field is never
            // assigned in this class, so it holds its default of 0 unless set elsewhere. With 0,
            // the five global signals take ConfigIDs 0..4, and the OU insertion point of 5 relies
            // on that.
            int idToInsertNow = CalculteIdToInsertBroadcast;
            int signalsToCreate = GetSignalsToAddBroadcast();
            // The first argument is idToInsertNow - 1. With idToInsertNow 0 this is -1.
            mInternal.IncrementIdxConfig(idToInsertNow - 1, signalsToCreate);
            mExternal.IncrementIdxConfig((idToInsertNow - 1), signalsToCreate);
            CreateSignalsWithParamsBroadcast(idToInsertNow);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.HsObjects = mExternal.HsObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private int GetSignalsToAddBroadcast()
        {
            // Five in both modes. Only the fan-speed object differs between HLINK and the other
            // modes, and exactly one of its two variants is created.
            return 5;
        }

        private void DeleteBroadcastSignals()
        {
            // Broadcast objects are those with neither unit nor outdoor index. Deleting from the
            // highest ConfigID keeps the remaining IDs valid.
            foreach (HsObject hIobj in mExternal.HsObjects.Where(x => x.UnitID == -1 && x.Ouid == -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(hIobj.ConfigID);
            }
        }

        private void InitializeOUSignals()
        {
            // Outdoor indexes come in the order their first enabled unit appears, not sorted. Each
            // insertion still goes after the last lower outdoor block, so the final order is
            // ascending. With units on outdoor 2 then 0, outdoor 2 is first placed at ConfigID 5,
            // then outdoor 0 is also placed at 5, pushing outdoor 2 after it.
            List<int> ouIndexes = mExternal.UnitList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();
            for (int i = 0; i < ouIndexes.Count; i++)
            {
                List<HsObject> filteredExternalList = mExternal.HsObjects.Where(x => x.UnitID == -1 && x.Ouid != -1
                && x.Ouid < ouIndexes[i]).ToList();
                if (filteredExternalList.Count > 0)
                {
                    HsObject biggestConfigId = filteredExternalList.OrderByDescending(x => x.ConfigID).First();
                    CreateOUSignals(ouIndexes[i], (biggestConfigId.ConfigID + 1));
                }
                else
                {
                    CreateOUSignals(ouIndexes[i], 5);
                }
            }
        }

        void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs args = (MyEventArgs)e;
            HsUnit changedUnit = new HsUnit((HsUnit)sender);
            int originalUnitIndex = (Int32)args.Args[0];
            //if same IU same parameters, do nothing
            if (JalvirixHs.HSUnitsEqual(changedUnit, mExternal.UnitList[originalUnitIndex]))
            {
                return;
            }
            // The unit is stored without touching any signals, and only a save is raised.
            mExternal.UnitList[originalUnitIndex] = changedUnit;
            UpdateNeedSave("", e);
        }

        void CsnetUpdate(object sender, EventArgs e)
        {
            // The CSNET configuration is replaced by a new HiCsnetConfig built from the sender,
            // and no signal is rebuilt.
            mExternal.CsnetConfig = new HiCsnetConfig((HiCsnetConfig)sender);
            UpdateNeedSave("", e);
        }

        void WorkingModeUpdate(object sender, EventArgs e)
        {
            mExternal.WorkingMode = (HsConfigMode)sender;
            // The conversion tables depend on the working mode and must be rebuilt before the
            // signals that reference them.
            InitializeConversions();
            InitializeUnits(mExternal.UnitList, e);
        }

        private void DeleteUnitSignals(HsUnit unit)
        {
            // Only rows with this unit's Index are removed, and outdoor and broadcast rows stay.
            foreach (HsObject hIobj in mExternal.HsObjects.Where(x => x.UnitID == unit.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(hIobj.ConfigID);
            }
        }

        public void CreateUnitSignals(HsUnit unit)
        {
            // Example: broadcast rows at 0..4, an HLINK outdoor block at 5..12, and no units yet.
            // For a unit with Index 0, CalculteIdToInsert returns 13 and GetSignalsToAdd returns
            // 38, so the new unit takes ConfigIDs 13..50.
            int idToInsertNow = CalculteIdToInsert(unit.Index);
            int signalsToCreate = GetSignalsToAdd(unit);
            // Existing ConfigIDs from the insertion point onward are shifted by signalsToCreate to
            // open a gap. The new objects are then created with ConfigIDs inside that gap. Both
            // lists are re-sorted afterwards so that list position equals ConfigID again.
            // DeleteObject, RestoreUserConfig and grid row indexing all depend on this.
            mInternal.IncrementIdxConfig(idToInsertNow - 1, signalsToCreate);
            mExternal.IncrementIdxConfig((idToInsertNow - 1), signalsToCreate);
            CreateSignalsWithParams(unit, idToInsertNow);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.HsObjects = mExternal.HsObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates the BACnet block of one unit, then the HS block, both starting at the same
        /// ConfigID. The signals created depend on the working mode, and temperature objects take
        /// units from the temperature mode.
        /// </summary>
        private void CreateSignalsWithParams(HsUnit unit, int configID = -1)
        {
            int bacId;
            if (configID == -1)
            {
                // With no ConfigID given, the block is appended at the current end of the list.
                bacId = mInternal.BacObjects.Count;
            }
            else
            {
                bacId = configID;
            }
            Int32 units = 62;
            if (mExternal.TemperatureMode == HsTemperatureMode.FAHRENHEIT)
            {
                units = 64;
            }
            // Each call takes the next ConfigID. Every object is requested as enabled, but
            // CreateHSBacNetObject may still take a different active flag from AddressesStorer.
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ONOFF_S, bacId++, BacnetType.BI, true, -1, 0);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ONOFF_C, bacId++, BacnetType.BO, true, -1, 0);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_MODE_S, bacId++, BacnetType.MI, true, -1, 0);
            // The trailing arguments set state text and conversion ID: MODE_C gets 0 and 0,
            // FANSPEED_C gets 1 and 2, and VANEPOS_C gets 2 and 1. These are the same conversion
            // indexes SetConversions assigns in HLINK mode.
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_MODE_C, bacId++, BacnetType.MO, true, -1, 0, false, false, 0, false);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_SETPOINT_S, bacId++, BacnetType.AI, true, units);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_SETPOINT_C, bacId++, BacnetType.AO, true, units);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_FANSPEED_S, bacId++, BacnetType.MI, true, -1, 1);
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_FANSPEED_C, bacId++, BacnetType.MO, true, -1, 1, false, false, 2, false);
            }
            else
            {
                // Outside SYSTEMLINK, fan speed uses the three-step variant with state texts 6 and
                // no remap.
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_FANSPEED_S_CSNET, bacId++, BacnetType.MI, true, -1, 6);
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_FANSPEED_C_CSNET, bacId++, BacnetType.MO, true, -1, 6);
            }
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_VANEPOS_S, bacId++, BacnetType.MI, true, -1, 2);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_VANEPOS_C, bacId++, BacnetType.MO, true, -1, 2, false, false, 1, false);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_REMOTETEMP, bacId++, BacnetType.AI, true, units);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_INLETTEMP, bacId++, BacnetType.AI, true, units);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_OUTLETTEMP, bacId++, BacnetType.AI, true, units);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_GASPIPE, bacId++, BacnetType.AI, true, units);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_LIQUIDPIPE, bacId++, BacnetType.AI, true, units);
            // ERRORCODE, and COMP_STOPCAUSE further down, pass unit code 95 instead of the
            // temperature units.
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ERRORCODE, bacId++, BacnetType.AI, true, 95);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_FILTERSIGN, bacId++, BacnetType.BI, true, -1, 1);
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_FILTERRESET, bacId++, BacnetType.BO, true, -1, -1);
            }
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_COMMSTATUS, bacId++, BacnetType.BI, true, -1, 2);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ALLOW_ONOFF_RC_S, bacId++, BacnetType.BI, true, -1, 3);
            }
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ALLOW_ONOFF_RC_C, bacId++, BacnetType.BO, true, -1, 3);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ALLOW_MODE_RC_S, bacId++, BacnetType.BI, true, -1, 3);
            }
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ALLOW_MODE_RC_C, bacId++, BacnetType.BO, true, -1, 3);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ALLOW_SETPOINT_RC_S, bacId++, BacnetType.BI, true, -1, 3);
            }
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ALLOW_SETPOINT_RC_C, bacId++, BacnetType.BO, true, -1, 3);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ALLOW_FAN_RC_S, bacId++, BacnetType.BI, true, -1, 3);
            }
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ALLOW_FAN_RC_C, bacId++, BacnetType.BO, true, -1, 3);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_TYPE, bacId++, BacnetType.MI, true, -1, 3);
            }
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ADDRESS, bacId++, BacnetType.AI, true, units);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_SYSADDRESS, bacId++, BacnetType.AI, true, units);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_DEHUM, bacId++, BacnetType.BI, true, -1, 4);
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_DEHUM_CORRECT_S, bacId++, BacnetType.MI, true, -1, 4);
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_DEHUM_CORRECT_C, bacId++, BacnetType.MO, true, -1, 4);
            }
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_COMP_STOPCAUSE, bacId++, BacnetType.AI, true, 95);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_VALVE_OPEN, bacId++, BacnetType.AI, true, units);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_OPCONDITION, bacId++, BacnetType.MI, true, -1, 5);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_SW_TEMP, bacId++, BacnetType.AI, true, units);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                // SW_CONFIG is the last object, so bacId is not incremented. In other modes
                // SW_TEMP is the last object created.
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_SW_CONFIG, bacId, BacnetType.BI, true, -1, 7);
            }

            // The counter restarts here so HsObjects receive the same ConfigIDs as the BACnet
            // objects just created. The conditional signals below must follow exactly the same
            // SYSTEMLINK branches as the internal block above. Otherwise the two lists drift out
            // of step.
            if (configID == -1)
            {
                bacId = mExternal.HsObjects.Count;
            }
            else
            {
                bacId = configID;
            }
            // In CreateHIObject(bacId, bacId++, ...), both arguments get the current counter: the
            // first reads it, and the second reads the same value before incrementing it. The
            // seventh argument is true for _S and measured rows and false for _C rows. The eighth
            // is shared by both halves of a pair, such as 0 for ONOFF_S and ONOFF_C.
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 0, SIG_BAC_HI_ONOFF_S, -1, false);
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, false, 0, SIG_BAC_HI_ONOFF_C, -1, false);
            // MODE_S here, and FANSPEED_S and VANEPOS_S below, pass 0, 2 and 1 with true as their
            // last two arguments. These are the same numbers the matching BACnet commands carry as
            // conversion IDs.
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 1, SIG_BAC_HI_MODE_S, 0, true);
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, false, 1, SIG_BAC_HI_MODE_C, -1, false);
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 2, SIG_BAC_HI_SETPOINT_S, -1, false);
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, false, 2, SIG_BAC_HI_SETPOINT_C, -1, false);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 3, SIG_BAC_HI_FANSPEED_S, 2, true);
                mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, false, 3, SIG_BAC_HI_FANSPEED_C, -1, false);
            }
            else
            {
                mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 3, SIG_BAC_HI_FANSPEED_S_CSNET, -1, false);
                mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, false, 3, SIG_BAC_HI_FANSPEED_C_CSNET, -1, false);
            }
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 4, SIG_BAC_HI_VANEPOS_S, 1, true);
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, false, 4, SIG_BAC_HI_VANEPOS_C, -1, false);
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 5, SIG_BAC_HI_REMOTETEMP, -1, false);
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 6, SIG_BAC_HI_INLETTEMP, -1, false);
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 7, SIG_BAC_HI_OUTLETTEMP, -1, false);
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 8, SIG_BAC_HI_GASPIPE, -1, false);
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 9, SIG_BAC_HI_LIQUIDPIPE, -1, false);
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 10, SIG_BAC_HI_ERRORCODE, -1, false);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 11, SIG_BAC_HI_FILTERSIGN, -1, false);
                mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, false, 12, SIG_BAC_HI_FILTERRESET, -1, false);
            }
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 13, SIG_BAC_HI_COMMSTATUS, -1, false);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 14, SIG_BAC_HI_ALLOW_ONOFF_RC_S, -1, false);
            }
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, false, 14, SIG_BAC_HI_ALLOW_ONOFF_RC_C, -1, false);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 15, SIG_BAC_HI_ALLOW_MODE_RC_S, -1, false);
            }
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, false, 15, SIG_BAC_HI_ALLOW_MODE_RC_C, -1, false);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 16, SIG_BAC_HI_ALLOW_SETPOINT_RC_S, -1, false);
            }
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, false, 16, SIG_BAC_HI_ALLOW_SETPOINT_RC_C, -1, false);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 17, SIG_BAC_HI_ALLOW_FAN_RC_S, -1, false);
            }
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, false, 17, SIG_BAC_HI_ALLOW_FAN_RC_C, -1, false);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 18, SIG_BAC_HI_TYPE, -1, false);
            }
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 19, SIG_BAC_HI_ADDRESS, -1, false);
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 20, SIG_BAC_HI_SYSADDRESS, -1, false);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 21, SIG_BAC_HI_DEHUM, -1, false);
                mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 22, SIG_BAC_HI_DEHUM_CORRECT_S, -1, false);
                mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, false, 22, SIG_BAC_HI_DEHUM_CORRECT_C, -1, false);
            }
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 23, SIG_BAC_HI_COMP_STOPCAUSE, -1, false);
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 24, SIG_BAC_HI_VALVE_OPEN, -1, false);
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 25, SIG_BAC_HI_OPCONDITION, -1, false);
            mExternal.CreateHIObject(bacId, bacId++, unit.Index, -1, false, true, true, 26, SIG_BAC_HI_SW_TEMP, -1, false);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                // SW_CONFIG closes the block and reuses bacId for both ConfigID arguments without
                // incrementing.
                mExternal.CreateHIObject(bacId, bacId, unit.Index, -1, false, true, true, 27, SIG_BAC_HI_SW_CONFIG, -1, false);
            }
        }

        /// <summary>
        /// Puts the remap operations on mode, fan and vane objects. In HLINK mode they use
        /// operations 0, 2 and 1. Indoor command entries pass setInternal false, so their BACnet
        /// side keeps its creation-time settings, and their HS side changes only if the object
        /// reports IsStatus.
        /// </summary>
        private void SetConversions()
        {
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                SetObjectConversion(SIG_BAC_HI_GLOBAL_MODE, 0, HvacSignalType.GLOBAL);
                SetObjectConversion(SIG_BAC_HI_GLOBAL_FANSPEED, 2, HvacSignalType.GLOBAL);
                SetObjectConversion(SIG_BAC_HI_GLOBAL_VANEPOS, 1, HvacSignalType.GLOBAL);
                SetObjectConversion(SIG_BAC_HI_MODE_S, 0, HvacSignalType.IU);
                SetObjectConversion(SIG_BAC_HI_MODE_C, 0, HvacSignalType.IU, false);
                SetObjectConversion(SIG_BAC_HI_FANSPEED_S, 2, HvacSignalType.IU);
                SetObjectConversion(SIG_BAC_HI_FANSPEED_C, 2, HvacSignalType.IU, false);
                SetObjectConversion(SIG_BAC_HI_VANEPOS_S, 1, HvacSignalType.IU);
                SetObjectConversion(SIG_BAC_HI_VANEPOS_C, 1, HvacSignalType.IU, false);
            }
            else
            {
                // In the non-SYSTEMLINK mode, status objects are converted only on the HS side and
                // commands only on the BACnet side.
                SetObjectConversion(SIG_BAC_HI_GLOBAL_MODE, 1, HvacSignalType.GLOBAL, true, false);
                SetObjectConversion(SIG_BAC_HI_GLOBAL_VANEPOS, 2, HvacSignalType.GLOBAL, true, false);
                SetObjectConversion(SIG_BAC_HI_MODE_S, 0, HvacSignalType.IU, false, true);
                SetObjectConversion(SIG_BAC_HI_MODE_C, 1, HvacSignalType.IU, true, false);
                SetObjectConversion(SIG_BAC_HI_VANEPOS_S, 2, HvacSignalType.IU, false, true);
                SetObjectConversion(SIG_BAC_HI_VANEPOS_C, 2, HvacSignalType.IU, true, false);
            }
        }

        /// <summary>
        /// Selects HS objects by spec index and group. For each one it replaces the HS operations
        /// with one inverted entry when the object is a status object, and replaces the paired
        /// BACnet object's operations with one non-inverted entry.
        /// </summary>
        private void SetObjectConversion(int signalSpecIndex, Int16 conversionIndex, HvacSignalType signalType, Boolean setInternal = true, Boolean setExternal = true)
        {
            List<HsObject> filteredObjects;

            switch (signalType)
            {
                case HvacSignalType.GLOBAL:
                    // Broadcast objects have neither a unit nor an outdoor index. IU objects have
                    // a unit and no outdoor index, and OU objects have the reverse. An unknown
                    // type selects nothing.
                    filteredObjects = mExternal.HsObjects.Where(x => x.SignalSpecIndex == signalSpecIndex
                    && x.Ouid == -1 && x.UnitID == -1).ToList();
                    break;
                case HvacSignalType.IU:
                    filteredObjects = mExternal.HsObjects.Where(x => x.SignalSpecIndex == signalSpecIndex
                    && x.Ouid == -1 && x.UnitID != -1).ToList();
                    break;
                case HvacSignalType.OU:
                    filteredObjects = mExternal.HsObjects.Where(x => x.SignalSpecIndex == signalSpecIndex
                    && x.Ouid != -1 && x.UnitID == -1).ToList();
                    break;
                default:
                    filteredObjects = new List<HsObject>();
                    break;
            }

            // The HS side gets the remap inverted and only on status objects. The BACnet side gets
            // it non-inverted. A value therefore passes through the same table in opposite
            // directions on read and write.
            foreach (HsObject objHi in filteredObjects)
            {
                // OperationIDs is cleared before the single entry is added, so calling
                // SetConversions again replaces the remap instead of adding a second one.
                if (objHi.IsStatus && setExternal)
                {
                    objHi.OperationIDs.Clear();
                    objHi.OperationIDs.Add(new ConversionId()
                    {
                        ConversionIndex = conversionIndex,
                        IsInverted = true
                    });
                }
                // The BACnet object is found by ConfigID rather than by position, and a missing
                // match is skipped.
                BACNetSrvObject relInternalObj = mInternal.BacObjects.Find(x => x.ConfigID == objHi.ConfigID);
                if (relInternalObj != null && setInternal)
                {
                    relInternalObj.OperationIDs.Clear();
                    relInternalObj.OperationIDs.Add(new ConversionId()
                    {
                        ConversionIndex = conversionIndex,
                        IsInverted = false
                    });
                }
            }
        }
        #endregion EXTERNAL_PROTOCOL_EVENTS
        #region AUXILIAR_FUNCTIONS

        /// <summary>
        /// Creates the five broadcast objects on both sides, starting at position, or at the end of
        /// the lists when position is -1. All five BACnet objects are commands and are created both
        /// virtual and general.
        /// </summary>
        private void CreateSignalsWithParamsBroadcast(int position)
        {
            int bacId;
            if (position == -1)
            {
                bacId = mInternal.BacObjects.Count;
            }
            else
            {
                bacId = position;
            }
            Int32 units = 62;
            if (mExternal.TemperatureMode == HsTemperatureMode.FAHRENHEIT)
            {
                units = 64;
            }
            // In HLINK mode fan speed uses state text 1 and conversion 2. Otherwise the CSNET
            // variant uses state text 6 and no conversion. Mode uses state text 0 with conversion
            // 0, and vane uses state text 2 with conversion 1.
            CreateHSBacNetObject(null, -1, SIG_BAC_HI_GLOBAL_ONOFF, bacId++, BacnetType.BO, true, -1, -1, true, true);
            CreateHSBacNetObject(null, -1, SIG_BAC_HI_GLOBAL_MODE, bacId++, BacnetType.MO, true, -1, 0, true, true, 0);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                CreateHSBacNetObject(null, -1, SIG_BAC_HI_GLOBAL_FANSPEED, bacId++, BacnetType.MO, true, -1, 1, true, true, 2);
            }
            else
            {
                CreateHSBacNetObject(null, -1, SIG_BAC_HI_GLOBAL_FANSPEED_CSNET, bacId++, BacnetType.MO, true, -1, 6, true, true, -1);
            }
            CreateHSBacNetObject(null, -1, SIG_BAC_HI_GLOBAL_VANEPOS, bacId++, BacnetType.MO, true, -1, 2, true, true, 1);
            CreateHSBacNetObject(null, -1, SIG_BAC_HI_GLOBAL_SETPOINT, bacId, BacnetType.AO, true, units, -1, true, true);
            if (position == -1)
            {
                bacId = mInternal.BacObjects.Count;
            }
            else
            {
                bacId = position;
            }
            // The HS broadcast objects restart at the same ConfigID and pass -1 for both unit and
            // outdoor index. The later filters rely on that to find them.
            mExternal.CreateHIObject(bacId, bacId++, -1, -1, true, true, false, 0, SIG_BAC_HI_GLOBAL_ONOFF, -1, false);
            mExternal.CreateHIObject(bacId, bacId++, -1, -1, true, true, false, 1, SIG_BAC_HI_GLOBAL_MODE, -1, false);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                mExternal.CreateHIObject(bacId, bacId++, -1, -1, true, true, false, 2, SIG_BAC_HI_GLOBAL_FANSPEED, -1, false);
            }
            else
            {
                mExternal.CreateHIObject(bacId, bacId++, -1, -1, true, true, false, 2, SIG_BAC_HI_GLOBAL_FANSPEED_CSNET, -1, false);
            }
            mExternal.CreateHIObject(bacId, bacId++, -1, -1, true, true, false, 3, SIG_BAC_HI_GLOBAL_VANEPOS, -1, false);
            mExternal.CreateHIObject(bacId, bacId, -1, -1, true, true, false, 4, SIG_BAC_HI_GLOBAL_SETPOINT, -1, false);
        }

        /// <summary>
        /// Creates one BACnet object for a unit, outdoor or broadcast signal. Name, instance and
        /// allowed-values text all come from the same unit, outdoor index and signal index, and the
        /// ConfigID is passed twice.
        /// </summary>
        private void CreateHSBacNetObject(HsUnit unit, int ouIndex, int idxSignal, int cfgID, BacnetType type, bool enabled, int units = -1, int stateIndex = -1, bool isVirtual = false, bool isGeneral = false, int conversionID = -1, bool conversionInverted = false)
        {
            // A null unit is stored under unit index -1. The stored-address lookup uses the same
            // key for the active flag.
            int unitIndex = unit != null ? unit.Index : -1;
            // The active flag is looked up with enabled as the first argument and the same key
            // StoreUserAddress writes: spec index, unit, outdoor index and port -1.
            bool activeSignal = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, unitIndex, ouIndex, -1);
            mInternal.CreateBacNetObject(GetBACNameFromIndex(unit, idxSignal, ouIndex),
                type, activeSignal, units, stateIndex, -1, -1, cfgID, cfgID, isVirtual, true, GetBACInstanceFromHIUnit(unit, idxSignal, ouIndex), -1, isGeneral,
                GetAllowedValues(unit, ouIndex, idxSignal, mExternal.TemperatureMode), conversionID, conversionInverted, -1);
        }

        /// <summary>
        /// Returns the BACnet instance for a signal. A stored CUSTOM address is used first.
        /// Otherwise the instance is computed from the group: broadcast, indoor unit, or outdoor
        /// unit.
        /// </summary>
        private int GetBACInstanceFromHIUnit(HsUnit unit, int signalIndex = 0, int ouIndex = -1)
        {
            int bacInstance;
            // A null unit is looked up as unit -1, the same key CreateHSBacNetObject and
            // StoreUserAddress use for broadcast and outdoor rows.
            int unitIndex = unit == null ? -1 : unit.Index;
            // In CUSTOM mode a user-edited instance stored for this signal, unit and outdoor unit
            // takes priority over the computed one. This keeps manual instances across rebuilds.
            // In FIXED mode the computed value is always used.
            if (mInternal.InstanceMode == BacInstanceMode.CUSTOM
                && AddressesStorer.Contains(signalIndex, unitIndex, ouIndex, -1, true))
            {
                return Convert.ToInt32(AddressesStorer.GetAddress(signalIndex, unitIndex, ouIndex, -1, true));
            }

            // Broadcast signals use instances 0..2 per BACnet type. ONOFF is a BO, MODE an MO and
            // SETPOINT an AO, so sharing 0 does not clash. The two fan-speed variants both take 1
            // because only one of them exists in a given working mode.
            if (ouIndex == -1 && unit == null) //GLOBAL
            {
                switch (signalIndex)
                {
                    case SIG_BAC_HI_GLOBAL_ONOFF:
                        bacInstance = 0;
                        break;
                    case SIG_BAC_HI_GLOBAL_MODE:
                        bacInstance = 0;
                        break;
                    case SIG_BAC_HI_GLOBAL_FANSPEED:
                        bacInstance = 1;
                        break;
                    case SIG_BAC_HI_GLOBAL_FANSPEED_CSNET:
                        bacInstance = 1;
                        break;
                    case SIG_BAC_HI_GLOBAL_VANEPOS:
                        bacInstance = 2;
                        break;
                    case SIG_BAC_HI_GLOBAL_SETPOINT:
                        bacInstance = 0;
                        break;
                    default:
                        bacInstance = 0;
                        break;
                }
                return bacInstance;
            }
            if (ouIndex == -1 && unit != null) //IU
            {
                // Offsets are distinct within each BACnet type as created in
                // CreateSignalsWithParams: AI 0..11, AO 0, BI 0..8, BO 0..5, MI 0..5 and MO 0..3.
                // Both fan-speed variants share offset 1, because only one of them exists in a
                // given mode.
                switch (signalIndex)
                {
                    case SIG_BAC_HI_ONOFF_S:
                        bacInstance = 0;
                        break;
                    case SIG_BAC_HI_ONOFF_C:
                        bacInstance = 0;
                        break;
                    case SIG_BAC_HI_MODE_S:
                        bacInstance = 0;
                        break;
                    case SIG_BAC_HI_MODE_C:
                        bacInstance = 0;
                        break;
                    case SIG_BAC_HI_SETPOINT_S:
                        bacInstance = 0;
                        break;
                    case SIG_BAC_HI_SETPOINT_C:
                        bacInstance = 0;
                        break;
                    case SIG_BAC_HI_FANSPEED_S:
                        bacInstance = 1;
                        break;
                    case SIG_BAC_HI_FANSPEED_C:
                        bacInstance = 1;
                        break;
                    case SIG_BAC_HI_FANSPEED_S_CSNET:
                        bacInstance = 1;
                        break;
                    case SIG_BAC_HI_FANSPEED_C_CSNET:
                        bacInstance = 1;
                        break;
                    case SIG_BAC_HI_VANEPOS_S:
                        bacInstance = 2;
                        break;
                    case SIG_BAC_HI_VANEPOS_C:
                        bacInstance = 2;
                        break;
                    case SIG_BAC_HI_REMOTETEMP:
                        bacInstance = 1;
                        break;
                    case SIG_BAC_HI_INLETTEMP:
                        bacInstance = 2;
                        break;
                    case SIG_BAC_HI_OUTLETTEMP:
                        bacInstance = 3;
                        break;
                    case SIG_BAC_HI_GASPIPE:
                        bacInstance = 4;
                        break;
                    case SIG_BAC_HI_LIQUIDPIPE:
                        bacInstance = 5;
                        break;
                    case SIG_BAC_HI_ERRORCODE:
                        bacInstance = 6;
                        break;
                    case SIG_BAC_HI_FILTERSIGN:
                        bacInstance = 1;
                        break;
                    case SIG_BAC_HI_FILTERRESET:
                        bacInstance = 1;
                        break;
                    case SIG_BAC_HI_COMMSTATUS:
                        bacInstance = 2;
                        break;
                    case SIG_BAC_HI_ALLOW_ONOFF_RC_S:
                        bacInstance = 3;
                        break;
                    case SIG_BAC_HI_ALLOW_ONOFF_RC_C:
                        bacInstance = 2;
                        break;
                    case SIG_BAC_HI_ALLOW_MODE_RC_S:
                        bacInstance = 4;
                        break;
                    case SIG_BAC_HI_ALLOW_MODE_RC_C:
                        bacInstance = 3;
                        break;
                    case SIG_BAC_HI_ALLOW_SETPOINT_RC_S:
                        bacInstance = 5;
                        break;
                    case SIG_BAC_HI_ALLOW_SETPOINT_RC_C:
                        bacInstance = 4;
                        break;
                    case SIG_BAC_HI_ALLOW_FAN_RC_S:
                        bacInstance = 6;
                        break;
                    case SIG_BAC_HI_ALLOW_FAN_RC_C:
                        bacInstance = 5;
                        break;
                    case SIG_BAC_HI_TYPE:
                        bacInstance = 3;
                        break;
                    case SIG_BAC_HI_ADDRESS:
                        bacInstance = 7;
                        break;
                    case SIG_BAC_HI_SYSADDRESS:
                        bacInstance = 8;
                        break;
                    case SIG_BAC_HI_DEHUM:
                        bacInstance = 7;
                        break;
                    case SIG_BAC_HI_DEHUM_CORRECT_S:
                        bacInstance = 4;
                        break;
                    case SIG_BAC_HI_DEHUM_CORRECT_C:
                        bacInstance = 3;
                        break;
                    case SIG_BAC_HI_COMP_STOPCAUSE:
                        bacInstance = 9;
                        break;
                    case SIG_BAC_HI_VALVE_OPEN:
                        bacInstance = 10;
                        break;
                    case SIG_BAC_HI_OPCONDITION:
                        bacInstance = 5;
                        break;
                    case SIG_BAC_HI_SW_TEMP:
                        bacInstance = 11;
                        break;
                    case SIG_BAC_HI_SW_CONFIG:
                        bacInstance = 8;
                        break;
                    default:
                        bacInstance = 0;
                        break;
                }
                // Indoor-unit instances are grouped in blocks of 100 per unit, starting at 100 so
                // they never collide with the small global instances. For example, unit Index 2
                // with REMOTETEMP (offset 1) gives (2 + 1) * 100 + 1 = 301. Offsets restart per
                // BACnet type, so a BI and an AI of the same unit can share a number. This works
                // because BACnet object identity is type plus instance. A unit needs fewer than
                // 100 offsets, so the blocks do not overlap.
                return (unit.Index + 1) * 100 + bacInstance;
            }
            if (unit == null) //OU
            {
                // Outdoor offsets 0..6 are all analog inputs. COMERROR is a BI, so its offset 0
                // does not collide with AIRTEMP_S.
                switch (signalIndex)
                {
                    case SIG_BAC_HI_OU_AIRTEMP_S:
                        bacInstance = 0;
                        break;
                    case SIG_BAC_HI_OU_TOPTEMP_S:
                        bacInstance = 1;
                        break;
                    case SIG_BAC_HI_OU_REALFREQ_S:
                        bacInstance = 2;
                        break;
                    case SIG_BAC_HI_OU_CURRENT_S:
                        bacInstance = 3;
                        break;
                    case SIG_BAC_HI_OU_VALVEOPEN_S:
                        bacInstance = 4;
                        break;
                    case SIG_BAC_HI_OU_DISCHPRESS_S:
                        bacInstance = 5;
                        break;
                    case SIG_BAC_HI_OU_SUCTPRESS_S:
                        bacInstance = 6;
                        break;
                    case SIG_BAC_HI_OU_COMERROR:
                        bacInstance = 0;
                        break;
                    default:
                        bacInstance = 0;
                        break;
                }
                // Outdoor-unit instances start at 20000 with a stride of 25 per outdoor unit. For
                // example, ouIndex 3 with REALFREQ (offset 2) gives 20000 + 3 * 25 + 2 = 20077.
                // Offsets stay below 25, so outdoor units never overlap each other. The range also
                // sits above every indoor block up to unit Index 198.
                return 20000 + ouIndex * 25 + bacInstance;
            }
            // This is reached only when both a unit and an outdoor index are given. In that case
            // the outdoor index itself is returned as the instance.
            return ouIndex;
        }

        /// <summary>
        /// Builds the BACnet name from an outdoor/indoor prefix plus a fixed signal text. Broadcast
        /// signals get a plain name, and an unknown index gives an empty string.
        /// </summary>
        private string GetBACNameFromIndex(HsUnit unit, int signalSpecIndex, int outdoorIndex = -1)
        {
            // Names are 1-based by default. With the Hitachi flag they are 0-based. For example,
            // OutdoorUnit 0 and IndoorUnit 2 give "O01U03_" by default and "O00U02_" with the
            // Hitachi flag.
            int indexModifier = 1;
            if (_isHitachi)
            {
                indexModifier = 0;
            }
            if (unit != null)
            {
                // ToString("00") pads to two digits. With the default modifier, OutdoorUnit 1 and
                // IndoorUnit 10 give "O02U11_". Values of 100 or more print all their digits.
                string prefix = "O" + ((unit.OutdoorUnit + indexModifier).ToString("00")) + "U" + ((unit.IndoorUnit + indexModifier).ToString("00")) + "_";
                switch (signalSpecIndex)
                {
                    case SIG_BAC_HI_ONOFF_S:
                        return prefix + "On/Off_S";
                    case SIG_BAC_HI_ONOFF_C:
                        return prefix + "On/Off_C";
                    case SIG_BAC_HI_MODE_S:
                        return prefix + "Mode_S";
                    case SIG_BAC_HI_MODE_C:
                        return prefix + "Mode_C";
                    case SIG_BAC_HI_SETPOINT_S:
                        return prefix + "Setpoint_S";
                    case SIG_BAC_HI_SETPOINT_C:
                        return prefix + "Setpoint_C";
                    case SIG_BAC_HI_FANSPEED_S:
                        return prefix + "FanSpeed_S";
                    case SIG_BAC_HI_FANSPEED_C:
                        return prefix + "FanSpeed_C";
                    // Both fan-speed variants produce the same name, since only one of them exists
                    // for a unit at a time.
                    case SIG_BAC_HI_FANSPEED_S_CSNET:
                        return prefix + "FanSpeed_S";
                    case SIG_BAC_HI_FANSPEED_C_CSNET:
                        return prefix + "FanSpeed_C";
                    case SIG_BAC_HI_VANEPOS_S:
                        return prefix + "Air louver Position_S";
                    case SIG_BAC_HI_VANEPOS_C:
                        return prefix + "Air louver Position_C";
                    case SIG_BAC_HI_REMOTETEMP:
                        return prefix + "Remote Sensor Temp.";
                    case SIG_BAC_HI_INLETTEMP:
                        return prefix + "Inlet Temp.";
                    case SIG_BAC_HI_OUTLETTEMP:
                        return prefix + "Outlet Temp.";
                    case SIG_BAC_HI_GASPIPE:
                        return prefix + "GasPipe Temp.";
                    case SIG_BAC_HI_LIQUIDPIPE:
                        return prefix + "LiquidPipe Temp.";
                    case SIG_BAC_HI_ERRORCODE:
                        return prefix + "Unit Error code";
                    case SIG_BAC_HI_FILTERSIGN:
                        return prefix + "FilterSign";
                    case SIG_BAC_HI_FILTERRESET:
                        return prefix + "FilterReset";
                    case SIG_BAC_HI_COMMSTATUS:
                        return prefix + "Communication Status";
                    case SIG_BAC_HI_ALLOW_ONOFF_RC_S:
                        return prefix + "Allow On/Off from RC_S";
                    case SIG_BAC_HI_ALLOW_ONOFF_RC_C:
                        return prefix + "Allow On/Off from RC_C";
                    case SIG_BAC_HI_ALLOW_MODE_RC_S:
                        return prefix + "Allow Mode from RC_S";
                    case SIG_BAC_HI_ALLOW_MODE_RC_C:
                        return prefix + "Allow Mode from RC_C";
                    case SIG_BAC_HI_ALLOW_SETPOINT_RC_S:
                        return prefix + "Allow Setpoint from RC_S";
                    case SIG_BAC_HI_ALLOW_SETPOINT_RC_C:
                        return prefix + "Allow Setpoint from RC_C";
                    case SIG_BAC_HI_ALLOW_FAN_RC_S:
                        return prefix + "Allow Fan from RC_S";
                    case SIG_BAC_HI_ALLOW_FAN_RC_C:
                        return prefix + "Allow Fan from RC_C";
                    case SIG_BAC_HI_TYPE:
                        return prefix + "Unit type";
                    case SIG_BAC_HI_ADDRESS:
                        return prefix + "Unit Address";
                    case SIG_BAC_HI_SYSADDRESS:
                        return prefix + "System Address";
                    case SIG_BAC_HI_DEHUM:
                        return prefix + "Dehumidification";
                    case SIG_BAC_HI_DEHUM_CORRECT_S:
                        return prefix + "Dehum. Correction_S";
                    case SIG_BAC_HI_DEHUM_CORRECT_C:
                        return prefix + "Dehum. Correction_C";
                    case SIG_BAC_HI_COMP_STOPCAUSE:
                        return prefix + "Comp. Stop Cause";
                    case SIG_BAC_HI_VALVE_OPEN:
                        return prefix + "IDU expansion valve";
                    case SIG_BAC_HI_OPCONDITION:
                        return prefix + "Operat. Condition";
                    case SIG_BAC_HI_SW_TEMP:
                        return prefix + "RC SW Temp.";
                    case SIG_BAC_HI_SW_CONFIG:
                        return prefix + "RC SW Config";
                    default:
                        break;
                }
            }
            else if (outdoorIndex != -1)
            {
                // The outdoor prefix has no underscore. OU 0 with REALFREQ gives "O01Total Real
                // Comp. Freq.".
                string prefix = "O" + ((outdoorIndex + indexModifier).ToString("00"));
                switch (signalSpecIndex)
                {
                    case SIG_BAC_HI_OU_AIRTEMP_S:
                        return prefix + "Outdoor Air Temp.";
                    case SIG_BAC_HI_OU_TOPTEMP_S:
                        return prefix + "Comp.Top Temp.";
                    case SIG_BAC_HI_OU_REALFREQ_S:
                        return prefix + "Total Real Comp. Freq.";
                    case SIG_BAC_HI_OU_CURRENT_S:
                        return prefix + "Total Comp. Current";
                    case SIG_BAC_HI_OU_VALVEOPEN_S:
                        return prefix + "Out Exp. Valve 1 Open";
                    case SIG_BAC_HI_OU_DISCHPRESS_S:
                        return prefix + "Discharge Pressure";
                    case SIG_BAC_HI_OU_SUCTPRESS_S:
                        return prefix + "Suction Pressure";
                    case SIG_BAC_HI_OU_COMERROR:
                        return prefix + "Communication Status";
                    default:
                        break;
                }
            }
            else
            {
                // Broadcast names carry no prefix, so they are the same in every project whatever
                // the flag.
                switch (signalSpecIndex)
                {
                    case SIG_BAC_HI_GLOBAL_ONOFF:
                        return "On/Off (all units)";
                    case SIG_BAC_HI_GLOBAL_MODE:
                        return "Mode (all units)";
                    case SIG_BAC_HI_GLOBAL_FANSPEED:
                        return "FanSpeed (all units)";
                    case SIG_BAC_HI_GLOBAL_FANSPEED_CSNET:
                        return "FanSpeed (all units)";
                    case SIG_BAC_HI_GLOBAL_VANEPOS:
                        return "Air louver Position (all units)";
                    case SIG_BAC_HI_GLOBAL_SETPOINT:
                        return "Temperature Setpoint (all units)";
                    default:
                        break;
                }
            }
            // An unknown signal index yields an empty name.
            return "";
        }

        /// <summary>
        /// The returned constants serve as counts, not signal indices. SYSTEMLINK creates 38
        /// objects per indoor unit in CreateSignalsWithParams, and the other mode creates 27. These
        /// numbers happen to equal SIG_BAC_HI_FANSPEED_S_CSNET and SIG_BAC_HI_TYPE. If signals are
        /// added or removed there, this count must change with them. Otherwise IncrementIdxConfig
        /// opens a gap of the wrong size and ConfigIDs stop matching list positions.
        /// </summary>
        private int GetSignalsToAdd(HsUnit unit)
        {
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                return SIG_BAC_HI_FANSPEED_S_CSNET;
            }
            else
            {
                return SIG_BAC_HI_TYPE;
            }
        }

        private int CalculteIdToInsert(int selectedUnit)
        {
            // UnitID -1 marks broadcast and outdoor-unit objects. Because -1 is less than any unit
            // index, these objects always fall in the filter. A unit's block is therefore placed
            // after all broadcast and OU objects and after every unit with a lower index.
            // Returning 0 only happens when the list holds nothing below this unit.
            List<HsObject> filteredList = mExternal.HsObjects.Where(x => x.UnitID < selectedUnit).ToList();
            if (filteredList.Count == 0)
            {
                return 0;
            }
            HsObject biggestConfigId = filteredList.OrderByDescending(x => x.ConfigID).First();
            return biggestConfigId.ConfigID + 1;
        }
        #endregion AUXILIAR_FUNCTIONS

        #region SIGNALS_GRIDVIEW
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleCols = new List<int>();
            int prevIndex = 0;
            // External visible-column indexes are offset by the internal column count, so they
            // address the combined grid row.
            mInternal.GetVisibleColumns(visibleCols, prevIndex);
            prevIndex = prevIndex + mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleCols, prevIndex);
            return visibleCols;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                columns.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return columns;
        }

        public override Boolean ColumnAllowMultiChange(int columnIndex)
        {
            Boolean columnValue = true;
            // Columns beyond both blocks allow multi-change.
            if (columnIndex < mInternal.ColumnsCount)
            {
                columnValue = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                columnValue = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return columnValue;
        }

        public override Boolean IsEnabledObject(int objectId)
        {
            // A row is enabled when its HS device is enabled. The BACnet Active flag is not
            // considered here.
            if (mExternal.IsEnabledDevice(mExternal.HsObjects[objectId]))
            {
                return true;
            }
            return false;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Only the BACnet side validates values here, with both trailing flags passed as
            // false.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex, false, false))
            {
                return false;
            }
            return true;
        }

        public override Boolean IsFixedRows()
        {
            return true;
        }

        public override Boolean ImportAvailable()
        {
            return false;
        }

        public override Boolean ConversionsEnabled()
        {
            // Conversions are reported as disabled, which keeps the conversion columns out of
            // GetSpecificColumnHeaders and keeps PopulateExtraParameters out of
            // PopulateSignalsGridView.
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override Boolean ChangedIPDetected(string ip, Boolean isDhcp)
        {
            // The new IP and DHCP state are passed on to the BBMD settings, and the change is
            // always accepted.
            mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        public override Boolean CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                Version appVersion = new Version(connectedDevice.AppVersion);
                if (appVersion <= (new Version("1.0.3.0")) && _isHitachi)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message, 0);
                return true;
            }
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // The internal tooltip is the allowed-values text for the signal, rebuilt from the HS
            // object's unit, outdoor index and spec index.
            HsUnit relatedUnit = mExternal.UnitList.Find(x => x.Index == mExternal.HsObjects[objIndex].UnitID);
            return GetAllowedValues(relatedUnit, mExternal.HsObjects[objIndex].Ouid, mExternal.HsObjects[objIndex].SignalSpecIndex, mExternal.TemperatureMode);
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            // The external tooltip comes from JalvirixHs and uses SignalIndex rather than
            // SignalSpecIndex, together with temperature mode, working mode and the status flag.
            return JalvirixHs.GetSignalAllowedValues(mExternal.HsObjects[objIndex].SignalIndex, mExternal.HsObjects[objIndex].Ouid, mExternal.HsObjects[objIndex].UnitID,
                    mExternal.TemperatureMode, mExternal.WorkingMode, mExternal.HsObjects[objIndex].IsStatus);
        }

        /// <summary>
        /// Returns the human-readable value range for a signal. Broadcast, outdoor and indoor
        /// signals share index numbers, so the group is picked first.
        /// </summary>
        private string GetAllowedValues(HsUnit unit, int ouIndex, int signalSpecIndex, HsTemperatureMode tempMode)
        {
            // Any outdoor index selects the outdoor texts, even when a unit is given. Only a unit
            // with no outdoor index reaches the indoor texts.
            if (unit == null && ouIndex == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_HI_GLOBAL_ONOFF:
                        return "0-Off,1-On";
                    case SIG_BAC_HI_GLOBAL_MODE:
                        return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto";
                    case SIG_BAC_HI_GLOBAL_FANSPEED:
                        return "1-Auto,2-Low,3-Mid,4-High,5-High+";
                    case SIG_BAC_HI_GLOBAL_FANSPEED_CSNET:
                        return "1-Low,2-Mid,3-High";
                    case SIG_BAC_HI_GLOBAL_VANEPOS:
                        return "1-Auto,2-Pos1..8-Pos7";
                    case SIG_BAC_HI_GLOBAL_SETPOINT:
                        // The inner temperature switch covers only Celsius and Fahrenheit. Any
                        // other mode breaks out and ends with the empty string at the bottom.
                        switch (tempMode)
                        {
                            case HsTemperatureMode.CELSIUS:
                                return "Cool:19..30 ºC; Heat:17..30 ºC";
                            case HsTemperatureMode.FAHRENHEIT:
                                return "Cool:66..96 ºF; Heat:63..96 ºF";
                        }
                        break;
                    default:
                        return "";
                }
            }
            else if (ouIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_HI_OU_AIRTEMP_S:
                        switch (tempMode)
                        {
                            case HsTemperatureMode.CELSIUS:
                                return "-50..99 ºC";
                            case HsTemperatureMode.FAHRENHEIT:
                                return "-58..210 ºF";
                        }
                        break;
                    case SIG_BAC_HI_OU_TOPTEMP_S:
                        switch (tempMode)
                        {
                            case HsTemperatureMode.CELSIUS:
                                return "0..200 ºC";
                            case HsTemperatureMode.FAHRENHEIT:
                                return "32..392 ºF";
                        }
                        break;
                    case SIG_BAC_HI_OU_REALFREQ_S:
                        return "0..255 Hz";
                    case SIG_BAC_HI_OU_CURRENT_S:
                        return "0..255 A";
                    case SIG_BAC_HI_OU_VALVEOPEN_S:
                        return "0..100 %";
                    case SIG_BAC_HI_OU_DISCHPRESS_S:
                        return "-5.0..9.9 MPa";
                    case SIG_BAC_HI_OU_SUCTPRESS_S:
                        return "-5.0..9.9 MPa";
                    case SIG_BAC_HI_OU_COMERROR:
                        return "0-Not Exist, 1-Exist";
                    default:
                        return "";
                }
            }
            else
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_HI_ONOFF_S:
                        return "0-Off,1-On";
                    case SIG_BAC_HI_ONOFF_C:
                        return "0-Off,1-On";
                    case SIG_BAC_HI_MODE_S:
                        return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto";
                    case SIG_BAC_HI_MODE_C:
                        return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto";
                    case SIG_BAC_HI_SETPOINT_S:
                    case SIG_BAC_HI_SETPOINT_C:
                        switch (tempMode)
                        {
                            case HsTemperatureMode.CELSIUS:
                                return "Cool:19..30 ºC; Heat:17..30 ºC";
                            case HsTemperatureMode.FAHRENHEIT:
                                return "Cool:66..96 ºF; Heat:63..96 ºF";
                        }
                        break;
                    case SIG_BAC_HI_FANSPEED_S:
                        return "1-Auto,2-Low,3-Mid,4-High,5-High+";
                    case SIG_BAC_HI_FANSPEED_C:
                        return "1-Auto,2-Low,3-Mid,4-High,5-High+";
                    case SIG_BAC_HI_FANSPEED_S_CSNET:
                        return "1-Low,2-Mid,3-High";
                    case SIG_BAC_HI_FANSPEED_C_CSNET:
                        return "1-Low,2-Mid,3-High";
                    case SIG_BAC_HI_VANEPOS_S:
                        return "1-Auto,2-Pos1..8-Pos7";
                    case SIG_BAC_HI_VANEPOS_C:
                        return "1-Auto,2-Pos1..8-Pos7";
                    case SIG_BAC_HI_REMOTETEMP:
                    case SIG_BAC_HI_INLETTEMP:
                    case SIG_BAC_HI_OUTLETTEMP:
                    case SIG_BAC_HI_GASPIPE:
                    case SIG_BAC_HI_LIQUIDPIPE:
                        switch (tempMode)
                        {
                            case HsTemperatureMode.CELSIUS:
                                return "-63..63 ºC";
                            case HsTemperatureMode.FAHRENHEIT:
                                return "-81..145 ºF";
                        }
                        break;
                    case SIG_BAC_HI_ERRORCODE:
                        return "Error code";
                    case SIG_BAC_HI_FILTERSIGN:
                        return "0-Normal, 1-Alarm";
                    case SIG_BAC_HI_FILTERRESET:
                        return "1-Reset";
                    case SIG_BAC_HI_COMMSTATUS:
                        return "0-Not Exist, 1-Exist";
                    case SIG_BAC_HI_ALLOW_ONOFF_RC_S:
                        return "0-Allowed, 1-Not allowed";
                    case SIG_BAC_HI_ALLOW_ONOFF_RC_C:
                        return "0-Allowed, 1-Not allowed";
                    case SIG_BAC_HI_ALLOW_MODE_RC_S:
                        return "0-Allowed, 1-Not allowed";
                    case SIG_BAC_HI_ALLOW_MODE_RC_C:
                        return "0-Allowed, 1-Not allowed";
                    case SIG_BAC_HI_ALLOW_SETPOINT_RC_S:
                        return "0-Allowed, 1-Not allowed";
                    case SIG_BAC_HI_ALLOW_SETPOINT_RC_C:
                        return "0-Allowed, 1-Not allowed";
                    case SIG_BAC_HI_ALLOW_FAN_RC_S:
                        return "0-Allowed, 1-Not allowed";
                    case SIG_BAC_HI_ALLOW_FAN_RC_C:
                        return "0-Allowed, 1-Not allowed";
                    case SIG_BAC_HI_TYPE:
                        return "1:Not Defined,2-SS,3-FC,4-VRF,5-IU,6-ES";
                    case SIG_BAC_HI_ADDRESS:
                        return "0..63";
                    case SIG_BAC_HI_SYSADDRESS:
                        return "0..63";
                    case SIG_BAC_HI_DEHUM:
                        return "0-Disabled, 1-Enabled";
                    case SIG_BAC_HI_DEHUM_CORRECT_S:
                        return "1-0, 2-(-1), 3-(-2)";
                    case SIG_BAC_HI_DEHUM_CORRECT_C:
                        return "1-0, 2-(-1), 3-(-2)";
                    case SIG_BAC_HI_COMP_STOPCAUSE:
                        return "255-Operation Off, Other-See manual";
                    case SIG_BAC_HI_OPCONDITION:
                        return "1-Off, 2-Thermo Off, 3-Thermo On, 4-Alarm";
                    case SIG_BAC_HI_VALVE_OPEN:
                        return "0..100";
                    case SIG_BAC_HI_SW_TEMP:
                        switch (tempMode)
                        {
                            case HsTemperatureMode.CELSIUS:
                                return "-63..63 ºC";
                            case HsTemperatureMode.FAHRENHEIT:
                                return "-81..145 ºF";
                        }
                        break;
                    case SIG_BAC_HI_SW_CONFIG:
                        return "0-Without RCS, 1-With RCS";
                    default:
                        return "";
                }
            }
            return "";
        }

        public override Boolean NeedRecreateSignals(System.Version projVersion)
        {
            if (projVersion == new System.Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
            {
                //If unknown protocol version or protocol version older than current program version then recreate
                return true;
            }
            return false;
        }

        public override void RecreateSignals(System.Version projVersion)
        {
            // Conversions and state texts are reset before the signals are rebuilt, because the
            // new objects refer to them by index.
            InitializeConversions();
            InitializeStateTexts();
            // ToList creates separate lists, so the deletions during the rebuild do not remove
            // entries from the snapshots.
            List<BACNetSrvObject> _userBACObjects = mInternal.BacObjects.ToList();
            List<HsObject> _userHIObjects = mExternal.HsObjects.ToList();
            InitializeUnits(mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            RestoreUserConfig(_userBACObjects, _userHIObjects);
        }

        private void RestoreUserConfig(List<BACNetSrvObject> _userBACObjects, List<HsObject> _userHIObjects)
        {
            // Snapshot entries with no match in the rebuilt list, such as HLINK-only signals after
            // a switch to another mode, are skipped.
            for (int i = 0; i < _userBACObjects.Count; i++)
            {
                // Rebuilt objects are matched to the snapshot by unit, outdoor unit, spec index
                // and signal index, not by position, because positions change across a rebuild.
                // The HS index is used directly for BacObjects because the two lists are parallel.
                int hiIndex = mExternal.HsObjects.FindIndex(x => x.UnitID == _userHIObjects[i].UnitID
                                            && x.Ouid == _userHIObjects[i].Ouid
                                            && x.SignalSpecIndex == _userHIObjects[i].SignalSpecIndex
                                            && x.SignalIndex == _userHIObjects[i].SignalIndex);
                if (hiIndex != -1)
                {
                    // Only activation, name, relinquish default, COV and notification config carry
                    // over. Type, units, state texts and instance come from the fresh object.
                    BACNetSrvObject bacObject = new BACNetSrvObject(mInternal.BacObjects[hiIndex])
                    {
                        Active = _userBACObjects[i].Active,
                        Name = _userBACObjects[i].Name,
                        RelinquishDefault = _userBACObjects[i].RelinquishDefault,
                        Cov = _userBACObjects[i].Cov,
                        NcConfig = _userBACObjects[i].NcConfig
                    };
                    mInternal.BacObjects[hiIndex] = bacObject;
                }
            }
        }

        public void InitializeConversions()
        {
            // Operations, filters and remaps are cleared and rebuilt, so indexes 0..2 always refer
            // to the three remaps of the current mode.
            mOperations.Clear();
            mFilters.Clear();
            mRemappings.Clear();
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                // Each LUT_REMAP operation refers to the remapping with the same index, 0..2.
                mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 0, 0, 0));
                mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 0, 0, 0));
                mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 0, 0, 0));
                // Each remapping maps input position to output value. For example, remapping 1 in
                // SYSTEMLINK sends 0 to 7 and 1 to 0.
                mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0, 0, new float[] { 0, 1, 2, 3, 4 }, new float[] { 0, 3, 2, 1, 4 }));
                mRemappings.Add(JalvirixConversion.CreateRemapping(1, 8, 0, 0, new float[] { 0, 1, 2, 3, 4, 5, 6, 7 }, new float[] { 7, 0, 1, 2, 3, 4, 5, 6 }));
                mRemappings.Add(JalvirixConversion.CreateRemapping(2, 5, 0, 0, new float[] { 0, 1, 2, 3, 4 }, new float[] { 4, 0, 1, 2, 3 }));
            }
            else
            {
                mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 0, 0, 0));
                mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 0, 0, 0));
                mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 0, 0, 0));
                // Outside HLINK mode, remap 0 sends 0 to 3 and 4 to 5. Remap 1 differs from it
                // only in its last output, which is 4. SetConversions gives remap 0 to the HS side
                // of mode status objects and remap 1 to the BACnet side of mode commands.
                mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0, 0, new float[] { 0, 1, 2, 3, 4 }, new float[] { 3, 0, 2, 1, 5 }));
                mRemappings.Add(JalvirixConversion.CreateRemapping(1, 5, 0, 0, new float[] { 0, 1, 2, 3, 4 }, new float[] { 3, 0, 2, 1, 4 }));
                mRemappings.Add(JalvirixConversion.CreateRemapping(2, 8, 0, 0, new float[] { 0, 1, 2, 3, 4, 5, 6, 7 }, new float[] { 7, 0, 1, 2, 3, 4, 5, 6 }));
            }
        }

        private void InitializeStateTexts()
        {
            mInternal.MultiStateValues.Clear();
            mInternal.BinaryStateValues.Clear();
            // The first argument is the state-text index that CreateHSBacNetObject receives as
            // stateIndex. Reordering these entries changes which texts each object shows.
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(0, 5, new string[] { "Heat", "Cool", "Fan", "Dry", "Auto" }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(1, 5, new string[] { "Auto", "Low", "Mid", "High", "High+" }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(2, 8, new string[] { "Auto", "Pos1", "Pos2", "Pos3", "Pos4", "Pos5", "Pos6", "Pos7" }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(3, 6, new string[] { "Not Defined", "SS", "FC", "VRF", "IU", "ES" }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(4, 3, new string[] { "0", "-1", "-2" }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(5, 4, new string[] { "Off", "Thermo Off", "Thermo On", "Alarm" }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(6, 3, new string[] { "Low", "Mid", "High" }, ""));
            // Binary state texts are indexed separately from multistate ones. Index 0 here is not
            // multistate index 0.
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(0, "Off", "On", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(1, "Normal", "Alarm", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(2, "Not Exist", "Exist", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(3, "Allow", "Not Allow", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(4, "Disabled", "Enabled", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(5, "Stop", "Running", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(6, "Master", "Slave", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(7, "Without RCS", "With RCS", ""));
        }
        #endregion DATA_GRIDVIEW
        #region XBL_COMUNICATIONS
        /// <summary>
        /// Decides whether the grid draws a separator between two rows, based on whether their unit
        /// or outdoor unit differs.
        /// </summary>
        public override Boolean IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // An index one past the end means there is no next row, so no border is drawn.
                if (objIndex == mExternal.HsObjects.Count)
                {
                    return false;
                }
                // A border separates rows whose indoor or outdoor unit differs.
                if (mExternal.HsObjects[objIndex].UnitID != mExternal.HsObjects[lastIndex].UnitID ||
                    mExternal.HsObjects[objIndex].Ouid != mExternal.HsObjects[lastIndex].Ouid)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }
        public override Boolean ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation validation;
            if (colIndex < mInternal.ColumnsCount)
            {
                // BACnet columns are validated with their absolute index, since they start at
                // column 0.
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out validation);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                // External validators expect column indexes relative to their own first column.
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out validation);
            }
            else
            {
                // Columns past both blocks are accepted without checks.
                return true;
            }
        }
        #endregion XBL_COMUNICATIONS
        #region EXCEL_FUNCTIONS
        override internal void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            // Only the BACnet side adds a worksheet to the workbook.
            mInternal.GetExcelSheet(_workBookClosed);
        }
        #endregion

        #region SAVE
        /// <summary>
        /// Sets each row's visibility from the HideDisabledRows option, using objCfgId as the index
        /// into both parallel lists.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                // When disabled rows are hidden, a row shows only if its device is enabled and the
                // object is active.
                row.Visible = mExternal.IsEnabledDevice(mExternal.HsObjects[objCfgId]) && mInternal.BacObjects[objCfgId].Active ? true : false;
            }
            else
            {
                row.Visible = true;
            }
        }
        #endregion SAVE

        public override void SetValidPasswordsTest()
        {
            // Assigns a fixed literal password to the BACnet side.
            mInternal.Password = "admin";
        }

        #region GATEWAY_INFORMATION
        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;
        public override string GetImagePath => null;
        public override string[] GetInformationGateway => new string[] { "*Some extra features are only available for S700 products" };
        /// <summary>
        /// The license list comes from the HS side for the KTS platform.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false) => mExternal.GetAvailableLicense(PlatformGw.KTS);
        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            // The order code depends only on _isHitachi.
            if (_isHitachi)
            {
                return new string[] { "INBACHITxxxOvoo" };
            }
            else
            {
                return new string[] { "INBACHISxxxOvoo" };
            }
        }
        #endregion GATEWAY_INFORMATION


    }
}
