/*
 * Joins a Modbus slave side (mInternal) to an MH unit bus side (mExternal) for one gateway
 * project. Two parallel lists, mInternal.MbsObjects and mExternal.MhiObjects, hold one row each
 * per signal and must stay aligned, so that index i and ConfigID i name the same signal in both.
 * Form events that change units, global settings, consumption or slave numbering delete and
 * recreate the affected rows, and most of them then restore the user's enabled flags and
 * addresses. Before export, PreXBLActions filters, sorts and cross-links the enabled rows and
 * encodes MH identifiers into the Modbus copies.
 */
using QuameTix.Common;
using QuameTix.Protocols;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.MH;
using QuameTix.Protocols.MH.Models;
using SelroTor;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using WeifenLuo.WinFormsUI.Docking;

namespace QuameTix.Projects.Internal_MBS
{
    /// <summary>
    /// Fills in the MBS and MH specific parts of IntesisProject. Its events are re-raised from
    /// handlers of the two protocol objects and the two forms, usually with an empty string as
    /// sender, so listeners should not expect the sender to identify the source.
    /// </summary>
    public class IntesisProjectMBSMH_RT : IntesisProject
    {
        public const int GLOBAL_SIGNALS_COUNT = 47;
        /// <summary>
        /// Global signal indexes 0 to 5 serve both as SignalSpecIndex and as MH signal numbers for
        /// the six broadcast rows. GetSignalsToAddBroadcast derives the row count 6 from the last
        /// of them.
        /// </summary>
        private const int SIG_MBS_MH_ALL_STATUS = 0; // GLOBAL
        private const int SIG_MBS_MH_ALL_ONOFF = 1; // GLOBAL
        private const int SIG_MBS_MH_ALL_MODE = 2; // GLOBAL
        private const int SIG_MBS_MH_ALL_SETPOINT = 3; // GLOBAL
        private const int SIG_MBS_MH_ALL_FANSPEED = 4; // GLOBAL
        private const int SIG_MBS_MH_ALL_LOCK = 5; // GLOBAL

        /// <summary>
        /// Outdoor unit signal indexes 0 to 18, in the order rows are created. GetAddressFromSignal
        /// adds 1 to them to form the offset inside a unit's register block, and CreateOUSignals
        /// passes the same values as MH signal numbers.
        /// </summary>
        private const int SIG_MBS_MH_OU_COMPRESSSOR_1_FREQ = 0; // OU
        private const int SIG_MBS_MH_OU_COMPRESSSOR_2_FREQ = 1; // OU
        private const int SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP = 2; // OU
        private const int SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP = 3; // OU
        private const int SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP = 4; // OU
        private const int SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP = 5; // OU
        private const int SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP = 6; // OU
        private const int SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP = 7; // OU
        private const int SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP = 8; // OU
        private const int SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP = 9; // OU
        private const int SIG_MBS_MH_OU_TEMP = 10; // OU
        private const int SIG_MBS_MH_OU_DISCHARGE_PIPE_TEMP_1 = 11; // OU
        private const int SIG_MBS_MH_OU_DISCHARGE_PIPE_TEMP_2 = 12; // OU
        private const int SIG_MBS_MH_OU_CRACNKCASE_1_TEMP = 13; // OU
        private const int SIG_MBS_MH_OU_CRACNKCASE_2_TEMP = 14; // OU
        private const int SIG_MBS_MH_OU_COMPRESSOR_1_CURRENT = 15; // OU
        private const int SIG_MBS_MH_OU_COMPRESSOR_2_CURRENT = 16; // OU
        private const int SIG_MBS_MH_OU_HIGH_PRESSURE = 17; // OU
        private const int SIG_MBS_MH_OU_LOW_PRESSURE = 18; // OU

        /// <summary>
        /// Indoor unit signal indexes, in creation order. Indexes 0 to 13 are always created, 14 to
        /// 19 only under the SUPERLINK2 protocol, and 20 to 28 only when consumption is also
        /// enabled, with the signal mode choosing which consumption rows appear.
        /// </summary>
        private const int SIG_MBS_MH_IU_STATUS = 0; // IU
        private const int SIG_MBS_MH_IU_ONOFF = 1; // IU
        private const int SIG_MBS_MH_IU_MODE = 2; // IU
        private const int SIG_MBS_MH_IU_SETPOINT = 3; // IU
        private const int SIG_MBS_MH_IU_FANSPEED = 4; // IU
        private const int SIG_MBS_MH_IU_LOCK = 5; // IU
        private const int SIG_MBS_MH_IU_VANE_POSITION = 6; // IU
        private const int SIG_MBS_MH_IU_ROOM_TEMP = 7; // IU
        private const int SIG_MBS_MH_IU_FILTER_SIGN_STATUS = 8; // IU
        private const int SIG_MBS_MH_IU_ERROR_CODE = 9; // IU
        private const int SIG_MBS_MH_IU_COMPRESSOR_STATUS = 10; //IU
        private const int SIG_MBS_MH_IU_FILTER_SIGN_RESET = 11; // IU
        private const int SIG_MBS_MH_IU_RC_ERROR_RESET = 12; // IU
        private const int SIG_MBS_MH_IU_THERMO_ONOFF = 13; // IU
        private const int SIG_MBS_MH_IU_EXP_VALVE_STATUS = 14; // IU
        private const int SIG_MBS_MH_IU_DECISION_FREQ_STATUS = 15; // IU
        private const int SIG_MBS_MH_IU_DEMAND_FREQ_STATUS = 16; // IU
        private const int SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP = 17; // IU
        private const int SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP = 18; // IU
        private const int SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP = 19; // IU
        private const int SIG_MBS_MH_IU_CONS_YESTERDAY = 20; //IU
        private const int SIG_MBS_MH_IU_CONS_TODAY = 21; //IU
        private const int SIG_MBS_MH_IU_CONS_TOTAL = 22; // IU
        private const int SIG_MBS_MH_IU_CONS_YESTERDAY_HEAT = 23; //IU
        private const int SIG_MBS_MH_IU_CONS_TODAY_HEAT = 24; //IU
        private const int SIG_MBS_MH_IU_CONS_TOTAL_HEAT = 25; // IU
        private const int SIG_MBS_MH_IU_CONS_YESTERDAY_COOL = 26; //IU
        private const int SIG_MBS_MH_IU_CONS_TODAY_COOL = 27; //IU
        private const int SIG_MBS_MH_IU_CONS_TOTAL_COOL = 28; // IU

        /// <summary>
        /// Meter protocol objects used only for the XBL export. PreXBLActions is the only place
        /// that assigns them, creating a new one on each run to match the consumption input mode,
        /// and CreateExtraXBLNode reads whichever one ExternalExtraProtocol names.
        /// </summary>
        private ExternalBinaryInputs mExtraBI;
        private ExternalMbm mExtraMBM;

        /// <summary>
        /// Modbus side. Owns MbsObjects, the slave list MbSlavesArray, the address mode and slave
        /// address mode, and the column layout of the left half of each grid row. Created in the
        /// constructor and read everywhere without null checks.
        /// </summary>
        public InternalMbs mInternal { get; set; }
        /// <summary>
        /// MH side. Owns MhiObjects, the indoor and outdoor unit lists, GlobalConfig,
        /// ConsumptionFunc and the licence limits MaxIUUnits and MaxOUUnits.
        /// </summary>
        public ExternalMH mExternal { get; set; }


        /// <summary>
        /// These events are invoked directly, without null checks, throughout the class, so the
        /// host must subscribe to every one before any handler or rebuild method here runs.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler AutoEnumColMainHandler;

        public override event EventHandler UpdateColumnNameGridView;
        public override event EventHandler StopUpdateSignalsGridView;

        public override AppId ApplicationID
        {
            get
            {
                return AppId.MH_AC_MBS;
            }
        }

        public override PlatformGw Platform
        {
            get
            {
                return PlatformGw.RT_AIR;
            }
        }

        /// <summary>
        /// The Modbus side is created first and its three events are forwarded through this class,
        /// so grid refreshes it requests reach the host as this project's events. The MH side
        /// starts with SuperLink enabled, which ApplyRestrictions may later turn off for older
        /// devices, and OEM code 0 is added to the base list.
        /// </summary>
        public IntesisProjectMBSMH_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // A new, empty address store. CreateMHMBSObject asks it for a stored enabled state
            // every time a row is built, so replacing it changes the enabled state of rows built
            // afterwards.
            this.AddressesStorer = new StoredHvacAddresses();
            this.mInternal = new InternalMbs(false, initializeForm, 30000, false);
            this.mInternal.UpdateSignalsGridViewInternal += new EventHandler(this.UpdateSignals);
            this.mInternal.UpdateObjectInDataGridView += new EventHandler(this.UpdateThisSignal);
            this.mInternal.AutoEnumRegistersHandler += new EventHandler(this.AutoEnumRegistersHandler);
            this.mExternal = new ExternalMH(initializeForm);
            this.mExternal.SuperLinkIEnabled = true;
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

        public override void ParseInternalProtocol(XmlNode node)
        {
            this.mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
            this.mExternal.ParseProtocolXML(node);
        }

        public override XmlElement GetInternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return this.mInternal.GetXMLProtocol(node, xDoc);
        }

        public override XmlElement GetExternalXMLNode(ref XmlElement node, XmlDocument xDoc)
        {
            return this.mExternal.GetXMLProtocol(node, xDoc);
        }

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return this.mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return this.mExternal.CreateExternalXBLNode(out externalNode, out messageError, -1);
        }

        /// <summary>
        /// Picks the meter protocol object that PreXBLActions set up. Only the BI value selects the
        /// binary input object; every other value goes to mExtraMBM.
        /// </summary>
        public override bool CreateExtraXBLNode(out XblNode extraNode, out string messageError)
        {
            if (this.ExternalExtraProtocol == ExternalExtra_Protocol.BI)
            {
                return this.mExtraBI.CreateExternalXBLNode(out extraNode, out messageError, -1);
            }
            else
            {
                return this.mExtraMBM.CreateExternalXBLNode(out extraNode, out messageError, -1);
            }
        }

        /// <summary>
        /// Builds the enabled object lists the XBL export reads. In order, it picks the meter
        /// protocol from the consumption settings, copies enabled rows from both sides, sorts the
        /// Modbus copies by slave, address and bit, sets each slave's first and last range,
        /// re-links MH rows to the sorted positions, builds meter structures and conversion tables,
        /// mounts unit arrays, and finally replaces each Modbus copy's ExternalID with an encoded
        /// MH identifier. Any exception is logged and reported as failure with a resource message.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // The link table is cleared and the extra protocol reset to NONE so each run
                // starts from an empty state; the branches below set it again only when
                // consumption is enabled.
                ProjectLinkTable.ClearTable();
                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;
                // Binary input meters. Every configured meter is copied into the BI object, but a
                // meter is marked enabled only if some assignment names its position and lists at
                // least one unit. The flag is written on the meter held in ConsumptionFunc.Meters,
                // so it stays set there after this method returns.
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == QuameTix.Common_classes.Models.Consumption.MeterInputMode.BINARY_INPUTS)
                {
                    ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                    mExtraBI = new ExternalBinaryInputs();
                    mExtraBI.EnabledEnergyMeterList = new List<QuameTix.Common_classes.Models.Consumption.EnergyMeter>();
                    // meterIdx counts positions in Meters, so the match treats MeterIndex as a
                    // list position. For example, the third meter is enabled only if an assignment
                    // has MeterIndex 2 and a non-empty UnitIdxs.
                    var meterIdx = 0;
                    foreach (var item in mExternal.ConsumptionFunc.Meters)
                    {
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0) == true)
                        {
                            item.Enabled = true;
                        }
                        else
                        {
                            item.Enabled = false;
                        }
                        mExtraBI.EnabledEnergyMeterList.Add(new QuameTix.Common_classes.Models.Consumption.EnergyMeter(item));
                        meterIdx++;
                    }
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == QuameTix.Common_classes.Models.Consumption.MeterInputMode.MODBUS_MASTER)
                {
                    // Modbus master meters get the same enable rule, but no meter copies are added
                    // here; EnabledMbmObjects starts empty and is handed to
                    // InitializeExtraMBMStructure further down.
                    ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                    // The master object is created with Internal_Protocol.MBS, the same protocol
                    // this project uses on its internal side.
                    mExtraMBM = new ExternalMbm(Internal_Protocol.MBS);
                    mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
                    var meterIdx = 0;
                    foreach (var item in mExternal.ConsumptionFunc.Meters)
                    {
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0) == true)
                        {
                            item.Enabled = true;
                        }
                        else
                        {
                            item.Enabled = false;
                        }
                        meterIdx++;
                    }
                }

                // Both sides' enabled lists are rebuilt from scratch on every run. IdxCommErr
                // starts at -1 and is set later only if the gateway communication status row is
                // enabled.
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal.EnabledIUList = new List<MhUnit>();
                mExternal.EnabledOUList = new List<MhUnit>();
                mExternal.EnabledMhiObjects = new List<MhObject>();
                mExternal.IdxCommErr = -1;
                // Index i is used in both lists, so MbsObjects[i] and MhiObjects[i] must describe
                // the same signal. Each enabled Modbus row is copied and its ExternalID set to its
                // position among enabled rows; for example, if rows 0, 3 and 4 are enabled they
                // get ExternalID 0, 1 and 2, and the MH rows at 0, 3 and 4 are appended in the
                // same order.
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    if (mInternal.MbsObjects[i].IsEnabled)
                    {
                        var internalObject = new MbsObject(mInternal.MbsObjects[i]);
                        internalObject.ExternalID = (short)mInternal.EnabledMbsObjects.Count;
                        mInternal.EnabledMbsObjects.Add(internalObject);
                        mExternal.EnabledMhiObjects.Add(mExternal.MhiObjects[i]);
                    }
                }

                // Ordenamos todos los objetos enabled para que den igual independientemente del modo de direcciones
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                // Three stable sorts applied in turn leave the list ordered by SlaveIndex, then by
                // Address within a slave, then by Bit within an address. The sort that runs last
                // is the primary key, so reversing the order of these lines changes the result.
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.SlaveIndex).ToList();
                // Each slave records the first and last positions of its objects in the sorted
                // list. This step depends on all of a slave's objects sitting next to each other,
                // which is why the sorting comes first.
                for (int i = 0; i < mInternal.MbSlavesArray.Count; i++)
                {
                    mInternal.MbSlavesArray[i].SetIndexFirstLast(i, mInternal.EnabledMbsObjects);
                }
                // Before this loop, ExternalID on each enabled Modbus object holds its position in
                // EnabledMhiObjects, as set during the copy above. Here the link is reversed so
                // each external object points at its Modbus object's new position after sorting.
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    // extId is the pre-sort position from the copy loop, which is also the
                    // matching row's position in EnabledMhiObjects. For example, a Modbus row that
                    // moved from enabled position 2 to sorted position 0 sets
                    // EnabledMhiObjects[2].ExternalID to 0. Rows with ExternalID -1 have no MH
                    // partner and are skipped.
                    int extId = mInternal.EnabledMbsObjects[i].ExternalID;
                    if (extId != -1)
                    {
                        mExternal.EnabledMhiObjects[extId].ExternalID = (short)i;
                    }
                }

                // This repeats the first/last calculation on the same sorted list that the loop
                // above used.
                for (int i = 0; i < mInternal.MbSlavesArray.Count; i++)
                {
                    mInternal.MbSlavesArray[i].SetIndexFirstLast(i, mInternal.EnabledMbsObjects);
                }
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == QuameTix.Common_classes.Models.Consumption.MeterInputMode.BINARY_INPUTS)
                {
                    mExternal.InitializeExtraBIStructure(ref mExtraBI);
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == QuameTix.Common_classes.Models.Consumption.MeterInputMode.MODBUS_MASTER)
                {
                    mExternal.InitializeExtraMBMStructure(ref mExtraMBM, 3);
                }

                // Conversion tables are built after the enabled lists exist and after the meter
                // structures, because the Modbus master's conversions are added when MBM is
                // active. A failure inside is only logged, so this method still returns true
                // afterwards.
                this.CreateConversionsTable();


                // The external side's unit arrays are built from the ConfigIDs of the enabled
                // objects, in sorted order. The relative IU and OU indexes below are looked up in
                // those arrays, so this call must come before that loop.
                var unitIdList = mInternal.EnabledMbsObjects.Select(o => o.ConfigID).ToList();
                mExternal.MountUnitsArray(unitIdList);


                // Each enabled Modbus object is replaced by a copy whose ExternalID is the encoded
                // MH identifier. After this loop, ExternalID no longer holds a list position.
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    // Each iteration works on a new MbsObject built from the sorted entry, and the
                    // whole entry is replaced at the end of the iteration instead of being changed
                    // in place.
                    var internalObj = new MbsObject(mInternal.EnabledMbsObjects[i]);
                    // internalObj.ExternalID still holds the position assigned in the
                    // reverse-linking step above, because it is only overwritten further down in
                    // this iteration.
                    var externalObj = new MhObject(mExternal.EnabledMhiObjects[internalObj.ExternalID]);
                    // At most one relative index is looked up: a row with an IU index never gets
                    // an OU index. Global rows keep both at -1, which the encoder below receives
                    // as they are.
                    int iuIdx = -1;
                    int ouIdx = -1;
                    if (externalObj.IUIndex != -1)
                    {
                        iuIdx = JalvirixMH.GetRelativeIUIndex(externalObj, mExternal.EnabledIUList);
                    }
                    else if (externalObj.OUIndex != -1)
                    {
                        ouIdx = JalvirixMH.GetRelativeOUIndex(externalObj, mExternal.EnabledOUList);
                    }
                    // The general object with SignalIndex 0 is the gateway communication status.
                    // Its position is recorded as IdxCommErr, which stays -1 if that object is
                    // disabled.
                    if (internalObj.IsGeneral && externalObj.SignalIndex == 0)
                    {
                        mExternal.IdxCommErr = externalObj.ExternalID;
                    }
                    internalObj.ExternalID = JalvirixMH.ConstructMHExternalID(externalObj, iuIdx, ouIdx, true);
                    // Writing back by index keeps the sorted order. The MH list is not reordered;
                    // only the ExternalID values set by the reverse linking point into this list.
                    mInternal.EnabledMbsObjects[i] = internalObj;
                }
            }
            catch (Exception ex)
            {
                // The exception goes to the session log and the caller gets a resource message
                // rather than the exception text.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;

                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds ActiveConversions from the project's filter and operation lists. The Modbus
        /// side adds its entries first, then the MH side, then the Modbus master only when MBM is
        /// the extra protocol, so all share one list in that order. ActiveMappings is set to the
        /// project's remapping list. Exceptions are logged and swallowed.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                this.ActiveConversions = new List<Conversion>();
                this.ActiveMappings = this.mRemappings;

                this.mInternal.CreateConversionsTable(this.mFilters, this.mOperations, this.ActiveConversions);
                this.mExternal.CreateConversionsTable(this.mFilters, this.mOperations, this.ActiveConversions);
                
                if (this.ExternalExtraProtocol == ExternalExtra_Protocol.MBM)
                {
                    this.mExtraMBM.CreateConversionsTable(this.mFilters, this.mOperations, this.ActiveConversions);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }


        }



        /// <summary>
        /// Nothing has to run after XBL creation for this project, so success is reported with an
        /// empty message.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// The Modbus check runs first. If it fails, the MH check is skipped by the short-circuit
        /// and messageError keeps the Modbus message; when both pass, messageError holds whatever
        /// the MH side wrote.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (mInternal.CheckObjectsAfterXblActions(out messageError) && mExternal.CheckObjectsAfterXblActions(out messageError))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// XBL information is not read back into the project; success is always reported.
        /// </summary>
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            return true;
        }

        /// <summary>
        /// Sets the MH unit limits from the licence code and then derives the Modbus object ceiling
        /// from them, so MaxObjects always follows the limits chosen here. Every branch keeps 12
        /// OUs; only the IU limit varies between 4, 16, 64 and 128.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int licenceAppId;
            if (int.TryParse(appLicense, out licenceAppId))
            {
                switch (licenceAppId)
                {
                    // Licence -1 gets the largest limits. Any other number not listed falls to the
                    // smallest IU limit, while text that does not parse as a number gets the
                    // largest.
                    case -1:
                        mExternal.MaxIUUnits = 128;
                        mExternal.MaxOUUnits = 12;
                        break;
                    case 1:
                        mExternal.MaxIUUnits = 16;
                        mExternal.MaxOUUnits = 12;
                        break;
                    case 2:
                        mExternal.MaxIUUnits = 64;
                        mExternal.MaxOUUnits = 12;
                        break;
                    case 3:
                        mExternal.MaxIUUnits = 128;
                        mExternal.MaxOUUnits = 12;
                        break;
                    case 4:
                        mExternal.MaxIUUnits = 4;
                        mExternal.MaxOUUnits = 12;
                        break;
                    default:
                        mExternal.MaxIUUnits = 4;
                        mExternal.MaxOUUnits = 12;
                        break;
                }
            }
            else
            {
                mExternal.MaxIUUnits = 128;
                mExternal.MaxOUUnits = 12;
            }

            // The signal ceiling is 6 global signals, plus 20 per outdoor unit
            // (SIG_MBS_MH_IU_CONS_YESTERDAY equals 20), plus 40 per indoor unit. For example, with
            // 128 IUs and 12 OUs this gives 6 + 240 + 5120 = 5366.
            mInternal.MaxObjects = 6 + SIG_MBS_MH_IU_CONS_YESTERDAY * mExternal.MaxOUUnits +
                                    40 * mExternal.MaxIUUnits;

        }

        /// <summary>
        /// Licence code 3 is reported as the highest licence this project offers.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 3;
        }

        /// <summary>
        /// Counts Modbus rows whose IsEnabled flag is set, whether or not their unit is enabled;
        /// CheckLicense applies the stricter test that also requires an enabled device.
        /// </summary>
        public override int GetActiveSignals()
        {
            int activeSignalsCount = 0;
            foreach (MbsObject obj in mInternal.MbsObjects)
            {
                if (obj.IsEnabled)
                {
                    activeSignalsCount += 1;
                }
            }

            return activeSignalsCount;
        }

        /// <summary>
        /// The ceiling is the MaxObjects value last computed by UpdateProjectLicense.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// These strings do not match the limits applied in UpdateProjectLicense. The default here
        /// reports 16 IUs, and -1 takes the default branch.
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            // Text that is not a number gives "-" rather than a unit count.
            int licenceAppId;
            if (int.TryParse(appLicense, out licenceAppId))
            {
                switch (licenceAppId)
                {
                    case 1:
                        {
                            return "16 IUs; 12 OUs";
                        }
                    case 2:
                        {
                            return "64 IUs; 12 OUs";
                        }
                    case 3:
                        {
                            return "128 IUs; 12 OUs";
                        }
                    case 4:
                        {
                            return "4 IUs; 12 OUs";
                        }
                    default:
                        {
                            return "16 IUs; 12 OUs";
                        }
                }
            }

            return "-";
        }

        /// <summary>
        /// Maps licence codes 1 to 4 to size names. Any other number, and any text that is not a
        /// number, is returned unchanged; for example "2" gives "Medium" and "-1" gives "-1".
        /// </summary>
        internal static string GetLicenseString(string appLicense)
        {
            int licenceAppId;
            if (int.TryParse(appLicense, out licenceAppId))
            {
                switch (licenceAppId)
                {
                    case 1:
                        {
                            return "Small";
                        }
                    case 2:
                        {
                            return "Medium";
                        }
                    case 3:
                        {
                            return "Large";
                        }
                    case 4:
                        {
                            return "XXS";
                        }
                    default:
                        {
                            return appLicense;
                        }
                }
            }

            return appLicense;
        }

        /// <APP-Utils>
        /// Function used to refresh the signals table 
        /// </APP-Utils>
        private void UpdateSignals(object sender, EventArgs e)
        {
            // Re-raised with an empty string as sender, so listeners cannot tell which side asked
            // for the refresh.
            UpdateSignalsGridView(string.Empty, e);
        }

        /// <summary>
        /// Rebuilds every row while keeping user choices. Both lists are copied first, then global,
        /// indoor and outdoor rows are recreated, and RestoreUserConfig copies enabled flags and
        /// addresses back by matching signal identity. Global rows are rebuilt first on this path;
        /// the slave number and global configuration handlers rebuild units first.
        /// </summary>
        private void InitializeAndRestore()
        {

            // The copies hold the same row objects that existed before the rebuild.
            // RestoreUserConfig reads only their unit indexes, signal indexes, enabled flag and
            // address from them.
            List<MbsObject> userMBSObjects = mInternal.MbsObjects.ToList();
            List<MhObject> userMHIObjects = mExternal.MhiObjects.ToList();

            InitializeGlobalSignals();
            InitializeUnits(mExternal.IndoorUnitList, new MyEventArgs(true));
            InitializeUnits(mExternal.OutdoorUnitList, new MyEventArgs(false));

            RestoreUserConfig(userMBSObjects, userMHIObjects);
        }

        /// <summary>
        /// The sender is cast to CellModificationModel, so only that model may be raised through
        /// UpdateObjectInDataGridView; anything else throws here.
        /// </summary>
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel info = (CellModificationModel)sender;
            UpdateThisSignalGridView(info, e);
        }


        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler(sender, e);
        }

        /// <APP-Utils>
        /// Function used to tell the app there is a change that should be saved
        /// </APP-Utils>
        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Locks the Modbus columns whose values come from the signal table, and the MH index,
        /// unit, IU and OU columns. The address column is editable only when the address mode is
        /// not FIXED. MH column indexes are offset by the Modbus column count because each row
        /// holds both sides' cells in sequence. indexChanged and rowIndex are not read.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            dataGridViewRow.Cells[mInternal.COL_DESCRIPTION].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_LENBITS].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_FORMAT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_BIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_RW].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.COL_STRINGLENGTH].ReadOnly = true;
            if (mInternal.AddressMode == MbsAddressMode.FIXED)
            {
                dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_ADDRESS].ReadOnly = false;
            }
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one grid row per Modbus object, Modbus cells first and MH cells after, relying on
        /// both lists having the same length and order. Any exception discards all rows built so
        /// far, sets rows to null, and returns false with the resource text plus the exception
        /// message.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> result = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    DataGridViewRow dataRow = new DataGridViewRow();
                    this.mInternal.PopulateRow(ref dataRow, i, false);
                    this.mExternal.PopulateRow(ref dataRow, i);

                    if (ConversionsEnabled())
                    {
                        this.PopulateExtraParameters(ref dataRow, i);
                    }

                    this.CheckThisRowSpecific(dataRow, -1);
                    // The fore colour is decided once per row: the disabled colour for rows of
                    // disabled units, black otherwise, and every cell gets it.
                    Color rowForeColor = this.GetRowForeColor(i);
                    foreach (DataGridViewCell item in dataRow.Cells)
                    {
                        // Background priority is general rows first, then virtual rows, then rows
                        // whose second cell converts to true; other rows keep their existing
                        // style. General rows are also virtual here, so the general colour wins
                        // for the six global rows.
                        if (this.mInternal.MbsObjects[i].IsGeneral)
                        {
                            item.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (this.mInternal.MbsObjects[i].IsVirtual)
                        {
                            item.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(dataRow.Cells[1].Value))
                        {
                            item.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        item.Style.ForeColor = rowForeColor;
                    }
                    result.Add(dataRow);

                    // Visibility is set after the row is added to the result. With
                    // HideDisabledRows set, rows of disabled units or with a disabled Modbus flag
                    // are hidden.
                    ApplyRowVisualization(dataRow, i);

                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                rows = null;
                return false;
            }
            rows = result;
            errorMessage = "";
            return true;

        }

        /// <summary>
        /// Appends two cells to the row: a text cell listing the row's filter and operation IDs,
        /// and a button cell showing the enabled text or "-". The click handler recovers the object
        /// index from the first cell of the selected row minus one rather than from the captured i,
        /// and writes the conversion text into the cell just left of the clicked one.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            // AQUI CREAR LAS COLUMNAS EXTRA DE CONVERSIONES
            DataGridViewTextBoxCell parameters = new DataGridViewTextBoxCell();
            parameters.Value = string.Empty;
            DataGridViewTextButtonCell conversionsCell = new DataGridViewTextButtonCell();
            conversionsCell.ButtonClickHandler = delegate (object o, TextButton.TextButtonEventArgs e)
            {
                Control ownerControl = (Control)o;
                DataGridViewCell rowInfoCell = ((DataGridView)ownerControl.Parent.Parent).SelectedCells[0];
                i = Convert.ToInt32(rowInfoCell.OwningRow.Cells[0].Value) - 1;

                DataGridViewCell paramCell = ((DataGridView)ownerControl.Parent.Parent).Rows[rowInfoCell.RowIndex].Cells[rowInfoCell.ColumnIndex - 1];

                // The dialog edits ConversionObject copies; results are written back to both lists
                // only if the user saves, and the save flag is raised only then.
                var internalObject = new ConversionObject(this.mInternal.MbsObjects[i]);
                var externalObject = new ConversionObject(this.mExternal.MhiObjects[i]);

                using (frmSelectConversion frmConversions = new frmSelectConversion(this.mFilters, this.mOperations, internalObject, externalObject, Internal_Protocol.MBS, External_Protocol.HISENSE))
                {
                    frmConversions.StartPosition = FormStartPosition.CenterParent;
                    frmConversions.ShowDialog();
                    if (frmConversions.SaveResults)
                    {
                        mInternal.MbsObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[i], frmConversions.InternalObject);
                        mExternal.MhiObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.MhiObjects[i], frmConversions.ExternalObject);


                        if (frmConversions.InternalObject.FilterIDs.Count != 0 || frmConversions.InternalObject.OperationIDs.Count != 0 || frmConversions.ExternalObject.FilterIDs.Count != 0 || frmConversions.ExternalObject.OperationIDs.Count != 0)
                        {
                            paramCell.Value = JalvirixConversion.CreateStringFromConversions(frmConversions.InternalObject.FilterIDs, frmConversions.InternalObject.OperationIDs, frmConversions.ExternalObject.FilterIDs, frmConversions.ExternalObject.OperationIDs);
                            e.Text = Properties.Resources.text_enabled;
                        }
                        else
                        {
                            paramCell.Value = "";
                            e.Text = "-";
                        }
                        UpdateNeedSave(string.Empty, e);
                    }
                }
                e.Handled = true;
            };

            if (mInternal.MbsObjects[i].FilterIDs.Count != 0 || mInternal.MbsObjects[i].OperationIDs.Count != 0 || mExternal.MhiObjects[i].FilterIDs.Count != 0 || mExternal.MhiObjects[i].OperationIDs.Count != 0)
            {
                parameters.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs, mInternal.MbsObjects[i].OperationIDs, mExternal.MhiObjects[i].FilterIDs, mExternal.MhiObjects[i].OperationIDs);
                conversionsCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                conversionsCell.Value = "-";
            }
            row.Cells.Add(parameters);
            row.Cells.Add(conversionsCell);

            // Virtual rows keep the button cell but cannot edit it.
            if (this.mInternal.MbsObjects[i].IsVirtual)
            {
                conversionsCell.ReadOnly = true;
            }
        }

        /// <summary>
        /// Splits a grid row back into its Modbus part and MH part by column count and saves each
        /// into its own list. The object index is the first cell minus one, so a row showing 5
        /// updates objects at index 4 on both sides. rowIndex is not read.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            // up to internal Structure
            DataGridViewRow internalRow = new DataGridViewRow();
            // Cell 0 holds the 1-based row ID; subtracting one gives the position shared by both
            // lists.
            int objCfgID = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                var tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                internalRow.Cells.Add(tempCell);
            }
            this.mInternal.SaveThisRow(internalRow, objCfgID);

            // up to external structure
            DataGridViewRow externalRow = new DataGridViewRow();
            // MH cells start right after the Modbus cells, so the loop begins at the Modbus column
            // count and the MH side receives its cells renumbered from 0.
            for (int i = this.mInternal.GetInternalCols().Count; i < this.mInternal.GetInternalCols().Count + this.mExternal.GetExternalCols().Count; i++)
            {
                var tempCell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                tempCell.Value = oldDataRow.Cells[i].Value;
                externalRow.Cells.Add(tempCell);
            }
            this.mExternal.SaveThisRow(externalRow, objCfgID);
        }

        /// <summary>
        /// Removes the same position from both lists so they stay aligned, then renumbers ConfigIDs
        /// on both sides. Callers pass ConfigIDs here, which match list positions only while both
        /// lists are sorted by ConfigID and renumbered.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.MhiObjects.RemoveAt(index);
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Every row this class creates passes isFixed true, so generated signal rows cannot be
        /// deleted by the user.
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

        /// <summary>
        /// The global and OU rows are created as virtual; IU rows are not.
        /// </summary>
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

        /// <summary>
        /// Only the six global rows are created as general.
        /// </summary>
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
        /// A row is drawn in the disabled colour when its MH unit is not an enabled device,
        /// whatever the row's own enabled flag.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
            if (!mExternal.IsEnabledDevice(mExternal.MhiObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure: at least one enabled object,
        /// Modbus parameters, MH parameters, licence, then per-signal checks. Each failure sets its
        /// own ErrorCheckProject value so the caller can tell them apart. isDHCP is not read and
        /// showWarning is always false.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // COMPROBAR QUE HAYA COMO MÍNIMO UN OBJETO ACTIVADO
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            // COMPROBAR QUE SE HAYAN INTRODUCIDO TODOS LOS PARÁMETROS
            if (!mInternal.CheckParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            if (!mExternal.CheckMhiParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            // Check de licencia de la aplicación
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }


            // CHECK ERRORS IN SIGNALS
            errorMessage = CheckObjects(ref firstError);
            // A firstError of -1 after CheckObjects is taken as no signal error; any other value
            // marks the project as failing with a SIGNAL error.
            if (firstError == -1)
            {
                // No hay error!
                error = ErrorCheckProject.NO_ERROR;
                return true;
            }
            else
            {
                // Hay errores
                error = ErrorCheckProject.SIGNAL;
                return false;
            }

        }

        /// <summary>
        /// Only rows with the Modbus enabled flag set are passed to the check, and its text result
        /// is returned as it came back.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<MbsObject> enabledMbsObjs = mInternal.MbsObjects.Where(x => x.IsEnabled).ToList();

            string value = mInternal.CheckProjectObjects(enabledMbsObjs, ref firstError);
            if (value != "0")
                return value;
            return "0";
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }



        /// <summary>
        /// A license check is run on a temporary set of objects that are both enabled and belong to
        /// an enabled device, as the original Spanish comment says. The enabled lists are cleared
        /// again only on success. On failure they keep this filtered set until PreXBLActions
        /// rebuilds them.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {

            //Busqueda exhustiva de errores en base a las licencias dispobles.
            //Quitamos los que no estan disponible para poder comprobarlo.
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledMhiObjects = new List<MhObject>();
            // A row counts only if the Modbus row is enabled and its MH unit is an enabled device,
            // so rows of disabled units do not count towards the licence limits.
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.MhiObjects[i]))
                {
                    var ibObj = new MbsObject(mInternal.MbsObjects[i]);
                    // ExternalID here is a position in the filtered list. It matches the index in
                    // EnabledMhiObjects because both lists grow together.
                    ibObj.ExternalID = (short)mInternal.EnabledMbsObjects.Count;
                    mInternal.EnabledMbsObjects.Add(ibObj);
                    mExternal.EnabledMhiObjects.Add(new MhObject(mExternal.MhiObjects[i]));
                }
            }

            // The Modbus licence check runs before the MH one, and the first failure returns with
            // its message.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            mInternal.EnabledMbsObjects.Clear();
            mExternal.EnabledMhiObjects.Clear();
            errorMessage = "";
            return true;
        }


        /// <summary>
        /// Hides the cb_autoBacName and b_autoEnumBacInstance controls and subscribes register
        /// auto-numbering on the same control, which is then returned.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += AutoEnumRegister;
            return stuControl;
        }

        /// <summary>
        /// The sender carries the start value and increment, and e.Args[0] holds the selected grid
        /// cells. Only a successful numbering raises the save flag; a failed one leaves the project
        /// unmarked.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            QuameTix.Common.AutoEnumStruct aes = (QuameTix.Common.AutoEnumStruct)sender;
            DataGridViewSelectedCellCollection cells = (DataGridViewSelectedCellCollection)e.Args[0];

            if (mInternal.AutoEnumRegisters(aes.StartIndex, aes.Increment, cells, 0))
            {
                UpdateNeedSave(sender, e);
            }
            else
            {
                return;
            }

        }


        /// <summary>
        /// Swaps IDs between the moved row and the row it passes, writing each ID both to cell 0
        /// and to the first MH cell so both halves of a row keep the same ID. The moved row takes
        /// the other row's value as it was; the other row takes the moved row's ID as text.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int objId = Convert.ToInt32(dataGridViewRow.Cells[0].Value);

            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[this.mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;

            prevRow.Cells[0].Value = objId.ToString();
            prevRow.Cells[this.mInternal.ColumnsCount].Value = objId.ToString();
        }

        /// <summary>
        /// Kept so unit and slave changes can redraw the gateways table. It stays null until
        /// LoadInternalForm runs, which is why every use below is null-checked.
        /// </summary>
        frmInternalMBS internalForm;

        /// <summary>
        /// Subscribes to the form's events and fixes its options: byte order, update mode, register
        /// base and connection type are locked, while address mode and slave address mode stay
        /// selectable. The register base is forced to BASE_0 on every load.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalMBS internalForm = (frmInternalMBS)GetInternalForm();

            this.internalForm = internalForm;
            internalForm.UpdateInfo += UpdateInfoInternal;

            // INTERNAL-SEPECIFIC
            internalForm.AddressModeChanged += AddressModeChanged;
            internalForm.SlaveNumberChangedCallback += SlaveNumberChangedCallback;
            // En este modo de funcionamiento, no es configurable.
            // Siempre es BIG_ENDIAN
            // El updateMode siempre es REVERSE, pero no está habilitado para cambiarse
            // El addressMode NO es cambiable (forzado) en Modo MULTIPLE SLAVES
            // El ConnectionType siempre es auto en este modo 
            internalForm.SetByteOrderEnabled(false);
            internalForm.SetUpdateModeEnabled(false);
            internalForm.SetAddressModeEnabled(true, true);
            internalForm.SetRegisterBaseEnabled(false);
            internalForm.SetConnectionTypeEnabled(false);
            internalForm.SetSlaveAddressModeEnabled(true);
            //MBS
            {
                this.mInternal.RegisterBase = ModbusBase.BASE_0;
            }


            return internalForm;
        }

        /// <summary>
        /// Subscribes every MH form event to this class's handlers and embeds the form as a
        /// scrolling child that fills its parent, which is why TopLevel is turned off. The form is
        /// told the internal side is MBS and shows the consumption and SuperLink options.
        /// </summary>
        public override Form LoadExternalForm()
        {
            frmExternalMH externalForm = (frmExternalMH)GetExternalForm();

            externalForm.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            externalForm.AddRemoveUnit += AddRemoveUnit;
            externalForm.AddRemoveAllOU += AddRemoveAllOU;
            externalForm.ModifyUnit += ModifyUnit;
            externalForm.UpdateGlobalParamConfig += UpdateGlobalParamConfig;
            externalForm.InitializeUnits += InitializeUnits;
            externalForm.UpdateConsumptionFunction += UpdateConsumptionFunction;
            externalForm.SetInternalProtocol(Internal_Protocol.MBS);
            externalForm.SetConsumptionEnabled(true);
            externalForm.SetSuperLinkEnabled(true, true);
            externalForm.StopUpdate += StopUpdate;
            externalForm.TopLevel = false;
            externalForm.AutoScroll = true;
            externalForm.Dock = DockStyle.Fill;
            return externalForm;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {

            frmInternalMBS internalForm = (frmInternalMBS)_form;
            this.mInternal.LoadFormOptions(internalForm);

        }

        /// <summary>
        /// Passes the connection stored by InitializeExternalComms, which is null if that method
        /// has not run yet.
        /// </summary>
        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalMH frmo = (frmExternalMH)_form;
            this.mExternal.LoadFormOptions(frmo, _mComm);
        }

        /// <summary>
        /// Connection object shared with the MH form; only InitializeExternalComms assigns it.
        /// </summary>
        V6CommObject _mComm;
        /// <summary>
        /// Stores the connection and gives the form the current IU and OU limits, so
        /// UpdateProjectLicense should have run first for the form to show the licensed limits.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalMH frm = (frmExternalMH)frmExternal;
            _mComm = commObject;
            frm.InitializeComms(_mComm);
            frm.InitializeLicense(this.mExternal.MaxIUUnits, this.mExternal.MaxOUUnits);
        }

        /// <summary>
        /// A trailing CR and LF are each removed once, so a line ending in "\r\n" loses both
        /// characters.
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
            // Any parsing error is logged and reported to the caller by setting both id and value
            // to -1; idProtocol, optParam and, on the MH path, stringValue are left untouched.
            try
            {
                // Lines that begin with "0" are taken as change-of-value reports from the Modbus
                // side. Every other line goes to the MH parser.
                if (line.StartsWith("0"))
                {
                    this.mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else
                {
                    this.mExternal.ParseExternalChangeOfValue(line, ref value, ref id, false);
                }

            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error Parsing console COV. Error: " + ex.Message);
                id = -1;
                value = -1;
            }
        }

        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string line;

                // Column 1 refers to the Modbus side. Any other column index is sent to the
                // external side.
                if (columnIndex == 1)
                {
                    line = this.mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    line = this.mExternal.CreateExternalAskValueLine(objConfigID);
                }
                return line;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                // Failures return an empty line rather than throwing to the caller.
                return "";
            }
        }

        /// <summary>
        /// Asks both sides at once, Modbus line first. If either call throws, both lines come back
        /// empty, even if the first one had been built.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                string line1 = this.mInternal.CreateInternalAskValueLine(objConfigID);
                string line2 = this.mExternal.CreateExternalAskValueLine(objConfigID);

                return (new string[] { line1, line2 });
            }
            catch (Exception ex)
            {
                string[] result = (new string[] { "", "" });

                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex.Message);
                return result;
            }
        }

        public override string GetExternalPrefix()
        {
            return this.mExternal.GetPrefix();
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return this.mExternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledInternal(int index)
        {
            return this.mInternal.GetWriteEnabled(index);
        }

        /// <summary>
        /// Column 1 writes through the Modbus side and any other column through the MH side,
        /// matching CreateAskValueLine. rowIndex and priority are not read, and errors return an
        /// empty line.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string resultLine = "";
            try
            {
                if (columnIndex == 1)
                {
                    resultLine = this.mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    resultLine = this.mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }

                return resultLine;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex.Message);
                return "";
            }
        }



        #region Eventos Internal

        /// <summary>
        /// The Modbus side decides what changed and reports it through three flags; this method
        /// only turns them into events. A save is requested, the table refreshed, and the address
        /// column header renamed from the Modbus side's naming for its current base, each only when
        /// its flag is set.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool updateFile = false;
            bool updateInfoInTable = false;
            bool updateInterface = false;

            mInternal.UpdateInfoInternal(sender, e, ref updateFile, ref updateInfoInTable, ref updateInterface);

            if (updateFile)
            {
                UpdateNeedSave(sender, e);
            }
            if (updateInfoInTable)
            {
                UpdateSignalsGridView(string.Empty, e);
            }
            if (updateInterface)
            {
                MyEventArgs myEvents = new MyEventArgs();
                myEvents.Args = mInternal.GetNameColumnByBase();
                UpdateColumnNameGridView(mInternal.COL_ADDRESS, myEvents);

            }
        }

        #region Modbus Specific

        /// <summary>
        /// The sender carries the newly selected address mode itself, not the control that raised
        /// the event.
        /// </summary>
        private void AddressModeChanged(object sender, EventArgs e)
        {
            mInternal.AddressMode = (MbsAddressMode)sender;
            this.UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }

        private void UpdateSignalsWithReadMode()
        {
            // Only the FIXED and V4_COMP modes reset the stored addresses and recalculate which
            // objects are enabled. Other modes just refresh the grid.
            switch (mInternal.AddressMode)
            {
                case MbsAddressMode.FIXED:
                case MbsAddressMode.V4_COMP:
                    // A new, empty store replaces the old one before enabled states are
                    // recalculated, so rows built afterwards no longer see previously stored
                    // values.
                    AddressesStorer = new StoredHvacAddresses();
                    ChangeObjectAddresses();
                    break;
            }
            UpdateSignals(null, new EventArgs());

        }

        /// <summary>
        /// Each row is replaced with a copy carrying the default enabled state from
        /// GetActiveFromSignal, and the grid cell is updated directly rather than through a full
        /// refresh. RowIndex is taken from ConfigID, which equals the row position while the lists
        /// are sorted by ConfigID.
        /// </summary>
        private void ChangeObjectAddresses()
        {
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                MbsObject obj = new MbsObject(mInternal.MbsObjects[i]);

                // In V4_COMP mode, the extended IU and OU signals are disabled. This overwrites
                // whatever enabled state the user had set.
                obj.IsEnabled = GetActiveFromSignal(mExternal.MhiObjects[i].SignalSpecIndex, mExternal.MhiObjects[i].IUIndex,  mExternal.MhiObjects[i].OUIndex);
                mInternal.MbsObjects[i] = obj;

                // The enabled cell is updated with the text form of the new flag, so the grid
                // shows the recalculated state without rebuilding rows.
                UpdateThisSignalGridView(new CellModificationModel()
                { ColIndex = mInternal.COL_ENABLED, NewValue = obj.IsEnabled.ToString(), ObjIndex = -1, RowIndex = obj.ConfigID }, new EventArgs());
            }
        }

        /// <summary>
        /// The sender is the new base slave number, and e.Args[0] says whether the unit rows must
        /// be rebuilt. Slave addresses always shift and the gateways table is redrawn when the form
        /// exists; rows are rebuilt only when that flag is true.
        /// </summary>
        private void SlaveNumberChangedCallback(object sender, MyEventArgs e)
        {
            bool IsNum = (bool)e.Args[0];

            // This must run before the units are rebuilt, because GetSlaveIndex looks up slaves by
            // the shifted addresses.
            UpdateMBArrayNewSlaveNum((int)sender);

            // Redrawn after the shift so the table shows the new slave addresses even when no rows
            // are rebuilt.
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }

            if (IsNum)
            {
                // Shallow copies of the lists are taken so the rebuild cannot lose the user's
                // enabled flags and addresses, which RestoreUserConfig puts back afterwards.
                List<MbsObject> _MBSObjectCopy = mInternal.MbsObjects.ToList();
                List<MhObject> _MHIObjectCopy = mExternal.MhiObjects.ToList();

                InitializeUnits(mExternal.IndoorUnitList, new MyEventArgs(true));
                InitializeUnits(mExternal.OutdoorUnitList, new MyEventArgs(false));
                InitializeGlobalSignals();

                RestoreUserConfig(_MBSObjectCopy, _MHIObjectCopy);

                UpdateNeedSave(string.Empty, e);
            }
        }

        private void UpdateMBArrayNewSlaveNum(int newSlaveNum)
        {
            // Every slave address moves by the change in the base slave number. For example, going
            // from 1 to 5 moves slave addresses 1, 2 and 3 to 5, 6 and 7. This reads SlaveNumber
            // before it is changed, so the new value must not be stored first.
            int diff_address = newSlaveNum - mInternal.SlaveNumber;
            foreach (MBSlave item in mInternal.MbSlavesArray)
            {
                item.Address = item.Address + diff_address;
            }
        }




        #endregion

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView(string.Empty, e);
        }


        #endregion

        #region Eventos External

        /// <summary>
        /// The sender is the edited unit, copied before use. e.Args holds, in order, the list
        /// position, whether it is an IU, whether to notify the grid and save state, and whether to
        /// notify even when nothing changed.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            MyEventArgs myEvents = (MyEventArgs)e;

            MhUnit newUnit = new MhUnit((MhUnit)sender);
            int unitIdx = (int)myEvents.Args[0];
            bool isIU = (bool)myEvents.Args[1];
            bool sendMessage = (bool)myEvents.Args[2];
            bool needUpdate = (bool)myEvents.Args[3];

            // The enabled state is captured before the list entry is replaced, so the code can
            // tell a newly enabled unit, which needs signals created, from a unit whose other
            // settings changed.
            bool wasEnabled = isIU ? mExternal.IndoorUnitList[unitIdx].Enabled : mExternal.OutdoorUnitList[unitIdx].Enabled;
            bool nowEnabled = newUnit.Enabled;

            // When nothing changed, the grid and save state are refreshed only if the caller asked
            // for both.
            if (JalvirixMH.MHUnitsEqual(newUnit, isIU ? mExternal.IndoorUnitList[unitIdx] : mExternal.OutdoorUnitList[unitIdx]))
            {
                if (sendMessage && needUpdate)
                {
                    UpdateSignalsGridView(string.Empty, e);
                    UpdateNeedSave(string.Empty, e);
                }
                return;
            }
            if (isIU)
            {
                // The stored entry is replaced with the copy, so later edits to the sender object
                // do not reach the unit list.
                mExternal.IndoorUnitList[unitIdx] = newUnit;
                // Slaves are rebuilt after the unit list changes and before any signals are
                // created, because GetSlaveIndex resolves slave addresses against the new list.
                InitializeMbSlaves();
                // A disabled unit loses its rows. Enabling a unit creates them. A unit that was
                // already enabled keeps its existing rows unchanged.
                if (!mExternal.IndoorUnitList[unitIdx].Enabled)
                {
                    DeleteUnitSignals(mExternal.IndoorUnitList[unitIdx], true);
                }
                else if (nowEnabled && !wasEnabled)
                {
                    CreateUnitSignals(mExternal.IndoorUnitList[unitIdx]);
                }
            }
            else
            {
                mExternal.OutdoorUnitList[unitIdx] = newUnit;
                InitializeMbSlaves();
                if (!mExternal.OutdoorUnitList[unitIdx].Enabled)
                {
                    DeleteUnitSignals(mExternal.OutdoorUnitList[unitIdx], false);
                }
                else if (nowEnabled && !wasEnabled)
                {
                    CreateOUSignals(mExternal.OutdoorUnitList[unitIdx]);
                }
            }
            // Slave indexes are reassigned after any add or remove, since enabling or disabling
            // one unit shifts the numbers of every enabled unit after it. For example, disabling
            // the second of three enabled IUs moves the third from SlaveIndex 3 to 2.
            ReorderSlaveIndex();

            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            if (sendMessage)
            {
                UpdateSignalsGridView(string.Empty, e);
                UpdateNeedSave(string.Empty, e);
            }
        }

        private void AddRemoveAllOU(object sender, EventArgs e)
        {
            // The sender is the new state of the monitoring flag. Slaves are rebuilt after it is
            // stored, so OU slaves are only added while monitoring is on.
            mExternal.GlobalConfig.MonitoringOU = (bool)sender;
            InitializeMbSlaves();
            if (mExternal.GlobalConfig.MonitoringOU)
            {
                foreach (var unit in mExternal.OutdoorUnitList.Where(x => x.Enabled))
                {
                    CreateOUSignals(unit);
                }
            }
            else
            {
                foreach (var unit in mExternal.OutdoorUnitList.Where(x => x.Enabled))
                {
                    DeleteUnitSignals(unit, false);
                }
            }
            ReorderSlaveIndex();


            UpdateSignalsGridView(string.Empty, e);
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Handles an edit to a unit that may already have rows. e.Args holds the list position,
        /// whether it is an IU, and whether to notify the grid and save state afterwards.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            MyEventArgs myEvents = (MyEventArgs)e;

            MhUnit newUnit = new MhUnit((MhUnit)sender);
            int oldIdx = (int)myEvents.Args[0];
            bool isIU = (bool)myEvents.Args[1];
            bool sendMessage = (bool)myEvents.Args[2];

            // Slaves are rebuilt even when the unit turns out to be unchanged and the method
            // returns early.
            InitializeMbSlaves();

            if (isIU)
            {
                //If is the same, dont check
                if (JalvirixMH.MHUnitsEqual(newUnit, mExternal.IndoorUnitList[oldIdx]))
                {
                    return;
                }

                mExternal.IndoorUnitList[oldIdx] = newUnit;


                // A disabled unit is stored, but its existing rows are kept. Slave indexes and the
                // gateway table are also not refreshed on this path.
                if (!newUnit.Enabled)
                {
                    //Si se ha modificado por alguna razon (por ejemplo se ha desactivado, no tiene que generarse senyales)
                    return;
                }

                // An enabled unit that has been edited gets its rows rebuilt from scratch, which
                // resets any per-row user settings for that unit.
                DeleteUnitSignals(mExternal.IndoorUnitList[oldIdx], true);
                CreateUnitSignals(mExternal.IndoorUnitList[oldIdx]);
            }
            else
            {
                //If is the same, dont check
                if (JalvirixMH.MHUnitsEqual(newUnit, mExternal.OutdoorUnitList[oldIdx]))
                {
                    return;
                }
                mExternal.OutdoorUnitList[oldIdx] = newUnit;

                if (!newUnit.Enabled)
                {
                    //Si se ha modificado por alguna razon (por ejemplo se ha desactivado, no tiene que generarse senyales)
                    return;
                }

                DeleteUnitSignals(mExternal.OutdoorUnitList[oldIdx], false);
                CreateOUSignals(mExternal.OutdoorUnitList[oldIdx]);
            }
            ReorderSlaveIndex();

            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            if (sendMessage)
            {
                UpdateSignalsGridView(string.Empty, e);
                UpdateNeedSave(string.Empty, e);
            }

        }

        /// <summary>
        /// In MULTIPLE mode, slave numbers start at 1 and follow the order of enabled IUs, with
        /// enabled OUs numbered after them. For example, 3 enabled IUs and 2 enabled OUs give IUs
        /// slaves 1 to 3 and OUs slaves 4 and 5. Slave 0 is reserved for the "General" slave
        /// created in InitializeMbSlaves.
        /// </summary>
        private void ReorderSlaveIndex()
        {
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                int slaveAddress = 1;

                foreach (var unit in mExternal.IndoorUnitList.Where((MhUnit x) => x.Enabled).ToList())
                {
                    foreach (MhObject obj in mExternal.MhiObjects.Where((MhObject x) => x.IsIndoorSignal && x.IUIndex == unit.Index).ToList())
                    {
                        // Find returns null if no Modbus object shares the ConfigID, so the two
                        // lists must be kept aligned by ConfigID.
                        mInternal.MbsObjects.Find(x => x.ConfigID == obj.ConfigID).SlaveIndex = slaveAddress;
                    }
                    slaveAddress++;
                }

                foreach (var unit in mExternal.OutdoorUnitList.Where((MhUnit x) => x.Enabled == true).ToList())
                {
                    foreach (MhObject obj in mExternal.MhiObjects.Where((MhObject x) => !x.IsIndoorSignal && x.OUIndex == unit.Index).ToList())
                    {
                        mInternal.MbsObjects.Find(x => x.ConfigID == obj.ConfigID).SlaveIndex = slaveAddress;
                    }
                    slaveAddress++;
                }
            }
        }

        private void UpdateGlobalParamConfig(object sender, EventArgs e)
        {
            // The incoming configuration is copied before it is stored. All signals are then
            // rebuilt, because the communication protocol and OU monitoring decide which signals
            // exist.
            mExternal.GlobalConfig = new MhiGlobalConfig((MhiGlobalConfig)sender);

            List<MbsObject> _MBSObjectCopy = mInternal.MbsObjects.ToList();
            List<MhObject> _MHIObjectCopy = mExternal.MhiObjects.ToList();
            InitializeUnits(mExternal.IndoorUnitList, new MyEventArgs(true));
            InitializeUnits(mExternal.OutdoorUnitList, new MyEventArgs(false));
            InitializeGlobalSignals();

            RestoreUserConfig(_MBSObjectCopy, _MHIObjectCopy);
            UpdateNeedSave(string.Empty, e);
        }

        #endregion



        #region Bluewave utils



        /// <summary>
        /// MH column positions are reported after the Modbus columns by passing the Modbus column
        /// count as the starting index.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> listVisibleCols = new List<int>();
            int indexCols = 0;
            mInternal.GetVisibleColumns(listVisibleCols, indexCols);
            indexCols += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(listVisibleCols, indexCols);

            return listVisibleCols;
        }

        /// <summary>
        /// Conversion column headers are added only when ConversionsEnabled returns true.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> result = new List<DataGridViewColumn>();
            if (this.ConversionsEnabled())
            {
                result.AddRange(JalvirixConversion.GetColumnHeaders());
            }
            return result;
        }

        /// <summary>
        /// Columns below the Modbus count go to the Modbus side and the next block to the MH side,
        /// which receives the full grid index. Columns beyond both, such as conversion columns,
        /// allow multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool result = true;

            if (columnIndex < this.mInternal.ColumnsCount)
            {
                result = this.mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < this.mInternal.ColumnsCount + this.mExternal.ColumnsCount)
            {
                result = this.mExternal.CheckColumnMultiselect(columnIndex);
            }
            return result;
        }

        /// <summary>
        /// Depends only on whether the MH unit is an enabled device, not on the Modbus row's own
        /// flag.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            return this.mExternal.IsEnabledDevice(this.mExternal.MhiObjects[objectId]);
        }

        /// <summary>
        /// Only the Modbus side validates the position; value is not read, so the check depends
        /// only on row and column.
        /// </summary>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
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
            return this.mInternal;
        }


        /// <summary>
        /// Built by JalvirixMH from the MH signal number, the OU and IU indexes and the temperature
        /// units.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            return JalvirixMH.GetSignalAllowedValues(this.mExternal.MhiObjects[objIndex].SignalIndex, this.mExternal.MhiObjects[objIndex].OUIndex, this.mExternal.MhiObjects[objIndex].IUIndex, this.mExternal.GlobalConfig.MhTemperatureUnits);
        }

        /// <summary>
        /// The Modbus tooltip is built in this class from SignalSpecIndex, so it shows the ranges
        /// listed in GetAllowedValues.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            return GetAllowedValues(mExternal.MhiObjects[objIndex].IUIndex, mExternal.MhiObjects[objIndex].OUIndex, mExternal.MhiObjects[objIndex].SignalSpecIndex);
        }


        /// <summary>
        /// Picks the signal group from the unit indexes: both -1 means global, an OU index means
        /// outdoor, anything else indoor. The same index means different signals in each group; for
        /// example 2 is the operation mode on global and IU rows but the first low heat exchange
        /// temperature on OU rows. Unknown indexes return an empty string.
        /// </summary>
        private string GetAllowedValues(int IUIdx, int OUIndex, int signalSpecIndex)
        {

            if (IUIdx == -1 && OUIndex == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_MH_ALL_STATUS:
                        // Status Register
                        return string.Format("(0-No Error, 1-Failure)");
                    case SIG_MBS_MH_ALL_ONOFF:
                        // OnOff Register
                        return string.Format("(0-Off, 1-On)");
                    case SIG_MBS_MH_ALL_MODE:
                        // Mode Register
                        return string.Format("(0-Cool, 1-Heat, 2-Fan, 3-Auto, 4-Dry)");
                    // Setpoint text depends on the temperature unit setting; any value other than
                    // CELSIUS shows the Fahrenheit range.
                    case SIG_MBS_MH_ALL_SETPOINT:
                        // Setpoint Register
                        if (mExternal.GlobalConfig.MhTemperatureUnits == JalvirixMH.MHITemperatureMode.CELSIUS)
                        {
                            return string.Format("(16..30ºC) (x10)");
                        }
                        else
                        {
                            return string.Format("(60..86ºF) (x10)");
                        }
                    case SIG_MBS_MH_ALL_FANSPEED:
                        // Fan Speed Register
                        return string.Format("(0-Low, 1-Medium, 2-High, 3-Powerful)");
                    case SIG_MBS_MH_ALL_LOCK:
                        // Lock Register
                        return string.Format("(1-Lock, 0-Unlock)");
                    default:
                        return "";
                }
            }
            else if (OUIndex != -1)
            {
                // COMPRESORS REGISTERS
                switch (signalSpecIndex)
                {
                    case SIG_MBS_MH_OU_COMPRESSSOR_1_FREQ:
                    case SIG_MBS_MH_OU_COMPRESSSOR_2_FREQ:
                        return string.Format("(0..255Hz)");

                    // TEMP REGISTERS
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP:
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP:
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP:
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP:
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP:
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP:
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP:
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP:
                    case SIG_MBS_MH_OU_TEMP:
                    case SIG_MBS_MH_OU_DISCHARGE_PIPE_TEMP_1:
                    case SIG_MBS_MH_OU_DISCHARGE_PIPE_TEMP_2:
                    case SIG_MBS_MH_OU_CRACNKCASE_1_TEMP:
                    case SIG_MBS_MH_OU_CRACNKCASE_2_TEMP: // TEMP REGISTERS
                        if (mExternal.GlobalConfig.MhTemperatureUnits == 0)
                        {
                            return string.Format("(ºC) (x10)");
                        }
                        else
                        {
                            return string.Format("(ºF) (x10)");
                        }

                    // CURRENT REGISTERS
                    case SIG_MBS_MH_OU_COMPRESSOR_1_CURRENT:
                        return string.Format("(Amperes) (x10)");
                    case SIG_MBS_MH_OU_COMPRESSOR_2_CURRENT:
                        return string.Format("(Amperes) (x10)");

                    // PRESSURE REGISTERS
                    case SIG_MBS_MH_OU_HIGH_PRESSURE:
                        return string.Format("(MPa) (x100)");
                    case SIG_MBS_MH_OU_LOW_PRESSURE:
                        return string.Format("(MPa) (x100)");

                    default:
                        return "";
                }
            }
            else
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_MH_IU_STATUS:
                        // Status Register
                        return string.Format("(0-No Error, 1-Error)");
                    case SIG_MBS_MH_IU_ONOFF:
                        // OnOff Register
                        return string.Format("(0-Off, 1-On)");
                    case SIG_MBS_MH_IU_MODE:
                        // Mode Register
                        return string.Format("(0-Cool, 1-Heat, 2-Fan, 3-Auto, 4-Dry)");
                    case SIG_MBS_MH_IU_SETPOINT:
                        // Setpoint Register
                        if (mExternal.GlobalConfig.MhTemperatureUnits == JalvirixMH.MHITemperatureMode.CELSIUS)
                        {
                            return string.Format("(16..30ºC) (x10)");
                        }
                        else
                        {
                            return string.Format("(60..86ºF) (x10)");
                        }
                    case SIG_MBS_MH_IU_FANSPEED:
                        return string.Format("(0-Low, 1-Medium, 2-High, 3-Powerful)");
                    case SIG_MBS_MH_IU_LOCK:
                        return string.Format("(0-Unlock, 1-Lock)");
                    case SIG_MBS_MH_IU_VANE_POSITION:
                        return string.Format("(0-Swing, 1-Pos1, 2-Pos2, 3-Pos3, 4-Pos4)");
                    case SIG_MBS_MH_IU_ROOM_TEMP:
                        if (mExternal.GlobalConfig.MhTemperatureUnits == JalvirixMH.MHITemperatureMode.CELSIUS)
                        {
                            return string.Format("(16..30ºC) (x10)");
                        }
                        else
                        {
                            return string.Format("(32..86ºF) (x10)");
                        }
                    case SIG_MBS_MH_IU_FILTER_SIGN_STATUS:
                        return string.Format("(0-Off, 1-On)");
                    case SIG_MBS_MH_IU_ERROR_CODE:
                        return string.Format("(0-No Error,X-Error(1..255))");
                    case SIG_MBS_MH_IU_COMPRESSOR_STATUS:
                        return string.Format("(0-Off, 1-On)");
                    case SIG_MBS_MH_IU_FILTER_SIGN_RESET:
                        return string.Format("(1-Reset)");
                    case SIG_MBS_MH_IU_RC_ERROR_RESET:
                        return string.Format("(1-Reset)");
                    case SIG_MBS_MH_IU_THERMO_ONOFF:
                        return string.Format("(0-Off, 1-On)");
                    case SIG_MBS_MH_IU_EXP_VALVE_STATUS:
                        return string.Format("(000..999)");
                    case SIG_MBS_MH_IU_DECISION_FREQ_STATUS:
                        return string.Format("(0..255Hz)");
                    case SIG_MBS_MH_IU_DEMAND_FREQ_STATUS:
                        return string.Format("(0..255Hz)");
                    case SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP:
                    case SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP:
                    case SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP: // TEMP REGISTERS
                        if (mExternal.GlobalConfig.MhTemperatureUnits == JalvirixMH.MHITemperatureMode.CELSIUS)
                        {
                            return string.Format("(ºC) (x10)");
                        }
                        else
                        {
                            return string.Format("(ºF) (x10)");
                        }
                    case SIG_MBS_MH_IU_CONS_YESTERDAY:
                    case SIG_MBS_MH_IU_CONS_TODAY:
                    case SIG_MBS_MH_IU_CONS_TOTAL:
                    case SIG_MBS_MH_IU_CONS_YESTERDAY_HEAT:
                    case SIG_MBS_MH_IU_CONS_TODAY_HEAT:
                    case SIG_MBS_MH_IU_CONS_TOTAL_HEAT:
                    case SIG_MBS_MH_IU_CONS_YESTERDAY_COOL:
                    case SIG_MBS_MH_IU_CONS_TODAY_COOL:
                    case SIG_MBS_MH_IU_CONS_TOTAL_COOL:
                        // Consumption units come from ConsumptionFunc; anything other than KWH is
                        // shown as Wh.
                        if (mExternal.ConsumptionFunc.Units == QuameTix.Common_classes.Models.Consumption.MeterUnits.KWH)
                        {
                            return string.Format("(kWh)");
                        }
                        else
                        {
                            return string.Format("(Wh)");
                        }
                    default:
                        return "";
                }
            }
        }


        /// <summary>
        /// Uses the same three-way split as GetAllowedValues. CreateMHMBSObject joins the name and
        /// the range text with a space to form each Modbus row's description, and unknown indexes
        /// give an empty name.
        /// </summary>
        private string GetSignalName(int IUIdx, int OUIndex, int signalSpecIndex)
        {

            if (IUIdx == -1 && OUIndex == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_MH_ALL_STATUS:
                        // Status Register
                        return string.Format("Gateway Communication Status");
                    case SIG_MBS_MH_ALL_ONOFF:
                        // OnOff Register
                        return string.Format("On/Off (all the units)");
                    case SIG_MBS_MH_ALL_MODE:
                        // Mode Register
                        return string.Format("Operation Mode (all the units)");
                    case SIG_MBS_MH_ALL_SETPOINT:
                        // Setpoint Register
                        return string.Format("Setpoint (all the units)");
                    case SIG_MBS_MH_ALL_FANSPEED:
                        // Fan Speed Register
                        return string.Format("Fan Speed (all the units)");
                    case SIG_MBS_MH_ALL_LOCK:
                        // Lock Register
                        return string.Format("Remote Lock (all the units)");
                    default:
                        return "";
                }
            }
            else if (OUIndex != -1)
            {
                // COMPRESORS REGISTERS
                switch (signalSpecIndex)
                {
                    case SIG_MBS_MH_OU_COMPRESSSOR_1_FREQ:
                        return string.Format("OU Compressor 1 Frequency");
                    case SIG_MBS_MH_OU_COMPRESSSOR_2_FREQ:
                        return string.Format("OU Compressor 2 Frequency");

                    // TEMP REGISTERS
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP:
                        return string.Format("OU Heat Exchange low 1 temperature");
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP:
                        return string.Format("OU Heat Exchange low 2 temperature");
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP:
                        return string.Format("OU Heat Exchange low 3 temperature");
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP:
                        return string.Format("OU Heat Exchange low 4 temperature");
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP:
                        return string.Format("OU Heat exchange high 1 temperature");
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP:
                        return string.Format("OU Heat exchange high 2 temperature");
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP:
                        return string.Format("OU Heat exchange high 3 temperature");
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP:
                        return string.Format("OU Heat exchange high 4 temperature");
                    case SIG_MBS_MH_OU_TEMP:
                        return string.Format("OU Unit temperature");
                    case SIG_MBS_MH_OU_DISCHARGE_PIPE_TEMP_1:
                        return string.Format("OU Discharge pipe temperature 1");
                    case SIG_MBS_MH_OU_DISCHARGE_PIPE_TEMP_2:
                        return string.Format("OU Discharge pipe temperature 2");
                    case SIG_MBS_MH_OU_CRACNKCASE_1_TEMP:
                        return string.Format("OU Crankcase temperature 1");
                    case SIG_MBS_MH_OU_CRACNKCASE_2_TEMP:
                        return string.Format("OU Crankcase temperature 2");

                    // CURRENT REGISTERS
                    case SIG_MBS_MH_OU_COMPRESSOR_1_CURRENT:
                        return string.Format("OU Compressor Current 1");
                    case SIG_MBS_MH_OU_COMPRESSOR_2_CURRENT:
                        return string.Format("OU Compressor Current 2");

                    // PRESSURE REGISTERS
                    case SIG_MBS_MH_OU_HIGH_PRESSURE:
                        return string.Format("OU High pressure");
                    case SIG_MBS_MH_OU_LOW_PRESSURE:
                        return string.Format("OU Low pressure");

                    default:
                        return "";
                }
            }
            else
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_MH_IU_STATUS:
                        // Status Register
                        return string.Format("Communication Status");
                    case SIG_MBS_MH_IU_ONOFF:
                        // OnOff Register
                        return string.Format("On/Off");
                    case SIG_MBS_MH_IU_MODE:
                        // Mode Register
                        return string.Format("Operation Mode");
                    case SIG_MBS_MH_IU_SETPOINT:
                        // Setpoint Register
                        return string.Format("Temperature Setpoint");
                    case SIG_MBS_MH_IU_FANSPEED:
                        return string.Format("Fan Speed");
                    case SIG_MBS_MH_IU_LOCK:
                        return string.Format("Remote Lock");
                    case SIG_MBS_MH_IU_VANE_POSITION:
                        return string.Format("Louver / Vane Position");
                    case SIG_MBS_MH_IU_ROOM_TEMP:
                        return string.Format("Room Temperature");
                    case SIG_MBS_MH_IU_FILTER_SIGN_STATUS:
                        return string.Format("Filter Sign Status");
                    case SIG_MBS_MH_IU_ERROR_CODE:
                        return string.Format("Unit Error code");
                    case SIG_MBS_MH_IU_COMPRESSOR_STATUS:
                        return string.Format("Compressor Status");
                    case SIG_MBS_MH_IU_FILTER_SIGN_RESET:
                        return string.Format("Filter Sign Reset");
                    case SIG_MBS_MH_IU_RC_ERROR_RESET:
                        return string.Format("RC Error Reset");
                    case SIG_MBS_MH_IU_THERMO_ONOFF:
                        return string.Format("Thermo On/Off");
                    case SIG_MBS_MH_IU_EXP_VALVE_STATUS:
                        return string.Format("Expansion valve opening pulse status");
                    case SIG_MBS_MH_IU_DECISION_FREQ_STATUS:
                        return string.Format("Decision frequency status");
                    case SIG_MBS_MH_IU_DEMAND_FREQ_STATUS:
                        return string.Format("Demand frequency status");
                    case SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP:
                        return string.Format("Heat Exchange low 1 temperature");
                    case SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP:
                        return string.Format("Heat Exchange low 2 temperature");
                    case SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP:
                        return string.Format("Heat Exchange low 3 temperature");
                    case SIG_MBS_MH_IU_CONS_YESTERDAY:
                        return string.Format("Consumption Yesterday");
                    case SIG_MBS_MH_IU_CONS_TODAY:
                        return string.Format("Consumption Today");
                    case SIG_MBS_MH_IU_CONS_TOTAL:
                        return string.Format("Consumption Total");
                    case SIG_MBS_MH_IU_CONS_YESTERDAY_HEAT:
                        return string.Format("Consumption Yesterday Heat");
                    case SIG_MBS_MH_IU_CONS_TODAY_HEAT:
                        return string.Format("Consumption Today Heat");
                    case SIG_MBS_MH_IU_CONS_TOTAL_HEAT:
                        return string.Format("Consumption Total Heat");
                    case SIG_MBS_MH_IU_CONS_YESTERDAY_COOL:
                        return string.Format("Consumption Yesterday Cool");
                    case SIG_MBS_MH_IU_CONS_TODAY_COOL:
                        return string.Format("Consumption Today Cool");
                    case SIG_MBS_MH_IU_CONS_TOTAL_COOL:
                        return string.Format("Consumption Total Cool");
                    default:
                        return "";
                }
            }
        }

        public override bool NeedRecreateSignals(System.Version projVersion)
        {
            if (projVersion == new System.Version("0.0.0.0") || projVersion < JalvirixUtils.VersioningUtils.GetSWVersion())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces the six global rows at the top of both lists and then notifies save and grid
        /// listeners, even when nothing else changed.
        /// </summary>
        public void InitializeGlobalSignals()
        {
            DeleteGlobalSignals();
            CreateGlobalSignals();
            UpdateNeedSave(string.Empty, new EventArgs());
            UpdateSignalsGridView(string.Empty, new EventArgs());
        }

        /// <summary>
        /// Resets the conversion operations, rebuilds every row from the current unit lists, and
        /// then puts back the user's enabled flags and addresses from the lists taken before the
        /// rebuild. projVersion is not read.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();
            List<MbsObject> _MBSObjectCopy = mInternal.MbsObjects.ToList();
            List<MhObject> _MHIObjectCopy = mExternal.MhiObjects.ToList();

            InitializeUnitsConfig();

            RestoreUserConfig(_MBSObjectCopy, _MHIObjectCopy);
        }

        #region Utils

        /// <summary>
        /// The sender is the unit list to copy. e.Args[0] is true for indoor units and false for
        /// outdoor units. The target list is replaced with fresh copies, so the caller's list is
        /// never changed.
        /// </summary>
        private void InitializeUnits(object sender, MyEventArgs e)
        {

            List<MhUnit> builtUnits = (List<MhUnit>)sender;
            bool isIU = (bool)e.Args[0];
            if (isIU)
            {
                mExternal.IndoorUnitList = new List<MhUnit>();
                foreach (MhUnit unit in builtUnits)
                {
                    // Only the listed fields are copied into each new unit; IU copies carry
                    // MeterIndex, which OU copies do not.
                    mExternal.IndoorUnitList.Add(new MhUnit
                    {
                        Description = unit.Description,
                        Enabled = unit.Enabled,
                        Index = unit.Index,
                        IndoorUnitAddress = unit.IndoorUnitAddress,
                        OutdoorUnitAddress = unit.OutdoorUnitAddress,
                        IsIndoor = unit.IsIndoor,
                        MeterIndex = unit.MeterIndex
                    });
                }
            }
            else
            {
                mExternal.OutdoorUnitList = new List<MhUnit>();
                foreach (MhUnit unit in builtUnits)
                {
                    mExternal.OutdoorUnitList.Add(new MhUnit
                    {
                        Description = unit.Description,
                        Enabled = unit.Enabled,
                        Index = unit.Index,
                        IndoorUnitAddress = unit.IndoorUnitAddress,
                        OutdoorUnitAddress = unit.OutdoorUnitAddress,
                        IsIndoor = unit.IsIndoor
                    });
                }
            }

            List<MhObject> _listToDelete;
            //Delete all
            if (isIU)
            {
                // Only rows for the matching unit type are removed. Global rows have both indexes
                // set to -1, so they are kept.
                _listToDelete = mExternal.MhiObjects.Where(x => x.IUIndex != -1 && x.OUIndex == -1).ToList();
            }
            else
            {
                _listToDelete = mExternal.MhiObjects.Where(x => x.OUIndex != -1 && x.IUIndex == -1).ToList();
            }
            // Rows are deleted from the highest ConfigID down, because DeleteObject renumbers the
            // objects after each removal. Deleting in ascending order would shift the remaining
            // IDs.
            _listToDelete = _listToDelete.OrderByDescending(x => x.ConfigID).ToList();
            foreach (MhObject item in _listToDelete)
            {
                DeleteObject(item.ConfigID);
            }

            //Create new config
            if (isIU)
            {
                // IU rows are created only for enabled units, each placed by CreateUnitSignals
                // after the rows of lower-numbered units.
                foreach (MhUnit unit in mExternal.IndoorUnitList)
                {
                    if (unit.Enabled)
                    {
                        CreateUnitSignals(unit);
                    }
                }
            }
            else
            {
                // OU signals are created only while OU monitoring is on. The OU list is still
                // replaced either way.
                if (mExternal.GlobalConfig.MonitoringOU)
                {
                    foreach (MhUnit unit in mExternal.OutdoorUnitList)
                    {
                        if (unit.Enabled)
                        {
                            CreateOUSignals(unit);
                        }
                    }
                }
            }
            UpdateNeedSave(string.Empty, new EventArgs());

            UpdateSignalsGridView(string.Empty, new EventArgs());
        }

        /// <summary>
        /// The mutex is held while both object lists are cleared and rebuilt. If anything throws
        /// before ReleaseMutex, the mutex stays held.
        /// </summary>
        private void InitializeUnitsConfig()
        {
            this.UpdateSignalsMutex.WaitOne();

            // Slaves are rebuilt before any row is created, since the row builders look up slave
            // positions in MbSlavesArray when the slave address mode is MULTIPLE.
            InitializeMbSlaves();

            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }

            // Both lists are emptied together, so ConfigIDs restart at 0 for the rebuild and stay
            // aligned between the two sides.
            this.mInternal.MbsObjects.Clear();
            this.mExternal.MhiObjects.Clear();

            // Global signals are created first, at ConfigID 0. OU signals come next, then IU
            // signals, each placed by CalculteIdToInsert.
            this.CreateGlobalSignals();

            for (int i = 0; i < this.mExternal.OutdoorUnitList.Count; i++)
            {
                if (this.mExternal.OutdoorUnitList[i].Enabled)
                {
                    this.CreateOUSignals(this.mExternal.OutdoorUnitList[i]);
                }
            }
            for (int i = 0; i < this.mExternal.IndoorUnitList.Count; i++)
            {
                if (this.mExternal.IndoorUnitList[i].Enabled)
                {
                    this.CreateUnitSignals(this.mExternal.IndoorUnitList[i]);
                }
            }


            this.UpdateSignalsMutex.ReleaseMutex();

            UpdateSignalsGridView(string.Empty, new EventArgs());
            UpdateNeedSave(string.Empty, new EventArgs());
        }

        /// <summary>
        /// Adds one IU's rows into the middle of both lists. The insertion point and row count are
        /// computed first, the gap is opened on both sides with the same arguments, the rows are
        /// built, and both lists are sorted again.
        /// </summary>
        public void CreateUnitSignals(MhUnit unit)
        {
            // A gap of signalsToAdd ConfigIDs is opened at the insertion point so the new rows can
            // take consecutive IDs. The lists are then re-sorted by ConfigID so list position and
            // ID agree again.
            int localID = CalculteIdToInsert(unit.Index, true);
            // For example, if rows of IU 0 and IU 1 end at ConfigID 33, IU 2 gets localID 34 and,
            // under SUPERLINK2 without consumption, its 20 rows take IDs 34 to 53.
            int signalsToAdd = GetSignalsToAddIndoor();
            this.mInternal.IncrementIdxConfig(localID - 1, signalsToAdd);
            this.mExternal.IncrementIdxConfig(localID - 1, signalsToAdd);



            CreateIndoorSignalsWithParams(unit, localID);

            this.mInternal.MbsObjects = this.mInternal.MbsObjects.OrderBy((MbsObject x) => x.ConfigID).ToList();
            this.mExternal.MhiObjects = this.mExternal.MhiObjects.OrderBy((MhObject x) => x.ConfigID).ToList();
        }



        /// <summary>
        /// This count must equal the number of objects CreateIndoorSignalsWithParams creates. The
        /// base set is 14. The CM protocol adds 6 more for 20, ON_OFF consumption adds 3 more for
        /// 23, and COOL_HEAT consumption adds 6 more for 26. The constants are reused here as
        /// counts.
        /// </summary>
        private int GetSignalsToAddIndoor()
        {

            if (this.mExternal.GlobalConfig.CommProtocol == MhiCommunicationProtocol.SUPERLINK2)
            {
                if (this.mExternal.ConsumptionFunc.Enabled)
                {
                    if (this.mExternal.ConsumptionFunc.SignalMode == QuameTix.Common_classes.Models.Consumption.MeterSignalMode.ON_OFF_MODE)
                    {
                        return SIG_MBS_MH_IU_CONS_YESTERDAY_HEAT;
                    }
                    else
                    {
                        return SIG_MBS_MH_IU_CONS_YESTERDAY_COOL;
                    }
                }

                return SIG_MBS_MH_IU_CONS_YESTERDAY;
            }
            else
            {
                // Without CM, only the 14 base signals are created, STATUS through THERMO_ONOFF.
                return 14;
            }
        }

        /// <summary>
        /// Creates an IU's Modbus rows and then its MH rows, in the same order and from the same
        /// starting ConfigID. configID -1 appends at the end of each list. Rows 0 to 13 always
        /// exist, rows 14 to 19 need SUPERLINK2, and consumption rows need SUPERLINK2 and
        /// consumption enabled.
        /// </summary>
        private void CreateIndoorSignalsWithParams(MhUnit unit, int configID = -1)
        {
            int currentIdx;
            if (configID == -1)
            {
                currentIdx = mInternal.MbsObjects.Count;
            }
            else
            {
                currentIdx = configID;
            }

            int currentSlaveIndex = -1;
            // In single-slave mode the slave index stays -1, which GetAddressFromSignal reads as
            // one shared register map with per-unit blocks.
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                currentSlaveIndex = GetSlaveIndex(unit);
            }

            // In V4_COMP mode, the extended CM signals are created disabled. In every other mode
            // they are created enabled.
            bool adminV4 = mInternal.AddressMode != MbsAddressMode.V4_COMP;

            // Arguments after the ConfigID are bit length 16, format, bit -1, access, then the
            // fixed, virtual and general flags, default enabled state and slave index. SETPOINT
            // and the heat exchange rows use format 1, and SETPOINT also passes conversion 0.
            CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_STATUS, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READ, true, false, false, true, currentSlaveIndex);
            CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_ONOFF, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READWRITE, true, false, false, true, currentSlaveIndex);
            CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_MODE, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READWRITE, true, false, false, true, currentSlaveIndex);
            CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_SETPOINT, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READWRITE, true, false, false, true, currentSlaveIndex, 0);
            CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_FANSPEED, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READWRITE, true, false, false, true, currentSlaveIndex);
            CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_LOCK, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READWRITE, true, false, false, true, currentSlaveIndex);
            CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_VANE_POSITION, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READWRITE, true, false, false, true, currentSlaveIndex);
            CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_ROOM_TEMP, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READ, true, false, false, true, currentSlaveIndex);
            CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_FILTER_SIGN_STATUS, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READ, true, false, false, true, currentSlaveIndex);
            CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_ERROR_CODE, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READ, true, false, false, true, currentSlaveIndex);
            CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_COMPRESSOR_STATUS, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READ, true, false, false, true, currentSlaveIndex);
            CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_FILTER_SIGN_RESET, currentIdx++, 16, 0, -1, (int)MbsReadWrite.TRIGGER, true, false, false, true, currentSlaveIndex);
            CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_RC_ERROR_RESET, currentIdx++, 16, 0, -1, (int)MbsReadWrite.TRIGGER, true, false, false, true, currentSlaveIndex);
            CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_THERMO_ONOFF, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READ, true, false, false, true, currentSlaveIndex);

            if (this.mExternal.GlobalConfig.CommProtocol == MhiCommunicationProtocol.SUPERLINK2)
            {
                CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_EXP_VALVE_STATUS, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READ, true, false, false, adminV4, currentSlaveIndex);
                CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_DECISION_FREQ_STATUS, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READ, true, false, false, adminV4, currentSlaveIndex);
                CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_DEMAND_FREQ_STATUS, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READ, true, false, false, adminV4, currentSlaveIndex);
                CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READ, true, false, false, adminV4, currentSlaveIndex);
                CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READ, true, false, false, adminV4, currentSlaveIndex);
                CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READ, true, false, false, adminV4, currentSlaveIndex);
                if (this.mExternal.ConsumptionFunc.Enabled)
                {
                    //Cuando el consumo es externo el consumo es un 4 octetos unsigned en vez de signed, por eso el conversionID = 2
                    var conversion = this.mExternal.ConsumptionFunc.Units == QuameTix.Common_classes.Models.Consumption.MeterUnits.KWH ? 2 : -1;
                    // ON_OFF_MODE creates three consumption rows and COOL_HEAT_MODES six, each 32
                    // bits wide and read only.
                    if (this.mExternal.ConsumptionFunc.SignalMode == QuameTix.Common_classes.Models.Consumption.MeterSignalMode.ON_OFF_MODE)
                    {
                        CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_CONS_YESTERDAY, currentIdx++, 32, 0, -1, (int)MbsReadWrite.READ, true, false,
                             false, true, currentSlaveIndex, conversion);

                        CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_CONS_TODAY, currentIdx++, 32, 0, -1, (int)MbsReadWrite.READ, true, false,
                              false, true, currentSlaveIndex, conversion);

                        CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_CONS_TOTAL, currentIdx++, 32, 0, -1, (int)MbsReadWrite.READ, true, false,
                              false, true, currentSlaveIndex, conversion);
                    }
                    else if (this.mExternal.ConsumptionFunc.SignalMode == QuameTix.Common_classes.Models.Consumption.MeterSignalMode.COOL_HEAT_MODES)
                    {
                        CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_CONS_YESTERDAY_HEAT, currentIdx++, 32, 0, -1, (int)MbsReadWrite.READ, true, false,
                            false, true, currentSlaveIndex, conversion);

                        CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_CONS_TODAY_HEAT, currentIdx++, 32, 0, -1, (int)MbsReadWrite.READ, true, false,
                            false, true, currentSlaveIndex, conversion);

                        CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_CONS_TOTAL_HEAT, currentIdx++, 32, 0, -1, (int)MbsReadWrite.READ, true, false,
                        false, true, currentSlaveIndex, conversion);

                        CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_CONS_YESTERDAY_COOL, currentIdx++, 32, 0, -1, (int)MbsReadWrite.READ, true, false,
                            false, true, currentSlaveIndex, conversion);

                        CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_CONS_TODAY_COOL, currentIdx++, 32, 0, -1, (int)MbsReadWrite.READ, true, false,
                            false, true, currentSlaveIndex, conversion);

                        CreateMHMBSObject(unit.Index, -1, SIG_MBS_MH_IU_CONS_TOTAL_COOL, currentIdx++, 32, 0, -1, (int)MbsReadWrite.READ, true, false,
                            false, true, currentSlaveIndex, conversion);
                    }
                }
            }
            // The external objects restart at the same ConfigID, so each MH object shares its
            // ConfigID with the Modbus object created in the same order. Both sequences must stay
            // in step.
            if (configID == -1)
            {
                currentIdx = mExternal.MhiObjects.Count;
            }
            else
            {
                currentIdx = configID;
            }


            // The eighth argument is the MH signal number. It differs from SignalSpecIndex, for
            // example 2 for ON/OFF and 25 for THERMO_ONOFF. The last argument gives the signal in
            // the spec table.
            mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, true, true, true, 0, SIG_MBS_MH_IU_STATUS);
            mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 2, SIG_MBS_MH_IU_ONOFF);
            mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 4, SIG_MBS_MH_IU_MODE);
            mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 6, SIG_MBS_MH_IU_SETPOINT, 0, true);
            mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 8, SIG_MBS_MH_IU_FANSPEED);
            mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 10, SIG_MBS_MH_IU_LOCK);
            mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 12, SIG_MBS_MH_IU_VANE_POSITION);
            mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 13, SIG_MBS_MH_IU_ROOM_TEMP, 0, true);
            mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 14, SIG_MBS_MH_IU_FILTER_SIGN_STATUS);
            mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 15, SIG_MBS_MH_IU_ERROR_CODE);
            mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 16, SIG_MBS_MH_IU_COMPRESSOR_STATUS);
            mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, false, 17, SIG_MBS_MH_IU_FILTER_SIGN_RESET);
            mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, false, 18, SIG_MBS_MH_IU_RC_ERROR_RESET);
            mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 25, SIG_MBS_MH_IU_THERMO_ONOFF);

            if (this.mExternal.GlobalConfig.CommProtocol == MhiCommunicationProtocol.SUPERLINK2)
            {
                mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 19, SIG_MBS_MH_IU_EXP_VALVE_STATUS);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 20, SIG_MBS_MH_IU_DECISION_FREQ_STATUS);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 21, SIG_MBS_MH_IU_DEMAND_FREQ_STATUS);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 22, SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP, 0, true);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 23, SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP, 0, true);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, true, true, true, 24, SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP, 0, true);
                if (this.mExternal.ConsumptionFunc.Enabled)
                {
                    // The same conversion choice as on the Modbus side: operation 2 for kWh, -1
                    // for no conversion otherwise.
                    var conversion = this.mExternal.ConsumptionFunc.Units == QuameTix.Common_classes.Models.Consumption.MeterUnits.KWH ? 2 : -1;

                    if (this.mExternal.ConsumptionFunc.SignalMode == QuameTix.Common_classes.Models.Consumption.MeterSignalMode.ON_OFF_MODE)
                    {
                        // Consumption MH signal numbers run in reverse order to the Modbus rows.
                        // YESTERDAY, TODAY and TOTAL map to 35, 34 and 33.
                        mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 35, SIG_MBS_MH_IU_CONS_YESTERDAY, conversion, true);
                        mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 34, SIG_MBS_MH_IU_CONS_TODAY, conversion, true);
                        mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 33, SIG_MBS_MH_IU_CONS_TOTAL, conversion, true);
                    }
                    else if (this.mExternal.ConsumptionFunc.SignalMode == QuameTix.Common_classes.Models.Consumption.MeterSignalMode.COOL_HEAT_MODES)
                    {
                        mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 29, SIG_MBS_MH_IU_CONS_YESTERDAY_HEAT, conversion, true);
                        mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 28, SIG_MBS_MH_IU_CONS_TODAY_HEAT, conversion, true);
                        mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 27, SIG_MBS_MH_IU_CONS_TOTAL_HEAT, conversion, true);
                        mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 32, SIG_MBS_MH_IU_CONS_YESTERDAY_COOL, conversion, true);
                        mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 31, SIG_MBS_MH_IU_CONS_TODAY_COOL, conversion, true);
                        mExternal.CreateMhiObject(currentIdx, currentIdx++, unit.Index, -1, false, true, true, 30, SIG_MBS_MH_IU_CONS_TOTAL_COOL, conversion, true);
                    }
                }
            }


        }

        /// <summary>
        /// The result is a position in MbSlavesArray, found by matching the computed slave address.
        /// A null unit returns 0, which is the General slave. A unit whose address is not found
        /// returns -1.
        /// </summary>
        private int GetSlaveIndex(MhUnit unit, bool isIndoor = true)
        {
            if (unit != null)
            {
                int slaveAddress;

                if (isIndoor)
                {
                    // The unit's position among enabled IUs gives a 0-based offset. A unit that is
                    // not enabled produces -1 here, which becomes 0 after the increment below.
                    slaveAddress = mExternal.IndoorUnitList.Where(x => x.Enabled).ToList().FindIndex(x => x.Index == unit.Index);
                }
                else
                {
                    slaveAddress = mExternal.OutdoorUnitList.Where(x => x.Enabled).ToList().FindIndex(x => x.Index == unit.Index);
                }
                //Valor por defecto
                slaveAddress++;

                if (isIndoor == false)
                {
                    //Ponemos todos los IU al principio de la lista.
                    slaveAddress += mExternal.IndoorUnitList.Where(x => x.Enabled).ToList().Count();
                }
                //Sumamos las direcciones generales
                slaveAddress += mInternal.SlaveNumber;

                // For example, with SlaveNumber 1, three enabled IUs and an OU that is first among
                // enabled OUs: 0 + 1 + 3 + 1 = 5, and the result is the position of the slave
                // whose address is 5.
                return (mInternal.MbSlavesArray.FindIndex(x => x.Address == slaveAddress));
            }

            return 0;
        }

        /// <summary>
        /// Creates one OU's 19 Modbus rows and then 19 MH rows from the same starting ConfigID,
        /// only under SUPERLINK2. configID -1 appends at the end of each list. OU rows are created
        /// as fixed and virtual but not general.
        /// </summary>
        private void CreateOUSignals(MhUnit unit, int configID = -1)
        {
            int currentIdx;
            if (configID == -1)
            {
                currentIdx = mInternal.MbsObjects.Count;
            }
            else
            {
                currentIdx = configID;
            }

            int currentSlaveIndex = -1;
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                // OU slave positions come after all enabled IU slaves, because GetSlaveIndex adds
                // the enabled IU count for outdoor units.
                currentSlaveIndex = GetSlaveIndex(unit, false);
            }


            bool adminV4 = mInternal.AddressMode != MbsAddressMode.V4_COMP;
            // Outside CM, an OU gets no signals, which matches CalculeOuSignalsToAdd returning 0.
            if (this.mExternal.GlobalConfig.CommProtocol == MhiCommunicationProtocol.SUPERLINK2)
            {
                // Only the first instance of each measured quantity is enabled, and only outside
                // V4_COMP. The second, third and fourth instances always start disabled. This
                // matches GetActiveFromSignal.
                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_COMPRESSSOR_1_FREQ, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READ, true, true, false, adminV4, currentSlaveIndex);
                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_COMPRESSSOR_2_FREQ, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READ, true, true, false, false, currentSlaveIndex);

                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READ, true, true, false, adminV4, currentSlaveIndex);
                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READ, true, true, false, false, currentSlaveIndex);
                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READ, true, true, false, false, currentSlaveIndex);
                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READ, true, true, false, false, currentSlaveIndex);
                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READ, true, true, false, adminV4, currentSlaveIndex);
                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READ, true, true, false, false, currentSlaveIndex);
                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READ, true, true, false, false, currentSlaveIndex);
                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READ, true, true, false, false, currentSlaveIndex);
                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_TEMP, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READ, true, true, false, adminV4, currentSlaveIndex);
                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_DISCHARGE_PIPE_TEMP_1, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READ, true, true, false, adminV4, currentSlaveIndex);
                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_DISCHARGE_PIPE_TEMP_2, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READ, true, true, false, false, currentSlaveIndex);
                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_CRACNKCASE_1_TEMP, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READ, true, true, false, adminV4, currentSlaveIndex);
                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_CRACNKCASE_2_TEMP, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READ, true, true, false, false, currentSlaveIndex);

                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_COMPRESSOR_1_CURRENT, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READ, true, true, false, adminV4, currentSlaveIndex);
                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_COMPRESSOR_2_CURRENT, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READ, true, true, false, false, currentSlaveIndex);

                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_HIGH_PRESSURE, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READ, true, true, false, adminV4, currentSlaveIndex);
                // The last call does not increment, so exactly 19 IDs are used, starting at the
                // insertion point.
                CreateMHMBSObject(-1, unit.Index, SIG_MBS_MH_OU_LOW_PRESSURE, currentIdx, 16, 0, -1, (int)MbsReadWrite.READ, true, true, false, adminV4, currentSlaveIndex);
            }

            if (configID == -1)
            {
                currentIdx = mExternal.MhiObjects.Count;
            }
            else
            {
                currentIdx = configID;
            }

            if (this.mExternal.GlobalConfig.CommProtocol == MhiCommunicationProtocol.SUPERLINK2)
            {
                // For OU rows, the MH signal number is the same as SignalSpecIndex.
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_COMPRESSSOR_1_FREQ, SIG_MBS_MH_OU_COMPRESSSOR_1_FREQ);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_COMPRESSSOR_2_FREQ, SIG_MBS_MH_OU_COMPRESSSOR_2_FREQ);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP, SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP, 0, true);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP, SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP, 0, true);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP, SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP, 0, true);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP, SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP, 0, true);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP, SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP, 0, true);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP, SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP, 0, true);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP, SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP, 0, true);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP, SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP, 0, true);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_TEMP, SIG_MBS_MH_OU_TEMP, 0, true);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_DISCHARGE_PIPE_TEMP_1, SIG_MBS_MH_OU_DISCHARGE_PIPE_TEMP_1, 0, true);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_DISCHARGE_PIPE_TEMP_2, SIG_MBS_MH_OU_DISCHARGE_PIPE_TEMP_2, 0, true);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_CRACNKCASE_1_TEMP, SIG_MBS_MH_OU_CRACNKCASE_1_TEMP, 0, true);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_CRACNKCASE_2_TEMP, SIG_MBS_MH_OU_CRACNKCASE_2_TEMP, 0, true);

                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_COMPRESSOR_1_CURRENT, SIG_MBS_MH_OU_COMPRESSOR_1_CURRENT, 0, true);
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_COMPRESSOR_2_CURRENT, SIG_MBS_MH_OU_COMPRESSOR_2_CURRENT, 0, true);

                // The pressure rows use conversion 1, which divides by 10 in the
                // InitializeConversions table. The other OU rows use conversion 0.
                mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_HIGH_PRESSURE, SIG_MBS_MH_OU_HIGH_PRESSURE, 1, true);
                mExternal.CreateMhiObject(currentIdx, currentIdx, -1, unit.Index, false, true, true, SIG_MBS_MH_OU_LOW_PRESSURE, SIG_MBS_MH_OU_LOW_PRESSURE, 1, true);
            }

        }

        /// <summary>
        /// Removes every global row, found as MH rows with both unit indexes -1, from both lists,
        /// highest ConfigID first.
        /// </summary>
        private void DeleteGlobalSignals()
        {
            List<MhObject> _listToDelete;
            //Delete all
            _listToDelete = mExternal.MhiObjects.Where(x => x.IUIndex == -1 && x.OUIndex == -1).ToList();

            _listToDelete = _listToDelete.OrderByDescending(x => x.ConfigID).ToList();
            foreach (MhObject item in _listToDelete)
            {
                DeleteObject(item.ConfigID);
            }
        }

        /// <summary>
        /// Nothing is created if any global row already exists. InitializeGlobalSignals deletes
        /// them first, so that path always rebuilds them.
        /// </summary>
        public void CreateGlobalSignals()
        {
            if (mExternal.MhiObjects.Where(x => x.IUIndex == -1 && x.OUIndex == -1).ToList().Count == 0)
            {
                // Global rows always start at ConfigID 0, so the gap of six opened here starts at
                // 0 and every existing row moves up by six IDs.
                int localID = CalculteIdToInsertBroadcast();
                int signalsToAdd = GetSignalsToAddBroadcast();
                this.mInternal.IncrementIdxConfig(localID - 1, signalsToAdd);
                this.mExternal.IncrementIdxConfig(localID - 1, signalsToAdd);



                CreateGlobalSignalsWithParams(localID);
                this.mInternal.MbsObjects = this.mInternal.MbsObjects.OrderBy((MbsObject x) => x.ConfigID).ToList();
                this.mExternal.MhiObjects = this.mExternal.MhiObjects.OrderBy((MhObject x) => x.ConfigID).ToList();

            }
        }

        /// <summary>
        /// Creates the six global Modbus rows, at registers 2995 to 3000, and then the six global
        /// MH rows from the same start. They are fixed, virtual and general, and their default
        /// enabled state is true unless the address store returns otherwise.
        /// </summary>
        private void CreateGlobalSignalsWithParams(int position)
        {
            int currentIdx;
            if (position == -1)
            {
                currentIdx = mInternal.MbsObjects.Count;
            }
            else
            {
                currentIdx = position;
            }

            int currentSlaveIndex = -1;
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                // Global signals always go to slave position 0, the General slave, because
                // GetSlaveIndex returns 0 when given null.
                currentSlaveIndex = GetSlaveIndex(null);
            }

            // Generals
            CreateMHMBSObject(-1, -1, SIG_MBS_MH_ALL_STATUS, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READ, true, true, true, true, currentSlaveIndex);
            CreateMHMBSObject(-1, -1, SIG_MBS_MH_ALL_ONOFF, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READWRITE, true, true, true, true, currentSlaveIndex);
            CreateMHMBSObject(-1, -1, SIG_MBS_MH_ALL_MODE, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READWRITE, true, true, true, true, currentSlaveIndex);
            CreateMHMBSObject(-1, -1, SIG_MBS_MH_ALL_SETPOINT, currentIdx++, 16, 1, -1, (int)MbsReadWrite.READWRITE, true, true, true, true, currentSlaveIndex, 0);
            CreateMHMBSObject(-1, -1, SIG_MBS_MH_ALL_FANSPEED, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READWRITE, true, true, true, true, currentSlaveIndex);
            CreateMHMBSObject(-1, -1, SIG_MBS_MH_ALL_LOCK, currentIdx++, 16, 0, -1, (int)MbsReadWrite.READWRITE, true, true, true, true, currentSlaveIndex);

            // Externals
            if (position == -1)
            {
                currentIdx = mInternal.MbsObjects.Count;
            }
            else
            {
                currentIdx = position;
            }

            this.mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, -1, true, true, true, SIG_MBS_MH_ALL_STATUS, SIG_MBS_MH_ALL_STATUS);
            this.mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, -1, true, true, false, SIG_MBS_MH_ALL_ONOFF, SIG_MBS_MH_ALL_ONOFF);
            this.mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, -1, true, true, false, SIG_MBS_MH_ALL_MODE, SIG_MBS_MH_ALL_MODE);
            this.mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, -1, true, true, false, SIG_MBS_MH_ALL_SETPOINT, SIG_MBS_MH_ALL_SETPOINT, 0, true);
            this.mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, -1, true, true, false, SIG_MBS_MH_ALL_FANSPEED, SIG_MBS_MH_ALL_FANSPEED);
            this.mExternal.CreateMhiObject(currentIdx, currentIdx++, -1, -1, true, true, false, SIG_MBS_MH_ALL_LOCK, SIG_MBS_MH_ALL_LOCK);
        }

        /// <summary>
        /// Builds one Modbus row. The description is the signal name plus its value range, the
        /// address comes from GetAddressFromSignal, and the same idxConfigOffset is passed as the
        /// first two arguments of CreateMBSObject.
        /// </summary>
        private void CreateMHMBSObject(int unitIdx, int ouIndex, int idxSignal, int idxConfigOffset, int lenBits,
                                        int format, int bit, int readWrite, bool isFixed, bool isVirtual, bool isGeneral, bool enabled, int slaveIndex, int conversionID = -1, bool conversionInverted = false)
        {
            // A stored per-unit address or enabled state from AddressesStorer takes priority over
            // the default enabled flag.
            bool upgradedIsEnabled = AddressesStorer.GetActiveFromUnit(enabled, idxSignal, unitIdx, ouIndex, JalvirixMH.NO_PORT);


            mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset, GetSignalName(unitIdx, ouIndex, idxSignal)
                                      + " " + GetAllowedValues(unitIdx, ouIndex, idxSignal),
                                      upgradedIsEnabled, lenBits, format, GetAddressFromSignal(idxSignal, unitIdx, ouIndex, slaveIndex), bit,
                                      readWrite, isFixed, isVirtual, isGeneral, conversionID, conversionInverted, slaveIndex);

        }

        /// <summary>
        /// This gives the default enabled state for each signal under the current address mode.
        /// Signal indexes that are not listed default to true.
        /// </summary>
        private bool GetActiveFromSignal(int signalIndex, int unitIdx, int ouIndex)
        {
            if (unitIdx == -1 && ouIndex == -1)
            {
                switch (signalIndex)
                {
                    case SIG_MBS_MH_ALL_STATUS:
                    case SIG_MBS_MH_ALL_ONOFF:
                    case SIG_MBS_MH_ALL_MODE:
                    case SIG_MBS_MH_ALL_SETPOINT:
                    case SIG_MBS_MH_ALL_FANSPEED:
                    case SIG_MBS_MH_ALL_LOCK:
                        return true;
                }
            }
            else if (ouIndex != -1)
            {
                switch (signalIndex)
                {
                    case SIG_MBS_MH_OU_COMPRESSSOR_1_FREQ:
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP:
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP:
                    case SIG_MBS_MH_OU_TEMP:
                    case SIG_MBS_MH_OU_DISCHARGE_PIPE_TEMP_1:
                    case SIG_MBS_MH_OU_CRACNKCASE_1_TEMP:
                    case SIG_MBS_MH_OU_COMPRESSOR_1_CURRENT:
                    case SIG_MBS_MH_OU_HIGH_PRESSURE:
                    case SIG_MBS_MH_OU_LOW_PRESSURE:
                        // For example, the first compressor frequency is disabled under V4_COMP
                        // and enabled in every other address mode.
                        return !(this.mInternal.AddressMode == MbsAddressMode.V4_COMP);

                    case SIG_MBS_MH_OU_COMPRESSSOR_2_FREQ:
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP:
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP:
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP:
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP:
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP:
                    case SIG_MBS_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP:
                    case SIG_MBS_MH_OU_DISCHARGE_PIPE_TEMP_2:
                    case SIG_MBS_MH_OU_CRACNKCASE_2_TEMP:
                    case SIG_MBS_MH_OU_COMPRESSOR_2_CURRENT:
                        // Second and later instances of a measured quantity are disabled in every
                        // address mode.
                        return false;
                }
            }
            else
            {
                switch (signalIndex)
                {
                    case SIG_MBS_MH_IU_STATUS:
                    case SIG_MBS_MH_IU_ONOFF:
                    case SIG_MBS_MH_IU_MODE:
                    case SIG_MBS_MH_IU_SETPOINT:
                    case SIG_MBS_MH_IU_FANSPEED:
                    case SIG_MBS_MH_IU_LOCK:
                    case SIG_MBS_MH_IU_VANE_POSITION:
                    case SIG_MBS_MH_IU_ROOM_TEMP:
                    case SIG_MBS_MH_IU_FILTER_SIGN_STATUS:
                    case SIG_MBS_MH_IU_ERROR_CODE:
                    case SIG_MBS_MH_IU_COMPRESSOR_STATUS:
                    case SIG_MBS_MH_IU_FILTER_SIGN_RESET:
                    case SIG_MBS_MH_IU_RC_ERROR_RESET:
                    case SIG_MBS_MH_IU_THERMO_ONOFF:
                        return true;

                    case SIG_MBS_MH_IU_EXP_VALVE_STATUS:
                    case SIG_MBS_MH_IU_DECISION_FREQ_STATUS:
                    case SIG_MBS_MH_IU_DEMAND_FREQ_STATUS:
                    case SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP:
                    case SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP:
                    case SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP:
                        return !(this.mInternal.AddressMode == MbsAddressMode.V4_COMP);

                    case SIG_MBS_MH_IU_CONS_YESTERDAY:
                    case SIG_MBS_MH_IU_CONS_TODAY:
                    case SIG_MBS_MH_IU_CONS_TOTAL:
                    case SIG_MBS_MH_IU_CONS_YESTERDAY_HEAT:
                    case SIG_MBS_MH_IU_CONS_TODAY_HEAT:
                    case SIG_MBS_MH_IU_CONS_TOTAL_HEAT:
                    case SIG_MBS_MH_IU_CONS_YESTERDAY_COOL:
                    case SIG_MBS_MH_IU_CONS_TODAY_COOL:
                    case SIG_MBS_MH_IU_CONS_TOTAL_COOL:
                        return true;
                }
            }
            return true;
        }

        /// <summary>
        /// In single-slave mode (slaveIndex -1), addresses are spread across one register map.
        /// Globals use 2995 to 3000. OUs start at 4000, 20 registers apart. IUs are packed from 1,
        /// 20 registers apart. In multi-slave mode each unit has its own slave, so addresses
        /// restart at signalIndex + 1.
        /// </summary>
        private int GetAddressFromSignal(int signalIndex, int unitIdx, int ouIndex, int slaveIndex)
        {
            // retAddress starts at 0, which is what a global or OU signal index not handled below
            // returns.
            int retAddress = 0;
            if (unitIdx == -1 && ouIndex == -1)
            {
                // ADDRESS GLOBAL

                switch (signalIndex)
                {
                    case SIG_MBS_MH_ALL_STATUS:
                        return 2995;
                    case SIG_MBS_MH_ALL_ONOFF:
                        return 2996;
                    case SIG_MBS_MH_ALL_MODE:
                        return 2997;
                    case SIG_MBS_MH_ALL_SETPOINT:
                        return 2998;
                    case SIG_MBS_MH_ALL_FANSPEED:
                        return 2999;
                    case SIG_MBS_MH_ALL_LOCK:
                        return 3000;
                }
            }
            else if (ouIndex != -1)
            {
                // ADDRESS OU
                if (signalIndex >= 0 && signalIndex <= SIG_MBS_MH_OU_LOW_PRESSURE)
                {
                    if (slaveIndex == -1)
                    {
                        // For example, OU 2 with signal 3 gets 2 * 20 + 4000 + 3 + 1 = 4044.
                        return ouIndex * SIG_MBS_MH_IU_CONS_YESTERDAY + 4000 + signalIndex + 1;
                    }
                    else
                    {
                        return signalIndex + 1;
                    }
                }
            }
            else
            {
                // ADDRESS IU

                switch (signalIndex)
                {
                    // Every non-consumption IU signal gets signalIndex + 1 as its offset, so
                    // STATUS is 1 and THERMO_ONOFF is 14.
                    case SIG_MBS_MH_IU_STATUS:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_ONOFF:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_MODE:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_SETPOINT:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_FANSPEED:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_LOCK:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_VANE_POSITION:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_ROOM_TEMP:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_FILTER_SIGN_STATUS:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_ERROR_CODE:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_COMPRESSOR_STATUS:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_FILTER_SIGN_RESET:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_RC_ERROR_RESET:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_THERMO_ONOFF:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_EXP_VALVE_STATUS:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_DECISION_FREQ_STATUS:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_DEMAND_FREQ_STATUS:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP:
                        retAddress = signalIndex + 1;
                        break;

                    case SIG_MBS_MH_IU_CONS_YESTERDAY:
                        // Consumption values are 32-bit and take two registers each, so their
                        // offsets step by 2: 1, 3, 5 and so on up to 17.
                        if (slaveIndex == -1) { retAddress = 6000 + 1; }
                        else { retAddress = 0 + 1; }
                        break;

                    case SIG_MBS_MH_IU_CONS_TODAY:
                        if (slaveIndex == -1) { retAddress = 6000 + 3; }
                        else { retAddress = 0 + 3; }
                        break;

                    case SIG_MBS_MH_IU_CONS_TOTAL:
                        if (slaveIndex == -1) { retAddress = 6000 + 5; }
                        else { retAddress = 0 + 5; }
                        break;

                    case SIG_MBS_MH_IU_CONS_YESTERDAY_HEAT:
                        if (slaveIndex == -1) { retAddress = 6000 + 7; }
                        else { retAddress = 0 + 7; }
                        break;

                    case SIG_MBS_MH_IU_CONS_TODAY_HEAT:
                        if (slaveIndex == -1) { retAddress = 6000 + 9; }
                        else { retAddress = 0 + 9; }
                        break;

                    case SIG_MBS_MH_IU_CONS_TOTAL_HEAT:
                        if (slaveIndex == -1) { retAddress = 6000 + 11; }
                        else { retAddress = 0 + 11; }
                        break;

                    case SIG_MBS_MH_IU_CONS_YESTERDAY_COOL:
                        if (slaveIndex == -1) { retAddress = 6000 + 13; }
                        else { retAddress = 0 + 13; }
                        break;

                    case SIG_MBS_MH_IU_CONS_TODAY_COOL:
                        if (slaveIndex == -1) { retAddress = 6000 + 15; }
                        else { retAddress = 0 + 15; }
                        break;

                    case SIG_MBS_MH_IU_CONS_TOTAL_COOL:
                        if (slaveIndex == -1) { retAddress = 6000 + 17; }
                        else { retAddress = 0 + 17; }
                        break;
                }

                // ADDRESS IU
                if (slaveIndex == -1)
                {
                    // For example, IU 3 ROOM_TEMP (index 7) gets 3 * 20 + 8 = 68. For consumption,
                    // retAddress already includes 6000, so IU 3 CONS_TODAY gets 60 + 6003 = 6063.
                    return unitIdx * SIG_MBS_MH_IU_CONS_YESTERDAY + retAddress;
                }
                else
                {
                    // In multi-slave mode each non-consumption signal gets signalIndex + 1. The
                    // consumption offsets calculated above are placed after those signals, so
                    // CONS_YESTERDAY gets 21 and CONS_TODAY gets 23.
                    if (signalIndex >= SIG_MBS_MH_IU_CONS_YESTERDAY)
                    {
                        return SIG_MBS_MH_IU_CONS_YESTERDAY + retAddress;
                    }
                    return signalIndex + 1;
                }
            }

            return retAddress;
        }

        /// <summary>
        /// The new unit's rows go right after the last row of any lower-numbered unit. If no such
        /// row exists, they go right after the 6 global rows, at ConfigID 6.
        /// </summary>
        private int CalculteIdToInsert(int selectedUnit, bool isIndoor)
        {
            List<MhObject> selection;
            if (isIndoor)
            {
                // For indoor units the filter also matches OU and global rows, which have IUIndex
                // -1, so IU rows always come after all OU rows.
                selection = mExternal.MhiObjects.Where(x => x.IUIndex < selectedUnit).ToList();
            }
            else
            {
                // For OUs only OU rows of lower-numbered units count; global rows fail the OUIndex
                // test and IU rows the IUIndex test. For example, if OU 0's 19 rows occupy IDs 6
                // to 24, OU 1 gets 25.
                selection = mExternal.MhiObjects.Where(x => x.IUIndex == -1 && x.OUIndex != -1 && x.OUIndex < selectedUnit).ToList();
            }

            if (selection.Count == 0)
            {
                return GetSignalsToAddBroadcast();
            }
            else
            {

                // The row with the highest ConfigID among the earlier rows sets the insertion
                // point, one ID after it.
                return selection.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
            }

        }

        /// <summary>
        /// Reserves CalculeOuSignalsToAdd IDs at the insertion point, builds the rows there, and
        /// sorts both lists by ConfigID again, in the same way as CreateUnitSignals. Outside
        /// SUPERLINK2 the reservation is 0 and no rows are built.
        /// </summary>
        public void CreateOUSignals(MhUnit unit)
        {
            int signalNumb = CalculeOuSignalsToAdd();
            int localID = CalculteIdToInsert(unit.Index, false);
            this.mInternal.IncrementIdxConfig(localID - 1, signalNumb);
            this.mExternal.IncrementIdxConfig(localID - 1, signalNumb);

            CreateOUSignals(unit, localID);

            this.mInternal.MbsObjects = this.mInternal.MbsObjects.OrderBy((MbsObject x) => x.ConfigID).ToList();
            this.mExternal.MhiObjects = this.mExternal.MhiObjects.OrderBy((MhObject x) => x.ConfigID).ToList();
        }

        /// <summary>
        /// 19 is the number of rows the private overload creates, one for each OU index from 0 to
        /// SIG_MBS_MH_OU_LOW_PRESSURE.
        /// </summary>
        private int CalculeOuSignalsToAdd()
        {
            if (this.mExternal.GlobalConfig.CommProtocol == MhiCommunicationProtocol.SUPERLINK2)
            {
                return 19;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Global rows always go first, at ConfigID 0.
        /// </summary>
        private int CalculteIdToInsertBroadcast()
        {
            return 0;
        }

        #endregion

        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            var newFunct = (QuameTix.Common_classes.Models.Consumption.ConsumptionFunction)sender;

            // Signals are rebuilt only when enablement, signal mode or units change. Other
            // consumption settings are stored without rebuilding.
            var equals = this.mExternal.ConsumptionFunc.Enabled == newFunct.Enabled && this.mExternal.ConsumptionFunc.SignalMode == newFunct.SignalMode && this.mExternal.ConsumptionFunc.Units == newFunct.Units;

            // A new ConsumptionFunction built from the sender is stored rather than the sender
            // itself.
            this.mExternal.ConsumptionFunc = new QuameTix.Common_classes.Models.Consumption.ConsumptionFunction((QuameTix.Common_classes.Models.Consumption.ConsumptionFunction)sender);

            if (!equals)
            {
                // The rebuild runs after the new settings are stored, because the row builders and
                // GetSignalsToAddIndoor read ConsumptionFunc.
                InitializeAndRestore();
            }
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Stores an edited unit without touching rows, slaves or the grid; only a save is
        /// requested, and nothing happens at all when the unit is unchanged.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs myEvents = (MyEventArgs)e;
            MhUnit newUnit = new MhUnit((MhUnit)sender);
            int oldIdx = (int)myEvents.Args[0];
            bool isIU = (bool)myEvents.Args[1];

            if (isIU)
            {
                //If is the same, dont check
                if (JalvirixMH.MHUnitsEqual(newUnit, mExternal.IndoorUnitList[oldIdx]))
                {
                    return;
                }

                this.mExternal.IndoorUnitList[oldIdx] = newUnit;
            }
            else
            {
                //If is the same, dont check
                if (JalvirixMH.MHUnitsEqual(newUnit, mExternal.OutdoorUnitList[oldIdx]))
                {
                    return;
                }
                mExternal.OutdoorUnitList[oldIdx] = newUnit;
            }
            UpdateNeedSave(string.Empty, e);
        }

        /// <summary>
        /// Selects by one index only: an IU's rows by IUIndex, an OU's rows by OUIndex. Rows are
        /// removed highest ConfigID first, as in InitializeUnits.
        /// </summary>
        private void DeleteUnitSignals(MhUnit unit, bool isIndoor)
        {
            int unitIndex = unit.Index;

            List<MhObject> selection;
            if (isIndoor)
            {
                selection = mExternal.MhiObjects.Where(x => x.IUIndex == unitIndex).ToList();
            }
            else
            {
                selection = mExternal.MhiObjects.Where(x => x.OUIndex == unitIndex).ToList();
            }

            var orderedList = selection.OrderByDescending(x => x.ConfigID).ToList();
            foreach (var obj in orderedList)
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// Six global rows, indexes 0 to SIG_MBS_MH_ALL_LOCK.
        /// </summary>
        private int GetSignalsToAddBroadcast()
        {
            return SIG_MBS_MH_ALL_LOCK + 1;
        }

        /// <summary>
        /// A border is drawn where the unit changes between two rows, comparing both IU and OU
        /// indexes, for example between the last global row and the first OU row. Any exception is
        /// logged and gives no border.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // Reaching the end of the list means no border is drawn below the last row.
                if (objIndex == mExternal.MhiObjects.Count)
                {
                    return false;
                }
                else if ((mExternal.MhiObjects[objIndex].IUIndex != mExternal.MhiObjects[lastIndex].IUIndex) || (mExternal.MhiObjects[objIndex].OUIndex != mExternal.MhiObjects[lastIndex].OUIndex))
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
            return this.mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            return this.mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
        }

        /// <summary>
        /// Grid columns are split the same way as in ColumnAllowMultiChange, but the MH side gets
        /// an index relative to its own first column; for example, grid column ColumnsCount + 2
        /// becomes 2. Columns beyond both sides are accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, Object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation rowValidation;

            if (colIndex < this.mInternal.ColumnsCount)
            {
                return this.mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out rowValidation);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + this.mExternal.ColumnsCount)
            {
                return this.mExternal.CheckAllowedValue(colIndex - this.mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out rowValidation);
            }

            return true;
        }


        /// <summary>
        /// objCfgId is used as a position in both lists, so it must match the row's ConfigID.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.MhiObjects[objCfgId]) && mInternal.MbsObjects[objCfgId].IsEnabled;
            }
            else {
                row.Visible = true;
            }
        }

        public override Form GetExternalForm()
        {
            return this.mExternal.GetMyForm();
        }

        public override Form GetInternalForm()
        {
            return this.mInternal.GetMyForm();
        }


        /// <summary>
        /// The user's enabled flag and address are carried over to the matching new row, matched by
        /// IU, OU, SignalSpecIndex and SignalIndex. The external row's position is used as the
        /// Modbus row's index, which relies on both lists being aligned by ConfigID. Any other user
        /// settings are lost.
        /// </summary>
        private void RestoreUserConfig(List<MbsObject> _userMBSObjects, List<MhObject> _userMHIObjects)
        {
            // The two saved lists are walked by the same index, so they must have the same length
            // and hold matching rows at each position.
            for (int i = 0; i < _userMBSObjects.Count; i++)
            {

                //Buscamos cuál era el objeto del usario
                MhObject userMhiObject = _userMHIObjects[i];


                //Buscamos dónde está este objeto en la lista de nuevos objetos (por si eran diferentes)
                int nuevaPosicionMhiObject = mExternal.MhiObjects.FindIndex(x => x.IUIndex == userMhiObject.IUIndex && x.OUIndex == userMhiObject.OUIndex && x.SignalSpecIndex == userMhiObject.SignalSpecIndex && x.SignalIndex == userMhiObject.SignalIndex);
                if (nuevaPosicionMhiObject != -1)
                {
                    //Guardamos el objeto mbs preconfigurado y le ponemos los parámetros guardados
                    //SOLO SI EL OBJETO EXISTE

                    MbsObject newMbsObject = new MbsObject(mInternal.MbsObjects[nuevaPosicionMhiObject]);

                    newMbsObject.IsEnabled = _userMBSObjects[i].IsEnabled;
                    newMbsObject.Address = _userMBSObjects[i].Address;

                    mInternal.MbsObjects[nuevaPosicionMhiObject] = newMbsObject;
                }
                else
                {
                    //Si el objeto que tenía el usuario "NO EXISTE", no hay que hacer nada.
                }
            }
        }

        private void InitializeMbSlaves()
        {
            // Slave 0 is always "General". It is followed by one slave per enabled IU, then one
            // per enabled OU when OU monitoring is on. Names use the 1-based unit number, for
            // example Index 0 becomes "IU1".
            mInternal.MbSlavesArray = new List<MBSlave>();
            mInternal.CreateMbSlave(0, "General");
            int index = 1;
            foreach (MhUnit unit in mExternal.IndoorUnitList.Where(x => x.Enabled).ToList())
            {
                // Slave positions follow the enabled order, so InitializeMbSlaves must run again
                // whenever a unit is enabled or disabled.
                mInternal.CreateMbSlave(index, "IU" + (unit.Index + 1));
                index++;
            }

            if (mExternal.GlobalConfig.MonitoringOU)
            {
                foreach (MhUnit unit in mExternal.OutdoorUnitList.Where(x => x.Enabled).ToList())
                {
                    mInternal.CreateMbSlave(index, "OU" + (unit.Index + 1));
                    index++;
                }
            }
        }

        /// <summary>
        /// Operation IDs 0 to 3 are the values that CreateMHMBSObject and CreateMhiObject pass as
        /// conversion IDs, so their positions in this list must not change.
        /// </summary>
        public void InitializeConversions()
        {
            // Filters are cleared as well and none are added back, so any filters in the project
            // are dropped when signals are recreated.
            this.mOperations.Clear();
            this.mFilters.Clear();

            this.mOperations.Add(JalvirixConversion.CreateConversion(0, Enums.ConversionType.ARITH, -1, 1, 0, 0));
            this.mOperations.Add(JalvirixConversion.CreateConversion(1, Enums.ConversionType.ARITH, -1, 10, 0, 0));
            this.mOperations.Add(JalvirixConversion.CreateConversion(2, Enums.ConversionType.ARITH, 3, 1, 0, 0));
            this.mOperations.Add(JalvirixConversion.CreateConversion(3, Enums.ConversionType.ARITH, -3, 1, 0, 0));

        }

        public override int[] GetInternalIdxToHide()
        {
            return new int[] { 8 };
        }

        /// <summary>
        /// Consumption counter reset is offered only when consumption is enabled and restarting is
        /// allowed in its settings.
        /// </summary>
        internal override bool GetEnabledResetConsumptions() {
            return mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.EnableRestartConsumption;
        }

        /// <summary>
        /// SuperLink is turned off, on both the form and the MH side, only for devices reporting an
        /// MHAC: protocol version below 1.0.6.0. Devices with another non-empty protocol string
        /// leave the setting as it is, while no device or an empty string turns it on. frmInternal
        /// is not read, and the form may be null.
        /// </summary>
        public override void ApplyRestrictions(Control frmInternal, Control frmExternal, DiscoveredDevice device)
        {
            
            frmExternalMH frmEM = (frmExternalMH)frmExternal;
            if (device != null && !string.IsNullOrEmpty(device.ExtProtocolVersion))
            {
                if (device.ExtProtocolVersion.Contains("MHAC:"))
                {
                    if (new Version(device.ExtProtocolVersion.Replace("MHAC:", "")) < new Version("1.0.6.0"))
                    {
                        frmEM?.SetSuperLinkEnabled(false, true);
                        this.mExternal.SuperLinkIEnabled = false;
                    }
                    else
                    {
                        frmEM?.SetSuperLinkEnabled(true, true);
                        this.mExternal.SuperLinkIEnabled = true;
                    }
                }
            }
            else
            {
                frmEM?.SetSuperLinkEnabled(true, true);
                this.mExternal.SuperLinkIEnabled = true;
            }
        }

        public override bool CheckBWCompatibility(DiscoveredDevice connectedDevice)
        {
            try
            {
                if (new Version(connectedDevice.AppVersion) < new Version("1.0.2.0"))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to execute CheckBWCompatibility: Error -> " + ex.Message, 0);
                return true;
            }
        }

        /// <summary>
        /// These capability flags are fixed for this project. The image path is null, and a single
        /// information line is shown.
        /// </summary>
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

        /// <summary>
        /// The licence and order code lists both come from the MH side; isDualTemplate is not read.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return this.mExternal.GetAvailableLicense;
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return this.mExternal.GetAvailableOrderCode;
        }

        #endregion
    }

}
