/*
 * Couples a BACnet server protocol (mInternal) with a PA line protocol (mExternal) as one gateway
 * project. BacObjects and PaObjects are kept as parallel lists in which the list index, the
 * ConfigID and the grid row all describe the same signal. Form events for lines, units, occupancy,
 * consumption, temperature mode and the temperature sensor delete and regenerate blocks of global,
 * outdoor-unit and indoor-unit objects. Each block is inserted at a position from GetIdToInsert,
 * later ConfigIDs are shifted, and both lists are re-sorted. Names, BACnet instances and
 * allowed-value texts are derived from each signal's line, unit, OU and signal ids, while
 * AddressesStorer and RestoreUserConfig carry user edits across regeneration. Before XBL
 * generation PreXBLActions builds sorted enabled lists and cross-links their ids, optionally
 * adding an extra MBM node for consumption, and PostXBLActions puts the configuration order back.
 */
using ClosedXML.Excel;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.PA;
using QuameTix.Protocols.PA.Models;
using QuameTix.Projects.Internal_BAC;
using QuameTix.Properties;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QuameTix.JalvirixUtils;
using QuameTix.Enums;
using Resources = QuameTix.Properties.Resources;

namespace QuameTix.Projects
{
    /// <summary>
    /// Definition of Jalvirix PAcon project object
    /// </summary>
    public class JalvirixProjectBACnetPA : IntesisProject
    {
        #region signalconstants

        //GLOBAL
        private const int SIG_BAC_PA_GLOBAL_OCC_COOLSETP = 0;
        /// <summary>
        /// The global ids 0–10 describe signals tied to no line, unit or outdoor unit, and ids 0–5
        /// are only created while occupancy is enabled. The global, outdoor-unit and unit id sets
        /// reuse the same integers. A SignalSpecIndex therefore only has meaning together with the
        /// object's LineIndex, UnitID and OuID, which is why every switch over these ids first
        /// decides which group the object belongs to.
        /// </summary>
        private const int SIG_BAC_PA_GLOBAL_OCC_HEATSETP = 1;
        private const int SIG_BAC_PA_GLOBAL_UNOCC_COOLSETP = 2;
        private const int SIG_BAC_PA_GLOBAL_UNOCC_HEATSETP = 3;
        private const int SIG_BAC_PA_GLOBAL_OCC_CONTCHECK = 4;
        private const int SIG_BAC_PA_GLOBAL_OCC_DEADBAND = 5;
        private const int SIG_BAC_PA_GLOBAL_ONOFF = 6;
        private const int SIG_BAC_PA_GLOBAL_MODE = 7;
        private const int SIG_BAC_PA_GLOBAL_FANSPEED = 8;
        private const int SIG_BAC_PA_GLOBAL_VANEPOS = 9;
        private const int SIG_BAC_PA_GLOBAL_SETPOINT = 10;

        //OU
        private const int SIG_BAC_PA_OU_COMMERROR_S = 0;
        /// <summary>
        /// Outdoor-unit ids 0–7. CreateThisOUSignals creates them in the order communication error,
        /// demand limit status, demand limit command, high pressure, low pressure and working time
        /// 1, with working times 2 and 3 added only for non-PAC blocks, so the numeric order here
        /// is not the row order.
        /// </summary>
        private const int SIG_BAC_PA_OU_DEMANDLIMIT_S = 1;
        private const int SIG_BAC_PA_OU_HIGHPRESSURE_S = 2;
        private const int SIG_BAC_PA_OU_LOWPRESSURE_S = 3;
        private const int SIG_BAC_PA_OU_WORKINGTIME1_S = 4;
        private const int SIG_BAC_PA_OU_WORKINGTIME2_S = 5;
        private const int SIG_BAC_PA_OU_WORKINGTIME3_S = 6;
        private const int SIG_BAC_PA_OU_DEMANDLIMIT_C = 7;

        //UNIT
        private const int SIG_BAC_PA_ONOFF_S = 0;
        /// <summary>
        /// Indoor-unit ids, where an _S and _C pair is the status and command object of the same
        /// quantity. IsExternalSignalReadable treats the _C ids and BAC_TEMP_AMB as write-only. The
        /// values are also used as counts: SIG_BAC_PA_OCCUPANCY_S (38) equals the number of objects
        /// CreateSignalsWithParams makes for a non-PAC unit before the optional sensor, occupancy
        /// and consumption objects, and SIG_BAC_PA_ALLOW_MODE_S (33) equals that number for a PAC
        /// unit, which lacks the five discharge objects.
        /// </summary>
        private const int SIG_BAC_PA_ONOFF_C = 1;
        private const int SIG_BAC_PA_MODE_S = 2;
        private const int SIG_BAC_PA_MODE_C = 3;
        private const int SIG_BAC_PA_SETPOINT_S = 4;
        private const int SIG_BAC_PA_SETPOINT_C = 5;
        private const int SIG_BAC_PA_FANSPEED_S = 6;
        private const int SIG_BAC_PA_FANSPEED_C = 7;
        private const int SIG_BAC_PA_VANEPOS_S = 8;
        private const int SIG_BAC_PA_VANEPOS_C = 9;
        private const int SIG_BAC_PA_ROOMTEMP_S = 10;
        private const int SIG_BAC_PA_REMOTECONTROL_S = 11;
        private const int SIG_BAC_PA_REMOTECONTROL_C = 12;
        private const int SIG_BAC_PA_DISCH_SETP_COOL_S = 13;
        private const int SIG_BAC_PA_DISCH_SETP_COOL_C = 14;
        private const int SIG_BAC_PA_DISCH_SETP_HEAT_S = 15;
        private const int SIG_BAC_PA_DISCH_SETP_HEAT_C = 16;
        private const int SIG_BAC_PA_DISCH_CURRTEMP_S = 17;
        private const int SIG_BAC_PA_HEAT_EXCHANGTEMP_S = 18;
        private const int SIG_BAC_PA_HEAT_SETP_UPLIMIT_S = 19;
        private const int SIG_BAC_PA_HEAT_SETP_LOWLIMIT_S = 20;
        private const int SIG_BAC_PA_COOL_SETP_UPLIMIT_S = 21;
        private const int SIG_BAC_PA_COOL_SETP_LOWLIMIT_S = 22;
        private const int SIG_BAC_PA_DRY_SETP_UPLIMIT_S = 23;
        private const int SIG_BAC_PA_DRY_SETP_LOWLIMIT_S = 24;
        private const int SIG_BAC_PA_AUTO_SETP_UPLIMIT_S = 25;
        private const int SIG_BAC_PA_AUTO_SETP_LOWLIMIT_S = 26;
        private const int SIG_BAC_PA_UNIT_ERRORCODE_S = 27;
        private const int SIG_BAC_PA_FILTERSIGN_S = 28;
        private const int SIG_BAC_PA_FILTERRESET_C = 29;
        private const int SIG_BAC_PA_COMMERROR_S = 30;
        private const int SIG_BAC_PA_ALLOW_ONOFF_S = 31;
        private const int SIG_BAC_PA_ALLOW_ONOFF_C = 32;
        private const int SIG_BAC_PA_ALLOW_MODE_S = 33;
        private const int SIG_BAC_PA_ALLOW_MODE_C = 34;
        private const int SIG_BAC_PA_ALLOW_SETPOINT_S = 35;
        private const int SIG_BAC_PA_ALLOW_SETPOINT_C = 36;
        private const int SIG_BAC_PA_UNITTYPE_S = 37;
        private const int SIG_BAC_PA_OCCUPANCY_S = 38;
        private const int SIG_BAC_PA_OCCUPANCY_C = 39;
        private const int SIG_BAC_PA_BAC_TEMP_AMB = 40;

        /// <summary>
        /// The consumption ids follow the unit list. Their three objects exist only while the
        /// consumption function is enabled, and GetSignalsToAdd adds 3 for them; they take instance
        /// multipliers 15–17 among the unit's analog inputs.
        /// </summary>
        private const int SIG_BAC_PA_CONSUMP_YESTERDAY_S = 41;
        private const int SIG_BAC_PA_CONSUMP_TODAY_S = 42;
        private const int SIG_BAC_PA_CONSUMP_TOTAL_S = 43;

        #endregion

        # region Public properties

        /// <summary>
        /// Project invariant: mInternal.BacObjects[i] and mExternal.PaObjects[i] always describe
        /// the same signal and share ConfigID i. Every insert or delete in this class therefore
        /// changes both lists at the same index and re-sorts both by ConfigID afterwards.
        /// </summary>
        public InternalBacNet mInternal { get; set; }                                       //!< Associated internal protocol object
        public ExternalPA mExternal { get; set; }                                            //!< Associated external protocol object

        // Extra MBM INTERNAL properties
        private ExternalMbm mExtraMBM;

        //Variables for file generator
        public const int MAX_LENGTH_STATETEXT = 24;
        public const int MAX_LENGTH_STRING = 32;
        public const int MAX_LENGTH_PWD = 20;

        /// <summary>
        /// Set by InitializeExternalComms and handed to the external protocol in
        /// LoadExternalConfigOptions; until InitializeExternalComms has run it is null.
        /// </summary>
        private V6CommObject _mComm;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for the PAcon protocol
        /// </summary>
        /// <param name="_internal">Internal protocol selected</param>
        /// <param name="_external">External protocol selected</param>
        public JalvirixProjectBACnetPA(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // The address store keeps user-set instances and Active flags per signal, unit, OU and
            // line, so CreatePABacNetObject and GetBACInstanceFromPAUnit can reapply them after
            // objects are deleted and regenerated.
            AddressesStorer = new StoredHvacAddresses();
            // The internal protocol's grid and save notifications are routed through this class's
            // private handlers so they surface as the project-level events; the external
            // protocol's form events are wired later in LoadExternalForm.
            mInternal = new InternalBacNet(initializeForm);
            mInternal.UpdateSignalsGridViewInternal += new EventHandler(UpdateSignals);
            mInternal.UpdateObjectInDataGridView += new EventHandler(UpdateThisSignal);
            mInternal.UpdateNeedSave += new EventHandler(UpdateNeedSaveProtocol);
            mInternal.UpdateSignalsGridView += new EventHandler(UpdateSignals);

            mExternal = new ExternalPA(initializeForm);

            OemCodes.Add(0);
        }

        #endregion

        #region Public events

        /// <summary>
        /// The forwarding handlers below invoke these events without a null check, so the hosting
        /// code must subscribe to them before any protocol or form event can fire.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler StopUpdateSignalsGridView;

        #endregion

        #region Public property getters

        public override AppId ApplicationID { get { return AppId.PA_AC_BAC; } }
        public override bool HasS700ProjectAvailable { get { return true; } }

        #endregion

        #region Public methods

        /// <summary>
        /// Checks if the serial number of the external device is neeed to obtain a valid license.
        /// </summary>
        /// <returns></returns>
        public override bool NeedLicenseInfo()
        {
            // UpdateProjectLicense sets MaxLines to 2 for a license of -1, a license of 128 or a
            // non-numeric license string, so those are the cases that ask for the external
            // device's serial number.
            return mExternal.MaxLines == 2;
        }

        /// <summary>
        /// Checks if a WiringDiagram is allowed to be displayed for given project
        /// </summary>
        /// <returns></returns>
        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        /// <summary>
        /// Parses the given XML node to extract the info corresponding to the internal protocol
        /// </summary>
        /// <param name="node">XML node to be parsed</param>
        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Parses the given XML node to extract the info corresponding to the external protocol
        /// </summary>
        /// <param name="node">XML node to be parsed</param>
        public override void ParseExternalProtocol(XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        /// <summary>
        /// Returns the XML node for the internal protocol
        /// </summary>
        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Returns the XML node for the external protocol
        /// </summary>
        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        /// <summary>
        /// Creates the internal XBL protocol node and returns it
        /// </summary>
        /// <param name="messageError">Error message to be returned</param>
        /// <returns> Returns the XBL node if everything is ok</returns>
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        /// <summary>
        /// Creates the external XBL protocol node and returns it
        /// </summary>
        /// <param name="messageError">Error message to be returned</param>
        /// <returns> Returns the XBL node if everything is ok</returns>
        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Creates the MBM extra protocol node and returns it
        /// </summary>
        /// <param name="extraNode">Extra external protocol node</param>
        /// <param name="messageError">Error message to be returned</param>
        /// <returns>Returns the XBL node if everything is ok</returns>
        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            // mExtraMBM is only assigned in PreXBLActionsWithExtra, so this call needs
            // PreXBLActions to have run first with the consumption function enabled; before that
            // the field holds no object.
            return mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError, -1);
        }

        /// <summary>
        /// Method to call before creating the XBL node.
        /// It adapts the signals based on the config so the XBL node is correctly created.
        /// </summary>
        /// <returns>True if no error</returns>
        public override bool PreXBLActions(out string messageError)
        {
            // Steps: reset the link table, branch to the MBM variant if consumption is on,
            // otherwise rebuild the enabled lists, sort them by BACnet ObjectID, cross-link the
            // BACnet and PA indexes, then build conversion, alarm/fault and state tables. Any
            // exception is logged and reported as one resource message with false.
            messageError = "";
            try
            {
                // The link table and ExternalExtraProtocol are reset on every call, so a build
                // without consumption carries no MBM link from an earlier build that had it
                // enabled.
                ProjectLinkTable.ClearTable();
                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;

                if (mExternal.ConsumptionFunction.Enabled)
                {
                    return PreXBLActionsWithExtra(out messageError);
                }

                // The enabled lists are rebuilt from scratch; CheckLicense fills these same lists
                // too, so any earlier content is discarded here.
                mInternal.EnabledBacObjects = new List<BACNetSrvObject>(); //clear the added modbus objects
                mExternal.EnabledPAObjects = new List<PAObject>();         //clear the added modbus objects

                // Index i addresses both parallel lists. A signal is kept only if its BACnet
                // object is Active and the PA device it belongs to is enabled, the same test used
                // by GetActiveSignals and CheckLicense.
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    if (mInternal.BacObjects[i].Active && (mExternal.IsEnabledDevice(mExternal.PaObjects[i])))
                    {
                        BACNetSrvObject tempBacObject = new BACNetSrvObject(mInternal.BacObjects[i]);
                        // ExternalID temporarily holds the position of the matching PA copy in
                        // EnabledPAObjects, so the link survives the re-sort by ObjectID below.
                        // Example: the third kept signal gets ExternalID 2 and its PA copy sits at
                        // EnabledPAObjects[2].
                        tempBacObject.ExternalID = (short)mInternal.EnabledBacObjects.Count;
                        // With automatic naming the name is regenerated from line, unit, signal id
                        // and OU at build time, so the written name follows the current unit
                        // layout rather than the stored name.
                        if (mInternal.AutoBacName)
                        {
                            tempBacObject.Name = GetBACNameFromIndex(mExternal.PaObjects[i].LineIndex,
                                mExternal.PaObjects[i].UnitID,
                                mExternal.PaObjects[i].SignalSpecIndex,
                                mExternal.PaObjects[i].OuID);
                        }
                        mInternal.EnabledBacObjects.Add(tempBacObject);
                        mExternal.EnabledPAObjects.Add(new PAObject(mExternal.PaObjects[i])); //It is not needed to change external IDs
                    }
                }

                //Now we have to sort the signals by BAC object ID
                mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();
                // The sort changes BACnet positions but not ExternalID, so each BACnet object
                // still knows where its PA copy is; FillBacOnbjectAuxTable then builds
                // BacObjectIdTable from the sorted list and the loop below skips entries whose
                // ExternalID is -1.
                mInternal.FillBacOnbjectAuxTable();

                // Each PA copy receives the position of its BACnet entry in BacObjectIdTable,
                // giving the reverse link. Example: if the entry with temporary ExternalID 2 lands
                // at table position 5, EnabledPAObjects[2].ExternalID becomes 5.
                for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
                {
                    int externalId = mInternal.BacObjectIdTable[i].ExternalID;
                    if (externalId != -1)
                    {
                        PAObject tempPAObject = mExternal.EnabledPAObjects[externalId];
                        tempPAObject.ExternalID = (short)i;
                        mExternal.EnabledPAObjects[externalId] = tempPAObject; //Apply External change
                    }
                }

                mExternal.MountUnitsArray();        //Needed for tables
                // Rebuilds ActiveConversions from the current filters and operations so the tables
                // written to the XBL node match the present configuration.
                CreateConversionsTable();

                //Modify the external ID from BAC objects to use the PA ExternalID constructor
                for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                {
                    // The copy still carries the temporary position into EnabledPAObjects; it is
                    // read here to find the PA object before being replaced by the encoded PA id
                    // at the end of the iteration.
                    BACNetSrvObject tempBacObject = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                    PAObject tempPAObject = mExternal.EnabledPAObjects[tempBacObject.ExternalID];
                    int IUIndex = -1;
                    int OUIndex = -1;
                    int line = tempPAObject.LineIndex;
                    // An indoor-unit signal gets its position within the line's EnabledUnitList,
                    // an outdoor-unit signal its position within EnabledOuUnits, and a global
                    // signal, whose LineIndex is -1, keeps both -1 and never indexes LinesList.
                    // The relative index, not the raw UnitID or OuID, is what
                    // ConstructPAExternalID receives.
                    if (tempPAObject.UnitID != -1)
                    {
                        IUIndex = JalvirixPA.GetRelativeIUIndex(tempPAObject, mExternal.LinesList[line].EnabledUnitList);
                    }
                    else if (tempPAObject.OuID != -1)
                    {
                        OUIndex = JalvirixPA.GetRelativeOUIndex(tempPAObject, mExternal.LinesList[line].EnabledOuUnits);
                    }

                    tempBacObject.ExternalID = JalvirixPA.ConstructPAExternalID(tempPAObject, IUIndex, OUIndex);
                    mInternal.EnabledBacObjects[i] = tempBacObject;
                }

                // The id generator is reset before the alarm/fault and state tables are
                // regenerated, so every build starts from the same counter value.
                mInternal.ProcIdGenerator = 0;
                mInternal.CreateAlarmFaultTables();
                mInternal.CreateStatesTable();
            }
            catch (Exception ex)
            {
                // Any failure leaves the enabled lists as far as they got; the caller only sees
                // false and the generic resource message, with details in the session log.
                SessionLog.WriteError(ex);
                messageError = Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prepare XBL Method with extra protocol MBM.
        /// </summary>
        /// <param name="messageError"></param>   
        /// <returns>Returns if the order to build the xbl was accomplished</returns>
        private bool PreXBLActionsWithExtra(out string messageError)
        {
            // Same pipeline as PreXBLActions with additions: ExternalExtraProtocol becomes MBM, a
            // fresh ExternalMbm is created, meters are flagged by assignment, and at the end the
            // extra MBM structure and link table are filled. The shared steps are written out
            // twice, so a change to one method needs the same change in the other.
            messageError = "";
            try
            {
                ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                ProjectLinkTable.ClearTable();
                // A new ExternalMbm on each call means MBM objects from a previous build are not
                // carried over.
                mExtraMBM = new ExternalMbm(Internal_Protocol.MBS, false);

                mInternal.EnabledBacObjects = new List<BACNetSrvObject>(); //clear the added modbus objects
                mExternal.EnabledPAObjects = new List<PAObject>();         //clear the added modbus objects
                mExtraMBM.EnabledMbmObjects = new List<MbmObject>();       //clear the added modbus objects

                // meterIdx is the meter's position in Meters and is compared with each
                // assignment's MeterIndex. Example: with assignments for meter indexes 0 and 2
                // among three meters, meters 0 and 2 become enabled and meter 1 disabled.
                int meterIdx = 0;
                foreach (EnergyMeter meter in mExternal.ConsumptionFunction.Meters)      // If meter is assigned the field Enabled receives true, if it isn't, it will receive false
                {
                    if (mExternal.ConsumptionFunction.Assignments.Any(x => x.MeterIndex == meterIdx))
                        meter.Enabled = true;
                    else
                        meter.Enabled = false;
                    meterIdx++;
                }

                // From here to the state tables the steps match PreXBLActions: filter, temporary
                // ExternalID, sort by ObjectID, reverse links, unit arrays, conversions and
                // encoded PA ids.
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    if (mInternal.BacObjects[i].Active && (mExternal.IsEnabledDevice(mExternal.PaObjects[i])))
                    {
                        BACNetSrvObject tempBacObject = new BACNetSrvObject(mInternal.BacObjects[i]);
                        tempBacObject.ExternalID = (short)mInternal.EnabledBacObjects.Count;
                        if (mInternal.AutoBacName)
                        {
                            tempBacObject.Name = GetBACNameFromIndex(mExternal.PaObjects[i].LineIndex,
                                mExternal.PaObjects[i].UnitID,
                                mExternal.PaObjects[i].SignalSpecIndex,
                                mExternal.PaObjects[i].OuID);
                        }
                        mInternal.EnabledBacObjects.Add(tempBacObject);
                        mExternal.EnabledPAObjects.Add(new PAObject(mExternal.PaObjects[i])); //It is not needed to change external IDs
                    }
                }

                //Now we have to sort the signals by BAC object ID
                mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();
                mInternal.FillBacOnbjectAuxTable();

                for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
                {
                    int externalId = mInternal.BacObjectIdTable[i].ExternalID;
                    if (externalId != -1)
                    {
                        PAObject tempPAObject = mExternal.EnabledPAObjects[externalId];
                        tempPAObject.ExternalID = (short)i;
                        mExternal.EnabledPAObjects[externalId] = tempPAObject; //Apply External change
                    }
                }

                mExternal.MountUnitsArray();        //Needed for tables
                CreateConversionsTable();

                //Modify the external ID from BAC objects to use the PA ExternalID constructor
                for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                {
                    BACNetSrvObject tempBacObject = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                    PAObject tempPAObject = mExternal.EnabledPAObjects[tempBacObject.ExternalID];
                    int IUIndex = -1;
                    int OUIndex = -1;
                    int line = tempPAObject.LineIndex;
                    if (tempPAObject.UnitID != -1)
                    {
                        IUIndex = JalvirixPA.GetRelativeIUIndex(tempPAObject, mExternal.LinesList[line].EnabledUnitList);
                    }
                    else if (tempPAObject.OuID != -1)
                    {
                        OUIndex = JalvirixPA.GetRelativeOUIndex(tempPAObject, mExternal.LinesList[line].EnabledOuUnits);
                    }

                    tempBacObject.ExternalID = JalvirixPA.ConstructPAExternalID(tempPAObject, IUIndex, OUIndex);
                    mInternal.EnabledBacObjects[i] = tempBacObject;
                }

                mInternal.ProcIdGenerator = 0;
                mInternal.CreateAlarmFaultTables();
                mInternal.CreateStatesTable();

                // MBM Extra XBLNode
                ProjectLinkTable = mExternal.InitializeExtraMBMStructure(ProjectLinkTable, ref mExtraMBM);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Updates the internal tables with the active mapping and conversions
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                // Both protocols append into the same new ActiveConversions list, internal first,
                // so the list is recreated empty on every call.
                ActiveConversions = new List<Conversion>();
                ActiveMappings = mRemappings;
                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
            }
            catch (Exception ex)
            {
                // A failure here is only logged; the XBL preparation continues with whatever
                // conversions were added before it.
                SessionLog.WriteError(ex);
            }
        }


        /// <summary>
        /// Method to call after creating the XBL node. 
        /// It reorders the current signal list to the original config order to match obtained internal XBL signal order.
        /// </summary>
        /// <returns>True if no error</returns>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Re-sorting by ConfigID puts BacObjects back in configuration order, which the
                // grid and the parallel PaObjects list rely on, whatever order XBL creation left
                // it in.
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                messageError = Resources.error_postXBLActions;
                return false;
            }
        }

        /// <summary>
        /// Method to Call after PreXBLActions and CreateXBLNodes when they have finished.
        /// It checks if both internal and external protocols are correct with the current configuration. The Internal and External ranges will be checked from here
        /// </summary>
        /// <param name="messageError">Error message to be returned</param>
        /// <returns>true if no error</returns>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The external check only runs if the internal one passes, so messageError carries the
            // message of the first failing check.
            if (mInternal.CheckObjectsAfterXblActions(out messageError))
            {
                if (mExternal.CheckObjectsAfterXblActions(out messageError))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// This method updates the current internal protocol parameters from a given XBL node
        /// </summary>
        /// <param name="xblInfo">XBL node information to look for</param>
        /// <returns>True if everything has gone ok</returns>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // The BACnet parameters are read from the third element of xblInfo; a list with
                // fewer than three elements, or a third element that is not an XblNode, throws and
                // is reported as false.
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
        /// Updates the Online License for the current project
        /// </summary>
        /// <param name="_onlicense">Online License parameter</param>
        public override void UpdateProjectLicense(string appLicense)
        {
            // License mapping: -1 and 128 give 2 lines of 64 units, 64 gives 1 line of 64, 16 and
            // any other number give 1 line of 16, and a non-numeric string gives 2 lines of 64.
            if (int.TryParse(appLicense, out int licenseValue))
            {
                switch (licenseValue)
                {
                    case -1:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxLines = 2;
                        mExternal.MaxUnits = 64;
                        break;
                    case 64:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 64;
                        break;
                    case 128:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxLines = 2;
                        mExternal.MaxUnits = 64;
                        break;
                    case 16:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 16;
                        break;
                    default:
                        mInternal.MaxObjects = 10000;
                        mExternal.MaxObjects = 10000;
                        mExternal.MaxLines = 1;
                        mExternal.MaxUnits = 16;
                        break;
                }
            }
            else
            {
                mInternal.MaxObjects = 10000;
                mExternal.MaxObjects = 10000;
                mExternal.MaxLines = 2;
                mExternal.MaxUnits = 64;
            }
            // The BACnet limit of 10000 set in each branch is replaced by 50 objects per licensed
            // unit whenever MaxUnits is not -1. Example: license 128 gives 50 × (64 × 2) = 6400
            // and license 16 gives 50 × (16 × 1) = 800; the external MaxObjects keeps 10000.
            if (mExternal.MaxUnits != -1)
            {
                mInternal.MaxObjects = 50 * (mExternal.MaxUnits * mExternal.MaxLines);
            }
            else
            {
                mInternal.MaxObjects = -1;
            }
        }

        /// <summary>
        /// Returns the maximum license parameter of the project
        /// </summary>
        public override int GetMaxLicense()
        {
            // 128 is the largest numeric license UpdateProjectLicense recognises, the two-line,
            // 64-unit case.
            return 128;
        }

        /// <summary>
        /// Returns the number of enabled signals
        /// </summary>
        /// <returns></returns>
        public override int GetActiveSignals()
        {
            // Uses the same Active-and-enabled-device test as PreXBLActions, so the count equals
            // the number of BACnet objects that build would write.
            int activeSignals = 0;
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && (mExternal.IsEnabledDevice(mExternal.PaObjects[i])))
                {
                    activeSignals++;
                }
            }
            return activeSignals;
        }

        /// <summary>
        /// Returns the maximum number of signals
        /// </summary>
        /// <returns></returns>
        public override int GetMaxSignals()
        {
            // Returns the BACnet limit computed in UpdateProjectLicense, for example 6400 for
            // license 128.
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Returns the license comment corresponding to the given license
        /// </summary>
        /// <param name="appLicense">Parameter that indicate the current license</param>
        /// <returns>License comment</returns>
        internal static string GetLicenseComment(string appLicense)
        {
            // Only 16, 64 and 128 have a description; every other number and any non-numeric
            // string give "-".
            if (int.TryParse(appLicense, out int licenseValue))
            {
                switch (licenseValue)
                {
                    case 16:
                        return "Line 1: 16 Units";
                    case 64:
                        return "Line 1: 64 Units";
                    case 128:
                        return "Line 1/2: 64 Units";
                    default:
                        return "-";
                }
            }
            else
            {
                return "-";
            }
        }

        /// <summary>
        /// Updates the signals in the current signalsgridview
        /// </summary>
        /// <param name="sender">The object which raised the event</param>
        /// <param name="e">Event arguments</param>
        private void UpdateSignals(object sender, EventArgs e)
        {
            // The protocol's sender is replaced by string.Empty; UpdateSignalsWithReadMode also
            // calls this handler directly with a null sender.
            UpdateSignalsGridView(string.Empty, e);
        }

        /// <summary>
        /// Updates the signals in the current signalsgridview for specific cells
        /// </summary>
        /// <param name="sender">The object which raised the event</param>
        /// <param name="e">Event arguments</param>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The internal protocol passes the changed cell description as the sender, so the cast
            // is needed; any other sender type throws InvalidCastException.
            CellModificationModel tempObject = (CellModificationModel)sender;
            UpdateThisSignalGridView(tempObject, e);
        }

        /// <summary>
        /// Throws the necessary action to save the project
        /// </summary>
        /// <param name="sender">The object which raised the event</param>
        /// <param name="e">Event arguments</param>
        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave(string.Empty, e);
        }

        //----------------------------------CONFIGURE SIGNALS METHODS----------------------------------

        /// <summary>
        /// Returns a row with the specific BACnet properties to be shown on the signals tab UI
        /// </summary>
        /// <param name="dataGridViewRow"></param>
        /// <param name="indexChanged"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            //check if auto Bac name option is allowed to edit name
            if (mInternal.AutoBacName)
            {
                // With automatic naming the name is regenerated from the unit layout by
                // GetBACNameFromIndex, so manual edits of the name cell are blocked.
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_BACNAME].ReadOnly = false;
            }

            //read only cells for these protocols
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            // Config id, state count, map value, object type and units come from the generated
            // signal definitions and are never editable in this project.
            dataGridViewRow.Cells[mInternal.COL_CONFIGID].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_NUMSTATES].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_MAPVALUE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BACTYPE].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_UNITS].ReadOnly = true;

            // In FIXED mode the instance number is computed by GetBACInstanceFromPAUnit and cannot
            // be edited.
            if (mInternal.InstanceMode == BacInstanceMode.FIXED)
            {
                dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = true;
            }
            else
            {
                // In CUSTOM mode an edited instance is recorded by StoreUserAddress and reused by
                // GetBACInstanceFromPAUnit whenever the signals are regenerated.
                dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = false;
            }

            //specific read only cells for this PA protocol
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            // External columns follow all internal columns, so each external column constant is
            // offset by mInternal.ColumnsCount; with 20 internal columns, an external column
            // constant of 2 is grid column 22.
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_LINE].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Method to populate the signals tab UI grid view with the current signals
        /// </summary>
        /// <param name="rows">List of rows to be returned</param>
        /// <param name="errorMessage">Message to be returned, in case of error</param>
        /// <returns>True if no error</returns>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            //create list to be returned
            List<DataGridViewRow> dataGridViewRows = new List<DataGridViewRow>();

            try
            {
                //populate rows for each of the protocols
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    // Each row is built from internal cells, then external cells, then, only when
                    // conversions are enabled, two conversion cells; the column offsets used in
                    // GetListVisibleCols, ValidateCell and UpdateObjectsFromRowInfo assume this
                    // order.
                    DataGridViewRow row = new DataGridViewRow();
                    // Row i reads PaObjects[i], relying on BacObjects and PaObjects having the
                    // same length and order.
                    PAObject tempPAObject = mExternal.PaObjects[i];
                    // With automatic naming the generated name is handed to PopulateRow; otherwise
                    // an empty string is passed.
                    if (mInternal.AutoBacName)
                    {
                        mInternal.PopulateRow(ref row, i, null, false, true, GetBACNameFromIndex(tempPAObject.LineIndex,
                        tempPAObject.UnitID, tempPAObject.SignalSpecIndex, tempPAObject.OuID));
                    }
                    else
                    {
                        mInternal.PopulateRow(ref row, i, null, false, true, "");
                    }

                    mExternal.PopulateRow(ref row, i);
                    // ConversionsEnabled returns false in this class, so the conversion cells are
                    // only added when a derived class overrides it.
                    if (ConversionsEnabled())
                        PopulateExtraParameters(ref row, i);

                    // Read-only flags are applied to the freshly built row before colouring and
                    // visibility are set.
                    CheckThisRowSpecific(row, -1, -1);

                    // Greyed text marks signals whose PA device is disabled; see GetRowForeColor.
                    Color objRowForeColor = GetRowForeColor(i);
                    //this loop updates colors for the row based on info
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Background priority: general objects first, then virtual objects, then
                        // rows whose second cell converts to true get the default colour; any
                        // other row keeps the cell's own style.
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
                        cell.Style.ForeColor = objRowForeColor;
                    }

                    dataGridViewRows.Add(row);
                    // Visibility is applied after the row is added, so hidden rows are still part
                    // of the returned list.
                    ApplyRowVisualization(row, i);
                }
            }
            catch (Exception ex)
            {
                // On error no partial list is returned: rows is null and the message includes the
                // exception text.
                errorMessage = Resources.message_errorDataGrid + ex.Message;
                SessionLog.WriteError(errorMessage, ex);
                rows = null;
                return false;
            }

            //assign rows value to be returned
            rows = dataGridViewRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Method to populate the extra parameters of the obtained possible extra protocol
        /// </summary>
        /// <param name="row">Row to be returned with the extra parameters</param>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // Adds two cells: a text cell with the conversion description and, directly after it,
            // a button that opens the conversion editor; the click handler relies on that order by
            // reading the cell one column to the left of the button.
            DataGridViewTextBoxCell extra_parameter = new DataGridViewTextBoxCell();
            extra_parameter.Value = "";

            DataGridViewTextButtonCell convButton = new DataGridViewTextButtonCell()
            {
                ButtonClickHandler = delegate (object sender, TextButton.TextButtonEventArgs e)
                {
                    Control control = (Control)sender;
                    // The button's parent's parent is taken to be the grid, and its first selected
                    // cell identifies the row that was clicked.
                    DataGridViewCell cell = ((DataGridView)control.Parent.Parent).SelectedCells[0];
                    // The captured index i is overwritten from the row's first cell, which shows
                    // the 1-based ConfigID. Example: a displayed ConfigID of 7 edits BacObjects[6]
                    // and PaObjects[6].
                    i = Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1;
                    DataGridViewCell convCell = (((DataGridView)control.Parent.Parent).Rows[cell.RowIndex].Cells[cell.ColumnIndex - 1]);
                    ConversionObject internalConversion = new ConversionObject(mInternal.BacObjects[i]);
                    ConversionObject externalConversion = new ConversionObject(mExternal.PaObjects[i]);

                    using (frmSelectConversion showForm = new frmSelectConversion(mFilters, mOperations, internalConversion, externalConversion, Internal_Protocol.BACNET, External_Protocol.PA))
                    {
                        showForm.StartPosition = FormStartPosition.CenterParent;

                        showForm.ShowDialog();
                        if (showForm.SaveResults)
                        {
                            // The dialog results replace the conversions on both objects; the map
                            // index is only applied to the BACnet object.
                            mInternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[i], showForm.InternalObject, showForm.MAPIndex);
                            mExternal.PaObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.PaObjects[i], showForm.ExternalObject);

                            // A map index of -1 or 255 counts as no mapping, and a map only counts
                            // for multistate objects, so a binary or analog object with only a map
                            // index shows "-" and an empty description.
                            if (showForm.InternalObject.FilterIDs.Count != 0
                                || showForm.InternalObject.OperationIDs.Count != 0
                                || showForm.ExternalObject.FilterIDs.Count != 0
                                || showForm.ExternalObject.OperationIDs.Count != 0
                                || (showForm.MAPIndex != -1 && showForm.MAPIndex != 255 && JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i])))
                            {
                                convCell.Value = JalvirixConversion.CreateStringFromConversions(showForm.InternalObject.FilterIDs,
                                                                                               showForm.InternalObject.OperationIDs,
                                                                                               showForm.ExternalObject.FilterIDs,
                                                                                               showForm.ExternalObject.OperationIDs,
                                                                                               showForm.MAPIndex);
                                e.Text = Resources.text_enabled;
                            }
                            else
                            {
                                convCell.Value = "";
                                e.Text = "-";
                            }

                            // The save flag is raised only when the dialog was confirmed;
                            // e.Handled is set in both cases.
                            UpdateNeedSave("", e);
                        }
                    }
                    e.Handled = true;
                }
            };

            // Initial display: the description and "enabled" text appear when either side has
            // filters or operations, or when MapIndex is not -1.
            if (mInternal.BacObjects[i].FilterIDs.Count != 0
                    || mInternal.BacObjects[i].OperationIDs.Count != 0
                    || mExternal.PaObjects[i].FilterIDs.Count != 0
                    || mExternal.PaObjects[i].OperationIDs.Count != 0
                    || mInternal.BacObjects[i].MapIndex != -1)
            {
                extra_parameter.Value = JalvirixConversion.CreateStringFromConversions(mInternal.BacObjects[i].FilterIDs,
                                                                                      mInternal.BacObjects[i].OperationIDs,
                                                                                      mExternal.PaObjects[i].FilterIDs,
                                                                                      mExternal.PaObjects[i].OperationIDs,
                                                                                      mInternal.BacObjects[i].MapIndex);

                convButton.Value = Resources.text_enabled;
            }
            else
            {
                convButton.Value = "-";
            }

            row.Cells.Add(extra_parameter);
            row.Cells.Add(convButton);

            // Virtual objects still get the button, but it is read-only.
            if (mInternal.BacObjects[i].IsVirtual)
            {
                convButton.ReadOnly = true;
            }
        }

        /// <summary>
        /// Method to update the current list of objects from the given edited row
        /// </summary>
        /// <param name="oldDataRow">Row to obtain the new data from</param>
        /// <param name="rowIndex">Index to update the objects</param>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // The grid row holds internal cells followed by external cells; it is split into two
            // new rows of cloned cells so each protocol's SaveThisRow sees column indexes starting
            // at 0.
            DataGridViewRow dataGridViewRow = new DataGridViewRow();
            // The first cell shows the ConfigID 1-based, so 1 is subtracted to get the list index.
            // Example: a row showing 12 updates BacObjects[11] and PaObjects[11].
            int configId = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            // Internal cells
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                dataGridViewRow.Cells.Add(tempCell);
            }
            mInternal.SaveThisRow(dataGridViewRow, configId);

            // External cells
            dataGridViewRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count;
                 i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                dataGridViewRow.Cells.Add(tempCell);
            }

            mExternal.SaveThisRow(dataGridViewRow, configId);
            // Runs after both saves so the address store records the instance and Active flag just
            // written.
            StoreUserAddress(configId);
        }

        private void StoreUserAddress(int idxConfig)
        {
            // The store is keyed by signal id, unit, OU and line, the same key
            // GetBACInstanceFromPAUnit and CreatePABacNetObject use, so the instance and Active
            // flag survive when signals are deleted and regenerated; the CUSTOM flag records the
            // instance mode at the time of the edit.
            HvacCharacter addressCharacter = new HvacCharacter
            {
                Signal = mExternal.PaObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.PaObjects[idxConfig].UnitID,
                OuIndex = mExternal.PaObjects[idxConfig].OuID,
                PortIndex = mExternal.PaObjects[idxConfig].LineIndex
            };
            AddressesStorer.AddItem(addressCharacter, mInternal.BacObjects[idxConfig].BacInstance.ToString(),
                                            mInternal.BacObjects[idxConfig].Active,
                                            mInternal.InstanceMode == BacInstanceMode.CUSTOM,
                                            "", "");
        }

        /// <summary>
        /// Deletes the selected object from the list of objects
        /// </summary>
        /// <param name="index">Index of the object to be deleted</param>
        public override void DeleteObject(int index)
        {
            // Both lists lose the same index so their pairing is kept, then each protocol reorders
            // its ConfigIDs. Callers deleting several objects go from the highest ConfigID down,
            // so each pending ConfigID still names the right list position.
            mInternal.BacObjects.RemoveAt(index);
            mExternal.PaObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Method that returns if the current row can be removed
        /// </summary>
        /// <param name="index">Index of the row to check</param>
        /// <returns>True if the object can be removed</returns>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.BacObjects[index].IsFixed)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns if the current row is virtual
        /// </summary>
        /// <param name="index">Index of the row to check</param>
        /// <returns>True if the object is virtual</returns>
        public override bool IsVirtualRow(int index)
        {
            if (mInternal.BacObjects[index].IsVirtual)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns if the current row is general
        /// </summary>
        /// <param name="index">Index of the row to check</param>
        /// <returns>True is the object is general</returns>
        public override bool IsGeneralRow(int index)
        {
            if (mInternal.BacObjects[index].IsGeneral)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// updates the row ForeColor
        /// </summary>
        /// <param name="objectIndex"></param>
        /// <returns></returns>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.PaObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            else
            {
                return System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// Function to check each of the objects for possible errors
        /// </summary>
        /// <param name="firstError">ID of the first error obtained, to be returned</param>
        /// <param name="isDHCP">Returns if the DCHP is enabled or not.
        ///                    To check, if exists, any error in IP's fields.</param>
        /// <param name="error">Error flag, to be returned</param>
        /// <param name="errorMessage">Message to be returned in case of error</param>
        /// <param name="showWarning">Warning to be returned, in case of warning</param>
        /// <param name="warningMessage">Warning message to be returned, in case of warning</param>
        /// <returns>True if no error</returns>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // Checks run in a fixed order and stop at the first failure: at least one enabled
            // signal, BACnet parameters, PA parameters, license, then per-object checks; the error
            // value tells the caller which stage failed.
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // Check for any enabled signals
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            // Check protocol parameters
            if (!mInternal.CheckBacNetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.INTERNAL;
                return false;
            }
            // A PA parameter problem is reported with the GENERAL error kind.
            if (!mExternal.CheckPAParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            // CheckLicense rebuilds the enabled lists as a side effect and clears them again when
            // the license fits.
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            //Check objects before generating XBL
            errorMessage = CheckObjects(ref firstError);  //Save in "firstError" the first error
            // Success is decided by firstError staying -1, so the caller must pass -1; on success
            // errorMessage holds the "0" string CheckObjects returns.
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
        /// Method that returns if there are any errors in current objects
        /// </summary>
        /// <param name="firstError">Parameter to be returned with the ConfigID of the first erroneous object</param>
        /// <returns>It returns an empty string if there are not any erroneous objects.
        /// Otherwise it returns the first error message</returns>
        private string CheckObjects(ref int firstError)
        {
            //check if some object BACname is duplicated

            var enabledObjects = mInternal.BacObjects.Where(x => x.Active == true).ToList();

            // Only active objects are checked. GroupBy plus Skip(1) yields the second and later
            // objects of each name group, so firstError points at the first repeat rather than the
            // original. Example: active names A, B, A with ConfigIDs 3, 5, 9 give firstError 9.
            var repeatObjectName = enabledObjects.GroupBy(s => s.Name)
                                 .SelectMany(grp => grp.Skip(1));

            if (repeatObjectName.Any())
            {
                firstError = repeatObjectName.ElementAt(0).ConfigID;
                return Internal_BAC.Resources.warning_duplicatedBacName;
            }

            // Take(1) keeps one repeat per ObjectID group, and the first group with a repeat
            // supplies firstError; the returned resource message is the same one used for
            // duplicated names.
            var repeatObjectID = enabledObjects.GroupBy(s => s.ObjectID)
                                  .SelectMany(grp => grp.Skip(1).Take(1));

            if (repeatObjectID.Any())
            {
                firstError = repeatObjectID.ElementAt(0).ConfigID;
                return Internal_BAC.Resources.warning_duplicatedBacName;
            }

            try
            {
                for (int i = 0; i < enabledObjects.Count; i++)
                {
                    // Objects are checked in list order; "0" means no problem, any other string is
                    // the first error, and CheckProjectObjects sets firstError for it.
                    string checkObjectsAnswer = mInternal.CheckProjectObjects(enabledObjects[i], ref firstError);
                    if (checkObjectsAnswer != "0") return checkObjectsAnswer;
                }
                return "0";
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                // An exception while checking yields a generic message; firstError keeps whatever
                // was set before the exception.
                return Internal_BAC.Resources.warning_generateObjectsColl;
            }
        }

        /// <summary>
        /// This function updates the conversion indexes in all the objects
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        #region -------------------------------Check license functions-------------------------

        /// <summary>
        /// This function checks that the current license coincides with the enabled objects according to the OEM code
        /// </summary>
        /// <param name="errorMessage">Error message to be returned</param>
        /// <returns>True is everything goes ok</returns>
        public bool CheckLicense(out string errorMessage)
        {
            // The enabled lists are rebuilt with the same Active-and-enabled-device filter as
            // PreXBLActions because both protocol license checks count them; ExternalID is only
            // the position here, with no sorting or cross-linking.
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>(); //clear the added modbus objects
            mExternal.EnabledPAObjects = new List<PAObject>();         //clear the added modbus objects
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && (mExternal.IsEnabledDevice(mExternal.PaObjects[i])))
                {
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i]) { ExternalID = mInternal.EnabledBacObjects.Count });
                    mExternal.EnabledPAObjects.Add(new PAObject(mExternal.PaObjects[i]));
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
            // The lists are cleared only when both checks pass; after a failed check they still
            // hold the counted objects.
            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledPAObjects.Clear();
            errorMessage = "";
            return true;

        }
        #endregion
        /// <summary>
        /// Retrieves a Signals_Tab_Utils object with all the specific object configuration utilities for the given project
        /// </summary>
        /// <param name="stuControl">Utils object to complete</param>
        /// <returns>Object with all the specific utilities</returns>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // The automatic instance enumeration button is hidden for this project.
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoBacNameEnabledChanged += new EventHandler(UpdateAutoBacName);
            stuControl.cb_autoBacName.Checked = mInternal.AutoBacName;
            // UseDefaultName follows AutoBacName here and again in UpdateAutoBacName.
            mInternal.UseDefaultName = mInternal.AutoBacName;

            return stuControl;
        }

        /// <summary>
        /// this method should be used after each row modification
        /// </summary>
        /// <param name="changeMessage"></param>
        /// <param name="control"></param>
        /// <returns>returns true if any change message</returns>
        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            changeMessage = "";

            // Trend logs and schedules reference BACnet objects, so after a row edit their
            // configuration is refreshed. The first one reporting a change returns its message, so
            // when trend logs change the schedule update is not run in that call.
            if (mInternal.TrendLogs.Count > 0)
            {
                if (mInternal.UpdateTrendLogsConfig(mInternal.TrendLogs, mInternal.BacObjects))
                {
                    changeMessage = QuameTix.Protocols.BAC.Internal.Resources.message_trendLogsModified;
                    return true;
                }
            }

            if (mInternal.Schedules.Count > 0)
            {
                if (mInternal.UpdateSchedulesConfig(mInternal.Schedules, mInternal.BacObjects))
                {
                    changeMessage = QuameTix.Protocols.BAC.Internal.Resources.message_schedulesModified;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This method updates the all the signals when the AutoBacname option has been changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void UpdateAutoBacName(Object sender, EventArgs e)
        {
            // The checkbox state becomes the new AutoBacName. Every object is given the generated
            // name either way; the last SetThisBACName argument is false when automatic naming was
            // switched on and true when it was switched off.
            CheckBox cbSender = (CheckBox)sender;
            mInternal.AutoBacName = cbSender.Checked;
            mInternal.UseDefaultName = mInternal.AutoBacName;

            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (cbSender.Checked)
                {
                    //change the name of the object
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(mExternal.PaObjects[i].LineIndex,
                                            mExternal.PaObjects[i].UnitID,
                                            mExternal.PaObjects[i].SignalSpecIndex,
                                            mExternal.PaObjects[i].OuID), false);
                }
                else
                {
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(mExternal.PaObjects[i].LineIndex,
                                            mExternal.PaObjects[i].UnitID,
                                            mExternal.PaObjects[i].SignalSpecIndex,
                                            mExternal.PaObjects[i].OuID), true);
                }
            }

            UpdateNeedSave(sender, e);
        }

        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            // Swaps the ConfigID shown in the first internal cell and the first external cell
            // between the moved row and its neighbour. Example: rows showing 4 and 5 end up
            // showing 5 and 4 in both places.
            int tempConfigValue = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;
            prevRow.Cells[0].Value = tempConfigValue.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = tempConfigValue.ToString();
        }

        /// <summary>
        /// Loads the internal options form
        /// </summary>
        /// <returns>Form to be loaded</returns>
        public override Form LoadInternalForm()
        {
            // Each form event is routed to a handler in this class; InstanceModeChanged and
            // UpdateTempSensor regenerate or re-address signals rather than only storing options.
            frmInternalBacnet tempForm = (frmInternalBacnet)GetInternalForm();

            tempForm.UpdateInfo += new EventHandler(UpdateInfoInternal);
            tempForm.ManageMultistateValues += new EventHandler(ManageMultistateValues);
            tempForm.ManageBinaryValues += new EventHandler(ManageBinaryValues);
            tempForm.ManageNotificationClass += new EventHandler(ManageNotificationClass);
            tempForm.ManageCalendars += new EventHandler(ManageCalendars);
            tempForm.ManageSchedulers += new EventHandler(ManageSchedulers);
            tempForm.ManageTrendLogs += new EventHandler(ManageTrendLogs);
            tempForm.ManageBacDescription += new EventHandler(ManageBacDescription);
            tempForm.ShowObjectsInfo += new EventHandler(ShowObjectsInfo);
            tempForm.InstanceModeChanged += new EventHandler(InstanceModeChanged);
            tempForm.UpdateTempSensor += new EventHandler(UpdateTempSensor);

            // The form is prepared to be embedded: not top-level, scrollable and filling its
            // container.
            tempForm.TopLevel = false;
            tempForm.AutoScroll = true;
            tempForm.Dock = DockStyle.Fill;
            // This project turns on instance mode and temperature sensor controls and turns off
            // the BACnet description option and the state manager.
            tempForm.SetInstanceModeEnabled(true);
            tempForm.SetBacNetDescription(false);
            tempForm.SetTemperatureSensorEnabled(true);
            tempForm.EnabledStateManager = false;
            // TempSensorEnabled is set on the protocol object; whether sensor objects are created
            // depends on TempSensorConfig.Enabled.
            mInternal.TempSensorEnabled = true;

            return tempForm;
        }

        public override Form GetExternalForm()
        {
            return mExternal.GetMyForm();
        }

        public override Form GetInternalForm()
        {
            return mInternal.GetMyForm();
        }

        /// <summary>
        /// Loads the external options form
        /// </summary>
        /// <returns>Form to be loaded</returns>
        public override Form LoadExternalForm()
        {
            // The external form drives signal generation: unit and line events add, delete or
            // rebuild objects, while the NoUpdate events only store data and flag a save.
            frmExternalPA tempForm = (frmExternalPA)GetExternalForm();
            tempForm.ModifyUnitNoUpdate += new EventHandler<MyEventArgs>(ModifyUnitNoUpdate);
            tempForm.UpdateOccupancyConfig += UpdateOccupancyConfig;
            tempForm.UpdateConsumptionFunction += UpdateConsumptionFunction;
            tempForm.ModifyLineNoUpdate += ModifyLineNoUpdate;
            tempForm.AddRemoveUnit += new EventHandler<MyEventArgs>(AddRemoveUnit);
            tempForm.ModifyUnit += new EventHandler<MyEventArgs>(ModifyUnit);
            tempForm.InitializePALine += InitializePALine;
            tempForm.UpdateTemperatureMode += UpdateTemperatureMode;
            tempForm.StopUpdate += StopUpdate;

            tempForm.TopLevel = false;
            tempForm.AutoScroll = true;
            tempForm.Dock = DockStyle.Fill;
            tempForm.SetConsumptionEnabled(true);

            return tempForm;
        }

        /// <summary>
        /// Loads the configuration options in the given form for the internal protocol
        /// </summary>
        /// <param name="_form">Form to be filled</param>
        public override void LoadInternalConfigOptions(Control _form)
        {
            mInternal.LoadFormOptions(_form as Form);
        }

        /// <summary>
        /// Loads the configuration options in the given form for the external protocol
        /// </summary>
        /// <param name="_form">Form to be filled</param>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalPA tempForm = (frmExternalPA)_form;
            // _mComm is passed as it is, which is null until InitializeExternalComms has run.
            mExternal.LoadFormOptions(tempForm, _mComm);
        }

        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalPA tempForm = (frmExternalPA)frmExternal;
            // The comm object is kept for later LoadExternalConfigOptions calls, and the form
            // receives the current license limits set by UpdateProjectLicense.
            _mComm = commObject;
            tempForm.InitializeComms(_mComm);
            tempForm.InitializeLicense(mExternal.MaxLines, mExternal.MaxUnits);
        }
        /// <summary>
        /// Method that parses a given change-of-value string
        /// </summary>
        /// <param name="line">String received</param>
        /// <param name="id">Id of the signal to be modified by reference</param>
        /// <param name="value">Value of the signal to be updated by reference</param>
        /// <param name="idProtocol">Parameter to specify if the protocol ID is needed</param>
        /// <param name="optParam">Optional integer parameter</param>
        /// <param name="stringValue">Optional string parameter</param>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Up to two trailing line-ending characters are removed, which covers a "\r\n"
                // ending; a third trailing character would remain.
                if ((line.EndsWith("\n")) || (line.EndsWith("\r")))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                if ((line.EndsWith("\n")) || (line.EndsWith("\r")))
                {
                    line = line.Substring(0, line.Length - 1);
                }
                if (line.StartsWith("0"))       //internal changes start with "0"
                {
                    // The internal parser also fills optParam; the external parser only sets id
                    // and value.
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", ex);
                // On any parse error id and value are both set to -1, which the caller can test;
                // optParam and stringValue are left as they were.
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Method to create the command line to send the given value
        /// </summary>
        /// <param name="value">Value to send</param>
        /// <param name="rowIndex">Row index of the element to create the value</param>
        /// <param name="columnIndex">Column index of the element to create the value</param>
        /// <param name="cfgId">Configuration index</param>
        /// <returns>Command line to send the value to the Sniffer device</returns>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string updateAskLine = "";
            try
            {
                // Grid column 2 is the internal value column; any other column is treated as the
                // external value, built for platform KTS, and priority only reaches the internal
                // line.
                if (columnIndex == 2)
                {
                    updateAskLine = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else
                {
                    updateAskLine = mExternal.CreateExternalUpdateValueLine(value, cfgId, PlatformGw.KTS);
                }

                return updateAskLine;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message, 0);
                // Errors are logged and produce an empty command line instead of an exception.
                return "";
            }
        }

        /// <summary>
        /// Method to create the command line to obtain a value from the Sniffer device
        /// </summary>
        /// <param name="columnIndex">Column index of the element</param>
        /// <param name="cfgId">Configuration index</param>
        /// <returns>Command line to obtain a value of a signal from the Sniffer device</returns>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string updateAskLine;

                if (columnIndex == 2)
                {
                    updateAskLine = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    // Write-only external signals produce no ask line; see
                    // IsExternalSignalReadable.
                    if (IsExternalSignalReadable(objConfigID))
                        updateAskLine = mExternal.CreateExternalAskValueLine(objConfigID);
                    else
                    {
                        return "";
                    }
                }
                return updateAskLine;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return "";
            }
        }
        /// <summary>
        /// Method to create both internal and external asking command line to obtain a value from the Sniffer device
        /// </summary>
        /// <param name="cfgId">Configuration index</param>
        /// <returns>Command line to obtain a value of a signal from the Sniffer device</returns>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                // Element 0 is the internal ask line, element 1 the external one or empty for a
                // write-only signal; on error both elements are empty.
                string[] updateAskLines = new string[2];

                updateAskLines[0] = mInternal.CreateInternalAskValueLine(objConfigID);

                if (IsExternalSignalReadable(objConfigID))
                    updateAskLines[1] = mExternal.CreateExternalAskValueLine(objConfigID);
                else
                {
                    updateAskLines[1] = "";
                }

                return updateAskLines;
            }
            catch (Exception ex)
            {
                string[] result = { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message, 0);
                return result;
            }
        }

        /// <summary>
        /// Check if the given object signal is readable.
        /// Typically, it corresponds to some commands, where it's not possible to ask for the value
        /// </summary>
        /// <param name="objConfigID">Signal index to check</param>
        /// <returns>True if it's readable</returns>
        public bool IsExternalSignalReadable(int objConfigID)
        {
            // The object is looked up through GetSortedObject by ConfigID rather than used
            // directly from PaObjects.
            PAObject tempPAObject = mExternal.GetSortedObject(mExternal.PaObjects[objConfigID].ConfigID);

            // LineIndex -1 marks a global signal; its five command ids are write-only, while the
            // occupancy setpoints and flags are readable.
            if (tempPAObject.LineIndex == -1)
            {
                // Global signal
                switch (tempPAObject.SignalSpecIndex)
                {
                    case SIG_BAC_PA_GLOBAL_ONOFF:
                    case SIG_BAC_PA_GLOBAL_MODE:
                    case SIG_BAC_PA_GLOBAL_FANSPEED:
                    case SIG_BAC_PA_GLOBAL_VANEPOS:
                    case SIG_BAC_PA_GLOBAL_SETPOINT:
                        return false;
                }
            }
            else if (tempPAObject.OuID == -1)
            {
                // IU signal
                switch (tempPAObject.SignalSpecIndex)
                {
                    // With a line and no OU the object is an indoor-unit signal; its command ids
                    // and the BACnet ambient temperature are write-only. Outdoor-unit signals, the
                    // demand limit command included, match neither branch and return true.
                    case SIG_BAC_PA_ONOFF_C:
                    case SIG_BAC_PA_MODE_C:
                    case SIG_BAC_PA_FANSPEED_C:
                    case SIG_BAC_PA_VANEPOS_C:
                    case SIG_BAC_PA_SETPOINT_C:
                    case SIG_BAC_PA_REMOTECONTROL_C:
                    case SIG_BAC_PA_DISCH_SETP_COOL_C:
                    case SIG_BAC_PA_DISCH_SETP_HEAT_C:
                    case SIG_BAC_PA_FILTERRESET_C:
                    case SIG_BAC_PA_ALLOW_ONOFF_C:
                    case SIG_BAC_PA_ALLOW_MODE_C:
                    case SIG_BAC_PA_ALLOW_SETPOINT_C:
                    case SIG_BAC_PA_OCCUPANCY_C:
                    case SIG_BAC_PA_BAC_TEMP_AMB:
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Method that returns true if writings are enabled for the given internal BACnet object
        /// </summary>
        /// <param name="index">index to check</param>
        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// Method that returns true if writings are enabled for the given external PA object
        /// </summary>
        /// <param name="index">index to check</param>
        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }

        #endregion

        #region -------------------------------Events from BACnet-------------------------------

        private void UpdateInfoInternal(Object sender, EventArgs e)
        {
            // The internal protocol reports through two flags whether gateway settings changed and
            // whether all rows need redrawing.
            bool updateGW = false;
            bool updateAllSignals = false;

            mInternal.UpdateInfoInternal(sender, e, ref updateGW, ref updateAllSignals);
            // When gateway settings changed and Media is false, the possible conflict with a
            // second PA line is resolved first, before the save flag is raised.
            if (updateGW && (!mInternal.Media))
            {
                ManageMstpChangeWithDualRtu(sender);
            }

            if (updateGW)
                UpdateNeedSave(sender, e);

            if (updateAllSignals)
                UpdateSignalsGridView(string.Empty, e);
        }

        /// <summary>
        /// Opens frmMultistateValues form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ManageMultistateValues(Object sender, EventArgs e)
        {
            mInternal.ManageMultistateValues();
        }

        /// <summary>
        /// Opens frmBinaryValues form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ManageBinaryValues(Object sender, EventArgs e)
        {
            mInternal.ManageBinaryValues();
        }

        /// <summary>
        /// Opens frmNotificationclass form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ManageNotificationClass(Object sender, EventArgs e)
        {
            mInternal.ManageNotificationClass();
        }

        /// <summary>
        /// Opens frmCalendars form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ManageCalendars(Object sender, EventArgs e)
        {
            mInternal.ManageCalendars();
        }

        /// <summary>
        /// Opens frmScheduler form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ManageSchedulers(Object sender, EventArgs e)
        {
            mInternal.ManageSchedules();
        }

        private void ManageTrendLogs(Object sender, EventArgs e)
        {
            mInternal.ManageTrendLogs();
        }

        /// <summary>
        /// Opens frmBACdescription form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ManageBacDescription(Object sender, EventArgs e)
        {
            mInternal.ManageBacDescription();
        }

        /// <summary>
        /// Shows the frmObjectsInfo form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowObjectsInfo(Object sender, EventArgs e)
        {
            using (frmObjectsInfo showForm = new frmObjectsInfo(mInternal))
            {
                showForm.StartPosition = FormStartPosition.CenterParent;
                showForm.ShowDialog();
            }
        }

        private void InstanceModeChanged(object sender, EventArgs e)
        {
            // The form sends the new mode itself as the sender, so it is cast directly to
            // BacInstanceMode.
            mInternal.InstanceMode = (BacInstanceMode)sender;
            UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }

        private void UpdateSignalsWithReadMode()
        {
            // Addresses are recalculated before the grid refresh so the refresh shows the new
            // instances.
            ChangeObjectAddresses();
            UpdateSignals(null, new EventArgs());
        }

        private void ChangeObjectAddresses()
        {
            // Only FIXED mode changes anything: custom entries are dropped from the address store
            // and each instance is recomputed from line, unit, signal and OU. Switching to CUSTOM
            // keeps the current instances.
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                BACNetSrvObject internalObject = new BACNetSrvObject(mInternal.BacObjects[i]);
                PAObject externalObject = new PAObject(mExternal.PaObjects[i]);

                if (mInternal.InstanceMode == BacInstanceMode.FIXED)
                {
                    AddressesStorer.RemoveCustomItems();
                    internalObject.BacInstance = GetBACInstanceFromPAUnit(externalObject.LineIndex, externalObject.UnitID,
                                                                          externalObject.SignalSpecIndex, externalObject.OuID);
                    mInternal.BacObjects[i] = internalObject;

                    // Each recomputed instance is pushed to the BACnet id cell of the row with the
                    // object's ConfigID.
                    UpdateThisSignalGridView(new CellModificationModel()
                    {
                        ColIndex = mInternal.COL_BACID,
                        NewValue = internalObject.BacInstance.ToString(),
                        ObjIndex = -1,
                        RowIndex = internalObject.ConfigID
                    }, new EventArgs());
                }
            }
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView(string.Empty, e);
        }

        #endregion

        #region -------------------------------Events from PA line configurations--------------

        /// <summary>
        /// Event to add or remove a unit from the l
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            // Args carry the line index, the unit index, whether the form counts this as a
            // modification, and whether the grid should be refreshed even when the unit is
            // unchanged.
            MyEventArgs eventArgs = (MyEventArgs)e;
            PAUnit newUnit = new PAUnit((PAUnit)sender);
            int lineIdx = (int)eventArgs.Args[0];
            int unitIdx = (int)eventArgs.Args[1];
            bool isModified = (bool)eventArgs.Args[2];
            bool updateAll = (bool)eventArgs.Args[3];

            int oldOUIndex = mExternal.LinesList[lineIdx].UnitsList[unitIdx].OutdoorUnit;
            int newOUIndex = newUnit.OutdoorUnit;

            bool oldUnitEnabled = mExternal.LinesList[lineIdx].UnitsList[unitIdx].Enabled;
            bool newUnitEnabled = newUnit.Enabled;

            // An unchanged unit skips all signal work; the grid is refreshed and a save flagged
            // only when both flags are set.
            if (JalvirixPA.PAUnitsEqual(newUnit, mExternal.LinesList[lineIdx].UnitsList[unitIdx]))
            {
                if (isModified && updateAll)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }
                return;
            }

            mExternal.LinesList[lineIdx].UnitsList[unitIdx] = newUnit;

            // Disabling the line or the unit removes the unit's signals, then UpdateOUSignals
            // removes the OU block if no other enabled unit still uses it. Enabling a disabled
            // unit first creates the OU block if needed, then the unit's signals. Other edits to
            // an already enabled unit do not rebuild signals here.
            if ((!mExternal.LinesList[lineIdx].Enabled) || (!mExternal.LinesList[lineIdx].UnitsList[unitIdx].Enabled))
            {
                //Remove all signals
                DeleteUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
                UpdateOUSignals(lineIdx, oldOUIndex, newOUIndex, unitIdx);
            }
            else if (((newUnitEnabled) && (!oldUnitEnabled)))
            {
                UpdateOUSignals(lineIdx, oldOUIndex, newOUIndex, unitIdx);
                // The OU block is created before the unit block; both insert at positions
                // GetIdToInsert computes from the current lists.
                CreateUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
            }

            if (isModified)
            {
                // When a second line is enabled with at least one enabled unit, the user is asked
                // to resolve the combination with the BACnet side (see
                // ManageDualRtuChangeWithMstp).
                if (mExternal.LinesList.Count >= 2 && mExternal.LinesList[1].Enabled)
                {
                    if (mExternal.LinesList[1].UnitsList.Any(x => x.Enabled))
                    {
                        ManageDualRtuChangeWithMstp();
                    }
                }

                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Event to modify some parameters from a unit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModifyUnit(object sender, EventArgs e)
        {
            MyEventArgs eventArgs = (MyEventArgs)e;
            PAUnit newUnit = (PAUnit)sender;
            int lineIdx = (int)eventArgs.Args[0];
            int unitIdx = (int)eventArgs.Args[1];
            bool isModified = (bool)eventArgs.Args[2];

            int oldOUIndex = mExternal.LinesList[lineIdx].UnitsList[unitIdx].OutdoorUnit;
            int newOUIndex = newUnit.OutdoorUnit;

            // Unlike AddRemoveUnit, an enabled unit that changed is rebuilt completely: its
            // signals are deleted, the OU block is adjusted for a possible OU move, and the
            // signals are recreated, for example after a change between PAC and non-PAC type.
            if (JalvirixPA.PAUnitsEqual(newUnit, mExternal.LinesList[lineIdx].UnitsList[unitIdx])) return;

            mExternal.LinesList[lineIdx].UnitsList[unitIdx] = newUnit;

            // A disabled unit only has its data stored; no signals are touched and no save is
            // flagged.
            if (!newUnit.Enabled) return;

            DeleteUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
            UpdateOUSignals(lineIdx, oldOUIndex, newOUIndex, unitIdx);
            CreateUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);

            if (isModified)
            {
                UpdateSignalsGridView("", e);
            }
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// This method deletes all OU signals related to given oldIndex, if it's needed, and create those related to the new index.
        /// </summary>
        /// <param name="lineIdx">Index of line</param>
        /// <param name="oldOUIndex">Index of old OU</param>
        /// <param name="newOUIndex">Index of new OU</param>
        /// <param name="currentUnit">Modified Unit Index</param>
        private void UpdateOUSignals(int lineIdx, int oldOUIndex, int newOUIndex, int currentUnit)
        {
            // OU blocks are shared by all enabled units on the same OU. The old block is deleted
            // unless another enabled unit still uses oldOUIndex; a new block is created unless the
            // line or current unit is disabled or another enabled unit already uses newOUIndex.
            bool deleteOld = true;
            bool createNew = true;

            if (!mExternal.LinesList[lineIdx].Enabled)
            {
                deleteOld = true;
                createNew = false;
            }
            else
            {
                if (!mExternal.LinesList[lineIdx].UnitsList[currentUnit].Enabled)
                {
                    createNew = false;
                }
                // Example: units 0 and 1 both on OU 2, and unit 0 moves to OU 3. Unit 1 still uses
                // OU 2, so nothing is deleted; no other enabled unit uses OU 3, so its block is
                // created. currentUnit is compared with each unit's Index, treating Index as the
                // position in UnitsList.
                foreach (var unit in mExternal.LinesList[lineIdx].UnitsList)
                {
                    if ((unit.Index != currentUnit) && (unit.Enabled))
                    {
                        if (unit.OutdoorUnit == oldOUIndex)
                        {
                            deleteOld = false;
                        }
                        if (unit.OutdoorUnit == newOUIndex)
                        {
                            createNew = false;
                        }
                    }
                }
            }

            if (deleteOld)
            {
                // Only OU-level objects (UnitID -1) of this line and OU are removed, from the
                // highest ConfigID down.
                List<PAObject> toDelete = mExternal.PaObjects.Where(x => (x.LineIndex == lineIdx) && (x.UnitID == -1) && (x.OuID == oldOUIndex)).ToList().OrderByDescending(x => x.ConfigID).ToList();

                foreach (PAObject obj in toDelete)
                {
                    DeleteObject(obj.ConfigID);
                }
            }

            if (createNew)
            {
                // The insertion point is computed after the deletions so it reflects the current
                // lists.
                int idPosition = mExternal.GetIdToInsert(-1, newOUIndex, lineIdx);

                CreateOUSignals(lineIdx, newOUIndex, idPosition);
            }
        }

        /// <summary>
        /// This method deletes all OU signals, initializes and creates OU signals of the current units
        /// </summary>
        /// <returns>Returns position to insert next signal</returns>
        public int CreateOUSignals(int lineIdx, int ouIndex, int configIDOffset)
        {
            // The block size depends on whether any unit assigned to this OU, enabled or not, is
            // PAC: 6 objects without working times 2 and 3, otherwise 8; the same flag goes to
            // CreateThisOUSignals so the shift matches the objects created.
            List<PAUnit> listAssignProv = mExternal.LinesList[lineIdx].UnitsList.Where(x => x.OutdoorUnit == ouIndex).ToList();
            bool isPACLine = false;
            if (listAssignProv.Exists(o => o.Type == PAUnitType.PAC))
            {
                isPACLine = true;
            }
            int incremetarIdx = isPACLine ? 6 : 8;

            //Increment configID for objects
            mInternal.IncrementIdxConfig((configIDOffset - 1), incremetarIdx);
            // Both protocols shift the ConfigIDs after configIDOffset - 1 by the block size,
            // leaving room for the new objects; a block of 8 inserted at 40 then occupies
            // ConfigIDs 40 to 47.
            mExternal.IncrementIdxConfig((configIDOffset - 1), incremetarIdx);

            //Create objects
            CreateThisOUSignals(lineIdx, ouIndex, configIDOffset, isPACLine);

            //Reorganize lists
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            // Re-sorting puts each object back at the list index equal to its ConfigID, keeping
            // the two lists parallel.
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();

            // Returns the position just after the new block, for example 48 for 8 objects inserted
            // at 40.
            return configIDOffset + incremetarIdx;
        }
        /// <summary>
        /// This method create the OU signals with recived parameters and move position.
        /// </summary>
        /// <param name="lineIdx">lineIndex for the Signals</param>
        /// <param name="ouIndex">ouIndex for the Signals</param>
        /// <param name="position">postion for insert the signals</param>
        private void CreateThisOUSignals(int lineIdx, int ouIndex, int position, bool isPACLine)
        {
            int configId;

            //insert here position or if == -1 insert in end.
            if (position == -1)
            {
                // Position -1 appends after the last object. The BACnet objects and then the PA
                // objects are created in the same order from the same starting ConfigID, which is
                // how each pair ends up sharing an index.
                configId = mInternal.BacObjects.Count;
            }
            else
            {
                configId = position;
            }

            //BACnet objects
            CreatePABacNetObject(lineIdx, -1, ouIndex, SIG_BAC_PA_OU_COMMERROR_S, configId++, BacnetType.BI, true, -1, 3, true, false);
            CreatePABacNetObject(lineIdx, -1, ouIndex, SIG_BAC_PA_OU_DEMANDLIMIT_S, configId++, BacnetType.AI, true, 95, -1, true, false);
            CreatePABacNetObject(lineIdx, -1, ouIndex, SIG_BAC_PA_OU_DEMANDLIMIT_C, configId++, BacnetType.AO, true, 95, -1, true, false);
            CreatePABacNetObject(lineIdx, -1, ouIndex, SIG_BAC_PA_OU_HIGHPRESSURE_S, configId++, BacnetType.AI, true, 95, -1, true, false);
            CreatePABacNetObject(lineIdx, -1, ouIndex, SIG_BAC_PA_OU_LOWPRESSURE_S, configId++, BacnetType.AI, true, 95, -1, true, false);
            CreatePABacNetObject(lineIdx, -1, ouIndex, SIG_BAC_PA_OU_WORKINGTIME1_S, configId++, BacnetType.AI, true, 95, -1, true, false);
            // Working times 2 and 3 exist only for non-PAC blocks. The last call does not advance
            // the counter because it is not read afterwards.
            if (!isPACLine)
            {
                CreatePABacNetObject(lineIdx, -1, ouIndex, SIG_BAC_PA_OU_WORKINGTIME2_S, configId++, BacnetType.AI, true, 95, -1, true, false);
                CreatePABacNetObject(lineIdx, -1, ouIndex, SIG_BAC_PA_OU_WORKINGTIME3_S, configId, BacnetType.AI, true, 95, -1, true, false);
            }


            //insert here position or if == -1 insert in end.
            if (position == -1)
            {
                configId = mInternal.BacObjects.Count;
            }
            else
            {
                configId = position;
            }

            //External devices
            mExternal.CreatePAObject(configId, configId++, lineIdx, -1, ouIndex, true, true, true, 4, SIG_BAC_PA_OU_COMMERROR_S);
            // In each call the first argument is evaluated before configId++ runs, since C#
            // evaluates arguments left to right, so both ConfigID arguments get the same value and
            // the counter then advances.
            mExternal.CreatePAObject(configId, configId++, lineIdx, -1, ouIndex, true, true, true, 0, SIG_BAC_PA_OU_DEMANDLIMIT_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, -1, ouIndex, true, true, false, 0, SIG_BAC_PA_OU_DEMANDLIMIT_C);
            mExternal.CreatePAObject(configId, configId++, lineIdx, -1, ouIndex, true, true, true, 1, SIG_BAC_PA_OU_HIGHPRESSURE_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, -1, ouIndex, true, true, true, 2, SIG_BAC_PA_OU_LOWPRESSURE_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, -1, ouIndex, true, true, true, 3, SIG_BAC_PA_OU_WORKINGTIME1_S);
            if (!isPACLine)
            {
                mExternal.CreatePAObject(configId, configId++, lineIdx, -1, ouIndex, true, true, true, SIG_BAC_PA_OU_WORKINGTIME2_S, SIG_BAC_PA_OU_WORKINGTIME2_S);
                mExternal.CreatePAObject(configId, configId, lineIdx, -1, ouIndex, true, true, true, SIG_BAC_PA_OU_WORKINGTIME3_S, SIG_BAC_PA_OU_WORKINGTIME3_S);
            }

            return;
        }

        /// <summary>
        /// This method obtains the InstanceMode and calls to correct signals initialize method.
        /// </summary>
        /// <param name="sender">The object which raised the event</param>
        /// <param name="e">Not used</param>
        private void InitializeSignals(object sender, EventArgs e)
        {
            //Create Global signals
            InitializeGlobalSignals();

            //Create PA Signals
            InitializePALines(sender, e);

        }

        /// <summary>
        /// This method delete, initializes and creates all GLOBAL signals
        /// </summary>
        private void InitializeGlobalSignals()
        {
            //Delete Global signals
            DeleteGlobalSignals();

            //Create Global signals
            CreateGlobalSignals();
        }

        /// <summary>
        /// Method to create all the Global signals from the current configuration settings
        /// </summary>
        public void CreateGlobalSignals()
        {
            // Returns the postion to insert de new signal
            int idPosition = mExternal.GetIdToInsert(-1, -1, -1);

            //Get number of signals added
            int globSigAdded = GetGlobalSignalsToAdd();

            //Increment signals ConfigID for next objects
            mInternal.IncrementIdxConfig((idPosition - 1), globSigAdded);
            // GetIdToInsert(-1, -1, -1) gives the position of the global block, and the shift
            // count from GetGlobalSignalsToAdd must equal the objects
            // CreateGlobalSignalsWithParams creates: 5, or 11 with occupancy.
            mExternal.IncrementIdxConfig((idPosition - 1), globSigAdded);

            CreateGlobalSignalsWithParams(idPosition);

            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// This method returns the quantity of Global signals added
        /// </summary>
        /// <returns>Number of global signals</returns>
        private int GetGlobalSignalsToAdd()
        {
            // Five command objects always, plus six occupancy objects when occupancy is enabled,
            // matching CreateGlobalSignalsWithParams.
            int signalsAdded = 5;
            if (mExternal.OccupConfig.Enabled)
            {
                signalsAdded += 6;
            }

            return signalsAdded;
        }

        /// <summary>
        /// This method creates the Global signals
        /// </summary>
        /// <param name="position">Insertion position or -1 to insert in end</param>
        private void CreateGlobalSignalsWithParams(int position)
        {
            int configId;

            //insert here position or if == -1 insert in end.
            if (position == -1)
            {
                configId = mInternal.BacObjects.Count;
            }
            else
            {
                configId = position;
            }

            //Create General Signals
            //Units depend on configuration
            int units = 62; //CELSIUS
            // Any temperature mode other than FAHRENHEIT uses the Celsius units value.
            if (mExternal.TemperatureMode == PATemperatureMode.FAHRENHEIT)
            {
                units = 64; //FAHRENHEIT
            }

            if (mExternal.OccupConfig.Enabled)
            {
                // Occupancy objects come first in the global block, then on/off, mode, fan speed,
                // vane and setpoint; the PA objects below follow the same order so pairs share
                // ConfigIDs.
                CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_OCC_COOLSETP, configId++, BacnetType.AV, true, units, -1, true, true);
                CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_OCC_HEATSETP, configId++, BacnetType.AV, true, units, -1, true, true);
                CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_UNOCC_COOLSETP, configId++, BacnetType.AV, true, units, -1, true, true);
                CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_UNOCC_HEATSETP, configId++, BacnetType.AV, true, units, -1, true, true);
                CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_OCC_CONTCHECK, configId++, BacnetType.BV, true, -1, 0, true, true);
                CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_OCC_DEADBAND, configId++, BacnetType.BV, true, -1, 1, true, true);
            }
            CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_ONOFF, configId++, BacnetType.BO, true, -1, 2, true, true);
            // The trailing argument is the conversion id: mode, fan speed and vane outputs use 0,
            // 4 and 2, ids registered in InitializeConversions. The stateIndex before the flags
            // selects the state text list, 0 being the five-mode list and 1 the four fan speeds.
            CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_MODE, configId++, BacnetType.MO, true, -1, 0, true, true, 0);
            CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_FANSPEED, configId++, BacnetType.MO, true, -1, 1, true, true, 4);
            CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_VANEPOS, configId++, BacnetType.MO, true, -1, 2, true, true, 2);
            CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_SETPOINT, configId, BacnetType.AO, true, units, -1, true, true);

            //insert here position or if == -1 insert in end.
            if (position == -1)
            {
                configId = mInternal.BacObjects.Count;
            }
            else
            {
                configId = position;
            }

            //Create both External devices
            if (mExternal.OccupConfig.Enabled)
            {
                // Global PA objects use line, unit and OU -1. For global and unit objects the
                // eighth argument is false exactly for the ids IsExternalSignalReadable treats as
                // write-only.
                mExternal.CreatePAObject(configId, configId++, -1, -1, -1, true, true, true, 5, SIG_BAC_PA_GLOBAL_OCC_COOLSETP);
                mExternal.CreatePAObject(configId, configId++, -1, -1, -1, true, true, true, 6, SIG_BAC_PA_GLOBAL_OCC_HEATSETP);
                mExternal.CreatePAObject(configId, configId++, -1, -1, -1, true, true, true, 7, SIG_BAC_PA_GLOBAL_UNOCC_COOLSETP);
                mExternal.CreatePAObject(configId, configId++, -1, -1, -1, true, true, true, 8, SIG_BAC_PA_GLOBAL_UNOCC_HEATSETP);
                mExternal.CreatePAObject(configId, configId++, -1, -1, -1, true, true, true, 9, SIG_BAC_PA_GLOBAL_OCC_CONTCHECK);
                mExternal.CreatePAObject(configId, configId++, -1, -1, -1, true, true, true, 10, SIG_BAC_PA_GLOBAL_OCC_DEADBAND);
            }
            mExternal.CreatePAObject(configId, configId++, -1, -1, -1, true, true, false, 0, SIG_BAC_PA_GLOBAL_ONOFF);
            mExternal.CreatePAObject(configId, configId++, -1, -1, -1, true, true, false, 1, SIG_BAC_PA_GLOBAL_MODE);
            mExternal.CreatePAObject(configId, configId++, -1, -1, -1, true, true, false, 2, SIG_BAC_PA_GLOBAL_FANSPEED);
            mExternal.CreatePAObject(configId, configId++, -1, -1, -1, true, true, false, 3, SIG_BAC_PA_GLOBAL_VANEPOS);
            mExternal.CreatePAObject(configId, configId, -1, -1, -1, true, true, false, 4, SIG_BAC_PA_GLOBAL_SETPOINT);
        }

        /// <summary>
        /// This method deletes all Global signals
        /// </summary>
        private void DeleteGlobalSignals()
        {
            // Global objects are those with line, unit and OU all -1; deletion runs from the
            // highest ConfigID down.
            List<PAObject> toDelete = mExternal.PaObjects.Where(x => x.LineIndex == -1 && x.UnitID == -1 && x.OuID == -1).ToList().OrderByDescending(x => x.ConfigID).ToList();

            foreach (PAObject obj in toDelete)
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// This method deletes, initializes and creates all PA signals
        /// </summary>
        /// <param name="sender">List of PALines</param>
        /// <param name="e">Event Unused</param>
        private void InitializePALines(object sender, EventArgs e)
        {
            // The sender is the full line list; the list and each line's unit list are copied into
            // new List instances before being stored, and each line is then rebuilt by
            // InitializePALine.
            List<PALine> lines = (List<PALine>)sender;

            mExternal.LinesList = lines.ToList();

            for (int i = 0; i < lines.Count; i++)
            {
                PALine auxLine = lines[i];
                auxLine.UnitsList = lines[i].UnitsList.ToList();

                mExternal.LinesList[i] = auxLine;

                // Each line rebuild raises the grid and save events itself; both are raised once
                // more after the loop.
                InitializePALine(mExternal.LinesList[i], new MyEventArgs(new object[] { i }));
            }

            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// This method deletes, initializes and create all PA Broadcast objects
        /// </summary>
        /// <param name="Line">PALine</param>
        private void InitializePALine(object sender, EventArgs e)
        {
            // The line is rebuilt from scratch: all its objects, OU and unit level, are deleted,
            // then, if the line is enabled, OU blocks are created before the blocks of each
            // enabled unit; disabled units get no objects.
            PALine newLine = new PALine((PALine)sender);
            // newLine.Index is used as the position in LinesList.
            mExternal.LinesList[newLine.Index] = newLine;

            //Delete all objects of that line
            var toDelete = mExternal.PaObjects.Where(x => (x.LineIndex == newLine.Index)).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (var obj in toDelete)
            {
                DeleteObject(obj.ConfigID);
            }

            if (mExternal.LinesList[newLine.Index].Enabled)
            {
                InitializeOUSignals(newLine.Index);

                foreach (PAUnit unit in mExternal.LinesList[newLine.Index].UnitsList.Where(x => x.Enabled))
                {
                    CreateUnitSignals(newLine.Index, unit);
                }
            }

            // Same second-line check as in AddRemoveUnit: an enabled second line with an enabled
            // unit triggers the question to the user.
            if (mExternal.LinesList.Count >= 2 && mExternal.LinesList[1].Enabled)
            {
                if (mExternal.LinesList[1].UnitsList.Any(x => x.Enabled))
                {
                    ManageDualRtuChangeWithMstp();
                }
            }

            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Method to calculte an ID to insert 
        /// </summary>
        /// <param name="lineIdx">Line ID</param>
        /// <returns>Returns position to insert next signal</returns>
        private int CalculteIdToInsertBroadcast(int lineIdx)
        {
            var existingObjectsWithLesserLine = mExternal.PaObjects.Where(x => x.LineIndex < lineIdx).ToList();
            if (existingObjectsWithLesserLine.Count == 0) return 0; //insert in 1st position

            return existingObjectsWithLesserLine.OrderByDescending(x => x.ConfigID).First().ConfigID + 1; //insert after last line signal
        }

        private int CalculteIdToInsertGeneral()
        {
            //insert in 1st position
            return 0;
        }

        /// <summary>
        /// This method delete all Broadcast signals for indexed line
        /// </summary>
        /// <param name="lineIdx">index of Line</param>
        private void DeleteBroadcastSignals(int lineIdx)
        {
            // Line-level objects are those of this line with unit and OU both -1; they are removed
            // from the highest ConfigID down.
            var toDelete = mExternal.PaObjects.Where(x => (x.LineIndex == lineIdx) && (x.UnitID == -1) && (x.OuID == -1)).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (var obj in toDelete)
            {
                DeleteObject(obj.ConfigID);
            }
        }

        private void InitializeOUSignals(int lineIdx)
        {
            List<int> outdoorsActivies;
            // Distinct OU indexes of enabled units, in the order they first appear in UnitsList;
            // each gets one block at the position from GetIdToInsert. Example: enabled units on
            // OUs 1, 0, 1 give blocks for OU 1 then OU 0.
            outdoorsActivies = mExternal.LinesList[lineIdx].UnitsList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();
            for (int i = 0; i < outdoorsActivies.Count; i++)
            {
                int idPosition = mExternal.GetIdToInsert(-1, outdoorsActivies[i], lineIdx);
                CreateOUSignals(lineIdx, outdoorsActivies[i], idPosition);
            }
        }

        /// <summary>
        /// Event to modify a unit without updating the signals tab UI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs eventArgs = (MyEventArgs)e;
            PAUnit newUnit = (PAUnit)sender;
            int lineIdx = (int)eventArgs.Args[0];
            int unitIdx = (int)eventArgs.Args[1];
            // Only the unit data is stored and a save flagged; signals and the grid are left
            // untouched.
            if (JalvirixPA.PAUnitsEqual(newUnit, mExternal.LinesList[lineIdx].UnitsList[unitIdx])) return;

            mExternal.LinesList[lineIdx].UnitsList[unitIdx] = newUnit;

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Event to update the OccupancyConfig
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateOccupancyConfig(object sender, EventArgs e)
        {
            // Occupancy adds 6 global objects and 2 per unit, so every signal is regenerated and
            // user settings restored.
            mExternal.OccupConfig = new PAOccupancyConfig((PAOccupancyConfig)sender);
            InitializeAndRestore();
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// This method initializes all PA signals with the current configuration and restores user PA objects configuration.
        /// </summary>
        private void InitializeAndRestore()
        {
            // The current lists are copied first because InitializeSignals deletes and recreates
            // every object; RestoreUserConfig then matches old objects to new ones by address and
            // signal ids.
            List<BACNetSrvObject> _userBACObjects = mInternal.BacObjects.ToList();
            List<PAObject> _userPAObjects = mExternal.PaObjects.ToList();

            InitializeSignals(mExternal.LinesList, new EventArgs());
            RestoreUserConfig(_userBACObjects, _userPAObjects);
        }

        /// <summary>
        /// Event to update the ConsumptionFunction
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            // Only a change of Enabled alters the object set (3 consumption objects per unit), so
            // only then is everything regenerated; meter or assignment edits are just stored.
            bool equal = mExternal.ConsumptionFunction.Enabled == ((ConsumptionFunction)sender).Enabled;
            mExternal.ConsumptionFunction = new ConsumptionFunction((ConsumptionFunction)sender);

            if (!equal)
            {
                InitializeAndRestore();
            }

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Event to update the temperature sensor configuration
        /// </summary>
        /// <param name="sender">Changed temperature sensor configuration</param>
        /// <param name="e"></param>
        private void UpdateTempSensor(object sender, EventArgs e)
        {
            // The sensor adds one object per unit, so all signals are regenerated and user
            // settings restored.
            mInternal.TempSensorConfig = ((TempSensor)sender);
            InitializeAndRestore();
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Event to update the Temperature Mode of the Project.
        /// </summary>
        /// <param name="sender">Changed TemperatureMode</param>
        /// <param name="e"></param>
        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            // The temperature mode sets the BACnet units and allowed-value texts of temperature
            // objects, so all signals are regenerated.
            mExternal.TemperatureMode = (PATemperatureMode)sender;
            InitializeAndRestore();
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Event to update data from a line without updating the UI.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModifyLineNoUpdate(object sender, EventArgs e)
        {
            PALine newLine = new PALine((PALine)sender);

            // newLine.Index is used as the list position; only the data is stored, without
            // touching signals or the grid.
            mExternal.LinesList[newLine.Index] = newLine;

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// This method deletes all UNIT signals for indexed line and unit
        /// </summary>
        /// <param name="lineIdx">Index of Line</param>
        /// <param name="unit">Index of Unit</param>
        private void DeleteUnitSignals(int lineIdx, PAUnit unit)
        {
            // Matches by line and unit Index only, so the OU block (UnitID -1) is left for
            // UpdateOUSignals to handle.
            var toDelete = mExternal.PaObjects.Where(x => (x.LineIndex == lineIdx) && (x.UnitID == unit.Index)).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (var obj in toDelete)
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// This method initializes and creates the Unit signals of the current unit
        /// </summary>
        public void CreateUnitSignals(int lineIdx, PAUnit unit)
        {
            // Returns the postion to insert de new signal
            int position = mExternal.GetIdToInsert(unit.Index, -1, lineIdx);

            //get the number of signals to add
            int incremetarIdx = GetSignalsToAdd(unit, mInternal.TempSensorConfig);

            //Increment signals ConfigID for next objects
            mInternal.IncrementIdxConfig((position - 1), incremetarIdx);
            // The shift count from GetSignalsToAdd must equal what CreateSignalsWithParams creates
            // for the same unit, or ConfigIDs overlap or leave gaps; both read unit.Type,
            // TempSensorConfig, OccupConfig and ConsumptionFunction.
            mExternal.IncrementIdxConfig((position - 1), incremetarIdx);

            CreateSignalsWithParams(lineIdx, unit, mInternal.TempSensorConfig, position);

            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// This method create the unit signals
        /// </summary>
        /// <param name="lineIdx">lineIndex for the Signals</param>
        /// <param name="unit">unit for the Signals</param>
        /// <param name="bacTempSensor">boolean indicated, if Temperature Sensor BACnet object is enabled</param>
        /// <param name="configID">postion for insert the signals</param>
        private void CreateSignalsWithParams(int lineIdx, PAUnit unit, TempSensor bacTempSensor, int configID = -1)
        {
            int configId;

            //insert here position or if == -1 insert in end.
            if (configID == -1)
            {
                // Position -1 appends after the last BACnet object.
                configId = mInternal.BacObjects.Count;
            }
            else
            {
                configId = configID;
            }

            //get unitIndex
            int unitID = unit.Index;

            //Units depend on configuration
            int units = 62; //CELSIUS
            if (mExternal.TemperatureMode == PATemperatureMode.FAHRENHEIT)
            {
                units = 64; //FAHRENHEIT
            }

            //BACnet objects
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_ONOFF_S, configId++, BacnetType.BI, true, -1, 2, false, false);
            // Creation order here defines a unit's row order; the PA objects below use the same
            // order and starting ConfigID so each pair shares an index.
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_ONOFF_C, configId++, BacnetType.BO, true, -1, 2, false, false);
            // Status and command of one quantity can use different state lists: mode status uses
            // list 4 (seven modes) and the command list 0 (five modes); fan speed status uses list
            // 3 (six speeds) and the command list 1 (four).
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_MODE_S, configId++, BacnetType.MI, true, -1, 4, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_MODE_C, configId++, BacnetType.MO, true, -1, 0, false, false, 0);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_SETPOINT_S, configId++, BacnetType.AI, true, units, -1, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_SETPOINT_C, configId++, BacnetType.AO, true, units, -1, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_FANSPEED_S, configId++, BacnetType.MI, true, -1, 3, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_FANSPEED_C, configId++, BacnetType.MO, true, -1, 1, false, false, 4);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_VANEPOS_S, configId++, BacnetType.MI, true, -1, 2, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_VANEPOS_C, configId++, BacnetType.MO, true, -1, 2, false, false, 2);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_ROOMTEMP_S, configId++, BacnetType.AI, true, units, -1, false, false);

            // The ambient temperature object sits right after room temperature; GetSignalsToAdd
            // adds 1 for it.
            if (bacTempSensor.Enabled)
            {
                CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_BAC_TEMP_AMB, configId++, BacnetType.AO, true, units, -1, false, false);
            }

            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_REMOTECONTROL_S, configId++, BacnetType.BI, true, -1, 4, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_REMOTECONTROL_C, configId++, BacnetType.BO, true, -1, 4, false, false);

            // PAC units skip the five discharge objects, which is the difference between 38 and 33
            // in GetSignalsToAdd.
            if (unit.Type != PAUnitType.PAC)
            {
                CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_DISCH_SETP_COOL_S, configId++, BacnetType.AI, true, units, -1, false, false);
                CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_DISCH_SETP_COOL_C, configId++, BacnetType.AO, true, units, -1, false, false);
                CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_DISCH_SETP_HEAT_S, configId++, BacnetType.AI, true, units, -1, false, false);
                CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_DISCH_SETP_HEAT_C, configId++, BacnetType.AO, true, units, -1, false, false);
                CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_DISCH_CURRTEMP_S, configId++, BacnetType.AI, true, units, -1, false, false);
            }

            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_HEAT_EXCHANGTEMP_S, configId++, BacnetType.AI, true, units, -1, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_HEAT_SETP_UPLIMIT_S, configId++, BacnetType.AI, true, units, -1, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_HEAT_SETP_LOWLIMIT_S, configId++, BacnetType.AI, true, units, -1, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_COOL_SETP_UPLIMIT_S, configId++, BacnetType.AI, true, units, -1, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_COOL_SETP_LOWLIMIT_S, configId++, BacnetType.AI, true, units, -1, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_DRY_SETP_UPLIMIT_S, configId++, BacnetType.AI, true, units, -1, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_DRY_SETP_LOWLIMIT_S, configId++, BacnetType.AI, true, units, -1, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_AUTO_SETP_UPLIMIT_S, configId++, BacnetType.AI, true, units, -1, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_AUTO_SETP_LOWLIMIT_S, configId++, BacnetType.AI, true, units, -1, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_UNIT_ERRORCODE_S, configId++, BacnetType.AI, true, 95, -1, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_FILTERSIGN_S, configId++, BacnetType.BI, true, -1, 5, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_FILTERRESET_C, configId++, BacnetType.BO, true, -1, 6, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_COMMERROR_S, configId++, BacnetType.BI, true, -1, 3, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_ALLOW_ONOFF_S, configId++, BacnetType.BI, true, -1, 7, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_ALLOW_ONOFF_C, configId++, BacnetType.BO, true, -1, 7, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_ALLOW_MODE_S, configId++, BacnetType.BI, true, -1, 7, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_ALLOW_MODE_C, configId++, BacnetType.BO, true, -1, 7, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_ALLOW_SETPOINT_S, configId++, BacnetType.BI, true, -1, 7, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_ALLOW_SETPOINT_C, configId++, BacnetType.BO, true, -1, 7, false, false);
            CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_UNITTYPE_S, configId++, BacnetType.MI, true, -1, 5, false, false);
            // Occupancy adds 2 objects and consumption 3, matching GetSignalsToAdd.
            if (mExternal.OccupConfig.Enabled)
            {
                CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_OCCUPANCY_S, configId++, BacnetType.MI, true, -1, 6, false, false);
                CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_OCCUPANCY_C, configId++, BacnetType.MO, true, -1, 6, false, false, 3);
            }

            if (mExternal.ConsumptionFunction.Enabled)
            {
                CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_CONSUMP_YESTERDAY_S, configId++, BacnetType.AI, true, SIG_BAC_PA_HEAT_SETP_UPLIMIT_S, -1, false, false);
                CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_CONSUMP_TODAY_S, configId++, BacnetType.AI, true, SIG_BAC_PA_HEAT_SETP_UPLIMIT_S, -1, false, false);
                CreatePABacNetObject(lineIdx, unitID, -1, SIG_BAC_PA_CONSUMP_TOTAL_S, configId++, BacnetType.AI, true, SIG_BAC_PA_HEAT_SETP_UPLIMIT_S, -1, false, false);

            }

            //insert here position or if == -1 insert in end.
            if (configID == -1)
            {
                // PaObjects.Count is read before any PA object is added, so with parallel lists it
                // equals the starting ConfigID the BACnet objects used above.
                configId = mExternal.PaObjects.Count;
            }
            else
            {
                configId = configID;
            }

            //External devices
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, 0, SIG_BAC_PA_ONOFF_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, false, 0, SIG_BAC_PA_ONOFF_C);
            // Only the mode, fan speed, vane and occupancy status objects pass the two extra
            // trailing arguments.
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, 1, SIG_BAC_PA_MODE_S, 1, true);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, false, 1, SIG_BAC_PA_MODE_C);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, 2, SIG_BAC_PA_SETPOINT_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, false, 2, SIG_BAC_PA_SETPOINT_C);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, 3, SIG_BAC_PA_FANSPEED_S, 2, true);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, false, 3, SIG_BAC_PA_FANSPEED_C);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, 4, SIG_BAC_PA_VANEPOS_S, 2, true);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, false, 4, SIG_BAC_PA_VANEPOS_C);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, 5, SIG_BAC_PA_ROOMTEMP_S);
            if (bacTempSensor.Enabled)
            {
                mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, false, SIG_BAC_PA_FILTERSIGN_S, SIG_BAC_PA_BAC_TEMP_AMB);
            }
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, 6, SIG_BAC_PA_REMOTECONTROL_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, false, 6, SIG_BAC_PA_REMOTECONTROL_C);
            if (unit.Type != PAUnitType.PAC)
            {
                mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, 7, SIG_BAC_PA_DISCH_SETP_COOL_S);
                mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, false, 7, SIG_BAC_PA_DISCH_SETP_COOL_C);
                mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, 8, SIG_BAC_PA_DISCH_SETP_HEAT_S);
                mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, false, 8, SIG_BAC_PA_DISCH_SETP_HEAT_C);
                mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, 9, SIG_BAC_PA_DISCH_CURRTEMP_S);
            }
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, 10, SIG_BAC_PA_HEAT_EXCHANGTEMP_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_REMOTECONTROL_S, SIG_BAC_PA_HEAT_SETP_UPLIMIT_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_REMOTECONTROL_C, SIG_BAC_PA_HEAT_SETP_LOWLIMIT_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_DISCH_SETP_COOL_S, SIG_BAC_PA_COOL_SETP_UPLIMIT_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_DISCH_SETP_COOL_C, SIG_BAC_PA_COOL_SETP_LOWLIMIT_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_DISCH_SETP_HEAT_S, SIG_BAC_PA_DRY_SETP_UPLIMIT_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_DISCH_SETP_HEAT_C, SIG_BAC_PA_DRY_SETP_LOWLIMIT_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_DISCH_CURRTEMP_S, SIG_BAC_PA_AUTO_SETP_UPLIMIT_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_HEAT_EXCHANGTEMP_S, SIG_BAC_PA_AUTO_SETP_LOWLIMIT_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_HEAT_SETP_UPLIMIT_S, SIG_BAC_PA_UNIT_ERRORCODE_S); 
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_HEAT_SETP_LOWLIMIT_S, SIG_BAC_PA_FILTERSIGN_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, false, SIG_BAC_PA_COOL_SETP_UPLIMIT_S, SIG_BAC_PA_FILTERRESET_C);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_AUTO_SETP_LOWLIMIT_S, SIG_BAC_PA_COMMERROR_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_COOL_SETP_LOWLIMIT_S, SIG_BAC_PA_ALLOW_ONOFF_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, false, SIG_BAC_PA_COOL_SETP_LOWLIMIT_S, SIG_BAC_PA_ALLOW_ONOFF_C);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_DRY_SETP_UPLIMIT_S, SIG_BAC_PA_ALLOW_MODE_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, false, SIG_BAC_PA_DRY_SETP_UPLIMIT_S, SIG_BAC_PA_ALLOW_MODE_C);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_DRY_SETP_LOWLIMIT_S, SIG_BAC_PA_ALLOW_SETPOINT_S);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, false, SIG_BAC_PA_DRY_SETP_LOWLIMIT_S, SIG_BAC_PA_ALLOW_SETPOINT_C);
            mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_AUTO_SETP_UPLIMIT_S, SIG_BAC_PA_UNITTYPE_S);
            if (mExternal.OccupConfig.Enabled)
            {
                mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_UNIT_ERRORCODE_S, SIG_BAC_PA_OCCUPANCY_S, 3, true);
                mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, false, SIG_BAC_PA_UNIT_ERRORCODE_S, SIG_BAC_PA_OCCUPANCY_C);
            }
            if (mExternal.ConsumptionFunction.Enabled)
            {
                mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_COMMERROR_S, SIG_BAC_PA_CONSUMP_YESTERDAY_S);
                mExternal.CreatePAObject(configId, configId++, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_FILTERRESET_C, SIG_BAC_PA_CONSUMP_TODAY_S);
                // The last consumption object does not advance the counter because it is not read
                // afterwards.
                mExternal.CreatePAObject(configId, configId, lineIdx, unitID, -1, false, true, true, SIG_BAC_PA_ALLOW_ONOFF_S, SIG_BAC_PA_CONSUMP_TOTAL_S);
            }
        }

        private void CreatePABacNetObject(int lineIdx, int unitIdx, int ouIndex, int idxSignal, int cfgID, BacnetType type,
                                          bool enabled, int units, int stateIndex, bool isVirtual, bool isGeneral,
                                          int conversionID = -1, bool conversionInverted = false)

        {
            // The Active flag is resolved through the address store by signal, unit, OU and line,
            // with the requested enabled value passed along, so a flag the user stored is applied
            // again on regeneration.
            bool isActive = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, unitIdx, ouIndex, lineIdx);
            // Name, instance and allowed-values text are all derived from the same line, unit, OU
            // and signal ids; cfgID is passed twice.
            mInternal.CreateBacNetObject(GetBACNameFromIndex(lineIdx, unitIdx, idxSignal, ouIndex), type, isActive, units, stateIndex,
                -1, -1, cfgID, cfgID, isVirtual, true, GetBACInstanceFromPAUnit(lineIdx, unitIdx, idxSignal, ouIndex), -1, isGeneral,
                GetAllowedValues(unitIdx, ouIndex, idxSignal, mExternal.TemperatureMode), conversionID, conversionInverted);
        }

        private int GetBACInstanceFromPAUnit(int lineIdx, int IUIdx, int signalSpecIndex = 0, int OUIdx = -1)
        {
            // In CUSTOM mode a stored user instance for this address wins; in FIXED mode, or when
            // nothing is stored, the instance is computed from the ids below.
            if (mInternal.InstanceMode == BacInstanceMode.CUSTOM && AddressesStorer.Contains(signalSpecIndex, IUIdx, OUIdx, lineIdx, true))
            {
                return Convert.ToInt32(AddressesStorer.GetAddress(signalSpecIndex, IUIdx, OUIdx, lineIdx, true));
            }

            int ID_multiplier;

            //global signals (line= -1, Unit= -1, OUIndex = -1)
            if ((IUIdx == -1) && (OUIdx == -1))
            {
                // Global signals use the bare multiplier as instance, counted per BACnet type:
                // occupancy setpoints 0–3, the two binary values 0–1, on/off 0, the three
                // multistate outputs 0–2 and the setpoint output 0. An unknown id returns -1.
                switch (signalSpecIndex)
                {
                    //AnalogValues
                    case SIG_BAC_PA_GLOBAL_OCC_COOLSETP:
                        ID_multiplier = 0;
                        break;
                    case SIG_BAC_PA_GLOBAL_OCC_HEATSETP:
                        ID_multiplier = 1;
                        break;
                    case SIG_BAC_PA_GLOBAL_UNOCC_COOLSETP:
                        ID_multiplier = 2;
                        break;
                    case SIG_BAC_PA_GLOBAL_UNOCC_HEATSETP:
                        ID_multiplier = 3;
                        break;

                    //BinaryValues
                    case SIG_BAC_PA_GLOBAL_OCC_CONTCHECK:
                        ID_multiplier = 0;
                        break;
                    case SIG_BAC_PA_GLOBAL_OCC_DEADBAND:
                        ID_multiplier = 1;
                        break;

                    //BinaryOutputs
                    case SIG_BAC_PA_GLOBAL_ONOFF:
                        ID_multiplier = 0;
                        break;
                    //MultiStateOutputs
                    case SIG_BAC_PA_GLOBAL_MODE:
                        ID_multiplier = 0;
                        break;
                    case SIG_BAC_PA_GLOBAL_FANSPEED:
                        ID_multiplier = 1;
                        break;
                    case SIG_BAC_PA_GLOBAL_VANEPOS:
                        ID_multiplier = 2;
                        break;

                    //AnalogOutputs
                    case SIG_BAC_PA_GLOBAL_SETPOINT:
                        ID_multiplier = 0;
                        break;

                    default:
                        return -1;
                }
                return ID_multiplier;
            }

            //OU related signals (line, OU, IU = -1)
            if (OUIdx != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_PA_OU_COMMERROR_S:
                        ID_multiplier = 0;
                        break;
                    case SIG_BAC_PA_OU_DEMANDLIMIT_S:
                    case SIG_BAC_PA_OU_DEMANDLIMIT_C:
                        ID_multiplier = 0;
                        break;
                    case SIG_BAC_PA_OU_HIGHPRESSURE_S:
                        ID_multiplier = 1;
                        break;
                    case SIG_BAC_PA_OU_LOWPRESSURE_S:
                        ID_multiplier = 2;
                        break;
                    case SIG_BAC_PA_OU_WORKINGTIME1_S:
                        ID_multiplier = 3;
                        break;
                    case SIG_BAC_PA_OU_WORKINGTIME2_S:
                        ID_multiplier = 4;
                        break;
                    case SIG_BAC_PA_OU_WORKINGTIME3_S:
                        ID_multiplier = 5;
                        break;

                    default:
                        ID_multiplier = -1;
                        break;
                }

                //return OU + OU_Position + (line * extraLineGap) + id_multiplier
                return (OUIdx + 1) * 25 + 10000 + (lineIdx - 1) * 1000 + ID_multiplier;
            }
            //IU related signals
            else if (IUIdx != -1)
            {
                switch (signalSpecIndex)
                {
                    //BinaryInputs
                    case SIG_BAC_PA_ONOFF_S:
                        ID_multiplier = 0;
                        break;
                    case SIG_BAC_PA_REMOTECONTROL_S:
                        ID_multiplier = 1;
                        break;
                    case SIG_BAC_PA_FILTERSIGN_S:
                        ID_multiplier = 2;
                        break;
                    case SIG_BAC_PA_COMMERROR_S:
                        ID_multiplier = 3;
                        break;
                    case SIG_BAC_PA_ALLOW_ONOFF_S:
                        ID_multiplier = 4;
                        break;
                    case SIG_BAC_PA_ALLOW_MODE_S:
                        ID_multiplier = 5;
                        break;
                    case SIG_BAC_PA_ALLOW_SETPOINT_S:
                        ID_multiplier = 6;
                        break;

                    //BinaryOutputs
                    case SIG_BAC_PA_ONOFF_C:
                        ID_multiplier = 0;
                        break;
                    case SIG_BAC_PA_REMOTECONTROL_C:
                        ID_multiplier = 1;
                        break;
                    case SIG_BAC_PA_FILTERRESET_C:
                        ID_multiplier = 2;
                        break;
                    case SIG_BAC_PA_ALLOW_ONOFF_C:
                        ID_multiplier = 3;
                        break;
                    case SIG_BAC_PA_ALLOW_MODE_C:
                        ID_multiplier = 4;
                        break;
                    case SIG_BAC_PA_ALLOW_SETPOINT_C:
                        ID_multiplier = 5;
                        break;

                    //MultiStateInputs
                    case SIG_BAC_PA_MODE_S:
                        ID_multiplier = 0;
                        break;
                    case SIG_BAC_PA_FANSPEED_S:
                        ID_multiplier = 1;
                        break;
                    case SIG_BAC_PA_VANEPOS_S:
                        ID_multiplier = 2;
                        break;
                    case SIG_BAC_PA_UNITTYPE_S:
                        ID_multiplier = 3;
                        break;
                    case SIG_BAC_PA_OCCUPANCY_S:
                        ID_multiplier = 4;
                        break;

                    //MultiStateOutputs
                    case SIG_BAC_PA_MODE_C:
                        ID_multiplier = 0;
                        break;
                    case SIG_BAC_PA_FANSPEED_C:
                        ID_multiplier = 1;
                        break;
                    case SIG_BAC_PA_VANEPOS_C:
                        ID_multiplier = 2;
                        break;
                    case SIG_BAC_PA_OCCUPANCY_C:
                        ID_multiplier = 3;
                        break;

                    //AnalogInputs
                    case SIG_BAC_PA_SETPOINT_S:
                        ID_multiplier = 0;
                        break;
                    case SIG_BAC_PA_ROOMTEMP_S:
                        ID_multiplier = 1;
                        break;
                    case SIG_BAC_PA_DISCH_SETP_COOL_S:
                        ID_multiplier = 2;
                        break;
                    case SIG_BAC_PA_DISCH_SETP_HEAT_S:
                        ID_multiplier = 3;
                        break;
                    case SIG_BAC_PA_DISCH_CURRTEMP_S:
                        ID_multiplier = 4;
                        break;
                    case SIG_BAC_PA_HEAT_EXCHANGTEMP_S:
                        ID_multiplier = 5;
                        break;
                    case SIG_BAC_PA_HEAT_SETP_UPLIMIT_S:
                        ID_multiplier = 6;
                        break;
                    case SIG_BAC_PA_HEAT_SETP_LOWLIMIT_S:
                        ID_multiplier = 7;
                        break;
                    case SIG_BAC_PA_COOL_SETP_UPLIMIT_S:
                        ID_multiplier = 8;
                        break;
                    case SIG_BAC_PA_COOL_SETP_LOWLIMIT_S:
                        ID_multiplier = 9;
                        break;
                    case SIG_BAC_PA_DRY_SETP_UPLIMIT_S:
                        ID_multiplier = 10;
                        break;
                    case SIG_BAC_PA_DRY_SETP_LOWLIMIT_S:
                        ID_multiplier = 11;
                        break;
                    case SIG_BAC_PA_AUTO_SETP_UPLIMIT_S:
                        ID_multiplier = 12;
                        break;
                    case SIG_BAC_PA_AUTO_SETP_LOWLIMIT_S:
                        ID_multiplier = 13;
                        break;
                    case SIG_BAC_PA_UNIT_ERRORCODE_S:
                        ID_multiplier = 14;
                        break;
                    case SIG_BAC_PA_CONSUMP_YESTERDAY_S:
                        ID_multiplier = 15;
                        break;
                    case SIG_BAC_PA_CONSUMP_TODAY_S:
                        ID_multiplier = 16;
                        break;
                    case SIG_BAC_PA_CONSUMP_TOTAL_S:
                        ID_multiplier = 17;
                        break;

                    //Analog Output
                    case SIG_BAC_PA_SETPOINT_C:
                        ID_multiplier = 0;
                        break;
                    case SIG_BAC_PA_DISCH_SETP_COOL_C:
                        ID_multiplier = 1;
                        break;
                    case SIG_BAC_PA_DISCH_SETP_HEAT_C:
                        ID_multiplier = 2;
                        break;
                    case SIG_BAC_PA_BAC_TEMP_AMB:
                        ID_multiplier = 3;
                        break;

                    default:
                        ID_multiplier = -1;
                        break;
                }
                //return (IU + 1) * 100 + line * maxIULine + id_multiplier
                return (IUIdx + 1) * 100 + lineIdx * 20000 + ID_multiplier;
            }

            return -1;
        }

        /// <summary>
        /// This method returns the name of Signal by index configuration.
        /// </summary>
        /// <param name="lineIdx">lineIndex</param>
        /// <param name="IUIdx">IUIndex</param>
        /// <param name="signalSpecIndex">Index of signal in signalSpec</param>
        /// <param name="OUIdx">OUIndex</param>
        private string GetBACNameFromIndex(int lineIdx, int IUIdx, int signalSpecIndex, int OUIdx = -1)
        {
            // Global names are fixed texts without a line or unit prefix; an unknown id gives an
            // empty name.
            if ((IUIdx == -1) && (OUIdx == -1))
            {
                // Global signal
                switch (signalSpecIndex)
                {
                    case SIG_BAC_PA_GLOBAL_ONOFF:
                        return "On/Off (all units)";

                    case SIG_BAC_PA_GLOBAL_MODE:
                        return "Mode (all units)";

                    case SIG_BAC_PA_GLOBAL_FANSPEED:
                        return "FanSpeed (all units)";

                    case SIG_BAC_PA_GLOBAL_VANEPOS:
                        return "Vane Position (all units)";

                    case SIG_BAC_PA_GLOBAL_SETPOINT:
                        return "Temperature Setpoint (all units)";
                    case SIG_BAC_PA_GLOBAL_OCC_COOLSETP:
                        return "Occupancy Cool Setpoint";

                    case SIG_BAC_PA_GLOBAL_OCC_HEATSETP:
                        return "Occupancy Heat Setpoint";

                    case SIG_BAC_PA_GLOBAL_UNOCC_COOLSETP:
                        return "Unoccupancy Cool Setpoint";

                    case SIG_BAC_PA_GLOBAL_UNOCC_HEATSETP:
                        return "Unoccupancy Heat Setpoint";

                    case SIG_BAC_PA_GLOBAL_OCC_CONTCHECK:
                        return "Occupancy Continuous Check";

                    case SIG_BAC_PA_GLOBAL_OCC_DEADBAND:
                        return "Unoccupancy Deadband Action";

                    default:
                        return "";
                }

            }
            if (OUIdx != -1)
            {
                string prefix = "L" + (lineIdx + 1).ToString() + "O" + (OUIdx + 1).ToString("00");
                switch (signalSpecIndex)
                {
                    case SIG_BAC_PA_OU_COMMERROR_S:
                        return prefix + "Communication Error OU";
                    case SIG_BAC_PA_OU_DEMANDLIMIT_S:
                        return prefix + "Demand Limit. Ratio_S";
                    case SIG_BAC_PA_OU_DEMANDLIMIT_C:
                        return prefix + "Demand Limit. Ratio_C";
                    case SIG_BAC_PA_OU_HIGHPRESSURE_S:
                        return prefix + "High Pressure Sensor";
                    case SIG_BAC_PA_OU_LOWPRESSURE_S:
                        return prefix + "Low Pressure Sensor";
                    case SIG_BAC_PA_OU_WORKINGTIME1_S:
                        return prefix + "Working Time 1";
                    case SIG_BAC_PA_OU_WORKINGTIME2_S:
                        return prefix + "Working Time 2";
                    case SIG_BAC_PA_OU_WORKINGTIME3_S:
                        return prefix + "Working Time 3";
                    default:
                        return "";
                }
            }
            else
            {
                //get the unit
                PAUnit tempUnit = mExternal.LinesList[lineIdx].UnitsList[IUIdx];

                string prefix = "L" + (lineIdx + 1).ToString() + "O" + (tempUnit.OutdoorUnit + 1).ToString("00") + "U" + (tempUnit.IndoorUnit + 1).ToString("00") + "_";
                switch (signalSpecIndex)
                {
                    case SIG_BAC_PA_ONOFF_S:
                        return prefix + "On/Off_S";
                    case SIG_BAC_PA_ONOFF_C:
                        return prefix + "On/Off_C";
                    case SIG_BAC_PA_MODE_S:
                        return prefix + "Mode_S";
                    case SIG_BAC_PA_MODE_C:
                        return prefix + "Mode_C";
                    case SIG_BAC_PA_SETPOINT_S:
                        return prefix + "Setpoint_S";
                    case SIG_BAC_PA_SETPOINT_C:
                        return prefix + "Setpoint_C";
                    case SIG_BAC_PA_FANSPEED_S:
                        return prefix + "FanSpeed_S";
                    case SIG_BAC_PA_FANSPEED_C:
                        return prefix + "FanSpeed_C";
                    case SIG_BAC_PA_VANEPOS_S:
                        return prefix + "Vane Position_S";
                    case SIG_BAC_PA_VANEPOS_C:
                        return prefix + "Vane Position_C";
                    case SIG_BAC_PA_ROOMTEMP_S:
                        return prefix + "Room Temperature";
                    case SIG_BAC_PA_BAC_TEMP_AMB:
                        return prefix + "Bacnet ambient temperature";
                    case SIG_BAC_PA_REMOTECONTROL_S:
                        return prefix + "Wired Remote Controller_S";
                    case SIG_BAC_PA_REMOTECONTROL_C:
                        return prefix + "Wired Remote Controller_C";
                    case SIG_BAC_PA_DISCH_SETP_COOL_S:
                        return prefix + "Disch.Setpoint Cool_S";
                    case SIG_BAC_PA_DISCH_SETP_COOL_C:
                        return prefix + "Disch.Setpoint Cool_C";
                    case SIG_BAC_PA_DISCH_SETP_HEAT_S:
                        return prefix + "Disch.Setpoint Heat_S";
                    case SIG_BAC_PA_DISCH_SETP_HEAT_C:
                        return prefix + "Disch.Setpoint Heat_C";
                    case SIG_BAC_PA_DISCH_CURRTEMP_S:
                        return prefix + "Disch.Current Temp. ";
                    case SIG_BAC_PA_HEAT_EXCHANGTEMP_S:
                        return prefix + "Heat Exchanger Temp. ";
                    case SIG_BAC_PA_HEAT_SETP_UPLIMIT_S:
                        return prefix + "Heat Setpoint Up Limit";
                    case SIG_BAC_PA_HEAT_SETP_LOWLIMIT_S:
                        return prefix + "Heat Setpoint Low Limit";
                    case SIG_BAC_PA_COOL_SETP_UPLIMIT_S:
                        return prefix + "Cool Setpoint Up Limit";
                    case SIG_BAC_PA_COOL_SETP_LOWLIMIT_S:
                        return prefix + "Cool Setpoint Low Limit";
                    case SIG_BAC_PA_DRY_SETP_UPLIMIT_S:
                        return prefix + "Dry Setpoint Up Limit";
                    case SIG_BAC_PA_DRY_SETP_LOWLIMIT_S:
                        return prefix + "Dry Setpoint Low Limit";
                    case SIG_BAC_PA_AUTO_SETP_UPLIMIT_S:
                        return prefix + "Auto Setpoint Up Limit";
                    case SIG_BAC_PA_AUTO_SETP_LOWLIMIT_S:
                        return prefix + "Auto Setpoint Low Limit";
                    case SIG_BAC_PA_UNIT_ERRORCODE_S:
                        return prefix + "Unit Error Code";
                    case SIG_BAC_PA_FILTERSIGN_S:
                        return prefix + "Filter Sign";
                    case SIG_BAC_PA_COMMERROR_S:
                        return prefix + "Communication Error IU";
                    case SIG_BAC_PA_FILTERRESET_C:
                        return prefix + "Filter Reset";
                    case SIG_BAC_PA_ALLOW_ONOFF_S:
                        return prefix + "Allow On/Off from RC_S  ";
                    case SIG_BAC_PA_ALLOW_ONOFF_C:
                        return prefix + "Allow On/Off from RC_C";
                    case SIG_BAC_PA_ALLOW_MODE_S:
                        return prefix + "Allow Mode from RC_S";
                    case SIG_BAC_PA_ALLOW_MODE_C:
                        return prefix + "Allow Mode from RC_C";
                    case SIG_BAC_PA_ALLOW_SETPOINT_S:
                        return prefix + "Allow Setpoint from RC_S";
                    case SIG_BAC_PA_ALLOW_SETPOINT_C:
                        return prefix + "Allow Setpoint from RC_C";
                    case SIG_BAC_PA_UNITTYPE_S:
                        return prefix + "Unit Type";
                    case SIG_BAC_PA_OCCUPANCY_S:
                        return prefix + "Occupancy_S";
                    case SIG_BAC_PA_OCCUPANCY_C:
                        return prefix + "Occupancy_C";
                    case SIG_BAC_PA_CONSUMP_YESTERDAY_S:
                        return prefix + "Consumption Yesterday";
                    case SIG_BAC_PA_CONSUMP_TODAY_S:
                        return prefix + "Consumption Today";
                    case SIG_BAC_PA_CONSUMP_TOTAL_S:
                        return prefix + "Consumption Total";
                    default:
                        return "";
                }
            }
        }

        private int GetSignalsToAdd(PAUnit unit, TempSensor bacTempSensor)
        {
            int incremetarIdx;
            // Base counts reuse signal constants as numbers: SIG_BAC_PA_ALLOW_MODE_S is 33 for PAC
            // and SIG_BAC_PA_OCCUPANCY_S is 38 otherwise. Example: a non-PAC unit with sensor,
            // occupancy and consumption gives 38 + 1 + 2 + 3 = 44.
            if (unit.Type == PAUnitType.PAC)
            {
                incremetarIdx = SIG_BAC_PA_ALLOW_MODE_S;
            }
            else
            {
                incremetarIdx = SIG_BAC_PA_OCCUPANCY_S;
            }

            if (bacTempSensor.Enabled)
            {
                incremetarIdx++;
            }

            if (mExternal.OccupConfig.Enabled)
            {
                incremetarIdx += 2;
            }

            if (mExternal.ConsumptionFunction.Enabled)
            {
                incremetarIdx += 3;
            }

            return incremetarIdx;
        }

        private int CalculteIdToInsert(int lineIdx, int selectedUnit)
        {
            // Returns 0 when the line has no object with a lower UnitID, else one past the highest
            // such ConfigID; OU and line objects carry UnitID -1, so they count as lower than any
            // unit 0 or above.
            var existingSignalUnits = mExternal.PaObjects.Where(x => x.LineIndex == lineIdx && x.UnitID < selectedUnit).ToList();
            if (existingSignalUnits.Count == 0) return 0; //insert in 1st position

            return existingSignalUnits.OrderByDescending(x => x.ConfigID).First().ConfigID + 1; //insert after last line signal


        }

        #endregion

        #region -------------------------------Utils Methods-------------------------------
        /// <summary>
        /// This method returns a list with columns the Header
        /// </summary>
        /// <returns></returns>
        public override List<int> GetListVisibleCols()
        {
            //Create list with visible columns
            List<int> cols = new List<int>();

            //Internal cols
            int index = 0;
            // Internal columns are reported from index 0 and external ones from
            // mInternal.ColumnsCount on, matching the cell order built in PopulateSignalsGridView.
            mInternal.GetVisibleColumns(cols, index);

            //Specific cols
            index += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(cols, index);

            return cols;
        }

        /// <summary>
        /// Returns a list of the column headers in the table
        /// </summary>
        /// <returns></returns>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> colHeaders = new List<DataGridViewColumn>();
            // Conversion headers are only added when ConversionsEnabled returns true, which it
            // does not in this class.
            if (ConversionsEnabled())
                colHeaders.AddRange(JalvirixConversion.GetColumnHeaders());

            return colHeaders;
        }

        /// <summary>
        /// This method returns if current column is multiple changable
        /// </summary>
        /// <param name="columnIndex">Checked column index</param>
        /// <returns>Returns the Allowed column</returns>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allowed = true;
            // Internal columns ask the internal protocol, columns inside the external range ask
            // the external protocol with the grid index, and columns past both ranges are allowed.
            if (columnIndex < mInternal.ColumnsCount)
            {
                allowed = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                allowed = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return allowed;
        }
        /// <summary>
        /// this method returns if the Device in the objectId is enabled or disabled
        /// </summary>
        /// <param name="objectId">The config id of the device</param>
        /// <returns></returns>
        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.PaObjects[objectId]))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Update and check data as entered in the data grid view
        /// </summary>
        /// <param name="firstRowIndex">Index of first row</param>
        /// <param name="rowIndex">Grid view row index</param>
        /// <param name="columnIndex">Grid view column index</param>
        /// <param name="value">New value for update</param>
        /// <returns>True if data correctly update</returns>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Check changes in data fields belonging to Bacnet Protocol
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex, false, false))
            {
                return false;
            }

            // Only the internal protocol validates the value, whichever column changed.
            return true;
        }
        /// <summary>
        /// This method returns if there are any fixed rows in the signal table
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
        /// <summary>
        /// Returns a bool that determines if the signal conversions are enabled
        /// </summary>
        /// <returns></returns>
        public override bool ConversionsEnabled()
        {
            // With this false, PopulateSignalsGridView and GetSpecificColumnHeaders add no
            // conversion cells or headers.
            return false;
        }
        /// <summary>
        /// This method returns the current internal protocol
        /// </summary>
        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        #endregion

        /// <summary>
        /// Method that returns if a changed ip is detected
        /// </summary>
        /// <param name="ip">New ip</param>
        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            // The BBMD address is updated with the new IP and DHCP flag, and the method reports a
            // change in every case.
            mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        /// <summary>
        /// Method that returns should compatibility restrictions be notified to user?
        /// </summary>
        /// <param name="connectedDevice">connected device to check</param>
        /// <returns></returns>
        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                // Versions are compared as System.Version values; a device below the fixed minimum
                // returns false. An AppVersion that is null or not a valid version string throws,
                // is logged, and returns true.
                Version devVersion = new Version(connectedDevice.AppVersion);
                Version compatibleVersion = new Version("1.0.2.0");
                if (devVersion < compatibleVersion)
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: " + "Error -> " + ex.Message, 0);
                return true;
            }
        }

        #region Information functions

        /// <summary>
        /// Function to deliver the internal tooltip
        /// </summary>
        /// <param name="objIndex">Index to examine</param>
        /// <returns>Information corresponding to the tooltip</returns>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            // The internal tooltip reads the PA object at the same index, since the allowed values
            // depend on its unit, OU and signal ids.
            PAObject objeto = mExternal.PaObjects[objIndex];
            return GetAllowedValues(objeto.UnitID, objeto.OuID, objeto.SignalSpecIndex, mExternal.TemperatureMode);
        }

        /// <summary>
        /// Function to deliver the external tooltip
        /// </summary>
        /// <param name="objIndex">Index to examine</param>
        /// <returns>Information corresponding to the tooltip</returns>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            PAObject objeto = mExternal.PaObjects[objIndex];
            // The external tooltip uses SignalIndex rather than SignalSpecIndex, with platform
            // KTS.
            return JalvirixPA.GetSignalAllowedValues(objeto.SignalIndex, objeto.OuID, objeto.UnitID, mExternal.TemperatureMode, PlatformGw.KTS);
        }

        /// <summary>
        /// This function returns allowed values for the given signal
        /// </summary>
        /// <param name="IUIndex">unit index</param>
        /// <param name="OUIndex">outdoor index</param>
        /// <param name="signalSpecIndex">signal index</param>
        /// <param name="tempMode">temperature mode</param>
        /// <returns>Allowed values for the given signal </returns>
        private string GetAllowedValues(int IUIndex, int OUIndex, int signalSpecIndex, PATemperatureMode tempMode)
        {
            //global signals (line= -1, Unit= -1, OUIndex = -1)
            if ((IUIndex == -1) && (OUIndex == -1))
            {
                // Groups are chosen as in GetBACInstanceFromPAUnit: unit and OU both -1 is global,
                // an OU index is an outdoor unit, otherwise an indoor unit. Temperature texts
                // depend on tempMode; an unrecognised mode breaks out of the switch and the method
                // returns an empty string.
                switch (signalSpecIndex)
                {
                    //BinaryOutputs
                    case SIG_BAC_PA_GLOBAL_ONOFF:
                        return "0-Off,1-On";
                    //MultiStateOutputs
                    case SIG_BAC_PA_GLOBAL_MODE:
                        return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto";
                    case SIG_BAC_PA_GLOBAL_FANSPEED:
                        return "1-Auto,2-Low,3-Med,4-High";
                    case SIG_BAC_PA_GLOBAL_VANEPOS:
                        return "1-Stop,2-Pos1,3-Pos2,4-Pos3,5-Pos4,6-Pos5,7-Swing";

                    case SIG_BAC_PA_GLOBAL_SETPOINT:
                        {
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS:
                                    return "16..30 ºC";
                                case PATemperatureMode.FAHRENHEIT:
                                    return "61..86 ºF";
                                default:
                                    break;
                            }
                        }
                        break;

                    case SIG_BAC_PA_GLOBAL_OCC_COOLSETP:
                    case SIG_BAC_PA_GLOBAL_OCC_HEATSETP:
                    case SIG_BAC_PA_GLOBAL_UNOCC_COOLSETP:
                    case SIG_BAC_PA_GLOBAL_UNOCC_HEATSETP:
                        {
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS:
                                    return "-15..60 ºC";
                                case PATemperatureMode.FAHRENHEIT:
                                    return "4..140 ºF";
                                default:
                                    break;
                            }
                        }
                        break;

                    //BinaryValues
                    case SIG_BAC_PA_GLOBAL_OCC_CONTCHECK:
                        return "0-Disabled, 1-Enabled";

                    case SIG_BAC_PA_GLOBAL_OCC_DEADBAND:
                        return "0-Off, 1-Current mode";

                    default:
                        return "";
                }

            }

            if (OUIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_PA_OU_COMMERROR_S:
                        return "0-No Error, 1-Error";
                    case SIG_BAC_PA_OU_DEMANDLIMIT_S:
                    case SIG_BAC_PA_OU_DEMANDLIMIT_C:
                        return "0..200 % (255-No limit)";
                    case SIG_BAC_PA_OU_HIGHPRESSURE_S:
                    case SIG_BAC_PA_OU_LOWPRESSURE_S:
                        return "bar";

                    case SIG_BAC_PA_OU_WORKINGTIME1_S:
                    case SIG_BAC_PA_OU_WORKINGTIME2_S:
                    case SIG_BAC_PA_OU_WORKINGTIME3_S:
                        return "0..16777215 hours";

                    default:
                        return "";
                }
            }

            //IU ReadOnly Parameters def Allowed values for this signals
            if (IUIndex != -1)
            {
                // Status lists can be longer than command lists: mode status lists seven modes and
                // fan speed status six speeds, while the commands accept five and four, matching
                // the state text lists chosen at creation.
                switch (signalSpecIndex)
                {
                    //BinaryInput
                    case SIG_BAC_PA_ONOFF_S:
                        return "0-Off,1-On";
                    case SIG_BAC_PA_REMOTECONTROL_S:
                        return "0-Body sensor,1-Remote control sensor";
                    case SIG_BAC_PA_FILTERSIGN_S:
                        return "0-Normal, 1-Alarm";
                    case SIG_BAC_PA_COMMERROR_S:
                        return "0-No Error, 1-Error";
                    case SIG_BAC_PA_ALLOW_ONOFF_S:
                        return "0-Not allow, 1-Allow";
                    case SIG_BAC_PA_ALLOW_MODE_S:
                        return "0-Not allow, 1-Allow";
                    case SIG_BAC_PA_ALLOW_SETPOINT_S:
                        return "0-Not allow, 1-Allow";

                    //BinaryOutput
                    case SIG_BAC_PA_ONOFF_C:
                        return "0-Off,1-On";
                    case SIG_BAC_PA_REMOTECONTROL_C:
                        return "0-Body sensor,1-Remote control sensor";
                    case SIG_BAC_PA_FILTERRESET_C:
                        return "0-No reset, 1-Reset";
                    case SIG_BAC_PA_ALLOW_ONOFF_C:
                        return "0-Not allow, 1-Allow";
                    case SIG_BAC_PA_ALLOW_MODE_C:
                        return "0-Not allow, 1-Allow";
                    case SIG_BAC_PA_ALLOW_SETPOINT_C:
                        return "0-Not allow, 1-Allow";

                    //MultiStateInput
                    case SIG_BAC_PA_MODE_S:
                        return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto,6-AutoHeat,7-AutoCool";
                    case SIG_BAC_PA_FANSPEED_S:
                        return "1-Auto,2-Low,3-Low+,4-Med,5-Med+,6-High";
                    case SIG_BAC_PA_VANEPOS_S:
                        return "1-Stop,2-Pos1,3-Pos2,4-Pos3,5-Pos4,6-Pos5,7-Swing";
                    case SIG_BAC_PA_UNITTYPE_S:
                        return "1:Not Defined, 2-TBD, 3-GHP, 4-PAC, 5-VRF";
                    case SIG_BAC_PA_OCCUPANCY_S:
                        return "1-Occupied, 2-Unoccupied, 3-Disable";

                    //MultiStateOutput
                    case SIG_BAC_PA_MODE_C:
                        return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto";
                    case SIG_BAC_PA_FANSPEED_C:
                        return "1-Auto,2-Low,3-Med,4-High";
                    case SIG_BAC_PA_VANEPOS_C:
                        return "1-Stop,2-Pos1,3-Pos2,4-Pos3,5-Pos4,6-Pos5,7-Swing";
                    case SIG_BAC_PA_OCCUPANCY_C:
                        return "1-Occupied, 2-Unoccupied, 3-Disable";

                    //AnalogValues
                    case SIG_BAC_PA_SETPOINT_S:
                    case SIG_BAC_PA_SETPOINT_C:
                    case SIG_BAC_PA_BAC_TEMP_AMB:
                        {
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS:
                                    return "ºC";
                                case PATemperatureMode.FAHRENHEIT:
                                    return "ºF";
                                default:
                                    break;
                            }
                        }
                        break;

                    case SIG_BAC_PA_ROOMTEMP_S:
                        {
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS:
                                    return "-35..92,5 ºC";
                                case PATemperatureMode.FAHRENHEIT:
                                    return "-31..198,5 ºF";
                                default:
                                    break;
                            }
                        }
                        break;

                    case SIG_BAC_PA_UNIT_ERRORCODE_S:
                        return "0-No Error, X-Error(0..255)";

                    case SIG_BAC_PA_DISCH_SETP_COOL_S:
                    case SIG_BAC_PA_DISCH_SETP_COOL_C:
                    case SIG_BAC_PA_DISCH_SETP_HEAT_S:
                    case SIG_BAC_PA_DISCH_SETP_HEAT_C:
                        {
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS:
                                    return "-10..10 ºC";
                                case PATemperatureMode.FAHRENHEIT:
                                    return "13..50 ºF";
                                default:
                                    break;
                            }
                        }
                        break;

                    case SIG_BAC_PA_DISCH_CURRTEMP_S:
                        {
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS:
                                    return "-35..92,5 ºC";
                                case PATemperatureMode.FAHRENHEIT:
                                    return "-31..198,5 ºF";
                                default:
                                    break;
                            }
                        }
                        break;
                    case SIG_BAC_PA_HEAT_EXCHANGTEMP_S:
                        {
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS:
                                    return "-1..26 ºC";
                                case PATemperatureMode.FAHRENHEIT:
                                    return "30..79 ºF";
                                default:
                                    break;
                            }
                        }
                        break;

                    //AnalogValues - from -35 to 92,5 ºC / from -31 to 198,5 ºF
                    case SIG_BAC_PA_HEAT_SETP_UPLIMIT_S:
                    case SIG_BAC_PA_HEAT_SETP_LOWLIMIT_S:
                    case SIG_BAC_PA_COOL_SETP_UPLIMIT_S:
                    case SIG_BAC_PA_COOL_SETP_LOWLIMIT_S:
                    case SIG_BAC_PA_DRY_SETP_UPLIMIT_S:
                    case SIG_BAC_PA_DRY_SETP_LOWLIMIT_S:
                    case SIG_BAC_PA_AUTO_SETP_UPLIMIT_S:
                    case SIG_BAC_PA_AUTO_SETP_LOWLIMIT_S:
                        {
                            switch (tempMode)
                            {
                                case PATemperatureMode.CELSIUS:
                                    return "-35..92,5 ºC";
                                case PATemperatureMode.FAHRENHEIT:
                                    return "-31..198,5 ºF";
                                default:
                                    break;
                            }
                        }
                        break;

                    case SIG_BAC_PA_CONSUMP_YESTERDAY_S:
                    case SIG_BAC_PA_CONSUMP_TODAY_S:
                    case SIG_BAC_PA_CONSUMP_TOTAL_S:
                        return "kWh";

                    default:
                        return "";
                }
            }
            return "";
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
            {
                return true;
            }
            else
                return false;
        }

        public override void RecreateSignals(Version projVersion)
        {
            // Conversion and state text tables are reset first, then every signal is regenerated
            // and user settings restored as in InitializeAndRestore; projVersion itself is not
            // used.
            InitializeConversions();
            InitializeStateTexts();
            List<BACNetSrvObject> _userBACObjects = mInternal.BacObjects.ToList();
            List<PAObject> _userPAObjects = mExternal.PaObjects.ToList();
            InitializeSignals(mExternal.LinesList, new EventArgs());
            RestoreUserConfig(_userBACObjects, _userPAObjects);
        }

        /// <summary>
        /// This method replace all loaded from Xml signals in XBL, by new signals created by user.
        /// </summary>
        /// <param name="_userBACObjects"> BACNetSrvObject List with some user parameters to be restored in internal.BacObjects  </param>
        /// <param name="_userPAObjects"> PAObject List with some previous user parameters to be restored in external.PaObjects  </param>
        private void RestoreUserConfig(List<BACNetSrvObject> _userBACObjects, List<PAObject> _userPAObjects)
        {
            // For each old object, the new object with the same line, unit, OU, SignalSpecIndex
            // and SignalIndex is looked up, and Active, Name, RelinquishDefault, Cov and NcConfig
            // are copied from the old BACnet object at the same old index. Old signals with no
            // match are dropped; the instance is not copied and comes from
            // GetBACInstanceFromPAUnit instead.
            for (int i = 0; i < _userBACObjects.Count; i++)
            {
                var index_Signals = mExternal.PaObjects.FindIndex(x => x.LineIndex == _userPAObjects[i].LineIndex && x.UnitID == _userPAObjects[i].UnitID && x.OuID == _userPAObjects[i].OuID && x.SignalSpecIndex == _userPAObjects[i].SignalSpecIndex && x.SignalIndex == _userPAObjects[i].SignalIndex);
                if (index_Signals != -1)
                {
                    // The index found in PaObjects is used on BacObjects, relying on the two lists
                    // being parallel.
                    BACNetSrvObject auxBAC = mInternal.BacObjects[index_Signals];
                    auxBAC.Active = _userBACObjects[i].Active;
                    auxBAC.Name = _userBACObjects[i].Name;
                    auxBAC.RelinquishDefault = _userBACObjects[i].RelinquishDefault;
                    auxBAC.Cov = _userBACObjects[i].Cov;
                    auxBAC.NcConfig = _userBACObjects[i].NcConfig;
                    mInternal.BacObjects[index_Signals] = auxBAC;
                }
            }
        }

        public void InitializeConversions()
        {
            // Operations 0–4 and remappings 0–4 are registered from scratch, and the conversion
            // ids given to multistate command objects fall in this range. Each remapping pairs the
            // i-th stateTexts entry with the i-th outputs entry, and its count argument equals
            // both array lengths: 5, 7, 7, 3 and 4.
            mOperations.Clear();
            mFilters.Clear();
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0f));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1f));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2f));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 3f));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 4f));
            mRemappings.Clear();
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, stateTexts: new float[] { 0f, 1f, 2f, 3f, 4f }, outputs: new float[] { 1f, 4f, 3f, 2f, 0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 7, stateTexts: new float[] { 0f, 1f, 2f, 3f, 4f, 5f, 6f }, outputs: new float[] { 1f, 4f, 3f, 2f, 0f, 5f, 6f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 7, stateTexts: new float[] { 0f, 1f, 2f, 3f, 4f, 5f, 6f }, outputs: new float[] { 0f, 2f, 3f, 4f, 5f, 6f, 1f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 3, stateTexts: new float[] { 0f, 1f, 2f }, outputs: new float[] { 1f, 2f, 0f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 4, stateTexts: new float[] { 0f, 1f, 2f, 3f }, outputs: new float[] { 0f, 1f, 3f, 5f }));
        }

        private void InitializeStateTexts()
        {
            // Multistate ids 0–6 and binary ids 0–7 are the stateIndex values passed when objects
            // are created, and each multistate count equals its text array length. Example:
            // stateIndex 4 on mode status selects the seven-mode list, and stateIndex 2 on on/off
            // objects selects the Off/On pair.
            mInternal.MultiStateValues.Clear();
            mInternal.BinaryStateValues.Clear();
            //Define all MultiStateValues
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(0, 5, new string[] { "Heat", "Cool", "Fan", "Dry", "Auto" }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(1, 4, new string[] { "Auto", "Low", "Med", "High" }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(2, 7, new string[] { "Stop", "Pos1", "Pos2", "Pos3", "Pos4", "Pos5", "Swing" }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(3, 6, new string[] { "Auto", "Low", "Low+", "Med", "Med+", "High" }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(4, 7, new string[] { "Heat", "Cool", "Fan", "Dry", "Auto", "AutoHeat", "AutoCool" }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(5, 5, new string[] { "Not Defined", "TBD", "GHP", "PAC", "VRF" }, ""));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(6, 3, new string[] { "Occupied", "Unoccupied", "Disable" }, ""));

            //Define all BinaryStateValues
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(0, "Disabled", "Enabled", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(1, "Off", "Current mode", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(2, "Off", "On", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(3, "No error", "Error", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(4, "Body sensor", "Remote control sensor", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(5, "Normal", "Alarm", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(6, "No reset", "Reset", ""));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(7, "Not allow", "Allow", ""));
        }

        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // An objIndex equal to the list count means past the last row, which gets no
                // border. Otherwise a border is drawn when UnitID or OuID differs between objIndex
                // and lastIndex, that is at each unit or OU block boundary; index errors are
                // logged and give false.
                if (objIndex == mExternal.PaObjects.Count) return false; //border for last row
                if ((mExternal.PaObjects[objIndex].UnitID != mExternal.PaObjects[lastIndex].UnitID) || (mExternal.PaObjects[objIndex].OuID != mExternal.PaObjects[lastIndex].OuID))  //border points after last row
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

        /// <summary>
        /// In BACnet-JalvirixPA project, this method check is done in internal method.
        /// </summary>
        /// <param name="tempDataRow">row to check</param>
        /// <param name="indexChanged">column index changed</param>
        /// <param name="isRead">is detected by reading</param>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// In BACnet-JalvirixPA project, this method check is done in external method.
        /// </summary>
        /// <param name="tempDataRow">row to check</param>
        /// <param name="indexChanged">column index changed</param>
        /// <param name="isRead">is detected by reading</param>
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Checks if a internal cell changed is valid
        /// </summary>
        /// <param name="rowIndex">Index of the row</param>
        /// <param name="colIndex">Index of the column</param>
        /// <param name="formattedValue">Value of the cell</param>
        /// <param name="errorMessage">Error message, if exists</param>
        /// <returns></returns>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            // Internal columns are validated with the grid index and external columns with the
            // index minus mInternal.ColumnsCount; with 20 internal columns, grid column 23 is
            // external column 3. Columns beyond both ranges are accepted.
            errorMessage = "";
            RowValidation validation;

            //Internal Object
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue,
                                                   out errorMessage, out validation);
            }

            //External Object - must not occur on an internal cell
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex,
                                                   formattedValue, out errorMessage, out validation);
            }

            return true;
        }

        internal override bool CheckLowLimitations(DiscoveredDevice connectedDevice, ref string message)
        {
            //If we have a BacnetMedia and a dual RTU device
            if (connectedDevice != null)
            {
                // Only with a connected device: two licensed lines combined with Media false
                // return true and a message for the user.
                if ((mExternal.MaxLines == 2) && !mInternal.Media)
                {
                    message = Resources.message_low_bacip_media;
                    return true;
                }
            }
            return false;
        }

        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            mInternal.GetExcelSheet(_workBookClosed);
        }

        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            // If "_hideDisabledRows" is true, disabled rows are hidden
            if (HideDisabledRows)
            {
                // With HideDisabledRows a row is shown only when its PA device is enabled and its
                // BACnet object is Active.
                row.Visible = mExternal.IsEnabledDevice(mExternal.PaObjects[objCfgId]) && mInternal.BacObjects[objCfgId].Active;
            }
            else
            {
                row.Visible = true;
            }
        }

        private void ManageMstpChangeWithDualRtu(object sender)
        {
            // Asks only when the second line (index 1) is enabled with at least one enabled unit.
            // Yes disables RTU port B on the PA side and No disables MSTP on the BACnet side; the
            // dialog needs at least one open form to use as its owner.
            if (mExternal.LinesList.Count >= 2 && mExternal.LinesList[1].Enabled)
            {
                if (mExternal.LinesList[1].UnitsList.Any(x => x.Enabled))
                {
                    if (MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Internal_BAC.Resources.warning_pa_mstpChangeWithDualRtu, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        mExternal.DisableRtuPortB();
                    }
                    else
                    {
                        mInternal.DisableMstp();
                    }
                }
            }
        }

        private void ManageDualRtuChangeWithMstp()
        {
            // Counterpart of ManageMstpChangeWithDualRtu for a second-line change: when Media is
            // false, Yes disables MSTP and No disables RTU port B.
            if (!mInternal.Media)
            {
                if (MetroFramework.MetroMessageBox.Show(Application.OpenForms[0], Internal_BAC.Resources.warning_pa_dualRtuChangeWithMstp, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    mInternal.DisableMstp();
                }
                else
                {
                    mExternal.DisableRtuPortB();
                }
            }

        }

        public override void SetValidPasswordsTest()
        {
            // Assigns a fixed password to the internal protocol.
            mInternal.Password = "admin";
        }


        public override bool HasGatewayImage { get { return true; } }
        public override bool HasModelSelector { get { return true; } }
        public override bool HasGatewayInformation { get { return true; } }
        public override bool HasSupportedLicenses { get { return true; } }
        public override bool HasSupportedOrderCodes { get { return true; } }

        public override string GetImagePath
        {
            get
            {
                return null;
            }
        }

        public override string[] GetInformationGateway
        {
            get
            {
                return new string[] { "*Some extra features are only available for S700 products" };

            }
        }

        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            // The license list comes from the external protocol for platform KTS; isDualTemplate
            // is not used.
            return mExternal.GetAvailableLicense(PlatformGw.KTS);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "INBACPANxxxOvoo" };
        }


        #endregion
    }
}
