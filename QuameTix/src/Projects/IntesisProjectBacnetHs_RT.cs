/*
 * Builds and maintains a project that exposes indoor units, outdoor units and all-unit broadcast
 * commands as BACnet server objects. It keeps two parallel lists in step: mInternal.BacObjects and
 * mExternal.HsObjects, where the same list position and ConfigID describe one signal on both
 * sides. Unit, outdoor-unit and mode edits from the external form rebuild rows through
 * CreateUnitSignals, CreateOUSignals and CreateBroadcastSignals, which open a ConfigID gap, create
 * both objects, then re-sort both lists. Deletions always run highest ConfigID first through
 * DeleteObject. Before the configuration is written, PreXBLActions filters active objects into the
 * Enabled lists, derives external IDs and conversion tables, and prepares the optional
 * energy-meter protocol that CreateExtraXBLNode reads afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.HS;
using QuameTix.Protocols.MB.External;
using System.Drawing;
using SelroTor;
using QuameTix.Projects.Internal_BAC;
using QuameTix.Protocols.MB;
using ClosedXML.Excel;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Enums;
using static QuameTix.Protocols.BAC.JalvirixBACnet;

namespace QuameTix.Projects
{
    /// <summary>
    /// Class responsible for handle specific files and requisites for BACnet-Hs protocols
    /// </summary>
    public class IntesisProjectBacnetHs_RT:IntesisProject
    {
        /// <summary>
        /// Signal indexes come in three overlapping ranges: broadcast signals 0–5, outdoor-unit
        /// signals 0–7 and indoor-unit signals 0–48. A value such as 1 therefore means GLOBAL_MODE,
        /// OU_TOPTEMP_S or ONOFF_C depending on the object. Every helper that switches on these
        /// indexes first picks the group from the unit (null or not) and the outdoor index (-1 or
        /// not). Each HsObject carries UnitID and Ouid so the group can be told apart in the same
        /// way.
        /// </summary>
        private const int SIG_BAC_HI_GLOBAL_ONOFF = 0;
        private const int SIG_BAC_HI_GLOBAL_MODE = 1;
        private const int SIG_BAC_HI_GLOBAL_FANSPEED = 2;
        private const int SIG_BAC_HI_GLOBAL_VANEPOS = 3;
        private const int SIG_BAC_HI_GLOBAL_SETPOINT = 4;
        private const int SIG_BAC_HI_GLOBAL_FANSPEED_CSNET = 5;
        /// <summary>
        /// Outdoor-unit group, used for objects whose UnitID is -1 and whose Ouid holds the outdoor
        /// index. In the common working mode (isCommon in CreateSignalsWithParams) all eight are
        /// created per outdoor unit; otherwise only REALFREQ is created. GetBACInstanceFromHIUnit
        /// uses indexes 0–6 directly as the instance offset.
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
        /// Indoor-unit group. Pairs ending in _S and _C are a status object and a command object
        /// for the same quantity. The *_CSNET fan speed pair (38, 39) takes the place of
        /// FANSPEED_S/C outside the common mode. Indexes 40–48 are created only while the
        /// consumption function is enabled: three of them or six, depending on its signal mode.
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
        private const int SIG_BAC_HI_CONSUM_YESTERDAY = 40;
        private const int SIG_BAC_HI_CONSUM_TODAY = 41;
        private const int SIG_BAC_HI_CONSUM_TOTAL = 42;
        private const int SIG_BAC_HI_CONSUM_YESTERDAY_HEAT = 43;
        private const int SIG_BAC_HI_CONSUM_TODAY_HEAT = 44;
        private const int SIG_BAC_HI_CONSUM_TOTAL_HEAT = 45;
        private const int SIG_BAC_HI_CONSUM_YESTERDAY_COOL = 46;
        private const int SIG_BAC_HI_CONSUM_TODAY_COOL = 47;
        private const int SIG_BAC_HI_CONSUM_TOTAL_COOL = 48;

        /// <summary>
        /// Internal side. BacObjects is aligned by position with mExternal.HsObjects, so every add,
        /// delete and reorder has to touch both lists or every position-based lookup in this class
        /// pairs the wrong objects.
        /// </summary>
        public InternalBacNet mInternal { get; set; }
        /// <summary>
        /// External side. It holds the unit list, the HsObjects and the working, temperature and
        /// consumption settings that decide which objects exist.
        /// </summary>
        public ExternalHs mExternal { get; set; }
        /// <summary>
        /// Extra meter protocols. PreXBLActionsHlink creates each one only for its input mode, and
        /// CreateExtraXBLNode reads it afterwards, so PreXBLActions has to run first.
        /// </summary>
        private ExternalBinaryInputs mExtraBI;
        private ExternalMbm mExtraMBM;
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;
        public override event EventHandler StopUpdateSignalsGridView;

        public const int MAX_LENGTH_STATETEXT = 24;
        public const int MAX_LENGTH_STRING = 32;
        public const int MAX_LENGTH_PWD = 20;
        /// <summary>
        /// Received in InitializeExternalComms and handed to mExternal.LoadFormOptions; it stays
        /// null until that call.
        /// </summary>
        private SelroTor.V6CommObject _mComm;
        /// <summary>
        /// The application ID follows the flag set in the constructor from the external protocol
        /// argument.
        /// </summary>
        public override AppId ApplicationID => _isHitachi ? AppId.HI_AC_BAC : AppId.HS_AC_BAC;
        /// <summary>
        /// ConfigID at which CreateBroadcastSignals inserts the five broadcast objects, passed to
        /// both protocols' IncrementIdxConfig as position - 1.
        /// </summary>
        private int CalculteIdToInsertBroadcast;
        /// <summary>
        /// Set once in the constructor. It selects the application ID, the name numbering (indexes
        /// as stored when set, 1-based otherwise), the order codes, the compatibility check and the
        /// working-mode control on the external form.
        /// </summary>
        private bool _isHitachi;

        /// <summary>
        /// Constructor method as IntesisProjectBacnetHs_RT
        /// </summary>
        /// <param name="_internal">Internal protocol to use</param>
        /// <param name="_external">External protocol to use</param>
        /// <param name="initializeForm">Initialize both forms</param>
        public IntesisProjectBacnetHs_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // Stores user-chosen instances and active flags keyed by signal, unit and outdoor
            // index. CreateHSBacNetObject and GetBACInstanceFromHIUnit read it whenever objects
            // are recreated, so user choices can reappear after a rebuild.
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalBacNet(initializeForm);
            // Grid refreshes, single-cell updates and dirty-state notifications from the internal
            // protocol are re-raised as this project's events. UpdateSignalsGridViewInternal and
            // UpdateSignalsGridView both lead to the same full refresh.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mInternal.UpdateSignalsGridView += UpdateSignals;
            _isHitachi = _external == External_Protocol.HITACHI;
            // The flag is computed before the external protocol is built, so the external object
            // receives the same choice as the rest of this class.
            mExternal = new ExternalHs(_isHitachi, initializeForm);
            OemCodes.Add(0);
        }

        /// <summary>
        /// Both permission hooks for this project type answer true without checking anything.
        /// </summary>
        public override bool Serie700Allowed()
        {
            return true;
        }

        public override PlatformGw Platform => PlatformGw.RT_AIR;

        public override bool WiringDiagramAllowed()
        {
            return true;
        }
        
        /// <summary>
        /// Function to parse an XML file and load the internal protocol's variables
        /// </summary>
        /// <param name="node">The internal protocol XML node</param>
        public override void ParseInternalProtocol(XmlNode node)
        {
            // Parsing is handed to the protocol object. Nothing here checks that the parsed
            // BacObjects and HsObjects line up by position, although the rest of this class
            // indexes them in parallel.
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Function to parse an XML file and load the external protocol's variables
        /// </summary>
        /// <param name="node">The external protocol XML node</param>
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Function to get internal protocol related XML node
        /// </summary>
        /// <param name="node">The internal protocol XML node</param>
        /// <param name="xDoc">The full XML file</param>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Function to get external protocol related XML node
        /// </summary>
        /// <param name="node">The external protocol XML node</param>
        /// <param name="xDoc">The full XML file</param>
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Function to generate an XBL node cotaining the internal protocol
        /// </summary>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            // Both XBL builders hand the whole job to their protocol object; messageError carries
            // that object's text on return.
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// Function to generate an XBL node cotaining the external protocol
        /// </summary>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Function to generate an XBL node that are kind of extra for given integration
        /// </summary>
        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            // Only InputMode chooses the source. mExtraBI or mExtraMBM must therefore have been
            // created by an earlier PreXBLActions run while consumption was enabled in that mode.
            // Every mode other than BINARY_INPUTS takes the MBM branch.
            if (mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
            {
                return mExtraBI.CreateExternalXBLNode(out extraNode, out messageError);
            }
            else
            {
                return mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError);
            }
        }

        /// <summary>
        /// Function to perform any action required prior to XBL config file
        /// </summary>
        /// <returns>Whether it has been performed or not</returns>
        /// <param name="messageError">Error variable</param>
        public override bool PreXBLActions(out string messageError)
        {
            // The common part runs in every working mode and clears ProjectLinkTable. In CSNET
            // mode, PreXBLActionsCsnet then replaces that table and overwrites the ExternalIDs the
            // common part has just set. In any other mode CsnetConfig.Enabled is forced to false,
            // so stored CSNET settings do not stay enabled while another mode is selected.
            if (PreXBLActionsHlink(out messageError))
            {
                if(mExternal.WorkingMode == HsConfigMode.CSNET)
                {
                    return PreXBLActionsCsnet(out messageError);            
                }
                else
                {
                    mExternal.CsnetConfig.Enabled = false;
                    return true;
                }  
            }
            return false;
        }


        /// <summary>
        /// Function to perform any action required prior to XBL config file in terms of CSNET config
        /// </summary>
        /// <returns>Whether it has been performed or not</returns>
        /// <param name="messageError">Error variable</param>
        private bool PreXBLActionsCsnet(out string messageError)
        {
            messageError = "";
            try
            {
                // Runs before EnabledMbmObjects is read below. A new LinkTable replaces the one
                // PreXBLActionsHlink cleared and is passed to CreateGlobalSignalExternalId for
                // each object that has no MBM match.
                mExternal.GenerateCsnetXblActions();
                ProjectLinkTable = new LinkTable();

                List<MbmObject> mbmObjList = mExternal.CsnetConfig.MbmProtocol.EnabledMbmObjects;
                foreach (BACNetSrvObject bacObj in mInternal.EnabledBacObjects)
                {
                    // Objects are paired with MBM objects by ConfigID. When there is a match, the
                    // external ID is built from the MBM object, its position idxBus and the RTU
                    // node count. Otherwise CreateGlobalSignalExternalId builds it, may change the
                    // conversion, and reports whether link tables are used.
                    int idxBus = mbmObjList.FindIndex(x => x.ConfigID == bacObj.ConfigID);
                    //Check signals convertion that does not need link table
                    if (idxBus != -1)
                    {
                        bacObj.ExternalID = IntesisMb.ConstructMBMExternalID(mbmObjList[idxBus], idxBus, mExternal.CsnetConfig.MbmProtocol.RtuNodes.Count);
                    }
                    //Check signals convertion that need link table
                    else
                    {
                        bool useLinkTables;
                        // ConversionID is a short. It is widened into an int local for the ref
                        // parameter and narrowed back afterwards, so values beyond the short range
                        // would wrap.
                        int _conversion = bacObj.ConversionID;
                        bacObj.ExternalID = mExternal.CreateGlobalSignalExternalId(bacObj.ConfigID, ProjectLinkTable, ref _conversion, out useLinkTables);
                        bacObj.UseLinkTables = useLinkTables;
                        bacObj.ConversionID = (short)_conversion;
                    }
                }
        }
            catch (Exception ex)
            {
                // Any exception aborts the step with the resource message. Objects handled before
                // the failure keep the ExternalIDs they have already been given.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }



        /// <summary>
        /// Function to perform any action required prior to XBL config file in terms of HLINK and extra protocols config
        /// </summary>
        /// <returns>Whether it has been performed or not</returns>
        /// <param name="messageError">Error variable</param>
        private bool PreXBLActionsHlink(out string messageError)
        {
            messageError = "";
            try
            {
                // The table left by an earlier run is cleared here rather than reused.
                // ExternalExtraProtocol falls back to NONE unless consumption is enabled in one of
                // the two meter input modes.
                ProjectLinkTable.ClearTable();
                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS) //Extra loops
                {
                    ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                    mExtraBI = new ExternalBinaryInputs();
                    mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();
                    int meterIdx = 0;
                    // A meter is enabled exactly when some assignment refers to its position.
                    // Example: three meters with assignments for MeterIndex 0 and 2 leave meters 0
                    // and 2 enabled and meter 1 disabled. In this branch a copy of every meter,
                    // enabled or not, is added to the binary-input protocol's list.
                    foreach (EnergyMeter eM in mExternal.ConsumptionFunc.Meters)
                    {
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx))
                        {
                            eM.Enabled = true;
                        }
                        else
                        {
                            eM.Enabled = false;
                        }
                        mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(eM));
                        meterIdx++;
                    }
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.MBM_METERS) //Extra loops
                {
                    ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                    mExtraMBM = new ExternalMbm(Internal_Protocol.MBS);
                    mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
                    int meterIdx = 0;
                    // The MBM branch only updates the Enabled flags here; the extra protocol's
                    // objects are produced later by InitializeExtraMBMStructure.
                    foreach (EnergyMeter eM in mExternal.ConsumptionFunc.Meters)
                    {
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx))
                        {
                            eM.Enabled = true;
                        }
                        else
                        {
                            eM.Enabled = false;
                        }
                        meterIdx++;
                    }
                }
                // All Enabled lists are rebuilt from scratch on each run, so entries left by a
                // previous generation or by CheckLicense are dropped.
                mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                mInternal.ErrorSignals = new List<BACNetSrvObject>();
                mExternal.EnabledUnitList = new List<HsUnit>();
                mExternal.EnabledOUUnits = new List<Hs_OuUnit>();
                mExternal.EnabledHsObjects = new List<HsObject>();
                // Walks both lists by shared position, so BacObjects[i] and HsObjects[i] must
                // describe the same signal. Each active object is copied and given its position in
                // EnabledBacObjects (0, 1, 2…) as ExternalID. Its Hs partner is appended to
                // EnabledHsObjects at that same position, so for now ExternalID indexes
                // EnabledHsObjects.
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    if (mInternal.BacObjects[i].Active)
                    {
                        BACNetSrvObject bacObj = new BACNetSrvObject(mInternal.BacObjects[i]);
                        //Set the externalId to the object
                        bacObj.ExternalID = (short)mInternal.EnabledBacObjects.Count;

                        // With automatic naming the name is regenerated from the current unit, so
                        // it follows edits to the unit's indoor and outdoor numbers.
                        HsUnit unit = mExternal.UnitList.Find(x => x.Index == mExternal.HsObjects[i].UnitID);
                        if (mInternal.AutoBacName)
                        {
                            bacObj.Name = GetBACNameFromIndex(unit, mExternal.HsObjects[i].SignalSpecIndex, mExternal.HsObjects[i].Ouid);
                        }
                        mInternal.EnabledBacObjects.Add(bacObj);
                        
                        mExternal.EnabledHsObjects.Add(mExternal.HsObjects[i]);
                    }
                }
                //Sort list according to object order
                mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();
                //Update table for later use
                mInternal.FillBacOnbjectAuxTable();
                // For every aux-table entry that refers to an Hs object, that object's ExternalID
                // becomes the entry's position i. This gives the link back from the Hs side to the
                // sorted BACnet order. Entries holding -1 have no partner and are skipped.
                for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
                {
                    int extId = mInternal.BacObjectIdTable[i].ExternalID;
                    if (extId != -1)
                    {
                        mExternal.EnabledHsObjects[extId].ExternalID = (short)i;
                    }
                }

                // Units are mounted before the extra meter structures and the conversion table are
                // built. This also comes before GetRelativeIUIndex and GetRelativeOUIndex read
                // EnabledUnitList and EnabledOUUnits below.
                mExternal.MountUnitsArray();
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    mExternal.InitializeExtraBIStructure(ref mExtraBI);
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.MBM_METERS)
                {
                    mExternal.InitializeExtraMBMStructure(ref mExtraMBM, 4);
                }

                // The table is rebuilt at this point because its content depends on
                // ExternalExtraProtocol, which was decided above; the MBM protocol adds its own
                // entries.
                CreateConversionsTable();
                // Second pass. The provisional ExternalID picks the Hs partner and is then
                // replaced by the final ID built from that partner. Indoor-unit objects get a
                // relative index within EnabledUnitList and outdoor-unit objects one within
                // EnabledOUUnits. Broadcast objects, with both IDs -1, keep -1 for both indexes.
                // Each object is copied and written back rather than edited in place.
                for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                {
                    BACNetSrvObject bacObj = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                    HsObject hsObj = new HsObject(mExternal.EnabledHsObjects[bacObj.ExternalID]);
                    int hsIdx = -1;
                    int ouIdx = -1;
                    if (hsObj.UnitID != -1)
                    {
                        hsIdx = JalvirixHs.GetRelativeIUIndex(hsObj, mExternal.EnabledUnitList);
                    }
                    else if (hsObj.Ouid != -1)
                    {
                        ouIdx = JalvirixHs.GetRelativeOUIndex(hsObj, mExternal.EnabledOUUnits);
                    }

                    bacObj.ExternalID = JalvirixHs.ConstructHSExternalID(hsObj, hsIdx, ouIdx);
                    mInternal.EnabledBacObjects[i] = bacObj;
                }

                // The counter is reset on every run before the alarm/fault and state tables are
                // created.
                mInternal.ProcIdGenerator = 0;
                mInternal.CreateAlarmFaultTables();
                mInternal.CreateStatesTable();
            }
            catch (Exception ex)
            {
                // On failure the Enabled lists may be partly built; the caller only sees false and
                // the resource message.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Function to update the convertions table and its indexes
        /// </summary>
        private void CreateConversionsTable()
        {
            // ActiveConversions starts empty, and the internal protocol, the external protocol
            // and, when chosen, the MBM protocol each receive the same list in that order.
            // ActiveMappings is assigned the mRemappings reference itself, not a copy.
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
            catch (Exception ex)
            {
                // Errors are only logged; callers carry on with whatever part of ActiveConversions
                // was filled.
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Function to perform any action reequired after XBL config file
        /// </summary>
        /// <returns>Whether it has been performed or not</returns>
        /// <param name="messageError">Error variable</param>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Re-sorts by ConfigID so that list positions and ConfigIDs agree again after
                // generation.
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                return true;                
            }
            catch(Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_postXBLActions;
                return false;
            }
        }

        /// <summary>
        /// Function to check if XBL actions after has been done correctly
        /// </summary>
        /// <returns>Whether it has been done correctly or not</returns>
        /// <param name="messageError">Error variable</param>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The && short-circuits. If the internal check fails, the external one does not run
            // and messageError holds the internal text. If the internal check passes, the external
            // call overwrites messageError.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Function to perform any action required prior to XBL config file
        /// </summary>
        /// <returns>Whether it has been performed or not</returns>
        /// <param name="xblInfo">List of XBL nodes to parse</param>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // Only the third element is read, cast to XblNode. A shorter list or a different
                // element type throws, is logged, and yields false.
                mInternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[2]);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Function to update license info
        /// </summary>
        /// <param name="appLicense">License number as a string</param>
        public override void UpdateProjectLicense(string appLicense)
        {
            //Store license
            if (int.TryParse(appLicense, out int license))
            {
                // Codes map to limits as follows: 1 gives 16 units and 1500 objects; -1 and 2 give
                // 64 and 3000; 4 and any other number give 4 and 1500. Text that is not a number
                // gets the largest limits, 64 units and 3000 objects.
                switch (license)
                {
                    case -1:
                        mExternal.MaxUnits = 64;
                        mInternal.MaxObjects = 3000;
                        break;
                    case 1:
                        mExternal.MaxUnits = 16;
                        mInternal.MaxObjects = 1500;
                        break;
                    case 2:
                        mExternal.MaxUnits = 64;
                        mInternal.MaxObjects = 3000;
                        break;
                    case 4:
                        mExternal.MaxUnits = 4;
                        mInternal.MaxObjects = 1500;
                        break;
                    default:
                        mExternal.MaxUnits = 4;
                        mInternal.MaxObjects = 1500;
                        break;
                }
            }
            else
            {
                mExternal.MaxUnits = 64;
                mInternal.MaxObjects = 3000;
            }
        }

        /// <summary>
        /// Function to get maximum license
        /// </summary>
        /// <returns>License as an integer</returns>
        public override int GetMaxLicense()
        {
            // 2 is the code that UpdateProjectLicense maps to the largest limits, 64 units and
            // 3000 objects.
            return 2;
        }

        /// <summary>
        /// Function to get number of active signals
        /// </summary>
        /// <returns>Number of active signals as an integer</returns>
        public override int GetActiveSignals()
        {
            // Counts objects that are both active and attached to a device accepted by
            // IsEnabledDevice, pairing the two lists by position.
            int cnt = 0;
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.HsObjects[i]))
                {
                    cnt++;
                }
            }
            return cnt;
        }

        /// <summary>
        /// Function to get maximum signals
        /// </summary>
        /// <returns>Maximum signals as an integer</returns>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Function to update license comment based on provided string
        /// </summary>
        /// <param name="appLicense">License string to use as input</param>
        /// <returns>License comment as a string</returns>
        internal static string GetLicenseComment(string appLicense)
        {
            // The texts for codes 1, 2 and 4 match the unit limits UpdateProjectLicense sets for
            // those codes. Any other number gets the 4-unit text, and text that is not a number
            // gets "-".
            if (int.TryParse(appLicense, out int license))
            {
                switch (license)
                {
                    case 1:
                        return "16 Indoor Units";
                    case 2:
                        return "64 Indoor Units";
                    case 4:
                        return "4 Indoor Units";
                    default:
                        return "4 Indoor Units";
                }
            }
            else
            {
                return "-";
            }
        }



        /// <summary>
        /// /// Function to trigger the UpdateSignals Event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void UpdateSignals(object sender, EventArgs e)
        {
            // The event is raised directly with an empty string as sender, so a subscriber has to
            // be attached before the internal protocol fires.
            UpdateSignalsGridView("", e);            
        }


        /// <summary>
        /// Function to trigger the UpdateThisSignal Event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The internal protocol sends the changed cell as sender; the cast requires it to be a
            // CellModificationModel.
            CellModificationModel thisCell = (CellModificationModel)sender;
            UpdateThisSignalGridView(thisCell, e);
        }

        /// <summary>
        /// Function to trigger the UpdateNeedSaveProtocol Event propagating it to mInternal
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Function to trigger the AutoEnumRegistersHandler Event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        /// <summary>
        /// Function to update configuration row style acording to value obtained from the grid view
        /// </summary>
        /// <param name="dataGridViewRow">row to modificate style</param> 
        /// <param name="indexChanged">number of column that has value change</param>        
        /// <param name="rowIndex">row index</param>  
        /// <returns>A DataGridViewRow</returns> 
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            //manage Auto-enum checkbox for each row
            if (mInternal.AutoBacName)
            {
                // With automatic naming the name column is locked, because names are regenerated
                // from unit data; otherwise the user may edit it.
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = false;
            }
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_NUMSTATES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_MAPVALUE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BACTYPE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_UNITS].ReadOnly = true;

            // In FIXED mode instances come from GetBACInstanceFromHIUnit, so the column is locked.
            // In other modes it is editable, and UpdateObjectsFromRowInfo records edits through
            // StoreUserAddress.
            if (mInternal.InstanceMode == BacInstanceMode.FIXED)
            {
                dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = false;
            }
            //external are not in edit mode
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;//index
            // External columns follow all internal columns in a grid row, so their indexes are
            // offset by mInternal.ColumnsCount.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;//unit
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;//iu
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;//ou
            return dataGridViewRow;
        }


        /// <summary>
        /// Function to populate the grid view for internal and external protocols
        /// </summary>
        /// <param name="rows">List of data grid view rows to populate the grid view</param>
        /// <param name="errorMessage">Output error message</param>
        /// <returns>Whether grid has been populated or not </returns>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> Rows = new List<DataGridViewRow>();
            try
            {
                // One row per BacObjects position; the HsObjects entry at the same position
                // supplies the unit used for automatic names and for the external cells.
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    HsUnit unit = mExternal.UnitList.Find(x => x.Index == mExternal.HsObjects[i].UnitID);
                    DataGridViewRow row = new DataGridViewRow();
                    if (mInternal.AutoBacName)
                    {
                        mInternal.PopulateRow(ref row, i, null, false, true, GetBACNameFromIndex(unit, mExternal.HsObjects[i].SignalSpecIndex, mExternal.HsObjects[i].Ouid));
                    }
                    else
                    {
                        mInternal.PopulateRow(ref row, i, null, false, true, "");
                    }
                    mExternal.PopulateRow(ref row, i);

                    // Conversion cells are added under the same ConversionsEnabled test that
                    // GetSpecificColumnHeaders uses for their headers, so cell and column counts
                    // stay in step.
                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);
                    }
                    CheckThisRowSpecific(row, -1);

                    // Back colour precedence: general rows first, then virtual rows, then rows
                    // whose cell at index 1 converts to true; any other row keeps its default
                    // style. The fore colour from GetRowForeColor is the disabled colour for rows
                    // whose device is disabled.
                    Color _foreColor = GetRowForeColor(i);
                    foreach (DataGridViewCell cel in row.Cells)
                    {
                        if (mInternal.BacObjects[i].IsGeneral)
                        {
                            cel.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.BacObjects[i].IsVirtual)
                        {
                            cel.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(row.Cells[1].Value) == true)
                        {
                            cel.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        cel.Style.ForeColor = _foreColor;
                    }
                    Rows.Add(row);

                    // Visibility is applied after the row is added. With HideDisabledRows set,
                    // rows whose device is disabled or whose object is inactive are hidden.
                    ApplyRowVisualization(row, i);
                }


            }
            catch (Exception ex)
            {
                // Any failure discards every row built so far; rows comes back null and the
                // message includes the exception text.
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                SessionLog.WriteError(errorMessage, ex);
                rows = null;
                return false;
            }

            rows = Rows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Function to populate the conversion parameters for a certain row
        /// </summary>
        /// <param name="row">DataGridViewRow where parameters will be populated</param>
        /// <param name="i">Number of object</param>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // Builds two cells: a text cell with the conversion summary, and a button cell showing
            // the enabled text or "-". Clicking the button opens the conversion dialog for that
            // row.
            DataGridViewTextBoxCell cellTb = new DataGridViewTextBoxCell();
            cellTb.Value = "";
            DataGridViewTextButtonCell cell = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = delegate (object sender, TextButton.TextButtonEventArgs e)
                {
                    // The handler does not rely on the captured i. It reads the 1-based row number
                    // from the first cell of the selected row and subtracts 1. It reaches the
                    // DataGridView as the button's parent's parent and takes the summary cell one
                    // column left of the clicked cell.
                    Control _button = (Control)sender;
                    DataGridViewCell _selectedCell = ((DataGridView)_button.Parent.Parent).SelectedCells[0];

                    i = Convert.ToInt32(_selectedCell.OwningRow.Cells[0].Value) - 1;
                    DataGridViewCell _conversionCell = ((DataGridView)_button.Parent.Parent).Rows[_selectedCell.RowIndex].Cells[_selectedCell.ColumnIndex - 1];

                    ConversionObject _internal = new ConversionObject(mInternal.BacObjects[i]);
                    ConversionObject _external = new ConversionObject(mExternal.HsObjects[i]);
                    using (frmSelectConversion _frmSelectConversion = new frmSelectConversion(mFilters, mOperations, _internal, _external, Internal_Protocol.BACNET, External_Protocol.HISENSE))
                    {
                        _frmSelectConversion.StartPosition = FormStartPosition.CenterParent;
                        _frmSelectConversion.ShowDialog();
                        // Objects are replaced only when the dialog saves its results, and both
                        // sides are replaced even if only one of them changed.
                        if (_frmSelectConversion.SaveResults)
                        {
                            mInternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[i], _frmSelectConversion.InternalObject, _frmSelectConversion.MAPIndex);
                            mExternal.HsObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.HsObjects[i], _frmSelectConversion.ExternalObject);

                            // The summary is shown when either side has any filter or operation,
                            // or when a multistate object has a map index other than -1 and 255.
                            // Otherwise the summary is cleared and the button shows "-".
                            if (_frmSelectConversion.InternalObject.FilterIDs.Count != 0 || _frmSelectConversion.InternalObject.OperationIDs.Count != 0 ||
                                _frmSelectConversion.ExternalObject.FilterIDs.Count != 0 || _frmSelectConversion.ExternalObject.OperationIDs.Count != 0 ||
                                (_frmSelectConversion.MAPIndex != -1 && _frmSelectConversion.MAPIndex != 255 
                                && JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i])))
                            {
                                _conversionCell.Value = JalvirixConversion.CreateStringFromConversions(_frmSelectConversion.InternalObject.FilterIDs, _frmSelectConversion.InternalObject.OperationIDs,
                                                                                                     _frmSelectConversion.ExternalObject.FilterIDs, _frmSelectConversion.ExternalObject.OperationIDs, _frmSelectConversion.MAPIndex);
                                e.Text = Properties.Resources.text_enabled;

                            }
                            else
                            {
                                _conversionCell.Value = "";
                                e.Text = "-";
                            }
                            //Update that work has been done (protocols)
                            UpdateNeedSave("", e);
                        }

                    }
                    e.Handled = true;
                }
            };
            // Initial display: a summary is built when any filter or operation list is non-empty
            // or MapIndex differs from -1.
            if (mInternal.BacObjects[i].FilterIDs.Count != 0 || mInternal.BacObjects[i].OperationIDs.Count != 0 || mExternal.HsObjects[i].FilterIDs.Count != 0 ||
                                mExternal.HsObjects[i].OperationIDs.Count != 0 || mInternal.BacObjects[i].MapIndex != -1)
            {
                cellTb.Value = JalvirixConversion.CreateStringFromConversions(mInternal.BacObjects[i].FilterIDs, mInternal.BacObjects[i].OperationIDs,
                                                                             mExternal.HsObjects[i].FilterIDs, mExternal.HsObjects[i].OperationIDs, mInternal.BacObjects[i].MapIndex);
                cell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                cell.Value = "-";
            }

            row.Cells.Add(cellTb);
            row.Cells.Add(cell);

            //Force to allow convertions
            if (mInternal.BacObjects[i].IsVirtual)
            {
                // Virtual rows get a read-only button, so their conversion dialog cannot be opened
                // from the grid.
                cell.ReadOnly = true;
            }
        }

        /// <summary>
        /// Function to modify the objects given a DataGridViewRow that stores the modificed information
        /// </summary>
        /// <param name="oldDataRow">DataGridViewRow with the modification</param>
        /// <param name="rowIndex">Selected row index</param>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // The edited row is split in two. The first internal-column-count cells go to the
            // internal SaveThisRow, and the external columns that follow go to the external one.
            // The object position comes from the first cell, which holds the 1-based row number.
            DataGridViewRow row = new DataGridViewRow();
            int i = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int coli = 0; coli < mInternal.GetInternalCols().Count; coli++)
            {

                // Cells are cloned because a DataGridViewCell can belong to only one row; the
                // value is assigned to the clone explicitly.
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[coli].Clone();
                cell.Value = oldDataRow.Cells[coli].Value;
                row.Cells.Add(cell);
            }
            mInternal.SaveThisRow(row, i);

            row = new DataGridViewRow();
            for (int coli = mInternal.GetInternalCols().Count; coli < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; coli++)
            {

                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[coli].Clone();
                cell.Value = oldDataRow.Cells[coli].Value;
                row.Cells.Add(cell);
            }
            mExternal.SaveThisRow(row, i);
            // After both sides have saved, the row's instance and active flag are recorded, so a
            // later rebuild of signals can bring them back.
            StoreUserAddress(i);
        }


        private void StoreUserAddress(int idxConfig)
        {
            // The key is signal, unit and outdoor index, with port -1. The instance is stored as
            // text, together with the active flag and whether CUSTOM instance mode is on.
            HvacCharacter hvacAddress = new HvacCharacter()
            {
                Signal = mExternal.HsObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.HsObjects[idxConfig].UnitID,
                OuIndex = mExternal.HsObjects[idxConfig].Ouid,
                PortIndex = -1
            };
            AddressesStorer.AddItem(hvacAddress, mInternal.BacObjects[idxConfig].BacInstance.ToString(), mInternal.BacObjects[idxConfig].Active, mInternal.InstanceMode == BacInstanceMode.CUSTOM);
        }


        /// <summary>
        /// Function to delete an object giving an index
        /// </summary>
        /// <param name="index">The index of removed object</param>
        public override void DeleteObject(int index)
        {
            // Removes the same position from both lists and then renumbers ConfigIDs. Callers
            // deleting several objects go from the highest ConfigID down. That way each ConfigID
            // still waiting to be deleted is still the right list position when its turn comes.
            mInternal.BacObjects.RemoveAt(index);
            mExternal.HsObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Function to ask if Row in grid view is removable
        /// </summary>
        /// <param name="index">Selecta row index</param>
        /// <returns>whether it is removable or not</returns>
        public override bool IsRemovableRow(int index)
        {
            // Fixed objects cannot be removed from the grid.
            if (mInternal.BacObjects[index].IsFixed)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Function to ask if Row in grid view is removable
        /// </summary>
        /// <param name="index">Selecta row index</param>
        /// <returns>whether it is removable or not</returns>
        public override bool IsVirtualRow(int index)
        {
            if (mInternal.BacObjects[index].IsVirtual)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Function to ask if Row in grid view is general remote signal
        /// </summary>
        /// <param name="index">Selecta row index</param>
        /// <returns>whether it is removable or not</returns>
        public override bool IsGeneralRow(int index)
        {
            if (mInternal.BacObjects[index].IsGeneral)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Function to obtain the foreground color of a given row 
        /// </summary>
        /// <param name="objectIndex">Selecta row index</param>
        /// <returns>A color in RGB codification</returns>
        public override Color GetRowForeColor(int objectIndex)
        {
            // objectIndex is a position in HsObjects, the same position used for the grid row.
            if (!mExternal.IsEnabledDevice(mExternal.HsObjects[objectIndex]))
                return JalvirixColors.FORE_CELL_DISABLED;
            else
                return Color.Black;
        }



        /// <summary>
        /// Function to check the validity of the project
        /// </summary>
        /// <returns>Whether it is valid or not</returns>
        /// <param name="firstError">Id of the first error</param>
        /// <param name="isDHCP">Whether the IP selection is DHCP or not</param>
        /// <param name="error">The type of error</param>
        /// <param name="errorMessage">Output error message</param>
        /// <param name="showWarning">whether show warning or not</param>
        /// <param name="warningMessage">Output warning message</param>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // Checks stop at the first failure, in this order: minimum enabled objects, BACnet
            // parameters (which depend on DHCP), external parameters, license limits, then
            // per-object checks. firstError must come in as -1, because the final result only
            // tests whether it is still -1 after CheckObjects.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            if (!mInternal.CheckMinimumObjectEnabled()) //BAC check enable <2
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }
            if (!mInternal.CheckBacNetParams(isDHCP, out errorMessage)) //BAC check parameters
            {
                error = ErrorCheckProject.INTERNAL;
                return false;
            }
            if (!mExternal.CheckHIParams(out errorMessage)) //HI check parameters
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            if (!CheckLicense(out errorMessage))//CHECK LICENSE
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }
            //Check duplicated BACNames
            else
            {
                errorMessage = CheckObjects(ref firstError);
                if (firstError != -1)
                {
                    error = ErrorCheckProject.SIGNAL;
                    return false;
                }
                else
                {
                    error = ErrorCheckProject.NO_ERROR;
                    return true;
                }
            }
        }

        private string CheckObjects(ref int firstError)
        {
            // Only active objects take part. Grouping by Name and skipping the first member of
            // each group yields every repeat. Two objects with the same name therefore report the
            // ConfigID of the second one.
            List<BACNetSrvObject> tempEnabled = mInternal.BacObjects.Where(x => x.Active == true).ToList();
            var duplicateObjectNames = tempEnabled.GroupBy(s => s.Name).SelectMany(grp => grp.Skip(1));
            if (duplicateObjectNames.Any())
            {
                if (mInternal.AutoBacName)
                {
                    // With automatic names, a duplicate name is reported only when name and
                    // prefix repeat together.
                    duplicateObjectNames = tempEnabled.GroupBy(s => new { s.Name, s.Prefix }).SelectMany(grp => grp.Skip(1));
                    if (duplicateObjectNames.Any())
                    {
                        firstError = duplicateObjectNames.ElementAt(0).ConfigID;
                        return Internal_BAC.Resources.warning_duplicatedBacName;//Duplicated BACNAME 
                    }
                }
                else
                {
                    firstError = duplicateObjectNames.ElementAt(0).ConfigID;
                    return Internal_BAC.Resources.warning_duplicatedBacName;//Duplicated BACNAME 
                }
            }
            // Skip(1).Take(1) keeps one repeat per ObjectID. Three objects sharing ObjectID 5
            // contribute only the second, and the first group that has a repeat supplies
            // firstError.
            duplicateObjectNames = tempEnabled.GroupBy(s => s.ObjectID).SelectMany(grp => grp.Skip(1).Take(1));
            if (duplicateObjectNames.Any())
            {
                firstError = duplicateObjectNames.ElementAt(0).ConfigID;
                return Internal_BAC.Resources.warning_duplicatedObjectId;//Duplicated BACID
            }

            try
            {
                //all objects are correct, check project
                for (int i = 0; i < tempEnabled.Count; i++)
                {
                    // "0" is the no-error sentinel, both for CheckProjectObjects and for this
                    // method. Any other string is an error message, and the loop stops at the
                    // first failing object.
                    string errorCheckObject = mInternal.CheckProjectObjects(tempEnabled[i], ref firstError);
                    if (errorCheckObject != "0")
                    {
                        return errorCheckObject;//BACNET_ERROR
                    }
                }
                return "0";
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return Internal_BAC.Resources.warning_generateObjectsColl;
            }
        }

        /// <summary>
        /// Function to update conversion indexes to updated ones
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            // Both protocols update their stored conversion indexes against the same filter and
            // operation lists.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Function to check if project already fulfill license requirements
        /// </summary>
        /// <returns>Whether it meets the requirements or not</returns>
        /// <param name="errorMessage">Output error message</param>
        public bool CheckLicense(out string errorMessage)
        {
            // The Enabled lists are filled for the duration of the check, with ExternalID equal to
            // the position, so the protocols' own license checks can count them. Only objects that
            // are active and whose device is enabled are included. The lists are cleared once both
            // checks pass.
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledHsObjects = new List<HsObject>();
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.HsObjects[i]))
                {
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


        /// <summary>
        /// Function to allocate events of internal and external protocols and modify certain custom behaviour for a specific protocol project
        /// </summary>
        /// <param name="stuControl">SignalsTableUtils given to allocate events</param>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // The instance auto-enumeration button is hidden for this project. The auto-name
            // checkbox mirrors mInternal.AutoBacName, and UseDefaultName is kept equal to it.
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoBacNameEnabledChanged += UpdateAutoBacName;
            stuControl.cb_autoBacName.Checked = mInternal.AutoBacName;
            mInternal.UseDefaultName = mInternal.AutoBacName;

            return stuControl;
        }

        /// <summary>
        /// Function to ask for application post actions required after modify a signal (RowModification event)
        /// </summary>
        /// <returns>Whether post actions require to be performed or not</returns>
        /// <param name="changeMessage">Get the message that should be provided by the actions required to be performed</param>
        /// <param name="control">Manual enum control button to enable/disable if required</param>
        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            // Check if trendlogs and schedules modification are required
            changeMessage = "";
            // Trend logs are checked first. When they change, the method returns without checking
            // schedules, so at most one message comes back per call.
            if (mInternal.TrendLogs.Count > 0 && mInternal.UpdateTrendLogsConfig(mInternal.TrendLogs, mInternal.BacObjects))
            {
                changeMessage = QuameTix.Protocols.BAC.Internal.Resources.message_trendLogsModified;
                return true;
            }
            if (mInternal.Schedules.Count > 0 && mInternal.UpdateSchedulesConfig(mInternal.Schedules, mInternal.BacObjects))
            {
                changeMessage = QuameTix.Protocols.BAC.Internal.Resources.message_schedulesModified;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Function implementation to change AutoBacNameEnabledChanged event once triggered by the control
        /// </summary>
        /// <param name="sender">who triggered the event</param>
        /// <param name="e">Arguments provided</param>
        public void UpdateAutoBacName(object sender, EventArgs e)
        {
            // sender must be the checkbox. Every object gets the name computed from its unit and
            // signal. The last argument of SetThisBACName is false in automatic mode and true
            // otherwise.
            CheckBox cb = (CheckBox)sender;
            mInternal.AutoBacName = cb.Checked;

            mInternal.UseDefaultName = mInternal.AutoBacName;


            //Update Names for BACNET SIgnals based on AUTONAME
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                HsUnit unit = mExternal.UnitList.Find(x => x.Index == mExternal.HsObjects[i].UnitID);

                if (cb.Checked == true) //SET THE AUTO-NAME
                {
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(unit, mExternal.HsObjects[i].SignalSpecIndex, mExternal.HsObjects[i].Ouid), false);
                }
                else //set the default name
                {
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(unit, mExternal.HsObjects[i].SignalSpecIndex, mExternal.HsObjects[i].Ouid), true);
                }
            }
            UpdateNeedSave(sender, e);
        }

        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // Swaps the 1-based numbers held in the first cell and in the first external cell (at
            // mInternal.ColumnsCount) between the moved row and the previous one. Rows showing 3
            // and 2 end up showing 2 and 3.
            int oldValue = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = oldValue.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = oldValue.ToString();
        }

        /// <summary>
        /// Function to load an internal Bacnet-Hs form, alloting necessary events
        /// </summary>
        public override System.Windows.Forms.Form LoadInternalForm()
        {
            // Connects every internal form action to this project and then embeds the form.
            // TopLevel false lets a WinForms form be hosted inside another control, where it fills
            // its parent and scrolls.
            frmInternalBacnet internalForm = (frmInternalBacnet)GetInternalForm();
            internalForm.UpdateInfo += UpdateInfoInternal;
            internalForm.ManageMultistateValues += ManageMultistateValues;
            internalForm.ManageBinaryValues += ManageBinaryValues;
            internalForm.ManageNotificationClass += ManageNotificationClass;
            internalForm.ManageCalendars += ManageCalendars;
            internalForm.ManageSchedulers += ManageSchedulers;
            internalForm.ManageTrendLogs += ManageTrendLogs;
            internalForm.ManageBacDescription += ManageBacDescription;
            internalForm.ShowObjectsInfo += ShowObjectsInfo;
            internalForm.InstanceModeChanged += InstanceModeChanged;
            internalForm.SetInstanceModeEnabled(true);
            internalForm.SetBacNetDescription(false);
            internalForm.TopLevel = false;
            internalForm.AutoScroll = true;
            internalForm.Dock = DockStyle.Fill;
            internalForm.EnabledStateManager = false;
            return internalForm;
        }

        /// <summary>
        /// Function to load an external Bacnet-Hs form, alloting necessary events
        /// </summary>
        public override System.Windows.Forms.Form LoadExternalForm()
        {
            // The external form is embedded in the same way. Unit, working-mode, temperature and
            // consumption changes come back through these handlers, which rebuild signals in this
            // class.
            frmExternalHs externalForm = (frmExternalHs)GetExternalForm();
            externalForm.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            externalForm.CsnetUpdate += CsnetUpdate;
            externalForm.AddRemoveUnit += AddRemoveUnit;
            externalForm.ModifyUnit += ModifyUnit;
            externalForm.InitializeUnits += InitializeUnits;
            externalForm.StopUpdate += StopUpdate;
            externalForm.WorkingModeUpdate += WorkingModeUpdate;
            externalForm.UpdateTemperatureMode += UpdateTemperatureMode;
            externalForm.UpdateConsumptionFunction += UpdateConsumptionFunction;
            externalForm.TopLevel = false;
            externalForm.AutoScroll = true;
            externalForm.Dock = DockStyle.Fill;
            // The working-mode control's state depends on the flag set in the constructor, and it
            // starts on the current mode.
            externalForm.SetWorkingModeEnabled(_isHitachi, mExternal.WorkingMode);
            externalForm.SetTemperatureModeVisible(true);
            externalForm.SetInternalProtocol(_internalProtocol);
            externalForm.SetConsumptionEnabled(true);
            return externalForm;
        }

        /// <summary>
        /// Function to update control panel internal options given a form control
        /// </summary>
        /// <param name="_form">Form control given, which is the form were internal control is</param>
        public override void LoadInternalConfigOptions(Control _form)
        {
            mInternal.LoadFormOptions((Form)_form);
        }

        /// <summary>
        /// Function to update control panel external options given a form control
        /// </summary>
        /// <param name="_form">Form control given, which is the form were external control is</param>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalHs externalForm = (frmExternalHs)_form;
            // Passes _mComm, which only InitializeExternalComms sets; before that call it is null.
            mExternal.LoadFormOptions(externalForm, _mComm);
        }


        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalHs _externalForm = (frmExternalHs)frmExternal;
            // Keeps the comm object for later LoadExternalConfigOptions calls. The form's unit
            // limit is the MaxUnits set by UpdateProjectLicense.
            _mComm = commObject;
            _externalForm.InitializeComms(_mComm);
            _externalForm.InitializeLicense(mExternal.MaxUnits, _isHitachi);
        }

        /// <summary>
        /// Function to parse a line in "change of value" format and share with control changes
        /// </summary>
        /// <param name="line">String associated to "change of value" request</param>
        /// <param name="id">Output variable to obtain the Id of the element that changed</param>
        /// <param name="value">Output variable to obtain the new value</param>
        /// <param name="idProtocol">Id of the protocol who received the request</param>
        /// <param name="optParam">Output variable with priority attribute</param>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Up to two trailing line-break characters are trimmed, one per check, so
                // "...\r\n" loses both and a third one would remain.
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                // Lines starting with "0" belong to the internal protocol, which may also return a
                // priority in optParam; all others go to the external parser. stringValue is not
                // touched here.
                if (line.StartsWith("0"))
                {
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
                // After any parse error, id and value are both set to -1.
                id = -1;
                value = -1;
            }
        }


        /// <summary>
        /// Function create a Update_value message given a value, the column and the config ID of the register
        /// </summary>
        /// <param name="value">newValue in the register</param>
        /// <param name="rowIndex">The number of object controlled by the register</param>
        /// <param name="columnIndex">The number of column in the grid view</param> 
        /// <param name="cfgId">ConfigId of the related object</param>
        /// <param name="priority">Priority of the request, 16 by default but user is free to change it</param>
        /// <returns>Whether the message was generated or not</returns>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            //Device id is not used in Bacnet
            string lineToSend = "";
            try
            {
                // Column 2 selects the internal protocol and every other column the external one.
                // The object is identified by cfgId alone.
                if (columnIndex == 2)
                {
                    lineToSend = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else
                {
                    lineToSend = mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
                return lineToSend;
            }
            catch (Exception ex)
            {
                // Failures are logged and give an empty string, so callers must treat "" as
                // nothing to send.
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Function create a Ask_value message given the column and the config ID of the register
        /// </summary>
        /// <param name="columnIndex">The number of column in the grid view</param> 
        /// <param name="objConfigID">ConfigId of the related object</param>
        /// <returns>The create line if action was performed successfully or empty if something was not done </returns>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string lineToSend;
                // Same column rule as CreateUpdateValueLine: column 2 asks the internal protocol,
                // any other column the external one, with "" on failure.
                if (columnIndex == 2)
                {
                    lineToSend = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    lineToSend = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return lineToSend;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Function to receive ask line for signal refresh purposes
        /// </summary>
        /// <param name="cfgId">ConfigId of the related object</param>
        /// <returns>Whether the message was generated or not</returns>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Internal and external ask lines go to positions 0 and 1. If either call throws,
                // both entries come back empty.
                string[] result = new string[2];

                result[0] = mInternal.CreateInternalAskValueLine(objConfigID);
                result[1] = mExternal.CreateExternalAskValueLine(objConfigID);

                return result;
            }
            catch (Exception ex)
            {
                string[] result = new string[2];
                result[0] = "";
                result[1] = "";
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return result;
            }
        }


        /// <summary>
        /// Function to get the prefix string
        /// </summary>
        /// <returns>Prefix value</returns>
        public override string GetExternalPrefix()
        {
            return mExternal.GetPrefix();
        }

        /// <summary>
        /// Function to ask for internal writing permissions
        /// </summary>
        /// <returns>Whether it has writing permissions or not</returns>
        /// <param name="index">Number of object to get permissions from</param>
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// Function to ask for external writing permissions
        /// </summary>
        /// <returns>Whether it has writing permissions or not</returns>
        /// <param name="index">Number of object to get permissions from</param>
        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// Function to trigger update info protocol's Event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            // The internal protocol reports through two ref flags whether the change needs saving
            // and whether the grid must be redrawn; only the matching events are raised.
            bool needSave = false;
            bool updateSignals = false;
            mInternal.UpdateInfoInternal(sender, e, ref needSave, ref updateSignals);
            if (needSave)
            {
                UpdateNeedSave(sender, e);
            }
            if (updateSignals)
                UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Function to trigger manage multistate event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void ManageMultistateValues(object sender, EventArgs e)
        {
            mInternal.ManageMultistateValues();
        }

        /// <summary>
        /// Function to trigger manage binary event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void ManageBinaryValues(object sender, EventArgs e)
        {
            mInternal.ManageBinaryValues();
        }

        /// <summary>
        /// Function to trigger manage nc class event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void ManageNotificationClass(object sender, EventArgs e)
        {
            mInternal.ManageNotificationClass();
        }


        /// <summary>
        /// Function to trigger manage calendars event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void ManageCalendars(object sender, EventArgs e)
        {
            mInternal.ManageCalendars();
        }

        /// <summary>
        /// Function to trigger manage schedules event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void ManageSchedulers(object sender, EventArgs e)
        {
            mInternal.ManageSchedules();
        }

        /// <summary>
        /// Function to trigger manage trend logs event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void ManageTrendLogs(object sender, EventArgs e)
        {
            mInternal.ManageTrendLogs();
        }

        /// <summary>
        /// Function to trigger manage bacnet description event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void ManageBacDescription(object sender, EventArgs e)
        {
            mInternal.ManageBacDescription();
        }

        /// <summary>
        /// Function to show form information of the objects
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void ShowObjectsInfo(object sender, EventArgs e)
        {
            // The dialog is modal and is disposed by the using block once it closes.
            using (frmObjectsInfo _frmObjectsInfo = new frmObjectsInfo(mInternal))
            {
                _frmObjectsInfo.StartPosition = FormStartPosition.CenterParent;
                _frmObjectsInfo.ShowDialog();
            }
        }

        /// <summary>
        /// Function to trigger selected instance mode changed event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void InstanceModeChanged(object sender, EventArgs e)
        {
            // The form sends the new mode boxed as sender. It is stored before
            // UpdateSignalsWithReadMode reads it, and the project is then marked as changed.
            mInternal.InstanceMode = (BacInstanceMode)sender;
            UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Function to update signals based on instance mode
        /// </summary>
        private void UpdateSignalsWithReadMode()
        {
            // FIXED discards every stored user instance and recomputes all instances from the unit
            // formula; CUSTOM keeps the current ones. In both cases the whole grid is refreshed
            // afterwards.
            switch (mInternal.InstanceMode)
            {
                case BacInstanceMode.FIXED:
                    AddressesStorer = new StoredHvacAddresses();
                    ChangeObjectAddresses();
                    break;
                case BacInstanceMode.CUSTOM:
                    break;
            }
            UpdateSignals(null, new EventArgs());
        }

        /// <summary>
        /// Function to update Bacnet Objects with a fixed mode
        /// </summary>
        private void ChangeObjectAddresses()
        {
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                // Each object is copied, given the computed instance and written back. The grid is
                // told to update the instance column in the row whose index equals the object's
                // ConfigID.
                BACNetSrvObject bacObj = new BACNetSrvObject(mInternal.BacObjects[i]);
                HsUnit unit = mExternal.UnitList.Find(x => x.Index == mExternal.HsObjects[i].UnitID);
                bacObj.BacInstance = GetBACInstanceFromHIUnit(unit, mExternal.HsObjects[i].SignalSpecIndex, mExternal.HsObjects[i].Ouid);
                mInternal.BacObjects[i] = bacObj;
                UpdateThisSignalGridView(new CellModificationModel
                {
                    ColIndex = mInternal.COL_BACID,
                    NewValue = bacObj.BacInstance.ToString(),
                    ObjIndex = -1,
                    RowIndex = bacObj.ConfigID
                }, new EventArgs());
            }
        }

        /// <summary>
        /// Function to trigger stop update protocol's Event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Function to trigger add/remove unit event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            // Args holds the unit's list position, whether to refresh the grid and whether to
            // save. The sender unit is passed through the HsUnit constructor before use. Previous
            // outdoor index and enabled state are read before the stored unit is replaced.
            MyEventArgs args = (MyEventArgs)e;
            HsUnit editedUnit = new HsUnit((HsUnit)sender);
            int i = (int)args.Args[0];
            bool refreshSignals = (bool)args.Args[1];
            bool saveConfig = (bool)args.Args[2];

            int prevOuIndex = mExternal.UnitList[i].OutdoorUnit;
            int newOuIndex = editedUnit.OutdoorUnit;

            bool previousState = mExternal.UnitList[i].Enabled;
            bool newState = editedUnit.Enabled;

            // An unchanged unit only triggers a refresh and a save, and only when both flags are
            // set.
            if (JalvirixHs.HSUnitsEqual(editedUnit, mExternal.UnitList[i]))
            {
                if (refreshSignals && saveConfig)
                {
                    UpdateSignalsGridView("", e); //just to update 
                    UpdateNeedSave("", e);
                }
                return;
            }
            else
            {
                mExternal.UnitList[i] = editedUnit;
                // Three outcomes. A disabled unit loses its signals, then the outdoor signals are
                // updated. A newly enabled unit gets outdoor signals first, then its own signals
                // and default conversions. A unit that stays enabled only has its stored data
                // replaced. Outdoor signals come first because CalculteIdToInsert places a unit's
                // block after every object with a lower UnitID, outdoor ones (-1) included.
                if (!mExternal.UnitList[i].Enabled)
                {
                    DeleteUnitSignals(mExternal.UnitList[i]);
                    UpdateOUSignals(prevOuIndex, newOuIndex, i);
                }
                else
                {
                    if (newState && !previousState)
                    {
                        UpdateOUSignals(prevOuIndex, newOuIndex, i);
                        CreateUnitSignals(mExternal.UnitList[i]);
                        SetConversions();
                    }
                }
                if (refreshSignals)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
            }
        }


        /// <summary>
        /// Function to trigger modify unit event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void ModifyUnit(object sender, EventArgs e)
        {
            // Unlike AddRemoveUnit, any change to an enabled unit rebuilds its whole block:
            // delete, outdoor update, recreate, then conversions. For a disabled unit only the
            // stored unit changes, and no event is raised.
            MyEventArgs args = (MyEventArgs)e;
            HsUnit editedUnit = new HsUnit((HsUnit)sender);
            int i = (int)args.Args[0];
            bool refreshSignals = (bool)args.Args[1];

            int prevOuIndex = mExternal.UnitList[i].OutdoorUnit;
            int newOuIndex = editedUnit.OutdoorUnit;
            if (JalvirixHs.HSUnitsEqual(editedUnit, mExternal.UnitList[i]))
                return;
            else
            {
                mExternal.UnitList[i] = editedUnit;
                if (editedUnit.Enabled)
                {
                    DeleteUnitSignals(mExternal.UnitList[i]);
                    UpdateOUSignals(prevOuIndex, newOuIndex, i);
                    CreateUnitSignals(mExternal.UnitList[i]);
                    SetConversions();
                    if (refreshSignals)
                    {
                        UpdateSignalsGridView("", e);
                    }
                    UpdateNeedSave("", e);
                }
            }
        }

        /// <summary>
        /// Function to update OU signals given new OU index and current unit
        /// </summary>
        /// <param name="oldOUIndex">Previous OU index</param>
        /// <param name="newOUIndex">New OU index</param>
        /// <param name="currentUnit">Unit to update its OU signals</param>
        private void UpdateOUSignals(int oldOUIndex, int newOUIndex, int currentUnit)
        {
            // Decides from the other enabled units. allowDelete stays true when none of them uses
            // the old outdoor index. allowCreate stays true when this unit is enabled and none of
            // them uses the new one. Example: units 0 and 1 on outdoor 0, unit 1 moves to outdoor
            // 1; unit 0 still uses outdoor 0, so nothing is deleted, and outdoor 1 is created.
            // currentUnit, a list position, is compared with iU.Index.
            bool allowDelete = true;
            bool allowCreate = true;
            if (!mExternal.UnitList[currentUnit].Enabled)
            {
                allowCreate = false;
            }
            foreach (HsUnit iU in mExternal.UnitList)
            {
                if (iU.Index != currentUnit && iU.Enabled)
                {
                    if (iU.OutdoorUnit == oldOUIndex)
                    {
                        allowDelete = false;
                    }
                    if (iU.OutdoorUnit == newOUIndex)
                    {
                        allowCreate = false;
                    }
                }
            }
            if (allowDelete)
            {
                // Objects of the old outdoor index are removed from the highest ConfigID down, so
                // the remaining ConfigIDs stay valid positions for DeleteObject.
                foreach (HsObject obj in mExternal.HsObjects.Where(x => x.UnitID == -1 && x.Ouid == oldOUIndex).ToList().OrderByDescending(x => x.ConfigID).ToList())
                {
                    DeleteObject(obj.ConfigID);
                }
            }

            if (allowCreate)
            {
                // Outdoor blocks are kept in ascending outdoor index. The new block goes right
                // after the last object of any lower outdoor index. If none exists it starts at
                // ConfigID 5, the broadcast count returned by GetSignalsToAddBroadcast.
                List<HsObject> lst = mExternal.HsObjects.Where(x => x.UnitID == -1 && x.Ouid != -1 && x.Ouid < newOUIndex).ToList();
                if (lst.Count > 0)
                {
                    HsObject obj = lst.OrderByDescending(x => x.ConfigID).First();
                    CreateOUSignals(newOUIndex, (obj.ConfigID + 1));
                }
                else
                {
                    CreateOUSignals(newOUIndex, 5);
                }
                //Create OU signals
            }
        }

        /// <summary>
        /// Function to create OU signals
        /// </summary>
        /// <param name="ouIndex">Outdoor unit index</param>
        /// <param name="configIDOffset">Configuration index to be inserted</param>
        /// <returns>The next position available</returns>
        public int CreateOUSignals(int ouIndex, int configIDOffset)
        {
            // 8 objects in the common mode and 1 otherwise, the same counts CreateThisOUSignals
            // produces. IncrementIdxConfig receives the slot before the insertion point and the
            // count, and both lists are then re-sorted. Example: offset 5 in the common mode fills
            // ConfigIDs 5–12 and returns 13.
            int signalsToAdd = mExternal.WorkingMode == HsConfigMode.HLINK ? 8 : 1;
            mInternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
            CreateThisOUSignals(ouIndex, configIDOffset);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.HsObjects = mExternal.HsObjects.OrderBy(x => x.ConfigID).ToList();
            return configIDOffset + signalsToAdd;
        }

        /// <summary>
        /// Function to create OU signals (extended version)
        /// </summary>
        /// <param name="ouIndex">Outdoor unit index</param>
        /// <param name="configID">Start position in configuration for Bigpoints table</param>
        private void CreateThisOUSignals(int ouIndex, int configID = -1)
        {
            // BACnet objects and Hs objects are created in two passes from the same start. With
            // configID -1, each pass starts at the end of its own list.
            int position;
            if (configID == -1)
                position = mInternal.BacObjects.Count;
            else
                position = configID;
            // Temperature objects get units 62 in Celsius mode and 64 in Fahrenheit mode; the
            // other outdoor values use fixed units.
            int tempUnit = 62;
            if (mExternal.TemperatureMode == HsTemperatureMode.FAHRENHEIT)
                tempUnit = 64;

            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                CreateHSBacNetObject(null, ouIndex, SIG_BAC_HI_OU_AIRTEMP_S, position++, BacnetType.AI, true, tempUnit, -1, true, false);
                CreateHSBacNetObject(null, ouIndex, SIG_BAC_HI_OU_TOPTEMP_S, position++, BacnetType.AI, true, tempUnit, -1, true, false);
            }
            CreateHSBacNetObject(null, ouIndex, SIG_BAC_HI_OU_REALFREQ_S, position++, BacnetType.AI, true, 27, -1, true, false);

            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                CreateHSBacNetObject(null, ouIndex, SIG_BAC_HI_OU_CURRENT_S, position++, BacnetType.AI, true, 3, -1, true, false);
                CreateHSBacNetObject(null, ouIndex, SIG_BAC_HI_OU_VALVEOPEN_S, position++, BacnetType.AI, true, 98, -1, true, false);
                CreateHSBacNetObject(null, ouIndex, SIG_BAC_HI_OU_DISCHPRESS_S, position++, BacnetType.AI, true, 54, -1, true, false);
                CreateHSBacNetObject(null, ouIndex, SIG_BAC_HI_OU_SUCTPRESS_S, position++, BacnetType.AI, true, 54, -1, true, false);
                CreateHSBacNetObject(null, ouIndex, SIG_BAC_HI_OU_COMERROR, position, BacnetType.BI, true, -1, 2, true, false);
            }
            // The Hs objects follow in the same signal order and under the same mode tests as the
            // BACnet objects above, so both lists grow by the same count.
            if (configID == -1)
                position = mExternal.HsObjects.Count;
            else
                position = configID;
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                mExternal.CreateHIObject(position++, position, -1, ouIndex, true, true, true, 0, SIG_BAC_HI_OU_AIRTEMP_S, -1, false);
                mExternal.CreateHIObject(position++, position, -1, ouIndex, true, true, true, 1, SIG_BAC_HI_OU_TOPTEMP_S, -1, false);
            }
            mExternal.CreateHIObject(position++, position, -1, ouIndex, true, true, true, 4, SIG_BAC_HI_OU_REALFREQ_S, -1, false);

            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                mExternal.CreateHIObject(position++, position, -1, ouIndex, true, true, true, 5, SIG_BAC_HI_OU_CURRENT_S, -1, false);
                mExternal.CreateHIObject(position++, position, -1, ouIndex, true, true, true, 6, SIG_BAC_HI_OU_VALVEOPEN_S, -1, false);
                mExternal.CreateHIObject(position++, position, -1, ouIndex, true, true, true, 2, SIG_BAC_HI_OU_DISCHPRESS_S, -1, false);
                mExternal.CreateHIObject(position++, position, -1, ouIndex, true, true, true, 3, SIG_BAC_HI_OU_SUCTPRESS_S, -1, false);
                mExternal.CreateHIObject(position++, position, -1, ouIndex, true, true, true, 7, SIG_BAC_HI_OU_COMERROR, -1, false);
            }
        }



        /// <summary>
        /// Function to initialize units with new Hs configuration
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void InitializeUnits(object sender, EventArgs e)
        {
            // sender is the unit list to adopt. mExternal.UnitList is replaced by new HsUnit
            // objects that copy the listed fields, while the loop reads the old list through the
            // local. Callers may therefore pass mExternal.UnitList itself, as
            // UpdateTemperatureMode and WorkingModeUpdate do.
            List<HsUnit> unitList = (List<HsUnit>)sender;
            mExternal.UnitList = new List<HsUnit>();
            foreach (HsUnit tempUnit in unitList)
            {
                mExternal.UnitList.Add(new HsUnit()
                {
                    CsnetIndex = tempUnit.CsnetIndex,
                    Description = tempUnit.Description,
                    Enabled = tempUnit.Enabled,
                    Index = tempUnit.Index,
                    IndoorUnit = tempUnit.IndoorUnit,
                    OutdoorUnit = tempUnit.OutdoorUnit,
                    Psc6RadEnabled = tempUnit.Psc6RadEnabled,
                    Type = tempUnit.Type
                });
            }
            //clean hsObjecs list of BACnet, unit and ou signals
            foreach (HsObject obj in mExternal.HsObjects.Where(x => x.UnitID != -1 || x.Ouid != -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                // Every object tied to a unit or outdoor unit is removed, highest ConfigID first.
                // Broadcast objects, whose UnitID and Ouid are both -1, are kept.
                DeleteObject(obj.ConfigID);
            }

            // Outdoor blocks are created before unit blocks, so CalculteIdToInsert can place each
            // unit block after them.
            InitializeOUSignals();

            //Create unit signals
            foreach (HsUnit tempUnit in mExternal.UnitList)
            {
                if (tempUnit.Enabled)
                {
                    CreateUnitSignals(tempUnit);
                }
            }
            // Default conversions are assigned only once every object exists, since
            // SetObjectConversion changes only objects already in the lists.
            SetConversions();

            //Update view
            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }


        /// <summary>
        /// Function to trigger update temperature mode event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            // A new temperature unit rebuilds every unit, outdoor and broadcast object, so units
            // and allowed-value texts follow the new mode. The snapshots are new lists holding the
            // old objects. RestoreUserConfig copies back the active flag, name, relinquish
            // default, COV and notification class for each signal that still exists.
            mExternal.TemperatureMode = (HsTemperatureMode)sender;
            List<BACNetSrvObject> userBACObjects = mInternal.BacObjects.ToList();
            List<HsObject> userHIObjects = mExternal.HsObjects.ToList();
            InitializeUnits(mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            RestoreUserConfig(userBACObjects, userHIObjects);
            UpdateNeedSave("", e);
        }


        /// <summary>
        /// Function to delete and restor objects
        /// </summary>
        private void InitializeAndRestore()
        {
            // Same snapshot, rebuild and restore sequence as UpdateTemperatureMode, used by
            // UpdateConsumptionFunction when the consumption signal set changes.
            List<BACNetSrvObject> userBACObjects = mInternal.BacObjects.ToList();
            List<HsObject> userHIObjects = mExternal.HsObjects.ToList();
            InitializeUnits(mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            RestoreUserConfig(userBACObjects, userHIObjects);
        }


        /// <summary>
        /// Function to initialize broadcast signals
        /// </summary>

        private void InitializeBroadcastSignals()
        {
            // Deletes the objects whose UnitID and Ouid are both -1, recreates the five broadcast
            // objects, reapplies default conversions, then raises save and refresh.
            DeleteBroadcastSignals();
            CreateBroadcastSignals();
            SetConversions();
            UpdateNeedSave("", new EventArgs());
            UpdateSignalsGridView("", new EventArgs());
        }

        /// <summary>
        /// Function to create the signals that act on all units at once
        /// </summary>
        public void CreateBroadcastSignals()
        {
            // Same gap-then-sort insertion as CreateUnitSignals, starting at
            // CalculteIdToInsertBroadcast.
            int position = CalculteIdToInsertBroadcast;
            int signalsToAdd = GetSignalsToAddBroadcast();
            mInternal.IncrementIdxConfig(position - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(position - 1, signalsToAdd);
            CreateSignalsWithParamsBroadcast(position);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.HsObjects = mExternal.HsObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Function to get the number of signals that act on all units at once
        /// </summary>
        /// <returns>Number of broadcast signals</returns>
        private int GetSignalsToAddBroadcast()
        {
            // Must equal the number of objects CreateSignalsWithParamsBroadcast creates on each
            // side, which is five in both working modes.
            return 5;
        }

        /// <summary>
        /// Function to delete the signals that act on all units at once
        /// </summary>
        private void DeleteBroadcastSignals()
        {
            // Broadcast objects are recognised by UnitID and Ouid both being -1, and are removed
            // from the highest ConfigID down.
            foreach (HsObject obj in mExternal.HsObjects.Where(x => x.UnitID == -1 && x.Ouid == -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// Function to create the OU signals of every outdoor unit used by an enabled unit
        /// </summary>
        private void InitializeOUSignals()
        {
            // Distinct outdoor indexes of enabled units, in unit-list order. Each block goes after
            // the last block of a lower outdoor index, so blocks end up ascending whatever the
            // visiting order. Example: indexes 2 then 0. Block 2 goes to ConfigID 5; block 0 finds
            // no lower index, also takes 5 and lands before block 2.
            List<int> ouIndexes = mExternal.UnitList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();
            for (int i = 0; i < ouIndexes.Count; i++)
            {
                List<HsObject> lst = mExternal.HsObjects.Where(x => x.UnitID == -1 && x.Ouid != -1 && x.Ouid < ouIndexes[i]).ToList();
                if (lst.Count > 0)
                {
                    HsObject obj = lst.OrderByDescending(x => x.ConfigID).First();
                    CreateOUSignals(ouIndexes[i], obj.ConfigID + 1);
                }
                else
                {
                    CreateOUSignals(ouIndexes[i], 5);
                }
            }
        }

        /// <summary>
        /// Function to trigger modify unit event without refreshing signals
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            // Stores edits that need no signal rebuild and marks the project as changed; an
            // unchanged unit raises nothing.
            MyEventArgs args = (MyEventArgs)e;
            HsUnit editedUnit = new HsUnit((HsUnit)sender);
            int i = (int)args.Args[0];
            if (JalvirixHs.HSUnitsEqual(editedUnit, mExternal.UnitList[i]))
                return;
            mExternal.UnitList[i] = editedUnit;
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Function to trigger update consumption function event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            ConsumptionFunction newFunction = (ConsumptionFunction)sender;
            // Only Enabled, SignalMode and Units shape the per-unit consumption objects: their
            // count, indexes, units and conversion. A change in one of these triggers a full
            // rebuild; meter and assignment edits are only stored. The comparison reads the old
            // settings, so it must come before the replacement below.
            bool sameSignals = mExternal.ConsumptionFunc.Enabled == newFunction.Enabled && mExternal.ConsumptionFunc.SignalMode == newFunction.SignalMode && mExternal.ConsumptionFunc.Units == newFunction.Units;
            mExternal.ConsumptionFunc = new ConsumptionFunction((ConsumptionFunction)sender);
            if (!sameSignals)
            {
                InitializeAndRestore();
            }
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Function to trigger CSNET configuration update event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void CsnetUpdate(object sender, EventArgs e)
        {
            // The CSNET settings are stored as a copy of the sender and marked as changed; no
            // signals are rebuilt.
            mExternal.CsnetConfig = new HiCsnetConfig((HiCsnetConfig)sender);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Function to trigger working mode update event
        /// </summary>
        /// <param name="sender">Element that raises the event</param>
        /// <param name="e">Arguments given to the event</param>
        private void WorkingModeUpdate(object sender, EventArgs e)
        {
            // The mode is stored and conversions are redefined for it before InitializeUnits runs,
            // because SetConversions applies operations whose meaning depends on the mode. Unit
            // and outdoor object sets are then rebuilt with the mode's counts.
            mExternal.WorkingMode = (HsConfigMode)sender;
            InitializeConversions();
            InitializeUnits(mExternal.UnitList, e);
        }

        /// <summary>
        /// Function to delete all signals of a unit
        /// </summary>
        /// <param name="unit">Unit whose signals are deleted</param>
        private void DeleteUnitSignals(HsUnit unit)
        {
            // Removes every object whose UnitID is this unit's index, from the highest ConfigID
            // down.
            int unitIndex = unit.Index;
            foreach (HsObject obj in mExternal.HsObjects.Where(x => x.UnitID == unitIndex).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// Function to create all signals of a unit
        /// </summary>
        /// <param name="unit">Unit whose signals are created</param>
        public void CreateUnitSignals(HsUnit unit)
        {
            // The unit's block goes right after the last object with a lower UnitID. The count
            // from GetSignalsToAdd must match what CreateSignalsWithParams creates, otherwise the
            // gap and the created ConfigIDs would not line up.
            int position = CalculteIdToInsert(unit.Index);
            int signalsToAdd = GetSignalsToAdd(unit);
            mInternal.IncrementIdxConfig(position - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(position - 1, signalsToAdd);
            CreateSignalsWithParams(unit, position);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.HsObjects = mExternal.HsObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Function to create the BACnet and Hs objects of a unit
        /// </summary>
        /// <param name="unit">Unit whose signals are created</param>
        /// <param name="configID">Start position in configuration</param>
        private void CreateSignalsWithParams(HsUnit unit, int configID = -1)
        {
            // BACnet objects first, then their Hs partners from the same start position; each
            // object takes one ConfigID.
            int position;
            if (configID == -1)
                position = mInternal.BacObjects.Count;
            else
                position = configID;
            int tempUnit = 62;
            if (mExternal.TemperatureMode == HsTemperatureMode.FAHRENHEIT)
                tempUnit = 64;
            // isCommon selects the common-mode set, 38 objects without consumption, over the
            // reduced set of 27. The reduced set uses the *_CSNET fan speed pair and leaves out
            // filter, remote-control status, type, dehumidification and SW config objects.
            bool isCommon = mExternal.WorkingMode == HsConfigMode.HLINK;

            // Arguments after the type: enabled; units (-1 for binary and multistate, 62/64 for
            // temperatures); state set index; virtual and general flags, both false for unit
            // objects; optional conversion ID. The multistate indexes 0–6 and binary indexes 0–7
            // correspond to the positions of the lists built in InitializeStateTexts.
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ONOFF_S, position++, BacnetType.BI, true, -1, 0, false, false);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ONOFF_C, position++, BacnetType.BO, true, -1, 0, false, false);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_MODE_S, position++, BacnetType.MI, true, -1, 0, false, false);
            // The mode, fan speed and vane commands pass conversion IDs 0, 2 and 1. These are the
            // same operation numbers SetConversions uses for those signals in the common mode.
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_MODE_C, position++, BacnetType.MO, true, -1, 0, false, false, 0);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_SETPOINT_S, position++, BacnetType.AI, true, tempUnit, -1, false, false);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_SETPOINT_C, position++, BacnetType.AO, true, tempUnit, -1, false, false);
            if (isCommon)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_FANSPEED_S, position++, BacnetType.MI, true, -1, 1, false, false);
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_FANSPEED_C, position++, BacnetType.MO, true, -1, 1, false, false, 2);
            }
            else
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_FANSPEED_S_CSNET, position++, BacnetType.MI, true, -1, 6, false, false);
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_FANSPEED_C_CSNET, position++, BacnetType.MO, true, -1, 6, false, false);
            }
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_VANEPOS_S, position++, BacnetType.MI, true, -1, 2, false, false);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_VANEPOS_C, position++, BacnetType.MO, true, -1, 2, false, false, 1);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_REMOTETEMP, position++, BacnetType.AI, true, tempUnit, -1, false, false);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_INLETTEMP, position++, BacnetType.AI, true, tempUnit, -1, false, false);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_OUTLETTEMP, position++, BacnetType.AI, true, tempUnit, -1, false, false);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_GASPIPE, position++, BacnetType.AI, true, tempUnit, -1, false, false);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_LIQUIDPIPE, position++, BacnetType.AI, true, tempUnit, -1, false, false);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ERRORCODE, position++, BacnetType.AI, true, 95, -1, false, false);
            if (isCommon)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_FILTERSIGN, position++, BacnetType.BI, true, -1, 1, false, false);
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_FILTERRESET, position++, BacnetType.BO, true, -1, -1, false, false);
            }
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_COMMSTATUS, position++, BacnetType.BI, true, -1, 2, false, false);
            if (isCommon)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ALLOW_ONOFF_RC_S, position++, BacnetType.BI, true, -1, 3, false, false);
            }
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ALLOW_ONOFF_RC_C, position++, BacnetType.BO, true, -1, 3, false, false);
            if (isCommon)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ALLOW_MODE_RC_S, position++, BacnetType.BI, true, -1, 3, false, false);
            }
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ALLOW_MODE_RC_C, position++, BacnetType.BO, true, -1, 3, false, false);
            if (isCommon)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ALLOW_SETPOINT_RC_S, position++, BacnetType.BI, true, -1, 3, false, false);
            }
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ALLOW_SETPOINT_RC_C, position++, BacnetType.BO, true, -1, 3, false, false);
            if (isCommon)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ALLOW_FAN_RC_S, position++, BacnetType.BI, true, -1, 3, false, false);
            }
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ALLOW_FAN_RC_C, position++, BacnetType.BO, true, -1, 3, false, false);
            if (isCommon)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_TYPE, position++, BacnetType.MI, true, -1, 3, false, false);
            }
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_ADDRESS, position++, BacnetType.AI, true, tempUnit, -1, false, false);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_SYSADDRESS, position++, BacnetType.AI, true, tempUnit, -1, false, false);
            if (isCommon)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_DEHUM, position++, BacnetType.BI, true, -1, 4, false, false);
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_DEHUM_CORRECT_S, position++, BacnetType.MI, true, -1, 4, false, false);
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_DEHUM_CORRECT_C, position++, BacnetType.MO, true, -1, 4, false, false);
            }
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_COMP_STOPCAUSE, position++, BacnetType.AI, true, 95, -1, false, false);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_VALVE_OPEN, position++, BacnetType.AI, true, tempUnit, -1, false, false);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_OPCONDITION, position++, BacnetType.MI, true, -1, 5, false, false);
            CreateHSBacNetObject(unit, -1, SIG_BAC_HI_SW_TEMP, position++, BacnetType.AI, true, tempUnit, -1, false, false);
            if (isCommon)
            {
                CreateHSBacNetObject(unit, -1, SIG_BAC_HI_SW_CONFIG, position++, BacnetType.BI, true, -1, 7, false, false);
            }
            // Consumption objects get conversion 3 and units 19 when Units is kWh, otherwise no
            // conversion and units 18. ALL_MODES creates three of them; COOL_HEAT_MODES creates
            // six, heat first and then cool.
            if (mExternal.ConsumptionFunc.Enabled)
            {
                int consumConversion = mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? 3 : -1;
                int consumUnits = mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? 19 : 18;
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.ALL_MODES)
                {
                    CreateHSBacNetObject(unit, -1, SIG_BAC_HI_CONSUM_YESTERDAY, position++, BacnetType.AI, true, consumUnits, -1, false, false, consumConversion);
                    CreateHSBacNetObject(unit, -1, SIG_BAC_HI_CONSUM_TODAY, position++, BacnetType.AI, true, consumUnits, -1, false, false, consumConversion);
                    CreateHSBacNetObject(unit, -1, SIG_BAC_HI_CONSUM_TOTAL, position++, BacnetType.AI, true, consumUnits, -1, false, false, consumConversion);
                }
                else if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.COOL_HEAT_MODES)
                {
                    CreateHSBacNetObject(unit, -1, SIG_BAC_HI_CONSUM_YESTERDAY_HEAT, position++, BacnetType.AI, true, consumUnits, -1, false, false, consumConversion);
                    CreateHSBacNetObject(unit, -1, SIG_BAC_HI_CONSUM_TODAY_HEAT, position++, BacnetType.AI, true, consumUnits, -1, false, false, consumConversion);
                    CreateHSBacNetObject(unit, -1, SIG_BAC_HI_CONSUM_TOTAL_HEAT, position++, BacnetType.AI, true, consumUnits, -1, false, false, consumConversion);
                    CreateHSBacNetObject(unit, -1, SIG_BAC_HI_CONSUM_YESTERDAY_COOL, position++, BacnetType.AI, true, consumUnits, -1, false, false, consumConversion);
                    CreateHSBacNetObject(unit, -1, SIG_BAC_HI_CONSUM_TODAY_COOL, position++, BacnetType.AI, true, consumUnits, -1, false, false, consumConversion);
                    CreateHSBacNetObject(unit, -1, SIG_BAC_HI_CONSUM_TOTAL_COOL, position++, BacnetType.AI, true, consumUnits, -1, false, false, consumConversion);
                }
            }

            // Second pass for the Hs objects. In CreateHIObject(position, position++, ...) both
            // arguments read the same value, because C# evaluates arguments left to right and the
            // increment only takes effect after the second one is read.
            if (configID == -1)
                position = mExternal.HsObjects.Count;
            else
                position = configID;

            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 0, SIG_BAC_HI_ONOFF_S, -1, false);
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, false, 0, SIG_BAC_HI_ONOFF_C, -1, false);
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 1, SIG_BAC_HI_MODE_S, 0, true);
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, false, 1, SIG_BAC_HI_MODE_C, -1, false);
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 2, SIG_BAC_HI_SETPOINT_S, -1, false);
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, false, 2, SIG_BAC_HI_SETPOINT_C, -1, false);
            if (isCommon)
            {
                mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 3, SIG_BAC_HI_FANSPEED_S, 2, true);
                mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, false, 3, SIG_BAC_HI_FANSPEED_C, -1, false);
            }
            else
            {
                mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 3, SIG_BAC_HI_FANSPEED_S_CSNET, -1, false);
                mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, false, 3, SIG_BAC_HI_FANSPEED_C_CSNET, -1, false);
            }
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 4, SIG_BAC_HI_VANEPOS_S, 1, true);
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, false, 4, SIG_BAC_HI_VANEPOS_C, -1, false);
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 5, SIG_BAC_HI_REMOTETEMP, -1, false);
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 6, SIG_BAC_HI_INLETTEMP, -1, false);
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 7, SIG_BAC_HI_OUTLETTEMP, -1, false);
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 8, SIG_BAC_HI_GASPIPE, -1, false);
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 9, SIG_BAC_HI_LIQUIDPIPE, -1, false);
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 10, SIG_BAC_HI_ERRORCODE, -1, false);
            if (isCommon)
            {
                mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 11, SIG_BAC_HI_FILTERSIGN, -1, false);
                mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, false, 12, SIG_BAC_HI_FILTERRESET, -1, false);
            }
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 13, SIG_BAC_HI_COMMSTATUS, -1, false);
            if (isCommon)
            {
                mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 14, SIG_BAC_HI_ALLOW_ONOFF_RC_S, -1, false);
            }
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, false, 14, SIG_BAC_HI_ALLOW_ONOFF_RC_C, -1, false);
            if (isCommon)
            {
                mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 15, SIG_BAC_HI_ALLOW_MODE_RC_S, -1, false);
            }
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, false, 15, SIG_BAC_HI_ALLOW_MODE_RC_C, -1, false);
            if (isCommon)
            {
                mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 16, SIG_BAC_HI_ALLOW_SETPOINT_RC_S, -1, false);
            }
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, false, 16, SIG_BAC_HI_ALLOW_SETPOINT_RC_C, -1, false);
            if (isCommon)
            {
                mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 17, SIG_BAC_HI_ALLOW_FAN_RC_S, -1, false);
            }
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, false, 17, SIG_BAC_HI_ALLOW_FAN_RC_C, -1, false);
            if (isCommon)
            {
                mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 18, SIG_BAC_HI_TYPE, -1, false);
            }
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 19, SIG_BAC_HI_ADDRESS, -1, false);
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 20, SIG_BAC_HI_SYSADDRESS, -1, false);
            if (isCommon)
            {
                mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 21, SIG_BAC_HI_DEHUM, -1, false);
                mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 22, SIG_BAC_HI_DEHUM_CORRECT_S, -1, false);
                mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, false, 22, SIG_BAC_HI_DEHUM_CORRECT_C, -1, false);
            }
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 23, SIG_BAC_HI_COMP_STOPCAUSE, -1, false);
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 24, SIG_BAC_HI_VALVE_OPEN, -1, false);
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 25, SIG_BAC_HI_OPCONDITION, -1, false);
            mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 26, SIG_BAC_HI_SW_TEMP, -1, false);
            if (isCommon)
            {
                mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 27, SIG_BAC_HI_SW_CONFIG, -1, false);
            }
            if (mExternal.ConsumptionFunc.Enabled)
            {
                // The Hs signal numbers for consumption run in reverse of the object order (39,
                // 38, 37; 33, 32, 31; 36, 35, 34), and each object gets the same conversion as its
                // BACnet partner.
                int consumConversion = mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? 3 : -1;
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.ALL_MODES)
                {
                    mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 39, SIG_BAC_HI_CONSUM_YESTERDAY, consumConversion, true);
                    mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 38, SIG_BAC_HI_CONSUM_TODAY, consumConversion, true);
                    mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 37, SIG_BAC_HI_CONSUM_TOTAL, consumConversion, true);
                }
                else if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.COOL_HEAT_MODES)
                {
                    mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 33, SIG_BAC_HI_CONSUM_YESTERDAY_HEAT, consumConversion, true);
                    mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 32, SIG_BAC_HI_CONSUM_TODAY_HEAT, consumConversion, true);
                    mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 31, SIG_BAC_HI_CONSUM_TOTAL_HEAT, consumConversion, true);
                    mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 36, SIG_BAC_HI_CONSUM_YESTERDAY_COOL, consumConversion, true);
                    mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 35, SIG_BAC_HI_CONSUM_TODAY_COOL, consumConversion, true);
                    mExternal.CreateHIObject(position, position++, unit.Index, -1, false, true, true, 34, SIG_BAC_HI_CONSUM_TOTAL_COOL, consumConversion, true);
                }
            }
        }

        /// <summary>
        /// Function to assign the default conversions to the signals that need them
        /// </summary>
        private void SetConversions()
        {
            // Assigns operation IDs once the objects exist. An Hs object gets the operation only
            // if it is a status object and setExternal is true; a BACnet object only if
            // setInternal is true. In the common mode, for example, MODE_C sets only the Hs side.
            // In the other mode the global signals and MODE_C set only the BACnet side.
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                SetObjectConversion(SIG_BAC_HI_GLOBAL_MODE, 0, HvacSignalType.GLOBAL, true, true);
                SetObjectConversion(SIG_BAC_HI_GLOBAL_FANSPEED, 2, HvacSignalType.GLOBAL, true, true);
                SetObjectConversion(SIG_BAC_HI_GLOBAL_VANEPOS, 1, HvacSignalType.GLOBAL, true, true);
                SetObjectConversion(SIG_BAC_HI_MODE_S, 0, HvacSignalType.IU, true, true);
                SetObjectConversion(SIG_BAC_HI_MODE_C, 0, HvacSignalType.IU, false, true);
                SetObjectConversion(SIG_BAC_HI_FANSPEED_S, 2, HvacSignalType.IU, true, true);
                SetObjectConversion(SIG_BAC_HI_FANSPEED_C, 2, HvacSignalType.IU, false, true);
                SetObjectConversion(SIG_BAC_HI_VANEPOS_S, 1, HvacSignalType.IU, true, true);
                SetObjectConversion(SIG_BAC_HI_VANEPOS_C, 1, HvacSignalType.IU, false, true);
                return;
            }
            SetObjectConversion(SIG_BAC_HI_GLOBAL_MODE, 1, HvacSignalType.GLOBAL, true, false);
            SetObjectConversion(SIG_BAC_HI_GLOBAL_VANEPOS, 2, HvacSignalType.GLOBAL, true, false);
            SetObjectConversion(SIG_BAC_HI_MODE_S, 0, HvacSignalType.IU, false, true);
            SetObjectConversion(SIG_BAC_HI_MODE_C, 1, HvacSignalType.IU, true, false);
            SetObjectConversion(SIG_BAC_HI_VANEPOS_S, 2, HvacSignalType.IU, false, true);
            SetObjectConversion(SIG_BAC_HI_VANEPOS_C, 2, HvacSignalType.IU, true, false);
        }

        /// <summary>
        /// Function to set a conversion to every object of a given signal
        /// </summary>
        /// <param name="signalSpecIndex">Signal index</param>
        /// <param name="conversionIndex">Conversion to assign</param>
        /// <param name="signalType">Kind of signal (global, indoor or outdoor unit)</param>
        /// <param name="setInternal">Whether BACnet object gets the conversion</param>
        /// <param name="setExternal">Whether Hs object gets the conversion</param>
        private void SetObjectConversion(int signalSpecIndex, short conversionIndex, HvacSignalType signalType, bool setInternal = true, bool setExternal = true)
        {
            // The group is chosen from UnitID and Ouid because signal indexes overlap across
            // groups. Hs objects receive the operation inverted and BACnet objects not inverted.
            // Existing operations are cleared first, so repeated calls do not stack. BACnet
            // partners are found by ConfigID.
            List<HsObject> objects;
            switch (signalType)
            {
                case HvacSignalType.GLOBAL:
                    objects = mExternal.HsObjects.Where(x => x.SignalSpecIndex == signalSpecIndex && x.Ouid == -1 && x.UnitID == -1).ToList();
                    break;
                case HvacSignalType.IU:
                    objects = mExternal.HsObjects.Where(x => x.SignalSpecIndex == signalSpecIndex && x.Ouid == -1 && x.UnitID != -1).ToList();
                    break;
                case HvacSignalType.OU:
                    objects = mExternal.HsObjects.Where(x => x.SignalSpecIndex == signalSpecIndex && x.Ouid != -1 && x.UnitID == -1).ToList();
                    break;
                default:
                    objects = new List<HsObject>();
                    break;
            }
            foreach (HsObject hsObject in objects)
            {
                if (hsObject.IsStatus && setExternal)
                {
                    hsObject.OperationIDs.Clear();
                    hsObject.OperationIDs.Add(new ConversionId() { ConversionIndex = conversionIndex, IsInverted = true });
                }
                BACNetSrvObject bacObj = mInternal.BacObjects.Find(x => x.ConfigID == hsObject.ConfigID);
                if (bacObj != null && setInternal)
                {
                    bacObj.OperationIDs.Clear();
                    bacObj.OperationIDs.Add(new ConversionId() { ConversionIndex = conversionIndex, IsInverted = false });
                }
            }
        }

        /// <summary>
        /// Function to create the BACnet and Hs objects that act on all units at once
        /// </summary>
        /// <param name="position">Start position in configuration</param>
        private void CreateSignalsWithParamsBroadcast(int position)
        {
            // position -1 means appending at the end of the BACnet list. Broadcast objects are
            // created as virtual and general.
            int configPosition;
            if (position == -1)
                configPosition = mInternal.BacObjects.Count;
            else
                configPosition = position;
            int tempUnit = 62;
            if (mExternal.TemperatureMode == HsTemperatureMode.FAHRENHEIT)
                tempUnit = 64;

            // Five objects: on/off, mode, fan speed (the *_CSNET variant outside the common mode),
            // vane and setpoint. The last call has no increment, so exactly five ConfigIDs are
            // used, from configPosition to configPosition + 4.
            CreateHSBacNetObject(null, -1, SIG_BAC_HI_GLOBAL_ONOFF, configPosition++, BacnetType.BO, true, -1, -1, true, true);
            CreateHSBacNetObject(null, -1, SIG_BAC_HI_GLOBAL_MODE, configPosition++, BacnetType.MO, true, -1, 0, true, true, 0);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                CreateHSBacNetObject(null, -1, SIG_BAC_HI_GLOBAL_FANSPEED, configPosition++, BacnetType.MO, true, -1, 1, true, true, 2);
            }
            else
            {
                CreateHSBacNetObject(null, -1, SIG_BAC_HI_GLOBAL_FANSPEED_CSNET, configPosition++, BacnetType.MO, true, -1, 6, true, true);
            }
            CreateHSBacNetObject(null, -1, SIG_BAC_HI_GLOBAL_VANEPOS, configPosition++, BacnetType.MO, true, -1, 2, true, true, 1);
            CreateHSBacNetObject(null, -1, SIG_BAC_HI_GLOBAL_SETPOINT, configPosition, BacnetType.AO, true, tempUnit, -1, true, true);

            // The Hs pass restarts from the start position and creates the five partners in the
            // same order as the BACnet pass.
            if (position == -1)
                configPosition = mInternal.BacObjects.Count;
            else
                configPosition = position;

            mExternal.CreateHIObject(configPosition, configPosition++, -1, -1, true, true, false, 0, SIG_BAC_HI_GLOBAL_ONOFF, -1, false);
            mExternal.CreateHIObject(configPosition, configPosition++, -1, -1, true, true, false, 1, SIG_BAC_HI_GLOBAL_MODE, -1, false);
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                mExternal.CreateHIObject(configPosition, configPosition++, -1, -1, true, true, false, 2, SIG_BAC_HI_GLOBAL_FANSPEED, -1, false);
            }
            else
            {
                mExternal.CreateHIObject(configPosition, configPosition++, -1, -1, true, true, false, 2, SIG_BAC_HI_GLOBAL_FANSPEED_CSNET, -1, false);
            }
            mExternal.CreateHIObject(configPosition, configPosition++, -1, -1, true, true, false, 3, SIG_BAC_HI_GLOBAL_VANEPOS, -1, false);
            mExternal.CreateHIObject(configPosition, configPosition, -1, -1, true, true, false, 4, SIG_BAC_HI_GLOBAL_SETPOINT, -1, false);
        }

        /// <summary>
        /// Function to create a BACnet object for a given Hs signal
        /// </summary>
        private void CreateHSBacNetObject(HsUnit unit, int ouIndex, int idxSignal, int cfgID, BacnetType type, bool enabled, int units, int stateIndex, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            // A null unit means a broadcast or outdoor signal. AddressesStorer.GetActiveFromUnit
            // receives the default active value together with the signal's key, so a stored active
            // flag for that key can apply. Name, instance and allowed-value text come from the
            // three helpers below, and cfgID is passed twice.
            int unitIndex = unit != null ? unit.Index : -1;
            bool active = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, unitIndex, ouIndex, -1);
            mInternal.CreateBacNetObject(GetBACNameFromIndex(unit, idxSignal, ouIndex), type, active, units, stateIndex, -1, -1, cfgID, cfgID, isVirtual, true,
                                         GetBACInstanceFromHIUnit(unit, idxSignal, ouIndex), -1, isGeneral, GetAllowedValues(unit, ouIndex, idxSignal, mExternal.TemperatureMode),
                                         conversionID, conversionInverted, -1);
        }

        /// <summary>
        /// Function to get the BACnet instance of a signal
        /// </summary>
        /// <param name="unit">Indoor unit, null for global and OU signals</param>
        /// <param name="signalIndex">Signal index</param>
        /// <param name="ouIndex">Outdoor unit index, -1 for global and IU signals</param>
        /// <returns>The BACnet instance</returns>
        private int GetBACInstanceFromHIUnit(HsUnit unit, int signalIndex = 0, int ouIndex = -1)
        {
            // In CUSTOM mode a stored user instance wins. Otherwise broadcast signals use 0–2.
            // Indoor signals use (Index + 1) × 100 + offset, so unit Index 2 with INLETTEMP gives
            // 302. Outdoor signals use 20000 + ouIndex × 25 + offset, so outdoor 3 with
            // DISCHPRESS_S gives 20080.
            int offset;
            int unitIndex = unit == null ? -1 : unit.Index;
            if (mInternal.InstanceMode == BacInstanceMode.CUSTOM && AddressesStorer.Contains(signalIndex, unitIndex, ouIndex, -1, true))
            {
                return Convert.ToInt32(AddressesStorer.GetAddress(signalIndex, unitIndex, ouIndex, -1, true));
            }
            if (ouIndex == -1 && unit == null)
            {
                // Broadcast offsets: on/off (BO), mode (MO) and setpoint (AO) all use 0 but are
                // different object types; fan speed gets 1 and vane 2 among the MO objects.
                switch (signalIndex)
                {
                    case SIG_BAC_HI_GLOBAL_FANSPEED:
                    case SIG_BAC_HI_GLOBAL_FANSPEED_CSNET:
                        offset = 1;
                        break;
                    case SIG_BAC_HI_GLOBAL_VANEPOS:
                        offset = 2;
                        break;
                    default:
                        offset = 0;
                        break;
                }
                return offset;
            }
            if (ouIndex == -1 && unit != null)
            {
                // Offsets repeat across signals, but signals sharing an offset are created with
                // different object types. Offset 1, for example, is fan speed (MI and MO), remote
                // temperature (AI), filter sign (BI) and filter reset (BO). So within a unit no
                // two objects of the same type share an instance, and the largest offset, 20,
                // stays inside the unit's block of 100.
                switch (signalIndex)
                {
                    case SIG_BAC_HI_FANSPEED_S:
                    case SIG_BAC_HI_FANSPEED_C:
                    case SIG_BAC_HI_FANSPEED_S_CSNET:
                    case SIG_BAC_HI_FANSPEED_C_CSNET:
                    case SIG_BAC_HI_REMOTETEMP:
                    case SIG_BAC_HI_FILTERSIGN:
                    case SIG_BAC_HI_FILTERRESET:
                        offset = 1;
                        break;
                    case SIG_BAC_HI_VANEPOS_S:
                    case SIG_BAC_HI_VANEPOS_C:
                    case SIG_BAC_HI_INLETTEMP:
                    case SIG_BAC_HI_COMMSTATUS:
                    case SIG_BAC_HI_ALLOW_ONOFF_RC_C:
                        offset = 2;
                        break;
                    case SIG_BAC_HI_OUTLETTEMP:
                    case SIG_BAC_HI_ALLOW_ONOFF_RC_S:
                    case SIG_BAC_HI_ALLOW_MODE_RC_C:
                    case SIG_BAC_HI_TYPE:
                    case SIG_BAC_HI_DEHUM_CORRECT_C:
                        offset = 3;
                        break;
                    case SIG_BAC_HI_GASPIPE:
                    case SIG_BAC_HI_ALLOW_MODE_RC_S:
                    case SIG_BAC_HI_ALLOW_SETPOINT_RC_C:
                    case SIG_BAC_HI_DEHUM_CORRECT_S:
                        offset = 4;
                        break;
                    case SIG_BAC_HI_LIQUIDPIPE:
                    case SIG_BAC_HI_ALLOW_SETPOINT_RC_S:
                    case SIG_BAC_HI_ALLOW_FAN_RC_C:
                    case SIG_BAC_HI_OPCONDITION:
                        offset = 5;
                        break;
                    case SIG_BAC_HI_ERRORCODE:
                    case SIG_BAC_HI_ALLOW_FAN_RC_S:
                        offset = 6;
                        break;
                    case SIG_BAC_HI_ADDRESS:
                    case SIG_BAC_HI_DEHUM:
                        offset = 7;
                        break;
                    case SIG_BAC_HI_SYSADDRESS:
                    case SIG_BAC_HI_SW_CONFIG:
                        offset = 8;
                        break;
                    case SIG_BAC_HI_COMP_STOPCAUSE:
                        offset = 9;
                        break;
                    case SIG_BAC_HI_VALVE_OPEN:
                        offset = 10;
                        break;
                    case SIG_BAC_HI_SW_TEMP:
                        offset = 11;
                        break;
                    case SIG_BAC_HI_CONSUM_YESTERDAY:
                        offset = 12;
                        break;
                    case SIG_BAC_HI_CONSUM_TODAY:
                        offset = 13;
                        break;
                    case SIG_BAC_HI_CONSUM_TOTAL:
                        offset = 14;
                        break;
                    case SIG_BAC_HI_CONSUM_YESTERDAY_HEAT:
                        offset = 15;
                        break;
                    case SIG_BAC_HI_CONSUM_TODAY_HEAT:
                        offset = 16;
                        break;
                    case SIG_BAC_HI_CONSUM_TOTAL_HEAT:
                        offset = 17;
                        break;
                    case SIG_BAC_HI_CONSUM_YESTERDAY_COOL:
                        offset = 18;
                        break;
                    case SIG_BAC_HI_CONSUM_TODAY_COOL:
                        offset = 19;
                        break;
                    case SIG_BAC_HI_CONSUM_TOTAL_COOL:
                        offset = 20;
                        break;
                    default:
                        offset = 0;
                        break;
                }
                return (unit.Index + 1) * 100 + offset;
            }
            if (unit == null)
            {
                // Offsets 0–6 fit within the stride of 25 per outdoor unit. COMERROR, the only BI
                // object in the group, uses offset 0.
                switch (signalIndex)
                {
                    case SIG_BAC_HI_OU_AIRTEMP_S:
                    case SIG_BAC_HI_OU_TOPTEMP_S:
                    case SIG_BAC_HI_OU_REALFREQ_S:
                    case SIG_BAC_HI_OU_CURRENT_S:
                    case SIG_BAC_HI_OU_VALVEOPEN_S:
                    case SIG_BAC_HI_OU_DISCHPRESS_S:
                    case SIG_BAC_HI_OU_SUCTPRESS_S:
                        offset = signalIndex;
                        break;
                    default:
                        offset = 0;
                        break;
                }
                return 20000 + ouIndex * 25 + offset;
            }
            return ouIndex;
        }

        /// <summary>
        /// Function to get the BACnet name of a signal
        /// </summary>
        /// <param name="unit">Indoor unit, null for global and OU signals</param>
        /// <param name="signalSpecIndex">Signal index</param>
        /// <param name="outdoorIndex">Outdoor unit index, -1 for global and IU signals</param>
        /// <returns>The BACnet name</returns>
        private string GetBACNameFromIndex(HsUnit unit, int signalSpecIndex, int outdoorIndex = -1)
        {
            // Numbers in names are 1-based unless the constructor flag is set, in which case
            // indexes appear as stored. With the flag clear, outdoor 0, indoor 3 and MODE_S give
            // "O01U04_Mode_S", and outdoor 1 with AIRTEMP gives "O02Outdoor Air Temp.". An index
            // the switches don't list gives an empty name.
            int nameOffset = 1;
            if (_isHitachi)
            {
                nameOffset = 0;
            }
            if (unit != null)
            {
                string prefix = "O" + (unit.OutdoorUnit + nameOffset).ToString("00") + "U" + (unit.IndoorUnit + nameOffset).ToString("00") + "_";
                switch (signalSpecIndex)
                {
                    case SIG_BAC_HI_ONOFF_S: return prefix + "On/Off_S";
                    case SIG_BAC_HI_ONOFF_C: return prefix + "On/Off_C";
                    case SIG_BAC_HI_MODE_S: return prefix + "Mode_S";
                    case SIG_BAC_HI_MODE_C: return prefix + "Mode_C";
                    case SIG_BAC_HI_SETPOINT_S: return prefix + "Setpoint_S";
                    case SIG_BAC_HI_SETPOINT_C: return prefix + "Setpoint_C";
                    case SIG_BAC_HI_FANSPEED_S: return prefix + "FanSpeed_S";
                    case SIG_BAC_HI_FANSPEED_C: return prefix + "FanSpeed_C";
                    case SIG_BAC_HI_FANSPEED_S_CSNET: return prefix + "FanSpeed_S";
                    case SIG_BAC_HI_FANSPEED_C_CSNET: return prefix + "FanSpeed_C";
                    case SIG_BAC_HI_VANEPOS_S: return prefix + "Air louver Position_S";
                    case SIG_BAC_HI_VANEPOS_C: return prefix + "Air louver Position_C";
                    case SIG_BAC_HI_REMOTETEMP: return prefix + "Remote Sensor Temp.";
                    case SIG_BAC_HI_INLETTEMP: return prefix + "Inlet Temp.";
                    case SIG_BAC_HI_OUTLETTEMP: return prefix + "Outlet Temp.";
                    case SIG_BAC_HI_GASPIPE: return prefix + "GasPipe Temp.";
                    case SIG_BAC_HI_LIQUIDPIPE: return prefix + "LiquidPipe Temp.";
                    case SIG_BAC_HI_ERRORCODE: return prefix + "Unit Error code";
                    case SIG_BAC_HI_FILTERSIGN: return prefix + "FilterSign";
                    case SIG_BAC_HI_FILTERRESET: return prefix + "FilterReset";
                    case SIG_BAC_HI_COMMSTATUS: return prefix + "Communication Status";
                    case SIG_BAC_HI_ALLOW_ONOFF_RC_S: return prefix + "Allow On/Off from RC_S";
                    case SIG_BAC_HI_ALLOW_ONOFF_RC_C: return prefix + "Allow On/Off from RC_C";
                    case SIG_BAC_HI_ALLOW_MODE_RC_S: return prefix + "Allow Mode from RC_S";
                    case SIG_BAC_HI_ALLOW_MODE_RC_C: return prefix + "Allow Mode from RC_C";
                    case SIG_BAC_HI_ALLOW_SETPOINT_RC_S: return prefix + "Allow Setpoint from RC_S";
                    case SIG_BAC_HI_ALLOW_SETPOINT_RC_C: return prefix + "Allow Setpoint from RC_C";
                    case SIG_BAC_HI_ALLOW_FAN_RC_S: return prefix + "Allow Fan from RC_S";
                    case SIG_BAC_HI_ALLOW_FAN_RC_C: return prefix + "Allow Fan from RC_C";
                    case SIG_BAC_HI_TYPE: return prefix + "Unit type";
                    case SIG_BAC_HI_ADDRESS: return prefix + "Unit Address";
                    case SIG_BAC_HI_SYSADDRESS: return prefix + "System Address";
                    case SIG_BAC_HI_DEHUM: return prefix + "Dehumidification";
                    case SIG_BAC_HI_DEHUM_CORRECT_S: return prefix + "Dehum. Correction_S";
                    case SIG_BAC_HI_DEHUM_CORRECT_C: return prefix + "Dehum. Correction_C";
                    case SIG_BAC_HI_COMP_STOPCAUSE: return prefix + "Comp. Stop Cause";
                    case SIG_BAC_HI_VALVE_OPEN: return prefix + "IDU expansion valve";
                    case SIG_BAC_HI_OPCONDITION: return prefix + "Operat. Condition";
                    case SIG_BAC_HI_SW_TEMP: return prefix + "RC SW Temp.";
                    case SIG_BAC_HI_SW_CONFIG: return prefix + "RC SW Config";
                    case SIG_BAC_HI_CONSUM_YESTERDAY: return prefix + "Consumption Yesterday_S";
                    case SIG_BAC_HI_CONSUM_TODAY: return prefix + "Consumption Today_S";
                    case SIG_BAC_HI_CONSUM_TOTAL: return prefix + "Consumption Total_S";
                    case SIG_BAC_HI_CONSUM_YESTERDAY_HEAT: return prefix + "Consumption Yesterday_S Heat";
                    case SIG_BAC_HI_CONSUM_TODAY_HEAT: return prefix + "Consumption Today_S Heat";
                    case SIG_BAC_HI_CONSUM_TOTAL_HEAT: return prefix + "Consumption Total_S Heat";
                    case SIG_BAC_HI_CONSUM_YESTERDAY_COOL: return prefix + "Consumption Yesterday_S Cool";
                    case SIG_BAC_HI_CONSUM_TODAY_COOL: return prefix + "Consumption Today_S Cool";
                    case SIG_BAC_HI_CONSUM_TOTAL_COOL: return prefix + "Consumption Total_S Cool";
                    default: return "";
                }
            }
            if (outdoorIndex != -1)
            {
                string prefix = "O" + (outdoorIndex + nameOffset).ToString("00");
                switch (signalSpecIndex)
                {
                    case SIG_BAC_HI_OU_AIRTEMP_S: return prefix + "Outdoor Air Temp.";
                    case SIG_BAC_HI_OU_TOPTEMP_S: return prefix + "Comp.Top Temp.";
                    case SIG_BAC_HI_OU_REALFREQ_S: return prefix + "Total Real Comp. Freq.";
                    case SIG_BAC_HI_OU_CURRENT_S: return prefix + "Total Comp. Current";
                    case SIG_BAC_HI_OU_VALVEOPEN_S: return prefix + "Out Exp. Valve 1 Open";
                    case SIG_BAC_HI_OU_DISCHPRESS_S: return prefix + "Discharge Pressure";
                    case SIG_BAC_HI_OU_SUCTPRESS_S: return prefix + "Suction Pressure";
                    case SIG_BAC_HI_OU_COMERROR: return prefix + "Communication Status";
                    default: return "";
                }
            }
            // Broadcast names carry no prefix, and both fan speed variants share one name.
            switch (signalSpecIndex)
            {
                case SIG_BAC_HI_GLOBAL_ONOFF: return "On/Off (all units)";
                case SIG_BAC_HI_GLOBAL_MODE: return "Mode (all units)";
                case SIG_BAC_HI_GLOBAL_FANSPEED: return "FanSpeed (all units)";
                case SIG_BAC_HI_GLOBAL_FANSPEED_CSNET: return "FanSpeed (all units)";
                case SIG_BAC_HI_GLOBAL_VANEPOS: return "Air louver Position (all units)";
                case SIG_BAC_HI_GLOBAL_SETPOINT: return "Temperature Setpoint (all units)";
            }
            return "";
        }

        /// <summary>
        /// Function to get the number of signals created for a unit
        /// </summary>
        /// <param name="unit">Unit to create</param>
        /// <returns>Number of signals</returns>
        private int GetSignalsToAdd(HsUnit unit)
        {
            // Each count must equal the number of objects CreateSignalsWithParams creates for the
            // same settings. For example, COMMON without consumption gives 38, plus 3 for
            // ALL_MODES (41) or plus 6 for COOL_HEAT_MODES (44). 27 is the count when the mode is
            // not COMMON, plus 3 (30) or 6 (33) with consumption.
            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                if (mExternal.ConsumptionFunc.Enabled)
                {
                    if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.ALL_MODES)
                    {
                        return 41;
                    }
                    return 44;
                }
                return 38;
            }
            if (mExternal.ConsumptionFunc.Enabled)
            {
                return mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.ALL_MODES ? 30 : 33;
            }
            return 27;
        }

        /// <summary>
        /// Function to get the configuration position where the signals of a unit are inserted
        /// </summary>
        /// <param name="selectedUnit">Unit index</param>
        /// <returns>Configuration position</returns>
        private int CalculteIdToInsert(int selectedUnit)
        {
            // Objects with UnitID -1 (broadcast and outdoor) always come before any unit with
            // index 0 or more. Inserting unit 2 when the last object of units 0–1 has ConfigID 80
            // gives 81. When no earlier object exists, the block starts at 0.
            List<HsObject> previousObjects = mExternal.HsObjects.Where(x => x.UnitID < selectedUnit).ToList();
            if (previousObjects.Count == 0)
            {
                return 0;
            }
            return previousObjects.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
        }

        public override List<int> GetListVisibleCols()
        {
            // Internal visible columns come first, then external ones shifted by the internal
            // column count, matching the grid's column order.
            List<int> visibleCols = new List<int>();
            int offset = 0;
            mInternal.GetVisibleColumns(visibleCols, offset);
            offset += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleCols, offset);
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

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allowed = true;
            // Columns below the internal count belong to the internal protocol, and the next
            // external-count columns to the external one; any further column allows multiple
            // changes.
            if (columnIndex < mInternal.ColumnsCount)
            {
                allowed = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                allowed = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return allowed;
        }

        public override bool IsEnabledObject(int objectId)
        {
            // objectId is a list position in HsObjects, the same position used by the grid.
            if (mExternal.IsEnabledDevice(mExternal.HsObjects[objectId]))
            {
                return true;
            }
            return false;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Delegates to the internal protocol with both trailing flags set to false.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex, false, false))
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

        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            // Passes the new address and DHCP flag to UpdateBBMDIP and always reports true.
            mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                if (new Version(connectedDevice.AppVersion) <= new Version("1.0.3.0") && _isHitachi)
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
            // Tooltips pair by position with HsObjects. The internal tooltip is the same
            // allowed-value text CreateHSBacNetObject uses when it creates objects.
            HsUnit unit = mExternal.UnitList.Find(x => x.Index == mExternal.HsObjects[objIndex].UnitID);
            return GetAllowedValues(unit, mExternal.HsObjects[objIndex].Ouid, mExternal.HsObjects[objIndex].SignalSpecIndex, mExternal.TemperatureMode);
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            // The external tooltip is built from the Hs object's own signal index, its outdoor and
            // unit IDs, the current temperature and working modes, and its status flag.
            return JalvirixHs.GetSignalAllowedValues(mExternal.HsObjects[objIndex].SignalIndex, mExternal.HsObjects[objIndex].Ouid, mExternal.HsObjects[objIndex].UnitID,
                                                    mExternal.TemperatureMode, mExternal.WorkingMode, mExternal.HsObjects[objIndex].IsStatus);
        }

        /// <summary>
        /// Function to get the text describing the allowed values of a signal
        /// </summary>
        /// <param name="unit">Indoor unit, null for global and OU signals</param>
        /// <param name="ouIndex">Outdoor unit index, -1 for global and IU signals</param>
        /// <param name="signalSpecIndex">Signal index</param>
        /// <param name="tempMode">Temperature mode</param>
        /// <returns>Allowed values text</returns>
        private string GetAllowedValues(HsUnit unit, int ouIndex, int signalSpecIndex, HsTemperatureMode tempMode)
        {
            // The group is picked as in the other helpers: no unit and no outdoor index means
            // broadcast, an outdoor index means outdoor, anything else indoor. Temperature texts
            // exist only for CELSIUS and FAHRENHEIT, and any other mode returns an empty string.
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
                        if (tempMode == HsTemperatureMode.CELSIUS)
                            return "Cool:19..30 ºC; Heat:17..30 ºC";
                        if (tempMode == HsTemperatureMode.FAHRENHEIT)
                            return "Cool:66..96 ºF; Heat:63..96 ºF";
                        return "";
                    default:
                        return "";
                }
            }
            if (ouIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_HI_OU_AIRTEMP_S:
                        if (tempMode == HsTemperatureMode.CELSIUS)
                            return "-50..99 ºC";
                        if (tempMode == HsTemperatureMode.FAHRENHEIT)
                            return "-58..210 ºF";
                        return "";
                    case SIG_BAC_HI_OU_TOPTEMP_S:
                        if (tempMode == HsTemperatureMode.CELSIUS)
                            return "0..200 ºC";
                        if (tempMode == HsTemperatureMode.FAHRENHEIT)
                            return "32..392 ºF";
                        return "";
                    case SIG_BAC_HI_OU_REALFREQ_S:
                        return "0..255 Hz";
                    case SIG_BAC_HI_OU_CURRENT_S:
                        return "0..255 A";
                    case SIG_BAC_HI_OU_VALVEOPEN_S:
                        return "0..100 %";
                    case SIG_BAC_HI_OU_DISCHPRESS_S:
                    case SIG_BAC_HI_OU_SUCTPRESS_S:
                        return "-5.0..9.9 MPa";
                    case SIG_BAC_HI_OU_COMERROR:
                        return "0-Not Exist, 1-Exist";
                    default:
                        return "";
                }
            }
            switch (signalSpecIndex)
            {
                case SIG_BAC_HI_ONOFF_S:
                case SIG_BAC_HI_ONOFF_C:
                    return "0-Off,1-On";
                case SIG_BAC_HI_MODE_S:
                case SIG_BAC_HI_MODE_C:
                    return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto";
                case SIG_BAC_HI_SETPOINT_S:
                case SIG_BAC_HI_SETPOINT_C:
                    if (tempMode == HsTemperatureMode.CELSIUS)
                        return "Cool:19..30 ºC; Heat:17..30 ºC";
                    if (tempMode == HsTemperatureMode.FAHRENHEIT)
                        return "Cool:66..96 ºF; Heat:63..96 ºF";
                    return "";
                case SIG_BAC_HI_FANSPEED_S:
                case SIG_BAC_HI_FANSPEED_C:
                    return "1-Auto,2-Low,3-Mid,4-High,5-High+";
                case SIG_BAC_HI_FANSPEED_S_CSNET:
                case SIG_BAC_HI_FANSPEED_C_CSNET:
                    return "1-Low,2-Mid,3-High";
                case SIG_BAC_HI_VANEPOS_S:
                case SIG_BAC_HI_VANEPOS_C:
                    return "1-Auto,2-Pos1..8-Pos7";
                case SIG_BAC_HI_REMOTETEMP:
                case SIG_BAC_HI_INLETTEMP:
                case SIG_BAC_HI_OUTLETTEMP:
                case SIG_BAC_HI_GASPIPE:
                case SIG_BAC_HI_LIQUIDPIPE:
                case SIG_BAC_HI_SW_TEMP:
                    if (tempMode == HsTemperatureMode.CELSIUS)
                        return "-63..63 ºC";
                    if (tempMode == HsTemperatureMode.FAHRENHEIT)
                        return "-81..145 ºF";
                    return "";
                case SIG_BAC_HI_ERRORCODE:
                    return "Error code";
                case SIG_BAC_HI_FILTERSIGN:
                    return "0-Normal, 1-Alarm";
                case SIG_BAC_HI_FILTERRESET:
                    return "1-Reset";
                case SIG_BAC_HI_COMMSTATUS:
                    return "0-Not Exist, 1-Exist";
                case SIG_BAC_HI_ALLOW_ONOFF_RC_S:
                case SIG_BAC_HI_ALLOW_ONOFF_RC_C:
                case SIG_BAC_HI_ALLOW_MODE_RC_S:
                case SIG_BAC_HI_ALLOW_MODE_RC_C:
                case SIG_BAC_HI_ALLOW_SETPOINT_RC_S:
                case SIG_BAC_HI_ALLOW_SETPOINT_RC_C:
                case SIG_BAC_HI_ALLOW_FAN_RC_S:
                case SIG_BAC_HI_ALLOW_FAN_RC_C:
                    return "0-Allowed, 1-Not allowed";
                case SIG_BAC_HI_TYPE:
                    return "1:Not Defined,2-SS,3-FC,4-VRF,5-IU,6-ES";
                case SIG_BAC_HI_ADDRESS:
                case SIG_BAC_HI_SYSADDRESS:
                    return "0..63";
                case SIG_BAC_HI_DEHUM:
                    return "0-Disabled, 1-Enabled";
                case SIG_BAC_HI_DEHUM_CORRECT_S:
                case SIG_BAC_HI_DEHUM_CORRECT_C:
                    return "1-0, 2-(-1), 3-(-2)";
                case SIG_BAC_HI_COMP_STOPCAUSE:
                    return "255-Operation Off, Other-See manual";
                case SIG_BAC_HI_VALVE_OPEN:
                    return "0..100";
                case SIG_BAC_HI_OPCONDITION:
                    return "1-Off, 2-Thermo Off, 3-Thermo On, 4-Alarm";
                case SIG_BAC_HI_SW_CONFIG:
                    return "0-Without RCS, 1-With RCS";
                case SIG_BAC_HI_CONSUM_YESTERDAY:
                case SIG_BAC_HI_CONSUM_TODAY:
                case SIG_BAC_HI_CONSUM_TOTAL:
                case SIG_BAC_HI_CONSUM_YESTERDAY_HEAT:
                case SIG_BAC_HI_CONSUM_TODAY_HEAT:
                case SIG_BAC_HI_CONSUM_TOTAL_HEAT:
                case SIG_BAC_HI_CONSUM_YESTERDAY_COOL:
                case SIG_BAC_HI_CONSUM_TODAY_COOL:
                case SIG_BAC_HI_CONSUM_TOTAL_COOL:
                    // The unit text follows the current Units setting each time it is asked for,
                    // not the setting in force when the object was created.
                    if (mExternal.ConsumptionFunc.Units == MeterUnits.KWH)
                    {
                        return "kWh";
                    }
                    return "Wh";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Function to check if custom config should be created
        /// </summary>
        /// <param name="projVersion"> version of the loaded project</param>
        /// <returns>Whether recreation must be performed or not</returns>
        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < JalvirixUtils.VersioningUtils.GetSWVersion())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Function to delete and restor objects for signal recreation update
        /// </summary>
        /// <param name="projVersion"> version of the loaded project</param>
        public override void RecreateSignals(Version projVersion)
        {
            // Conversions and state texts are reset to defaults before the rebuild. User settings
            // are then restored by signal identity from snapshots taken before InitializeUnits
            // clears the unit and outdoor objects.
            InitializeConversions();
            InitializeStateTexts();
            List<BACNetSrvObject> userBACObjects = mInternal.BacObjects.ToList();
            List<HsObject> userHIObjects = mExternal.HsObjects.ToList();
            InitializeUnits(mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            RestoreUserConfig(userBACObjects, userHIObjects);
        }
        /// <summary>
        /// Function to restore user configuration
        /// </summary>
        /// <param name="_userBACObjects">List of Bacnet objects notified by user</param>
        /// <param name="_userHIObjects">List of Hs Objects notified by user</param>
        private void RestoreUserConfig(List<BACNetSrvObject> _userBACObjects, List<HsObject> _userHIObjects)
        {
            // The two snapshots are walked by shared position, so they must be parallel. Each user
            // object is matched on UnitID, Ouid, SignalSpecIndex and SignalIndex, and the matching
            // HsObjects position idx is also used as the BACnet position. Signals that no longer
            // exist are dropped. Instances and units are not copied back.
            for (int i = 0; i < _userBACObjects.Count; i++)
            {
                int idx = mExternal.HsObjects.FindIndex(x => x.UnitID == _userHIObjects[i].UnitID && x.Ouid == _userHIObjects[i].Ouid &&
                                                            x.SignalSpecIndex == _userHIObjects[i].SignalSpecIndex && x.SignalIndex == _userHIObjects[i].SignalIndex);
                if (idx != -1)
                {
                    BACNetSrvObject bacObj = new BACNetSrvObject(mInternal.BacObjects[idx]);
                    bacObj.Active = _userBACObjects[i].Active;
                    bacObj.Name = _userBACObjects[i].Name;
                    bacObj.RelinquishDefault = _userBACObjects[i].RelinquishDefault;
                    bacObj.Cov = _userBACObjects[i].Cov;
                    bacObj.NcConfig = _userBACObjects[i].NcConfig;
                    mInternal.BacObjects[idx] = bacObj;
                }
            }
        }
        /// <summary>
        /// Function to initialize project convertions
        /// </summary>
        public void InitializeConversions()
        {
            // Clears all operations, filters and remappings, then rebuilds the defaults for the
            // working mode. Each LUT_REMAP operation's third argument (0, 1, 2) equals a remapping
            // index created below. Common mode: remappings 0 and 2 have 5 entries and remapping 1
            // has 8, like the mode, fan speed and vane state sets SetConversions pairs with
            // operations 0, 2 and 1. Other mode: remapping 1 has 5 entries and 2 has 8.
            mOperations.Clear();
            mFilters.Clear();
            mRemappings.Clear();

            if (mExternal.WorkingMode == HsConfigMode.HLINK)
            {
                mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 0, 0, 0));
                mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 0, 0, 0));
                mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 0, 0, 0));
                // Operations 3 and 4 are arithmetic with 3 and -3 and have no remapping. 3 is also
                // the conversion number given to consumption objects when Units is kWh.
                mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.ARITH, 3, 1, 0, 0));
                mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.ARITH, -3, 1, 0, 0));

                mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0, 0,
                                                                new float[] { 0, 1, 2, 3, 4 },
                                                                   new float[] { 0, 3, 2, 1, 4 }
                                                                ));
                mRemappings.Add(JalvirixConversion.CreateRemapping(1, 8, 0, 0,
                                                                new float[] { 0, 1, 2, 3, 4, 5, 6, 7 },
                                                                   new float[] { 7, 0, 1, 2, 3, 4, 5, 6 }
                                                                ));
                mRemappings.Add(JalvirixConversion.CreateRemapping(2, 5, 0, 0,
                                                                new float[] { 0, 1, 2, 3, 4 },
                                                                   new float[] { 4, 0, 1, 2, 3 }
                                                                ));
            }
            else
            {
                mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 0, 0, 0));
                mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 0, 0, 0));
                mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 0, 0, 0));


                mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0, 0,
                                                                new float[] { 0, 1, 2, 3, 4 },
                                                                   new float[] { 3, 0, 2, 1, 5 }
                                                                ));
                mRemappings.Add(JalvirixConversion.CreateRemapping(1, 5, 0, 0,
                                                                new float[] { 0, 1, 2, 3, 4 },
                                                                   new float[] { 3, 0, 2, 1, 4 }
                                                                ));

                mRemappings.Add(JalvirixConversion.CreateRemapping(2, 8, 0, 0,
                                                                new float[] { 0, 1, 2, 3, 4, 5, 6, 7 },
                                                                   new float[] { 7, 0, 1, 2, 3, 4, 5, 6 }
                                                                ));
            }
        }

        /// <summary>
        /// Function to initialize state texts
        /// </summary>
        private void InitializeStateTexts()
        {
            // State sets are rebuilt in index order, because objects refer to them by the
            // stateIndex passed in the Create methods. For example, SIG_BAC_HI_TYPE uses
            // multistate set 3, SIG_BAC_HI_OPCONDITION set 5, and the outdoor COMERROR binary set
            // 2.
            mInternal.MultiStateValues.Clear();
            mInternal.BinaryStateValues.Clear();


            mInternal.MultiStateValues.Add(CreateMxStateText(0, 5, new string[] { "Heat", "Cool", "Fan", "Dry", "Auto" }));//add the mode string
            mInternal.MultiStateValues.Add(CreateMxStateText(1, 5, new string[] { "Auto", "Low", "Mid", "High", "High+" })); //add the fanspeed string
            mInternal.MultiStateValues.Add(CreateMxStateText(2, 8, new string[] { "Auto", "Pos1", "Pos2", "Pos3", "Pos4", "Pos5", "Pos6", "Pos7" })); //ADD THE airlouver STRING
            mInternal.MultiStateValues.Add(CreateMxStateText(3, 6, new string[] { "Not Defined", "SS", "FC", "VRF", "IU", "ES" })); //add the COMPSTOPCAUSE string
            mInternal.MultiStateValues.Add(CreateMxStateText(4, 3, new string[] { "0", "-1", "-2" })); //add the dehumidification correction string
            mInternal.MultiStateValues.Add(CreateMxStateText(5, 4, new string[] { "Off", "Thermo Off", "Thermo On", "Alarm" })); //add the OPCONDITION string

            mInternal.MultiStateValues.Add(CreateMxStateText(6, 3, new string[] { "Low", "Mid", "High" }));//add the fanspeed string NOACCTROL
            //Binaries

            mInternal.BinaryStateValues.Add(CreateBxStateText(0, "Off", "On"));
            mInternal.BinaryStateValues.Add(CreateBxStateText(1, "Normal", "Alarm"));
            mInternal.BinaryStateValues.Add(CreateBxStateText(2, "Not Exist", "Exist"));
            mInternal.BinaryStateValues.Add(CreateBxStateText(3, "Allow", "Not Allow"));
            mInternal.BinaryStateValues.Add(CreateBxStateText(4, "Disabled", "Enabled"));
            mInternal.BinaryStateValues.Add(CreateBxStateText(5, "Stop", "Running"));
            mInternal.BinaryStateValues.Add(CreateBxStateText(6, "Master", "Slave"));
            mInternal.BinaryStateValues.Add(CreateBxStateText(7, "Without RCS", "With RCS"));
        }

        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // A border goes between consecutive objects of different units or outdoor units,
                // and none past the last object. An out-of-range index is logged and treated as no
                // border.
                if (objIndex == mExternal.HsObjects.Count)
                    return false;

                if (mExternal.HsObjects[objIndex].UnitID != mExternal.HsObjects[lastIndex].UnitID ||
                    mExternal.HsObjects[objIndex].Ouid != mExternal.HsObjects[lastIndex].Ouid)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Function to check internal row after any modificaiton
        /// </summary>
        /// <param name="tempDataRow">DataGridViewRow to update with correspondant style</param>
        /// <param name="indexChanged">Column index that has been modified</param>
        /// <param name="isCorrect">If the configuration is correct or not</param>
        /// <returns>DataGridViewRow to update with new settings </returns>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Function to check external row after any modificaiton
        /// </summary>
        /// <param name="tempDataRow">DataGridViewRow to update with correspondant style</param>
        /// <param name="indexChanged">Column index that has been modified</param>
        /// <param name="isCorrect">If the configuration is correct or not</param>
        /// <returns>DataGridViewRow to update with new settings </returns>
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Function to validate a cell, checking if it fulfill some restrictions
        /// </summary>
        /// <param name="colIndex">Column index to be checked</param>
        /// <param name="rowIndex">Row index element</param>
        /// <param name="formattedValue">Value returned from cell</param>
        /// <param name="errorMessage">OUTPUT error message to be prompted if does not pass the test</param>
        /// <returns>whether it pass the test or not</returns>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation c;
            // Internal columns are checked with their own index. External columns are shifted back
            // by the internal column count, so the external protocol sees 0-based indexes. Any
            // later column passes.
            if (colIndex < mInternal.ColumnsCount) // check internal protocol columns
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out c);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount)) // check external protocol columns
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out c);
            }
            return true;
        }


        /// <summary>
        /// Function to add a worksheet to excel specific to the protocol
        /// </summary>
        /// <param name="_workBookClosed">workbook where specific worksheet will be added</param>
        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            // Only the internal protocol adds a sheet to the workbook.
            mInternal.GetExcelSheet(_workBookClosed);
        }

        /// <summary>
        /// Function to apply hide a row of the grid view according to configurations
        /// </summary>
        /// <param name="row">DataGridViewRow value to apply changes</param>
        /// <param name="objCfgId">Id of the objectId that represents the row</param>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // With HideDisabledRows set, a row is visible only when its device is enabled and its
            // BACnet object is active; otherwise every row is shown.
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.HsObjects[objCfgId]) && mInternal.BacObjects[objCfgId].Active;
                return;
            }
            row.Visible = true;
        }

        /// <summary>
        /// Function to allow connection to GW without password (GW V1)
        /// </summary>
        public override void SetValidPasswordsTest()
        {
            mInternal.Password = "admin";
        }

        /// <summary>
        /// Function to check if reset cosumption should be available for some conditions
        /// </summary>
        /// <returns>Whether it is enabled or not</returns>
        internal override bool GetEnabledResetConsumptions()
        {
            // Consumption reset is offered only when the function is on and allows restarting.
            return mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.EnableRestartConsumption;
        }

        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;
        public override string GetImagePath => null;
        public override string[] GetInformationGateway => new string[] { "*Some extra features are only available for S700 products" };

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // The license list for the RT_AIR platform comes from the external protocol.
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            string[] products;
            // One of two fixed lists of six codes, chosen by the constructor flag.
            if (_isHitachi)
            {
                products = new string[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000", "IN770HITXXSO000", "IN770HIT00SO000", "IN770HIT00MO000" };
            }
            else
            {
                products = new string[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000", "IN770HISXXSO000", "IN770HIS00SO000", "IN770HIS00MO000" };
            }
            return products;
        }
    }
}
