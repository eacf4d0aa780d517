/*
 * Ties a Modbus slave protocol (mInternal) to a PA protocol (mExternal) through two lists,
 * MbsObjects and PaObjects, kept the same length so that one index, matching ConfigID after each
 * re-sort, holds both sides of a signal. Form events about lines, units, occupancy, consumption or
 * slaves delete and regenerate the global, per-OU and per-IU signal groups, shifting config IDs
 * and re-sorting both lists. Before export, PreXBLActions builds the enabled subsets, sorts them
 * by address and cross-links their ExternalIDs, adding a binary-input or Modbus-master extra
 * protocol when consumption is on. InitializeExternalComms must run before CheckProject, which
 * reads the stored comm object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SelroTor;
using QuameTix.Common;
using QuameTix.Enums;
using QuameTix.Protocols;
using QuameTix.Protocols.MB;
using QuameTix.Protocols.MB.Internal;
using QuameTix.Protocols.PA;
using QuameTix.Protocols.PA.Models;
using Newtonsoft.Json;
using QuameTix.Properties;
using System.Xml;
using QuameTix.Common_classes.Models.Consumption;
using QuameTix.Protocols.MB.External;
using QuameTix.JalvirixUtils;

namespace QuameTix.Projects
{
    public class IntesisProjectMBSPA_RT : IntesisProject
    {
        #region INTERNAL SIGNALS

        #region SIG_MBS_PA_ALL

        /// <summary>
        /// Global signals shared by all units. Each value is the signal key for names, tooltips and
        /// addresses, and in fixed addressing it is also the register address itself:
        /// GetAddressFromSignal returns 0 to 24 for these, with no unit or line offset.
        /// </summary>
        private const int SIG_MBS_PA_ALL_OCC_COOLSETP = 0;
        private const int SIG_MBS_PA_ALL_OCC_HEATSETP = 1;
        private const int SIG_MBS_PA_ALL_UNOCC_COOLSETP = 2;
        private const int SIG_MBS_PA_ALL_UNOCC_HEATSETP = 3;
        private const int SIG_MBS_PA_ALL_OCC_CONTCHECK = 4;
        private const int SIG_MBS_PA_ALL_OCC_DEADBAND = 5;

        private const int SIG_MBS_PA_ALL_ON = 6;
        private const int SIG_MBS_PA_ALL_OFF = 7;

        private const int SIG_MBS_PA_ALL_MODE_AUTO = 8;
        private const int SIG_MBS_PA_ALL_MODE_HEAT = 9;
        private const int SIG_MBS_PA_ALL_MODE_DRY = 10;
        private const int SIG_MBS_PA_ALL_MODE_FAN = 11;
        private const int SIG_MBS_PA_ALL_MODE_COOL = 12;

        private const int SIG_MBS_PA_ALL_FANSPEED_AUTO = 13;
        private const int SIG_MBS_PA_ALL_FANSPEED_LOW = 14;
        private const int SIG_MBS_PA_ALL_FANSPEED_MED = 15;
        private const int SIG_MBS_PA_ALL_FANSPEED_HIGH = 16;

        private const int SIG_MBS_PA_ALL_VANE_STOP = 17;
        private const int SIG_MBS_PA_ALL_VANE_POS1 = 18;
        private const int SIG_MBS_PA_ALL_VANE_POS2 = 19;
        private const int SIG_MBS_PA_ALL_VANE_POS3 = 20;
        private const int SIG_MBS_PA_ALL_VANE_POS4 = 21;
        private const int SIG_MBS_PA_ALL_VANE_POS5 = 22;
        private const int SIG_MBS_PA_ALL_VANE_SWING = 23;

        private const int SIG_MBS_PA_ALL_SETPOINT = 24;

        #endregion

        #region SIG_MBS_PA_OU

        /// <summary>
        /// Signals created once per OU in a line. In fixed addressing they are offsets 0 to 6
        /// inside a 25-register block per OU; COMPRESS2 and COMPRESS3 are left out when a PAC unit
        /// uses that OU.
        /// </summary>
        private const int SIG_MBS_PA_OU_COMMERROR_S = 0;
        private const int SIG_MBS_PA_OU_DEMANDLIMIT = 1;
        private const int SIG_MBS_PA_OU_HIGHPRESSURE_S = 2;
        private const int SIG_MBS_PA_OU_LOWPRESSURE_S = 3;
        private const int SIG_MBS_PA_OU_COMPRESS1 = 4;
        private const int SIG_MBS_PA_OU_COMPRESS2 = 5;
        private const int SIG_MBS_PA_OU_COMPRESS3 = 6;

        #endregion

        #region SIG_MBS_IU_PA

        /// <summary>
        /// Per-IU signals. Every constant from 0 to 29 is also its register offset inside the
        /// unit's 100-register block, but the creation order in CreateSignalsWithParams differs:
        /// the two temperature-sensor rows (28 and 29) are created right after AMBTEMP_S and before
        /// REMOTECONTROL.
        /// </summary>
        private const int SIG_MBS_PA_IU_ONOFF = 0;
        private const int SIG_MBS_PA_IU_MODE = 1;
        private const int SIG_MBS_PA_IU_FANSPEED = 2;
        private const int SIG_MBS_PA_IU_VANEPOS = 3;
        private const int SIG_MBS_PA_IU_SETPOINT = 4;
        private const int SIG_MBS_PA_IU_AMBTEMP_S = 5;
        private const int SIG_MBS_PA_IU_REMOTECONTROL = 6;
        private const int SIG_MBS_PA_IU_DISCH_SETP_COOL = 7;
        private const int SIG_MBS_PA_IU_DISCH_SETP_HEAT = 8;
        private const int SIG_MBS_PA_IU_DISCH_CURRTEMP_S = 9;
        private const int SIG_MBS_PA_IU_HEAT_EXCHANGTEMP_S = 10;
        private const int SIG_MBS_PA_IU_HEAT_SETP_UPLIMIT_S = 11;
        private const int SIG_MBS_PA_IU_HEAT_SETP_LOWLIMIT_S = 12;
        private const int SIG_MBS_PA_IU_COOL_SETP_UPLIMIT_S = 13;
        private const int SIG_MBS_PA_IU_COOL_SETP_LOWLIMIT_S = 14;
        private const int SIG_MBS_PA_IU_DRY_SETP_UPLIMIT_S = 15;
        private const int SIG_MBS_PA_IU_DRY_SETP_LOWLIMIT_S = 16;
        private const int SIG_MBS_PA_IU_AUTO_SETP_UPLIMIT_S = 17;
        private const int SIG_MBS_PA_IU_AUTO_SETP_LOWLIMIT_S = 18;
        private const int SIG_MBS_PA_IU_UNIT_ERRORCODE_S = 19;
        private const int SIG_MBS_PA_IU_FILTERALARM_S = 20;
        private const int SIG_MBS_PA_IU_FILTERRESET = 21;
        private const int SIG_MBS_PA_IU_COMMERROR_S = 22;
        private const int SIG_MBS_PA_IU_ALLOW_ONOFF = 23;
        private const int SIG_MBS_PA_IU_ALLOW_MODE = 24;
        private const int SIG_MBS_PA_IU_ALLOW_SETPOINT = 25;
        private const int SIG_MBS_PA_IU_UNITTYPE_S = 26;
        private const int SIG_MBS_PA_IU_OCCUPANCY = 27;
        private const int SIG_MBS_PA_IU_MBS_TEMP_AMB = 28;
        private const int SIG_MBS_PA_IU_REAL_TEMP_SP = 29;


        #endregion

        #region SIG_MBS_PA_CONSUMPTION

        /// <summary>
        /// Consumption signals continue the IU numbering, but their offsets are not their values:
        /// GetAddressFromSignal spaces them two registers apart from 30 to 46, and
        /// CreateSignalsWithParams passes SIG_MBS_PA_CONS_TOTAL, whose value is 32, as their bit
        /// length. General mode uses the first three, heat/cool mode the last six.
        /// </summary>
        private const int SIG_MBS_PA_CONS_YESTERDAY = 30;
        private const int SIG_MBS_PA_CONS_TODAY = 31;
        private const int SIG_MBS_PA_CONS_TOTAL = 32;
        private const int SIG_MBS_PA_CONS_YESTERDAY_HEAT = 33;
        private const int SIG_MBS_PA_CONS_TODAY_HEAT = 34;
        private const int SIG_MBS_PA_CONS_TOTAL_HEAT = 35;
        private const int SIG_MBS_PA_CONS_YESTERDAY_COOL = 36;
        private const int SIG_MBS_PA_CONS_TODAY_COOL = 37;
        private const int SIG_MBS_PA_CONS_TOTAL_COOL = 38;


        #endregion

        #endregion

        /// <summary>
        /// Extra Modbus master protocol for energy meters. Built in the constructor and rebuilt by
        /// PreXBLActionsWithExtra when meters are read through Modbus master; CreateExtraXBLNode
        /// uses it whenever ExternalExtraProtocol is not BI.
        /// </summary>
        private QuameTix.Protocols.MB.External.ExternalMbm mExtraMBM;
        /// <summary>
        /// Extra binary-input protocol for energy meters. It is assigned only in
        /// PreXBLActionsWithExtra for BINARY_INPUTS mode, which also sets ExternalExtraProtocol to
        /// BI, the only case in which CreateExtraXBLNode reads it.
        /// </summary>
        private QuameTix.Protocols.BI.ExternalBinaryInputs mExtraBI;

        public InternalMbs mInternal { get; set; }
        public ExternalPA mExternal { get; set; }

        /// <summary>
        /// Project events are raised with Invoke and no null check, so the host must subscribe to
        /// each one before any form or protocol callback reaches this class.
        /// </summary>
        public override event EventHandler UpdateSignalsGridView;

        public override event EventHandler UpdateThisSignalGridView;

        public override event EventHandler UpdateNeedSave;

        public override event EventHandler AutoEnumColMainHandler;

        public override event EventHandler StopUpdateSignalsGridView;

        public override event EventHandler UpdateColumnNameGridView;

        public override AppId ApplicationID => AppId.PA_AC_MBS;

        public override PlatformGw Platform => PlatformGw.RT_AIR;

        /// <summary>
        /// Communication object from InitializeExternalComms. CheckProject reads its Connected flag
        /// and LoadExternalConfigOptions passes it on, so both need it assigned first.
        /// </summary>
        private V6CommObject _mComm;

        /// <summary>
        /// Set by LoadInternalForm; callbacks check it for null before refreshing the gateways
        /// table, so slave and unit changes also work when no internal form has been loaded.
        /// </summary>
        private frmInternalMBS internalForm;

        public IntesisProjectMBSPA_RT(Internal_Protocol _internal, External_Protocol _external, bool initializeForm = true)
            : base(_internal, _external, initializeForm)
        {
            // Stores user-set addresses and enabled flags per signal identity (signal, unit, OU,
            // line). CreatePAMBSObject reads the enabled flag from it and GetAddressFromSignal
            // reads addresses from it in CUSTOM mode; switching to FIXED replaces it with an empty
            // store.
            AddressesStorer = new StoredHvacAddresses();

            mInternal = new InternalMbs(false, initializeForm, 30000, false);

            // Internal grid notifications are relayed through the project's own events by
            // UpdateSignals, UpdateThisSignal and AutoEnumRegistersHandler.
            mInternal.UpdateSignalsGridViewInternal += UpdateSignals;
            mInternal.UpdateObjectInDataGridView += UpdateThisSignal;
            mInternal.AutoEnumRegistersHandler += AutoEnumRegistersHandler;

            mExternal = new ExternalPA(initializeForm);

            // Created here so CreateExtraXBLNode has an object before any consumption setup;
            // PreXBLActionsWithExtra replaces it in Modbus master mode.
            mExtraMBM = new QuameTix.Protocols.MB.External.ExternalMbm(_internal, initializeForm);
            OemCodes.Add(0);
        }

        /// <summary>
        /// True when the license allows two lines, which UpdateProjectLicense sets for license -1,
        /// license 3 and any text that is not an integer.
        /// </summary>
        public override bool NeedLicenseInfo()
        {
            return (mExternal.MaxLines == 2);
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
            mInternal.ParseProtocolXML(node);
        }

        public override void ParseExternalProtocol(XmlNode node)
        {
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

        public override bool CreateInternalXBLNode(out XblNode internalNode, out string messageError)
        {
            return mInternal.CreateInternalXBLNode(out internalNode, out messageError);
        }

        public override bool CreateExternalXBLNode(out XblNode externalNode, out string messageError)
        {
            return mExternal.CreateExternalXBLNode(out externalNode, out messageError);
        }

        /// <summary>
        /// PreXBLActions resets ExternalExtraProtocol to NONE, so without enabled consumption this
        /// takes the Modbus master branch with the object built in the constructor.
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
        /// Prepares the export lists. Enabled pairs are copied, sorted by Modbus address and
        /// cross-linked: first each MBS copy's ExternalID is its partner's position in
        /// EnabledPAObjects, then each PA copy's ExternalID becomes its MBS partner's sorted
        /// position, and finally the MBS ExternalID is replaced by an encoded PA identifier. With
        /// consumption enabled the whole job is handed to PreXBLActionsWithExtra. Returns false
        /// with a generic message if anything throws, and the lists keep whatever was built before
        /// the exception.
        /// </summary>
        public override bool PreXBLActions(out string messageError)
        {
            messageError = "";
            try
            {
                // The link table and extra-protocol choice are reset on each run, so a previous
                // export's meter links never carry over.
                ProjectLinkTable.ClearTable();
                ExternalExtraProtocol = ExternalExtra_Protocol.NONE;
                if (mExternal.ConsumptionFunction.Enabled)
                {
                    return PreXBLActionsWithExtra(out messageError);
                }
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal.EnabledPAObjects = new List<PAObject>();

                // A pair counts only when the Modbus row is enabled and its PA device is enabled;
                // GetActiveSignals and CheckLicense use the same filter. PaObjects is indexed with
                // the MbsObjects index, relying on both lists having equal length.
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                    {
                        MbsObject mbsObjEnabled = new MbsObject(mInternal.MbsObjects[i]);
                        // Temporary link: the copy remembers where its PA partner sits in
                        // EnabledPAObjects. Example: if rows 3 and 7 are the only enabled ones,
                        // their copies get 0 and 1 and keep those numbers through the sorts below.
                        mbsObjEnabled.ExternalID = Convert.ToInt16(mInternal.EnabledMbsObjects.Count);
                        mInternal.EnabledMbsObjects.Add(mbsObjEnabled);
                        mExternal.EnabledPAObjects.Add(new PAObject(mExternal.PaObjects[i]));
                    }
                }

                // OrderBy is a stable sort, so sorting by Bit and then by Address leaves the list
                // ordered by Address with Bit breaking ties. Example: (address 5, bit 2), (address
                // 3, bit 0), (address 5, bit 0) ends as (3,0), (5,0), (5,2).
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

                // Each slave in MbSlavesArray receives its position and the address-sorted enabled
                // list, so this step must follow the sort.
                for (int i = 0; i < mInternal.MbSlavesArray.Count; i++)
                {
                    mInternal.MbSlavesArray[i].SetIndexFirstLast(i, mInternal.EnabledMbsObjects);
                }

                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    // Back-link: the PA partner found through the temporary ExternalID stores the
                    // MBS copy's position in the sorted list. Continuing the example, if the copy
                    // from row 7 sorts first, EnabledPAObjects[1].ExternalID becomes 0.
                    int idCfg = mInternal.EnabledMbsObjects[i].ExternalID;
                    if (idCfg != -1)
                    {
                        PAObject paObj = mExternal.EnabledPAObjects.ElementAt(idCfg);
                        paObj.ExternalID = Convert.ToInt16(i);
                        mExternal.EnabledPAObjects[idCfg] = paObj;
                    }

                }
                for (int i = 0; i < mInternal.MbSlavesArray.Count; i++)
                {
                    mInternal.MbSlavesArray[i].SetIndexFirstLast(i, mInternal.EnabledMbsObjects);
                }

                // Conversions are gathered after linking and before MountUnitsArray; on this path
                // ExternalExtraProtocol is NONE, so no Modbus master conversions are added.
                CreateConversionsTable();

                mExternal.MountUnitsArray();

                // Final pass: ExternalID on each MBS copy is replaced by the value from
                // JalvirixPA.ConstructPAExternalID. The lookup on the next lines still reads the
                // temporary ExternalID, so this pass must run last and only once.
                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    MbsObject internalObject = new MbsObject(mInternal.EnabledMbsObjects[i]);
                    PAObject externalObject = mExternal.EnabledPAObjects[internalObject.ExternalID];
                    // Relative indexes stay -1 unless the object belongs to a unit or an OU. A
                    // global object has both IDs at -1, so its LineIndex of -1 is never used to
                    // index LinesList.
                    int relativeIUIndex = -1;
                    int relativeOUIndex = -1;
                    int relativeLineIndex = externalObject.LineIndex;
                    if (externalObject.UnitID != -1)
                    {
                        // Unit objects use the unit's position among the line's enabled units; an
                        // object with a UnitID takes this branch even when its OuID is also set.
                        relativeIUIndex = JalvirixPA.GetRelativeIUIndex(externalObject, mExternal.LinesList[relativeLineIndex].EnabledUnitList);
                    }
                    else if (externalObject.OuID != -1)
                    {
                        relativeOUIndex = JalvirixPA.GetRelativeOUIndex(externalObject, mExternal.LinesList[relativeLineIndex].EnabledOuUnits);
                    }
                    internalObject.ExternalID = JalvirixPA.ConstructPAExternalID(externalObject, relativeIUIndex, relativeOUIndex, true);

                    mInternal.EnabledMbsObjects[i] = internalObject;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and reported with a generic resource message; the caller sees
                // only false.
                SessionLog.WriteError(ex);
                messageError = Properties.Resources.error_preXBLActions;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same export preparation as PreXBLActions, plus the energy-meter extra protocol chosen by
        /// ConsumptionFunction.InputMode. Meters are flagged enabled when an assignment points at
        /// them, the extra structure is written into ProjectLinkTable after MountUnitsArray, and
        /// conversions are collected after that so Modbus master conversions are included. This
        /// path does not call SetIndexFirstLast, and it passes false as the last argument of
        /// ConstructPAExternalID.
        /// </summary>
        private bool PreXBLActionsWithExtra(out string messageError)
        {
            messageError = "";
            try
            {
                // Binary-input mode: a new ExternalBinaryInputs receives a copy of every meter,
                // enabled or not, so its list positions match the meter indexes in Meters.
                if (mExternal.ConsumptionFunction.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    ExternalExtraProtocol = ExternalExtra_Protocol.BI;
                    mExtraBI = new QuameTix.Protocols.BI.ExternalBinaryInputs();
                    mExtraBI.EnabledEnergyMeterList = new List<EnergyMeter>();
                    int meterIdx = 0;
                    foreach (EnergyMeter item in mExternal.ConsumptionFunction.Meters)
                    {
                        // A meter is enabled exactly when at least one assignment has its position
                        // as MeterIndex. Example: three meters with assignments for indexes 0 and
                        // 2 give enabled, disabled, enabled. The flag is set on the meters held by
                        // ConsumptionFunction, before any copy is taken.
                        if (mExternal.ConsumptionFunction.Assignments.Any(x => x.MeterIndex == meterIdx))
                        {
                            item.Enabled = true;
                        }
                        else
                        {
                            item.Enabled = false;
                        }
                        mExtraBI.EnabledEnergyMeterList.Add(new EnergyMeter(item));
                        meterIdx++;
                    }
                }
                else
                {
                    // Modbus master mode: a fresh ExternalMbm replaces the one from the
                    // constructor and starts with no enabled objects; only the meters' Enabled
                    // flags are set here, and InitializeExtraMBMStructure fills the protocol
                    // later.
                    ExternalExtraProtocol = ExternalExtra_Protocol.MBM;
                    mExtraMBM = new QuameTix.Protocols.MB.External.ExternalMbm(Internal_Protocol.MBS, false);
                    mExtraMBM.EnabledMbmObjects = new List<MbmObject>();
                    int meterIdx = 0;
                    foreach (EnergyMeter item in mExternal.ConsumptionFunction.Meters)
                    {
                        if (mExternal.ConsumptionFunction.Assignments.Any(x => x.MeterIndex == meterIdx))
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
                // ProjectLinkTable must be empty before the extra structure is written into it
                // below.
                ProjectLinkTable.ClearTable();
                mInternal.EnabledMbsObjects = new List<MbsObject>();
                mExternal.EnabledPAObjects = new List<PAObject>();

                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                    {
                        // Same temporary link as in PreXBLActions: ExternalID is the position of
                        // the PA partner in EnabledPAObjects.
                        mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i]) { ExternalID = (short)mInternal.EnabledMbsObjects.Count });
                        mExternal.EnabledPAObjects.Add(new PAObject(mExternal.PaObjects[i]));
                    }
                }

                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Bit).ToList();
                mInternal.EnabledMbsObjects = mInternal.EnabledMbsObjects.OrderBy(x => x.Address).ToList();

                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    int idCfg = mInternal.EnabledMbsObjects[i].ExternalID;
                    if (idCfg != -1)
                    {
                        // Back-link: the PA copy stores the sorted position of its MBS partner.
                        mExternal.EnabledPAObjects[idCfg].ExternalID = Convert.ToInt16(i);
                    }

                }

                // MountUnitsArray runs before the extra structures are initialized; each
                // Initialize call takes the current ProjectLinkTable and returns the table to
                // keep.
                mExternal.MountUnitsArray();

                if (mExternal.ConsumptionFunction.InputMode == MeterInputMode.BINARY_INPUTS)
                {
                    ProjectLinkTable = mExternal.InitializeExtraBIStructure(ProjectLinkTable, ref mExtraBI);
                }
                else if (mExternal.ConsumptionFunction.InputMode == MeterInputMode.MODBUS_MASTER)
                {
                    ProjectLinkTable = mExternal.InitializeExtraMBMStructure(ProjectLinkTable, ref mExtraMBM, 11);
                }

                // Runs after ExternalExtraProtocol is set, so in Modbus master mode the extra
                // protocol's conversions are appended too.
                CreateConversionsTable();

                for (int i = 0; i < mInternal.EnabledMbsObjects.Count; i++)
                {
                    MbsObject internalObject = new MbsObject(mInternal.EnabledMbsObjects[i]);
                    PAObject externalObject = mExternal.EnabledPAObjects[internalObject.ExternalID];
                    int relativeIUIndex = -1;
                    int relativeOUIndex = -1;
                    int relativeLineIndex = externalObject.LineIndex;
                    if (externalObject.UnitID != -1)
                    {
                        relativeIUIndex = JalvirixPA.GetRelativeIUIndex(externalObject, mExternal.LinesList[relativeLineIndex].EnabledUnitList);
                    }
                    else if (externalObject.OuID != -1)
                    {
                        relativeOUIndex = JalvirixPA.GetRelativeOUIndex(externalObject, mExternal.LinesList[relativeLineIndex].EnabledOuUnits);
                    }
                    internalObject.ExternalID = JalvirixPA.ConstructPAExternalID(externalObject, relativeIUIndex, relativeOUIndex, false);

                    mInternal.EnabledMbsObjects[i] = internalObject;
                }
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
        /// Rebuilds ActiveConversions from scratch: internal, then external, then, only for the
        /// Modbus master extra protocol, mExtraMBM each append to the same list using the shared
        /// filters and operations. ActiveMappings is pointed at mRemappings. Exceptions are logged
        /// and not rethrown, so a failure leaves a partly filled list and the caller continues.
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
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        public override bool PostXBLActions(out string messageError)
        {
            messageError = "";
            return true;
        }

        /// <summary>
        /// Internal check first; &amp;&amp; skips the external check when it fails, so messageError
        /// describes the first failing side.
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
            return true;
        }


        /// <summary>
        /// Maps the license code to line and unit limits, then sizes both object lists at 50 rows
        /// per unit. Example: "2" gives 1 line of 64 units and MaxObjects 3200; "-1" or non-numeric
        /// text gives 2 lines of 64 and 6400; an unknown number such as 7 falls to 1 line of 4 and
        /// 200.
        /// </summary>
        public override void UpdateProjectLicense(string appLicense)
        {
            int num;

            if (int.TryParse(appLicense, out num))
            {
                switch (num)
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
            }
            else
            {
                mExternal.MaxLines = 2;
                mExternal.MaxUnits = 64;
            }

            // Both sides get the same limit because every signal has one row in each list.
            mInternal.MaxObjects = 50 * (mExternal.MaxUnits * mExternal.MaxLines);
            mExternal.MaxObjects = 50 * (mExternal.MaxUnits * mExternal.MaxLines);
        }

        /// <summary>
        /// Fixed value 3, the code that UpdateProjectLicense maps to two lines of 64 units.
        /// </summary>
        public override int GetMaxLicense()
        {
            return 3;
        }

        /// <summary>
        /// Counts the pairs PreXBLActions would export, using the same two-part enabled filter.
        /// </summary>
        public override int GetActiveSignals()
        {
            int val = 0;

            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                {
                    val++;
                }
            }

            return val;
        }

        /// <summary>
        /// Limit set by UpdateProjectLicense, 50 rows per licensed unit.
        /// </summary>
        public override int GetMaxSignals()
        {
            return mInternal.MaxObjects;
        }

        /// <summary>
        /// Text for the license list: "3" reads 128 units, matching 2 lines × 64 units in
        /// UpdateProjectLicense. Any other number, -1 included, gives the 4-unit text, and
        /// non-numeric input gives "-".
        /// </summary>
        internal static string GetLicenseComment(string appLicense)
        {
            int num;

            if (int.TryParse(appLicense, out num))
            {
                switch (num)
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
            else
            {
                return "-";
            }
        }

        /// <summary>
        /// Refresh requests are forwarded with an empty string as sender; the internal sender is
        /// not passed on.
        /// </summary>
        private void UpdateSignals(object sender, EventArgs e)
        {
            UpdateSignalsGridView.Invoke("", e);
        }

        private void UpdateThisSignal(object sender, EventArgs e)
        {
            // The sender carries the cell change as a CellModificationModel; a sender of any other
            // type makes the cast throw.
            CellModificationModel model = (CellModificationModel)sender;
            UpdateThisSignalGridView.Invoke(model, e);
        }

        /// <summary>
        /// Called by the internal form with the new TempSensor as sender. Signals are rebuilt
        /// because TempSensorConfig.Enabled decides whether each unit gets the two extra
        /// temperature rows and how many config IDs GetSignalsToAdd reserves.
        /// </summary>
        private void UpdateTempSensor(object sender, EventArgs e)
        {
            mInternal.TempSensorConfig = (Common_classes.Functionallity.Specific.TempSensor)sender;

            InitializeAndRestore();

            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// Sender is the new slave number; Args[0] says whether the signal list must also be
        /// rebuilt. Slave addresses are shifted first and the gateways table refreshed, then, if
        /// asked, signals are regenerated and only the enabled flags restored.
        /// </summary>
        private void SlaveNumberChangedCallback(object sender, MyEventArgs e)
        {
            bool mustUpdateConfig = (bool)e.Args[0];

            UpdateMBArrayNewSlaveNum((int)sender);

            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            if (mustUpdateConfig)
            {

                // Snapshot taken before InitializeSignals deletes and recreates rows;
                // RestoreUserConfig matches the new rows to it by signal identity.
                List<MbsObject> userObjects = mInternal.MbsObjects.ToList();
                List<PAObject> userExtObjs = mExternal.PaObjects.ToList();

                InitializeSignals(mExternal.LinesList, new EventArgs());

                RestoreUserConfig(userObjects, userExtObjs);

                UpdateNeedSave.Invoke("", e);
            }

        }

        /// <summary>
        /// Shifts every slave address by the difference from mInternal.SlaveNumber as it stands at
        /// call time. Example: SlaveNumber 10 and new number 15 add 5, so slaves at 10, 11, 12 move
        /// to 15, 16, 17.
        /// </summary>
        private void UpdateMBArrayNewSlaveNum(int newSlaveNum)
        {
            int offset = newSlaveNum - mInternal.SlaveNumber;

            foreach (MBSlave mbSlave in mInternal.MbSlavesArray)
            {
                mbSlave.Address += offset;
            }
        }

        /// <summary>
        /// Regenerates all signals from the current lines and settings, keeping only each row's
        /// enabled flag. Other values come from the new rows, except that custom addresses are read
        /// back from AddressesStorer while the rows are created.
        /// </summary>
        private void InitializeAndRestore()
        {
            List<MbsObject> userObjects = mInternal.MbsObjects.ToList();
            List<PAObject> userExtObjs = mExternal.PaObjects.ToList();

            InitializeSignals(mExternal.LinesList, new EventArgs());

            RestoreUserConfig(userObjects, userExtObjs);
        }

        private void AutoEnumRegistersHandler(object sender, EventArgs e)
        {
            AutoEnumColMainHandler.Invoke(sender, e);
        }

        private void UpdateNeedSaveProtocol(object sender, EventArgs e)
        {
            UpdateNeedSave.Invoke("", e);
        }

        #region SIGNALS_TAB

        /// <summary>
        /// Applies the fixed edit rules to one grid row: description, length, format, bit,
        /// read/write and string length are always locked, and the address is editable only when
        /// the address mode is not FIXED. External cells sit after all internal columns, so their
        /// indexes are offset by mInternal.ColumnsCount; the identity columns index, unit, IU, OU
        /// and line are locked.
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
            dataGridViewRow.Cells[mInternal.ColumnsCount + mExternal.COL_LINE].ReadOnly = true;

            return dataGridViewRow;
        }

        /// <summary>
        /// Builds one grid row per index, filling internal cells first and external cells after
        /// them, so column positions match the ColumnsCount offsets used elsewhere.
        /// ConversionsEnabled returns false here, so no conversion cells are added. Any exception
        /// aborts the whole build, returns null rows and puts the exception text in the message.
        /// </summary>
        public override bool PopulateSignalsGridView(out List<DataGridViewRow> rows, out string errorMessage)
        {
            List<DataGridViewRow> dataGridViewRows = new List<DataGridViewRow>();
            try
            {
                for (int i = 0; i < mInternal.MbsObjects.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    mInternal.PopulateRow(ref row, i);
                    mExternal.PopulateRow(ref row, i);

                    if (ConversionsEnabled())
                    {
                        PopulateExtraParameters(ref row, i);
                    }

                    Color signalsTextColor = GetRowForeColor(i);

                    // Background priority is general, then virtual, then the default color when
                    // cell 1 holds a true value; other cells keep their existing background. Text
                    // color depends only on whether the PA device is enabled.
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        if (mInternal.MbsObjects[i].IsGeneral)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_GENERAL;
                        }
                        else if (mInternal.MbsObjects[i].IsVirtual)
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_VIRTUAL;
                        }
                        else if (Convert.ToBoolean(row.Cells[1].Value))
                        {
                            cell.Style.BackColor = JalvirixColors.BACK_CELL_DEFAULT;
                        }
                        cell.Style.ForeColor = signalsTextColor;
                    }

                    dataGridViewRows.Add(row);
                    // Visibility is applied after the row is added to the result, so hidden rows
                    // are still returned and keep their position.
                    ApplyRowVisualization(row, i);

                    //Check the row:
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

            rows = dataGridViewRows;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Adds two cells: a text cell holding the conversion IDs as a string, and a button that
        /// shows "-" or the enabled text. The button opens frmSelectConversion for the row's pair
        /// and writes the choice back to both objects and both cells.
        /// </summary>
        private void PopulateExtraParameters(ref DataGridViewRow row, int i)
        {
            DataGridViewTextButtonCell conversionBtn;
            DataGridViewTextBoxCell hideConvID = new DataGridViewTextBoxCell();

            hideConvID.Value = "";

            conversionBtn = new DataGridViewTextButtonCell
            {
                ButtonClickHandler = (o, e) =>
                {
                    Control _senderCopy = (Control)o;
                    DataGridViewCell _cell = ((DataGridView)_senderCopy.Parent.Parent).SelectedCells[0];
                    // The handler does not trust the captured index: it rereads the 1-based ID in
                    // cell 0 of the selected row, so "5" selects index 4 even if rows moved after
                    // the button was built.
                    i = Convert.ToInt32(_cell.OwningRow.Cells[0].Value) - 1;
                    // The conversion ID cell is taken to be the column just left of the button,
                    // which matches the order in which both cells are added below.
                    DataGridViewCell _convCell = ((DataGridView)_senderCopy.Parent.Parent).Rows[_cell.RowIndex].Cells[_cell.ColumnIndex - 1]; // Get conv. ID cell
                    ConversionObject protocolObj = new ConversionObject(mInternal.MbsObjects[i]);
                    ConversionObject externalObj = new ConversionObject(mExternal.PaObjects[i]);

                    using (frmSelectConversion frm = new frmSelectConversion(mFilters, mOperations,
                        protocolObj, externalObj, Internal_Protocol.MBS, External_Protocol.PA))
                    {
                        frm.StartPosition = FormStartPosition.CenterParent;
                        frm.ShowDialog();

                        if (frm.SaveResults)
                        {
                            mInternal.MbsObjects[i] = JalvirixConversion.ReplaceConversions(mInternal.MbsObjects[i], frm.InternalObject);
                            mExternal.PaObjects[i] = JalvirixConversion.ReplaceConversions(mExternal.PaObjects[i], frm.ExternalObject);

                            // A pair with no filters and no operations on either side shows "-"
                            // and stores an empty ID string; anything else is encoded by
                            // CreateStringFromConversions.
                            if (frm.InternalObject.FilterIDs.Count == 0 && frm.InternalObject.OperationIDs.Count == 0 &&
                                frm.ExternalObject.FilterIDs.Count == 0 && frm.ExternalObject.OperationIDs.Count == 0)
                            {
                                _convCell.Value = "";
                                e.Text = "-";
                            }
                            else
                            {
                                // Stringify the conversion IDs
                                _convCell.Value = JalvirixConversion.CreateStringFromConversions(frm.InternalObject.FilterIDs, frm.InternalObject.OperationIDs,
                                    frm.ExternalObject.FilterIDs, frm.ExternalObject.OperationIDs);
                                e.Text = Properties.Resources.text_enabled;
                            }

                            UpdateNeedSave.Invoke("", e);
                        }
                    }
                    // The click is marked handled whether or not the dialog was saved.
                    e.Handled = true;
                }
            };

            if (mInternal.MbsObjects[i].FilterIDs.Count == 0 && mInternal.MbsObjects[i].OperationIDs.Count == 0 &&
                mExternal.PaObjects[i].FilterIDs.Count == 0 && mExternal.PaObjects[i].OperationIDs.Count == 0)
            {
                hideConvID.Value = "";
                conversionBtn.Value = "-";
            }
            else
            {
                // Stringify the conversion IDs
                hideConvID.Value = JalvirixConversion.CreateStringFromConversions(mInternal.MbsObjects[i].FilterIDs, mInternal.MbsObjects[i].OperationIDs,
                    mExternal.PaObjects[i].FilterIDs, mExternal.PaObjects[i].OperationIDs);
                conversionBtn.Value = Properties.Resources.text_enabled;
            }

            row.Cells.Add(hideConvID);
            row.Cells.Add(conversionBtn);

            // Virtual rows show their conversion state, but their button is read-only.
            if (mInternal.MbsObjects[i].IsVirtual)
            {
                conversionBtn.ReadOnly = true;
            }
        }

        /// <summary>
        /// Writes an edited grid row back to both models. The row is split at
        /// mInternal.GetInternalCols().Count: with 10 internal and 6 external columns, cells 0 to 9
        /// go to mInternal and cells 10 to 15 to mExternal, each as a new row of cloned cells. The
        /// index is the 1-based ID in cell 0 minus one.
        /// </summary>
        public override void UpdateObjectsFromRowInfo(DataGridViewRow oldDataRow, int rowIndex)
        {
            DataGridViewRow firstDataRow = new DataGridViewRow();
            int idxConfig = Convert.ToInt32(oldDataRow.Cells[0].Value) - 1;

            for (int i = 0; i < mInternal.GetInternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                firstDataRow.Cells.Add(cell);
            }

            mInternal.SaveThisRow(firstDataRow, idxConfig);

            firstDataRow = new DataGridViewRow();
            for (int i = mInternal.GetInternalCols().Count; i < mInternal.GetInternalCols().Count + mExternal.GetExternalCols().Count; i++)
            {
                DataGridViewCell cell = (DataGridViewCell)oldDataRow.Cells[i].Clone();
                cell.Value = oldDataRow.Cells[i].Value;
                firstDataRow.Cells.Add(cell);
            }

            mExternal.SaveThisRow(firstDataRow, idxConfig);

            // Recorded after both saves, so the stored address and enabled flag are the edited
            // ones.
            StoreUserAddress(idxConfig);
        }

        /// <summary>
        /// Remembers the row's current Modbus address and enabled flag under its PA identity,
        /// flagged as custom when the address mode is CUSTOM, so regenerated rows can take them
        /// back.
        /// </summary>
        private void StoreUserAddress(int idxConfig)
        {
            HvacCharacter character = new HvacCharacter()
            {
                Signal = mExternal.PaObjects[idxConfig].SignalSpecIndex,
                HvacUnitIndex = mExternal.PaObjects[idxConfig].UnitID,
                OuIndex = mExternal.PaObjects[idxConfig].OuID,
                PortIndex = mExternal.PaObjects[idxConfig].LineIndex
            };
            AddressesStorer.AddItem(character, mInternal.MbsObjects[idxConfig].Address.ToString(), mInternal.MbsObjects[idxConfig].IsEnabled, mInternal.AddressMode == MbsAddressMode.CUSTOM);
        }

        /// <summary>
        /// Removes the same index from both lists, keeping them aligned, then renumbers config IDs
        /// on both sides. Callers that remove several rows go in descending ConfigID order:
        /// removing 3 before 5 would shift row 5 to index 4 and delete the wrong row.
        /// </summary>
        public override void DeleteObject(int index)
        {
            mInternal.MbsObjects.RemoveAt(index);
            mExternal.PaObjects.RemoveAt(index);

            mInternal.ReorderIdxConfigs();
            mExternal.ReorderIdxConfigs();
        }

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
        /// Rows of disabled PA devices get the disabled text color whatever the Modbus enabled flag
        /// says.
        /// </summary>
        public override Color GetRowForeColor(int objectIndex)
        {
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
        /// Runs checks in a fixed order and stops at the first failure: at least one enabled
        /// signal, internal parameters, PA parameters (which need _mComm), license, then per-object
        /// checks. The project is valid only when firstError is still -1 after the object checks.
        /// </summary>
        public override bool CheckProject(ref int firstError, bool isDHCP, out ErrorCheckProject error, out string errorMessage, out bool showWarning, out string warningMessage)
        {
            errorMessage = "";
            showWarning = false;
            warningMessage = "";

            // ***** INTERNAL AND EXTERNAL *****

            if (!mInternal.CheckMinimumObjectEnabled())
            {
                error = ErrorCheckProject.NO_SIGNALS;
                return false;
            }

            if (!mInternal.CheckParams(out errorMessage))
            {
                error = ErrorCheckProject.GENERAL;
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

            // errorMessage is whatever CheckObjects returns, on success as well.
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
        /// Only enabled Modbus rows are checked; firstError is set by CheckProjectObjects and read
        /// by CheckProject.
        /// </summary>
        private string CheckObjects(ref int firstError)
        {
            List<MbsObject> activeMbsObjects = mInternal.MbsObjects.ToList().Where(x => x.IsEnabled).ToList();
            string errorMessage = mInternal.CheckProjectObjects(activeMbsObjects, ref firstError);
            if (errorMessage == "0")
            {
                return "0";
            }
            else
            {
                return errorMessage;
            }
        }

        public override void UpdateConversionIndexes()
        {
            mInternal.UpdateConversionIndexes(mFilters, mOperations);
            mExternal.UpdateConversionIndexes(mFilters, mOperations);
        }

        /// <summary>
        /// Builds the enabled pair lists only so that mInternal and mExternal can count them
        /// against the license, using the same filter as PreXBLActions, and clears them before
        /// returning true. The first failing side's message is returned.
        /// </summary>
        public bool CheckLicense(out string errorMessage)
        {
            mInternal.EnabledMbsObjects = new List<MbsObject>();
            mExternal.EnabledPAObjects = new List<PAObject>();

            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                if (mInternal.MbsObjects[i].IsEnabled && mExternal.IsEnabledDevice(mExternal.PaObjects[i]))
                {
                    mInternal.EnabledMbsObjects.Add(new MbsObject(mInternal.MbsObjects[i]) { ExternalID = (short)mInternal.EnabledMbsObjects.Count });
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

            mInternal.EnabledMbsObjects.Clear();
            mExternal.EnabledPAObjects.Clear();

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Hides two Signals-tab controls this project does not offer and routes the tab's
        /// auto-enumeration to AutoEnumRegister.
        /// </summary>
        public override Signals_Tab_Utils GetSpecificSignalsHandlers(Signals_Tab_Utils stuControl)
        {
            stuControl.cb_autoBacName.Visible = false;
            stuControl.b_autoEnumBacInstance.Visible = false;
            stuControl.AutoEnumRegister += AutoEnumRegister;
            return stuControl;
        }

        #region Event handlers

        /// <summary>
        /// Sender gives the start index and increment, Args[0] the selected cells. If
        /// mInternal.AutoEnumRegisters rejects them nothing else happens; otherwise each touched
        /// row's new address is stored for custom mode and a save is flagged.
        /// </summary>
        public void AutoEnumRegister(object sender, MyEventArgs e)
        {
            Common.AutoEnumStruct autoEnumColumns = (Common.AutoEnumStruct)sender;
            System.Windows.Forms.DataGridViewSelectedCellCollection cellCollection =
                (System.Windows.Forms.DataGridViewSelectedCellCollection)e.Args[0];
            if (!mInternal.AutoEnumRegisters(autoEnumColumns.StartIndex, autoEnumColumns.Increment, cellCollection, 0))
            {
                return;
            }

            foreach (DataGridViewCell cell in cellCollection)
            {
                // Cell 0 of each row holds the 1-based config ID, hence the minus one.
                StoreUserAddress(Convert.ToInt32(cell.OwningRow.Cells[0].Value) - 1);
            }
            UpdateNeedSave.Invoke(sender, e);
        }

        /// <summary>
        /// Swaps the 1-based IDs between a moved row and the previous row, both in cell 0 and in
        /// the first external cell at ColumnsCount, so the internal and external IDs of each row
        /// stay equal. Example: IDs 4 and 3 become 3 and 4.
        /// </summary>
        public override void ModifyMoveRow(DataGridViewRow dataGridViewRow, DataGridViewRow prevRow)
        {
            int internalIndex = Convert.ToInt32(dataGridViewRow.Cells[0].Value);
            dataGridViewRow.Cells[0].Value = prevRow.Cells[0].Value;
            dataGridViewRow.Cells[mInternal.ColumnsCount].Value = prevRow.Cells[0].Value;//IDConfig
            prevRow.Cells[0].Value = internalIndex.ToString(); ;
            prevRow.Cells[mInternal.ColumnsCount].Value = internalIndex.ToString();

        }

        #endregion

        #endregion

        #region FORMS

        /// <summary>
        /// Attaches internal-form events to this project and locks the form to the options this
        /// project supports. Every load also forces register base 0 and enables the temperature
        /// sensor option on mInternal.
        /// </summary>
        public override Form LoadInternalForm()
        {
            frmInternalMBS frmInternalMBS = (frmInternalMBS)GetInternalForm();
            internalForm = frmInternalMBS;
            frmInternalMBS.UpdateInfo += UpdateInfoInternal;
            frmInternalMBS.AddressModeChanged += AddressModeChanged;
            frmInternalMBS.UpdateTempSensor += UpdateTempSensor;
            frmInternalMBS.SlaveNumberChangedCallback += SlaveNumberChangedCallback;

            frmInternalMBS.SetByteOrderEnabled(false);
            frmInternalMBS.SetUpdateModeEnabled(false);
            frmInternalMBS.SetAddressModeEnabled(true, false);
            frmInternalMBS.SetRegisterBaseEnabled(false);
            frmInternalMBS.SetConnectionTypeEnabled(false);
            frmInternalMBS.SetSlaveAddressModeEnabled(true);
            frmInternalMBS.SetTemperatureSensorEnabled(true);

            mInternal.RegisterBase = ModbusBase.BASE_0;
            mInternal.TempSensorEnabled = true;

            return frmInternalMBS;
        }

        /// <summary>
        /// The PA form's events drive all signal regeneration: unit, line, occupancy and
        /// consumption changes come back through the handlers wired here. The form is returned for
        /// embedding as a filling child control.
        /// </summary>
        public override Form LoadExternalForm()
        {
            QuameTix.Protocols.PA.frmExternalPA frmExternalPA = (QuameTix.Protocols.PA.frmExternalPA)GetExternalForm();

            frmExternalPA.ModifyUnitNoUpdate += ModifyUnitNoUpdate;
            frmExternalPA.UpdateOccupancyConfig += UpdateOccupancyConfig;
            frmExternalPA.UpdateConsumptionFunction += UpdateConsumptionFunction;
            frmExternalPA.ModifyLineNoUpdate += ModifyLineNoUpdate;
            frmExternalPA.AddRemoveUnit += AddRemoveUnit;
            frmExternalPA.ModifyUnit += ModifyUnit;
            frmExternalPA.InitializePALine += InitializePALine;
            frmExternalPA.UpdateTemperatureMode += UpdateTemperatureMode;
            frmExternalPA.StopUpdate += StopUpdate;

            frmExternalPA.TopLevel = false;
            frmExternalPA.AutoScroll = true;
            frmExternalPA.Dock = System.Windows.Forms.DockStyle.Fill;
            frmExternalPA.SetConsumptionEnabled(true, true);
            frmExternalPA.SetInternalProtocol(_internalProtocol);

            return frmExternalPA;
        }

        public override void LoadInternalConfigOptions(Control _form)
        {
            frmInternalMBS frmSuch = (frmInternalMBS)_form;
            mInternal.LoadFormOptions(frmSuch);
        }

        public override void LoadExternalConfigOptions(Control _form)
        {
            frmExternalPA frmSuch = (frmExternalPA)_form;
            mExternal.LoadFormOptions(frmSuch, _mComm);
        }

        /// <summary>
        /// Stores the comm object for later checks and option loading, and gives the form the
        /// licensed line and unit limits.
        /// </summary>
        public override void InitializeExternalComms(V6CommObject commObject, Control frmExternal, DiscoveredDevice device)
        {
            frmExternalPA mForm = (frmExternalPA)frmExternal;
            _mComm = commObject;
            mForm.InitializeComms(_mComm);
            mForm.InitializeLicense(mExternal.MaxLines, mExternal.MaxUnits);

        }

        public override Form GetExternalForm()
        {
            return mExternal.GetMyForm();
        }

        public override Form GetInternalForm()
        {
            return mInternal.GetMyForm();
        }

        #endregion

        #region CHANGE_OF_VALUE

        /// <summary>
        /// Drops up to two trailing line-break characters, so "...\r\n" and "...\n" both arrive
        /// clean. Lines starting with "0" belong to the Modbus side and all others to the PA side.
        /// On any parse error id and value are set to -1 so the caller can ignore the line.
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
                if (line.StartsWith("0"))
                {
                    mInternal.ParseInternalChangeOfValue(line, ref value, ref id, ref stringValue);
                }
                else //External
                {
                    mExternal.ParseExternalChangeOfValue(line, ref value, ref id);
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
        /// Column 1 writes go to the Modbus side; any other column builds a PA write line for this
        /// platform. Errors are logged and give an empty line.
        /// </summary>
        public override string CreateUpdateValueLine(string value, int rowIndex, int columnIndex, int cfgId, string priority = "16")
        {
            string val = "";
            try
            {
                if (columnIndex == 1)
                {
                    val = mInternal.CreateInternalUpdateValueLine(value, cfgId);
                }
                else
                {
                    val = mExternal.CreateExternalUpdateValueLine(value, cfgId, PlatformGw.RT_AIR);
                }
                return val;
            }
            catch (Exception ex2)
            {
                SessionLog.WriteError("Unable to CreateUpdateValueLine: " + ex2.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Column 1 reads from the Modbus side; other columns read from PA only when
        /// IsExternalSignalReadable allows it, and otherwise an empty line is returned.
        /// </summary>
        public override string CreateAskValueLine(int columnIndex, int objConfigID)
        {
            try
            {
                string val;
                if (columnIndex == 1)
                {
                    val = mInternal.CreateInternalAskValueLine(objConfigID);
                }
                else if (IsExternalSignalReadable(objConfigID))
                {
                    val = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                else
                {
                    return "";
                }
                return val;
            }
            catch (Exception ex2)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex2.Message, 0);
                return "";
            }
        }

        /// <summary>
        /// Returns [Modbus line, PA line]; the PA entry is empty for signals that cannot be read,
        /// and both are empty if building either line throws.
        /// </summary>
        public override string[] CreateAskValueLines(int objConfigID)
        {
            try
            {
                string[] result = new string[2];
                result[0] = mInternal.CreateInternalAskValueLine(objConfigID);
                if (IsExternalSignalReadable(objConfigID))
                {
                    result[1] = mExternal.CreateExternalAskValueLine(objConfigID);
                }
                else
                {
                    result[1] = "";
                }
                return result;
            }
            catch (Exception ex2)
            {
                SessionLog.WriteError("Unable to CreateAskValueLine: " + ex2.Message, 0);
                return new string[]
                {
                    "",
                    ""
                };
            }
        }

        /// <summary>
        /// Decides whether a PA signal can be polled. Global objects (LineIndex -1) that are not
        /// status objects are readable only for SignalSpecIndex 0 to 5, so index 6 is not. Other
        /// non-status objects without an OU are not readable, while every status object and every
        /// non-status OU object is.
        /// </summary>
        public bool IsExternalSignalReadable(int objConfigID)
        {
            // The object is looked up through GetSortedObject by its ConfigID rather than taken
            // straight from PaObjects.
            PAObject mProtocolObject = mExternal.GetSortedObject(mExternal.PaObjects[objConfigID].ConfigID);
            if (mProtocolObject.LineIndex == -1 && !mProtocolObject.IsStatus)
            {
                int signalSpecIndex = mProtocolObject.SignalSpecIndex;
                return signalSpecIndex >= 0 && signalSpecIndex <= 5;

            }
            else if (mProtocolObject.OuID == -1 && !mProtocolObject.IsStatus)
            {
                return false;

            }
            else
            {
                return true;
            }
        }

        #endregion
        #region WRITE_ENABLE

        public override bool CheckWriteEnabledInternal(int index)
        {
            return mInternal.GetWriteEnabled(index);
        }

        public override bool CheckWriteEnabledExternal(int index)
        {
            return mExternal.GetWriteEnabled(index);
        }
        #endregion

        #region MODIFY_CONFIG

        #region INTERNAL_CONFIG

        /// <summary>
        /// mInternal decides from the form change which follow-ups are needed: flag a save, refresh
        /// the grid, and rename the address column for the current register base.
        /// </summary>
        private void UpdateInfoInternal(object sender, EventArgs e)
        {
            bool updateprotocol = false;
            bool updateSignalsTab = false;
            bool updateColumnName = false;
            mInternal.UpdateInfoInternal(sender, e, ref updateprotocol, ref updateSignalsTab, ref updateColumnName);

            if (updateprotocol)
            {
                UpdateNeedSave.Invoke(sender, e);
            }
            if (updateSignalsTab)
            {
                UpdateSignalsGridView.Invoke("", e);
            }
            if (updateColumnName)
            {
                MyEventArgs eventArgsToSend = new MyEventArgs();
                eventArgsToSend.Args = mInternal.GetNameColumnByBase();
                UpdateColumnNameGridView.Invoke(mInternal.COL_ADDRESS, eventArgsToSend);
            }
        }

        /// <summary>
        /// Sender is the new MbsAddressMode; addresses are recalculated and a save flagged.
        /// </summary>
        private void AddressModeChanged(object sender, EventArgs e)
        {
            mInternal.AddressMode = (MbsAddressMode)sender;
            UpdateSignalsWithReadMode();
            UpdateNeedSave.Invoke(sender, e);
        }

        /// <summary>
        /// Switching to FIXED throws away every stored custom address and recomputes all addresses
        /// from the fixed scheme; switching to CUSTOM leaves current addresses in place for the
        /// user to edit.
        /// </summary>
        private void UpdateSignalsWithReadMode()
        {
            switch (mInternal.AddressMode)
            {
                case MbsAddressMode.FIXED:
                    AddressesStorer = new StoredHvacAddresses();
                    ChangeObjectAddresses();
                    break;
                case MbsAddressMode.CUSTOM:
                    break;
            }
            UpdateSignals(null, new EventArgs());
        }

        //Changes the address value of every object to the new fixed address
        private void ChangeObjectAddresses()
        {
            // Each Modbus row gets the fixed address of its PA partner at the same index, and the
            // grid cell is updated through its ConfigID.
            for (int i = 0; i < mInternal.MbsObjects.Count; i++)
            {
                MbsObject modObject = new MbsObject(mInternal.MbsObjects[i]);
                PAObject relatedObject = new PAObject(mExternal.PaObjects[i]);

                modObject.Address = GetAddressFromSignal(relatedObject.LineIndex, relatedObject.UnitID, relatedObject.SignalSpecIndex, relatedObject.OuID, modObject.SlaveIndex);
                mInternal.MbsObjects[i] = modObject;
                UpdateThisSignalGridView.Invoke(new CellModificationModel() { ColIndex = mInternal.COL_ADDRESS, NewValue = modObject.Address.ToString(), ObjIndex = -1, RowIndex = modObject.ConfigID }, new EventArgs());
            }
        }

        #endregion

        #region EXTERNAL_CONFIG

        private void StopUpdate(object sender, EventArgs e)
        {
            StopUpdateSignalsGridView.Invoke("", e);
        }

        #region UNIT_CONFIG

        /// <summary>
        /// Handles a unit added, removed or saved from the PA form. Args are line index, unit
        /// index, showSignals and updateSignals. An unchanged unit only refreshes when both flags
        /// are set. Otherwise the unit is stored and slaves rebuilt; signals are deleted when the
        /// line or unit is now disabled, or created when the unit has just become enabled, while an
        /// enabled unit that stays enabled keeps its rows.
        /// </summary>
        private void AddRemoveUnit(object sender, EventArgs e)
        {
            MyEventArgs eMy = (MyEventArgs)e;
            PAUnit newModUnit = new PAUnit((PAUnit)sender);
            int lineIdx = (int)eMy.Args[0];
            int unitIdx = (int)eMy.Args[1];
            bool showSignals = (bool)eMy.Args[2];
            bool updateSignals = (bool)eMy.Args[3];

            int oldOUIndex = mExternal.LinesList[lineIdx].UnitsList[unitIdx].OutdoorUnit;
            int newOUIndex = newModUnit.OutdoorUnit;
            bool prevEnabled = mExternal.LinesList[lineIdx].UnitsList[unitIdx].Enabled;
            bool newEnabled = newModUnit.Enabled;

            if (JalvirixPA.PAUnitsEqual(newModUnit, mExternal.LinesList[lineIdx].UnitsList[unitIdx]))
            {
                if (showSignals && updateSignals) //Entered from changing number of units on a PA line
                {
                    UpdateSignalsGridView.Invoke("", e);
                    UpdateNeedSave.Invoke("", e);
                }
                return;
            }

            mExternal.LinesList[lineIdx].UnitsList[unitIdx] = newModUnit;
            // Slaves are rebuilt before signals are created, because in MULTIPLE mode
            // CreateSignalsWithParams and CreateThisOUSignals look up slaves for the new unit set.
            InitializeMbSlaves();
            if (!mExternal.LinesList[lineIdx].Enabled || !mExternal.LinesList[lineIdx].UnitsList[unitIdx].Enabled)
            {
                DeleteUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
                // OU rows are reconciled after the unit's own rows are gone, so UpdateOUSignals
                // sees whether other enabled units still use the old OU.
                UpdateOUSignals(lineIdx, oldOUIndex, newOUIndex, unitIdx);
            }
            else
            {
                if (newEnabled && !prevEnabled)
                {
                    // For a newly enabled unit, OU rows come first and the unit's rows after.
                    UpdateOUSignals(lineIdx, oldOUIndex, newOUIndex, unitIdx);
                    CreateUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
                }

            }
            // Deleting or inserting a unit shifts the slave numbering of every later unit and OU,
            // so all rows get their slave index again.
            ReorderSlaveIndex();
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            if (showSignals) //Modified the unit and called SAVE
            {
                UpdateSignalsGridView.Invoke("", e);
                UpdateNeedSave.Invoke("", e);

            }
        }

        /// <summary>
        /// Applies an edited unit. Args are line index, unit index and showSignals. Nothing happens
        /// for an unchanged unit, and a disabled unit is only stored. An enabled unit has its rows
        /// deleted and recreated, with OU rows reconciled in between, so changes such as a new OU
        /// or type take effect; a save is always flagged on this path.
        /// </summary>
        private void ModifyUnit(object sender, EventArgs e)
        {
            MyEventArgs eMy = (MyEventArgs)e;
            PAUnit newModUnit = (PAUnit)sender;
            int lineIdx = (int)eMy.Args[0];
            int unitIdx = (int)eMy.Args[1];
            bool showSignals = (bool)eMy.Args[2];

            int oldOUIndex = mExternal.LinesList[lineIdx].UnitsList[unitIdx].OutdoorUnit;
            int newOUIndex = newModUnit.OutdoorUnit;

            if (JalvirixPA.PAUnitsEqual(newModUnit, mExternal.LinesList[lineIdx].UnitsList[unitIdx]))
            {
                return;
            }

            mExternal.LinesList[lineIdx].UnitsList[unitIdx] = newModUnit;
            if (!newModUnit.Enabled)
            {
                return;
            }

            InitializeMbSlaves();
            DeleteUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
            UpdateOUSignals(lineIdx, oldOUIndex, newOUIndex, unitIdx);
            CreateUnitSignals(lineIdx, mExternal.LinesList[lineIdx].UnitsList[unitIdx]);
            ReorderSlaveIndex();
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            if (showSignals)
            {
                UpdateSignalsGridView.Invoke("", e);
            }
            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// Only in MULTIPLE slave mode. Slaves are numbered from 1 (0 is the general slave), taking
        /// each line's enabled indoor units in list order and then its distinct outdoor units in
        /// order of first appearance. This matches the order of InitializeMbSlaves.
        /// </summary>
        private void ReorderSlaveIndex()
        {

            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                int auxIdxSlave = 1;
                for (int lineIdx = 0; lineIdx < mExternal.LinesCount; lineIdx++)
                {
                    foreach (PAUnit unit in mExternal.LinesList[lineIdx].UnitsList.Where(x => x.Enabled).ToList())
                    {
                        foreach (PAObject obj in mExternal.PaObjects.Where(x => x.UnitID == unit.Index && x.LineIndex == lineIdx).ToList())
                        {
                            // Modbus rows are found by ConfigID, not by list position; each PA
                            // object is expected to have a Modbus row with the same ConfigID.
                            mInternal.MbsObjects.Find(x => x.ConfigID == obj.ConfigID).SlaveIndex = auxIdxSlave;
                        }
                        auxIdxSlave++;
                    }
                    foreach (int ou in mExternal.LinesList[lineIdx].UnitsList.Where(x => x.Enabled && x.OutdoorUnit != -1).Select(x => x.OutdoorUnit).Distinct().ToList())
                    {
                        int outdoorOccur = ou;
                        foreach (PAObject obj in mExternal.PaObjects.Where(x => x.OuID == outdoorOccur && x.UnitID == -1 && x.LineIndex == lineIdx).ToList())
                        {
                            mInternal.MbsObjects.Find(x => x.ConfigID == obj.ConfigID).SlaveIndex = auxIdxSlave;
                        }
                        auxIdxSlave++;
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a unit's change of OU needs the old OU rows removed and new ones added.
        /// A disabled line only deletes. Otherwise nothing is created for a disabled unit, old rows
        /// stay while another enabled unit still uses the old OU, and new rows are skipped when
        /// another enabled unit already uses the new OU. Example: units A and B on OU 0, A moves to
        /// OU 1: OU 0 is kept for B and OU 1 is created.
        /// </summary>
        private void UpdateOUSignals(int lineIdx, int oldOUIndex, int newOUIndex, int currentUnit)
        {
            bool deleteOld = true;
            bool createNew = true;

            if (!mExternal.LinesList[lineIdx].Enabled)
            {
                createNew = false;
                deleteOld = true;
            }
            else
            {
                if (!mExternal.LinesList[lineIdx].UnitsList[currentUnit].Enabled)
                {
                    createNew = false;
                }
                foreach (PAUnit unit in mExternal.LinesList[lineIdx].UnitsList)
                {
                    // Other units are told apart by comparing unit.Index with currentUnit, which
                    // callers pass as the list position, so this expects Index to match the
                    // position.
                    if (unit.Index != currentUnit && unit.Enabled)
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
                // Descending ConfigID order keeps the IDs of rows still to delete valid while
                // DeleteObject renumbers.
                foreach (PAObject obj in mExternal.PaObjects.Where(x => x.LineIndex == lineIdx && x.UnitID == -1 && x.OuID == oldOUIndex).ToList().OrderByDescending(x => x.ConfigID).ToList())
                {
                    DeleteObject(obj.ConfigID);
                }
            }

            if (createNew)
            {
                int idToInsert = mExternal.GetIdToInsert(-1, newOUIndex, lineIdx);
                CreateOUSignals(lineIdx, newOUIndex, idToInsert);
            }
        }

        /// <summary>
        /// Inserts one OU's rows at configIDOffset: 5 rows when any unit of the line on that OU has
        /// type PAC, otherwise 7 with the extra compressor counters. Later config IDs on both sides
        /// are shifted by the same count, the rows created, both lists re-sorted by ConfigID, and
        /// the next free ID returned. Example: offset 40 and no PAC unit create IDs 40 to 46 and
        /// return 47. Disabled units also count for the PAC test.
        /// </summary>
        public int CreateOUSignals(int lineIdx, int ouIndex, int configIDOffset)
        {
            int signalsToAdd;
            List<PAUnit> auxUnitList = mExternal.LinesList[lineIdx].UnitsList.Where(x => x.OutdoorUnit == ouIndex).ToList();
            bool containsPACUnit = false;
            if (auxUnitList.Exists(o => o.Type == PAUnitType.PAC))
            {
                containsPACUnit = true;
            }
            if (containsPACUnit == true)
            {
                signalsToAdd = 5;
            }
            else
            {
                signalsToAdd = 7;
            }

            mInternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(configIDOffset - 1, signalsToAdd);

            // Rows created here carry config IDs inside the gap opened above; the sort then puts
            // them in place.
            CreateThisOUSignals(lineIdx, ouIndex, configIDOffset, containsPACUnit);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();
            return configIDOffset + signalsToAdd;
        }

        /// <summary>
        /// Creates the Modbus rows, then the PA rows, for one OU starting at position, or at the
        /// end of the Modbus list when position is -1. The last call of each group does not advance
        /// address, so exactly 5 or 7 IDs are used, matching CreateOUSignals.
        /// </summary>
        private void CreateThisOUSignals(int lineIdx, int ouIndex, int position, bool containsPACUnit)
        {

            int address;
            if (position == -1)
            {
                address = mInternal.MbsObjects.Count;
            }
            else
            {
                address = position;
            }
            int auxSlaveIdx = -1;
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                // In MULTIPLE slave mode the OU's slave is found by passing the OU value as
                // unitIdx with isIndoor false; in single mode -1 is passed and
                // GetAddressFromSignal adds the OU and line offsets instead.
                auxSlaveIdx = GetSlaveIndex(lineIdx, ouIndex, false);
            }

            CreatePAMBSObject(lineIdx, -1, ouIndex, SIG_MBS_PA_OU_COMMERROR_S, address++, 16, 0, -1, 0, true, true, false, auxSlaveIdx);
            CreatePAMBSObject(lineIdx, -1, ouIndex, SIG_MBS_PA_OU_DEMANDLIMIT, address++, 16, 0, -1, 2, true, true, false, auxSlaveIdx);
            CreatePAMBSObject(lineIdx, -1, ouIndex, SIG_MBS_PA_OU_HIGHPRESSURE_S, address++, 16, 0, -1, 0, true, true, false, auxSlaveIdx);
            CreatePAMBSObject(lineIdx, -1, ouIndex, SIG_MBS_PA_OU_LOWPRESSURE_S, address++, 16, 0, -1, 0, true, true, false, auxSlaveIdx);
            CreatePAMBSObject(lineIdx, -1, ouIndex, SIG_MBS_PA_OU_COMPRESS1, address++, 16, 0, -1, 0, true, true, false, auxSlaveIdx);
            if (containsPACUnit == false)
            {
                CreatePAMBSObject(lineIdx, -1, ouIndex, SIG_MBS_PA_OU_COMPRESS2, address++, 16, 0, -1, 0, true, true, false, auxSlaveIdx);
                CreatePAMBSObject(lineIdx, -1, ouIndex, SIG_MBS_PA_OU_COMPRESS3, address, 16, 0, -1, 0, true, true, false, auxSlaveIdx);
            }

            if (position == -1)
            {
                address = mInternal.MbsObjects.Count;
            }
            else
            {
                address = position;
            }
            mExternal.CreatePAObject(address, address++, lineIdx, -1, ouIndex, true, true, true, false, SIG_MBS_PA_OU_COMPRESS1, 0, -1);
            mExternal.CreatePAObject(address, address++, lineIdx, -1, ouIndex, true, true, true, true, SIG_MBS_PA_OU_COMMERROR_S, 1, -1);
            mExternal.CreatePAObject(address, address++, lineIdx, -1, ouIndex, true, true, true, false, SIG_MBS_PA_OU_DEMANDLIMIT, 2, 9, true);
            mExternal.CreatePAObject(address, address++, lineIdx, -1, ouIndex, true, true, true, false, SIG_MBS_PA_OU_HIGHPRESSURE_S, 3, 9, true);
            mExternal.CreatePAObject(address, address++, lineIdx, -1, ouIndex, true, true, true, false, SIG_MBS_PA_OU_LOWPRESSURE_S, 4, -1);
            if (containsPACUnit == false)
            {
                mExternal.CreatePAObject(address, address++, lineIdx, -1, ouIndex, true, true, true, SIG_MBS_PA_OU_COMPRESS2, SIG_MBS_PA_OU_COMPRESS2, -1);
                mExternal.CreatePAObject(address, address, lineIdx, -1, ouIndex, true, true, true, SIG_MBS_PA_OU_COMPRESS3, SIG_MBS_PA_OU_COMPRESS3, -1);
            }
        }

        #endregion

        #region LINE_CONFIG

        /// <summary>
        /// Sender is the list of lines; global rows are rebuilt before the lines.
        /// </summary>
        private void InitializeSignals(object sender, EventArgs e)
        {
            InitializeGlobalSignals();
            InitializePALines(sender, e);
        }

        /// <summary>
        /// Deleting first keeps a rebuild from leaving two sets of global rows.
        /// </summary>
        private void InitializeGlobalSignals()
        {
            DeleteGlobalSignals();
            CreateGlobalSignals();
        }

        /// <summary>
        /// Inserts the global rows at the position GetIdToInsert gives for no line, unit or OU,
        /// using the same shift, create and sort steps as the unit and OU groups.
        /// </summary>
        public void CreateGlobalSignals()
        {
            int idxToInsert = mExternal.GetIdToInsert(-1, -1, -1);
            int signalsToAdd = GetGlobalSignalsToAdd();

            mInternal.IncrementIdxConfig(idxToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idxToInsert - 1, signalsToAdd);

            CreateGlobalSignalsWithParams(idxToInsert);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Global row count: 19 always (ON through SETPOINT, values 6 to 24) plus 6 occupancy rows,
        /// 25 in total, which must match what CreateGlobalSignalsWithParams creates.
        /// </summary>
        private int GetGlobalSignalsToAdd()
        {
            int signalsToAdd = 19;

            if (mExternal.OccupConfig.Enabled)
            {
                signalsToAdd += 6; //Occupied - Unoccupied
            }
            return signalsToAdd;
        }

        /// <summary>
        /// Creates the global Modbus rows, then the PA rows, in the same order, so both sides at
        /// each config ID describe the same command. Global rows are fixed, virtual and general,
        /// and in MULTIPLE mode belong to the first slave, the one InitializeMbSlaves names
        /// General, since GetSlaveIndex with no arguments returns 0.
        /// </summary>
        private void CreateGlobalSignalsWithParams(int position)
        {
            int address;
            if (position == -1)
            {
                address = mInternal.MbsObjects.Count;
            }
            else
            {
                address = position;
            }

            int auxSlaveIdx = -1;
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                auxSlaveIdx = GetSlaveIndex();
            }

            if (mExternal.OccupConfig.Enabled)
            {
                //OCCUPIED
                CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_OCC_COOLSETP, address++, 16, 1, -1, 2, true, true, true, auxSlaveIdx, 9);
                CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_OCC_HEATSETP, address++, 16, 1, -1, 2, true, true, true, auxSlaveIdx, 9);
                //UNOCCUPIED
                CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_UNOCC_COOLSETP, address++, 16, 1, -1, 2, true, true, true, auxSlaveIdx, 9);
                CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_UNOCC_HEATSETP, address++, 16, 1, -1, 2, true, true, true, auxSlaveIdx, 9);
                //OCCUPIED OF UNOCCUPIED
                CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_OCC_CONTCHECK, address++, 16, 0, -1, 2, true, true, true, auxSlaveIdx);
                CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_OCC_DEADBAND, address++, 16, 0, -1, 2, true, true, true, auxSlaveIdx);
            }

            // The last argument picks an operation from InitializeConversions. ON uses operation
            // 0, whose remapping turns 1 into 1; OFF uses operation 1, whose remapping turns 1
            // into 0, so each command row is driven by writing 1.
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_ON, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 0);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_OFF, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 1);


            // Mode rows reuse remappings 0 to 4, turning a written 1 into 0 for auto, 1 for heat,
            // 2 for dry, 3 for fan and 4 for cool, the same values listed in the IU mode tooltip.
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_MODE_AUTO, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 1);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_MODE_HEAT, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 0);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_MODE_DRY, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 2);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_MODE_FAN, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 3);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_MODE_COOL, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 4);


            // Fan rows map a written 1 to 0 for auto, 1 for low, 3 for med and 5 for high, again
            // matching the IU fan speed tooltip.
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_FANSPEED_AUTO, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 1);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_FANSPEED_LOW, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 0);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_FANSPEED_MED, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 3);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_FANSPEED_HIGH, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 5);

            // Vane rows map a written 1 to 0 for stop, 2 to 6 for positions 1 to 5, and 1 for
            // swing, the same values remapping 7 produces for the per-unit vane row.
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_VANE_STOP, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 1);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_VANE_POS1, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 2);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_VANE_POS2, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 3);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_VANE_POS3, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 4);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_VANE_POS4, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 5);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_VANE_POS5, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 6);
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_VANE_SWING, address++, 16, 0, -1, 1, true, true, true, auxSlaveIdx, 0);
            // Only the last row skips the increment, so the group uses exactly
            // GetGlobalSignalsToAdd IDs.
            CreatePAMBSObject(-1, -1, -1, SIG_MBS_PA_ALL_SETPOINT, address, 16, 1, -1, 1, true, true, true, auxSlaveIdx, 9);


            // When a position is given, the PA rows restart at it so each one pairs with the
            // Modbus row created for the same command.
            if (position == -1)
            {
                address = mInternal.MbsObjects.Count;
            }
            else
            {
                address = position;
            }
            if (mExternal.OccupConfig.Enabled)
            {
                //OCCUPIED
                mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 5, SIG_MBS_PA_ALL_OCC_COOLSETP);
                mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 6, SIG_MBS_PA_ALL_OCC_HEATSETP);
                //UNOCCUPIED
                mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 7, SIG_MBS_PA_ALL_UNOCC_COOLSETP);
                mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 8, SIG_MBS_PA_ALL_UNOCC_HEATSETP);
                //OCCUPIED AND UNOCCUPIED
                mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 9, SIG_MBS_PA_ALL_OCC_CONTCHECK);
                mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 10, SIG_MBS_PA_ALL_OCC_DEADBAND);
            }

            //ONOFF
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 0, SIG_MBS_PA_ALL_ON);
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 0, SIG_MBS_PA_ALL_OFF);

            //MODE
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 1, SIG_MBS_PA_ALL_MODE_AUTO);
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 1, SIG_MBS_PA_ALL_MODE_HEAT);
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 1, SIG_MBS_PA_ALL_MODE_DRY);
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 1, SIG_MBS_PA_ALL_MODE_FAN);
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 1, SIG_MBS_PA_ALL_MODE_COOL);

            //FANSPEED
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 2, SIG_MBS_PA_ALL_FANSPEED_AUTO);
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 2, SIG_MBS_PA_ALL_FANSPEED_LOW);
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 2, SIG_MBS_PA_ALL_FANSPEED_MED);
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 2, SIG_MBS_PA_ALL_FANSPEED_HIGH);

            //VERTICAL_VANES
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 3, SIG_MBS_PA_ALL_VANE_STOP);
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 3, SIG_MBS_PA_ALL_VANE_POS1);
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 3, SIG_MBS_PA_ALL_VANE_POS2);
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 3, SIG_MBS_PA_ALL_VANE_POS3);
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 3, SIG_MBS_PA_ALL_VANE_POS4);
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 3, SIG_MBS_PA_ALL_VANE_POS5);
            mExternal.CreatePAObject(address, address++, -1, -1, -1, true, true, false, true, 3, SIG_MBS_PA_ALL_VANE_SWING);

            //SETPOINT
            mExternal.CreatePAObject(address, address, -1, -1, -1, true, true, false, true, 4, SIG_MBS_PA_ALL_SETPOINT);
        }

        /// <summary>
        /// Global rows are the ones with no line, unit or OU.
        /// </summary>
        private void DeleteGlobalSignals()
        {
            foreach (PAObject obj in mExternal.PaObjects.Where(x => x.LineIndex == -1 && x.UnitID == -1 && x.OuID == -1).OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }

        /// <summary>
        /// Sender is the full line list; the list and each line's unit list are copied into
        /// mExternal before each line is initialized, and the grid is refreshed and a save flagged
        /// once more at the end.
        /// </summary>
        private void InitializePALines(object sender, EventArgs e)
        {
            List<PALine> paList = (List<PALine>)sender;
            mExternal.LinesList = paList.ToList();

            for (int i = 0; i < paList.Count; i++)
            {
                PALine newLine = paList[i];
                newLine.UnitsList = paList[i].UnitsList.ToList();
                mExternal.LinesList[i] = newLine;
                InitializePALine(mExternal.LinesList[i], new MyEventArgs(i));
            }

            UpdateSignalsGridView.Invoke("", e);
            UpdateNeedSave.Invoke("", e);
        }

        //PALine_Initialization
        private void InitializePALine(object sender, EventArgs e)
        {
            // Stores a copy of the line at its own Index, removes every row of that line and, if
            // the line is enabled, creates OU rows and then each enabled unit's rows. A disabled
            // line ends with no rows at all.
            PALine newLine = new PALine((PALine)sender);
            mExternal.LinesList[newLine.Index] = newLine;

            foreach (PAObject obj in mExternal.PaObjects.Where(x => x.LineIndex == newLine.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }

            if (mExternal.LinesList[newLine.Index].Enabled)
            {
                //PARENT_DEVICE
                InitializeOUSignals(newLine.Index);

                //LOOP FOR INITIALIZING UNITS
                foreach (PAUnit unit in mExternal.LinesList[newLine.Index].UnitsList.Where(x => x.Enabled).ToList())
                {
                    CreateUnitSignals(newLine.Index, unit);
                }
            }


            UpdateSignalsGridView.Invoke("", e);
            UpdateNeedSave.Invoke("", e);
        }

        private int CalculteIdToInsertBroadcast(int lineIdx)
        {
            List<PAObject> objsUnderHigerLines = mExternal.PaObjects.Where(x => x.LineIndex < lineIdx).ToList();
            if (objsUnderHigerLines.Count == 0)
            {
                return 0;
            }
            else
            {
                return (objsUnderHigerLines.OrderByDescending(x => x.ConfigID).First().ConfigID) + 1;
            }

        }
        private int CalculteIdToInsertGeneral()
        {
            return 0;

        }

        /// <summary>
        /// Rows of a line that belong to neither a unit nor an OU.
        /// </summary>
        private void DeleteBroadcastSignals(int lineIdx)
        {
            foreach (PAObject obj in mExternal.PaObjects.Where(x => x.LineIndex == lineIdx && x.UnitID == -1 && x.OuID == -1).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }

        //PALine_OuArray_Initialization
        private void InitializeOUSignals(int lineIdx)
        {
            // Distinct OU values of the enabled units, in order of first appearance.
            List<int> ouArray = mExternal.LinesList[lineIdx].UnitsList.Where(x => x.Enabled).Select(x => x.OutdoorUnit).Distinct().ToList();

            for (int ouIdx = 0; ouIdx < ouArray.Count; ouIdx++)
            {
                int idToInsert = mExternal.GetIdToInsert(-1, ouIdx, lineIdx);
                CreateOUSignals(lineIdx, ouArray[ouIdx], idToInsert);
            }
        }
        /// <summary>
        /// Stores an edited unit without touching signals; a save is flagged only when the unit
        /// differs.
        /// </summary>
        private void ModifyUnitNoUpdate(object sender, EventArgs e)
        {
            MyEventArgs eMy = (MyEventArgs)e;
            PAUnit newModUnit = (PAUnit)sender;
            int lineIdx = (int)eMy.Args[0];
            int unitIdx = (int)eMy.Args[1];
            if (JalvirixPA.PAUnitsEqual(newModUnit, mExternal.LinesList[lineIdx].UnitsList[unitIdx]))
            {
                return;
            }

            mExternal.LinesList[lineIdx].UnitsList[unitIdx] = newModUnit;
            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// Occupancy adds six global rows and one row per unit, so a change rebuilds everything and
        /// keeps the enabled flags.
        /// </summary>
        private void UpdateOccupancyConfig(object sender, EventArgs e)
        {
            mExternal.OccupConfig = new PAOccupancyConfig((PAOccupancyConfig)sender);

            InitializeAndRestore();


            UpdateNeedSave.Invoke("", e);
        }

        private void UpdateConsumptionFunction(object sender, EventArgs e)
        {

            ConsumptionFunction auxFunction = (ConsumptionFunction)sender;

            // Only a change of Enabled, SignalMode or Units rebuilds: these decide whether
            // consumption rows exist, whether there are 3 or 6, and whether operation 10 is
            // applied. Other changes, such as meters or assignments, are just stored. The
            // comparison runs before the stored function is replaced.
            bool shouldInitialize = mExternal.ConsumptionFunction.Enabled != auxFunction.Enabled ||
                mExternal.ConsumptionFunction.SignalMode != auxFunction.SignalMode ||
                mExternal.ConsumptionFunction.Units != auxFunction.Units;

            mExternal.ConsumptionFunction = new ConsumptionFunction((ConsumptionFunction)sender);

            if (shouldInitialize)
            {
                InitializeAndRestore();
            }


            UpdateNeedSave.Invoke("", e);
        }


        private void UpdateTemperatureMode(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Stores an edited line at its Index without regenerating rows.
        /// </summary>
        private void ModifyLineNoUpdate(object sender, EventArgs e)
        {
            PALine newModLine = new PALine((PALine)sender);
            mExternal.LinesList[newModLine.Index] = newModLine;

            UpdateNeedSave.Invoke("", e);
        }

        /// <summary>
        /// All rows of one unit in one line.
        /// </summary>
        private void DeleteUnitSignals(int lineIdx, PAUnit unit)
        {
            foreach (PAObject obj in mExternal.PaObjects.Where(x => x.LineIndex == lineIdx && x.UnitID == unit.Index).ToList().OrderByDescending(x => x.ConfigID).ToList())
            {
                DeleteObject(obj.ConfigID);
            }
        }

        //UnitInitialization
        public void CreateUnitSignals(int lineIdx, PAUnit unit)
        {
            // Inserts a unit's rows with the same shift, create and sort steps as the OU group.
            int idxToInsert = mExternal.GetIdToInsert(unit.Index, -1, lineIdx);
            // The reserved count must equal the rows CreateSignalsWithParams makes, or IDs overlap
            // or leave gaps. Example: a non-PAC unit with the temperature sensor, occupancy and
            // heat/cool consumption reserves 27 + 2 + 1 + 6 = 36.
            int signalsToAdd = GetSignalsToAdd(unit, mInternal.TempSensorConfig);

            mInternal.IncrementIdxConfig(idxToInsert - 1, signalsToAdd);
            mExternal.IncrementIdxConfig(idxToInsert - 1, signalsToAdd);

            CreateSignalsWithParams(lineIdx, unit, mInternal.TempSensorConfig, idxToInsert);

            mInternal.MbsObjects = mInternal.MbsObjects.OrderBy(x => x.ConfigID).ToList();
            mExternal.PaObjects = mExternal.PaObjects.OrderBy(x => x.ConfigID).ToList();
        }

        /// <summary>
        /// Creates one unit's Modbus rows and then its PA rows in the same order, so each config ID
        /// pairs the same signal on both sides. PAC units skip the three discharge rows; the
        /// temperature sensor, occupancy and consumption options each add their rows in place.
        /// </summary>
        private void CreateSignalsWithParams(int lineIdx, PAUnit unit,
            Common_classes.Functionallity.Specific.TempSensor mbsTempSensor, int configID = -1)
        {
            int address;
            if (configID == -1)
            {
                address = mInternal.MbsObjects.Count;
            }
            else
            {
                address = configID;
            }

            int unitIndex = unit.Index;
            PAUnitType unitType = unit.Type;

            //ONOFF,MODE,FANSPEED,VANE_POS,SETPOINT,AMBTEMP_S

            int auxSlaveIdx = -1;
            // In MULTIPLE slave mode every row of the unit goes to that unit's slave; otherwise -1
            // makes GetAddressFromSignal add unit and line offsets.
            if (mInternal.SlaveAddressMode == SlaveAddressMode.MULTIPLE)
            {
                auxSlaveIdx = GetSlaveIndex(lineIdx, unit.Index);
            }
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_ONOFF, address++, 16, 0, -1, 2, true, false, false, auxSlaveIdx);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_MODE, address++, 16, 0, -1, 2, true, false, false, auxSlaveIdx);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_FANSPEED, address++, 16, 0, -1, 2, true, false, false, auxSlaveIdx);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_VANEPOS, address++, 16, 0, -1, 2, true, false, false, auxSlaveIdx, 7);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_SETPOINT, address++, 16, 1, -1, 2, true, false, false, auxSlaveIdx, 9);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_AMBTEMP_S, address++, 16, 1, -1, 0, true, false, false, auxSlaveIdx, 9);

            // With the temperature sensor enabled, two rows follow the ambient temperature: the
            // Modbus ambient temperature and the real setpoint.
            if (mbsTempSensor.Enabled)
            {
                CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_MBS_TEMP_AMB, address++, 16, 1, -1, 2, true, false, false, auxSlaveIdx, 9);
                CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_REAL_TEMP_SP, address++, 16, 1, -1, 0, true, false, false, auxSlaveIdx, 9);
            }

            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_REMOTECONTROL, address++, 16, 0, -1, 2, true, false, false, auxSlaveIdx);

            if (unitType != PAUnitType.PAC)
            {
                CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_DISCH_SETP_COOL, address++, 16, 1, -1, 2, true, false, false, auxSlaveIdx, 9);
                CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_DISCH_SETP_HEAT, address++, 16, 1, -1, 2, true, false, false, auxSlaveIdx, 9);
                CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_DISCH_CURRTEMP_S, address++, 16, 1, -1, 0, true, false, false, auxSlaveIdx, 9);
            }

            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_HEAT_EXCHANGTEMP_S, address++, 16, 1, -1, 0, true, false, false, auxSlaveIdx, 9);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_HEAT_SETP_UPLIMIT_S, address++, 16, 1, -1, 0, true, false, false, auxSlaveIdx, 9);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_HEAT_SETP_LOWLIMIT_S, address++, 16, 1, -1, 0, true, false, false, auxSlaveIdx, 9);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_COOL_SETP_UPLIMIT_S, address++, 16, 1, -1, 0, true, false, false, auxSlaveIdx, 9);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_COOL_SETP_LOWLIMIT_S, address++, 16, 1, -1, 0, true, false, false, auxSlaveIdx, 9);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_DRY_SETP_UPLIMIT_S, address++, 16, 1, -1, 0, true, false, false, auxSlaveIdx, 9);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_DRY_SETP_LOWLIMIT_S, address++, 16, 1, -1, 0, true, false, false, auxSlaveIdx, 9);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_AUTO_SETP_UPLIMIT_S, address++, 16, 1, -1, 0, true, false, false, auxSlaveIdx, 9);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_AUTO_SETP_LOWLIMIT_S, address++, 16, 1, -1, 0, true, false, false, auxSlaveIdx, 9);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_UNIT_ERRORCODE_S, address++, 16, 0, -1, 0, true, false, false, auxSlaveIdx);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_FILTERALARM_S, address++, 16, 0, -1, 0, true, false, false, auxSlaveIdx);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_FILTERRESET, address++, 16, 0, -1, 1, true, false, false, auxSlaveIdx);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_COMMERROR_S, address++, 16, 0, -1, 0, true, false, false, auxSlaveIdx);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_ALLOW_ONOFF, address++, 16, 0, -1, 2, true, false, false, auxSlaveIdx, 12);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_ALLOW_MODE, address++, 16, 0, -1, 2, true, false, false, auxSlaveIdx, 12);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_ALLOW_SETPOINT, address++, 16, 0, -1, 2, true, false, false, auxSlaveIdx, 12);
            CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_UNITTYPE_S, address++, 16, 0, -1, 0, true, false, false, auxSlaveIdx);
            if (mExternal.OccupConfig.Enabled)
            {
                CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_IU_OCCUPANCY, address++, 16, 0, -1, 2, true, false, false, auxSlaveIdx, 8);
            }
            if (mExternal.ConsumptionFunction.Enabled)
            {
                // kWh applies operation 10; Wh uses no conversion.
                int conversion = mExternal.ConsumptionFunction.Units == MeterUnits.KWH ? 10 : -1;
                if(mExternal.ConsumptionFunction.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    // Consumption rows use SIG_MBS_PA_CONS_TOTAL, value 32, as their bit length,
                    // and their fixed addresses are two registers apart.
                    CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_CONS_YESTERDAY, address++, SIG_MBS_PA_CONS_TOTAL, 0, -1, 0, true, false, false, auxSlaveIdx, conversion);
                    CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_CONS_TODAY, address++, SIG_MBS_PA_CONS_TOTAL, 0, -1, 0, true, false, false, auxSlaveIdx, conversion);
                    CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_CONS_TOTAL, address++, SIG_MBS_PA_CONS_TOTAL, 0, -1, 0, true, false, false, auxSlaveIdx, conversion);
                }
                else //HEAT_COOL
                {
                    CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_CONS_YESTERDAY_HEAT, address++, SIG_MBS_PA_CONS_TOTAL, 0, -1, 0, true, false, false, auxSlaveIdx, conversion);
                    CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_CONS_TODAY_HEAT, address++, SIG_MBS_PA_CONS_TOTAL, 0, -1, 0, true, false, false, auxSlaveIdx, conversion);
                    CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_CONS_TOTAL_HEAT, address++, SIG_MBS_PA_CONS_TOTAL, 0, -1, 0, true, false, false, auxSlaveIdx, conversion);
                    CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_CONS_YESTERDAY_COOL, address++, SIG_MBS_PA_CONS_TOTAL, 0, -1, 0, true, false, false, auxSlaveIdx, conversion);
                    CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_CONS_TODAY_COOL, address++, SIG_MBS_PA_CONS_TOTAL, 0, -1, 0, true, false, false, auxSlaveIdx, conversion);
                    CreatePAMBSObject(lineIdx, unitIndex, -1, SIG_MBS_PA_CONS_TOTAL_COOL, address++, SIG_MBS_PA_CONS_TOTAL, 0, -1, 0, true, false, false, auxSlaveIdx, conversion);

                }
            }

            // When a configID is given, the PA rows restart at it to pair with the Modbus rows
            // above.
            if (configID == -1)
            {
                address = mExternal.PaObjects.Count;
            }
            else
            {
                address = configID;
            }

            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, true, 0, SIG_MBS_PA_IU_ONOFF);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, true, 1, SIG_MBS_PA_IU_MODE);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, true, 3, SIG_MBS_PA_IU_FANSPEED);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, true, 4, SIG_MBS_PA_IU_VANEPOS, 7, true);

            // The eighth argument of the PA setpoint row follows the temperature sensor state,
            // being false when the sensor is enabled.
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, !(mbsTempSensor.Enabled), true, 2, SIG_MBS_PA_IU_SETPOINT, 9, true);

            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 5, SIG_MBS_PA_IU_AMBTEMP_S, 9, true);

            if (mbsTempSensor.Enabled)
            {
                mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, false, true, 28, SIG_MBS_PA_IU_MBS_TEMP_AMB);
                mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 2, SIG_MBS_PA_IU_REAL_TEMP_SP, 9, true);
            }

            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, true, 6, SIG_MBS_PA_IU_REMOTECONTROL);

            if (unitType != PAUnitType.PAC)
            {
                mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, true, 7, SIG_MBS_PA_IU_DISCH_SETP_COOL, 9, true);
                mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, true, 8, SIG_MBS_PA_IU_DISCH_SETP_HEAT, 9, true);
                mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 9, SIG_MBS_PA_IU_DISCH_CURRTEMP_S, 9, true);
            }

            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 10, SIG_MBS_PA_IU_HEAT_EXCHANGTEMP_S, 9, true);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 11, SIG_MBS_PA_IU_HEAT_SETP_UPLIMIT_S, 9, true);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 12, SIG_MBS_PA_IU_HEAT_SETP_LOWLIMIT_S, 9, true);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 13, SIG_MBS_PA_IU_COOL_SETP_UPLIMIT_S, 9, true);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 14, SIG_MBS_PA_IU_COOL_SETP_LOWLIMIT_S, 9, true);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 15, SIG_MBS_PA_IU_DRY_SETP_UPLIMIT_S, 9, true);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 16, SIG_MBS_PA_IU_DRY_SETP_LOWLIMIT_S, 9, true);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 17, SIG_MBS_PA_IU_AUTO_SETP_UPLIMIT_S, 9, true);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 18, SIG_MBS_PA_IU_AUTO_SETP_LOWLIMIT_S, 9, true);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 19, SIG_MBS_PA_IU_UNIT_ERRORCODE_S);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 20, SIG_MBS_PA_IU_FILTERALARM_S);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, false, true, 21, SIG_MBS_PA_IU_FILTERRESET);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 26, SIG_MBS_PA_IU_COMMERROR_S);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, true, 22, SIG_MBS_PA_IU_ALLOW_ONOFF, 12, true);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, true, 23, SIG_MBS_PA_IU_ALLOW_MODE, 12, true);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, true, 24, SIG_MBS_PA_IU_ALLOW_SETPOINT, 12, true);
            mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 25, SIG_MBS_PA_IU_UNITTYPE_S);
            if (mExternal.OccupConfig.Enabled)
            {
                mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, true, 27, SIG_MBS_PA_IU_OCCUPANCY, 8, true);
            }

            if (mExternal.ConsumptionFunction.Enabled)
            {
                int conversion = mExternal.ConsumptionFunction.Units == MeterUnits.KWH ? 10 : -1;
                if (mExternal.ConsumptionFunction.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 37, SIG_MBS_PA_CONS_YESTERDAY, conversion, true);
                    mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 36, SIG_MBS_PA_CONS_TODAY, conversion, true);
                    mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 35, SIG_MBS_PA_CONS_TOTAL, conversion, true);
                }
                else //HEAT COOL
                {
                    mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 31, SIG_MBS_PA_CONS_YESTERDAY_HEAT, conversion, true);
                    mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 30, SIG_MBS_PA_CONS_TODAY_HEAT, conversion, true);
                    mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 29, SIG_MBS_PA_CONS_TOTAL_HEAT, conversion, true);
                    mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 34, SIG_MBS_PA_CONS_YESTERDAY_COOL, conversion, true);
                    mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 33, SIG_MBS_PA_CONS_TODAY_COOL, conversion, true);
                    mExternal.CreatePAObject(address, address++, lineIdx, unitIndex, -1, false, true, true, false, 32, SIG_MBS_PA_CONS_TOTAL_COOL, conversion, true);

                }
            }
        }

        private int GetSlaveIndex(int lineIndex = -1, int unitIdx = -1, bool isIndoor = true)
        {
            if (unitIdx != -1)
            {
                int slaveAddress = 0;
                List<int> distinctOUList = mExternal.LinesList[lineIndex].UnitsList.Where(x => x.Enabled && x.OutdoorUnit != -1).Select(x => x.OutdoorUnit).Distinct().ToList();
                if (isIndoor)
                {
                    slaveAddress = mExternal.LinesList[lineIndex].UnitsList.Where(x => x.Enabled).ToList().FindIndex(x => x.Index == unitIdx);
                }
                else
                {
                    slaveAddress = distinctOUList.FindIndex(x => x == unitIdx);
                }
                slaveAddress++; // Slave 0 is the general one, so start counting form 1
                if (!isIndoor)
                {
                    slaveAddress += mExternal.LinesList[lineIndex].UnitsList.Where(x => x.Enabled).Count();
                }
                if (lineIndex > 0)
                {
                    slaveAddress += mExternal.LinesList[0].UnitsList.Where(x => x.Enabled).ToList().Count();
                    slaveAddress += mExternal.LinesList[0].UnitsList.Where(x => x.Enabled && x.OutdoorUnit != -1).Select(x => x.OutdoorUnit).Distinct().ToList().Count();

                }
                slaveAddress += mInternal.SlaveNumber;
                return mInternal.MbSlavesArray.FindIndex(x => x.Address == slaveAddress);
            }
            return 0;
        }

        private int GetAddressFromSignal(int lineIdx, int IUIdx, int signalSpecIndex = 0, int OUIdx = -1, int slaveIndex = -1)
        {
            if (mInternal.AddressMode == MbsAddressMode.CUSTOM && AddressesStorer.Contains(signalSpecIndex, IUIdx, OUIdx, lineIdx, true))
            {
                return Convert.ToInt32(AddressesStorer.GetAddress(signalSpecIndex, IUIdx, OUIdx, lineIdx));
            }
            int address;
            if (IUIdx == -1 && OUIdx == -1) // Global signal
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_ALL_OCC_COOLSETP: //OCCUPIED_COOLSETPOINT
                        address = 0;
                        break;
                    case SIG_MBS_PA_ALL_OCC_HEATSETP: //OCCUPIED_HEATSETPOINT
                        address = 1;
                        break;
                    case SIG_MBS_PA_ALL_UNOCC_COOLSETP: //UNOCCUPIED_COOLSETPOINT
                        address = 2;
                        break;
                    case SIG_MBS_PA_ALL_UNOCC_HEATSETP: //UNOCCUPIED_HEATSETPOINT
                        address = 3;
                        break;
                    case SIG_MBS_PA_ALL_OCC_CONTCHECK: //OCC_CONTCHECK
                        address = 4;
                        break;
                    case SIG_MBS_PA_ALL_OCC_DEADBAND: //OCC_DEADBAND
                        address = 5;
                        break;
                    case SIG_MBS_PA_ALL_ON: //ONOFF_ON
                        address = 6;
                        break;
                    case SIG_MBS_PA_ALL_OFF: //ONOFF_OFF
                        address = 7;
                        break;
                    case SIG_MBS_PA_ALL_MODE_AUTO: //MODE_AUTO
                        address = 8;
                        break;
                    case SIG_MBS_PA_ALL_MODE_HEAT: //MODE_HEAT
                        address = 9;
                        break;
                    case SIG_MBS_PA_ALL_MODE_DRY: //MODE_DRY
                        address = 10;
                        break;
                    case SIG_MBS_PA_ALL_MODE_FAN: //MODE_FAN
                        address = 11;
                        break;
                    case SIG_MBS_PA_ALL_MODE_COOL: //MODE_COOL
                        address = 12;
                        break;
                    case SIG_MBS_PA_ALL_FANSPEED_AUTO: //FANSPEED_AUTO
                        address = 13;
                        break;
                    case SIG_MBS_PA_ALL_FANSPEED_LOW: //FANSPEED_LOW
                        address = 14;
                        break;
                    case SIG_MBS_PA_ALL_FANSPEED_MED: //FANSPEED_MED
                        address = 15;
                        break;
                    case SIG_MBS_PA_ALL_FANSPEED_HIGH: //FANSPEED_HIGH
                        address = 16;
                        break;
                    case SIG_MBS_PA_ALL_VANE_STOP: //VANEPOS_STOP
                        address = 17;
                        break;
                    case SIG_MBS_PA_ALL_VANE_POS1: //VANEPOS_POS1
                        address = 18;
                        break;
                    case SIG_MBS_PA_ALL_VANE_POS2: //VANEPOS_POS2
                        address = 19;
                        break;
                    case SIG_MBS_PA_ALL_VANE_POS3: //VANEPOS_POS3
                        address = 20;
                        break;
                    case SIG_MBS_PA_ALL_VANE_POS4: //VANEPOS_POS4
                        address = 21;
                        break;
                    case SIG_MBS_PA_ALL_VANE_POS5: //VANEPOS_POS5
                        address = 22;
                        break;
                    case SIG_MBS_PA_ALL_VANE_SWING: //VANEPOS_SWING
                        address = 23;
                        break;
                    case SIG_MBS_PA_ALL_SETPOINT: //SETPOINT
                        address = 24;
                        break;
                    default:
                        return -1;
                }
                return address;
            }
            else if (OUIdx != -1) //OU Signals
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_OU_COMMERROR_S: //COMMERROR_S
                        address = 0;
                        break;
                    case SIG_MBS_PA_OU_DEMANDLIMIT: //DEMANDLIMIT
                        address = 1;
                        break;
                    case SIG_MBS_PA_OU_HIGHPRESSURE_S: //HIGHPRESSURE_S
                        address = 2;
                        break;
                    case SIG_MBS_PA_OU_LOWPRESSURE_S: //LOWPRESSURE_S
                        address = 3;
                        break;
                    case SIG_MBS_PA_OU_COMPRESS1: //COMPRESS1
                        address = 4;
                        break;
                    case SIG_MBS_PA_OU_COMPRESS2: //COMPRESS2
                        address = 5;
                        break;
                    case SIG_MBS_PA_OU_COMPRESS3: //COMPRESS3
                        address = 6;
                        break;
                    default:
                        return -1;
                }
                // In MULTIPLE slave mode the slave separates OUs, so the offset alone is returned.
                if (slaveIndex == -1)
                {
                    return ((OUIdx + 1) * 25) + (lineIdx * 10000) + 7000 + address;
                }
                return address;
            }
            else // IU Signals
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_IU_ONOFF: //ONOFF
                        address = 0;
                        break;
                    case SIG_MBS_PA_IU_MODE: //MODE
                        address = 1;
                        break;
                    case SIG_MBS_PA_IU_FANSPEED: //FANSPEED
                        address = 2;
                        break;
                    case SIG_MBS_PA_IU_VANEPOS: //VANEPOS
                        address = 3;
                        break;
                    case SIG_MBS_PA_IU_SETPOINT: //SETPOINT
                        address = 4;
                        break;
                    case SIG_MBS_PA_IU_AMBTEMP_S: //AMBTEMP_S
                        address = 5;
                        break;

                    case SIG_MBS_PA_IU_MBS_TEMP_AMB: //MBS_TEMP_AMB
                        // Every IU constant from 0 to 29 is its own offset; some cases below write
                        // the constant instead of the number.
                        address = SIG_MBS_PA_IU_MBS_TEMP_AMB;
                        break;
                    case SIG_MBS_PA_IU_REAL_TEMP_SP: //REAL_TEMP_SP
                        address = SIG_MBS_PA_IU_REAL_TEMP_SP;
                        break;

                    case SIG_MBS_PA_IU_REMOTECONTROL: //REMOTECONTROL
                        address = 6;
                        break;
                    case SIG_MBS_PA_IU_DISCH_SETP_COOL: //DISCH_SETP_COOL
                        address = 7;
                        break;
                    case SIG_MBS_PA_IU_DISCH_SETP_HEAT: //DISCH_SETP_HEAT
                        address = 8;
                        break;
                    case SIG_MBS_PA_IU_DISCH_CURRTEMP_S: //DISCH_CURRTEMP_S
                        address = 9;
                        break;
                    case SIG_MBS_PA_IU_HEAT_EXCHANGTEMP_S: //HEAT_EXCHANGTEMP_S
                        address = 10;
                        break;
                    case SIG_MBS_PA_IU_HEAT_SETP_UPLIMIT_S: //HEAT_SETP_UPLIMIT_S
                        address = 11;
                        break;
                    case SIG_MBS_PA_IU_HEAT_SETP_LOWLIMIT_S: //HEAT_SETP_LOWLIMIT_S
                        address = 12;
                        break;
                    case SIG_MBS_PA_IU_COOL_SETP_UPLIMIT_S: //COOL_SETP_UPLIMIT_S
                        address = 13;
                        break;
                    case SIG_MBS_PA_IU_COOL_SETP_LOWLIMIT_S: //COOL_SETP_LOWLIMIT_S
                        address = 14;
                        break;
                    case SIG_MBS_PA_IU_DRY_SETP_UPLIMIT_S: //DRY_SETP_UPLIMIT_S
                        address = 15;
                        break;
                    case SIG_MBS_PA_IU_DRY_SETP_LOWLIMIT_S: //DRY_SETP_LOWLIMIT_S
                        address = 16;
                        break;
                    case SIG_MBS_PA_IU_AUTO_SETP_UPLIMIT_S: //AUTO_SETP_UPLIMIT_S
                        address = 17;
                        break;
                    case SIG_MBS_PA_IU_AUTO_SETP_LOWLIMIT_S: //AUTO_SETP_LOWLIMIT_S
                        address = 18;
                        break;
                    case SIG_MBS_PA_IU_UNIT_ERRORCODE_S: //UNIT_ERRORCODE_S
                        address = 19;
                        break;
                    case SIG_MBS_PA_IU_FILTERALARM_S: //FILTERALARM_S
                        address = 20;
                        break;
                    case SIG_MBS_PA_IU_FILTERRESET: //FILTERRESET
                        address = 21;
                        break;
                    case SIG_MBS_PA_IU_COMMERROR_S: //COMMERROR_S
                        address = 22;
                        break;
                    case SIG_MBS_PA_IU_ALLOW_ONOFF: //ALLOW_ONOFF
                        address = 23;
                        break;
                    case SIG_MBS_PA_IU_ALLOW_MODE: //ALLOW_MODE
                        address = 24;
                        break;
                    case SIG_MBS_PA_IU_ALLOW_SETPOINT: //ALLOW_SETPOINT
                        address = SIG_MBS_PA_IU_ALLOW_SETPOINT;
                        break;
                    case SIG_MBS_PA_IU_UNITTYPE_S: //UNITTYPE_S
                        address = SIG_MBS_PA_IU_UNITTYPE_S;
                        break;
                    case SIG_MBS_PA_IU_OCCUPANCY: //OCCUPANCY
                        address = SIG_MBS_PA_IU_OCCUPANCY;
                        break;
                    // Consumption offsets run 30, 32 and so on to 46, two registers each, so the
                    // general-mode rows (30 to 34) and heat/cool rows (36 to 46) never overlap,
                    // and all stay below the next unit's base 100 higher.
                    case SIG_MBS_PA_CONS_YESTERDAY: //CONSUMPTION YESTERDAY
                        address = SIG_MBS_PA_CONS_YESTERDAY;
                        break;
                    case SIG_MBS_PA_CONS_TODAY: //CONSUMPTION TODAY
                        address = SIG_MBS_PA_CONS_TOTAL;
                        break;
                    case SIG_MBS_PA_CONS_TOTAL: //CONSUMPTION TOTAL
                        address = SIG_MBS_PA_CONS_TODAY_HEAT;
                        break;
                    case SIG_MBS_PA_CONS_YESTERDAY_HEAT: //CONSUMPTION YESTERDAY HEAT
                        address = SIG_MBS_PA_CONS_YESTERDAY_COOL;
                        break;
                    case SIG_MBS_PA_CONS_TODAY_HEAT: //CONSUMPTION TODAY HEAT
                        address = SIG_MBS_PA_CONS_TOTAL_COOL;
                        break;
                    case SIG_MBS_PA_CONS_TOTAL_HEAT: //CONSUMPTION TOTAL HEAT
                        address = 40;
                        break;
                    case SIG_MBS_PA_CONS_YESTERDAY_COOL: //CONSUMPTION YESTERDAY COOL
                        address = 42;
                        break;
                    case SIG_MBS_PA_CONS_TODAY_COOL: //CONSUMPTION TODAY COOL
                        address = 44;
                        break;
                    case SIG_MBS_PA_CONS_TOTAL_COOL: //CONSUMPTION TOTAL COOL
                        address = 46;
                        break;
                    default:
                        return -1;
                }
                if (slaveIndex == -1)
                {
                    return ((IUIdx + 1) * 100) + (lineIdx * 10000) + address;
                }
                return address;
            }
        }

        /// <summary>
        /// Row count for one unit: 27 (the value of SIG_MBS_PA_IU_OCCUPANCY, used here as a count)
        /// for non-PAC units, 24 for PAC units without the three discharge rows, plus 2 for the
        /// temperature sensor, 1 for occupancy and 3 or 6 for consumption.
        /// </summary>
        private int GetSignalsToAdd(PAUnit unit, Common_classes.Functionallity.Specific.TempSensor paTempSensor)
        {
            int signalsToAdd;
            if (unit.Type != PAUnitType.PAC)
            {
                signalsToAdd = SIG_MBS_PA_IU_OCCUPANCY;
            }
            else
            {
                signalsToAdd = 24;
            }

            if (paTempSensor.Enabled)
            {
                signalsToAdd += 2;
            }

            if (mExternal.OccupConfig.Enabled)
            {
                signalsToAdd++;
            }
            if (mExternal.ConsumptionFunction.Enabled)
            {
                if (mExternal.ConsumptionFunction.SignalMode == MeterSignalMode.GENERAL_CONSUMPTION)
                {
                    signalsToAdd += 3;
                }
                else
                {
                    signalsToAdd += 6;
                }
            }

            return signalsToAdd;
        }

        /// <summary>
        /// Next free config ID after rows of the same line whose UnitID is lower than selectedUnit;
        /// OU rows, with UnitID -1, always count as lower. Returns 0 when there are none.
        /// </summary>
        private int CalculteIdToInsert(int lineIdx, int selectedUnit)
        {
            List<PAObject> objsUnderPassedUnit = mExternal.PaObjects.Where(x => x.LineIndex == lineIdx && x.UnitID < selectedUnit).ToList();
            if (objsUnderPassedUnit.Count == 0)
            {
                return 0;
            }
            else
            {
                return (objsUnderPassedUnit.OrderByDescending(x => x.ConfigID).First().ConfigID) + 1;
            }

        }
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Internal visible columns come first at offset 0, and external ones are offset by the
        /// internal column count, matching the row layout.
        /// </summary>
        public override List<int> GetListVisibleCols()
        {
            List<int> visibleColumns = new List<int>();

            int auxIndex = 0;
            mInternal.GetVisibleColumns(visibleColumns, auxIndex);
            auxIndex += mInternal.ColumnsCount;
            mExternal.GetVisibleColumns(visibleColumns, auxIndex);

            return visibleColumns;
        }

        public override List<DataGridViewColumn> GetSpecificColumnHeaders()
        {
            List<DataGridViewColumn> specificCols = new List<DataGridViewColumn>();

            if (ConversionsEnabled())
            {
                specificCols.AddRange(JalvirixConversion.GetColumnHeaders());
            }

            return specificCols;
        }

        /// <summary>
        /// Columns beyond both the internal and the external range allow multi-change.
        /// </summary>
        public override bool ColumnAllowMultiChange(int columnIndex)
        {
            bool ret = true;

            if (columnIndex < mInternal.ColumnsCount)
            {
                ret = mInternal.CheckColumnMultiselect(columnIndex);
            }
            else if (columnIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                ret = mExternal.CheckColumnMultiselect(columnIndex);
            }
            return ret;
        }

        /// <summary>
        /// Depends only on the PA device, not on the Modbus row's enabled flag.
        /// </summary>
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
        /// Only the Modbus side's check decides the result.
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

        /// <summary>
        /// Always false, so PopulateSignalsGridView and GetSpecificColumnHeaders never add
        /// conversion cells or headers for this project.
        /// </summary>
        public override bool ConversionsEnabled()
        {
            return false;
        }

        public override InternalProtocol GetInternalProtocol()
        {
            return mInternal;
        }

        /// <summary>
        /// PA tooltip from JalvirixPA, using SignalIndex, the OU and unit, and the current
        /// temperature mode.
        /// </summary>
        public override string GetExternalDiagnosticTooltip(int objIndex)
        {
            PAObject mProtocol = mExternal.PaObjects[objIndex];
            return JalvirixPA.GetSignalAllowedValues(mProtocol.SignalIndex, mProtocol.OuID, mProtocol.UnitID, mExternal.TemperatureMode, PlatformGw.RT_AIR);
        }

        /// <summary>
        /// The Modbus tooltip is built from the PA object at the same index, since the signal
        /// identity lives on the PA side.
        /// </summary>
        public override string GetInternalDiagnosticTooltip(int objIndex)
        {
            PAObject mObject = mExternal.PaObjects[objIndex];
            return GetAllowedValues(mObject.UnitID, mObject.OuID, mObject.SignalSpecIndex);
        }

        /// <summary>
        /// Tooltip text by group: global when both unit and OU are -1, OU when an OU is set, IU
        /// otherwise, the same split as GetAddressFromSignal. CreatePAMBSObject puts this text in
        /// parentheses after the signal name. Consumption rows read kWh or Wh from the current
        /// consumption units.
        /// </summary>
        private string GetAllowedValues(int IUIdx, int OUIdx, int signalSpecIndex)
        {
            if (IUIdx == -1 && OUIdx == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_ALL_OCC_COOLSETP: //OCCUPIED_COOLSETPOINT
                        return "(x10) -15..60ºC/4..140ºF";
                    case SIG_MBS_PA_ALL_OCC_HEATSETP: //OCCUPIED_HEATSETPOINT
                        return "(x10) -15..60ºC/4..140ºF";
                    case SIG_MBS_PA_ALL_UNOCC_COOLSETP: //UNOCCUPIED_COOLSETPOINT
                        return "(x10) -15..60ºC/4..140ºF";
                    case SIG_MBS_PA_ALL_UNOCC_HEATSETP: //UNOCCUPIED_HEATSETPOINT
                        return "(x10) -15..60ºC/4..140ºF";
                    case SIG_MBS_PA_ALL_OCC_CONTCHECK: //OCC_CONTCHECK
                        return "0-Disabled, 1-Enabled";
                    case SIG_MBS_PA_ALL_OCC_DEADBAND: //OCC_DEADBAND
                        return "0-Off,1-Current mode";
                    case SIG_MBS_PA_ALL_ON: //ONOFF_ON
                        return "1-Set the units On";
                    case SIG_MBS_PA_ALL_OFF: //ONOFF_OFF
                        return "1-Set the units Off";
                    case SIG_MBS_PA_ALL_MODE_AUTO: //MODE_AUTO
                        return "1-Set Auto Mode";
                    case SIG_MBS_PA_ALL_MODE_HEAT: //MODE_HEAT
                        return "1-Set Heat Mode";
                    case SIG_MBS_PA_ALL_MODE_DRY: //MODE_DRY
                        return "1-Set Dry Mode";
                    case SIG_MBS_PA_ALL_MODE_FAN: //MODE_FAN
                        return "1-Set Fan Mode";
                    case SIG_MBS_PA_ALL_MODE_COOL: //MODE_COOL
                        return "1-Set Cool Mode";
                    case SIG_MBS_PA_ALL_FANSPEED_AUTO: //FANSPEED_AUTO
                        return "1-Set Fan Speed Auto";
                    case SIG_MBS_PA_ALL_FANSPEED_LOW: //FANSPEED_LOW
                        return "1-Set Fan Speed Low";
                    case SIG_MBS_PA_ALL_FANSPEED_MED: //FANSPEED_MED
                        return "1-Set Fan Speed Med";
                    case SIG_MBS_PA_ALL_FANSPEED_HIGH: //FANSPEED_HIGH
                        return "1-Set Fan Speed High";
                    case SIG_MBS_PA_ALL_VANE_STOP: //VANEPOS_STOP
                        return "1-Set Vanes Stop";
                    case SIG_MBS_PA_ALL_VANE_POS1: //VANEPOS_POS1
                        return "1-Set Vanes Pos1";
                    case SIG_MBS_PA_ALL_VANE_POS2: //VANEPOS_POS2
                        return "1-Set Vanes Pos2";
                    case SIG_MBS_PA_ALL_VANE_POS3: //VANEPOS_POS3
                        return "1-Set Vanes Pos3";
                    case SIG_MBS_PA_ALL_VANE_POS4: //VANEPOS_POS4
                        return "1-Set Vanes Pos4";
                    case SIG_MBS_PA_ALL_VANE_POS5: //VANEPOS_POS5
                        return "1-Set Vanes Pos5";
                    case SIG_MBS_PA_ALL_VANE_SWING: //VANEPOS_SWING
                        return "1-Set Vanes Swing";
                    case SIG_MBS_PA_ALL_SETPOINT: //SETPOINT
                        return "x10ºC/ºF";
                    default:
                        return "";
                }
            }
            else if (OUIdx != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_OU_COMMERROR_S: //COMMERROR_S
                        return "0-No error,1-Error";
                    case SIG_MBS_PA_OU_DEMANDLIMIT: //DEMANDLIMIT
                        return "0..200 % - 255-No limit";
                    case SIG_MBS_PA_OU_HIGHPRESSURE_S: //HIGHPRESSURE_S
                        return "(x10) bar";
                    case SIG_MBS_PA_OU_LOWPRESSURE_S: //LOWPRESSURE_S
                        return "(x10) bar";
                    case SIG_MBS_PA_OU_COMPRESS1: //COMPRESS1
                        return "0..16777215 hours";
                    case SIG_MBS_PA_OU_COMPRESS2: //COMPRESS2
                        return "0..16777215 hours";
                    case SIG_MBS_PA_OU_COMPRESS3: //COMPRESS3
                        return "0..16777215 hours";
                    default:
                        return "";
                }
            }
            else //IU SIGNALS
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_IU_ONOFF: //ONOFF
                        return "0-Off, 1-On";
                    case SIG_MBS_PA_IU_MODE: //MODE
                        return "0-Auto,1-Heat,2-Dry,3-Fan,4-Cool,5-AutoHeat,6-AutoCool";
                    case SIG_MBS_PA_IU_FANSPEED: //FANSPEED
                        return "0-Auto,1-Low,2-Low+,3-Med,4-Med+,5-High";
                    case SIG_MBS_PA_IU_VANEPOS: //VANEPOS
                        return "0-Stop,1-Pos1,2-Pos2,3-Pos3,4-Pos4,5-Pos5,10-Swing";
                    case SIG_MBS_PA_IU_SETPOINT: //SETPOINT
                        return "(x10) ºC/ºF";
                    case SIG_MBS_PA_IU_AMBTEMP_S: //AMBTEMP_S
                        return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_MBS_TEMP_AMB: //MBS_TEMP_AMB
                        return "(x10) (ºC/ºF)";
                    case SIG_MBS_PA_IU_REAL_TEMP_SP: //REAL_TEMP_SP
                        return "(x10) (ºC/ºF)";
                    case SIG_MBS_PA_IU_REMOTECONTROL: //REMOTECONTROL
                        return "0-Body sensor,1-Remote control sensor";
                    case SIG_MBS_PA_IU_DISCH_SETP_COOL: //DISCH_SETP_COOL
                        return "(x10) -10..10ºC/13..50ºF";
                    case SIG_MBS_PA_IU_DISCH_SETP_HEAT: //DISCH_SETP_HEAT
                        return "(x10) -10..10ºC/13..50ºF";
                    case SIG_MBS_PA_IU_DISCH_CURRTEMP_S: //DISCH_CURRTEMP_S
                        return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_HEAT_EXCHANGTEMP_S: //HEAT_EXCHANGTEMP_S
                        return "(x10) -1..26ºC/30..79ºF";
                    case SIG_MBS_PA_IU_HEAT_SETP_UPLIMIT_S: //HEAT_SETP_UPLIMIT_S
                        return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_HEAT_SETP_LOWLIMIT_S: //HEAT_SETP_LOWLIMIT_S
                        return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_COOL_SETP_UPLIMIT_S: //COOL_SETP_UPLIMIT_S
                        return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_COOL_SETP_LOWLIMIT_S: //COOL_SETP_LOWLIMIT_S
                        return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_DRY_SETP_UPLIMIT_S: //DRY_SETP_UPLIMIT_S
                        return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_DRY_SETP_LOWLIMIT_S: //DRY_SETP_LOWLIMIT_S
                        return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_AUTO_SETP_UPLIMIT_S: //AUTO_SETP_UPLIMIT_S
                        return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_AUTO_SETP_LOWLIMIT_S: //AUTO_SETP_LOWLIMIT_S
                        return "(x10) -35..92,5ºC/-31..198,5ºF";
                    case SIG_MBS_PA_IU_UNIT_ERRORCODE_S: //UNIT_ERRORCODE_S
                        return "0-No Error,X-Error(0..255)";
                    case SIG_MBS_PA_IU_FILTERALARM_S: //FILTERALARM_S
                        return "0-Normal,1-Alarm";
                    case SIG_MBS_PA_IU_FILTERRESET: //FILTERRESET
                        return "0-No reset,1-Reset";
                    case SIG_MBS_PA_IU_COMMERROR_S: //COMMERROR_S
                        return "0-No error,1-Error";
                    case SIG_MBS_PA_IU_ALLOW_ONOFF: //ALLOW_ONOFF
                        return "0-Allow,1-Not allow";
                    case SIG_MBS_PA_IU_ALLOW_MODE: //ALLOW_MODE
                        return "0-Allow,1-Not allow";
                    case SIG_MBS_PA_IU_ALLOW_SETPOINT: //ALLOW_SETPOINT
                        return "0-Allow,1-Not allow";
                    case SIG_MBS_PA_IU_UNITTYPE_S: //UNITTYPE_S
                        return "0-Not Defined,1-TBD,2-GHP,3-PAC,4-VRF";
                    case SIG_MBS_PA_IU_OCCUPANCY: //OCCUPANCY
                        return "1-Occupied, 2-Unoccupied, 3-Disable";
                    case SIG_MBS_PA_CONS_YESTERDAY: //CONSUMPTION YESTERDAY
                    case SIG_MBS_PA_CONS_TODAY: //CONSUMPTION TODAY
                    case SIG_MBS_PA_CONS_TOTAL: //CONSUMPTION TOTAL
                    case SIG_MBS_PA_CONS_YESTERDAY_HEAT: //CONS YESTERDAY HEAT
                    case SIG_MBS_PA_CONS_TODAY_HEAT: //CONS TODAY HEAT
                    case SIG_MBS_PA_CONS_TOTAL_HEAT: //CONS TOTAL HEAT
                    case SIG_MBS_PA_CONS_YESTERDAY_COOL: //CONS YESTERDAY COOL
                    case SIG_MBS_PA_CONS_TODAY_COOL: //CONS TODAY COOL
                    case SIG_MBS_PA_CONS_TOTAL_COOL: //CONS TOTAL COOL
                        if (mExternal.ConsumptionFunction.Units == MeterUnits.KWH)
                        {
                            return "kWh";
                        }
                        else
                        {
                            return "Wh";
                        }
                    default:
                        return "";
                }
            }
        }


        /// <summary>
        /// Signal names with the same group split; CreatePAMBSObject joins the name with the
        /// allowed values.
        /// </summary>
        private string GetSignalName(int lineIdx, int IUIdx, int OUIndex, int signalSpecIndex)
        {
            if (IUIdx == -1 && OUIndex == -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_ALL_OCC_COOLSETP:
                        return "Occupancy Cool Setpoint";
                    case SIG_MBS_PA_ALL_OCC_HEATSETP:
                        return "Occupancy Heat Setpoint";
                    case SIG_MBS_PA_ALL_UNOCC_COOLSETP:
                        return "Unoccupancy Cool Setpoint)";
                    case SIG_MBS_PA_ALL_UNOCC_HEATSETP:
                        return "Unoccupancy Heat Setpoint";
                    case SIG_MBS_PA_ALL_OCC_CONTCHECK:
                        return "Occupancy Continuous Check";
                    case SIG_MBS_PA_ALL_OCC_DEADBAND:
                        return "Unoccupancy Deadband Action";

                    case SIG_MBS_PA_ALL_ON:
                        return "On (all the units)";
                    case SIG_MBS_PA_ALL_OFF:
                        return "Off (all the units)";

                    case SIG_MBS_PA_ALL_MODE_AUTO:
                        return "Operation Mode Auto (all the units)";
                    case SIG_MBS_PA_ALL_MODE_HEAT:
                        return "Operation Mode Heat (all the units";
                    case SIG_MBS_PA_ALL_MODE_DRY:
                        return "Operation Mode Dry (all the units)";
                    case SIG_MBS_PA_ALL_MODE_FAN:
                        return "Operation Mode Fan (all the units)";
                    case SIG_MBS_PA_ALL_MODE_COOL:
                        return "Operation Mode Cool (all the units)";

                    case SIG_MBS_PA_ALL_FANSPEED_AUTO:
                        return "Fan Speed Auto (all the units)";
                    case SIG_MBS_PA_ALL_FANSPEED_LOW:
                        return "Fan Speed Low (all the units)";
                    case SIG_MBS_PA_ALL_FANSPEED_MED:
                        return "Fan Speed Med (all the units)";
                    case SIG_MBS_PA_ALL_FANSPEED_HIGH:
                        return "Fan Speed High (all the units)";

                    case SIG_MBS_PA_ALL_VANE_STOP:
                        return "Vanes Stop (all the units)";
                    case SIG_MBS_PA_ALL_VANE_POS1:
                        return "Vanes Position 1 (all the units)";
                    case SIG_MBS_PA_ALL_VANE_POS2:
                        return "Vanes Position 2 (all the units)";
                    case SIG_MBS_PA_ALL_VANE_POS3:
                        return "Vanes Position 3 (all the units)";
                    case SIG_MBS_PA_ALL_VANE_POS4:
                        return "Vanes Position 4 (all the units)";
                    case SIG_MBS_PA_ALL_VANE_POS5:
                        return "Vanes Position 5 (all the units)";
                    case SIG_MBS_PA_ALL_VANE_SWING:
                        return "Vanes Swing (all the units)";

                    case SIG_MBS_PA_ALL_SETPOINT:
                        return "Temperature Setpoint (all units)";

                    default:
                        return "";
                }
            }
            else if (OUIndex != -1)
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_OU_COMMERROR_S:
                        return "Communication Error OU";
                    case SIG_MBS_PA_OU_DEMANDLIMIT:
                        return "Demand Limit. Ratio";
                    case SIG_MBS_PA_OU_HIGHPRESSURE_S:
                        return "High Pressure Sensor";
                    case SIG_MBS_PA_OU_LOWPRESSURE_S:
                        return "Low Pressure Sensor";
                    case SIG_MBS_PA_OU_COMPRESS1:
                        return "Compressor 1 Operation Time";
                    case SIG_MBS_PA_OU_COMPRESS2:
                        return "Compressor 2 Operation Time";
                    case SIG_MBS_PA_OU_COMPRESS3:
                        return "Compressor 3 Operation Time";

                    default:
                        return "";
                }
            }
            else
            {
                switch (signalSpecIndex)
                {
                    case SIG_MBS_PA_IU_ONOFF:
                        return "On/Off";
                    case SIG_MBS_PA_IU_MODE:
                        return "Operation Mode";
                    case SIG_MBS_PA_IU_FANSPEED:
                        return "Fan Speed";
                    case SIG_MBS_PA_IU_VANEPOS:
                        return "Vane Position";
                    case SIG_MBS_PA_IU_SETPOINT:
                        return "Temperature Setpoint";
                    case SIG_MBS_PA_IU_AMBTEMP_S:
                        return "Ambient Temperature";
                    case SIG_MBS_PA_IU_MBS_TEMP_AMB:
                        return "Modbus ambient temperature";
                    case SIG_MBS_PA_IU_REAL_TEMP_SP:
                        return "AC Real Temperature Setpoint";
                    case SIG_MBS_PA_IU_REMOTECONTROL:
                        return "Wired Remote Controller";
                    case SIG_MBS_PA_IU_DISCH_SETP_COOL:
                        return "Discharge Setpoint Temp. Cool";
                    case SIG_MBS_PA_IU_DISCH_SETP_HEAT:
                        return "Discharge Setpoint Temp. Heat";
                    case SIG_MBS_PA_IU_DISCH_CURRTEMP_S:
                        return "Discharge Current Temp.";
                    case SIG_MBS_PA_IU_HEAT_EXCHANGTEMP_S:
                        return "Heat Exchanger Temp.";
                    case SIG_MBS_PA_IU_HEAT_SETP_UPLIMIT_S:
                        return "Heat Setpoint Up Limit";
                    case SIG_MBS_PA_IU_HEAT_SETP_LOWLIMIT_S:
                        return "Heat Setpoint Low Limit";
                    case SIG_MBS_PA_IU_COOL_SETP_UPLIMIT_S:
                        return "Cool Setpoint Up Limit";
                    case SIG_MBS_PA_IU_COOL_SETP_LOWLIMIT_S:
                        return "Cool Setpoint Low Limit";
                    case SIG_MBS_PA_IU_DRY_SETP_UPLIMIT_S:
                        return "Dry Setpoint Up Limit";
                    case SIG_MBS_PA_IU_DRY_SETP_LOWLIMIT_S:
                        return "Dry Setpoint Low Limit";
                    case SIG_MBS_PA_IU_AUTO_SETP_UPLIMIT_S:
                        return "Auto Setpoint Up Limit";
                    case SIG_MBS_PA_IU_AUTO_SETP_LOWLIMIT_S:
                        return "Auto Setpoint Low Limit";
                    case SIG_MBS_PA_IU_UNIT_ERRORCODE_S:
                        return "Unit Error code";
                    case SIG_MBS_PA_IU_FILTERALARM_S:
                        return "Filter Alarm";
                    case SIG_MBS_PA_IU_FILTERRESET:
                        return "Filter Alarm Reset";
                    case SIG_MBS_PA_IU_COMMERROR_S:
                        return "Communication Error IU";
                    case SIG_MBS_PA_IU_ALLOW_ONOFF:
                        return "Allow On/Off from RC";
                    case SIG_MBS_PA_IU_ALLOW_MODE:
                        return "Allow Mode from RC";
                    case SIG_MBS_PA_IU_ALLOW_SETPOINT:
                        return "Allow Setpoint from RC";
                    case SIG_MBS_PA_IU_UNITTYPE_S:
                        return "Unit Type";
                    case SIG_MBS_PA_IU_OCCUPANCY:
                        return "Occupancy";
                    case SIG_MBS_PA_CONS_YESTERDAY:
                        return "Consumption Yesterday";
                    case SIG_MBS_PA_CONS_TODAY:
                        return "Consumption Today";
                    case SIG_MBS_PA_CONS_TOTAL:
                        return "Consumption Total";
                    case SIG_MBS_PA_CONS_YESTERDAY_HEAT:
                        return "Consumption Yesterday Heat";
                    case SIG_MBS_PA_CONS_TODAY_HEAT:
                        return "Consumption Today Heat";
                    case SIG_MBS_PA_CONS_TOTAL_HEAT:
                        return "Consumption Total Heat";
                    case SIG_MBS_PA_CONS_YESTERDAY_COOL:
                        return "Consumption Yesterday Cool";
                    case SIG_MBS_PA_CONS_TODAY_COOL:
                        return "Consumption Today Cool";
                    case SIG_MBS_PA_CONS_TOTAL_COOL:
                        return "Consumption Total Cool";
                    default:
                        return "";
                }
            }
        }


        public override bool NeedRecreateSignals(Version projVersion)
        {
            if (projVersion == new Version("0.0.0.0") || projVersion < VersioningUtils.GetSWVersion())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets the conversion tables, snapshots the rows, rebuilds slaves before signals because
        /// MULTIPLE mode looks them up while creating rows, regenerates everything and restores the
        /// enabled flags.
        /// </summary>
        public override void RecreateSignals(Version projVersion)
        {
            InitializeConversions();

            List<MbsObject> userObjects = mInternal.MbsObjects.ToList();
            List<PAObject> userExtObjs = mExternal.PaObjects.ToList();

            InitializeMbSlaves();
            if (internalForm != null)
            {
                internalForm.InitializeGatewaysTable(mInternal.MbSlavesArray);
            }
            InitializeSignals(mExternal.LinesList, new EventArgs());



            RestoreUserConfig(userObjects, userExtObjs);
        }

        private void InitializeMbSlaves()
        {
            mInternal.MbSlavesArray = new List<MBSlave>();

            mInternal.CreateMbSlave(0, "General");
            int auxIdx = 1;
            for (int lineIdx = 0; lineIdx < mExternal.LinesCount; lineIdx++)
            {
                foreach (PAUnit unit in mExternal.LinesList[lineIdx].UnitsList)
                {
                    if (unit.Enabled)
                    {
                        mInternal.CreateMbSlave(auxIdx, "L" + (lineIdx + 1) + "IU" + (unit.Index + 1));
                        auxIdx++;
                    }
                }
                foreach (int ou in mExternal.LinesList[lineIdx].UnitsList.Where(x => x.Enabled && x.OutdoorUnit != -1).Select(x => x.OutdoorUnit).Distinct().ToList())
                {
                    int ouIdx = mExternal.LinesList[lineIdx].UnitsList.Where(x => x.Enabled && x.OutdoorUnit != -1).Select(x => x.OutdoorUnit).Distinct().ToList().IndexOf(ou);
                    mInternal.CreateMbSlave(auxIdx, "L" + (lineIdx + 1) + "OU" + (ouIdx + 1));
                    auxIdx++;
                }
            }
        }

        /// <summary>
        /// For each snapshot pair, finds the new PA row with the same line, unit, OU, signal spec
        /// and signal index, and copies the old enabled flag to the Modbus row at that index. New
        /// rows with no old match keep their default flag; old rows with no new match are dropped.
        /// The two snapshot lists must be the same length.
        /// </summary>
        private void RestoreUserConfig(List<MbsObject> _userMBSObjects, List<PAObject> _userPAObjects)
        {
            for (int i = 0; i < _userMBSObjects.Count; i++)
            {
                int idPro = mExternal.PaObjects.FindIndex(x => x.LineIndex == _userPAObjects[i].LineIndex && x.UnitID == _userPAObjects[i].UnitID && x.OuID == _userPAObjects[i].OuID
                && x.SignalSpecIndex == _userPAObjects[i].SignalSpecIndex && x.SignalIndex == _userPAObjects[i].SignalIndex);

                if (idPro != -1)
                {
                    // Update IsEnabled
                    MbsObject modObject = new MbsObject(mInternal.MbsObjects[idPro]);
                    modObject.IsEnabled = _userMBSObjects[i].IsEnabled;

                    mInternal.MbsObjects[idPro] = modObject;
                }
            }
        }

        /// <summary>
        /// Rebuilds the 13 operations and 10 remappings the rows reference by conversion ID.
        /// Operations 0 to 8 and 12 are LUT_REMAP whose third argument names remappings 0 to 8 and
        /// 9, and operations 9 to 11 are ARITH. Example: the per-unit vane row uses operation 7,
        /// whose remapping turns 10 into 1 and 1 into 2.
        /// </summary>
        public void InitializeConversions()
        {
            //Defaults

            mOperations.Clear();
            mFilters.Clear();

            // Operations
            mOperations.Add(JalvirixConversion.CreateConversion(0, Enums.ConversionType.LUT_REMAP, 0, 4));
            mOperations.Add(JalvirixConversion.CreateConversion(1, Enums.ConversionType.LUT_REMAP, 1, 4));
            mOperations.Add(JalvirixConversion.CreateConversion(2, Enums.ConversionType.LUT_REMAP, 2, 4));
            mOperations.Add(JalvirixConversion.CreateConversion(3, Enums.ConversionType.LUT_REMAP, 3, 4));
            mOperations.Add(JalvirixConversion.CreateConversion(4, Enums.ConversionType.LUT_REMAP, 4, 4));
            mOperations.Add(JalvirixConversion.CreateConversion(5, Enums.ConversionType.LUT_REMAP, 5, 4));
            mOperations.Add(JalvirixConversion.CreateConversion(6, Enums.ConversionType.LUT_REMAP, 6, 4));
            mOperations.Add(JalvirixConversion.CreateConversion(7, Enums.ConversionType.LUT_REMAP, 7, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(8, Enums.ConversionType.LUT_REMAP, 8, 0));
            mOperations.Add(JalvirixConversion.CreateConversion(9, Enums.ConversionType.ARITH, -1, 1));
            mOperations.Add(JalvirixConversion.CreateConversion(10, Enums.ConversionType.ARITH, 3, 1));
            mOperations.Add(JalvirixConversion.CreateConversion(11, Enums.ConversionType.ARITH, -3, 1));
            mOperations.Add(JalvirixConversion.CreateConversion(12, Enums.ConversionType.LUT_REMAP, 9, 0));

            //Remappings

            mRemappings.Clear();

            // Remappings (from IP, to IM)
            mRemappings.Add(JalvirixConversion.CreateRemapping(0, 1, 0, 0, new float[] { 1 }, new float[] { 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(1, 1, 0, 0, new float[] { 1 }, new float[] { 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(2, 1, 0, 0, new float[] { 1 }, new float[] { 2 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(3, 1, 0, 0, new float[] { 1 }, new float[] { 3 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(4, 1, 0, 0, new float[] { 1 }, new float[] { 4 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(5, 1, 0, 0, new float[] { 1 }, new float[] { 5 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(6, 1, 0, 0, new float[] { 1 }, new float[] { 6 }));
            // Remapping 7 lists seven pairs: 0 to 0, 1 to 2, 2 to 3, 3 to 4, 4 to 5, 5 to 6 and 10
            // to 1; remapping 8 turns 3 into 0 and keeps 1 and 2; remapping 9 swaps 0 and 1.
            mRemappings.Add(JalvirixConversion.CreateRemapping(7, 7, 0, 0, new float[] { 0, 1, 2, 3, 4, 5, 10 }, new float[] { 0, 2, 3, 4, 5, 6, 1 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(8, 3, 0, 0, new float[] { 1, 2, 3 }, new float[] { 1, 2, 0 }));
            mRemappings.Add(JalvirixConversion.CreateRemapping(9, 2, 0, 0, new float[] { 0, 1 }, new float[] { 1, 0 }));

        }

        /// <summary>
        /// A border is drawn where a row's unit or OU differs from the row compared with it,
        /// marking the start of a new device group. objIndex equal to the count gives no border,
        /// and an index error is logged and also gives none.
        /// </summary>
        public override bool IncludeTableBorder(int objIndex, int lastIndex)
        {
            try
            {
                if (objIndex == mExternal.PaObjects.Count)
                {
                    return false;
                }
                if (mExternal.PaObjects[objIndex].UnitID != mExternal.PaObjects[lastIndex].UnitID ||
                    mExternal.PaObjects[objIndex].OuID != mExternal.PaObjects[lastIndex].OuID)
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

        /// <summary>
        /// Routes by column: internal columns as they are, external ones minus the internal column
        /// count, so with 10 internal columns grid column 12 is external column 2. Columns past
        /// both blocks are accepted.
        /// </summary>
        public override bool ValidateCell(int colIndex, int rowIndex, object formattedValue, out string errorMessage)
        {
            errorMessage = "";
            RowValidation validation;
            if (colIndex < mInternal.ColumnsCount)
            {
                return mInternal.CheckAllowedValue(colIndex, rowIndex, formattedValue, out errorMessage, out validation, null);
            }
            if (colIndex < mInternal.ColumnsCount + mExternal.ColumnsCount)
            {
                return mExternal.CheckAllowedValue(colIndex - mInternal.ColumnsCount, rowIndex, formattedValue, out errorMessage, out validation, null);
            }
            return true;
        }

        /// <summary>
        /// With HideDisabledRows set, a row shows only when both its PA device and its Modbus row
        /// are enabled.
        /// </summary>
        internal override void ApplyRowVisualization(DataGridViewRow row, int objCfgId)
        {
            if (HideDisabledRows)
            {
                row.Visible = mExternal.IsEnabledDevice(mExternal.PaObjects[objCfgId]) && mInternal.MbsObjects[objCfgId].IsEnabled;
                return;
            }
            row.Visible = true;
        }

        public override int[] GetInternalIdxToHide()
        {
            return new int[] { 8 };
        }

        /// <summary>
        /// Reset is offered only when consumption is enabled and its restart option is set.
        /// </summary>
        internal override bool GetEnabledResetConsumptions()
        {
            return mExternal.ConsumptionFunction.Enabled && mExternal.ConsumptionFunction.EnableRestartConsumption;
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
            return mExternal.GetAvailableLicense(PlatformGw.RT_AIR);
        }

        public override string[] GetOrderCodes(bool isDualTemplate = false)
        {
            return new string[] { "IN770AIRXXSO000", "IN770AIR00SO000", "IN770AIR00MO000", "IN770PANXXSO000", "IN770PAN00SO000", "IN770PAN00MO000", "IN771AIR00LO000", "IN771PAN00LO000" };
        }

        /// <summary>
        /// Short license names for codes 1 to 4; any other number, such as "-1", and any
        /// non-numeric text come back unchanged.
        /// </summary>
        internal static string GetLicenseString(string appLicense)
        {
            int num;

            if (int.TryParse(appLicense, out num))
            {
                switch (num)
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
            return appLicense;
        }


        #region INTERNAL SIGNALS

        #region SIG_MBS_PA_ALL

        /// <summary>
        /// Creates one Modbus row at config ID idxConfigOffset. Its enabled flag comes from
        /// AddressesStorer for this identity, its description is the signal name followed by the
        /// allowed values in parentheses, such as "Temperature Setpoint ((x10) ºC/ºF)" for an IU
        /// setpoint, and its address comes from GetAddressFromSignal with the given slave.
        /// </summary>
        private void CreatePAMBSObject(int lineIdx, int unitIdx, int ouIndex, int idxSignal, int idxConfigOffset, int lenBits, int format, int bit, int readWrite, bool isFixed, bool isVirtual, bool isGeneral, int slaveIndex, int conversionID = -1, bool conversionInverted = false)
        {
            bool paActive = AddressesStorer.GetActiveFromUnit(true, idxSignal, unitIdx, ouIndex, lineIdx);
            mInternal.CreateMBSObject(idxConfigOffset, idxConfigOffset, GetSignalName(lineIdx, unitIdx, ouIndex, idxSignal) + " (" + GetAllowedValues(unitIdx, ouIndex, idxSignal) + ")",
                paActive, lenBits, format, GetAddressFromSignal(lineIdx, unitIdx, idxSignal, ouIndex, slaveIndex),
                bit, readWrite,
                 isFixed, isVirtual, isGeneral, conversionID, conversionInverted, slaveIndex);
        }

        #endregion

        #endregion
    }
}
