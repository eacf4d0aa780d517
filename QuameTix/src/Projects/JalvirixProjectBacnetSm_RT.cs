/*
 * Pairs a BACnet server object list with an SM object list so that each grid row is one BACnet
 * object and one SM object at the same position, and keeps the two lists aligned while units,
 * outdoor units, temperature mode and consumption settings change. Every change to the set of rows
 * opens config IDs with IncrementIdxConfig on both sides, creates the new pairs in two matching
 * passes, and re-sorts both lists by ConfigID. Before export, PreXBLActions copies the active rows
 * into Enabled lists, sorts the BACnet side by object ID and links each pair through ExternalID.
 * PostXBLActions then restores ConfigID order. At run time, value lines are routed to one side by
 * their first character or by the grid column, and licence, validation and tooltip calls are
 * answered from the same paired lists.
 */
using ClosedXML.Excel;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Enums;
using QuameTix.JalvirixUtils;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.SM;
using QuameTix.Projects.Internal_BAC;
using SelroTor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml;
namespace QuameTix.Projects
{
    public class JalvirixProjectBacnetSm_RT : IntesisProject
    {
        /// <summary>
        /// BACnet side of the project. Its BacObjects list must stay in step with
        /// mExternal.SmObjects: the object at position i on each side makes up grid row i, and
        /// every insert, delete or sort in this class is applied to both lists together.
        /// </summary>
        public InternalBacNet mInternal { get; set; }
        /// <summary>
        /// SM side of the project. It holds the unit list, the temperature mode and the consumption
        /// settings, and these decide which rows exist.
        /// </summary>
        public ExternalSM mExternal { get; set; }

        /// <summary>
        /// Signal numbers 0 to 7 identify the eight broadcast rows that act on all units. The last
        /// one plus one, 8, is also used as the config ID of the first outdoor-unit row.
        /// </summary>
        private const int SIG_BAC_SM_GLOBAL_ONOFF = 0;
        private const int SIG_BAC_SM_GLOBAL_MODE = 1;
        private const int SIG_BAC_SM_GLOBAL_FANSPEED = 2;
        private const int SIG_BAC_SM_GLOBAL_VANEPOS = 3;
        private const int SIG_BAC_SM_GLOBAL_SETPOINT = 4;
        private const int SIG_BAC_SM_GLOBAL_VENT = 5;
        private const int SIG_BAC_SM_GLOBAL_HOTWATER = 6;
        private const int SIG_BAC_SM_GLOBAL_OU_ADDR_ERR = 7;

        /// <summary>
        /// Signal number of the single row created per outdoor unit. Its value 0 is shared with
        /// SIG_BAC_SM_GLOBAL_ONOFF and SIG_BAC_SM_ONOFF_S, so the lookups tell these apart by
        /// whether a unit, an outdoor index or neither is given.
        /// </summary>
        private const int SIG_BAC_SM_OU_COMMERR = 0;

        /// <summary>
        /// Per-unit signal numbers 0 to 80. They are switch keys for names, instances and allowed
        /// values. The _S constants are created as BI, MI or AI objects and the _C constants as BO,
        /// MO or AO objects. GetBACInstanceFromSMUnit tests signalIndex &gt;=
        /// SIG_BAC_SM_CONS_YESTERDAY, so the consumption constants must stay the highest numbers.
        /// </summary>
        private const int SIG_BAC_SM_ONOFF_S = 0;
        private const int SIG_BAC_SM_ONOFF_C = 1;
        private const int SIG_BAC_SM_MODE_IUAHU_S = 2;
        private const int SIG_BAC_SM_MODE_HE_S = 3;
        private const int SIG_BAC_SM_MODE_EHSERVPLUS_S = 4;
        private const int SIG_BAC_SM_MODE_CHL_S = 5;
        private const int SIG_BAC_SM_MODE_IUAHU_C = 6;
        private const int SIG_BAC_SM_MODE_HE_C = 7;
        private const int SIG_BAC_SM_MODE_EHSERVPLUS_C = 8;
        private const int SIG_BAC_SM_MODE_CHL_C = 9;
        private const int SIG_BAC_SM_SETPOINT_S = 10;
        private const int SIG_BAC_SM_SETPOINT_C = 11;
        private const int SIG_BAC_SM_FANSPEED_S = 12;
        private const int SIG_BAC_SM_FANSPEED_C = 13;
        private const int SIG_BAC_SM_AIRDIRECTIONUD_S = 14;
        private const int SIG_BAC_SM_AIRDIRECTIONUD_C = 15;
        private const int SIG_BAC_SM_ROOMTEMP = 16;
        private const int SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_S = 17;
        private const int SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_C = 18;
        private const int SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S = 19;
        private const int SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C = 20;
        private const int SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_S = 21;
        private const int SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_C = 22;
        private const int SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_S = 23;
        private const int SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C = 24;
        private const int SIG_BAC_SM_DISCH_SETPOINT_CURRTEMP = 25;
        private const int SIG_BAC_SM_UNITERRORCODE = 26;
        private const int SIG_BAC_SM_ERROR_SLAVE_CHILLER = 27;
        private const int SIG_BAC_SM_SLAVE_CHILLER_INERROR = 28;
        private const int SIG_BAC_SM_FILTERSIGN = 29;
        private const int SIG_BAC_SM_FILTERRESET = 30;
        private const int SIG_BAC_SM_COMMSTATUS = 31;
        private const int SIG_BAC_SM_RCRESTRICTION_S = 32;
        private const int SIG_BAC_SM_RCRESTRICTION_C = 33;
        private const int SIG_BAC_SM_BUZZERSOUND = 34;
        private const int SIG_BAC_SM_UNIT_TYPE = 35;
        private const int SIG_BAC_SM_HOTWATER_ONOFF_S = 36;
        private const int SIG_BAC_SM_HOTWATER_ONOFF_C = 37;
        private const int SIG_BAC_SM_HOTWATER_MODE_HEHT_S = 38;
        private const int SIG_BAC_SM_HOTWATER_MODE_EHS_S = 39;
        private const int SIG_BAC_SM_HOTWATER_MODE_HEHT_C = 40;
        private const int SIG_BAC_SM_HOTWATER_MODE_EHT_C = 41;
        private const int SIG_BAC_SM_HOTWATER_SETPOINT_HE_S = 42;
        private const int SIG_BAC_SM_HOTWATER_SETPOINT_HT_S = 43;
        private const int SIG_BAC_SM_HOTWATER_SETPOINT_EHS_S = 44;
        private const int SIG_BAC_SM_HOTWATER_SETPOINT_HE_C = 45;
        private const int SIG_BAC_SM_HOTWATER_SETPOINT_HT_C = 46;
        private const int SIG_BAC_SM_HOTWATER_SETPOINT_EHS_C = 47;
        private const int SIG_BAC_SM_HOTWATER_CURRTEMP = 48;
        private const int SIG_BAC_SM_WATERIN_TEMP = 49;
        private const int SIG_BAC_SM_WATEROUT_TEMP = 50;
        private const int SIG_BAC_SM_WATEROUT_SETPOINT_HE_S = 51;
        private const int SIG_BAC_SM_WATEROUT_SETPOINT_HT_S = 52;
        private const int SIG_BAC_SM_WATEROUT_SETPOINT_EHS_S = 53;
        private const int SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_S = 54;
        private const int SIG_BAC_SM_WATEROUT_SETPOINT_HE_C = 55;
        private const int SIG_BAC_SM_WATEROUT_SETPOINT_HT_C = 56;
        private const int SIG_BAC_SM_WATEROUT_SETPOINT_EHS_C = 57;
        private const int SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_C = 58;
        private const int SIG_BAC_SM_WATEROUT_AVERAGE_TEMP = 59;
        private const int SIG_BAC_SM_VENT_ONOFF_S = 60;
        private const int SIG_BAC_SM_VENT_ONOFF_C = 61;
        private const int SIG_BAC_SM_VENT_MODE_S = 62;
        private const int SIG_BAC_SM_VENT_MODE_C = 63;
        private const int SIG_BAC_SM_VENT_FANSPEED_S = 64;
        private const int SIG_BAC_SM_VENT_FANSPEED_C = 65;
        private const int SIG_BAC_SM_WINDFREE_S = 66;
        private const int SIG_BAC_SM_WINDFREE_C = 67;
        private const int SIG_BAC_SM_AIRCLEAN_S = 68;
        private const int SIG_BAC_SM_AIRCLEAN_C = 69;
        private const int SIG_BAC_SM_360CST_S = 70;
        private const int SIG_BAC_SM_360CST_C = 71;
        private const int SIG_BAC_SM_CONS_YESTERDAY = 72;
        private const int SIG_BAC_SM_CONS_TODAY = 73;
        private const int SIG_BAC_SM_CONS_TOTAL = 74;
        private const int SIG_BAC_SM_CONS_YESTERDAY_HEAT = 75;
        private const int SIG_BAC_SM_CONS_TODAY_HEAT = 76;
        private const int SIG_BAC_SM_CONS_TOTAL_HEAT = 77;
        private const int SIG_BAC_SM_CONS_YESTERDAY_COOL = 78;
        private const int SIG_BAC_SM_CONS_TODAY_COOL = 79;
        private const int SIG_BAC_SM_CONS_TOTAL_COOL = 80;
        /// <summary>
        /// Read only by CreateBroadcastSignals, as the first config ID of the broadcast block.
        /// </summary>
        int CalculteIdToInsertBroadcast;
        /// <summary>
        /// Built in PreXBLActions only when consumption is enabled in binary-input mode, and read
        /// by CreateExtraXBLNode. It stays null until that export step has run.
        /// </summary>
        ExternalBinaryInputs mExtraBI;
        /// <summary>
        /// Built in PreXBLActions only when consumption is enabled in MODBUS mode.
        /// CreateConversionsTable and CreateExtraXBLNode read it afterwards.
        /// </summary>
        ExternalMbm mExtraMBM;
        public const int MAX_LENGTH_STATETEXT = 24;
        public const int MAX_LENGTH_STRING = 32;
        public const int MAX_LENGTH_PWD = 20;
        /// <summary>
        /// Communication object stored by InitializeExternalComms and handed to the SM form
        /// options. It is null until comms have been initialized.
        /// </summary>
        private SelroTor.V6CommObject _mComm;

        /// <summary>
        /// Most handlers in this class raise these events without a null check, so the form has to
        /// subscribe before units, modes or rows are edited. InitializeUnits and
        /// InitializeBroadcastSignals check for null because they can also run during load.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;

        public override event EventHandler UpdateThisSignalGridView;

        public override event EventHandler UpdateNeedSave;

        public override event EventHandler AutoEnumColMainHandler;

        public override AppId ApplicationID { get { return AppId.SM_ACN_BAC; } }
        public override PlatformGw Platform { get { return PlatformGw.RT_AIR; } }

        /// <summary>
        /// The protocol arguments go only to the base class. Both sides are created here with the
        /// same initializeForm flag. Grid refresh, single-cell update and save-needed events from
        /// the BACnet side are forwarded through this class's own events.
        /// </summary>
        public JalvirixProjectBacnetSm_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // Stored user addresses start empty, so every instance is computed until the user
            // edits one.
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalBacNet(initializeForm);
            // Both the internal refresh event and the general refresh event end in UpdateSignals,
            // so either one refreshes the whole grid.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mInternal.UpdateSignalsGridView += UpdateSignals;
            mExternal = new ExternalSM(initializeForm);
            // Registers OEM code 0 as the only code this project adds.
            OemCodes.Add(0);
        }

        public override bool Serie700Allowed()
        {
            return true;
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// Parsing, XML export and XBL node creation are passed straight to the side that owns the
        /// data.
        /// </summary>
        public override void ParseInternalProtocol(System.Xml.XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(System.Xml.XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        public override XmlElement GetInternalXMLNode(ref System.Xml.XmlElement node, System.Xml.XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref System.Xml.XmlElement node, System.Xml.XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// Any value other than BI, NONE included, goes to the MODBUS object. Both extra objects
        /// are set only inside PreXBLActions, so this has to run after it.
        /// </summary>
        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            if (this.ExternalExtraProtocol == ExternalExtra_Protocol.BI)
            {
                return mExtraBI.CreateExternalXBLNode(out extraNode, out messageError);
            }
            else
            {
                return mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError);
            }
        }

        /// <summary>
        /// Prepares the export. Only active rows are copied into Enabled lists. ExternalID first
        /// holds each row's position in EnabledSMObjects, then the BACnet list is sorted by
        /// ObjectID. That ExternalID is how each sorted BACnet object finds its SM object again.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            // The error text is empty on success and holds a resource message after a failure.
            messageError = "";
            try
            {
                // The link table is cleared first, so nothing from an earlier export is carried
                // into this one.
                ProjectLinkTable.ClearTable();
                // Reset to NONE, so with consumption disabled no extra protocol is exported and
                // CreateExtraXBLNode is not expected to be asked for one.
                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;
                // In binary-input mode every meter is added to the extra protocol, with Enabled
                // set from whether any assignment points at its index.
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == Common_classes.Models.Consumption.MeterInputMode.BINARY_INPUTS)
                {
                    ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                    mExtraBI = new ExternalBinaryInputs();
                    mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();
                    // meterIdx is the meter's position in Meters. Assignments refer to meters by
                    // that position, so it must advance once per meter, whether or not the meter
                    // is used.
                    var meterIdx = 0;
                    foreach (var meter in mExternal.ConsumptionFunc.Meters)
                    {
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx))
                        {
                            meter.Enabled = true;
                        }
                        else
                        {
                            meter.Enabled = false;
                        }
                        // Disabled meters are copied too, so the binary-input list keeps one entry
                        // per meter at the same position as in Meters.
                        mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(meter));
                        meterIdx++;
                    }
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == Common_classes.Models.Consumption.MeterInputMode.MODBUS)
                {
                    ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                    mExtraMBM = new ExternalMbm(Internal_Protocol.MBS, false);
                    mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
                    var meterIdx = 0;
                    foreach (var meter in mExternal.ConsumptionFunc.Meters)
                    {
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx))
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
                // Fresh Enabled lists are made on every export, so rows removed or deactivated
                // since the last export do not survive.
                mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                mInternal.ErrorSignals = new List<BACNetSrvObject>();
                mExternal.EnabledUnitList = new List<SMUnit>();
                mExternal.EnabledOUUnits = new List<SM_OUUnit>();
                mExternal.EnabledSMObjects = new List<SMObject>();
                // The loop reads BacObjects[i] and SmObjects[i] together, which relies on the two
                // lists being aligned by position.
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    if (mInternal.BacObjects[i].Active)
                    {
                        var newobj = new BACNetSrvObject(mInternal.BacObjects[i]);
                        // Temporary link: the position of the matching SM object in
                        // EnabledSMObjects.
                        newobj.ExternalID = (short)mInternal.EnabledBacObjects.Count;
                        // Find returns null when no unit has that index, as for broadcast and
                        // outdoor-unit rows. GetBACNameFromIndex then uses its outdoor or
                        // broadcast naming instead of the unit prefix.
                        var unit = mExternal.UnitList.Find(x => x.Index == mExternal.SmObjects[i].UnitID);
                        if (mInternal.AutoBacName)
                        {
                            // With automatic naming on, the exported name is regenerated from the
                            // current unit numbers, so an out-of-date stored name is never
                            // exported.
                            newobj.Name = GetBACNameFromIndex(unit, mExternal.SmObjects[i].SignalSpecIndex, mExternal.SmObjects[i].OUid);
                        }
                        mInternal.EnabledBacObjects.Add(newobj);
                        mExternal.EnabledSMObjects.Add(mExternal.SmObjects[i]);
                    }
                }
                // Only the BACnet list is reordered, and the SM list keeps its order. Example:
                // three active rows whose object IDs sort as second, first, third get temporary
                // ExternalIDs 0, 1 and 2. After sorting, the list reads 1, 0, 2, and each entry
                // still points at its own SM object.
                mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();
                // Builds BacObjectIdTable from the sorted Enabled list. The loop below reads
                // ExternalID from that table.
                mInternal.FillBacOnbjectAuxTable();
                // After the sort, each SM object gets the position of its BACnet object in the
                // object ID table. Entries with -1 have no SM object.
                for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
                {
                    var id = mInternal.BacObjectIdTable[i].ExternalID;
                    if (id != -1)
                    {
                        // The ExternalID is set on a fresh copy, which is stored back, so the
                        // object it was copied from is left untouched.
                        var newobj = new SMObject(mExternal.EnabledSMObjects[id]);
                        newobj.ExternalID = (short)i;
                        mExternal.EnabledSMObjects[id] = newobj;
                    }
                }
                // The enabled unit and outdoor-unit arrays are built here. The relative index
                // lookups further down read EnabledUnitList and EnabledOUUnits, so this call must
                // come before them.
                mExternal.MountUnitsArray();
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == Common_classes.Models.Consumption.MeterInputMode.BINARY_INPUTS)
                {
                    mExternal.InitializeExtraBIStructure(ref mExtraBI);
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == Common_classes.Models.Consumption.MeterInputMode.MODBUS)
                {
                    // The 3 passed here is forwarded to InitializeExtraMBMStructure unchanged.
                    mExternal.InitializeExtraMBMStructure(ref mExtraMBM, 3);
                }
                // Runs after MountUnitsArray and before the ExternalID rewrite below, because the
                // rewrite still reads the temporary positions.
                CreateConversionsTable();
                // Each BACnet object still carries the temporary position of its SM object. The SM
                // object is read through that position, and then the final ExternalID replaces it.
                for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                {
                    var newobj = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                    var smobj = new SMObject(mExternal.EnabledSMObjects[newobj.ExternalID]);
                    int signalIndex = -1;
                    int ouIndex = -1;
                    // A unit row takes its index relative to the enabled units. An OU row takes
                    // its index relative to the enabled OUs. A broadcast row keeps -1 for both.
                    if (smobj.UnitID != -1)
                    {
                        signalIndex = JalvirixSM.GetRelativeIUIndex(smobj, mExternal.EnabledUnitList);
                    }
                    else if (smobj.OUid != -1)
                    {
                        ouIndex = JalvirixSM.GetRelativeOUIndex(smobj, mExternal.EnabledOUUnits);
                    }
                    // The final ID is built from the SM object together with whichever relative
                    // index applies. A broadcast row passes -1 for both.
                    newobj.ExternalID = JalvirixSM.ConstructSMExternalID(smobj, signalIndex, ouIndex);
                    mInternal.EnabledBacObjects[i] = newobj;
                }
                // The ID generator is reset before the alarm and state tables are rebuilt, so
                // numbering starts at 0 on every export.
                mInternal.ProcIdGenerator = 0;
                // Alarm, fault and state tables are built last, from the Enabled list in its
                // final, sorted form.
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
        /// Gives each enabled BACnet object a ConversionID. Objects with filters or operations get
        /// the index returned by CreateConversionList, and the rest get 255. The SM side and, in
        /// MODBUS mode, the extra MBM side then add their own entries to the same ActiveConversions
        /// list.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                this.ActiveConversions = new List<Conversion>();
                // The active mappings are taken from the remapping list that InitializeConversions
                // fills.
                this.ActiveMappings = mRemappings;
                for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                {
                    // 255 marks an object with no conversion.
                    int cvId = 255;
                    if ((mInternal.EnabledBacObjects[i].FilterIDs.Count > 0) || (mInternal.EnabledBacObjects[i].OperationIDs.Count > 0))
                    {
                        // CreateConversionList receives the shared ActiveConversions list. The
                        // returned index is later stored in a short.
                        cvId = JalvirixConversion.CreateConversionList(mInternal.EnabledBacObjects[i].FilterIDs, mInternal.EnabledBacObjects[i].OperationIDs, mFilters, mOperations, this.ActiveConversions);
                    }

                    var intobj = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                    // The object is copied, changed and written back, as elsewhere in the export
                    // path.
                    intobj.ConversionID = (short)cvId;
                    mInternal.EnabledBacObjects[i] = intobj;
                }
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                if (this.ExternalExtraProtocol == ExternalExtra_Protocol.MBM)
                {
                    mExtraMBM.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Restores ConfigID order, which the grid and the index-aligned SM list rely on.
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

        /// <summary>
        /// The &amp;&amp; stops at the first side that fails, so the SM check runs only when the
        /// BACnet check passes. messageError holds the text from whichever check ran last.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {

            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }

        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // The BACnet parameters are read from the third element of the XBL info, which
                // must exist and be an XblNode. Otherwise the call fails and returns false.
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
        /// Maps the licence number to the unit limit. -1 (all bits set) and text that does not
        /// parse both allow 64. 1 allows 16, 2 allows 64, and 4 or any other number allows 4. The
        /// object limit is always 3000.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int limit;
            if (int.TryParse(appLicense, out limit))
            {
                switch (limit)
                {
                    case unchecked((int)0xFFFFFFFF):
                        this.mExternal.MaxUnits = 64;
                        break;
                    case 1:
                        this.mExternal.MaxUnits = 16;
                        break;
                    case 2:
                        this.mExternal.MaxUnits = 64;
                        break;
                    case 4:
                        this.mExternal.MaxUnits = 4;
                        break;
                    default:
                        this.mExternal.MaxUnits = 4;
                        break;
                }
            }
            else
            {
                this.mExternal.MaxUnits = 64;
            }
            this.mInternal.MaxObjects = 3000;
            this.mExternal.MaxObjects = 3000;
        }

        /// <summary>
        /// Returns 2, which UpdateProjectLicense maps to 64 indoor units.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 2;
        }

        public override int GetActiveSignals()
        {
            var actives = 0;
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                // Counts only rows that are active and whose device is enabled, the same rule
                // CheckLicense applies.
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.SmObjects[i]))
                {
                    actives++;
                }
            }
            return actives;
        }

        /// <summary>
        /// 3000 once UpdateProjectLicense has run, because that method sets the same limit on both
        /// sides.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Has to agree with the mapping in UpdateProjectLicense, but it has no case for -1, which
        /// falls to the default text.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            int limit;
            if (int.TryParse(appLicense, out limit))
            {
                switch (limit)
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
                // Text that is not a number gives "-". UpdateProjectLicense allows 64 units for
                // such text.
                return "-";
            }
        }

        private void UpdateSignals(object sender, EventArgs e)
        {
            // The empty string is passed as the sender, so subscribers cannot find out which side
            // asked for the refresh.
            UpdateSignalsGridView("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel. Any other sender makes the cast throw.
            var mod = (CellModificationModel)sender;
            UpdateThisSignalGridView(mod, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        /// <summary>
        /// The BACnet instance is editable only in CUSTOM mode, and names only when automatic
        /// naming is off. External columns sit after the internal ones, so their indices are
        /// shifted by ColumnsCount.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            if (mInternal.AutoBacName)
            {
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = false;
            }
            // Description, config ID, number of states, map value, object type and units are
            // read-only on every row, whatever the modes.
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
            // Index, unit, indoor and outdoor columns on the SM side are also read-only. Their
            // grid index is the external column plus the number of internal columns.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;
            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one row per object pair: BACnet cells first, SM cells after them, then the
        /// conversion cells when ConversionsEnabled returns true. Read-only flags, colours and
        /// visibility are applied to each row. On any error the method returns false with a null
        /// list.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out String errorMessage)
        {
            var auxRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    var tempRow = new DataGridViewRow();
                    var unit = mExternal.UnitList.Find(x => x.Index == mExternal.SmObjects[i].UnitID);
                    if (mInternal.AutoBacName)
                    {
                        // The generated name is passed in only when automatic naming is on.
                        // Otherwise an empty string is passed.
                        mInternal.PopulateRow(ref tempRow, i, null, false, true, GetBACNameFromIndex(unit, mExternal.SmObjects[i].SignalSpecIndex, mExternal.SmObjects[i].OUid));
                    }
                    else
                    {
                        mInternal.PopulateRow(ref tempRow, i, null, false, true, "");
                    }
                    mExternal.PopulateRow(ref tempRow, i);
                    if (this.ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref tempRow, i);
                    }
                    CheckThisRowSpecific(tempRow, -1);
                    // Rows whose device is not enabled get the disabled fore colour. All others
                    // are black.
                    Color cellForeColor = GetRowForeColor(i);
                    foreach (var cell in tempRow.Cells)
                    {
                        // Back colour priority: general first, then virtual, then the default when
                        // cell 1 holds true.
                        if (mInternal.BacObjects[i].IsGeneral)
                        {
                            ((DataGridViewCell)cell).Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.BacObjects[i].IsVirtual)
                        {
                            ((DataGridViewCell)cell).Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(tempRow.Cells[1].Value))
                        {
                            ((DataGridViewCell)cell).Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        ((DataGridViewCell)cell).Style.ForeColor = cellForeColor;
                    }
                    // Every row goes into the list, hidden or not, so list position keeps matching
                    // object position.
                    auxRows.Add(tempRow);
                    ApplyRowVisualization(tempRow, i);
                }
            }
            catch (Exception ex)
            {
                // The exception text is added to the user message as well as written to the log.
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }

            rows = auxRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// The button handler re-reads the row's index from cell 0, which is 1-based. The captured
        /// i may no longer match once rows have been moved.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            var txtCol = new DataGridViewTextBoxCell();
            txtCol.Value = "";
            // The button and the text cell to its left work as a pair. The handler finds the grid
            // through the button's parent's parent, and writes its summary into the text cell one
            // column to the left of the selected cell.
            DataGridViewTextButtonCell buttonCell = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = (o, e) =>
                {
                    var b = (Control)o;
                    // The first selected cell is taken as the clicked one, so this relies on the
                    // clicked cell being selected.
                    var auxCell = ((DataGridView)b.Parent.Parent).SelectedCells[0];
                    i = (Convert.ToInt32(auxCell.OwningRow.Cells[0].Value) - 1);
                    var refCell = ((DataGridView)b.Parent.Parent).Rows[auxCell.RowIndex].Cells[auxCell.ColumnIndex - 1];
                    var internalCo = new ConversionObject(mInternal.BacObjects[i]);
                    ConversionObject smCo = new ConversionObject(mExternal.SmObjects[i]);
                    // The dialog gets copies of both objects, the filter and operation lists, the
                    // BACnet map tables, the current map index and whether the object is
                    // multistate.
                    using (var ccDlg = new frmSelectConversion(mFilters, mOperations, internalCo, smCo, Internal_Protocol.BACNET, External_Protocol.SM, mInternal.MapTables,
                                                       mInternal.BacObjects[i].MapIndex, JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i])))
                    {
                        ccDlg.StartPosition = FormStartPosition.CenterParent;
                        ccDlg.ShowDialog();
                        // Nothing is changed unless the dialog reports SaveResults, so cancelling
                        // leaves both objects as they were.
                        if (ccDlg.SaveResults)
                        {
                            mInternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[i], ccDlg.InternalObject, ccDlg.MAPIndex);
                            mExternal.SmObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.SmObjects[i], ccDlg.ExternalObject);
                            if ((ccDlg.InternalObject.FilterIDs.Count > 0) || (ccDlg.InternalObject.OperationIDs.Count > 0) ||
                                (ccDlg.ExternalObject.FilterIDs.Count > 0) || (ccDlg.ExternalObject.OperationIDs.Count > 0) ||
                                ((ccDlg.MAPIndex != -1) && (ccDlg.MAPIndex != 255) && JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i])))
                            {
                                refCell.Value = JalvirixConversion.CreateStringFromConversions(ccDlg.InternalObject.FilterIDs, ccDlg.InternalObject.OperationIDs, ccDlg.ExternalObject.FilterIDs, ccDlg.ExternalObject.OperationIDs, ccDlg.MAPIndex);
                                e.Text = Properties.Resources.text_enabled;
                            }
                            else
                            {
                                refCell.Value = "";
                                e.Text = "-";
                            }
                            // UpdateNeedSave is raised with the button event args as its second
                            // argument.
                            UpdateNeedSave("", e);
                        }
                    }

                    e.Handled = true;
                }
            };
            // The initial text counts any map index other than -1. After a dialog edit, 255 and
            // non-multistate objects are excluded as well.
            if (mInternal.BacObjects[i].FilterIDs.Count > 0 || mInternal.BacObjects[i].OperationIDs.Count > 0 ||
                mExternal.SmObjects[i].FilterIDs.Count > 0 || mExternal.SmObjects[i].OperationIDs.Count > 0 ||
                mInternal.BacObjects[i].MapIndex != -1)
            {
                txtCol.Value = JalvirixConversion.CreateStringFromConversions(mInternal.BacObjects[i].FilterIDs, mInternal.BacObjects[i].OperationIDs, mExternal.SmObjects[i].FilterIDs, mExternal.SmObjects[i].OperationIDs, mInternal.BacObjects[i].MapIndex);
                buttonCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                buttonCell.Value = "-";
            }

            row.Cells.Add(txtCol);
            row.Cells.Add(buttonCell);

            // Virtual rows show the conversion text but their button cannot be used.
            if (mInternal.BacObjects[i].IsVirtual)
            {
                buttonCell.ReadOnly = true;
            }
        }

        /// <summary>
        /// Splits the grid row at the internal column count. The first part is saved to the BACnet
        /// object and the rest to the SM object, both at the row's 1-based config ID minus one.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            var internalDataRow = new DataGridViewRow();
            // Cell 0 holds the 1-based config ID, so row "5" is saved to position 4 on both sides.
            int idxConfig = (Convert.ToInt32(oldDataRow.Cells[0].Value) - 1);
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell newCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                newCell.Value = oldDataRow.Cells[i].Value;
                internalDataRow.Cells.Add(newCell);
            }
            mInternal.SaveThisRow(internalDataRow, idxConfig);
            internalDataRow = new DataGridViewRow();
            // The second half starts at the internal column count and is exactly as wide as the
            // external columns. Any cells after it are not saved.
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell newCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                newCell.Value = oldDataRow.Cells[i].Value;
                internalDataRow.Cells.Add(newCell);
            }
            mExternal.SaveThisRow(internalDataRow, idxConfig);
            // Stored after both sides are saved, so the recorded instance and active flag are the
            // values just entered.
            StoreUserAddress(idxConfig);
        }

        /// <summary>
        /// Remembers the user's instance and active flag per unit, OU and signal, so a rebuild can
        /// restore them. The port is always -1.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            var objAddress = new HvacCharacter()
            {
                Signal = mExternal.SmObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.SmObjects[idxConfig].UnitID,
                OuIndex = mExternal.SmObjects[idxConfig].OUid,
                PortIndex = -1
            };
            // The instance is stored as text. The flag says whether CUSTOM mode was active when it
            // was stored, and the two trailing fields are stored empty.
            AddressesStorer.AddItem(objAddress, mInternal.BacObjects[idxConfig].BacInstance.ToString(), mInternal.BacObjects[idxConfig].Active, (mInternal.InstanceMode == BacInstanceMode.CUSTOM), "", "");
        }

        /// <summary>
        /// Removes the paired rows at the same index on both sides and renumbers the remaining
        /// config IDs. The two lists must stay index-aligned.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.BacObjects.RemoveAt(index);
            mExternal.SmObjects.RemoveAt(index);
            // Renumbering runs after the removal on both sides, so config IDs stay 0 to Count-1
            // with no gaps.
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Rows flagged as fixed on the BACnet side cannot be removed. All others can.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.BacObjects[index].IsFixed)
            {
                return false;
            }
            return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.BacObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.BacObjects[index].IsGeneral)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the SM device state decides the colour. An inactive BACnet object on an enabled
        /// device is still drawn in black.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.SmObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        /// <summary>
        /// The checks run in a set order and stop at the first failure: at least one enabled
        /// object, BACnet parameters, SM parameters, licence limits, then duplicate names and
        /// object IDs. The error kind returned tells which stage failed.
        /// </summary>
        public override bool CheckProject(ref int firstError, Boolean isDHCP, out ErrorCheckProject error, out String errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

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
            if (!mExternal.CheckSMParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }
            // CheckObjects writes firstError only when it finds a clash. The caller must pass -1
            // for the test below to mean success.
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
        /// Returns "0" when no problem is found. Otherwise it sets firstError to a clashing
        /// ConfigID. With automatic names, equal names count only when the prefixes also repeat.
        /// Object IDs are reported at the second occurrence in a group.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            var enabledObjects = mInternal.BacObjects.Where(x => x.Active).ToList();

            // Skip(1) keeps the second and later members of each group, so a group of three equal
            // names gives two entries.
            IEnumerable<BACNetSrvObject> duplicates = enabledObjects.GroupBy(s => s.Name).SelectMany(grp => grp.Skip(1));
            if (duplicates.Any())
            {
                if (mInternal.AutoBacName)
                {
                    // With automatic names, rows count as clashing only when both Prefix and Name
                    // repeat, so equal names with different prefixes pass.
                    IEnumerable<BACNetSrvObject> prefixDuplicates = enabledObjects.GroupBy(s => new { s.Prefix, s.Name }).SelectMany(grp => grp.Skip(1));

                    if (prefixDuplicates.Any())
                    {
                        firstError = prefixDuplicates.ElementAt(0).ConfigID;
                        return Internal_BAC.Resources.warning_duplicatedBacName;
                    }
                }
                else
                {
                    firstError = duplicates.ElementAt(0).ConfigID;
                    return Internal_BAC.Resources.warning_duplicatedBacName;
                }
            }
            // Skip(1).Take(1) keeps one entry per group of equal object IDs. Three equal IDs still
            // report only the second.
            var objectIdDuplicates = enabledObjects.GroupBy(s => s.ObjectID).SelectMany(grp => grp.Skip(1).Take(1));
            if (objectIdDuplicates.Any())
            {
                firstError = objectIdDuplicates.ElementAt(0).ConfigID;
                return Internal_BAC.Resources.warning_duplicatedObjectId;
            }
            return "0";
        }

        /// <summary>
        /// Both sides remap their filter and operation indexes against the current lists, so this
        /// must run after those lists change.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Builds temporary Enabled lists for the limit checks and clears them only on success. On
        /// failure they are left filled.
        /// </summary>
        public bool CheckLicense(out String errorMessage)
        {
            this.mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            this.mExternal.EnabledSMObjects = new List<SMObject>();
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                // The same rule as GetActiveSignals: rows that are active and whose device is
                // enabled.
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.SmObjects[i]))
                {
                    var newobj = new BACNetSrvObject(mInternal.BacObjects[i]);
                    // Here ExternalID is just the position in the temporary list.
                    newobj.ExternalID = mInternal.EnabledBacObjects.Count;
                    mInternal.EnabledBacObjects.Add(newobj);
                    mExternal.EnabledSMObjects.Add(mExternal.SmObjects[i]);
                }
            }
            // The BACnet limit is checked first. If it fails, the SM limit is not checked and
            // errorMessage carries the BACnet text.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }
            // Cleared only on success. After a failure the lists still hold the rows built above.
            this.mInternal.EnabledBacObjects.Clear();
            this.mExternal.EnabledSMObjects.Clear();
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Hides the auto-enumerate instance button, listens for the auto-name checkbox and sets
        /// the checkbox from the current setting. UseDefaultName follows AutoBacName here and in
        /// UpdateAutoBacName.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoBacNameEnabledChanged += UpdateAutoBacName;
            stuControl.cb_autoBacName.Checked = mInternal.AutoBacName;
            mInternal.UseDefaultName = mInternal.AutoBacName;
            return stuControl;
        }

        /// <summary>
        /// Trend logs are checked before schedules, and the method returns at the first change.
        /// When trend logs change, schedules are not checked in the same call.
        /// </summary>
        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            changeMessage = "";
            if (mInternal.TrendLogs.Count > 0)
            {
                if (mInternal.UpdateTrendLogsConfig(mInternal.TrendLogs, mInternal.BacObjects))
                {
                    changeMessage = Protocols.BAC.Internal.Resources.message_trendLogsModified;
                    return true;
                }
            }
            if (mInternal.Schedules.Count > 0)
            {
                if (mInternal.UpdateSchedulesConfig(mInternal.Schedules, mInternal.BacObjects))
                {
                    changeMessage = Protocols.BAC.Internal.Resources.message_schedulesModified;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Regenerates names for all rows. The last argument tells SetThisBACName whether automatic
        /// naming is off.
        /// </summary>
        public void UpdateAutoBacName(object sender, EventArgs e)
        {
            // The sender must be the checkbox. Its Checked value becomes the new AutoBacName.
            var cb = (CheckBox)sender;
            mInternal.AutoBacName = cb.Checked;
            mInternal.UseDefaultName = mInternal.AutoBacName;
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                var unit = mExternal.UnitList.Find(x => x.Index == mExternal.SmObjects[i].UnitID);
                if (cb.Checked)
                {
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(unit, mExternal.SmObjects[i].SignalSpecIndex, mExternal.SmObjects[i].OUid), false);
                }
                else
                {
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(unit, mExternal.SmObjects[i].SignalSpecIndex, mExternal.SmObjects[i].OUid), true);
                }
            }
            // Raised with the checkbox as sender, unlike most save notifications here, which pass
            // an empty string.
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Swaps the config ID shown in column 0 and in the first external column between the two
        /// rows, so both halves of a row keep the same number.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // Example: moving row "5" above row "4" leaves "4" in the moved row and "5" in the
            // other row, in both column 0 and the first external column.
            int aux = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = aux.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = aux.ToString();
        }

        /// <summary>
        /// Subscribes this class to every button and change event of the BACnet form, enables the
        /// instance mode selector, turns off the description option, and embeds the form as a
        /// docked child control.
        /// </summary>
        public override Form LoadInternalForm()
        {
            var internalForm = (frmInternalBacnet)GetInternalForm();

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
            // The form's state manager is turned off for this project.
            internalForm.EnabledStateManager = false;

            return internalForm;
        }

        /// <summary>
        /// Subscribes to unit, temperature mode and consumption events of the SM form, turns off
        /// dual setpoint, turns on the consumption options, and embeds the form as a docked child
        /// control.
        /// </summary>
        public override Form LoadExternalForm()
        {
            var externalForm = (frmExternalSM)GetExternalForm();

            externalForm.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            externalForm.AddRemoveUnit += AddRemoveUnit;
            externalForm.ModifyUnit += ModifyUnit;
            externalForm.InitializeUnits += InitializeUnits;
            externalForm.UpdateTemperatureMode += UpdateTemperatureMode;
            externalForm.UpdateConsumptionFunction += UpdateConsumptionFunction;
            externalForm.EnableDualSetpoint(false);
            externalForm.SetInternalProtocol(_internalProtocol);
            externalForm.SetConsumptionEnabled(true);

            externalForm.TopLevel = false;
            externalForm.AutoScroll = true;
            externalForm.Dock = DockStyle.Fill;

            return externalForm;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            mInternal.LoadFormOptions((Form)_form);
        }

        /// <summary>
        /// Passes the stored comm object, which is still null if InitializeExternalComms has not
        /// run.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            var externalForm = (frmExternalSM)_form;
            mExternal.LoadFormOptions(externalForm, _mComm);
        }

        /// <summary>
        /// Keeps the comm object for later calls, and shows the licence's unit limit on the form.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            var externalForm = (frmExternalSM)frmExternal;
            _mComm = commObject;
            externalForm.InitializeComms(_mComm);
            externalForm.InitializeLicense(mExternal.MaxUnits);
        }

        /// <summary>
        /// Strips trailing line terminators. Lines starting with "0" belong to the BACnet side and
        /// all others to the SM side. On any parse error id and value become -1.
        /// </summary>
        public override void ParseChangeOfValue(String line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Two separate checks remove up to two terminators one character at a time. A line
                // ending in "\r\n" loses the "\n" first and then the "\r".
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.EndsWith("\n") || line.EndsWith("\r"))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.StartsWith("0"))
                {
                    // The BACnet parser takes value before id, which is the opposite of this
                    // method's own parameter order.
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
                }
                else
                {
                    // The SM parser receives true as its last argument. It does not write
                    // optParam.
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id, true);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                id = -1;
                value = -1;
            }
        }

        public override string CreateUpdateValueLine(String value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            String sentValue = "";
            try
            {
                // Column 2 is the BACnet value column. Any other column goes to the SM side.
                sentValue = columnIndex == 2 ? mInternal.CreateInternalUpdateValueLine(value, cfgId, priority) : mExternal.CreateExternalUpdateValueLine(value, cfgId);
                return sentValue;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                return "";
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                // The same column rule as CreateUpdateValueLine: column 2 asks the BACnet side,
                // and any other column asks the SM side.
                return columnIndex == 2 ? mInternal.CreateInternalAskValueLine(objConfigID) : mExternal.CreateExternalAskValueLine(objConfigID);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }

        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Returns the BACnet request first and the SM request second for the same config
                // ID.
                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception ex)
            {
                // If either side throws, both entries come back empty, even if one of them
                // succeeded.
                var ret = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return ret;
            }
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);

        }

        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            // The BACnet side decides through the two ref flags whether a save and a grid refresh
            // are needed. This handler raises only the events it asks for.
            bool saveNeeded = false;
            bool refreshGridView = false;
            mInternal.UpdateInfoInternal(sender, e, ref saveNeeded, ref refreshGridView);
            if (saveNeeded) UpdateNeedSave(sender, e);
            if (refreshGridView) UpdateSignalsGridView("", e);
        }

        /// <summary>
        /// These handlers pass the form's management buttons on to the matching dialog on the
        /// BACnet side.
        /// </summary>
        private void ManageMultistateValues(object sender, EventArgs e)
        {
            mInternal.ManageMultistateValues();
        }

        private void ManageBinaryValues(object sender, EventArgs e)
        {
            mInternal.ManageBinaryValues();
        }

        private void ManageNotificationClass(object sender, EventArgs e)
        {
            mInternal.ManageNotificationClass();
        }

        private void ManageCalendars(object sender, EventArgs e)
        {
            mInternal.ManageCalendars();
        }

        private void ManageSchedulers(object sender, EventArgs e)
        {
            mInternal.ManageSchedules();
        }

        private void ManageTrendLogs(object sender, EventArgs e)
        {
            mInternal.ManageTrendLogs();
        }

        private void ManageBacDescription(object sender, EventArgs e)
        {
            mInternal.ManageBacDescription();
        }

        private void ShowObjectsInfo(object sender, EventArgs e)
        {
            // Modal dialog over the BACnet side. Nothing is saved from it here.
            using (var ccDlg = new frmObjectsInfo(this.mInternal))
            {
                ccDlg.StartPosition = FormStartPosition.CenterParent;
                ccDlg.ShowDialog();
            }
        }

        private void InstanceModeChanged(object sender, EventArgs e)
        {
            // The sender carries the new mode. It is stored before UpdateSignalsWithReadMode runs,
            // because that method reads it.
            mInternal.InstanceMode = (BacInstanceMode)sender;
            UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Switching to FIXED discards stored user addresses and recomputes every instance. CUSTOM
        /// keeps the current ones.
        /// </summary>
        private void UpdateSignalsWithReadMode()
        {
            switch (mInternal.InstanceMode)
            {
                case BacInstanceMode.FIXED:
                    AddressesStorer = new StoredHvacAddresses();
                    ChangeObjectAddresses();
                    break;
                case BacInstanceMode.CUSTOM:
                    break;
                default:
                    break;
            }
            // The grid is refreshed in every mode, including CUSTOM, where no instance changes.
            UpdateSignals(null, new EventArgs());
        }

        /// <summary>
        /// Gives every row its computed instance. Unit rows use their unit and signal, outdoor-unit
        /// rows their outdoor index, and broadcast rows the fixed broadcast table. Each new value
        /// is pushed to the grid cell of that row.
        /// </summary>
        private void ChangeObjectAddresses()
        {
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                var newObject = new BACNetSrvObject(mInternal.BacObjects[i]);
                var oldObject = new SMObject(mExternal.SmObjects[i]);
                var unit = mExternal.UnitList.Find(x => x.Index == mExternal.SmObjects[i].UnitID);
                // Called straight after AddressesStorer has been reset, so no stored address is
                // found and the computed instance is always used.
                newObject.BacInstance = GetBACInstanceFromSMUnit(unit, oldObject.SignalSpecIndex, oldObject.OUid);
                mInternal.BacObjects[i] = newObject;
                // RowIndex is the object's ConfigID, which relies on config IDs matching grid
                // rows.
                UpdateThisSignalGridView(new CellModificationModel { ColIndex = mInternal.COL_BACID, NewValue = "" + newObject.BacInstance, ObjIndex = -1, RowIndex = newObject.ConfigID }, new EventArgs());
            }
        }

        /// <summary>
        /// Handles a unit's enable or disable. Units equal to the stored one are ignored, apart
        /// from the optional refresh. On disable, the unit rows go first and then the OU rows are
        /// adjusted. On enable, the OU row is placed before the unit rows, because unit insertion
        /// positions are computed from rows already present.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            // Args layout: [0] unit position in UnitList, [1] whether to refresh and mark the
            // project as needing save, [2] whether unit signals are refreshed when nothing
            // changed.
            var args = (MyEventArgs)e;
            // A copy is stored, so later edits to the sender's object do not reach the unit list.
            var unitAux = new SMUnit((SMUnit)sender);
            int indexUnit = (int)args.Args[0];
            bool updateMsgNeeded = (bool)args.Args[1];
            bool updateUnitSignals = (bool)args.Args[2];
            // Old OU and enabled state are read before the list entry is replaced, because
            // UpdateOUSignals needs the OU the unit had before.
            var oldOUIndex = mExternal.UnitList[indexUnit].OutdoorUnit;
            var newOUIndex = unitAux.OutdoorUnit;
            var wasEnabled = mExternal.UnitList[indexUnit].Enabled;
            var isEnabled = unitAux.Enabled;
            if (JalvirixSM.SMUnitsEqual(unitAux, mExternal.UnitList[indexUnit]))
            {
                if (updateMsgNeeded && updateUnitSignals)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }
            mExternal.UnitList[indexUnit] = unitAux;
            // Runs whenever the new unit is disabled, even if it was disabled already. In that
            // case DeleteUnitSignals finds no rows and only the old OU row may be removed.
            if (!mExternal.UnitList[indexUnit].Enabled)
            {
                DeleteUnitSignals(mExternal.UnitList[indexUnit]);
                UpdateOUSignals(oldOUIndex, newOUIndex, indexUnit);
            }
            else if (isEnabled && (!wasEnabled))
            {
                UpdateOUSignals(oldOUIndex, newOUIndex, indexUnit);
                CreateUnitSignals(mExternal.UnitList[indexUnit]);
            }
            if (updateMsgNeeded)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Rebuilds the rows of an enabled unit after a change. A disabled unit is only stored,
        /// because it has no rows to rebuild.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            var args = (MyEventArgs)e;
            var unitAux = new SMUnit((SMUnit)sender);
            int indexUnit = (int)args.Args[0];
            // Args layout for this event: [0] unit position, [1] whether to refresh the grid.
            bool updateUnitSignals = (bool)args.Args[1];
            var oldOUIndex = mExternal.UnitList[indexUnit].OutdoorUnit;
            var newOUIndex = unitAux.OutdoorUnit;
            if (JalvirixSM.SMUnitsEqual(unitAux, mExternal.UnitList[indexUnit]))
            {
                return;
            }
            mExternal.UnitList[indexUnit] = unitAux;
            if (!unitAux.Enabled)
            {
                return;
            }
            // Deleting first and then re-creating makes a changed type or sensor setting produce
            // the right set of rows.
            DeleteUnitSignals(mExternal.UnitList[indexUnit]);
            UpdateOUSignals(oldOUIndex, newOUIndex, indexUnit);
            CreateUnitSignals(mExternal.UnitList[indexUnit]);
            if (updateUnitSignals)
            {
                UpdateSignalsGridView("", e);
            }
            // Save is flagged even when the grid is not refreshed.
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Removes all unit and OU rows and rebuilds them from the new unit list. Broadcast rows
        /// (both IDs -1) are left in place. Deletion runs in descending ConfigID order so
        /// renumbering does not shift rows still to be removed.
        /// </summary>
        private void InitializeUnits(object sender, EventArgs e)
        {
            List<SMUnit> newUnitList = (List<SMUnit>)sender;
            // A copy of the list is stored, so later changes to the sender's list do not reach the
            // SM side.
            mExternal.UnitList = newUnitList.ToList();
            foreach (var obj in mExternal.SmObjects.Where(x => x.UnitID != -1 || x.OUid != -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
            // OU rows are created before unit rows. CalculteIdToInsert places each unit after
            // every row with a lower UnitID, and OU rows have UnitID -1, so units end up after
            // them.
            InitializeOUSignals();

            // Units are handled in list order, but each one is placed after all lower unit
            // indexes, so the final order is by unit index.
            foreach (var unit in mExternal.UnitList)
            {
                if (unit.Enabled)
                {
                    CreateUnitSignals(unit);
                }
            }
            // The null checks allow this to run before the form has subscribed, for example from
            // RecreateSignals during load.
            if (UpdateSignalsGridView != null) UpdateSignalsGridView("", e);
            if (UpdateNeedSave != null) UpdateNeedSave("", e);
        }

        /// <summary>
        /// The current rows are snapshotted before the rebuild. Names, activity and similar
        /// settings are copied back onto the regenerated rows, which have the new units.
        /// </summary>
        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            // The sender carries the new mode. It is stored first, because the rebuilt temperature
            // objects take their units code from it.
            this.mExternal.TemperatureMode = (SMTemperatureMode)sender;
            var userBacnetObjects = mInternal.BacObjects.ToList();
            var userSMObjects = mExternal.SmObjects.ToList();
            // Unit and OU rows are rebuilt with the new mode. Broadcast rows are rebuilt next,
            // because the broadcast setpoint also depends on it.
            InitializeUnits(mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            // Restoring must come after both rebuild steps, because it looks rows up by index in
            // the final lists.
            RestoreUserConfig(userBacnetObjects, userSMObjects);
            UpdateNeedSave("", e);
        }

        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            var cf = (ConsumptionFunction)sender;
            // Only a change of Enabled, SignalMode or Units changes the set of rows. Other
            // settings are copied without a rebuild.
            var equal = mExternal.ConsumptionFunc.Enabled == cf.Enabled && mExternal.ConsumptionFunc.SignalMode == cf.SignalMode && mExternal.ConsumptionFunc.Units == cf.Units;
            // A copy is stored, so later edits on the form do not change the stored settings.
            mExternal.ConsumptionFunc = new ConsumptionFunction(cf);
            if (!equal)
            {
                InitializeAndRestore();
            }
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Broadcast rows are removed and created again. The events are raised only when a
        /// subscriber is attached, so this also works during load.
        /// </summary>
        private void InitializeBroadcastSignals()
        {
            DeleteBroadcastSignals();
            CreateBroadcastSignals();
            if (UpdateNeedSave != null)
                UpdateNeedSave("", new EventArgs());
            if (UpdateSignalsGridView != null)
                UpdateSignalsGridView("", new EventArgs());
        }

        public void CreateBroadcastSignals()
        {
            // CalculteIdToInsertBroadcast is never assigned in this class, so it keeps the int
            // default 0. That puts the broadcast block at the very start of the table, config IDs
            // 0 to 7. The OU insertion that falls back to SIG_BAC_SM_GLOBAL_OU_ADDR_ERR + 1 relies
            // on this layout.
            int idToInsert = CalculteIdToInsertBroadcast;
            int signalsToAdd = GetSignalsToAddBroadcast();
            // Shifts every row from idToInsert onwards up by signalsToAdd before the new rows are
            // created, so existing and new rows never share a config ID. The lists are then
            // re-sorted by ConfigID, because the new objects are appended at the end.
            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            CreateSignalsWithParamsBroadcast(idToInsert);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private int GetSignalsToAddBroadcast()
        {

            // Must equal the number of objects CreateSignalsWithParamsBroadcast creates on each
            // side.
            return 8;

        }

        private void DeleteBroadcastSignals()
        {
            // Broadcast rows are the ones with neither a unit nor an OU. They are deleted from the
            // highest ConfigID down.
            foreach (var obj in mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid == -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// Stores a unit change that does not affect its rows, with no signal rebuild and no grid
        /// refresh.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            // Args layout for this event: [0] unit position only.
            var args = (MyEventArgs)e;
            var unitAux = new SMUnit((SMUnit)sender);
            int indexUnit = (int)args.Args[0];
            if (JalvirixSM.SMUnitsEqual(unitAux, mExternal.UnitList[indexUnit]))
            {
                return;
            }
            mExternal.UnitList[indexUnit] = unitAux;
            UpdateNeedSave("", e);
        }

        private void DeleteUnitSignals(SMUnit unit)
        {
            // Deleted from the highest ConfigID down, so DeleteObject's renumbering does not
            // invalidate the IDs still to be removed.
            foreach (var obj in mExternal.SmObjects.Where(x => x.UnitID == unit.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }

        public void CreateUnitSignals(SMUnit unit)
        {
            // New unit rows go right after the last row of any lower-indexed unit. Broadcast and
            // OU rows have UnitID -1 and count as lower, so units always follow them. Rows stay
            // grouped by ascending unit index.
            int idToInsert = CalculteIdToInsert(unit.Index);
            // Counted before any row is created, so exactly this many config IDs are opened for
            // the new rows.
            int signalsToAdd = GetSignalsToAdd(unit);
            mInternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idToInsert - 1, signalsToAdd);
            CreateSignalsWithParams(unit, idToInsert);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Builds every data point of one unit in two passes that must stay in step. The first pass
        /// creates the BACnet objects and the second creates the matching SM objects. Both start
        /// from the same config ID and advance one per signal, in the same order and under the same
        /// type conditions. If a branch is added, removed or reordered in only one pass, every
        /// later row pairs a BACnet object with the wrong SM object. The total must also equal
        /// GetSignalsToAdd, which opened exactly that many config IDs beforehand.
        /// </summary>
        private void CreateSignalsWithParams(SMUnit unit, int configID = -1)
        {
            int num_bac2;
            if (configID == -1)
            {
                num_bac2 = mInternal.BacObjects.Count;
            }
            else
            {
                num_bac2 = configID;
            }
            // The units code comes from the numeric values of two signal constants, 62 for Celsius
            // and 64 for Fahrenheit. Renumbering the vent constants changes the units of every
            // temperature object.
            var unitsType = SIG_BAC_SM_VENT_MODE_S;
            if (mExternal.TemperatureMode == SMTemperatureMode.FAHRENHEIT)
            {
                unitsType = SIG_BAC_SM_VENT_FANSPEED_S;
            }
            // ERV units get neither on/off nor mode rows. HT units get on/off but no mode row,
            // because the switch below has no HT case.
            if (unit.Type != SmUnitType.ERV)
            {
                // stateIndex indexes the state text tables built in InitializeStateTexts. For
                // binary objects 2 selects "Off"/"On". The mode multistates use tables 8 to 11,
                // which keep seven slots with "-" for modes a unit type lacks, so values line up
                // with the full mode list.
                CreateSMBacNetObject(unit, SIG_BAC_SM_ONOFF_S, -1, num_bac2++, BacnetType.BI, true, -1, 2, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_ONOFF_C, -1, num_bac2++, BacnetType.BO, true, -1, 2, false, false);
                switch (unit.Type)
                {
                    case SmUnitType.IU:
                    case SmUnitType.AHU:
                        CreateSMBacNetObject(unit, SIG_BAC_SM_MODE_IUAHU_S, -1, num_bac2++, BacnetType.MI, true, -1, 11, false, false);
                        // The trailing 0 is the conversion ID. It lines up with the first
                        // remapping and operation that InitializeConversions creates. The fan
                        // speed command below passes 1 for the second one.
                        CreateSMBacNetObject(unit, SIG_BAC_SM_MODE_IUAHU_C, -1, num_bac2++, BacnetType.MO, true, -1, 11, false, false, 0);
                        break;
                    case SmUnitType.HE:
                        CreateSMBacNetObject(unit, SIG_BAC_SM_MODE_HE_S, -1, num_bac2++, BacnetType.MI, true, -1, 8, false, false);
                        CreateSMBacNetObject(unit, SIG_BAC_SM_MODE_HE_C, -1, num_bac2++, BacnetType.MO, true, -1, 8, false, false, 0);
                        break;
                    case SmUnitType.ERV_PLUS:
                    case SmUnitType.EHS:
                        CreateSMBacNetObject(unit, SIG_BAC_SM_MODE_EHSERVPLUS_S, -1, num_bac2++, BacnetType.MI, true, -1, 9, false, false);
                        CreateSMBacNetObject(unit, SIG_BAC_SM_MODE_EHSERVPLUS_C, -1, num_bac2++, BacnetType.MO, true, -1, 9, false, false, 0);
                        break;
                    case SmUnitType.CHILLER:
                        CreateSMBacNetObject(unit, SIG_BAC_SM_MODE_CHL_S, -1, num_bac2++, BacnetType.MI, true, -1, 10, false, false);
                        CreateSMBacNetObject(unit, SIG_BAC_SM_MODE_CHL_C, -1, num_bac2++, BacnetType.MO, true, -1, 10, false, false, 0);
                        break;
                }
            }
            // The condition groups as IU or AHU or (EHS and temperature sensor enabled), because
            // && binds tighter than ||. So IU and AHU always get the setpoint pair, and EHS gets
            // it only with the sensor enabled. GetSignalsToAdd and the external pass below use the
            // same grouping and must keep it.
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_SETPOINT_S, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_SETPOINT_C, -1, num_bac2++, BacnetType.AO, true, unitsType, 255, false, false);
            }
            // Fan speed and vane rows exist only for IU units. Fan speed uses multistate table 1
            // and the vane uses binary table 3.
            if (unit.Type == SmUnitType.IU)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_FANSPEED_S, -1, num_bac2++, BacnetType.MI, true, -1, 1, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_FANSPEED_C, -1, num_bac2++, BacnetType.MO, true, -1, 1, false, false, 1);
                CreateSMBacNetObject(unit, SIG_BAC_SM_AIRDIRECTIONUD_S, -1, num_bac2++, BacnetType.BI, true, -1, 3, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_AIRDIRECTIONUD_C, -1, num_bac2++, BacnetType.BO, true, -1, 3, false, false);
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_ROOMTEMP, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
            }

            // IU and AHU have separate discharge setpoint signals with their own ranges. Other
            // types get none.
            if (unit.Type == SmUnitType.IU)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_S, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_C, -1, num_bac2++, BacnetType.AO, true, unitsType, 255, false, false);

            }
            else if (unit.Type == SmUnitType.AHU)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C, -1, num_bac2++, BacnetType.AO, true, unitsType, 255, false, false);
            }

            if (unit.Type == SmUnitType.IU)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_S, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_C, -1, num_bac2++, BacnetType.AO, true, unitsType, 255, false, false);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_S, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C, -1, num_bac2++, BacnetType.AO, true, unitsType, 255, false, false);
            }

            // Discharge current temperature is created only for IU and AHU, after both discharge
            // setpoint pairs.
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_DISCH_SETPOINT_CURRTEMP, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
            }
            // Error codes and chiller error signals use units code 95 and no state text (255),
            // because they carry plain numbers.
            CreateSMBacNetObject(unit, SIG_BAC_SM_UNITERRORCODE, -1, num_bac2++, BacnetType.AI, true, 95, 255, false, false);
            if (unit.Type == SmUnitType.CHILLER)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_ERROR_SLAVE_CHILLER, -1, num_bac2++, BacnetType.AI, true, 95, 255, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_SLAVE_CHILLER_INERROR, -1, num_bac2++, BacnetType.AI, true, 95, 255, false, false);
            }
            // Filter sign appears on IU, AHU, ERV and ERV_PLUS. Filter reset, below, leaves out
            // AHU.
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_FILTERSIGN, -1, num_bac2++, BacnetType.BI, true, -1, 4, false, false);
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_FILTERRESET, -1, num_bac2++, BacnetType.BO, true, -1, 5, false, false);
            }
            // Table 7 has 16 texts, one for each combination of the four status bits shown in the
            // allowed-values tooltip.
            CreateSMBacNetObject(unit, SIG_BAC_SM_COMMSTATUS, -1, num_bac2++, BacnetType.MI, true, -1, 7, false, false);
            // RC restriction status and command exist for every unit type and share binary table
            // 6.
            CreateSMBacNetObject(unit, SIG_BAC_SM_RCRESTRICTION_S, -1, num_bac2++, BacnetType.BI, true, -1, 6, false, false);
            CreateSMBacNetObject(unit, SIG_BAC_SM_RCRESTRICTION_C, -1, num_bac2++, BacnetType.BO, true, -1, 6, false, false);
            if (unit.Type == SmUnitType.IU)
            {
                // Buzzer sound is an IU-only command and uses binary table 7.
                CreateSMBacNetObject(unit, SIG_BAC_SM_BUZZERSOUND, -1, num_bac2++, BacnetType.BO, true, -1, 7, false, false);
            }
            // Unit type exists for every unit and uses multistate table 2, which lists nine types.
            CreateSMBacNetObject(unit, SIG_BAC_SM_UNIT_TYPE, -1, num_bac2++, BacnetType.MI, true, -1, 2, false, false);
            // Hot-water rows exist only for HE, HT and EHS. The mode uses table 3 (three modes)
            // for HE and HT and table 4 (four modes) for EHS.
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_ONOFF_S, -1, num_bac2++, BacnetType.BI, true, -1, 2, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_ONOFF_C, -1, num_bac2++, BacnetType.BO, true, -1, 2, false, false);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_MODE_HEHT_S, -1, num_bac2++, BacnetType.MI, true, -1, 3, false, false);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_MODE_EHS_S, -1, num_bac2++, BacnetType.MI, true, -1, 4, false, false);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_MODE_HEHT_C, -1, num_bac2++, BacnetType.MO, true, -1, 3, false, false);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_MODE_EHT_C, -1, num_bac2++, BacnetType.MO, true, -1, 4, false, false);
            }
            if (unit.Type == SmUnitType.HE)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_SETPOINT_HE_S, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_SETPOINT_HT_S, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_SETPOINT_EHS_S, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
            }
            if (unit.Type == SmUnitType.HE)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_SETPOINT_HE_C, -1, num_bac2++, BacnetType.AO, true, unitsType, 255, false, false);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_SETPOINT_HT_C, -1, num_bac2++, BacnetType.AO, true, unitsType, 255, false, false);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_SETPOINT_EHS_C, -1, num_bac2++, BacnetType.AO, true, unitsType, 255, false, false);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_HOTWATER_CURRTEMP, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATERIN_TEMP, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_TEMP, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
            }
            // Water-out setpoints exist for HE, HT, EHS and CHILLER. Only the chiller adds an
            // average water-out temperature after its command.
            if (unit.Type == SmUnitType.HE)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_SETPOINT_HE_S, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_SETPOINT_HT_S, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_SETPOINT_EHS_S, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_S, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
            }
            if (unit.Type == SmUnitType.HE)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_SETPOINT_HE_C, -1, num_bac2++, BacnetType.AO, true, unitsType, 255, false, false);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_SETPOINT_HT_C, -1, num_bac2++, BacnetType.AO, true, unitsType, 255, false, false);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_SETPOINT_EHS_C, -1, num_bac2++, BacnetType.AO, true, unitsType, 255, false, false);
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_C, -1, num_bac2++, BacnetType.AO, true, unitsType, 255, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_WATEROUT_AVERAGE_TEMP, -1, num_bac2++, BacnetType.AI, true, unitsType, 255, false, false);
            }
            // ERV and ERV_PLUS get their ventilation controls here instead of the general on/off
            // and mode rows. Mode uses table 5 and fan speed uses table 6.
            if (unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_VENT_ONOFF_S, -1, num_bac2++, BacnetType.BI, true, -1, 2, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_VENT_ONOFF_C, -1, num_bac2++, BacnetType.BO, true, -1, 2, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_VENT_MODE_S, -1, num_bac2++, BacnetType.MI, true, -1, 5, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_VENT_MODE_C, -1, num_bac2++, BacnetType.MO, true, -1, 5, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_VENT_FANSPEED_S, -1, num_bac2++, BacnetType.MI, true, -1, 6, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_VENT_FANSPEED_C, -1, num_bac2++, BacnetType.MO, true, -1, 6, false, false);
            }
            // Six IU-only rows for the three feature pairs, each a status followed by its command.
            if (unit.Type == SmUnitType.IU)
            {
                CreateSMBacNetObject(unit, SIG_BAC_SM_WINDFREE_S, -1, num_bac2++, BacnetType.BI, true, -1, 1, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_WINDFREE_C, -1, num_bac2++, BacnetType.BO, true, -1, 1, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_AIRCLEAN_S, -1, num_bac2++, BacnetType.BI, true, -1, 1, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_AIRCLEAN_C, -1, num_bac2++, BacnetType.BO, true, -1, 1, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_360CST_S, -1, num_bac2++, BacnetType.MI, true, -1, 1, false, false);
                CreateSMBacNetObject(unit, SIG_BAC_SM_360CST_C, -1, num_bac2++, BacnetType.MO, true, -1, 1, false, false);

            }
            // Chillers never get consumption signals. GetSignalsToAdd and the external pass
            // exclude them the same way.
            if (mExternal.ConsumptionFunc.Enabled && unit.Type != SmUnitType.CHILLER)
            {
                // In kWh the conversion ID is 2, which lines up with the third operation from
                // InitializeConversions; in Wh it is -1, so there is no conversion. The units code
                // again reuses numeric signal constants: 19 for kWh and 18 for Wh.
                int dec = mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? 2 : -1;
                int units = mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S : SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_C;
                // GENERAL_CONSUMPTION gives three totals. Any other signal mode gives the same
                // three for heating and then for cooling.
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    CreateSMBacNetObject(unit, SIG_BAC_SM_CONS_YESTERDAY, -1, num_bac2++, BacnetType.AI, true, units, 255, false, false, dec);
                    CreateSMBacNetObject(unit, SIG_BAC_SM_CONS_TODAY, -1, num_bac2++, BacnetType.AI, true, units, 255, false, false, dec);
                    CreateSMBacNetObject(unit, SIG_BAC_SM_CONS_TOTAL, -1, num_bac2++, BacnetType.AI, true, units, 255, false, false, dec);
                }
                else
                {
                    CreateSMBacNetObject(unit, SIG_BAC_SM_CONS_YESTERDAY_HEAT, -1, num_bac2++, BacnetType.AI, true, units, 255, false, false, dec);
                    CreateSMBacNetObject(unit, SIG_BAC_SM_CONS_TODAY_HEAT, -1, num_bac2++, BacnetType.AI, true, units, 255, false, false, dec);
                    CreateSMBacNetObject(unit, SIG_BAC_SM_CONS_TOTAL_HEAT, -1, num_bac2++, BacnetType.AI, true, units, 255, false, false, dec);
                    CreateSMBacNetObject(unit, SIG_BAC_SM_CONS_YESTERDAY_COOL, -1, num_bac2++, BacnetType.AI, true, units, 255, false, false, dec);
                    CreateSMBacNetObject(unit, SIG_BAC_SM_CONS_TODAY_COOL, -1, num_bac2++, BacnetType.AI, true, units, 255, false, false, dec);
                    CreateSMBacNetObject(unit, SIG_BAC_SM_CONS_TOTAL_COOL, -1, num_bac2++, BacnetType.AI, true, units, 255, false, false, dec);
                }

            }

            // The external pass restarts from the same first config ID as the internal pass, so
            // the n-th SM object shares its config ID with the n-th BACnet object created above.
            if (configID == -1)
            {
                num_bac2 = mExternal.SmObjects.Count;
            }
            else
            {
                num_bac2 = configID;
            }

            if (unit.Type != SmUnitType.ERV)
            {

                // The first two arguments are the same config ID twice; num_bac2++ only takes
                // effect after the first argument has been read. The two trailing numbers are a
                // group and a signal index stored on the SM object. Further down, several
                // SIG_BAC_SM_* constants are passed only for their numeric value in these
                // positions. Renumbering those constants therefore changes the exported external
                // IDs as well as the BACnet side.
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, 0, SIG_BAC_SM_ONOFF_S);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, 0, SIG_BAC_SM_ONOFF_C);
                // The mode status exists for IU/AHU, HE, EHS/ERV_PLUS and CHILLER, which matches
                // the internal switch. HT gets no branch here either.
                if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                {
                    mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, 1, SIG_BAC_SM_MODE_IUAHU_S, -1, 0, true);
                }
                else if (unit.Type == SmUnitType.HE)
                {
                    mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, 1, SIG_BAC_SM_MODE_HE_S, -1, 0, true);
                }
                else if (unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.ERV_PLUS)
                {
                    mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, 1, SIG_BAC_SM_MODE_EHSERVPLUS_S, -1, 0, true);
                }
                else if (unit.Type == SmUnitType.CHILLER)
                {
                    mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, 1, SIG_BAC_SM_MODE_CHL_S, -1, 0, true);
                }
                // HT is skipped outright for the mode command, and the branches inside match the
                // internal command objects one for one.
                if (unit.Type != SmUnitType.HT)
                {
                    if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
                    {
                        mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, 1, SIG_BAC_SM_MODE_IUAHU_C);
                    }
                    else if (unit.Type == SmUnitType.HE)
                    {
                        mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, 1, SIG_BAC_SM_MODE_HE_C);
                    }
                    else if (unit.Type == SmUnitType.EHS || unit.Type == SmUnitType.ERV_PLUS)
                    {
                        mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, 1, SIG_BAC_SM_MODE_EHSERVPLUS_C);
                    }
                    else if (unit.Type == SmUnitType.CHILLER)
                    {
                        mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, 1, SIG_BAC_SM_MODE_CHL_C);
                    }
                }
            }

            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, 2, SIG_BAC_SM_SETPOINT_S);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, 2, SIG_BAC_SM_SETPOINT_C);
            }
            if (unit.Type == SmUnitType.IU)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, 3, SIG_BAC_SM_FANSPEED_S, -1, 1, true);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, 3, SIG_BAC_SM_FANSPEED_C);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, 4, SIG_BAC_SM_AIRDIRECTIONUD_S);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, 4, SIG_BAC_SM_AIRDIRECTIONUD_C);
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, 5, SIG_BAC_SM_ROOMTEMP);
            }

            if (unit.Type == SmUnitType.IU)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, 6, SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_S);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, 6, SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_C);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, 6, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, 6, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C);
            }

            if (unit.Type == SmUnitType.IU)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, 7, SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_S);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, 7, SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_C);
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, 7, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_S);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, 7, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C);
            }

            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, 8, SIG_BAC_SM_DISCH_SETPOINT_CURRTEMP);
            }

            // Group numbers run 0 to 9 up to here. From the next call they come from constant
            // values: 10 and 11 for chiller errors, 12 filter sign, 13 filter reset, 14 comm
            // status, 15 RC restriction, 16 buzzer, 17 unit type, 18 hot-water on/off, 19
            // hot-water mode, 20 hot-water setpoint, and 21 to 25 for the water temperatures and
            // setpoints.
            mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, 9, SIG_BAC_SM_UNITERRORCODE);
            if (unit.Type == SmUnitType.CHILLER)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_SETPOINT_S, SIG_BAC_SM_ERROR_SLAVE_CHILLER);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_SETPOINT_C, SIG_BAC_SM_SLAVE_CHILLER_INERROR);
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_FANSPEED_S, SIG_BAC_SM_FILTERSIGN);
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_FANSPEED_C, SIG_BAC_SM_FILTERRESET);
            }
            mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_AIRDIRECTIONUD_S, SIG_BAC_SM_COMMSTATUS);
            mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_AIRDIRECTIONUD_C, SIG_BAC_SM_RCRESTRICTION_S);
            mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_AIRDIRECTIONUD_C, SIG_BAC_SM_RCRESTRICTION_C);
            if (unit.Type == SmUnitType.IU)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_ROOMTEMP, SIG_BAC_SM_BUZZERSOUND);
            }
            mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_S, SIG_BAC_SM_UNIT_TYPE);
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_C, SIG_BAC_SM_HOTWATER_ONOFF_S);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_C, SIG_BAC_SM_HOTWATER_ONOFF_C);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S, SIG_BAC_SM_HOTWATER_MODE_HEHT_S);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S, SIG_BAC_SM_HOTWATER_MODE_EHS_S);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S, SIG_BAC_SM_HOTWATER_MODE_HEHT_C);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S, SIG_BAC_SM_HOTWATER_MODE_EHT_C);
            }
            if (unit.Type == SmUnitType.HE)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C, SIG_BAC_SM_HOTWATER_SETPOINT_HE_S);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C, SIG_BAC_SM_HOTWATER_SETPOINT_HT_S);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C, SIG_BAC_SM_HOTWATER_SETPOINT_EHS_S);
            }
            if (unit.Type == SmUnitType.HE)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C, SIG_BAC_SM_HOTWATER_SETPOINT_HE_C);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C, SIG_BAC_SM_HOTWATER_SETPOINT_HT_C);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C, SIG_BAC_SM_HOTWATER_SETPOINT_EHS_C);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_S, SIG_BAC_SM_HOTWATER_CURRTEMP);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_C, SIG_BAC_SM_WATERIN_TEMP);
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_S, SIG_BAC_SM_WATEROUT_TEMP);
            }
            if (unit.Type == SmUnitType.HE)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C, SIG_BAC_SM_WATEROUT_SETPOINT_HE_S);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C, SIG_BAC_SM_WATEROUT_SETPOINT_HT_S);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C, SIG_BAC_SM_WATEROUT_SETPOINT_EHS_S);
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C, SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_S);
            }
            if (unit.Type == SmUnitType.HE)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C, SIG_BAC_SM_WATEROUT_SETPOINT_HE_C);
            }
            else if (unit.Type == SmUnitType.HT)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C, SIG_BAC_SM_WATEROUT_SETPOINT_HT_C);
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C, SIG_BAC_SM_WATEROUT_SETPOINT_EHS_C);
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C, SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_C);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_DISCH_SETPOINT_CURRTEMP, SIG_BAC_SM_WATEROUT_AVERAGE_TEMP);
            }
            // Ventilation rows take groups 26, 27 and 28, one per status and command pair.
            if (unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_UNITERRORCODE, SIG_BAC_SM_VENT_ONOFF_S);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_UNITERRORCODE, SIG_BAC_SM_VENT_ONOFF_C);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_ERROR_SLAVE_CHILLER, SIG_BAC_SM_VENT_MODE_S);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_ERROR_SLAVE_CHILLER, SIG_BAC_SM_VENT_MODE_C);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_SLAVE_CHILLER_INERROR, SIG_BAC_SM_VENT_FANSPEED_S);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_SLAVE_CHILLER_INERROR, SIG_BAC_SM_VENT_FANSPEED_C);
            }
            // The IU feature pairs take groups 33, 32 and 34, in that order.
            if (unit.Type == SmUnitType.IU)
            {
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_RCRESTRICTION_C, SIG_BAC_SM_WINDFREE_S);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_RCRESTRICTION_C, SIG_BAC_SM_WINDFREE_C);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_RCRESTRICTION_S, SIG_BAC_SM_AIRCLEAN_S);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_RCRESTRICTION_S, SIG_BAC_SM_AIRCLEAN_C);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_BUZZERSOUND, SIG_BAC_SM_360CST_S);
                mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, false, SIG_BAC_SM_BUZZERSOUND, SIG_BAC_SM_360CST_C);

            }
            if (mExternal.ConsumptionFunc.Enabled && unit.Type != SmUnitType.CHILLER)
            {
                int dec = mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? 2 : -1;
                // Consumption groups come from constants as well: 48, 47 and 46 in general mode.
                // Heating uses 42, 41, 40 and cooling 45, 44, 43.
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    // inverseDecimals with divType 2 pairs with the BACnet side's conversion ID 2,
                    // so kWh values get the decimal handling and Wh values do not.
                    mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_HOTWATER_CURRTEMP, SIG_BAC_SM_CONS_YESTERDAY, conversionID: dec, conversionInverted: true);
                    mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_HOTWATER_SETPOINT_EHS_C, SIG_BAC_SM_CONS_TODAY, conversionID: dec, conversionInverted: true);
                    mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_HOTWATER_SETPOINT_HT_C, SIG_BAC_SM_CONS_TOTAL, conversionID: dec, conversionInverted: true);
                }
                else
                {
                    mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_HOTWATER_SETPOINT_HE_S, SIG_BAC_SM_CONS_YESTERDAY_HEAT, conversionID: dec, conversionInverted: true);
                    mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_HOTWATER_MODE_EHT_C, SIG_BAC_SM_CONS_TODAY_HEAT, conversionID: dec, conversionInverted: true);
                    mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_HOTWATER_MODE_HEHT_C, SIG_BAC_SM_CONS_TOTAL_HEAT, conversionID: dec, conversionInverted: true);
                    mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_HOTWATER_SETPOINT_HE_C, SIG_BAC_SM_CONS_YESTERDAY_COOL, conversionID: dec, conversionInverted: true);
                    mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_HOTWATER_SETPOINT_EHS_S, SIG_BAC_SM_CONS_TODAY_COOL, conversionID: dec, conversionInverted: true);
                    mExternal.CreateSMObject(num_bac2, num_bac2++, unit.Index, false, true, true, SIG_BAC_SM_HOTWATER_SETPOINT_HT_S, SIG_BAC_SM_CONS_TOTAL_COOL, conversionID: dec, conversionInverted: true);
                }

            }

        }

        /// <summary>
        /// Creates the eight broadcast rows that act on all units. The count must equal
        /// GetSignalsToAddBroadcast. The last call in each pass does not increment, so exactly
        /// eight config IDs are used, from position to position+7.
        /// </summary>
        private void CreateSignalsWithParamsBroadcast(int position)
        {
            int num_bac2;
            if (position == -1)
            {
                num_bac2 = mInternal.BacObjects.Count;
            }
            else
            {
                num_bac2 = position;
            }
            var unitsType = SIG_BAC_SM_VENT_MODE_S;
            if (mExternal.TemperatureMode == SMTemperatureMode.FAHRENHEIT)
            {
                unitsType = SIG_BAC_SM_VENT_FANSPEED_S;
            }
            // Broadcast objects are flagged virtual and general and have no unit. Mode and fan
            // speed pass conversion IDs 0 and 1, like the unit mode and fan-speed commands, and
            // the setpoint takes the temperature units code.
            CreateSMBacNetObject(null, SIG_BAC_SM_GLOBAL_ONOFF, -1, num_bac2++, BacnetType.BO, true, -1, 2, true, true);
            CreateSMBacNetObject(null, SIG_BAC_SM_GLOBAL_MODE, -1, num_bac2++, BacnetType.MO, true, -1, 0, true, true, 0);
            CreateSMBacNetObject(null, SIG_BAC_SM_GLOBAL_FANSPEED, -1, num_bac2++, BacnetType.MO, true, -1, 1, true, true, 1);
            CreateSMBacNetObject(null, SIG_BAC_SM_GLOBAL_VANEPOS, -1, num_bac2++, BacnetType.BO, true, -1, 3, true, true);
            CreateSMBacNetObject(null, SIG_BAC_SM_GLOBAL_SETPOINT, -1, num_bac2++, BacnetType.AO, true, unitsType, 255, true, true);
            CreateSMBacNetObject(null, SIG_BAC_SM_GLOBAL_VENT, -1, num_bac2++, BacnetType.BO, true, -1, 2, true, true);
            CreateSMBacNetObject(null, SIG_BAC_SM_GLOBAL_HOTWATER, -1, num_bac2++, BacnetType.BO, true, -1, 2, true, true);
            // The OU addressing error is the only broadcast input. It has stateIndex -1, so it
            // does not take a state text from the table list.
            CreateSMBacNetObject(null, SIG_BAC_SM_GLOBAL_OU_ADDR_ERR, -1, num_bac2, BacnetType.BI, true, -1, -1, true, true);
            if (position == -1)
            {
                num_bac2 = mInternal.BacObjects.Count;
            }
            else
            {
                num_bac2 = position;
            }
            // SM broadcast objects use unit -1 and groups 1 to 7 in creation order. The OU
            // addressing error takes group 0.
            mExternal.CreateSMObject(num_bac2, num_bac2++, -1, true, true, false, 1, SIG_BAC_SM_GLOBAL_ONOFF);
            mExternal.CreateSMObject(num_bac2, num_bac2++, -1, true, true, false, 2, SIG_BAC_SM_GLOBAL_MODE);
            mExternal.CreateSMObject(num_bac2, num_bac2++, -1, true, true, false, 3, SIG_BAC_SM_GLOBAL_FANSPEED);
            mExternal.CreateSMObject(num_bac2, num_bac2++, -1, true, true, false, 4, SIG_BAC_SM_GLOBAL_VANEPOS);
            mExternal.CreateSMObject(num_bac2, num_bac2++, -1, true, true, false, 5, SIG_BAC_SM_GLOBAL_SETPOINT);
            mExternal.CreateSMObject(num_bac2, num_bac2++, -1, true, true, false, 6, SIG_BAC_SM_GLOBAL_VENT);
            mExternal.CreateSMObject(num_bac2, num_bac2++, -1, true, true, false, 7, SIG_BAC_SM_GLOBAL_HOTWATER);
            // Only this last external object is flagged as readable. The seven before it are
            // write-only broadcast commands.
            mExternal.CreateSMObject(num_bac2, num_bac2, -1, true, true, true, 0, SIG_BAC_SM_GLOBAL_OU_ADDR_ERR);
        }

        /// <summary>
        /// Names and instances are always computed with outdoor -1, so unit and broadcast objects
        /// never take the OU branches. Whether the object starts active comes from AddressesStorer,
        /// so the user's earlier on/off choice survives a rebuild.
        /// </summary>
        private void CreateSMBacNetObject(SMUnit unit, int idxSignal, int ouIndex, int idxConfigOffset, BacnetType type, bool enabled, int units, int stateIndex, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            // A null unit, as for broadcast rows, is looked up in the stored addresses with unit
            // -1.
            int idxUnit = unit != null ? unit.Index : -1;
            var actualEnabled = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, idxUnit, ouIndex, -1);
            // The config ID is passed twice, once for each of two index parameters. The name and
            // instance are computed with outdoor -1, while the allowed-values text uses ouIndex.
            mInternal.CreateBacNetObject(GetBACNameFromIndex(unit, idxSignal, -1), type, actualEnabled, units, stateIndex, -1, -1, idxConfigOffset, idxConfigOffset, isVirtual, true, GetBACInstanceFromSMUnit(unit, idxSignal, -1), -1, isGeneral, GetAllowedValues(isGeneral, ouIndex != -1, idxSignal, mExternal.TemperatureMode), conversionID, conversionInverted, -1);
        }

        private int GetBACInstanceFromSMUnit(SMUnit unit, int signalIndex = 0, int ouIndex = -1)
        {
            int idxUnit = unit != null ? unit.Index : -1;
            // In CUSTOM mode a user-stored address wins. Otherwise, and always in FIXED mode, the
            // number is computed.
            if (mInternal.InstanceMode == BacInstanceMode.CUSTOM && AddressesStorer.Contains(signalIndex, idxUnit, ouIndex, -1, true))
            {
                return Convert.ToInt32(AddressesStorer.GetAddress(signalIndex, idxUnit, ouIndex, -1, true));
            }
            else
            {
                if (unit != null)
                {
                    int signalPosition;
                    // Positions are small numbers counted per object type within a unit. Analog
                    // inputs, for example, run 0 setpoint, 1 room temperature, 2 and 3 discharge
                    // setpoints, 4 discharge temperature, 5 error code, 6 and 7 chiller errors,
                    // then 8 to 13 for hot-water and water values.
                    switch (signalIndex)
                    {
                        case SIG_BAC_SM_ONOFF_S:
                            signalPosition = 0;
                            break;
                        case SIG_BAC_SM_ONOFF_C:
                            signalPosition = 0;
                            break;
                        case SIG_BAC_SM_MODE_IUAHU_S:
                            signalPosition = 0;
                            break;
                        case SIG_BAC_SM_MODE_HE_S:
                            signalPosition = 0;
                            break;
                        case SIG_BAC_SM_MODE_EHSERVPLUS_S:
                            signalPosition = 0;
                            break;
                        case SIG_BAC_SM_MODE_CHL_S:
                            signalPosition = 0;
                            break;
                        case SIG_BAC_SM_MODE_IUAHU_C:
                            signalPosition = 0;
                            break;
                        case SIG_BAC_SM_MODE_HE_C:
                            signalPosition = 0;
                            break;
                        case SIG_BAC_SM_MODE_EHSERVPLUS_C:
                            signalPosition = 0;
                            break;
                        case SIG_BAC_SM_MODE_CHL_C:
                            signalPosition = 0;
                            break;
                        case SIG_BAC_SM_SETPOINT_S:
                            signalPosition = 0;
                            break;
                        case SIG_BAC_SM_SETPOINT_C:
                            signalPosition = 0;
                            break;
                        case SIG_BAC_SM_FANSPEED_S:
                            signalPosition = 1;
                            break;
                        case SIG_BAC_SM_FANSPEED_C:
                            signalPosition = 1;
                            break;
                        case SIG_BAC_SM_AIRDIRECTIONUD_S:
                            signalPosition = 1;
                            break;
                        case SIG_BAC_SM_AIRDIRECTIONUD_C:
                            signalPosition = 1;
                            break;
                        case SIG_BAC_SM_ROOMTEMP:
                            signalPosition = 1;
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_S:
                            signalPosition = 2;
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_C:
                            signalPosition = 1;
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S:
                            signalPosition = 2;
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C:
                            signalPosition = 1;
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_S:
                            signalPosition = 3;
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_C:
                            signalPosition = 2;
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_S:
                            signalPosition = 3;
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C:
                            signalPosition = 2;
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_CURRTEMP:
                            signalPosition = 4;
                            break;
                        case SIG_BAC_SM_UNITERRORCODE:
                            signalPosition = 5;
                            break;
                        case SIG_BAC_SM_ERROR_SLAVE_CHILLER:
                            signalPosition = 6;
                            break;
                        case SIG_BAC_SM_SLAVE_CHILLER_INERROR:
                            signalPosition = 7;
                            break;
                        case SIG_BAC_SM_FILTERSIGN:
                            signalPosition = 2;
                            break;
                        case SIG_BAC_SM_FILTERRESET:
                            signalPosition = 2;
                            break;
                        case SIG_BAC_SM_COMMSTATUS:
                            signalPosition = 2;
                            break;
                        case SIG_BAC_SM_RCRESTRICTION_S:
                            signalPosition = 3;
                            break;
                        case SIG_BAC_SM_RCRESTRICTION_C:
                            signalPosition = 3;
                            break;
                        case SIG_BAC_SM_BUZZERSOUND:
                            signalPosition = 4;
                            break;
                        case SIG_BAC_SM_UNIT_TYPE:
                            signalPosition = 3;
                            break;
                        case SIG_BAC_SM_HOTWATER_ONOFF_S:
                            signalPosition = 4;
                            break;
                        case SIG_BAC_SM_HOTWATER_ONOFF_C:
                            signalPosition = 5;
                            break;
                        case SIG_BAC_SM_HOTWATER_MODE_HEHT_S:
                            signalPosition = 4;
                            break;
                        case SIG_BAC_SM_HOTWATER_MODE_EHS_S:
                            signalPosition = 4;
                            break;
                        case SIG_BAC_SM_HOTWATER_MODE_HEHT_C:
                            signalPosition = 2;
                            break;
                        case SIG_BAC_SM_HOTWATER_MODE_EHT_C:
                            signalPosition = 2;
                            break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_HE_S:
                            signalPosition = 8;
                            break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_HT_S:
                            signalPosition = 8;
                            break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_EHS_S:
                            signalPosition = 8;
                            break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_HE_C:
                            signalPosition = 3;
                            break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_HT_C:
                            signalPosition = 3;
                            break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_EHS_C:
                            signalPosition = 3;
                            break;
                        case SIG_BAC_SM_HOTWATER_CURRTEMP:
                            signalPosition = 9;
                            break;
                        case SIG_BAC_SM_WATERIN_TEMP:
                            signalPosition = 10;
                            break;
                        case SIG_BAC_SM_WATEROUT_TEMP:
                            signalPosition = 11;
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_HE_S:
                            signalPosition = 12;
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_HT_S:
                            signalPosition = 12;
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_EHS_S:
                            signalPosition = 12;
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_S:
                            signalPosition = 12;
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_HE_C:
                            signalPosition = 4;
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_HT_C:
                            signalPosition = 4;
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_EHS_C:
                            signalPosition = 4;
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_C:
                            signalPosition = 4;
                            break;
                        case SIG_BAC_SM_WATEROUT_AVERAGE_TEMP:
                            signalPosition = 13;
                            break;
                        case SIG_BAC_SM_VENT_ONOFF_S:
                            signalPosition = 5;
                            break;
                        case SIG_BAC_SM_VENT_ONOFF_C:
                            signalPosition = 6;
                            break;
                        case SIG_BAC_SM_VENT_MODE_S:
                            signalPosition = 5;
                            break;
                        case SIG_BAC_SM_VENT_MODE_C:
                            signalPosition = 3;
                            break;
                        case SIG_BAC_SM_VENT_FANSPEED_S:
                            signalPosition = 6;
                            break;
                        case SIG_BAC_SM_VENT_FANSPEED_C:
                            signalPosition = 4;
                            break;
                        case SIG_BAC_SM_WINDFREE_S:
                            signalPosition = 6;
                            break;
                        case SIG_BAC_SM_WINDFREE_C:
                            signalPosition = 7;
                            break;
                        case SIG_BAC_SM_AIRCLEAN_S:
                            signalPosition = 7;
                            break;
                        case SIG_BAC_SM_AIRCLEAN_C:
                            signalPosition = 8;
                            break;
                        case SIG_BAC_SM_360CST_S:
                            signalPosition = 7;
                            break;
                        case SIG_BAC_SM_360CST_C:
                            signalPosition = 5;
                            break;
                        case SIG_BAC_SM_CONS_YESTERDAY:
                            signalPosition = 9;
                            break;
                        case SIG_BAC_SM_CONS_TODAY:
                            signalPosition = 10;
                            break;
                        case SIG_BAC_SM_CONS_TOTAL:
                            signalPosition = 11;
                            break;
                        case SIG_BAC_SM_CONS_YESTERDAY_HEAT:
                            signalPosition = 12;
                            break;
                        case SIG_BAC_SM_CONS_TODAY_HEAT:
                            signalPosition = 13;
                            break;
                        case SIG_BAC_SM_CONS_TOTAL_HEAT:
                            signalPosition = 14;
                            break;
                        case SIG_BAC_SM_CONS_YESTERDAY_COOL:
                            signalPosition = 15;
                            break;
                        case SIG_BAC_SM_CONS_TODAY_COOL:
                            signalPosition = 16;
                            break;
                        case SIG_BAC_SM_CONS_TOTAL_COOL:
                            signalPosition = 17;
                            break;
                        default:
                            signalPosition = 0;
                            break;
                    }
                    // HE, HT and EHS units already use AI positions 9 to 13 for water signals, so
                    // their consumption inputs move past them to positions 14 and up.
                    if (signalIndex >= SIG_BAC_SM_CONS_YESTERDAY && (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS))
                    {
                        // Example: consumption yesterday is position 9. On an IU at unit index 0
                        // the instance is 109. On an HE at the same index it becomes 14, giving
                        // 114.
                        signalPosition += 5;
                    }
                    // Fixed-mode instance: one hundred per unit (unit index plus one) plus a small
                    // position. Example: unit index 2 with room temperature (position 1) gives
                    // 301. Positions repeat across signals, but within one unit each repeat falls
                    // on a different object type, such as on/off status BI 0, command BO 0 and
                    // mode MI 0. The instance is therefore unique per type only as long as that
                    // pairing holds.
                    return ((unit.Index + 1) * 100) + signalPosition;
                }
                else
                {
                    // OU rows use their outdoor index directly as the instance. Broadcast rows use
                    // the small numbers below, again distinct only per object type.
                    if (ouIndex != -1)
                    {
                        // Example: the communication-error row of outdoor unit 2 gets instance 2.
                        return ouIndex;
                    }
                    switch (signalIndex)
                    {
                        case SIG_BAC_SM_GLOBAL_ONOFF:
                            return 0;
                        case SIG_BAC_SM_GLOBAL_MODE:
                            return 0;
                        case SIG_BAC_SM_GLOBAL_FANSPEED:
                            return 1;
                        case SIG_BAC_SM_GLOBAL_VANEPOS:
                            return 1;
                        case SIG_BAC_SM_GLOBAL_SETPOINT:
                            return 0;
                        case SIG_BAC_SM_GLOBAL_VENT:
                            return 2;
                        case SIG_BAC_SM_GLOBAL_HOTWATER:
                            return 3;
                        case SIG_BAC_SM_GLOBAL_OU_ADDR_ERR:
                            // The addressing error is the only broadcast input and gets instance
                            // 16.
                            return 16;
                    }
                    // Any other index without a unit falls back to instance 0.
                    return 0;

                }
            }
        }

        private string GetBACNameFromIndex(SMUnit unit, int signalSpecIndex, int outdoorIndex = -1)
        {
            if (unit != null)
            {
                // Prefix from outdoor and indoor numbers, two digits each. Example: outdoor 1 and
                // indoor 3 give "O01U03", so the setpoint status is "O01U03_Setpoint_S".
                string preTitle = "O" + unit.OutdoorUnit.ToString("00") + "U" + unit.IndoorUnit.ToString("00");
                switch (signalSpecIndex)
                {
                    case SIG_BAC_SM_ONOFF_S:
                        return preTitle + "_On/Off_S";
                    case SIG_BAC_SM_ONOFF_C:
                        return preTitle + "_On/Off_C";
                    case SIG_BAC_SM_MODE_IUAHU_S:
                        return preTitle + "_Mode IU/AHU_S";
                    case SIG_BAC_SM_MODE_HE_S:
                        return preTitle + "_Mode HE_S";
                    case SIG_BAC_SM_MODE_EHSERVPLUS_S:
                        return preTitle + "_Mode EHS/ERV+_S";
                    case SIG_BAC_SM_MODE_CHL_S:
                        return preTitle + "_Mode CHILLER_S";
                    case SIG_BAC_SM_MODE_IUAHU_C:
                        return preTitle + "_Mode IU/AHU_C";
                    case SIG_BAC_SM_MODE_HE_C:
                        return preTitle + "_Mode HE_C";
                    case SIG_BAC_SM_MODE_EHSERVPLUS_C:
                        return preTitle + "_Mode EHS/ERV+_C";
                    case SIG_BAC_SM_MODE_CHL_C:
                        return preTitle + "_Mode CHILLER_C";
                    case SIG_BAC_SM_SETPOINT_S:
                        return preTitle + "_Setpoint_S";
                    case SIG_BAC_SM_SETPOINT_C:
                        return preTitle + "_Setpoint_C";
                    case SIG_BAC_SM_FANSPEED_S:
                        return preTitle + "_FanSpeed_S";
                    case SIG_BAC_SM_FANSPEED_C:
                        return preTitle + "_FanSpeed_C";
                    case SIG_BAC_SM_AIRDIRECTIONUD_S:
                        return preTitle + "_Vane position swing_S";
                    case SIG_BAC_SM_AIRDIRECTIONUD_C:
                        return preTitle + "_Vane position swing_C";
                    case SIG_BAC_SM_ROOMTEMP:
                        return preTitle + "_Room_Temperature";
                    case SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_S:
                        return preTitle + "_Disch.Setpoint Cool IU_S";
                    case SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_C:
                        return preTitle + "_Disch.Setpoint Cool IU_C";
                    case SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S:
                        return preTitle + "_Disch.Setpoint Cool AHU_S";
                    case SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C:
                        return preTitle + "_Disch.Setpoint Cool AHU_C";
                    case SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_S:
                        return preTitle + "_Disch.Setpoint Heat IU_S";
                    case SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_C:
                        return preTitle + "_Disch.Setpoint Heat IU_C";
                    case SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_S:
                        return preTitle + "_Disch.Setpoint Heat AHU_S";
                    case SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C:
                        return preTitle + "_Disch.Setpoint Heat AHU_C";
                    case SIG_BAC_SM_DISCH_SETPOINT_CURRTEMP:
                        return preTitle + "_Disch. Current Temp.";
                    case SIG_BAC_SM_UNITERRORCODE:
                        return preTitle + "_Unit Error code";
                    case SIG_BAC_SM_ERROR_SLAVE_CHILLER:
                        return preTitle + "_Error Slave Chiller Unit";
                    case SIG_BAC_SM_SLAVE_CHILLER_INERROR:
                        return preTitle + "_Slave Chiller in Error";
                    case SIG_BAC_SM_FILTERSIGN:
                        return preTitle + "_FilterSign";
                    case SIG_BAC_SM_FILTERRESET:
                        return preTitle + "_FilterReset";
                    case SIG_BAC_SM_COMMSTATUS:
                        return preTitle + "_Communication Status";
                    case SIG_BAC_SM_RCRESTRICTION_S:
                        return preTitle + "_RC Restriction_S";
                    case SIG_BAC_SM_RCRESTRICTION_C:
                        return preTitle + "_RC Restriction_C";
                    case SIG_BAC_SM_BUZZERSOUND:
                        return preTitle + "_Buzzer Sound";
                    case SIG_BAC_SM_UNIT_TYPE:
                        return preTitle + "_Unit type";
                    case SIG_BAC_SM_HOTWATER_ONOFF_S:
                        return preTitle + "_HotWater On/Off_S";
                    case SIG_BAC_SM_HOTWATER_ONOFF_C:
                        return preTitle + "_HotWater On/Off_C";
                    case SIG_BAC_SM_HOTWATER_MODE_HEHT_S:
                        return preTitle + "_HotWater Mode HE/HT_S";
                    case SIG_BAC_SM_HOTWATER_MODE_EHS_S:
                        return preTitle + "_HotWater Mode EHS_S";
                    case SIG_BAC_SM_HOTWATER_MODE_HEHT_C:
                        return preTitle + "_HotWater Mode HE/HT_C";
                    case SIG_BAC_SM_HOTWATER_MODE_EHT_C:
                        return preTitle + "_HotWater Mode EHS_C";
                    case SIG_BAC_SM_HOTWATER_SETPOINT_HE_S:
                        return preTitle + "_HotWater Setpoint HE_S";
                    case SIG_BAC_SM_HOTWATER_SETPOINT_HT_S:
                        return preTitle + "_HotWater Setpoint HT_S";
                    case SIG_BAC_SM_HOTWATER_SETPOINT_EHS_S:
                        return preTitle + "_HotWater Setpoint EHS_S";
                    case SIG_BAC_SM_HOTWATER_SETPOINT_HE_C:
                        return preTitle + "_HotWater Setpoint HE_C";
                    case SIG_BAC_SM_HOTWATER_SETPOINT_HT_C:
                        return preTitle + "_HotWater Setpoint HT_C";
                    case SIG_BAC_SM_HOTWATER_SETPOINT_EHS_C:
                        return preTitle + "_HotWater Setpoint EHS_C";
                    case SIG_BAC_SM_HOTWATER_CURRTEMP:
                        return preTitle + "_HotWater Current Temp.";
                    case SIG_BAC_SM_WATERIN_TEMP:
                        return preTitle + "_WaterIn Temperature";
                    case SIG_BAC_SM_WATEROUT_TEMP:
                        return preTitle + "_WaterOut Temperature";
                    case SIG_BAC_SM_WATEROUT_SETPOINT_HE_S:
                        return preTitle + "_WaterOut Setpoint HE_S";
                    case SIG_BAC_SM_WATEROUT_SETPOINT_HT_S:
                        return preTitle + "_WaterOut Setpoint HT_S";
                    case SIG_BAC_SM_WATEROUT_SETPOINT_EHS_S:
                        return preTitle + "_WaterOut Setpoint EHS_S";
                    case SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_S:
                        return preTitle + "_WaterOut Setpoint CHILL_S";
                    case SIG_BAC_SM_WATEROUT_SETPOINT_HE_C:
                        return preTitle + "_WaterOut Setpoint HE_C";
                    case SIG_BAC_SM_WATEROUT_SETPOINT_HT_C:
                        return preTitle + "_WaterOut Setpoint HT_C";
                    case SIG_BAC_SM_WATEROUT_SETPOINT_EHS_C:
                        return preTitle + "_WaterOut Setpoint EHS_C";
                    case SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_C:
                        return preTitle + "_WaterOut Setpoint CHILL_C";
                    case SIG_BAC_SM_WATEROUT_AVERAGE_TEMP:
                        return preTitle + "_Water Out Average Temp.";
                    case SIG_BAC_SM_VENT_ONOFF_S:
                        return preTitle + "_Vent. On/Off_S";
                    case SIG_BAC_SM_VENT_ONOFF_C:
                        return preTitle + "_Vent. On/Off_C";
                    case SIG_BAC_SM_VENT_MODE_S:
                        return preTitle + "_Vent. Mode_S";
                    case SIG_BAC_SM_VENT_MODE_C:
                        return preTitle + "_Vent. Mode_C";
                    case SIG_BAC_SM_VENT_FANSPEED_S:
                        return preTitle + "_Vent. FanSpeed_S";
                    case SIG_BAC_SM_VENT_FANSPEED_C:
                        return preTitle + "_Vent. FanSpeed_C";
                    case SIG_BAC_SM_WINDFREE_S:
                        return preTitle + "_WindFree_S";
                    case SIG_BAC_SM_WINDFREE_C:
                        return preTitle + "_WindFree_C";
                    case SIG_BAC_SM_AIRCLEAN_S:
                        return preTitle + "_Air Clean_S";
                    case SIG_BAC_SM_AIRCLEAN_C:
                        return preTitle + "_Air Clean_C";
                    case SIG_BAC_SM_360CST_S:
                        return preTitle + "_360 CST Air Flow_S";
                    case SIG_BAC_SM_360CST_C:
                        return preTitle + "_360 CST Air Flow_C";
                    case SIG_BAC_SM_CONS_YESTERDAY:
                        return preTitle + "_Consumption Yesterday_S";
                    case SIG_BAC_SM_CONS_TODAY:
                        return preTitle + "_Consumption Today_S";
                    case SIG_BAC_SM_CONS_TOTAL:
                        return preTitle + "_Consumption Total_S";
                    case SIG_BAC_SM_CONS_YESTERDAY_HEAT:
                        return preTitle + "_Consumption Yesterday Heat_S";
                    case SIG_BAC_SM_CONS_TODAY_HEAT:
                        return preTitle + "_Consumption Today Heat_S";
                    case SIG_BAC_SM_CONS_TOTAL_HEAT:
                        return preTitle + "_Consumption Total Heat_S";
                    case SIG_BAC_SM_CONS_YESTERDAY_COOL:
                        return preTitle + "_Consumption Yesterday Cool_S";
                    case SIG_BAC_SM_CONS_TODAY_COOL:
                        return preTitle + "_Consumption Today Cool_S";
                    case SIG_BAC_SM_CONS_TOTAL_COOL:
                        return preTitle + "_Consumption Total Cool_S";
                }
            }
            else
            {
                // An OU row has no unit. Outdoor 2 gives "O02_Communication Error OU".
                if (outdoorIndex != -1)
                {
                    string preTitleOU = "O" + outdoorIndex.ToString("00");
                    switch (signalSpecIndex)
                    {
                        case SIG_BAC_SM_OU_COMMERR:
                            return preTitleOU + "_Communication Error OU";
                    }
                }
                else
                {
                    // Broadcast names are fixed and carry no prefix, so they stay the same
                    // whatever units are configured.
                    switch (signalSpecIndex)
                    {
                        case SIG_BAC_SM_GLOBAL_ONOFF:
                            return "On/Off (all units)";
                        case SIG_BAC_SM_GLOBAL_MODE:
                            return "Mode (all units)";
                        case SIG_BAC_SM_GLOBAL_FANSPEED:
                            return "FanSpeed (all units)";
                        case SIG_BAC_SM_GLOBAL_VANEPOS:
                            return "Vane position swing (all units)";
                        case SIG_BAC_SM_GLOBAL_SETPOINT:
                            return "Temperature Setpoint (all units)";
                        case SIG_BAC_SM_GLOBAL_VENT:
                            return "Vent. On/Off (all units)";
                        case SIG_BAC_SM_GLOBAL_HOTWATER:
                            return "Hot Water On/Off (all units)";
                        case SIG_BAC_SM_GLOBAL_OU_ADDR_ERR:
                            return "OU Addressing Error";
                    }
                }
            }
            // Unknown combinations yield an empty name. Several such rows would then collide in
            // CheckObjects' duplicate-name test.
            return "";
        }

        /// <summary>
        /// Counts the rows CreateSignalsWithParams will add for this unit, so CreateUnitSignals can
        /// shift later config IDs by that amount first. Each block mirrors a block there. Example:
        /// an IU with consumption off gives 30, and BASIC consumption adds 3 to make 33. A mismatch
        /// leaves gaps or overlapping config IDs after the sort.
        /// </summary>
        private int GetSignalsToAdd(SMUnit unit)
        {
            int internalSignals = 0;
            // Mirrors the non-ERV block: two on/off rows plus one status and one command. HT
            // matches no else-if, so it adds only the two on/off rows, as CreateSignalsWithParams
            // does.
            if (unit.Type != SmUnitType.ERV)
            {
                internalSignals++;
                internalSignals++;
                if (unit.Type == SmUnitType.IU)
                {
                    internalSignals++;
                }
                else if (unit.Type == SmUnitType.AHU)
                {
                    internalSignals++;
                }
                else if (unit.Type == SmUnitType.HE)
                {
                    internalSignals++;
                }
                else if (unit.Type == SmUnitType.EHS)
                {
                    internalSignals++;
                }
                else if (unit.Type == SmUnitType.ERV_PLUS)
                {
                    internalSignals++;
                }
                else if (unit.Type == SmUnitType.CHILLER)
                {
                    internalSignals++;
                }
                if (unit.Type == SmUnitType.IU)
                {
                    internalSignals++;
                }
                else if (unit.Type == SmUnitType.AHU)
                {
                    internalSignals++;
                }
                else if (unit.Type == SmUnitType.HE)
                {
                    internalSignals++;
                }
                else if (unit.Type == SmUnitType.EHS)
                {
                    internalSignals++;
                }
                else if (unit.Type == SmUnitType.ERV_PLUS)
                {
                    internalSignals++;
                }
                else if (unit.Type == SmUnitType.CHILLER)
                {
                    internalSignals++;
                }
            }
            // The IU blocks are counted in a different order from the one they are created in.
            // Only the total must match CreateSignalsWithParams.
            if (unit.Type == SmUnitType.IU)
            {
                internalSignals++;
                internalSignals++;
                internalSignals++;
                internalSignals++;
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED)
            {
                internalSignals++;
                internalSignals++;
            }
            // These six IU rows are the WindFree, Air Clean and 360 CST pairs, which are created
            // near the end of CreateSignalsWithParams.
            if (unit.Type == SmUnitType.IU)
            {
                internalSignals++;
                internalSignals++;
                internalSignals++;
                internalSignals++;
                internalSignals++;
                internalSignals++;
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.EHS && unit.TempSensor == SmTempSensor.ENABLED)
            {
                internalSignals++;
            }
            if (unit.Type == SmUnitType.IU)
            {
                internalSignals++;
                internalSignals++;
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                internalSignals++;
                internalSignals++;
            }
            if (unit.Type == SmUnitType.IU)
            {
                internalSignals++;
                internalSignals++;
            }
            else if (unit.Type == SmUnitType.AHU)
            {
                internalSignals++;
                internalSignals++;
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU)
            {
                internalSignals++;
            }
            // Error code, counted for every unit type.
            internalSignals++;
            if (unit.Type == SmUnitType.CHILLER)
            {
                internalSignals++;
                internalSignals++;
            }

            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.AHU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                internalSignals++;
            }
            if (unit.Type == SmUnitType.IU || unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                internalSignals++;
            }
            // Communication status and the two RC restriction rows, counted for every unit type.
            internalSignals++;
            internalSignals++;
            internalSignals++;
            if (unit.Type == SmUnitType.IU)
            {
                internalSignals++;
            }
            // Unit type, counted for every unit type. Worked totals without consumption: CHILLER
            // 14, HT 18, ERV 13.
            internalSignals++;
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                internalSignals++;
                internalSignals++;
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                internalSignals++;
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                internalSignals++;
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT)
            {
                internalSignals++;
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                internalSignals++;
            }
            if (unit.Type == SmUnitType.HE)
            {
                internalSignals++;
            }
            else if (unit.Type == SmUnitType.HT)
            {
                internalSignals++;
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                internalSignals++;
            }
            if (unit.Type == SmUnitType.HE)
            {
                internalSignals++;
            }
            else if (unit.Type == SmUnitType.HT)
            {
                internalSignals++;
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                internalSignals++;
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                internalSignals++;
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                internalSignals++;
            }
            if (unit.Type == SmUnitType.HE || unit.Type == SmUnitType.HT || unit.Type == SmUnitType.EHS)
            {
                internalSignals++;
            }
            if (unit.Type == SmUnitType.HE)
            {
                internalSignals++;
            }
            else if (unit.Type == SmUnitType.HT)
            {
                internalSignals++;
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                internalSignals++;
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                internalSignals++;
            }
            if (unit.Type == SmUnitType.HE)
            {
                internalSignals++;
            }
            else if (unit.Type == SmUnitType.HT)
            {
                internalSignals++;
            }
            else if (unit.Type == SmUnitType.EHS)
            {
                internalSignals++;
            }
            else if (unit.Type == SmUnitType.CHILLER)
            {
                internalSignals++;
                internalSignals++;
            }
            if (unit.Type == SmUnitType.ERV || unit.Type == SmUnitType.ERV_PLUS)
            {
                internalSignals++;
                internalSignals++;
                internalSignals++;
                internalSignals++;
                internalSignals++;
                internalSignals++;
            }
            // Same rule as the creation code: chillers are excluded, and the signal mode adds
            // either 3 or 6 rows.
            if (mExternal.ConsumptionFunc.Enabled && unit.Type != SmUnitType.CHILLER)
            {
                if (mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    internalSignals += 3;
                }
                else
                {
                    internalSignals += 6;
                }
            }
            return internalSignals;
        }

        /// <summary>
        /// Returns 0 when no row has a smaller UnitID, for example with an empty table. Otherwise
        /// it returns the last such ConfigID plus one. Example: if the highest ConfigID among units
        /// below 3 is 57, unit 3 starts at 58.
        /// </summary>
        private int CalculteIdToInsert(int selectedUnit)
        {
            // Broadcast and OU rows have UnitID -1, so for any unit index 0 or higher they always
            // count as earlier.
            var previousUnits = mExternal.SmObjects.Where(x => x.UnitID < selectedUnit).ToList();
            if (previousUnits.Count == 0)
            {
                return 0;
            }
            var unitFinal = new SMObject(previousUnits.OrderByDescending(x => x.ConfigID).First());
            return unitFinal.ConfigID + 1;
        }

        /// <summary>
        /// Keeps exactly one communication-error row per outdoor unit that has at least one enabled
        /// indoor unit. The old OU's row is removed only if no other enabled unit still uses it. A
        /// new row is created only if the current unit is enabled and no other enabled unit already
        /// uses the new OU.
        /// </summary>
        private void UpdateOUSignals(int oldOUIndex, int newOUIndex, int currentUnit)
        {
            bool isNeededToCreateNewOU = true;
            bool isNeededToDeleteOldOuSignals = true;
            // A disabled current unit never creates an OU row. It can still cause the old one to
            // be removed.
            if (!mExternal.UnitList[currentUnit].Enabled)
            {
                isNeededToCreateNewOU = false;
            }
            foreach (var unit in mExternal.UnitList)
            {
                // Only other enabled units can keep the old OU row alive or make a new one
                // unnecessary.
                if (unit.Index != currentUnit)
                {
                    if (unit.Enabled)
                    {
                        if (unit.OutdoorUnit == oldOUIndex)
                        {
                            isNeededToDeleteOldOuSignals = false;
                        }
                        if (unit.OutdoorUnit == newOUIndex)
                        {
                            isNeededToCreateNewOU = false;
                        }
                    }
                }
            }
            if (isNeededToDeleteOldOuSignals)
            {
                // Deleted in descending ConfigID order, because DeleteObject renumbers the rows
                // after each removal. Going from high to low keeps the remaining IDs valid.
                var ouObjectsToDelete = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid == oldOUIndex).ToList().OrderByDescending(x => x.ConfigID).ToList();
                foreach (var unit in ouObjectsToDelete)
                {
                    DeleteObject(unit.ConfigID);
                }
            }
            if (isNeededToCreateNewOU)
            {
                // OU rows are kept sorted by outdoor index, so the new one goes after the last row
                // of a lower OU. With none, it goes at config ID 8, right after the eight
                // broadcast rows.
                var groupList = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid != -1 && x.OUid < newOUIndex).ToList();
                if (groupList.Count > 0)
                {
                    var lastGroupObject = new SMObject(groupList.OrderByDescending(x => x.ConfigID).First());
                    CreateOUSignals(newOUIndex, lastGroupObject.ConfigID + 1);
                }
                else
                {
                    CreateOUSignals(newOUIndex, SIG_BAC_SM_GLOBAL_OU_ADDR_ERR + 1);
                }
            }
        }

        /// <summary>
        /// Opens one config ID at configIDOffset and creates the row there. Returns the next free
        /// ID.
        /// </summary>
        public int CreateOUSignals(int ouIndex, int configIDOffset)
        {
            int createdSignals = 1;
            // Shifts every row from configIDOffset onwards up by one, so the new pair takes that
            // free ID.
            mInternal.IncrementIdxConfig(configIDOffset - 1, createdSignals);
            mExternal.IncrementIdxConfig(configIDOffset - 1, createdSignals);
            CreateThisOUSignals(ouIndex, configIDOffset);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.SmObjects = mExternal.SmObjects.OrderBy(x => x.ConfigID).ToList();
            return configIDOffset + createdSignals;
        }

        /// <summary>
        /// Adds OU rows for each distinct outdoor index of the enabled units. Each position is
        /// found the same way as in UpdateOUSignals, so the order stays by outdoor index whatever
        /// the order of the list.
        /// </summary>
        private void InitializeOUSignals()
        {
            // Each outdoor index used by enabled units is created once. Disabled units do not
            // create OU rows.
            var outdoorIndexes = mExternal.UnitList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();
            for (int i = 0; i < outdoorIndexes.Count; i++)
            {
                var groupList = mExternal.SmObjects.Where(x => x.UnitID == -1 && x.OUid != -1 && x.OUid < outdoorIndexes[i]).ToList();
                if (groupList.Count > 0)
                {
                    var lastGroupObject = new SMObject(groupList.OrderByDescending(x => x.ConfigID).First());
                    CreateOUSignals(outdoorIndexes[i], lastGroupObject.ConfigID + 1);
                }
                else
                {
                    CreateOUSignals(outdoorIndexes[i], SIG_BAC_SM_GLOBAL_OU_ADDR_ERR + 1);
                }
            }
        }

        private void CreateThisOUSignals(int ouIndex, int configID = -1)
        {
            int num_bac2;
            if (configID == -1)
            {
                num_bac2 = mInternal.BacObjects.Count;
            }
            else
            {
                num_bac2 = configID;
            }
            // The OU row is created active no matter what AddressesStorer holds, unlike unit rows.
            // Its instance is the outdoor index and its allowed-values text is the OU one.
            mInternal.CreateBacNetObject(GetBACNameFromIndex(null, SIG_BAC_SM_OU_COMMERR, ouIndex), BacnetType.BI, true, -1, 255, -1, -1, num_bac2, num_bac2, true, true, GetBACInstanceFromSMUnit(null, SIG_BAC_SM_OU_COMMERR, ouIndex), -1, false, GetAllowedValues(false, true, SIG_BAC_SM_OU_COMMERR, mExternal.TemperatureMode), -1, false, -1);
            if (configID == -1)
            {
                num_bac2 = mExternal.SmObjects.Count;
            }
            else
            {
                num_bac2 = configID;
            }
            // The OU object is flagged both virtual and readable, and its internal counterpart is
            // a BI with no state text (255).
            mExternal.CreateSMObject(num_bac2, num_bac2, -1, true, true, true, 0, SIG_BAC_SM_OU_COMMERR, ouIndex);
        }

        /// <summary>
        /// BACnet columns come first. SM column indices are shifted by the BACnet column count, so
        /// they match their grid position.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            var res = new List<int>();
            int shift = 0;
            mInternal.GetVisibleColumns(res, shift);
            shift += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(res, shift);
            return res;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            var cols = new List<DataGridViewColumn>();
            // Conversion columns are added only when ConversionsEnabled returns true.
            if (ConversionsEnabled())
            {
                cols.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return cols;
        }

        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allow = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                allow = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                // The SM side receives the absolute grid column, not one shifted by the BACnet
                // column count. Columns past both sides allow multi-change.
                allow = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return allow;
        }

        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.SmObjects[objectId]))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the BACnet side checks values here. SM cells are checked through ValidateCell and
        /// CheckExternalRow.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex))
            {
                return false;
            }
            else
            {
                return true;
            }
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

        /// <summary>
        /// Updates the BBMD address on the BACnet side and always reports success.
        /// </summary>
        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            var objs = new SMObject(mExternal.SmObjects[objIndex]);
            // The SM tooltip is looked up by the object's group number (SignalIndex), through
            // JalvirixSM.
            return JalvirixSM.GetSignalAllowedValues(objs.SignalIndex, objs.OUid, objs.UnitID, this.mExternal.TemperatureMode);
        }

        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            var objs = new SMObject(mExternal.SmObjects[objIndex]);
            var objb = new BACNetSrvObject(mInternal.BacObjects[objIndex]);
            // The BACnet tooltip uses the spec index and this class's own table. The OU flag comes
            // from the paired SM object.
            return GetAllowedValues(objb.IsGeneral, objs.OUid != -1, objs.SignalSpecIndex, this.mExternal.TemperatureMode);
        }

        private string GetAllowedValues(bool isGeneral, bool isOU, int signalSpecIndex, SMTemperatureMode tempMode)
        {
            if (isGeneral)
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_SM_GLOBAL_ONOFF:
                        return "0-Off,1-On";
                    case SIG_BAC_SM_GLOBAL_MODE:
                        return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto,6-Cool Storage,7-Heat Storage";
                    case SIG_BAC_SM_GLOBAL_FANSPEED:
                        return "1-Low,2-Mid,3-High,4-Auto";
                    case SIG_BAC_SM_GLOBAL_VANEPOS:
                        return "0-Swing Off, 1-Swing On";
                    case SIG_BAC_SM_GLOBAL_SETPOINT:
                        // A temperature mode other than the two handled here falls through to the
                        // empty text at the end.
                        switch (tempMode)
                        {
                            case SMTemperatureMode.CELSIUS:
                                return "Cool:18..30 ºC; Heat:16..30 ºC";
                            case SMTemperatureMode.FAHRENHEIT:
                                return "Cool:64,4..86 ºF; Heat:60,8..86 ºF";
                        }
                        break;
                    case SIG_BAC_SM_GLOBAL_VENT:
                        return "0-Off, 1-On";
                    case SIG_BAC_SM_GLOBAL_HOTWATER:
                        return "0-Off, 1-On";
                    case SIG_BAC_SM_GLOBAL_OU_ADDR_ERR:
                        return "0-OU Addressing OK; 1-Manual Addr in OU required";
                }
            }
            else
            {
                if (isOU)
                {
                    // Every OU row gets the same two-state text, whatever its spec index.
                    return "0-No error,1-Error";
                }
                else
                {
                    switch (signalSpecIndex)
                    {
                        case SIG_BAC_SM_ONOFF_S:
                            return "0-Off,1-On";
                        case SIG_BAC_SM_ONOFF_C:
                            return "0-Off,1-On";
                        case SIG_BAC_SM_MODE_IUAHU_S:
                            return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto";
                        case SIG_BAC_SM_MODE_IUAHU_C:
                            return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto";
                        case SIG_BAC_SM_MODE_HE_S:
                            return "1-Heat,2-Cool";
                        case SIG_BAC_SM_MODE_HE_C:
                            return "1-Heat,2-Cool";
                        case SIG_BAC_SM_MODE_EHSERVPLUS_S:
                            return "1-Heat,2-Cool,5-Auto";
                        case SIG_BAC_SM_MODE_EHSERVPLUS_C:
                            return "1-Heat,2-Cool,5-Auto";
                        case SIG_BAC_SM_MODE_CHL_S:
                            return "1-Heat,2-Cool,6-Cool Storage,7-Heat Storage";
                        case SIG_BAC_SM_MODE_CHL_C:
                            return "1-Heat,2-Cool,6-Cool Storage,7-Heat Storage";
                        case SIG_BAC_SM_SETPOINT_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "Cool: 18..30 ºC; Heat: 16..30 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "Cool: 64,4..86 ºF; Heat: 60,8..86 ºF";
                            }
                            break;
                        case SIG_BAC_SM_SETPOINT_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "Cool: 18..30 ºC; Heat: 16..30 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "Cool: 64,4..86 ºF; Heat: 60,8..86 ºF";
                            }
                            break;
                        case SIG_BAC_SM_FANSPEED_S:
                            return "1-Low,2-Mid,3-High,4-Auto";
                        case SIG_BAC_SM_FANSPEED_C:
                            return "1-Low,2-Mid,3-High,4-Auto";
                        case SIG_BAC_SM_AIRDIRECTIONUD_S:
                            return "0-Swing Off, 1-Swing On";
                        case SIG_BAC_SM_AIRDIRECTIONUD_C:
                            return "0-Swing Off, 1-Swing On";
                        case SIG_BAC_SM_ROOMTEMP:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return " -41..100 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return " -41,8..212 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "8..18 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "46,4..64,4 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_COOL_IU_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "8..18 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "46,4..64,4 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "8..25 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "46,4..77 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_COOL_AHU_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "8..25 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "46,4..77 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "30..43 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "86..109,4 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_HEAT_IU_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "30..43 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "86..109,4 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "18..43 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "64,4..109,4 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_HEAT_AHU_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "18..43 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "64,4..109,4 ºF";
                            }
                            break;
                        case SIG_BAC_SM_DISCH_SETPOINT_CURRTEMP:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "ºF";
                            }
                            break;
                        case SIG_BAC_SM_UNITERRORCODE:
                            return "0-No Error,X-Error (100..999)";
                        case SIG_BAC_SM_ERROR_SLAVE_CHILLER:
                            return "0-No error,X-Error (100..999)";
                        case SIG_BAC_SM_SLAVE_CHILLER_INERROR:
                            return "bX: 1-Error in Unit X (b15..b0)";
                        case SIG_BAC_SM_FILTERSIGN:
                            return "0-Normal, 1-Alarm";
                        case SIG_BAC_SM_FILTERRESET:
                            return "0-No reset,1-Reset";
                        case SIG_BAC_SM_COMMSTATUS:
                            return "b0-Exist,b1-Ready,b2-Data updated,b3-Type OK";
                        case SIG_BAC_SM_RCRESTRICTION_S:
                            return "0-No restriction,1-Restriction";
                        case SIG_BAC_SM_RCRESTRICTION_C:
                            return "0-No restriction,1-Restriction";
                        case SIG_BAC_SM_BUZZERSOUND:
                            return "0-Buzzer On,1-Buzzer Off";
                        case SIG_BAC_SM_UNIT_TYPE:
                            return "1:Not Defined,2-IU,3-HE,4-HT,5-AHU,6-ERV,7-ERV+,8-EHS,9-CHILLER";
                        case SIG_BAC_SM_HOTWATER_ONOFF_S:
                            return "0-Off,1-On";
                        case SIG_BAC_SM_HOTWATER_ONOFF_C:
                            return "0-Off,1-On";
                        case SIG_BAC_SM_HOTWATER_MODE_HEHT_S:
                            return "1-Eco;2-Standb.;3-Power";
                        case SIG_BAC_SM_HOTWATER_MODE_EHS_S:
                            return "1-Eco;2-Standb.;3-Power;4-Force";
                        case SIG_BAC_SM_HOTWATER_MODE_HEHT_C:
                            return "1-Eco;2-Standb.;3-Power";
                        case SIG_BAC_SM_HOTWATER_MODE_EHT_C:
                            return "1-Eco;2-Standb.;3-Power;4-Force";
                        case SIG_BAC_SM_HOTWATER_SETPOINT_HE_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "30..75 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "86..167 ºF";
                            }
                            break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_HT_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "35..75 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "95..167 ºF";
                            }
                            break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_EHS_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "30..70 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "86..158 ºF";
                            }
                            break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_HE_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "30..75 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "86..167 ºF";
                            }
                            break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_HT_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "35..75 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "95..167 ºF";
                            }
                            break;
                        case SIG_BAC_SM_HOTWATER_SETPOINT_EHS_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "30..70 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "86..158 ºF";
                            }
                            break;
                        case SIG_BAC_SM_HOTWATER_CURRTEMP:
                        case SIG_BAC_SM_WATERIN_TEMP:
                        case SIG_BAC_SM_WATEROUT_TEMP:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "ºF";
                            }
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_HE_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "Cool (5..25 ºC) Heat(15..50 ºC)";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "Cool (41..77 ºF) Heat(59..122 ºF)";
                            }
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_HT_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "25..80 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "77..176 ºF";
                            }
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_EHS_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "Cool(5..25 ºC) Heat(15..55ºC) ";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "Cool(41..77 ºF) Heat(59..131ºF) ";
                            }
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_S:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "CHILLER-Cool/Cool Storage (-10..25ºC) CHILLER-Heat/Hot Water (25..55ºC)";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "CHILLER-Cool/Cool Storage (14..77ºF) CHILLER-Heat/Hot Water (77..131ºF)";
                            }
                            break;

                        case SIG_BAC_SM_WATEROUT_SETPOINT_HE_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "Cool (5..25 ºC) Heat(15..50 ºC)";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "Cool (41..77 ºF) Heat(59..122 ºF)";
                            }
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_HT_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "25..80 ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "77..176 ºF";
                            }
                            break;
                        case SIG_BAC_SM_WATEROUT_SETPOINT_EHS_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "Cool(5..25 ºC) Heat(15..55ºC)";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "Cool(41..77 ºF) Heat(59..131ºF)";
                            }
                            break;

                        case SIG_BAC_SM_WATEROUT_SETPOINT_CHILL_C:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "CHILLER-Cool/Cool Storage (-10..25ºC) CHILLER-Heat/Hot Water (25..55ºC)";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "CHILLER-Cool/Cool Storage (14..77ºF) CHILLER-Heat/Hot Water (77..131ºF)";
                            }
                            break;
                        case SIG_BAC_SM_WATEROUT_AVERAGE_TEMP:
                            switch (tempMode)
                            {
                                case SMTemperatureMode.CELSIUS:
                                    return "ºC";
                                case SMTemperatureMode.FAHRENHEIT:
                                    return "ºF";
                            }
                            break;
                        case SIG_BAC_SM_VENT_ONOFF_S:
                            return "0-Off,1-On";
                        case SIG_BAC_SM_VENT_ONOFF_C:
                            return "0-Off,1-On";
                        case SIG_BAC_SM_VENT_MODE_S:
                            return "1-Bypass,2-HeatEx,3-Sleep,4-Auto";
                        case SIG_BAC_SM_VENT_MODE_C:
                            return "1-Bypass,2-HeatEx,3-Sleep,4-Auto";
                        case SIG_BAC_SM_VENT_FANSPEED_S:
                            return "1-Low,2-High,3-Turbo";
                        case SIG_BAC_SM_VENT_FANSPEED_C:
                            return "1-Low,2-High,3-Turbo";
                        case SIG_BAC_SM_WINDFREE_S:
                            return "0-Disable,1-Enable";
                        case SIG_BAC_SM_WINDFREE_C:
                            return "0-Disable,1-Enable";
                        case SIG_BAC_SM_AIRCLEAN_S:
                            return "0-Disable,1-Enable";
                        case SIG_BAC_SM_AIRCLEAN_C:
                            return "0-Disable,1-Enable";
                        case SIG_BAC_SM_360CST_S:
                            return "1-Spot,2-Mid,3-Wide,4-Swing";
                        case SIG_BAC_SM_360CST_C:
                            return "1-Spot,2-Mid,3-Wide,4-Swing";
                        case SIG_BAC_SM_CONS_YESTERDAY:
                        case SIG_BAC_SM_CONS_TODAY:
                        case SIG_BAC_SM_CONS_TOTAL:
                        case SIG_BAC_SM_CONS_YESTERDAY_HEAT:
                        case SIG_BAC_SM_CONS_TODAY_HEAT:
                        case SIG_BAC_SM_CONS_TOTAL_HEAT:
                        case SIG_BAC_SM_CONS_YESTERDAY_COOL:
                        case SIG_BAC_SM_CONS_TODAY_COOL:
                        case SIG_BAC_SM_CONS_TOTAL_COOL:
                            // The unit text follows the current consumption setting each time it
                            // is asked for, not the setting when the object was created.
                            if (mExternal.ConsumptionFunc.Units == MeterUnits.KWH)
                                return "kWh";
                            else
                                return "Wh";
                    }
                }
            }
            return "";
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion()) return true;
            return false;
        }

        /// <summary>
        /// Conversions and state texts are recreated first, because the rebuilt objects refer to
        /// them by index.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();
            InitializeStateTexts();
            // Snapshots of both lists, taken before the rebuild replaces them, so user settings
            // can be matched back afterwards.
            var bo = mInternal.BacObjects.ToList();
            var so = mExternal.SmObjects.ToList();
            InitializeUnits(mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            RestoreUserConfig(bo, so);
        }

        /// <summary>
        /// The same rebuild as RecreateSignals, without resetting conversions and state texts.
        /// </summary>
        private void InitializeAndRestore()
        {
            var bo = mInternal.BacObjects.ToList();
            var so = mExternal.SmObjects.ToList();
            InitializeUnits(mExternal.UnitList, new EventArgs());
            InitializeBroadcastSignals();
            RestoreUserConfig(bo, so);
        }

        /// <summary>
        /// Matches old and new rows by unit, OU, spec index and signal index, not by position,
        /// because rows may have moved. Rows that no longer exist are dropped. Only the
        /// user-editable fields are copied; instance and type come from the rebuild.
        /// </summary>
        private void RestoreUserConfig(List<BACNetSrvObject> _userBACObjects, List<SMObject> _userSMObjects)
        {
            // Old BACnet and SM entries are read at the same position i, so the snapshots must
            // have been aligned when taken.
            for (int i = 0; i < _userBACObjects.Count; i++)
            {
                // FindIndex returns the first match or -1. A row whose signal no longer exists
                // gets -1 and its old settings are dropped.
                var newIndex = mExternal.SmObjects.FindIndex(x => x.UnitID == _userSMObjects[i].UnitID && x.OUid == _userSMObjects[i].OUid && x.SignalSpecIndex == _userSMObjects[i].SignalSpecIndex && x.SignalIndex == _userSMObjects[i].SignalIndex);
                if (newIndex != -1)
                {
                    var newObj = new BACNetSrvObject(mInternal.BacObjects[newIndex]);
                    newObj.Active = _userBACObjects[i].Active;
                    newObj.Name = _userBACObjects[i].Name;
                    newObj.RelinquishDefault = _userBACObjects[i].RelinquishDefault;
                    newObj.Cov = _userBACObjects[i].Cov;
                    newObj.NcConfig = _userBACObjects[i].NcConfig;
                    mInternal.BacObjects[newIndex] = newObj;
                }
            }
        }

        public void InitializeConversions()
        {
            // Operation IDs 0 to 3 are created in order, so each ID equals its position in the
            // list.
            this.mOperations.Clear();
            this.mFilters.Clear();
            // Operation IDs 0 to 3. ID 2 is the one the kWh consumption objects use.
            this.mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            this.mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 0, 0, 0));
            this.mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.ARITH, 3, 1, 0, 0));
            this.mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.ARITH, -3, 1, 0, 0));
            this.mRemappings.Clear();
            // Lookup tables of seven and four entries, with the given input and output values.
            // Their indices 0 and 1 are the conversion IDs the mode and fan-speed commands use.
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(0, 7, 0, 0, new float[] { 0, 1, 2, 3, 4, 5, 6 }, new float[] { 1, 4, 3, 2, 0, 5, 6 }));
            this.mRemappings.Add(JalvirixConversion.CreateRemapping(1, 4, 0, 0, new float[] { 0, 1, 2, 3 }, new float[] { 1, 2, 3, 0 }));
        }

        private void InitializeStateTexts()
        {
            mInternal.MultiStateValues.Clear();
            mInternal.BinaryStateValues.Clear();
            // The order of these tables fixes their index, and the stateIndex arguments in the
            // creation code rely on it. Append new tables rather than inserting them.
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(0, 7, new string[] { "Heat", "Cool", "Fan", "Dry", "Auto", "Cool Storage", "Hot Water" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(1, 4, new string[] { "Low", "Mid", "High", "Auto" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(2, 9, new string[] { "Not Defined", "IU", "HE", "HT", "AHU", "ERV", "ERV+", "EHS", "CHILLER" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(3, 3, new string[] { "Eco", "Standby", "Power" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(4, 4, new string[] { "Eco", "Standby", "Power", "Force" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(5, 4, new string[] { "Bypass", "HeatEx", "Sleep", "Auto" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(6, 3, new string[] { "Low", "High", "Turbo" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(7, 16, new string[] { "/-/-/-/-", "/-/-/-/EXST", "/-/-/RDY/-", "/-/-/RDY/EXST", "/-/DTUP/-/-", "/-/DTUP/-/EXST", "/-/DTUP/RDY/-", "/-/DTUP/RDY/EXST", "/TPOK/-/-/-", "/TPOK/-/-/EXST", "/TPOK/-/RDY/-", "/TPOK/-/RDY/EXST", "/TPOK/DTUP/-/-", "/TPOK/DTUP/-/EXST", "/TPOK/DTUP/RDY/-", "/TPOK/DTUP/RDY/EXST" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(8, 7, new string[] { "Heat", "Cool", "-", "-", "-", "-", "-" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(9, 7, new string[] { "Heat", "Cool", "-", "-", "Auto", "-", "-" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(10, 7, new string[] { "Heat", "Cool", "-", "-", "-", "Cool Storage", "Hot Water" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(11, 7, new string[] { "Heat", "Cool", "Fan", "Dry", "Auto", "-", "-" }));

            // Binary tables 0 to 7. Their position is the stateIndex used by binary objects, such
            // as 2 for on/off and 3 for swing.
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(0, "No Error", "Error"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(1, "OU Addressing OK", "Man. Addr in OU required"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(2, "Off", "On"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(3, "Swing Off", "Swing On"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(4, "Normal", "Alarm"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(5, "No Reset", "Reset"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(6, "No Restriction", "Restriction"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(7, "Buzzer On", "Buzzer OFF"));
        }

        /// <summary>
        /// Draws a border where the unit or OU changes between the two rows. The index one past the
        /// end never gets one.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.SmObjects.Count)
                {
                    return false;
                }
                // Example: the last row of unit 0 followed by the first row of unit 1 gets a
                // border. Rows of the same unit and OU do not.
                if (mExternal.SmObjects[objIndex].UnitID != mExternal.SmObjects[lastIndex].UnitID || mExternal.SmObjects[objIndex].OUid != mExternal.SmObjects[lastIndex].OUid)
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

        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation rowVal;
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rowVal);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                // External validation gets a column index relative to the external columns.
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rowVal);
            }
            else return true;
        }

        /// <summary>
        /// Only the BACnet side adds worksheets to the Excel export.
        /// </summary>
        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            mInternal.GetExcelSheet(_workBookClosed);
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                // When hiding is on, a row is shown only if its device is enabled and its object
                // is active.
                row.Visible = mExternal.IsEnabledDevice(mExternal.SmObjects[objCfgId]) && mInternal.BacObjects[objCfgId].Active;
            }
            else
            {
                row.Visible = true;
            }
        }

        public override void SetValidPasswordsTest()
        {
            mInternal.Password = "admin";
        }

        /// <summary>
        /// True only when consumption is enabled and restarting consumption is allowed.
        /// </summary>
        internal override bool GetEnabledResetConsumptions()
        {
            return mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.EnableRestartConsumption;
        }

        public override bool HasGatewayImage { get { return true; } }
        public override bool HasModelSelector { get { return true; } }
        public override bool HasGatewayInformation { get { return true; } }
        public override bool HasSupportedLicenses { get { return true; } }
        public override bool HasSupportedOrderCodes { get { return true; } }
        /// <summary>
        /// No image path is given.
        /// </summary>
        public override string GetImagePath { get { return null; } }

        public override string[] GetInformationGateway { get { return new string[] { "*Some extra features are only available for S700 products" }; } }

        /// <summary>
        /// Licence options come from the SM side for the platform this project uses.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000", "IN770SAMXXSO000", "IN770SAM00SO000", "IN770SAM00MO000" };
        }

        /// <summary>
        /// Licence 1 gives "Small", 2 "Medium" and 4 "XXS". Any other number, -1 included, and any
        /// text that does not parse are returned unchanged.
        /// </summary>
        internal static string GetLicenseString(string appLicense)
        {
            if (int.TryParse(appLicense, out int limit))
            {
                switch (limit)
                {
                    case 1:
                        return "Small";
                    case 2:
                        return "Medium";
                    case 4:
                        return "XXS";
                }
            }
            return appLicense;
        }
    }
}
