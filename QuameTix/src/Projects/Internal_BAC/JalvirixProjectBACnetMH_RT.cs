/*
 * Configures a project that pairs a BACnet server protocol (mInternal) with an MH protocol
 * (mExternal) and keeps their object lists parallel: mInternal.BacObjects[i] and
 * mExternal.MhiObjects[i] describe the same signal, and ConfigID equals list position. Signals are
 * generated rather than typed in. Broadcast objects sit at ConfigIDs 0..5, and OU and IU blocks
 * are inserted by shifting ConfigIDs and re-sorting both lists; names, instances and allowed-value
 * texts come from tables in this class. Events from the configuration forms go to handlers that
 * rebuild signals and then request a grid refresh and a save. PreXBLActions builds export lists
 * and cross-links ExternalIDs, and PostXBLActions restores ConfigID order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Enums;
using QuameTix.Protocols;
using QuameTix.Protocols.BAC;
using QuameTix.Protocols.BAC.Internal;
using QuameTix.Protocols.BI;
using QuameTix.Protocols.MB.External;
using QuameTix.Protocols.MH;
using QuameTix.JalvirixUtils;
using SelroTor;
using QuameTix.Protocols.MB;

namespace QuameTix.Projects.Internal_BAC
{
    public class JalvirixProjectBACnetMH_RT : IntesisProject
    {
        #region Signals

        // Broadcast
        private const int SIG_BAC_MH_ALL_STATUS = 0;
        /// <summary>
        /// Broadcast signal indexes 0..5, used as SignalSpecIndex for objects whose IU and OU
        /// indexes are both -1. GetSignalsToAddBroadcast's 6 is the size of this group.
        /// </summary>
        private const int SIG_BAC_MH_ALL_ONOFF = 1;
        private const int SIG_BAC_MH_ALL_MODE = 2;
        private const int SIG_BAC_MH_ALL_SETPOINT = 3;
        private const int SIG_BAC_MH_ALL_FANSPEED = 4;
        private const int SIG_BAC_MH_ALL_LOCK = 5;

        // OUs
        private const int SIG_BAC_MH_OU_COMPRESSSOR_1_FREQ = 0;
        /// <summary>
        /// OU signal indexes 0..18. They serve as both signal indexes of OU objects and as the
        /// per-OU instance offset, and CalculeOuSignalsToAdd counts them as LOW_PRESSURE + 1 = 19.
        /// </summary>
        private const int SIG_BAC_MH_OU_COMPRESSSOR_2_FREQ = 1;
        private const int SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP = 2;
        private const int SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP = 3;
        private const int SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP = 4;
        private const int SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP = 5;
        private const int SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP = 6;
        private const int SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP = 7;
        private const int SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP = 8;
        private const int SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP = 9;
        private const int SIG_BAC_MH_OU_TEMP = 10;
        private const int SIG_BAC_MH_OU_DISCHARGE_PIPE_TEMP_1 = 11;
        private const int SIG_BAC_MH_OU_DISCHARGE_PIPE_TEMP_2 = 12;
        private const int SIG_BAC_MH_OU_CRACNKCASE_1_TEMP = 13;
        private const int SIG_BAC_MH_OU_CRACNKCASE_2_TEMP = 14;
        private const int SIG_BAC_MH_OU_COMPRESSOR_1_CURRENT = 15;
        private const int SIG_BAC_MH_OU_COMPRESSOR_2_CURRENT = 16;
        private const int SIG_BAC_MH_OU_HIGH_PRESSURE = 17;
        private const int SIG_BAC_MH_OU_LOW_PRESSURE = 18;

        //IUs
        private const int SIG_BAC_MH_IU_STATUS = 0;
        /// <summary>
        /// IU signal indexes 0..34. Their order matters beyond naming: GetSignalsToAdd returns some
        /// of these values as block sizes, so inserting a signal in the middle would change how
        /// many ConfigIDs each IU reserves.
        /// </summary>
        private const int SIG_BAC_MH_IU_ONOFF_S = 1;
        private const int SIG_BAC_MH_IU_ONOFF_C = 2;
        private const int SIG_BAC_MH_IU_OPMODE_S = 3;
        private const int SIG_BAC_MH_IU_OPMODE_C = 4;
        private const int SIG_BAC_MH_IU_TEMP_SP_S = 5;
        private const int SIG_BAC_MH_IU_TEMP_SP_C = 6;
        private const int SIG_BAC_MH_IU_FANSPEED_S = 7;
        private const int SIG_BAC_MH_IU_FANSPEED_C = 8;
        private const int SIG_BAC_MH_IU_LOCK_S = 9;
        private const int SIG_BAC_MH_IU_LOCK_C = 10;
        private const int SIG_BAC_MH_IU_VANE_POS_S = 11;
        private const int SIG_BAC_MH_IU_VANE_POS_C = 12;
        private const int SIG_BAC_MH_IU_ROOM_TEMP = 13;
        private const int SIG_BAC_MH_IU_FILTER_SIGN_S = 14;
        private const int SIG_BAC_MH_IU_UNIT_ERROR_S = 15;
        private const int SIG_BAC_MH_IU_COMPRESSOR_S = 16;
        private const int SIG_BAC_MH_IU_FILTER_RESET_C = 17;
        private const int SIG_BAC_MH_IU_RC_ERROR_RESET_C = 18;
        private const int SIG_BAC_MH_IU_THERMO_ONOFF_S = 19;
        private const int SIG_BAC_MH_IU_EXP_VALVE_S = 20;
        private const int SIG_BAC_MH_IU_DECISION_FREQ_S = 21;
        private const int SIG_BAC_MH_IU_DEMAND_FREQ_S = 22;
        private const int SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP_S = 23;
        private const int SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP_S = 24;
        private const int SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP_S = 25;
        private const int SIG_BAC_MH_IU_CONS_YESTERDAY = 26;
        private const int SIG_BAC_MH_IU_CONS_TODAY = 27;
        private const int SIG_BAC_MH_IU_CONS_TOTAL = 28;
        private const int SIG_BAC_MH_IU_CONS_YESTERDAY_HEAT = 29;
        private const int SIG_BAC_MH_IU_CONS_TODAY_HEAT = 30;
        private const int SIG_BAC_MH_IU_CONS_TOTAL_HEAT = 31;
        private const int SIG_BAC_MH_IU_CONS_YESTERDAY_COOL = 32;
        private const int SIG_BAC_MH_IU_CONS_TODAY_COOL = 33;
        private const int SIG_BAC_MH_IU_CONS_TOTAL_COOL = 34;
        #endregion
        /// <summary>
        /// Extra meter protocols for consumption. PreXBLActions creates one of them according to
        /// the consumption input mode, and CreateExtraXBLNode and CreateConversionsTable read it.
        /// Both are null until the first PreXBLActions creates one.
        /// </summary>
        private ExternalBinaryInputs mExtraBI;
        private ExternalMbm mExtraMBM;

        /// <summary>
        /// mInternal's BacObjects and mExternal's MhiObjects are the two index-parallel halves of
        /// every signal row.
        /// </summary>
        public InternalBacNet mInternal { get; set; }
        public ExternalMH mExternal { get; set; }

        /// <summary>
        /// Host-facing events. The private handlers further down raise them with an empty-string
        /// sender, except single-cell updates, which pass a CellModificationModel.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;
        public override event EventHandler UpdateThisSignalGridView;
        public override event EventHandler UpdateNeedSave;
        public override event EventHandler StopUpdateSignalsGridView;

        public override AppId ApplicationID => AppId.MH_AC_BAC;
        public override PlatformGw Platform => PlatformGw.RT_AIR;

        public const int MAX_LENGTH_STATETEXT = 24;
        public const int MAX_LENGTH_STRING = 32;
        public const int MAX_LENGTH_PWD = 20;

        /// <summary>
        /// Communication object handed in by InitializeExternalComms and passed on to the external
        /// form options. It is null until that call.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// The internal protocol's grid and save events are wired to this project's forwarders
        /// before anything can raise them. The external side starts with SuperLinkI disabled, and
        /// OEM code 0 is registered.
        /// </summary>
        public JalvirixProjectBACnetMH_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true) : base(_internal, _external, initializeForm)
        {
            // AddressesStorer holds user-edited instances and Active flags per signal.
            // CreateMHBACObject and GetBACInstanceFromMHUnit consult it whenever objects are
            // regenerated.
            AddressesStorer = new StoredHvacAddresses();
            mInternal = new InternalBacNet(initializeForm);
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.UpdateNeedSave += UpdateNeedSaveProtocol;
            mInternal.UpdateSignalsGridView += UpdateSignals;
            mExternal = new ExternalMH(initializeForm);
            mExternal.SuperLinkIEnabled = false;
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

        public override void ParseInternalProtocol(System.Xml.XmlNode node)
        {
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(System.Xml.XmlNode node)
        {
            mExternal.ParseProtocolXML(node);
        }

        public override System.Xml.XmlElement GetInternalXMLNode(ref System.Xml.XmlElement node, System.Xml.XmlDocument xDoc)
        {
            return mInternal.GetXMLProtocol(node, xDoc);
        }

        public override System.Xml.XmlElement GetExternalXMLNode(ref System.Xml.XmlElement node, System.Xml.XmlDocument xDoc)
        {
            return mExternal.GetXMLProtocol(node, xDoc);
        }

        //Create XBL nodes
        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// BI goes to the binary-input object. Every other value is handled by mExtraMBM, so this
        /// depends on PreXBLActions having built the matching extra object first.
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
        /// Builds the export view of the project. It resets the link table and extra protocol,
        /// marks consumption meters, builds enabled BACnet and MH lists from active objects, and
        /// links their ExternalIDs both ways. It then prepares the extra meter structures and
        /// conversions and finally replaces each BACnet ExternalID with the MH address built from
        /// unit and signal. Any exception is logged and reported with a fixed message, returning
        /// false.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // Resetting ExternalExtraProtocol first means a project with consumption disabled
                // exports with no extra protocol, even after an earlier export that used one.
                ProjectLinkTable.ClearTable();
                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;
                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                    //extra
                    mExtraBI = new ExternalBinaryInputs();
                    mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();
                    var meterIdx = 0;
                    //Check enabled meters
                    foreach (var meter in mExternal.ConsumptionFunc.Meters)
                    {
                        // A meter counts as enabled only when some assignment references its index
                        // and has at least one unit. Meter position is used as the index.
                        if (mExternal.ConsumptionFunc.Assignments.Any(x => x.MeterIndex == meterIdx && x.UnitIdxs.Count > 0))
                        {
                            meter.Enabled = true;
                        }
                        else
                        {
                            meter.Enabled = false;
                        }
                        // Every meter is added to EnabledEnergyMeterList, disabled ones included;
                        // the Enabled flag just set is what tells them apart.
                        mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(meter));
                        meterIdx++;
                    }
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == 0)
                {
                    // The Modbus branch marks meters the same way but builds no meter list here.
                    // InitializeExtraMBMStructure fills mExtraMBM further down.
                    ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                    mExtraMBM = new ExternalMbm(Internal_Protocol.MBS);
                    mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
                    var meterIdx = 0;
                    //Check enabled meters
                    foreach (var meter in mExternal.ConsumptionFunc.Meters)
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

                // All enabled lists are rebuilt from empty on each export, so repeated exports do
                // not accumulate objects. IdxCommErr -1 stands for no communication-error object
                // found.
                mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
                mInternal.ErrorSignals = new List<BACNetSrvObject>();
                mExternal.EnabledIUList = new List<MhUnit>();
                mExternal.EnabledOUList = new List<MhUnit>();

                mExternal.EnabledMhiObjects = new List<MhObject>();
                mExternal.IdxCommErr = -1;

                // Only active BACnet objects are exported, each together with the MH object at the
                // same index, which relies on the two lists being parallel. For example, with
                // objects 0..3 where only 1 and 3 are active, the enabled lists hold those two
                // with ExternalIDs 0 and 1.
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    if (mInternal.BacObjects[i].Active)
                    {
                        var newBacObject = new BACNetSrvObject(mInternal.BacObjects[i])
                        {
                            ExternalID = (short)mInternal.EnabledBacObjects.Count
                        };
                        mInternal.EnabledBacObjects.Add(newBacObject);
                        if (mInternal.AutoBacName)
                        {
                            // With automatic names the exported name is regenerated from the unit
                            // and signal, so it matches what the grid shows in that mode.
                            newBacObject.Name = GetBACNameFromIndex(mExternal.MhiObjects[i].IUIndex, mExternal.MhiObjects[i].OUIndex, mExternal.MhiObjects[i].SignalSpecIndex);
                        }
                        mExternal.EnabledMhiObjects.Add(mExternal.MhiObjects[i]);
                    }

                }
                // Each enabled BACnet object first receives its position in EnabledMhiObjects as
                // ExternalID. After sorting by ObjectID, that position is used to point the MH
                // object back at the BACnet object's new index.
                mInternal.EnabledBacObjects = mInternal.EnabledBacObjects.OrderBy(x => x.ObjectID).ToList();

                for (int i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                {
                    // Example: enabled objects A (ExternalID 0, ObjectID 20) and B (ExternalID 1,
                    // ObjectID 10) sort to B, A. EnabledMhiObjects[1].ExternalID then becomes 0,
                    // and EnabledMhiObjects[0].ExternalID becomes 1.
                    int externalId = mInternal.EnabledBacObjects[i].ExternalID;

                    // An ExternalID of -1 is skipped, leaving that MH object's ExternalID
                    // unchanged.
                    if (externalId != -1)
                    {
                        mExternal.EnabledMhiObjects[externalId].ExternalID = (short)i;
                    }
                }
                
                // The aux table order replaces the index set just above, so MH ExternalIDs end up
                // pointing into BacObjectIdTable.
                mInternal.FillBacOnbjectAuxTable();

                for (int z = 0; z < mInternal.BacObjectIdTable.Count; z++)
                {
                    int externalId = mInternal.BacObjectIdTable[z].ExternalID;

                    if (externalId != -1)
                    {
                        mExternal.EnabledMhiObjects[externalId].ExternalID = (short)z;
                    }
                }

                if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    mExternal.InitializeExtraBIStructure(ref mExtraBI);
                }
                else if (mExternal.ConsumptionFunc.Enabled && mExternal.ConsumptionFunc.InputMode == 0)
                {
                    // InputMode 0 selects the Modbus meter path, while BINARY_INPUTS selects the
                    // binary-input path. In both cases nothing is added when consumption is
                    // disabled.
                    mExternal.InitializeExtraMBMStructure(ref mExtraMBM, 4);
                }

                // Conversions are built after the extra objects exist, because
                // CreateConversionsTable appends mExtraMBM's conversions when the Modbus path is
                // active.
                CreateConversionsTable();

                // The ConfigIDs are taken in ObjectID order, the order EnabledBacObjects now has.
                var configIDs = mInternal.EnabledBacObjects.Select(o => (int)o.ConfigID).ToList();
                //in this pre-processing stage, only fill basic data for each address (iu, signal index, ou)
                mExternal.MountUnitsArray(configIDs);
                for (var i = 0; i < mInternal.EnabledBacObjects.Count; i++)
                {
                    // Copies of both objects are worked on and the BACnet copy is written back at
                    // the end. thisBAC.ExternalID still holds the position in EnabledMhiObjects,
                    // because the loops above changed only MH ExternalIDs.
                    var thisBAC = new BACNetSrvObject(mInternal.EnabledBacObjects[i]);
                    var thisMHI = new MhObject(mExternal.EnabledMhiObjects[thisBAC.ExternalID]);

                    int relativeIUIndex = -1,
                        relativeOUIndex = -1;

                    // A relative index is computed only for the side the object belongs to, and
                    // the IU side is tried first. Broadcast objects keep both relative indexes at
                    // -1.
                    if (thisMHI.IUIndex != -1)
                    {
                        relativeIUIndex = JalvirixMH.GetRelativeIUIndex(thisMHI, mExternal.EnabledIUList);
                    }
                    else if (thisMHI.OUIndex != -1)
                    {
                        relativeOUIndex = JalvirixMH.GetRelativeOUIndex(thisMHI, mExternal.EnabledOUList);
                    }
                    // The general signal with SignalIndex 0 is recorded as the communication-error
                    // object, and IdxCommErr stays -1 if there is none.
                    if (thisBAC.IsGeneral && thisMHI.SignalIndex == 0)
                    {
                        // IdxCommErr takes the ExternalID the aux-table loop gave this MH object,
                        // so it indexes BacObjectIdTable.
                        mExternal.IdxCommErr = thisMHI.ExternalID;
                    }
                    // ExternalID is replaced last, after the MH objects have been mapped to BACnet
                    // indexes, because the earlier loops read it as a position in
                    // EnabledMhiObjects.
                    thisBAC.ExternalID = JalvirixMH.ConstructMHExternalID(thisMHI, relativeIUIndex, relativeOUIndex);
                    mInternal.EnabledBacObjects[i] = thisBAC;
                }

                // ProcIdGenerator is reset to 0 right before the alarm, fault and states tables
                // are created, so every export starts it from the same value.
                mInternal.ProcIdGenerator = 0;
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
        /// Rebuilds ActiveConversions from the current filters and operations: internal first, then
        /// external, then the Modbus meter object when that extra protocol is active, all appending
        /// to one list. ActiveMappings takes the remap tables made in InitializeConversions. Errors
        /// are only logged, so PreXBLActions carries on with whatever was appended.
        /// </summary>
        private void CreateConversionsTable()
        {
            try
            {
                ActiveConversions = new List<Conversion>();
                ActiveMappings = mRemappings;

                mInternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                mExternal.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                if(ExternalExtraProtocol == ExternalExtra_Protocol.MBM)
                {
                    mExtraMBM.CreateConversionsTable(mFilters, mOperations, ActiveConversions);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        /// <summary>
        /// Runs after export. Any exception is logged and reported with a fixed message, returning
        /// false.
        /// </summary>
        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // The internal list is re-sorted by ConfigID after export, so list index matches
                // ConfigID again for editing.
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
        /// The internal check runs first and the method stops at its first failure, so messageError
        /// always comes from the side that failed.
        /// </summary>
        public override bool CheckProjectAfterXblActions(out string messageError)
        {
            if (!mInternal.CheckObjectsAfterXblActions(out messageError))
                return false;
            if (!mExternal.CheckObjectsAfterXblActions(out messageError))
                return false;

            return true;
        }
        public override bool UpdateProjectParametersFromXBL(List<XblElement> xblInfo)
        {
            try
            {
                // BACnet parameters are read from the third XBL element.
                mInternal.UpdateBACNetParametersFromXBL((XblNode)xblInfo[2]);
                return true;
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }

        /// <summary>
        /// Sets the IU and OU limits from the licence text and derives the BACnet object budget
        /// from them.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            if (int.TryParse(appLicense, out int _license))
            {
                switch (_license)
                {
                    // A licence of -1 and a non-numeric licence both get the largest limits, the
                    // same as licence 3.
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
                    // Licence 4 and every number not listed give the smallest limit of 4 IUs. The
                    // OU limit is 12 in every case.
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
            // The object budget is 6 broadcast objects, plus 20 per OU, plus 40 per IU. For
            // example, licence 2 gives 6 + 20*12 + 40*64 = 2806.
            mInternal.MaxObjects = 6 + 20 * mExternal.MaxOUUnits + 40 * mExternal.MaxIUUnits;

        }

        public override int GetMaxLicense()
        {
            return 3;
        }

        /// <summary>
        /// Counts every active BACnet object, whatever the state of its device. CheckLicense, in
        /// contrast, counts only objects on enabled devices.
        /// </summary>
        public override int GetActiveSignals()
        {
            int numActiveSignals = 0;
            foreach (var obj in mInternal.BacObjects)
            {
                if (obj.Active)
                {
                    numActiveSignals++;
                }
            }
            return numActiveSignals;
        }

        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Licence 4 reads "4 IUs", and any other number falls back to "16 IUs". A non-numeric
        /// licence returns "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            if (int.TryParse(appLicense, out int _license))
            {
                switch (_license)
                {
                    case 1:
                        return "16 IUs; 12 OUs";
                    case 2:
                        return "64 IUs; 12 OUs";
                    case 3:
                        return "128 IUs; 12 OUs";
                    case 4:
                        return "4 IUs; 12 OUs";
                    default:
                        return "16 IUs; 12 OUs";
                }
            }
            else
            {
                return "-";
            }
        }

        /// <summary>
        /// Maps licences 1..4 to a size name. Any other number, including -1, and any non-numeric
        /// text give "-".
        /// </summary>
        internal static string GetLicenseString(string appLicense)
        {
            if (int.TryParse(appLicense, out int _license))
            {
                switch (_license)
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
                        return "-";
                }
            }
            else
            {
                return "-";
            }
        }

        #region Events
        /// <summary>
        /// Forwarders from protocol events to this project's events. The sender is replaced by an
        /// empty string, except in UpdateThisSignal, which passes on the CellModificationModel that
        /// arrives as sender.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView("", e);
        }
        private void UpdateThisSignal(object sender, EventArgs e)
        {
            CellModificationModel model = (CellModificationModel)sender;
            UpdateThisSignalGridView(model, e);
        }
        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave("", e);
        }
        #endregion

        /// <summary>
        /// Locks every column the user must not edit. Only the BACnet name (when not automatic),
        /// the instance (when not FIXED) and columns not listed here stay editable. External cells
        /// are offset by mInternal.ColumnsCount because each row holds the internal cells first.
        /// </summary>
        public override DataGridViewRow CheckThisRowSpecific(DataGridViewRow dataGridViewRow, int indexChanged, int rowIndex = -1)
        {
            // Automatic names make the name column read-only, so generated names cannot be
            // overwritten.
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

            // In FIXED mode the instance column is read-only, because instances are computed from
            // unit and signal.
            if (mInternal.InstanceMode == BacInstanceMode.FIXED)
            {
                dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = true;
            }
            else
            {
                dataGridViewRow.Cells[mInternal.COL_BACID].ReadOnly = false;
            }

            //External
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_INDEX].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_UNIT].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_IU].ReadOnly = true;
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_OU].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one grid row per BACnet object, in list order. Each row gets internal cells,
        /// external cells and, when ConversionsEnabled, the two conversion cells, then read-only
        /// rules, colours and visibility. On any exception it logs, returns false and hands back no
        /// rows.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            var returnRows = new List<DataGridViewRow>();
            try
            {
                //Populate list of rows for protocol
                for (int i = 0; i < mInternal.BacObjects.Count; i++)
                {
                    DataGridViewRow dataGridViewRow = new DataGridViewRow();

                    if (mInternal.AutoBacName)
                    {
                        // With automatic names the generated name is passed in, so the row shows
                        // the same name export would use.
                        mInternal.PopulateRow(ref dataGridViewRow, i, null, false, true, GetBACNameFromIndex(mExternal.MhiObjects[i].IUIndex, mExternal.MhiObjects[i].OUIndex, mExternal.MhiObjects[i].SignalSpecIndex));
                    }
                    else
                    {
                        mInternal.PopulateRow(ref dataGridViewRow, i, null, false, true);
                    }

                    // External cells are appended after the internal ones, which is the layout
                    // every column offset in this class assumes.
                    mExternal.PopulateRow(ref dataGridViewRow, i);

                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref dataGridViewRow, i);
                    }

                    CheckThisRowSpecific(dataGridViewRow, -1);

                    var foreColor = GetRowForeColor(i);
                    foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                    {
                        // General rows take precedence over virtual rows when colouring.
                        if (mInternal.BacObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.BacObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(dataGridViewRow.Cells[1].Value))
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        cell.Style.ForeColor = foreColor;
                    }

                    returnRows.Add(dataGridViewRow);
                    // Visibility is set after the row is added and depends on HideDisabledRows,
                    // device state and Active.
                    ApplyRowVisualization(dataGridViewRow, i);
                }
            }
            catch (Exception ex)
            {
                errorMessage = Properties.Resources.message_errorDataGrid + ex.Message;
                SessionLog.WriteError(errorMessage, ex);
                rows = null;
                return false;
            }

            rows = returnRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Adds two cells for conversions: a text cell holding the encoded conversion string and a
        /// button cell that opens frmSelectConversion. The button reads the enabled text when the
        /// object has filters, operations or a MAP index, and "-" otherwise. Virtual objects get a
        /// read-only button.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            //String Conversions
            var conversionCell = new DataGridViewTextBoxCell();
            conversionCell.Value = "";
            var buttonCell = new DataGridViewTextButtonCell();
            buttonCell.ButtonClickHandler = delegate (object o, TextButton.TextButtonEventArgs e)
            {
                var control = (Control)o;
                // The handler's sender has the grid as its grandparent, and the first selected
                // cell is taken as the clicked one.
                var selectedCell = ((DataGridView)control.Parent.Parent).SelectedCells[0];
                // The row index is re-read from the clicked row's first cell (a 1-based ConfigID)
                // rather than from the captured i, because the row may have moved since the
                // handler was built.
                i = Convert.ToInt32(selectedCell.OwningRow.Cells[0].Value) - 1;
                // The text cell holding the conversion string is the column immediately left of
                // the button.
                var textCell = ((DataGridView)control.Parent.Parent).Rows[selectedCell.RowIndex].Cells[selectedCell.ColumnIndex - 1];
                ConversionObject internalObj = new ConversionObject(mInternal.BacObjects[i]);
                ConversionObject externalObj = new ConversionObject(mExternal.MhiObjects[i]);

                // The dialog works on ConversionObject copies. Only when SaveResults is set are
                // both list entries replaced and the cells updated, so cancelling leaves the
                // project unchanged.
                using (frmSelectConversion frm = new frmSelectConversion(mFilters, mOperations, internalObj, externalObj, Internal_Protocol.BACNET, External_Protocol.HISENSE))
                {
                    frm.StartPosition = FormStartPosition.CenterParent;
                    frm.ShowDialog();
                    if (frm.SaveResults)
                    {
                        mInternal.BacObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.BacObjects[i], frm.InternalObject, frm.MAPIndex);
                        mExternal.MhiObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.MhiObjects[i], frm.ExternalObject);
                        // The string is kept when any filter or operation remains on either side,
                        // or when a multistate object gets a MAP index other than -1 and 255.
                        // Otherwise both cells are reset to empty and "-".
                        if (frm.InternalObject.FilterIDs.Count != 0 || frm.InternalObject.OperationIDs.Count != 0 ||
                           frm.ExternalObject.FilterIDs.Count != 0 || frm.ExternalObject.OperationIDs.Count != 0 ||
                           (frm.MAPIndex != -1 && frm.MAPIndex != 255 && JalvirixBACnet.ObjectIsMultistate(mInternal.BacObjects[i])))
                        {
                            textCell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs, frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs, frm.MAPIndex);
                            e.Text = Properties.Resources.text_enabled;
                        }
                        else
                        {
                            textCell.Value = "";
                            e.Text = "-";
                        }
                        UpdateNeedSave("", e);
                    }
                }

                e.Handled = true;
            };

            // Unlike the dialog test, any MapIndex other than -1 counts here, 255 included, and
            // the object type is not checked.
            if (mInternal.BacObjects[i].FilterIDs.Count != 0 || mInternal.BacObjects[i].OperationIDs.Count != 0 || 
                mExternal.MhiObjects[i].FilterIDs.Count != 0 || mExternal.MhiObjects[i].OperationIDs.Count != 0 ||
                (mInternal.BacObjects[i].MapIndex != -1))
            {
                conversionCell.Value = JalvirixConversion.CreateStringFromConversions(mInternal.BacObjects[i].FilterIDs, mInternal.BacObjects[i].OperationIDs,
                                                                                    mExternal.MhiObjects[i].FilterIDs, mExternal.MhiObjects[i].OperationIDs, 
                                                                                    mInternal.BacObjects[i].MapIndex);
                buttonCell.Value = Properties.Resources.text_enabled;
            }
            else
            {
                buttonCell.Value = "-";
            }

            row.Cells.Add(conversionCell);
            row.Cells.Add(buttonCell);
            // Virtual objects still get both conversion cells, but their button cannot be used.
            if (mInternal.BacObjects[i].IsVirtual)
            {
                buttonCell.ReadOnly = true;
            }
        }

        /// <summary>
        /// Copies an edited grid row back into the models. The first internal-count cells go to
        /// mInternal.SaveThisRow, and the next external-count cells to mExternal.SaveThisRow, both
        /// at the index taken from the ConfigID cell. Each cell is cloned and given its value, so
        /// the saved rows do not share cells with the grid row. Finally the instance and Active
        /// flag are stored so later regeneration keeps them.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow dataGridViewRow = new DataGridViewRow();
            // Column 0 holds the 1-based ConfigID, and the row's cells are split at the internal
            // column count into the internal part and the external part.
            int index = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;
            //Internal
            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                var cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                dataGridViewRow.Cells.Add(cell);
            }

            // The internal save runs before the external cells are collected; both use the same
            // index, keeping the lists parallel.
            mInternal.SaveThisRow(dataGridViewRow, index);

            //External
            dataGridViewRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                var cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                dataGridViewRow.Cells.Add(cell);
            }

            mExternal.SaveThisRow(dataGridViewRow, index);

            // Storing after both saves means the recorded instance and Active flag are the
            // just-edited values.
            StoreUserAddress(index);
        }

        /// <summary>
        /// Records the object's instance and Active flag under its signal, IU and OU indexes, with
        /// port -1. The last argument is true only in CUSTOM mode, the mode in which
        /// GetBACInstanceFromMHUnit reads stored instances back.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            var hvacCharacter = new HvacCharacter
            {
                Signal = mExternal.MhiObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.MhiObjects[idxConfig].IUIndex,
                OuIndex = mExternal.MhiObjects[idxConfig].OUIndex,
                PortIndex = -1
            };

            AddressesStorer.AddItem(hvacCharacter, mInternal.BacObjects[idxConfig].BacInstance.ToString(),mInternal.BacObjects[idxConfig].Active, mInternal.InstanceMode == BacInstanceMode.CUSTOM);
        }

        public override void DeleteObject(int index)
        {
            // The internal and external lists are parallel and indexed by ConfigID, so both must
            // be removed at the same index and renumbered together.
            mInternal.BacObjects.RemoveAt(index);
            mExternal.MhiObjects.RemoveAt(index);

            //reorder idxConfig
            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

        /// <summary>
        /// Fixed objects are protected from removal; every other row may be removed.
        /// </summary>
        public override bool IsRemovableRow(int index)
        {
            if (mInternal.BacObjects[index].IsFixed)
                return false;
            else
                return true;
        }

        public override bool IsVirtualRow(int index)
        {
            if (mInternal.BacObjects[index].IsVirtual)
                return true;
            else
                return false;
        }

        public override bool IsGeneralRow(int index)
        {
            if (mInternal.BacObjects[index].IsGeneral)
                return true;
            else
                return false;
        }

        public override Color GetRowForeColor(int objectIndex)
        {
            // Rows whose device is disabled are drawn in the disabled foreground colour.
            if (!mExternal.IsEnabledDevice(mExternal.MhiObjects[objectIndex]))
            {
                return JalvirixColors.FORE_CELL_DISABLED;
            }
            return Color.Black;
        }

        /// <summary>
        /// Runs checks in a fixed order and stops at the first failure: at least one object
        /// enabled, BACnet parameters, MH parameters, licence, then per-object values. error names
        /// the stage that failed. NO_SIGNALS leaves errorMessage empty, and no warning is ever
        /// raised here.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";
            //Check minimum objects enabled
            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            //Check Bacnet params
            if (!mInternal.CheckBacNetParams(isDHCP, out errorMessage))
            {
                error = ErrorCheckProject.INTERNAL;
                return false;
            }

            //Check Mhi params
            if (!mExternal.CheckMhiParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
                return false;
            }

            //Check license
            if (!CheckLicense(out errorMessage))
            {
                error = ErrorCheckProject.LICENSE;
                return false;
            }

            //Check correct values all fields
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
        /// Validates only active objects, in order: duplicate names, duplicate object IDs, then
        /// each object through CheckProjectObjects. The first problem sets firstError to that
        /// object's ConfigID and returns its message, and "0" means everything passed.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            var enabledBacObjs = mInternal.BacObjects.Where(x => x.Active).ToList();

            //Duplicated Bacnet names
            var duplBACName = enabledBacObjs.GroupBy(s => s.Name).SelectMany(grp => grp.Skip(1));
            if (duplBACName.Any())
            {
                if (mInternal.AutoBacName)
                {
                    // With automatic names, duplicates are reported only when their Prefix also
                    // collides.
                    var duplFixedBACName = enabledBacObjs.GroupBy(s => new { s.Name, s.Prefix }).SelectMany(grp => grp.Skip(1));
                    if (duplFixedBACName.Any())
                    {
                        firstError = duplFixedBACName.ElementAt(0).ConfigID;
                        return Resources.warning_duplicatedBacName;
                    }
                }
                else
                {
                    firstError = duplBACName.ElementAt(0).ConfigID;
                    return Resources.warning_duplicatedBacName;
                }
            }

            //Duplicated Bacnet objects ID
            duplBACName = enabledBacObjs.GroupBy(s => s.ObjectID).SelectMany(grp => grp.Skip(1).Take(1));
            if (duplBACName.Any())
            {
                firstError = duplBACName.ElementAt(0).ConfigID;
                return Resources.warning_duplicatedObjectId;
            }

            try
            {
                //Check Bacobjects table
                for (int i = 0; i < enabledBacObjs.Count; i++)
                {
                    // Objects are checked in list order, so firstError points at the earliest
                    // failing object.
                    string message = mInternal.CheckProjectObjects(enabledBacObjs[i], ref firstError);
                    // "0" means the object passed, and any other string is the message to show.
                    if (message != "0") { return message; }
                }

                return "0";
            }
            catch (Exception e2)
            {
                SessionLog.WriteError(e2);
                return Resources.warning_generateObjectsColl;
            }
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        public bool CheckLicense(out string errorMessage)
        {
            // These enabled lists exist only for the licence check, which counts objects whose
            // device is also enabled. They are cleared again after a successful check.
            mInternal.EnabledBacObjects = new List<BACNetSrvObject>();
            mExternal.EnabledMhiObjects = new List<MhObject>();

            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (mInternal.BacObjects[i].Active && mExternal.IsEnabledDevice(mExternal.MhiObjects[i]))
                {
                    // ExternalID is the object's position in the new lists, matching the MH object
                    // added next to it.
                    var internalObj = new BACNetSrvObject(mInternal.BacObjects[i])
                    {
                        ExternalID = mInternal.EnabledBacObjects.Count
                    };
                    mInternal.EnabledBacObjects.Add(internalObj);
                    mExternal.EnabledMhiObjects.Add(mExternal.MhiObjects[i]);
                }
            }
            // If either licence check fails the method returns at once and the enabled lists stay
            // filled; they are cleared only after both checks pass.
            if (!mInternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            if (!mExternal.CheckLicense(out errorMessage))
            {
                return false;
            }

            mInternal.EnabledBacObjects.Clear();
            mExternal.EnabledMhiObjects.Clear();
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Hides the instance auto-enumeration button, subscribes to the automatic-name checkbox
        /// and shows its current state. UseDefaultName is kept equal to AutoBacName, as
        /// UpdateAutoBacName also does.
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
        /// Trend logs are checked first. When they change, schedules are not checked in the same
        /// call, and the message names only trend logs.
        /// </summary>
        public override bool RowModificationPostActions(out string changeMessage, Signals_Tab_Utils control = null)
        {
            changeMessage = "";
            if (mInternal.TrendLogs.Count > 0 && mInternal.UpdateTrendLogsConfig(mInternal.TrendLogs, mInternal.BacObjects))
            {
                changeMessage = QuameTix.Protocols.BAC.Internal.Resources.message_trendLogsModified;
                return true;
            }
            else if (mInternal.Schedules.Count > 0 && mInternal.UpdateSchedulesConfig(mInternal.Schedules, mInternal.BacObjects))
            {
                changeMessage = QuameTix.Protocols.BAC.Internal.Resources.message_schedulesModified;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the automatic-name checkbox: the flag is stored, then every object is given its
        /// generated name through SetThisBACName, whatever the new state.
        /// </summary>
        public void UpdateAutoBacName(object sender, EventArgs e)
        {
            var checkbox = (CheckBox)sender;
            mInternal.AutoBacName = checkbox.Checked;
            mInternal.UseDefaultName = mInternal.AutoBacName;

            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                if (checkbox.Checked)
                {
                    // The same generated name is passed in both branches, and only the last flag
                    // differs with the checkbox state.
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(mExternal.MhiObjects[i].IUIndex, mExternal.MhiObjects[i].OUIndex, mExternal.MhiObjects[i].SignalSpecIndex), false);
                }
                else
                {
                    mInternal.SetThisBACName(i, GetBACNameFromIndex(mExternal.MhiObjects[i].IUIndex, mExternal.MhiObjects[i].OUIndex, mExternal.MhiObjects[i].SignalSpecIndex), true);
                }
            }
            // Unlike most handlers here, this passes the checkbox itself as the sender.
            UpdateNeedSave(sender, e);
        }

        /// <summary>
        /// Example: swapping a row showing ConfigID 5 with the one above showing 4 leaves the first
        /// reading 4 and the second 5, in both the internal and the external halves.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int idConfig = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            // Both the internal ConfigID cell (column 0) and the first external cell are swapped
            // so the two halves of each row stay paired.
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;//Externals obj
            prevRow.Cells[0].Value = idConfig.ToString();
            prevRow.Cells[mInternal.ColumnsCount].Value = idConfig.ToString();
        }

        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") ||
                projVersion < VersioningUtils.GetSWVersion())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the 6 broadcast objects and creates them again at ConfigIDs 0..5. Unit objects
        /// shift down by 6 and back up again, so their order is kept. Save and refresh are
        /// requested afterwards.
        /// </summary>
        private void InitializeGlobalSignals()
        {
            DeleteGlobalSignals();
            CreateGlobalSignals();
            UpdateNeedSave(sender: "", EventArgs.Empty);
            UpdateSignalsGridView(sender: "", EventArgs.Empty);
        }

        /// <summary>
        /// Resets operations and remap tables and snapshots both lists. ToList makes new lists, so
        /// the snapshot survives the Clear in InitializeUnitsConfig. Every signal is then
        /// regenerated from the current unit lists, and each old object's Active flag is copied
        /// onto the new object with the same unit and signal.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();
            //Backup BAC objects and map new indexes
            var oldBACObjects = mInternal.BacObjects.ToList();
            var oldMHIObject = mExternal.MhiObjects.ToList();

            InitializeUnitsConfig();
            RestoreUserConfig(oldBACObjects, oldMHIObject);
        }

        /// <summary>
        /// The form is cast to frmInternalBacnet, so a different form type throws
        /// InvalidCastException. It is then wired to the handlers below and embedded as a docked,
        /// scrolling child rather than a top-level window.
        /// </summary>
        public override Form LoadInternalForm()
        {
            var form = (frmInternalBacnet)GetInternalForm();
            form.UpdateInfo += UpdateInfoInternal;
            form.ManageMultistateValues += ManageMultistateValues;
            form.ManageBinaryValues += ManageBinaryValues;
            form.ManageNotificationClass += ManageNotificationClass;
            form.ManageCalendars += ManageCalendars;
            form.ManageSchedulers += ManageSchedulers;
            form.ManageTrendLogs += ManageTrendLogs;
            form.ManageBacDescription += ManageBacDescription;
            form.ShowObjectsInfo += ShowObjectsInfo;
            form.InstanceModeChanged += InstanceModeChanged;
            // Instance mode can be changed from the form, which reports it through
            // InstanceModeChanged.
            form.SetInstanceModeEnabled(true);
            form.SetBacNetDescription(false);

            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            form.EnabledStateManager = false;

            return form;
        }

        /// <summary>
        /// Wires the external form's unit and configuration events to the handlers in the MH
        /// region. The form is embedded as a docked child with consumption enabled and its super
        /// link options turned off.
        /// </summary>
        public override Form LoadExternalForm()
        {
            var form = (frmExternalMH)GetExternalForm();
            form.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            form.AddRemoveUnit += AddRemoveUnit;
            form.AddRemoveAllOU += AddRemoveAllOU;
            form.ModifyUnit += ModifyUnit;
            form.InitializeUnits += InitializeUnits;
            form.StopUpdate += StopUpdate;
            form.UpdateGlobalParamConfig += UpdateGlobalParamConfig;
            form.UpdateConsumptionFunction += UpdateConsumptionFunction;

            form.TopLevel = false;
            form.AutoScroll = true;
            form.Dock = DockStyle.Fill;
            form.SetConsumptionEnabled(true);

            form.SetSuperLinkEnabled(false, false);

            return form;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            mInternal.LoadFormOptions((Form)_form);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            var form = (frmExternalMH)_form;
            mExternal.LoadFormOptions(form, _mComm);
        }

        /// <summary>
        /// Keeps the communication object for LoadExternalConfigOptions, then gives the form the IU
        /// and OU limits set by the last UpdateProjectLicense call.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            var form = (frmExternalMH)frmExternal;
            _mComm = commObject;
            form.InitializeComms(_mComm);
            form.InitializeLicense(mExternal.MaxIUUnits, mExternal.MaxOUUnits);
        }

        /// <summary>
        /// The internal tooltip is looked up here by SignalSpecIndex. The external one passes
        /// SignalIndex, with OU before IU, to JalvirixMH.GetSignalAllowedValues. Both follow the
        /// configured temperature units.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            return GetAllowedValues(mExternal.MhiObjects[objIndex].IUIndex, mExternal.MhiObjects[objIndex].OUIndex, mExternal.MhiObjects[objIndex].SignalSpecIndex, mExternal.GlobalConfig.MhTemperatureUnits);
        }

        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            return JalvirixMH.GetSignalAllowedValues(mExternal.MhiObjects[objIndex].SignalIndex, mExternal.MhiObjects[objIndex].OUIndex,
                mExternal.MhiObjects[objIndex].IUIndex, mExternal.GlobalConfig.MhTemperatureUnits);
        }

        public override void ParseChangeOfValue(string line, ref int id, ref double value, int idProtocol, ref int optParam, ref string stringValue)
        {
            try
            {
                // Trailing line-ending characters are trimmed before dispatch. Lines starting with
                // "0" are internal (BACnet) values, and all others are external.
                if (line.EndsWith("\n") || line.EndsWith("\r")) line = line.Substring(0, line.Length - 1);
                // The check is repeated so that a "\r\n" ending loses both characters: "x\r\n"
                // becomes "x\r" and then "x".
                if (line.EndsWith("\n") || line.EndsWith("\r")) line = line.Substring(0, line.Length - 1);
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref optParam);
                }
                else
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to ParseChangeOfValue", ex);
                // On a parse failure, id and value are both set to -1.
                id = -1;
                value = -1;
            }
        }

        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            try
            {
                // Column 2 is the internal value column, and any other column is treated as
                // external.
                if (columnIndex == 2)
                {
                    return mInternal.CreateInternalUpdateValueLine(value, cfgId, priority);
                }
                else
                {
                    return mExternal.CreateExternalUpdateValueLine(value, cfgId);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + e.Message);
                return "";
            }
        }

        /// <summary>
        /// Uses the same column rule as CreateUpdateValueLine. On an exception it logs and returns
        /// an empty line.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                if (columnIndex == 2)
                {
                    return mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else
                {
                    return mExternal.CreateExternalAskValueLine(objConfigID);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return "";
            }
        }
        /// <summary>
        /// Asks both sides at once, BACnet first. If either throws, both entries come back empty.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {

                return new string[] { mInternal.CreateInternalAskValueLine(objConfigID), mExternal.CreateExternalAskValueLine(objConfigID) };
            }
            catch (Exception e)
            {
                var lines = new string[] { "", "" };
                SessionLog.WriteError("Unable to CreateAskValueLine: " + e.Message);
                return lines;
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

        #region External Form Visual
        /// <summary>
        /// The internal protocol handles the form change and reports through the two flags whether
        /// a save and a grid refresh are needed. Each event is raised only when its flag is set.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool needSaveProject = false, needUpdateSignalsGridView = false;
            ((InternalBacNet)GetInternalProtocol()).UpdateInfoInternal(sender, e, ref needSaveProject, ref needUpdateSignalsGridView);
            if (needSaveProject)
                UpdateNeedSave(sender, e);
            if (needUpdateSignalsGridView)
                UpdateSignalsGridView(sender: "", e);
        }

        /// <summary>
        /// The Manage handlers open the matching editor on the BACnet protocol. GetInternalProtocol
        /// returns mInternal, so each cast holds.
        /// </summary>
        private void ManageMultistateValues(object sender, EventArgs e)
        {
            ((InternalBacNet)GetInternalProtocol()).ManageMultistateValues();
        }

        private void ManageBinaryValues(object sender, EventArgs e)
        {
            ((InternalBacNet)GetInternalProtocol()).ManageBinaryValues();
        }

        private void ManageNotificationClass(object sender, EventArgs e)
        {
            ((InternalBacNet)GetInternalProtocol()).ManageNotificationClass();
        }

        private void ManageCalendars(object sender, EventArgs e)
        { ((InternalBacNet)GetInternalProtocol()).ManageCalendars(); }

        private void ManageSchedulers(object sender, EventArgs e)
        {
            ((InternalBacNet)GetInternalProtocol()).ManageSchedules();
        }

        private void ManageTrendLogs(object sender, EventArgs e)
        {
            ((InternalBacNet)GetInternalProtocol()).ManageTrendLogs();
        }

        private void ManageBacDescription(object sender, EventArgs e)
        {
            ((InternalBacNet)GetInternalProtocol()).ManageBacDescription();
        }

        /// <summary>
        /// The objects dialog is modal and centred on its parent, and it is disposed when closed.
        /// </summary>
        private void ShowObjectsInfo(object sender, EventArgs e)
        {
            using (frmObjectsInfo frm = new frmObjectsInfo((InternalBacNet)GetInternalProtocol()))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// The form sends the new BacInstanceMode as the sender. FIXED then recomputes every
        /// instance, while CUSTOM keeps the current ones.
        /// </summary>
        private void InstanceModeChanged(object sender, EventArgs e)
        {
            mInternal.InstanceMode = (BacInstanceMode)sender;
            UpdateSignalsWithReadMode();
            UpdateNeedSave(sender, e);
        }

        private void UpdateSignalsWithReadMode()
        {
            switch (mInternal.InstanceMode)
            {
                case BacInstanceMode.FIXED: //With default values and clear storedAddressses
                    // FIXED mode discards stored user instances and recomputes every instance from
                    // its unit and signal.
                    AddressesStorer = new StoredHvacAddresses();
                    ChangeObjectAddresses();
                    break;
                case BacInstanceMode.CUSTOM: //Read from stored
                    break;
            }
            // The whole grid is redrawn in both modes, after any recomputation.
            UpdateSignals(null, new EventArgs());
        }

        /// <summary>
        /// Writes a recomputed instance into a copy of each object, replaces the object, and pushes
        /// the new value into the instance cell of its row. Example: IU index 0 Room Temperature
        /// gets (0+1)*25 + 1 = 26.
        /// </summary>
        private void ChangeObjectAddresses()
        {
            for (int i = 0; i < mInternal.BacObjects.Count; i++)
            {
                var obj = new BACNetSrvObject(mInternal.BacObjects[i]);
                // AddressesStorer was emptied just before this runs, so GetBACInstanceFromMHUnit
                // returns the computed instance for every signal.
                obj.BacInstance = this.GetBACInstanceFromMHUnit(mExternal.MhiObjects[i].IUIndex, mExternal.MhiObjects[i].OUIndex, mExternal.MhiObjects[i].SignalSpecIndex);
                mInternal.BacObjects[i] = obj;
                // RowIndex takes the ConfigID, which equals the row position while the lists are
                // sorted by ConfigID.
                UpdateThisSignalGridView(new CellModificationModel() { ColIndex = mInternal.COL_BACID, NewValue = obj.BacInstance.ToString(), ObjIndex = -1, RowIndex = obj.ConfigID }, EventArgs.Empty);
            }
        }

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView(sender: "", e);
        }

        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {
            var ConsumptionFunction = (ConsumptionFunction)sender;
            // Signals are rebuilt only when enabled, signal mode or units change, because those
            // alter which consumption objects exist and their types. Other edits are just copied.
            bool needInitialize = mExternal.ConsumptionFunc.Enabled != ConsumptionFunction.Enabled ||
                mExternal.ConsumptionFunc.SignalMode != ConsumptionFunction.SignalMode ||
                mExternal.ConsumptionFunc.Units != ConsumptionFunction.Units;

            mExternal.ConsumptionFunc = new ConsumptionFunction((ConsumptionFunction)sender);
            if (needInitialize)
            {
                InitializeAndRestore();
            }
            UpdateNeedSave(sender: "", e);
        }

        #endregion
        #region External Form MH
        /// <summary>
        /// Handles a unit being enabled, disabled or edited from the external form. Args carry the
        /// unit index, the indoor flag, and the refresh and save requests. The new unit replaces
        /// the stored one. Disabling deletes its signals, and a disabled-to-enabled change creates
        /// IU or OU signals at their sorted position.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            var myArgs = (MyEventArgs)e;
            var mhUnit = new MhUnit((MhUnit)sender);
            int unitIdx = (int)myArgs.Args[0];
            bool isIndoor = (bool)myArgs.Args[1];
            bool runUpdate = (bool)myArgs.Args[2];
            bool saveProject = (bool)myArgs.Args[3];

            // The old Enabled flag is read before the unit is replaced, because signals are
            // created only on the change from disabled to enabled.
            var oldStatus = isIndoor ? mExternal.IndoorUnitList[unitIdx].Enabled : mExternal.OutdoorUnitList[unitIdx].Enabled;
            var newStatus = mhUnit.Enabled;

            // An unchanged unit causes no signal edits. A refresh runs only when both update and
            // save were requested.
            if (JalvirixMH.MHUnitsEqual(mhUnit, isIndoor ? mExternal.IndoorUnitList[unitIdx] : mExternal.OutdoorUnitList[unitIdx]))
            {
                //no changes -> exit
                if (runUpdate && saveProject)
                {
                    UpdateSignalsGridView(sender: "", e);
                    UpdateNeedSave(sender: "", e);
                }
                return;
            }

            if (isIndoor)
            {
                mExternal.IndoorUnitList[unitIdx] = mhUnit;
                if (!mExternal.IndoorUnitList[unitIdx].Enabled)
                {
                    DeleteUnitSignals(mExternal.IndoorUnitList[unitIdx], isIndoor);
                }
                else
                {
                    // Signals are created only on a disabled-to-enabled transition, so re-enabling
                    // an already enabled unit does not duplicate them.
                    if (newStatus && !oldStatus)
                    {
                        CreateUnitSignals(mExternal.IndoorUnitList[unitIdx]);
                    }
                }
            }
            else
            {
                mExternal.OutdoorUnitList[unitIdx] = mhUnit;
                if (!mExternal.OutdoorUnitList[unitIdx].Enabled)
                {
                    DeleteUnitSignals(mExternal.OutdoorUnitList[unitIdx], isIndoor);
                }
                else
                {
                    if (newStatus && !oldStatus)
                    {
                        CreateOUSignals(mExternal.OutdoorUnitList[unitIdx]);
                    }
                }
            }
            SetConversions();
            // When runUpdate is false no refresh or save request is raised here, even though
            // signals may have changed.
            if (runUpdate)
            {
                UpdateSignalsGridView(sender: "", e);
                UpdateNeedSave(sender: "", e);
            }
        }

        /// <summary>
        /// Args carry the unit index, the indoor flag and whether to refresh and save. Unlike
        /// AddRemoveUnit, an enabled unit that changed always has its signals deleted and
        /// recreated. The new objects take their Active flag, and in CUSTOM mode their instance,
        /// from AddressesStorer.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            var myArgs = (MyEventArgs)e;
            var mhUnit = new MhUnit((MhUnit)sender);
            int unitIdx = (int)myArgs.Args[0];
            bool isIndoor = (bool)myArgs.Args[1];
            bool saveProject = (bool)myArgs.Args[2];

            if (isIndoor)
            {
                //Edit MH Iu and modify object description
                if (JalvirixMH.MHUnitsEqual(mhUnit, mExternal.IndoorUnitList[unitIdx])) //no changes -> exit
                    return;
                mExternal.IndoorUnitList[unitIdx] = mhUnit;
                // A disabled unit is stored with its signals left as they are, and no refresh
                // runs.
                if (!mhUnit.Enabled)
                    return;
                // The unit's signals are rebuilt so names and instances follow the edited unit.
                DeleteUnitSignals(mExternal.IndoorUnitList[unitIdx], isIndoor);
                CreateUnitSignals(mExternal.IndoorUnitList[unitIdx]);
            }
            else
            {
                //Edit MH Ou and modify object description
                if (JalvirixMH.MHUnitsEqual(mhUnit, mExternal.OutdoorUnitList[unitIdx]))
                    return;
                mExternal.OutdoorUnitList[unitIdx] = mhUnit;
                if (!mhUnit.Enabled)
                    return;
                DeleteUnitSignals(mExternal.OutdoorUnitList[unitIdx], isIndoor);
                CreateOUSignals(mExternal.OutdoorUnitList[unitIdx]);
            }
            SetConversions();
            if (saveProject)
            {
                UpdateSignalsGridView(sender: "", e);
                UpdateNeedSave(sender: "", e);
            }
        }

        /// <summary>
        /// Global parameters decide which signals exist and how they are typed (protocol,
        /// temperature units, OU monitoring). So both unit sides are regenerated, broadcast signals
        /// recreated and old Active flags restored by signal identity.
        /// </summary>
        private void UpdateGlobalParamConfig(object sender, EventArgs e)
        {
            mExternal.GlobalConfig = new Protocols.MH.Models.MhiGlobalConfig((Protocols.MH.Models.MhiGlobalConfig)sender);

            //Backup BAC objects and map new indexes
            var oldBACObjects = mInternal.BacObjects.ToList();
            var oldMHIObject = mExternal.MhiObjects.ToList();

            //After Update OU / IU tables
            InitializeUnits(mExternal.IndoorUnitList, new MyEventArgs(new object[] { true }));
            InitializeUnits(mExternal.OutdoorUnitList, new MyEventArgs(new object[] { false }));
            InitializeGlobalSignals();
            // Restoring comes last, after every regenerated object exists, so every surviving
            // signal can be matched.
            RestoreUserConfig(oldBACObjects, oldMHIObject);
            UpdateNeedSave(sender: "", e);
        }

        /// <summary>
        /// Removes objects with both unit indexes -1, from the highest ConfigID down.
        /// </summary>
        private void DeleteBroadcastSignals()
        {
            var broadcastObjs = mExternal.MhiObjects.Where(x => x.IUIndex == -1 && x.OUIndex == -1).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (var thisObj in broadcastObjs)
            {
                DeleteObject(thisObj.ConfigID);
            }
        }
        /// <summary>
        /// Snapshots both lists, recreates the broadcast signals, regenerates all signals from the
        /// unit lists, then copies the old Active flags back by signal identity.
        /// </summary>
        private void InitializeAndRestore()
        {
            var oldBACObjects = mInternal.BacObjects.ToList();
            var oldMHIObject = mExternal.MhiObjects.ToList();

            InitializeGlobalSignals();
            InitializeUnitsConfig();
            RestoreUserConfig(oldBACObjects, oldMHIObject);
        }

        /// <summary>
        /// Replaces the IU or OU list (Args[0] true means indoor) with new MhUnit objects built
        /// from the given list's fields. It then deletes every object of that side and recreates
        /// objects for enabled units. OU objects are recreated only while MonitoringOU is set, and
        /// MeterIndex is carried over only for IUs.
        /// </summary>
        private void InitializeUnits(object sender, MyEventArgs e)
        {
            var mhUnitList = (List<MhUnit>)sender;
            var indoor = (bool)e.Args[0];
            List<MhObject> mhObj;
            if (indoor)
            {
                mExternal.IndoorUnitList = new List<MhUnit>();
                foreach (var obj in mhUnitList)
                {
                    mExternal.IndoorUnitList.Add(new MhUnit() { Description = obj.Description, Enabled = obj.Enabled, Index = obj.Index, IndoorUnitAddress = obj.IndoorUnitAddress, OutdoorUnitAddress = obj.OutdoorUnitAddress, IsIndoor = obj.IsIndoor, MeterIndex = obj.MeterIndex });
                }
            }
            else
            {
                mExternal.OutdoorUnitList = new List<MhUnit>();
                foreach (var obj in mhUnitList)
                {
                    mExternal.OutdoorUnitList.Add(new MhUnit() { Description = obj.Description, Enabled = obj.Enabled, Index = obj.Index, IndoorUnitAddress = obj.IndoorUnitAddress, OutdoorUnitAddress = obj.OutdoorUnitAddress, IsIndoor = obj.IsIndoor });
                }
            }
            //Clear All units signals and create with new unit list
            if (indoor)
            {
                // Each side filter requires the other index to be -1, so broadcast objects (both
                // -1) are never deleted here.
                mhObj = mExternal.MhiObjects.Where(x => x.IUIndex != -1 && x.OUIndex == -1).ToList();
            }
            else
            {
                mhObj = mExternal.MhiObjects.Where(x => x.OUIndex != -1 && x.IUIndex == -1).ToList();
            }

            // Deletion runs in descending ConfigID order so that indexes still to be deleted stay
            // valid.
            mhObj = mhObj.OrderByDescending(x => x.ConfigID).ToList();
            foreach (var thisObj in mhObj)
            {
                DeleteObject(thisObj.ConfigID);
            }

            // Units are recreated in list order. Each insert finds its own position, so the order
            // of creation does not change the final ConfigID order.
            if (indoor)
            {
                foreach (var unit in mExternal.IndoorUnitList)
                {
                    if (unit.Enabled)
                    {
                        CreateUnitSignals(unit);
                    }
                }
            }
            else if (mExternal.GlobalConfig.MonitoringOU)
            {
                foreach (var unit in mExternal.OutdoorUnitList)
                {
                    if (unit.Enabled)
                    {
                        CreateOUSignals(unit);
                    }
                }
            }
            SetConversions();
            UpdateSignalsGridView(sender: "", e);
            UpdateNeedSave(sender: "", e);
        }

        /// <summary>
        /// Initialize BACnet and MHI signals, and load Global + Unit signals
        /// Used after new translation or global units change
        /// </summary>

        private void InitializeUnitsConfig()
        {
            
            //Internal
            UpdateSignalsMutex.WaitOne();
            // Both lists are emptied and refilled while UpdateSignalsMutex is held, so other code
            // waiting on that mutex sees only complete lists. The refresh and save requests are
            // raised after release.
            mInternal.BacObjects.Clear();
            mExternal.MhiObjects.Clear();
            // Broadcast signals go first, at ConfigIDs 0..5, so later unit insert positions count
            // from them.
            CreateGlobalSignals();//External
            // OU blocks are created before IU blocks. Because IU inserts go after every lower
            // IUIndex, the final order is broadcast, OUs, then IUs. OU blocks are built here for
            // enabled OUs without testing MonitoringOU.
            for (int i = 0; i < mExternal.OutdoorUnitList.Count; i++)
            {
                //External
                if (mExternal.OutdoorUnitList[i].Enabled)
                {
                    CreateOUSignals(mExternal.OutdoorUnitList[i]);
                }
            }

            for (int i = 0; i < mExternal.IndoorUnitList.Count; i++)
            {
                //External
                if (mExternal.IndoorUnitList[i].Enabled)
                {
                    CreateUnitSignals(mExternal.IndoorUnitList[i]);
                }
            }
            UpdateSignalsMutex.ReleaseMutex();
            UpdateSignalsGridView(sender: "", EventArgs.Empty);
            UpdateNeedSave(sender: "", EventArgs.Empty);
        }

        /// <summary>
        /// Stores an edited unit without touching signals or the grid. Only a save request is
        /// raised, and nothing at all when the unit is unchanged.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            var myArgs = (MyEventArgs)e;
            var mhUnit = new MhUnit((MhUnit)sender);
            int unitIdx = (int)myArgs.Args[0];
            bool isIndoor = (bool)myArgs.Args[1];
            if (isIndoor)
            {
                if (JalvirixMH.MHUnitsEqual(mhUnit, mExternal.IndoorUnitList[unitIdx])) //no changes -> exit
                    return;
                mExternal.IndoorUnitList[unitIdx] = mhUnit;
            }
            else
            {
                if (JalvirixMH.MHUnitsEqual(mhUnit, mExternal.OutdoorUnitList[unitIdx])) //no changes -> exit
                    return;
                mExternal.OutdoorUnitList[unitIdx] = mhUnit;
            }
            UpdateNeedSave(sender: "", e);
        }

        /// <summary>
        /// Deletes all signals asociated to IU or OU unit
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="isIndoor"></param>
        private void DeleteUnitSignals(MhUnit unit, bool isIndoor)
        {
            // Signals are selected by IUIndex or OUIndex equal to the unit's Index. OU objects
            // carry IUIndex -1, so deleting an IU never touches them.
            List<MhObject> unitSignals;
            int unitIndex = unit.Index;
            if (isIndoor)
            {
                unitSignals = mExternal.MhiObjects.Where(x => x.IUIndex == unitIndex).ToList();
            }
            else
            {
                unitSignals = mExternal.MhiObjects.Where(x => x.OUIndex == unitIndex).ToList();
            }

            // Deleting from the highest ConfigID down keeps the remaining ConfigIDs valid, because
            // DeleteObject removes by index and renumbers.
            unitSignals = unitSignals.OrderByDescending(x => x.ConfigID).ToList();
            foreach (var unitSignal in unitSignals)
            {
                DeleteObject(unitSignal.ConfigID);
            }
        }

        /// <summary>
        /// Returns the BACnet instance for a signal from its unit and signal index. Broadcast
        /// signals get 15000..15001. IUs get strides of 25 from 25 (IU index 0 spans 25..42), and
        /// OUs strides of 20 from 10020 (OU index 0 spans 10020..10038). Offsets repeat across
        /// object types, so an instance is unique only together with its type.
        /// </summary>
        private int GetBACInstanceFromMHUnit(int iuIndex, int ouIndex, int signalIndex = 0)
        {
            // In CUSTOM mode, a stored user instance for this signal takes priority over the
            // computed default.
            if (mInternal.InstanceMode == BacInstanceMode.CUSTOM && AddressesStorer.Contains(signalIndex, iuIndex, ouIndex, -1, true))
            {
                return Convert.ToInt32(AddressesStorer.GetAddress(signalIndex, iuIndex, ouIndex, -1, true));
            }

            int signalOffset;
            if (iuIndex == -1 && ouIndex == -1)
            {//Broadcast
                // Only fan speed and lock differ from offset 0, so four broadcast signals share
                // 15000 in different object types.
                switch (signalIndex)
                {
                    case SIG_BAC_MH_ALL_STATUS:
                        signalOffset = 0;
                        break;
                    case SIG_BAC_MH_ALL_ONOFF:
                        signalOffset = 0;
                        break;
                    case SIG_BAC_MH_ALL_MODE:
                        signalOffset = 0;
                        break;
                    case SIG_BAC_MH_ALL_SETPOINT:
                        signalOffset = 0;
                        break;
                    case SIG_BAC_MH_ALL_FANSPEED:
                        signalOffset = 1;
                        break;
                    case SIG_BAC_MH_ALL_LOCK:
                        signalOffset = 1;
                        break;
                    default:
                        signalOffset = 0;
                        break;
                }
                // Broadcast instances sit at 15000. Offsets are counted per object type, which is
                // why both BO signals (On/Off and Lock) get offsets 0 and 1.
                return 15000 + signalOffset;
            }
            else if (ouIndex == -1)
            {//IU
                // Example of repeats across types: for IU index 0, Status (BI) and On/Off_C (BO)
                // both give 25.
                switch (signalIndex)
                {
                    case SIG_BAC_MH_IU_STATUS:
                        signalOffset = 0;
                        break;
                    case SIG_BAC_MH_IU_ONOFF_S:
                        signalOffset = 1;
                        break;
                    case SIG_BAC_MH_IU_ONOFF_C:
                        signalOffset = 0;
                        break;
                    case SIG_BAC_MH_IU_OPMODE_S:
                        signalOffset = 0;
                        break;
                    case SIG_BAC_MH_IU_OPMODE_C:
                        signalOffset = 0;
                        break;
                    case SIG_BAC_MH_IU_TEMP_SP_S:
                        signalOffset = 0;
                        break;
                    case SIG_BAC_MH_IU_TEMP_SP_C:
                        signalOffset = 0;
                        break;
                    case SIG_BAC_MH_IU_FANSPEED_S:
                        signalOffset = 1;
                        break;
                    case SIG_BAC_MH_IU_FANSPEED_C:
                        signalOffset = 1;
                        break;
                    case SIG_BAC_MH_IU_LOCK_S:
                        signalOffset = 2;
                        break;
                    case SIG_BAC_MH_IU_LOCK_C:
                        signalOffset = 1;
                        break;
                    case SIG_BAC_MH_IU_VANE_POS_S:
                        signalOffset = 2;
                        break;
                    case SIG_BAC_MH_IU_VANE_POS_C:
                        signalOffset = 2;
                        break;
                    case SIG_BAC_MH_IU_ROOM_TEMP:
                        signalOffset = 1;
                        break;
                    case SIG_BAC_MH_IU_FILTER_SIGN_S:
                        signalOffset = 3;
                        break;
                    case SIG_BAC_MH_IU_UNIT_ERROR_S:
                        signalOffset = 2;
                        break;
                    case SIG_BAC_MH_IU_COMPRESSOR_S:
                        signalOffset = 4;
                        break;
                    case SIG_BAC_MH_IU_FILTER_RESET_C:
                        signalOffset = 2;
                        break;
                    case SIG_BAC_MH_IU_RC_ERROR_RESET_C:
                        signalOffset = 3;
                        break;
                    case SIG_BAC_MH_IU_THERMO_ONOFF_S:
                        signalOffset = 5;
                        break;
                    case SIG_BAC_MH_IU_EXP_VALVE_S:
                        signalOffset = 3;
                        break;
                    case SIG_BAC_MH_IU_DECISION_FREQ_S:
                        signalOffset = 4;
                        break;
                    case SIG_BAC_MH_IU_DEMAND_FREQ_S:
                        signalOffset = 5;
                        break;
                    case SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP_S:
                        signalOffset = 6;
                        break;
                    case SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP_S:
                        signalOffset = 7;
                        break;
                    case SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP_S:
                        signalOffset = 8;
                        break;
                    case SIG_BAC_MH_IU_CONS_YESTERDAY:
                        signalOffset = 9;
                        break;
                    case SIG_BAC_MH_IU_CONS_TODAY:
                        signalOffset = 10;
                        break;
                    case SIG_BAC_MH_IU_CONS_TOTAL:
                        signalOffset = 11;
                        break;
                    case SIG_BAC_MH_IU_CONS_YESTERDAY_HEAT:
                        signalOffset = 12;
                        break;
                    case SIG_BAC_MH_IU_CONS_TODAY_HEAT:
                        signalOffset = 13;
                        break;
                    case SIG_BAC_MH_IU_CONS_TOTAL_HEAT:
                        signalOffset = 14;
                        break;
                    case SIG_BAC_MH_IU_CONS_YESTERDAY_COOL:
                        signalOffset = 15;
                        break;
                    case SIG_BAC_MH_IU_CONS_TODAY_COOL:
                        signalOffset = 16;
                        break;
                    case SIG_BAC_MH_IU_CONS_TOTAL_COOL:
                        signalOffset = 17;
                        break;
                    default:
                        signalOffset = 0;
                        break;
                }
                // IU instances use a stride of 25 per unit, and offsets count separately within
                // each BACnet object type (BI, BO, MI, MO, AI, AO), so they repeat across types.
                // For example, IU index 2 with Consumption Total gives (2+1)*25+11 = 86.
                return ((iuIndex + 1) * 25) + signalOffset;
            }
            else if (iuIndex == -1)
            {//OU
                switch (signalIndex)
                {
                    case SIG_BAC_MH_OU_COMPRESSSOR_1_FREQ:
                        signalOffset = 0;
                        break;
                    case SIG_BAC_MH_OU_COMPRESSSOR_2_FREQ:
                        signalOffset = 1;
                        break;
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP:
                        signalOffset = 2;
                        break;
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP:
                        signalOffset = 3;
                        break;
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP:
                        signalOffset = 4;
                        break;
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP:
                        signalOffset = 5;
                        break;
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP:
                        signalOffset = 6;
                        break;
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP:
                        signalOffset = 7;
                        break;
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP:
                        signalOffset = 8;
                        break;
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP:
                        signalOffset = 9;
                        break;
                    case SIG_BAC_MH_OU_TEMP:
                        signalOffset = 10;
                        break;
                    case SIG_BAC_MH_OU_DISCHARGE_PIPE_TEMP_1:
                        signalOffset = 11;
                        break;
                    case SIG_BAC_MH_OU_DISCHARGE_PIPE_TEMP_2:
                        signalOffset = 12;
                        break;
                    case SIG_BAC_MH_OU_CRACNKCASE_1_TEMP:
                        signalOffset = 13;
                        break;
                    case SIG_BAC_MH_OU_CRACNKCASE_2_TEMP:
                        signalOffset = 14;
                        break;
                    case SIG_BAC_MH_OU_COMPRESSOR_1_CURRENT:
                        signalOffset = 15;
                        break;
                    case SIG_BAC_MH_OU_COMPRESSOR_2_CURRENT:
                        signalOffset = 16;
                        break;
                    case SIG_BAC_MH_OU_HIGH_PRESSURE:
                        signalOffset = 17;
                        break;
                    case SIG_BAC_MH_OU_LOW_PRESSURE:
                        signalOffset = 18;
                        break;
                    default:
                        signalOffset = 0;
                        break;
                }
                // OU instances start at 10000 with a stride of 20 per unit, which holds the 19 AI
                // offsets 0..18. For example, OU index 0 with Low pressure gives (0+1)*20+10000+18
                // = 10038.
                return ((ouIndex + 1) * 20) + 10000 + signalOffset;
            }
            else
            {
                // A signal with both unit indexes set has no instance and gets -1.
                return -1;//should not contains -1 index id
            }
        }

        /// <summary>
        /// Builds the automatic BACnet name. Broadcast signals get fixed text. Unit signals get
        /// "IU" or "OU", the 1-based unit number padded to two digits, and an underscore before the
        /// signal text. Unknown signals and the case with both indexes set return an empty string.
        /// </summary>
        private string GetBACNameFromIndex(int iuIndex, int ouIndex, int signalIndex)
        {
            if (iuIndex == -1 && ouIndex == -1)
            {//Broadcast
                switch (signalIndex)
                {
                    case SIG_BAC_MH_ALL_STATUS:
                        return "Gateway Communication Status";
                    case SIG_BAC_MH_ALL_ONOFF:
                        return "On/Off (all units)";
                    case SIG_BAC_MH_ALL_MODE:
                        return "Mode (all units)";
                    case SIG_BAC_MH_ALL_SETPOINT:
                        return "Temperature Setpoint (all units)";
                    case SIG_BAC_MH_ALL_FANSPEED:
                        return "FanSpeed (all units)";
                    case SIG_BAC_MH_ALL_LOCK:
                        return "Remote Lock";
                    default:
                        return "";
                }
            }
            else if (ouIndex == -1)
            {//IU
                // Example: IU index 4 with ROOM_TEMP gives "IU05_Room Temperature_S". Numbers past
                // 99 just widen, so index 127 gives "IU128_".
                string unitPrefix = "IU" + (iuIndex + 1).ToString("00") + "_";
                switch (signalIndex)
                {
                    case SIG_BAC_MH_IU_STATUS:
                        return unitPrefix + "Communication Status_S";
                    case SIG_BAC_MH_IU_ONOFF_S:
                        return unitPrefix + "On/Off_S";
                    case SIG_BAC_MH_IU_ONOFF_C:
                        return unitPrefix + "On/Off_C";
                    case SIG_BAC_MH_IU_OPMODE_S:
                        return unitPrefix + "Operation Mode_S";
                    case SIG_BAC_MH_IU_OPMODE_C:
                        return unitPrefix + "Operation Mode_C";
                    case SIG_BAC_MH_IU_TEMP_SP_S:
                        return unitPrefix + "Temperature Setpoint_S";
                    case SIG_BAC_MH_IU_TEMP_SP_C:
                        return unitPrefix + "Temperature Setpoint_C";
                    case SIG_BAC_MH_IU_FANSPEED_S:
                        return unitPrefix + "FanSpeed_S";
                    case SIG_BAC_MH_IU_FANSPEED_C:
                        return unitPrefix + "FanSpeed_C";
                    case SIG_BAC_MH_IU_LOCK_S:
                        return unitPrefix + "Remote Lock_S";
                    case SIG_BAC_MH_IU_LOCK_C:
                        return unitPrefix + "Remote Lock_C";
                    case SIG_BAC_MH_IU_VANE_POS_S:
                        return unitPrefix + "Louver / Vane Position_S";
                    case SIG_BAC_MH_IU_VANE_POS_C:
                        return unitPrefix + "Louver / Vane Position_C";
                    case SIG_BAC_MH_IU_ROOM_TEMP:
                        return unitPrefix + "Room Temperature_S";
                    case SIG_BAC_MH_IU_FILTER_SIGN_S:
                        return unitPrefix + "Filter Sign_S";
                    case SIG_BAC_MH_IU_UNIT_ERROR_S:
                        return unitPrefix + "Unit Error code_S";
                    case SIG_BAC_MH_IU_COMPRESSOR_S:
                        return unitPrefix + "Compressor_S";
                    case SIG_BAC_MH_IU_FILTER_RESET_C:
                        return unitPrefix + "Filter Sign Reset_C";
                    case SIG_BAC_MH_IU_RC_ERROR_RESET_C:
                        return unitPrefix + "RC Error Reset_C";
                    case SIG_BAC_MH_IU_THERMO_ONOFF_S:
                        return unitPrefix + "Thermo On/Off_S";
                    case SIG_BAC_MH_IU_EXP_VALVE_S:
                        return unitPrefix + "Expansion valve opening pulse_S";
                    case SIG_BAC_MH_IU_DECISION_FREQ_S:
                        return unitPrefix + "Decision frequency_S";
                    case SIG_BAC_MH_IU_DEMAND_FREQ_S:
                        return unitPrefix + "Demand frequency_S";
                    case SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP_S:
                        return unitPrefix + "Heat Exchange low 1 temperature_S";
                    case SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP_S:
                        return unitPrefix + "Heat Exchange low 2 temperature_S";
                    case SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP_S:
                        return unitPrefix + "Heat Exchange low 3 temperature_S";
                    case SIG_BAC_MH_IU_CONS_YESTERDAY:
                        return unitPrefix + "Consumption Yesterday_S";
                    case SIG_BAC_MH_IU_CONS_TODAY:
                        return unitPrefix + "Consumption Today_S";
                    case SIG_BAC_MH_IU_CONS_TOTAL:
                        return unitPrefix + "Consumption Total_S";
                    case SIG_BAC_MH_IU_CONS_YESTERDAY_HEAT:
                        return unitPrefix + "Consumption Yesterday Heat_S";
                    case SIG_BAC_MH_IU_CONS_TODAY_HEAT:
                        return unitPrefix + "Consumption Today Heat_S";
                    case SIG_BAC_MH_IU_CONS_TOTAL_HEAT:
                        return unitPrefix + "Consumption Total Heat_S";
                    case SIG_BAC_MH_IU_CONS_YESTERDAY_COOL:
                        return unitPrefix + "Consumption Yesterday Cool_S";
                    case SIG_BAC_MH_IU_CONS_TODAY_COOL:
                        return unitPrefix + "Consumption Today Cool_S";
                    case SIG_BAC_MH_IU_CONS_TOTAL_COOL:
                        return unitPrefix + "Consumption Total Cool_S";
                    default:
                        return "";
                }
            }
            else if (iuIndex == -1)
            {//OU
                string unitPrefix = "OU" + (ouIndex + 1).ToString("00") + "_";
                switch (signalIndex)
                {
                    case SIG_BAC_MH_OU_COMPRESSSOR_1_FREQ:
                        return unitPrefix + "Compressor 1 Frequency";
                    case SIG_BAC_MH_OU_COMPRESSSOR_2_FREQ:
                        return unitPrefix + "Compressor 2 Frequency";
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP:
                        return unitPrefix + "Heat Exchange low 1 temperature";
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP:
                        return unitPrefix + "Heat Exchange low 2 temperature";
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP:
                        return unitPrefix + "Heat Exchange low 3 temperature";
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP:
                        return unitPrefix + "Heat Exchange low 4 temperature";
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP:
                        return unitPrefix + "Heat exchange high 1 temperature";
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP:
                        return unitPrefix + "Heat exchange high 2 temperature";
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP:
                        return unitPrefix + "Heat exchange high 3 temperature";
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP:
                        return unitPrefix + "Heat exchange high 4 temperature";
                    case SIG_BAC_MH_OU_TEMP:
                        return unitPrefix + "Unit temperature";
                    case SIG_BAC_MH_OU_DISCHARGE_PIPE_TEMP_1:
                        return unitPrefix + "Discharge pipe 1 temperature";
                    case SIG_BAC_MH_OU_DISCHARGE_PIPE_TEMP_2:
                        return unitPrefix + "Discharge pipe 2 temperature";
                    case SIG_BAC_MH_OU_CRACNKCASE_1_TEMP:
                        return unitPrefix + "Crankcase temperature 1";
                    case SIG_BAC_MH_OU_CRACNKCASE_2_TEMP:
                        return unitPrefix + "Crankcase temperature 2";
                    case SIG_BAC_MH_OU_COMPRESSOR_1_CURRENT:
                        return unitPrefix + "Compressor current 1";
                    case SIG_BAC_MH_OU_COMPRESSOR_2_CURRENT:
                        return unitPrefix + "Compressor current 2";
                    case SIG_BAC_MH_OU_HIGH_PRESSURE:
                        return unitPrefix + "High pressure";
                    case SIG_BAC_MH_OU_LOW_PRESSURE:
                        return unitPrefix + "Low pressure";
                    default:
                        return "";
                }
            }
            else
            {
                return "";//should not contains -1 index id
            }
        }

        /// <summary>
        /// The broadcast block size, equal to SIG_BAC_MH_ALL_LOCK + 1. It serves both as the shift
        /// count and as the first free ConfigID after the broadcast block.
        /// </summary>
        private int GetSignalsToAddBroadcast() { return 6; }
        /// <summary>
        /// Tells the grid whether to draw a separator above a row by comparing its unit with the
        /// unit of another row.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                // A request one past the last object gets no border.
                if (objIndex == mExternal.MhiObjects.Count)
                {//Paint over the bottom of the table
                    return false;
                }
                // A border is drawn wherever the owning unit changes between adjacent rows.
                if (mExternal.MhiObjects[objIndex].IUIndex != mExternal.MhiObjects[lastIndex].IUIndex ||
                    mExternal.MhiObjects[objIndex].OUIndex != mExternal.MhiObjects[lastIndex].OUIndex)
                {//Paint between OUs and IUs.
                    return true;
                }

                //every other case return false;
                return false;
            }
            catch (Exception e)
            {
                // Any exception, such as an index outside the list, is logged and gives no border.
                SessionLog.WriteError(e);
                return false;
            }
        }

        /// <summary>
        /// Checks the internal part of a row changed from code
        /// </summary>
        public override DataGridViewRow CheckInternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            tempDataRow = mInternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
            return tempDataRow;
        }

        /// <summary>
        /// Checks the external part of a row changed from code
        /// </summary>
        public override DataGridViewRow CheckExternalRow(DataGridViewRow tempDataRow, int indexChanged, ref bool isCorrect)
        {
            tempDataRow = mExternal.CheckThisRow(tempDataRow, indexChanged, ref isCorrect);
            return tempDataRow;
        }

        /// <summary>
        /// Validates the signal in the Signals window
        /// </summary>
        /// <param name="colIndex"></param>
        /// <param name="rowIndex"></param>
        /// <param name="formattedValue"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation valResult;
            // Column indexes below the internal column count belong to BACnet. The next block,
            // offset by that count, belongs to the external protocol. Any column beyond both is
            // accepted.
            if (colIndex < mInternal.ColumnsCount)
            {
                // Example: if mInternal.ColumnsCount is 12, column 14 is checked as external
                // column 2.
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out valResult);
            }
            else if (colIndex >= mInternal.ColumnsCount && colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out valResult);
            }
            return true;
        }

        /// <summary>
        /// objCfgId is used directly as a list index, which holds while ConfigID equals list
        /// position.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                // When disabled rows are hidden, a row is shown only if its device is enabled and
                // its BACnet object is active.
                row.Visible = this.mExternal.IsEnabledDevice(mExternal.MhiObjects[objCfgId]) && mInternal.BacObjects[objCfgId].Active;
            }
            else
            {
                row.Visible = true;
            }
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
        /// Matches each old MH object to the regenerated one with the same IU, OU, SignalSpecIndex
        /// and SignalIndex, and copies only the old Active flag onto a copy of the new BACnet
        /// object. The old lists must be parallel, since _userMHIObjects[i] is read for
        /// _userBACObjects[i].
        /// </summary>
        private void RestoreUserConfig(List<BACNetSrvObject> _userBACObjects, List<MhObject> _userMHIObjects)
        {
            for (int i = 0; i < _userBACObjects.Count; i++)
            {
                //Restore Active config in default objects
                int index = mExternal.MhiObjects.FindIndex(x => x.IUIndex == _userMHIObjects[i].IUIndex &&
                                                              x.OUIndex == _userMHIObjects[i].OUIndex &&
                                                              x.SignalSpecIndex == _userMHIObjects[i].SignalSpecIndex &&
                                                              x.SignalIndex == _userMHIObjects[i].SignalIndex);
                // Old signals with no match, such as those of a now-disabled unit, are dropped.
                // New signals with no old match keep their defaults.
                if (index != -1)
                {
                    var obj = new BACNetSrvObject(mInternal.BacObjects[index]);
                    obj.Active = _userBACObjects[i].Active;
                    mInternal.BacObjects[index] = obj;
                }
            }
        }

        /// <summary>
        /// sender is the new MonitoringOU flag. It is stored before any signals change, and the
        /// grid and save requests follow in both directions.
        /// </summary>
        private void AddRemoveAllOU(object sender, EventArgs e)
        {
            mExternal.GlobalConfig.MonitoringOU = (bool)sender;
            // Only enabled OUs gain or lose signals. Disabled ones have none to remove.
            if (mExternal.GlobalConfig.MonitoringOU)
            {
                foreach (var ou_unit in mExternal.OutdoorUnitList.Where(x => x.Enabled))
                {
                    CreateOUSignals(ou_unit);
                }
            }
            else
            {
                foreach (var ou_unit in mExternal.OutdoorUnitList.Where(x => x.Enabled))
                {
                    DeleteUnitSignals(ou_unit, false);
                }
            }
            UpdateSignalsGridView(sender: "", e);
            UpdateNeedSave(sender: "", e);
        }

        /// <summary>
        /// Inserts the IU block at its sorted position. Example with SUPERLINK2 and no consumption:
        /// broadcast at 0..5, OU 0 at 6..24 (19 objects), IU 0 at 25..50 (26 objects). IU 1 then
        /// goes in at 51, while re-creating IU 0 would start at 25.
        /// </summary>
        public void CreateUnitSignals(MhUnit unit)
        {
            int unitIndex = unit.Index;
            int position = CalculteIdToInsert(unitIndex, true);
            // This count must equal the number of objects CreateSignalsWithParams adds, or the
            // shifted ConfigIDs leave gaps or collisions.
            int signalsToAdd = GetSignalsToAdd();
            // ConfigIDs at and after the insert position are shifted up first, so the new unit's
            // objects can take the freed IDs. Both lists are then re-sorted by ConfigID so list
            // index matches ConfigID again.
            mInternal.IncrementIdxConfig(position - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(position - 1, signalsToAdd);

            CreateSignalsWithParams(unit, position);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.MhiObjects = mExternal.MhiObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Returns how many objects one IU gets: 20 under any protocol but SUPERLINK2. Under
        /// SUPERLINK2 it is 26 with consumption disabled, 29 with total-only consumption, and 32
        /// for any other signal mode.
        /// </summary>
        private int GetSignalsToAdd()
        {
            // The signal constants double as counts here. CONS_YESTERDAY (26) is the 20 base IU
            // signals plus the 6 bus-I extras. YESTERDAY_HEAT (29) adds the 3 total-only
            // consumption signals, and YESTERDAY_COOL (32) adds the 6 heat/cool ones. Without
            // bus-I the count is THERMO_ONOFF_S + 1 = 20.
            if (this.mExternal.GlobalConfig.CommProtocol == Protocols.MH.Models.MhiCommunicationProtocol.SUPERLINK2)
            {
                if (this.mExternal.ConsumptionFunc.Enabled)
                {
                    if (this.mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.ONLY_TOTAL)
                    {
                        return SIG_BAC_MH_IU_CONS_YESTERDAY_HEAT;
                    }
                    else
                    {
                        return SIG_BAC_MH_IU_CONS_YESTERDAY_COOL;
                    }
                }
                else
                {
                    return SIG_BAC_MH_IU_CONS_YESTERDAY;
                }
            }
            else
            {
                return SIG_BAC_MH_IU_THERMO_ONOFF_S + 1;
            }
        }

        /// <summary>
        /// Creates the BACnet objects for one IU starting at configID, then the MH objects at the
        /// same IDs, so each pair shares a ConfigID. The count and conditions must stay in step
        /// with GetSignalsToAdd: 20 base objects, 6 more under SUPERLINK2, and 3 or 6 consumption
        /// objects when consumption is enabled.
        /// </summary>
        private void CreateSignalsWithParams(MhUnit unit, int configID = -1)
        {
            int boID;
            if (configID == -1)
            {
                // With -1 the IDs continue from the current list count, so the block is appended
                // at the end.
                boID = mInternal.BacObjects.Count;
            }
            else
            {
                boID = configID;
            }

            // These units codes are 62 for Celsius and 64 when the MH temperature mode is
            // Fahrenheit.
            int celsius_units = 62;
            if (this.mExternal.GlobalConfig.MhTemperatureUnits == JalvirixMH.MHITemperatureMode.FAHRENHEITs)
            {
                celsius_units = 64;
            }

            // boID++ hands out consecutive ConfigIDs in call order, so reordering these calls
            // changes which ConfigID each signal gets.
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_STATUS, boID++, BacnetType.BI, true, -1, -1, false, false);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_ONOFF_S, boID++, BacnetType.BI, true, -1, -1, false, false);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_ONOFF_C, boID++, BacnetType.BO, true, -1, -1, false, false);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_OPMODE_S, boID++, BacnetType.MI, true, -1, -1, false, false);
            // The command MO objects use remap tables 0, 1 and 2 from InitializeConversions: mode
            // uses 0, fan speed 1, vane position 2.
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_OPMODE_C, boID++, BacnetType.MO, true, -1, -1, false, false, conversionID: 0);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_TEMP_SP_S, boID++, BacnetType.AI, true, celsius_units, -1, false, false);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_TEMP_SP_C, boID++, BacnetType.AO, true, celsius_units, -1, false, false);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_FANSPEED_S, boID++, BacnetType.MI, true, -1, -1, false, false);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_FANSPEED_C, boID++, BacnetType.MO, true, -1, -1, false, false, conversionID: 1);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_LOCK_S, boID++, BacnetType.BI, true, -1, -1, false, false);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_LOCK_C, boID++, BacnetType.BO, true, -1, -1, false, false);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_VANE_POS_S, boID++, BacnetType.MI, true, -1, -1, false, false);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_VANE_POS_C, boID++, BacnetType.MO, true, -1, -1, false, false, conversionID: 2);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_ROOM_TEMP, boID++, BacnetType.AI, true, celsius_units, -1, false, false);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_FILTER_SIGN_S, boID++, BacnetType.BI, true, -1, -1, false, false);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_UNIT_ERROR_S, boID++, BacnetType.AI, true, 95, -1, false, false);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_COMPRESSOR_S, boID++, BacnetType.BI, true, -1, -1, false, false);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_FILTER_RESET_C, boID++, BacnetType.BO, true, -1, -1, false, false);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_RC_ERROR_RESET_C, boID++, BacnetType.BO, true, -1, -1, false, false);
            CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_THERMO_ONOFF_S, boID++, BacnetType.BI, true, -1, -1, false, false);

            if (this.mExternal.GlobalConfig.CommProtocol == Protocols.MH.Models.MhiCommunicationProtocol.SUPERLINK2)
            {
                CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_EXP_VALVE_S, boID++, BacnetType.AI, true, 95, -1, false, false);
                CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_DECISION_FREQ_S, boID++, BacnetType.AI, true, SIG_BAC_MH_IU_CONS_TODAY, -1, false, false);
                CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_DEMAND_FREQ_S, boID++, BacnetType.AI, true, SIG_BAC_MH_IU_CONS_TODAY, -1, false, false);
                CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP_S, boID++, BacnetType.AI, true, celsius_units, -1, false, false);
                // Heat exchange low 2 and 3 start inactive unless AddressesStorer holds a stored
                // Active flag for them.
                CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP_S, boID++, BacnetType.AI, false, celsius_units, -1, false, false);
                CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP_S, boID++, BacnetType.AI, false, celsius_units, -1, false, false);
                if (this.mExternal.ConsumptionFunc.Enabled)
                {
                    // Operation 3 is applied only for kWh, and Wh values pass unconverted with -1.
                    int conversionToKWH = this.mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? 3 : -1;
                    int unitTypeSignal = this.mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? 19 : 18;
                    if (this.mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.ONLY_TOTAL)
                    {
                        CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_CONS_YESTERDAY, boID++, BacnetType.AI, true, unitTypeSignal, -1, false, false, conversionID: conversionToKWH);
                        CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_CONS_TODAY, boID++, BacnetType.AI, true, unitTypeSignal, -1, false, false, conversionID: conversionToKWH);
                        CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_CONS_TOTAL, boID++, BacnetType.AI, true, unitTypeSignal, -1, false, false, conversionID: conversionToKWH);
                    }
                    else if(this.mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.COOL_HEAT_MODES)
                    {
                        CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_CONS_YESTERDAY_HEAT, boID++, BacnetType.AI, true, unitTypeSignal, -1, false, false, conversionID: conversionToKWH);
                        CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_CONS_TODAY_HEAT, boID++, BacnetType.AI, true, unitTypeSignal, -1, false, false, conversionID: conversionToKWH);
                        CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_CONS_TOTAL_HEAT, boID++, BacnetType.AI, true, unitTypeSignal, -1, false, false, conversionID: conversionToKWH);
                        CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_CONS_YESTERDAY_COOL, boID++, BacnetType.AI, true, unitTypeSignal, -1, false, false, conversionID: conversionToKWH);
                        CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_CONS_TODAY_COOL, boID++, BacnetType.AI, true, unitTypeSignal, -1, false, false, conversionID: conversionToKWH);
                        CreateMHBACObject(unit.Index, -1, SIG_BAC_MH_IU_CONS_TOTAL_COOL, boID++, BacnetType.AI, true, unitTypeSignal, -1, false, false, conversionID: conversionToKWH);
                    }
                }
            }

            // The MH IDs restart from the same base, so MH object k of this unit gets the same
            // ConfigID as BACnet object k.
            if (configID == -1)
            {
                boID = mExternal.MhiObjects.Count;
            }
            else
            {
                boID = configID;
            }

            // C# evaluates arguments left to right: boID is read, then boID++ yields the same
            // value before incrementing. So both ID arguments carry the same number, for example
            // 25 and 25, and the next call gets 26.
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, true, true, true, 0, SIG_BAC_MH_IU_STATUS);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, 2, SIG_BAC_MH_IU_ONOFF_S);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, false, 1, SIG_BAC_MH_IU_ONOFF_C);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, 4, SIG_BAC_MH_IU_OPMODE_S, 0, true);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, false, 3, SIG_BAC_MH_IU_OPMODE_C);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, 6, SIG_BAC_MH_IU_TEMP_SP_S);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, false, 5, SIG_BAC_MH_IU_TEMP_SP_C);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, 8, SIG_BAC_MH_IU_FANSPEED_S, 1, true);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, false, 7, SIG_BAC_MH_IU_FANSPEED_C);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, 10, SIG_BAC_MH_IU_LOCK_S);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, false, 9, SIG_BAC_MH_IU_LOCK_C);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, 12, SIG_BAC_MH_IU_VANE_POS_S, 2, true);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, false, 11, SIG_BAC_MH_IU_VANE_POS_C);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, 13, SIG_BAC_MH_IU_ROOM_TEMP);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, 14, SIG_BAC_MH_IU_FILTER_SIGN_S);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, 15, SIG_BAC_MH_IU_UNIT_ERROR_S);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, 16, SIG_BAC_MH_IU_COMPRESSOR_S);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, false, 17, SIG_BAC_MH_IU_FILTER_RESET_C);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, false, 18, SIG_BAC_MH_IU_RC_ERROR_RESET_C);
            mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP_S, SIG_BAC_MH_IU_THERMO_ONOFF_S);

            if (this.mExternal.GlobalConfig.CommProtocol == Protocols.MH.Models.MhiCommunicationProtocol.SUPERLINK2)
            {
                mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, SIG_BAC_MH_IU_THERMO_ONOFF_S, SIG_BAC_MH_IU_EXP_VALVE_S);
                mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, SIG_BAC_MH_IU_EXP_VALVE_S, SIG_BAC_MH_IU_DECISION_FREQ_S);
                mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, SIG_BAC_MH_IU_DECISION_FREQ_S, SIG_BAC_MH_IU_DEMAND_FREQ_S);
                mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, SIG_BAC_MH_IU_DEMAND_FREQ_S, SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP_S);
                mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP_S, SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP_S);
                mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, true, true, true, SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP_S, SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP_S);
                if (this.mExternal.ConsumptionFunc.Enabled)
                {
                    int conversionToKWH = this.mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? 3 : -1;
                    if (this.mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.ONLY_TOTAL)
                    {
                        mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, 35, SIG_BAC_MH_IU_CONS_YESTERDAY, conversionToKWH, true);
                        mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, SIG_BAC_MH_IU_CONS_TOTAL_COOL, SIG_BAC_MH_IU_CONS_TODAY, conversionToKWH, true);
                        mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, SIG_BAC_MH_IU_CONS_TODAY_COOL, SIG_BAC_MH_IU_CONS_TOTAL, conversionToKWH, true);
                    }
                    else if (this.mExternal.ConsumptionFunc.SignalMode == MeterSignalMode.COOL_HEAT_MODES)
                    {
                        mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, SIG_BAC_MH_IU_CONS_YESTERDAY_HEAT, SIG_BAC_MH_IU_CONS_YESTERDAY_HEAT, conversionToKWH, true);
                        mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, SIG_BAC_MH_IU_CONS_TOTAL, SIG_BAC_MH_IU_CONS_TODAY_HEAT, conversionToKWH, true);
                        mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, SIG_BAC_MH_IU_CONS_TODAY, SIG_BAC_MH_IU_CONS_TOTAL_HEAT, conversionToKWH, true);
                        mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, SIG_BAC_MH_IU_CONS_YESTERDAY_COOL, SIG_BAC_MH_IU_CONS_YESTERDAY_COOL, conversionToKWH, true);
                        mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, SIG_BAC_MH_IU_CONS_TOTAL_HEAT, SIG_BAC_MH_IU_CONS_TODAY_COOL, conversionToKWH, true);
                        mExternal.CreateMhiObject(boID, boID++, unit.Index, -1, false, true, true, SIG_BAC_MH_IU_CONS_TODAY_HEAT, SIG_BAC_MH_IU_CONS_TOTAL_COOL, conversionToKWH, true);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the 19 OU objects only under SUPERLINK2. With any other protocol nothing is
        /// added, which matches CalculeOuSignalsToAdd returning 0.
        /// </summary>
        private void CreateOUSignals(MhUnit unit, int configID = -1)
        {
            int boID;
            if (configID == -1)
            {
                boID = mInternal.BacObjects.Count;
            }
            else
            {
                boID = configID;
            }

            int celsius_units = 62;
            if (this.mExternal.GlobalConfig.MhTemperatureUnits == JalvirixMH.MHITemperatureMode.FAHRENHEITs)
            {
                celsius_units = 64;
            }

            if (this.mExternal.GlobalConfig.CommProtocol == Protocols.MH.Models.MhiCommunicationProtocol.SUPERLINK2)
            {
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_COMPRESSSOR_1_FREQ, boID++, BacnetType.AI, true, SIG_BAC_MH_IU_CONS_TODAY, -1, true, false);

                // Of each numbered pair only the first starts active. Compressor 2, exchanges
                // 2..4, discharge 2, crankcase 2 and current 2 are created inactive unless
                // AddressesStorer says otherwise, and every OU object is passed isVirtual true.
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_COMPRESSSOR_2_FREQ, boID++, BacnetType.AI, false, SIG_BAC_MH_IU_CONS_TODAY, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP, boID++, BacnetType.AI, true, celsius_units, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP, boID++, BacnetType.AI, false, celsius_units, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP, boID++, BacnetType.AI, false, celsius_units, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP, boID++, BacnetType.AI, false, celsius_units, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP, boID++, BacnetType.AI, true, celsius_units, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP, boID++, BacnetType.AI, false, celsius_units, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP, boID++, BacnetType.AI, false, celsius_units, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP, boID++, BacnetType.AI, false, celsius_units, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_TEMP, boID++, BacnetType.AI, true, celsius_units, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_DISCHARGE_PIPE_TEMP_1, boID++, BacnetType.AI, true, celsius_units, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_DISCHARGE_PIPE_TEMP_2, boID++, BacnetType.AI, false, celsius_units, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_CRACNKCASE_1_TEMP, boID++, BacnetType.AI, true, celsius_units, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_CRACNKCASE_2_TEMP, boID++, BacnetType.AI, false, celsius_units, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_COMPRESSOR_1_CURRENT, boID++, BacnetType.AI, true, 3, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_COMPRESSOR_2_CURRENT, boID++, BacnetType.AI, false, 3, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_HIGH_PRESSURE, boID++, BacnetType.AI, true, 95, -1, true, false);
                CreateMHBACObject(-1, unit.Index, SIG_BAC_MH_OU_LOW_PRESSURE, boID++, BacnetType.AI, true, 95, -1, true, false);
            }

            // As in the IU case, MH IDs restart from the same base, so both halves of each OU
            // signal share a ConfigID.
            if (configID == -1)
            {
                boID = mExternal.MhiObjects.Count;
            }
            else
            {
                boID = configID;
            }

            if (this.mExternal.GlobalConfig.CommProtocol == Protocols.MH.Models.MhiCommunicationProtocol.SUPERLINK2)
            {
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_COMPRESSSOR_1_FREQ, SIG_BAC_MH_OU_COMPRESSSOR_1_FREQ);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_COMPRESSSOR_2_FREQ, SIG_BAC_MH_OU_COMPRESSSOR_2_FREQ);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP, SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP, SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP, SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP, SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP, SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP, SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP, SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP, SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_TEMP, SIG_BAC_MH_OU_TEMP);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_DISCHARGE_PIPE_TEMP_1, SIG_BAC_MH_OU_DISCHARGE_PIPE_TEMP_1);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_DISCHARGE_PIPE_TEMP_2, SIG_BAC_MH_OU_DISCHARGE_PIPE_TEMP_2);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_CRACNKCASE_1_TEMP, SIG_BAC_MH_OU_CRACNKCASE_1_TEMP);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_CRACNKCASE_2_TEMP, SIG_BAC_MH_OU_CRACNKCASE_2_TEMP);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_COMPRESSOR_1_CURRENT, SIG_BAC_MH_OU_COMPRESSOR_1_CURRENT);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_COMPRESSOR_2_CURRENT, SIG_BAC_MH_OU_COMPRESSOR_2_CURRENT);
                mExternal.CreateMhiObject(boID, boID++, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_HIGH_PRESSURE, SIG_BAC_MH_OU_HIGH_PRESSURE);
                // The last call reads boID without incrementing, since no further ID is needed.
                mExternal.CreateMhiObject(boID, boID, -1, unit.Index, false, true, true, SIG_BAC_MH_OU_LOW_PRESSURE, SIG_BAC_MH_OU_LOW_PRESSURE);
            }
        }

        /// <summary>
        /// Creates one BACnet object, taking its name, default instance and allowed-values text
        /// from the tables in this class. cfgID is passed in two argument positions, and in CUSTOM
        /// mode the instance may come from AddressesStorer through GetBACInstanceFromMHUnit.
        /// </summary>
        private void CreateMHBACObject(int unitIdx, int ouIndex, int idxSignal, int cfgID, BacnetType type, bool enabled,
                                        int units, int stateIndex, bool isVirtual, bool isGeneral, int conversionID = -1, bool conversionInverted = false)
        {
            // A stored user Active flag for this signal overrides the default enabled value.
            var isActive = this.AddressesStorer.GetActiveFromUnit(enabled, idxSignal, unitIdx, ouIndex, -1);
            mInternal.CreateBacNetObject(this.GetBACNameFromIndex(unitIdx, ouIndex, idxSignal), type, isActive, units, stateIndex, -1, -1,
                cfgID, cfgID, isVirtual, true, this.GetBACInstanceFromMHUnit(unitIdx, ouIndex, idxSignal), -1, isGeneral,
                GetAllowedValues(unitIdx, ouIndex, idxSignal, mExternal.GlobalConfig.MhTemperatureUnits), conversionID: conversionID, conversionInverted: conversionInverted);
        }

        /// <summary>
        /// Returns the allowed-values text for a signal. Temperature signals use the code string
        /// for the given temperature mode, and unknown signals or the case with both indexes set
        /// give an empty string.
        /// </summary>
        private string GetAllowedValues(int iuIndex, int ouIndex, int signalIndex, JalvirixMH.MHITemperatureMode tempMode)
        {
            string tempAllowedValues = TypeUtils.GetTemperatureCodeString(tempMode);
            if (iuIndex == -1 && ouIndex == -1)
            {//Broadcast
                switch (signalIndex)
                {
                    case SIG_BAC_MH_ALL_STATUS:
                        return "0-No error, 1-Error";
                    case SIG_BAC_MH_ALL_ONOFF:
                        return "0-Off, 1-On";
                    case SIG_BAC_MH_ALL_MODE:
                        return "1-Heat, 2-Cool, 3-Fan, 4-Dry, 5-Auto";
                    case SIG_BAC_MH_ALL_SETPOINT:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_ALL_FANSPEED:
                        return "1-Low, 2-Medium, 3-High, 4-Powerful";
                    case SIG_BAC_MH_ALL_LOCK:
                        return "0-Unlock, 1-Lock";
                    default:
                        return "";
                }
            }
            else if (ouIndex == -1)
            {//IU
                switch (signalIndex)
                {
                    case SIG_BAC_MH_IU_STATUS:
                        return "0-No Error, 1-Error";
                    case SIG_BAC_MH_IU_ONOFF_S:
                        return "0-Off,1-On";
                    case SIG_BAC_MH_IU_ONOFF_C:
                        return "0-Off,1-On";
                    case SIG_BAC_MH_IU_OPMODE_S:
                        return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto";
                    case SIG_BAC_MH_IU_OPMODE_C:
                        return "1-Heat,2-Cool,3-Fan,4-Dry,5-Auto";
                    case SIG_BAC_MH_IU_TEMP_SP_S:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_IU_TEMP_SP_C:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_IU_FANSPEED_S:
                        return "1-Low, 2-Medium, 3-High, 4-Powerful";
                    case SIG_BAC_MH_IU_FANSPEED_C:
                        return "1-Low, 2-Medium, 3-High, 4-Powerful";
                    case SIG_BAC_MH_IU_LOCK_S:
                        return "0-Unlock, 1-Lock";
                    case SIG_BAC_MH_IU_LOCK_C:
                        return "0-Unlock, 1-Lock";
                    case SIG_BAC_MH_IU_VANE_POS_S:
                        return "1-Swing, 2-Pos1, 3-Pos2, 4-Pos3, 5-Pos4";
                    case SIG_BAC_MH_IU_VANE_POS_C:
                        return "1-Swing, 2-Pos1, 3-Pos2, 4-Pos3, 5-Pos4";
                    case SIG_BAC_MH_IU_ROOM_TEMP:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_IU_FILTER_SIGN_S:
                        return "0-Off,1-On";
                    case SIG_BAC_MH_IU_UNIT_ERROR_S:
                        return "0-No Error, X-Error(0..255)";//Error code on 0..255
                    case SIG_BAC_MH_IU_COMPRESSOR_S:
                        return "0-Off,1-On";
                    case SIG_BAC_MH_IU_FILTER_RESET_C:
                        return "0-No reset, 1-Reset";
                    case SIG_BAC_MH_IU_RC_ERROR_RESET_C:
                        return "0-No reset, 1-Reset";
                    case SIG_BAC_MH_IU_THERMO_ONOFF_S:
                        return "0-Off,1-On";
                    case SIG_BAC_MH_IU_EXP_VALVE_S:
                        return "000..999";
                    case SIG_BAC_MH_IU_DECISION_FREQ_S:
                        return "0..255 Hz";
                    case SIG_BAC_MH_IU_DEMAND_FREQ_S:
                        return "0..255 Hz";
                    case SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_1_TEMP_S:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_2_TEMP_S:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_IU_HEAT_EXCHANGE_LOW_3_TEMP_S:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_IU_CONS_YESTERDAY:
                    case SIG_BAC_MH_IU_CONS_TODAY:
                    case SIG_BAC_MH_IU_CONS_TOTAL:
                    case SIG_BAC_MH_IU_CONS_YESTERDAY_HEAT:
                    case SIG_BAC_MH_IU_CONS_TODAY_HEAT:
                    case SIG_BAC_MH_IU_CONS_TOTAL_HEAT:
                    case SIG_BAC_MH_IU_CONS_YESTERDAY_COOL:
                    case SIG_BAC_MH_IU_CONS_TODAY_COOL:
                    // Consumption values reach BACnet already converted, so only the unit name is
                    // shown.
                    case SIG_BAC_MH_IU_CONS_TOTAL_COOL:
                        return this.mExternal.ConsumptionFunc.Units == MeterUnits.KWH ? "kWh" : "Wh";//conversion are made externaly
                    default:
                        return "";
                }
            }
            else if (iuIndex == -1)
            {//OU
                switch (signalIndex)
                {
                    case SIG_BAC_MH_OU_COMPRESSSOR_1_FREQ:
                        return "Hz";
                    case SIG_BAC_MH_OU_COMPRESSSOR_2_FREQ:
                        return "Hz";
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_1_TEMP:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_2_TEMP:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_3_TEMP:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_LOW_4_TEMP:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_1_TEMP:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_2_TEMP:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_3_TEMP:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_OU_HEAT_EXCHANGE_HIGH_4_TEMP:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_OU_TEMP:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_OU_DISCHARGE_PIPE_TEMP_1:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_OU_DISCHARGE_PIPE_TEMP_2:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_OU_CRACNKCASE_1_TEMP:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_OU_CRACNKCASE_2_TEMP:
                        return string.Format("{0}", tempAllowedValues);
                    case SIG_BAC_MH_OU_COMPRESSOR_1_CURRENT:
                        return "Amperes";
                    case SIG_BAC_MH_OU_COMPRESSOR_2_CURRENT:
                        return "Amperes";
                    case SIG_BAC_MH_OU_HIGH_PRESSURE:
                        return "MPa";
                    case SIG_BAC_MH_OU_LOW_PRESSURE:
                        return "MPa";
                    default:
                        return "";
                }
            }

            return "";
        }

    #endregion
    private void SetConversions() { }

        /// <summary>
        /// Finds the ConfigID at which a unit's block should start: one past the highest ConfigID
        /// among signals that sort before it.
        /// </summary>
        private int CalculteIdToInsert(int selectedUnit, bool isIndoor)
        {
            List<MhObject> existingSignalsByUnit;
            if (isIndoor)
            {
                // Every signal with a lower IUIndex counts as earlier, and that includes OU and
                // broadcast signals (IUIndex -1). So indoor units are always placed after all OU
                // signals.
                existingSignalsByUnit = mExternal.MhiObjects.Where(x => x.IUIndex < selectedUnit).ToList();
            }
            else
            {
                // For OUs only OU objects of a lower index count. Example: with broadcast at 0..5
                // and OU 0 at 6..24, OU 1 inserts at 25 and re-creating OU 0 starts at 6.
                existingSignalsByUnit = mExternal.MhiObjects.Where(x => x.IUIndex == -1 && x.OUIndex != -1 && x.OUIndex < selectedUnit).ToList();
            }

            // With no earlier signals, insertion starts right after the 6 broadcast objects at
            // ConfigIDs 0..5.
            if (existingSignalsByUnit.Count == 0)
            {
                return GetSignalsToAddBroadcast();
            }
            else
            {
                //Return the last position of last previous signal from selected unit
                return existingSignalsByUnit.OrderByDescending(x => x.ConfigID).First().ConfigID + 1;
            }
        }

        /// <summary>
        /// Uses the same shift, create and re-sort sequence as CreateUnitSignals, for one OU. Under
        /// a protocol other than SUPERLINK2 the shift is by 0 and no objects are created.
        /// </summary>
        public void CreateOUSignals(MhUnit unit)
        {
            //Add new objects for unit
            int signalsToAdd = CalculeOuSignalsToAdd();

            //Look for position in tables and increment
            int position = CalculteIdToInsert(unit.Index, false);
            mInternal.IncrementIdxConfig(position - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(position - 1, signalsToAdd);
            CreateOUSignals(unit, position);
            mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.MhiObjects = mExternal.MhiObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Must equal the number of BACnet objects CreateOUSignals(unit, position) adds, or the
        /// shifted ConfigIDs would leave gaps or collide.
        /// </summary>
        private int CalculeOuSignalsToAdd()
        {
            if (this.mExternal.GlobalConfig.CommProtocol == Protocols.MH.Models.MhiCommunicationProtocol.SUPERLINK2)
            {
                // This returns 19, which is the number of OU objects CreateOUSignals(unit,
                // position) adds under bus-I. Any other protocol adds none.
                return SIG_BAC_MH_OU_LOW_PRESSURE + 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Deletes the 6 broadcast objects from the highest ConfigID down. Each DeleteObject
        /// renumbers the later objects, so unit objects end up 6 lower.
        /// </summary>
        private void DeleteGlobalSignals()
        {
            var broadcastObjs = mExternal.MhiObjects.Where(x => x.IUIndex == -1 && x.OUIndex == -1).ToList().OrderByDescending(x => x.ConfigID).ToList();
            foreach (var thisObj in broadcastObjs)
            {
                DeleteObject(thisObj.ConfigID);
            }
        }

        public void CreateGlobalSignals()
        {
            // Broadcast signals are created only when none exist, which prevents a second set of
            // 6.
            if (mExternal.MhiObjects.Where(x => x.IUIndex == -1 && x.OUIndex == -1).ToList().Count == 0)
            {
                // The broadcast block always goes at position 0, so every existing object is
                // shifted up by 6 before the new ones take ConfigIDs 0..5.
                int position = CalculteIdToInsertBroadcast();
                int signalsToAdd = GetSignalsToAddBroadcast();

                mInternal.IncrementIdxConfig(position - 1, signalsToAdd);
                mExternal.IncrementIdxConfig(position - 1, signalsToAdd);
                CreateGlobalSignalsWithParams(position);
                mInternal.BacObjects = mInternal.BacObjects.OrderBy(x => x.ConfigID).ToList();
                mExternal.MhiObjects = mExternal.MhiObjects.OrderBy(x => x.ConfigID).ToList();
            }
        }

        /// <summary>
        /// With position -1 the block would be appended at the end; CreateGlobalSignals always
        /// passes 0.
        /// </summary>
        private void CreateGlobalSignalsWithParams(int position)
        {
            int boID;
            if (position == -1)
            {
                boID = mInternal.BacObjects.Count;
            }
            else
            {
                boID = position;
            }

            int celsius_units = 62;
            if (this.mExternal.GlobalConfig.MhTemperatureUnits == JalvirixMH.MHITemperatureMode.FAHRENHEITs)
            {
                celsius_units = 64;
            }

            // Broadcast objects are created active, virtual and general. Mode and fan speed
            // commands use remap tables 0 and 1, as the IU commands do.
            CreateMHBACObject(-1, -1, SIG_BAC_MH_ALL_STATUS, boID++, BacnetType.BI, true, -1, -1, true, true);
            CreateMHBACObject(-1, -1, SIG_BAC_MH_ALL_ONOFF, boID++, BacnetType.BO, true, -1, -1, true, true);
            CreateMHBACObject(-1, -1, SIG_BAC_MH_ALL_MODE, boID++, BacnetType.MO, true, -1, -1, true, true, conversionID: 0);
            CreateMHBACObject(-1, -1, SIG_BAC_MH_ALL_SETPOINT, boID++, BacnetType.AO, true, celsius_units, -1, true, true);
            CreateMHBACObject(-1, -1, SIG_BAC_MH_ALL_FANSPEED, boID++, BacnetType.MO, true, -1, -1, true, true, conversionID: 1);
            // The last call uses boID without incrementing, and boID is then reset for the MH
            // half.
            CreateMHBACObject(-1, -1, SIG_BAC_MH_ALL_LOCK, boID, BacnetType.BO, true, -1, -1, true, true);

            if (position == -1)
            {
                boID = mInternal.BacObjects.Count;
            }
            else
            {
                boID = position;
            }

            // As with unit signals, both ID arguments get the same value because boID is read
            // before boID++ increments it.
            mExternal.CreateMhiObject(boID, boID++, -1, -1, true, true, true, 0, SIG_BAC_MH_ALL_STATUS);
            mExternal.CreateMhiObject(boID, boID++, -1, -1, true, true, false, 1, SIG_BAC_MH_ALL_ONOFF);
            mExternal.CreateMhiObject(boID, boID++, -1, -1, true, true, false, 2, SIG_BAC_MH_ALL_MODE);
            mExternal.CreateMhiObject(boID, boID++, -1, -1, true, true, false, 3, SIG_BAC_MH_ALL_SETPOINT);
            mExternal.CreateMhiObject(boID, boID++, -1, -1, true, true, false, 4, SIG_BAC_MH_ALL_FANSPEED);
            mExternal.CreateMhiObject(boID, boID, -1, -1, true, true, false, 5, SIG_BAC_MH_ALL_LOCK);
        }

        private int CalculteIdToInsertBroadcast()
        {
            return 0;
        }

        /// <summary>
        /// Collects visible column indexes: internal first, then external ones offset by the
        /// internal column count, matching the row layout.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            var retList = new List<int>();
            int relativeOffset = 0;

            mInternal.GetVisibleColumns(retList, relativeOffset);
            relativeOffset += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(retList, relativeOffset);
            return retList;
        }

        /// <summary>
        /// Conversion columns are added only when ConversionsEnabled is true. In this project it
        /// returns false, so the list is empty.
        /// </summary>
        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            var returnList = new List<DataGridViewColumn>();

            if (ConversionsEnabled())
            {
                returnList.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return returnList;
        }

        /// <summary>
        /// Columns past both protocol ranges keep the default and allow multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool allowMultiChange = true;
            if (columnIndex < mInternal.ColumnsCount)
            {
                //Internal
                allowMultiChange = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                //External
                allowMultiChange = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return allowMultiChange;
        }

        /// <summary>
        /// An object counts as enabled exactly when its MH device is enabled; its Active flag is
        /// not considered.
        /// </summary>
        public override bool IsEnabledObject(int objectId)
        {
            if (mExternal.IsEnabledDevice(mExternal.MhiObjects[objectId]))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Check if the value is correct
        /// </summary>
        /// <param name="firstRowIndex"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override bool CheckThisValue(int firstRowIndex, int rowIndex, int columnIndex, object value)
        {
            // Only the BACnet side validates here; the MH side is not consulted.
            if (!mInternal.CheckThisValue(firstRowIndex, rowIndex, value, columnIndex, false, false))
            {
                return false;
            }
            return true;
        }


        public override bool IsFixedRows()
        {
            // Rows cannot be added or removed by hand, because the object count is driven by the
            // unit configuration.
            return true;//MH object count does not change during execution.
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
        /// Passes the new address and DHCP state to the BACnet side for its BBMD settings and
        /// always reports the change as handled.
        /// </summary>
        public override bool ChangedIPDetected(string ip, bool isDhcp)
        {
            mInternal.UpdateBBMDIP(ip, isDhcp);
            return true;
        }

        /// <summary>
        /// Rebuilds the fixed operations and remap tables that signal creation refers to by ID:
        /// remaps 0..2 for the MO commands and operation 3 for kWh consumption. Clearing first
        /// keeps repeated calls from adding duplicates.
        /// </summary>
        public void InitializeConversions()
        {
            mOperations.Clear();
            mFilters.Clear();

            //Specific Operations
            mOperations.Add(JalvirixConversion.CreateConversion(0, ConversionType.LUT_REMAP, 0, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(1, ConversionType.LUT_REMAP, 1, 0, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(2, ConversionType.LUT_REMAP, 2, 0, 0, 0));
            // Operation 3 is the conversion that consumption objects use when units are kWh.
            mOperations.Add(JalvirixConversion.CreateConversion(3, ConversionType.ARITH, 3.0f, 1.0f, 0, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(4, ConversionType.ARITH, -3.0f, 1.0f, 0, 0));

            mRemappings.Clear();
            // The remap tables are indexed by the conversionID given to the MO objects. Table 0
            // maps 0,1,2,3,4 to 1,0,2,4,3 (for example, 3 becomes 4), while tables 1 and 2 map
            // values to themselves.
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 5, 0, 0, new float[] { 0f, 1f, 2f, 3f, 4f }, new float[] { 1f, 0f, 2f, 4f, 3f }));
            // Table 1 has 4 entries and tables 0 and 2 have 5, matching the value ranges given to
            // each command.
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 4, 0, 0, new float[] { 0f, 1f, 2f, 3f }, new float[] { 0f, 1f, 2f, 3f }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 5, 0, 0, new float[] { 0f, 1f, 2f, 3f, 4f }, new float[] { 0f, 1f, 2f, 3f, 4f }));
        }

        /// <summary>
        /// Consumption reset is offered only when consumption is enabled and its restart option is
        /// set.
        /// </summary>
        internal override bool GetEnabledResetConsumptions()
        {
            return this.mExternal.ConsumptionFunc.Enabled && this.mExternal.ConsumptionFunc.EnableRestartConsumption;
        }

        #region Gateway Info
        public override bool HasGatewayImage => true;
        public override bool HasModelSelector => true;
        public override bool HasGatewayInformation => true;
        public override bool HasSupportedLicenses => true;
        public override bool HasSupportedOrderCodes => true;

        public override string GetImagePath
        {
            get => null;
        }

        public override string[] GetInformationGateway
        {
            get => new string[] { "*Some extra features are only available for S700 products" };
        }

        /// <summary>
        /// The licence names and order codes both come from the external protocol, whatever
        /// isDualTemplate is.
        /// </summary>
        public override string[] GetAvailableLicense(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableLicense;
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return mExternal.GetAvailableOrderCode;
        }
        #endregion
    }
}
