/*
 * Configures a gateway project that exposes PA air-conditioning lines, outdoor units and indoor
 * units as BACnet server objects. Two parallel lists, mInternal.BacObjects and
 * mExternal.PaObjects, hold one BACnet object and one PA object per signal at the same position,
 * and the code treats each object's ConfigID as that position. Form events for lines, units,
 * occupancy, consumption, temperature mode or the temperature sensor regenerate signals in one
 * pattern: delete from the highest ConfigID down, shift later IDs, insert a block in a fixed
 * order, re-sort, then restore user settings. Before XBL generation, PreXBLActions builds
 * enabled-only copies of both lists and cross-links their external IDs.
 */
using ClosedXML.Excel;
using QuameTix.Common_classes.Functionallity.Specific;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Enums;
using QuameTix.Projects.Internal_BAC;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.PA;
using QuameTix.Protocols.PA.Models;
using SelroTor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using static QuameTix.Common_classes.Models.Consumption.ConsumptionFunction;

namespace QuameTix.Projects
{
    /// <summary>
    /// Class that implements general functions to manage the AC to BACnet gateway connection parameters, and points.
    /// </summary>
    public class IntesisProjectBACnetPA_RT : IntesisProject
    {
        //Internal signals, Global.
        //First only takes global signals if unit and line are -1
        private const int SIG_BAC_PA_GLOBAL_OCC_COOLSETP = 0;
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
        //Internal setpoint signals, OU Level
        private const int SIG_BAC_PA_OU_COMMERROR_S = 0;
        /// <summary>
        /// OU-level codes start again at 0, so one SignalSpecIndex value names a different signal
        /// at global, OU and unit level. Every switch on it below (instances, names, allowed
        /// values, readability) first picks the level from the unit and OU indexes: both -1 means
        /// global, an OU index without a unit means OU level, and a unit index means unit level.
        /// Example: value 7 is the global Mode command, the OU demand-limit command and the unit
        /// fan-speed command.
        /// </summary>
        private const int SIG_BAC_PA_OU_DEMANDLIMIT_S = 1;
        private const int SIG_BAC_PA_OU_HIGHPRESSURE_S = 2;
        private const int SIG_BAC_PA_OU_LOWPRESSURE_S = 3;
        private const int SIG_BAC_PA_OU_WORKINGTIME1_S = 4;
        private const int SIG_BAC_PA_OU_WORKINGTIME2_S = 5;
        private const int SIG_BAC_PA_OU_WORKINGTIME3_S = 6;
        private const int SIG_BAC_PA_OU_DEMANDLIMIT_C = 7;
        //Internal setpoint signals, Unit Level
        private const int SIG_BAC_PA_ONOFF_S = 0;
        /// <summary>
        /// Unit-level codes. Each command (_C) sits next to its status (_S) code.
        /// CreateSignalsWithParams creates unit objects in this numeric order, except that
        /// SIG_BAC_PA_BAC_TEMP_AMB (40) is placed right after room temperature and the occupancy
        /// and consumption codes come last.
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

        /// <summary>
        /// Codes 13..17 are created only for units whose Type is not PAC. GetSignalsToAdd counts
        /// them as the five-signal difference between its two base counts, 33 and 38.
        /// </summary>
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
        //Internal Unit signals only in case of temperature sensor set to internal
        private const int SIG_BAC_PA_BAC_TEMP_AMB = 40;
        //Consumption Signals
        private const int SIG_BAC_PA_CONS_YESTERDAY = 41;
        /// <summary>
        /// Codes 41..43 are created when the consumption SignalMode is GENERAL_CONSUMPTION, and
        /// codes 44..49 for any other mode. GetSignalsToAdd adds 3 or 6 objects to match.
        /// </summary>
        private const int SIG_BAC_PA_CONS_TODAY = 42;
        private const int SIG_BAC_PA_CONS_TOTAL = 43;
        private const int SIG_BAC_PA_CONS_YESTERDAY_HEAT = 44;
        private const int SIG_BAC_PA_CONS_TODAY_HEAT = 45;
        private const int SIG_BAC_PA_CONS_TOTAL_HEAT = 46;
        private const int SIG_BAC_PA_CONS_YESTERDAY_COOL = 47;
        private const int SIG_BAC_PA_CONS_TODAY_COOL = 48;
        private const int SIG_BAC_PA_CONS_TOTAL_COOL = 49;

        /// <summary>
        /// Sets or gets the INTERNAL protocol object.
        /// </summary>
        public InternalBacNet mInternal { get; set; }

        /// <summary>
        /// Sets or gets the EXTERNAL protocol object.
        /// </summary>
        public ExternalPA mExternal { get; set; }

        /// <summary>
        /// Sets or gets the EXTRA protocol MBM object
        /// </summary>
        private ExternalMbm mExtraMBM;

        /// <summary>
        /// Sets or gets the EXTRA protocol BINARY INPUTS object
        /// </summary>
        private ExternalBinaryInputs mExtraBI;

        /// <summary>
        /// Communication object used with the gateway
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// Event to update the DataGridView in the Signals tab.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;

        /// <summary>
        /// Event to update a single row in the DataGridView in Signals tab.
        /// </summary>
        public override event EventHandler UpdateThisSignalGridView;

        /// <summary>
        /// Event to update the client know that the project has changed and needs to be saved.
        /// </summary>
        public override event EventHandler UpdateNeedSave;

        /// <summary>
        /// Event to stop updating DataGridView if too many changes are done at once
        /// </summary>
        public override event EventHandler StopUpdateSignalsGridView;

        /// <summary>
        /// Constant which contains the max length of the text states in the internal BacNet protocol
        /// </summary>
        public const int MAX_LENGTH_STATETEXT = 24;

        /// <summary>
        /// Constant which contains the max length of the strings in both protocols
        /// </summary>
        public const int MAX_LENGTH_STRING = 32;

        /// <summary>
        /// Constant which contains the max length of the protected device password
        /// </summary>
        public const int MAX_LENGTH_PWD = 20;

        /// <summary>
        /// Getter to know if the applicationId of the gateway is BACnet AC or not.
        /// </summary>
        public override AppId ApplicationID
        {
            get { return AppId.PA_AC_BAC; }
        }

        /// <summary>
        /// Getter to know the platform the GW belong
        /// </summary>
        public override PlatformGw Platform
        {
            get { return PlatformGw.RT_AIR; }
        }

        /// <summary>
        /// Constructor of the AC To BacNet gateway class.
        /// </summary>
        /// <param name="_internal">INTERNAL protocol</param>
        /// <param name="_external">EXTERNAL protocol</param>
        public IntesisProjectBACnetPA_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            //Parent: Stores address for user
            AddressesStorer = new StoredHvacAddresses();

            // The internal protocol's grid, single-cell and need-save events go to the private
            // handlers further down, which raise this class's own events with an empty string as
            // sender. Two separate internal events both end in UpdateSignals.
            mInternal = new InternalBacNet(initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mInternal.UpdateSignalsGridView += UpdateSignals;

            // The extra meter protocols (mExtraBI, mExtraMBM) are not created here.
            // PreXBLActionsWithExtra creates them when the consumption function is enabled.
            mExternal = new ExternalPA(initializeForm);
            OemCodes.Add(0);
        }

        public override bool Serie700Allowed()
        {
            return true;
        }

        public override bool NeedLicenseInfo()
        {
            // True only when the license allows two lines. UpdateProjectLicense sets MaxLines to 2
            // for licenses -1 and 3 and for license text that does not parse as an integer.
            return (mExternal.MaxLines == 2) ? true : false;
        }

        public override bool WiringDiagramAllowed()
        {
            return true;
        }

        public override void ParseInternalProtocol(XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            //Starts wirting protocol2
            mExternal.ParseProtocolXML(node, false);
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        public override bool CreateInternalXBLNode(out XblNode internalNode, out String messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out String messageError)
        {
            //Protocol2
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// The protocol is picked from ExternalExtraProtocol, which PreXBLActions resets to NONE
        /// and PreXBLActionsWithExtra sets to BI or MBM, so this must run after them. Only BI
        /// selects the binary-inputs object; every other value goes to the MBM object created by
        /// PreXBLActionsWithExtra.
        /// </summary>
        public override bool CreateExtraXBLNode(out XblNode extraNode, out String messageError)
        {
            //Protocol2
            if (ExternalExtraProtocol == ExternalExtra_Protocol.BI)
            {
                return mExtraBI.CreateExternalXBLNode(out extraNode, out messageError, -1);
            }
            else
            {
                return mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError, -1);
            }
        }

        /// <summary>
        /// Builds the enabled-only lists that XBL generation reads. An object is kept when its
        /// BACnet object is Active and its PA device is enabled. Both copies are added at the same
        /// position, so the two enabled lists stay parallel until the BACnet list is re-sorted. Any
        /// exception is logged and turned into the generic pre-XBL error message with a false
        /// result.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";

            try
            {
                // The link table is cleared and the extra protocol reset on every run, so nothing
                // from an earlier generation is carried over. With consumption enabled the whole
                // job passes to PreXBLActionsWithExtra, which repeats these steps and adds the
                // meter protocol.
                ProjectLinkTable.ClearTable();

                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;

                if (mExternal.ConsumptionFunction.Enabled)
                {
                    return PreXBLActionsWithExtra(out messageError);
                }

                mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                mExternal.EnabledPAObjects = new List<PAObject>();


                // Relies on BacObjects and PaObjects having the same length, with index i in both
                // describing the same signal. A shorter PaObjects list throws here, and the catch
                // below reports it.
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                    {
                        BACNetSrvObject tempBacObj = new BACNetSrvObject(mInternal.BacObjects[i]);
                        // ExternalID temporarily holds the position in the enabled lists. It is
                        // read back through BacObjectIdTable below and replaced in the last loop
                        // with the external ID built by JalvirixPA.
                        tempBacObj.ExternalID = (short)mInternal.EnabledBacObjects.Count;

                        // With automatic naming, the copy sent to generation takes its name from
                        // GetBACNameFromIndex for the matching PA object, whatever name the stored
                        // object holds. The stored object itself is not changed.
                        if (mInternal.AutoBacName)
                        {
                            //Adding BacName
                            tempBacObj.Name = GetBACNameFromIndex(mExternal.PaObjects[i].LineIndex, mExternal.PaObjects[i].UnitID, mExternal.PaObjects[i].SignalSpecIndex, mExternal.PaObjects[i].OuID);
                        }

                        mInternal.EnabledBacObjects.Add(tempBacObj);
                        mExternal.EnabledPAObjects.Add(new PAObject(mExternal.PaObjects[i]));
                    }
                }

                //Sorting BacNet objects both ways to keep coherence
                mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();

                // After sorting by ObjectID, the enabled BACnet list no longer lines up with the
                // enabled PA list. FillBacOnbjectAuxTable builds BacObjectIdTable from the sorted
                // objects. The loop below reads each entry's ExternalID, which is the PA position
                // stored earlier, and writes the entry's table index into that PA object. Entries
                // whose ExternalID is -1 are skipped.
                mInternal.FillBacOnbjectAuxTable();

                //Keeps the idxConfig of PA and BacNet synchronized.
                //It needs to match with the corresponding BacNet ObjectId
                for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
                {
                    int PAIndex = mInternal.BacObjectIdTable[i].ExternalID;
                    if (PAIndex != -1)
                    {
                        PAObject tempObject = mExternal.EnabledPAObjects[PAIndex];
                        tempObject.ExternalID = (short)i;
                        mExternal.EnabledPAObjects[PAIndex] = tempObject;
                    }
                }

                // Runs once the enabled PA list is final and its IDs are linked. The last loop
                // then looks up each object's relative position in LinesList[line].EnabledUnitList
                // or EnabledOuUnits.
                mExternal.MountUnitsArray();

                CreateConversionsTable();

                //After sorting, adjust the ExternalIDs.
                for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                {
                    // Works on a copy, replaces its ExternalID and stores the copy back at i. The
                    // temporary ExternalID still holds the enabled-PA position, so it is used as
                    // the index into EnabledPAObjects before being overwritten. Indoor-unit
                    // signals get a relative IU index and OU signals a relative OU index. Global
                    // and line-level signals keep both at -1 when ConstructPAExternalID builds the
                    // final ID.
                    BACNetSrvObject tempBacObj = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                    PAObject tempPAObj = mExternal.EnabledPAObjects[tempBacObj.ExternalID];
                    int idxIU = -1, idxOU = -1, lineIdx;

                    lineIdx = tempPAObj.LineIndex;
                    if (tempPAObj.UnitID != -1)
                    {
                        idxIU = JalvirixPA.GetRelativeIUIndex(tempPAObj, mExternal.LinesList[lineIdx].EnabledUnitList);
                    }
                    else if (tempPAObj.OuID != -1)
                    {
                        idxOU = JalvirixPA.GetRelativeOUIndex(tempPAObj, mExternal.LinesList[lineIdx].EnabledOuUnits);
                    }

                    tempBacObj.ExternalID = JalvirixPA.ConstructPAExternalID(tempPAObj, idxIU, idxOU);
                    mInternal.EnabledBacObjects[i] = tempBacObj;
                }


                // ProcIdGenerator is set back to 0 before the alarm/fault and state tables are
                // rebuilt from the enabled objects, so every generation numbers them from zero.
                mInternal.ProcIdGenerator = 0;
                mInternal.CreateAlarmFaultTables();
                mInternal.CreateStatesTable();
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the same steps as PreXBLActions and adds the meter protocol. First each energy
        /// meter is marked Enabled when at least one consumption assignment uses its position in
        /// Meters. Example: with three meters and assignments naming 0 and 2, meter 1 is disabled.
        /// In BINARY_INPUTS mode a copy of every meter, enabled or not, goes into
        /// mExtraBI.EnabledEnergyMeterList. In any other mode an MBM extra protocol is created with
        /// MBS as its internal type.
        /// </summary>
        private bool PreXBLActionsWithExtra(out string messageError)
        {
            messageError = "";

            try
            {
                if (mExternal.ConsumptionFunction.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    //Setting Comms to BI
                    ExternalExtraProtocol = ExternalExtra_Protocol.BI;

                    mExtraBI = new ExternalBinaryInputs();
                    mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();

                    int meterIdx = 0;
                    foreach (EnergyMeter tempMeter in mExternal.ConsumptionFunction.Meters)
                    {
                        // meterIdx follows the foreach position, so an assignment refers to a
                        // meter by its index in Meters.
                        if (mExternal.ConsumptionFunction.Assignments.Any(x => x.MeterIndex == meterIdx))
                        {
                            tempMeter.Enabled = true;
                        }
                        else
                        {
                            tempMeter.Enabled = false;
                        }

                        mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(tempMeter));

                        meterIdx++;
                    }
                }
                else
                {
                    //Setting Comms to MBM
                    ExternalExtraProtocol = ExternalExtra_Protocol.MBM;

                    //Uses MBS because all the information is fixed.
                    mExtraMBM = new ExternalMbm(Internal_Protocol.MBS, false);
                    mExtraMBM.EnabledMbmObjects = new List<MbmObject>();

                    int meterIdx = 0;

                    foreach (EnergyMeter tempMeter in mExternal.ConsumptionFunction.Meters)
                    {
                        if (mExternal.ConsumptionFunction.Assignments.Any(x => x.MeterIndex == meterIdx))
                        {
                            tempMeter.Enabled = true;
                        }
                        else
                        {
                            tempMeter.Enabled = false;
                        }

                        meterIdx++;
                    }
                }

                // From here the PreXBLActions steps repeat: clear links, build the parallel
                // enabled lists, sort, cross-link IDs and mount units. The link table is cleared
                // only after ExternalExtraProtocol has been set above.
                ProjectLinkTable.ClearTable();
                mExtraMBM = new ExternalMbm(Internal_Protocol.MBS, false);
                mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                mExternal.EnabledPAObjects = new List<PAObject>();

                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                    {
                        BACNetSrvObject tempBacObj = new BACNetSrvObject(mInternal.BacObjects[i]);
                        tempBacObj.ExternalID = (short)mInternal.EnabledBacObjects.Count;

                        if (mInternal.AutoBacName)
                        {
                            //Adding BacName
                            tempBacObj.Name = GetBACNameFromIndex(mExternal.PaObjects[i].LineIndex, mExternal.PaObjects[i].UnitID, mExternal.PaObjects[i].SignalSpecIndex, mExternal.PaObjects[i].OuID);
                        }

                        mInternal.EnabledBacObjects.Add(tempBacObj);
                        mExternal.EnabledPAObjects.Add(new PAObject(mExternal.PaObjects[i]));
                    }
                }

                //Sorting BacNet objects both ways to keep coherence
                mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();

                mInternal.FillBacOnbjectAuxTable();

                //Keeps the idxConfig of PA and BacNet synchronized.
                //It needs to match with the corresponding BacNet ObjectId
                for (int i = 0; i < mInternal.BacObjectIdTable.Count; i++)
                {
                    int PAIndex = mInternal.BacObjectIdTable[i].ExternalID;
                    if (PAIndex != -1)
                    {
                        PAObject tempObject = mExternal.EnabledPAObjects[PAIndex];
                        tempObject.ExternalID = (short)i;
                        mExternal.EnabledPAObjects[PAIndex] = tempObject;
                    }
                }

                mExternal.MountUnitsArray();

                //Extra Protocol
                if (mExternal.ConsumptionFunction.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    // The meter structures are attached after MountUnitsArray and before
                    // CreateConversionsTable. CreateConversionsTable reads ExternalExtraProtocol
                    // to decide whether to add the MBM conversions. Each initializer returns the
                    // updated link table, which replaces ProjectLinkTable.
                    ProjectLinkTable = mExternal.InitializeExtraBIStructure(ProjectLinkTable, ref mExtraBI);
                }
                else if (mExternal.ConsumptionFunction.InputMode == MeterInputMode.MODBUS)
                {
                    ProjectLinkTable = mExternal.InitializeExtraMBMStructure(ProjectLinkTable, ref mExtraMBM, 6);
                }

                CreateConversionsTable();

                //After sorting, adjust the ExternalIDs.
                for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                {
                    BACNetSrvObject tempBacObj = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                    PAObject tempPAObj = mExternal.EnabledPAObjects[tempBacObj.ExternalID];
                    int idxIU = -1, idxOU = -1, lineIdx;

                    lineIdx = tempPAObj.LineIndex;
                    if (tempPAObj.UnitID != -1)
                    {
                        idxIU = JalvirixPA.GetRelativeIUIndex(tempPAObj, mExternal.LinesList[lineIdx].EnabledUnitList);
                    }
                    else if (tempPAObj.OuID != -1)
                    {
                        idxOU = JalvirixPA.GetRelativeOUIndex(tempPAObj, mExternal.LinesList[lineIdx].EnabledOuUnits);
                    }

                    tempBacObj.ExternalID = JalvirixPA.ConstructPAExternalID(tempPAObj, idxIU, idxOU);
                    mInternal.EnabledBacObjects[i] = tempBacObj;
                }


                mInternal.ProcIdGenerator = 0;
                mInternal.CreateAlarmFaultTables();
                mInternal.CreateStatesTable();
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds ActiveConversions from an empty list. Each protocol appends the conversions it
        /// builds from mFilters and mOperations, and the MBM extra protocol adds its own only when
        /// ExternalExtraProtocol is MBM. Errors are logged and swallowed, so the caller goes on
        /// with whatever list was built before the failure.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                //Generate full list of active conversions for reference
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
        /// Puts the full BACnet list back in ConfigID order after generation. The rest of the class
        /// reads BacObjects by ConfigID position, in parallel with PaObjects.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";

            try
            {
                //Sorting BacNet objects, so the order is respected in MiCommX
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();


            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                messageError = Properties.Resources.error_postXBLActions;
                return false;
            }

            return true;
        }

        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            // The internal check runs first and the external check only if it passes, so
            // messageError holds the message from the first side that fails.
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Only the third XBL element is read, cast to XblNode, to update the BACnet parameters. A
        /// shorter list or another element type throws, is logged and gives false.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            //The info is the MikXblConvert.Class
            try
            {
                mInternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[2]);
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps the license number to line and unit limits, then sizes both protocols' object
        /// limits from them. Text that is not an integer counts as license 3. Example: "2" gives 1
        /// line × 64 units, so MaxObjects = 50 × 64 = 3200. "3" or "-1" give 2 × 64, which is 6400.
        /// "1" gives 800. "4" and any other number give 1 × 4, which is 200.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (!Int32.TryParse(appLicense, out int tempLic))
            {
                tempLic = 3;
            }

            switch (tempLic)
            {
                case -1:
                    mExternal.MaxLines = 2;
                    mExternal.MaxUnits = 64;
                    break;
                case 1:
                    mExternal.MaxLines = 1;
                    mExternal.MaxUnits = 16;
                    break;
                case 2:
                    mExternal.MaxLines = 1;
                    mExternal.MaxUnits = 64;
                    break;
                case 3:
                    mExternal.MaxLines = 2;
                    mExternal.MaxUnits = 64;
                    break;
                case 4:
                    mExternal.MaxLines = 1;
                    mExternal.MaxUnits = 4;
                    break;
                default:
                    mExternal.MaxLines = 1;
                    mExternal.MaxUnits = 4;
                    break;
            }

            mInternal.MaxObjects = 50 * (mExternal.MaxUnits * mExternal.MaxLines); //It's 50 because we don't want 64*64*24 objects. Not enough.
            mExternal.MaxObjects = 50 * (mExternal.MaxUnits * mExternal.MaxLines);
        }

        /// <summary>
        /// Returns 3, the same license UpdateProjectLicense uses when the license text does not
        /// parse.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 3;
        }

        /// <summary>
        /// Counts objects with the same rule PreXBLActions and CheckLicense use to fill the enabled
        /// lists: the BACnet object must be Active and its PA device enabled. The result therefore
        /// equals the size of those lists.
        /// </summary>
        public override int GetActiveSignals()
        {
            int activeSignals = 0;

            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                {
                    activeSignals += 1;
                }
            }

            return activeSignals;
        }
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Gives a display description of a license. Unlike UpdateProjectLicense, text that is not
        /// an integer gives "-" instead of the license 3 text. License -1 has no case of its own,
        /// so it falls to the "4 Indoor Units" default. "128 Indoor Units" for license 3 matches
        /// the 2 lines × 64 units set there.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            if (!Int32.TryParse(appLicense, out int tempLic))
            {
                return "-";
            }

            switch (tempLic)
            {
                case 1:
                    return "16 Indoor Units";
                case 2:
                    return "64 Indoor Units";
                case 3:
                    return "128 Indoor Units";
                case 4:
                    return "4 Indoor Units";
                default:
                    return "4 Indoor Units";
            }
        }

        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender must be a CellModificationModel. It is passed on unchanged, so the
            // listener knows which row, column and value to refresh.
            CellModificationModel modelInfo = (CellModificationModel)sender;
            UpdateThisSignalGridView(modelInfo, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Check that modification in a certain row is correct.
        /// </summary>
        /// <param name="dataGridViewRow">current row.</param>
        /// <param name="indexChanged">index of the cell modified. </param>
        /// <param name="rowIndex">index of the row. </param>
        /// <returns>data grid row checked. </returns>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Only two cells can become editable: the BACnet name when automatic naming is off,
            // and the instance when InstanceMode is CUSTOM. Every other internal column listed
            // here, and the index, unit, IU, OU and line columns of the external part, are forced
            // read-only. External columns are addressed by adding mInternal.ColumnsCount, because
            // each row holds all internal columns first.
            if (mInternal.AutoBacName)
            {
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

            // In FIXED mode, instances are calculated by GetBACInstanceFromPAUnit, so only
            // CUSTOM mode lets the user type an instance.
            if (mInternal.InstanceMode == BacInstanceMode.FIXED)
            {
                dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = false;
            }

            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_LINE].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Populate the signals tab.
        /// </summary>
        /// <param name="rows">output parameter with all the DataGridViewRows that are shown in the GridView.</param>
        /// <param name="errorMessage">output the possible error message.</param>
        /// <returns>true if OK | false if error </returns>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            // Builds one row per object index, with internal cells first and external cells after,
            // so column positions match the offsets used in CheckThisRowSpecific and ValidateCell.
            // With automatic naming, the name from GetBACNameFromIndex is passed to PopulateRow;
            // otherwise an empty string is passed. An exception on any row discards every row
            // built so far, logs the message and returns false.
            List<DataGridViewRow> listDataRows = new List<DataGridViewRow>();

            try
            {
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow dataRow = new DataGridViewRow();

                    //Fill with the given object per row.
                    PAObject tempObject = mExternal.PaObjects[i];

                    if (mInternal.AutoBacName)
                    {
                        mInternal.PopulateRow(ref dataRow, i, null, false, true, GetBACNameFromIndex(tempObject.LineIndex, tempObject.UnitID, tempObject.SignalSpecIndex, tempObject.OuID));
                    }
                    else
                    {
                        mInternal.PopulateRow(ref dataRow, i, null, false, true, "");
                    }

                    mExternal.PopulateRow(ref dataRow, i);

                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref dataRow, i);
                    }

                    CheckThisRowSpecific(dataRow, -1);

                    // Back colour priority: general rows first, then virtual rows, then rows whose
                    // second cell converts to true, which get the default colour. Other rows keep
                    // the colour PopulateRow gave them. The fore colour from GetRowForeColor is
                    // applied to every cell.
                    Color foreColor = GetRowForeColor(i);

                    foreach (DataGridViewCell cell in dataRow.Cells)
                    {
                        if (mInternal.BacObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.BacObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(dataRow.Cells[1].Value))
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }

                        cell.Style.ForeColor = foreColor;
                    }

                    //Add this row to the rows list.
                    listDataRows.Add(dataRow);

                    // Visibility is set after the row is added. With HideDisabledRows on, rows of
                    // disabled devices or inactive objects are hidden rather than removed, so row
                    // positions still equal object indexes.
                    ApplyRowVisualization(dataRow, i);
                }
            }
            catch (Exception e)
            {
                errorMessage = Properties.Resources.message_errorDataGrid + e.Message;

                SessionLog.WriteError(errorMessage, e);

                rows = null;
                return false;
            }

            rows = listDataRows;
            errorMessage = "";

            return true;
        }


        /// <summary>
        /// Appends two cells: a text cell that summarises the row's conversions and a button cell
        /// that opens frmSelectConversion. The button shows the enabled text when either object has
        /// filters or operations, or when the BACnet MapIndex is not -1; otherwise it shows "-".
        /// Virtual rows get a read-only button.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextBoxCell labelCell = new DataGridViewTextBoxCell();
            labelCell.Value = "";

            DataGridViewTextButtonCell cell = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = (object o, TextButton.TextButtonEventArgs e) =>
                {
                    Control control = (Control)o;
                    DataGridViewCell senderCell = ((DataGridView)control.Parent.Parent).SelectedCells[0];
                    // The handler does not use the i the cell was built with. It takes the
                    // selected cell's row, reads the 1-based index in its first cell and subtracts
                    // 1. It finds the summary cell one column to the left of the clicked cell.
                    i = Convert.ToInt32(senderCell.OwningRow.Cells[0].Value) - 1;

                    DataGridViewCell senderLabelCell = ((DataGridView)control.Parent.Parent).Rows[senderCell.RowIndex].Cells[senderCell.ColumnIndex - 1];

                    //Call the conversion form.
                    ConversionObject internalObject = new ConversionObject(mInternal.BacObjects[i]);
                    ConversionObject externalObject = new ConversionObject(mExternal.PaObjects[i]);

                    using (frmSelectConversion frm = new frmSelectConversion(mFilters, mOperations, internalObject, externalObject, Internal_Protocol.BACNET, External_Protocol.PA))
                    {
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();

                        if (frm.SaveResults)
                        {
                            // Saved results replace the conversions of both objects at the same
                            // index. The summary is cleared and the button shows "-" only when
                            // neither side has filters or operations and the map index is -1 or
                            // 255, or the BACnet object is not multistate. Any other result writes
                            // the summary text. In both cases the project is marked as needing
                            // save.
                            mInternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[i], frm.InternalObject, frm.MAPIndex);
                            mExternal.PaObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.PaObjects[i], frm.ExternalObject);

                            if (frm.InternalObject.FilterIDs.Count == 0 && frm.InternalObject.OperationIDs.Count == 0 &&
                                frm.ExternalObject.FilterIDs.Count == 0 && frm.ExternalObject.OperationIDs.Count == 0 &&
                                (frm.MAPIndex == -1 || frm.MAPIndex == 255 || !JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i])))
                            {
                                //No conversions
                                senderLabelCell.Value = "";
                                e.Text = "-";
                            }
                            else
                            {
                                senderLabelCell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs,
                                                 frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs, frm.MAPIndex);
                                e.Text = Properties.Resources.text_enabled;
                            }

                            UpdateNeedSave("", e);
                        }
                    }

                    // The click is marked as handled whether or not the dialog results were saved.
                    e.Handled = true;
                }
            };

            if (mInternal.BacObjects[i].FilterIDs.Count != 0 || mInternal.BacObjects[i].OperationIDs.Count != 0 ||
                mExternal.PaObjects[i].FilterIDs.Count != 0 || mExternal.PaObjects[i].OperationIDs.Count != 0 ||
                mInternal.BacObjects[i].MapIndex != -1)
            {

                labelCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.BacObjects[i].FilterIDs, mInternal.BacObjects[i].OperationIDs,
                                                 mExternal.PaObjects[i].FilterIDs, mExternal.PaObjects[i].OperationIDs, mInternal.BacObjects[i].MapIndex);

                cell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                cell.Value = "-";
            }

            row.Cells.Add(labelCell);
            row.Cells.Add(cell);

            if (mInternal.BacObjects[i].IsVirtual)
            {
                cell.ReadOnly = true;
            }
        }

        /// <summary>
        /// Update the BACObjects and PAObjets lists from the oldDataRow given info.
        /// </summary>
        /// <param name="oldDataRow">DataGridViewRow with all the info that needs to be saved.</param>
        /// <param name="rowIndex">index of the row that has been modified.</param>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // Splits an edited grid row back into the two protocol objects. The object index is
            // the 1-based value in the first cell minus 1. Cells 0 to n-1, where n is the internal
            // column count, form the internal row, and the next block of external-column count
            // cells forms the external row. Each cell is cloned and its value copied, because a
            // DataGridView cell that belongs to one row cannot be added to another.
            DataGridViewRow auxDataRow = new DataGridViewRow();

            // Get the ProjectInx number.
            int index = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell auxDataGridViewCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                auxDataGridViewCell.Value = oldDataRow.Cells[i].Value;
                auxDataRow.Cells.Add(auxDataGridViewCell);
            }
            mInternal.SaveThisRow(auxDataRow, index);
            auxDataRow = new DataGridViewRow();


            for (int i = mInternal.GetInternalCols().Count; i < (mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count); i++)
            {
                DataGridViewCell auxDataGridViewCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                auxDataGridViewCell.Value = oldDataRow.Cells[i].Value;
                auxDataRow.Cells.Add(auxDataGridViewCell);
            }
            mExternal.SaveThisRow(auxDataRow, index);

            // The user's address and active flag are stored after both saves, so when signals are
            // regenerated, CreatePABacNetObject and GetBACInstanceFromPAUnit can bring them back.
            StoreUserAddress(index);
        }

        /// <summary>
        /// The entry is keyed by the signal code, unit, OU and line of the PA object at idxConfig.
        /// It stores the BACnet instance as text, the Active flag and whether InstanceMode is
        /// CUSTOM. GetActiveFromUnit, Contains and GetAddress later look entries up by the same
        /// four values.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            HvacCharacter userAddress = new HvacCharacter
            {
                Signal = mExternal.PaObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.PaObjects[idxConfig].UnitID,
                OuIndex = mExternal.PaObjects[idxConfig].OuID,
                PortIndex = mExternal.PaObjects[idxConfig].LineIndex
            };

            String instance = mInternal.BacObjects[idxConfig].BacInstance.ToString();

            AddressesStorer.AddItem(userAddress, instance, mInternal.BacObjects[idxConfig].Active, (mInternal.InstanceMode == BacInstanceMode.CUSTOM), "", "");

        }

        /// <summary>
        /// Delete an object from the internal and external list given an index.
        /// </summary>
        /// <param name="index">Index of selected object.</param>
        public override void DeleteObject(int index)
        {
            // Removes the same position from both lists so they stay parallel, then has each
            // protocol reorder its config indexes. Callers that delete several objects pass
            // ConfigIDs from highest to lowest, so each removal leaves the lower positions still
            // pointing at the right objects.
            mInternal.BacObjects.RemoveAt(index);
            mExternal.PaObjects.RemoveAt(index);

            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Check if an specific row is allowed to be removed of the Gateway.
        /// </summary>
        /// <param name="index">number of the row that needs to be checked.</param>
        /// <returns>True if allowed to be removed | False if not.</returns>
        public override bool IsRemovableRow(int index)
        {
            // Fixed objects cannot be removed. Every other row can, whatever its Active or device
            // state.
            if (mInternal.BacObjects[index].IsFixed)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check if an specific row is virtual.
        /// </summary>
        /// <param name="index">number of the row that needs to be checked.</param>
        /// <returns>True if its a virtual object | False if it isn't.</returns>
        public override bool IsVirtualRow(int index)
        {
            if (mInternal.BacObjects[index].IsVirtual)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if an specific row is general.
        /// </summary>
        /// <param name="index">number of the row that needs to be checked.</param>
        /// <returns>True if its general | False if its not.</returns>
        public override bool IsGeneralRow(int index)
        {
            if (mInternal.BacObjects[index].IsGeneral)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the fore color of a selected row.
        /// </summary>
        /// <param name="objectIndex">Index of the row to get the color from. </param>
        /// <returns>Color of the row.</returns>
        public override Color GetRowForeColor(int objectIndex)
        {
            // The colour depends only on whether the PA device is enabled, not on the BACnet
            // Active flag.
            if (!mExternal.IsEnabledDevice(mExternal.PaObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            else
            {
                return Color.Black;
            }
        }

        /// <summary>
        /// Check the correctnessof the cells of the GridView
        /// </summary>
        /// <param name="firstRowIndex">Index of the first row checked </param>
        /// <param name="errorMessage">Output the error message if any</param>
        /// <param name="showWarning">Output a boolean showing if there needs to be a showWarning or an error</param>
        /// <param name="warningMessage">Output the warningMessage</param>
        /// <returns></returns>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            // Runs the checks in a fixed order and stops at the first failure, each with its own
            // ErrorCheckProject value: at least one enabled object, BACnet parameters with the
            // DHCP flag, PA parameters, license, then per-object checks. The PA check reads
            // _mComm.Connected, so InitializeExternalComms must have set _mComm before this runs.
            // Success is judged only by firstError still being -1 after CheckObjects. Its
            // duplicate checks leave firstError unchanged when nothing is found.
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

            if (!mExternal.CheckPAParams(out errorMessage, true, _mComm.Connected))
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
        /// Checks only Active objects. For duplicate names, grouping by Name and skipping the first
        /// of each group leaves the second and later holders of a repeated name, and the first of
        /// those sets firstError. Example: active names A, B, A with ConfigIDs 0, 1, 2 give
        /// firstError 2. Duplicate object IDs are found the same way, taking at most one extra
        /// object per group. Each object then goes through CheckProjectObjects: "0" means no
        /// problem, and the first other result is returned.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<BACNetSrvObject> enabledObjects = mInternal.BacObjects.Where(x => x.Active == true).ToList();

            // Check if there are any duplicated BACnet Names
            // returns a collection with duplicates.
            var found = enabledObjects.GroupBy(s => s.Name).SelectMany(grp => grp.Skip(1));

            // if found isn't empty
            if (found.Any())
            {
                // Error will be the nameObject
                firstError = found.ElementAt(0).ConfigID;
                return Internal_BAC.Resources.warning_duplicatedBacName;
            }

            // Check if there are any duplicated BACnet IDs
            found = enabledObjects.GroupBy(s => s.ObjectID).SelectMany(grp => grp.Skip(1).Take(1));
            // if found isn't empty
            if (found.Any())
            {
                // Error will be the nameObject
                firstError = found.ElementAt(0).ConfigID;
                return Internal_BAC.Resources.warning_duplicatedBacName;
            }

            try
            {
                for (int i = 0; i < enabledObjects.Count; i++)
                {
                    string error = mInternal.CheckProjectObjects(enabledObjects[i], ref firstError);
                    if (error != "0")
                    {
                        return error;
                    }
                }

                return "0";
            }
            catch (Exception e)
            {
                // An exception during the per-object checks is logged and reported as the
                // objects-collection warning.
                SessionLog.WriteError(e);
                return Internal_BAC.Resources.warning_generateObjectsColl;
            }

        }


        /// <summary>
        /// Update conversion objects with the conversion indexes.
        /// </summary>
        public override void UpdateConversionIndexes()
        {
            // Points both protocols' conversion references at the current filter and operation
            // lists.
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Check the PA to BacNet Project License and the maximum indoor units and lines.
        /// </summary>
        /// <param name="errorMessage">String to output the error message if any.</param>
        /// <returns>True if OK | False if there has been an error with the license.</returns>
        public bool CheckLicense(out string errorMessage)
        {
            //Copying to internal List

            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledPAObjects = new List<PAObject>();

            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                {
                    mInternal.EnabledBacObjects.Add(new BACNetSrvObject(mInternal.BacObjects[i]) { ExternalID = mInternal.EnabledBacObjects.Count });
                    mExternal.EnabledPAObjects.Add(new PAObject(mExternal.PaObjects[i]));
                }
            }

            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!mExternal.CheckLicense(out errorMessage, true))
            {
                return false;
            }

            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledPAObjects.Clear();

            errorMessage = "";
            return true;
        }

        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            // Hides the auto-enumerate instance button for this gateway and subscribes to the
            // automatic-naming checkbox. AutoBacName is copied into both the checkbox and
            // UseDefaultName, so the two flags start equal; UpdateAutoBacName keeps them equal
            // afterwards.
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoBacNameEnabledChanged += UpdateAutoBacName;

            //Then sets the values and if needed it will be set again
            stuControl.cb_autoBacName.Checked = mInternal.AutoBacName;
            mInternal.UseDefaultName = mInternal.AutoBacName;

            return stuControl;
        }

        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            changeMessage = "";

            // After a row edit, trend logs are reconciled with the BACnet objects first, then
            // schedules. The method returns true with a message as soon as one of them reports a
            // change, so schedules are not updated in the same call when trend logs changed.
            if (mInternal.TrendLogs.Count > 0 && mInternal.UpdateTrendLogsConfig(mInternal.TrendLogs, mInternal.BacObjects))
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

        /// <summary>
        /// The sender must be the checkbox. Both naming flags follow its state, and every object's
        /// name is set from GetBACNameFromIndex using the PA object at the same index. When the box
        /// is unchecked, the same name is passed to SetThisBACName with an extra true argument. The
        /// project is then marked as needing save, with the checkbox as sender.
        /// </summary>
        public void UpdateAutoBacName(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            mInternal.AutoBacName = cb.Checked;
            mInternal.UseDefaultName = mInternal.AutoBacName;

            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (cb.Checked)
                {
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(mExternal.PaObjects[i].LineIndex, mExternal.PaObjects[i].UnitID, mExternal.PaObjects[i].SignalSpecIndex, mExternal.PaObjects[i].OuID));
                }
                else
                {
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(mExternal.PaObjects[i].LineIndex, mExternal.PaObjects[i].UnitID, mExternal.PaObjects[i].SignalSpecIndex, mExternal.PaObjects[i].OuID), true);
                }
            }

            UpdateNeedSave(sender, e);
        }



        /// <summary>
        /// Swaps the index shown in the first cell of two rows that trade places. The same value is
        /// written into the first external column (at mInternal.ColumnsCount), so both halves of
        /// each row agree. Example: rows showing 5 and 4 end up showing 4 and 5, and the moved
        /// row's old value is stored as text in the other row.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int idx = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = idx.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = idx.ToString();
        }

        /// <summary>
        /// Wires every form event to this class's handlers and makes the form an embeddable child:
        /// TopLevel false, filling its parent and scrollable. WinForms hosts a form inside another
        /// control only when it is not top-level. Instance-mode selection and the temperature
        /// sensor option are enabled, the BACnet description and the state manager are disabled,
        /// and mInternal.TempSensorEnabled is set to match.
        /// </summary>
        public override System.Windows.Forms.Form LoadInternalForm()
        {
            frmInternalBacnet frm = (frmInternalBacnet)GetInternalForm();
            frm.UpdateInfo += UpdateInfoInternal;
            frm.ManageMultistateValues += ManageMultistateValues;
            frm.ManageBinaryValues += ManageBinaryValues;
            frm.ManageNotificationClass += ManageNotificationClass;
            frm.ManageCalendars += ManageCalendars;
            frm.ManageSchedulers += ManageSchedulers;
            frm.ManageTrendLogs += ManageTrendLogs;
            frm.ManageBacDescription += ManageBacDescription;
            frm.ShowObjectsInfo += ShowObjectsInfo;
            frm.InstanceModeChanged += InstanceModeChanged;
            frm.UpdateTempSensor += UpdateTempSensor;

            frm.TopLevel = false;
            frm.AutoScroll = true;
            frm.Dock = DockStyle.Fill;
            frm.SetInstanceModeEnabled(true);
            frm.SetBacNetDescription(false);
            frm.SetTemperatureSensorEnabled(true);
            frm.EnabledStateManager = false;
            mInternal.TempSensorEnabled = true;

            return frm;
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
        /// Embeds the PA form the same way as LoadInternalForm. Its line, unit, occupancy,
        /// consumption, temperature and stop-update events drive the signal regeneration handlers
        /// below. The consumption option is turned on with both flags true, and the form is told
        /// which internal protocol is in use.
        /// </summary>
        public override System.Windows.Forms.Form LoadExternalForm()
        {
            frmExternalPA frm = (frmExternalPA)GetExternalForm();
            frm.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            frm.UpdateOccupancyConfig += UpdateOccupancyConfig;
            frm.UpdateConsumptionFunction += UpdateConsumptionFunction;
            frm.ModifyLineNoUpdate += ModifyLineNoUpdate;
            frm.AddRemoveUnit += AddRemoveUnit;
            frm.ModifyUnit += ModifyUnit;
            frm.InitializePALine += InitializePALine;
            frm.UpdateTemperatureMode += UpdateTemperatureMode;
            frm.StopUpdate += StopUpdate;


            frm.TopLevel = false;
            frm.AutoScroll = true;
            frm.Dock = DockStyle.Fill;
            frm.SetConsumptionEnabled(true, true);
            frm.SetInternalProtocol(_internalProtocol);



            return frm;
        }


        public override void LoadInternalConfigOptions(Control _form)
        {
            mInternal.LoadFormOptions((Form)_form);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalPA frmExt = (frmExternalPA)_form;
            // Passes _mComm, which is assigned only in InitializeExternalComms, so the options
            // load with the connection stored there.
            mExternal.LoadFormOptions(frmExt, _mComm);
        }

        /// <summary>
        /// Stores the connection for CheckProject and LoadExternalConfigOptions and hands it to the
        /// form. The form is then given the line and unit limits last set by UpdateProjectLicense.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalPA frm = (frmExternalPA)frmExternal;
            _mComm = commObject;
            frm.InitializeComms(_mComm);
            frm.InitializeLicense(mExternal.MaxLines, mExternal.MaxUnits);
        }

        /// <summary>
        /// Strips at most two trailing line-end characters, so both "...\r\n" and "...\n" lose
        /// their ending. A line whose first character is '0' is parsed by the internal protocol,
        /// which also fills optParam; any other line goes to the external parser. On any exception
        /// the line is logged and id and value are both set to -1.
        /// </summary>
        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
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
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("ParseChangeOfValue " + line + ": ", e);

                //Invalid parameters
                id = -1;
                value = -1;
            }
        }

        /// <summary>
        /// Column index 2 sends the value to the internal protocol with the given BACnet priority,
        /// "16" by default. Any other column goes to the external protocol for the RT_AIR platform.
        /// Failures are logged and return an empty string.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string valorEnvio = "";
            try
            {
                if (columnIndex == 2)
                {
                    //INTERNAL MAIN
                    valorEnvio = mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else
                {
                    //EXTERNAL MAIN
                    valorEnvio = mExternal.CreateExternalUpdateValueLine(value, cfgId, PlatformGw.RT_AIR);
                }

                return valorEnvio;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message);

                return "";
            }
        }

        /// <summary>
        /// Column 2 always builds an internal read request. Other columns build an external request
        /// only when IsExternalSignalReadable allows it; otherwise an empty string is returned.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string valorEnvio;
                if (columnIndex == 2)
                {
                    valorEnvio = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else if (IsExternalSignalReadable(objConfigID))
                {
                    valorEnvio = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                else
                {
                    return "";
                }

                return valorEnvio;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);

                return "";
            }
        }

        /// <summary>
        /// Returns a two-element array with the internal request first and the external second. The
        /// external slot is empty for PA signals that cannot be read, and both slots are empty on
        /// error.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                string[] value = new string[2];
                //Internal AskValue
                value[0] = mInternal.CreateInternalAskValueLine(objConfigID);

                if (IsExternalSignalReadable(objConfigID))
                {
                    value[1] = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                else
                {
                    value[1] = "";
                }

                return value;
            }
            catch (Exception e)
            {
                string[] error = new string[2] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);

                return error;
            }
        }

        /// <summary>
        /// Decides whether the PA side of a signal can be read back. The PA object is looked up
        /// through GetSortedObject by the ConfigID of PaObjects[objConfigID]. Global objects
        /// (LineIndex -1) refuse the five global commands. Indoor-unit objects (OuID -1) refuse
        /// every command and the BACnet ambient temperature. OU objects and all status signals are
        /// readable. Example: a unit's On/Off_C (code 1) gives false, while code 7 on a global
        /// object is checked only against the global list.
        /// </summary>
        public bool IsExternalSignalReadable(int objConfigID)
        {
            var tempObj = mExternal.GetSortedObject(mExternal.PaObjects[objConfigID].ConfigID);

            if (tempObj.LineIndex == -1)
            {
                switch (tempObj.SignalSpecIndex)
                {
                    case SIG_BAC_PA_GLOBAL_ONOFF:
                    case SIG_BAC_PA_GLOBAL_MODE:
                    case SIG_BAC_PA_GLOBAL_FANSPEED:
                    case SIG_BAC_PA_GLOBAL_VANEPOS:
                    case SIG_BAC_PA_GLOBAL_SETPOINT:
                        return false;
                }
            }
            else if (tempObj.OuID == -1)
            {
                switch (tempObj.SignalSpecIndex)
                {
                    case SIG_BAC_PA_ONOFF_C:
                    case SIG_BAC_PA_MODE_C:
                    case SIG_BAC_PA_SETPOINT_C:
                    case SIG_BAC_PA_FANSPEED_C:
                    case SIG_BAC_PA_VANEPOS_C:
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
            // Both flags start false, so no event is raised unless the internal protocol asks for
            // a save or a grid refresh.
            bool needSave = false;
            bool updateGridView = false;

            mInternal.UpdateInfoInternal(sender, e, ref needSave, ref updateGridView);

            if (needSave)
            {
                UpdateNeedSave(sender, e);
            }

            if (updateGridView)
            {
                UpdateSignalsGridView("", e);
            }
        }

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
            // Shows a modal summary built from mInternal, centred on its parent, and disposes it
            // when it closes.
            using (frmObjectsInfo frm = new frmObjectsInfo(mInternal))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
            }
        }

        private void InstanceModeChanged(object sender, EventArgs e)
        {
            // The sender is the new BacInstanceMode value itself, cast directly. The project is
            // marked as needing save after the signals are updated.
            mInternal.InstanceMode = (BacInstanceMode)sender;

            // In FIXED mode this recalculates every instance and removes stored custom
            // addresses. Switching to CUSTOM keeps the current instances as they are.
            UpdateSignalsWithReadMode();

            UpdateNeedSave(sender, e);

        }

        /// <summary>
        /// Recomputes the addresses, then raises a full grid refresh with a null sender.
        /// </summary>
        private void UpdateSignalsWithReadMode()
        {
            ChangeObjectAddresses();

            UpdateSignals(null, new EventArgs());
        }

        private void ChangeObjectAddresses()
        {
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                BACNetSrvObject bacObject = new BACNetSrvObject(mInternal.BacObjects[i]);
                PAObject selectedObject = new PAObject(mExternal.PaObjects[i]);

                if (mInternal.InstanceMode == BacInstanceMode.FIXED)
                {
                    AddressesStorer.RemoveCustomItems();

                    bacObject.BacInstance = GetBACInstanceFromPAUnit(selectedObject.LineIndex, selectedObject.UnitID, selectedObject.SignalSpecIndex, selectedObject.OuID);

                    mInternal.BacObjects[i] = bacObject;

                    UpdateThisSignalGridView(new CellModificationModel { ColIndex = mInternal.COL_BACID, NewValue = bacObject.BacInstance.ToString(), ObjIndex = -1, RowIndex = bacObject.ConfigID }, new EventArgs());
                }
            }
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView("", e);
        }

        /// <summary>
        /// Handles a unit being switched on or off, or otherwise changed, from the form. The event
        /// args hold the line index, the unit index, whether to refresh and whether this is a
        /// single-unit change. If nothing changed, the grid refreshes only for a single change with
        /// refresh requested. Otherwise the copy replaces the stored unit. A disabled line or unit
        /// loses its unit signals and has its OU signals reconciled. A unit that has just become
        /// enabled has its OU signals reconciled first, then gets its own signals.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            MyEventArgs eventArgs = (MyEventArgs)e;
            PAUnit unit = new PAUnit((PAUnit)sender);
            int lineIndex = (int)eventArgs.Args[0];
            int unitIdx = (int)eventArgs.Args[1];
            bool signUpd = (bool)eventArgs.Args[2];
            bool isAlone = (bool)eventArgs.Args[3];

            // The old OU and enabled state are read before the unit is replaced. UpdateOUSignals
            // needs the previous OU, and the switch-on test needs the previous Enabled value. A
            // unit that stays enabled with other changes keeps its existing signals.
            int oldOU = mExternal.LinesList[lineIndex].UnitsList[unitIdx].OutdoorUnit;
            int newOU = unit.OutdoorUnit;

            bool wasEnabled = mExternal.LinesList[lineIndex].UnitsList[unitIdx].Enabled;
            bool isEnabled = unit.Enabled;

            //Check if unit has changed
            if (JalvirixPA.PAUnitsEqual(unit, mExternal.LinesList[lineIndex].UnitsList[unitIdx]))
            {
                if (signUpd && isAlone)
                {
                    UpdateSignalsGridView("", e);
                    UpdateNeedSave("", e);
                }

                return;
            }

            //Set the new Unit
            mExternal.LinesList[lineIndex].UnitsList[unitIdx] = unit;


            if (!mExternal.LinesList[lineIndex].Enabled || !mExternal.LinesList[lineIndex].UnitsList[unitIdx].Enabled)
            {
                DeleteUnitSignals(lineIndex, mExternal.LinesList[lineIndex].UnitsList[unitIdx]);
                UpdateOUSignals(lineIndex, oldOU, newOU, unitIdx);
            }
            else
            {
                if (isEnabled)
                {
                    if (!wasEnabled)
                    {
                        UpdateOUSignals(lineIndex, oldOU, newOU, unitIdx);
                        CreateUnitSignals(lineIndex, mExternal.LinesList[lineIndex].UnitsList[unitIdx]);
                    }
                }
            }

            if (signUpd)
            {
                UpdateSignalsGridView("", e);
                UpdateNeedSave("", e);
            }
        }

        /// <summary>
        /// Applies a unit change that needs its signals rebuilt. The event args hold the line, the
        /// unit and whether this is a single change. Unchanged units are ignored, and a disabled
        /// unit is stored without touching any signals. For an enabled unit, its signals are
        /// deleted, the OU signals are reconciled for the old and new OU, and the unit signals are
        /// created again, so the name and instance pick up the new OU and indoor numbers. The grid
        /// refreshes only for a single change, but save is always flagged.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            MyEventArgs eventArgs = (MyEventArgs)e;
            PAUnit unit = (PAUnit)sender;
            int lineIndex = (int)eventArgs.Args[0];
            int unitIdx = (int)eventArgs.Args[1];
            bool isAlone = (bool)eventArgs.Args[2];

            int oldOU = mExternal.LinesList[lineIndex].UnitsList[unitIdx].OutdoorUnit;
            int newOU = unit.OutdoorUnit;

            //Check if the info changed
            if (JalvirixPA.PAUnitsEqual(unit, mExternal.LinesList[lineIndex].UnitsList[unitIdx]))
            {
                return;
            }

            mExternal.LinesList[lineIndex].UnitsList[unitIdx] = unit;

            //Change
            if (!unit.Enabled)
            {
                return;
            }

            DeleteUnitSignals(lineIndex, mExternal.LinesList[lineIndex].UnitsList[unitIdx]);
            UpdateOUSignals(lineIndex, oldOU, newOU, unitIdx);
            CreateUnitSignals(lineIndex, mExternal.LinesList[lineIndex].UnitsList[unitIdx]);

            if (isAlone)
            {
                UpdateSignalsGridView("", e);
            }

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Reconciles OU signals after one unit changes. The old OU's signals are deleted unless
        /// another enabled unit (other than currentUnit) still uses that OU. The new OU's signals
        /// are created unless the line or the current unit is disabled, or another enabled unit
        /// already uses that OU. Example: units 0 and 1 are on OU 0 and unit 1 moves to OU 2. OU 0
        /// keeps its signals because of unit 0, and OU 2 signals are created. When the old and new
        /// OU match and no other unit uses it, the set is deleted and recreated.
        /// </summary>
        private void UpdateOUSignals(int lineIdx, int oldOUIndex, int newOUIndex, int currentUnit)
        {
            bool newOUShow = true;
            bool oldOUCheck = true;

            //If the Line isn't enabled, the old OU signals are removed and the new ones are not shown
            if (!mExternal.LinesList[lineIdx].Enabled)
            {
                oldOUCheck = true;
                newOUShow = false;
            }
            else
            {
                //if the current unit isn't enabled, the new OU signals are not shown
                if (!mExternal.LinesList[lineIdx].UnitsList[currentUnit].Enabled)
                {
                    newOUShow = false;
                }

                foreach (PAUnit Unit in mExternal.LinesList[lineIdx].UnitsList)
                {
                    if (Unit.Index != currentUnit && Unit.Enabled)
                    {
                        if (Unit.OutdoorUnit == oldOUIndex)
                        {
                            oldOUCheck = false;
                        }

                        if (Unit.OutdoorUnit == newOUIndex)
                        {
                            newOUShow = false;
                        }
                    }
                }
            }

            // Deletes from the highest ConfigID down, because DeleteObject uses the ConfigID as a
            // list position. Removing from the top keeps the lower positions valid.
            if (oldOUCheck)
            {
                var tempList = mExternal.PaObjects.Where(x => x.LineIndex == lineIdx && x.UnitID == -1 && x.OuID == oldOUIndex).ToList();
                foreach (PAObject paObject in tempList.OrderByDescending(x => x.ConfigID).ToList())
                {
                    DeleteObject(paObject.ConfigID);
                }
            }

            //if new OU isn't in any other active unit
            if (newOUShow)
            {
                // GetIdToInsert gives the ConfigID where the OU block belongs. CreateOUSignals
                // opens a gap of the right size there before filling it.
                int configIDOffset = mExternal.GetIdToInsert(-1, newOUIndex, lineIdx);

                CreateOUSignals(lineIdx, newOUIndex, configIDOffset);
            }
        }

        /// <summary>
        /// Inserts an OU block at configIDOffset. If any unit of the line on that OU, enabled or
        /// not, is PAC, the block has 6 signals; otherwise it has 8. This count must equal what
        /// CreateThisOUSignals creates, because IncrementIdxConfig first shifts later objects by
        /// exactly this amount. Both lists are then re-sorted so position and ConfigID agree again.
        /// Returns the first ConfigID after the block; for example, offset 40 on a non-PAC OU
        /// returns 48.
        /// </summary>
        public int CreateOUSignals(int lineIdx, int ouIndex, int configIDOffset)
        {
            List<PAUnit> allUnits = mExternal.LinesList[lineIdx].UnitsList.Where(x => x.OutdoorUnit == ouIndex).ToList();
            bool pacLine = false;

            //We have to take into account if the OU has PAC (1)
            if (allUnits.Exists(o => o.Type == PAUnitType.PAC))
            {
                pacLine = true;
            }

            //Internal + External
            int signalsToAdd = (pacLine) ? 6 : 8;

            //Add Increments to previous CfgIds so the Json structure remains.
            //Only moves if configIDOffset is set
            mInternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);

            CreateThisOUSignals(lineIdx, ouIndex, configIDOffset, pacLine);

            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();

            return configIDOffset + signalsToAdd;
        }

        /// <summary>
        /// Creates the OU objects twice in the same order with consecutive config IDs, first the
        /// BACnet objects and then the PA objects, so each signal's pair shares one ConfigID. The
        /// order is common error, demand limit status and command, high and low pressure and
        /// working time 1, then working times 2 and 3 for non-PAC lines. The OU BACnet objects are
        /// virtual but not general. The first ID is position, or the internal object count when
        /// position is -1.
        /// </summary>
        private void CreateThisOUSignals(int lineIdx, int ouIndex, int position, bool isPACLine)
        {
            int paObjectConfigID;

            if (position == -1)
            {
                paObjectConfigID = mInternal.BacObjects.Count;
            }
            else
            {
                paObjectConfigID = position;
            }

            //Internal Protocol
            CreatePABacNetObject(lineIdx, -1, ouIndex, SIG_BAC_PA_OU_COMMERROR_S, paObjectConfigID++, BacnetType.BI, true, -1, 3, true); //OU Common Error 
            CreatePABacNetObject(lineIdx, -1, ouIndex, SIG_BAC_PA_OU_DEMANDLIMIT_S, paObjectConfigID++, BacnetType.AI, true, 95, -1, true); //OU Demand Limit S
            CreatePABacNetObject(lineIdx, -1, ouIndex, SIG_BAC_PA_OU_DEMANDLIMIT_C, paObjectConfigID++, BacnetType.AO, true, 95, -1, true); //OU Demand Limit C
            CreatePABacNetObject(lineIdx, -1, ouIndex, SIG_BAC_PA_OU_HIGHPRESSURE_S, paObjectConfigID++, BacnetType.AI, true, 95, -1, true); //OU High Pressure
            CreatePABacNetObject(lineIdx, -1, ouIndex, SIG_BAC_PA_OU_LOWPRESSURE_S, paObjectConfigID++, BacnetType.AI, true, 95, -1, true); //OU Low Pressure
            CreatePABacNetObject(lineIdx, -1, ouIndex, SIG_BAC_PA_OU_WORKINGTIME1_S, paObjectConfigID++, BacnetType.AI, true, 95, -1, true); //OU WorkingTime 1
            if (!isPACLine)                                                                                     //Only VRF lines have these signals
            {
                CreatePABacNetObject(lineIdx, -1, ouIndex, SIG_BAC_PA_OU_WORKINGTIME2_S, paObjectConfigID++, BacnetType.AI, true, 95, -1, true); //OU WorkingTime 2
                CreatePABacNetObject(lineIdx, -1, ouIndex, SIG_BAC_PA_OU_WORKINGTIME3_S, paObjectConfigID++, BacnetType.AI, true, 95, -1, true); //OU WorkingTime 3
            }

            // Restarts the counter, so that when a position is given each PA object gets the same
            // ConfigID as its BACnet partner.
            if (position == -1)
            {
                paObjectConfigID = mInternal.BacObjects.Count;
            }
            else
            {
                paObjectConfigID = position;
            }

            //External Protocol
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, -1, ouIndex, true, true, true, 4, SIG_BAC_PA_OU_COMMERROR_S);
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, -1, ouIndex, true, true, true, 0, SIG_BAC_PA_OU_DEMANDLIMIT_S);
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, -1, ouIndex, true, true, false, 0, SIG_BAC_PA_OU_DEMANDLIMIT_C);
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, -1, ouIndex, true, true, true, 1, SIG_BAC_PA_OU_HIGHPRESSURE_S);
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, -1, ouIndex, true, true, true, 2, SIG_BAC_PA_OU_LOWPRESSURE_S);
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, -1, ouIndex, true, true, true, 3, SIG_BAC_PA_OU_WORKINGTIME1_S);
            if (!isPACLine) //Only VRF lines have this signal
            {
                mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, -1, ouIndex, true, true, true, 5, SIG_BAC_PA_OU_WORKINGTIME2_S);
                mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID, lineIdx, -1, ouIndex, true, true, true, 6, SIG_BAC_PA_OU_WORKINGTIME3_S);
            }

        }

        /// <summary>
        /// Rebuilds everything: global signals first, then every line from the list passed as
        /// sender.
        /// </summary>
        private void InitializeSignals(object sender, System.EventArgs e)
        {
            InitializeGlobalSignals();
            InitializePALines(sender, e);
        }

        private void InitializeGlobalSignals()
        {
            DeleteGlobalSignals();
            CreateGlobalSignals();
        }

        /// <summary>
        /// Global objects have line, unit and OU all set to -1. They are inserted with the same
        /// pattern as the OU and unit blocks: find the position, shift later IDs by
        /// GetGlobalSignalsToAdd, create, then re-sort. That count, 5 or 11 with occupancy, must
        /// match what CreateGlobalSignalsWithParams creates.
        /// </summary>
        public void CreateGlobalSignals()
        {
            int configIDOffset = mExternal.GetIdToInsert(-1, -1, -1);

            int signalsAdd = GetGlobalSignalsToAdd();

            //Add Increments to previous CfgIds so the Json structure remains.
            //Only moves if configIDOffset is set
            mInternal.IncrementIdxConfig(configIDOffset - 1, signalsAdd);
            mExternal.IncrementIdxConfig(configIDOffset - 1, signalsAdd);

            CreateGlobalSignalsWithParams(configIDOffset);

            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();
        }

        private int GetGlobalSignalsToAdd()
        {
            int signalsAdd = 5; //OnOff + Mode + Fan + Vane + Setpoint

            if (mExternal.OccupConfig.Enabled)
            {
                signalsAdd += 6;
            }

            return signalsAdd;
        }

        /// <summary>
        /// Creates the global BACnet objects, all virtual and general, then their PA partners with
        /// matching config IDs. With occupancy enabled, six occupancy objects come first, followed
        /// by On/Off, Mode, Fan Speed, Vane Position and Setpoint. Example: at position 0 without
        /// occupancy, Global Setpoint gets ConfigID 4; with occupancy it gets 10. Temperature
        /// objects use the units value chosen from TemperatureMode.
        /// </summary>
        private void CreateGlobalSignalsWithParams(int position)
        {
            int paObjectConfigID;

            if (position == -1)
            {
                paObjectConfigID = mInternal.BacObjects.Count;
            }
            else
            {
                paObjectConfigID = position;
            }

            int temp = 62; //Start Celsius mode
            if (mExternal.TemperatureMode == PATemperatureMode.FAHRENHEIT)
            {
                temp = 64; //FAHRENHEIT mode
            }

            if (mExternal.OccupConfig.Enabled)
            {
                CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_OCC_COOLSETP, paObjectConfigID++, BacnetType.AV, true, temp, -1, true, true); //Global Occupancy CoolSetPoint
                CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_OCC_HEATSETP, paObjectConfigID++, BacnetType.AV, true, temp, -1, true, true); //Global Occupancy HeatSetPoint
                CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_UNOCC_COOLSETP, paObjectConfigID++, BacnetType.AV, true, temp, -1, true, true); //Global Unoccupancy CoolSetPoint
                CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_UNOCC_HEATSETP, paObjectConfigID++, BacnetType.AV, true, temp, -1, true, true); //Global Unoccupancy HeatSetPoint
                CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_OCC_CONTCHECK, paObjectConfigID++, BacnetType.BV, true, -1, 0, true, true); //Occupancy Continuous Check
                CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_OCC_DEADBAND, paObjectConfigID++, BacnetType.BV, true, -1, 1, true, true); //UnOccupancy Deadband Action
            }

            CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_ONOFF, paObjectConfigID++, BacnetType.BO, true, -1, 2, true, true); //Global On/Off
            CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_MODE, paObjectConfigID++, BacnetType.MO, true, -1, 0, true, true, 0); //Global Mode
            CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_FANSPEED, paObjectConfigID++, BacnetType.MO, true, -1, 1, true, true, 4); //Global Fan Speed
            CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_VANEPOS, paObjectConfigID++, BacnetType.MO, true, -1, 2, true, true, 2); //Global Vane Position
            CreatePABacNetObject(-1, -1, -1, SIG_BAC_PA_GLOBAL_SETPOINT, paObjectConfigID++, BacnetType.AO, true, temp, -1, true, true); //Global Setpoint

            if (position == -1)
            {
                paObjectConfigID = mInternal.BacObjects.Count;
            }
            else
            {
                paObjectConfigID = position;
            }

            //External Protocol
            if (mExternal.OccupConfig.Enabled)
            {
                mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, -1, -1, -1, true, true, true, 5, SIG_BAC_PA_GLOBAL_OCC_COOLSETP);
                mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, -1, -1, -1, true, true, true, 6, SIG_BAC_PA_GLOBAL_OCC_HEATSETP);
                mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, -1, -1, -1, true, true, true, 7, SIG_BAC_PA_GLOBAL_UNOCC_COOLSETP);
                mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, -1, -1, -1, true, true, true, 8, SIG_BAC_PA_GLOBAL_UNOCC_HEATSETP);
                mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, -1, -1, -1, true, true, true, 9, SIG_BAC_PA_GLOBAL_OCC_CONTCHECK);
                mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, -1, -1, -1, true, true, true, 10, SIG_BAC_PA_GLOBAL_OCC_DEADBAND);
            }
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, -1, -1, -1, true, true, false, 0, SIG_BAC_PA_GLOBAL_ONOFF);
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, -1, -1, -1, true, true, false, 1, SIG_BAC_PA_GLOBAL_MODE);
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, -1, -1, -1, true, true, false, 2, SIG_BAC_PA_GLOBAL_FANSPEED);
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, -1, -1, -1, true, true, false, 3, SIG_BAC_PA_GLOBAL_VANEPOS);
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID, -1, -1, -1, true, true, false, 4, SIG_BAC_PA_GLOBAL_SETPOINT);
        }

        /// <summary>
        /// Removes every object whose line, unit and OU are all -1, from the highest ConfigID down.
        /// </summary>
        private void DeleteGlobalSignals()
        {
            List<PAObject> objectsToDelete = mExternal.PaObjects.Where(x => x.LineIndex == -1 && x.UnitID == -1 && x.OuID == -1).ToList();

            foreach (var item in objectsToDelete.OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(item.ConfigID);
            }
        }

        /// <summary>
        /// The sender is the full list of lines. The list and each line's unit list are replaced by
        /// new List instances (ToList) before being stored. Every line is then rebuilt through
        /// InitializePALine. The line it rebuilds comes from the line's own Index, not from the
        /// position placed in MyEventArgs. Each line raises its own refresh and save events, and
        /// one more of each is raised at the end.
        /// </summary>
        private void InitializePALines(object sender, EventArgs e)
        {
            List<PALine> lines = (List<PALine>)sender;

            mExternal.LinesList = lines.ToList();

            for (int i = 0; i < lines.Count; i++)
            {
                PALine currentLine = lines[i];
                currentLine.UnitsList = lines[i].UnitsList.ToList();
                mExternal.LinesList[i] = currentLine;

                InitializePALine(mExternal.LinesList[i], new MyEventArgs(new object[] { i }));
            }

            //Updating signalsTab
            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Rebuilds one line from scratch. A copy of the sender replaces LinesList at the line's
        /// Index, which must be a valid position there. Every object of that line, OU and unit
        /// signals alike, is deleted from the highest ConfigID down. If the line is enabled, OU
        /// signals are created for each OU used by an enabled unit, then signals for each enabled
        /// unit in list order. A disabled line ends with no objects.
        /// </summary>
        private void InitializePALine(object sender, EventArgs e)
        {
            PALine newLine = new PALine((PALine)sender);

            mExternal.LinesList[newLine.Index] = newLine;

            var objectsToDelete = mExternal.PaObjects.Where(x => x.LineIndex == newLine.Index).ToList();

            //Delete the Previous Line
            foreach (var item in objectsToDelete.OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(item.ConfigID);
            }

            if (mExternal.LinesList[newLine.Index].Enabled)
            {
                //Initialize OU signals with unit = -1
                InitializeOUSignals(newLine.Index);

                //Add all the configured units again
                //For every enabled Unit, create signals
                foreach (PAUnit unit in mExternal.LinesList[newLine.Index].UnitsList.Where(x => x.Enabled))
                {
                    CreateUnitSignals(newLine.Index, unit);
                }
            }

            //Updating SignalsTab
            UpdateSignalsGridView("", e);
            UpdateNeedSave("", e);
        }

        private int CalculteIdToInsertBroadcast(int lineIdx)
        {
            var linesToInsert = mExternal.PaObjects.Where(x => x.LineIndex < lineIdx).ToList();

            if (linesToInsert.Count == 0)
            {
                return 0;
            }

            var idToInsert = linesToInsert.OrderByDescending(x => x.ConfigID).First();

            return (idToInsert.ConfigID + 1);
        }

        private int CalculteIdToInsertGeneral()
        {
            return 0;
        }

        /// <summary>
        /// Removes the line objects that belong to no unit and no OU, from the highest ConfigID
        /// down.
        /// </summary>
        private void DeleteBroadcastSignals(int lineIdx)
        {
            List<PAObject> objectsToDelete = mExternal.PaObjects.Where(x => x.LineIndex == lineIdx && x.UnitID == -1 && x.OuID == -1).ToList();

            foreach (var item in objectsToDelete.OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(item.ConfigID);
            }
        }

        /// <summary>
        /// Takes each distinct OU used by an enabled unit, in order of first appearance, and
        /// inserts its block where GetIdToInsert points. Example: enabled units on OUs 1, 0, 1 give
        /// a block for OU 1, then one for OU 0.
        /// </summary>
        private void InitializeOUSignals(int lineIdx)
        {
            List<int> enabledOUs = mExternal.LinesList[lineIdx].UnitsList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();

            for (int i = 0; i < enabledOUs.Count; i++)
            {
                int configIDOffset = mExternal.GetIdToInsert(-1, enabledOUs[i], lineIdx);
                CreateOUSignals(lineIdx, enabledOUs[i], configIDOffset);
            }
        }

        /// <summary>
        /// Stores a changed unit without deleting or creating signals and without refreshing the
        /// grid; only the need-save event is raised. Unchanged units are ignored.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs eventArgs = (MyEventArgs)e;
            PAUnit newUnit = (PAUnit)sender;
            int lineIndex = (int)eventArgs.Args[0];
            int unitIndex = (int)eventArgs.Args[1];

            //if the Unit is the same, it doesn't make any change
            if (JalvirixPA.PAUnitsEqual(newUnit, mExternal.LinesList[lineIndex].UnitsList[unitIndex]))
            {
                return;
            }

            //if the Unit is the enabled, it stores the data
            mExternal.LinesList[lineIndex].UnitsList[unitIndex] = newUnit;

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Occupancy adds six global objects and two per unit, so a change rebuilds all signals and
        /// then restores user settings.
        /// </summary>
        private void UpdateOccupancyConfig(object sender, EventArgs e)
        {
            mExternal.OccupConfig = new PAOccupancyConfig((PAOccupancyConfig)sender);

            InitializeAndRestore();

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Takes both lists as they are, regenerates every signal from LinesList, then copies
        /// per-signal user settings from the earlier lists onto the matching new objects. Settings
        /// of signals that no longer exist are dropped.
        /// </summary>
        private void InitializeAndRestore()
        {
            List<BACNetSrvObject> _userBACObjects = mInternal.BacObjects.ToList();
            List<PAObject> _userPAObjects = mExternal.PaObjects.ToList();

            InitializeSignals(mExternal.LinesList, new System.EventArgs());

            RestoreUserConfig(_userBACObjects, _userPAObjects);
        }

        /// <summary>
        /// Signals are rebuilt only when Enabled, SignalMode or Units change. These decide whether
        /// consumption objects exist, whether there are 3 or 6 of them, and their units. Other
        /// changes, such as input mode or meters, are only stored here and are read later by
        /// PreXBLActionsWithExtra.
        /// </summary>
        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            ConsumptionFunction consumptionFunc = (ConsumptionFunction)sender;
            bool visualRefresh = false;

            if (mExternal.ConsumptionFunction.Enabled == consumptionFunc.Enabled
                && mExternal.ConsumptionFunction.SignalMode == consumptionFunc.SignalMode
                && mExternal.ConsumptionFunction.Units == consumptionFunc.Units)
            {
                visualRefresh = true;
            }

            mExternal.ConsumptionFunction = new ConsumptionFunction(consumptionFunc);

            if (!visualRefresh)
            {
                InitializeAndRestore();
            }

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// The sender is the new sensor configuration. Enabling it adds one ambient temperature
        /// object per unit, so all signals are rebuilt and restored.
        /// </summary>
        private void UpdateTempSensor(object sender, EventArgs e)
        {
            mInternal.TempSensorConfig = (TempSensor)sender;

            InitializeAndRestore();

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// The units of every temperature object follow TemperatureMode, so a mode change rebuilds
        /// all signals.
        /// </summary>
        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
            mExternal.TemperatureMode = (PATemperatureMode)sender;

            InitializeAndRestore();

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Stores a copy of the line at its Index without regenerating any signals.
        /// </summary>
        private void ModifyLineNoUpdate(object sender, EventArgs e)
        {
            PALine newLine = new PALine((PALine)sender);

            mExternal.LinesList[newLine.Index] = newLine;

            UpdateNeedSave("", e);
        }

        /// <summary>
        /// Selects by line and unit index only, so the line's OU signals (UnitID -1) are left
        /// alone; UpdateOUSignals handles those.
        /// </summary>
        private void DeleteUnitSignals(int lineIdx, PAUnit unit)
        {
            var objectsToDelete = mExternal.PaObjects.Where(x => x.LineIndex == lineIdx && x.UnitID == unit.Index).ToList();

            foreach (var item in objectsToDelete.OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(item.ConfigID);
            }
        }

        /// <summary>
        /// Inserts a unit block at the position from GetIdToInsert. Later objects are shifted by
        /// GetSignalsToAdd, the new objects fill that gap, and both lists are re-sorted by
        /// ConfigID. GetSignalsToAdd and CreateSignalsWithParams must agree on the count; otherwise
        /// IDs overlap or leave a hole and position no longer equals ConfigID. Example: a non-PAC
        /// unit with occupancy and general consumption adds 38 + 2 + 3 = 43 objects.
        /// </summary>
        public void CreateUnitSignals(int lineIdx, PAUnit unit)
        {
            //Calculates the first index customized. Note that there are always -1
            int configIDOffset = mExternal.GetIdToInsert(unit.Index, -1, lineIdx);

            int signalsAdd = GetSignalsToAdd(unit, mInternal.TempSensorConfig);

            //Add Increments to previous CfgIds so the Json structure remains.
            //Only moves if configIDOffset is set
            mInternal.IncrementIdxConfig(configIDOffset - 1, signalsAdd);
            mExternal.IncrementIdxConfig(configIDOffset - 1, signalsAdd);

            CreateSignalsWithParams(lineIdx, unit, mInternal.TempSensorConfig, configIDOffset);

            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates one unit's BACnet objects, then its PA objects in the same order, so the nth
        /// object of each gets the same ConfigID. The order is on/off, mode, setpoint, fan and vane
        /// (status then command), room temperature, the optional ambient temperature, remote
        /// controller, the discharge block for non-PAC units, heat exchanger temperature, eight
        /// setpoint limits, error code, filter sign and reset, comm error, three allow pairs, unit
        /// type, the optional occupancy pair and optional consumption. None of these BACnet objects
        /// are virtual or general.
        /// </summary>
        private void CreateSignalsWithParams(int lineIdx, PAUnit unit, TempSensor bacTempSensor, int configID = -1)
        {
            int paObjectConfigID;
            if (configID == -1)
            {
                paObjectConfigID = mInternal.BacObjects.Count;
            }
            else
            {
                paObjectConfigID = configID;
            }

            int unitIdx = unit.Index;

            int temp = 62; //Start Celsius mode
            if (mExternal.TemperatureMode == PATemperatureMode.FAHRENHEIT)
            {
                temp = 64; //FAHRENHEIT mode
            }

            //Internal Protocol
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_ONOFF_S, paObjectConfigID++, BacnetType.BI, true, -1, 2, false); //On/Off S
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_ONOFF_C, paObjectConfigID++, BacnetType.BO, true, -1, 2, false); //On/Off C
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_MODE_S, paObjectConfigID++, BacnetType.MI, true, -1, 4, false); //Mode S
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_MODE_C, paObjectConfigID++, BacnetType.MO, true, -1, 0, false, false, 0); //Mode C
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_SETPOINT_S, paObjectConfigID++, BacnetType.AI, true, temp, -1, false); //Setpoint S
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_SETPOINT_C, paObjectConfigID++, BacnetType.AO, true, temp, -1, false); //Setpoint C // FAHRENHEIT
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_FANSPEED_S, paObjectConfigID++, BacnetType.MI, true, -1, 3, false); //FanSpeed S
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_FANSPEED_C, paObjectConfigID++, BacnetType.MO, true, -1, 1, false, false, 4); //FanSpeed C
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_VANEPOS_S, paObjectConfigID++, BacnetType.MI, true, -1, 2, false); //VanePos S
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_VANEPOS_C, paObjectConfigID++, BacnetType.MO, true, -1, 2, false, false, 2); //VanePos C
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_ROOMTEMP_S, paObjectConfigID++, BacnetType.AI, true, temp, -1, false); //RoomTemp

            // The ambient sensor object follows room temperature. Its PA partner is created at the
            // same place in the PA sequence below, and GetSignalsToAdd counts it as 1.
            if (bacTempSensor.Enabled)
            {
                //If internal temp sensor signal is enabled, then the temp signal is added
                CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_BAC_TEMP_AMB, paObjectConfigID++, BacnetType.AO, true, temp, -1, false); //Internal Sensor Temperature

            }

            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_REMOTECONTROL_S, paObjectConfigID++, BacnetType.BI, true, -1, 4, false); //Remote Control S
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_REMOTECONTROL_C, paObjectConfigID++, BacnetType.BO, true, -1, 4, false); //Remote Control C

            //Only GHP Lines have this signals
            if (unit.Type != PAUnitType.PAC)
            {
                CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_DISCH_SETP_COOL_S, paObjectConfigID++, BacnetType.AI, true, temp, -1, false); //DischargeSetPoint Cool S
                CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_DISCH_SETP_COOL_C, paObjectConfigID++, BacnetType.AO, true, temp, -1, false); //DischargeSetPoint Cool C
                CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_DISCH_SETP_HEAT_S, paObjectConfigID++, BacnetType.AI, true, temp, -1, false); //DischargeSetPoint Heat S
                CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_DISCH_SETP_HEAT_C, paObjectConfigID++, BacnetType.AO, true, temp, -1, false); //DischargeSetPoint Heat C
                CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_DISCH_CURRTEMP_S, paObjectConfigID++, BacnetType.AI, true, temp, -1, false); //DischargeCurr Temp Heat

            }

            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_HEAT_EXCHANGTEMP_S, paObjectConfigID++, BacnetType.AI, true, temp, -1, false); //Heat Exchanger Temp Heat
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_HEAT_SETP_UPLIMIT_S, paObjectConfigID++, BacnetType.AI, true, temp, -1, false); //Heat Setpoint UpLimit
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_HEAT_SETP_LOWLIMIT_S, paObjectConfigID++, BacnetType.AI, true, temp, -1, false); //Heat Setpoint LowLimit
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_COOL_SETP_UPLIMIT_S, paObjectConfigID++, BacnetType.AI, true, temp, -1, false); //Cool Setpoint UpLimit
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_COOL_SETP_LOWLIMIT_S, paObjectConfigID++, BacnetType.AI, true, temp, -1, false); //Cool Setpoint LowLimit
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_DRY_SETP_UPLIMIT_S, paObjectConfigID++, BacnetType.AI, true, temp, -1, false); //Dry Setpoint UpLimit
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_DRY_SETP_LOWLIMIT_S, paObjectConfigID++, BacnetType.AI, true, temp, -1, false); //Dry Setpoint LowLimit
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_AUTO_SETP_UPLIMIT_S, paObjectConfigID++, BacnetType.AI, true, temp, -1, false); //Auto Setpoint UpLimit
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_AUTO_SETP_LOWLIMIT_S, paObjectConfigID++, BacnetType.AI, true, temp, -1, false); //Auto Setpoint LowLimit
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_UNIT_ERRORCODE_S, paObjectConfigID++, BacnetType.AI, true, 95, -1, false); //UnitErrorCode
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_FILTERSIGN_S, paObjectConfigID++, BacnetType.BI, true, -1, 5, false); //FilterSign
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_FILTERRESET_C, paObjectConfigID++, BacnetType.BO, true, -1, 6, false); //FilterReset
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_COMMERROR_S, paObjectConfigID++, BacnetType.BI, true, -1, 3, false); //CommError
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_ALLOW_ONOFF_S, paObjectConfigID++, BacnetType.BI, true, -1, 7, false); //AllowOnOff S
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_ALLOW_ONOFF_C, paObjectConfigID++, BacnetType.BO, true, -1, 7, false); //AllowOnOff C
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_ALLOW_MODE_S, paObjectConfigID++, BacnetType.BI, true, -1, 7, false); //AllowMode S
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_ALLOW_MODE_C, paObjectConfigID++, BacnetType.BO, true, -1, 7, false); //AllowMode C
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_ALLOW_SETPOINT_S, paObjectConfigID++, BacnetType.BI, true, -1, 7, false); //AllowSetpoint S
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_ALLOW_SETPOINT_C, paObjectConfigID++, BacnetType.BO, true, -1, 7, false); //AllowSetpoint C
            CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_UNITTYPE_S, paObjectConfigID++, BacnetType.MI, true, -1, 5, false); //UnitType

            if (mExternal.OccupConfig.Enabled)
            {
                CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_OCCUPANCY_S, paObjectConfigID++, BacnetType.MI, true, -1, 6, false); // OccupancyC S
                CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_OCCUPANCY_C, paObjectConfigID++, BacnetType.MO, true, -1, 6, false, false, 3); // OccupancyC C
            }

            // GENERAL_CONSUMPTION adds yesterday, today and total objects. Any other mode adds
            // those three for heat and then for cool. The units arguments depend on whether Units
            // is KWH.
            if (mExternal.ConsumptionFunction.Enabled)
            {
                int units = (mExternal.ConsumptionFunction.Units == MeterUnits.KWH) ? 5 : -1;
                int consValue = (mExternal.ConsumptionFunction.Units == MeterUnits.KWH) ? SIG_BAC_PA_HEAT_SETP_UPLIMIT_S : SIG_BAC_PA_HEAT_EXCHANGTEMP_S;

                if (mExternal.ConsumptionFunction.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_CONS_YESTERDAY, paObjectConfigID++, BacnetType.AI, true, consValue, -1, false, false, units);
                    CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_CONS_TODAY, paObjectConfigID++, BacnetType.AI, true, consValue, -1, false, false, units);
                    CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_CONS_TOTAL, paObjectConfigID++, BacnetType.AI, true, consValue, -1, false, false, units);
                }

                else
                {
                    CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_CONS_YESTERDAY_HEAT, paObjectConfigID++, BacnetType.AI, true, consValue, -1, false, false, units);
                    CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_CONS_TODAY_HEAT, paObjectConfigID++, BacnetType.AI, true, consValue, -1, false, false, units);
                    CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_CONS_TOTAL_HEAT, paObjectConfigID++, BacnetType.AI, true, consValue, -1, false, false, units);
                    CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_CONS_YESTERDAY_COOL, paObjectConfigID++, BacnetType.AI, true, consValue, -1, false, false, units);
                    CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_CONS_TODAY_COOL, paObjectConfigID++, BacnetType.AI, true, consValue, -1, false, false, units);
                    CreatePABacNetObject(lineIdx, unitIdx, -1, SIG_BAC_PA_CONS_TOTAL_COOL, paObjectConfigID++, BacnetType.AI, true, consValue, -1, false, false, units);
                }
            }

            // The counter restarts at the same start. With configID -1 this is the PA list count,
            // which has not grown yet because no PA objects were created above.
            if (configID == -1)
            {
                paObjectConfigID = mExternal.PaObjects.Count;
            }
            else
            {
                paObjectConfigID = configID;
            }

            //External Protocol
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, 0, SIG_BAC_PA_ONOFF_S);
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, false, 0, SIG_BAC_PA_ONOFF_C);
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, 1, SIG_BAC_PA_MODE_S, 1, true); //Mode (S)
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, false, 1, SIG_BAC_PA_MODE_C);  //Mode (W)
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, 2, SIG_BAC_PA_SETPOINT_S); //Setpoint (S)
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, false, 2, SIG_BAC_PA_SETPOINT_C); //Setpoint (W)
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, 3, SIG_BAC_PA_FANSPEED_S); //FanSpeed (S)
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, false, 3, SIG_BAC_PA_FANSPEED_C); //FanSpeed (W)
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, 4, SIG_BAC_PA_VANEPOS_S, 2, true); //VanePosition (S)
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, false, 4, SIG_BAC_PA_VANEPOS_C); //VanePosition (W)
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, 5, SIG_BAC_PA_ROOMTEMP_S); //RoomTemperature (R)

            if (bacTempSensor.Enabled)
            {
                /*Remote Wired Control, FilterSign, unused ID,
                 *   so we use the same ID to write in it with that id*/
                mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, false, SIG_BAC_PA_FILTERSIGN_S, SIG_BAC_PA_BAC_TEMP_AMB);

            }


            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, 6, SIG_BAC_PA_REMOTECONTROL_S); //Remote Control (S)
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, false, 6, SIG_BAC_PA_REMOTECONTROL_C); //Remote Control (W)

            //Only GHP lines have this signals
            if (unit.Type != PAUnitType.PAC)
            {
                mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, 7, SIG_BAC_PA_DISCH_SETP_COOL_S); //DischargeSetPoint Cool (S)
                mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, false, 7, SIG_BAC_PA_DISCH_SETP_COOL_C); //DischargeSetPoint Cool (W)
                mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, 8, SIG_BAC_PA_DISCH_SETP_HEAT_S); //DischargeSetPoint Heat (S)
                mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, false, 8, SIG_BAC_PA_DISCH_SETP_HEAT_C); //DischargeSetPoint Heat (W)
                mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, 9, SIG_BAC_PA_DISCH_CURRTEMP_S); //DischargeCurr Temp
            }

            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, 10, SIG_BAC_PA_HEAT_EXCHANGTEMP_S); //Heat Exchanger Temp Heat
            // From here the ninth argument is written with SIG_BAC_PA_* constants, and their
            // integer values are what gets passed: 11 (SIG_BAC_PA_REMOTECONTROL_S) for Heat
            // Setpoint Up Limit, then 12, 13 and so on. Changing a constant's value also changes
            // these numbers.
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_REMOTECONTROL_S, SIG_BAC_PA_HEAT_SETP_UPLIMIT_S); //Heat Setpoint UpLimit
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_REMOTECONTROL_C, SIG_BAC_PA_HEAT_SETP_LOWLIMIT_S); //Heat Setpoint LowLimit
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_DISCH_SETP_COOL_S, SIG_BAC_PA_COOL_SETP_UPLIMIT_S); //Cool Setpoint UpLimit
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_DISCH_SETP_COOL_C, SIG_BAC_PA_COOL_SETP_LOWLIMIT_S); //Cool Setpoint LowLimit
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_DISCH_SETP_HEAT_S, SIG_BAC_PA_DRY_SETP_UPLIMIT_S); //Dry Setpoint UpLimit
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_DISCH_SETP_HEAT_C, SIG_BAC_PA_DRY_SETP_LOWLIMIT_S); //Dry Setpoint LowLimit
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_DISCH_CURRTEMP_S, SIG_BAC_PA_AUTO_SETP_UPLIMIT_S); //Auto Setpoint UpLimit
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_HEAT_EXCHANGTEMP_S, SIG_BAC_PA_AUTO_SETP_LOWLIMIT_S); //Auto Setpoint LowLimit
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_HEAT_SETP_UPLIMIT_S, SIG_BAC_PA_UNIT_ERRORCODE_S); //UnitErrorCode
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, 20, SIG_BAC_PA_FILTERSIGN_S); //Filter Sign
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, false, SIG_BAC_PA_COOL_SETP_UPLIMIT_S, SIG_BAC_PA_FILTERRESET_C); //Filter Sign Reset
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_AUTO_SETP_LOWLIMIT_S, SIG_BAC_PA_COMMERROR_S); //CommError
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_COOL_SETP_LOWLIMIT_S, SIG_BAC_PA_ALLOW_ONOFF_S); //Allow OnOff S
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, false, SIG_BAC_PA_COOL_SETP_LOWLIMIT_S, SIG_BAC_PA_ALLOW_ONOFF_C); //Allow OnOff C
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_DRY_SETP_UPLIMIT_S, SIG_BAC_PA_ALLOW_MODE_S); //Allow Mode S
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, false, SIG_BAC_PA_DRY_SETP_UPLIMIT_S, SIG_BAC_PA_ALLOW_MODE_C); //Allow Mode C
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_DRY_SETP_LOWLIMIT_S, SIG_BAC_PA_ALLOW_SETPOINT_S); //Allow Setpoint S
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, false, SIG_BAC_PA_DRY_SETP_LOWLIMIT_S, SIG_BAC_PA_ALLOW_SETPOINT_C); //Allow Setpoint C
            mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_AUTO_SETP_UPLIMIT_S, SIG_BAC_PA_UNITTYPE_S); //Unit Type

            if (mExternal.OccupConfig.Enabled)
            {
                mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_UNIT_ERRORCODE_S, SIG_BAC_PA_OCCUPANCY_S, 3, true); //Occupancy (S)
                mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, false, SIG_BAC_PA_UNIT_ERRORCODE_S, SIG_BAC_PA_OCCUPANCY_C); //Occupancy (W)
            }

            if (mExternal.ConsumptionFunction.Enabled)
            {
                int units = (mExternal.ConsumptionFunction.Units == MeterUnits.KWH) ? 5 : -1;

                if (mExternal.ConsumptionFunction.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_UNITTYPE_S, SIG_BAC_PA_CONS_YESTERDAY, units, true);
                    mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_ALLOW_SETPOINT_C, SIG_BAC_PA_CONS_TODAY, units, true);
                    mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_ALLOW_SETPOINT_S, SIG_BAC_PA_CONS_TOTAL, units, true);
                }

                else
                {
                    mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_ALLOW_ONOFF_S, SIG_BAC_PA_CONS_YESTERDAY_HEAT, units, true);
                    mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_COMMERROR_S, SIG_BAC_PA_CONS_TODAY_HEAT, units, true);
                    mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_FILTERRESET_C, SIG_BAC_PA_CONS_TOTAL_HEAT, units, true);
                    mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_ALLOW_MODE_C, SIG_BAC_PA_CONS_YESTERDAY_COOL, units, true);
                    mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_ALLOW_MODE_S, SIG_BAC_PA_CONS_TODAY_COOL, units, true);
                    mExternal.CreatePAObject(paObjectConfigID, paObjectConfigID++, lineIdx, unitIdx, -1, false, true, true, SIG_BAC_PA_ALLOW_ONOFF_C, SIG_BAC_PA_CONS_TOTAL_COOL, units, true);
                }

            }
        }

        /// <summary>
        /// Creates one BACnet object whose name, instance and allowed-values text come from the
        /// helpers below for the same line, unit, OU and signal. The enabled argument is a default:
        /// AddressesStorer.GetActiveFromUnit may return the Active state the user saved for that
        /// signal, so a signal the user disabled stays disabled after regeneration. cfgID is passed
        /// twice to CreateBacNetObject.
        /// </summary>
        private void CreatePABacNetObject(int lineIdx, int unitIdx, int ouIndex, int idxSignal, int cfgID, BacnetType type, bool enabled, int units, int stateIndex, bool isVirtual, bool isGeneral = false, int conversionID = -1, bool conversionInverted = false)
        {
            bool enabledBool = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, unitIdx, ouIndex, lineIdx);

            //Creating the BACNetObject
            mInternal.CreateBacNetObject(GetBACNameFromIndex(lineIdx, unitIdx, idxSignal, ouIndex), type, enabledBool, units, stateIndex, -1, -1, cfgID, cfgID, isVirtual, true, GetBACInstanceFromPAUnit(lineIdx, unitIdx, idxSignal, ouIndex), -1, isGeneral, GetAllowedValues(unitIdx, ouIndex, idxSignal, mExternal.TemperatureMode), conversionID, conversionInverted);

        }

        /// <summary>
        /// In CUSTOM mode a stored address for this signal, if there is one, takes priority.
        /// Otherwise the instance is computed from the level and the signal. BACnet identifies an
        /// object by its type and instance together, so the offsets below only have to be unique
        /// within one object type for the same unit or OU.
        /// </summary>
        private int GetBACInstanceFromPAUnit(int lineIdx, int IUIdx, int signalSpecIndex = 0, int OUIdx = -1)
        {
            if (mInternal.InstanceMode == BacInstanceMode.CUSTOM)
            {
                if (AddressesStorer.Contains(signalSpecIndex, IUIdx, OUIdx, lineIdx, true))
                {
                    return Convert.ToInt32(AddressesStorer.GetAddress(signalSpecIndex, IUIdx, OUIdx, lineIdx, true));
                }
            }

            int tempInstance;

            // Global level. The instances 0..3 (occupancy setpoints, AV), 0..1 (BV), 0 (BO), 0..2
            // (MO) and 0 (AO) do not repeat within one object type. An unknown global code gives
            // -1.
            if (IUIdx == -1 && OUIdx == -1) //Global Signal
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_PA_GLOBAL_OCC_COOLSETP:
                        tempInstance = 0;
                        break;
                    case SIG_BAC_PA_GLOBAL_OCC_HEATSETP:
                        tempInstance = 1;
                        break;
                    case SIG_BAC_PA_GLOBAL_UNOCC_COOLSETP:
                        tempInstance = 2;
                        break;
                    case SIG_BAC_PA_GLOBAL_UNOCC_HEATSETP:
                        tempInstance = 3;
                        break;
                    case SIG_BAC_PA_GLOBAL_OCC_CONTCHECK:
                        tempInstance = 0;
                        break;
                    case SIG_BAC_PA_GLOBAL_OCC_DEADBAND:
                        tempInstance = 1;
                        break;
                    case SIG_BAC_PA_GLOBAL_ONOFF:
                        tempInstance = 0;
                        break;
                    case SIG_BAC_PA_GLOBAL_MODE:
                        tempInstance = 0;
                        break;
                    case SIG_BAC_PA_GLOBAL_FANSPEED:
                        tempInstance = 1;
                        break;
                    case SIG_BAC_PA_GLOBAL_VANEPOS:
                        tempInstance = 2;
                        break;
                    case SIG_BAC_PA_GLOBAL_SETPOINT:
                        tempInstance = 0;
                        break;
                    default:
                        tempInstance = -1;
                        break;
                }

                return tempInstance;
            }

            if (OUIdx != -1)
            {
                // OU offsets: 0..5 for the AI signals, 0 for the BI common error and 0 for the AO
                // demand-limit command.
                switch (signalSpecIndex)
                {
                    case SIG_BAC_PA_OU_COMMERROR_S:
                        tempInstance = 0;
                        break;
                    case SIG_BAC_PA_OU_DEMANDLIMIT_S:
                        tempInstance = 0;
                        break;
                    case SIG_BAC_PA_OU_DEMANDLIMIT_C:
                        tempInstance = 0;
                        break;
                    case SIG_BAC_PA_OU_HIGHPRESSURE_S:
                        tempInstance = 1;
                        break;
                    case SIG_BAC_PA_OU_LOWPRESSURE_S:
                        tempInstance = 2;
                        break;
                    case SIG_BAC_PA_OU_WORKINGTIME1_S:
                        tempInstance = 3;
                        break;
                    case SIG_BAC_PA_OU_WORKINGTIME2_S:
                        tempInstance = 4;
                        break;
                    case SIG_BAC_PA_OU_WORKINGTIME3_S:
                        tempInstance = 5;
                        break;
                    default:
                        tempInstance = -1;
                        break;
                }

                return ((OUIdx + 1) * SIG_BAC_PA_AUTO_SETP_UPLIMIT_S) + ((lineIdx - 1) * 1000 + 10000) + tempInstance;
            }

            if (IUIdx != -1)
            {
                // Unit offsets per type: AI 0..23, AO 0..3, BI 0..6, BO 0..5, MI 0..4 and MO 0..3.
                // Reusing an offset within one type for the same unit would give two objects the
                // same identifier.
                switch (signalSpecIndex)
                {
                    case SIG_BAC_PA_ONOFF_S:
                        tempInstance = 0;
                        break;
                    case SIG_BAC_PA_ONOFF_C:
                        tempInstance = 0;
                        break;
                    case SIG_BAC_PA_MODE_S:
                        tempInstance = 0;
                        break;
                    case SIG_BAC_PA_MODE_C:
                        tempInstance = 0;
                        break;
                    case SIG_BAC_PA_SETPOINT_S:
                        tempInstance = 0;
                        break;
                    case SIG_BAC_PA_SETPOINT_C:
                        tempInstance = 0;
                        break;
                    case SIG_BAC_PA_FANSPEED_S:
                        tempInstance = 1;
                        break;
                    case SIG_BAC_PA_FANSPEED_C:
                        tempInstance = 1;
                        break;
                    case SIG_BAC_PA_VANEPOS_S:
                        tempInstance = 2;
                        break;
                    case SIG_BAC_PA_VANEPOS_C:
                        tempInstance = 2;
                        break;
                    case SIG_BAC_PA_ROOMTEMP_S:
                        tempInstance = 1;
                        break;
                    case SIG_BAC_PA_BAC_TEMP_AMB:
                        tempInstance = 3;
                        break;
                    case SIG_BAC_PA_REMOTECONTROL_S:
                        tempInstance = 1;
                        break;
                    case SIG_BAC_PA_REMOTECONTROL_C:
                        tempInstance = 1;
                        break;
                    case SIG_BAC_PA_DISCH_SETP_COOL_S:
                        tempInstance = 2;
                        break;
                    case SIG_BAC_PA_DISCH_SETP_COOL_C:
                        tempInstance = 1;
                        break;
                    case SIG_BAC_PA_DISCH_SETP_HEAT_S:
                        tempInstance = 3;
                        break;
                    case SIG_BAC_PA_DISCH_SETP_HEAT_C:
                        tempInstance = 2;
                        break;
                    case SIG_BAC_PA_DISCH_CURRTEMP_S:
                        tempInstance = 4;
                        break;
                    case SIG_BAC_PA_HEAT_EXCHANGTEMP_S:
                        tempInstance = 5;
                        break;
                    case SIG_BAC_PA_HEAT_SETP_UPLIMIT_S:
                        tempInstance = 6;
                        break;
                    case SIG_BAC_PA_HEAT_SETP_LOWLIMIT_S:
                        tempInstance = 7;
                        break;
                    case SIG_BAC_PA_COOL_SETP_UPLIMIT_S:
                        tempInstance = 8;
                        break;
                    case SIG_BAC_PA_COOL_SETP_LOWLIMIT_S:
                        tempInstance = 9;
                        break;
                    case SIG_BAC_PA_DRY_SETP_UPLIMIT_S:
                        tempInstance = 10;
                        break;
                    case SIG_BAC_PA_DRY_SETP_LOWLIMIT_S:
                        tempInstance = 11;
                        break;
                    case SIG_BAC_PA_AUTO_SETP_UPLIMIT_S:
                        tempInstance = 12;
                        break;
                    case SIG_BAC_PA_AUTO_SETP_LOWLIMIT_S:
                        tempInstance = 13;
                        break;
                    case SIG_BAC_PA_UNIT_ERRORCODE_S:
                        tempInstance = 14;
                        break;
                    case SIG_BAC_PA_FILTERSIGN_S:
                        tempInstance = 2;
                        break;
                    case SIG_BAC_PA_FILTERRESET_C:
                        tempInstance = 2;
                        break;
                    case SIG_BAC_PA_COMMERROR_S:
                        tempInstance = 3;
                        break;
                    case SIG_BAC_PA_ALLOW_ONOFF_S:
                        tempInstance = 4;
                        break;
                    case SIG_BAC_PA_ALLOW_ONOFF_C:
                        tempInstance = 3;
                        break;
                    case SIG_BAC_PA_ALLOW_MODE_S:
                        tempInstance = 5;
                        break;
                    case SIG_BAC_PA_ALLOW_MODE_C:
                        tempInstance = 4;
                        break;
                    case SIG_BAC_PA_ALLOW_SETPOINT_S:
                        tempInstance = 6;
                        break;
                    case SIG_BAC_PA_ALLOW_SETPOINT_C:
                        tempInstance = 5;
                        break;
                    case SIG_BAC_PA_UNITTYPE_S:
                        tempInstance = 3;
                        break;
                    case SIG_BAC_PA_OCCUPANCY_S:
                        tempInstance = 4;
                        break;
                    case SIG_BAC_PA_OCCUPANCY_C:
                        tempInstance = 3;
                        break;
                    case SIG_BAC_PA_CONS_YESTERDAY:
                        tempInstance = 15;
                        break;
                    case SIG_BAC_PA_CONS_TODAY:
                        tempInstance = 16;
                        break;
                    case SIG_BAC_PA_CONS_TOTAL:
                        tempInstance = 17;
                        break;
                    case SIG_BAC_PA_CONS_YESTERDAY_HEAT:
                        tempInstance = 18;
                        break;
                    case SIG_BAC_PA_CONS_TODAY_HEAT:
                        tempInstance = 19;
                        break;
                    case SIG_BAC_PA_CONS_TOTAL_HEAT:
                        tempInstance = 20;
                        break;
                    case SIG_BAC_PA_CONS_YESTERDAY_COOL:
                        tempInstance = 21;
                        break;
                    case SIG_BAC_PA_CONS_TODAY_COOL:
                        tempInstance = 22;
                        break;
                    case SIG_BAC_PA_CONS_TOTAL_COOL:
                        tempInstance = 23;
                        break;
                    default:
                        tempInstance = -1;
                        break;
                }

                return (IUIdx + 1) * 100 + (lineIdx) * 20000 + tempInstance;
            }



            return -1;
        }

        /// <summary>
        /// Builds the default BACnet name from the line, OU and unit numbers, shown 1-based with
        /// two digits. Global objects use fixed names, and unknown global codes give an empty name.
        /// OU names are "L&lt;line&gt;O&lt;ou&gt;" followed directly by the text, e.g. "L1O02High
        /// Pressure Sensor" for line index 0 and OU index 1. Unit names end their prefix with "_",
        /// e.g. "L2O01U05_Mode_S" for line index 1, OutdoorUnit 0 and IndoorUnit 4.
        /// </summary>
        private string GetBACNameFromIndex(int lineIdx, int IUIdx, int signalSpecIndex, int OUIdx = -1)
        {
            //Global Signal chage name acording to global
            if (IUIdx == -1 && OUIdx == -1)
            {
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
                    default:
                        return "";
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

            if (IUIdx != -1)
            {
                // IUIdx is used as a position in the line's UnitsList, and the OU and indoor
                // numbers in the name come from that PAUnit, not from the object. The position
                // must be valid in that list.
                PAUnit selectedUnit = mExternal.LinesList[lineIdx].UnitsList[IUIdx];
                string prefix = "L" + (lineIdx + 1).ToString() + "O" + (selectedUnit.OutdoorUnit + 1).ToString("00") + "U" + (selectedUnit.IndoorUnit + 1).ToString("00") + "_";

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
                    case SIG_BAC_PA_CONS_YESTERDAY:
                        return prefix + "Consumption Yesterday";
                    case SIG_BAC_PA_CONS_TODAY:
                        return prefix + "Consumption Today";
                    case SIG_BAC_PA_CONS_TOTAL:
                        return prefix + "Consumption Total";
                    case SIG_BAC_PA_CONS_YESTERDAY_HEAT:
                        return prefix + "Consumption Yesterday Heat";
                    case SIG_BAC_PA_CONS_TODAY_HEAT:
                        return prefix + "Consumption Today Heat";
                    case SIG_BAC_PA_CONS_TOTAL_HEAT:
                        return prefix + "Consumption Total Heat";
                    case SIG_BAC_PA_CONS_YESTERDAY_COOL:
                        return prefix + "Consumption Yesterday Cool";
                    case SIG_BAC_PA_CONS_TODAY_COOL:
                        return prefix + "Consumption Today Cool";
                    case SIG_BAC_PA_CONS_TOTAL_COOL:
                        return prefix + "Consumption Total Cool";
                    default:
                        return "";
                }
            }

            return "";
        }

        /// <summary>
        /// Counts the objects CreateSignalsWithParams makes for one unit: 33 base objects for PAC
        /// and 38 otherwise (the five discharge signals), plus 1 for the ambient temperature
        /// sensor, 2 for occupancy, and 3 or 6 for consumption. Example: a PAC unit with the sensor
        /// and split consumption gives 33 + 1 + 6 = 40. Any signal added there must be counted here
        /// too.
        /// </summary>
        private int GetSignalsToAdd(PAUnit unit, TempSensor bacTempSensor)
        {
            int signalsAdd;

            if (unit.Type == PAUnitType.PAC)
            {
                signalsAdd = 33; //Base signals of a PAC unit
            }
            else
            {
                signalsAdd = 38; //Base signals plus discharge signals
            }

            if (bacTempSensor.Enabled)
            {
                signalsAdd += 1;  //Internal sensor temperature
            }

            if (mExternal.OccupConfig.Enabled)
            {
                signalsAdd += 2;
            }

            if (mExternal.ConsumptionFunction.Enabled)
            {
                if (mExternal.ConsumptionFunction.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    signalsAdd += 3;
                }
                else
                {
                    signalsAdd += 6;
                }
            }

            return signalsAdd;
        }


        private int CalculteIdToInsert(int lineIdx, int selectedUnit)
        {
            //Filter to other lines ant to previous units of the same line
            var linesToInsert = mExternal.PaObjects.Where(x => x.LineIndex == lineIdx && x.UnitID < selectedUnit).ToList();

            //if linesToInsert.count == 0 it returns 0 (no signals before)
            if (linesToInsert.Count == 0)
            {
                return 0;
            }

            var idToInsert = linesToInsert.OrderByDescending(x => x.ConfigID).First();

            return (idToInsert.ConfigID + 1);
        }

        /// <summary>
        /// Returns a List of integers with the visible columns by index. Internal and External.
        /// </summary>
        /// <returns>List of integers.</returns>
        public override List<int> GetListVisibleCols()
        {
            // Internal visible column indexes are added unchanged. External ones are offset by the
            // internal column count to match the combined row layout.
            List<int> visibleCols = new List<int>();
            int offset = 0;

            mInternal.GetVisibleColumns(visibleCols, offset);
            offset += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleCols, offset);

            return visibleCols;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> specificColumns = new List<DataGridViewColumn>();
            if (ConversionsEnabled())
            {
                specificColumns.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return specificColumns;
        }

        /// <summary>
        /// Internal columns ask the internal protocol. Columns in the external range ask the
        /// external protocol with the combined index as given. Any column past both sets allows
        /// multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool result = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                result = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                result = mExternal.CheckColumnMultiselect(columnIndex);
            }

            return result;
        }

        public override bool IsEnabledObject(int objectId)
        {
            PAObject obj = mExternal.PaObjects[objectId];

            return mExternal.IsEnabledDevice(obj) ? true : false;
        }

        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            if (mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Calls methods to see if the signals tab should be fixed
        /// </summary>
        /// <returns>True if it should be fixed, false if not</returns>
        public override bool IsFixedRows()
        {
            return true;
        }

        public override bool ImportAvailable()
        {
            //Never
            return false;
        }

        public override bool ConversionsEnabled()
        {
            //Never
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            // Passes the new IP and DHCP state to the BBMD settings and always reports the change
            // as handled.
            mInternal.UpdateBBMDIP(ip, isDhcp);

            return true;
        }

        /// <summary>
        /// The BACnet-side tooltip uses this class's allowed-values text for the PA object at the
        /// same index. The PA-side tooltip asks the PA helper, passing the object's SignalIndex
        /// rather than its SignalSpecIndex.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            PAObject tempObj = mExternal.PaObjects[objIndex];
            return GetAllowedValues(tempObj.UnitID, tempObj.OuID, tempObj.SignalSpecIndex, mExternal.TemperatureMode);

        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            PAObject tempObj = mExternal.PaObjects[objIndex];
            return JalvirixPA.GetSignalAllowedValues(tempObj.SignalIndex, tempObj.OuID, tempObj.UnitID, mExternal.TemperatureMode, PlatformGw.RT_AIR);
        }

        /// <summary>
        /// Returns the hint text for a signal, with the level picked the same way as in the other
        /// switches. Temperature hints depend on tempMode; for a mode that is neither Celsius nor
        /// Fahrenheit the case breaks out and the method ends with an empty string. Consumption
        /// hints ignore tempMode and follow the consumption Units instead, giving kWh or Wh.
        /// </summary>
        private string GetAllowedValues(int iuIndex, int ouIndex, int signalSpecIndex, PATemperatureMode tempMode)
        {
            if (iuIndex == -1 && ouIndex == -1) //Global Signal chage name acording to global
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_PA_GLOBAL_ONOFF:
                        return "0-Off,1-On";
                    case SIG_BAC_PA_GLOBAL_MODE:
                        return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto";
                    case SIG_BAC_PA_GLOBAL_FANSPEED:
                        return "1-Auto,2-Low,3-Med,4-High";
                    case SIG_BAC_PA_GLOBAL_VANEPOS:
                        return "1-Stop,2-Pos1,3-Pos2,4-Pos3,5-Pos4,6-Pos5,7-Swing";
                    case SIG_BAC_PA_GLOBAL_SETPOINT:
                        {
                            if (tempMode == PATemperatureMode.CELSIUS)
                            {
                                return "16..30 ºC";
                            }
                            else if (tempMode == PATemperatureMode.FAHRENHEIT)
                            {
                                return "61..86 ºF";
                            }
                        }
                        break;
                    case SIG_BAC_PA_GLOBAL_OCC_COOLSETP:
                    case SIG_BAC_PA_GLOBAL_OCC_HEATSETP:
                    case SIG_BAC_PA_GLOBAL_UNOCC_COOLSETP:
                    case SIG_BAC_PA_GLOBAL_UNOCC_HEATSETP:
                        {
                            if (tempMode == PATemperatureMode.CELSIUS)
                            {
                                return "-15..60 ºC";
                            }
                            else if (tempMode == PATemperatureMode.FAHRENHEIT)
                            {
                                return "4..140 ºF";
                            }
                        }
                        break;
                    case SIG_BAC_PA_GLOBAL_OCC_CONTCHECK:
                        return "0-Disabled, 1-Enabled";
                    case SIG_BAC_PA_GLOBAL_OCC_DEADBAND:
                        return "0-Off, 1-Current mode";
                    default:
                        return "";
                }
            }

            if (ouIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_PA_OU_COMMERROR_S:
                        return "0-No Error, 1-Error";
                    case SIG_BAC_PA_OU_DEMANDLIMIT_C:
                    case SIG_BAC_PA_OU_DEMANDLIMIT_S:
                        return "0..200 % (255-No limit)";
                    case SIG_BAC_PA_OU_HIGHPRESSURE_S:
                        return "bar";
                    case SIG_BAC_PA_OU_LOWPRESSURE_S:
                        return "bar";
                    case SIG_BAC_PA_OU_WORKINGTIME1_S:
                        return "0..16777215 hours";
                    case SIG_BAC_PA_OU_WORKINGTIME2_S:
                        return "0..16777215 hours";
                    case SIG_BAC_PA_OU_WORKINGTIME3_S:
                        return "0..16777215 hours";
                    default:
                        return "";
                }
            }

            if (iuIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_BAC_PA_ONOFF_S:
                        return "0-Off,1-On";
                    case SIG_BAC_PA_ONOFF_C:
                        return "0-Off,1-On";
                    case SIG_BAC_PA_MODE_S:
                        return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto,6-AutoHeat,7-AutoCool";
                    case SIG_BAC_PA_MODE_C:
                        return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto";
                    case SIG_BAC_PA_SETPOINT_S:
                    case SIG_BAC_PA_SETPOINT_C:
                        {
                            if (tempMode == PATemperatureMode.CELSIUS)
                            {
                                return "ºC";
                            }
                            else if (tempMode == PATemperatureMode.FAHRENHEIT)
                            {
                                return "ºF";
                            }
                        }
                        break;
                    case SIG_BAC_PA_FANSPEED_S:
                        return "1-Auto,2-Low,3-Low+,4-Med,5-Med+,6-High";
                    case SIG_BAC_PA_FANSPEED_C:
                        return "1-Auto,2-Low,3-Med,4-High";
                    case SIG_BAC_PA_VANEPOS_S:
                        return "1-Stop,2-Pos1,3-Pos2,4-Pos3,5-Pos4,6-Pos5,7-Swing";
                    case SIG_BAC_PA_VANEPOS_C:
                        return "1-Stop,2-Pos1,3-Pos2,4-Pos3,5-Pos4,6-Pos5,7-Swing";
                    case SIG_BAC_PA_ROOMTEMP_S:
                        {
                            if (tempMode == PATemperatureMode.CELSIUS)
                            {
                                return "-35..92,5 ºC";
                            }
                            else if (tempMode == PATemperatureMode.FAHRENHEIT)
                            {
                                return "-31..198,5 ºF";
                            }
                        }
                        break;
                    case SIG_BAC_PA_BAC_TEMP_AMB:
                        {
                            if (tempMode == PATemperatureMode.CELSIUS)
                            {
                                return "ºC";
                            }
                            else if (tempMode == PATemperatureMode.FAHRENHEIT)
                            {
                                return "ºF";
                            }
                        }
                        break;
                    case SIG_BAC_PA_REMOTECONTROL_S:
                        return "0-Body sensor,1-Remote control sensor";
                    case SIG_BAC_PA_REMOTECONTROL_C:
                        return "0-Body sensor,1-Remote control sensor";
                    case SIG_BAC_PA_DISCH_SETP_COOL_S:
                    case SIG_BAC_PA_DISCH_SETP_COOL_C:
                    case SIG_BAC_PA_DISCH_SETP_HEAT_S:
                    case SIG_BAC_PA_DISCH_SETP_HEAT_C:
                        {
                            if (tempMode == PATemperatureMode.CELSIUS)
                            {
                                return "-10..10 ºC";
                            }
                            else if (tempMode == PATemperatureMode.FAHRENHEIT)
                            {
                                return "13..50 ºF";
                            }
                        }
                        break;
                    case SIG_BAC_PA_DISCH_CURRTEMP_S:
                        {
                            if (tempMode == PATemperatureMode.CELSIUS)
                            {
                                return "-35..92,5 ºC";
                            }
                            else if (tempMode == PATemperatureMode.FAHRENHEIT)
                            {
                                return "-31..198,5 ºF";
                            }
                        }
                        break;
                    case SIG_BAC_PA_HEAT_EXCHANGTEMP_S:
                        {
                            if (tempMode == PATemperatureMode.CELSIUS)
                            {
                                return "-1..26 ºC";
                            }
                            else if (tempMode == PATemperatureMode.FAHRENHEIT)
                            {
                                return "30..79 ºF";
                            }
                        }
                        break;
                    case SIG_BAC_PA_HEAT_SETP_UPLIMIT_S:
                    case SIG_BAC_PA_HEAT_SETP_LOWLIMIT_S:
                    case SIG_BAC_PA_COOL_SETP_UPLIMIT_S:
                    case SIG_BAC_PA_COOL_SETP_LOWLIMIT_S:
                    case SIG_BAC_PA_DRY_SETP_UPLIMIT_S:
                    case SIG_BAC_PA_DRY_SETP_LOWLIMIT_S:
                    case SIG_BAC_PA_AUTO_SETP_UPLIMIT_S:
                    case SIG_BAC_PA_AUTO_SETP_LOWLIMIT_S:
                        {
                            if (tempMode == PATemperatureMode.CELSIUS)
                            {
                                return "-35..92,5 ºC";
                            }
                            else if (tempMode == PATemperatureMode.FAHRENHEIT)
                            {
                                return "-31..198,5 ºF";
                            }
                        }
                        break;
                    case SIG_BAC_PA_UNIT_ERRORCODE_S:
                        return "0-No Error, X-Error(0..255)";
                    case SIG_BAC_PA_FILTERSIGN_S:
                        return "0-Normal, 1-Alarm";
                    case SIG_BAC_PA_FILTERRESET_C:
                        return "0-No reset, 1-Reset";
                    case SIG_BAC_PA_COMMERROR_S:
                        return "0-No Error, 1-Error";
                    case SIG_BAC_PA_ALLOW_ONOFF_S:
                        return "0-Not allow, 1-Allow";
                    case SIG_BAC_PA_ALLOW_ONOFF_C:
                        return "0-Not allow, 1-Allow";
                    case SIG_BAC_PA_ALLOW_MODE_S:
                        return "0-Not allow, 1-Allow";
                    case SIG_BAC_PA_ALLOW_MODE_C:
                        return "0-Not allow, 1-Allow";
                    case SIG_BAC_PA_ALLOW_SETPOINT_S:
                        return "0-Not allow, 1-Allow";
                    case SIG_BAC_PA_ALLOW_SETPOINT_C:
                        return "0-Not allow, 1-Allow";
                    case SIG_BAC_PA_UNITTYPE_S:
                        return "1:Not Defined, 2-TBD, 3-GHP, 4-PAC, 5-VRF";
                    case SIG_BAC_PA_OCCUPANCY_S:
                    case SIG_BAC_PA_OCCUPANCY_C:
                        return "1-Occupied, 2-Unoccupied, 3-Disable";
                    case SIG_BAC_PA_CONS_YESTERDAY:
                    case SIG_BAC_PA_CONS_TODAY:
                    case SIG_BAC_PA_CONS_TOTAL:
                    case SIG_BAC_PA_CONS_YESTERDAY_HEAT:
                    case SIG_BAC_PA_CONS_TODAY_HEAT:
                    case SIG_BAC_PA_CONS_TOTAL_HEAT:
                    case SIG_BAC_PA_CONS_YESTERDAY_COOL:
                    case SIG_BAC_PA_CONS_TODAY_COOL:
                    case SIG_BAC_PA_CONS_TOTAL_COOL:
                        {
                            if (mExternal.ConsumptionFunction.Units == MeterUnits.KWH)
                            {
                                return "kWh";
                            }
                            else
                            {
                                return "Wh";
                            }
                        }
                    default:
                        return "";
                }
            }

            return "";
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < JalvirixUtils.VersioningUtils.GetSWVersion())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets conversions and state texts to this gateway's defaults, then regenerates every
        /// signal and restores user settings, as InitializeAndRestore does.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();
            InitializeStateTexts();

            // The lists are taken after the defaults above are reset and before the signals are
            // rebuilt.
            List<BACNetSrvObject> _userBACObjects = mInternal.BacObjects.ToList();
            List<PAObject> _userPAObjects = mExternal.PaObjects.ToList();

            InitializeSignals(mExternal.LinesList, new System.EventArgs());

            RestoreUserConfig(_userBACObjects, _userPAObjects);

        }

        /// <summary>
        /// Matches each earlier pair by line, unit, OU, signal code and PA signal index, relying on
        /// the earlier lists being parallel. Only Active, Name, RelinquishDefault, Cov and NcConfig
        /// carry over; instances come from GetBACInstanceFromPAUnit during regeneration. Earlier
        /// objects with no match are skipped. The new BACnet object is found at the index of the
        /// matching PA object, which again relies on the current lists being parallel.
        /// </summary>
        private void RestoreUserConfig(List<BACNetSrvObject> _userBACObjects, List<PAObject> _userPAObjects)
        {
            for (int i = 0; i < _userBACObjects.Count; i++)
            {
                int existIdx = mExternal.PaObjects.FindIndex(x => x.LineIndex == _userPAObjects[i].LineIndex && x.UnitID == _userPAObjects[i].UnitID
                       && x.OuID == _userPAObjects[i].OuID && x.SignalSpecIndex == _userPAObjects[i].SignalSpecIndex && x.SignalIndex == _userPAObjects[i].SignalIndex);

                if (existIdx != -1)
                {
                    BACNetSrvObject currentBacObj = mInternal.BacObjects[existIdx];
                    currentBacObj.Active = _userBACObjects[i].Active;
                    currentBacObj.Name = _userBACObjects[i].Name;
                    currentBacObj.RelinquishDefault = _userBACObjects[i].RelinquishDefault;
                    currentBacObj.Cov = _userBACObjects[i].Cov;
                    currentBacObj.NcConfig = _userBACObjects[i].NcConfig;

                    mInternal.BacObjects[existIdx] = currentBacObj;

                }
            }
        }

        /// <summary>
        /// Replaces filters, operations and remappings with this gateway's fixed set. Operations
        /// 0..4 are LUT remaps whose third argument equals their own ID. Operations 5 and 6 are
        /// arithmetic, with 3 and -3.
        /// </summary>
        public void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();

            //Create Operations
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.LUT_REMAP, 3, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.LUT_REMAP, 4, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(5, ConversionType.ARITH, 3, 1, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(6, ConversionType.ARITH, -3, 1, 0, 0));

            //Create Remappings
            mRemappings.Clear();

            // Each remapping's second argument equals the length of both of its arrays: 5, 7, 7, 3
            // and 4.
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0, 0, new float[] { 0, 1, 2, 3, 4 }, new float[] { 1, 4, 3, 2, 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 7, 0, 0, new float[] { 0, 1, 2, 3, 4, 5, 6 }, new float[] { 1, 4, 3, 2, 0, 5, 6 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 7, 0, 0, new float[] { 0, 1, 2, 3, 4, 5, 6 }, new float[] { 0, 2, 3, 4, 5, 6, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 3, 0, 0, new float[] { 0, 1, 2 }, new float[] { 1, 2, 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 4, 0, 0, new float[] { 0, 1, 2, 3 }, new float[] { 0, 1, 3, 5 }));
        }

        /// <summary>
        /// The first argument of each text set is the number CreatePABacNetObject passes as
        /// stateIndex. For example, global On/Off uses binary set 2 (Off/On), unit Mode status uses
        /// multistate set 4 with seven states, and the Mode command uses set 0 with five. The state
        /// counts agree with the allowed-values hints, such as "1-Heat..5-Auto" for set 0.
        /// </summary>
        private void InitializeStateTexts()
        {
            mInternal.MultiStateValues.Clear();
            mInternal.BinaryStateValues.Clear();

            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(0, 5, new string[] { "Heat", "Cool", "Fan", "Dry", "Auto" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(1, 4, new string[] { "Auto", "Low", "Med", "High" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(2, 7, new string[] { "Stop", "Pos1", "Pos2", "Pos3", "Pos4", "Pos5", "Swing" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(3, 6, new string[] { "Auto", "Low", "Low+", "Med", "Med+", "High" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(4, 7, new string[] { "Heat", "Cool", "Fan", "Dry", "Auto", "AutoHeat", "AutoCool" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(5, 5, new string[] { "Not Defined", "TBD", "GHP", "PAC", "VRF" }));
            mInternal.MultiStateValues.Add(JalvirixBACnet.CreateMxStateText(6, 3, new string[] { "Occupied", "Unoccupied", "Disable" }));

            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(0, "Disabled", "Enabled"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(1, "Off", "Current mode"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(2, "Off", "On"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(3, "No error", "Error"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(4, "Body sensor", "Remote control sensor"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(5, "Normal", "Alarm"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(6, "No reset", "Reset"));
            mInternal.BinaryStateValues.Add(JalvirixBACnet.CreateBxStateText(7, "Not allow", "Allow"));
        }

        /// <summary>
        /// Function to know when a line is going to be the last one for a certain unit, to print the border
        /// </summary>
        /// <param name="objIndex">Index of the actual row</param>
        /// <param name="lastIndex">Index of the "last" row</param>
        /// <returns>True if a border needs to be included, false otherwise</returns>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            // Asks for a border when the row at objIndex belongs to a different unit or OU than
            // the row at lastIndex. An objIndex equal to the object count is past the end and gets
            // no border. Out-of-range indexes are logged and give false.
            try
            {
                if (objIndex == mExternal.PaObjects.Count)
                {
                    return false;
                }

                if ((mExternal.PaObjects[objIndex].UnitID != mExternal.PaObjects[lastIndex].UnitID)
                    || (mExternal.PaObjects[objIndex].OuID != mExternal.PaObjects[lastIndex].OuID))
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                SessionLog.WriteError(e);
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

        /// <summary>
        /// Routes by column. Internal columns go to the internal protocol with the index unchanged;
        /// external columns go to the external protocol with mInternal.ColumnsCount subtracted, so
        /// it sees its own column numbers. Columns past both sets are accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation rowValidation;

            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rowValidation, null);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < (mInternal.ColumnsCount + mExternal.ColumnsCount))
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rowValidation, null);
            }

            return true;
        }

        internal override void AddSpecificExcelWorksheets(XLWorkbook _workBookClosed)
        {
            mInternal.GetExcelSheet(_workBookClosed);
        }

        /// <summary>
        /// A row is hidden only when HideDisabledRows is on and either its PA device is disabled or
        /// its BACnet object is inactive. objCfgId indexes both lists.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = (mExternal.IsEnabledDevice(mExternal.PaObjects[objCfgId]) && mInternal.BacObjects[objCfgId].Active) ? true : false;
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

        internal override Boolean GetEnabledResetConsumptions()
        {
            // Restarting consumption is offered only when consumption is enabled and the
            // consumption function allows restarts.
            return (mExternal.ConsumptionFunction.Enabled && mExternal.ConsumptionFunction.EnableRestartConsumption);
        }

        #region GW information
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
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000",
                                  "IN770PANXXSO000", "IN770PAN00SO000", "IN770PAN00MO000",
                                  "IN771AIR00LO000", "IN771PAN00LO000"};
        }

        /// <summary>
        /// Text that does not parse, and numbers outside 1..4, are returned unchanged, so license
        /// -1 shows as "-1".
        /// </summary>
        internal static string GetLicenseString(string appLicense)
        {
            if (!Int32.TryParse(appLicense, out int tempLic))
            {
                return appLicense;
            }

            switch (tempLic)
            {
                case 1:
                    return "Small";
                case 2:
                    return "Medium";
                case 3:
                    return "Large";
                case 4:
                    return "XXS";
                default:
                    return appLicense;
            }
        }
        #endregion
    }
}
